/*
 * Holds the ten widgets that make up one fish entry, with its picture, background, add and reduce
 * buttons, name, money, input background and count, so that they can be faded as a single unit.
 * The constructor stores the references, and SetAllAlpha later writes one alpha value to every one
 * of them.
 */
using UnityEngine;


public class UiManualFishItem
{
    public UI2DSprite _sprFishPic;
    public UISprite _sprBg;
    public UISprite _sprBtnAdd;
    public UISprite _sprBtnAddBg;
    public UISprite _sprBtnReduce;
    public UISprite _sprBtnReduceBg;
    public UILabel _lblFishName;
    public UILabel _lblFishMoney;
    public UISprite _sprInputBg;
    public UILabel _lblFishCount;

    /// <summary>
    /// Every argument should be non-null, because SetAllAlpha reads each stored reference with no
    /// check.
    /// </summary>
    public UiManualFishItem(UI2DSprite sprFishPic,
        UISprite sprBg,
        UISprite sprBtnAdd,
        UISprite sprBtnAddBg,
        UISprite sprBtnReduce,
        UISprite sprBtnReduceBg,
        UILabel lblFishName,
        UILabel lblFishMoney,
        UISprite sprInputBg,
        UILabel lbFishCountValue)
    {
        this._sprFishPic = sprFishPic;
        this._sprBg = sprBg;
        this._sprBtnAdd = sprBtnAdd;
        this._sprBtnAddBg = sprBtnAddBg;
        this._sprBtnReduce = sprBtnReduce;
        this._sprBtnReduceBg = sprBtnReduceBg;
        this._lblFishName = lblFishName;
        this._lblFishMoney = lblFishMoney;
        this._sprInputBg = sprInputBg;
        this._lblFishCount = lbFishCountValue;
    }

    /// <summary>
    /// Writes the same value to all ten widgets; for example, 0.5 replaces each widget's earlier
    /// alpha so the whole item shows half-transparent.
    /// </summary>
    public void SetAllAlpha(float alphaValue) {
        this._sprFishPic.alpha = alphaValue;
        this._sprBg.alpha = alphaValue;
        this._sprBtnAdd.alpha = alphaValue;
        this._sprBtnAddBg.alpha = alphaValue;
        this._sprBtnReduce.alpha = alphaValue;
        this._sprBtnReduceBg.alpha = alphaValue;
        this._lblFishName.alpha = alphaValue;
        this._lblFishMoney.alpha = alphaValue;
        this._sprInputBg.alpha = alphaValue;
        this._lblFishCount.alpha = alphaValue;
    }
}
