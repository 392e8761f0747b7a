using System;

/// <summary>
/// 赠送消息: a prop another player gave; MessageState 0 unread, 1 read.
/// </summary>
public class DonateMessageInfo
{
	public int MessageId;
	public int GiverId;
	public string GiverNickName;
	public int ReceiverId;
	public int PropId;
	public int PropNum;
	public DateTime Time;
	public int MessageState;

	/// <summary>
	/// Every field is stored as passed; MessageState is not checked to be 0 or 1.
	/// </summary>
	public DonateMessageInfo(int messageId, int giverId, string giverNickName, int receiverId, int propId, int propNum, DateTime time, int messageState)
	{
		MessageId = messageId;
		GiverId = giverId;
		GiverNickName = giverNickName;
		ReceiverId = receiverId;
		PropId = propId;
		PropNum = propNum;
		Time = time;
		MessageState = messageState;
	}
}
