/*
 * Runs the jackpot turntable popup. An event or a direct call hands ShowTurnTable a Hashtable with
 * pool amounts, a 1-based level and a winner id, which it turns into labels, a prize and a target
 * level. DelayShow then picks a wheel angle for that level and starts TurnOuter, a coroutine that
 * runs a 3-second countdown (drawn by Update), spins the outer wheel, and opens either the win
 * panel with flipping digits or the no-prize notice. QuitTurnTabel, or the win timeout in Update,
 * reverses the opening tweens through onGameFinished, whose finish callback HideTurnTable destroys
 * the instantiated prefab, so InitData rebuilds it on the next show.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TurnTableView : ViewBase
{

    private const float MAX_TIMER = 360f;      //6min
    /// <summary>
    /// Countdown length in seconds; DelayShow writes the same 3 into _DeadTimer directly.
    /// </summary>
    private const float MAX_DEADTIMER = 3f;

    private GameObject _obj;

    private TweenScale _objScale;
    private TweenAlpha _objAlpha;

    private UIButton _NoticeConfirmBtn; // 确定按钮

    /// <summary>
    /// Set by TurnOuter when the countdown starts; while true, Update counts _DeadTimer down and
    /// swaps the digit sprite, then clears it once the timer goes below zero.
    /// </summary>
    private bool _opened = false;

    /// <summary>
    /// Negative angle from GetOuterAngle; TurnOuter adds 14 full turns to it to build the spin
    /// target.
    /// </summary>
    private float _outerTargetAngle;

    private PlayerModel _playerModel;

    /// <summary>
    /// Seconds before the win panel closes itself; Update only counts it while _bNoticeTimeOut is
    /// true.
    /// </summary>
    float _timer;
    float _DeadTimer;

    GameObject outerRoulette;
    UISprite _sprDeadTime;
    GameObject _AwardTurnNotice;
    TweenScale _noAwardNoticeBgTweenScale; // 没有获奖的背景框 缩放缓动组件
    GameObject _noAwardNoticeContentObj; // 不获奖 对应的游戏结果文本的载体物体
    TweenPosition _noAwardNoticeLeftNameTweenPos; // 不获奖 从左往标准位置移动的 缓动组件
    TweenAlpha _noAwardNoticeLeftNameTweenAlpha; // 不获奖 从模糊到清晰的缓动组件

    TweenPosition _noAwardNoticeRightNameTweenPos; // 不获奖 从右往标准位置移动的 缓动组件
    TweenAlpha _noAwardNoticeRightNameTweenAlpha; // 不获奖 从模糊到清晰的缓动组件

    Transform numItemsParentTran; // 翻牌数字的父物体的位置信息 动态生成数字到这个物体下面
    GameObject overTurnNumItem; // 翻牌数字组 父物体
    TweenScale _AwardNoticeBgTweenScale; // 中奖的背景框 缩放缓动组件
    TweenAlpha _AwardNoticeBgTweenAlpha; // 中奖的背景框 淡入淡出缓动组件
    TweenScale _baokaiTweenScale; // 爆开金币缩放动画
    TweenAlpha _baokaiTweenAlpha; // 爆开金币淡入淡出动画
    TweenScale numItemsParentTranTweenScale; // 数字组 缩放动画

    ParticleSystem startParticle; // 光束特效
    int createRate = 7; // 光束特效的发射率
    float particleWidth = 0.54f; // 光束特效的宽度
    int curtLength; // 翻牌数字个数
    /// <summary>
    /// Last whole second shown, so the sprite and tick sound change only when the integer part
    /// changes; starting at -1 makes the first value always differ.
    /// </summary>
    int timeNum = -1;   //倒数时间记录

    #region ======TURN OUTER =========[外圈转盘]         

    // ============================================================================ //
    //                                 TURN OUTER                                   //
    // ============================================================================ //

    //奖池在转盘的层级
    JPLevelDistribute[] OUTER_ROULETTE_LAYOUT = new JPLevelDistribute[10]
    {
        new JPLevelDistribute(0, 0.0f, 6.5f),
        new JPLevelDistribute(4, 7.5f, 51.5f),
        new JPLevelDistribute(5, 52.5f, 111.5f),
        new JPLevelDistribute(3, 112.5f, 141.5f),
        new JPLevelDistribute(2, 142.5f, 186.5f),
        new JPLevelDistribute(4, 187.5f, 231.5f),
        new JPLevelDistribute(5, 232.5f, 291.5f),
        new JPLevelDistribute(3, 292.5f, 321.5f),
        new JPLevelDistribute(1, 322.5f, 351.5f),
        new JPLevelDistribute(0, 352.5f, 360.0f)
    };


    /// <summary>
    /// Zero-based pool index (package level minus 1), or 5 when this client did not win, which aims
    /// the wheel at the table entries listed with level 5.
    /// </summary>
    int level = 4; // 奖池等级 默认为第5个 U3D里的归一化为4
    /// <summary>
    /// Index of the table entry GetOuterAngle matched; DelayShow uses it to pick the child
    /// effect/effectN that highlights that sector.
    /// </summary>
    int currentEffectIndex; // [转盘特效索引]


    /// <summary>
    /// 外转盘要转到的角度
    /// </summary>
    /// <param name="level">Level.</param>
    private float GetOuterAngle(int level)
    {
        bool isFound = false;
        // Starts at a random entry (integer Random.Range excludes the upper bound, so 0 to 8) and
        // walks forward with wraparound until the level matches, so a level listed twice can land
        // in either of its sectors.
        int index = UnityEngine.Random.Range(0, OUTER_ROULETTE_LAYOUT.Length - 1);
        while (!isFound)
        {
            // Example: level 3 from start 5 checks entry 5 (level 4), entry 6 (level 5), then
            // stops at entry 7.
            if (level == OUTER_ROULETTE_LAYOUT[index].level)
            {
                isFound = true;
            }
            else
            {
                index += 1;
                index %= OUTER_ROULETTE_LAYOUT.Length;
            }
        }

        currentEffectIndex = index; // [转盘特效索引]

        // Keeps 2 degrees clear of each sector edge; entry 7 (292.5 to 321.5) yields an angle
        // between 294.5 and 319.5.
        float angle = UnityEngine.Random.Range(OUTER_ROULETTE_LAYOUT[index].startAngle + 2.0f, OUTER_ROULETTE_LAYOUT[index].endAngle - 2.0f);

        UnityEngine.Debug.Log("GetOuterAngle Angle:" + angle + " Level:" + level);

        // Negated, e.g. 300 becomes -300, because TurnOuter spins toward negative z.
        return -1 * angle;
    }
    #endregion


    #region ======TURN INNER =========[内圈转盘]   

    // ============================================================================ //
    //                                 TURN INNER                                   //
    // ============================================================================ //

    /// <summary>
    /// 内圈转盘要转到的角度
    /// </summary>
    float GetInnerAngle(float s, float e)
    {
        // Random angle between s and e, shifted half a turn by AdjustAngle.
        return AdjustAngle(UnityEngine.Random.Range(s, e));
    }

    /// <summary>
    /// 角度调正
    /// </summary>
    /// <param name="a">内转盘随机出来的角度</param>
    float AdjustAngle(float a)
    {
        // Shifts by 180 degrees in the direction that stays nearer the range: 90 gives 270, 200
        // gives 20.
        if (a < 180)
            return 180f + a;
        else
            return -180f + a;
    }

    #endregion

    UISprite normalBg;
    UISpriteAnimation spriteAnima;
    GameObject effctObj;
    AudioSource switchRewardSource;

    GameObject _jinbiyuObj;
    GameObject _jinbiyuBoomObj;
    bool _bNoticeTimeOut;
    GameObject _objYuanKuang;
    GameObject _NoticeTurnTabel2;
    GameObject _shaHuaObj;
    GameObject _TurnTable2_BG;

    public override void PostInit()
    {
        _playerModel = GetModel<PlayerModel>();
        // One award info object is kept and refilled on every win.
        _awardInfo = new PopUpCoinInfo();
        EventManager.RegisterEvent(Evt.CMD_SHOW_TURNTABLE_GAME, this);

        //设置隔离层级
        List<int> sceneLevel = new List<int>();
        // Levels 5 and 2 are the same scene indices Update requires before doing any work.
        sceneLevel.Add(5);  //转盘结果 同时显示最上一层
        sceneLevel.Add(2);  //转盘结果 同时显示最上一层

        SetSceneLevel(sceneLevel);
    }

    protected override void LevelInit()
    {

    }

    public void ShowTurnTable()
    {
        // Builds a fixed package in the same shape the event delivers: five pool amounts as
        // strings, 1-based level 3, a partbonus and the local user as winner.
        Hashtable p = new Hashtable();
        ArrayList l = new ArrayList();

        l.Add("3000000.121422122222211");
        l.Add("100000");
        l.Add("50000");
        l.Add("1000");
        l.Add("200");
        p.Add("pearl", l);
        p.Add("level", 3);
        p.Add("partbonus", 1000);
        p.Add("winnerId", _playerModel.UserId);

        ShowTurnTable(p);

    }

    /// <summary>
    /// 接收转盘游戏开启消息
    /// </summary>
    /// <param name="evt"></param>
    /// <param name="param"></param>
    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_SHOW_TURNTABLE_GAME:

                // The payload must be a Hashtable with pearl, winnerId, level and partbonus keys;
                // any other type fails at this cast.
                Hashtable TurnTableInfo = (Hashtable)param;
                ShowTurnTable(TurnTableInfo);

                // Pauses the main audio while the wheel plays its own clips.
                Utils.GetMain().audio.Pause();
                break;
        }
    }

    public void InitData()
    {
        // Only builds when no instance exists; HideTurnTable destroys and nulls _obj, so each show
        // after a close instantiates a fresh prefab and re-caches every child reference below.
        if (_obj == null)
        {

            _obj = Instantiate(Resources.Load("Prefabs/UI/Room/Turntable")) as GameObject;

            _objScale = _obj.transform.GetComponent<TweenScale>();
            _objAlpha = _obj.transform.GetComponent<TweenAlpha>();

            _obj.transform.parent = GameObject.Find("/UI Root/Panel-Compatible/").transform;
            _obj.transform.localPosition = Vector3.zero;
            _obj.transform.localRotation = Quaternion.identity;
            // Starts at zero scale; the _objScale tween played forward in DelayShow grows it into
            // view.
            _obj.transform.localScale = Vector3.zero;

            switchRewardSource = _obj.GetComponent<AudioSource>();

            normalBg = _obj.transform.FindChild("MainWindow/bg").GetComponent<UISprite>();
            normalBg.spriteName = "bg_round_0"; // bg_round_0 bg_round_0_1
            spriteAnima = normalBg.GetComponent<UISpriteAnimation>();
            spriteAnima.enabled = false;


            _sprDeadTime = _obj.transform.FindChild("PropRight/DeadTime").gameObject.GetComponent<UISprite>();
            _AwardTurnNotice = _obj.transform.FindChild("NoticeTurnTabel").gameObject;
            _noAwardNoticeContentObj = _AwardTurnNotice.transform.FindChild("content").gameObject;
            _noAwardNoticeContentObj.gameObject.SetActive(false); // 默认为隐藏的
            _noAwardNoticeBgTweenScale = _AwardTurnNotice.transform.FindChild("bg").GetComponent<TweenScale>();
            _noAwardNoticeBgTweenScale.gameObject.SetActive(false);
            _noAwardNoticeLeftNameTweenPos = _AwardTurnNotice.transform.FindChild("content/bottomName").GetComponent<TweenPosition>();
            _noAwardNoticeLeftNameTweenAlpha = _AwardTurnNotice.transform.FindChild("content/bottomName").GetComponent<TweenAlpha>();
            _noAwardNoticeRightNameTweenPos = _AwardTurnNotice.transform.FindChild("content/topName").GetComponent<TweenPosition>();
            _noAwardNoticeRightNameTweenAlpha = _AwardTurnNotice.transform.FindChild("content/topName").GetComponent<TweenAlpha>();

            _NoticeTurnTabel2 = _obj.transform.FindChild("NoticeTurnTabel2").gameObject;
            _shaHuaObj = _obj.transform.FindChild("cj_sahua").gameObject;
            _TurnTable2_BG = _obj.transform.FindChild("Turn2_BG").gameObject;

            _NoticeConfirmBtn = _NoticeTurnTabel2.transform.FindChild("Button_OK").GetComponent<UIButton>();
            numItemsParentTran = _NoticeTurnTabel2.transform.FindChild("Content/numContentItems").transform;

            numItemsParentTran.transform.localScale = Vector3.one;
            numItemsParentTranTweenScale = numItemsParentTran.GetComponent<TweenScale>();
            numItemsParentTranTweenScale.enabled = false;

            overTurnNumItem = _NoticeTurnTabel2.transform.FindChild("Content/NumTemple").gameObject;
            overTurnNumItem.gameObject.SetActive(false);
            _AwardNoticeBgTweenScale = _NoticeTurnTabel2.transform.FindChild("Content").GetComponent<TweenScale>();
            _AwardNoticeBgTweenScale.enabled = false;
            _AwardNoticeBgTweenScale.gameObject.SetActive(false);
            _AwardNoticeBgTweenAlpha = _NoticeTurnTabel2.transform.FindChild("Content").GetComponent<TweenAlpha>();
            _AwardNoticeBgTweenAlpha.enabled = false;
            _baokaiTweenScale = _NoticeTurnTabel2.transform.FindChild("baokai").GetComponent<TweenScale>();
            _baokaiTweenScale.gameObject.SetActive(false);
            _baokaiTweenScale.enabled = false;
            _baokaiTweenAlpha = _NoticeTurnTabel2.transform.FindChild("baokai").GetComponent<TweenAlpha>();
            _baokaiTweenAlpha.enabled = false;

            startParticle = _NoticeTurnTabel2.transform.FindChild("Content/Particale").GetComponent<ParticleSystem>();
            // Base emission rate and box width are read from the prefab so ShowStartParticle can
            // multiply them by the digit count.
            createRate = (int)startParticle.emissionRate;
            particleWidth = startParticle.shape.box.x;
            startParticle.gameObject.SetActive(false);

            _NoticeTurnTabel2.SetActive(false);
            _shaHuaObj.SetActive(false);
            _TurnTable2_BG.SetActive(false);

            //添加金币喷射层
            if (null == _jinbiyuObj)
            {
                _jinbiyuObj = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting/jinbiyu");
                _jinbiyuObj.SetActive(false);
            }

            if (null == _jinbiyuBoomObj)
            {
                _jinbiyuBoomObj = GameObject.Find("/UI Root/Panel-UI/Window-MultiHunting/jinbibaozha");
                _jinbiyuBoomObj.SetActive(false);
            }
        }
    }

    float _winBombIntegralNum;  //积分爆金币的数值

    public override void Update()
    {
        // 当场景在捕鱼的时候才运行代码 ，否则不执行
        if (Application.loadedLevel != 2 && Application.loadedLevel != 5)
        {
            return;
        }

        //轮盘开启
        if (_opened)
        {
            _DeadTimer -= Time.deltaTime;
            if (_DeadTimer >= 0)
            {
                // With _DeadTimer starting at 3, the integer part goes 2, 1, 0, giving sprites
                // num_reward2, num_reward1 and num_reward0, each with a tick sound and a replayed
                // pop tween.
                if (this._sprDeadTime != null && (int)_DeadTimer != timeNum)
                {
                    this._sprDeadTime.spriteName = "num_reward" + ((int)_DeadTimer).ToString();

                    AudioClip countDown = Resources.Load<AudioClip>(Word.SCENECLIPS_BOSSCLIPS_COUNTDOWN_SOUND);
                    AudioSource.PlayClipAtPoint(countDown, this._obj.transform.position, Config.audio_volume);

                    timeNum = (int)_DeadTimer;
                    PlayTimerTween();
                }
            }
            else
            {
                _opened = false;
            }
        }

        // Only armed after a win; 6 seconds after the win panel appears it closes as if OK were
        // pressed.
        if (this._bNoticeTimeOut)
        {
            _timer -= Time.deltaTime;
            if (_timer <= 0)
            {
                QuitTurnTabel();
            }
        }
    }

    /// <summary>
    /// 播放倒数计时动画
    /// </summary>
    void PlayTimerTween()
    {
        // Rewinds and re-enables both tweens so each new digit replays the same fade and scale
        // from the start.
        TweenAlpha tweenA = this._sprDeadTime.GetComponent<TweenAlpha>();
        tweenA.ResetToBeginning();
        tweenA.enabled = true;

        TweenScale tweenS = this._sprDeadTime.GetComponent<TweenScale>();
        tweenS.ResetToBeginning();
        tweenS.enabled = true;
    }

    /// <summary>
    /// 隐藏游戏记录面板,并归位转盘
    /// </summary>
    public void HideTurnTable()
    {
        // Runs as the finish callback of the reverse scale tween set in onGameFinished, so the
        // wheel is reset after it has shrunk away.
        outerRoulette.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        outerRoulette.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        // Unregisters itself so a later forward play of the same tween cannot call it again.
        this._objScale.RemoveOnFinished(new EventDelegate(HideTurnTable));
        this._objScale.enabled = false;        //效果播放完毕后 此转盘无用
        this._objScale.delay = 0;

        this._AwardTurnNotice.SetActive(false); // 隐藏获奖通知界面
        this._AwardTurnNotice = null;
        Destroy(_AwardTurnNotice);

        // The instance is destroyed and the reference cleared, which routes the next ShowTurnTable
        // through InitData.
        this._obj.SetActive(false);       //效果播放完毕后 隐藏此转盘
        this._obj.transform.localScale = new Vector3(0, 0, 0);  //各种BUG 导致什么时候 本不该显示的界面显示出来
        Destroy(_obj);
        _obj = null;

        // Restores the surrounding UI: curtain off, floating chart shown, other windows told to
        // close.
        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        EventManager.PostEvent(Evt.CMD_SHOW_FLOAT_CHART, null);
        EventManager.PostEvent(Evt.WINDOW_CLOSE, null);

        Utils.GetMain().StopResultBgm();
    }
    /// <summary>
    /// Prize truncated to an integer; the win digits show it and SetMoney adds it to the displayed
    /// balance.
    /// </summary>
    private int _preEarn;
    private PopUpCoinInfo _awardInfo;

    int winner;
    /// <summary>
    /// True for the winning player and always true in onlooker mode; it picks the win or lose path
    /// in TurnOuter and gates SetMoney.
    /// </summary>
    bool _bWined;

    /// <summary>
    /// 进入内转盘游戏
    /// </summary>
    public void ShowTurnTable(Hashtable inPkg)
    {
        Utils.GetMain().PlayResultBgm(1);
        if (_obj == null)
        {
            InitData();
        }

        normalBg.spriteName = "bg_round_0"; // bg_round_0 bg_round_0_1
        spriteAnima.enabled = false;

        ArrayList jpList = inPkg["pearl"] as ArrayList;   //奖池数据
        winner = int.Parse(inPkg["winnerId"].ToString());
        // The package level is 1-based, so level 3 becomes index 2 into the pearl list and the
        // wheel table.
        level = int.Parse(inPkg["level"].ToString()) - 1;
        _bWined = _playerModel.bOnLookingModel ? true : winner == _playerModel.UserId;

        GameObject jpSubItem = _obj.transform.FindChild("PropLeft/Award").gameObject;
        _objYuanKuang = _obj.transform.FindChild("PropRight/yuankuang").gameObject;
        //按从左上到下 转盘奖励
        outerRoulette = _obj.transform.FindChild("PropRight/OuterRoulette").gameObject;

        //转盘复位
        outerRoulette.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        outerRoulette.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        int preEarn = 0;

        #region PEAR LDB TURN OUTER
        if (_bWined)
        {
            // Amounts arrive as strings; after NoRoundEx to 2 places the value is parsed and cast
            // to int, dropping any fraction, e.g. 1000.75 becomes 1000.
            preEarn = (int)double.Parse(Utils.NoRoundEx(jpList[level].ToString(), 2));
        }

        _winBombIntegralNum = float.Parse(inPkg["partbonus"].ToString());

        // Fills labels JP1, JP2, … from list positions 0, 1, …; a list longer than the prefab's JP
        // children fails at the lookup.
        for (int i = 0; i < jpList.Count; i++)
        {
            string showStr = Utils.FormatMoneyWithOutMoneyChar(((int)(double.Parse(Utils.NoRoundEx(jpList[i].ToString(), 2)))).ToString());              //奖池对应金额

            jpSubItem.transform.FindChild("JP" + (i + 1) + "/Value").GetComponent<UILabel>().text = showStr;
        }
        #endregion

        if (_bWined)
        {
            // In onlooker mode the credited id is the reported winner, otherwise the local user;
            // the award info then holds that single id with its truncated amount.
            int curWinnerId = _playerModel.bOnLookingModel ? winner : _playerModel.UserId;
            _preEarn = preEarn;
            _awardInfo.userIdList.Clear();
            _awardInfo.userIdList.Add(curWinnerId);
            _awardInfo.userEarnList.Clear();
            _awardInfo.userEarnList.Add(curWinnerId, (float)((int)(double.Parse(Utils.NoRoundEx(jpList[level].ToString(), 2)))));
        }

        //中奖文字处理
        if (!_bWined)
        {
            // No win, so the wheel is aimed at a level-5 sector; this must happen before DelayShow
            // reads level.
            level = 5;  //默认未获奖
        }

        Utils.GetMain().StartCoroutine(DelayShow());
    }

    private const String textColor = "C0CC83";

    /// <summary>
    /// 延迟显示 主要作用：等待奖池统计画图 新奖池出现 奖池绘制问题吗 当奖池抢占转盘时候 要显示的界面被隐藏了
    /// </summary>
    /// <returns>The show.</returns>
    IEnumerator DelayShow()
    {
        //发送当前场景的其他界面的消息。
        EventManager.PostEvent(Evt.WINDOW_CLOSE, null);

        // The half-second wait comes after other windows were told to close, before the wheel
        // target is chosen and the popup is shown.
        yield return new WaitForSeconds(0.5f);

        // 中奖风格转盘 

        _outerTargetAngle = GetOuterAngle(level);
        effctObj = outerRoulette.transform.FindChild("effect/effect" + currentEffectIndex).gameObject; //中奖风格特效

        //置幕布可用
        EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);

        // TurnOuter is started before the open tweens; its own 1 s, 3 s and 7 s waits time the
        // countdown, the spin and the result.
        Utils.GetMain().StartCoroutine(TurnOuter());

        // Drops any HideTurnTable callback so finishing this forward scale-up cannot close the
        // view.
        this._objScale.RemoveOnFinished(new EventDelegate(HideTurnTable));
        this._objScale.AddOnFinished(new EventDelegate(ActiveCurtain));
        this._objScale.PlayForward();
        this._objScale.enabled = true;

        this._objAlpha.enabled = true;
        this._objAlpha.PlayForward();

        this._obj.SetActive(true);

        // The win auto-close is 6 s and the countdown 3 s; clearing the timeout flag keeps Update
        // from closing during the spin.
        this._timer = 6f;
        this._DeadTimer = 3f;

        this._bNoticeTimeOut = false;

        //发送当前场景的其他界面的消息。
        EventManager.PostEvent(Evt.CMD_HIDE_FLOAT_CHART, null);
    }

    void ActiveCurtain()
    {
        // One-shot callback that only unregisters itself after the open tween finishes.
        this._objScale.RemoveOnFinished(new EventDelegate(ActiveCurtain));
    }

    /// <summary>
    /// 延迟关闭
    /// </summary>
    public void QuitTurnTabel()
    {
        // Starts the reverse close; HideTurnTable runs when that tween ends, after the 1 s delay
        // set there.
        onGameFinished();

        Debug.Log("TurnTabel End time :" + Time.time);

        // Onlooker mode passes the award info to JP1_AWARD_COIN listeners; otherwise the seat's
        // money label is redrawn from trial money in room type 5 and real money elsewhere.
        if (_playerModel.bOnLookingModel)
        {
            EventManager.PostEvent(Evt.JP1_AWARD_COIN, _awardInfo);
        }
        else
        {
            //还原钱                       
            SetMoney(this.GetModel<RoomModel>().roomType == 5 ? _playerModel.TryMoney : _playerModel.Money);
        }

        this._jinbiyuObj.SetActive(false);
        _AwardTurnNotice.SetActive(false);
        _NoticeTurnTabel2.SetActive(false);
        _shaHuaObj.SetActive(false);
        _TurnTable2_BG.SetActive(false);
        _jinbiyuBoomObj.SetActive(false);

        // Clearing the flag stops Update from calling this again on every later frame once _timer
        // has reached zero.
        _bNoticeTimeOut = false;

        _winBombIntegralNum = 0;
    }

    IEnumerator HideCoinEffect()
    {
        // Gives up if the coin-rain object was never found; otherwise hides it after 4 seconds.
        if (null == _jinbiyuObj)
        {
            yield break;
        }
        yield return new WaitForSeconds(4.0f);
        this._jinbiyuObj.SetActive(false);
    }

    /// <summary>
    /// 转轮
    /// </summary>
    IEnumerator TurnOuter()
    {
        PlayTimerTween();//定时器动画

        yield return new WaitForSeconds(1.0f); //延迟1S开始倒数和开始旋转

        // Makes Update run the 3-second countdown; the following 3-second wait lasts exactly as
        // long, so the spin starts when the countdown ends.
        _opened = true;

        yield return new WaitForSeconds(3f);

        // 14 full turns (5040 degrees) plus the negative target: -300 gives 4740, and rotating to
        // -4740 ends in the same orientation as 300 degrees, inside the chosen sector.
        float defaultDistance = 360 * 14 + _outerTargetAngle;

        // 播放声音
        AudioClip clip = Resources.Load<AudioClip>(Word.SCENECLIPS_BOSSCLIPS_TURNTABLE_ROT_SOUNDEFF);
        AudioSource.PlayClipAtPoint(clip, this._obj.transform.position, Config.audio_volume);

        switchRewardSource.Play();
        switchRewardSource.volume = Config.audio_volume;
        // Reset before setting from and to and playing so every spin starts at 0 rather than at
        // the previous end.
        outerRoulette.GetComponent<TweenRotation>().ResetToBeginning();
        outerRoulette.GetComponent<TweenRotation>().enabled = true;
        outerRoulette.GetComponent<TweenRotation>().from = new Vector3(0, 0, 0);
        outerRoulette.GetComponent<TweenRotation>().to = new Vector3(0, 0, -defaultDistance);
        outerRoulette.GetComponent<TweenRotation>().PlayForward();

        _awardInfo.pos = Vector3.zero;
        _awardInfo.stayTime = 1.4f;

        // Seven seconds are allowed for the spin before the outcome is shown.
        yield return new WaitForSeconds(7f);

        if (_bWined)                             // 中奖的话进行中奖展示
        {
            // Win highlight: background sprite animation, the ring and the sector effect chosen in
            // DelayShow.
            spriteAnima.enabled = true;
            _objYuanKuang.SetActive(true);
            effctObj.gameObject.SetActive(true);
            yield return new WaitForSeconds(1.6f); //等待金币转盘爆完金币过后再消失      
        }
        else                                     //不中奖的话直接显示不中奖
        {
            yield return new WaitForSeconds(0.1f); //延时返回                                         
        }

        // OK on the win panel closes through the same path as the timeout.
        EventDelegate.Add(_NoticeConfirmBtn.onClick, delegate
        {
            QuitTurnTabel();
        });

        EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        normalBg.spriteName = "bg_round_0"; // bg_round_0 bg_round_0_1
        spriteAnima.enabled = false;

        // 获奖处理 
        if (_bWined)
        {
            //播放中奖声音“获奖了”
            AudioClip awardClip = Resources.Load<AudioClip>(Word.SCENECLIPS_BOSSCLIPS_WINNING_APPLAUS);
            AudioSource.PlayClipAtPoint(awardClip, this._obj.transform.position, Config.audio_volume);

            _jinbiyuBoomObj.SetActive(false);
            _objYuanKuang.SetActive(false);
            _NoticeTurnTabel2.SetActive(true); // 翻牌界面
            _TurnTable2_BG.SetActive(true);
            // Arms the 6-second auto-close counted in Update.
            _bNoticeTimeOut = true;           //超时自动关闭Timer计时

            _jinbiyuObj.gameObject.SetActive(true);

            // 显示获奖框
            _AwardNoticeBgTweenScale.RemoveOnFinished(new EventDelegate(ShowAwardNoticeContent));
            // Removing before adding keeps exactly one ShowAwardNoticeContent callback when the
            // view runs again.
            _AwardNoticeBgTweenScale.AddOnFinished(new EventDelegate(ShowAwardNoticeContent));
            _AwardNoticeBgTweenScale.ResetToBeginning();
            _AwardNoticeBgTweenScale.enabled = true;
            _AwardNoticeBgTweenAlpha.ResetToBeginning();
            _AwardNoticeBgTweenAlpha.enabled = true;

            // 爆开大字动画
            _baokaiTweenScale.ResetToBeginning();
            _baokaiTweenScale.enabled = true;
            _baokaiTweenAlpha.ResetToBeginning();
            _baokaiTweenAlpha.enabled = true;

            _baokaiTweenScale.gameObject.SetActive(true);
            // 游戏结果文本
            _AwardNoticeBgTweenScale.gameObject.SetActive(true);

            numItemsParentTranTweenScale.transform.localScale = Vector3.one; // 恢复为Vector3.one
            startParticle.gameObject.SetActive(false); // 隐藏光束特效

            // Digits from a previous win are cleared before the content finishes scaling in and
            // ShowOverTurnNums creates new ones.
            DestroyItems(numItemsParentTran); // 开启之前 要销毁原来创建的字串
        }
        else
        {
            _jinbiyuObj.SetActive(false);
            _AwardTurnNotice.SetActive(true);
            _noAwardNoticeBgTweenScale.AddOnFinished(new EventDelegate(ShowNoAwardNoticeContent));
            _noAwardNoticeBgTweenScale.enabled = true;
            _noAwardNoticeBgTweenScale.gameObject.SetActive(true);

            this._bNoticeTimeOut = false;
            _TurnTable2_BG.SetActive(true);

            // 播放未中奖的声音
            AudioClip noReward = Resources.Load<AudioClip>(Word.SCENECLIPS_BOSSCLIPS_LOSE_SOUNDEFF);
            AudioSource.PlayClipAtPoint(noReward, this._obj.transform.position, Config.audio_volume);

            // The losing path closes by itself: onGameFinished(true) waits 2.5 s before reversing,
            // and the background is hidden after the same 2.5 s.
            onGameFinished(true);

            yield return new WaitForSeconds(2.5f);

            _TurnTable2_BG.SetActive(false);
        }
    }


    /// <summary>
    /// 显示未中奖对应的内容
    /// </summary>
    void ShowNoAwardNoticeContent()
    {
        // Runs when the no-prize background finishes scaling; both name labels are rewound, then
        // slide in from their sides while fading in.
        _noAwardNoticeContentObj.gameObject.SetActive(true);

        //未中奖金币效果
        _noAwardNoticeLeftNameTweenPos.gameObject.SetActive(true);
        _noAwardNoticeLeftNameTweenPos.ResetToBeginning();
        _noAwardNoticeLeftNameTweenPos.enabled = true;
        _noAwardNoticeLeftNameTweenAlpha.ResetToBeginning();
        _noAwardNoticeLeftNameTweenAlpha.enabled = true;

        _noAwardNoticeRightNameTweenPos.gameObject.SetActive(true);
        _noAwardNoticeRightNameTweenPos.ResetToBeginning();
        _noAwardNoticeRightNameTweenPos.enabled = true;
        _noAwardNoticeRightNameTweenAlpha.ResetToBeginning();
        _noAwardNoticeRightNameTweenAlpha.enabled = true;
    }

    /// <summary>
    /// 显示中奖对应的内容
    /// </summary>
    void ShowAwardNoticeContent()
    {
        // Runs after the win content has scaled in, passing the prize stored by ShowTurnTable.
        Utils.GetMain().StartCoroutine(ShowOverTurnNums(_preEarn));
    }

    /// <summary>
    /// 创建奖励翻牌数字组
    /// </summary>
    /// <param name="overNum">中奖金额数</param>
    /// <returns>The over turn nums.</returns>
    IEnumerator ShowOverTurnNums(int overNum)
    {
        // A zero or negative prize shows no digits and no beam.
        if (overNum <= 0)
        {
            yield break;
        }
        string numStr = overNum.ToString();

        // Centres a row of 54-unit slots: 12345 has 5 digits, start x = -4*54/2 = -108, so digits
        // sit at -108, -54, 0, 54, 108.
        Vector3 startPos = new Vector3(-(numStr.Length - 1) * 54 / 2, 0, 0);

        this.curtLength = numStr.Length;

        for (int i = 0; i < numStr.Length; i++)
        {
            GameObject tempOverTurnNumObject = GameObject.Instantiate<GameObject>(this.overTurnNumItem);
            tempOverTurnNumObject.transform.parent = this.numItemsParentTran;
            tempOverTurnNumObject.transform.localRotation = Quaternion.identity;
            tempOverTurnNumObject.transform.localScale = Vector3.one;
            tempOverTurnNumObject.transform.localPosition = new Vector3(startPos.x + 54 * i, 0, 0);
            OverTurnNum tempOverTurnNum = tempOverTurnNumObject.GetComponent<OverTurnNum>();
            tempOverTurnNum.gameObject.SetActive(true);
            // Delay 0.2*(length - i): for five digits 1.0 s for the leftmost down to 0.2 s for the
            // rightmost, so the row flips from right to left.
            tempOverTurnNum.StartTurnNum(numStr[i].ToString(), 0.2f * (curtLength - i));
        }

        // Waits for the longest delay (1 s for five digits), then pops the row; ShowStartParticle
        // fires when that pop ends.
        yield return new WaitForSeconds(curtLength * 0.2f);

        this.numItemsParentTranTweenScale.RemoveOnFinished(new EventDelegate(ShowStartParticle));
        this.numItemsParentTranTweenScale.AddOnFinished(new EventDelegate(ShowStartParticle));
        this.numItemsParentTranTweenScale.ResetToBeginning();
        this.numItemsParentTranTweenScale.enabled = true;

        yield break;
    }

    void ShowStartParticle()
    {
        // The beam grows with the digit count: with rate 7 and width 0.54, five digits give rate
        // 35 and width 2.7.
        startParticle.emissionRate = createRate * curtLength;
        var shape = startParticle.shape;
        shape.box = new Vector3(particleWidth * curtLength, 0.45f, 0);
        startParticle.Play();
        startParticle.gameObject.SetActive(true);
        // 显示光束特效

    }

    /// <summary>
    /// 销毁预制体下 的所有组件
    /// </summary>
    /// <param name="parent">Parent.</param>
    void DestroyItems(Transform parent)
    {
        if (parent == null)
        {
            return;
        }

        // Children are collected first and destroyed in a second pass; the NumTemple template sits
        // under Content, not this parent, so it is never removed here.
        List<GameObject> destroyedObj = new List<GameObject>();

        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i) != null)
            {
                destroyedObj.Add(parent.GetChild(i).gameObject);
            }
        }

        for (int i = 0; i < destroyedObj.Count; i++)
        {
            Destroy(destroyedObj[i]);
        }

        destroyedObj.Clear();
        destroyedObj = null;
    }

    //over game
    public void onGameFinished(bool isFail = false)
    {
        //播放动画然后消失
        if (_objScale != null)
        {
            // SetOnFinished replaces every callback on the scale tween with HideTurnTable, so the
            // reverse play ends by destroying the view.
            _objScale.SetOnFinished(new EventDelegate(HideTurnTable));
            // 2.5 s on the losing path, matching the wait in TurnOuter, 1 s otherwise; both tweens
            // share the delay so they reverse together.
            _objScale.delay = isFail ? 2.5f : 1.0f;
            _objScale.PlayReverse();
            _objScale.enabled = true;
        }
        if (_objAlpha != null)
        {
            _objAlpha.delay = isFail ? 2.5f : 1.0f;
            _objAlpha.PlayReverse();
            _objAlpha.enabled = true;
        }
    }

    /// <summary>
    /// 还原钱
    /// </summary>
    /// <param name="money">Money.</param>
    public void SetMoney(double money)
    {
        // Nothing changes unless this client counts as the winner.
        if (_bWined)
        {
            // Battery objects are numbered from 1, so seat 0 maps to Battery1; a missing battery
            // leaves the label unchanged.
            var go = GameObject.Find("UI Root/Panel-UI/Window-MultiHunting/Battery/Battery" + (_playerModel.SeatId + 1));
            if (null == go)
            {
                return;
            }

            Debug.Log("TurnTabe Earn Money:" + (money + _preEarn));
            UILabel m = go.transform.FindChild("Player/money").gameObject.GetComponent<UILabel>();
            // Shows money plus prize to 2 places inside an NGUI color tag, as [C0CC83]amount[-].
            m.text = string.Format("[{0}]{1}[-]", textColor, Utils.NoRoundEx(money + _preEarn, 2));
        }
    }
}
