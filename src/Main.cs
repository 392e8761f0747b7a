/*
 * Runs the game from one MonoBehaviour that survives scene loads. Start creates the model,
 * controller and view managers, loads config, runs both post-init passes, fills the player model
 * from the login view and starts the game, then loads the background clips. Each frame, Update
 * pumps events, views and controllers in that order. Each scene load switches the music and reruns
 * the first post-init pass. The class also holds public coroutines for tips, DNS host lookup and a
 * 15-second keepalive.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour 
{
	public static bool gameInitDone = false;
	[HideInInspector]
	public int bRelogin;
	public static bool gamePause = false;

	private const int BGAUIDO_NUM = 5;
	[HideInInspector]
	public AudioSource audio;
	private AudioClip[] clipHunt;
	private AudioClip clipHall;
	private AudioClip clipLoading;
	private AudioClip clipBalanceBgm;
	private AudioClip clipLotteryBgm;
	private AudioClip clipFightBossBgm;
	private bool _bPlayBGAudio;
	private float timeAudioPlaying;
	public int nextId = -1;
	private bool isDuplicate;

	void OnApplicationQuit() 
	{
		Utils.GetNetwork().DisconnectFromServer();
	}

	void Awake()
	{
		Application.targetFrameRate = 30;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Awake runs before Start, so the AudioSource and its volume are set even on a duplicate
		// that Start then destroys.
		audio = gameObject.GetComponent<AudioSource>();
		audio.volume = Config.music_volume;
	}
	IEnumerator Start()
	{
		// Statics survive scene reloads, so a later Main copy removes itself here and the first one, kept
		// by DontDestroyOnLoad, stays in charge.
		if(gameInitDone)
		{
			isDuplicate = true;
			enabled = false;
			Destroy(gameObject);
			yield break;
		}

		DontDestroyOnLoad(gameObject);
		// Managers come first because ModelBase and ControlBase constructors register into their
		// collections, which would still be null before Init.
		Init();
		yield return StartCoroutine(Config.initConfData());
		GameMain.Init();
		PostInit();
		EventManager.Update();

		PlayerModel playerModel = ModelMgr.GetModel<PlayerModel>();

		playerModel.AutoLogon = true;
		playerModel.Account = LoginView.Instance._userOpenID;
		playerModel.Pass = LoginView.Instance._userToken;
		PlayerModel.NickName = LoginView.Instance._userNickName;
		playerModel.AccessOpenID = LoginView.Instance._userOpenID;
		playerModel.UserIconURL = LoginView.Instance._userIcon;
		PlayerModel.ProductId = "TST";
		playerModel.PidToken = LoginView.Instance.pidToken;
		PlayerPrefs.SetString("PID", PlayerModel.ProductId);
		
		yield return StartCoroutine(Config.SetIconUrl());
		GameMain.StartGame();
		// This is set only after the whole sequence, so a Main started during the waits above
		// would not treat itself as a duplicate.
		gameInitDone = true;

		clipHall = Resources.Load<AudioClip>(Word.BGROUNDCLIPS_HALL_BGM);
		clipLoading = Resources.Load<AudioClip>(Word.BGROUNDCLIPS_LOAD_BGM);
		// Hunt clips are loaded by numeric suffix, the base name plus "1" through "5".
		clipHunt = new AudioClip[BGAUIDO_NUM];
		for(int i = 0; i < BGAUIDO_NUM; ++i)
		{
			clipHunt[i] = Resources.Load<AudioClip>(Word.BGROUNDCLIPS_HUNT_BGM + (i + 1).ToString());
		}
		clipBalanceBgm = Resources.Load<AudioClip>(Word.SCENECLIPS_BANLANCE_BGM);
		clipLotteryBgm = Resources.Load<AudioClip>(Word.SCENECLIPS_BOSSCLIPS_LOTTERY_BGM);
		clipFightBossBgm = Resources.Load<AudioClip>(Word.SCENECLIPS_BOSSCLIPS_BOSS_BGM);
	}

	// 切换账号登录
	public void ChangeAccountLogin()
	{
		// This copies the same account fields as Start, but calls StartGame directly without the
		// icon-URL coroutine.
		PlayerModel playerModel = ModelMgr.GetModel<PlayerModel>();
		playerModel.AutoLogon = true;
		playerModel.Account = LoginView.Instance._userOpenID;
		playerModel.Pass = LoginView.Instance._userToken;
		PlayerModel.NickName = LoginView.Instance._userNickName;
		playerModel.AccessOpenID = LoginView.Instance._userOpenID;
		playerModel.UserIconURL = LoginView.Instance._userIcon;
		PlayerModel.ProductId = "TST";
		playerModel.PidToken = LoginView.Instance.pidToken;
		PlayerPrefs.SetString("PID", PlayerModel.ProductId);
		GameMain.StartGame();
	}

	IEnumerator ConnectTimeout()
	{
		// ConnectOvertime fires after 200 seconds unless the coroutine is stopped first.
		yield return new WaitForSeconds(200f);
		Utils.GetNetwork().ConnectOvertime();
	}
	
	void Update() 
	{
		EventManager.Update();
		ViewMgr.Update();
		ControlMgr.Update();

		// In the hunting scene loop is off, so each frame checks for silence and starts a new
		// random hunt clip.
		if(_bPlayBGAudio)
		{
			PlayHuntingBgm();
		}
	}

	private void Init()
	{
		ModelMgr.Init();
		ControlMgr.Init();
		ViewMgr.Init();
	}
	/// <summary>
	/// Every manager's PostInit runs before any PostInit2, so PostInit2 code can rely on all
	/// first-pass setup being done.
	/// </summary>
	private void PostInit()
	{
		ModelMgr.PostInit();
		ControlMgr.PostInit();
		ViewMgr.PostInit();
		ModelMgr.PostInit2();
		ControlMgr.PostInit2();
		ViewMgr.PostInit2();
	}

	void OnLevelWasLoaded(int level)
	{
		Scene scene = SceneManager.GetActiveScene();
		// Build index 1 loops the hall clip, 2 hands playback to per-frame random hunt clips, 3
		// loops the loading clip, and 0 silences. Any other index keeps the current audio.
		switch (scene.buildIndex)
		{
		case 1:
			_bPlayBGAudio = false;
			audio.Stop();
			audio.clip = clipHall;
			audio.loop = true;
			audio.Play();
			break;
		case 2:
			audio.Stop();
			audio.loop = false;
			_bPlayBGAudio = true;
			break;
		case 3:
			_bPlayBGAudio = false;
			audio.Stop();
			audio.clip = clipLoading;
			audio.loop = true;
			audio.Play();
			break;
		case 0:
			audio.Stop();
			audio.clip = null;
			break;
		}

		EventManager.SendEvent(Evt.CMD_LEVEL_LOADED, level);
		// Only the first pass reruns; postInitDone limits it to models, controllers and views
		// created since the last pass.
		ModelMgr.PostInit();
		ControlMgr.PostInit();
		ViewMgr.PostInit();
	}

	public void PlayHuntingBgm()
	{
		if(!audio.isPlaying)
		{
			// The int overload of Random.Range excludes the maximum, so the index is 0 to 4.
			int index = Random.Range(0, clipHunt.Length);
			audio.clip = clipHunt[index];
			audio.Play();
		}
	}

	public void PlayResultBgm(int iType = 0)
	{
		_bPlayBGAudio = false;
		audio.Stop();
		audio.loop = true;
		// 0 is balance, 1 lottery and 2 boss; any other value replays whatever clip is already
		// set, now looping.
		switch (iType)
		{
		case 0:
			audio.clip = clipBalanceBgm;
			break;
		case 1:
			audio.clip = clipLotteryBgm;
			break;
		case 2:
			audio.clip = clipFightBossBgm;
			break;
		}
		audio.Play();
	}

	public void StopResultBgm()
	{
		// Clearing both loop and the hunt flag keeps Update from restarting music.
		audio.loop = false;
		_bPlayBGAudio = false;
		audio.Stop();
	}

	public IEnumerator SendDnsApiRequest()
	{
		WWW w = new WWW(Config.httpAdress + Config.DnsApiServerIp);
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
			Debug.LogError("www in SendDnsApiRequest error:" + w.error);
			yield break;
		}
		GetRetData(w.text);
	}

	/// <summary>
	/// Expects a Results root whose children carry a code attribute. For code 0, each grandchild's
	/// host attribute is appended to Config._mList. The first nonzero code logs and stops, keeping
	/// hosts already added.
	/// </summary>
	void GetRetData(string text)
	{
		XmlDocument doc = new XmlDocument();
		// With no resolver, external DTDs and entities are not fetched during parsing.
		doc.XmlResolver = null;
		doc.LoadXml(text);
		XmlNode results = doc.SelectSingleNode("Results");
		foreach(XmlNode result in results)
		{
			string code = result.Attributes.GetNamedItem("code").InnerText;
			// A non-numeric code makes int.Parse throw, and a missing attribute throws on null.
			if(int.Parse(code) == 0)
			{
				XmlNodeList hosts = result.ChildNodes;
				foreach(XmlNode host in hosts)
				{
					Config._mList.Add(host.Attributes.GetNamedItem("host").InnerText);
				}
			}
			else
			{
				Debug.LogError("ret code is not 0:" + text);
				break;
			}
		}
	}

	public void SendPing_Trans()
	{
		// Unity calls SendPingTrans by name immediately and then every 15 seconds until
		// StopPing_Trans cancels it.
		InvokeRepeating("SendPingTrans", 0, 15);
	}
	public void StopPing_Trans()
	{
		CancelInvoke("SendPingTrans");
	}

	void SendPingTrans()
	{
		Packing.SendKeepaliveTransfer ();
	}
	public IEnumerator SetInterval(float time)
	{
		yield return new WaitForSeconds(time);
		TipsCtrl.Instance.bCanShowNextTips = true;
	}

	public IEnumerator DelayHideTips()
	{
		yield return new WaitForSeconds(10f);
		TipsCtrl.Instance.SetTipsState(false);
		
		yield return new WaitForSeconds(30f);
		TipsCtrl.Instance.bCanShowNextTips = true;
	}

	public IEnumerator ShowTips()
	{
		yield return new WaitForSeconds(5f);
		if(!TipsCtrl.Instance.bNShowTips[8])
		{
			TipsCtrl.Instance.SetTipsDisplay(TipsType.TIPS_JAKPOT, new Vector3(0f, 135f, 0f), new Vector3(0,115f,0), true);
		}
		
		yield return new WaitForSeconds(10f);
		if(!TipsCtrl.Instance.bNShowTips[9])
		{
			TipsCtrl.Instance.SetTipsDisplay(TipsType.TIPS_BOX, new Vector3(0, 60f, 0f), new Vector3(0, -75f, 0), false);
		}
		
		yield return new WaitForSeconds(10f);
		TipsCtrl.Instance.SetTipsState(false);
		
		yield return new WaitForSeconds(35f);
		if(!TipsCtrl.Instance.bNShowTips[6])
		{
			TipsCtrl.Instance.SetTipsDisplay(TipsType.TIPS_MINIMAP, new Vector3(465f, 52f, 0f), new Vector3(-156,106f,0), true);
		}

		yield return new WaitForSeconds(10f);
		if(!TipsCtrl.Instance.bNShowTips[7])
		{
			TipsCtrl.Instance.SetTipsDisplay(TipsType.TIPS_REPORT, new Vector3(-380f, 63f, 0f), new Vector3(-156,106f,0), true);
		}
		
		StartCoroutine(DelayHideTips());
	}
	
	public IEnumerator Wait(float time)
	{
		yield return new WaitForSeconds(time);
		TipsView.Instance.ShowDefaultTips();
	}

	void OnDestroy()
	{
		// A destroyed duplicate skips this so the first Main's connection test keeps running.
		if(isDuplicate)
		{
			return;
		}
		Utils.GetNetwork().CloseConnectTest();
	}
}
