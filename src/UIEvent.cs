/*
 * Forwards clicks and drag deltas that reach it as mouse events; hover and press do nothing.
 */
using UnityEngine;

public class UIEvent : MonoBehaviour {

	public UIEvent()
	{
	}
	
	public void OnHover()
	{
	}
	
	public void OnPress()
	{
	}
	public void OnClick()
	{
		EventManager.SendEvent(Evt.MOUSE_CLICK);
	}
	public void OnDrag(Vector2 delta)
	{
		EventManager.SendEvent(Evt.MOUSE_DRAG, delta);
	}
}
