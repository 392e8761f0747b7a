/*
 * Builds and runs a hall ranking window with three tabs: a rich list, a profit list and a
 * prize-winner list. The window is built from a prefab on demand. SafeProcessEvent acts only while
 * the active scene has build index 1. CMD_SHOW_LIST builds the window through InitData if needed,
 * starts data updates through RankCtrl and shows the rich tab. Each tab's draw method resizes its
 * pool of row objects to the model's list count, sets the tab state through ShowContent, fills at
 * most NumPerPage rows and toggles the empty panel. curentType is the shared state that decides
 * which tab is visible and which update events redraw. Closing destroys the window, so the next
 * show rebuilds everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 排行榜界面
/// </summary>
public class RankView : ViewBase
{
    #region Data

    const int NUM_OF_TAB = 3;
    const int NUM_OF_ITEMS = 10;
    const int NUM_OF_KINGRANK = 10;

    private RankModel _rankModel;
    private PlayerModel _playerModel;

    /// <summary>
    /// Root instance of the window prefab. A null value means the window is not built, and
    /// InitData, ShowRankView and ShowRankpPanel check for that. DestroyMySelfe sets it back to
    /// null.
    /// </summary>
    private GameObject _rank;
    /// <summary>
    /// Stored by SetRank and passed back into SetRank when CMD_DISPLAY_HALL_RANK arrives.
    /// </summary>
    private string curLabel = "month";
    /// <summary>
    /// Data source for the profit tab. SetRank replaces it with the model's RankMonthly list, and
    /// DestroyMySelfe replaces it with an empty list.
    /// </summary>
    List<RankInfo> rankInfoList = new List<RankInfo>();

    private RankCtrl _rankCtrl;

    #region Rank
    /// <summary>
    /// 初始化排行榜容器
    /// </summary>
    List<RankItemUI> allItemUIList;//盈利榜列表
    /// <summary>
    /// Cloned profit rows are parented here. The template is a hidden row inside the scroll view
    /// that gets cloned once per entry.
    /// </summary>
    GameObject profiyRankItemParent;
    GameObject profiyRankItemTemple;

    UIButton BtnX;//返回按钮
    UIButton profiyRankBtn;//盈利榜按钮
    UIButton prizeRankBtn;//中奖名单按钮
    UIButton richRankBtn;//富豪榜按钮
    #endregion

    #region ProfiyRank
    UIScrollView profiyRankScrollView;//盈利榜滚动条
    #endregion

    #region 中奖名单
    /// <summary>
    /// 中奖榜
    /// </summary>
    UIScrollView prizeRankScrollView;//中奖名单滚动条
    GameObject prizeRankParent;
    GameObject prizeRankItemTemple;
    /// <summary>
    /// Rows of the prize tab. Unlike the other two lists, InitData replaces it on every call.
    /// </summary>
    List<PrizeRankItemUI> prizeRankItemsList;
    #endregion

    #region 富豪榜
    /// <summary>
    /// 富豪榜
    /// </summary>
    UIScrollView richRankScrollView;//富豪榜滚动条
    List<RankItemUI> richItemUIList;//富豪榜列表
    /// <summary>
    /// Parent and hidden template for rich rows, used the same way as the profit pair.
    /// </summary>
    GameObject richItemParent;
    GameObject richItemTemple;
    #endregion

    /// <summary>
    /// Selected tab. ShowContent reads it to choose which button looks selected and which scroll
    /// view is visible, and CMD_UPDATE_RANK_DATE compares incoming types against it.
    /// </summary>
    RankType curentType;

    //系统当前显示内容 
    GameObject rankEmptyPanel;//无数据时显示
    #endregion
    public RankView() { }

    #region IView Implement
    /// <summary>
    /// Fetches the two models and the controller, then registers for six events so that
    /// SafeProcessEvent receives them.
    /// </summary>
    public override void PostInit()
    {
        _rankModel = GetModel<RankModel>();
        _playerModel = GetModel<PlayerModel>();
        _rankCtrl = GetControl<RankCtrl>();
        SetSceneLevel(1);

        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
        EventManager.RegisterEvent(Evt.CMD_DISPLAY_HALL_RANK, this);
        EventManager.RegisterEvent(Evt.CMD_SHOW_LIST, this);
        EventManager.RegisterEvent(Evt.EXIT_CURRENT, this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);
        EventManager.RegisterEvent(Evt.CMD_UPDATE_RANK_DATE, this);
    }

    //关卡加载后调用
    protected override void LevelInit()
    {
        // Each level load resets the default tab to the rich list.
        curentType = RankType.RichRank;//默认显示富豪榜
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    
    {
        // Every event is ignored unless the active scene's build index is 1.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 1) return;
    
        switch (evt)
        {
            case Evt.CMD_DISPLAY_HALL_RANK:
                // Only rebinds the profit data. Nothing is redrawn until the profit tab is drawn
                // again.
                SetRank(curLabel);
                break;
            case Evt.CMD_SHOW_LIST:
                ShowRankpPanel(true);
                break;
            case Evt.EXIT_CURRENT:
                // EXIT_CURRENT and WINDOW_CLOSE both close the window, but only when it exists and
                // is visible. Otherwise BtnXOnClick would run on a null _rank.
                if (_rank != null && _rank.activeSelf) BtnXOnClick();
                break;
            case Evt.WINDOW_CLOSE:
                if (_rank != null && _rank.activeSelf) BtnXOnClick();
                break;
            case Evt.CMD_UPDATE_RANK_DATE:
                // param must be a boxed RankType. Any other type throws InvalidCastException here.
                RankType inRankType = (RankType)param;
                
                // No redraw happens while the window is hidden or destroyed. The tab draw methods
                // rely on the row lists and scroll views that InitData creates.
                if (_rank == null || !_rank.activeSelf) return;
                // A rich or profit update only redraws its list if that tab is the one being
                // shown. The prize list is only redrawn while the prize tab is shown.
                if(inRankType == curentType && curentType == RankType.RichRank)
                {
                    ShowRichRankView();
                }else if(inRankType == curentType && curentType == RankType.ProfiyRank)
                {
                    ShowRankView();
                }else if(curentType == RankType.PrizeRank) {
                    ShowPrizeRank();
                }
                break;
        }
    }
    #endregion

    #region 原有方法

    /// <summary>
    /// The first call builds the window and wires every reference. Later calls skip the build, but
    /// still reset the prize list, request data and switch to the rich tab.
    /// </summary>
    public void InitData()
    {
        /// 创建富豪榜主界面
        if (_rank == null)
        {
            // The prefab is loaded from Resources and parented by name under UI
            // Root/Panel-Compatible. Its local transform is then reset so it sits at the parent's
            // origin at unit scale. It starts hidden, and ShowRankpPanel activates it.
            GameObject go = Resources.Load("Prefabs/UI/Hall/1-Left-Rank") as GameObject;
            _rank = GameObject.Instantiate(go) as GameObject;
            _rank.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
            _rank.transform.localPosition = Vector3.zero;
            _rank.transform.localRotation = Quaternion.identity;
            _rank.transform.localScale = Vector3.one;
            _rank.SetActive(false);
            go = null;

            // Each child is found by hierarchy path. If a path is missing, FindChild returns null
            // and the GetComponent call throws NullReferenceException.
            BtnX = _rank.transform.FindChild("Items_bg/Button - X").GetComponent<UIButton>();
            EventDelegate.Add(BtnX.onClick, BtnXOnClick);

            profiyRankBtn = _rank.transform.FindChild("profiytlRankBtn").GetComponent<UIButton>();
            EventDelegate.Add(profiyRankBtn.onClick, ProfiyRankButtonOnClick);
            
            prizeRankBtn = _rank.transform.FindChild("prizeRankBtn").GetComponent<UIButton>();
            EventDelegate.Add(prizeRankBtn.onClick, PrizeRankButtonOnClick);
            richRankBtn = _rank.transform.FindChild("richRankBtn").GetComponent<UIButton>();
            EventDelegate.Add(richRankBtn.onClick, RichRankButtonOnClick);
            rankEmptyPanel = _rank.transform.FindChild("emptyPanel").gameObject;
            rankEmptyPanel.gameObject.SetActive(false);
            profiyRankScrollView = _rank.transform.FindChild("ProfiyScorllView").GetComponent<UIScrollView>();
            profiyRankItemParent = profiyRankScrollView.transform.FindChild("Items").gameObject;
            // Templates are deactivated so they never show as rows. Instantiate copies that
            // inactive state, so each clone also starts hidden until a draw method activates it.
            profiyRankItemTemple = profiyRankScrollView.transform.FindChild("profiyItemTemple").gameObject;
            profiyRankItemTemple.gameObject.SetActive(false);


            prizeRankScrollView = _rank.transform.FindChild("PrizeRankScorllView").GetComponent<UIScrollView>();
            richRankScrollView = _rank.transform.FindChild("richRankScorllView").GetComponent<UIScrollView>();
            richItemParent = richRankScrollView.transform.FindChild("Items").gameObject;
            richItemTemple = richRankScrollView.transform.FindChild("richItemTemple").gameObject;
            richItemTemple.gameObject.SetActive(false);

            prizeRankParent = prizeRankScrollView.transform.FindChild("Items").gameObject;
            prizeRankItemTemple = prizeRankScrollView.transform.FindChild("ItemTemple").gameObject;
            prizeRankItemTemple.gameObject.SetActive(false);

            // The two lists are created once and cleared, inside the first-build block only.
            if (allItemUIList == null)
            {
                allItemUIList = new List<RankItemUI>();
            }
            allItemUIList.Clear();


            if (richItemUIList == null)
            {
                richItemUIList = new List<RankItemUI>();
            }
            richItemUIList.Clear();
           
        }

        // A fresh list is made on every call. When this follows DestroyMySelfe, the old prize rows
        // were already destroyed along with the old window.
        prizeRankItemsList = new List<PrizeRankItemUI>();

        // Asks RankCtrl for ranking data. The rows drawn afterwards show whatever the model holds
        // at that moment.
        GetControl<RankCtrl>().GetRank();
        //	默认显示富豪榜
        curentType = RankType.RichRank;
        // Only switches the tab visuals to the rich list. No rows are filled here.
        ShowContent();
    }

    /// <summary>
    /// 设置盈利榜数据
    /// </summary>
    public void SetRank(string dateType)
    {
        // The profit list is always bound to the model's RankMonthly list, whatever dateType is.
        // dateType is only kept in curLabel.
        rankInfoList = _rankModel.RankMonthly;
        curLabel = dateType;
    }
    #region 盈利榜
    /// <summary>
    /// 显示排行榜页面
    /// </summary>
    public void ShowRankView()
        {
        // Builds the window if needed, then grows or shrinks the row pool to rankInfoList.Count
        // and fills rows up to the smaller of the pool size and NumPerPage. For example, with 15
        // entries and NumPerPage 10 the pool grows to 15 clones, rows 0 to 9 are filled and shown,
        // and rows 10 to 14 stay hidden as cloned.
        if (_rank == null)
        {
            InitData();
        }
        curentType = RankType.ProfiyRank;
        InitProfiyRankItemNum(rankInfoList.Count);
        ShowContent();
        for (int i = 0; i < allItemUIList.Count && i < _rankModel.NumPerPage; i++)
        {
            if (i < rankInfoList.Count)
            {

                // Ranks 1 to 3 show a medal sprite and hide the number label. From the fourth row
                // on, the label shows i + 1, so i = 4 shows "5".
                bool isNeedShowIcon = i < 3 ? true : false;
                allItemUIList[i].uilRankIndex.gameObject.SetActive(!isNeedShowIcon);
                allItemUIList[i].uisRankKinIcon.gameObject.SetActive(isNeedShowIcon);


                switch (i)
                {
                    case 0:
                        allItemUIList[i].uilRankIndex.text = string.Empty;
                        allItemUIList[i].uisRankKinIcon.spriteName = "ico_zhanji_no1";
                            allItemUIList[i].uilIconKuang.spriteName = "head_1gold";
                            break;
                    case 1:
                        allItemUIList[i].uilRankIndex.text = string.Empty;
                        allItemUIList[i].uisRankKinIcon.spriteName = "ico_zhanji_no2";
                            allItemUIList[i].uilIconKuang.spriteName = "head_2silver";
                        break;
                    case 2:
                        allItemUIList[i].uilRankIndex.text = string.Empty;
                        allItemUIList[i].uisRankKinIcon.spriteName = "ico_zhanji_no3";
                            allItemUIList[i].uilIconKuang.spriteName = "head_3cu";
                        break;
                    default:

                            allItemUIList[i].uilRankIndex.text = (i + 1).ToString();
                            allItemUIList[i].uisRankKinIcon.spriteName = "ico_zhanji_no1";
                            allItemUIList[i].uilIconKuang.spriteName = "head_me";
                        break;
                }

                // If the name matches the player's Account under CompareTo, it is replaced by
                // Word.MYSELFNAME. Other names are shortened with Utils.GetSubString(name, 10,
                // "..."). When Account is null, the raw name is shown untouched.
                string displayName = rankInfoList[i].userName;
                if (_playerModel.Account != null)
                {
                    if (_playerModel.Account.CompareTo(displayName) != 0)
                    {
                            displayName = Utils.GetSubString(displayName, 10, "...");
                    }
                    else
                    {
                            displayName = Word.MYSELFNAME;
                    }
                }
                allItemUIList[i].uilUserName.text = displayName;
                // headIconUrl caches the last URL set on the row. A download is started only when
                // that URL is empty or differs, so repeated refreshes of unchanged rows do not
                // fetch the avatar again.
                if (string.IsNullOrEmpty(allItemUIList[i].headIconUrl) || !allItemUIList[i].headIconUrl.Equals(rankInfoList[i].headIconUrl))
                {
                        allItemUIList[i].headIconUrl = rankInfoList[i].headIconUrl;
                        AsyncImageDownload.GetInstance().SetAsyncImage(rankInfoList[i].headIconUrl, allItemUIList[i].headIcon);
                    }
                // Money display for profit rows is delegated to RankItemUI.SetProfiyMoney.
                allItemUIList[i].SetProfiyMoney(rankInfoList[i].money);
                // The avatar sits at playerInfo/Icon, so its parent's parent is the cloned row
                // root. Activating it shows the whole row.
                allItemUIList[i].headIcon.transform.parent.parent.gameObject.SetActive(true);
            }
            else
            {
                allItemUIList[i].headIcon.transform.parent.parent.gameObject.SetActive(false);
            }
        }
        // Type 1 selects the profit-list message.
        IsShowEmptyPanel(rankInfoList.Count,1);
}

    /// <summary>
    /// 无数据时显示
    /// </summary>
    void IsShowEmptyPanel(int cout,int type = 0)
    {
        // The message is chosen by type: 0 for the rich list, 1 for profit and 2 for prizes. Any
        // other type leaves the text empty.
        string value = string.Empty;
        switch (type)
        {
            case 0:
                value = "目前没有富豪榜信息";
                break;
            case 1:
                value = "目前没有盈利榜信息";
                break;
            case 2:
                value = "目前没有中奖名单信息";
                break;
        }
        // The label is looked up by path on every call.
        UILabel emptyValue = rankEmptyPanel.transform.FindChild("value").GetComponent<UILabel>();
        emptyValue.text = value;
        // The panel shows only when the count is zero or less.
        rankEmptyPanel.gameObject.SetActive(cout > 0 ? false : true);
    }
    /// <summary>
    /// 初始化盈利榜容器数量
    /// </summary>
    /// <param name="realNum"></param>
    void InitProfiyRankItemNum(int realNum)
    {
        // Makes the pool size equal realNum by cloning the template or destroying extra rows. A
        // realNum of 0 destroys every row.
        if (allItemUIList.Count < realNum)
        {
            for (int i = allItemUIList.Count; i < realNum; i++)
            {
                GameObject tmp = UnityEngine.GameObject.Instantiate(profiyRankItemTemple) as GameObject;
                tmp.transform.parent = profiyRankItemParent.transform;
                tmp.transform.localScale = Vector3.one;
                tmp.transform.localRotation = Quaternion.identity;
                // Rows are stacked 112 units apart, so the clone at i = 3 sits at y = -336.
                tmp.transform.localPosition = new Vector3(0, -112 * i, 0);
                // RankItemUI is added at runtime, and its fields are wired from the clone's
                // children by path.
                RankItemUI rankItem = tmp.AddComponent<RankItemUI>();
                rankItem.uilRankIndex = tmp.transform.FindChild("playerInfo/recordIndex").GetComponent<UILabel>();
                rankItem.uisRankKinIcon = tmp.transform.FindChild("playerInfo/recordIcon").GetComponent<UISprite>();
                rankItem.uilUserName = tmp.transform.FindChild("playerInfo/name").GetComponent<UILabel>();
                rankItem.headIcon = tmp.transform.FindChild("playerInfo/Icon").GetComponent<UITexture>();
                rankItem.uilIconKuang = tmp.transform.FindChild("playerInfo/IconKuang").GetComponent<UISprite>();
                rankItem.uilWinMoney = tmp.transform.FindChild("playerInfo/winProfiyVluae").GetComponent<UILabel>();
                rankItem.uilLoseMoney = tmp.transform.FindChild("playerInfo/loseProfiyVluae").GetComponent<UILabel>();
                // IconKuang sits at playerInfo/IconKuang, so this hides the row root until a draw
                // method shows it.
                rankItem.uilIconKuang.transform.parent.parent.gameObject.SetActive(false);
                allItemUIList.Add(rankItem);
            }
        }
        else if (allItemUIList.Count > realNum)//Destory Some item
        {
            // Rows are destroyed while their indices are still valid, and only then removed from
            // the list. Unity defers the actual Destroy to the end of the frame.
            for (int i = realNum; i < allItemUIList.Count; i++)
            {
                if (allItemUIList[i].gameObject != null)
                {
                    GameObject.Destroy(allItemUIList[i].gameObject);
                }
            }
            allItemUIList.RemoveRange(realNum, allItemUIList.Count - realNum);
        }
    }
    #endregion

    /// <summary>
    /// Builds the window if needed. Updates are started only when showing a window that is
    /// currently hidden, so showing it again does not restart them.
    /// </summary>
    void ShowRankpPanel(bool isShow)
    {
        if (_rank == null)
        {
            InitData();
        }
        if (isShow && !_rank.activeSelf) _rankCtrl.StartUpdateData(true);
        // The rich tab is always drawn first, and CMD_ENABLE_CURTAIN is posted before the window's
        // active state is set.
        ShowRichRankView();
        EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
        _rank.SetActive(isShow);
    }
    /// <summary>
    /// 自动刷新富豪榜
    /// </summary>
    public void ShowRichRankView()
    {
        // Does not build the window itself, so InitData must already have run. Callers in this
        // class either build first or check _rank.
        curentType = RankType.RichRank;
        InitRichRankItemNum(_rankModel.RichRankList.Count);
        ShowContent();
        for (int i = 0; i < richItemUIList.Count && i < _rankModel.NumPerPage;i++ )
        {
            if (i < _rankModel.RichRankList.Count)
            {

                bool isNeedShowIcon =i < 3 ? true : false;
                richItemUIList[i].uilRankIndex.gameObject.SetActive(!isNeedShowIcon);
                richItemUIList[i].uisRankKinIcon.gameObject.SetActive(isNeedShowIcon);

                switch (i)
                {
                    case 0:
                        richItemUIList[i].uilRankIndex.text = string.Empty;
                        richItemUIList[i].uisRankKinIcon.spriteName = "ico_zhanji_no1";
                        richItemUIList[i].uilIconKuang.spriteName = "head_1gold";
                        break;
                    case 1:
                        richItemUIList[i].uilRankIndex.text = string.Empty;
                        richItemUIList[i].uisRankKinIcon.spriteName = "ico_zhanji_no2";
                        richItemUIList[i].uilIconKuang.spriteName = "head_2silver";
                        break;
                    case 2:
                        richItemUIList[i].uilRankIndex.text = string.Empty;
                        richItemUIList[i].uisRankKinIcon.spriteName = "ico_zhanji_no3";
                        richItemUIList[i].uilIconKuang.spriteName = "head_3cu";
                        break;
                    default:
                        richItemUIList[i].uilRankIndex.text = (i + 1).ToString();
                        richItemUIList[i].uisRankKinIcon.spriteName = "ico_zhanji_no1";
                        richItemUIList[i].uilIconKuang.spriteName = "head_me";
                        break;
                }

                string displayName = _rankModel.RichRankList[i].userName;
                if (_playerModel.Account != null)
                {
                    if (_playerModel.Account.CompareTo(displayName) != 0)
                    {
                        displayName = Utils.GetSubString(displayName, 10, "...");
                    }
                    else
                    {
                        displayName = Word.MYSELFNAME;
                    }
                }
                richItemUIList[i].uilUserName.text = displayName;

                if (string.IsNullOrEmpty(richItemUIList[i].headIconUrl) || !richItemUIList[i].headIconUrl.Equals(_rankModel.RichRankList[i].headUrl))
                {
                    richItemUIList[i].headIconUrl = _rankModel.RichRankList[i].headUrl;
                    AsyncImageDownload.GetInstance().SetAsyncImage(_rankModel.RichRankList[i].headUrl, richItemUIList[i].headIcon);
                }
                // Rich rows show only the win label, and the lose label is hidden.
                richItemUIList[i].uilWinMoney.gameObject.SetActive(true);
                richItemUIList[i].uilLoseMoney.gameObject.SetActive(false);
         
                // The amount's text is passed through Utils.NoRoundEx with 0 and then
                // Utils.FormatMoneyWithOutMoneyChar.
                richItemUIList[i].uilWinMoney.text = string.Format("{0}", Utils.FormatMoneyWithOutMoneyChar(Utils.NoRoundEx(_rankModel.RichRankList[i].money.ToString(),0)));
                richItemUIList[i].headIcon.transform.parent.parent.gameObject.SetActive(true);
            }
            else
            {
                richItemUIList[i].headIcon.transform.parent.parent.gameObject.SetActive(false);
            }
        }
        // The default type 0 shows the rich-list message.
        IsShowEmptyPanel(_rankModel.RichRankList.Count);
    }

    /// <summary>
    /// 初始化富豪榜容器数量
    /// </summary>
    /// <param name="realNum"></param>
    void InitRichRankItemNum(int realNum)
    {
        // Same pooling as InitProfiyRankItemNum, but for richItemUIList and the rich template.
        if (richItemUIList.Count < realNum)
        {
            for (int i = richItemUIList.Count; i < realNum; i++)
            {
                GameObject tmp = UnityEngine.GameObject.Instantiate(richItemTemple) as GameObject;
                tmp.transform.parent = richItemParent.transform;
                tmp.transform.localScale = Vector3.one;
                tmp.transform.localRotation = Quaternion.identity;
                tmp.transform.localPosition = new Vector3(0, -112 * i, 0);
                RankItemUI rankItem = tmp.AddComponent<RankItemUI>();
                rankItem.uilRankIndex = tmp.transform.FindChild("playerInfo/recordIndex").GetComponent<UILabel>();
                rankItem.uisRankKinIcon = tmp.transform.FindChild("playerInfo/recordIcon").GetComponent<UISprite>();
                rankItem.uilUserName = tmp.transform.FindChild("playerInfo/name").GetComponent<UILabel>();
                rankItem.headIcon = tmp.transform.FindChild("playerInfo/Icon").GetComponent<UITexture>();
                rankItem.uilIconKuang = tmp.transform.FindChild("playerInfo/IconKuang").GetComponent<UISprite>();
                rankItem.uilWinMoney = tmp.transform.FindChild("playerInfo/winProfiyVluae").GetComponent<UILabel>();
                rankItem.uilLoseMoney = tmp.transform.FindChild("playerInfo/loseProfiyVluae").GetComponent<UILabel>();
                rankItem.uilIconKuang.transform.parent.parent.gameObject.SetActive(false);
                richItemUIList.Add(rankItem);
            }
        }
        else if (richItemUIList.Count > realNum)//Destory Some item
        { 
            for (int i = realNum; i < richItemUIList.Count; i++)
            {
                if (richItemUIList[i].gameObject != null)
                {
                    GameObject.Destroy(richItemUIList[i].gameObject);
                }
            }
            richItemUIList.RemoveRange(realNum, richItemUIList.Count - realNum);
        }
}

    /// <summary>
    /// Stops updates, hides the window, destroys it and then posts CMD_DISABLE_CURTAIN, which pairs
    /// with the CMD_ENABLE_CURTAIN posted in ShowRankpPanel.
    /// </summary>
    void BtnXOnClick()
    {
        _rankCtrl.StartUpdateData(false);
        _rank.SetActive(false);
        DestroyMySelfe();
        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
}

    //关卡被卸载前调用
    protected override void LevelQuit() 
    {
        // Destroys the window without calling StartUpdateData(false) and without posting the
        // curtain event.
        DestroyMySelfe();
    }

    void DestroyMySelfe()
    {
        // Acts only when the window exists. In that case InitData has already created every list,
        // so the Clear calls cannot hit null.
        if (_rank != null)
        {
            // Destroying the root also removes every cloned row beneath it. The lists are cleared
            // but kept, so a later InitData reuses them instead of holding destroyed components.
            GameObject.Destroy(_rank);
            rankInfoList = new List<RankInfo>();
            richRankScrollView = null;
            _rank = null;
            allItemUIList.Clear();
            profiyRankScrollView = null;
            prizeRankScrollView = null;
            prizeRankItemsList.Clear();
            richRankScrollView = null;
            richItemUIList.Clear();
            rankInfoList = new List<RankInfo>();
            // Asks Unity to release assets that nothing references any more, such as the loaded
            // prefab.
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// 盈利榜
    /// </summary>
    void ProfiyRankButtonOnClick()
    {
        
        // ShowRankView builds the window if needed and selects the profit tab itself. The
        // following lines set the same tab state.
        ShowRankView();
        curentType = RankType.ProfiyRank;
        ShowContent();
    }
    /// <summary>
    /// 中奖榜
    /// </summary>
    void PrizeRankButtonOnClick()
    {
  
        // Unlike the other two draw methods, ShowPrizeRank neither sets curentType nor calls
        // ShowContent. The two lines after it are what make the prize scroll view visible.
        ShowPrizeRank();
        curentType = RankType.PrizeRank;
        ShowContent();
    }
    /// <summary>
    /// 富豪榜
    /// </summary>
    void RichRankButtonOnClick()
    {
       
        // ShowRichRankView selects the rich tab itself. The following lines set the same tab
        // state.
        ShowRichRankView();
        curentType = RankType.RichRank;
        ShowContent();
    }


    /// <summary>
    /// 显示内容
    /// </summary>
    void ShowContent()
    {
        // Each tab button has select and normal children. Exactly one tab shows its select child
        // and exactly one scroll view is active, and both follow curentType.
        profiyRankBtn.transform.FindChild("select").gameObject.SetActive(curentType == RankType.ProfiyRank);
        profiyRankBtn.transform.FindChild("normal").gameObject.SetActive(!(curentType == RankType.ProfiyRank));

        prizeRankBtn.transform.FindChild("select").gameObject.SetActive(curentType == RankType.PrizeRank);
        prizeRankBtn.transform.FindChild("normal").gameObject.SetActive(!(curentType == RankType.PrizeRank));

        richRankBtn.transform.FindChild("select").gameObject.SetActive(curentType == RankType.RichRank);
        richRankBtn.transform.FindChild("normal").gameObject.SetActive(!(curentType == RankType.RichRank));

        profiyRankScrollView.gameObject.SetActive(curentType == RankType.ProfiyRank);
        prizeRankScrollView.gameObject.SetActive(curentType == RankType.PrizeRank);
        richRankScrollView.gameObject.SetActive(curentType == RankType.RichRank);
    }

    #region 中奖名单
    //初始化：（接口已经拉取）
    //AwardBill中奖信息结构体（时间，名字，头像，中奖金额）
    #endregion

    /// <summary>
    /// 显示中奖列表
    /// </summary>
    void ShowPrizeRank()
    {
        // Grows or shrinks the pool to AwardBillList.Count, then fills rows up to the smaller of
        // the pool size and NumPerPage.
        List<AwardBill> billList = _rankModel.AwardBillList;
        InitPrizeRankItemNum(billList.Count);
        for(int i=0;i<prizeRankItemsList.Count && i < _rankModel.NumPerPage;i++)
        {
            if (i < billList.Count)
            {
                // The timestamp is converted by Utils.Stamp2Time and shown as year/month/day.
                prizeRankItemsList[i].uilTime.text = Utils.Stamp2Time(billList[i].time).ToString("yyyy/MM/dd");
                prizeRankItemsList[i].uilUserName.text = Utils.GetSubString(billList[i].name,10,"...");
                // The amount is cast to int before formatting, which truncates toward zero, so
                // 12.9 becomes 12.
                prizeRankItemsList[i].prizeMoney.text = Utils.FormatMoneyWithOutMoneyChar(((int)billList[i].money).ToString());
                // The sprite name is built from the bill's rank, so rank 2 gives "word_prize_2".
                // MakePixelPerfect then resizes the sprite to its native size.
                prizeRankItemsList[i].prizeLevel.spriteName = "word_prize_"+billList[i].rank;
                prizeRankItemsList[i].prizeLevel.MakePixelPerfect();
                prizeRankItemsList[i].uilIconKuang.spriteName = "head_me";
                if (string.IsNullOrEmpty(prizeRankItemsList[i].headIconUrl) || !prizeRankItemsList[i].headIconUrl.Equals(billList[i].headUrl))
                {
                    prizeRankItemsList[i].headIconUrl = billList[i].headUrl;
                    AsyncImageDownload.GetInstance().SetAsyncImage(billList[i].headUrl, prizeRankItemsList[i].headIcon);
                    // A row is activated only inside this URL-change branch. A new clone has no
                    // cached URL, so it always passes through here on its first fill.
                    prizeRankItemsList[i].gameObject.SetActive(true);
                }
            }else
            {
                prizeRankItemsList[i].gameObject.SetActive(false);
            }
        }
        IsShowEmptyPanel(billList.Count,2);
    }
    /// <summary>
    /// 初始化中奖名单容器数量
    /// </summary>
    /// <param name="realNum"></param>
    void InitPrizeRankItemNum(int realNum)
    {
        // Pools rows like the other two tabs, but reuses the PrizeRankItemUI component already on
        // the template's clone instead of adding one.
        if (prizeRankItemsList.Count < realNum)
        {
            for (int i = prizeRankItemsList.Count; i < realNum; i++)
            {
                GameObject tmp = UnityEngine.GameObject.Instantiate(prizeRankItemTemple) as GameObject;
                tmp.transform.parent = prizeRankParent.transform;
                tmp.transform.localScale = Vector3.one;
                tmp.transform.localRotation = Quaternion.identity;
                tmp.transform.localPosition = new Vector3(0, -112 * i, 0);
                PrizeRankItemUI prizeRankItem = tmp.GetComponent<PrizeRankItemUI>();
              
                prizeRankItemsList.Add(prizeRankItem);
            }
        }
        else if (prizeRankItemsList.Count > realNum)//Destory Some item
        {
            for (int i = realNum; i < prizeRankItemsList.Count; i++)
            {
                // The check is on the stored component. A null entry is skipped and then removed
                // by RemoveRange like the others.
                if (prizeRankItemsList[i] != null)
                {
                    GameObject.Destroy(prizeRankItemsList[i].gameObject);
                }
            }
            prizeRankItemsList.RemoveRange(realNum, prizeRankItemsList.Count - realNum);
        }
    }
    #endregion
}
