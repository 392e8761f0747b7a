/*
 * Applies scene-change messages. SetSceneInfo stores the type, id and time window in SceneModel.
 * HandleSceneInfo then sends the same table to the gambling, ranking, room, competitor and fish
 * controls according to that type. Types other than 1, 2 and 3 only update SceneModel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneCtrl : ControlBase
{
    private GamblingCtrl _gamblingCtrl;
    private RoomRankCtrl _roomRankCtrl;
    private CompetitorCtrl _competitorCtrl;
    private FishCtrl _fishCtrl;
    private RoomCtrl _roomCtrl;

    private SceneModel _model;

    PlayerModel _playerModel;

    public override void PostInit()
    {
        _gamblingCtrl = GetControl<GamblingCtrl>();
        _roomRankCtrl = GetControl<RoomRankCtrl>();
        _competitorCtrl = GetControl<CompetitorCtrl>();
        _fishCtrl = GetControl<FishCtrl>();
        _roomCtrl = GetControl<RoomCtrl>();

        _model = GetModel<SceneModel>() as SceneModel;

        _playerModel = GetModel<PlayerModel>();

    }

    public void HandleSceneInfo(Hashtable tbl)
    {
        uint oldType = SetSceneInfo(tbl);

        // Type 1 unpauses the ranking timer and sets the background index. Type 3 hides the
        // tournament component and adds the table's fish, passing whether the own seat index is
        // above 1.
        switch (_model.sceneType)
        {
            case 2 :
                _gamblingCtrl.SetSceneInfo(tbl);
                break;

            case 1 :
                _gamblingCtrl.QuitScene();

                _roomRankCtrl.PauseTimer(false);
                _roomRankCtrl.SetSceneInfo(tbl);
                _roomCtrl.SetBgIdx(tbl);
                _competitorCtrl.UpdateDetailMoney(tbl);
                break;

            case 3 :
                EventManager.PostEvent(Evt.ROOM_TOURNAMENT_CP_HIDE, null);
                _gamblingCtrl.QuitScene();
                _roomRankCtrl.SetSceneInfo(tbl);
                _competitorCtrl.UpdateDetailMoney(tbl);
                _fishCtrl.AddFish(tbl, (_playerModel.SeatId > 1));
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Coroutine that checks every half second until the player is in the tournament room, then
    /// posts the hide event once.
    /// </summary>
    public System.Collections.IEnumerator HideRoomComponent()
    {
        while (_playerModel.SceneId != PlayerScene.SCENE_TOURNAMENT_ROOM)
        {
            yield return new WaitForSeconds(0.5f);
        }


        EventManager.PostEvent(Evt.ROOM_TOURNAMENT_CP_HIDE, null);
	}

    /// <summary>
    /// Returns the previous type. type, startTime and endTime are required; sceneId is read only
    /// for type 1.
    /// </summary>
    public uint SetSceneInfo(Hashtable tbl)
    {
        uint oldType = _model.sceneType;
        _model.sceneType = uint.Parse(tbl["type"].ToString());
        if (_model.sceneType == 1)
        {
            _model.sceneId = tbl["sceneId"].ToString();
        }
		_model.startTime = uint.Parse (tbl ["startTime"].ToString ());
        _model.endTime = uint.Parse(tbl["endTime"].ToString());

        return oldType;
    }
}
