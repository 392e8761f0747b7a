/// <summary>
/// 游戏ID
/// </summary>
public static class Global
{
	public enum GameID
	{
		BOUTRY = Config.BOUTRY_GOLD_COIN_GAME_ID,
	}
}
