using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 中奖名单: the prize bills of act=clientbillgamehistory, newest first. CurAwardBillInfo starts
/// at the first bill of rank 1 to 3, for the views to raise it to the biggest such prize.
/// </summary>
public class RewardModel : ModelBase
{
	public List<AwardBill> BulletBill = new List<AwardBill>();
	public AwardBill CurAwardBillInfo;

	/// <summary>
	/// Data holds Bill: [{Time, UserName, Rank, Money, PhotoUrl}]; null empties the list.
	/// </summary>
	public void SetAwardBill(Hashtable data)
	{
		BulletBill.Clear();
		CurAwardBillInfo = null;
		if (data == null)
			return;

		ArrayList bills = data["Bill"] as ArrayList;
		if (bills != null)
		{
			foreach (Hashtable t in bills)
			{
				AwardBill bill = new AwardBill();
				bill.time = int.Parse(t["Time"].ToString());
				bill.name = t["UserName"].ToString();
				bill.rank = int.Parse(t["Rank"].ToString());
				bill.money = float.Parse(t["Money"].ToString());
				bill.headUrl = t["PhotoUrl"] == null ? string.Empty : t["PhotoUrl"].ToString();
				BulletBill.Add(bill);
			}
		}
		BulletBill.Sort(delegate(AwardBill x, AwardBill y) { return y.time.CompareTo(x.time); });
		CurAwardBillInfo = BulletBill.Find(delegate(AwardBill b) { return b.rank >= 1 && b.rank <= 3; });
		EventManager.PostEvent(Evt.BULLET_AWARD_SHOW);
	}
}
