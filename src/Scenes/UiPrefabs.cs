// Stands for what the Unity editor would hold: the UI prefabs under Resources/UI, built in code.
// Each holds just the objects its script references or finds by name; buttons are named after the
// field that holds them, else after the handler they call, and wired to it as the editor would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder makes a new root through Make.Root, which is inactive unless asked otherwise, puts
/// the script's children under it and returns the root GameObject. Register maps each path under
/// UI/ to its builder.
/// </summary>
public static class UiPrefabs
{
    // MissionInGame has one slot per daily mission in ConfigData/MissionData.
    public const int DailyMissions = 3;

    /// <summary>
    /// Every path here has a builder in this class; a name that is not listed cannot be loaded
    /// under UI/.
    /// </summary>
    public static void Register()
    {
        Host.RegisterPrefab("UI/StartPage", StartPagePrefab);
        Host.RegisterPrefab("UI/SelectCarPage", SelectCarPagePrefab);
        Host.RegisterPrefab("UI/WeaponPage", WeaponPagePrefab);
        Host.RegisterPrefab("UI/InGamePage", InGamePagePrefab);
        Host.RegisterPrefab("UI/ResultPage", ResultPagePrefab);
        Host.RegisterPrefab("UI/OptionPage", OptionPagePrefab);
        Host.RegisterPrefab("UI/MissionPage", MissionPagePrefab);
        Host.RegisterPrefab("UI/MissionInGame", MissionInGamePrefab);
        Host.RegisterPrefab("UI/PausePage", PausePagePrefab);
        Host.RegisterPrefab("UI/StorePage", StorePagePrefab);
        Host.RegisterPrefab("UI/RelivePage", RelivePagePrefab);
        Host.RegisterPrefab("UI/LogonRewardPage", LogonRewardPagePrefab);
        Host.RegisterPrefab("UI/LoadingPage", LoadingPagePrefab);
        Host.RegisterPrefab("UI/TopBar", TopBarPrefab);
        Host.RegisterPrefab("UI/Message", MessagePrefab);
        Host.RegisterPrefab("UI/LackOfMoney", LackOfMoneyPrefab);
        Host.RegisterPrefab("UI/RewardPopup", RewardPopupPrefab);
        Host.RegisterPrefab("UI/NewRecordPopup", NewRecordPopupPrefab);
        Host.RegisterPrefab("UI/StoreItem", StoreItemPrefab);
        Host.RegisterPrefab("UI/LogonItem", LogonItemPrefab);
        Host.RegisterPrefab("UI/MissionItem", MissionItemPrefab);
    }

    #region 页面

    /// <summary>
    /// The CloseButton field and the QuitGame button both call page.QuitGame, so either one quits.
    /// </summary>
    static GameObject StartPagePrefab()
    {
        StartPage page = Make.Root<StartPage>("StartPage");
        Transform t = page.transform;
        page.User_ID = Make.Label(t, "User_ID");
        Make.Press(t, "StartGame", page.StartGame);
        Make.Press(t, "OnSettingClick", page.OnSettingClick);
        Make.Press(t, "QuitGame", page.QuitGame);
        // The page keeps only the button's transform, not the Button itself.
        page.CloseButton = Make.Press(t, "CloseButton", page.QuitGame).transform;
        return page.gameObject;
    }

    static GameObject SelectCarPagePrefab()
    {
        SelectCarPage page = Make.Root<SelectCarPage>("SelectCarPage");
        Transform t = page.transform;

        // 车辆信息
        Transform info = page.InfoPart = Make.Node(t, "InfoPart");
        page.CarName = Make.Label(info, "CarName");
        page.ArmorText = Make.Label(info, "ArmorText");
        page.ArmorSlider = Make.Bar(info, "ArmorSlider");
        page.OperateText = Make.Label(info, "OperateText");
        page.OperateSlider = Make.Bar(info, "OperateSlider");
        page.WeightText = Make.Label(info, "WeightText");
        page.WeightSlider = Make.Bar(info, "WeightSlider");

        // 主按钮
        Transform main = page.MainButtons = Make.Node(t, "MainButtons");
        Make.Press(main, "StartGame", page.StartGame);
        Button upgrade = Make.Press(main, "OnUpgradeClick", page.OnUpgradeClick);
        // The tip is a child of the upgrade button and starts hidden; the same goes for MissionTip
        // under the mission button.
        page.UpgradeTip = Make.Picture(upgrade.transform, "UpgradeTip", false);
        Make.Press(main, "OnWeaponClick", page.OnWeaponClick);
        Button mission = Make.Press(main, "OnMissionClick", page.OnMissionClick);
        page.MissionTip = Make.Picture(mission.transform, "MissionTip", false);
        Make.Press(main, "OnFreeDiamondClick", page.OnFreeDiamondClick);
        Make.Press(main, "OnMoreGameClick", page.OnMoreGameClick);
        // This button is named after its field, not after its handler OnFacebookShare.
        page.ShareButton = Make.Press(main, "ShareButton", page.OnFacebookShare);

        // 升级按钮: armor, operate, weight
        page.UpgradeButtons = Make.Node(t, "UpgradeButtons", false);
        page.UpgradeButtonList = new List<UpgradeButton>
        {
            UpgradeRow(page.UpgradeButtons, "ArmorUpgrade"),
            UpgradeRow(page.UpgradeButtons, "OperateUpgrade"),
            UpgradeRow(page.UpgradeButtons, "WeightUpgrade")
        };

        page.LeftButton = Make.Press(t, "LeftButton", page.OnLeftClick);
        page.RightButton = Make.Press(t, "RightButton", page.OnRightClick);
        // BuyButton starts hidden. Inside it the gold price label is visible and the diamond one
        // hidden, so by default it shows a gold price.
        page.BuyButton = Make.Press(t, "BuyButton", page.BuyCar, false);
        page.GoldBuyPrice = Make.Label(page.BuyButton.transform, "GoldBuyPrice");
        page.DiamondBuyPrice = Make.Label(page.BuyButton.transform, "DiamondBuyPrice", "", false);
        return page.gameObject;
    }

    // One upgrade row; SelectCarPage wires BuyPart and FreePart itself.
    static UpgradeButton UpgradeRow(Transform parent, string name)
    {
        UpgradeButton row = Make.Ui<UpgradeButton>(parent, name);
        Transform t = row.transform;
        row.BuyPart = Make.Press(t, "BuyPart");
        row.Price = Make.Label(row.BuyPart.transform, "Price");
        row.FreePart = Make.Press(t, "FreePart", null, false);
        row.MaxPart = Make.Node(t, "MaxPart", false);
        Make.Label(row.MaxPart, "Max", "MAX");
        Transform levels = Make.Node(t, "LevelItems");
        row.LevelItems = new List<Image>();
        // Five level images, Level0 to Level4, in index order, all under the LevelItems node.
        for (int i = 0; i < 5; i++)
        {
            row.LevelItems.Add(Make.Picture(levels, "Level" + i, false));
        }
        return row;
    }

    /// <summary>
    /// Buy starts hidden and install visible. The left, right and free-diamond buttons are named
    /// after their handlers and wired here.
    /// </summary>
    static GameObject WeaponPagePrefab()
    {
        WeaponPage page = Make.Root<WeaponPage>("WeaponPage");
        Transform t = page.transform;
        // 行的顺序: damage, ammo, reload
        page.InfoPart = Make.Node(t, "InfoPart");
        // Index 0 is damage, 1 ammo and 2 reload.
        page.InfoItems = new WeaponInfoItem[]
        {
            InfoRow(page.InfoPart, "DamageItem"),
            InfoRow(page.InfoPart, "BulletItem"),
            InfoRow(page.InfoPart, "ReloadItem")
        };
        // Buy and install are wired by the page itself.
        page.BuyButton = Make.Press(t, "BuyButton", null, false);
        page.BuyPrice = Make.Label(page.BuyButton.transform, "BuyPrice");
        page.InstallButton = Make.Press(t, "InstallButton");
        // The label is a child of the button; the page does not keep it in a field.
        Make.Label(page.InstallButton.transform, "Name", "INSTALL");
        Make.Press(t, "OnLeftClick", page.OnLeftClick);
        Make.Press(t, "OnRightClick", page.OnRightClick);
        Make.Press(t, "OnFreeDiamondClick", page.OnFreeDiamondClick);
        return page.gameObject;
    }

    // One weapon attribute row; its Upgrade button is wired by WeaponInfoItem.init.
    static WeaponInfoItem InfoRow(Transform parent, string name)
    {
        WeaponInfoItem row = Make.Ui<WeaponInfoItem>(parent, name);
        Transform t = row.transform;
        row.Value = Make.Label(t, "Value");
        row.ValueSlider = Make.Bar(t, "ValueSlider");
        row.Upgrade = Make.Press(t, "Upgrade");
        row.Price = Make.Label(row.Upgrade.transform, "Price");
        row.MaxItem = Make.Node(t, "MaxItem", false);
        Make.Label(row.MaxItem, "Max", "MAX");
        return row;
    }

    /// <summary>
    /// At first the page shows health, score, cash, kills, distance, ammo and the shoot button. The
    /// two messages, the combo group and the control group start hidden.
    /// </summary>
    static GameObject InGamePagePrefab()
    {
        InGamePage page = Make.Root<InGamePage>("InGamePage");
        Transform t = page.transform;
        // Each message node gets one child label called Text, which is not stored in a field.
        page.StartGameMessage = Make.Node(t, "StartGameMessage", false);
        Make.Label(page.StartGameMessage, "Text");
        page.MissionMessage = Make.Node(t, "MissionMessage", false);
        Make.Label(page.MissionMessage, "Text");

        page.BloodSlider = Make.Bar(t, "BloodSlider");
        page.GameScore = Make.Label(t, "GameScore");
        page.GameCash = Make.Label(t, "GameCash");
        page.KillZombieCount = Make.Label(t, "KillZombieCount");
        page.TravelDistance = Make.Label(t, "TravelDistance");

        page.KillsRoot = Make.Node(t, "KillsRoot", false);
        page.CpmboKillCount = Make.Label(page.KillsRoot, "CpmboKillCount");
        page.ComboSlider = Make.Bar(page.KillsRoot, "ComboSlider");

        page.BulletRoot = Make.Node(t, "BulletRoot");
        // The bullet gauge is an Image, not a Slider, unlike BloodSlider and ComboSlider.
        page.BulletSlider = Make.Picture(page.BulletRoot, "BulletSlider");
        page.BulletCount = Make.Label(page.BulletRoot, "BulletCount");
        // This reload button is a child of BulletRoot and is named after its handler.
        Make.Press(page.BulletRoot, "OnReloading", page.OnReloading);

        page.ShootButton = Make.Press(t, "ShootButton", page.OnShootClick);
        // 屏幕摇杆: its knob is the page's Stick as well
        page.ControlButtons = Make.Node(t, "ControlButtons", false);
        JoyStick joyStick = Make.Ui<JoyStick>(page.ControlButtons, "JoyStick");
        // One transform, the knob, is set as both joyStick.Stick and page.Stick.
        joyStick.Stick = page.Stick = Make.Picture(joyStick.transform, "Stick").transform;

        Make.Press(t, "OnMissionClick", page.OnMissionClick);
        Make.Press(t, "OnPauseClick", page.OnPauseClick);
        return page.gameObject;
    }

    /// <summary>
    /// The count and gold labels come in pairs for kills, distance and checkpoints, plus a total.
    /// NewRecord starts hidden.
    /// </summary>
    static GameObject ResultPagePrefab()
    {
        ResultPage page = Make.Root<ResultPage>("ResultPage");
        Transform t = page.transform;
        page.NewRecord = Make.Node(t, "NewRecord", false);
        Make.Label(page.NewRecord, "Label", "NEW RECORD");
        page.GameScore = Make.Label(t, "GameScore");
        page.BestScore = Make.Label(t, "BestScore");
        page.KillZombiesCount = Make.Label(t, "KillZombiesCount");
        page.KillZombiesGolds = Make.Label(t, "KillZombiesGolds");
        page.DistanceCount = Make.Label(t, "DistanceCount");
        page.DistanceGolds = Make.Label(t, "DistanceGolds");
        page.CheckPointsCount = Make.Label(t, "CheckPointsCount");
        page.CheckPointsGolds = Make.Label(t, "CheckPointsGolds");
        page.TotalGolds = Make.Label(t, "TotalGolds");
        // Only the transform of the double-reward button is kept.
        page.DoubleButton = Make.Press(t, "DoubleButton", page.DoubleReward).transform;
        Make.Press(t, "BackHome", page.BackHome);
        return page.gameObject;
    }

    #endregion

    #region 二级界面

    /// <summary>
    /// The prefab path and root are named OptionPage, but the script is SettingPopup, and all its
    /// widgets sit under Popup.
    /// </summary>
    static GameObject OptionPagePrefab()
    {
        SettingPopup page = Make.Root<SettingPopup>("OptionPage");
        Transform popup = page.Popup = Make.Node(page.transform, "Popup");
        // Make.Bar drops the slider's float and calls UpdateSensibilityKey with no arguments on
        // every change.
        page.SensibilitySlider = Make.Bar(popup, "SensibilitySlider", page.UpdateSensibilityKey);
        page.SensibilityKey = Make.Label(popup, "SensibilityKey");
        // Toggles are wired by the popup's Awake.
        page.SoundToggle = Make.Switch(popup, "SoundToggle", true);
        page.MusicToggle = Make.Switch(popup, "MusicToggle", true);
        page.GameModelButtons = Make.Node(popup, "GameModelButtons");
        // The two mode toggles share GameModelButtons as their parent, so Make.Group puts the
        // ToggleGroup there; gravity starts on and buttons off.
        page.GravityModel = Make.Switch(page.GameModelButtons, "GravityModel", true);
        page.ButtonModel = Make.Switch(page.GameModelButtons, "ButtonModel", false);
        Make.Group(page.GravityModel, page.ButtonModel);
        Make.Press(popup, "OnConfirmClick", page.OnConfirmClick);
        return page.gameObject;
    }

    /// <summary>
    /// ItemRoot starts empty, and the only button closes the page.
    /// </summary>
    static GameObject MissionPagePrefab()
    {
        MissionPage page = Make.Root<MissionPage>("MissionPage");
        page.ItemRoot = Make.Node(page.transform, "ItemRoot");
        Make.Press(page.transform, "Close", page.Close);
        return page.gameObject;
    }

    /// <summary>
    /// Each MissonInGameItem is made with new rather than added as a component. Only its widgets
    /// are objects in the scene, under that row's Mission node.
    /// </summary>
    static GameObject MissionInGamePrefab()
    {
        MissionInGame page = Make.Root<MissionInGame>("MissionInGame");
        Transform t = page.transform;
        page.Missions = new List<MissonInGameItem>();
        for (int i = 0; i < DailyMissions; i++)
        {
            Transform row = Make.Node(t, "Mission" + i);
            MissonInGameItem item = new MissonInGameItem();
            item.Icon = Make.Picture(row, "Icon", false);
            item.Describe = Make.Label(row, "Describe");
            item.Progress = Make.Label(row, "Progress");
            item.Experience = new List<GameObject>();
            // Three star objects per row, Star0 to Star2; Experience keeps their GameObjects, not
            // the Images.
            for (int j = 0; j < 3; j++)
            {
                item.Experience.Add(Make.Picture(row, "Star" + j).gameObject);
            }
            page.Missions.Add(item);
        }
        Make.Press(t, "ClosePage", page.ClosePage);
        return page.gameObject;
    }

    /// <summary>
    /// The same controls as OptionPage, except that the gravity and button toggles sit straight
    /// under Content, so Make.Group adds the ToggleGroup to Content itself.
    /// </summary>
    static GameObject PausePagePrefab()
    {
        PausePage page = Make.Root<PausePage>("PausePage");
        Transform content = page.Content = Make.Node(page.transform, "Content");
        page.SensibilitySlider = Make.Bar(content, "SensibilitySlider", page.UpdateSensibilityKey);
        page.SensibilityKey = Make.Label(content, "SensibilityKey");
        // Toggles are wired by the page's Awake.
        page.SoundToggle = Make.Switch(content, "SoundToggle", true);
        page.MusicToggle = Make.Switch(content, "MusicToggle", true);
        page.GravityModel = Make.Switch(content, "GravityModel", true);
        page.ButtonModel = Make.Switch(content, "ButtonModel", false);
        Make.Group(page.GravityModel, page.ButtonModel);
        Make.Press(content, "OnContinueClick", page.OnContinueClick);
        Make.Press(content, "OnRestartClick", page.OnRestartClick);
        Make.Press(content, "OnExitClick", page.OnExitClick);
        return page.gameObject;
    }

    /// <summary>
    /// StoreItems and StoreItemRoot start empty. The eight sprites, Commodity0 to Commodity7, match
    /// the 1 + 1 + 3 + 3 goods named below.
    /// </summary>
    static GameObject StorePagePrefab()
    {
        StorePage page = Make.Root<StorePage>("StorePage");
        page.StoreItemRoot = Make.Node(page.transform, "StoreItemRoot");
        // 每个商品一个图标: free gift, no ads, three gold packs, three diamond packs
        page.StoreItems = new List<StoreItem>();
        page.CommodityIcons = new List<Sprite>();
        for (int i = 0; i < 8; i++)
        {
            page.CommodityIcons.Add(Make.Art("Commodity" + i));
        }
        return page.gameObject;
    }

    /// <summary>
    /// The page has just three buttons, each named after the handler it calls.
    /// </summary>
    static GameObject RelivePagePrefab()
    {
        RelivePage page = Make.Root<RelivePage>("RelivePage");
        Transform t = page.transform;
        Make.Press(t, "OnFreeReliveClick", page.OnFreeReliveClick);
        Make.Press(t, "CostToRelive", page.CostToRelive);
        Make.Press(t, "Skip", page.Skip);
        return page.gameObject;
    }

    /// <summary>
    /// ItemRoot starts empty; DoubleCollect is kept in a field and also wired to
    /// OnDoubleCollectClick here.
    /// </summary>
    static GameObject LogonRewardPagePrefab()
    {
        LogonRewardPage page = Make.Root<LogonRewardPage>("LogonRewardPage");
        page.ItemRoot = Make.Node(page.transform, "ItemRoot");
        page.DoubleCollect = Make.Press(page.transform, "DoubleCollect", page.OnDoubleCollectClick);
        // 七天的奖励图标
        page.RewardIcons = new Sprite[7];
        for (int i = 0; i < page.RewardIcons.Length; i++)
        {
            page.RewardIcons[i] = Make.Art("LogonReward" + i);
        }
        return page.gameObject;
    }

    #endregion

    #region 加载界面、顶栏与弹窗

    /// <summary>
    /// The slider has no change handler; the page only fills in the slider and the two labels.
    /// </summary>
    static GameObject LoadingPagePrefab()
    {
        LoadingPage page = Make.Root<LoadingPage>("LoadingPage");
        Transform t = page.transform;
        page.LoadingSlider = Make.Bar(t, "LoadingSlider");
        page.LoadingValue = Make.Label(t, "LoadingValue");
        page.Tips = Make.Label(t, "Tips");
        return page.gameObject;
    }

    static GameObject TopBarPrefab()
    {
        TopBar bar = Make.Root<TopBar>("TopBar");
        Transform t = bar.transform;
        // Only the back button's transform is kept; the currency button is not stored in a field.
        bar.BackButton = Make.Press(t, "BackButton", bar.OnBackClick).transform;
        bar.Gold = Make.Label(t, "Gold");
        bar.Diamond = Make.Label(t, "Diamond");
        Make.Press(t, "OnCurrencyClick", bar.OnCurrencyClick);
        return bar.gameObject;
    }

    /// <summary>
    /// The message label sits under Content, which is stored in its own field.
    /// </summary>
    static GameObject MessagePrefab()
    {
        MessagePopup popup = Make.Root<MessagePopup>("Message");
        popup.Content = Make.Node(popup.transform, "Content");
        popup.Message = Make.Label(popup.Content, "Message");
        return popup.gameObject;
    }

    /// <summary>
    /// All three buttons and both labels sit under Content.
    /// </summary>
    static GameObject LackOfMoneyPrefab()
    {
        LackMoneyPopup popup = Make.Root<LackMoneyPopup>("LackOfMoney");
        Transform content = popup.Content = Make.Node(popup.transform, "Content");
        popup.Title = Make.Label(content, "Title");
        popup.Message = Make.Label(content, "Message");
        Make.Press(content, "OnBuyClick", popup.OnBuyClick);
        Make.Press(content, "OnFreeClick", popup.OnFreeClick);
        Make.Press(content, "Close", popup.Close);
        return popup.gameObject;
    }

    /// <summary>
    /// Gold and diamond each get a part node holding a label, so either part can be shown or hidden
    /// on its own.
    /// </summary>
    static GameObject RewardPopupPrefab()
    {
        RewardPopup popup = Make.Root<RewardPopup>("RewardPopup");
        Transform content = popup.Content = Make.Node(popup.transform, "Content");
        popup.GoldPart = Make.Node(content, "GoldPart");
        popup.GoldText = Make.Label(popup.GoldPart, "GoldText");
        popup.DiamondPart = Make.Node(content, "DiamondPart");
        popup.DiamondText = Make.Label(popup.DiamondPart, "DiamondText");
        Make.Press(content, "OnCollectClick", popup.OnCollectClick);
        return popup.gameObject;
    }

    /// <summary>
    /// The reward row and ConfirmButton both start hidden; the button calls OnCollectClick.
    /// </summary>
    static GameObject NewRecordPopupPrefab()
    {
        NewRecordPopup popup = Make.Root<NewRecordPopup>("NewRecordPopup");
        Transform content = popup.Content = Make.Node(popup.transform, "Content");
        popup.Reward = Make.Node(content, "Reward", false);
        popup.RewardCoins = Make.Label(popup.Reward, "RewardCoins");
        popup.ConfirmButton = Make.Press(content, "ConfirmButton", popup.OnCollectClick, false);
        return popup.gameObject;
    }

    #endregion

    #region 列表项 (saved active)

    /// <summary>
    /// List items are built active, unlike the pages above, which start hidden.
    /// </summary>
    static GameObject StoreItemPrefab()
    {
        StoreItem item = Make.Root<StoreItem>("StoreItem", true);
        Transform t = item.transform;
        item.Title = Make.Label(t, "Title");
        item.CommodityIcon = Make.Picture(t, "CommodityIcon");
        // The page hides a whole currency row through the text's parent.
        item.Golds = Make.Label(Make.Node(t, "GoldRow"), "Golds");
        item.Diamonds = Make.Label(Make.Node(t, "DiamondRow"), "Diamonds");
        item.Price = Make.Label(t, "Price");
        // Wired by StorePage.
        item.BuyButton = Make.Press(t, "BuyButton");
        item.ButtonName = Make.Label(item.BuyButton.transform, "ButtonName");
        return item.gameObject;
    }

    /// <summary>
    /// Describe starts hidden while the Rewards node and both of its labels show. CollectButton has
    /// no handler here.
    /// </summary>
    static GameObject LogonItemPrefab()
    {
        LogonRewardItem item = Make.Root<LogonRewardItem>("LogonItem", true);
        Transform t = item.transform;
        item.Title = Make.Label(t, "Title");
        item.Icon = Make.Picture(t, "Icon");
        item.Rewards = Make.Node(t, "Rewards");
        item.Golds = Make.Label(item.Rewards, "Golds");
        item.Diamonds = Make.Label(item.Rewards, "Diamonds");
        item.Describe = Make.Label(t, "Describe", "", false);
        // Wired by LogonRewardPage.
        item.CollectButton = Make.Press(t, "CollectButton");
        return item.gameObject;
    }

    /// <summary>
    /// CompleteIcon and ReceiveButton start hidden, while SkipButton and the three stars, Star0 to
    /// Star2, show. Neither button has a handler here.
    /// </summary>
    static GameObject MissionItemPrefab()
    {
        MissionItem item = Make.Root<MissionItem>("MissionItem", true);
        Transform t = item.transform;
        item.CompleteIcon = Make.Picture(t, "CompleteIcon", false);
        item.Describe = Make.Label(t, "Describe");
        item.Progress = Make.Label(t, "Progress");
        item.AwardCount = Make.Label(t, "AwardCount");
        Transform stars = Make.Node(t, "Stars");
        item.Stars = new List<Image>();
        for (int i = 0; i < 3; i++)
        {
            item.Stars.Add(Make.Picture(stars, "Star" + i));
        }
        // Wired by MissionPage.
        item.ReceiveButton = Make.Press(t, "ReceiveButton", null, false);
        item.SkipButton = Make.Press(t, "SkipButton");
        return item.gameObject;
    }

    #endregion
}
