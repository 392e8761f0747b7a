/*
 * Runs the client side of a fishing game session by reacting to events from EventManager. PostInit
 * caches the models and controllers, resets state through InitData and then registers for network
 * events. ProcessEvent then routes each server reply. Pushed fish go to FishCtrl unless dropping
 * is on. Shoot and hit replies update bullets, fish deaths, fish health and balances. Bomb replies
 * kill fish and settle coins. Outgoing bomb and hall requests are packed with Packing and sent
 * through the Network cached in PostInit, so PostInit must run before any event or request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 捕魚遊戲的主要session。
/// 每一批魚都做成一個物件，進到waiting群中，時間到時才會放魚。
/// But更新Money的行為，會把魚的物件取到activeList, 並立即做更新。 
/// </summary>
public class HuntingCtrl : ControlBase, EventManager.EventProcessInterface
{
    /// <summary>
    /// 以下是係從其他地方call進來的變數及行為
    /// </summary>
    private GameModel _gameModel;
    private PlayerModel _playerModel;
    private RoomModel _roomModel;
    private CannonModel _cannonModel;
    private AutoFishingModel _autoFishModel;//2016-10-30:加入游戏自动模式
    private CannonCtrl _cannonCtrl;
    private CompetitorCtrl _competitorCtrl;
    private FishCtrl _fishCtrl;
    private NoticeCtrl _noticeCtrl;
    private Network _network;

    /// <summary>
    /// 因斷線或延遲太多時會設為true, 
    /// 不會再塞魚，直接生成Bullet供砲台發射。
    /// </summary>
    private bool _dropFishs;
    /// <summary>
    /// //20170822:忽略PAT更新命令
    /// </summary>
    private bool _ignorPATUpdate;
    private GameObject _nextBomb;
    private float _iAwardMoney;
    /// <summary>
    /// Reset to false by InitData through the _bBombStartFlag property, so each session starts with
    /// no bomb started.
    /// </summary>
    private bool bBombStartFlag;

    public float iAwardMoney
    {
        get { return _iAwardMoney; }
        set { _iAwardMoney = value; }
    }

    public bool _bBombStartFlag
    {
        get { return bBombStartFlag; }
        set { bBombStartFlag = value; }
    }

    /// <summary>
    /// /20170822:忽略PAT更新命令
    /// </summary>
    public bool ignorPATUpdate
    {
        get { return _ignorPATUpdate; }
        set { _ignorPATUpdate = value; }
    }

    /// <summary>
    /// Resolves every reference the handlers use, then resets session state, and only after that
    /// registers for events, so ProcessEvent never runs before the caches and InitData are done.
    /// </summary>
    public override void PostInit()
    {
        _gameModel = GetModel<GameModel>();
        _playerModel = GetModel<PlayerModel>();
        _roomModel = GetModel<RoomModel>();
        _cannonModel = GetModel<CannonModel>();
        _competitorCtrl = GetControl<CompetitorCtrl>();
        _fishCtrl = GetControl<FishCtrl>();
        _cannonCtrl = GetControl<CannonCtrl>();
        _noticeCtrl = GetControl<NoticeCtrl>();
        _autoFishModel = ModelMgr.GetModel<AutoFishingModel>();//2016-10-30:加入游戏自动模式
        _network = Utils.GetNetwork();
        // Pushed fish are accepted until SetDropFish(true) is called.
        _dropFishs = false;

        _ignorPATUpdate = false;

        InitData();

        // Each registration routes the named event to ProcessEvent on this object.
        EventManager.RegisterEvent(Evt.NET_STATE_DISCONNECTED, this);
        EventManager.RegisterEvent(Evt.NET_CMD_REMOTE_SERVER_DISCONNECTED, this);
        EventManager.RegisterEvent(Evt.NET_CMD_KICK_BACK, this);

        EventManager.RegisterEvent(Evt.NET_CMD_START_GAME_BACK, this);

        EventManager.RegisterEvent(Evt.NET_CMD_PUSH_FISH, this);
        EventManager.RegisterEvent(Evt.NET_CMD_PUSH_CANNON, this);
        EventManager.RegisterEvent(Evt.NET_CMD_PUSH_INFO, this);//20161002:推送游戏场次玩家信息
        EventManager.RegisterEvent(Evt.NET_CMD_PARTYJP_INFO, this);
        EventManager.RegisterEvent(Evt.NET_CMD_SHOOT_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_HIT_BACK, this);
        EventManager.RegisterEvent(Evt.NET_BOMB_HITFISHS_BACK, this);
        EventManager.RegisterEvent(Evt.NET_BOMB_HITFISHS_SETTLE, this);
    }

    /// <summary>
    /// Resets per-session state. It reinitialises cannon data, clears the global pause flag,
    /// unmutes sound and clears both bomb flags, so a new session starts running with no bomb aimed
    /// or started.
    /// </summary>
    private void InitData()
    {
        _cannonModel.InitCannonData();
        Config.pause = false;
        Config.muteGame(false);
        _setBombReadForAim = false;
        _bBombStartFlag = false;
    }

    /// <summary>
    /// Single entry point for every registered event. Each case that reads param treats it as a
    /// Hashtable from a server reply and parses fields from their string form. A missing key gives
    /// null, and its ToString throws.
    /// </summary>
    public void ProcessEvent(Evt evt, object param)
    {
        Hashtable tbl;
        int ret;
        #region process all process
        switch (evt)
        {
            #region 接收事件
            case Evt.NET_CMD_KICK_BACK:
                {
                    // The dialog's callback is ExitGame, so confirming the kick message quits the
                    // application.
                    ConfirmMessage cm = new ConfirmMessage(Word.CONNECT_ERROR, true, ExitGame, null, "ȷ��");
                    EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, cm);
                    Debug.LogError("KICK!");
                }
                break;

            case Evt.NET_CMD_PUSH_FISH:
                {
                    // While dropping is on, pushed batches are discarded, not queued.
                    if (_dropFishs)
                        break;
                    HandlePushFish(param as Hashtable);
                }
                break;

            case Evt.NET_CMD_PUSH_CANNON:
                {
                    _cannonCtrl.UpdateCannonInfo(param as Hashtable);
                }
                break;
            // 20161002:比赛场:推送信息给前端用于  
            case Evt.NET_CMD_PUSH_INFO:
                // Accepted but does nothing here.
                break;
            case Evt.NET_CMD_PARTYJP_INFO:
                {
                    HandlePushGameReward(param as Hashtable);
                }
                break;

            case Evt.NET_CMD_SHOOT_BACK:
                {
                    tbl = param as Hashtable;
                    // A ret of 0 means success, as the inline comment says; any other value is
                    // handled as a failed shot.
                    ret = int.Parse(tbl["ret"].ToString());
                    if (ret != 0)//0 = 成功; 1 = 失敗；  shoot失敗
                    {
                        // Timer 602 is ended on failure too, so a rejected shot doesn't leave it
                        // running. The bullet tracked under the reply's BSID is then destroyed
                        // locally if it still exists.
                        EventManager.SendEvent(Evt.TIMER_DELAY_END, 602);
                        uint nBSID = uint.Parse(tbl["BSID"].ToString());
                        Bullet_U3D myBullet = _cannonModel.FetchTrackedBullet(nBSID);
                        if (myBullet != null)
                        {
                            myBullet.DestroyMyself();
                        }
                    }
                    else
                    {
                        int userId = int.Parse(tbl["userId"].ToString());
                        double remain = double.Parse(tbl["PAT"].ToString());
                        // For another player's shot, their balance is updated and the whole reply
                        // is reposted as GENERATE_BULLET so their bullet appears. For the local
                        // player no bullet is generated here. Only the balance, the money display,
                        // timer 602 and HuntingUI.t_start are updated.
                        if (_playerModel.UserId != userId )
                        {
                            _competitorCtrl.UpdateMoney(userId, remain);

                            EventManager.PostEvent(Evt.GENERATE_BULLET, tbl);
                        }
                        else
                        {
                            _playerModel.Money = remain;
                            EventManager.PostEvent(Evt.DATA_UPDATE_INFO_MONEY, userId);
                            EventManager.SendEvent(Evt.TIMER_DELAY_END, 602);
                            HuntingUI.t_start = 0;
                        }
                    }
                }
                break;

            case Evt.NET_CMD_HIT_BACK:
                {
                    tbl = param as Hashtable;
                    ret = int.Parse(tbl["ret"].ToString());

                    // A failed hit is only logged; no fish, bullet or balance changes.
                    if (ret != 0)//0 = 成功; 1 = 失敗；  hit失敗
                    {
                        string errorMsg = tbl["msg"].ToString();
                        Debug.LogError(string.Format("[HuntingCtrl] Hit failed. Code: {0}, Msg:{1}", ret, errorMsg));
                    }
                    else
                    {
                        ArrayList fs;
                        float combineInjure = 0f;
                        int userId = int.Parse(tbl["userId"].ToString());

                        // hitFSIDs lists the fish killed by this hit, each with its serial ID and
                        // a Cost value that is passed to Die as the injure amount.
                        if (tbl.ContainsKey("hitFSIDs"))
                        {
                            fs = tbl["hitFSIDs"] as ArrayList;
                            // Lightening and Freezing act as flags: only whether the key is
                            // present matters, not its value.
                            bool bLightening = tbl.ContainsKey("Lightening");
                            bool bFreezing = tbl.ContainsKey("Freezing");
                            foreach (Hashtable f in fs)
                            {
                                uint fsId = uint.Parse(f["ID"].ToString());
                                float injure = float.Parse(f["Cost"].ToString());
                                combineInjure = combineInjure + injure;
                                GameObject obj = ControlMgr.GetControl<ActiveFishCtrl>().GetActiveFish(fsId);
                                if (null != obj)
                                {
                                    Fish_U3D u3D = obj.GetComponent<Fish_U3D>();
                                    Fish fishData = u3D.FetchFishData();
                                    if (null != u3D)
                                    {
                                        //2016-12-09:OCTOBER项目进行中的当前魚die时如果标记为自动锁定射击的魚时则需要释放
                                        if (_autoFishModel._bStartLockShoot && _autoFishModel._lockFishSearialID == u3D.FetchFishData().serialId)
                                        {
                                            _autoFishModel._lockFishSearialID = 0;
                                        }
                                        
                                        //die
                                        Utils.GetMain().StartCoroutine(u3D.Die(userId, injure, 0));
                                    }
                                    // 若是個閃電魚, 則把前後的魚電暈 (先實作於自己的畫面上使之不亂游即可)
                                    if (bLightening)
                                    {
                                        // A lightning catch sets the room's PartyBonus to 1 and is
                                        // retyped as a bomb fish so the bomb explosion effect
                                        // plays for it.
                                        _roomModel.PartyBonus = 1;
                                        //將捕获的閃電魚轉為炸彈魚，以方便前端的魚類爆炸特效處理
                                        fishData.fishType = FishType.bombFish;
                                        
                                        // The fish position goes from the 3D layer camera into UI
                                        // space and then to screen coordinates, because
                                        // FindFishesOnScreenByPos searches around a screen point.
                                        // Here it uses a radius of 176.
                                        Camera fishCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D"));
                                        Vector3 posUI = Utils.WorldToUI(fishCamera, u3D.transform.position);
                                        posUI = Utils.GetCamera().WorldToScreenPoint(posUI);
                                        //calculate active fish id in screen
                                        List<uint> lstInScreenFishIDs = this.GetControl<ActiveFishCtrl>().FindFishesOnScreenByPos(posUI, 176);
                                        // Only the client of the player who caught the fish sends
                                        // the follow-up bomb request. Clients showing another
                                        // player's catch skip it, as does an empty search.
                                        if (null != lstInScreenFishIDs && lstInScreenFishIDs.Count > 0 && userId == _playerModel.UserId)
                                        {
                                            Hashtable tableSendBombList = Packing.PackSendBombFishs(userId, _roomModel.Id, lstInScreenFishIDs);
                                            _network.SendPacket(tableSendBombList);
                                        }
                                    }
                                }
                                else
                                {
                                    //not found in active list
                                    //add in delay delete list
                                    this.GetControl<ActiveFishCtrl>().AddDeadActiveFish(fsId);
                                }

                            }
                            // A freezing result freezes the screen once, for 3 seconds.
                            if (bFreezing)
                            {
                                this.GetControl<ActiveFishCtrl>().FrozeFishOnScreen(3f);
                            }
                        }

                        // for failed fish , it may still alive , update its healthy
                        if (tbl.ContainsKey("missFSIDs"))
                        {
                            // missFSIDs lists surviving fish with their remaining health in LF.
                            // Each active one gets that health and then Recover.
                            fs = tbl["missFSIDs"] as ArrayList;
                            foreach (Hashtable f in fs)
                            {
                                uint fsId = uint.Parse(f["ID"].ToString());
                                uint health = uint.Parse((f["LF"].ToString()));

                                GameObject obj = ControlMgr.GetControl<ActiveFishCtrl>().GetActiveFish(fsId);
                                if (null != obj)
                                {
                                    Fish_U3D u3D = obj.GetComponent<Fish_U3D>();
                                    if (null != u3D)
                                    {
                                        u3D.SetFishHealth(health);
                                        u3D.Recover();
                                    }
                                }
                            }
                        }

                        // The jackpot value is only logged, and only when it is above zero.
                        if (tbl.ContainsKey("jackpot2"))
                        {
                            int jp2 = int.Parse(tbl["jackpot2"].ToString());
                            if (jp2 > 0)
                                UnityEngine.Debug.Log(string.Format("Got room reward!${0}!!!", jp2));
                        }

                        if (tbl.ContainsKey("cannonCost"))
                        {
                        }

                        // PAT is the shooter's balance after the hit, split as in the shoot reply:
                        // competitors through CompetitorCtrl, the local player through PlayerModel
                        // plus a money display update.
                        if (tbl.ContainsKey("PAT"))
                        {
                            
                            double remain = double.Parse(tbl["PAT"].ToString());
                            if (_playerModel.UserId != userId )
                            {
                                _competitorCtrl.UpdateMoney(userId, remain);
                            }
                            else
                            {
                                _playerModel.Money = remain;
                                EventManager.PostEvent(Evt.DATA_UPDATE_INFO_MONEY, userId);
                            }
                        }
                    }
                }
                break;
            // Same layout as a hit reply, with differences. ret is read but not branched on.
            // Deaths pass a 1.1 delay. A null hit list is skipped. Survivors get their health set
            // without Recover.
            case Evt.NET_BOMB_HITFISHS_BACK:
                {
                    tbl = param as Hashtable;
                    ret = int.Parse(tbl["ret"].ToString());

                    ArrayList fs;
                    int userId = int.Parse(tbl["userId"].ToString());
                    if (tbl.ContainsKey("hitFSIDs"))
                    {
                        fs = tbl["hitFSIDs"] as ArrayList;
                        if (null != fs)
                        {
                            float combineInjure = 0;
                            foreach (Hashtable f in fs)
                            {
                                uint fsId = uint.Parse(f["ID"].ToString());
                                float injure = float.Parse(f["Cost"].ToString());
                                combineInjure = combineInjure + injure;
                                GameObject obj = ControlMgr.GetControl<ActiveFishCtrl>().GetActiveFish(fsId);
                                if (null != obj)
                                {
                                    Fish_U3D u3D = obj.GetComponent<Fish_U3D>();
                                    if (null != u3D)
                                    {
                                        //die
                                        Utils.GetMain().StartCoroutine(u3D.Die(userId, injure, 1.1f));
                                    }
                                }
                            }

                            // Totals the Cost of every killed fish; 20 and 30 post 50. Nothing is
                            // posted when the sum is zero, for example when the list is empty.
                            if (combineInjure != 0)
                            {
                                EventManager.PostEvent(Evt.BOMB_EXPLORE_RESULT, combineInjure);
                            }
                        }
                    }

                    // for failed fish , it may still alive , update its healthy
                    if (tbl.ContainsKey("missFSIDs"))
                    {
                        fs = tbl["missFSIDs"] as ArrayList;
                        foreach (Hashtable f in fs)
                        {
                            uint fsId = uint.Parse(f["ID"].ToString());
                            uint health = uint.Parse((f["LF"].ToString()));

                            GameObject obj = ControlMgr.GetControl<ActiveFishCtrl>().GetActiveFish(fsId);
                            if (null != obj)
                            {
                                Fish_U3D u3D = obj.GetComponent<Fish_U3D>();
                                if (null != u3D)
                                {
                                    u3D.SetFishHealth(health);
                                }
                            }
                        }
                    }
                }
                break;
            // UCS holds one entry per user with uid, earn and the resulting cash. All entries go
            // into one PopUpCoinInfo, posted once after the loop.
            case Evt.NET_BOMB_HITFISHS_SETTLE:
                {
                    tbl = param as Hashtable;
                    if (tbl.ContainsKey("UCS"))
                    {
                        PopUpCoinInfo coinInfo = new PopUpCoinInfo();
                        ArrayList usEarnCash = tbl["UCS"] as ArrayList;
                        if (null != usEarnCash)
                        {
                            foreach (Hashtable earncash in usEarnCash)
                            {
                                int uid = int.Parse(earncash["uid"].ToString());
                                float earn = float.Parse(earncash["earn"].ToString());
                                double cash = double.Parse(earncash["cash"].ToString());
                                // Every listed user is added to the popup, not only the local
                                // player.
                                coinInfo.userIdList.Add(uid);
                                coinInfo.userEarnList.Add(uid, earn);
                                if (_playerModel.UserId == uid)
                                {
                                    _playerModel.Money = cash;

                                    //20170831 添加判断是否包含新的 die 后的参与炸弹加成值
                                    if (earncash.ContainsKey("partbonus"))
                                    {
                                        // partbonus is optional; when absent, the previous
                                        // BombPartbonus stays.
                                        _playerModel.BombPartbonus = float.Parse(earncash["partbonus"].ToString());
                                    }
                                }
                                else
                                {
                                    _competitorCtrl.UpdateMoney(uid, cash);
                                    
                                }
                            }
                        }
                        // Posted whenever the UCS key exists, even if its value is not an
                        // ArrayList and no entries were added.
                        EventManager.PostEvent(Evt.BOMBFISH_AWARD_COIN, coinInfo);
                    }
                }
                break;
        }
        #endregion
        #endregion
    }

    #region 比賽場獎池


    /// <summary>
    /// An owner value equal to "try" marks the jackpot data as a trial. Any other owner, or no
    /// owner key, leaves isTry false. With no j key nothing is updated. A j value that isn't an
    /// ArrayList is logged and dropped. Otherwise the list goes into GameModel, and two update
    /// events are posted.
    /// </summary>
    private void HandlePushGameReward(Hashtable tbl)
    {
        bool isTry = false;
        if (tbl.ContainsKey("owner"))
        {
            if (tbl["owner"].ToString().CompareTo("try") == 0)
            {
                isTry = true;
            }
            else
            {
                isTry = false;
            }
        }
        if (tbl.ContainsKey("j"))
        {
            ArrayList jps = tbl["j"] as ArrayList;            
            if (jps == null)
            {
                Debug.LogError("format of party jp error");
                return;
            }
            _gameModel.SetReward(jps, isTry);
            EventManager.PostEvent(Evt.ROOM_PARTYJP_UPDATE, null);
            EventManager.PostEvent(Evt.CMD_REWARD_UPDATED, null);
        }
    }
    #endregion

    /// <summary>
    /// 進入魚場時，會先有一筆資料帶著
    /// </summary>
    /// <param name="tbl"></param>
    public void HandlePushFish( Hashtable tbl)
    {
        // fishMatrix signals a scene switch. A value of 1 starts it and sets the background from
        // the same table; any other value ends it. With or without the key, the table's fish are
        // then handed to FishCtrl, together with whether the local seat ID is above 1.
        if (tbl.ContainsKey("fishMatrix"))//进入游戏
        {
            Evt evt;
            if (int.Parse(tbl["fishMatrix"].ToString()) == 1)
            {
                evt = Evt.LOGIC_SCENCE_SWITCH_START;
                this.GetControl<RoomCtrl>().SetBgIdx(tbl);
            }
            else
            {
                evt = Evt.LOGIC_SCENCE_SWITCH_END;
            }
            EventManager.PostEvent(evt, null);
        }
        _fishCtrl.AddFish(tbl,(_playerModel.SeatId > 1));
    }
    /// <summary>
    /// 設定是否繼續收塞魚 (網路差或發現斷線時會設為'false', 不再塞魚，瞬間去取得。)
    /// </summary>
    /// <param name="df"></param>
    public void SetDropFish(bool df)
    {
        // Passing true makes ProcessEvent discard every NET_CMD_PUSH_FISH until false is passed
        // again.
        _dropFishs = df;
    }

    public void BackToHall()
    {
        // Local fish are cleared before the hall request is sent, so none stay on screen while
        // leaving.
        this.GetControl<ActiveFishCtrl>().ClearAllFishs();
        Hashtable tbl = Packing.EnterHall(0);
        Utils.GetNetwork().SendPacket(tbl);
    }

    /// <summary>
    /// Selects the bomb type sent by BombFishStartShoot: true for the nuclear bomb, false for the
    /// rocket.
    /// </summary>
    public bool IsNuclearBomb = true;//true-核弹；false-火箭
    public Vector3 _bombPos = Vector3.zero;
    /// <summary>
    /// Cleared by InitData at session start.
    /// </summary>
    public bool _setBombReadForAim = false;
    public void BombFishStartShoot(Vector3 posToFlash, Vector3 posToU3D)
    {
        // bType is 0 when IsNuclearBomb is set and 1 otherwise. The packet carries both the
        // screen-side and world-side positions with the local user ID.
        int bType = (IsNuclearBomb == true ? 0 : 1);
        //SLOTID_BATTERY_BOMB2 = SLOTID_NUCLEAR_BOMB //核彈
        //SLOTID_BATTERY_BOMB = SLOTID_ROCKET_BOMB //火箭

        Hashtable tbl = Packing.PackBombFishStartShoot(
            posToFlash,
            posToU3D,
            _playerModel.UserId,
            (int)ItemID.SLOTID_NUCLEAR_BOMB,
            bType);
        _network.SendPacket(tbl);
    }

    /// <summary>
    /// 處理自己撞到炸彈魚的情況，把範圍內所有魚抓出來上奏主機，再回來結算。
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="fRadius"></param>
    public void BombFishOnScreen(Vector3 pos, float fRadius)
    {

        // Collects every active fish within fRadius of pos on screen and reports the list for the
        // local user in the current room.
        List<uint> bombFishIDs = this.GetControl<ActiveFishCtrl>().FindFishesOnScreenByPos(pos, fRadius);

        Hashtable tableSendBombList = Packing.PackSendBombFishs(_playerModel.UserId, _roomModel.Id, bombFishIDs);
        _network.SendPacket(tableSendBombList);
    }

    public void FrozeFishOnScreen()
    {
        // Freezes on-screen fish for 6 seconds, twice the 3 seconds used when a hit reply carries
        // Freezing.
        this.GetControl<ActiveFishCtrl>().FrozeFishOnScreen(6f);
        
    }

    /// <summary>
    /// Confirm callback for the kick dialog. It quits the application and reports the message as
    /// handled.
    /// </summary>
    private bool ExitGame(object[] paras)
    {
        Application.Quit();
        return true;
    }

}
