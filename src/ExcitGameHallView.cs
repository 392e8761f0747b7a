/*
 * Runs the hall panel for the exciting games, with the coin-offer game's room entry and room
 * creation. PostInit subscribes to the show event, the create-room reply and the room-entry error,
 * and SafeProcessEvent routes each to its handler. LevelInit builds the prefab once and wires its
 * buttons. The game button opens the enter/create sub-panel only when the player has enough coins.
 * Entering opens a room-number keyboard whose callback sends an enter packet, and creating sends a
 * create packet whose successful reply enters the new room by its key. A create click blocks both
 * buttons for one second through isCanClick and Update.
 */
using UnityEngine;
using System.Collections;

public class ExcitGameHallView : ViewBase
{
	PlayerModel _playerModel;
	NoticeCtrl _noticeCtrl;
	GameObject _goExcitGameObj;
	UIButton _goOfferGoldCoinObj;

	//普通赢金币参数

	GameObject offerCoinEnterObj ;
	UIButton offerCoinEnterBtn ;
	UIButton offerCoinCreatBtn ;
	UIButton closeOfferCoinBtn ;
	/// <summary>
	/// Grows only while isCanClick is false, and goes back to 0 once it reaches one second.
	/// </summary>
	float currentTime = 0;//计算点击延迟
	bool isCanClick = true;//是否可以继续点击
	/// <summary>
	/// Compared against PlayerModel.Money before the sub-panel opens, and also formatted into the
	/// shortfall message.
	/// </summary>
	int limitMoney = 6000;//最低金币限制
	/// <summary>
	/// The exact length a typed room number must have; shorter or longer input sends nothing.
	/// </summary>
	int maxCout = 6;//最大输入字符数
	public ExcitGameHallView()
	{
	}
	
	public override void PostInit()
	{
		// get model
		_playerModel = GetModel<PlayerModel>();
		_noticeCtrl = GetControl<NoticeCtrl>();
		
		SetSceneLevel((int)SceneLevel.Lv1);
		EventManager.RegisterEvent(Evt.CMD_SHOW_EXCITGAME_HALL,this);
		EventManager.RegisterEvent(Evt.CMD_NET_CREATE_PRIVATE_HUNTER_ROOM_BACK,this);
		EventManager.RegisterEvent(Evt.CMD_NET_ENTER_BOUTRY_GOLDCOIN_ROOM_ERROR,this);
	}

	protected override void LevelInit ()
	{
		// Guards the build so it happens once; LevelQuit nulls the field, so the next LevelInit
		// builds the panel again.
		if(_goExcitGameObj == null)
		{
			GameObject excitGame = Resources.Load("Prefabs/UI/ExciteGames/ExcitGameHall") as GameObject;
			_goExcitGameObj = GameObject.Instantiate(excitGame) as GameObject;
			_goExcitGameObj.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
			_goExcitGameObj.transform.localScale = Vector3.one;
			_goExcitGameObj.transform.localRotation = Quaternion.identity;
			_goExcitGameObj.transform.localPosition = Vector3.zero;
			// Stays hidden until CMD_SHOW_EXCITGAME_HALL arrives with 1.
			_goExcitGameObj.gameObject.SetActive(false);
			excitGame = null;
			
			// 初始化渐赢
			_goOfferGoldCoinObj = _goExcitGameObj.transform.FindChild("GameHalls/OfferGoldCoinGame/GameButton").GetComponent<UIButton>();
			EventDelegate.Add(_goOfferGoldCoinObj.onClick, ShowEnterAndCreateRoom);
			offerCoinEnterObj = _goExcitGameObj.transform.FindChild("GameHalls/OfferGoldCoinGame/enter").gameObject;
			// Hidden until the game button passes the coin check in ShowEnterAndCreateRoom.
			offerCoinEnterObj.gameObject.SetActive(false);
			
			offerCoinEnterBtn = offerCoinEnterObj.transform.FindChild("EnterRoom").GetComponent<UIButton>();
			EventDelegate.Add(offerCoinEnterBtn.onClick,EnterRoomButtonOnClick);
			
			offerCoinCreatBtn = offerCoinEnterObj.transform.FindChild("CreateRoom").GetComponent<UIButton>();
			EventDelegate.Add(offerCoinCreatBtn.onClick,CreateRoomButtonOnClick);
			
			// The mask child acts as the close button for the sub-panel.
			closeOfferCoinBtn = offerCoinEnterObj.transform.FindChild("mask").GetComponent<UIButton>();
			EventDelegate.Add(closeOfferCoinBtn.onClick,CloseOfferCoinsButtons);
		}
		// Runs on every LevelInit, so a cooldown left over from the last level does not block
		// clicks.
		isCanClick = true;
	}
	
	protected override void SafeProcessEvent(Evt evt,object param)
	{
		switch (evt)
		{
		case Evt.CMD_SHOW_EXCITGAME_HALL:
			// The param is unboxed as an int; only 1 shows the hall, and any other value hides it.
			int show = (int)param;
			ShowExcitGameHall(show ==1 ? true :false);
			break;
		case Evt.CMD_NET_CREATE_PRIVATE_HUNTER_ROOM_BACK:
			CreateExciteRoomBack(param as Hashtable);
			break;
		case Evt.CMD_NET_ENTER_BOUTRY_GOLDCOIN_ROOM_ERROR:
			int errorCode = (int)param;
			EnterBoutryRoomError(errorCode);
			break;
		}
	}
	//点击计时
	public override void Update ()
	{
		if(!isCanClick)
		{
			currentTime += Time.deltaTime;
			// At 60 frames per second, about 60 frames after a create click the buttons respond
			// again.
			if(currentTime>=1)
			{
				isCanClick = true;
				currentTime = 0;
			}
		}
	}

	protected override void LevelQuit()
	{
		if(_goExcitGameObj != null)
		{
			GameObject.Destroy(_goExcitGameObj);
			_goExcitGameObj = null;
		}
	}
	#region ExciteRoom Error handler
	//进入房间错误处理
	private void EnterBoutryRoomError(int errorCode)
	{
		// Only codes 3, 4 and 13 show a notice; any other code is ignored.
		switch(errorCode)
		{
		case 3:
			_noticeCtrl.ShowNoticeText("该房间不存在", false, 3, null);
			break;
		case 4:
			_noticeCtrl.ShowNoticeText("该房间已满", false, 3, null);
			break;
		case 13:
			_noticeCtrl.ShowNoticeText("该房间为定向邀请,您无法加入", false, 3, null);
			break;
		default : break;
		}
	}
	#endregion
	
	//展示刺激游戏大厅
	private void ShowExcitGameHall(bool isShow)
	{
		if(isShow)
		{
			// Showing again while already visible does nothing, so an open sub-panel is not
			// collapsed.
			if(!_goExcitGameObj.activeSelf)
			{
				_goExcitGameObj.gameObject.SetActive(true);
				CloseOfferCoinsButtons();
			}
		}
		else
		{
			// Hiding also collapses the sub-panel, so the next show starts from the game button.
			_goExcitGameObj.gameObject.SetActive(false);
			CloseOfferCoinsButtons();
		}
	}
	//充值
	private bool QuickChargeInHall(params object[] paras)
	{
		// Used as the confirm button's callback of the low-coin dialog; it opens the shop through
		// an event.
		EventManager.PostEvent(Evt.HALL_SHOPPING_SHOW,1);
		return true;
	}
	
	//展示创建房间和进入按钮
	private void ShowEnterAndCreateRoom()
	{
		// With Money 5999 against 6000 the dialog is posted and the sub-panel stays closed; 6000
		// passes.
		if(_playerModel.Money < limitMoney)
		{
			string exceptionString = "您的金币不足"+Utils.FormatMoneyWithOutMoneyChar(limitMoney.ToString());
			ConfirmMessage message = new ConfirmMessage(exceptionString,false,QuickChargeInHall,null,"前往充值");
			message.SetCancleBtnFun(null,null,"返回");
			EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE,message);
			return;
		}
		
		offerCoinEnterObj.gameObject.SetActive(true);
	}
	//关闭渐赢游戏输入框
	private void CloseOfferCoinsButtons()
	{
		offerCoinEnterObj.gameObject.SetActive(false);
	}
	//渐赢进入房间
	private void EnterRoomButtonOnClick()
	{
		if(isCanClick)
		{
			// The keyboard hands the typed text to EnterBoteryGoldCoinRoom.
			EnterRoomNumerInfo message = new EnterRoomNumerInfo((int)Global.GameID.BOUTRY,EnterBoteryGoldCoinRoom,string.Empty);
			EventManager.PostEvent(Evt.CMD_SHOW_ROOM_NUMER_KEYBOARD,message);
		}
	}

	//输入房间号进入渐赢金币房间
	private bool EnterBoteryGoldCoinRoom(string value)
	{
		// "123456" sends an enter request and returns true; "12345" returns false and sends
		// nothing.
		if(!string.IsNullOrEmpty(value) && value.Length == maxCout)
		{
			EnterBoutryGoldCoinRoom(value.ToString());
			return true;
		}
		return false;
	}
	private void CreateRoomButtonOnClick()
	{
		if(isCanClick)
		{
			int limitmax = 180;
			Hashtable packet = Packing.CreatePrivateRoom(0,0,0,limitmax,0,2);
			Utils.GetNetwork().SendPacket(packet);
			// Blocks both the enter and create buttons until Update's one-second timer runs out,
			// so further taps in that second send nothing.
			isCanClick = false;
		}
	}
	private void CreateExciteRoomBack(Hashtable tbl)
	{
		// int.Parse throws if "ret" is missing or not numeric.
		int ret = int.Parse(tbl["ret"].ToString());
		if(ret == 0)
		{
			float beginMulriple = float.Parse(tbl["betx"].ToString());
			// The room is entered automatically only when betx parses to exactly 0; other replies
			// are ignored here.
			if(beginMulriple == 0)
			{
				string beginRoomNum = tbl["offlinekey"].ToString();
				EnterBoutryGoldCoinRoom(beginRoomNum);
			}
		}
		else
		{
			// A failed reply is logged only for GameId 2; other games' failures pass silently.
			int gameId = int.Parse(tbl["GameId"].ToString());
			if(gameId == 2)
			{
				Debug.LogError("Create room fail!");
			}
		}
	}
	
	
	//进入渐赢金币房间
	private void EnterBoutryGoldCoinRoom(string offlineKey)
	{
		// An empty or null key returns without sending a packet.
		if(string.IsNullOrEmpty(offlineKey))
		{
			return;
		}
		Hashtable packet = Packing.EnterPrivateRoom(_playerModel.UserId,offlineKey,(int)Global.GameID.BOUTRY,0u);
		Utils.GetNetwork().SendPacket(packet);
	}
}
