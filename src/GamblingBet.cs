/*
 * Drives the betting panel with five fish bet toggles, a start-guess button and a cancel button,
 * and reports clicks to the three callbacks given to Init. Init must run first: it finds the child
 * objects and binds their click listeners. Show then redraws each bet amount and toggle from the
 * amounts and selected indices it is given. SetStartbuttonState and the _bStartGuess property
 * decide together when the start button and the toggle colliders can be used, using the shared
 * flags _finish, _bAnimating, _bCanStart and _bButtonFlag. Finish locks the panel until Start
 * clears _finish.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamblingBet : MonoBehaviour
{
    /// <summary>
    /// Sets the size of the toggle array and the range of every loop here; BtnBetClick reads one
    /// trailing digit, which covers the indices 0 to 4.
    /// </summary>
    private const int _fishNum = 5;
    private GameObject[] _betBtnObjArr;
    private System.Action<int> _btnBetHandler;
    private System.Action _btnOkHandler;
    private System.Action _btnCancelHandler;
    private UIButton _okBtn;
    private UIButton _cancelBtn;
    private bool _finish = false;
    private bool _bAnimating = false;
    private bool _bButtonFlag = false;

    private bool bStartGuess = false;
    private bool _bCanStart = true;
    /// <summary>
    /// The setter acts only when the value changes. Setting it true turns all fish colliders on.
    /// Setting it false turns them off only while _bCanStart is true, so during Show the result
    /// depends on what earlier loop iterations have already set.
    /// </summary>
    public bool _bStartGuess
    {
        get
        {
            return bStartGuess;
        }
        set
        {
            if (bStartGuess == value)
                return;
            bStartGuess = value;

            if (bStartGuess == true)//开始猜大小按钮禁用
            {
                EnableFishButton(true);
            }
            else if (_bCanStart == true)//允许切换下注按钮
            {
                EnableFishButton(false);
            }
        }
    }

    public void Init(System.Action<int> btnBetHandler, System.Action btnOkHandler,
        System.Action btnCancelHandler)
    {
        _btnBetHandler = btnBetHandler;
        _btnOkHandler = btnOkHandler;
        _btnCancelHandler = btnCancelHandler;

        _betBtnObjArr = new GameObject[_fishNum];
        for (int i = 0; i < _fishNum; i++)
        {
            // Toggles are found by the path "Item-Fish{i}/Toggle"; the bet index passed to the
            // callback is later parsed back from the parent's name.
            _betBtnObjArr[i] = gameObject.transform.FindChild("Item-Fish" + i + "/Toggle").gameObject;
            UIEventListener.Get(_betBtnObjArr[i]).onClick = BtnBetClick;
        }

        _okBtn = gameObject.transform.FindChild("UIButton-Bet").GetComponent<UIButton>();
        _okBtn.isEnabled = false;
        // bStartGuess starts as false, so on the first Init this assignment leaves the colliders
        // unchanged because of the setter's early return.
        _bStartGuess = false;
        UIEventListener.Get(_okBtn.gameObject).onClick = BtnOkClick;

        _cancelBtn = gameObject.transform.FindChild("UIButton-Over").GetComponent<UIButton>();
        _cancelBtn.isEnabled = true;
        UIEventListener.Get(_cancelBtn.gameObject).onClick = BtnCancelClick;
    }

    /// <summary>
    /// Depends on Init having assigned _cancelBtn. It reopens the panel for a new round after
    /// Finish.
    /// </summary>
    public void Start()
    {
        _finish = false;
        _cancelBtn.isEnabled = true;
    }

    //根据传递的bool值设置操作是否可用
    private void EnableFishButton(bool bIsEnable)
    {
        // Switching the BoxCollider stops clicks without changing the toggle's checked state.
        for (int i = 0; i < _fishNum; i++)
        {
            BoxCollider col = _betBtnObjArr[i].GetComponent<BoxCollider>();
            col.enabled = bIsEnable;
        }
    }

    /// <summary>
    /// fishNumList needs at least five entries, one per fish. voteList holds the selected fish
    /// indices. _bCanStart is cleared first and set again only by a selected fish with a nonzero
    /// amount.
    /// </summary>
    public void Show(int[] fishNumList, List<int> voteList)
    {
        bool bIsHaveVote = false;
        _bCanStart = false;     //是否有下注选项能够执行状态的标记
        for (int i = 0; i < _fishNum; i++)
        {
            //按钮上显示分数格式[颜色]数字[-]
            UILabel fishNums = _betBtnObjArr[i].transform.parent.FindChild("UILabel-Bet").GetComponent<UILabel>();
            fishNums.text = string.Format("[{0}]{1}[-]", Word.COLOR_FF_F0_00, Utils.FormatMoney(fishNumList[i]));

            UIToggle toggle = _betBtnObjArr[i].GetComponent<UIToggle>();
            BoxCollider col = _betBtnObjArr[i].GetComponent<BoxCollider>();

            // A selected fish whose amount is now zero sets _bButtonFlag, so the next
            // SetStartbuttonState call handles it once.
            if (fishNumList[i] == 0)
            {
                if (voteList.Contains(i))
                {
                    _bButtonFlag = true;
                }
                toggle.value = false;//不允许选中处于禁用状态的按钮
                col.enabled = false;
            }

            //如果下注结束则不允许将按钮选中
            if (_finish == true)
            {
                // After Finish, toggles are unchecked, but colliders keep whatever state the
                // zero-amount branch above gave them.
                toggle.value = false;
            }
            else if (voteList.Contains(i) && fishNumList[i] != 0)//选择的按钮
            {
                toggle.value = true;
                bIsHaveVote = true;
                _bCanStart = true;
                col.enabled = true;
            }
            else if (fishNumList[i] != 0)//不是选择的按钮
            {
                col.enabled = true;
            }
            else//要选择的是分数为0时，启动不可用
            {
                toggle.value = false;
                col.enabled = false;
                // This only reaches the setter's collider change if a selected nonzero fish
                // earlier in the loop has already set _bCanStart to true.
                _bStartGuess = false;
            }
        }


        //下注图字动画结束，猜大小才可用
        if (!_bAnimating)
        {
            // Once the animation is over, the start button and _bCanStart follow whether any
            // selected fish has a nonzero amount. During the animation only the no-selection case
            // is applied, and SetStartbuttonState later supplies the button state.
            _okBtn.isEnabled = bIsHaveVote;
            _bCanStart = bIsHaveVote;
        }
        else if (!bIsHaveVote)
        {
            _okBtn.isEnabled = false;
            _bCanStart = false;
            _bStartGuess = false;
        }
    }

    /// <summary>
    /// Does nothing before Init has assigned _okBtn. _bAnimating is set even after Finish, so a
    /// later Show still knows whether the animation is running.
    /// </summary>
    public void SetStartbuttonState(bool bIsEnabled)
    {
        if (_okBtn != null)
        {
            if (!_finish)
            {
                if (!_bButtonFlag)
                {
                    _okBtn.isEnabled = bIsEnabled;
                }
                else
                {
                    // A pending flag from Show swallows one call. An enable request is dropped,
                    // while a disable request also clears _bStartGuess.
                    _bButtonFlag = false;
                    if (bIsEnabled == false)
                    {
                        _okBtn.isEnabled = false;
                        _bStartGuess = false;//如果下注分数为0则不能点击开始猜大小
                    }
                }
            }
            _bAnimating = !bIsEnabled;
        }
    }

    /// <summary>
    /// Unchecks every toggle and disables both buttons. Clearing _bStartGuess also turns off the
    /// colliders when _bCanStart is true.
    /// </summary>
    public void Finish()
    {
        _finish = true;
        for (int i = 0; i < _betBtnObjArr.Length; i++)
        {
            UIToggle toggle = _betBtnObjArr[i].GetComponent<UIToggle>();
            toggle.value = false;
        }
        _okBtn.isEnabled = false;
        _bStartGuess = false;
        _cancelBtn.isEnabled = false;
    }

    //下注按钮点击回调
    private void BtnBetClick(GameObject obj)
    {
        // Takes the last character of the parent name, for example "Item-Fish3" gives 3.
        int iconNo = int.Parse(obj.transform.parent.name.Substring(obj.transform.parent.name.Length - 1));
        _btnBetHandler(iconNo);
    }

    //开始猜大小按钮点击回调
    private void BtnOkClick(GameObject obj)
    {
        _btnOkHandler();
        _bStartGuess = false;
    }

    //还没下注就点击回调
    private void BtnCancelClick(GameObject obj)
    {
        _btnCancelHandler();
    }
}
