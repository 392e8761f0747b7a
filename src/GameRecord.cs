using UnityEngine;

/// <summary>
/// One player's line of a game record: place, head picture, name and profit.
/// </summary>
public class GameRecord
{
	public int userId;
	public int recordIndex;
	public string headUrl;
	public Texture2D headImg;
	public string userName;
	public int profiyValue;

	public GameRecord(int userId, int recordIndex, string headUrl, Texture2D headImg, string userName, int profiyValue)
	{
		this.userId = userId;
		this.recordIndex = recordIndex;
		this.headUrl = headUrl;
		this.headImg = headImg;
		this.userName = userName;
		this.profiyValue = profiyValue;
	}
}
