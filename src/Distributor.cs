/*
 * Drains received text packets from the network every frame, decodes each as JSON and turns it
 * into game events keyed by its "op" number. Update pulls packets one at a time from
 * Network.GetRecvPacket until an empty string comes back, and passes each one to HandlePack.
 * HandlePack first forwards any "timeStamp" as a timer update, then maps the op code to an event
 * that carries the whole decoded table. When HandlePack returns false, Update disconnects from the
 * server and logs it. Packets that fail to decode, lack "op" or carry an unlisted op are ignored
 * and count as handled.
 */
using UnityEngine;
using System.Collections;

public class Distributor : MonoBehaviour {

	/// <summary>
	/// Looked up once in Start; while it is null, Update reads nothing.
	/// </summary>
	Network _network;
	/// <summary>
	/// Kept as a field and overwritten on each pass of the read loop, so it holds the last packet
	/// read.
	/// </summary>
	string recvPack = null;

	// Use this for initialization
	void Start ()
	{
		// Unity calls Start once before the first Update, so the network is resolved before any
		// read is tried.
		_network = Utils.GetNetwork();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// NetConnect.Read returns string.Empty when its queue is empty, so the loop ends once the
		// queue is drained. Every packet queued at that moment is handled in this one frame.
		while (_network != null && (recvPack = _network.GetRecvPacket ()).CompareTo (string.Empty) != 0) 
		{
			// Only op 10 makes HandlePack return false. Disconnecting does not clear the queue, so
			// any packets still queued are read and dispatched in the same loop.
			if (!HandlePack (recvPack)) 
			{
				_network.DisconnectFromServer ();
				Debug.LogError ("[Rx] Kicked out by server.");
			}
		}
	}

	//分发数据包
	static public bool HandlePack (string pack)
	{
        // The unboxing cast needs a JSON object at the top level. A valid top-level array or value
        // would throw InvalidCastException here instead of returning null.
        var js = (Hashtable)MiniJSON.JsonDecode(pack);
		// Text the decoder rejects gives null. It returns true so the connection is kept.
		if (js == null) { return true; }


		if (js.ContainsKey("timeStamp"))
		{
			// The unboxing cast only works if the decoder stored the number as a boxed double. The
			// cast to long drops the fraction, so 12345.7 becomes 12345.
			double dtime = (double)js["timeStamp"];
			long time = (long)dtime;
			// This is sent before the op switch, so timer listeners see the new time before any op
			// handler runs for the same packet.
			EventManager.SendEvent(Evt.TIMER_UPDATE, time);
		}
			
		if (js.ContainsKey("op"))
        {
            // The value goes through ToString and int.Parse, so an op stored as either a number or
            // a numeric string is accepted. A fractional or non-numeric op throws FormatException,
            // which escapes HandlePack and Update.
            switch (int.Parse(js["op"].ToString()))
            {
			case 502:
				// The decoded Hashtable itself is the event payload, so every listener for an op
				// gets the same instance.
				EventManager.PostEvent (Evt.NET_CMD_CREAT_ACCOUNT_BACK, js);
				break;

			// 登陆响应
			case 4:
                // The login response uses SendEvent, not PostEvent like most ops. Only the kick
                // case, op 10, does the same.
                EventManager.SendEvent(Evt.NET_CMD_LOGIN_BACK, js);
				break;
			 

			// 获取平台下各个游戏最新版本返回
			case 6:
                EventManager.PostEvent(Evt.NET_CMD_START_GAME_BACK, js);
				break;

			// 进入大厅响应
			case 402:
                EventManager.PostEvent(Evt.NET_CMD_HALL_ENTER_BACK, js);
				break;

			// 进入房间响应
			case 318:
                EventManager.PostEvent(Evt.NET_CMD_ROOM_ENTER_BACK, js);
				break;

			// 获取任务信息响应
			case 331:
                EventManager.PostEvent(Evt.NET_CMD_ROOM_MISSION_GET_INFO_BACK, js);
				break;

			// 完成任务响应
			case 333:
                EventManager.PostEvent(Evt.NET_CMD_ROOM_MISSION_FINISH_BACK, js);
				break;

			// 退出房间响应
			case 472:
				EventManager.PostEvent(Evt.NET_CMD_ROOM_QUIT_BACK, js);
				break;

			// 获取玩家信息响应
			case 408:
				EventManager.PostEvent(Evt.NET_CMD_HALL_PLAYER_INFO_GET_BACK, js);
				break;

			// 获取房间鱼类型列表
			case 414:
				EventManager.PostEvent(Evt.NET_CMD_HALL_FISH_TYPE_GET_BACK, js);
				break;

            // 礼金池
            case 2828:
                EventManager.PostEvent(Evt.CMD_NET_V_ROOM_ALMS_GET_BACK, js);
                break;

			case 1602:
				EventManager.PostEvent (Evt.NET_CMD_HALL_ANN_GET_BACK, js);
				break;

            case 462:
				EventManager.PostEvent(Evt.NET_CMD_HALL_ROOM_GROUP_LIST_GET_BACK, js);
				break;

			// 获取排行榜
			case 460:
				EventManager.PostEvent(Evt.NET_CMD_HALL_RANK_GET_BACK, js);
				break;

			// 获取房间列表
			case 464:
				EventManager.PostEvent(Evt.NET_CMD_HALL_ROOM_LIST_GET_BACK, js);
				break;

			case 466:
				EventManager.PostEvent(Evt.NET_CMD_HALL_ROOM_INFO_GET_BACK, js);
				break;

			case 386:
				EventManager.PostEvent(Evt.NET_CMD_ROOM_ONLINE_INFO_GET_BACK, js);
				break;

			case 468:
				EventManager.PostEvent(Evt.NET_CMD_HALL_ROOM_ENTER_BACK, js);
				break;

			case 482:
				EventManager.PostEvent(Evt.NET_CMD_HALL_FISHMGR_BUY_BACK, js);
				break;

			case 484:
				EventManager.PostEvent(Evt.NET_CMD_HALL_FISHMGR_AUTO_BUY_BACK, js);
				break;	

			// 领取奖励
			case 816:
				EventManager.PostEvent(Evt.NET_CMD_HALL_REWARD_GET_BACK, js);
				break;

			// 推送炮台信息
			case 304:
				EventManager.PostEvent(Evt.NET_CMD_PUSH_CANNON, js);
				break;

			// 推送捕鱼信息
			case 306:
				EventManager.PostEvent(Evt.NET_CMD_PUSH_FISH, js);
				break;
					
			case 308:
				EventManager.PostEvent(Evt.NET_CMD_PUSH_INFO, js);
				break;
			
			case 364:
				EventManager.PostEvent(Evt.NET_CMD_PUSH_SCENE_INFO, js);
				break;

			// 派对礼包信息
			case 810:
				EventManager.PostEvent(Evt.NET_CMD_PARTYJP_INFO, js);
				break;

			// 射击响应
			case 602:
				EventManager.PostEvent(Evt.NET_CMD_SHOOT_BACK, js);
				break;

			// 命中处理结果
			case 604:
				EventManager.PostEvent(Evt.NET_CMD_HIT_BACK, js);
				break;
					
			// 开关自动狩猎功能
			case 606:
				EventManager.PostEvent(Evt.NET_CMD_AUTOHUNTING_BACK, js);
				break;

			case 618:
				EventManager.PostEvent(Evt.NET_CMD_FISHING_AUTO_SHOOT_BACK, js);
				break;

			// 玩家被踢下线
			case 10:
				// The kick is raised with SendEvent before returning false, so listeners hear of
				// it before Update tears down the connection.
				EventManager.SendEvent(Evt.NET_CMD_KICK_BACK, js); 
				// This is the only path that returns false; every other case breaks out and
				// reaches the final return true.
				return false;	// 返回false以停止数据分派

			// 派对开始
			case 362:
				EventManager.PostEvent(Evt.NET_CMD_JP1_OPEN_BACK, js);
				break;
					
			// 派对奖池获奖广播
			case 814:
				EventManager.PostEvent(Evt.NET_CMD_JP1_REWARD_NOTICE, js);
				break;
					
			// 抄底事件响应消息
			case 608:
				EventManager.PostEvent (Evt.NET_CMD_BASKET_SET, js);
				break;
					
			case 610: // 查询鱼的归属
				EventManager.PostEvent (Evt.NET_QUERY_FISH_OWNER_BACK, js);
				break;

			case 1714:
				EventManager.PostEvent (Evt.NET_CMD_HALL_INVEST_UNHUNTED_GET_BACK, js);
				break;

			case 370:
				EventManager.PostEvent (Evt.NET_CMD_HALL_INVEST_FISHRTINFO_BACK, js);
				break;

			case 372:
				EventManager.PostEvent (Evt.NET_BOMB_HITFISHS_BACK, js);
				break;				

			case 374:
				EventManager.PostEvent (Evt.NET_BOMB_HITFISHS_SETTLE, js);
				break;

			case 616:
				EventManager.PostEvent (Evt.NET_BOMB_FISHING_SHOOT_BACK, js);
				break;
					
			case 1802:
				EventManager.PostEvent (Evt.NET_CMD_GAMBLING_BET_BACK, js);
				break;

			case 1806:
				EventManager.PostEvent(Evt.NET_CMD_GAMGLING_QUIT_BACK, js);
				break;

			// 转盘游戏
			case 812:
				EventManager.PostEvent(Evt.NET_CMD_TURNTABLE_GAME, js);
				break;

			case 2310: // 比赛状态查询应答
				EventManager.PostEvent(Evt.NET_CMD_TOURNAMENT_QUERY_BACK, js);
				break;

			case 486: // 比赛服登录后应答
				EventManager.PostEvent(Evt.NET_CMD_TOURNAMENT_ENTER_HALL_BACK, js);
				break;

			case 2318:	// 进房间通知
				EventManager.PostEvent(Evt.NET_CMD_TOURNAMENT_ROOM_ENTER_NOTIFY, js);
				break;

			case 2316: // 比赛进房间应答
				EventManager.PostEvent(Evt.NET_CMD_TOURNAMENT_ROOM_ENTER_BACK, js);
				break;

			case 2320:	// 比赛结算
				EventManager.PostEvent(Evt.NET_CMD_TOURNAMENT_MATCH_RESULT, js);
				break;
					
			case 2324:	// 比赛排名
				EventManager.PostEvent(Evt.NET_CMD_TOURNAMENT_MATCH_RANK, js);
				break;

			case 2312: // 比赛报名响应
				EventManager.PostEvent(Evt.NET_CMD_TOURNAMENT_REG_BACK, js);
				break;

			case 1304:
				EventManager.PostEvent (Evt.NET_CMD_JP1_WINPARTY_FISHBEATDEATH_BROADCAST, js);
				break;

			case 1308:
				EventManager.PostEvent (Evt.NET_CMD_PRIZE_MSG_BROADCAST, js);
				break;
					
			// 开启黑白喜五选一竞猜下注 响应
			case 1808:
				EventManager.PostEvent (Evt.NET_CMD_OP_MG_WHITE_BLACK_BET_BEGIN_BACK, js);
				break;

			// 转盘翻牌返回
			case 621:
				EventManager.PostEvent(Evt.RESULT_TURN_OVER, js);
				break;

            //钻石
            case 2806:
                EventManager.PostEvent(Evt.CMD_NET_V_HALL_DIAMONGS_GET_BACK, js);
                break;

            //道具类型
            case 2808:
                EventManager.PostEvent(Evt.CMD_NET_V_HALL_PROPTYPE_GET_BACK, js);
                break;

            //道具商城
            case 2810:
                EventManager.PostEvent(Evt.CMD_NET_V_HALL_PROPGOODS_GET_BACK, js);
                break;

            //购买
            case 2812:
                EventManager.PostEvent(Evt.CMD_NET_V_HALL_BUY_PROPGOODS_BACK, js);
                break;

            //设置赠送密码
            case 2814:
                EventManager.PostEvent(Evt.CMD_NET_HALL_SET_PRESENTPWD_BACK, js);
                break;

            //根据id查询昵称
            case 2816:
                EventManager.PostEvent(Evt.CMD_NET_GET_OTHER_USERINFO_BY_UID_BACK, js);
                break;

            //赠送道具
            case 2818:
                EventManager.PostEvent(Evt.CMD_NET_HALL_PRESENT_PROPGOODS_BACK, js);
                break;

            //获赠道具
            case 2820:
                EventManager.PostEvent(Evt.CMD_NET_HALL_GET_PRESENTGOODS_BACK, js);
                break;

            //常规背包
            case 2824:
                EventManager.PostEvent(Evt.CMD_NET_ROOM_BAG_GET_BACK, js);
                break;

            //提取常规商品临时背包礼品
            case 2822:
                EventManager.PostEvent(Evt.CMD_NET_HALL_DRAW_PRESENTGOODS_BACK, js);
                break;

            //领取救济金
            case 2826:
                EventManager.PostEvent(Evt.CMD_NET_V_HALL_DRAW_ALMS_BACK, js);
                break;

            //创建猎人房间
            case 2602:
                EventManager.PostEvent(Evt.CMD_NET_CREATE_PRIVATE_HUNTER_ROOM_BACK, js);
                break;

            //释放猎人房间
            case 2604:
                EventManager.PostEvent(Evt.CMD_NET_ROOM_FREE_HUNTER_ROOM_BACK, js);
                break;

            //猎人房间参与人员获取
            case 2830:
                EventManager.PostEvent(Evt.CMD_NET_HUNTER_ROOM_JOIN_GET_BACK, js);
                break;

            //创建猎人房间配置
            case 2832:
                EventManager.PostEvent(Evt.CMD_NET_CREATE_HUNTERROOM_CONFIG, js);
                break;

            //查询系统赠送道具
            case 2838:
                EventManager.PostEvent(Evt.CMD_NET_CHECK_SYS_PRESENT_PROPGOODS_BACK, js);
                break;

            //领取系统赠送礼包
            case 2840:
                EventManager.PostEvent(Evt.CMD_NET_DRAW_SYS_PRESENT_PROPGOODS_BACK, js);
                break;
					
			//玩家猜门选择应答
			case 2842:
                EventManager.PostEvent(Evt.CMD_NET_BOUTRY_CHOICE_BACK, js);
				break;

			//广播题目给玩家
			case 2844:
				EventManager.PostEvent(Evt.CMD_NET_BOUTRY__A_QUESTION_BACK, js);
				break;
					
			//广播回答结果
			case 2846:
				EventManager.PostEvent(Evt.CMD_NET_BOUTRY_B_ANSWER_BACK, js);
				break;

			//赢得小游戏应答
			case 2848:
				EventManager.PostEvent(Evt.CMD_NET_BOUTRY_B_ANSWER_END_BACK, js);
				break;

			//挑战小游戏再次扔球请求应答
			case 2850:
				EventManager.PostEvent(Evt.CMD_NET_BOUTRY_B_MINI_GAME_NEXT_BACK, js);
				break;
			case 116:
				// Op 116 is raised as the generic RECV_PKG event rather than a command-specific
				// one.
				EventManager.PostEvent(Evt.RECV_PKG, js);
				break;

            }
        }


		// Reached for every packet that has no "op", has an unlisted op, or has any op except 10.
		return true;
	}
}
