/*
 * Holds references to the widgets of one prize ranking row for other code to fill in; headIconUrl
 * starts empty.
 */
using UnityEngine;

public class PrizeRankItemUI : MonoBehaviour {
	public UILabel uilTime;

    public UISprite uilIconKuang;
	
	public UITexture headIcon;
	public string      headIconUrl = string.Empty;

	public UILabel uilUserName;
	public UISprite prizeLevel;
	public UILabel prizeMoney;
}
