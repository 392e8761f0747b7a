/*
 * Drives the hall shop window. It builds the shop prefab once, then switches among three tabs:
 * diamond packs paid for with money, gold coin packs paid for with diamonds, and props bought in
 * quantity with diamonds. Events registered in PostInit arrive through SafeProcessEvent, which
 * opens the window on a tab, refreshes the lists from ShoppingModel and PlayerModel, and handles
 * purchase and payment replies. List rows are cloned from template objects and reused across
 * refreshes, and each row carries its pack id in its name, which the click handlers parse back.
 * Diamond payments go through DoWeChatPay, which shows a loading overlay until the payment-return
 * event or an eight-second coroutine hides it. When Config.LoginType is not 2 and UserProxy is
 * empty, a binding panel appears first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShoppingView : ViewBase
{
	/// <summary>
	/// Fetched in PostInit; every handler below uses these four, so PostInit must run before any
	/// event or click arrives.
	/// </summary>
	private ShoppingCtrl _ctrl;
	private ShoppingModel _model;
	private PlayerModel _playerModel;
	private NoticeCtrl _noticeCtrl;

	/// <summary>
	/// Tab buttons; the local y of the chosen one is copied onto _BtnBgTran to move the highlight
	/// behind the active tab.
	/// </summary>
	private GameObject _goodsBtn;
	private GameObject _propBtn;
	private GameObject _coinBtn;

	private Transform _BtnBgTran;

	private UIButton _buyBtn;
	private UIButton _btnExit;

	/// <summary>
	/// Root of the instantiated shop prefab; it stays null until the first LevelInit, and being
	/// non-null afterwards is what stops LevelInit from building twice.
	/// </summary>
	private GameObject _shoppingObj;
	private GameObject _goodsObj;
	private GameObject _goodsItemContent;
	private GameObject _goodItemTemple;
	private GameObject _propObj;
	private GameObject _coinsObj;
	private GameObject _coinItemContent;
	private GameObject _coinTemple;
	/// <summary>
	/// Dim backdrop, shown together with the binding panel and hidden whenever that panel closes.
	/// </summary>
	private GameObject _twoCurBG;

	private GameObject propGoodTemple;
	private UIGrid _propGoodGrid;

	private UILabel _propMoney;
	private UISprite _propIcon;
	private UILabel _propName;
	private UILabel _propDes;
	private UIInput _propNumInput;
	private UILabel _propNum;
	private UILabel _propInputError;
	private UILabel _propUserMoney;

	private GameObject _bangdingUI;
	private UILabel _goodsMoneyZ;
	private Transform _goodsMoney;
	/// <summary>
	/// Starting local position of the "+" mark in the binding panel, captured once so BuyDiamons
	/// can offset from it without drifting on repeated opens.
	/// </summary>
	private Vector3 _addCharPos;
	private UIButton _bingdingCloseBtn;

	/// <summary>
	/// Fewest prop slots kept. LevelInit pre-builds this many, and AdjustPropGoodsUI never shrinks
	/// the grid to this count or below; columnNum is the grid width used to round slot counts up to
	/// whole rows.
	/// </summary>
	private int minNum = 6;
	private int columnNum = 3;
	private UIButton addBtn;
	private UIButton deleteBtn;

	/// <summary>
	/// Pooled row objects, index-aligned with the model lists they display; rows past the data are
	/// hidden (props) or destroyed (diamonds, coins) instead of rebuilding everything.
	/// </summary>
	private List<PropGoodItemUI> _allPropGoodUIList;
	private List<GameObject> _allGoodsItemList;
	private List<GameObject> _allCoinsItemList;

	private string _strPayParam;
	private GameObject _loadingObj;
	/// <summary>
	/// Handle of the eight-second fallback coroutine started on Utils.GetMain(), stored so
	/// CMD_PAY_RETURN_UNITY can stop it on that same host.
	/// </summary>
	private Coroutine _closeLoadingCurtin;

	public ShoppingView()
	{
	}

	public override void PostInit()
	{
		_ctrl = GetControl<ShoppingCtrl>();
		_model = GetModel<ShoppingModel>();
		_playerModel = GetModel<PlayerModel>();
		_noticeCtrl = GetControl<NoticeCtrl>();

		List<int> showlevels = new List<int>();
		showlevels.Add(1);
		showlevels.Add(2);
		SetSceneLevel(showlevels);

		// Each registered event is dispatched to SafeProcessEvent; an event not registered here
		// never reaches its case.
		EventManager.RegisterEvent(Evt.HALL_SHOPPING_SHOW, this);
		EventManager.RegisterEvent(Evt.HALL_SHOPPING_DIAMOND, this);
		EventManager.RegisterEvent(Evt.HALL_SHOPPING_GOODS, this);
		EventManager.RegisterEvent(Evt.DIAMOND_UPDATE, this);
		EventManager.RegisterEvent(Evt.BUYGOODS_OK_OR_NO, this);
		EventManager.RegisterEvent(Evt.CMD_HALL_AGENT_SHOW, this);
		EventManager.RegisterEvent(Evt.CMD_PROP_GOOD_SELECT_CHANGE, this);// 道具选择变化
		EventManager.RegisterEvent(Evt.CMD_NET_V_HALL_BUY_PROPGOODS_BACK, this);
		EventManager.RegisterEvent(Evt.CMD_SHOPPING_GETGOODSIDS_NOTICE, this);
		EventManager.RegisterEvent(Evt.CMD_PAY_RETURN_UNITY, this);
	}

	protected override void LevelInit()
	{
		// Builds the UI only on the first LevelInit; later calls reuse the existing objects, so
		// all the find-paths below run once.
		if (_shoppingObj == null)
		{
			// 商城主界面
			_shoppingObj = GameObject.Instantiate(Resources.Load("Prefabs/FX/ShopMall")) as GameObject;
			// After parenting under the shared compatible panel, local position, rotation and
			// scale are reset so the prefab sits at the panel's origin at unit scale.
			_shoppingObj.transform.parent = GameObject.Find("/UI Root/Panel-Compatible/").transform;
			_shoppingObj.transform.localPosition = Vector3.zero;
			_shoppingObj.transform.localRotation = Quaternion.identity;
			_shoppingObj.transform.localScale = Vector3.one;
			// Everything starts hidden; only HALL_SHOPPING_SHOW makes the window visible.
			_shoppingObj.SetActive(false);
			_twoCurBG = _shoppingObj.transform.FindChild("bg_Curtain").gameObject;
			_twoCurBG.SetActive(false);

			// 道具
			_propObj = _shoppingObj.transform.FindChild("PropGoods").gameObject;
			_propObj.SetActive(false);
			_loadingObj = _shoppingObj.transform.FindChild("Loading").gameObject; //加载动画

			_loadingObj.gameObject.SetActive(false);

			_BtnBgTran = _shoppingObj.transform.FindChild("Button/Btn_BG").transform;

			// UIEventListener.onClick is assigned rather than added, so it replaces any earlier
			// handler on the same object.
			_goodsBtn = _shoppingObj.transform.FindChild("Button/goodsBtn").gameObject;
			UIEventListener.Get(_goodsBtn).onClick = GoodsClick;

			_coinBtn = _shoppingObj.transform.FindChild("Button/coinBtn").gameObject;
			UIEventListener.Get(_coinBtn).onClick = CoinsClick;

			_propBtn = _shoppingObj.transform.FindChild("Button/propBtn").gameObject;
			UIEventListener.Get(_propBtn).onClick = PropClick;

			_btnExit = _shoppingObj.transform.FindChild("Btn_Exit").GetComponent<UIButton>();
			EventDelegate.Add(_btnExit.onClick, ExitOnClick);

			////////////////////////////////////////道具

			_propMoney = _propObj.transform.FindChild("propGoodInfo/prop_money/value").GetComponent<UILabel>();
			_propIcon = _propObj.transform.FindChild("propGoodInfo/propGoodIcon").GetComponent<UISprite>();
			_propName = _propObj.transform.FindChild("propGoodInfo/title/name").GetComponent<UILabel>();
			_propDes = _propObj.transform.FindChild("propGoodInfo/propGoodDes").GetComponent<UILabel>();
			_propUserMoney = _propObj.transform.FindChild("propGoodInfo/prop_uesrMoney/value").GetComponent<UILabel>();
			_propNumInput = _propObj.transform.FindChild("propGoodInfo/prop_num").GetComponent<UIInput>();
			// The visible label inside the input; DeleteButtonOnClick and the buy button parse the
			// quantity from this label, not from the input's value.
			_propNum = _propNumInput.transform.FindChild("Label").GetComponent<UILabel>();
			_propInputError = _propNumInput.transform.FindChild("error").GetComponent<UILabel>();
			_propInputError.gameObject.SetActive(false);

			_propGoodGrid = _propObj.transform.FindChild("content/Grid").GetComponent<UIGrid>();
			propGoodTemple = _propObj.transform.FindChild("content/propGoodTemple").gameObject;

			_buyBtn = _propObj.transform.FindChild("propGoodInfo/buyBtn").GetComponent<UIButton>(); ;
			EventDelegate.Add(_buyBtn.onClick, BuyPropGoodButtonOnClick);
			addBtn = _propObj.transform.FindChild("propGoodInfo/addBtn").GetComponent<UIButton>(); ;
			EventDelegate.Add(addBtn.onClick, AddButtonOnClick);
			deleteBtn = _propObj.transform.FindChild("propGoodInfo/deleteBtn").GetComponent<UIButton>(); ;
			EventDelegate.Add(deleteBtn.onClick, DeleteButtonOnClick);

			/////////////////////////////////////////钻石和金币

			_goodsObj = _shoppingObj.transform.FindChild("DiamonGoods").gameObject;
			_goodsItemContent = _goodsObj.transform.FindChild("content").gameObject;
			// Templates stay inactive; InitDiamondItemNum and InitGoldCoinItemNum clone them, and
			// the clones are activated once filled with data.
			_goodItemTemple = _goodsObj.transform.FindChild("itemTemple").gameObject;
			_goodItemTemple.SetActive(false);
			// The diamond page is the default visible tab.
			_goodsObj.SetActive(true);

			_coinsObj = _shoppingObj.transform.FindChild("GoldCoins").gameObject;
			_coinItemContent = _coinsObj.transform.FindChild("content").gameObject;
			_coinTemple = _coinsObj.transform.FindChild("itemTemple").gameObject;
			_coinTemple.gameObject.SetActive(false);
			_coinsObj.SetActive(false);

			// 绑定代理界面
			_bangdingUI = _shoppingObj.transform.FindChild("bangding_UI").gameObject;
			_bangdingUI.SetActive(false);

			// 绑定界面文本购买信息
			_goodsMoney = _bangdingUI.transform.FindChild("Money").transform;
			_addCharPos = _goodsMoney.transform.FindChild("addChar").transform.localPosition;

			UIButton bingdingReCharge = _bangdingUI.transform.FindChild("button_buy").GetComponent<UIButton>();
			EventDelegate.Add(bingdingReCharge.onClick, bangdingClick);
			UIButton giveUpReCharge = _bangdingUI.transform.FindChild("chongzhi").GetComponent<UIButton>();
			EventDelegate.Add(giveUpReCharge.onClick, chongzhiClick);
			_bingdingCloseBtn = _bangdingUI.transform.FindChild("closeBtn").GetComponent<UIButton>();
			EventDelegate.Add(_bingdingCloseBtn.onClick, CloseBingdingUI);


			// Lists are created before AdjustPropGoodsUI runs, because it appends new slots to
			// _allPropGoodUIList.
			_allPropGoodUIList = new List<PropGoodItemUI>();
			_allGoodsItemList = new List<GameObject>();
			_allCoinsItemList = new List<GameObject>();

			// Pre-builds minNum (6) empty prop slots, two full rows of three, so the grid has its
			// shape before any data arrives.
			AdjustPropGoodsUI(minNum); // 初始数量
		}
	}
	protected override void SafeProcessEvent(Evt evt, object param)
	{
		switch (evt)
		{
		// Parameter 1 opens the coin tab; any other int opens the diamond tab. The tab is filled
		// before the window is shown, and the curtain is requested after it.
		case Evt.HALL_SHOPPING_SHOW:
			
			int gId = (int)param;

			if (gId == 1)
			{
				CoinsClick(_coinBtn);
			}
			else
			{
				GoodsClick(_goodsBtn);
			}
			_shoppingObj.SetActive(true);
			// 从这里控制幕布
			EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, true);

			break;
			
			//显示钻石界面数据
		case Evt.HALL_SHOPPING_DIAMOND:
			
			// Same refresh as GoodsClick, but without moving the highlight or switching the
			// visible page.
			_ctrl.setDiamonds();
			SetDiamondMoney(_model.DiamondMoney);
			
			break;
			
			//显示道具界面数据
		case Evt.HALL_SHOPPING_GOODS:
			
			// Copies alms money from the shared base info into the player model before the check
			// is requested, then rebuilds the prop grid.
			_playerModel.UserAlmsMoney = MainBaseInfo.GetInstance().AlsmMoney;
			EventManager.PostEvent(Evt.CMD_HALL_START_CHECK_AMLS_MOENY, null);
			InitPropGoodData();
			
			break;
		case Evt.DIAMOND_UPDATE:
			// Keeps the prop panel's balance label in step with the player's diamond count.
			_propUserMoney.text = _playerModel.UserDiamonds + "";
			break;
		case Evt.BUYGOODS_OK_OR_NO:
			// 0 means success; only success logs the bomb count.
			int result = (int)param;
			if (result == 0)
			{
				Debug.Log("核弹数量:" + _playerModel.GetNucBombNum());
			}
			else
			{
			}
			break;
			//选择不同的道具显示不同的数据
		case Evt.CMD_PROP_GOOD_SELECT_CHANGE:
			ShowSlectedPropGood();
			break;
		case Evt.CMD_NET_V_HALL_BUY_PROPGOODS_BACK:
			BuyGoodsBack(param as Hashtable);
			break;
		case Evt.CMD_SHOPPING_GETGOODSIDS_NOTICE:
			// When the id string is non-null, the diamond payment starts unless
			// Config.ActiveApplePay is set; in that case nothing starts here and the overlay stays
			// until the fallback coroutine hides it.
			string goodids = param as string;
			if(goodids!=null)
			{
				if (Config.ActiveApplePay)
				{
				}
				else
				{
					_ctrl.StartPayForDiamond(goodids);	
				}
			}
			break;
		case Evt.CMD_PAY_RETURN_UNITY:
			if(_loadingObj!=null)
			{
				// Stops the fallback that DoWeChatPay started, and hides the overlay at once.
				Utils.GetMain().StopCoroutine(_closeLoadingCurtin);   
				_loadingObj.gameObject.SetActive(false);
			}
			break;
		}
	}

	/// <summary>
	/// Diamond tab: refreshes the packs, moves the highlight to this button's y while keeping its
	/// x, shows only the diamond page and hides any leftover loading overlay.
	/// </summary>
	private void GoodsClick(GameObject obj)
	{
		_ctrl.setDiamonds();
		SetDiamondMoney(_model.DiamondMoney);

		_BtnBgTran.localPosition = new Vector3(_BtnBgTran.localPosition.x, _goodsBtn.transform.localPosition.y);
		_goodsObj.SetActive(true);
		_propObj.SetActive(false);
		_coinsObj.SetActive(false);
		_loadingObj.gameObject.SetActive(false);
	}

	/// <summary>
	/// Coin tab: same pattern as GoodsClick, fed by _model.GoldCoins.
	/// </summary>
	private void CoinsClick(GameObject obj)
	{
		_ctrl.SetGoldCoin();
		SetGoldCoin(_model.GoldCoins);
		_BtnBgTran.localPosition = new Vector3(_BtnBgTran.localPosition.x, _coinBtn.transform.localPosition.y);
		_goodsObj.SetActive(false);
		_propObj.SetActive(false);
		_coinsObj.SetActive(true);
		_loadingObj.gameObject.SetActive(false);
	}
	/// <summary>
	/// Prop tab: reselects the first slot and resets the detail panel before showing the page; with
	/// no slots built, the panel keeps whatever it last showed.
	/// </summary>
	private void PropClick(GameObject obj)
	{

		_BtnBgTran.localPosition = new Vector3(_BtnBgTran.localPosition.x, _propBtn.transform.localPosition.y);
		_goodsObj.SetActive(false);
		_coinsObj.SetActive(false);
		if (_allPropGoodUIList != null && _allPropGoodUIList.Count > 0)
		{
			SetPropGoodSelected(_allPropGoodUIList[0].propGoodId);
			ShowSlectedPropGood();
		}
		_propObj.SetActive(true);

	}

	/// <summary>
	/// Diamond pack picked by the last row click or by GoToBuyDiamons. m_First is the pack id,
	/// m_Second.m_First is the price shown with ￥, and m_Second.m_Second is the bonus shown as
	/// Donate. Null means no match, and BuyDiamons then does nothing.
	/// </summary>
	private Pair<int, Pair<int, int>> currentDiamonGood = null;

	/// <summary>
	/// Row click handler. SetDiamondMoney named the row "good_" + id, so dropping the
	/// five-character prefix recovers the id; for example "good_12" gives 12. BuyDiamons still runs
	/// when no pack matches, but it exits because currentDiamonGood is null.
	/// </summary>
	private void tmpGoodsBtn(GameObject obj)
	{
		currentDiamonGood = null;
		List<Pair<int, Pair<int, int>>> diamonds = _model.DiamondMoney;
		if (diamonds == null || diamonds.Count <= 0)
		{
			return;
		}
		string parent = obj.transform.parent.name;
		int id = int.Parse(parent.Substring(5, parent.Length - 5));
		for (int i = 0; i < diamonds.Count; i++)
		{
			if (id == diamonds[i].m_First)
			{
				currentDiamonGood = diamonds[i];
				break;
			}
		}
		BuyDiamons(id);
	}

	/// <summary>
	/// Chooses between the binding panel and paying at once. The panel is filled with the chosen
	/// pack's price and bonus only when Config.LoginType is not 2 and UserProxy is empty. The id
	/// argument is used only for DoWeChatPay.
	/// </summary>
	private void BuyDiamons(int id)
	{
		if (currentDiamonGood != null)
		{
			if (Config.LoginType != 2)//不是游客登录
			{
				if (_playerModel.UserProxy.Equals(string.Empty))
				{
					int sum = currentDiamonGood.m_Second.m_First;
					// Prices of 100 and up use font size 30 instead of 34 and push the "+" mark 15
					// units right. A price of 98 keeps the stored position, while 128 moves it to
					// _addCharPos.x + 15.
					bool bigSum = sum >= 100;
					UILabel leftMoney = _goodsMoney.transform.FindChild("leftNum").GetComponent<UILabel>();
					leftMoney.fontSize = bigSum ? 30: 34;
					leftMoney.text = string.Format("￥{0}", sum.ToString());
					UILabel CostMoney = _goodsMoney.transform.FindChild("money").GetComponent<UILabel>();
					CostMoney.fontSize = bigSum ? 30: 34;
					CostMoney.text = sum.ToString();
					UILabel Donate = _goodsMoney.transform.FindChild("donate").GetComponent<UILabel>();
					Donate.fontSize = bigSum ? 30: 34;
					Donate.text = currentDiamonGood.m_Second.m_Second.ToString();
					_goodsMoney.transform.FindChild("addChar").transform.localPosition = sum >= 100 ? _addCharPos + new Vector3(15, 0, 0) : _addCharPos;
					_bangdingUI.SetActive(true);
					_twoCurBG.SetActive(true);
				}
				else
				{
					DoWeChatPay(id);
					Debug.Log("微信充值...");
				}
			}
			else
			{
				DoWeChatPay(id);
				Debug.Log("微信充值...");
			}
		}
	}

	/// <summary>
	/// Shows the loading overlay, then asks the controller for goods ids. The fallback coroutine
	/// runs on Utils.GetMain() rather than on this view, and its handle is kept so the
	/// payment-return case can stop it.
	/// </summary>
	void DoWeChatPay(int indexGoodID)
	{
		//提示加载
		_loadingObj.gameObject.SetActive(true);
		_ctrl.RequestGoodsID(indexGoodID);
		//增加协程报错处理，如果8秒后没返回，则关闭加载界面
		_closeLoadingCurtin = Utils.GetMain().StartCoroutine(CloseLoadingCurtin());
	}
	IEnumerator CloseLoadingCurtin()
	{
		// Fallback: after eight seconds it hides the overlay only if the overlay still exists and
		// is showing, so it does nothing when the payment return already hid it.
		yield return new WaitForSeconds(8);
		if(_loadingObj!=null && _loadingObj.activeSelf)
		{
			_loadingObj.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Coin amount of the pending coin purchase; it is set when the confirm dialog opens and reset
	/// to 0 on a successful buy reply.
	/// </summary>
	private int tempGoldCoin = 0;
	private void BuyGoldCoinButtonOnClick(GameObject go)
	{
		// Coin rows are named "coin_" + id, so Substring(5) recovers the id, as for diamond rows.
		string parent = go.transform.parent.name;
		int resultId = int.Parse(parent.Substring(5));
		Pair<int, int> obolsInfo = _ctrl.GetCoinInfoById(resultId);
		object[] param = new object[] { resultId, };
		// An unknown id opens no dialog at all.
		if (obolsInfo == null)
		{
			return;
		}
		// When diamonds are short, the dialog parameter becomes the diamond cost and the Yes
		// button leads to GoToBuyDiamons. Otherwise, confirming calls RealBuyGoldCoin with the
		// coin pack id.
		if (_playerModel.UserDiamonds < obolsInfo.m_Second)
		{
			param[0] = obolsInfo.m_Second;
			string content = "钻石不足" + "\n\n" + "钻石额度不足,是否前往充值？";
			ConfirmMessage con = new ConfirmMessage(content, true, GoToBuyDiamons, param, "是");
			con.SetCancleBtnFun(null, null, "否");
			EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, con);
			return;
		}

		string message = string.Format("购买金币" + "\n\n" + "是否花费{0}钻石,购买{1}金币？", obolsInfo.m_Second.ToString(), obolsInfo.m_First.ToString());
		ConfirmMessage con1 = new ConfirmMessage(message, true, RealBuyGoldCoin, param, "确认");
		con1.SetCancleBtnFun(null, null, "取消");
		EventManager.PostEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, con1);
		tempGoldCoin = obolsInfo.m_First;

	}
	bool RealBuyGoldCoin(object[] paras)
	{
		// Orders one unit of the coin pack whose id the dialog carried; it returns true in every
		// case.
		int resultId = (int)paras[0];
		_ctrl.setBuyGoods(resultId, 1);
		return true;
	}

	//加钻石
	bool GoToBuyDiamons(object[] paras)
	{	
		// Finds the diamond pack whose price equals the diamond cost passed from
		// BuyGoldCoinButtonOnClick, so a 60-diamond coin pack matches a pack priced 60. It then
		// opens the shop on the diamond tab (0) and runs BuyDiamons. With no exact price match,
		// currentDiamonGood stays null and nothing is bought. It returns false only when there are
		// no diamond packs.
		int leftMoney = (int)paras[0];
		int id = 0;
		List<Pair<int, Pair<int, int>>>	diamonds = _model.DiamondMoney;
		if (diamonds == null || diamonds.Count <= 0)
		{
			return false;
		}
		currentDiamonGood = null;
		for (int i = 0; i < diamonds.Count; i++)
		{
			if (leftMoney == diamonds[i].m_Second.m_First)
			{
				currentDiamonGood = diamonds[i];
				id = diamonds[i].m_First;
				break;
			}
		}

		EventManager.PostEvent(Evt.HALL_SHOPPING_SHOW, 0);
		BuyDiamons(id);

		return true;
	}

	private void AddButtonOnClick()
	{
		//修改数字时，避免负数问题
		if(_propNumInput.value.Contains("-"))
		{
			_propNumInput.value = "1";
			return;
		}
		
		// Parses the input's value, raises it by one up to the 9999 cap, then recomputes the total
		// as quantity times unit price; for example 3 becomes 4 at price 50, giving 200.
		int currentNum = int.Parse(_propNumInput.value);
		if (currentNum + 1 > 9999)
		{
			return;
		}

		_propNumInput.value = (currentNum + 1).ToString();

		_propMoney.text = (int.Parse(_propNumInput.value) * _model.CurrentPropGoodItem.GoodItemPrice).ToString();
	}


	private void DeleteButtonOnClick()
	{
		//修改数字时，避免负数问题
		if(_propNumInput.value.Contains("-"))
		{
			_propNumInput.value = "1";
			return;
		}

		// Reads the label rather than the input's value; the quantity never drops below 1, so at 1
		// the click does nothing.
		int currentNum = int.Parse(_propNum.text);
		if (currentNum - 1 < 1)
		{
			return;
		}
		_propNumInput.value = (currentNum - 1).ToString();
		_propMoney.text = (int.Parse(_propNumInput.value) * _model.CurrentPropGoodItem.GoodItemPrice).ToString();
	}

	private void BuyPropGoodButtonOnClick()
	{
		//修改数字时，避免负数问题
		if(_propNumInput.value.Contains("-"))
		{
			_propNumInput.value = "1";
			// A minus sign resets the quantity to 1 and sets the error text, and the purchase
			// continues below.
			_propInputError.text = Word.PROPNUM_NO_ERROR;
		}
		
		
		
		// Amount is parsed from the label and the cost is worked out from it and the unit price,
		// so a typed quantity is checked against the player's diamonds.
		int amout = int.Parse(_propNum.text);
		int cost = _model.CurrentPropGoodItem != null ? amout * _model.CurrentPropGoodItem.GoodItemPrice : int.Parse(_propMoney.text);
		if (_playerModel.UserDiamonds < cost)
		{
			_noticeCtrl.ShowNoticeText("您的钻石不足,请前往商城充值");
			return;
		}
		// With no current prop, the diamond check still runs but nothing is ordered; either way
		// the window closes and the curtain is released.
		if (_model.CurrentPropGoodItem != null)
		{
			_ctrl.setBuyGoods(_model.CurrentPropGoodItem.GoodItemId, amout);
		}
		if (_shoppingObj != null)
		{
			_shoppingObj.SetActive(false);
		}
		EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN);
	}

	//绑定点击
	private void bangdingClick()
	{
		// Binding button: closes the panel and opens the agent screen with parameter false instead
		// of paying.
		_bangdingUI.SetActive(false);
		_twoCurBG.SetActive(false);
		EventManager.PostEvent(Evt.CMD_HALL_AGENT_SHOW, false);
	}
	private void chongzhiClick()
	{
		// Recharge button on the binding panel: closes it and pays for currentDiamonGood, or for
		// id 0 when none is chosen.
		_bangdingUI.SetActive(false);
		_twoCurBG.SetActive(false);
		int selectedID = 0;
		if (currentDiamonGood != null)
		{
			selectedID = currentDiamonGood.m_First;
		}
		DoWeChatPay(selectedID);
		Debug.Log("bangdingClick...");
	}

	private void CloseBingdingUI()
	{
		// Closes the panel without paying; currentDiamonGood keeps its value.
		_twoCurBG.SetActive(false);
		_bangdingUI.gameObject.SetActive(false);
	}
	
	private void SetDiamondMoney(List<Pair<int, Pair<int, int>>> moneys)
	{
		// A null or empty list leaves the existing rows untouched. Otherwise InitDiamondItemNum
		// first matches the row count to moneys.Count. Each row is then renamed "good_" + pack id
		// so tmpGoodsBtn can read the id back, and its icon is picked by position (ico_diamond1,
		// ico_diamond2, …).
		if (moneys == null || moneys.Count <= 0)
		{
			return;
		}
		InitDiamondItemNum(moneys.Count);
		for (int i = 0; i < _allGoodsItemList.Count; i++)
		{
			if (i < moneys.Count)
			{
				_allGoodsItemList[i].name = "good_" + moneys[i].m_First;
				_allGoodsItemList[i].transform.FindChild("money/value").GetComponent<UILabel>().text = moneys[i].m_Second.m_First.ToString();
				_allGoodsItemList[i].transform.FindChild("button/label").GetComponent<UILabel>().text = string.Format("￥{0}", moneys[i].m_Second.m_First.ToString());
				_allGoodsItemList[i].transform.FindChild("sprite/Icon").GetComponent<UISprite>().spriteName = "ico_diamond" + (i + 1);
				_allGoodsItemList[i].transform.FindChild("sprite/Icon").GetComponent<UISprite>().MakePixelPerfect();
				// The bonus block shows only when UserProxy is non-empty; without a proxy, the
				// bonus appears in the binding panel instead.
				if (!string.IsNullOrEmpty(_playerModel.UserProxy))
				{
					_allGoodsItemList[i].transform.FindChild("Donate/value").GetComponent<UILabel>().text = moneys[i].m_Second.m_Second.ToString();
					_allGoodsItemList[i].transform.FindChild("Donate").gameObject.SetActive(true);
				}
				else
				{
					_allGoodsItemList[i].transform.FindChild("Donate").gameObject.SetActive(false);
				}
				UIEventListener.Get(_allGoodsItemList[i].transform.FindChild("button").gameObject).onClick = tmpGoodsBtn;
				_allGoodsItemList[i].SetActive(true);
			}
			else
			{
				_allGoodsItemList[i].SetActive(false);
			}
		}
	}

	private void InitDiamondItemNum(int realNum)
	{
		// Grows or shrinks the pooled rows to exactly realNum. New rows start inactive and sit 312
		// units apart from x = -36, so the third row (i = 2) lands at 588. Surplus rows are
		// destroyed and removed from the list, then the scroll view is reset to its start.
		if (_allGoodsItemList.Count < realNum)
		{
			for (int i = _allGoodsItemList.Count; i < realNum; i++)
			{
				GameObject good = GameObject.Instantiate(_goodItemTemple) as GameObject;
				good.name = "good_" + i;
				good.transform.parent = _goodsItemContent.transform;
				good.transform.localPosition = new Vector3(-36 + (312) * i, 6, 0);
				good.transform.localRotation = Quaternion.identity;
				good.transform.localScale = Vector3.one;
				good.SetActive(false);
				_allGoodsItemList.Add(good);
			}
		}
		else if (_allGoodsItemList.Count > realNum)
		{
			for (int i = realNum; i < _allGoodsItemList.Count; i++)
			{
				UnityEngine.Object.Destroy(_allGoodsItemList[i]);
			}
			_allGoodsItemList.RemoveRange(realNum, _allGoodsItemList.Count - realNum);
		}
		_goodsObj.GetComponent<UIScrollView>().ResetPosition();
	}

	private void SetGoldCoin(List<Pair<int, Pair<int, int>>> coins)
	{
		// Coin counterpart of SetDiamondMoney: money/value shows m_Second.m_First, the button
		// shows m_Second.m_Second, and rows are named "coin_" + id for BuyGoldCoinButtonOnClick.
		if (coins == null || coins.Count <= 0)
		{
			return;
		}
		InitGoldCoinItemNum(coins.Count);
		for (int i = 0; i < _allCoinsItemList.Count; i++)
		{
			if (i < coins.Count)
			{
				_allCoinsItemList[i].name = "coin_" + coins[i].m_First;
				_allCoinsItemList[i].transform.FindChild("money/value").GetComponent<UILabel>().text = coins[i].m_Second.m_First.ToString();
				_allCoinsItemList[i].transform.FindChild("button/value").GetComponent<UILabel>().text = string.Format("{0}", coins[i].m_Second.m_Second.ToString());
				_allCoinsItemList[i].transform.FindChild("sprite/icon").GetComponent<UISprite>().spriteName = "gold_" + (i + 1);
				_allCoinsItemList[i].transform.FindChild("sprite/icon").GetComponent<UISprite>().MakePixelPerfect();
				UIEventListener.Get(_allCoinsItemList[i].transform.FindChild("button").gameObject).onClick = BuyGoldCoinButtonOnClick;
				_allCoinsItemList[i].gameObject.SetActive(true);
			}
			else
			{
				_allCoinsItemList[i].gameObject.SetActive(false);
			}
		}
	}

	private void InitGoldCoinItemNum(int realNum)
	{
		// Same pooling and 312-unit spacing as InitDiamondItemNum, applied to the coin rows.
		if (_allCoinsItemList.Count < realNum)
		{
			for (int i = _allCoinsItemList.Count; i < realNum; i++)
			{
				GameObject coin = GameObject.Instantiate(_coinTemple) as GameObject;
				coin.name = "coin_" + i;
				coin.transform.parent = _coinItemContent.transform;
				coin.transform.localPosition = new Vector3(-36 + (312) * i, 6, 0);
				coin.transform.localRotation = Quaternion.identity;
				coin.transform.localScale = Vector3.one;
				coin.SetActive(false);
				_allCoinsItemList.Add(coin);
			}
		}
		else if (_allCoinsItemList.Count > realNum)
		{
			for (int i = realNum; i < _allCoinsItemList.Count; i++)
			{
				UnityEngine.Object.Destroy(_allCoinsItemList[i]);
			}
			_allCoinsItemList.RemoveRange(realNum, _allCoinsItemList.Count - realNum);
		}
		_coinsObj.GetComponent<UIScrollView>().ResetPosition();
	}

	private void InitPropGoodData()
	{
		// 从模型中复制数据.
		List<GoodItem> goodItems = GoodItem.GetAllGoodItems();
		AdjustPropGoodsUI(goodItems.Count);
		for (int i = 0; i < _allPropGoodUIList.Count; i++)
		{
			PropGoodItemUI item = _allPropGoodUIList[i];

			item.PropGoodBtn.onClick.Clear();
			item.IsSelect = false;
			if (i < goodItems.Count)
			{
				item.propGoodName.text = goodItems[i].GoodItemName;
				item.propGoodId = goodItems[i].GoodItemId;
				item.propGoodCostLbl.text = goodItems[i].GoodItemPrice.ToString();
				item.PropGoodDescription = goodItems[i].GoodItemDes;
				item.Icon.spriteName = "prop_"+ item.propGoodId;
				EventDelegate.Add(item.PropGoodBtn.onClick, SelectPropGoodButtonClick);
				item.IsShow = true;
			}
			else
			{
				item.IsShow = false;
			}
			item.gameObject.SetActive(true);
		}

		if (goodItems != null && goodItems.Count > 0)
		{
			_model.CurrentPropGoodItem = goodItems[0];
			_allPropGoodUIList[0].IsSelect = true;
		}
		_propGoodGrid.repositionNow = true;
	}

	// 返回item数量.
	private int AdjustPropGoodsUI(int realyNum)
	{
		// Counts the grid's children, not the list, and rounds the wanted count up to whole rows
		// of columnNum: 7 items give 9 slots, and 6 give 6. Shrinking destroys surplus slots only
		// while the rounded count stays above minNum, so 3 items still leave 6 slots.
		int initNum = _propGoodGrid.transform.childCount;
		int fixedNum = realyNum % columnNum == 0 ? realyNum : (realyNum / columnNum + 1) * columnNum;
		if (fixedNum > initNum)
		{
			for (int i = 0; i < fixedNum; i++)
			{
				if (i >= initNum)
				{
					GameObject go = GameObject.Instantiate(propGoodTemple) as GameObject;
					go.name = "propGood" + i;
					go.transform.parent = _propGoodGrid.transform;
					go.transform.localRotation = Quaternion.identity;
					go.transform.localScale = Vector3.one;
					PropGoodItemUI item = go.GetComponent<PropGoodItemUI>();
					item.IsShow = false;
					_allPropGoodUIList.Add(item);
					go.gameObject.SetActive(true);
				}
				// Every slot up to fixedNum, old or new, is hidden here; InitPropGoodData shows
				// the ones that have data.
				_propGoodGrid.transform.GetChild(i).GetComponent<PropGoodItemUI>().IsShow = false;
			}
		}
		else if (fixedNum < initNum && fixedNum > minNum)
		{
			for (int i = fixedNum; i < initNum; i++)
			{
				UnityEngine.Object.Destroy(_allPropGoodUIList[i].gameObject);
			}
			_allPropGoodUIList.RemoveRange(fixedNum, initNum - fixedNum);
		}

		_propGoodGrid.repositionNow = true;
		return fixedNum;
	}

	private void SelectPropGoodButtonClick()
	{
		// UIButton.current is the button whose onClick is being raised, which identifies the
		// clicked slot.
		UIButton btn = UIButton.current;
		PropGoodItemUI item = btn.GetComponent<PropGoodItemUI>();
		SetPropGoodSelected(item.propGoodId);
	}

	private void SetPropGoodSelected(int propGoodId)
	{
		// An unknown id leaves the selection and highlights unchanged; otherwise every slot with
		// this id is highlighted and all others are cleared.
		var goodItem = GoodItem.GetGoodItemById(propGoodId);
		if (goodItem != null)
		{
			_model.CurrentPropGoodItem = goodItem;
			for (int i = 0; i < _allPropGoodUIList.Count; i++)
			{
				if (goodItem.GoodItemId == _allPropGoodUIList[i].propGoodId)
				{
					_allPropGoodUIList[i].IsSelect = true;
				}
				else
				{
					_allPropGoodUIList[i].IsSelect = false;
				}
			}
		}
	}

	private void ShowSlectedPropGood()
	{
		// Fills the detail panel for the current prop and resets the quantity to 1, so the shown
		// price is for a single unit.
		if (_model.CurrentPropGoodItem != null)
		{
			_propMoney.text = _model.CurrentPropGoodItem.GoodItemPrice.ToString();
			_propIcon.spriteName = "prop_" + _model.CurrentPropGoodItem.GoodItemId;
			_propName.text = _model.CurrentPropGoodItem.GoodItemName;
			_propDes.text = _model.CurrentPropGoodItem.GoodItemDes;
			_propNumInput.value = "1";
			_propUserMoney.text = _playerModel.UserDiamonds + "";
		}
	}

	private void ExitOnClick()
	{
		// Acts only while the window is open, so the curtain is released once per opening.
		if (_shoppingObj.activeSelf)
		{
			_shoppingObj.SetActive(false);
			EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN);
		}
	}

	private void NumInputOnChange()
	{
		// Copies the label's text back into the input's value.
		_propNumInput.value = _propNum.text;
		Debug.Log("----:" + _propNum.text);
	}

	//购买道具的返回值.
	private void BuyGoodsBack(Hashtable tab)
	{
		
		// A "ret" of 0 means success; any other value shows the failure notice. The result is then
		// re-posted as BUYGOODS_OK_OR_NO, which this view also handles.
		int result = int.Parse(tab["ret"].ToString());
		if (result == 0)
		{
			_noticeCtrl.ShowNoticeText("购买金币成功!");
			Debug.Log("购买成功...");
			tempGoldCoin = 0;
		}
		else
		{
			_noticeCtrl.ShowNoticeText("购买金币失败!");
			Debug.LogError("Get Buy Goods fail!");
		}
		
		EventManager.PostEvent(Evt.BUYGOODS_OK_OR_NO, result);
	}

	bool ContinueToBuyGoldCoin(object[] paras)
	{
		// Reopens the shop on the coin tab (parameter 1) and returns true.
		EventManager.PostEvent(Evt.HALL_SHOPPING_SHOW, 1);
		return true;
	}

	bool FastEnterGame(object[] paras)
	{
		// In scene level 1 it posts the fast-enter-room event; anywhere else it only closes the
		// shop and releases the curtain.
		if (Application.loadedLevel == 1)
		{
			EventManager.PostEvent(Evt.CMD_FAST_ENTER_ROOM_BUTTON_CLICK);
		}
		else
		{
			if (_shoppingObj != null)
			{
				_shoppingObj.SetActive(false);
				EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN);
			}
		}
		return true;
	}
}
