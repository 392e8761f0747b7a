/*
 * Drives the room ranking countdown and orders the room's players by earnings. SetSceneInfo sets
 * the timer from server time, and Update counts it down each frame unless PauseTimer has stopped
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RoomRankCtrl : ControlBase
{
    private TimerCtrl _timerCtrl;

    private bool _pauseTimer;

    private RoomRankModel _model;
    private CompetitorModel _competitorModel;

    public override void PostInit()
    {
        _timerCtrl = GetControl<TimerCtrl>() as TimerCtrl;

        _model = GetModel<RoomRankModel>() as RoomRankModel;

        _competitorModel = GetModel<CompetitorModel>() as CompetitorModel;
    }

    public void SetSceneInfo(Hashtable tbl)
    {
        long sceneId = long.Parse(tbl["sceneId"].ToString());
        _model.SceneId = sceneId;

        int st = int.Parse(tbl["startTime"].ToString());
        int et = int.Parse(tbl["endTime"].ToString());

        // Timer is the seconds left until endTime, and afterTimer the seconds since startTime:
        // start 100, end 400 and now 250 give 150 and 150.
        int currTime = _timerCtrl.GetTimeSeconds();

        _model.Timer = et - currTime;
        _model.afterTimer = currTime - st;
        _model.NoticeSceneInfo();
    }

    public override void Update()
    {
        if (_pauseTimer)
        {
            return;
        }

        float val = _model.Timer - Time.deltaTime;
        if (val < 0)
        {
            val = 0;
        }

        _model.Timer = val;
    }

    public void PauseTimer(bool pause)
    {
        _pauseTimer = pause;
    }
		

	//排序鱼缸里的玩家
	public List<Competitor> SortByEarn()
	{
		// Sorts the list from CompetitorModel in place: higher earn first, and equal earn by lower
		// seatId. Earn 50 at seat 2, 80 at seat 1 and 50 at seat 0 become seat 1, seat 0, seat 2.
		// A null, empty or single-entry list is returned unchanged.
		List<Competitor> comptitors = _competitorModel.GetAll();
		if (comptitors == null || comptitors.Count <= 1)
		{
			return comptitors;
		}

		comptitors.Sort(delegate(Competitor x, Competitor y) {

			if (x.earn > y.earn)
			{
				return -1;
			}
			else
				if (x.earn < y.earn)
			{
				return 1;
			}
			else
				if (x.seatId < y.seatId)
			{
				return -1;
			}
			else
				if (x.seatId > y.seatId)
			{
				return 1;
			}

			return 0;

		});

		return comptitors;
	}
}
