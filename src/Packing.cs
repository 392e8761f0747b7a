/*
 * Builds the request tables the client sends to the game server: each static method returns a new
 * Hashtable whose "op" entry picks the server command and whose other keys carry its arguments.
 * The builders keep no state and send nothing themselves. The exceptions are LoginTransfer,
 * LeaveTransRequest and SendKeepaliveTransfer, which call the transfer connection directly.
 * Optional fields use sentinels: a key such as "MRID", "robotUserId" or "fishSerialId" is added
 * only when its flag or argument asks for it, so the server sees the key missing rather than a
 * placeholder. Some codes are shared, such as 469 for both fast and private room entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Packing
{
    // 房间辅助类型: a fishing room seats four
    public enum ROOM_ASSIST_TYPE { FISHER = 4 }

    /// <summary>
    /// Account creation sends op 501 with the account and password exactly as given, and adds no
    /// version or product fields.
    /// </summary>
    public static Hashtable CreatAccount(string account, string passwd)
    {
        Hashtable retHashtable = new Hashtable {
            { "op", 501},
            {"account", account},
            {"password", passwd} };

        return retHashtable; 
    }

    /// <summary>
    /// No table is built here: the account and token go straight out through the transfer
    /// connection, and null is returned, so a caller that forwards the result has nothing to send.
    /// </summary>
    public static Hashtable LoginTransfer(string account ,string token ){
        Utils.GetNetworkTransfer().SendPacketTrans(account,token);
        return null;
    }
    /// <summary>
    /// Like LoginTransfer, this sends the leave request at once through the transfer connection and
    /// returns null.
    /// </summary>
    public static Hashtable LeaveTransRequest(string account ){
        Utils.GetNetworkTransfer().SendPacketTrans_HunterLeaveReq(account);
        return null;
    }

    /// <summary>
    /// The keepalive goes over the transfer connection. It is separate from Ping, which only builds
    /// an op 115 table for the main connection.
    /// </summary>
    public static void SendKeepaliveTransfer(){
        Utils.GetNetworkTransfer().SendPing();
    }

    //退出登录
    public static Hashtable LoginOut()
    {
        Hashtable retHashtable = new Hashtable { { "op", 7 } };

        return retHashtable;
    }

    //登录
    public static Hashtable Login(string account, 
        string passwd, 
        string pid, 
        string pidtoken,
		  bool bReConnect,
        string mobileToken = ""
        )
    {
        // The product id, client key, op and account are always present. The credential and the
        // optional fields are added below.
        Hashtable retHashtable = new Hashtable
        {
            { "productId", pid },
            { "clientkey", pidtoken },
            { "op", 3 },
            { "account", account }
        };
		// The same passwd argument goes under a different key. A first login sends it as
		// "dynToken" and a reconnect as "password", so the table never carries both.
		if(bReConnect == false)
		{
			retHashtable.Add("dynToken", passwd);
		}
		else
		{
			retHashtable.Add("password", passwd);
		}
        retHashtable.Add("clientVersion", Config.communicationVersion);
        
        // Any nonzero bRelogin adds "relogin" with the fixed value 2. At zero the key is left out.
        if (Utils.GetMain().bRelogin != 0)
        {
            retHashtable.Add("relogin", 2);
        }

        // The log line names only the account and pid, so the credential and client key stay out
        // of the log.
        Debug.Log("send login game: account:" + account + ",pid:" + pid);
        return retHashtable;
    }

    public static Hashtable StartGame(int userId, int loginId, int roomId)
    { 
        // The user, login and room ids pass through unchanged, and "opertype" is always 1.
        Hashtable retHashtable = new Hashtable
        {
            { "op", 5 },
            { "userId", userId },
            { "loginId", loginId },
            { "roomId", roomId },
            { "opertype", 1 }
        };

        return retHashtable;
    }

    //射击
    //const std::string SHOOT = "601";
    public static Hashtable Shoot(long fireTime, 
        int cannonId, 
        int leverN, 
        uint bulletId, 
        ArrayList line,
        bool inMatch,
        int matchRoomId = -1,
        int useID = -1)
    {
        // Short keys: "canTID" holds the cannon id, "n" the leverN value, "BSID" the bullet id,
        // and "LN" the line list, which is stored as the same ArrayList object.
        Hashtable retHashtable = new Hashtable
        {
            { "op", 601 },
            { "fireTime", fireTime },
            { "canTID", cannonId },
            { "n", leverN },
            { "BSID", bulletId },
            { "LN", line }
        };
        // matchRoomId is sent only when inMatch is true. With inMatch true and the default
        // argument, MRID goes out as -1.
        if(inMatch)
        {
            retHashtable.Add("MRID", matchRoomId);
        }
        // -1 is the no-robot sentinel. Passing useID 42 adds robotUserId 42, and the default
        // leaves the key out.
        if(useID != -1)
        {
            retHashtable.Add("robotUserId", useID);
        }
        return retHashtable;
    }

    //打中
    //const std::string HIT = "603";
    public static Hashtable Hit(
        uint bid, 
        uint blt, 
        ArrayList fishs,    
        bool inMatch,
        int matchRoomId = -1,
        int useID = -1)
    {
        // The bullet id uses the same "BSID" key as Shoot. It is sent with the bullet's live time
        // and the fish list as passed in.
        Hashtable retHashtable = new Hashtable
        {
            { "op", 603 },
            { "BSID", bid },
            {"bulletLiveTime", blt},
            { "fishs", fishs }
        };
        // The optional MRID and robotUserId follow the same rules as in Shoot.
        if(inMatch)
        {
            retHashtable.Add("MRID", matchRoomId);
        }
        if(useID != -1)
        {
            retHashtable.Add("robotUserId", useID);
        }
        return retHashtable;
    }

    //开屏
    //const std::string OPEN_SHELL = "361";
    public static Hashtable OpenShell(int pos)
    {
        // The screen position is sent as a plain int under "pos".
        Hashtable retHashtable = new Hashtable
        {
            { "op", 361 },
            { "pos", pos }
        };

        return retHashtable;
    }

    //心跳
    //const std::string _PING_ = "115";
    public static Hashtable Ping()
    {
        // Only the op code is sent; the heartbeat carries no payload.
        Hashtable retHashtable = new Hashtable
        {
            { "op", 115 }
        };

        return retHashtable;
    }

    //大厅信息
    //const std::string BAHP_GET_HALL_INFO_REQ = "411";
    public static Hashtable GetHallInfo()
    {
        // Built with Add rather than an initializer, but the result is the same single-entry
        // table.
        Hashtable hashtable = new Hashtable();
        hashtable.Add("op", 411);
        return hashtable;

    }

    //获取房间信息
    //const std::string BAHP_GET_ROOM_LIST_REQ = "463";
    public static Hashtable GetRoomList(int roomGroupId)
    {
        // The room list is asked for one room group at a time.
        Hashtable retHashtable = new Hashtable
        {
            { "op", 463 },
            { "roomGroupId", roomGroupId }
        };

        return retHashtable;
    }

    //获取房间详细信息
    //const std::string BAHP_GET_DETAILED_ROOM_INFO_REQ = "465";
    public static Hashtable GetDetailedRoomInfo(int roomGroupId, ArrayList roomIdList)
    {
        // roomIdList goes in as the caller's ArrayList object, so the caller should not change it
        // before the table is serialized.
        Hashtable retHashtable = new Hashtable
        {
            { "op", 465 },
            { "roomGroupId", roomGroupId },
            { "roomIdList", roomIdList }
        };

        return retHashtable;
    }

    //进入房间
    //const std::string BAHP_ENTER_ROOM_REQ = "467";

    public static Hashtable EnterRoom(
        int userId,
        int roomId,
        int seatId,
        int gameId = 0)
    {
        // seatId and gameId are cast to uint. In an unchecked context a negative seat such as -1
        // wraps to 4294967295 instead of failing.
        Hashtable retHashtable = new Hashtable
        {
            { "op", 467 },
            { "userId", userId },
            { "roomId", roomId },
            { "seatId", (uint)seatId },
            {"GameId", (uint) gameId}
        };

        return retHashtable;
    }

    public static Hashtable FastEnterRoom(
        int userId,
        uint roomGroupId)
    {
        // Fast entry shares op 469 with EnterPrivateRoom. This table has no "GameId" or
        // "offlinekey", which tells the two apart.
        Hashtable retHashtable = new Hashtable
        { 
            { "op", 469 },
            { "userId", userId },
            { "roomGroupId", roomGroupId }
        };

        return retHashtable;
    }

    public static Hashtable EnterPrivateRoom(
        int userId,
        string offlineKey,
        int gameId,
        uint roomGroupId = 0)
    {
        // Unlike EnterRoom, "GameId" stays an int here. roomGroupId defaults to 0, so a call with
        // no group still sends the key, with 0.
        Hashtable retHashtable = new Hashtable
        { 
            { "op", 469 },
            { "userId", userId },
            {"roomGroupId", roomGroupId},
            {"GameId", gameId},
            {"offlinekey", offlineKey}
        };

        return retHashtable;
    }

    //获得公告栏信息
    public static Hashtable GetAnnounceMsg(long lastRequestTime)
    {
        // The long timestamp is sent as its decimal string, so 1700 goes out as "1700", not as a
        // number.
        Hashtable retHashtable = new Hashtable
        { 
            { "op", 1601},
            {"lastUpdateTime", lastRequestTime.ToString()}
        };

        return retHashtable;
    }

    public static Hashtable GetRankMsg()
    {
        Hashtable retHashtable = new Hashtable { { "op", 459 } };

        return retHashtable;
    }

    public static Hashtable GetUserInfo()
    {
        Hashtable retHashtable = new Hashtable { { "op", 407 } };

        return retHashtable;
    }

    public static Hashtable GetRewardInfo()
    {
        Hashtable retHashtable = new Hashtable { { "op", 815 } };

        return retHashtable;
    }

    public static Hashtable AutoHuntingFishingSet(uint serialId = 0, int robotUserID = -1)
    {
        // Both arguments use sentinels: serialId 0 and robotUserID -1 each leave their key out. A
        // call with the defaults yields just {op: 617}.
        Hashtable retHashtable = new Hashtable { { "op", 617 } };
        if (serialId != 0)
        {
            retHashtable.Add("fishSerialId", serialId);
        }
        if (robotUserID != -1)
        {
            retHashtable.Add("robotUserId", robotUserID);
        }

        return retHashtable;
    }


    public static Hashtable AutoHuntingSet(ArrayList fishs, ArrayList nums,bool inMatch,int robotUserID = -1,int matchRoomId = -1)
    {
        Hashtable retHashtable = new Hashtable { { "op", 605 } };
        // "fishs" and "nums" are added together or not at all. They go in only when fishs has at
        // least one entry and nums is not null. The two lists' lengths are not compared.
        if ((fishs != null) && (fishs.Count > 0) && (nums != null))
        {
            retHashtable.Add("fishs", fishs);
            retHashtable.Add("nums", nums);
        }
        if (robotUserID != -1)
        {
            retHashtable.Add("robotUserId", robotUserID);
        }
        if(inMatch)
        {
            retHashtable.Add("MRID", matchRoomId);
        }
        return retHashtable;
    }

    public static Hashtable EnterHall(int bChangeRoom)
    {
        // "fromLogin" is always 0 here, and the caller's int is passed through as "changeroom".
        Hashtable retHashtable = new Hashtable { 
            { "op", 401 },
            { "fromLogin", 0},
            { "changeroom", bChangeRoom }
        };

        return retHashtable;
    }

    public static Hashtable ChangeRoomSeat(uint userId, uint roomId, uint changeSeatId)
    {
        // All three ids are uint, and "fromLogin" is fixed at 0, as in EnterHall.
        Hashtable retHashtable = new Hashtable { 
            { "op", 387 },
            { "fromLogin", 0},
            { "userId", userId},
            { "roomId", roomId},
            { "changeSeatId", changeSeatId}
        }; 

        return retHashtable;
    }

    public static Hashtable BasketUpdate(List<int> fishNumList)
    {
        Hashtable retHashtable = new Hashtable { { "op", 607 } };
        // The generic list is copied into an ArrayList in the same order, so [3, 0, 7] is sent as
        // [3, 0, 7].
        ArrayList fishNumArrayList = new ArrayList();
        for (int i = 0; i < fishNumList.Count; ++i)
        {
            fishNumArrayList.Add(fishNumList[i]);
        }

        retHashtable.Add("fishs", fishNumArrayList);

        return retHashtable;
    }

    public static Hashtable AutoBuy(float cash, float betX)
    {
        // Both amounts are sent as floats, unscaled.
        Hashtable retHashtable = new Hashtable { 
            { "op", 483 },
            { "cash", cash },
            { "betX", betX}
        };

        return retHashtable;
    }


    /*高级猎人列表*/
    //同步数据请求
    public static Hashtable UpdateHunterListReadFlg(int userId,int time)
    {
        // The user id and time are sent as given, under op 1719.
        Hashtable retHashtable = new Hashtable
        {
            {"op",1719},
            {"userId",userId},
            {"time",time}
            
        };
        return retHashtable;
    }
    public static Hashtable BuyFish(List<int> fishNumList, float betX)
    {
        // Unlike BasketUpdate, the counts go out as an int[] taken from the list, not as an
        // ArrayList.
        Hashtable retHashtable = new Hashtable { 
            { "op", 481 },
            { "fishNumList", fishNumList.ToArray() },
            {"betX", betX}
        };

        return retHashtable;
    }


    /*猎人特供*/
    public static Hashtable SubscribeRTFishInfo(int fishId, int state)
    {
        // The state value is passed through unchanged, next to the fish id.
        Hashtable retHashtable = new Hashtable {
            {"op", 1715},
            {"state", state},
            {"fishId", fishId} 
        };
        return retHashtable;
    }
    public static Hashtable GetUnhunted(int pageNum, int pageSize)
    {
        // Paging is set by the caller: "page" takes pageNum and "pageSize" takes pageSize, with no
        // range check.
        Hashtable retHashtable = new Hashtable {
            {"op", 1713},
            {"page", pageNum},
            {"pageSize", pageSize}
        };
        return retHashtable;
    }

    public static Hashtable PackSendBombFishs(int userId, int roomId, List<uint> fishs)
    {
        // The table carries the room id and the fish ids. The ids are copied into an ArrayList in
        // list order under "fishs".
        Hashtable retHashtable = new Hashtable
        {
            {"op", 371},
            { "roomId", roomId}
        };
        ArrayList fishsArray = new ArrayList();
        for (int i = 0; i < fishs.Count; ++i)
        {
            fishsArray.Add(fishs[i]);
        }

        retHashtable.Add("fishs", fishsArray);

        return retHashtable;
    }

    public static Hashtable GamblingGuess(int color, List<int> fishes, bool inMatch, int matchRoomId = -1)
    {
        // The color is turned into a boolean: 1 sends false, and any other value, such as 0 or 2,
        // sends true.
        Hashtable retHashtable = new Hashtable
        {
            {"op", 1801},
            { "choice", color== 1 ? false : true}
        };
        // The fish types are copied in order into "fishTypeList". MRID is added only when inMatch
        // is true, as in Shoot.
        ArrayList fishArray = new ArrayList();
        for (int i = 0; i < fishes.Count; ++i)
        {
            fishArray.Add(fishes[i]);
        }

        retHashtable.Add("fishTypeList", fishArray);
        if(inMatch)
        {
            retHashtable.Add("MRID", matchRoomId);
        }
        return retHashtable;
    }

    public static Hashtable GetGamblingGuessSatus(int iUserID, int iRoomId)
    {
        // The status query names the user and the room explicitly.
        Hashtable retHashtable = new Hashtable
        {
            {"op", 1807},
            {"userId", iUserID},
            { "roomId", iRoomId}
        };
        return retHashtable;
    }
    public static Hashtable GamblingQuit(bool inMatch, int matchRoomId = -1)
    {
        // Quitting sends only the op, plus MRID when inMatch is true.
        Hashtable retHashtable = new Hashtable
        {
            {"op",1805}
        };
        if(inMatch)
        {
            retHashtable.Add("MRID", matchRoomId);
        }
        return retHashtable;
    }
    /*打金赛*/
    public static Hashtable QueryTournamentInfo()
    {
        Hashtable retHashtable = new Hashtable
        {
            {"op",2309}
        };
        return retHashtable;
    }
    public static Hashtable SignUpTournament(uint id)
    {
        // Sign-up and cancel (2311 and 2313) both carry the match id under "matchId".
        Hashtable retHashtable = new Hashtable
        {
            {"op",2311},
            {"matchId",id}
        };
        return retHashtable;
    }
    public static Hashtable CancelTournament(uint id)
    {
        Hashtable retHashtable = new Hashtable
        {
            {"op",2313},
            {"matchId",id}
        };
        return retHashtable;
    }
    public static Hashtable TournamentEnterHall()
    {
        // The tournament hall request (485) carries no arguments.
        Hashtable retHashtable = new Hashtable
        {
            {"op",485}
        };
        return retHashtable;
    }
    public static Hashtable TournamentEnterRoom(uint mId)
    {
        // Room entry for a tournament uses op 487, unlike the normal 467 EnterRoom.
        Hashtable retHashtable = new Hashtable
        {
            {"op",487},
            {"matchId",mId}
        };
        return retHashtable;
    }
    /*鱼归属查询*/
    public static Hashtable QueryFishOwner(int uId, uint fId)
    {
        // The keys are the single letters "u" and "f", holding uId and fId.
        Hashtable retHashtable = new Hashtable
        {
            {"op",609},
            {"u", uId},
            {"f", fId}
        };
        return retHashtable;
    }
    //翻盘请求
    public static Hashtable RequestTurnOver(int userId,int roomId)
    {
        // The user and room ids are sent as given.
        Hashtable retHashtable = new Hashtable
        {
            {"op",620},
            {"userId",userId},
            {"roomId",roomId}
        };
        return retHashtable;
    }
    //fish bomb summon packing
    public static Hashtable PackBombFishStartShoot(Vector3 posToFlash,Vector3 posToU3D,int userId,int platform, int type)
    {
        Hashtable retHashtable = new Hashtable
        {
            {"op",615},
            {"platform",platform}
        };
        // Both positions are flattened into one list, first posToFlash and then posToU3D. For
        // example, (1,2,3) and (4,5,6) give [1,2,3,4,5,6].
        ArrayList position = new ArrayList();
        position.Add(posToFlash.x);
        position.Add(posToFlash.y);
        position.Add(posToFlash.z);
        position.Add(posToU3D.x);
        position.Add(posToU3D.y);
        position.Add(posToU3D.z);
        retHashtable.Add("pos", position);
        retHashtable.Add("userId", userId);
        // type is sent as text, so 3 goes out as "3", while userId stays numeric.
        retHashtable.Add("type",type.ToString());
        return retHashtable;
    }
    #region 商城

    //获取钻石基本信息
    public static Hashtable GetDiamonsBaseInfo()
    {
        // Each of the three base-info requests (2805, 2807, 2809) carries only its op.
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2805}
        };

        return retHashtable;
    }

    //获取道具基本信息
    public static Hashtable GetPropIntemBaseInfo()
    {
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2807}
        };
        return retHashtable;
    }

    //获取商城基本信息
    public static Hashtable GetGoodItemBaseInfo()
    {
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2809}
        };
        return retHashtable;
    }

    //请求购买商品
    public static Hashtable RequestBuyGoods(int propGoodsId, int num)
    {
        // The goods id and count are sent unvalidated; a zero or negative num passes through.
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2811},
            {"propGoodsId", propGoodsId},
            {"num", num}
        };
        return retHashtable;
    }

    //设置赠送密码和电话号码
    public static Hashtable SetPresentPasswAndPhoneNum(string presentPassw, string telephoneNum)
    {
        // The present password and phone number are sent as plain strings under "presentpwd" and
        // "telephone".
        Hashtable retHashtable = new Hashtable
        {
            { "op", 2813 },
            {"presentpwd", presentPassw},
            {"telephone", telephoneNum}
        };

        return retHashtable;
    }

    //通过用户ID请求用户信息 
    //通过ID查询其他用户的赠送信息
    public static Hashtable GetOtherUserInfoByUId(int uid)
    {
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2815},
            { "otheruserId", uid}
        };

        return retHashtable;
    }

    //赠送道具或物品
    public static Hashtable PresentPropGoods(int toUserId, string presentpwd, int propGoodId, int propNum)
    {
        // The receiver goes under the lowercase key "touserid". The present password is sent with
        // the goods id and count.
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2817},
            {"propGoodsId", propGoodId},
            {"num", propNum},
            {"presentpwd", presentpwd},
            {"touserid", toUserId}
        };

        return retHashtable;
    }

    //请求道具赠送记录
    public static Hashtable AskPresentGoods()
    {
        // Asking for the present history (2819) sends only the op.
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2819}
        };
        return retHashtable;
    }

    //请求公告通知
    public static Hashtable GetNoticeGood(int msgId)
    {
        // "MsgId" is capitalized. CheckNoticeGood uses the same key with op 2837.
        Hashtable retHashtable = new Hashtable
        {
            {"MsgId",msgId},
            {"op", 2839}
        };
        return retHashtable;
    }

    //请求公告通知列表状态
    public static Hashtable CheckNoticeGood(int msgId)
    {
        Hashtable retHashtable = new Hashtable
        {
            {"MsgId", msgId},

            {"op", 2837}
        };
        return retHashtable;
    }

    //14.获取赠送信息回复
    //流程6+4=10
    //表N+1 获取消息回复
    //op	必带	值：2821。
    //请求我的赠送信息
    public static Hashtable GetMyPresent(int messageId, int state)
    {
        // The message id is sent as "id" and the state value as "state".
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2821},
            {"id", messageId},
            {"state", state}
        };
        return retHashtable;
    }

    //点击亮了啊免费赠送
    public static Hashtable RequestLedAmlsMoney()
    {
        // The free-gift request carries only op 2825.
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2825}
        };
        return retHashtable;
    }

    #endregion

    #region 私人房间

    /*建立私人房间*/
    public static Hashtable CreatePrivateRoom(int _mode, float _bex, int minlimit, int _duration, float _charge = 0, int gameId = 1)
    {
        // The casts leave every value as it is. charge defaults to 0 and gameId to 1, so both keys
        // are always sent.
        Hashtable retHashtable = new Hashtable
        {
            { "op", 2601 },
            { "betx", (float)_bex}, 
            { "duration", (int)_duration },
            { "mode", (int)_mode}, 
            { "minlimit", (int)minlimit},
            { "charge", (float)_charge},
            {"GameId", gameId}
        };

        return retHashtable;
    }

    public static Hashtable GetJoinedOrCreatedRooms(int userId)
    {
        // Only the user id is sent; the server returns rooms that user joined or created.
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2829},
            {"userId", userId},
          
        };
        
        return retHashtable;
    }

	#endregion

    #region 挑战金币场
    // role: 1 出题, 2 猜题
    public static Hashtable BoutryChooseGameType(int role)
    {
        // The role number is passed straight through.
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2841},
            {"role", role}
        };
        return retHashtable;
    }

    // 出题: the bounty to guess
    public static Hashtable BoutryCreateQuestion(int number)
    {
        // The question's number is sent with op 2843.
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2843},
            {"number", number}
        };
        return retHashtable;
    }

    // 猜题输入中: -1 clears the input
    public static Hashtable BoutryAnswerQuestionIng(int number)
    {
        // Sent on each input change, so it can go out many times per round.
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2845},
            {"number", number}
        };
        return retHashtable;
    }

    /// <summary>
    /// The final answer uses the same "number" key as the in-progress op 2845, but with op 2847.
    /// </summary>
    public static Hashtable BoutryAnswerQuestionEnd(int number)
    {
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2847},
            {"number", number}
        };
        return retHashtable;
    }

    // 下一局/认输
    public static Hashtable BoutryStartSurrender()
    {
        // One op, 2849, is used for both next round and surrender, with no field telling them
        // apart.
        Hashtable retHashtable = new Hashtable
        {
            {"op", 2849}
        };
        return retHashtable;
    }
    #endregion
}
