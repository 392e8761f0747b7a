/*
 * Receives callbacks that the native side sends to this component by method name and turns them
 * into login, reconnect or payment-return actions. bUnityOnBackGround links the calls: a pay
 * result sets it, and the next empty auth result outside scene 0 clears it without starting the
 * reconnect flow. Self points to the first instance whose Awake ran.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// unity3d 挂载组件，android 通过 unitySendmessge("GetAndroidMessage","OnWeChartAuthResult",jsb) 
/// </summary>

public class GetAndroidMessage : MonoBehaviour {
    private bool bUnityOnBackGround=false;
    public bool _bUnityOnBackGround
    {
        get { return bUnityOnBackGround; }
        set { bUnityOnBackGround = value; }
    }

    private static GetAndroidMessage self = null;
    public static GetAndroidMessage Self
    {
        get { return self; }
    }
    void Awake()
    {
        // Later instances leave Self pointing at the first one.
        if(self==null)
        {
            self = this;
        }
    }

    /// <summary>
    /// 第三方授权回调获取U3D场景值
    /// </summary>
    public void OnWeChartAuthResult(string strPayReasultInfo)
    {
        Debug.Log("Receive:" + strPayReasultInfo);
        try
        { 
            // An empty message in scene 0 fetches the user's authorization info through LoginView;
            // in any other scene it starts the reconnect flow unless a payment callback came
            // first.
            if(string.IsNullOrEmpty(strPayReasultInfo))
            {
                if(SceneManager.GetActiveScene().buildIndex == 0)
                {
                    //获取微信用户信息
                    LoginView.Instance.GetAuthInfoFromShareSDK();
                }
                else
                {
                    //快速登陆重连
                    if(!bUnityOnBackGround)
                    {
                        // Clears bullets through CannonView before putting ReconnectTips into its
                        // reconnect state.
                        ViewMgr.GetView<CannonView>().RemoveOtherBullet();
                        ReconnectTips.Instance.bShowReconnect = true;
                        ReconnectTips.Instance.SetState();
                    }
                    // The flag is cleared on both paths, so only the first resume after a payment
                    // skips reconnecting.
                    bUnityOnBackGround = false;
                }
            }
            else if(strPayReasultInfo.CompareTo("AppUnInstalled") == 0)
            {
                if(SceneManager.GetActiveScene().buildIndex == 0)
                {
                    LoginView.Instance.ShowLoginNotice("微信未安装,请安装微信后重试!", 3f);
                    LoginView.Instance.ShowLogin();
                    Debug.Log("微信未安装,请安装微信后重试");
                }
            }
        }
        catch(System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    /// <summary>
    /// 充值要求的中断
    /// </summary>
    public void OnWeChatPayResult(string strPayReasultInfo)
    {
        // Marks the app as away for payment so that the next empty auth result does not start a
        // reconnect; both pay callbacks post the same event with no payload.
        bUnityOnBackGround = true; 
        Debug.Log("Receive WeChatPayInfo:" + strPayReasultInfo);
        EventManager.PostEvent(Evt.CMD_PAY_RETURN_UNITY, null);
    }
    public void OnApplePayResult(string receipt)
    {
        bUnityOnBackGround = true;
        Debug.Log("Receive ApplePayInfo:" + receipt);
        EventManager.PostEvent(Evt.CMD_PAY_RETURN_UNITY, null);
    }
}
