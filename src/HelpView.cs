/*
 * Shows a help panel over the game in response to events, building it lazily from a Resources
 * prefab the first time it is asked for. ShowHelp pauses the game, raises the curtain and fills
 * the fish and cannon labels from fixed tables, scaled by the room's bet in scene 2. HideHelp
 * reverses the pause and the curtain. All methods share one panel instance, and Update destroys it
 * once it has sat hidden long enough, so the next ShowHelp rebuilds it through InitHelpUI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class HelpView : ViewBase
{
    private const string _bundleName = "Share-Help";
    private GameObject _goHelpBundle = null;
    private GameObject _goHelpIns = null;
    private UIButton _btnClose = null;

    private UIButton _fishBtn = null;
    private UIButton _cannonBtn = null;


    private bool currentIsFishModle = true;

    private List<GameObject> fishList = null;
    private UIScrollView fishScroll = null;
    private GameObject fishContent = null;
    private GameObject cannonContent = null;

    /// <summary>
    /// roomList and limit are parallel arrays. The index of the bet (betX times ten) in roomList
    /// picks how many leading fish items show a description instead of a value.
    /// </summary>
    private List<int> roomList = new List<int> { 1, 10,100,500,1000};
    private int[] limit = new int[] { 4, 3, 2, 1,0 };
    private const int cannonNum = 5;
    private int[] cannonValues = { 1, 2, 3, 5, 10 };

    /// <summary>
    /// Read from the end: item i of fishList shows fishCost[fishList.Count - 1 - i], so the list
    /// must have no more entries than this table (25).
    /// </summary>
    public int[] fishCost = { 20,20,30,40, 50, 60, 80, 100, 150, 200, 300, 500, 800, 1000, 1200, 1300, 1500, 1600, 1800, 2000, 5000, 6000, 7000, 8000, 10000 };

    /// <summary>
    /// Seconds a hidden panel is kept before Update destroys it; ShowHelp resets curLiveTime to
    /// this value.
    /// </summary>
    float maxLiveTime = 120f;
    float curLiveTime = 0f;

    public override void PostInit()
    {
        EventManager.RegisterEvent(Evt.CMD_SHOW_HELP, this);
        EventManager.RegisterEvent(Evt.CMD_HIDE_HELP, this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);
        EventManager.RegisterEvent(Evt.CMD_DOWNLOAD_HELP, this);
        EventManager.RegisterEvent(Evt.EXIT_CURRENT, this);

        List<int> levelList = new List<int>();
        levelList.Add(1);
        levelList.Add(2);
        // Ties the view to scene build indices 1 and 2, the same two that ShowHelp fills labels
        // for.
        SetSceneLevel(levelList);
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_SHOW_HELP:
                ShowHelp();
                break;
            case Evt.CMD_HIDE_HELP:
            case Evt.WINDOW_CLOSE:
                HideHelp();
                break;
            case Evt.EXIT_CURRENT:
                // Exiting calls HideHelp only while the panel is visible.
                if (_goHelpIns != null && _goHelpIns.activeSelf)
                {
                    HideHelp();
                }                
                break;
            case Evt.CMD_DOWNLOAD_HELP:
                break;
        }
    }

    protected override void LevelInit()
    {
        
    }

    protected override void LevelQuit()
    {
        // Dropping both references makes the next ShowHelp load the prefab again and build a new
        // instance.
        _goHelpIns = null;
        _goHelpBundle = null;
    }

    public override void Update()
    {
        // The countdown runs only while the panel is hidden, and stops once it reaches zero.
        // Example: if the panel is hidden for 50 s and then shown again, the timer returns to 120,
        // so the panel must then stay hidden 120 s in a row before it is destroyed.
        if (curLiveTime>0f&&_goHelpIns != null && !_goHelpIns.activeSelf )
        {
            curLiveTime -= UnityEngine.Time.deltaTime;
            if (curLiveTime <= 0f)
            {
                // The field is not cleared, but Unity's null comparison treats a destroyed object
                // as null, so ShowHelp's check calls InitHelpUI again.
                UnityEngine.Object.Destroy(_goHelpIns);
            }
        }
    }

    private void InitHelpUI()
    {
        if (_goHelpBundle == null)
        {
            // The prefab is cached, so only the first build loads it.
            _goHelpBundle = Resources.Load("Prefabs/UI/shared/Help") as GameObject;
        }
        _goHelpIns = Object.Instantiate(_goHelpBundle) as GameObject;
        _goHelpIns.transform.parent = GameObject.Find("/UI Root/Panel-Compatible/").transform;
        _goHelpIns.transform.localPosition = Vector3.zero;
        _goHelpIns.transform.localRotation = Quaternion.identity;
        _goHelpIns.transform.localScale = Vector3.one;
        // The panel starts hidden and only ShowHelp activates it, which keeps HideHelp's
        // activeSelf check paired with the pause.
        _goHelpIns.SetActive(false);

        _fishBtn = _goHelpIns.transform.FindChild("FishBtn").GetComponent<UIButton>();
        EventDelegate.Add(_fishBtn.onClick, FishButtonOnClick);

        _cannonBtn = _goHelpIns.transform.FindChild("CannonBtn").GetComponent<UIButton>();
        EventDelegate.Add(_cannonBtn.onClick, CannonButtonOnClick);

        _btnClose = _goHelpIns.transform.FindChild("closeBtn").GetComponent<UIButton>();

        fishList = new List<GameObject>();
        fishScroll = _goHelpIns.transform.FindChild("content/FishContent").GetComponent<UIScrollView>();
        fishContent = fishScroll.transform.FindChild("FishItem").gameObject;
        cannonContent = _goHelpIns.transform.FindChild("content/CannonContent").gameObject;

        // Children are kept in hierarchy order, which ShowHelp relies on when it maps item i to
        // fishCost counted from the end.
        for (int i = 0; i < fishContent.transform.childCount; i++)
        {
            fishList.Add(fishContent.transform.GetChild(i).gameObject);
        }

        EventDelegate.Add(_btnClose.onClick, () =>
        {
            HideHelp();
        });
    }
    private void ShowHelp()
    {
        if (null == _goHelpIns)
        {
            InitHelpUI();
        }
        Config.pause = true;
        EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN);
        _goHelpIns.gameObject.SetActive(true);
        curLiveTime = maxLiveTime;

        if (SceneManager.GetActiveScene().buildIndex == 1)
        {        
            for (int i = 0; i < fishList.Count; i++)
            {
                // limitIndex is 0 for the first limit[0] items (four). Those items show their
                // description, and later items show their value instead.
                int limitIndex = i < limit[0] ? 0 : -1;
                fishList[i].transform.FindChild("value").gameObject.SetActive(limitIndex != 0);
                fishList[i].transform.FindChild("descrip").gameObject.SetActive(limitIndex == 0);
                // Scene 1 shows a fixed tenth of the cost. With 25 items, item 0 reads
                // fishCost[24] = 10000 and shows 1000.
                fishList[i].transform.FindChild("value").GetComponent<UILabel>().text = (fishCost[fishList.Count - 1 - i] * 0.1f).ToString();               
            }
            for (int i = 0; i < cannonNum; i++)
            {
                cannonContent.transform.FindChild("connon" + (i + 1).ToString() + "/value").GetComponent<UILabel>().text = cannonValues[i].ToString();
            }
        }
        else if(SceneManager.GetActiveScene().buildIndex == 2)
        {
            // Example: betX 10 gives 100, which is found at roomList index 2. That gives a limit
            // of 2, so only the first two fish show descriptions.
            int currentBetNum = (int)(ModelMgr.GetModel<RoomModel>().betX*10);

            int roomIndex = roomList.IndexOf(currentBetNum);

  
            for (int i = 0; i < fishList.Count; i++)
            {
                int limitIndex = i < limit[roomIndex] ? 0 : -1;
                fishList[i].transform.FindChild("value").gameObject.SetActive(limitIndex != 0);
                fishList[i].transform.FindChild("descrip").gameObject.SetActive(limitIndex == 0);

               // Here the cost scales by betX directly. With betX 10 and 25 items, item 0 shows
               // 10000 × 10 = 100000.
               float cost = fishCost[fishList.Count - 1 - i] * ModelMgr.GetModel<RoomModel>().betX;
                fishList[i].transform.FindChild("value").GetComponent<UILabel>().text =cost.ToString();
            }
            for (int i = 0; i < cannonNum; i++)
            {
                // Cannon values multiply the tenfold bet, e.g. 100 × 5 = 500 for the fourth
                // cannon.
                cannonContent.transform.FindChild("connon" + (i + 1).ToString() + "/value").GetComponent<UILabel>().text = (currentBetNum * cannonValues[i]).ToString();               
            }
        }

        // Scrolls the fish list back to its start each time the panel opens.
        fishScroll.ResetPosition();

        // Every opening starts on the fish tab.
        SetCurrentModelType(true);
    }
    private void HideHelp()
    {
        if (null == _goHelpIns)
        {
            return;
        }
        // The pause is cleared and the curtain disabled only when the panel was actually shown.
        // This keeps them paired with ShowHelp, so a pause set elsewhere stays.
        if (_goHelpIns.activeSelf)
        {
            Config.pause = false;
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN);
            _goHelpIns.SetActive(false);
        }
    }

    private void FishButtonOnClick()
    {
        SetCurrentModelType(true);
    }

    private void CannonButtonOnClick()
    {
        SetCurrentModelType(false);
    }

    /// <summary>
    /// Switches tabs. Each button shows its select child when its tab is current and its normal
    /// child otherwise, and only the current tab's content stays active.
    /// </summary>
    private void SetCurrentModelType(bool isFishModel)
    {
        currentIsFishModle = isFishModel;
        _fishBtn.transform.FindChild("select").gameObject.SetActive(currentIsFishModle);
        _fishBtn.transform.FindChild("normal").gameObject.SetActive(!currentIsFishModle);

        _cannonBtn.transform.FindChild("select").gameObject.SetActive(!currentIsFishModle);
        _cannonBtn.transform.FindChild("normal").gameObject.SetActive(currentIsFishModle);

        fishScroll.gameObject.SetActive(currentIsFishModle);
        cannonContent.SetActive(!currentIsFishModle);
    }



}
