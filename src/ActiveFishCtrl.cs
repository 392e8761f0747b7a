/*
 * Keeps the live fish GameObjects in ActiveFishModel and runs the operations that act on them as a
 * group: locking targets by fish type, on-screen queries by distance or health, speed-up,
 * freezing, sprite updates and clearing. AddActiveFish and RemoveActiveFish keep the instance list
 * and the locked list in step. Locking state lives in _lockingTargets and _lockingTypes.
 * LockTargets fills the locked list, Update drops the current target once it is destroyed or
 * leaves the screen, and FindNextValidLockedFish picks the replacement. Loading any level other
 * than Game, Loser or Error resets the model and empties the spawn queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActiveFishCtrl : ControlBase, EventManager.EventProcessInterface
{
    /// <summary>
    /// Number of fish type slots that LockTargets fills; any types passed beyond this count are
    /// ignored.
    /// </summary>
    private const int NUM_OF_LOCK_TYPES = 5;
    /// <summary>
    /// Cap on tracked fish that CanAddFish checks against.
    /// </summary>
    private const int MAX_FISH_NUM = 500;

    private ActiveFishModel _activeFishModel;
    private FishModel _fishModel;

    /// <summary>
    /// True from LockTargets until UnlockTargets; it gates Update, SwitchToNextLockedFish,
    /// locked-list growth in AddActiveFish and target reselection in RemoveActiveFish.
    /// </summary>
    bool _lockingTargets;
    /// <summary>
    /// Fish type ids being locked; -1 marks an unused slot.
    /// </summary>
    int[] _lockingTypes;
	//游戏本来的材质
    private Material fishGreyMat;
    private Material fishNormalMat;

    public bool _myFishHint = true;

    public ActiveFishCtrl()
    {
    }

    /// <summary>
    /// Caches both models and starts with locking off; the type slots stay zero until LockTargets
    /// fills them.
    /// </summary>
    public override void PostInit()
    {
        _activeFishModel = GetModel<ActiveFishModel>();
        _fishModel = GetModel<FishModel>();

        fishGreyMat = Resources.Load<Material>("Materials/GreyFish");
        fishNormalMat = Resources.Load<Material>("Prefabs/Characters/fishNormalMat");

        _lockingTargets = false;
        _lockingTypes = new int[NUM_OF_LOCK_TYPES];
        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
        EventManager.RegisterEvent(Evt.NET_QUERY_FISH_OWNER_BACK, this);
    }

    public void ProcessEvent(Evt evt, object param)
    {
        if (evt == Evt.CMD_LEVEL_LOADED)
        {
            // Game, Loser and Error keep the current fish; any other layer turns locking off,
            // resets the active fish model and empties the spawn queue.
            if ((int)param == (int)EnumLayerID.Game
                || (int)param == (int)EnumLayerID.Loser
                || (int)param == (int)EnumLayerID.Error
                )
            {
            }
            else
            {
                _lockingTargets = false;
                _activeFishModel.Reset();
                _fishModel.ClearFishsInQueue();
            }
        }
    }

    /// <summary>
    /// Scans the locked list from index 0 and makes the first on-screen fish the current target. If
    /// no fish in it is on screen and a target was set, the target is cleared. Off-screen entries
    /// stay in the list, so they are checked again on the next search.
    /// </summary>
    void FindNextValidLockedFish()
	{
		List<GameObject> listInstance = _activeFishModel.GetFishLockedList();
		GameObject gameObject = _activeFishModel.GetCurFishLocked();
		
		int i = 0;
		while (i < listInstance.Count)
		{
			if (listInstance[i].GetComponent<Fish_U3D>().FetchFishData().isOnScreen)
			{
				_activeFishModel.SetCurFishLocked(listInstance[i]);
				break;
			}
			
			i++;
		}
		// i equals Count only when the loop found no on-screen fish.
		if ((i == listInstance.Count) && (gameObject != null))
		{
			_activeFishModel.SetCurFishLocked(null);
		}
	}

    /// <summary>
    /// 寻找指定位置附近的鱼
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="fRadius">鱼距离pos的半径</param>
    /// <returns></returns>
    public List<uint> FindFishesOnScreenByPos(Vector3 pos, float fRadius)
    {
        // pos is compared with WorldToScreenPoint results, so pos and fRadius are in screen space.
        // The player's own fish and off-screen fish are skipped, and a null instance list gives an
        // empty result.
        List<GameObject> listInstance = _activeFishModel.GetFishInstanceList();
        List<uint> fishIDList = new List<uint>();

        List<float> listDis = new List<float>();
        List<GameObject> listFishObj = new List<GameObject>();
        Fish_U3D fu;
        Fish f;
        Vector3 objPos = Vector3.zero;
        for (int i = 0; listInstance != null && i < listInstance.Count; i++)
        {
            if (null == listInstance[i])
                continue;
            fu = listInstance[i].GetComponent<Fish_U3D>();
            f = fu.FetchFishData();
            if (!f.isOnScreen || f.bMyFish)
                continue;

            objPos = Utils.GetCamera().WorldToScreenPoint(listInstance[i].transform.position);

            float dis = Vector3.Distance(pos, objPos);
            if (dis < fRadius)
            {
                // Keeps listDis in descending order, farthest first, with listFishObj in parallel:
                // a new distance goes before the first entry it is greater than or equal to. For
                // distances 10, 30 and 20 the list becomes [10], then [30,10], then [30,20,10].
                if (listDis.Count == 0)
                {
                    listDis.Insert(0, dis);
                    listFishObj.Insert(0, listInstance[i]);
                }
                else
                {
                    bool inserted = false;
                    for (int j = 0; j < listDis.Count; j++)
                    {
                        if (dis >= listDis[j])
                        {
                            listDis.Insert(j, dis);
                            listFishObj.Insert(j, listInstance[i]);
                            inserted = true;
                            break;
                        }
                    }
                    if (!inserted)
                    {
                        listDis.Add(dis);
                        listFishObj.Add(listInstance[i]);
                    }
                }
            }
        }

        // BombedFishsOnScreenList is rebuilt on every call in the same farthest-first order as the
        // returned ids; fish with typeId 50 are left out of both.
        _activeFishModel.BombedFishsOnScreenList.Clear();
        for (int j = 0; j < listFishObj.Count; j++)
        {
            fu = listFishObj[j].GetComponent<Fish_U3D>();
            if (fu.FetchFishData().typeId == 50) continue;
            fishIDList.Add(fu.FetchFishData().serialId);
            _activeFishModel.BombedFishsOnScreenList.Add(listFishObj[j]);
        }

        return fishIDList;
    }

    /// <summary>
    /// 寻找屏幕里血量最大的num个鱼
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public List<uint> FindFishesOnScreen(int num)
    {
        // Sorts on-screen fish by health, highest first, and returns the serial ids of the first
        // num. Unlike FindFishesOnScreenByPos, the player's own fish are included. A num of zero
        // or less returns an empty list.
        List<GameObject> listInstance = _activeFishModel.GetFishInstanceList();
        List<GameObject> listFishObj = new List<GameObject>();
        List<uint> fishIDList = new List<uint>();

        Fish_U3D fu = null;
        for (int i = 0; listInstance != null && i < listInstance.Count; i++)
        {
            if (null == listInstance[i])
                continue;
            fu = listInstance[i].GetComponent<Fish_U3D>();
            Fish f = fu.FetchFishData();
            if (!f.isOnScreen)
                continue;
            if (listFishObj.Count == 0)
            {
                listFishObj.Insert(0, listInstance[i]);
            }
            else
            {
                bool inserted = false;
                for (int j = 0; j < listFishObj.Count; j++)
                {
                    // On equal health the fish scanned later goes in front, so ties come out in
                    // reverse scan order.
                    if (f.health >= listFishObj[j].GetComponent<Fish_U3D>().FetchFishData().health)
                    {
                        listFishObj.Insert(j, listInstance[i]);
                        inserted = true;
                        break;
                    }
                }
                if (!inserted)
                {
                    listFishObj.Add(listInstance[i]);
                }
            }
        }

        // FishTop10List is replaced with the same fish as the returned ids and holds up to num
        // entries.
        _activeFishModel.FishTop10List.Clear();
        for (int i = 0; i < listFishObj.Count && i < num; i++)
        {
            fu = listFishObj[i].GetComponent<Fish_U3D>();
            fishIDList.Add(fu.FetchFishData().serialId);
            _activeFishModel.FishTop10List.Add(listFishObj[i]);
        }

        return fishIDList;
    }

    /// <summary>
    /// While locking is on, a current target that is destroyed (GameObject compares equal to null)
    /// or off screen triggers a reselection. Only the off-screen case removes the old target from
    /// the locked list first.
    /// </summary>
    public override void Update()
    {
        if (_lockingTargets)
		{
			GameObject gameObject = _activeFishModel.GetCurFishLocked();
			
			// current fish locked dead
			if (gameObject == null)
			{
				FindNextValidLockedFish();
			}
			// current fish locked moved out of scene
			else if (!gameObject.GetComponent<Fish_U3D>().FetchFishData().isOnScreen)
			{
				_activeFishModel.RemoveFishLocked(gameObject);

				FindNextValidLockedFish();
			}
		}
    }

    /// <summary>
    /// Copies up to five type ids into _lockingTypes, padding the unused slots with -1. It then
    /// rebuilds the locked list from every tracked fish whose typeId matches a slot. No current
    /// target is chosen here; Update picks one once GetCurFishLocked returns null.
    /// </summary>
    public void LockTargets(int[] fishTypes)
	{
		_lockingTargets = true;
		for (int i = 0; i < _lockingTypes.Length; i++)
		{
			if (i < fishTypes.Length)
			{
				_lockingTypes[i] = fishTypes[i];
			}
			else
			{
				_lockingTypes[i] = -1;
			}
		}	
		
		// clear the locking list
		_activeFishModel.ClearFishLocked();		
		
		int type;
        List<GameObject> listInstance = _activeFishModel.GetFishInstanceList();
		for (int i = 0; i < listInstance.Count; i++)
		{
			type = listInstance[i].GetComponent<Fish_U3D>().FetchFishData().typeId;
			
			for (int j = 0; j < _lockingTypes.Length; j++)
			{
				if (type == _lockingTypes[j])
				{
					_activeFishModel.AddFishLocked(listInstance[i]);
				}
			}
		}
	}
	
	public void UnlockTargets()
	{
		_lockingTargets = false;
	}	
	
	public void SwitchToNextLockedFish()
	{
		if (_lockingTargets)
		{
			// The current target is removed before the search so the search cannot pick it again.
			GameObject gameObject = _activeFishModel.GetCurFishLocked();
			if (gameObject != null)
			{
				_activeFishModel.RemoveFishLocked(gameObject);
			}
			FindNextValidLockedFish();
		}
	}
	
    public void AddActiveFish(GameObject fishInstance)
    {
        _activeFishModel.AddFishInstance(fishInstance);

        // A fish added while locking is on joins the locked list when its type matches a slot.
        if (_lockingTargets)
        {
            int type = fishInstance.GetComponent<Fish_U3D>().FetchFishData().typeId;
            for (int j = 0; j < _lockingTypes.Length; j++)
            {
                if (type == _lockingTypes[j])
                {
                    _activeFishModel.AddFishLocked(fishInstance);
                }
            }
        }
    }

    public void RemoveActiveFish(GameObject fishInstance)
    {   
        // The current target is read before the removal so the code can tell whether the removed
        // fish was the target and needs replacing.
        GameObject current = _activeFishModel.GetCurFishLocked();
        _activeFishModel.RemoveFishLocked(fishInstance);

        if (_lockingTargets && current == fishInstance)
        {
            FindNextValidLockedFish();
        }

        _activeFishModel.RemoveFishInstance(fishInstance);
    }

    public void RemoveActivePellaRa(uint id)
    {
        _activeFishModel.RemovePellaRa(id);
    }

    /// <summary>
    /// 检测鱼重复
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool CheckRepeatActivePellaRa(uint id)
    {
        // Linear scan of tracked fish by serialId; true means a fish with this id is already
        // tracked.
        List<GameObject> listInstance = _activeFishModel.GetFishInstanceList();
        for (int i = 0; i < listInstance.Count; i++)
        {
            if (listInstance[i].GetComponent<Fish_U3D>().FetchFishData().serialId == id)
            {
              return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true when id is in the dead list and removes it, so each match is used up. For
    /// example, after AddDeadActiveFish(7) the next CheckDeadActiveFish(7) returns true and removes
    /// that entry.
    /// </summary>
    public bool CheckDeadActiveFish(uint id)
    {
        bool exist = false;

        List<uint> listDead = _activeFishModel.GetDeadFishSearialIdList();
        for (int i = 0; i < listDead.Count; i++)
        {
            if (listDead[i] == id)
            {
                exist = true;
                break;
            }
        }

        if (exist)
        {
            _activeFishModel.RemoveDeadFishSearialIdList(id);

        }
        return exist;
    }
    public void AddDeadActiveFish(uint id)
    {
        _activeFishModel.AddDeadFishSearialIdList(id);    
    }

    public GameObject GetActiveFish(uint fishSerialId)
    {
        return _activeFishModel.GetFishInstance(fishSerialId);
    }

    /// <summary>
    /// Empties the spawn queue, passes 6.0f to Speedup for each on-screen fish and stops tracking
    /// the fish that are not on screen.
    /// </summary>
    public void SpeedupFishsOnScreen()
    { 
        _fishModel.ClearFishsInQueue();
        List<GameObject> listInstance = _activeFishModel.GetFishInstanceList();

        // Off-screen fish are collected first and removed after the loop, so the list being walked
        // is not shortened mid-loop.
        List<GameObject> listErrorFish = new List<GameObject>();

        try
        {
            for (int i = 0; listInstance != null && i < listInstance.Count; i++)
            {
                if (listInstance[i].GetComponent<Fish_U3D>().IsOnScreen())
                {
                    listInstance[i].GetComponent<Fish_U3D>().Speedup(6.0f);
                }
                else
                {
                    listErrorFish.Add(listInstance[i]);
                }
            }

            for (int i = 0; i < listErrorFish.Count; i++)
            {
                _activeFishModel.RemoveFishInstance(listErrorFish[i]);
            }
        }
        catch (System.ArgumentOutOfRangeException e)
        {
            Debug.LogException(e);
        }
    }

    public void SpeedupAllFishs()
    {
        // Passes 5 to Speedup on every tracked fish, on screen or not, without removing any.
        List<GameObject> listInstance = _activeFishModel.GetFishInstanceList();

        for (int i = 0; i < listInstance.Count; i++)
        {
            listInstance[i].GetComponent<Fish_U3D>().Speedup(5);
        }
    }

    //开始进入游戏调用
    public void SpeedupAndClearAllFishs()
    {
        _fishModel.ClearFishsInQueue();
        //清除即将生产的鱼队列 由于先生产鱼再进入游戏 中间有一段距离
        //所以调用这个就是 清除这段距离的鱼队列
        SpeedupAllFishs();
    }

    public void FrozeFishOnScreen(float time)
    {
        List<GameObject> listInstance = _activeFishModel.GetFishInstanceList();

        for (int i = 0; i < listInstance.Count; i++)
        {
            if (null==listInstance[i])
            {
                continue;
            }
            listInstance[i].GetComponent<Fish_U3D>().Froze(time);
        }
    }

    public void UpdataFishTransparentState(float bulletCost)
    {
        // Applies bulletCost to the sprite of each tracked fish except null entries, the player's
        // own fish and typeId 50.
        List<GameObject> listInstance = _activeFishModel.GetFishInstanceList();

        for (int i = 0; i < listInstance.Count; i++)
        {
            if (listInstance[i] == null)
                continue;
            Fish_U3D FishControl = listInstance[i].GetComponent<Fish_U3D>();
            Fish fish = FishControl.FetchFishData();
            if (fish.bMyFish)
                continue;
            if (fish.typeId != 50)
            {
                FishControl.SetSpriteRender(bulletCost);
            }
           
        }
    }

    public void ClearAllFishs()
    {
        _activeFishModel.ClearFishsOnScreen();
        _fishModel.ClearFishsInQueue();
    }
    /// <summary>
    /// Runs only when started as a coroutine; after delay seconds it clears the same state as the
    /// overload without a delay.
    /// </summary>
    public IEnumerator ClearAllFishs(float delay)
    {
        yield return new WaitForSeconds(delay);
        _activeFishModel.ClearFishsOnScreen();
        _fishModel.ClearFishsInQueue();
    }

    public bool CanAddFish()
    {
        List<GameObject> listInstance = _activeFishModel.GetFishInstanceList();
        // Returns false once MAX_FISH_NUM (500) fish are tracked.
        if (listInstance.Count >= MAX_FISH_NUM)
        {
            return false;
        }
        return true;
    }

	public void myFishHit(bool hit)
	{
		this._myFishHint = hit;
	}
}
