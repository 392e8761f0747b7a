/// <summary>
/// The gambling jackpot's winner: level 0 means nobody won.
/// </summary>
public class GambLingWinnerInformation
{
	public string UserName;
	public int level;
	public double prize;
	public bool winner;
}
