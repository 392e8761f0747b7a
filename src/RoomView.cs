/*
 * Routes room network replies to the controllers: enter, quit and room-info pushes go to RoomCtrl,
 * scene-info pushes go to SceneCtrl, and the free-hunter notice ends the private room. It
 * overrides ProcessEvent directly, while the other views override SafeProcessEvent.
 */
using System.Collections;
using UnityEngine;

public class RoomView : ViewBase
{
    private RoomCtrl _ctrl;
    private SceneCtrl _sceneCtrl;

    public override void PostInit()
    {
        _ctrl = GetControl<RoomCtrl>();
        _sceneCtrl = GetControl<SceneCtrl>();
        EventManager.RegisterEvent(Evt.NET_CMD_HALL_ROOM_ENTER_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_ROOM_QUIT_BACK, this);
        EventManager.RegisterEvent(Evt.NET_CMD_PUSH_INFO, this);
        EventManager.RegisterEvent(Evt.NET_CMD_PUSH_SCENE_INFO, this);

        EventManager.RegisterEvent(Evt.CMD_NET_ROOM_FREE_HUNTER_ROOM_BACK, this);
    }

    public override void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.NET_CMD_HALL_ROOM_ENTER_BACK:
                // The parameter is cast with "as", so a parameter that is not a Hashtable reaches
                // the controller as null.
                _ctrl.Enter(param as Hashtable);
                break;
            case Evt.NET_CMD_ROOM_QUIT_BACK:
                _ctrl.Quit(param as Hashtable);
                break;
            case Evt.NET_CMD_PUSH_INFO:
                _ctrl.UpdateRoomInfo(param as Hashtable);
                break;
            case Evt.NET_CMD_PUSH_SCENE_INFO:
                _sceneCtrl.HandleSceneInfo(param as Hashtable);
                break;
            //通知私人场为自由猎手场了
            case Evt.CMD_NET_ROOM_FREE_HUNTER_ROOM_BACK:
                _ctrl.PrivateRoomGameOver();
                break;
        }
    }
}
