using UnityEngine;

public class RSSIOnHoverUIEvent : MonoBehaviour {
	private bool isClicked = false;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Hovering shows or hides the signal tip directly.
	/// </summary>
	public void OnHover( bool isOver ){
		EventManager.SendEvent( Evt.DATA_UPDATE_RSSI_TIPS, isOver );
	}
	
	/// <summary>
	/// Clicking toggles the tip, which stays shown after hover leaves until clicked again.
	/// </summary>
	void OnClick(){
		if( isClicked == false ){
			isClicked = true;
		}else{
			isClicked = false;
		}
		EventManager.SendEvent( Evt.DATA_UPDATE_RSSI_TIPS, isClicked );
	}
}
