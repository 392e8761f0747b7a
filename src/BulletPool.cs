/*
 * Keeps one shared pool of bullet GameObjects keyed by bullet type, where each type maps by
 * position to a prefab in the asset list. InitBulletPool must run first to store the prefabs and
 * the parent transform. GetBullet takes an object from the type's list, creating one when the list
 * is missing or empty. RecacleBulletBack deactivates an object and returns it to its list,
 * destroying it once the list already holds four. CleanBulletPool destroys everything pooled and
 * lets initialisation run again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class BulletPool
{
    /// <summary>
    /// Created eagerly with the class, so GetInstance never returns null.
    /// </summary>
    private static readonly BulletPool _intance = new BulletPool();
    /// <summary>
    /// Cap on objects kept per type when bullets are returned, and the prefill count.
    /// </summary>
    private const int MAXBULLET_PERTYPE = 4;
    private Dictionary<int, List<GameObject>> _dictBulletPool;
    private List<GameObject> _listBulletAsset;
    public GameObject obj;
    private bool init;
    /// <summary>
    /// Bullet type values; position i selects prefab i in the asset list.
    /// </summary>
    private int[] numOfType = new int[5] { 1, 2, 3, 5, 10 };
    private List<int> _listNumOfType;
    private Transform _panelBullet;

    private BulletPool()
    {
        _dictBulletPool = new Dictionary<int, List<GameObject>>();
        init = false;
       
        _listNumOfType = new List<int>();
        //创建不同倍率子弹的池子
        for (int i = 0; i < numOfType.Length; i++)
        {

            _listNumOfType.Add(numOfType[i]);
        }
    }
    public static BulletPool GetInstance()
    {
        return _intance;
    }

    /// <summary>
    /// 初始化子弹
    /// </summary>
    public void InitBulletPool(List<GameObject> listBullet,GameObject bulletPool)
    {
        // Repeat calls are ignored until CleanBulletPool resets the flag.
        if (init)
        {
            return;
        }

        _listBulletAsset = listBullet;
        _panelBullet = bulletPool.transform;
        //1分子弹在内存中创建4个
        for (int i = 0; i < 1; i++)
        {
            // The outer loop runs for index 0 only, so only type 1 gets four prefilled copies.
            List<GameObject> tempList = new List<GameObject>();
            for (int j = 0; j < MAXBULLET_PERTYPE; j++)
            {
                GameObject obj = (GameObject)GameObject.Instantiate(_listBulletAsset[i]);
                obj.transform.parent = _panelBullet;
                obj.transform.localScale = UnityEngine.Vector3.one;
                tempList.Add(obj);
            }

            _dictBulletPool[numOfType[i]] = tempList;
        }

        init = true;
    }
    //清理子弹
    public void CleanBulletPool()
    {
        foreach (KeyValuePair<int, List<GameObject>> temp in _dictBulletPool)
        {
            List<GameObject> tempList = temp.Value;
            for (int i = 0; i < tempList.Count; i++)
            {
                GameObject.Destroy(tempList[i]);
            }
            tempList.Clear();
        }
        _dictBulletPool.Clear();
        // Lets InitBulletPool run again; bullets currently handed out are not in the dictionary
        // and are not destroyed here.
        init = false;

    }
    /// <summary>
    /// 获取类型的子弹
    /// </summary>
    /// <param name="iBulletType"></param>
    /// <returns></returns>
    public GameObject GetBullet(int iBulletType)
    {
        GameObject obj = null;
        bool getObj = false;

        // Gives -1 for a value outside numOfType, which skips the loop and returns null.
        int indexOfType = _listNumOfType.IndexOf(iBulletType);
        while (!getObj && indexOfType != -1)
        {
            // A missing or empty list gets a fresh instance added, and the next pass of the loop
            // takes it; the first request for type 5 creates the list, then removes and returns
            // that object.
            if (!_dictBulletPool.ContainsKey(iBulletType)) {
                List<GameObject> tempList = new List<GameObject>();
                obj = (GameObject)GameObject.Instantiate(_listBulletAsset[indexOfType]);
                obj.transform.parent = _panelBullet;
                obj.transform.localScale = UnityEngine.Vector3.one;
                tempList.Add(obj);
                _dictBulletPool[iBulletType] = tempList;
            }
            else if (_dictBulletPool[iBulletType].Count > 0) {
				obj = _dictBulletPool [iBulletType] [0];
				_dictBulletPool [iBulletType].RemoveAt (0);
				// Entries destroyed elsewhere compare equal to null, so they are dropped and the
				// loop tries again.
				if (obj != null) {
					obj.GetComponent<Bullet_U3D> ().SetBulletType (iBulletType);
					getObj = true;
				} else {
					continue;
				}
			}else{
                obj = (GameObject)GameObject.Instantiate(_listBulletAsset[indexOfType]);
                obj.transform.parent = _panelBullet;
                _dictBulletPool[iBulletType].Add(obj);
            }
        }
        
        return obj;
    }

    /// <summary>
    /// 回收子弹
    /// </summary>
    /// <param name="objBullet"></param>
    public void RecacleBulletBack(GameObject objBullet)
    {
        int iBulletType = -1;

        // Reads the ninth character of the name as a digit and maps it to a type by position: '3'
        // gives index 2 and type 3, and '5' gives type 10. '0' leaves the type at -1, which is
        // never a key, so the object is destroyed.
        int index= int.Parse(objBullet.name.Substring(8,1))-1;
        if (index >= 0)
        {
            iBulletType = _listNumOfType[index];
        }

        if (_dictBulletPool.ContainsKey(iBulletType) )
        {
            // Surplus objects created while the list was empty are destroyed here instead of being
            // kept.
            if (_dictBulletPool[iBulletType].Count < MAXBULLET_PERTYPE)
            {
				if (objBullet.active) {
					objBullet.SetActive (false);
				}
				_dictBulletPool [iBulletType].Add (objBullet);
			} else {
				GameObject.Destroy (objBullet);
			}
        }
        else
        {
            GameObject.Destroy(objBullet);
        }
    }
}
