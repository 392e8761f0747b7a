/*
 * Runs the hall's item-gifting window. It builds the UI from a prefab once and lists the player's
 * items in a three-column grid. The chosen item shows on the left. The player then sets a gift
 * password and fills in a gift form. Input arrives through events registered in PostInit and
 * dispatched by SafeProcessEvent; requests go out through DonateCtrl calls, whose replies come
 * back as Hashtable events. DonateModel holds the item list and the current selection, and
 * PlayerModel supplies the bound phone, the stored password hash and the coin balance. Every text
 * field is edited through KeyBoardView with paired change and submit callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public partial class DonateView : ViewBase
{
    #region Member Property And Filed

    /// <summary>
    /// Shown in place of the donate button when the selected item's count is zero or less, so the
    /// gift flow cannot start for an item the player does not hold.
    /// </summary>
    public GameObject unClickBtn;
    //模型
    private PlayerModel _playerModle;
    //模型
    private DonateModel _model;
    //控制器
    private DonateCtrl _ctr;
    //公告控制器
    private NoticeCtrl _noticeCtrl;

    /// <summary>
    /// Root instance of the DonateSystem prefab. It stays null until LevelInit builds it, and that
    /// null check is what keeps the window from being built twice.
    /// </summary>
    private GameObject _goDonateObj;

    //最少的道具商品的个数
    private int minNum = 6;
    /// <summary>
    /// Grid width. AdjustPropGoodsUI rounds slot counts up to a multiple of it, and minNum (6) is
    /// the count at or below which surplus slots are never destroyed.
    /// </summary>
    private int columnNum = 3;
    /// <summary>
    /// Pool of slot components kept in the same order as the grid's children. Slot i shows goods
    /// entry i, and slots past the end of the list stay hidden.
    /// </summary>
    private List<PropItemUI> currentPropItemList;

    #region LeftPanel
    private GameObject _leftPanel;
    private UILabel _leftTitle;
    private UISprite _leftPropIcon;
    private UILabel _leftDescription;
    #endregion

    #region RightPanel
    private GameObject _rightPanel;
    #region PropsMall
    private GameObject _propsMallObj;
    private UIScrollView _rightScrollView;
    private UIGrid _rightGrid;
    private GameObject _itemTemple;
    #endregion
    #endregion

    #region CloseButton
    private UIButton _closeBtn;
    #endregion

    #region SetPassWordPanel
    private GameObject _goSetPasswordPanel;
    private UIButton _setPassOkButton;
    private UIButton _setPassCancleButton;
    private UIButton _askVerCodeBtn;
    /// <summary>
    /// Local position handed to KeyBoardView for every field on the password panel; the gift form's
    /// fields use _donateKeyBoardPos instead.
    /// </summary>
    private Vector3 setPassKeyBoardPos = new Vector3(464, 0, 0);
    //密码
    private UIButton _passwordInputBtn;
    private UILabel _passwordLbl;
    private UILabel _passwordePassLable;
    private GameObject _passwordTipObj;
    //确认密码
    private UIButton _repasswordInputBtn;
    private UILabel _repasswordlBL;
    private UILabel _repasswordPasslBL;
    private GameObject _repasswordTipObj;
    //账户
    private UIButton _phoneNumInputBtn;
    private UILabel _phoneNumLbl;
    private GameObject _phoneNumTipObj;
    //验证码
    private UIButton _verCodeInputbtn;
    private UILabel _verCodeLbl;
    private GameObject _verCodeTipObj;
    #endregion

    #region ToolTipPanel
    private GameObject _goToolTipPanel;
    private UILabel _toolTipContent;
    private UIButton _toolTipOkButton;
    private UIButton _toolTipCancleButton;

    /// <summary>
    /// Callbacks and their arguments stored by ShowToolTipPanel and invoked by the prompt's buttons
    /// after the prompt hides.
    /// </summary>
    private Func<object[], bool> _okBtnFuc;
    private object[] _okCallBackParam;
    private Func<object[], bool> _cancleBtnFuc;
    private object[] _cancleCallBackParam;
    #endregion

    #region DonateInfo
    private GameObject _donateInfoPanel;
    //赠送ID
    private UIButton _donateUserIdInputBtn;
    private UILabel _donateUserIdlBL;
    private GameObject _donateUserIdTip;
    private UILabel _donateUserIdSuccessTip;
    //赠送数量
    private UIButton _donateNumInputBtn;
    private UILabel __donateNumlBL;
    private UIButton _donateAddBtn;
    private UIButton _donateReduceBtn;
    //支付密码
    private UIButton _donatePasswordInputBtn;
    private UILabel _donatePasswordLbl;
    private UILabel _donatePasswordPassLbl;
    private UIButton _forgetPasswordBtn;
    //确认支付
    private UIButton _donateOkBtn;
    private UIButton _donateCancleBtn;

    private UILabel _donateDesLbl;
    private UILabel _propCoutLbl;
    /// <summary>
    /// Recipient UID and nickname. Only a successful lookup reply in GetOtherUserInfoBack fills
    /// them, and they are used for the confirm text and the gift request.
    /// </summary>
    private int curPresentUserUID = 0;
    private string curPresentUserName = string.Empty;
    private Vector3 _donateKeyBoardPos = new Vector3(464, -28, 0);
    #endregion

    #region DonateButton
    private UIButton _donateBtn;
    #endregion

    #endregion

    #region Method 
    #region Main
    /// <summary>
    /// Runs after creation. It caches the two models and two controllers, then subscribes to the
    /// six events SafeProcessEvent handles, three of them network replies for password setup, user
    /// lookup and gifting.
    /// </summary>
    public override void PostInit()
    {
        _playerModle = GetModel<PlayerModel>();
        _model = GetModel<DonateModel>();
        _ctr = GetControl<DonateCtrl>();
        _noticeCtrl = GetControl<NoticeCtrl>();

        this.SetSceneLevel(1);
        //注册需要注册的监听事件
        EventManager.RegisterEvent(Evt.CMD_SHOW_DONATE_PANEL, this);
        EventManager.RegisterEvent(Evt.CMD_DONATE_PROPGOOD_CHANGE, this);
        EventManager.RegisterEvent(Evt.CMD_MY_PROPITEM_NUM_CHANGE, this);
        EventManager.RegisterEvent(Evt.CMD_NET_HALL_SET_PRESENTPWD_BACK, this);
        //获取某个玩家的信息
        EventManager.RegisterEvent(Evt.CMD_NET_GET_OTHER_USERINFO_BY_UID_BACK, this);
        ///赠送道具
        EventManager.RegisterEvent(Evt.CMD_NET_HALL_PRESENT_PROPGOODS_BACK, this);
    }

    /// <summary>
    /// Builds the whole window on the first call only. Later calls see _goDonateObj set and do
    /// nothing, so every looked-up reference and every button handler is created exactly once.
    /// </summary>
    protected override void LevelInit()
    {
        if (_goDonateObj == null)
        {
            // The prefab is parented under "UI Root/Panel-Compatible" with its local transform
            // reset to unit scale at the origin. It stays inactive until ShowDonatePanel turns it
            // on.
            GameObject obj = Resources.Load("Prefabs/UI/Hall/DonateSystem") as GameObject;
            _goDonateObj = Instantiate(obj) as GameObject;
            _goDonateObj.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
            _goDonateObj.transform.localScale = Vector3.one;
            _goDonateObj.transform.localRotation = Quaternion.identity;
            _goDonateObj.transform.localPosition = Vector3.zero;
            _goDonateObj.gameObject.SetActive(false);
            obj = null;
            //左侧
            _leftPanel = _goDonateObj.transform.FindChild("Left").gameObject;
            _leftTitle = _leftPanel.transform.FindChild("title/name").GetComponent<UILabel>();
            _leftPropIcon = _leftPanel.transform.FindChild("Props/Icon").GetComponent<UISprite>();
            _leftDescription = _leftPanel.transform.FindChild("Description/description").GetComponent<UILabel>();

            // The left panel's donate button opens either the password setup or the gift form,
            // depending on DonateCtrl.IsSetDonatePassword.
            _donateBtn = _leftPanel.transform.FindChild("DonateBtn").GetComponent<UIButton>();
            EventDelegate.Add(_donateBtn.onClick, DonateButtonOnClick);

            unClickBtn = _leftPanel.transform.FindChild("unClickBtn").gameObject;
            unClickBtn.SetActive(false);

            //右侧
            _rightPanel = _goDonateObj.transform.FindChild("Right").gameObject;
            //右侧内容区
            _propsMallObj = _rightPanel.transform.FindChild("PropsMall").gameObject;
            _rightScrollView = _propsMallObj.transform.FindChild("ScrollView").GetComponent<UIScrollView>();
            _rightGrid = _rightScrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
            _itemTemple = _rightScrollView.transform.FindChild("ItemTemple").gameObject;
            //关闭按钮
            _closeBtn = _goDonateObj.transform.FindChild("CloseBtn").GetComponent<UIButton>();
            // The close button runs HideDonatePanel, which also closes both subpanels.
            EventDelegate.Add(_closeBtn.onClick, HideDonatePanel);
            //初始化条目列表
            if (currentPropItemList == null)
            {
                // The slot pool is created, or emptied, before AdjustPropGoodsUI fills it below.
                currentPropItemList = new List<PropItemUI>();
            }
            else
            {
                currentPropItemList.Clear();
            }
            // The subpanel lookups need _goDonateObj, which is set above.
            // AdjustPropGoodsUI(minNum) then creates 6 hidden slots (6 is already a multiple of
            // 3), so the grid has its minimum size before any goods arrive.
            InitDonateInfoPanelUI();
            InitSetPasswordPanelUI();
            InitToolTipPanelUI();
            AdjustPropGoodsUI(minNum);
        }
    }

    /// <summary>
    /// 初始化密码设置面板UI
    /// </summary>
    private void InitSetPasswordPanelUI()
    {
        #region setPasswordPanel
        _goSetPasswordPanel = _goDonateObj.transform.FindChild("SetPasswordPanel").gameObject;
        //密码输入框
        _passwordInputBtn = _goSetPasswordPanel.transform.FindChild("Password/passwordInputBtn").GetComponent<UIButton>();
        _passwordLbl = _passwordInputBtn.transform.FindChild("value").GetComponent<UILabel>();
        _passwordePassLable = _passwordInputBtn.transform.FindChild("passValue").GetComponent<UILabel>();
        EventDelegate.Add(_passwordInputBtn.onClick, PassWorldInputOnClick);
        _passwordTipObj = _goSetPasswordPanel.transform.FindChild("Password/tip").gameObject;
        //二次密码输入框
        _repasswordInputBtn = _goSetPasswordPanel.transform.FindChild("RePassword/rePasswordInputBtn").GetComponent<UIButton>();
        _repasswordlBL = _repasswordInputBtn.transform.FindChild("value").GetComponent<UILabel>();
        _repasswordlBL.gameObject.SetActive(false);
        _repasswordPasslBL = _repasswordInputBtn.transform.FindChild("passValue").GetComponent<UILabel>();
        _repasswordPasslBL.gameObject.SetActive(true);
        EventDelegate.Add(_repasswordInputBtn.onClick, ReSurePassWordInputOnClick);
        _repasswordTipObj = _goSetPasswordPanel.transform.FindChild("RePassword/tip").gameObject;
        //电话号码输入框
        _phoneNumInputBtn = _goSetPasswordPanel.transform.FindChild("PhoneNum/phoneNumInputBtn").GetComponent<UIButton>();
        _phoneNumLbl = _phoneNumInputBtn.transform.FindChild("value").GetComponent<UILabel>();
        EventDelegate.Add(_phoneNumInputBtn.onClick, PhoneNumInputOnClick);
        _phoneNumTipObj = _goSetPasswordPanel.transform.FindChild("PhoneNum/tip").gameObject;
        //短信验证码输入框
        _verCodeInputbtn = _goSetPasswordPanel.transform.FindChild("VerificationCode/verificationInputBtn").GetComponent<UIButton>();
        _verCodeLbl = _verCodeInputbtn.transform.FindChild("value").GetComponent<UILabel>();
        EventDelegate.Add(_verCodeInputbtn.onClick, VercitionCodeInputOnClick);
        _verCodeTipObj = _goSetPasswordPanel.transform.FindChild("VerificationCode/tip").gameObject;
        //获取验证码按钮
        _askVerCodeBtn = _goSetPasswordPanel.transform.FindChild("VerificationCode/AskVerificationCodeBtn").GetComponent<UIButton>();
        EventDelegate.Add(_askVerCodeBtn.onClick, AskVerCodeButtonOnClick);
        //确认按钮
        _setPassOkButton = _goSetPasswordPanel.transform.FindChild("OkButton").GetComponent<UIButton>();
        EventDelegate.Add(_setPassOkButton.onClick, SetPassWordButtonOnClick);
        //取消按钮
        _setPassCancleButton = _goSetPasswordPanel.transform.FindChild("CancleButton").GetComponent<UIButton>();
        EventDelegate.Add(_setPassCancleButton.onClick, HidePasswordPanel);
        #endregion
    }
    /// <summary>
    /// 初始化提示面板UI
    /// </summary>
    private void InitToolTipPanelUI()
    {
        // Only looks up the prompt's parts; its button handlers are attached on each
        // ShowToolTipPanel call.
        _goToolTipPanel = _goDonateObj.transform.FindChild("ToolTipPanel").gameObject;
        _toolTipContent = _goToolTipPanel.transform.FindChild("content/value").GetComponent<UILabel>();
        _toolTipCancleButton = _goToolTipPanel.transform.FindChild("CancleButton").GetComponent<UIButton>();
        _toolTipOkButton = _goToolTipPanel.transform.FindChild("OkButton").GetComponent<UIButton>();
    }

    private void InitDonateInfoPanelUI()
    {
        #region DonateInfo
        // The gift form sits under Right beside PropsMall and starts hidden. ShowDonateInfoPanel
        // swaps the two.
        _donateInfoPanel = _goDonateObj.transform.FindChild("Right/DonateInfo").gameObject;
        _donateInfoPanel.SetActive(false);
        //赠送ID
        _donateUserIdInputBtn = _donateInfoPanel.transform.FindChild("donateUserId/donateUserInputBtn").GetComponent<UIButton>();
        _donateUserIdlBL = _donateUserIdInputBtn.transform.FindChild("value").GetComponent<UILabel>();
        EventDelegate.Add(_donateUserIdInputBtn.onClick, DonateUserIdOnClick);
        _donateUserIdTip = _donateInfoPanel.transform.FindChild("donateUserId/tip").gameObject;
        _donateUserIdSuccessTip = _donateInfoPanel.transform.FindChild("donateUserId/tip/successTip").GetComponent<UILabel>();
        _propCoutLbl = _donateInfoPanel.transform.FindChild("propCout").GetComponent<UILabel>();
        //赠送数量
        _donateNumInputBtn = _donateInfoPanel.transform.FindChild("donateNum/donateNumBtn").GetComponent<UIButton>();
        __donateNumlBL = _donateNumInputBtn.transform.FindChild("value").GetComponent<UILabel>();
        EventDelegate.Add(_donateNumInputBtn.onClick, DonateNumOnClick);
        _donateAddBtn = _donateInfoPanel.transform.FindChild("donateNum/addBtn").GetComponent<UIButton>();
        EventDelegate.Add(_donateAddBtn.onClick, AddDonateNumButtonOnClick);
        _donateReduceBtn = _donateInfoPanel.transform.FindChild("donateNum/reduceBtn").GetComponent<UIButton>();
        EventDelegate.Add(_donateReduceBtn.onClick, ReduceDonateNumButtonOnClick);
        //密码
        _donatePasswordInputBtn = _donateInfoPanel.transform.FindChild("donatePassWord/donatePasswordBtn").GetComponent<UIButton>();
        EventDelegate.Add(_donatePasswordInputBtn.onClick, DonatePasswordInputBtnOnClick);
        _donatePasswordLbl = _donatePasswordInputBtn.transform.FindChild("value").GetComponent<UILabel>();
        _donatePasswordPassLbl = _donatePasswordInputBtn.transform.FindChild("passValue").GetComponent<UILabel>();
        _forgetPasswordBtn = _donateInfoPanel.transform.FindChild("donatePassWord/forgetBtn").GetComponent<UIButton>();
        EventDelegate.Add(_forgetPasswordBtn.onClick, ForgetPasswordButtonOnClick);
        //确认
        _donateOkBtn = _donateInfoPanel.transform.FindChild("donateOkBtn").GetComponent<UIButton>();
        EventDelegate.Add(_donateOkBtn.onClick, DonateOkOnButtonOnClick);
        _donateCancleBtn = _donateInfoPanel.transform.FindChild("donateCancleBtn").GetComponent<UIButton>();
        EventDelegate.Add(_donateCancleBtn.onClick, DonateCancleButtonOnClick);
        //提示内容
        _donateDesLbl = _donateInfoPanel.transform.FindChild("tipContent/content").GetComponent<UILabel>();
        #endregion
    }

    /// <summary>
    /// Dispatches registered events to their handlers. Network replies are cast with "as", so a
    /// param that is not a Hashtable reaches its handler as null.
    /// </summary>
    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_SHOW_DONATE_PANEL:
                ShowDonatePanel();
                break;
            case Evt.CMD_DONATE_PROPGOOD_CHANGE:
                ShowCurrentChoosePropGood();
                break;
            case Evt.CMD_MY_PROPITEM_NUM_CHANGE:
                InitPropsMall();
                break;
            case Evt.CMD_NET_HALL_SET_PRESENTPWD_BACK:
                SetPassWordAndPhoneNumBack(param as Hashtable);
                break;
            case Evt.CMD_NET_GET_OTHER_USERINFO_BY_UID_BACK:
                GetOtherUserInfoBack(param as Hashtable);
                break;
            //赠送道具
            case Evt.CMD_NET_HALL_PRESENT_PROPGOODS_BACK:
                PresentPropGoodsBack(param as Hashtable);
                break;
            default:
                break;
        }
    }

    protected override void LevelQuit()
    {
        base.LevelQuit();
    }
    #endregion

    #region PropsMall
    /// <summary>
    /// 初始化商品道具商城
    /// </summary>
    private void InitPropsMall()
    {
        // Reads the item list from the model and writes each entry into the slot with the same
        // index. Slots past the end of the list lose their click handler and are hidden. A null or
        // empty list returns at once, leaving the grid and the selection untouched. Example: 4
        // goods with 6 slots fills slots 0 to 3 and hides 4 and 5.
        List<PropGood> propGoodsList = _model.GetAllPropGoods();
        //无道具商品
        if (propGoodsList == null || propGoodsList.Count == 0)
        {
            return;
        }
        int _itemsNum = AdjustPropGoodsUI(propGoodsList.Count);
        for (int i = 0; i < currentPropItemList.Count; i++)
        {
            PropItemUI _itemUI = currentPropItemList[i];
            if (i < propGoodsList.Count)
            {
                _itemUI.Icon.spriteName = propGoodsList[i].IconName;
                _itemUI.Icon.spriteName = propGoodsList[i].IconName;
                _itemUI.Icon.MakePixelPerfect();
                _itemUI.PropGoodNum.text = string.Format("x{0}", propGoodsList[i].PropNum.ToString());
                _itemUI.PropGoodName = propGoodsList[i].PropName;
                _itemUI.PropGoodDescription = propGoodsList[i].PropDescription;
                _itemUI.PropGoodId = propGoodsList[i].PropId;
                // Clearing onClick before adding keeps repeated refreshes from stacking handlers
                // on a slot that was already filled.
                _itemUI.PropGoodBtn.onClick.Clear();
                EventDelegate.Add(_itemUI.PropGoodBtn.onClick, PropGoodButtonOnClick);
                _itemUI.IsShow = true;
            }
            else
            {
                _itemUI.PropGoodBtn.onClick.Clear();
                _itemUI.IsShow = false;
            }
        }
        //默认选中第一项
        if (propGoodsList.Count > 0)
        {
            // Each refresh resets the selection to the first item, so after a gift or a bag update
            // the left panel returns to entry 0 rather than keeping the previous pick.
            _model.CurrentPropGood = propGoodsList[0];
        }
        _rightGrid.repositionNow = true;
    }

    /// <summary>
    /// 保证格子个数能被3整除
    /// </summary>
    private int AdjustPropGoodsUI(int realyNum)
    {
        // Rounds the wanted slot count up to a multiple of columnNum, resizes the pool and returns
        // the rounded count. Growing clones _itemTemple under the grid. Shrinking destroys surplus
        // slots only when the target exceeds minNum. Example: 7 goods gives 7 % 3 = 1, so (7 / 3 +
        // 1) * 3 = 9, and with 6 pooled three clones are added. With 9 pooled and 4 goods the
        // target is 6, which is not above minNum, so all 9 remain and the caller hides the extras.
        int _totalNum = currentPropItemList.Count;
        int _adjustNum = (realyNum % columnNum == 0)? realyNum : (realyNum / columnNum + 1) * columnNum;

        int _tempNum = _adjustNum;
        _tempNum = _adjustNum;
        if (_tempNum > _totalNum)
        {
            // The loop starts at 0 rather than _totalNum, so existing slots are hidden as well as
            // new ones. It reads slots back by grid child index i, which assumes the grid's
            // children follow the pool order.
            for (int i = 0; i < _tempNum; i++)
            {
                if (i >= _totalNum)
                {
                    GameObject _tempItem = Instantiate(_itemTemple) as GameObject;
                    _tempItem.transform.parent = _rightGrid.transform;
                    _tempItem.transform.localScale = Vector3.one;
                    _tempItem.transform.localRotation = Quaternion.identity;
                    _tempItem.transform.localPosition = Vector3.zero;
                    _tempItem.gameObject.SetActive(true);
                    PropItemUI _propItemUI = _tempItem.GetComponent<PropItemUI>();
                    currentPropItemList.Add(_propItemUI);
                }
                //默认全部隐藏，由调用方显示
                _rightGrid.transform.GetChild(i).GetComponent<PropItemUI>().IsShow = false;
            }
        }
        else if (_tempNum < _totalNum)
        {
            if (_tempNum > minNum)
            {
                for (int i = _tempNum; i < _totalNum; i++)
                {
                    Destroy(currentPropItemList[i].gameObject);
                }
                currentPropItemList.RemoveRange(_tempNum, (_totalNum - _tempNum));
            }
        }
        // Asks NGUI's UIGrid to lay out its children again on its next update, after slots may
        // have been added or removed.
        _rightGrid.repositionNow = true;
        return _tempNum;
    }
    /// <summary>
    /// 移除所有商品条目
    /// </summary>
    private void RemoveAllProps()
    {
        // Collects every child of the grid into a temporary list, then destroys each one.
        List<GameObject> tempList = new List<GameObject>();
        for (int i = 0; i < _rightGrid.transform.childCount; i++)
        {
            tempList.Add(_rightGrid.GetChild(i).gameObject);
        }
        for (int i = 0; i < tempList.Count; i++)
        {
            Destroy(tempList[i]);
            tempList[i] = null;
        }
        tempList.Clear();
    }

    /// <summary>
    /// 显示道具商城
    /// </summary>
    private void ShowDonatePanel()
    {
        // The curtain is enabled only on the change from hidden to shown, matching the single
        // CMD_DISABLE_CURTAIN in HideDonatePanel. Every call, even with the window already open,
        // asks DonateCtrl to refresh the bag data and rebuilds the grid.
        if (!_goDonateObj.activeSelf)
        {
            _goDonateObj.SetActive(true);
            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, true);
        }
        //更新背包中的商品道具数据
        _ctr.UpdatePropBagInfo();
        //显示道具商品
        InitPropsMall();
    }

    /// <summary>
    /// 隐藏赠送道具面板
    /// </summary>
    private void HideDonatePanel()
    {
        //当前赠送界面没有显示
        if (!_goDonateObj.activeSelf)
            return;

        // Closing also shuts both subpanels. Each restores its own defaults, so the next open
        // starts from the item grid.
        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        _goDonateObj.SetActive(false);        
        this.HidePasswordPanel();
        this.HideDonateInfoPanel();
    }
    #endregion

    #region LeftPanel
    /// <summary>
    /// 道具条目点击处理
    /// </summary>
    private void PropGoodButtonOnClick()
    {
        // UIButton.current is the NGUI button whose onClick is firing, so one handler serves every
        // slot. An id the model no longer knows leaves the selection unchanged.
        UIButton _btn = UIButton.current;
        PropItemUI _propItemUI = _btn.GetComponent<PropItemUI>();
        PropGood _item = _model.GetPropGoodById(_propItemUI.PropGoodId);
        if (_item != null)
        {
            _model.CurrentPropGood = _item;
        }
    }
    /// <summary>
    /// Redraws the left panel from DonateModel.CurrentPropGood when CMD_DONATE_PROPGOOD_CHANGE
    /// arrives. Every slot whose PropGoodId matches is marked selected and all others are cleared.
    /// With no current item nothing changes.
    /// </summary>
    private void ShowCurrentChoosePropGood()
    {
        if (_model.CurrentPropGood != null)
        {
            unClickBtn.gameObject.SetActive(_model.CurrentPropGood.PropNum <= 0);
            _donateBtn.gameObject.SetActive(_model.CurrentPropGood.PropNum > 0);
            _leftTitle.text = _model.CurrentPropGood.PropName;
            _leftPropIcon.spriteName = _model.CurrentPropGood.IconName;
            _leftPropIcon.MakePixelPerfect();
            _leftDescription.text = _model.CurrentPropGood.PropDescription;

            for (int i = 0; i < currentPropItemList.Count; i++)
            {
                if (currentPropItemList[i].PropGoodId == _model.CurrentPropGood.PropId)
                {
                    currentPropItemList[i].IsSelect = true;
                }
                else
                {
                    currentPropItemList[i].IsSelect = false;
                }
            }
        }
    }

    /// <summary>
    /// 赠送按钮点击处理
    /// </summary>
    private void DonateButtonOnClick()
    {
        //如果没有设置过密码和号码，则先弹出设置面板
        if (!_ctr.IsSetDonatePassword)
        {
            // Until DonateCtrl reports that a gift password is set, the donate button leads to the
            // setup panel; afterwards it opens the gift form directly.
            this.ShowSetPasswordPanel();
        }//赠送信息
        else
        {
            this.ShowDonateInfoPanel();
        }
    }

    private void Test()
    {
        PropGood _good1 = new PropGood(1, "钻石", "高级货币，可以购买珍贵道具", 1245, "box_bottom");
        PropGood _good2 = new PropGood(2, "金币", "通用货币，通过捕鱼可以获得", 185, "room_rank_gold");
        PropGood _good3 = new PropGood(3, "冰冻", "爆炸伤害范围内的所有鱼类\n数量上限：9999", 12436, "room_rank_bullet");
        _model.AddPropGoodItem(_good1);
        _model.AddPropGoodItem(_good2);
        _model.AddPropGoodItem(_good3);

    }
    #endregion

    #region SetPasswordPanel
    /// <summary>
    /// 显示设置赠送密码界面
    /// </summary>
    private void ShowSetPasswordPanel()
    {
        // A call while the panel is open is ignored, so typed input is not wiped. Otherwise all
        // fields and tips are cleared before showing.
        if (_goSetPasswordPanel.activeSelf)
            return;

        ClearSetPasswordData();
        _goSetPasswordPanel.SetActive(true);
    }

    /// <summary>
    /// 关闭设置赠送密码面板
    /// </summary>
    private void HidePasswordPanel()
    {
        // Hiding also clears the panel, so a password typed here does not stay in the labels after
        // it closes.
        if (!_goSetPasswordPanel.activeSelf)
            return;
        ClearSetPasswordData();
        _goSetPasswordPanel.SetActive(false);
    }

    /// <summary>
    /// Runs the format check only to refresh the password tip; the boolean result is not used.
    /// </summary>
    private void PassWordInputOnSubmit()
    {
        IsPassWordCorrect();
    }

    /// <summary>
    /// Submit callback for the first password. It stores the raw text, refreshes the asterisk mask,
    /// switches the frame back to the inactive sprite, then validates. It returns an empty string
    /// to KeyBoardView.
    /// </summary>
    private string PassWordInputOnSubmitCallBack(string _value)
    {
        _passwordLbl.text = _value;
        _passwordePassLable.text = GetContentByPass(_value);
        _passwordInputBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_off";
        _passwordInputBtn.normalSprite = "bg_inbox_blue_off";
        PassWordInputOnSubmit();
        return string.Empty;
    }

    /// <summary>
    /// Fires as the player types. It keeps the raw label and the mask in step and hands the text
    /// back unchanged.
    /// </summary>
    public string PassWordInputOnChangeCallBack(string _value)
    {
        this._passwordLbl.text = _value;
        _passwordePassLable.text = GetContentByPass(_value);
        return _value;
    }

    /// <summary>
    /// Highlights the field and opens the shared keyboard with the trimmed current text; the two
    /// callbacks above finish the edit.
    /// </summary>
    private void PassWorldInputOnClick()
    {
        string _currentContent = _passwordLbl.text.Trim();
        _passwordePassLable.text = GetContentByPass(_passwordLbl.text.Trim());
        _passwordInputBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_on";
        _passwordInputBtn.normalSprite = "bg_inbox_blue_on";
        ViewMgr.GetView<KeyBoardView>().ShowKeyBoard(_passwordLbl, _currentContent,
                                                     setPassKeyBoardPos,
                                                     PassWordInputOnSubmitCallBack,
                                                     PassWordInputOnChangeCallBack,
                                                     false, true);
    }

    /// <summary>
    /// Returns one asterisk per character, so "1234" becomes "****". Null or empty input gives an
    /// empty string.
    /// </summary>
    private string GetContentByPass(string _value)
    {
        if (string.IsNullOrEmpty(_value))
        {
            return string.Empty;
        }
        StringBuilder _strBd = new StringBuilder();
        for (int i = 0; i < _value.Length; i++)
        {
            _strBd.Append("*");
        }
        return _strBd.ToString();
    }

    /// <summary>
    /// 判断密码格式是否正确
    /// </summary>
    private bool IsPassWordCorrect()
    {
        // Accepts 6 to 12 digits, matched on the trimmed text with anchors at both ends. Example:
        // "12345" fails with only 5 digits, and "123456" passes. Empty text shows the warning tip
        // without running the pattern. The matching tip child is shown and its siblings are
        // hidden.
        bool _isCorrect = false;
        if (string.IsNullOrEmpty(_passwordLbl.text))
        {
            ShowMyselfExiptOtherBrother(_passwordTipObj, _passwordTipObj.transform.FindChild("warningTip").gameObject);
            return _isCorrect;
        }
        string _strChattTemplate = "^\\d{6,12}$";
        Regex _regex = new Regex(_strChattTemplate);
        if (_regex.IsMatch(_passwordLbl.text.Trim()))
        {
            _isCorrect = true;
            ShowMyselfExiptOtherBrother(_passwordTipObj, _passwordTipObj.transform.FindChild("suceussTip").gameObject);
        }
        else
        {
            ShowMyselfExiptOtherBrother(_passwordTipObj, _passwordTipObj.transform.FindChild("warningTip").gameObject);
        }
        return _isCorrect;
    }

    /// <summary>
    /// The same highlight-and-keyboard steps as the first password field, bound to the confirmation
    /// labels.
    /// </summary>
    private void ReSurePassWordInputOnClick()
    {
        string _currentContent = _repasswordlBL.text.Trim();
        _repasswordPasslBL.text = GetContentByPass(_repasswordlBL.text.Trim());
        _repasswordInputBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_on";
        _repasswordInputBtn.normalSprite = "bg_inbox_blue_on";
        ViewMgr.GetView<KeyBoardView>().ShowKeyBoard(_repasswordlBL, _currentContent,
                                                     setPassKeyBoardPos,
                                                     RePassWordInputOnSubmitCallBack,
                                                     RePassWordInputOnChangeCallBack,
                                                     false, true);
    }

    public string RePassWordInputOnChangeCallBack(string _value)
    {
        this._repasswordlBL.text = _value;
        _repasswordPasslBL.text = GetContentByPass(_value);
        return _value;
    }

    /// <summary>
    /// Submitting the confirmation validates it against the first entry straight away.
    /// </summary>
    private string RePassWordInputOnSubmitCallBack(string _value)
    {
        _repasswordlBL.text = _value;
        _repasswordPasslBL.text = GetContentByPass(_value);
        _repasswordInputBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_off";
        _repasswordInputBtn.normalSprite = "bg_inbox_blue_off";
        IsReSurePassWordCorrect();
        return string.Empty;
    }

    /// <summary>
    /// 判断两次密码是否一致
    /// </summary>
    private bool IsReSurePassWordCorrect()
    {
        // Passes only when the confirmation is non-empty, the first password passes
        // IsPassWordCorrect, and the two raw texts are equal. Calling IsPassWordCorrect also
        // refreshes the first field's tip. Example: "123456" typed twice passes. "12345" typed
        // twice fails because the first check fails.
        bool _isCorrect = false;
        if (string.IsNullOrEmpty(_repasswordlBL.text))
        {
            ShowMyselfExiptOtherBrother(_repasswordTipObj, _repasswordTipObj.transform.FindChild("warningTip").gameObject);
            return _isCorrect;
        }
        if (IsPassWordCorrect() && _repasswordlBL.text.Equals(_passwordLbl.text))
        {
            _isCorrect = true;
            ShowMyselfExiptOtherBrother(_repasswordTipObj, _repasswordTipObj.transform.FindChild("suceussTip").gameObject);
        }
        else
        {
            ShowMyselfExiptOtherBrother(_repasswordTipObj, _repasswordTipObj.transform.FindChild("warningTip").gameObject);
        }
        return _isCorrect;
    }

    /// <summary>
    /// Opens the keyboard for the phone field; no mask is kept for it.
    /// </summary>
    private void PhoneNumInputOnClick()
    {
        string _currentContent = _phoneNumLbl.text.Trim();
        _phoneNumInputBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_on";
        _phoneNumInputBtn.normalSprite = "bg_inbox_blue_on";
        ViewMgr.GetView<KeyBoardView>().ShowKeyBoard(_phoneNumLbl, _currentContent,
                                                     setPassKeyBoardPos,
                                                     PhoneNumInputOnSubmitCallBack,
                                                     PhoneNumInputOnChangeCallBack,
                                                     false, true);
    }

    private string PhoneNumInputOnChangeCallBack(string _value)
    {
        this._phoneNumLbl.text = _value;
        return _value;
    }

    /// <summary>
    /// Submitting the phone number validates it at once, so its tip updates before the
    /// verification-code button is used.
    /// </summary>
    private string PhoneNumInputOnSubmitCallBack(string _value)
    {
        _phoneNumLbl.text = _value;
        _phoneNumInputBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_off";
        _phoneNumInputBtn.normalSprite = "bg_inbox_blue_off";
        IsPhoneNumCorrect();
        return string.Empty;
    }

    /// <summary>
    /// 判断电话号码格式是否正确
    /// </summary>
    private bool IsPhoneNumCorrect()
    {
        // Requires 11 digits: a 1, then one of 3, 4, 5, 7 or 8, then nine more. When PlayerModel
        // already holds a bound phone, only that same number passes. With none bound, any
        // well-formed number passes. Example: "13800000000" passes when nothing is bound but fails
        // when a different number is bound.
        bool _isCorrect = false;
        if (string.IsNullOrEmpty(_phoneNumLbl.text))
        {
            ShowMyselfExiptOtherBrother(_phoneNumTipObj, _phoneNumTipObj.transform.FindChild("warningTip").gameObject);
            return _isCorrect;
        }
        string _strChattTemplate = @"^1[34578]\d{9}$";
        Regex _regex = new Regex(_strChattTemplate);
        if (_regex.IsMatch(_phoneNumLbl.text.Trim()))
        {
            //当玩家绑定号码为空时，可以修改号码
            if (string.IsNullOrEmpty(_playerModle.UserTelephone)
               || _phoneNumLbl.text.Equals(_playerModle.UserTelephone))
            {
                _isCorrect = true;
                ShowMyselfExiptOtherBrother(_phoneNumTipObj, _phoneNumTipObj.transform.FindChild("suceussTip").gameObject);
            }
            else
            {
                ShowMyselfExiptOtherBrother(_phoneNumTipObj, _phoneNumTipObj.transform.FindChild("warningTip").gameObject);
            }
        }
        else
        {
            ShowMyselfExiptOtherBrother(_phoneNumTipObj, _phoneNumTipObj.transform.FindChild("warningTip").gameObject);
        }
        return _isCorrect;
    }

    /// <summary>
    /// A code is requested only for a phone that passes IsPhoneNumCorrect.
    /// DonateCtrl._isCanSendVerCode gates resends; while it is false a notice is shown instead. The
    /// code text sent comes from DonateCtrl.GetNewVerificationCode.
    /// </summary>
    private void AskVerCodeButtonOnClick()
    {
        //先判断电话号码格式是否正确
        if (IsPhoneNumCorrect())
        {
            if (_ctr._isCanSendVerCode)
            {
                _ctr.SendVerificationCode(_phoneNumLbl.text.Trim(), _ctr.GetNewVerificationCode().ToString());
            }
            else
            {
                _noticeCtrl.ShowNoticeText("短信已发，请等待1分钟后重试", false, 3, null);
            }
        }
    }

    /// <summary>
    /// Opens the keyboard for the verification code at the same position as the other setup fields.
    /// </summary>
    private void VercitionCodeInputOnClick()
    {
        string _currentContent = _verCodeLbl.text.Trim();
        _verCodeInputbtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_on";
        _verCodeInputbtn.normalSprite = "bg_inbox_blue_on";
        ViewMgr.GetView<KeyBoardView>().ShowKeyBoard(_verCodeLbl, _currentContent,
                                                     setPassKeyBoardPos,
                                                     VercitionCodeInputOnSubmitCallBack,
                                                     VercitionCodeInputOnChangeCallBack,
                                                     false, true);
    }

    private string VercitionCodeInputOnChangeCallBack(string _value)
    {
        this._verCodeLbl.text = _value;
        return _value;
    }

    /// <summary>
    /// Submitting the code only stores the text; it is checked when the OK button is pressed.
    /// </summary>
    private string VercitionCodeInputOnSubmitCallBack(string _value)
    {
        _verCodeLbl.text = _value;
        _verCodeInputbtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_off";
        _verCodeInputbtn.normalSprite = "bg_inbox_blue_off";
        return string.Empty;
    }

    /// <summary>
    /// 判断验证码是否正确
    /// </summary>
    private bool IsVercitionCodeCorrect()
    {
        // Passes only for exactly four digits whose text equals
        // DonateCtrl.currentVerificationCode, with a stored value of 0 treated as no code
        // requested. Every other case returns false.
        bool _isCorrect = false;
        string _strVersTemplate = "^\\d{4}$";
        Regex _regex = new Regex(_strVersTemplate);
        if (!string.IsNullOrEmpty(_verCodeLbl.text)
           && _regex.IsMatch(_verCodeLbl.text)
           && _ctr.currentVerificationCode != 0
           && _verCodeLbl.text.Equals(_ctr.currentVerificationCode.ToString()))
        {
            _isCorrect = true;
        }
        else if (string.IsNullOrEmpty(_verCodeLbl.text))
        {
            return _isCorrect;
        }
        return _isCorrect;
    }

    /// <summary>
    /// 设置密码确认按钮
    /// </summary>
    private void SetPassWordButtonOnClick()
    {
        // Runs all four checks without stopping at the first failure. Every field's tip is
        // refreshed, and each failing field's warning shakes in the same click. A wrong code shows
        // a notice instead of a shake. The shake coroutines are started through Utils.GetMain().
        bool _isOk = true;
        if (!IsPassWordCorrect())
        {
            _isOk = false;
            Utils.GetMain().StartCoroutine(this.MaskShaking(_passwordTipObj.transform.FindChild("warningTip").gameObject));
        }
        if (!this.IsReSurePassWordCorrect())
        {
            _isOk = false;
            Utils.GetMain().StartCoroutine(this.MaskShaking(_repasswordTipObj.transform.FindChild("warningTip").gameObject));
        }
        if (!this.IsPhoneNumCorrect())
        {
            _isOk = false;
            Utils.GetMain().StartCoroutine(this.MaskShaking(_phoneNumTipObj.transform.FindChild("warningTip").gameObject));
        }
        if (!this.IsVercitionCodeCorrect())
        {            
            _noticeCtrl.ShowNoticeText("短信验证码错误，请重新输入", false, 3, null);
            _isOk = false;
        }
        // 密码经过md5加密
        if (_isOk)
        {
            // Only the hash from PlayerModel.getMd5Hash of the trimmed password leaves this view,
            // together with the trimmed phone. The reply arrives as
            // CMD_NET_HALL_SET_PRESENTPWD_BACK.
            string passWord = PlayerModel.getMd5Hash(_passwordLbl.text.Trim());
            string phoneNum = _phoneNumLbl.text.Trim();
            // 发送到服务器去设置密码
            _ctr.SetPasswordInfo(passWord, phoneNum);
        }
    }
    /// <summary>
    /// 设置赠送密码回调
    /// </summary>
    /// <param name="tbl"></param>
    private void SetPassWordAndPhoneNumBack(Hashtable tbl)
    {
        // A ret of 0 means success, and any other value shows a failure text. Both messages carry
        // SetPasswordSuccessCallBack, so confirming either one closes the setup panel and opens
        // the gift form. ret is parsed from its string form.
        int _ret = Int32.Parse(tbl["ret"].ToString());
        string content = string.Empty;
        if (_ret == 0)
        {
            ClearSetPasswordData();
            HidePasswordPanel();
            content = "设置赠送密码成功";
            ConfirmMessage _confirmMessage = new ConfirmMessage(content, true, SetPasswordSuccessCallBack, null, "确认");
            EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, _confirmMessage);
        }
        else
        {
            //返回码错误
            content = "获取网络数据失败";
            ConfirmMessage _confirmMessage = new ConfirmMessage(content, true, SetPasswordSuccessCallBack, null, "确认");
            EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, _confirmMessage);
        }
    }

    /// <summary>
    /// Confirm callback. It hides the setup panel (nothing happens if it is already hidden), opens
    /// the gift form for the current item and returns true.
    /// </summary>
    private bool SetPasswordSuccessCallBack(object[] paras)
    {
        HidePasswordPanel();
        ShowDonateInfoPanel();
        return true;
    }

    /// <summary>
    /// 清楚设置密码面板中的数据和显示方式（非常重要）
    /// </summary>
    private void ClearSetPasswordData()
    {
        // Empties every raw and masked label and returns each of the four tips to its "normalTip"
        // child. Both show and hide call this, so stale input never carries over.
        _passwordLbl.text = string.Empty;
        this._passwordePassLable.text = string.Empty;
        _repasswordlBL.text = string.Empty;
        _repasswordPasslBL.text = string.Empty;
        _phoneNumLbl.text = string.Empty;
        _verCodeLbl.text = string.Empty;
        ShowMyselfExiptOtherBrother(_passwordTipObj, _passwordTipObj.transform.FindChild("normalTip").gameObject);
        ShowMyselfExiptOtherBrother(_repasswordTipObj, _repasswordTipObj.transform.FindChild("normalTip").gameObject);
        ShowMyselfExiptOtherBrother(_phoneNumTipObj, _phoneNumTipObj.transform.FindChild("normalTip").gameObject);
        ShowMyselfExiptOtherBrother(_verCodeTipObj, _verCodeTipObj.transform.FindChild("normalTip").gameObject);
    }

    /// <summary>
    /// 展示自己，排斥兄弟结点的框架方法
    /// </summary>
    /// <param name="_parent"></param>
    /// <param name="_mySelf"></param>
    private void ShowMyselfExiptOtherBrother(GameObject _parent, GameObject _mySelf, bool isShow = true)
    {
        // Shows one child of a tip group and hides its siblings. Every child of _parent is set to
        // !isShow, then _mySelf to isShow, so with the default true and _mySelf a child of _parent
        // exactly one child stays active. A null _parent toggles only _mySelf; a null _mySelf
        // changes nothing.
        if (_mySelf == null)
            return;
        if (_parent == null)
        {
            _mySelf.SetActive(isShow);
            return;
        }
        for (int i = 0; i < _parent.transform.childCount; i++)
        {
            _parent.transform.GetChild(i).gameObject.SetActive(!isShow);
        }
        _mySelf.SetActive(isShow);
    }

    /// <summary>
    /// 提示框闪动一下
    /// </summary>
    private IEnumerator MaskShaking(GameObject _go, float _shakTime = 0.5f)
    {
        if (_go == null)
        {
            yield return null;
        }
        // Replays the object's TweenPosition from the start and waits half a second. It then stops
        // the tween and snaps the object back to the tween's from position, so repeated shakes
        // always start from the same spot. An object without a TweenPosition is left alone.
        TweenPosition _tweenPos = _go.GetComponent<TweenPosition>();
        if (_tweenPos != null)
        {
            _tweenPos.ResetToBeginning();
            _tweenPos.enabled = true;
            _tweenPos.PlayForward();
            yield return new WaitForSeconds(0.5f);
            _tweenPos.enabled = false;
            _tweenPos.transform.localPosition = _tweenPos.from;
        }
    }
    #endregion

    #region ToolTipPanel
    /// <summary>
    /// Opens the in-window prompt, wrapping the text in an NGUI color tag when isDefultColor is
    /// set, and stores the callbacks and their arguments. With a cancel button, OK sits at x = -120
    /// and cancel at 120. Without one, OK is centred at 0 and cancel is hidden. Both buttons keep
    /// their current y.
    /// </summary>
    private void ShowToolTipPanel(string _content, bool isCancleBtnShow,
                                  bool isDefultColor = true, Func<object[], bool> _okCallBack = null,
            object[] _okParam = null, Func<object[], bool> _cancleCallBack = null, object[] _cancleParam = null)
    {
        if (!_goToolTipPanel.activeSelf)
        {
            _goToolTipPanel.SetActive(true);
        }
        if (isDefultColor)
        {
            _content = string.Format("[446FA3FF]{0}[-]", _content);
        }
        _okBtnFuc = _okCallBack;
        _cancleBtnFuc = _cancleCallBack;
        // Cancel's listeners are cleared before its handler is added again below, so repeated
        // calls leave it with one handler.
        _toolTipCancleButton.onClick.Clear();
        _toolTipCancleButton.onClick.Clear();
        if (isCancleBtnShow)
        {
            _toolTipOkButton.transform.localPosition = new Vector3(-120, _toolTipOkButton.transform.localPosition.y, 0);
            _toolTipCancleButton.transform.localPosition = new Vector3(120, _toolTipCancleButton.transform.localPosition.y, 0);
            _toolTipCancleButton.gameObject.SetActive(true);
            _cancleCallBackParam = _cancleParam;
            EventDelegate.Add(_toolTipCancleButton.onClick, ToolCancleOnClick);
        }
        else
        {
            _toolTipOkButton.transform.localPosition = new Vector3(0, _toolTipOkButton.transform.localPosition.y, 0);
            _toolTipCancleButton.gameObject.SetActive(false);
        }
        //将确定按钮的事件的添加放在取消按钮之外，防止其中有提前退出;
        EventDelegate.Add(_toolTipOkButton.onClick, ToolOkButtonOnClick);
        //将传入的参数保存起来
        _okCallBackParam = _okParam;
        _toolTipContent.text = _content;
    }

    /// <summary>
    /// Hides the prompt before invoking the stored callback, so a callback that opens another
    /// prompt is not hidden afterwards. The callback's return value is ignored.
    /// </summary>
    private void ToolOkButtonOnClick()
    {
        //隐藏提示面板
        HideToolTipPanel();

        if (_okBtnFuc != null)
        {
            _okBtnFuc(_okCallBackParam);
        }
    }

    /// <summary>
    /// Same order as the OK handler: hide first, then run the cancel callback with its stored
    /// arguments.
    /// </summary>
    private void ToolCancleOnClick()
    {
        //隐藏提示面板
        HideToolTipPanel();

        if (_cancleBtnFuc != null)
        {
            _cancleBtnFuc(_cancleCallBackParam);
        }
    }

    private void HideToolTipPanel()
    {
        if (_goToolTipPanel.activeSelf)
        {
            _goToolTipPanel.SetActive(false);
        }
    }
    #endregion

    #region DonateInfo
    /// <summary>
    /// Swaps the item grid and the donate button for the gift form, only when the form is not
    /// already open. CurrentPropGood must be set. The count starts at the full owned amount, the
    /// recipient and password fields and tips are reset, and the cost line shows
    /// PlayerModel.DonateExpand.
    /// </summary>
    private void ShowDonateInfoPanel()
    {
        if (!_donateInfoPanel.activeSelf)
        {
            _donateBtn.gameObject.SetActive(false);
            _propsMallObj.SetActive(false);

            __donateNumlBL.text = _model.CurrentPropGood.PropNum.ToString();
            _propCoutLbl.text = string.Format("当前拥有：{0}", _model.CurrentPropGood.PropNum.ToString());
            ShowMyselfExiptOtherBrother(_donateUserIdTip, _donateUserIdTip.transform.FindChild("normalTip").gameObject);
            _donateUserIdSuccessTip.text = string.Empty;
            _donateUserIdlBL.text = string.Empty;
            _donatePasswordPassLbl.text = string.Empty;
            _donatePasswordLbl.text = string.Empty;
            _donateInfoPanel.SetActive(true);
            _donateDesLbl.text = string.Format("每次赠送会消耗{0}金币", PlayerModel.DonateExpand.ToString());
        }
    }

    /// <summary>
    /// Reverses that swap, only when the form is open.
    /// </summary>
    private void HideDonateInfoPanel()
    {
        if (_donateInfoPanel.activeSelf)
        {
            _donateInfoPanel.SetActive(false);
            _donateBtn.gameObject.SetActive(true);
            _propsMallObj.SetActive(true);
        }
    }


    /// <summary>
    /// Set true only by a successful lookup reply and cleared on each new submit, so an old success
    /// cannot validate a newly typed id.
    /// </summary>
    private bool isUidCorrect = false;
    /// <summary>
    /// Also requires a non-empty id label. ShowDonateInfoPanel clears the label, which is enough to
    /// invalidate an earlier lookup.
    /// </summary>
    private bool IsUidCorrect()
    {
        bool _isCorrect = false;

        if (!string.IsNullOrEmpty(_donateUserIdlBL.text)
            && isUidCorrect)
        {
            _isCorrect = true;
        }
        return _isCorrect;
    }

    /// <summary>
    /// Opens the keyboard for the recipient id at _donateKeyBoardPos; submitting starts a user
    /// lookup.
    /// </summary>
    private void DonateUserIdOnClick()
    {
        string _currentContent = _donateUserIdlBL.text.Trim();
        _donateUserIdInputBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_on";
        _donateUserIdInputBtn.normalSprite = "bg_inbox_blue_on";
        ViewMgr.GetView<KeyBoardView>().ShowKeyBoard(_donateUserIdlBL, _currentContent,
                                                     _donateKeyBoardPos,
                                                     DonateUserIdOnSubmitCallBack,
                                                     DonateUserIdOnChangeCallBack,
                                                     false, true);
    }

    private string DonateUserIdOnChangeCallBack(string _value)
    {
        _donateUserIdlBL.text = _value;
        return _value;
    }

    private string DonateUserIdOnSubmitCallBack(string _value)
    {
        _donateUserIdlBL.text = _value;
        _donateUserIdInputBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_off";
        _donateUserIdInputBtn.normalSprite = "bg_inbox_blue_off";
        DonateUserIdOnSubmit();
        return string.Empty;
    }

    /// <summary>
    /// On ret 0 it keeps the nickname from the reply, parses the recipient UID from the id label as
    /// it reads when the reply arrives, shows the nickname in the success tip and marks the id
    /// valid. Any other ret shows the warning tip and clears the flag.
    /// </summary>
    private void GetOtherUserInfoBack(Hashtable tbl)
    {
        int _ret = Int32.Parse(tbl["ret"].ToString());
        if (_ret == 0)
        {
            curPresentUserName = tbl["nickname"].ToString();
            curPresentUserUID = int.Parse(_donateUserIdlBL.text.Trim());
            _donateUserIdTip.transform.FindChild("successTip").GetComponent<UILabel>().text = string.Format("玩家昵称:{0}", curPresentUserName);
            ShowMyselfExiptOtherBrother(_donateUserIdTip, _donateUserIdTip.transform.FindChild("successTip").gameObject);
            isUidCorrect = true;
        }
        else
        {
            ShowMyselfExiptOtherBrother(_donateUserIdTip, _donateUserIdTip.transform.FindChild("warningTip").gameObject);
            isUidCorrect = false;
        }
    }

    /// <summary>
    /// Clears the flag before each lookup, so the form cannot be sent until a reply marks the id
    /// valid. An empty id skips the request and restores the neutral tip.
    /// </summary>
    private void DonateUserIdOnSubmit()
    {
        isUidCorrect = false;
        if (!string.IsNullOrEmpty(_donateUserIdlBL.text.Trim()))
        {
            _ctr.GetOtherUserInfo(int.Parse(_donateUserIdlBL.text));
        }
        else
        {
            ShowMyselfExiptOtherBrother(_donateUserIdTip, _donateUserIdTip.transform.FindChild("normalTip").gameObject);
        }
    }

    /// <summary>
    /// Opens the keyboard for the gift count; both callbacks clamp the value.
    /// </summary>
    private void DonateNumOnClick()
    {
        string _currentContent = __donateNumlBL.text.Trim();
        _donateNumInputBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_on";
        _donateNumInputBtn.normalSprite = "bg_inbox_blue_on";
        ViewMgr.GetView<KeyBoardView>().ShowKeyBoard(__donateNumlBL, _currentContent,
                                                     _donateKeyBoardPos,
                                                     DonateNumOnSubmitCallBack,
                                                     DonateNumOnChangeCallBack,
                                                     false, true);
    }

    /// <summary>
    /// 做了默认值控制为1
    /// </summary>
    /// <param name="_value"></param>
    private string DonateNumOnChangeCallBack(string _value)
    {
        // Keeps the count between 1 and the owned amount while typing. Empty input becomes "1",
        // and input is cut to its first 10 characters before parsing. Example with 5 owned: "0"
        // becomes 1, "12" becomes 5, and "3" stays 3. The clamped text is written to the label and
        // also returned to the keyboard.
        if (string.IsNullOrEmpty(_value))
        {
            _value = "1";
        }
        if (_value.Length > 10)
        {
            _value = _value.Substring(0, 10);
        }
        int _num = int.Parse(_value);
        if (_num < 1)
        {
            _num = 1;
        }
        else if (_num > _model.CurrentPropGood.PropNum)
        {
            _num = _model.CurrentPropGood.PropNum;
        }
        __donateNumlBL.text = _num.ToString();
        return _num.ToString();
    }

    /// <summary>
    /// 做了默认值控制为1
    /// </summary>
    /// <param name="_value"></param>
    private string DonateNumOnSubmitCallBack(string _value)
    {
        // Applies the same clamp on submit: empty input becomes 1 and values are held between 1
        // and the owned amount, without the 10-character cut. Returns an empty string.
        _donateNumInputBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_off";
        _donateNumInputBtn.normalSprite = "bg_inbox_blue_off";
        __donateNumlBL.text = _value;

        if (string.IsNullOrEmpty(_value))
        {
            __donateNumlBL.text = "1";
        }

        int _num = int.Parse(__donateNumlBL.text);
        if (_num < 1)
        {
            _num = 1;
        }
        else if (_num > _model.CurrentPropGood.PropNum)
        {
            _num = _model.CurrentPropGood.PropNum;
        }
        __donateNumlBL.text = _num.ToString();
        return string.Empty;
    }

    /// <summary>
    /// Adds one, capped at the owned count. Example with 5 owned: 3 becomes 4, and 4 or more
    /// becomes 5.
    /// </summary>
    private void AddDonateNumButtonOnClick()
    {
        int _num = int.Parse(__donateNumlBL.text);
        if (_num + 1 < _model.CurrentPropGood.PropNum)
        {
            __donateNumlBL.text = (_num + 1).ToString();
        }
        else
        {
            __donateNumlBL.text = _model.CurrentPropGood.PropNum.ToString();
        }
    }

    /// <summary>
    /// Subtracts one, never going below 1: 2 becomes 1, and 1 stays 1.
    /// </summary>
    private void ReduceDonateNumButtonOnClick()
    {
        int _num = int.Parse(__donateNumlBL.text);
        if (_num - 1 >= 1)
        {
            __donateNumlBL.text = (_num - 1).ToString();
        }
        else
        {
            __donateNumlBL.text = "1";
        }
    }

    /// <summary>
    /// True when the label parses to a value from 1 up to the owned count.
    /// </summary>
    private bool IsDonateNumCorrect()
    {
        bool _isCorrect = false;

        if (!string.IsNullOrEmpty(__donateNumlBL.text)
            && int.Parse(__donateNumlBL.text) >= 1
            && int.Parse(__donateNumlBL.text) <= _model.CurrentPropGood.PropNum)
        {
            _isCorrect = true;
        }
        return _isCorrect;
    }

    private void DonatePasswOnSubmit()
    {
    }

    /// <summary>
    /// Opens the keyboard for the gift password and refreshes its asterisk mask from the current
    /// raw text first.
    /// </summary>
    private void DonatePasswordInputBtnOnClick()
    {
        string _currentContent = _donatePasswordLbl.text.Trim();
        _donatePasswordPassLbl.text = GetContentByPass(_currentContent);
        _donatePasswordInputBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_on";
        _donatePasswordInputBtn.normalSprite = "bg_inbox_blue_on";
        ViewMgr.GetView<KeyBoardView>().ShowKeyBoard(_donatePasswordLbl, _currentContent,
                                                     _donateKeyBoardPos,
                                                     DonatePasswordOnSubmitCallBack,
                                                     DonatePasswordOnChangeCallBack,
                                                     false, true);
    }

    private string DonatePasswordOnChangeCallBack(string _value)
    {
        this._donatePasswordLbl.text = _value;
        _donatePasswordPassLbl.text = GetContentByPass(_value);
        return _value;
    }

    /// <summary>
    /// Submitting only stores and masks the password; it is checked in DonateOkOnButtonOnClick.
    /// </summary>
    private string DonatePasswordOnSubmitCallBack(string _value)
    {
        this._donatePasswordLbl.text = _value;
        _donatePasswordPassLbl.text = GetContentByPass(_value);
        _donatePasswordInputBtn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_inbox_blue_off";
        _donatePasswordInputBtn.normalSprite = "bg_inbox_blue_off";
        return string.Empty;
    }

    /// <summary>
    /// Hashes the trimmed input with PlayerModel.getMd5Hash and compares it with
    /// PlayerModel.UserPresentPwd. An empty entry fails without hashing.
    /// </summary>
    private bool IsDonatePasswordCorrect()
    {
        bool _isCorrect = false;
        if (!string.IsNullOrEmpty(_donatePasswordLbl.text.Trim()))
        {
            string _curPassWord = PlayerModel.getMd5Hash(_donatePasswordLbl.text.Trim());
            if (_playerModle.UserPresentPwd.Equals(_curPassWord))
            {
                _isCorrect = true;
            }
        }
        return _isCorrect;
    }

    /// <summary>
    /// Closes the gift form, which restores the grid, and reopens the setup panel with cleared
    /// fields.
    /// </summary>
    private void ForgetPasswordButtonOnClick()
    {
        HideDonateInfoPanel();
        ShowSetPasswordPanel();
    }

    /// <summary>
    /// Collects every failing check into one newline-separated message, then either shows it or
    /// asks for confirmation. For item id 1, Money must cover the fee plus the gifted count: with a
    /// fee of 100 and 50 gifted, Money must be at least 150. Falling short shows a notice and
    /// returns at once, dropping any earlier errors. Other items need only the fee.
    /// </summary>
    private void DonateOkOnButtonOnClick()
    {
        bool _canDonateProp = true;
        string _errorMsg = string.Empty;

        if (!IsUidCorrect())
        {
            _errorMsg += "赠送UID错误,请重新核对\n";
            _canDonateProp = false;
        }

        if (!IsDonateNumCorrect())
        {
            _errorMsg += "赠送数量有误,请重新核对\n";
            _canDonateProp = false;
        }

        if (!IsDonatePasswordCorrect())
        {
            _canDonateProp = false;
            _errorMsg += "赠送密码错误,请重新核对\n";
        }

        if (_model.CurrentPropGood.PropId == 1)
        {
            if(_playerModle.Money < (PlayerModel.DonateExpand + int.Parse(__donateNumlBL.text)))
            {
                _canDonateProp = false;
                _errorMsg = "剩余金币少于赠送消耗，请重新确认";
                _noticeCtrl.ShowNoticeText(_errorMsg, false, 3, null);
                return;            
            }
        }
        else
        {
            if (_playerModle.Money < PlayerModel.DonateExpand)
            {
                _canDonateProp = false;
                _errorMsg += "金币不足,请前往商城补充\n";
            }
        }

        if (_canDonateProp)
        {
            //将参数传过去
            string _propNum = __donateNumlBL.text;
            string _propName = _model.CurrentPropGood.PropName;
            // Builds the confirm text from NGUI color-tagged pieces naming the count, the item,
            // the nickname and the UID.
            _errorMsg = string.Format("[477FA3]是否赠送[-] [06729A]{0}[-] [477FA3]个[-] [06729A]{1}[-] [477FA3]给玩家[-]"
                                      + " [06729A]{2}[-] [477FA3](UID:[-][06729A]{3}[-][477FA3])?[-]", _propNum, 
                                     _propName, curPresentUserName.ToString(),curPresentUserUID.ToString());
            // Holds the item id, the count and the recipient UID at the indexes PresentPropGoods
            // reads (0, 1, 2).
            object[] parms = new object[]{_model.CurrentPropGood.PropId, int.Parse(__donateNumlBL.text),curPresentUserUID, null};
            ConfirmMessage _confirmMessage = new ConfirmMessage(_errorMsg, true, PresentPropGoods, parms, "确认");
            _confirmMessage.SetCancleBtnFun(null, null, "取消");
            _confirmMessage.SetColor(false);
            EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, _confirmMessage);
        }
        else
        {
            // Removes the newline left after the last appended error.
            _errorMsg = _errorMsg.TrimEnd();
            ConfirmMessage _confirmMessage = new ConfirmMessage(_errorMsg, true, null, null, "确认");
            EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, _confirmMessage);
        }
    }

    /// <summary>
    /// Confirm callback. It unpacks the array built in DonateOkOnButtonOnClick and sends the gift
    /// through DonateCtrl, whose arguments run recipient, item, count. The reply arrives as
    /// CMD_NET_HALL_PRESENT_PROPGOODS_BACK.
    /// </summary>
    private bool PresentPropGoods(object[] callBackParams)
    {
        int _propId = (int)callBackParams[0];
        int _propNum = (int)callBackParams[1];
        int _targetUserUID = (int)callBackParams[2];
        _ctr.PresentOherUserPropGood(_targetUserUID, _propId, _propNum);
        return true;
    }

    private void DonateCancleButtonOnClick()
    {
        HideDonateInfoPanel();
    }

    /// <summary>
    /// On ret 0 it shows success, asks DonateCtrl to refresh the bag and posts
    /// CMD_MY_PROPITEM_NUM_CHANGE. This view handles that event by rebuilding the grid and
    /// reselecting the first item.
    /// </summary>
    private void PresentPropGoodsBack(Hashtable tbl)
    {
        int _ret = Int32.Parse(tbl["ret"].ToString());
        if (_ret == 0)
        {
            ConfirmMessage _confirmMessage = new ConfirmMessage("赠送成功", true, null, null, "确认");
            EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, _confirmMessage);
            _ctr.UpdatePropBagInfo();
            EventManager.PostEvent(Evt.CMD_MY_PROPITEM_NUM_CHANGE, null);
        }
        else
        {
            ConfirmMessage _confirmMessage = new ConfirmMessage("网络获取数据失败", true, null, null, "确认");
            EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, _confirmMessage);
        }
    }

    /// <summary>
    /// Hides the gift form and returns true, matching the confirm-callback signature.
    /// </summary>
    private bool PresentPropGoodsSucessCallBack(object[] parms)
    {
        HideDonateInfoPanel();
        return true;
    }
    #endregion
    #endregion
}
