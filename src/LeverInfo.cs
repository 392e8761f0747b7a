/// <summary>
/// Plain record pairing a user ID with a lever value.
/// </summary>
public class LeverInfo
{
	public int UserId;
	public int Lever;
}
