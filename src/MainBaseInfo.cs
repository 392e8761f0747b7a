/*
 * Lazily created singleton that parses shop configuration Hashtables from the server into diamond
 * recharge tiers, prop items, goods and coin offers. Each Init method acts only when "ret" is 0.
 * It then fills its list, sets its load flag and posts an EventManager event so listeners can
 * refresh. Once loaded, the diamond and goods loaders skip parsing and only re-post their event,
 * while the prop loader does nothing. The lists are static, so every instance shares them, while
 * ration and the other scalars belong to the instance.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MainBaseInfo
{
    /// <summary>
    /// Null until the first GetInstance call creates it.
    /// </summary>
    private static MainBaseInfo _instance = null;

    /// <summary>
    /// Entries are (position k, (Type[k], TypeEx[k])) from the diamond configuration.
    /// </summary>
    public List<Pair<int, Pair<int, int>>> RechargList
    {
        get
        {
            return _rechargList;
        }
    }
    /// <summary>
    /// Entries are (goods id, (coin amount, price)) for goods whose PriceType is 0.
    /// </summary>
    private static readonly List<Pair<int, Pair<int, int>>> _buyCoinList = new List<Pair<int, Pair<int, int>>>();
    public List<Pair<int, Pair<int, int>>> BuyCoinList
    {
        get
        {
            return _buyCoinList;
        }
    }
    /// <summary>
    /// Readonly fixes only the reference; the loaders clear and refill the contents.
    /// </summary>
    private static readonly List<Pair<int, Pair<int, int>>> _rechargList = new List<Pair<int, Pair<int, int>>>();
    public static readonly List<PropItem> _propItemList = new List<PropItem>();
    public static readonly List<GoodItem> _goodItemList = new List<GoodItem>();

    /// <summary>
    /// Each flag turns true only after a successful parse, and the matching loader then skips
    /// parsing.
    /// </summary>
    private bool isLoadPropItems = false;
    private bool isLoadGoodItems = false;
    private bool isLoadDiamonItems = false;

    /// <summary>
    /// Ration from the diamond config, clamped to the range 0 to 1.
    /// </summary>
    private float ration;

    public float Ration
    {
        get
        {
            return ration;
        }
    }

    private int angentDonateNum;

    public int AngentDonateNum
    {
        get
        {
            return angentDonateNum;
        }
    }

    //赠送时获得的捐赠值
    private int _alsmMoney;

    /// <summary>
    /// Updated only when a goods response carries "alms"; otherwise it keeps its earlier value.
    /// </summary>
    public int AlsmMoney
    {
        get
        {
            return _alsmMoney;
        }
    }

    /// <summary>
    /// Cleared at the start of each successful goods parse.
    /// </summary>
    private List<Goods> _goods = new List<Goods>();
    public List<Goods> Goods { get { return _goods; } }

    public MainBaseInfo(){}

    public static MainBaseInfo GetInstance()
    {
        if (_instance == null)
        {
            _instance = new MainBaseInfo();
        }
        return _instance;
    }

    /// <summary>
    /// A missing "ret" key makes the indexer return null, and ToString then throws.
    /// </summary>
    public void InitDiamonsBaseInfo(Hashtable tbl)
    {
        if (!isLoadDiamonItems)
        {
            int retCide = int.Parse(tbl["ret"].ToString());
            if (retCide == 0)
            {
                ArrayList diamongsConf = tbl["diamongsConf"] as ArrayList;
                for (int i = 0; i < diamongsConf.Count; i++)
                {
                    // The clear runs inside the loop, so the list, ration and angentDonateNum end
                    // up holding only the last config entry's values. Example: with entries of
                    // Type [10,20] and then [30], the list ends as one pair, (0, (30, TypeEx[0])).
                    _rechargList.Clear();
                    Hashtable data = diamongsConf[i] as Hashtable;
                    ration = float.Parse(data["Ration"].ToString());
                    angentDonateNum = int.Parse(data["BindProxy"].ToString());
                    // Clamps the value into 0 to 1: 1.5 becomes 1.0 and -0.2 becomes 0.0.
                    ration = ration  > 1.0f ? 1.0f : ration;
                    ration = ration < 0.0f ? 0.0f : ration;

                    ArrayList _type = data["Type"] as ArrayList;
                    ArrayList _typeEx = data["TypeEx"] as ArrayList;
                    if (_type != null)
                    {
                        for (int k = 0; k < _type.Count; k++)
                        {
                            // TypeEx must have at least as many items as Type, or the index into
                            // it throws.
                            _rechargList.Add(new Pair<int, Pair<int, int>>(k, new Pair<int, int>(int.Parse(_type[k].ToString()), int.Parse(_typeEx[k].ToString()))));
                        }
                    }
                    else
                    {
                        Debug.LogError("InitDiamonsBaseInfo data is null!!!!");
                        // Returns without setting the flag or posting, so a later call parses
                        // again from the start.
                        return;
                    }
                    
                }
                // Also reached when diamongsConf is an empty list, which leaves the list as it was
                // and still marks the data loaded.
                isLoadDiamonItems = true;
                EventManager.PostEvent(Evt.HALL_SHOPPING_DIAMOND, null);
            }
            else
            {
                Debug.LogError("Get DiamongsBaseInfo fail!");
            }
        }
        else
        {
            // The data is already cached, so this only notifies listeners again.
            EventManager.PostEvent(Evt.HALL_SHOPPING_DIAMOND, null);
        }
    }

    /// <summary>
    /// Unlike the other loaders, a second call after a successful load does nothing and posts no
    /// event.
    /// </summary>
    public void InitPropItemBaseInfo(Hashtable tbl)
    {
        if (!isLoadPropItems)
        {
            int retCide = int.Parse(tbl["ret"].ToString());
            if (retCide == 0)
            {
                _propItemList.Clear();
                ArrayList propHuafeiConf = tbl["propTypeConf"] as ArrayList;
                if (propHuafeiConf != null)
                {
                    for (int i = 0; i < propHuafeiConf.Count; i++)
                    {
                        Hashtable data = propHuafeiConf[i] as Hashtable;
                        int id = int.Parse(data["Id"].ToString());
                        string name = data["PropName"].ToString();
                        string iconName = data["PropIconName"].ToString();
                        string des = data["PropDesc"].ToString();
                       
                        PropItem propItem = new PropItem();
                        propItem.InitData(id, name, iconName, des);
                    }
                    isLoadPropItems = true;
                    EventManager.PostEvent(Evt.CMD_MY_PROPITEM_NUM_CHANGE, null);
                }
                else
                {
                    // The flag stays false here, so the next call tries again.
                    Debug.LogError("InitPropItemBaseInfo data is null!!!!");
                }
            }
            else
            {
                Debug.LogError("Get PropItemBaseInfo fail!");
                isLoadPropItems = false;
            }
        }
    }

    public void InitGoodItemBaseInfo(Hashtable tbl)
    {
        if (!isLoadGoodItems)
        {
            int retCide = int.Parse(tbl["ret"].ToString());
            if (retCide == 0)
            {
                
                _goods.Clear();
                _goodItemList.Clear();
                // "alms" is optional; an absent key leaves _alsmMoney unchanged.
                if (tbl.ContainsKey("alms"))
                {
                    _alsmMoney = int.Parse(tbl["alms"].ToString());
                }
                if (tbl.ContainsKey("presentCharge"))
                {
                    int presentCharge = int.Parse(tbl["presentCharge"].ToString());
                    // The optional presentCharge value is written straight into
                    // PlayerModel.DonateExpand.
                    PlayerModel.DonateExpand = presentCharge;
                }
                ArrayList propHuafeiConf = tbl["propGoodsConf"] as ArrayList;
                _buyCoinList.Clear();
                for (int i = 0; i < propHuafeiConf.Count; i++)
                {
                    Hashtable data = propHuafeiConf[i] as Hashtable;
                    int id = int.Parse(data["Id"].ToString());
                    string name = data["PopGoodsName"].ToString();
                    string items = data["PropGoodDetail"].ToString();
                    int priceType = int.Parse(data["PriceType"].ToString());
                    int price = int.Parse(data["PriceGoodsPrice"].ToString());
                    string des = data["PropGoodDes"].ToString();

                    // Price type 0 marks a coin purchase whose detail reads as "x:n", with n the
                    // coin amount. Example: detail "a:5000" at price 10 adds (id, (5000, 10)), and
                    // a detail with no colon is skipped.
                    if (priceType == 0)
                    {
                        string[] strList = items.Split(new char[] { ':' });
                        if (strList != null && strList.Length >= 2)
                        {
                            int coin = int.Parse(strList[1]);
                            Pair<int, int> pair = new Pair<int, int>(coin, price);
                            _buyCoinList.Add(new Pair<int, Pair<int, int>>(id, pair));
                        }
                    }
                    else
                    {
                        // Every nonzero price type is passed to GoodItem.InitData along with the
                        // raw detail string.
                        GoodItem goodItem = new GoodItem();
                        goodItem.InitData(id, name, items, des, priceType, price);
                    }
                }
                isLoadGoodItems = true;
                EventManager.PostEvent(Evt.HALL_SHOPPING_GOODS, null);
            }
            else
            {
                // Leaves the flag false so a later response can be parsed again.
                isLoadGoodItems = false;
                Debug.LogError("Get GoodItemBaseInfo fail!");
            }
        }
        else
        {
            EventManager.PostEvent(Evt.HALL_SHOPPING_GOODS, null);
        }
    }
}
