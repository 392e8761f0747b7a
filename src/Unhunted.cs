/// <summary>
/// 未捕获: a bought fish still alive in a room (op 1714); life runs 0 to 10000.
/// </summary>
public class Unhunted
{
	public int fishType;
	public uint sn;
	public float betX;
	public int fishValue;
	public int roomId;
	public float bulletIncome;
	public int life;

	public Unhunted(int fishType, uint sn, float betX, int fishValue, int roomId, float bulletIncome, int life)
	{
		this.fishType = fishType;
		this.sn = sn;
		this.betX = betX;
		this.fishValue = fishValue;
		this.roomId = roomId;
		this.bulletIncome = bulletIncome;
		this.life = life;
	}
}
