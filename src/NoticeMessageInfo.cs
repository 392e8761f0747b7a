/// <summary>
/// 公告消息 (op 1602): a notice that may carry a reward (RewardType is the prop type, from 1).
/// </summary>
public class NoticeMessageInfo
{
	public int MsgId;
	public string Content;
	public string Title;
	public int MessageTime;
	public int RewardType;
	public int RewardValue;
	public bool IsRead;
	public bool IsDraw;

	public NoticeMessageInfo(int msgId, string content, string title, int messageTime, int rewardType, int rewardValue)
	{
		MsgId = msgId;
		Content = content;
		Title = title;
		MessageTime = messageTime;
		RewardType = rewardType;
		RewardValue = rewardValue;
	}
}
