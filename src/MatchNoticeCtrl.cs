/*
 * Turns tournament notice tables from the server into MatchNoticeModel fields, then posts the
 * prepare or result display event. GetBonusInfo builds the rank list, GetPrepareInfo fills the
 * round data and the countdown, and GetResultInfo fills the player's final position and bonus.
 * MatchRoomEnter enters the match directly, except from the room scene, where it first clears fish
 * and returns to the hall scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MatchNoticeCtrl : ControlBase
{
    private TournamentCtrl _tournamentCtrl;
    private MatchNoticeModel _model;
    private PlayerModel _playerModel;
    private TournamentModel _tournamentModel;

    public MatchNoticeCtrl()
    { }

    public override void PostInit()
    {
        _tournamentCtrl = GetControl<TournamentCtrl>();
        _model = GetModel<MatchNoticeModel>();
        _playerModel = GetModel<PlayerModel>();
        _tournamentModel = GetModel<TournamentModel>();
    }

    /// <summary>
    /// Replaces the rank list only when "bonus" is present; a field missing from an entry becomes
    /// -1, or an empty name.
    /// </summary>
    public void GetBonusInfo(Hashtable tbl)
    {
        if (tbl.ContainsKey("bonus"))
        {
            List<MatchRankInfo> rankList = new List<MatchRankInfo>();
            ArrayList arrayList = tbl["bonus"] as ArrayList;
            foreach (Hashtable node in arrayList)
            {
                string name = string.Empty;
                int rank = -1;
                int score = -1;
                int bonus = -1;
                if (node.ContainsKey("Pos"))
                {
                    rank = int.Parse(node["Pos"].ToString());
                }
                if (node.ContainsKey("Bonus"))
                {
                    bonus = int.Parse(node["Bonus"].ToString());
                }
                if (node.ContainsKey("Score"))
                {
                    score = int.Parse(node["Score"].ToString());
                }
                if (node.ContainsKey("Name"))
                {
                    name = node["Name"].ToString();
                }
                rankList.Add(new MatchRankInfo(name, rank, score, bonus));
            }
            _model.RankList = rankList;
        }
    }

    public void GetPrepareInfo(Hashtable tbl)
    {
        if (tbl.Contains("round"))
        {
            _model.PrepareInfo.round = int.Parse(tbl["round"].ToString());
        }

        if (tbl.Contains("mtype"))
        {
            _model.PrepareInfo.mType = int.Parse(tbl["mtype"].ToString());
        }

        if (tbl.Contains("ST"))
        {
            _model.PrepareInfo.ST = int.Parse(tbl["ST"].ToString());
            // The countdown is ST minus the current time from TimerCtrl, e.g. ST 1000 at time 940
            // gives 60.
            _model.PrepareInfo.count = _model.PrepareInfo.ST - GetControl<TimerCtrl>().GetTimeSeconds();
        }
        EventManager.PostEvent(Evt.TOURNAMENT_MATCH_PREPARE_DISPLAY, null);
    }

    public void GetResultInfo(Hashtable tbl)
    {
        // The bonus is read only together with a position.
        if (tbl.ContainsKey("pos"))
        {
            _model.ResultInfo.pos = int.Parse(tbl["pos"].ToString());
            if (tbl.ContainsKey("bonus"))
            {
                _model.ResultInfo.bonus = int.Parse(tbl["bonus"].ToString());
            }
        }
        EventManager.PostEvent(Evt.TOURNAMENT_MATCH_RESULT_DISPLAY, null);
    }

    public void MatchRoomEnter()
    {
        if (_playerModel.SceneId == PlayerScene.SCENE_ROOM)
        {            
            Utils.GetMain().StartCoroutine(Room2MatchRoom());
        }
        else
        {
            _tournamentCtrl.MatchRoomEnter(_tournamentModel.MatchId);
        }
    }

    private IEnumerator Room2MatchRoom()
    {
        // Fish are cleared before the scene switch.
        GetControl<ActiveFishCtrl>().ClearAllFishs();
        // LoadScene completes on a later frame, so the half-second wait lets build index 1 load
        // before the match request is sent.
        SceneManager.LoadScene(1);
        _playerModel.SceneId = PlayerScene.SCENE_HALL;
        yield return new WaitForSeconds(0.5f);
        _tournamentCtrl.MatchRoomEnter(_tournamentModel.MatchId);
    }
}
