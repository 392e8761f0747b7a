/*
 * Animates an integer display digit by digit, like a mechanical flip counter built from NGUI
 * labels. Each digit position owns two stacked labels and two position tweens. A step tweens both
 * labels one cell. When both tweens report finished, OnFinished advances the digit and chains
 * Switch, Flip and NextRound until the shown value reaches the target, carrying or borrowing into
 * the next digit on wrap. Targets go through FlipStart, which waits for Start, builds the labels
 * once and buffers later targets in bufAimNum; KickStart adopts a buffered target only between
 * runs, and large gaps step a higher digit instead of the units.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FlipClock : MonoBehaviour
{
    private enum NumType
    {
        NUM_REWARD = 0,
        NUM_JACKPOT = 1,
        NUM_PELLARA_AWARD = 2,
    }

    private NumType _numType;
    public int _numTypeIndex;
    private UILabel dollerLabel;//金额符号
    private GameObject flipClock;    
    /// <summary>
    /// Divided by the remaining gap plus one in Flip, so each step gets shorter the farther the
    /// value is from its target.
    /// </summary>
    public float totalDelay = 0.3f;//每帧时间
    public float x = 25;
    /// <summary>
    /// Vertical offset of the container and, minus 7, of the dollar label in Center.
    /// </summary>
    public float y = 1;
    /// <summary>
    /// Cell size of one digit: width spaces the columns leftward from x 0, and height is both the
    /// label height and the distance one flip travels.
    /// </summary>
    public int width = 15;
    public int height = 18;

    /// <summary>
    /// Labels per digit, keyed bit*10 for the upper cell and bit*10+1 for the visible cell; Switch
    /// swaps the two entries so a key always names a position, not a fixed object.
    /// </summary>
    private Dictionary<int, UILabel> _uils;
    /// <summary>
    /// Tweens under the same keys; each tween's GameObject name is its key as text, which
    /// OnFinished parses back.
    /// </summary>
    private Dictionary<int, TweenPosition> _tps;
    /// <summary>
    /// Per-digit completion mask: 0x01 once the upper tween has finished, 0x02 once the visible one
    /// has; 0x03 means the step is complete.
    /// </summary>
    private Dictionary<int, byte> _flags;
    /// <summary>
    /// Per-digit step direction, +1 up, -1 down, 0 right after a column is created.
    /// </summary>
    private Dictionary<int, int> _directions;
    /// <summary>
    /// curNum is the shown value and aimNum the target; both are read through integer, digits
    /// (keyed by position) and bits.
    /// </summary>
    private Number curNum;
    private Number aimNum;
    private float moveDistance;
    /// <summary>
    /// True when no step is running; KickStart only replaces aimNum while it is true.
    /// </summary>
    private bool flipDone = true;
    public bool bwiningType = false;        //win type
    public float offestX = 0;               //win type
    private GameObject labelPrefab;
    /// <summary>
    /// Set when KickStart steps a digit above the units, which lets that digit add its own weight
    /// to curNum.integer when its step ends.
    /// </summary>
    private bool inFastMode = false;
    /// <summary>
    /// True while a carry or borrow runs on a higher digit, so that digit's step does not add to
    /// curNum.integer again after the lower digit already counted it.
    /// </summary>
    private bool inCarry = false;
    /// <summary>
    /// Latest requested target; it may change mid-animation and is picked up when the current run
    /// settles.
    /// </summary>
    private int bufAimNum;
    /// <summary>
    /// initPhase1Done is set at the end of Start; initPhase2Done after FlipStart has built the
    /// first labels.
    /// </summary>
    private bool initPhase1Done = false;
    private bool initPhase2Done = false;

    public UISprite moneySignSprite;

    /// <summary>
    /// Builds the FlipClock container under this object and picks the digit prefab by _numTypeIndex
    /// and bwiningType. For the reward type, and for the jackpot type when bwiningType is set, it
    /// also instantiates a copy of the prefab and uses its label, with text cleared, as the
    /// currency symbol that Center positions.
    /// </summary>
    void Start()
    {
        flipClock = new GameObject();
        flipClock.name = "FlipClock";
        flipClock.transform.parent = transform;
        flipClock.transform.localScale = Vector3.one;
        flipClock.transform.localPosition = Vector3.zero;
        flipClock.layer = transform.gameObject.layer;
        _numType = (NumType)_numTypeIndex;

        switch (_numType)
        {
            case NumType.NUM_REWARD:
                if (!bwiningType)
                {
                    labelPrefab = Resources.Load("Prefabs/FX/rewardNum") as GameObject;
                }
                else
                {
                    labelPrefab = Resources.Load("Prefabs/FX/FlipWinningNum") as GameObject;
                }

                GameObject rewardd = GameObject.Instantiate(labelPrefab) as GameObject;
                rewardd.transform.parent = flipClock.transform;
                rewardd.transform.localScale = Vector3.one;
                rewardd.layer = transform.gameObject.layer;
                dollerLabel = rewardd.transform.GetComponent<UILabel>();
                dollerLabel.text = string.Empty;
                break;

            case NumType.NUM_JACKPOT:
                if (!bwiningType)
                {
                    labelPrefab = Resources.Load("Prefabs/FX/FlipDigitNum") as GameObject;
                }
                else
                {
                    labelPrefab = Resources.Load("Prefabs/FX/FlipWinningNum") as GameObject;

                    GameObject reward = GameObject.Instantiate(labelPrefab) as GameObject;
                    reward.transform.parent = flipClock.transform;
                    reward.transform.localScale = Vector3.one;
                    reward.layer = transform.gameObject.layer;
                    dollerLabel = reward.transform.GetComponent<UILabel>();
                    dollerLabel.text = string.Empty;
                }

                // The jackpot type needs a child named moneySign; Center moves it whenever the
                // digit count changes.
                moneySignSprite = transform.FindChild("moneySign").GetComponent<UISprite>();
                break;

            case NumType.NUM_PELLARA_AWARD:
                if (!bwiningType)
                {
                    labelPrefab = Resources.Load("Prefabs/FX/PellaRaAwardNum") as GameObject;
                }
                else
                {
                    labelPrefab = Resources.Load("Prefabs/FX/PellaRaAwardNum") as GameObject;

                    GameObject go = GameObject.Instantiate(labelPrefab) as GameObject;
                    go.transform.parent = flipClock.transform;
                    go.transform.localScale = Vector3.one;
                    go.layer = transform.gameObject.layer;
                }

                break;
        }

        // A flip moves a label exactly one cell height.
        moveDistance = height;

        _uils = new Dictionary<int, UILabel>();
        _tps = new Dictionary<int, TweenPosition>();
        _flags = new Dictionary<int, byte>();
        _directions = new Dictionary<int, int>();
        curNum = new Number();
        aimNum = new Number();

        // Lets FlipStart proceed, since the dictionaries and the container now exist.
        initPhase1Done = true;
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Steps a digit above the units directly. Going up, columns are created for every position
    /// from the current top through bit; stepping hundreds on a two-digit value first adds a
    /// hundreds column showing 0. Going down, the upper label is flipped in at once; going up,
    /// Switch first moves the spare label below.
    /// </summary>
    private void FastDisplay(int bit, int direction)
    {
        if (direction == 1)
        {
            for (int i = curNum.bits; i <= bit; i++)
            {
                InstantiateUILabel(i);
            }
        }

        _directions[bit] = direction;

        if (-1 == direction)
        {
            Flip(bit, -1);
        }
        else if (1 == direction)
        {
            Switch(bit, 1);
        }
    }

    /// <summary>
    /// Loads num as the shown value without animation and creates label pairs for the digits that
    /// have none; _uils holds two entries per created digit.
    /// </summary>
    public void FlipInit(int num)
    {
        curNum.Init(num);

        for (int i = _uils.Count; i < curNum.bits; i ++)
        {
            InstantiateUILabel(i);
        }
    }

    /// <summary>
    /// On the first call this waits for Start, then shows num immediately, so no animation runs.
    /// Later calls only buffer num and start a run if none is active. Otherwise the running chain
    /// picks the new target up in NextRound.
    /// </summary>
    public IEnumerator FlipStart(int num)
    {
        if (!initPhase2Done)
        {
            while (!initPhase1Done)
            {
                yield return null;
            }

            FlipInit(num);
            initPhase2Done = true;
        }

        bufAimNum = num;

        if (flipDone && bufAimNum != curNum.integer)
        {
            KickStart(0, bufAimNum >= curNum.integer ? 1 : -1);
        }
    }

    /// <summary>
    /// Starts the next single step toward the target. The size of the gap picks the digit: above
    /// 100000 bit 4, above 10000 bit 3, above 500 bit 2, above 100 bit 1, otherwise the units. From
    /// 1200 to 1850 the gap of 650 steps the hundreds. After each step the gap is checked again, so
    /// at 1800 the units finish the last 50. Equal values mark the run done.
    /// </summary>
    public void KickStart(int bit, int direction)
    {
        // A new buffered target replaces aimNum only between runs, and the direction is then
        // recomputed from it, overriding the argument.
        if (flipDone && bufAimNum != aimNum.integer)
        {
            aimNum.Init(bufAimNum);
            direction = (aimNum.integer >= curNum.integer ? 1 : -1);
        }

        if (aimNum.integer != curNum.integer)
        {
            flipDone = false;

		    if (aimNum.integer - curNum.integer > 100 || aimNum.integer - curNum.integer < -100)
            {
                if (aimNum.integer - curNum.integer > 500 || aimNum.integer - curNum.integer < -500)
                {
                    if (aimNum.integer - curNum.integer > 10000 || aimNum.integer - curNum.integer < -10000)
                    {
                        if (aimNum.integer - curNum.integer > 100000 || aimNum.integer - curNum.integer < -100000)
                        {
                            inFastMode = true;
                            FastDisplay(4, direction);
                        }
                        else
                        {
                            inFastMode = true;
                            FastDisplay(3, direction);
                        }
                    }
                    else
                    {
                        inFastMode = true;
                        FastDisplay(2, direction);
                    }
                }
                else
                {
                    inFastMode = true;
                    FastDisplay(1, direction);
                }
            }
            else if (bit == 0)
            {
                inFastMode = false;
                _directions[0] = direction;

                if (-1 == direction)
                {
                    Flip(bit, -1);
                }
                else if (1 == direction)
                {
                    Switch(0, 1);
                }
            }
        }
        else
        {
            flipDone = true;
        }
    }

    /// <summary>
    /// Creates the two labels of one column at x = -width*bit. The upper label sits one cell above
    /// and shows the digit before the current one (2 for a digit 3); the visible label shows the
    /// digit. A position past the current top gets 9 and 0. The visible branch also appends digit 0
    /// to curNum and raises bits, so the upper branch must run first. Existing entries are
    /// overwritten, flags and direction reset, and the container recentred.
    /// </summary>
    private void InstantiateUILabel(int bit)
    {
        GameObject go = NGUITools.AddChild(flipClock, labelPrefab);
        go.transform.localPosition = new Vector3(-1 * width * bit, height, 0);
        go.transform.gameObject.layer = this.gameObject.layer;
        UILabel uil = go.GetComponent<UILabel>();
        uil.width = width;
        uil.height = height;
        if (bit < curNum.bits)
        {
            uil.text = (((curNum.digits[bit] - 1 + 10) % 10).ToString());
        }
        else
        {
            uil.text = ("9");
        }
        TweenPosition tp = go.AddComponent<TweenPosition>();
        tp.enabled = false;
        tp.name = (bit * 10).ToString();
        if (!_tps.ContainsKey(bit * 10))
        {
            _tps.Add(bit * 10, tp);
        }
        else
        {
            _tps[bit * 10] = tp;
        }
        EventDelegate.Add(_tps[bit * 10].onFinished, OnFinished);
        if (!_uils.ContainsKey(bit * 10))
        {
            _uils.Add(bit * 10, uil);
        }
        else
        {
            _uils[bit * 10] = uil;
        }    

        go = NGUITools.AddChild(flipClock, labelPrefab);
        go.transform.localPosition = new Vector3(-1 * width * bit, 0, 0);
        uil = go.GetComponent<UILabel>();
        uil.width = width;
        uil.height = height;
        if (bit < curNum.bits)
        {
            uil.text = (curNum.digits[bit].ToString());
        }
        else
        {
            uil.text = ("0");
            curNum.digits.Add(bit, 0);
            curNum.bits++;
        }
        tp = go.AddComponent<TweenPosition>();
        tp.enabled = false;
        tp.name = (bit * 10 + 1).ToString();
        if (!_tps.ContainsKey(bit * 10 + 1))
        {
            _tps.Add(bit * 10 + 1, tp);
        }
        else
        {
            _tps[bit * 10 + 1] = tp;
        }
        EventDelegate.Add(_tps[bit * 10 + 1].onFinished, OnFinished);
        if (!_uils.ContainsKey(bit * 10 + 1))
        {
            _uils.Add(bit * 10 + 1, uil);
        }
        else
        {
            _uils[bit * 10 + 1] = uil;
        }

        if (!_flags.ContainsKey(bit))
        {
            _flags.Add(bit, 0);
        }
        else
        {
            _flags[bit] = 0;
        }

        if (!_directions.ContainsKey(bit))
        {
            _directions.Add(bit, 0);
        }
        else
        {
            _directions[bit] = 0;
        }

        Center();
    }

    /// <summary>
    /// Tweens both labels of a digit by one cell, up for +1 and down for -1. The duration is
    /// totalDelay divided by the gap plus one: with 0.3 and a gap of 4, each step takes 0.06
    /// seconds, so steps slow as the value nears its target.
    /// </summary>
    private void Flip(int bit, int direction)
    {
        Vector3 v1 = new Vector3(_uils[bit * 10].transform.localPosition.x,
            _uils[bit * 10].transform.localPosition.y + direction * moveDistance,
            _uils[bit * 10].transform.localPosition.z);

        Vector3 v2 = new Vector3(_uils[bit * 10 + 1].transform.localPosition.x,
            _uils[bit * 10 + 1].transform.localPosition.y + direction * moveDistance,
            _uils[bit * 10 + 1].transform.localPosition.z);

        float delay = totalDelay / (Mathf.Abs(aimNum.integer - curNum.integer) + 1);
        TweenPosition.Begin(_uils[bit * 10].gameObject, delay, v1);
        TweenPosition.Begin(_uils[bit * 10 + 1].gameObject, delay, v2);

        // Enables the tweens, whose finish events drive OnFinished.
        _tps[bit * 10].enabled = true;
        _tps[bit * 10 + 1].enabled = true;
    }

    /// <summary>
    /// Runs once per finished tween. The tween name gives the key: 31 means digit 3, visible label.
    /// The step counts as done only after both labels of the digit have reported. Going up, the
    /// digit and integer advance here because the move already happened. Going down, Switch updates
    /// them after rearranging. integer changes by 10^bit only for the units or in fast mode, and
    /// not while a carry runs.
    /// </summary>
    private void OnFinished()
    {
        int bitUil = int.Parse(UITweener.current.name);
        int bit = bitUil / 10;

        if (bitUil % 10 == 0)
        {
            _flags[bit] |= 0x01;
        }
        else
        {
            _flags[bit] |= 0x02;
        }

        if ((_flags[bit] & 0x03) == 0x03)
        {
            if (_directions[bit] == 1)
            {
                curNum.digits[bit] = (curNum.digits[bit] + _directions[bit] + 10) % 10;

                if (0 == bit || inFastMode == true)
                {
                    if (false == inCarry)
                    {
                        // 10^bit as an int, for example 100 for bit 2.
                        curNum.integer = curNum.integer + _directions[bit] * int.Parse(Math.Pow(10, bit).ToString());
                    }
                }
            }

            NextToDoAfterFlip(bit, _directions[bit]);
        }
    }

    /// <summary>
    /// Downward steps end with Switch to restore the label layout. Upward steps were rearranged
    /// before the flip, so here only the flags clear and the carry check runs.
    /// </summary>
    private void NextToDoAfterFlip(int bit, int direction)
    {
        if (-1 == direction)
        {
            Switch(bit, direction);
        }
        else if (1 == direction)
        {
            _flags[bit] = 0x00;

            NextRound(bit, direction);
        }
    }

    /// <summary>
    /// Restores the two-label layout. The label that leaves view is renumbered by two and jumped
    /// two cells. Going up, the upper label (digit-1) becomes digit+1 and moves below the visible
    /// one, ready for Flip to push it in. Going down, the label that slid out below becomes digit-2
    /// and moves above. The entries and names are then swapped, so key bit*10 again means the upper
    /// cell and the tween names still match their keys.
    /// </summary>
    private void Switch(int bit, int direction)
    {
        UILabel tempLable;

        if (1 == direction)
        {
            tempLable = _uils[bit * 10];
        }
        else
        {
            tempLable = _uils[bit * 10 + 1];
        }

        int tempInt = int.Parse(tempLable.text);
        tempInt = (tempInt + 2 * direction + 10) % 10;

        tempLable.text = tempInt.ToString();

        Vector3 v = new Vector3(tempLable.transform.localPosition.x,
            tempLable.transform.localPosition.y - 2 * direction * moveDistance,
            tempLable.transform.localPosition.z);

        // Lerp with t of 1 places the label directly at v.
        tempLable.transform.localPosition = Vector3.Lerp(tempLable.transform.localPosition, v, 1);

        tempLable = _uils[bit * 10];
        _uils[bit * 10] = _uils[bit * 10 + 1];
        _uils[bit * 10 + 1]= tempLable;

        string tempS = _uils[bit * 10].name;
        _uils[bit * 10].name = _uils[bit * 10 + 1].name;
        _uils[bit * 10 + 1].name = tempS;

        // For downward steps the digit and integer change here. When the top digit drops to 0 on a
        // multi-digit value, bits shrinks, so NextToDoAfterSwitch then sees bit equal to bits and
        // removes the column.
        if (-1 == direction)
        {
            curNum.digits[bit] = (curNum.digits[bit] + direction + 10) % 10;

            if (0 == bit || inFastMode == true)
            {
                if (false == inCarry)
                {
                    curNum.integer = curNum.integer + direction * int.Parse(Math.Pow(10, bit).ToString());
                }
            }

            if (bit == curNum.bits - 1 && curNum.digits[bit] == 0 && curNum.bits != 1)
            {
                curNum.bits--;
            }
        }

        // Clears both finish bits so the next pair of tween events is counted afresh.
        _flags[bit] &= 0xFC;

        NextToDoAfterSwitch(bit, direction);
    }

    /// <summary>
    /// Going up, the prepared labels are flipped in. Going down, a top column that just became a
    /// leading zero is removed, the carry ends and a new step starts; otherwise the borrow check
    /// runs.
    /// </summary>
    private void NextToDoAfterSwitch(int bit, int direction)
    {
        if (1 == direction)
        {
            Flip(bit, _directions[bit]);
        }
        else if (-1 == direction)
        {
            if (curNum.digits[bit] == 0 && bit == curNum.bits && curNum.bits != 0)
            {
                curNum.digits.Remove(bit);
                DestroyUILabel(bit);
                inCarry = false;
                KickStart(0, -1);
            }
            else
            {
                NextRound(bit, direction);
            }
        }
    }

    /// <summary>
    /// Unhooks and destroys both labels of a column, drops all its dictionary entries, then
    /// recentres the display for the shorter number.
    /// </summary>
    private void DestroyUILabel(int bit)
    {
        EventDelegate.Remove(_tps[bit * 10].onFinished, OnFinished);
        EventDelegate.Remove(_tps[bit * 10 + 1].onFinished, OnFinished);
        GameObject.Destroy(_tps[bit * 10].gameObject);
        GameObject.Destroy(_tps[bit * 10 + 1].gameObject);

        _tps.Remove(bit * 10);
        _tps.Remove(bit * 10 + 1);
        _uils.Remove(bit * 10);
        _uils.Remove(bit * 10 + 1);
        _flags.Remove(bit);
        _directions.Remove(bit);

        Center();
    }

    /// <summary>
    /// Handles carry and borrow after a digit step. A digit that wrapped to 0 going up, or to 9
    /// going down, makes the next higher digit step the same way with inCarry set. An upward carry
    /// past the top creates a new column first. From 19 to 20, the units go 9 to 0 and add 1, then
    /// the tens flip 1 to 2 without adding 10. Once no carry remains, the run ends if the target is
    /// reached. A further step starts while aimNum or a newer buffered target still differs.
    /// </summary>
    private void NextRound(int bit, int direction)
    {
        if ((curNum.digits[bit] == 0 && direction == 1) || (curNum.digits[bit] == 9 && direction == -1))
        {
            inCarry = true;

            if (-1 == direction)
            {
                _directions[bit + 1] = direction;

                Flip(bit + 1, direction);
            }
            else if (1 == direction)
            {
                if (bit == curNum.bits - 1)
                {
                    InstantiateUILabel(bit + 1);
                }
                
                _directions[bit + 1] = direction;
                Switch(bit + 1, 1);
            }
        }
        else
        {
            inCarry = false;

            if (curNum.integer == aimNum.integer)
            {
                flipDone = true;
            }
        }

        if (!inCarry && (curNum.integer != aimNum.integer || bufAimNum != curNum.integer))
        {
            KickStart(0, direction);
        }
    }

    /// <summary>
    /// Shifts the container right by half the digit count times width, because the columns grow
    /// leftward from x 0; with width 15 and 4 digits it sits at 30. The reward symbol sits 10 units
    /// left of the top column and 7 below y. The Pellara type overrides the container x with
    /// offestX, so it is not centred.
    /// </summary>
    private void Center()
    {
        flipClock.transform.localPosition = new Vector3(width * (curNum.bits / 2.0f), y, 0);

        if (_numType == NumType.NUM_REWARD)
        {
            dollerLabel.transform.localPosition = new Vector3(0 - width * curNum.bits - 10, y - 7, 0);
        }
        else if (_numType == NumType.NUM_JACKPOT)
        {
            if (bwiningType)
            {
                dollerLabel.transform.localPosition = new Vector3(0 - width * curNum.bits - 10, y - 7, 0);
            }
            moneySignSprite.transform.localPosition = new Vector3(-width * (curNum.bits / 2.0f + 0.8f), -4.5f, 0);
        }
        else if (_numType == NumType.NUM_PELLARA_AWARD) 
        {
            flipClock.transform.localPosition = new Vector3(offestX, y, 0);
        }
    }

    /// <summary>
    /// Destroys the container and, with it, every digit label and symbol copy parented under it.
    /// </summary>
    public void ClearFlicpClock()
    {
        if(flipClock != null)
        {
            GameObject.Destroy(flipClock);
        }
    }
}
