/*
 * Shows a customer-service panel when CMD_HALL_SHOW_CUSTOMSERVICE_PANEL arrives, building it from
 * its prefab on first use. Opening raises the curtain at 0.8 alpha and starts a 60-second
 * lifetime. Closing hides the panel and lowers the curtain. Update counts that lifetime down only
 * while the panel is hidden and destroys it at zero, so the next request builds it again.
 * LevelQuit drops the reference when the scene level ends.
 */
using UnityEngine;

public class CustomerServiceView : ViewBase
{
    GameObject _customServiceObj;

    UIButton closeBtn;
    private float maxLiveTime = 60f;
    private float curLiveTime;

    public CustomerServiceView() { }

    public override void PostInit()
    {
        SetSceneLevel(1);
        EventManager.RegisterEvent(Evt.CMD_HALL_SHOW_CUSTOMSERVICE_PANEL, this);
        return;
    }

    /// <summary>
    /// Left empty because the panel is created on demand in InitServiceUI.
    /// </summary>
    protected override void LevelInit()
    { 
    
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitServiceUI()
    {
        if (_customServiceObj == null)
        {
            GameObject go = Resources.Load("Prefabs/UI/Hall/CustomerService") as GameObject;

            _customServiceObj = GameObject.Instantiate(go) as GameObject;
            _customServiceObj.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
            _customServiceObj.transform.localScale = Vector3.one;
            _customServiceObj.transform.localRotation = Quaternion.identity;
            _customServiceObj.transform.localPosition = Vector3.zero;
            _customServiceObj.gameObject.SetActive(false);
            closeBtn = _customServiceObj.transform.FindChild("closeBtn").GetComponent<UIButton>();

            EventDelegate.Add(closeBtn.onClick, CloseCustomServicePanel);
        }
    }

    protected override void SafeProcessEvent(Evt evt, System.Object param)
    {
        switch (evt)
        {
            case Evt.CMD_HALL_SHOW_CUSTOMSERVICE_PANEL:
                {
                    ShowCustomServicePanel();
                    break;
                }
        }
    }
    protected override void LevelQuit()
    {
        _customServiceObj = null;
    }

    public override void Update()
    {
        // The countdown only runs while the panel exists but is hidden. Reopening resets it to 60
        // seconds, so the panel is destroyed only after 60 seconds hidden.
        if (curLiveTime > 0 && _customServiceObj != null && !_customServiceObj.activeSelf)
        {
            curLiveTime -= Time.deltaTime;
            if (curLiveTime <= 0)
            {
                // After Destroy, Unity's == null check reports true. That stops this countdown and
                // makes the next ShowCustomServicePanel rebuild the panel.
                GameObject.Destroy(_customServiceObj);
            }
        }
    }

    /// <summary>
    /// 显示客服面板
    /// </summary>
    private void ShowCustomServicePanel()
    {
        if (_customServiceObj == null)
        {
            InitServiceUI();
        }

        // When the panel is already open, a repeat request neither raises the curtain again nor
        // resets the timer.
        if (!_customServiceObj.activeSelf)
        {
            // A non-null argument makes CurtainView use 0.8 alpha instead of 0.5.
            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, 0.8f);
            _customServiceObj.gameObject.SetActive(true);
            curLiveTime = maxLiveTime;

        }
    }

    private void CloseCustomServicePanel()
    {
        if (_customServiceObj != null & _customServiceObj.activeSelf)
        {
            // Hiding the panel here is also what starts the lifetime countdown in Update.
            _customServiceObj.gameObject.SetActive(false);
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);

        }
    }
}
