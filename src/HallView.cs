/*
 * Runs the hall (lobby) screen. LevelInit builds the top button bar from a prefab under the hall
 * window, wires each button to a handler that mostly just posts an EventManager event, and then
 * picks the starting sub-view from the player's current game id. The fields act as shared state:
 * curHallState decides which navigation buttons are shown and where they sit, and isShowButtons
 * opens or closes a panel holding the exit, service and config buttons. _isCanClick and
 * _intervalTime limit quick start to one use per second, while isAmlsStart and _currentAmlsTime
 * let Update post LED_AMLS_MONEY on a timer. PostInit must run before LevelInit, because it
 * fetches the player model and registers the events that SafeProcessEvent handles.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// @description   大厅界面
/// </summary>
public class HallView : ViewBase
{
    /// <summary>
    /// Set in PostInit. ShowHall reads CurrentGameId from it and FastEnterGameBtnOnClick reads
    /// Money, so both fail if PostInit has not run.
    /// </summary>
    private PlayerModel _playerModel;

    /// <summary>
    /// A static cache shared by every instance. The getter looks the window up by absolute scene
    /// path on its first read. If the object is missing, Find returns null and the getter searches
    /// again on the next read.
    /// </summary>
    private static GameObject _windowHall;
    public static GameObject WindowHall
    {
        get
        {
            if (_windowHall == null)
                _windowHall = GameObject.Find("/UI Root/Panel-UI/Window-Hall");
            return _windowHall;
        }
        set { _windowHall = value; }
    }

    /// <summary>
    /// This lookup reads the _windowHall backing field, not the WindowHall property, so WindowHall
    /// must have been resolved first. InitData does that when it parents the top bar.
    /// </summary>
    private static GameObject _viewLevel0;
    public static GameObject ViewLevel0
    {
        get
        {
            if (_viewLevel0 == null)
                _viewLevel0 = _windowHall.transform.FindChild("ViewLevel0").gameObject;
            return _viewLevel0;
        }
        set { _viewLevel0 = value; }
    }

    private static GameObject _viewLevel1;
    public static GameObject ViewLevel1
    {
        get
        {
            if (_viewLevel1 == null)
                _viewLevel1 = _windowHall.transform.FindChild("ViewLevel1").gameObject;
            return _viewLevel1;
        }
        set { _viewLevel1 = value; }
    }

    /// <summary>
    /// The top-bar prefab instance created in InitData. Every cached button below is looked up as a
    /// child of it.
    /// </summary>
    private GameObject _topBase;

    /// <summary>
    /// The shared loading indicator under Panel-Compatible. It is found once and then shown or
    /// hidden by DATA_LOADING events and by timeOff.
    /// </summary>
    private GameObject _loading;

    /// <summary>
    /// Button references are cached after the first lookup. InitData checks each one for null, so
    /// it skips the lookup when the button is already set.
    /// </summary>
    private UIButton uibReport;
    private UIButton uibService;
    private UIButton uibHelp;
    private UIButton uibExit;
    private UIButton uibConfig;
    private UIButton uibMessage;
    private UIButton fastEnterGameBtn;
    private UIButton uibPrivateBtn;
    private UIButton uibXciteGameBtn;
    private UIButton panelBtn;
    private UIButton backHallBtn;
    private UIButton gameRecordBtn;
    private UIButton btnShare;
    
    /// <summary>
    /// True while the collapsible panel (exit, service, config) is open. Update closes the panel on
    /// any click outside SpecialUI-tagged objects.
    /// </summary>
    private bool isShowButtons;

    /// <summary>
    /// Together with _intervalTime, this blocks quick start for just over one second after each
    /// use. Update accumulates the time and reopens the gate.
    /// </summary>
    private bool _isCanClick = true;
    private float _intervalTime;

    /// <summary>
    /// Timer state for LED_AMLS_MONEY. _currentAmlsTime counts seconds up to amlsTime, which is 10.
    /// </summary>
    private bool isAmlsStart = false;
    private float _currentAmlsTime;
    private float amlsTime = 10;

    /// <summary>
    /// The fish scene backdrop. ShowHallButton keeps it visible only in the Hall state.
    /// </summary>
    private GameObject _fishScenceObj;

    private UIButton uibList;

    private bool IsMoreOFF = false;

    private bool IsPlayOne = false;

    /// <summary>
    /// The confirm dialog, created lazily by ShowConfirmNotice. CloseConfirmNotice only hides it,
    /// while the exit dialog's callbacks destroy it, which forces the next call to instantiate it
    /// again.
    /// </summary>
    private GameObject noticeWithButton;

    /// <summary>
    /// Registers this view for the events that SafeProcessEvent switches on. Quick start can then
    /// be triggered from elsewhere, and the loading indicator, unread tag and money timer can be
    /// driven by other views.
    /// </summary>
    public override void PostInit()
    {
        _playerModel = GetModel<PlayerModel>();

        SetSceneLevel(1);

        EventManager.RegisterEvent(Evt.TOURNAMENT_DISPLAY, this);
        EventManager.RegisterEvent(Evt.EXITHALLVIEW_DISPLAY, this);
        EventManager.RegisterEvent(Evt.DATA_LOADING, this);
        EventManager.RegisterEvent(Evt.CMD_REFRESH_MESSAGE_INFO, this);
        EventManager.RegisterEvent(Evt.HALL_HIDE_PRIVVATE_ROOM_PANEL, this);
        EventManager.RegisterEvent(Evt.CMD_FAST_ENTER_ROOM_BUTTON_CLICK, this);
        EventManager.RegisterEvent(Evt.CMD_REFRESH_NOTICE_MESSAGE_INFO_UNREAD_NUM,this);
        EventManager.RegisterEvent(Evt.CMD_HALL_START_CHECK_AMLS_MOENY, this);
    }

    /// <summary>
    /// Resets the cursor, builds the top bar, clears the click throttle and collapses the panel.
    /// The state is first set to Hall, and ShowHall then overrides it according to CurrentGameId.
    /// </summary>
    protected override void LevelInit()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        InitData();
        _intervalTime = 0;
        _isCanClick = true;

        isShowButtons = false;
        curHallState = HallState.Hall;

        EventManager.PostEvent(Evt.CMD_DISPLAY_HALL_ANNOUNCE, null);

        ShowHall();
    }

    /// <summary>
    /// The loading indicator is hidden only when the active scene has build index 1. The money
    /// timer is stopped in every case, so Update stops posting after the view quits.
    /// </summary>
    protected override void LevelQuit()
    {
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            isAmlsStart = false;

            EventManager.PostEvent(Evt.DATA_LOADING, false);
        }
        isAmlsStart = false;
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.TOURNAMENT_DISPLAY:
                ViewLevel0.SetActive(true);
                ViewLevel1.SetActive(false);
                break;
            case Evt.EXITHALLVIEW_DISPLAY:
                Debug.Log("######Backt TO HALL");
                ExitOnClick();
                break;
            // param must be a boxed bool. True shows the indicator and enables the curtain only if
            // the indicator was hidden, so repeated true posts do not stack curtain events; false
            // works the same way in reverse.
            case Evt.DATA_LOADING:
                bool isOpen = (bool)param;
                if (isOpen)
                {
                    if (null != _loading && _loading.activeSelf == false)
                    {
                        _loading.SetActive(true);  
                        EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
                    }
                }
                else
                {
                    // This branch reads _loading without a null check, so InitData must have found
                    // it before a false is posted.
                    if (_loading.activeSelf == true)
                    {
                        _loading.SetActive(false);
                        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
                    }
                }
                break;
            case Evt.CMD_REFRESH_NOTICE_MESSAGE_INFO_UNREAD_NUM:
                // param must be a boxed int holding the unread count.
                int messageNum = (int)param;
                ShowMessageTag(messageNum);
                break;
            case Evt.HALL_HIDE_PRIVVATE_ROOM_PANEL:
                HidePrivateRoom();
                break;
            case Evt.CMD_FAST_ENTER_ROOM_BUTTON_CLICK:
                FastEnterGameBtnOnClick();
                break;
            case Evt.CMD_HALL_START_CHECK_AMLS_MOENY:
                // Starting at 95% of amlsTime makes the first money event come soon. For example,
                // 10 * 0.95 = 9.5, so Update reaches 10 about half a second later.
                _currentAmlsTime = amlsTime * 0.95f;
                isAmlsStart = true;
                break;
        }
    }

    /// <summary>
    /// Builds a fresh top bar each time it is called and attaches click handlers. Buttons cached
    /// from an earlier call skip their lookup.
    /// </summary>
    public void InitData()
    {
        _topBase = Instantiate(Resources.Load("Prefabs/UI/Hall/1-Top-Base")) as GameObject;
        // Parenting goes through the WindowHall property, which also fills _windowHall for the
        // ViewLevel0 and ViewLevel1 getters. Resetting the local transform keeps the bar at the
        // window's origin and at unit scale.
        _topBase.transform.parent = WindowHall.transform;
        _topBase.transform.localPosition = Vector3.zero;
        _topBase.transform.localRotation = Quaternion.identity;
        _topBase.transform.localScale = Vector3.one;


        if (null == _loading)
        {
            _loading = GameObject.Find("UI Root/Panel-Compatible/Loading").gameObject;
            _loading.SetActive(false);
        }

        if (_fishScenceObj == null)
        {
            _fishScenceObj = GameObject.Find("Fish_Scene/objScenes").gameObject;
            _fishScenceObj.SetActive(true);
        }

        if (uibReport == null)
        {
            uibReport = _topBase.transform.FindChild("Button - Report").GetComponent<UIButton>();
            
        }
        EventDelegate.Add(uibReport.onClick, ReportOnClick);
        if (uibHelp == null)
        {
            uibHelp = _topBase.transform.FindChild("Button - Help").GetComponent<UIButton>();
            // The help button is hidden as soon as it is first looked up.
            uibHelp.gameObject.SetActive(false);
        }
        EventDelegate.Add(uibHelp.onClick, HelpOnClick);
        
        if (btnShare == null)
        {
            btnShare = _topBase.transform.FindChild("ButtonShare").GetComponent<UIButton>();
        }
        EventDelegate.Add(btnShare.onClick, ShareButtonOnClick);
        

        if (uibExit == null)
        {
            uibExit = _topBase.transform.FindChild("Button - Exit").GetComponent<UIButton>();
            // The exit button is visible only when sharing is allowed. ShowOtherButtons applies
            // the same rule again whenever the panel toggles.
            uibExit.gameObject.SetActive(Config.IsCanShare);
            EventDelegate.Add(uibExit.onClick, ExitOnClick);
        }
        if (uibMessage == null)
        {
            uibMessage = _topBase.transform.FindChild("Button-message").GetComponent<UIButton>();
            EventDelegate.Add(uibMessage.onClick, MessageButtonOnClick);
        }

        if (uibConfig == null)
        {
            uibConfig = _topBase.transform.FindChild("Button - Config").GetComponent<UIButton>();
        }
        EventDelegate.Add(uibConfig.onClick, ConfigOnClick);

        if (uibList == null)
        {
            uibList = _topBase.transform.FindChild("Button - list").GetComponent<UIButton>();
        }
        EventDelegate.Add(uibList.onClick, ListOnClick);

        // Shows the loading indicator and curtain through this view's own DATA_LOADING case, since
        // _loading has just been found.
        EventManager.PostEvent(Evt.DATA_LOADING, true);
      
        EventManager.PostEvent(Evt.CMD_DOWNLOAD_HELP, null);

        if (_shopBtn == null)
        {
            _shopBtn = _topBase.transform.FindChild("Button - shopping").GetComponent<UIButton>();
        }
        EventDelegate.Add(_shopBtn.onClick, shoppingBtn);

        if (_dailiBtn == null)
        {
            _dailiBtn = _topBase.transform.FindChild("Button -  daili").GetComponent<UIButton>();

        }
        // The agent button and its click handler are added only when LoginType is not 2; otherwise
        // the button is hidden.
        if (Config.LoginType != 2)
        {
            _dailiBtn.gameObject.SetActive(true);
            EventDelegate.Add(_dailiBtn.onClick, dailiClick);
        }
        else
        {
            _dailiBtn.gameObject.SetActive(false);
        }
      

        if (_propBtn == null)
        {
            _propBtn = _topBase.transform.FindChild("ButtonProp").GetComponent<UIButton>();
            EventDelegate.Add(_propBtn.onClick, PorpItemButtonOnClick);
        }

        if (uibService == null)
        {
            uibService = _topBase.transform.FindChild("Button - Service").GetComponent<UIButton>();
            EventDelegate.Add(uibService.onClick, ShowCustomService);
        }

        if (fastEnterGameBtn == null)
        {
            fastEnterGameBtn = _topBase.transform.FindChild("EnterGameBtn").GetComponent<UIButton>();
            EventDelegate.Add(fastEnterGameBtn.onClick, FastEnterGameBtnOnClick);
        }

        if (uibPrivateBtn == null)
        {
            uibPrivateBtn = _topBase.transform.FindChild("PrivateRoomBtn").GetComponent<UIButton>();
            EventDelegate.Add(uibPrivateBtn.onClick, PrivateRoomButtonOnClick);

        }

        if (uibXciteGameBtn == null)
        {
            uibXciteGameBtn = _topBase.transform.FindChild("ExciteGameBtn").GetComponent<UIButton>();
            EventDelegate.Add(uibXciteGameBtn.onClick, ExciteGameHallButtonOnClick);

        }
        if (null == panelBtn)
        {
            panelBtn = _topBase.transform.FindChild("panelBtn").GetComponent<UIButton>();
            EventDelegate.Add(panelBtn.onClick, PanelButtonOnClick);
        }

        if (null == backHallBtn)
        {
            backHallBtn = _topBase.transform.FindChild("BackHallBtn").GetComponent<UIButton>();
            EventDelegate.Add(backHallBtn.onClick, BackToHallButtonOnClick);
        }

        if (null == gameRecordBtn)
        {
            gameRecordBtn = _topBase.transform.FindChild("GameRecordBtn").GetComponent<UIButton>();
            EventDelegate.Add(gameRecordBtn.onClick, GameRecordButtonOnClick);
            // The record button is placed at x 51 or 171 depending on LoginType, at y 275. It
            // stays hidden until ShowHallButton enters the PrivateRoom state.
            gameRecordBtn.gameObject.transform.localPosition = Config.LoginType != 2 ? new Vector3(51, 275, 0) : new Vector3(171, 275, 0);
            gameRecordBtn.gameObject.SetActive(false);
        }
        // The panel starts collapsed, so the exit, service and config buttons start hidden.
        isShowButtons = false;
        ShowOtherButtons();
    }

    /// <summary>
    /// Hover handler for the top-bar buttons. It moves the sibling BgTips to the hovered button's x
    /// position, keeps its own y, and chooses the tip text by the button's name. Any name not
    /// matched falls through to the last literal string.
    /// </summary>
    public void OnHoverOnBtnsAction()
    {
        Transform bgTips = UIEventTrigger.current.transform.parent.FindChild("BgTips");
        bgTips.gameObject.SetActive(true);
        float posy = bgTips.localPosition.y;
        bgTips.localPosition = new Vector3(UIEventTrigger.current.transform.localPosition.x, posy, 0);
        string tip;
        if (UIEventTrigger.current.name.CompareTo("Button - Report") == 0)
        {
            tip =  Word.BUTTON_TIP0;
        }
        else if (UIEventTrigger.current.name.CompareTo("Button - Config") == 0)
        {
            tip = Word.BUTTON_TIP1;
        }
        else if (UIEventTrigger.current.name.CompareTo("Button - Help") == 0)
        {
            tip = Word.BUTTON_TIP2;
        }
        else 
        {
            tip = "退出游戏";
        }
        bgTips.FindChild("tipText").GetComponent<UILabel>().text = tip;
    }

    public void OnHoverOffBtnsAction()
    {
        // Hides the tip panel that belongs to the button the pointer just left.
        Transform bgTips = UIEventTrigger.current.transform.parent.FindChild("BgTips");
        bgTips.gameObject.SetActive(false);
    }

    /// <summary>
    /// 战报
    /// </summary>
    public void ReportOnClick()
    {
		EventManager.PostEvent(Evt.SCENE_BILL_DISPLAY, true);
    }
    /// <summary>
    /// 帮助
    /// </summary>
    public void HelpOnClick()
    {
        EventManager.PostEvent(Evt.CMD_SHOW_HELP, null);
    }

    /// <summary>
    /// 分享按钮点击回调
    /// </summary>
    public void ShareButtonOnClick()
    {
        // Nothing happens when sharing is disabled. Otherwise a webpage share is built from the
        // config icon and download URL, wrapped in MyShareContent and handed to the share UI by
        // event.
        if (Config.IsCanShare)
        {
            cn.sharesdk.unity3d.ShareContent shareContent = new cn.sharesdk.unity3d.ShareContent();
            // Produces the title with the name wrapped in corner brackets.
            shareContent.SetTitle(string.Format("【{0}】", "渔乐厅"));
            shareContent.SetImagePath(Config.IconUrl);
            shareContent.SetUrl(Config.appDonaloadUrl);
            shareContent.SetShareType((int)cn.sharesdk.unity3d.ContentType.Webpage);
            shareContent.SetText(string.Format(Word.SHARE_GAME_INFO, "渔乐厅"));
            MyShareContent myShareContent = new MyShareContent(shareContent, true);
            EventManager.PostEvent(Evt.CMD_SHOW_SHARE_UI, myShareContent);
        }
    }

    public void ListOnClick()
    {
        Debug.Log("!!!!ListOnClick");
        EventManager.PostEvent(Evt.CMD_SHOW_LIST, null);
        
    }

    /// <summary>
    /// Hides the dialog rather than destroying it, so the next ShowConfirmNotice reuses the same
    /// object.
    /// </summary>
    public void CloseConfirmNotice()
    {
        if (null != noticeWithButton)
        {
            noticeWithButton.SetActive(false);
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        }
        
    }

    /// <summary>
    /// Shows a two-button confirm dialog with the given text and callbacks, and enables the
    /// curtain. The dialog is created under Panel-Compatible on first use and reused after that.
    /// </summary>
    public void ShowConfirmNotice(string content, EventDelegate OkCallBack = null,EventDelegate CancleCallBack = null)
    {

        if (null != noticeWithButton)
        {
            UILabel contentText = noticeWithButton.transform.FindChild("UILabel - Content").GetComponent<UILabel>();

            UIButton applyBtn = noticeWithButton.transform.FindChild("Button - Apply").GetComponent<UIButton>();
          
            UIButton cancelBtn = noticeWithButton.transform.FindChild("Button - Cancel").GetComponent<UIButton>();
            // A reused dialog still holds the previous caller's callbacks, so both click lists are
            // cleared before the new ones are added. Without this, an old action would also fire.
            applyBtn.onClick.Clear();
            cancelBtn.onClick.Clear();
            contentText.text = content;
            
            EventDelegate.Add(applyBtn.onClick, OkCallBack);
            EventDelegate.Add(cancelBtn.onClick, CancleCallBack);
            // The dialog is reactivated because CloseConfirmNotice may have hidden it.
            noticeWithButton.SetActive(true);
            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
            
        }
        else
        {
            // A freshly instantiated prefab has no earlier callbacks, so this path adds the
            // callbacks without clearing.
            noticeWithButton = Instantiate(Resources.Load("Prefabs/UI/Shared/NoticeConfirm")) as GameObject;
            noticeWithButton.transform.parent = GameObject.Find("/UI Root/Panel-Compatible").transform;
            noticeWithButton.transform.localPosition = Vector3.zero;
            noticeWithButton.transform.localScale = Vector3.one;

            UILabel contentText = noticeWithButton.transform.FindChild("UILabel - Content").GetComponent<UILabel>();
            contentText.text = content;

            UIButton applyBtn = noticeWithButton.transform.FindChild("Button - Apply").GetComponent<UIButton>();
            EventDelegate.Add(applyBtn.onClick,OkCallBack);
            UIButton cancelBtn = noticeWithButton.transform.FindChild("Button - Cancel").GetComponent<UIButton>();
            EventDelegate.Add(cancelBtn.onClick, CancleCallBack);
            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
        }

    }

    /// <summary>
    /// 退出
    /// </summary>
    public void ExitOnClick()
    {
        // Confirm path: mutes audio, removes the dialog and curtain, sends a leave request keyed
        // by the stored PID and UID joined together, then quits the application.
        EventDelegate okEventDelegate = new EventDelegate(() =>
        {
            Config.muteGame(true);
            Destroy(noticeWithButton);
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
            Packing.LeaveTransRequest(string.Concat(PlayerPrefs.GetString("PID"), PlayerPrefs.GetString("UID")));
            Application.Quit();
            
        });

        // Cancel path: destroys the dialog, but turns the curtain off only when the loading
        // indicator is hidden, so the curtain stays up during loading.
        EventDelegate cancleEventDelegate = new EventDelegate(() =>
        {
            Destroy(noticeWithButton);
            if (null != _loading && _loading.activeSelf == false)
            {
                EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
            }
        });
        
        ShowConfirmNotice(Word.QUIT_GAME, okEventDelegate,cancleEventDelegate);
        // Collapses the panel so the exit button that was clicked is hidden behind the dialog.
        HideButtonPanel();
    }

    /// <summary>
    /// 设置
    /// </summary>
    public void ConfigOnClick()
    {
        EventManager.PostEvent(Evt.CMD_SHOW_SETTING, true);
        HideButtonPanel();
    }
    /// <summary>
    /// 隐藏等待时钟
    /// </summary>
    /// <returns></returns>
    IEnumerator timeOff()
    {
        // Waits three seconds, then hides the loading indicator and curtain if the indicator
        // exists.
        yield return new WaitForSeconds(3f);
        if (null != _loading)
        {
            _loading.SetActive(false);
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        }
    }

    UIButton _shopBtn;
    void shoppingBtn()
    {
        EventManager.PostEvent(Evt.HALL_SHOPPING_SHOW, 0);
        Debug.Log("shopping...");
    }

    UIButton _dailiBtn;
    void dailiClick()
    {
        EventManager.PostEvent(Evt.CMD_HALL_AGENT_SHOW, true);
    }

    UIButton _propBtn;
    private void PorpItemButtonOnClick()
    {
        EventManager.PostEvent(Evt.CMD_GET_DONATE_INFO, null);
    }

    /// <summary>
    /// Runs three independent checks each frame: the money timer, the quick-start throttle and
    /// closing the panel on an outside click.
    /// </summary>
    public override void Update()
    {
        if (isAmlsStart)
        {
            // The timer only advances while scene 1 is loaded.
            if (Application.loadedLevel != 1) return;
            _currentAmlsTime += Time.deltaTime;
            if (_currentAmlsTime >= amlsTime)
            {
                // While the curtain is up the event is put off. With amlsTime set to 10, the timer
                // is reset to 6 so it retries about 4 seconds later; otherwise it restarts from 0
                // for a full 10 seconds.
                if (!ViewMgr.GetView<CurtainView>()._isCurtain)
                {
                    _currentAmlsTime = 0;
                    EventManager.PostEvent(Evt.LED_AMLS_MONEY, true);
                }
                else
                {
                    _currentAmlsTime = amlsTime*0.6f;
                }
            }
        }

        if (!_isCanClick)
        {
            _intervalTime += Time.deltaTime;
            // The gate reopens once more than one second has built up since the last quick start.
            if (_intervalTime > 1)
            {
                _isCanClick = true;
            }
        }

        if (isShowButtons)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Any click that hits nothing, or hits an object not tagged SpecialUI, collapses
                // the panel. Tagged objects keep it open.
                if ( null == UICamera.hoveredObject || !UICamera.hoveredObject.CompareTag("SpecialUI") )
                {
                    HideButtonPanel();
                }
                
            }
        }
    }

    private UIButton _amlsMoneyBtn;

    private void MessageButtonOnClick()
    {
        EventManager.PostEvent(Evt.CMD_SHOW_MESSAGE_INFO, null);
    }


    /// <summary>
    /// A count above zero shows the unread marker on the message button, and zero or a negative
    /// count hides it.
    /// </summary>
    private void ShowMessageTag(int messageNum)
    {
        if (messageNum > 0)
        {
            uibMessage.transform.FindChild("tag").gameObject.SetActive(true);
        }
        else
        {
            uibMessage.transform.FindChild("tag").gameObject.SetActive(false);
        }



    }

    /// <summary>
    /// The top and bottom slots in the left column. ShowHallButton moves the private-room, back and
    /// excite-game buttons between these two positions.
    /// </summary>
    private Vector3 _TopPos = new Vector3(-602, 138, 0);
    private Vector3 _BottomPos = new Vector3(-602, -4, 0);
    /// <summary>
    /// Switches to the private-room view. It hides quick start and the fish scene, opens the
    /// private room panel, sends 0 to the excite-game hall and then re-lays out the buttons for the
    /// new state.
    /// </summary>
    private void PrivateRoomButtonOnClick()
    {
        fastEnterGameBtn.gameObject.SetActive(false);
        _fishScenceObj.SetActive(false);
        EventManager.PostEvent(Evt.HALL_SHOW_PRIVATE_ROOM_PANEL, null);
        EventManager.PostEvent(Evt.CMD_SHOW_EXCITGAME_HALL, 0);
        curHallState = HallState.PrivateRoom;
        ShowHallButton();
    }

    /// <summary>
    /// Switches to the excite-game view by sending 1 and hiding the private room panel, then
    /// re-lays out the buttons.
    /// </summary>
    private void ExciteGameHallButtonOnClick()
    {
        fastEnterGameBtn.gameObject.SetActive(false);
        _fishScenceObj.SetActive(false);
        EventManager.PostEvent(Evt.CMD_SHOW_EXCITGAME_HALL,1);
        
        EventManager.PostEvent(Evt.HALL_HIDE_PRIVVATE_ROOM_PANEL, null);
        curHallState = HallState.ExcitedGame;
        ShowHallButton();
    }

    private void HidePrivateRoom()
    {

    }
    /// <summary>
    /// Opens the customer service panel and collapses the button panel.
    /// </summary>
    private void ShowCustomService()
    {
        EventManager.PostEvent(Evt.CMD_HALL_SHOW_CUSTOMSERVICE_PANEL, null);
        HideButtonPanel();
    }
    /// <summary>
    /// Returns to the plain hall by closing both sub-panels and restoring the fish scene,
    /// private-room button and quick start.
    /// </summary>
    private void BackToHallButtonOnClick()
    {
        EventManager.PostEvent(Evt.HALL_HIDE_PRIVVATE_ROOM_PANEL, null);
        EventManager.PostEvent(Evt.CMD_SHOW_EXCITGAME_HALL, 0);
        _fishScenceObj.SetActive(true);
        uibPrivateBtn.gameObject.SetActive(true);
        fastEnterGameBtn.gameObject.SetActive(true);
        curHallState = HallState.Hall;
        ShowHallButton();
    }
    public HallState curHallState;

    /// <summary>
    /// Lays out buttons from curHallState. In Hall, the private-room button sits at the top, back
    /// is hidden and the excite button sits at the bottom. In PrivateRoom, back sits at the top,
    /// the record button shows and the private-room button is hidden. In ExcitedGame, back sits at
    /// the top, the private-room button sits at the bottom and the excite button is hidden.
    /// </summary>
    private void ShowHallButton()
    {
        uibPrivateBtn.gameObject.SetActive(curHallState!=HallState.PrivateRoom?true:false);
        gameRecordBtn.gameObject.SetActive(curHallState == HallState.PrivateRoom);
        uibPrivateBtn.transform.localPosition = curHallState == HallState.PrivateRoom ? _TopPos : (curHallState == HallState.Hall ? _TopPos : _BottomPos);
        backHallBtn.gameObject.SetActive(curHallState == HallState.Hall?false:true);
        backHallBtn.transform.localPosition = _TopPos;
        // When LoginType is 2, the excite-game button stays hidden in every state.
        if (Config.LoginType == 2)
        {
            uibXciteGameBtn.gameObject.SetActive(false);
            uibXciteGameBtn.transform.localPosition = _BottomPos;
        }
        else
        {
            uibXciteGameBtn.gameObject.SetActive(curHallState == HallState.ExcitedGame ? false : true);
            uibXciteGameBtn.transform.localPosition = _BottomPos;
        }
        _fishScenceObj.SetActive(curHallState == HallState.Hall ? true : false);
       
        // The coroutine runs on the object returned by Utils.GetMain() and posts CMD_RETURN_HALL
        // 0.1 seconds after the layout change.
        Utils.GetMain().StartCoroutine(DelayShowHall());
    }

    IEnumerator DelayShowHall()
    {
        yield return new WaitForSeconds(0.1f);
        EventManager.PostEvent(Evt.CMD_RETURN_HALL, true);
    }


    private void PanelButtonOnClick()
    {
        // Flips the panel between open and closed and refreshes which buttons are visible.
        isShowButtons = !isShowButtons ;
        ShowOtherButtons();
        
    }

    private void HideButtonPanel()
    {
        isShowButtons = false;
        ShowOtherButtons();
    }

    /// <summary>
    /// Applies isShowButtons. The exit button also requires IsCanShare. The plus icon is swapped on
    /// both the background sprite and the button's normal sprite, so it still shows the right image
    /// after hover or press states reset it.
    /// </summary>
    private void ShowOtherButtons()
    {
        if (Config.IsCanShare)
        {
            uibExit.gameObject.SetActive(isShowButtons);
        }
        else
        {
            uibExit.gameObject.SetActive(false);
        }
        uibService.gameObject.SetActive(isShowButtons);
        uibConfig.gameObject.SetActive(isShowButtons);
        panelBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = isShowButtons ? "btn_plus_x" : "btn_plus";
        panelBtn.normalSprite = isShowButtons ? "btn_plus_x" : "btn_plus";
    }

    private void ShowHall()
    {
        // A CurrentGameId of 1 opens the private room, 0 opens the plain hall, and any other value
        // opens the excite-game hall.
        if (_playerModel.CurrentGameId == 1)
        {
            PrivateRoomButtonOnClick();
        }
        else if (_playerModel.CurrentGameId == 0)
        {
            BackToHallButtonOnClick();
        }
        else
        {
            ExciteGameHallButtonOnClick();
        }

    }


    private void GameRecordButtonOnClick()
    {
        // Asks by event for the game records; the button for it shows only in the PrivateRoom
        // state.
        EventManager.PostEvent(Evt.CMD_HALL_QUERY_GAME_RECORD, null);
    }

    /// <summary>
    /// 快速开始
    /// </summary>
    private void FastEnterGameBtnOnClick()
    {
        // Picks a bullet tier from the player's money and requests a room with it. The same
        // throttle applies when this runs through the CMD_FAST_ENTER_ROOM_BUTTON_CLICK event.
        if (!_isCanClick) return;
        int bullet = 1;
        // Each tier has an inclusive upper bound. For example, 250000 passes the 100000 check and
        // stops at 1000000, giving 100; above 5000000 gives 1000, and zero or negative money gives
        // 1.
        if (_playerModel.Money <= 10000)
        {
            bullet = 1;
        }
        else if (_playerModel.Money <= 100000)
        {
            bullet = 10;
        }
        else if (_playerModel.Money <= 1000000)
        {
            bullet = 100;
        }
        else if (_playerModel.Money <= 5000000)
        {
            bullet = 500;
        }
        else
        {
            bullet = 1000;
        }

        EventManager.PostEvent(Evt.ROOM_CLICK_GROUPSCENE, bullet);
        // Closes the gate and restarts its timer, so Update blocks further quick starts for just
        // over one second.
        _isCanClick = false;
        _intervalTime = 0;
       
    }
}
