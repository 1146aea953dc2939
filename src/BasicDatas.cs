// 游戏静态数据，不随场景的销毁重载而改变

public class BasicDatas
{
    //签到系统时间 天数
    public const string MissionLastRefreshDay = "MISSION_LAST_REFRESH_DAY";
    //签到系统时间 时间
    public const string MissionLastRefreshTime = "MISSION_LAST_REFRESH_TIME";
    //签到系统完成情况 isSigned=[...,...,...,...]
    public const string IsRewardMissionReceived = "IS_REWARD_MISSION_RECEIEVED";
    //商城免费时间 天数
    public const string StoreLastFreeDay = "STORE_LAST_FREE_DAY";
    //商城免费时间 时间
    public const string StoreLastFreeTime = "STORE_LAST_FREE_TIME";
    //斩杀丧尸数最大纪录
    public const string BestScore = "GAME_BEST_SCORE";
    //签到系统json数据
    public const string LogonSaveData = "GAME_LOGON_SAVE_DATA";
    //上一次签到日期
    public const string LastLogonDate = "LAST_LOGON_DATE";
    //汽车改装json数据
    public const string CarSaveData = "CAR_SAVE_DATA";
    //枪械改装json数据
    public const string GunSaveData = "GUN_SAVE_DATA";
    //游戏玩家页面访问json数据
    public const string PageLogSaveData = "PAGE_LOG_SAVE_DATA";
    //游戏分享数据
    public const string GameShareSaveData = "GAME_SHARE_SAVEDATA";
}
