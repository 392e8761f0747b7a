/*
 * Keeps the hall's rank lists in RankModel current. While the player is in the hall scene, Update
 * refreshes both rank sources every 60 seconds, and loading the hall scene refreshes them at once.
 * GetRank sends a packet over the game network, and its NET_CMD_HALL_RANK_GET_BACK reply rebuilds
 * the daily, weekly and monthly lists. GetRichRank sends an HTTP query through a coroutine on the
 * main object, and SetRetData rebuilds the rich list. After each rebuild an event carrying a
 * RankType tells listeners which list changed; award bills arrive by event and are reported the
 * same way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankCtrl : ControlBase, EventManager.EventProcessInterface
{
    private Network _network = null;

    private RankModel _rankModel = null;

    /// <summary>
    /// Refresh period in seconds, compared with the Time.deltaTime sum kept in _rankTimer.
    /// </summary>
    private const int _rankTimeout = 60;

    /// <summary>
    /// Seconds since the last refresh. It is reset to 0 after each refresh, or set to the full
    /// period by StartUpdateData so that a refresh comes almost at once.
    /// </summary>
    private float _rankTimer = 0f;

    private PlayerModel _playModel = null;

    /// <summary>
    /// Gate for the periodic refresh. It is turned off when a non-hall scene loads or when
    /// StartUpdateData(false) is called.
    /// </summary>
    private bool _running = true;

    public RankCtrl()
    {
    }

    public override void PostInit()
    {
        // The network and models must be fetched here before any event or Update runs, since the
        // handlers and Update use them without null checks.
        _network = Utils.GetNetwork();
        _rankModel = GetModel<RankModel>();
        _playModel = GetModel<PlayerModel>();
        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);

        EventManager.RegisterEvent(Evt.NET_CMD_HALL_RANK_GET_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_UPDATE_AWARD_INFO, this);
    }

    public override void Update()
    {
        // Accumulates even while refresh is off or the player is outside the hall; each resume
        // path sets it explicitly.
        _rankTimer += Time.deltaTime;

        // All three conditions must hold. For example, with 0.02 s frames the count passes 60 on
        // roughly the 3001st hall frame after a reset.
        if (_running && _playModel.SceneId == PlayerScene.SCENE_HALL && _rankTimer > _rankTimeout)
        {
            GetRank();
            GetRichRank();

            _rankTimer = 0;
        }
    }

    public void StartUpdateData(bool isStart=true)
    {
        if (isStart)
        {
            _running = true;
            // The check is strictly greater than 60, so a timer set to exactly 60 fires on the
            // next Update that adds any deltaTime.
            _rankTimer = _rankTimeout;
        }
        else
        {
            _running = false;
        }
    }

    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_LEVEL_LOADED:
                // The parameter is unboxed as an int scene id. The hall gets an immediate refresh
                // and restarts the 60 s count; any other scene stops the periodic refresh.
                if ((int)param == (int)PlayerScene.SCENE_HALL)
                {
                    _rankTimer = 0;
                    _running = true;

                    GetRank();
                    GetRichRank();
                }
                else
                {
                    _running = false;
                }

                break;
            case Evt.NET_CMD_HALL_RANK_GET_BACK:
                {
                    // The reply is expected to hold top10Info, an array of rows that each carry a
                    // dataType and a data array of entries.
                    Hashtable hall_rank = (Hashtable)param;
                    if (hall_rank.Contains("top10Info"))
                    {
                        ArrayList data = hall_rank["top10Info"] as ArrayList;
                        if (data != null)
                        {
                            // All three lists are emptied before the refill, so a reply that holds
                            // only some types leaves the other lists empty.
                            _rankModel.RankDaily.Clear();
                            _rankModel.RankWeekly.Clear();
                            _rankModel.RankMonthly.Clear();

                            foreach (Hashtable row in data)
                            {
                                if (row == null)
                                {
                                    // A null row ends processing of the remaining rows. Lists
                                    // filled so far are kept, and the two events below are still
                                    // posted.
                                    break;
                                }                              

                                string type = row["dataType"].ToString();
                                ArrayList detail = row["data"] as ArrayList;
                                if (detail != null)
                                {
                                    foreach (Hashtable da in detail)
                                    {
                                        // Each entry needs Sum and UserName; a missing key or a
                                        // non-numeric Sum throws out of ProcessEvent. Url is
                                        // optional and defaults to empty.
                                        float score = float.Parse(da["Sum"].ToString());
                                        string name = da["UserName"].ToString();
                                        string url = string.Empty;
                                        if (da.ContainsKey("Url"))
                                        {
                                            url = da["Url"].ToString();
                                        }

                                        // Rows with a dataType other than day, week or month are
                                        // read but discarded.
                                        switch (type)
                                        {
                                            case "day":
                                                _rankModel.RankDaily.Add(new RankInfo(score, name, url));
                                                break;
                                            case "week":
                                                _rankModel.RankWeekly.Add(new RankInfo(score, name, url));
                                                break;
                                            case "month":
                                                _rankModel.RankMonthly.Add(new RankInfo(score, name, url));
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                            }

                            // The display event and then the ProfiyRank update are posted even
                            // when no row matched a list.
                            EventManager.PostEvent(Evt.CMD_DISPLAY_HALL_RANK);

                            EventManager.PostEvent(Evt.CMD_UPDATE_RANK_DATE, RankType.ProfiyRank);
                        }
                    }
                }
                break;
            case Evt.CMD_UPDATE_AWARD_INFO:
                List<AwardBill> awardBillList              = param as List<AwardBill>;
                SetAwardBillList(awardBillList);
                break;
        }
    }

    public void GetRank()
    {
        Hashtable req_hall_rank = Packing.GetRankMsg();
        _network.SendPacket(req_hall_rank);
    }

    private void SetAwardBillList(List<AwardBill> _awardBillList)
    {
        if (_awardBillList != null)
        {
            // A null list leaves the stored bills as they were, but listeners are still sent the
            // PrizeRank update.
            _rankModel.AwardBillList = _awardBillList;
        }
        EventManager.PostEvent(Evt.CMD_UPDATE_RANK_DATE, RankType.PrizeRank);
    }

    public void GetRichRank()
    {
        WWWForm form = new WWWForm();
        form.AddField("act", "clientusercashtop");
        // The page size comes from RankModel. The form is used only to build a query string.
        form.AddField("num", _rankModel.NumPerPage.ToString());
        Utils.GetMain().StartCoroutine( SendRichRankRequest( form ) );
    }

    IEnumerator SendRichRankRequest(WWWForm  form)
    {
        // form.data holds URL-encoded fields, for example act=clientusercashtop&num=10 when
        // NumPerPage is 10, and these are appended after '?' to make a GET request.
        string str =System.Text.Encoding.Default.GetString(form.data);
        WWW w = new WWW(Config.httpAdress+Config.httpServerAddr+"?"+str);
        yield return w;
        // On a transport error the coroutine logs and stops, and the rich list stays as it was.
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError("www in SendRichRankRequest error:" + w.error);
            yield break;
        }
        
        SetRetData(w.text);
    }

    private void SetRetData(string text) 
    {
        try
        {
            
            // Expected shape: Result holds a Code, which must be 0, and Data, an array of entries
            // with UserName, Cach and PhotoUrl.
            Hashtable resultHt = MiniJSON.JsonDecode(text) as Hashtable;
            
            if (resultHt == null)
            {
                Debug.LogError("decode json failed:" + text);
                return;
            }
            
            Hashtable resultcode = resultHt["Result"] as Hashtable;
            if (resultcode == null)
            {
                Debug.LogError("no result in ret pkg:" + text);
                return;
            }
            
            int code = int.Parse(resultcode["Code"].ToString());
            if(code!=0)
            {
                Debug.LogError("ret code is not 0:" + text);
                return;
            }
            
            ArrayList arrdata = resultcode["Data"] as ArrayList;
            
            if (arrdata == null)
            {
                Debug.LogError("ret data  is not 0:" + text);
                return;
            }
            //设置值
            _rankModel.RichRankList.Clear();
            // The list is cleared only after the envelope checks pass, and each entry's loop index
            // becomes its rank position, starting at 0. An entry that is not a table or lacks a
            // field throws into the catch, which leaves the list partly filled and posts no
            // update.
            for (int i = 0; i < arrdata.Count; i++)
            {
                Hashtable bodydata = arrdata[i] as Hashtable;
                
                string name = bodydata["UserName"].ToString();
                double cash = double.Parse(bodydata["Cach"].ToString());
                string photourl =bodydata["PhotoUrl"].ToString();
                
                RichRank richRank = new RichRank(name, cash, photourl, i);
                
                _rankModel.RichRankList.Add(richRank);
              
            }
            
            EventManager.PostEvent(Evt.CMD_UPDATE_RANK_DATE, RankType.RichRank);
        }
        catch (System.Exception ex)
        {
            Debug.LogError("error in SetRetData error:" + ex.ToString());
        }
    }
}
