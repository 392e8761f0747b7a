/*
 * Shows win columns for the four seats when a fish dies in the single hunting scene. LevelInit
 * finds the four column objects, adds a WinColumn to each, configures them with the room's bet
 * multiplier and a scroll direction, and sets _initDone. FISH_DIE events are ignored until then.
 * Later events are filtered and passed to the active column of the shooter's seat.
 */
using System.Collections;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;
using ArrayList = System.Collections.ArrayList;

public class WinColumnView : ViewBase
{
    private const int seatNum = 4;
    private GameObject[] _winColumnObj = null;
    private WinColumn[] _winColumns = null;
    private bool _initDone = false;
    private CannonCtrl _cannonCtrl;
    private PlayerModel _playerModel;
    private float _iBetx = 1.0f;

    public WinColumnView()
    {

    }
    public override void PostInit()
    {
        _cannonCtrl = GetControl< CannonCtrl>();
        _playerModel = this.GetModel<PlayerModel>();
        SetSceneLevel((int)SceneLevel.SingleHunting);
        EventManager.RegisterEvent(Evt.FISH_DIE, this);
    }

    protected override void LevelInit()
    {
        _winColumnObj = new GameObject[seatNum];
        _winColumns = new WinColumn[seatNum];
        _iBetx = GetModel<RoomModel>().betX;
        for (int i = 0; i < seatNum; ++i)
        {
            _winColumnObj[i] = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting/WinColumn/WinColumn" + (i + 1));
            _winColumns[i] = _winColumnObj[i].AddComponent<WinColumn>();
            // Even seats scroll Right2Left and odd seats Left2Right. Each column gets its widget
            // depth and the room's betX as read at level start.
            _winColumns[i].InitData(i, i < 2 ? 1 : 1, i % 2 == 0 ? WinColumn.ShiftDirection.Right2Left : WinColumn.ShiftDirection.Left2Right, _winColumnObj[i].GetComponent<UIWidget>().depth, _iBetx);
        }

        // Set only after all four columns exist, so FISH_DIE never touches a partly built array.
        this._initDone = true;
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.FISH_DIE:
                {
                    // Deaths of ENRAGE_3 fish, and all deaths while the player is in looking mode,
                    // show no column.
                    if (!_initDone) break;

                    FishDieInfo dieInfo = param as FishDieInfo;
                    if (dieInfo == null)
                    {
                        Debug.LogError("param error for evt:" + evt.ToString());
                        break;
                    }
                    if (dieInfo.typeId == (int)FishType.ENRAGE_3)
                        break;

                    if (!_playerModel.bOnLookingModel)
                        DisplayWinColumn(dieInfo);
                }
                break;
        }
    }

    private void DisplayWinColumn(FishDieInfo dieInfo)
    {
        // A user with no seat gives -1 and is skipped. Other values index the four columns, and a
        // hidden column ignores the event.
        int seatNo = _cannonCtrl.GetSeatNo(dieInfo.userId);
        if (seatNo == -1) return;

        if (_winColumns[seatNo].gameObject.activeSelf)
            _winColumns[seatNo].FishDie(dieInfo);
    }
}
