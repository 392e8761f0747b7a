/*
 * Runs the in-game hunting HUD: the cannon multiplier popup and arrow keys, the per-shot value and
 * account labels, and a statistics chart that slides away and back. Setup has three stages. Start
 * only listens for CMD_LEVEL_LOADED. A load with parameter 2 runs InitData, which finds widgets by
 * scene path. The Init coroutine then waits for Main.gameInitDone, fetches the player and cannon
 * models, subscribes to money and chart events, and finally sets _initDone, which gates keyboard
 * input in Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HuntingUI : MonoBehaviour, EventManager.EventProcessInterface
{

    public UILabel RoomReward = null;
    public UISlider OwnerEnergy = null;

    public readonly int[] SPOT_OF_TIME = {5, 10, 15};
    public UISlider PlayerEnergy = null;
    UILabel Multiplier = null;
    public static UILabel shootValue = null;
    public static GameObject coinEndObj = null;
    public UILabel PlayerName = null;
    public UILabel RoomNo = null;
    public UILabel RoomMultiplier = null;
    public UILabel PlayerAccount = null;
    private PlayerModel _playerModel;
    private CannonModel _cannonModel;
    private Cannon _cannonData;

    //caption of cannon's lasting time
    public static float TIMEOUT_S = 300f;

    public static float t_start;

    public static GameObject timeOutNotice = null;
    public static GameObject notice = null;
    public enum CannonTimeoutState
    {
        Reminding,
        Counting,
    };
    public static global::CannonTimeoutState cannonTimeoutState = global::CannonTimeoutState.Counting;

    //statistic chart
    public const int NUM_OF_POINT = 16;
    public UILabel[] labelOfTime;
    public static float maxStat = 2f;
    public static float xStatSize = 15f;
    public static float yStatSize = 2f;
    public static GameObject statChart = null;
    public static GameObject statChartHide = null;
    public static GameObject statChartAnchor_bottomLeft = null;
    public static GameObject statChartAnchor_topRight = null;
    /// <summary>
    /// True while the chart is slid away; StatHide and StatShow only move the chart when this flag
    /// is in the matching state.
    /// </summary>
    private bool isHided = false;
    public List<long> statTime;
    public const int NUM_OF_TOP = 3;
    public List<UILabel> uilTops;
    public List<UISprite> uisTops;
    /// <summary>
    /// Counts outstanding hide requests while the chart is hidden; see HideOrShowStatChart for how
    /// it decides when the chart may return.
    /// </summary>
    int statusChangedCount = 0;


    /// <summary>
    /// Live clones of the multiplier popup; an empty list means the popup is closed, which is how
    /// MultiplierOnClick decides between building and destroying it.
    /// </summary>
    public List<GameObject> multiplierItems;

    /// <summary>
    /// Set only at the end of Init; Update returns early until then, so key presses cannot reach
    /// the still-unset models.
    /// </summary>
    private bool _initDone;

    static EventDelegate.Callback jc;
    // Use this for initialization
    void Start()
    {
        _initDone = false;
        EventManager.RegisterEvent(Evt.CMD_LEVEL_LOADED, this);
    }

    /**
     * 客户端开始更新时才调用InitData方法
     * 不要在Start方法中调用
     */
    public void InitData()
    {
        shootValue = GameObject.Find("/UI Root/Panel-UI/Window-Hunting/6 - CannonCombo/Bullet - Value/ValueNumber").GetComponent<UILabel>();

        Multiplier = GameObject.Find("/UI Root/Panel-UI/Window-Hunting/6 - CannonCombo/Button - Multiplier/Label - Multiplier").GetComponent<UILabel>();

        coinEndObj = GameObject.Find("/UI Root/Panel-UI/Window-Hunting/5 - PlayerAccount/AccountBG/CoinCenter");

        PlayerName = GameObject.Find("/UI Root/Panel-UI/Window-Hunting/5 - PlayerAccount/ProfileName").GetComponent<UILabel>();
        RoomNo = GameObject.Find("/UI Root/Panel-UI/Window-Hunting/5 - PlayerAccount/RoomNo").GetComponent<UILabel>();
        RoomMultiplier = GameObject.Find("/UI Root/Panel-UI/Window-Hunting/5 - PlayerAccount/RoomMultiplier").GetComponent<UILabel>();
        PlayerAccount = GameObject.Find("/UI Root/Panel-UI/Window-Hunting/5 - PlayerAccount/AccountNumber").GetComponent<UILabel>();

        statChart = GameObject.Find("/UI Root/Panel-UI/Window-Hunting/12 - Stat");
		statChartHide = GameObject.Find("/UI Root/Panel-UI/Window-Hunting").transform.FindChild ("16 - ArrowDown").gameObject;
        statChartAnchor_bottomLeft = GameObject.Find("/UI Root/Panel-UI/Window-Hunting/12 - Stat/BottomLeft");
        statChartAnchor_topRight = GameObject.Find("/UI Root/Panel-UI/Window-Hunting/12 - Stat/TopRight");
        statTime = new List<long>();
        // Each of the NUM_OF_TOP items adds two labels (Text0, Text1) and two line sprites (Line0,
        // Line1), so with 3 items six entries are appended to each list.
        for (int i = 0; i < NUM_OF_TOP; i++)
        {
            uilTops.Add(statChart.transform.FindChild("Items/Item " + i + "/Text0").gameObject.GetComponent<UILabel>());
            uilTops.Add(statChart.transform.FindChild("Items/Item " + i + "/Text1").gameObject.GetComponent<UILabel>());

            uisTops.Add(statChart.transform.FindChild("Items/Item " + i + "/Line0").gameObject.GetComponent<UISprite>());
            uisTops.Add(statChart.transform.FindChild("Items/Item " + i + "/Line1").gameObject.GetComponent<UISprite>());
        }

        labelOfTime = new UILabel[] { statChart.transform.FindChild("x1").GetComponent<UILabel>(), statChart.transform.FindChild("x2").GetComponent<UILabel>(), statChart.transform.FindChild("x3").GetComponent<UILabel>() };

        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        while (!Main.gameInitDone)
        {
            yield return null;
        }

        _playerModel = ModelMgr.GetModel<PlayerModel>();
        _cannonModel = ModelMgr.GetModel<CannonModel>();

        EventManager.RegisterEvent(Evt.DATA_UPDATE_INFO_MONEY, this);
        EventManager.RegisterEvent(Evt.CMD_SHOW_FLOAT_CHART, this);
        EventManager.RegisterEvent(Evt.CMD_HIDE_FLOAT_CHART, this);

        _initDone = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!_initDone)
        {
            return;
        }

        if (Input.GetKeyDown("up"))
        {
            MultiplierIncOnKey();
        }
        else if (Input.GetKeyDown("down"))
        {
            MultiplierDecOnKey();
        }
    }

    public void MultiplierOnClick()
    {
        if (Config.pause) return;
        if (multiplierItems.Count == 0)
        {
            // One clone per multiplier level is made from the template. Each is named by its index
            // so MultiplierItemOnClick can parse it back, labelled X plus the level, and stacked
            // 23 units higher per step: with three levels the items sit at +23, +46 and +69, each
            // tweening up from the template over 0.1 s.
            int[] result = _cannonModel.FetchCannonLeverNs();
            GameObject showObj = GameObject.Find("/UI Root/Panel-UI/Window-Hunting/6 - CannonCombo/Button - Multiplier")
                    .transform.FindChild("Button - MultiplierItem").gameObject;
            int nowPos = 0;
		    for (int i = 0; i < result.Length; i++)
		    {
			    GameObject objSrc = GameObject.Instantiate(showObj) as GameObject;
                objSrc.name = nowPos.ToString();
			    objSrc.transform.FindChild("UILabel").GetComponent<UILabel>().text = "X" + result[i].ToString() ;

                objSrc.transform.parent = showObj.transform.parent;
			    objSrc.transform.localPosition = showObj.transform.localPosition + new Vector3(0, 23 * (++nowPos), 0);
			    objSrc.transform.localScale = showObj.transform.localScale;
			    objSrc.SetActive(true);
                TweenPosition tp = objSrc.GetComponent<TweenPosition>();
                tp.duration = 0.1f;
                tp.from = showObj.transform.localPosition;
                tp.to = objSrc.transform.localPosition;
                tp.PlayForward();
                multiplierItems.Add(objSrc);
            }
            // The header goes one step above the last level (+92 with three levels) and carries a
            // fixed name that MultiplierItemOnClick checks for and ignores.
            GameObject showObjTop = GameObject.Find("/UI Root/Panel-UI/Window-Hunting/6 - CannonCombo/Button - Multiplier")
                    .transform.FindChild("Button - MultiplierItemTop").gameObject;
            GameObject objSrcTop = GameObject.Instantiate(showObjTop)as GameObject;
            objSrcTop.transform.FindChild("UILabel").GetComponent<UILabel>().text = "炮弹倍数";
            objSrcTop.name = "炮弹倍数";
            objSrcTop.transform.parent = showObjTop.transform.parent;
            objSrcTop.transform.localPosition = showObjTop.transform.localPosition + new Vector3(0, 23 * (++nowPos), 0); ;
            objSrcTop.transform.localScale = showObjTop.transform.localScale;
            objSrcTop.SetActive(true);
            TweenPosition tpTop = objSrcTop.GetComponent<TweenPosition>();
            tpTop.duration = 0.1f;
            tpTop.from = showObjTop.transform.localPosition;
            tpTop.to = objSrcTop.transform.localPosition;
            tpTop.PlayForward();
            multiplierItems.Add(objSrcTop);
		}
        else
        {
            for (int i = 0; i < multiplierItems.Count; i++)
            {
                GameObject.DestroyObject(multiplierItems[i]);
            }
            multiplierItems.Clear();
        }
    }

    public void MultiplierItemOnClick()
    {
        if (Config.pause) return;
        // A click on the header leaves the popup open; any other item's name is the level index
        // set in MultiplierOnClick, which int.Parse below relies on.
        if (UIButton.current.gameObject.name == "炮弹倍数") return;
        for (int i = 0; i < multiplierItems.Count; i++)
        {
            GameObject.DestroyObject(multiplierItems[i]);
        }
        multiplierItems.Clear();
        
        // Passes 0 with the picked index, where the key handlers pass 1 with a step of +1 or -1;
        // the labels then read back whatever level the model now holds.
        _cannonModel.UpdateCannonLeverN(0, int.Parse(UIButton.current.gameObject.name));

        Multiplier.text = "X" + _cannonModel.GetBulletLever();
        // The per-shot value is level times cost, so level 10 with cost 2 shows 20.
        shootValue.text = (_cannonModel.GetBulletLever() * _cannonModel.GetBulletCost()).ToString();
		        
    }
    public void MultiplierIncOnKey()
    {
        if (Config.pause) return;
        _cannonModel.UpdateCannonLeverN(1, 1);

        Multiplier.text = "X" + _cannonModel.GetBulletLever();
        shootValue.text = (_cannonModel.GetBulletLever() * _cannonModel.GetBulletCost()).ToString();
    }

    public void MultiplierDecOnKey()
    {
        if (Config.pause) return;
        _cannonModel.UpdateCannonLeverN(1, -1);

        Multiplier.text = "X" + _cannonModel.GetBulletLever();
        shootValue.text = (_cannonModel.GetBulletLever() * _cannonModel.GetBulletCost()).ToString();
    }

    /**
     * 隐藏统计图标
     */
    public void StatHideOnClick()
    {
        if (Config.pause) return;
        StatHide();
    }
    public void StatHide()
    {
        // A fresh TweenPosition is added on every call and later removed, either by the finish
        // callback or by a timed Destroy matching the 0.5 s duration.
        TweenPosition tp = statChart.AddComponent<TweenPosition>();
        tp.duration = 0.5f;
        if (!isHided)
        {
            isHided = true;
            statusChangedCount++;
            // Anchor offsets shift along with the 132-unit tween; StatShow restores 118 and 18, so
            // the two methods must keep these pairs in step.
            statChart.GetComponent<UIWidget>().topAnchor.absolute = -14;
            statChart.GetComponent<UIWidget>().bottomAnchor.absolute = -114;
            tp.from = statChart.transform.localPosition;
            tp.to = new Vector3(0, 132, 0) + statChart.transform.localPosition;
            // The chart is deactivated and the arrow shown only once the tween ends, so the slide
            // stays visible while it runs.
            EventDelegate.Add(tp.onFinished, delegate{
                statChart.SetActive(false);
                statChartHide.gameObject.SetActive(true);
                Destroy(tp);
            });
        }
        else
        {
            Destroy(tp, 0.5f);
        }
        tp.PlayForward();
    }
    /**
     * 显示统计图图标
     * */
    public void StatShowOnClick()
    {
        if (Config.pause) return;
        StatShow();
    }
    public void StatShow()
    {
        TweenPosition tp = statChart.AddComponent<TweenPosition>();
        tp.duration = 0.5f;
        if (isHided)
        {
            isHided = false;
            statusChangedCount--;
            statChart.GetComponent<UIWidget>().topAnchor.absolute = 118;
            statChart.GetComponent<UIWidget>().bottomAnchor.absolute = 18;
            tp.from = statChart.transform.localPosition;
            // The chart must be active before its tween plays, and the arrow is hidden at the
            // start rather than on finish, the reverse of StatHide.
            statChart.SetActive(true);
            statChartHide.gameObject.SetActive(false);
            tp.to = new Vector3(0, -132, 0) + statChart.transform.localPosition;
        }
        tp.PlayForward();
        Destroy(tp, 0.5f);
    }

    public void FutureFuctionOnClick()
    {
    }

	/// <summary>
	/// Hide requests nest. While visible, a hide calls StatHide, which sets the count to 1; a show
	/// does nothing. While hidden, a hide adds one, and a show subtracts one or, when the count is
	/// exactly 1, calls StatShow, which returns it to 0. So hide, hide, show keeps the chart hidden
	/// until a second show.
	/// </summary>
	public void HideOrShowStatChart(bool wanaHide){
		if(!isHided){
			if(wanaHide) StatHide();
		}else{
			if (wanaHide)
			{
				statusChangedCount++;
			}
			else if (statusChangedCount == 1)
			{
				StatShow();
			}
			else
			{
				statusChangedCount--;
			}
		}
	}

    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_LEVEL_LOADED:
                // Only a load parameter of 2 starts setup; the parameter must be a boxed int or
                // the cast throws.
                if ((int)param == 2)
                {
                    InitData();
                }
                break;
            case Evt.DATA_UPDATE_INFO_MONEY:
                UpdateInfoMoney();
                break;
			case Evt.CMD_HIDE_FLOAT_CHART:
				HideOrShowStatChart(true);
				break;
			case Evt.CMD_SHOW_FLOAT_CHART:
				HideOrShowStatChart(false);
				break;
        }
    }

    void UpdateInfoMoney()
    {
        PlayerAccount.text = ModelMgr.GetModel<RoomModel>().roomType == 5
            ? _playerModel.TryMoney.ToString() : _playerModel.Money.ToString();
    }
}
