/*
 * Fetches the player's game record list over HTTP and stores it in QueryGameRecordModel.
 * QueryMyGameRecord builds a signed form from the user id and the current timestamp, then starts
 * SendQueryGameRecordQuest as a coroutine on the object from Utils.GetMain. That coroutine sends
 * the form fields as a query string, parses the JSON reply, refills RoomList and posts
 * CMD_HALL_SHOW_QUERY_GAME_RECORD. The request starts on the CMD_HALL_QUERY_GAME_RECORD event or
 * on a direct call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class QueryGameRecordCtrl : ControlBase, EventManager.EventProcessInterface
{
    private PlayerModel _playerModel;
    private QueryGameRecordModel _model;

    public QueryGameRecordCtrl()
    {
    }

    public override void PostInit()
    {
        _playerModel = GetModel<PlayerModel>();
        _model = GetModel<QueryGameRecordModel>();
        EventManager.RegisterEvent(Evt.CMD_HALL_QUERY_GAME_RECORD, this);
    }

    public void ProcessEvent(Evt evt, object param)
    {
        switch (evt)
        {
            case Evt.CMD_HALL_QUERY_GAME_RECORD:
                {
                    QueryMyGameRecord();
                    break;
                }
        }
    }

    public void QueryMyGameRecord()
    {
        WWWForm _form = new WWWForm();
        StringBuilder strFormId = new StringBuilder();
        string uID = _playerModel.UserId.ToString();
        strFormId.Append(uID);
        _form.AddField("uid", uID);

		int timeStamp = Utils.Time2Stamp(DateTime.Now);
        _form.AddField("timestamp", timeStamp.ToString());
        //MD5 Encryption
        strFormId.Append(timeStamp.ToString());

        //group with
        string strSign = PlayerModel.getMd5Hash(strFormId.Append(Config.strMd5Key).ToString());
        _form.AddField("sign", strSign);

        Debug.Log("[TX] QueryMyGameRecord()");
        Utils.GetMain().StartCoroutine(SendQueryGameRecordQuest(_form));
    }

    IEnumerator SendQueryGameRecordQuest(WWWForm _form)
    {
        Debug.Log("[TX] SendQueryGameRecordQuest()");
        // The url-encoded form body is appended to the url, so the fields travel as a query string
        // on a GET request, not as a posted body.
        string paramStr = Encoding.Default.GetString(_form.data);
        string url = Config.httpAdress + Config._IpAdd + ":" + Config.httpWebServerPort
            + "/hunter/index/combatList?" + paramStr;
        using (WWW www = new WWW(url))
        {
            //Wait for download to complete
            yield return www;
            // A transport error only logs; no event is posted and the list keeps its old contents.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("www in SendQueryGameRecordQuest error:" + www.error);
                yield break;
            }
            Debug.Log("[RX]" + www.text);

            try
            {
                //json
                Hashtable inTbl = MiniJSON.JsonDecode(www.text) as Hashtable;
                int retStr = int.Parse(inTbl["errorCode"].ToString());
                // An errorCode of 10000 marks success, and any other value only logs.
                if (retStr == 10000)
                {
                    // The list is cleared before parsing, so a missing data block still ends with
                    // an empty list and the show event.
                    _model.RoomList.Clear();
                    Hashtable tmpData = inTbl["data"] as Hashtable;
                    if (tmpData != null)
                    {
                        ArrayList recordInfo = tmpData["list"] as ArrayList;
                        if (recordInfo != null && recordInfo.Count > 0)
                        {
                            for (int i = 0; i < recordInfo.Count; i++)
                            {
                                Hashtable tmpHt = recordInfo[i] as Hashtable;
                                QueryPrivateRoomInfo info = new QueryPrivateRoomInfo();
                                if (tmpHt.ContainsKey("roomid"))
                                {
                                    info.roomId = int.Parse(tmpHt["roomid"].ToString());
                                }
                                // When an entry has both keys, _id overrides roomid.
                                if (tmpHt.ContainsKey("_id"))
                                {
                                    info.roomId = int.Parse(tmpHt["_id"].ToString());
                                }
                                // The keys md, mid, time, nick and photourl are required. A
                                // missing one throws, and the catch below logs it, which leaves
                                // the entries added so far in RoomList and skips the show event.
                                info.md = int.Parse(tmpHt["md"].ToString());
                                info.mid = int.Parse(tmpHt["mid"].ToString());
                                info.time = int.Parse(tmpHt["time"].ToString());
                                info.nickName = tmpHt["nick"].ToString();
                                info.photoUrl = tmpHt["photourl"].ToString();
                                _model.RoomList.Add(info);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("data is null in SendQueryGameRecordQuest");
                    }
                    EventManager.PostEvent(Evt.CMD_HALL_SHOW_QUERY_GAME_RECORD, null);
                }
                else
                {
                    Debug.LogError("Get SendQueryGameRecordQuest fail! errorCode:" + retStr);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("error in SendQueryGameRecordQuest ex:" + ex);
            }
        }
    }
}
