/*
 * Shows the settlement screen of a gambling round: the player's earnings, cost, overall balance
 * with a sign icon and sound, an optional hunter-king bonus, the round count, the scene text and
 * the player name. Init must run first to find the labels and bind buttons. Call SetBlanceMoney
 * before SetHunterKing, because the bonus popup adds the bonus to the balance stored by
 * SetBlanceMoney. ResetValue clears that stored balance and the bonus display between rounds.
 */
using UnityEngine;

public class GamblingGuess : MonoBehaviour
{
    private UILabel _EarnMoneyLabel;
    private UILabel _CostMoneyLabel;
    private UILabel _BonusMoneyLabel;
    private UILabel _BountLabel;
    private UIButton _NextBoutBtn;
    private UIButton _BackToHallBtn;
    private UIButton _TurnOverBtn;
    private UILabel _labSceneInfo;
    private UISprite _ResultIcon;
    private GameObject _HunterKingIcon;
    private GameObject _HunterBonousItem;
    private UILabel _labHunterReward;   //赢的彩金分数
    private GameObject _popUpPoints;
    private UILabel _playerNameLabel;  //名字
    private UILabel _popUpPointsLab;
    private double _iAllBlance = 0;
    private Sprite[] numbers;

    private System.Action<int> _btnTurnOverHandler;
    private System.Action _btnNextBoutHandler;
    private System.Action _btnBackToHallHandler;

    public void Init(System.Action<int> btnTurnOverHandler, System.Action btnNextBoutHandler, System.Action btnBackToHallHandler)
    {
        numbers = Resources.LoadAll<Sprite>("Sprites/_UI/numeric");

        _popUpPoints = gameObject.transform.FindChild("UISprite-EarnAccount/PopPoints").gameObject;
        _popUpPointsLab = _popUpPoints.GetComponent<UILabel>();
        _EarnMoneyLabel = gameObject.transform.FindChild("UISprite-EarnAccount/UILabel-Earn").GetComponent<UILabel>();
        _BonusMoneyLabel = gameObject.transform.FindChild("UISprite-EarnAccount/UILabel-BounusValue").GetComponent<UILabel>();
        _BonusMoneyLabel.text = string.Empty;
        _CostMoneyLabel = gameObject.transform.FindChild("UISprite-EarnAccount/UILabel-CostMoney").GetComponent<UILabel>();
        _ResultIcon = gameObject.transform.FindChild("UISprite-EarnAccount/UILabel-AllBlanceItem/UISprite-ResultIcon").GetComponent<UISprite>();
        _BountLabel = gameObject.transform.FindChild("SettlementInfo/UILabel-BoutCount").GetComponent<UILabel>();
        // SceneInfo is searched first and labSceneIDText is then searched under it, not as a
        // single path.
        _labSceneInfo = gameObject.transform.FindChild("SceneInfo").FindChild("labSceneIDText").GetComponent<UILabel>();
        _playerNameLabel = gameObject.transform.FindChild("UILabel-Name").gameObject.GetComponent<UILabel>();

        _EarnMoneyLabel.text = string.Empty;
        _CostMoneyLabel.text = string.Empty;

        _HunterKingIcon = gameObject.transform.FindChild("UISprite-EarnAccount/UISprite-HunterKing").gameObject;
        _HunterKingIcon.SetActive(false);
        _HunterBonousItem = gameObject.transform.FindChild("UISprite-EarnAccount/UISprite-BonusTitle").gameObject;
        _HunterBonousItem.SetActive(false);
        _NextBoutBtn = gameObject.transform.FindChild("UIButton-NextBout").GetComponent<UIButton>();
        _NextBoutBtn.isEnabled = true;
        UIEventListener.Get(_NextBoutBtn.gameObject).onClick = BtnNextBoutClick;

        _BackToHallBtn = gameObject.transform.FindChild("UIButton-BackToHall").GetComponent<UIButton>();
        // This button is hidden and no click listener is added to it here.
        _BackToHallBtn.gameObject.SetActive(false);
        _BackToHallBtn.isEnabled = true;

        _TurnOverBtn = gameObject.transform.FindChild("UIButton-TurnOver").GetComponent<UIButton>();
        _TurnOverBtn.isEnabled = true;
        UIEventListener.Get(_TurnOverBtn.gameObject).onClick = BtnTurnOverClick;

        // The callbacks are stored only after the listeners are bound. They are not invoked until
        // a click happens, which is after Init has returned.
        _btnTurnOverHandler = btnTurnOverHandler;
        _btnNextBoutHandler = btnNextBoutHandler;
        _btnBackToHallHandler = btnBackToHallHandler;

    }

    /// <summary>
    /// Without clearing _iAllBlance, the next SetHunterKing would add its bonus to the balance of
    /// the previous round.
    /// </summary>
    public void ResetValue()
    {
        _HunterKingIcon.SetActive(false);
        _HunterBonousItem.SetActive(false);
        _BonusMoneyLabel.text = string.Empty;
        _iAllBlance = 0;
    }

    public void SetEarnMoney(double money)
    {
        _EarnMoneyLabel.text = string.Format("[{0}]{1}[-]", Word.COLOR_FF_FF_FF, "+" + Utils.NoRoundEx(money, 2));
    }

    public void SetSceneInfo(string sceneInfo)
    {
        _labSceneInfo.text = sceneInfo;
    }

    public void SetBlanceMoney(double blanceMoney)
    {
        // Zero counts as "+"; only negative balances get the "-" sprite.
        _ResultIcon.spriteName = blanceMoney < 0 ? "-" : "+";
        _iAllBlance = blanceMoney;

        // Only a strictly positive balance plays the win clip; zero or negative plays the lose
        // clip. Each call loads the clip from Resources and plays it at the hunter-king icon
        // position.
        if (blanceMoney > 0)
        {
            AudioClip clip = Resources.Load<AudioClip>(Word.SCENECLIPS_BOSSCLIPS_WINNING_APPLAUS);            
            AudioSource.PlayClipAtPoint(clip, _HunterKingIcon.transform.position, Config.audio_volume);//10号音效播放
        }
        else 
        {
            AudioClip clip = Resources.Load<AudioClip>(Word.SCENECLIPS_BOSSCLIPS_LOSE_SOUNDEFF);
            AudioSource.PlayClipAtPoint(clip, _HunterKingIcon.transform.position, Config.audio_volume);//9.1号音效播放
        }
    }

    public void SetBlanceMoneyEx(double money)
    {
        var str = string.Empty;
        // A value whose fractional part is larger than about 1e-7 is shown with two decimals
        // through NoRoundEx. Otherwise the default number text is used: 12.5 goes through
        // NoRoundEx, while 12.0 shows as "12".
        if (System.Math.Abs(money - (int)money) > 0.0000001f)//小数
        {
            str = Utils.NoRoundEx(money,2);
        }
        else
        {
            str = money.ToString();
        }
        _popUpPointsLab.text = string.Empty +str;
    }

    public void SetHunterKing(float iblanceMoney)
    {
        _HunterKingIcon.SetActive(true);
        _HunterBonousItem.SetActive(true);
        _BonusMoneyLabel.text = "+" + Utils.NoRoundEx(iblanceMoney, 2);

        // The popup shows the absolute value of the stored balance plus the bonus, so the sign is
        // lost. A balance of -30 with a bonus of 50 shows 20, and -80 with 50 shows 30.
        SetBlanceMoneyEx(System.Math.Abs(_iAllBlance + iblanceMoney));
    }

    public void SetCostMoney(double extraBonus)
    {
        // The value is always shown with a "-" prefix, so the caller passes the cost as a positive
        // amount.
        _CostMoneyLabel.text = string.Format("[{0}]{1}[-]", Word.COLOR_FF_FF_FF, "-" + Utils.NoRoundEx(extraBonus, 2));
    }

    public void SetBountCount(int bount)
    {
        _BountLabel.text = bount.ToString();
    }

    private void BtnNextBoutClick(GameObject obj)
    {
        // In the Gambling scene, the parent panel is hidden before the next-round callback runs.
        if ((int)Application.loadedLevel == (int)SceneLevel.Gambling)
        {
            gameObject.transform.parent.gameObject.SetActive(false);
        }
        _btnNextBoutHandler();
    }

    private void BtnBackToHallClick(GameObject obj)
    {
        _btnBackToHallHandler();
    }
    private void BtnTurnOverClick(GameObject obj)
    {
    }

    public void SetplayerName(string name)
    {
        _playerNameLabel.text = name;
    }
}
