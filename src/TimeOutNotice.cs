/*
 * Shows a countdown on this object's label and, when it reaches zero, returns the player to the
 * hall: it unpauses, clears all fish, sends an EnterHall packet and removes the notice. A click or
 * tap outside the UI, or the notice no longer being allowed, cancels it early by resetting the
 * cannon timeout state and removing the notice. ReconnectOnClick retries the server connection and
 * closes the notice on success.
 */
using UnityEngine;
using System.Collections;

public class TimeOutNotice : MonoBehaviour
{
    UILabel uil_seconds;
    public int seconds = 60;

    IEnumerator Start()
    {
        uil_seconds = gameObject.GetComponent<UILabel>();

        // With seconds at 60 the label shows 60 down to 0, one value per second, so the timeout
        // actions run about 61 seconds after start.
        while(seconds >= 0)
        {
            if(null == uil_seconds)
            {
                // Without a label the coroutine ends here and the timeout actions never run.
                yield break;
            }
            uil_seconds.text = ""+(seconds--);

            yield return new WaitForSeconds(1f);
        }

        Config.pause = false;
        ControlMgr.GetControl<ActiveFishCtrl>().ClearAllFishs();

        Hashtable tbl = Packing.EnterHall(0);
        Utils.GetNetwork().SendPacket(tbl);

        Remove();
    }

	void Update () 
    {
        if(!ControlMgr.GetControl<NoticeCtrl>().CanShowNotice())
        {
            HuntingUI.cannonTimeoutState = CannonTimeoutState.Counting;
            Remove();
        }

        if(!Input.GetButtonDown("Fire1") && !Input.GetButtonDown("Fire2"))
            return;

        if(Config.pause)
            return;

        // A click over an NGUI widget other than the fall-through target is left to the UI and
        // does not cancel the notice.
        if(null != UICamera.hoveredObject && UICamera.fallThrough != UICamera.hoveredObject)
            return;

        HuntingUI.cannonTimeoutState = CannonTimeoutState.Counting;
        Remove();
	}

    public void ReconnectOnClick()
    {
        bool is_ok = false;

        // A server address set by a server change takes priority over the default game server
        // address; both use the same port.
        if(Config.changeServerIp != null)
        {
            is_ok = Utils.GetNetwork().ReConnect(Config.changeServerIp, Config.gameServerPort);
        }
        else
        {
            is_ok = Utils.GetNetwork().ReConnect(Config.gameServerIp, Config.gameServerPort);
        }

        if(!is_ok)
        {
            Debug.LogError("[WindowLogin] Fail to ReConnect to server!");
            return;
        }

        if(HuntingUI.timeOutNotice != null)
        {
            HuntingUI.t_start = 0f;
            Destroy(HuntingUI.timeOutNotice);
        }
    }
    
    void Remove()
    {
        // Clearing the shared reference after destroying it lets other code see that no notice is
        // showing.
        if(null != HuntingUI.timeOutNotice)
        {
            GameObject.Destroy(HuntingUI.timeOutNotice);
            HuntingUI.timeOutNotice = null;
        }
    }
}
