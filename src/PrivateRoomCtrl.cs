/*
 * Loads the private room creation options, and the list of rooms the player joined or created,
 * from server replies into PrivateRoomModel; it also sends the create, list and enter requests.
 * Replies come through ProcessEvent. The config reply fills the model's option lists and posts
 * CMD_LOAD_PRIVATE_ROOM_CONFIG. The join list reply rebuilds the room list and posts
 * CMD_HUNTER_ROOM_JOIN_CHANGE. Both handlers, and the request that reads the user id, depend on
 * the models fetched in PostInit.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// PrivateRoomCtrl
/// </summary>
public class PrivateRoomCtrl : ControlBase, EventManager.EventProcessInterface
{
    private PrivateRoomModel _model;
    private PlayerModel _playerModel;
    private RoomModel _roomMoel;

    public PrivateRoomCtrl()
    {
    }

    public override void PostInit()
    {
        _playerModel = GetModel<PlayerModel>();
        _model = GetModel<PrivateRoomModel>();
        _roomMoel = GetModel<RoomModel>();
        EventManager.RegisterEvent(Evt.CMD_NET_HUNTER_ROOM_JOIN_GET_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_NET_CREATE_HUNTERROOM_CONFIG, this);
    }

    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_NET_HUNTER_ROOM_JOIN_GET_BACK:
                GetJoinedOrCreatedRoomsBack(param as Hashtable);
                break;
            case Evt.CMD_NET_CREATE_HUNTERROOM_CONFIG:
                LoadPrivateRoomConfig(param as Hashtable);
                break;
        }
    }

    //CMD_NET_CREATE_HUNTERROOM_CONFIG  加载创建房间配置
    private void LoadPrivateRoomConfig(Hashtable tbl)
    {
        // ret is parsed outside the try block, and a non-zero value only logs an error.
        int ret = int.Parse(tbl["ret"].ToString());
        if (ret == 0)
        {
            try
            {
                //出场费
                ArrayList createRoomCharge = tbl["createRoomCharge"] as ArrayList;
                // Each option list is replaced only when the reply has a non-empty array for it;
                // otherwise the previous values stay. A parse error partway through is caught, may
                // leave a list partly refilled, and skips the load event.
                if (createRoomCharge != null && createRoomCharge.Count > 0)
                {
                    _model.createRoomCharges.Clear();
                    for (int i = 0; i < createRoomCharge.Count; i++)
                    {
                        int num = int.Parse(createRoomCharge[i].ToString());
                        _model.createRoomCharges.Add(num);
                    }
                }
                //倍率
                ArrayList roomMulitply = tbl["betX"] as ArrayList;
                if (roomMulitply != null && roomMulitply.Count > 0)
                {
                    _model.roomMulitplys.Clear();
                    for (int i = 0; i < roomMulitply.Count; i++)
                    {
                        float num = float.Parse(roomMulitply[i].ToString());
                        _model.roomMulitplys.Add(num);
                    }
                }
                //携带下限
                ArrayList minLimit = tbl["minLimit"] as ArrayList;
                if (minLimit != null && minLimit.Count > 0)
                {
                    _model._minTakeMoneys.Clear();
                    for (int i = 0; i < minLimit.Count; i++)
                    {
                        _model._minTakeMoneys.Add(int.Parse(minLimit[i].ToString()));
                    }
                    // Runs only after the carry minimums have been refilled.
                    _model.ChangeMinCarryMoney();
                }
                //时长
                ArrayList duration = tbl["duration"] as ArrayList;
                if (duration != null && duration.Count > 0)
                {
                    _model.gameDurations.Clear();
                    for (int i = 0; i < duration.Count; i++)
                    {
                        int num = int.Parse(duration[i].ToString());
                        // Durations are stored divided by 60, so 90 becomes 1.5.
                        float durationByHour = num * 1f / 60;
                        _model.gameDurations.Add(durationByHour);
                    }
                }
                EventManager.PostEvent(Evt.CMD_LOAD_PRIVATE_ROOM_CONFIG, null);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Load PrivateRoom Config error！ ex:" + ex);
            }
        }
        else
        {
            Debug.LogError("Load PrivateRoom Config fail！");
        }
    }

    private void GetJoinedOrCreatedRoomsBack(Hashtable tbl)
    {
        int ret = int.Parse(tbl["ret"].ToString());
        if (ret == 0)
        {
            ArrayList roomInfo = tbl["joinInfo"] as ArrayList;
            // The list is cleared before it is rebuilt, so a missing joinInfo leaves an empty
            // list, and that is still announced.
            _model.ClearAllPrivateRoomInfo();
            if (roomInfo != null && roomInfo.Count > 0)
            {
                for (int i = 0; i < roomInfo.Count; i++)
                {
                    Hashtable tmpHt = roomInfo[i] as Hashtable;
                    // Entries without GameId count as game 1, and only game 1 entries are added.
                    int GameId = 1;
                    if (tmpHt.ContainsKey("GameId"))
                    {
                        GameId = int.Parse(tmpHt["GameId"].ToString());
                    }
                    //小玛丽才创建,
                    if (GameId == 1)
                    {
                        string offlinekey = tmpHt["offlinekey"].ToString();
                        int mode = int.Parse(tmpHt["mode"].ToString());
                        // betx is scaled by 10 and truncated, so 1.5 becomes 15 and 0.25 becomes
                        // 2.
                        int betX = (int)(float.Parse(tmpHt["betx"].ToString()) * 10f);
                        int gameDuration = int.Parse(tmpHt["duration"].ToString());
                        int seatNum = int.Parse(tmpHt["seatnum"].ToString());
                        int emptySeatNum = int.Parse(tmpHt["emptyseatnum"].ToString());
                        int minLimit = int.Parse(tmpHt["minlimit"].ToString());
                        // 0.0001 is added before the value passes as text through Utils.NoRoundEx
                        // with 3 and is parsed back.
                        float charge = (float.Parse(tmpHt["charge"].ToString()) + 0.0001f);
                        string tmp = Utils.NoRoundEx(charge.ToString(), 3);
                        charge = float.Parse(tmp);

                        // The index is the entry's position in the whole reply plus one, so
                        // skipped entries leave gaps: a game 1 room in the third position gets 3
                        // even when it is added first. The player count is seats minus empty
                        // seats, so 4 and 1 give 3.
                        PrivateRoomInfo info = new PrivateRoomInfo(i + 1, offlinekey, mode, betX, gameDuration, seatNum - emptySeatNum, minLimit, charge, seatNum);
                        _model.AddPrivateRoom(info);
                    }
                }
            }
            EventManager.PostEvent(Evt.CMD_HUNTER_ROOM_JOIN_CHANGE, null);
        }
        else
        {
            Debug.LogError("get roomInfo faild!");
        }
    }

    public void InitPrivateRoom()
    {
        // Adds six identical sample rooms, numbered 1 to 6, on top of whatever the list already
        // holds.
        PrivateRoomInfo info1 = new PrivateRoomInfo(1, "123456", 0, 100, 2, 3, 0, 0.1f, 4);
        PrivateRoomInfo info2 = new PrivateRoomInfo(2, "123456", 0, 100, 2, 3, 0, 0.1f, 4);
        PrivateRoomInfo info3 = new PrivateRoomInfo(3, "123456", 0, 100, 2, 3, 0, 0.1f, 4);
        PrivateRoomInfo info4 = new PrivateRoomInfo(4, "123456", 0, 100, 2, 3, 0, 0.1f, 4);
        PrivateRoomInfo info5 = new PrivateRoomInfo(5, "123456", 0, 100, 2, 3, 0, 0.1f, 4);
        PrivateRoomInfo info6 = new PrivateRoomInfo(6, "123456", 0, 100, 2, 3, 0, 0.1f, 4);
        _model.AddPrivateRoom(info1);
        _model.AddPrivateRoom(info2);
        _model.AddPrivateRoom(info3);
        _model.AddPrivateRoom(info4);
        _model.AddPrivateRoom(info5);
        _model.AddPrivateRoom(info6);
    }
    /// <summary>
    /// 手动创建房间, 现在的房间模式有 0 双倍 1 反倍率 2 普通
    /// </summary>
    public void CreatePrivateRoom(int _mode, float _bex, int minlimit, int _duration, float _charge = 0)
    {
        // A charge above 1 sends nothing and gives no feedback, and a negative charge becomes 0,
        // so only values from 0 to 1 reach the packet.
        if (_charge > 1)
        {
            return;
        }
        if (_charge < 0)
        {
            _charge = 0;
        }
        Hashtable pkg = Packing.CreatePrivateRoom(_mode, _bex, minlimit, _duration, _charge, 1);
        Utils.GetNetwork().SendPacket(pkg);
    }

    public void GetJoinedOrCreateRooms()
    {
        Hashtable pkg = Packing.GetJoinedOrCreatedRooms(_playerModel.UserId);
        Utils.GetNetwork().SendPacket(pkg);
    }
    public void EnterPrivateRoom(int userId, string offlineKey)
    {
        Hashtable pkg = Packing.EnterPrivateRoom(userId, offlineKey, 1, 0u);
        Utils.GetNetwork().SendPacket(pkg);
        // The flag is set as soon as the packet is sent, before any reply arrives.
        _playerModel.IsEnterPrivateRoom = true;
    }
}
