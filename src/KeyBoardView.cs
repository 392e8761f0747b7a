/*
 * Drives a reusable on-screen numeric keypad that edits a text value for a caller. ShowKeyBoard
 * builds the panel on first use through InitKeyBoardUI, then stores the caller's label, starting
 * text and callbacks. Digit and clear clicks rewrite curContent and pass it through the change
 * callback. OK or close hands it to the submit callback and hides the panel. While hidden,
 * LevelInit counts curLiveTime down and destroys the panel when it runs out, so the next
 * ShowKeyBoard builds it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class KeyBoardView : ViewBase
{
	private GameObject _keyBoardObj;
	private GameObject _numItems;
	private UIButton _clearBtn;
	private UIButton _okBtn;
	private UIButton _closeBtn;

	//User Content
	private string curContent = string.Empty;
	private UILabel _curTextLable;
	private Func<string,string> curOnChangeFunc;
	private Func<string,string> curOnSubmitFunc;
	private int curNum;
	private bool isCanStartWithZero = false;

	//Destory or hide
	private bool isOkClose = true;
	//自动消失的时间
	private float curLiveTime = 0f;
	private float maxLiveTime = 120f;
	private bool isClicked = false;

	public KeyBoardView()
	{
	}
	
	public override void PostInit()
	{
		List<int> levelList = new List<int> ();
		levelList.Add (1);
		levelList.Add (4);
		SetSceneLevel (levelList);

	}

	protected override void LevelInit()
	{
		// curLiveTime is 0 when there is no countdown; it is set to maxLiveTime only by
		// ShowKeyBoard, so the countdown starts after the first show.
		if(curLiveTime > 0f)
		{
			// Time only runs down while the panel is hidden; showing it again resets the timer to
			// maxLiveTime.
			if(_keyBoardObj != null && !_keyBoardObj.activeSelf)
			{
				curLiveTime-=Time.deltaTime;
				if(curLiveTime <= 0f)
				{
					GameObject.Destroy(_keyBoardObj);
					_keyBoardObj = null;
					curLiveTime = 0f;
				}
			}
		}
	}

	public override void Update()
	{
		base.Update ();
		
	}

	private void InitKeyBoardUI()
	{
		curLiveTime = 0f;
		if (_keyBoardObj == null)
		{
			// In scene 1 the panel comes from a prefab. In other scenes it must already exist in
			// the scene hierarchy.
			if (Application.loadedLevel == 1)
			{
				GameObject keyBoard = Resources.Load ("Prefabs/UI/Hall/KeyBoardPanel") as GameObject;
				_keyBoardObj = GameObject.Instantiate (keyBoard) as GameObject;
				_keyBoardObj.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
				_keyBoardObj.transform.localScale = Vector3.one;
				_keyBoardObj.transform.localRotation = Quaternion.identity;
				_keyBoardObj.transform.localPosition = Vector3.zero;
				
			}
			else
			{
				_keyBoardObj = GameObject.Find ("UI Root/Panel-Compatible/NumKeyBoard").gameObject;
				_keyBoardObj.transform.localScale = Vector3.one;
				_keyBoardObj.transform.localRotation = Quaternion.identity;
				_keyBoardObj.transform.localPosition = Vector3.zero;
			}
			// Built hidden; ShowKeyBoard is what makes it visible.
			_keyBoardObj.SetActive(false);

			_numItems = _keyBoardObj.transform.FindChild("NumItem").gameObject;
			// The children of NumItem must be named num0, num1 and so on up to childCount minus
			// one; a missing name makes GetComponent fail.
			for (int i = 0; i < _numItems.transform.childCount; i ++)
			{
				UIButton numBtn = _numItems.transform.FindChild("num"+i).GetComponent<UIButton>();
				EventDelegate.Add(numBtn.onClick, NumButtonOnClick);
			}
			_clearBtn = _keyBoardObj.transform.FindChild("clearBtn").GetComponent<UIButton>();
			EventDelegate.Add(_clearBtn.onClick, ClearButtonOnClick);
			_okBtn = _keyBoardObj.transform.FindChild("okBtn").GetComponent<UIButton>();
			EventDelegate.Add(_okBtn.onClick, OkButtonOnClick);
			_closeBtn = _keyBoardObj.transform.FindChild("closeBtn").GetComponent<UIButton>();
			EventDelegate.Add(_closeBtn.onClick, ClosePanelButtOnCclick);
			
		}
	}




	/// <summary>
	/// 展示数字键盘
	/// </summary>
	/// <param name="_curLable">目标Lable</param>
	/// <param name="_curContent">当前Lable内容</param>
	/// <param name="_pos">位置</param>
	/// <param name="_onSubmitFunc">确认方法</param>
	public void ShowKeyBoard(UILabel _curLable,string _curContent,Vector3 _pos,Func<string,string> _onSubmitFunc,Func<string,string> _onChangeFunc,bool _isCanStartWithZero = false,bool _isOkClose = true)
	{

		if (_keyBoardObj == null)
		{
			InitKeyBoardUI();
			
		}
		if(!_keyBoardObj.activeSelf)
		{
			_keyBoardObj.SetActive(true);
		}
		// Clears the guard that stops a second submit, so each show allows one submit when
		// isOkClose is set.
		isClicked = false;
		//用于小键盘自动消失的继时方法
		curLiveTime = maxLiveTime;
		isOkClose = _isOkClose;
		_keyBoardObj.transform.localPosition = _pos;
		// The panel has unit scale and no rotation, so this negative offset keeps the close button
		// at the parent's origin wherever the panel is placed.
		_closeBtn.transform.localPosition = -_pos;
		curContent = _curContent;
		_curTextLable = _curLable;
		curOnChangeFunc = null;
		curOnChangeFunc = _onChangeFunc;
		curOnSubmitFunc = null;
		curOnSubmitFunc = _onSubmitFunc;
		isCanStartWithZero = _isCanStartWithZero;
		
	}


	protected override void LevelQuit()
	{
		_keyBoardObj = null;
		curLiveTime = 0f;
	}
	
	
	protected override void SafeProcessEvent(Evt evt, object param)
	{
		base.SafeProcessEvent(evt, param);
	}
	
	
	
	private void NumButtonOnClick()
	{
		UIButton numBtn = UIButton.current;
		// Reads the single character after "num": "num7" gives 7.
		int numIndex = int.Parse(numBtn.name.Substring(3,1));
		curContent = curContent + numIndex.ToString();
		
		//如果不是从0开始输入的，而且已经输入0了
		if(!isCanStartWithZero && curContent.Length>1 && curContent.StartsWith("0"))
		{
			curContent = curContent.Substring(1,curContent.Length-1);
		}
		
		OnChange ();
	}
	private void ClearButtonOnClick()
	{
		if (string.IsNullOrEmpty(curContent))
		{
			return;
		} 
		curContent = curContent.Substring(0,curContent.Length-1);
		OnChange ();
	}
	
	private void ClosePanelButtOnCclick()
	{
		// With isOkClose false, the close button does nothing.
		if(this.isOkClose)
		{
			OkButtonOnClick();
		}
	}
	
	//OK按钮点击事件处理
	private void OkButtonOnClick()
	{
		if(!isClicked)
		{
			OnSubmit();
			// Without isOkClose the panel stays open and isClicked stays false, so OK can submit
			// again.
			if(this.isOkClose)
			{
				isClicked = true;
				HideKeyBoardPanel();
			}
		}
	}
	
	
	private void OnChange()
	{
		//显示到UI上
		if (curOnChangeFunc != null)
		{
			// The callback's return value replaces the content, so it can reject or reformat the
			// input.
			curContent = curOnChangeFunc(curContent);
		}
		
	}
	//确认输入
	private void OnSubmit()
	{
		if (curOnSubmitFunc != null)
		{
			curOnSubmitFunc(curContent);
		}
		
	}
	
	
	public void HideKeyBoardPanel()
	{
		if (_keyBoardObj != null)
		{
			curContent = string.Empty;
			curNum = 0;
			_curTextLable = null;
			curOnChangeFunc = null;
			curOnSubmitFunc = null;
			
			_keyBoardObj.SetActive(false);
		}
	
	}
	
	
}
