/// <summary>
/// A fish type whose purchase limit a buy went past (op 482).
/// </summary>
public class FishBeyondMax
{
	public int FishType;

	public FishBeyondMax(int fishType)
	{
		FishType = fishType;
	}
}
