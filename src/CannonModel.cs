/*
 * Tracks cannon setup and bullet bookkeeping. It holds cannons keyed by id, a map from bet
 * multiplier to cannon id, the ordered lever values with a reverse lookup from value to index, the
 * local lever index, each other user's last lever and the in-flight bullets keyed by serial id.
 * PostInit creates the dictionaries, InitCannonData fills cannons 1 to 8, and SetCannonInfo builds
 * the lever arrays that every lever query reads. FetchTrackedBullet removes one bullet at a time,
 * and RemoveOtherBullets removes all of one user's bullets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CannonModel : ModelBase
{
    /// <summary>
    /// The starting value of _canonSpeed, which _CanonSpeed can change later.
    /// </summary>
    private const int CANONSPEED = 250;

    /// <summary>
    /// Keys are float multipliers compared by exact equality, so a lookup only hits if the value is
    /// bit-for-bit the same.
    /// </summary>
    private Dictionary<float, int>          _betXMap;
    private Dictionary<int, string>         _cannonNameDict;
    private Dictionary<int, string>         _onLookCannonNameDict;

    //旁观炮导皮炮倒的映射
    public int[,] otherBatteryId ;

 
    public static uint                      bulletSerialId = 0;
    private Dictionary<int, Cannon>         _cannons;
    private int                             _curCannonIdx   = 1;
	/// <summary>
	/// Four slots, one per seat. Nothing in this class writes them.
	/// </summary>
	public float[]							bulletTrueCost = new float[4];				// 4个炮台的准确发射消费
    public Dictionary<uint, Bullet_U3D>     _trackedBullet;     // 客户端已经发射出去的子弹
    /// <summary>
    /// 倍率反解解决多人同屏下其他玩家倍率BUG
    /// </summary>
    private Hashtable                       _leverNTbl;
    /// <summary>
    /// Lever values in the order they were given. The local index _curLeverN points into this
    /// array.
    /// </summary>
    private int[]                           _leverNs;
    private int                             _curLeverN;

    /// <summary>
    /// 旁观者对应其他玩家的长度
    /// </summary>
    private Dictionary<int, int>            _leverOthers;

    /// <summary>
    /// 是否发射成功过
    /// 不发射的话鱼币动画有问题
    /// </summary>
    public bool _bUpdateLeverSucced = true;
    private RoomModel _roomModel;

    private int _canonSpeed = CANONSPEED;
    public bool bShowFishDetail;
    public bool bCDState;

    public int _CanonSpeed
    {
        get
        {
            return _canonSpeed;
        }
        set
        {
            _canonSpeed = value;
        }
    }

    public CannonModel()
    {
        _betXMap = new Dictionary<float, int>();

        //主炮的射击特效
        Dictionary<int, string> cannonDic = new Dictionary<int, string>();
        cannonDic.Add(6,"NewCannon01");
        cannonDic.Add(8, "NewCannon02");
        cannonDic.Add(1, "NewCannon03");
        cannonDic .Add(4, "NewCannon04");
        cannonDic.Add(5, "NewCannon05");
        _cannonNameDict = cannonDic;

        // Second table with the same ids. GetNameByBetX uses it when the loaded level index is 5.
        cannonDic = new Dictionary<int, string>();
        cannonDic.Add(6, "NewOnLookCannon01");
        cannonDic.Add(8, "NewOnLookCannon02");
        cannonDic.Add(1, "NewOnLookCannon03");
        cannonDic.Add(4, "NewOnLookCannon04");
        cannonDic.Add(5, "NewOnLookCannon05");
        _onLookCannonNameDict = cannonDic;

        otherBatteryId = new int[,] { { 0, 2, 3, 4 }, { 1, 0, 3, 4 }, { 3, 4, 0, 2 }, { 3, 4, 1, 0 } };
    }

    public override void PostInit()
    {
        _cannons = new Dictionary<int, Cannon>();
        _trackedBullet = new Dictionary<uint, Bullet_U3D>();
        _roomModel = ModelMgr.GetModel<RoomModel>();
    }

    public void InitCannonData()
    {
        // Creates cannons with ids 1 to 8 and the same defaults. bulletCost stays 0 until
        // SetCannonInfo assigns it.
        for (int i = 0; i < 8; i++)
        {
            Cannon c = new Cannon();
            c.id = i + 1;
            c.bulletSpeed = 0.5f;
            c.shootRepeating = true;
            c.shootInterval = 200;
            _cannons[c.id] = c;
        }

        _curLeverN = 0;
    }

    /// <summary>
    /// Parses each entry from its string form. For example, [1, 2, 5] gives _leverNs {1, 2, 5} and
    /// the table 1→0, 2→1, 5→2. A repeated value makes Hashtable.Add throw ArgumentException, and
    /// non-numeric text makes int.Parse throw FormatException.
    /// </summary>
    private void InitCannonLever(ArrayList leverNs)
    {
        _leverOthers = new Dictionary<int, int>();
        _leverNTbl = new Hashtable();
        _leverNs = new int[leverNs.Count];
        int i = 0;
        foreach (object leverN in leverNs)
        {
            int _n = int.Parse(leverN.ToString());
            _leverNTbl.Add(_n, i);
            _leverNs[i++] = _n;
        }
    }

    /// <summary>
    /// cannonTID must already exist from InitCannonData, or the indexer throws
    /// KeyNotFoundException. Each call also resets the other users' levers.
    /// </summary>
    public void SetCannonInfo(float betx, int cannonTID, int consume, ArrayList leverNs)
    {
        InitCannonLever(leverNs);
        _betXMap[betx] = cannonTID;
        _cannons[cannonTID].bulletCost = consume;
    }

    /// <summary>
    /// An unknown multiplier returns the number of mapped entries instead of an id. For example,
    /// with three mappings it returns 3.
    /// </summary>
    public int GetCannonIdbyBetX(float betX)
    {
        if (!_betXMap.ContainsKey(betX))
        {
            return _betXMap.Count;
        }

        return _betXMap[betX];
    }

    /// <summary>
    /// Returns null when the resolved id is not one of the created cannons.
    /// </summary>
    public Cannon GetCannon(float multiplier)
    {
        int tid = GetCannonIdbyBetX(multiplier);
        if (!_cannons.ContainsKey(tid))
        {
            return null;
        }

        return _cannons[tid];
    }

    /// <summary>
    /// Resolves the cannon id and then picks the on-look table when the loaded level index is 5, or
    /// the main table otherwise. If the id is not in the table, a multiplier below 1 falls back to
    /// the entry for id 8. Any other case returns null. For example, with an empty map, betX 0.5
    /// resolves to id 0 and then falls back to id 8.
    /// </summary>
    public string GetNameByBetX(float betX)
    {
        string cannonName = string.Empty;
        if(Application.loadedLevel == 5)
        {
            if (_onLookCannonNameDict.ContainsKey(GetCannonIdbyBetX(betX)))
            {
                cannonName = _onLookCannonNameDict[GetCannonIdbyBetX(betX)];
                return cannonName;
            }
            else
            {
                //小于1的都用白银炮台
                if (betX < 1)
                {
                    cannonName = _onLookCannonNameDict[8];
                    return cannonName;
                }
            }
        }
        else
        {
            if (_cannonNameDict.ContainsKey(GetCannonIdbyBetX(betX)))
            {
                cannonName = _cannonNameDict[GetCannonIdbyBetX(betX)];
                return cannonName;
            }
            else
            {
                //小于1的都用白银炮台
                if (betX < 1)
                {
                    cannonName = _cannonNameDict[8];
                    return cannonName;
                }
            }
        }
       
        return null;
    }

    // 获取发射子弹价格
    public int GetBulletCost()
    {
        // _curCannonIdx is private and nothing in this class changes it from 1.
        return _cannons[_curCannonIdx].bulletCost;
    }

    // 获取发射子弹能量
    public int GetBulletLever()
    {
        // Needs _leverNs to have been built by SetCannonInfo first.
        return _leverNs[_curLeverN];
    }

    // 获取发射子弹能量
    public int GetBulletLeverDef()
    {
        return _leverNs[0];
    }

    // 获取发射子炮的Index
    public int GetBulletLeverIdx()
    {
        return _curLeverN;
    }

    /// <summary>
    /// A linear search from value to index. An unknown value returns 0, the same result as the
    /// first lever.
    /// </summary>
    public int GetOtherBulletLeverIdx(int _lever)
    {
        for (int i = 0; i < _leverNs.Length; i++ )
        {
            if (_leverNs[i] == _lever)
            {
                return i;
            }
        }
        return 0;
    }

    public void SetOthersBulletLever(int userId, int lever)
    {
        // Only acts in scenes with build index 2 or 5.
        if(SceneManager.GetActiveScene().buildIndex != 2
            && SceneManager.GetActiveScene().buildIndex != 5)
        {
            return;
        }
        // A user's first report is stored and announced. Later reports post an event only when the
        // value changes, and a stored value of -1 also blocks the update.
        if (!_leverOthers.ContainsKey(userId))
        {
            _leverOthers.Add(userId, lever);
        }
        else
        {
            int LastLever = -1;
            _leverOthers.TryGetValue(userId, out LastLever);
            if (LastLever == lever || LastLever == -1)
            {
                return;
            }
            _leverOthers[userId] = lever;
        }

        LeverInfo leverInfo = new LeverInfo();
        leverInfo.UserId = userId;
        leverInfo.Lever = lever;
        EventManager.PostEvent(Evt.UPDATE_OTHERS_LEVER, leverInfo);
    }

    /// <summary>
    /// 根据userID发送不同的倍率
    /// </summary>
    /// <param name="userId"></param>
    /// <returns></returns>
    public int GetOthersBulletLeverIdx(int userId)
    {
        if(_leverOthers.ContainsKey(userId))
        {
            // Converts the stored value to an index through _leverNTbl. A value missing from the
            // table gives null, and the unboxing cast then throws NullReferenceException.
            return (int)_leverNTbl[_leverOthers[userId]];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 根据userID获取不同的倍率
    /// </summary>
    /// <param name="userId"></param>
    /// <returns></returns>
    public int GetOthersBulletLever(int userId)
    {
        if (_leverOthers.ContainsKey(userId))
        {
            return _leverOthers[userId];
        }
        else
        {
            // An unknown user defaults to lever value 1, while GetOthersBulletLeverIdx defaults to
            // index 0.
            return 1;
        }

    }

    public int[] FetchCannonLeverNs()
    {
        return _leverNs;
    }

    public void UpdateCannonLeverN(int mode, int param)
    {
        if (mode == 1)  // 增量改变
        {
            // Wraps around in both directions. With 4 levers at index 3, param +1 gives (3+1+4)%4
            // = 0, and param -1 from index 0 gives 3. Adding Length once only covers steps of
            // -Length or more.
            _curLeverN = (_curLeverN + param + _leverNs.Length) % _leverNs.Length;
        }
        else
        {
            // Any mode other than 1 sets an absolute index. For example, param 5 with 4 levers
            // gives 1.
            _curLeverN = (param + _leverNTbl.Count) % _leverNTbl.Count;
        } 
    }

    public void AddTrackedBullet(uint bid, Bullet_U3D b)
    {
        _trackedBullet[bid] = b;
    }

    public void RemoveOtherBullets(int userId)
    {
        // Ids are collected first because removing from a Dictionary during foreach throws
        // InvalidOperationException.
        List<uint> removeBullets = new List<uint>();
        foreach (uint bid in _trackedBullet.Keys)
        {
            if (_trackedBullet[bid].GetBullet().userId == userId)
            {
                removeBullets.Add(bid);
            }
        }

        for (int i = 0; i < removeBullets.Count; ++i)
        {
            if (_trackedBullet[removeBullets[i]] != null)
            {
                _trackedBullet[removeBullets[i]].InvalidBullet();
                _trackedBullet[removeBullets[i]].DestroyMyself();
            }
            _trackedBullet[removeBullets[i]] = null;
            _trackedBullet.Remove(removeBullets[i]);
        }

        //玩家退出的时候清除倍率变化
        if (_leverOthers.ContainsKey(userId))
        {
            _leverOthers.Remove(userId);
        }
    }

    public Bullet_U3D FetchTrackedBullet(uint bid)
    {
        if (!_trackedBullet.ContainsKey(bid))
        {
            Debug.LogError("[CannonModel] _trackedBullet does not include key:" + bid + "!");
            return null;
        }
        Bullet_U3D ret = _trackedBullet[bid];
        // Removes the bullet on fetch, so a second fetch of the same id logs an error and returns
        // null.
        _trackedBullet.Remove(bid);

        return ret;
    }

    public float GetAllBulletCost(int userId)
    {
        float cost = 0;
        foreach(uint bid in _trackedBullet.Keys)
        {
            if(_trackedBullet[bid].GetBullet().userId == userId)
            {
                // Uses the room's current betX, not the one in place when the bullet was fired.
                // For example, costs 1 and 2 with betX 10 give 30.
                cost += _trackedBullet[bid].GetBullet().cost * _roomModel.betX;
            }
        }

        return cost;
    }
}
