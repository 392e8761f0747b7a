using UnityEngine;
using System;

/// <summary>
/// 冷却控制，控制重复点击造成的负载
/// </summary>
public class CoolDown : MonoBehaviour {
	/// <summary>
	/// 上次点击时间
	/// </summary>
	DateTime _lastClickTime;

	public CoolDown(){
		// A fixed past time, so the first Skip call is never throttled.
		_lastClickTime = new DateTime(2013, 11, 17, 0, 0, 0);
	}

	/// <summary>
	/// 冷却时间，500毫秒
	/// </summary>
	public int DEFAULT_COOL_DOWN_MILLISECONDS = 500;

	/// <summary>
	/// 用于判断是否在规定时间（500ms）内有重复操作，如果有则不许操作
	/// </summary>
	/// <returns><c>true</c> 表示需要拦截,在冷却时间内，不做处理；<c>false</c> 表示可以处理</returns>
	public bool Skip(){
		DateTime now = DateTime.Now;
		TimeSpan span = now - _lastClickTime;
		// The time is updated even for a blocked click, so tapping faster than every 500 ms keeps
		// getting blocked.
		_lastClickTime = now;
		if(span.TotalMilliseconds>=DEFAULT_COOL_DOWN_MILLISECONDS){
			return false;
		}
		EventManager.PostEvent(Evt.SHOW_MSG, Word.CLICK_OVER_SPEED);
		return true;
	}

}
