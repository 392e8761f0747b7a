/// <summary>
/// Named UI colour constants, each stored as a hexadecimal colour string without a leading marker.
/// The names group them by screen area: game account, cannon, net and room, tasks, personal
/// ranking, settlement, hall, bill ranking, roulette and the buy-fish report. Most values have six
/// digits, but COLOR_RANK_NAME_OTHER4 has eight, so code using these strings must accept both
/// lengths. Letter case is mixed, for example "ffd200" next to "FFD200", and several names share
/// one value, such as "FFFFFF" and "00ccff". Because these are const strings, each value is fixed
/// when the code is compiled and cannot be changed at runtime.
/// </summary>
public class MyColor
{
    public const string COLOR_GAME_JACKPOT = "C0CC83";	//游戏_奖池
    public const string COLOR_ACCOUNT_NAME = "FFFFFF";	//游戏_账户_用户
    public const string COLOR_ACCOUNT_BALANCE = "C0CC83";	//游戏_账户_余额
    public const string COLOR_CANNON_COST = "F8F5B2";	//游戏_炮管_炮价
    public const string COLOR_NET_NUM = "00FFDE";	//游戏_渔网_编号
    public const string COLOR_ROOM_INFO = "FEFFFF";	//游戏_房间_信息
    public const string COLOR_ROOM_COUNTDOWN = "5DAED5";	//游戏_房间_倒计时

    public const string COLOR_TASK_TITLE = "FFFFFF";	//游戏_任务_文字
    public const string COLOR_TASK_AWARD = "FFF000";	//游戏_任务_奖金
    public const string COLOR_TASK_NAME = "00ccff";	//游戏_任务_鱼名字
    public const string COLOR_TASK_HUNTED = "ff9000";	//游戏_任务_成就进度
    public const string COLOR_TASK_TARGET = "00ccff";	//游戏_任务_成就目标

    public const string COLOR_RANK_NAME_OTHER = "FFED74";	//游戏_个人排名_他人用户名
    public const string COLOR_RANK_NAME_OTHER2 = "ABBEDF";	//游戏_个人排名_2-5用户名
    public const string COLOR_RANK_NAME_OTHER3 = "348CF4";	//游戏_个人排名_5-20用户名
    //游戏_个人排名_20-200用户名
    public const string COLOR_RANK_NAME_OTHER4 = "9A6523FF";	
    public const string COLOR_RANK_NAME_SELF = "ff9000";	//游戏_个人排名_自己用户名
    public const string COLOR_RANK_EARN = "FFF000";	//游戏_个人排名_收入值
    public const string COLOR_RANK_COST = "D24F09";	//游戏_个人排名_消耗值
    public const string COLOR_RANK_TITLE = "FFFFFF";	//游戏_个人排名_标题
    public const string COLOR_RANK_NO_1 = "F0FF00";	//游戏_个人排名_1标题
    public const string COLOR_RANK_NO_2 = "D6CDCD";	//游戏_个人排名_2标题
    public const string COLOR_RANK_NO_3 = "D24F09";	//游戏_个人排名_3标题
    public const string COLOR_RANK_NO_4 = "00DEFF";	//游戏_个人排名_4-20标题

    public const string COLOR_SETTLEMENT_EARN = "FFF400";	//游戏_结算_收入
    public const string COLOR_SETTLEMENT_EARN_COST = "FFFFFF"; //游戏_结算_加号
    public const string COLOR_SETTLEMENT_WIN = "F8D247";	//游戏_结算_胜
    public const string COLOR_SETTLEMENT_LOST = "70A0FF";	//游戏_结算_败

    public const string COLOR_HALL_TITLE = "FFD200";	//游戏_大厅_标题
    public const string COLOR_HALL_TITLE_EMPTY = "00FCF0";	//游戏_大厅_无玩家
    public const string COLOR_HALL_CONTENT = "BCAF9A";	//游戏_大厅_内容
    public const string COLOR_HALL_ROOM_ON = "ffd200";	//游戏_大厅_房间选中
    public const string COLOR_HALL_ROOM_OFF = "FFFFFF";	//游戏_大厅_房间未选
    public const string COLOR_HALL_TOP_ON = "ffd200";	//游戏_大厅_排行选中
    public const string COLOR_HALL_TOP_OFF = "FFFFFF";	//游戏_大厅_排行未选

    public const string COLOR_BILL_TOP_ON = "65c202";	//游戏_话费_排行选中
    public const string COLOR_BILL_TOP_OFF = "9a6523";	//游戏_话费_排行未选

    public const string COLOR_ROULETTE_USER1 = "FBEA00";	//游戏_转盘_用户名_1
    public const string COLOR_ROULETTE_USER2 = "6BCDF1";	//游戏_转盘_用户名_2
    public const string COLOR_ROULETTE_USER3 = "FD0017";	//游戏_转盘_用户名_3
    public const string COLOR_ROULETTE_USER4 = "D874FF";	//游戏_转盘_用户名_4

    public const string COLOR_BUYFISH_REPORT_TITLE_ON = "F4D658"; //游戏_购鱼报表_标题选中
    public const string COLOR_BUYFISH_REPORT_TITLE_OFF = "a6a8af";	//游戏_购鱼报表_标题未选中

}
