/*
 * Builds the hall's top jackpot banner from a prefab and keeps it updated. A FlipClock shows the
 * pool total, and a winners label shows the largest ranked award. Reward events are acted on only
 * while the active scene has build index 1. Each CMD_REWARD_WIN_REPEAT flips the banner between
 * the total view and the winners view. When the banner switches to the winners view, it first
 * requests fresh award data and rebuilds the winner text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RewardView : ViewBase
{
    private GameModel _gameModel;
    private GameObject _reward;

    private const int ITEM_COUNT = 4;

    FlipClock _labTotalReaward;

    private RewardModel _model;
    private RewardCtrl _ctrl;
    string[] RankingStr;


    private UIButton _qianBtn;
    private UIButton _houBtn;

    //win title标识符
    bool _titleBool;
    //title控件
    GameObject _titleObj;
    //Win控件
    GameObject _winningObj;
    //TotalReawardObj
    GameObject _TotalReawardObj;
    //_WinnersObj
    GameObject _WinnersObj;
    /// <summary>
    /// 奖池变化效果
    /// </summary>
    private GameObject _objChangeEffection;

    public override void PostInit()
    {
        _gameModel = this.GetModel<GameModel>();
        this.SetSceneLevel(1);
        _model = GetModel<RewardModel>();
        _ctrl = GetControl<RewardCtrl>();

        EventManager.RegisterEvent(Evt.CMD_REWARD_WIN_REPEAT, this);
        EventManager.RegisterEvent(Evt.BULLET_AWARD_SHOW, this);
        EventManager.RegisterEvent(Evt.BULLET_AWARD_UPDATE, this);
        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
        EventManager.RegisterEvent(Evt.CMD_REWARD_UPDATED, this);
        EventManager.RegisterEvent(Evt.EXIT_CURRENT, this);
    }

    protected override void LevelInit()
    {
        InitData();
        _ctrl.RequestAward();
        Utils.GetMain().StartCoroutine(AsyncImageDownload.GetInstance().SetRewardRankIconUrl());
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_REWARD_UPDATED:
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 1)
                    break;
                // A FISHINGJOY room reads the fishing-joy pool and every other room type reads the
                // default pool, for both the list and the total.
                bool isFishingJoy = (this.GetModel<RoomModel>().roomType == (int)RoomModel.eRoomType.FISHINGJOY);
                List<int> rewardInfo = _gameModel.GetReward(isFishingJoy);
                if (rewardInfo.Count == 0)
                    return;

                if (!_labTotalReaward.moneySignSprite.gameObject.activeSelf)
                    _labTotalReaward.moneySignSprite.gameObject.SetActive(true);

                int total = _gameModel.GetTotalReward(isFishingJoy);
                // width is the spacing of each digit: 9 for totals of up to 8 digits, 8 for longer ones.
                _labTotalReaward.width = total.ToString().Length <= 8 ? 9 : 8;
                // The flip animation runs on the main object's coroutine runner, not on this view.
                Utils.GetMain().StartCoroutine(_labTotalReaward.FlipStart(total));
                break;
            case Evt.CMD_REWARD_WIN_REPEAT:
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 1)
                    break;
                AutoChangeAward();
                break;
            case Evt.BULLET_AWARD_SHOW:
                SetAwardWindow();
                break;
            case Evt.BULLET_AWARD_UPDATE:
                SetAwardWindow();
                break;
            case Evt.EXIT_CURRENT:
                break;
        }
    }
    
    private void InitData()
    {
        _reward = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Hall/1-Top-Reward")) as GameObject;
        // Parented under the hall window at a fixed local offset of (22, 570, 0).
        _reward.transform.parent = HallView.WindowHall.transform;
        _reward.transform.localPosition = new Vector3(22, 570, 0);
        _reward.transform.localRotation = Quaternion.identity;
        _reward.transform.localScale = Vector3.one;
        _WinnersObj= _reward.transform.FindChild("Winners").gameObject;
        _WinnersObj.SetActive(false);
        _TotalReawardObj = _reward.transform.FindChild("FlipClockItem").gameObject;
        _labTotalReaward = _TotalReawardObj.GetComponent<FlipClock>();
        _labTotalReaward.y = 3;
        _titleBool = true;
        _titleObj = _reward.transform.FindChild("Title").gameObject;
        // Indexed by award rank minus one, so ranks 1 to 5 map to these five labels.
        RankingStr = new string[] { "一等奖", "二等奖", "三等奖", "四等奖", "五等奖" };
    }

    private void SetAwardWindow()
    {
        // Only the first 20 bills are examined, and shorter lists stop at their own count.
        for (int i = 0; i < 20; ++i)
        {
            if (i < _model.BulletBill.Count)
                SetAwardItem(_model.BulletBill[i], i); 
        }

        Winners();

        EventManager.PostEvent(Evt.CMD_UPDATE_AWARD_INFO, _model.BulletBill);
    }

    /// <summary>
    /// Keeps in CurAwardBillInfo the bill with the most money among ranks 1 to 3; it replaces the
    /// current bill only on a strictly larger amount, so ties keep the earlier bill.
    /// </summary>
    private void SetAwardItem(AwardBill awardInfo, int index)
    {
        if (awardInfo.rank > 3)
            return;
        if(_model.CurAwardBillInfo.money < awardInfo.money)
        {
            _model.CurAwardBillInfo = awardInfo;
        }
    }

    private void Winners()
    {
        if(_model.CurAwardBillInfo == null)
            return;

        AwardBill currentInfo = _model.CurAwardBillInfo;


        // Money is shown in units of 10,000, truncated: 1,250,000 becomes 125.
        int rewards = (int)(currentInfo.money / 10000f);
        UILabel WinLabel = _WinnersObj.transform.FindChild("WinLabel").gameObject.GetComponent<UILabel>();
        // The name is cut with Utils.GetSubString to 10, and the rank picks the prize label from
        // RankingStr.
        string str = string.Format("{0}\n喜获{1}{2}万",Utils.GetSubString(currentInfo.name,10),RankingStr[currentInfo.rank-1],rewards);
        WinLabel.text = str;
    
    }
    //切换千万标头
    public void QianBtnOnClick()
    {
        _titleBool = true;
        _titleObj.GetComponent<UISprite>().spriteName = "bg_jackpot1";
        _titleObj.GetComponent<UISprite>().MakePixelPerfect();
        _TotalReawardObj.SetActive(true);
        _WinnersObj.SetActive(false);
    }
    //切换五大豪在线
    public void HouBtnOnClick()
    {
        _titleBool = false;
        _titleObj.GetComponent<UISprite>().spriteName = "bg_jackpot2";
        _titleObj.GetComponent<UISprite>().MakePixelPerfect();
        _TotalReawardObj.SetActive(false);
        _WinnersObj.SetActive(true);
    }
    // 自动改版Win显示内容
    private void AutoChangeAward()
    {
        if(_titleBool)
        {
            // The request is sent first, but SetAwardWindow runs right away on the bill list the
            // model already holds.
            _ctrl.RequestAward();
            SetAwardWindow();
			HouBtnOnClick();
        }
        else
        {
            QianBtnOnClick();
        }
        
    }

    /// <summary>
    /// 奖池产生变化展示相应的效果
    /// </summary>
    private void ChangeEffect()
    {
        // Shows the pool-change effect and hides it again 3 seconds later through RawChangeEffect;
        // it does nothing while no effect object is set.
        if (_objChangeEffection == null)
        {
            return;
        }
        _objChangeEffection.SetActive(true);
        Utils.GetMain().StartCoroutine(RawChangeEffect());
    }

    /// <summary>
    /// 隐藏特效
    /// </summary>
    /// <returns></returns>
    IEnumerator RawChangeEffect()
    {
        yield return new WaitForSeconds(3);
        // Rechecked after the wait because the effect object may be gone by then.
        if (_objChangeEffection != null)
        {
            _objChangeEffection.SetActive(false);
        }
    }
}
