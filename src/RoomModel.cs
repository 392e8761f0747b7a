using UnityEngine;

/// <summary>
/// 房间信息: the room the player is in, filled by RoomCtrl from ops 468 and 308. Changes of the
/// room's number, multiple and treasury bag and of its background are posted for the views.
/// </summary>
public class RoomModel : ModelBase
{
	public enum eRoomType
	{
		FISHINGJOY = (int)EnumRoomType.TRAIN,	// 体验房
	}

	private int _id;
	private float _betX;
	private float _treasuryBag;
	private int _bgIdx;
	private bool _isPrivateRoom;

	public int roomType;
	public float PartyBonus;
	public float Timer;
	public int RoomStartDurtion;
	public PrivateRoomInfo CurPrivateRoomInfo;
	public int privateRoomDuration;
	public int privateRoomStartTime;

	public int Id
	{
		get { return _id; }
		set
		{
			_id = value;
			EventManager.PostSingleEvent(Evt.ROOM_INFO_UPDATE);
		}
	}

	public float betX
	{
		get { return _betX; }
		set
		{
			_betX = value;
			EventManager.PostSingleEvent(Evt.ROOM_INFO_UPDATE);
		}
	}

	public bool IsPrivateRoom
	{
		get { return _isPrivateRoom; }
		set
		{
			_isPrivateRoom = value;
			EventManager.PostSingleEvent(Evt.ROOM_INFO_UPDATE);
		}
	}

	public float TreasuryBag
	{
		get { return _treasuryBag; }
		set
		{
			_treasuryBag = value;
			EventManager.PostEvent(Evt.ROOM_TREASURYBAG_UPDATE);
		}
	}

	public int BgIdx
	{
		get { return _bgIdx; }
		set
		{
			_bgIdx = value;
			EventManager.PostEvent(Evt.ROOM_BG_NO_UPDATE, value);
		}
	}
}
