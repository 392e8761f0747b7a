/*
 * Builds Competitor records, for the local player and for others from server tables, and stores
 * them in CompetitorModel. Any auto-hunting state found in those tables goes on to
 * AutoFishingCtrl. It also forwards money and detail-money updates and maps seats to display
 * indices.
 */
using System;
using System.Collections;

using UnityEngine;


public class CompetitorCtrl : ControlBase
{
    AutoFishingCtrl _autoFishingCtrl;
    CompetitorModel _model;
    PlayerModel _playerModel;

    public override void PostInit()
    {
        _autoFishingCtrl = GetControl<AutoFishingCtrl>();
        _model = GetModel<CompetitorModel>();
        _playerModel = GetModel<PlayerModel>();
    }

    public void AddSelf()
    {
        Competitor self = new Competitor();
        self.userId = _playerModel.UserId;
        self.name = PlayerModel.NickName;
        self.userIconURL = _playerModel.UserIconURL;
        self.seatId = _playerModel.SeatId;
        // Uses TryMoney when the room type is 5, otherwise Money.
        self.money = ModelMgr.GetModel<RoomModel>().roomType == 5 ? _playerModel.TryMoney : _playerModel.Money;
        self.cost = _playerModel.CashCost;
        self.earn = _playerModel.CashEarn;
        
        _model.AddCompetitor(self);
    }

	public void AddCompetitor(int userId, Hashtable tbl)
    {
        Competitor c = new Competitor();
        c.userId = userId;
		string nickName = tbl["nick"].ToString();
		c.name = nickName;
        c.seatId = int.Parse(tbl["seatId"].ToString());
		c.money = float.Parse(tbl["cash"].ToString());
		if (tbl.Contains ("pid")) 
		{
			// bIsRobot is true only when "pid" equals this fixed marker string. Photo URL, earn
			// and cost are optional.
			c.bIsRobot = (tbl ["pid"].ToString () == "RRTT00-") ? true : false;
		} 
		else 
		{
			c.bIsRobot = false;
		}
		if (tbl.ContainsKey("photourl"))
		{
			c.userIconURL = tbl["photourl"].ToString();
		}
		if (tbl.ContainsKey("CashEarn"))
		{
			c.earn = float.Parse(tbl["CashEarn"].ToString());
		}
		if (tbl.ContainsKey("CashCost"))
		{
			c.cost = float.Parse(tbl["CashCost"].ToString());
		}

        // A record with seat 99999 is parsed but not stored, and its autoHunting state is ignored.
        if (c.seatId == 99999)
        {
             return;
        }

        _model.AddCompetitor(c);


        if (tbl.ContainsKey("autoHunting"))
        {            
            Hashtable info = tbl["autoHunting"] as Hashtable;
            // The nested table has no user id of its own, so one is written into it before
            // SetOtherInfo parses it.
            info["userId"] = userId;

            _autoFishingCtrl.SetOtherInfo(info);
        }
    }
    
    public void DelCompetitor(int userId)
    {
        _model.DelCompetitor(userId);
    }

    public void Clear()
    {
        _model.Clear();
    }
    
    public void UpdateMoney(int userId, double money)
    {
        _model.UpdateMoney(userId, money);
    }

    public Competitor GetCompetitor(int userId)
    {
        return _model.GetCompetitor(userId);
    }
    
    public void UpdateDetailMoney(int userId, double earn, double cost)
    {
        // This single-user overload sends a notice on every call.
        _model.UpdateDetailMoney(userId, earn, cost);
        _model.NoticeDetailMoneyUpdate();
    }

    public void UpdateDetailMoney(Hashtable tbl)
    {
        if (!tbl.ContainsKey("users"))
        {
            return;
        }
        
        ArrayList tblUsers = tbl["users"] as ArrayList;
        // Applies every user's earn and cost first, then sends a single notice for the whole
        // batch. An element that isn't a Hashtable throws.
        foreach (Hashtable temp in tblUsers)
        {
            int userId = int.Parse(temp["userId"].ToString());
            float cost = float.Parse(temp["cost"].ToString());
            float earn = float.Parse(temp["earn"].ToString());
            _model.UpdateDetailMoney(userId, earn, cost);
        }
        _model.NoticeDetailMoneyUpdate();
    }

    /// <summary>
    /// Closes the gap left by the local player's seat. For example, with self at seat 1, seat 3
    /// maps to 2 and seat 0 stays 0. If self is not found, the seat is returned unchanged.
    /// </summary>
    public int GetOtherIndex(int seatId)
    {
        Competitor self = _model.GetCompetitor(_playerModel.UserId);
        if (self != null && seatId > self.seatId)
        {
            return seatId - 1;
        }
        return seatId;
    }
}
