/*
 * Shows a ranking panel of game records when CMD_ROOM_SHOW_GAME_RECORD arrives, with one row per
 * record from GameRecordModel, and hides it through its buttons or window events. InitGameRecordUI
 * instantiates the prefab and caches its child references once. ShowGameRecordPanel activates the
 * panel, posts the curtain-enable event and arms a countdown, then InitRecordData sizes the row
 * pool through AdjustRecordUI and fills the rows. While the panel is hidden, Update counts down
 * and destroys the instance when time runs out, so the next show builds it again. Button and
 * WINDOW_CLOSE behaviour differs between the MAIN and ROOM_LVL levels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 游戏战绩
/// </summary>
public class GameRecordView : ViewBase
{
    //数据相关
    private PlayerModel _playerModel;
    private GameRecordModel _model;
    //UI相关
    private GameObject _goGameRecord;//预制
    private GameObject _myRecordObj;
    private UIScrollView _recordScrollView;
    private UIGrid _recordGrid;
    private GameObject _itemTemple;
    private UIButton _closeBtn;
    private UIButton _backHallBtn;
    private UIButton _sharBtn;
    private GameObject emptyPanel;
    private GameObject mask;
    /// <summary>
    /// Floor for the row pool: AdjustRecordUI never keeps fewer than 4 rows, and more than 4
    /// records switch to the shorter scroll area and show the player's own record strip.
    /// </summary>
    const int minNum = 4;//至少是4项
    /// <summary>
    /// Rows cloned from _itemTemple under _recordGrid; the list is replaced whenever the prefab is
    /// rebuilt, because old rows are children of the old instance.
    /// </summary>
    List<GameObject> recordList;
    /// <summary>
    /// Seconds left before a hidden panel is destroyed; 0 means no countdown is running.
    /// </summary>
    private float curLiveTime;
    private Vector3 normalPos = new Vector3(5f,24f,0f);
    private Vector2 normalSize = new Vector2(950f,448f);
    /// <summary>
    /// With SetRect centred at 0, the normal rect spans y -200 to 248 and this one spans y -82 to
    /// 248, so the top edge stays put while the bottom rises by 118.
    /// </summary>
    private Vector3 speacialPos = new Vector3(5f,83f,0f);
    private Vector2 speacialSize = new Vector2(950f,330f);
    private float maxLiveTime = 60f;

    public GameRecordView()
    {
        
    }

    #region 重写 Mono 方法
    
    /// <summary>
    /// Caches both models and registers the three events that SafeProcessEvent handles.
    /// </summary>
    public override void PostInit()
    {
        _playerModel = GetModel<PlayerModel>();
        _model = GetModel<GameRecordModel>();

        List<int> lvs = new List<int>();
        lvs.Add((int)LEVEL.MAIN);
        lvs.Add((int)LEVEL.ROOM_LVL);
        SetSceneLevel(lvs);
        
        EventManager.RegisterEvent(Evt.CMD_ROOM_SHOW_GAME_RECORD,this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE,this);
        EventManager.RegisterEvent(Evt.CMD_DISABLE_CURTAIN,this);
    }

    protected override void LevelInit()
    {
        
    }    

    /// <summary>
    /// 要让这个界面的动画脱离这个界面控制，每次都Destroy这个界面肯定是不好的，效率低。
    /// 于是用了这种方式：当被关闭了之后累计60秒钟然后再Destroy这个界面的游戏物体。
    /// </summary>
    public override void Update()
    {
        // The countdown only runs while the instance exists, is hidden and has time left; at 60
        // fps the 60 seconds take about 3600 frames.
        if(curLiveTime>0&&_goGameRecord!=null&&!_goGameRecord.activeSelf)
        {
            curLiveTime-=Time.deltaTime;
            if(curLiveTime<=0)
            {
                // After Destroy, Unity's overloaded == makes _goGameRecord compare equal to null,
                // so ShowGameRecordPanel rebuilds it on the next show.
                GameObject.Destroy(_goGameRecord);
            }
        }
    }

    /// <summary>
    /// Called only from ShowGameRecordPanel when no instance exists; clears any countdown and
    /// builds a fresh row pool.
    /// </summary>
    private void InitGameRecordUI()
    {
        curLiveTime = 0f;
        if (_goGameRecord == null)
        {
            GameObject prefab = Resources.Load("Prefabs/UI/Room/GameRecord") as GameObject;
            _goGameRecord = GameObject.Instantiate(prefab) as GameObject;
            // The scene must contain "UI Root/Panel-Compatible", otherwise Find returns null and
            // this line throws.
            _goGameRecord.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
            _goGameRecord.transform.localScale = Vector3.one;
            _goGameRecord.transform.localRotation = Quaternion.identity;
            _goGameRecord.transform.localPosition = new Vector3(0f,0f,-300f);
            // Starts inactive so ShowGameRecordPanel sees it as hidden and runs its activation
            // branch, which posts the curtain event and arms the countdown.
            _goGameRecord.SetActive(false);
            prefab = null;
            _closeBtn = _goGameRecord.transform.FindChild("closeBtn").GetComponent<UIButton>();
            EventDelegate.Add(_closeBtn.onClick,CloseButtonOnClick);
            _backHallBtn = _goGameRecord.transform.FindChild("backHallBtn").GetComponent<UIButton>();
            // The label is fixed when the panel is built: "关闭" in MAIN, "返回大厅" in any other level.
            // LevelQuit drops the reference, so each level builds its own copy with the matching
            // label.
            _backHallBtn.transform.FindChild("name").GetComponent<UILabel>().text = Application.loadedLevel==(int)LEVEL.MAIN?"关闭":"返回大厅";
            EventDelegate.Add(_backHallBtn.onClick,BackHallButtonOnClick);
            _sharBtn = _goGameRecord.transform.FindChild("sharBtn").GetComponent<UIButton>();
            EventDelegate.Add(_sharBtn.onClick,SharButtonOnClick);
            mask = _goGameRecord.transform.FindChild("bg/mask").gameObject;
            mask.SetActive(false);
            _myRecordObj = _goGameRecord.transform.FindChild("content/myRecord").gameObject;
            _recordScrollView = _goGameRecord.transform.FindChild("content/recordContent").GetComponent<UIScrollView>();
            _recordGrid = _recordScrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
            _itemTemple = _recordScrollView.transform.FindChild("itemTemple").gameObject;
            _itemTemple.gameObject.SetActive(false);
            emptyPanel = _goGameRecord.transform.FindChild("content/emptyPanel").gameObject;
            // The empty state stays visible until InitRecordData finds records.
            emptyPanel.gameObject.SetActive(true);         
        }
        recordList = new List<GameObject>();
        // Creates the first 4 rows and applies the normal rect before any data arrives.
        AdjustRecordUI(minNum);
    }
    #endregion

    #region 重写 ViewBase 方法

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_ROOM_SHOW_GAME_RECORD:
                ShowGameRecordPanel();
                break;
            case Evt.WINDOW_CLOSE:
                // In the room, a closing window leaves this panel up but turns its mask on. In any
                // other level the panel is hidden without posting CMD_DISABLE_CURTAIN.
                if(Application.loadedLevel==(int)LEVEL.ROOM_LVL)
                {
                    if (_goGameRecord!=null&&_goGameRecord.activeSelf)
                    {
                        mask.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (_goGameRecord != null)
                    {
                        _goGameRecord.gameObject.SetActive(false);
                    }
                }
                break;
            case Evt.CMD_DISABLE_CURTAIN:
                // When this view posts CMD_DISABLE_CURTAIN itself, the panel is already inactive,
                // so this check leaves the mask alone in that case.
                if (_goGameRecord!=null&&_goGameRecord.activeSelf)
                {
                    mask.gameObject.SetActive(true);
                }
                break;               
        }
    }

    /// <summary>
    /// Only forgets the reference and stops the countdown; a later show builds a new instance.
    /// </summary>
    protected override void LevelQuit()
    {
        _goGameRecord = null;
        curLiveTime = 0f;
    }
    #endregion

    private void ShowGameRecordPanel()
    {
        //是否需要实例化UI
        if (_goGameRecord == null)
        {
            InitGameRecordUI();
        }
        // The close button appears only in MAIN. In the room, the back-hall button is the way out.
        if(Application.loadedLevel==(int)LEVEL.MAIN)
        {
            _closeBtn.gameObject.SetActive(true);
        }
        else
        {
            _closeBtn.gameObject.SetActive(false);
        }
        //检测是否已经激活UI
        if (!_goGameRecord.activeSelf)
        {
            // When the panel is already visible, only the data is refreshed: the curtain is not
            // posted again and the countdown is not re-armed.
            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN,null);
            _goGameRecord.SetActive(true);
            if(_recordScrollView!=null)
            {
                _recordScrollView.ResetPosition();
            }
            mask.gameObject.SetActive(false);
            // Armed on show, but Update only decreases it while the panel is hidden.
            curLiveTime = maxLiveTime;
        }

        InitRecordData();
    }

    /// <summary>
    /// 初始化战绩数据
    /// </summary>
    private void InitRecordData()
    {
        // For a null or empty list, the empty panel replaces the grid and the rows are left as
        // they were.
        List<GameRecord> _gameRecordList = _model.GetAllGameRecord();
        //战绩为空处理
        if (_gameRecordList == null || _gameRecordList.Count <= 0)
        {
            emptyPanel.gameObject.SetActive(true);
            _recordGrid.gameObject.SetActive(false);
            return;
        }
        emptyPanel.gameObject.SetActive(false);
        _recordGrid.gameObject.SetActive(true);
        //调整战绩预制的个数
        AdjustRecordUI(_gameRecordList.Count);
        // The pool can hold more rows than there are records because it never drops below 4. With
        // 2 records, rows 2 and 3 are shown with their playerInfo hidden.
        for (int i = 0; i < recordList.Count; ++i)
        {
            recordList[i].SetActive(true);
            if (i < _gameRecordList.Count)
            {
                bool isTop3 = i < 3?true:false; 
                //奖牌
                UISprite _recordIconSprite = recordList[i].transform.FindChild("playerInfo/recordIcon").GetComponent<UISprite>();
                _recordIconSprite.gameObject.SetActive(isTop3);
                //名次
                UILabel _rankNumLabel = recordList[i].transform.FindChild("playerInfo/recordIndex").GetComponent<UILabel>();
                _rankNumLabel.gameObject.SetActive(!isTop3);
                //头像边框
                UISprite _iconKuangSprite = recordList[i].transform.FindChild("playerInfo/IconKuang").GetComponent<UISprite>();
                // Rows 0 to 2 get medal and frame sprites; later rows show the rank label and the
                // plain frame.
                switch (i)
                {
                    case 0:
                        _recordIconSprite.spriteName = "ico_zhanji_no1";
                        _iconKuangSprite.spriteName = "head_1gold";
                        break;
                    case 1:
                        _recordIconSprite.spriteName = "ico_zhanji_no2";
                        _iconKuangSprite.spriteName = "head_2silver";
                        break;
                    case 2:
                        _recordIconSprite.spriteName = "ico_zhanji_no3";
                        _iconKuangSprite.spriteName = "head_3cu";
                        break;
                    default:
                        _recordIconSprite.gameObject.SetActive(false);
                        _rankNumLabel.gameObject.SetActive(true);
                        _iconKuangSprite.spriteName = "head_me";
                        break;
                }
                // recordIndex is the 1-based place, shown as it is.
                _rankNumLabel.text = _gameRecordList[i].recordIndex.ToString();
                //头像
                UITexture _headTex = recordList[i].transform.FindChild("playerInfo/Icon").GetComponent<UITexture>();
                AsyncImageDownload.GetInstance().SetAsyncImage(_gameRecordList[i].headUrl,_headTex);
                //nickname
                recordList[i].transform.FindChild("playerInfo/name").GetComponent<UILabel>().text = _gameRecordList[i].userName;
                //盈利值
                UILabel _winLoseLabel = recordList[i].transform.FindChild("playerInfo/winProfiyVluae").GetComponent<UILabel>();
                UILabel _loseProfiyLabel = recordList[i].transform.FindChild("playerInfo/loseProfiyVluae").GetComponent<UILabel>();
                // A value of 0 counts as not winning, so it appears on the lose label as "0".
                bool isWin = _gameRecordList[i].profiyValue > 0 ? true : false;
                _winLoseLabel.gameObject.SetActive(isWin);
                _loseProfiyLabel.gameObject.SetActive(!isWin);
                if(_gameRecordList[i].profiyValue > 0)
                {
                    _winLoseLabel.text = string.Format("+{0}",Utils.FormatMoneyWithOutMoneyChar(_gameRecordList[i].profiyValue.ToString()));
                }
                else if(_gameRecordList[i].profiyValue == 0)
                {
                    _loseProfiyLabel.text = "0";
                }
                else
                {
                    _loseProfiyLabel.text = string.Format("-{0}",Utils.FormatMoneyWithOutMoneyChar(_gameRecordList[i].profiyValue.ToString()));
                }
                recordList[i].gameObject.SetActive(true);
                //自己游戏战绩
                if (_gameRecordList[i].userId==_playerModel.UserId)
                {
                    // The player's own strip is filled and shown only when their userId is among
                    // the records, and made visible only when there are more than 4 records, which
                    // matches the shorter scroll layout.
                    bool isShowMy = _gameRecordList.Count>minNum?true:false;
                    InitMyGameRecord(_gameRecordList[i],isShowMy);
                }
                recordList[i].transform.FindChild("playerInfo").gameObject.SetActive(true);
            }
            else
            {
                recordList[i].transform.FindChild("playerInfo").gameObject.SetActive(false);
            }
        }

        // Asks the grid to lay the rows out again after their visibility has changed.
        _recordGrid.repositionNow = true;
    }

    /// <summary>
    /// Picks the layout from the count and grows or shrinks the pool to match. For example, 4 rows
    /// and 6 records clone 2 more; 7 rows and 2 records give tempNum 4, destroy indices 4 to 6 and
    /// RemoveRange(4, 3), leaving 4 rows.
    /// </summary>
    private void AdjustRecordUI(int realyNum)
    {
        if(realyNum>minNum)
        {
            _recordScrollView.transform.localPosition = speacialPos;
            // Clearing clipOffset shows the list from its unscrolled start after the rect change.
            _recordScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            _recordScrollView.GetComponent<UIPanel>().SetRect(0f,0f,speacialSize.x,speacialSize.y);
        }
        else
        {
            _recordScrollView.transform.localPosition = normalPos;
            _recordScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            _recordScrollView.GetComponent<UIPanel>().SetRect(0f,0f,normalSize.x,normalSize.y);
        }
        int nowNum = recordList.Count;
        if (realyNum > nowNum)
        {
            for (int i = nowNum; i < realyNum; ++i)
            {
                GameObject temp = GameObject.Instantiate(_itemTemple) as GameObject;
                temp.transform.parent = _recordGrid.transform;
                temp.transform.localScale = Vector3.one;
                temp.transform.localRotation = Quaternion.identity;
                temp.transform.localPosition = Vector3.zero;
                // The template is kept inactive, so each clone has to be activated.
                temp.gameObject.SetActive(true);
                recordList.Add(temp);
            }
        }
        else if (realyNum < nowNum)
        {
            int tempNum = realyNum<minNum?minNum:realyNum;
            for (int i = tempNum; i < nowNum; ++i)
            {
                GameObject.Destroy(recordList[i]);
                recordList[i] = null;
            }
            recordList.RemoveRange(tempNum, nowNum - tempNum);
        }
        // Puts the scroll view back at its start after rows are added or removed.
        _recordScrollView.ResetPosition();
        _recordGrid.repositionNow = true;
    }

    /// <summary>
    /// Fills the separate own-record strip with the same rank, avatar, name and profit rules used
    /// by the rows; with isShow false it only hides the strip.
    /// </summary>
    private void InitMyGameRecord(GameRecord gameRecord,bool isShow)
    {
        _myRecordObj.gameObject.SetActive(isShow);
        if(isShow)
        {
            _myRecordObj.transform.FindChild("recordIndex").GetComponent<UILabel>().text = gameRecord.recordIndex.ToString();
            UITexture _myHeadTex = _myRecordObj.transform.FindChild("Icon").GetComponent<UITexture>();
            AsyncImageDownload.GetInstance().SetAsyncImage(gameRecord.headUrl,_myHeadTex);
            _myRecordObj.transform.FindChild("name").GetComponent<UILabel>().text = gameRecord.userName;
            UILabel _winProfiyLabel = _myRecordObj.transform.FindChild("winProfiyVluae").GetComponent<UILabel>();
            UILabel _loseProfiyLabel = _myRecordObj.transform.FindChild("loseProfiyVlue").GetComponent<UILabel>();
            // Zero and negative values go to the lose label, the same split InitRecordData uses.
            _winProfiyLabel.gameObject.SetActive(gameRecord.profiyValue>0);
            _loseProfiyLabel.gameObject.SetActive(gameRecord.profiyValue<=0);
            if(gameRecord.profiyValue > 0)
            {
                _winProfiyLabel.text = string.Format("+{0}",Utils.FormatMoneyWithOutMoneyChar(gameRecord.profiyValue.ToString()));
            }
            else if(gameRecord.profiyValue == 0)
            {
                _loseProfiyLabel.text = "0";
            }
            else
            {
                _loseProfiyLabel.text = string.Format("-{0}",Utils.FormatMoneyWithOutMoneyChar(gameRecord.profiyValue.ToString()));
            }
        }
    }

    private void CloseButtonOnClick()
    {
        HideGameRecordPanel();
    }

    /// <summary>
    /// Does nothing if the panel is already hidden. Passing false skips the curtain-disable event,
    /// for when the caller posts its own follow-up.
    /// </summary>
    private void HideGameRecordPanel(bool isCloseCurtin = true)
    {
        if(_goGameRecord.activeSelf)
        {
            _goGameRecord.SetActive(false);
            if (isCloseCurtin)
            {
                EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN,null);
            }
        }
    }

    private void BackHallButtonOnClick()
    {
        // In MAIN this button only closes the panel. In the room it hides the panel without the
        // curtain event and posts CMD_ROOM_BACK_TO_HALL instead.
        if(Application.loadedLevel==(int)LEVEL.MAIN)
        {
            HideGameRecordPanel();
        }
        else
        {
            HideGameRecordPanel(false);
            EventManager.PostEvent(Evt.CMD_ROOM_BACK_TO_HALL,false);
        }
    }

    private void SharButtonOnClick()
    {
        // When Config.IsCanShare is false, the click is ignored and no share event is posted.
        if (!Config.IsCanShare)
        {
            return;
        }
        EventManager.PostEvent(Evt.CMD_SHAR_GAME_RECORD,null);
    }

}
