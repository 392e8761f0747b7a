/*
 * Builds the hall's left panel from a prefab and switches it between a ranking tab and an
 * announcement tab. InitData attaches the panel under HallView.ViewLevel0, finds both sub-panels
 * and buttons, and starts on the ranking tab. Each click handler styles its own button as chosen
 * through SetUIB, restores the other button's normal, hover and pressed sprites, recolours both
 * labels and swaps which panel is active.
 */
using UnityEngine;

public class LeftAnnounceRankView : ViewBase
{


	private GameObject _leftPanel;
	private GameObject _RankPanel;
	private GameObject _AnnoPanel;
	private UIButton _btnRank;
	private UIButton _btnAnnounce;

	public LeftAnnounceRankView ()
	{
	}
	
	public override void PostInit()
	{
		// Ties this view to scene level 1.
		SetSceneLevel (1);

		
	}
	
	protected override void LevelInit()
	{
		// Each call creates a new instance of the prefab.
		InitData();
	}
	
	
	public  void InitData()
	{
		Debug.Log ("LeftSelect------------->InitData1");

		_leftPanel = MonoBehaviour.Instantiate (Resources.Load ("Prefabs/UI/Hall/1-Left")) as GameObject;
		_leftPanel.transform.parent = HallView.ViewLevel0.transform;
		_leftPanel.transform.localPosition = new Vector3 (-8, -33, 0);
		_leftPanel.transform.localRotation = Quaternion.identity;
		_leftPanel.transform.localScale = Vector3.one;

		_RankPanel = _leftPanel.transform.FindChild ("RankPanel").gameObject;
		_AnnoPanel = _leftPanel.transform.FindChild ("AnnoPanel").gameObject;

		_btnRank = _leftPanel.transform.FindChild ("BtnRank").GetComponent<UIButton> ();
		EventDelegate.Add (_btnRank.onClick, RankOnClick);
		
		_btnAnnounce = _leftPanel.transform.FindChild ("BtnAnn").GetComponent<UIButton> ();
		EventDelegate.Add (_btnAnnounce.onClick, AnnoOnClick);

		_RankPanel.SetActive (true);
		_AnnoPanel.SetActive (false);
		Debug.Log ("LeftSelect------------->InitData2");
		
		
	}
	private void RankOnClick()
	{

		SetUIB (_btnRank, "btn_rank_choose");
		// The labels use NGUI colour markup, [rrggbb]text[-]: ffd200 marks the chosen tab and
		// FFFFFF the other one.
		_btnRank.transform.FindChild ("Label").GetComponent<UILabel> ().text = string.Format ("[{0}]{1}[-]", "ffd200", "盈利榜");
		_btnAnnounce.transform.FindChild ("Label").GetComponent<UILabel> ().text = string.Format ("[{0}]{1}[-]", "FFFFFF", "公告");

		_btnAnnounce.normalSprite = "btn_rank_unchoose";
		_btnAnnounce.hoverSprite = "btn_rank_hover";
		_btnAnnounce.pressedSprite = "btn_rank_click";

		_RankPanel.SetActive (true);
		_AnnoPanel.SetActive (false);
	}
	private void AnnoOnClick()
	{
		SetUIB (_btnAnnounce, "btn_rank_choose");
		_btnAnnounce.transform.FindChild ("Label").GetComponent<UILabel> ().text = string.Format ("[{0}]{1}[-]", "ffd200", "公告");
		_btnRank.transform.FindChild ("Label").GetComponent<UILabel> ().text = string.Format ("[{0}]{1}[-]", "FFFFFF", "盈利榜");

		_btnRank.normalSprite = "btn_rank_unchoose";
		_btnRank.hoverSprite = "btn_rank_hover";
		_btnRank.pressedSprite = "btn_rank_click";

		_RankPanel.SetActive (false);
		_AnnoPanel.SetActive (true);
	}
	/// <summary>
	/// Puts one sprite name on the sprite and on all four button states, so the chosen button looks
	/// the same whether it is hovered, pressed or disabled.
	/// </summary>
	public void SetUIB(UIButton uib,string name)
	{
		UISprite sprite = uib.GetComponent<UISprite> ();
		sprite.spriteName = name;
		uib.normalSprite = name;
		uib.hoverSprite = name;
		uib.pressedSprite = name;
		uib.disabledSprite = name;
	}
}
