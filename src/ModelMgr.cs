/*
 * Holds one model per type name and runs two post-init passes over all of them; Init must precede
 * model construction.
 */
using System;
using System.Collections.Generic;

public static class ModelMgr
{
	static Dictionary<string, object> _modelDict;

	public static void Init()
	{
		_modelDict = new Dictionary<string, object>();
	}

	public static void Register(Type t, ModelBase modelObj)
	{
		// A second model with the same type name makes Add throw.
		_modelDict.Add(t.Name, modelObj);
	}
	
	public static void UnRegister(Type t)
	{
		_modelDict.Remove(t.Name);
	}
	
	public static T GetModel<T>()
	{
		return (T)_modelDict[typeof(T).Name];
	}
	
	public static object GetModel(string typeName)
	{
		if(!_modelDict.ContainsKey(typeName))
			return null;
		return _modelDict[typeName];
	}
	public static void PostInit()
	{
		// Models already marked done are skipped, so calls after scene loads reach only new ones.
		foreach(ModelBase obj in _modelDict.Values)
		{
			if(!obj.postInitDone)
			{
				obj.PostInit();
				obj.postInitDone = true;
			}
		}
	}
	
	public static void PostInit2()
	{
		foreach(ModelBase obj in _modelDict.Values)
		{
			obj.PostInit2();
		}
	}
}
