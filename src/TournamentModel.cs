using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 比赛大厅: its matches (match1List the timed ones, match2List the full ones), the bonus ranking
/// and the player's history. Whether the hall is open and each refresh are posted for the views.
/// </summary>
public class TournamentModel : ModelBase
{
	private bool _start;

	public uint MatchId;
	public List<TournamentInfo> match1List = new List<TournamentInfo>();
	public List<TournamentInfo> match2List = new List<TournamentInfo>();
	public List<TournamentRank> rankList = new List<TournamentRank>();
	public List<TournamentHistory> historyList = new List<TournamentHistory>();

	public bool Start
	{
		get { return _start; }
		set
		{
			_start = value;
			EventManager.PostEvent(Evt.TOURNAMENT_DISPLAY);
		}
	}

	public void MatchUpdate()
	{
		EventManager.PostEvent(Evt.TOURNAMENT_UPDATE_MATCH);
	}

	public void RankUpdate()
	{
		EventManager.PostEvent(Evt.TOURNAMENT_RANK_UPDATE);
	}

	/// <summary>
	/// Data holds Bill: [{Index, Rank, Time, Type}], newest first.
	/// </summary>
	public void SetHistory(Hashtable data)
	{
		historyList.Clear();
		ArrayList bills = data == null ? null : data["Bill"] as ArrayList;
		if (bills == null)
			return;
		foreach (Hashtable t in bills)
		{
			TournamentHistory history = new TournamentHistory();
			history.index = int.Parse(t["Index"].ToString());
			history.rank = int.Parse(t["Rank"].ToString());
			history.time = int.Parse(t["Time"].ToString());
			history.type = (TournamentType)int.Parse(t["Type"].ToString());
			historyList.Add(history);
		}
	}
}
