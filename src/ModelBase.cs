/*
 * Base for models: during play mode each instance registers with ModelMgr under its runtime type
 * name, and the finalizer unregisters it.
 */
using System;

public class ModelBase
{
	public bool postInitDone;

	public ModelBase()
	{
		postInitDone = false;
		if(UnityEngine.Application.isPlaying)
			RegisterSelf();
	}
	
	~ModelBase()
	{
		UnRegisterSelf();
	}
	
	void RegisterSelf()
	{
		Type t = GetType();
		ModelMgr.Register(t, this);
	}
	
	void UnRegisterSelf()
	{
		Type t = GetType();
		ModelMgr.UnRegister(t);
	}
	
	public virtual void PostInit()
	{
	}
	
	public virtual void PostInit2()
	{
	}
}
