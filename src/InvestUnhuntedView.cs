/*
 * Plain holders for the widgets of the investment hall's list rows: unhunted fish, buy history,
 * hunted fish and per-fish hit details, plus one data record for an unhunted fish. Each widget
 * holder has Hide, which blanks its labels and deactivates its picture, life bar or buttons, and
 * Show, which reactivates those objects. Show restores no text, so a caller must refill the labels
 * itself. Hide leaves each label object active but empty.
 */
using UnityEngine;


/// <summary>
/// Widgets of one unhunted-fish row. The constructor takes the fish name label before the fish
/// texture, so arguments must follow the parameter order, not the field order.
/// </summary>
public class UnhuntedViewStruct
{
    #region 定义

    /// <summary>
    /// UnhuntedViewStruct
    /// </summary>
    public UnhuntedViewStruct(
        UILabel uilFishNameValue,
        UITexture uitFishValue,
        UILabel uilsnValue,
        UILabel uilFishValueValue,
        UILabel uilRoomIdValue,
        UILabel uilBulletEarn,
        UIButton uibLifeValue,
        UISprite uisLifeValue,
        UIButton uibActionValue,
        UIButton uibOnlookValue)
    {
        this.uitFish = uitFishValue;
        this.uiFishName = uilFishNameValue;
        this.uilsn = uilsnValue;
        this.uilFishValue = uilFishValueValue;
        this.uilRoomId = uilRoomIdValue;
        this.uilBullet = uilBulletEarn;
        this.uibLife = uibLifeValue;
        this.uisLife = uisLifeValue;
        this.uibAction = uibActionValue;
        this.uibOnLook = uibOnlookValue;
    }
    #endregion

    #region 方法

    /// <summary>
    /// 隐藏子具体窗
    /// </summary>
    public void Hide()
    {
        uiFishName.text = string.Empty;
        uilsn.text = string.Empty;
        uilFishValue.text = string.Empty;
        uilRoomId.text = string.Empty;
        uilBullet.text = string.Empty;

        // Turns off the picture, life bar, action and onlook buttons; uibLife is touched by
        // neither Hide nor Show.
        uitFish.gameObject.SetActive(false);
        uisLife.transform.parent.gameObject.SetActive(false);
        uibAction.gameObject.SetActive(false);
        uibOnLook.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示元素
    /// </summary>
    public void Show()
    {
        uisLife.transform.parent.gameObject.SetActive(true);
        uitFish.gameObject.SetActive(true);
        uibAction.gameObject.SetActive(true);
        uibOnLook.gameObject.SetActive(true);
        // Also activates the picture's parent, which Hide does not deactivate.
        uitFish.transform.parent.gameObject.SetActive(true);
    }
    #endregion

    public UITexture uitFish;
    public UILabel uiFishName;
    public UILabel uilsn;
    public UILabel uilFishValue;
    public UILabel uilRoomId;
    public UILabel uilBullet;

    public UIButton uibLife;
    public UISprite uisLife;
    public UIButton uibAction;
    public UIButton uibOnLook;
}

/// <summary>
/// Data behind one unhunted fish: its id, type, cost and bet multiplier, stored unchanged by the
/// constructor.
/// </summary>
public class UnhuntedFishDataStruct
{
    #region 定义

    /// <summary>
    /// UnhuntedFishDataStruct
    /// </summary>
    public UnhuntedFishDataStruct(int fishIdValue, int fishTypeValue, float fishCostValue, float betXvalue)
    {
        this.fishId = fishIdValue;
        this.fishType = fishTypeValue;
        this.fishCost = fishCostValue;
        this.betX = betXvalue;
    }
    #endregion

    public int fishId;
    public int fishType;
    public float fishCost;
    public float betX;
}

/// <summary>
/// Widgets of one buy-history row; Hide deactivates only actionBtn and merely blanks the labels.
/// </summary>
public class UiBuyHistory
{
    #region 定义

    /// <summary>
    /// UiBuyHistory
    /// </summary>
    public UiBuyHistory(
        UILabel billIdValue,
        UILabel betXValue,
        UILabel buyTimeValue,
        UILabel costValue,
        UILabel totalBeforeAndAfterValue, 
        UIButton actionButton)
    {
        this.billId = billIdValue;
        this.betX = betXValue;
        this.buyTime = buyTimeValue;
        this.cost = costValue;
        this.totalBeforeAndAfter = totalBeforeAndAfterValue;
        actionBtn = actionButton;
    }
    #endregion

    #region 方法

    /// <summary>
    /// 隐藏子具体窗
    /// </summary>
    public void Hide()
    {
        billId.text = string.Empty;
        betX.text = string.Empty;
        buyTime.text = string.Empty;
        cost.text = string.Empty;
        totalBeforeAndAfter.text = string.Empty;
        actionBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示元素
    /// </summary>
    public void Show()
    {
        actionBtn.gameObject.SetActive(true);
        // Activates the row object through buyTime's parent; Hide never deactivates it.
        buyTime.transform.parent.gameObject.SetActive(true);
    }
    #endregion

    public UILabel billId;
    public UILabel betX;
    public UILabel buyTime;
    public UILabel cost;
    public UILabel totalBeforeAndAfter;
    public UIButton actionBtn;
}

/// <summary>
/// Widgets of one hunted-fish row, including a sprite that marks an unread entry. The constructor
/// takes the name label first, then the flag, bill id and texture, so arguments must follow that
/// order.
/// </summary>
public class UiHuntedList
{
    #region 定义

    /// <summary>
    /// UiHuntedList
    /// </summary>
    public UiHuntedList(
        UILabel fishNamValue,
        UISprite unReadFlg,
        UILabel billIdValue,
        UITexture uitFishValue,
        UILabel fishValueValue,
        UILabel roomIdValue,
        UILabel timeValue,
        UILabel costValue,
        UILabel totalBeforeAndAfterValue,
        UIButton uibActionValue)
    {
        this.fishName = fishNamValue;
        this.billId = billIdValue;
        this.UnReadFlg = unReadFlg;
        this.uitFish = uitFishValue;
        this.fishValue = fishValueValue;
        this.roomId = roomIdValue;
        this.time = timeValue;
        this.cost = costValue;
        this.totalBeforeAndAfter = totalBeforeAndAfterValue;
        this.uibAction = uibActionValue;
    }
    #endregion

    #region 方法

    /// <summary>
    /// 隐藏子具体窗
    /// </summary>
    public void Hide()
    {
        fishName.text = string.Empty;
        billId.text = string.Empty;
        UnReadFlg.gameObject.SetActive(false);
        uitFish.gameObject.SetActive(false);
        fishValue.text = string.Empty;
        roomId.text = string.Empty;
        time.text = string.Empty;
        cost.text = string.Empty;
        uibAction.gameObject.SetActive(false);
        totalBeforeAndAfter.text = string.Empty;
    }

    /// <summary>
    /// 显示元素
    /// </summary>
    public void Show()
    {
        uitFish.gameObject.SetActive(true);
        uibAction.gameObject.SetActive(true);
        // UnReadFlg is not reactivated here, so after Hide the caller decides whether the flag
        // appears again. The row object is reached through the time label's parent.
        time.transform.parent.gameObject.SetActive(true);
    }
    #endregion

    #region 定义

    public UILabel billId;
    public UISprite UnReadFlg;
    public UITexture uitFish;
    public UILabel fishName;
    public UILabel fishValue;
    public UILabel roomId;
    public UILabel time;
    public UILabel cost;
    public UILabel totalBeforeAndAfter;
    public UIButton uibAction;
    #endregion
}

/// <summary>
/// Widgets of one hit line in a fish's detail. As in HitDetailViewStruct, uisLife is the bar's
/// inner sprite, and its parent is the bar that Hide and Show toggle.
/// </summary>
public class UnhuntedFishDetail
{
    #region 定义

    /// <summary>
    /// UnhuntedFishDetail
    /// </summary>
    public UnhuntedFishDetail(UILabel uilTimeValue, UILabel uilShooterValue, UILabel uibRoomIdValue, UILabel uibInComeValue, UISprite uisLifeValue)
    {
        this.uilTime = uilTimeValue;
        this.uilShooter = uilShooterValue;
        this.uibRoomId = uibRoomIdValue;
        this.uibInCome = uibInComeValue;
        this.uisLife = uisLifeValue;
    }
    #endregion

    #region 方法

    /// <summary>
    /// 隐藏子具体窗
    /// </summary>
    public void Hide()
    {
        uilTime.text = string.Empty;
        uilShooter.text = string.Empty;
        uibRoomId.text = string.Empty;
        uibInCome.text = string.Empty;
        uisLife.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示元素
    /// </summary>
    public void Show()
    {
        uisLife.transform.parent.gameObject.SetActive(true);
        // The row object is reached through the time label's parent.
        uilTime.transform.parent.gameObject.SetActive(true);
    }
    #endregion

    public UILabel uilTime;
    public UILabel uilShooter;
    public UILabel uibRoomId;
    public UILabel uibInCome;
    public UISprite uisLife;
    public UILabel uilLife;
}
