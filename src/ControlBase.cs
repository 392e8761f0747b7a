/*
 * Base for controllers: each instance registers with ControlMgr under its runtime type name in the
 * constructor, unregisters in the finalizer, and reaches models and other controllers through the
 * managers.
 */
using System;

public class ControlBase
{
	/// <summary>
	/// When true, ControlMgr.Update skips this controller while Main.gamePause is set.
	/// </summary>
	protected bool _acceptPause;
	public bool AcceptPause 
	{
		get { return _acceptPause; }
	}
	public bool postInitDone;

	public ControlBase()
	{
		_acceptPause = false;
		postInitDone = false;
		RegisterSelf();
	}
	~ControlBase()
	{
		UnRegisterSelf();
	}
	
	void RegisterSelf()
	{
		Type t = GetType();
		ControlMgr.Register(t, this);
	}
	
	void UnRegisterSelf()
	{
		Type t = GetType();
		ControlMgr.UnRegister(t);
	}
	
	public T GetModel<T>()
	{
		return ModelMgr.GetModel<T>();
	}
	
	public T GetControl<T>()
	{
		return ControlMgr.GetControl<T>();
	}
	
	public virtual void PostInit()
	{
	}
	
	public virtual void PostInit2()
	{
	}
	
	public virtual void Update()
	{
	}
}
