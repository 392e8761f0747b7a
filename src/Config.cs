/*
 * Holds the client's global settings in static fields and runs the startup coroutines that fill
 * them in. initConfData restores the volumes from PlayerPrefs, can probe a list of DNS-API hosts,
 * and then gives defaults to any game or HTTP endpoint that is still empty. ReadXml parses a
 * remote XML document into a test slot and a production slot, and SetConfig later copies one of
 * them into the live endpoints according to userType. CheckExtractResource either copies the
 * packaged files into the data directory or goes straight to OnUpdateResource. OnUpdateResource
 * downloads the remote file list, fetches changed entries again and loads each entry in turn.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
public class Config : MonoBehaviour
{
	public static string communicationVersion = "v2.0";//请求通讯协议版本号
	public static string clientVersion = "1.0.1.0118";//客户端软件版本号
	/// <summary>
	/// Built once from clientVersion when the class initializes, so a later change to clientVersion
	/// does not reach it; ReadXml can overwrite it with the text of the appVersion element.
	/// </summary>
	public static string showVersion = string.Format("Version_{0}", clientVersion);//客户端版本的显示
	public static string clientChanel = "Dornedex";//打包渠道
	public const bool FixScreenRatio = true;//缩放矩阵
	public const float FixScreenRatioW = 1920;//缩放矩阵宽
	public const float FixScreenRatioH = 1080;//缩放矩阵高
	public const int maxScreenWidth = 1280;//最大屏幕宽度
	public const int maxScreenHeight = 720;//最大屏幕高度
	public const int originalScreenWidth = 1024;//原始屏幕宽度
	public const int originalScreenHeight = 576;//原始屏幕高度
	public static bool GetFishFromNet = true;//从网络上获取鱼的配置信息

	public static string bundleURL = null; //新的资源服务器地址
	public static string pblicWeChatNum = "GAMEPUBLIC";//微信公众号
	public static string qqGrop = "123456789";//qq群号


	/// <summary>
	/// initConfData runs the DNS-API probe only when this equals 1; ReadXml sets it from the
	/// IsDnsApi attribute.
	/// </summary>
	public static ushort bDnsapi = 0;			//是否是dnsapi连接 
	public static bool isException = false;    //是否异常关闭application 标志位

	public static string transferServerIp = "203.0.113.40"; //统计功能服务器ip 
	public static ushort transferServerPort = 7738;//统计功能服务器端口号

	//国外
	public static string _IpAdd = "hk.game.example";//未升级网络资源地址 

	public static string httpAdress = "https://";

	/// <summary>
	/// Null and 0 mean "not set yet": initConfData then falls back to _IpAdd and 7700, and
	/// SetConfig may replace both with parsed values.
	/// </summary>
	public static string gameServerIp = null;      //连接游戏服务器IP
	public static ushort gameServerPort = 0;      //连接游戏服务器端口
	
	/// <summary>
	/// Built as ip + ":" + port + "/api" with no scheme, so with the defaults it becomes _IpAdd +
	/// ":7732/api".
	/// </summary>
	public static string httpServerAddr = null;      //完整http服务器访问IP地址 例如:http://10.100.1.133:7732/api
	public static string httpServerIp = null;      //http login Ip 10.100.1.133 
	public static ushort httpServerPort = 0;   //http login Port 7732

	/// <summary>
	/// Each two-slot array keeps the test values at index 0 (UsertypeTest) and the production
	/// values at index 1 (UsertypeProd); ReadXml writes them and SetConfig reads them.
	/// </summary>
	private static string[] tmpQRIp = new string[2];
	private static string[] tmpGameIp = new string[2];	//暂存服务器IP		
	private static ushort[] tmpGamePort = new ushort[2];	//暂存服务器IP端口号
	private static string[] tmpBundleIp = new string[2];	//暂存资源服务器IP		
	private static ushort[] tmpBundlePort = new ushort[2];	//暂存资源服务器IP		
	private static string[] tmpHttpIp = new string[2];	//暂存HttpIP		
	private static ushort[] tmpHttpPort = new ushort[2];	//暂存HttpIP端口号

	public static float scaleCenterOffsetY;

	public static string DnsApiServerIp = "dnsapi.dns.example:9955/query.ucs";

	public static string ConfigXmlUrl = "http://cn2.config.example/GameConfigUat.xml";
	/// <summary>
	/// Receives the first host in _mList that passes the connect test in initConfData.
	/// </summary>
	public static string changeServerIp = null;
	/// <summary>
	/// initConfData casts every entry to string, so only strings may be stored here.
	/// </summary>
	public static ArrayList _mList = new ArrayList();


	public static bool pause = false;

	public static float audio_volume = 0.8f;
	public static float music_volume = 0.8f;

	public static float particleZ = -2.4f;  //粒子特效专用，可避免被遮挡（4x4水炮、技能组合特效、红包coin特效）
	public static float bigWinParticleZ = -1f;  //大赢家特效专用，可避免被遮挡（4x4水炮）
	public static float fishZ = 2f;        //鱼z轴专用，可避免鱼被遮挡（4x4水炮）

	public static int userType = 0;	//用户类型 0正式1测试2审核 内购
	public static int autoReduceCannonCdTime = 3;
	
	public static ushort buyFish_onOff = 1;			//购买小鱼开关 0关 1开 
	
	public static ushort httpWebServerPort = 92; //支付web网关 port
	public static string smsHttpAddress = "http://203.0.113.10";	//短信验证码服务
	public static string strMd5Key = "YOUR_MD5_KEY";		//MD5密钥

	public static float fFishScale = 0.75f;				//角色相机渲染鱼的大小
	public static bool ActiveApplePay = false;			//激活苹果支付

	public static bool IsCanShare = true;				//分享功能开关
	
	/// <summary>
	/// 0:游客、1：Facebook 2：微信 默认为游客登录3：新浪微博 4：QQ空间 5：Google +
	/// </summary>
	public static int LoginType = 1;		//平台登录方式
	public static int PayParamGameID = 100;		//支付参数 城市ID
	public static int PayParamLevelID = 1;		//支付参数 等级ID
	public static string appDonaloadUrl = "joy.game.example/hunter.html";	//web下载

	#region 视图 & 游戏房间 ID
	public const int LOGIN_VIEW_LEVEL = 0;//视图
	public const int HALL_VIEW_LEVEL = 1;//视图
	public const int FISHING_VIEW_LEVEL = 2;//视图
	public const int LOADING_VIEW_LEVEL = 3;//视图
	public const int BOUTRY_GOLD_COIN_VIEW_LEVEL = 4;//视图
	public const int ONLOOKING_VIEW_LEVEL = 5;//视图
	public enum SceneIndex { FishingIndex = FISHING_VIEW_LEVEL }

	public const int NORMAL_FISHING_GAME_ID = 0;//普通房间
	public const int PRIVATE_FISHING_GAME_ID = 1;//私人房间
	public const int BOUTRY_GOLD_COIN_GAME_ID = 2;//挑战金币场房间
	#endregion
	#region 属性道具id
	public const int DIAMON_PROP_ID = 0;		//钻石
	public const int CASH_PROP_ID = 1;			//代金卷
	public const int NUCBOMB_PROP_ID = 2;		//核弹
	#endregion

	public static string IconUrl = string.Empty;	//推送消息显示的icon地址

	public static bool DevelopMode = false; //资源开发模式

	public static bool UpdateMode = false; //资源开发模式

	public const string WebUrl = "http://new1.game.example:7732/file/bundles/"; //资源更新地址
	public const string AppName = "Hunter"; //应用名称

	/// <summary>
	/// Shared buffer for the per-file download URLs in OnUpdateResource; it is cleared with Remove
	/// before each URL is built.
	/// </summary>
	private static StringBuilder mSb = new StringBuilder(42); //拼接下载地址
	void start()
	{
	}
	/// <summary>
	/// 初始化并读取配置
	/// </summary>
	/// <returns>The conf data.</returns>
	public static IEnumerator initConfData()
	{
		// On first launch the 0.8 default is stored, and on later launches the stored value
		// replaces it, so the user's volume settings persist.
		if(!PlayerPrefs.HasKey("AUDIO_VOLUME"))
		{
			PlayerPrefs.SetFloat("AUDIO_VOLUME", audio_volume);
		}
		else
		{
			audio_volume = PlayerPrefs.GetFloat("AUDIO_VOLUME");
		}

		if(!PlayerPrefs.HasKey("MUSIC_VOLUME"))
		{
			PlayerPrefs.SetFloat("MUSIC_VOLUME", music_volume);
		}
		else
		{
			music_volume = PlayerPrefs.GetFloat("MUSIC_VOLUME");
		}

		// Hosts are tried in list order against gameServerPort as it stands at this point, and the
		// loop stops at the first success; each failure waits 0.5 s, and if no host connects,
		// changeServerIp keeps its previous value.
		if(bDnsapi == 1)
		{
			yield return Utils.GetMain().StartCoroutine(Utils.GetMain().SendDnsApiRequest());
			for(int i = 0; i < _mList.Count; i++)
			{
				bool bok = Utils.GetNetwork().ConnectTest((string)_mList[i], gameServerPort);
				if(bok)
				{
					changeServerIp = (string)_mList[i];
					Debug.Log("Connect to dnsapi :" + (string)_mList[i] + "Port:" + gameServerPort + " Succeed");

					// The test socket is closed before leaving the loop so that it does not stay
					// open next to the real connection.
					Utils.GetNetwork().CloseConnectTest();//关闭socket
					break;
				}
				else
				{
					Debug.LogError("Connect to dnsapi failed:" + (string)_mList[i]);
					yield return new WaitForSeconds(0.5f);
				}
			}
		}
		else
		{
			// Unity treats a yielded number as "wait one frame", so this waits a frame, not 0.1
			// seconds.
			yield return 0.1;
		}

		// The defaults only fill fields that are still null or 0, so values that SetConfig applied
		// earlier survive this step.
		if(gameServerIp == null)
		{
			gameServerIp = _IpAdd;
		}
		if(gameServerPort == 0)
		{
			gameServerPort = 7700;
		}

		if(httpServerIp == null)
		{
			httpServerIp = _IpAdd;
		}
		if(httpServerPort == 0)
		{
			httpServerPort = 7732;
		}

		if(httpServerAddr == null)
		{
			httpServerAddr = httpServerIp + ":" + httpServerPort + "/api";
		}
	}

	/// <summary>
	/// 设置背景音乐是否静音
	/// </summary>
	/// <param name="isMute">true 静音</param>
	public static void muteGame(bool isMute)
	{
		// Expects a scene object named "main" that carries an AudioSource; unmuting restores
		// music_volume rather than a remembered earlier value.
		if(isMute)
		{
			GameObject.Find("main").GetComponent<AudioSource>().volume = 0;
		}
		else
		{
			GameObject.Find("main").GetComponent<AudioSource>().volume = music_volume;
		}
	}

	/// <summary>
	/// 读取外部config文件
	/// </summary>
	/// <returns>The config.</returns>
	static IEnumerator RequestConfig()
	{
		WWW w = new WWW(ConfigXmlUrl);
		yield return w;
		// On a download error the existing settings stay unchanged, because ReadXml is never
		// reached.
		if(w.error != null)
		{
			Debug.LogError("www in configXml error:" + w.error);
			yield break;
		}
		ReadXml(w.text); 
	}


	/// <summary>
	/// 解析XML数据
	/// </summary>
	/// <param name="xml">Xml.</param>
	static void ReadXml(string xml)
	{
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, parsing does not fetch external resources the document refers to.
		xmlDoc.XmlResolver = null;
		try
		{
			xmlDoc.LoadXml(xml);
		}
		catch(Exception ex)
		{
			// Malformed XML leaves every setting unchanged.
			Debug.Log("configXml解析失败 " + ex.Data);
			return;
		}

		// Only direct children of the ConfigData root are examined, and elements with any other
		// name are ignored.
		XmlNodeList nodeList = xmlDoc.SelectSingleNode("ConfigData").ChildNodes;
		foreach(XmlElement xe in nodeList)
		{
			if(xe.Name.Equals("appVersion"))
			{
				showVersion = xe.InnerText;
			}
			else if(xe.Name.Equals("BuyFish"))
			{
				// ushort.Parse throws on empty, non-numeric or out-of-range text (for example a
				// port of 70000), and a missing attribute reads as an empty string, so that throws
				// too.
				buyFish_onOff = ushort.Parse(xe.InnerText);
			}
			else if(xe.Name.Equals("commonData"))
			{
				bDnsapi = ushort.Parse(xe.GetAttribute("IsDnsApi"));
				DnsApiServerIp = xe.GetAttribute("DnsapiAddr");
				transferServerIp = xe.GetAttribute("TransferServerIp");
				transferServerPort = ushort.Parse(xe.GetAttribute("TransferServerPort"));
			}
			else if(xe.Name.Equals("UsertypeTest")) //测试环境
			{
				// Test environment values go into slot 0.
				tmpQRIp[0] = xe.GetAttribute("QrServerIp");
				tmpGameIp[0] = xe.GetAttribute("GameServerIp");
				tmpGamePort[0] = ushort.Parse(xe.GetAttribute("GameServerPort"));
				tmpBundleIp[0] = xe.GetAttribute("BundleIp");
				tmpBundlePort[0] = ushort.Parse(xe.GetAttribute("BundlePort"));
				tmpHttpIp[0] = xe.GetAttribute("HttpIp");
				tmpHttpPort[0] = ushort.Parse(xe.GetAttribute("HttpPort"));
			}
			else if(xe.Name.Equals("UsertypeProd")) //正式环境
			{
				// Production values go into slot 1.
				tmpQRIp[1] = xe.GetAttribute("QrServerIp");
				tmpGameIp[1] = xe.GetAttribute("GameServerIp");
				tmpGamePort[1] = ushort.Parse(xe.GetAttribute("GameServerPort"));
				tmpBundleIp[1] = xe.GetAttribute("BundleIp");
				tmpBundlePort[1] = ushort.Parse(xe.GetAttribute("BundlePort"));
				tmpHttpIp[1] = xe.GetAttribute("HttpIp");
				tmpHttpPort[1] = ushort.Parse(xe.GetAttribute("HttpPort"));
			}
		}

		Debug.Log("xmlConfig:" + xml);
	}


	/// <summary>
	/// 设置 IP PORT 配置
	/// </summary>
	public static void SetConfig()
	{
		// userType 1 takes slot 0 and userType 0 takes slot 1; any other value, such as 2, leaves
		// the endpoints alone but still rebuilds httpServerAddr. If the chosen slot was never
		// filled, the method returns before the rebuild. For example, production HttpIp "h" with
		// port 7732 gives "h:7732/api".
		if(userType == 1)	//测试
		{
			if(tmpGameIp[0] == null)
				return;
			gameServerIp = tmpGameIp[0];
			gameServerPort = tmpGamePort[0];
			httpServerIp = tmpHttpIp[0];
			httpServerPort = tmpHttpPort[0];
		}
		else if(userType == 0)
		{
			if(tmpGameIp[1] == null)
				return;
			gameServerIp = tmpGameIp[1];
			gameServerPort = tmpGamePort[1];
			httpServerIp = tmpHttpIp[1];
			httpServerPort = tmpHttpPort[1];
		}

		httpServerAddr = httpServerIp + ":" + httpServerPort + "/api";
	}

	/// <summary>
	/// 保存 背景 和 WaterEffect 音乐音量
	/// </summary>
	public static void SaveVolume_WaterEffect()
	{
		// Writes the current static volumes under the same keys that initConfData reads at
		// startup.
		PlayerPrefs.SetFloat("AUDIO_VOLUME", audio_volume);
		PlayerPrefs.SetFloat("MUSIC_VOLUME", music_volume);
	}

	/// <summary>
	/// 设置推送消息显示的icon地址
	/// </summary>
	/// <returns></returns>
	public static IEnumerator SetIconUrl()
	{
		string infile = Application.streamingAssetsPath + "/Logo/buyulogo.png";
		IconUrl = Application.persistentDataPath + "/buyulogo.png";//通知用的logo 优化要求为512x512

		// The logo is copied only once; after it exists in persistent data, later calls only set
		// IconUrl.
		if (!File.Exists(IconUrl))
		{
			// On Android the streaming assets sit inside the package and are read through WWW;
			// other platforms copy them with File.Copy.
			if (Application.platform == RuntimePlatform.Android)
			{
				WWW www = new WWW(infile);
				yield return www;
				if (www.isDone)
				{
					File.WriteAllBytes(IconUrl, www.bytes);
				}
				yield return null;
			}
			else
			{
				File.Copy(infile, IconUrl, true);
			}
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// 检测资源解压
	/// </summary>
	/// <returns>The extract resource.</returns>
	public static IEnumerator CheckExtractResource()
	{
		// Resources count as extracted only when the data directory, its lua subfolder and
		// files.txt all exist; DevelopMode skips extraction even when they are missing. Both paths
		// end in OnUpdateResource.
		bool isExists = Directory.Exists(Tools.DataPath) && 
			Directory.Exists(Tools.DataPath + "lua/") && File.Exists(Tools.DataPath + "files.txt");
		if (isExists || DevelopMode)
		{
			yield return Utils.GetMain().StartCoroutine(OnUpdateResource());
			yield break;
		}   //文件已经解压过了，自己可添加检查文件列表逻辑
		yield return Utils.GetMain().StartCoroutine(OnExtractResource()); //启动释放协成

	}
	public static IEnumerator OnExtractResource()
	{
		//根据平台获取本地资源目录 
		string dataPath = Tools.DataPath;  //数据目录
		string resPath = Tools.AppContentPath() + "Bundles"; //游戏包资源目录
		
		// The whole data directory is deleted first, so anything downloaded earlier is removed
		// before the packaged copy is laid down.
		if (Directory.Exists(dataPath))
		{
			Directory.Delete(dataPath, true);
		}
		Directory.CreateDirectory(dataPath);
		string infile = resPath + "/files.txt";
		string outfile = dataPath + "files.txt";
		if (File.Exists(outfile))
		{
			File.Delete(outfile);
		}
		string message = "正在解包文件:>files.txt";
		Debug.Log(infile);
		Debug.Log(outfile);
		if (Application.platform == RuntimePlatform.Android)
		{
			WWW www = new WWW(infile);
			yield return www;
			if (www.isDone)
			{
				File.WriteAllBytes(outfile, www.bytes);
			}
			yield return null;
		}
		else
		{
			File.Copy(infile, outfile, true);
		}
		yield return new WaitForEndOfFrame();
		
		//释放所有文件到数据目录
		string[] files = File.ReadAllLines(outfile);
		// Only the first '|' field of each line is used, and it is appended directly to both
		// roots, so entries must begin with a separator: "/a.lua" maps to resPath + "/a.lua" and
		// dataPath + "lua/a.lua".
		foreach (var file in files)
		{
			string[] fs = file.Split('|');
			infile = resPath + fs[0];
			outfile = dataPath + "lua" + fs[0]; 

			Debug.Log("正在解包文件:>" + infile);

			string dir = Path.GetDirectoryName(outfile);
			// Creates any parent folders that nested entries need before the file is written.
			if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

			if(Application.platform == RuntimePlatform.Android)
			{
				WWW www = new WWW(infile);
				yield return www;
				if (www.isDone)
				{
					File.WriteAllBytes(outfile, www.bytes);
				}
				yield return null;
			}
			else
			{
				if (File.Exists(outfile))
				{
					File.Delete(outfile);
				}
				File.Copy(infile, outfile, true);
			}

			yield return new WaitForEndOfFrame();
		}
		message = "解包完成!!!";
		yield return new WaitForSeconds(0.1f);

		message = string.Empty;

		// Extraction chains straight into the update step, so both paths end with the same
		// download and load pass.
		yield return Utils.GetMain().StartCoroutine(OnUpdateResource()); //释放完成，开始启动更新资源
	}

	/// <summary>
	/// 启动更新下载，这里只是个思路演示，此处可启动资源更新下载协成。
	/// </summary>
	public static IEnumerator OnUpdateResource()
	{
		//根据平台获取本地资源目录 
		string dataPath = Tools.DataPath;  //数据目录
		// A timestamp is appended as a "v" query value to the list URL and to every file URL, so
		// intermediate caches do not return stale copies.
		string url = WebUrl;
		string random = DateTime.Now.ToString("yyyymmddhhmmss");

		// For example WebUrl + OS name + "/files.txt?v=" + timestamp.
		string listUrl = url + Tools.GetOS() + "/files.txt?v=" + random;
        Debug.LogWarning("LoadUpdate---->>>" + listUrl);

		WWW www = new WWW(listUrl); yield return www;
        if (www.error != null) {
			Debug.LogError(www.error);
			yield break;
		}
		if (!Directory.Exists(dataPath)) {
			Directory.CreateDirectory(dataPath);
		}
        // The local files.txt is overwritten with the remote list before any entry is processed.
        File.WriteAllBytes(dataPath + "files.txt", www.bytes);

		string filesText = www.text;
		string[] files = filesText.Split('\n');

		for (int i = 0; i < files.Length; i++) 
		{
			// Empty lines, including the one after a trailing newline, are skipped.
			if (string.IsNullOrEmpty(files[i])) continue;
			string[] keyValue = files[i].Split('|');
			string f = keyValue[0];
			string localfile = (dataPath + "lua" + f).Trim();
			// Entries whose resolved path leaves dataPath, such as "/../../x", are logged and
			// skipped.
			if (!IsInsideFolder(localfile, dataPath)) {
				Debug.LogError("invalid file entry:" + f);
				continue;
			}
			string path = Path.GetDirectoryName(localfile);
			if (!Directory.Exists(path)) {
				Directory.CreateDirectory(path);
			}
			
			string fileUrl = mSb.Remove(0, mSb.Length).Append(url).Append(Tools.GetOS()).Append(f).Append("?v=").Append(random).ToString();
			// A missing local file is always downloaded. An existing one is replaced only when its
			// MD5 differs and the current time is later than the entry's third field (flag > 0); a
			// timestamp in the future postpones the update.
			bool canUpdate = !File.Exists(localfile);
			if (!canUpdate) {
				string remoteMd5 = keyValue[1].Trim();
				string localMd5 = Utils.md5file(localfile);
				int flag = 0;
				if(keyValue[2] != null)
				{
					System.DateTime modifyDateTime = System.Convert.ToDateTime(keyValue[2]);
					flag = System.DateTime.Now.CompareTo(modifyDateTime);
				}
				
				canUpdate = !remoteMd5.Equals(localMd5) && flag > 0;
				if (canUpdate) {
					// The old file is removed before the download, so if the download then fails,
					// the next run sees the file as missing and fetches it again.
					File.Delete(localfile);
				}
			}
			if (canUpdate ) {   //本地缺少文件，或者MD5不一致
				Debug.Log(fileUrl);
				www = new WWW(fileUrl); yield return www;
				// Any download error ends the whole pass, and the remaining entries are neither
				// fetched nor loaded.
				if (www.error != null) {
					Debug.LogError(path);
					yield break ;
				}
				File.WriteAllBytes(localfile, www.bytes);
			}

			// Every entry that was downloaded or already present is loaded in list order, and the
			// load of one entry finishes before the next entry is processed.
			yield return Utils.GetMain().StartCoroutine(AssetBundleManager.LoadFromBundle(localfile, 0));

		}
		yield return new WaitForEndOfFrame();

	}	

	/// <summary>
	/// Both paths are resolved to full form; an empty baseDir means the current directory. The
	/// separator appended to root keeps "/data" from matching "/database/x", and the comparison is
	/// ordinal and case-sensitive.
	/// </summary>
	private static bool IsInsideFolder(string path, string baseDir)
	{
		string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
		if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
		{
			root += Path.DirectorySeparatorChar;
		}
		string full = Path.GetFullPath(path);
		return full.StartsWith(root, StringComparison.Ordinal);
	}

}
