/*
 * Fetches a room's game record over HTTP and stores it in GameRecordModel. A request starts either
 * because the hall asks about a room id, or because a free-hunter room ends in the room scene with
 * ret 0 and an offline key. GetGameRecord signs the room id, user id and timestamp with MD5, and
 * the coroutine fills the model from the JSON list and posts the show event. In the room scene, a
 * successful fetch also ends play by clearing the fish and leaving auto-hunting.
 */
using UnityEngine;
using System.Collections;

public class GameRecordCtrl : ControlBase ,EventManager.EventProcessInterface
{
   /// <summary>
   /// The scene build index that GameOver and the coroutine compare with Application.loadedLevel.
   /// </summary>
   private const int RoomSceneLevel = 2;

   private GameRecordModel _model;
   private PlayerModel _playerModel;
   private AutoFishingCtrl _atuoFinshingCtrl;
   private ActiveFishCtrl _activeFishCtrl;
   private string curOfflineKey = string.Empty;
   private string huntRoomId = string.Empty;


   public override void PostInit ()
   {
      _model = this.GetModel<GameRecordModel>();
      _playerModel = this.GetModel<PlayerModel>();
      _atuoFinshingCtrl = this.GetControl<AutoFishingCtrl>();
      _activeFishCtrl = this.GetControl<ActiveFishCtrl>();
      //游戏战况显示
      EventManager.RegisterEvent(Evt.CMD_NET_ROOM_GAME_OVER, this);
      EventManager.RegisterEvent(Evt.CMD_NET_ROOM_FREE_HUNTER_ROOM_BACK,this);
      EventManager.RegisterEvent(Evt.CMD_HALL_QUERY_ONE_ROOM_GAME_RECORD,this);
   }

   public void ProcessEvent (Evt evt, object param)
   {
      switch (evt) 
      {
      case Evt.CMD_NET_ROOM_FREE_HUNTER_ROOM_BACK:
         GameOver((Hashtable)param);
         break;

      case Evt.CMD_HALL_QUERY_ONE_ROOM_GAME_RECORD://点击打开盘口
         string roomId = (string)param;
         if(!string.IsNullOrEmpty(roomId))
         {
            GetGameRecord(roomId);
            Debug.Log("start query gameRecord roomId:"+roomId);
         }else
         {
            Debug.LogError("roomId is can't null when query gameRecord");
         }
         break;
      }
   }

   private void GameOver(Hashtable tbl)
   {
      // Game-over results that arrive outside the room scene are dropped.
      if (Application.loadedLevel != RoomSceneLevel) {
         return;
      }

      if(tbl == null) return;

      int ret = int.Parse(tbl["ret"].ToString());
      if(ret == 0)//结算成功
      {
         // Only a success that includes offlinekey stores the key and room id and fetches the
         // record.
         if(tbl.ContainsKey("offlinekey"))
         {
            curOfflineKey = tbl["offlinekey"].ToString();
            huntRoomId = tbl["hunterroomid"].ToString();

            GetGameRecord(huntRoomId);
            Debug.Log("private Room Gameover roomId:"+huntRoomId);
         }
      }else
      {
         Debug.LogError("game over faild!");
      }
   }

   //获取战况
   private void GetGameRecord(string roomId)
   {
      if(string.IsNullOrEmpty(roomId)) return;

      // The same values go into both the form and the signature builder, in the same order.
      WWWForm form = new WWWForm();
      System.Text.StringBuilder strB = new System.Text.StringBuilder();
      
      strB.Append(roomId);
      form.AddField("roomid", roomId);
      
      strB.Append (_playerModel.UserId);
      form.AddField("uid", _playerModel.UserId);
      
      int timeStamp = Utils.Time2Stamp(System.DateTime.Now);
      form.AddField("timestamp", timeStamp.ToString());
      
      strB.Append (timeStamp.ToString ());
      
      // The signature is the MD5 of roomId, then uid, then timestamp, then Config.strMd5Key, all
      // joined together. For example, room "R1", uid 42 and timestamp 123 give "R142123" followed
      // by the key. Changing the order changes the hash.
      string md5Single = PlayerModel.getMd5Hash (strB.Append(Config.strMd5Key).ToString());
      form.AddField("sign", md5Single);

      Debug.Log("[TX] GetGameRecord()");

      Utils.GetMain().StartCoroutine(SendGameRecordRequest(form));
   }

    IEnumerator SendGameRecordRequest(WWWForm form){
		Debug.Log ("[TX] SendGameRecordRequest()");

       string paramStr = System.Text.Encoding.Default.GetString(form.data);
	    // The form fields are sent as the query string of a GET request.
	    WWW www = new WWW (Config.httpAdress +Config._IpAdd+ ":" + Config.httpWebServerPort +
           "/Hunter/Index/combatrecord?"+paramStr);
		yield return www;

		if (!string.IsNullOrEmpty (www.error)) {
			Debug.LogError ("www in SendGameRecordRequest error:" + www.error);
			yield break;
		}
	
		Debug.LogWarning("[RX]" + www.text);
		
		try{
			Hashtable recData = MiniJSON.JsonDecode(www.text) as Hashtable;
			int errorCode = int.Parse(recData["errorCode"].ToString());
           
           // Clearing happens before errorCode is checked, so a failed reply leaves the record
           // list empty.
           _model.Clear();

			// Only errorCode 10000 is treated as success. Each list node must contain _id, order,
			// photourl, nick and md, or the parse throws into the catch.
			if(errorCode == 10000)
			{
				Hashtable data = recData["data"] as Hashtable;
				ArrayList list = data["list"] as ArrayList;

				for(int i = 0;i < list.Count;i++)
				{
					Hashtable node = list[i] as Hashtable;
					int id = int.Parse(node["_id"].ToString());
					
					int currentOrder = int.Parse(node["order"].ToString());
					string photoUrl = node["photourl"].ToString();
					Texture2D img = null;
					string userName = node["nick"].ToString();
					int currentMd = int.Parse(node["md"].ToString());
					
					GameRecord record = new GameRecord(id, currentOrder, photoUrl, img, userName, currentMd);
					
					_model.AddGameRecord(record);
				}
				
				EventManager.PostEvent(Evt.CMD_ROOM_SHOW_GAME_RECORD);
               //拿到战况的时候私人房间开始结算
               if (Application.loadedLevel == RoomSceneLevel) {
                  // Fish are sped up and cleared, and auto-hunting ends.
                  FinshGame();
               }
			}
			else
			{
				Debug.LogError("Get GameRecord fail! errorCode:" + errorCode);
			}
			
		}catch(System.Exception e){
			Debug.LogError("Exception in SendBandingAngentCodeRequest():" + e.ToString());
		}
	} 

    /// <summary>
    /// Called only after a record is fetched successfully while in the room scene.
    /// </summary>
    private void FinshGame()
    {
        _activeFishCtrl.SpeedupAndClearAllFishs();
        _atuoFinshingCtrl.QuitAutoHuntingMode();
    }

	//Debug 请求战况操作
	public void Test()
	{
		//测试时清空历史数据防止增加新数据
		_model.Clear();
		
		// Random.Range on ints leaves out the upper bound, so this makes 1 to 9 sample records
		// with md scores from -10000 to 999999.
		int i = Random.Range (1, 10);
		for(int j = 0;j < i;j++)
		{
            int id = 100 + j;
			int currentOrder = j + 1;
			string photoUrl = string.Empty;
			Texture2D img = null;
			string userName = "捕鱼小萌新" + j;
			int currentMd = Random.Range(-10000,1000000);
			
            GameRecord record = new GameRecord(id, currentOrder, photoUrl, img, userName, currentMd);
			_model.AddGameRecord(record);
		}
		EventManager.PostEvent(Evt.CMD_ROOM_SHOW_GAME_RECORD);
	}
}
