/*
 * Drives the hall's private-room panel: a list of rooms the player has joined or created, entry by
 * a typed room code, and a form for creating a new room. PostInit subscribes to events, LevelInit
 * builds the panel from a prefab once per level, and SafeProcessEvent routes each event to a
 * handler. The create form uses three centred scroll pickers whose label index maps into parallel
 * lists on PrivateRoomModel. Picks are written to that model and read back when the confirm panel
 * is filled and the create request is sent. While the panel is shown, Update asks the controller
 * for the room list again every fifteen seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PrivateRoomView : ViewBase
{
    /// <summary>
    /// Exact length a typed room code must have. EnterPrivateFishRoom rejects a code of any other
    /// length, for example five characters.
    /// </summary>
    private int maxCout = 6;

    /// <summary>
    /// Seconds between automatic room-list requests in Update, counted only while isShow is true.
    /// </summary>
    private float timeSpan = 15f;

    /// <summary>
    /// Selected room mode. True sends room type 0 and shows the classic labels; false sends type 1
    /// and shows the big-fish labels.
    /// </summary>
    private bool currentIsNormal = true;

    private PrivateRoomModel _model;
    private PlayerModel _playerModel;
	private PrivateRoomCtrl _ctrl;
    private NoticeCtrl _noticeCtrl;

    private GameObject _privateRoomObj;

    private GameObject _roomsObj;
    private GameObject _roomCotent;
    private GameObject _emptyPanel;

    private UIScrollView _scrollView;

    private UIGrid _grid;
    
    private GameObject _itemTemple;

    private UIButton _enterBtn;
    
    private UIButton _createRoomBtn;
    
    private GameObject _createRoomObj;

    private GameObject _content;

    
    private UIButton _createRoomOkBtn;

    private UIButton _createRoomCancleBtn;

    private UIButton feeChargeInputBtn;
    private UILabel feeChargeLbl;
    private UILabel feeChargeTip;


    private UIButton bossModelBtn;
    private UIButton normalModelBtn;

    /// <summary>
    /// Row objects cloned from _itemTemple under _grid. AdjustScorllUI keeps their count equal to
    /// the number of rooms the model reports.
    /// </summary>
    private List<GameObject> roomList;

    //倍率
    private UIWrapContent mutiplyWrapContent;
    /// <summary>
    /// Centring on a child fires OnGameMutiplyCenterFinish, which turns the picked label into the
    /// model's current multiplier.
    /// </summary>
    private UICenterOnChild mutiplyCenterOnChild;
    /// <summary>
    /// Value labels of the multiplier picker in child order. A label's position here is the index
    /// used into _model.roomMulitplys.
    /// </summary>
    private List<UILabel> mutiplyLabelList;
    
    //携带金币
    private UIWrapContent minMoneyWrapContent;
    /// <summary>
    /// Reports the centred carry-money item to OnMinMoneyCenterFinish.
    /// </summary>
    private UICenterOnChild minMoneyCenterOnChild;
    /// <summary>
    /// Carry-money labels in child order. Their positions index _model.MinTakeMoneys.
    /// </summary>
    private List<UILabel> minMoneyLabelList;
    
    //游戏时间
    private UIWrapContent gameDurationWrapContent;
    /// <summary>
    /// Reports the centred duration item to OnGameDurationCenterFinish.
    /// </summary>
    private UICenterOnChild gameDurationCenterOnChild;
    /// <summary>
    /// Duration labels in child order. Their positions index both _model.gameDurations and
    /// _model.createRoomCharges.
    /// </summary>
    private List<UILabel> gameDurationLabelList;

    //关闭创建面板
    private UIButton closeCreateBtn;

    /// <summary>
    /// Confirmation panel under the create form. ShowSurePanel fills it, and its create button
    /// sends the request.
    /// </summary>
    private GameObject surePanel;
    private UIButton sureBackBtn;
    private UIButton sureCreateBtn;
    private UILabel sureGameTypeLbl;
    private UILabel sureGameMulityLbl;
    private UILabel sureGameDurationLable;
    private UILabel sureGameMoneyLable;
    private UILabel sureGameDiamonLable;

    /// <summary>
    /// Turns on the periodic refresh in Update. ShowPrivateRoom sets it; hiding the panel and every
    /// path that sends an enter request clear it.
    /// </summary>
    private bool isShow;
    /// <summary>
    /// Seconds since the last automatic refresh. It is reset to zero after each request and when
    /// the panel is hidden.
    /// </summary>
    private float _curentTime;

    /// <summary>
    /// Picked label of each picker. All three are null until InitCreateRoomData sets them to the
    /// first label, and the centre handlers update the model only once they are non-null.
    /// </summary>
    private UILabel gameMutiplyLable;
    private UILabel gameMinMoneyLabel;
    private UILabel gameDurationLabel;

    #region init

    public PrivateRoomView()
	{
	}

    /// <summary>
    /// Caches the models and controllers used by every handler, binds the view to the hall level,
    /// and subscribes to each event that SafeProcessEvent handles.
    /// </summary>
    public override void PostInit()
    {
        _playerModel = GetModel<PlayerModel>();
        _model = GetModel<PrivateRoomModel>();
        _ctrl = GetControl<PrivateRoomCtrl>();
        _noticeCtrl = GetControl<NoticeCtrl>();
        SetSceneLevel(GAME_LEVEL.HALL);
        EventManager.RegisterEvent(Evt.HALL_SHOW_PRIVATE_ROOM_PANEL, this);
        EventManager.RegisterEvent(Evt.CMD_CHOOSE_MULTIPLY_CHANGE, this);
        EventManager.RegisterEvent(Evt.CMD_HUNTER_ROOM_JOIN_CHANGE, this);
        EventManager.RegisterEvent(Evt.CMD_NET_CREATE_PRIVATE_HUNTER_ROOM_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_NET_ENTER_PRIVATE_ROOM_ERROR, this);
        EventManager.RegisterEvent(Evt.CMD_LOAD_PRIVATE_ROOM_CONFIG, this);
        EventManager.RegisterEvent(Evt.HALL_HIDE_PRIVVATE_ROOM_PANEL, this);
        EventManager.RegisterEvent(Evt.CMD_CHOOSE_GAMEDURATION_CHANGE, this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);
        EventManager.RegisterEvent(Evt.CMD_DISABLE_CURTAIN, this);

    }

	/// <summary>
	/// Builds the panel only while _privateRoomObj is null. LevelQuit destroys and clears it, so
	/// each entry into the level builds a fresh copy.
	/// </summary>
	protected override void LevelInit() 
	{	
		if( _privateRoomObj == null)
        {
            GameObject obj = Resources.Load("Prefabs/UI/Hall/PrivateRoomPanel") as GameObject;
            _privateRoomObj = GameObject.Instantiate(obj) as GameObject;
            // The transform is reset after parenting so the panel sits at the origin of the UI
            // root at unit scale.
            _privateRoomObj.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
            _privateRoomObj.transform.localScale = Vector3.one;
            _privateRoomObj.transform.localRotation = Quaternion.identity;
            _privateRoomObj.transform.localPosition = Vector3.zero;
            // Stays hidden until HALL_SHOW_PRIVATE_ROOM_PANEL reaches ShowPrivateRoom.
            _privateRoomObj.SetActive(false);
            obj = null;

            _roomsObj = _privateRoomObj.transform.FindChild("EnterGame").gameObject;
            _roomCotent = _roomsObj.transform.FindChild("rooms").gameObject;

            _emptyPanel = _roomCotent.transform.FindChild("EmptyPanel").gameObject;

            _scrollView = _roomCotent.transform.FindChild("content/roomScrollView").GetComponent<UIScrollView>();

            _grid = _scrollView.transform.FindChild("Grid").GetComponent<UIGrid>();

            _itemTemple = _scrollView.transform.FindChild("itemTemple").gameObject;
            // The template is kept inactive, so clones made by AdjustScorllUI also start inactive
            // until InitRoomData fills and shows them.
            _itemTemple.SetActive(false);

            _enterBtn = _roomsObj.transform.FindChild("EnterRoom").GetComponent<UIButton>();
            EventDelegate.Add(_enterBtn.onClick,EnterRoomButtonOnClick);
           
            _createRoomBtn = _roomsObj.transform.FindChild("CreateRoom").GetComponent<UIButton>();
            EventDelegate.Add(_createRoomBtn.onClick,ShowCreateRoomUIButtonOnClick);

            // Must exist before any room-list refresh, because InitRoomData and AdjustScorllUI
            // index it directly.
            roomList = new List<GameObject>();
            InitCreateRoomUI();

            // Asks for the joined/created rooms up front. The list is redrawn when
            // CMD_HUNTER_ROOM_JOIN_CHANGE arrives.
            _ctrl.GetJoinedOrCreateRooms();
        }

	}

    /// <summary>
    /// Looks up every node of the create form, wires its buttons, and builds the three picker label
    /// lists. It then calls InitCreateRoomData, which needs those lists to exist.
    /// </summary>
    private void InitCreateRoomUI()
    {
        _createRoomObj = _privateRoomObj.transform.FindChild("CreateRoom").gameObject;
        _content = _createRoomObj.transform.FindChild("content").gameObject;

        feeChargeInputBtn = _content.transform.FindChild("feeCharge/feeInputBtn").GetComponent<UIButton>();
        EventDelegate.Add(feeChargeInputBtn.onClick, FeeChargeButtonOnClick);
        feeChargeLbl = feeChargeInputBtn.transform.FindChild("value").GetComponent<UILabel>();
        feeChargeLbl.text = string.Empty;

        feeChargeTip = feeChargeInputBtn.transform.FindChild("tip").GetComponent<UILabel>();
        feeChargeTip.gameObject.SetActive(true);
       
        closeCreateBtn = _createRoomObj.transform.FindChild("closeBtn").GetComponent<UIButton>();
        EventDelegate.Add(closeCreateBtn.onClick, CancelCreateRoomButtonOnClick);

        _createRoomOkBtn = _content.transform.FindChild("okButton").GetComponent<UIButton>();
        EventDelegate.Add(_createRoomOkBtn.onClick,ShowSurePanel);
        
        _createRoomCancleBtn = _content.transform.FindChild("cancleButton").GetComponent<UIButton>();
        EventDelegate.Add(_createRoomCancleBtn.onClick,CancelCreateRoomButtonOnClick);

        bossModelBtn = _createRoomObj.transform.FindChild("bossModelBtn").GetComponent<UIButton>();
        EventDelegate.Add(bossModelBtn.onClick, BossModelButtonOnClick);
        normalModelBtn = _createRoomObj.transform.FindChild("normalModelBtn").GetComponent<UIButton>();
        EventDelegate.Add(normalModelBtn.onClick, NormalModelButtonOnClick);

        
        // Each picker is set up only when its field is still null, so callbacks and label lists
        // are bound once per field.
        if (mutiplyWrapContent == null)
        {
            mutiplyWrapContent = _content.transform.FindChild("gameMutilply/gameMutilplyContemt/UIGrid/warpContent").GetComponent<UIWrapContent>();
            if (mutiplyWrapContent != null)
            {
                mutiplyWrapContent.onInitializeItem = OnGameMutiplyUpdateItem;
            }

            mutiplyCenterOnChild = mutiplyWrapContent.GetComponent<UICenterOnChild>();
            if (mutiplyCenterOnChild != null)
            {
                mutiplyCenterOnChild.onCenter = OnGameMutiplyCenterFinish;
            }

            mutiplyLabelList = new List<UILabel>();
            // Collects the "value" label of every direct child in sibling order. Selection indexes
            // depend on this order matching the model lists.
            for (int i = 0; i < mutiplyWrapContent.transform.childCount; i++)
            {
                UILabel lable = mutiplyWrapContent.transform.GetChild(i).FindChild("value").GetComponent<UILabel>();
                mutiplyLabelList.Add(lable);
            }
        }

        
        if (minMoneyWrapContent == null)
        {
            minMoneyWrapContent = _content.transform.FindChild("minMoney/minMoneyContent/UIGrid/warpContent").GetComponent<UIWrapContent>();
            if (minMoneyWrapContent != null)
            {
                minMoneyWrapContent.onInitializeItem = OnMinMoneyUpdateItem;
            }
            
            minMoneyCenterOnChild = minMoneyWrapContent.GetComponent<UICenterOnChild>();
            if (minMoneyCenterOnChild != null)
            {
                minMoneyCenterOnChild.onCenter = OnMinMoneyCenterFinish;
            }
            
            minMoneyLabelList = new List<UILabel>();
            for (int i = 0; i < minMoneyWrapContent.transform.childCount; i++)
            {
                UILabel lable = minMoneyWrapContent.transform.GetChild(i).FindChild("value").GetComponent<UILabel>();
                minMoneyLabelList.Add(lable);
            }
        }

        if (gameDurationWrapContent == null)
        {
            gameDurationWrapContent = _content.transform.FindChild("gameDuration/gameDurationContent/UIGrid/warpContent").GetComponent<UIWrapContent>();
            if (gameDurationWrapContent != null)
            {
                gameDurationWrapContent.onInitializeItem = OnGameDurationUpdateItem;
            }
            
            gameDurationCenterOnChild = gameDurationWrapContent.GetComponent<UICenterOnChild>();
            if (gameDurationCenterOnChild != null)
            {
                gameDurationCenterOnChild.onCenter = OnGameDurationCenterFinish;
            }
            
            gameDurationLabelList = new List<UILabel>();
            for (int i = 0; i < gameDurationWrapContent.transform.childCount; i++)
            {
                UILabel lable = gameDurationWrapContent.transform.GetChild(i).FindChild("value").GetComponent<UILabel>();
                gameDurationLabelList.Add(lable);
            }
        }
        surePanel = _createRoomObj.transform.FindChild("SurePanel").gameObject;
        surePanel.gameObject.SetActive(false);
        sureBackBtn = surePanel.transform.FindChild("BackBtn").GetComponent<UIButton>();
        EventDelegate.Add(sureBackBtn.onClick, BackToCreateRoomPanel);
        sureCreateBtn = surePanel.transform.FindChild("CreateBtn").GetComponent<UIButton>();
        // Clears any handler already on the create button so a click sends exactly one request
        // from this view.
        sureCreateBtn.onClick.Clear();
        EventDelegate.Add(sureCreateBtn.onClick,CreateRoomButtonOnClick);
        sureGameTypeLbl = surePanel.transform.FindChild("content/gameType").GetComponent<UILabel>();
        sureGameMulityLbl = surePanel.transform.FindChild("content/gameMutlity").GetComponent<UILabel>();
        sureGameDurationLable = surePanel.transform.FindChild("content/gameTime").GetComponent<UILabel>();
        sureGameMoneyLable = surePanel.transform.FindChild("content/gameMoney").GetComponent<UILabel>();
        sureGameDiamonLable = surePanel.transform.FindChild("CreateBtn/rightName").GetComponent<UILabel>();

        // Fills the pickers from whatever config the model already holds.
        // CMD_LOAD_PRIVATE_ROOM_CONFIG runs it again when config loads.
        InitCreateRoomData();
    }
    
    #endregion
    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.HALL_SHOW_PRIVATE_ROOM_PANEL:
                ShowPrivateRoom();
                break;
            case Evt.CMD_CHOOSE_MULTIPLY_CHANGE:
                GameMinCarryMoneyChangeByMutiply();
                break;
            case Evt.CMD_NET_CREATE_PRIVATE_HUNTER_ROOM_BACK:
                // The create reply is a Hashtable whose keys CreatePrivateRoomBack reads.
                Hashtable tbl = param as Hashtable;
                CreatePrivateRoomBack(tbl);
                break;
            case Evt.CMD_HUNTER_ROOM_JOIN_CHANGE:
                InitRoomData();
                break;
            case Evt.CMD_NET_ENTER_PRIVATE_ROOM_ERROR:
                // The enter-error payload is unboxed directly, so it must be a boxed int.
                int errorCode = (int)param;
                EnterPrivateRoomError(errorCode);
                break;
            case Evt.CMD_LOAD_PRIVATE_ROOM_CONFIG:
                InitCreateRoomData();
                break;
            case Evt.HALL_HIDE_PRIVVATE_ROOM_PANEL:
                // Hiding stops the refresh timer and resets it, so the next show starts a full
                // fifteen-second interval.
                if (_privateRoomObj.activeSelf)
                {
                    isShow = false;
                    _curentTime = 0f;
                    _privateRoomObj.SetActive(false);
                }
                break;
            case Evt.CMD_CHOOSE_GAMEDURATION_CHANGE:
                GameObject diamonObj = _createRoomOkBtn.transform.FindChild("rightName").gameObject;
                // Rewrites the diamond cost on the OK button from _model.CostDiamon, which
                // OnGameDurationCenterFinish sets from the picked duration.
                diamonObj.GetComponent<UILabel>().text = string.Format("{0})",_model.CostDiamon.ToString());
                break;
            case Evt.WINDOW_CLOSE:
                // Both cases close the create form, but only in the hall scene while the hall is
                // in its private-room state.
                if (Application.loadedLevel == GAME_LEVEL.HALL)
                {
                    if (ViewMgr.GetView<HallView>().curHallState == HallState.PrivateRoom) 
                    {                      
                        CancelCreateRoomButtonOnClick();
                    }      
                }
                break;
            case Evt.CMD_DISABLE_CURTAIN:
                if (Application.loadedLevel == GAME_LEVEL.HALL)
                {
                    if (ViewMgr.GetView<HallView>().curHallState == HallState.PrivateRoom)
                    {
                        CancelCreateRoomButtonOnClick();
                    }
                }
                break;
        }
    }

    protected override void LevelQuit() 
	{
		if (_privateRoomObj != null)
        {
            GameObject.Destroy(_privateRoomObj);
            _privateRoomObj = null;
        }
	}

    /// <summary>
    /// Accumulates frame time while shown and requests the room list once more than fifteen seconds
    /// have passed. Because the counter resets to zero, any overshoot past fifteen is dropped and
    /// not carried into the next interval.
    /// </summary>
    public override void Update()
    {
        if (isShow)
        {
            _curentTime += Time.deltaTime;
            if (_curentTime > timeSpan)
            {
                GetJoinedOrCreatedRooms();
                _curentTime = 0f;
            }
        }
    }

    /// <summary>
    /// Shows the room list instead of the create form. It asks for fresh data and draws the model's
    /// current list right away, so the cached rooms appear before the reply.
    /// </summary>
    private void ShowPrivateRoom()
    {
        if (!_privateRoomObj.activeSelf)
        {
            _privateRoomObj.SetActive(true);
        }
        isShow = true;
        _roomsObj.SetActive(true);
        _createRoomObj.SetActive(false);
        _ctrl.GetJoinedOrCreateRooms();
        InitRoomData();
    }


    /// <summary>
    /// Syncs the row count to the room count, then fills rows in reverse. Row index = rowCount - 1
    /// - i shows room i; with 3 rooms, row 0 shows room 2 and row 2 shows room 0. After
    /// AdjustScorllUI the counts match, so the hide branch is reached only if they differ.
    /// </summary>
    private void InitRoomData()
    {
        List<PrivateRoomInfo> listAllInfo = _model.GetAllPrivateRoomInfo();
        AdjustScorllUI(listAllInfo.Count);

        for (int i = roomList.Count - 1; i >= 0; i--)
        {
            int index = roomList.Count - 1 - i;
            if (i < listAllInfo.Count)
            {
                GameObject item = roomList[index];
                UILabel inviIdLabel = item.transform.FindChild("invateCode").GetComponent<UILabel>();
                inviIdLabel.text = listAllInfo[i].InvateCode.ToString();
               
                //房间类型
                if (listAllInfo[i].RoomType == 0)
                {
                    // Room type 0 shows the classic name; any other value shows the big-fish name.
                    item.transform.FindChild("roomModelName").GetComponent<UILabel>().text = "经典";
                }
                else
                {
                    item.transform.FindChild("roomModelName").GetComponent<UILabel>().text = "大鱼";
                }
                
                item.transform.FindChild("roomModle").gameObject.SetActive(false);
                
                //倍率
                UILabel multipyLable = item.transform.FindChild("multipy").GetComponent<UILabel>();
                multipyLable.text = listAllInfo[i].Multiply.ToString();
                
                //房间人数
                UILabel userNumLable = item.transform.FindChild("userNum").GetComponent<UILabel>();
                userNumLable.text = string.Format("{0}/{1}",listAllInfo[i].CurrentUserNum.ToString(),listAllInfo[i].MaxUserNum.ToString());
                
                //手续费
                if (listAllInfo[i].FeeCharge != 0)
                {
                    // The fee is stored as a fraction and shown as a percentage, so 0.05 becomes
                    // "5%". A fee of zero shows the "none" text.
                    item.transform.FindChild("serviceCharge").GetComponent<UILabel>().text = string.Format("{0}%",listAllInfo[i].FeeCharge * 100f);
                }
                else
                {
                    item.transform.FindChild("serviceCharge").GetComponent<UILabel>().text = string.Format("{0}","无");
                }
                
                
             
                UIButton btn = item.transform.GetComponent<UIButton>();
                // Rows are reused across refreshes, so the old handler is removed first. Otherwise
                // each refresh would add one more enter request per click.
                btn.onClick.Clear();
                EventDelegate.Add(btn.onClick, FastEnterPrivateRoom);
                
                item.SetActive(true);
            }
            else
            {
                roomList[index].SetActive(false);
            }
        }

        // The empty panel and the scroll view are exclusive: the placeholder shows only when there
        // are no rooms.
        bool isEmptyPanelShow = listAllInfo.Count > 0 ? false : true;
        _emptyPanel.SetActive(isEmptyPanelShow);
        _scrollView.gameObject.SetActive(!isEmptyPanelShow);
        _grid.repositionNow = true;
 
    }
    
    /// <summary>
    /// Makes roomList hold exactly itemNum rows. It clones the template under the grid to grow, or
    /// destroys rows from the tail to shrink. For example, with 5 rows and 2 rooms, rows 2 to 4 are
    /// destroyed and RemoveRange(2, 3) drops them.
    /// </summary>
    private void AdjustScorllUI(int itemNum)
    {
        int currentNum = roomList.Count;
        if (itemNum > currentNum)
        {
            for (int i = currentNum; i < itemNum; i++)
            {
                GameObject item = GameObject.Instantiate(_itemTemple) as GameObject;
                item.transform.parent = _grid.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localRotation = Quaternion.identity;
                item.transform.localPosition = Vector3.zero;
                roomList.Add(item);
            }
        }
        else if (itemNum < currentNum)
        {
            for (int i = itemNum; i < currentNum; i++)
            {
                if (roomList[i] != null)
                {
                    GameObject.Destroy(roomList[i]);
                    roomList[i] = null;
                }
            }
            roomList.RemoveRange(itemNum, currentNum - itemNum);
        }
        _grid.repositionNow = true;
    }
    
    /// <summary>
    /// Finds the clicked row through UIButton.current and reads its room code from the row's own
    /// label. That label text, written by InitRoomData, is the only source of the code. A blank
    /// label sends nothing.
    /// </summary>
    private void FastEnterPrivateRoom()
    {
        UIButton currentBtn = UIButton.current;
        GameObject item = currentBtn.transform.gameObject;
        UILabel codeLable = item.transform.FindChild("invateCode").GetComponent<UILabel>();
        string code = codeLable.text.Trim();
        if (!string.IsNullOrEmpty(code))
        {
            _ctrl.EnterPrivateRoom(_playerModel.UserId, code);
            // Clearing isShow stops periodic refreshes once an enter request has been sent.
            isShow = false;
        }
    }

    /// <summary>
    /// Opens the create form with its confirm step hidden and posts CMD_ENABLE_CURTAIN. The form
    /// reset runs as a coroutine started on the object Utils.GetMain() returns.
    /// </summary>
    private void ShowCreateRoomUIButtonOnClick()
    {
        if (!_createRoomObj.activeSelf)
        {
            _createRoomObj.SetActive(true);
        }
        surePanel.SetActive(false);
        EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN);
        Utils.GetMain().StartCoroutine(RestCreatePrivateRoomUI());
    }

    /// <summary>
    /// Resets the form to classic mode and centres each picker on its first label. Centring goes
    /// through the pickers' onCenter handlers, which write the first entries back into the model.
    /// </summary>
    private IEnumerator RestCreatePrivateRoomUI()
    {
        //等待界面实例化。因为下列界面操作必须在界面实例化之后
        yield return 0.2f;

        SetCurrentModelType(true);
        //重置倍率
        if (mutiplyLabelList != null && mutiplyLabelList.Count > 0)
        {
            mutiplyCenterOnChild.CenterOn(mutiplyLabelList[0].transform.parent);
        }
        //重置携带
        if (minMoneyLabelList != null && minMoneyLabelList.Count > 0)
        {
            minMoneyCenterOnChild.CenterOn(minMoneyLabelList[0].transform.parent);
        }
        //重置时间
        if (gameDurationLabelList != null && gameDurationLabelList.Count > 0)
        {
            gameDurationCenterOnChild.CenterOn(gameDurationLabelList[0].transform.parent);
        }
    }
    
    /// <summary>
    /// Opens the room-number keyboard with EnterPrivateFishRoom as its callback.
    /// </summary>
    private void EnterRoomButtonOnClick()
    {
        EnterRoomNumerInfo info = new EnterRoomNumerInfo(1, EnterPrivateFishRoom, string.Empty);
        EventManager.PostEvent(Evt.CMD_SHOW_ROOM_NUMER_KEYBOARD, info);
    }


    /// <summary>
    /// Keyboard callback. It returns true and sends a refresh plus an enter request only for a
    /// non-empty code of exactly maxCout characters; otherwise it returns false and does nothing.
    /// The length is checked before trimming, so surrounding spaces count toward the six.
    /// </summary>
    private bool EnterPrivateFishRoom(string value)
    {
        if (!string.IsNullOrEmpty(value) && value.Length == maxCout)
        {
            _ctrl.GetJoinedOrCreateRooms();
            _ctrl.EnterPrivateRoom(_playerModel.UserId, value.Trim());
            isShow = false;
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Turns server error codes into notices: 3 means the room does not exist, 4 means it is full,
    /// and 9 means the player's coins are below the room's entry minimum. Any other code is ignored
    /// without a message.
    /// </summary>
    private void EnterPrivateRoomError(int errorCode)
    {
        switch (errorCode)
        {
            case 3:
                //当前房间不存在，请重新输入！
                _noticeCtrl.ShowNoticeText("该房间不存在");
                break;
            case 4:
                //该房间已满
                _noticeCtrl.ShowNoticeText("该房间已满");
                break;
            case 9:
                _noticeCtrl.ShowNoticeText("您的金币低于房间带入下限，请前往商城补充");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Finds the position of a label by reference. It returns 0 when the label is absent or the
    /// list is null, so an unmatched label falls back to the first model entry.
    /// </summary>
    private int GetIndex(UILabel currentLbl, List<UILabel> allLableList)
    {
        int index = 0;
        if (allLableList != null)
        {
            for (int i = 0; i < allLableList.Count; i++)
            {
                if (currentLbl == allLableList[i])
                {
                    index = i;
                    break;
                }
            }
        }
        return index;
    }

    /// <summary>
    /// Writes config values into the pickers. Labels beyond the model's list length are hidden. A
    /// multiplier is shown as its value times ten, cut to an integer, so 0.5 reads "5倍". A carry
    /// minimum of zero or less reads as unlimited, and durations are shown in minutes.
    /// </summary>
    private void InitCreateRoomData()
    {
        //初始化倍率面板
        for (int i = 0; i < mutiplyLabelList.Count; i++)
        {
            if (i < _model.roomMulitplys.Count)
            {
                mutiplyLabelList[i].text = string.Format("{0}倍",((int)(_model.roomMulitplys[i] * 10)).ToString());
                mutiplyLabelList[i].gameObject.SetActive(true);
            }
            else
            {
                mutiplyLabelList[i].gameObject.SetActive(false);
            }
        }
        // The default pick is set only when none exists yet, so a config reload keeps the player's
        // current choice.
        if (mutiplyLabelList != null && mutiplyLabelList.Count > 0 && gameMutiplyLable == null)
        {
            gameMutiplyLable = mutiplyLabelList[0];
        }

        for (int i = 0; i < minMoneyLabelList.Count; i++)
        {
            if (i < _model.MinTakeMoneys.Count)
            {
                minMoneyLabelList[i].text = _model.MinTakeMoneys[i] > 0 ? _model.MinTakeMoneys[i].ToString() : "无限制";
                minMoneyLabelList[i].gameObject.SetActive(true);
            }
            else
            {
                minMoneyLabelList[i].gameObject.SetActive(false);
            }
        }
        if (minMoneyLabelList != null && minMoneyLabelList.Count > 0 && gameMinMoneyLabel == null)
        {
            // Sizes the carry-money labels around the first entry. The multiplier list gets no
            // such call here.
            AdjustFontSize(minMoneyLabelList[0],minMoneyLabelList);
            gameMinMoneyLabel = minMoneyLabelList[0];
        }

        for (int i = 0; i < gameDurationLabelList.Count; i++)
        {
            if (i < _model.gameDurations.Count)
            {
                gameDurationLabelList[i].text = string.Format("{0}分钟",_model.gameDurations[i].ToString());
                gameDurationLabelList[i].gameObject.SetActive(true);
            }
            else
            {
                gameDurationLabelList[i].gameObject.SetActive(false);
            }
        }
        if (gameDurationLabelList != null && gameDurationLabelList.Count > 0 && gameDurationLabel == null)
        {
            AdjustFontSize(gameDurationLabelList[0], gameDurationLabelList); 
            gameDurationLabel = gameDurationLabelList[0];
        }
        //设置最小携带金币
        GameMinCarryMoneyChangeByMutiply();

        //当前房费
        GameObject diamonObj = _createRoomOkBtn.transform.FindChild("rightName").gameObject;
        diamonObj.GetComponent<UILabel>().text = string.Format("{0})",_model.CostDiamon.ToString());
    }

    /// <summary>
    /// Rewrites the carry-money labels, then stores the amount at the picked label's index as the
    /// model's current carry minimum. That index must stay below MinTakeMoneys.Count.
    /// </summary>
    private void GameMinCarryMoneyChangeByMutiply()
    {
        for (int i = 0; i < minMoneyLabelList.Count && i < _model.MinTakeMoneys.Count; i++)
        {
            minMoneyLabelList[i].text = _model.MinTakeMoneys[i] > 0 ? _model.MinTakeMoneys[i].ToString() : "无限制";
        }
        if (gameMinMoneyLabel != null)
        {
            int index = GetIndex(gameMinMoneyLabel, minMoneyLabelList);
            _model.CurrentMinCarrayMoney = _model.MinTakeMoneys[index];
        }
    }

    private void ShowCreateRoomUI()
    {
        
    }

    
    /// <summary>
    /// Fills the summary from the model's current picks only when the panel opens, so a panel
    /// already showing is not refreshed. Here the multiplier is the float times ten without
    /// truncation, while the picker labels truncate it.
    /// </summary>
    private void ShowSurePanel()
    {
        if (!surePanel.activeSelf)
        {
            sureGameTypeLbl.text = currentIsNormal ? "经典场" : "大鱼场";
            sureGameDiamonLable.text = string.Format("{0})",_model.CostDiamon.ToString());
            sureGameMulityLbl.text = string.Format("{0}倍场",(_model.CurrentRoomMulitply * 10).ToString());
            sureGameDurationLable.text = string.Format("{0}分钟",((int)_model.CurrentGameDuration).ToString());
            if (_model.CurrentMinCarrayMoney > 0)
            {
                sureGameMoneyLable.text = string.Format("{0}金币", Utils.FormatMoneyWithOutMoneyChar(_model.CurrentMinCarrayMoney.ToString()));
            }
            else
            {
                sureGameMoneyLable.text = "无限制";
            }
            surePanel.gameObject.SetActive(true);
        }
    }
    
    private void BackToCreateRoomPanel()
    {
        if (surePanel.activeSelf)
        {
            surePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Builds the create request from the model's current picks. Minutes become seconds (10 becomes
    /// 600). The fee label, such as "5%", loses its last character and is sent as a fraction (5
    /// becomes 0.05).
    /// </summary>
    private void CreateRoomButtonOnClick()
    {
        //房间倍率
        float currentMul = _model.CurrentRoomMulitply;

        //携带金币
        int currentMiniMoney = _model.CurrentMinCarrayMoney;
        //游戏时间
        int durationSeconds = (int)(_model.CurrentGameDuration * 60);
        //房间类型
        int roomType = currentIsNormal ? 0 : 1;
        //手续费
        int  feeCharge = 0;
        if(!string.IsNullOrEmpty(feeChargeLbl.text))
        {
            feeCharge = int.Parse(feeChargeLbl.text.Substring(0, feeChargeLbl.text.Length - 1));
        }

        // The request is sent only when the player holds at least the room's diamond cost;
        // otherwise a shortage notice is shown and the form stays open.
        if (_playerModel.UserDiamonds >= _model.CostDiamon)
        {
            _ctrl.CreatePrivateRoom(roomType, currentMul, currentMiniMoney, durationSeconds, (feeCharge * 0.01f));
            _createRoomObj.gameObject.SetActive(false);
        }
        else 
        {
            _noticeCtrl.ShowNoticeText("您的钻石不足，请前往商城进行充值");
        }

    }

    /// <summary>
    /// Handles the create reply. For "ret" 0 with a positive "betx", it refreshes the list and
    /// enters the new room, using "offlinekey" as the room code. For a nonzero ret, a failure
    /// notice appears only when "GameId" is the fish game.
    /// </summary>
    private void CreatePrivateRoomBack(Hashtable tbl)
    {
        int result = int.Parse(tbl["ret"].ToString());
        if (result == 0)
        {
            float mutiplyVlue = float.Parse(tbl["betx"].ToString());
            if (mutiplyVlue > 0)
            {
                _ctrl.GetJoinedOrCreateRooms();
                string offlinekey = tbl["offlinekey"].ToString();
                int minLimit = int.Parse(tbl["minLimit"].ToString());
                float fee = float.Parse(tbl["charge"].ToString());
                _ctrl.EnterPrivateRoom(_playerModel.UserId, offlinekey);
                // Entering the new room ends the periodic refresh, the same as other enter paths.
                isShow = false;
            }
        }   
        else
        {
            int gameId = int.Parse(tbl["GameId"].ToString());
            if (gameId == (int)FishGameType.Fish)
            {
                _noticeCtrl.ShowNoticeText("获取房间数据失败，请稍候重试");
                Debug.LogError("Create room fail!");
            }
        }
    }

    /// <summary>
    /// Closes the create form and posts CMD_DISABLE_CURTAIN only if the form was open. The form is
    /// hidden before posting, so re-entry through this view's own CMD_DISABLE_CURTAIN handler finds
    /// it inactive and posts nothing more. It also restores the room list and clears the fee input.
    /// </summary>
    private void CancelCreateRoomButtonOnClick()
    {
        if (_createRoomObj.activeSelf) 
        {
            _createRoomObj.SetActive(false);
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN);
        }
        if (!_roomsObj.activeSelf) 
        {
            _roomsObj.SetActive(true);
        }

        feeChargeLbl.text = string.Empty;
        feeChargeTip.gameObject.SetActive(true);
    }

    
    /// <summary>
    /// Records the mode and toggles the "select" and "normal" children so only the chosen mode's
    /// button looks selected.
    /// </summary>
    private void SetCurrentModelType(bool isNormalModel)
    {
        currentIsNormal = isNormalModel;

        normalModelBtn.transform.FindChild("select").gameObject.SetActive(currentIsNormal);
        normalModelBtn.transform.FindChild("normal").gameObject.SetActive(!currentIsNormal);
        bossModelBtn.transform.FindChild("select").gameObject.SetActive(!currentIsNormal);
        bossModelBtn.transform.FindChild("normal").gameObject.SetActive(currentIsNormal);
    }

    private void NormalModelButtonOnClick()
    {
        SetCurrentModelType(true);
    }

    private void BossModelButtonOnClick()
    {
        SetCurrentModelType(false);
    }

    private string InputOnSubmit(string _value)
	{
		this.GetControl<NoticeCtrl>().ShowNoticeText("提交成功", true, 3, null);
		return string.Empty;
	}
	

	/// <summary>
	/// Called by Update on each timer expiry.
	/// </summary>
	private void GetJoinedOrCreatedRooms()
	{
		_ctrl.GetJoinedOrCreateRooms();
	}

    /// <summary>
    /// Opens the numeric keyboard for the fee. A stored "5%" is passed as "5" so the keyboard edits
    /// digits only. The tip replaces the value label while the text is empty.
    /// </summary>
    private void FeeChargeButtonOnClick()
    {
        string text = feeChargeLbl.text;
        bool isShowErrorTip = string.IsNullOrEmpty(text);
        feeChargeLbl.gameObject.SetActive(!isShowErrorTip);
        feeChargeTip.gameObject.SetActive(isShowErrorTip);
        if (!isShowErrorTip)
        {
            text = text.Substring(0, text.Length - 1);
        }
        ViewMgr.GetView<KeyBoardView>().ShowKeyBoard(feeChargeLbl, text, new Vector3(464, 0, 0), FeeChargeOnSubmitCallBack, FeeChargeOnChargeCallBack, false, true);
    }

    /// <summary>
    /// Runs as the fee is typed. Empty input clears the label and shows the tip. Otherwise the
    /// number is capped at 100 and written with a percent sign, so 150 becomes "100%". The capped
    /// digits are returned.
    /// </summary>
    private string FeeChargeOnChargeCallBack(string _value)
    {
        bool isShowErrorTip = string.IsNullOrEmpty(_value);
        feeChargeLbl.gameObject.SetActive(!isShowErrorTip);
        feeChargeTip.gameObject.SetActive(isShowErrorTip);
        if (isShowErrorTip)
        {
            feeChargeLbl.text = string.Empty;
            return string.Empty;
        }

        int value = int.Parse(_value);
        if (value > 100)
        {
            value = 100;
        }
        feeChargeLbl.text = string.Format("{0}%", value.ToString());
        return value.ToString();
    }

    /// <summary>
    /// Runs on submit with the same empty check and cap at 100 as the typing callback, but returns
    /// an empty string instead of the digits.
    /// </summary>
    private string FeeChargeOnSubmitCallBack(string _value)
    {
        bool isShowErrorTip = string.IsNullOrEmpty(_value);
        feeChargeLbl.gameObject.SetActive(!isShowErrorTip);
        feeChargeTip.gameObject.SetActive(isShowErrorTip);
        if (isShowErrorTip)
        {
            feeChargeLbl.text = string.Empty;
            return string.Empty;
        }

        int value = int.Parse(_value);
        if (value > 100)
        {
            value = 100;
        }
        feeChargeLbl.text = string.Format("{0}%",value.ToString());
        return string.Empty;
    }


    #region 选择倍率
    private void OnGameMutiplyUpdateItem(GameObject go, int index, int realIndex)
    {
        int indexx = index;
    }

    /// <summary>
    /// Enlarges the centred label and its neighbours, then stores the multiplier at the picked
    /// label's index. The model is updated only after InitCreateRoomData has set a default pick.
    /// </summary>
    private void OnGameMutiplyCenterFinish(GameObject centeredObject)
    {
        if (centeredObject == null)
        {
            return;
        }
        UILabel labelSelect = centeredObject.transform.FindChild("value").GetComponent<UILabel>();
        // Resets the centred item's children to unit scale.
        ResetAllChildSize(centeredObject.gameObject, Vector3.one);
        AdjustFontSize(labelSelect, mutiplyLabelList);
        if (gameMutiplyLable != null)
        {
            gameMutiplyLable = labelSelect;
            int index = GetIndex(gameMutiplyLable, mutiplyLabelList);
            _model.CurrentRoomMulitply = _model.roomMulitplys[index];
        }
    }
    #endregion

    #region 选择携带金币
    private void OnMinMoneyUpdateItem(GameObject go, int index, int realIndex)
    {
        int indexx = index;
    }

    /// <summary>
    /// Same flow as the multiplier handler; it stores the picked carry minimum in
    /// _model.CurrentMinCarrayMoney.
    /// </summary>
    private void OnMinMoneyCenterFinish(GameObject centeredObject)
    {
        if (centeredObject == null)
        {
            return;
        }
        UILabel labelSelect = centeredObject.transform.FindChild("value").GetComponent<UILabel>();
        ResetAllChildSize(centeredObject.gameObject, Vector3.one);

        AdjustFontSize(labelSelect, minMoneyLabelList);

        if (gameMinMoneyLabel != null)
        {
            gameMinMoneyLabel = labelSelect;
            int index = GetIndex(gameMinMoneyLabel, minMoneyLabelList);
            _model.CurrentMinCarrayMoney = _model.MinTakeMoneys[index];
        }
    }

    #endregion

    #region 游戏时长

    private void OnGameDurationUpdateItem(GameObject go, int index, int realIndex)
    {
        int indexx = index;
    }

    /// <summary>
    /// Stores both the picked duration and the diamond cost at the same index, so gameDurations and
    /// createRoomCharges must stay parallel. The OK button's cost label changes only when
    /// CMD_CHOOSE_GAMEDURATION_CHANGE is handled.
    /// </summary>
    private void OnGameDurationCenterFinish(GameObject centeredObject)
    {
        if (centeredObject == null)
        {
            return;
        }
        UILabel labelSelect = centeredObject.transform.FindChild("value").GetComponent<UILabel>();
        ResetAllChildSize(centeredObject.gameObject, Vector3.one);

        AdjustFontSize(labelSelect, gameDurationLabelList);

        if (gameDurationLabel != null)
        {
            gameDurationLabel = labelSelect;
            int index = GetIndex(gameDurationLabel, gameDurationLabelList);
            _model.CurrentGameDuration = _model.gameDurations[index];
            _model.CostDiamon = _model.createRoomCharges[index];
        }
    }

    #endregion

    /// <summary>
    /// Sets the found label to size 30, its two wrap-around neighbours to 22, and all others to 19.
    /// With 6 labels and index 0 picked, labels 5 and 1 get 22. Lists shorter than five, or a label
    /// not in the list, leave every size unchanged.
    /// </summary>
    private void AdjustFontSize(UILabel currentLbl, List<UILabel> childLbleList)
    {
        int currentIndex = -1;
        for (int i = 0; i < childLbleList.Count; i++)
        {
            if (childLbleList[i] == currentLbl)
            {
                currentIndex = i;
                break;
            }
        }

        int totalCount = childLbleList.Count;
        if (currentIndex != -1 && totalCount >= 5)
        {
            for (int i = 0; i < totalCount; i++)
            {
                if (i == currentIndex)
                {
                    childLbleList[i].fontSize = 30;
                }
                else if (i == (currentIndex - 1 + totalCount) % totalCount || i == (currentIndex + 1 + totalCount) % totalCount)
                {
                    childLbleList[i].fontSize = 22;
                }
                else
                {
                    childLbleList[i].fontSize = 19;
                }
            }
        }
    }

    /// <summary>
    /// Gives each direct child of the object the given local scale. A null object is ignored.
    /// </summary>
    private void ResetAllChildSize(GameObject parentObj, Vector3 objSize)
    {
        if (parentObj != null)
        {
            for (int i = 0; i < parentObj.transform.childCount; i++)
            {
                parentObj.transform.GetChild(i).localScale = objSize;
            }
        }
    }
}
