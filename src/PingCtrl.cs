/// <summary>
/// 心跳协议
/// </summary>
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class PingCtrl : ControlBase, EventManager.EventProcessInterface
{
    //超时时间
    const int _recvTransPingTimeout = 45;
    float _transPingTimer;

    /// <summary>
    /// Seconds without a received packet before Update disconnects.
    /// </summary>
    const int _recvPacketTimeout = 15;

    /// <summary>
    /// Seconds without a received packet before pings start going out; after that a ping repeats
    /// about every _pingDuration seconds.
    /// </summary>
    const int _sendPingPacketTimeout = 8;

    const int _pingDuration = 3;
    float _pingCount;

    float _recvPacketTimer;

    public bool _running = false;
    public bool _runningTrans = false;

    Network _network;

    /// <summary>
    /// Set by the kick reply so that the next disconnect skips the reconnect prompt; each new
    /// connection clears it.
    /// </summary>
    bool _bKikOut = false;
    /// <summary>
    /// The number of packets in a row that each arrived a short interval after the one before.
    /// </summary>
    int count = 0;

    public PingCtrl() { }

    long curRevTime;
    long _oldRevTime;

    /// <summary>
    /// True until the first packet after a connection arrives; that packet only records its
    /// timestamp.
    /// </summary>
    bool isFirst = true;

    public override void PostInit()
    {
        _network = Utils.GetNetwork();
        EventManager.RegisterEvent(Evt.NET_STATE_LOGIN_TRANSFER, this);
        EventManager.RegisterEvent(Evt.NET_STATE_TRANSFER_ENTER_SUCESS, this);
        EventManager.RegisterEvent(Evt.RECV_PKG, this);
        EventManager.RegisterEvent(Evt.NET_STATE_CONNECTED, this);
        EventManager.RegisterEvent(Evt.NET_STATE_DISCONNECTED, this);
        EventManager.RegisterEvent(Evt.NET_CMD_KICK_BACK, this);

        count = 0;
    }

    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.NET_STATE_LOGIN_TRANSFER:
                Utils.GetMain().SendPing_Trans();
                break;
            case Evt.NET_STATE_TRANSFER_ENTER_SUCESS:
                _running = true;
                Reset();
                break;
            case Evt.RECV_PKG:
                {
                    Hashtable tbl = (Hashtable)param;
                    // timeStamp arrives as a double and is truncated to long.
                    curRevTime = (long)(double)tbl["timeStamp"];
                    if (!isFirst)
                    {
                        long t = curRevTime - _oldRevTime;
                        _oldRevTime = curRevTime;
                        // Integer division by 10^9 drops the fraction. A difference of 4.9×10^9
                        // gives 4 and 5.9×10^9 gives 5, and both pass the 5.2 test as short.
                        t = t/1000000000;
                        if (t < 5.2f)
                        {
                            // Three short intervals in a row trigger OnSpeedHackDetected, and each
                            // further short one triggers it again. The break skips Reset, so the
                            // receive timer keeps running through these packets.
                            count++;
                            if (count >= 3)
                            {
                                OnSpeedHackDetected();
                                Debug.LogError("时间间隔:" + t + "  连续次数：" + count);
                            }
                            break;
                        }
                    }
                    // The first packet, or one after a normal interval, ends the streak and
                    // restarts both timers.
                    _oldRevTime = curRevTime;
                
                    isFirst = false;
                    _running = true;
                    count = 0;
                    Reset();
                }
                break;
            // A new connection restarts detection from scratch, so the first packet after it only
            // records a timestamp.
            case Evt.NET_STATE_CONNECTED:
                _running = true;
                _bKikOut = false;
                isFirst = true;
                count = 0;
                _oldRevTime = 0;
                Reset();
                break;
            case Evt.NET_STATE_DISCONNECTED:
                _running = false;
                Disconnect(_bKikOut);
                break;
            case Evt.NET_CMD_KICK_BACK:
                _bKikOut = true;
                break;
        }
    }

    public override void Update()
    {
        if (!_running)
        {
            return;
        }

        //是否超时
        _recvPacketTimer += Time.deltaTime;
        //发送ping包的时候
        if (_recvPacketTimer > _sendPingPacketTimeout)
        {
            // Once 8 seconds pass without a packet, a ping goes out at once because Reset leaves
            // _pingCount at 0. The countdown then re-arms for 3 seconds, so pings go out near 8,
            // 11 and 14 seconds, before the disconnect at 15.
            if (_pingCount <= 0)
            {
                _pingCount = _pingDuration;
                SendPing();
            }
            else
            {
                _pingCount -= Time.deltaTime;
            }
        }

        //断开服务器连接
        if (_recvPacketTimer > _recvPacketTimeout)
        {
            Debug.Log("------ recvPk timeout -------");
            //是否显示重连图标
            ReconnectTips.Instance.bShowReconnect = true;
            // Disconnect clears _running, so Update stops working until a connection, transfer
            // entry or received packet sets it again.
            Disconnect(_bKikOut);
            return;
        }
    }

    //STATE STATE STATE STATE STATE STATE STATE STATE STATE STATE STATE STATE STATE

    public void Disconnect(bool bKikOut = false)
    {
        // On the login scene only a failure notice is shown; on any other scene the reconnect
        // prompt appears unless the player was kicked.
        if (SceneManager.GetActiveScene().buildIndex == (int)SceneStateType.LoginScene)
        {
            LoginView.Instance.ShowLoginNotice(Word.LOGIN_FAIL_TIP, 3f);
        }
        else
        {
            if (!bKikOut)
            {
                //显示重连按钮
                ReconnectTips.Instance.bShowReconnect = true;
                ReconnectTips.Instance.SetState();
            }
        }
        //停止更新
        _running = false;
        // Both paths stop the heartbeat and set the global pause flag.
        Config.pause = true;        //服务器断开,游戏暂停
    }

    //包

    void SendPing()
    {
        Hashtable pkg = Packing.Ping();
        _network.SendPacket(pkg);
    }

    //计数

    void Reset()
    {
        _recvPacketTimer = 0;
        _pingCount = 0;
    }

    public void ResetTrans()
    {
        _transPingTimer = 0;
    }

    //作弊检测
    public void OnSpeedHackDetected()
    {
        Debug.Log("OnSpeedHackDetected：作弊了");
        // Acts only outside the login scene: it closes windows, sets the exception flag, drops the
        // connection, and shows a confirm box whose button calls EixtGame.
        if (Application.loadedLevel != (int)SceneStateType.LoginScene)
        {
            EventManager.PostEvent(Evt.WINDOW_CLOSE, null);
            Config.isException = true;
            Utils.GetNetwork().DisconnectFromServer();
            ConfirmMessage msg = new ConfirmMessage("游戏运行环境异常,游戏将退出", false,
                EixtGame, null, "确定");
            EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, msg);
        }
    }

    /// <summary>
    /// The confirm callback sends a leave request built from the PID and UID strings in
    /// PlayerPrefs, quits the application, and returns true.
    /// </summary>
    bool EixtGame(object[] paras)
    {
		//强制退出后请除服务器的离开转账队列
		Packing.LeaveTransRequest(PlayerPrefs.GetString("PID") + PlayerPrefs.GetString("UID"));
        Application.Quit();
        return true;
    }
}
