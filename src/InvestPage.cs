/// <summary>
/// 分页: one page of an invest list as the server pages it, pages counted from 1.
/// </summary>
public abstract class InvestPage
{
	public int RECORD_NUM_PER_PAGE = 5;
	public int Count;
	public int currPageNum;

	public abstract int currPageCount { get; }

	public int pageAmount
	{
		get { return (Count + RECORD_NUM_PER_PAGE - 1) / RECORD_NUM_PER_PAGE; }
	}

	public int prevPageNum
	{
		get { return currPageNum > 1 ? currPageNum - 1 : 1; }
	}

	public int nextPageNum
	{
		get { return currPageNum < pageAmount ? currPageNum + 1 : pageAmount; }
	}
}
