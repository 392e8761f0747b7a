/*
 * Keeps room groups keyed by int and the list of bet ratios with a room type per ratio. PostInit
 * must run first: it creates the group dictionary and copies the default ratios into the list.
 * SetRoomRation later replaces that list, and GetVirRoomIdByBet looks up a room's index within the
 * group whose ratio matches a bet.
 */
using System.Collections.Generic;

public class RatioRoomModel : ModelBase {

    private int _curGroupId = -1;

    private Dictionary<int, RoomGroup> _roomGroup;

    public bool roomInfoReady = false;
    private float[] _fBetX = { 1, 10, 50, 100, 0.1f };
    public int[] _iRoomType = { 3, 3, 3, 3, 3 };
    public List<float> _fListBex = new List<float>();
    public RatioRoomModel() {

    }

    public override void PostInit() {
        // Until this runs, RoomGroup is null, so GetVirRoomIdByBet would throw on its foreach.
        _roomGroup = new Dictionary<int, RoomGroup>();
        for (int i = 0; i < _fBetX.Length; i++) {
            _fListBex.Insert(i, _fBetX[i]);
        }
    }

    public Dictionary<int, RoomGroup> RoomGroup {
        get {
            return _roomGroup;
        }
        set {
            _roomGroup = value;
        }
    }

    public int CurGroupId {
        get {
            return _curGroupId;
        }
        set {
            _curGroupId = value;
        }
    }

    /// <summary>
    /// The ratio is matched exactly as a float, and only the first matching group is searched; the
    /// result is 0 when no group matches or roomID is absent.
    /// </summary>
    public int GetVirRoomIdByBet(float fBet,int roomID) {
        int iIndex = 0;
        foreach(KeyValuePair<int, RoomGroup> pair in this.RoomGroup) {
            RoomGroup rGroup = pair.Value;
           
            if(rGroup.ratio == fBet) {
                if (rGroup.roomIdIndex.ContainsKey(roomID)) {
                    rGroup.roomIdIndex.TryGetValue(roomID, out iIndex);
                }
                break;
            }
        }

        return iIndex;
    }

    public void SetRoomRation(System.Collections.ArrayList rationList) {
        if(rationList == null) {
            return;
        }
        _fListBex.Clear();
        float temp = 0;
        int lng = rationList.Count;
        for ( int i = 0;i< lng; i++) {

            temp = float.Parse(rationList[i].ToString());
            _iRoomType[i] = (int) ConstDefineGM2.ROOM_TYPE.ROOM_NORMAL;
            // Only the last ratio can become ROOM_SUPERDP, and only if it repeats an earlier
            // value; for example, {1, 10, 10} marks index 2.
            if ( i == lng-1 && _fListBex.Contains(temp) ) {
                _iRoomType[i] = (int)ConstDefineGM2.ROOM_TYPE.ROOM_SUPERDP;
            }
           
            _fListBex.Insert(i, temp);
        }
        
       
    }


}
