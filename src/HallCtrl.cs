/*
 * Drives the client's connection, login and hall-entry flow by reacting to network and level
 * events posted through EventManager. PostInit caches the network, notice control and models and
 * registers for those events, and ProcessEvent then dispatches each one. A transfer-server
 * connection sends a transfer login, a game-server connection sends a login, a successful login
 * reply sends a start-game request, and a successful start-game or hall-enter reply loads scene 1
 * and requests hall info. Once level 1 reports loaded, three base-info requests go out and their
 * replies are handed to MainBaseInfo. Login failures and the start-game timeout go to
 * HandleDisconnectInfo, which reads the disconnectReason set from the login reply; _bIsReLoginType
 * and Main's bRelogin decide which credential is sent and whether a seat is restored after the
 * hall loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// ProcessEvent is the single entry point for every event this controller registers for, so each
/// event's handling lives in its switch.
/// </summary>
public class HallCtrl : ControlBase, EventManager.EventProcessInterface
{
    /// <summary>
    /// Must run before any registered event is posted, because the handlers use the network, notice
    /// control and models cached here.
    /// </summary>
    public override void PostInit()
    {
        this._network = Utils.GetNetwork();
        this._noticeCtrl = base.GetControl<NoticeCtrl>();
        this._playerModel = base.GetModel<PlayerModel>();
        this._fishModel = base.GetModel<FishModel>();
        EventManager.RegisterEvent(Evt.NET_STATE_CONNECTED_TRANSFER, this);
        EventManager.RegisterEvent(Evt.NET_STATE_CONNECTED, this);
        EventManager.RegisterEvent(Evt.NET_STATE_DISCONNECTED, this);
        EventManager.RegisterEvent(Evt.NET_CMD_REMOTE_SERVER_DISCONNECTED, this);
        EventManager.RegisterEvent(Evt.NET_CMD_KICK_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_LOGIN_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_START_GAME_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_ENTER_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_INFO_GET_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_FISH_TYPE_GET_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
        EventManager.RegisterEvent(Evt.CMD_NET_V_HALL_DIAMONGS_GET_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_NET_V_HALL_PROPTYPE_GET_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_NET_V_HALL_PROPGOODS_GET_BACK, this);
        EventManager.RegisterEvent(Evt.NET_STATE_CONNECTED_NOTIFY, this);
    }

    /// <summary>
    /// Set only from a failed login reply and read by HandleDisconnectInfo; while it stays unknown,
    /// failures take the default reconnect or login-fail path.
    /// </summary>
    private DisconnectReason disconnectReason = DisconnectReason.unknown;

    /// <summary>
    /// Drops both the game and transfer connections, resets bRelogin to 0 and reconnects only to
    /// the transfer server; the transfer login itself is sent later by StartTransfer, when
    /// NET_STATE_CONNECTED_TRANSFER arrives.
    /// </summary>
    public void ChangeAccountLogin()
    {
        ReconnectTips.Instance.bShowReconnect = false;
        Utils.GetNetwork().DisconnectFromServer();
        Utils.GetNetworkTransfer().DisconnectFromServer();
        Utils.GetMain().StopPing_Trans();
        Utils.GetMain().bRelogin = 0;
        this._playerModel.Account = PlayerPrefs.GetString("UID");
        PlayerModel.NickName = this._playerModel.Account;
        // A non-null changeServerIp takes precedence over the configured transfer address, while
        // the port is transferServerPort in both cases.
        if (Config.changeServerIp != null)
        {
            Utils.GetNetworkTransfer().ConnectToServerTrans(Config.changeServerIp, Config.transferServerPort);
        }
        else
        {
            Utils.GetNetworkTransfer().ConnectToServerTrans(Config.transferServerIp, Config.transferServerPort);
        }
        this._noticeCtrl.ShowNoticeText(Word.LOGIN_NOTICE, true, 10.0f, null);
    }
    
    /// <summary>
    /// Unlike ChangeAccountLogin, this leaves the game connection alone and sets bRelogin to 2,
    /// which LoadHallScene later checks to restore the seat and set returnHall.
    /// </summary>
    public void Relogining()
    {
        Utils.GetNetworkTransfer().DisconnectFromServer();
        Utils.GetMain().StopPing_Trans();
        Utils.GetMain().bRelogin = 2;
        this._playerModel.Account = PlayerPrefs.GetString("UID");
        PlayerModel.NickName = this._playerModel.Account;
        if (Config.changeServerIp != null)
        {
            Utils.GetNetworkTransfer().ConnectToServerTrans(Config.changeServerIp, Config.transferServerPort);
        }
        else
        {
            Utils.GetNetworkTransfer().ConnectToServerTrans(Config.transferServerIp, Config.transferServerPort);
        }
        this._noticeCtrl.ShowNoticeText(Word.LOGIN_NOTICE, true, 10.0f, null);
    }

    /// <summary>
    /// Yields one frame at a time until Main.gameInitDone, so a connection that completes during
    /// startup still logs in once initialisation ends.
    /// </summary>
    private IEnumerator StartTransfer()
    {
        while (!Main.gameInitDone)
        {
            yield return null;
        }

        // The stored TOKEN is rewritten without hyphens, for example "ab-cd" becomes "abcd", so
        // later reads see the same value and running this again changes nothing.
        PlayerPrefs.SetString("TOKEN", PlayerPrefs.GetString("TOKEN").Replace("-", string.Empty));
        // The transfer login identity is the PID and UID strings joined with no separator.
        Packing.LoginTransfer(PlayerPrefs.GetString("PID") + PlayerPrefs.GetString("UID"), PlayerPrefs.GetString("TOKEN"));
    }

    private IEnumerator StartLogin()
    {
        while (!Main.gameInitDone)
        {
            yield return null;
        }

        // On a relogin the UserToken saved from the last start-game reply is sent in place of the
        // password.
        Hashtable tbl = Packing.Login(this._playerModel.Account, this._bIsReLoginType ? this._playerModel.UserToken : this._playerModel.Pass, PlayerModel.ProductId, this._playerModel.PidToken, this._bIsReLoginType, string.Empty);
        Debug.Log((object)string.Format("_playerModel.Account:{0}", this._playerModel.Account));
        // The timer starts before the packet is sent, so its window covers login, start game and
        // the hall load; the finished flag is set only at the end of LoadHallScene.
        this.StartGameTiming();
        this._network.SendPacket(tbl);
    }

    /// <summary>
    /// Each call starts a new timing coroutine, and all running ones read the same
    /// _bStartGameFinshed flag.
    /// </summary>
    public void StartGameTiming()
    {
        _bStartGameFinshed = false;
        Utils.GetMain().StartCoroutine(CaculatStartGameTime());
    }

    /// <summary>
    /// The check comes before each one-second wait, so with a 12 second limit the timeout branch
    /// runs after twelve waits if the flag is still false; once the flag is true, the loop exits
    /// quietly at its next check.
    /// </summary>
    private IEnumerator CaculatStartGameTime()
    {
        float TempTimeoutTime = 0;
        while (!_bStartGameFinshed)
        {
            if (TempTimeoutTime >= STARTGAME_TIME_OUT)
            {
                // Only when returning to the hall is the game connection dropped here, with the
                // reconnect prompt enabled first.
                if (this._playerModel.returnHall)
                {
                    ReconnectTips.Instance.bShowReconnect = true;
                    this._network.DisconnectFromServer();
                }
                HandleDisconnectInfo();
                break;
            }

            yield return new WaitForSeconds(1);
            TempTimeoutTime++;
        }
    }

    /// <summary>
    /// param depends on the event: a Hashtable for server replies, an int for CMD_LEVEL_LOADED and
    /// a bool for NET_STATE_CONNECTED_NOTIFY, and each cast throws if it gets another type.
    /// </summary>
    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.NET_STATE_CONNECTED_TRANSFER :
                Utils.GetMain().StartCoroutine(this.StartTransfer());
                Config.pause = false;
                break;

            case Evt.NET_STATE_CONNECTED:
                Utils.GetMain().StartCoroutine(this.StartLogin());
                break;

            // A disconnect only pauses, mutes and clears fish here; any prompt comes from the
            // reconnect or timeout paths.
            case Evt.NET_STATE_DISCONNECTED:
                Debug.Log("DisConnected game pause");
                Config.pause = true;
                Config.muteGame(true);

                // clear all fish
                this.GetControl<ActiveFishCtrl>().ClearAllFishs();
                break;

            case Evt.NET_CMD_REMOTE_SERVER_DISCONNECTED:
                HandleDisconnectInfo();               
                break;

            case Evt.NET_CMD_KICK_BACK:
                // The confirm dialog's callback is ExitGame, so accepting it quits the
                // application.
                ConfirmMessage kickMessage = new ConfirmMessage(Word.KICK, true, new Func<object[], bool>(ExitGame), null, "确定");
                EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, kickMessage);
                Debug.LogError("KICK!");
                break;

            case Evt.NET_CMD_LOGIN_BACK:
                // Login replies are handled only when AutoLogon is set; otherwise this event does
                // nothing. A ret of 0 means success.
                if (this._playerModel.AutoLogon) {
                    Hashtable obj2 = (Hashtable)param;
                    int num2 = int.Parse(obj2["ret"].ToString());
                    if (num2 != 0) {
                        string l = obj2["msg"].ToString();
                        Debug.LogError(string.Format("[HuntingCtrl] Login failed. Code: {0}, Msg:{1}", num2, l));
                        
                        // The login-screen notice appears only on a first login; relogin failures
                        // are reported through HandleDisconnectInfo alone.
                        if (!this._bIsReLoginType)
                        {
                            LoginView.Instance.ShowLoginNotice(Word.LOGIN_FAIL_TIP, 3.0f);
                        }
                        
                        // version.error maps to versionMismatch, and both password.error and
                        // account.invalid map to passwordIncorrect; any other message leaves the
                        // reason as it was, normally unknown.
                        if(l == "version.error")
                        {
                            disconnectReason = DisconnectReason.versionMismatch;
                        }
                        else if (l == "password.error")
                        {
                            disconnectReason = DisconnectReason.passwordIncorrect;
                        }
                        else if (l == "account.invalid")
                        {
                            disconnectReason = DisconnectReason.passwordIncorrect;
                        }

                        Config.pause = true;
                        Config.muteGame(true);

                        HandleDisconnectInfo();
                    }
                    else {
                        // userId, loginId and key must each be present and numeric, or parsing
                        // throws before the start-game request is sent.
                        this._playerModel.UserId = int.Parse(obj2["userId"].ToString());
                        this._playerModel.LoginId = int.Parse(obj2["loginId"].ToString());
                        this._playerModel.Key = int.Parse(obj2["key"].ToString());
                        // Clearing this means the next StartLogin sends the password again unless
                        // Reconnect sets the flag first.
                        this._bIsReLoginType = false;
                        this._playerModel.SavePlayer();
                        MyDebug.SetUserId(this._playerModel.UserId.ToString());
                        this.SaveAccount();

                        // The start-game request uses the ids just received from the login reply.
                        Hashtable tbl2 = Packing.StartGame(
                            this._playerModel.UserId, 
                            this._playerModel.LoginId, 
                            1);
                        this._network.SendPacket(tbl2);
                        Debug.Log("[----4----]Login Succed,Start Start Game");
                        Config.pause = false;
                    }
                }
                break;

            case Evt.NET_CMD_START_GAME_BACK:   
                // The timer reset runs before the result is checked, so it happens on success and
                // on failure.
                TimerMgt.reset();
                Hashtable obj3 = (Hashtable)param;
                int num3 = int.Parse(obj3["ret"].ToString());
                if(obj3.ContainsKey("cannonSpeed"))
                {
                    int num4 = int.Parse(obj3["cannonSpeed"].ToString());
                }
                
                if(num3 != 0) {
                    string msg = obj3["msg"].ToString();
                    Debug.LogError(string.Format("[HuntingCtrl] Start Game failed. Code: {0}, Msg:{1}", num3, msg));

                    // On failure the start-game timer is not stopped, because only LoadHallScene
                    // sets the finished flag, so it still reaches HandleDisconnectInfo when it
                    // expires.
                    if (this._playerModel.returnHall)
                    {
                        // Outside scene 0 a failed return shows the reconnect prompt; in scene 0
                        // the network is marked disconnected and a notice is shown.
                        if (SceneManager.GetActiveScene().buildIndex != 0)
                        {
                            ReconnectTips.Instance.bShowReconnect = true;
                            ReconnectTips.Instance.SetState();
                        }
                        else
                        {
                            _network.SetConnectState(false);
                            this._noticeCtrl.ShowNoticeText(Word.GAMESTART_ERROR_TIP, true, 3.0f, null);
                        }
                    }
                    else
                    {
                        LoginView.Instance.ShowLoginNotice(Word.GAMESTART_ERROR_TIP, 3.0f);
                    }                
                }
                else {
                    Debug.Log("[----5----] Start Game Succeed");

                    if (this._playerModel.returnHall)
                    {
                        if (SceneManager.GetActiveScene().buildIndex != 0)
                        {
                            ReconnectTips.Instance.bShowReconnect = false;
                            ReconnectTips.Instance.SetState();
                        }
                    }

                    // The token saved here is the credential StartLogin sends on the next relogin.
                    if (obj3.ContainsKey("usertoken"))
                    {
                        this._playerModel.UserToken = obj3["usertoken"].ToString();
                    }

                    Utils.GetMain().StartCoroutine(this.LoadHallScene());
                }
                break;

            case Evt.NET_CMD_HALL_INFO_GET_BACK:
                break;

                case Evt.NET_CMD_HALL_FISH_TYPE_GET_BACK:
                // On success the list under fishTypes goes to FishModel.InitFishData; if it is
                // missing or not an ArrayList, the error is logged and the model is left
                // unchanged.
                Hashtable table6 = (Hashtable) param;
                int num6 = int.Parse(table6["ret"].ToString());
                if (num6 != 0)
                {
                    string text2 = table6["msg"].ToString();
                    Debug.LogError("Hall.fishTypes error");
                }
                else
                {
                    ArrayList fishes = table6["fishTypes"] as ArrayList;
                    if (fishes == null)
                    {
                        Debug.LogError("Hall.fishTypes ret data error");
                    }
                    else
                    {
                        this._fishModel.InitFishData(fishes);
                    }
                }
                break;

            case Evt.CMD_LEVEL_LOADED:
                // param is the loaded level index; only level 1, the scene LoadHallScene loads,
                // triggers the three base-info requests whose replies arrive as the three events
                // below.
                if ((int)param == 1)
                {
                    this.GetDiamonBaseInfo();
                    this.GetPropItemBaseInfo();
                    this.GetGoodItemBaseInfo();
                }
                break;
            case Evt.CMD_NET_V_HALL_DIAMONGS_GET_BACK:
                MainBaseInfo.GetInstance().InitDiamonsBaseInfo(param as Hashtable);  
                break;

                case Evt.CMD_NET_V_HALL_PROPTYPE_GET_BACK:
                MainBaseInfo.GetInstance().InitPropItemBaseInfo(param as Hashtable); 
                break;

                case Evt.CMD_NET_V_HALL_PROPGOODS_GET_BACK:
                 MainBaseInfo.GetInstance().InitGoodItemBaseInfo(param as Hashtable); 
                break;


            // The hall loads only when ret is 0 and changeroom is absent or 0. For example, ret 0
            // with changeroom 2 hides the notice and loads nothing.
            case Evt.NET_CMD_HALL_ENTER_BACK:
                Hashtable table9 = (Hashtable)param;
                int num9 = int.Parse(table9["ret"].ToString());
                int num10 = 0;

                if(table9.ContainsKey("changeroom"))
                {
                    this._noticeCtrl.HideNotice();
                    num10 = int.Parse(table9["changeroom"].ToString());
                }

                if(num9 != 0)
                {
                    string text4 = table9["msg"].ToString();                  
                    Debug.LogError(string.Format("[HuntingCtrl] Start Game failed. Code: {0}, Msg:{1}", num9, text4));
                }
                    
                
                else
                {         
                    if(num10 == 0)
                    {
                        // In the tournament hall a successful enter stops TournamentCtrl instead
                        // of loading the hall scene.
                        if (this._playerModel.SceneId == PlayerScene.SCENE_TOURNAMENT_HALL)
                        {
                            GetControl<TournamentCtrl>().Stop();
                        }
                        else
                        {
                            Utils.GetMain().StartCoroutine(this.LoadHallScene());
                        }
                    }
                }
                break;

            case Evt.NET_STATE_CONNECTED_NOTIFY:
                // The bool is the connect result, true for success, despite the receiving method's
                // name.
                bool param1 = (bool)param;
                this.ConnectedFailed(param1);
                break;
        }
    }

    /// <summary>
    /// On failure a quit dialog is shown only when returning to the hall outside scene 0; otherwise
    /// the failure is only logged.
    /// </summary>
    private void ConnectedFailed(bool ok)
    {
        
        if (!ok)
        {
            if(this._playerModel.returnHall)
            {
                if (SceneManager.GetActiveScene().buildIndex != 0)
                {
                    ConfirmMessage connectedFailedMessage = new ConfirmMessage(Word.CONNECT_ERROR, true, new Func<object[], bool>(ExitGame), null, "确定");
                    EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, connectedFailedMessage);
                }
            }

            Debug.LogError("[WindowLogin] Fail to ReConnect to server!");
            
        }
        else
        {
            Debug.Log("Connect sucess !!");
            this._noticeCtrl.HideNotice();
            Config.pause = false;
            // On success the game is unpaused and the cannon timeout countdown starts again.
            HuntingUI.cannonTimeoutState = CannonTimeoutState.Counting;
        }
    }

    /// <summary>
    /// The hall-info request goes out before level 1 starts loading; the finished flag and SceneId
    /// change only after the asynchronous load completes, which ends the start-game timer.
    /// </summary>
    private IEnumerator LoadHallScene()
    {
        Hashtable outTbl = Packing.GetHallInfo();
        this._network.SendPacket(outTbl);
        yield return Application.LoadLevelAsync(1);
        _bStartGameFinshed = true;
        this._playerModel.SceneId = PlayerScene.SCENE_HALL;

        // bRelogin 2 comes from Relogining or from Reconnect in scene 2 or 4; in that case the
        // seat is restored and the loading display is turned off.
        if (Utils.GetMain().bRelogin == 2)
        {
            ViewMgr.GetView<RatioRoomView>().ReBackSeat();
            this._playerModel.returnHall = true;
            EventManager.PostEvent(Evt.DATA_LOADING, false);
        }
    }

    /// <summary>
    /// Registers the login and kick replies, which PostInit also registers, and then connects to
    /// the game server; the login packet is sent by StartLogin once NET_STATE_CONNECTED arrives.
    /// </summary>
    public void AutoLogon()
    {
        EventManager.RegisterEvent(Evt.NET_CMD_LOGIN_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_KICK_BACK, this);
        bool flag = false;

        if (Config.changeServerIp != null)
        {
            flag = this._network.ConnectToServer(Config.changeServerIp, Config.gameServerPort);
        }
        else
        {
            flag = this._network.ConnectToServer(Config.gameServerIp, Config.gameServerPort);
        }
    }

    /// <summary>
    /// bRelogin becomes 1 in scene 1 and 2 in scenes 2 or 4, where other players' bullets are also
    /// removed; in any other scene it is left unchanged.
    /// </summary>
    public object Reconnect(int index, object param)
    {
        
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            Utils.GetMain().bRelogin = 1;
        }
        else if (SceneManager.GetActiveScene().buildIndex == 2 || SceneManager.GetActiveScene().buildIndex == 4)
        {
            ViewMgr.GetView<CannonView>().RemoveOtherBullet();
            Utils.GetMain().bRelogin = 2;
        }

        // Makes the coming StartLogin send the saved UserToken rather than the password.
        this._bIsReLoginType = true;
        bool flag = false;

        if (Config.changeServerIp != null)
        {
            flag = Utils.GetNetwork().ReConnect(Config.changeServerIp, Config.gameServerPort);
        }
        else
        {
            flag = Utils.GetNetwork().ReConnect(Config.gameServerIp, Config.gameServerPort);
        }
        return null;
    }

    /// <summary>
    /// Bullets and fish are cleared only in scene 2; the logout packet is sent before the network
    /// is marked disconnected and scene 0 is loaded.
    /// </summary>
    public object BackToLogin()
    {
        Config.pause = false;

        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            ViewMgr.GetView<CannonView>().RemoveOtherBullet();
            this.GetControl<ActiveFishCtrl>().ClearAllFishs();
        }

        Hashtable tbl = Packing.LoginOut();
        Utils.GetNetwork().SendPacket(tbl);
        Utils.GetNetwork().SetConnectState(false);
        Utils.GetMain().StopResultBgm();
        Application.LoadLevel(0);
        this._playerModel.SceneId = PlayerScene.SCENE_LOGIN;
        return null;
    }

    /// <summary>
    /// Only sends EnterHall(0); the scene change happens later, when the NET_CMD_HALL_ENTER_BACK
    /// reply arrives.
    /// </summary>
    public object BackToHall(int index, object param)
    {
        Config.pause = false;

        ViewMgr.GetView<CannonView>().RemoveOtherBullet();

        // clear all fish
        this.GetControl<ActiveFishCtrl>().ClearAllFishs();

        Hashtable outTbl = Packing.EnterHall(0);
        Utils.GetNetwork().SendPacket(outTbl);
        return null;
    }

    /// <summary>
    /// Picks the feedback from disconnectReason, and the two specific reasons are reset to unknown
    /// once they have been handled.
    /// </summary>
    private void HandleDisconnectInfo()
    {

        Debug.Log("disconnectReason:" + disconnectReason.ToString());
        switch (disconnectReason)
        {
            case (DisconnectReason.versionMismatch):
                GameObject versionMismatchNotice;
                // The notice is parented by an absolute hierarchy path, so this branch needs that
                // object to exist in the active scene.
                versionMismatchNotice = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Shared/NoticeConfirm")) as GameObject;
                versionMismatchNotice.name = "VersionMismatchNotice";
                versionMismatchNotice.transform.parent = GameObject.Find("/UI Root/Panel-UI/Window-Hunting").transform;
                versionMismatchNotice.transform.localPosition = Vector3.zero;
                versionMismatchNotice.transform.localScale = Vector3.one;

                UILabel label1 = versionMismatchNotice.transform.FindChild("UILabel - Content").GetComponent<UILabel>();
                label1.text = "您的当前版本已经过期，是否要下载新版本？";

                UIButton buttonApply = versionMismatchNotice.transform.FindChild("Button - Apply").GetComponent<UIButton>();
                // Both buttons only destroy the notice; neither of them reconnects or quits.
                EventDelegate.Add(buttonApply.onClick, delegate()
                {
                    Debug.Log("Jump to URL");
                    UnityEngine.Object.DestroyObject(versionMismatchNotice);
                });

                UIButton buttonCancel = versionMismatchNotice.transform.FindChild("Button - Cancel").GetComponent<UIButton>();
                EventDelegate.Add(buttonCancel.onClick, delegate()
                {
                    UnityEngine.Object.DestroyObject(versionMismatchNotice);
                });

                // Each reason is cleared once its notice has been built, so the next
                // disconnect falls back to the default handling.
                disconnectReason = DisconnectReason.unknown;                
                break;
            case (DisconnectReason.passwordIncorrect):
                // Shows the LOGIN_ERROR notice for 10 seconds.
                this._noticeCtrl.ShowNoticeText(Word.LOGIN_ERROR, true, 10.0f, null);
                disconnectReason = DisconnectReason.unknown;
                break;
            default:
                // Outside scene 0 the reconnect prompt is shown; in the login scene a notice is
                // shown and the network is marked disconnected instead.
                if (SceneManager.GetActiveScene().buildIndex != 0)
                {
                    ReconnectTips.Instance.bShowReconnect = true;
                    ReconnectTips.Instance.SetState();
                }
                else
                {
                    this._noticeCtrl.ShowNoticeText(Word.LOGIN_FAIL_TIP, true, 3.0f, null);
                    this._network.SetConnectState(false);
                }
                break;
        }
    }

    /// <summary>
    /// Has the Func&lt;object[], bool&gt; shape ConfirmMessage takes, and returns true after
    /// requesting the quit.
    /// </summary>
    private bool ExitGame(object[] paras)
    {
        Application.Quit();
        return true;
    }

    public object Close(int index, object param)
    {
        // Stops the audio on Main's own audio component.
        Utils.GetMain().audio.Stop();
        return null;
    }

    /// <summary>
    /// Records the current UID and PID as the last account, then adds the UID at index ACCOUNTNUM
    /// if it is not already in the list ACCOUNTUID0 to ACCOUNTUID(n-1).
    /// </summary>
    private void SaveAccount()
    {

        int num = 0;
        // TrimEnd(new char[1]) removes only trailing '\0' characters, since the array's single
        // element is the null character.
        PlayerPrefs.SetString("ACCOUNTLASTUID", PlayerPrefs.GetString("UID").TrimEnd(new char[1]));
        PlayerPrefs.SetString("ACCOUNTLASTPID", PlayerPrefs.GetString("PID").TrimEnd(new char[1]));
        PlayerPrefs.Save();

        if (PlayerPrefs.HasKey("ACCOUNTNUM"))
        {
            num = PlayerPrefs.GetInt("ACCOUNTNUM");

            for (int i = 0; i < num; i++)
            {
                // Only UIDs are compared. For example, with ACCOUNTNUM 2 holding "a" and "b" and a
                // current UID of "c", the loop reaches i = 1 with no match, writes ACCOUNTUID2 =
                // "c" and stores a count of 3. A stored count of 0 skips the loop, and nothing is
                // added.
                if (PlayerPrefs.GetString("ACCOUNTUID" + i) == PlayerPrefs.GetString("UID").TrimEnd(new char[1]))
                {
                    break;
                }
                else if (i == num - 1)
                {
                    PlayerPrefs.SetString("ACCOUNTUID" + num, PlayerPrefs.GetString("UID").TrimEnd(new char[1]));
                    PlayerPrefs.SetString("ACCOUNTPID" + num, PlayerPrefs.GetString("PID").TrimEnd(new char[1]));
                    num++;
                    PlayerPrefs.SetInt("ACCOUNTNUM", num);
                    PlayerPrefs.Save();
                }

            }
        }
        else
        {
            PlayerPrefs.SetString("ACCOUNTUID" + num, PlayerPrefs.GetString("UID").TrimEnd(new char[1]));
            PlayerPrefs.SetString("ACCOUNTPID" + num, PlayerPrefs.GetString("PID").TrimEnd(new char[1]));
            num++;
            PlayerPrefs.SetInt("ACCOUNTNUM", num);
            PlayerPrefs.Save();
           
        }
    }

    public void setOnlook(bool set)
    {
        Debug.Log("set:" + set);
        this._setOnlook = set;
    }
    /// <summary>
    /// Each of these three requests has its reply handled by one of the CMD_NET_V_HALL_* cases in
    /// ProcessEvent.
    /// </summary>
    public void GetDiamonBaseInfo()
    {
        Hashtable hallBaseInfodata = Packing.GetDiamonsBaseInfo();
        Utils.GetNetwork().SendPacket(hallBaseInfodata);
    }

    public void GetPropItemBaseInfo()
    {
        Hashtable hallBaseInfodata = Packing.GetPropIntemBaseInfo();
        Utils.GetNetwork().SendPacket(hallBaseInfodata);
    }

    public void GetGoodItemBaseInfo()
    {
        Hashtable hallBaseInfodata = Packing.GetGoodItemBaseInfo();
        Utils.GetNetwork().SendPacket(hallBaseInfodata);
    }


    private Network _network;
    private NoticeCtrl _noticeCtrl;
    private PlayerModel _playerModel;
    private FishModel _fishModel;
    /// <summary>
    /// Set by Reconnect and cleared after a successful login; it selects UserToken or password in
    /// StartLogin and suppresses the login-screen failure notice.
    /// </summary>
    private bool _bIsReLoginType;
    private bool _setOnlook;

    //for start game time out
    public bool _bStartGameFinshed;
    /// <summary>
    /// Measured in seconds and compared against the number of one-second waits counted in
    /// CaculatStartGameTime.
    /// </summary>
    private float STARTGAME_TIME_OUT = 12f;
}
