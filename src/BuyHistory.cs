using System.Collections.Generic;

/// <summary>
/// 购买记录: one page of the fish purchases (act=clientgetbuyfishs).
/// </summary>
public class BuyHistory : InvestPage
{
	public class Item
	{
		public string billId;
		public float betX;
		public int buyTime;
		public float cost;
		public float totalBefore;
		public float totalAfter;
	}

	public List<Item> data = new List<Item>();
	public float totalPay;

	/// <summary>
	/// Items held on this page, not the Count of all bills.
	/// </summary>
	public override int currPageCount
	{
		get { return data.Count; }
	}

	/// <summary>
	/// Items keep the order of the calls.
	/// </summary>
	public void AddHistory(string billId, float betX, int buyTime, float cost, float totalBefore, float totalAfter)
	{
		Item item = new Item();
		item.billId = billId;
		item.betX = betX;
		item.buyTime = buyTime;
		item.cost = cost;
		item.totalBefore = totalBefore;
		item.totalAfter = totalAfter;
		data.Add(item);
	}
}
