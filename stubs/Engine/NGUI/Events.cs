// Stand-in for NGUI's event plumbing: EventDelegate lists, and the components that run them on a
// click as NGUI does (UIButton, UIEventListener, UIEventTrigger, UIToggle), UIInput, sliders,
// UICamera's hovered object and NGUITools.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	readonly Callback _callback;
	public bool oneShot;

	public EventDelegate(Callback call) { _callback = call; }
	public bool isValid { get { return _callback != null; } }
	public void Execute() { if (_callback != null) _callback(); }
	public override bool Equals(object o)
	{
		if (o is Callback) return Equals(_callback, o);
		EventDelegate d = o as EventDelegate;
		return d != null && Equals(_callback, d._callback);
	}
	public override int GetHashCode() { return _callback == null ? 0 : _callback.GetHashCode(); }

	/// <summary>As NGUI: a callback already in the list is not added twice.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		EventDelegate existing = list.FirstOrDefault(d => d.Equals(callback));
		if (existing != null) return existing;
		EventDelegate ed = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(ed);
		return ed;
	}
	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }
	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list.Any(d => d.Equals(ev))) return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}
	public static EventDelegate Set(List<EventDelegate> list, Callback callback) { list.Clear(); return Add(list, callback); }
	public static void Set(List<EventDelegate> list, EventDelegate ev) { list.Clear(); list.Add(ev); }
	public static bool Remove(List<EventDelegate> list, Callback callback) { return list.RemoveAll(d => d.Equals(callback)) > 0; }
	public static bool Remove(List<EventDelegate> list, EventDelegate ev) { return list.RemoveAll(d => d.Equals(ev)) > 0; }
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d.oneShot) list.Remove(d);
			d.Execute();
		}
	}
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }
	bool _isEnabled = true;
	public State state = State.Normal;
	public GameObject tweenTarget;
	public virtual bool isEnabled
	{
		get { return _isEnabled && enabled; }
		set { _isEnabled = value; state = value ? State.Normal : State.Disabled; }
	}
	/// <summary>
	/// Only records the state; NGUI's SetState also tints tweenTarget to that state's colour.
	/// </summary>
	public void SetState(State s, bool instant) { state = s; }
}

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite, pressedSprite, disabledSprite;
	string normal;
	/// <summary>The sprite of the normal state, shown at once (a touch screen leaves buttons normal).</summary>
	public string normalSprite
	{
		get { return normal; }
		set { normal = value; UISprite s = gameObject.Peek(typeof(UISprite)) as UISprite; if (s != null && value != null) s.spriteName = value; }
	}
	internal override void OnCloned() { onClick = new List<EventDelegate>(onClick); }

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); } finally { current = null; }
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public VoidDelegate onClick, onDoubleClick;
	public BoolDelegate onPress, onHover, onSelect;
	public object parameter;

	/// <summary>
	/// Gives null when the object has no UIEventListener, unlike NGUI, which adds one and returns
	/// it.
	/// </summary>
	public static UIEventListener Get(GameObject go) { return go.GetComponent<UIEventListener>(); }
	internal override void OnCloned() { onClick = onDoubleClick = null; onPress = onHover = onSelect = null; }
	/// <summary>
	/// onDoubleClick and onSelect are never called here, unlike NGUI, which calls them on a double
	/// click and on selection.
	/// </summary>
	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
}

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;
	public List<EventDelegate> onHoverOver = new List<EventDelegate>(), onHoverOut = new List<EventDelegate>(),
		onPress = new List<EventDelegate>(), onRelease = new List<EventDelegate>(), onClick = new List<EventDelegate>();
	internal override void OnCloned()
	{
		onHoverOver = new List<EventDelegate>(onHoverOver); onHoverOut = new List<EventDelegate>(onHoverOut);
		onPress = new List<EventDelegate>(onPress); onRelease = new List<EventDelegate>(onRelease); onClick = new List<EventDelegate>(onClick);
	}
	void Run(List<EventDelegate> l)
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(l); } finally { current = null; }
	}
	void OnHover(bool isOver) { Run(isOver ? onHoverOver : onHoverOut); }
	void OnPress(bool pressed) { Run(pressed ? onPress : onRelease); }
	void OnClick() { Run(onClick); }
}

public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;
	public int group;
	bool _value;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	internal override void OnCloned() { onChange = new List<EventDelegate>(onChange); }
	public bool value
	{
		get { return _value; }
		set
		{
			if (_value == value) return;
			// Turning this toggle on leaves the others of its group as they are, unlike NGUI,
			// which switches the rest of the group off.
			_value = value;
			UIToggle prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = prev; }
		}
	}
	void OnClick() { if (enabled) value = group == 0 || !value; }
}

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;
	float _value = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	internal override void OnCloned() { onChange = new List<EventDelegate>(onChange); }
	public float value
	{
		get { return _value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (_value == v) return;
			// Only the value changes and onChange runs; NGUI's bar also redraws its foreground and
			// thumb.
			_value = v;
			UIProgressBar prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = prev; }
		}
	}
}
public class UISlider : UIProgressBar { }
public class UIScrollBar : UIProgressBar { }

public class UIInput : MonoBehaviour
{
	public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
	public static UIInput current;
	string _value = "";
	public KeyboardType keyboardType;
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>(), onChange = new List<EventDelegate>();
	internal override void OnCloned() { onSubmit = new List<EventDelegate>(onSubmit); onChange = new List<EventDelegate>(onChange); }
	public UILabel label { get { return GetComponentInChildren<UILabel>(); } }
	public string value
	{
		get { return _value; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (_value == v) return;
			_value = v;
			label.text = v;
			Run(onChange);
		}
	}
	void Run(List<EventDelegate> l)
	{
		UIInput prev = current;
		current = this;
		try { EventDelegate.Execute(l); } finally { current = prev; }
	}
	/// <summary>What the Return key does in NGUI: runs onSubmit with this input current.</summary>
	public void Submit() { Run(onSubmit); }
}

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject, fallThrough;
	/// <summary>The camera NGUI draws with: the one beside a UICamera, else the main camera.</summary>
	public static Camera mainCamera
	{
		get
		{
			GameObject g = Engine.All().FirstOrDefault(x => x.activeInHierarchy && x.Peek(typeof(UICamera)) != null);
			// NGUI itself gives null when it has no UICamera to ask.
			return g != null ? g.GetComponent<Camera>() : Camera.main;
		}
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		Attach(go, parent);
		return go;
	}
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.name = prefab.name;
		Attach(go, parent);
		return go;
	}
	static void Attach(GameObject go, GameObject parent)
	{
		if (parent == null) return;
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
	}
	public static Camera FindCameraForLayer(int layer)
	{
		// Matches a camera object's own layer; NGUI instead looks for a camera whose culling mask
		// includes the layer.
		GameObject g = Engine.All().FirstOrDefault(x => x.activeInHierarchy && x.layer == layer && x.Peek(typeof(Camera)) != null);
		return g != null ? g.GetComponent<Camera>() : Camera.main;
	}
	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}
