/// <summary>
/// Defines integer message codes, plus the string KEY. They are grouped by login, room and hall
/// queries, shooting and hits, jackpots, gambling, tournaments, private rooms, props and gifts, and
/// a question-and-answer mini game. Most requests pair with a reply named _BACK whose code is the
/// request plus one, for example V_HALL_ENTER 401 and V_HALL_ENTER_BACK 402. Some pairs and many
/// lone codes break that pattern, so replies should be looked up by name rather than computed. No
/// two int constants here share a value, and source order does not follow numeric order.
/// </summary>
public class NETOpcodes 
{
    /// <summary>
    /// The only string member, since every other constant in this class is an int.
    /// </summary>
    public const string KEY                                   = "op"   ;

    /// <summary>
    /// Value 1, separate from V_PING 115 and V_PING_BACK 116.
    /// </summary>
    public const int V_TRANS_KEEPALIVE                        =      1 ;
    /// <summary>
    /// Here the reply is not the request plus one: 131074 minus 69634 is 61440. A rule that adds
    /// one would give 69635, which no constant here has.
    /// </summary>
    public const int V_TRANS_LOGIN                            = 69634  ;
    public const int V_TRANS_LOGIN_BACK                       =131074  ;
    /// <summary>
    /// The hunter enter and leave codes run consecutively: 263441 enter, 263442 its reply, 263443
    /// leave, 263444 its reply.
    /// </summary>
    public const int V_TRANS_HUNTER_ENTER                     =263441  ;
    public const int V_TRANS_HUNTER_ENTER_BACK                =263442  ;
    public const int V_TRANS_HUNTER_LEAVE                     =263443  ;
    public const int V_TRANS_HUNTER_LEAVE_BACK                =263444  ;

    /// <summary>
    /// V_LOGIN 3 is a different code from V_TRANS_LOGIN 69634, and each pairs with its own reply, 4
    /// and 131074.
    /// </summary>
    public const int V_LOGIN                                  =      3 ; 
    public const int V_LOGIN_BACK                             =      4 ; 
    public const int V_START_GAME                             =      5 ; 
    public const int V_START_GAME_BACK                        =      6 ; 
    public const int V_LOGIN_OUT                              =      7 ; 
    /// <summary>
    /// No constant in this class has value 9, so V_KICK_BACK 10 has no request one below it.
    /// </summary>
    public const int V_KICK_BACK                              =     10 ;
    public const int V_PING                                   =    115 ;
    public const int V_PING_BACK                              =    116 ;
    /// <summary>
    /// Push codes 304, 306 and 308 are even, and no constant here sits one below any of them.
    /// </summary>
    public const int V_PUSH_CANNON                            =    304 ; 
    public const int V_PUSH_FISH                              =    306 ; 
    public const int V_PUSH_INFO                              =    308 ; 
    public const int V_ROOM_ENTER_BACK                        =    318 ; 
    /// <summary>
    /// These replies are odd, 331 and 333, so parity alone cannot tell a reply from a request.
    /// </summary>
    public const int V_ROOM_MISSION_GET_INFO_BACK             =    331;
    public const int V_ROOM_MISSION_FINISH_BACK               =    333;
    public const int V_PUSH_SCENE_INFO                        =    364; 
    public const int V_ROOM_GROUP_ONLINE_INFO                 =    385;
    public const int V_ROOM_GROUP_ONLINE_INFO_BACK            =    386; 
    /// <summary>
    /// 387 sits one past the 385/386 pair and is a separate request, not a reply.
    /// </summary>
    public const int V_ROOM_CHANGE_SEAT                       =    387; 

    public const int V_HALL_ENTER                             =    401 ;
    public const int V_HALL_ENTER_BACK                        =    402 ;
    public const int V_HALL_PLAYER_INFO_GET                   =    407 ;
    public const int V_HALL_PLAYER_INFO_GET_BACK              =    408 ;
    /// <summary>
    /// 411 and 414 are not a request and reply, and no constant here has value 412 or 413.
    /// </summary>
    public const int V_HALL_INFO_GET                          =    411 ;
    public const int V_HALL_FISH_TYPE_GET_BACK                =    414 ;
    public const int V_HALL_RANK_GET                          =    459 ;
    public const int V_HALL_RANK_GET_BACK                     =    460 ;
    public const int V_HALL_ROOM_GROUP_LIST_GET_BACK          =    462 ;
    public const int V_HALL_ROOM_LIST_GET                     =    463 ;
    public const int V_HALL_ROOM_LIST_GET_BACK                =    464 ;
    public const int V_HALL_ROOM_INFO_GET                     =    465 ;
    public const int V_HALL_ROOM_INFO_GET_BACK                =    466 ;
    public const int V_HALL_ROOM_ENTER                        =    467 ;
    public const int V_HALL_ROOM_ENTER_BACK                   =    468 ;
    /// <summary>
    /// No constant has 470 or 471, so 469 has no reply and 472 has no request beside it.
    /// </summary>
    public const int V_HALL_ROOM_FAST_ENTER                   =    469 ;
    public const int V_HALL_ROOM_QUIT_BACK                    =    472 ;
    /// <summary>
    /// Buy and auto-buy run as two adjacent pairs, 481/482 and 483/484.
    /// </summary>
    public const int V_HALL_FISHMGR_BUY                       =    481;
    public const int V_HALL_FISHMGR_BUY_BACK                  =    482;
    public const int V_HALL_FISHMGR_AUTO_BUY                  =    483;
    public const int V_HALL_FISHMGR_AUTO_BUY_BACK             =    484;
	
	/// <summary>
	/// 615/616 fall numerically between V_QUERY_FISH_OWNER_BACK 610 and V_FISHING_AUTO_SHOOT 617,
	/// though they are declared apart from that block.
	/// </summary>
	public const int V_BOMB_FISHING_SHOOT					  =    615;
	public const int V_BOMB_FISHING_SHOOT_BACK				  =    616;
	
    /// <summary>
    /// 810, 812 and 814 step by two with no odd partners, then 815/816 resume the plus-one pairing.
    /// </summary>
    public const int V_PARTYJP_INFO                           =    810;
    public const int V_PARTYJP_WIN                            =    812;
    public const int V_PARTYJP_WIN_BROADCAST                  =    814;

    public const int V_HALL_REWARD_GET                        =    815;
    public const int V_HALL_REWARD_GET_BACK                   =    816;
    public const int V_HALL_ANN_GET                           =    1601 ;
    public const int V_HALL_ANN_GET_BACK                      =    1602 ;

    /// <summary>
    /// 1713/1714 form a pair, while 1715 and 1719 stand alone.
    /// </summary>
    public const int V_HALL_INVEST_UNHUNTED_GET               =    1713 ;
    public const int V_HALL_INVEST_UNHUNTED_GET_BACK          =    1714 ;

    /// <summary>
    /// Starts with a lower-case v, as does v_HALL_NOTIFY_FISHSTATE_BACK. C# names are
    /// case-sensitive, so references must use this exact spelling.
    /// </summary>
    public const int v_HALL_SETFISHNOTIFY_STATE               =    1715 ;
    public const int V_HALL_INVEST_USERFISHS_READSTATE        =    1719 ;
    /// <summary>
    /// Value 370 lies in the 361 to 374 range of the shell and bomb codes, not near the 17xx codes
    /// around it.
    /// </summary>
    public const int v_HALL_NOTIFY_FISHSTATE_BACK             =     370 ;
    
    /// <summary>
    /// 1801/1802 and 1805/1806 are pairs, and no constant in this class has 1803 or 1804.
    /// </summary>
    public const int V_GAMBLING_BET                           =    1801;
    public const int V_GAMBLING_BET_BACK                      =    1802;
    public const int V_GAMBLING_QUIT                          =    1805;
    public const int V_GAMBLING_QUIT_BACK                     =    1806;

    public const int V_GAMBLING_MG_WHITE_BLACK_BET_BEGIN      =    1807;
    public const int V_GAMBLING_MG_WHITE_BLACK_BET_BEGIN_BACK =    1808;

    public const int V_CREATE_ACCOUNT                         =      501; 
    public const int V_CREATE_ACCOUNT_BACK                    =      502; 
    /// <summary>
    /// 601 through 610 form five consecutive pairs: shoot, hit, auto-hunting, basket and fish-owner
    /// query.
    /// </summary>
    public const int V_SHOOT                                  =      601; 
    public const int V_SHOOT_BACK                             =      602; 
    public const int V_HIT                                    =      603; 
    public const int V_HIT_BACK                               =      604;
    public const int V_AUTOHUNTING_SET                        =      605;
    public const int V_AUTOHUNTING_SET_BACK                   =      606;
    public const int V_BASKET_SET                             =      607;
    public const int V_BASKET_SET_BACK                        =      608;
    public const int V_QUERY_FISH_OWNER                       =      609;
    public const int V_QUERY_FISH_OWNER_BACK                  =      610;
    public const int V_FISHING_AUTO_SHOOT                     =      617;
    public const int V_FISHING_AUTO_SHOOT_BACK                =      618;
    /// <summary>
    /// The request here is even, 620, and its reply odd, 621, yet the reply is still the request
    /// plus one.
    /// </summary>
    public const int V_QUERY_TURN_OVER                        =      620;
    public const int V_QUERY_TURN_OVER_BACK                   =      621;
    /// <summary>
    /// Broadcast codes 1304 and 1308 have no request one below them.
    /// </summary>
    public const int V_WINPARTY_FISHBEATDEATH_BROADCAST       =     1304;
    public const int V_MSG_PRIZE_MSG_BROADCAST                =     1308;

    public const int V_OPEN_SHELL                             =    361;
    public const int V_OPEN_SHELL_BACK                        =    362;    

    /// <summary>
    /// 371/372 form a pair and 374 stands alone, with no constant at 373.
    /// </summary>
    public const int V_BOMB_HITFISHS                          =    371;
    public const int V_BOMB_HITFISHS_BACK                     =    372;
    public const int V_BOMB_HITFISHS_SETTLE                   =    374;

    /// <summary>
    /// 2313 has no 2314 reply in this class, and 2318, 2320 and 2324 are lone codes.
    /// </summary>
    public const int V_TOURNAMENT_QUERY					      =   2309;
    public const int V_TOURNAMENT_QUERY_BACK			      =   2310;
    public const int V_TOURNAMENT_REG					      =   2311;
    public const int V_TOURNAMENT_REG_BACK				      =   2312;
    public const int V_TOURNAMENT_CANCEL				      =   2313;
    /// <summary>
    /// The tournament hall codes 485 to 487 fall in the 4xx hall range, right after the
    /// fish-manager codes 481 to 484.
    /// </summary>
    public const int V_TOURNAMENT_ENTER_HALL                  =    485;
    public const int V_TOURNAMENT_ENTER_HALL_BACK             =    486;
    public const int V_TOURNAMENT_HALL_ENTER_MATCH 			  =    487;
    public const int V_TOURNAMENT_ROOM_ENTER			      =   2315;
    public const int V_TOURNAMENT_ROOM_ENTER_BACK		      =   2316;
    public const int V_TOURNAMENT_ROOM_ENTER_NOTIFY		      =   2318;
    public const int V_TOURNAMENT_MATCH_RESULT			      =   2320;
    public const int V_TOURNAMENT_MATCH_RANK			      =   2324;

    /// <summary>
    /// No constant has 2603, so 2604 stands without a request.
    /// </summary>
    public const int V_HALL_CREATE_PRIVATE_HUNTER_ROOM        =   2601;
    public const int V_HALL_CREATE_PRIVATE_HUNTER_ROOM_BACK   =   2602;
    public const int V_ROOM_FREE_HUNTER_ROOM_BACK             =   2604;


    /// <summary>
    /// Declared before the 2805 to 2840 codes though numerically after most of them, so rely on
    /// names, not position.
    /// </summary>
    public const int V_HALL_HUNTER_ROOM_JOIN_GET              =  2829;
    public const int V_HALL_HUNTER_ROOM_JOIN_GET_BACK         =  2830;

    public const int V_HALL_CREATE_HUNTERROOM_CONFIG          =  2832;

    /// <summary>
    /// From 2805 to 2822 the codes form nine consecutive request/reply pairs, each reply one above
    /// its request.
    /// </summary>
    public const int V_HALL_DIAMONGS_GET                      =  2805;
    public const int V_HALL_DIAMONGS_GET_BACK                 =  2806;

    public const int V_HALL_PROPTYPE_GET                      =  2807;
    public const int V_HALL_PROPTYPE_GET_BACK                 =  2808;

    public const int V_HALL_PROPGOODS_GET                     =  2809;
    public const int V_HALL_PROPGOODS_GET_BACK                =  2810;


    public const int V_HALL_BUY_PROPGOODS                     =  2811;
    public const int V_HALL_BUY_PROPGOODS_BACK                =  2812;

    public const int V_HALL_SET_PRESENTPWD                    =  2813;    
    public const int V_HALL_SET_PRESENTPWD_BACK               =  2814;
    public const int V_HALL_GET_OTHER_USERINFO_BY_UID         =  2815;
    public const int V_HALL_GET_OTHER_USERINFO_BY_UID_BACK    =  2816;
    
    public const int V_HALL_PRESENT_PROPGOODS                 =  2817;
    public const int V_HALL_PRESENT_PROPGOODS_BACK            =  2818;
    public const int V_HALL_GET_PRESENTGOODS                  =  2819;
    public const int V_HALL_GET_PRESENTGOODS_BACK             =  2820;
    public const int V_HALL_DRAW_PRESENTGOODS                 =  2821;
    public const int V_HALL_DRAW_PRESENTGOODS_BACK            =  2822;

    /// <summary>
    /// This pair uses the OP_ prefix instead of V_, so a search for V_ names alone will not find
    /// it.
    /// </summary>
    public const int OP_ROOM_BAG_GET                          =  2823;
    public const int OP_ROOM_BAG_GET_BACK                     =  2824;

    public const int V_HALL_DRAW_ALMS                         =  2825;
    public const int V_HALL_DRAW_ALMS_BACK                    =  2826;
    /// <summary>
    /// 2828 is a reply with no 2827 request in this class. 2829, right after it, begins the join
    /// pair declared earlier.
    /// </summary>
    public const int V_ROOM_ALMS_GET_BACK                     =  2828;

    /// <summary>
    /// Checking and drawing system gifts form two pairs, 2837/2838 and 2839/2840.
    /// </summary>
    public const int V_HALL_CHECK_SYS_PRESENT_PROPGOODS       =  2837;
    public const int V_HALL_CHECK_SYS_PRESENT_PROPGOODS_BACK  =  2838;
    public const int V_HALL_DRAW_SYS_PRESENT_PROPGOODS        =  2839;
    public const int V_HALL_DRAW_SYS_PRESENT_PROPGOODS_BACK   =  2840;

    /// <summary>
    /// 2841 to 2850 are five consecutive request/reply pairs.
    /// </summary>
    public const int V_BOUTRY_OP_ROOM_CHOICE                  =  2841;    
    public const int V_BOUTRY_OP_ROOM_CHOICE_BACK             =  2842;    
    public const int V_BOUTRY_OP_A_QUESTION                   =  2843;    
    public const int V_BOUTRY_OP_A_QUESTION_BACK              =  2844;    
    /// <summary>
    /// This pair uses the V_BOUTRYOP_ prefix rather than V_BOUTRY_, so name-based searches must
    /// include both prefixes.
    /// </summary>
    public const int V_BOUTRYOP_OP_B_ANSWERING                =  2845;
    public const int V_BOUTRYOP_OP_B_ANSWERING_BACK           =  2846;   
    public const int V_BOUTRY_OP_B_ANSWER_END                 =  2847;
    public const int V_BOUTRY_OP_B_ANSWER_END_BACK            =  2848; 
    public const int V_BOUTRY_OP_ROOM_MINI_GAME_NEXT          =  2849;
    public const int V_BOUTRY_OP_ROOM_MINI_GAME_NEXT_BACK     =  2850;
}
