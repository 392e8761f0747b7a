/// <summary>
/// 鱼种ID: type 50 is the bomb fish, and types from 20 up are bosses (Fish_U3D's bossFishType).
/// </summary>
public static class ProtoColor
{
	public enum SpecialFishType
	{
		BOMBFISH = 50,
	}

	public enum NormalFishType
	{
		NTID_MIN = 0,
		NTID_BOSS = 20,
	}
}
