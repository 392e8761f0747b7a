/*
 * Shows the purchase detail of one bill in a popup window. A show event carries the bill number. A
 * fresh window is then built from the prefab, and one row per purchase record is filled from
 * InvestBuyDetailModel, with fish pictures and names from FishModel. Rows come from a single
 * template row, Item0, which is reused for the first record and cloned for each further one. The
 * header shows the shortened name ID, the bet multiplier and the time from the same model. Closing
 * by the exit button or the window-close event destroys the whole window, so each show starts from
 * a freshly instantiated prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the five widgets of one purchase row, looked up by child name under an Item object, so
/// RefreshData can fill rows by index.
/// </summary>
public class BuyDetailViewStruct
{
    public BuyDetailViewStruct(UITexture f, UILabel n, UILabel q, UILabel s, UILabel v)
    {
        uitFish = f;
        uilName = n;
        uilQuantity = q;
        uilSerialNum = s;
        uilValue = v;
    }
    public UITexture uitFish;
    public UILabel uilName;
    public UILabel uilQuantity;
    public UILabel uilSerialNum;
    public UILabel uilValue;
}

public class InvestBuyDetailView : ViewBase
{
    private const int NUM_OF_ITEMS_TOTAL = 20;
    #region 数据

    private InvestBuyDetailModel _model;
    private FishModel _fishModel;

    /// <summary>
    /// Bill number of the detail being shown, taken from the show event's parameter text.
    /// </summary>
    private string _curBillNo;
    #endregion

    #region UI

    private GameObject _go;
    private UIButton _uibExit;
    /// <summary>
    /// One entry per purchase row, index-aligned with the list GetBuyDetail returns; cleared and
    /// rebuilt on every refresh.
    /// </summary>
    private List<BuyDetailViewStruct> _buyDetailItemList;
    private UILabel _nameId;
    private UILabel _roomId;
    private UILabel _timeId;
    private GameObject _ItemObj;
    #endregion

    #region 过程

    /// <summary>
    /// Caches the models and registers for the show and window-close events; the window itself is
    /// not created here but on each show event.
    /// </summary>
    public override void PostInit()
    {
        _model = GetModel<InvestBuyDetailModel>();
        _fishModel = GetModel<FishModel>();
        _curBillNo = null;
        _buyDetailItemList = new List<BuyDetailViewStruct>();

        EventManager.RegisterEvent(Evt.CMD_SHOW_HALL_INVEST_BUY_DETAIL, this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);

        SetSceneLevel(1);
    }

    protected override void LevelInit()
    {
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_SHOW_HALL_INVEST_BUY_DETAIL:
            {
                // InitData must run first, because it creates the window and finds the Item0
                // template that RefreshData reads and clones. param must be non-null, as its
                // ToString gives the bill number.
                InitData();
                _curBillNo = param.ToString();
                RefreshData(_curBillNo);


                string IndentIDString = _model.NameID;
                // Keeps the first and last three characters, e.g. "ABCDEFGH" becomes "ABC...FGH";
                // a name ID shorter than three characters makes Substring throw.
                _nameId.text = IndentIDString.Substring(0, 3) + "..." + IndentIDString.Substring(IndentIDString.Length - 3, 3);
                _roomId.text = _model.BetX.ToString() + "倍场";
                _timeId.text = _model.GetTime;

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
        // Each call instantiates a new copy of the prefab under Panel-Compatible, scaled by 1.42
        // on every axis.
        _go = Instantiate(Resources.Load("Prefabs/UI/Hall/2-Win-InvestBuyDetail")) as GameObject;
        _go.transform.parent = GameObject.Find("/UI Root/Panel-Compatible/").transform;
        _go.transform.localPosition = Vector3.zero;
        _go.transform.localRotation = Quaternion.identity;
        _go.transform.localScale = new Vector3(1.42f, 1.42f, 1.42f);
        _nameId = _go.transform.FindChild("UISprite - Title/indent_id").GetComponent<UILabel>();
        _roomId = _go.transform.FindChild("UISprite - Title/room_id").GetComponent<UILabel>();
        _timeId = _go.transform.FindChild("UISprite - Title/Time").GetComponent<UILabel>();
        _ItemObj = _go.transform.FindChild("Items-Detail/ScrollView/Rows/Item0").gameObject;
        // After Destroy, Unity's overloaded equality treats the old button as null, so the exit
        // button of each new window is found and wired again.
        if (_uibExit == null)
        {
            _uibExit = _go.transform.FindChild("Button - Exit").GetComponent<UIButton>();
            EventDelegate.Add(_uibExit.onClick, ExitOnClick);
        }
    }

    public void ExitOnClick()
    {
        // Destroys the window together with any cloned rows; the next show event rebuilds it from
        // the prefab.
        Destroy(_go);
    }
    #endregion

    #region

    /// <summary>
    /// Builds the row list for the bill, then fills it. A null result from the model leaves the
    /// window as the prefab made it.
    /// </summary>
    void RefreshData(string billNo)
    {
        List<BuyDetail> buyDetail = _model.GetBuyDetail(billNo);
        if (buyDetail == null)
            return;
        // Zero or one record uses only the Item0 template. With zero records the fill loop below
        // runs no times, so Item0 keeps the prefab's contents.
        if (buyDetail.Count <= 1)
        {
            _buyDetailItemList.Clear();

            var uitex = _ItemObj.transform.FindChild("UITexture-Type").GetComponent<UITexture>();
            var uilname = _ItemObj.transform.FindChild("UILabel-Name").GetComponent<UILabel>();
            var uilquantity = _ItemObj.transform.FindChild("UILabel-Quantity").GetComponent<UILabel>();
            var uilseriesNum = _ItemObj.transform.FindChild("UILabel-SerialNum").GetComponent<UILabel>();
            var uilvalue = _ItemObj.transform.FindChild("UILabel-Value").GetComponent<UILabel>();
            BuyDetailViewStruct _itemView = new BuyDetailViewStruct(uitex, uilname, uilquantity, uilseriesNum, uilvalue);

            _buyDetailItemList.Add(_itemView);
        }
        else
        {
            _buyDetailItemList.Clear();

            var uitex0 = _ItemObj.transform.FindChild("UITexture-Type").GetComponent<UITexture>();
            var uilname0 = _ItemObj.transform.FindChild("UILabel-Name").GetComponent<UILabel>();
            var uilquantity0 = _ItemObj.transform.FindChild("UILabel-Quantity").GetComponent<UILabel>();
            var uilseriesNum0 = _ItemObj.transform.FindChild("UILabel-SerialNum").GetComponent<UILabel>();
            var uilvalue0 = _ItemObj.transform.FindChild("UILabel-Value").GetComponent<UILabel>();
            BuyDetailViewStruct _itemView0 = new BuyDetailViewStruct(uitex0, uilname0, uilquantity0, uilseriesNum0, uilvalue0);

            _buyDetailItemList.Add(_itemView0);
            // Records after the first each get a clone of Item0 under the same parent, named
            // Item1, Item2 and so on; e.g. three records give Item0 plus two clones.
            for (int i = 1; i < buyDetail.Count; ++i)
            {
                GameObject obj = UnityEngine.Object.Instantiate(_ItemObj);
                obj.name = "Item" + i.ToString();
                obj.transform.parent = _ItemObj.transform.parent;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;

                var uitex = obj.transform.FindChild("UITexture-Type").GetComponent<UITexture>();
                var uilname = obj.transform.FindChild("UILabel-Name").GetComponent<UILabel>();
                var uilquantity = obj.transform.FindChild("UILabel-Quantity").GetComponent<UILabel>();
                var uilseriesNum = obj.transform.FindChild("UILabel-SerialNum").GetComponent<UILabel>();
                var uilvalue = obj.transform.FindChild("UILabel-Value").GetComponent<UILabel>();

                BuyDetailViewStruct _itemView = new BuyDetailViewStruct(uitex, uilname, uilquantity, uilseriesNum, uilvalue);
                _buyDetailItemList.Add(_itemView);
            }
        }
        // Fills row i from record i: picture and name by fish type, quantity, serial range written
        // as start-end, and expense.
        for (int i = 0; i < buyDetail.Count;++i )
        {
           
            _buyDetailItemList[i].uitFish.mainTexture = _fishModel.FetchFishPic(buyDetail[i].type);
            _buyDetailItemList[i].uilName.text = _fishModel.FetchFish(buyDetail[i].type).name;
            _buyDetailItemList[i].uilQuantity.text =  buyDetail[i].quantity.ToString();
            _buyDetailItemList[i].uilSerialNum.text = buyDetail[i].serialStart.ToString() + "-"+	buyDetail[i].serialEnd.ToString();
            _buyDetailItemList[i].uilValue.text = buyDetail[i].expense.ToString();
        }
    }
    #endregion
}
