/*
 * Attaches to an NGUI panel that holds a "label" child and a "ball" child. It exposes itself as a
 * singleton to TipsCtrl. It stays hidden outside the loading scene until SetDisplay turns it on.
 */
using UnityEngine;

public class TipsView : MonoBehaviour {
	
	private UILabel label;
	private UISprite bg_ball_spr;
	private static TipsView instance = null;
	/// <summary>
	/// Stays null until a TipsView runs Start, so callers before then get null.
	/// </summary>
	public static TipsView Instance
	{
		get
		{ 
			return instance;
		}
	}
	void Start () {
		// Only the first TipsView to start registers; later ones keep working but are not
		// reachable through Instance.
		if(instance == null)
		{
			instance = this;
		}
		InitUI();
		// Outside the loading scene the panel starts hidden until SetDisplay(true).
		if( UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != (int)SceneIdx.LOADING_SCENE ){
			gameObject.SetActive(false);
		}
	// Starts a three-second Wait coroutine on the object that Utils.GetMain returns, not on this
	// component.
	Utils.GetMain().StartCoroutine(Utils.GetMain().Wait(3.0f));
	}

	public void ShowDefaultTips()
	{
		if( UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == (int) SceneIdx.LOAD_COMMON_RESOURCE )
		{
			
		}
		else if( UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == (int) SceneIdx.MAIN_SCENE )
		{
			
		}
	}

	public void SetDisplay(bool bShow){
		// Calls made in the loading scene are ignored, so the panel keeps its current state there.
		if( UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != (int)SceneIdx.LOADING_SCENE ){
			gameObject.SetActive(bShow);
		}
	}

	void InitUI(){
		// FindChild returns null for a missing child, so the following GetComponent call would
		// throw.
		label = transform.FindChild("label").GetComponent<UILabel>();
		bg_ball_spr = transform.FindChild("ball").GetComponent<UISprite>();
	}

	public void ShowGameGuideTips(string tipsText,Vector3 pos,Vector3 ball_pos,bool bBallTurnover){
		
	}

	/* play animation of children GameObject
 */
	private void GetChildrenComs(Transform trans)
	{
	
		// Walks the hierarchy depth first, restarting every alpha, scale and position tween found
		// from its start.
		for (int i = 0; i < trans.childCount; i++) {
			Transform child = trans.GetChild(i);
			TweenAlpha _ta = child.GetComponent<TweenAlpha> ();
			TweenScale _ts = child.GetComponent<TweenScale> ();
			TweenPosition _tp = child.GetComponent<TweenPosition>();
			if (_ta != null) {
				_ta.ResetToBeginning ();
				_ta.PlayForward ();
			}

			if (_ts != null) {
				_ts.ResetToBeginning ();
				_ts.PlayForward ();
			}

			if (_tp != null) {
				_tp.ResetToBeginning ();
				_tp.PlayForward ();
			}
			GetChildrenComs (child);
		}

	}
	void Update () {
	}
}
