/*
 * Cannon and seat helpers. Server bullet tables become Bullet objects posted as SHOW_BULLET, and
 * cannon configurations are loaded into CannonModel. User ids and seat numbers are mapped through
 * PlayerModel for the local player and CompetitorModel for everyone else. Bullet cost comes from
 * CannonModel.bulletTrueCost indexed by seat. Those seat lookups therefore decide both the cost of
 * a displayed bullet and AutoFishingCtrl's cost filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CannonCtrl : ControlBase
{
    AutoFishingCtrl _autoFishingCtrl;
    CannonModel _model;
    PlayerModel _playerModel;
    CompetitorModel _competitorModel;
	RoomModel _roomModel;


    public override void PostInit()
    {
        _autoFishingCtrl = GetControl<AutoFishingCtrl>();

        _model = GetModel<CannonModel>();
        _playerModel = GetModel<PlayerModel>();
        _competitorModel = GetModel<CompetitorModel>();
        _roomModel = GetModel<RoomModel>();
	}

    public void SetbShowFishDetail(bool bState)
    {
        _model.bShowFishDetail = bState;
    }

    public bool GetbShowFishDetail()
    {
        return _model.bShowFishDetail;
    }

    /// <summary>
    /// Unboxing "fireTime" with (double) works only if the stored value is exactly a double;
    /// anything else throws and is caught below. A seat outside 0 to 3, or a missing cannon for the
    /// room's bet, returns without posting. After a caught exception, the partly filled bullet is
    /// still posted.
    /// </summary>
    public void GenerateBullet(Hashtable tbl)
    {
        Bullet bullet = new Bullet();
        try
        {
            double fireTime = (double)tbl["fireTime"];
            bullet.fireTime = (long)fireTime;

            bullet.userId = int.Parse(tbl["userId"].ToString());
            bullet.serialId = uint.Parse(tbl["BSID"].ToString());
            bullet.sort = int.Parse(tbl["canTID"].ToString());
            bullet.lever = int.Parse(tbl["n"].ToString());

            // In onlooking mode the seat comes from GetOtherSeatNo, otherwise from GetSeatNo.
            int randSeatId = _playerModel.bOnLookingModel ? GetOtherSeatNo(bullet.userId) : GetSeatNo(bullet.userId);
            if (randSeatId < 4 && randSeatId >= 0)
            {
                bullet.cost = ModelMgr.GetModel<CannonModel>().bulletTrueCost[randSeatId];
            }
            else
            {
                return;
            }

            _model.SetOthersBulletLever(bullet.userId, bullet.lever);

            Cannon cannon = _model.GetCannon(_roomModel.betX);
            if (cannon == null)
            {
                return;
            }
            if (_autoFishingCtrl.Running(bullet.userId))
            {
                bullet.speed = cannon.bulletSpeed * 3f;
            }
            else
            {
                bullet.speed = cannon.bulletSpeed * 3f;
            }

            bullet.startPos = Vector3.zero;

            // "LN" holds a list of points. Only the first two entries of each point are read.
            ArrayList tmp = tbl["LN"] as ArrayList;
            foreach (object t in tmp)
            {
                float[] pos = new float[2];
                ArrayList tmpList = t as ArrayList;
                for (int i = 0; i < 2; ++i)
                {
                    float v = float.Parse(tmpList[i].ToString());
                    pos[i] = v;
                }
                bullet.line.Add(pos);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        EventManager.PostEvent(Evt.SHOW_BULLET, bullet);
    }

    public void AddTrackedBullet(uint bid, Bullet_U3D b)
    {
        _model.AddTrackedBullet(bid, b);
    }


    public void UpdateCannonInfo(Hashtable tbl)
    {
        // Each entry of "CBMS" gives one cannon configuration, keyed by its BetX value, and is
        // handed to SetCannonInfo in order.
        ArrayList cannonFuncs =  tbl["CBMS"] as ArrayList;
        for (int i = 0; i < cannonFuncs.Count; ++i)
        {
            Hashtable item = cannonFuncs[i] as Hashtable;
            float betX = float.Parse(item["BetX"].ToString());
            int cannonCost = int.Parse(item["Consume"].ToString());
            int cannonTID = int.Parse(item["CannonTID"].ToString());
            ArrayList lever = item["N"] as ArrayList;
            _model.SetCannonInfo(betX, cannonTID, cannonCost, lever);
        }
    }

    public int GetSelfSeatNo()
    {
        return _playerModel.SeatId;
    }

    /// <summary>
    /// Returns the local player's seat directly. An unknown user gives -1.
    /// </summary>
    public int GetOtherSeatNo(int userId)
    {
        if (userId == _playerModel.UserId)
        {
            return _playerModel.SeatId;
        }
        Competitor target = _competitorModel.GetCompetitor(userId);
        if (target == null)
        {
            return -1;
        }
        return target.seatId;
    }

    /// <summary>
    /// The local player and unknown users are never reported as robots.
    /// </summary>
    public bool IsRobotUser(int userId)
    {
		if (userId == _playerModel.UserId)
		{
			return false;
		}
		Competitor target = _competitorModel.GetCompetitor(userId);
		if (target == null)
		{
			return false;
		}
		return target.bIsRobot;
    }

    public int GetSeatNo(int userId)
    {
        if (userId == _playerModel.UserId)
        {
            return _playerModel.SeatId;
        }
        Competitor target = _competitorModel.GetCompetitor(userId);
        if (target == null)
            return -1;
        return target.seatId;
    }

    /// <summary>
    /// Checks the local player's seat first. A null entry in the competitor list ends the search
    /// with -1, even if a later entry would match.
    /// </summary>
    public int GetUserIdBySeatNo(int seatId)
    {
        if (seatId == _playerModel.SeatId)
        {
            return _playerModel.UserId;
        }
        List<Competitor> targetArray = _competitorModel.GetAll();
        for (int i = 0; i < targetArray.Count; ++i)
        {
            if (targetArray[i] == null)
            {
                return -1;
            }
            if (targetArray[i].seatId == seatId)
            {
                return targetArray[i].userId;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns -1 for an unknown user.
    /// </summary>
    public double GetCompetitorMoney(int userId)
    {
        if (userId == _playerModel.UserId)
        {
            return _playerModel.Money;
        }

        Competitor target = _competitorModel.GetCompetitor(userId);
        if (target == null)
            return -1;
        return target.money;
    }

    /// <summary>
    /// Looks only in CompetitorModel. The local player counts only if added there, as
    /// CompetitorCtrl.AddSelf does.
    /// </summary>
    public bool IsSeatOn(int seatNo)
    {
        List<Competitor> targetArray = _competitorModel.GetAll();
        for (int i = 0; i < targetArray.Count; ++i)
        {
			if (targetArray[i].seatId == seatNo) 
			{
				return true;
			}
        }
        return false;
    }


	public void SetCanonShootSpeed(int iSpeed)
	{
		_model._CanonSpeed = iSpeed;
	}

	public void SetCanonCDState(bool bCoolDownState)
	{
		_model.bCDState = bCoolDownState;
	}

	/// <summary>
	/// For the local player, this updates the lever of cannon index 0 and broadcasts the model's
	/// resulting lever as UPDATE_OTHERS_LEVER. Other users' levers are stored without an event.
	/// </summary>
	public void SetBulletLever(int userID, int iLevel)
	{
		if (_playerModel.UserId == userID) 
		{
			_model.UpdateCannonLeverN (0, iLevel);
			LeverInfo leverInfo = new LeverInfo();
			leverInfo.UserId = userID;
			leverInfo.Lever = _model.GetBulletLever ();
			EventManager.PostEvent(Evt.UPDATE_OTHERS_LEVER, leverInfo);
		}
		else
		{
			_model.SetOthersBulletLever (userID, iLevel);
		}
	}

	/// <summary>
	/// The user's seat is used as the index into bulletTrueCost. For example, a user at seat 2 gets
	/// bulletTrueCost[2].
	/// </summary>
	public float GetCanonCost(int userID)
	{
		int index = GetSeatNo (userID);
		return _model.bulletTrueCost [index];
	}
}
