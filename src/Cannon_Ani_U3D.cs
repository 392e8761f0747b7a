/*
 * Drives the show and hide animation of a cannon built from NGUI sprite parts. Start caches the
 * ring, main, side, top, number background and cost children with their tweens, then calls Action
 * with isSelf to run the forward sequence. Action swaps each part's sprite to a name built from
 * cannonId, with a red variant for the local player. It then starts PlayForward or PlayReverse as
 * a coroutine on the object from Utils.GetMain. PlayFire separately bounces the top part down and
 * back.
 */
using UnityEngine;
using System.Collections;

public class Cannon_Ani_U3D : MonoBehaviour {

	public bool isSelf;
	public bool isMapModel;
	
	private TweenRotation _twRing1;
	private TweenRotation _twRing2;
	private GameObject _goMain;
	private TweenScale _twMain;
	private GameObject _goMask;
	private GameObject _goLeft;
	private TweenPosition _twLeft;
	private GameObject _goRight;
	private TweenPosition _twRight;
	private GameObject _goUp;
	private TweenPosition _twUp;
	private GameObject _goNumBg;
	private TweenScale _twNumBg;
	private GameObject _goCost;
	public int cannonId = 1;

	private GameObject _goRing1;
	private GameObject _goRing2;

	//显示的动画时间 out time in time
	private float[,] _aniDuration = new float[,]{
		{0.4f,0},
		{0.4f,0},
		{0.4f,0},
		{0.4f,0},
		{0.4f,0},
		{0.4f,0},
		{0.4f,0}
	};

	// Use this for initialization
	void Start () {
		// Start must run before Action, PlayForward, PlayReverse or SetAniDuration, since all of
		// them use these cached references.
		_twRing1 = transform.FindChild ("Ring1").GetComponent<TweenRotation> ();
		_twRing2 = transform.FindChild ("Ring2").GetComponent<TweenRotation> ();
		_goMain  = transform.FindChild ("Parts/Main").gameObject;
		_twMain = _goMain.GetComponent<TweenScale>();
		
		_goMask = transform.FindChild ("Parts/Main/Mask").gameObject;
		_goLeft = transform.FindChild ("Parts/Left").gameObject;
		_twLeft = _goLeft.GetComponent<TweenPosition>();
		_goRight = transform.FindChild ("Parts/Right").gameObject;
		_twRight = _goRight.GetComponent<TweenPosition>();
		_goUp = transform.FindChild ("Parts/Up").gameObject;
		_twUp = _goUp.GetComponent<TweenPosition>();
		_goNumBg = transform.FindChild ("Parts/NumBg").gameObject;
		_twNumBg = _goNumBg.GetComponent<TweenScale>();

		_goCost = transform.FindChild ("Cost").gameObject;

		_goRing1 = _twRing1.gameObject;
		_goRing2 = _twRing2.gameObject;

		Action (isSelf, true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void PrepareSprite( bool self ) {
		// Sprite names follow '{id}_{part}', with a '_red' suffix for self; for example, cannonId
		// 3 with self true gives '3_main_red'.
		_goMain.GetComponent<UISprite> ().spriteName = self ? string.Format ("{0}_main_red", cannonId) : string.Format ("{0}_main", cannonId);
		_goLeft.GetComponent<UISprite> ().spriteName = self ? string.Format ("{0}_left_red", cannonId) : string.Format ("{0}_left", cannonId);
		_goRight.GetComponent<UISprite> ().spriteName = self ? string.Format ("{0}_right_red", cannonId) : string.Format ("{0}_right", cannonId);

		// Only cannon ids 4 and 5 have a number background sprite; every other id gets a null
		// sprite name.
		if (cannonId == 4 || cannonId == 5) {
			_goNumBg.GetComponent<UISprite> ().spriteName = self ? string.Format ("{0}_num_bg_red", cannonId) : string.Format ("{0}_num_bg", cannonId);
		} else {
			_goNumBg.GetComponent<UISprite> ().spriteName = null;
		}
	}

	/// <summary>
	/// Action the specified self and forward.
	/// </summary>
	/// <param name="self">If set to <c>true</c> isSelf.</param>
	public void Action( bool self, bool forward ) {
		if (forward) {
			PrepareSprite(self);
		}
		
		if (forward) {
			// A self cannon plays the slow path (fast = false) and others the fast path; the
			// reverse path always passes fast = false.
			Utils.GetMain ().StartCoroutine (PlayForward (!self));
		} else {
			Utils.GetMain ().StartCoroutine (PlayReverse (false));
		}
	}

	public IEnumerator PlayForward( bool fast ) {

		// Both branches give zero, so every wait in this sequence lasts zero seconds and each step
		// resumes on a later frame.
		float interval = fast ? 0 : 0f;
		SetAniDuration ( fast );

		// Each ring spins 1440 degrees, four full turns, over 1.2 seconds at constant speed. From
		// and to are set again after Begin so the spin always starts at zero.
		TweenRotation ring1Tween = TweenRotation.Begin(_goRing1, 1.2f, Quaternion.Euler(0,0,1440f));
		ring1Tween.from = new Vector3(0,0,0);
		ring1Tween.to = new Vector3(0,0,1440f);
		ring1Tween.method = UITweener.Method.Linear;
		
		{
			TweenRotation ringTween = TweenRotation.Begin(_goRing2, 1.2f, Quaternion.Euler(0,0,1440f));
			ringTween.from = new Vector3(0,0,0);
			ringTween.to = new Vector3(0,0,1440f);
			ringTween.method = UITweener.Method.Linear;
			yield return new WaitForSeconds (interval);
		}
		
		{
			// A null check here also catches a destroyed object under Unity's comparison, which
			// ends the sequence early.
			if (_goMask == null) {
				yield break;
			}
			// The mask is hidden and the main body scaled up before any side part is shown.
			_goMask.SetActive( false );

			_twMain.PlayForward ();
			
			yield return new WaitForSeconds (interval);
		}
		
		{
			if (_goLeft == null) {
				yield break;
			}
			
			_goLeft.SetActive( true );
			_twLeft.PlayForward ();
			_goRight.SetActive( true );
			_twRight.PlayForward ();
			_goUp.SetActive( true );
			_twUp.PlayForward();
			yield return new WaitForSeconds (interval);
		}
		
		{
			if (_goNumBg == null) {
				yield break;
			}
			
			// Cost is shown last, together with the number background.
			_goNumBg.SetActive ( true );
			_twNumBg.PlayForward ();
			
			_goCost.SetActive (true);
		}
	}

	/// <summary>
	/// Plays the reverse.
	/// </summary>
	/// <returns>The reverse.</returns>
	/// <param name="fast">If set to <c>true</c> fast.</param>
	public IEnumerator PlayReverse( bool fast ) {
		
		float delay = fast ? 0 : 0.5f;
		
		SetAniDuration (fast);
		
		// Parts are hidden at once rather than tweened back, and no wait is yielded, so the whole
		// reverse finishes on the coroutine's first step. The mask is shown again to cover the
		// main body.
		_goCost.SetActive (false);
		
		{
			if (_goNumBg == null) {
				yield break;
			}
			
			_goNumBg.SetActive( false );
			
			if (_goLeft == null) {
				yield break;
			}
			
			_goLeft.SetActive( false );
			_goRight.SetActive( false );
			_goUp.SetActive( false );
			_goMask.SetActive( true );
		}

		Debug.Log("PlayReverse Ani Complete");
	}

	/// <summary>
	/// Sets the ani duration.
	/// </summary>
	/// <param name="fast">If set to <c>true</c> fast.</param>
	void SetAniDuration( bool fast ) {
		// Column 0 of the table is read, so each tween gets 0.4 seconds whichever value fast has.
		int index = 0;


		_twRight.duration = _aniDuration[0, index];
		_twRing2.duration = _aniDuration[1, index];
		_twMain.duration = _aniDuration[2, index];
		_twLeft.duration = _aniDuration[3, index];
		_twRight.duration = _aniDuration[4, index];
		_twUp.duration = _aniDuration[5, index];
		_twNumBg.duration = _aniDuration[6, index];


	}

	public void Fire() {
		Utils.GetMain ().StartCoroutine (PlayFire ());
	}

	//发射
	public IEnumerator PlayFire(){
		// The top part drops 30 units, from y 100 to 70, in 0.125 seconds, then returns to y 100
		// over the same time. That start is a constant, not the part's current position.
		Vector3 start = new Vector3(0f, 100f, 0f);
		{
			Vector3 end = new Vector3(start.x, start.y - 30f, start.z);
			TweenPosition.Begin(_goUp, 0.125f,end);
			yield return new WaitForSeconds(0.125f);
		}
		// The check comes after the wait, so a part destroyed during it stops the return move.
		if(null == _goUp)
			yield break;
		TweenPosition.Begin(_goUp, 0.125f,start);
	}
}
