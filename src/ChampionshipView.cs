/*
 * Puts the hall's championship entry button into the scene and handles its hover and click.
 * PostInit fetches the notice and tournament controllers and binds the view to scene level 1.
 * LevelInit then builds the button. Hovering swaps the label sprite between its normal and hover
 * names. Clicking only shows a notice through NoticeCtrl.
 */
using UnityEngine;

public class ChampionshipView : ViewBase{

    private GameObject _championship; // 赛事界面

    TournamentCtrl _touranmentCtrl;
    NoticeCtrl _noticeCtrl;

    GameObject _btnObj;
    public ChampionshipView() { }

    public override void PostInit() {
        _noticeCtrl = GetControl<NoticeCtrl>();
        _touranmentCtrl = GetControl<TournamentCtrl>();
        SetSceneLevel(1);
    }

    protected override void LevelInit() {
        // The prefab is parented under HallView.ViewLevel0, and its local transform is reset so it
        // sits at the parent's origin, unrotated and unscaled.
        _championship = GameObject.Instantiate(Resources.Load("Prefabs/UI/Hall/1-Right-Championship")) as GameObject;
        _championship.transform.parent = HallView.ViewLevel0.transform;
        _championship.transform.localPosition = Vector3.zero;
        _championship.transform.localRotation = Quaternion.identity;
        _championship.transform.localScale = Vector3.one;

        _btnObj = _championship.transform.FindChild("Button - Enter").gameObject;
        // Sets the label to its non-hover sprite at creation, the same name that HoverOutMap
        // restores.
        _btnObj.transform.FindChild("Label").GetComponent<UISprite>().spriteName = "btn_match_word";
        EventDelegate.Add(_btnObj.GetComponent<UIEventTrigger>().onHoverOver, HoverOnMap);//添加事件
        EventDelegate.Add(_btnObj.GetComponent<UIEventTrigger>().onHoverOut, HoverOutMap);
        // The click handler ignores the tournament controller and only shows a notice with key
        // word_sxzb.
        EventDelegate.Add(_btnObj.GetComponent<UIButton>().onClick, BtnEnterClick);
    }

    /// <summary>
    /// hover事件
    /// </summary>
    public void HoverOnMap()
    {
        _btnObj.transform.FindChild("Label").GetComponent<UISprite>().spriteName = "btn_match_word_hover";
    }
    /// <summary>
    /// hoverout事件
    /// </summary>
    public void HoverOutMap()
    {
        _btnObj.transform.FindChild("Label").GetComponent<UISprite>().spriteName = "btn_match_word";
    }

    private void BtnEnterClick() { 
        _noticeCtrl.ShowNoticeText(null, true, 1, "word_sxzb"); 
    }
}
