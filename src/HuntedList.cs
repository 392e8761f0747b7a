using System.Collections.Generic;

/// <summary>
/// 已捕获: one page of the bought fish that were hunted (act=clientgethuntedfishs).
/// </summary>
public class HuntedList : InvestPage
{
	public class Item
	{
		/// <summary>
		/// billId is a uint here but a string in BuyHistory.
		/// </summary>
		public uint billId;
		public int fishType;
		public float betX;
		public int roomId;
		public long time;
		public float bulletCost;
		public float userCashDelta;
		public float totalBefore;
		public float totalAfter;
		public bool bReaded;
	}

	public List<Item> data = new List<Item>();
	public int BulletIncomeTotal;
	public float FishCostTotal;
	public float TotalProfit;

	/// <summary>
	/// Items held on this page; Count is the total across pages.
	/// </summary>
	public override int currPageCount
	{
		get { return data.Count; }
	}

	/// <summary>
	/// Items keep the order of the calls.
	/// </summary>
	public void AddItem(uint billId, int fishType, float betX, int roomId, long time, float bulletCost, float userCashDelta, float totalBefore, float totalAfter, bool bReaded)
	{
		Item item = new Item();
		item.billId = billId;
		item.fishType = fishType;
		item.betX = betX;
		item.roomId = roomId;
		item.time = time;
		item.bulletCost = bulletCost;
		item.userCashDelta = userCashDelta;
		item.totalBefore = totalBefore;
		item.totalAfter = totalAfter;
		item.bReaded = bReaded;
		data.Add(item);
	}
}
