/*
 * Pulses an object's scale. ChangeScale sets a grow target and starts phase 1, Update lerps up to
 * that target, then phase 2 lerps down to the shrink target and phase 0 waits. Sizes are compared
 * by squared magnitude.
 */
using UnityEngine;

public class ScaleUpDown : MonoBehaviour {
	private Vector3 curScale;
	private Vector3 upScale;
	private Vector3 downScale;

	private float start_t = 0.0f;
	private int scalePhase = 0;
	private float smooth = 4f;
	private float maxScaleDownSize = 1.1f;

	// Use this for initialization
	void Start () {
		curScale = gameObject.transform.localScale;
		upScale = gameObject.transform.localScale;
		downScale = gameObject.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		start_t += Time.deltaTime;
		
		if (curScale.sqrMagnitude == upScale.sqrMagnitude && scalePhase == 0)
		{
			start_t = 0.0f;
		}		
		else if( scalePhase == 1 && curScale.sqrMagnitude < upScale.sqrMagnitude )
		{
			// The lerp factor start_t × 4 reaches 1 after 0.25 s, so each leg lands on its target
			// within a quarter second.
			curScale = Vector3.Lerp( curScale, upScale, start_t * smooth);
			gameObject.transform.localScale = curScale;
		}
		else if( scalePhase == 1 )
		{
			scalePhase = 2;
			start_t = 0.0f;
		}
		
		if( scalePhase == 2 && curScale.sqrMagnitude > downScale.sqrMagnitude )
		{
			curScale = Vector3.Lerp( curScale, downScale, start_t * smooth);
			gameObject.transform.localScale = curScale;
		}
		else if( scalePhase == 2 )
		{
			scalePhase = 0;	
			start_t = 0f;
		}
	}

	public void ChangeScale( float upSize, float downSize )
	{
		if ( upScale.x < 0 )
		{
			// A negative x means the object is mirrored, so the grow target keeps that sign.
			upScale.x = upSize * -1;
			upScale.y = upSize;
		}
		else
		{
			upScale.x = upSize;
			upScale.y = upSize;
		}

		if ( downScale.x * downSize <= maxScaleDownSize || downScale.x * downSize >= maxScaleDownSize*-1 )
		{
			// downScale compounds across calls: starting from 1, two calls with 0.9 give 0.9 and
			// then 0.81.
			downScale.x *= downSize;
			downScale.y *= downSize;
		}
		else
		{
			downScale.x = maxScaleDownSize;
			downScale.y = maxScaleDownSize;
		}
		
		scalePhase = 1;
	}
}
