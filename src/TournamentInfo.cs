/// <summary>
/// 比赛: one match of the tournament hall (ops 486, 2310).
/// </summary>
public class TournamentInfo
{
	public uint serverId;
	public string name;
	public TournamentType type;
	public int cost;
	public int prize;
	public bool running;
	public int maxPlayerNum;
	public int playerNum;
	public bool inGame;
	public int startTime;
}
