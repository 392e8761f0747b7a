using System.Collections.Generic;

/// <summary>
/// 投资: the fish the player buys (ops 481-484), the unhunted ones alive in rooms (ops 1714, 370)
/// and the bought and hunted lists from the web. A new bought or hunted page is posted for the view.
/// </summary>
public class InvestModel : ModelBase
{
	/// <summary>
	/// 实时鱼信息: the live state of the fish whose detail is open (op 370).
	/// </summary>
	public class FishRTInfo
	{
		public int fishId;
		public bool hunted;
		public float betx;
		public int fishType;
		public float bullet;
		public int roomId;
		public bool onLineCheck;
	}

	private BuyHistory _buyHistory = new BuyHistory();
	private HuntedList _huntedList = new HuntedList();

	public int BetX;
	public int RoomGroupId;
	public float PreOrderValue;
	private List<int> _fishNumList = new List<int>(new int[20]);
	public int FishNums;
	public float FishSumValue;
	public List<FishBeyondMax> FishBeyondMax = new List<FishBeyondMax>();
	public FishRTInfo FishRTInfoV = new FishRTInfo();
	public Dictionary<int, List<Unhunted>> UnhuntedList = new Dictionary<int, List<Unhunted>>();
	public float UnhuntedCostTotal;
	public float UnhuntedEarnTotal;
	public int TotalItems;
	public int TotalPageNum;
	public int CurPageNum;
	public int CatchFishNum;

	public BuyHistory BuyHistory
	{
		get { return _buyHistory; }
		set
		{
			_buyHistory = value;
			EventManager.PostEvent(Evt.CMD_SHOW_HALL_INVEST_BUY_HISTORY);
		}
	}

	/// <summary>
	/// 每种鱼的条数: one count per fish type, all 20 from the start; a new list is posted for the view.
	/// </summary>
	public List<int> FishNumList
	{
		get { return _fishNumList; }
		set
		{
			_fishNumList = value;
			EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_NUM_LIST);
		}
	}

	public HuntedList HuntedList
	{
		get { return _huntedList; }
		set
		{
			_huntedList = value;
			EventManager.PostEvent(Evt.CMD_SHOW_HALL_INVEST_HUNTED);
		}
	}
}
