/*
 * Tracks the hall's room groups, each a bet ratio with its rooms, and picks the group the player
 * starts in. A group-list reply fills RatioRoomModel.RoomGroup, chooses a current group from the
 * earlier choice or the player's money, and requests the room list of every group. Each room-list
 * reply then numbers that group's rooms from 101 and sets the room type and the user type. An
 * online-count reply posts the highest ratio whose group has more than three players.
 * GetVirRoomIdByBet and GetRealRooIDByVirID convert between server room ids and those numbers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RatioRoomCtrl : ControlBase, EventManager.EventProcessInterface
{
    private Network _network = null;

    private RatioRoomModel _ratioRoomModel = null;

    private PlayerModel _playerModel = null;

    private TouchEvent _touchEvent = null;
    /// <summary>
    /// A group counts only when its online count is strictly greater than this value.
    /// </summary>
    private const int NUM_OF_PLAYER_ONLINE = 3;

    public RatioRoomCtrl()
    {
    }

    public override void PostInit()
    {
        _network = Utils.GetNetwork();
        _ratioRoomModel = GetModel<RatioRoomModel>();
        _playerModel = GetModel<PlayerModel>();

        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);

        EventManager.RegisterEvent(Evt.NET_CMD_HALL_ROOM_GROUP_LIST_GET_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_ROOM_LIST_GET_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_ROOM_ONLINE_INFO_GET_BACK, this);

        EventManager.RegisterEvent(Evt.CMD_RETURN_HALL, this);
    }

    private const int _ratioRoomTimeout = 10;

    private float _ratioRoomTimer = 0;

    /// <summary>
    /// Static and private, so it is shared across instances and only this class sets it. Only the
    /// first group-list reply picks a group by money and posts the label event.
    /// </summary>
    private static bool _running = false;

    /// <summary>
    /// Returns the stored group id if one is set. Otherwise money is mapped to a tier: 30000 gives
    /// tier 1, because it is at least 10000 and below 50000. The method then stores the first
    /// enumerated group whose ratio equals _fListBex at that tier and whose roomType is not 5. If
    /// no group matches, CurGroupId stays -1 and -1 is returned.
    /// </summary>
    private int GetRationValue()
    {
        int key = -1;
        if (_ratioRoomModel.CurGroupId != -1)
        {
            return _ratioRoomModel.CurGroupId;
        }
        if (_playerModel.Money < 10000)
        {
            key = 0;
        }
        else if (_playerModel.Money < 50000)
        {
            key = 1;
        }
        else if (_playerModel.Money < 200000)
        {
            key = 2;
        }
        else
        {
            key = 3;
        }
        foreach (KeyValuePair<int, RoomGroup> kvp in _ratioRoomModel.RoomGroup)
        {
            if (kvp.Value.ratio == _ratioRoomModel._fListBex[key] && kvp.Value.roomType!=5)
            {
                _ratioRoomModel.CurGroupId = kvp.Key;
                break;
            }
        }

        return _ratioRoomModel.CurGroupId;
    }
    
    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_LEVEL_LOADED:
                if ((int)param == (int)PlayerScene.SCENE_FISH)
                {
                } 
                else if ((int)param == (int)PlayerScene.SCENE_HALL)
                {
                    _touchEvent = GameObject.Find("Fish_Scene/objScenes").transform.GetComponent<TouchEvent>();
                    _playerModel.returnHall = false;
                }
                
                break;
            case Evt.NET_CMD_HALL_ROOM_GROUP_LIST_GET_BACK:
                {
                    // Each row needs roomBetX and groupId, and roomType defaults to 3 when absent.
                    // Groups already known are kept as they are, so a repeated reply does not
                    // replace their ratio or type.
                    Hashtable list_get_back = (Hashtable)param;
                    if (list_get_back.Contains("roomGroup"))
                    {
                        ArrayList data = list_get_back["roomGroup"] as ArrayList;
                        if (data != null)
                        {
                            foreach (Hashtable row in data)
                            {
                                float ratio = float.Parse(row["roomBetX"].ToString());
                                int groupId = int.Parse(row["groupId"].ToString());
                                int roomType = 3;
                                if (row.ContainsKey("roomType"))
                                {
                                    roomType = int.Parse(row["roomType"].ToString());
                                }
                                
                                if (!_ratioRoomModel.RoomGroup.ContainsKey(groupId))
                                {
                                    _ratioRoomModel.RoomGroup[groupId] = new RoomGroup(ratio, groupId, roomType);
                                }
                            }

                            int ratioValue = GetRationValue();
                            // On the first reply the group is chosen from money and the label
                            // event is posted. Later replies keep the current group.
                            if (!_running)
                            {
                                ratioValue = GetRationValue();

                                EventManager.PostEvent(Evt.CMD_DISPLAY_HALL_GROUPLABEL);
                                _running = true;
                            }
                            else
                            {
                                ratioValue= _ratioRoomModel.CurGroupId;
                            }
                            EventManager.PostEvent(Evt.CMD_DISPLAY_HALL_ROOM_GROUP);
                            ResetTimer();
                            // An unknown id, such as -1 when nothing matched, falls back to group
                            // 0.
                            if (!_ratioRoomModel.RoomGroup.ContainsKey(ratioValue))
                            {
                                ratioValue = 0;
                            }
                            int rotype = _ratioRoomModel.RoomGroup[ratioValue].roomType;
                            int ii = 0;
                            // Finds the first slot in _fListBex and _iRoomType that matches the
                            // group's ratio and type. With no match the slot stays 0.
                            for (int i = 0; i < _ratioRoomModel._fListBex.Count; i++)
                            {
                                if (_ratioRoomModel.RoomGroup[ratioValue].ratio == _ratioRoomModel._fListBex[i]&&rotype==_ratioRoomModel._iRoomType[i])
                                {
                                    ii = i;
                                    break;
                                }
                            }
                            if (ii==-1)
                            {
                                ii = 0;
                            }
                            // The room list of every group is requested. The group that matches
                            // the chosen slot becomes CurGroupId, and if several match, the last
                            // one enumerated wins.
                            foreach (KeyValuePair<int, RoomGroup> kvp in _ratioRoomModel.RoomGroup)
                            {
                                if (kvp.Value.ratio == _ratioRoomModel._fListBex[ii]&&kvp.Value.roomType==_ratioRoomModel._iRoomType[ii])
                                {
                                    _ratioRoomModel.CurGroupId = kvp.Key;
                                }
                                Hashtable req = Packing.GetRoomList(kvp.Key);
                                _network.SendPacket(req);
                            }

                        }
                    }
                    // Runs even when the reply lacks roomGroup: room info is marked ready,
                    // returnHall is set and game sound is unmuted.
                    SetRoomInfoReadyFlag(true);
                    //从捕鱼返回大厅
                    _playerModel.returnHall = true;
                    SetRoomInfoReadyFlag(true);
                    Config.muteGame(false);
                    break;
                }
            case Evt.NET_CMD_HALL_ROOM_LIST_GET_BACK:
                {
                    Hashtable list_get_back = (Hashtable)param;
                    int groupId =0;
                    // The reply gives a group id and its rooms. Virtual numbers start at 101 in
                    // reply order, so rooms 7 and 3 become 101 and 102.
                    if (list_get_back.Contains("roomGroupId"))
                    {
                        groupId = int.Parse(list_get_back["roomGroupId"].ToString());
                        if (list_get_back.Contains("roomList"))
                        {
                            ArrayList data = list_get_back["roomList"] as ArrayList;
                            //总数
                            int total = 0;
                            int j = 101;
                            // The group must already be in RoomGroup from a group-list reply. Old
                            // numbering is cleared first, so rooms no longer listed drop out.
                            _ratioRoomModel.RoomGroup[groupId].roomIdIndex.Clear();
                            if (data != null)
                            {
                                foreach (Hashtable row in data)
                                {
                                    int roomId = int.Parse(row["roomId"].ToString());
                                    total++;
                                    _ratioRoomModel.RoomGroup[groupId].roomIdIndex[roomId] = j++;
                                }
                            }
                            // The group's type becomes the room type. Type 5 marks the player as a
                            // try user; any other type marks a formal user.
                            GetModel<RoomModel>().roomType = _ratioRoomModel.RoomGroup[groupId].roomType;
                            _playerModel.UserType = GetModel<RoomModel>().roomType == 5 ? "try" : "formal";
                            EventManager.PostSingleEvent(Evt.CMD_DISPLAY_HALL_PLAYER_INFO);
                        }
                    }
                    break;
                }
            case Evt.NET_CMD_ROOM_ONLINE_INFO_GET_BACK:
            {
                // Online counts are ignored outside the hall.
                if (_playerModel.SceneId != PlayerScene.SCENE_HALL)
                {
                    return;
                }
                Hashtable list_get_back = (Hashtable)param;
                // The two arrays are read in parallel by index: roomGroupInfo gives each group's
                // ratio and roomGroupOnlineCountList its player count, which is parsed through
                // float so a value like 4.0 is accepted.
                ArrayList groupinfo = list_get_back["roomGroupInfo"] as ArrayList;
                ArrayList arrPlaytotal = list_get_back["roomGroupOnlineCountList"] as ArrayList;

                int roomnum = -1;
                float fRoomBetXFish = 0f;
                float fRoomBetXFishTemp = 0f;
                for (int i = 0; i < groupinfo.Count; i++)
                {
                    roomnum = (int)float.Parse(arrPlaytotal[i].ToString());
                    
                    // Keeps the largest ratio among groups with more than three players online.
                    // For example, counts 2, 5 and 9 with ratios 1, 10 and 100 give 100.
                    if (NUM_OF_PLAYER_ONLINE <roomnum)
                    {
                        fRoomBetXFishTemp = float.Parse(groupinfo[i].ToString());
                        if (fRoomBetXFishTemp > fRoomBetXFish)
                        {
                            fRoomBetXFish = fRoomBetXFishTemp;
                        }
                    }
                }
                //大于3个人在线
                if (fRoomBetXFish!=0 && _ratioRoomModel._fListBex.IndexOf(fRoomBetXFish)!=-1)
                {
                    // Posted only when some group passed the threshold and its ratio is one of the
                    // known _fListBex values.
                    EventManager.PostEvent(Evt.ROOM_NUMBER, fRoomBetXFish);
                }
              
                break;
            }
            case Evt.CMD_RETURN_HALL:
                // The parameter must be a boxed bool.
                bool flag = (bool) param;
                _playerModel.returnHall = flag;
                break;
            default:
                break;
        }
    }
    
    //从外部获取roomid的值
    public void GetRoomList(int roomGroupId)
    {
        // Resets the timer, then requests one group's room list. The reply is handled under
        // NET_CMD_HALL_ROOM_LIST_GET_BACK.
        ResetTimer();
        Hashtable req = Packing.GetRoomList(roomGroupId);
        _network.SendPacket(req);
    }

    public void ResetTimer()
    {
        _ratioRoomTimer = 0;
    }

    public void SetRoomInfoReadyFlag(bool ready)
    {
        // The ready flag is kept in the model. GetPlayersNumOnline clears it, and a group-list
        // reply sets it again.
        _ratioRoomModel.roomInfoReady = ready;
    }
    public bool GetRoomInfoReadyFlag()
    {
         return _ratioRoomModel.roomInfoReady;
    }


    /**
    * 发送小于往会有几个人请求包
    */
    public void GetPlayersNumOnline() 
    {
        //先进行初始化化
        SetRoomInfoReadyFlag(false);
        // The request carries only an op code.
        Hashtable info = new Hashtable();
        info["op"] = 385;
        _network.SendPacket(info);
    }
    
    /// <summary>
    /// Searches only the first group whose ratio equals fBet. Returns the virtual number (101
    /// upward) of the server room id there, or 0 if the group or the room is not found.
    /// </summary>
    public int GetVirRoomIdByBet(float fBet, int roomID)
    {
        int intRoomID=0;
        foreach (KeyValuePair<int, RoomGroup> kvp in _ratioRoomModel.RoomGroup)
        {
            if (kvp.Value.ratio == fBet)
            {
                if (kvp.Value.roomIdIndex.ContainsKey(roomID))
                {
                    kvp.Value.roomIdIndex.TryGetValue(roomID, out intRoomID);
                }
                break;
            }
        }
        return intRoomID;
    }
    
    /// <summary>
    /// Inverse lookup: scans the numbering of the first group matching fBet for the value roomID
    /// and returns its server id. For example, 102 gives the second room listed, and an absent
    /// number gives 0.
    /// </summary>
    public int GetRealRooIDByVirID(float fBet, int roomID)
    {
        int intRoomID = 0;
        foreach (KeyValuePair<int, RoomGroup> kvp in _ratioRoomModel.RoomGroup)
        {
            if (kvp.Value.ratio == fBet)
            {
                foreach (KeyValuePair<int,int> kvp2 in kvp.Value.roomIdIndex)
                {
                    if (kvp2.Value == roomID)
                    {
                        intRoomID = kvp2.Key;
                        break;
                    }
                }
                break;
            }
        }
        return intRoomID;
    }
}
