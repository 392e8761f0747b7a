/*
 * Shows the result rows for three other players in a gambling round: a name, earn and cost
 * figures, a colored balance, and an optional hunter-king bonus. Init finds the rows "Player0" to
 * "Player2" and resets each one to the empty "no player" state. SetRecord fills a row from a
 * Competitor or blanks it. SetHunterKing marks a row and stores a bonus that later SetRecord calls
 * add to that row's balance.
 */
using UnityEngine;

public class GamblingOthers : MonoBehaviour
{
    private const int _otherplayerNum = 3;
    private GameObject[] _playerObjArr;
    /// <summary>
    /// This single value is shared by all three rows: the last SetHunterKing amount is added to any
    /// row whose hunter-king object is active.
    /// </summary>
    private float _fExtraBonus = 0;

    public void Init()
    {
        // The array is created only once, so calling Init again re-finds the same children and
        // resets them.
        if (_playerObjArr == null)
        {
            _playerObjArr = new GameObject[_otherplayerNum];
        }
        for (int i = 0; i < _otherplayerNum; i++)
        {
            _playerObjArr[i] = gameObject.transform.FindChild("Player" + i).gameObject;           
            // Clears the name and calls SetRecord with null, which also hides any hunter-king mark
            // left from the previous round.
            InitRecord(i, string.Empty);
        }
        _fExtraBonus = 0;
    }

    public void SetRecord(int playerIndex, Competitor competitor, bool over)
    {
        // Every call looks up the row's children again, so playerIndex must be 0 to 2.
        UILabel EarnNumLabel = _playerObjArr[playerIndex].transform.FindChild("UILabel-Earn").GetComponent<UILabel>();
        UILabel CostNumLabel = _playerObjArr[playerIndex].transform.FindChild("UILabel-Cost").GetComponent<UILabel>();
        UILabel AllBlanceLabel= _playerObjArr[playerIndex].transform.FindChild("UILabel-AllBlance").GetComponent<UILabel>();
        UILabel HunterKingBonusLabel = _playerObjArr[playerIndex].transform.FindChild("UILabel-BounusValue").GetComponent<UILabel>();

        GameObject EarnItem= _playerObjArr[playerIndex].transform.FindChild("UISprite-EarnItem").gameObject;
        GameObject CostItem=_playerObjArr[playerIndex].transform.FindChild("UISprite-CostItem").gameObject;
        GameObject BonusItem=_playerObjArr[playerIndex].transform.FindChild("UISprite-BonusItem").gameObject;
        GameObject Pre1Obj= _playerObjArr[playerIndex].transform.FindChild("UISprite-Pre").gameObject ;
        GameObject Pre2Obj = _playerObjArr[playerIndex].transform.FindChild("UISprite-Pre1").gameObject;
        GameObject HunterKingObj= _playerObjArr[playerIndex].transform.FindChild("UISprite-HunterKing").gameObject;
        GameObject noPlayer= _playerObjArr[playerIndex].transform.FindChild("UILabel-Noplayer").gameObject;
        UISprite sprite = _playerObjArr[playerIndex].transform.FindChild("UISprite-BG").GetComponent<UISprite>();
        
        // A finished round and a missing player share the same blank state, which also hides the
        // hunter-king mark.
        if (over || competitor == null)
        {
            EarnNumLabel.text = string.Empty;
            AllBlanceLabel.text = string.Empty;
            CostNumLabel.text = string.Empty;
            HunterKingBonusLabel.text = string.Empty;
            CostItem.SetActive(false);
            EarnItem.SetActive(false);
            BonusItem.SetActive(false);
            Pre1Obj.SetActive(true);
            Pre2Obj.SetActive(true);
            HunterKingObj.SetActive(false);
            noPlayer.SetActive(true);
            sprite.spriteName = "bg_other_off";
        }
        else
        {
            Pre1Obj.SetActive(false);
            CostItem.SetActive(true);
            EarnItem.SetActive(true);
            Pre2Obj.SetActive(true);
            noPlayer.SetActive(false);
            sprite.spriteName = "bg_other_on";

            EarnNumLabel.text = Utils.NoRoundEx(competitor.earn, 2);
            CostNumLabel.text = Utils.NoRoundEx(competitor.cost, 2);
            double allblance = 0;
            allblance = competitor.earn - competitor.cost;
            
            // The bonus is included only if SetHunterKing ran before this call. The blank branch
            // hides the mark, so a reset row never gets the bonus.
            if (HunterKingObj.active)
            {
                allblance += _fExtraBonus;
            }
            // Balances of zero or more get one color and a "+" prefix, negatives get the other
            // color. For example, earn 120 and cost 150 give -30, and with an active bonus of 50
            // they give "+20".
            AllBlanceLabel.text = string.Format("[{0}]{1}[-]", allblance >= 0 ? Word.COLOR_F8_D2_47 : Word.COLOR_70_A0_FF, (allblance >= 0 ? "+" : string.Empty )+ Utils.NoRoundEx(allblance, 2));
        }
    }
    public void SetHunterKing(int playerIndex, float iblanceMoney)
    {
 
        GameObject HunterKingObj = _playerObjArr[playerIndex].transform.FindChild("UISprite-HunterKing").gameObject;
        HunterKingObj.SetActive(true);
        GameObject BonusItem = _playerObjArr[playerIndex].transform.FindChild("UISprite-BonusItem").gameObject;
        BonusItem.SetActive(true);
        UILabel HunterKingBonusLabel = _playerObjArr[playerIndex].transform.FindChild("UILabel-BounusValue").GetComponent<UILabel>();
        HunterKingBonusLabel.text = "+" + Utils.NoRoundEx(iblanceMoney,2);
        // Overwrites the shared bonus, so marking a second row changes the amount added to the
        // first row on its next SetRecord.
        _fExtraBonus = iblanceMoney;
    }

    public void InitRecord(int playerIndex, string name)
    {
        UILabel nameAccount = _playerObjArr[playerIndex].transform.FindChild("UILabel-Name").GetComponent<UILabel>();
        nameAccount.text = name;
        SetRecord(playerIndex, null, false);
    }
}
