/*
 * Sends announcements as on-screen messages. Update checks AnnounceModel.ListMsg about every 0.8
 * seconds while _running is true, and posts SHOW_MSG_PLUS for each message whose next show time
 * has passed. Loading the Game layer stops this and loading the Hall layer starts it again.
 * Broadcast messages are queued in QueMsgs and CMD_DISPLAY_HALL_ANNOUNCE is posted.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 纯粹是为了发公告
/// </summary>
public class AnnounceCtrl : ControlBase, EventManager.EventProcessInterface
{
    Network _network;
    AnnounceModel _model; 

    /// <summary>
    /// Seconds between checks of the announcement list.
    /// </summary>
    const float _announceTimeout = 0.8f;
    float _announceTimer = 0.0f;
    bool _running = true;

    public AnnounceCtrl()
    {
    }

    public override void PostInit()
    {
        _network = Utils.GetNetwork();
        _model = GetModel<AnnounceModel>();

        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_ANN_GET_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_JP1_WINPARTY_FISHBEATDEATH_BROADCAST, this);
    }

    public override void Update()
    {
        // The timer keeps counting while stopped, so the first Update after returning to the hall
        // checks at once; the reset to 0 drops any overshoot past 0.8.
        _announceTimer += Time.deltaTime;
       
        if (_running && _announceTimer > _announceTimeout)
        {
            SendAnnouceMsg(Time.time);
            _announceTimer = 0;
        }
    }

    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_LEVEL_LOADED:
                // Other layers leave _running as it was.
                if ((int)param == (int)EnumLayerID.Game)
                {
                    _running = false;
                }
                else if ((int)param == (int)EnumLayerID.Hall)
                {
                    _running = true;
                }
                break;
            case Evt.NET_CMD_JP1_WINPARTY_FISHBEATDEATH_BROADCAST:
                {
                    Hashtable hash = (Hashtable)param;
                    if (hash.ContainsKey("msg") && hash["msg"]!=null && hash.ContainsKey("type"))
                    {
                        int type = int.Parse(hash["type"].ToString());

                        // Broadcast types 3 and 4 are dropped; any other type is queued with its
                        // number prefixed to the message text.
                        if (type==3 || type==4)
                        {
                            break;
                        }

                        _model.QueMsgs.Enqueue(type.ToString() + hash["msg"].ToString());

                        EventManager.PostEvent(Evt.CMD_DISPLAY_HALL_ANNOUNCE, null);
                    }
                        
                }
                break;
        }
    }

    /// <summary>
    /// Each message is shown when fTime passes its lastShowTime and is then rescheduled fRate
    /// seconds later. For example, at fTime 100 with lastShowTime 98 and fRate 30, it shows now and
    /// next becomes due after 130.
    /// </summary>
    public void SendAnnouceMsg(float fTime)
    {
        for (int i = 0; i < _model.ListMsg.Count; i++)
        {
            AnnounceMsg msg = _model.ListMsg[i];
            if (fTime > msg.lastShowTime)
            {
                MessageInfo info = new MessageInfo();
                info.stayTime = 3;
                info.fontSize = 20;
                info.text = msg.msg;
                msg.lastShowTime = msg.fRate + fTime;
                EventManager.PostEvent(Evt.SHOW_MSG_PLUS, info);
            }
        }
    }
}
