/*
 * Holds private-room query results. PostInit creates an empty list, and the RoomList setter can
 * replace it, including with null.
 */
using UnityEngine;
using System.Collections.Generic;

public class QueryPrivateRoomInfo  {
	public int roomId;
	public int md;
	public int mid;
	public string nickName;
    public string photoUrl;
	public int time;
}

public class QueryGameRecordModel : ModelBase {
	private List<QueryPrivateRoomInfo> roomList;
	private List<GameRecord> curGameRecordList;
	public int currentRoomId;

    public override void PostInit()
    {
        roomList = new List<QueryPrivateRoomInfo>();
    }

	public List<QueryPrivateRoomInfo> RoomList {
		get{ return roomList;}
		set{ roomList = value;}
	}
}
