/*
 * Loops a sprite through sleep, fade-in and fade-out phases. Each fade moves the sprite toward a
 * random point near where it is and lerps its alpha up to 1 or down to 0.1. Each sleep puts it
 * back at its start position and low alpha. Phase lengths are random whole seconds, 3–4 for sleep
 * and 5–11 for fades, since Random.Range with ints excludes the maximum.
 */
using UnityEngine;

public class Ripple : MonoBehaviour {

	enum State
	{
		FadeIn,
		FadeOut,
		Sleep
	}

	State state;
	float duration;
	float accTime;
	
	Vector3 posFrom;
	Vector3 posTo;

	Color colorFrom;
	Color colorTo;
	
	SpriteRenderer ripple;
	
	Vector3 origiPos;
	Color origiColor;
	
	const int ShiftRange = 80;
	const float MinAlphaRange = 0.1f;
	const float MaxAlphaRange = 1f;
	const int MinTimeRangeFade = 5;
	const int MaxTimeRangeFade = 12;
	const int MinTimeRangeSleep = 3;
	const int MaxTimeRangeSleep = 5;
	
	void Start () {
		ripple = gameObject.GetComponent<SpriteRenderer>();
		
		origiPos = ripple.transform.position;
		origiColor = ripple.material.color;
		origiColor = new Color(origiColor.r, origiColor.g, origiColor.b, MinAlphaRange);
		ripple.material.color = origiColor;
		
		
		state = State.Sleep;
		duration = Random.Range(MinTimeRangeSleep, MaxTimeRangeSleep);
		accTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Once past the duration, the transition runs instead of Run, so the lerp factor stays
		// within 0 to 1.
		accTime += Time.deltaTime;
		if (accTime > duration )
		{
			StateTransit ();
		}
		else
		{
			Run ();	
		}
	}
	
	private void StateTransit ()
	{
		switch(state)
		{
		case State.Sleep:
			state = State.FadeIn;
			duration = Random.Range(MinTimeRangeFade, MaxTimeRangeFade);
			posFrom = origiPos;
			posTo = GenPosTo(posFrom);
			colorFrom = origiColor;
			colorTo = GenColorTo (state, colorFrom);
			accTime = 0;
			break;
		case State.FadeIn:
			state = State.FadeOut;
			duration = Random.Range(MinTimeRangeFade, MaxTimeRangeFade);
			// Fade-out starts from where fade-in left the sprite, so it drifts a second random
			// step before Reset.
			posFrom = ripple.transform.position;
			posTo = GenPosTo(posFrom);
			colorFrom = ripple.material.color;
			colorTo = GenColorTo (state, colorFrom);
			accTime = 0;
			break;	
		case State.FadeOut:
			state = State.Sleep;
			duration = Random.Range(MinTimeRangeSleep, MaxTimeRangeSleep);
			accTime = 0;
			Reset();
			break;	
		default:
			break;
		}
	}
	
	private void Run()
	{
		switch(state)
		{
		case State.FadeIn:
		case State.FadeOut:
				ripple.transform.position = Vector3.Lerp(posFrom, posTo, accTime/duration);
				ripple.material.color = Color.Lerp(colorFrom, colorTo, accTime/duration);
			break;
		default:
			break;
		}
	}
	
	Vector3 GenPosTo(Vector3 posFromWorld)
	{
		Vector3 posFromScreen  = Utils.GetCamera().WorldToScreenPoint(posFromWorld);
		// Random.Range(0, 160) gives 0–159, so the point shifts −80 to +79 pixels on each screen
		// axis; keeping the screen z returns it to the same depth.
		posFromScreen.x = posFromScreen.x - ShiftRange + Random.Range(0, ShiftRange*2);
		posFromScreen.y = posFromScreen.y - ShiftRange + Random.Range(0, ShiftRange*2);
		return Utils.GetCamera().ScreenToWorldPoint(posFromScreen);
	}
	
	Color GenColorTo(State s, Color colFrom)
	{
		float alphaTo;
		switch(s)
		{
		case State.FadeOut:
			alphaTo = MinAlphaRange;
			break;
		case State.FadeIn:
			alphaTo = MaxAlphaRange;
			break;
		default:
			alphaTo = MinAlphaRange;
			break;
		}
		return new Color(colFrom.r, colFrom.g, colFrom.b, alphaTo);
	}
	
	void Reset()
	{
		ripple.transform.position = origiPos;
		ripple.material.color = origiColor;
	}
}
