/*
 * Holds the player's donatable items keyed by id, plus the item currently selected. PropGood's
 * count setter clamps values of 0 or below to 0. Adding an id that already exists copies the new
 * fields into the stored object, so the original instance stays. Reads prune the dictionary:
 * GetPropGoodById and GetAllPropGoods delete items whose count is 0 and leave them out of the
 * result. An exhausted item therefore stays stored until it is read. Setting a different
 * CurrentPropGood posts a change event.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropGood
{
    private int  _propId;
    private string _propName;
    private string _propDescription;
    private int _propNum;
    private string _iconName;

    public PropGood( int propId, string propName, string description, int propNum, string iconName)
    {
        _propId = propId;
        _propName = propName;
        _propDescription = description;
        _propNum = propNum;
        _iconName = iconName;
    }

    public int PropId
    {
        get { return _propId; }
        set { _propId = value; }
    }

    public string PropName
    {
        get { return _propName; }
        set { _propName = value; }
    }

    public string PropDescription
    {
        get { return _propDescription; }
        set { _propDescription = value; }
    }

    public int PropNum
    {
        get { return _propNum; }
        // For example, -3 is stored as 0. The constructor assigns _propNum directly and skips this
        // clamp.
        set { if (value <= 0) { _propNum = 0; } else { _propNum = value; } }
    }

    public string IconName
    {
        get { return _iconName; }
        set { _iconName = value; }
    }
}

public class DonateModel : ModelBase
{
    private Dictionary<int, PropGood> propGoodsDic;
    private PropGood currentPropGood;
    public DonateModel()
    {
    }

    //当前选中的道具
    public PropGood CurrentPropGood
    {
        get { return currentPropGood; }
        // The comparison is by reference, so setting the same instance again posts nothing. Null
        // is accepted.
        set { if( currentPropGood != value )
            {
                currentPropGood = value;    
                EventManager.PostEvent(Evt.CMD_DONATE_PROPGOOD_CHANGE, currentPropGood); }   
                } 
    }

    public override void PostInit()
    {
        propGoodsDic = new Dictionary<int, PropGood>();
        currentPropGood = null;
    }

    //添加道具
    public void AddPropGoodItem(PropGood propGood)
    {
        // Copies into the stored instance so references held elsewhere see the new values. The
        // passed-in object is not stored.
        if (propGoodsDic.ContainsKey(propGood.PropId))
        {
            //更新下数据 但要保证数量大于0
            PropGood tmpItem = propGoodsDic[propGood.PropId];
            tmpItem.PropName = propGood.PropName;
            tmpItem.PropDescription = propGood.PropDescription;
            tmpItem.PropNum = propGood.PropNum;
            tmpItem.IconName = propGood.IconName;
        }
        else
        {
            propGoodsDic.Add(propGood.PropId, propGood);
        }
    }

    //删除道具
    public void DeletePropGood(int propGoodId)
    {
        if (propGoodsDic.ContainsKey(propGoodId))
        {
            propGoodsDic.Remove(propGoodId);
        }
    }

    //根据Id获取道具
    public PropGood GetPropGoodById(int propGoodId)
    {
        // Returns null when the id is missing or its count is 0 or less. An exhausted item is also
        // deleted.
        PropGood propGood = null;
        if (propGoodsDic.ContainsKey(propGoodId))
        {
            //要是等于0 则移除当前物品
            if(propGoodsDic[propGoodId].PropNum <= 0)
            {
                DeletePropGood(propGoodId);
            }
            else
            {
                propGood = propGoodsDic[propGoodId];
            }
        }

        return propGood;
    }

    /// <summary>
    /// Drops items with a count of 0 or below; removal waits until
    /// after the loop so enumeration is not broken.
    /// </summary>
    public List<PropGood> GetAllPropGoods()
    {
        List<PropGood> propGoodList = new List<PropGood>();
        List<int> removeItemLst = new List<int>();
        foreach(KeyValuePair<int,PropGood> kv in propGoodsDic)
        {
            if(propGoodsDic[kv.Key].PropNum <= 0)
            {
                removeItemLst.Add(kv.Key);
            }
            else
            {
                propGoodList.Add(kv.Value);
            }
        }

        //移除生命小于等于0的物品
        for(int i = 0; i < removeItemLst.Count;++i )
        {
            if(propGoodsDic.ContainsKey(removeItemLst[i]))
            {
                DeletePropGood(removeItemLst[i]);
            }
        }

        return propGoodList;
    }

    //清除所有物品
    public void ClearAllPropGoods()
    {
        propGoodsDic.Clear();
    }
}
