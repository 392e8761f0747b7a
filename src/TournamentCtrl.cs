/*
 * Handles the tournament hall. Enter fills TournamentModel's match and rank lists from a server
 * table, and other methods send sign-up or cancel packets, show sign-up errors and fetch match
 * history over HTTP. PostInit must run first to resolve the timer controller and both models.
 * Repeat and once matches go to match1List and full matches to match2List; each list is sorted and
 * named after parsing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TournamentCtrl : ControlBase
{
	TimerCtrl _timerCtrl;
	TournamentModel _model;
	PlayerModel _playerModel;

	public TournamentCtrl ()
	{

	}

	public override void PostInit()
	{
		_timerCtrl = GetControl<TimerCtrl>();
		_model = GetModel<TournamentModel>();
		_playerModel = GetModel<PlayerModel>();
	}

	public void WannaEnter()
	{
		Hashtable tbl = Packing.TournamentEnterHall();
		Utils.GetNetwork().SendPacket(tbl);
	}

	public void Enter(Hashtable tbl)
	{
		GetMatchInfo(tbl);
		GetRankInfo(tbl);
		// Match and rank data are parsed before the scene id and Start flag change, and history is
		// then requested asynchronously.
		_playerModel.SceneId = PlayerScene.SCENE_TOURNAMENT_HALL;
		_model.Start = true;
		QueryHistory();
	}

	public void Stop()
	{
		_model.Start = false;
	}

	int MatchSort(TournamentInfo x, TournamentInfo y)
	{
		// The key is chosen by x's type only: full matches compare server id, others compare start
		// time, and equal keys return 0.
		if(x.type == TournamentType.Full)
		{
			if(x.serverId < y.serverId)
				return -1;
			if(x.serverId > y.serverId)
				return 1;
		}
		else
		{
			if(x.startTime < y.startTime)
				return -1;
			if(x.startTime > y.startTime)
				return 1;
		}
		return 0;
	}

	void SortMatchs(List<TournamentInfo> list, string nameTemplate)
	{
		if(list.Count == 0) return;
		list.Sort(MatchSort);
		for(int i = 0; i < list.Count; ++i)
		{
			// If the template contains Word.TOURNAMENT_NAME2, every entry gets that text as-is.
			// Otherwise the template is formatted with each entry's 1-based position after
			// sorting.
			if(nameTemplate.Contains(Word.TOURNAMENT_NAME2))
			{
				list[i].name = Word.TOURNAMENT_NAME2;
			}
			else
			{
				list[i].name = string.Format(nameTemplate, i+1);
			}
		}
	}

	public void GetRankInfo(Hashtable tbl)
	{
		// Clearing and notifying before parsing means a missing or empty bonus list leaves views
		// showing an empty ranking.
		_model.rankList.Clear();
		_model.RankUpdate();
		ArrayList list = tbl["bonus"] as ArrayList;
		if(list == null || list.Count == 0)
			return;
		foreach(Hashtable t in list)
		{
			TournamentRank r = new TournamentRank();
			r.name = t["name"].ToString();
			r.win = int.Parse(t["bonus"].ToString());
			_model.rankList.Add(r);
		}
		_model.RankUpdate();
	}

	public void GetMatchInfo(Hashtable tbl)
	{
		// Both lists are cleared and an update is fired first, so a missing matchInfo leaves views
		// empty.
		_model.match1List.Clear();
		_model.match2List.Clear();
		_model.MatchUpdate();
		ArrayList list = tbl["matchInfo"] as ArrayList;
		if(list == null || list.Count == 0)
			return;
		foreach(Hashtable t in list)
		{
			TournamentInfo info = new TournamentInfo();
			// Every field is parsed from its string form; a missing key or non-numeric value
			// throws and leaves the lists partly filled.
			uint type = uint.Parse(t["mtype"].ToString());
			info.cost = int.Parse(t["partyfee"].ToString());
			info.prize = int.Parse(t["bonus"].ToString());
			info.serverId = uint.Parse(t["id"].ToString());
			info.running = int.Parse(t["running"].ToString())==1?true:false;
			info.maxPlayerNum = int.Parse(t["n"].ToString());
			ArrayList userlist = t["users"] as ArrayList;
			info.playerNum = userlist.Count;
			info.inGame = false;
			// inGame marks whether the local user id appears among the users; SignUp uses it to
			// choose sign-up or cancel.
			foreach(object n in userlist)
			{
				int userId = int.Parse(n.ToString());
				if(userId == _playerModel.UserId)
				{
					info.inGame = true;
				}
			}
			info.startTime = int.Parse(t["starttime"].ToString());
			info.type = (TournamentType)type;
			switch(info.type)
			{
			case TournamentType.Full:
				_model.match2List.Add(info);
				break;
			case TournamentType.Repeat:
				// This keeps the start's time of day but moves it onto the current server date,
				// e.g. a start at 20:00 on an earlier day becomes 20:00 today.
				System.DateTime originDate = Utils.Stamp2Time(_timerCtrl.GetTimeSeconds());
				System.DateTime currentDate = Utils.Stamp2Time(info.startTime);
				System.TimeSpan ts = new System.TimeSpan(originDate.Hour, originDate.Minute, originDate.Second);
				System.TimeSpan ts2 = new System.TimeSpan(currentDate.Hour, currentDate.Minute, currentDate.Second);
				System.DateTime newDateTime = originDate.Subtract(ts).Add(ts2);
				info.startTime = Utils.Time2Stamp(newDateTime);
				_model.match1List.Add(info);
				break;
			case TournamentType.Once:
				// A once match is listed only while its start time is still ahead of server time.
				if(_timerCtrl.GetTimeSeconds() < info.startTime)
					_model.match1List.Add(info);
				break;
			default:
				break;
			}
		}
		SortMatchs(_model.match1List, Word.TOURNAMENT_NAME1);
		SortMatchs(_model.match2List, Word.TOURNAMENT_NAME2);
		_model.MatchUpdate();
	}

	public void SignUp(TournamentInfo info)
	{
		Hashtable tbl;
		if(!info.inGame)
		{
			tbl = Packing.SignUpTournament(info.serverId);
		}
		else
		{
			tbl = Packing.CancelTournament(info.serverId);
		}
		Utils.GetNetwork().SendPacket(tbl);
	}

	public void SignUp(int type, int index)
	{
		List<TournamentInfo> list;
		// Type 1 selects match1List and any other value selects match2List; an index past the end
		// is ignored.
		if(type == 1)
		{
			list = _model.match1List;
		}
		else
		{
			list = _model.match2List;
		}
		if(index >= list.Count)
			return;
		SignUp(list[index]);
	}

	public void SignUpBack(Hashtable tbl)
	{
		int ret = int.Parse(tbl["ret"].ToString());
		// ret 0 is success and shows nothing. A message containing userinmatch maps to a local
		// notice, and other messages are shown as received.
		if(ret == 0)
			return;
		string msg = tbl["msg"].ToString();
		if(string.IsNullOrEmpty(msg)) return;
		if(msg.Contains("userinmatch"))
		{
			PopupConfirmView.Start(null, Word.TOURNAMENT_NOTICE_JOIN_FAIL_1, null, PopupConfirmView.Type.INVEST_NOTIFY);
		}
		else
		{
			PopupConfirmView.Start(null, msg, null, PopupConfirmView.Type.INVEST_NOTIFY);
		}
	}

	public void MatchNotify(Hashtable tbl)
	{
		if(tbl.Contains("matchId"))
		{
			_model.MatchId = uint.Parse(tbl["matchId"].ToString());
		}
	}

	public void MatchRoomEnter(uint mId)
	{
		Hashtable tbl = Packing.TournamentEnterRoom(mId);
		Utils.GetNetwork().SendPacket(tbl);
	}

	void QueryHistory()
	{
		WWWForm form = new WWWForm();
		form.AddField("act", "clientmatchhistory");
		form.AddField("uid", _playerModel.UserId);
		form.AddField("num", 3);
		
		// Runs on Main's MonoBehaviour because this controller is not one and cannot start
		// coroutines itself.
		Utils.GetMain().StartCoroutine(SendMatchHistoryRequest(form));
	}
	
	IEnumerator SendMatchHistoryRequest(WWWForm form)
	{
		Debug.LogWarning("[TX] SendMatchHistoryRequest()");
		// The form bytes are decoded with Encoding.Default and appended as a query string, so the
		// request goes out as a GET.
		string str = System.Text.Encoding.Default.GetString(form.data);
		WWW w = new WWW(Config.httpAdress + Config.httpServerAddr + "?" + str);
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
			Debug.LogError("www in SendMatchHistoryRequest error:" + w.error);
			yield break;
		}
		Debug.LogWarning("[RX] " + w.text);
		SetRetData(w.text);
	}
	
	void SetRetData(string text)
	{
		// History is cleared and TOURNAMENT_HISTORY_UPDATE is posted before decoding, so any
		// failure below leaves an empty list.
		_model.historyList.Clear();
		EventManager.PostEvent(Evt.TOURNAMENT_HISTORY_UPDATE);
		Hashtable parent = MiniJSON.JsonDecode(text) as Hashtable;
		if(parent == null)
		{
			Debug.LogError("decode json failed:" + text);
			return;
		}
		Hashtable result = parent["Result"] as Hashtable;
		if(result == null)
		{
			Debug.LogError("no result in ret pkg:" + text);
			return;
		}
		// Only code 0 reaches SetHistory; Data becomes null if it is not a Hashtable.
		int code = int.Parse(result["Code"].ToString());
		if(code != 0)
		{
			Debug.LogError("ret code is not 0:" + text);
			return;
		}
		_model.SetHistory(result["Data"] as Hashtable);
	}
}
