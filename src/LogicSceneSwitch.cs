/*
 * Lays out three background UI objects per background index and seat, and coordinates their
 * refresh around a scene switch. Start keeps the first instance as Instance, applies the layout
 * and subscribes to switch and background-number events. A switch start posts
 * ROOM_PARTYBONUS_STOP, and UpdateFillAmount posts ROOM_PARTYBONUS_RESUME when it ends. The public
 * coroutines rely on _uiObj as filled by InitData.
 */
using UnityEngine;
using System.Collections;

public class LogicSceneSwitch : MonoBehaviour, EventManager.EventProcessInterface
{

    private static LogicSceneSwitch instance;
    public static LogicSceneSwitch Instance { get { return instance; } }
    public static int numOfPic = 4;
    public static string SPRITE_NAME = "envBG_";
    const float zDeepText = -2.0f;
    const float zDeepWave = -1.5f;

    public static int picIndex = 0;
    private volatile bool _isSwitching = false;
    /// <summary>
    /// One row per background (four rows, matching numOfPic) and one column per entry of _uiObj, so
    /// _bgIdx must stay within 0..3.
    /// </summary>
    private Vector2[,] _cordinates = 
        {{new Vector2(175, 73), new Vector2(-299.95f, -8), new Vector2(12.78f, -42.4f)},
         {new Vector2(-235.89f, 59.1f), new Vector2(-126.95f, 156.4f), new Vector2(12.78f, -42.4f)},
         {new Vector2(11f, -136.9f), new Vector2(-348f, 34.4f), new Vector2(12.78f, -42.4f)},
         {new Vector2(-145.9f, -93.8f), new Vector2(-271.2f, -28.8f), new Vector2(12.78f, -42.4f)}};

    /// <summary>
    /// Same rows and columns as _cordinates; only background 3 tilts the second object, by 28.17
    /// degrees.
    /// </summary>
    private Quaternion[,] _rotation =
        {{Quaternion.Euler(new Vector3(0,0,0)), Quaternion.Euler(new Vector3(0,0,0)), Quaternion.Euler(new Vector3(0,0,0))},
         {Quaternion.Euler(new Vector3(0,0,0)), Quaternion.Euler(new Vector3(0,0,0)), Quaternion.Euler(new Vector3(0,0,0))},
         {Quaternion.Euler(new Vector3(0,0,0)), Quaternion.Euler(new Vector3(0,0,0)), Quaternion.Euler(new Vector3(0,0,0))},
         {Quaternion.Euler(new Vector3(0,0,0)), Quaternion.Euler(new Vector3(0,0,28.17f)), Quaternion.Euler(new Vector3(0,0,0))}};
    private bool _mirrorNeeded;
    private UISprite _bgSprite;
    private UISprite _tempSprite;
    private int _originalWidth;
    private GameObject wave;
    private GameObject[] _uiObj;
    private int _bgIdx;
    private PlayerModel _playerModel;
    // Use this for initialization


    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        if (_playerModel == null)
        {
            _playerModel = ModelMgr.GetModel<PlayerModel>();
        }
        InitData();
        EventManager.RegisterEvent(Evt.LOGIC_SCENCE_SWITCH_START, this);
        EventManager.RegisterEvent(Evt.LOGIC_SCENCE_SWITCH_END, this);
        EventManager.RegisterEvent(Evt.ROOM_BG_NO_UPDATE, this);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.ROOM_BG_NO_UPDATE:
                // InitData reads the background index to pick layout rows, so it runs again
                // with the new one.
                _bgIdx = (int)param;
                InitData();
                break;
            case Evt.LOGIC_SCENCE_SWITCH_START:
                // The party bonus is stopped only when no switch is flagged as running.
                if (!_isSwitching)
                {
                    //特殊事件停止
                    EventManager.PostEvent(Evt.ROOM_PARTYBONUS_STOP, null);
                }
                break;
            case Evt.LOGIC_SCENCE_SWITCH_END:
                if (_isSwitching)
                {
                    _isSwitching = false;
                }
                break;
            default:
                break;
        }
    }
    void InitData()
    {
        // A new array is made on every call; when bOnLookingModel is set its entries stay null,
        // which the null checks in UpdateUIPosition detect.
        _uiObj = new GameObject[3];
        // Seats above 1 negate positions on both axes, so row 0's first entry (175, 73) becomes
        // (-175, -73); the second object also turns a further 180 degrees, 28.17 becoming 208.17
        // on background 3.
        _mirrorNeeded = _playerModel.SeatId > 1 ? true : false;
        if (!_playerModel.bOnLookingModel)//镜头放大模式不执行右移动UI会导致UI消失
        {
            _uiObj[0] = GameObject.Find("UI Root/Panel-Background/UI/SceneInfo");
            _uiObj[1] = GameObject.Find("UI Root/Panel-Background/UI/PartyBonus");
            _uiObj[2] = GameObject.Find("UI Root/Panel-Background/UI/TreasuryBag");
            //调整左下角及右下角UI的坐标和方向
            for (int i = 0; i < 3; ++i)
            {
                Vector2 localPos = _cordinates[_bgIdx, i];
                if (_mirrorNeeded)
                {
                    localPos = new Vector2(localPos.x * -1, localPos.y * -1);
                }
                _uiObj[i].transform.localPosition = localPos;
                Quaternion rotation = _rotation[_bgIdx, i];
                if (_mirrorNeeded && i == 1)
                {
                    rotation = Quaternion.Euler(new Vector3(rotation.x, rotation.y, rotation.eulerAngles.z + 180));
                }
                _uiObj[i].transform.localRotation = rotation;
            }
        }
    }

    /// <summary>
    /// Polls every 0.01 s, splitting the background between _bgSprite and _tempSprite at the wave's
    /// x position, with the two fills summing to 1. Unmirrored, rightEdge 100 and the wave at x 0
    /// give (100 - 0 - 1.7) / 200 = 0.4915 and 0.5085. Positions outside the 1.7-shifted window
    /// leave the fills unchanged.
    /// </summary>
    IEnumerator UpdateFillAmount(float rightEdge)
    {
        int direction = _mirrorNeeded ? 1 : -1;
        while (true)
        {
            if (wave != null && _bgSprite != null && _tempSprite != null)
            {
                if (wave.transform.localPosition.x <= rightEdge + direction * 1.7f && wave.transform.localPosition.x >= -rightEdge + direction * 1.7f)
                {
                    if (_mirrorNeeded)
                    {
                        _tempSprite.fillAmount = (rightEdge - wave.transform.localPosition.x + 1.7f) / (2 * rightEdge);
                        _bgSprite.fillAmount = 1 - _tempSprite.fillAmount;
                    }
                    else
                    {
                        _bgSprite.fillAmount = (rightEdge - wave.transform.localPosition.x - 1.7f) / (2 * rightEdge);
                        _tempSprite.fillAmount = 1 - _bgSprite.fillAmount;
                    }
                }
            }
            else
            {
                // Once any reference is gone, the background is shown in full, the party bonus is
                // resumed and the loop ends.
                _bgSprite.fillAmount = 1;
                EventManager.PostEvent(Evt.ROOM_PARTYBONUS_RESUME, null);
                yield break;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }
    //换场景后，左下右下6.5秒更新UI
    public IEnumerator UpdateUIPosition()
    {
        // 6 s plus 0.5 s gives the 6.5 s delay; the null check after each wait exits quietly when
        // the objects were never found.
        yield return new WaitForSeconds(6f);
        if (null == _uiObj[0]) yield break;
        for (int i = 0; i < 3; i++)
        {
            _uiObj[i].SetActive(false);
        }
        yield return new WaitForSeconds(0.5f);
        if (null == _uiObj[0]) yield break;
        for (int i = 0; i < 3; ++i)
        {
            // This row comes from the background index, the same one used for rotation.
            Vector2 localPos = _cordinates[_bgIdx, i];
            if (_mirrorNeeded)
            {
                localPos = new Vector2(localPos.x * -1, localPos.y * -1);
            }
            _uiObj[i].transform.localPosition = localPos;
            //中下角宝箱UI特殊处理
            if (i == 2)
            {
                // Resets fixed child offsets before the objects reappear; for the third object the
                // Anchor child is also moved onto the object's world position.
                _uiObj[i].transform.FindChild("cap").localPosition = new Vector3(0f, 47f, 0f);
                _uiObj[i].transform.FindChild("Anchor").position = _uiObj[i].transform.position;
            }
            //右下角UI特殊处理
            else if (i == 1)
            {
                _uiObj[i].transform.FindChild("Cap").localPosition = new Vector3(57.6f, -1f, 0f);
            }
            Quaternion rotation = _rotation[_bgIdx, i];
            if (_mirrorNeeded && i == 1)
            {
                rotation = Quaternion.Euler(new Vector3(rotation.x, rotation.y, rotation.eulerAngles.z + 180));
            }
            _uiObj[i].transform.localRotation = rotation;
            _uiObj[i].SetActive(true);
        }
        // Posted only after all three objects are active again in their final places.
        EventManager.PostEvent(Evt.LOGIC_SCENCE_SWITCH_UPDATEUI, null);
    }

    /// <summary>
    /// Flashes the third object's cap and capBottom sprites white for 0.8 s, then leaves them at
    /// 70% grey.
    /// </summary>
    public IEnumerator BoxReciveDiamon()
    {
        _uiObj[2].transform.FindChild("cap").GetComponent<UISprite>().color = Color.white;
        _uiObj[2].transform.FindChild("capBottom").GetComponent<UISprite>().color = Color.white;
        yield return new WaitForSeconds(0.8f);
        _uiObj[2].transform.FindChild("cap").GetComponent<UISprite>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
        _uiObj[2].transform.FindChild("capBottom").GetComponent<UISprite>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
    }
}
