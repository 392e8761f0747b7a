/*
 * Drives a collapsible tournament list panel. Init caches child widgets by fixed paths and stores
 * the owner's callbacks, and it must run before anything else. ShowItems rebuilds the rows from a
 * prefab, padding to a minimum count with blank rows, and sizes the frame, scroll bar and view
 * from that minimum. Show and Hide are coroutines that tween the panel and share the _animing
 * flag, so one animation finishes before the next starts. A row's button opens a confirm popup,
 * and the answer returns through SignUpBtnClick to the owner's callback with the row index.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MatchInfo : MonoBehaviour
{
	private const int _viewHeightPadding = 8;
	private const int _headHeight = 100;
	private const int _smallHeadHeight = 100;

	/// <summary>
	/// Minimum row count from the last ShowItems; all sizing uses this value, not the list length.
	/// </summary>
	private int _rowNum;
	private int _cellHeight;
	private TimerCtrl _timerCtrl;
	private Vector3 _defaultPos;
	private Vector3 _defaultContentPos;

	private UIPanel _scrollPanel;
	private GameObject _scrollObj;
	private GameObject _infoItemObj;
	private GameObject _contentsObj;
	private UIGrid _rowGrid;
	private UISprite _scrollBarPic;

	private Action<GameObject> _showBtnClick;
	private Action<string, int> _signUpBtnClick;
	private UIButton _showBtn;
	private UISprite _frameSprite;
	private GameObject parentObj = null;

	/// <summary>
	/// Set while Show or Hide is tweening. Each waits on it, so overlapping calls run one after
	/// another instead of driving the same tweens at once.
	/// </summary>
	private bool _animing;

	public void Init(int maxRowNum, Action<GameObject> showBtnClick, Action<string, int> signUpBtnClick, int type)
	{
		_defaultPos = gameObject.transform.localPosition;
		_contentsObj = gameObject.transform.FindChild("Contents").gameObject;
		_defaultContentPos = _contentsObj.transform.localPosition;
		_scrollObj = gameObject.transform.FindChild("Contents/RowScrollView").gameObject;
		_scrollPanel = _scrollObj.GetComponent<UIPanel>();
		_rowGrid = gameObject.transform.FindChild("Contents/RowScrollView/Rows").GetComponent<UIGrid>();
		_cellHeight = (int)gameObject.transform.FindChild("Contents/RowScrollView/Rows").GetComponent<UIGrid>().cellHeight;
		// type selects the row prefab by suffix; for example, 2 loads "3-TournamentItem2".
		_infoItemObj = Resources.Load<GameObject>("Prefabs/UI/Hall/3-TournamentItem" + type.ToString());
		// Deactivating the loaded prefab makes every clone start inactive until ShowItems has
		// placed it.
		_infoItemObj.SetActive(false);
		_scrollBarPic = _contentsObj.transform.FindChild("ScrollBar/UISprite-Foreground").GetComponent<UISprite>();
		_frameSprite = transform.FindChild("UISprite-Bg").GetComponent<UISprite>();

		GameObject showBtnObj = transform.FindChild("UIButton-Collaps").gameObject;
		UIEventListener.Get(showBtnObj).onClick = ShowBtnClick;
		_showBtn = showBtnObj.GetComponent<UIButton>();

		_showBtnClick = showBtnClick;
		_signUpBtnClick = signUpBtnClick;
		_animing = false;

		if (parentObj == null) {
			parentObj = GameObject.Find("UI Root/Panel-Compatible/Window-Notice");
		}

		_timerCtrl = ControlMgr.GetControl<TimerCtrl>();
	}

	public Vector3 GetDefaultPos()
	{
		return _defaultPos;
	}

	/// <summary>
	/// Waits out any running animation, then moves the panel to pos and grows the contents from
	/// their squashed scale back to full size at their saved offset over time seconds.
	/// </summary>
	public IEnumerator Show(float time, Vector3 pos)
	{
		while (_animing)
		{
			yield return null;
		}
		_animing = true;
		_showBtn.normalSprite = "hall_3_right_btn_fold";
		_contentsObj.SetActive(true);
		TweenPosition.Begin(gameObject, time, pos);
		TweenScale.Begin(_contentsObj, time, Vector3.one);
		TweenPosition.Begin(_contentsObj, time, _defaultContentPos);
		yield return new WaitForSeconds(time);
		_animing = false;
	}

	public IEnumerator Hide(float time, Vector3 pos)
	{
		while (_animing)
		{
			yield return null;
		}
		_animing = true;
		_showBtn.normalSprite = "hall_3_right_btn_unfold";
		// The frame drops to 80 high at once, while the contents squash to zero Y scale and slide
		// to the origin.
		_frameSprite.height = 80;
		TweenPosition.Begin(gameObject, time, pos);
		TweenScale.Begin(_contentsObj, time, new Vector3(1, 0, 1));
		TweenPosition.Begin(_contentsObj, time, Vector3.zero);
		yield return new WaitForSeconds(time);
		_animing = false;
		// The wait spans several frames, so the contents may have been destroyed in the meantime;
		// in that case they are left alone.
		if (null == _contentsObj)
			yield break;
		_contentsObj.SetActive(false);
	}

	public void ShowItems(List<TournamentInfo> infoList, int minNum)
	{
		_contentsObj.SetActive(true);
		_contentsObj.transform.localPosition = _defaultContentPos;
		_contentsObj.transform.localScale = Vector3.one;
		_rowNum = minNum;
		var rows = gameObject.transform.FindChild("Contents/RowScrollView/Rows");
		// Destroy only takes effect at the end of the frame. The children are therefore also
		// detached now, which keeps Reposition from laying out rows that are about to be removed.
		foreach (Transform row in rows)
		{
			row.gameObject.SetActive(false);
			UnityEngine.GameObject.Destroy(row.gameObject);
		}
		rows.DetachChildren();

		// Example: minNum 5 with 3 entries gives 5 rows, the last two blank; 8 entries give 8
		// rows.
		int num = _rowNum;
		if (infoList != null && infoList.Count > _rowNum)
		{
			num = infoList.Count;
		}

		for (int i = 0; i < num; i++)
		{
			GameObject itemObj = Instantiate(_infoItemObj) as GameObject;
			// Produces names such as item00 and item07, which SignUpBtnClick parses back into the
			// row index.
			itemObj.name = "item" + i.ToString("D02");
			itemObj.SetActive(true);
			itemObj.transform.parent = rows;
			itemObj.transform.localPosition = Vector3.zero;
			itemObj.transform.localScale = Vector3.one;
			itemObj.transform.localRotation = Quaternion.identity;
			if (infoList != null && i < infoList.Count)
			{
				SetItem(itemObj, infoList[i]);
			}
			else
			{
				SetItem(itemObj, null);
			}
		}
		_rowGrid.Reposition();
		// Sizing follows the minimum count, so rows past it are reached by scrolling. With a
		// cellHeight of 60 and minNum 5, the frame is 400 high and the view's bottom sits 308
		// below its top anchor.
		SetScrollBar(_rowNum);
		SetViewRegion(_rowNum);
		SetFrame(_rowNum);
	}

	/// <summary>
	/// Gives the row area plus a 100 header; for example, 3 rows of 60 give 280.
	/// </summary>
	public int GetHeight(int num)
	{
		if (num == 0)
			return 100;

		return (num) * _cellHeight + 100;
	}

	private void SetScrollBar(int num)
	{
		_scrollBarPic.height = num * _cellHeight;
	}

	private void SetViewRegion(int num)
	{
		// The bottom anchor is set from the top anchor, so the clipped area holds exactly num rows
		// plus padding.
		_scrollPanel.bottomAnchor.absolute = _scrollPanel.topAnchor.absolute - num * _cellHeight - _viewHeightPadding;
		_scrollPanel.UpdateAnchors();
	}

	private void SetFrame(int num)
	{
		_frameSprite.height = num * _cellHeight + _headHeight;
	}

	/// <summary>
	/// A null info clears every label and hides both the badge and the button; ShowItems uses this
	/// for padding rows.
	/// </summary>
	private void SetItem(GameObject obj, TournamentInfo info)
	{
		UILabel name = obj.transform.FindChild("UILabel-Name").GetComponent<UILabel>();
		UILabel prize = obj.transform.FindChild("UILabel-Prize").GetComponent<UILabel>();
		UILabel playerNum = obj.transform.FindChild("UILabel-PlayerNum").GetComponent<UILabel>();
		UILabel time = obj.transform.FindChild("UILabel-Time").GetComponent<UILabel>();
		UILabel cost = obj.transform.FindChild("UILabel-Cost").GetComponent<UILabel>();
		GameObject playerFull = obj.transform.FindChild("UISprite-Full").gameObject;
		GameObject opButton = obj.transform.FindChild("UIButton-Op").gameObject;
		UIButton opButtonSprite = opButton.GetComponent<UIButton>();
		UISprite opButtonLabel = obj.transform.FindChild("UIButton-Op/label").gameObject.GetComponent<UISprite>();

		if (info == null)
		{
			name.text = string.Empty;
			prize.text = string.Empty;
			playerNum.text = string.Empty;
			time.text = string.Empty;
			cost.text = string.Empty;
			playerFull.SetActive(false);
			opButton.SetActive(false);
			return;
		}

		name.text = info.name;
		prize.text = Utils.FormatMoney(info.prize);
		playerNum.text = info.playerNum.ToString() + "/" + info.maxPlayerNum.ToString();
		time.text = Utils.Stamp2Time(info.startTime).ToString("yyyy-MM-dd HH:mm:ss");
		cost.text = info.cost.ToString();

		bool expired = false;
		// Full tournaments show no start time. Repeat and Once count as expired once their start
		// stamp is earlier than TimerCtrl's current seconds.
		switch (info.type) {
			case TournamentType.Full:
				time.text = string.Empty;
				break;
			case TournamentType.Repeat:
			case TournamentType.Once:
				if (info.startTime < _timerCtrl.GetTimeSeconds()) {
					expired = true;
				}
				time.text = Utils.Stamp2Time(info.startTime).ToString("yyyy-MM-dd HH:mm:ss");
				break;
		}

		// Check order: running or expired hides every action; otherwise a player already in the
		// game sees Quit, a full match shows the full badge, and anyone else sees Join.
		if (info.running || expired)
		{
			playerFull.SetActive(false);
			opButton.SetActive(false);
		}
		else
		{
			if (info.inGame)
			{
				playerFull.SetActive(false);
				opButton.SetActive(true);
				// Assigning onClick replaces any earlier handler on this button instead of adding
				// another.
				UIEventListener.Get(opButton).onClick = PopUpQuitNotice;
				opButtonLabel.spriteName = "hall_3_btn_quit";
				opButtonSprite.normalSprite = "hall_3_btn_quit";
			}
			else
			{
				if (info.playerNum == info.maxPlayerNum)
				{
					playerFull.SetActive(true);
					opButton.SetActive(false);
				}
				else
				{
					playerFull.SetActive(false);
					opButton.SetActive(true);
					UIEventListener.Get(opButton).onClick = PopUpJoinNotice;
					opButtonLabel.spriteName = "hall_3_btn_join";
					opButtonSprite.normalSprite = "hall_3_btn_join";
				}
			}
		}
	}

	private void ShowBtnClick(GameObject gameObj)
	{
		// Hands this panel, not the clicked button, to the owner's callback.
		_showBtnClick(gameObject);
	}

	private void SignUpBtnClick(GameObject gameObj, int btnIndex)
	{
		// 2 is the popup's No answer. Any other answer proceeds.
		if (null == gameObj || btnIndex == 2)
			return;
		
		// gameObj is the row's op button, so its parent name gives the index: "item03" becomes
		// "03", which parses to 3.
		int replaceIndex = int.Parse(gameObj.transform.parent.name.Substring(4));
		_signUpBtnClick(gameObject.name, replaceIndex);
	}

	private void PopUpJoinNotice(GameObject gameObj)
	{
		string name = gameObj.transform.parent.FindChild("UILabel-Name").GetComponent<UILabel>().text;
		string time = gameObj.transform.parent.FindChild("UILabel-Time").GetComponent<UILabel>().text;
		string cost = gameObj.transform.parent.FindChild("UILabel-Cost").GetComponent<UILabel>().text;
		// Full tournaments cleared their time label, so empty text selects the variant without a
		// time. Otherwise characters 11 to 15 of "yyyy-MM-dd HH:mm:ss" give HH:mm.
		if (string.IsNullOrEmpty(time)) {
			name = string.Format(Word.TOURNAMENT_NOTICE_JOIN_1, name, cost);
		} else {
			name = string.Format(Word.TOURNAMENT_NOTICE_JOIN_0, name, time.Substring(11, 5), cost);
		}
		
		// The button itself becomes originalObj and comes back as gameObj in SignUpBtnClick.
		PopupConfirmView.Start(gameObj, name, SignUpBtnClick, PopupConfirmView.Type.MATCH_JOIN);
	}

	private void PopUpQuitNotice(GameObject gameObj)
	{
		string name = gameObj.transform.parent.FindChild("UILabel-Name").GetComponent<UILabel>().text;
		name = string.Format(Word.TOURNAMENT_NOTICE_QUIT, name);

		PopupConfirmView.Start(gameObj, name, SignUpBtnClick, PopupConfirmView.Type.MATCH_QUIT);
	}
}
