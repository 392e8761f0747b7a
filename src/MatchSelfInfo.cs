/*
 * Shows the player's own upcoming or running tournament and up to three past results. Init caches
 * the widgets and the owner's callback and must run first. SetSelfMatch stores the tournament and
 * seeds a seconds counter, which Update then advances every frame. The op button's sprite names
 * record which action applies, and PopupNotice and SignUpClick read them back to report 1 to
 * begin, 2 to join or 3 to quit through the callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MatchSelfInfo : MonoBehaviour
{
	private TimerCtrl _timerCtrl;
	private GameObject _selfMatchObj;
	private UILabel _selfMatchText;
	private UILabel _selfMatchTimer;
	private UILabel _selfMatchPrize;
	private UIButton _selfMatchOpBtn;
	private UISprite _selfMatchOpBtnLabel;
	/// <summary>
	/// Holds elapsed seconds since the start while the match is running, and seconds remaining
	/// until the start otherwise.
	/// </summary>
	private float _selfMatchTimerNum;
	private UILabel _selfMatchTimerTitle;

	private TournamentInfo _currentInfo;
	private Action<TournamentInfo, int> _signUpClick;

	public void Init(Action<TournamentInfo, int> signUpClick)
	{
		_timerCtrl = ControlMgr.GetControl<TimerCtrl>();
		_selfMatchObj = gameObject.transform.FindChild("ComingContest/Frame").gameObject;
		_selfMatchText = gameObject.transform.FindChild("ComingContest/Frame/UILabel-Contest").GetComponent<UILabel>();
		_selfMatchTimer = gameObject.transform.FindChild("ComingContest/Frame/UILabel-Timer").GetComponent<UILabel>();
		_selfMatchPrize = gameObject.transform.FindChild("ComingContest/Frame/UILabel-BonusNum").GetComponent<UILabel>();
		_selfMatchOpBtn = gameObject.transform.FindChild("ComingContest/Frame/UIButton-EnterOrExit").GetComponent<UIButton>();
		_selfMatchOpBtnLabel = gameObject.transform.FindChild("ComingContest/Frame/UIButton-EnterOrExit/UISprite-Title").GetComponent<UISprite>();
		_selfMatchTimerTitle = gameObject.transform.FindChild("ComingContest/Frame/UILabel-TimerTitle").GetComponent<UILabel>();
		UIEventListener.Get(gameObject.transform.FindChild("ComingContest/Frame/UIButton-EnterOrExit").gameObject).onClick = PopupNotice;
		_signUpClick = signUpClick;
	}

	public void SetSelfMatch(TournamentInfo info)
	{
		_currentInfo = info;

		// A null info hides the frame, and Update then does nothing.
		if (info == null)
		{
			_selfMatchObj.SetActive(false);
			return;
		}

		_selfMatchObj.SetActive(true);
		_selfMatchText.text = info.name;
		// Repeat tournaments only time a running match. Before the start the timer stays blank,
		// and Update leaves it alone.
		if (info.type == TournamentType.Repeat) {
			if (info.running) {
				_selfMatchTimerTitle.text = Word.TOURNAMENT_COUNTDOWN2;
				_selfMatchTimerNum = _timerCtrl.GetTimeSeconds() - info.startTime;
				int second = (int)_selfMatchTimerNum;
				// Example: 125 seconds passes 2 and 5 here; from the next frame on, Update
				// switches to hours, minutes and seconds.
				_selfMatchTimer.text = string.Format(Word.MATCH_SCENE_COUNTDOWN, second / 60, second % 60);
			} else {
				_selfMatchTimerTitle.text = Word.TOURNAMENT_COUNTDOWN1;
				_selfMatchTimer.text = string.Empty;
			}
		} else {
			if (info.running) {
				_selfMatchTimerTitle.text = Word.TOURNAMENT_COUNTDOWN2;
				_selfMatchTimerNum = _timerCtrl.GetTimeSeconds() - info.startTime;
			} else {
				_selfMatchTimerTitle.text = Word.TOURNAMENT_COUNTDOWN1;
				_selfMatchTimerNum = info.startTime - _timerCtrl.GetTimeSeconds();
			}
			int second = (int)_selfMatchTimerNum;
			_selfMatchTimer.text = string.Format(Word.MATCH_SCENE_COUNTDOWN, second / 60, second % 60);
		}
		
		_selfMatchPrize.text = Utils.FormatMoney(info.prize);

		// In game and running shows a begin label on the quit background. PopupNotice branches on
		// the label sprite and SignUpClick on the background sprite.
		if (info.inGame)
		{
			if (info.running)
			{
				_selfMatchOpBtnLabel.spriteName = "hall_3_btn_begin";
				_selfMatchOpBtn.normalSprite = "hall_3_btn_quit";
			}
			else
			{
				_selfMatchOpBtnLabel.spriteName = "hall_3_btn_quit";
				_selfMatchOpBtn.normalSprite = "hall_3_btn_quit";
			}
		}
		else
		{
			_selfMatchOpBtnLabel.spriteName = "hall_3_btn_join";
			_selfMatchOpBtn.normalSprite = "hall_3_btn_join";
		}
	}

	private void Update()
	{
		if (_currentInfo == null)
		{
			return;
		}

		if (!_currentInfo.running && _currentInfo.type == TournamentType.Repeat) {
			return;
		}

		if (_currentInfo.running) {
			_selfMatchTimerNum += Time.deltaTime;
		} else {
			_selfMatchTimerNum -= Time.deltaTime;
		}

		// Clamped so a countdown that passes the start time stays at zero rather than going
		// negative.
		if (_selfMatchTimerNum < 0) {
			_selfMatchTimerNum = 0;
		}

		int second = (int)_selfMatchTimerNum;
		// Example: 3725 seconds gives 1, 2 and 5.
		_selfMatchTimer.text = string.Format(Word.MATCH_START_COUNTDOWN, second / 3600, second % 3600 / 60, second % 60);
	}

	/// <summary>
	/// Needs a non-null list and fills three slots. Extra entries are ignored and missing ones are
	/// hidden.
	/// </summary>
	public void SetHistory(List<TournamentHistory> list)
	{
		for (int i = 0; i < 3; i++)
		{
			GameObject history = gameObject.transform.FindChild("HistoryResult/Item" + i.ToString()).gameObject;
			if (i < list.Count)
			{
				SetHistoryItem(history, list[i]);
			}
			else
			{
				SetHistoryItem(history, null);
			}
		}
	}

	private void SetHistoryItem(GameObject obj, TournamentHistory history)
	{
		if (history == null)
		{
			obj.SetActive(false);
			return;
		}

		obj.SetActive(true);
		UILabel date = obj.transform.FindChild("UILabel-Date").GetComponent<UILabel>();
		date.text = Utils.Stamp2Time(history.time).ToString("yyyy/MM/dd HH:mm:ss");
		UILabel contest = obj.transform.FindChild("UILabel-Contest").GetComponent<UILabel>();
		if (history.type == TournamentType.Repeat) {
			contest.text = Word.TOURNAMENT_NAME2;
		} else {
			contest.text = string.Format(Word.TOURNAMENT_NAME1, history.index);
		}
		GameObject cup = obj.transform.FindChild("UISprite-Cup").gameObject;
		UILabel result = obj.transform.FindChild("UILabel-Result").GetComponent<UILabel>();
		// Ranks up to 3 are shown plus one with the cup, so 2 prints 3. Higher ranks show the
		// low-rank text without the cup.
		if (history.rank > 3) {
			result.text = Word.TOURNAMENT_RANK_LOW;
			cup.SetActive(false);
		} else {
			result.text = string.Format(Word.TOURNAMENT_RANK, history.rank + 1);
			cup.SetActive(true);
		}
	}

	private void PopupNotice(GameObject gameObj)
	{
		if (_currentInfo == null)
		{
			return;
		}

		// Begin acts at once with code 1; join and quit first go through a confirm popup.
		if (_selfMatchOpBtnLabel.spriteName == "hall_3_btn_begin")
		{
			_signUpClick(_currentInfo, 1);
		}
		else
		{
			if (_selfMatchOpBtnLabel.spriteName == "hall_3_btn_join")
			{
				// Characters 11 to 15 of this formatted stamp are HH:mm.
				string name = Utils.Stamp2Time(_currentInfo.startTime).ToString("yyyy-MM-dd HH:mm:ss");
				string str = string.Format(Word.TOURNAMENT_NOTICE_JOIN_0, _currentInfo.name, name.Substring(11, 5), _currentInfo.cost);
				
				PopupConfirmView.Start(gameObj, str, SignUpClick, PopupConfirmView.Type.MATCH_JOIN);
			}
			else
			{
				string name = string.Format(Word.TOURNAMENT_NOTICE_QUIT, _currentInfo.name);

				PopupConfirmView.Start(gameObj, name, SignUpClick, PopupConfirmView.Type.MATCH_QUIT);
			}
		}
	}

	private void SignUpClick(GameObject gameObj, int btnIndex)
	{
		// 2 is the popup's No answer.
		if (btnIndex == 2)
			return;

		// The background reads join only when the player is not in the game, giving code 2;
		// otherwise the code is 3.
		if (_selfMatchOpBtn.normalSprite == "hall_3_btn_join")
			_signUpClick(_currentInfo, 2);
		else
			_signUpClick(_currentInfo, 3);
	}
}
