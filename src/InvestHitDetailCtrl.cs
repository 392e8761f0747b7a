/*
 * Loads the hit records of one fish page by page from the HTTP server into InvestHitDetailModel
 * and posts CMD_UPDATE_HALL_INVEST_HIT_DETAIL for the view. QueryNewHitDetail starts at page 1,
 * and the Page methods move through the pages. Each request first shows a cached page if the model
 * has one, then still asks the server. A serial number discards replies that a newer request has
 * superseded, and _pendingReply blocks the paging buttons until the latest reply lands.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InvestHitDetailCtrl : ControlBase
{
	private InvestHitDetailModel _model;
    private uint _fishSN;
    private int _curPage;
    private int _totalPage;
    private bool _pendingReply;
    /// <summary>
    /// Incremented per request; a reply is processed only if this value is unchanged when the reply
    /// arrives.
    /// </summary>
    private int _requestSerial;

    private const int NUM_OF_ITEMS = 5;
    /// <summary>
    /// Page size of the current query, set by QueryNewHitDetail; the page count is computed from
    /// it.
    /// </summary>
    private int _iNumberOfItems;

	public InvestHitDetailCtrl()
    { }

	public override void PostInit ()
	{
        _model = GetModel<InvestHitDetailModel>();
    }

    public void QueryNewHitDetail(uint fishSN, bool showWindow, int NumOfItems = NUM_OF_ITEMS, bool curtain=true)
    {
        if (showWindow)
        {
            EventManager.PostEvent(Evt.CMD_SHOW_HALL_INVEST_HIT_DETAIL, curtain);
        }
        _fishSN = fishSN;
        _curPage = 1;
        _iNumberOfItems = NumOfItems;
        RequestHitDetail(_fishSN, _curPage);
    }

    private void RequestHitDetail(uint fishSN, int page)
    {
		_fishSN = fishSN;
        _curPage = page;

        // query local model
        if (_model.CheckHitDetail(_fishSN, _curPage))
        {
            EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_HIT_DETAIL, null);
        }

        WWWForm form = new WWWForm();
        form.AddField("act", "clientgethitbills");
        form.AddField("fishid", fishSN.ToString());
        form.AddField("page", page);
        form.AddField("numperpage", _iNumberOfItems);
        form.AddField("order", "-bulletinfish");
        _pendingReply = true;
        _requestSerial++;
        Utils.GetMain().StartCoroutine(SendHitDetailRequest(form));
    }

    private IEnumerator SendHitDetailRequest(WWWForm form)
    {
		string url = System.Text.Encoding.Default.GetString(form.data);
        // Captured before the wait, so it identifies this request.
        int serial = _requestSerial;

	    {
            WWW w = new WWW(Config.httpAdress + Config.httpServerAddr + "?" + url);
        yield return w;

        // A reply to a request that a newer one has replaced is dropped.
        if (serial != _requestSerial) yield break;

        // Cleared only by the newest request's reply, so paging stays blocked while that one is
        // outstanding.
        _pendingReply = false;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError("www in SendHitDetailRequest error:" + w.error);
                yield break;
            }

            SetRetData(w.text);
        }
    }

    private void SetRetData(string text)
    {
        try
        {
            Hashtable tbl = MiniJSON.JsonDecode(text) as Hashtable;
            Hashtable tmpMap = tbl["Result"] as Hashtable;
            int code = int.Parse(tmpMap["Code"].ToString());
            // A positive "Code" is logged, and the method returns without storing data or posting
            // an update.
            if (code > 0)
            {
                Debug.LogWarning(string.Format("Code is {0}, msg:{1}", code, tmpMap["Comment"]));
                return;
            }
            Hashtable tmpMap1 = tmpMap["Data"] as Hashtable;
            int totalpay = int.Parse(tmpMap1["totalpay"].ToString());
            _model.SetTotalIncome(totalpay);
            double totalpayed = double.Parse(tmpMap1["TotalComm"].ToString());
            _model.SetTotalTax(totalpayed);

            int count = int.Parse(tmpMap1["total"].ToString());
            if (count == 0)
            {
                EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_HIT_DETAIL, null);
                return;
            }
            // Pages round up, e.g. 11 records with 5 per page give 3.
            _totalPage = Mathf.CeilToInt((float)count / (float)_iNumberOfItems);

            // The stored type and bet come from the last record, or stay 0 and 1 when the bill
            // list is empty.
            int type = 0;
            float betx = 1;
            List<HitDetail> detailList = new List<HitDetail>();
            ArrayList arrLists = tmpMap1["bill"] as ArrayList;
            foreach (Hashtable node in arrLists)
            {
                type = int.Parse(node["fishtype"].ToString());
                betx = float.Parse(node["bet"].ToString());

                int time = int.Parse(node["time"].ToString());
                string userName = node["username"].ToString();
                int roomId = int.Parse(node["roomid"].ToString());
                int bulletRate = int.Parse(node["cannoncost"].ToString());
                int fishLife = int.Parse(node["fishlife"].ToString());
                int bulletNum = int.Parse(node["bulletnumber"].ToString());

                detailList.Add(new HitDetail(time, userName, roomId, betx, bulletRate, fishLife, bulletNum));
            }
            _model.SetHitDetail(_fishSN, type, betx, _curPage, _totalPage, detailList);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Exception in InvestHitDetailCtrl::SetRetData():" + e);
        }
        // Posted after a parse exception too, so the view refreshes either way.
        EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_HIT_DETAIL, null);
    }

    public void PageFirst()
    {
        if (_pendingReply) return;
        _curPage = 1;
        RequestHitDetail(_fishSN, _curPage);
    }

    public void PageLast()
    {
        // Does nothing while a reply is pending, when already on the last page, or before a page
        // count is known.
        if (_pendingReply || _curPage == _totalPage || _totalPage == 0) return;
        _curPage = _totalPage;
        RequestHitDetail(_fishSN, _curPage);
    }

    public void PagePreviouse()
    {
        if (_pendingReply || _curPage <= 1) return;
        _curPage--;
        RequestHitDetail(_fishSN, _curPage);
    }

    public void PageNext()
    {
        if (_pendingReply || _curPage == _totalPage) return;
        _curPage++;
        RequestHitDetail(_fishSN, _curPage);
    }

    /// <summary>
    /// Skips the pending and range checks that the other paging methods make.
    /// </summary>
    public void PageJump(int num)
    {
        _curPage = num;
        RequestHitDetail(_fishSN,_curPage);
    }
}
