/*
 * Drives the auto-fishing window: the player picks target fish types on a fixed grid of item
 * slots, confirms the choice, then watches kill counts per target while auto-hunting runs.
 * PostInit fetches the control and models and subscribes to events; LevelInit then finds the UI
 * objects and wires the button callbacks, so it must run before any event handler touches the UI.
 * SafeProcessEvent routes game events to the same show, hide and update methods the buttons use.
 * The view keeps little state of its own: mainly three flags that steer whether a target change is
 * in progress, whether the player reset the picks, and whether the fixed grid content still needs
 * filling. Selection data lives in AutoFishingModel, and changes to it go through AutoFishingCtrl.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoFishingView : ViewBase
{
    //常量
    private const int maxFishsPerPage = 25;   //每一页有25个鱼类可选
    /// <summary>
    /// This count sets how many "Item N" slots InitChoose_HuntWindow looks up, so the scene must
    /// hold slots "Item 0" to "Item 24" under the grid.
    /// </summary>
    private const int maxChooseNum = 25;      //玩家一共可选择25个鱼类, 所以最多只会有一页鱼类可选

    #region Variables
    //数据模型,有助于分离和分工
    private AutoFishingCtrl _ctrl;
    private AutoFishingModel _model;
    private FishModel _fishModel;
    private PlayerModel _playerModel;

    private GameObject chooseItems;

    private GameObject _entryBtnObj;            //自动打靶主界面按钮
    private UIButton _entryBtn;
    private UIButton _overloadingBtn;
    private UISprite _entryBtnSprite;

    private UIButton _chooseTargetBtn;          //锁定鱼种
    private GameObject _choose_huntingObj;    //自动捕鱼和选择鱼种的父层
    private GameObject _chooseTargetObj;      //选择鱼种子窗口
    private GameObject _huntingObj;           //自动捕鱼子窗口
    private GameObject _closeWindowObj;       //关闭按钮层
    private List<GameObject> _fishPicObjList; //存储每条鱼图片框列表
    private List<GameObject> _SelectObjList;  //存储每条鱼被选中的Obj

    private UIButton _settingStartButton;       //进入设置界面的按钮
    private List<UIButton> _chooseTabList;      //选择鱼种界面的Tap按钮

    /// <summary>
    /// Scratch list rebuilt on each UpdateConfirmFishItems call; it holds the fish ids the confirm
    /// window will show.
    /// </summary>
    private List<int> allSelectList;            //存储所有已经被选中的鱼

    private GameObject _confirmFishsObj;        //自动捕鱼切换鱼种确认窗口
    private UIButton _confirmOkBtn;             //确认按钮
    private UIButton _confirmCancleBtn;         //取消按钮
    private UIButton _confirmXbtn;              //x按钮
    private GameObject _confirmItemTemple;      //item模板
    private GameObject _confirmGrid;            //item栅格布局

    /// <summary>
    /// Index 0 is used when UpdateHuntingTarget gets hasNum false, index 1 when it gets true.
    /// </summary>
    private string [] titleSpriteName = new string [] { "word_zdby", "word_zdbyz" };   //自动捕鱼, 自动捕鱼中

    /// <summary>
    /// Pool of row objects cloned from _autoFishingItemTemple; row i shows the i-th target after
    /// sorting, and rows are reused across rebuilds.
    /// </summary>
    private List<GameObject> _autoFishingList;  //存储选择自动捕鱼鱼列表

    private GameObject _autoFishingObj;         //自动捕鱼父object
    private GameObject _autoFishingItemTemple;  //自动捕鱼item模板
    private GameObject _autoFishingGrid;        //自动捕鱼栅格

    private RoomModel _roomModel;

    private UISprite titleSprite;
    /// <summary>
    /// True from InitChoose_HuntWindow until the end of the first UpdateChooseWindow, so price,
    /// picture and name are written into the slots only once.
    /// </summary>
    private bool _chooseWindowInited;
    /// <summary>
    /// Set when the player enters the choose window from the hunting window to change targets; it
    /// makes ChooseOkOnClick restart hunting instead of quitting, and makes ResetSelectedOnClick
    /// keep the current lock.
    /// </summary>
    private bool _bChangeTargetFlag;
    /// <summary>
    /// Set by ResetSelectedOnClick and cleared only in ChooseQuitOnClick; while set,
    /// UpdateChooseWindow marks slots from the temporary pick list alone.
    /// </summary>
    private bool _bResetChoose;
    #endregion

    /// <summary>
    /// 初始化数据模型并注册事件
    /// </summary>
    public override void PostInit()
    {
        // These lookups must come before any event arrives, because every handler below reads
        // _ctrl or _model.
        _ctrl = GetControl<AutoFishingCtrl>();
        _model = GetModel<AutoFishingModel>();
        _fishModel = GetModel<FishModel>();
        _playerModel = GetModel<PlayerModel>();

        _SelectObjList = new List<GameObject>();
        _fishPicObjList = new List<GameObject>();
        allSelectList = new List<int>();
        _autoFishingList = new List<GameObject>();

        _roomModel = ModelMgr.GetModel<RoomModel>();

        // Every event registered here is handled in SafeProcessEvent; AUTOHUNTING_TOGGLE is
        // accepted there but does nothing.
        EventManager.RegisterEvent(Evt.AUTOHUNTING_DISPLAY, this);                //显示自动打靶界面
        EventManager.RegisterEvent(Evt.AUTOHUNTING_CHOOSE_UPDATE, this);          //更新自动打靶界面
        EventManager.RegisterEvent(Evt.AUTOHUNTING_TARGET_UPDATE, this);          //更新鱼种界面
        EventManager.RegisterEvent(Evt.AUTOHUNTING_TOGGLE, this);
        EventManager.RegisterEvent(Evt.FISH_DIE, this);                           //鱼死亡
        EventManager.RegisterEvent(Evt.COMPETITOR_QUIT, this);                    //玩家退出
        EventManager.RegisterEvent(Evt.AUTOHUNTING_LOCKSHOOT, this);              //锁定鱼
        EventManager.RegisterEvent(Evt.AUTOHUNTING_LOCKSHOOTCHANGE, this);        //改变锁定鱼
        EventManager.RegisterEvent(Evt.AUTOFISHING_TURNONOFF, this);              //开关自动捕鱼
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);
        EventManager.RegisterEvent(Evt.EXIT_CURRENT, this);

        SetSceneLevel(2);
    }

    /// <summary>
    /// 场景加载完成, 获取界面对象
    /// </summary>
    protected override void LevelInit()
    {
        // All later lookups are relative to this window root, so renaming a child in the scene
        // makes its FindChild call return null and the following .gameObject access throw.
        GameObject obj1 = GameObject.Find("/UI Root/Panel-UI/Window-AutoHuntingSetting");
        _choose_huntingObj = obj1.transform.FindChild("Choose_HuntingTarget").gameObject;
        _chooseTargetObj = _choose_huntingObj.transform.FindChild("ChooseTarget").gameObject;
        _huntingObj = _choose_huntingObj.transform.FindChild("Hunting").gameObject;
        _closeWindowObj = obj1.transform.FindChild("CloseWindow").gameObject;

        _confirmFishsObj = _choose_huntingObj.transform.FindChild("ConfirmFishs").gameObject;
        _confirmGrid = _confirmFishsObj.transform.FindChild("Message/Items/UIGrid").gameObject;
        _confirmItemTemple = _confirmFishsObj.transform.FindChild("Message/Items/temple").gameObject;

        _autoFishingObj = _choose_huntingObj.transform.FindChild("Hunting/AutoFishingItems").gameObject;
        _autoFishingGrid = _autoFishingObj.transform.FindChild("UIGrid").gameObject;
        _autoFishingItemTemple = _autoFishingObj.transform.FindChild("FishingItemTemple").gameObject;

        InitCloseWindow();
        InitChoose_HuntWindow();
    }

    /// <summary>
    /// 退出autoFishingCtrl
    /// </summary>
    protected override void LevelQuit()
    {
        // Leaving the level always ends auto-hunting for the local player, whichever window was
        // showing.
        _ctrl.QuitAutoHuntingMode(_playerModel.UserId);
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    void InitCloseWindow()
    {
        // InitCloseWindow returns early if the close layer is missing, but InitChoose_HuntWindow
        // has no such guard.
        if (_closeWindowObj == null) return;
        //退出自动打靶确认
        EventDelegate.Add(_closeWindowObj.transform.FindChild("Button_Yes").GetComponent<UIButton>().onClick, CloseWindowYes);
        EventDelegate.Add(_closeWindowObj.transform.FindChild("Button_NO").GetComponent<UIButton>().onClick, CloseWindowNo);
        //返回鱼种界面
        EventDelegate.Add(_closeWindowObj.transform.FindChild("Button_OK").GetComponent<UIButton>().onClick, ChooseOkOnClick);
    }

    /// <summary>
    /// 初始化鱼种界面
    /// </summary>
    void InitChoose_HuntWindow()
    {
        titleSprite = _choose_huntingObj.transform.FindChild("Title/titleSprite").GetComponent<UISprite>();

        // The shared OK button and the close layer's Button_OK both go to ChooseOkOnClick, which
        // chooses what to do from the sub-window that is currently active.
        EventDelegate.Add(_choose_huntingObj.transform.FindChild("Button - OK").GetComponent<UIButton>().onClick, ChooseOkOnClick);

        //hunting宝箱按钮
        _fishPicObjList.Clear();
        // Slots are stored in index order, so _fishPicObjList[i] lines up with
        // currentPageFishList[i] in the update methods.
        for (int i = 0; i < maxChooseNum; i++)      //选择鱼的item固定个数
        {
            GameObject temp = _choose_huntingObj.transform.FindChild("ChooseTarget/Items/UIGrid/Item " + i).gameObject;
            _fishPicObjList.Add(temp);
            EventDelegate.Add(temp.gameObject.GetComponent<UIButton>().onClick, BoxButtonOnClick);
        }

        //Button - Overloading 重新加载配置
        EventDelegate.Add(_chooseTargetObj.transform.FindChild("Button - Overloading").GetComponent<UIButton>().onClick, OverloadingBtnOnClick);

        // This button carries the "开始捕鱼" label; UpdateChooseTargetButton and ResetSelectedOnClick
        // enable or disable it and recolour its text.
        _chooseTargetBtn = _chooseTargetObj.transform.FindChild("Button - Quit").GetComponent<UIButton>();
        EventDelegate.Add(_chooseTargetBtn.onClick, ChooseQuitOnClick);
        //Button - ResetSelected重选界面
        EventDelegate.Add(_chooseTargetObj.transform.FindChild("Button - ResetSelected").GetComponent<UIButton>().onClick, ResetSelectedOnClick);

        //Button - ChangeAutoHunt更改锁定鱼种
        EventDelegate.Add(_huntingObj.transform.FindChild("Button - ChangeAutoHunt").GetComponent<UIButton>().onClick, ChangeButtonOnClick);
        //Button - CancelAutoHunt取消锁定
        EventDelegate.Add(_huntingObj.transform.FindChild("Button - CancelAutoHunt").GetComponent<UIButton>().onClick, CancelButtonOnClick);

        _confirmOkBtn = _confirmFishsObj.transform.FindChild("UIButton_Yes").GetComponent<UIButton>();
        EventDelegate.Add(_confirmOkBtn.onClick, ConfirmFishsOkClick);

        _confirmCancleBtn = _confirmFishsObj.transform.FindChild("UIButton_No").GetComponent<UIButton>();
        EventDelegate.Add(_confirmCancleBtn.onClick, ConfirmCancleBtnClick);

        _confirmXbtn = _confirmFishsObj.transform.FindChild("UIButton_X").GetComponent<UIButton>();
        EventDelegate.Add(_confirmXbtn.onClick, CloseConfirmFishs);

        // Marking the window as freshly set up makes the next UpdateChooseWindow fill in the
        // static slot content.
        _chooseWindowInited = true;
        _bChangeTargetFlag = false;
        _bResetChoose = false;
    }

    /// <summary>
    /// Confirms leaving auto-hunt: hides everything, ends the mode, drops the curtain and clears
    /// the controller's display flag.
    /// </summary>
    void CloseWindowYes()
    {
        HideAll();
        _ctrl.QuitAutoHuntingMode();
        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        _ctrl._bShowDisPlay = false;
    }

    /// <summary>
    /// Declines the close prompt: the window goes away, but auto-hunting keeps running.
    /// </summary>
    void CloseWindowNo()
    {
        HideAll();
        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        _ctrl._bShowDisPlay = false;
    }

    #region Event delegates
    #region EVENT部分

    /// <summary>
    /// Routes game events to UI actions; the curtain is enabled here before Display, and every
    /// hiding path posts CMD_DISABLE_CURTAIN to undo it.
    /// </summary>
    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.AUTOHUNTING_DISPLAY:
                // If param is false, Display hides everything and disables the curtain again right
                // away.
                EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
                Display((bool)param);
                break;
            case Evt.AUTOHUNTING_CHOOSE_UPDATE:
                UpdateChooseWindow();
                break;
            case Evt.AUTOHUNTING_TARGET_UPDATE:
                UpdateTarget();
                break;
            case Evt.FISH_DIE:
                //鱼死亡(主要用于更新自动打靶数量)
                _ctrl.FishDie(param as FishDieInfo);
                break;
            case Evt.COMPETITOR_QUIT:
                //退出(用于执行玩家自动打靶任务)
                _ctrl.DelUser(param as Competitor);
                break;
            case Evt.AUTOHUNTING_TOGGLE:
                break;
            case Evt.AUTOHUNTING_LOCKSHOOT:
                // The param must be a GameObject holding a Fish_U3D; the cast and GetComponent are
                // not checked here.
                GameObject obj = (GameObject)param;
                Fish_U3D fs = obj.GetComponent<Fish_U3D>();
                int id = fs.GetFishTypeID();

                // The serial id is stored in the model before the target is set, and the same
                // value is then handed to StartAutoHuntingMode.
                _model._lockFishSearialID = fs.FetchFishData().serialId;
                fs.ShowLockingLogo(true);
                _ctrl.ResetLockFish();
                _ctrl.SetTargetFish(id, 0, true);

                //开启自动捕鱼模式
                _ctrl.StartAutoHuntingMode(_model._lockFishSearialID);
                break;
            case Evt.AUTOHUNTING_LOCKSHOOTCHANGE:
                GameObject obj22 = (GameObject)param;
                // With a null param the handler leaves at once, which has the same effect as break
                // here.
                if (obj22 == null) return;
                Fish_U3D fs2 = obj22.GetComponent<Fish_U3D>();
                if (fs2 != null)
                {
                    fs2.ShowLockingLogo(false);
                }
                break;
            case Evt.AUTOFISHING_TURNONOFF:
                SettingCloseButtonOnClick();
                break;
            case Evt.WINDOW_CLOSE:
                HideAll();
                EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
                break;
            case Evt.EXIT_CURRENT:
                //隐藏自己, 让切换房间按钮可用
                if (_huntingObj.activeSelf)
                {
                    // When leaving the current scene, an open hunting window is just hidden, while
                    // an open choose window goes through ChooseOkOnClick, which can end auto-hunt
                    // unless a target change is in progress.
                    HuntingCloseButtonOnClick();
                }
                if (_chooseTargetObj.activeSelf)
                {
                    ChooseOkOnClick();
                }
                break;
        }
    }
    #endregion
    #endregion

    #region Window showing methods
    #region 视图部分

    /// <summary>
    /// The confirm popup is not deactivated here; it is a child of _choose_huntingObj, so it
    /// disappears with its parent but keeps its own active state.
    /// </summary>
    void HideAll()
    {
        _chooseTargetObj.SetActive(false);
        _huntingObj.SetActive(false);
        _choose_huntingObj.SetActive(false);
        _closeWindowObj.SetActive(false);
    }

    /// <summary>
    /// 检查当前显示界面(如果是正在自动瞄鱼则显示瞄鱼界面, 否则显示选择界面)
    /// </summary>
    /// <param name="show"></param>
    void Display(bool show)
    {
        // A false value only closes the window; a true value opens the hunting view when auto-hunt
        // is running and the choose view otherwise.
        if (!show)
        {
            HideAll();
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
            return;
        }

        if (_ctrl.Running())
        {
            ShowHuntingWindow();
        }
        else
        {
            ShowChooseWindow();
        }
    }

    /// <summary>
    /// 选择界面
    /// </summary>
    void ShowChooseWindow()
    {
        // HideAll also deactivates the parent, so the parent is switched back on before the choose
        // sub-window.
        HideAll();
        if (!_choose_huntingObj.activeSelf)
        {
            _choose_huntingObj.SetActive(true);
        }
        _chooseTargetObj.SetActive(true);

        //置玩家页码值为第一页
        _ctrl.SetCurrentChoosePage(0);

        // With the choose sub-window active, UpdateTarget refreshes only the start button state;
        // slot pictures and selection marks are refreshed by UpdateChooseWindow when
        // AUTOHUNTING_CHOOSE_UPDATE arrives or Overloading is clicked.
        UpdateTarget();
    }

    /// <summary>
    /// 瞄鱼界面
    /// </summary>
    void ShowHuntingWindow()
    {
        HideAll();

        // Any unfinished target change ends when the hunting view opens.
        _bChangeTargetFlag = false;

        if (!_choose_huntingObj.activeSelf)
        {
            _choose_huntingObj.SetActive(true);
        }
        _huntingObj.SetActive(true);

        // With the hunting sub-window active, UpdateTarget takes the UpdateHuntingTarget path and
        // refreshes the title and kill counts.
        UpdateTarget();
    }

    /// <summary>
    /// Starts auto-hunting with whatever targets the controller already holds and closes the
    /// window.
    /// </summary>
    void StartAHButtonOnClick()
    {
        HideAll();
        _ctrl.StartAutoHuntingMode();

        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
    }

    /// <summary>
    /// Reached through AUTOFISHING_TURNONOFF; does the same steps as CloseWindowYes.
    /// </summary>
    void SettingCloseButtonOnClick()
    {
        HideAll();
        _ctrl.QuitAutoHuntingMode();

        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        _ctrl._bShowDisPlay = false;
    }

    void SaveButtonOnClick()
    {
        _ctrl.SaveConfig();
    }

    void LoadButtonOnClick()
    {
        _ctrl.LoadConfig();
    }

    void ChooseButtonOnClick()
    {
        ShowChooseWindow();
    }

    /// <summary>
    /// 返回, 在锁定中是取消锁定, 做相应的操作
    /// </summary>
    void ChooseOkOnClick()
    {
        // The checks run in order, so the choose window wins when more than one sub-window is
        // active; the curtain is disabled in every case.
        if (_chooseTargetObj.activeSelf)
        {
            HideAll();
            if (!_bChangeTargetFlag)  //取消锁定--如果不是现在锁定中返回选择界面是取消
            {
                _ctrl.QuitAutoHuntingMode();
                _ctrl._bShowDisPlay = false;
            }
            else    //直接返回 
            {
                // While a change started from the hunting view is in progress, backing out resumes
                // hunting for this user rather than quitting.
                _ctrl.StartAutoHuntingMode(_playerModel.UserId);
            }
            _bChangeTargetFlag = false;
        }
        else if (_huntingObj.activeSelf)
        {
            HideAll();
        }
        else if (_closeWindowObj.activeSelf)
        {
            HideAll();
        }
        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
    }

    /// <summary>
    /// 重选界面
    /// </summary>
    void ResetSelectedOnClick()
    {
        // Slots past the current page's fish count are hidden; the rest stay visible and only lose
        // their selection mark.
        int count = _model.currentPageFishList.Count;
        for (int i = 0; i < _fishPicObjList.Count; i++)
        {
            if (i >= count)
            {
                _fishPicObjList[i].SetActive(false);
            }
            else
            {
                _fishPicObjList[i].transform.FindChild("BackBox/SelectedIcon").gameObject.SetActive(false);
            }
        }

        //标记其为true时，表示玩家进入选择鱼类界面，然后重选择了
        _bResetChoose = true;

        // The temporary pick list is cleared in the model, so nothing stays picked after a reset.
        _model.ResetTempTargetFish();

        // The flag was set two lines above, so the start button is always disabled at this point;
        // UpdateChooseTargetButton below may enable it again.
        if (_bResetChoose)
        {
            _chooseTargetBtn.state = UIButtonColor.State.Disabled;
            _chooseTargetBtn.isEnabled = false;
            _chooseTargetBtn.transform.FindChild("name").GetComponent<UILabel>().text =
                    string.Format("[{0}]开始捕鱼[-]", "4C4C4CFF");
        }
        // The lock is only dropped when the choose window was not opened to change targets; during
        // a change the current targets stay in force until the player confirms.
        if (!_bChangeTargetFlag)
        {
            _ctrl.ResetLockFish();
            UpdateChooseTargetButton();
        }
    }

    /// <summary>
    /// Start handler: commits the picks and (re)starts hunting, then rebuilds the hunting rows so
    /// they reflect the new target list.
    /// </summary>
    void ChooseQuitOnClick()
    {
        HideAll();
        if (_ctrl.Running())
        {
            // After a reset the old lock is dropped before the temporary picks are merged in, so
            // the new targets replace the old ones instead of adding to them.
            if (_bResetChoose)
            {
                _ctrl.ResetLockFish();
                _bResetChoose = false;
            }
            // Temporary picks are only merged while running; when not running the selection goes
            // straight to the targets through BoxButtonOnClick and SetTargetFish.
            _ctrl.AddTempToTargetFish();
        }
        _ctrl.StartAutoHuntingMode();
        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        // The popup is switched off on its own because HideAll leaves its active flag as it was.
        _confirmFishsObj.gameObject.SetActive(false);
        // Rows must be rebuilt after AddTempToTargetFish, because they are built from the target
        // list that call changes.
        LoadAutoHuntFishs();
    }

    /// <summary>
    /// 保存在自动瞄鱼界面的Change Fishs按钮(跳转到选择鱼种界面)
    /// </summary>
    void ChangeButtonOnClick()
    {
        // The flag is set after ShowChooseWindow; that call does not read it, but the later OK,
        // reset and refresh paths do.
        ShowChooseWindow();
        _bChangeTargetFlag = true;
    }

    /// <summary>
    /// 保存在自动瞄鱼界面的Cancle Lock Button按钮(跳转到 "退出自动打靶确认窗口" )
    /// </summary>
    void CancelButtonOnClick()
    {
        // The close-confirm layer is a sibling of _choose_huntingObj, so it stays visible after
        // HideAll hides the fishing window.
        HideAll();
        if (!_closeWindowObj.activeSelf)
        {
            _closeWindowObj.SetActive(true);
        }
    }

    void HuntingCloseButtonOnClick()
    {
        HideAll();

        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
    }

    /// <summary>
    /// Slot clicks are ignored while the hunting view shows; otherwise the clicked slot's fish id
    /// is passed to SetTargetFish.
    /// </summary>
    void BoxButtonOnClick()
    {
        if (_huntingObj.activeSelf)
        {
            return;
        }
        GameObject obj = UIButton.current.gameObject;
        // The slot index is read from the button name, which InitChoose_HuntWindow looked up as
        // "Item " followed by its index, and that index selects the fish on the current page.
        int i = int.Parse(obj.name.GetValue("Item "));
        int id = _model.currentPageFishList[i];
        _ctrl.SetTargetFish(id, 0, true);
    }

    /// <summary>
    /// Reloads the saved configuration and redraws the slots so their selection marks match it.
    /// </summary>
    void OverloadingBtnOnClick()
    {
        _ctrl.LoadConfig();
        UpdateChooseWindow();
    }
    #endregion
    #endregion

    #region UI update methods
    #region UI界面更新方法

    /// <summary>
    /// 更新选鱼界面
    /// </summary>
    void UpdateChooseWindow()
    {
        // Slots past the page count are skipped, not hidden; hiding them is done by
        // ResetSelectedOnClick.
        int count = _model.currentPageFishList.Count;
        for (int i = 0; i < _fishPicObjList.Count; i++)
        {
            //只显示鱼的数量对应的item
            if (i >= count)
                continue;

            int id = _model.currentPageFishList[i];
            //用_chooseWindowInited标识位来判断是否第一次执行本业务
            if (_chooseWindowInited)
            {
                //设置鱼的价格
                float price = ViewMgr.GetView<HelpView>().fishCost[id] * _roomModel.betX;
                _fishPicObjList[i].transform.FindChild("BackBox/Fish_money").GetComponent<UILabel>().text = Utils.FormatMoneyWithOutMoneyChar(price.ToString());
                //设置鱼图
                _fishPicObjList[i].transform.FindChild("BackBox/Fish").GetComponent<UITexture>().mainTexture = _fishModel.FetchFishPic(id);
                //设置鱼名称
                _fishPicObjList[i].transform.FindChild("FishNameText").GetComponent<UILabel>().text = _fishModel.FetchFish(id).name;
            }

            _fishPicObjList[i].transform.FindChild("BackBox/CountOfFish").gameObject.SetActive(false);
            GameObject selectObj = _fishPicObjList[i].transform.FindChild("BackBox/SelectedIcon").gameObject;

            AutoFishingTarget af = _ctrl.GetTargetFish(id);
            // The selection mark depends on the mode: when not running it follows the controller's
            // target list; when running it also takes the temporary picks into account.
            if (_ctrl.Running())
            {
                // After a reset only the new temporary picks count, so existing targets show as
                // not selected.
                if (_bResetChoose)
                {
                    if (_model._tempNewAddFishId.IndexOf(id) != -1)
                    {
                        selectObj.SetActive(true);
                    }
                    else
                    {
                        selectObj.SetActive(false);
                    }
                }
                else
                {
                    // Without a reset, the temporary list flips an existing target: a slot is
                    // marked when it is either a current target or a new pick, but not both; a
                    // target with id 4 that is also in the temp list shows as not selected.
                    if ((_model._tempNewAddFishId.IndexOf(id) == -1) && (af != null))
                    {
                        selectObj.SetActive(true);
                    }
                    else if ((_model._tempNewAddFishId.IndexOf(id) != -1) && (af != null))
                    {
                        selectObj.SetActive(false);
                    }
                    else if ((_model._tempNewAddFishId.IndexOf(id) != -1) && (af == null))
                    {
                        selectObj.SetActive(true);
                    }
                    else
                    {
                        selectObj.SetActive(false);
                    }
                }
            }
            else
            {
                if (af != null)
                {
                    selectObj.SetActive(true);
                }
                else
                {
                    selectObj.SetActive(false);
                }
            }
        }
        // Cleared after the first pass, so later refreshes only update the selection and count
        // marks.
        _chooseWindowInited = false;
    }

    /// <summary>
    /// Only the sub-window that is active gets refreshed; if neither is active nothing happens.
    /// </summary>
    void UpdateTarget()
    {
        if (_chooseTargetObj.activeSelf)
        {
            UpdateChooseTargetButton();
        }
        else if (_huntingObj.activeSelf)
        {
            UpdateHuntingTarget(_choose_huntingObj, "Items/UIGrid", true);
        }
    }

    /// <summary>
    /// 更新捕鱼界面
    /// </summary>
    /// <param name="parentObj"></param>
    void UpdateHuntingTarget(GameObject parentObj, string baseObjName, bool hasNum)
    {
        // hasNum picks the "in progress" title with a 194-pixel width; false picks the plain title
        // at 154 pixels, both 38 pixels high.
        int type = hasNum ? 1 : 0;
        titleSprite.spriteName = titleSpriteName[type];
        if (type == 1)
        {
            titleSprite.width = 194;
            titleSprite.height = 38;
        }
        else
        {
            titleSprite.width = 154;
            titleSprite.height = 38;
        }
        // Row i is paired with the i-th entry of the player's target list; LoadAutoHuntFishs built
        // the rows from that list after sorting it in place, so the two orders match as long as
        // the list has not been reordered since.
        for (int i = 0; i < _autoFishingList.Count; i++)
        {
            int _id = _model.GetAutoFishingInfo(_playerModel.UserId).targetFishList[i].id;
            UILabel num = _autoFishingList[i].transform.FindChild("CountOfFish/Num").GetComponent<UILabel>();
            AutoFishingTarget af = _ctrl.GetTargetFish(_id);
            // A target the controller no longer holds shows "x0" instead of a stale count.
            if (af != null)
            {
                num.text = string.Format("{0}{1}","x" ,af.dieCount.ToString());
            }
            else
            {
                num.text = string.Format("{0}{1}","x", "0");
            }
        }
    }

    void UpdateChooseTargetButton()
    {
        // The start button is enabled only when confirming would change something: isSimilar is
        // true only while running, with a non-empty temp list holding the same number of ids as
        // the target list and containing every target id.
        AutoFishingInfo info = _model.GetAutoFishingInfo(_playerModel.UserId);

        #region 判断新选择的鱼种和之前选择的鱼种是否完全一样
        bool isSimilar = true;
        if (_ctrl.Running())
        {
            // An empty temp list marks the picks as different even when the target list is also
            // empty, because the equal-count loop below then never runs.
            if (_model._tempNewAddFishId.Count == 0)
            {
                isSimilar = false;
            }

            if (_model._tempNewAddFishId.Count == info.targetFishList.Count)
            {
                for (int i = 0; i < info.targetFishList.Count; i++)
                {
                    int _id = info.targetFishList[i].id;
                    if (_model._tempNewAddFishId.IndexOf(_id) == -1)
                    {
                        isSimilar = false;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            else
            {
                isSimilar = false;
            }
        }
        else
        {
            isSimilar = false;
        }
        #endregion

        // Example while running: targets {2,4} and temp {4,2} give isSimilar true, so with a
        // non-empty target list the button falls through to the disabled branch.
        if ((info.targetFishList.Count > 0) && (!isSimilar))
        {
            _chooseTargetBtn.state = UIButtonColor.State.Normal;
            _chooseTargetBtn.isEnabled = true;
            _chooseTargetBtn.transform.FindChild("name").GetComponent<UILabel>().text =
                    string.Format("[{0}]开始捕鱼[-]", "834E10FF");
        }
        else if (info.targetFishList.Count == 0 && _model._tempNewAddFishId.Count != 0)
        {
            _chooseTargetBtn.state = UIButtonColor.State.Normal;
            _chooseTargetBtn.isEnabled = true;
            _chooseTargetBtn.transform.FindChild("name").GetComponent<UILabel>().text =
                    string.Format("[{0}]开始捕鱼[-]", "834E10FF");
        }
        else
        {
            // Reached when there are no targets and no temporary picks, or when the picks match
            // the running targets; both branches share one label text and differ only in its
            // colour tag.
            _chooseTargetBtn.state = UIButtonColor.State.Disabled;
            _chooseTargetBtn.isEnabled = false;
            _chooseTargetBtn.transform.FindChild("name").GetComponent<UILabel>().text =
                    string.Format("[{0}]开始捕鱼[-]", "4C4C4CFF");
        }
    }

    /// <summary>
    /// 自动捕鱼切换鱼种确认弹出窗口
    /// </summary>
    void OpenConfirmFishs()
    {
        // Items are built before the popup is activated, so it never shows stale rows.
        UpdateConfirmFishItems();
        _confirmFishsObj.gameObject.SetActive(true);
    }

    /// <summary>
    /// 确认切换鱼的窗口的右上角X按钮响应事件
    /// </summary>
    void CloseConfirmFishs()
    {
        _confirmFishsObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// 确认切换鱼的窗口的取消按钮响应事件
    /// </summary>
    void ConfirmCancleBtnClick()
    {
        // Cancelling the popup also discards the picks, so the player starts the selection over.
        ResetSelectedOnClick();
        _confirmFishsObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// 确认切换鱼的窗口的ok按钮响应事件
    /// </summary>
    void ConfirmFishsOkClick()
    {
        // Same commit path as ChooseQuitOnClick, except that a pending reset does not drop the
        // lock first.
        HideAll();
        if (_ctrl.Running())
        {
            _ctrl.AddTempToTargetFish();
        }
        _ctrl.StartAutoHuntingMode();
        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        _confirmFishsObj.gameObject.SetActive(false);
        LoadAutoHuntFishs();
    }

    /// <summary>
    /// 自动捕鱼切换鱼种确认弹出窗口中的items,显示你选中的所有的鱼
    /// </summary>
    void UpdateConfirmFishItems()
    {
        // The list starts from the current targets; while running, each temp id toggles
        // membership, so targets {3,5} with temp {5,7} show {3,7}.
        allSelectList.Clear();

        AutoFishingInfo info = _model.GetAutoFishingInfo(_playerModel.UserId);
        for (int i = 0; i < info.targetFishList.Count; i++)
        {
            allSelectList.Add(info.targetFishList[i].id);
        }
        if (_ctrl.Running())
        {
            for (int i = 0; i < _model._tempNewAddFishId.Count; i++)
            {
                if (allSelectList.Contains(_model._tempNewAddFishId[i]))
                {
                    allSelectList.Remove(_model._tempNewAddFishId[i]);
                }
                else
                {
                    allSelectList.Add(_model._tempNewAddFishId[i]);
                }
            }
        }
        // Extra pooled items beyond the needed count are destroyed right away and removed from the
        // list, so list indexes still match positions.
        int count = allSelectList.Count;
        //减少
        if (_SelectObjList.Count > count)
        {
            for (int i = count; i < _SelectObjList.Count; i++)
            {
                GameObject.DestroyImmediate(_SelectObjList[i]);
            }
            _SelectObjList.RemoveRange(count, _SelectObjList.Count - count);
        }
        for (int i = 0; i < count; i++)
        {
            GameObject obj;
            // Existing items are reused; a destroyed entry (now null) is replaced by a fresh clone
            // at the same index.
            if (i < _SelectObjList.Count && _SelectObjList[i] != null)
            {
                obj = _SelectObjList[i].gameObject;
            }
            else
            {
                obj = GameObject.Instantiate(_confirmItemTemple, Vector3.zero, Quaternion.identity) as GameObject;
                obj.name = "confirmFishItem" + i;
                obj.transform.parent = _confirmGrid.transform;
                obj.transform.localScale = Vector3.one;
                obj.gameObject.SetActive(true);
                if (i < _SelectObjList.Count)
                {
                    _SelectObjList[i] = obj;
                }
                else
                {
                    _SelectObjList.Add(obj);
                }
            }
            // Items sit in two columns at x -150 and 152, stepping down 90 per row from y 36; item
            // 3 goes to (152, -54).
            obj.transform.localPosition = new Vector3((i % 2 == 0 ? -150 : 152), -90 * (i / 2) + 36, 0);

            obj.transform.FindChild("UISprite-Fish").GetComponent<UITexture>().mainTexture = _fishModel.FetchFishPic(allSelectList[i]);
            obj.transform.FindChild("FishName").GetComponent<UILabel>().text = _fishModel.FetchFish(allSelectList[i]).name;
            // The price uses the same cost times betX rule as the choose grid.
            float price = ViewMgr.GetView<HelpView>().fishCost[allSelectList[i]] * _roomModel.betX;
            obj.transform.FindChild("FishMoney").GetComponent<UILabel>().text = Utils.FormatMoneyWithOutMoneyChar(price.ToString());
        }
    }

    /// <summary>
    /// 加载自动瞄鱼界面
    /// </summary>
    void LoadAutoHuntFishs()
    {
        // Rebuilds the hunting rows from the player's targets, most expensive fish first, reusing
        // pooled rows the same way as UpdateConfirmFishItems.
        AutoFishingInfo info = _model.GetAutoFishingInfo(_playerModel.UserId);

        // The sort works in place on the model's own target list, so the list order stays changed
        // after this call.
        List<AutoFishingTarget> af = SortAutoFishingTargets(info.targetFishList);

        int count = af.Count;
        //减少
        if (_autoFishingList.Count > count)
        {
            for (int i = count; i < _autoFishingList.Count; i++)
            {
                GameObject.DestroyImmediate(_autoFishingList[i]);
            }
            _autoFishingList.RemoveRange(count, _autoFishingList.Count - count);
        }
        for (int i = 0; i < count; i++)
        {
            GameObject obj;
            if (i < _autoFishingList.Count && _autoFishingList[i] != null)
            {
                obj = _autoFishingList[i].gameObject;
            }
            else
            {
                obj = GameObject.Instantiate(_autoFishingItemTemple, Vector3.zero, Quaternion.identity) as GameObject;
                obj.name = "AutoFishingItem" + i;
                obj.transform.parent = _autoFishingGrid.transform;
                obj.transform.localScale = Vector3.one;
                obj.gameObject.SetActive(true);
                if (i < _autoFishingList.Count)
                {
                    _autoFishingList[i] = obj;
                }
                else
                {
                    _autoFishingList.Add(obj);
                }
            }
            // Rows are laid out in three columns at x -356, 0 and 356, stepping down 120 per row
            // from y 150; row 4 goes to (0, 30).
            obj.transform.localPosition = new Vector3((i % 3) * 356 - 356, -120 * (i / 3) + 150, 0);

            obj.transform.FindChild("Fish").GetComponent<UITexture>().mainTexture = _fishModel.FetchFishPic(af[i].id);
            obj.transform.FindChild("FishNameText").GetComponent<UILabel>().text = _fishModel.FetchFish(af[i].id).name;
            obj.transform.FindChild("CountOfFish/Num").GetComponent<UILabel>().text = "x" + af[i].dieCount.ToString();
        }
    }

    /// <summary>
    /// Sorts by fish cost, highest first, using FishModel costs looked up by id; a null or empty
    /// input gives back a new empty list rather than the input.
    /// </summary>
    List<AutoFishingTarget> SortAutoFishingTargets(List<AutoFishingTarget> list)
    {
        List<AutoFishingTarget> tempList = new List<AutoFishingTarget>();
        AutoFishingTarget af = null;
        if (list != null && list.Count >= 1)
        {
            af = list[0];
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = i; j < list.Count; j++)
                {
                    // After each inner pass list[i] holds the most costly entry of list[i..end];
                    // with <= an equal-cost entry is also swapped in, so entries of the same cost
                    // can change their relative order.
                    if (_fishModel.FetchFish(list[i].id).cost <= _fishModel.FetchFish(list[j].id).cost)
                    {
                        af = list[i];
                        list[i] = list[j];
                        list[j] = af;
                    }
                }
            }
            // The same list object comes back, now reordered.
            return list;
        }
        else
        {
            return tempList;
        }
    }
    #endregion
    #endregion
}
