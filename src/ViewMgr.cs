/*
 * Static registry of views keyed by type name, plus a list in registration order that drives
 * PostInit, PostInit2 and Update. Init must run before any view registers. PostInit calls each
 * view at most once thanks to its postInitDone flag, so it can run again after new views register,
 * while PostInit2 and Update reach every view on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ViewMgr
{
	private static Dictionary<string, object> _viewDict;
	private static List<ViewBase> _viewList;
	
	public static void Init()
	{
		_viewDict = new Dictionary<string, object> ();
		_viewList = new List<ViewBase> ();
	}

	public static void Register(Type t, object obj)
	{
		// A second view with the same type name makes Dictionary.Add throw.
		_viewDict.Add (t.Name, obj);
		_viewList.Add (obj as ViewBase);
	}

	public static void UnRegister(Type t)
	{
		// Unregistering a type that is not registered throws KeyNotFoundException.
		object oView = _viewDict[t.Name];
		_viewList.Remove(oView as ViewBase);

		_viewDict.Remove (t.Name);
	}

	public static T GetView<T>()
	{
		// Throws when the type is not registered, whereas the string overload below returns null.
		return (T)_viewDict [typeof(T).Name];
	}

	public static object GetView(string typeName)
	{
		if (!_viewDict.ContainsKey (typeName))
			return null;
		return _viewDict [typeName];
	}

	public static void PostInit()
	{
		for(int i = 0;i < _viewList.Count;i++)
		{
			if (!_viewList[i].postInitDone)
			{
				_viewList[i].PostInit();
				_viewList[i].postInitDone = true;
			}
		}
	}

	public static void PostInit2()
	{
		for(int i = 0;i < _viewList.Count;i++)
		{
			_viewList[i].PostInit2();
		}
	}

	public static void Update()
	{
		if (_viewList != null)
		{
			for (int i = 0; i < _viewList.Count; i++)
			{
				_viewList[i].Update();
			}
		}
	}
}
