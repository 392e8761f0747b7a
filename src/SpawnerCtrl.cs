/*
 * Turns the fish list from FishCtrl into scene objects each frame while a fishing level is loaded.
 * It loads and caches one prefab per fish type, places a copy at the first point of the fish's
 * curve, registers it with ActiveFishCtrl and initialises it. Alerts are posted for bomb and boss
 * fish, and a fish matching the auto-fishing lock target is marked as locked. It also listens for
 * the scene-switch event to reset the bonus position.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class SpawnerCtrl : ControlBase, EventManager.EventProcessInterface
{

    private string fishBundleName = string.Empty;


    ActiveFishCtrl _activeFishCtrl;
    FishCtrl _fishCtrl;
    PlayerModel _playerModel;


    private Vector3 _bonusPos;
    /// <summary>
    /// Prefab cache keyed by fish typeId, filled lazily in Update.
    /// </summary>
    Dictionary<int, GameObject> _fishObjDict;


    Transform _MinFishPos;
    Transform _FishPan;
    private AutoFishingModel _autoFishingModel;

    public override void PostInit()
    {
        _activeFishCtrl = GetControl<ActiveFishCtrl>();
        _fishCtrl = GetControl<FishCtrl>();
        _playerModel = GetModel<PlayerModel>();
        _autoFishingModel = GetModel<AutoFishingModel>();
        _fishObjDict = new Dictionary<int, GameObject>();
        EventManager.RegisterEvent(Evt.LOGIC_SCENCE_SWITCH_UPDATEUI, this);
    }
    public void ProcessEvent(Evt evt, object param)
    {

        switch (evt)
        {
            case Evt.LOGIC_SCENCE_SWITCH_UPDATEUI:
                if (UnityEngine.Application.loadedLevel == (int)Config.SceneIndex.FishingIndex)
                {
                    _bonusPos = Vector3.zero;
                }
                break;
        }
    }

    public GameObject GetFishObj(int typeId)
    {
        // A type that has never been spawned is not in the dictionary, so the indexer throws
        // KeyNotFoundException.
        return _fishObjDict[typeId];
    }

    public override void Update()
    {
        // Runs only at the fishing scene index or build index 5.
        if ((UnityEngine.Application.loadedLevel != (int)Config.SceneIndex.FishingIndex) && (UnityEngine.Application.loadedLevel != 5))
        {
            return;
        }


        List<Fish> activeFishs = _fishCtrl.GetActiveFishs();

        if (activeFishs == null || activeFishs.Count == 0)
        {
            return;
        }

        // Nothing is spawned in a frame where ActiveFishCtrl refuses new fish.
        if (!_activeFishCtrl.CanAddFish())
        {
            return;
        }

        // add active fishs
        for (int i = 0; i < activeFishs.Count; i++)
        {
            Fish fish = activeFishs[i];



            if (!_fishObjDict.ContainsKey(fish.typeId))
            {
                StringBuilder sb = new StringBuilder("Fish_");
                // The prefab name is Fish_ plus typeId + 1 as two digits: typeId 4 loads
                // Prefabs/Characters/Fish_05.
                string FishCount = sb.Append((fish.typeId + 1).ToString("D02")).ToString();
                _fishObjDict[fish.typeId] = Resources.Load("Prefabs/Characters/"+FishCount) as GameObject;
            }

            if (!_fishObjDict.ContainsKey(fish.typeId))
            {
                return;
            }

            // Bomb Fish Come
            if (fish.typeId == (int)ProtoColor.SpecialFishType.BOMBFISH)
            {
                EventManager.PostSingleEvent(Evt.FISH_BOMBFISH_COMING);
                Debug.Log("Bomb Fish Coming");
            }
            else
                if (fish.typeId != (int)ProtoColor.SpecialFishType.BOMBFISH
                    && fish.typeId >= (int)ProtoColor.NormalFishType.NTID_BOSS)
            {
                EventManager.PostEvent(Evt.ROOM_BOSS_FISH_HINT, fish);
            }

            // Only normal fish from NTID_MIN upward are checked for a repeated or dead serial, and
            // such fish are skipped. Bomb fish bypass the check. The bomb and boss alerts above
            // fire before it.
            if (fish.typeId != (int)ProtoColor.SpecialFishType.BOMBFISH
                && fish.typeId >= (int)ProtoColor.NormalFishType.NTID_MIN)
            {
                if (_activeFishCtrl.CheckRepeatActivePellaRa(fish.serialId))
                {
                    continue;
                }

                if (_activeFishCtrl.CheckDeadActiveFish(fish.serialId))
                {
                    continue;
                }
            }




            Vector3 screenPos = new Vector3(fish.curve[0].x, fish.curve[0].y, fish.curve[0].z);

            // Curve points use a 1280x720 layout and are scaled to the real screen: x 640 on a
            // 1920-wide screen becomes 960.
            screenPos.x = screenPos.x * Screen.width / 1280;
            screenPos.y = screenPos.y * Screen.height / 720;

            Vector3 wolrdPos = Camera.main.ScreenToWorldPoint(screenPos);
            // Depth is fixed to Config.fishZ after the conversion.
            wolrdPos.z = Config.fishZ;

            GameObject fishGo = GameObject.Instantiate(_fishObjDict[fish.typeId], wolrdPos, Quaternion.identity) as GameObject;
            // New fish are parented under 3D_Fish/Flock, found by path for each fish, and their
            // prefab scale is multiplied by Config.fFishScale.
            _FishPan = UnityEngine.GameObject.Find("3D_Fish/Flock").transform;
            fishGo.transform.parent = _FishPan;

	        fishGo.transform.localScale = fishGo.transform.localScale * Config.fFishScale;

            _activeFishCtrl.AddActiveFish(fishGo);
            Fish_U3D fish3D = fishGo.GetComponent<Fish_U3D>();
            fish3D.InitData(fish);

            // Spectators skip this; seated players pass the true bullet cost at their own seat.
            if (!_playerModel.bOnLookingModel)
                fish3D.SetSpriteRender(this.GetModel<CannonModel>().bulletTrueCost[this.GetControl<CannonCtrl>().GetSelfSeatNo()]);


            // When auto lock-shooting targets this serial, the new object becomes the locked fish
            // and shows the lock logo.
            if (_autoFishingModel._bStartLockShoot)
            {
                if (_autoFishingModel._lockFishSearialID == fish.serialId)
                {
                    _autoFishingModel._objLockingFish = fishGo;
                    fish3D.ShowLockingLogo(true);
                }
            }
        }
    }

}
