/// <summary>
/// 类型
/// </summary>
public enum TipsType
{
    /// <summary>
    /// Members take consecutive values from zero, so MAX equals the count of tip kinds and can size
    /// arrays indexed by this enum; add new kinds above MAX.
    /// </summary>
    TIPS_START_GAME = 0,
    TIPS_MOUSE_HIT,
    TIPS_FISH_DETAIL,
    TIPS_DIMOND_FISH,
    TIPS_CHANGE_BET,
    TIPS_FISH_TRANSPARENT,
    TIPS_MINIMAP,
    TIPS_REPORT,
    TIPS_JAKPOT,
    TIPS_BOX,
    TIPS_LOCK,

    /// <summary>
    /// MAX stays last so it keeps matching the number of real tip kinds.
    /// </summary>
    MAX,
}

//登陆类型
public enum LoginType
{
    /// <summary>
    /// The explicit values of the first two members fix their numbers regardless of order; if these
    /// numbers are stored or sent, do not renumber them.
    /// </summary>
    EXTERNAL_LOGIN = 0,   //普通账户登陆
    QRCODE_LOGIN = 1,     //扫码登陆
    /// <summary>
    /// MAX is 2, the count of the two members above it. A loop up to MAX never reaches
    /// WECHARTLOGIN, which sits after it with value 3.
    /// </summary>
    MAX,                  
    /// <summary>
    /// Placed after MAX, this member is left out of any range that stops at MAX.
    /// </summary>
    WECHARTLOGIN,         //微信登陆
}

//街机游戏的状态
public enum HallState
{
    /// <summary>
    /// Values are implicit, starting at zero; inserting a member shifts every later value.
    /// </summary>
    Hall,
    PrivateRoom,
    ExcitedGame,
}

/// <summary>
/// 玩家场景切换
/// </summary>
public enum PlayerScene{
    /// <summary>
    /// 登录场景
    /// </summary>
    SCENE_LOGIN = 0,
    
    /// <summary>
    /// 大厅场景
    /// </summary>
    SCENE_HALL,

    /// <summary>
    /// 房间场景
    /// </summary>
    SCENE_ROOM,

    /// <summary>
    /// 比赛大厅
    /// </summary>
    SCENE_TOURNAMENT_HALL,

    /// <summary>
    /// 比赛房间
    /// </summary>
    SCENE_TOURNAMENT_ROOM,

    /// <summary>
    /// 资源加载中
    /// </summary>
    SCENE_LOADING,

    /// <summary>
    /// 捕鱼场景（场景序号）
    /// </summary>
    SCENE_FISH = 2,
}

/// <summary>
/// 分享日志
/// </summary>
public enum LogsType
{
    /// <summary>
    /// Implicit values zero to three; a stored or transmitted number depends on this order.
    /// </summary>
    Daily,
    Weekly,
    Monthly,
    Annually
}
/// <summary>
/// 比赛类型
/// </summary>
public enum TournamentType
{
    /// <summary>
    /// 全程赛
    /// </summary>
    Full,

    /// <summary>
    /// 场次赛
    /// </summary>
    Once,

    /// <summary>
    /// 重复场次赛
    /// </summary>
    Repeat,
}
/// <summary>
/// Normal is zero, so a default-initialised field or an unset value reads as Normal.
/// </summary>
public enum FishingMode {
    Normal,	
    Auto,	
};
public enum FishType
{
    /// <summary>
    /// normal is zero and is therefore the default for an uninitialised value of this type.
    /// </summary>
    normal,
    bombFish,
    big3Fish,
    ENRAGE_3,
};

// TCP接收标准透传消息
public enum RxTransferState {
	/// <summary>
	/// Starting at 1 keeps zero out of the valid states, so a default-initialised state field
	/// matches no member.
	/// </summary>
	READ_HEAD = 1, // 读包头
	/// <summary>
	/// Gets value 2, the state that follows once the header has been read.
	/// </summary>
	READ_PAYLOAD,  // 读包体
}


// 排行榜类型
public enum RankType {
	/// <summary>
	/// RichRank is fixed at zero; the members after it count up from there, so PrizeRank is 2.
	/// </summary>
	RichRank = 0,	// 财富榜
	ProfiyRank,		// 盈利榜
	/// <summary>
	/// PrizeRank has no comment of its own; its value is 2 from its position.
	/// </summary>
	PrizeRank,
};

public enum NoticeType {
    /// <summary>
    /// NOTICE_NONE is zero, so a default-valued notice type means no notice.
    /// </summary>
    NOTICE_NONE,    //空
	NOTICE_TEXT,	//文字
	NOTICE_ONE_BTN,	// 有一个按钮
	NOTICE_TWO_BTN,	// 有两个按钮
	NOTICE_CUSTOM,	// 自定义的类型
    NOTICE_SPRITE,  //带图的
};

// 事件通知事项列表
public enum Evt {
	// ----------- SYSTEM event ------------
	MOUSE_CLICK,		// 鼠标点击
	MOUSE_DRAG,			// 鼠标拖拽
	BattleStateChange,	// 斗地主期间的状态切换
	AttackDone,			// 攻击动画播放结束
	StoryStateChange,	// 剧情状态切换
	PlayPicDone,		// 剧情图片切换动画播放结束
	InitMap,			// 初始化大地图数据
	DisplayMap,			// 显示大地图界面
	HideMap,			// 隐藏大地图界面
	EnterScene,			// 进入下一级场景（场景地图界面可见 或者 切换地图页面）
	ConfigFormation,	// 布置上阵
	FinishMap,			// 完成大地图初始化
	DisplayScene,		// 显示场景界面
	HideScene,			// 隐藏场景界面
    EnterTollgate,      // 进入关卡界面
    MAIN_WINDOW_DISPLAY, //准备显示主界面

	// ----------- NET event ------------
	//网络消息-------------
    NET_STATE_CONNECTED_TRANSFER,
    NET_STATE_LOGIN_TRANSFER,
    NET_STATE_TRANSFER_ENTER_SUCESS,
	NET_STATE_CONNECTED,
	NET_STATE_DISCONNECTED,
    NET_STATE_CONNECTED_NOTIFY,        
    NET_CMD_CREAT_ACCOUNT_BACK,	                                // 注册账号返回
	NET_CMD_LOGIN_BACK,		                                // 玩家登录返回
	NET_CMD_START_GAME_BACK,	                                // 尝试开始游戏返回
	NET_CMD_HALL_ENTER_BACK,	                                // 进入大厅返回
	NET_CMD_ROOM_ENTER_BACK,	                                // 进入房间返回
	NET_CMD_ROOM_QUIT_BACK,		                                // 离开房间返回
	NET_CMD_ROOM_MISSION_GET_INFO_BACK,                     // 任务进度信息返回
	NET_CMD_ROOM_MISSION_FINISH_BACK,                          // 完成任务返回

	/// <summary>
	/// The blank line does not restart numbering; this member continues from the one above.
	/// </summary>
	NET_CMD_PUSH_FISH,		                                // 推送鱼
	NET_CMD_PUSH_CANNON,	                                // 推送别人火炮信息
	NET_CMD_PUSH_INFO,		                                // 推送信息
	NET_CMD_PARTYJP_INFO,	                                        // 推送欢乐夺金亮具数
	NET_CMD_SHOOT_BACK,		                                // 子弹发射返回
	NET_CMD_HIT_BACK,		                                // 子弹碰撞返回
	NET_CMD_AUTOHUNTING_BACK,	                                // 自动捕猎
	NET_CMD_FISHING_AUTO_SHOOT_BACK,                                // 自动捕猎发射返回
	NET_CMD_KICK_BACK,		                                // 你被踢了
	NET_CMD_REMOTE_SERVER_DISCONNECTED,	                        // 远程服务器网络断连
	NET_CMD_PUSH_SCENE_INFO,	                                // 推送场景信息
	NET_CMD_JP1_OPEN_BACK,		                                // 普通开奖结果返回
	SHOW_CMD_JP1_REWARD_WINDOW,	                                // 开启奖池派奖
	NET_CMD_JP1_REWARD_NOTICE,	                        // 奖池派奖广播
	NET_CMD_JP1_WINPARTY_FISHBEATDEATH_BROADCAST,	            // 玩家赢得欢乐夺金击杀猎物
	NET_CMD_OP_MG_WHITE_BLACK_BET_BEGIN,                        //猜大小
	NET_CMD_OP_MG_WHITE_BLACK_BET_BEGIN_BACK,

    /// <summary>
    /// The comment on this member speaks of a client-to-server pull, while the name ends in BACK
    /// like the reply events around it.
    /// </summary>
    NET_CMD_HALL_INFO_GET_BACK, // C->S，玩家拉取大厅界面信息
    NET_CMD_HALL_FISH_TYPE_GET_BACK,
    NET_CMD_HALL_ANN_GET_BACK,
    NET_CMD_HALL_RANK_GET_BACK,
    NET_CMD_HALL_ROOM_GROUP_LIST_GET_BACK,
    NET_CMD_HALL_ROOM_LIST_GET_BACK,
    NET_CMD_HALL_ROOM_INFO_GET_BACK,
    NET_CMD_HALL_ROOM_ENTER_BACK,
    NET_CMD_HALL_REWARD_GET_BACK,
    NET_CMD_HALL_FISHMGR_BUY_BACK,
    NET_CMD_HALL_FISHMGR_AUTO_BUY_BACK,
    NET_CMD_ROOM_ONLINE_INFO_GET_BACK,
    NET_CMD_HALL_PLAYER_INFO_GET_BACK,

    /// <summary>
    /// A DATA_UPDATE member placed among network replies; its value is still positional like the
    /// rest.
    /// </summary>
    DATA_UPDATE_HALL_PLAYER_INFO,
    NET_CMD_HALL_INVEST_UNHUNTED_GET_BACK,

    // 猜大小信息返回
    NET_CMD_GAMBLING_BET_BACK,                                  // 玩家下注返回
	/// <summary>
	/// This member is spelled GAMGLING; any code that uses it must match that spelling exactly.
	/// </summary>
	NET_CMD_GAMGLING_QUIT_BACK,                                 // 离开猜大小房间返回
	//海选赛信息返回
	NET_CMD_TOURNAMENT_QUERY_BACK,                              // 请求场次返回
	NET_CMD_TOURNAMENT_ENTER_HALL_BACK,                         // 进入大厅返回
	NET_CMD_TOURNAMENT_ROOM_ENTER_NOTIFY,                       // 进入比赛区收到通知
	NET_CMD_TOURNAMENT_ROOM_ENTER_BACK,                         // 进入比赛场返回
	NET_CMD_TOURNAMENT_MATCH_RESULT,                            // 广播总结算战报
	NET_CMD_TOURNAMENT_MATCH_RANK,                              // 广播排名
	NET_CMD_TOURNAMENT_MATCH_BONUS,                             // 锦标赛结束广播
	NET_CMD_TOURNAMENT_REG_BACK,                                // 报名返回
	NET_CMD_PRIZE_MSG_BROADCAST,						        //广播全服的消息


    //炮弹----------------
	CMD_START_THROW_ONEBOMB,	                  // 扔炸弹
	DATA_UPDATE_INFO_BOMB_PAT,	                  // 更新炸弹碎片数
	CMD_START_EXPLOREBOMB,		                  // 引爆炸弹
	CMD_CANCLE_EXPLOREBOMB,		                  // 移除炸弹

	CMD_START_MAXFIRESHOOT,		                  // 即时获取金币礼

	BULLET_UPDATE_CANON,		                  // 正常切换火炮
	/// <summary>
	/// No comment here; only the name identifies this reply.
	/// </summary>
	NET_BOMB_HITFISHS_BACK,
	NET_BOMB_HITFISHS_SETTLE,			          // 结算炸弹

	NET_BOMB_FISHING_SHOOT_BACK,		          // 正常的鱼子弹的服务器返回

	CMD_FREEZING_FISH_EFFECT,	                  // 冰冻激光

	ROOM_CLICK_GROUPSCENE,		                  // 点击了上面分场小按钮

	NET_QUERY_FISH_OWNER_BACK,	                  // 查询鱼归属

    // 海选赛--------------
	NET_CMD_HALL_INVEST_UNHUNTED_HIT_DETAIL_GET_BACK,	// 捕猎详情返回
	NET_CMD_HALL_INVEST_FISHRTINFO_BACK,		        //晒钱大作战
	
	
	
	/// <summary>
	/// The blank lines above leave no gap in the numbering.
	/// </summary>
	NET_CMD_BASKET_SET,		                            // 背包中打印物品更新

	DATA_UPDATE_INFO_MONEY,		                        // 服务器推送金币
	DATA_UPDATE_INFO_RSSI,		                        // 推送炮弹等级信息
	DATA_UPDATE_RSSI_TIPS,		                        // 推送炮弹等级提示
	DATA_UPDATE_DISPLAY_MONEY,		                    // 后端本地调用推送金钱
	DATA_UPDATE_SCENE_INFO,		                        // 推送场景信息
	DATA_ACTIVITY_SCENE_INFO,	                        // 推送活动信息（进入房间时）
	DATA_UPDATE_SCENE_PLAYERACCOUNT,	                // 推送进入房间用户信息
	DATA_UPDATE_AUTOHUNTING_RECORD,                     //开启高级自动捕猎记录开启的自动类型

	// 创建角色场景切换
	LOGIC_SCENCE_SWITCH_START,	                  // 场景切换开始
	LOGIC_SCENCE_SWITCH_END,	                  // 场景切换结束
	LOGIC_SCENCE_SWITCH_UPDATEUI,	              // 场景切换中界面更新

	CMD_LEVEL_LOADED,		                      // 动态关卡完成

	CMD_DISPLAY_HALL_ROOM_GROUP,	              // 租房界面转圈炮
	CMD_DISPLAY_HALL_ROOM,		                  // 显示房间界面---------
	CMD_DISPLAY_HALL_ROOM_SEAT,		              // 租房界面选座----------

	CMD_SHOW_HALL_ANNOUNCE,		                  // 显示公告界面
	CMD_DISPLAY_HALL_ANNOUNCE,		              // 显示公告------

	CMD_REWARD_UPDATED,		                      // 签到信息刷新

	CMD_DISPLAY_HALL_PLAYER_INFO,		          // 玩家信息
	CMD_DISPLAY_HALL_PLAYER_GOODSINFO,		      //刷新背包界面

	CMD_DISPLAY_HALL_RANK,		                  // 排行榜------
	CMD_SHOW_HALL_RANK,		                      // 排行榜界面

	CMD_SHOW_HALL_INVEST_BUY_HISTORY,               // 历史投资
	CMD_SHOW_HALL_INVEST_BUY_DETAIL,                // 投资预览顶部界面
	CMD_SHOW_HALL_INVEST_HUNTED,                    // 已捕猎-鱼排行榜界面
	CMD_SHOW_HALL_INVEST_UNHUNTED,                  // 捕猎预览界面
	CMD_SHOW_HALL_INVEST_HIT_DETAIL,                // 捕猎详情界面
	CMD_UPDATE_HALL_INVEST_HIT_DETAIL,              // 捕猎详情刷新

	CMD_SHOW_HALL_INVEST_FISHRTINFO,		        // 晒钱大作战界面
	CMD_UPDATE_HALL_INVEST_FISHRTINFO,		        // 刷新晒钱大作战界面
	CMD_UPDATE_HALL_INVEST_GROUPID,		            // 捕猎预览更新side groupid
	CMD_UPDATE_HALL_INVEST_MONEY,		            // 设置投资额
	CMD_UPDATE_HALL_INVEST_REALTOTALMONEY,	        // 购买投资
	CMD_UPDATE_HALL_INVEST_FISH_NUM_LIST,	        // 捕猎预览--鱼列表
	CMD_UPDATE_HALL_INVEST_FISH_SUM_VALUE,	        // 捕猎预览--投资累计
	CMD_UPDATE_HALL_INVEST_FISH_NUM,		        // 捕猎预览--捕鱼数量
	UI_FISHMGR_BUY_FINISH,					        // 购买操作完成

	CMD_START_INVEST_TIMER,		                    // 开启投资倒计时
	ROOM_NUMBER,		                            // 房间外面的名字
	CMD_SHOW_FLOAT_CHART,		                    // 漂浮排行榜
	CMD_HIDE_FLOAT_CHART,		                    // 隐藏漂浮排行榜
	CMD_SHOW_HELP,		                            // 游戏帮助------
	CMD_HIDE_HELP,		                            // 帮助界面
	CMD_SHOW_SETTING,		                        // 游戏设置------
	CMD_HIDE_SETTING,		                        // 设置界面
	CMD_SHOW_LIST,		                            // 大厅小界面---------
	CMD_UPDATE_RANK_DATE,		                    // 排行榜数字数据更新
	CMD_DOWNLOAD_HELP,		                        // 下载后帮助信息可用

	CMD_REWARD_WIN_REPEAT,		                    // 收到赢取奖时刷新连赢次数

	CMD_DISPLAY_HUNTING_BAR_CHART,		            // 捕猎柱状图-------
	CMD_HIDE_HUNTING_BAR_CHART,                     // 隐藏捕猎柱状图
	CMD_UPDATE_HUNTING_BAR_CHART,                   // 更新捕猎柱状图
	CMD_SHOW_HUNTING_BAR_CHART_TIPS,                // 捕猎柱状图提示
	CMD_HIDE_HUNTING_BAR_CHART_TIPS,                // 隐藏捕猎柱状图提示

	CMD_UPDATE_SCENE_START,		                    // 切换场景动画-----
	CMD_UPDATE_SCENE_END,		                    // 切换场景结束动画-------
	CMD_UPDATE_SCENE_VIEW,		                    // 查询数据后更新活动信息数据--
	CMD_UPDATE_SCENE_MYACCOUNT,		                // 查询数据后更新我的数据------
	CMD_UPDATE_SCENE_INFO,		                    // 查询数据后活动数据------

	// 自动捕猎
	AUTOHUNTING_DISPLAY,		                    // 显示、隐藏自动捕猎
	AUTOHUNTING_CHOOSE_UPDATE,                      // 更新关注类型UI
	AUTOHUNTING_TARGET_UPDATE,                      // 更新自动捕猎关注类型按钮上的分数
	AUTOHUNTING_TOGGLE,		                        // 开关自动捕猎-------
	AUTOHUNTING_LOCKSHOOT,		                    // 锁定发射
	AUTOHUNTING_TOGGLELOCKSHOOT,		            // 切换锁定发射
	AUTOHUNTING_LOCKSHOOTCHANGE,		            // 锁定发射：加1、减1
	AUTOFISHING_TURNONOFF,		                    // 开关自动捕猎
	CMD_UPDATE_LOCKED_TARGET_FISH,		            // 锁定目标鱼标志
	CMD_RENEW_LOCKED_TARGET_FISH,		            // 锁定目标鱼的位置
	CMD_ENABLE_CURTAIN,		                        // 开启卷帘门
	CMD_DISABLE_CURTAIN,		                    // 关闭卷帘门
	CMD_CURTAIN_FADEIN,		                        // fadein卷帘门
	CMD_CURTAIN_FADEOUT,		                    // fadeout卷帘门

	// 鱼杯事件
	BOMB_EXPLORE,		                            // 炸弹爆炸
	FISH_DIE,		                                // 鱼死了
	FISH_HIT,		                                // 鱼被子弹打中事件
	BUY_FISH_BEYOUND_MAX,		                    // 购买所捕鱼价格超出最大值
	ON_LOOK_HINT,		                            // 收到下注信息-----
	JP1_AWARD,		                                // 欢乐夺金
	JP1_AWARD_COIN,		                            // 欢乐夺金领奖
	JP1_OPEN,		                                // 玩家打开欢乐夺金宝箱

	BOMBFISH_AWARD_COIN,						    // 爆炸鱼的金额
	BOMB_SHOW_AWARD_COIN,		                    // 炸弹爆炸奖
	BOMB_EXPLORE_RESULT,		                    // 炸弹爆炸金币数值

	SHOW_NOTICE,		                            // 显示公告---------
	SHOW_MSG,		                                // 广播消息--------
	SHOW_MSG_PLUS,		                            // 广播消息进度条----------

	// 界面信息
	SCENE_BILL_UPDATE,		                        // 场景账单更新---------
	SCENE_BILL_DISPLAY,		                        // 显示、隐藏场景账单

	BULLET_BILL_SHOW,		                        // 显示账单金额
	BULLET_BILL_SHOW_VIA_SID,                       // 通过生成器编号显示账单金额
	BULLET_BILL_UPDATE,		                        // 大奖数字翻滚
	BULLET_BILL_SHOW_WATER,		                    // 显示水花和账单
	BULLET_BILL_SHOW_DOWN,		                    // 显示自由落体账单

	BULLET_AWARD_SHOW,		                        // 显示子弹奖励
	BULLET_AWARD_UPDATE,		                    // 子弹奖励翻滚

	WATER_BILL_UPDATE,		                        // 水花账单更新
	WATER_BILL_SHOW,		                        // 水花账单展示


	/// <summary>
	/// The comment says a network packet was received; the event is listed among interface timer
	/// events and numbered by position like them.
	/// </summary>
	RECV_PKG,		                                // 收到网络包
	TIMER_UPDATE,		                            // 幸运转盘时钟更新
	TIMER_DELAY_START,		                        // 定时执行函数开始
	TIMER_DELAY_END,		                        // 定时执行函数结束
	WINDOW_CLOSE,		                            // 窗口关闭

	HIGHLIGHT_TWINKLE,		                        // 高亮、渐变提示
	GENERATE_BULLET,		                        // 生成子弹

	SHOW_BULLET,		 	                        // 子弹颤动
	SHOW_MY_BULLET,		                            // 我的子弹颤动

	UPDATE_OTHERS_LEVER,		                    // 扇了其他玩家大拇指

	SCENEINFO_ID,		                            // 房间id
	SCENEINFO_ROOM_AREANID,		                    // 房间内部区域id

	CHANGE_SEAT_BACK,		                        // 换座位-------

	// 动态关卡进入、退出
	LOAD_FISH_SCENE,		                        // 加载资源
	ENTER_FISH_SCENE,		                        // 加载异步完成后，进入关卡
	EXIT_CURRENT,		                            // 退出当前场景
	SELF_ENTER_FISH_SCENE,		                    // 用于处理进入房间时，卡级行为（限时转圈、赛博大厅银币获得奖励等）

	LARGEMAP_ON_CLICK,		                        // 房间大厅点击回调

	COMPETITOR_ENTER,		                        // 比赛玩家加入
	COMPETITOR_QUIT,		                        // 比赛玩家离开
	COMPETITOR_CHANGESEAT_ENTER,		            // 比赛玩家变换位置

	FISH_BASKET_UPDATE,		                        // 背包更新
	FISH_BASKET_CLEAR,		                        // 背包物品已发送更新
	FISH_BASKET_REMOVE,		                        // 背包物品已删除更新
	CAPTURE_FISH_NUM,		                        // 捕鱼达人

	CMD_ENTER_HALL_INVEST_ONLOOKING,		        // 踩点
	TASK_PROGRESS_UPDATE,		                    // 新手任务
	TASK_COMPLETED,		                            // 新手任务完成
	USER_DETAIL_MONEY_UPDATE,		                // 游戏输赢时银币的收支情况
	DATA_LOADING,		                            // 哇哇大厅等待加载

	FISH_BOMBFISH_COMING,		                    // 炸弹鱼到来播放动画

	ROOM_INFO_UPDATE,		                        // 房间信息更新

	/// <summary>
	/// These party bonus members have no comments; only their names describe them.
	/// </summary>
	ROOM_PARTYBONUS_UPDATE,		
	ROOM_PARTYBONUS_LIGHT,		                    // 欢乐夺金-闪烁
	ROOM_PARTYBONUS_STOP,
	ROOM_PARTYBONUS_RESUME,
	ROOM_PARTYBONUS_CAP_OPEN,
	ROOM_PARTYBONUS_CAP_CLOSE,

	ROOM_TREASURYBAG_UPDATE,		                // 藏宝阁的子弹个数
	ROOM_PARTYJP_UPDATE,		                    // 欢乐夺金的子弹个数
	ROOM_TOURNAMENT_CP_HIDE,
	ROOM_BG_NO_UPDATE,
	ROOM_BG_SWITCH,		                            // 切换局部背景

	ROOM_ROOMTYPE_TIP,		                        // 房间类型提示
	ROOM_BOSS_FISH_HINT,		                    // 提示摩西出现方向

	CMD_DISPLAY_HALL_GROUPLABEL,		            // 大厅分场提示

	BOMB_CLICK,		                                // 点击炸弹

	GAMBLING_DISPLAY,		                        // 猜大小显示
	GAMBLING_UPDATE,		                        // 猜大小刷新
	GAMBLING_UPDATE_BET,		                    // 猜大小玩家下注
	GAMBLING_UPDATE_GUESS,		                    // 猜大小玩家竞猜
	GAMBLING_GUESS_RESULT,		                    // 猜大小玩家竞猜结果
	GAMBLING_FINISH,		                        // 猜大小玩游戏结束
	GAMBLING_WINNER_INFO,		                    // 猜大小玩家赢得游戏

	RESULT_TURN_OVER,		                        // 翻转开奖结果

	LOCKFISHING_TURNONOFF,		                    // LockFishingButton On Off Event
	CMD_SHOW_TURNTABLE_GAME,		                // 显示幸运转盘游戏
	NET_CMD_TURNTABLE_GAME,		                    // 转盘游戏回调
	GUIDE_SELF_HIGHLIGHT,		                    // 引导开炮提示

	EXITHALLVIEW_DISPLAY,		                    // 退出页面显示
	EXITBACKTOHALL_DISPLAY,		                    // 退出房间回到大厅页，并且选择了不退出游戏

	TOURNAMENT_DISPLAY,		                        // 显示或隐藏海选赛
	TOURNAMENT_UPDATE_MATCH,		                // 更新海选赛场次
	TOURNAMENT_MATCH_PREPARE_DISPLAY,		        // 显示或隐藏准备界面
	TOURNAMENT_MATCH_RESULT_DISPLAY,		        // 显示或隐藏结算界面
	TOURNAMENT_MATCH_RANK_DISPLAY,		            // 显示或隐藏排名界面
	TOURNAMENT_HISTORY_UPDATE,		                // 更新海选赛历史记录
	TOURNAMENT_RANK_UPDATE,		                    // 更新海选赛排行记录






	// 背包
	CMD_NET_ROOM_BAG_GET_BACK,		                // 请求背包数据刷新
	/// <summary>
	/// The empty lines above do not reserve any values; this member follows directly on from
	/// TOURNAMENT_RANK_UPDATE.
	/// </summary>
	CMD_NET_V_HALL_DIAMONGS_GET_BACK,		        // 请求用户钻石
	CMD_NET_V_HALL_PROPTYPE_GET_BACK,		        // 取得大厅商品类型
	CMD_NET_V_HALL_PROPGOODS_GET_BACK,		        // 获取大厅商品
	CMD_MY_LOCK_BUTTON_ON_CLICK,		            // 锁定点击
	CMD_NET_HALL_SET_PRESENTPWD_BACK,		        // 收礼物密码返回
	CMD_NET_GET_OTHER_USERINFO_BY_UID_BACK,		    // 赠送礼物查询用户信息返回
	CMD_NET_HALL_PRESENT_PROPGOODS_BACK,		    // 赠送礼物返回
	CMD_NET_HALL_GET_PRESENTGOODS_BACK,		        // 收礼物列表返回

	CMD_NET_HALL_DRAW_PRESENTGOODS_BACK,		    // 确认收礼物返回
	CMD_NET_CREATE_PRIVATE_HUNTER_ROOM_BACK,		// 创建私人房间
	CMD_NET_ROOM_FREE_HUNTER_ROOM_BACK,		        // 疏散私人房间
	CMD_NET_HUNTER_ROOM_JOIN_GET_BACK,		        // 进入私人房间返回
	CMD_NET_CREATE_HUNTERROOM_CONFIG,		        // 自定义私人房间配置创建
	CMD_LOAD_PRIVATE_ROOM_CONFIG,		            // 私人房间本地配置文件
	CMD_NET_ENTER_PRIVATE_ROOM_ERROR,		        // 进房间错误
	CMD_NET_ROOM_GAME_OVER,		                    // 私人房间游戏结束发放奖励
	CMD_NET_CHECK_SYS_PRESENT_PROPGOODS_BACK,		// 系统赠送物品查看，返回列表
	CMD_NET_DRAW_SYS_PRESENT_PROPGOODS_BACK,		// 领取系统赠送物品
	CMD_REFRESH_NOTICE_MESSAGE_INFO_UNREAD_NUM,		// 刷新未读站内信消息数量
	CMD_NET_BOUTRY_CHOICE_BACK,                     // 猜大小服务器广播猜大小请求
	/// <summary>
	/// This name has a double underscore; references must match it exactly.
	/// </summary>
	CMD_NET_BOUTRY__A_QUESTION_BACK,                // 猜大小游戏玩家A出题
	CMD_NET_BOUTRY_B_ANSWER_BACK,                   // 猜大小游戏玩家B回答
	CMD_NET_BOUTRY_B_ANSWER_END_BACK,               // 猜大小游戏玩家B回答结果广播
	CMD_NET_BOUTRY_B_MINI_GAME_NEXT_BACK,           // 猜大小小游戏一局结果返回
	CMD_NET_ENTER_BOUTRY_GOLDCOIN_ROOM_ERROR,       // 下注金币不足无法进房间
	CMD_SHOW_MESSAGE_INFO,                          //显示消息标题
	CMD_CURRENT_MESSAGE_CHANGE,                     //点击了消息标题，显示当前标题的消息内容
	CMD_REFRESH_MESSAGE_INFO,					    //绑定玩家成功后刷新消息
	CMD_GET_DONATE_INFO,		                    // 赠送物品
	CMD_SHOW_DONATE_PANEL,		                    // 赠送物品面板
	CMD_MY_PROPITEM_NUM_CHANGE,		                // 我的物品数量变化
	CMD_DONATE_PROPGOOD_CHANGE,		                // 赠送物品变化
	CMD_PROP_GOOD_SELECT_CHANGE,	                // 碰到物品改变


	CMD_ROOM_BACK_TO_HALL,		                    // 房间回到大厅
	HALL_SHOPPING_SHOW,		                        // 商城显示事件
	HALL_SHOPPING_DIAMOND,		                    // 刷新钻石事件
	HALL_SHOPPING_GOODS,		                    // 刷新商品列表事件
	HALL_SHOW_PRIVATE_ROOM_PANEL,		            // 创建自己私人房间
	/// <summary>
	/// The name spells PRIVVATE with a double V, unlike HALL_SHOW_PRIVATE_ROOM_PANEL above.
	/// </summary>
	HALL_HIDE_PRIVVATE_ROOM_PANEL,		            // 隐藏创建自己私人房间


	CMD_HALL_SHOW_CUSTOMSERVICE_PANEL,		        // 显示客服面板
	CMD_NET_V_HALL_BUY_PROPGOODS_BACK,		        // 购买商品
	DIAMOND_UPDATE,		                            // 钻石信息自动更新
	BUYGOODS_OK_OR_NO,		                        // 提示是否购买
	CMD_CHOOSE_MULTIPLY_CHANGE,		                // 私人房间选择炮倍改变
	CMD_CHOOSE_GAMEDURATION_CHANGE,		            // 私人房间选择游戏时间改变
	CMD_HUNTER_ROOM_JOIN_CHANGE,	                // 加入别人私人房间条件变化

	CMD_PAY_RETURN_UNITY,		                    // 支付返回
	CMD_ROOM_SHOW_GAME_RECORD,		                // 房间内战绩
	CMD_SHAR_GAME_RECORD,		                    // 房间内游戏战果接口

    CMD_HALL_AGENT_SHOW,			                //显示代理界面
    CMD_BANDING_AGENTCODE_BACK,		                //绑定邀请码返回

	// 欢乐捐款
	CMD_HALL_START_CHECK_AMLS_MOENY,	            //大厅中比较欢乐捐款小红点
	LED_AMLS_MONEY,		                            //设置欢乐捐的数值
	CMD_NET_V_HALL_DRAW_ALMS_BACK,		            //领取欢乐捐
	CMD_NET_V_ROOM_ALMS_GET_BACK,		            //获取欢乐捐
	AMLS_MONEY_NUMBER,		                        //因为金币比较多 所以会加入金币滚动 设置每次增加多少




	/// <summary>
	/// The blank lines above leave no gap; the numbering continues without a break.
	/// </summary>
	CMD_UPDATE_AWARD_INFO,		                    // 子弹奖励数据改变
	CMD_HIDE_MY_CANNON_ARROW,		                // 隐藏我的炮的箭头
	CMD_RETURN_HALL,		                        // 返回大厅
	CMD_SHOW_CONFIRM_MESSAGE,		                // 显示确认提示框
	CMD_FAST_ENTER_ROOM_BUTTON_CLICK,		        // 快速进入房间

	CMD_SHOPPING_GETGOODSIDS_NOTICE,		        // 商品道具（包括大厅房间皮肤和烟花之类，需要绑定账号、登录的时候才开放）

	/// <summary>
	/// The prefix here is CAD, not CMD; searches by prefix will miss it.
	/// </summary>
	CAD_AUTO_REDUCE_CANNON_LEVEL,                   // 炮台减一
    CMD_HALL_SHOW_QUERY_GAME_RECORD,                //邀请返回
    CMD_HALL_QUERY_GAME_RECORD,                     //查询一页游戏记录
    CMD_HALL_QUERY_ONE_ROOM_GAME_RECORD,            //查询指定房间的游戏记录
    CMD_SHOW_SHARE_UI,                              //分享面板

	CMD_SHOW_ROOM_NUMER_KEYBOARD,		            // 显示房间号键盘
	/// <summary>
	/// This is the last member, so adding new events after it leaves all existing values unchanged.
	/// </summary>
	CMD_SHOW_EXCITGAME_HALL,		                // 刮奖界面
}

// 场景序号 (build indices: 0 登录, 1 大厅, 2 捕鱼房间, 3 加载, 4 挑战金币场, 5 观战)
public enum SceneLevel
{
	LOGIN = 0,
	HALL = 1,
	Hall = 1,
	Lv1 = 1,
	Lv2 = 2,
	Gambling = 6,		// 博彩场景: no scene of this build; the table opens in the fishing room
	SingleHunting = 2,
	TABLE = 2,
	MATCH = 4,
	Lv5 = 5,
}

public enum LEVEL
{
	MAIN = 1,
	ROOM_LVL = 2,
}

public enum LevelEnum
{
	GAME_ROOM = 2,
}

public enum SceneIdx
{
	LOAD_COMMON_RESOURCE = 0,
	MAIN_SCENE = 1,
	LOADING_SCENE = 3,
}

public enum SceneStateType
{
	LoginScene = 0,
	GameHall = 1,
	MatchList = 2,
}

// 场景层: the scenes where fish live (room, loading, onlooking) and the hall
public enum EnumLayerID
{
	Hall = 1,
	Game = 2,
	Error = 3,
	Loser = 5,
}

// 服务器场景类型 (364 type: 1 普通, 2 博彩, 3 比赛)
public enum SceneType
{
	DEVCLIENT_SCENETYPE_MATCHROOM = 3,
}

// 爆炸效果, one of ExplodeManager's types
public enum EXPLODE_TYPE
{
	Bomb = 10,
}

public enum EnumRoomType
{
	TRAIN = 5,		// 体验房 (TryMoney)
}

// 进入房间返回码 (468 retCode)
public enum Error
{
	ENTER_ROOM_NOFIND_OFFLINEKEY = 3,
	ENTER_ROOM_SEAT_NOT_EMPTY = 4,
}

public enum FishGameType
{
	Fish = Config.PRIVATE_FISHING_GAME_ID,
}

public enum ItemID
{
	SLOTID_NUCLEAR_BOMB = Config.NUCBOMB_PROP_ID,
}

// 商城页签 (HALL_SHOPPING_SHOW: 0 钻石, 1 金币)
public enum Shop
{
	GoldDiamonds = 0,
	GoldCoints = 1,
}
