/*
 * Drives the per-seat cannon display of the multiplayer hunting window. On entering the scene it
 * caches the four battery and win-column UI nodes, loads the cannon and bullet prefabs, and then
 * reacts to events posted through EventManager. Player entry and exit events build or tear down
 * one cannon clone per seat in _cannonDict. Bullet events rotate the shooter's cannon, play a shot
 * sound and take a bullet from BulletPool, and lever changes recompute the per-seat bulletTrueCost
 * in CannonModel and swap the barrel sprites. Much of the setup runs in coroutines on
 * Utils.GetMain() that poll until the model or prefab is ready, with _giveUp and _removingCannon
 * gating those waits, so a seat can finish appearing frames after the event that asked for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

//炮台试图
public class CannonView : ViewBase
{

    /// <summary>
    /// Number of bullet prefabs SafeInitBullet loads, myZidan01 through myZidan05.
    /// </summary>
    private const int _bulletType = 5;
    /// <summary>
    /// Seat count; every per-seat array below and the loop in InitCannon are sized by it, so seat
    /// numbers run 0 to 3 and UI node names run Battery1 to Battery4.
    /// </summary>
    private const int CANONCOUNT = 4;
    /// <summary>
    /// Used only as the value passed to Utils.GetSubString together with a player's name in
    /// SetCannonInfo.
    /// </summary>
    private const int NUMOFBULLET = 10;
    private const int POOLSIZE = 50;

    private CannonCtrl _ctrl;
    private TimerCtrl _timerCtrl;
    private AutoFishingCtrl _autoFishingCtrl;

    private CannonModel _model;
    public RoomModel _roomModel;
    private PlayerModel _playerModel;
    private CompetitorModel _competitorModel;
    private AutoFishingModel _autoFishingModel;
    private List<GameObject> _bullets;
    private List<GameObject> _myBullets;

    /// <summary>
    /// Maps seat number to that seat's live cannon clone. It is created in SafeInitCannon, filled
    /// by SetCannonInfo and emptied by EmptyCannonInfo; code that indexes it directly, such as
    /// SetMaxSpeedEffect, needs the seat to be present.
    /// </summary>
    private Dictionary<int, GameObject> _cannonDict;
    /// <summary>
    /// The NewCannon prefab, deactivated after loading so every clone starts inactive;
    /// SafeSetCannonInfo waits until this is non-null.
    /// </summary>
    private GameObject _goCannonBundle;

    private ActiveFishCtrl _activeFishCtrl;

    /// <summary>
    /// Battery UI roots indexed by seat, cached in InitCannon and shown only while a player
    /// occupies the seat.
    /// </summary>
    GameObject[] _objBattery = new GameObject[CANONCOUNT];
    GameObject[] _objWinColumn = new GameObject[CANONCOUNT];
    /// <summary>
    /// Fire-animation component of each seat's cannon, set in SetCannonInfo and cleared in
    /// EmptyCannonInfo; ShowBullet calls Fire only when the slot is non-null.
    /// </summary>
    Cannon_Fire_U3D[] _u3dFire = new Cannon_Fire_U3D[CANONCOUNT];

    /// <summary>
    /// Makes the first SetBombSpriteState call after LevelInit only record the bomb count instead
    /// of posting a throw event.
    /// </summary>
    bool isFirstTime = true;
    /// <summary>
    /// Raised while EmptyCannonInfo tears a seat down; SafeSetCannonInfo waits until it drops
    /// before building a cannon.
    /// </summary>
    private bool _removingCannon = false;

    private GameObject _btnActionBtns;
    private TweenPosition _btnBackTweenPos;
    private TweenPosition _btnSettingTweenPos;
    private TweenPosition _btnHelpTweenPos;
    private TweenPosition _btnShareTweenPos;
    private GameObject _btnWeaponsBtns;
    private GameObject _btnAutoFish;
    private UISprite _btnAutoFishBg;
    private GameObject _loading;
    private UIButton AutofishBtn;
    private UIButton BtnAddLever;
    private UIButton BtnMinusLever;
    private GameObject myChangeCannonTip;
    private UILabel changeTipLable;
    private UIButton _amlsMoneyBtn;

    /// <summary>
    /// Three shot clips chosen by bullet lever in ShowBullet.
    /// </summary>
    private AudioClip[] _soundShoot;
    private AudioClip _soundChangePropLev;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void PostInit()
    {
        // Resolves the controllers and models this view uses for its whole lifetime.
        _ctrl = GetControl<CannonCtrl>();
        _timerCtrl = GetControl<TimerCtrl>();
        _autoFishingCtrl = GetControl<AutoFishingCtrl>();

        _model = GetModel<CannonModel>();
        _roomModel = GetModel<RoomModel>();
        _playerModel = GetModel<PlayerModel>();
        _competitorModel = GetModel<CompetitorModel>();
        _autoFishingModel = GetModel<AutoFishingModel>();

        _activeFishCtrl = GetControl<ActiveFishCtrl>();

        SetSceneLevel(2);

        // Registers this view for the events handled in SafeProcessEvent.
        EventManager.RegisterEvent(Evt.SHOW_BULLET, this);
        EventManager.RegisterEvent(Evt.SHOW_MY_BULLET, this);
        EventManager.RegisterEvent(Evt.COMPETITOR_ENTER, this);
        EventManager.RegisterEvent(Evt.COMPETITOR_QUIT, this);
        EventManager.RegisterEvent(Evt.DATA_UPDATE_INFO_MONEY, this);
        EventManager.RegisterEvent(Evt.AUTOHUNTING_TOGGLE, this);
        EventManager.RegisterEvent(Evt.GENERATE_BULLET, this);
        EventManager.RegisterEvent(Evt.CHANGE_SEAT_BACK, this);
        EventManager.RegisterEvent(Evt.ENTER_FISH_SCENE, this);
        EventManager.RegisterEvent(Evt.COMPETITOR_CHANGESEAT_ENTER, this);
        EventManager.RegisterEvent(Evt.AUTOHUNTING_TOGGLELOCKSHOOT, this);
        EventManager.RegisterEvent(Evt.CMD_START_EXPLOREBOMB, this);
        EventManager.RegisterEvent(Evt.CMD_START_MAXFIRESHOOT, this);
        EventManager.RegisterEvent(Evt.UPDATE_OTHERS_LEVER, this);
        EventManager.RegisterEvent(Evt.CMD_HIDE_MY_CANNON_ARROW, this);
        EventManager.RegisterEvent(Evt.CAD_AUTO_REDUCE_CANNON_LEVEL, this);
        EventManager.RegisterEvent(Evt.BULLET_UPDATE_CANON, this);
    }

    /// <summary>
    /// 进入场景
    /// </summary>
    protected override void LevelInit()
    {
        // Resets per-visit state: bomb count tracking, the flag that lets SafeSetCannonInfo keep
        // waiting, the max-speed flag and the countdown flag.
        _currentBomb = 0;
        isFirstTime = true;
        _giveUp = false;
        isJushu = false;
        _model.bShowFishDetail = false;

        isAutoReduceCannon = false;
        // Both calls start coroutines, so the prefab, _cannonDict and the bullet pool may not be
        // ready when LevelInit returns; events arriving meanwhile rely on the waits in
        // SafeSetCannonInfo and UpdateCannonCostDisplay.
        InitCannon();
        InitBullet();

        RemoveOtherBullet();
        _playerModel.IsFirstFire = true;
    }

    protected override void LevelQuit()
    {
        // Cleanup runs only when the level being left is build index 2, the same scene the event
        // handler accepts.
        if (LevelInitDone)
        {
            // Makes any SafeSetCannonInfo still waiting for cannon data exit instead of building a
            // cannon for a level that is gone.
            _giveUp = true;
            GetControl<CompetitorCtrl>().Clear();
            
            BulletPool.GetInstance().CleanBulletPool();
        }
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        // Every event is dropped unless the active scene has build index 2.
        if (SceneManager.GetActiveScene().buildIndex != 2)
        {
            return;
        }

        switch (evt)
        {
            case Evt.COMPETITOR_ENTER:
                {
                    // Param is the entering user's id. For the local player it shows the own
                    // battery and posts AUTOHUNTING_TOGGLE so the auto indicator matches the
                    // current mode; ShowOther posts that event itself for other players.
                    int userId = (int)param;
                    if (_playerModel.UserId == userId)
                    {
                        ShowSelf();
                        EventManager.PostEvent(Evt.AUTOHUNTING_TOGGLE, _playerModel.UserId);
                    }
                    else
                    {
                        ShowOther(userId);
                    }
                }
                break;
            case Evt.COMPETITOR_QUIT:
                {
                    // Param must be a Competitor; RemoveOther reads its userId and seatId.
                    Competitor competitor = param as Competitor;
                    RemoveOther(competitor);
                }
                break;

            case Evt.GENERATE_BULLET:
                {
                    _ctrl.GenerateBullet(param as Hashtable);
                }
                break;

            // Both bullet events share ShowBullet; the flag only decides whether the lever used
            // for the sound and pool type is the local player's or the shooter's.
            case Evt.SHOW_BULLET:
                {
                    Bullet bulletInfo = param as Bullet;
                    if (null == bulletInfo)
                    {
                        Debug.LogError("no param for evt: GENERATE_BULLET");
                    }
                    else
                    {
                        ShowBullet(bulletInfo, false);
                    }
                }
                break;

            case Evt.SHOW_MY_BULLET:
                {
                    Bullet bulletInfo = param as Bullet;
                    if (null == bulletInfo)
                    {
                        Debug.LogError("no param for evt: GENERATE_BULLET");
                    }
                    else
                    {
                        ShowBullet(bulletInfo, true);
                    }
                }
                break;
            case Evt.DATA_UPDATE_INFO_MONEY:
                {
                    UpdateMoney((int)param);
                }
                break;
            case Evt.AUTOHUNTING_TOGGLE:
                {
                    ToggleAutoIndicator((int)param);
                }
                break;
            case Evt.AUTOHUNTING_TOGGLELOCKSHOOT:
                {
                    bool bStart = (bool)param;
                    // Finds the local player's lock radial by path; the battery name is SeatId +
                    // 1, e.g. seat 0 uses Battery1.
                    GameObject goRoot = GameObject.Find("UI Root/Panel-UI/Window-MultiHunting/Battery/Battery" + (_playerModel.SeatId + 1).ToString() + "/BatteryPanel/Canon_LockRadia");
                    goRoot.SetActive((bool)param);

                    // parent.parent climbs from Canon_LockRadia through BatteryPanel to the
                    // battery node, whose AutoFishLog shows the lock sprite while lock shooting
                    // runs and is hidden when it stops.
                    GameObject goLog = goRoot.transform.parent.parent.FindChild("AutoFishLog").gameObject;
                    if (null != goLog)
                    {
                        if (bStart)
                        {
                            goLog.SetActive(true);
                            goLog.GetComponent<UISprite>().spriteName = "lock";
                        }
                        else
                        {
                            goLog.SetActive(false);
                        }
                    }
                    break;
                }
            case Evt.CMD_START_MAXFIRESHOOT:
                {
                    // Stores the max-speed state so cannons built later by SetCannonInfo get the
                    // same effect, then applies it to the local cannon, which must already be in
                    // _cannonDict.
                    isJushu = (bool)param;
                    SetMaxSpeedEffect(isJushu, _ctrl.GetSelfSeatNo());
                    break;
                }

            case Evt.UPDATE_OTHERS_LEVER:
                {
                    LeverInfo leverInfo = (LeverInfo)param;
                    // Runs as a coroutine because the seat's cannon may not exist yet;
                    // UpdateCannonCostDisplay waits for it.
                    int seatNo = _ctrl.GetSeatNo(leverInfo.UserId);
                    Utils.GetMain().StartCoroutine(UpdateCannonCostDisplay(seatNo, leverInfo.Lever));
                }
                break;
            case Evt.CMD_HIDE_MY_CANNON_ARROW:
                {
                    HideMyCannonArrow();
                }
                break;
            case Evt.CAD_AUTO_REDUCE_CANNON_LEVEL:
                {
                    // Starts the countdown that Update decrements each frame. The tip and its
                    // label are cached by SetCannonInfo for the local seat, so the own battery
                    // must already be set up.
                    _autoReduceTime = Config.autoReduceCannonCdTime;
                    changeTipLable.text = Config.autoReduceCannonCdTime.ToString();
                    isAutoReduceCannon = true;
                    myChangeCannonTip.gameObject.SetActive(true);
                }
                break;
            case Evt.BULLET_UPDATE_CANON:
                {
                    // Rotates the sender's cannon to the angle in the message without spawning a
                    // bullet.
                    BulletAngleInfo bulletInfo = (BulletAngleInfo)param;
                    ConvertData(bulletInfo);
                }
                break;    

        }
    }

    public override void Update()
    {
        // Nothing runs until LevelInit has finished.
        if (!LevelInitDone)
        {
            return;
        }

        if (isAutoReduceCannon)
        {
            // Counts down by frame time in seconds. The label shows the truncated whole number,
            // e.g. 4.7 left displays 4, and the tip hides once the value reaches 0 or below.
            _autoReduceTime -= Time.deltaTime;
            changeTipLable.text = ((int)_autoReduceTime).ToString();
            if (_autoReduceTime <= 0)
            {
                HideAutoReduceCannonTip();
            }
        }
    }

    private void HideAutoReduceCannonTip()
    {
        // Clears the timer, the tip and the flag together so Update stops counting.
        _autoReduceTime = 0;
        myChangeCannonTip.gameObject.SetActive(false);
        isAutoReduceCannon = false;
    }

    /// <summary>
    /// initialize cannon
    /// </summary>
    private void InitCannon()
    {
        // The coroutine runs until its first wait and resumes in later frames, while the UI
        // caching below completes within this call.
        Utils.GetMain().StartCoroutine(SafeInitCannon());

        // Every battery, win-column and button node is found under this window by fixed child
        // paths; a renamed node makes FindChild return null and the following .gameObject throw.
        Transform autoFishTransform = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting").transform;
        _btnAutoFish = autoFishTransform.FindChild("Buttons/BtnAutoFish").gameObject;
        _btnAutoFishBg = _btnAutoFish.transform.FindChild("background").GetComponent<UISprite>();
        _btnAutoFishBg.gameObject.SetActive(false);

        AutofishBtn = _btnAutoFish.GetComponent<UIButton>();
        _btnActionBtns = autoFishTransform.FindChild("Buttons/BtnAction").gameObject;
        _btnWeaponsBtns = autoFishTransform.FindChild("Buttons/BtnsWeapon").gameObject;

        UIButton betOn = autoFishTransform.transform.FindChild("Buttons/BtnOnOff").GetComponent<UIButton>();
        // The on/off button slides the action buttons in and out through
        // BtnShowActionalBtnsOnClick.
        EventDelegate.Add(betOn.onClick, BtnShowActionalBtnsOnClick);

        string strPath;
        // For each seat: cache and hide the battery and its arrow, cache the win column, and place
        // it at its fixed position, shown.
        for (int i = 0; i < CANONCOUNT; i++)
        {
            strPath = "Battery" + (i + 1).ToString();
            GameObject goBattery = autoFishTransform.FindChild("Battery").transform.FindChild(strPath).gameObject;
            _objBattery[i] = goBattery;
            _objBattery[i].SetActive(false);
            goBattery.transform.FindChild("Arrow").gameObject.SetActive(false);

            strPath = "WinColumn" + (i + 1).ToString();
            GameObject goWinColumn = autoFishTransform.FindChild("WinColumn").transform.FindChild(strPath).gameObject;
            _objWinColumn[i] = goWinColumn;

            ResetColumnPos(i, true);
        }

        // Seat-change tracking and the cash totals start fresh on every level entry.
        _playerModel.ChangingSeatId = _playerModel.SeatId;
        _playerModel.bChangedSeat = false;

        _playerModel.CashCost = 0;
        _playerModel.CashEarn = 0;
        _soundChangePropLev = Resources.Load<AudioClip>(Word.SCENECLIPS_CHANGEPROP_LEVEL);

        // Index 0 is used for levers below 3, index 1 for 3 to 5 and index 2 above 5 (see
        // ShowBullet).
        _soundShoot = new AudioClip[3];
        _soundShoot[0] = Resources.Load<AudioClip>(Word.SCENECLIPS_SHOOT1);
        _soundShoot[1] = Resources.Load<AudioClip>(Word.SCENECLIPS_SHOOT2);
        _soundShoot[2] = Resources.Load<AudioClip>(Word.SCENECLIPS_SHOOT5);

        // In this state the first BtnOnOff click plays the action-button tweens forward.
        bShowActionBtnsOn = true;

    }

    private IEnumerator SafeInitCannon()
    {
        // Waits frame by frame until the model has a name for the room's betX. Because
        // SafeSetCannonInfo waits for _goCannonBundle, which is set after the dictionary, seat
        // setup never sees a null _cannonDict.
        while (null == _model.GetNameByBetX(_roomModel.betX)) 
        {
            yield return null;
        }
        _cannonDict = new Dictionary<int, GameObject>();

        // The loaded prefab is deactivated, so clones made by Instantiate start inactive.
        _goCannonBundle = Resources.Load("Prefabs/Props/NewCannon") as GameObject;
        _goCannonBundle.SetActive(false);
        
        // Resets lever slot 0 to index 0, the same call the lever buttons make with the new index,
        // then wires the local lever buttons.
        _model.UpdateCannonLeverN(0, 0);
        CannonRatioList();
    }

    /// <summary>
    /// 初始化子弹Item
    /// </summary>
    private void InitBullet()
    {
        Utils.GetMain().StartCoroutine(SafeInitBullet());
    }

    private IEnumerator SafeInitBullet()
    {
        // Builds the list in type order, so position 0 holds myZidan01; BulletPool receives the
        // list together with the BulletPool scene object.
        _myBullets = new List<GameObject>();

        for (int i = 1; i <= _bulletType; i++)
        {
            GameObject prefab;

            #region by resource

            // The d2 format pads the number to two digits, e.g. 3 becomes myZidan03.
            string strBulletName = "myZidan" + i.ToString("d2");
            prefab = Resources.Load("Prefabs/Bullet/" + strBulletName) as GameObject;

            #endregion

            prefab.SetActive(false);
            _myBullets.Add(prefab);
        }

        _bulletPanel = GameObject.Find("BulletPool");
        BulletPool.GetInstance().InitBulletPool(_myBullets, _bulletPanel);

        // All work runs in the first step; the coroutine ends without waiting a frame.
        yield break;
    }

    private void ShowSelf()
    {
        // In training rooms (EnumRoomType.TRAIN) the shown money is TryMoney instead of Money.
        int seatId = _ctrl.GetSelfSeatNo();

        Utils.GetMain().StartCoroutine(
            SafeSetCannonInfo(seatId, PlayerModel.NickName,
                _roomModel.roomType == (int)EnumRoomType.TRAIN
                    ? _playerModel.TryMoney
                    : _playerModel.Money, true, _playerModel.UserIconURL, false));


    }

    private void ShowOther(int userId)
    {
        // The competitor must already be in CompetitorModel; otherwise the seat stays empty and an
        // error is logged.
        Competitor competitor = _competitorModel.GetCompetitor(userId);
        if (null == competitor)
        {
            Debug.Log("ShowOther UserID=" + userId);
            Debug.LogError("competitor is null");
            return;
        }

        int seatId = -1;
        bool self = false;
        // The local player's seat comes from PlayerModel; any other player gets its own
        // AUTOHUNTING_TOGGLE so its indicator is evaluated.
        if (competitor.userId == _playerModel.UserId)
        {
            seatId = _playerModel.SeatId;
            self = true;
        }
        else
        {
            seatId = competitor.seatId;
            EventManager.PostEvent(Evt.AUTOHUNTING_TOGGLE, userId);
        }
        Utils.GetMain().StartCoroutine(SafeSetCannonInfo(seatId, competitor.name, competitor.money, self,
            competitor.userIconURL, competitor.bIsRobot));


    }//void

    private IEnumerator SafeSetCannonInfo(int seatNo, string name, double money, bool self, string iconURL, bool bRobot = false)
    {
        // Polls each frame until a cannon for the room's betX exists with a nonzero bulletCost and
        // the prefab is loaded, exiting if LevelQuit set _giveUp; then it waits out any cannon
        // removal before building the seat.
        Cannon cannonInfo = _model.GetCannon(_roomModel.betX);

        while (null == cannonInfo
                || null == _goCannonBundle
                || cannonInfo.bulletCost == 0)
        {
            if (_giveUp)
            {
                yield break;
            }
            yield return null;
            cannonInfo = _model.GetCannon(_roomModel.betX);
        }

        while (_removingCannon)
        {
            yield return null;
        }
        SetCannonInfo(seatNo, name, money, self, iconURL, bRobot);
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    /// <param name="iIndex"></param>
    /// <param name="bReset"></param>
    private void ResetColumnPos(int iIndex, bool bReset)
    {
        // Places the seat's win column at its fixed coordinates, e.g. seat 1 goes to (440, -214),
        // then shows it or hides it together with its children.
        int iX = 0; 
        int iY = 0;
        iX = _bWinColumnPos0[iIndex, 0];
        iY = _bWinColumnPos0[iIndex, 1];
        _objWinColumn[iIndex].transform.localPosition = new Vector3(iX, iY);

        if (bReset)
        {
            _objWinColumn[iIndex].SetActive(true);
        }
        else
        { _objWinColumn[iIndex].SetActiveRecursively(false); }
    }

    /// <summary>
    /// Local win-column positions, row i for seat i: seats 0 and 1 at y -214, seats 2 and 3 at y
    /// 332, seats 0 and 3 at x -512, seats 1 and 2 at x 440.
    /// </summary>
    private int[,] _bWinColumnPos0 =
    {
        {-512, -214},
        {440, -214},
        {440, 332},
        {-512, 332}
    };

    private void SetCannonInfo(int seatNo, string name, double money, bool self, string iconURL, bool bIsRobot = false)
    {
        // Shows the battery and rewires the local lever buttons each time any seat is set up.
        GameObject goCol = _objBattery[seatNo];
        goCol.SetActive(true);
        CannonRatioList();

        // Overwritten by every call, local or other, so both fields refer to the battery set up
        // most recently; SetBombSpriteState reads them.
        _bombEneryBar = goCol.transform.FindChild("BatteryPanel/Cannon_prob").GetComponent<UISprite>();
        _bombStartPos = goCol.transform.FindChild("BombStartAccor").gameObject;

        UILabel goName = goCol.transform.FindChild("Player/Name").GetComponent<UILabel>();
        UILabel goMoney = goCol.transform.FindChild("Player/money").GetComponent<UILabel>();
        UITexture texHead = goCol.transform.FindChild("Player/headIcon").GetComponent<UITexture>();
        // The name is wrapped in an NGUI colour tag and passed through Utils.GetSubString with
        // NUMOFBULLET and "..."; the money goes through Utils.NoRoundEx with 0.
        AsyncImageDownload.GetInstance().SetAsyncImage(iconURL, texHead);
        goName.text = string.Format("[{0}]{1}[-]", "FFFFFF", Utils.GetSubString(name, NUMOFBULLET, "...", true, false));
        goMoney.text = string.Format("{0}", Utils.NoRoundEx(money, 0));
        // Lever buttons appear only on the local player's battery.
        goCol.transform.FindChild("BatteryPanel/BtnAddLever").gameObject.SetActive(self);
        goCol.transform.FindChild("BatteryPanel/BtnMinusLever").gameObject.SetActive(self);

        // Clears earlier handlers and hides the add-money button on every seat; only the local
        // seat turns it back on below.
        UIButton btnAddMoney = goCol.transform.FindChild("Player/AddMoney").GetComponent<UIButton>();
        btnAddMoney.onClick.Clear();
        btnAddMoney.gameObject.SetActive(false);

        if (self)
        {
            // Only the local battery caches the countdown tip, shows the arrow and takes the
            // auto-fishing handler; clearing onClick first leaves one BtnAutoOnClick registration
            // per setup.
            myChangeCannonTip = goCol.transform.FindChild("ChangeCannonTip").gameObject;
            myChangeCannonTip.gameObject.SetActive(false);
            changeTipLable = myChangeCannonTip.transform.FindChild("time").GetComponent<UILabel>();
            goCol.transform.FindChild("Arrow").gameObject.SetActive(true);

            AutofishBtn.onClick.Clear();
            EventDelegate.Add(AutofishBtn.onClick, BtnAutoOnClick);

            btnAddMoney.gameObject.SetActive(true);
            EventDelegate.Add(btnAddMoney.onClick, AddMoneyButtonOnClick);

            AudioClip clip = Resources.Load<AudioClip>(Word.UICLIPS_ONSEAT_TIP_BET);
            AudioSource.PlayClipAtPoint(clip, Vector3.zero, Config.audio_volume);
        }

        ResetColumnPos(seatNo, true);

        // The clone starts inactive because the prefab was deactivated, so InitInfo receives the
        // node, seat, ownership and robot flag before the object is enabled.
        GameObject goCannon = UnityEngine.Object.Instantiate(_goCannonBundle);

        Cannon_U3D fireCannon = goCannon.GetComponent<Cannon_U3D>();
        fireCannon.InitInfo(goCol.transform.FindChild("CannonNode"), (int)seatNo, self, bIsRobot);
        _u3dFire[(int)seatNo] = goCannon.GetComponent<Cannon_Fire_U3D>();
        goCannon.SetActive(true);

        UILabel goBltCost = goCol.transform.FindChild("Cost/Label").gameObject.GetComponent<UILabel>();
        // Worked cost: with bulletCost 2, lever 5 and betX 10, bulletTrueCost is 10 and the label
        // shows 100.
        int lever = self ? _model.GetBulletLever() : _model.GetOthersBulletLever(_ctrl.GetUserIdBySeatNo(seatNo));
        _model.bulletTrueCost[seatNo] = _model.GetCannon(_roomModel.betX).bulletCost * lever;
        goBltCost.text = string.Format("[{0}]{1}[-]", "F8F5B2", (_model.bulletTrueCost[seatNo] * _roomModel.betX).ToString());

        try
        {
            // The clone is registered first, so the seat counts as occupied even if a later lookup
            // throws; such exceptions are logged with the seat number and not rethrown.
            _cannonDict[(int)seatNo] = goCannon;
            // Sprite suffixes are the lever's index plus one, e.g. index 0 gives gun_top_1, gun_1
            // and FX1; HideAllOtherBrotherNodeGameObject receives the matching FX node.
            int indexLever = _model.GetOtherBulletLeverIdx(lever) + 1;

            UISprite spTop = _cannonDict[(int)seatNo].transform.FindChild("Parts/Up").GetComponent<UISprite>();
            spTop.spriteName = "gun_top_" + indexLever.ToString();
            spTop.MakePixelPerfect();

            UISprite spBottom = spTop.transform.parent.FindChild("Main").GetComponent<UISprite>();
            spBottom.spriteName = "gun_" + indexLever.ToString();
            spBottom.MakePixelPerfect();

            GameObject goCannonFX = _cannonDict[(int)seatNo].transform.FindChild("Effect/FX/NormalFX/FX" + indexLever.ToString()).gameObject;
            Utils.HideAllOtherBrotherNodeGameObject(goCannonFX);
            // Applies the current max-speed state, then ResetAgentRobot updates the robot's cannon
            // and, when this is the robot seat, starts its auto hunting.
            SetMaxSpeedEffect(isJushu, seatNo);

            ResetAgentRobot(seatNo);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            Debug.LogError(seatNo);
        }
    }

    private void RemoveOther(Competitor competitor)
    {
        // Teardown order: robot agent reset while the seat's cannon is still registered, cannon
        // removal, win-column reset and hide, the player's tracked bullets, the lever buttons if
        // it is the local seat, and last the battery.
        int seatId = -1;
        if (competitor.userId == _playerModel.UserId)
        {
            seatId = _ctrl.GetSelfSeatNo();
        }
        else
        {
            seatId = competitor.seatId;
        }
        ResetAgentRobot(seatId);
        EmptyCannonInfo(seatId);

        _objWinColumn[seatId].GetComponent<WinColumn>().ResetAnimistate();
        SetWinCloumnPos(seatId, false);
        ModelMgr.GetModel<CannonModel>().RemoveOtherBullets(competitor.userId);
        if (_playerModel.SeatId == seatId)
        {
            if (null != BtnMinusLever)
            {
                BtnMinusLever.gameObject.SetActive(false);
            }

            if (null != BtnAddLever)
            {
                BtnAddLever.gameObject.SetActive(false);
            }
        }
        _objBattery[seatId].SetActive(false);
    }


    /// <summary>
    /// 把炮台隐藏重置
    /// </summary>
    /// <param name="id"></param>
    private void EmptyCannonInfo(int id)
    {
        // _removingCannon is raised for the duration and cleared on each early return. On the
        // normal path DestoryCannon clears it at once, since a started coroutine runs until its
        // first yield. A negative seat, a missing battery or a seat without a registered cannon
        // returns early.
        try
        {
            _removingCannon = true;
            if (id < 0)
            {
                _removingCannon = false;
                return;
            }

            if (null == _objBattery[id])
            {
                Debug.LogError("EmptyCannonInfo Exception,batteryObj is null");
                _removingCannon = false;
                return;
            }

            // The auto/lock indicator is hidden before the cannon check, so it is cleared even for
            // seats without a cannon.
            GameObject logs = _objBattery[id].transform.FindChild("AutoFishLog").gameObject;
            if (null != logs && logs.activeSelf)
            {
                logs.SetActive(false);
            }

            if (!_cannonDict.ContainsKey(id))
            {
                Debug.Log("_cannonDict is not contain value");
                _removingCannon = false;
                return;
            }

            _cannonDict.Remove(id);
            if (_u3dFire[id] != null)
            {
                _u3dFire[id] = null;
            }
            else
            {
                Debug.Log("_u3dFire is not contain  id value:" + id);
            }

            // The cannon object is found through the battery hierarchy, after its dictionary entry
            // is already gone.
            GameObject cannon = _objBattery[id].transform.FindChild("CannonNode/CannonBase").gameObject;
            if (null != cannon)
            {
                
                Utils.GetMain().StartCoroutine(DestoryCannon(cannon));
            }

        }//try
        catch (NullReferenceException e)
        {
            Debug.LogError("EmptyCannonInfo:" + e.ToString());
        }
    }

    IEnumerator DestoryCannon(GameObject goCannon)
    {
        // Unity destroys objects at the end of the frame, so the cannon is detached and
        // deactivated first to leave the battery hierarchy at once.
        _removingCannon = false;
        if (null == goCannon)
        {
            yield break;
        }

        goCannon.transform.parent = null;
        goCannon.SetActive(false);
        UnityEngine.Object.Destroy(goCannon);

    }



    /// <summary>
    /// convert angle 并替换子弹发射角度
    /// </summary>
    /// <param name="bulletInfo"></param>
    /// <returns></returns>
    private bool ConvertData(Bullet bulletInfo)
    {
        // Resolves the shooter's seat through CompetitorModel, so the shooter, the local player
        // included, must be listed there. It returns false when the competitor or its cannon is
        // missing, and ShowBullet then draws nothing.
        Competitor competitor = _competitorModel.GetCompetitor(bulletInfo.userId);
        if (null == competitor)
        {
            Debug.LogError("competitor is null");
            return false;
        }

        int seatNo = competitor.seatId;

        if (!_cannonDict.ContainsKey(seatNo))
        {
            return false;
        }

        Vector3 vec0 = Vector3.zero;
        Vector3 vec1 = Vector3.zero;

        // Both line points go through Utils.ScreenScale2World; the angle Utils.Angle gives for
        // them with Vector3.up is stored on the bullet and applied to the cannon.
        vec0 = Utils.ScreenScale2World(new Vector2(bulletInfo.line[0][0], bulletInfo.line[0][1]));
        vec1 = Utils.ScreenScale2World(new Vector2(bulletInfo.line[1][0], bulletInfo.line[1][1]));

        bulletInfo.fireAngle = Utils.Angle(vec0, vec1, Vector3.up);
        _cannonDict[seatNo].GetComponent<Cannon_U3D>().RotateByBulletAngle(bulletInfo.fireAngle);

        return true;
    }

    private bool ConvertData(BulletAngleInfo bulletInfo)
    {
        // Same seat lookup as the Bullet overload, but the angle carried by the message is applied
        // as is.
        Competitor competitor = _competitorModel.GetCompetitor(bulletInfo.userId);
        if (null == competitor)
        {
            Debug.LogError("competitor is null");
            return false;
        }

        int seatNo = competitor.seatId;

        if (!_cannonDict.ContainsKey(seatNo))
        {
            return false;
        }

        Vector3 vec0 = Vector3.zero;
        Vector3 vec1 = Vector3.zero;

        _cannonDict[seatNo].GetComponent<Cannon_U3D>().RotateByBulletAngle(bulletInfo.angle);

        return true;
    }

    /// <summary>
    /// 显示子弹
    /// </summary>
    /// <param name="bulletInfo"></param>
    private void ShowBullet(Bullet bulletInfo, bool mine)
    {
        // The angle is computed here from the same points ConvertData uses; vec0 is also the
        // position of the shot sound.
        Vector3 vec0 = Utils.ScreenScale2World(new Vector2(bulletInfo.line[0][0], bulletInfo.line[0][1]));
        Vector3 vec1 = Utils.ScreenScale2World(new Vector2(bulletInfo.line[1][0], bulletInfo.line[1][1]));
        bulletInfo.fireAngle = Utils.Angle(vec0, vec1, Vector3.up);

        if (!ConvertData(bulletInfo))
        {
            return;
        }

        // The fire animation uses the seat from GetOtherSeatNo, while the rotation used the
        // competitor's seatId.
        int seatId = _ctrl.GetOtherSeatNo(bulletInfo.userId);
        if (null != _u3dFire[seatId])
        {
            _u3dFire[seatId].Fire();
        }

        GameObject objBullet = null;
        int typeNo = 0;
        // The lever chooses both the clip and the pool type, e.g. lever 2 plays the first clip,
        // lever 4 the second and lever 8 the third.
        if (mine)
        {
            typeNo = _model.GetBulletLever();
        }
        else
        {
            typeNo = _model.GetOthersBulletLever(bulletInfo.userId);
        }
        AudioClip clip;
        if (typeNo < 3)
        {
            clip = _soundShoot[0];
        }
        else if (typeNo <= 5)
        {
            clip = _soundShoot[1];
        }
        else
        {
            clip = _soundShoot[2];
        }

        AudioSource.PlayClipAtPoint(clip, vec0, Config.audio_volume);
        objBullet = BulletPool.GetInstance().GetBullet(typeNo);
        // The bullet is advanced by the time since it was fired: the timer minus fireTime, divided
        // by 1,000,000,000, so a gap of 500,000,000 passes 0.5. It is then tracked by serialId in
        // CannonModel.
        objBullet.GetComponent<Bullet_U3D>().Init(bulletInfo, (_timerCtrl.GetCurrentTime() - bulletInfo.fireTime) / 1000000000f);
        _model.AddTrackedBullet(bulletInfo.serialId, objBullet.GetComponent<Bullet_U3D>());
    }

    /// <summary>
    /// 刷新玩家金币
    /// </summary>
    private void UpdateMoney(int userId)
    {
        double money;

        // Param is a user id; users without a seat (-1) are ignored. Training rooms show TryMoney
        // for the local player, and this label passes 2 to NoRoundEx where SetCannonInfo passes 0.
        int seatNo = _ctrl.GetSeatNo(userId);
        if (-1 == seatNo)
        {
            return;
        }

        if (userId != _playerModel.UserId)
        {
            money = _competitorModel.GetCompetitor(userId).money;
        }
        else
        {
            money = _roomModel.roomType == (int)EnumRoomType.TRAIN ? _playerModel.TryMoney : _playerModel.Money;
        }

        if (null == _objBattery[seatNo])
        {
            return;
        }

        UILabel goMoney = _objBattery[seatNo].transform.FindChild("Player/money").gameObject.GetComponent<UILabel>();
        goMoney.text = Utils.NoRoundEx(money, 2);
    }

    public void RemoveOtherBullet()
    {
        // Clears each listed competitor's tracked bullets in CannonModel; LevelInit calls it so
        // bullets from an earlier visit are dropped.
        List<Competitor> listCompetitor = _competitorModel.GetAll();
        for (int i = 0; i < listCompetitor.Count; i++)
        {//remove other competitor's bullet
            _model.RemoveOtherBullets(listCompetitor[i].userId);
        }
    }


    private void SetWinCloumnPos(int i, bool bSet = true)
    {
        //游戏开始先显示对应GameObject
        if (bSet)
                _objWinColumn[i].SetActive(true);
        else
                _objWinColumn[i].SetActiveRecursively(false);

        // The local seat's column keeps its current position; only other seats are moved back to
        // _bWinColumnPos0.
        if (i == _playerModel.SeatId)
             return;

        
        int iX = 0;
        int iY = 0;
        iX = _bWinColumnPos0[i, 0];
        iY = _bWinColumnPos0[i, 1];
        _objWinColumn[i].transform.localPosition = new Vector3(iX, iY);
    }

    /// <summary>
    /// True before a BtnOnOff click plays the tweens forward and false after it; each click flips
    /// it.
    /// </summary>
    private bool bShowActionBtnsOn = true;


    private void ToggleAutoIndicator(int userId)
    {
        // Only the local player's battery indicator and the auto-fishing button background change;
        // for any other user nothing is updated.
        bool auto = false;
        bool self = false;
        if (_playerModel.UserId == userId)
        {
            self = true;
        }
        else
        {
            self = false;
        }

        AutoFishingInfo autoHuntInfo = _autoFishingModel.GetAutoFishingInfo(userId);
        if (autoHuntInfo.fishingMode == FishingMode.Auto)
        {
            auto = true;
        }
        else
        {
            auto = false;
        }

        // Users without a seat stop here.
        if (_ctrl.GetSeatNo(userId) == -1 || _objBattery.Length == 0)
        {
            return;
        }

        GameObject autoLog = _objBattery[_ctrl.GetSeatNo(userId)].transform.FindChild("AutoFishLog").gameObject;
        if (null != autoLog && self)
        {
            if (auto)
            {
                if (!autoLog.activeSelf && !_autoFishingModel._bStartLockShoot)
                {
                    autoLog.GetComponent<UISprite>().spriteName = "auto";
                    autoLog.SetActive(true);
                }
            }
            else
            {
                if (autoLog.activeSelf && !_autoFishingModel._bStartLockShoot)
                {
                    autoLog.SetActive(false);
                }
            }

            // Lock shooting wins over auto mode: the indicator shows the lock sprite whenever it
            // is on, and the auto sprite appears only while it is off.
            if (_autoFishingModel._bStartLockShoot)
            {
                autoLog.GetComponent<UISprite>().spriteName = "lock";
                autoLog.SetActive(true);
            }
        }

        if (self)
        {
            // The button background is lit only in auto mode without lock shooting.
            if (auto && !_autoFishingModel._bStartLockShoot)
            {
                _btnAutoFishBg.gameObject.SetActive(true);
            }
            else
            {
                _btnAutoFishBg.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 创建档位
    /// </summary>
    public void CannonRatioList()
    {
        // Finds the local seat's minus and plus buttons by path, shows them and registers
        // BtnLeverSubItemOnClick on both; the handler tells them apart by object name.
        int[] leverns = _model.FetchCannonLeverNs();
            int seatNo = _ctrl.GetSelfSeatNo();
            GameObject goRoot = GameObject.Find("/UI Root/Panel-UI");
            BtnMinusLever = goRoot.transform.FindChild("Window-MultiHunting/Battery/Battery" + (seatNo + 1).ToString() + "/BatteryPanel/BtnMinusLever").gameObject.GetComponent<UIButton>();
            BtnMinusLever.gameObject.SetActive(true);
            BtnAddLever = goRoot.transform.FindChild("Window-MultiHunting/Battery/Battery" + (seatNo + 1).ToString() + "/BatteryPanel/BtnAddLever").gameObject.GetComponent<UIButton>();
            BtnAddLever.gameObject.SetActive(true);

            EventDelegate.Add(BtnAddLever.onClick, this.BtnLeverSubItemOnClick);
            EventDelegate.Add(BtnMinusLever.onClick, this.BtnLeverSubItemOnClick);

    }

    /// <summary>
    /// 初始化炮台
    /// </summary>
    private void InitCanonData()
    {
        // Lever indexes run 0 to 4: at 0 only the add button's sprite is set, at 4 only the minus
        // button's, and in between both.
        int Idx = _model.GetBulletLeverIdx();
        if (Idx == 0)
        {
            BtnAddLever.normalSprite = "btn_paotai_add";
            return;
        }

        if (Idx == 4)
        {
            BtnMinusLever.normalSprite = "btn_paotai";
            return;
        }

        BtnAddLever.normalSprite = "btn_paotai_add";
        BtnMinusLever.normalSprite = "btn_paotai";
    }

    /// <summary>
    /// 提高或降低倍率
    /// </summary>
    public void BtnLeverSubItemOnClick()
    {
        // The clicked button is identified by UIButton.current's object name; add stops at index 4
        // and minus at index 0, returning before any change.
        int Value = _model.GetBulletLeverIdx();
        int leverIdx = 0;

        leverIdx = Value;
        string nameObj = UIButton.current.transform.name;

        if (nameObj.CompareTo("BtnAddLever") == 0)
        {
            if (leverIdx == 4)
            {
                return;
            }
            leverIdx = leverIdx + 1;
        }
        else if (nameObj.CompareTo("BtnMinusLever") == 0)
        {
            if (leverIdx == 0)
            {
                return;
            }
            leverIdx = leverIdx - 1;
        }

        if (leverIdx == 0)
        {
            BtnAddLever.normalSprite = "btn_paotai_add";
        }
        else if (leverIdx == 4)
        {
            BtnMinusLever.normalSprite = "btn_paotai";
        }
        else
        {
            BtnAddLever.normalSprite = "btn_paotai_add";
            BtnMinusLever.normalSprite = "btn_paotai";
        }

        // The sprites are set before this check. The model, cost label, fish transparency and
        // sound change only when the index moved, e.g. index 2 with plus gives 3 and sets slot 0
        // to 3.
        if (leverIdx == Value)
        {
            return;
        }
        _model.UpdateCannonLeverN(0, leverIdx);
        int bulletLever = _model.GetBulletLever();
        
        Utils.GetMain().StartCoroutine(UpdateCannonCostDisplay(_playerModel.SeatId, bulletLever));
        // UpdateCannonCostDisplay stores bulletTrueCost before its first yield, so the new cost is
        // already there when this reads it.
        RefreshFishTransparent();
        AudioSource.PlayClipAtPoint(_soundChangePropLev, UIButton.current.transform.position, Config.audio_volume);
    }
    //若存在隐藏的鱼类则刷新其透明方案
    public void RefreshFishTransparent()
    {
        // Passes the local seat's per-shot cost to ActiveFishCtrl.
        _activeFishCtrl.UpdataFishTransparentState(_model.bulletTrueCost[_ctrl.GetSelfSeatNo()]);

    }

    /// <summary>
    /// 更新炮台消耗
    /// </summary>
    /// <param name="seatNo"></param>
    /// <param name="lever"></param>
    /// <returns></returns>
    private IEnumerator UpdateCannonCostDisplay(int seatNo, int lever)
    {
        // Cost and label are set at once, as in SetCannonInfo; the sprite index for the local seat
        // comes from its own lever index, and for others from GetOtherBulletLeverIdx(lever).
        UILabel goBltCost = _objBattery[seatNo].transform.FindChild("Cost/Label").gameObject.GetComponent<UILabel>();

        _model.bulletTrueCost[seatNo] = _model.GetCannon(_roomModel.betX).bulletCost * lever;
        goBltCost.text = string.Format("[{0}]{1}[-]", "F8F5B2", (_model.bulletTrueCost[seatNo] * _roomModel.betX).ToString());

        int indexLever = 0;
        if (seatNo == _playerModel.SeatId)
        {
            indexLever = _model.GetBulletLeverIdx() + 1;
        }
        else
        {
            indexLever = _model.GetOtherBulletLeverIdx(lever) + 1;
        }
        // Waits frame by frame until the seat has a cannon, so a lever update for a seat still
        // being built is applied once it exists; exceptions while swapping sprites are logged as
        // warnings.
        while (!_cannonDict.ContainsKey(seatNo))
        {
            yield return Time.deltaTime;
        }
        try
        {
            UISprite spTop = _cannonDict[seatNo].transform.FindChild("Parts/Up").GetComponent<UISprite>();
            spTop.spriteName = "gun_top_" + indexLever.ToString();
            spTop.MakePixelPerfect();

            UISprite spBottom = spTop.transform.parent.FindChild("Main").GetComponent<UISprite>();
            spBottom.spriteName = "gun_" + indexLever.ToString();
            spBottom.MakePixelPerfect();

            GameObject goCannonFX = _cannonDict[seatNo].transform.FindChild("Effect/FX/NormalFX/FX" + indexLever.ToString()).gameObject;
            Utils.HideAllOtherBrotherNodeGameObject(goCannonFX);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Known Exception in UpdateCannonCostDisplay(). Check the comment in source code for detail. Exception:" + e.ToString());
        }
    }
    /// <summary>
    /// Seconds left on the auto-reduce countdown.
    /// </summary>
    private float _autoReduceTime;
    private bool isAutoReduceCannon = false;
    /// <summary>
    /// 炮上特效开关
    /// </summary>
    private void SetMaxSpeedEffect(bool bIsEffect, int seatNo)
    {
        // The seat must be in _cannonDict, because the dictionary indexer throws otherwise. Turns
        // SpecialFX and JN on and NormalFX off, or the reverse; JN is looked up under Effect,
        // beside FX.
        GameObject goSP = _cannonDict[seatNo].transform.FindChild("Effect/FX/SpecialFX").gameObject;
        GameObject goJN = goSP.transform.parent.parent.FindChild("JN").gameObject;
        GameObject goNormal = goSP.transform.parent.FindChild("NormalFX").gameObject;
        goSP.SetActive(bIsEffect);
        goJN.SetActive(bIsEffect);
        goNormal.SetActive(!bIsEffect);
    }

    /// <summary>
    /// Set by LevelQuit and cleared by LevelInit; SafeSetCannonInfo exits while it is set.
    /// </summary>
    private bool _giveUp = false;
    public bool _bFirstEnterSeat = false;
    public GameObject _bulletPanel;

    private Transform ArrowObj;

    #region 水晶狂暴

    /// <summary>
    /// Energy bar and throw origin of the battery most recently set up by SetCannonInfo.
    /// </summary>
    UISprite _bombEneryBar = null;
    GameObject _bombStartPos = null;

    #endregion

    /// <summary>
    /// Bomb count seen by the last SetBombSpriteState call.
    /// </summary>
    private int _currentBomb = 0;
    /// <summary>
    /// Max-speed state from CMD_START_MAXFIRESHOOT, reapplied to each cannon SetCannonInfo builds.
    /// </summary>
    private bool isJushu = false;

    #region 宝箱

    public bool _bHoverMap = false;

    /// <summary>
    /// 动画总控
    /// </summary>
    private Animator _treasureBoxAnim;
    private GameObject _objBx_xy;

    private IEnumerator SetTreasureBox(int iPos)
    {

        // Positions 2 and above run the animator and hide _objBx_xy. Lower positions poll every
        // 0.1 s until the current state's normalizedTime reaches 1, then stop the animator and
        // show the object.
        if (iPos >= 2)
        {
            //一般情况（常态）
            _treasureBoxAnim.enabled = true;
            _objBx_xy.SetActive(false);
        }
        else
        {
            while (_treasureBoxAnim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
            {
                yield return new WaitForSeconds(0.1f);
            }

            _treasureBoxAnim.enabled = false;
            _objBx_xy.SetActive(true);

        }//else

    }

    #endregion

    /// <summary>
    /// 按下按钮之后 显示与隐藏设置、帮助按钮列 动画（本地化）；
    /// </summary>
    private void BtnShowActionalBtnsOnClick()
    {
        // The arrow is the sanjiao child of the clicked button.
        Transform ArrowObj = UIButton.current.transform.FindChild("sanjiao");
        GetAllButtonTweenPos();
        // In the first state the four tweens play forward, staggered by 0.03 s (back, share,
        // setting, help), and the arrow turns 180 degrees about Y when the back tween finishes, if
        // the state has not flipped back. The other state reverses all four without delay and
        // resets the arrow at once. Both paths hide the weapon buttons.
        if (bShowActionBtnsOn)
        {
            _btnBackTweenPos.onFinished.Clear();
            EventDelegate.Add(_btnBackTweenPos.onFinished, delegate ()
            {
                if (bShowActionBtnsOn)
                    return;
                if (ArrowObj)
                {
                    ArrowObj.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                }
            }
            );

            _btnBackTweenPos.delay = 0f;
            _btnBackTweenPos.PlayForward();

            _btnShareTweenPos.delay = 0.03f;
            _btnShareTweenPos.PlayForward();

            _btnSettingTweenPos.delay = 0.06f;
            _btnSettingTweenPos.PlayForward();

            _btnHelpTweenPos.delay = 0.09f;
            _btnHelpTweenPos.PlayForward();
            _btnWeaponsBtns.SetActive(false);

            bShowActionBtnsOn = false;
        }
        else
        {
            if (ArrowObj)
            {
                ArrowObj.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            _btnWeaponsBtns.SetActive(false);

            _btnBackTweenPos.delay = 0f;
            _btnBackTweenPos.PlayReverse();

            _btnSettingTweenPos.delay = 0f;
            _btnSettingTweenPos.PlayReverse();

            _btnHelpTweenPos.delay = 0f;
            _btnHelpTweenPos.PlayReverse();

            _btnShareTweenPos.delay = 0f;
            _btnShareTweenPos.PlayReverse();

            bShowActionBtnsOn = true;
        }

        _btnBackTweenPos.enabled = true;
        _btnSettingTweenPos.enabled = true;
        _btnHelpTweenPos.enabled = true;
        _btnShareTweenPos.enabled = true;
    }

    /// <summary>
    /// 获取 设置、帮助 和 返回大厅 按钮列；
    /// </summary>
    void GetAllButtonTweenPos()
    {
        // Each tween is looked up once and cached, so later clicks reuse the stored components.
        if (_btnActionBtns != null)
        {
            if (_btnBackTweenPos == null)
            {
                _btnBackTweenPos = _btnActionBtns.transform.FindChild("BtnBack").GetComponent<TweenPosition>();
            }
            if (_btnSettingTweenPos == null)
            {
                _btnSettingTweenPos = _btnActionBtns.transform.FindChild("BtnSetting").GetComponent<TweenPosition>();
            }
            if (_btnHelpTweenPos == null)
            {
                _btnHelpTweenPos = _btnActionBtns.transform.FindChild("BtnHelp").GetComponent<TweenPosition>();
            }
            if (_btnShareTweenPos == null)
            {
                _btnShareTweenPos = _btnActionBtns.transform.FindChild("BtnShare").GetComponent<TweenPosition>();
            }
        }
    }

    private IEnumerator timeOff()
    {
        // After 1.5 seconds hides the loading object, if one is set, and posts
        // CMD_DISABLE_CURTAIN.
        yield return new WaitForSeconds(1.5f);
        if (null != _loading)
        {
            _loading.SetActive(false);
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        }
    }

    /// <summary>
    /// 水晶狂暴精力条 颗数 概率闪动 （AutoUIBombExpolor.cs）；
    /// </summary>
    /// <param name="bombNum">每个玩家发射概率次数达总（概率）满，就会增加1颗水晶</param>
    public void SetBombSpriteState(int bombNum, float bombEnergy = 0)
    {
        // Returns until SetCannonInfo has cached an energy bar. The fill is set on each call; a
        // throw from _bombStartPos is posted only when the count rises, e.g. 2 then 3 posts once,
        // while 3 then 3 or 3 then 1 does not.
        if (null == _bombEneryBar)
        {
            return;
        }

        _bombEneryBar.fillAmount = bombEnergy;
        if (isFirstTime)
        {
            _currentBomb = bombNum;
            isFirstTime = false;
        }
        else
        {
            if (bombNum > 0 && bombNum > _currentBomb)
            {
                EventManager.PostEvent(Evt.CMD_START_THROW_ONEBOMB, _bombStartPos.transform.position);
            }
            _currentBomb = bombNum;
            isFirstTime = false;
        }
    }

    public void BtnAutoOnClick()
    {
        // An active lock shoot is switched through LOCKFISHING_TURNONOFF before the auto-fishing
        // panel opens.
        if (_autoFishingModel._bStartLockShoot)
        {
            EventManager.PostEvent(Evt.LOCKFISHING_TURNONOFF, null);
        }
        _autoFishingCtrl.Display(true);
        AudioClip clip = Resources.Load<AudioClip>(Word.SCENECLIPS_AUTO_FISH);
        AudioSource.PlayClipAtPoint(clip, AutofishBtn.transform.position, Config.audio_volume);
    }

    private void MyLockButtonOnClick()
    {
        EventManager.PostEvent(Evt.CMD_MY_LOCK_BUTTON_ON_CLICK, null);
    }

    void ResetAgentRobot(int seatNo)
    {
        // Does nothing when CompetitorModel reports no robot seat (-1) or that seat has no cannon;
        // otherwise it gives the robot's cannon its agent user id.
        int robotSeatId = _competitorModel.GetRobotSeatID();
        int RobotAgentUserID = 0;
        if (robotSeatId == -1)
        {
            return;
        }

        if (_cannonDict.ContainsKey(robotSeatId))
        {
            RobotAgentUserID = _competitorModel.GetAgentRobot();
            Debug.Log("Robot Agent UserID" + RobotAgentUserID);
            _cannonDict[robotSeatId].GetComponent<Cannon_U3D>().SetAgentUserID(RobotAgentUserID);
            // When the seat just set up is the robot seat, the robot starts auto hunting. It picks
            // 3 to 6 distinct values from 0 to 23 (int Random.Range excludes the upper bound),
            // retrying duplicates, and a lever from the first four entries of FetchCannonLeverNs.
            if (seatNo == robotSeatId)
            {
                //占领机器人位置自动开启锁定机器人
                int robotLockSize = UnityEngine.Random.Range(3, 7);
                int tempRandomFishType = 0;
                List<int> lockList = new List<int>();
                while (robotLockSize > 0)
                {
                    tempRandomFishType = UnityEngine.Random.Range(0, 24);
                    if (lockList.IndexOf(tempRandomFishType) != -1)
                    {
                        continue;
                    }
                    lockList.Add(tempRandomFishType);
                    robotLockSize--;
                 }
                // The lever is set for the robot's user before auto hunting starts with the lock
                // list.
                int uid = _ctrl.GetUserIdBySeatNo(robotSeatId);
                int temp = UnityEngine.Random.Range(0, 4);
                temp = _model.FetchCannonLeverNs()[temp];
                _ctrl.SetBulletLever(uid, temp);
                //不用玩家来行动，直接给炮弹设置
                _autoFishingCtrl.StartAutoHuntingModeEx(uid, lockList);
            }//if
        }
    }

    /// <summary>
    /// 打开购物界面
    /// </summary>
    private void AddMoneyButtonOnClick()
    {
        EventManager.PostEvent(Evt.HALL_SHOPPING_SHOW, 1);
    }

    private void HideMyCannonArrow()
    {
        // Hides the arrow that SetCannonInfo shows on the local player's battery.
        int seatId = _ctrl.GetSelfSeatNo();
        if (null != _objBattery)
        {
            _objBattery[seatId].transform.FindChild("Arrow").gameObject.SetActive(false);
        }
    }
}
