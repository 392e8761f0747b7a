/*
 * Keeps two static clocks advanced by frame time: seconds since the last reset, and an estimate of
 * server time in seconds. It also keeps the offset between server time and local Unix time,
 * recorded on the first sync.
 */
using System;
using UnityEngine;

public class TimerMgt : MonoBehaviour {

    static float _runningTime;
    static double _serverTime;
    static long _timeStampDeltaWithServer = 0;

	void Start () {
        reset();
	}
	
	// Update is called once per frame
	void Update () {
        _runningTime += Time.deltaTime;
        _serverTime += Time.deltaTime;
	}

    public static float GetRunningTime()
    {
        return _runningTime;
    }

    public static uint GetRunningTimeUintMs()
    {
        // Converts seconds to rounded milliseconds; for example, 1.2346 s gives 1235.
        return (uint)Math.Round(_runningTime * 1000);
    }

    public static void reset()
    {
        _runningTime = 0;
        _serverTime = 0;
        _timeStampDeltaWithServer = 0;
    }

    public static long GetServerTime()
    {
        return (long)Math.Round(_serverTime);
    }

    public static void SetServerTime(long t)
    {
        // Only the first sync after a reset records the offset: a server stamp of 1000 with a
        // local Unix time of 990 stores 10.
        if (_serverTime < 1)
        {
            TimeSpan ts = DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
            double nowT = ts.TotalSeconds;
           
            _timeStampDeltaWithServer = (t - (long)nowT);
        }
        
        // Later syncs never move server time backwards, and an older stamp loses to the locally
        // advanced value.
        _serverTime = (t) > (_serverTime) ? t : _serverTime;
    }

    public static long GetDeltaTimeServerNClient()
    {
        return _timeStampDeltaWithServer;
    }
}
