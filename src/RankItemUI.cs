/*
 * Widget references for one ranking row; SetProfiyMoney shows either the win label or the lose
 * label, depending on the sign of the amount.
 */
using UnityEngine;

public class RankItemUI : MonoBehaviour {
	public UILabel uilRankIndex;
    public UISprite uisRankKinIcon;

	public UISprite uilIconKuang;
	
	public UITexture headIcon;
	public string      headIconUrl;
	
	public UILabel uilUserName;
	public UILabel uilWinMoney;
	public UILabel uilLoseMoney;


    public void SetProfiyMoney(double money)
	{
        // Zero counts as a loss here, so the lose label is shown with the text "0".
        bool bFlag = money > 0 ?true:false;
        uilLoseMoney.gameObject.SetActive(!bFlag);
        uilWinMoney.gameObject.SetActive(bFlag);
        
        if (money > 0)
        {
            // Positive amounts get a "+" written in front of the formatted value; negative ones
            // get a "-" in the branch below.
            uilWinMoney.text = string.Format("+{0}",Utils.FormatMoneyWithOutMoneyChar(Utils.NoRoundEx(money,0)));
        }
        else if (money == 0)
        {
            uilLoseMoney.text = "0";
        }
        else
        {
            uilLoseMoney.text = string.Format("-{0}", Utils.FormatMoneyWithOutMoneyChar(Utils.NoRoundEx(money, 0)));
        }
	}

}
