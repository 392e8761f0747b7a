/*
 * Runs auto-hunting. Each user's mode and target fish list live in AutoFishingModel, and this
 * class picks which on-screen fish that user's cannon aims at. Local player actions change the
 * model first and then send a packet built by Packing. Server replies about other players arrive
 * through ProcessEvent and go to SetOtherInfo and SetOtherAutoFishInfo. GetNextFish scans
 * ActiveFishModel's fish list, starting from the fish currently being hit, and reports a newly
 * chosen fish to the server. GetNextFish and ResetLockFish share _bResetTargetFish, which forces
 * the next scan to start at the first fish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AutoFishingCtrl : ControlBase, EventManager.EventProcessInterface
{
	AutoFishingModel _model;
	ActiveFishModel _activeFishModel;
	PlayerModel _playerModel;
	CannonCtrl _canonoCtrl;
	CompetitorModel _competitorModel;

	public bool _bShowDisPlay;
	/// <summary>
	/// Set when the hitting fish goes off screen or the lock list is reset. While it is set,
	/// GetNextFish scans from index 0. It is cleared once a different fish passes every filter.
	/// </summary>
	private bool _bResetTargetFish;
	private GameObject objFishTarget;
	private GameObject objRobotFishTarget;
	public override void PostInit()
    {
        _model = GetModel<AutoFishingModel>();
        _activeFishModel = GetModel<ActiveFishModel>();
        _playerModel = GetModel<PlayerModel>();
        _competitorModel = GetModel<CompetitorModel>();
        _canonoCtrl = GetControl<CannonCtrl>();

		_bResetTargetFish = false;
		_bShowDisPlay = false;

        // Both replies carry a Hashtable with a "userId" key, which the handlers read with
        // int.Parse. A missing key therefore throws.
        EventManager.RegisterEvent(Evt.NET_CMD_AUTOHUNTING_BACK, this);
		EventManager.RegisterEvent(Evt.NET_CMD_FISHING_AUTO_SHOOT_BACK, this);
    }

    public void ProcessEvent(Evt evt, object param)
    {
		switch (evt)
		{
			case Evt.NET_CMD_AUTOHUNTING_BACK:
				SetOtherInfo (param as Hashtable);
                break;
			case Evt.NET_CMD_FISHING_AUTO_SHOOT_BACK:
				SetOtherAutoFishInfo (param as Hashtable);
				break;
        }
    }

    public void Display(bool show)
    {
		// Opening or closing the panel always resets it to the first page.
		_model.currentPage = 0;
		_model.Display (show);
		_bShowDisPlay = show;
    }

	public void SetCurrentChoosePage (int pageIndex)
	{
		int starIndex = 0;
		int endIndex = 0;
		// Each page index maps to a fixed start and end pair for the model. For example, page 1
		// gives 14 and 7. Any index other than 0 or 1, including negative ones, gets 20 and 15.
		if (pageIndex == 0) {
			starIndex = 24;
			endIndex = 0;
		} else if (pageIndex == 1) {
			starIndex = 14;
			endIndex = 7;
		}  else {
			starIndex = 20;
			endIndex = 15;
		}

		_model.SetPage (pageIndex, starIndex, endIndex);
	}
		
	public void SetTargetFish(int fishId, int shootCount, bool canDel)
	{
		SetTargetFish (_playerModel.UserId, fishId, shootCount, canDel);
	}

	public void SetTargetFish(int userId, int fishId, int shootCount, bool canDel)
	{
		// Running() checks the local player, not userId. While auto mode runs without lock
		// shooting, picks go to a temporary list and leave the live targets alone until
		// AddTempToTargetFish merges them.
		if (Running () && !_model._bStartLockShoot) 
		{
			_model.SetTempTargetFish (fishId);
		}
		else
		{
			_model.SetTargetFish (userId, fishId, shootCount, canDel);
		}
	}

	/// <summary>
	/// Copies each temporary pick into the local player's targets with shoot count 0 and canDel
	/// true, then empties the temporary list.
	/// </summary>
	public void AddTempToTargetFish()
	{
		int fishId = 0;
		for (int i = 0; i < _model._tempNewAddFishId.Count; ++i) 
		{
			fishId = _model._tempNewAddFishId [i];
			_model.SetTargetFish (_playerModel.UserId, fishId, 0, true);
		}
		_model.ResetTempTargetFish ();
	}

	/// <summary>
	/// Saves only the fish ids of the local player's targets, as JSON under "fishs". LoadConfig
	/// reads the same PlayerPrefs key.
	/// </summary>
	public void SaveConfig()
	{
		AutoFishingInfo info = _model.GetAutoFishingInfo (_playerModel.UserId);
		Hashtable table = new Hashtable ();
		ArrayList fishIdList = new ArrayList ();
		for (int i = 0; i < info.targetFishList.Count; ++i) {
			fishIdList.Add (info.targetFishList[i].id);
		}
		table ["fishs"] = fishIdList;
		PlayerPrefs.SetString ("AutoHunting/FishConfig", MiniJSON.JsonEncode (table));
	}
       
	public void LoadConfig()
	{
		string data = PlayerPrefs.GetString ("AutoHunting/FishConfig");
		// If nothing is saved, or the text does not decode to a Hashtable, the current targets
		// stay as they are.
		if (string.IsNullOrEmpty(data))
		{
			return;
		}
		Hashtable table = MiniJSON.JsonDecode (data) as Hashtable;
		if (table == null)
		{
			return;
		}
			
		List<int> fishList = new List<int> ();
		ArrayList fishArray = table ["fishs"] as ArrayList;
		for (int i = 0; i < fishArray.Count; ++i) 
		{
			// Each entry is parsed from its string form, so whatever numeric type the decoder
			// returns becomes an int.
			fishList.Add (int.Parse(fishArray [i].ToString ()));	
		}

		_model.SetTargetFish (_playerModel.UserId, fishList, false, 0);

	}

	/// <summary>
	/// Acts only while lock shooting is on. It finds Lockfish among the active fish, toggles its
	/// lock logo and stops at the first match. Null entries are skipped.
	/// </summary>
	public void ResetLockFishHunting(bool bShowLogo, GameObject Lockfish)
	{
		List<GameObject> fishArray = _activeFishModel.GetFishInstanceList ();
		for (int i = 0; i < fishArray.Count; ++i)
		{			
			GameObject obj = fishArray[i];

			if (null == obj)
			{
				continue;
			}

			Fish_U3D info = obj.GetComponent<Fish_U3D>();

			if (_model._bStartLockShoot && obj == Lockfish) 
			{
				info.ShowLockingLogo (bShowLogo);
				break;
			}
		}
	}

    /// <summary>
    /// Clears pending picks and the local state before telling the server. In a tournament room the
    /// packet carries the room id; elsewhere it carries -1. The fish lists are null.
    /// </summary>
    public void QuitAutoHuntingMode()
    {
		_model.ResetTempTargetFish ();

		QuitAutoHuntingMode (_playerModel.UserId);

		Hashtable table = new Hashtable();
        if(_playerModel.SceneId == PlayerScene.SCENE_TOURNAMENT_ROOM)
		{					
			table = Packing.AutoHuntingSet (null, null,true, -1, GetModel<RoomModel>().Id);
		}
		else
		{            
			table = Packing.AutoHuntingSet (null, null, false, -1, -1);
        }

		Utils.GetNetwork().SendPacket(table);
    }

	/// <summary>
	/// Works for any user: it sets Normal mode, empties the target list and notifies the model.
	/// SetOtherInfo does the same when a reply has no "fishs" key.
	/// </summary>
	public void QuitAutoHuntingMode(int userId)
	{
		AutoFishingInfo info = _model.GetAutoFishingInfo (userId);
		info.fishingMode = FishingMode.Normal;
		info.targetFishList.Clear ();
		_model.FishingModeChange (userId); 
	}


	public void StartAutoHuntingModeEx(int userID, List<int> targetFishList)
	{
		_model.SetTargetFish (userID, targetFishList, true, 0);

		ArrayList fishIdList = new ArrayList();
		ArrayList shootTotalList = new ArrayList ();		
		AutoFishingInfo info = _model.GetAutoFishingInfo (userID);
		for (int i = 0; i < targetFishList.Count; ++i) {
			fishIdList.Add (targetFishList[i]);
			shootTotalList.Add (0);
		}

		Hashtable table = new Hashtable();


		if ( _canonoCtrl.IsRobotUser(userID))
		{
			table = Packing.AutoHuntingSet (fishIdList, shootTotalList, false, userID, -1);
		}
		else
		{   
			table = Packing.AutoHuntingSet (fishIdList, shootTotalList, false, -1, -1);
		}

		Utils.GetNetwork().SendPacket(table);
	}



	/// <summary>
	/// Puts the local player into Auto mode before reading the target list. The shoot-total list is
	/// sent empty.
	/// </summary>
	public void StartAutoHuntingMode(uint serialId = 0)
    {    
		StartAutoHuntingMode (_playerModel.UserId);
		ArrayList fishIdList = new ArrayList();	
		ArrayList shootTotalList = new ArrayList ();		
		AutoFishingInfo info = _model.GetAutoFishingInfo (_playerModel.UserId);
        List<int> fishList = new List<int>();
		for (int i = 0; i < info.targetFishList.Count; ++i) {
			fishIdList.Add (info.targetFishList[i].id);
		}
		for (int i = 0; i < fishIdList.Count; ++i) 
		{
			fishList.Add (int.Parse(fishIdList [i].ToString ()));	
		}

		// While lock shooting is on, the saved config is left unchanged, so lock selections don't
		// overwrite it.
		if (!_model._bStartLockShoot) {
			Hashtable Fishtable = new Hashtable ();
			Fishtable ["fishs"] = fishIdList;
			PlayerPrefs.SetString ("AutoHunting/FishConfig", MiniJSON.JsonEncode (Fishtable));
		}

        Hashtable table = new Hashtable();
        if(_playerModel.SceneId == PlayerScene.SCENE_TOURNAMENT_ROOM)
        {
			table = Packing.AutoHuntingSet (fishIdList, shootTotalList, true, -1, GetModel<RoomModel>().Id);
        }
        else if (serialId != 0)
        {
			table = Packing.AutoHuntingSet (fishIdList, shootTotalList, false, -1, -1);
        }
        else
        {
			table = Packing.AutoHuntingSet (fishIdList, shootTotalList, false, -1, -1);
        }

        Utils.GetNetwork().SendPacket(table);
    }


	/// <summary>
	/// Reports the chosen fish serial to the server. GetNextFish passes -1 as robotUserID for users
	/// who are not robots.
	/// </summary>
	public void SendAutoHuntingMessage(uint serialId = 0, int robotUserID = -1)
	{
		Hashtable table = new Hashtable();

		table = Packing.AutoHuntingFishingSet (serialId, robotUserID);
		Utils.GetNetwork().SendPacket(table);
	}

	public void StartAutoHuntingMode(int userId)
	{		
		AutoFishingInfo info = _model.GetAutoFishingInfo (userId);
		info.fishingMode = FishingMode.Auto;
		_model.FishingModeChange (userId);
	}


	public AutoFishingTarget GetTargetFish(int fishId)
	{
		return GetTargetFish (_playerModel.UserId, fishId);
	}


	/// <summary>
	/// Linear search by fish type id. It returns the first matching target, or null.
	/// </summary>
	public AutoFishingTarget GetTargetFish(int userId, int fishId)
	{
		AutoFishingInfo info = _model.GetAutoFishingInfo (userId);
		AutoFishingTarget target = null;
		for (int i = 0; i < info.targetFishList.Count; ++i) 
		{
			target = info.targetFishList [i];
			if (fishId == target.id) 
			{
				return target;
			}
		}
     	return null;
  	}
		
	
	/// <summary>
	/// Returns null unless the user is in Auto mode with at least one target. The scan starts at
	/// the current hitting fish, so that fish stays chosen while it still qualifies. A fish is
	/// skipped if it is off screen, dead or not in the target list. For the local player in lock
	/// mode, any fish other than the lock target is skipped. A fish is also skipped if its cost is
	/// at or below the cannon cost, unless its type id is 50. For example, with cannon cost 10, a
	/// fish costing 10 is skipped and one costing 12 is taken. Both branches return the first fish
	/// that qualifies.
	/// </summary>
	public GameObject GetNextFish(int userId, bool move)
	{		
        float costValue = 0;		
		AutoFishingInfo info = _model.GetAutoFishingInfo (userId);
		if (info.fishingMode != FishingMode.Auto || info.targetFishList.Count == 0) 
		{
			return null;
		}
			
        List<GameObject> fishArray = _activeFishModel.GetFishInstanceList();
		int startIndex = 0;
		if (null != info.hittingFishObj)
		{
			// If the hitting fish is no longer in the list, or a reset is pending, the scan starts
			// at 0. Fish before startIndex are not checked.
			startIndex = fishArray.IndexOf (info.hittingFishObj);		
			if (startIndex < 0 || _bResetTargetFish)
			{
				startIndex = 0;
			}
		}

		for (int i = startIndex; i < fishArray.Count; ++i)
		{			
            GameObject obj = fishArray[i];

            if (null == obj)
            {
                continue;
            }
            
            Fish_U3D info2 = obj.GetComponent<Fish_U3D>();
            if (!info2.IsOnScreen())
            {
				if (obj == info.hittingFishObj) {
					_bResetTargetFish = true;
				}
                continue;
            }

			if (_model._bStartLockShoot && _playerModel.UserId == userId && (obj != _model._lockFishTarget || null == _model._lockFishTarget)) 
			{
				continue;
			}

			if(info2.die)
            {
                continue;
            }

			AutoFishingTarget target = GetTargetFish (userId, info2.FetchFishData ().typeId);
			if (target == null)
                continue;

            // The cannon cost is fetched lazily, at most once per call unless it is 0, and only
            // after a fish has passed the earlier filters.
            if (costValue == 0)
            {
				costValue = _canonoCtrl.GetCanonCost (userId);
            }

			if (info2.FetchFishData ().typeId != 50 
				&& costValue >= info2.FetchFishData ().cost)
			{
				continue;
			}

			if (_bResetTargetFish && info.hittingFishObj != obj)
			{
				_bResetTargetFish = false;
			}

			if (move) 
			{	
				// Only a change of fish is sent to the server. Re-selecting the same fish sends
				// nothing.
				if (info.hittingFishObj != obj)
				{				
					if ( _canonoCtrl.IsRobotUser(userId))
					{					
						SendAutoHuntingMessage(info2.FetchFishData().serialId, userId);
					}
					else
					{
						SendAutoHuntingMessage(info2.FetchFishData().serialId, -1);
					}
					info.hittingFishObj = obj;
				}
			}
			else 
			{
				return obj;
			}

			return obj;
		}
        return null;
    }

	/// <summary>
	/// Finds the active fish whose serial equals the serial the server reported for this user. Only
	/// fish whose type is in the user's targets are checked, and there is no screen or death check.
	/// A serial of 0 means none and gives null.
	/// </summary>
	public GameObject GetTargetFishBySrvID(int userId)
	{
		AutoFishingInfo info = _model.GetAutoFishingInfo (userId);
		if (info.fishingMode != FishingMode.Auto) 
		{
			return null;
		}
		List<GameObject> fishArray = _activeFishModel.GetFishInstanceList();
		int startIndex = 0;
		for (int i = startIndex; i < fishArray.Count; ++i)
		{			
			GameObject obj = fishArray[i];

			if (null == obj)
			{
				continue;
			}

			Fish_U3D info2 = obj.GetComponent<Fish_U3D>();

			AutoFishingTarget target = GetTargetFish (userId, info2.FetchFishData ().typeId);
			if (target == null)
				continue;

			if (info.targetFishSearilID != 0 && info.targetFishSearilID == info2.FetchFishData().serialId)
			{
				return obj;
			}
		}
		return null;
	}

	public GameObject GetHittingFish(int userId)
	{
		AutoFishingInfo info = _model.GetAutoFishingInfo (userId);
		if (info.fishingMode != FishingMode.Auto) {
			return null;
		}

		return info.hittingFishObj;
	}

	public void FishDie(FishDieInfo info)
    {
		// Handles only the local player's kills while in Auto mode. Clearing hittingFishObj makes
		// the next GetNextFish scan start at index 0.
		if (!Running (info.userId) || info.userId != _playerModel.UserId) 
		{
			return;
		}
		AutoFishingTarget fishInfo = GetTargetFish (info.typeId);
		if (fishInfo == null) 
		{
			return;
		}
		AutoFishingInfo fishInfo2 = _model.GetAutoFishingInfo (info.userId);
		fishInfo2.hittingFishObj = null;
		_model.TargetDie (fishInfo);
    }

	public void FishHit(FishHitInfo fishiInfo)
	{
	}
		
	public bool Running()
	{
		return Running(_playerModel.UserId);
	}

	public bool Running( int userId)
	{
		AutoFishingInfo info = _model.GetAutoFishingInfo (userId);
		return FishingMode.Auto == info.fishingMode;
	}


	/// <summary>
	/// Records another user's current target serial. If "fishSerialId" is missing the serial is 0,
	/// which GetTargetFishBySrvID treats as no target.
	/// </summary>
	public void SetOtherAutoFishInfo(Hashtable tbl)
	{
		int userId = int.Parse (tbl["userId"].ToString ());
		uint targetFishSerialId = 0;

		if(tbl.ContainsKey("fishSerialId"))
			targetFishSerialId = uint.Parse (tbl["fishSerialId"].ToString ());

		AutoFishingInfo info2 = _model.GetAutoFishingInfo (userId);
		info2.targetFishSearilID = targetFishSerialId;
	}

	public void SetOtherInfo(Hashtable tbl)
	{
		int userId = int.Parse (tbl["userId"].ToString ());
		uint targetFishSerialId = 0;


		AutoFishingInfo info2 = _model.GetAutoFishingInfo (userId);
		// A table without "fishs" means the user has left auto mode. CompetitorCtrl.AddCompetitor
		// also calls this method, with the nested "autoHunting" table.
		if(!tbl.ContainsKey("fishs"))
		{
			info2.fishingMode = FishingMode.Normal;
			info2.targetFishList.Clear ();
			_model.FishingModeChange (userId);
			return;
		}

		if(tbl.ContainsKey("fishSerialId"))
			targetFishSerialId = uint.Parse (tbl["fishSerialId"].ToString ());
		
		ArrayList fishArray = tbl["fishs"] as ArrayList;
		List<int> fishId = new List<int>();
		for (int i = 0; i < fishArray.Count; ++i)
		{
			fishId.Add (int.Parse (fishArray [i].ToString ()));
		}
		_model.SetTargetFish(userId, fishId , true, targetFishSerialId);
		_model.FishingModeChange (userId);
	}

	public void DelUser(Competitor competitor)
	{
		_model.DelUser(competitor.userId);
	}

	/// <summary>
	/// SetTargetFish, GetNextFish, ResetLockFishHunting and StartAutoHuntingMode all read this
	/// flag.
	/// </summary>
	public void StartLockShootFish(bool bStartLockShoot)
	{
		_model._bStartLockShoot = bStartLockShoot;
	}

	/// <summary>
	/// Clears the local lock list and makes the next GetNextFish scan start at index 0.
	/// </summary>
	public void ResetLockFish()
	{
		_model.ResetLockFishList (_playerModel.UserId);
		_bResetTargetFish = true;
	}

	public uint GetFishSerialId(int userId)
	{
		AutoFishingInfo info2 = _model.GetAutoFishingInfo (userId);
		return info2.targetFishSearilID;
	}
}
