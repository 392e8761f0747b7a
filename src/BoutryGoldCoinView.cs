/*
 * Runs the screen for a two-player coin bounty round: one player posts a bounty amount and the
 * other guesses it, and the server confirms each step. PostInit resolves models and controllers
 * and subscribes to events. LevelInit finds the UI once under "UI Root" and wires the buttons.
 * SafeProcessEvent sends each server reply to a handler that shows or hides panels and sets
 * _model.CurrentStep. Player input goes from KeyBoardView callbacks to _ctrl requests, and the
 * reply comes back as an event, so the guesser's keystrokes also reach the creator's watch panel.
 * Paired flags hold each transition until both players have acted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using cn.sharesdk.unity3d;

public class BoutryGoldCoinView : ViewBase {
    private PlayerModel _playerModel = null;
    private CompetitorCtrl _competitorCtrl = null;
    private BoutryGoldCoinModel _model = null;
    private BoutryGoldCoinCtrl _ctrl = null;
    private NoticeCtrl _noticeCtrl = null;
    private Transform rootTransform = null;
    private UILabel roomInfo = null;
    private UIButton backHallBtn = null;
    private UIButton ruleBtn = null;
    private GameObject shareContentObj = null;
    private UIButton shareBtn = null;
    private GameObject mySelfInfoeObjct = null;
    private GameObject opponentInfoObject = null;
    private GameObject _loading = null;
    private GameObject waitOtherObj = null;

    //选题类型界面
    private float currentTime = 0f;
    /// <summary>
    /// Set once this player's own role choice is confirmed by the server; opponentIsChooseFinish is
    /// the same for the opponent. ChooseRequestTopicModelBack moves to the topic step only when
    /// both are true, and ShowChooseGameModel(true) clears both.
    /// </summary>
    private bool isChooseFinish = false;
    private bool opponentIsChooseFinish = false;
    /// <summary>
    /// Screen position handed to every KeyBoardView.ShowKeyBoard call in this view.
    /// </summary>
    private Vector3 keyNumBoardPos = new Vector3(312f, 0, 0);
    /// <summary>
    /// Both choose-role click handlers do nothing while this is false.
    /// </summary>
    private bool isCanClick = true;

    private GameObject chooseTopicStep = null;
    private UIButton createTopicBtn = null;
    private UIButton requestTopicBtn = null;
    private UILabel choosTipLable = null;

    //出题界面
    private GameObject creatTopicStep = null;
    private UILabel createTopicValueLable = null;
    private UILabel createTopicTipLable = null;
    private UIButton createTopicInputBtn = null;
    private GameObject creatTopicStepTip = null;

    //规则界面
    private GameObject rulePanle = null;
    private UIButton ruleClostBtn = null;

    //猜题界面
    private GameObject requestTopic = null;
    /// <summary>
    /// Wrong-guess rows for the guesser, found under ErrorTips/tip1..tipN with N = errorTipCount.
    /// The array is created lazily in InitRequestTopicStep, so it stays null until the first guess
    /// panel is built.
    /// </summary>
    private GameObject[] errorTips = null;
    private GameObject requestBigNumTemple = null;
    private GameObject requestSmallNumTemple = null;
    private Transform requestTopicNumParent = null;
    /// <summary>
    /// One cloned digit cell per digit of the target number. The cells are destroyed and rebuilt on
    /// every new question.
    /// </summary>
    private GameObject[] requestTopicNums = null;
    //创建者看的猜题界面
    private GameObject requestTopicOnLook = null;
    /// <summary>
    /// The same wrong-guess rows on the creator's watch panel, created lazily in
    /// InitOnLookRequestTopicStep.
    /// </summary>
    private GameObject[] errorTipsOnLook = null;
    private GameObject requestBigNumTempleOnLook = null;
    private GameObject requestSmallNumTempleOnLook = null;
    private Transform requestTopicNumParentOnLook = null;
    /// <summary>
    /// Cells that mirror the guesser's typing; questionTopicNumsOnLook below shows the target
    /// digits to the creator.
    /// </summary>
    private GameObject[] requestTopicNumsOnLook = null;
    private Transform questionTopicNumParentOnLook = null;
    private GameObject[] questionTopicNumsOnLook = null;
    /// <summary>
    /// Size of both error-tip arrays and the loop bound in CloseErrorTips. It must not exceed the
    /// number of tipN children in the scene.
    /// </summary>
    private int errorTipCount = 4;

    //猜题界面的通用
    private Vector2 bigNumPos = new Vector2(80f, 4f);
    private Vector2 smallNumPos = new Vector2(55f, 4f);
    /// <summary>
    /// Assigned to content's local position when the creator sees a wrong guess.
    /// </summary>
    private Vector3 leftPos = new Vector3(-142f, 0, 0f);
    /// <summary>
    /// Background widths indexed by digit count minus one, so the nine entries cover 1 to 9 digits.
    /// The bounty input is capped at 9 characters. topWidths sizes the guesser row and bottomWidths
    /// the target row on the watch panel.
    /// </summary>
    public List<int> topWidths;
    public List<int> bottomWidths;
    private GameObject content;
    private UILabel numTipLabel = null;

    //简易消息提示面板
    private GameObject toolTipPanel = null;
    private UIButton toolTipOkButton = null;
    private UIButton toolTipCancleButton = null;
    private UIButton toolTipAgainButton = null;
    private UILabel toolTipValueLabel = null;

    //一局结束
    private bool isMySelfeNextGame = false;
    private bool isCompenontNextGame = false;

    //重连提示
    GameObject reconnectTipPanel = null;
    UIButton _ExitGameButton = null;

    /// <summary>
    /// Every event registered here is handled in SafeProcessEvent; an event added to one place
    /// needs the other.
    /// </summary>
    public override void PostInit()
    {
        _playerModel = GetModel<PlayerModel>();
        _model = GetModel<BoutryGoldCoinModel>();
        _competitorCtrl = GetControl<CompetitorCtrl>();
        _ctrl = GetControl<BoutryGoldCoinCtrl>();
        _noticeCtrl = GetControl<NoticeCtrl>();
        SetSceneLevel(4);
        EventManager.RegisterEvent(Evt.COMPETITOR_ENTER, this);
        EventManager.RegisterEvent(Evt.CMD_NET_BOUTRY_CHOICE_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_NET_BOUTRY__A_QUESTION_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_NET_BOUTRY_B_ANSWER_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_NET_BOUTRY_B_ANSWER_END_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_NET_BOUTRY_B_MINI_GAME_NEXT_BACK, this);
        EventManager.RegisterEvent(Evt.COMPETITOR_QUIT, this);
        EventManager.RegisterEvent(Evt.DATA_UPDATE_INFO_MONEY, this);
        EventManager.RegisterEvent(Evt.CMD_SHOW_CONFIRM_MESSAGE, this);
    }

    /// <summary>
    /// The rootTransform null check makes the lookups and EventDelegate.Add calls run only on the
    /// first entry, so returning to the level adds no duplicate click handlers. The width tables
    /// and choice flags below reset on every entry.
    /// </summary>
    protected override void  LevelInit()
	{
        if (rootTransform == null)
        {
            rootTransform = GameObject.Find("UI Root").transform;
            mySelfInfoeObjct = rootTransform.FindChild("UI/PlayerInfo/player1").gameObject;
            mySelfInfoeObjct.gameObject.SetActive(true);

            opponentInfoObject = rootTransform.FindChild("UI/PlayerInfo/player2").gameObject;
            roomInfo = rootTransform.FindChild("UI/RoomInfo/roomNum").GetComponent<UILabel>();
            opponentInfoObject.gameObject.SetActive(false);

            backHallBtn = rootTransform.FindChild("UI/BackHallBtn").GetComponent<UIButton>();
            EventDelegate.Add(backHallBtn.onClick, BackToHallButtonOnClick);

            ruleBtn = rootTransform.FindChild("UI/ruleBtn").GetComponent<UIButton>();
            EventDelegate.Add(ruleBtn.onClick, ShowRulePanel);

            waitOtherObj = rootTransform.FindChild("UI/WaitOther").gameObject;
            ShowWaiteOther(false);

            shareContentObj = rootTransform.FindChild("UI/Share").gameObject;
            shareContentObj.gameObject.SetActive(false);
            shareBtn = shareContentObj.transform.FindChild("ShareBtn").GetComponent<UIButton>();
            EventDelegate.Add(shareBtn.onClick, ShareBouteryGoldCoinRoomNum);

            chooseTopicStep = rootTransform.FindChild("UI/ChooseTopicStep").gameObject;
            createTopicBtn = chooseTopicStep.transform.FindChild("assignTopic").GetComponent<UIButton>();
            EventDelegate.Add(createTopicBtn.onClick, ChooseCreateTopicButtonOnClick);
            requestTopicBtn = chooseTopicStep.transform.FindChild("requestTopic").GetComponent<UIButton>();
            EventDelegate.Add(requestTopicBtn.onClick, ChooseRequestTopicButtonOnClick);
            chooseTopicStep.gameObject.SetActive(false);

            choosTipLable = chooseTopicStep.transform.FindChild("tip").GetComponent<UILabel>();
            choosTipLable.gameObject.SetActive(false);

            rulePanle = rootTransform.FindChild("Panel-Compatible/RulePanel").gameObject;
            ruleClostBtn = rulePanle.transform.FindChild("closeBtn").GetComponent<UIButton>();
            EventDelegate.Add(ruleClostBtn.onClick, HideRulePanle);
            rulePanle.gameObject.SetActive(false);

            InitCreateTopicStep();
            // Starts both role buttons enabled, with their green (create) and yellow (request)
            // styles.
            ForbienTopicButton(createTopicBtn, false, true);
            ForbienTopicButton(requestTopicBtn, false, false);
            InitToolTipPanel();

            if (reconnectTipPanel == null)
            {
                reconnectTipPanel = rootTransform.FindChild("Panel-Compatible/ReconnectTips").gameObject;
            }
            _ExitGameButton = reconnectTipPanel.transform.FindChild("Button - Exit").GetComponent<UIButton>();
            EventDelegate.Add(_ExitGameButton.onClick, ExitGame);
        }

        topWidths = new List<int> { 15, 15, 15, 75, 130, 130, 130, 130, 150 };
        bottomWidths = new List<int> { 135, 135, 135, 165, 224, 224, 224, 224, 244 };

        isChooseFinish = false;
        opponentIsChooseFinish = false;
    }
    /// <summary>
    /// Clearing onClick before Add leaves exactly one handler on the bounty input button.
    /// creatTopicStepTip, under RequestTopicer, is the waiting message the guesser sees while the
    /// bounty is being set.
    /// </summary>
    private void InitCreateTopicStep()
    {
        creatTopicStep = rootTransform.FindChild("UI/CreateTopicer/creatTopicStep").gameObject;
        createTopicInputBtn = creatTopicStep.transform.FindChild("InputBtn").GetComponent<UIButton>();
        createTopicInputBtn.onClick.Clear();
        EventDelegate.Add(createTopicInputBtn.onClick, CreateTopicInputBtnOnClick);
        creatTopicStep.gameObject.SetActive(false);

        creatTopicStepTip = rootTransform.FindChild("UI/RequestTopicer/creatTopicStep").gameObject;
        creatTopicStepTip.gameObject.SetActive(false);
    }

    private void InitToolTipPanel()
    {
        toolTipPanel = rootTransform.FindChild("Panel-Compatible/TipsConfirm").gameObject;

        toolTipOkButton = toolTipPanel.transform.FindChild("okBtn").GetComponent<UIButton>();
        EventDelegate.Add(toolTipOkButton.onClick, ToolTipOkButtonOnClick);

        toolTipCancleButton = toolTipPanel.transform.FindChild("cancleBtn").GetComponent<UIButton>();
        EventDelegate.Add(toolTipCancleButton.onClick, ToolTipCancleButtonOnClick);

        toolTipAgainButton = toolTipPanel.transform.FindChild("reRequestBtn").GetComponent<UIButton>();
        EventDelegate.Add(toolTipAgainButton.onClick, ToolTipAgainButtonOnClick);

        toolTipValueLabel = toolTipPanel.transform.FindChild("value").GetComponent<UILabel>();
    }

    /// <summary>
    /// With isTwo true the panel shows ok and cancel and hides "again". With false it shows only
    /// "again", which is used for a wrong guess. A call while the panel is already open is ignored,
    /// so the first message stays. The curtain is enabled here and disabled only by
    /// HideToolTipPanel.
    /// </summary>
    private void ShowToolTipPanel(string content, bool isTwo)
    {
        if (!toolTipPanel.activeSelf)
        {
            toolTipValueLabel.text = content;
            toolTipCancleButton.gameObject.SetActive(isTwo);
            toolTipOkButton.gameObject.SetActive(isTwo);
            toolTipAgainButton.gameObject.SetActive(!isTwo);
            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
            toolTipPanel.gameObject.SetActive(true);
        }
    }

    private void HideToolTipPanel()
    {
        if (toolTipPanel.activeSelf)
        {
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
            toolTipPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sends the surrender request to the controller and closes the dialog.
    /// </summary>
    private void ToolTipOkButtonOnClick()
    {
        _ctrl.BoutryStartSurrender();
        HideToolTipPanel();
    }

    /// <summary>
    /// The cancel button leaves the room exactly as the back-to-hall button does.
    /// </summary>
    private void ToolTipCancleButtonOnClick()
    {
        BackToHallButtonOnClick();
    }

    /// <summary>
    /// Only the guesser acts here. -1 is the retry signal that OnLookInputOnChangeCallBack receives
    /// back: it clears the cells on both sides and reopens the guesser's keyboard.
    /// </summary>
    private void ToolTipAgainButtonOnClick()
    {
        if (!_model.IsCretaer)
        {
            //重新输入
            _ctrl.BoutryAnswerQuestionIng(-1); //为-1表示重新输入
            HideToolTipPanel();
        }
    }

    /// <summary>
    /// Each param is cast to the type its event carries: a boxed int user id for enter and money
    /// updates, a Hashtable reply for network events, and a Competitor for a quit. The unboxing
    /// casts throw if another type is posted.
    /// </summary>
    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            //玩家进入
            case Evt.COMPETITOR_ENTER:
                int _userId = (int)param;
                ShowPalyerUI(_userId);
                break;

            case Evt.CMD_NET_BOUTRY_CHOICE_BACK:
                ChooseRequestTopicModelBack(param as Hashtable);
                break;

            case Evt.CMD_NET_BOUTRY__A_QUESTION_BACK:
                CreateQuestionBack(param as Hashtable);
                break;

            //猜题者打数字过程中
            case Evt.CMD_NET_BOUTRY_B_ANSWER_BACK:
                OnLookInputOnChangeCallBack(param as Hashtable);
                break;

            //猜题者猜数字结束
            case Evt.CMD_NET_BOUTRY_B_ANSWER_END_BACK:
                OnLookInputOnSubmitCallBack(param as Hashtable);
                break;

            case Evt.CMD_NET_BOUTRY_B_MINI_GAME_NEXT_BACK:
                NextGame(param as Hashtable);
                break;

            case Evt.COMPETITOR_QUIT:
                PlayerQuitGame(param as Competitor);
                break;
            case Evt.DATA_UPDATE_INFO_MONEY:
                UpdateMoeny((int)param);
                break;
            // The reconnect prompt stays up with the curtain; its only wired button is the exit
            // button, which quits the application.
            case Evt.CMD_SHOW_CONFIRM_MESSAGE:
                EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
                if (reconnectTipPanel != null)
                {
                    reconnectTipPanel.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Only replies with ret 0 are handled. This player's own confirmation hides their round panel
    /// and keyboard and shows the wait panel; the opponent's only sets a flag. The step is set to
    /// GameOver on each reply and moves to ChooseGameModel once both flags are set, in either
    /// order. For example, opponent first gives GameOver, then this player's reply switches to role
    /// choice.
    /// </summary>
    private void NextGame(Hashtable tbl)
    {
        int _ret = int.Parse(tbl["ret"].ToString());
        if (_ret == 0)
        {
            int _userId = int.Parse(tbl["userId"].ToString());
            if (_userId == _playerModel.UserId)
            {
                if (_model.IsCretaer)
                {
                    requestTopicOnLook.gameObject.SetActive(false);
                }
                else
                {
                    requestTopic.gameObject.SetActive(false);
                    ViewMgr.GetView<KeyBoardView>().HideKeyBoardPanel();
                }
                ShowWaiteOther(true);
                isMySelfeNextGame = true;
            }
            else
            {
                isCompenontNextGame = true;
            }

            // PlayerQuitGame reads GameOver to choose between the share/wait-for-entry view and
            // the wait panel.
            _model.CurrentStep = BoutryGoldCoinStep.GameOver;
            if (isMySelfeNextGame && isCompenontNextGame)
            {
                _model.CurrentStep = BoutryGoldCoinStep.ChooseGameModel;
                ShowChooseGameModel(true);
            }
        }
    }

    public override void Update()
    {
        if (!isCanClick)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= 1f)
            {
                currentTime = 0;
                isCanClick = false;
            }
        }
    }

    /// <summary>
    /// Emptying the list lets ShowPalyerUI count players from zero on the next entry.
    /// </summary>
    protected override void LevelQuit()
    {
        _model.playerUserIdList.Clear();
    }

    /// <summary>
    /// Step changes depend on the list size after AddPlayer. The self branch acts only at 1 entry
    /// and the opponent branch only at 2, so self then opponent gives WaitOpponent and then
    /// ChooseGameModel. An unknown competitor is logged and nothing is added.
    /// </summary>
    private void ShowPalyerUI(int userId)
    {
        Competitor _competitor = _competitorCtrl.GetCompetitor(userId);
        if (_competitor == null)
        {
            Debug.LogError("competitor is not exist! userId:" + userId);
            return;
        }
        roomInfo.text = _model.RoomInvateCoad.ToString();
        _model.AddPlayer(userId);
        if (userId == _playerModel.UserId)
        { 
            //自己
            mySelfInfoeObjct.transform.FindChild("userName").GetComponent<UILabel>().text = Utils.GetSubString(PlayerModel.NickName, 10, "...", true, false);
            mySelfInfoeObjct.transform.FindChild("money/value").GetComponent<UILabel>().text = Utils.FormatMoneyWithOutMoneyChar(_playerModel.Money.ToString());
            UITexture texture = mySelfInfoeObjct.transform.FindChild("Head/Icon").GetComponent<UITexture>();
            AsyncImageDownload.GetInstance().SetAsyncImage(_competitor.userIconURL, texture);
            mySelfInfoeObjct.gameObject.SetActive(true);
            // The first arrival shows the share button so the room code can be sent out.
            if (_model.playerUserIdList.Count == 1)
            {
                _model.CurrentStep = BoutryGoldCoinStep.WaitOpponent;
                WaitOpponenterEnterRoom(true);
            }
        }
        else
        {
            //对方
            opponentInfoObject.transform.FindChild("userName").GetComponent<UILabel>().text = Utils.GetSubString(_competitor.name, 10, "...", true, false);
            opponentInfoObject.transform.FindChild("money/value").GetComponent<UILabel>().text = Utils.FormatMoneyWithOutMoneyChar(_competitor.money.ToString());
            UITexture texture = opponentInfoObject.transform.FindChild("Head/Icon").GetComponent<UITexture>();
            AsyncImageDownload.GetInstance().SetAsyncImage(_competitor.userIconURL, texture);
            opponentInfoObject.gameObject.SetActive(true);
            if (_model.playerUserIdList.Count == 2)
            {
                _model.CurrentStep = BoutryGoldCoinStep.ChooseGameModel;
                WaitOpponenterEnterRoom(false);
                ShowChooseGameModel(true);
            }
        }
    }

    /// <summary>
    /// Non-positive targets are ignored. The keyboard is hidden because the creator only watches
    /// during guessing.
    /// </summary>
    private void ShowOnLookRequestTopicStep(int num)
    {
        if(num <= 0)
        {
            return;
        }
        InitOnLookRequestTopicStep(num);
        ViewMgr.GetView<KeyBoardView>().HideKeyBoardPanel();
        requestTopicOnLook.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the Competitor for the first list entry that is not this player, or null when only
    /// this player is in the room. Callers call it again each time instead of caching the result.
    /// </summary>
    private Competitor GetCompentont()
    {
        Competitor _competitor = null;
        for (int i = 0; i < _model.playerUserIdList.Count; i++)
        {
            if (_playerModel.UserId != _model.playerUserIdList[i])
            {
                _competitor = _competitorCtrl.GetCompetitor(_model.playerUserIdList[i]);
                return _competitor;
            }
        }
        return _competitor;
    }
    /// <summary>
    /// The panel and its error rows are looked up once. The digit cells are rebuilt on every call,
    /// with one cell per digit of num. For example, num 12345 gives 5 cells, top width topWidths[4]
    /// = 130 and bottom width bottomWidths[4] = 224. The target row is filled at once; the guesser
    /// row stays empty until relayed input arrives.
    /// </summary>
    private void InitOnLookRequestTopicStep(int num)
    {
        if (num <= 0)
        {
            return;
        }

        if (requestTopicOnLook == null)
        {
            requestTopicOnLook = rootTransform.FindChild("UI/CreateTopicer/requestTopicStep").gameObject;
            requestBigNumTempleOnLook = requestTopicOnLook.transform.FindChild("Content/BigNumTemple").gameObject;
            requestSmallNumTempleOnLook = requestTopicOnLook.transform.FindChild("Content/SmallNumTemple").gameObject;
            content = requestTopicOnLook.transform.FindChild("Content").gameObject;
            requestTopicNumParentOnLook = requestTopicOnLook.transform.FindChild("Content/Requester/RequestNums").transform;
            questionTopicNumParentOnLook = requestTopicOnLook.transform.FindChild("Content/CorrectQuestion/QuestionNums").transform;

            errorTipsOnLook = new GameObject[errorTipCount];
            for (int i = 0; i < errorTipCount; i++)
            {
                errorTipsOnLook[i] = requestTopicOnLook.transform.FindChild("ErrorTips/tip" + (i + 1).ToString()).gameObject;
                errorTipsOnLook[i].gameObject.SetActive(false);
            }
        }
        if (GetCompentont() != null)
        {
            requestTopicOnLook.transform.FindChild("Content/Requester/name").GetComponent<UILabel>().text = Utils.GetSubString(GetCompentont().name, 10, "...", true, true);
        }

        //创建数字模版
        if (requestTopicNumsOnLook != null)
        {
            for (int i = 0; i < requestTopicNumsOnLook.Length; i++)
            {
                if (requestTopicNumsOnLook[i] != null)
                {
                    GameObject.Destroy(requestTopicNumsOnLook[i]);
                }
            }
        }
        requestTopicNumsOnLook = new GameObject[num.ToString().Length];
        InitNumContent(requestTopicNumsOnLook, requestTopicNumParentOnLook, requestBigNumTempleOnLook, requestSmallNumTempleOnLook);
        requestTopicOnLook.transform.FindChild("Content/Requester/leftBg").GetComponent<UISprite>().width = topWidths[num.ToString().Length - 1];
        requestTopicOnLook.transform.FindChild("Content/Requester/rightBg").GetComponent<UISprite>().width = topWidths[num.ToString().Length - 1];

        if (questionTopicNumsOnLook != null)
        {
            for (int i = 0; i < questionTopicNumsOnLook.Length; i++)
            {
                if (questionTopicNumsOnLook[i] != null)
                {
                    GameObject.Destroy(questionTopicNumsOnLook[i]);
                }
            }
        }
        questionTopicNumsOnLook = new GameObject[num.ToString().Length];
        InitNumContent(questionTopicNumsOnLook, questionTopicNumParentOnLook, requestBigNumTempleOnLook, requestSmallNumTempleOnLook);
        InitNumLable(questionTopicNumsOnLook, num.ToString());
        requestTopicOnLook.transform.FindChild("Content/CorrectQuestion/leftBg").GetComponent<UISprite>().width = bottomWidths[num.ToString().Length - 1];
        requestTopicOnLook.transform.FindChild("Content/CorrectQuestion/rightBg").GetComponent<UISprite>().width = bottomWidths[num.ToString().Length - 1];
        requestTopicOnLook.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds the guesser panel the same way but reveals only the digit count. For example, 500
    /// gives 3 cells and a tip asking for a 3-digit answer.
    /// </summary>
    private void InitRequestTopicStep(int num)
    {
        if(num <= 0)
        {
            return;
        }

        if (requestTopic == null)
        {
            requestTopic = rootTransform.FindChild("UI/RequestTopicer/requestTopicStep").gameObject;   
            requestBigNumTemple = requestTopic.transform.FindChild("Content/BigNumTemple").gameObject;
            requestSmallNumTemple = requestTopic.transform.FindChild("Content/SmallNumTemple").gameObject;
            requestTopicNumParent = requestTopic.transform.FindChild("Content/Nums").transform;
            numTipLabel = requestTopic.transform.FindChild("bg/tips").GetComponent<UILabel>();

            errorTips = new GameObject[errorTipCount];
            for (int i = 0; i < errorTipCount; i++)
            {
                errorTips[i] = requestTopic.transform.FindChild("ErrorTips/tip" + (i + 1).ToString()).gameObject;
                errorTips[i].gameObject.SetActive(false);
            }
        }

        // Both placeholders receive the digit count.
        numTipLabel.text = string.Format("Tips  : 正确答案为{0}位数字,请填写{1}位数字再提交", num.ToString().Length.ToString(), num.ToString().Length.ToString());

        //创建数字模版
        if (requestTopicNums != null)
        {
            for (int i = 0; i < requestTopicNums.Length; i++)
            {
                if (requestTopicNums[i] != null)
                {
                    GameObject.Destroy(requestTopicNums[i]);
                }
            }
        }
        requestTopicNums = new GameObject[num.ToString().Length];
        InitNumContent(requestTopicNums, requestTopicNumParent, requestBigNumTemple, requestSmallNumTemple);
        requestTopic.gameObject.SetActive(true);
    }

    /// <summary>
    /// The keyboard is hidden and reopened so its submit and change callbacks point at the guess
    /// handlers for this round.
    /// </summary>
    private void ShowRequestTopicStep(int num)
    {
        if(num <= 0)
        {
            return;
        }

        InitRequestTopicStep(num);
        requestTopic.gameObject.SetActive(true);

        ViewMgr.GetView<KeyBoardView>().HideKeyBoardPanel();
        ViewMgr.GetView<KeyBoardView>().ShowKeyBoard(null, string.Empty, keyNumBoardPos, RequestTopicInputOnSubmitCallBack, RequestTopicInputOnChangeCallBack, true, false);
    }

    /// <summary>
    /// InitNumLable cuts the text to the cell count and returns empty for non-positive input. Any
    /// positive result is sent as live progress for the creator's mirror. For example, with 3
    /// cells, typing "1234" shows and sends 123, and "0" sends nothing. The returned text goes back
    /// to the keyboard.
    /// </summary>
    private string RequestTopicInputOnChangeCallBack(string _value)
    {
        _value = InitNumLable(requestTopicNums, _value);
        if (!string.IsNullOrEmpty(_value))
        {
            if (int.Parse(_value) <= 0)
            {
                _value = string.Empty;
            }
            else
            {
                _ctrl.BoutryAnswerQuestionIng(int.Parse(_value));
            }
        }

        return _value;
    }

    /// <summary>
    /// On the creator's side, each relayed number fills the mirror cells and is stored in
    /// currentAnswer; a later wrong-guess entry records that value. -1 clears the mirror. On the
    /// guesser's side only -1 matters: it clears the cells and reopens the keyboard after the retry
    /// button.
    /// </summary>
    private void OnLookInputOnChangeCallBack(Hashtable tbl)
    {
        int _ret = int.Parse(tbl["ret"].ToString());
        if (_ret == 0)
        {
            int _number = int.Parse(tbl["number"].ToString());
            if (_model.IsCretaer)
            {
                if (_number != -1)
                {
                    _model.currentAnswer = _number;
                    InitNumLable(requestTopicNumsOnLook, _number.ToString());
                }
                else
                {
                    InitNumLable(requestTopicNumsOnLook, string.Empty);
                }
            }
            else
            {
                if (_number == -1)
                {
                    InitNumLable(requestTopicNums, string.Empty);
                    ViewMgr.GetView<KeyBoardView>().ShowKeyBoard(null, string.Empty, keyNumBoardPos, RequestTopicInputOnSubmitCallBack, RequestTopicInputOnChangeCallBack, true, false);
                }
            }
        }
        else
        {
            Debug.LogError("OnLookInputOnChangeCallBack  fail!");
        }
    }

    /// <summary>
    /// An empty answer only shows a notice. Otherwise currentAnswer is stored before sending,
    /// because the submit reply compares it with the target for the too-big/too-small text and the
    /// error list.
    /// </summary>
    private string RequestTopicInputOnSubmitCallBack(string _value)
    {
        bool result = string.IsNullOrEmpty(_value);
        if (result)
        {
            _value = string.Empty;
            _noticeCtrl.ShowNoticeText("答案不能为空哦～", true, 3, null);
        }
        else
        {
            _model.currentAnswer = int.Parse(_value);
            _ctrl.BoutryAnswerQuestionEnd(int.Parse(_value));
        }
        return _value;
    }

    /// <summary>
    /// finish 1 is a correct guess with payouts, 2 means the guesses ran out, and any other value
    /// is a wrong guess with curnum as its attempt number. AllNum and Question are stored first
    /// because the wrong-guess text and ShowErrorTips read them.
    /// </summary>
    private void OnLookInputOnSubmitCallBack(Hashtable tbl)
    {
        int _ret = int.Parse(tbl["ret"].ToString());
        if (_ret == 0)
        {
            _model.AllNum = int.Parse(tbl["allnum"].ToString());
            _model.Question = int.Parse(tbl["question"].ToString());
            int _finish = int.Parse(tbl["finish"].ToString());
            if (_finish == 1)
            {
                _model.QuestionCash = double.Parse(tbl["questionCash"].ToString());
                _model.AnswerCash = double.Parse(tbl["answerCash"].ToString());
                // Charge is shown times 100 with a percent sign in the guesser's win message, and
                // jetton as the amount received.
                _model.Charge = float.Parse(tbl["charge"].ToString());
                int jetton = int.Parse(tbl["jetton"].ToString());
                if (_model.IsCretaer)
                {
                    //创建者赢 自己获得钱、对方失去钱
                    string _content = string.Format("[537c3dff]玩家 {0} 回答正确!\n赢取了您提供的悬赏奖金![-]", Utils.GetSubString(GetCompentont().name, 10, "...", true, true));
                    ShowToolTipPanel(_content, true);
                }
                else
                {
                    //猜题者赢 自己失去钱、对方得到钱
                    string _content = string.Format("[537c3dff]回答正确!\n赢取了悬赏奖金{0}!\n(收取所得税{1},实际奖金{2})[-]", 
                        _model.Question.ToString(),
                        _model.Charge * 100 + "%",
                        jetton);
                    ShowToolTipPanel(_content, true);
                }
                // The balances from the reply replace both displayed amounts before the error
                // history is cleared.
                UpdatePlayerMoney();
                _model.ErrorQuestionsList.Clear();
            }
            else if (_finish == 2)
            {
                _model.ErrorQuestionsList.Clear();
                Competitor _opponentInfoUserName = GetCompentont();
                if (_opponentInfoUserName != null)
                {
                    if (_model.IsCretaer)
                    {
                        // The creator's message names the opponent and the guesser's names this
                        // player, so each side names the guesser. Nothing is shown if no opponent
                        // is found.
                        string _content = string.Format("[537c3dff]很遗憾!\n玩家{0}猜金币失败![-]", Utils.GetSubString(_opponentInfoUserName.name, 10, "...", true, true));
                        ShowToolTipPanel(_content, true);
                    }
                    else
                    {
                        string _content = string.Format("[537c3dff]很遗憾!\n玩家{0}猜金币失败![-]", Utils.GetSubString(PlayerModel.NickName, 10, "...", true, true));
                        ShowToolTipPanel(_content, true);
                    }
                }
            }
            else
            {
                int _curNum = int.Parse(tbl["curnum"].ToString());
                // Stores the attempt number with the guessed value. For example, AllNum 5, curnum
                // 2, Question 500 and currentAnswer 700 produce "too big" with 3 chances left.
                _model.ErrorQuestionsList.Add(new Pair<int, int>(_curNum, _model.currentAnswer));

                if (_model.IsCretaer)
                {
                    InitNumLable(requestTopicNumsOnLook, string.Empty);
                    content.transform.localPosition = leftPos;
                    ShowErrorTips(errorTipsOnLook, true);
                }
                else
                { 
                    InitNumLable(requestTopicNums, string.Empty);
                    string _content = string.Format("[537c3dff]{0}!请重新输入!\n还有[-] [d24507ff]{1}[-] [537c3dff]次机会![-]", 
                                                    _model.currentAnswer > _model.Question ? "太大了" : "太小了",
                                                    (_model.AllNum - _curNum).ToString());
                    ShowToolTipPanel(_content, false);
                    ShowErrorTips(errorTips, true);
                }
            }
        }
        else
        {
            Debug.LogError("OnLookInputOnSubmitCallBack  fail!");
        }
    }

    /// <summary>
    /// Hides every row, then fills them with the newest entries in order. For example, 6 recorded
    /// errors and 4 rows give _beginIndex 2, so entries 2 to 5 are shown. Each row shows the
    /// attempt, the value, and big or small against Question.
    /// </summary>
    private void ShowErrorTips(GameObject[] errorItems, bool isShow)
    {
        for (int i = 0; i < errorItems.Length; i++)
        {
            errorItems[i].gameObject.SetActive(false);
        }
        if (isShow)
        {
            bool isFull = _model.ErrorQuestionsList.Count > errorItems.Length ? true : false;
            int _beginIndex = isFull ? _model.ErrorQuestionsList.Count - errorItems.Length : 0;
            for (int i = 0; i < errorItems.Length && i < _model.ErrorQuestionsList.Count; i++)
            {
                errorItems[i].transform.FindChild("index").GetComponent<UILabel>().text = string.Format("第{0}次", _model.ErrorQuestionsList[_beginIndex + i].m_First.ToString());
                errorItems[i].transform.FindChild("value").GetComponent<UILabel>().text = string.Format("{0}",_model.ErrorQuestionsList[_beginIndex + i].m_Second.ToString());
                errorItems[i].transform.FindChild("tip").GetComponent<UILabel>().text = string.Format("{0}", _model.ErrorQuestionsList[_beginIndex + i].m_Second > _model.Question ? "大" : "小");
                errorItems[i].SetActive(true);
            }
        }
    }

    
    /// <summary>
    /// 显示数字在模版上,以及传入需要显示的数字
    /// </summary>
    /// <param name="numItems"></param>
    /// <param name="_value"></param>
    /// <returns></returns>
    private string InitNumLable(GameObject[] numItems, string _value)
    {
        bool result = string.IsNullOrEmpty(_value);
        if (result)
        {
            for (int i = 0; i < numItems.Length; i++)
            {
                numItems[i].transform.FindChild("value").GetComponent<UILabel>().text = string.Empty;
            }
            _value = string.Empty;
        }
        else
        {
            if(int.Parse(_value) <= 0)
            {
                return string.Empty;
            }

            //位数最长取到申明的数字
            if (_value.Length > numItems.Length)
            {
                _value = _value.Substring(0, numItems.Length);
            }
            for (int i = 0; i < numItems.Length; i++)
            {
                if (i < _value.Length)
                {
                    numItems[i].transform.FindChild("value").GetComponent<UILabel>().text = _value[i].ToString();
                }
                else
                {
                    numItems[i].transform.FindChild("value").GetComponent<UILabel>().text = string.Empty;
                }
            }
        }

        return _value;
    }

    /// <summary>
    /// 构建数字模版数组
    /// </summary>
    /// <param name="numItems"></param>
    /// <param name="parent"></param>
    /// <param name="_bigNumTemple"></param>
    /// <param name="_smallNumTemple"></param>
    private void InitNumContent(GameObject[] numItems, Transform parent ,GameObject _bigNumTemple, GameObject _smallNumTemple)
    {
        if (numItems == null || parent == null|| _bigNumTemple == null|| _smallNumTemple == null)
        {
            Debug.LogError("Init numItem error!");
            return;
        }

        bool isMore = numItems.Length > 6 ? true : false;
        Vector2 _numPos = isMore ? smallNumPos : bigNumPos;
        Vector3 _NumBeginPos = new Vector3(-(numItems.Length - 1) * (_numPos.x + _numPos.y) / 2, 0, 0);
        for (int i = 0; i < numItems.Length; i++)
        {
            GameObject _go = Instantiate(isMore ? _smallNumTemple : _bigNumTemple) as GameObject;
            _go.transform.parent = parent;
            _go.transform.localRotation = Quaternion.identity;
            _go.transform.localScale = Vector3.one;
            _go.transform.localPosition = new Vector3(_NumBeginPos.x + (_numPos.x + _numPos.y) * i, _NumBeginPos.y, _NumBeginPos.z);
            numItems[i] = _go;
            numItems[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 分享
    /// </summary>
    private void ShareBouteryGoldCoinRoomNum()
    {
        if (Config.IsCanShare)
        {
            ShareContent content = new ShareContent();
            content.SetTitle(string.Format("【{0}-金币悬赏】", "渔乐厅"));
            content.SetImagePath(Config.IconUrl);
            content.SetUrl(Config.appDonaloadUrl);
            content.SetShareType(ContentType.Webpage);
            string _text = string.Format("房间号：{0} 刺激金币悬赏，猜中即可获得全部金币悬赏，就等你了！", _model.RoomInvateCoad.ToString()); ;
            content.SetText(_text);
            MyShareContent _shareContent = new MyShareContent(content, true);

            EventManager.PostEvent(Evt.CMD_SHOW_SHARE_UI, _shareContent);
        }
    }

    /// <summary>
    /// Hides every round panel, shows the Loading object and curtain, and sends the enter-hall
    /// packet. Neither is hidden again here. The Loading lookup is cached after the first click.
    /// </summary>
    private void BackToHallButtonOnClick()
    {
        Config.pause = false;
        CloseAllPanel();
        if (null == _loading)
        {
            _loading = GameObject.Find("UI Root/Panel-Compatible/Loading").gameObject;
        }
        _loading.SetActive(true);
        EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
        Hashtable _table = Packing.EnterHall(0);
        Utils.GetNetwork().SendPacket(_table);
    }

    /// <summary>
    /// 等待对方进入房间
    /// </summary>
    /// <param name="isWaite"></param>
    private void WaitOpponenterEnterRoom(bool isWaite)
    {
        ShowWaiteOther(false);
        shareContentObj.gameObject.SetActive(isWaite);
        ShowPlayerTag(mySelfInfoeObjct, false, false);
        ShowPlayerTag(opponentInfoObject, false, false);
    }

    /// <summary>
    /// 显示玩家头像添加的标签
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="isShow"></param>
    /// <param name="isCreater"></param>
    private void ShowPlayerTag(GameObject parent , bool isShow, bool isCreater)
    {
        if (!isShow)
        {
            parent.transform.FindChild("Tag/topicOffer").gameObject.SetActive(false);
            parent.transform.FindChild("Tag/topicQueser").gameObject.SetActive(false);
        }
        else
        {
            parent.transform.FindChild("Tag/topicOffer").gameObject.SetActive(isCreater);
            parent.transform.FindChild("Tag/topicQueser").gameObject.SetActive(!isCreater);
        }
    }

    /// <summary>
    /// 选项类型界面
    /// </summary>
    /// <param name="isShow"></param>
    private void ShowChooseGameModel(bool isShow)
    {
        chooseTopicStep.gameObject.SetActive(isShow);
        ShowWaiteOther(false);

        choosTipLable.text = string.Empty;
        choosTipLable.gameObject.SetActive(false);

        if (isShow)
        {
            isChooseFinish = false;
            opponentIsChooseFinish = false;
            isMySelfeNextGame = false;
            isCompenontNextGame = false;
            _model.ErrorQuestionsList.Clear();
            _model.AnswerCash = 0;
            _model.QuestionCash = 0;
        }

        ForbienTopicButton(createTopicBtn, false, true);
        ForbienTopicButton(requestTopicBtn, false, false);
        if (_playerModel.Money < 100)
        {
            ForbienTopicButton(createTopicBtn, true, true);
        }
        if(GetCompentont() != null && GetCompentont().money < 100)
        {
            ForbienTopicButton(requestTopicBtn, true, false);
        }
        CloseErrorTips();
    }

    /// <summary>
    /// Each array is null until its panel has been built once, hence the checks.
    /// </summary>
    private void CloseErrorTips()
    {
        for (int i = 0; i < errorTipCount; i++)
        {
            if (errorTipsOnLook != null && errorTipsOnLook[i] != null)
            {
                errorTipsOnLook[i].gameObject.SetActive(false);
            }
            if (errorTips != null && errorTips[i] != null)
            {
                errorTips[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 禁用出题按钮
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="isForbiden"></param>
    /// <param name="isCreatTopictBtn"></param>
    private void ForbienTopicButton(UIButton btn, bool isForbiden, bool isCreatTopictBtn)
    {
        string color = isCreatTopictBtn ? "btn_green" : "btn_yellow";
        btn.isEnabled = !isForbiden;
        btn.transform.FindChild("normalName").gameObject.SetActive(!isForbiden);
        btn.transform.FindChild("unnormalName").gameObject.SetActive(isForbiden);
        btn.transform.FindChild("bg").GetComponent<UISprite>().spriteName = isForbiden ? "btn_grey":color;

        btn.normalSprite = isForbiden ? "btn_grey":color;    
        btn.hoverSprite = isForbiden ? "btn_grey" : color;   
        btn.pressedSprite = isForbiden ? "btn_grey" : color; 
    }

    /// <summary>
    /// 出题界面
    /// </summary>
    /// <param name="isCreater"></param>
    private void ShowCreateTopicStep(bool isCreater)
    {
        chooseTopicStep.gameObject.SetActive(false);

        if (isCreater)
        {
            createTopicValueLable = createTopicInputBtn.transform.FindChild("value").GetComponent<UILabel>();
            createTopicValueLable.text = string.Empty;
            createTopicValueLable.gameObject.SetActive(false);
            createTopicTipLable = createTopicInputBtn.transform.FindChild("tips").GetComponent<UILabel>();
            createTopicTipLable.gameObject.SetActive(true);

            ViewMgr.GetView<KeyBoardView>().ShowKeyBoard(createTopicValueLable, string.Empty, keyNumBoardPos, CreateTopicInputOnSubmitCallBack, CreateTopicInputOnChangeCallBack, true, false);
            creatTopicStep.gameObject.SetActive(true);
        }
        else
        {
            creatTopicStepTip.gameObject.SetActive(true);
            for (int i = 0; i < _model.playerUserIdList.Count; i++)
            {
                if (_model.playerUserIdList[i] != _playerModel.UserId)
                {
                    Competitor _competitor = _competitorCtrl.GetCompetitor(_model.playerUserIdList[i]);
                    creatTopicStepTip.transform.FindChild("value").GetComponent<UILabel>().text = string.Format("[62c79eff]玩家[-] [95eecaff]{0}[-] [62c79eff]正在出题,请耐心等待～[-]", Utils.GetSubString(_competitor.name, 10, "...", true, true));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Reopens the keyboard seeded with the text already entered.
    /// </summary>
    private void CreateTopicInputBtnOnClick()
    {
        string _value = createTopicValueLable.text.Trim();
        ViewMgr.GetView<KeyBoardView>().ShowKeyBoard(createTopicValueLable, _value, keyNumBoardPos, CreateTopicInputOnSubmitCallBack, CreateTopicInputOnChangeCallBack, false, false);
    }

    /// <summary>
    /// Toggles between value and placeholder. It caps the text at 9 characters so it fits an int,
    /// then at this player's money, and clears zero. For example, money 5000 with "12000" typed
    /// becomes "5000". The money comparison parses to long.
    /// </summary>
    private string CreateTopicInputOnChangeCallBack(string _value)
    {
        bool result = string.IsNullOrEmpty(_value);
        createTopicValueLable.gameObject.SetActive(!result);
        createTopicTipLable.gameObject.SetActive(result);
        if (!result)
        {
            if (_value.Length > 9)
            {
                _value = _value.Substring(0, 9);
            }
            if (long.Parse(_value) > _playerModel.Money)
            {
                _value = _playerModel.Money.ToString();
            }
            if (int.Parse(_value) <= 0)
            {
                _value = string.Empty;
            }
        }
        else
        {
            _value = string.Empty;
        }
        createTopicValueLable.text = _value;
        return _value;
    }

    /// <summary>
    /// Uses the same clamps as the change callback, then enforces the 100 minimum before sending.
    /// For example, 50 only shows a notice, while 300 sends BoutryCreateQuestion(300).
    /// </summary>
    private string CreateTopicInputOnSubmitCallBack(string _value)
    {
        bool result = string.IsNullOrEmpty(_value);
        if (result)
        {
            _noticeCtrl.ShowNoticeText("悬赏金不能为空！", false, 3, null);
        }
        else
        {
            if (_value.Length > 9)
            {
                _value = _value.Substring(0, 9);
            }
            if (long.Parse(_value) > _playerModel.Money)
            {
                _value = _playerModel.Money.ToString();
            }
            if (int.Parse(_value) < 100)
            {
                _noticeCtrl.ShowNoticeText("悬赏金不能小于100！", false, 3, null);
            }
            else
            {
                _ctrl.BoutryCreateQuestion(int.Parse(_value));
            }
        }

        return _value;
    }

    /// <summary>
    /// The reply carries the target number. The creator gets the watch panel and the guesser the
    /// guessing panel, and each side's step is set even when num is non-positive and the panel is
    /// skipped.
    /// </summary>
    private void CreateQuestionBack(Hashtable tbl)
    {
        int _ret = int.Parse(tbl["ret"].ToString());
        if (_ret == 0)
        {
            int _number = int.Parse(tbl["number"].ToString());
            if (_model.IsCretaer)
            {
                ShowOnLookRequestTopicStep(_number);
                creatTopicStep.gameObject.SetActive(false);
                _model.CurrentStep = BoutryGoldCoinStep.OnLookRequestTopic;
            }
            else
            {
                ShowRequestTopicStep(_number);
                creatTopicStepTip.gameObject.SetActive(false);
                _model.CurrentStep = BoutryGoldCoinStep.RequestTopic;
            }
        }
        else
        {
            Debug.LogError("create question fail!");
        }
    }

    /// <summary>
    /// Checks money locally too and greys the button at once instead of waiting for the server.
    /// Role 1 is create and role 2 is request.
    /// </summary>
    private void ChooseCreateTopicButtonOnClick()
    {
        if(isCanClick && !isChooseFinish)
        {
            if (_playerModel.Money < 100)
            {
                _noticeCtrl.ShowNoticeText("金币少于100,无法选择出题", true, 3, null);
                ForbienTopicButton(createTopicBtn, true, true);
                return;
            }

            _ctrl.BoutryChooseGameType(1);
        }
    }

    private void ChooseRequestTopicButtonOnClick()
    {
        if(isCanClick && !isChooseFinish)
        {
            _ctrl.BoutryChooseGameType(2);
        }
    }

    /// <summary>
    /// Each confirmed role greys that role's button for both players. If the opponent picks first,
    /// the tip names them and sets opponentIsChooseFinish, and this player's later confirmation
    /// opens the topic step. If this player picks first, IsCretaer is set and the opponent's later
    /// reply opens the step. The topic step opens only when both choices are confirmed.
    /// </summary>
    private void ChooseRequestTopicModelBack(Hashtable tbl)
    {
        int _ret = int.Parse(tbl["ret"].ToString());
        if (_ret == 0)
        {
            int _userId = int.Parse(tbl["userId"].ToString());
            int _role = int.Parse(tbl["role"].ToString());
            if(_role != 1 && _role != 2)
            {
                Debug.LogError("fail in ChooseRequestTopicModelBack");
                return;
            }

            if(_role == 1)
            {
                ForbienTopicButton(createTopicBtn, _role == 1, true);
            }
            else
            {
                ForbienTopicButton(requestTopicBtn, _role == 2, false);
            }

            if (isChooseFinish)
            {
                if (_userId != _playerModel.UserId)
                {
                    opponentIsChooseFinish = true;
                    ShowCreateTopicStep(_model.IsCretaer);
                    ShowPlayerTag(opponentInfoObject, true, _role == 1);
                }
            }
            else
            { 
                if (_userId == _playerModel.UserId)
                {
                    _model.IsCretaer = _role == 1 ? true : false;
                    isChooseFinish = true;
                    if (opponentIsChooseFinish)
                    {
                        choosTipLable.text = string.Format("玩家 {0} {1}",Utils.GetSubString(GetCompentont().name, 10, "...", true, true), _role == 1 ? "发出悬赏":"竞猜悬赏");
                        choosTipLable.gameObject.SetActive(true);
                        ShowCreateTopicStep(_model.IsCretaer);
                    }
                    ShowPlayerTag(mySelfInfoeObjct, true, _role == 1);
                }
                else
                {
                    choosTipLable.text = string.Format("玩家 {0} {1}", Utils.GetSubString(GetCompentont().name, 10, "...", true, true), _role == 1 ? "发出悬赏" : "竞猜悬赏");
                    choosTipLable.gameObject.SetActive(true);
                    opponentIsChooseFinish = true;
                    ShowPlayerTag(opponentInfoObject, true, _role == 1);
                }
            }
        }
        else
        {
            Debug.LogError("fail in ChooseRequestTopicModelBack");
        }
    }

    /// <summary>
    /// Only an opponent's quit is handled. The list is reduced to this player before ShowWaiteOther
    /// runs, so the wait text reads "waiting for others to enter". Mid-round the share view
    /// returns; after GameOver the wait panel stays.
    /// </summary>
    private void PlayerQuitGame(Competitor competitor)
    {
        if (competitor == null)
        {
            return;
        }

        if (competitor.userId != _playerModel.UserId)
        {
            _model.playerUserIdList.Clear();
            _model.AddPlayer( _playerModel.UserId);

            opponentInfoObject.gameObject.SetActive(false);  
            ViewMgr.GetView<KeyBoardView>().HideKeyBoardPanel();

            ShowChooseGameModel(false);
            if (creatTopicStep != null)
            {
                creatTopicStep.gameObject.SetActive(false);
            }
            if(requestTopic != null)
            {
                requestTopic.gameObject.SetActive(false);
            }
            if (requestTopicOnLook != null)
            {
                requestTopicOnLook.gameObject.SetActive(false);
            }
            if (creatTopicStepTip != null)
            {
                creatTopicStepTip.gameObject.SetActive(false);
            }
            HideToolTipPanel();

            if (_model.CurrentStep != BoutryGoldCoinStep.GameOver)
            {
                WaitOpponenterEnterRoom(true);
                ShowWaiteOther(false);
            }
            else
            {
                WaitOpponenterEnterRoom(false);
                ShowWaiteOther(true);
            }
        }
    }

    /// <summary>
    /// This player's amount comes from _playerModel and the opponent's from the Competitor data.
    /// </summary>
    private void UpdateMoeny(int userId)
    {
        if (userId == _playerModel.UserId)
        {
            mySelfInfoeObjct.transform.FindChild("money/value").GetComponent<UILabel>().text
                = Utils.FormatMoneyWithOutMoneyChar(_playerModel.Money.ToString());

        }
        else
        {
            Competitor competitor = GetCompentont();
            if (competitor != null)
            {
                opponentInfoObject.transform.FindChild("money/value").GetComponent<UILabel>().text
                    = Utils.FormatMoneyWithOutMoneyChar(competitor.money.ToString()); ;
            }

        }


    }


    /// <summary>
    /// After a correct guess QuestionCash belongs to the creator and AnswerCash to the guesser, so
    /// each label picks by role. The opponent's value is also written into its Competitor, which
    /// the 100-coin check in ShowChooseGameModel reads.
    /// </summary>
    private void UpdatePlayerMoney()
    {
        if (mySelfInfoeObjct != null)
        {
            mySelfInfoeObjct.transform.FindChild("money/value").GetComponent<UILabel>().text = Utils.FormatMoneyWithOutMoneyChar(_model.IsCretaer ? _model.QuestionCash.ToString() : _model.AnswerCash.ToString());
        }
        Competitor _opponentInfoUserName = GetCompentont();
        if (_opponentInfoUserName != null && opponentInfoObject != null)
        {
            opponentInfoObject.transform.FindChild("money/value").GetComponent<UILabel>().text = Utils.FormatMoneyWithOutMoneyChar(_model.IsCretaer ? _model.AnswerCash.ToString() : _model.QuestionCash.ToString());
            _opponentInfoUserName.money = _model.IsCretaer ? _model.AnswerCash : _model.QuestionCash;
        }
    }
    /// <summary>
    /// Hiding the tooltip disables the curtain; BackToHallButtonOnClick enables it again after this
    /// call.
    /// </summary>
    private void CloseAllPanel()
    {
        ShowChooseGameModel(false);
        if (creatTopicStep != null)
        {
            creatTopicStep.gameObject.SetActive(false);
        }
        if (requestTopic != null)
        {
            requestTopic.gameObject.SetActive(false);
        }
        if (requestTopicOnLook != null)
        {
            requestTopicOnLook.gameObject.SetActive(false);
        }
        if (creatTopicStepTip != null)
        {
            creatTopicStepTip.gameObject.SetActive(false);
        }
        HideToolTipPanel();
        WaitOpponenterEnterRoom(false);
        ShowWaiteOther(false);
    }

    /// <summary>
    /// The text depends on whether an opponent is still in the player list.
    /// </summary>
    private void ShowWaiteOther(bool isShow)
    {
        waitOtherObj.gameObject.SetActive(isShow);
        if (isShow)
        {
            if (_model.playerUserIdList.Count >= 2)
            {
                waitOtherObj.transform.FindChild("descrip").GetComponent<UILabel>().text = "等待其它玩家准备";
            }
            else
            {
                waitOtherObj.transform.FindChild("descrip").GetComponent<UILabel>().text = "等待其它玩家进入";
            }
        }
    }

    /// <summary>
    /// The activeSelf guards keep each curtain enable paired with one disable.
    /// </summary>
    private void ShowRulePanel()
    {
        if (!rulePanle.activeSelf)
        {
            EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
            rulePanle.gameObject.SetActive(true);
        }
    }

    private void HideRulePanle()
    {
        if (rulePanle.activeSelf)
        {
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
            rulePanle.gameObject.SetActive(false);
        }
    }
    private void ReconnectButtonExitClick()
    {
    }
    /// <summary>
    /// Hides the reconnect prompt and its curtain, then quits the application.
    /// </summary>
    private void ExitGame()
    {
        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        if (reconnectTipPanel != null)
        {
            reconnectTipPanel.SetActive(false);
        }
        Application.Quit();
    }
}
