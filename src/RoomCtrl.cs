/*
 * Handles the server's room messages for the local player and the other players in the same room:
 * entering, leaving, room state updates and a private-room countdown. Enter keeps the latest enter
 * reply in tblRoomInfo. For the local player it then reloads the fishing scene, applies a room
 * change, or handles a seat change. EnterRoomAfterLoad reads that same table to add the player,
 * the competitors and the room state. UpdateRoomInfo writes money, bonus pools, room id and
 * private-room details into RoomModel and PlayerModel, and may start the countdown that Update
 * then advances each frame. PostInit must run first, because the other methods rely on the
 * controls and models it resolves.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class RoomCtrl : ControlBase
{
    private CompetitorCtrl _competitorCtrl;
    private RoomModel _model;
    private PlayerModel _playerModel;
    BoutryGoldCoinModel _boutryGoldCoinModel;

    /// <summary>
    /// Latest enter-room reply from Enter. EnterRoomAfterLoad reads userId, seatId, others, room
    /// and matchId from it, so Enter must have stored a table before that method runs.
    /// </summary>
    Hashtable tblRoomInfo;
    TimerCtrl _timerCtrl;

    /// <summary>
    /// Resolves the competitor and timer controls and the room, player and boutry gold-coin models;
    /// the methods below dereference these fields with no null checks.
    /// </summary>
    public override void PostInit()
    {
        _competitorCtrl = GetControl<CompetitorCtrl>();
        _timerCtrl = GetControl<TimerCtrl>() as TimerCtrl;
        _model = GetModel<RoomModel>();
        _playerModel = GetModel<PlayerModel>() as PlayerModel;
        _boutryGoldCoinModel = GetModel<BoutryGoldCoinModel>() as BoutryGoldCoinModel;
    }


    public void LoadFishingScene()
    {
        // Marks the player as loading before switching to build index 3. If that scene is already
        // active, no load happens and SceneId stays at the loading value.
        _playerModel.SceneId = PlayerScene.SCENE_LOADING;
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex != 3) {
			UnityEngine.SceneManagement.SceneManager.LoadScene (3);
		}
    }

    /// <summary>
    /// Handles an enter-room reply, which may concern the local player or another player joining.
    /// ret 0 means success; any other value leads to an error branch chosen by the current game id.
    /// </summary>
    public void Enter(Hashtable tbl)
    {
        // The table is kept even on failure, so tblRoomInfo always holds the most recent reply.
        tblRoomInfo = tbl;

        int ret = int.Parse(tbl["ret"].ToString());
        int isChangeRoom = 0;
        int isChangeSeat = 0;
        int gameId = 0;
         // GameId is optional. When present it updates CurrentGameId before the error branch below
         // reads it.
         if (tbl.ContainsKey("GameId"))
        {
            gameId = int.Parse(tbl["GameId"].ToString());
            _playerModel.CurrentGameId = gameId;
        }

        if (tbl.ContainsKey("changeroom"))
        {
            isChangeRoom = int.Parse(tbl["changeroom"].ToString());
        }

        if (tbl.ContainsKey("changeSeat"))
        {
            isChangeSeat = int.Parse(tbl["changeSeat"].ToString());
        }

        // A non-empty offlinekey marks a private room; without the key isPrivateRoom stays false.
        bool isPrivateRoom = false;
        if (tbl.ContainsKey("offlinekey"))
        {
            isPrivateRoom = string.IsNullOrEmpty(tbl["offlinekey"].ToString()) ? false : true;
            gameId = isPrivateRoom ? 1 : 0;
        }

        if (ret != 0)
        {
            string msg = tbl["msg"].ToString();
            // The game id selects the error handling: public, private, and any other id falling
            // through to the boutry branch.
            if (_playerModel.CurrentGameId == (int)Utils.GAME_ID.PUBLIC)
            {
                int retCode = ret;
                // retCode defaults to ret when the key is absent, so ret is also used as the
                // detailed code.
                if (tbl.ContainsKey("retCode"))
                {
                    retCode = int.Parse(tbl["retCode"].ToString());
                }

                // While spectating, the failure becomes a look hint and the spectator flag is
                // cleared, instead of showing a message.
                if (!_playerModel.bOnLookingModel)
                {
                    // In the tournament hall every failure shows the match-not-started text,
                    // whatever the code.
                    if (_playerModel.SceneId == PlayerScene.SCENE_TOURNAMENT_HALL)
                    {
                        EventManager.PostEvent(Evt.SHOW_MSG, Word.MATCH_NOT_START);
                    }
                    else
                    {
                        // Only two codes have messages. Other codes show nothing, but the loading
                        // indicator is still turned off below.
                        if (retCode == (int)Error.ENTER_ROOM_NOFIND_OFFLINEKEY)
                        {
                            EventManager.PostEvent(Evt.SHOW_MSG, Word.OFFLINEKEY_NOT_FIND);
                        }
                        else if(retCode == (int)Error.ENTER_ROOM_SEAT_NOT_EMPTY)
                        {
                            EventManager.PostEvent(Evt.SHOW_MSG, Word.SEATNOTEMPTY);
                        }

                        EventManager.PostEvent(Evt.DATA_LOADING, false);
                    }

                }
                else
                {
                    EventManager.PostEvent(Evt.ON_LOOK_HINT);
                    _playerModel.bOnLookingModel = false;
                }

                Debug.LogError(string.Format("[public room ctrl] room enter failed0. Code: {0}, Msg:{1}", ret, msg));
            }
            else if (_playerModel.CurrentGameId == (int)Utils.GAME_ID.PRIVATE)
            {
                // Without retCode no error event is posted, only the log line.
                if (tbl.ContainsKey("retCode"))
                {
                    int code = int.Parse(tbl["retCode"].ToString());
                    EventManager.PostEvent(Evt.CMD_NET_ENTER_PRIVATE_ROOM_ERROR, code);
                }
                Debug.Log(string.Format("[private room ctrl] room enter failed1. Code: {0}, Msg:{1}", ret, msg));
            }
            else
            {
                if (tbl.ContainsKey("retCode"))
                {
                    int code = int.Parse(tbl["retCode"].ToString());
                    EventManager.PostEvent(Evt.CMD_NET_ENTER_BOUTRY_GOLDCOIN_ROOM_ERROR, code);
                }
                Debug.Log(string.Format("[boutry room ctrl] room enter failed2. Code: {0}, Msg:{1}", ret, msg));
            }

            return;
        }

        // On success, userId decides whether this reply concerns the local player or a competitor.
        int userId = int.Parse(tblRoomInfo["userId"].ToString());

        // A successful enter clears the relogin flag.
        if(Utils.GetMain().bRelogin != 0)
        {
            Utils.GetMain().bRelogin = 0;
        }

        if (userId == _playerModel.UserId)
        {
            
            // cash and seatId are required for the local player; partbonus is optional.
            _playerModel.Money = double.Parse(tblRoomInfo["cash"].ToString());
            _playerModel.SeatId = int.Parse(tblRoomInfo["seatId"].ToString());
            if (tblRoomInfo.ContainsKey("partbonus"))
            {
                _playerModel.BombPartbonus = float.Parse(tblRoomInfo["partbonus"].ToString());
            }
            
            // Room change: the room state is applied first from tblRoomInfo and the live fish are
            // cleared. The fishing scene then reloads even if it is already active, unlike
            // LoadFishingScene.
            if (isChangeRoom == 1)
            {
                    EnterRoomAfterLoad();
                    GetControl<ActiveFishCtrl>().ClearAllFishs();
                    UnityEngine.SceneManagement.SceneManager.LoadScene((int)Config.SceneIndex.FishingIndex);
                
                ModelMgr.GetModel<AutoFishingModel>().ResetTargetFishList(_playerModel.UserId);
            }
            else
            {
                // Seat change in the same room: no scene load. Spectator mode ends and the cash
                // totals are refreshed from this table.
                if (isChangeSeat == 1)
                {
                    _playerModel.bChangedSeat = true;
                    _playerModel.bOnLookingModel = false;
                    UpdateUserCashData(tblRoomInfo);
                    EventManager.PostEvent(Evt.CHANGE_SEAT_BACK);
                }
                else
                {
                    // First entry: the auto-fishing data is reset and the fishing scene is loaded.
                    // EnterRoomAfterLoad is not called on this path.
                    ModelMgr.GetModel<AutoFishingModel>().ResetInitData();
                    Debug.Log("Enter Room Succeed,UserID=" + userId);
                    
                    LoadFishingScene();
                }
            }
        }
        else
        {
            

            // Another player joined: they are registered with their table, their cash totals are
            // refreshed, and the money and seat events are posted.
            _competitorCtrl.AddCompetitor(userId, tblRoomInfo);
            UpdateUserCashData(tblRoomInfo);

            EventManager.PostEvent(Evt.USER_DETAIL_MONEY_UPDATE);
            EventManager.PostEvent(Evt.COMPETITOR_CHANGESEAT_ENTER);
        }
    }

    /// <summary>
    /// Updates cash spent and earned for the user in tbl and for each entry in its optional others
    /// list. A missing top-level CashCost or CashEarn counts as 0: a table with only CashEarn 30
    /// gives UpdateDetailMoney(id, 30, 0). PlayerModel only takes the values actually present.
    /// </summary>
    void UpdateUserCashData(Hashtable tbl)
    {
        int userId = 0;
        float CashCost = 0;
        float CashEarn = 0;

        bool isSelf = false;
        if (tbl.ContainsKey("userId"))
        {
            userId = int.Parse(tbl["userId"].ToString());
            isSelf = _playerModel.UserId == userId;
        }

        if (tbl.ContainsKey("CashCost"))
        {
            CashCost = float.Parse(tbl["CashCost"].ToString());
            if (isSelf)
            {
                _playerModel.CashCost = CashCost;
            }
        }

        if (tbl.ContainsKey("CashEarn"))
        {
            CashEarn = float.Parse(tbl["CashEarn"].ToString());
            if (isSelf)
            {
                _playerModel.CashEarn = CashEarn;
            }
        }

        // userId stays 0 when the key is missing, so the top-level update is skipped. The local
        // player is also sent to CompetitorCtrl here.
        if (userId != 0)
        {
            _competitorCtrl.UpdateDetailMoney(userId, CashEarn, CashCost);

        }

        if (tbl.ContainsKey("others"))
        {
            ArrayList competitors = tbl["others"] as ArrayList;
            if (competitors == null)
            {
                return;
            }
            foreach (Hashtable comp in competitors)
            {
                userId = int.Parse(comp["userId"].ToString());
                // An entry in others is updated only when both CashCost and CashEarn exist;
                // partial entries are skipped.
                if (comp.ContainsKey("CashCost") && comp.ContainsKey("CashEarn"))
                {
                    CashCost = float.Parse(comp["CashCost"].ToString());
                    CashEarn = float.Parse(comp["CashEarn"].ToString());
                    _competitorCtrl.UpdateDetailMoney(userId, CashEarn, CashCost);
                }
            }
        }
    }

    /// <summary>
    /// Applies tblRoomInfo to the loaded room: own seat, fresh cash counters, self and competitor
    /// registration, room state and scene id.
    /// </summary>
    public void EnterRoomAfterLoad()
    {
        int userId = int.Parse(tblRoomInfo["userId"].ToString());
        if (userId == _playerModel.UserId)
        {
            _playerModel.SeatId = int.Parse(tblRoomInfo["seatId"].ToString());
            Debug.Log("_playerModel.userId:" + userId + " _playerModel.SeatId:" + _playerModel.SeatId + " _playerModel.name:" + PlayerModel.NickName);
            
        }

        // Cash counters restart at 0 on each room entry.
        _playerModel.CashCost = 0;
        _playerModel.CashEarn = 0;

        // A spectator is not added as a seated competitor.
        if (!_playerModel.bOnLookingModel)
        {
            _competitorCtrl.AddSelf();
        }

        if (tblRoomInfo.ContainsKey("others"))
        {
            var competitors = tblRoomInfo["others"] as ArrayList;
            foreach (var comp in competitors)
            {
                var com = comp as Hashtable;
                // Entries in others that are not tables are skipped.
                if (com == null)
                {
                    continue;
                }
                userId = int.Parse(com["userId"].ToString());
                _competitorCtrl.AddCompetitor(userId, com);
            }
        }

        if (tblRoomInfo.ContainsKey("room"))
        {
            Hashtable room = tblRoomInfo["room"] as Hashtable;
            // UpdateRoomInfo requires userId and routes PAT by it. Stamping the room table with
            // the local id therefore makes its PAT update the player's own balance.
            room["userId"] = _playerModel.UserId;
            UpdateRoomInfo(room);
        }

        // The presence of matchId alone selects the tournament room scene id.
        if (tblRoomInfo.ContainsKey("matchId"))
            _playerModel.SceneId = PlayerScene.SCENE_TOURNAMENT_ROOM;
        else
            _playerModel.SceneId = PlayerScene.SCENE_ROOM;

        // Per-seat true bullet costs restart at 0 on entry; SpawnerCtrl passes the own seat's
        // value to SetSpriteRender for new fish.
        for (int i = 0; i < ModelMgr.GetModel<CannonModel>().bulletTrueCost.Length; i++)
        {
            ModelMgr.GetModel<CannonModel>().bulletTrueCost[i] = 0;
        }

    }

    /// <summary>
    /// Handles a leave reply. On success the player with that userId is removed from the
    /// competitors; on failure the reply is only logged.
    /// </summary>
    public void Quit(Hashtable tbl)
    {
        int ret = int.Parse(tbl["ret"].ToString());
        if (ret != 0)
        {
            string msg = tbl["msg"].ToString();
            Debug.LogError(string.Format("[room ctr] room quit failed. Code: {0}, Msg:{1}", ret, msg));
            return;
        }

        int userId = int.Parse(tbl["userId"].ToString());
        _competitorCtrl.DelCompetitor(userId);
    }



    /// <summary>
    /// Private-room countdown state. isStarTimer enables Update, and checkTime accumulates seconds
    /// since the last resync with server time.
    /// </summary>
    bool isStarTimer = false;
    float checkTime = 0;
    /// <summary>
    /// Stops the countdown and sets the remaining time to 0.
    /// </summary>
    public void PrivateRoomGameOver()
    {
        isStarTimer = false;
        _model.Timer = 0;
    }

    public void UpdateRoomInfo(Hashtable tbl)
    {
        
        // userId is required. Every other key is optional, and only the keys present change the
        // models.
        int userId = int.Parse(tbl["userId"].ToString());
        if (tbl.ContainsKey("PAT"))
        {
            double PAT = double.Parse(tbl["PAT"].ToString());
            if (_playerModel.UserId == userId)
            {
                // roomType is read as stored before this call, because a roomType key in the same
                // table is applied further down. Type 5 sends the balance to TryMoney; other types
                // send it to Money.
                if (_model.roomType == 5)
                {
                    _playerModel.TryMoney = PAT;
                }
                else
                {
                    _playerModel.Money = PAT;
                }
                EventManager.PostEvent(Evt.DATA_UPDATE_INFO_MONEY, userId);

                if (tbl.ContainsKey("partbonus"))
                {
                    _playerModel.BombPartbonus = float.Parse(tbl["partbonus"].ToString());
                }
            }
            else
            {
                _competitorCtrl.UpdateMoney(userId, PAT);
            }

        }

        if (tbl.ContainsKey("REG"))
        {
            _model.PartyBonus = float.Parse(tbl["REG"].ToString());
        }

        if (tbl.ContainsKey("BON"))
        {
            _model.TreasuryBag = float.Parse(tbl["BON"].ToString());
        }

        if (tbl.ContainsKey("roomId"))
        {
            _model.Id = int.Parse(tbl["roomId"].ToString());
        }

        if (tbl.ContainsKey("betX"))
        {
            _model.betX = float.Parse(tbl["betX"].ToString());
        }

        if (tbl.ContainsKey("offlinekey"))
        {
            // The offlinekey text is the invite code. Empty text marks the room public on both
            // models, and non-empty text marks it private.
            string roomInvateCoad = tbl["offlinekey"].ToString();
            _playerModel.IsEnterPrivateRoom = string.IsNullOrEmpty(tbl["offlinekey"].ToString()) ? false : true;
            _model.IsPrivateRoom = string.IsNullOrEmpty(tbl["offlinekey"].ToString()) ? false : true;

            if (_playerModel.CurrentGameId == 1)
            {
                // For game id 1, a private room requires hunterroomid, beginTime, duration, mode,
                // minLimit and charge in the table.
                if (_model.IsPrivateRoom == true)
                {
                    int privateRoomId = int.Parse(tbl["hunterroomid"].ToString());
                    int beginTime = int.Parse(tbl["beginTime"].ToString());
                    int duration = int.Parse(tbl["duration"].ToString());
                    int mode = int.Parse(tbl["mode"].ToString());
                    // bet is betX times 10, truncated: betX 0.5 gives 5, and 0.25 gives 2. The
                    // betX key above, when present in the same table, is applied before this line
                    // reads it.
                    int bet = (int)(_model.betX * 10);
                    int minLimit = int.Parse(tbl["minLimit"].ToString());
                    float charge = float.Parse(tbl["charge"].ToString());
                    // The room info object is created once and then updated in place, always with
                    // the state ROOM_CREATED.
                    if (_model.CurPrivateRoomInfo == null)
                    {
                        _model.CurPrivateRoomInfo = new PrivateRoomInfo(privateRoomId, roomInvateCoad, mode, bet, duration, (int)(PrivateRoomInfo.GAME_STATE.ROOM_CREATED), minLimit, charge, (int)Packing.ROOM_ASSIST_TYPE.FISHER);
                    }
                    else
                    {
                        _model.CurPrivateRoomInfo.SetRoomInfo(privateRoomId, roomInvateCoad, mode, bet, duration, (int)(PrivateRoomInfo.GAME_STATE.ROOM_CREATED), minLimit, charge, (int)Packing.ROOM_ASSIST_TYPE.FISHER);
                    }
                    SetPrivteRoomTimer(beginTime, duration);
                }
            }
            else
            {
                // For any game id other than 1 the countdown is turned off; id 2 also keeps the
                // invite code in the boutry model.
                if (_playerModel.CurrentGameId == 2)
                {
                    _boutryGoldCoinModel.RoomInvateCoad = roomInvateCoad;
                }
                isStarTimer = false;
            }



        }


        if (tbl.ContainsKey("roomType"))
        {
            _model.roomType = int.Parse(tbl["roomType"].ToString());
        }

        if (tbl.ContainsKey("tickStartTime"))
        {
            int tickStartTime = int.Parse(tbl["tickStartTime"].ToString());
            int serverTime = _timerCtrl.GetTimeSeconds();

            // Seconds since the room tick started, by the server clock: server time 1000 and
            // tickStartTime 940 give 60.
            _model.RoomStartDurtion = serverTime - tickStartTime;
        }

        if (tbl.ContainsKey("earn"))
        {
            // An earn key requires a cost key alongside it.
            float earn = float.Parse(tbl["earn"].ToString());
            float cost = float.Parse(tbl["cost"].ToString());
            _competitorCtrl.UpdateDetailMoney(userId, earn, cost);
        }

    }

    public void SetBgIdx(Hashtable tbl)
    {
        // BgIdx changes only when clientSceneId exists.
        if (tbl.ContainsKey("clientSceneId"))
        {
            _model.BgIdx = int.Parse(tbl["clientSceneId"].ToString());
        }
    }

    private void SetPrivteRoomTimer(int startTime, int duration)
    {
        var curTime = _timerCtrl.GetTimeSeconds();
        _model.privateRoomDuration = duration;
        _model.privateRoomStartTime = startTime;
        // Remaining seconds = start + duration - now. Start 1000, duration 600 and now 1100 give
        // 500. A past end gives a negative value, which Update clamps to 0 on the next frame.
        _model.Timer = (startTime + duration - curTime);
        // Resetting checkTime puts the first resync 3 seconds after the timer starts.
        checkTime = 0;
        isStarTimer = true;
    }

    /// <summary>
    /// Runs each frame only while the countdown is on. Every 3 seconds of frame time the timer is
    /// recomputed from server time. Every frame it is lowered by the frame time and held at 0. It
    /// keeps running at 0 until PrivateRoomGameOver or UpdateRoomInfo turns it off.
    /// </summary>
    public override void Update()
    {
        if (!isStarTimer)
        {
            return;
        }


        checkTime += Time.deltaTime;
        if (checkTime >= 3.0f)
        {
            _model.Timer = (_model.privateRoomStartTime + _model.privateRoomDuration - _timerCtrl.GetTimeSeconds());
            checkTime = 0.0f;
        }
        // On a resync frame the frame time is still subtracted, so the stored value sits one frame
        // below the server-derived value.
        float val = _model.Timer - Time.deltaTime;

        if (val < 0)
        {
            val = 0;
        }
        _model.Timer = val;
    }
}
