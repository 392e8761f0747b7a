/// <summary>
/// Gathers the string keys that name message fields, grouped roughly by login, fish spawning and
/// shots, hall announcements, player and room listings, rankings, scene summaries, jackpots and
/// tasks. Every member is a const string, so it is implicitly static and its value is copied into
/// each compiled caller. Changing one therefore needs a rebuild of every assembly that reads it.
/// Several constants share a value, so a key string alone does not tell which constant a field was
/// read through.
/// </summary>
public class NETFields
{
	/// <summary>
	/// Spelled with a capital S. C#'s plain string equality is ordinal and case-sensitive, so
	/// "timeStamp" and "timestamp" count as different keys.
	/// </summary>
	public const string TIMESTAMP                     = "timeStamp" ;

    public const string K_CLIENT_TIME                 = "clientTime"; // Login key. No specific usage.
    public const string K_ACCOUNT                     = "account"   ; // Login key. User account.
    public const string K_PASSWD                      = "password"  ; // Login key. Password.
    public const string K_DYN_TOKEN                   = "dynToken"  ;
    public const string K_PID                         = "productId" ;
    public const string K_PTOKEN                      = "clientkey" ; // Newly add. No specific usage.
    /// <summary>
    /// "mobileKey" is camel-case while K_PTOKEN's "clientkey" is all lower-case, and each is
    /// matched only exactly as written.
    /// </summary>
    public const string K_MOBILE_TOKEN                = "mobileKey" ;
    public const string K_VERSION                     = "clientVersion";
    public const string K_USERTYPE                    = "userType"  ;
    public const string K_USER_TOKEN                  = "usertoken" ;
    public const string K_RELOGIN                     = "relogin"   ; 
    /// <summary>
    /// Same value as K_HALL_ROOM_USERID and K_TASK_WINNER, so those three constants are
    /// interchangeable as keys. DBQueryFields.BILL_FIELD_USERID is "userid" and does not equal this
    /// under case-sensitive comparison.
    /// </summary>
    public const string K_USER_ID                     = "userId"    ;
    public const string K_USER_NAME                   = "userName"  ;
    public const string K_LOGIN_ID                    = "loginId"   ;
    public const string K_OPERTYPE                    = "opertype"  ;
    /// <summary>
    /// Shares "roomId" with K_HALL_ROOM_ID and K_HALL_INVEST_UNHUNTED_ROOMID, so which meaning
    /// applies depends on the message that carries it, not on the key.
    /// </summary>
    public const string K_ROOM_ID                     = "roomId"    ;
    /// <summary>
    /// Same string as K_HALL_PLAYER_INFO_CASH.
    /// </summary>
    public const string K_USER_CASH                   = "cash"      ;
    /// <summary>
    /// The key is "time", distinct from TIMESTAMP's "timeStamp" and K_CLIENT_TIME's "clientTime".
    /// </summary>
    public const string K_QUERY_TIME                  = "time"      ;

    /// <summary>
    /// Shares "fishs" with K_HALL_INVEST_UNHUNTED_FISHS.
    /// </summary>
    public const string K_FISHS                       = "fishs"     ;
    /// <summary>
    /// From here to K_CURVE_3D the keys are short upper-case tokens rather than camel-case words.
    /// They still compare as ordinary strings, so a mix-up such as "SID" for "BSID" or "FSID"
    /// compiles without complaint.
    /// </summary>
    public const string K_SPAWN_TIME                  = "ST"        ;
    public const string K_FISH_TYPE_ID                = "TID"       ;
    public const string K_FISH_SERIAL_ID              = "SID"       ;
    public const string K_FISH_HEALTH                 = "LF"        ;
    public const string K_TIME_TO_LIVE                = "TTL"       ;
    public const string K_CURVE                       = "CV"        ;
    /// <summary>
    /// "CV3D" is a separate key from K_CURVE's "CV" and is matched as a whole string, not as "CV"
    /// plus a suffix.
    /// </summary>
    public const string K_CURVE_3D                    = "CV3D"      ;
    public const string K_FISH_MATRIX                 = "fishMatrix";
    public const string K_NUMS                        = "nums"      ;
    public const string K_BL                          = "BL"        ;
    public const string K_FISH_PATHID                 = "fishPathID";
    public const string K_CBMS                        = "CBMS";
    public const string K_FIRE_TIME                   = "fireTime"  ;
    public const string K_CANNON_TID                  = "canTID"    ;
    public const string K_BULLET_SID                  = "BSID"      ;

    public const string K_LINE                        = "LN";
    public const string K_MRID                        = "MRID";

    public const string K_LEVER_N                     = "n";

    public const string K_ROBOT_USER                  = "robotUserId" ;
    public const string K_FISH_LIVE_TIME              = "fishLiveTime";
    public const string K_BULLET_LIVE_TIME            = "bulletLiveTime";

    public const string K_FSID                        = "FSID"      ; // Client terminate the fish. Client can ignore.
    public const string K_HIT_FSID_S                  = "hitFSIDs"  ; // Client ingore this.
    public const string K_MISS_FSID_S                 = "missFSIDs" ; // Client ingore this.
    public const string K_JACKPOT2                    = "jackpot2";

    public const string K_CANNON_COST                 = "cannonCost";
    /// <summary>
    /// The value "fishSerialId" differs from K_FISH_SERIAL_ID's "SID" and K_HALL_ROOM_FISHID's
    /// "fishId", so the three constants name three distinct fields.
    /// </summary>
    public const string K_FISHID                      = "fishSerialId";
    public const string K_FROM_LOGIN                  = "fromLogin" ;

    /// <summary>
    /// Camel-case "lastUpdateTime", whereas the K_HALL_ANN_INFO_ keys below are Pascal-case.
    /// K_HALL_ANN_INFO_UT's "UpdateTime" is therefore a different key, not a variant that would
    /// match.
    /// </summary>
    public const string K_HALL_ANN_LUT                = "lastUpdateTime" ;
    public const string K_HALL_ANN_INFO               = "annInfo"        ;
    public const string K_HALL_ANN_INFO_MSG           = "Msg"            ;
    public const string K_HALL_ANN_INFO_STICK         = "Stick"          ;
    public const string K_HALL_ANN_INFO_UT            = "UpdateTime"     ;
    public const string K_HALL_ANN_INFO_REFRATE       = "RefreshRate"    ;

    public const string K_HALL_PLAYER_INFO            = "userInfo"   ;
    /// <summary>
    /// "nick" and K_HALL_PLAYER_INFO_NAME's "name" are separate keys, and "name" is also the value
    /// of K_SCENE_USERS_NAME.
    /// </summary>
    public const string K_HALL_PLAYER_INFO_NICK       = "nick"       ;
    public const string K_HALL_PLAYER_INFO_CASH       = "cash"       ;
    public const string K_HALL_PLAYER_INFO_TRYCASH    = "trycash"    ;
    public const string K_HALL_PLAYER_INFO_NAME       = "name"       ;
    
    public const string K_HALL_ROOM_GROUP             = "roomGroup"  ;
    public const string K_HALL_ROOM_GROUP_INFO        = "roomGroupInfo";
    public const string K_HALL_ROOM_GROUP_ONLINE_COUNTLIST = "roomGroupOnlineCountList";
    public const string K_HALL_ROOM_GROUP_ROOMBETX     = "roomBetX";
    /// <summary>
    /// Same value "roomIdList" as K_HALL_ROOM_ROOMIDLIST.
    /// </summary>
    public const string K_HALL_ROOM_GROUP_ROOMIDLIST  = "roomIdList"          ;
    /// <summary>
    /// "groupId" is not the same key as K_HALL_ROOM_ROOMGROUPID's "roomGroupId".
    /// </summary>
    public const string K_HALL_ROOM_GROUP_GROUPID     = "groupId"    ;
          
    public const string K_HALL_ROOM_ROOMGROUPID       = "roomGroupId" ;
    public const string K_HALL_ROOM_ROOMLIST          = "roomList"    ; 
    public const string K_HALL_ROOM_ID                = "roomId"      ;
    public const string K_HALL_ROOM_ESN               = "emptySeatNum";
    public const string K_HALL_ROOM_PARTYBONUS        = "partyBonus"  ;
    public const string K_HALL_ROOM_ENERGY            = "energy"      ;
    public const string K_HALL_ROOM_ENDTIME           = "endtime"     ;
    public const string K_HALL_ROOM_PARTYBONUSAWARD   = "partyBonusAward";

    public const string K_HALL_ROOM_ROOMIDLIST        = "roomIdList"  ;
    public const string K_HALL_ROOM_PLAYERLIST        = "playerList";

    public const string K_HALL_ROOM_SEATID            = "seatId"  ;
    public const string K_HALL_ROOM_USERID            = "userId"  ;

    public const string K_HALL_RANK_INFO              = "top10Info"  ;
    /// <summary>
    /// The value is spelled "dataType", so match on the string rather than on the constant's name.
    /// </summary>
    public const string K_HALL_RANK_DATETYPE          = "dataType"   ;
    /// <summary>
    /// "Sum" and K_HALL_GAME_ID's "GameId" are Pascal-case, unlike the camel-case "top10Info" and
    /// "data" beside them.
    /// </summary>
    public const string K_HALL_RANK_SUM               = "Sum"        ;
    public const string K_HALL_RANK_DATA              = "data"       ;
    public const string K_HALL_GAME_ID                = "GameId"     ;

    /// <summary>
    /// The K_HALL_INVEST_UNHUNTED_ keys are mostly generic words. "fishs", "betX", "type" and
    /// "roomId" each equal another constant's value elsewhere in this class.
    /// </summary>
    public const string K_HALL_INVEST_UNHUNTED_PAGENUM= "page"       ;
    public const string K_HALL_INVEST_UNHUNTED_PAGESIZE = "pageSize" ;
    public const string K_HALL_INVEST_UNHUNTED_FISHS  = "fishs"      ;
    /// <summary>
    /// "Id" has a capital I, so it matches neither "id" nor K_ROOM_FID's "FId".
    /// </summary>
    public const string K_HALL_INVEST_UNHUNTED_ID     = "Id"         ;
    public const string K_HALL_INVEST_UNHUNTED_BEX    = "betX"       ;
    public const string K_HALL_INVEST_UNHUNTED_TYPE   = "type"       ;
    public const string K_HALL_INVEST_UNHUNTED_BULLET = "bulletEarn" ;
    public const string K_HALL_INVEST_UNHUNTED_ROOMID = "roomId"     ;
    public const string K_HALL_INVEST_UNHUNTED_LIFE   = "life"       ;
    public const string K_HALL_INVEST_UNHUNTED_NUM    = "num"        ;
    public const string K_HALL_INVEST_UNHUNTED_HITUSER= "hitUser"    ;

    public const string K_HALL_ROOM_FISHID            = "fishId"     ;

    /// <summary>
    /// "type" is also K_HALL_INVEST_UNHUNTED_TYPE's value.
    /// </summary>
    public const string K_SCENE_INFO_TYPE             = "type"       ;
    public const string K_SCENE_SCENEID               = "sceneId"    ; // scene id push from server
    public const string K_SCENE_BG_IDX                = "clientSceneId"; // background id, client will handle it and update.
    /// <summary>
    /// All lower-case "scenelength", unlike the camel-case "sceneId" above.
    /// </summary>
    public const string K_SCENE_TIMER                 = "scenelength";
    public const string K_SCENE_BIG3                  = "big3"       ;
    public const string K_SCENE_BIG3_BALANCE          = "balance"    ;
    /// <summary>
    /// "cost" and "earn" here equal K_SCENE_USERS_COST and K_SCENE_USERS_EARN, so big3 and per-user
    /// entries use the same key strings.
    /// </summary>
    public const string K_SCENE_BIG3_COST             = "cost"       ;
    public const string K_SCENE_BIG3_EARN             = "earn"       ;
    public const string K_SCENE_BIG3_FISHID           = "fishId"     ;

    public const string K_SCENE_USERS                 = "users"      ;
    public const string K_SCENE_USERS_UID             = "uid"        ; // uid for one player in user summary.
    public const string K_SCENE_USERS_COST            = "cost"       ;
    public const string K_SCENE_USERS_EARN            = "earn"       ;
    /// <summary>
    /// "CashCost" and "CashEarn" are Pascal-case and distinct from the plain "cost" and "earn"
    /// keys.
    /// </summary>
    public const string K_SCENE_USERS_CASH_COST       = "CashCost"   ;
    public const string K_SCENE_USERS_CASH_EARN       = "CashEarn"   ;
    public const string K_SCENE_USERS_NAME            = "name"       ;
    public const string K_SCENE_USERS_PHOTOURL        = "photourl"   ;

    /// <summary>
    /// Three-letter upper-case keys that, like the rest, match only on the exact string.
    /// </summary>
    public const string K_GAME_REWARD                 = "GRD"        ;
    public const string K_PLAYER_ACCOUNT              = "PAT"        ;
    public const string K_JPBONUS_ENERGY              = "BON"        ;
    public const string K_ROOM_ENERGY                 = "REG"        ;

    public const string K_ROOM_CURRENT                = "Current"    ;
    public const string K_ROOM_FID                    = "FId"        ;
    public const string K_ROOM_LAST                   = "Last"       ;

    /// <summary>
    /// "betX" also serves as K_HALL_INVEST_UNHUNTED_BEX. "betXDiv" below is a separate key, not
    /// built from this one.
    /// </summary>
    public const string K_BETX                        = "betX"       ;
    public const string K_BETDIV                      = "betXDiv"    ;
    public const string K_ROOMTYPE                    = "roomType"   ;
    /// <summary>
    /// The key is "tickStartTime", which does not follow the constant's name.
    /// </summary>
    public const string K_ROOMSTARTTIME               = "tickStartTime"   ;

    /// <summary>
    /// "level" is shared with K_JP1_REWARD_LEVEL.
    /// </summary>
    public const string K_JP1_PRIZE                   = "bravo" ;
    public const string K_JP1_LEVEL                   = "level" ;

    /// <summary>
    /// A one-letter key, "j", matched only when the other side uses exactly that single character.
    /// </summary>
    public const string K_PARTYJP                     = "j";

    /// <summary>
    /// "prize" is shared with K_JP1_REWARD_PRIZE.
    /// </summary>
    public const string K_TASK_AWARD                  = "prize";
    public const string K_TASK_GOAL                   = "goal";
    public const string K_TASK_PROGRESS               = "huntedFish";
    /// <summary>
    /// K_TASK_WINNER reuses "userId", the same string as K_USER_ID.
    /// </summary>
    public const string K_TASK_WINNER                 = "userId";

    public const string K_RET                         = "ret";

    public const string K_MSG                         = "msg";
    /// <summary>
    /// "msg" is lower-case, while K_HALL_ANN_INFO_MSG is "Msg", so the two are different keys.
    /// </summary>
    public const string K_KEY                         = "key";

    public const string K_SHOOTSPEED                  = "cannonSpeed";

    /// <summary>
    /// "openarray" and "posarray" are all lower-case, unlike most of the camel-case keys here.
    /// </summary>
    public const string K_JP1_DRAW_SEQ                = "openarray";
    public const string K_JP1_DRAW_LOC                = "posarray";
    public const string K_JP1_OPEN_END_FLG            = "end"; // openShell flag end or not. Last 2.
    public const string K_JP1_OPEN_SHELL_POS          = "pos"; // First kaigui pos.

    /// <summary>
    /// "userName" equals K_USER_NAME's value.
    /// </summary>
    public const string K_JP1_REWARD_NAME             = "userName";
    public const string K_JP1_REWARD_LEVEL            = "level";
    public const string K_JP1_REWARD_PRIZE            = "prize";
}
