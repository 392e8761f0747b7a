/*
 * Responds to a hover event by showing the tooltip with empty text.
 */
using UnityEngine;

public class PearlTool : MonoBehaviour {
	public string strReward;
	
	void OnTooltip()
	{
	}
	
	
	void OnHover()
	{
		UITooltip.ShowText(string.Empty);
	}
}
