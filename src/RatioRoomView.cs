/*
 * Drives the ratio-room hall: it picks a room group from a bet and sends the enter-room packets.
 * On level load, InitData resets the shared "Fish_Scene" object and caches its TouchEvent. Clicks
 * arrive as ROOM_CLICK_GROUPSCENE events and pass the _bReceiveClick gate before
 * BtnRoomGroupLabelOnClick checks money and maps the bet to a RoomGroup key. QuickEnterOnClick
 * then asks the server for a fast enter. The curtain events toggle TouchEvent input, and
 * CMD_DISPLAY_HALL_ROOM_GROUP marks room info ready once the current group matches an entry in the
 * model's parallel bet and room-type lists.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RatioRoomView : ViewBase 
{
    private Network _network;

    private RatioRoomModel _ratioRoomModel;

    private RatioRoomCtrl _ratioRoomCtrl;

    private const int NUM_OF_GROUPS = 5;
    PlayerModel _playModel;
    /// <summary>
    /// One-shot gate for group clicks: a handled click closes it, and LevelInit, LevelQuit,
    /// CMD_DISABLE_CURTAIN (only when a TouchEvent is cached) and a network disconnect reopen it.
    /// </summary>
    private bool _bReceiveClick = false;
    private GameObject _fishScene;

    private TouchEvent _touchEvent;

    public override void PostInit()
    {
        _ratioRoomModel = GetModel<RatioRoomModel>();
        _ratioRoomCtrl = GetControl<RatioRoomCtrl>();
        _playModel = GetModel<PlayerModel>();
        this.SetSceneLevel(1);
        
        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);

        EventManager.RegisterEvent(Evt.CMD_DISPLAY_HALL_ROOM_GROUP, this);
        EventManager.RegisterEvent(Evt.CMD_DISPLAY_HALL_ROOM, this);
        EventManager.RegisterEvent(Evt.CMD_ENTER_HALL_INVEST_ONLOOKING, this);
        EventManager.RegisterEvent(Evt.CMD_DISPLAY_HALL_GROUPLABEL, this);

        EventManager.RegisterEvent(Evt.ROOM_CLICK_GROUPSCENE, this);
        EventManager.RegisterEvent(Evt.CMD_DISABLE_CURTAIN, this);
        EventManager.RegisterEvent(Evt.CMD_ENABLE_CURTAIN, this);
        
        EventManager.RegisterEvent(Evt.NET_STATE_DISCONNECTED, this);
    }

    protected override void LevelInit()
    {
        InitData();
    }

    protected override void LevelQuit()
    {
        _bReceiveClick = true;
    }

    /// <summary>
    /// Returns the index i where RoomGroup[CurGroupId] has both the ratio _fListBex[i] and the room
    /// type _iRoomType[i], or -1 when no index matches; the two lists are read as parallel arrays.
    /// </summary>
    private int GetRealGroupId()
    {
        int id = _ratioRoomModel.CurGroupId;

        for (int i = 0; i < _ratioRoomModel._fListBex.Count; i++)
        {
            if (_ratioRoomModel.RoomGroup[id].ratio == _ratioRoomModel._fListBex[i] &&
                _ratioRoomModel.RoomGroup[id].roomType == _ratioRoomModel._iRoomType[i])
            {
                return i;
            }
        }
        return -1;
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch(evt)
        {
            case Evt.CMD_DISPLAY_HALL_ROOM_GROUP:
                int realGroupId = GetRealGroupId();
                if(realGroupId == -1)
                {
                    Debug.LogError("GroupID is Error");
                    return;
                }

                // The ready flag is raised only after the group is confirmed, so a group missing
                // from the bet lists leaves it false.
                _ratioRoomCtrl.SetRoomInfoReadyFlag(true);
                break;
            case Evt.ROOM_CLICK_GROUPSCENE:
                if(_bReceiveClick)
                {
                    // The event parameter is the bet value, which is later scaled by 0.1 to find
                    // the ratio.
                    BtnRoomGroupLabelOnClick((int)param);
                    _bReceiveClick = false;
                }
                break;
            case Evt.CMD_DISABLE_CURTAIN:
                if(_touchEvent != null)
                {
                    _touchEvent._bIsCurtained = false;
                    _bReceiveClick = true;
                }
                break;
            case Evt.CMD_ENABLE_CURTAIN:
                if(_touchEvent != null)
                    _touchEvent._bIsCurtained = true;
                break;
            case Evt.CMD_ENTER_HALL_INVEST_ONLOOKING:
                EnterOnLookingModel((int)param);
                break;
            case Evt.NET_STATE_DISCONNECTED:
                _bReceiveClick = true;
                break;
        }
    }
   

    /// <summary>
    /// Runs on each level load; the ready flag stays false until CMD_DISPLAY_HALL_ROOM_GROUP
    /// confirms a group.
    /// </summary>
    private void InitData()
    {
        
        _ratioRoomCtrl.SetRoomInfoReadyFlag(false);

        _fishScene = GameObject.Find("Fish_Scene");

        _fishScene.transform.localPosition = Vector3.zero;
        // Resets the scene object to the origin, turned 180 degrees about Y, at unit scale.
        _fishScene.transform.localRotation = Quaternion.Euler(0, 180, 0);
        _fishScene.transform.localScale = Vector3.one;

        _fishScene.SetActive(true);

        _playModel.bOnLookingModel = false;
        _bReceiveClick = true;

        if(_touchEvent == null)
        {
            // Cached once; later loads reuse the same TouchEvent that the curtain events toggle.
            _touchEvent = _fishScene.transform.FindChild("objScenes").GetComponent<TouchEvent>();
        }
    }
    
    public void EnterOnLookingModel(int iRoomid)
    {
        // Requests entry to the given room as an onlooker, passing 99999 as the seat argument and
        // 0 as the game id.
        Hashtable enterRoomtable = Packing.EnterRoom(this.GetModel<PlayerModel>().UserId, iRoomid, 99999, 0);
        Utils.GetNetwork().SendPacket(enterRoomtable);

        _playModel.bOnLookingModel = true;
    }


    public void QuickEnterOnClick()
    {
        _ratioRoomCtrl.SetRoomInfoReadyFlag(false);
        // CurGroupId is the RoomGroup key chosen in BtnRoomGroupLabelOnClick, cast to uint for the
        // packet.
        Utils.GetNetwork().SendPacket(Packing.FastEnterRoom(this.GetModel<PlayerModel>().UserId, (uint)_ratioRoomModel.CurGroupId));

         _playModel.IsEnterPrivateRoom = false;
    }

    /// <summary>
    /// Re-enters the current game, but only if the player can pay one shot at the current
    /// multiplier.
    /// </summary>
    public void ReBackSeat()
    {
        Cannon cannon = ModelMgr.GetModel<CannonModel>().GetCannon(ModelMgr.GetModel<RoomModel>().betX);
        // Cost of one shot, truncated to int: a betX of 10 with a bulletCost of 1.5 gives 15.
        int bet = (int)(ModelMgr.GetModel<RoomModel>().betX * cannon.bulletCost);
        if(!IsEnoughMondyEntryRoom(bet))
        {
            return;
        }
        Hashtable tab = new Hashtable();

        // Game id 1 rejoins by the RoomModel private-room invite code, game id 2 by the
        // BoutryGoldCoinModel code, and any other id by room id and seat.
        if (_playModel.CurrentGameId == 1)
        {
            tab = Packing.EnterPrivateRoom(_playModel.UserId, GetModel<RoomModel>().CurPrivateRoomInfo.InvateCode, _playModel.CurrentGameId, 0u);
        }
        else if (_playModel.CurrentGameId == 2)
        {
            tab = Packing.EnterPrivateRoom(_playModel.UserId, GetModel<BoutryGoldCoinModel>().RoomInvateCoad, _playModel.CurrentGameId, 0u);
        }
        else
        {
            tab = Packing.EnterRoom(_playModel.UserId, ModelMgr.GetModel<RoomModel>().Id, _playModel.SeatId, _playModel.CurrentGameId);
        }
        Utils.GetNetwork().SendPacket(tab);
        _playModel.bOnLookingModel = false;
    }
 
    //进入房间要求金额保证大于一炮的伤害
    private bool IsEnoughMondyEntryRoom(int fbet)
    {
        // When the balance is short, it shows a recharge notice for 2 seconds in size-30 text and
        // posts CMD_DISABLE_CURTAIN so the UI becomes usable again.
        if(_playModel.Money < fbet)
        {
            MessageInfo info = new MessageInfo();
            info.stayTime = 2;
            info.fontSize = 30;
            info.text = Word.RECHARGE_NOTICE_FOR_FORMAL;
            EventManager.PostEvent(Evt.SHOW_MSG_PLUS, info);
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN,null);
            return false;
        }
        return true;
    }
    public void BtnRoomGroupLabelOnClick(int fbet)
    {
        if (!IsEnoughMondyEntryRoom(fbet))
        {
            return;
        }
        // The raw bet is stored on the main object before the lookup, so it is set even when no
        // matching ratio is found.
        Utils.GetMain().nextId = fbet; 
        // The bet is scaled by 0.1 and looked up by exact float equality, so a bet of 10 searches
        // for a ratio of 1.0.
        int betIndex = _ratioRoomModel._fListBex.IndexOf((float)fbet * 0.1f);
        if(betIndex == -1)
        {
            Debug.Log("find betIndex error");
            return;
        }
        _ratioRoomCtrl.SetRoomInfoReadyFlag(false);

        // If no RoomGroup matches both ratio and room type, the key stays 0 and the fast enter
        // goes to group 0.
        int id = 0;

        foreach(KeyValuePair<int, RoomGroup> kvp in _ratioRoomModel.RoomGroup)
        {
            if (kvp.Value.ratio == _ratioRoomModel._fListBex[betIndex] && kvp.Value.roomType == _ratioRoomModel._iRoomType[betIndex])
             {
                 id = kvp.Key;
                 break;
             }
        }
      
        _ratioRoomModel.CurGroupId = id;

        this.QuickEnterOnClick();
    }
}
