/*
 * Drives the tournament hall screen. It builds its UI from a prefab, listens for tournament and
 * network events, and redraws two match lists, the player's own match panel and a rank list from
 * TournamentModel. Network replies go to TournamentCtrl, and model update events are answered by
 * reading TournamentModel again. A three-state field records which list is expanded.
 * Collapse-button clicks move between these states and animate the two panels with coroutines
 * started on the main object, while sign-up clicks from either panel become TournamentCtrl calls.
 */
using System;
using System.Collections;
using UnityEngine;

public class TournamentView : ViewBase
{
    /// <summary>
    /// Records which match list is expanded: Default shows both lists shortened, while ShowContext1
    /// and ShowContext2 give one list the full row count.
    /// </summary>
    private enum MatchInfoDisplayState
    {
        Default,
        ShowContext1,
        ShowContext2
    }

    /// <summary>
    /// In Default the first list shows 5 rows and the second 2, which together equal the 7 rows a
    /// single expanded list shows.
    /// </summary>
    private const int _match1DefaultNum = 5;
    private const int _match2DefaultNum = 2;
    private const int _matchMaxNum = 7;

    private TournamentCtrl _ctrl;
    private TimerCtrl _timerCtrl;
    private TournamentModel _model;

    private GameObject _rootObj;
    private MatchInfo _matchInfo1;
    private MatchInfo _matchInfo2;
    private MatchSelfInfo _matchSelfInfo;
    private MatchRank _matchRank;

    private UIButton btnBack2Hall;
    private GameObject _announce;
    private UIButton up;
    private UIButton down;
    private UILabel text;

    /// <summary>
    /// Set to Default in PostInit and changed afterwards only by MatchShowBtn.
    /// </summary>
    private MatchInfoDisplayState _matchDisplayState;

    public override void PostInit()
    {
        // Controls and the model are fetched before any event is registered, because
        // SafeProcessEvent and the update methods read them.
        _ctrl = GetControl<TournamentCtrl>();
        _timerCtrl = GetControl<TimerCtrl>();
        _model = GetModel<TournamentModel>();

        _matchDisplayState = MatchInfoDisplayState.Default;

        SetSceneLevel(1);

        //注册事件
        EventManager.RegisterEvent(Evt.TOURNAMENT_DISPLAY, this);
        //网络事件回调
        EventManager.RegisterEvent(Evt.NET_CMD_TOURNAMENT_ENTER_HALL_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_TOURNAMENT_QUERY_BACK, this);
        EventManager.RegisterEvent(Evt.TOURNAMENT_UPDATE_MATCH, this);
        EventManager.RegisterEvent(Evt.NET_CMD_TOURNAMENT_REG_BACK, this);
        EventManager.RegisterEvent(Evt.TOURNAMENT_HISTORY_UPDATE, this);
        EventManager.RegisterEvent(Evt.TOURNAMENT_RANK_UPDATE, this);
    }

    protected override void LevelInit()
    {
        // The prefab is deactivated before cloning, so the clone is created inactive and stays
        // hidden until Display finds the tournament started.
        GameObject rootObj = Resources.Load<GameObject>("Prefabs/UI/Hall/3-Tournament");
        rootObj.SetActive(false);

        _rootObj = GameObject.Instantiate(rootObj) as GameObject;
        GameObject viewLevelRoot = GameObject.Find("UI Root/Panel-UI/Window-Hall/ViewLevel2");
        // After reparenting under ViewLevel2, position, scale and rotation are reset so the clone
        // sits at the parent's origin at unit size.
        _rootObj.transform.parent = viewLevelRoot.transform;
        _rootObj.transform.localPosition = Vector3.zero;
        _rootObj.transform.localScale = Vector3.one;
        _rootObj.transform.localRotation = Quaternion.identity;
        _rootObj.SetActive(false);

        _matchInfo1 = _rootObj.transform.FindChild("Context1").GetComponent<MatchInfo>();
        _matchInfo2 = _rootObj.transform.FindChild("Context2").GetComponent<MatchInfo>();
        _matchSelfInfo = _rootObj.transform.FindChild("SelfMatchInfo").GetComponent<MatchSelfInfo>();
        _matchRank = _rootObj.transform.FindChild("Rank").GetComponent<MatchRank>();

        // Both panels share MatchShowBtn and MatchSignUpBtn, and those callbacks tell the panels
        // apart by the GameObject name Context1.
        _matchInfo1.Init(11, MatchShowBtn, MatchSignUpBtn, 1);
        _matchInfo2.Init(11, MatchShowBtn, MatchSignUpBtn, 2);
        _matchSelfInfo.Init(SelfMatchSignUp);

        // Only the first call finds the back button and attaches its click handler, which sends an
        // enter-hall packet of direct-entry type.
        if (btnBack2Hall == null)
        {
            btnBack2Hall = _rootObj.transform.FindChild("Button - BackToHall").GetComponent<UIButton>();
            EventDelegate.Add(btnBack2Hall.onClick, () => {
                Hashtable ht = Packing.EnterHall(HALL_ENTER_TYPE.ENTER_HALL_DIRECT);
                Utils.GetNetwork().SendPacket(ht);
            });
        }

        _announce = _rootObj.transform.FindChild("Announcement").gameObject;
    }

    protected override void LevelQuit()
    {
        _ctrl.Stop();
    }

    protected override void SafeProcessEvent(Evt evt, System.Object param)
    {
        // Every event is dropped while the player's scene is the loading scene.
        if (ModelMgr.GetModel<PlayerModel>().SceneId == PlayerScene.SCENE_LOADING)
        {
            return;
        }

        switch (evt)
        {
            case Evt.TOURNAMENT_DISPLAY:
                Display();
                break;
            case Evt.NET_CMD_TOURNAMENT_ENTER_HALL_BACK:
                _ctrl.Enter(param as Hashtable);
                break;
            case Evt.NET_CMD_TOURNAMENT_QUERY_BACK:
                // One query reply carries both match and rank data, so the same Hashtable is
                // handed to both parsers.
                _ctrl.GetMatchInfo(param as Hashtable);
                _ctrl.GetRankInfo(param as Hashtable);
                break;
            case Evt.TOURNAMENT_UPDATE_MATCH:
                UpdateMatchInfo();
                break;
            case Evt.NET_CMD_TOURNAMENT_REG_BACK:
                _ctrl.SignUpBack(param as Hashtable);
                break;
            case Evt.TOURNAMENT_HISTORY_UPDATE:
                _matchSelfInfo.SetHistory(_model.historyList);
                break;
            case Evt.TOURNAMENT_RANK_UPDATE:
                _matchRank.SetRank(_model.rankList);
                break;
        }
    }

    private void Display()
    {
        // The root is shown only while the model reports the tournament started, and hidden
        // otherwise.
        _rootObj.SetActive(_model.Start);

        if (_model.Start)
        {
            UpdateMatchInfo();
        }
    }

    private void UpdateMatchInfo()
    {
        if (_model.Start == false)
        {
            return;
        }

        // Lists are refilled here without animation. In Default both get their short counts, while
        // an expanded state refreshes only the visible list.
        switch (_matchDisplayState)
        {
            case MatchInfoDisplayState.Default:
                _matchInfo1.ShowItems(_model.match1List, _match1DefaultNum);
                _matchInfo2.ShowItems(_model.match2List, _match2DefaultNum);
                break;
            case MatchInfoDisplayState.ShowContext1:
                _matchInfo1.ShowItems(_model.match1List, _matchMaxNum);
                break;
            case MatchInfoDisplayState.ShowContext2:
                _matchInfo2.ShowItems(_model.match2List, _matchMaxNum);
                break;
        }

        UpdateSelfMatchInfo();
    }

    private void UpdateSelfMatchInfo()
    {
        // Chooses the match for the self panel: an in-game entry in match2List wins, then an
        // in-game entry in match1List, else the first match1List entry whose start time is later
        // than the timer's current seconds.
        foreach (TournamentInfo info in _model.match2List)
        {
            if (info.inGame)
            {
                _matchSelfInfo.SetSelfMatch(info);
                return;
            }
        }
        TournamentInfo dTmp = null;
        foreach (TournamentInfo info in _model.match1List)
        {
            if (info.inGame)
            {
                _matchSelfInfo.SetSelfMatch(info);
                return;
            }
            if (dTmp == null && info.startTime > _timerCtrl.GetTimeSeconds())
            {
                dTmp = info;
            }
        }
        // When no entry qualifies, null is passed on.
        _matchSelfInfo.SetSelfMatch(dTmp);
    }

    private void MatchShowBtn(GameObject gameObj)
    {
        // A click is ignored when the collapse button's CoolDown reports Skip, leaving the state
        // and the panels as they are.
        if (gameObj.transform.FindChild("UIButton-Collaps").GetComponent<CoolDown>().Skip())
        {
            return;
        }

        switch(_matchDisplayState)
        {
            // In Default, a click on Context1 gives ShowContext2 and a click on Context2 gives
            // ShowContext1. In an expanded state, clicking the expanded panel swaps to the other
            // list, and clicking the other panel returns to Default.
            case MatchInfoDisplayState.Default:
                if (gameObj.name == "Context1")
                {
                    _matchDisplayState = MatchInfoDisplayState.ShowContext2;
                }
                else
                {
                    _matchDisplayState = MatchInfoDisplayState.ShowContext1;
                }
                break;
            case MatchInfoDisplayState.ShowContext1:
                if (gameObj.name == "Context1")
                {
                    _matchDisplayState = MatchInfoDisplayState.ShowContext2;
                }
                else
                {
                    _matchDisplayState = MatchInfoDisplayState.Default;
                }
                break;
            case MatchInfoDisplayState.ShowContext2:
                if (gameObj.name == "Context2")
                {
                    _matchDisplayState = MatchInfoDisplayState.ShowContext1;
                }
                else
                {
                    _matchDisplayState = MatchInfoDisplayState.Default;
                }
                break;
        }

        UpdateMatchShow();
    }

    private void UpdateMatchShow()
    {
        switch(_matchDisplayState)
        {
            case MatchInfoDisplayState.ShowContext1:
                _matchInfo1.ShowItems(_model.match1List, _matchMaxNum);
                // Context2 slides to just below a fully expanded Context1, so its target y is the
                // default y minus the height of 7 rows.
                Vector3 v0 = _matchInfo1.GetDefaultPos();
                Utils.GetMain().StartCoroutine(_matchInfo1.Show(0.5f, v0));
                v0.y -= _matchInfo1.GetHeight(_matchMaxNum);
                Utils.GetMain().StartCoroutine(_matchInfo2.Hide(0.5f, v0));
                break;
            case MatchInfoDisplayState.ShowContext2:
                Vector3 v1 = _matchInfo1.GetDefaultPos();
                Utils.GetMain().StartCoroutine(_matchInfo1.Hide(0.5f, v1));
                _matchInfo2.ShowItems(_model.match2List, _matchMaxNum);
                // With Context1 hidden, Context2 moves up to the default y minus Context1's height
                // at zero rows.
                v1.y -= _matchInfo1.GetHeight(0);
                Utils.GetMain().StartCoroutine(_matchInfo2.Show(0.5f, v1));
                break;
            case MatchInfoDisplayState.Default:
                _matchInfo1.ShowItems(_model.match1List, _match1DefaultNum);
                Vector3 v3 = _matchInfo1.GetDefaultPos();
                Utils.GetMain().StartCoroutine(_matchInfo1.Show(0.5f, v3));
                _matchInfo2.ShowItems(_model.match2List, _match2DefaultNum);
                // Context2 is placed below Context1's five default rows.
                v3.y -= _matchInfo1.GetHeight(_match1DefaultNum);
                Utils.GetMain().StartCoroutine(_matchInfo2.Show(0.5f, v3));
                break;
        }
    }

    private void MatchSignUpBtn(string objName, int index)
    {
        // Any name other than Context1 counts as type 2.
        int type = "Context1" == objName ? 1 : 2;
        _ctrl.SignUp(type, index);
    }

    private void SelfMatchSignUp(TournamentInfo info, int type)
    {
        if (type == 1)  // 进入比赛
        {
            _ctrl.MatchRoomEnter(info.serverId);
        }
        else    // 报名
        {
            _ctrl.SignUp(info);
        }
    }

    public void UpOnClick()
    {
        UIScrollBar by = _announce.transform.FindChild("Scroll Bar").GetComponent<UIScrollBar>();
        // The scrollbar steps by 0.1 only when its value is above 0.1, so it stays above zero:
        // 0.15 becomes 0.05, and 0.05 stays.
        if (by.value > 0.1f)
        {
            by.value -= 0.1f;
        }
    }

    public void DownOnClick()
    {
        UIScrollBar by = _announce.transform.FindChild("Scroll Bar").GetComponent<UIScrollBar>();
        // Mirrors UpOnClick: 0.85 becomes 0.95, and 0.95 stays, which keeps the value under 1.
        if (by.value < 0.9f)
        {
            by.value += 0.1f;
        }
    }
}
