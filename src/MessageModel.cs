/*
 * Keeps two in-memory message lists, notices and donation messages, plus the set of notice ids the
 * player has read. PostInit must run first, because it creates both lists and the read set. Read
 * ids are saved per user in PlayerPrefs as one semicolon-joined string: InitReadDic loads them,
 * AddReadMsgId appends to them, and AddNoticeMessageInfo uses the set to stamp IsRead on incoming
 * notices. In each list, adding an id that is already present replaces that entry where it stands.
 * Changing either current-message property posts the same change event.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageModel : ModelBase
{
	/// <summary>
	/// 消息列表
	/// </summary>
	private PlayerModel _playerModel;
	/// <summary>
	/// Ids of notices the player has read. Only the keys matter, and every value stored is true.
	/// </summary>
	private Dictionary<int, bool> msgReadDic;
	public List<NoticeMessageInfo> NoticeMessageInfoList;

    public int isCheckingMsgId;
	private NoticeMessageInfo currentNoticeMessageInfo;
	public override void PostInit()
	{
		messageInfoList = new List<DonateMessageInfo>();
		NoticeMessageInfoList = new List<NoticeMessageInfo>();
		msgReadDic = new Dictionary<int, bool>();
	}
	public NoticeMessageInfo CurrentNoticeMessageInfo{
		get{ return this.currentNoticeMessageInfo;}
		set{
			// The event fires only when a different object is assigned. Assigning the same
			// reference again stores it without an event.
			if(this.currentNoticeMessageInfo != value){
				currentNoticeMessageInfo = value;
				EventManager.PostEvent(Evt.CMD_CURRENT_MESSAGE_CHANGE,null);
			}else{
				currentNoticeMessageInfo = value;
			}
		}
	}
	/// <summary>
	/// Loads the saved ids for userId into msgReadDic. When nothing is saved yet, it writes "-1"
	/// under the key and returns false; otherwise it returns true. Every entry must parse as an
	/// int, because int.Parse throws otherwise. Example: a stored value of "-1;7;7;9" adds 7 and 9
	/// once each, and the -1 is skipped.
	/// </summary>
	public bool InitReadDic(int userId){
		string key = string.Format("messageRead_{0}",userId.ToString());
		if(!PlayerPrefs.HasKey(key)){
			PlayerPrefs.SetString(key,"-1");
			return false;
		}else{
			string[] messageIdArray = PlayerPrefs.GetString(key).Split(';');
			for(int i = 0;i < messageIdArray.Length;i++){
			   int messageId = int.Parse(messageIdArray[i]);
			    if (messageId != -1 && !msgReadDic.ContainsKey(messageId))
			    {
			        msgReadDic.Add(messageId, true);
			    }
			}
			return true;
		}
	}
	/// <summary>
	/// Marks msgId as read once. It adds the id to the set, sets the listed notice's flag and
	/// appends ";msgId" to the saved string, so "-1;7" becomes "-1;7;12". An id that is already
	/// read changes nothing.
	/// </summary>
	public void AddReadMsgId(int msgId,int userId){
		if(this.msgReadDic != null && !msgReadDic.ContainsKey(msgId)){
			msgReadDic.Add(msgId,true); 
			NoticeMessageInfo info = GetNoticeMessageInfo(msgId);
			info.IsRead = true;
            string key = string.Format("messageRead_{0}", userId.ToString());
			string value = PlayerPrefs.GetString(key)+";"+msgId.ToString();
			PlayerPrefs.SetString(key,value);
		}
	}
	public void AddNoticeMessageInfo(NoticeMessageInfo messageInfo)
    {
		if (messageInfo == null && this._playerModel.UserId > 0)
		{
			return;
		}
		// The read flag comes from the persisted set, so a refreshed copy of a notice keeps its
		// read state as long as InitReadDic has run.
		if (this.msgReadDic.ContainsKey(messageInfo.MsgId))
		{
			messageInfo.IsRead = true;
		}
		else
		{
			messageInfo.IsRead = false;
		}
		// A known id replaces the entry at its current position. A new id goes to the end, whereas
		// donation messages go to the front.
		if (IsNoticeMessageExsit(messageInfo.MsgId))
		{
            UpdateNoticeMessageInfo(messageInfo);
		}
		else
		{
			NoticeMessageInfoList.Add(messageInfo);
		}
	}
	/// <summary>
	/// Sorts the given list in place by MsgId, highest first, and returns the same instance; null
	/// or empty lists come back untouched. Pass i swaps into slot i every later entry whose id is
	/// at least the current one. Example: ids [1,3,2] become [3,1,2] after i=0 and [3,2,1] after
	/// i=1.
	/// </summary>
	public List<NoticeMessageInfo> SortNoticeMessageInfos(List<NoticeMessageInfo> list){
		NoticeMessageInfo temp = null;
		if(list != null && list.Count >= 1){
			temp = list[0];
			for(int i = 0;i < list.Count;i++){
				for(int j = i;j < list.Count;j++){
					if(list[i].MsgId<=list[j].MsgId){
						temp = list[i];
						list[i] = list[j];
						list[j] = temp;
					}
				}
			}
			return list;
		}
		return list;
	}
	public void DeleteNoticeMessageInfo(int messageId)
    {
		if(IsNoticeMessageExsit(messageId)){
			NoticeMessageInfo info = GetNoticeMessageInfo(messageId);
			NoticeMessageInfoList.Remove(info);
		}
	}
	public NoticeMessageInfo GetNoticeMessageInfo(int messageId)
    {
        for (int i = 0; i < NoticeMessageInfoList.Count; i++)
		{
			if(NoticeMessageInfoList[i].MsgId == messageId){
				return NoticeMessageInfoList[i];
			}
		}
		return null;
	}
	public List<NoticeMessageInfo> GetAllNoticeMessageInfo()
    {
		return NoticeMessageInfoList;
	}
	public void ClearAllNoticeInfo()
    {
		NoticeMessageInfoList.Clear();
	}
    private void UpdateNoticeMessageInfo(NoticeMessageInfo messageInfo)
    {
		for (int i = 0; i < NoticeMessageInfoList.Count; i++)
        {
            if (NoticeMessageInfoList[i].MsgId == messageInfo.MsgId)
            {
                NoticeMessageInfoList[i] = messageInfo;
				break;
			}
		}
	}
	private bool IsNoticeMessageExsit(int messageId)
    {
		bool isExsit = false;
		for (int i = 0; i < NoticeMessageInfoList.Count; i++)
        {
			if(NoticeMessageInfoList[i].MsgId == messageId){
				isExsit = true;
				break;
			}
		}
		return isExsit;
	}

	public int GetUnReadNoticeMessageCount()
    {
		int count = 0;
		for(int i = 0;i < NoticeMessageInfoList.Count;i ++){
			if(!NoticeMessageInfoList[i].IsRead){
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// 赞助消息系统
	/// </summary>

	private List<DonateMessageInfo> messageInfoList;
	private DonateMessageInfo currentDonateInfo;

	public DonateMessageInfo CurrentDonateInfo{
		get{ return this.currentDonateInfo;}
		set{
			if(this.currentDonateInfo != value){
				currentDonateInfo = value;
				EventManager.PostEvent(Evt.CMD_CURRENT_MESSAGE_CHANGE,null);
			}else{
				currentDonateInfo = value;
			}
		}
	}

	public void AddDonateMessageInfo(DonateMessageInfo messageInfo)
    {
		if (messageInfo == null)
        {
			return;
		}
		if (IsExsit(messageInfo.MessageId))
        {
			UpdateMessageInfo(messageInfo);
		}
        else
        {
			// Inserting at index 0 keeps the most recently added message first, so
			// GetNextDonateMessageInfo moves toward earlier-added ones.
			messageInfoList.Insert(0,messageInfo);
		}
	}
	public void DeleteDonateMessageInfo(int messageId)
    {
		if(IsExsit(messageId)){
			DonateMessageInfo info = GetDonateMessageInfo(messageId);
			messageInfoList.Remove(info);
		}
	}
	public DonateMessageInfo GetDonateMessageInfo(int messageId)
    {
		for (int i = 0; i < messageInfoList.Count; i++) {
			if(messageInfoList[i].MessageId == messageId){
				return messageInfoList[i];
			}
		}
		return null;
	}
	public List<DonateMessageInfo> GetAllDonateMessageInfos()
    {
		return messageInfoList;
	}
	public void ClearDonateInfo()
    {
		messageInfoList.Clear();
	}
	private void UpdateMessageInfo(DonateMessageInfo messageInfo)
    {
		for (int i = 0; i < messageInfoList.Count; i++) {
			if(messageInfoList[i].MessageId == messageInfo.MessageId){
				messageInfoList[i] = messageInfo;
				break;
			}
		}
	}
	private bool IsExsit(int messageId)
    {
		bool isExsit = false;
		for (int i = 0; i < messageInfoList.Count; i++) {
			if(messageInfoList[i].MessageId == messageId){
				isExsit = true;
				break;
			}
		}
		return isExsit;
	}

	public int GetUnReadCount()
    {
		int count = 0;
		for(int i = 0;i < messageInfoList.Count;i ++){
			// Only a MessageState of 0 counts as unread.
			if(messageInfoList[i].MessageState == 0){
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Returns the entry after the current one, matched by MessageId. It returns null when nothing
	/// is current, when the current id is not in the list, or when the current entry is last.
	/// </summary>
	public DonateMessageInfo GetNextDonateMessageInfo()
	{
		if(currentDonateInfo == null)
        {
			return null;
		}
		for(int i = 0;i < messageInfoList.Count;i++){
			if(messageInfoList[i].MessageId == currentDonateInfo.MessageId && i+1 < messageInfoList.Count)
            {
				return messageInfoList[i+1];
			}
		}
		return null;
	}
}
