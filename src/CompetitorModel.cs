/*
 * Keeps the other players in the room keyed by user id and announces joins, leaves and money
 * changes through EventManager. AddCompetitor inserts or replaces an entry and posts two events.
 * DelCompetitor posts the removed object itself, so listeners can still read it. UpdateDetailMoney
 * changes earn and cost without posting, which lets several updates share one
 * NoticeDetailMoneyUpdate call. GetAgentRobot and GetRobotSeatID scan the players for the lowest
 * human id and for a robot's seat.
 */
using System;
using System.Collections.Generic;

public class Competitor 
{
	public int 								userId;
    public int                              seatId;
    public string                           name;
    public double                           money;
    public double                           cost;
    public double                           earn;
    public bool                             bIsRobot;
    public string                           userIconURL;

    public Competitor ()
	{
		
	}

}

public class CompetitorModel : ModelBase 
{
	private const int CANONCOUNT = 4;
	
	private Dictionary<int, Competitor> _competitorDict;

    public CompetitorModel()
    {
        
    }
	
	public override void PostInit()
    {
		_competitorDict = new Dictionary<int, Competitor>();
    }
	
	/// <summary>
	/// Returns a new list, so changes to it do not affect the dictionary. The order follows
	/// dictionary enumeration.
	/// </summary>
	public List<Competitor> GetAll()
	{
        List<Competitor> ret = new List<Competitor>();
		
		foreach(KeyValuePair<int, Competitor> comp in _competitorDict)
		{
			ret.Add(comp.Value);
		}
		return ret;
	}

    public void Clear()
    {
        _competitorDict.Clear();
    }
	
	public void AddCompetitor(Competitor competitor)
	{
        // Re-adding a user id replaces the stored object, and the previous Competitor is dropped.
        if (!_competitorDict.ContainsKey(competitor.userId))
        {
            _competitorDict.Add(competitor.userId, competitor);
        }
        else
        {
            _competitorDict[competitor.userId] = competitor;
        }

        EventManager.PostEvent(Evt.USER_DETAIL_MONEY_UPDATE, competitor.userId);
        EventManager.PostEvent(Evt.COMPETITOR_ENTER, competitor.userId);
		
	}

	public void DelCompetitor(int userId)
	{

        if (!_competitorDict.ContainsKey(userId))
        {
            return;
        }

        Competitor comp = _competitorDict[userId];

        _competitorDict.Remove(userId);

        // Posted after removal. The payload is the Competitor object, not the id.
        EventManager.PostEvent(Evt.COMPETITOR_QUIT, comp);
	}



    public Competitor GetCompetitor(int userId)
    {
        if (!_competitorDict.ContainsKey(userId))
        {
            return null;
        }
        else
        {
            return _competitorDict[userId];
        }
    }

    /// <summary>
    /// Replaces the balance rather than adding to it. Unknown users are ignored.
    /// </summary>
    public void UpdateMoney(int userId, double money)
    {
        if (!_competitorDict.ContainsKey(userId))
        {
            return;
        }

        Competitor comp = _competitorDict[userId];
        comp.money = money;

        EventManager.PostEvent(Evt.DATA_UPDATE_INFO_MONEY, userId);
    }

    public void UpdateDetailMoney(int userId, double earn, double cost)
    {
        if (!_competitorDict.ContainsKey(userId))
        {
            return;
        }

        Competitor comp = _competitorDict[userId];
        comp.earn = earn;
        comp.cost = cost;
    }

    public void NoticeDetailMoneyUpdate()
    {
        // Posted with no user id, so listeners have to refresh every player.
        EventManager.PostEvent(Evt.USER_DETAIL_MONEY_UPDATE);
    }

    /// <summary>
    /// 获取玩家中id最小的真人玩家，作为机器人的代理人
    /// </summary>
    /// <returns></returns>
    public int GetAgentRobot()
    {
        // Robots are skipped. For example, a robot 3 and humans 7 and 5 give 5. Returns -1 when
        // there are no humans.
        List<int> ids = new List<int>();
        foreach (var competitor in _competitorDict)
        {
            if (competitor.Value.bIsRobot)
            {
                continue;
            }

            ids.Add(competitor.Key);
        }

        if (ids.Count == 0)
        {
            return -1;
        }

        ids.Sort();

        return ids[0];
    }

    /// <summary>
    /// 取得机器人的ID
    /// </summary>
    /// <returns></returns>
    public int GetRobotSeatID()
    {
        int nRobotSeat = -1;
        // Returns the seat of the first robot found in dictionary order, or -1 when there is no
        // robot.
        foreach (var competitor in _competitorDict)
        {
            if (competitor.Value.bIsRobot)
            {
                nRobotSeat = competitor.Value.seatId;
                break;
            }
        }

        return nRobotSeat;
    }
}
