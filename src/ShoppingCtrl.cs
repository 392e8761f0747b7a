/*
 * Feeds shop lists from MainBaseInfo into ShoppingModel, sends buy requests over the game
 * connection, and runs two HTTP flows as coroutines on the main object. RequestGoodsID fetches the
 * goods list and posts one entry's product id or id. StartPayForDiamond posts a signed order
 * request for a goods id and hands a successful response to the pay start in Utils. Both flows log
 * network errors and go no further unless the decoded reply has errorCode 10000; a missing
 * errorCode counts as 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ShoppingCtrl : ControlBase, EventManager.EventProcessInterface
{
    private MainBaseInfo _mainBaseInfo;
    private ShoppingModel _model;
    private Network _network;
    PlayerModel _playerModel;

    private const string _strGetGoodsAction = "/api/pay/getGoodList?";
    private const string _strGetOrdersAction = "/api/pay/weixinOrder";
    
    public override void PostInit()
    {
        _model = GetModel<ShoppingModel>();
        _mainBaseInfo = MainBaseInfo.GetInstance();
        _network = Utils.GetNetwork();
        _playerModel = GetModel<PlayerModel>();

    }

    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {

            default:
                break;
        }
    }

    public void setDiamonds()
    {
        // Copies the recharge list and the ration value from MainBaseInfo.
        _model.DiamondMoney = _mainBaseInfo.RechargList;
        _model.ProxyGive = _mainBaseInfo.Ration;


    }

    public void SetGoldCoin()
    {
        _model.GoldCoins = _mainBaseInfo.BuyCoinList;
    }

    public void setBuyGoods(int id, int num)
    {
        Hashtable tbl = Packing.RequestBuyGoods(id, num);
        _network.SendPacket(tbl);

    }

    /// <summary>
    /// Linear search of the coin list by m_First, filling the list from MainBaseInfo on first use.
    /// Returns the matching m_Second pair, or null when no id matches.
    /// </summary>
    public Pair<int, int> GetCoinInfoById(int coinId)
    {
        if (_model.GoldCoins == null)
        {
            _model.GoldCoins = _mainBaseInfo.BuyCoinList;
        }

        for (int i = 0; i < _model.GoldCoins.Count; i++)
        {
            if (coinId == _model.GoldCoins[i].m_First)
            {
                return _model.GoldCoins[i].m_Second;
            }
        }

        return null;
    }

    //Add for appstor
    public void RequestGoodsID(int indexGoodID)
    {

        // The URL is the scheme prefix, host, web port and action path. The action path already
        // ends in '?', so a query can be appended.
        string url = string.Format("{0}{1}:{2}{3}", Config.httpAdress, Config._IpAdd, Config.httpWebServerPort.ToString(), _strGetGoodsAction);
        Utils.GetMain().StartCoroutine(RequestGoodsIDParam(url, indexGoodID));
    }
    IEnumerator RequestGoodsIDParam(string url, int index)
    {
        string strPayParam = string.Empty;

        WWWForm form = new WWWForm();
        form.AddField("gameid", Config.PayParamGameID);
        form.AddField("level", Config.PayParamLevelID);

      
        // The form's url-encoded body is reused as the query string, turning the request into a
        // GET carrying gameid and level.
        string str = System.Text.Encoding.Default.GetString(form.data);
        url +=str;

        WWW ret = new WWW(url);
        yield return ret;

        if (ret.error != null)
        {
            UnityEngine.Debug.LogError("LoginError:" + ret.error);
            yield break;
        }

        
        int errorcode = 0;
        Hashtable tblPayUrlData = MiniJSON.JsonDecode(ret.text) as Hashtable;
        if (tblPayUrlData.ContainsKey("errorCode"))
        {
            errorcode = int.Parse(tblPayUrlData["errorCode"].ToString());
        }

        if (10000 != errorcode)
        {
            yield break;
        }

		if (tblPayUrlData.ContainsKey ("data")) {
			var items = tblPayUrlData["data"] as ArrayList;

			// index must be below the item count. The chosen item's product_id is used when
			// ActiveApplePay is set, otherwise its id. If that key is missing, an empty string is
			// still posted.
			if ((index + 1) <= items.Count) {			
				var firstItem = items [index] as Hashtable;

				if (Config.ActiveApplePay) {
					if (firstItem.ContainsKey ("product_id")) {
						strPayParam = firstItem ["product_id"].ToString ();
						Debug.Log ("ShoppingCtrl, strIOSProdId:" + strPayParam);
					}
				} else {

					if (firstItem.ContainsKey ("id")) {
						strPayParam = firstItem ["id"].ToString ();
						Debug.Log ("ShoppingCtrl, strGoodes:" + strPayParam);
					}
				}


				Debug.Log ("GetGoodList goodsID:" + strPayParam);
				EventManager.PostEvent (Evt.CMD_SHOPPING_GETGOODSIDS_NOTICE, strPayParam);
			}
		}

    }

    //Add for appstor
    public void StartPayForDiamond(string strGoodsID)
    {
        string url = string.Format("{0}{1}:{2}{3}", Config.httpAdress, Config._IpAdd, Config.httpWebServerPort.ToString(), _strGetOrdersAction);
        Utils.GetMain().StartCoroutine(GeneratePayOrder(url, strGoodsID));
        
    }
    /// <summary>
    /// The sign is the MD5 of username, goodid, timestamp and the configured key, concatenated in
    /// that order. The same values are sent as form fields, except the key.
    /// </summary>
    public IEnumerator GeneratePayOrder(string url, string goodsID)
    {  
        WWWForm form = new WWWForm();

        StringBuilder strSign = new StringBuilder();

        form.AddField("username", _playerModel.AccessOpenID);
        strSign.Append(_playerModel.AccessOpenID);
        form.AddField("goodid", goodsID);
        strSign.Append(goodsID);

        DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
        // Ticks count 100-nanosecond units, so dividing by 10,000,000 gives whole seconds since
        // the 1970 reference converted to local time.
        long t = (System.DateTime.Now.Ticks - startTime.Ticks) / 10000000;
        string timeStamp = t.ToString();

        form.AddField("timestamp", timeStamp);
        strSign.Append(timeStamp);

        strSign.Append(Config.strMd5Key);
        string strMd5 = PlayerModel.Md5(strSign.ToString());
        form.AddField("sign", strMd5);


        WWW ret = new WWW(url, form);
        yield return ret;

        if (ret.error != null)
        {
            Debug.LogError("LoginError:" + ret.error);
            yield break;
        }

         
        int errorcode = 0;
        Hashtable tblPayUrlData = MiniJSON.JsonDecode(ret.text) as Hashtable;
        if (tblPayUrlData.ContainsKey("errorCode"))
        {
            errorcode = int.Parse(tblPayUrlData["errorCode"].ToString());
        }

        if (10000 != errorcode)
        {
            yield break;
        }

		Debug.Log ("ShoppingCtrl, GeneratePayOrder:" + ret.text);
		// The whole response text is passed on, not a decoded field.
		Utils.StartWechatPay (ret.text);

    }


}
