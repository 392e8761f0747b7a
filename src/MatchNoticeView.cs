/*
 * Shows tournament popups in the hall and login scenes: a preparation notice before a round, a
 * result notice after a match, and a ranking notice with bonuses. Each popup kind is driven by a
 * pair of events. A network event hands its Hashtable payload to the controllers, and a separate
 * display event later builds the popup from what the match-notice model then holds. Result and
 * ranking popups run as coroutines on the main object: they first bring the player to the hall
 * scene and wait for the tournament model to report a start before showing anything. The three
 * popups are created on demand under one shared UI parent, reused while they exist, and destroyed
 * when closed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using System.Collections;

public class MatchNoticeView : ViewBase
{
    /// <summary>
    /// The match-notice pair supplies PrepareInfo, ResultInfo and RankList. The tournament pair is
    /// used to request entry and to wait on its Start flag.
    /// </summary>
    private MatchNoticeCtrl _ctrl;
    private MatchNoticeModel _model;
    private TournamentCtrl _tournamentCtrl;
    private TournamentModel _tournamentModel;

    /// <summary>
    /// Parent for all three popups, found in LevelInit; each popup is placed under it at zero
    /// offset, unit scale and no rotation.
    /// </summary>
    private GameObject parentObj;
    /// <summary>
    /// Each popup stays null until first shown. After Destroy, Unity compares the field equal to
    /// null, so the next popup call instantiates it again.
    /// </summary>
    private GameObject prepareNotice;
    private GameObject resultNotice;
    private GameObject rankNotice;

    /// <summary>
    /// 定时赛-排名通知的排名数量
    /// </summary>
    private const int NUM_OF_RANK_ITEMS = 4;

    public MatchNoticeView()
    {
    }

    public override void PostInit()
    {
        // Every event handler below uses these four collaborators, so they depend on PostInit
        // having run.
        _ctrl = GetControl<MatchNoticeCtrl>();
        _model = GetModel<MatchNoticeModel>();
        _tournamentCtrl = GetControl<TournamentCtrl>();
        _tournamentModel = GetModel<TournamentModel>();

        List<int> levelList = new List<int>();
        levelList.Add((int)SceneLevel.HALL);    //大厅
        levelList.Add((int)SceneLevel.LOGIN);   //登陆
        SetSceneLevel(levelList);

        // Three network notifications deliver the payloads; three display events trigger the
        // popups.
        EventManager.RegisterEvent(Evt.NET_CMD_TOURNAMENT_ROOM_ENTER_NOTIFY, this);
        EventManager.RegisterEvent(Evt.NET_CMD_TOURNAMENT_MATCH_RESULT, this);
        EventManager.RegisterEvent(Evt.NET_CMD_TOURNAMENT_MATCH_RANK, this);
        EventManager.RegisterEvent(Evt.TOURNAMENT_MATCH_PREPARE_DISPLAY, this);
        EventManager.RegisterEvent(Evt.TOURNAMENT_MATCH_RESULT_DISPLAY, this);
        EventManager.RegisterEvent(Evt.TOURNAMENT_MATCH_RANK_DISPLAY, this);
    }

    protected override void LevelInit()
    {
        // The lookup repeats whenever the stored reference is null, which under Unity's comparison
        // includes a destroyed object.
        if (null == parentObj)
        {
            parentObj = GameObject.Find("UI Root/Panel-Compatible");    //Panel-Static\Panel-Compatible
        }
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            // Notifitication
            case Evt.NET_CMD_TOURNAMENT_ROOM_ENTER_NOTIFY:
                // The enter notification goes to both controllers: the tournament controller gets
                // MatchNotify, and the match-notice controller takes the preparation info that
                // PopUpPrepareNotice later reads from the model.
                _tournamentCtrl.MatchNotify(param as Hashtable);
                _ctrl.GetPrepareInfo(param as Hashtable);
                break;
            case Evt.TOURNAMENT_MATCH_PREPARE_DISPLAY:
                PopUpPrepareNotice();
                break;
            // Result
            case Evt.NET_CMD_TOURNAMENT_MATCH_RESULT:
                _ctrl.GetResultInfo(param as Hashtable);
                break;
            case Evt.TOURNAMENT_MATCH_RESULT_DISPLAY:
                // Run as a coroutine on the main object so the popup can wait across frames and
                // scene loads.
                Utils.GetMain().StartCoroutine(MatchResult(param as Hashtable));
                break;
            // Rank & Bonus
            case Evt.NET_CMD_TOURNAMENT_MATCH_RANK:
                _ctrl.GetBonusInfo(param as Hashtable);
                break;
            case Evt.TOURNAMENT_MATCH_RANK_DISPLAY:
                Utils.GetMain().StartCoroutine(MatchRank(param as Hashtable));
                break;
        }
    }

    /// <summary>
    /// 赛事结果通知
    /// 需要等大厅场景加载完成，否则会工作错误（比如等界面窗口关闭以及公告界面弹出)
    /// </summary>
    public IEnumerator MatchResult(Hashtable inTbl)
    {
        // Loading Hall
        if (SceneManager.GetActiveScene().buildIndex != 1)
        {
            // Build index 1 is treated as the hall scene. If another scene is active, an
            // enter-hall packet with argument 0 is sent, and the loop below polls every half
            // second until the switch completes.
            Hashtable tbl = Packing.EnterHall(0);
            Utils.GetNetwork().SendPacket(tbl);
        }
        while (SceneManager.GetActiveScene().buildIndex != 1)
        {
            yield return new WaitForSeconds(0.5f);
        }

        // Once in the hall, WannaEnter is called and the coroutine polls every 0.5 s until the
        // tournament model's Start flag is true. If the flag never turns true, the popup is never
        // shown.
        _tournamentCtrl.WannaEnter();
        while (!_tournamentModel.Start)
        {
            yield return new WaitForSeconds(0.5f);
        }

        PopUpResultNotice();
    }

    /// <summary>
    /// 排名奖金通知
    /// 需要等大厅场景加载完成，否则会工作错误（比如等界面窗口关闭以及公告界面弹出)
    /// </summary>
    public IEnumerator MatchRank(Hashtable inTbl)
    {
        // Loading Hall
        if (SceneManager.GetActiveScene().buildIndex != 1)
        {
            // Same hall-then-Start wait as MatchResult, ending in the ranking popup instead.
            Hashtable tbl = Packing.EnterHall(0);
            Utils.GetNetwork().SendPacket(tbl);
        }
        while (SceneManager.GetActiveScene().buildIndex != 1)
        {
            yield return new WaitForSeconds(0.5f);
        }

        _tournamentCtrl.WannaEnter();
        while (!_tournamentModel.Start)
        {
            yield return new WaitForSeconds(0.5f);
        }

        PopUpRankNotice();
    }

    /// <summary>
    /// Pop up prepare notice
    /// </summary>
    public void PopUpPrepareNotice()
    {
        // An open result popup is destroyed before the preparation popup is shown.
        if (resultNotice != null)
        {
            ConfirmOnClick(resultNotice);
        }

        if (null == prepareNotice)
        {
            // Created and wired only on first use. While the popup exists, later calls skip this
            // block and only refresh the two labels below, so its button handlers are attached
            // once.
            prepareNotice = GameObject.Instantiate(Resources.Load("Prefabs/UI/Hall/Notice_Match_Prepare")) as GameObject;
            prepareNotice.transform.parent = parentObj.transform;
            prepareNotice.transform.localPosition = Vector3.zero;
            prepareNotice.transform.localScale = Vector3.one;
            prepareNotice.transform.localRotation = Quaternion.identity;

            UIButton button = prepareNotice.transform.FindChild("UIButton_Prepare").GetComponent<UIButton>();
            // The prepare button closes the popup and asks the controller to enter the match room;
            // cancel only closes it.
            EventDelegate.Add(button.onClick, MatchRoomEnter);

            UIButton button2 = prepareNotice.transform.FindChild("UIButton_Cancel").GetComponent<UIButton>();
            EventDelegate.Add(button2.onClick, delegate
            {
                ConfirmOnClick(prepareNotice);
            });
        }

        UILabel text = prepareNotice.transform.FindChild("UILabel_Text").GetComponent<UILabel>();
        UILabel script = prepareNotice.transform.FindChild("UILabel_Script").GetComponent<UILabel>();

        // Fills the start time, converted by Utils.Stamp2Time and formatted as HH:mm, and the
        // round number. For example, round 2 starting at 20:30 supplies "20:30" and "2".
        text.text = string.Format(Word.TOURNAMENT_NOTICE_PREPARE,
                    Utils.Stamp2Time(_model.PrepareInfo.ST).ToString("HH:mm"),
                    _model.PrepareInfo.round.ToString());

        // mType 1 selects the scheduled-match caption and any other value the starts-when-full
        // caption; both end with the round number.
        script.text = (_model.PrepareInfo.mType == 1 ? "定时赛第" : "人满即开赛第") + _model.PrepareInfo.round.ToString() + "轮";
    }

    private void MatchRoomEnter()
    {
        // The popup is destroyed before the room-enter request is made.
        ConfirmOnClick(prepareNotice);
        _ctrl.MatchRoomEnter();
    }

    /// <summary>
    /// Pop up match result notice
    /// </summary>
    public void PopUpResultNotice()
    {
        // An open preparation popup is destroyed before the result popup is shown.
        if (prepareNotice != null)
        {
            ConfirmOnClick(prepareNotice);
        }

        if (null == resultNotice)
        {
            resultNotice = GameObject.Instantiate(Resources.Load("Prefabs/UI/Hall/Notice_Match_Result")) as GameObject;
            resultNotice.transform.parent = parentObj.transform;
            resultNotice.transform.localPosition = Vector3.zero;
            resultNotice.transform.localScale = Vector3.one;
            resultNotice.transform.localRotation = Quaternion.identity;
        }

        UILabel text = resultNotice.transform.FindChild("UILabel_Text").GetComponent<UILabel>();

        // Positions 0 and 1 count as passing and are shown one-based, so pos 1 fills the bonus and
        // "2". Positions 2 and 3 use the failure text with the bonus only, and any other value
        // leaves the label's earlier text.
        if (_model.ResultInfo.pos == 0 || _model.ResultInfo.pos == 1)
        {
            text.text = string.Format(Word.TOURNAMENT_NOTICE_RESULT_PASS,
                   _model.ResultInfo.bonus, _model.ResultInfo.pos + 1);
        }
        else if (_model.ResultInfo.pos == 2 || _model.ResultInfo.pos == 3)
        {
            text.text = string.Format(Word.TOURNAMENT_NOTICE_RESULT_FAIL,
                   _model.ResultInfo.bonus);
        }

        UIButton button = resultNotice.transform.FindChild("UIButton_Confirm").GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, delegate
        {
            ConfirmOnClick(resultNotice);
        });
    }

    /// <summary>
    /// Popups are closed by destroying them rather than hiding them, so each reopening instantiates
    /// the prefab again.
    /// </summary>
    private void ConfirmOnClick(GameObject notice)
    {
        GameObject.Destroy(notice);
    }

    /// <summary>
    /// Pop up match rank notice
    /// </summary>
    public void PopUpRankNotice()
    {
        // The ranking popup replaces both of the other kinds.
        if (prepareNotice != null)
        {
            ConfirmOnClick(prepareNotice);
        }

        if (resultNotice != null)
        {
            ConfirmOnClick(resultNotice);
        }

        if (null == rankNotice)
        {
            rankNotice = GameObject.Instantiate(Resources.Load("Prefabs/UI/Hall/Notice_Match_Rank")) as GameObject;
            rankNotice.transform.parent = parentObj.transform;
            rankNotice.transform.localPosition = Vector3.zero;
            rankNotice.transform.localScale = Vector3.one;
            rankNotice.transform.localRotation = Quaternion.identity;
        }

        // Covers at most four slots and runs no pass when RankList is null or empty; the null and
        // empty checks are repeated on every pass.
        for (int i = 0; _model.RankList != null && _model.RankList.Count > 0 && i < NUM_OF_RANK_ITEMS; i++)
        {
            if (i < _model.RankList.Count)
            {
                // Filled slots are addressed by the entry's rank field, not its list index. An
                // entry with rank 3 writes into Items/Item3 wherever it sits in the list; its
                // score gets the 分 suffix and its bonus a $ prefix.
                int rank = _model.RankList[i].rank;

                UILabel playerName = rankNotice.transform.FindChild("Items/Item" + rank.ToString()
                    + "/UILabel_Name").GetComponent<UILabel>();
                playerName.text = _model.RankList[i].name;

                rankNotice.transform.FindChild("Items/Item" + rank.ToString()
                    + "/UILabel_Score").GetComponent<UILabel>().text = _model.RankList[i].score.ToString() + "分";

                UILabel bouns = rankNotice.transform.FindChild("Items/Item" + rank.ToString()
                    + "/UILabel_Bonus").GetComponent<UILabel>();
                bouns.text = "$" + _model.RankList[i].bonus.ToString();
            }
            else
            {
                // Slots past the end of the list are addressed by the index i, and their three
                // labels are set to null. With two entries, for example, Items/Item2 and
                // Items/Item3 are cleared.
                rankNotice.transform.FindChild("Items/Item" + i.ToString()
                    + "/UILabel_Name").GetComponent<UILabel>().text = null;

                rankNotice.transform.FindChild("Items/Item" + i.ToString()
                    + "/UILabel_Score").GetComponent<UILabel>().text = null;

                rankNotice.transform.FindChild("Items/Item" + i.ToString()
                    + "/UILabel_Bonus").GetComponent<UILabel>().text = null;
            }

        }

        UIButton button = rankNotice.transform.FindChild("UIButton_Confirm").GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, delegate
        {
            ConfirmOnClick(rankNotice);
        });
    }
}
