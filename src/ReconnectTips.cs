/*
 * Holds a single reconnect handler: SetState, driven by bShowReconnect, marks the network as
 * disconnected, closes windows and, after 0.2 seconds, shows loading and asks HallCtrl to
 * reconnect.
 */
using UnityEngine;
using System.Collections;

public class ReconnectTips : MonoBehaviour
{
    private static ReconnectTips instance = null;
    
    public static ReconnectTips Instance
    {
        get
        {
            return instance;
        }
    }
    [HideInInspector]
    public bool bShowReconnect = false;
    private bool _bConnecting = false;

    private void Awake()
    {
        // Only the first instance to wake becomes the static Instance; later ones are ignored.
        if(instance == null)
        {
            instance = this;
        }
    }

    public void SetState()
    {
        if (Config.isException)
            return;

        if (bShowReconnect)
        {
            // _bConnecting prevents a second reconnect while one is pending, and it is cleared
            // only when SetState runs with bShowReconnect false.
            if(!_bConnecting)
            {
                _bConnecting = true;
                Network net = Utils.GetNetwork();
                net.SetConnectState(false);
                EventManager.PostEvent(Evt.WINDOW_CLOSE, null);
                Utils.GetMain().StartCoroutine(DelayPostEvent(0.2f));
            }
        }
        else
        {
            EventManager.PostEvent(Evt.DATA_LOADING, false);
            // bShowReconnect is false here, so this resets the guard and a later failure can
            // trigger a new reconnect.
            _bConnecting = bShowReconnect;
        }
    }

    private IEnumerator DelayPostEvent(float time)
    {
        yield return new WaitForSeconds(time);
        EventManager.PostEvent(Evt.DATA_LOADING, true);

        Reconnect_OnClick();
    }

    private void ExitGame_OnClick() 
    {
        Application.Quit();
    }

    private void Reconnect_OnClick()
    {
        ControlMgr.GetControl<HallCtrl>().Reconnect(0, null);
    }
}
