/*
 * Pools Explode effects per bullet type, with one prefab per entry of exploadTypes loaded from
 * Resources in Awake. GetExplode hands out an idle instance for a type, instantiating a new one
 * under this object when none is idle. Callers play it and later pass it back to RecycleExplode
 * with the same type. A pool grows while all its effects are busy and is shrunk only on recycle
 * once it holds more than MaxCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplodeManager : MonoBehaviour {

    public List<GameObject> exploadAssetList;

	/// <summary>
	/// The index of a type in this list selects its prefab and its pool; e.g. type 5 is at index 3,
	/// so Init loads "bz04" for it.
	/// </summary>
	List<int> exploadTypes= new List<int>(){1,2,3,5,10};

	public GameObject templeExplode;

    Dictionary<int,List<Explode>> allExploadeDict;

    int MaxCount = 10;

    private static ExplodeManager instance;

    private List<Explode> curExplodeList;

    /// <summary>
    /// Creates a bare object with the component if none exists yet. Awake on that object then
    /// builds the pools.
    /// </summary>
    public static ExplodeManager GetInstance()
    {
        if (instance == null)
        {
            GameObject obj = new GameObject();
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            instance = obj.AddComponent<ExplodeManager>();
            return instance;
        }
        else
        {
            return instance;
        }
    }

	// Use this for initialization
	void Awake () {
        // A scene instance whose Awake runs replaces whatever instance GetInstance may have
        // created.
        instance = this;

        allExploadeDict = new Dictionary<int, List<Explode>>();
        Init();
	}

    private void Init()
    {
        exploadAssetList= new List<GameObject>();
		for (int i = 0; i < exploadTypes.Count; i++) {
			GameObject _temp = Resources.Load ("Prefabs/Expload/bz"+(i+1).ToString("d2")) as GameObject;
			exploadAssetList.Add (_temp);
		}

        for (int i = 0; i < exploadAssetList.Count; i++) {
			List<Explode> _explodes = new List<Explode> ();
			allExploadeDict.Add (exploadTypes[i], _explodes);
		}
    }

    public Explode GetExplode(int iBulletType)
    {

        Explode explode = null;
        bool getExploded = false;

		// A type missing from exploadTypes makes the dictionary lookup on the next line throw
		// KeyNotFoundException.
		int _index = exploadTypes.IndexOf (iBulletType);

		curExplodeList = allExploadeDict[iBulletType];

        bool isCreateNew = true;

        // A second pass is needed only when nothing was idle: the new instance is added to the
        // pool, and since a fresh Explode starts with isExploding false, the next pass picks it.
        while (!getExploded)
        {
             isCreateNew = true;
            if (curExplodeList.Count > 0)
            {
                for (int i = 0; i < curExplodeList.Count; i++)
                {
                    if (curExplodeList[i] != null && curExplodeList[i].isExploding==false)
                    {
                        explode = curExplodeList[i];
                        getExploded = true;
                        isCreateNew = false;
                        break;
                    }
                }
            }

            if (isCreateNew)
            {
                GameObject _obj = Instantiate(exploadAssetList[_index]) as GameObject;

                // New effects are parented to the manager with a reset local transform;
                // PlayExplode later sets the world position.
                _obj.transform.parent = this.transform;

                _obj.transform.localScale = Vector3.one;

                _obj.transform.localRotation = Quaternion.identity;

                _obj.transform.localPosition = Vector3.zero;

                explode = _obj.GetComponent<Explode>();
                allExploadeDict[iBulletType].Add(explode);
                getExploded = false;
            }

        }

        return explode;
    }

    public void RecycleExplode(Explode _explode,int iBulletType)
    {
        if (allExploadeDict != null && _explode != null)
        {
            // Above MaxCount the returned effect is hidden, dropped from the pool and destroyed
            // instead of kept; e.g. a pool of 11 goes back to 10.
            if (allExploadeDict[iBulletType] != null && allExploadeDict[iBulletType].Count > MaxCount)
            {
                allExploadeDict[iBulletType].Remove(_explode);
                _explode.FinishExplode();
                Destroy(_explode.gameObject);
            }
            else
            {
                _explode.FinishExplode();
            }
        }


    }

    /// <summary>
    /// Hides every pooled effect of every type but keeps them for reuse.
    /// </summary>
    public void RecycleAllExplode()
    {
        if (allExploadeDict != null)
        {
            foreach (KeyValuePair<int, List<Explode>> _kvp in allExploadeDict)
            {
                for (int i = 0; i < _kvp.Value.Count; i++)
                {
                    if (_kvp.Value[i] != null)
                        _kvp.Value[i].FinishExplode();
                }
            }
        }
    }

    /// <summary>
    /// Destroys the GameObject of every pooled effect across all types.
    /// </summary>
    public void ClearAllExplode()
    {
        if (allExploadeDict != null)
        {
            foreach (KeyValuePair<int, List<Explode>> _kvp in allExploadeDict)
            {
                for (int i = 0; i < _kvp.Value.Count; i++)
                {
                    Destroy(_kvp.Value[i].gameObject);
                }
            }
        }
    }

}
