/// <summary>
/// One of the player's past matches (act=clientmatchhistory); rank counts from 0.
/// </summary>
public class TournamentHistory
{
	public int index;
	public int rank;
	public int time;
	public TournamentType type;
}
