/*
 * Widget references for one shop item slot whose look follows two flags. Setting IsShow or
 * IsSelect stores the value and re-applies every widget's visibility from both flags, so the two
 * can be set in any order. A hidden slot shows only its normal background and disables its button,
 * whatever IsSelect holds.
 */
using UnityEngine;

public class PropGoodItemUI : MonoBehaviour {
    public UIButton PropGoodBtn;
    public UISprite Icon;
    public UILabel propGoodName;
    public UILabel propGoodCostLbl;
    public UISprite lightBg;
    public UISprite normalBg;
    public UISprite selectBg;
    public UISprite slectTag;
    public UISprite unSlectTag;
    public UISprite diamonTag;
    public int      propGoodId;
    public string PropGoodDescription;

    private bool _isShow;
    private bool isSelect;

    public bool IsShow
   {
        set 
		{
            _isShow = value;
            UpdateUIState();
        }
        get
        {
            return _isShow;
        }
   }

    public bool IsSelect
    {
        set
        {
            isSelect = value;
            UpdateUIState();
        }
        get
        {
            return isSelect;
        }
    }

    /// <summary>
    /// Every widget field is used without a null check, so all of them must be assigned before
    /// either flag is set.
    /// </summary>
    private void UpdateUIState()
    {
		if(_isShow)
		{
			Icon.gameObject.SetActive(true);
			// While the slot is shown, each selection pair is exclusive: IsSelect true shows
			// selectBg and slectTag and hides normalBg and unSlectTag, and false does the reverse.
			selectBg.gameObject.SetActive(isSelect);
			normalBg.gameObject.SetActive(!isSelect);
			slectTag.gameObject.SetActive(isSelect);
			unSlectTag.gameObject.SetActive(!isSelect);
			propGoodName.gameObject.SetActive(true);
			lightBg.gameObject.SetActive(true);
			diamonTag.gameObject.SetActive(true);
			propGoodCostLbl.gameObject.SetActive(true);
			PropGoodBtn.enabled = true;

		}
		else
		{
			Icon.gameObject.SetActive(false);
			selectBg.gameObject.SetActive(false);
			normalBg.gameObject.SetActive(true);
			slectTag.gameObject.SetActive(false);
			unSlectTag.gameObject.SetActive(false);
			diamonTag.gameObject.SetActive(false);
			propGoodCostLbl.gameObject.SetActive(false);
			lightBg.gameObject.SetActive(false);
			propGoodName.gameObject.SetActive(false);
            
			PropGoodBtn.enabled = false;
		}
    }

}
