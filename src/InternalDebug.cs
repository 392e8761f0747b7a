/*
 * Mirrors Unity log output into outLog.txt under persistent data and keeps a short list of
 * on-screen messages, with helpers that draw version, server, FPS and fish and bullet counters as
 * GUI labels. HandleLog queues each message and its stack trace in a static list, and Update
 * appends the queued lines to the file, opening it once per line. Every Show method moves the
 * shared anchor down by lableHeight before drawing, so successive labels stack 25 pixels apart.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 控制台调试信息 展示文字：FPS、物体数量、显示机器配置、外网                                              
/// </summary>
public class InternalDebug : MonoBehaviour
{
    private const string VERSION = "v0.8";
    /// <summary>
    /// msgs holds at most 8 entries, newest first.
    /// </summary>
    private const int MAX_MSG_NUM = 8;
    private const int lableHeight = 25;
    private int anchor;
    /// <summary>
    /// Length in seconds of the window over which the FPS value is averaged.
    /// </summary>
    float _fpsUpdateInterval = 0.5f;

    float _fpsLastInterval;
    int _fpsFrames = 0;
    float _fps = 0f;

    public static bool _switchFishInfo = false;
    public static bool _switchBulletInfo = false;
    public static bool _switchMsgs = true;

    /// <summary>
    /// Static queue shared by the static Log method and the instance Update, which drains it.
    /// </summary>
    private static List<string> mWriteTxt = new List<string>();

    public static List<string> msgs;

    string _outpath;
    /// <summary>
    /// 开始
    /// </summary>
    void Start()
    {
        // Replaces any list that AddMsg created earlier, discarding messages that were added
        // before Start.
        msgs = new List<string>();

        _fpsLastInterval = Time.realtimeSinceStartup;
        _fpsFrames = 0;
        _outpath = Application.persistentDataPath + "/outLog.txt";
		AddMsg(_outpath);
		// The previous run's log is deleted so that each session starts with an empty file.
		if (File.Exists(_outpath))
		{
			File.Delete(_outpath);
		}
        Application.logMessageReceived += HandleLog;
    }

    void Update()
    {
		if (mWriteTxt.Count <= 0)
			return;

		// The snapshot lets items be removed from the live list inside the loop; Remove drops the
		// first equal string, so duplicates are removed one per iteration.
		string[] temp = mWriteTxt.ToArray();

		foreach (string item in temp)
		{
			// Opens the file in append mode as UTF-8; WriteLine plus the extra NewLine leaves a
			// blank line after every entry.
			using (System.IO.StreamWriter fs = new System.IO.StreamWriter(_outpath, true, System.Text.Encoding.UTF8))
			{
				fs.WriteLine(item);
				fs.Write(System.Environment.NewLine);
			}

			mWriteTxt.Remove(item);
		}

    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        //Write log to file
        //持续输出到日志文件 消除Unity编辑器缓存读取2GB问题 （2GB读取完就不读了）
        Log(logString);
        // The stack trace is queued as its own entry and is often empty, which writes an empty
        // line.
        Log(stackTrace);
    }

    /// <summary>
    /// Joins the arguments with ", ", so Log("a", 3) queues "a, 3"; a null argument throws at
    /// ToString. Text is only queued while the application is playing.
    /// </summary>
    public static void Log(params object[] objs)
    {
        string text = string.Empty;
        for (int i = 0; i < objs.Length; i++)
        {
            if (i == 0)
            {
                text += objs[i].ToString();
            }
            else
            {
                text += ", " + objs[i].ToString();
            }
        }
        
        if(Application.isPlaying) 
		{
			mWriteTxt.Add(text);
		}
    }

    void ShowUserInfo()
    {
        GUI.Label(new Rect(10, anchor += lableHeight, 300, 100), "Version:" + VERSION);
        GUI.Label(new Rect(10, anchor += lableHeight, 300, 100), "Server:" + Config.gameServerIp);
        GUI.Label(new Rect(10, anchor += lableHeight, 300, 100), "time:" + ControlMgr.GetControl<TimerCtrl>().GetCurrentTime() / 1000000);

    }

    void ShowScreenInfo()
    {
        GUI.Label(new Rect(10, anchor += lableHeight, 150, 100), string.Format("Screen WxH:{0}x{1}", Screen.width, Screen.height));
    }

    void ShowFps()
    {
        GUI.Label(new Rect(10, anchor += lableHeight, 150, 100), "FPS:" + _fps + "f");
    }

    void ShowHandoverObj()
    {
        GUI.Label(new Rect(10, anchor += lableHeight, 300, 100), "Handover Object:" + UICamera.hoveredObject.name);
    }

    void ShowIdleCountdown()
    {
        GUI.Label(new Rect(10, anchor += lableHeight, 300, 100), "Idle Count Down:" + HuntingUI.t_start + "s");
    }

    void ShowFishState()
    {
        if (_switchFishInfo)
        {
            GUI.Label(new Rect(10, anchor += lableHeight, 150, 100), "[Fish]");
            GUI.Label(new Rect(10, anchor += lableHeight, 150, 100), "    list remain:" + FishModel.dbgNumOfLists);
            GUI.Label(new Rect(10, anchor += lableHeight, 150, 100), "    fish remain:" + FishModel.dbgNumOfFishs);
            GUI.Label(new Rect(10, anchor += lableHeight, 150, 100), "    Active on screen:" + ModelMgr.GetModel<ActiveFishModel>().GetFishInstanceList().Count);
        }
    }

    void ShowBulletState()
    {
        if (_switchBulletInfo)
        {
            GUI.Label(new Rect(10, anchor += lableHeight, 150, 100), "[Bullet]");
            GUI.Label(new Rect(10, anchor += lableHeight, 150, 100), "    fired:" + CannonModel.bulletSerialId);
        }
    }

    /// <summary>
    /// Newest goes to index 0, and when a ninth arrives, index 8 (the oldest) is dropped. The list
    /// is created on demand, so this works before Start.
    /// </summary>
    public static void AddMsg(string s)
    {
        if (msgs == null)
        {
            msgs = new List<string>();
        }
        msgs.Insert(0, s);
        if (msgs.Count > MAX_MSG_NUM)
        {
            msgs.RemoveAt(MAX_MSG_NUM);
        }
    }

    void ShowMsg()
    {
        int i = 0;
        if (_switchMsgs)
        {
            GUI.Label(new Rect(10, anchor += lableHeight, 500, 600), "[Messages]");
            // Numbers messages from 1, newest first.
            msgs.ForEach(s => GUI.Label(new Rect(10, anchor += lableHeight, 500, 800), string.Format("    [{0}] {1}", ++i, s)));
        }
    }

    private static void ToggleFishInfo()
    {
        // Each press flips the flag; the "Fish", "Bullet" and "Message" buttons must exist in the
        // Input Manager or GetButtonDown throws.
        if (Input.GetButtonDown("Fish"))
            _switchFishInfo = !_switchFishInfo ? true : false;
    }

    private static void ToggleBulletInfo()
    {
        if (Input.GetButtonDown("Bullet"))
            _switchBulletInfo = !_switchBulletInfo ? true : false;
    }

    private static void ToggleMsgs()
    {
        if (Input.GetButtonDown("Message"))
            _switchMsgs = !_switchMsgs ? true : false;
    }

    private void UpdateFrame()
    {
        _fpsFrames++;
        // Uses unscaled real time, so timeScale does not skew the value: 31 frames over 0.52 s
        // gives about 59.6 FPS, and then the counter and window restart.
        if (Time.realtimeSinceStartup > _fpsLastInterval + _fpsUpdateInterval)
        {
            _fps = ((float)_fpsFrames) / (Time.realtimeSinceStartup - _fpsLastInterval);
            _fpsFrames = 0;
            _fpsLastInterval = Time.realtimeSinceStartup;
        }
    }
}
