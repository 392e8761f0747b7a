/*
 * Central table of player-facing text, format strings, audio resource paths and colour codes used
 * across the game. The const members are fixed, while the static fields can be reassigned at run
 * time. Many strings are composite format strings whose {n} slots callers fill with String.Format.
 * GetWord maps a few dotted server keys to messages and returns any unknown key unchanged.
 */
using System.Collections.Generic;

public class Word
{
       /// <summary>
       /// The game title, used wherever the game names itself.
       /// </summary>
       public const string GMAE_NAME =             "渔乐厅";
       /// <summary>
       /// The square-bracket pairs are NGUI colour markup, and [-] restores the previous colour.
       /// Here {0} is the colour inside the opening bracket and {1} the text after it.
       /// </summary>
       public const string ROOM_INFO_ID =               "[{0}]{1}[-]";
       /// <summary>
       /// Uses the same colour-plus-text layout as ROOM_INFO_ID.
       /// </summary>
       public const string ROOM_INFO_MULTIPLIER =       "[{0}]{1}[-]";
       public const string ROOM_BTN_STASTICS =          "统计";
       public const string ROOM_BTN_HELP =              "帮助";
       public const string ROOM_BTN_SETTING =           "设置";
       public const string ROOM_BTN_BACK =              "返回";
       public const string ROOM_TASK_TITLE =            "任务";
       public const string ROOM_TASK_AWARD =            "奖金:";
       /// <summary>
       /// Uses the same colour-plus-text layout: {0} is the colour and {1} the countdown text.
       /// </summary>
       public const string ROOM_SCENE_COUNTDOWN =       "[{0}]{1}[-]";
       /// <summary>
       /// From here on, members are static fields, not const, so code can replace them at run time.
       /// </summary>
       public static string ROOM_FISH_INFO_ID =              "[{0}]{1}[-]";
       public static string ROOM_FISH_INFO_OWNER =           "[{0}]主人:{1}[-]";
       public static string LOGIN_FAIL_TIP =                 "连接服务器失败!";
       public static string LOGIN_WAIT_TIP =                 "游戏登录中,请您稍候...";
       /// <summary>
       /// Messages shown while a third-party login is in progress and when its authorisation fails.
       /// </summary>
       public static string LOGIN_WAITFOR_WECHART_TIP =      "微信登录中,请您稍候...";
       public static string LOGIN_WAITFOR_WECHART_AUTH_TIP = "微信授权失败,请您重新授权";
       public static string LOGIN_USER_COMPACAT_TIP       = "请确认并同意用户协议!";
       public static string LOGIN_ERROR_TIP =                "登陆游戏，未知错误";
       public static string GAMESTART_ERROR_TIP =            "启动游戏失败,请重新登陆";
       public static string GET_GAME_CONFIG_NET_ERROR =      "网络连接失败,请检查手机网络,并重新进入游戏!";
       public static string GET_GAME_CONFIG_VINDICATE =      "服务器正在维护中!";  
       /// <summary>
       /// The five button captions are, in order, OK, Cancel, Reconnect, Yes and No. Callers that
       /// pick a caption by index depend on this order.
       /// </summary>
       public static string[] NOTICE_BTNS_TEXT =             new string[] { "确定", "取消", "重连" , "是", "否"};
       public static string BUTTON_TIP0 =                    "报表";
       /// <summary>
       /// These copy the values of the room button constants when the class is initialised. They
       /// share the same text, for example "设置" (Settings).
       /// </summary>
       public static string BUTTON_TIP1 =                    ROOM_BTN_SETTING;
       public static string BUTTON_TIP2 =                    ROOM_BTN_HELP;
       public static string BUTTON_TIP3 =                    ROOM_BTN_BACK;
       /// <summary>
       /// The letter in parentheses is the key shown next to each action. In BUTTON_TIP6, {0} is
       /// the bomb count.
       /// </summary>
       public static string BUTTON_TIP4 =                    "锁定一条大鱼攻击(S)";
       public static string BUTTON_TIP5 =                    "自动攻击选择的鱼(R)";
       public static string BUTTON_TIP6 =                    "炸弹数量:{0}个(B)";
       public static string MYSELFNAME =                     "我";
       public static string ENDLINETIME =                    "倒计时  ";
       public static string READYFOR_NEXTTURN =              "等待下一局开始";
       public static string DEVELOPING =                     "上线准备中,敬请期待...";

       public static string RECHARGE_NOTICE_FOR_TRY1 =       "您的账户余额已不足";
       /// <summary>
       /// This text begins with a comma, so it reads as the continuation of
       /// RECHARGE_NOTICE_FOR_TRY1.
       /// </summary>
       public static string RECHARGE_NOTICE_FOR_TRY =        ",重新登录将恢复金币";
       public static string RECHARGE_NOTICE_FOR_FORMAL =     "您的金币不足，可以在商城进行充值！";
       public static string SHOOT_TIMEOUT =                  "由于你一分钟未发送子弹系统将在秒后离开游戏";
       public static string KICK =                           "您的帐号已在另一个地方登录被迫下线";
       public static string CONNECT_ERROR =                  "连接失败，请检查手机网络，并重试";
       public static string ENTERROOM_NOTICE =               "正在进入房间，请稍候";
       public static string LOGIN_NOTICE =                   "正在连接服务器，请稍候";
       public static string LOGIN_ERROR =                    "用户名与密码不匹配!";
       public static string VERSION_UPDATE =                 "您的当前版本已经过期是否要下载新版本?";
       public static string WANNA_QUIT =                     "您确定要退出游戏已断开与服务器的连接?";
       public static string QUIT_GAME =                      "您确定要退出游戏？";
       public static string QUIT_ROOM =                      "游戏还没结束，您确定要返回大厅？";
       public static string QUIT_ONLOOK =                    "您确定退出旁观？";
       public static string CHANGE_ROOM =                    "您确定要切换房间？";
       public static string CONNECT_CLOSE =                  "已断开与服务器的链接，请稍候再试";
       public static string RECONNECT_FAIL =                 "重新连接失败，请稍候再试";
       public static string QUIT_AutoHunting =               "确定关闭自动捕鱼模式？"; 
       /// <summary>
       /// {0} is shown inside 【】 and {1} is the prize. In PELLARA_REWARD, {0} is a name and {1} the
       /// value after the $ sign.
       /// </summary>
       public static string REWARD_NOTICE =                  "【{0}】赢得{1}大奖";
       public static string CANNON_TYPE =                    "{0}号枪"; 
       public static string SHOOT_INVALIDE =                 "自动狩猎模式不可以手动射击"; 
       public static string PELLARA_REWARD =                "恭喜{0}捕获价值${1}的大鱼";
       public static string NO_MOREMONEY_FOR_TRY =           "您的账户余额已不足,请切换至低倍率房间";
       public static string NO_MONEY =                       "没钱了！";
       public static string NO_MONEY_FOR_TRY =               "没钱了！重新登录自动加钱";
       public static string AUTO_ADD_TEST_MONEY =            "点击房间进入，系统将恢复你的试玩额度";
       public static string SEATNOTEMPTY =                   "当前倍数场人数已满，请选择其他倍数场进行游戏。";
       public static string OFFLINEKEY_NOT_FIND =            "当前房间号不存在";
       public static string MATCH_NOT_START =                "比赛还未开始";
       public static string NO_ENMPTY_SEAT =                 "桌子已满，请选择其他桌子";
       /// <summary>
       /// D2 pads each number to two digits, so String.Format(MATCH_SCENE_COUNTDOWN, 5, 7) gives
       /// "05:07". The start countdown adds a third field.
       /// </summary>
       public static string MATCH_SCENE_COUNTDOWN =          "{0:D2}:{1:D2}";
       public static string MATCH_START_COUNTDOWN =          "{0:D2}:{1:D2}:{2:D2}";
       public static string INVEST_BUY_SUCCESS =             "购买成功！";
       public static string INVEST_BUY_FAIL =                "购买过程中出现错误，请稍后再试！";
       public static string INVEST_BUYFISH_BEYOUND_MAX =     "因前方排队的人数过多，不建议您购买以下鱼类，投资其他鱼类可以让您可以尽快收到回报!"; 
       public static string INVEST_BUY_NOT_CHOOSE_FISH =     "你所选择购买的鱼的条数为0，请重新选择！";
       public static string INVEST_BUY_INSUFFICIENT_BALANCE =     "你所选择购买的鱼的金额超过了余额，请重新选择！";
       /// <summary>
       /// {0} is the purchase amount, placed after three line breaks.
       /// </summary>
       public static string INVEST_BUY_CONFIRM =              "是否确认用以下金额购买所选择的鱼？\n\n\n{0}"; 
       public static string CLICK_OVER_SPEED =                "点击过快";
       public static string AQUIRING_DATA =                  "数据加载中，请稍后…" ;
       public static string AQUIRING_QUERYDATA =             "正在更新数据，请稍后......";
       public static string INVEST_UNHUNTED_ROOM =           "{0}号房间" ;
       public static string INVEST_UNHUNTED_WAIT =           "排队中";
       /// <summary>
       /// {0} is the room multiplier and {1} the table, for example "10倍房3桌".
       /// </summary>
       public static string INVEST_UNHUNTED_LOCATION =       "{0}倍房{1}桌" ; 
       public static string INVEST_UNHUNTED_SETTLEING =      "已捕获，结算中" ; 
       /// <summary>
       /// Five network-signal messages, ordered from very smooth to disconnected.
       /// </summary>
       public static string RSSI_TIPS_1 =                     "您的网络信号非常流畅";
       public static string RSSI_TIPS_2 =                     "您的网络信号一般般啦";
       public static string RSSI_TIPS_3 =                     "您的网络信号有点慢哦";
       public static string RSSI_TIPS_4 =                     "您的网络该升级了！！";
       public static string RSSI_TIPS_5 =                     "您的网络已断开！！！";

       public static string TOURNAMENT_SHOW =                 "展开";
       public static string TOURNAMENT_HIDE =                 "收起";
       /// <summary>
       /// {0} is the timed tournament's round number. TOURNAMENT_NAME2 names the kind of match that
       /// starts once it is full.
       /// </summary>
       public static string TOURNAMENT_NAME1 =                 "定时赛第{0}场";
       public static string TOURNAMENT_NAME2 =                 "人满即开赛";
       /// <summary>
       /// In the first notice, {0} is the match name, {1} the start time today and {2} the entry
       /// fee. In the second, {0} is the name and {1} the fee.
       /// </summary>
       public static string TOURNAMENT_NOTICE_JOIN_0 =         "{0}将在今天{1}开始，参加比赛将扣除报名费${2}，请问您确定参加吗？";
       public static string TOURNAMENT_NOTICE_JOIN_1 =         "{0}即将开始，参加比赛将扣除报名费${1}，请问您确定参加吗？";
       public static string TOURNAMENT_NOTICE_JOIN_FAIL_1=    "报名失败!因为你已经参加了其他场次的比赛！";
       public static string TOURNAMENT_NOTICE_QUIT =          "您真的要退出{0}的比赛吗？"   ;
       public static string TOURNAMENT_NOTICE_PREPARE =       "您已报名参加了{0}的锦标赛，比赛即将开始，请准备！";
       /// <summary>
       /// {0} is the score and, in the pass message, {1} is the rank.
       /// </summary>
       public static string TOURNAMENT_NOTICE_RESULT_PASS =   "恭喜您，本轮比赛成绩为{0}分，排行第{1}，可晋级下一轮比赛！";
       public static string TOURNAMENT_NOTICE_RESULT_FAIL =   "您本轮比赛成绩为{0}分，还差一点就可以晋级了，不过您还可以报名下一场比赛。";
       public static string TOURNAMENT_COUNTDOWN1 =            "距离比赛开始：";
       public static string TOURNAMENT_COUNTDOWN2 =                  "比赛已经开始：";
       /// <summary>
       /// {0} is the finishing place. TOURNAMENT_RANK_LOW is shown for a player who was eliminated.
       /// </summary>
       public static string TOURNAMENT_RANK =             "第{0}名";
       public static string TOURNAMENT_RANK_LOW =         "被淘汰"; 

       public static string ONLOOK_HINT =                 "当前房间还没开始游戏或者已经结束,不能旁观,请稍后再试!";
       public static string ONLOOK_EXIT =                 "你所旁观的房间已经结束";   
       public static string PROXY_ERROR =                 "未查询到您输入的代理ID，请重新核对";
       /// <summary>
       /// {0} is the number of diamonds given for binding an agent ID, and {1} the maximum bonus on
       /// a shop top-up.
       /// </summary>
       public static string HALL_ANGENCY_TIP =            "绑定代理ID,赠送{0}颗钻石,商场充值最多赠送{1}";

       /// <summary>
       /// Input errors for an item quantity: a zero amount, too few diamonds, or invalid
       /// characters. Each begins with a full-width exclamation mark.
       /// </summary>
       public static string PROPNUM_NULL_ERROR =          "！输入的数量为0";
       public static string PROPNUM_SHAO_ERROR =          "！你的钻石数额不足";
       public static string PROPNUM_NO_ERROR =            "！无效字符请重新输入" ; 

       /// <summary>
       /// Eight gameplay hints shown during loading.
       /// </summary>
       public static string[] LOADING_TIPS =              new string[]{"切换不同倍率的炮，可以避免打中一些鱼并且同时增加打中大鱼的概率", 
                                                                       "鼠标右键点击可以查看鱼的详情", 
                                                                       "没有打中鱼的子弹会返回给你，不用担心哦",
                                                                       "发射的子弹越多，中累积奖金的几率越大",
                                                                       "如果不知道自己的金币怎么消耗的可以查询报表，我们有详细记载",
                                                                       "宝箱开的越大，这是离中累积奖金不远的信号",
                                                                       "如果打着的鱼跑了，等一下它会回来的",
                                                                       "如果你捕获的鱼最多，就是捕鱼王，还有额外奖励哦"};
       /// <summary>
       /// Eight speech lines for ordinary fish. FISH_PROMPT_BIG holds six lines for big fish, and
       /// its first two are identical.
       /// </summary>
       public static string[] FISH_PROMPT =                new string[]{"这都被你逮到了","我还会在回来的","你太厉害了","打我更大中奖几率"
                                                                        ,"游泳真舒服","猴年行大运","炮弹的威力太弱啦","我很值钱哦"};
       public static string[] FISH_PROMPT_BIG =            new string[]{"我是最值钱的鱼!","我是最值钱的鱼!","打中我就发财啦!"
                                                                        ,"人越多打中几率越大","老板们,我来派钱啦!","左扭扭,右扭扭"};
       public static string MYFISH_PROMPT =                          "我是属于您的，主人！请不要伤害我";  
       public static string NOTICE_RESOURCE_LOADING =      "资源下载中，请稍后再试......";

       /// <summary>
       /// Ranking column headers for rank, name and coins, each coloured by {0}.
       /// </summary>
       public static string HALL_1_LEFT_RANKING_1 =        "[{0}]排名[-]";
       public static string HALL_1_LEFT_RANKING_2 =        "[{0}]姓名[-]";
       public static string HALL_1_LEFT_RANKING_3 =        "[{0}]金币[-]";
       /// <summary>
       /// {0} comes before the sharing slogan.
       /// </summary>
       public static string SHARE_GAME_INFO =              "{0}-口袋中的街机捕鱼游戏厅,欢乐组局中大奖,激情爽快赢大钱";
       /// <summary>
       /// {0} is minutes, {1} the room multiplier and {2} the minimum coins to bring in. The
       /// variant below has no {2} because there is no minimum.
       /// </summary>
       public static string SHARE_PRIVATE_GAME_INFO =      "{0}分钟,{1}倍场,最低带入{2}金币,房主支付,就等你了"; 
       public static string SHARE_PRIVATE_GAME_INFO_NO_MONEY = "{0}分钟,{1}倍场,无最低带入金币,房主支付,就等你了";
       /// <summary>
       /// Maps dotted message keys to text. Only two registration errors are listed, for a closed
       /// signup and too little money for the fee.
       /// </summary>
       private static Dictionary<string,string> _wordDict = new Dictionary<string,string>()
       {
              {"match.register.timeup",       "报名时间已经截止！"},
              {"match.register.nomoney",      "没有足够的报名费！"},
       };
       /// <summary>
       /// A key missing from the table is returned as it is, so GetWord("match.register.timeup")
       /// gives the message and GetWord("abc") gives "abc". A null key makes ContainsKey throw
       /// ArgumentNullException.
       /// </summary>
       public static string GetWord(string key)
       {
              if(_wordDict.ContainsKey(key))
              {
                     return _wordDict[key];
              }
              return key;
       }
       
       /// <summary>
       /// Eleven tutorial tips. Each \n is a line break inside the tip bubble.
       /// </summary>
       public static string[] GameGuideTips =              new string[]{ "欢迎来到捕鱼王！\n点击倍场开始游戏哦", "点击屏幕中的鱼发射\n子弹开始捕鱼", "点击详情按钮再点击\n鱼查看鱼的详情",
                                                         "带有宝石的鱼能提高\n开启宝箱的几率", "加大炮倍捕鱼更容易\n奖励更丰厚", "不会捕捉低于\n炮弹价值的鱼", "小地图查看成绩\n点击更换位置",
                                                         "点击查看捕鱼报表" , "累计奖池总额开启宝\n箱就有机会获得", "捕鱼就有机会开启宝箱", "锁定目标鱼\n无视其它鱼的阻挡"}; 
       /// <summary>
       /// Audio paths are slash-separated and have no file extension, the same form InitData passes
       /// to Resources.Load.
       /// </summary>
       public static string BGROUNDCLIPS_HALL_BGM =                  "Audio/BgroundClips/HallBgm";
       public static string BGROUNDCLIPS_LOAD_BGM =                  "Audio/BgroundClips/LoadingBgm";
       public static string BGROUNDCLIPS_HUNT_BGM =                  "Audio/BgroundClips/HuntBgm";
       public static string BGROUNDCLIPS_LOGIN_BGM =                 "Audio/BgroundClips/LoginBgm";
       public static string BGROUNDCLIPS_SMALLGAME_BGM =             "Audio/BgroundClips/SmallGameBgm";

       public static string UICLIPS_HUNDRED_BET =                    "Audio/UIClips/HundredBet";
       public static string UICLIPS_ONETWO_BET =                     "Audio/UIClips/OneTwoBet";
       public static string UICLIPS_TENFIFTY_BET =                   "Audio/UIClips/TenFiftyBet";
       public static string UICLIPS_ONSEAT_TIP_BET =                 "Audio/UIClips/OnSeatTip";
       public static string UICLIPS_LAND_MOVE =                      "Audio/UIClips/LandMove";
       public static string UICLIPS_CLIK =                           "Audio/UIClips/Click";

       public static string SCENECLIPS_BOSSCLIPS_BOSS_BGM =          "Audio/SceneClips/BossClips/BossBGAudio";
       public static string SCENECLIPS_BOSSCLIPS_BOSS_COMING =       "Audio/SceneClips/BossClips/BossComing";
       public static string SCENECLIPS_BOSSCLIPS_BOSS_DEATH =        "Audio/SceneClips/BossClips/BossDeath";
       public static string SCENECLIPS_BOSSCLIPS_RONGYANBOSS_COMING = "Audio/SceneClips/BossClips/RongYanJuJingComing";
       /// <summary>
       /// These six SCENECLIPS_BOSSCLIPS_ members point into the JackpotClips folder, not
       /// BossClips.
       /// </summary>
       public static string SCENECLIPS_BOSSCLIPS_WINNING_APPLAUS =    "Audio/SceneClips/JackpotClips/WinningApplaus";
       public static string SCENECLIPS_BOSSCLIPS_WINNING_SOUNDEFF =   "Audio/SceneClips/JackpotClips/WinningSoundEffect";
       public static string SCENECLIPS_BOSSCLIPS_COUNTDOWN_SOUND =    "Audio/SceneClips/JackpotClips/CountdownSound";
       public static string SCENECLIPS_BOSSCLIPS_LOTTERY_BGM =        "Audio/SceneClips/JackpotClips/LotteryBgm";
       public static string SCENECLIPS_BOSSCLIPS_LOSE_SOUNDEFF =      "Audio/SceneClips/JackpotClips/LoseSoundEffect";
       public static string SCENECLIPS_BOSSCLIPS_TURNTABLE_ROT_SOUNDEFF =      "Audio/SceneClips/JackpotClips/TurntableRotSoundEffect";

       /// <summary>
       /// Both paths end in a slash, so they are folder prefixes and a clip name must be appended
       /// to them.
       /// </summary>
       public static string SCENECLIPS_FISHVOICECLIPS_HIT =          "Audio/SceneClips/FishVoiceClips/FishHit/";
       public static string SCENECLIPS_FISHVOICECLIPS_DIE =          "Audio/SceneClips/FishVoiceClips/FishDie/";
            
       public static string SCENECLIPS_SHOOT =                       "Audio/SceneClips/Shoot";
       public static string SCENECLIPS_SHOOT1 =                      "Audio/SceneClips/Bullet/Shoot1";
       public static string SCENECLIPS_SHOOT2 =                      "Audio/SceneClips/Bullet/Shoot2";
       public static string SCENECLIPS_SHOOT5 =                      "Audio/SceneClips/Bullet/Shoot5";
       public static string SCENECLIPS_HUNTPELLARA =                 "Audio/SceneClips/HuntPellaRa";
       public static string SCENECLIPS_BOMB =                        "Audio/SceneClips/Bomb";
       public static string SCENECLIPS_BANLANCE_BGM =                "Audio/SceneClips/BalanceBgm";
       public static string SCENECLIPS_AUTO_FISH =                   "Audio/SceneClips/AutoFish";
       public static string SCENECLIPS_GET_GEM =                     "Audio/SceneClips/GetGem";
       public static string SCENECLIPS_GET_COIN =                    "Audio/SceneClips/GetCoin";
       public static string SCENECLIPS_COIN_FALL =                   "Audio/SceneClips/CoinFall";
       public static string SCENECLIPS_LOCK_FISH =                   "Audio/SceneClips/LockFish";
       public static string SCENECLIPS_BOSS_COIN_FALL =              "Audio/SceneClips/BOSS_CoinFall";
       public static string SCENECLIPS_PELLARA_COIN_FALL =           "Audio/SceneClips/PellaRa_CoinFall";
       public static string SCENECLIPS_MIDFISH_COIN_FALL =           "Audio/SceneClips/MidFish_CoinFall";
       public static string SCENECLIPS_SMALLFISH_COIN_FALL =         "Audio/SceneClips/SmaFish_CoinFall";
       public static string SCENECLIPS_CHANGEPROP_LEVEL =            "Audio/SceneClips/ChangePropLev";
       /// <summary>
       /// The label for the "All" category.
       /// </summary>
       public static string SINGLECENCH_I_PACKAGE =                  "全部";
       /// <summary>
       /// Six-digit RRGGBB hex without a leading #, ready for the {0} colour slot. For example,
       /// String.Format(ROOM_INFO_ID, COLOR_FF_F0_00, "12") gives "[FFF000]12[-]".
       /// </summary>
       public static string COLOR_FF_F0_00 =                         "FFF000";
       public static string COLOR_FF_FF_FF =                         "FFFFFF";
       public static string COLOR_F8_D2_47 =                         "F8D247";
       public static string COLOR_70_A0_FF =                         "70A0FF";
}
