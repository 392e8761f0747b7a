/*
 * Holds leaderboard data: daily, weekly and monthly rankings with name, money and head icon, a
 * rich list of RichRank entries that adds a level, and an award bill list. PostInit creates all
 * five lists empty, and each property can then replace its list outright, including with null.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankInfo
{
    public double money;
    public string userName;
	public string headIconUrl;
    public RankInfo(double moneyValue, string userNameValue,string headUrl)
    {
        this.money = moneyValue;
        this.userName = userNameValue;
		this.headIconUrl = headUrl;
    }
}

/// <summary>
/// 排名用的结构
/// </summary>
public class RichRank
{
	//当前用户的用户昵称
	public string userName = "";
	//当前用户的用户等级
	public int level = 1;
	//当前用户账户中的金币数目
	public double money = 0;
	public string headUrl;

	/// <summary>
	/// Arguments arrive as name, money, head URL, level, which is a different order from the field
	/// declarations above.
	/// </summary>
	public RichRank(string _userName,double _moeny,string _headUrl,int _level) {
		this.userName = _userName;
		this.level = _level;
		this.money = _moeny;
		this.headUrl = _headUrl;
	}
}

public class RankModel : ModelBase
{
    private List<RankInfo> _rankDaily;
    private List<RankInfo> _rankWeekly;
    private List<RankInfo> _rankMonthly;
    private List<AwardBill> _awardBillList;
    private List<RichRank> _richRankList;
    /// <summary>
    /// A fixed page size of 20; the property exposes no setter.
    /// </summary>
    private int numPerPage = 20;

    public int NumPerPage
    {
        get { return this.numPerPage; }
    }

    public override void PostInit()
    {
        _rankDaily = new List<RankInfo>();
        _rankWeekly = new List<RankInfo>();
        _rankMonthly = new List<RankInfo>();
        _awardBillList = new List<AwardBill>();
        _richRankList = new List<RichRank>();
    }
    public List<RankInfo> RankDaily
    {
        get { return this._rankDaily; }
        set { this._rankDaily = value; }
    }
    public List<RankInfo> RankWeekly
    {
        get { return this._rankWeekly; }
        set { this._rankWeekly = value; }
    }
    public List<RankInfo> RankMonthly
    {
        get { return this._rankMonthly; }
        set { this._rankMonthly = value; }
    }
    public List<AwardBill> AwardBillList
    {
        get { return this._awardBillList; }
        set { this._awardBillList = value; }
    }
    public List<RichRank> RichRankList
    {
        get { return this._richRankList; }
        set { this._richRankList = value; }
    }

}
