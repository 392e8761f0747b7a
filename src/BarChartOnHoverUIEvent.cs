/*
 * Turns hover and click on a chart bar into show or hide tip events, passing this object so the
 * receiver knows which bar is meant.
 */
using UnityEngine;

public class BarChartOnHoverUIEvent : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void OnHover(bool isOver)
	{
		if(isOver){
			EventManager.SendEvent(Evt.CMD_SHOW_HUNTING_BAR_CHART_TIPS,gameObject);
		}else{
			EventManager.SendEvent(Evt.CMD_HIDE_HUNTING_BAR_CHART_TIPS,gameObject);
		}
	}


	/// <summary>
	/// Click state is separate from hover, so after a hover-out hides the tips, the next click
	/// still sends hide.
	/// </summary>
	bool isClicked;
	void OnClick ()
	{
		if(isClicked==false){
			isClicked=true;
			EventManager.SendEvent(Evt.CMD_SHOW_HUNTING_BAR_CHART_TIPS,gameObject);
		}else{
			isClicked=false;
			EventManager.SendEvent(Evt.CMD_HIDE_HUNTING_BAR_CHART_TIPS,gameObject);
		}
	}	
}
