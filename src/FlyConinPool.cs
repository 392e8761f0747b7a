/*
 * Keeps a singleton pool of fly-coin popups under a "Panel-FlyCoin" object in the UI Root.
 * GetFlyCoinPool creates that panel and component when needed. GetPopCoin hands out an idle pooled
 * coin or instantiates a new one, keeping at most POOLSIZE coins in the pool and marking any extra
 * coins as not recycled. ClearPool destroys the pooled coins and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 池化金币的管理接口
/// </summary>
public class FlyConinPool : MonoBehaviour
{
	/// <summary>
	/// Parent for every coin instantiated here.
	/// </summary>
	private Transform flyCoinPanel;

	/// <summary>
	/// Set both by GetFlyCoinPool and by Awake, so a pool placed in the scene also becomes the
	/// instance.
	/// </summary>
	public static FlyConinPool instance;
	/// <summary>
	/// Only coins added while the list was under POOLSIZE; extra coins are handed out but never
	/// tracked.
	/// </summary>
	private List<PopUpCoin> _listCoinObjPool;
    public const int POOLSIZE = 24;
	private GameObject coinAsset;
    /// <summary>
    /// 构造函数
    /// </summary>
    public FlyConinPool() { }

	/// <summary>
	/// Lazily creates the panel under "UI Root". Awake fills the list and loads the prefab when
	/// the component is added, so GetPopCoin works at once.
	/// </summary>
	public static FlyConinPool GetFlyCoinPool()
	{
		if (instance != null)
		{
			return instance;
		}

        GameObject obj = new GameObject();
        obj.name = "Panel-FlyCoin";
        obj.transform.parent = GameObject.Find("UI Root").transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        instance = obj.AddComponent<FlyConinPool>();

        return instance;
    }
	private void Awake()
	{
		// The lookup needs the panel to already sit at this path with this name, which
		// GetFlyCoinPool sets up before adding the component.
		flyCoinPanel = GameObject.Find("UI Root/Panel-FlyCoin").transform;
		coinAsset = Resources.Load<GameObject>("Prefabs/FX/PopCoin");

        instance = this;
        _listCoinObjPool = new List<PopUpCoin>();
	}

	private void Update()
	{
	}

    /// <summary>
    /// 获取金币
    /// </summary>
	public PopUpCoin GetPopCoin()
	{
		PopUpCoin popCoin = null;
		if(_listCoinObjPool == null)
		{
			return null;
		}

		// The scan doesn't stop at the first idle coin, so the last idle one in the list is
		// returned.
		for(int i = 0; i < _listCoinObjPool.Count; i++)
		{
			if(_listCoinObjPool[i] != null && !_listCoinObjPool[i].IsFlying())
			{
				popCoin = _listCoinObjPool[i];
			}
		}

		if(popCoin == null)
		{
            GameObject newCoinObj = GameObject.Instantiate(coinAsset) as GameObject;
	        newCoinObj.transform.parent = flyCoinPanel.transform;
	        newCoinObj.transform.localScale = Vector3.one;
	        newCoinObj.transform.localRotation = Quaternion.identity;
	        newCoinObj.transform.localPosition = Vector3.zero;
			popCoin = newCoinObj.GetComponent<PopUpCoin>();
	        // Coins beyond the cap get recycle turned off, so they aren't reused like pooled ones.
	        if(_listCoinObjPool.Count < POOLSIZE )
	        {
	        	_listCoinObjPool.Add( popCoin );
	        	popCoin.SetIsNeedRecicle( true );
	        }
	        else
	        {
	        	popCoin.SetIsNeedRecicle( false );
	        }
		}

		return popCoin;
	}


	/// <summary>
	/// 清除对象池
	/// </summary>
	public void ClearPool()
	{
		if(_listCoinObjPool != null)
		{
			for(int i = 0; i < _listCoinObjPool.Count; i++)
			{
				// Only tracked coins are destroyed; untracked extras are not touched.
				GameObject.Destroy(_listCoinObjPool[i].gameObject);
			}

			_listCoinObjPool.Clear();
		}
	}
}
