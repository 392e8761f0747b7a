/*
 * Slot for an owned prop. Its IsShow and IsSelect setters store their flag and call UpdateUIState,
 * which sets every widget from both flags. A shown slot has its icon, count, light background and
 * enabled button, plus selectBg or normalBg depending on selection. A hidden slot keeps only
 * normalBg and a disabled button, and its selection flag is kept for the next time it is shown.
 */
using UnityEngine;

public class PropItemUI : MonoBehaviour {
    public UIButton PropGoodBtn;
    public UISprite Icon;
    public UISprite  normalBg;
    public UISprite selectBg;
    public UISprite lightBg;
    public UILabel PropGoodNum;
    public int PropGoodId;
    public string PropGoodName;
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

    private void UpdateUIState()
    {
        if (_isShow)
        {
            Icon.gameObject.SetActive(true);
            selectBg.gameObject.SetActive(isSelect);
            normalBg.gameObject.SetActive(!isSelect);
            PropGoodNum.gameObject.SetActive(true);
            lightBg.gameObject.SetActive(true);
            PropGoodBtn.enabled = true;
        }
        else
        {
            Icon.gameObject.SetActive(false);
            selectBg.gameObject.SetActive(false);
            normalBg.gameObject.SetActive(true);
            PropGoodNum.gameObject.SetActive(false);
            lightBg.gameObject.SetActive(false);
            PropGoodBtn.enabled = false;
        }
    }
}
