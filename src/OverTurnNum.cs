/*
 * Shows a number with a card-flip effect. StartTurnNum hides the label, shows the flip sprite with
 * a random frame and a frame rate near the base rate, and starts a countdown. Update counts down
 * and calls StopTurnNum, which hides the sprite and reveals the label.
 */
using UnityEngine;

public class OverTurnNum : MonoBehaviour {

	public UILabel numLable;
	public UISprite turnSprite;
	public UISpriteAnimation turnSpriteAnim;
	public int num;
	public int maxCount = 5;
	private float turnTime;
	public float defalutTime = 1f;
	private int rate = 30;
	private bool isStartTurn;
	// Use this for initialization
	void Awake () 
	{
		turnTime = 0f;
		isStartTurn = false;
		// The base rate is captured once, so the random rate stays near the original instead of
		// drifting after each flip.
		rate = turnSpriteAnim.framesPerSecond;
		numLable.gameObject.SetActive(false);
	}

    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () {
		if(isStartTurn)
		{
			turnTime -= Time.deltaTime;
			if(turnTime <= 0)
			{
				isStartTurn = false;
				StopTurnNum();
			}
		}
	}

    /// <summary>
    /// 开始翻牌
    /// </summary>
    /// <param name="_num">翻牌的数字</param>
    /// <param name="_turnTime">翻牌的时间</param>
    public void StartTurnNum(string _num , float _turnTime)
    {
        // The text is set now but stays hidden until the flip ends.
        numLable.text = _num;
        //增加了每次翻牌动画随机
        turnSprite.spriteName = turnSpriteAnim.namePrefix + Random.Range(0, maxCount);

        //增加了每次翻牌动画随机的帧速率
        turnSpriteAnim.framesPerSecond = Random.Range(rate - 2, rate + 2);

        // Hidden again so a flip started while the number is shown restarts cleanly.
        numLable.gameObject.SetActive(false);
        turnSprite.gameObject.SetActive(true);

        // Countdown in seconds; a value of 0 or less ends the flip on the next Update.
        turnTime = _turnTime;
        isStartTurn = true;
    }

    /// <summary>
    /// 停止翻牌
    /// </summary>
    private void StopTurnNum()
    {
        isStartTurn = false;
        turnSprite.gameObject.SetActive(false);
        numLable.gameObject.SetActive(true);
    }
}
