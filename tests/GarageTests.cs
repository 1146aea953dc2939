// The garage. Start page, settings, login rewards, cars, upgrades, the garage view, free
// diamonds, share, more games and the back key, then the rules they rest on.
using UnityEngine;
using Xunit;

/// <summary>
/// Click(name, n) acts on the n-th object with that name and fails the test whenever the host
/// answers with a message, such as a button that is not interactable.
/// </summary>
public class GarageTests : GameTest
{
    // Into the garage, collecting day 1 (500 gold, 1 diamond) to close the login page.
    void Garage()
    {
        ToGarage();
        Click("CollectButton");
        Click("OnCollectClick");
        Game.Wait(1);
    }

    static GlobalData Data
    {
        get { return GlobalData.instance; }
    }

    /// <summary>
    /// Three seconds carry the launch past the loading page to the start page, where the
    /// sensitivity starts at 50%.
    /// </summary>
    [Fact]
    public void StartPageOpensSettingsAndQuitGameEndsTheProgram()
    {
        Game.Wait(3);
        Click("OnSettingClick");
        Assert.Contains("text SensibilityKey: 50%", Screen);
        Click("QuitGame");
        Assert.True(Game.Quit);
    }

    /// <summary>
    /// Switching ButtonModel on turns GravityModel off. After the relaunch the slider still reads
    /// 0.8 (shown as 80%), both sounds are still off and ControlType is 1, so every setting
    /// outlasted the restart.
    /// </summary>
    [Fact]
    public void SettingsAreSavedAndShownAfterARestart()
    {
        Game.Wait(3);
        Click("OnSettingClick");
        Assert.Null(Game.Slide("SensibilitySlider", 0.8f));
        Assert.Null(Game.SetToggle("SoundToggle", false));
        Assert.Null(Game.SetToggle("MusicToggle", false));
        Assert.Null(Game.SetToggle("ButtonModel", true));
        Assert.Contains("text SensibilityKey: 80%", Screen);
        Click("OnConfirmClick");
        Assert.DoesNotContain("SensibilitySlider", Screen);
        Restart();
        Game.Wait(3);
        Click("OnSettingClick");
        string screen = Screen;
        Assert.Contains("slider SensibilitySlider 0.8 of 1", screen);
        Assert.Contains("toggle SoundToggle off", screen);
        Assert.Contains("toggle MusicToggle off", screen);
        Assert.Contains("toggle GravityModel off", screen);
        Assert.Contains("toggle ButtonModel on", screen);
        Assert.Equal(1, Data.ControlType);
    }

    /// <summary>
    /// The login page appears between 0.3 and 0.8 seconds after StartGame. On day 1 only the first
    /// CollectButton works, and the second answers that it is not interactable.
    /// </summary>
    [Fact]
    public void LoginDaysPayAndStayCollected()
    {
        Game.Wait(3);
        Click("StartGame");
        Game.Wait(0.3f);
        Assert.DoesNotContain("DAY 1", Screen);
        Game.Wait(0.5f);
        Assert.Equal(1, Data.LogonDays);
        Assert.Equal("CollectButton is not interactable", Game.Click("CollectButton", 1));
        Click("CollectButton");
        string screen = Screen;
        Assert.Contains("text GoldText: 500", screen);
        Assert.Contains("text DiamondText: 1", screen);
        Click("OnCollectClick");
        Assert.Contains("text Gold: 500", Screen);
        Assert.Contains("text Diamond: 1", Screen);

        // A past last-login date makes the next launch count a new login day, so LogonDays becomes
        // 2. Day 2 pays the BULLDOG car (car 2) and offers no DoubleCollect.
        PlayerPrefs.SetString("LAST_LOGON_DATE", "2000-01-01");
        Restart();
        ToGarage();
        Assert.Equal(2, Data.LogonDays);
        Assert.DoesNotContain("button DoubleCollect", Screen);
        Click("CollectButton");
        Assert.Contains("Get New Car : BULLDOG", Screen);
        Assert.True(CarDataManager.instance.GetCarData(2).isBuy);

        // A third launch on the same day shows no login page, since both days so far are
        // collected.
        Restart();
        ToGarage();
        Assert.DoesNotContain("DAY 1", Screen);
        Assert.True(LogonDataManager.instance.GameLogonDatas[1].isCollected);
    }

    /// <summary>
    /// DoubleCollect pays day 1 twice, turning 500 gold and 1 diamond into 1000 and 2. It also
    /// marks the day collected, so the page closes.
    /// </summary>
    [Fact]
    public void DoubleCollectDoublesTodaysReward()
    {
        ToGarage();
        Click("DoubleCollect");
        string screen = Screen;
        Assert.Contains("text GoldText: 1000", screen);
        Assert.Contains("text DiamondText: 2", screen);
        Assert.DoesNotContain("DAY 1", screen);
        Assert.True(LogonDataManager.instance.GameLogonDatas[0].isCollected);
    }

    /// <summary>
    /// The unowned JUGGERNAUT hides StartGame. With 6000 gold, car 1 costs 5000 and leaves 1000. It
    /// can then start a run, and the car save string begins with cars 0 and 1 marked bought with no
    /// upgrades.
    /// </summary>
    [Fact]
    public void CarsCycleAndAreBoughtWithGold()
    {
        Garage();
        Click("LeftButton");
        Game.Wait(1);
        string screen = Screen;
        Assert.Contains("text CarName: JUGGERNAUT", screen);
        Assert.Contains("text GoldBuyPrice: 50000", screen);
        Assert.DoesNotContain("button StartGame", screen);
        Click("RightButton");
        Click("RightButton");
        Game.Wait(1);
        screen = Screen;
        Assert.Contains("text CarName: RAIDER", screen);
        Assert.Contains("text ArmorText: 300", screen);
        Assert.Contains("text OperateText: 60", screen);
        Assert.Contains("text WeightText: 45", screen);
        Click("BuyButton");
        Assert.Contains("text Message: Do You Want to Buy 5000 Golds?", Screen);
        Game.Back();
        Game.Back();
        Game.Wait(1);
        Assert.Contains("text CarName: SCOUT", Screen);

        Data.GameGold = 6000;
        Click("RightButton");
        Click("BuyButton");
        Game.Wait(1);
        Assert.Contains("text Gold: 1000", Screen);
        Assert.Contains("button StartGame", Screen);
        Assert.StartsWith("1_0_0_0,1_0_0_0,", PlayerPrefs.GetString("CAR_SAVE_DATA"));
        Game.Back();
        Game.Wait(1);
        Assert.Contains("button QuitGame", Screen);
    }

    /// <summary>
    /// BuyPart 1 is the operate upgrade: it takes 200 of the 500 gold, shows operate 55 and raises
    /// the next price to 400. With 100 gold the armor upgrade fails with a message. 6200 gold then
    /// buys all five armor levels and ends at exactly 0, so 6200 is their total. At level 5 the max
    /// marker replaces the buy button.
    /// </summary>
    [Fact]
    public void UpgradesTakeGoldUpToTheMax()
    {
        Garage();
        Click("OnUpgradeClick");
        Game.Wait(1);
        Assert.Contains("text Price: 200", Screen);
        Click("BuyPart", 1);
        string screen = Screen;
        Assert.Contains("text Gold: 300", screen);
        Assert.Contains("text OperateText: 55", screen);
        Assert.Contains("text Price: 400", screen);
        Assert.Contains("image Level0", screen);

        Data.GameGold = 100;
        Click("BuyPart", 0);
        Assert.Contains("text Title: No Enough Golds!", Screen);
        Click("Close");
        Data.GameGold = 6200;
        for (int i = 0; i < 5; i++)
        {
            Click("BuyPart", 0);
        }
        Assert.Equal(0, Data.GameGold);
        Assert.Equal(5, CarDataManager.instance.GetCarData(0).ArmorLevel);
        UpgradeButton armor = Game.Find<UpgradeButton>("ArmorUpgrade", 0);
        Assert.True(armor.MaxPart.gameObject.activeSelf);
        Assert.False(armor.BuyPart.gameObject.activeSelf);
    }

    /// <summary>
    /// 200 gold matches the first upgrade price, which is enough to show the tip in the garage;
    /// opening the upgrade page clears it.
    /// </summary>
    [Fact]
    public void UpgradeTipShowsWhileAnUpgradeIsAffordable()
    {
        Game.Wait(3);
        Data.GameGold = 200;
        Click("StartGame");
        Assert.Contains("image UpgradeTip", Screen);
        Click("OnUpgradeClick");
        Assert.DoesNotContain("image UpgradeTip", Screen);
    }

    /// <summary>
    /// Type 1 is armor, 2 operate and 3 weight, as the car save string test shows. In the run,
    /// operate level 2 gives a horizontal speed of 6, weight level 1 a mass of 44, and the
    /// untouched armor a max HP of 200.
    /// </summary>
    [Fact]
    public void RunFollowsTheOperateAndWeightLevels()
    {
        Garage();
        CarDataManager.instance.AttributeUpgrade(0, 2);
        CarDataManager.instance.AttributeUpgrade(0, 2);
        CarDataManager.instance.AttributeUpgrade(0, 3);
        Click("StartGame");
        Game.Wait(4);
        CarInfo car = GameSceneManager.instance.Car;
        Assert.Equal(6f, car.HorizontalSpeed, 3);
        Assert.Equal(44f, car.GetComponent<Rigidbody>().mass, 3);
        Assert.Equal(200, car.MaxHp);
    }

    /// <summary>
    /// The camera focus turns 10 degrees a second on its own. Swipe(100, -50) adds 10 degrees of
    /// yaw and 5 of pitch, and afterwards a further second leaves the angles unchanged. Each shown
    /// car and each installed gun moves the camera to its own spot.
    /// </summary>
    [Fact]
    public void GarageViewFollowsBrowsingInstallingAndSwipes()
    {
        Garage();
        Assert.Contains("garage: car DisplayCar0(Clone), gun DisplayGun0(Clone), camera at (0, 2, -7)", Screen);
        float yaw = DisplayManager.instance.CameraFocus.transform.localEulerAngles.y;
        Game.Wait(1);
        Assert.Equal(yaw + 10f, DisplayManager.instance.CameraFocus.transform.localEulerAngles.y, 1);

        Game.Swipe(100f, -50f);
        Vector3 angles = DisplayManager.instance.CameraFocus.transform.localEulerAngles;
        Assert.Equal(yaw + 20f, angles.y, 0);
        Assert.Equal(5f, angles.x, 1);
        Game.Wait(1);
        Assert.Equal(angles, DisplayManager.instance.CameraFocus.transform.localEulerAngles);

        Click("RightButton");
        Game.Wait(1);
        Assert.Contains("garage: car DisplayCar1(Clone), gun DisplayGun0(Clone), camera at (0, 1.5, -5)", Screen);
        Click("LeftButton");
        Data.GameDiamond = 1000;
        Click("OnWeaponClick");
        Game.Wait(1);
        Click("OnRightClick");
        Click("BuyButton");
        Click("InstallButton");
        Game.Wait(1);
        Assert.Contains("garage: car DisplayCar0(Clone), gun DisplayGun1(Clone), camera at (0, 2.5, -3.5)", Screen);
    }

    /// <summary>
    /// Free diamonds pay 2 and no gold, which adds to day 1's single diamond for 3.
    /// </summary>
    [Fact]
    public void FreeDiamondsPayTwo()
    {
        Garage();
        Click("OnFreeDiamondClick");
        Assert.Contains("text DiamondText: 2", Screen);
        Assert.DoesNotContain("GoldText", Screen);
        Click("OnCollectClick");
        Assert.Contains("text Diamond: 3", Screen);
    }

    /// <summary>
    /// A failed share shows a message. A successful one pays 8 diamonds and hides the button for
    /// the rest of the day, even across a relaunch, until a past share date brings it back.
    /// </summary>
    [Fact]
    public void ShareFailsOrPaysOncePerDay()
    {
        Garage();
        GMGSDK.ShareSucceeds = false;
        Click("ShareButton");
        Assert.Contains("text Message: SHARE FAILED", Screen);
        GMGSDK.ShareSucceeds = true;
        Click("ShareButton");
        Assert.Contains("text DiamondText: 8", Screen);
        Assert.DoesNotContain("button ShareButton", Screen);
        Restart();
        ToGarage();
        Assert.DoesNotContain("button ShareButton", Screen);
        PlayerPrefs.SetString("GAME_SHARE_SAVEDATA", "2000-01-01");
        Restart();
        ToGarage();
        Assert.Contains("button ShareButton", Screen);
    }

    /// <summary>
    /// The click is only reported to the SDK, and the log records it as clickEvt(101).
    /// </summary>
    [Fact]
    public void MoreGamesReportsThePromotionClick()
    {
        Garage();
        Click("OnMoreGameClick");
        Assert.Contains("GMGSDK.clickEvt(101)", Host.Log);
    }

    /// <summary>
    /// Back leaves the login page open. On the reward popup it closes the popup with its 500 gold
    /// already counted. It then closes the mission popup, returns from the upgrade page to the
    /// garage and from the garage to the start page, and on the start page ends the program.
    /// </summary>
    [Fact]
    public void BackClosesPopupsThenPagesThenEndsTheProgram()
    {
        ToGarage();
        Game.Back();
        Assert.Contains("text Title: DAY 1", Screen);
        Click("CollectButton");
        Game.Back();
        Assert.Equal(500, Data.GameGold);
        Assert.DoesNotContain("GoldText", Screen);
        Click("OnMissionClick");
        Assert.Contains("button Close", Screen);
        Game.Back();
        Assert.DoesNotContain("button Close", Screen);
        Click("OnUpgradeClick");
        Game.Back();
        Game.Wait(1);
        Assert.Contains("button OnUpgradeClick", Screen);
        Game.Back();
        Game.Wait(1);
        Assert.Contains("button QuitGame", Screen);
        Game.Back();
        Assert.True(Game.Quit);
    }

    /// <summary>
    /// The car save string holds one group per car: bought flag, then the armor, operate and weight
    /// levels. Car 3 reads 1_2_1_0 after two armor upgrades and one operate upgrade. Six weight
    /// upgrades leave car 0 at 5, and the relaunch reads the same levels back.
    /// </summary>
    [Fact]
    public void CarSaveStringIsReadBack()
    {
        CarDataManager cars = CarDataManager.instance;
        cars.ActivateCar(3);
        cars.AttributeUpgrade(3, 1);
        cars.AttributeUpgrade(3, 1);
        cars.AttributeUpgrade(3, 2);
        for (int i = 0; i < 6; i++)
        {
            cars.AttributeUpgrade(0, 3);
        }
        Assert.Equal("1_0_0_5,0_0_0_0,0_0_0_0,1_2_1_0,0_0_0_0", PlayerPrefs.GetString("CAR_SAVE_DATA"));
        Restart();
        CarData car = CarDataManager.instance.GetCarData(3);
        Assert.True(car.isBuy);
        Assert.Equal(new[] { 2, 1, 0 }, new[] { car.ArmorLevel, car.OperateLevel, car.WeightLevel });
        Assert.Equal(5, CarDataManager.instance.GetCarData(0).WeightLevel);
        Assert.False(CarDataManager.instance.GetCarData(1).isBuy);
    }

    /// <summary>
    /// The page shows while the login days are at most seven and fewer days are collected than have
    /// passed. Day 3 with two collected shows it and with three doesn't; day 8 doesn't show it even
    /// with none collected.
    /// </summary>
    [Theory]
    [InlineData(3, 2, true)]
    [InlineData(3, 3, false)]
    [InlineData(7, 6, true)]
    [InlineData(8, 0, false)]
    public void LoginPageShowsWithinSevenDaysWhileADayIsUncollected(int days, int collected, bool shows)
    {
        Data.LogonDays = days;
        for (int i = 0; i < collected; i++)
        {
            LogonDataManager.instance.GameLogonDatas[i].isCollected = true;
        }
        Assert.Equal(shows, LogonDataManager.instance.CanShowPage());
    }

    /// <summary>
    /// Day 2's reward (index 1) is car 2, and if that car is already owned it pays 2000 gold
    /// instead. Either way the car ends up owned, and the login save string marks only the second
    /// of seven days as collected.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CarDayGivesTheCarOr2000Gold(bool owned)
    {
        ToGarage();
        if (owned)
        {
            CarDataManager.instance.ActivateCar(2);
        }
        LogonDataManager.instance.GetReward(1);
        string screen = Screen;
        Assert.Equal(owned, screen.Contains("text GoldText: 2000"));
        Assert.Equal(!owned, screen.Contains("Get New Car : BULLDOG"));
        Assert.True(CarDataManager.instance.GetCarData(2).isBuy);
        Assert.Equal("0,1,0,0,0,0,0", PlayerPrefs.GetString("GAME_LOGON_SAVE_DATA"));
    }

    /// <summary>
    /// At level 5 no upgrade is left, so even 100000 gold shows no tip. At level 4 the tip needs
    /// 3200 gold and 3199 is not enough, so 3200 is the price of the cheapest remaining step.
    /// </summary>
    [Theory]
    [InlineData(5, 100000, false)]
    [InlineData(4, 3200, true)]
    [InlineData(4, 3199, false)]
    public void UpgradeTipNeedsAnAffordableLevelBelowFive(int level, int gold, bool shows)
    {
        ToGarage();
        CarData car = CarDataManager.instance.GetCarData(0);
        car.ArmorLevel = car.OperateLevel = car.WeightLevel = level;
        Data.GameGold = gold;
        Assert.Equal(shows, Game.Find<SelectCarPage>(null, 0).ShowUpgradeTip());
    }
}
