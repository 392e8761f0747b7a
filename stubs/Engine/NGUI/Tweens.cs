// Stand-in for NGUI's tweens: each goes from `from` to `to` over `duration` after `delay`, then
// runs onFinished, as NGUI's UITweener does.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }
	public static UITweener current;
	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public float delay, duration = 1f;
	public bool ignoreTimeScale = true;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float _factor, _amountPerDelta = 1f, _startTime;
	bool _started;

	internal override void OnCloned() { onFinished = new List<EventDelegate>(onFinished); }
	public float tweenFactor { get { return _factor; } set { _factor = Mathf.Clamp01(value); } }
	float AmountPerDelta { get { return duration > 0 ? Mathf.Abs(_amountPerDelta) / _amountPerDelta / duration : 1000f * Mathf.Sign(_amountPerDelta); } }

	void Reset() { }
	void Start() { Update(); }
	void Update()
	{
		if (!_started) { _started = true; _startTime = Time.time + delay; }
		if (Time.time < _startTime) return;
		// Scaled Time.deltaTime is used even when ignoreTimeScale is set, unlike NGUI, which then
		// steps by unscaled real time.
		_factor += AmountPerDelta * Time.deltaTime;
		if (style == Style.Loop && _factor > 1f) _factor -= Mathf.Floor(_factor);
		else if (style == Style.PingPong && (_factor > 1f || _factor < 0f)) { _factor = Mathf.Clamp01(_factor); _amountPerDelta = -_amountPerDelta; }
		if (style == Style.Once && (duration == 0f || _factor > 1f || _factor < 0f))
		{
			_factor = Mathf.Clamp01(_factor);
			Sample(_factor, true);
			enabled = false;
			UITweener prev = current;
			current = this;
			try { EventDelegate.Execute(onFinished); } finally { current = prev; }
		}
		else Sample(_factor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float v = Mathf.Clamp01(factor);
		// BounceIn and BounceOut fall through as linear here; NGUI bounces them.
		if (method == Method.EaseIn) v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v));
		else if (method == Method.EaseOut) v = Mathf.Sin(0.5f * Mathf.PI * v);
		else if (method == Method.EaseInOut) v = v * v * (3f - 2f * v);
		if (animationCurve != null) v = animationCurve.Evaluate(v);
		OnUpdate(v, isFinished);
	}
	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		_amountPerDelta = Mathf.Abs(_amountPerDelta) * (forward ? 1f : -1f);
		enabled = true;
		Update();
	}
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void ResetToBeginning()
	{
		_started = false;
		_factor = _amountPerDelta < 0f ? 1f : 0f;
		Sample(_factor, false);
	}
	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
	public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }
	public void RemoveOnFinished(EventDelegate del) { EventDelegate.Remove(onFinished, del); }

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		// Throws when the object has no T, unlike NGUI, which adds the component first.
		T comp = go.GetComponent<T>();
		comp._started = false;
		comp.duration = duration;
		comp._factor = 0f;
		comp._amountPerDelta = Mathf.Abs(comp._amountPerDelta);
		comp.style = Style.Once;
		comp.animationCurve = null;
		comp.enabled = true;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public bool worldSpace;
	protected override void OnUpdate(float f, bool finished)
	{
		Vector3 v = from * (1f - f) + to * f;
		if (worldSpace) transform.position = v; else transform.localPosition = v;
	}
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition c = Begin<TweenPosition>(go, duration);
		c.from = c.worldSpace ? go.transform.position : go.transform.localPosition;
		c.to = pos;
		if (duration <= 0f) c.Sample(1f, true);
		return c;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f, bool finished) { transform.localScale = from * (1f - f) + to * f; }
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale c = Begin<TweenScale>(go, duration);
		c.from = go.transform.localScale;
		c.to = scale;
		if (duration <= 0f) c.Sample(1f, true);
		return c;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f, bool finished) { transform.localRotation = Quaternion.Euler(from * (1f - f) + to * f); }
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation c = Begin<TweenRotation>(go, duration);
		c.from = go.transform.localEulerAngles;
		c.to = rot.eulerAngles;
		if (duration <= 0f) c.Sample(1f, true);
		return c;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void OnUpdate(float f, bool finished) { GetComponent<UIRect>().alpha = from * (1f - f) + to * f; }
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha c = Begin<TweenAlpha>(go, duration);
		c.from = go.GetComponent<UIRect>() != null ? go.GetComponent<UIRect>().alpha : 1f;
		c.to = alpha;
		if (duration <= 0f) c.Sample(1f, true);
		return c;
	}
}

public class TweenTransform : UITweener
{
	public Transform from, to;
	protected override void OnUpdate(float f, bool finished)
	{
		if (to == null) return;
		Transform a = from != null ? from : transform;
		// Only position and scale follow; NGUI's TweenTransform also turns the rotation toward to.
		transform.position = a.position * (1f - f) + to.position * f;
		transform.localScale = a.localScale * (1f - f) + to.localScale * f;
	}
}
