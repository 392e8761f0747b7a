/*
 * Runs the hall's fish-investment feature: a small entry button with a count badge, and a detail
 * window that holds a buy panel and a report panel. The buy panel has manual per-fish counts
 * across five bet rooms and an auto-match popup with a money slider. The report panel has
 * unhunted, hunted and buy-history tabs, plus a live detail popup for one fish. PostInit registers
 * for events, LevelInit builds the entry button, and InvestOnClick builds the detail window on
 * demand through InitData2. Controllers send requests, and their results come back as events to
 * SafeProcessEvent, which reads the models and fills fixed pools of five row widgets. The manual
 * basket lives in _model.FishNumList, FishNums and FishSumValue, which UpdateInvestList recomputes
 * from the count labels; BackToHallClick destroys the window and reports the last query time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Widgets are found by fixed hierarchy paths inside the prefabs and cached in fields, so renaming
/// or moving a prefab child breaks the matching FindChild call here with a null reference.
/// </summary>
public class InvestView : ViewBase
{
    private RatioRoomCtrl _ratioRoomCtrl;
    private PlayerCtrl _playerCtrl;
    private InvestCtrl _ctrl;
    private InvestModel _model;
    private FishModel _fishModel;
    private GameObject _invest;
    private GameObject _investDetail;
    private UIButton _enter;
    private NoticeCtrl _noticeCtrl;

    private UIButton uibAutoMatch;      // 购买form,自动匹配物件
    private UIPopupList uiplRoomGroup;  // 房间popup list
    private UISlider uisCost;           // 滚动条slider
    private UILabel uisDisplay;        // 滚动条显示值
    private UILabel uilRealCost;        // 确定购买的总价值
    private UIButton uibReset;          // 重置按钮
    private UIButton uibConfirm;        // 确认购买按钮

    /// <summary>
    /// Chooses which request the page buttons send. ActionItemOnClick sets UNHUNTER_DETAIL, which
    /// is the only state in which the detail popup's own page buttons act. HideFishRTInfo puts it
    /// back to UNCAPTURED.
    /// </summary>
    private TabName curTabName = TabName.UNCAPTURED;

    private UIButton btnBack2Hall;      // 返回大厅button 

    private UIButton btnTabBuyHistory;  //  购买记录button
    private UIButton btnTabHunted;      // 已捕获button
    private UIButton btnTabUnHunted;    // 未捕获button
    private UILabel ublTabBuyHistory;      //  购买记录button 显示
    private UILabel ublTabHunted;          // 已捕获button 显示
    private UILabel ublTabUnHunted;        // 未捕获button 显示
    private UIButton uibPre;            // 上一页
    private UIButton uibBac;            // 下一页
    private UILabel uilTotalPageNum;    // 总页数
    private UILabel uilCurPageNum;      // 当前页数

    private UIButton uibUnHuntedDetailPre;
    private UIButton uibUnHuntedDetailBac;
    private UILabel uilRTPageNum;       // 查看捕获信息的总页数

    /// <summary>
    /// Pools of five row widgets, built in InitData2 from Item0 to Item4. Rows without data are
    /// hidden instead of destroyed.
    /// </summary>
    private List<UiBuyHistory> uiBuyHistory;
    private List<UiHuntedList> uiHuntedList;
    private UILabel _uiHistoryPayTotal;     // 购买历史总计支出
    private UILabel _uiHistoryCurPageTotal; // 当前页购买历史总支出
    private UILabel _uilHuntedEarnTotal;        // 已捕获总计收入
    private UILabel _uiHuntedCurPageEarnTotal;  // 当前页已捕获的总收益
    private UILabel _uilHuntedCostTotal;        // 已捕获总计支出
    private UILabel _uiHuntedCurPageCostTotal;  // 当前页已捕获总己支出
    private UILabel _uilTotalProfit;    // 总计盈利
    private UILabel _uilTotalPay;       // 总计支出

    private GameObject goFishRTInfo;    // UnHunted 小窗 -> 每一条鱼的详细信息
    private UIButton goFishRTInfoClose; // UnHunted 小窗 -> 退出按钮
    /// <summary>
    /// Holds the fish whose live info is subscribed while the detail popup is open, and -1 after it
    /// closes. UpdateFishRTInfo drops updates for any other id.
    /// </summary>
    private int _RTfishId;              // 当前游戏中鱼的ID
    private UILabel uiRTFishName;       // UnHunted 小窗 -> 鱼的名字
    private UILabel uiRTFishID;         // UnHunted 小窗 -> 鱼的SN编号
    private UILabel uiRTFishCost;       // UnHunted 小窗 -> 鱼的价值
    private UILabel uiRTRoomInfo;       // UnHunted 小窗 -> 目前房间信息
    private UILabel uiRTEarn;           // UnHunted 小窗 -> 子弹收益
    private GameObject uiRTFishAnim;    // UnHunted 小窗 -> 鱼的动画
    private GameObject uiRTHuntedStamp; // UnHunted 小窗 -> 已捕获 Stamp

    /// <summary>
    /// The five hit-record rows of the detail popup, filled by UpdateFishRTInfo2.
    /// </summary>
    private List<UnhuntedFishDetail> _listUnhuntedFishDetail;

    /// <summary>
    /// Row widgets of the unhunted tab. unhuntedItemDataList runs parallel to them: the unhunted
    /// handler adds one entry per shown row in row order, so a row number read from a button's
    /// parent name indexes both lists.
    /// </summary>
    private List<UnhuntedViewStruct> unhuntedItemList;            // 所有未捕获界面的物件
    private List<UnhuntedFishDataStruct> unhuntedItemDataList;

    private UILabel _uilUnhuntedEarnTotal;     // 未捕获鱼的总计收益
    private UILabel _uiUnhuntedCurPageEarnTotal;    // 当前页未捕获的总收益
    private UILabel _uilUnhuntedCostTotal;      // 未捕获鱼总计成本
    private UILabel _uiUnhuntedCurPageCostTotal;    // 当前页未捕获鱼的总成本

    private GameObject Items_Unhunted;
    private GameObject Items_Hunted;
    private GameObject Items_History;

    private GameObject _obj1;
    private GameObject _obj2;
    private GameObject _obj3;
    private GameObject _obj4;
    private GameObject _obj5;

    private UILabel _PutFishNums;
    InvestHitDetailModel _investHitDetailModel;
    InvestHitDetailCtrl _investHitDatailCtrl;
    PlayerModel _playerModel;

    /// <summary>
    /// Number of fish types in the buy grid (Item0 to Item19). Every loop over FishNumList and
    /// _manulFishUiItems uses it, so both must hold at least this many entries.
    /// </summary>
    const int NUM_OF_FISHES = 20;
    /// <summary>
    /// Page size for the unhunted list. It matches the five unhunted row widgets and the page size
    /// passed to the controller requests.
    /// </summary>
    const int NUM_OF_ITEMS = 5;
    const int NUM_OF_UNHUNTER_DATAIL_ITEMS = 5;

    /// <summary>
    /// The first three values match the left-hand tabs. UNHUNTER_DETAIL is no tab; it marks that
    /// the fish detail popup is driving the page buttons.
    /// </summary>
    enum TabName
    {
        UNCAPTURED = 0,
        CAPTURED = 1,
        BUY_HISTORY = 2,
        UNHUNTER_DETAIL = 3,
    }

    /// <summary>
    /// Per-room basket snapshots, keyed by the room's bet value as a string ("1", "2", "10", "50"
    /// or "100"), each holding 20 counts. TmpPlayerSetFishId saves the current basket before a room
    /// switch, TmpPlayerGetFishId restores it, and BackToHallClick empties the dictionary.
    /// </summary>
    Dictionary<string, int[]> _tmpBuyFishNums;

    List<UIButton> _BuyFishRoomBtn;                     //  5种倍场按钮自动匹配
    UILabel _RoomNumLab;                                // 购买面板倍数 
    UILabel _FishNumsLab;                               // 购买鱼的总条数
    /// <summary>
    /// Set by the ROOM_NUMBER event as param*10 truncated (for example 5.0 becomes 50). InitData2
    /// uses it once as BetX and then resets it to 0.
    /// </summary>
    int _roomRecommendedId;                             //  房间id

    /// <summary>
    /// List index i is treated as fish type i: prices come from FetchFish(i). InitData2 fills the
    /// list from Item19 down to Item0, so index i holds grid child Item(19-i).
    /// </summary>
    List<UiManualFishItem> _manulFishUiItems;           // 20种鱼

    GameObject _fastBuyFish;                             //  购买面板底
    UIInput _BuyMoneyInput;                             // 输入框
    UILabel _maxMoney;
    UILabel _minMoney;

    GameObject _ResetObj;                               // 重置

    GameObject twoBuyFishMessage;
    GameObject _goNotice;
    List<UITexture> _goBuyFishSprite;                   // 要购买的鱼 图片
    List<UILabel> _goBuyFishMoney;                      // 要购买的鱼 钱
    List<UILabel> _goBuyFishNums;                       // 要购买的鱼 数量
    List<UILabel> _goBuyFishName;                       // 要购买的鱼 名字
    List<GameObject> _goBuyFishYellowBox;               // 要购买的鱼 黄色底

    /// <summary>
    /// Set by each count edit so that the next UpdateInvestList reruns BtnIfClick once against the
    /// new total, then clears it.
    /// </summary>
    private bool _cannotBtn = false;                    // 是否钱为0字体变灰
    /// <summary>
    /// Press state of a +/- button. The repeat coroutines loop while it is true, and the release
    /// callback sets it false.
    /// </summary>
    bool _bPress = false;
    UIEventTrigger _dec;
    UIEventTrigger _inc;
    /// <summary>
    /// While false, UIInputOnClick clamps a typed count through playerInputNum. The repeat
    /// coroutines and UIInputOnSubmit set it false; UpdateInvestList and TmpPlayerGetFishId set it
    /// true again, so counts written back from the model are not clamped.
    /// </summary>
    bool getFish = true;

    private GameObject _RoomYellowBox;                  //  黄色底
    GameObject _autoYellowBox;                          //  白色底
    GameObject _manualYellowBox;                        //  白色底
    private UIButton _BuyFishBtn;                       //  (自动/手动切换按钮)购买按钮
    private UIButton _ReportBtn;                        //  选择按钮
    private GameObject _BuyFishObj;                     // 购买面板
    private GameObject _DetailsObj;                     //  报表面板
    /// <summary>
    /// True while the report panel is showing. BuyFishOnClick and ReportOnClick return early when
    /// the requested panel is already up.
    /// </summary>
    bool _buyFishReport;                                //  购买面板切换参数

    GameObject threeLevel;
    InvestBuyDetailModel _investBuyDetailModel;

    private GameObject _calendarObj;
    private bool isCalendar;
    private bool isCanClick;
    /// <summary>
    /// Time at which the hunted list was last shown. BackToHallClick sends it to the server so
    /// records up to then count as read.
    /// </summary>
    private DateTime _curQueryTime;
    /// <summary>
    /// Report date range as "yyyy/MM/dd" strings: by default the last seven days up to today, later
    /// replaced by the calendar. GetTimeByStamp turns them into start-of-day and end-of-day stamps.
    /// </summary>
    private string _beginTimeLabel;
    private string _endTimeLabel;

    /// <summary>
    /// One slot per hunted row, so a row's pending unread-flag fade is stopped before a new one
    /// starts when the page reloads.
    /// </summary>
    private Coroutine[] _corutineHideReaded = new Coroutine[5];

    const int ROOMNUMS = 5;
    /// <summary>
    /// Bet values of the room buttons Room1 to Room5, with index = button number - 1. roomZhuanId
    /// maps a value back to its index.
    /// </summary>
    int[] _roomId = { 1, 2, 10, 50, 100 };

    public InvestView()
    {
    }

    /// <summary>
    /// Only fetches controllers and models and subscribes to events; no widget exists yet. Handlers
    /// that touch detail-window widgets therefore expect InvestOnClick to have built the window
    /// first.
    /// </summary>
    public override void PostInit()
    {
        _ratioRoomCtrl = GetControl<RatioRoomCtrl>();
        _playerCtrl = GetControl<PlayerCtrl>();
        _ctrl = GetControl<InvestCtrl>();
        _model = GetModel<InvestModel>();
        _fishModel = GetModel<FishModel>();
        _playerModel = GetModel<PlayerModel>();
        _noticeCtrl = GetControl<NoticeCtrl>();
        _investBuyDetailModel = GetModel<InvestBuyDetailModel>();

        _investHitDetailModel = GetModel<InvestHitDetailModel>();
        _investHitDatailCtrl = GetControl<InvestHitDetailCtrl>();

        SetSceneLevel(1);

        // Created here so that room switching and BackToHallClick can use the dictionary before
        // the detail window is ever built.
        _tmpBuyFishNums = new Dictionary<string, int[]>();
        _tmpBuyFishNums.Clear();

        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
        EventManager.RegisterEvent(Evt.CMD_SHOW_HALL_INVEST_UNHUNTED, this);
        EventManager.RegisterEvent(Evt.CMD_SHOW_HALL_INVEST_FISHRTINFO, this);
        EventManager.RegisterEvent(Evt.CMD_UPDATE_HALL_INVEST_FISHRTINFO, this);
        EventManager.RegisterEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_NUM_LIST, this);
        EventManager.RegisterEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_SUM_VALUE, this);
        EventManager.RegisterEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_NUM, this);
        EventManager.RegisterEvent(Evt.CMD_SHOW_HALL_INVEST_BUY_HISTORY, this);
        EventManager.RegisterEvent(Evt.UI_FISHMGR_BUY_FINISH, this);
        EventManager.RegisterEvent(Evt.DATA_UPDATE_HALL_PLAYER_INFO, this);

        EventManager.RegisterEvent(Evt.CMD_UPDATE_HALL_INVEST_HIT_DETAIL, this);
        EventManager.RegisterEvent(Evt.CMD_SHOW_HALL_INVEST_HUNTED, this);
        EventManager.RegisterEvent(Evt.ROOM_NUMBER, this);
        EventManager.RegisterEvent(Evt.CAPTURE_FISH_NUM, this);
        EventManager.RegisterEvent(Evt.BUY_FISH_BEYOUND_MAX, this);

        EventManager.RegisterEvent(Evt.ON_LOOK_HINT, this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);

        EventManager.RegisterEvent(Evt.HALL_SHOW_PRIVATE_ROOM_PANEL, this);
        EventManager.RegisterEvent(Evt.HALL_HIDE_PRIVVATE_ROOM_PANEL, this);
    }

    /// <summary>
    /// Builds the entry button and its badge for the loaded level.
    /// </summary>
    protected override void LevelInit()
    {
        InitData();
    }

    /// <summary>
    /// Each case reads the model the controller filled before posting the event. param carries a
    /// boxed value whose type each case casts to exactly.
    /// </summary>
    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            // Writes each model count into both the visible label and the UIInput's stored value,
            // at index i = fish type, so the text and the input stay in step.
            case Evt.CMD_UPDATE_HALL_INVEST_FISH_NUM_LIST:
                int i = 0;
                foreach (int num in _model.FishNumList)
                {
                    _manulFishUiItems[i]._lblFishCount.text = num.ToString();
                    _manulFishUiItems[i]._lblFishCount.transform.parent.GetComponent<UIInput>().value = num.ToString();
                    i++;
                }
                break;
            // Fills the five unhunted rows from the page that CurPageNum selects in UnhuntedList,
            // which is keyed by page number. The per-page data list is rebuilt from empty.
            case Evt.CMD_SHOW_HALL_INVEST_UNHUNTED:
                unhuntedItemDataList.Clear();
                _noticeCtrl.HideNotice();
                List<Unhunted> m_unhuntedList = _model.UnhuntedList[_model.CurPageNum];
                float m_UnHunted_Income_Sum = 0;
                float m_UnHunted_Cost_Sum = 0;
                // Rows past the page's record count are hidden, so a short last page (for example
                // 2 records) shows rows 0 and 1 only.
                for (int i1 = 0; i1 < NUM_OF_ITEMS; ++i1)
                {
                    if (i1 < m_unhuntedList.Count)
                    {
                        // Scratch flag for this row's detail button. It starts true and is cleared
                        // only for a full-life fish still waiting for a match.
                        isCanClick = true;

                        unhuntedItemList[i1].uitFish.mainTexture = _fishModel.FetchFishPic(m_unhuntedList[i1].fishType);//加载此 以后    
                        string m_FishName = _fishModel.FetchFish(m_unhuntedList[i1].fishType).name;
                        // Names longer than three characters are cut to their first three plus
                        // "..."; names of three or fewer are shown whole.
                        unhuntedItemList[i1].uiFishName.text = m_FishName.Length > 3 ? string.Format("{0}{1}", m_FishName.Substring(0, 3), "...") : m_FishName;                                             // 鱼的名字                                                                                       
                        unhuntedItemList[i1].uilsn.text = string.Format("{0}", (m_unhuntedList[i1].sn).ToString());                                                                                                // 鱼的sn编号

                        // The row's cost is fishValue * betX. The same product is shown as the
                        // row's value and added to this page's cost total.
                        m_UnHunted_Cost_Sum = m_UnHunted_Cost_Sum + ((float)m_unhuntedList[i1].fishValue * m_unhuntedList[i1].betX);
                        unhuntedItemList[i1].uilFishValue.text = "$" + (m_unhuntedList[i1].fishValue * m_unhuntedList[i1].betX).ToString();                                                           //key 单价

                        if (m_unhuntedList[i1].roomId == 0)  // 判断是否是出于等待匹配该进行的界面//
                        {
                            // The bet shown is betX*10 followed by 倍场; for example a betX of 5
                            // shows as 50. The on-look button is off because the fish has no room
                            // to watch yet.
                            unhuntedItemList[i1].uilRoomId.text = (m_unhuntedList[i1].betX * 10).ToString() + "倍场" + "\n" + Word.INVEST_UNHUNTED_WAIT;               //Key
                            unhuntedItemList[i1].uibOnLook.isEnabled = false;
                        }
                        else
                        {
                            // 根据betx，通过 RatioRoom 得到 小房间ID//
                            int unhuntedVirRoomId = _ratioRoomCtrl.GetVirRoomIdByBet(m_unhuntedList[i1].betX, m_unhuntedList[i1].roomId);  // (让多出去的倍率都显示在多出去倍率的最低的房间)

                            // The text this line builds is parsed back in OnLookItemOnClick (bet
                            // digits, 倍场, a line break, then the room text), so a change to its
                            // layout must be matched there.
                            unhuntedItemList[i1].uilRoomId.text = (m_unhuntedList[i1].betX * 10).ToString() + "倍场" + "\n" + string.Format(Word.INVEST_UNHUNTED_ROOM, unhuntedVirRoomId.ToString());  // 倍场+房间号
                            unhuntedItemList[i1].uibOnLook.isEnabled = true;
                        }
                        m_UnHunted_Income_Sum = m_UnHunted_Income_Sum + m_unhuntedList[i1].bulletIncome;
                        unhuntedItemList[i1].uilBullet.text = "+$" + Utils.NoRoundEx((double)m_unhuntedList[i1].bulletIncome, 2);                                                                                   // 子弹收益// 
                        // Life runs on a 0 to 10000 scale. Values in (0, 400] are drawn at a fixed
                        // 4% so a nearly dead fish stays visible; otherwise fill = life/10000, for
                        // example 2500 gives 0.25 and 0 gives an empty bar.
                        if (m_unhuntedList[i1].life > 0 && m_unhuntedList[i1].life <= 400) unhuntedItemList[i1].uisLife.fillAmount = 0.04f;                     // 生命值 
                        else unhuntedItemList[i1].uisLife.fillAmount = m_unhuntedList[i1].life / 10000f;
                        if (m_unhuntedList[i1].roomId == 0 && m_unhuntedList[i1].life / 10000f >= 1f)
                        {
                            isCanClick = false;
                        }

                        unhuntedItemList[i1].uibAction.isEnabled = isCanClick;
                        unhuntedItemList[i1].Show();
                        // Records sn, type, total value and bet for this row, at the same index as
                        // the row, for ShowFishRTInfoWidget.
                        unhuntedItemDataList.Add(new UnhuntedFishDataStruct((int)m_unhuntedList[i1].sn, m_unhuntedList[i1].fishType, m_unhuntedList[i1].fishValue * m_unhuntedList[i1].betX, m_unhuntedList[i1].betX));

                    }
                    else
                    {
                        unhuntedItemList[i1].Hide();
                    }
                }
                // Page totals come from the sums built in the loop; the all-pages totals come
                // straight from the model.
                _uiUnhuntedCurPageEarnTotal.text = "+$" + Utils.NoRoundEx((double)m_UnHunted_Income_Sum, 2);
                _uilUnhuntedEarnTotal.text = "+$" + Utils.NoRoundEx((double)_model.UnhuntedEarnTotal, 2);
                _uiUnhuntedCurPageCostTotal.text = "$" + Utils.NoRoundEx((double)m_UnHunted_Cost_Sum, 2);
                _uilUnhuntedCostTotal.text = "$" + Utils.NoRoundEx((double)_model.UnhuntedCostTotal, 2);

                // With no records (TotalPageNum 0) the counter still reads "1/1" instead of "x/0".
                if (_model.TotalPageNum == 0)
                {
                    uilCurPageNum.text = "1/1";
                }
                else
                {
                    uilCurPageNum.text = _model.CurPageNum.ToString() + "/" + _model.TotalPageNum.ToString();
                }
                break;
            // 购买面板中需要的数出现变化
            case Evt.CMD_UPDATE_HALL_INVEST_FISH_SUM_VALUE:
                // param, when given, must be a boxed float; a boxed double would make the unboxing
                // cast throw. Without param the model's FishSumValue is shown.
                if (param != null)
                {
                    uilRealCost.text = Utils.NoRoundEx((double)((float)param), 2);
                }
                else
                {
                    uilRealCost.text = Utils.NoRoundEx((double)_model.FishSumValue, 2);
                }
                break;
            //购买面板中鱼的总条数
            case Evt.CMD_UPDATE_HALL_INVEST_FISH_NUM:
                // param, when given, must be a boxed int; without it the model's FishNums is
                // shown.
                if (param != null)
                {
                    _FishNumsLab.text = ((int)param).ToString();
                }
                else
                {
                    _FishNumsLab.text = _model.FishNums.ToString();
                }
                break;
            // 购买记录界面
            case Evt.CMD_SHOW_HALL_INVEST_BUY_HISTORY:
                _noticeCtrl.HideNotice();
                // Only five history row widgets exist, so RECORD_NUM_PER_PAGE must not exceed 5 or
                // uiBuyHistory[j] goes out of range.
                BuyHistory buyHistory = _model.BuyHistory;
                float curPageBuy = 0;
                for (int j = 0; j < _model.BuyHistory.RECORD_NUM_PER_PAGE; j++)
                {
                    if (j < buyHistory.currPageCount)
                    {
                        uiBuyHistory[j].billId.transform.parent.gameObject.SetActive(true);
                        uiBuyHistory[j].billId.text = buyHistory.data[j].billId;                         // 订单号码
                        uiBuyHistory[j].betX.text = buyHistory.data[j].betX + "倍场";                         // 那个倍数场
                        uiBuyHistory[j].buyTime.text = Utils.Stamp2Time(buyHistory.data[j].buyTime).ToString("yyyy/MM/dd HH:mm");   // 购买时间
                        curPageBuy = curPageBuy + buyHistory.data[j].cost;
                        uiBuyHistory[j].cost.text = "$" + Utils.NoRoundEx((double)buyHistory.data[j].cost, 2);                     // 消费           
                        // Shows the balance before and after the purchase as "$before/$after".
                        uiBuyHistory[j].totalBeforeAndAfter.text = "$" + Utils.NoRoundEx((double)buyHistory.data[j].totalBefore, 2) + "/$" + Utils.NoRoundEx((double)buyHistory.data[j].totalAfter, 2);

                        uiBuyHistory[j].Show();
                    }
                    else
                    {
                        uiBuyHistory[j].Hide();
                    }
                }
                _uiHistoryCurPageTotal.text = "$" + Utils.NoRoundEx((double)curPageBuy, 2);
                _uiHistoryPayTotal.text = "$" + Utils.NoRoundEx((double)buyHistory.totalPay, 2);
                this.uilCurPageNum.text = _model.BuyHistory.currPageNum.ToString() + "/" + _model.BuyHistory.pageAmount.ToString();
                break;

            //Unhunted 小窗
            case Evt.CMD_SHOW_HALL_INVEST_FISHRTINFO:
                // param is the boxed row index of the unhunted row whose detail is wanted.
                ShowFishRTInfoWidget((int)param);
                break;
            case Evt.CMD_UPDATE_HALL_INVEST_FISHRTINFO:
                UpdateFishRTInfo();
                break;
            case Evt.CMD_UPDATE_HALL_INVEST_HIT_DETAIL:
                // Hit details that arrive while the popup is closed are ignored; the next
                // ShowFishRTInfoWidget queries them again.
                if (goFishRTInfo.activeSelf)
                {
                    UpdateFishRTInfo2();
                }
                break;

            case Evt.UI_FISHMGR_BUY_FINISH:
                // param is a boxed bool. It turns the confirm button back on after a purchase
                // disabled it, and TabBuyHistoryClick then loads page 1 so the new order shows.
                uibConfirm.isEnabled = (bool)param;
                TabBuyHistoryClick();
                break;

            case Evt.DATA_UPDATE_HALL_PLAYER_INFO:
                // uisDisplay exists only once AutoMatchOnClick has opened the slider, so a balance
                // change recomputes the slider amount only after that.
                if (uisDisplay != null)
                {
                    SliderOnClick();
                }
                break;
            case Evt.CMD_SHOW_HALL_INVEST_HUNTED:
                _noticeCtrl.HideNotice();
                // Taken each time a hunted page is shown, so closing the window marks everything
                // shown up to now as read.
                _curQueryTime = System.DateTime.Now;
                HuntedList huntedList = _model.HuntedList;
                float curPageEarn = 0f;
                float curPageCost = 0;
                int virRoomId = 0;
                // Only five hunted row widgets exist, so RECORD_NUM_PER_PAGE must not exceed 5.
                for (int k = 0; k < _model.HuntedList.RECORD_NUM_PER_PAGE; k++)
                {
                    if (k < huntedList.currPageCount)
                    {
                        float curFishCost = 0;
                        uiHuntedList[k].billId.transform.parent.gameObject.SetActive(true);
                        uiHuntedList[k].billId.text = string.Format("{0}", (huntedList.data[k].billId).ToString());     //Key--账单单号
                        uiHuntedList[k].uitFish.mainTexture = _fishModel.FetchFishPic(huntedList.data[k].fishType);

                        string m_FishName = _fishModel.FetchFish(huntedList.data[k].fishType).name;
                        // Unread rows get a fully opaque flag that fades later; read rows hide the
                        // flag outright.
                        if (!huntedList.data[k].bReaded)
                        {
                            uiHuntedList[k].UnReadFlg.gameObject.SetActive(true);
                            uiHuntedList[k].UnReadFlg.alpha = 1;
                            // Stops the fade already pending for this row index, so a quick page
                            // change cannot fade the flag of a newer record early.
                            if (_corutineHideReaded[k] != null)
                            {
                                Utils.GetMain().StopCoroutine(_corutineHideReaded[k]);
                            }
                            // The flag is on for rows the player has not read yet. The coroutine
                            // waits the 3 seconds passed, and the tween then waits 1 second and
                            // fades over 1.5 seconds.
                            _corutineHideReaded[k] = Utils.GetMain().StartCoroutine(HideGameobject(uiHuntedList[k].UnReadFlg.gameObject, 3));
                        }
                        else
                        {
                            uiHuntedList[k].UnReadFlg.gameObject.SetActive(false);
                        }

                        uiHuntedList[k].fishName.text = m_FishName.Length > 3 ? string.Format("{0}{1}", m_FishName.Substring(0, 3), "...") : m_FishName;  // 鱼的名称

                        // The row's value is the fish type's catalogue cost times the record's
                        // betX, not a value stored in the record.
                        curFishCost = _fishModel.FetchFish(huntedList.data[k].fishType).cost * huntedList.data[k].betX;
                        curPageCost = curPageCost + curFishCost;
                        uiHuntedList[k].fishValue.text = "$" + Utils.NoRoundEx((double)curFishCost, 2);                                                // 单条鱼价值

                        // Bet shown as betX*10 truncated to an int, for example 0.5 becomes 5.
                        int m_betX = (int)(huntedList.data[k].betX * 10);

                        virRoomId = _ratioRoomCtrl.GetVirRoomIdByBet(huntedList.data[k].betX, huntedList.data[k].roomId);
                        uiHuntedList[k].roomId.text = string.Format("{0}倍场{1}", m_betX.ToString(), virRoomId.ToString());          // 被打的倍场 加上房间号

                        // 由时间戳转换text同时//  还有进入捕获的时间//

                        uiHuntedList[k].time.text = (Utils.Stamp2Time((int)huntedList.data[k].time)).ToString("yyyy/MM/dd HH:mm");      //时间// 
                        curPageEarn = curPageEarn + huntedList.data[k].userCashDelta;
                        // Zero and positive deltas get "+$"; negative deltas show only the
                        // formatted number, which carries its own minus sign.
                        uiHuntedList[k].cost.text = huntedList.data[k].userCashDelta >= 0 ?
                                                    "+$" + Utils.NoRoundEx((double)huntedList.data[k].userCashDelta, 2) :   // 需要负数不需要加正号            // 收益  
                                                  Utils.NoRoundEx((double)huntedList.data[k].userCashDelta, 2);
                        uiHuntedList[k].totalBeforeAndAfter.text = "$"
                                                    + Utils.NoRoundEx((double)huntedList.data[k].totalBefore, 2) +
                                                    "/\n$" + Utils.NoRoundEx((double)huntedList.data[k].totalAfter, 2);

                        uiHuntedList[k].Show();
                    }
                    else
                    {
                        uiHuntedList[k].Hide();
                    }
                }
                // Page and overall profit use the same sign rule as the rows.
                _uiHuntedCurPageEarnTotal.text = curPageEarn >= 0 ?
                                                            "+$" + Utils.NoRoundEx((double)curPageEarn, 2) :
                                                            Utils.NoRoundEx((double)curPageEarn, 2);
                _uilHuntedEarnTotal.text = huntedList.TotalProfit >= 0 ?
                                                    "+$" + Utils.NoRoundEx((double)huntedList.TotalProfit, 2) :
                                                    Utils.NoRoundEx((double)huntedList.TotalProfit, 2);
                _uiHuntedCurPageCostTotal.text = "$" + Utils.NoRoundEx((double)curPageCost, 2);
                _uilHuntedCostTotal.text = "$" + Utils.NoRoundEx((double)huntedList.FishCostTotal, 2);
                this.uilCurPageNum.text = _model.HuntedList.currPageNum.ToString() + "/" + _model.HuntedList.pageAmount.ToString();

                break;
            case Evt.ROOM_NUMBER:
                // param must be a boxed float. Multiplying by 10 and truncating turns it into the
                // room value used as BetX, for example 10.0 becomes 100.
                int recommendedRoomType = (int)((float)param * 10);
                _roomRecommendedId = recommendedRoomType;
                break;

            case Evt.CAPTURE_FISH_NUM:
                // State 1 shows a red badge with CatchFishNum, and a red badge makes InvestOnClick
                // open the hunted report. Any other state shows a blue badge with TotalItems or
                // hides it at zero. Counts over 999 show as "999+".
                int state = (int)param;
                if (state == 1)
                {
                    if (_model.CatchFishNum > 0)
                    {
                        if (_model.CatchFishNum > 999)
                        {
                            this._PutFishNums.text = "999+";
                        }
                        else
                        {
                            this._PutFishNums.text = _model.CatchFishNum.ToString();
                        }
                        this._PutFishNums.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_fish_num_r";
                        _PutFishNums.gameObject.SetActive(true);
                    }
                    else
                    {
                        // With state 1 but no captured fish, no badge is set here; the first
                        // unhunted page is requested instead.
                        _ctrl.GetUnhunted(1, 5);
                    }
                }
                else
                {
                    if (_model.TotalItems > 0)
                    {
                        if (_model.TotalItems > 999)
                        {
                            this._PutFishNums.text = "999+";
                        }
                        else
                        {
                            this._PutFishNums.text = _model.TotalItems.ToString();
                        }
                        this._PutFishNums.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_fish_num_b";
                        _PutFishNums.gameObject.SetActive(true);
                    }
                    else
                    {
                        _PutFishNums.gameObject.SetActive(false);
                    }
                }
                // Resizes the badge background to the new text length.
                AdjustPutFishNumsWidth(_PutFishNums.text);
                break;
            case Evt.BUY_FISH_BEYOUND_MAX:
                String contrain2 = param.ToString();

                // A fresh notice is created for each event and parented under threeLevel, so this
                // event needs the detail window to be built. The notice stays inactive while it is
                // filled.
                GameObject tabNotice2 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Hall/Notice_Beyond_Max"));

                UIEventListener.Get(tabNotice2.transform.FindChild("UIButton_Yes").gameObject).onClick = BtnFishBeyoundMaxOnClick;          // 确定按钮
                tabNotice2.transform.parent = threeLevel.transform;
                tabNotice2.transform.localPosition = Vector3.zero;
                tabNotice2.transform.localScale = Vector3.one;
                tabNotice2.transform.localRotation = Quaternion.identity;
                tabNotice2.SetActive(false);

                // The first listed fish fills template Item0. Each further fish is a clone placed
                // in two columns: even index at x, odd at x+284, and each pair 90 lower. For
                // example i=1 goes to (x+284, y), i=2 to (x, y-90) and i=3 to (x+284, y-90).
                GameObject item = tabNotice2.transform.FindChild("Items/UIGrid/Item0").gameObject;
                float x_1 = item.transform.localPosition.x;
                float y_1 = item.transform.localPosition.y;
                if (_model.FishBeyondMax.Count >= 1)
                {
                    item.transform.Find("UISprite-Fish").GetComponent<UITexture>().mainTexture = _fishModel.FetchFishPic(_model.FishBeyondMax[0].FishType);
                    item.transform.Find("FishName").GetComponent<UILabel>().text = _fishModel.FetchFish(_model.FishBeyondMax[0].FishType).name;

                    if (_model.FishBeyondMax.Count > 1)
                    {
                        for (int i_3 = 1; i_3 < _model.FishBeyondMax.Count; i_3++)
                        {
                            GameObject item1 = UnityEngine.Object.Instantiate(item) as GameObject;
                            item1.transform.parent = item.transform.parent;
                            item1.transform.localPosition = new Vector3(((i_3 % 2) == 0) ? x_1 : x_1 + 284, y_1 - (i_3 / 2) * 90, 0);
                            item1.transform.localScale = Vector3.one;
                            item1.transform.localRotation = Quaternion.identity;
                            item1.name = "Item" + ((int)(i_3)).ToString();
                            item1.transform.Find("UISprite-Fish").GetComponent<UITexture>().mainTexture = _fishModel.FetchFishPic(_model.FishBeyondMax[i_3].FishType);
                            item1.transform.Find("FishName").GetComponent<UILabel>().text = _fishModel.FetchFish(_model.FishBeyondMax[i_3].FishType).name;
                        }
                    }
                }
                // The notice's text is the event param converted to a string.
                tabNotice2.transform.FindChild("UILabel_Text").GetComponent<UILabel>().text = contrain2;

                tabNotice2.SetActive(true);
                break;

            case Evt.ON_LOOK_HINT:
                OnLookHint();
                break;
            case Evt.WINDOW_CLOSE:
                BackToHallClick();
                break;
            case Evt.HALL_SHOW_PRIVATE_ROOM_PANEL:
                // The entry button is hidden while the private-room panel is up. The null check
                // covers events that arrive before InitData has found the button.
                if (_enter != null)
                {
                    _enter.gameObject.SetActive(false);
                }
                break;
            case Evt.HALL_HIDE_PRIVVATE_ROOM_PANEL:
                if (_enter != null)
                {
                    _enter.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// 动态设置置灰子弹数量按钮的宽度
    /// </summary>
    public void AdjustPutFishNumsWidth(string text)
    {
        // Width follows the text length: 2 characters or fewer get 26, exactly 3 (for example
        // "999") get 40, and longer text (for example "999+") gets 50. Update refreshes the sprite
        // at once.
        UISprite sprPutBulletNums = _PutFishNums.transform.FindChild("bg").GetComponent<UISprite>();
        if (text.Length <= 2)
        {
            sprPutBulletNums.width = 26;
        }
        else if (text.Length <= 3)
        {
            sprPutBulletNums.width = 40;
        }
        else
        {
            sprPutBulletNums.width = 50;
        }
        sprPutBulletNums.Update();
    }

    /// <summary>
    /// Waits timeoff seconds and then, if the object is still present and active, plays its
    /// TweenAlpha from 1 to 0. With timeoff 3 the flag is gone about 5.5 s after the call. The
    /// object must carry a TweenAlpha.
    /// </summary>
    private IEnumerator HideGameobject(GameObject obj, float timeoff = 0)
    {
        yield return new WaitForSeconds(timeoff);
        if (obj != null && obj.activeSelf)
        {
            TweenAlpha tween = obj.GetComponent<TweenAlpha>();
            tween.delay = 1;
            tween.duration = 1.5f;
            tween.from = 1;
            tween.to = 0;
            tween.ResetToBeginning();
            tween.enabled = true;
        }
    }

    /// <summary>
    /// Builds the entry prefab under the hall's level-0 view, sets the default date range, wires
    /// the enter button and badge once, and makes sure the shared calendar exists. The entry stays
    /// hidden unless the buy-fish switch is on.
    /// </summary>
    public void InitData()
    {
        _invest = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Hall/1-Right-Invest"));
        _invest.transform.parent = HallView.ViewLevel0.transform;
        _invest.transform.localPosition = Vector3.zero;
        _invest.transform.localRotation = Quaternion.identity;
        _invest.transform.localScale = Vector3.one;
        _invest.SetActive(false);

        // The range strings are parsed later with DateTime.Parse, so they must stay in a format
        // that parses.
        _beginTimeLabel = DateTime.Now.AddDays(-7).ToString("yyyy/MM/dd");
        _endTimeLabel = DateTime.Now.ToString("yyyy/MM/dd");

        if (_enter == null)
        {
            _enter = (_invest.transform.FindChild("Button - Enter")).GetComponent<UIButton>();
            EventDelegate.Add(_enter.onClick, InvestOnClick);
        }

        // Only on first setup: the badge starts hidden at its narrowest width, and one hunted-list
        // request over the default range is sent.
        if (_PutFishNums == null)
        {
            _PutFishNums = (_invest.transform.FindChild("Button - Enter/Fish_nums")).GetComponent<UILabel>();

            _PutFishNums.gameObject.SetActive(false);
            AdjustPutFishNumsWidth(_PutFishNums.text);

            // 当进入房间的时候自动向电脑发出查找房间中子弹的请求 //
            _ctrl.GetHuntedList(GetTimeByStamp(_beginTimeLabel, false), GetTimeByStamp(_endTimeLabel, true), 0, 5);
        }

        // The calendar is looked up by a global path so that one instance is shared and reused. It
        // is created under Panel-Float only when none exists.
        _calendarObj = GameObject.Find("/UI Root/Panel-Float/Report-NormalCalendar(Clone)");
        if (_calendarObj == null)
        {
            _calendarObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Shared/Report-NormalCalendar"));
            _calendarObj.transform.parent = GameObject.Find("/UI Root/Panel-Float/").transform;
            _calendarObj.transform.localPosition = Vector3.zero;
            _calendarObj.transform.localRotation = Quaternion.identity;
            _calendarObj.transform.localScale = Vector3.one;
            _calendarObj.SetActive(false);
            isCalendar = false;
        }

        // Config.buyFish_onOff equal to 1 shows the entry button; any other value hides it.
        if (Config.buyFish_onOff == 1)
        {
            _invest.SetActive(true);
        }
        else
        {
            _invest.SetActive(false);
        }
        // The controller's timer stays off while the window is closed. InvestOnClick starts it and
        // BackToHallClick stops it.
        _ctrl.StopTimer();

    }

    // 购买鱼 鼠标悬停在按键上//
    public void HoverOnMap()
    {
        // Hover swaps the sprite of the button's Label child; HoverOutMap restores it.
        _enter.transform.FindChild("Label").GetComponent<UISprite>().spriteName = "btn_buy_fish_word_hover";
    }

    // 购买鱼 鼠标移出按键//
    public void HoverOutMap()
    {
        _enter.transform.FindChild("Label").GetComponent<UISprite>().spriteName = "btn_buy_fish_word";
    }

    /// <summary>
    /// Builds the window if needed, starts the timer and picks the first view from the badge
    /// colour. A red badge opens the report on the hunted tab; anything else opens the buy panel
    /// and the unhunted tab. The buttons are then refreshed against the current basket total.
    /// </summary>
    public void InvestOnClick()
    {
        InitData2();
        _ctrl.StartTimer();

        // Compares with the sprite names set in the CAPTURE_FISH_NUM handler and in
        // BackToHallClick, so any change to those names must be made in all three places.
        string nuber = _PutFishNums.transform.FindChild("bg").GetComponent<UISprite>().spriteName;
        if (nuber == "bg_fish_num_r")
        {
            ReportOnClick(_ReportBtn.gameObject);
            TabHuntedClick();
        }
        else
        {
            BuyFishOnClick(_BuyFishBtn.gameObject);
            TabUnHuntedClick();
        }
        BtnIfClick(_model.FishSumValue);
        _investDetail.SetActive(true);
        EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
    }

    /// <summary>
    /// Builds the window only when _investDetail is null, that is on first open or after
    /// BackToHallClick destroyed it; Unity's == treats destroyed objects as null. The null checks
    /// on cached widgets pass again after a rebuild for the same reason, because those widgets were
    /// children of the destroyed window.
    /// </summary>
    public void InitData2()
    {
        if (_investDetail == null)
        {
            _investDetail = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Hall/2-InvestDetail"));
            _investDetail.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
            _investDetail.transform.localPosition = Vector3.zero;
            _investDetail.transform.localRotation = Quaternion.identity;
            _investDetail.transform.localScale = Vector3.one;

            if (threeLevel == null)
            {
                // Parent for all popups (detail, reset, confirm and notices), so destroying the
                // window removes any popup still open.
                threeLevel = _investDetail.transform.FindChild("Three_Level_Window").gameObject;
            }

            if (uibAutoMatch == null)
            {
                uibAutoMatch = _investDetail.transform.FindChild("BuyFish/Manual/Button - AutoMatch").GetComponent<UIButton>();       // 自动按键
                uibAutoMatch.gameObject.AddComponent<CoolDown>();
                UIEventListener.Get(uibAutoMatch.gameObject).onClick = AutoMatchOnClick;
            }

            if (uilRealCost == null)
            {
                uilRealCost = _investDetail.transform.FindChild("BuyFish/Manual/UILabel - TotalFishValue").GetComponent<UILabel>();
            }

            if (uibReset == null)
            {
                uibReset = _investDetail.transform.FindChild("BuyFish/Manual/Button - Reset").GetComponent<UIButton>();
                UIEventListener.Get(uibReset.gameObject).onClick = ResetOnClick;
            }

            if (uibConfirm == null)
            {
                GameObject btnConfirm = _investDetail.transform.FindChild("BuyFish/Manual/Button - Confirm").gameObject;
                uibConfirm = btnConfirm.GetComponent<UIButton>();
                // Confirm first runs the checks in PopUpBuyConfirm before any purchase.
                UIEventListener.Get(btnConfirm).onClick = PopUpBuyConfirm;
            }

            // 这个地方得到鱼的图片//                  
            _manulFishUiItems = new List<UiManualFishItem>();
            _manulFishUiItems.Clear();
            // Runs from 19 down to 0, so list index k holds grid child Item(19-k). The rest of the
            // code treats index k as fish type k.
            for (int i = 19; i >= 0; i--)
            {
                UI2DSprite sprFish = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/UISprite-Fish").GetComponent<UI2DSprite>();
                UISprite sprBG = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/UIButton-BG").GetComponent<UISprite>();
                // 加所有物件
                UISprite sprUp = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/Button - +").GetComponent<UISprite>();
                UISprite sprUp2 = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/Button - +/sprite").GetComponent<UISprite>();
                UISprite sprDown = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/Button - -").GetComponent<UISprite>();
                UISprite sprDown2 = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/Button - -/sprite").GetComponent<UISprite>();

                UILabel lblFishName = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/FishName").GetComponent<UILabel>();

                //! 购买界面输入框上加物件
                UISprite sprInputBg = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/Input Field").GetComponent<UISprite>();
                UILabel lblInput = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/Input Field/Label").GetComponent<UILabel>();
                UIInput uiinput = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/Input Field").GetComponent<UIInput>();
                // Numeric keypad on mobile. onChange goes to UIInputOnClick and onSubmit to
                // UIInputOnSubmit; both find the row through UIInput.current.
                uiinput.keyboardType = UIInput.KeyboardType.NumberPad;
                EventDelegate.Add(uiinput.onChange, UIInputOnClick);
                EventDelegate.Add(uiinput.onSubmit, UIInputOnSubmit);

                // Both buttons go to IncButtonOnClick, which tells them apart by the GameObject
                // name "Button - +". These fields keep only the buttons of the last row built.
                _dec = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/Button - -").GetComponent<UIEventTrigger>();
                UIEventListener.Get(_dec.gameObject).onPress = IncButtonOnClick;
                _inc = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/Button - +").GetComponent<UIEventTrigger>();
                UIEventListener.Get(_inc.gameObject).onPress = IncButtonOnClick;

                //!购买界面中显示一条条鱼挂价
                UILabel fishMoney = _investDetail.transform.FindChild("BuyFish/Manual/Items/UIGrid/Item" + i + "/FishMoney").GetComponent<UILabel>();
                _manulFishUiItems.Add(new UiManualFishItem(sprFish, sprBG, sprUp, sprUp2, sprDown, sprDown2, lblFishName, fishMoney, sprInputBg, lblInput));
            }

            // 引导界面退出
            if (btnBack2Hall == null)
            {
                btnBack2Hall = _investDetail.transform.FindChild("Button - X").GetComponent<UIButton>();
                EventDelegate.Add(btnBack2Hall.onClick, BackToHallClick);
            }
            // 购买记录
            if (btnTabBuyHistory == null)
            {
                btnTabBuyHistory = _investDetail.transform.FindChild("Details/LeftButtons/Button-History").GetComponent<UIButton>();
                EventDelegate.Add(btnTabBuyHistory.onClick, TabBuyHistoryClick);
            }
            //物品item下--整体值的显示物件 一页共5条
            Items_History = _investDetail.transform.FindChild("Details/Contents/Items-History").gameObject;
            // 显示种类
            ublTabBuyHistory = _investDetail.transform.FindChild("Details/LeftButtons/Button-History/name").GetComponent<UILabel>();
            //返回一个List 内有所有显示 uiBuyHistory
            uiBuyHistory = new List<UiBuyHistory>();
            uiBuyHistory.Clear();
            // Five fixed history rows, Item0 to Item4. Each action button goes to BillIDAction,
            // which reads its row index from the parent's name.
            for (int i = 0; i < 5; i++)
            {
                // 在INvest 生成5条固定的  物件实例//
                UILabel billId = _investDetail.transform.FindChild("Details/Contents/Items-History/Item" + i + "/UILabel_BuyingSN").GetComponent<UILabel>();
                UILabel betX = _investDetail.transform.FindChild("Details/Contents/Items-History/Item" + i + "/UILabel_BetRoom").GetComponent<UILabel>();
                UILabel buyTime = _investDetail.transform.FindChild("Details/Contents/Items-History/Item" + i + "/UILabel_BuyingTime").GetComponent<UILabel>();
                UILabel cost = _investDetail.transform.FindChild("Details/Contents/Items-History/Item" + i + "/UILabel_BuyingCost").GetComponent<UILabel>();
                UILabel totalBeforeAndAfter = _investDetail.transform.FindChild("Details/Contents/Items-History/Item" + i + "/UILabel_PreAndPostBalance").GetComponent<UILabel>();
                UIButton action = _investDetail.transform.FindChild("Details/Contents/Items-History/Item" + i + "/UIButton-Action").GetComponent<UIButton>();

                EventDelegate.Add(action.onClick, BillIDAction);
                UiBuyHistory temp = new UiBuyHistory(billId, betX, buyTime, cost, totalBeforeAndAfter, action);
                temp.Hide();
                uiBuyHistory.Add(temp);

            }
            // The history and hunted tabs share one calendar; GetTime decides which tab to reload
            // from curTabName.
            GameObject btnQuery = _investDetail.transform.FindChild("Details/Contents/Items-History/ItemTitle/BtnQuery").gameObject;             // 日期选择按钮
            UIEventListener.Get(btnQuery).onClick = BtnQueryClick;

            this._uiHistoryCurPageTotal = _investDetail.transform.FindChild("Details/Contents/Items-History/ItemStatisticdata/CurPageTotal/UILabel-CurPagePay").GetComponent<UILabel>();
            this._uiHistoryPayTotal = _investDetail.transform.FindChild("Details/Contents/Items-History/ItemStatisticdata/AllPageTotal/UILabel-AllPay").GetComponent<UILabel>();
            if (btnTabHunted == null)
            {
                btnTabHunted = _investDetail.transform.FindChild("Details/LeftButtons/Button-Hunted").GetComponent<UIButton>();
                EventDelegate.Add(btnTabHunted.onClick, TabHuntedClick);
            }

            // 上面点击已捕获
            Items_Hunted = _investDetail.transform.FindChild("Details/Contents/Items-Hunted").gameObject;
            // 显示
            ublTabHunted = _investDetail.transform.FindChild("Details/LeftButtons/Button-Hunted/name").GetComponent<UILabel>();
            uiHuntedList = new List<UiHuntedList>();
            _curQueryTime = System.DateTime.Now;
            uiHuntedList.Clear();

            for (int i = 0; i < 5; i++)
            {
                //显示已捕获鱼的图片
                UITexture fish = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/Item" + i + "/UIT-Fish").GetComponent<UITexture>();
                UILabel fishName = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/Item" + i + "/UILabel-FishName").GetComponent<UILabel>();
                UILabel billId = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/Item" + i + "/UILabel-SN").GetComponent<UILabel>();
                UILabel fishValue = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/Item" + i + "/UILabel-FishValue").GetComponent<UILabel>();
                UILabel roomId = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/Item" + i + "/UILabel-RoomId").GetComponent<UILabel>();
                UILabel time = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/Item" + i + "/UILabel-BalanceTime").GetComponent<UILabel>();

                UILabel cost = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/Item" + i + "/UILabel-Income").GetComponent<UILabel>();
                UILabel totalBeforeAndAfter = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/Item" + i + "/UILabel-PreAndPostBalance").GetComponent<UILabel>();
                UIButton action = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/Item" + i + "/UIButton_Action").GetComponent<UIButton>();
                UISprite UnReadFlg = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/Item" + i + "/UISpr-UnReadFlg").GetComponent<UISprite>(); ;

                // Flags start transparent; the hunted handler makes them opaque for unread
                // records.
                UnReadFlg.alpha = 0;
                EventDelegate.Add(action.onClick, SNItemOnClick);
                /////---首次进入界面的时候就加入的意思----///// 记录中的已缉捕中... of Hall UI//
                UiHuntedList temp = new UiHuntedList(fishName, UnReadFlg, billId, fish, fishValue, roomId, time, cost, totalBeforeAndAfter, action);
                temp.Hide();
                uiHuntedList.Add(temp);
                // A rebuilt window starts with no pending fades.
                _corutineHideReaded[i] = null;
            }

            GameObject btnQuery1 = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/ItemTitle/BtnQuery").gameObject;           // 日期选择按钮
            UIEventListener.Get(btnQuery1).onClick = BtnQueryClick;

            this._uiHuntedCurPageEarnTotal = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/ItemStatisticdata/CurPageTotal/UILabel-CurPageIncome").GetComponent<UILabel>();
            this._uilHuntedEarnTotal = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/ItemStatisticdata/AllPageTotal/UILabel-AllIncome").GetComponent<UILabel>();
            this._uilHuntedCostTotal = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/ItemStatisticdata/AllPageTotal/UILabel-AllFishCost").GetComponent<UILabel>();
            this._uiHuntedCurPageCostTotal = _investDetail.transform.FindChild("Details/Contents/Items-Hunted/ItemStatisticdata/CurPageTotal/UILabel-CurPageFishCost").GetComponent<UILabel>();


            //未捕获
            if (btnTabUnHunted == null)
            {
                btnTabUnHunted = _investDetail.transform.FindChild("Details/LeftButtons/Button-Unhunted").GetComponent<UIButton>();
                EventDelegate.Add(btnTabUnHunted.onClick, TabUnHuntedClick);
            }
            //显示
            ublTabUnHunted = _investDetail.transform.FindChild("Details/LeftButtons/Button-Unhunted/name").GetComponent<UILabel>();

            //右下角查看页数那里
            if (uilCurPageNum == null)
            {
                uilCurPageNum = _investDetail.transform.FindChild("Details/PageCtrl/Num").GetComponent<UILabel>();
            }

            // 开始实例化 记录未猎获
            unhuntedItemList = new List<UnhuntedViewStruct>();
            unhuntedItemDataList = new List<UnhuntedFishDataStruct>();
            unhuntedItemList.Clear();
            Items_Unhunted = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted").gameObject;
            // Five fixed unhunted rows. On-look stays off until the handler finds the fish in a
            // room; detail buttons go to ActionItemOnClick.
            for (int i = 0; i < 5; ++i)
            {
                // 首次进入UI展示出鱼

                UITexture fish = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/Item" + i + "/UIT-Fish").GetComponent<UITexture>();
                UILabel uiFishName = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/Item" + i + "/UILabel-FishName").GetComponent<UILabel>();   // 鱼的名字// 鱼的分类
                UILabel uilsn = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/Item" + i + "/UILabel-SN").GetComponent<UILabel>();  // 鱼的SN                     
                UILabel uilFishValue = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/Item" + i + "/UILabel-FishValue").GetComponent<UILabel>(); // 鱼的价值
                UILabel uilRoomId = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/Item" + i + "/UILabel-FishState").GetComponent<UILabel>();   // 目前还没匹配到
                UILabel uilBullet = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/Item" + i + "/UILabel-Income").GetComponent<UILabel>();   // 子弹收益
                UIButton uibLife = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/Item" + i + "/UIButton-Life").GetComponent<UIButton>();   // 血量Button
                UISprite uisLife = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/Item" + i + "/UIButton-Life/Foreground").GetComponent<UISprite>(); // 血量
                UIButton action = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/Item" + i + "/UIButton-Action").GetComponent<UIButton>();           // 详情 
                UIButton uibOnLook = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/Item" + i + "/UIButton-Onlooking").GetComponent<UIButton>();   // 围观按键//
                uibOnLook.isEnabled = false;
                EventDelegate.Add(uibOnLook.onClick, OnLookItemOnClick);
                EventDelegate.Add(action.onClick, ActionItemOnClick);                                           // 详情按键  
                UnhuntedViewStruct t = new UnhuntedViewStruct(uiFishName, fish, uilsn, uilFishValue, uilRoomId, uilBullet, uibLife, uisLife, action, uibOnLook);
                t.Hide();
                unhuntedItemList.Add(t);
            }
            _uiUnhuntedCurPageEarnTotal = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/ItemStatisticdata/CurPageTotal/UILabel-CurPageIncome").GetComponent<UILabel>();
            _uilUnhuntedEarnTotal = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/ItemStatisticdata/AllPageTotal/UILabel-AllIncome").GetComponent<UILabel>();
            _uilUnhuntedCostTotal = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/ItemStatisticdata/AllPageTotal/UILabel-AllFishCost").GetComponent<UILabel>();
            _uiUnhuntedCurPageCostTotal = _investDetail.transform.FindChild("Details/Contents/Items-Unhunted/ItemStatisticdata/CurPageTotal/UILabel-CurPageFishCost").GetComponent<UILabel>();

            // 上一页的处理//
            if (uibPre == null)
            {
                uibPre = _investDetail.transform.FindChild("Details/PageCtrl/Prev").GetComponent<UIButton>();
                uibPre.gameObject.AddComponent<CoolDown>();
                UIEventListener.Get(uibPre.gameObject).onClick = PreOnClick;
            }
            // 下一页的处理//
            if (uibBac == null)
            {
                uibBac = _investDetail.transform.FindChild("Details/PageCtrl/Next").GetComponent<UIButton>();
                uibBac.gameObject.AddComponent<CoolDown>();
                UIEventListener.Get(uibBac.gameObject).onClick = BacOnClick;
            }

            if (_listUnhuntedFishDetail == null)
            {
                _listUnhuntedFishDetail = new List<UnhuntedFishDetail>();

            }

            // The detail popup is built once per window; its five hit rows are rebuilt into
            // _listUnhuntedFishDetail, which is cleared first so rows of a destroyed window are
            // dropped.
            if (goFishRTInfo == null)
            {
                goFishRTInfo = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Hall/2-Win-UnhuntedDetail"));
                goFishRTInfo.transform.parent = threeLevel.transform;
                goFishRTInfo.transform.localPosition = Vector3.zero;
                goFishRTInfo.transform.localRotation = Quaternion.identity;
                goFishRTInfo.transform.localScale = Vector3.one;
                goFishRTInfo.gameObject.SetActive(false);

                uiRTFishName = goFishRTInfo.transform.FindChild("TopContent/UILabel-FishName").GetComponent<UILabel>();
                uiRTFishID = goFishRTInfo.transform.FindChild("TopContent/UILabel-FishIDValue").GetComponent<UILabel>();
                uiRTFishCost = goFishRTInfo.transform.FindChild("TopContent/UILabel-FishValue").GetComponent<UILabel>();
                uiRTRoomInfo = goFishRTInfo.transform.FindChild("TopContent/UILabel-RoomID").GetComponent<UILabel>();
                uiRTEarn = goFishRTInfo.transform.FindChild("TopContent/labIncomeValue").GetComponent<UILabel>();
                uiRTFishAnim = goFishRTInfo.transform.FindChild("TopContent/FishAnim").gameObject;
                goFishRTInfoClose = goFishRTInfo.transform.FindChild("Button - Exit").GetComponent<UIButton>();
                uilRTPageNum = goFishRTInfo.transform.FindChild("PageCtrl/Num").GetComponent<UILabel>();

                // Closing the popup also ends the live subscription in HideFishRTInfo.
                EventDelegate.Add(goFishRTInfoClose.onClick, () =>
                {
                    HideFishRTInfo();
                });

                if (uibUnHuntedDetailPre == null)
                {
                    uibUnHuntedDetailPre = goFishRTInfo.transform.FindChild("PageCtrl/Prev").GetComponent<UIButton>();
                    EventDelegate.Add(uibUnHuntedDetailPre.onClick, UnHuntedDetailPreOnClick);
                }

                if (uibUnHuntedDetailBac == null)
                {
                    uibUnHuntedDetailBac = goFishRTInfo.transform.FindChild("PageCtrl/Next").GetComponent<UIButton>();
                    EventDelegate.Add(uibUnHuntedDetailBac.onClick, UnHuntedDetailBacOnClick);
                }

                _listUnhuntedFishDetail.Clear();
                for (int i = 0; i < NUM_OF_UNHUNTER_DATAIL_ITEMS; i++)
                {
                    // 号数
                    UILabel uilTime = goFishRTInfo.transform.FindChild("Items-Detail/Rows/Item" + i + "/UILabel-Time").GetComponent<UILabel>();
                    // 射手?
                    UILabel uilShooter = goFishRTInfo.transform.FindChild("Items-Detail/Rows/Item" + i + "/UILabel-Shooter").GetComponent<UILabel>();
                    // 房间
                    UILabel uibRoomId = goFishRTInfo.transform.FindChild("Items-Detail/Rows/Item" + i + "/UILabel-Room").GetComponent<UILabel>();
                    // Income
                    UILabel uibInCome = goFishRTInfo.transform.FindChild("Items-Detail/Rows/Item" + i + "/UILabel-InCome").GetComponent<UILabel>();
                    // 生命值
                    UISprite uisLife = goFishRTInfo.transform.FindChild("Items-Detail/Rows/Item" + i + "/UISprite-Life/Foreground").GetComponent<UISprite>();
                    UnhuntedFishDetail item = new UnhuntedFishDetail(uilTime, uilShooter, uibRoomId, uibInCome, uisLife);
                    item.Hide();
                    _listUnhuntedFishDetail.Add(item);
                }
            }
            _BuyFishObj = _investDetail.transform.FindChild("BuyFish").gameObject;
            _DetailsObj = _investDetail.transform.FindChild("Details").gameObject;

            // 控制黄色底是否出现
            _autoYellowBox = _investDetail.transform.FindChild("BuyFish/Auto/Auto_yellowBox").gameObject;
            _manualYellowBox = _investDetail.transform.FindChild("BuyFish/Manual/Manual_yellowBox").gameObject;

            _manualYellowBox.SetActive(false);

            // A new window starts on the buy panel, so the flag is false and ReportOnClick can
            // switch.
            _buyFishReport = false;
            if (_BuyFishBtn == null)
            {
                _BuyFishBtn = _investDetail.transform.FindChild("BtnTitleBuyFish").GetComponent<UIButton>();
                UIEventListener.Get(_BuyFishBtn.gameObject).onClick = BuyFishOnClick;
            }

            if (_ReportBtn == null)
            {
                _ReportBtn = _investDetail.transform.FindChild("BtnTitleReport").GetComponent<UIButton>();
                UIEventListener.Get(_ReportBtn.gameObject).onClick = ReportOnClick;
            }

            // A recommended room from ROOM_NUMBER wins once. Otherwise the highest room whose
            // value*10 is below the player's whole-number money is chosen: with money 600, 100*10
            // and then... fails, and 50*10=500 passes, so BetX becomes 50. With money 10 or less
            // no room passes and BetX keeps its earlier value.
            if (_roomRecommendedId != 0)
            {
                _model.BetX = _roomRecommendedId;
                _roomRecommendedId = 0;
            }
            else
            {
                for (int i = 4; i >= 0; --i)
                {
                    if ((int)_playerModel.Money > _roomId[i] * 10)
                    {
                        _model.BetX = _roomId[i];
                        break;
                    }
                }
            }
            _RoomYellowBox = _investDetail.transform.FindChild("BuyFish/Auto/ChooseRoom/Room_yellowBox").gameObject;
            _BuyFishRoomBtn = new List<UIButton>();
            _BuyFishRoomBtn.Clear();
            // Highlights the room matching BetX; an unknown BetX maps to index 0, the first room.
            int roomIndex = roomZhuanId(_model.BetX);
            for (int i = 0; i < ROOMNUMS; i++)
            {
                UIButton t = _investDetail.transform.FindChild("BuyFish/Auto/ChooseRoom/Room" + (i + 1)).GetComponent<UIButton>();
                _BuyFishRoomBtn.Add(t);
                UIEventListener.Get(_BuyFishRoomBtn[i].gameObject).onClick = BuyFishRoomOnClick;

                if (roomIndex == i)
                {
                    spriteRoom(t, "btn_room_select");
                    _RoomYellowBox.transform.localPosition = _BuyFishRoomBtn[i].transform.localPosition;
                }
                else
                {
                    spriteRoom(t, "btn_room_normal");
                }
            }

            // Every count label must hold an integer here; int.Parse throws on empty or
            // non-numeric text.
            for (int i = 0; i < NUM_OF_FISHES; i++)
            {
                int fishNum = int.Parse(_manulFishUiItems[i]._lblFishCount.text);
                if (fishNum == 0)
                {
                    _manulFishUiItems[i]._lblFishCount.transform.parent.parent.FindChild("Box_yellow").gameObject.SetActive(false);
                }
                else
                {
                    _manulFishUiItems[i]._lblFishCount.transform.parent.parent.FindChild("Box_yellow").gameObject.SetActive(true);
                }
            }

            _FishNumsLab = _investDetail.transform.FindChild("BuyFish/Settlement/UILabel - BuyNum").GetComponent<UILabel>();
            _RoomNumLab = _investDetail.transform.FindChild("BuyFish/Settlement/UILabel - RoomNum").GetComponent<UILabel>();
            for (int i = 0; i < NUM_OF_FISHES; i++)
            {
                // Price label = "$" + cost*BetX*0.1; for example cost 2 at BetX 50 gives "$10".
                // Several methods parse Substring(1) of this label back to a float, so the
                // one-character "$" prefix must stay.
                _manulFishUiItems[i]._lblFishMoney.text = "$" + (_fishModel.FetchFish(i).cost * _model.BetX * 0.1f).ToString();
            }

            _ctrl.ResetFishNumList();
        }

    }

    public void PopupListOnClick()
    {
        int groupID = Utils.GetInt(uiplRoomGroup.value);
        EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_GROUPID, groupID);
    }

    //  Fish 数量增加减少
    public void IncButtonOnClick(GameObject obj, bool bPress)
    {
        showYellowBox();
        _bPress = bPress;
        if (bPress)
        {
            if (obj.name == "Button - +")
            {

                Utils.GetMain().StartCoroutine(continuousAdd(obj.transform));
            }
            else
            {
                Utils.GetMain().StartCoroutine(continuousReduction(obj.transform));
            }
        }

    }
    // 点击购买界面中，已捕获的这个字段//
    public void BillIDAction()
    {
        int index = Utils.GetInt(UIButton.current.transform.parent.name);                              // 点击的是哪一条

        string billID = _model.BuyHistory.data[index].billId;                                          // 点击的购买界面的ID
        int betX = (int)_model.BuyHistory.data[index].betX;                                            // 这条鱼下的倍场

        string inter = Utils.Stamp2Time(_model.BuyHistory.data[index].buyTime).ToString("yyyy/MM/dd");
        _investBuyDetailModel.NameID = billID;
        _investBuyDetailModel.BetX = betX;
        _investBuyDetailModel.GetTime = inter;

        EventManager.PostEvent(Evt.CMD_SHOW_HALL_INVEST_BUY_DETAIL, billID);
    }

    // 购买面板，滑动条滑动，改变购买总价格和输入框数字//

    // 滑动条值改变，改变值和表现 //
    public void SliderOnClick()
    {
        float minMoney = float.Parse(this._minMoney.text.Substring(1));
        float money = minMoney + uisCost.value * (float)(_playerCtrl.GetPlayerMoney() - minMoney);
        this.uisDisplay.text = money.ToString("f1");
        _BuyMoneyInput.value = money.ToString();
        EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_MONEY, money);
    }

    //------------------------------------------------------------划分线

    public void ChooseItemOnClick()
    {

    }

    //点击回车事件
    public void UIInputOnSubmit()
    {
        UILabel input = UIInput.current.label;
        int number = int.Parse(input.text);
        float numberMoney = float.Parse(UIInput.current.transform.parent.FindChild("FishMoney").GetComponent<UILabel>().text.Substring(1));
        UIInput.current.value = playerInputNum(number, numberMoney, _model.BetX).ToString();
        getFish = false;
        _cannotBtn = true;
        UpdateInvestList();
    }

    // 购买界面内的input框点击事件//
    public void UIInputOnClick()
    {
        UILabel input = UIInput.current.label;

        if (UIInput.current.value.Contains("-"))
        {
            UIInput.current.value = "0";

            UpdateInvestList();
            return;
        }

        if (UIInput.current.value == string.Empty)     // 鱼内容为空
        {
            input.text = "0";
            UpdateInvestList();
            return;
        }

        int number = int.Parse(input.text);             // 鱼条数

        if (number < 0)                                 // 不写直接报错
        {
            UIInput.current.value = "0";
            return;
        }
        float numberMoney = float.Parse(UIInput.current.transform.parent.FindChild("FishMoney").GetComponent<UILabel>().text.Substring(1));

        if (!getFish)
        {
            input.text = playerInputNum(number, numberMoney, _model.BetX).ToString();
        }
        _cannotBtn = true;

        UpdateInvestList();                             // 更新数量
    }
    /// <summary>
    /// Adds up the cost of every other fish in the basket, then checks the edited fish's new cost
    /// against the whole-number balance. For example, balance 100, others 40, price 5 and a typed
    /// 20 give 140, which is 100 or more, so the count becomes (100-40)/5 = 12. A total exactly
    /// equal to the balance gives the same count back.
    /// </summary>
    public int playerInputNum(int num, float money, int betX)
    {
        double totalMoney = 0;
        for (int i = 0; i < NUM_OF_FISHES; i++)
        {
            // The fish being edited is left out, so totalMoney holds the other fish and newmMoney
            // is the basket with the new count. The clamp on the following lines then compares
            // that total with the player's money.
            if (_model.FishNumList[i] <= 0 || (UIInput.current != null && _manulFishUiItems[i]._lblFishCount == UIInput.current.label))
            {
                continue;
            }
            totalMoney = totalMoney + (_fishModel.FetchFish(i).cost * 0.1f * betX * _model.FishNumList[i]);
        }
        double newmMoney = num * money + totalMoney;
        int playerMoney = (int)_playerCtrl.GetPlayerMoney();
        if (newmMoney >= playerMoney)                                 // 控制玩家购买鱼的总钱数不会大于他所有经历//
        {
            num = (int)((playerMoney - (int)totalMoney) / money);
        }
        return num;
    }

    /// <summary>
    /// Rebuilds the basket from the 20 count labels, where an empty label counts as 0. Total = sum
    /// of cost*0.1*count*BetX; for example 3 fish of cost 2 at BetX 10 give 6. Each model field is
    /// set before its event is posted, so the handlers read the new value.
    /// </summary>
    public void UpdateInvestList()
    {
        List<int> fish = new List<int>();
        float totalMony = 0;
        int fishNumSum = 0;
        for (int i = 0; i < NUM_OF_FISHES; i++)
        {
            int count = 0;
            if (_manulFishUiItems[i]._lblFishCount.text.Length != 0)
            {
                count = int.Parse(_manulFishUiItems[i]._lblFishCount.text);
            }

            fish.Add(count);
            totalMony += (_fishModel.FetchFish(i).cost * 0.1f) * count * _model.BetX;
            fishNumSum += count;
        }

        _model.FishNums = fishNumSum;
        EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_NUM, null);
        _model.FishNumList = fish;
        EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_REALTOTALMONEY, null);
        // The sum keeps its fraction (cost*betX*0.1, e.g. 1*1*0.1 = 0.1), so the zero check and
        // the balance check in PopUpBuyConfirm see the total that is shown.
        _model.FishSumValue = totalMony;
        EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_SUM_VALUE, null);
        for (int i = 0; i < NUM_OF_FISHES; i++)                 // 每一个填数字的地方如果条数为0就没有黄色底//
        {
            int fishNum = int.Parse(_manulFishUiItems[i]._lblFishCount.text);
            if (fishNum == 0)
            {
                _manulFishUiItems[i]._lblFishCount.transform.parent.parent.FindChild("Box_yellow").gameObject.SetActive(false);
            }
            else
            {
                _manulFishUiItems[i]._lblFishCount.transform.parent.parent.FindChild("Box_yellow").gameObject.SetActive(true);
            }
        }
        // Button states are refreshed only after an edit that flagged it, then the flag is
        // cleared.
        if (_cannotBtn)                                         // 如果此时此玩家没钱了增减按键和下面填数按键都灰了
        {
            BtnIfClick(_model.FishSumValue);                      // 如果此时有余额了又都可以使用了
            _cannotBtn = false;
        }

        // Clamping is turned off again until the next edit turns it on.
        getFish = true;
    }

    // 点击一条鱼（联网查询出鱼的详细情况）
    public void BillIdItemOnClick()
    {
        int index = Utils.GetInt(UIButton.current.transform.parent.name);               // 点击的是哪条鱼

        string billID = _model.BuyHistory.data[index].billId;

        EventManager.PostEvent(Evt.CMD_SHOW_HALL_INVEST_BUY_DETAIL, billID);

    }
    /// <summary>
    /// Reads the row index after "Item" in the parent's name. Controller label index 1 uses the
    /// hunted record's bill id; index 0 uses the unhunted record's sn after a range check; any
    /// other value leaves sn at 0. Parse or index exceptions are logged instead of thrown. The
    /// query asks for NUM_OF_ITEMS records.
    /// </summary>
    public void SNItemOnClick()
    {
        uint sn = 0;
        try
        {
            int index = int.Parse(Utils.GetValue(UIButton.current.transform.parent.name, "Item", null));

            if (_ctrl.curLabelIndex == 1)
            {
                sn = _model.HuntedList.data[index].billId;
            }
            else if (_ctrl.curLabelIndex == 0)
            {
                if (index < 0 || index >= _model.UnhuntedList[_model.CurPageNum].Count)
                {
                    Debug.LogError("index is Exception in UnhuntedList Dictionary");
                    return;
                }
                sn = _model.UnhuntedList[_model.CurPageNum][index].sn;
            }
            GetControl<InvestHitDetailCtrl>().QueryNewHitDetail(sn, true, NUM_OF_ITEMS, false);
        }
        catch (System.Exception)
        {
            Debug.LogError("index is Exception in UnhuntedList Dictionary");
        }
    }

    // Unhunted -> 查看机率条件下的按钮监听函数
    public void LifeItemOnClick()
    {
        int index = int.Parse(Utils.GetValue(UIButton.current.transform.parent.name, "Item", string.Empty));
        EventManager.PostEvent(Evt.CMD_SHOW_HALL_INVEST_FISHRTINFO, index);
    }

    //  按下对应页数按键切换到对应的页//
    public void FirstOnClick(GameObject obj)
    {
        if (obj.GetComponent<CoolDown>().Skip())                                //控制连击,防止多次发送联网请求
        {
            return;
        }

        if (_model.CurPageNum <= 1)
        {
            return;
        }

        switch (curTabName)
        {
            case TabName.BUY_HISTORY:
                _ctrl.GetBuyHistory(GetTimeByStamp(_beginTimeLabel, false), GetTimeByStamp(_endTimeLabel, true), 1, 5);
                break;
            case TabName.CAPTURED:
                _ctrl.GetHuntedList(GetTimeByStamp(_beginTimeLabel, false), GetTimeByStamp(_endTimeLabel, true), 1, 5);
                break;
            case TabName.UNCAPTURED:
                _ctrl.GetUnhunted(1, 5);
                break;
            case TabName.UNHUNTER_DETAIL:
                _investHitDatailCtrl.PagePreviouse();
                break;
        }

    }
    /// <summary>
    /// Unhunted requests CurPageNum - 1; history and hunted request the prevPageNum their models
    /// hold. UNHUNTER_DETAIL has no case here, so nothing is sent.
    /// </summary>
    public void PreOnClick(GameObject obj)
    {
        if (obj.GetComponent<CoolDown>().Skip())                                //控制连击,防止多次发送联网请求
        {
            return;
        }
        // This guard uses the page number of the tab that is showing.
        if ((curTabName == TabName.UNCAPTURED && _model.CurPageNum <= 1)
            || (curTabName == TabName.BUY_HISTORY && _model.BuyHistory.currPageNum <= 1)
            || (curTabName == TabName.CAPTURED && _model.HuntedList.currPageNum <= 1))
        {
            return;
        }

        switch (curTabName)
        {
            case TabName.BUY_HISTORY:
                _ctrl.GetBuyHistory(GetTimeByStamp(_beginTimeLabel, false), GetTimeByStamp(_endTimeLabel, true), _model.BuyHistory.prevPageNum, 5);
                break;
            case TabName.CAPTURED:
                _ctrl.GetHuntedList(GetTimeByStamp(_beginTimeLabel, false), GetTimeByStamp(_endTimeLabel, true), _model.HuntedList.prevPageNum, 5);
                break;
            case TabName.UNCAPTURED:
                _ctrl.GetUnhunted(_model.CurPageNum - 1, 5);
                break;
        }
    }

    /// <summary>
    /// History and hunted send a request only when the current page differs from pageAmount; for
    /// example page 2 of 2 sends nothing.
    /// </summary>
    public void BacOnClick(GameObject obj)
    {
        if (obj.GetComponent<CoolDown>().Skip())                                //控制连击,防止多次发送联网请求
        {
            return;
        }

        // The early return compares the unhunted page fields only on the unhunted tab; the other
        // tabs check their own paging state below.
        if (curTabName == TabName.UNCAPTURED && _model.CurPageNum == _model.TotalPageNum)
        {
            return;
        }
        switch (curTabName)
        {
            case TabName.BUY_HISTORY:
                if (_model.BuyHistory.currPageNum != _model.BuyHistory.pageAmount)
                {
                    _ctrl.GetBuyHistory(GetTimeByStamp(_beginTimeLabel, false), GetTimeByStamp(_endTimeLabel, true), _model.BuyHistory.nextPageNum, 5);
                }
                break;
            case TabName.CAPTURED:
                if (_model.HuntedList.currPageNum != _model.HuntedList.pageAmount)
                {
                    _ctrl.GetHuntedList(GetTimeByStamp(_beginTimeLabel, false), GetTimeByStamp(_endTimeLabel, true), _model.HuntedList.nextPageNum, 5);
                }
                break;
            case TabName.UNCAPTURED:
                _ctrl.GetUnhunted(_model.CurPageNum + 1, 5);
                break;
        }
    }

    /// <summary>
    /// Acts only while curTabName is UNHUNTER_DETAIL, which ActionItemOnClick sets. On page 1 or
    /// lower nothing is sent.
    /// </summary>
    public void UnHuntedDetailPreOnClick()
    {
        switch (curTabName)
        {
            case TabName.UNHUNTER_DETAIL:
                if (_investHitDetailModel.GetCurPage() <= 1)
                {
                    return;
                }
                _investHitDatailCtrl.PagePreviouse();
                Debug.Log("NoHunterPreOnClick...");
                break;
        }
    }

    /// <summary>
    /// Acts only in UNHUNTER_DETAIL and stops when the current page equals the total.
    /// </summary>
    public void UnHuntedDetailBacOnClick()
    {
        switch (curTabName)
        {
            case TabName.UNHUNTER_DETAIL:
                if (_investHitDetailModel.GetCurPage() == _investHitDetailModel.GetTotalPage())
                {
                    return;
                }
                _investHitDatailCtrl.PageNext();
                break;
        }
    }

    //  处理物件的onClick事件后//
    public void LastOnClick(GameObject obj)
    {
        if (obj.GetComponent<CoolDown>().Skip())
        {
            return;
        }

        if (_model.CurPageNum == _model.TotalPageNum)
        {
            return;
        }
        switch (curTabName)
        {
            case TabName.BUY_HISTORY:
                if (_model.BuyHistory.currPageNum != _model.BuyHistory.pageAmount)
                {
                    _ctrl.GetBuyHistory(GetTimeByStamp(_beginTimeLabel, false), GetTimeByStamp(_endTimeLabel, true), _model.BuyHistory.pageAmount, 5);
                }
                break;
            case TabName.CAPTURED:
                if (_model.HuntedList.currPageNum != _model.HuntedList.pageAmount)
                {
                    _ctrl.GetHuntedList(GetTimeByStamp(_beginTimeLabel, false), GetTimeByStamp(_endTimeLabel, true), _model.HuntedList.pageAmount, 5);
                }
                break;
            case TabName.UNCAPTURED:
                _ctrl.GetUnhunted(_model.TotalPageNum, 5);
                break;
        }
    }

    /// <summary>
    /// Creates a new quick-buy popup on each click. The slider, display and input are found again
    /// only when their cached references are null; Yes and No destroy the popup, so Unity treats
    /// the old references as null and the next popup gets rebound.
    /// </summary>
    public void AutoMatchOnClick(GameObject obj)
    {
        showYellowBox();
        // 公用弹出物件
        _fastBuyFish = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Hall/2-Win-FastBuyFish"));
        _fastBuyFish.transform.parent = threeLevel.transform;
        _fastBuyFish.transform.localPosition = Vector3.zero;
        _fastBuyFish.transform.localRotation = Quaternion.identity;
        _fastBuyFish.transform.localScale = Vector3.one;

        // 是否馈合
        UIButton uibYes = _fastBuyFish.transform.FindChild("Button/button_yes").GetComponent<UIButton>();
        EventDelegate.Add(uibYes.onClick, BuyFishYesOnClick);
        UIButton uibNo = _fastBuyFish.transform.FindChild("Button/button_no").GetComponent<UIButton>();
        EventDelegate.Add(uibNo.onClick, BuyFishNoOnClick);


        // 滑动条//
        if (uisCost == null)
        {
            uisCost = _fastBuyFish.transform.FindChild("Slider").GetComponent<UISlider>();
            EventDelegate.Add(uisCost.onChange, SliderOnClick);
        }
        if (uisDisplay == null)
        {
            uisDisplay = _fastBuyFish.transform.FindChild("Slider/Label").GetComponent<UILabel>();
        }

        // 购买额输入框//
        if (_BuyMoneyInput == null)
        {
            // The input sits on the same Slider/Label object as uisDisplay, so the typed amount
            // and the displayed amount share one label; at most 8 characters.
            _BuyMoneyInput = _fastBuyFish.transform.FindChild("Slider/Label").GetComponent<UIInput>();
            _BuyMoneyInput.characterLimit = 8;
            EventDelegate.Add(_BuyMoneyInput.onSubmit, BuyMoneyInputOnSubmit);//回车键
        }

        // 最大 - 最小购买额的显示//
        _maxMoney = _fastBuyFish.transform.FindChild("Message/Lable-max").GetComponent<UILabel>();
        _minMoney = _fastBuyFish.transform.FindChild("Message/Lable-min").GetComponent<UILabel>();
        float maxMoney = (float)_playerModel.Money;
        _maxMoney.text = "$" + maxMoney;
        // Minimum = cost of fish type 0 * BetX * 0.1; for example cost 1 at BetX 10 gives "$1".
        // Maximum is the player's whole balance.
        _minMoney.text = "$" + _fishModel.FetchFish(0).cost * _model.BetX * 0.1f;


        _fastBuyFish.SetActive(true);
    }


    /// <summary>
    /// The reset dialog is cached, but Yes and No destroy it, so it is rebuilt from the prefab on
    /// the next click.
    /// </summary>
    private void ResetOnClick(GameObject obj)
    {
        if (_ResetObj == null)
        {
            _ResetObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Hall/2-Win-Reset"));
            _ResetObj.transform.parent = threeLevel.transform;
            _ResetObj.transform.localPosition = Vector3.zero;
            _ResetObj.transform.localRotation = Quaternion.identity;
            _ResetObj.transform.localScale = Vector3.one;

            UIButton uibYes = _ResetObj.transform.FindChild("Button - Apply").GetComponent<UIButton>();
            EventDelegate.Add(uibYes.onClick, ResetYesOnClick);
            UIButton uibNo = _ResetObj.transform.FindChild("Button - Cancel").GetComponent<UIButton>();
            EventDelegate.Add(uibNo.onClick, ResetNoOnClick);
        }
        _ResetObj.SetActive(true);
    }

    /// <summary>
    /// Button index 2 cancels. Otherwise confirm is disabled until UI_FISHMGR_BUY_FINISH turns it
    /// back on, the purchase is sent and the basket is reset.
    /// </summary>
    private void BuyConfirmBtnOnClick(GameObject gameObj, int btnIndex)
    {
        if (btnIndex == 2)
        {
            return;
        }

        uibConfirm.isEnabled = false;

        _ctrl.BuyFish();

        _ctrl.ResetFishNumList();
    }

    /// <summary>
    /// An empty basket or a total above the balance shows a notice instead. A total exactly equal
    /// to the balance passes.
    /// </summary>
    private void PopUpBuyConfirm(GameObject gameObj)
    {
        if (_model.FishSumValue == 0)
        {
            PopupConfirmView.Start(gameObj, Word.INVEST_BUY_NOT_CHOOSE_FISH, null, PopupConfirmView.Type.INVEST_NOTIFY);
            return;
        }

        if (_model.FishSumValue > _playerModel.Money)
        {
            PopupConfirmView.Start(gameObj, Word.INVEST_BUY_INSUFFICIENT_BALANCE, null, PopupConfirmView.Type.INVEST_NOTIFY);
            return;
        }

        goBuyFishShow();
    }

    //！ 返回大厅-释放Prefab
    public void BackToHallClick()
    {
        this._ctrl.StopTimer();
        if (_model.TotalItems == 0)
        {
            this._PutFishNums.gameObject.SetActive(false);
        }
        else if (_model.TotalItems > 999)
        {
            this._PutFishNums.text = "999+";
        }
        else
        {
            this._PutFishNums.text = _model.TotalItems.ToString();
        }
        this._PutFishNums.transform.FindChild("bg").GetComponent<UISprite>().spriteName = "bg_fish_num_b";
        AdjustPutFishNumsWidth(this._PutFishNums.text);
        UnityEngine.Object.Destroy(_investDetail);
        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);

        // Room snapshots do not outlive the window.
        _tmpBuyFishNums.Clear();
        // 窗口关闭后发送命令，更新当前窗口最后一次请求查询的时间戳至网端数据库，以更新未读捕获记录数量
        Utils.GetNetwork().SendPacket(Packing.UpdateHunterListReadFlg(_playerModel.UserId, Utils.Time2Stamp(_curQueryTime)));
    }

    //! 购买记录页按钮响应函数
    public void TabBuyHistoryClick()
    {
        curTabName = TabName.BUY_HISTORY;
        ChangeLeftButtonState(TabName.BUY_HISTORY);
        if (string.IsNullOrEmpty(_beginTimeLabel) || string.IsNullOrEmpty(_endTimeLabel)) //以防时间错误（不是真正的的判断）
        {
            return;
        }
        DateTime beginTime = DateTime.Parse(_beginTimeLabel);//开始时间
        DateTime endTime = DateTime.Parse(_endTimeLabel);//结束时间
        _noticeCtrl.ShowNoticeText(null, true, 5, "word_gxsj");
        _ctrl.GetBuyHistory(GetTimeByStamp(_beginTimeLabel, false), GetTimeByStamp(_endTimeLabel, true), 1, 5);
        EventManager.PostEvent(Evt.CMD_START_INVEST_TIMER, curTabName);
    }

    //! 已捕获页按钮响应函数
    public void TabHuntedClick()
    {
        curTabName = TabName.CAPTURED;
        ChangeLeftButtonState(TabName.CAPTURED);
        if (string.IsNullOrEmpty(_beginTimeLabel) || string.IsNullOrEmpty(_endTimeLabel)) //以防时间错误（不是真正的的判断）
        {
            return;
        }
        DateTime beginTime = DateTime.Parse(_beginTimeLabel);//开始时间
        DateTime endTime = DateTime.Parse(_endTimeLabel);//结束时间
        _noticeCtrl.ShowNoticeText(null, true, 5, "word_gxsj");

        _ctrl.GetHuntedList(Utils.Time2Stamp(beginTime), Utils.Time2Stamp(endTime) + 86399, 1, 5);
        EventManager.PostEvent(Evt.CMD_START_INVEST_TIMER, curTabName);

    }

    //取开始日期...
    public int GetTimeByStamp(string timeInfo, bool isEndTime)
    {

        int startTime = 0;
        DateTime beginTime = DateTime.Parse(timeInfo);//开始时间
        if (isEndTime)
        {
            startTime = Utils.Time2Stamp(beginTime) + 86399;             //时间戳 
        }
        else
        {
            startTime = Utils.Time2Stamp(beginTime);//时间戳
        }
        return startTime;

    }

    //！UnHunted Page按钮相应函数
    public void TabUnHuntedClick()
    {
        curTabName = TabName.UNCAPTURED;
        ChangeLeftButtonState(TabName.UNCAPTURED);
        _noticeCtrl.ShowNoticeText(null, true, 5, "word_gxsj");
        _ctrl.GetUnhunted(1, 5);
        EventManager.PostEvent(Evt.CMD_START_INVEST_TIMER, curTabName);
    }

    //--------------------------------------------------------//
    //-----------------以下函数不是BUG的话请勿改动-------------//
    //-------------------重要!重要!重要!---------------------//
    //--------------------------------------------------------//
    public void SetButtonThumb(UIButton uib, string btnBgname, string thumbName)
    {
        uib.transform.FindChild("thumb").GetComponent<UISprite>().spriteName = thumbName;
        uib.GetComponent<UISprite>().spriteName = btnBgname;
        uib.normalSprite = btnBgname;
        uib.hoverSprite = btnBgname;
        uib.pressedSprite = btnBgname;
        uib.disabledSprite = btnBgname;
    }

    // Unhunted 小窗相关   
    private void ShowFishRTInfoWidget(int fishIndex)
    {
        UnhuntedFishDataStruct data = unhuntedItemDataList[fishIndex];
        _model.FishRTInfoV.fishId = data.fishId;
        _model.FishRTInfoV.fishType = data.fishType;
        _model.FishRTInfoV.betx = data.betX;

        _ctrl.SubscribeRTFishInfo(data.fishId, 1);
        _investHitDatailCtrl.QueryNewHitDetail((uint)data.fishId, false, 5, true);

        goFishRTInfo.gameObject.SetActive(true);
        _RTfishId = data.fishId;
    }


    /// <summary>
    /// Ends the subscription, clears the tracked id and leaves the popup's paging mode.
    /// </summary>
    private void HideFishRTInfo()
    {
        _ctrl.SubscribeRTFishInfo(_RTfishId, 0);
        goFishRTInfo.gameObject.SetActive(false);
        _RTfishId = -1;
        curTabName = TabName.UNCAPTURED;
    }

    // 更新鱼的信息（已打到）
    private void UpdateFishRTInfo2()
    {

        List<HitDetail> details = _investHitDetailModel.GetHitDetail();
        int curPage = 0;
        int totalPage = 0;
        int fishType = -1;
        Fish _playerFish = null;
        if (details == null)
        {
            ShowHeaderDisplay("暂时没有数据！");

            //显示当前鱼的信息
            GameObject _playerSign = MyCursor.showDetailSignFish;

            if (_playerSign != null)
            {
                Fish_U3D _fish_U3D = _playerSign.GetComponent<Fish_U3D>();
                _playerFish = _fish_U3D.FetchFishData();
                fishType = _playerFish.typeId;


                _playerFish.name = _fishModel.FetchFish(fishType).name;
                _playerFish.cost = _fishModel.FetchFish(fishType).cost;
            }
        }
        else
        {
            curPage = _investHitDetailModel.GetCurPage();
            totalPage = _investHitDetailModel.GetTotalPage();
        }
        string _strCount;
        for (int i = 0; i < NUM_OF_UNHUNTER_DATAIL_ITEMS; i++)
        {
            if (details == null)
            {
                continue;
            }
            if (i < details.Count)
            {
                // Text is wrapped in NGUI colour markup ([colour]text[-]); the time is shown to
                // the second.
                _listUnhuntedFishDetail[i].uilTime.text = string.Format("[{0}]{1}[-]", "9A6523FF", Utils.Stamp2Time(details[i].time).ToString("yyyy-MM-dd HH:mm:ss"));
                // Only the last three characters of the shooter are shown, always after "...":
                // "player123" becomes "...123" and "ab" becomes "...ab".
                _strCount = (details[i].shooter.Length > 3) ? string.Format("{0}{1}", "...", details[i].shooter.Substring(details[i].shooter.Length - 3)) : string.Format("{0}{1}", "...", details[i].shooter);
                _listUnhuntedFishDetail[i].uilShooter.text = string.Format("[{0}]{1}[-]", "9A6523FF", _strCount);

                int m_betX = (int)((details[i].betX) * 10);
                int virRoomId = _ratioRoomCtrl.GetVirRoomIdByBet(details[i].betX, details[i].roomId);
                _listUnhuntedFishDetail[i].uibRoomId.text = string.Format("[{0}]{1}倍场{2}号房间[-]", "9A6523FF", m_betX.ToString(), virRoomId.ToString());

                // Income = bulletValue * betX * bulletN.
                _listUnhuntedFishDetail[i].uibInCome.text = string.Format("[{0}]${1}[-]", "9A6523FF", Utils.NoRoundEx((double)(details[i].bulletValue * details[i].betX * details[i].bulletN), 2));
                // Same life scale and 4% floor as the unhunted rows.
                if (details[i].life > 0 && details[i].life <= 400)
                {
                    _listUnhuntedFishDetail[i].uisLife.fillAmount = 0.04f;
                }
                else
                {
                    _listUnhuntedFishDetail[i].uisLife.fillAmount = details[i].life / 10000f;
                }
                _listUnhuntedFishDetail[i].Show();
            }
            else
            {
                _listUnhuntedFishDetail[i].Hide();
            }
        }

        if (totalPage == 0)
        {
            uilRTPageNum.text = "1/1";
        }
        else
        {
            uilRTPageNum.text = curPage.ToString() + "/" + totalPage.ToString();
        }
    }

    /// <summary>
    /// Only clears the rows; the prompt text is not shown.
    /// </summary>
    private void ShowHeaderDisplay(string prompt)
    {
        ClearDisplay();

    }
    private void ClearDisplay()
    {
        for (int i = 0; i < _listUnhuntedFishDetail.Count; i++)
        {
            _listUnhuntedFishDetail[i].Hide();
        }
    }

    /// <summary>
    /// Applies a live update for the tracked fish only. onLineCheck renews the subscription.
    /// Earnings and room text are cleared once the fish is hunted; otherwise earnings show as
    /// "$"+bullet. Names longer than six characters are cut to six plus "...".
    /// </summary>
    private void UpdateFishRTInfo()
    {
        if (_model.FishRTInfoV.fishId != _RTfishId)
        {
            return;
        }
        if (_model.FishRTInfoV.onLineCheck)
        {
            _ctrl.SubscribeRTFishInfo(_RTfishId, 1);
        }

        if (_model.FishRTInfoV.hunted)
        {
            uiRTEarn.text = "";
            uiRTRoomInfo.text = "";
        }
        else
        {
            uiRTEarn.text = "$" + _model.FishRTInfoV.bullet;
        }
        uiRTFishID.text = _model.FishRTInfoV.fishId.ToString();
        string m_FishName = _fishModel.FetchFish(_model.FishRTInfoV.fishType).name;
        uiRTFishName.text = m_FishName.Length > 6 ? string.Format("{0}{1}", m_FishName.Substring(0, 6), "...") : m_FishName;                              //种类
        uiRTFishCost.text = ("$ " + Utils.NoRoundEx((double)(_fishModel.FetchFish(_model.FishRTInfoV.fishType).cost * _model.FishRTInfoV.betx), 2));       // 钱数
        // A room id other than 0 shows the location with the bet as 10*betx. Room 0 shows the
        // waiting text, or nothing once hunted.
        if (_model.FishRTInfoV.roomId != 0)  // 判断是否是出于等待匹配该进行的界面//
        {
            uiRTRoomInfo.text = string.Format(Word.INVEST_UNHUNTED_LOCATION, (10 * _model.FishRTInfoV.betx).ToString(), _model.FishRTInfoV.roomId.ToString());
        }
        else
        {
            uiRTRoomInfo.text = Word.INVEST_UNHUNTED_WAIT;     //若为已捕获状态下，则把房间信息置为空
            if (_model.FishRTInfoV.hunted)
            {
                uiRTRoomInfo.text = string.Empty;
            }
        }

        Animator uiAnimator = uiRTFishAnim.transform.GetComponent<Animator>();
        // The controller name uses the type plus one in two digits: type 0 gives "Fish_01" and
        // type 12 gives "Fish_13". The "_wo_die" controller is tried first and "_w_die" is the
        // fallback.
        string cname = "Fish_" + (_model.FishRTInfoV.fishType + 1).ToString("D02");
        uiRTFishAnim.transform.localScale = AdjustFisshLocalScale(_model.FishRTInfoV.fishType);

        RuntimeAnimatorController controller = null;
        controller = Resources.Load("Animation/Controllers/" + cname + "_wo_die") as RuntimeAnimatorController;
        if (controller == null)
        {
            controller = Resources.Load("Animation/Controllers/" + cname + "_w_die") as RuntimeAnimatorController;
        }
        uiAnimator.runtimeAnimatorController = controller;
        uiRTFishAnim.SetActive(true);
    }

    /// <summary>
    /// Display scale of each type's animation in the popup, covering types 0 to 19; any other index
    /// keeps (1,1,1).
    /// </summary>
    Vector3 AdjustFisshLocalScale(int index)
    {
        Vector3 v = Vector3.one;
        switch (index)
        {
            case 0:
                v = new Vector3(150, 150, 1);
                break;
            case 1:
                v = new Vector3(100, 100, 1);
                break;
            case 2:
                v = new Vector3(80, 80, 1);
                break;
            case 3:
                v = new Vector3(100, 100, 1);
                break;
            case 4:
                v = new Vector3(100, 100, 1);
                break;
            case 5:
                v = new Vector3(100, 100, 1);
                break;
            case 6:
                v = new Vector3(100, 100, 1);
                break;
            case 7:
                v = new Vector3(70, 70, 1);
                break;
            case 8:
                v = new Vector3(100, 100, 1);
                break;
            case 9:
                v = new Vector3(70, 70, 1);
                break;
            case 10:
                v = new Vector3(70, 70, 1);
                break;
            case 11:
                v = new Vector3(100, 100, 1);
                break;
            case 12:
                v = new Vector3(80, 80, 1);
                break;
            case 13:
                v = new Vector3(80, 80, 1);
                break;
            case 14:
                v = new Vector3(60, 60, 1);
                break;
            case 15:
                v = new Vector3(50, 50, 1);
                break;
            case 16:
                v = new Vector3(60, 60, 1);
                break;
            case 17:
                v = new Vector3(40, 40, 1);
                break;
            case 18:
                v = new Vector3(30, 30, 1);
                break;
            case 19:
                v = new Vector3(25, 25, 1);
                break;
        }
        return v;
    }
    //鱼动画完成的回调函数
    public void onFishScaleFinished()
    {
        uiRTHuntedStamp.SetActive(true);
        TweenScale scaleB = uiRTHuntedStamp.transform.GetComponent<TweenScale>();
        scaleB.enabled = true;
        scaleB.ResetToBeginning();
        scaleB.PlayForward();
    }

    //点击房间设置房间的钓场数
    public void BuyFishRoomOnClick(GameObject obj)
    {
        showYellowBox();
        TmpPlayerSetFishId();

        int roomIndex = Int32.Parse(obj.name.Substring(4)) - 1;
        int roomid = _roomId[roomIndex];
        _RoomNumLab.text = roomid.ToString() + "倍场";
        _model.BetX = roomid;
        EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_GROUPID, roomid);
        for (int i = 0; i < ROOMNUMS; i++)                                           // 5个房间确定到底是哪个房间按键被点击了//
        {
            if (roomIndex == i)
            {
                spriteRoom(_BuyFishRoomBtn[i], "btn_room_select");
                _RoomYellowBox.transform.localPosition = _BuyFishRoomBtn[i].transform.localPosition;
            }
            else
            {
                spriteRoom(_BuyFishRoomBtn[i], "btn_room_normal");
            }
        }

        for (int i = 0; i < NUM_OF_FISHES; i++)                                     // 更新鱼对应的钱数//
        {
            _manulFishUiItems[i]._lblFishMoney.text = "$" + (_fishModel.FetchFish(i).cost * roomid * 0.1f).ToString();
        }

        if (_tmpBuyFishNums.ContainsKey(roomid.ToString()))
        {
            TmpPlayerGetFishId(roomid);
        }
        else
        {
            _ctrl.ResetFishNumList();
        }
        BtnIfClick(_model.FishSumValue);
    }

    /// <summary>
    /// Only the normal-state sprite changes; hover and press keep their own sprites.
    /// </summary>
    public void spriteRoom(UIButton btn, string sprite)
    {
        btn.normalSprite = sprite;
    }

    /// <summary>
    /// Reverses _roomId: 1, 2, 10, 50 and 100 map to 0 to 4, and any other value maps to 0.
    /// </summary>
    public int roomZhuanId(int roomid)
    {
        int result = 0;
        if (roomid == 1)
        {
            result = 0;
        }
        else if (roomid == 2)
        {
            result = 1;
        }
        else if (roomid == 10)
        {
            result = 2;
        }
        else if (roomid == 50)
        {
            result = 3;
        }
        else if (roomid == 100)
        {
            result = 4;
        }

        return result;
    }

    //! 弹出购买框后的按钮响应事件
    public void BuyFishYesOnClick()
    {
        _ctrl.AutoMatch();

        UnityEngine.Object.Destroy(_fastBuyFish);
    }

    public void BuyFishNoOnClick()
    {
        UnityEngine.Object.Destroy(_fastBuyFish);
    }

    //! 重置弹出框后的按钮响应函数
    public void ResetYesOnClick()
    {

        _ctrl.ResetFishNumList();
        BtnIfClick(_model.FishSumValue);
        UnityEngine.Object.Destroy(_ResetObj);
    }
    public void ResetNoOnClick()
    {
        UnityEngine.Object.Destroy(_ResetObj);
    }

    //  购买面板购买确定监听按钮//
    public void goBuyFishShow()
    {
        if (_goNotice == null)
        {
            _goNotice = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Hall/Notice_Invest_Confirm"));
            UIEventListener.Get(_goNotice.transform.FindChild("UIButton_Yes").gameObject).onClick = goBuyFishYes;          // 是按钮
            UIEventListener.Get(_goNotice.transform.FindChild("UIButton_No").gameObject).onClick = goBuyFishNo;            // 否按钮

            _goNotice.transform.parent = threeLevel.transform;
            _goNotice.transform.localPosition = new Vector3(0f, -50f, 0f);
            _goNotice.transform.localScale = new Vector3(1.42f, 1.42f, 1.42f);
            _goNotice.transform.localRotation = Quaternion.identity;
            _goNotice.SetActive(false);

            twoBuyFishMessage = _goNotice.transform.FindChild("Message/Items/UIGrid/Item0").gameObject;
        }

        // 计算购买面板中，鱼的种类总数//
        int count = 0;
        for (int i = 0; i < NUM_OF_FISHES; i++)
        {
            if (_model.FishNumList[i] > 0)
            {
                count++;
            }
        }

        // 创建实例 和List//
        _goBuyFishSprite = new List<UITexture>();
        _goBuyFishName = new List<UILabel>();
        _goBuyFishNums = new List<UILabel>();
        _goBuyFishMoney = new List<UILabel>();

        _goBuyFishNums.Clear();
        _goBuyFishMoney.Clear();

        if (count == 1)
        {
            UITexture uitSprite = twoBuyFishMessage.transform.FindChild("UISprite-Fish").GetComponent<UITexture>();
            UILabel uilNum = twoBuyFishMessage.transform.FindChild("Input Field/Label").GetComponent<UILabel>();
            UILabel uilMoney = twoBuyFishMessage.transform.FindChild("FishMoney").GetComponent<UILabel>();
            UILabel uilName = twoBuyFishMessage.transform.FindChild("FishName").GetComponent<UILabel>();
            _goBuyFishSprite.Add(uitSprite);
            _goBuyFishName.Add(uilName);
            _goBuyFishNums.Add(uilNum);
            _goBuyFishMoney.Add(uilMoney);
        }
        else
        {
            float x = twoBuyFishMessage.transform.localPosition.x;
            float y = twoBuyFishMessage.transform.localPosition.y;

            UITexture uitSprite = twoBuyFishMessage.transform.FindChild("UISprite-Fish").GetComponent<UITexture>();
            UILabel uilNum = twoBuyFishMessage.transform.FindChild("Input Field/Label").GetComponent<UILabel>();
            UILabel uilMoney = twoBuyFishMessage.transform.FindChild("FishMoney").GetComponent<UILabel>();
            UILabel uilName = twoBuyFishMessage.transform.FindChild("FishName").GetComponent<UILabel>();

            _goBuyFishSprite.Add(uitSprite);
            _goBuyFishName.Add(uilName);
            _goBuyFishNums.Add(uilNum);
            _goBuyFishMoney.Add(uilMoney);

            for (int i = 1; i < count; i++)
            {
                GameObject item = UnityEngine.Object.Instantiate(twoBuyFishMessage) as GameObject;
                item.transform.parent = twoBuyFishMessage.transform.parent;
                item.name = "Item" + ((int)(i)).ToString();
                item.transform.localPosition = new Vector3(((i % 2) == 0) ? x : x + 302, y - (i / 2) * 90, 0);
                item.transform.localScale = Vector3.one;
                item.transform.localRotation = Quaternion.identity;

                UITexture sprite = item.transform.FindChild("UISprite-Fish").GetComponent<UITexture>();
                UILabel num = item.transform.FindChild("Input Field/Label").GetComponent<UILabel>();
                UILabel money = item.transform.FindChild("FishMoney").GetComponent<UILabel>();
                UILabel fishName = item.transform.FindChild("FishName").GetComponent<UILabel>();
                _goBuyFishSprite.Add(sprite);
                _goBuyFishName.Add(fishName);
                _goBuyFishNums.Add(num);
                _goBuyFishMoney.Add(money);
            }
        }

        // 再确定把购买面板中所有鱼的信息包括数量，图片鱼名，输入添加到此物件上//
        int index = 0;
        // Walks the types from 19 down to 0, the same order as the buy grid, and fills the entries
        // in that order.
        for (int i = 19; i >= 0; i--)
        {
            if (_model.FishNumList[i] != 0)
            {
                _goBuyFishSprite[index].mainTexture = _fishModel.FetchFishPic(i);           // 鱼类
                string m_FishName = _fishModel.FetchFish(i).name;
                _goBuyFishName[index].text = m_FishName.Length > 3 ? string.Format("{0}{1}", m_FishName.Substring(0, 3), "...") : m_FishName;   //  鱼名
                _goBuyFishNums[index].text = "X" + _model.FishNumList[i].ToString();        //  鱼数量
                _goBuyFishMoney[index].text = "$" + (_fishModel.FetchFish(i).cost * _model.BetX * 0.1f).ToString();
                index++;
            }
        }

        // Room, fish count and total are copied from the buy panel's labels, so they show exactly
        // what the panel shows.
        _goNotice.transform.FindChild("Message/UILabel_Room").GetComponent<UILabel>().text = _RoomNumLab.text;
        _goNotice.transform.FindChild("Message/UILabel_Num").GetComponent<UILabel>().text = _FishNumsLab.text;
        _goNotice.transform.FindChild("Message/UILabel_Money").GetComponent<UILabel>().text = uilRealCost.text;

        _goNotice.SetActive(true);
    }
    public void goBuyFishYes(GameObject obj)
    {
        _ctrl.BuyFish();
        UnityEngine.Object.Destroy(_goNotice);
    }

    public void goBuyFishNo(GameObject obj)
    {
        UnityEngine.Object.Destroy(_goNotice);
    }

    //下限切换UnHunted和Actionted
    public void ActionItemOnClick()
    {
        int index = int.Parse(Utils.GetValue(UIButton.current.transform.parent.name, "Item", string.Empty));
        curTabName = TabName.UNHUNTER_DETAIL;
        EventManager.PostEvent(Evt.CMD_SHOW_HALL_INVEST_FISHRTINFO, index);
    }

    //复制滑动条上的数字把数字减到0
    public void BuyMoneyInputOnSubmit()
    {
        float minMoney = float.Parse(_minMoney.text.Substring(1));
        float maxMoney = float.Parse(_maxMoney.text.Substring(1));
        if (UIInput.current.value.Contains("-") || string.IsNullOrEmpty(UIInput.current.value) || UIInput.current.value.Equals(string.Empty))
        {
            UIInput.current.value = minMoney.ToString();
            uisDisplay.text = minMoney.ToString();
            uisCost.value = 0;
        }
        else
        {
            string inputValue = float.Parse(uisDisplay.text).ToString("f1");
            float input = float.Parse(inputValue);
            float newInput = input;
            if (input <= minMoney)
            {
                newInput = minMoney;
                UIInput.current.value = minMoney.ToString();
                uisDisplay.text = minMoney.ToString();
            }
            else if (input >= maxMoney)
            {
                newInput = maxMoney;
                UIInput.current.value = maxMoney.ToString();
                uisDisplay.text = maxMoney.ToString();
            }
            else
            {
                UIInput.current.value = input.ToString();
                uisDisplay.text = input.ToString();
            }

            uisCost.value = (newInput - minMoney) / (maxMoney - minMoney);

        }
    }

    //项97换模式:手动关闭Btn关掉加和减按钮
    public void BtnIfClick(double totalMoney)
    {
        for (int i = 0; i < NUM_OF_FISHES; i++) //20种鱼
        {
            //从挂牌价格中： +字段:截取出每个数字：post a statement（add money-total money not changes）
            float money = float.Parse(_manulFishUiItems[i]._lblFishMoney.text.Substring(1));
            double addNum = money + totalMoney;
            if (addNum >= _playerCtrl.GetPlayerMoney())
            {
                _manulFishUiItems[i]._lblFishMoney.transform.parent.FindChild("Button - +").GetComponent<UIButton>().isEnabled = false;
                _manulFishUiItems[i]._sprInputBg.GetComponent<BoxCollider>().enabled = false;

                if (int.Parse(_manulFishUiItems[i]._lblFishCount.text) <= 0)
                {
                    _manulFishUiItems[i]._lblFishMoney.transform.parent.FindChild("Button - -").GetComponent<UIButton>().isEnabled = false;
                    _manulFishUiItems[i].SetAllAlpha(0.5f);
                }
                else
                {
                    _manulFishUiItems[i]._lblFishMoney.transform.parent.FindChild("Button - -").GetComponent<UIButton>().isEnabled = true;
                    _manulFishUiItems[i].SetAllAlpha(1f);
                }
            }
            else
            {
                _manulFishUiItems[i]._lblFishMoney.transform.parent.FindChild("Button - +").GetComponent<UIButton>().isEnabled = true;
                _manulFishUiItems[i]._lblFishMoney.transform.parent.FindChild("Button - -").GetComponent<UIButton>().isEnabled = true;
                _manulFishUiItems[i]._lblFishMoney.transform.parent.FindChild("Button - +/sprite").GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);

                _manulFishUiItems[i]._sprInputBg.GetComponent<BoxCollider>().enabled = true;
                _manulFishUiItems[i].SetAllAlpha(1f);
            }
        }

    }

    /// <summary>
    /// Reads a JSON object from PlayerPrefs under UserName + room + "FishId". Keys are type indexes
    /// and values are counts in hex: key "3" with value "1A" sets FishNumList[3] to 26. A missing,
    /// empty or unreadable entry resets the basket.
    /// </summary>
    public void playerGetFishId(int roomid)
    {
        string getPlayerFish = PlayerPrefs.GetString(_playerModel.UserName.ToString() + roomid.ToString() + "FishId");
        if (null == getPlayerFish || getPlayerFish.Equals(""))
        {
            _ctrl.ResetFishNumList();
            Debug.Log("FishId=null");
        }
        else
        {
            Hashtable GetBuyFishTbl = MiniJSON.JsonDecode(getPlayerFish) as Hashtable;             //转换成Hashtable类型储存
            if (GetBuyFishTbl == null)
            {
                _ctrl.ResetFishNumList();
                Debug.LogError("GetBuyFishTbl is null...");
                return;
            }
            int index = 0;
            foreach (DictionaryEntry de in GetBuyFishTbl)
            {
                index = int.Parse(de.Key.ToString());
                _model.FishNumList[index] = int.Parse(de.Value.ToString(), NumberStyles.HexNumber);

            }

            EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_NUM_LIST, null);
        }
    }

    /// <summary>
    /// Counts up to at most 9999. The enabled check runs before each wait, so once BtnIfClick
    /// disables + the loop ends at its next turn.
    /// </summary>
    private IEnumerator continuousAdd(Transform form)
    {
        getFish = false;


        while (_bPress)
        {
            if (!form.GetComponent<UIButton>().isEnabled)
            {
                break;
            }
            yield return new WaitForSeconds(0.3f); //0.3秒
            UILabel count = form.parent.FindChild("Input Field/Label").GetComponent<UILabel>();

            int num = int.Parse(count.text);
            if (num < 9999)
            {
                count.text = (num + 1).ToString();
                _cannotBtn = true;
                UpdateInvestList();
            }
        }
    }
    /// <summary>
    /// Counts down to no lower than 0; unlike the add loop it does not check whether the button is
    /// enabled.
    /// </summary>
    private IEnumerator continuousReduction(Transform form)
    {
        getFish = false;

        while (_bPress)
        {
            yield return new WaitForSeconds(0.3f); //0.3秒
            UILabel count = form.parent.FindChild("Input Field/Label").GetComponent<UILabel>();

            int num = int.Parse(count.text);
            if (num > 0)
            {
                count.text = (num - 1).ToString();
                _cannotBtn = true;
                UpdateInvestList();
            }
        }

    }

    //  更换回购买界面，购买按键被点击//
    public void BuyFishOnClick(GameObject obj)
    {
        if (!_buyFishReport) return;
        _DetailsObj.SetActive(false);
        _BuyFishObj.SetActive(true);

        //Button-BuyFish
        obj.transform.GetComponent<UIButton>().normalSprite = "bg_title";          // 当前按键背景白
        obj.transform.GetComponent<UISprite>().depth = 6;                          // 当前按键在第一层
        obj.transform.FindChild("name").GetComponent<UISprite>().alpha = 255;
        //Button-Report
        _ReportBtn.GetComponent<UIButton>().normalSprite = "bg_title_unchoose";    // 上次按键背景
        _ReportBtn.GetComponent<UISprite>().depth = 5;                             // 上次按键景深调为5
        _ReportBtn.transform.FindChild("name").GetComponent<UISprite>().alpha = 174;

        _buyFishReport = false;                                                    // 当前界面不在report界面了
    }
    /// <summary>
    /// Mirror of BuyFishOnClick: shows the report panel and brings its title button to the front.
    /// </summary>
    public void ReportOnClick(GameObject obj)
    {
        if (_buyFishReport) return;
        _DetailsObj.SetActive(true);
        _BuyFishObj.SetActive(false);
        //Button-Report
        obj.transform.GetComponent<UIButton>().normalSprite = "bg_title";           //  当前按键背景白
        obj.transform.GetComponent<UISprite>().depth = 6;                           //  当前按键在第一层
        obj.transform.FindChild("name").GetComponent<UISprite>().alpha = 255;
        //Button-BuyFish
        _BuyFishBtn.GetComponent<UIButton>().normalSprite = "bg_title_unchoose";    //  上次按键背景
        _BuyFishBtn.GetComponent<UISprite>().depth = 5;                             //  上次按键景深调为5
        _BuyFishBtn.transform.FindChild("name").GetComponent<UISprite>().alpha = 174;

        _buyFishReport = true;                                                      // 当前在report界面

    }

    /// <summary>
    /// Any manual edit, room choice or auto-match click moves the highlight from the auto area to
    /// the manual area.
    /// </summary>
    private void showYellowBox()
    {
        _autoYellowBox.SetActive(false);
        _manualYellowBox.SetActive(true);
    }

    /// <summary>
    /// Copies the 20 counts into a new array, so later basket edits do not change the snapshot. An
    /// older snapshot for the same room is replaced.
    /// </summary>
    public void TmpPlayerSetFishId()
    {
        string roomid = _model.BetX.ToString();
        int[] fishnum = new int[NUM_OF_FISHES];
        for (int i = 0; i < NUM_OF_FISHES; i++)
        {
            fishnum[i] = _model.FishNumList[i];
        }
        if (_tmpBuyFishNums.ContainsKey(roomid))
        {
            _tmpBuyFishNums.Remove(roomid);
        }
        _tmpBuyFishNums.Add(roomid, fishnum);
    }

    /// <summary>
    /// The room must already have a snapshot; a missing key throws, which is why BuyFishRoomOnClick
    /// checks ContainsKey first. getFish is set true so the counts written back are not clamped,
    /// and the posted event refills the labels.
    /// </summary>
    public void TmpPlayerGetFishId(int roomid)
    {
        string strroomid = roomid.ToString();

        getFish = true;
        for (int i = 0; i < NUM_OF_FISHES; i++)
        {
            _model.FishNumList[i] = _tmpBuyFishNums[strroomid][i];
        }

        EventManager.PostEvent(Evt.CMD_UPDATE_HALL_INVEST_FISH_NUM_LIST, null);
    }

    /// <summary>
    /// Stores a plain int under the given PlayerPrefs key; playerGetFishNums reads it back and
    /// returns 0 when the key is absent.
    /// </summary>
    public void playerSetFishNums(string nameSetID, int num)
    {
        int bVal = num;
        PlayerPrefs.SetInt(nameSetID, bVal);
    }

    public int playerGetFishNums(string nameGetID)
    {
        int getFishNum = PlayerPrefs.GetInt(nameGetID, 0);
        return getFishNum;
    }

    /// <summary>
    /// Reopens the shared calendar, with GetTime as its callback.
    /// </summary>
    public void BtnQueryClick(GameObject obj)
    {
        NormalCalender _normalCalendar = this._calendarObj.GetComponent<NormalCalender>();
        _normalCalendar.Init(true);

        _normalCalendar.callBack = GetTime;
        _normalCalendar.enabled = true;
        this._calendarObj.SetActive(true);
        isCalendar = true;
    }

    /// <summary>
    /// Keeps the chosen range for later queries and reloads the hunted or history tab if one of
    /// them is showing; the unhunted tab has no date filter.
    /// </summary>
    private void GetTime(string dateBeginTime, string dateEndTime, string typeSession)
    {
        _beginTimeLabel = dateBeginTime;
        _endTimeLabel = dateEndTime;
        if (this.curTabName == TabName.CAPTURED)
        {
            TabHuntedClick();
        }
        else if (this.curTabName == TabName.BUY_HISTORY)
        {
            TabBuyHistoryClick();
        }
    }
    /// <summary>
    /// The button's parent is the notice root, so destroying it closes the whole notice.
    /// </summary>
    public void BtnFishBeyoundMaxOnClick(GameObject obj)
    {
        UnityEngine.Object.Destroy(obj.transform.parent.gameObject);
        Debug.Log("1111");
    }

    // 界面展示功能(里面改变值操作多尝试留下备份) 参数为 UnHunted Hunted BuyHistory
    private void ChangeLeftButtonState(TabName _currntTabName)
    {
        bool isUnHunted = false;
        bool isHunted = false;
        bool isBuyHistory = false;

        switch (_currntTabName)
        {
            case TabName.UNCAPTURED:
                isUnHunted = true;
                isHunted = false;
                isBuyHistory = false;
                break;
            case TabName.CAPTURED:
                isUnHunted = false;
                isHunted = true;
                isBuyHistory = false;
                break;
            case TabName.BUY_HISTORY:
                isUnHunted = false;
                isHunted = false;
                isBuyHistory = true;
                break;
        }

        ublTabUnHunted.text = isUnHunted ? string.Format("[{0}]{1}[-]", "F4D658", "未捕获的鱼") : string.Format("[{0}]{1}[-]", "a6a8af", "未捕获的鱼");                         // 元素本身
        btnTabUnHunted.transform.FindChild("ForeBackground").gameObject.SetActive(isUnHunted);                                                                 // 左侧黄色
        this.Items_Unhunted.SetActive(isUnHunted);

        this.ublTabHunted.text = isHunted ? string.Format("[{0}]{1}[-]", "F4D658", "已捕获的鱼") : string.Format("[{0}]{1}[-]", "a6a8af", "已捕获的鱼");                               // 元素本身
        this.btnTabHunted.transform.FindChild("ForeBackground").gameObject.SetActive(isHunted);                                                                // 左侧黄色
        this.Items_Hunted.SetActive(isHunted);

        this.ublTabBuyHistory.text = isBuyHistory ? string.Format("[{0}]{1}[-]", "F4D658", "购买记录") : string.Format("[{0}]{1}[-]", "a6a8af", "购买记录");                   // 元素本身
        this.btnTabBuyHistory.transform.FindChild("ForeBackground").gameObject.SetActive(isBuyHistory);                                                       // 左侧黄色
        this.Items_History.SetActive(isBuyHistory);
    }



    /// <summary>
    /// Parses the room label built by the unhunted handler: the bet digits (1 to 3 of them, found
    /// from a label length of 10, 11 or 12), then 倍场 and a line break, then the room text. The room
    /// number is that text without its last three characters, and the bet is converted back with
    /// *0.1, so "50" becomes 5.0 before the real room is looked up. realRoomId stays 0 when the
    /// label equals the waiting text.
    /// </summary>
    private void OnLookItemOnClick()
    {
        int index = int.Parse(Utils.GetValue(UIButton.current.transform.parent.name, "Item", string.Empty));
        UnhuntedViewStruct item = unhuntedItemList[index];
        int realRoomId = 0;
        int virRoomId = 0;
        if (item.uilRoomId.text != Word.INVEST_UNHUNTED_WAIT)
        {
            string data = item.uilRoomId.text;
            string temp = "1";
            if (item.uilRoomId.text.Length == 10)
            {
                temp = item.uilRoomId.text.Substring(0, 1);
                data = item.uilRoomId.text.Substring(4, item.uilRoomId.text.Length - 4);
            }
            else if (item.uilRoomId.text.Length == 11)
            {
                temp = item.uilRoomId.text.Substring(0, 2);
                data = item.uilRoomId.text.Substring(5, item.uilRoomId.text.Length - 5);
            }
            else if (item.uilRoomId.text.Length == 12)
            {
                temp = item.uilRoomId.text.Substring(0, 3);
                data = item.uilRoomId.text.Substring(6, item.uilRoomId.text.Length - 6);
            }
            int index1 = data.Length - 3;
            float betX = int.Parse(temp) * 0.1f;
            int roomIndex = int.Parse(data.Substring(0, index1));
            realRoomId = _ratioRoomCtrl.GetRealRooIDByVirID(betX, roomIndex);
        }

        EventManager.PostEvent(Evt.CMD_ENTER_HALL_INVEST_ONLOOKING, realRoomId);
    }

    /// <summary>
    /// A new notice is created each time, showing the on-look hint; its Yes button destroys it
    /// through BtnClick.
    /// </summary>
    private void OnLookHint()
    {
        GameObject tabNotice = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Hall/Notice_Invest_Notify"));
        UIEventListener.Get(tabNotice.transform.FindChild("UIButton_Yes").gameObject).onClick = BtnClick;          // 确定按钮
        tabNotice.transform.parent = threeLevel.transform;
        tabNotice.transform.localPosition = Vector3.zero;
        tabNotice.transform.localScale = Vector3.one;
        tabNotice.transform.localRotation = Quaternion.identity;
        tabNotice.transform.FindChild("UILabel_Text").GetComponent<UILabel>().text = Word.ONLOOK_HINT;

        tabNotice.SetActive(true);
    }

    /// <summary>
    /// The button's parent is the notice root, so the whole notice is removed.
    /// </summary>
    private void BtnClick(GameObject obj)
    {
        UnityEngine.Object.Destroy(obj.transform.parent.gameObject);
    }
}
