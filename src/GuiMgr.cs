/*
 * Creates a fall-through object for UICamera that survives scene loads and carries a UIEvent, so
 * input that hits no widget still raises mouse events. It also shows and hides windows by Window
 * value.
 */
using UnityEngine;

public class GuiMgr 
{
	public enum Window {Register, Login, Hunting, Setting, ReadMe, ContactMe, Recharge}
	private static GameObject _fallThroughObj;
	private static Transform _panelUiTransform;
	private static Transform[] _windows;

	public GuiMgr()
	{
	}
	public static void Init()
	{
		_fallThroughObj = new GameObject("fallThroughObj");
		Object.DontDestroyOnLoad(_fallThroughObj);
		UICamera.fallThrough = _fallThroughObj;
		_fallThroughObj.AddComponent<UIEvent>();
		// Slots start null, one per Window value, and are indexed by the enum's integer, e.g.
		// Hunting is 2.
		_windows = new Transform[System.Enum.GetNames(typeof(Window)).Length];
	}

	public static void AddGui(GameObject guiObj, Vector3 position, int xScale, int yScale, bool centerZero)
	{
	}
	
	public static void ChangePos(GameObject guiObj, Vector3 position, int deltaY, bool centerZero)
	{
	}

	public static void ShowWindow(Window w)
	{
		_windows[(int)w].position = Vector3.zero;
		_windows[(int)w].gameObject.SetActive(true);
	}

	public static void HideWindow(Window w)
	{
		_windows[(int)w].gameObject.SetActive(false);
	}
}
