/*
 * Shows a floating "+amount" or "-amount" label over a UI object whenever a balance changes.
 * BalanceChangeInfo turns a before and after balance into a gain or a loss. AccountUpdateView
 * subscribes to DATA_UPDATE_DISPLAY_MONEY in PostInit and fills two label pools from prefabs in
 * LevelInit. For each event it takes a label from the matching pool, or clones a new one when the
 * pool is empty, and runs a coroutine that moves the label upward and fades it out. Pooled labels
 * go back to their pool afterwards; clones made on demand are destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// At most one of earn and spend is set, and both stay positive. Equal balances leave both at zero,
/// so nothing is shown. For example, pre 100 and post 92.5 give spend 7.5 and earn 0.
/// </summary>
public class BalanceChangeInfo
{
    public GameObject goParent;
    public double earn;
    public double spend;

    public BalanceChangeInfo(double preBalance, double postBalance, GameObject parentObj)
    {
        if (postBalance > preBalance)
        {
            earn = postBalance - preBalance;
        }
        else
        {
            spend = preBalance - postBalance;
        }
        goParent = parentObj;
    }
}


public class AccountUpdateView : ViewBase
{
    /// <summary>
    /// These are only the starting pool sizes; DisplayNumber clones extra labels when a pool runs
    /// dry.
    /// </summary>
    private const int incPoolSize = 10;
    private const int decPoolSize = 30;

    /// <summary>
    /// A label moves for animTime and then fades for disappearTime, and its position tween lasts
    /// the sum of the two. A gain label therefore moves for 0.7 s in total.
    /// </summary>
    private const float incAnimTime = 0.5f;
    private const float decAnimTime = 0.3f;
    private const float disappearTime = 0.2f;
    /// <summary>
    /// This depth is assigned to every label when it is shown.
    /// </summary>
    private const int spriteDeepth = 20;

    /// <summary>
    /// These are local positions under goParent. Gains start at x -10 and losses at x 30, and both
    /// rise 20 units.
    /// </summary>
    private Vector3 _incStartPos;
    private Vector3 _incEndPos;
    private Vector3 _decdStartPos;
    private Vector3 _decEndPos;

    private List<GameObject> _incNumbers;
    private List<GameObject> _decNumbers;

    private GameObject _incNumber;
    private GameObject _decNumber;
    /// <summary>
    /// Only gain labels wait this long before they appear. Loss labels appear at once.
    /// </summary>
    private const float fBeginTime = 1.8f;
    public AccountUpdateView()
    {

    }

    public override void PostInit()
    {
        _incStartPos = new Vector3(-10.0f, 20.0f, 0.0f);
        _decdStartPos = new Vector3(30.0f, 20.0f, 0.0f);
        _incEndPos = new Vector3(-10.0f, 40.0f, 0.0f);
        _decEndPos = new Vector3(30.0f, 40.0f, 0.0f);

        _incNumbers = new List<GameObject>();
        _decNumbers = new List<GameObject>();

        SetSceneLevel(2);
        // This subscription is what routes balance changes into SafeProcessEvent.
        EventManager.RegisterEvent(Evt.DATA_UPDATE_DISPLAY_MONEY, this);
    }

    protected override void LevelInit()
    {
        InitData();
    }

    protected override void LevelQuit()
    {
        // Only the lists are emptied here. The next LevelInit refills them with new clones.
        _incNumbers.Clear();
        _decNumbers.Clear();
    }

    private void InitData()
    {
        _incNumber = Resources.Load("Prefabs/FX/AccountIncNumber") as GameObject;
        // The prefab is deactivated before cloning, so each clone is created inactive.
        _incNumber.SetActive(false);

        _decNumber = Resources.Load("Prefabs/FX/AccountDecNumber") as GameObject;
        _decNumber.SetActive(false);

        for (int i = 0; i < incPoolSize; i++)
        {
            GameObject num = Object.Instantiate(_incNumber) as GameObject;
            num.name = "incNumber_" + i;
            num.SetActive(false);

            _incNumbers.Add(num);
        }

        for (int i = 0; i < decPoolSize; i++)
        {
            GameObject num = Object.Instantiate(_decNumber) as GameObject;
            num.name = "decNumber_" + i;
            num.SetActive(false);

            _decNumbers.Add(num);
        }
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.DATA_UPDATE_DISPLAY_MONEY:
                {
                    BalanceChangeInfo changeInfo = param as BalanceChangeInfo;
                    if (changeInfo == null)
                    {
                        Debug.LogError("param error for evt:DATA_UPDATE_DISPLAY_MONEY");
                        break;
                    }

                    // If the data carries both values, the loss label is started before the gain
                    // label.
                    if (changeInfo.spend > 0.0f)
                    {
                        DisplayDecNumber(changeInfo.spend,changeInfo.goParent);
                    }

                    if (changeInfo.earn > 0.0f)
                    {
                        DisplayIncNumber(changeInfo.earn, changeInfo.goParent);
                    }
                }
                break;
        }
    }

    private void DisplayIncNumber(double number, GameObject goParent)
    {
        StringBuilder sb = new StringBuilder("+");
        // The "f1" format rounds the gain to one decimal, so 12.35 is shown as "+12.4".
        sb.Append(number.ToString("f1"));


        string numberString = sb.ToString();
        DisplayNumber(numberString, _incNumbers, _incNumber, _incStartPos, _incEndPos, incAnimTime, goParent, fBeginTime);
    }

    private void DisplayDecNumber(double number, GameObject goParent)
    {
        StringBuilder sb = new StringBuilder("-");
        // Losses are formatted with Utils.NoRoundEx and 2, not with "f1" as gains are.
        sb.Append(Utils.NoRoundEx(number, 2));

        string numberString = sb.ToString();
        DisplayNumber(numberString, _decNumbers, _decNumber, _decdStartPos, _decEndPos, decAnimTime, goParent);
    }

    private void DisplayNumber(
        string numberString,
        List<GameObject> pool,
        GameObject originalObj,
        Vector3 startPos,
        Vector3 endPos,
        float animTime,
        GameObject goParent,
        float fBegintime = 0.0f)
    {
        GameObject numberObj = null;
        bool bNeedDestroy = false;
        // The label at the front of the pool is taken, and returned labels are added at the back,
        // so the pool rotates. bNeedDestroy is true only for pooled labels.
        if (pool.Count > 0)
        {
            numberObj = pool[0];
            pool.RemoveAt(0);
            bNeedDestroy = true;
        }
        else
        {
            numberObj = Object.Instantiate(originalObj) as GameObject;
        }

        if (numberObj != null)
        {
            UILabel label = numberObj.GetComponent<UILabel>();
            label.text = numberString;

            if (!bNeedDestroy)
            {
                // Clearing pool tells PlayNumber to destroy this on-demand clone instead of
                // pooling it.
                pool = null;
            }
            // The coroutine runs on the object returned by Utils.GetMain(), not on this view.
            Utils.GetMain().StartCoroutine(PlayNumber(numberObj, startPos, endPos, pool, animTime, goParent,fBegintime));
        }
    }

    private IEnumerator PlayNumber(
        GameObject numberObj,
        Vector3 startPos,
        Vector3 endPos,
        List<GameObject> pool,
        float animTime,
        GameObject goParent,
        float beginTime = 0.0f)
    {
        if (beginTime != 0.0f)
        {
            yield return new WaitForSeconds(beginTime);
        }

        // A destroyed Unity object compares equal to null. These checks stop the coroutine if the
        // label was destroyed while it waited.
        if (numberObj == null)
        {
            yield break;
        }
        numberObj.SetActive(true);
        // The label is parented to goParent first, so the scale, rotation and start position below
        // are local to that object.
        numberObj.transform.parent = goParent.transform;
        numberObj.transform.localScale = Vector3.one;
        numberObj.transform.localRotation = Quaternion.identity;
        numberObj.transform.localPosition = startPos;
        numberObj.GetComponent<UILabel>().depth = spriteDeepth;

        TweenPosition.Begin(numberObj, animTime + disappearTime, endPos);

        yield return new WaitForSeconds(animTime);
        if (null == numberObj)
        {
            yield break;
        }
        TweenAlpha.Begin(numberObj, disappearTime, 0.0f);

        if (pool != null)
        {
            yield return new WaitForSeconds(disappearTime);
            if (null == numberObj)
            {
                yield break;
            }
            // Alpha is set back to 1 right away, so a reused label is visible again when it is
            // next shown.
            TweenAlpha.Begin(numberObj, 0.0f, 1.0f);
            pool.Add(numberObj);
            numberObj.SetActive(false);
        }
        else
        {
            Object.Destroy(numberObj);
        }
    }
}
