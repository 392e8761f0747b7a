/*
 * Drives the hit-detail window of the investment hall, which lists who shot a given fish, five
 * rows per page. The window is built once in LevelInit and after that only shown and hidden. A
 * show event opens it with a loading prompt, and an update event redraws the fish header and rows
 * from InvestHitDetailModel. Searching by fish number and the page buttons only call
 * InvestHitDetailCtrl; the window redraws when the update event arrives. The _curtain flag set by
 * the show event picks the header layout and decides how the curtain behind the window is turned
 * on and off.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

/// <summary>
/// Widgets of one hit row; uisLife is the Foreground sprite of a life bar, and its parent is the
/// bar object that gets shown or hidden.
/// </summary>
public class HitDetailViewStruct
{
    #region 定义

    public HitDetailViewStruct(UILabel uilTimeValue, UILabel uilShooterValue, UILabel uilRoomValue, UILabel uibBulletValueValue, UISprite uisLifeValue)
    {
        uilTime = uilTimeValue;
        uilShooter = uilShooterValue;
        uilRoom = uilRoomValue;
        uibBulletValue = uibBulletValueValue;
        uisLife = uisLifeValue;
    }
    #endregion

    #region 过程

    /// <summary>
    /// 清楚HitDetail
    /// </summary>
    public void ClearDetailViewStruct()
    {
        uilTime.text = string.Empty;
        uilShooter.text = string.Empty;
        uilRoom.text = string.Empty;
        uibBulletValue.text = string.Empty;
        // Hides the whole life bar, not just its foreground, because uisLife is the Foreground
        // child.
        uisLife.transform.parent.gameObject.SetActive(false);
    }
    #endregion

    #region UI参数

    public UILabel uilTime;
    public UILabel uilShooter;
    public UILabel uilRoom;
    public UILabel uibBulletValue;
    public UISprite uisLife;
    public UILabel uilLife;
    #endregion
}

public class InvestHitDetailView : ViewBase
{
    #region 数据

    /// <summary>
    /// Model
    /// </summary>
    private InvestHitDetailModel _model;

    /// <summary>
    /// 控制对象
    /// </summary>
    private InvestHitDetailCtrl _ctrl;

    private RatioRoomCtrl _rationRoomCtrl;

    private FishModel _fishModel;

    public string strOwnName = string.Empty;
    #endregion

    #region UI参数

    /// <summary>
    /// 主界面
    /// </summary>
    public GameObject _go;

    /// <summary>
    /// 退出
    /// </summary>
    private UIButton _uibExit;

    private GameObject _goPrompt;

    /// <summary>
    /// 被击杀的鱼的材质
    /// </summary>
    private UITexture _uitFish;

    /// <summary>
    /// 被击杀鱼的鱼名
    /// </summary>
    private UILabel _uilFishName;

    /// <summary>
    /// 被击杀鱼的价值
    /// </summary>
    private UILabel _uilFishValue;
    private UILabel _uilSearchInput;
    private UIButton _uiBSearch;

    /// <summary>
    /// 鱼的主人
    /// </summary>
    private UILabel _uiFishOwner;

    /// <summary>
    /// 鱼的收益
    /// </summary>
    private UILabel _uiFishIncome;

    /// <summary>
    /// 进行查找的鱼的编号
    /// </summary>
    private UIInput _searchInput;

    /// <summary>
    /// 被击杀鱼的手续费
    /// </summary>
    private UILabel _uilTaxValue;
    /// <summary>
    /// 上一页
    /// </summary>
    private UIButton _uibPre;

    /// <summary>
    /// 下一页
    /// </summary>
    private UIButton _uibNext;

    /// <summary>
    /// 当前页码
    /// </summary>
    private UILabel uilCurPageNum;

    /// <summary>
    /// 鱼的背景图
    /// </summary>
    private UISprite _uisFishBG;

    /// <summary>
    /// Row widgets for Item0 to Item4 of the prefab, index-aligned with the current page of hit
    /// records.
    /// </summary>
    private List<HitDetailViewStruct> _hitDetailItemList;

    private PlayerModel _playModel;

    /// <summary>
    /// 单页最多显示数量
    /// </summary>
    private const int NUM_OF_ITEMS = 5;
    #endregion UI参数

    #region 过程

    /// <summary>
    /// Caches models and controllers, makes the view active in scene levels 1 and 2, and registers
    /// for the show, update and window-close events.
    /// </summary>
    public override void PostInit()
    {
        _model = GetModel<InvestHitDetailModel>();
        _playModel = GetModel<PlayerModel>();
        _ctrl = GetControl<InvestHitDetailCtrl>();
        _fishModel = GetModel<FishModel>();
        _rationRoomCtrl = GetControl<RatioRoomCtrl>();
        List<int> levelList = new List<int>();
        levelList.Add(1);
        levelList.Add(2);
        SetSceneLevel(levelList);

        EventManager.RegisterEvent(Evt.CMD_SHOW_HALL_INVEST_HIT_DETAIL, this);
        EventManager.RegisterEvent(Evt.CMD_UPDATE_HALL_INVEST_HIT_DETAIL, this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);
    }

    protected override void LevelInit()
    {
        // The window is created once per level initialisation and kept; later events only toggle
        // it.
        InitData();
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_SHOW_HALL_INVEST_HIT_DETAIL:
                {
                    // The show event's parameter must be a bool. It is kept in _curtain for
                    // ExitOnClick and also picks the in-game header layout.
                    _curtain = (bool)param;
                    ShowWindowAndWait();
                    break;
                }
            case Evt.CMD_UPDATE_HALL_INVEST_HIT_DETAIL:
                {
                    // Redraws from whatever the model currently holds, including a null result,
                    // which shows the not-found prompt.
                    UpdateDisplay();
                    break;
                }
            case Evt.WINDOW_CLOSE:
                {
                    ExitOnClick();
                    break;
                }
        }
    }
    #endregion

    #region 注册

    public void InitData()
    {
        // Loads the prefab, parents it under Panel-Compatible and finds every widget by path; if a
        // child is renamed, FindChild returns null and the following GetComponent call throws.
        _go = Instantiate(Resources.Load("Prefabs/UI/Hall/2-Win-InvestHitDetail")) as GameObject;
        _go.transform.parent = GameObject.Find("/UI Root/Panel-Compatible/").transform;
        _go.transform.localPosition = Vector3.zero;
        _go.transform.localRotation = Quaternion.identity;
        _go.transform.localScale = Vector3.one;

        //topContent
        _uisFishBG = _go.transform.FindChild("TopContent/UIT-Fish_BG").GetComponent<UISprite>();
        _uitFish = _go.transform.FindChild("TopContent/UIT-Fish").GetComponent<UITexture>();
        _goPrompt = _go.transform.FindChild("TopContent/UILabel-Prompt").gameObject;
        _uilFishName = _go.transform.FindChild("TopContent/UILabel-FishName").GetComponent<UILabel>();
        _uilFishValue = _go.transform.FindChild("TopContent/UILabel-FishValue").GetComponent<UILabel>();
        _uilTaxValue = _go.transform.FindChild("TopContent/UILabel-TaxValue").GetComponent<UILabel>();
        _uiFishOwner = _go.transform.FindChild("TopContent/UILabel-FishOwner").GetComponent<UILabel>();
        _uiFishIncome = _go.transform.FindChild("TopContent/UILabel-FishIncome").GetComponent<UILabel>();

        //search
        _uilSearchInput = _go.transform.FindChild("Search/input/label").GetComponent<UILabel>();
        _searchInput = _go.transform.FindChild("Search/input").GetComponent<UIInput>();
        // Number pad keyboard on touch devices; submitting the input runs the same search as the
        // hidden search button.
        _searchInput.keyboardType = UIInput.KeyboardType.NumberPad;
        EventDelegate.Add(_searchInput.onSubmit, SearchOnClick);
        _uiBSearch = _go.transform.FindChild("Search/btn").GetComponent<UIButton>();
        _uiBSearch.gameObject.SetActive(false);
        EventDelegate.Add(_uiBSearch.onClick, SearchOnClick);

        //页码
        _uibPre = _go.transform.FindChild("PageCtrl/Prev").GetComponent<UIButton>();
        EventDelegate.Add(_uibPre.onClick, PreOnClick);
        _uibNext = _go.transform.FindChild("PageCtrl/Next").GetComponent<UIButton>();
        EventDelegate.Add(_uibNext.onClick, NextOnClick);
        uilCurPageNum = _go.transform.FindChild("PageCtrl/Num").GetComponent<UILabel>();

        //退出
        _uibExit = _go.transform.FindChild("Button - Exit").GetComponent<UIButton>();
        EventDelegate.Add(_uibExit.onClick, ExitOnClick);


        //一页的内容
        _hitDetailItemList = new List<HitDetailViewStruct>();
        _hitDetailItemList.Clear();
        // Rows are found by name, Item0 through Item4, so the prefab must hold at least
        // NUM_OF_ITEMS rows.
        for (int i = 0; i < NUM_OF_ITEMS; ++i)
        {
            var uilTime = _go.transform.FindChild("Items-Detail/Rows/Item" + i + "/UILabel-Time").GetComponent<UILabel>();
            var uilShooter = _go.transform.FindChild("Items-Detail/Rows/Item" + i + "/UILabel-Shooter").GetComponent<UILabel>();
            var uilRoom = _go.transform.FindChild("Items-Detail/Rows/Item" + i + "/UILabel-Room").GetComponent<UILabel>();
            var uibBulletValue = _go.transform.FindChild("Items-Detail/Rows/Item" + i + "/UILabel-BulletValue").GetComponent<UILabel>();
            var uisLife = _go.transform.FindChild("Items-Detail/Rows/Item" + i + "/UISprite-Life/Foreground").GetComponent<UISprite>();

            var _itemView = new HitDetailViewStruct(uilTime, uilShooter, uilRoom, uibBulletValue, uisLife);

            _hitDetailItemList.Add(_itemView);
        }
        // The error message object starts hidden; the ErrorObj coroutine shows it for one second.
        _errorObj = _go.transform.FindChild("ErrorMessage").gameObject;
        _errorObj.SetActive(false);
    }

    /// <summary>
    /// Hides the window rather than destroying it. It uses the _curtain value from the last show
    /// event, so the same curtain that was turned on is turned off, then clears the search text.
    /// </summary>
    public void ExitOnClick()
    {
        _go.SetActive(false);
        if (_curtain)
        {
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        }
        else
        { 
            _go.transform.FindChild("CurtainBG").gameObject.SetActive(false);
        }
        _searchInput.value = string.Empty;
    }

    public void PreOnClick()
    {
        _ctrl.PagePreviouse();
    }

    public void NextOnClick()
    {
        _ctrl.PageNext();
    }

    /// <summary>
    /// 搜索的内容
    /// </summary>
    public void SearchOnClick()
    {
        // Reads the input's label text; an empty label ends the search with no prompt.
        if (String.IsNullOrEmpty(_uilSearchInput.text))
        {
            return;
        }
        try
        {
            // uint.MaxValue has ten digits, so longer input can never parse and goes straight to
            // the not-found prompt.
            if (_uilSearchInput.text.Length > 10)
            {
                ShowHeaderDisplay("没有被击中记录或鱼编号错误，请重试！");
                return;
            }
            // A non-numeric value or one above the uint range throws, and the catch shows the
            // not-found prompt. A query that is sent shows the loading prompt until the reply.
            uint sn = UInt32.Parse(_uilSearchInput.text);
            ShowHeaderDisplay("数据获取中......");
            _ctrl.QueryNewHitDetail(sn, false, NUM_OF_ITEMS, true);
        }
        catch
        {
            ShowHeaderDisplay("没有被击中记录或鱼编号错误，请重试！");
        }
    }

    /// <summary>
    /// A null prompt hides the prompt label, and any other text shows it. Every call also hides all
    /// rows, so callers that want rows visible must reactivate them afterwards, as UpdateDisplay
    /// does.
    /// </summary>
    private void ShowHeaderDisplay(string prompt)
    {
        bool active = prompt != null;
        _goPrompt.GetComponent<UILabel>().text = prompt;
        _goPrompt.SetActive(active);
        ClearDisplay();
    }
    /// <summary>
    /// Shows the loading prompt with rows hidden until the update event arrives. With _curtain set,
    /// the shared curtain is enabled by event; otherwise the window's own CurtainBG is shown.
    /// </summary>
    private void ShowWindowAndWait()
    {
        ShowHeaderDisplay("数据获取中......");
        _go.SetActive(true);
        ChangeTopContent(_curtain);
        if (_curtain)
        {
            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
        }
        else
        {
            _go.transform.FindChild("CurtainBG").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// isInGame selects one of two fixed header layouts. In game, the search field is 400 wide, the
    /// background 785, and the tax label is hidden. Otherwise they are 300 and 916, and the tax
    /// label is placed and shown. Both branches position the picture, name, value and income
    /// widgets, so a new header widget needs a position in both.
    /// </summary>
    public void ChangeTopContent(bool isInGame)
    {
        if (isInGame )
        {
            _searchInput.GetComponent<UISprite>().width = 400;
            _uisFishBG.width = 785;
            _uitFish.transform.localPosition = new Vector3(-111, 265, 0);
            _uilFishName.transform.localPosition = new Vector3(-30, 261, 0);
            _uilFishValue.transform.localPosition = new Vector3(243, 261, 0);
            _uiFishIncome.transform.localPosition = new Vector3(480, 261, 0);

            _uilTaxValue.gameObject.SetActive(false);
           
        }
        else
        {
            _searchInput.GetComponent<UISprite>().width = 300;
            _uisFishBG.width = 916;
            _uitFish.transform.localPosition = new Vector3(-241, 265, 0);
            _uilFishName.transform.localPosition = new Vector3(-166, 261, 0);
            _uilFishValue.transform.localPosition = new Vector3(88, 261, 0);
            _uiFishIncome.transform.localPosition = new Vector3(307, 261, 0);
            _uilTaxValue.transform.localPosition = new Vector3(504, 261, 0);
            _uilTaxValue.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 更改显示内容
    /// </summary>
    private void UpdateDisplay()
    {
        // Redraws the header and the current page from the model; a null result means there are no
        // hit records.
        var hitDetails = _model.GetHitDetail();

        Int32 curPage = 0;
        Int32 totalPage = 0;
        UInt32 sn = 0;

        Int32 fishType =- 1;

        Fish curFishInfo = null;
        Int32 totalIncome = 0;
        float totalCost = 0;
        Double totalTax = 0;
        // Without records, the header falls back to the fish the cursor marks for detail, if any.
        // Its type gives name and cost from FishModel, and the cost is multiplied by the room's
        // bet multiplier. sn stays 0, and rows stay hidden because the row loop stops on null.
        if (hitDetails == null)
        {
            ShowHeaderDisplay("没有被击中记录或鱼编号错误，请重试！");
            GameObject fishDetailPlay = MyCursor.showDetailSignFish;
            if(fishDetailPlay != null)
            {
                var fishU3D = fishDetailPlay.GetComponent<Fish_U3D>();
                curFishInfo = fishU3D.FetchFishData();
                fishType = curFishInfo.typeId;
                totalIncome = 0;
                curFishInfo.name = _fishModel.FetchFish(fishType).name;
                curFishInfo.cost = _fishModel.FetchFish(fishType).cost;
                totalCost = curFishInfo.cost * GetModel<RoomModel>().betX;
            }
        }
        else
        {
            // Page numbers, fish number, type and totals come from the model.
            // ShowHeaderDisplay(null) hides the prompt and the rows before the loop below
            // reactivates them.
            curPage = _model.GetCurPage();
            totalPage = _model.GetTotalPage();
            sn = _model.GetFishSN();
            fishType = _model.GetFishType();
            curFishInfo =  _fishModel.FetchFish(_model.GetFishType());
            totalIncome = _model.GetTotalIncome();
            // Fish value is the type's cost times the model's bet multiplier, e.g. cost 2.5 at
            // betX 4 gives 10.
            totalCost = curFishInfo.cost* _model.GetBetX();
            totalTax = _model.GetTotalTax();
            ShowHeaderDisplay(null);
        }
        string ownerName = "system";
        // The owner name from the model replaces the default; an empty name falls back to the
        // current player's account below.
        ownerName = _model.GetOwnerName();

        // With no fish at all, meaning no records and no marked fish, the whole header is blanked.
        if (curFishInfo == null)
        {
            _uitFish.mainTexture = null;
            _uilFishName.text = string.Empty;
            _uilFishValue.text = string.Empty;
            _uiFishOwner.text = string.Empty;
            _uiFishIncome.text = string.Empty;
            _uilTaxValue.text = string.Empty;
        }
        else
        {

            _uitFish.mainTexture = _fishModel.FetchFishPic(fishType);
            // Texts use NGUI colour markup, [RRGGBB]text[-]. The name label shows only the fish
            // number, with an empty string in the name slot.
            _uilFishName.text = string.Format("[{0}]{1}{2}[-]", "348CF4", string.Empty, sn.ToString());
            // C1 formats the float as currency with one decimal in the current culture.
            _uilFishValue.text = String.Format("[{0}]{1:C1}[-]", "FFF000", totalCost);
            // The argument here is a string, so the C1 specifier has no effect. The text is a
            // dollar sign plus the absolute value of the tax, after Utils.NoRoundEx's two-decimal
            // string is parsed back to float.
            _uilTaxValue.text = String.Format("[{0}]{1:C1}[-]", "FFF000", "$" +  Mathf.Abs(float.Parse(Utils.NoRoundEx(totalTax, 2))));
            if (ownerName.Length > 0)
            {
                _uiFishOwner.text = String.Format("[{0}]{1}:{2}[-]", "FFED74", "主人", ownerName);
            }
            else
            {
                _uiFishOwner.text = String.Format("[{0}]{1}:{2}[-]", "FFED74", "主人", ModelMgr.GetModel<PlayerModel>().Account);
            }
            // Multiplying by 1.00 makes the int income a double so it takes the same currency
            // format; 12 shows as 12.0 in the current currency.
            _uiFishIncome.text = String.Format("[{0}]{1:C1}[-]", "FFED74", totalIncome*1.00);
        }

        string username = string.Empty;
        // Fills up to five rows; rows past the record count are blanked but kept active.
        for (int i = 0; i < NUM_OF_ITEMS && hitDetails != null; ++i)
        {
            if (i < hitDetails.Count)
            {
                // The record time is parsed as an Int32, turned into a date by Utils.Stamp2Time,
                // and shown as yyyy-MM-dd HH:mm:ss.
                _hitDetailItemList[i].uilTime.text = String.Format("[{0}]{1}[-]", "9A6523FF", Utils.Stamp2Time(Int32.Parse(hitDetails[i].time.ToString().Replace(" ", "\n"))).ToString("yyyy-MM-dd HH:mm:ss"));
                // Shooters other than the current user are masked by EcryptionUserName; the user's
                // own name is shown in full.
                if (hitDetails[i].shooter.CompareTo(_playModel.UserName) != 0)
                {
                    username = EcryptionUserName(hitDetails[i].shooter);
                }
                else
                {
                    username = hitDetails[i].shooter;
                }
                _hitDetailItemList[i].uilShooter.text = String.Format("[{0}]{1}[-]", "9A6523FF", username);
                // The label shows betX times ten followed by the room id RatioRoomCtrl gives for
                // that bet; e.g. betX 5 shows 50 before the room id.
                int roomId = _rationRoomCtrl.GetVirRoomIdByBet(hitDetails[i].betX, hitDetails[i].roomId);
                _hitDetailItemList[i].uilRoom.text = String.Format("[{0}]{1}倍场{2}[-]", "9A6523FF", (hitDetails[i].betX * 10).ToString(),roomId.ToString());
                // Bullet value is bulletValue × betX × bulletN, e.g. 0.1 × 5 × 3 = 1.5, passed
                // through Utils.NoRoundEx with two decimals.
                _hitDetailItemList[i].uibBulletValue.text = String.Format("[{0}]${1}[-]", "9A6523FF", Utils.NoRoundEx(hitDetails[i].bulletValue * hitDetails[i].betX * hitDetails[i].bulletN, 2));

                // Life is scaled out of 10000 for the bar fill, e.g. 5000 fills half. A life above
                // 0 and up to 400 gets a fill of 0.04, so a small positive life never shows less
                // than that; 0 gives an empty bar.
                if (hitDetails[i].life > 0 && hitDetails[i].life <= 400)
                {
                    _hitDetailItemList[i].uisLife.fillAmount = 0.04f;
                }
                else
                {
                    _hitDetailItemList[i].uisLife.fillAmount = (float)hitDetails[i].life / 10000f;
                }
                _hitDetailItemList[i].uisLife.transform.parent.gameObject.SetActive(true);
                _hitDetailItemList[i].uilTime.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                _hitDetailItemList[i].ClearDetailViewStruct();
                _hitDetailItemList[i].uilTime.transform.parent.gameObject.SetActive(true);
            }
        }
        // With no records both numbers stay 0, giving 0/0.
        uilCurPageNum.text = curPage.ToString() + "/" + totalPage.ToString();
    }

    /// <summary>
    /// 清除显示内容
    /// </summary>
    private void ClearDisplay()
    {
        // Hides every row object, which is the parent of each time label.
        for (int i = 0; i < NUM_OF_ITEMS; ++i)
        {
            _hitDetailItemList[i].uilTime.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Keeps the last three characters behind two asterisks: "player123" becomes "**123". Names
    /// shorter than three keep all their characters, so "ab" becomes "**ab".
    /// </summary>
    private String EcryptionUserName(string strname)
    {
        if (strname.Length >= 3)
        {
            return "**" + strname.Substring(strname.Length - 3);
        }
        else
        {
            return "**" + strname;
        }
    }

    /// <summary>
    /// When another main window hides this one, it closes the same way as the exit button, turning
    /// off its curtain.
    /// </summary>
    protected override void HideByOtherMainWindow(ViewBase view)
    {
        ExitOnClick();
    }
    /// <summary>
    /// Set only by the show event; read on close and when choosing the header layout.
    /// </summary>
    private bool _curtain;

    GameObject _errorObj;
    /// <summary>
    /// Must run through StartCoroutine for the one-second wait to take effect before the object is
    /// hidden again.
    /// </summary>
    private IEnumerator ErrorObj()
    {
        _errorObj.SetActive(true);
        yield return new WaitForSeconds(1f);
        _errorObj.SetActive(false);
    }
    #endregion
}// Class_end
