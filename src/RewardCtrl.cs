/*
 * Handles two reward feeds. Jackpot data that arrives as NET_CMD_HALL_REWARD_GET_BACK goes to
 * GameModel together with whether the owner is a try user, and then CMD_REWARD_UPDATED is posted.
 * RequestAward queries the award history for the last 90 days over HTTP through a coroutine, and
 * SetRetData stores the returned Data table in RewardModel.
 */
using UnityEngine;
using System;
using System.Collections;

public class RewardCtrl : ControlBase, EventManager.EventProcessInterface
{
    private Network _network = null;

    private GameModel _gameModel    = null;
    private RewardModel _model = null;

    /// <summary>
    /// Length of the history window in days, used as the day count of a TimeSpan.
    /// </summary>
    private const int iTimeDurtion            = 90;
    /// <summary>
    /// Page size sent as num in the history query.
    /// </summary>
    private const int _numPerPage             = 20;

    public RewardCtrl()
    {      
    }

    public override void PostInit()
    {
        _network = Utils.GetNetwork();

        _gameModel = GetModel<GameModel>();
        _model = GetModel<RewardModel>();

        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_REWARD_GET_BACK, this);
    }

    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.NET_CMD_HALL_REWARD_GET_BACK:
                Hashtable userData = (Hashtable)param;
                // Stays false when owner is absent; only the exact string try sets it.
                bool isowerTry = false;
                if(userData.ContainsKey("owner"))
                {
                    if(userData["owner"].ToString().CompareTo("try") == 0)
                        isowerTry = true;
                    else
                            isowerTry = false;
                }
                if(userData.ContainsKey("j"))
                {
                    ArrayList jp1 = userData[ "j" ] as ArrayList;                  // jackpot
                    // A j value that is not an array is logged, and the model is left untouched.
                    if(jp1 == null)
                    {
                        Debug.LogError("format of jp1 error");
                        break;
                    }

                    _gameModel.SetReward(jp1, isowerTry );
                    EventManager.PostEvent(Evt.CMD_REWARD_UPDATED, null);
                }
                break;
        }
    }

    private void GetReward()
    {
        Hashtable req = Packing.GetRewardInfo();

        _network.SendPacket(req);
    }

    public void RequestAward()
    {
        DateTime startime;
        DateTime endtime   = DateTime.Now;
        // The window ends now and starts 90 days earlier. Both ends are sent as stamps from
        // Utils.Time2Stamp.
        TimeSpan dtime = new TimeSpan(iTimeDurtion,0,0,0,0);
        startime = endtime.Subtract(dtime);
        WWWForm form = new WWWForm();
        form.AddField("act", "clientbillgamehistory");
        form.AddField("begintime", Utils.Time2Stamp(startime).ToString());
        form.AddField("endtime", Utils.Time2Stamp(endtime).ToString());
        form.AddField("num", _numPerPage.ToString());
        Utils.GetMain().StartCoroutine( SendBulletBillRequest( form ) );
    }


    IEnumerator SendBulletBillRequest(WWWForm  form)
    {
        // The encoded fields become the query string of a GET request.
        string str =System.Text.Encoding.Default.GetString(form.data);
        WWW w = new WWW(Config.httpAdress+Config.httpServerAddr+"?"+str);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError("www in SendBulletBillRequest error:" + w.error);
            yield break;
        }
        
        SetRetData(w.text);
    }

    private void SetRetData(string text) 
    {
        // Bills are cleared and BULLET_AWARD_UPDATE is posted before parsing. A failed or
        // non-zero-code reply therefore leaves the bills empty, and a successful one stores Data
        // without a second event.
        _model.SetAwardBill(null);
        EventManager.PostEvent(Evt.BULLET_AWARD_UPDATE);
        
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
        
        // A missing or non-numeric Code throws, because nothing in this method catches it.
        int code = int.Parse(resultcode["Code"].ToString());
        if(code!=0)
        {
            Debug.LogError("ret code is not 0:" + text);
            return;
        }
        _model.SetAwardBill(resultcode["Data"] as Hashtable);
    }
}
