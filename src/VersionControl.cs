/*
 * Fetches the game's remote configuration at startup and decides whether to show an update notice,
 * a quit panel or the login buttons. Start calls GetGameConfig, which signs a form and runs
 * SendGameConfigRequest as a coroutine. The response sets several Config fields and shows or hides
 * the "content" notice. Its OK button opens downloadUrl. A second path, LoadXml, then SaveXml,
 * then ParseXml, makes the same show-or-hide decision from an XML version file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

/// <summary>
/// 版本控制
/// </summary>
public class VersionControl : MonoBehaviour
{
	/// <summary>
	/// 原资源xml的最低版本要求
	/// </summary>
	string xmlMinVer = string.Empty;

	/// <summary>
	/// 根据原资源xml找到的最新版本
	/// </summary>
	string xmlLastVer = string.Empty;

	/// <summary>
	/// 下载apk的url
	/// </summary>
	string downloadUrl = string.Empty;

	/// <summary>
	/// 更新信息
	/// </summary>
	string updateInfo = string.Empty;

	/// <summary>
	/// xml文档
	/// </summary>
	public XmlDocument xml;

	/// <summary>
	/// 资源xml的url
	/// </summary>
	string xmlUrl = Config.httpAdress + "cn2.versions.example/VersionCheckUat.xml?";

	/// <summary>
	/// The notice object.
	/// </summary>
	GameObject noticeObj;

	UIButton BtnUpdateVersion;
	UIButton BtnCancelUpdate;

	public static VersionControl Instance;

	/// <summary>
	/// The constructor sets the static Instance, so it points at the most recently created
	/// component.
	/// </summary>
	VersionControl ()
	{
		Instance = this;
	}
	
	void Awake ()
	{
		// The notice and its OK button are looked up under the child named "content". The notice
		// starts hidden and is shown only when an upgrade is needed.
		noticeObj = transform.FindChild ("content").gameObject;
		BtnUpdateVersion = noticeObj.transform.FindChild ("BtnOk").GetComponent<UIButton> ();
		EventDelegate.Add (BtnUpdateVersion.onClick, BtnSureUpdate_Click);

		noticeObj.SetActive (false);
	}

	void Start ()
	{
		GetGameConfig ();
	}

	void BtnSureUpdate_Click ()
	{
		//打开ipa下载链接
		DownloadNewIpa ();
	}

	void BtnCancelUpdate_Click ()
	{
		noticeObj.SetActive (false);
	}

	/// <summary>
	/// The sign is PlayerModel.getMd5Hash applied to the field values joined in form order,
	/// followed by Config.strMd5Key. For example, clientVersion "1.2" gives "hunter_v1.2Android"
	/// plus the timestamp digits plus the key.
	/// </summary>
	public void GetGameConfig ()
	{
		StringBuilder sbMd5Params = new StringBuilder ();
		string code = string.Format ("hunter_v{0}", Config.clientVersion);
		string device = string.Empty;
		device = "Android";
		int timestamp = Utils.Time2Stamp (DateTime.Now);
		WWWForm form = new WWWForm ();
		form.AddField ("code", code);
		sbMd5Params.Append (code);
		form.AddField ("device", device);
		sbMd5Params.Append (device);
		form.AddField ("timestamp", timestamp.ToString ());
		sbMd5Params.Append (timestamp.ToString ());
		string sign = PlayerModel.getMd5Hash (sbMd5Params.Append (Config.strMd5Key).ToString ());
		form.AddField ("sign", sign);

		Debug.Log ("[TX] SendGameConfigRequest()"); 

		StartCoroutine (SendGameConfigRequest (form));
	}

	IEnumerator SendGameConfigRequest (WWWForm form)
	{
			
		// The form's encoded body is turned into a query string and appended to the URL, so the
		// fields go out in the query rather than as a POST body.
		string paramStr = System.Text.Encoding.Default.GetString (form.data);
		WWW www = new WWW (Config.httpAdress + Config._IpAdd + ":" + Config.httpWebServerPort + "/hunter/index/getGameConfig?" + paramStr);
		Debug.Log (Config.httpAdress + Config._IpAdd + ":" + Config.httpWebServerPort + "/hunter/index/getGameConfig?" + paramStr);

		yield return www;
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.LogError ("www in SendGameConfigRequest error:" + www.error);
			LoginView.Instance.ShowQuitPanel (Word.GET_GAME_CONFIG_NET_ERROR); 
			noticeObj.gameObject.SetActive (false);
		} else {
			Debug.Log ("[RX]" + www.text); 

			try {
				Hashtable ret = MiniJSON.JsonDecode (www.text) as Hashtable;
				// Only errorCode 10000 counts as success. If errorCode is missing or not numeric,
				// the exception is caught below and the error quit panel is shown.
				int errorCode = int.Parse (ret ["errorCode"].ToString ());
				if (errorCode == 10000) {
					Hashtable backinfo = ret ["data"] as Hashtable;
					if (backinfo != null) {
						
						// When website_upgrade is 1, the maintenance quit panel is shown and none
						// of the login or upgrade fields are read.
						bool isVindicate = int.Parse (backinfo ["website_upgrade"].ToString ()) == 1 ? true : false;
						if (isVindicate) {
							LoginView.Instance.ShowQuitPanel (Word.GET_GAME_CONFIG_VINDICATE);
						} else {
							Config.LoginType = int.Parse (backinfo ["login_type"].ToString ());
							int iosPaymentPlatform = int.Parse (backinfo ["payment_platform"].ToString ());

							// Any nonzero upgrade_state means an upgrade is required.
							bool isUpgrade = int.Parse (backinfo ["upgrade_state"].ToString ()) == 0 ? false : true;
							string appUrl = string.Empty;
							if (backinfo ["upgrade_link"] != null) {
								appUrl = backinfo ["upgrade_link"].ToString ();
							}
							if (!string.IsNullOrEmpty (appUrl)) {
								Config.appDonaloadUrl = appUrl;
							} else {
								Debug.LogError ("下载地址配置为空！");
							}

							if (isUpgrade) {
								//判断链接为空时 不让弹出下载提示
								if (string.IsNullOrEmpty (appUrl)) {
									Debug.LogError ("update app url is null");  
									LoginView.Instance.ShowQuitPanel (Word.GET_GAME_CONFIG_NET_ERROR);
									noticeObj.gameObject.SetActive (false);
								}
								//一切正常显示提示框
								else {
									downloadUrl = appUrl;
										
									noticeObj.gameObject.SetActive (true);
								}

							} else {
								// With no upgrade pending, Apple Pay is turned off and the login
								// buttons are shown after their delay.
								Config.ActiveApplePay = false;
								noticeObj.gameObject.SetActive (false);
								StartCoroutine (LoginView.Instance.DelayShowLoginButtons ());
							}
						}
						// Contact details are read on both the maintenance and the normal branch.
						// If "contact" holds no "wechat" or "qq" entry, the exception falls into
						// the catch, which shows the error quit panel.
						if (backinfo.ContainsKey("contact")) {
							
							Hashtable contactBackinfo = backinfo ["contact"] as Hashtable;
							Config.pblicWeChatNum = contactBackinfo ["wechat"].ToString ();
							Config.qqGrop = contactBackinfo ["qq"].ToString ();
						}

					} else {
						Debug.LogError ("data is null in SendGameConfigRequest ");
						LoginView.Instance.ShowQuitPanel (Word.GET_GAME_CONFIG_NET_ERROR); 
						noticeObj.gameObject.SetActive (false);
					}

				} else {
					Debug.LogError ("backInfo in SendGameConfigRequest error!  errorCode:" + errorCode);

					LoginView.Instance.ShowQuitPanel (Word.GET_GAME_CONFIG_NET_ERROR);
					noticeObj.gameObject.SetActive (false);
				}

			} catch (Exception e) {
				// Any exception while parsing lands here, and it gets the same handling as a
				// network failure.
				LoginView.Instance.ShowQuitPanel (Word.GET_GAME_CONFIG_NET_ERROR);
				noticeObj.gameObject.SetActive (false);
				Debug.LogError ("Exception in SendGameConfigRequest():" + e);
			}
		}
	}

	IEnumerator LoadXml ()
	{
		//读取资源xml
		WWW www = new WWW (xmlUrl);
		yield return www;
		if (www.error != null) {
			print ("请求更新数据失败:" + www.error);
			LoginView.Instance.ShowLoginNotice ("读取配置失败，请检查网络", 0f);
		} else {
			print (www.text);
			SaveXml (www.text);
		}
	}

	void SaveXml (string t)
	{
		xml = new XmlDocument ();
		// With no resolver, LoadXml does not fetch external resources such as DTDs that the
		// downloaded text refers to.
		xml.XmlResolver = null;
		try {
			//parse xml
			xml.LoadXml (t);
		} catch (Exception e) {
			Debug.Log ("xml解析失败 " + e.Data);
			LoginView.Instance.ShowLoginNotice ("读取配置失败，请检查网络", 0f);
			return;
		}
		ParseXml ();
	}

	void ParseXml ()
	{
		// The root element must be named Gamedat. Only the three child elements checked below are
		// read, and any other child is ignored.
		XmlNode node = xml.SelectSingleNode ("Gamedat");
		XmlNodeList xmlList = xml.SelectSingleNode ("Gamedat").ChildNodes;

		foreach (XmlElement x in xmlList) {
			if (x.Name.Equals ("AndroidVersion")) {
				xmlLastVer = x.GetAttribute ("lastversion");
			} else if (x.Name.Equals ("ApkUrl")) {
				downloadUrl = x.InnerText;
			} else if (x.Name.Equals ("AndroidUpdateInfo")) {
				updateInfo = x.InnerText;
			}
		}
		// The versions are compared as plain strings, so any difference shows the notice. For
		// example, "1.10" against "1.9" shows it, even though the installed version is the newer
		// one.
		if (!Config.showVersion.Equals (xmlLastVer)) {
			print ("当前版本:" + Config.showVersion + " 最新版本:" + xmlLastVer);
			noticeObj.SetActive (true);
		} else {
			noticeObj.SetActive (false);
			StartCoroutine (LoginView.Instance.DelayShowLoginButtons ());  
		}
	}

	void DownloadNewIpa ()
	{
		// Opens whichever URL was stored last, either upgrade_link from the config response or
		// ApkUrl from the XML.
		Application.OpenURL (downloadUrl);
	}


	/// <summary>
	/// return Unix timestamp in seconds, or in milliseconds when bflag is false
	/// </summary>
	public static long GetTimeStamp (bool bflag = true)
	{
		TimeSpan ts = DateTime.UtcNow - new DateTime (1970, 1, 1, 0, 0, 0, 0);
		long ret;
		if (bflag) {
			// Convert.ToInt64 rounds the double to the nearest whole number and sends exact halves
			// to the even neighbour. For example, 1.5 seconds becomes 2.
			ret = Convert.ToInt64 (ts.TotalSeconds);
		} else {
			ret = Convert.ToInt64 (ts.TotalMilliseconds);
		}
		return ret;
	}
}
