/*
 * Runs the panel for binding an agent code to the player. Showing the panel creates it from a
 * prefab if it doesn't exist yet, then switches it to edit mode if the player's UserProxy is
 * blank, or read-only mode if it isn't. Typing goes through KeyBoardView, whose callbacks write
 * into the ID label. The OK button checks the code, limits itself to one request per second and
 * asks AngencyCtrl to bind it. The server reply arrives as an event that updates the model and the
 * panel. Update destroys a hidden panel after it has stayed hidden for maxLiveTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class AngencyView : ViewBase
{
	/// <summary>
	/// Local position passed to KeyBoardView when the keyboard opens for the ID input.
	/// </summary>
	private Vector3 _keyBoardPos=new Vector3(479,4,0);

	private PlayerModel _playerModel;
	private AngencyCtrl _ctrl;

	private GameObject _goAngencyObj;
	private UIButton _closeBtn;			//关闭按钮
	private UIButton _angencyOkBtn;                //确认按钮
	private UIButton _areadyAngencyBtn;       //已经绑定代理
	private GameObject _maskBg;

	private UILabel _errorTip;

	private UIButton _inputBtn;
	private UILabel _angencyIdLbl;
    
	/// <summary>
	/// True means the hall curtain is used instead of this panel's own mask. It sets which of the
	/// show and hide curtain events are posted.
	/// </summary>
	private bool isFromHall=true;
    /// <summary>
    /// Send throttle. It goes false when a bind request is sent and comes back true after more than
    /// one second in Update, or when a bind succeeds.
    /// </summary>
    private bool isCanClick=true;

	/// <summary>
	/// Code from the last request, kept so that the success reply stores what was sent rather than
	/// what the label shows now.
	/// </summary>
	private string sendAngentCode=string.Empty;
	private float maxLiveTime = 60;  
	private float spanTime;
	/// <summary>
	/// Seconds left before a hidden panel is destroyed. Zero stops the countdown.
	/// </summary>
	private float curLiveTime;
	private UILabel _angencyDetail;

	public AngencyView()
	{

	}

	public override void PostInit()
	{
		_playerModel = GetModel<PlayerModel>();
		_ctrl = GetControl<AngencyCtrl>();
		SetSceneLevel(new List<int>{1,2});
		EventManager.RegisterEvent(Evt.CMD_HALL_AGENT_SHOW, this);
		EventManager.RegisterEvent(Evt.CMD_BANDING_AGENTCODE_BACK, this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);

	}

	protected override void LevelInit()
	{

	}

	protected override void SafeProcessEvent(Evt evt, object param)
	{
		switch (evt) {
		case Evt.CMD_HALL_AGENT_SHOW:
			{
				ShowAngencyPanel((bool)param);
				break;
			}
		case Evt.CMD_BANDING_AGENTCODE_BACK:
		{
			// A reply that arrives before the panel was ever built is ignored; the parameter is
			// cast straight to bool.
			if (_goAngencyObj!=null)
				{
				  bool isSucess=(bool)param;
				  BandingAngentCodeBack(isSucess);
				}
				break;
		}
        case Evt.WINDOW_CLOSE:
            {
                HideAngencyPanel();
                break;
            }
        }
	}

	private void InitAngencyUI()
	{
		if (_goAngencyObj == null)
		{
			// The panel starts inactive, so the activeSelf check in ShowAngencyPanel treats the
			// first show as a fresh opening.
			_goAngencyObj=Object.Instantiate(Resources.Load("Prefabs/FX/Angency")) as GameObject;
			_goAngencyObj.transform.parent = GameObject.Find ("/UI Root/Panel-Compatible/").transform;
			_goAngencyObj.transform.localPosition = Vector3.zero;
			_goAngencyObj.transform.localRotation = Quaternion.identity;
			_goAngencyObj.transform.localScale = Vector3.one;
			_goAngencyObj.gameObject.SetActive(false);

			_inputBtn = _goAngencyObj.transform.FindChild ("Info/InputBtn").GetComponent<UIButton> ();
		    EventDelegate.Add (_inputBtn.onClick,AngencyIdButtonOnClick);

			_angencyIdLbl=_inputBtn.transform.FindChild("value").GetComponent<UILabel>();
			_angencyIdLbl.text=string.Empty;

			_errorTip=_goAngencyObj.transform.FindChild("Info/errorLabl").GetComponent<UILabel>();
		    _errorTip.text=Word.PROXY_ERROR;
			_errorTip.gameObject.SetActive(false);

		    _angencyDetail=_goAngencyObj.transform.FindChild("Info/angencyDetail").GetComponent<UILabel>();

			_angencyOkBtn=_goAngencyObj.transform.FindChild("angencyOkBtn").GetComponent<UIButton>();
			EventDelegate.Add (_angencyOkBtn.onClick,AngencyOkButtonOnClick);

			_areadyAngencyBtn=_goAngencyObj.transform.FindChild("alreadyAngencyBtn").GetComponent<UIButton>();

			_closeBtn=_goAngencyObj.transform.FindChild("closeBtn").GetComponent<UIButton>();
			EventDelegate.Add (_closeBtn.onClick,BackClick);

		    _maskBg=_goAngencyObj.transform.FindChild("bg_Curtain").gameObject;

			isFromHall=true;
		}
        // Clears the countdown so a newly built panel isn't destroyed before ShowAngencyPanel sets
        // it again.
        curLiveTime = 0f;
	}

    private void ShowAngencyPanel(bool _isFromHall)
    {
        if (_goAngencyObj == null)
        {
            InitAngencyUI();    
        }
        isFromHall=_isFromHall;
        // The fields are reset only when the panel goes from hidden to shown. A repeat show event
        // while it is open just refreshes the bound/unbound state below.
        if (!_goAngencyObj.activeSelf)
        {
            _goAngencyObj.gameObject.SetActive(true);
            _angencyIdLbl.text=string.Empty;
            _errorTip.gameObject.SetActive(false);
            if(MainBaseInfo.GetInstance().Ration>0)
            {
                // Ration is shown as a percentage, so a Ration of 0.5 becomes "50%". The tip is
                // filled only when Ration is positive.
                _angencyDetail.text=string.Format(Word.HALL_ANGENCY_TIP,MainBaseInfo.GetInstance().AngentDonateNum.ToString (),string.Format("{0}%",(MainBaseInfo.GetInstance().Ration*100).ToString()));
            }
            // From the hall, the shared curtain replaces the local mask. HideAngencyPanel posts
            // the matching disable event under the same flag.
            _maskBg.gameObject.SetActive(!isFromHall);
            if (isFromHall)
            {
                EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
            }
        }

        // A blank or whitespace-only UserProxy means no agent is bound yet, so input is allowed.
        if (_playerModel.UserProxy.Trim().Equals(string.Empty))
        {
            //绑定代理码
            _angencyIdLbl.text=string.Empty;
            _inputBtn.enabled=true;
            _angencyOkBtn.gameObject.SetActive(true);
            _areadyAngencyBtn.gameObject.SetActive(false);
            isCanClick=true;
        }
        else
        {
            _angencyIdLbl.text=_playerModel.UserProxy;
            _inputBtn.enabled=false;
            _angencyOkBtn.gameObject.SetActive(false);
            _areadyAngencyBtn.gameObject.SetActive(true);
            isCanClick=true;
        }
        // Arms the 60-second lifetime. Update counts it down only while the panel is hidden, so
        // each new show restarts the full wait.
        curLiveTime = maxLiveTime;
    }

    private void AngencyIdButtonOnClick()
    {		
		string angencyCode = _angencyIdLbl.text.Trim();
		// The input background switches to the "on" sprite while the keyboard is open.
		// AngencyIdOnSubmitCallBack switches it back to "off".
		_inputBtn.transform.FindChild("Background").GetComponent<UISprite>().spriteName="bg_inbox_blue_on";
		_inputBtn.normalSprite="bg_inbox_blue_on";
		ViewMgr.GetView<KeyBoardView> ().ShowKeyBoard (_angencyIdLbl, angencyCode, _keyBoardPos, AngencyIdOnSubmitCallBack, AngencyIdOnChangeCallBack, true, true);       		
    }

    private string AngencyIdOnChangeCallBack(string _value)
    {
        _angencyIdLbl.text = _value;
        return _value;
    }

	/// <summary>
	/// Called by KeyBoardView on submit. It returns an empty string and leaves the label holding
	/// the submitted value.
	/// </summary>
	private string AngencyIdOnSubmitCallBack(string _value)
	{
		if(string.IsNullOrEmpty(_value))
		{
			_angencyIdLbl.text=string.Empty;
		}
		_inputBtn.transform.FindChild("Background").GetComponent<UISprite>().spriteName="bg_inbox_blue_off";
		_inputBtn.normalSprite="bg_inbox_blue_off";
		_angencyIdLbl.text = _value;
		ValidateAngencyId (_value);
		return string.Empty;
	}


	private void ValidateAngencyId(string _angencyId)
	{
	}

    private void BackClick()
    {
        HideAngencyPanel();
    }

    private void HideAngencyPanel()
    {
        // Guarded so that hiding an already hidden or never-built panel doesn't post a
        // curtain-disable event.
        if (_goAngencyObj != null && _goAngencyObj.activeSelf)
        {
            _goAngencyObj.gameObject.SetActive(false);
            if(isFromHall)
            {
                EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);                
            }
        }
    }

    public override void Update()
    {
        if(curLiveTime>0&&_goAngencyObj!=null&&!_goAngencyObj.activeSelf)
        {
            curLiveTime-=Time.deltaTime;
            if(curLiveTime<=0)
            {
                // Once destroyed, the Unity object compares equal to null, so the next show
                // rebuilds it through InitAngencyUI.
                Object.Destroy(_goAngencyObj);
            }
        }

		if(!isCanClick)
		{
			spanTime+=Time.deltaTime;
			// The delay must exceed one second, so a failed request can't be resent sooner than
			// that.
			if(spanTime>1)
			{
				isCanClick=true;
				spanTime = 0;
			}
		}
    }

	private void AngencyOkButtonOnClick()
	{
		if(string.IsNullOrEmpty(_angencyIdLbl.text.Trim()))
		{
			_errorTip.gameObject.SetActive(true);
			return;
		}
		// The length check uses the untrimmed label, so a label of exactly six characters passes
		// but seven is rejected.
		if(_angencyIdLbl.text.Length>6)
		{
			_errorTip.gameObject.SetActive(true);
			return;
		}
		if(isCanClick)
		{
			isCanClick=false;
			spanTime=0;
			sendAngentCode=_angencyIdLbl.text.Trim();
			_ctrl.AskBandingAngencyCode(sendAngentCode);

		}

	}


	/// <summary>
	/// On success the sent code becomes the player's UserProxy and the panel switches to read-only
	/// mode, just as when the player was already bound. On failure only the error tip is shown, and
	/// the throttle clears itself in Update.
	/// </summary>
	private void BandingAngentCodeBack(bool isSucess)
	{
		if(isSucess)
		{
		  _errorTip.gameObject.SetActive(false);
		  _playerModel.UserProxy=sendAngentCode;
		  _angencyIdLbl.text=_playerModel.UserProxy;
		  _inputBtn.enabled=false;
	      _angencyOkBtn.gameObject.SetActive(false);
		  _areadyAngencyBtn.gameObject.SetActive(true);
		  isCanClick=true;
		  EventManager.PostEvent(Evt.HALL_SHOPPING_DIAMOND,null);
		}
		else
		{
		  _errorTip.gameObject.SetActive(true);
		}
	}

    protected override void LevelQuit()
    {
        base.LevelQuit();
    }
}
