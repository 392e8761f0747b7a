using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 渔获
/// </summary>
public class AutoFishingTarget
{
    /// <summary>
    /// A target fish type and how many times it has died.
    /// </summary>
    public int id;
    public int dieCount;
}

/// <summary>
/// 自动捕鱼
/// </summary>
public class AutoFishingInfo
{
    public FishingMode fishingMode;
    public GameObject hittingFishObj;  //在正击打的鱼
    public int hittingCount;            //正击打该鱼已打的次数
    public uint targetFishSearilID;    
    public List<AutoFishingTarget> targetFishList;

    /// <summary>
    /// Starts in normal mode with an empty target list; the hit fields keep their default values.
    /// </summary>
    public AutoFishingInfo()
    {
        fishingMode = FishingMode.Normal;
        targetFishList = new List<AutoFishingTarget>();
    }
}

/// <summary>
/// 鱼种 and 鱼队列: the fish types the hall receives (op 414), and the pushed fish (op 306) that
/// wait, ordered by spawn time, until FishCtrl takes those whose time has come.
/// </summary>
public class FishModel : ModelBase
{
	private Dictionary<int, Fish> _fishTypes = new Dictionary<int, Fish>();
	private static List<Fish> _fishQueue = new List<Fish>();
	public Dictionary<int, float> fishAnimateRate = new Dictionary<int, float>();

	public static int dbgNumOfFishs
	{
		get { return _fishQueue.Count; }
	}

	/// <summary>
	/// Batches still waiting: the fish of one push share their spawn time.
	/// </summary>
	public static int dbgNumOfLists
	{
		get
		{
			int lists = 0;
			for (int i = 0; i < _fishQueue.Count; ++i)
			{
				if (i == 0 || _fishQueue[i].spawnTime != _fishQueue[i - 1].spawnTime)
					lists++;
			}
			return lists;
		}
	}

	/// <summary>
	/// Each entry holds Fish.ID, Fish.NAME and Fish.COST; every type animates at the normal rate.
	/// </summary>
	public void InitFishData(ArrayList fishTypes)
	{
		_fishTypes.Clear();
		fishAnimateRate.Clear();
		foreach (Hashtable t in fishTypes)
		{
			Fish fish = new Fish();
			fish.typeId = int.Parse(t[Fish.ID].ToString());
			fish.name = t[Fish.NAME].ToString();
			fish.cost = float.Parse(t[Fish.COST].ToString());
			_fishTypes[fish.typeId] = fish;
			fishAnimateRate[fish.typeId] = 1f;
		}
	}

	public Fish FetchFish(int typeId)
	{
		Fish fish;
		_fishTypes.TryGetValue(typeId, out fish);
		return fish;
	}

	public Texture FetchFishPic(int typeId)
	{
		return Resources.Load<Texture>("Sprites/_FishPic/Fish_" + (typeId + 1).ToString("D02"));
	}

	/// <summary>
	/// Keeps the queue ordered by spawn time; fish of the same time keep their arrival order.
	/// </summary>
	public void AddFish(Fish fish)
	{
		int i = _fishQueue.Count;
		while (i > 0 && _fishQueue[i - 1].spawnTime > fish.spawnTime)
			i--;
		_fishQueue.Insert(i, fish);
	}

	public List<Fish> FetchFishList()
	{
		return _fishQueue;
	}

	public void ClearFishsInQueue()
	{
		_fishQueue.Clear();
	}
}
