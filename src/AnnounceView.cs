/*
 * Shows timed notices in one banner, created again on each level load. Direct messages come in
 * through SHOW_MSG and SHOW_MSG_PLUS; hall announcements are taken from AnnounceModel's queue by a
 * single coroutine. _playing lets only one PlayMsg show at a time. _bPriorPlay makes the queue
 * coroutine wait while a direct message is pending or showing. All coroutines run on the object
 * returned by Utils.GetMain().
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnnounceView : ViewBase
{
	
	private UILabel text;
	
	private AnnounceModel _model;
	private GameObject _announce;
	
	private const float disappearTime = 0.2f;

	private Vector3 _vecStartPos;

	private GameObject _msgObj;
	private UILabel _label;
	private int _fontSize;

	private bool _playing;
	/// <summary>
	/// True while the queue-draining coroutine is running, so that a repeated display event doesn't
	/// start a second one.
	/// </summary>
	private bool _bStaredtMsgCorutine = false;
	private bool _bPriorPlay = false;
	private const int _defaultStayTime = 3;

	private GameObject _megJackObj;


	public AnnounceView()
	{
	}
	
	public override void PostInit()
	{
		EventManager.RegisterEvent (Evt.SHOW_MSG, this);
		EventManager.RegisterEvent (Evt.SHOW_MSG_PLUS, this);
		EventManager.RegisterEvent(Evt.NET_CMD_PRIZE_MSG_BROADCAST, this);
		EventManager.RegisterEvent (Evt.CMD_DISPLAY_HALL_ANNOUNCE, this);
		_model = GetModel<AnnounceModel>();

		SetSceneLevel(new List<int> { 1, 2, 5 });

		_vecStartPos = new Vector3 (0, 26, 0);
	}

	protected override void LevelInit ()
	{
		_msgObj = Object.Instantiate(Resources.Load("Prefabs/UI/Shared/NoticeTimed")) as GameObject;
		Debug.Log ("AnnounceView Instantiate");
		_msgObj.transform.parent = GameObject.Find ("/UI Root/Panel-Curtain").transform;

		// The build-index-1 scene puts the banner higher and clears all three playback flags.
		if (SceneManager.GetActiveScene ().buildIndex == 1) {
			_msgObj.transform.localPosition = new Vector3 (0, 222, 0);
			_bPriorPlay = false;
			_playing = false;
			_bStaredtMsgCorutine = false;
		} else {
			_msgObj.transform.localPosition = new Vector3 (0, 180, 0);		
		}

		_msgObj.transform.localRotation = Quaternion.identity;
		_msgObj.transform.localScale = Vector3.one;
		_msgObj.SetActive (false);
		_label = _msgObj.transform.FindChild ("text").gameObject.GetComponent<UILabel>();
		// The prefab's font size is used for plain SHOW_MSG and queued messages.
		_fontSize = _label.fontSize;
	}

	protected override void SafeProcessEvent(Evt evt, object param)
	{
		switch (evt)
		{
		case Evt.SHOW_MSG:
			{
				string text = (string)param;
				_bPriorPlay = true;//插入不是被动的消息时播报优先。
				Utils.GetMain().StartCoroutine (PlayMsg(text, _defaultStayTime, _fontSize));
				break;
			}

		case Evt.SHOW_MSG_PLUS:
			{
				MessageInfo text = param as MessageInfo;
				if(text == null)
				{
					break;
				}

				_bPriorPlay = true;//插入不是被动的消息时播报优先。
				// Any stay time the sender set is replaced by the default of 3 seconds.
				text.stayTime = _defaultStayTime;
				Utils.GetMain().StartCoroutine (PlayMsg(text.text, text.stayTime, text.fontSize, true));
				break;
			}

		case Evt.CMD_DISPLAY_HALL_ANNOUNCE:
			{
				if (_bStaredtMsgCorutine == false) {
					_bStaredtMsgCorutine = true;
					Utils.GetMain().StartCoroutine (ShowListMsg ());
				}
				break;
			}
		
		case Evt.NET_CMD_PRIZE_MSG_BROADCAST:
		{
			Hashtable hash = (Hashtable)param;
			string strNickName="";
			int iPrizeType=0;
			float fPrizeNum=0f;
			if(hash.ContainsKey("userid"))
			{
				int iUserId=int.Parse(hash["userid"].ToString());
				// Broadcasts about the local player's own prize are skipped.
				if(iUserId==GetModel<PlayerModel>().UserId) break;
			}
			if(hash.ContainsKey("name"))
			{
			strNickName=hash["name"].ToString();
			}
			if(hash.ContainsKey("prize"))//prize字段为玩家中奖钻石数
			{
				fPrizeNum=float.Parse(hash["prize"].ToString());
			}
			if(hash.ContainsKey("level"))
			{
				iPrizeType=int.Parse(hash["level"].ToString());
			}
			break;
		}
		}
	}

	private IEnumerator ShowListMsg()
	{
		// Waits one second before the queue is read.
		yield return new WaitForSeconds (1);
		string msgType = string.Empty;
		while (_model.QueMsgs.Count != 0)
		{
			string strTempMsg = _model.QueMsgs.Dequeue ();
			// The first character of each queued entry is a type code and the rest is the text.
			// For example, "2Hello" outside room type 5 gives type "2" and an announcement header
			// over "Hello". Codes that don't match leave textInfo null, so the entry is dropped.
			msgType = strTempMsg.Substring (0, 1);
			strTempMsg = strTempMsg.Remove (0, 1);
			string textInfo = null;
			if (GetModel<RoomModel> ().roomType == 5) {
				if (msgType == "5") {
					textInfo = "\n[00E4FF]【中奖啦!!!】[-]\n[FFFFFF]" + strTempMsg;
				} else if (msgType == "6") {
					textInfo = "\n[00E4FF]【公告】[-]\n[FFFFFF]" + strTempMsg;
				
				}
			} else {
				if (msgType == "1") {
					textInfo = "\n[00E4FF]【中奖啦!!!】[-]\n[FFFFFF]" + strTempMsg;
				} else if (msgType == "2") {
					textInfo = "\n[00E4FF]【公告】[-]\n[FFFFFF]" + strTempMsg;
				}
			}

			// Queued announcements give way to any pending direct message and to whatever is
			// already showing.
			while (_bPriorPlay || _playing)
			{
				yield return null;
			}

			if(textInfo != null)
			{
				// Yielding the nested coroutine makes the loop wait until this message has been
				// fully shown.
				yield return Utils.GetMain().StartCoroutine (PlayMsg(textInfo, _defaultStayTime, _fontSize));
			}
		}

		_bStaredtMsgCorutine = false;
		yield return null;
	}

	private IEnumerator PlayMsg(string text, int stayTime, int fontSize, bool bPlusMsgs = false)
	{
		// The label already shows this text, so the repeat is skipped; _playing stays with the
		// message that holds it, and the priority flag is cleared when nothing is playing.
		if (_label.text == text)
		{
			if (!_playing)
			{
				_bPriorPlay = false;
			}
			yield break;
		}

		while (_playing == true)
		{
			yield return null;
		}

		_playing = true;

		if(_msgObj == null)
		{
			_bPriorPlay = false;
			_playing = false;
			yield break;
		}
		_msgObj.SetActive(true);

		if (bPlusMsgs)
		{
			// Each line becomes its own copy of the label, shown for stayTime and destroyed after
			// 3 seconds. For "A\nB", index Length - countMsgs gives 2-2=0 for "A", then 2-1=1 for
			// "B", for 2×stayTime seconds in all.
			string[] strMsgs = text.Split('\n');
			int countMsgs = strMsgs.Length;
			_label.gameObject.SetActive(false);
			while (countMsgs > 0)
			{
				GameObject numObject = GameObject.Instantiate(_label.gameObject) as GameObject;
				numObject.SetActive(true);
				GameObject.Destroy(numObject, 3);
				numObject.GetComponent<UILabel>().text = strMsgs[strMsgs.Length - countMsgs];
				numObject.GetComponent<UILabel>().fontSize = fontSize;
				numObject.transform.parent = _msgObj.transform;
				numObject.transform.localPosition = _vecStartPos;
				numObject.transform.localScale = Vector3.one;
				if(null == numObject)
				{
					yield break;
				}
				yield return new WaitForSeconds(stayTime);
				countMsgs--;
			}
		}
		else
		{
			_label.gameObject.SetActive(true);
			_label.text = text;
			_label.fontSize = fontSize;
			yield return new WaitForSeconds(stayTime);
		}
		// Both multi-part and plain messages clear the priority flag once shown.
		if (_bPriorPlay)
		{
			_bPriorPlay = false;
		}

		_playing = false;
		// The banner may have been destroyed by a level change while this coroutine was waiting.
		if(null == _msgObj)
		{
			yield break;
		}
		_msgObj.SetActive(false);
	}

}
