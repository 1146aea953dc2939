/*
 * Holds state shared through a static instance: the per-run counters that GameSceneManager resets
 * and fills, prefab and config lists, and the saved settings and currencies. Each setting has a
 * private field loaded from PlayerPrefs at start and a property whose setter writes the new value
 * back at once, so reads are cheap and changes survive a restart. Awake must run before managers
 * that read instance or its lists. It sets instance, loads saved values and the XML configuration,
 * counts a new login day, and starts the SDK and page logging.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalData : MonoBehaviour
{
    // 全局数据管理类组件
    public static GlobalData instance;
    // 暴露名为isGaming的变量
    // 判断是否在游戏中（是否应该停止时间流逝）
    [HideInInspector]
    public bool isGaming;
    // 标题
    [Header("检查点")]
    public GameObject CheckPoint;
    [HideInInspector]
    public int CheckPoints;
    [HideInInspector]
    public int TotalZombieKilled;
    [HideInInspector]
    public int ZombieKilledByCar;
    [HideInInspector]
    public int ZombieKilledByGun;
    [HideInInspector]
    public float RunningDistance;
    [HideInInspector]
    public int GoldsByCheckPoints;
    [HideInInspector]
    public int GoldsByKillZombie;
    [HideInInspector]
    public int GoldsByRunning;
    [HideInInspector]
    public int ScoreByKillZombie;
    [HideInInspector]
    public int ScoreByRunning;
    [HideInInspector]
    public int ReliveTimes;
    // 存放数据的变量
    private int game_gold;
    private int game_diamond;
    private bool show_advertisement;
    private bool game_sound;
    private bool game_music;
    private float game_sensibility;
    private int control_type;
    private int car_index;
    private int weapon_index;
    private int honour_level;
    private int honour_experience;
    private int logon_days;
    // 标题
    [Header("展示的车")]
    public List<GameObject> DisplayCars = new List<GameObject>();
    // 标题
    [Header("展示的枪")]
    public List<GameObject> DisplayWeapons = new List<GameObject>();
    // 标题
    [Header("游戏中的路障")]
    public List<GameObject> GameObstacles = new List<GameObject>();
    // 标题
    [Header("游戏中的僵尸")]
    public List<GameObject> GameZombies = new List<GameObject>();

    // 标题
    [Header("游戏中的车")]
    public List<CarInfo> GameCars = new List<CarInfo>();
    // 标题
    [Header("游戏中的枪")]
    public List<WeaponInfo> GameWeapons = new List<WeaponInfo>();
    [HideInInspector]
    public List<HonourData> HonourDatas = new List<HonourData>();
    [HideInInspector]
    public List<StoreData> StoreDatas = new List<StoreData>();
    [HideInInspector]
    public List<LogonData> LogonDatas = new List<LogonData>();
    [HideInInspector]
    public List<CarAttribute> CarAttributes = new List<CarAttribute>();
    [HideInInspector]
    public List<WeaponAttribute> WeaponAttributes = new List<WeaponAttribute>();
    // 游戏内金币代码
    public int GameGold
    {
        get
        {
            return game_gold;
        }
        set
        {
            // The setter writes through to PlayerPrefs on every assignment, so a += on GameGold
            // stores the new total immediately.
            game_gold = value;
            PlayerPrefs.SetInt("GAME_GOLD", game_gold);
        }
    }
    // 游戏内钻石代码
    public int GameDiamond
    {
        get
        {
            return game_diamond;
        }
        set
        {
            game_diamond = value;
            PlayerPrefs.SetInt("GAME_DIAMOND", game_diamond);
        }
    }
    // 是否显示广告代码
    public bool ShowAdvertisement
    {
        get
        {
            return show_advertisement;
        }
        set
        {
            show_advertisement = value;
            // Booleans are stored as 1 or 0, matching the == 1 test used when InitBasicData reads
            // them back.
            if (show_advertisement)
            {
                PlayerPrefs.SetInt("GAME_SHOWAD", 1);
                return;
            }
            PlayerPrefs.SetInt("GAME_SHOWAD", 0);
        }
    }
    // 游戏是否播放声音代码
    public bool GameSound
    {
        get
        {
            return game_sound;
        }
        set
        {
            game_sound = value;
            if (game_sound)
            {
                PlayerPrefs.SetInt("GAME_SOUND", 1);
                return;
            }
            PlayerPrefs.SetInt("GAME_SOUND", 0);
        }
    }
    // 游戏是否播放背景音乐
    public bool GameMusic
    {
        get
        {
            return game_music;
        }
        set
        {
            game_music = value;
            if (game_music)
            {
                PlayerPrefs.SetInt("GAME_MUSIC", 1);
                return;
            }
            PlayerPrefs.SetInt("GAME_MUSIC", 0);
        }
    }
    // 游戏灵敏度
    public float GameSensibility
    {
        get
        {
            return game_sensibility;
        }
        set
        {
            // Stored as a float; when nothing is saved it loads as 0.5.
            game_sensibility = value;
            PlayerPrefs.SetFloat("GAME_SENSIBILITY", game_sensibility);
        }
    }
    // 控制类型
    public int ControlType
    {
        get
        {
            return control_type;
        }
        set
        {
            control_type = value;
            PlayerPrefs.SetInt("GAME_CONTROLTYPE", control_type);
        }
    }
    // 车辆索引
    public int CarIndex
    {
        get
        {
            return car_index;
        }
        set
        {
            // CarIndex and WeaponIndex select the prefabs and data entries GameSceneManager uses,
            // so they must stay within GameCars and GameWeapons.
            car_index = value;
            PlayerPrefs.SetInt("GAME_CARINDEX", car_index);
        }
    }
    // 武器索引
    public int WeaponIndex
    {
        get
        {
            return weapon_index;
        }
        set
        {
            weapon_index = value;
            PlayerPrefs.SetInt("GAME_WEAPONINDEX", weapon_index);
        }
    }
    public int HonourLevel
    {
        get
        {
            return honour_level;
        }
        set
        {
            honour_level = value;
            PlayerPrefs.SetInt("GAME_HONOURLEVEL", honour_level);
        }
    }
    public int HonourExperience
    {
        get
        {
            return honour_experience;
        }
        set
        {
            honour_experience = value;
            PlayerPrefs.SetInt("GAME_HONOUREXPERIENCE", honour_experience);
        }
    }
    public int LogonDays
    {
        get
        {
            return logon_days;
        }
        set
        {
            // LogonDataManager compares this count against its seven-day reward window.
            logon_days = value;
            PlayerPrefs.SetInt("GAME_LOGONDYAS", logon_days);
        }
    }
    void Awake()
    {
        //将本身游戏对象赋予静态变量
        instance = this;
        // 设置屏幕常亮
        Screen.sleepTimeout = -1;
        // 初始化基本数据
        InitBasicData();
        // 从xml文档中读取数据到List
        LoadDataFromXml();
        // 检查登陆天数
        if (PlayerPrefs.GetString(BasicDatas.LastLogonDate) != GameTimeManager.getCurrentTime(CurrentTime.Date))
        {
            // A new day is any date string that differs from the stored one, so LogonDays counts
            // days with a login, not consecutive days. The property setter stores the new count.
            PlayerPrefs.SetString(BasicDatas.LastLogonDate, GameTimeManager.getCurrentTime(CurrentTime.Date));
            LogonDays++;
        }
        // SDK初始化
        GMGSDK.Init(new SdkCallbackManager());
        // 用户开始游戏后立即调用
        GMGSDK.SendStartGameLog();
        // 调用页面日志
        PageLogManager.Init();
    }
    /// <summary>
    /// Reads straight into the backing fields instead of through the properties, so loading does
    /// not write every value back. When a key is missing: ads, sound and music are on, sensibility
    /// is 0.5, control type is 0, honour level is 1, and both indices are 0.
    /// </summary>
    void InitBasicData()
    {
        // 初始化游戏金币变量
        game_gold = PlayerPrefs.GetInt("GAME_GOLD", 0);
        // 初始化游戏钻石变量
        game_diamond = PlayerPrefs.GetInt("GAME_DIAMOND", 0);
        // 判断是否显示广告变量
        show_advertisement = PlayerPrefs.GetInt("GAME_SHOWAD", 1) == 1;
        // 判断游戏声音是否播放变量
        game_sound = PlayerPrefs.GetInt("GAME_SOUND", 1) == 1;
        // 判断游戏背景音乐是否播放变量
        game_music = PlayerPrefs.GetInt("GAME_MUSIC", 1) == 1;
        // 游戏灵敏度变量
        game_sensibility = PlayerPrefs.GetFloat("GAME_SENSIBILITY", 0.5f);
        // 控制类型变量
        control_type = PlayerPrefs.GetInt("GAME_CONTROLTYPE", 0);
        // 荣誉等级变量
        honour_level = PlayerPrefs.GetInt("GAME_HONOURLEVEL", 1);
        honour_experience = PlayerPrefs.GetInt("GAME_HONOUREXPERIENCE", 0);
        // 登陆天数变量
        logon_days = PlayerPrefs.GetInt("GAME_LOGONDYAS", 0);
        // 当前车辆变量
        car_index = PlayerPrefs.GetInt("GAME_CARINDEX", 0);
        // 当前武器变量
        weapon_index = PlayerPrefs.GetInt("GAME_WEAPONINDEX", 0);
    }
    // 从xml文档中读取数据
    void LoadDataFromXml()
    {
        // LogonDatas must be filled here before LogonDataManager copies it in its own Awake.
        HonourDatas = DataManager.LoadData<HonourData>("ConfigData/HonourData", "HonourData");
        StoreDatas = DataManager.LoadData<StoreData>("ConfigData/StoreData", "StoreData");
        LogonDatas = DataManager.LoadData<LogonData>("ConfigData/LogonData", "LogonData");
        CarAttributes = DataManager.LoadData<CarAttribute>("ConfigData/CarAttribute", "CarAttribute");
        WeaponAttributes = DataManager.LoadData<WeaponAttribute>("ConfigData/WeaponAttribute", "WeaponAttribute");
    }
}
