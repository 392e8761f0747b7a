/*
 * Shows coin-reward effects when fish die or when jackpot or bomb awards are announced.
 * SafeProcessEvent receives the events registered in PostInit and routes each award by fish type:
 * ordinary fish get a burst of flying coins to the winner's seat, large fish get a pooled big-win
 * effect, and boss fish get a boss award panel plus a camera shake. Jackpot and bomb awards fly
 * one coin carrying the amount as digit sprites. LevelInit must run before any event, because it
 * loads the prefabs, sounds and scene objects these paths use. The per-seat money-display
 * transforms are looked up on first use and cached in _tranformMoneyBG.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
/// <summary>
/// 飞金币提示信息
/// </summary>
public class PopUpCoinInfo
{
    public Vector3 pos;
    public float stayTime;
    /// <summary>
    /// Ids of the users who won, in the order their coins are shown.
    /// </summary>
    public List<int> userIdList;
    /// <summary>
    /// Amount won per user id; a user missing from it is shown with 0.
    /// </summary>
    public Dictionary<int, float> userEarnList;
    public PopUpCoinInfo()
    {
        userIdList = new List<int>();
        userEarnList = new Dictionary<int, float>();
    }
}

/// <summary>
/// 飞金币特效
/// </summary>
public class PopUpCoinView : ViewBase
{
    private const float coinScale = 1f;//金币缩放
    private const int middleFishType = 5;//中型鱼
    private const int pellaRaType = 10;//大型鱼
    private const int bossFishType = 20;//boss鱼
    private const int shakFishType = 14;//屏幕震动
    private const float bigCoinAnimTime = 2.0f;//飞金币动画时间
    /// <summary>
    /// Set while PlayBigCoinEffect is running, so a second call waits until the first one's two
    /// seconds are over.
    /// </summary>
    private bool _bigCoinAnim = false;//飞金币动画播放过程中
    private GameObject _bigCoinObj = null;
    private GameObject _bigCoinTextObj = null;//大金币文字
    private GameObject _coinMoveObj = null;//金币飞行预设
    private GameObject _boomObj = null;//爆炸预设
    private AudioClip _soundBigCoin;
    private AudioClip _soundCoinRot;
    private Vector3 _initTextPos;
    private GameObject bossFishAwardTemple;
    private Transform bossFishAwardParent;

    /// <summary>
    /// Design screen height used to scale the big-coin text; LevelInit sets it to 750.
    /// </summary>
    private int _originalHeight = 0;
    private CannonCtrl _cannonCtrl;
    private PlayerModel _playerModel;
    private List<PopUpCoin> _listCoinObjPool;//金币池
    private const float mainCoinOffestTime = 0.6f;//主金币偏移时间
    private const float mainCoinOffestY = 2f;//主金币偏移y轴
    private const float moveTime = 0.5f;//运动时间
    private const float coinSpanTime = 0.02f;//每个金币间隔时间
    private const float createCoinSpanTime = 0.05f;//创建金币间隔时间
    private Sprite[] numericNumbers;
    private const int NUMOFCOINS = 7;
    private const int NUMOFBIGCOINS = 10;
    private const float COINFLYTIME = 0.9f;
    private const float COINEFFECTIONTIME = 1f;
    private const int COUNTOFCANONO = 4;
    private CameraShake _shakeCamera;
    /// <summary>
    /// One cached money-display transform per seat, indexed by seat number 0 to 3 and filled on
    /// first use.
    /// </summary>
    private Transform[] _tranformMoneyBG = new Transform[COUNTOFCANONO];
    /// <summary>
    /// 金币位置偏移  拉伸动画时用大鱼，低速飞行动画时用小鱼
    /// </summary>
    private Vector3[] pellaraCoinPostion = new Vector3[]
    {
        new Vector3(0f, 0f, 0f),
        new Vector3(-0.25f, 0.24f, -0f),
        new Vector3(0.28f, -0.27f, -0f),
        new Vector3(-0.32f, -0.06f, -0f),
        new Vector3(-0.09f, -0.33f, -0f),
        new Vector3(0.07f, 0.31f, -0f),
        new Vector3(0.32f, 0.06f, -0f),
        new Vector3(0.38f, 0.38f, -0f),
    };
    /// <summary>
    /// Start offsets for ordinary coin bursts, indexed by coin number; a 3-coin burst uses the
    /// first three entries.
    /// </summary>
    private Vector3[] normalCoinOffestPostion = new Vector3[]
    {
        new Vector3(0f, 0f, 0f),//最先到达
        new Vector3(0.3f, 0f, 0f),//1/7
        new Vector3(-0.08f, 0.3f, 0f),//2/7
        new Vector3(0f, -0.32f, -0f),//3/7
        new Vector3(0.32f, -0.32f, -0f),//4/7
        new Vector3(0.64f, -0.32f, -0f),//5/7
    };
    /// <summary>
    /// Fetches the cannon controller and player model that every handler reads, and registers for
    /// four events; BOMB_EXPLORE_RESULT is accepted but its handler does nothing.
    /// </summary>
    public override void PostInit()
    {
        _cannonCtrl = GetControl<CannonCtrl>();
        _playerModel = GetModel<PlayerModel>();
        //中型鱼
        List<int> fishTypes = new List<int>();
        fishTypes.Add(middleFishType);
        fishTypes.Add(2);
        SetSceneLevel(fishTypes);
        EventManager.RegisterEvent(Evt.FISH_DIE, this);
        EventManager.RegisterEvent(Evt.JP1_AWARD_COIN, this);
        EventManager.RegisterEvent(Evt.BOMB_SHOW_AWARD_COIN, this);
        EventManager.RegisterEvent(Evt.BOMB_EXPLORE_RESULT, this);
    }

    /// <summary>
    /// Loads the sounds and prefabs for this level and finds the scene objects the effects attach
    /// to; every later effect method depends on these fields being set here.
    /// </summary>
    protected override void LevelInit()
    {
        _bigCoinAnim = false;
        _soundBigCoin = Resources.Load<AudioClip>(Word.SCENECLIPS_GET_COIN);
        _soundCoinRot = Resources.Load<AudioClip>(Word.SCENECLIPS_HUNTPELLARA);
        _coinMoveObj = Resources.Load<GameObject>("Prefabs/FX/CoinMove");
        // This instance stays hidden and serves only as the template that PopUpExploreEffect
        // clones.
        _boomObj = Instantiate(Resources.Load("Prefabs/FX/FishHitBoom")) as GameObject;
        _boomObj.layer = LayerMask.NameToLayer("foreground");
        _boomObj.transform.localScale = Vector3.one;
        //获取相机身上的ShakeCamera脚本
        if (_shakeCamera == null)
        {
            _shakeCamera = Utils.GetCamera().GetComponent<CameraShake>();
        }
        _boomObj.SetActive(false);
        GameObject panelUI = GameObject.Find("UI Root/Panel-UI");
        _bigCoinObj = panelUI.transform.FindChild("Window-MultiHunting/PellaRaEffect").gameObject;
        _bigCoinObj.transform.position = new Vector3(0, 0, Config.bigWinParticleZ);
        _bigCoinTextObj = _bigCoinObj.transform.FindChild("Text").gameObject;
        // Kept so PlayBigCoinEffect can rescale the text from its unscaled position each time
        // instead of compounding earlier scaling.
        _initTextPos = _bigCoinTextObj.transform.localPosition;
        _originalHeight = 750;
        _listCoinObjPool = new List<PopUpCoin>();
        // Cleared so the digit sprites are loaded again, lazily, by the first PopNormalCoinPoints
        // call of the level.
        numericNumbers = null;
        bossFishAwardTemple = Resources.Load<GameObject>("Prefabs/UI/Room/BossFishAward");
        bossFishAwardParent = GameObject.Find("UI Root/BossFishAwardPool").transform;
    }
    protected override void LevelQuit()
    {
        if (_listCoinObjPool != null)
        {
            _listCoinObjPool.Clear();
        }
    }
    /// <summary>
    /// Ignores any event whose parameter is not of the expected type and logs an error for it.
    /// </summary>
    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.FISH_DIE:
                {
                    /*播放动画*/
                    FishDieInfo fishDeadInfo = param as FishDieInfo;
                    if (fishDeadInfo == null)
                    {
                        Debug.LogError("param error for evt:FISH_DIE");
                        return;
                    }
                    // No coins are shown when nothing was won or while the local player is only
                    // watching.
                    if (fishDeadInfo.winMoney > 0 && _playerModel.bOnLookingModel == false)
                    {
                        PopUpCoin(fishDeadInfo.typeId, fishDeadInfo.pos, fishDeadInfo.userId, fishDeadInfo.winMoney);//小鱼特效
                    }
                    break;
                }
            case Evt.JP1_AWARD_COIN:
                {
                    PopUpCoinInfo popUpCoinInfo = param as PopUpCoinInfo;
                    if (popUpCoinInfo == null)
                    {
                        Debug.LogError("param error for evt:JP1_AWARD_COIN");
                        return;
                    }
                    float money = 0;
                    for (int i = 0; i < popUpCoinInfo.userIdList.Count; i++)
                    {
                        // With an empty earnings map no user has an amount, so every user is
                        // skipped.
                        if (popUpCoinInfo.userEarnList.Count == 0)
                        {
                            continue;
                        }

                        // TryGetValue writes 0 into money when the id is absent, so a previous
                        // user's amount never carries over.
                        popUpCoinInfo.userEarnList.TryGetValue(popUpCoinInfo.userIdList[i], out money);
                        // Jackpot coins are shown only for the local user, not for other players
                        // at the table.
                        if (_playerModel.bOnLookingModel == false &&
                            _playerModel.UserId == popUpCoinInfo.userIdList[i])
                        {
                            PopNormalCoinPoints(popUpCoinInfo.pos,
                            popUpCoinInfo.stayTime,
                            popUpCoinInfo.userIdList[i],
                            money);
                        }
                    }
                    break;
                }
            case Evt.BOMB_SHOW_AWARD_COIN:
                {
                    PopUpCoinInfo popUpCoinInfo = param as PopUpCoinInfo;
                    if (popUpCoinInfo == null)
                    {
                        Debug.LogError("param error for evt:BOMB_SHOW_AWARD_COIN");
                        return;
                    }
                    float money = 0;
                    for (int i = 0; i < popUpCoinInfo.userIdList.Count; i++)
                    {
                        if (popUpCoinInfo.userEarnList.Count == 0)
                        {
                            continue;
                        }
                        popUpCoinInfo.userEarnList.TryGetValue(popUpCoinInfo.userIdList[i], out money);
                        // Unlike the jackpot case, bomb coins are shown for every listed user
                        // whenever the local player is not watching.
                        if (_playerModel.bOnLookingModel == false)
                        {
                            PopNormalCoinPoints(popUpCoinInfo.pos,
                            popUpCoinInfo.stayTime,
                            popUpCoinInfo.userIdList[i],
                            money);
                        }
                    }
                    // Emptying the map means a repeat of the same info object shows nothing,
                    // because of the empty-map check above.
                    popUpCoinInfo.userEarnList.Clear();
                    break;
                }
            case Evt.BOMB_EXPLORE_RESULT:
                {
                    break;
                }
        }
    }
    /// <summary>
    /// Fish types below 5 yield one coin and all others yield three.
    /// </summary>
    private int GetFishCoinNum(int fishType)
    {
        int coinNum = 1;
        if (fishType < middleFishType)
        {
            coinNum = 1;
        }
        else
        {
            coinNum = 3;
        }
        return coinNum;
    }
    /// <summary>
    /// Picks the coin sound by type band: below 5, 5 to 9, 10 to 19, and 20 to 24; types 25 and up
    /// keep the empty name.
    /// </summary>
    private AudioClip GetFishCoinClip(int fishType)
    {
        string soundCoin = string.Empty;
        if (fishType < middleFishType)
        {
            soundCoin = Word.SCENECLIPS_SMALLFISH_COIN_FALL;
        }
        else if (fishType < pellaRaType)//中型
        {
            soundCoin = Word.SCENECLIPS_MIDFISH_COIN_FALL;
        }
        else if (fishType < bossFishType)//大型
        {
            soundCoin = Word.SCENECLIPS_PELLARA_COIN_FALL;
        }
        else if (fishType < 25)//strong
        {
            soundCoin = Word.SCENECLIPS_BOSS_COIN_FALL;
        }
        return Resources.Load<AudioClip>(soundCoin);
    }
    /// <summary>
    /// Routes one fish's award by type: below 10 goes to the ordinary coin burst, 10 to 13 and 14
    /// to 19 go to the pooled big effect with its last flag false or true, and 20 and up, except
    /// 50, go to the boss award.
    /// </summary>
    private void PopUpCoin(int fishType, Vector3 startPos, int userId, float winMoney)
    {
        int fishCoinNum = 0;
        fishCoinNum = GetFishCoinNum(fishType);
        AudioClip fishAudioClip = GetFishCoinClip(fishType);
        int otherSeatNo = -1;
        otherSeatNo = _cannonCtrl.GetOtherSeatNo(userId);
        // Type 50 is excluded from the pellara path and takes the empty bomb branch, so it shows
        // no effect here.
        if (fishType >= pellaRaType && fishType != 50)
        {
            // Pellara and boss fish without a seat number are skipped.
            if (otherSeatNo == -1)
            {
                return;
            }
            if (fishType < bossFishType)
            {
                if (fishType >= shakFishType)
                {
                    // For example, type 15 reaches this call with the flag set to true, while type
                    // 12 takes the call below with false.
                    PellaRaAwardEffectPool.GetInstance().ShowBigEffect((int)winMoney, startPos, fishAudioClip, otherSeatNo, userId, true);
                }
                else
                {
                    PellaRaAwardEffectPool.GetInstance().ShowBigEffect((int)winMoney, startPos, fishAudioClip, otherSeatNo, userId, false);
                }
            }
            else
            {
                // 播放BOSS鱼奖励特效 
                PopUpBossFishCoin(fishType, (int)winMoney, otherSeatNo, fishAudioClip);
            }
        }
        else if (fishType == 50)
        {
            //炸弹
        }
        else
        {
            // 播放普通鱼金币特效
            PopUpNormalCoin(startPos, 0, userId, fishAudioClip, fishCoinNum);
        }

    }

    /// <summary>
    /// Instantiates a fresh boss award panel under the pool parent with zeroed local transform,
    /// passes it the fish id, amount and seat, then shakes the camera.
    /// </summary>
    private void PopUpBossFishCoin(int _fishId, int _winMoney, int _seatNo,AudioClip fishAudioClip)
    {
        GameObject _bfaInstance = GameObject.Instantiate(bossFishAwardTemple) as GameObject;
        _bfaInstance.transform.parent = bossFishAwardParent;
        _bfaInstance.transform.localRotation = Quaternion.identity;
        _bfaInstance.transform.localScale = Vector3.one;
        _bfaInstance.transform.localPosition = Vector3.zero;

        if (_bfaInstance != null)
        {
            BossFishAward_U3D awardUI = _bfaInstance.GetComponent<BossFishAward_U3D>();
            if (awardUI != null)
            {
                awardUI.ShowBossFishAward(_fishId, _winMoney, _seatNo);
                // 震动
                CameraShake.GetInstance().StartShock();
            }
        }

    }
    /// <summary>
    /// Clones the hidden explosion template at the given position and destroys the clone after 1.8
    /// seconds.
    /// </summary>
    private void PopUpExploreEffect(Vector3 startPos)
    {
        GameObject boomObj = Instantiate(_boomObj) as GameObject;
        boomObj.SetActive(true);
        boomObj.transform.localScale = Vector3.one;
        boomObj.transform.position = startPos;
        Destroy(boomObj, 1.8f);
    }
    /// <summary>
    /// Starts the seat's win-table animation on the main object's coroutine runner, then plays an
    /// explosion and the big-coin sound.
    /// </summary>
    public void PopUpBigCoin(Vector3 startPos, int userId, float winMoney)
    {
        Utils.GetMain().StartCoroutine(PlayBigCoinEffect2(userId, winMoney));
        PopUpExploreEffect(startPos);
        AudioSource.PlayClipAtPoint(_soundBigCoin, _bigCoinObj.transform.position, Config.audio_volume);
    }
    /// <summary>
    /// Shows the big-coin effect for two seconds, waiting first if another run is in progress.
    /// </summary>
    private IEnumerator PlayBigCoinEffect(Vector3 startPos)
    {
        while (_bigCoinAnim == true)
        {
            yield return null;
        }
        _bigCoinAnim = true;
        int nScreenHeight = Screen.height;
        // For example, with a 1500-pixel screen the factor is 2, so a text y of 100 becomes 200.
        float fHeightZoomScale =(float) nScreenHeight / _originalHeight;
        Vector3 newPos = _initTextPos;
        newPos.y = newPos.y * fHeightZoomScale;
        _bigCoinTextObj.transform.localPosition = newPos;
        _bigCoinObj.SetActive(true);

        //动画播放两秒
        yield return new WaitForSeconds(bigCoinAnimTime);

        _bigCoinAnim = false;
        // Unity's null check is also true for a destroyed object, so this skips hiding it if the
        // effect was destroyed during the wait.
        if (null == _bigCoinObj)
        {
            yield break;
        }
        _bigCoinObj.SetActive(false);
    }
    /// <summary>
    /// Shows the winner's seat table, spins it, scales in the amount, and hides it after two
    /// seconds.
    /// </summary>
    IEnumerator PlayBigCoinEffect2(int userId, float winMoney)
    {
        int seatNo = -1;
        seatNo = _cannonCtrl.GetOtherSeatNo(userId);
        GameObject goWinTable = null;
        goWinTable = GameObject.Find("UI Root/Panel-UI/Window-MultiHunting/WinTables").transform.
                FindChild("WinTable" + seatNo).gameObject;
        goWinTable.SetActive(true);
        AudioSource.PlayClipAtPoint(_soundCoinRot, goWinTable.transform.position, Config.audio_volume);
        TweenRotation trTable = goWinTable.transform.FindChild("Table").GetComponent<TweenRotation>();
        trTable.ResetToBeginning();
        trTable.PlayForward();

        // A fractional part above 1e-7 is formatted with NoRoundEx to two places; whole amounts
        // such as 300 use plain ToString and show "300".
        if (Math.Abs(winMoney - (int)winMoney) > 0.0000001f)
            goWinTable.transform.FindChild("Num").GetComponent<UILabel>().text = Utils.NoRoundEx(winMoney,2);
        else
            goWinTable.transform.FindChild("Num").GetComponent<UILabel>().text = winMoney.ToString();
        TweenScale tsNum = goWinTable.transform.FindChild("Num").GetComponent<TweenScale>();
        tsNum.ResetToBeginning();
        tsNum.PlayForward();
        yield return new WaitForSeconds(bigCoinAnimTime);

        if (null == goWinTable)
        {
            yield break;
        }
        goWinTable.SetActive(false);
    }
    //图片数字
    private void PopNormalCoinPoints(Vector3 startPos, float stayTime, int userId, float money)
    {
        int seatIndex = -1;
        seatIndex = _cannonCtrl.GetOtherSeatNo(userId);
        // GetOtherSeatNo can return -1 (PopUpNormalCoin checks for it too); a user without a
        // seat is skipped.
        if (seatIndex == -1)
        {
            return;
        }
        if (_tranformMoneyBG[seatIndex] == null)
        {
            _tranformMoneyBG[seatIndex] = GameObject.Find("UI Root/Panel-UI/Window-MultiHunting/Battery/Battery" 
                                                          + (seatIndex + 1) + "/BatteryPanel/moneyBg").transform;
        }
        Transform toTransform = _tranformMoneyBG[seatIndex];
        if (toTransform != null)
        {
            GameObject coinObj = Instantiate(_coinMoveObj) as GameObject;
            coinObj.SetActive(true);
            coinObj.name = "coinObj";
            coinObj.layer = LayerMask.NameToLayer("Default");
            coinObj.transform.localScale = Vector3.one;
            coinObj.transform.position = startPos;
            coinObj.transform.localScale = new Vector3(1, 1, 1);
            PopUpCoinPoints popUpCoin =coinObj.AddComponent<PopUpCoinPoints>();
            if (popUpCoin != null)
            {
                // The coin's speed is set before Init so that Init starts with it.
                popUpCoin.SetCoinSpeed(4);
                popUpCoin.Init(stayTime, toTransform.position);
            }

            GameObject jinbi_effect = coinObj.transform.FindChild("jinbi_effect").gameObject;
            jinbi_effect.SetActive(true);
            GameObject movePoints = coinObj.transform.FindChild("movePoints").gameObject;
            movePoints.SetActive(true);
            movePoints.layer = LayerMask.NameToLayer("Default");
            int length = 0;
            string strMoney = "";
            if (Math.Abs(money - (int)money) > 0.0000001f)
                strMoney = Utils.NoRoundEx(money,2);
            else
                strMoney = Utils.NoRoundEx(money, 2);
            length = strMoney.Length;
            GameObject numObject = null;
            GameObject Node = new GameObject();
            Node.name = "popUpPoints";
            Node.layer = LayerMask.NameToLayer("Default");
            // Parenting under movePoints makes the digits follow the flying coin.
            Node.transform.parent = movePoints.transform;
            
            
            if (numericNumbers == null)
            {
                numericNumbers = Resources.LoadAll<Sprite>("Sprites/_UI/numeric");
            }

            numObject = NGUITools.AddChild(Node);
            numObject.name = "numeric_" + 0;
            SpriteRenderer sprite = numObject.AddComponent<SpriteRenderer>();
            // A leading glyph from sprite index 10 of the loaded set is placed at x 0, ahead of
            // the amount's characters.
            sprite.sprite = numericNumbers[10];
            sprite.sortingLayerName = "Default";

            bool dot = false;
            float posX = 0f;
            for (int i = 0; i < length; i++)
            {
                int index = 0;

                // A '.' maps to sprite 11 and each digit to the sprite at its own value, so the
                // sprite set is indexed by digit value.
                if(strMoney[i]=='.')
                {
                    index = 11;
                    dot = true;
                }
                 
                else
                    index = strMoney[i] - '0';

                numObject = NGUITools.AddChild(Node);
                numObject.name = "numeric_" + (i+1);
                // Each glyph sits one step right of the previous one; once a '.' has been seen,
                // that glyph and every later one use the tighter 0.31 step instead of 0.35.
                posX += dot ? 0.31f : 0.35f;
                numObject.transform.localPosition = new Vector3(posX, 0, 0.1f);

                sprite = numObject.AddComponent<SpriteRenderer>();
                sprite.sprite = numericNumbers[index];
                sprite.sortingLayerName = "Default";
                sprite.sortingOrder = 0;
                
                
            }
            // Integer division halves the length before scaling, so 4 and 5 characters both give
            // -0.2 and 6 gives -0.3.
            float offsetX = length / 2 * (-0.1f);
            // Strings of five or more characters take a larger reduction from the node's scale
            // (0.63 rather than 0.4), which keeps long amounts from spreading too wide.
            if(length>=5)
            {
                Node.transform.localScale -= new Vector3(0.63f,0.63f, 0);
            }
                else
                Node.transform.localScale -= new Vector3(0.4f, 0.4f, 0);
                   

            // The row is placed in world space relative to the coin's sparkle effect, so it is
            // positioned after the scale change.
            Node.transform.position = jinbi_effect.transform.position + new Vector3(offsetX, 0.24f, -0.15f);

        }
    }

    /// <summary>
    /// Offsets are picked by count: more than 7 coins uses pellaraCoinPostion (8 entries),
    /// otherwise normalCoinOffestPostion (6 entries). GetFishCoinNum only yields 1 or 3, so the
    /// normal table is the one used here; a count of 7 would index past the 6-entry table.
    /// </summary>
    IEnumerator ResetCoinPostion(Vector3 startPos, Vector3 endPos, int iCoinCount)
    {
        // The larger table applies only to counts above 7.
        bool bIsPellaRa = iCoinCount > 7 ? true : false;
        for(int iIndex=0;iIndex<iCoinCount;++iIndex)
        {
            // A coin the pool cannot supply is skipped without the 0.05-second wait, so later
            // coins start sooner.
            PopUpCoin temPopUpCoin = FlyConinPool.GetFlyCoinPool().GetPopCoin();
            if (temPopUpCoin != null)
            {
                Vector3 newStartPos = startPos;
                if (bIsPellaRa)
                {
                    newStartPos = startPos + pellaraCoinPostion[iIndex];
                }
                else
                {
                    newStartPos = startPos + normalCoinOffestPostion[iIndex];
                }
                // The last argument counts down, so with 3 coins the coins get 3, 2 and 1.
                temPopUpCoin.SetSpeed(mainCoinOffestTime, mainCoinOffestY, moveTime, coinSpanTime, iCoinCount - iIndex);
                temPopUpCoin.Play(newStartPos, endPos);
                // Launches are spaced 0.05 seconds apart, so a 3-coin burst takes 0.15 seconds to
                // launch in full.
                yield return new WaitForSeconds(createCoinSpanTime);
            }
        }
        yield return null;
    }
    /// <summary>
    /// Sends a coin burst toward the user's seat money display and plays the coin sound at the fish
    /// position; users without a seat get nothing.
    /// </summary>
    private void PopUpNormalCoin(Vector3 startPos, float stayTime, int userId, AudioClip coinClip, int fishCoinNum = 3)
    {
        int otherSeatNo = -1;
        otherSeatNo = _cannonCtrl.GetOtherSeatNo(userId);
        if (otherSeatNo == -1)
        {
            return;
        }
        if (_tranformMoneyBG[otherSeatNo] == null)
        {
            _tranformMoneyBG[otherSeatNo] = GameObject.Find("UI Root/Panel-UI/Window-MultiHunting/Battery/Battery" 
                                                          + (otherSeatNo + 1) + "/BatteryPanel/moneyBg").transform;
        }
        Transform toTransform = _tranformMoneyBG[otherSeatNo];
        if (toTransform != null)
        {
            //设置固定的z轴
            Utils.GetMain().StartCoroutine(ResetCoinPostion(new Vector3(startPos.x, startPos.y, -0.8f), toTransform.position, fishCoinNum));
            if (coinClip != null)
            {
                // No sound plays when the clip failed to load, but the coins still fly.
                AudioSource.PlayClipAtPoint(coinClip, startPos,Config.audio_volume);
            }
        }
    }
}
