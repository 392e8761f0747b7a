/*
 * Fills a column of NGUI date labels and keeps them current while the list scrolls. Start records
 * the current time, finds the wrap container under "UIGrid/UIWrapContent" and passes it to
 * InitWrapContent. InitWrapContent hooks the wrap and centering callbacks, writes a starting date
 * into each child's "timeLab" label and stores the labels in one of two lists. OnUpdateItem later
 * rewrites the recycled label from that list as NGUI reports each item's position, so the lists
 * must be filled before scrolling starts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScrollBill : MonoBehaviour
{
    /// <summary>
    /// Reference time captured once in Start; every label date is an offset in days from it.
    /// </summary>
    DateTime _dateTime;
    public Action<string, string, string> callBack;
    UIWrapContent _wrapScript;
    UICenterOnChild _uiCenter;
    GameObject BillWarp;
    private List<UILabel> _listBeginLabTime = new List<UILabel>();
    private List<UILabel> _listEndLabTime = new List<UILabel>();

    public DateTime DateResult
    {
        get { return _dateTime; }
    }

    void Start()
    {
        _dateTime = System.DateTime.Now;
        if (BillWarp == null)
        {
            // The lookup runs only while BillWarp is unset, so the labels are set up once.
            BillWarp = gameObject.transform.FindChild("UIGrid/UIWrapContent").gameObject;
            InitWrapContent(BillWarp, true);
        }
    }

    # region 初始化UIWrapContent
    public void Init(bool bChoceType)
    {
    }
    void InitWrapContent(GameObject objWrapContent, bool bTimeObj = false)
    {
        if (objWrapContent != null)
        {
            _wrapScript = objWrapContent.GetComponent<UIWrapContent>();
            // Callbacks are attached only to enabled components; a wrap that is disabled here
            // never calls OnUpdateItem.
            if (_wrapScript != null && _wrapScript.isActiveAndEnabled)
            {
                _wrapScript.onInitializeItem = OnUpdateItem;
            }
            _uiCenter = objWrapContent.GetComponent<UICenterOnChild>();
            if (_uiCenter != null && _uiCenter.isActiveAndEnabled)
            {
                _uiCenter.onCenter = OnCenterFinsh;
            }

            int Length = objWrapContent.transform.childCount;
            for (int i = 0; i < Length; i++)
            {
                UILabel uiLab = objWrapContent.transform.GetChild(i).FindChild("timeLab").GetComponent<UILabel>();
                if (bTimeObj)
                {
                    // Child i starts at i - 1 days from now: child 0 shows yesterday, child 1
                    // today and child 2 tomorrow.
                    uiLab.text = _dateTime.AddDays(i - 1).ToString("yyyy/MM/dd");
                    // Only a container named exactly "UIWrapContent0" fills the begin list, and
                    // any other name fills the end list; OnUpdateItem uses the same name test on
                    // the item's parent to pick its list.
                    if (objWrapContent.name.CompareTo("UIWrapContent0") == 0)
                    {
                        _listBeginLabTime.Add(uiLab);
                    }
                    else
                    {
                        _listEndLabTime.Add(uiLab);
                    }
                }
            }
        }
    }

    void OnCenterFinsh(GameObject centeredObject)
    {
    }
    void ResetLabSize(List<UILabel> listLab)
    {
        for (int i = 0; i < listLab.Count; i++)
        {
            listLab[i].transform.localScale = Vector3.one;
        }
    }
    void ResetLabSize(Transform objParent)
    {
        for (int i = 0; i < objParent.childCount; i++)
        {
            objParent.GetChild(i).FindChild("timeLab").localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="go">自身GameOeject</param>
    /// <param name="index">索引值.表示滑动窗体数组位置</param>
    /// <param name="realIndex">实际滑动数量</param>
    void OnUpdateItem(GameObject go, int index, int realIndex)
    {
        if (go.transform.parent.name.CompareTo("UIWrapContent0") == 0)
        {
            Debug.Log("Index = " + index + "realIndex = " + realIndex);
            // index selects the recycled child's label, and realIndex sets the date: realIndex 2
            // gives the reference time minus 3 days.
            _listBeginLabTime[index].text = _dateTime.AddDays(-(realIndex + 1)).ToString("yyyy/MM/dd");
        }
        else
        {
            _listEndLabTime[index].text = _dateTime.AddDays(-(realIndex + 1)).ToString("yyyy/MM/dd");
        }
    }
    #endregion 初始化UIWrapContent
}
