/// <summary>
/// One line of the tournament bonus ranking.
/// </summary>
public class TournamentRank
{
	public string name;
	public int win;
}
