using UnityEngine;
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
