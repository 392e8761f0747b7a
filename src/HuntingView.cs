/*
 * Runs the in-room fishing screen. PostInit fetches the shared models and controllers and
 * subscribes to room, bomb, award, boss and loading events. LevelInit then finds the scene's UI
 * objects by fixed hierarchy paths, wires the button callbacks and resets per-room state.
 * SafeProcessEvent turns incoming events into label, jackpot and overlay updates, while the button
 * handlers flip flags on HuntingCtrl and AutoFishingCtrl and post further events. Update does the
 * per-frame work: it consumes the bomb-aim tap, steps the boss flame frames, redraws the
 * private-room countdown, runs the rapid-fire and cooldown timers, and scrolls four background
 * layers; LevelQuit clears the bomb flags and the scene id.
 */
using cn.sharesdk.unity3d;
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class HuntingView : ViewBase
{
    /// <summary>
    /// Joins the jar:file scheme, Application.dataPath and the !/assets/ suffix, the URL form Unity
    /// uses to address files packed inside an Android package.
    /// </summary>
    public static readonly string PathURL = "jar:file://" + Application.dataPath + "!/assets/";

    #region Data Model

    /// <summary>
    /// Set in PostInit; LevelInit reads _playerModel, _gameModel and _roomModel directly, so it
    /// relies on PostInit having run first.
    /// </summary>
    private GameModel _gameModel;
    private RoomModel _roomModel;
    private PlayerModel _playerModel;

    #endregion

    #region Game Control

    /// <summary>
    /// Owns the shared bomb flags _setBombReadForAim and _bBombStartFlag, which the bomb buttons,
    /// CancelBombExplod, LevelQuit and Update read and clear.
    /// </summary>
    private HuntingCtrl _huntCtrl;
    private CannonCtrl _canonCtrl;
    /// <summary>
    /// Maps the room's bet and id to the room number shown in the room-info label.
    /// </summary>
    private RatioRoomCtrl _rationRoomCtrl;
    #endregion

    #region Non-fish event Object

    #region Room Info

    private UILabel roomNo;
    private UILabel roomMultiplier;
    private GameObject publicRoomInfoObj;
    private GameObject privateRoomInfoObj;

    /// <summary>
    /// Last whole-second value of the room timer drawn in the private countdown; Update redraws the
    /// label only when the truncated timer differs from it.
    /// </summary>
    private float _seconds;
    private UILabel privateRoomCutDownLbl;//私人场时间倒计时label

    private UILabel SceneInfoID;
    #endregion

    public int money_up_index = 0;

    /// <summary>
    /// Flip-clock jackpot display; UpdateJackpot restarts its flip with each new total.
    /// </summary>
    private FlipClock gamePrizeFlip;

    private GameObject noticeWithButton;
    private GameObject goRipple;
    private GameObject _loading;
    /// <summary>
    /// Static, so the bar-chart toggle state outlives a single room; BarChartOnClick flips it and
    /// BarChartCloseOnClick only moves it to true.
    /// </summary>
    public static bool barChartIsHided = true;

    #region 技能相关  轰炸 锁定 核弹
    private GameObject _CountObj;
    private UILabel _labBombObj;
    private UIButton _btnBomb;
    private UITexture _bombIcon;

    private AnimationCurve _bombAnimCurve;

    /// <summary>
    /// The aim icon and line are hidden in LevelInit and hidden again by CancelBombExplod whenever
    /// an aim is cancelled.
    /// </summary>
    private Transform _bombAimIconObj;
    private GameObject _bombLineIconObj;

    private UIButton _btnNucBom;  //核弹按钮
    private GameObject _nucBomCountObj; //核弹数量
    private UILabel _nucBombCoutLable;
    private UISprite _nucBombCoutBg;
    #endregion

    private const float BTN_ANIMTIME = 0.5f;

    #endregion

    private UIButton _shareBtn;

    private UIButton _bLockFishBtn;
    private UISprite _bLockFishBtnBg;

    #region 炮弹加速数据
    /// <summary>
    /// Values reach CannonCtrl.SetCanonShootSpeed through an int cast: Update applies high (125)
    /// for the whole rapid-fire window and low (200) once it ends.
    /// </summary>
    private enum eCanonSpeed
    {
        low = 200,
        high = 125
    }
    #endregion

    #region 炮筒加速冷却时间
    /// <summary>
    /// Tracks whether the rapid-fire window is running; it runs in parallel with eChangeCDTime,
    /// which tracks the button's cooldown.
    /// </summary>
    private enum eChangeSpeed
    {
        NormalSpeedShoot,
        MaxSpeedShoot
    }
    /// <summary>
    /// A click starts both states together, so rapid fire ends after 30 seconds while the button
    /// stays locked until 90 seconds, that is, for 60 more seconds.
    /// </summary>
    private enum eChangeCDTime
    {
        NormalSpeedShoot,

        SpeedCoolDown
    }
    private eChangeSpeed _enmChangeSpeed;
    private eChangeCDTime _enmChangeCDTime;  //改变射速状态状态
    /// <summary>
    /// Both timers grow by Time.deltaTime in Update and are zeroed by ButtonMaxSpeedOnClick when a
    /// new rapid-fire window starts.
    /// </summary>
    private float maxSpeedTime = 0; //记录最大射速时间
    private float CDSpeedTime = 0;  //记录最大射速冷却时间
    private UISprite _ChangeSpeedBg; //射速按钮背景
    /// <summary>
    /// Compared with a strict greater-than, so rapid fire ends on the first frame after 30
    /// accumulated seconds.
    /// </summary>
    private const float MAXSPEEDDURTION = 30F; //极速射击时间
    private const float NEXTCHANGESPEEDTIME = 90F;  //下次极速射击所需的时间
    #endregion

    #region 特殊鱼TimeOut相关GameObject

    private NoticeCtrl _noticeCtrl;
    private AutoFishingCtrl _autoFishingCtrl;
    public GameObject waterObj;

    #endregion

    /// <summary>
    /// True while lock shooting is on; toggled only by ButtonLockShootOnClick and reset to false in
    /// LevelInit.
    /// </summary>
    private bool _bStartLockShoot = false;
    /// <summary>
    /// Time.fixedTime of the last accepted lock toggle. If a toggle is accepted at 10.0, a click at
    /// 10.3 is ignored because 0.3 &lt; 0.5, while a click at 10.5 goes through.
    /// </summary>
    private float _WeaponSkillTime = 0F;		//武器冷却时间
    private const float SKILLCOOLDOWNTIME = 0.5F; 	//武器冷却时间
    /// <summary>
    /// Whole-number part of BombPartbonus. A bonus of 0.75 gives 0, so the bomb button does not arm
    /// even though its label shows a fraction.
    /// </summary>
    private int _iCountBomb;

    #region 背景背包动画
    private GameObject _treasureBox;

    private Transform _lForeBackground;  //左边流动的背景
    private Transform _rForeBackground;  //右边流动的背景
    private Transform _lMidBackground;  //左边流动的背景
    private Transform _rMidBackground;  //右边流动的背景
    private const float BACKGROUND_MOVE_RANGE = 30.96f;//流动范围(从一个屏幕移动到另外一个屏幕)
    /// <summary>
    /// Once a layer's x drops below -17.96, the per-frame branch of UpdateBackgroundLocation snaps
    /// it to 12.8, which makes the loop 30.76 units wide.
    /// </summary>
    private const float BACKGROUND_LEFT_RANGE = -17.96f;//流动左边界限
    private const float BACKGROUND_RIGHT_RANGE = 12.8f; //流动右边界限
    /// <summary>
    /// Distances moved per Update call rather than per second; both are cast to float before use.
    /// </summary>
    private double _ForgroundMoveSpeed = 0.0012F; // 背景移动速度
    private double _BackgroundMoveSpeed = 0.0008F; //中层移动速度
    /// <summary>
    /// Loop durations computed in LevelInit, used to wrap the room's elapsed time into a starting
    /// offset.
    /// </summary>
    private float _ForeGround_RunOverTime;
    private float _BackGround_RunOverTime;
    /// <summary>
    /// Stays at -1 throughout this class, so GenerateRandowPoint places its x 128 units to the
    /// right of the given point.
    /// </summary>
    private float _fRandomNum = -1;
    #endregion

    #region 新增排行按钮
    private GameObject _TitleObj;
    private UISprite _titleBg;
    private GameObject _FilpClockItemObj;
    private UIButton _qianBtn;
    private UIButton _houBtn;
    private GameObject _WinnersObj;
    #endregion

    #region Boss鱼到来

    private GameObject _bossFishHintObj;
    private UILabel _bossFishMoney;
    private TweenScale _bossFishHintWord;
    private UISprite _bossFishHintBoseBg;
    private TweenPosition _bossFishHintLine1;
    private TweenPosition _bossFishHintLine2;

    #endregion

    /// <summary>
    /// True while the jackpot flip clock is showing (QianBtnOnClick), false while the winners line
    /// is showing (HouBtnOnClick); AutoChangeAward alternates between the two.
    /// </summary>
    private bool _titleBool;

    /// <summary>
    /// Prize-tier labels indexed by rank - 1 in Winners, so rank 1 reads the first entry.
    /// </summary>
    private string[] RankingStr;

    /// <summary>
    /// Fills the model and controller fields and registers this view for the events that
    /// SafeProcessEvent switches on; the later LevelInit depends on these fields.
    /// </summary>
    public override void PostInit()
    {
        _gameModel = ModelMgr.GetModel<GameModel>();
        _roomModel = ModelMgr.GetModel<RoomModel>();
        _rewardModel = ModelMgr.GetModel<RewardModel>();
        _playerModel = ModelMgr.GetModel<PlayerModel>();

        _huntCtrl = GetControl<HuntingCtrl>();
        _noticeCtrl = GetControl<NoticeCtrl>();
        _rewardCtrl = GetControl<RewardCtrl>();
        _autoFishingCtrl = GetControl<AutoFishingCtrl>();

        _canonCtrl = GetControl<CannonCtrl>();
        _rewardCtrl = GetControl<RewardCtrl>();
        _rewardModel = ModelMgr.GetModel<RewardModel>();
        _rationRoomCtrl = GetControl<RatioRoomCtrl>();
        SetSceneLevel(2);

        EventManager.RegisterEvent(Evt.ROOM_INFO_UPDATE, this);
        EventManager.RegisterEvent(Evt.ROOM_TREASURYBAG_UPDATE, this);
        EventManager.RegisterEvent(Evt.ROOM_PARTYJP_UPDATE, this);
        EventManager.RegisterEvent(Evt.ROOM_TOURNAMENT_CP_HIDE, this);

        EventManager.RegisterEvent(Evt.DATA_UPDATE_INFO_BOMB_PAT, this);
        EventManager.RegisterEvent(Evt.SCENEINFO_ID, this);
        EventManager.RegisterEvent(Evt.LOCKFISHING_TURNONOFF, this);
        EventManager.RegisterEvent(Evt.EXITBACKTOHALL_DISPLAY, this);

        EventManager.RegisterEvent(Evt.RESULT_TURN_OVER, this);
        EventManager.RegisterEvent(Evt.CMD_REWARD_WIN_REPEAT, this);
        EventManager.RegisterEvent(Evt.BULLET_AWARD_SHOW, this);
        EventManager.RegisterEvent(Evt.BULLET_AWARD_UPDATE, this);
        EventManager.RegisterEvent(Evt.ROOM_BOSS_FISH_HINT, this);

        EventManager.RegisterEvent(Evt.BOMB_CLICK, this);
        EventManager.RegisterEvent(Evt.CMD_START_THROW_ONEBOMB, this);
        EventManager.RegisterEvent(Evt.CMD_CANCLE_EXPLOREBOMB, this);

        EventManager.RegisterEvent(Evt.CMD_MY_LOCK_BUTTON_ON_CLICK, this);
        EventManager.RegisterEvent(Evt.CMD_MY_PROPITEM_NUM_CHANGE, this);
        EventManager.RegisterEvent(Evt.CMD_ROOM_BACK_TO_HALL, this);

        // DATA_LOADING carries a bool that shows or hides the shared loading overlay together with
        // the input curtain.
        EventManager.RegisterEvent(Evt.DATA_LOADING, this);
    }

    /// <summary>
    /// Every lookup below uses a fixed hierarchy path under /UI Root or 3D_Fish. If a node is
    /// renamed or moved, FindChild or GameObject.Find returns null and the next GetComponent or
    /// .gameObject call throws.
    /// </summary>
    protected override void LevelInit()
    {
        GameObject _PanelUIRoot = GameObject.Find("/UI Root/Panel-UI");

        GameObject btn = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Buttons/BtnAction/BtnStatic").gameObject;
        UIButton uiButton = btn.GetComponent<UIButton>();
        EventDelegate.Add(uiButton.onClick, ButtonReportOnClick);

        btn = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Buttons/BtnsWeapon/BtnFrozen").gameObject;
        uiButton = btn.GetComponent<UIButton>();
        EventDelegate.Add(uiButton.onClick, ButtonFrozenOnClick);

        btn = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Buttons/BtnShootSpeed").gameObject;
        uiButton = btn.GetComponent<UIButton>();
        // The speed button's sprite doubles as the cooldown gauge through its fillAmount, which
        // Update drives.
        _ChangeSpeedBg = btn.GetComponent<UISprite>();
        EventDelegate.Add(uiButton.onClick, ButtonMaxSpeedOnClick);

        btn = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Buttons/BtnLockShoot").gameObject;
        _bLockFishBtnBg = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Buttons/BtnLockShoot/background").GetComponent<UISprite>();
        // The lock button's background acts as its on-indicator; it starts hidden and
        // ButtonLockShootOnClick shows it only while lock shooting is on.
        _bLockFishBtnBg.gameObject.SetActive(false);
        _bLockFishBtn = btn.GetComponent<UIButton>();
        EventDelegate.Add(_bLockFishBtn.onClick, ButtonLockShootOnClick);

        #region 背景初始化

        // Divides the 30.76-unit loop by the per-step speed and multiplies by 0.016 per step. For
        // the foreground, 30.76 / 0.0012 * 0.016 ≈ 410.1; for the middle layer, 30.76 / 0.0008 *
        // 0.016 ≈ 615.2.
        _ForeGround_RunOverTime = (BACKGROUND_RIGHT_RANGE - BACKGROUND_LEFT_RANGE) / (float)_ForgroundMoveSpeed * 0.016F;
        _BackGround_RunOverTime = (BACKGROUND_RIGHT_RANGE - BACKGROUND_LEFT_RANGE) / (float)_BackgroundMoveSpeed * 0.016F;

        _lForeBackground = GameObject.Find("3D_Fish/Env/Background/newBg/Front/BeiJing_Front0").transform;
        _rForeBackground = GameObject.Find("3D_Fish/Env/Background/newBg/Front/BeiJing_Front1").transform;
        _lMidBackground = GameObject.Find("3D_Fish/Env/Background/newBg/Middle/BeiJing_Middle0").transform;
        _rMidBackground = GameObject.Find("3D_Fish/Env/Background/newBg/Middle/BeiJing_Middle1").transform;

        // With bInit left false, each layer is shifted left by the room's elapsed time wrapped
        // into its loop duration, so it starts where RoomStartDurtion places it rather than at its
        // scene position.
        UpdateBackgroundLocation(_lForeBackground, _ForeGround_RunOverTime, _ForgroundMoveSpeed);
        UpdateBackgroundLocation(_rForeBackground, _ForeGround_RunOverTime, _ForgroundMoveSpeed);
        UpdateBackgroundLocation(_lMidBackground, _BackGround_RunOverTime, _BackgroundMoveSpeed);
        UpdateBackgroundLocation(_rMidBackground, _BackGround_RunOverTime, _BackgroundMoveSpeed);

        #endregion

        //炸弹按钮
        btn = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Buttons/BtnBomb/BtnLarBomb").gameObject;
        // This tween belongs to the bomb icon's parent, the button itself; ThrowOneBomb
        // reconfigures and re-enables it to pulse the button during a throw.
        btn.GetComponent<TweenScale>().enabled = false;
        _btnBomb = btn.GetComponent<UIButton>();
        _CountObj = btn.transform.FindChild("Count").gameObject;
        _labBombObj = _CountObj.GetComponent<UILabel>();
        _labBombObj.text = Utils.NoRoundEx(_playerModel.BombPartbonus, 2).ToString();
        _bombIcon = btn.transform.FindChild("BombIcon").GetComponent<UITexture>();
        // The icon stays hidden until ThrowOneBomb shows it for the throw animation.
        _bombIcon.gameObject.SetActive(false);
        EventDelegate.Add(_btnBomb.onClick, ButtonBombOnClick);

        btn = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Buttons/BtnNucBomb/BtnLarNucBomb").gameObject;
        _btnNucBom = btn.GetComponent<UIButton>();
        EventDelegate.Add(_btnNucBom.onClick, NuclearBombButtonClick);
        _nucBomCountObj = _btnNucBom.transform.FindChild("Count").gameObject;
        _nucBombCoutBg = _nucBomCountObj.transform.FindChild("Bg").GetComponent<UISprite>();
        _nucBombCoutLable = _nucBomCountObj.GetComponent<UILabel>();

        //aimIcon
        _bombAimIconObj = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting/HuntingUI/BombAimIcon").transform;
        _bombAimIconObj.gameObject.SetActive(false);
        _bombLineIconObj = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting/HuntingUI/BombLine").gameObject;
        _bombLineIconObj.gameObject.SetActive(false);

        btn = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Buttons/BtnAction/BtnHelp").gameObject;
        uiButton = btn.GetComponent<UIButton>();
        EventDelegate.Add(uiButton.onClick, ButtonHelpOnClick);

        btn = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Buttons/BtnOnTest").gameObject;
        uiButton = btn.GetComponent<UIButton>();
        // Starts the coroutine on the behaviour returned by Utils.GetMain() rather than on this
        // view.
        EventDelegate.Add(uiButton.onClick, () => { Utils.GetMain().StartCoroutine(TestFish()); });

        btn = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Buttons/BtnAction/BtnSetting").gameObject;
        uiButton = btn.GetComponent<UIButton>();
        EventDelegate.Add(uiButton.onClick, ButtonSettingOnClick);

        btn = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Buttons/BtnAction/BtnBack").gameObject;
        uiButton = btn.GetComponent<UIButton>();
        EventDelegate.Add(uiButton.onClick, BackToHallButtonOnClick);

        _shareBtn = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Buttons/BtnAction/BtnShare").GetComponent<UIButton>();
        // Clearing the list first leaves ShareButtonOnClick as the only handler, even when
        // LevelInit runs again on the same button.
        _shareBtn.onClick.Clear();
        EventDelegate.Add(_shareBtn.onClick, ShareButtonOnClick);

        //更新房间ID
        roomNo = _PanelUIRoot.transform.FindChild("Window-MultiHunting/RoomInfo/No").GetComponent<UILabel>();
        publicRoomInfoObj = _PanelUIRoot.transform.FindChild("Window-MultiHunting/RoomInfo/newRoomInfo/publicRoomInfo").gameObject;
        privateRoomInfoObj = _PanelUIRoot.transform.FindChild("Window-MultiHunting/RoomInfo/newRoomInfo/privateRoomInfo").gameObject;
        privateRoomCutDownLbl = privateRoomInfoObj.transform.FindChild("timerInfo").GetComponent<UILabel>();

        roomMultiplier = _PanelUIRoot.transform.FindChild("Window-MultiHunting/RoomInfo/newRoomInfo/publicRoomInfo/muliteInfo").GetComponent<UILabel>();

        SceneInfoID = _PanelUIRoot.transform.FindChild("Window-MultiHunting/RoomInfo/SceneInfoId").GetComponent<UILabel>();

        //奖池FilpClock插件
        gamePrizeFlip = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Jackpot/FlipClockItem/").GetComponent<FlipClock>();
        gamePrizeFlip.y = 3;
        _treasureBox = GameObject.Find("BX/bx/BX_GameObject/Bone_di001/Bone_gai001");
        roomNo.text = string.Empty;
        roomMultiplier.text = string.Empty;
        // isSilver is true only when roomType is 5; it is passed to GetTotalReward to choose which
        // total the flip clock starts from.
        bool isSilver = GetModel<RoomModel>().roomType == 5 ? true : false;
        Utils.GetMain().StartCoroutine(gamePrizeFlip.FlipStart(_gameModel.GetTotalReward(isSilver)));
        money_up_index = 0;
        // Resets the static cannon-timeout counter on HuntingUI so each room entry starts counting
        // from zero.
        HuntingUI.t_start = 0;
        HuntingUI.cannonTimeoutState = CannonTimeoutState.Counting;

        waterObj = GameObject.Find("/UI Root/water");
        // Both speed states start idle on entry, so the rapid-fire button is usable at once in the
        // new room.
        _enmChangeSpeed = eChangeSpeed.NormalSpeedShoot;
        _enmChangeCDTime = eChangeCDTime.NormalSpeedShoot;

        //每进入新场景计数器都重置
        GetControl<GamblingCtrl>().ResetBoutCount();

        _bStartLockShoot = false;
        _WeaponSkillTime = 0;
        // Syncs _iCountBomb and the bomb label from BombPartbonus before any bomb click can be
        // handled.
        SetBombSpriteState();


        #region 默认BossFish元素初始化
        _bossFishHintObj = GameObject.Find("/UI Root/Panel-Compatible/BossFishHint");
        _bossFishHintBoseBg = _bossFishHintObj.transform.FindChild("word/word_boss").GetComponent<UISprite>();
        _bossFishMoney = _bossFishHintObj.transform.FindChild("word/word_money").GetComponent<UILabel>();
        _bossFishHintWord = _bossFishHintObj.transform.FindChild("word").GetComponent<TweenScale>();
        _bossFishHintLine1 = _bossFishHintObj.transform.FindChild("line_boss1").GetComponent<TweenPosition>();
        _bossFishHintLine2 = _bossFishHintObj.transform.FindChild("line_boss2").GetComponent<TweenPosition>();

        //boss出现的鬼火
        flameSpriteRender = _bossFishHintObj.transform.FindChild("Flame").GetComponent<SpriteRenderer>();
        // The flame is scaled 100× and put on the foreground layer with sorting order 8, which
        // sets its draw order among sprites on that layer.
        flameSpriteRender.transform.localScale = new Vector3(100f, 100f, 1);
        flameSpriteRender.gameObject.SetActive(false);
        flameSpriteRender.gameObject.layer = LayerMask.NameToLayer("foreground");
        flameSpriteRender.sortingOrder = 8;
        // Loads every sprite under the Flame folder. PlayFlame refuses to run with fewer than 4,
        // because Update's last phase counts from Length - 4.
        flameSprites = Resources.LoadAll<Sprite>("Sprites/_StaticPics/Flame/");
        #endregion

        #region 大奖赛排行按钮
        _titleBool = true;
        _TitleObj = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Jackpot/Title").gameObject;
        _titleBg = _TitleObj.transform.FindChild("titleBg").GetComponent<UISprite>();
        _WinnersObj = _TitleObj.transform.FindChild("Winners").gameObject;
        _WinnersObj.SetActive(false);
        // Five labels, indexed by rank - 1 in Winners.
        RankingStr = new string[] { "一等奖", "二等奖", "三等奖", "四等奖", "五等奖" };
        _FilpClockItemObj = _PanelUIRoot.transform.FindChild("Window-MultiHunting/Jackpot/FlipClockItem").gameObject;
        // Reassigns the same FlipClock component found earlier from the FlipClockItem node and
        // sets y to 3 again.
        gamePrizeFlip = _FilpClockItemObj.GetComponent<FlipClock>();
        gamePrizeFlip.y = 3;
        #endregion

        //切换场景时显示一下
        if (null == _loading)
        {
            // The loading overlay is looked up only once and hidden; BackToHall and
            // QuitGameBackToHall repeat the lookup if it is still null.
            _loading = GameObject.Find("UI Root/Panel-Compatible/Loading").gameObject;
            _loading.SetActive(false);
        }

        //检查房间是否初始化 核弹是否显示
        ShowNucBombNumUI();
    }

    /// <summary>
    /// Returns a point whose x is fixed at point.x - 128 * _fRandomNum and whose y is redrawn from
    /// 20 to 820 on each pass. A candidate is kept once the angle Utils.AngleEx gives for point,
    /// the candidate and the reference axis meets the side's condition.
    /// </summary>
    public Vector3 GenerateRandowPoint(Vector3 point)
    {
        float fX;
        float fY;
        float fZ;
        for (; ; )
        {
            fX = point.x - 128F * _fRandomNum;
            fY = UnityEngine.Random.Range(20F, 820F);
            fZ = 0F;

            //机械臂需要朝反方向射击
            float angle = 0;
            // With _fRandomNum == 1, the angle is measured against Vector3.left and is accepted
            // only when it is 50 or less, or 310 or more. Otherwise it is measured against
            // Vector3.right and accepted only when it is 50 or less.
            if (_fRandomNum == 1)
            {
                angle = Utils.AngleEx(point, new Vector3(fX, fY, fZ), Vector3.left);
                if (angle < 310F && angle > 50F)
                {
                    continue;
                }
            }
            else
            {
                angle = Utils.AngleEx(point, new Vector3(fX, fY, fZ), Vector3.right);
                if (angle > 50F)
                {
                    continue;
                }
            }

            break;
        }

        return new Vector3(fX, fY, fZ);
    }


    /// <summary>
    /// Builds a competitor record with fixed values and adds it through CompetitorCtrl. The yield
    /// break only makes the method an iterator, so it can be started with StartCoroutine;
    /// everything runs in its first step.
    /// </summary>
    private IEnumerator TestFish()
    {
        Hashtable data = new Hashtable();
        data["userId"] = "14";
        data["name"] = "cd03";
        data["seatId"] = 1;
        data["bRobot"] = 1;
        data["cash"] = 10000;

        Hashtable autoHunting = new Hashtable();
        ArrayList fishs = new ArrayList();
        fishs.Add("1");
        fishs.Add("3");
        fishs.Add("6");
        fishs.Add("9");
        // autoHunting is stored in data before its keys are filled in; because Hashtable is a
        // reference type, the entries added afterwards are visible through data too.
        data["autoHunting"] = autoHunting;
        autoHunting["userId"] = "14";
        autoHunting["fishs"] = fishs;
        GetControl<CompetitorCtrl>().AddCompetitor(14, data);
        yield break;
    }

    protected override void LevelQuit()
    {
        // Clearing both bomb flags stops Update from treating the first tap in the next scene as a
        // bomb aim.
        _huntCtrl._setBombReadForAim = false;
        _huntCtrl._bBombStartFlag = false;

        ModelMgr.GetModel<SceneModel>().sceneId = string.Empty;
        _enmChangeSpeed = eChangeSpeed.NormalSpeedShoot;
        _enmChangeCDTime = eChangeCDTime.NormalSpeedShoot;
        // Empties the flying-coin pool so no coin objects carry over past this level.
        FlyConinPool.GetFlyCoinPool().ClearPool();
    }


    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            //房间信息更新通知
            case Evt.ROOM_INFO_UPDATE:
                // The public and private room panels are mutually exclusive, so exactly one of
                // them is shown.
                publicRoomInfoObj.SetActive(!_playerModel.IsEnterPrivateRoom);
                privateRoomInfoObj.SetActive(_playerModel.IsEnterPrivateRoom);
                int vid = _rationRoomCtrl.GetVirRoomIdByBet(_roomModel.betX, _roomModel.Id);
                roomNo.text = vid.ToString();
                // Shows the multiplier as betX * 10; for example, betX 5 displays as 50.
                roomMultiplier.text = _roomModel.betX * 10 + " 倍场";
                if (_playerModel.IsEnterPrivateRoom)
                {
                    // In private rooms, the invite code and the room's own multiplier fill the
                    // private panel's labels.
                    privateRoomInfoObj.transform.FindChild("roomInfo").GetComponent<UILabel>().text = string.Format("房间号:{0}", _roomModel.CurPrivateRoomInfo.InvateCode);
                    privateRoomInfoObj.transform.FindChild("muliteInfo").GetComponent<UILabel>().text = _roomModel.CurPrivateRoomInfo.Multiply + " 倍场";
                }
                break;
            case Evt.ROOM_TREASURYBAG_UPDATE:
                FillTreasuryBag(_roomModel.TreasuryBag);
                break;
            //奖池更新
            case Evt.ROOM_PARTYJP_UPDATE:
                UpdateJackpot();
                break;

            case Evt.ROOM_TOURNAMENT_CP_HIDE:
                // Passing false hides the normal room UI and shows the match panel; see
                // HideOrShowItemsForMatch for the full set.
                HideOrShowItemsForMatch(false);
                break;

            //炸弹状态图标、按钮设置
            case Evt.DATA_UPDATE_INFO_BOMB_PAT:
                // The label is found only in LevelInit, so a bomb update that arrives before then
                // is dropped.
                if (_labBombObj == null) break;
                SetBombSpriteState();
                break;

            //炸弹使用请求
            case Evt.CMD_START_THROW_ONEBOMB:
                if (_bombIcon != null)
                {
                    // The parameter must be a boxed Vector3; any other type makes the unboxing
                    // cast throw. The bomb icon's parent position is passed as the second point.
                    Vector3 t = (Vector3)param;
                    Utils.GetMain().StartCoroutine(ThrowOneBomb(t, _bombIcon.transform.parent.transform.position));
                }
                break;

            //取消炸弹请求
            case Evt.CMD_CANCLE_EXPLOREBOMB:
                CancelBombExplod();
                break;
            case Evt.SCENEINFO_ID:
                // The parameter must be a string, or the cast throws.
                SceneInfoID.text = (string)param;
                break;

            case Evt.LOCKFISHING_TURNONOFF:
                // The event toggles lock shooting exactly as a button click would, including the
                // 0.5-second debounce.
                ButtonLockShootOnClick();
                if (!_bStartLockShoot)
                {
                }
                else
                {
                    GameObject hud = MyCursor.showDetailSignFish;
                    if (hud != null)
                    {
                    }
                }
                break;

            case Evt.ROOM_BOSS_FISH_HINT:
                {
                    Fish fish = param as Fish;
                    // The payout is fish.cost * betX truncated to an int; a cost of 300 at betX 2
                    // shows 600, wrapped in the label's italic markup.
                    int _fMoney = (int)(fish.cost * _roomModel.betX);
                    _bossFishMoney.text = "[i]" + @Utils.FormatMoneyWithOutMoneyChar(_fMoney.ToString()) + "[/i]";
                    Debug.Log("**********ROOM_BOSS_FISH_HINT money:" + _bossFishMoney.text);
                    // The hint is suppressed only when CurrentGameId is 1 and a private room is
                    // set with a nonzero RoomType; any other combination plays it.
                    if (_playerModel.CurrentGameId != 1 || _roomModel.CurPrivateRoomInfo == null || _roomModel.CurPrivateRoomInfo.RoomType == 0)
                    HintBossFish(fish.typeId);
                }
                break;
            
            case Evt.CMD_REWARD_WIN_REPEAT:
                // Each repeat event flips the jackpot area between the flip clock and the winners
                // line.
                AutoChangeAward();
                break;
            case Evt.BULLET_AWARD_SHOW:
                {
                    // SHOW and UPDATE rebuild the winners line the same way.
                    SetAwardWindow();
                }
                break;

            case Evt.BULLET_AWARD_UPDATE:
                {
                    SetAwardWindow();
                }
                break;
            case Evt.EXIT_CURRENT:
                break;
            case Evt.CMD_MY_LOCK_BUTTON_ON_CLICK:
                ButtonLockShootOnClick();
                break;
            case Evt.CMD_MY_PROPITEM_NUM_CHANGE:
                ShowNucBombNumUI();
                break;
            case Evt.CMD_ROOM_BACK_TO_HALL:
                // The parameter must be a boxed bool; false skips the confirmation dialog and
                // leaves at once.
                bool isShow = (bool)param;
                BackToHall(isShow);
                break;
            case Evt.DATA_LOADING:
                bool bShow = (bool)param;
                // The curtain is raised only when the overlay goes from hidden to shown, and
                // dropped only when it goes from shown to hidden. Repeated posts with the same
                // value therefore send no extra curtain events.
                if (bShow)
                {
                    if (null != _loading)
                        if (!_loading.activeSelf)
                        {
                            _loading.SetActive(true);
                            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);//禁止用户操作
                        }
                }
                else
                {
                    if (_loading.activeSelf)
                    {
                        _loading.SetActive(false);
                        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);//允许用户操作
                    }
                }
                break;
            default:
                break;
        }
    }

    #region 主界面按钮
    /// <summary>
    /// Ignored while Config.pause is set, like the other action-bar handlers in this region.
    /// </summary>
    public void ButtonRechargeOnClick()
    {
        if (Config.pause)
        {
        }
        else
        {
            HideComboButtons();
        }
    }

    public void SetBombSpriteState()
    {
        // The cast truncates, so a bonus of 2.9 counts as 2 usable bombs, while the label keeps
        // the fractional part.
        _iCountBomb = (int)_playerModel.BombPartbonus;
        _labBombObj.text = Utils.NoRoundEx(_playerModel.BombPartbonus, 2).ToString();
    }

    /// <summary>
    /// Shows the icon at half scale and plays its animator's state 0. After 0.5 seconds, it shrinks
    /// the icon from 0.5 to zero over 0.8 seconds and grows the button from 1 to 1.2 over 1 second.
    /// </summary>
    public IEnumerator ThrowOneBomb(Vector3 _startPos, Vector3 _endPos)
    {
        if (_bombIcon == null || _bombAnimCurve == null) yield return null;

        _bombIcon.gameObject.SetActive(true);
        _bombIcon.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        Animator anim = _bombIcon.GetComponent<Animator>();
        anim.Play(0);
        
        yield return new WaitForSeconds(0.5f);//等待动画播放完

        TweenScale tweenBombScale = _bombIcon.GetComponent<TweenScale>();
        tweenBombScale.delay = 0;
        tweenBombScale.duration = 0.8f;
        // The chained assignment sets from to half scale; the next line then overwrites to, so the
        // tween runs from 0.5 down to zero.
        tweenBombScale.from = tweenBombScale.to = new Vector3(0.5f, 0.5f, 0.5f);
        tweenBombScale.to = Vector3.zero;
        // ResetToBeginning rewinds each tween, so every throw replays from its from value instead
        // of resuming a finished tween.
        tweenBombScale.ResetToBeginning();
        tweenBombScale.enabled = true;

        TweenScale tweenBombScale2 = _bombIcon.transform.parent.GetComponent<TweenScale>();
        tweenBombScale2.delay = 0F;
        tweenBombScale2.duration = 1F;
        tweenBombScale2.from = Vector3.one;
        tweenBombScale2.to = new Vector3(1.2f, 1.2f, 1.2f);
        tweenBombScale2.ResetToBeginning();
        tweenBombScale2.enabled = true;

       
    }
    //动画表现完毕后才能发送后续消息
    private void ThrowOneBombFinish()
    {
        if (_bombIcon == null || _bombAnimCurve == null) return;
        _bombIcon.gameObject.SetActive(true);
    }

    public void ButtonRankOnClick()
    {
        if (Config.pause)
        {
        }
        else
        {
            HideComboButtons();
        }
    }

    /// <summary>
    /// Posts CMD_SHOW_HELP for another view to open the help panel; nothing is opened here.
    /// </summary>
    public void ButtonHelpOnClick()
    {
        if (Config.pause)
        {
        }
        else
        {
            HideComboButtons();
            EventManager.PostEvent(Evt.CMD_SHOW_HELP, null);
        }
    }

    public void ButtonSettingOnClick()
    {
        if (Config.pause)
        {
        }
        else
        {
            HideComboButtons();
            EventManager.PostEvent(Evt.CMD_SHOW_SETTING, null);
        }
    }

    public void ButtonFullScreenOnClick()
    {
        if (Config.pause)
        {
        }
        else
        {
            HideComboButtons();
            // Flips Screen.fullScreen each time, so two clicks return to the starting mode.
            Screen.fullScreen = !Screen.fullScreen;
        }
    }

    public void BackToHallButtonOnClick()
    {
        // Uses the default isShow of true, so the button always goes through the confirmation
        // dialog.
        BackToHall();
    }

    public void ShareButtonOnClick()
    {
        // Returns early when sharing is disabled or the icon file is missing on disk, because the
        // share content needs a local image path.
        if (!Config.IsCanShare)
        {
            return;
        }
        if (!File.Exists(Config.IconUrl))
        {
            Debug.LogError("icon url is null!url:" + Config.IconUrl);
            return;
        }
        ShareContent share = new ShareContent();
        share.SetImagePath(Config.IconUrl);
        share.SetUrl(Config.appDonaloadUrl);
        // The share type 4 is passed through to ShareContent unchanged.
        share.SetShareType(4);
        if (_roomModel.IsPrivateRoom)
        {
            string title = string.Format("【房间号:{0}】", _roomModel.CurPrivateRoomInfo.InvateCode);
            share.SetTitle(title);
            var content = string.Empty;
            // MinCarryMoney above zero selects the template that includes the carry requirement.
            // TimeDuration is divided by 60 for the minutes field, so 1800 gives 30.
            if (_roomModel.CurPrivateRoomInfo.MinCarryMoney > 0)
            {
                content = string.Format(Word.SHARE_PRIVATE_GAME_INFO, (_roomModel.CurPrivateRoomInfo.TimeDuration / 60).ToString(), _roomModel.CurPrivateRoomInfo.Multiply, _roomModel.CurPrivateRoomInfo.MinCarryMoney);
            }
            else
            {
                content = string.Format(Word.SHARE_PRIVATE_GAME_INFO_NO_MONEY, (_roomModel.CurPrivateRoomInfo.TimeDuration / 60).ToString(), _roomModel.CurPrivateRoomInfo.Multiply);
            }

            share.SetText(content);
        }
        else
        {
            share.SetTitle(string.Format("【{0}】", "渔乐厅"));
            share.SetText(string.Format(Word.SHARE_GAME_INFO, "渔乐厅"));
        }

        // The content is wrapped with false and posted to the share UI, which performs the actual
        // share.
        MyShareContent shareEx = new MyShareContent(share, false);
        EventManager.PostEvent(Evt.CMD_SHOW_SHARE_UI, shareEx);
    }

    /// <summary>
    /// 退出回到大厅
    /// </summary>
    private void BackToHall(bool isShow = true)
    {
        // The timeout notice is hidden so it does not sit over the dialog; CancelBackToHall shows
        // it again.
        HideComboButtons();
        if (HuntingUI.timeOutNotice != null)
        {
            HuntingUI.timeOutNotice.transform.gameObject.SetActive(false);
        }
        if (isShow)
        {
            if (noticeWithButton != null)
            {
                // Both dialog buttons Destroy the dialog, and Unity's == null then reports true,
                // so this reuse branch only runs while an earlier dialog still exists.
                noticeWithButton.SetActive(true);
                EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);//禁止用户操作
            }
            else
            {
                // Creates the dialog from Resources under the hunting window, then resets its
                // local position and scale so it sits centred at prefab size.
                noticeWithButton = Instantiate(Resources.Load("Prefabs/UI/Shared/NoticeConfirm")) as GameObject;
                noticeWithButton.transform.parent = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting").transform;
                noticeWithButton.transform.localPosition = Vector3.zero;
                noticeWithButton.transform.localScale = Vector3.one;
                // Makes sure the loading overlay is found, because QuitGameBackToHall shows it
                // once the player confirms.
                if (null == _loading)
                {
                    _loading = GameObject.Find("UI Root/Panel-Compatible/Loading").gameObject;
                    _loading.SetActive(false);
                }
                UILabel uiLabel = noticeWithButton.transform.FindChild("UILabel - Content").GetComponent<UILabel>();
                uiLabel.text = Word.QUIT_ROOM;

                UIButton uiBtn = noticeWithButton.transform.FindChild("Button - Apply").GetComponent<UIButton>();
                EventDelegate.Add(uiBtn.onClick, () =>
                {
                    QuitGameBackToHall();
                });

                UIButton uiBtn2 = noticeWithButton.transform.FindChild("Button - Cancel").GetComponent<UIButton>();
                EventDelegate.Add(uiBtn2.onClick, () =>
                {
                    CancelBackToHall();
                });
                EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);//禁止用户操作
            }
        }
        else
        {
            QuitGameBackToHall();
        }
    }

    /// <summary>
    /// Unpauses the game, clears other players' bullets and all fish, shows the loading overlay and
    /// destroys the dialog. It then sends the EnterHall packet and starts the hall timer; the
    /// overlay is left on here.
    /// </summary>
    private void QuitGameBackToHall()
    {
        Config.pause = false;
        Debug.Log("BackToHall#1111");
        //清除渔场中其他玩家的子弹
        ViewMgr.GetView<CannonView>().RemoveOtherBullet();
        Debug.Log("BackToHall#2222");

        GetControl<ActiveFishCtrl>().ClearAllFishs();
        Debug.Log("BackToHall#3333");
        if (null == _loading)
        {
            _loading = GameObject.Find("UI Root/Panel-Compatible/Loading").gameObject;
        }
        _loading.SetActive(true);
        Destroy(noticeWithButton);

        Hashtable args = Packing.EnterHall(0);
        Utils.GetNetwork().SendPacket(args);

        Debug.Log("BackToHall#4444");
        GetControl<HallCtrl>().StartGameTiming();
    }

    /// <summary>
    /// Reverses BackToHall: it unpauses, destroys the dialog, lifts the curtain and restores the
    /// timeout and general notices that were hidden.
    /// </summary>
    private void CancelBackToHall()
    {
        Config.pause = false;
        Destroy(noticeWithButton);
        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);//允许用户操作
        if (HuntingUI.timeOutNotice != null)
        {
            HuntingUI.timeOutNotice.transform.gameObject.SetActive(true);
        }
        if (HuntingUI.notice != null)
        {
            HuntingUI.notice.SetActive(true);
        }
    }


    private void HideComboButtons()
    {
    }
    #endregion 主界面按钮

    #region UI显示相关

    private void UpdateJackpot()
    {
        bool isSilver = GetModel<RoomModel>().roomType == 5 ? true : false;
        int rew = _gameModel.GetTotalReward(isSilver);
        // Totals of up to 8 digits get width 9 and longer totals get width 8. For example,
        // 12345678 gets 9 and 123456789 gets 8.
        gamePrizeFlip.width = rew.ToString().Length <= 8 ? 9 : 8;
        Utils.GetMain().StartCoroutine(gamePrizeFlip.FlipStart(rew));
    }
    #endregion 

    #region UI显隐相关
    /// <summary>
    /// 大奖赛状态变化时要隐藏、显示相关UI内容
    /// </summary>
    /// <param name="show">是否显示</param>
    private void HideOrShowItemsForMatch(bool show)
    {
        // With show false, the only value used in this class, it hides party bonus, task, room
        // info and scene countdown, and shows the match panel and the background countdown.
        // TaskOpened is hidden either way.
        GameObject _PanelUIRoot = GameObject.Find("/UI Root/Panel-UI");
        GameObject _PanelBackgroundRoot = GameObject.Find("/UI Root/Panel-Background");

        _PanelBackgroundRoot.transform.FindChild("UI/PartyBonus").gameObject.SetActive(show);
        _PanelBackgroundRoot.transform.FindChild("UI/SceneInfo/CountDown").gameObject.SetActive(!show);

        _PanelUIRoot.transform.FindChild("Window-MultiHunting/TaskOpened(Clone)").gameObject.SetActive(false);
        _PanelUIRoot.transform.FindChild("Window-MultiHunting/TaskClosed(Clone)").gameObject.SetActive(show);

        _PanelUIRoot.transform.FindChild("Window-MultiHunting/RoomInfo").gameObject.SetActive(show);

        _PanelUIRoot.transform.FindChild("Window-MultiHunting/MatchRoomInfo").gameObject.SetActive(!show);
        MatchNoticeModel model = GetModel<MatchNoticeModel>();
        // mType 1 selects the first round prefix and any other value the second; the round number
        // and suffix follow.
        _PanelUIRoot.transform.FindChild("Window-MultiHunting/MatchRoomInfo/Script").GetComponent<UILabel>().text =
            (model.PrepareInfo.mType == 1 ? "定时赛第" : "人满即开赛第") + model.PrepareInfo.round + "轮";

        _PanelUIRoot.transform.FindChild("Window-MultiHunting/SceneInfo/CountDown").gameObject.SetActive(show);
    }
    #endregion

    #region 技能相关
    public void ButtonFrozenOnClick()
    {
        // Only shows a NoticeCtrl text notice using the sprite name word_sxzb.
        _noticeCtrl.ShowNoticeText(null, true, 1, "word_sxzb");
    }
    public void ButtonReportOnClick()
    {
        EventManager.PostEvent(Evt.SCENE_BILL_DISPLAY, true);
    }

    //射速技能(变为极速射击)
    public void ButtonMaxSpeedOnClick()
    {
        // Accepted only while the cooldown is idle. It zeroes both timers, starts rapid fire and
        // cooldown together, and posts CMD_START_MAXFIRESHOOT true; Update posts false when the 30
        // seconds run out.
        if(_enmChangeCDTime == eChangeCDTime.NormalSpeedShoot)
        {
            maxSpeedTime = 0;
            _enmChangeSpeed = eChangeSpeed.MaxSpeedShoot;
            CDSpeedTime = 0F;
            _enmChangeCDTime = eChangeCDTime.SpeedCoolDown;
            EventManager.PostEvent(Evt.CMD_START_MAXFIRESHOOT, true);
        }
    }

    //技能相关
    public void ButtonLockShootOnClick()
    {
        if (Time.fixedTime - _WeaponSkillTime < SKILLCOOLDOWNTIME)
        {
            return;
        }

        _WeaponSkillTime = Time.fixedTime;
        if (_bStartLockShoot)
        {
            //当前为追踪射击，此时关闭的话，重置数据
            _autoFishingCtrl.ResetLockFishHunting(false, ModelMgr.GetModel<AutoFishingModel>()._lockFishTarget);
        }

        // Any accepted toggle also leaves auto-hunting mode, so auto hunting and lock shooting are
        // never left running together.
        if (_autoFishingCtrl.Running())//执行自动射击 就关闭自动射击
        {
            _autoFishingCtrl.QuitAutoHuntingMode();
        }
        _bStartLockShoot = !_bStartLockShoot;
        _autoFishingCtrl.StartLockShootFish(_bStartLockShoot);

        // Broadcasts the new lock state after AutoFishingCtrl has been told, so listeners see the
        // settled value.
        EventManager.PostEvent(Evt.AUTOHUNTING_TOGGLELOCKSHOOT, _bStartLockShoot);

        if (_bStartLockShoot)//本地的点击
        {
            _bLockFishBtnBg.gameObject.SetActive(true);
            AudioClip clip = Resources.Load<AudioClip>(Word.SCENECLIPS_LOCK_FISH);
            AudioSource.PlayClipAtPoint(clip, _bLockFishBtnBg.transform.position, Config.audio_volume);
        }
        else
        {
            // Turning lock shooting off also resets the AutoFishingModel data.
            _bLockFishBtnBg.gameObject.SetActive(false);
            ModelMgr.GetModel<AutoFishingModel>().ResetInitData();
        }
    }

    //点击炸弹开始
    public void ButtonBombOnClick()
    {
        // A press while aiming, or while a bomb has started, cancels through
        // CMD_CANCLE_EXPLOREBOMB, which leads to CancelBombExplod. Otherwise it arms a normal bomb
        // when at least one whole bomb is held, and Update consumes the next tap as the aim.
        if (_huntCtrl._setBombReadForAim || _huntCtrl._bBombStartFlag)
        {
            EventManager.PostEvent(Evt.CMD_CANCLE_EXPLOREBOMB, null);
        }
        else
        {
            if (_iCountBomb >= 1)
            {
                _huntCtrl.IsNuclearBomb = false;
                _huntCtrl._setBombReadForAim = true;
                // Arming posts CMD_START_EXPLOREBOMB with false, while CancelBombExplod posts it
                // with true.
                EventManager.PostEvent(Evt.CMD_START_EXPLOREBOMB, false);
            }
        }
       
    }

    //核弹按钮点击
    public void NuclearBombButtonClick()
    {
        // Mirrors ButtonBombOnClick but sets IsNuclearBomb and gates on GetNucBombNum instead of
        // _iCountBomb.
        if (_huntCtrl._setBombReadForAim || _huntCtrl._bBombStartFlag)
        {
            EventManager.PostEvent(Evt.CMD_CANCLE_EXPLOREBOMB, null);
        }
        else
        {
            if (_playerModel.GetNucBombNum() >= 1)
            {
                _huntCtrl.IsNuclearBomb = true;
                _huntCtrl._setBombReadForAim = true;
                EventManager.PostEvent(Evt.CMD_START_EXPLOREBOMB, false);
            }
        }
       
    }

    //刷新核弹按钮
    private void ShowNucBombNumUI()
    {
        // Skipped until LevelInit has found the button. Below 1 nuclear bomb, the button is
        // disabled and the count hidden. The badge is 26 wide for counts under 10, 32 for counts
        // from 10 to 99, and 38 showing "99+" above that; for example, 7 shows 26 and "7".
        if (_btnNucBom == null)
        {
            return;
        }

        float num = _playerModel.GetNucBombNum();
        if (num >= 1)
        {
            _btnNucBom.enabled = true;
            _nucBomCountObj.SetActive(true);
        }
        else
        {
            _btnNucBom.enabled = false;
            _nucBomCountObj.SetActive(false);
        }

        //计算数量图片宽高
        if (num <= 99)
        {
            if (num < 10)
                _nucBombCoutBg.width = 26;
            else
                _nucBombCoutBg.width = 32;

            _nucBombCoutLable.text = num.ToString();
        }
        else
        {
            _nucBombCoutBg.width = 38;
            _nucBombCoutLable.text = "99+";
        }
    }

    public void CancelBombExplod()
    {
        // Clearing both flags stops Update from reading the next tap as an aim point.
        _huntCtrl._setBombReadForAim = false;
        _huntCtrl._bBombStartFlag = false;

        if (_bombAimIconObj.gameObject.activeSelf)
        {
            _bombAimIconObj.gameObject.SetActive(false);
        }
        if (_bombLineIconObj.activeSelf)
        {
            _bombLineIconObj.SetActive(false);
        }
        EventManager.PostEvent(Evt.CMD_START_EXPLOREBOMB, true);
    }
    #endregion

    public void BarChartOnClick()
    {
        // From hidden, it shows the hunting bar chart and hides the float chart; from shown, it
        // does the reverse.
        if (barChartIsHided == true)
        {
            barChartIsHided = false;
            EventManager.PostEvent(Evt.CMD_HIDE_FLOAT_CHART, null);
            EventManager.PostEvent(Evt.CMD_DISPLAY_HUNTING_BAR_CHART, null);
        }
        else
        {
            barChartIsHided = true;
            EventManager.PostEvent(Evt.CMD_SHOW_FLOAT_CHART, null);
            EventManager.PostEvent(Evt.CMD_HIDE_HUNTING_BAR_CHART, null);
        }
    }

    public void BarChartCloseOnClick()
    {
        // Acts only when the chart is showing, so closing an already hidden chart posts nothing.
        if (barChartIsHided == false)
        {
            barChartIsHided = true;
            EventManager.PostEvent(Evt.CMD_SHOW_FLOAT_CHART, null);
            EventManager.PostEvent(Evt.CMD_HIDE_HUNTING_BAR_CHART, null);
        }
    }
    #region Game Logical

    /// <summary>
    /// FillTreasuryBag scales the bag percentage by this to a negative angle; 0.5 gives -45.
    /// </summary>
    private const float MaxRotateDegree = 90;

    private void FillTreasuryBag(float percent)
    {
        float numPercent = percent > 1 ? 1 : percent;
        float formDegree = -1 * percent * MaxRotateDegree;
    }
    /// <summary>
    /// 设置背包旋转开
    /// </summary>
    /// <param name="degree"></param>
    public void UpdataTreasuryBag(float degree)
    {
        // Keeps the lid's x and y Euler angles and overwrites only z, so each call sets an
        // absolute angle rather than adding to the current one.
        Vector3 rotate = _treasureBox.transform.localRotation.eulerAngles;
        rotate.z = degree;
        _treasureBox.transform.localRotation = Quaternion.Euler(rotate);
    }
    #region 奖池中奖排行

    /// <summary>
    /// Both are assigned in PostInit alongside the other models and controllers.
    /// </summary>
    private RewardCtrl _rewardCtrl;
    private RewardModel _rewardModel;

    private GameObject _objChangeEffection;//特效
    #endregion

    private void SetAwardWindow()
    {
        // Walks at most the first 20 bills. SetAwardItem keeps the richest bill of rank 3 or
        // better in CurAwardBillInfo, and Winners then renders it.
        for (int i = 0; i < 20; i++)
        {
            if (i < _rewardModel.BulletBill.Count)
            {
                SetAwardItem(_rewardModel.BulletBill[i], i);
            }
        }
        Winners();
    }

    private void SetAwardItem(AwardBill awardInfo, int index)
    {
        // Bills ranked 4 or lower never replace the current winner.
        if (awardInfo.rank > 3)
        {
            return;
        }

        // CurAwardBillInfo persists between calls and is replaced only by a larger amount. With a
        // current 50000, a rank-2 bill of 80000 replaces it, while a rank-4 bill of 90000 is
        // skipped above.
        if (_rewardModel.CurAwardBillInfo.money < awardInfo.money)
        {
            _rewardModel.CurAwardBillInfo = awardInfo;
        }
    }
    /// <summary>
    /// 自动切换前后期
    /// </summary>
    private void AutoChangeAward()
    {
        if (_titleBool)
        {
            // Requests fresh award data, rebuilds the winners line from the current bill and
            // switches to it; the next repeat event switches back to the flip clock.
            _rewardCtrl.RequestAward();
            SetAwardWindow();
            HouBtnOnClick();
        }
        else
        {
            QianBtnOnClick();
        }
    }
    private void QianBtnOnClick()
    {
        _titleBool = true;
        _titleBg.spriteName = "bg_jackpot1";
        // MakePixelPerfect resizes the sprite to the new sprite's native size after the name
        // change.
        _titleBg.MakePixelPerfect();
        _FilpClockItemObj.SetActive(true);
        _WinnersObj.SetActive(false);
    }
    private void HouBtnOnClick()
    {
        _titleBool = false;
        _titleBg.spriteName = "bg_jackpot2";
        _titleBg.MakePixelPerfect();
        _FilpClockItemObj.SetActive(false);
        _WinnersObj.SetActive(true);
    }
    private void ChangeEffect()
    {
        // Shows the effect and hides it 3 seconds later; RawChangeEffect checks it again because
        // it may be destroyed during the wait.
        if (_objChangeEffection == null)
        {
            return;
        }
        _objChangeEffection.SetActive(true);
        Utils.GetMain().StartCoroutine(RawChangeEffect());
    }

    private IEnumerator RawChangeEffect()
    {
        yield return new WaitForSeconds(3);
        if (_objChangeEffection != null)
        {
            _objChangeEffection.SetActive(false);
        }
    }

    private void Winners()
    {
        if (_rewardModel.CurAwardBillInfo == null)
        {
            return;
        }
        AwardBill info = _rewardModel.CurAwardBillInfo;
        // The amount is divided by 10000 and truncated for the ten-thousand unit in the label, so
        // 123456 shows as 12.
        int money =(int)( info.money / 10000);
        UILabel winnersLabel1 = _WinnersObj.transform.FindChild("WinLabel").gameObject.GetComponent<UILabel>();
        // The name is cut by Utils.GetSubString with length 10 and the "..." marker. The prize
        // label is RankingStr[rank - 1], so rank 2 reads the second entry.
        string content = string.Format("{0}\n喜获{1}{2}万", Utils.GetSubString(info.name, 10, "...", showLastAppendStr: false), RankingStr[info.rank - 1],money);
        winnersLabel1.text =content;
    }
    #endregion


    private IEnumerator BossFishHintClose()
    {
        // Plays the lines backward 2.5 seconds after HintBossFish, then hides the whole hint 0.5
        // seconds later. Each wait is followed by a null check, since the objects may be gone by
        // then.
        yield return new WaitForSeconds(2.5f);
        if (_bossFishHintLine1 == null || _bossFishHintLine2 == null)
        {
            yield break;
        }
        _bossFishHintLine1.delay = 0f;
        _bossFishHintLine1.PlayReverse();
        _bossFishHintLine2.delay = 0f;
        _bossFishHintLine2.PlayReverse();

        yield return new WaitForSeconds(0.5f);
        if (_bossFishHintLine1 == null || _bossFishHintLine2 == null ||_bossFishHintObj==null)
        {
            yield break;
        }
        _bossFishHintLine1.enabled = false;
        _bossFishHintLine2.enabled = false;
        _bossFishHintObj.SetActive(false);
    }
    private void HintBossFish(int fishId)
    {
        // Builds the sprite name from fishId + 1, so fishId 24 uses word_fish25.
        _bossFishHintBoseBg.spriteName = "word_fish" + (fishId + 1); ;
        _bossFishHintBoseBg.MakePixelPerfect();
        _bossFishHintBoseBg.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        _bossFishHintObj.SetActive(true);
        _bossFishHintWord.PlayForward();
        // Both lines start 0.5 seconds after the title scale-in, and PlayFlame waits the same 0.5
        // seconds before showing the flame.
        _bossFishHintLine2.delay = .5f;
        _bossFishHintLine2.enabled = true;
        _bossFishHintLine2.PlayForward();
        _bossFishHintLine1.delay = .5f;
        _bossFishHintLine1.enabled = true;
        _bossFishHintLine1.PlayForward();
        Utils.GetMain().StartCoroutine(PlayFlame());
        Utils.GetMain().StartCoroutine(BossFishHintClose());
		AudioClip clip = null;
        // Fish type 24 gets its own arrival clip; every other boss uses the common one.
        if (fishId == 24)
        {
            clip = Resources.Load<AudioClip>(Word.SCENECLIPS_BOSSCLIPS_RONGYANBOSS_COMING);
        }
        else
        {
            clip = Resources.Load<AudioClip>(Word.SCENECLIPS_BOSSCLIPS_BOSS_COMING);
        }
        AudioSource.PlayClipAtPoint(clip, Vector3.zero, Config.audio_volume);
        Utils.GetMain().PlayResultBgm(2);
    }

    private void BossFishHintLine1Fish()
    {
        // Removes itself from both tweens' finished lists so it runs once. It then plays both
        // lines backward after 2.5 seconds and registers BossFishHintLine2Fish to hide the hint
        // when they finish.
        _bossFishHintLine1.RemoveOnFinished(new EventDelegate(BossFishHintLine1Fish));
        _bossFishHintLine2.RemoveOnFinished(new EventDelegate(BossFishHintLine1Fish));
        _bossFishHintLine1.delay = 2.5f;
        _bossFishHintLine1.PlayReverse();
        _bossFishHintLine2.delay = 2.5f;
        _bossFishHintLine2.PlayReverse();

        _bossFishHintLine1.SetOnFinished(BossFishHintLine2Fish);
        _bossFishHintLine2.SetOnFinished(BossFishHintLine2Fish);
    }
    private void BossFishHintLine2Fish()
    {
        // Unhooks itself, stops both line tweens and hides the hint object.
        _bossFishHintLine1.RemoveOnFinished(new EventDelegate(BossFishHintLine2Fish));
        _bossFishHintLine2.RemoveOnFinished(new EventDelegate(BossFishHintLine2Fish));
        _bossFishHintLine1.enabled = false;
        _bossFishHintLine2.enabled = false;
        _bossFishHintObj.SetActive(false);
    }

    private SpriteRenderer flameSpriteRender;
    private Sprite[] flameSprites;
    /// <summary>
    /// isFlamePlay gates the frame stepping in Update; flameTime is the time since the flame
    /// started and flameIndex the sprite currently shown.
    /// </summary>
    private bool isFlamePlay;
    private float flameTime;
    private int flameIndex;

    private IEnumerator PlayFlame()
    {
        yield return new WaitForSeconds(0.5f);
        // Bails out with fewer than 4 sprites, because Update's last phase indexes from Length -
        // 4.
        if (flameSprites == null || flameSprites.Length < 4||flameSpriteRender==null)
        {
            yield break;
        }
        isFlamePlay = true;
        flameTime = 0;
        flameIndex = 0;
        if (flameSprites[0] != null)
        {
            flameSpriteRender.sprite = flameSprites[0];
        }
        flameSpriteRender.gameObject.SetActive(true);

    }

    public void StopFlame()
    {
        // Called by Update once the frame index runs past the last sprite, and hides the renderer.
        isFlamePlay = false;
        if (flameSpriteRender != null)
        {
            flameSpriteRender.gameObject.SetActive(false);
        }
    }

    public override void Update()
    {
        base.Update();

        // The tap after a bomb button aims the bomb there.
        if (_huntCtrl._setBombReadForAim && Input.GetMouseButtonDown(0))
        {
            // The flag is cleared before shooting, so one tap fires one bomb; the tap position is
            // passed as both arguments.
            _huntCtrl._setBombReadForAim = false;
            _huntCtrl.BombFishStartShoot(Input.mousePosition, Input.mousePosition);
        }

        if (isFlamePlay)
        {
            flameTime += Time.deltaTime;
            // All but the last 4 sprites last 0.07 seconds each, and the last 4 last 0.04 seconds.
            // With 20 sprites, index 16 is reached at 1.12 seconds, and at 1.28 seconds the index
            // is 20, which stops the flame.
            if (flameIndex < flameSprites.Length - 4)
            {
                flameIndex = (int)(flameTime / 0.07f);
            }
            else
            {
                flameIndex = flameSprites.Length - 4 + (int)((flameTime - ((flameSprites.Length - 4) * 0.07f)) / 0.04f);
            }
            if (flameIndex < flameSprites.Length)
            {
                if (flameSprites[flameIndex] != null && flameSpriteRender != null)
                {
                    flameSpriteRender.sprite = flameSprites[flameIndex];
                }
            }
            else
            {
                StopFlame();
            }
        }

        // The countdown label is found in LevelInit, so redraws wait for LevelInitDone.
        if (LevelInitDone)
        {
            if (_playerModel.IsEnterPrivateRoom && _seconds != ((int)_roomModel.Timer))
            {
                _seconds = (int)_roomModel.Timer;
                if (_seconds != 0)
                {
                    // Splits the seconds into hours, minutes and seconds; 3725 shows as 01:02:05.
                    privateRoomCutDownLbl.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)(_seconds / 3600), (int)((_seconds % 3600) / 60), (int)(_seconds % 60));
                }
                else
                {
                    privateRoomCutDownLbl.text = "00:00:00";
                }
            }
        }

        if(_enmChangeSpeed == eChangeSpeed.MaxSpeedShoot)
        {  
                maxSpeedTime += Time.deltaTime;                
                // The fast speed is reapplied every frame while rapid fire lasts, and the slow
                // speed is set once when it ends.
                _canonCtrl.SetCanonShootSpeed((int)eCanonSpeed.high);//客户端逻辑(最终影响外观的射速)                
                if(maxSpeedTime > MAXSPEEDDURTION)  //射速持续30S 后恢复正常射速
                {
                    _enmChangeSpeed = eChangeSpeed.NormalSpeedShoot;
                    EventManager.PostEvent(Evt.CMD_START_MAXFIRESHOOT, false);
                    _canonCtrl.SetCanonShootSpeed((int)eCanonSpeed.low);//客户端逻辑(最终影响外观的射速)
                }            
        }

        if(_enmChangeCDTime == eChangeCDTime.SpeedCoolDown)
        {
            CDSpeedTime += Time.deltaTime;
            //记录当前时间
            if (CDSpeedTime < NEXTCHANGESPEEDTIME)
            {
                if (_ChangeSpeedBg != null)
                {
                    _ChangeSpeedBg.invert = false;
                    // The gauge drains as the cooldown runs: at 45 of 90 seconds, fillAmount is
                    // 0.5.
                    _ChangeSpeedBg.fillAmount = 1 - (CDSpeedTime / NEXTCHANGESPEEDTIME);        
                }
            }
            else
            {
                // When the cooldown ends the state is reset and the button is full again.
                if (_ChangeSpeedBg != null)
                {
                    _ChangeSpeedBg.fillAmount = 1;
                }
                _enmChangeCDTime = eChangeCDTime.NormalSpeedShoot;
            }
        }

        // Passing true selects the per-frame step of UpdateBackgroundLocation; only LevelInit uses
        // false for the elapsed-time offset. Steps are per frame, not scaled by Time.deltaTime.
        if (Application.loadedLevel == 2)
        {
            UpdateBackgroundLocation(_lForeBackground, _ForeGround_RunOverTime, _ForgroundMoveSpeed, true);
            UpdateBackgroundLocation(_rForeBackground, _ForeGround_RunOverTime, _ForgroundMoveSpeed, true);
            UpdateBackgroundLocation(_lMidBackground, _BackGround_RunOverTime, _BackgroundMoveSpeed, true);
            UpdateBackgroundLocation(_rMidBackground, _BackGround_RunOverTime, _BackgroundMoveSpeed, true);
        }
    }
    /// <summary>
    /// 更新背景位置
    /// </summary>
    /// <param name="form">背景对象</param>
    /// <param name="RunOverTime">统一速度跑完一轮的时间</param>
    /// <param name="MoveSpeed">移动速度</param>
    /// <param name="bInit">是否初始化</param>
    private void UpdateBackgroundLocation(Transform form, float RunOverTime, double MoveSpeed, bool bInit = false)
    {
        if (!bInit)
        {
            //按房间已开始的时长推算初始位置
            int elapsed = _roomModel.RoomStartDurtion;
            // (int)RunOverTime must be nonzero or the modulo throws; LevelInit's values truncate
            // to 410 and 615. A room 500 seconds old gives 90 for the foreground, so it shifts
            // left by 90 * 0.0012 = 0.108.
            elapsed %= (int)RunOverTime;
            form.localPosition = new Vector3(form.localPosition.x - elapsed * (float)MoveSpeed, form.localPosition.y, form.localPosition.z);
        }
        else
        {
            //检查位置
            if (form.localPosition.x < BACKGROUND_LEFT_RANGE) //超出左边范围时，重置到移动至右边
            {
                form.localPosition = new Vector3(BACKGROUND_RIGHT_RANGE, form.localPosition.y, form.localPosition.z);
            }
            //开始移动
            form.localPosition = new Vector3(form.localPosition.x - (float)MoveSpeed, form.localPosition.y, form.localPosition.z);
        }
    }
}
