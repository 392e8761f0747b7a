using System.Collections.Generic;

/// <summary>
/// 击中详情: the shots at one bought fish, kept page by page; asking for another fish starts over.
/// </summary>
public class InvestHitDetailModel : ModelBase
{
	private uint _fishSN;
	private int _fishType;
	private float _betX;
	private int _curPage;
	private int _totalPage;
	private int _totalIncome;
	private double _totalTax;
	private Dictionary<int, List<HitDetail>> _pages = new Dictionary<int, List<HitDetail>>();

	/// <summary>
	/// True when that page of that fish is held already, which then becomes the page shown.
	/// </summary>
	public bool CheckHitDetail(uint fishSN, int page)
	{
		if (fishSN != _fishSN)
		{
			_fishSN = fishSN;
			_pages.Clear();
			return false;
		}
		if (!_pages.ContainsKey(page))
			return false;
		_curPage = page;
		return true;
	}

	public void SetHitDetail(uint fishSN, int fishType, float betX, int curPage, int totalPage, List<HitDetail> detail)
	{
		if (fishSN != _fishSN)
			_pages.Clear();
		_fishSN = fishSN;
		_fishType = fishType;
		_betX = betX;
		_curPage = curPage;
		_totalPage = totalPage;
		_pages[curPage] = detail;
	}

	/// <summary>
	/// The page shown, or null when nothing of this fish is held.
	/// </summary>
	public List<HitDetail> GetHitDetail()
	{
		List<HitDetail> detail;
		_pages.TryGetValue(_curPage, out detail);
		return detail;
	}

	public uint GetFishSN() { return _fishSN; }
	public int GetFishType() { return _fishType; }
	public float GetBetX() { return _betX; }
	public int GetCurPage() { return _curPage; }
	public int GetTotalPage() { return _totalPage; }
	public int GetTotalIncome() { return _totalIncome; }
	public double GetTotalTax() { return _totalTax; }
	public void SetTotalIncome(int income) { _totalIncome = income; }
	public void SetTotalTax(double tax) { _totalTax = tax; }

	/// <summary>
	/// The fish asked about are the player's own purchases.
	/// </summary>
	public string GetOwnerName()
	{
		return PlayerModel.NickName ?? string.Empty;
	}
}
