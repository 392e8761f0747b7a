/*
 * Date-range and session picker dialog built on NGUI wrap contents: two scrolling date columns and
 * one session column, whose centered item sets the begin date, end date or session value. Start
 * fills the date labels around today and wires the buttons, while OnEnable (through ResetSession)
 * shows the session view chosen by Init and Config.buyFish_onOff. Centering callbacks enlarge the
 * centered label and store its text. Pressing OK hides the dialog and passes the three strings to
 * callBack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class Calendar : MonoBehaviour
{
	DateTime _dateTime;
	public Action<string,string,string> callBack;
	GameObject TimeLeftWarp, TimeRightPanel;
	UIWrapContent _wrapScript;
	UICenterOnChild _uiCenter;
	/// <summary>
	/// _iIndexSession keeps this default until a session item is centered.
	/// </summary>
	string _strBeginTime, _strEndTime, _iIndexSession = Word.SINGLECENCH_I_PACKAGE;
	GameObject SessineRightWrap, objRightSessionPanel;
	bool _bChoiceType;
	/// <summary>
	/// Filled once in Start from the date wrap children, in child order, so OnUpdateItem can use
	/// the wrap's item index directly.
	/// </summary>
	List<UILabel> _listBeginLabTime = new List<UILabel>();
	List<UILabel> _listEndLabTime = new List<UILabel>();
	public DateTime DateResult
	{
		get{
			return _dateTime;
		}
	}
	// Use this for initialization
	void Start ()
	{
		_dateTime = DateTime.Now;
		if(TimeLeftWarp==null){
			TimeLeftWarp = transform.gameObject.transform.FindChild("timeChoice/LeftTimePanel/ScrollView/UIGrid/UIWrapContent0").gameObject;
			InitWrapContent(TimeLeftWarp, true);
			_strBeginTime = _dateTime.ToString("yyyy/MM/dd");
		}
		if(TimeRightPanel==null){
			TimeRightPanel = transform.gameObject.transform.FindChild("timeChoice/RightTimePanel/ScrollView/UIGrid/UIWrapContent1").gameObject;
			InitWrapContent(TimeRightPanel, true);
			_strEndTime = _dateTime.ToString("yyyy/MM/dd");
		}


		GameObject obj;
		obj = transform.gameObject.transform.FindChild("BtnSelect").gameObject;
		UIEventListener.Get(obj).onClick = BtnOkClick;
		obj = transform.gameObject.transform.FindChild("BtnX").gameObject;
		UIEventListener.Get(obj).onClick = BtnXClick;		
	}

	void ResetSession(){
		if(objRightSessionPanel == null){
			objRightSessionPanel = transform.gameObject.transform.FindChild("sessionChoice/RightSessionPanel").gameObject;
		}
		// Config.buyFish_onOff picks which index view is shown, and the wrap is looked up under
		// the view that is shown.
		if(Config.buyFish_onOff == 1){
			// _bChoiceType comes from Init, so Init has to run before the dialog is enabled for
			// the right view to show.
			if(_bChoiceType){
				objRightSessionPanel.transform.FindChild("ScrollViewType").gameObject.SetActive(true);
				objRightSessionPanel.transform.FindChild("ScrollViewIndex").gameObject.SetActive(false);
				SessineRightWrap = objRightSessionPanel.transform.FindChild("ScrollViewType/UIGrid/UIWrapContent3").gameObject;
			}else{
				objRightSessionPanel.transform.FindChild("ScrollViewType").gameObject.SetActive(false);
				objRightSessionPanel.transform.FindChild("ScrollViewIndex").gameObject.SetActive(true);
				SessineRightWrap = objRightSessionPanel.transform.FindChild("ScrollViewIndex/UIGrid/UIWrapContent2").gameObject;
			}
		}else{
			if(_bChoiceType){
				objRightSessionPanel.transform.FindChild("ScrollViewType").gameObject.SetActive(true);
				objRightSessionPanel.transform.FindChild("ScrollViewIndex2").gameObject.SetActive(false);
				SessineRightWrap = objRightSessionPanel.transform.FindChild("ScrollViewType/UIGrid/UIWrapContent3").gameObject;
			}else{
				objRightSessionPanel.transform.FindChild("ScrollViewType").gameObject.SetActive(false);
				objRightSessionPanel.transform.FindChild("ScrollViewIndex2").gameObject.SetActive(true);
				SessineRightWrap = objRightSessionPanel.transform.FindChild("ScrollViewIndex2/UIGrid/UIWrapContent2").gameObject;
			}
		}
		// On first activation OnEnable runs before Start, but the session wrap is initialised
		// without dates, so it does not need _dateTime yet.
		if(SessineRightWrap != null){
			InitWrapContent(SessineRightWrap);
		}
	}

	void OnEnable(){
		ResetSession();
	}
	
	void OnDisable(){
		if(objRightSessionPanel!=null){
			// All three views are hidden so the next ResetSession leaves only the chosen one
			// visible.
			objRightSessionPanel.transform.FindChild("ScrollViewType").gameObject.SetActive(false);
			objRightSessionPanel.transform.FindChild("ScrollViewIndex").gameObject.SetActive(false);
			objRightSessionPanel.transform.FindChild("ScrollViewIndex2").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Inits the choice session.
	/// </summary>
	/// <param name="bChoceType">If set to <c>true</c> is from hot then choice type session.</param>
	public void Init(bool bChoceType){
		_bChoiceType = bChoceType;
	}
	/// <summary>
	/// _wrapScript and _uiCenter are overwritten on every call; the callbacks are hooked only when
	/// the component is active and enabled.
	/// </summary>
	void InitWrapContent(GameObject objWrapContent, bool bTimeObj=false){
		if(objWrapContent!=null){
			_wrapScript = objWrapContent.GetComponent<UIWrapContent>();
			if(_wrapScript!=null && _wrapScript.isActiveAndEnabled){
				_wrapScript.onInitializeItem = OnUpdateItem;
			}
			_uiCenter = objWrapContent.GetComponent<UICenterOnChild>();
			if(_uiCenter!=null && _uiCenter.isActiveAndEnabled){
				_uiCenter.onCenter = OnCenterFinsh;
			}
			int wrapCount = objWrapContent.transform.childCount;
			for(int i=0; i<wrapCount; i++){
				UILabel lab = objWrapContent.transform.GetChild(i).FindChild("timeLab").GetComponent<UILabel>();
				if(bTimeObj){
					// Child i shows today plus (i-1) days, e.g. children 0, 1, 2 show yesterday,
					// today and tomorrow.
					lab.text = _dateTime.AddDays(i-1).ToString("yyyy/MM/dd");
					if(objWrapContent.name.CompareTo("UIWrapContent0")==0){
						_listBeginLabTime.Add(lab);
					}else{
						_listEndLabTime.Add(lab);
					}
				}
			}
		}
	}
	// -------------------------------------------------------------------------
	//  setting center on child gameobject
	// -------------------------------------------------------------------------
	/*
	 * in move scroll
	 * */
	void OnCenterFinsh(GameObject centeredObject){
		if(centeredObject==null){
			return;
		}
		Debug.Log("strChildObj "+centeredObject.transform.parent.name);
		UILabel centerLab = centeredObject.transform.FindChild("timeLab").GetComponent<UILabel>();
		// The parent wrap's name decides which value the centered label's text goes into; every
		// other sibling label is reset to scale 1 before the centered one is enlarged.
		if(centeredObject.transform.parent.name.CompareTo("UIWrapContent0")==0){
			ResetLabSize(_listBeginLabTime);
			_strBeginTime = centerLab.text;
		}else if(centeredObject.transform.parent.name.CompareTo("UIWrapContent1")==0){
			ResetLabSize(_listEndLabTime);
			_strEndTime = centerLab.text;
		}else if(centeredObject.transform.parent.name.CompareTo("UIWrapContent2")==0){
			ResetLabSize(centeredObject.transform.parent);
			_iIndexSession = centerLab.text;
		}else{
			ResetLabSize(centeredObject.transform.parent);
			_iIndexSession = centerLab.text;
		}
		centeredObject.transform.FindChild("timeLab").localScale = new Vector3(1.2f, 1.2f, 1.2f);
	}
	/// <summary>
	/// Uses the cached label list from the date wraps.
	/// </summary>
	void ResetLabSize(List<UILabel> listLab){
		for(int i=0; i<listLab.Count; i++){
			listLab[i].transform.localScale = Vector3.one;
		}
	}
	/// <summary>
	/// Walks the session wrap's children directly, because their labels are not cached.
	/// </summary>
	void ResetLabSize(Transform objParent){
		for(int i=0; i<objParent.childCount; i++){
			objParent.GetChild(i).FindChild("timeLab").localScale = Vector3.one;
		}
	}
	/*
     * in move scroll view move
     * */
	void OnUpdateItem(GameObject go, int index, int realIndex){
		if(go.transform.parent.name.CompareTo("UIWrapContent0")==0){
			Debug.Log("Index = "+index+"realIndex = "+realIndex);
			// realIndex r maps to today minus (r+1) days, e.g. realIndex 0 shows yesterday and
			// realIndex 2 shows three days ago.
			_listBeginLabTime[index].text = _dateTime.AddDays(-(realIndex+1)).ToString("yyyy/MM/dd");
		}else if(go.transform.parent.name.CompareTo("UIWrapContent1")==0){
			_listEndLabTime[index].text = _dateTime.AddDays(-(realIndex+1)).ToString("yyyy/MM/dd");
		}
	}
	void BtnXClick(GameObject obj){
		//close
		_dateTime = DateTime.Now;
		gameObject.SetActive(false);
		this.enabled = false;
	}
	void BtnOkClick(GameObject obj)
	{
		//close
		gameObject.SetActive(false);
		if(callBack!=null){
			// Both strings use a fixed zero-padded yyyy/MM/dd format, so a begin date that sorts
			// after the end date gives i > 0, and the hint is shown before the callback still
			// runs.
			int i = string.Compare(_strBeginTime, _strEndTime);
			if(i>0){
				screenHint();
				callBack(_strBeginTime, _strEndTime,_iIndexSession);
			}else{
				callBack(_strBeginTime, _strEndTime, _iIndexSession);
			}
		}
		this.enabled = false;
	}

	void screenHint () {
		GameObject hintGo = Instantiate(Resources.Load("Prefabs/UI/Shared/ScreenHint")) as GameObject;
		// The hint is parented under the floating UI panel and its local transform is reset, so it
		// appears centered at its prefab size; it is destroyed after 1.5 seconds.
		hintGo.transform.parent = GameObject.Find("/UI Root/Panel-Float/").transform;
		hintGo.transform.localPosition = Vector3.zero;
		hintGo.transform.localRotation = Quaternion.identity;
		hintGo.transform.localScale = Vector3.one;
		Destroy(hintGo, 1.5f);
	}
}
