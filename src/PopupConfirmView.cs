/*
 * Works as a static confirm-dialog service. Start picks a notice prefab by Type and, on first use,
 * instantiates it under the window found at a fixed scene path and caches it per type. It then
 * shows the dialog with the prompt and remembers the caller's object and callback. Any button
 * click destroys the shown dialog, empties the cache and calls back with 1 for Yes or 2 otherwise.
 * Only one request is pending at a time: a new Start replaces the stored object and callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupConfirmView : ViewBase
{
	public enum Type {
		MATCH_JOIN,
		MATCH_QUIT,
		INVEST_CONFIRM,
		INVEST_NOTIFY,
	}

	/// <summary>
	/// The dialog last shown by Start, which is the one BtnClick destroys.
	/// </summary>
	private static GameObject _noticeObj;
	private static GameObject _originalObj;
	private static Action<GameObject, int> _callBackFunc;
    /// <summary>
    /// Caches one dialog per Type. The field is static, so it lives past any single instance until
    /// LevelInit or BtnClick clears it.
    /// </summary>
    private static Dictionary<Type, GameObject> _noticeObjDic = new Dictionary<Type, GameObject> ();

	public override void PostInit ()
	{
		SetSceneLevel (1);
	}

	protected override void LevelInit ()
	{
		// Forgets the cache and the current dialog, so the next Start instantiates fresh ones.
		_noticeObjDic.Clear ();
		_noticeObj = null;
	}

	public static void Start(GameObject originalObj, string prompt, Action<GameObject, int> CallBackFunc, Type type)
	{
        switch (type) {
            case Type.MATCH_JOIN:
                if (!_noticeObjDic.ContainsKey (Type.MATCH_JOIN)) {
                    // New dialogs start inactive with both buttons wired to BtnClick. The parent
                    // window must exist at this path when the dialog is first created.
                    GameObject joinObj = Instantiate (Resources.Load ("Prefabs/UI/Hall/Notice_Match_Join")) as GameObject;
                    UIEventListener.Get (joinObj.transform.FindChild ("UIButton_Yes").gameObject).onClick = BtnClick;
                    UIEventListener.Get (joinObj.transform.FindChild ("UIButton_No").gameObject).onClick = BtnClick;
                    joinObj.transform.parent = GameObject.Find ("UI Root/Panel-Compatible/2-InvestDetail(Clone)/Three_Level_Window").transform;
                    joinObj.transform.localPosition = Vector3.zero;
                    joinObj.transform.localScale = Vector3.one;
                    joinObj.transform.localRotation = Quaternion.identity;
                    joinObj.SetActive (false);
                    _noticeObjDic.Add (Type.MATCH_JOIN, joinObj);
                }
                _noticeObj = _noticeObjDic [Type.MATCH_JOIN];
                break;
            case Type.MATCH_QUIT:
                if (!_noticeObjDic.ContainsKey (Type.MATCH_QUIT)) {
                    GameObject quitObj = Instantiate (Resources.Load ("Prefabs/UI/Hall/Notice_Match_Quit")) as GameObject;
                    UIEventListener.Get (quitObj.transform.FindChild ("UIButton_Yes").gameObject).onClick = BtnClick;
                    UIEventListener.Get (quitObj.transform.FindChild ("UIButton_No").gameObject).onClick = BtnClick;
                    quitObj.transform.parent = GameObject.Find ("UI Root/Panel-Compatible/2-InvestDetail(Clone)/Three_Level_Window").transform;
                    quitObj.transform.localPosition = Vector3.zero;
                    quitObj.transform.localScale = Vector3.one;
                    quitObj.transform.localRotation = Quaternion.identity;
                    quitObj.SetActive (false);
                    _noticeObjDic.Add (Type.MATCH_QUIT, quitObj);
                }
                _noticeObj = _noticeObjDic [Type.MATCH_QUIT];
                break;
            case Type.INVEST_CONFIRM:
                if (!_noticeObjDic.ContainsKey (Type.INVEST_CONFIRM)) {
                    GameObject confirmObj = Instantiate (Resources.Load ("Prefabs/UI/Hall/Notice_Invest_Confirm")) as GameObject;
                    UIEventListener.Get (confirmObj.transform.FindChild ("UIButton_Yes").gameObject).onClick = BtnClick;
                    UIEventListener.Get (confirmObj.transform.FindChild ("UIButton_No").gameObject).onClick = BtnClick;
                    confirmObj.transform.parent = GameObject.Find ("UI Root/Panel-Compatible/2-InvestDetail(Clone)/Three_Level_Window").transform;
                    confirmObj.transform.localPosition = Vector3.zero;
                    confirmObj.transform.localScale = Vector3.one;
                    confirmObj.transform.localRotation = Quaternion.identity;
                    confirmObj.SetActive (false);
                    _noticeObjDic.Add (Type.INVEST_CONFIRM, confirmObj);
                }
                _noticeObj = _noticeObjDic [Type.INVEST_CONFIRM];
                break;
            case Type.INVEST_NOTIFY:
                if (!_noticeObjDic.ContainsKey (Type.INVEST_NOTIFY)) {
                    // The notify dialog wires only a Yes button, so its callback receives 1.
                    GameObject notifyObj = Instantiate (Resources.Load ("Prefabs/UI/Hall/Notice_Invest_Notify")) as GameObject;
                    UIEventListener.Get (notifyObj.transform.FindChild ("UIButton_Yes").gameObject).onClick = BtnClick;
                    notifyObj.transform.parent = GameObject.Find ("UI Root/Panel-Compatible/2-InvestDetail(Clone)/Three_Level_Window").transform;
                    notifyObj.transform.localPosition = Vector3.zero;
                    notifyObj.transform.localScale = Vector3.one;
                    notifyObj.transform.localRotation = Quaternion.identity;
                    notifyObj.SetActive (false);
                    _noticeObjDic.Add (Type.INVEST_NOTIFY, notifyObj);
                }
                _noticeObj = _noticeObjDic [Type.INVEST_NOTIFY];
                break;
            default:
                // Unknown types return here, before the stored object and callback change.
                return;
        }

        if (_noticeObj != null) {
            _noticeObj.SetActive (true);
            _noticeObj.transform.FindChild ("UILabel_Text").GetComponent<UILabel> ().text = prompt;
        }
        // Overwrites any earlier pending request, so only the latest caller gets the answer.
        _originalObj = originalObj;
        _callBackFunc = CallBackFunc;
    }

    private static void BtnClick(GameObject gameObj)
	{
        // Clearing the whole cache and destroying the shown dialog means the next Start of any
        // type builds a new dialog from its prefab.
        _noticeObjDic.Clear ();
        Destroy (_noticeObj);
        if (_callBackFunc == null)
			return;
		
        // Any button other than UIButton_Yes reports 2, which the match panels treat as a cancel.
        if (gameObj.name == "UIButton_Yes")
			_callBackFunc(_originalObj, 1);
		else
			_callBackFunc(_originalObj, 2);
	}

}
