/*
 * Holds one controller per type name in two collections: a dictionary for lookup and a list kept
 * in registration order for the PostInit, PostInit2 and Update passes. Init must run before any
 * controller is constructed, because Register writes into both collections.
 */
using System;
using System.Collections.Generic;

public static class ControlMgr
{
	static Dictionary<string, object> _controlDict;
	static List<ControlBase> _controlList;

	public static void Init()
	{
		_controlDict = new Dictionary<string, object>();
		_controlList = new List<ControlBase>();
	}

	public static void Register(Type t, object obj)
	{
		// Keys are the simple type name, so a second instance of the same type makes
		// Dictionary.Add throw.
		_controlDict.Add(t.Name, obj);
		_controlList.Add(obj as ControlBase);
	}
	
	public static void UnRegister(Type t)
	{
		object obj = _controlDict[t.Name];
		_controlList.Remove(obj as ControlBase);
		_controlDict.Remove(t.Name);
	}
	
	public static T GetControl<T>()
	{
		// Unlike the string overload, this throws KeyNotFoundException for an unregistered type.
		return (T)_controlDict[typeof(T).Name];
	}
	
	public static object GetControl(string typeName)
	{
		if(!_controlDict.ContainsKey(typeName))
			return null;
		return _controlDict[typeName];
	}

	public static void PostInit()
	{
		// The postInitDone flag lets this pass run again after each scene load and reach only
		// controllers created since the last pass.
		for(int i = 0; i < _controlList.Count; ++i)
		{
			if(!_controlList[i].postInitDone)
			{
				_controlList[i].PostInit();
				_controlList[i].postInitDone = true;
			}
		}
	}

	public static void PostInit2()
	{
		for(int i = 0; i < _controlList.Count; ++i)
		{
			_controlList[i].PostInit2();
		}
	}

	public static void Update()
	{
		for(int i = 0; i < _controlList.Count; ++i)
		{
			if (Main.gamePause)
			{
				if (_controlList[i].AcceptPause)
					continue;
			}

			_controlList[i].Update();
		}
	}
}
