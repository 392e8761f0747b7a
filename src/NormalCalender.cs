/*
 * Runs a two-column date-range picker built on NGUI wrap lists. Start labels the left column
 * around a date seven days back and the right column around today, then wires the select and close
 * buttons. Centering a row stores its label text as the begin or end string and enlarges that
 * label, while OnUpdateItem relabels rows as they are recycled. Select hides the picker and passes
 * both strings to callBack, first showing a screen hint when begin is after end; close hides it
 * without a callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NormalCalender : MonoBehaviour {

	/// <summary>
	/// Value returned by DateResult; set to the current time in Start and again when the picker is
	/// closed with the X button.
	/// </summary>
	private DateTime _dateTime;
	
	/// <summary>
	/// Receives the begin text, the end text and an empty third string when select is pressed;
	/// nothing is sent while it is null.
	/// </summary>
	public Action<string,string,string> callBack;
	
	/// <summary>
	/// Labels of each column in child order, filled by InitWrapContent; OnUpdateItem indexes them
	/// by the wrap item index.
	/// </summary>
	private List<UILabel> _listBeginLabTime = new List<UILabel>();
	private List<UILabel> _listEndLabTime = new List<UILabel>();
	
	private DateTime _dateStartTime;
	
	private DateTime _dateEndTime;
	
	private string _strBeginTime;
	
	private string _strEndTime;
	
	private UIWrapContent _wrapScript;
	
	private UICenterOnChild _uiCenter;
	
	private GameObject TimeLeftWarp;
	
	private GameObject TimeRightPanel;
	
	private GameObject SessineRightWrap;
	
	private GameObject objRightSessionPanel;
	
	private bool _bChoiceType;
	
	public DateTime DateResult
	{
		get
		{
			return _dateTime;
		}
	}
	
	public DateTime DateStartTime
	{
		get
		{
			return _dateStartTime;
		}
	}
	
	public DateTime DateEndTime
	{
		get
		{
			return _dateEndTime;
		}
	}
	// Use this for initialization
	void Start () {
		
		// The dates must be set before InitWrapContent, which writes the row labels from them.
		_dateTime = DateTime.Now;
		
		_dateStartTime = DateTime.Now.AddDays(-7);
		
		_dateEndTime = DateTime.Now;
		
		if( TimeLeftWarp == null )
		{
			TimeLeftWarp = this.gameObject.transform.FindChild("timeChoice/LeftTimePanel/ScrollView/UIGrid/UIWrapContent0").gameObject;
			
			InitWrapContent(TimeLeftWarp,true);
			
			// Until a row is centered, the begin string is the start date itself, in the same
			// format the labels use.
			_strBeginTime = _dateStartTime.ToString("yyyy/MM/dd");
			
			Debug.Log("123123");
		}
		
		if( TimeRightPanel == null )
		{
			TimeRightPanel = this.gameObject.transform.FindChild("timeChoice/RightTimePanel/ScrollView/UIGrid/UIWrapContent1").gameObject;
			
			InitWrapContent(TimeRightPanel,true);
			
			_strEndTime = _dateEndTime.ToString("yyyy/MM/dd");
		}
		
		GameObject obj = this.gameObject.transform.FindChild("BtnSelect").gameObject;
		
		UIEventListener.Get(obj).onClick = BtnOkClick;
		
		obj = this.gameObject.transform.FindChild("BtnX").gameObject;
		
		UIEventListener.Get(obj).onClick = BtnXClick;
	}
	
	private void ResetSession()
	{
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
		if( objRightSessionPanel != null )
		{
			objRightSessionPanel.transform.FindChild("ScrollViewType").gameObject.SetActive(false);
			objRightSessionPanel.transform.FindChild("ScrollViewIndex").gameObject.SetActive(false);
		}
	}
	
	public void Init(bool bChoceType)
	{
		_bChoiceType = bChoceType;
	}
	
	/// <summary>
	/// Hooks the wrap and centering callbacks only when those components are active and enabled,
	/// then writes each child's timeLab as the base date plus (i−1) days. With the start date seven
	/// days back, child 0 shows eight days back and child 1 the start date. The column is chosen by
	/// this object's own name, and _wrapScript and _uiCenter keep whichever column was passed last.
	/// </summary>
	private void InitWrapContent(GameObject objWrapContent,bool bTimeObj = false)
	{
		if( objWrapContent != null )
		{
			_wrapScript = objWrapContent.GetComponent<UIWrapContent>();
			
			if( _wrapScript != null && _wrapScript.isActiveAndEnabled )
			{
				_wrapScript.onInitializeItem = OnUpdateItem;	
			}
			
			
			_uiCenter = objWrapContent.GetComponent<UICenterOnChild>();
			
			if( _uiCenter != null && _uiCenter.isActiveAndEnabled )
			{
				_uiCenter.onCenter = OnCenterFinsh;	
			}
			
			int iCount = objWrapContent.transform.childCount;
			
			for( int i = 0; i < iCount; i++ )
			{
				UILabel uiLab = objWrapContent.transform.GetChild(i).FindChild("timeLab").GetComponent<UILabel>();
				
				if( bTimeObj )
				{
					if( objWrapContent.name.CompareTo("UIWrapContent0") == 0 )
					{
						uiLab.text = _dateStartTime.AddDays(i-1).ToString("yyyy/MM/dd");
						
						_listBeginLabTime.Add(uiLab);
					}
					else
					{
						uiLab.text = _dateEndTime.AddDays(i-1).ToString("yyyy/MM/dd");
						
						_listEndLabTime.Add(uiLab);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Columns are told apart by the centered row's parent name; any other parent only has its
	/// labels' scale reset. Resetting before scaling leaves just the centered label at 1.2.
	/// </summary>
	private void OnCenterFinsh(GameObject centeredObject)
	{
		if ( centeredObject == null )
		{
			return;	
		}
		
		Debug.Log("strChildObj " + centeredObject.transform.parent.name );
		
		UILabel uiLab = centeredObject.transform.FindChild("timeLab").GetComponent<UILabel>();
		
		if( centeredObject.transform.parent.name.CompareTo("UIWrapContent0") == 0 )
		{
			ResetLabSize(_listBeginLabTime);
			
			_strBeginTime = uiLab.text;
		}
		else if( centeredObject.transform.parent.name.CompareTo("UIWrapContent1") == 0 )
		{
			ResetLabSize(_listEndLabTime);
			
			_strEndTime = uiLab.text;
		}
		else
		{
			ResetLabSize(centeredObject.transform.parent);
		}
		
		centeredObject.transform.FindChild("timeLab").localScale = new Vector3(1.2f,1.2f,1.2f);
	}
	
	private void ResetLabSize(List<UILabel> listLab)
	{
		for( int i = 0; i < listLab.Count; i++ )
		{
			listLab[i].transform.localScale = Vector3.one;
		}
	}
	
	private void ResetLabSize(Transform objParent)
	{
		for( int i = 0; i < objParent.childCount; i++ )
		{
			objParent.GetChild(i).FindChild("timeLab").localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Relabels a recycled row as its column's base date minus realIndex+1 days, so realIndex 2 in
	/// the left column shows three days before the start date.
	/// </summary>
	private void OnUpdateItem (GameObject go, int index, int realIndex)
	{
		if( go.transform.parent.name.CompareTo("UIWrapContent0") == 0 )
		{
			Debug.Log("Index = " + index + "realIndex = " + realIndex);
			
			_listBeginLabTime[index].text = _dateStartTime.AddDays(-(realIndex+1)).ToString("yyyy/MM/dd");
		}
		else if( go.transform.parent.name.CompareTo("UIWrapContent1") == 0 )
		{
			_listEndLabTime[index].text = _dateEndTime.AddDays(-(realIndex+1)).ToString("yyyy/MM/dd");
		}
	}
	
	private void BtnXClick( GameObject obj )
	{
		_dateTime = DateTime.Now;
		
		this.gameObject.SetActive(false);
		this.enabled = false;
	}
	
	private void BtnOkClick(GameObject obj)
	{
		this.gameObject.SetActive(false);
		
		if(callBack != null)
		{
			// With zero-padded yyyy/MM/dd text, a positive string compare means the begin date is
			// later than the end; that case adds the hint before the callback runs.
			int iBegin = string.Compare(_strBeginTime,_strEndTime);
			
			if(iBegin > 0)
			{				
				screenHint();
				callBack(_strBeginTime,_strEndTime,string.Empty);
			}else{
				callBack(_strBeginTime,_strEndTime,string.Empty);
			}
		}
		
		this.enabled = false;
	}
	
	/// <summary>
	/// Places the hint prefab under the float panel at its origin with unit scale and removes it
	/// after 1.5 seconds.
	/// </summary>
	private void screenHint()
	{
		GameObject objWarming = Instantiate(Resources.Load("Prefabs/UI/Shared/ScreenHint")) as GameObject;
		
		objWarming.transform.parent = GameObject.Find("/UI Root/Panel-Float/").transform;
		
		objWarming.transform.localPosition = Vector3.zero;
		
		objWarming.transform.localRotation = Quaternion.identity;
		
		objWarming.transform.localScale = Vector3.one ;
		
		Destroy(objWarming,1.5f);
	}	
}
