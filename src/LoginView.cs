using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;

/// <summary>
/// 登录界面 (scene 0): the login buttons, a notice line and the quit panel. It holds the account
/// saved on this device, or the one WeChat signs in through ShareSDK, for Main to log on with.
/// </summary>
public class LoginView : MonoBehaviour
{
	public static LoginView Instance;

	public string _userOpenID;
	public string _userToken;
	public string _userNickName;
	public string _userIcon;
	public string pidToken;

	GameObject _loginButtons;
	GameObject _notice;
	UILabel _noticeLabel;
	GameObject _quitPanel;
	int _noticeId;

	void Awake()
	{
		Instance = this;

		// 上次登录的账号
		_userOpenID = PlayerPrefs.GetString("UID");
		_userToken = PlayerPrefs.GetString("TOKEN");
		_userNickName = PlayerPrefs.GetString("NICKNAME");
		_userIcon = PlayerPrefs.GetString("ICON");
		pidToken = PlayerPrefs.GetString("PIDTOKEN");

		_loginButtons = transform.FindChild("LoginButtons").gameObject;
		EventDelegate.Add(_loginButtons.transform.FindChild("BtnWeChatLogin").GetComponent<UIButton>().onClick, WeChatLoginOnClick);
		_loginButtons.SetActive(false);

		_notice = transform.FindChild("Notice").gameObject;
		_noticeLabel = _notice.transform.FindChild("Label").GetComponent<UILabel>();
		_notice.SetActive(false);

		_quitPanel = transform.FindChild("QuitPanel").gameObject;
		EventDelegate.Add(_quitPanel.transform.FindChild("BtnQuit").GetComponent<UIButton>().onClick, Application.Quit);
		_quitPanel.SetActive(false);
	}

	void WeChatLoginOnClick()
	{
		// The buttons come back with the answer: ShowLogin, or a notice when the login fails.
		_loginButtons.SetActive(false);
		GameObject.Find("SharSDK").GetComponent<ShareSDK>().Authorize(PlatformType.WeChat);
	}

	/// <summary>
	/// 获取微信用户信息, saves it as this device's account and logs on through the transfer server.
	/// </summary>
	public void GetAuthInfoFromShareSDK()
	{
		Hashtable info = GameObject.Find("SharSDK").GetComponent<ShareSDK>().GetAuthInfo(PlatformType.WeChat);
		if (info == null)
		{
			ShowLoginNotice(Word.LOGIN_FAIL_TIP, 3f);
			return;
		}

		_userOpenID = info["openid"].ToString();
		_userToken = info["token"].ToString();
		_userNickName = info["nickname"].ToString();
		_userIcon = info["icon"].ToString();
		pidToken = info["unionid"].ToString();

		PlayerPrefs.SetString("UID", _userOpenID);
		PlayerPrefs.SetString("TOKEN", _userToken);
		PlayerPrefs.SetString("NICKNAME", _userNickName);
		PlayerPrefs.SetString("ICON", _userIcon);
		PlayerPrefs.SetString("PIDTOKEN", pidToken);
		PlayerPrefs.Save();

		// The identity the web paths and the logon use, as Main.Start hands on a saved one.
		PlayerModel playerModel = ModelMgr.GetModel<PlayerModel>();
		playerModel.AccessOpenID = _userOpenID;
		playerModel.UserIconURL = _userIcon;
		playerModel.PidToken = pidToken;
		ControlMgr.GetControl<HallCtrl>().ChangeAccountLogin();
	}

	public void ShowLogin()
	{
		_quitPanel.SetActive(false);
		_loginButtons.SetActive(true);
	}

	public IEnumerator DelayShowLoginButtons()
	{
		yield return new WaitForSeconds(0.5f);
		ShowLogin();
	}

	/// <summary>
	/// Shows the notice for time seconds (0 keeps it), with the login buttons to try again.
	/// </summary>
	public void ShowLoginNotice(string text, float time)
	{
		_noticeLabel.text = text;
		_notice.SetActive(true);
		// A quit panel (maintenance, no network, an upgrade) stays: there is nothing to try again.
		if (!_quitPanel.activeSelf)
		{
			ShowLogin();
		}
		if (time > 0)
		{
			StartCoroutine(HideNotice(++_noticeId, time));
		}
	}

	IEnumerator HideNotice(int id, float time)
	{
		yield return new WaitForSeconds(time);
		// A newer notice keeps showing.
		if (id == _noticeId)
		{
			_notice.SetActive(false);
		}
	}

	public void ShowQuitPanel(string text)
	{
		_loginButtons.SetActive(false);
		_quitPanel.transform.FindChild("Label").GetComponent<UILabel>().text = text;
		_quitPanel.SetActive(true);
	}
}
