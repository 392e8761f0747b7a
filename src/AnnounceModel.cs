/*
 * Holds announcement state for other code: a list of AnnounceMsg entries, a queue of plain message
 * strings and a last-update timestamp, all exposed through read/write properties. PostInit creates
 * the list and queue only while they are still null, so collections assigned earlier through the
 * setters survive it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnnounceMsg
{
    public string msg;
    public bool stick;
    public float fRate;
    public float lastShowTime;

    public AnnounceMsg()
    {
        msg = null;
        stick = false;
        // A message built with the default constructor has no text, is not sticky, and gets a rate
        // of 500.
        fRate = 500f;
        lastShowTime = 0f;
    }

    public AnnounceMsg(string msgValue, bool stickValue,float frate, float timeLastShow = 0f)
    {
        msg = msgValue;
        stick = stickValue;
        fRate = frate;
        lastShowTime = timeLastShow;
    }
}

public class AnnounceModel : ModelBase 
{
    private List<AnnounceMsg> _msgs;
    private Queue<string> _queMsgs;
    private long _lastUpdateTime;

    public override void PostInit()
    {
        if (_msgs == null)
        {
            _msgs = new List<AnnounceMsg>();
        }

        if (_queMsgs == null)
        {
            _queMsgs = new Queue<string>();
        }
    }

	public List<AnnounceMsg> ListMsg {  get { return _msgs; } set { _msgs = value; } }
	public Queue<string> QueMsgs { get { return _queMsgs; } set { _queMsgs = value; } }
    public long LastUpdateTime { get { return _lastUpdateTime; } set { _lastUpdateTime = value; } }
	
}
