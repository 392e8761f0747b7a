/*
 * MyShareContent pairs a ShareSDK ShareContent with a flag for the hall caller. ShareView receives
 * it through CMD_SHOW_SHARE_UI, stores it and shows the share window, and its two buttons pass the
 * stored content to ShareSDK for WeChat or WeChat Moments. The flag decides which close button is
 * visible and whether curtain events are posted on show and on hide, which keeps the enable and
 * disable calls paired. LevelInit builds the window once and connects OnSharResultHandler to the
 * ShareSDK component on the "SharSDK" object. That handler logs the outcome and sets a flag on
 * GetAndroidMessage.Self.
 */
using System.Collections;
using System.Collections.Generic;
using cn.sharesdk.unity3d;
using UnityEngine;
/// <summary>
/// Read-only pair of share content and caller flag, built by senders of CMD_SHOW_SHARE_UI.
/// </summary>
public class MyShareContent 
{
    ShareContent shareContent;
    bool isPublicCurtin;//是否是大厅调用的
    public MyShareContent(ShareContent _sharConent, bool _isPublic)
    {
        shareContent = _sharConent;
        isPublicCurtin = _isPublic;
    }
    public ShareContent ShareContent
    {
        get { return shareContent; }
    }
    public bool IsPublicCurtin
    {
        get { return isPublicCurtin; }
    }
}
public class ShareView : ViewBase
{
    GameObject _goShare;
    GameObject blueBgObject;//大厅会使用到蓝色背景
    GameObject greenBgObject;//游戏场次分享战绩会用到绿色背景;
    UIButton _weChatBtn;
    UIButton _weComments;
    UIButton _closeHallBtn;
    UIButton _closeRoomBtn;
    MyShareContent curentShareInfo;

    ShareSDK sharSdk;
    /// <summary>
    /// Passes scene levels 1, 2 and 4 to SetSceneLevel and subscribes to the show-share and
    /// window-close events.
    /// </summary>
    public override void PostInit()
    {
        List<int> lScene = new List<int>();
        lScene.Add(1);
        lScene.Add(2);
        lScene.Add(4);
        SetSceneLevel(lScene);
        EventManager.RegisterEvent(Evt.CMD_SHOW_SHARE_UI, this);
        EventManager.RegisterEvent(Evt.WINDOW_CLOSE, this);
    }

    protected override void LevelInit()
    {
        // Builds the window and its button wiring only once per view. Both close buttons run
        // HideShareUI.
        if (_goShare == null)
        {
            GameObject lgNotice = Resources.Load("Prefabs/UI/shared/Share") as GameObject;
            _goShare = GameObject.Instantiate(lgNotice) as GameObject;
            _goShare.transform.parent = GameObject.Find("UI Root/Panel-Compatible").transform;
            _goShare.transform.localScale = Vector3.one;
            _goShare.transform.localRotation = Quaternion.identity;
            _goShare.transform.localPosition = Vector3.zero;
            _goShare.gameObject.SetActive(false);

            _weChatBtn = _goShare.transform.FindChild("weChatBtn").GetComponent<UIButton>();
            EventDelegate.Add(_weChatBtn.onClick, WeChatButtonOnClick);
            _weComments = _goShare.transform.FindChild("commentsBtn").GetComponent<UIButton>();
            EventDelegate.Add(_weComments.onClick,WeChatCommentsButtonOnClick);
            _closeHallBtn = _goShare.transform.FindChild("clostBtn1").GetComponent<UIButton>();
            EventDelegate.Add(_closeHallBtn.onClick, HideShareUI);

            _closeRoomBtn = _goShare.transform.FindChild("clostBtn2").GetComponent<UIButton>();
            EventDelegate.Add(_closeRoomBtn.onClick, HideShareUI);

            blueBgObject = _goShare.transform.FindChild("bg1").gameObject;
            greenBgObject = _goShare.transform.FindChild("bg2").gameObject;
            greenBgObject.gameObject.SetActive(false);

            // The result handler is assigned, which replaces any earlier shareHandler on that
            // component.
            if (sharSdk==null)
            {
                GameObject sharGame = GameObject.Find("SharSDK");
                sharSdk = sharGame.GetComponent<ShareSDK>();
                sharSdk.shareHandler = this.OnSharResultHandler;
            }
          


        }
    }

    protected override void SafeProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {

            case Evt.CMD_SHOW_SHARE_UI:
                // The explicit cast throws if the parameter is of another type. A null parameter
                // skips showing the window but still clears the stored content.
                this.curentShareInfo = (MyShareContent)param;
                if (this.curentShareInfo != null) 
                {
                    ShowShareUI();
                }     
                break;

            case Evt.WINDOW_CLOSE:
                HideShareUI();
                break;
        }
    }

    protected override void LevelQuit()
    {
    }
    private void ShowShareUI() 
    {
        // If the window is already visible, nothing changes on screen, but the buttons will now
        // share the content stored just above.
        if (!_goShare.activeSelf)
        {
            // The loaded scene index picks the background: 4 gives green, any other index gives
            // blue.
            blueBgObject.gameObject.SetActive(Application.loadedLevel != 4);
            greenBgObject.gameObject.SetActive(Application.loadedLevel == 4);
            //根据来源不一样调整关闭按钮
            if (curentShareInfo.IsPublicCurtin) 
            {
                _closeHallBtn.gameObject.SetActive(true);
                _closeRoomBtn.gameObject.SetActive(false);
                EventManager.PostEvent(Evt.CMD_ENABLE_CURTAIN);
            }
            else 
            {
                _closeHallBtn.gameObject.SetActive(false);
                _closeRoomBtn.gameObject.SetActive(true);
            }
           
            _goShare.SetActive(true);
        }

    }
    private void HideShareUI() 
    {
        if (_goShare.activeSelf) 
        {

            // The curtain is removed only for content that was shown with the flag set, matching
            // the enable in ShowShareUI.
            if (curentShareInfo != null && curentShareInfo.IsPublicCurtin) 
            {
                EventManager.PostEvent(Evt.CMD_DISABLE_CURTAIN);
            }
            _goShare.SetActive(false);
        }

    }
    /// <summary>
    /// 微信好友共享
    /// </summary>
    void WeChatButtonOnClick()
    {
        //分享战绩内容
        if (curentShareInfo == null)
        {
            Debug.LogError("Share content is null!");
            return;
        }
        if (sharSdk==null)
        {
            Debug.LogError("sharSdk is null");
            return;
        }

        sharSdk.ShareContent(PlatformType.WeChat, curentShareInfo.ShareContent);
    }
    /// <summary>
    /// 微信朋友圈功能
    /// </summary>
    void WeChatCommentsButtonOnClick()
    {
        if (sharSdk==null)
        {
            Debug.LogError("sharSdk is null");
            return;
        }
        
        sharSdk.ShareContent(PlatformType.WeChatMoments,curentShareInfo.ShareContent);
    }

    /// <summary>
    /// 分享回调结果
    /// </summary>
    /// <param name="reqID"> 请求日志. </param>
    /// <param name="state"> 操作状态. </param>
    /// <param name="type"> 平台类型. </param>
    /// <param name="result"> 请求用户信息成功时返回的请求结果信息，数据结构为键值对类型的数据集合。. </param>
    void OnSharResultHandler(int reqID, ResponseState state, PlatformType type, System.Collections.Hashtable result)
    {
        // On success, a log line is written only when GetAuthInfo returns data for the platform.
        // On failure, the "stack" and "msg" entries of the result are logged.
        if (state == ResponseState.Success)
        {
            Hashtable successHashTable = sharSdk.GetAuthInfo(type);
            if (successHashTable != null) 
            {
                Debug.Log("Share sucess!");

            }
        }
        else if (state == ResponseState.Fail)
        {

            Debug.Log("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            Debug.Log("Share Error");
            Debug.Log("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.Log("cancel !");
            Debug.Log("Shar cancel");
        }
        // Runs after every outcome, whether success, failure, cancel or any other state.
        GetAndroidMessage.Self._bUnityOnBackGround = true;
}
}
