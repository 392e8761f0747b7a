/*
 * Shows each in-game guide tip at most once and passes its text to the TipsView singleton for
 * display. SetTipsDisplay looks up the tip's text in Word.GameGuideTips, marks it as shown and
 * forwards it with the given positions to the view. The view is skipped in the loading scene.
 * SetTipsState only switches the view on or off. TipsView's Start must have run first, because its
 * Instance is null until then.
 */
using UnityEngine;

public class TipsCtrl {
	/// <summary>
	/// Built on first access to Instance; the constructor also assigns it.
	/// </summary>
	private static TipsCtrl instance = null;
	private string tipsText;
	public TipsType curTipsType;
	public const float intervalTime = 30.0f;
	/// <summary>
	/// One flag per tip, indexed by the TipsType value cast to int; true means the tip was already
	/// shown.
	/// </summary>
	public bool[] bNShowTips = new bool[11];
	/// <summary>
	/// Set to false each time a new tip is accepted; the shown code never sets it back to true.
	/// </summary>
	public bool bCanShowNextTips =true;

	TipsCtrl()
	{
		
		instance = this;
		// Starts with every tip marked as not yet shown.
		System.Array.Clear(bNShowTips,0,bNShowTips.Length);
	}
	/// <summary>
	/// Lazily creates the single controller, so its shown-tip flags last as long as the instance
	/// does.
	/// </summary>
	public  static TipsCtrl Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new TipsCtrl();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Each case maps one tip type to a fixed slot in Word.GameGuideTips. For example, the first
	/// TIPS_MOUSE_HIT call sets tipsText to slot 1 and marks that flag, while a repeat call returns
	/// before the view or curTipsType is touched.
	/// </summary>
	public void SetTipsDisplay(TipsType tipsType,Vector3 pos,Vector3 ball_pos,bool bBallTrunOver)
	{
		switch(tipsType)
		{
		case TipsType.TIPS_START_GAME:
			if(bNShowTips[(int)TipsType.TIPS_START_GAME]){
				return;
			}
			tipsText = Word.GameGuideTips[0];
			bNShowTips[(int)TipsType.TIPS_START_GAME] = true;
			bCanShowNextTips = false;
			break;
		case TipsType.TIPS_MOUSE_HIT:
			if(bNShowTips[(int) TipsType.TIPS_MOUSE_HIT]){
				return;
			}
			tipsText = Word.GameGuideTips[1];
			bNShowTips[(int) TipsType.TIPS_MOUSE_HIT] = true;
			bCanShowNextTips = false;
			break;
		case TipsType.TIPS_FISH_DETAIL:
			if(bNShowTips[(int) TipsType.TIPS_FISH_DETAIL]){
				return;
			}
			tipsText = Word.GameGuideTips[2];
			bNShowTips[(int) TipsType.TIPS_FISH_DETAIL] = true;
			bCanShowNextTips = false;
			break;
		case TipsType.TIPS_DIMOND_FISH:
			if(bNShowTips[(int) TipsType.TIPS_DIMOND_FISH]){
				return;
			}
			tipsText = Word.GameGuideTips[3];
			bNShowTips[(int) TipsType.TIPS_DIMOND_FISH] = true;
			bCanShowNextTips = false;
			break;
		case TipsType.TIPS_CHANGE_BET:
			if(bNShowTips[(int) TipsType.TIPS_CHANGE_BET]){
				return;
			}
			tipsText = Word.GameGuideTips[4];
			bNShowTips[(int) TipsType.TIPS_CHANGE_BET] = true;
			bCanShowNextTips = false;
			break;
		case TipsType.TIPS_FISH_TRANSPARENT:
			if(bNShowTips[(int) TipsType.TIPS_FISH_TRANSPARENT]){
				return;
			}
			tipsText = Word.GameGuideTips[5];
			bNShowTips[(int) TipsType.TIPS_FISH_TRANSPARENT] = true;
			bCanShowNextTips = false;
			break;
		case TipsType.TIPS_MINIMAP:
			if(bNShowTips[(int) TipsType.TIPS_MINIMAP]){
				return;
			}
			tipsText = Word.GameGuideTips[6];
			bNShowTips[(int) TipsType.TIPS_MINIMAP] = true;
			bCanShowNextTips = false;
			break;
		case TipsType.TIPS_REPORT:
			if(bNShowTips[(int) TipsType.TIPS_REPORT]){
				return;
			}
			tipsText = Word.GameGuideTips[7];
			bNShowTips[(int) TipsType.TIPS_REPORT] = true;
			bCanShowNextTips = false;
			break;
		case TipsType.TIPS_JAKPOT:
			if(bNShowTips[(int) TipsType.TIPS_JAKPOT]){
				return;
			}
			tipsText = Word.GameGuideTips[8];
			bNShowTips[(int) TipsType.TIPS_JAKPOT] = true;
			bCanShowNextTips = false;
			break;
		case TipsType.TIPS_BOX:
			if(bNShowTips[(int) TipsType.TIPS_BOX]){
				return;
			}
			tipsText = Word.GameGuideTips[9];
			bNShowTips[(int) TipsType.TIPS_BOX] = true;
			bCanShowNextTips = false;
			break;
		case TipsType.TIPS_LOCK:
			if(bNShowTips[(int) TipsType.TIPS_LOCK]){
				return;
			}
			tipsText = Word.GameGuideTips[10];
			bNShowTips[(int) TipsType.TIPS_LOCK] = true;
			bCanShowNextTips = false;
			break;
		// An unlisted type leaves tipsText and the flags unchanged, so the previous text is shown
		// again and curTipsType still takes the new type.
		default:
			break;
		}
		// No guide tips are drawn in the loading scene, but the flag stays set, so that tip will
		// not appear later.
		if( UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != (int)SceneIdx.LOADING_SCENE )
		{
			TipsView.Instance.ShowGameGuideTips(tipsText,pos,ball_pos,bBallTrunOver);
		}
		// Reached only for a tip shown for the first time or an unlisted type.
		curTipsType = tipsType;
	}

	public void SetTipsState(bool bShow){
		TipsView.Instance.SetDisplay (bShow);
	}

}
