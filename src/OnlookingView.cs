/*
 * Runs the spectator view of a four-seat shooting room: it shows the other players' cannons,
 * replays their bullets and keeps the room, cost and countdown labels current. PostInit fetches
 * controls and models and subscribes to events; LevelInit then starts coroutines that load the
 * cannon and bullet prefabs and caches the battery UI nodes. Competitor enter and quit events
 * build or tear down a battery's cannon, waiting on the shared _removingCannon and _giveUp flags.
 * SHOW_BULLET events pass through ConvertData, which rotates the cannon, and then ShowBullet,
 * which spawns and tracks the bullet. Update refreshes the countdown once per frame after the
 * level is ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class OnlookingView : ViewBase
{
    private CannonCtrl _ctrl;
    private TimerCtrl _timerCtrl;
    private AutoFishingCtrl _autoFishingCtrl;

    private CannonModel _model;
    private RoomModel _roomModel;
    private PlayerModel _playerModel;
    private CompetitorModel _competitorModel;
    private AutoFishingModel _autoFishingModel;


    /// <summary>
    /// Number of bullet prefabs loaded by SafeInitBullet; one for each index BulletLevelToNum can
    /// return.
    /// </summary>
    private const int _bulletType = 5;
    private List<GameObject> _bullets;
    /// <summary>
    /// Holds the instantiated cannon for each occupied seat. ConvertData drops bullets whose seat
    /// has no entry, so a seat only fires after SetCannonInfo has run.
    /// </summary>
    private Dictionary<int, GameObject> _cannonDict;// key = seat No.
    /// <summary>
    /// Cached "Parts/Up" head sprite of each seat's cannon, keyed by 0-based seat like _cannonDict.
    /// </summary>
    private Dictionary<int, UISprite> _cannonHeadSprite;

    private const int CANONCOUNT = 4;
    /// <summary>
    /// Battery nodes Battery1 to Battery4, stored at index seat (battery number minus one).
    /// </summary>
    private GameObject[] _objBattery = new GameObject[CANONCOUNT];

    /// <summary>
    /// Cannon prefab for the room's current bet multiplier. SafeSetCannonInfo waits until this is
    /// loaded before it builds any cannon.
    /// </summary>
    private GameObject _goCannonBundle;// cache
    RatioRoomCtrl _rationRoomCtrl;
    private ActiveFishCtrl _activeFishCtrl;



    /// <summary>
    /// True while EmptyCannonInfo is removing a cannon. SafeSetCannonInfo waits on it, and every
    /// exit path of the removal clears it.
    /// </summary>
    bool _removingCannon = false;
    private GameObject mgpBG;
    private GameObject _objRoomInfo;

    /// <summary>
    /// Set by LevelQuit so a SafeSetCannonInfo coroutine still waiting for cannon data stops
    /// instead of building a cannon after the scene has changed.
    /// </summary>
    bool _giveUp = false;
    /// <summary>
    /// Reused path buffer for finding a battery's cannon instance in ShowBullet.
    /// </summary>
    private StringBuilder _strCannonPath;


    private UILabel _roomNo;
    private UILabel _roomMultiplier;
    private UILabel _SceneInfoID;
    private UILabel _roomAreaID;
    GameObject noticeWithButton = null;

    /// <summary>
    /// Last whole-second value written to the countdown label, so setTimer only rewrites the label
    /// when the value changes.
    /// </summary>
    private int _seconds;
    private RoomRankModel _RoomRankModel;
    private UILabel _countDownTimeLab;
    public OnlookingView()
    {
    }

    public override void PostInit()
    {
        _ctrl = GetControl<CannonCtrl>();
        _timerCtrl = GetControl<TimerCtrl>();
        _autoFishingCtrl = GetControl<AutoFishingCtrl>();
        _model = GetModel<CannonModel>();
        _roomModel = GetModel<RoomModel>();
        _playerModel = GetModel<PlayerModel>();
        _competitorModel = GetModel<CompetitorModel>();
        _autoFishingModel = GetModel<AutoFishingModel>();
        _activeFishCtrl = GetControl<ActiveFishCtrl>();
        _rationRoomCtrl = GetControl<RatioRoomCtrl>();
        _RoomRankModel = GetModel<RoomRankModel>();

        // Ties the view to scene level 5, the same level SafeProcessEvent checks before it handles
        // anything.
        SetSceneLevel(5);

        EventManager.RegisterEvent(Evt.SHOW_BULLET, this);
        EventManager.RegisterEvent(Evt.GENERATE_BULLET, this);
        EventManager.RegisterEvent(Evt.COMPETITOR_ENTER, this);
        EventManager.RegisterEvent(Evt.COMPETITOR_QUIT, this);
        EventManager.RegisterEvent(Evt.AUTOHUNTING_TOGGLE, this);
        EventManager.RegisterEvent(Evt.UPDATE_OTHERS_LEVER, this);
        EventManager.RegisterEvent(Evt.COMPETITOR_CHANGESEAT_ENTER, this);
        EventManager.RegisterEvent(Evt.AUTOHUNTING_TOGGLELOCKSHOOT, this);
        EventManager.RegisterEvent(Evt.SCENEINFO_ID, this);
        EventManager.RegisterEvent(Evt.ROOM_INFO_UPDATE, this);
        EventManager.RegisterEvent(Evt.USER_DETAIL_MONEY_UPDATE, this); //玩家信息更新
    }

    protected override void LevelInit()
    {
        // Cleared first so SafeSetCannonInfo coroutines started in this level do not stop at once.
        _giveUp = false;
        InitCannon();
        InitBullet();
    }

    protected override void LevelQuit()
    {
        _giveUp = true;
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        // Events arriving while another scene is loaded are dropped; the UI nodes this switch
        // touches exist only in level 5.
        if (Application.loadedLevel != 5)
        {
            return;
        }
        switch (evt)
        {
            case Evt.COMPETITOR_ENTER:
                // The enter event carries only the user id; the seat and labels are read from
                // CompetitorModel.
                int userId = (int)param;
                ShowOtherCompetitors(userId);
                break;

            case Evt.COMPETITOR_QUIT:
                RemoveOther(param as Competitor);
                break;

            case Evt.GENERATE_BULLET:
                _ctrl.GenerateBullet(param as System.Collections.Hashtable);
                break;

            case Evt.SHOW_BULLET:
                Bullet bulletInfo = param as Bullet;
                if (bulletInfo == null)
                {
                    Debug.LogError("no param for evt: GENERATE_BULLET");
                    return;
                }
                ShowBullet(bulletInfo, false);
                break;

            case Evt.AUTOHUNTING_TOGGLE:
                break;

            case Evt.UPDATE_OTHERS_LEVER:
                LeverInfo info = (LeverInfo)param;
                UpdateOthersLever(info.UserId, info.Lever);
                break;

            case Evt.SCENEINFO_ID:
                _SceneInfoID.text = (string)param;
                break;

            case Evt.ROOM_INFO_UPDATE:
                // Shows the virtual room number derived from the bet and the room id. The
                // multiplier label shows betX times ten, truncated, inside NGUI colour markup; for
                // example betX 0.5 displays 5.
                int mul = _rationRoomCtrl.GetVirRoomIdByBet(_roomModel.betX, _roomModel.Id);
                _roomNo.text = mul.ToString();
                _roomMultiplier.text = string.Format("[{0}]{1}[-]", "FEFFFF", (int)(_roomModel.betX*10));
                break;

            case Evt.AUTOHUNTING_TOGGLELOCKSHOOT:
                bool bStartLockShoot = (bool)param;
                // Battery nodes are numbered from 1 while seats are numbered from 0, as in
                // CannonView.
                int tmpCannonNodeIdx = _ctrl.GetSelfSeatNo() + 1;
                // For seat 3 the node index is 4, the last valid one; any higher seat has no
                // battery to update.
                if (tmpCannonNodeIdx > CANONCOUNT)
                {
                    return;
                }
                string goName = "Battery" + tmpCannonNodeIdx + "/BatteryPanel/Canon_LockRadia";
                GameObject btLockRadia = GameObject.Find("UI Root/Panel-UI/Window-MultiHunting/Battery/").transform.FindChild(goName).gameObject;
                btLockRadia.SetActive((bool)param);

                // AutoFishLog sits directly under the battery node, two levels above
                // Canon_LockRadia. It shows the "lock" sprite while lock-shoot is on and is hidden
                // when lock-shoot is turned off.
                GameObject lockState = btLockRadia.transform.parent.parent.Find("AutoFishLog").gameObject;
                if (null != lockState)
                {
                    if (bStartLockShoot)
                    {
                        lockState.SetActive(true);
                        lockState.GetComponent<UISprite>().spriteName = "lock";
                    }
                    else
                    {
                        lockState.SetActive(false);
                    }
                }

                break;
            case Evt.USER_DETAIL_MONEY_UPDATE:
                UpdatePlayerInfo();
                break;
        }
    }

    /// <summary>
    /// The coroutine is started before the UI lookups, but its body yields until the cannon name
    /// exists, so the lookups below normally finish first. All four batteries are hidden here and
    /// are shown again only as competitors enter.
    /// </summary>
    private void InitCannon()
    {
        Utils.GetMain().StartCoroutine(SafeInitCannon());

        Transform windowTrs = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting").transform;
        GameObject btnBack = windowTrs.Find("Buttons/BtnAction/BtnBack").gameObject;
        EventDelegate.Add(btnBack.GetComponent<UIButton>().onClick, this.BtnBackToHall);
        _objRoomInfo = windowTrs.FindChild("RoomInfo").gameObject;
        _roomNo = windowTrs.FindChild("RoomInfo/No").GetComponent<UILabel>();
        _roomMultiplier = windowTrs.FindChild("RoomInfo/Multiplier").GetComponent<UILabel>();
        _SceneInfoID = windowTrs.FindChild("RoomInfo/SceneInfoId").GetComponent<UILabel>();
        _SceneInfoID.text = GetModel<SceneModel>().sceneId;
        _roomAreaID = windowTrs.FindChild("RoomInfo/SceneArea").GetComponent<UILabel>();
        _countDownTimeLab = windowTrs.FindChild("CountDown/Time").GetComponent<UILabel>();
        for (int i = 0; i < CANONCOUNT; i++)
        {
            string name = "Battery" + (i + 1);
            GameObject obj = windowTrs.FindChild("Battery").transform.FindChild(name).gameObject;
            _objBattery[i] = obj;
            _objBattery[i].SetActive(false);
        }
        _playerModel.bOnLookingModel = true;
        _playerModel.bChangedSeat = false;
    }

    /// <summary>
    /// Polls once per frame until CannonModel knows a cannon name for the room's bet. It then loads
    /// that prefab into _goCannonBundle and creates fresh seat dictionaries, so later calls to
    /// SetCannonInfo and ConvertData depend on this having finished.
    /// </summary>
    private IEnumerator SafeInitCannon()
    {
        // ensure model info
        while (_model.GetNameByBetX(_roomModel.betX) == null)
        {
            yield return null;
        }

        _cannonDict = new Dictionary<int, GameObject>();
        _cannonHeadSprite = new Dictionary<int, UISprite>();
        string cannonName = _model.GetNameByBetX(_roomModel.betX);
        if (string.IsNullOrEmpty(cannonName))
        {
            Debug.LogError("can not find cannon by multiplier:" + _roomModel.betX);
            yield break;
        }
        _goCannonBundle = Resources.Load("Prefabs/Props/" + cannonName) as GameObject;//load resources
        // Deactivating the loaded asset makes each instance start inactive. SetCannonInfo
        // activates an instance only after InitInfo has parented it under the battery.
        _goCannonBundle.SetActive(false);// not active on self.
        List<Vector3> posList = new List<Vector3>();
        _model.UpdateCannonLeverN(0, 0);
    }

    private void InitBullet()
    {
        Utils.GetMain().StartCoroutine(SafeInitBullet());
    }

    private IEnumerator SafeInitBullet()
    {
        // Runs to completion as soon as it is started, because the only yield comes after the
        // loop.
        _bullets = new List<GameObject>();
        string name;
        // Loads myZidan01 to myZidan05, the bullets the pool recycles by name, so _bullets holds
        // exactly five prefabs, indexed 0 to 4 by BulletLevelToNum.
        for (int i = 1; i <= _bulletType; i++)
        {
            name = "myZidan" + i.ToString("d2");
            GameObject bullet = Resources.Load("Prefabs/Bullet/" + name) as GameObject;
            // Stored inactive so clones stay hidden until Bullet_U3D.Init sets them up.
            bullet.SetActive(false);
            _bullets.Add(bullet);
        }
        yield break;
    }

    /// <summary>
    /// Shows the battery for the entering competitor and starts SafeSetCannonInfo to build its
    /// cannon. Battery number is seatId + 1, so seat 0 uses Battery1 and _objBattery[0]. self is
    /// passed as false because this view only ever shows other players.
    /// </summary>
    private void ShowOtherCompetitors(int userId)
    {
        Competitor competitor = _competitorModel.GetCompetitor(userId);
        if (competitor == null)
        {
            Debug.LogError("competitor is null");
            return;
        }

        int batteryIdx = -1;// no meaning if it is mine
        bool self = false;

        batteryIdx = competitor.seatId + 1;

        if (null == _objBattery[batteryIdx - 1])
        {
            Debug.LogError("EmptyCannonInfo Exception,batteryObj is null");
            _removingCannon = false;
            return;
        }
        _objBattery[batteryIdx - 1].SetActive(true);

        EventManager.PostEvent(Evt.AUTOHUNTING_TOGGLE, userId);
        Utils.GetMain().StartCoroutine(SafeSetCannonInfo(batteryIdx, competitor.name, competitor.cost, competitor.earn, self, userId));
    }

    /// <summary>
    /// Waits, a frame at a time, until the cannon for the current bet has a non-zero bulletCost and
    /// the prefab is loaded. It stops early if LevelQuit has set _giveUp. It then waits out any
    /// cannon removal still in progress before calling SetCannonInfo. seatNo here is the 1-based
    /// battery number.
    /// </summary>
    private IEnumerator SafeSetCannonInfo(int seatNo, string name, double cost, double earn, bool self, int userID = 0)
    {
        Cannon cannonInfo = _model.GetCannon(_roomModel.betX);

        while (cannonInfo == null || null == _goCannonBundle || 0 == cannonInfo.bulletCost)
        {
            if (_giveUp)
            {  // scene changed, give up
                yield break;
            }
            yield return null;
            cannonInfo = _model.GetCannon(_roomModel.betX);
        }
        while (_removingCannon)
        {
            yield return null;
        }
        SetCannonInfo(seatNo, name, cost, earn);
    }

    /// <summary>
    /// Instantiates the cannon under the battery's CannonNode, fills the name and money labels, and
    /// records the seat's true bullet cost. It then registers the cannon in both seat dictionaries.
    /// Cost_text receives earn and Bullet_text receives cost, the same pairing UpdatePlayerInfo
    /// uses.
    /// </summary>
    private void SetCannonInfo(int seatNo, string name, double cost, double earn)
    {
        string objName = "Battery" + seatNo;
        GameObject obj = GameObject.Find("UI Root/Panel-UI/Window-MultiHunting/" + "Battery").transform.FindChild(objName).gameObject;
        obj.SetActive(true);

        UISprite sprCannon = obj.transform.FindChild("BatteryPanel/Canon_batterySprite").GetComponent<UISprite>();
        GameObject goCannon = GameObject.Instantiate(_goCannonBundle) as GameObject;
        Cannon_U3D cannonInfoComponent = goCannon.GetComponent<Cannon_U3D>();
        cannonInfoComponent.InitInfo(obj.transform.FindChild("CannonNode"), seatNo, false, false);

        UILabel playerLabel = obj.transform.FindChild("Player/Name").GetComponent<UILabel>();
        UILabel costLabel = obj.transform.FindChild("Player/Cost_text").GetComponent<UILabel>();
        UILabel bulletLabel = obj.transform.FindChild("Player/Bullet_text").GetComponent<UILabel>();
        playerLabel.text = name;
        costLabel.text = earn.ToString("f1");
        bulletLabel.text = cost.ToString("f1");

        goCannon.SetActive(true);

        UILabel costLabel2 = obj.transform.FindChild("Cost/Label").gameObject.GetComponent<UILabel>();
        int lever = _model.GetBulletLever();
        // True cost is the cannon's base bulletCost times the level from GetBulletLever. The label
        // shows that cost times betX; for example bulletCost 1, level 5 and betX 2 displays $10.
        _model.bulletTrueCost[seatNo - 1] = _model.GetCannon(_roomModel.betX).bulletCost * lever;

        costLabel2.text = string.Format("[{0}]{1}[-]", "F8F5B2", "$" + (_model.bulletTrueCost[seatNo - 1] * _roomModel.betX).ToString());

        try
        {
            // Only this block is guarded: a missing "Parts/Up" or FX child is logged together with
            // the seat index, and the cannon stays instantiated. The FX node matching the level is
            // kept, and HideAllOtherBrotherNodeGameObject is applied to it.
            _cannonHeadSprite[seatNo - 1] = goCannon.transform.FindChild("Parts/Up").GetComponent<UISprite>();
            _cannonDict[seatNo - 1] = goCannon;
            _cannonHeadSprite[seatNo - 1].spriteName = "gun_top_" + (_model.GetOtherBulletLeverIdx(lever) + 1).ToString();

            GameObject fx = ((UISprite)_cannonHeadSprite[seatNo - 1]).transform.parent.parent.FindChild("Effect/FX/NormalFX/FX" + (_model.GetOtherBulletLeverIdx(lever) + 1).ToString()).gameObject;
            Utils.HideAllOtherBrotherNodeGameObject(fx);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            Debug.LogError((seatNo - 1));
        }
    }

    /// <summary>
    /// Order matters: EmptyCannonInfo needs the battery node's children to find the cannon, and the
    /// battery is hidden only after the cannon is gone and the leaving player's in-flight bullets
    /// are removed from CannonModel.
    /// </summary>
    private void RemoveOther(Competitor competitor)
    {
        int batteryIdx = -1;

        // remove cannon info
        batteryIdx = competitor.seatId + 1;
        EmptyCannonInfo(batteryIdx);

        ModelMgr.GetModel<CannonModel>().RemoveOtherBullets(competitor.userId);

        _objBattery[batteryIdx - 1].SetActive(false);
    }

    /// <summary>
    /// id is the 1-based battery number; 0 or less is ignored. The method sets _removingCannon and
    /// clears it on each early return. On the success path DestoryCannon clears it. A missing child
    /// throws NullReferenceException, which is logged, and the flag is cleared.
    /// </summary>
    private void EmptyCannonInfo(int id)
    {
        try
        {
            _removingCannon = true;
            if (id <= 0)
            {
                _removingCannon = false;
                return;
            }
            if (null == _objBattery[id - 1])
            {
                Debug.LogError("EmptyCannonInfo Exception,batteryObj is null");
                _removingCannon = false;
                return;
            }

            GameObject lockState = _objBattery[id - 1].transform.FindChild("AutoFishLog").gameObject;
            if ((lockState != null) && lockState.activeSelf)
            {
                lockState.SetActive(false);
            }

            if (!_cannonDict.ContainsKey(id - 1))
            {
                Debug.Log("_cannonDict is not contain value");
                _removingCannon = false;
                return;
            }
            // Removing the entry first makes ConvertData reject further bullets from this seat.
            _cannonDict.Remove(id - 1);
            GameObject goCannon = _objBattery[id - 1].transform.FindChild("CannonNode/CannonBase").gameObject;
            if (null != goCannon)
            {
                Utils.GetMain().StartCoroutine(DestoryCannon(goCannon));
            }
        }
        catch (System.NullReferenceException ex)
        {
            Debug.LogError("EmptyCannonInfo:" + ex.ToString());
            _removingCannon = false;
        }
    }

    /// <summary>
    /// Has no yield before it finishes, so it runs fully inside StartCoroutine. Because
    /// Object.Destroy only takes effect at the end of the frame, the cannon is first unparented and
    /// deactivated. Later lookups in the same frame then no longer find it under the battery.
    /// </summary>
    private IEnumerator DestoryCannon(GameObject goCannon)
    {
        string goCannonName = _model.GetNameByBetX(_roomModel.betX);
        _removingCannon = false;

        if (null == goCannon)
        {
            yield break;
        }

        goCannon.transform.parent = null;
        goCannon.SetActive(false);
        GameObject.Destroy(goCannon);
    }

    /// <summary>
    /// Replays another player's bullet. Own bullets are skipped. ConvertData rotates the seat's
    /// cannon and rejects unknown players or seats without a cannon. The cost label is updated, the
    /// cannon's fire animation plays, and a bullet clone is spawned from the prefab for the level.
    /// Finally the bullet is registered with CannonModel by serial id.
    /// </summary>
    private void ShowBullet(Bullet bulletInfo, bool mine)
    {
        if (bulletInfo.userId == _playerModel.UserId)
        {
            return;
        }
        if (!ConvertData(bulletInfo))
        {
            return;
        }
        

        // The index from GetOtherSeatNo is used directly as the 0-based battery index.
        int idx = _ctrl.GetOtherSeatNo(bulletInfo.userId);
        string cannonGoName = _model.GetNameByBetX(_roomModel.betX);
        if (null == _strCannonPath)
        {
            // The first 22 characters are the fixed "CannonNode/CannonBase/" prefix; the cannon
            // name is inserted at index 22, before "(Clone)".
            _strCannonPath = new StringBuilder("CannonNode/CannonBase/(Clone)");
        }
        else
        {
            // Takes out the 17 characters after the prefix, meaning the name inserted by the
            // previous call. The path keeps the "(Clone)" suffix only when that name is 17
            // characters long.
            _strCannonPath.Remove(22, 17);
        }
        int lever = BulletLevelToNum(bulletInfo.lever);
        // Displayed cost is ten per level unit; for example level 5 gives 50, and with betX 0.1
        // the label in UpdateCannonCostDisplay shows $5 after truncation.
        float bulletCost = 10 * bulletInfo.lever;
        UpdateCannonCostDisplay(idx, lever, bulletCost);
        _strCannonPath.Insert(22, cannonGoName);
        ((Cannon_Fire_U3D)_objBattery[idx].transform.FindChild(_strCannonPath.ToString()).GetComponent<Cannon_Fire_U3D>()).Fire(); ;
        GameObject go = GameObject.Instantiate(_bullets[lever]) as GameObject;
        // The elapsed time since bulletInfo.fireTime, divided by 1,000,000,000, is passed to Init
        // along with the spectator flag and the seat index.
        go.GetComponent<Bullet_U3D>().Init(bulletInfo, (_timerCtrl.GetCurrentTime() - bulletInfo.fireTime) / 1000000000f, _playerModel.bOnLookingModel, idx);

        _model.AddTrackedBullet(bulletInfo.serialId, go.GetComponent<Bullet_U3D>());
    }

    /// <summary>
    /// Rewrites the bullet's firing line into this screen's space and sets fireAngle from start to
    /// end. It then turns the seat's cannon to that angle and returns true. It returns false, so
    /// the bullet is not shown, when the player is unknown or their seat has no cannon yet.
    /// </summary>
    private bool ConvertData(Bullet bulletInfo)
    {
        Competitor competitor = _competitorModel.GetCompetitor(bulletInfo.userId);
        if (competitor == null)
        {
            Debug.LogError("competitor is null");
            return false;
        }

        int batteryIdx = competitor.seatId + 1;

        if (_cannonDict.ContainsKey(batteryIdx - 1) == false)
        {
            return false;
        }

        Vector3 start = Vector3.zero;
        Vector3 end = Vector3.zero;

        if (bulletInfo.line.Count > 2)
        {
            if (bulletInfo.line[2][0] == 1.0f)
            { //flipVertical
                if (batteryIdx == 1 || batteryIdx == 2)
                {//UI界面发射炮台翻转
                    // Mirrors the y coordinates for batteries 1 and 2 and the x coordinates for
                    // the others; for example y 100 becomes 476.
                    bulletInfo.line[0][1] = 576 - bulletInfo.line[0][1];
                    bulletInfo.line[1][1] = 576 - bulletInfo.line[1][1];
                }
                else
                {
                    bulletInfo.line[0][0] = 1024 - bulletInfo.line[0][0];
                    bulletInfo.line[1][0] = 1024 - bulletInfo.line[1][0];
                }

                // Only this branch converts from original-screen coordinates and writes the scaled
                // points back into line. Bullet_U3D.Init then receives the same points used for
                // the angle.
                Vector2 tmpLine0 = Utils.OriginalScreen2ScreenScale(new Vector2(bulletInfo.line[0][0], bulletInfo.line[0][1]));
                Vector2 tmpLine1 = Utils.OriginalScreen2ScreenScale(new Vector2(bulletInfo.line[1][0], bulletInfo.line[1][1]));
                start = Utils.ScreenScale2World(tmpLine0);
                end = Utils.ScreenScale2World(tmpLine1);

                bulletInfo.line[0][0] = tmpLine0.x;
                bulletInfo.line[0][1] = tmpLine0.y;
                bulletInfo.line[1][0] = tmpLine1.x;
                bulletInfo.line[1][1] = tmpLine1.y;
                bulletInfo.fireAngle = Utils.Angle(start, end, Vector3.up);
                _cannonDict[batteryIdx - 1].GetComponent<Cannon_U3D>().RotateByBulletAngle(bulletInfo.fireAngle);

                return true;
            }
            else
            {
                start = Utils.ScreenScale2World(new Vector2(bulletInfo.line[0][0], bulletInfo.line[0][1]));
                end = Utils.ScreenScale2World(new Vector2(bulletInfo.line[1][0], bulletInfo.line[1][1]));
                bulletInfo.fireAngle = Utils.Angle(start, end, Vector3.up);
                _cannonDict[batteryIdx - 1].GetComponent<Cannon_U3D>().RotateByBulletAngle(bulletInfo.fireAngle);

                return true;

            }
        }
        else
        {
            // Lines with two points take the same path as the unflipped case.
            start = Utils.ScreenScale2World(new Vector2(bulletInfo.line[0][0], bulletInfo.line[0][1]));
            end = Utils.ScreenScale2World(new Vector2(bulletInfo.line[1][0], bulletInfo.line[1][1]));

            bulletInfo.fireAngle = Utils.Angle(start, end, Vector3.up);
            _cannonDict[batteryIdx - 1].GetComponent<Cannon_U3D>().RotateByBulletAngle(bulletInfo.fireAngle);

            return true;
        }
    }

    /// <summary>
    /// Clears tracked bullets for every competitor currently in CompetitorModel.
    /// </summary>
    public void RemoveOtherBullet()
    {
        List<Competitor> competitorList = _competitorModel.GetAll();
        for (int i = 0; i < competitorList.Count; i++)
        {
            _model.RemoveOtherBullets(competitorList[i].userId);
        }
    }

    /// <summary>
    /// Updates the indicator on the battery at the local player's seat, using the given user's
    /// fishing mode. Own user ids are ignored. Lock-shoot mode wins over everything else: the auto
    /// and hide branches are skipped, and the sprite is forced to "lock" and shown.
    /// </summary>
    private void ToggleAutoIndicator(int userId) //显示锁定指示
    {
        bool bauto = false;
        if (_playerModel.UserId == userId)
        {
            return;
        }
        AutoFishingInfo info = _autoFishingModel.GetAutoFishingInfo(userId);
        if (info.fishingMode == FishingMode.Auto)
        {
            bauto = true;
        }
        else
        {
            bauto = false;
        }
        GameObject lockState = _objBattery[_ctrl.GetSelfSeatNo()].transform.FindChild("AutoFishLog").gameObject;
        if (lockState != null)
        {
            if (bauto)
            {
                if (lockState.activeSelf == false && !_autoFishingModel._bStartLockShoot)
                {//_bStartLockShoot表示是否是锁定射击模式
                    lockState.GetComponent<UISprite>().spriteName = "auto";
                    lockState.SetActive(true);
                }
            }
            else
            {
                if (lockState.activeSelf == true && !_autoFishingModel._bStartLockShoot)
                {
                    lockState.SetActive(false);
                }
            }
            if (_autoFishingModel._bStartLockShoot)
            {
                lockState.GetComponent<UISprite>().spriteName = "lock";
                lockState.SetActive(true);
            }
        }
    }

    /// <summary>
    /// seatNo is the 0-based battery index here, unlike SetCannonInfo. lever is the 0-4 index from
    /// BulletLevelToNum, so lever + 1 selects sprites gun_top_1 to gun_top_5 and FX1 to FX5.
    /// </summary>
    private void UpdateCannonCostDisplay(int seatNo, int lever, float bulletCost)
    {
        try
        {
            string goCannonName = "CannonNode/CannonBase/" + _model.GetNameByBetX(_roomModel.betX) + "(Clone)";
            GameObject goCannon = _objBattery[seatNo].transform.FindChild(goCannonName).gameObject;
            UISprite sprCannon = goCannon.transform.Find("Parts/Up").GetComponent<UISprite>();
            // The character at index 8 is the digit after "gun_top_"; the sprite and effect are
            // swapped only when the level digit changes.
            if (!sprCannon.spriteName.Substring(8, 1).Equals((lever + 1).ToString()))
            {
                sprCannon.spriteName = "gun_top_" + (lever + 1).ToString();

                GameObject fx = sprCannon.transform.parent.parent.FindChild("Effect/FX/NormalFX/FX" + (lever + 1).ToString()).gameObject;
                Utils.HideAllOtherBrotherNodeGameObject(fx);
            }

            // Maps the index back to its level value; for example index 3 gives bulletCost times
            // 5. The label below uses the caller's bulletCost instead of this stored value.
            _model.bulletTrueCost[seatNo] = _model.GetCannon(_roomModel.betX).bulletCost * new int[] { 1, 2, 3, 5, 10 }[lever];
            UILabel costLabel2 = _objBattery[seatNo].transform.FindChild("Cost/Label").gameObject.GetComponent<UILabel>();
            costLabel2.text = string.Format("[{0}]{1}[-]", "F8F5B2", "$" + ((int)(bulletCost * _roomModel.betX)).ToString());
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("Known Exception in UpdateCannonCostDisplay(). Check the comment in source code for detail. Exception:" + e.ToString());
            // At some stage of game, some model haven't been initialized, but _timerCtrl.LoopSendGetBullet needs to 
            // iterate all models' info and get the cost for this frame. we can't fetch all players' cost in certain 
            // models' data for that we don't know exactly which is right stage to send get request.
        }
    }

    /// <summary>
    /// Rotates the background 180 degrees for seats above 1 and resets it otherwise, but only in
    /// spectator mode. It then marks the background atlas as changed.
    /// </summary>
    private void UpdateBgMap() //显示背景图片
    {
        UIAtlas atlas = Resources.Load<UIAtlas>("Sprites/_UI/envBG/envBG");
        string spriteName = "envBG";
        int fieldIndex = 1;

        if (_playerModel.bOnLookingModel)
        {
            fieldIndex = 0;
            if (_playerModel.SeatId > 1)
            {
                mgpBG.transform.localEulerAngles = new Vector3(0, 0, 180);
            }
            else
            {
                mgpBG.transform.localEulerAngles = Vector3.zero;
            }
        }
        atlas.MarkAsChanged();
    }

    /// <summary>
    /// The confirm dialog is created on first use and reshown while it still exists. Cancel
    /// destroys it, and Unity's overloaded null check then treats the field as null, so the next
    /// click builds a new one. Apply clears bullets and fish, sends the EnterHall packet and
    /// switches the hall into spectator mode.
    /// </summary>
    public void BtnBackToHall()
    {
        if (null != HuntingUI.timeOutNotice)
        {
            // The timeout notice is hidden while the dialog is open; Cancel restores it.
            HuntingUI.timeOutNotice.transform.gameObject.SetActive(false);
        }
        if (noticeWithButton != null)
        {
            noticeWithButton.SetActive(true);
            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
        }
        else
        {
            noticeWithButton = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/Shared/NoticeConfirm"));
            noticeWithButton.transform.parent = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting").transform;
            noticeWithButton.transform.localPosition = Vector3.zero;
            noticeWithButton.transform.localScale = Vector3.one;
            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
            UILabel label = noticeWithButton.transform.FindChild("UILabel - Content").GetComponent<UILabel>();
            label.text = Word.QUIT_ONLOOK;

            UIButton btnApply = noticeWithButton.transform.FindChild("Button - Apply").GetComponent<UIButton>();
            EventDelegate.Add(btnApply.onClick, delegate ()
            {
                Config.pause = false;
                ViewMgr.GetView<CannonView>().RemoveOtherBullet();
                GetControl<ActiveFishCtrl>().ClearAllFishs();
                Hashtable ht = Packing.EnterHall(0);
                Network network = Utils.GetNetwork();
                network.SendPacket(ht);
                EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
                ControlMgr.GetControl<HallCtrl>().setOnlook(true);
            });
            UIButton btnCancel = noticeWithButton.transform.FindChild("Button - Cancel").GetComponent<UIButton>();
            EventDelegate.Add(btnCancel.onClick, delegate ()
            {
                Config.pause = false;

                GameObject.Destroy(noticeWithButton);
                EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);

                if (null != HuntingUI.timeOutNotice)
                {
                    HuntingUI.timeOutNotice.transform.gameObject.SetActive(true);
                }
                if (HuntingUI.notice != null)
                {
                    HuntingUI.notice.SetActive(true);
                }
            });
        }
    }

    /// <summary>
    /// Converts the room rank timer to whole seconds and formats it as minutes and seconds, for
    /// example 125 gives "02:05". A value of 0 shows the next-turn message instead.
    /// </summary>
    private void setTimer()
    {
        if (_seconds == (int)_RoomRankModel.Timer)//判断时间是否有变化
        {
            return;
        }
        _seconds = (int)(_RoomRankModel.Timer);

        if (_seconds != 0)
            _countDownTimeLab.text = string.Format("{0:D2}:{1:D2}", _seconds / 60, _seconds % 60);
        else
            _countDownTimeLab.text = Word.READYFOR_NEXTTURN;
    }

    public override void Update()
    {
        // The countdown label is assigned in InitCannon, so nothing is drawn before level init
        // completes.
        if (!LevelInitDone) return;
        setTimer();
    }

    private void UpdateOthersLever(int userId, int lever)
    {
        Competitor competitor = _competitorModel.GetCompetitor(userId);
        int oBatteryIdx = competitor.seatId;
    }

    /// <summary>
    /// Runs on each money update event and rewrites the earn and cost labels of every competitor's
    /// battery, located by seatId + 1.
    /// </summary>
    private void UpdatePlayerInfo()
    {
        List<Competitor> competitorList = this.GetModel<CompetitorModel>().GetAll();
        for (int i = 0; i < competitorList.Count; i++)
        {
            string Cost_text = "Battery" + (competitorList[i].seatId + 1) + "/Player/Cost_text";
            string Bullet_text = "Battery" + (competitorList[i].seatId + 1) + "/Player/Bullet_text";
            GameObject.Find("UI Root/Panel-UI/Window-MultiHunting/Battery").transform.FindChild(Cost_text).GetComponent<UILabel>().text = competitorList[i].earn.ToString("f1");
            GameObject.Find("UI Root/Panel-UI/Window-MultiHunting/Battery").transform.FindChild(Bullet_text).GetComponent<UILabel>().text = competitorList[i].cost.ToString("f1");
        }
    }

    /// <summary>
    /// Maps levels 1, 2, 3, 5 and 10 to bullet prefab indices 0 to 4. Any other level falls back to
    /// 0, the first prefab.
    /// </summary>
    private int BulletLevelToNum(int level)
    {
        int index = 0;
        if (level == 1) { index = 0; }
        else if (level == 2) { index = 1; }
        else if (level == 3) { index = 2; }
        else if (level == 5) { index = 3; }
        else if (level == 10) { index = 4; }

        return index;
    }
}
