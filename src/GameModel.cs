using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 奖池: the jackpot levels of ops 810 and 816. The try room's pool is kept apart.
/// </summary>
public class GameModel : ModelBase
{
	private List<int> _reward = new List<int>();
	private List<int> _tryReward = new List<int>();

	public void SetReward(ArrayList jackpot, bool isTry)
	{
		List<int> reward = isTry ? _tryReward : _reward;
		reward.Clear();
		foreach (object value in jackpot)
		{
			reward.Add((int)double.Parse(value.ToString()));
		}
	}

	public List<int> GetReward(bool isTry)
	{
		return isTry ? _tryReward : _reward;
	}

	public int GetTotalReward(bool isTry)
	{
		int total = 0;
		foreach (int value in GetReward(isTry))
		{
			total += value;
		}
		return total;
	}
}
