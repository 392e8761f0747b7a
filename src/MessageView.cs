/*
 * Runs the hall's system-notice mailbox: a list of notices on the left, the selected notice's text
 * and any attached reward on the right, and an empty panel when there are none. The panel prefab
 * is built once and hidden rather than destroyed on close. Update destroys it after it has stayed
 * hidden for maxLiveTime seconds, and the next show builds it again. InitNoticeMessageData sizes
 * the grid, writes each row and picks the current notice. CheckNoticeMessage records a read and
 * either makes a notice current or sends a reward check, and ShowNoticeMessageDetailInfo draws
 * whatever notice the message model holds as current. Claiming a reward sends a request through
 * the controller and blocks further claim clicks; the reply event updates the model and redraws
 * the detail.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
public class MessageView : ViewBase
{
    /// <summary>
    /// Resolved in PostInit. The player model only supplies the user id stored with each read mark.
    /// </summary>
    private PlayerModel _playerModel;
    private MessageModel _model;
    private MessageCtrl _ctrl;
    private NoticeCtrl _noticeCtrl;

    //主面板对象
    private GameObject _messageObj;
    private UIButton _closeBtn;
    //左面板对象
    private GameObject _leftPanel;
    private UIScrollView _scrollView;
    private UIGrid _grid;
    /// <summary>
    /// Row template cloned by AdjustNoticeMessageNum; the clones live as children of _grid.
    /// </summary>
    private GameObject _itemTemple;
    //右面板对象
    private GameObject _rightPanel;
    private UILabel _titleLbl;
    private UILabel _contentLbl;
    private UILabel _timeLbl;
    private UIButton _getPresentBtn;
    private UIButton _deleteMessageBtn;
    private GameObject _propItemObj;
    private UISprite _propItemIcon;
    private UILabel _propItemName;
    private UILabel _propItemNum;
    private GameObject _emptyPanel;

    //是否可以点击
    private bool isCanClick = false;
    /// <summary>
    /// Gates only the reward-claim button. It is cleared after a claim request and set again
    /// whenever the panel, list or detail is redrawn.
    /// </summary>
    public bool IsCanClick
    {
        get { return isCanClick; }
        set { isCanClick = value; }
    }

    //页面驻留时间
    private float curLiveTime = 0;

    private float clickInterval = 0.5f;

    /// <summary>
    /// Seconds the hidden panel survives before Update destroys it; each ShowNoticeMessagePanel
    /// resets the countdown to this value.
    /// </summary>
    private float maxLiveTime = 120;

    public MessageView()
    {
    }

    public override void PostInit()
    {
        _playerModel = GetModel<PlayerModel>();
        _model = GetModel<MessageModel>();
        _ctrl = GetControl<MessageCtrl>();
        _noticeCtrl = GetControl<NoticeCtrl>();

        // Active only at the hall scene level.
        SetSceneLevel((int)SceneLevel.HALL);

        //显示邮箱界面
        EventManager.RegisterEvent(Evt.CMD_SHOW_MESSAGE_INFO, this);
        //改变当前显示消息
        EventManager.RegisterEvent(Evt.CMD_CURRENT_MESSAGE_CHANGE, this);
        //刷新当前消息
        EventManager.RegisterEvent(Evt.CMD_REFRESH_MESSAGE_INFO, this);

        EventManager.RegisterEvent(Evt.CMD_NET_CHECK_SYS_PRESENT_PROPGOODS_BACK, this);

        EventManager.RegisterEvent(Evt.CMD_NET_DRAW_SYS_PRESENT_PROPGOODS_BACK, this);

        // WINDOW_CLOSE hides the panel, posting the curtain-disable event only if the panel was
        // visible.
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);
    }

    protected override void LevelInit()
    {

    }

    private void InitMessageUI()
    {
        // Builds only when no panel exists. The prefab is instantiated inactive under the
        // compatible UI panel, and every child reference below is looked up by the prefab's child
        // names.
        if (null == _messageObj)
        {
            GameObject _msgObj = Resources.Load("Prefabs/UI/Hall/MessageSystem") as GameObject;
            _messageObj = GameObject.Instantiate(_msgObj) as GameObject;
            _messageObj.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
            _messageObj.transform.localScale = Vector3.one;
            _messageObj.transform.localRotation = Quaternion.identity;
            _messageObj.transform.localPosition = Vector3.zero;
            _messageObj.SetActive(false);
            _msgObj = null;

            _closeBtn = _messageObj.transform.FindChild("CloseBtn").GetComponent<UIButton>();
            EventDelegate.Add(_closeBtn.onClick, HideMessagePanel);

            _leftPanel = _messageObj.transform.FindChild("LeftPanel").gameObject;
            _scrollView = _leftPanel.transform.FindChild("scrollView").GetComponent<UIScrollView>();
            _grid = _scrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
            _itemTemple = _scrollView.transform.FindChild("ItemTemple").gameObject;

            _rightPanel = _messageObj.transform.FindChild("RightPanle").gameObject;
            _titleLbl = _rightPanel.transform.FindChild("content/title").GetComponent<UILabel>();
            _contentLbl = _rightPanel.transform.FindChild("content/content").GetComponent<UILabel>();
            _timeLbl = _rightPanel.transform.FindChild("content/time").GetComponent<UILabel>();
            _getPresentBtn = _rightPanel.transform.FindChild("GetPresentBtn").GetComponent<UIButton>();
            _deleteMessageBtn = _rightPanel.transform.FindChild("deletMessage").GetComponent<UIButton>();
            _propItemObj = _rightPanel.transform.FindChild("propItem").gameObject;
            _propItemIcon = _propItemObj.transform.FindChild("itemIcon").GetComponent<UISprite>();
            _propItemName = _propItemObj.transform.FindChild("name").GetComponent<UILabel>();
            _propItemNum = _propItemObj.transform.FindChild("num").GetComponent<UILabel>();

            _emptyPanel = _messageObj.transform.FindChild("EmptyPanel").gameObject;

        }

        // Clearing the countdown keeps Update from destroying a freshly built panel until a show
        // sets it to maxLiveTime.
        curLiveTime = 0;

    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_NET_HALL_DRAW_PRESENTGOODS_BACK:
                {
                    break;
                }

            case Evt.CMD_SHOW_MESSAGE_INFO:
                {
                    ShowNoticeMessagePanel();
                    break;
                }

            case Evt.CMD_CURRENT_MESSAGE_CHANGE:
                {
                    // Detail and list refreshes are skipped while no panel exists, since they
                    // write into its child widgets.
                    if (null != _messageObj)
                    {
                        ShowNoticeMessageDetailInfo();
                    }
                    break;
                }

            case Evt.CMD_REFRESH_MESSAGE_INFO:
                {
                    if (null != _messageObj)
                    {
                        InitNoticeMessageData();
                    }
                    break;
                }
            case Evt.CMD_NET_CHECK_SYS_PRESENT_PROPGOODS_BACK:
                {
                    break;
                }

            case Evt.CMD_NET_DRAW_SYS_PRESENT_PROPGOODS_BACK:
                {
                    if (null != _messageObj)
                    {
                        GetNoticeInfoGoodBack(param as Hashtable);
                    }
                    break;
                }
            case Evt.WINDOW_CLOSE:
                {
                    HideMessagePanel();
                    break;
                }
        }
    }

    protected override void LevelQuit()
    {
        // Dropping the reference on level quit makes the next show build a new panel; the cleared
        // countdown stops Update's timer.
        _messageObj = null;
        curLiveTime = 0;
    }

    public override void Update()
    {
        // The countdown runs only while the panel exists but is hidden. Closed with 120 left, it
        // is destroyed about 120 seconds later unless shown again, which resets the countdown.
        if (curLiveTime > 0 && null != _messageObj && !_messageObj.activeSelf)
        {
            curLiveTime -= Time.deltaTime;
            if (curLiveTime <= 0)
            {
                // After Destroy, Unity makes the field compare equal to null, so the next
                // ShowNoticeMessagePanel goes through InitMessageUI again.
                GameObject.Destroy(_messageObj);
            }
        }

    }
    private void HideMessagePanel()
    {
        // A hide on an already hidden panel posts no curtain event.
        if (_messageObj != null && _messageObj.activeSelf)
        {
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
            _messageObj.SetActive(false);
        }
    }

    //显示系统公告邮件界面
    private void ShowNoticeMessagePanel()
    {
        if (null == _messageObj)
        {
            InitMessageUI();
        }
        if (!_messageObj.activeSelf)
        {
            _messageObj.SetActive(true);
        }
        // Restarting the countdown at full means a panel hidden later gets the whole maxLiveTime
        // before destruction.
        curLiveTime = maxLiveTime;

        // The curtain-enable event is posted on every call, then the list is rebuilt from the
        // model and claim clicks are allowed.
        EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
        InitNoticeMessageData();
        IsCanClick = true;
    }
    //调整系统公告邮件节点数量
    private void AdjustNoticeMessageNum(int realyNum)
    {
        // Matches the grid's row count to the message count, cloning missing rows 80 units apart
        // or destroying surplus ones. With 2 rows and 4 messages, item2 is added at y -160 and
        // item3 at y -240; with 5 rows and 3 messages, the last two rows are destroyed.
        int currentNum = _grid.transform.childCount;
        if (realyNum > currentNum)
        {
            for (int i = currentNum; i < realyNum; i++)
            {
                GameObject item = GameObject.Instantiate(_itemTemple) as GameObject;
                item.transform.parent = _grid.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localRotation = Quaternion.identity;
                item.transform.localPosition = new Vector3(0, -80 * i, 0);
                // New rows start unselected. Their item names are temporary: InitNoticeMessageData
                // renames each one to a message id in the same call chain.
                item.transform.FindChild("normalBg").gameObject.SetActive(true);
                item.transform.FindChild("selectBg").gameObject.SetActive(false);
                item.name = string.Format("item{0}", i.ToString());
            }
        }
        else if (realyNum < currentNum)
        {
            // Surplus rows are gathered before any Destroy call. Destroy takes effect at frame
            // end, so these rows still count as grid children until then.
            List<GameObject> removeObjList = new List<GameObject>();
            for (int i = realyNum; i < currentNum; i++)
            {
                removeObjList.Add(_grid.transform.GetChild(i).gameObject);
            }
            for (int i = 0; i < removeObjList.Count; i++)
            {
                GameObject.Destroy(removeObjList[i]);
            }
            removeObjList.Clear();
        }
        _grid.repositionNow = true;
    }
    //初始化系统公告邮件数据
    private void InitNoticeMessageData()
    {
        List<NoticeMessageInfo> noticeMessageInfoList = _model.GetAllNoticeMessageInfo();
        // A null list returns before touching the grid or the panels.
        if (null == noticeMessageInfoList) { return; }
        AdjustNoticeMessageNum(noticeMessageInfoList.Count);
        for (int i = 0; i < noticeMessageInfoList.Count; i++)
        {
            GameObject itemObj = _grid.transform.GetChild(i).gameObject;
            // Row names must hold the message id, because the click handler and
            // ShowSelectnNoticeTag int.Parse them to find the notice.
            itemObj.name = noticeMessageInfoList[i].MsgId.ToString();
            itemObj.transform.FindChild("title").GetComponent<UILabel>().text = "游戏公告";
            itemObj.transform.FindChild("time").GetComponent<UILabel>().text = Utils.Stamp2Time(noticeMessageInfoList[i].MessageTime).ToString("MM/dd HH:mm");
            itemObj.transform.FindChild("notRead").gameObject.SetActive(!noticeMessageInfoList[i].IsRead);
            // The unread dot and the on/off tag sprite both follow the notice's IsRead state.
            itemObj.transform.FindChild("tag").GetComponent<UISprite>().spriteName = noticeMessageInfoList[i].IsRead ? "ico_message_on" : "ico_message_off";
            UIButton BG = itemObj.GetComponent<UIButton>();
            // Clearing before adding keeps reused rows at a single click handler.
            BG.onClick.Clear();
            EventDelegate.Add(BG.onClick, NoticeMessageButtonOnClick);
            itemObj.gameObject.SetActive(true);
        }
        // Keeps the model's current notice if its id is still in the model, otherwise falls back
        // to the first notice; with no notices, the current one is cleared.
        if (noticeMessageInfoList.Count > 0)
        {
            if (null == _model.CurrentNoticeMessageInfo)
            {
                CheckNoticeMessage(noticeMessageInfoList[0]);
            }
            else
            {
                NoticeMessageInfo tempInfo = _model.GetNoticeMessageInfo(_model.CurrentNoticeMessageInfo.MsgId);
                if (null == tempInfo)
                {
                    tempInfo = noticeMessageInfoList[0];
                }
                CheckNoticeMessage(tempInfo);
            }
        }
        else
        {
            _model.CurrentNoticeMessageInfo = null;
        }
        ShowNoticeMessageDetailInfo();
        _grid.repositionNow = true;
        // Panel visibility is set after the detail step. A non-empty list shows the right panel
        // here even if ShowNoticeMessageDetailInfo has just hidden it for lack of a current
        // notice.
        bool isEmpty = noticeMessageInfoList.Count > 0 ? false : true;
        _emptyPanel.SetActive(isEmpty);
        _rightPanel.SetActive(!isEmpty);
        _leftPanel.SetActive(!isEmpty);
        IsCanClick = true;
    }

    private void NoticeMessageButtonOnClick()
    {
        // UIButton.current is the row NGUI is dispatching the click for. Its read marks change on
        // screen before the model is consulted.
        GameObject item = UIButton.current.gameObject;
        string text = item.name;
        item.transform.FindChild("notRead").gameObject.SetActive(false);
        item.transform.FindChild("tag").GetComponent<UISprite>().spriteName = "ico_message_on";
        int id = int.Parse(text);
        NoticeMessageInfo tempInfo = _model.GetNoticeMessageInfo(id);
        if (null != tempInfo)
        {
            CheckNoticeMessage(tempInfo);
        }
    }
    //查看当前系统公告邮件
    private void CheckNoticeMessage(NoticeMessageInfo messagInfo)
    {
        if (null != messagInfo)
        {
            //将当前点击ID保存起来
            _model.isCheckingMsgId = messagInfo.MsgId;
            _model.AddReadMsgId(messagInfo.MsgId, _playerModel.UserId);
            // A notice with both a positive reward type and a positive value does not become
            // current here; for a positive id, the controller's CheckNoticeInfoGood is called
            // instead. Only notices without such a reward are made current directly.
            if (messagInfo.RewardType > 0 && messagInfo.RewardValue > 0)
            {
                if (messagInfo.MsgId > 0)
                {
                    _ctrl.CheckNoticeInfoGood(messagInfo.MsgId);
                }
            }
            else
            {
                _model.CurrentNoticeMessageInfo = messagInfo;
            }
            // The unread-count event is skipped only when the model holds exactly one notice and
            // the panel is hidden; otherwise it carries the model's unread count.
            if (null != _model.NoticeMessageInfoList && _model.NoticeMessageInfoList.Count == 1 && !_messageObj.activeSelf)
            {
                //没有打开过
            }
            else
            {
                EventManager.PostEvent(Evt.CMD_REFRESH_NOTICE_MESSAGE_INFO_UNREAD_NUM, _model.GetUnReadNoticeMessageCount());
            }
        }
    }
    //显示系统公告邮件详情
    private void ShowNoticeMessageDetailInfo()
    {
        NoticeMessageInfo noticeMessageInfo = _model.CurrentNoticeMessageInfo;
        if (null != noticeMessageInfo)
        {
            _titleLbl.text = noticeMessageInfo.Title;
            _contentLbl.text = noticeMessageInfo.Content;
            // Content taller than 62 starts higher, at y 200 instead of 170; both positions use x
            // -317.
            if (_contentLbl.height > 62)
            {
                _contentLbl.transform.localPosition = new Vector3(-317, 200, 0);
            }
            else
            {
                _contentLbl.transform.localPosition = new Vector3(-317, 170, 0);
            }
            _timeLbl.text = Utils.Stamp2Time(noticeMessageInfo.MessageTime).ToString("yyyy-MM-dd HH:mm:ss");
            // The time label is filled but kept hidden.
            _timeLbl.gameObject.SetActive(false);
            if (noticeMessageInfo.RewardType > 0)
            {
                // RewardType is offset by one against the prop ids: RewardType 1 reads prop 0, and
                // RewardType 3 reads prop 2.
                PropItem pItem = PropItem.GetPropItemById(noticeMessageInfo.RewardType - 1);
                _propItemIcon.spriteName = pItem.PropIconName;
                _propItemName.text = pItem.PropName;
                _propItemNum.text = noticeMessageInfo.RewardValue.ToString();
                _propItemNum.transform.parent.gameObject.SetActive(true);
                // Get and delete are exclusive by IsDraw, so an undrawn reward shows get and a
                // drawn one shows delete. The get handler is cleared and re-added on each redraw,
                // so only one stays attached.
                _getPresentBtn.gameObject.SetActive(!noticeMessageInfo.IsDraw);
                _getPresentBtn.onClick.Clear();
                EventDelegate.Add(_getPresentBtn.onClick, GetNoticeGoodButtonOnClick);
                _deleteMessageBtn.gameObject.SetActive(noticeMessageInfo.IsDraw);
            }
            else
            {
                _propItemNum.transform.parent.gameObject.SetActive(false);
                _getPresentBtn.gameObject.SetActive(false);
                _deleteMessageBtn.gameObject.SetActive(false);
            }
            _rightPanel.gameObject.SetActive(true);
            ShowSelectnNoticeTag(noticeMessageInfo);
        }
        else
        {
            // With no current notice, the detail side is hidden.
            _rightPanel.gameObject.SetActive(false);
        }
        IsCanClick = true;
    }
    //显示当前查看的选中状态
    private void ShowSelectnNoticeTag(NoticeMessageInfo messageInfo)
    {
        bool isShow = false;
        for (int i = 0; i < _grid.transform.childCount; i++)
        {
            // Each row's name is parsed as an id and compared with the shown notice. The matching
            // row gets the selected background and every other row the normal one.
            isShow = messageInfo.MsgId == int.Parse(_grid.transform.GetChild(i).name) ? true : false;
            _grid.transform.GetChild(i).FindChild("normalBg").gameObject.SetActive(!isShow);
            _grid.transform.GetChild(i).FindChild("selectBg").gameObject.SetActive(isShow);
        }
    }

    private void GetNoticeGoodButtonOnClick()
    {
        // Sends one claim per enabled state; further clicks are ignored until a redraw sets
        // IsCanClick again.
        if (isCanClick)
        {
            int msgId = _model.CurrentNoticeMessageInfo.MsgId;
            _ctrl.GetNoticeInfoGood(msgId);
            isCanClick = false;
        }
    }

    private void GetNoticeInfoGoodBack(Hashtable tbl)
    {
        // The reply's ret field is parsed as an integer, and 0 means success.
        int ret = Int32.Parse(tbl["ret"].ToString());
        if (ret == 0)
        {
            // On success the current notice is re-read from the model by id and marked drawn, the
            // buttons are swapped and a success text is shown. The posted
            // CMD_CURRENT_MESSAGE_CHANGE is handled by this view, which redraws the detail.
            _model.CurrentNoticeMessageInfo = _model.GetNoticeMessageInfo(_model.CurrentNoticeMessageInfo.MsgId);
            _model.CurrentNoticeMessageInfo.IsDraw = true;
            _getPresentBtn.gameObject.SetActive(false);
            _deleteMessageBtn.gameObject.SetActive(true);
            _noticeCtrl.ShowNoticeText("领取成功！", false, 3, null);
            EventManager.PostEvent(Evt.CMD_CURRENT_MESSAGE_CHANGE, null);
        }
        else
        {
            // On failure only the failure text is shown.
            _noticeCtrl.ShowNoticeText("领取失败！", false, 3, null);
        }
    }
}
