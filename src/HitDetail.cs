/// <summary>
/// One shot at a bought fish (act=clientgethitbills): who shot, where, with what, and the life left.
/// </summary>
public class HitDetail
{
	public int time;
	public string shooter;
	public int roomId;
	public float betX;
	public int bulletValue;
	public int life;
	public int bulletN;

	public HitDetail(int time, string shooter, int roomId, float betX, int bulletValue, int life, int bulletN)
	{
		this.time = time;
		this.shooter = shooter;
		this.roomId = roomId;
		this.betX = betX;
		this.bulletValue = bulletValue;
		this.life = life;
		this.bulletN = bulletN;
	}
}
