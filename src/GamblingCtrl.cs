/*
 * Tracks one gambling session in GamblingModel: start, bout count, winner list, extra bonus and
 * quitting. It also sends the quit packet and turns jackpot-draw data into a winner event.
 */
using UnityEngine;
using System.Collections;

public class GamblingCtrl : ControlBase {
	private GamblingModel _model;
	private PlayerModel _playerModel;
	private FishModel _fishModel;
	private RoomModel _roomModel;
	private CompetitorModel _competitorModel;
	
	public override void PostInit ()
	{
		_model = this.GetModel<GamblingModel>();
		_playerModel = this.GetModel<PlayerModel>();
		_fishModel = this.GetModel<FishModel>();
		_roomModel = this.GetModel<RoomModel>();
		_competitorModel = this.GetModel<CompetitorModel>();
	}
	
	
	public void SetSceneInfo(Hashtable tbl)
	{
		// Only the first call after QuitScene has any effect. It starts the round, adds one to the
		// bout count and speeds up the fish on screen. Later calls do nothing until Start becomes
		// false again.
		if (!_model.Start)
		{
			_model.Start = true;
			_model._BountCounts++;
			
			this.GetControl<ActiveFishCtrl>().SpeedupFishsOnScreen();
		}
	}
	
	private void DelUser(int userId)
	{
		_model.DelUser(userId);
		_model.NoticeChange();
	}
	
	public void Quit()
	{
		Hashtable tbl = new Hashtable();

		// Only tournament rooms send the room id with the quit.
		if (_playerModel.SceneId == PlayerScene.SCENE_TOURNAMENT_ROOM) 
		{
			//比赛场发送，比赛场退出
			tbl = Packing.GamblingQuit(true,_roomModel.Id);
		}
		else
		{
			tbl = Packing.GamblingQuit(false);
		}
		
		Utils.GetNetwork().SendPacket(tbl);
		
	}
	
	public void QuitScene()
	{
		_model.Start = false;
	}
	
	public void ProcessBetInfo(Hashtable tbl, bool waitLastResult)
	{
		// Bet data that arrives before SetSceneInfo, or after QuitScene, is ignored.
		if (!_model.Start) return;
		
		if (tbl.ContainsKey("winnerList"))
		{
			ArrayList list = tbl["winnerList"] as ArrayList;
			// The old winner list is cleared as soon as the key is present, even if the list is
			// null.
			_model.ResetWinnerList();
			
			if (list != null)
			{
				for (int i = list.Count, j = 0; j < i; j++)
				{
					_model.AddWinnerList(int.Parse(list[j].ToString()));
				}
			}
		}
		
		if (tbl.ContainsKey("ExtraBonus"))
        {
            float extraBon = float.Parse(tbl["ExtraBonus"].ToString());
            _model.ExtraBonous = extraBon;
		}

	}
	
	public void SetWinnerInfo(Hashtable tbl)
	{
		if (tbl.ContainsKey("JpDrawInfo"))
		{
			Hashtable infoHash = tbl["JpDrawInfo"] as Hashtable;
			GambLingWinnerInformation info1 = new GambLingWinnerInformation();
			info1.UserName = infoHash["UserName"].ToString();
			info1.level = int.Parse(infoHash["Level"].ToString());
			info1.prize = double.Parse(infoHash["Prize"].ToString());
			// Any nonzero level, including a negative one, counts as a win.
			if (info1.level != 0) {
				info1.winner = true;
			}else{
				info1.winner = false;
			}
			Debug.Log ("winner:"+info1.winner+",name:"+info1.UserName+",leve:"+info1.level+",cost:"+info1.prize);
			EventManager.PostEvent(Evt.GAMBLING_WINNER_INFO,info1);
		}
	}
	
	public void QuitDone(Hashtable tbl)
	{
		int ret = int.Parse(tbl["ret"].ToString());
		
		// A failed quit, or a quit by another user, leaves the model unchanged.
		if (ret != 0)
		{
			return;
		}
		
		int userId = int.Parse(tbl["userId"].ToString());
		
		if (userId == _playerModel.UserId)
		{
			_model.Quit();
		}
	}

	public void ResetBoutCount(){
		_model._BountCounts = 0;
	}


}
