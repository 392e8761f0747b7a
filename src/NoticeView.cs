/*
 * Shows short text notices over the UI in the login, hall, table and match scenes. Each
 * SHOW_NOTICE event reads the notice model's current notice: when there is none, whatever is
 * showing is hidden; otherwise the old notice is hidden and the new one displayed. A counter tags
 * every shown notice, so a timeout started for an earlier notice cannot hide a later one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoticeView : ViewBase
{
    private NoticeModel _model;
    private NoticeCtrl _ctrl;
    private GameObject _noticeObj;
    private GameObject _currentNoticeObj;
    /// <summary>
    /// Incremented by each ShowNotice call; timeout coroutines compare their captured copy with it.
    /// </summary>
    private uint _id;
    private GameObject _textNoticeObj;

    public NoticeView()
    {
    }

    public override void PostInit()
    {
        _model = GetModel<NoticeModel>();
        _ctrl = GetControl<NoticeCtrl>();
        _id = 0;

        List<int> levelList = new List<int>();
        levelList.Add((int)SceneLevel.LOGIN);//登录
        levelList.Add((int)SceneLevel.HALL);//大厅
        levelList.Add((int)SceneLevel.TABLE);//棋牌
        levelList.Add((int)SceneLevel.MATCH);//比赛场
        SetSceneLevel(levelList);

        EventManager.RegisterEvent(Evt.SHOW_NOTICE, this);
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.SHOW_NOTICE:
                if (_model.currentNotice == null)
                {
                    HideNotice();
                    return;
                }
                ShowNotice();
                break;
        }
    }

    protected override void LevelInit()
    {
        _noticeObj = GameObject.Find("/UI Root/Panel-Compatible");
        // The text notice prefab is instantiated inactive under the compatible panel at each level
        // init and reused for every text notice in that level.
        _textNoticeObj = GameObject.Instantiate(Resources.Load("Prefabs/UI/NoticeText")) as GameObject;
        _textNoticeObj.transform.parent = _noticeObj.transform;
        _textNoticeObj.transform.localPosition = Vector3.zero;
        _textNoticeObj.transform.localRotation = Quaternion.identity;
        _textNoticeObj.transform.localScale = Vector3.one;
        _textNoticeObj.SetActive(false);
    }

    private void ShowNotice()
    {
        HideNotice();
        _id++;
        // NOTICE_CUSTOM displays nothing; the previous notice has already been hidden and the id
        // advanced.
        switch (_model.currentNotice.type)
        {
            case NoticeType.NOTICE_CUSTOM:
                break;
            case NoticeType.NOTICE_TEXT:
                ShowText();
                break;
        }
    }

    private void HideNotice()
    {
        if (null != _currentNoticeObj)
        {
            _currentNoticeObj.SetActive(false);
            _currentNoticeObj = null;
        }
    }

    private void ShowText()
    {
        //find text
        GameObject textObj = _textNoticeObj.transform.FindChild("Text").gameObject;
        UILabel label = textObj.GetComponent<UILabel>();
        label.text = _model.currentNotice.text;

        //find foreground sprite
        UISprite foreSprite = _textNoticeObj.transform.FindChild("Background/ForeSprite").GetComponent<UISprite>();
        // When the notice's param is present, it is cast to a string sprite name and the
        // foreground sprite is shown at pixel-perfect size; otherwise the sprite is hidden.
        if (foreSprite != null && _model.currentNotice.param != null)
        {
            foreSprite.gameObject.SetActive(true);
            foreSprite.spriteName = (string)_model.currentNotice.param;
            foreSprite.MakePixelPerfect();
        }
        else
        {
            foreSprite.gameObject.SetActive(false);
        }
        EnableNotice(_textNoticeObj);
    }

    private void EnableNotice(GameObject noticeObj)
    {
        _currentNoticeObj = noticeObj;
        _currentNoticeObj.SetActive(true);
        // A timeout of 0 or less leaves the notice up until another SHOW_NOTICE replaces or hides
        // it.
        if (_model.currentNotice.timeout > 0)
        {
            Utils.GetMain().StartCoroutine(NoticeTimeOut(_model.currentNotice.timeout, noticeObj, _id));
        }
    }

    private IEnumerator NoticeTimeOut(int duration, GameObject noticeObj, uint id)
    {
        yield return new WaitForSeconds(duration);
        // Only the newest notice may time out. If notice A gets id 1 with timeout 3 and notice B
        // arrives at second 1 with id 2, then when A's wait ends _id is 2, so B stays up.
        if (_id == id)
        {
            _ctrl.HideNotice();
        }
    }

}
