/*
 * Drives the multi-hunting room countdown label, finding it on each level load and refreshing it
 * every frame after init and on CMD_UPDATE_SCENE_INFO. SetTimer writes the label only when the
 * whole-second value changes. LevelQuit clears the competitor list through CompetitorCtrl. Two
 * helpers build NGUI color-tagged text for rank numbers and player names.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomRankView : ViewBase 
{
    private const int NUM_OF_RANK_ITEM = 4;
    private CompetitorCtrl _competitorCtrl;
    private RoomRankModel _model;
    private PlayerModel _playerModel;
    private UILabel _countDownTimeLab;
    /// <summary>
    /// Last second count written to the label; it starts at 0 and stops the label from being
    /// rewritten every frame.
    /// </summary>
    private int _seconds;
    private GameObject GamblPtel;
    
    private List<int> _currentUserList;
    public override void PostInit()
    {
        _competitorCtrl = GetControl<CompetitorCtrl>();
        _model = GetModel<RoomRankModel>();
        _playerModel = GetModel<PlayerModel>();
        this.SetSceneLevel(2);
        _seconds = 0;
        EventManager.RegisterEvent(Evt.USER_DETAIL_MONEY_UPDATE, this);
        EventManager.RegisterEvent(Evt.CMD_UPDATE_SCENE_INFO, this);
        EventManager.RegisterEvent(Evt.COMPETITOR_ENTER, this);
        EventManager.RegisterEvent(Evt.COMPETITOR_QUIT, this);
        EventManager.RegisterEvent(Evt.DATA_ACTIVITY_SCENE_INFO, this);
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_UPDATE_SCENE_INFO:
                SetSceneInfo();
                break;
            case Evt.DATA_ACTIVITY_SCENE_INFO:
                break;
        }
    }

    protected override void LevelInit()
    {
        _countDownTimeLab = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting/CountDownTime").GetComponent<UILabel>();

        if (_currentUserList != null)
        {
            _currentUserList.Clear();
        }
    }
    protected override void LevelQuit()
    {
        // Competitors are cleared only when the level being left is the game room.
        if (LevelInitDone)
        {
            _competitorCtrl.Clear();
        }
    }

    
    private void SetTimer()
    {
        if (_seconds == (int)_model.Timer)
        {
            return;
        }

        _seconds = (int)_model.Timer;
        if (_seconds != 0)
        {
            // Minutes and seconds, each padded to two digits: 125 seconds gives "02:05".
            _countDownTimeLab.text = string.Format("{0:D2}:{1:D2}", _seconds / 60, _seconds % 60);
        }
        else
        {
            // At zero the label shows the between-rounds text instead of "00:00".
            _countDownTimeLab.text = Word.READYFOR_NEXTTURN;
        }
    }

    private void SetSceneInfo()
    {
        SetTimer();
    }

    public override void Update()
    {
        if (!LevelInitDone)
        {
            return;
        }
        SetTimer();
    }

    /// <summary>
    /// Wraps the rank in NGUI color markup "[RRGGBB]text[-]"; ranks 1, 2 and 3 get their own colors
    /// and every other rank shares one.
    /// </summary>
    private string GetColorfulRankNo(int rank)
    {
        string colorString;
        switch (rank)
        {
            case 1:
                colorString = "F0FF00";
                break;
            case 2:
                colorString = "D6CDCD";
                break;
            case 3:
                colorString = "D24F09";
                break;
            default:
                colorString = "00DEFF";
                break;
        }

        return string.Format("[{0}]{1}[-]", colorString, rank);
    }

    private string GetColorfulRankName(Competitor user)
    {
        // The local player's name gets a different color from every other competitor's.
        string colorString = user.userId == _playerModel.UserId ? "ff9000" : "FFED74";
        return string.Format("[{0}]{1}[-]", colorString, user.name);
    }
}
