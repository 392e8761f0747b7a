/*
 * Keeps the notice and gift message lists in MessageModel in step with the server. Requests go out
 * as packets built by Packing. The replies arrive as events through ProcessEvent, which parses the
 * Hashtable payload, rebuilds or updates the model, and posts refresh events carrying unread
 * counts for the views. Checking a notice's reward is a round trip: CheckNoticeInfoGood sends the
 * request, and CheckNoticeInfoGoodBack applies the reply to the notice whose id the model holds in
 * isCheckingMsgId. The handlers rely on the model fields that PostInit fills.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 消息控制器 
/// </summary>

public class MessageCtrl : ControlBase, EventManager.EventProcessInterface
{
    //当前消息列表
    private MessageModel _model;
    private PlayerModel _playerModel;
    private TimerCtrl _timerCtrl;

    public MessageCtrl()
    {
    }

    /// <summary>
    /// Fetches the models and the timer control, then subscribes to the announcement list reply and
    /// the notice reward check reply, both routed to ProcessEvent.
    /// </summary>
    public override void PostInit()
    {
        _model = GetModel<MessageModel>();
        _playerModel = GetModel<PlayerModel>();
        _timerCtrl = GetControl<TimerCtrl>();
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_ANN_GET_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_NET_CHECK_SYS_PRESENT_PROPGOODS_BACK, this);
    }

    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.NET_CMD_HALL_ANN_GET_BACK:
                {
                    // InitReadDic runs with the current user id before the notice list is rebuilt,
                    // so the unread counts posted at the end of InitNoticeMessageInfo are computed
                    // after it.
                    _model.InitReadDic(_playerModel.UserId);
                    Hashtable tmpTbl = param as Hashtable;
                    this.InitNoticeMessageInfo(tmpTbl);
                    break;
                }
            case Evt.CMD_NET_CHECK_SYS_PRESENT_PROPGOODS_BACK:
                {
                    Hashtable tmpTbl = param as Hashtable;
                    this.CheckNoticeInfoGoodBack(tmpTbl);
                    break;
                }
        }
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// InitDonateMessageInfo  -- 初始化赠送消息信息
    /// </summary>
    /// <param name="tbl"></param>

    private void InitDonateMessageInfo(Hashtable tbl)
    {
        // A null table is ignored, and a non-zero ret only logs an error and leaves the model as
        // it was.
        if (tbl == null)
            return;
        int ret = int.Parse(tbl["ret"].ToString());
        if (ret == 0)
        {
            // Every entry needs Id, GiverUID, GiverNick, ToUID, PropTypeID, Num, Time and State;
            // the numbers are parsed from their text, so a missing key or a non-numeric value
            // throws.
            ArrayList Sent = tbl["goodsSpent"] as ArrayList;
            if (Sent != null)
            {
                for (int i = 0; i < Sent.Count; i++)
                {
                    Hashtable tmpHt = Sent[i] as Hashtable;
                    int messageId = int.Parse(tmpHt["Id"].ToString());
                    int giveId = int.Parse(tmpHt["GiverUID"].ToString());
                    string giveNickName = tmpHt["GiverNick"].ToString();
                    int reveiverId = int.Parse(tmpHt["ToUID"].ToString());
                    int propId = int.Parse(tmpHt["PropTypeID"].ToString());
                    int propNum = int.Parse(tmpHt["Num"].ToString());
                    int sendTime = int.Parse(tmpHt["Time"].ToString());
                    DateTime time = Utils.Stamp2Time(sendTime);
                    int state = int.Parse(tmpHt["State"].ToString());
                    // Only states 0 and 1 are kept, so entries in any other state are skipped and
                    // add nothing to the unread count.
                    if (state == 0 || state == 1)
                    {
                        DonateMessageInfo info = new DonateMessageInfo(messageId, giveId, giveNickName, reveiverId, propId, propNum, time, state);
                        _model.AddDonateMessageInfo(info);
                    }
                }
            }
            // Posted even when goodsSpent is absent, and it carries the model's overall unread
            // count.
            EventManager.PostEvent(Evt.CMD_REFRESH_MESSAGE_INFO, _model.GetUnReadCount());
        }
        else
        {
            Debug.LogError("Get DonateMessageInfo fail !");
        }
    }

    //询问赠送物品
    public void AskGetMyPresentGoods()
    {
        Hashtable pkg = Packing.AskPresentGoods();
        Utils.GetNetwork().SendPacket(pkg);
    }

    //告知服务器已阅读赠送物品
    public void GetMyPresent(int messageId, int state)
    {
        Hashtable pkg = Packing.GetMyPresent(messageId, state);
        Utils.GetNetwork().SendPacket(pkg);
    }

    //生成测试用的公告消息
    public void Test()
    {
        _model.InitReadDic(_playerModel.UserId);

        // Replaces the notice list with 10 to 19 sample notices (Random.Range on ints excludes the
        // upper bound), then posts the same refresh events that a server reply would.
        int randomCount = UnityEngine.Random.Range(10, 20);
        string title = "公告消息";
        string textStr = "这是一个测试---";

        _model.ClearAllNoticeInfo();
        // Send times start at now and step by 120 per notice, so notice 3 gets now + 360; all the
        // notices share one random reward count from 100 to 1999.
        int sendTime = Utils.Time2Stamp(DateTime.Now);
        int propId = 1;
        int count = UnityEngine.Random.Range(100, 2000);
        int id = 0;
        for (int i = 0; i < randomCount; i++)
        {
            id = i;
            NoticeMessageInfo tmpInfo = new NoticeMessageInfo(id, textStr + i.ToString(), title, sendTime + i * 120, propId, count);
            _model.AddNoticeMessageInfo(tmpInfo);
        }

        //更新信息数量
        EventManager.PostEvent(Evt.CMD_REFRESH_MESSAGE_INFO, _model.GetUnReadNoticeMessageCount());
        EventManager.PostEvent(Evt.CMD_REFRESH_NOTICE_MESSAGE_INFO_UNREAD_NUM, _model.GetUnReadNoticeMessageCount());
    }

    private void InitNoticeMessageInfo(Hashtable inTbl)
    {
        // Without an annInfo key nothing changes and no event is posted. With the key the list is
        // cleared first, so a value that is not a list leaves the list empty and still posts the
        // refresh events.
        if (inTbl.Contains("annInfo"))
        {
            ArrayList annInfo = inTbl["annInfo"] as ArrayList;
            _model.ClearAllNoticeInfo();
            if (annInfo != null)
            {
                for (int i = 0; i < annInfo.Count; i++)
                {
                    Hashtable tmpHt = annInfo[i] as Hashtable;
                    // Every entry needs Id, Title, Msg, BeginTime, ExType and ExValue; ExType and
                    // ExValue become the notice's prop id and count.
                    int noticeId = int.Parse(tmpHt["Id"].ToString());
                    string title = tmpHt["Title"].ToString();
                    string text = tmpHt["Msg"].ToString();
                    int sendTime = int.Parse(tmpHt["BeginTime"].ToString());
                    int propId = int.Parse(tmpHt["ExType"].ToString());
                    int propNum = int.Parse(tmpHt["ExValue"].ToString());
                    NoticeMessageInfo info = new NoticeMessageInfo(noticeId, text, title, sendTime, propId, propNum);
                    _model.AddNoticeMessageInfo(info);
                }
                // The list is sorted once, after all entries are added.
                _model.NoticeMessageInfoList = _model.SortNoticeMessageInfos(_model.NoticeMessageInfoList);
            }
            // Both events carry the unread notice count, not the overall count that
            // InitDonateMessageInfo posts.
            EventManager.PostEvent(Evt.CMD_REFRESH_MESSAGE_INFO, _model.GetUnReadNoticeMessageCount());
            EventManager.PostEvent(Evt.CMD_REFRESH_NOTICE_MESSAGE_INFO_UNREAD_NUM, _model.GetUnReadNoticeMessageCount());
        }
    }
    public void GetNoticeInfoGood(int msgId)
    {
        Hashtable pkg = Packing.GetNoticeGood(msgId);
        Utils.GetNetwork().SendPacket(pkg);
    }

    /// <summary>
    /// 查看公告消息的领奖信息
    /// </summary>
    public void CheckNoticeInfoGood(int msgId)
    {
        Hashtable pkg = Packing.CheckNoticeGood(msgId);
        Utils.GetNetwork().SendPacket(pkg);
    }

    private void CheckNoticeInfoGoodBack(Hashtable tbl)
    {
        // Replies that arrive outside the game hall scene are dropped.
        if (Application.loadedLevel != (int)SceneStateType.GameHall)
        {
            return;
        }
        int ret = int.Parse(tbl["ret"].ToString());
        if (ret == 0)
        {
            int draw = int.Parse(tbl["draw"].ToString());
            // The reply carries no message id, so the notice is found by the model's
            // isCheckingMsgId; that field must hold the id that was sent with CheckNoticeInfoGood.
            NoticeMessageInfo tmpInfo = _model.GetNoticeMessageInfo(_model.isCheckingMsgId);

            // A draw value other than 0 or 1 leaves IsDraw as it was, but the notice still becomes
            // the current one.
            if (draw == 0)
            {
                tmpInfo.IsDraw = false;
            }
            else if (draw == 1)
            {
                //表示已经领了
                tmpInfo.IsDraw = true;
            }
            _model.CurrentNoticeMessageInfo = tmpInfo;
        }
        else {
            Debug.LogError("check noticeMessage fail!" + ret.ToString());
        }
    }
}
