/*
 * Shows the round's settlement table, with the player's own result, other players' records, winner
 * marks and the jackpot. PostInit gathers the controls and models and subscribes to the gambling
 * events. LevelInit builds the prefab once and re-initialises its sub-panels on every level. A bet
 * reply runs Start, and an onlooker's display event runs StartOnLooking; both fill the rows and
 * then call ShowGamblingTable. ShowGamblingTable fills the jackpot widgets, plays the scale tween
 * and starts the jackpot popup coroutine. A finish event reverses the tween, and HideGambling then
 * deactivates the table. Onlookers map seats to row seatId - 1, while seated players go through
 * CompetitorCtrl.GetOtherIndex.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class GamblingView : ViewBase
{
	GamblingCtrl _ctrl;
	CompetitorCtrl _competitorCtrl;
	GamblingModel _model;
	CompetitorModel _competitorModel;
	PlayerModel _playerModel;
	GameObject _rootObj;
	GamblingOthers _others;
	GamblingGuess _guess;
	TweenScale _rootObjScale;
	
	// about jackpot
	UILabel _jackpotCost;
	UILabel _jackpotLottery;
	UISlider _jackpotSlider;
	GameModel _gameModel;
	RoomModel _roomModel;
	
	/// <summary>
	/// Set by setGambingWinnerInfo, reset by LevelInit, and read once when showJackpotWin starts.
	/// </summary>
	bool _jackpotWin;
	GameObject _jackpotCurtain;
	GameObject _jackpotGameObj;
	
	public GamblingView()
	{
	}

	public override void PostInit ()
	{
		_ctrl = GetControl<GamblingCtrl>();
		_competitorCtrl = GetControl<CompetitorCtrl>();
		_model = GetModel<GamblingModel>();
		_competitorModel = GetModel<CompetitorModel>();
		_playerModel = GetModel<PlayerModel>();
		_gameModel = GetModel<GameModel>();
		_roomModel = GetModel<RoomModel>();
		// set window mode
		mainWindow = true;
		
		System.Collections.Generic.List<int> scenes = new System.Collections.Generic.List<int>();
		scenes.Add((int)SceneLevel.Lv5);
		scenes.Add((int)SceneLevel.Lv2);
		// The view stays active in both listed scene levels.
		SetSceneLevel(scenes);
		
		EventManager.RegisterEvent(Evt.GAMBLING_DISPLAY, this);
		EventManager.RegisterEvent(Evt.GAMBLING_UPDATE, this);
		EventManager.RegisterEvent(Evt.COMPETITOR_ENTER, this);
		EventManager.RegisterEvent(Evt.GAMBLING_UPDATE_GUESS, this);
		EventManager.RegisterEvent(Evt.GAMBLING_FINISH, this);
		EventManager.RegisterEvent(Evt.SCENEINFO_ID, this);
		EventManager.RegisterEvent(Evt.NET_CMD_GAMGLING_QUIT_BACK, this);
		EventManager.RegisterEvent(Evt.GAMBLING_WINNER_INFO,this);
		EventManager.RegisterEvent(Evt.NET_CMD_GAMBLING_BET_BACK, this);
	}

	protected override void LevelInit ()
	{
		// The prefab and its child lookups are done once; each lookup is also guarded by its own
		// null check.
		if(_rootObj == null)
		{
			_rootObj = Object.Instantiate(Resources.Load("Prefabs/UI/Room/Gambling")) as GameObject;
			_rootObj.transform.parent = GameObject.Find("/UI Root/Panel-Compatible").transform;
			_rootObj.transform.localPosition = Vector3.zero;
			_rootObj.transform.localRotation = Quaternion.identity;
			_rootObj.transform.localScale = Vector3.one;
			_rootObj.SetActive(false);
			
			_rootObjScale = _rootObj.transform.GetComponent<TweenScale>();
			// child 1
			_others = _rootObj.transform.FindChild("Others").GetComponent<GamblingOthers>();
			// child 2
			_guess = _rootObj.transform.FindChild("Guessing").GetComponent<GamblingGuess>();
			// child 3 -- show jackpot
			if(_jackpotCost == null)
			{
				_jackpotCost = _rootObj.transform.FindChild("Jackpot/cost_lab/cost_text").GetComponent<UILabel>();
			}
			if(_jackpotLottery == null)
			{
				_jackpotLottery = _rootObj.transform.FindChild("Jackpot/lottery_lab/lottery_text").GetComponent<UILabel>();
			}
			if(_jackpotSlider == null)
			{
				_jackpotSlider = _rootObj.transform.FindChild("Jackpot/Slider").GetComponent<UISlider>();
			}	
			
			if(_jackpotCurtain == null)
			{
				_jackpotCurtain = _rootObj.transform.FindChild("WinJackpotBG").gameObject;
				_jackpotCurtain.SetActive(false);
			}
			
			if(_jackpotGameObj == null)
			{
				_jackpotGameObj = _rootObj.transform.FindChild("Bx_js").gameObject;
				_jackpotGameObj.SetActive(false);
			}

		}
		// Runs on every LevelInit, even when the prefab already existed; the guess panel receives
		// the turn-over, next-bout and back-to-hall callbacks.
		_others.Init();
		_guess.Init(TurnOverHandler, NextBoutHandler, BackToHallHandler);
		_jackpotWin = false;
	}

	protected override void SafeProcessEvent(Evt evt,object param)
	{
		switch (evt)
		{
		case Evt.GAMBLING_DISPLAY:
		{
			// Only acts while the model's Start flag is set; onlookers get their table here, while
			// seated players get theirs from the bet reply.
			if(_model.Start)
			{
				GetControl<ActiveFishCtrl>().SpeedupFishsOnScreen();
				if(_playerModel.bOnLookingModel)
				{
					StartOnLooking();
				}
			}
		}
			break;
		case Evt.GAMBLING_UPDATE:
			UpdateInfo();
			break;
		case Evt.COMPETITOR_ENTER:
			AddCompetitor((int)param);
			break;
		case Evt.NET_CMD_GAMBLING_BET_BACK:
			// Hands the reply to the control before Start builds the table.
			_ctrl.ProcessBetInfo(param as Hashtable, true);
			// The round's table, with its winners.
			Start();
			break;
			
		case Evt.GAMBLING_GUESS_RESULT:
			break;
		case Evt.NET_CMD_GAMGLING_QUIT_BACK:
			// Completes the quit started by NextBoutHandler through _ctrl.Quit.
			_ctrl.QuitDone(param as Hashtable);
			break;
		case Evt.GAMBLING_FINISH:
		{
			// reset guessing
			Finish();
		}
			break;
		case Evt.SCENEINFO_ID:
		{
			SetSceneInfo((string)param);
		}
			break;
		case Evt.GAMBLING_WINNER_INFO:
			{
				setGambingWinnerInfo(param as GambLingWinnerInformation);
			}
			break;
		}
	}

	private void StartOnLooking()
	{
		_guess.ResetValue();
		_others.Init();
		// The viewer's own entry is skipped, so in onlooker mode the main panel is filled only by
		// the first winner.
		foreach(Competitor competitor in _competitorModel.GetAll())
		{
			int index = -1;
			if(competitor.userId == _playerModel.UserId)
			{
				continue;
			}
			// For the first listed winner, the matching entry fills the main panel. Other winners'
			// entries are written to seat index seatId - 1.
			if (_model.GetWinnerList().IndexOf(competitor.userId) != -1)
			{
				// With winner list [7, 9], competitor 7 fills the main panel, and competitor 9
				// gets the hunter-king mark and its record at its seat - 1.
				foreach (int userId in _model.GetWinnerList())
				{
					if (userId == competitor.userId && _model.GetWinnerList().IndexOf(userId) == 0)
					{
						_guess.SetplayerName(competitor.name);
						_guess.SetEarnMoney(competitor.earn);
						_guess.SetCostMoney(competitor.cost);
						_guess.SetBlanceMoney(competitor.earn - competitor.cost);
						_guess.SetBlanceMoneyEx(System.Math.Abs(competitor.earn - competitor.cost));
						_guess.SetBountCount(_model._BountCounts);
						_guess.SetHunterKing(_model.ExtraBonous);
					}
					else if (userId == competitor.userId)
					{
						int seatId = _competitorModel.GetCompetitor(userId).seatId;
						index = seatId - 1;
						_others.SetHunterKing(index, _model.ExtraBonous);
						_others.SetRecord(index, competitor, false);
					}
				}
			}
			else
			{
				// Non-winners get only a record, without the hunter-king mark.
				_others.SetRecord(competitor.seatId - 1, competitor, false);
			}
		}
		ShowGamblingTable();
		HideOtherWindows();
	}

	
	void Start()
	{
		_guess.ResetValue();
		// The name comes from the static NickName, not from the competitor entry.
		_guess.SetplayerName(PlayerModel.NickName);
		_others.Init();
		foreach(Competitor competitor in _competitorModel.GetAll())
		{
			
			if(competitor.userId == _playerModel.UserId)
			{
				_guess.SetEarnMoney(competitor.earn);
				_guess.SetCostMoney(competitor.cost);
				// Balance is earn minus cost: earn 500 and cost 800 give -300, and its absolute
				// value 300 goes to SetBlanceMoneyEx.
				_guess.SetBlanceMoney(competitor.earn - competitor.cost);
				_guess.SetBlanceMoneyEx(System.Math.Abs(competitor.earn - competitor.cost));
				_guess.SetBountCount(_model._BountCounts);
				continue;
			}
			int index = -1;
			if(_playerModel.bOnLookingModel)
			{
				// Onlookers use row seatId - 1. Seated players map the seat through
				// GetOtherIndex.
				index = competitor.seatId - 1;
			}
			else
			{
				index = _competitorCtrl.GetOtherIndex(competitor.seatId);
			}
			// Rows only get names here; ShowOthers writes the full records at the end.
			_others.InitRecord(index, competitor.name);
		}
		
		// If the player's own id is in the winner list, the main panel gets the mark; every other
		// winner's row gets it.
		foreach(int userId in _model.GetWinnerList())
		{
			if(userId == _playerModel.UserId)
			{
				_guess.SetHunterKing(_model.ExtraBonous);
			}
			else
			{
				// Each winner other than the player must be found in the competitor model, or
				// reading seatId throws.
				int seatId = _competitorModel.GetCompetitor(userId).seatId;
				int index = _playerModel.bOnLookingModel ? seatId - 1 : _competitorCtrl.GetOtherIndex(seatId);
				_others.SetHunterKing(index,_model.ExtraBonous);
			}
		}
		
		ShowGamblingTable();
		HideOtherWindows();
		ShowOthers();
	}
	
	public void HideGambling()
	{
		Utils.GetMain().StopResultBgm();
		// Detaches this handler, stops the tween, deactivates the table and sets its scale to zero
		// before the next show.
		_rootObjScale.RemoveOnFinished(new EventDelegate(HideGambling));
		_rootObjScale.enabled = false;
		_rootObjScale.delay = 0;
		_rootObj.SetActive(false);
		_rootObj.transform.localScale = new Vector3(0, 0, 0);
	}
	
	public void ShowGamblingTable()
	{
		_jackpotCost.text = "$"+_gameModel.GetTotalReward(false).ToString();
		// TreasuryBag is a fraction shown as a whole percent: 0.42 gives "42% ↑", and the slider
		// takes the same value.
		_jackpotLottery.text = (_roomModel.TreasuryBag * 100).ToString("f0")+ "% ↑";//奖金池要显示出来，因此每次进入猎场显示
		_jackpotSlider.value = _roomModel.TreasuryBag;

		Utils.GetMain().PlayResultBgm(0);
		_rootObj.transform.localPosition = Vector3.zero;
		_rootObj.SetActive(true);
		
		// ActiveCurtain runs when the forward tween finishes, then removes itself.
		_rootObjScale.AddOnFinished(ActiveCurtain);
		_rootObjScale.PlayForward();
		_rootObjScale.enabled = true;
		
		ModelMgr.GetModel<AutoFishingModel>().ResetTargetFishList(_playerModel.UserId);
		TweenPosition.Begin(_rootObj, 1, Vector3.zero);
		// The coroutine checks _jackpotWin at once, so GAMBLING_WINNER_INFO must arrive before the
		// table is shown.
		Utils.GetMain().StartCoroutine(showJackpotWin());
		EventManager.PostEvent(Evt.CMD_HIDE_FLOAT_CHART , null);
		EventManager.PostEvent(Evt.WINDOW_CLOSE , null);
	}

	private void ActiveCurtain()
	{
		_rootObjScale.RemoveOnFinished(new EventDelegate(ActiveCurtain));
		//显示背景隐藏scene
		EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN , null);
	}
	
	private void Stop()
	{
		// SetOnFinished replaces the finish callbacks, so HideGambling runs once the reverse tween
		// ends.
		_rootObjScale.SetOnFinished(HideGambling);
		_rootObjScale.PlayReverse();
		_rootObjScale.enabled = true;
		_rootObj.transform.localPosition = Vector3.zero;
		TweenPosition.Begin(_rootObj, 1, Vector3.zero);
		EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN , null);
		EventManager.PostEvent(Evt.CMD_SHOW_FLOAT_CHART , null);
		EventManager.PostEvent(Evt.WINDOW_CLOSE , null);
	}
	
	private void UpdateInfo()
	{
		// Updates and new competitors are ignored while the table is hidden.
		if(!_rootObj.activeSelf)
		{
			return;
		}
		ShowOthers();
	}
	
	private void AddCompetitor(int userId)
	{
		if(!_rootObj.activeSelf)
		{
			return;
		}
		if(userId != _playerModel.UserId)
		{
			Competitor competitor = _competitorModel.GetCompetitor(userId);
			int index = _playerModel.bOnLookingModel ? competitor.seatId - 1 : _competitorCtrl.GetOtherIndex(competitor.seatId);
			_others.InitRecord(index, competitor.name);
		}
	}
	
	private void ShowOthers()
	{
		// The list is fetched again for each row; the player's own entry is skipped.
		int count = _competitorModel.GetAll().Count;
		for(int i=0;i<count;i++)
		{
			Competitor competitor = _competitorModel.GetAll()[i];
			if(competitor.userId == _playerModel.UserId)
			{
				continue;
			}
			int index = _playerModel.bOnLookingModel ? competitor.seatId - 1: _competitorCtrl.GetOtherIndex(competitor.seatId);
			_others.SetRecord(index, competitor, false);
		}
	}
	
	private void SetSceneInfo(string strSceneInfo)
	{
		_guess.SetSceneInfo(strSceneInfo);
	}
	
	private void Finish()
	{
		// The event only closes the table when the model's Finish flag is set.
		if(!_model.Finish)
		{
			return;
		}
		Stop();
	}
	
	private void BackToHallHandler()
	{
		GetControl<HuntingCtrl>().BackToHall();
	}	
	
	private void  NextBoutHandler()
	{
		_ctrl.Quit();
	}
	
	private void TurnOverHandler(int color)
	{
	}

	// gambling = winner jackpot
	private void setGambingWinnerInfo(GambLingWinnerInformation winner)
	{
		if (_jackpotGameObj != null)
		{
			// The popup's labels are looked up on every call.
			UILabel nameLabel = _jackpotGameObj.transform.FindChild("bx_tanchu/bxback/player_name").GetComponent<UILabel>();
			UISprite spriteLevel = _jackpotGameObj.transform.FindChild("bx_tanchu/bxback/player_level").GetComponent<UISprite>();
			UILabel costLabel = _jackpotGameObj.transform.FindChild("bx_tanchu/bxback/player_cost").GetComponent<UILabel>();
			if(winner.winner)
			{
				// Only the last three characters are shown: "abcdef" becomes "***def", and a
				// shorter name such as "ab" becomes "***ab".
				if (winner.UserName.Length >= 3)
				{
					nameLabel.text = "***" + winner.UserName.Substring(winner.UserName.Length - 3);
				}
				else
				{
					nameLabel.text =  "***"+ winner.UserName;
				}
				
				spriteLevel.spriteName = "word_jackpot"+winner.level;
				spriteLevel.gameObject.SetActive(true);
				costLabel.text = "+$" + winner.prize.ToString("f0");
			}
			else
			{
				nameLabel.text = string.Empty;
				spriteLevel.gameObject.SetActive(false);
				costLabel.text = string.Empty;
			}
		}
		
		// The flag is recorded even when the popup object is missing.
		_jackpotWin = winner.winner;
		Debug.Log("winner:" + _jackpotWin);
	}

	public IEnumerator showJackpotWin()
	{
		if(!_jackpotWin)
		{
			yield break;
		}

		// The popup appears 1.2 seconds after the table opens and is hidden 3.5 seconds later.
		yield return new WaitForSeconds(1.2f);
		_jackpotCurtain.SetActive(true);
		_jackpotGameObj.SetActive(true);
		yield return new WaitForSeconds(3.5f);
		_jackpotCurtain.SetActive(false);
		_jackpotGameObj.SetActive(false);
	}
}
