/*
 * Shows a shared confirm dialog whenever a CMD_SHOW_CONFIRM_MESSAGE event carries a
 * ConfirmMessage. LevelInit builds the panel once, hidden, under Panel-Compatible and caches its
 * label and two buttons. ShowConfirmMessagePanel copies the message's text, button labels,
 * callbacks and parameters into fields. A button click hides the panel first and then calls the
 * stored callback with its parameters. When a message asks for no self mask, the dim curtain is
 * raised instead through CMD_ENABLE_CURTAIN, and hiding lowers it again. LevelInit must have run
 * before any event arrives, because showing reads the cached objects.
 */
using UnityEngine;
using System;

public class ConfirmPanelView : ViewBase
{
    private GameObject _goConfirmPanel;

    private GameObject selfMask;


    private UILabel _confirmContent;
    private UIButton _confirmOkButton;
    private UIButton _confirmCancleButton;


    private Func<System.Object[], bool> _okBtnFuc;
    private System.Object[] _okCallBackParam;

    private Func<System.Object[], bool> _cancleBtnFuc;
    private System.Object[] _cancleCallBackParam;

    private bool isShowSelfMask = true;

    public ConfirmPanelView() { }

    public override void PostInit()
    {
        // Binds the view to scene levels 1 and 2.
        SetSceneLevel(new System.Collections.Generic.List<int>(){1, 2});
        EventManager.RegisterEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, this);
        return;
    }

    protected override void LevelInit()
    {
        // The null check keeps one panel instance even if LevelInit runs again.
        if (_goConfirmPanel == null)
        {
            GameObject go = Resources.Load("Prefabs/UI/ConfirmPanel") as GameObject;

            _goConfirmPanel = GameObject.Instantiate(go) as GameObject;
            _goConfirmPanel.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
            _goConfirmPanel.transform.localScale = Vector3.one;
            _goConfirmPanel.transform.localRotation = Quaternion.identity;
            _goConfirmPanel.transform.localPosition = Vector3.zero;
            // The panel starts hidden; its activeSelf state is then used as the shown flag in both
            // showing and hiding.
            _goConfirmPanel.gameObject.SetActive(false);


            selfMask = _goConfirmPanel.transform.FindChild("Bg/bg1").gameObject;

            _confirmContent = _goConfirmPanel.transform.FindChild("content/value").GetComponent<UILabel>();
            _confirmCancleButton = _goConfirmPanel.transform.FindChild("CancleButton").GetComponent<UIButton>();
            _confirmOkButton = _goConfirmPanel.transform.FindChild("OkButton").GetComponent<UIButton>();
        }
    }

    protected override void SafeProcessEvent(Evt evt, System.Object param)
    {
        switch (evt)
        {
            case Evt.CMD_SHOW_CONFIRM_MESSAGE:
                {
                    var message = (ConfirmMessage)param;
                    ShowConfirmMessagePanel(message);
                }
                break;
        }


    }

    protected override void LevelQuit()
    {
        base.LevelQuit();
    }

    /// <summary>
    /// 显示衣蛾提示面板
    /// </summary>
    /// <param name="message"></param>
    private void ShowConfirmMessagePanel(ConfirmMessage message)
    {
        // Mask and curtain are only set when the panel is opening. If a second message arrives
        // while it is open, its text, buttons and callbacks replace the first, but the first
        // message's mask choice stays in effect.
        if (!_goConfirmPanel.activeSelf)
        {
            selfMask.gameObject.SetActive(message.isSelfMask);
            // Remembered so that HideConfirmPanel can undo exactly the curtain state chosen here.
            isShowSelfMask = message.isSelfMask;
            if (!message.isSelfMask)
            {
                EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
            }

            _goConfirmPanel.SetActive(true);

        }


        if (message.isDefultColor)
        {
            // Wraps the text in an NGUI colour tag. This rewrites the message's own content field,
            // so the same ConfirmMessage posted twice gets wrapped twice.
            message.content = string.Format("[446FA3FF]{0}[-]", message.content);
        }

        _okBtnFuc = message._okFun;
        _cancleBtnFuc = message._cancleFun;


        // Clearing both click lists before re-adding stops handlers from earlier messages stacking
        // up.
        _confirmOkButton.onClick.Clear();
        _confirmCancleButton.onClick.Clear();

        if (message.isShowCancleBtn)
        {
            // With two buttons, OK sits at x = 120 and Cancel at x = -120, keeping their current
            // heights; a single OK button is centred at x = 0.
            _confirmOkButton.transform.localPosition = new Vector3(120, _confirmOkButton.transform.localPosition.y, 0);
            _confirmCancleButton.transform.localPosition = new Vector3(-120, _confirmCancleButton.transform.localPosition.y, 0);
            // Labels longer than two characters get no letter spacing. A two-character label gets
            // spacing 5, while three characters give 0.
            _confirmCancleButton.transform.FindChild("name").GetComponent<UILabel>().spacingX = (message.cancleBtntConten.Length > 2) ? 0 : 5;
            _confirmCancleButton.transform.FindChild("name").GetComponent<UILabel>().text = message.cancleBtntConten;
            _confirmCancleButton.gameObject.SetActive(true);
            _cancleCallBackParam = message._cancleFunParam;

            EventDelegate.Add(_confirmCancleButton.onClick, ConfirmCancleOnClick);
        }
        else
        {

            _confirmOkButton.transform.localPosition = new Vector3(0, _confirmOkButton.transform.localPosition.y, 0);
            _confirmCancleButton.gameObject.SetActive(false);
        }

        _confirmOkButton.transform.FindChild("name").GetComponent<UILabel>().spacingX = (message.okBtntConten.Length > 2) ? 0 : 5;
        _confirmOkButton.transform.FindChild("name").GetComponent<UILabel>().text = message.okBtntConten;

        EventDelegate.Add(_confirmOkButton.onClick, ConfirmOkButtonOnClick);
        _okCallBackParam = message._okFunParam;
        _confirmContent.text = message.content;
    }
    #region 确认窗口按钮点击事件
    private void ConfirmOkButtonOnClick()
    {
        // Hiding before calling back means a callback that posts a new confirm message finds the
        // panel inactive, so the mask and curtain are set up again. The callback's bool result is
        // not used.
        HideConfirmPanel();

        if (_okBtnFuc != null)
        {
            _okBtnFuc(_okCallBackParam);
        }

    }

    private void ConfirmCancleOnClick()
    {
        HideConfirmPanel();

        if (_cancleBtnFuc != null)
        {
            _cancleBtnFuc(_cancleCallBackParam);
        }
    }
    #endregion
    /// <summary>
    /// 选择是否要折叠
    /// </summary>
    private void HideConfirmPanel()
    {
        if (_goConfirmPanel.activeSelf)
        {
            // Lowers the curtain only when this panel raised it, that is, when it was shown
            // without its own mask.
            if (!isShowSelfMask)
            {
                EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
            }
            _goConfirmPanel.SetActive(false);
        }
    }

    #region 测试把
    /// <summary>
    /// Posts a two-button message with no callbacks and isSelfMask false, so showing it also raises
    /// the curtain.
    /// </summary>
    public void Test()
    {
        string text = "钻石不足\n\n钻石额度不足,是否前往充值？";
        ConfirmMessage message = new ConfirmMessage(text, false, null, null, "是");
        message.SetCancleBtnFun(null, null, "否");
        EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, message);
    } 
    #endregion
}

/// <summary>
/// Holds what one confirm dialog needs: text, button labels, callbacks with their argument arrays,
/// and layout flags. Only the OK button shows unless SetCancleBtnFun is called.
/// </summary>
public class ConfirmMessage
{
    public bool isShowCancleBtn;
    public bool isShowTitle;
    public string content = string.Empty;
    public System.Func<System.Object[], bool> _okFun;
    public System.Object[] _okFunParam;
    public string okBtntConten = "确认";
    public System.Func<System.Object[], bool> _cancleFun;
    public System.Object[] _cancleFunParam;
    public string cancleBtntConten = "取消";
    public bool isDefultColor = true;
    public bool isSelfMask = true;
    /// <summary>
    /// title错误 一行只要10个字
    /// 
    /// content一行只要15个字
    /// 
    /// 先写确认按钮再写 取消按钮
    /// </summary>
    /// <param name="_content"></param>
    /// <param name="_okCallBack">确认回调函数</param>
    /// <param name="_okButtonContent"></param>
    public ConfirmMessage(string _content, bool _isSelfMask = true, Func<object[], bool> _okCallBack = null, object[] _okParam = null, string _okButtonContent = "确认")
    {
        content = _content;
        _okFun = _okCallBack;
        _okFunParam = _okParam;
        isSelfMask = _isSelfMask;
        // A null or empty label keeps the default OK text.
        if (!string.IsNullOrEmpty(_okButtonContent))
            okBtntConten = _okButtonContent;
    }

    public void SetCancleBtnFun(Func<object[], bool> _cancleCallBack = null, object[] _cancleParam = null, string _canleButtonContent = "取消")
    {
        _cancleFun = _cancleCallBack;
        _cancleFunParam = _cancleParam;
        if (!string.IsNullOrEmpty(_canleButtonContent))
            cancleBtntConten = _canleButtonContent;
        // Calling this is what turns the cancel button on; a null or empty label keeps the default
        // text.
        isShowCancleBtn = true;
    }

    public void SetColor(bool _isDefultColor)
    {
        isDefultColor = _isDefultColor;
    }
}
