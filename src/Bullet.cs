/*
 * Plain data record for one fired bullet: fire time, serial id, speed, angle, owner, cost
 * multiplier and a path of 2D points, each stored as a two-element float array. One AddPos
 * overload appends a point and the other overwrites an existing one. ToLog turns the fields into
 * one debug string.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// 单个子弹数据
// 只保存最基本的数据，具体的由各个子弹自己管理，不能把逻辑处理的任何数据和计算都放在此地
public class Bullet
{
	public long 					fireTime;
	public uint 					serialId;
	public float 					speed;
	public float 					fireAngle;
	public uint						liveTime;
	public Vector2 					livePos;
    public List<float[]> 			line;
	public int						sort;			// 锁定子弹类型(备用)
    public int                      lever;          // 发射炮倍数(备用)
	public Vector3   				startPos;
	public int						userId;			// 发射出的子弹是谁的
    public float                    cost;           // 发射的子弹价格倍数
	
	public Bullet()
	{
        line = new List<float[]>();
	}

    public void AddPos(Vector2 pos)
    {
        // Each point is copied into a new [x, y] array.
        float[] p = { pos.x, pos.y };
        line.Add(p);
    }

    /// <summary>
    /// iIndex must be below line.Count, or the List indexer throws ArgumentOutOfRangeException.
    /// This overload never adds an entry.
    /// </summary>
    public void AddPos(Vector2 pos, int iIndex)
    {
        float[] p = { pos.x, pos.y };
        line[iIndex] = p;
    }
	
    /// <summary>
    /// Only some fields are written. For example, two path points give "line:[1,2][3,4]". The
    /// fields sort, lever, startPos, userId and cost are not included.
    /// </summary>
    public string ToLog()
    {
        StringBuilder sb = new StringBuilder();
        string s = string.Format("fireTime:{0}, serialId:{1}, speed:{2}, fireAngle:{3}, line:",
                                        fireTime, serialId, speed, fireAngle);
        sb.Append(s);

        for (int i = 0; i < line.Count; ++i)
            sb.Append(string.Format("[{0},{1}]", line[i][0], line[i][1]));

        sb.Append(string.Format(", liveTime:{0}", liveTime));
        sb.Append(string.Format(", livePos(R):[{0},{1}]", livePos.x, livePos.y));

        return sb.ToString();
    }
}
