/*
 * Shows the relief-money popup in the hall and in the single hunting scene, and keeps the player's
 * remaining relief count up to date from server replies. A LED_AMLS_MONEY event whose bool matches
 * the current scene makes InitHallData build a fresh popup from a prefab. In the hall the popup
 * shows text, a claim button and a quick-charge button, and a curtain is enabled. In hunting it
 * shows the amount, the remaining count and a shop button, placed by seat. The buttons,
 * window-close and curtain events, and leaving the level all destroy the popup through the single
 * _userAmlsMoneyObj field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;

public class UserAmlsMoneyView : ViewBase
{
    private PlayerCtrl _playerCtrl;
    private PlayerModel _playerModel;
    private GameObject _userAmlsMoneyObj;//渔场场景救济金对象
    private GameObject _hallAmlsMoneyObj;//大厅场景救济金对象
    private UILabel hallMoneyLabel;//大厅救济金提示值
    private UILabel hallAlsmNumLabel;//大厅救济金次数
    private UIButton hallAlsmOkBtn;//大厅领取按钮
    private UIButton quickCharge;//大厅的快速充值按钮
    private GameObject _huntAmlsMoneyObj;//房间救济金对象
    private UILabel huntMoneyLbl;//渔场救济金数值
    private UILabel huntNumLbl;//渔场救济金提示值
    private UIButton huntAlsmOkBtn;//渔场救济金领取按钮
    private UIButton shopBtn;//渔场商城按钮
    Vector3 originPos;
    /// <summary>
    /// Popup offsets for seats 0 to 3; for example, seat 2 places the hunting panel at (270, 180).
    /// </summary>
    private Vector3[] AmlsMoneyPos = new Vector3[] { new Vector3(-270.0f, -180.0f, 0.0f), new Vector3(270.0f, -180.0f, 0.0f), new Vector3(270.0f, 180.0f, 0.0f), new Vector3(-270.0f, 180.0f, 0.0f) };
    public UserAmlsMoneyView()
    {

    }
    public override void PostInit()
    {
        _playerCtrl = GetControl<PlayerCtrl>();
        _playerModel = GetModel<PlayerModel>();
        List<int> sceneLevelList = new List<int>();
        sceneLevelList.Add((int)SceneLevel.Hall);
        sceneLevelList.Add((int)SceneLevel.SingleHunting);
        // The view is active only in the Hall and SingleHunting scenes.
        SetSceneLevel(sceneLevelList);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);
        EventManager.RegisterEvent(Evt.CMD_DISABLE_CURTAIN, this);
        EventManager.RegisterEvent(Evt.LED_AMLS_MONEY, this);
        EventManager.RegisterEvent(Evt.CMD_NET_V_HALL_DRAW_ALMS_BACK, this);
        EventManager.RegisterEvent(Evt.CMD_NET_V_ROOM_ALMS_GET_BACK, this);
    }

    protected override void LevelInit()
    {
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {

        switch (evt)
        {
            case Evt.LED_AMLS_MONEY:
                // The parameter must be a bool: true requests the hall popup, false the hunting
                // popup. A request for the scene that is not loaded is ignored.
                bool isHall = (bool)param;

                if ((isHall && (int)Application.loadedLevel == (int)SceneLevel.Hall) || (isHall == false && (int)Application.loadedLevel == (int)SceneLevel.SingleHunting))
                {
                    InitHallData(isHall);
                }
                break;
            case Evt.CMD_NET_V_HALL_DRAW_ALMS_BACK:
                Hashtable netTableData = param as Hashtable;
                // Both reply handlers expect a "ret" code. Only a zero code with a "userInfo"
                // table updates the remaining relief count from "almsnumber"; other codes are
                // logged.
                int ret = int.Parse(netTableData["ret"].ToString());
                if (ret == 0)
                {
                    if (netTableData.ContainsKey("userInfo"))
                    {
                        Hashtable userInfo = netTableData["userInfo"] as Hashtable;
                        _playerModel.UserAlmsNumber = int.Parse(userInfo["almsnumber"].ToString());
                    }
                }
                else
                {
                    Debug.LogError("This amlsMoney is error! errorCode:" + ret.ToString());
                }
                break;
            case Evt.CMD_NET_V_ROOM_ALMS_GET_BACK:
                Hashtable data = param as Hashtable;
                int ctlRet = int.Parse(data["ret"].ToString());
                if (ctlRet == 0)
                {
                    if (data.ContainsKey("userInfo"))
                    {
                        Hashtable userInfo = data["userInfo"] as Hashtable;
                        _playerModel.UserAlmsNumber = int.Parse(userInfo["almsnumber"].ToString());
                    }
                }
                else
                {
                    Debug.LogError("This amlsNumber is error! errorCode:" + ctlRet.ToString());
                }
                break;
            case Evt.WINDOW_CLOSE:
                // Window and curtain events close the popup only in the hall; in hunting, only its
                // own buttons or leaving the level remove it.
                if (_userAmlsMoneyObj != null && (int)Application.loadedLevel == (int)SceneLevel.Hall) //判断是否是关闭大厅提示领取救济金的界面
                {
                    DestoryUserAmls();
                }
                break;

            case Evt.CMD_DISABLE_CURTAIN:
                if (_userAmlsMoneyObj != null && (int)Application.loadedLevel == (int)SceneLevel.Hall)
                {
                    DestoryUserAmls();
                }
                break;
        }
    }

    private void InitHallData(bool isHall)
    {
        bool canAmls = false;
        // The hall popup needs money below 1 and at least one remaining claim. A hunting request
        // always shows, and when no claims are left only the shop part is visible.
        if ((isHall && _playerModel.Money < 1 && _playerModel.UserAlmsNumber > 0) || (isHall == false))
        {
            canAmls = true;
            
        }
        if (canAmls)
        {
            // In the hall, this is always true after the check above. It matters only for the
            // hunting layout.
            bool bHasNum = _playerModel.UserAlmsNumber > 0 ? true : false;

            if (_userAmlsMoneyObj != null)
            {
                // Any existing popup is destroyed first, so each request builds a new instance
                // from the prefab.
                DestroyObject(_userAmlsMoneyObj);
                _userAmlsMoneyObj = null;
            }
            if (_userAmlsMoneyObj == null)
            {
                GameObject amlsMoneyObjTmp = Resources.Load("Prefabs/UI/Hall/UserAmlsMoney") as GameObject;
                _userAmlsMoneyObj = GameObject.Instantiate(amlsMoneyObjTmp) as GameObject;
                // Parented under "UI Root/Panel-Compatible" with scale, rotation and position
                // reset, so the prefab appears centered in that panel.
                _userAmlsMoneyObj.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
                _userAmlsMoneyObj.transform.localScale = Vector3.one;
                _userAmlsMoneyObj.transform.localRotation = Quaternion.identity;
                _userAmlsMoneyObj.transform.localPosition = Vector3.zero;
                _hallAmlsMoneyObj = _userAmlsMoneyObj.transform.FindChild("HallPanel").gameObject;
                _hallAmlsMoneyObj.gameObject.SetActive(isHall);
                if (isHall)
                {
                    quickCharge = _hallAmlsMoneyObj.transform.FindChild("QuickCharge").GetComponent<UIButton>();
                    quickCharge.onClick.Clear();
                    EventDelegate.Add(quickCharge.onClick, QuickChargeInHall);
                    // The hall text contains the relief amount and the remaining count from the
                    // model at the time the popup is built.
                    _hallAmlsMoneyObj.transform.FindChild("label").GetComponent<UILabel>().text = string.Format("[477FA3FF]您的金币不足!\n为了您能捕获更多的鱼,\n系统自动发放救济金[-] [06729A]{0}[-] [477FA3FF]金币,\n今日还可领取[-] [06729A]{1}[-] [477FA3FF]次![-]", _playerModel.UserAlmsMoney.ToString(), _playerModel.UserAlmsNumber.ToString());
                }
                else
                {
                    _hallAmlsMoneyObj.transform.FindChild("label").GetComponent<UILabel>().text = string.Format("[477FA3FF]您已破产,可以领取救济金[-] [06729A]{0}[-] [477FA3FF]金币\n今日还可以领取[-] [06729A]{1}[-] [477FA3FF]次[-]", _playerModel.UserAlmsMoney.ToString(), _playerModel.UserAlmsNumber.ToString());
                }
                hallMoneyLabel = _hallAmlsMoneyObj.transform.FindChild("money").GetComponent<UILabel>();
                hallMoneyLabel.gameObject.SetActive(false);
                hallAlsmNumLabel = _hallAmlsMoneyObj.transform.FindChild("num").GetComponent<UILabel>();
                hallAlsmNumLabel.gameObject.SetActive(false);
                hallAlsmOkBtn = _hallAmlsMoneyObj.transform.FindChild("Button").GetComponent<UIButton>();
                hallAlsmOkBtn.onClick.Clear();
                EventDelegate.Add(hallAlsmOkBtn.onClick, GetHallAlsmOkButtonOnClick);
                if (isHall)
                {
                    // The hall popup raises the curtain here; DestoryUserAmls sends the matching
                    // disable event in the hall.
                    EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN, null);
                }

#region OK
                _huntAmlsMoneyObj = _userAmlsMoneyObj.transform.FindChild("HuntingPanel").gameObject;
                _huntAmlsMoneyObj.gameObject.SetActive(!isHall);
                huntMoneyLbl = _huntAmlsMoneyObj.transform.FindChild("amls/money").GetComponent<UILabel>();
                huntMoneyLbl.text = string.Format("+{0}", _playerModel.UserAlmsMoney.ToString());
                // Read from the newly created instance each time, so it is the shop section's
                // position in the prefab.
                originPos = _huntAmlsMoneyObj.transform.FindChild("shop").transform.localPosition;
                huntNumLbl = _huntAmlsMoneyObj.transform.FindChild("amls/leftNum").GetComponent<UILabel>();
                huntNumLbl.text = _playerModel.UserAlmsNumber.ToString();
                huntAlsmOkBtn = _huntAmlsMoneyObj.transform.FindChild("amls/closbtn").GetComponent<UIButton>();
                huntAlsmOkBtn.onClick.Clear();
                // With claims left, the claim section is shown and bound, and the shop stays in
                // its prefab place. With none left, the claim section is hidden and the shop is
                // centered.
                if (bHasNum)
                {
                    _huntAmlsMoneyObj.transform.FindChild("amls").gameObject.SetActive(true);
                    EventDelegate.Add(huntAlsmOkBtn.onClick, HuntAmlsMoneyOkButtonOnClick);
                    _huntAmlsMoneyObj.transform.FindChild("shop").transform.localPosition = originPos;
                }
                else
                {
                    _huntAmlsMoneyObj.transform.FindChild("amls").gameObject.SetActive(false);
                    _huntAmlsMoneyObj.transform.FindChild("shop").transform.localPosition = Vector3.zero;
                }
              
                shopBtn = _huntAmlsMoneyObj.transform.FindChild("shop/closbtn").GetComponent<UIButton>();
                shopBtn.onClick.Clear();
                EventDelegate.Add(shopBtn.onClick, ShowShopMall);
                if (!isHall)
                {
                    int myId = _playerModel.SeatId;
                    // Seat ids 0 to 3 use AmlsMoneyPos; any other id centers the panel.
                    if (myId >= 0 && myId < 4)
                    {
                        _huntAmlsMoneyObj.transform.localPosition = AmlsMoneyPos[myId];
                    }
                    else
                    {
                        _huntAmlsMoneyObj.transform.localPosition = Vector3.zero;
                    }
                }
#endregion

            }
            _userAmlsMoneyObj.gameObject.SetActive(true);
        }
    }

    //大厅领取救济金按钮的回调
    private void GetHallAlsmOkButtonOnClick()
    {
        _playerCtrl.ledAmlsMoney();
        // The button is turned off before the popup is destroyed.
        hallAlsmOkBtn.enabled = false;
        DestoryUserAmls();
    }
    //大厅内的快充按钮为跳转到充值商城界面
    private void QuickChargeInHall()
    {
        DestoryUserAmls();
        // With diamonds the shop opens on the GoldCoints page, otherwise on GoldDiamonds.
        EventManager.PostEvent(Evt.HALL_SHOPPING_SHOW, _playerModel.UserDiamonds > 0 ? (int)Shop.GoldCoints : (int)Shop.GoldDiamonds);
    }

    private void HuntAmlsMoneyOkButtonOnClick()
    {
        _playerCtrl.ledAmlsMoney();
        huntAlsmOkBtn.enabled = false;
        DestoryUserAmls();
    }

    protected override void LevelQuit()
    {
        // Leaving the level removes the popup without posting the curtain event that
        // DestoryUserAmls sends.
        if (_userAmlsMoneyObj != null)
        {
            DestroyObject(_userAmlsMoneyObj);
            _userAmlsMoneyObj = null;
        }
    }
    //渔场显示商城按钮
    private void ShowShopMall()
    {
        EventManager.PostEvent(Evt.HALL_SHOPPING_SHOW,(int)Shop.GoldCoints);
        DestoryUserAmls();
    }

    /// <summary>
    /// 解除封印
    /// </summary>
    private void DestoryUserAmls()
    {
        // Requires _userAmlsMoneyObj to be set, since it is dereferenced below. The event paths
        // check it, and the button callbacks exist only on a live popup.
        if ((int)Application.loadedLevel == (int)SceneLevel.Hall)//大厅领取解除幕帘
        {
            EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN, null);
        }
        _userAmlsMoneyObj.gameObject.SetActive(false);
        DestroyObject(_userAmlsMoneyObj);
        _userAmlsMoneyObj = null;
    }
}
