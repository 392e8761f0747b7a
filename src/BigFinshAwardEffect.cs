/*
 * Plays a big-prize award effect. Play puts a sprite animation at the start point, places a
 * turntable at the seat's middle point and starts FlyGoldCoins on the main object's coroutine
 * runner. FlyGoldCoins shows the turntable, calls ShowMoney to run the frame tweens, and sends
 * eight pooled coins from the start point toward the middle point. ShowMoney starts FlipClock,
 * which writes the amount into the label and calls HideTable two seconds later. When the position
 * tween finishes, its callback HidePellaRaAwardEffect deactivates this object, restores the
 * turntable's alpha and scale, and clears isPlaying. seatId indexes the four-entry position
 * tables, so it must be 0 to 3.
 */
using UnityEngine;
using System.Collections;

public class BigFinshAwardEffect : MonoBehaviour
{
    public UISpriteAnimation spriteAnimation;
    public TweenRotation tweenRation;

    public GameObject TurntableObj;
    public GameObject FlipClockItem;

    public TweenScale kuang1Scale;
    public TweenAlpha kuang1Alpha;

    public TweenScale kuang2Scale;
    public TweenAlpha kuang2Alpha;

    public TweenPosition turnTablePos;
    public TweenAlpha turnTableAlpha;
    public TweenScale turnTableScale;

    private Vector3 startPos;
    private Vector3 middlePos;
    private Vector3 endPos;

    public UILabel moneyLable;
    private int currentMoney;
    /// <summary>
    /// Set by Play and cleared only in HidePellaRaAwardEffect, so it stays true through the
    /// two-second label hold and the hide tween.
    /// </summary>
    private bool isPlaying = false;

    //所有偏移量
    private int[] tempOffesx = { 0, 13, 26, 39, 52, 65, 78, 91 };
    /// <summary>
    /// Offsets added to the start position in FlyGoldCoins, indexed by the loop counter 0 to 7, so
    /// this array needs at least eight entries.
    /// </summary>
    public Vector3[] coinOffests = { new Vector3(0, 0, 0), new Vector3(-0.2f, 0.35f, 0), new Vector3(0.3f, 0.28f, -0), new Vector3(0.8f, 0.35f, 0), new Vector3(0.2f, 0.8f, -0), 
		new Vector3(-0.42f, -0.15f, -0), new Vector3(0.3f, -0.46f, -0), new Vector3(0.7f, -0.15f, -0) };
    /// <summary>
    /// Indexed by seatId in Play; entry n is where seat n's turntable appears and where its coins
    /// fly to, e.g. seat 2 uses (2, 1.1, 0).
    /// </summary>
    public Vector3[] allMiddlePos = { new Vector3(-2, -1.1f, 0), new Vector3(2f, -1.1f, 0), new Vector3(2, 1.1f, 0), new Vector3(-2f, 1.1f, 0) };
    /// <summary>
    /// Indexed by seatId; in HideTable the turntable moves from the middle point to this point
    /// while it fades, e.g. seat 0 goes from (-2, -1.1) to (-3.1, -2.0).
    /// </summary>
    public Vector3[] allEndPos = { new Vector3(-3.1f, -2.0f, 0), new Vector3(3.1f, -2.0f, 0), new Vector3(3.1f, 2.0f, 0), new Vector3(-3.1f, 2.0f, 0) };

    //主金币第一铁蛋位移系数
    private const float mainCoinOffestTime = 0.6f;
    private const float mainCoinOffestY = 2f;
    //移动时间
    private const float moveTime = 0.5f;
    //间隔时间
    private const float coinSpanTime = 0.02f;
    //行进间隔时间
    private const float createCoinSpanTime = 0.05f;

    //转盘消失时间
    private const float hideTurnTableTime = 0.5f;
    //转盘置为正常值的时间
    private const float resetTurnTableTime = 0.01f;

    private FlipClock tempFlipClock = null;

    public bool IsPlaying
    {
        get { return isPlaying; }
    }

    //谁发的大奖鱼
    public int owerUserId;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The caller must start this coroutine. It ends after 0.45 s by hiding the sprite animation,
    /// while FlyGoldCoins keeps running on the main object's runner, so the coin and money sequence
    /// outlasts it.
    /// </summary>
    public IEnumerator Play(int money, Vector3 _startPos, AudioClip coinClip, int seatId, int userId, bool isShake)
    {
        owerUserId = userId;
        isPlaying = true;
        startPos = _startPos;
        // Zeroing z keeps the sprite, the coin start points and the sound in the z=0 plane
        // whatever depth the caller passes.
        startPos.z = 0;
        middlePos = allMiddlePos[seatId];
        endPos = allEndPos[seatId];
              
        currentMoney = money;
        spriteAnimation.transform.position = startPos;
        // The turntable is moved before FlyGoldCoins activates it, so it first appears already at
        // the seat's middle point.
        TurntableObj.transform.position = middlePos;
        spriteAnimation.gameObject.SetActive(true);
        spriteAnimation.Reset();
        TurntableObj.gameObject.SetActive(false);
		if (isShake) {
			CameraShake.GetInstance().BeginShake(0.5f, false);
		}

		if (coinClip != null) {
			AudioSource.PlayClipAtPoint(coinClip,startPos,Config.audio_volume);
		}
        // Started on Utils.GetMain() rather than on this component, so the coin spawning runs on
        // the main object's runner.
        Utils.GetMain().StartCoroutine(FlyGoldCoins());

        yield return new WaitForSeconds(0.45f);
        if (TurntableObj != null) {
            // Forces full scale after the 0.45 s wait, undoing any shrink left by an earlier
            // HideTable scale tween.
            TurntableObj.transform.localScale = Vector3.one;
        }
        if (spriteAnimation != null) {
            spriteAnimation.gameObject.SetActive(false);
        }
    }

    private IEnumerator FlyGoldCoins()
    {
     
        if (TurntableObj != null)
        {
            TurntableObj.gameObject.SetActive(true);
        }
    

        ShowMoney();
        // Spawns eight coins 0.05 s apart. When the pool returns null there is no wait, so the
        // coins after it come sooner.
        for (int i = 0; i < 8; i++)
        {
            PopUpCoin temPopUpCoin = FlyConinPool.GetFlyCoinPool().GetPopCoin();

            if (temPopUpCoin != null)
            {
                Vector3 newStartPos = startPos + coinOffests[i];
                // The last argument counts down across the coins: 6 for the first coin and -1 for
                // the eighth.
                temPopUpCoin.SetSpeed(mainCoinOffestTime, mainCoinOffestY, moveTime, coinSpanTime, 6 - i);
                temPopUpCoin.gameObject.SetActive(true);
                temPopUpCoin.Play(newStartPos, middlePos);
                yield return new WaitForSeconds(createCoinSpanTime);
            }
        }
    }

    private IEnumerator FlipClock()
    {
        // The label shows currentMoney for two seconds, and then the hide sequence starts.
        moneyLable.text = currentMoney.ToString(); ;

        yield return new WaitForSeconds(2f);

        HideTable();
    }

    private void HideTable()
    {
        turnTablePos.enabled = true;
        turnTablePos.ResetToBeginning();
        turnTablePos.worldSpace = true;
        // Old finish handlers are cleared before HidePellaRaAwardEffect is added, so each call
        // leaves exactly one handler even if HideTable runs more than once.
        turnTablePos.onFinished.Clear();
        turnTablePos.SetOnFinished(HidePellaRaAwardEffect);
        // The position tween's duration isn't set here, so it keeps the value configured on the
        // component, while alpha and scale use hideTurnTableTime (0.5 s).
        turnTablePos.from = middlePos;
        turnTablePos.to = endPos;
        turnTablePos.PlayForward();


        turnTableAlpha.enabled = true;
        turnTableAlpha.duration = hideTurnTableTime;
        turnTableAlpha.ResetToBeginning();
        turnTableAlpha.from = 1;
        turnTableAlpha.to = 0;
        turnTableAlpha.PlayForward();


        turnTableScale.enabled = true;
        turnTableScale.duration = hideTurnTableTime;
        turnTableScale.ResetToBeginning();
        turnTableScale.from = Vector3.one;
        turnTableScale.to = Vector3.zero;
        turnTableScale.PlayForward();
    }
    //显示钱
    private void ShowMoney()
    {
        // Each frame tween is null-checked, so any of the four can be left unassigned.
        if (kuang1Scale != null)
        {
            kuang1Scale.enabled = true;
            kuang1Scale.ResetToBeginning();
            kuang1Scale.PlayForward();
        }
        if (kuang1Alpha != null)
        {
            kuang1Alpha.enabled = true;
            kuang1Alpha.ResetToBeginning();
            kuang1Alpha.PlayForward();
        }

        if (kuang2Scale != null)
        {
            kuang2Scale.enabled = true;
            kuang2Scale.ResetToBeginning();
            kuang2Scale.PlayForward();
        }
        if (kuang2Alpha != null)
        {
            kuang2Alpha.enabled = true;
            kuang2Alpha.ResetToBeginning();
            kuang2Alpha.PlayForward();
        }
  
        // FlipClock runs on this component's own coroutine runner, unlike FlyGoldCoins.
        StartCoroutine(FlipClock());
    }

    /// <summary>
    /// Finish handler of turnTablePos, registered in HideTable. It deactivates the object, then
    /// tweens alpha back to 1 and scale back to one over resetTurnTableTime (0.01 s), so the
    /// turntable is ready for the next Play.
    /// </summary>
    private void HidePellaRaAwardEffect()
    {
        Destroy(tempFlipClock);
        tempFlipClock = null;
        gameObject.SetActive(false);

        // Resets the UISprite's sprite name before the object is reused.
        spriteAnimation.GetComponent<UISprite>().spriteName = "db0001";

        turnTableAlpha.enabled = true;
        turnTableAlpha.duration = resetTurnTableTime;
        turnTableAlpha.ResetToBeginning();
        turnTableAlpha.from = 0;
        turnTableAlpha.to = 1;
        turnTableAlpha.PlayForward();


        turnTableScale.enabled = true;
        turnTableScale.duration = resetTurnTableTime;
        turnTableScale.ResetToBeginning();
        turnTableScale.from = Vector3.zero;
        turnTableScale.to = Vector3.one;
        turnTableScale.PlayForward();
        // Cleared last, so IsPlaying reports true until this handler has run.
        isPlaying = false;
    }

    /// <summary>
    /// Starts HideTable at once, without waiting for the label hold in FlipClock.
    /// </summary>
    public void Stop()
    {
        HideTable();
    }
}
