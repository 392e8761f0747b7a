/*
 * Base for every view. The constructor registers the instance with ViewMgr under its runtime type
 * name, and ViewMgr later calls PostInit, PostInit2 and Update on it. A view that calls
 * SetSceneLevel listens for level loads and gets LevelInit or LevelQuit depending on whether the
 * loaded level is one of its own. Other events reach SafeProcessEvent through a coroutine, and
 * only once loading has finished while the view's level is active. Setting mainWindow subscribes
 * to MAIN_WINDOW_DISPLAY, so that HideOtherWindows on one view calls HideByOtherMainWindow on the
 * other main windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ViewBase : UnityEngine.Object, EventManager.EventProcessInterface
{
	public bool postInitDone;

	private bool _levelInitDone;
	private List<int> _sceneLevelList;
	private int _sceneLevel;
	private bool _mainWindow;
	private bool _registered;
	
	public ViewBase ()
	{
		postInitDone = false;
		_levelInitDone = false;
		_mainWindow = false;
		_sceneLevelList = new List<int>();
		// Registering in the constructor means ViewMgr.Init must run before any view is built, and
		// only one view per type name can exist.
		RegisterSelf ();
	}

	protected bool mainWindow 
	{
		set 
		{
			_mainWindow = value;
			if(_mainWindow)
			{
				EventManager.RegisterEvent(Evt.MAIN_WINDOW_DISPLAY, this);
			}
		} 
		get
		{
			return _mainWindow;
		}
	}

	~ViewBase()
	{
		UnRegisterSelf ();
	}
	
	private void RegisterSelf()
	{
		Type t = this.GetType();
		ViewMgr.Register (t, this);
		_registered = true;
	}
	
	private void UnRegisterSelf()
	{
		if(!_registered)
		{
			return;
		}
		Type t = this.GetType();
		ViewMgr.UnRegister (t);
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
	
	protected void SetSceneLevel(int sceneLevel)
	{
		_sceneLevelList.Clear();
		_sceneLevelList.Add(sceneLevel);
		EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
	}

	/// <summary>
	/// The list is stored by reference, so later changes the caller makes to it change which levels
	/// count as this view's.
	/// </summary>
	protected void SetSceneLevel(List<int> sceneLevelList)
	{
		_sceneLevelList = sceneLevelList;
		EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
	}
	
	public virtual void ProcessEvent(Evt evt, object param)
	{
		// A view that never called SetSceneLevel ignores every event, including
		// MAIN_WINDOW_DISPLAY.
		if(_sceneLevelList.Count == 0)
		{
			return;
		}

		switch (evt)
		{
		case Evt.CMD_LEVEL_LOADED:
			// The parameter must be a boxed int level index; e.g. a view set for levels {1, 2}
			// gets LevelInit when level 2 loads and LevelQuit when level 0 loads.
			if(_sceneLevelList.Contains((int)param))
			{
				LevelInit();
				_levelInitDone = true;
			}
			else
			{
				LevelQuit();
				_levelInitDone = false;
			}
			break;
		case Evt.MAIN_WINDOW_DISPLAY:
			ViewBase view = param as ViewBase;
			// The view that posted the display event does not hide itself.
			if(view != null && view == this)
			{
				break;
			}
			HideByOtherMainWindow(view);
			break;
		default:
			Utils.GetMain().StartCoroutine(StartSafeProcessEvent(evt, param));
			break;
		}
	}

	protected virtual void LevelInit()
	{
	}
	
	protected virtual void LevelQuit()
	{
	}

	private IEnumerator StartSafeProcessEvent(Evt evt, object param)
	{
		while(Application.isLoadingLevel)
		{
			yield return null;
		}

		// Events that arrive while this view's level is not active are dropped, not queued.
		if(_levelInitDone == false)
		{
			yield break;
		}

		SafeProcessEvent(evt, param);
	}

	protected virtual void SafeProcessEvent(Evt evt, object param)
	{
	}

	protected bool LevelInitDone
	{
		get 
		{
			return _levelInitDone;
		}
	}

	protected virtual void HideByOtherMainWindow(ViewBase view)
	{
	}
	
	protected void HideOtherWindows()
	{
		EventManager.PostEvent(Evt.MAIN_WINDOW_DISPLAY, this);
	}
	
}
