/*
 * Binds the player's account to an agent code through an HTTP request signed with an MD5 hash. The
 * form is sent from a coroutine on Utils.GetMain(). The reply posts CMD_BANDING_AGENTCODE_BACK
 * with true on errorCode 10000 and false on any other code. A network error or an unparsable reply
 * is only logged and posts no event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AngencyCtrl : ControlBase, EventManager.EventProcessInterface
{
    PlayerModel _playerModel;
    TimerCtrl _timerCtrl;

    public AngencyCtrl()
    {
    }

    public override void PostInit()
    {
        _playerModel = GetModel<PlayerModel>();
        _timerCtrl = GetControl<TimerCtrl>();
    }

    public void ProcessEvent(Evt evt, object param)
    {

    }

    public void AskBandingAngencyCode(string agentId)
    {
        // A null or empty agent id returns without sending anything.
        if (string.IsNullOrEmpty(agentId))
        {
            return;
        }

        WWWForm form = new WWWForm();
        // The sign input takes each field value in the same order it is added to the form, so
        // reordering the fields changes the hash.
        System.Text.StringBuilder md5 = new System.Text.StringBuilder();

        form.AddField("username", _playerModel.AccessOpenID);
        md5.Append(_playerModel.AccessOpenID);

        form.AddField("agentid", agentId);
        md5.Append(agentId);

        int timestamp = Utils.Time2Stamp(System.DateTime.Now);
        form.AddField("timestamp", timestamp.ToString());
        md5.Append(timestamp.ToString());

        // Config.strMd5Key is appended last, after username, agentid and timestamp, and the whole
        // string is hashed for the sign field.
        string strLogRequest = PlayerModel.getMd5Hash(md5.Append(Config.strMd5Key).ToString());
        form.AddField("sign", strLogRequest);

        Debug.Log("[TX] SendBandingAngentCodeRequest()");
        Utils.GetMain().StartCoroutine(SendBandingAngentCodeRequest(form));
    }

    IEnumerator SendBandingAngentCodeRequest(WWWForm form)
    {
        Debug.Log("[TX] SendBandingAngentCodeRequest()");
        // The encoded form bytes become the query string of a GET request instead of a POST body.
        string paramStr = System.Text.Encoding.Default.GetString(form.data);
        string url = Config.httpAdress + Config._IpAdd + ":" + Config.httpWebServerPort + @"/Hunter/Index/bindAgent?" + paramStr;
        WWW www = new WWW(url);
        yield return www;

        // On a transport error the coroutine stops with no event, so listeners get no reply.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("www in SendBandingAngentCodeRequest error:" + www.error);
            yield break;
        }

        Debug.LogWarning("[RX]" + www.text);
        try
        {
            Hashtable dataObject = MiniJSON.JsonDecode(www.text) as Hashtable;
            int errorCode = int.Parse(dataObject["errorCode"].ToString());
            // Only 10000 counts as success; the data field is only logged.
            if (errorCode == 10000)
            {
                string strData = dataObject["data"].ToString();
                Debug.Log("bangding agentId:" + strData);
                EventManager.PostEvent(Evt.CMD_BANDING_AGENTCODE_BACK, true);
            }
            else
            {
                Debug.Log("Banding AngentCode fail! errorCode:" + errorCode);
                EventManager.PostEvent(Evt.CMD_BANDING_AGENTCODE_BACK, false);
            }
            yield break;
        }
        catch (System.Exception e)
        {
            Debug.LogError("Exception in SendBandingAngentCodeRequest(): Text:" + www.text + " Exception:" + e.ToString());
        }

    }


}
