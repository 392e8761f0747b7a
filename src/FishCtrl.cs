/*
 * Turns server fish-spawn tables into Fish objects stored in FishModel, and later takes out the
 * ones whose spawn time has come. AddFish reads each entry's fields and 3D curve points, and
 * GetActiveFishs uses TimerCtrl's current time to decide which fish are due.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FishCtrl : ControlBase
{
	private TimerCtrl _timeCtrl = null;
	private FishModel _model = null;
	private PlayerModel _playerModel;
	private float _lastTimeBombFishShow = 0;

	public override void PostInit ()
	{
		_timeCtrl = this.GetControl<TimerCtrl>();
		_model = this.GetModel<FishModel>();
		_playerModel = ModelMgr.GetModel<PlayerModel>();
		_lastTimeBombFishShow = 0;
	}


	public void AddFish(Hashtable tbl,bool exchange)
	{
		ArrayList fishs = tbl["fishs"] as ArrayList;

		if (fishs == null || fishs.Count == 0)
		{
			return;
		}

		bool isFormationFish = false;

		if (tbl.Contains("fishMatrix"))
		{
			// A fishMatrix of 1 marks every fish in this batch as part of a formation.
			isFormationFish = uint.Parse(tbl["fishMatrix"].ToString()) == 1;
		}

		foreach (Hashtable t in fishs)
		{
			Fish fish = new Fish();

			//隐藏的鱼不处理
			if (t.ContainsKey("HIDE") && int.Parse(t["HIDE"].ToString()) == 1)
			{
				continue;
			}

			double createTime = double.Parse(t["ST"].ToString());
			// ST may arrive as a fraction, and the cast to long drops the fractional part.
			long createStamp = (long) createTime;

			fish.spawnTime =createStamp; 
			fish.typeId = int.Parse(t["TID"].ToString());
			fish.serialId =  uint.Parse( t["SID"].ToString());
			fish.timeToLive = int.Parse(t["TTL"].ToString());
			// The cost comes from the model's definition for the type id, not from the server
			// entry.
			fish.cost = _model.FetchFish(fish.typeId).cost;
			fish.health = uint.Parse(t["LF"].ToString());
			fish.curve = new List<Vector3>();
			fish.IsFormationFish = isFormationFish;

			if (t.Contains("UID"))
			{
				uint uid = uint.Parse(t["UID"].ToString());
				if (uid == _playerModel.UserId)
				{
					fish.bMyFish = true;
				}
			}

			if (t.Contains("BL") && int.Parse(t["BL"].ToString()) == 1)
			{
				fish.isLightFish = true;
			}

			ArrayList ary;
			// Fish without a CV3D curve, or with one that is not a list, are never added.
			if (t.ContainsKey("CV3D")) {
				ary = t["CV3D"] as ArrayList; 
			}else{
				continue;
			}
			if (ary == null) continue;

			for (int i = 0; i < ary.Count; i++)
			{
				ArrayList point = (ArrayList)ary[i];

				// Each point must be a list of at least three whole numbers, because int.Parse
				// throws on values like "1.5".
				int x = int.Parse (point[0].ToString ());
				int y = int.Parse (point[1].ToString ());
				int z = int.Parse(point[2].ToString ());
				fish.curve.Add(new Vector3(x, y, z));
			}

			fish.removeMe = false;
			
			_model.AddFish(fish);

		}
	}

	public List<Fish> GetActiveFishs()
	{
		List<Fish> result = new List<Fish>();

		List<Fish> allFishs = _model.FetchFishList();

		long curTime = _timeCtrl.GetCurrentTime();

		// The i--, i++ pair leaves i unchanged. After each removal the next fish moves into that
		// index, so every pass looks at the first fish left in the list.
		for (int i = 0; i < allFishs.Count; i--, i++)
		{
			// The loop stops at the first fish whose spawn time is still in the future. Only fish
			// before it in the list's order are taken out.
			if (allFishs[i].spawnTime > curTime)
			{
				break;
			}

			result.Add(allFishs[i]);
			allFishs.Remove(allFishs[i]);
		}
		return result;

	}
}
