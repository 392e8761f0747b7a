/// <summary>
/// 场景序号, as ints for the callers that compare and pass them without a cast.
/// </summary>
public static class GAME_LEVEL
{
	public const int HALL = Config.HALL_VIEW_LEVEL;
}
