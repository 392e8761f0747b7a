/// <summary>
/// One line of a match's final ranking (op 2324); absent fields are -1 or empty.
/// </summary>
public class MatchRankInfo
{
	public string name;
	public int rank;
	public int score;
	public int bonus;

	public MatchRankInfo(string name, int rank, int score, int bonus)
	{
		this.name = name;
		this.rank = rank;
		this.score = score;
		this.bonus = bonus;
	}
}
