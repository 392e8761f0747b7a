using System.Collections.Generic;

/// <summary>
/// 购买详情: what each purchase bill bought, and the bill whose detail is shown.
/// </summary>
public class InvestBuyDetailModel : ModelBase
{
	private Dictionary<string, List<BuyDetail>> _details = new Dictionary<string, List<BuyDetail>>();

	public string NameID;
	public int BetX;
	public string GetTime;

	public void SetBuyDetail(string billId, List<BuyDetail> detail)
	{
		_details[billId] = detail;
	}

	public List<BuyDetail> GetBuyDetail(string billId)
	{
		List<BuyDetail> detail;
		_details.TryGetValue(billId, out detail);
		return detail;
	}
}
