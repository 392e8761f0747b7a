/// <summary>
/// 房间常量
/// </summary>
public static class ConstDefineGM2
{
	public enum ROOM_TYPE
	{
		ROOM_NORMAL = 0,
		ROOM_SUPERDP = 1,
	}
}
