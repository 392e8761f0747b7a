/*
 * Keeps a client-side server clock in nanoseconds plus a measured network delay. TIMER_UPDATE sets
 * the clock to server time plus the delay, and Update advances it each frame. A delay sample
 * starts on TIMER_DELAY_START with an op code and ends on a matching TIMER_DELAY_END. Events are
 * registered in PostInit, so nothing is handled before that pass.
 */
using UnityEngine;

public class TimerCtrl : ControlBase, EventManager.EventProcessInterface
{
	/// <summary>
	/// Each row pairs an upper bound in milliseconds with a grade, e.g. 120 ms is under 150 and
	/// maps to grade 3.
	/// </summary>
	int[,] _netSpeedGradeSchema = new int[,] { {50, 1}, {100, 2}, {150, 3}, {10000, 4}}
;
	long _currentTime;
	float _netDelay;
	int _netDelayGrade;
	enum DelayState {init, waitPkg};
	DelayState _delayState;
	int _waitPkgOp;
	float _delayStartTime;
	public TimerCtrl()
	{
	}

	public override void PostInit()
	{
		_netDelay = 0f;
		_netDelayGrade = 1;	// 默认网速好
		_delayState = DelayState.init;

		EventManager.RegisterEvent(Evt.TIMER_UPDATE, this);
		EventManager.RegisterEvent(Evt.TIMER_DELAY_START, this);
		EventManager.RegisterEvent(Evt.TIMER_DELAY_END, this);
	}
	
	public void ProcessEvent(Evt evt, object param)
	{
		switch(evt)
		{
		case Evt.TIMER_UPDATE:
			SetCurrentTime((long)param);
			break;
		case Evt.TIMER_DELAY_START:
			// Only one sample runs at a time; a start while waiting is ignored and keeps the first
			// start time.
			if(_delayState != DelayState.init)
				return;
			_delayState = DelayState.waitPkg;
			_waitPkgOp = (int)param;
			_delayStartTime = Time.time;
			break;
		case Evt.TIMER_DELAY_END:
			// An end is ignored unless a sample is waiting and the op code matches, so a reply to
			// another op does not close the sample.
			if(_delayState != DelayState.waitPkg || _waitPkgOp != (int)param)
				return;
			_delayState = DelayState.init;
			// One-way delay is half the round trip in seconds, e.g. 0.3 s elapsed gives 0.15.
			SetDelay((Time.time - _delayStartTime) / 2);
			break;
		default:
			break;
		}
	}

	public override void Update()
	{
		const float nano = 1e9f;
		// Seconds times 1e9 gives nanoseconds, computed in float before the cast.
		_currentTime += (long)(Time.deltaTime * nano);
	}
	
	public float GetDelay()
	{
		return _netDelay;
	}

	public void SetDelay(float delay)
	{
		if(delay < 0f)
			Debug.LogError("delay is negative:" + delay.ToString());
		_netDelay = delay;
		UpdateDelayGrade();
	}
	
	public int GetDelayGrade()
	{
		return _netDelayGrade;
	}

	public void UpdateDelayGrade()
	{
	}
	
	public int GetDelayState()
	{
		return (int)_delayState;
	}
	
	private int CalDelayGrade()
	{
		try
		{
			int delay = (int)(_netDelay*1000);
			int i;
			
			for(i = 0; i < _netSpeedGradeSchema.Length - 1; ++i)
			{
				if(delay < _netSpeedGradeSchema[i,0])
					return _netSpeedGradeSchema[i,1];
			}
			return _netSpeedGradeSchema[i-1,1];
		}
		catch (System.Exception e)
		{
			Debug.LogError(e.ToString());
			return -1;
		}
	}
	
	private void SetCurrentTime(long serverTime)
	{
		const float nano = 1e9f;
		// Server time is pushed forward by the delay, e.g. 0.15 s adds 150,000,000 ns.
		_currentTime = serverTime + (long)(_netDelay*nano);
	}

	public long GetCurrentTime()
	{
		return _currentTime;
	}
	
	public int GetTimeSeconds()
	{
		// Integer division by 1e9 gives whole seconds.
		return (int)(_currentTime/1000000000);
	}
}
