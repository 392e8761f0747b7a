/// <summary>
/// 进入大厅方式, the changeroom value of Packing.EnterHall.
/// </summary>
public static class HALL_ENTER_TYPE
{
	public const int ENTER_HALL_DIRECT = 0;
}
