/*
 * Describes private rooms and the options offered when creating one. PrivateRoomInfo is a value
 * holder whose constructors and SetRoomInfo derive the display type name from the numeric type.
 * PrivateRoomModel keeps the list of known rooms and the picker lists for diamond cost,
 * multiplier, minimum carry money and game duration. Choosing a multiplier rescales the displayed
 * minimum-carry list from its base copy before the change event is posted. PostInit must run
 * before the room-list methods, since it creates that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrivateRoomInfo
{
    public enum GAME_STATE { ROOM_CREATED = 1 }
    private int roomId;             //房间Id
    private string invateCode;      //邀约码
    private int roomType;           //房间类型
    private string roomTypeName;    //房间类型
    private int multiply;           //倍率
    private int timeDuration;       //游戏时长
    private int currentUserNum;     //当前玩家数
    /// <summary>
    /// Four players unless a constructor or SetRoomInfo passes another maximum.
    /// </summary>
    private int maxUserNum = 4;     //最大玩家数
    private int minCarryMoney;      //最小携带金额
    private float feeCharge;        //手续费

    /// <summary>
    /// Copies every field, including the already derived type name, so the copy is unaffected by
    /// later changes to the source.
    /// </summary>
    public PrivateRoomInfo(PrivateRoomInfo roomInfo)
    {
        roomId = roomInfo.RoomId;
        invateCode = roomInfo.InvateCode;
        roomType = roomInfo.RoomType;
        roomTypeName = roomInfo.RoomTypeName;
        multiply = roomInfo.Multiply;
        timeDuration = roomInfo.TimeDuration;
        currentUserNum = roomInfo.CurrentUserNum;
        maxUserNum = roomInfo.MaxUserNum;
        minCarryMoney = roomInfo.MinCarryMoney;
        feeCharge = roomInfo.FeeCharge;
    }
    public PrivateRoomInfo(int _roomId, string _invateCode, int _roomType,
        int _multiply, int _timeDuration, int _currentUserNum, int _minCarryMoney, float _feeCharge, int _maxUserNum = 4)
    {
        roomId = _roomId;
        invateCode = _invateCode;
        roomType = _roomType;
        multiply = _multiply;
        timeDuration = _timeDuration;
        currentUserNum = _currentUserNum;
        maxUserNum = _maxUserNum;
        minCarryMoney = _minCarryMoney;
        feeCharge = _feeCharge;
        // Type 0 gets "经典"; every other value, including unknown ones, gets "Boss".
        roomTypeName = (roomType == 0) ? "经典" : "Boss";
    }
    public int RoomId
    {
        get { return roomId; }
    }

    public string InvateCode
    {
        get { return invateCode; }
    }

    public int RoomType
    {
        get { return roomType; }
    }

    public string RoomTypeName
    {
        get { return roomTypeName; }
    }

    public int Multiply
    {
        get { return multiply; }

    }

    public int TimeDuration
    {
        get { return timeDuration; }
        set { timeDuration = value; }
    }

    public int CurrentUserNum
    {
        get { return currentUserNum; }
        set { currentUserNum = value; }
    }

    public int MaxUserNum
    {
        get { return maxUserNum; }
    }

    public int MinCarryMoney
    {
        get { return minCarryMoney; }
    }

    public float FeeCharge
    {
        get { return feeCharge; }
    }

    /// <summary>
    /// Overwrites every field in place and derives the type name the same way the constructor does;
    /// an omitted maximum becomes 4.
    /// </summary>
    public void SetRoomInfo(int _roomId, string _invateCode, int _roomType, 
        int _multiply, int _timeDuration, int _currentUserNum, int _minCarryMoney, float _feeCharge, int _maxUserNum = 4)
    {
        roomId = _roomId;
        invateCode = _invateCode;
        roomType = _roomType;
        multiply = _multiply;
        timeDuration = _timeDuration;
        currentUserNum = _currentUserNum;
        maxUserNum = _maxUserNum;
        minCarryMoney = _minCarryMoney;
        feeCharge = _feeCharge;
        roomTypeName = (roomType == 0) ? "经典" : "Boss";
    }
};
public class PrivateRoomModel : ModelBase {
	private List<PrivateRoomInfo> roomInfoList;

    //创建房间的钻石到数
	public List<int> createRoomCharges;
    public List<float> roomMulitplys;

    /// <summary>
    /// Base minimum-carry amounts, which are never rescaled. MinTakeMoneys below is the displayed
    /// list that ChangeMinCarryMoney rebuilds from these.
    /// </summary>
    public List<int> _minTakeMoneys;
    public List<int> MinTakeMoneys;
    public List<float> gameDurations;
    private int costDiamon;
    private float currentRoomMulitply;
    private int currentMinCarrayMoney;
    private float currentGameDuration;

    public PrivateRoomModel()
    {
        List<int> costDiamonds = new List<int>();
        costDiamonds.Add(1);
        costDiamonds.Add(2);
        costDiamonds.Add(3);
        costDiamonds.Add(4);
        costDiamonds.Add(5);
        createRoomCharges = costDiamonds;
        List<float> multipys = new List<float>();
        multipys.Add(0.1f);
        multipys.Add(1f);
        multipys.Add(10f);
        multipys.Add(50f);
        multipys.Add(100f);
        this.roomMulitplys = multipys;

        _minTakeMoneys = new List<int>();
        _minTakeMoneys.Add(0);
        _minTakeMoneys.Add(100);
        _minTakeMoneys.Add(1000);
        _minTakeMoneys.Add(10000);
        _minTakeMoneys.Add(100000);

        MinTakeMoneys = new List<int>();
        MinTakeMoneys.Add(0);
        MinTakeMoneys.Add(100);
        MinTakeMoneys.Add(1000);
        MinTakeMoneys.Add(10000);
        MinTakeMoneys.Add(100000);

        List<float> durations = new List<float>();
        durations.Add(10f);
        durations.Add(20f);
        durations.Add(40f);
        durations.Add(60f);
        durations.Add(120f);
        this.gameDurations = durations;

        // Starts on the first diamond cost and the first multiplier. The constructor does not call
        // ChangeMinCarryMoney, so MinTakeMoneys starts equal to the base amounts.
        this.costDiamon = 1;
        this.currentRoomMulitply = 0.1f;
        this.currentGameDuration = 1f;
    }

    public int CostDiamon
    {
        get
        {
            return costDiamon;
        }
        set
        {
            // Negative costs clamp to 0, and the event fires only when the stored value changes.
            // Example: starting from 1, setting -5 twice posts once.
            if (value < 0)
            {
                value = 0;
            }
            if (costDiamon != value)
            {
                costDiamon = value;
                EventManager.PostEvent(Evt.CMD_CHOOSE_GAMEDURATION_CHANGE, null);
            }
        }
    }

    public float CurrentRoomMulitply
    {
        get
        {
            return currentRoomMulitply;
        }
        set
        {
            if (currentRoomMulitply != value)
            {
                this.currentRoomMulitply = value;
                // The carry list is rebuilt before the event is posted, so handlers that read
                // MinTakeMoneys see the amounts for the new multiplier.
                ChangeMinCarryMoney();
                EventManager.PostEvent(Evt.CMD_CHOOSE_MULTIPLY_CHANGE, null);
            }
        }
    }

    public int CurrentMinCarrayMoney
    {
        get
        {
            return this.currentMinCarrayMoney;
        }
        set
        {
            this.currentMinCarrayMoney = value;
        }
    }

    public float CurrentGameDuration
    {
        get
        {
            return this.currentGameDuration;
        }
        set
        {
            currentGameDuration = value;
        }
    }

	public override void PostInit(){
		roomInfoList = new List<PrivateRoomInfo> ();
        // Keeps the multiplier list built by the constructor and creates an empty one only if it
        // is null.
        roomMulitplys = roomMulitplys ?? new List<float>();
	}

    public void AddPrivateRoom(PrivateRoomInfo roomInfo)
    {

        // Presence is checked by invite code. A match goes to UpdateRoomInfo, which replaces the
        // entry with the same RoomId; otherwise the room is appended.
        if (IsExsit(roomInfo.InvateCode))
        {
            UpdateRoomInfo(roomInfo);
        }
        else
        {
            roomInfoList.Add(roomInfo);
        }
    }

    public void DeletePrivateRoom(int roomId)
    {
        // Removes only the first room with this id; an unknown id does nothing.
        PrivateRoomInfo info = roomInfoList.Find(r => r.RoomId == roomId);
        if(info != null){
            roomInfoList.Remove(info);
        }
    }
    private void UpdateRoomInfo(PrivateRoomInfo roomInfo)
    { 
        for (int i = 0; i < roomInfoList.Count; i++) {
            if(roomInfo.RoomId == roomInfoList[i].RoomId){
                roomInfoList[i] = roomInfo;
                break;
            }
        }
    }
    public PrivateRoomInfo GetPrivateRoomInfoByInvateCode(int invateCode)
    {
        for (int i = 0; i < roomInfoList.Count; ++i)
        {
            if (roomInfoList[i].InvateCode.Equals(invateCode))
            {
                return roomInfoList[i];
            }
        }
        return null;
    }
    public List<PrivateRoomInfo> GetAllPrivateRoomInfo()
    {
        return roomInfoList;
    }
    public void ClearAllPrivateRoomInfo()
    {
        roomInfoList.Clear();
    }

    private bool IsExsit(string invateCode)
    {
        for (int i = 0; i < roomInfoList.Count; i++)
        {
            if (roomInfoList[i].InvateCode.Equals(invateCode))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Rebuilds MinTakeMoneys in place, so every holder of that list sees the new values. Each
    /// value is the base amount times the multiplier times 10, truncated to int. Example:
    /// multiplier 1 turns 0,100,1000,10000,100000 into 0,1000,10000,100000,1000000, and multiplier
    /// 0.1 gives back the base amounts.
    /// </summary>
    public void ChangeMinCarryMoney()
    {
        MinTakeMoneys.Clear();
        for (int i = 0; i < _minTakeMoneys.Count; i++)
        {
            MinTakeMoneys.Add((int)(_minTakeMoneys[i] * currentRoomMulitply * 10));
        }
    }
}
