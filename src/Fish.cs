/*
 * Data record for one fish: spawn time, type, serial id, health, lifetime, capture value, last
 * position and angle, a curve of points, and flags for screen state, special kinds and ownership.
 * ToLog writes the timing, ids and curve points to one string. The constructor does not create
 * curve, so it must be assigned before ToLog runs, or ToLog throws NullReferenceException.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

// 单个鱼
public class Fish
{
	public const string ID 				= "ID";
    public const string COST            = "Cost";
    public const string NAME            = "Name";

	public long 					    spawnTime;   			// SAT:(毫秒) 发射时间点，用于预测鱼的存活时间
    public int                          typeId;
    public string                       name;
	public uint                         serialId;
    public uint                         health;
	public int 							timeToLive;   			// TTL:(毫秒)生存时间
    public int                          liveTime;               // 鱼的存活时间
    public float                        cost = 0f;              // 抓到鱼的价值(发射子弹的倍数)
    public Vector2                      livePos;                // LivePos:(R) 鱼的存活时间时的位置
    public float                        liveAngle;              // LiveRAngle 鱼的角度
    public List<Vector3>                curve;            		// CV:			曲线数据
    public bool                         removeMe;
	public FishType						fishType;				// 服务器鱼信息
    public bool                         isOnScreen;             // 鱼是否在移动(如果没有移动直接移除)
	public bool							isLightFish;			// 电光鱼(锁定功能特殊处理)
	public bool							IsFormationFish;		// 队形鱼(锁定功能特殊处理)
	public bool 						bMyFish;				// 是否是自己发射出去的鱼
    public bool                         bShowTransparent;

    public Fish()
	{
		
	}

    public string ToLog()
    {
        StringBuilder sb = new StringBuilder();
        string s = string.Format("SAT:{0}, TID:{1}, SID:{2}, TTL:{3}, CV:",
                                        spawnTime, typeId, serialId, timeToLive);
        sb.Append(s);

        // Writes only x and y of each point. For example, (1, 2, 3) becomes "[1,2]".
        for (int i = 0; i < curve.Count; ++i)
            sb.Append(string.Format("[{0},{1}]", curve[i].x, curve[i].y));

        sb.Append(string.Format(", liveTime:{0}", liveTime));
        sb.Append(string.Format(", livePos(R):[{0},{1}]", livePos.x, livePos.y));

        return sb.ToString();
    }
}
