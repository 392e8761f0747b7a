/*
 * Runs the hall's fish-investment screen: it turns UI events into server packets or HTTP queries,
 * and it parses the replies into InvestModel and related models. Events registered in PostInit
 * arrive at ProcessEvent, which updates the models and posts follow-up events for the views.
 * Update re-queries the server every 25 seconds while build index 1 is the active scene. The
 * _running flag set by StartTimer and StopTimer decides whether replies fill full pages or only
 * refresh counts. HTTP queries run as coroutines on Utils.GetMain(), and their results land in the
 * models when the replies arrive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class InvestCtrl : ControlBase, EventManager.EventProcessInterface
{
    private Network _network;
    private InvestModel _model;
    private InvestBuyDetailModel _buyDetailModel;
    private RatioRoomModel _ratioRoomModel;
    private FishModel _fishModel;
    private PlayerModel _playerModel;

    /// <summary>
    /// Number of fish types; it sizes the list built from an auto-buy reply and bounds the loops
    /// that total money and save counts, so FishNumList must hold at least this many entries.
    /// </summary>
    private const int NUM_OF_FISHES = 20;
    /// <summary>
    /// Page size for the unhunted and hunted lists; it also divides the unhunted item count into
    /// pages.
    /// </summary>
    private const int NUM_OF_ITEMS = 5;
    private const int NUM_OF_DETAILFISH_ITEMS = 5;

    /// <summary>
    /// Seconds between automatic refreshes in Update.
    /// </summary>
    private const int _investTimeout = 25;
    /// <summary>
    /// Seconds since the last refresh; it is reset only after a refresh fires.
    /// </summary>
    private float _investTimer;
    /// <summary>
    /// True once StartTimer runs and until StopTimer; it picks full page refreshes over count-only
    /// polling in Update, in the unhunted reply and in the hunted-list query.
    /// </summary>
    private bool _running = false;

    /// <summary>
    /// Active tab: 0 unhunted, 1 hunted, 2 history. It is set from the CMD_START_INVEST_TIMER
    /// parameter and read by Update.
    /// </summary>
    public int curLabelIndex;

    /// <summary>
    /// Time range last passed to GetBuyHistory or GetHuntedList; Update reuses it for its periodic
    /// hunted-list query.
    /// </summary>
    private int beginTime;
    private int endTime;

	public InvestCtrl()
	{ }

	public override void PostInit ()
	{
        _network = Utils.GetNetwork();
        _model = GetModel<InvestModel>();
        _buyDetailModel = GetModel<InvestBuyDetailModel>();
        _ratioRoomModel = GetModel<RatioRoomModel>();
        _fishModel = GetModel<FishModel>();
        _playerModel = GetModel<PlayerModel>();
        // Every event registered here is routed to ProcessEvent, and its parameter is cast to the
        // type that case expects.
        EventManager.RegisterEvent(Evt.CMD_START_INVEST_TIMER, this);
        EventManager.RegisterEvent(Evt.RECV_PKG, this);

        EventManager.RegisterEvent(Evt.CMD_UPDATE_HALL_INVEST_GROUPID, this);
        EventManager.RegisterEvent(Evt.CMD_UPDATE_HALL_INVEST_MONEY, this);
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_FISHMGR_AUTO_BUY_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_FISHMGR_BUY_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_INVEST_UNHUNTED_GET_BACK, this);

        // invest fish stuff
        EventManager.RegisterEvent(Evt.CMD_UPDATE_HALL_INVEST_REALTOTALMONEY, this);
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_INVEST_FISHRTINFO_BACK, this);
    }

    public override void Update()
    {
        // Refreshes happen only while build index 1 is the active scene, and the timer does not
        // advance elsewhere.
        if (SceneManager.GetActiveScene().buildIndex != 1)
            return;

        _investTimer += Time.deltaTime;
        if (_investTimer > _investTimeout)
        {
            // While the screen is running, the current tab's page is re-requested; on the history
            // tab nothing is sent, but the timer still resets.
            if (_running)
            {
                switch (curLabelIndex)
                {
                    case 0: // unhunted
                        {
                            GetUnhunted(_model.CurPageNum, NUM_OF_ITEMS);
                            break;
                        }
                    case 1: // hunted
                        {
                            GetHuntedList(beginTime, endTime, _model.CurPageNum, NUM_OF_ITEMS);
                            break;
                        }
                    case 2: // history
                        {
                            break;
                        }
                };
                _investTimer = 0;
            }
            else
            {
                // Outside the screen, page 0 of the hunted list is polled with no time range; the
                // reply only updates the unread count and posts CAPTURE_FISH_NUM 1.
                GetHuntedList(beginTime, endTime, 0, NUM_OF_ITEMS);
                _investTimer = 0;
            }
        }        
    }

    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_START_INVEST_TIMER:
                {
                    // The parameter must be a boxed int tab index; starting the timer also
                    // switches replies to full page handling.
                    curLabelIndex = (int)param;
                    StartTimer();
                    break;
                }
            case Evt.CMD_UPDATE_HALL_INVEST_GROUPID:
                {
                    // The parameter is a bet multiplier; it is turned into a room group id by
                    // ratio and then stored as BetX.
                    _model.RoomGroupId = FindGroupId((int)param);
                    _model.BetX = (int)param;
                    // This event is registered by this class, so the fish value and count get
                    // recomputed with the new BetX.
                    EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_REALTOTALMONEY, null);
                    break;
                }
            case Evt.CMD_UPDATE_HALL_INVEST_MONEY:
                {
                    _model.PreOrderValue = (float)param;
                    break;
                }
            case Evt.NET_CMD_HALL_FISHMGR_AUTO_BUY_BACK:
                {
                    int retCode;
                    string msg;
                    Hashtable testhash = (Hashtable)param;

                    // A nonzero "ret" is an error, and its "msg" is only logged.
                    retCode = int.Parse(testhash["ret"].ToString());
                    if (retCode != 0)
                    {
                        msg = testhash["msg"].ToString();
                        Debug.LogError("fishMgr.autoBuy error:" + msg);
                    }
                    else
                    {
                        // The list starts with one zero per fish type, so types missing from the
                        // reply stay at 0; each reply id indexes this list and must lie in 0–19.
                        List<int> fishNumList = new List<int>();
                        for (int i = 0; i < NUM_OF_FISHES; i++)
                        {
                            fishNumList.Add(0);
                        }

                        ArrayList fishNumArrayList = testhash["fishNumList"] as ArrayList;
                        if (fishNumArrayList == null)
                        {
                            Debug.LogError("fishMgr.autoBuy ret data error");
                        }
                        else
                        {
                            foreach (Hashtable node in fishNumArrayList)
                            {
                                int id = int.Parse(node["id"].ToString());
                                int num = int.Parse(node["num"].ToString());
                                fishNumList[id] = num;
                            }
                        }

                        // The new list replaces FishNumList even when "fishNumList" was missing,
                        // which leaves every count at 0.
                        _model.FishNumList = fishNumList;
                    }
                    break;
                }
            case Evt.NET_CMD_HALL_FISHMGR_BUY_BACK:
                {
                    int retCode;
                    string msg;
                    Hashtable testhash = (Hashtable)param;

                    retCode = int.Parse(testhash["ret"].ToString());
                    if (retCode != 0)
                    {
                        // A failure that carries "fishAllBuyNumInfo" zeroes only the listed fish
                        // types and records them in FishBeyondMax; the other counts are kept.
                        if (testhash.ContainsKey("fishAllBuyNumInfo"))
                        {
                            //최대량 초과돌파!
                            _model.FishBeyondMax.Clear();
                            ArrayList beyondMaxHash = testhash["fishAllBuyNumInfo"] as ArrayList;
                            foreach (Hashtable node in beyondMaxHash)
                            {
                                int id = int.Parse(node["FishType"].ToString());
                                _model.FishNumList[id] = 0;
                                _model.FishBeyondMax.Add(new FishBeyondMax(id));
                            }
                            EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_NUM_LIST, null);
                            EventManager.PostEvent(Evt.BUY_FISH_BEYOUND_MAX, Word.INVEST_BUYFISH_BEYOUND_MAX);
                        }
                        else
                        {
                            // Any other failure clears all counts and shows the failure popup;
                            // success clears them and shows the success popup.
                            ResetFishNumList();
                            msg = testhash["msg"].ToString();
                            Debug.LogError("fishMgr.buy error:" + msg);
                            PopupConfirmView.Start(null, Word.INVEST_BUY_FAIL, null, PopupConfirmView.Type.INVEST_NOTIFY);
                        }
                    }
                    else
                    {
                        ResetFishNumList();
                        PopupConfirmView.Start(null, Word.INVEST_BUY_SUCCESS, null, PopupConfirmView.Type.INVEST_NOTIFY);
                    }
                    // Posted on every outcome, so the UI can end its buy state.
                    EventManager.PostEvent(Evt.UI_FISHMGR_BUY_FINISH, true);
                    break;
                }
            case Evt.NET_CMD_HALL_INVEST_UNHUNTED_GET_BACK:
                {
                    Hashtable testhash = (Hashtable)param;

                    // The cost and earn totals are updated on every reply, whether or not the
                    // screen is running.
                    _model.UnhuntedCostTotal = float.Parse(testhash["TotalFishCost"].ToString());
                    _model.UnhuntedEarnTotal = float.Parse(testhash["TotalEarn"].ToString());
                    if (testhash.Contains("num"))
                    {
                        int amount = int.Parse(testhash["num"].ToString());
                        _model.TotalItems = amount;
                        // Page count rounds up, e.g. num 12 with 5 per page gives 3 pages.
                        _model.TotalPageNum = Mathf.CeilToInt((float)amount / (float)NUM_OF_ITEMS);
                    }                    

                    // Only a running screen rebuilds the page; otherwise the reply just raises
                    // CAPTURE_FISH_NUM with 2.
                    if (_running)
                    {
                        if (testhash.Contains("fishs"))
                        {
                            ArrayList arrayList = testhash["fishs"] as ArrayList;
                            List<Unhunted> unhuntedInfo = new List<Unhunted>();
                            // Cleared before the add, so only the current page's entry is held,
                            // and it is stored under whatever CurPageNum is when the reply
                            // arrives.
                            _model.UnhuntedList.Clear();
                            if (arrayList != null)
                            {
                                foreach (Hashtable node in arrayList)
                                {
                                    int type = int.Parse(node["type"].ToString());
                                    uint index = uint.Parse(node["Id"].ToString());
                                    float betx = float.Parse(node["betX"].ToString());
                                    // The cost comes from the local fish table by type, not from
                                    // the reply.
                                    int fishcost = int.Parse(_fishModel.FetchFish(type).cost.ToString());
                                    int roomId = int.Parse(node["roomId"].ToString());

                                    float hitTop = float.Parse(node["bulletEarn"].ToString());
                                    int timeleft = int.Parse(node["life"].ToString());

                                    unhuntedInfo.Add(new Unhunted(type, index, betx, fishcost, roomId, hitTop, timeleft));
                                }
                                _model.UnhuntedList.Add(_model.CurPageNum, unhuntedInfo);
                            }
                        }                         
                        // Posted even when "fishs" is missing or is not a list, in which case the
                        // list stays empty.
                        EventManager.PostEvent(Evt.CMD_SHOW_HALL_INVEST_UNHUNTED, null);
                    }
                    else
                    {
                        EventManager.PostEvent(Evt.CAPTURE_FISH_NUM, 2);
                    }
                    break;
                }
            case Evt.CMD_UPDATE_HALL_INVEST_REALTOTALMONEY:
                {
                    float fishSumValue = 0;
                    int fishNums = 0;
                    for (int i = 0; i < NUM_OF_FISHES; i++)
                    {
                        // Each fish type adds cost × 0.1 × count × BetX, e.g. cost 2, 3 fish and
                        // BetX 10 give 6.
                        fishSumValue += _fishModel.FetchFish(i).cost * 0.1f * _model.FishNumList[i] * _model.BetX;
                        fishNums += _model.FishNumList[i];
                    }

                    // Single events carry the computed values as their parameters.
                    EventManager.PostSingleEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_SUM_VALUE, fishSumValue);
                    EventManager.PostSingleEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_NUM, fishNums);
                    break;
                }
            case Evt.NET_CMD_HALL_INVEST_FISHRTINFO_BACK:
                {
                    Hashtable testhash = (Hashtable)param;
                    // A reply without "Id" is ignored.
                    if (testhash.Contains("Id"))
                    {
                        uint fishId = uint.Parse(testhash["Id"].ToString());
                        _model.FishRTInfoV.fishId = (int)fishId;
                        // Only the presence of "hunted" is checked, not its value; for a hunted
                        // fish the other fields keep their previous values.
                        if (testhash.Contains("hunted"))
                        {
                            _model.FishRTInfoV.hunted = true;
                        }
                        else
                        {
                            _model.FishRTInfoV.hunted = false;
                            _model.FishRTInfoV.betx = float.Parse(testhash["betX"].ToString());
                            _model.FishRTInfoV.fishType = int.Parse(testhash["type"].ToString());
                            _model.FishRTInfoV.bullet = float.Parse(testhash["bulletEarn"].ToString());
                            _model.FishRTInfoV.roomId = int.Parse(testhash["roomId"].ToString());
                            // onLineCheck is cleared first, so it is true only when the key is
                            // present in this reply.
                            _model.FishRTInfoV.onLineCheck = false;
                            if (testhash.Contains("onLineCheck"))
                            {
                                _model.FishRTInfoV.onLineCheck = true;
                            }
                        }
                        EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_FISHRTINFO, null);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Returns the first RoomGroup key whose ratio equals the value, in the dictionary's key order,
    /// or 0 when none matches.
    /// </summary>
    public int FindGroupId(int value)
    {
        int ratio = 0;
        foreach (int key in _ratioRoomModel.RoomGroup.Keys)
        {
            if (_ratioRoomModel.RoomGroup[key].ratio == value)
            {
                ratio = key;
                break;
            }
        }
        return ratio;
    }

    public void AutoMatch()
    {
        Hashtable sendHashtable = new Hashtable();
        // BetX is scaled by 0.1 in outgoing buy packets.
        sendHashtable = Packing.AutoBuy(_model.PreOrderValue, _model.BetX * 0.1f);
        _network.SendPacket(sendHashtable);
    }

    public void BuyFish()
    {
        // An order with every count at zero is never sent.
        bool isFishNotEmpty = false;
        foreach (int number in _model.FishNumList)
        {
            if (number != 0)
            {
                isFishNotEmpty = true; 
                break;
            }
        }

        if (isFishNotEmpty)
        {
            Hashtable sendHashtable = new Hashtable();
            sendHashtable = Packing.BuyFish(_model.FishNumList, _model.BetX*0.1f);
            _network.SendPacket(sendHashtable);
        }
    }

    public void SubscribeRTFishInfo(int fishId, int state)
    {
        Hashtable sendHashtable = new Hashtable();
        sendHashtable = Packing.SubscribeRTFishInfo(fishId, state);
        _network.SendPacket(sendHashtable);
    }

    /// <summary>
    /// Sends the page request and records the page; the unhunted reply is filed under CurPageNum.
    /// </summary>
    public void GetUnhunted(int pageNum, int pageSize)
    {
        Hashtable sendHashtable = new Hashtable();
        sendHashtable = Packing.GetUnhunted(pageNum, pageSize);
        _network.SendPacket(sendHashtable);
        _model.CurPageNum = pageNum;
    }

    /// <summary>
    /// Stores the time range in the shared fields, so Update's later hunted query reuses it.
    /// </summary>
    public void GetBuyHistory(int _beginTime, int _endTime, int pageIndex, int pageSize)
    {
        beginTime = _beginTime;
        endTime = _endTime;
        WWWForm form = new WWWForm();
        form.AddField("act", "clientgetbuyfishs");
        form.AddField("userid", _playerModel.UserId);
        form.AddField("begintime", beginTime.ToString());
        form.AddField("endtime", endTime.ToString());
        form.AddField("page", pageIndex);
        form.AddField("numperpage", pageSize);
        form.AddField("order", "-time");  // 按时间倒序排序  
        Debug.Log("[TX] GetBuyHistory()");
        // This class is not a MonoBehaviour, so the coroutine runs on the object Utils.GetMain()
        // returns.
        Utils.GetMain().StartCoroutine(SendBuyHistoryBillRequest(form));

    }

    private IEnumerator SendBuyHistoryBillRequest(WWWForm form)
    {
        Debug.Log("[TX] SendBuyHistoryBillRequest()");
        // The form is sent as a GET query string built from its encoded body.
        string url = System.Text.Encoding.Default.GetString(form.data);
        WWW w = new WWW(Config.httpAdress + Config.httpServerAddr + "?" + url);
        yield return w;
        // A transport error is only logged, and the model keeps its previous history.
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError("www in SendBuyHistoryBillRequest error:" + w.error);
            yield break;
        }
        Debug.LogWarning("[RX]" + w.text);
        BuyHistory tmpBuyHistory = new BuyHistory();
        // A parse error is logged, and whatever was filled in before it is still stored at the
        // end.
        try
        {
            Hashtable tbl = MiniJSON.JsonDecode(w.text) as Hashtable;
            Hashtable tmpMap = tbl["Result"] as Hashtable;
            Hashtable tmpMap1 = tmpMap["Data"] as Hashtable;
            int count = int.Parse(tmpMap1["Total"].ToString());
            float totalPay = float.Parse(tmpMap1["TotalPay"].ToString());
            int NumPage = int.Parse(tmpMap1["NumPage"].ToString());
            ArrayList arrLists = tmpMap1["Bill"] as ArrayList;
            tmpBuyHistory.totalPay = totalPay;
            tmpBuyHistory.Count = count;
            // With no records the page is 0; otherwise it is the server's "NumPage".
            tmpBuyHistory.currPageNum = count == 0 ? 0 : NumPage;
            _model.TotalPageNum = tmpBuyHistory.pageAmount;
            _model.CurPageNum = tmpBuyHistory.currPageNum;
            // An empty result is stored and returned before the bill list is read.
            if (count == 0)
            {
                _model.BuyHistory = tmpBuyHistory;   
                yield break;
            }
            foreach (Hashtable node in arrLists)
            {
                string msgid = node["id"].ToString();
                float betx = float.Parse(node["BetX"].ToString());
                Hashtable buyDetail = node["BuyDetail"] as Hashtable;
                int startId = int.Parse(buyDetail["StartId"].ToString());
                ArrayList buyInfoList = buyDetail["BuyInfo"] as ArrayList;
                List<BuyDetail> buyDetailList = new List<BuyDetail>();
                foreach (Hashtable fishnode in buyInfoList)
                {
                    int type = int.Parse(fishnode["T"].ToString());
                    int num = int.Parse(fishnode["N"].ToString());
                    // Each bought group takes consecutive ids, e.g. start 100 with 3 fish covers
                    // 100–102 and the next group starts at 103.
                    int endId = startId + num - 1;
                    // The cost is computed locally from the fish table and the record's bet,
                    // without the 0.1 factor.
                    float cost = _fishModel.FetchFish(type).cost * num * betx;
                    buyDetailList.Add(new BuyDetail(type, num, startId, endId, cost));
                    startId += num;
                }
                // Reversed so the groups come out in the opposite order from the reply.
                buyDetailList.Reverse();
                _buyDetailModel.SetBuyDetail(msgid, buyDetailList);
                // The bet is stored multiplied by 10 (0.5 becomes 5), and the cash change is
                // stored as its absolute value.
                tmpBuyHistory.AddHistory(msgid,
                    betx * 10,
                    int.Parse(node["Time"].ToString()),
                    System.Math.Abs(float.Parse(node["UserCashDelta"].ToString())),
                    float.Parse(node["UserCashBefore"].ToString()),
                    float.Parse(node["UserCashAfter"].ToString())
                );
            }
        }

        catch (System.Exception e)
        {
            Debug.LogError("Exception in SendBuyHistoryBillRequest():" + e);
        }
        // Reached after a parse exception as well, so a partial history is stored.
        _model.BuyHistory = tmpBuyHistory;
    }

    public void GetHuntedList(int _beginTime, int _endTime, int pageIndex, int pageSize)
    {
        beginTime = _beginTime;
        endTime = _endTime;

        WWWForm form = new WWWForm();
        form.AddField("act", "clientgethuntedfishs");
        form.AddField("userid", _playerModel.UserId);
        // The time range is sent only while the screen is running; background polls query without
        // it.
        if (_running)
        {
            form.AddField("begintime", beginTime.ToString());
            form.AddField("endtime", endTime.ToString());
        }
        form.AddField("page", pageIndex);
        form.AddField("numperpage", pageSize);
        form.AddField("order", "-time");  // 按时间倒序排序  
        Utils.GetMain().StartCoroutine(SendHuntedListBillRequest(form));
    }

    private IEnumerator SendHuntedListBillRequest(WWWForm form)
    {
        // 按抓捕记录结果
        string url = System.Text.Encoding.Default.GetString(form.data);
        WWW w = new WWW(Config.httpAdress + Config.httpServerAddr + "?" + url);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError("www in SendHuntedListBillRequest error:" + w.error);
            yield break;
        }
        HuntedList tmpHuntedList = new HuntedList();
        try
        {
            Hashtable tbl = MiniJSON.JsonDecode(w.text) as Hashtable;
            Hashtable tmpMap = tbl["Result"] as Hashtable;
            Hashtable tmpMap1 = tmpMap["Data"] as Hashtable;
            int count = int.Parse(tmpMap1["Total"].ToString());
            // The total is parsed as a float and rounded to a whole number.
            tmpHuntedList.BulletIncomeTotal = Mathf.RoundToInt(float.Parse(tmpMap1["TotalEarn"].ToString()));
            // The unread count is updated whether or not the screen is running.
            if (tmpMap1.ContainsKey("TotalNotRead"))
            {
                _model.CatchFishNum = int.Parse(tmpMap1["TotalNotRead"].ToString());
            }
            // A full page is parsed only while running; otherwise only the totals above are read
            // and CAPTURE_FISH_NUM is posted with 1.
            if (_running)
            {
                tmpHuntedList.FishCostTotal = float.Parse(tmpMap1["TotalFishCost"].ToString());
                int NumPage = int.Parse(tmpMap1["NumPage"].ToString());
                Debug.Log("error:" + tmpMap1["TotalProfit"]);
                tmpHuntedList.TotalProfit = float.Parse(tmpMap1["TotalProfit"].ToString());

                ArrayList arrLists = tmpMap1["Bill"] as ArrayList;
                tmpHuntedList.Count = count;
                tmpHuntedList.currPageNum = count == 0 ? 0 : NumPage;
                // The page fields come from the list object, with page 0 when the count is zero.
                _model.TotalPageNum = tmpHuntedList.pageAmount;
                _model.CurPageNum = tmpHuntedList.currPageNum;

                if (count == 0)
                {
                    _model.HuntedList = tmpHuntedList;
                    yield break;
                }
                foreach (Hashtable node in arrLists)
                {
                    // The three cash values are rounded to whole numbers before they are stored.
                    tmpHuntedList.AddItem(uint.Parse(node["FishId"].ToString()),
                        int.Parse(node["FishTypeId"].ToString()),
                        float.Parse(node["BetX"].ToString()),
                        int.Parse(node["RoomId"].ToString()),
                        long.Parse(node["Time"].ToString()),
                        float.Parse(node["BulletCost"].ToString()),
                        Mathf.Round(float.Parse(node["UserCashDelta"].ToString())),
                        Mathf.Round(float.Parse(node["UserCashBefore"].ToString())),
                        Mathf.Round(float.Parse(node["UserCashAfter"].ToString())),
                        bool.Parse(node["Read"].ToString()));
                }
            }
            else
            {
                EventManager.PostEvent(Evt.CAPTURE_FISH_NUM, 1);
            }
        }

        catch (System.Exception e)
        {
            Debug.LogError("Exception in SendHuntedListBillRequest():" + e);
        }
        // _running is checked again after the reply, so a list fetched while running is dropped if
        // the timer stopped in the meantime.
        if (_running)
        {
            _model.HuntedList = tmpHuntedList;
        }
    }

    public void StartTimer()
    {
        _running = true;
    }
    public void StopTimer()
    {
        _running = false;
    }
    public void ResetFishNumList()
    {
        if (_model.FishNumList == null)
            return;
        // Counts are zeroed in place and the list length is kept; each cleared total then posts
        // its own update event.
        for (int i = 0; i < _model.FishNumList.Count; i++)
        {
            _model.FishNumList[i] = 0;
        }
        EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_NUM_LIST, null);
        _model.FishSumValue = 0;
        EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_SUM_VALUE, null);
        _model.FishNums = 0;
        EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_NUM, null);
    }

    /// <summary>
    /// Saves the first 20 fish counts to PlayerPrefs as JSON, under a key built from the user name,
    /// BetX and "FishId".
    /// </summary>
    public void playerSetFishId()
    {
        Hashtable ht = new Hashtable();
        for (int i = 0; i < NUM_OF_FISHES; i++)
        {
            // Each count becomes four lowercase hex digits, e.g. 10 becomes "000a".
            string temp = _model.FishNumList[i].ToString("x4");
            ht[i] = temp;
        }
        PlayerPrefs.SetString(_playerModel.UserName.ToString() + _model.BetX.ToString() + "FishId", MiniJSON.JsonEncode(ht));
    }

}
