/*
 * Plays a coin burst that rises and then flies to a target. Play puts the root at the start point
 * and tweens the main coin upward in local space. When that rise ends, the same tween is reused in
 * world space to fly the coin to the end point, while a coroutine launches each of the other coins
 * in turn. Every finished flight reports to HideCoinCallBack, which hides that coin and counts it;
 * once all coins have landed, the root is hidden, or destroyed when recycling is off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PopUpCoin : MonoBehaviour {
	
	#region 对外参数
	//向上移动时间
	public float mainCoinOffestTime = 0.6f;
	
	//向上移动距离
	public float mainCoinOffestY = 2.0f;
	
	//运动时间
	public float moveTime = 0.5f;
	
	/// <summary>
	/// Wait before each of the other coins starts, so with 0.02 the fifth one starts about 0.1 s
	/// after the main coin's rise ends.
	/// </summary>
	public float coinSpanTime = 0.02f;
	
	private bool isNeedRecicle = true;
	#endregion
	
	#region 内部变量
	//起始点
	private Vector3 startPos;

	//终点
	private Vector3 endPos;
	
	//主金币(第一个飞的)
	public Transform mainCoinTram;
	
	//主金币的Tween
	private TweenPosition mainCoinTweenPos;
	
	//其余金币的Tween
	public TweenPosition[] otherCoinsTweenPos;
	
	//主金币offest动画
	private AnimationCurve mainCoinOffestCurve;
	
	//普通金币动画
	private AnimationCurve coinMoveCurrve;
	
	//已完成飞行的金币数量
	private int coinFinishCout;
	
	//是否真在飞行中
	private bool isFlying;
	#endregion	
	
	#region Unity基本
	void Awake()
	{
		//加载并缓存主金币Tween信息
		if(mainCoinTweenPos == null)
		{
			this.mainCoinTweenPos = this.mainCoinTram.GetComponent<TweenPosition>();
			// The prefab's own curve is kept because the flight phase overwrites the tween's
			// curve; Play restores it before each rise.
			this.mainCoinOffestCurve = this.mainCoinTweenPos.animationCurve;
		}
		
		//设置默认数据
		this.isFlying = false;
		this.coinFinishCout = 0;
		
		//初始化显示状态为不显示
		this.gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	#endregion
	
	#region 对外方法
	public void Play(Vector3 _startPos, Vector3 _endPos)
	{
		//设置状态为飞行中
		this.isFlying = true;
		
		//设置起始点
		this.startPos = _startPos;
		this.endPos = _endPos;
		
		//根据起始点设置预制件位置
		this.transform.position = startPos;
		
		// Covers a Play that arrives before this curve is cached, and builds the ease curve that
		// the flight also uses.
		if(this.mainCoinOffestCurve == null)
		{
			this.mainCoinTweenPos = this.mainCoinTram.GetComponent<TweenPosition>();
			this.mainCoinOffestCurve = this.mainCoinTweenPos.animationCurve;
			this.coinMoveCurrve = AnimationCurve.EaseInOut(0,0,1,1);
		}
		
		//重置主金币缓动动画
		this.mainCoinTweenPos.animationCurve = this.mainCoinOffestCurve;
		
		//显示并播放金币动画
		this.gameObject.SetActive(true);
		
		//重置金币完成个数
		this.coinFinishCout = 0;

		//播放主金币缓动动画
		this.mainCoinTweenPos.gameObject.SetActive(true);
		this.mainCoinTweenPos.from = Vector3.zero;
		this.mainCoinTweenPos.to = new Vector3(0, this.mainCoinOffestY, 0);
		this.mainCoinTweenPos.duration = this.mainCoinOffestTime;
		this.mainCoinTweenPos.enabled = true;
		this.mainCoinTweenPos.worldSpace = false;
		//移除全部脚本
		this.mainCoinTweenPos.onFinished.Clear();
		this.mainCoinTweenPos.SetOnFinished(MainCoinOffestMoveEnd);
		this.mainCoinTweenPos.ResetToBeginning(); 
	}
	#endregion

	#region 动态动作
	void MainCoinOffestMoveEnd()
	{
		this.mainCoinTweenPos.RemoveOnFinished(new EventDelegate(MainCoinOffestMoveEnd));
		//重置主金币动画数据
		this.mainCoinTweenPos.worldSpace = true;
		// Starting from the coin's current world position lets the flight continue from the top of
		// the rise.
		this.mainCoinTweenPos.from = this.mainCoinTweenPos.transform.position;
		this.mainCoinTweenPos.to = this.endPos;
		
		if(this.coinMoveCurrve == null)
		{
			this.coinMoveCurrve = AnimationCurve.EaseInOut(0,0,1,1);
		}
		
		this.mainCoinTweenPos.animationCurve = this.coinMoveCurrve;
		
		this.mainCoinTweenPos.duration = this.moveTime;
		this.mainCoinTweenPos.delay = 0;
		this.mainCoinTweenPos.SetOnFinished(HideCoinCallBack);
		this.mainCoinTweenPos.enabled = true;
		//调用金币运动
		this.mainCoinTweenPos.ResetToBeginning();
		
		StartCoroutine(OtherCoinMove());
	}
	
	IEnumerator OtherCoinMove()
	{
		//播放其余金币动画
		if(this.otherCoinsTweenPos != null)
		{
			for(int i = 0; i < this.otherCoinsTweenPos.Length; i++)
			{
				yield return new WaitForSeconds(this.coinSpanTime);
				
				otherCoinsTweenPos[i].gameObject.SetActive(true);
				otherCoinsTweenPos[i].onFinished.Clear();
				otherCoinsTweenPos[i].worldSpace = true;
				otherCoinsTweenPos[i].duration = this.moveTime;
				otherCoinsTweenPos[i].delay = 0;
				otherCoinsTweenPos[i].from = otherCoinsTweenPos[i].transform.position;
				otherCoinsTweenPos[i].to = this.endPos;
				otherCoinsTweenPos[i].animationCurve = this.coinMoveCurrve;
				otherCoinsTweenPos[i].SetOnFinished(HideCoinCallBack);
				otherCoinsTweenPos[i].enabled = true;
				otherCoinsTweenPos[i].ResetToBeginning();
			}
		}
		yield return null;
	}
	
	void HideCoinCallBack()
	{
		//隐藏金币
		TweenPosition tep = (TweenPosition)UITweener.current;
		tep.gameObject.SetActive(false);
		tep.RemoveOnFinished(new EventDelegate(HideCoinCallBack));
		tep.onFinished.Clear();
		// Position and sprite animation are reset so the coin starts from the root on the next
		// Play.
		tep.gameObject.transform.localPosition = Vector3.zero;
		tep.gameObject.GetComponent<UISpriteAnimation>().Reset();

		//金币完成数+1
		this.coinFinishCout++;
		
		//如果全部播放完毕，则关闭金币飞行
		int totalNum = 1;
		if(otherCoinsTweenPos != null)
		{
			totalNum = otherCoinsTweenPos.Length + 1;
		}
		
		if(this.coinFinishCout == totalNum)
		{
			this.isFlying = false;
			this.gameObject.SetActive(false);
		}
		else
		{
			this.isFlying = true;
		}
		
		if(!this.isFlying && !this.isNeedRecicle)
		{
			// Kept true so IsFlying still reports busy for the instance being destroyed.
			this.isFlying = true;
			this.otherCoinsTweenPos = null;
			Destroy(this.gameObject);
		}
	}
	#endregion
	
	#region 设置相关
	/// <summary>
	/// Stacks sprite depths from _depth upward over the other coins and puts the main coin above
	/// them; with _depth 10 and three other coins they get 10, 11 and 12, and the main coin gets
	/// 13.
	/// </summary>
	public void SetSpeed(float _moveUpTime, float _moveUpOffestY, float _moveTime, float _coinSpanTime, int _depth)
	{
		this.mainCoinOffestTime = _moveUpTime;
		this.mainCoinOffestY = _moveUpOffestY;
		this.moveTime = _moveTime;
		this.coinSpanTime = _coinSpanTime;
		
		for(int i=0; otherCoinsTweenPos != null && i < this.otherCoinsTweenPos.Length; i++)
		{
			otherCoinsTweenPos[i].GetComponent<UISprite>().depth = _depth;
			_depth++;
		}
		this.mainCoinTram.GetComponent<UISprite>().depth = _depth;
	}
	
	public void SetIsNeedRecicle(bool _isNeed)
	{
		this.isNeedRecicle = _isNeed;
	}
	
	public bool IsFlying()
	{
		return isFlying;
	}
	
	/// <summary>
	/// Marks the effect busy and stops the main coin's sprite animation without starting a flight.
	/// </summary>
	public void SetFly()
	{
		this.mainCoinTram.GetComponent<UISpriteAnimation>().Reset();
		this.mainCoinTram.GetComponent<UISpriteAnimation>().enabled = false;
		this.isFlying = true;
	}
	
	#endregion
}
