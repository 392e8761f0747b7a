using System.Collections.Generic;

/// <summary>
/// 比赛通知: the coming match (op 2318), the player's result (op 2320) and the final ranking
/// (op 2324), which is posted for the view.
/// </summary>
public class MatchNoticeModel : ModelBase
{
	public class Prepare
	{
		public int round;
		public int mType;
		public int ST;
		public int count;
	}

	public class Result
	{
		public int pos;
		public int bonus;
	}

	private List<MatchRankInfo> _rankList;

	public Prepare PrepareInfo = new Prepare();
	public Result ResultInfo = new Result();

	public List<MatchRankInfo> RankList
	{
		get { return _rankList; }
		set
		{
			_rankList = value;
			EventManager.PostEvent(Evt.TOURNAMENT_MATCH_RANK_DISPLAY);
		}
	}
}
