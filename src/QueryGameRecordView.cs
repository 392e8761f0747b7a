/*
 * Builds the game-record window from a prefab on first request, fills its rows from the model's
 * RoomList, and destroys the window after it has stayed hidden for maxLiveTime seconds. Hall
 * events drive it: CMD_HALL_QUERY_GAME_RECORD opens the window, CMD_HALL_SHOW_QUERY_GAME_RECORD
 * fills rows, and WINDOW_CLOSE hides it. Row objects are pooled in roomList and resized to the
 * record count. Each row is named "room_" plus its roomId so the detail button can read the id
 * back. Curtain enable and disable events are posted in pairs around showing and hiding.
 */
using System.Collections.Generic;
using UnityEngine;

public class QueryGameRecordView : ViewBase
{
    private QueryGameRecordModel _model;
    private GameObject _goQuerObj;
    private GameObject _windows;
    private UIButton cancleBtn;
    private UIScrollView contentScorllView;
    private Transform itemParent;
    private GameObject itemTemple;
    private GameObject emptyTips;
    private List<GameObject> roomList;
    /// <summary>
    /// Countdown set to maxLiveTime on each show. Update lowers it only while the window is hidden.
    /// </summary>
    private float curLiveTime;
    private float maxLiveTime = 60f;

    public QueryGameRecordView() { }

    public override void PostInit()
    {
        _model = GetModel<QueryGameRecordModel>();
        SetSceneLevel(1);
        EventManager.RegisterEvent(Evt.CMD_HALL_QUERY_GAME_RECORD, this);
        EventManager.RegisterEvent(Evt.CMD_HALL_SHOW_QUERY_GAME_RECORD, this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);
    }

    protected override void LevelInit()
    {

    }

    public override void Update()
    {
        // With the default 60, a window hidden and left closed is destroyed about 60 seconds
        // later. Reopening it before then refills the timer.
        if (curLiveTime > 0 && _goQuerObj != null && !_goQuerObj.activeSelf)
        {
            curLiveTime -= Time.deltaTime;
            if (curLiveTime <= 0)
            {
                // Unity's overloaded == makes the destroyed reference compare equal to null, so
                // the next open rebuilds the window. The timer stays at or below zero, so the
                // countdown stops.
                GameObject.Destroy(_goQuerObj);
            }
        }
    }

    private void InitQueryGameRecordUI()
    {
        curLiveTime = 0;
        if (_goQuerObj == null)
        {
            var obj = Resources.Load("Prefabs/UI/Hall/QueryGameRecord") as GameObject;
            _goQuerObj = GameObject.Instantiate(obj) as GameObject;
            // GameObject.Find returns null if this path is absent, and reading .transform on it
            // then throws.
            _goQuerObj.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
            _goQuerObj.transform.localScale = Vector3.one;
            _goQuerObj.transform.localRotation = Quaternion.identity;
            _goQuerObj.transform.localPosition = Vector3.one;
            // Starts inactive so ShowQueryGameRecordUI takes its enable path, which posts the
            // curtain and starts the timer.
            _goQuerObj.gameObject.SetActive(false);
            obj = null;

            emptyTips = _goQuerObj.transform.FindChild("Tips").gameObject;
            cancleBtn = _goQuerObj.transform.FindChild("ButtonCancel").GetComponent<UIButton>();
            // Clearing first keeps exactly one close handler on the button.
            cancleBtn.onClick.Clear();
            EventDelegate.Add(cancleBtn.onClick, HideQueryGameRecordUI);

            _windows = _goQuerObj.transform.FindChild("windows").gameObject;
            contentScorllView = _windows.transform.FindChild("Content/RoomList").GetComponent<UIScrollView>();
            itemParent = contentScorllView.transform.FindChild("list").transform;
            itemTemple = contentScorllView.transform.FindChild("roomItemTemple").gameObject;
            // Clones copy this inactive state; rows become visible only once InitRoomListData
            // fills them.
            itemTemple.gameObject.SetActive(false);
            roomList = new List<GameObject>();
        }
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_HALL_SHOW_QUERY_GAME_RECORD:
                // Record data that arrives before the window exists is dropped; opening the window
                // only toggles the empty tip.
                if (_goQuerObj != null)
                { 
                    InitRoomListData(); 
                }
                break;
            case Evt.CMD_HALL_QUERY_GAME_RECORD:
                ShowQueryGameRecordUI();
                break;
            case Evt.WINDOW_CLOSE:
                HideQueryGameRecordUI();
                break;
            default:
                break;
        }
    }
    protected override void LevelQuit()
    {
        // Drops the reference without destroying it and stops the countdown.
        _goQuerObj = null;
        curLiveTime = 0f;
    }

    private void ShowQueryGameRecordUI()
    {
        if (_goQuerObj == null)
        {
            InitQueryGameRecordUI();
        }
        // Acts only on the hidden-to-shown change, so repeated open events post one curtain and
        // keep the pairing with HideQueryGameRecordUI.
        if (!_goQuerObj.gameObject.activeSelf)
        {
            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
            _goQuerObj.gameObject.SetActive(true);
            curLiveTime = maxLiveTime;
        }
        ShowContent();
    }
    private void HideQueryGameRecordUI()
    {
        if (_goQuerObj != null && _goQuerObj.gameObject.activeSelf)
        {
            _goQuerObj.gameObject.SetActive(false);
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        }
    }

    private void InitRoomListData()
    {
        List<QueryPrivateRoomInfo> recordList = _model.RoomList;
        // After resizing, roomList and recordList have equal length, so index i refers to the same
        // record in both.
        InitRoomListCount(recordList.Count);
        ShowContent();
        for (int i = 0; i < roomList.Count; i++)
        {
            if (roomList[i] != null)
            {
                // The five-character "room_" prefix is stripped again in RoomDetailButtonOnClick.
                roomList[i].name = "room_" + recordList[i].roomId;
                roomList[i].transform.FindChild("time").GetComponent<UILabel>().text = Utils.Stamp2Time(recordList[i].time).ToString("yyyy/MM/dd  HH:mm");
                roomList[i].transform.FindChild("name").GetComponent<UILabel>().text = Utils.GetSubString(recordList[i].nickName, 10, "...", true, false);
                UILabel msg = roomList[i].transform.FindChild("profiy").GetComponent<UILabel>();
                if (recordList[i].md > 0)
                {
                    // The [317BAC]…[-] wrapper is NGUI colour markup. Positive amounts get an
                    // explicit plus sign, and zero is shown bare.
                    msg.text = string.Format("[317BAC]+{0}[-]", Utils.FormatMoneyWithOutMoneyChar(recordList[i].md.ToString()));
                }
                else if (recordList[i].md == 0)
                {
                    msg.text = "[317BAC]0[-]";
                }
                else
                {
                    msg.text = string.Format("[317BAC]-{0}[-]", Utils.FormatMoneyWithOutMoneyChar(recordList[i].md.ToString()));
                }
                UIButton infoBtn = roomList[i].transform.FindChild("detailBtn").GetComponent<UIButton>();
                infoBtn.onClick.Clear();
                EventDelegate.Add(infoBtn.onClick, RoomDetailButtonOnClick);
                roomList[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Grows or shrinks the pool to realNum. Example: with 3 rows and realNum 5, clones are added
    /// at indices 3 and 4. With 3 rows and realNum 1, rows 1 and 2 are destroyed and RemoveRange(1,
    /// 2) drops them.
    /// </summary>
    private void InitRoomListCount(int realNum)
    {
        if (realNum > roomList.Count)
        {
            for (int i = roomList.Count; i < realNum; i++)
            {
                GameObject roomItem = GameObject.Instantiate(itemTemple) as GameObject;
                roomItem.transform.parent = itemParent;
                roomItem.transform.localRotation = Quaternion.identity;
                roomItem.transform.localScale = Vector3.one;
                // Rows sit 84 units apart by index, so index 4 lands at y = -336, and rows that
                // are kept hold their places.
                roomItem.transform.localPosition = new Vector3(0, -84 * i, 0);
                roomItem.gameObject.SetActive(false);
                roomList.Add(roomItem);
            }
        }
        else if (realNum < roomList.Count)
        {
            for (int i = realNum; i < roomList.Count; i++)
            {
                GameObject.Destroy(roomList[i]);
            }
            roomList.RemoveRange(realNum, roomList.Count - realNum);
        }
        // Scrolls the list back to its start after the row count changes.
        contentScorllView.ResetPosition();
    }

    private void ShowContent()
    {
        // An empty RoomList shows the tip and hides the list window.
        bool contentOrNot = _model.RoomList.Count > 0;
        _windows.gameObject.SetActive(contentOrNot);
        emptyTips.gameObject.SetActive(!contentOrNot);
    }
    private void RoomDetailButtonOnClick()
    {
        // The clicked button's parent is the row, so "room_1234" yields "1234".
        string name = UIButton.current.transform.parent.name;
        string strInfo = name.Substring(5, name.Length - 5);
        if (!string.IsNullOrEmpty(strInfo))
        {
            EventManager.PostEvent(Evt.CMD_HALL_QUERY_ONE_ROOM_GAME_RECORD, strInfo);
            // Hides only after posting, so the detail request goes out first.
            HideQueryGameRecordUI();
        }
        else
        {
            Debug.LogError("roomId is null");
        }
    }
}
