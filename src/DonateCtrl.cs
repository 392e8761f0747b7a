/*
 * Runs the gift-giving flow for props, meaning in-game items. When the show-panel request arrives,
 * it rebuilds the DonateModel list from the player's prop bags and the player's Money, then asks
 * the panel to open. It also manages an SMS verification code. GetNewVerificationCode makes a
 * four-digit code, SendVerificationCode sends it through an HTTP GET, and the reply decides
 * whether Update's timer starts. Update then blocks resending for 60 seconds and clears the code
 * after 600 seconds. The gift password, user lookups and the present itself go to the server as
 * packets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class DonateCtrl : ControlBase , EventManager.EventProcessInterface
{
    private NoticeCtrl _noticeCtrl;
    private DonateModel _model;
    private PlayerModel _playerMode;
	//用来记录上一次的验证吗 用来和新生成的验证码作比较
	private int oldVerificationCode = 0;
	/// <summary>
	/// Holds the code the user must enter. GetNewVerificationCode sets it, and Update sets it back
	/// to 0 once 600 seconds have passed since the timer started.
	/// </summary>
	public int currentVerificationCode = 0;
	//记录从按下发送按钮到现在经过了多长时间
	private float _hadSendTime = 0.0f;
	/// <summary>
	/// Stays false for 60 seconds after a successful send. The response handler and Update set it
	/// back to true.
	/// </summary>
	public bool _isCanSendVerCode = true;
	/// <summary>
	/// Only a reply whose success field is "true" sets this. While it is true, Update adds time to
	/// _hadSendTime.
	/// </summary>
	public bool _isCanStart = false;

	string SendVerCodeHttpAddress = Config.smsHttpAddress;
	private string act = "game/webtool/aliMsg/sendMsg.php";

	/// <summary>
	/// Shared by every instance, so codes come from one cryptographic generator and not from
	/// UnityEngine.Random.
	/// </summary>
	private static readonly RandomNumberGenerator _rng = RandomNumberGenerator.Create();

	public override void PostInit ()
	{
		_model = this.GetModel<DonateModel>();
		_playerMode = this.GetModel<PlayerModel>();
		this._noticeCtrl = this.GetControl<NoticeCtrl>();
		EventManager.RegisterEvent (Evt.CMD_GET_DONATE_INFO,this);
		_isCanSendVerCode = true;
		_isCanStart = false;
	}


	public void ProcessEvent (Evt evt, object param)
	{
		switch (evt) 
		{
		case Evt.CMD_GET_DONATE_INFO:
			GetPropBagInfo();
			break;
		}
	}

	/// <summary>
	/// True only when the player's stored present password is neither null nor empty.
	/// </summary>
	public bool IsSetDonatePassword{
		get{
			return (string.IsNullOrEmpty(_playerMode.UserPresentPwd))?false:true;
		}
	}

	private void GetPropBagInfo()
	{
		//点击赠送道具按钮时，先把道具信息列表更新下
		UpdatePropBagInfo();
       	
        EventManager.PostEvent(Evt.CMD_SHOW_DONATE_PANEL, null);
	}

	/// <summary>
	/// Rebuilds the model's prop list from scratch, clearing it first so old entries do not remain.
	/// Ids that PropItem does not know are skipped.
	/// </summary>
	public void UpdatePropBagInfo()
	{
		List<Pair<int,int>> allProps = GetAllPropInfo();

		PropItem p = null;
		_model.ClearAllPropGoods();

		for (int i = 0; i < allProps.Count; i++) {

			p = PropItem.GetPropItemById(allProps[i].m_First);
			
			if(p != null)
			{
				// Negative counts are stored as 0.
				PropGood gift = new PropGood(p.PropId,p.PropName,p.PropDes,allProps[i].m_Second > 0?allProps[i].m_Second:0,p.PropIconName);
				_model.AddPropGoodItem(gift);
			}
			
		}
	}

	//所有道具整合显示 金币 元宝 冗余道具
	public List<Pair<int,int>> GetAllPropInfo()
	{
		List<Pair<int,int>> _propList = _playerMode.GetAllPropBags();
		
		if (_playerMode.Money >= 0)
		{
            // Money is put at the front as prop id 1, so it shows first. A negative Money leaves
            // it out.
            _propList.Insert(0, new Pair<int, int>(1, (int)_playerMode.Money));
		}
		
		return _propList;
	}

	/// <summary>
	/// Time only builds up after a successful send. For example, at _hadSendTime 60 resending is
	/// allowed again, and at 600 the code expires and the timer stops.
	/// </summary>
	public override void Update ()
	{
		if (_isCanStart) {
			_hadSendTime += Time.deltaTime;

			if(!_isCanSendVerCode && _hadSendTime >= 60)
			{
				_isCanSendVerCode = true;
			}
			if(_hadSendTime >= 600)
			{
				_hadSendTime = 0;
				_isCanSendVerCode = true;
				currentVerificationCode = 0;
				_isCanStart = false;
			}
		}
	}

	/// <summary>
	/// Returns min plus a random uint taken modulo (max - min). For (1000, 10000) that is 1000 plus
	/// 0 to 8999, so the result is always a four-digit number from 1000 to 9999.
	/// </summary>
	private static int SecureRange(int min, int max)
	{
		byte[] bytes = new byte[4];
		_rng.GetBytes(bytes);
		uint value = BitConverter.ToUInt32(bytes, 0);
		return min + (int)(value % (uint)(max - min));
	}

	/// <summary>
	/// Keeps drawing until the new code differs from the one before, so two codes in a row are
	/// never the same. The result is stored both as the current code and as the comparison value.
	/// </summary>
	public int GetNewVerificationCode()
	{
		bool flag = false;
		int newVerificationCode = 0;
		while(!flag)
		{
			newVerificationCode = SecureRange(1000,10000);
			if(newVerificationCode != oldVerificationCode)
			{
				currentVerificationCode = newVerificationCode;
				oldVerificationCode = newVerificationCode;
				break;
			}
		}
		return newVerificationCode;
	}

	public void SendVerificationCode(string telphoneNum,string verCode)
	{
        // The form only builds the query string. SendVerficationCodeRequest sends it as part of a
        // GET URL, not as a POST body.
        WWWForm form = new WWWForm();
        form.AddField("msgsign", "注册验证");
        form.AddField("phonenum", telphoneNum);
        form.AddField("code", verCode);
        form.AddField("product", "weixin");
        form.AddField("msgtemplate", "SMS_TEMPLATE_ID");
		
		Debug.Log("[TX] SendVerificationCode()");

		Utils.GetMain().StartCoroutine(SendVerficationCodeRequest(form));


	}

	IEnumerator SendVerficationCodeRequest(WWWForm form)
	{
		Debug.Log ("[TX] SendVerficationCodeRequest()");

        // form.data holds the URL-encoded fields. Turning it into text lets it be added after "?"
        // in the URL.
        string param = System.Text.Encoding.Default.GetString(form.data);
        string url = SendVerCodeHttpAddress + "/" + act + "?" + param;
        WWW www = new WWW(url);
        yield return www;
        
        if (!string.IsNullOrEmpty(www.error)) {
            Debug.LogError ("www in SendVerficationCodeRequest error:" + www.error);
			yield break;
		}
      
		Debug.LogWarning("[RX]" + www.text);
		// Resetting first means that any reply other than success leaves the timer stopped and
		// resending allowed.
		_isCanStart = false;
		_hadSendTime = 0;
		_isCanSendVerCode = true;
		try{
            // If the text is not a JSON object, the cast gives null. The next call then throws,
            // and the catch below only logs it.
            Hashtable recData = MiniJSON.JsonDecode(www.text) as Hashtable;
			if(recData.ContainsKey("result"))
			{
                Hashtable res = recData["result"] as Hashtable;
				string backStr = res["success"].ToString();
				if(backStr.Equals("true"))
				{
					 _isCanStart = true;
					_hadSendTime = 0;
					_isCanSendVerCode = false;

					_noticeCtrl.ShowNoticeText("验证码获取成功，请随时关注手机注意接收");
					//发送成功后计时清零，短时间内不能重复发送
					Debug.Log ("Send VerCode Sucess!");
				}
				else
				{
					int code = int.Parse(res["err_code"].ToString());
					Debug.LogError ("Send VerCode faild!");
				}
			}
			else if(recData.ContainsKey("msg"))
			{
				string msg = recData["msg"].ToString();
				int code = int.Parse(recData["code"].ToString());
				Debug.LogError("send vercifitionCod error!  msg:" + msg + "  err_code:" + code);
			}
          
        }catch(Exception e){
            Debug.LogError("Exception in SendVerficationCodeRequest():" + e.ToString());
        }
	}

	public void SetPasswordInfo(string passWord,string telephoneNum)
	{
		Hashtable tbl= Packing.SetPresentPasswAndPhoneNum (passWord,telephoneNum);
		Utils.GetNetwork().SendPacket(tbl);
	}

	public void GetOtherUserInfo(int uid)
	{
        
        // Asking about the player's own id sends nothing.
        if (uid != _playerMode.UserId)
        {
            Hashtable tbl = Packing.GetOtherUserInfoByUId(uid);
			Utils.GetNetwork().SendPacket(tbl);
		}
	}

    public void PresentOherUserPropGood(int toUserId,int propId,int num)
	{
        // The stored present password goes with every gift request.
        Hashtable tbl = Packing.PresentPropGoods(toUserId, _playerMode.UserPresentPwd, propId, num);
		Utils.GetNetwork().SendPacket(tbl);
	}
}
