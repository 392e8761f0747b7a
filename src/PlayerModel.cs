/*
 * Holds the logged-in player's account, seat, currency and prop-bag state, plus static hashing and
 * login-URL helpers. Most members are plain get/set properties. The ones UI code listens to
 * (diamonds, alms count, money, bomb bonus and prop counts) post events through EventManager when
 * written. PostInit must run before the prop-bag methods, because it creates the dictionary they
 * use; it also clears the account-initialized flag that the Money setter later raises. Nickname,
 * icon URL, open id and product id live in static fields, so every instance shares them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerModel : ModelBase {
	public static int DonateExpand = 1000;


	/// <summary>
	/// 账户标示,是否可用
	/// </summary>
    public bool accAvailable;

	private int _userId;
	private PlayerScene _sceneId;
	private int currentGameId;
	/// <summary>
	/// Starts at -1, while the other seat and id fields start at 0.
	/// </summary>
	private int _changingSeatId = -1;
	private int _seatId;
	private int _level = 1;

	/// <summary>
	/// 玩家是否上下坐标
	/// </summary>
	private bool _bExchange;

	private bool _bChangedSeat;

	private bool _isFirstFire;//判断新手

	/// <summary>
	/// 玩家是否切换到看屏模式
	/// </summary>
	private bool _bLargeMapModel;
	private string _userName;
    private bool ReturnHall = false;

    /// <summary>
    /// Static fields, so the process holds one nickname and one icon URL; the instance property
    /// UserIconURL writes this same shared field.
    /// </summary>
    private static string _nickName;
    private static string _userIconURL;

    //服务端返回的标示
    private int _loginId;

    //加密key
    private int _key;

    // user account type
    private string _userType;
    private bool _autoLogon = true;
	
    //自己的盈亏统计数据
    private float _cashEarn;
    private float _cashCost;
    private string userPresentPwd = string.Empty;
    private string userTelephone = string.Empty;
    public bool returnHall
    {
        get { return ReturnHall; }
        set { ReturnHall = value; }
    }

    public static string NickName
    {
        get { return _nickName; }
        set { _nickName = value; }
    }
    /// <summary>
    /// A static backing field for an instance property, so every PlayerModel reads and writes the
    /// same open id. It holds a fixed literal until it is assigned.
    /// </summary>
    private static string _AccessOpenID = "YOUR_OPEN_ID";
    public string AccessOpenID
    {
        get { return _AccessOpenID; }
        set { _AccessOpenID = value; }
    }
    public string UserIconURL
    {
        get { return _userIconURL; }
        set { _userIconURL = value; }
    }
	
    public int LoginId
    {
        get { return _loginId; }
        set { _loginId = value; }
    }

    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }
    public int Key
    {
        get { return _key; }
        set { _key = value; }
    }

    public string UserType
    {
        get { return _userType; }
        set { _userType = value; }
    }

    public bool AutoLogon
    {
        get { return _autoLogon; }
        set { _autoLogon = value; }
    }
    public float CashEarn
    {
        get { return _cashEarn; }
        set { _cashEarn = value; }
    }
    public float CashCost
    {
        get { return _cashCost; }
        set { _cashCost = value; }
    }

	private string _account;
    public string Account
    {
        get { return _account; }
        set { _account = value; }
    }
	private string _pass;
    public string Pass
    {
        get { return _pass; }
        set { _pass = value; }
    }
	private static string _productId;
    public static string ProductId
    {
        get { return _productId; }
        set { _productId = value; }
    }
	private string _pidToken;
    public string PidToken
    {
        get { return _pidToken; }
        set { _pidToken = value; }
    }

	//这个userToken是机器的唯一标识，与服务器进行交互的唯一key
	private string _userToken;
    public string UserToken
    {
        get { return _userToken; }
        set { _userToken = value; }
    }
    public string UserPresentPwd
    {
        get { return userPresentPwd; }
        set { userPresentPwd = value; }
    }
    public string UserTelephone
    {
        get { return userTelephone; }
        set { userTelephone = value; }
    }

    Dictionary<int, int> myPropBagDic;

	private string _userProxy;
	public string UserProxy
    {
		get { return _userProxy;}
		set { _userProxy = value;}
	}

	private string _photourl;
	public string Photourl
    {
		get { return _photourl;}
		set { _photourl = value;}
	}
	
    private bool _isEnterPrivteRoom = false;
    public bool IsEnterPrivateRoom
    {
        get { return _isEnterPrivteRoom; }
        set { _isEnterPrivteRoom = value; }
    }

	private int _userDiamonds;
    public int UserDiamonds
    {
		get { return _userDiamonds;}
        set
        {
            // The event is posted only when the count actually changes, and it is posted before
            // the new value is stored.
            if(_userDiamonds != value){
                EventManager.PostEvent(Evt.DIAMOND_UPDATE, null);
            }
            _userDiamonds = value;
        }
	}

    private int _userAlmsNumber;
    public int UserAlmsNumber
    {
        get { return _userAlmsNumber; }
        set {
            // Same pattern as UserDiamonds, with the alms-number event; UserAlmsMoney below raises
            // no event at all.
            if (_userAlmsNumber != value)
            {
                EventManager.PostEvent(Evt.AMLS_MONEY_NUMBER, null);
            }
            _userAlmsNumber = value;
        }
    }

    private int _userAlmsMoney;
    public int UserAlmsMoney
    {
        get { return _userAlmsMoney; }
        set { _userAlmsMoney = value; }
    }


    private double _money;
    public double Money
    {
        get { return _money; }
        set
        {
            // Unlike the diamond setter, this one always fires, even for an unchanged value, and
            // it uses SendEvent with the user id as payload. Any assignment also marks the account
            // as initialized.
            _money = value;
            _initAccountDone = true;
            EventManager.SendEvent(Evt.DATA_UPDATE_INFO_MONEY, _userId);
        }
    }

    private float _bombPartbonus;
    public float BombPartbonus
    {
        get {
            return _bombPartbonus;
        }
        set 
        {
            // Every assignment posts the bomb-bonus event, whether or not the value changed.
            _bombPartbonus = value;
			EventManager.PostEvent(Evt.DATA_UPDATE_INFO_BOMB_PAT,null);
        }
    }

    private double _trymoney;
    public double TryMoney
    {
        get
        {
            return _trymoney;
        }
        set
        {
            _trymoney = value;
        }
    }

    private float _energy;
    public float Energy
    {
        get { return _energy; }
        set { _energy = value; }
    }
		
	private	float _statPoint;
    public float StatPoint
    {
		get { return _statPoint; }
		set { _statPoint = value; }
	}
	private	long _statTime;
    public long StatTime
    {
		get { return _statTime; }
		set { _statTime = value; }
	}

    //账户信息初始化标记
    private bool _initAccountDone = false;
    /// <summary>
    /// Read-only. PostInit clears it, and only the Money setter sets it to true.
    /// </summary>
    public bool InitAccountDone
    {
        get { return _initAccountDone; }
    }
	
	public override void PostInit()
	{
		// Resets the init flag and replaces the prop bag with a fresh, empty dictionary, which
		// drops any earlier counts.
		_initAccountDone = false;
        myPropBagDic = new Dictionary<int, int>();
		
	}

    /// <summary>
    /// Overwrites or adds the count without posting an event; use UpdatePropItem when listeners
    /// must hear about the change. Zero and negative counts are stored as given.
    /// </summary>
    public void AddPropBagItem(int propId,int propNum)
    {
        if (myPropBagDic.ContainsKey(propId))
        {
            myPropBagDic[propId] = propNum;
        }
        else
        {
            myPropBagDic.Add(propId, propNum);
        }
    }

    /// <summary>
    /// Applies a new count and posts CMD_MY_PROPITEM_NUM_CHANGE with the prop id only when
    /// something changed. A known id set to 0 is removed, while an unknown id is added even with a
    /// count of 0. Example: with bag {2:3}, Update(2,3) does nothing, Update(2,0) removes id 2 and
    /// posts, and Update(5,0) adds 5:0 and posts.
    /// </summary>
    public void UpdatePropItem(int propId,int propNum)
    {
        bool flag = false;
        if (myPropBagDic.ContainsKey(propId))
        {
            if (propNum != myPropBagDic[propId])
            {
                if (propNum == 0)
                {
                    myPropBagDic.Remove(propId);
                }
                else
                {
                    myPropBagDic[propId] = propNum;
                }
                flag = true;
            }
        }
        else
        {
            myPropBagDic.Add(propId, propNum);
            flag = true;
        }

        if (flag)
        {
            EventManager.PostEvent(Evt.CMD_MY_PROPITEM_NUM_CHANGE, propId);
        }

    }

    /// <summary>
    /// Builds a new list of (id, count) pairs with counts above zero, so zero entries stored by
    /// either add path are left out. The order follows the dictionary's enumeration.
    /// </summary>
    public List<Pair<int, int>> GetAllPropBags()
    {
        List<Pair<int, int>> propBags = new List<Pair<int, int>>();
        foreach (KeyValuePair<int, int> pair in myPropBagDic)
        {
            if (pair.Value > 0)
            {
                propBags.Add(new Pair<int, int>(pair.Key, pair.Value));
            }
        }
        return propBags;
    }

    public int GetNucBombNum()
    {
        // Reads the count stored under prop id 2.
        return GetPropNumById(2);
    }

    /// <summary>
    /// An id that is not in the bag counts as 0.
    /// </summary>
    public int GetPropNumById(int propId)
    {
        int num = 0;
        if (myPropBagDic.ContainsKey(propId))
        {
            num = myPropBagDic[propId];
        }
        return num;
    }

	public int CurrentGameId {
		get{ return currentGameId;}
		set{ currentGameId = value;}
	}

	public int SeatId {
		get{ return _seatId;}
		set{ _seatId = value;}
	}

	public int ChangingSeatId {
		get{ return _changingSeatId;}
		set{ _changingSeatId = value;}
	}

	public bool bExchange {
		get {return _bExchange;}
		set {_bExchange = value;}
	}

	public bool bChangedSeat {
		get {return _bChangedSeat;}
		set {_bChangedSeat = value;}
	}

	public bool IsFirstFire
    {
		get { return _isFirstFire; }
		set { _isFirstFire = value; }
	}

	public bool bOnLookingModel {
		get {return _bLargeMapModel;}
		set {_bLargeMapModel = value;}
	}
	
	public string UserName {
		get {return _userName;}
		set {_userName = value;}
	}
	
	public int UserId {
		get {return _userId;}
		set {_userId = value;}
	}
	
	public PlayerScene SceneId {
		get {return _sceneId;}
		set {_sceneId = value;}
	}

    
    public void SavePlayer()
    {
        Hashtable data = new Hashtable();
        data["account"] = _account;
        data["password"] = _pass;
        data["productid"] = _productId;
        data["pidtoken"] = _pidToken;
        data["autoLogon"] = _autoLogon;
    }
    /// <summary>
    /// MD5 of the UTF-8 bytes, returned as 32 lowercase hex characters. Any exception is logged and
    /// yields null instead of propagating.
    /// </summary>
    public static string getMd5Hash2(string input)
    {
        try
        {
            System.Security.Cryptography.MD5 md5Hash = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] bs = System.Text.Encoding.UTF8.GetBytes(input);
            bs = md5Hash.ComputeHash(bs, 0, bs.Length);
            if (bs == null)
            {
                Debug.Log("buffer is null");
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < bs.Length; i++)
            {
                sb.Append(bs[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (System.Exception ex)
        {
            Debug.Log("Md5加密失败:" + ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// The same UTF-8 MD5 as getMd5Hash2, built with base-16 conversion and two-digit padding per
    /// byte, so the result is also 32 lowercase hex characters. It has no try/catch, so errors such
    /// as a null input throw to the caller.
    /// </summary>
    public static string Md5(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // encrypt bytes
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the encrypted bytes back to a string (base 16)
        string hashString = string.Empty;

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
    /// <summary>
    /// Hashes the bytes from Encoding.Default rather than UTF-8, so for non-ASCII input the result
    /// can differ from the other two helpers. Errors are logged and return null.
    /// </summary>
    public static string getMd5Hash(string input)
    {
        try{
            System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create();
		    byte[] bs = md5Hash.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
            if (bs == null)
            {
                Debug.Log("buffer is null");
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < bs.Length; i++)
            {
                sb.Append(bs[i].ToString("x2"));
            }

            return sb.ToString();
        }
        catch(System.Exception ex)
        {
            Debug.Log("Md5加密失败:" + ex.ToString());
            return null;
        }
    }


	
	public static int DataVersion = 0;


    /// <summary>
    /// Builds a URL carrying login fields and a signature. For a normal user the id goes in openid
    /// and the photo URL is sent and signed; for a try user the id goes in username and no photo is
    /// sent. The sign field is Md5 of the signed values in field order, then the timestamp, then
    /// Config.strMd5Key, which is never sent itself. Example: id "a", nick "b", photo "c" and
    /// timestamp T give sign = Md5("abc" + T + key).
    /// </summary>
    public static string GetLoginTokenURL(bool bTryUser, string userOpenId, string userNickName, string userPhotoUrl, string strAction)
    {
        System.Text.StringBuilder url = new System.Text.StringBuilder();
        System.Text.StringBuilder strsign = new System.Text.StringBuilder();
        WWWForm reqForm = new WWWForm();
        if (!bTryUser)
            reqForm.AddField("openid", userOpenId);
        else
            reqForm.AddField("username", userOpenId);
        strsign.Append(userOpenId);

        reqForm.AddField("nick", userNickName);
        strsign.Append(userNickName);

        if (!bTryUser)
        {
            reqForm.AddField("photourl", userPhotoUrl);
            strsign.Append(userPhotoUrl);
        }

        // Seconds since the Unix epoch. The epoch is converted to local time and subtracted from
        // local now, and the tick difference (100 ns units) divided by 10,000,000 gives whole
        // seconds.
        System.DateTime DateTime111 = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
        long m_timecount = (System.DateTime.Now.Ticks - DateTime111.Ticks) / 10000000;
        string strtimecount = m_timecount.ToString();

        reqForm.AddField("timestamp", strtimecount);
        strsign.Append(strtimecount);
        strsign.Append(Config.strMd5Key);
        string temp = Md5(strsign.ToString());
        reqForm.AddField("sign", temp);

        // The form's url-encoded fields are appended directly after strAction; no "?" or other
        // separator is added here.
        string geturl = System.Text.Encoding.Default.GetString(reqForm.data);
        url.AppendFormat("{0}{1}:{2}{3}{4}", Config.httpAdress, Config._IpAdd, Config.httpWebServerPort, strAction, geturl);
        return url.ToString();
    }
}
