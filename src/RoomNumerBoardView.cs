/*
 * Runs a six-digit on-screen keypad for entering a room number. A CMD_SHOW_ROOM_NUMER_KEYBOARD
 * event carries an EnterRoomNumerInfo, which sets the title, tip, starting digits and a validation
 * callback. The panel is built from a prefab on first use and is hidden, not destroyed, on close,
 * WINDOW_CLOSE or CMD_DISABLE_CURTAIN. Update destroys it only after it has stayed hidden for 60
 * seconds. Showing the panel posts CMD_ENABLE_CURTAIN and hiding it posts CMD_DISABLE_CURTAIN.
 */
using System;
using UnityEngine;

/// <summary>
/// Request for the keypad: the game id picks the title and tip, currentNum fills the starting
/// digits, and callBack returns true to accept the entry and close the keypad.
/// </summary>
public class EnterRoomNumerInfo
{
    /// <summary>
    /// 游戏ID
    /// </summary>
    public int gameId;
    /// <summary>
    /// 当前的路不号码
    /// </summary>
    public string currentNum;
    /// <summary>
    /// 回调
    /// </summary>
    public Func<string, bool> callBack;
    public EnterRoomNumerInfo(int _type, Func<string, bool> _callBack, string _currentNum = "")
    {
        this.gameId = _type;
        this.callBack = _callBack;
        this.currentNum = _currentNum;
    }
}

public class RoomNumerBoardView : ViewBase
{
    private GameObject keyBoardPanel;
    private UILabel[] keyBoardLabels;
    private GameObject numItemsObj;
    private UIButton keyBoardOkBtn;
    private UIButton keyBoardClearBtn;
    private UIButton keyBoardCloseBtn;
    private UISprite title;
    private UILabel tipLabel;


    private EnterRoomNumerInfo currentEnterInfo;

    /// <summary>
    /// Caps both the typed digits and the number of display labels at 6.
    /// </summary>
    private int maxCout = 6;
    private string keyBoardStr = string.Empty;

    /// <summary>
    /// Seconds left before a hidden panel is destroyed; it counts down only while the panel exists
    /// and is inactive.
    /// </summary>
    private float curLiveTime;

    private string fishTips = "瞄准大鱼盈利更高哦～";
    private string goldCointips = "猜对了可以获得悬赏奖金哦～";

    private float maxLiveTime = 60;

    public override void PostInit()
    {
        this.SetSceneLevel(1);
        EventManager.RegisterEvent(Evt.CMD_SHOW_ROOM_NUMER_KEYBOARD, this);
        EventManager.RegisterEvent(Evt.CMD_DISABLE_CURTAIN, this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);
    }

    protected override void LevelInit()
    {

    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_SHOW_ROOM_NUMER_KEYBOARD:
                EnterRoomNumerInfo info = param as EnterRoomNumerInfo;
                if (info != null)
                {
                    ShowKeyBoardPanel(info);
                }
                break;
            case Evt.WINDOW_CLOSE:
                HideKeyBoardPanel();
                break;
            case Evt.CMD_DISABLE_CURTAIN:
                HideKeyBoardPanel();
                break;
            default:
                break;
        }

     
    }

    protected override void LevelQuit()
    {
        // Drops the reference and stops the countdown, so the next show builds the panel again.
        keyBoardPanel = null;
        curLiveTime = 0;
    }

    public override void Update()
    {      
        // Example: after the panel is shown and then hidden, 60 seconds of frames with the panel
        // still hidden bring the timer to 0 and destroy it.
        if (curLiveTime > 0 && keyBoardPanel != null && !keyBoardPanel.activeSelf)
        {
            curLiveTime -= Time.deltaTime;
            if (curLiveTime <= 0) {
                UnityEngine.Object.Destroy(keyBoardPanel);
                keyBoardPanel = null;
                curLiveTime = 0;
            }
        }
    }
 

    private void InitKeyBoardUI()
    {
        curLiveTime = 0;
        if (keyBoardPanel == null)
        {          
        	GameObject prefabObj = Resources.Load("Prefabs/UI/shared/RoomNumerBoard") as GameObject;
            keyBoardPanel = GameObject.Instantiate(prefabObj) as GameObject;
            keyBoardPanel.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
            keyBoardPanel.transform.localScale = Vector3.one;
            keyBoardPanel.transform.localRotation = Quaternion.identity;
            keyBoardPanel.transform.localPosition = Vector3.zero;
            keyBoardPanel.gameObject.SetActive(false);
            title = keyBoardPanel.transform.FindChild("title/name").GetComponent<UISprite>();
            tipLabel = keyBoardPanel.transform.FindChild("LeftPanel/tips").GetComponent<UILabel>();
            GameObject valueObj = keyBoardPanel.transform.FindChild("LeftPanel/content/values").gameObject;
            keyBoardLabels = new UILabel[maxCout];
            // Looks up children named value0 up to value5; any children past maxCout are ignored.
            for (int i = 0; i < valueObj.transform.childCount;++i)
            {
                if(i < maxCout)
                {
                    keyBoardLabels[i] = valueObj.transform.FindChild("value"+i.ToString()).GetComponent<UILabel>();
                }
            }

            numItemsObj = keyBoardPanel.transform.FindChild("rightPanel/NumItem").gameObject;
            for (int i = 0; i < numItemsObj.transform.childCount; ++i)
            {
                // Each digit button must be named "num" plus its index, since the click handler
                // reads the digit from that name.
                UIButton item = numItemsObj.transform.FindChild("num" + i.ToString()).GetComponent<UIButton>();
                EventDelegate.Add(item.onClick, KeyBoardNumButtonOnClick);
            }

            keyBoardOkBtn = keyBoardPanel.transform.FindChild("rightPanel/okBtn").GetComponent<UIButton>();
            EventDelegate.Add(keyBoardOkBtn.onClick, KeyBoardNunOkButtonOnClick);
            keyBoardClearBtn = keyBoardPanel.transform.FindChild("rightPanel/clearBtn").GetComponent<UIButton>();
            EventDelegate.Add(keyBoardClearBtn.onClick, KeyBoardClearButtonOnClick);
            keyBoardCloseBtn = keyBoardPanel.transform.FindChild("closeBtn").GetComponent<UIButton>();
            EventDelegate.Add(keyBoardCloseBtn.onClick, CloseKeyBoardButtonOnClick);
        }
    }

    /// <summary>
    /// 显示数字键盘
    /// </summary>
    /// <param name="info"></param>
    private void ShowKeyBoardPanel(EnterRoomNumerInfo info)
    {
        if (keyBoardPanel == null)
        {
            InitKeyBoardUI();
        }

        // A second show request while the keypad is already open is ignored, so its digits and
        // callback are kept.
        if (!keyBoardPanel.activeSelf && info != null)
        {
            // Game id 2 gets the bounty title and tip, and every other id gets the room-number
            // title and tip.
            if(info.gameId == 2)
            {
                title.spriteName = "word_jbxs";
                tipLabel.text = goldCointips;
            }
            else
            {
                title.spriteName = "word_roomadd";
                tipLabel.text = fishTips;
            }
            title.MakePixelPerfect();
            currentEnterInfo = info;
            keyBoardStr = info.currentNum;
            ShowKeyBoardContent(keyBoardStr);
            keyBoardPanel.gameObject.SetActive(true);
            // The lifetime restarts at each show, so the destroy countdown starts in full once the
            // panel is hidden.
            curLiveTime = maxLiveTime;

            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
        }
    }
    /// <summary>
    /// 隐藏数字键盘
    /// </summary>
    private void HideKeyBoardPanel()
    {
        if (keyBoardPanel != null && keyBoardPanel.activeSelf)
        {
            keyBoardStr = string.Empty;
            ShowKeyBoardContent(keyBoardStr);
            // Deactivating before posting matters: this view also handles CMD_DISABLE_CURTAIN, and
            // the nested HideKeyBoardPanel call then sees an inactive panel and does nothing.
            keyBoardPanel.gameObject.SetActive(false);

            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        }
    }
    /// <summary>
    /// 数字键盘数字键点击回调
    /// </summary>
    private void KeyBoardNumButtonOnClick()
    {
        UIButton btn = UIButton.current;
        // Takes the fourth character of the button name, so "num7" adds "7".
        string value = btn.name.Substring(3, 1);
        if (string.IsNullOrEmpty(keyBoardStr) || keyBoardStr.Length < maxCout)
        {
            keyBoardStr += value;
            ShowKeyBoardContent(keyBoardStr);
        }
    }
    /// <summary>
    /// 数字键盘数字的OK回调
    /// </summary>
    private void KeyBoardNunOkButtonOnClick()
    {
        if (currentEnterInfo != null && currentEnterInfo.callBack != null)
        {
            // A rejected input (false) keeps the keypad open with its digits.
            if (!currentEnterInfo.callBack(keyBoardStr))
            {
                return;
            }
        }

        // With no callback set, OK simply clears and hides the keypad.
        keyBoardStr = string.Empty;
        ShowKeyBoardContent(keyBoardStr);
        HideKeyBoardPanel();
    }
    /// <summary>
    /// 数字键盘数字的清空回调
    /// </summary>
    private void KeyBoardClearButtonOnClick()
    {
        if (string.IsNullOrEmpty(keyBoardStr))
        {
            return;
        }
        // Works as backspace and drops the last digit: "123" becomes "12".
        keyBoardStr = keyBoardStr.Substring(0, keyBoardStr.Length - 1);
        ShowKeyBoardContent(keyBoardStr);
    }
    /// <summary>
    /// 数字键盘数字的关闭回调
    /// </summary>
    private void CloseKeyBoardButtonOnClick()
    {
        HideKeyBoardPanel();
    }
    /// <summary>
    /// 显示数字键盘的输入数字
    /// </summary>
    /// <param name="contentStr"></param>
    private void ShowKeyBoardContent(string contentStr)
    {
        if(string.IsNullOrEmpty(contentStr))
        {
            for (int i = 0; i < keyBoardLabels.Length; ++i)
            {
                keyBoardLabels[i].text = string.Empty;
            }
        }
        else
        {
            for (int i = 0; i < keyBoardLabels.Length; ++i)
            {
                if (i < contentStr.Length)
                {
                    keyBoardLabels[i].text = contentStr[i].ToString();
                }
                else
                {
                    keyBoardLabels[i].text = string.Empty;
                }

            }
        }

        
    }

}
