/// <summary>
/// 玩家控制器
/// </summary>

using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerCtrl : ControlBase, EventManager.EventProcessInterface
{
    // netCmd
    Network _network;

    //玩家模型
    PlayerModel _playerModel;

    //玩家信息更新时间
    private const int _playerTimeout = 150;
    /// <summary>
    /// Seconds since the last periodic user info request; the count grows every frame, even while
    /// the refresh is paused.
    /// </summary>
    private float _playerTimer;

    /// <summary>
    /// Cleared when the match list scene loads and set again when the game hall loads.
    /// </summary>
    private bool _running = true;

    public PlayerCtrl()
    {
    }

    public override void PostInit()
    {
        _playerModel = GetModel<PlayerModel>();
        _network = Utils.GetNetwork();
        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_PLAYER_INFO_GET_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_NET_ROOM_BAG_GET_BACK, this);
    }

    public override void Update()
    {
        _playerTimer += Time.deltaTime;

        // The timer keeps counting while the refresh is paused or the player is outside the hall.
        // So once more than 150 seconds have passed, the first frame that qualifies sends a
        // request at once.
        if (_running && _playerModel.SceneId == PlayerScene.SCENE_HALL && _playerTimer > _playerTimeout)
        {
            GetPlayerInfo();
            _playerTimer = 0;
        }
    }

    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_LEVEL_LOADED:
                int level = (int)param;
                // Levels other than these two leave the refresh state unchanged. Entering the hall
                // also requests user info at once, without resetting the timer.
                if (level == (int)SceneStateType.MatchList)
                {
                    _running = false;
                }
                else if (level == (int)SceneStateType.GameHall)
                {
                    _running = true;
                    GetPlayerInfo();
                }
                break;
            case Evt.NET_CMD_HALL_PLAYER_INFO_GET_BACK:
                {
                    // Replies are ignored while the scene type is the match room and the match
                    // list scene is active.
                    if (this.GetModel<SceneModel>().sceneType == (uint)SceneType.DEVCLIENT_SCENETYPE_MATCHROOM)
                    {
                        if (SceneManager.GetActiveScene().buildIndex == (int)SceneStateType.MatchList)
                        {
                            break;
                        }
                    }
                    Hashtable tbl = (Hashtable)param;

                    if (tbl.Contains("userInfo"))
                    {
                        Hashtable userInfo = tbl["userInfo"] as Hashtable;
                        if (userInfo != null)
                        {
                            // The keys id, proxy, almsnumber, diamonds, presentpwd, telnphone,
                            // cash, name and nick are required. The keys photourl and trycash are
                            // optional, and trycash defaults to 0.
                            _playerModel.UserId = int.Parse(userInfo["id"].ToString());
                            _playerModel.UserProxy = userInfo["proxy"].ToString();
                            _playerModel.UserAlmsNumber = int.Parse(userInfo["almsnumber"].ToString());
                            _playerModel.UserDiamonds = int.Parse(userInfo["diamonds"].ToString());
                            _playerModel.UserPresentPwd = userInfo["presentpwd"].ToString();
                            _playerModel.UserTelephone = userInfo["telnphone"].ToString();
                            if (userInfo.ContainsKey("photourl"))
                            {
                                _playerModel.Photourl = userInfo["photourl"].ToString();
                            }
                            // Bag items in the same userInfo are applied before the money fields
                            // are set.
                            this.InitPropBagData(userInfo);
                            double cash = double.Parse(userInfo["cash"].ToString());
                            float trycash = 0;
                            if (userInfo.ContainsKey("trycash"))
                            {
                                trycash = float.Parse(userInfo["trycash"].ToString());
                            }
                            _playerModel.TryMoney = trycash;
                            _playerModel.Money = cash;
                            _playerModel.UserName = userInfo["name"].ToString();
                            // NickName is set on the PlayerModel type, not on the instance.
                            PlayerModel.NickName = userInfo["nick"].ToString();

                            // The display event goes out only when userInfo was parsed, while the
                            // data update event below goes out for every reply that passes the
                            // scene check.
                            EventManager.PostEvent(Evt.CMD_DISPLAY_HALL_PLAYER_INFO, null);
                        }
                    }
                    EventManager.PostEvent(Evt.DATA_UPDATE_HALL_PLAYER_INFO, null);
                    break;
                }
            case Evt.CMD_NET_ROOM_BAG_GET_BACK:
                {
                    Hashtable rootHt = param as Hashtable;
                    // The bag is applied only when ret is zero; it sits under userInfo, the same
                    // as in the player info reply.
                    int retStr = int.Parse(rootHt["ret"].ToString());
                    if (retStr == 0)
                    {
                        Hashtable userInfo = rootHt["userInfo"] as Hashtable;
                        this.InitPropBagData(userInfo);
                    }
                    break;
                }
        }
    }

    private void GetPlayerInfo()
    {
        Hashtable pkg = Packing.GetUserInfo();
        _network.SendPacket(pkg);

    }

    /// <summary>
    /// 总资产
    /// </summary>
    /// <returns></returns>
    public double GetPlayerMoney()
    {
        // Returns the cash value stored by the last player info reply.
        return _playerModel.Money;
    }
    /// <summary>
    /// 把背包数据保存下来
    /// </summary>
    /// <param name="tbl"></param>
    public void InitPropBagData(Hashtable tbl)
    {
        // A null table, or one without a bag list, changes nothing. Each entry passes its Id and
        // Num to UpdatePropItem, and this method leaves items that are not in the list alone.
        if (tbl != null)
        {
            ArrayList props = tbl["bag"] as ArrayList;
            if (props != null)
            {
                int propId = 0;
                int count = 0;
                for (int i = 0; i < props.Count; i++)
                {
                    Hashtable tmpHt = props[i] as Hashtable;
                    propId = int.Parse(tmpHt["Id"].ToString());
                    count = int.Parse(tmpHt["Num"].ToString());
                    _playerModel.UpdatePropItem(propId, count);
                }
            }
        }
    }

    public void ledAmlsMoney()
    {
        Hashtable pkg = Packing.RequestLedAmlsMoney();
        _network.SendPacket(pkg);        
    }
}
