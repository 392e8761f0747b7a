/*
 * Keeps the fish GameObjects live in the scene, the fish marked for lock-on and the one currently
 * locked, and the serial ids of dead fish. It also holds two lists, top-ten and bombed-on-screen,
 * that callers may replace whole through their setters. PostInit must run before any other member,
 * because the list fields stay null until it creates them. Lookups by serial id read the Fish data
 * from each object's Fish_U3D component. Removing or clearing fish also destroys their
 * GameObjects, while Reset only empties the lists and leaves the objects alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActiveFishModel : ModelBase 
{
	private List<GameObject> _fishInstanceList;
	private List<GameObject> _fishLockedList;
    private List<GameObject> _fishTop10List;
    private List<GameObject> _fishBombOnScreenList;
	private GameObject		 _curFishLocked;

	private List<uint> _DeadFishSerialIdlist;

	public override void PostInit()
	{
		_fishInstanceList = new List<GameObject> ();
		_fishLockedList = new List<GameObject> ();
        _fishTop10List  = new List<GameObject>();
        _fishBombOnScreenList = new List<GameObject>();

		_DeadFishSerialIdlist = new List<uint>();
	}

	public List<GameObject> GetFishInstanceList()
	{
		return _fishInstanceList;
	}

	public void AddFishInstance(GameObject fishInstance)
	{
		_fishInstanceList.Add(fishInstance);

		// Sorts by descending object name after every add, so the list is in reverse name order
		// rather than arrival order; e.g. adding "Fish_01" and then "Fish_02" leaves "Fish_02"
		// first.
		_fishInstanceList.Sort((x, y) => -x.name.CompareTo(y.name));
	}

	public void RemoveFishInstance(GameObject fishInstance)
	{
        // Returns early on null, so a serial-id search that found nothing (see RemovePellaRa) does
        // nothing here.
        if (null == fishInstance)
        {
            return;
        }

		_fishInstanceList.Remove(fishInstance);
		GameObject.Destroy(fishInstance);
	}
    /// <summary>
    /// Each step lowers the fish 0.01 units and waits 0.03 s, while a one-unit countdown drops by
    /// Time.deltaTime, and the fish is then removed from the list and destroyed; a fish destroyed
    /// meanwhile is simply not moved.
    /// </summary>
    IEnumerator FishFalling(GameObject fishInstance)
    {
        float time = 1;
        while (time > 0)
        {
            time -= Time.deltaTime;
            if (fishInstance != null)
            {
                fishInstance.transform.position = fishInstance.transform.position + new Vector3(0, -0.01f, 0);
            }
            yield return new WaitForSeconds(0.03f);
        }
        _fishInstanceList.Remove(fishInstance);
        GameObject.Destroy(fishInstance);
    }

    public void RemovePellaRa(uint id)
    {
        GameObject fishInstance = null;

        // The loop does not stop at the first match, so the last fish with this serial id is
        // picked, and a fish whose typeId is 50 is never picked.
        for (int i = 0; i < _fishInstanceList.Count; i++)
        {
            if (_fishInstanceList[i].GetComponent<Fish_U3D>().FetchFishData().serialId == id && _fishInstanceList[i].GetComponent<Fish_U3D>().FetchFishData().typeId != 50)
                fishInstance = _fishInstanceList[i];
        }

        RemoveFishInstance(fishInstance);
    }

	public GameObject GetFishInstance(uint fishSerialId)
	{
		for(int i = 0;i < _fishInstanceList.Count;i++)
		{
            // Null entries are skipped; a destroyed Unity object also compares equal to null here.
            if(null != _fishInstanceList[i])
            {
                Fish fish = _fishInstanceList[i].GetComponent<Fish_U3D>().FetchFishData();

                if(fish.serialId == fishSerialId)
                {
                    return _fishInstanceList[i];
                }
            }
		}

		return null;
	}

	public List<GameObject> GetFishLockedList()
	{
		return _fishLockedList;
	}

	public void AddFishLocked(GameObject fishInstance)
	{
		_fishLockedList.Add(fishInstance);
	}

	public void RemoveFishLocked(GameObject fishInstance)
	{
		if(_fishLockedList.Contains(fishInstance))
		{
			_fishLockedList.Remove(fishInstance);
		}
	}

	public GameObject GetCurFishLocked()
	{
		return _curFishLocked;
	}

	public void SetCurFishLocked(GameObject fishInstance)
	{
		_curFishLocked = fishInstance;
		// Every call, including one with null, posts the lock-target update event carrying the new
		// value.
		EventManager.PostEvent(Evt.CMD_UPDATE_LOCKED_TARGET_FISH, _curFishLocked);
	}

	public List<uint> GetDeadFishSearialIdList()
	{
		return _DeadFishSerialIdlist;
	}

	public void RemoveDeadFishSearialIdList(uint searialId)
	{
		if(_DeadFishSerialIdlist.Contains(searialId))
		{
			_DeadFishSerialIdlist.Remove(searialId);
		}
	}

	public void AddDeadFishSearialIdList(uint searialId)
	{
		if(_DeadFishSerialIdlist != null)
		{
			_DeadFishSerialIdlist.Add(searialId);
		}
	}
	
	public void ClearFishLocked()
	{
		_fishLockedList.Clear();
	}

	public void Reset()
	{
		_fishInstanceList.Clear();
		_fishLockedList.Clear();
		_curFishLocked = null;
		_DeadFishSerialIdlist.Clear();
	}

	/// <summary>
	/// Destroys every fish object still alive and empties the instance and locked lists, but leaves
	/// the current lock and the dead-id list unchanged.
	/// </summary>
	public void ClearFishsOnScreen()
	{
		for(int i =0; i < _fishInstanceList.Count; i++)
		{
            if(null != _fishInstanceList[i])
            {
                GameObject.Destroy(_fishInstanceList[i]);
            }
		}

		_fishInstanceList.Clear();
		_fishLockedList.Clear();
	}


	public List<GameObject> FishTop10List
	{
		set
		{
			_fishTop10List = value;
		}
		get
		{
			return _fishTop10List;
		}
	}

    public List<GameObject> BombedFishsOnScreenList
    {
        set
        {
            _fishBombOnScreenList = value;
        }
        get
        {
            return _fishBombOnScreenList;
        }
    }
}
