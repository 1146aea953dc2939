// The config data, DataManager's save files, the car and gun progress and the mission
// rules.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs on the fresh launch GameTest builds over its own temporary save folder; Restart
/// relaunches on the same saves, which is how these tests check what reached the disk and
/// PlayerPrefs.
/// </summary>
public class DataTests : GameTest
{
    /// <summary>
    /// The attribute tables hold one record per item and upgrade type, so 5 cars × 3 types give 15
    /// records and 3 guns × 3 types give 9.
    /// </summary>
    [Fact]
    public void EachConfigFileLoadsIntoItsRecords()
    {
        GlobalData data = GlobalData.instance;
        Assert.Equal(8, data.HonourDatas.Count);
        Assert.Equal("LEGEND", data.HonourDatas[7].Title);
        Assert.Equal(8, data.StoreDatas.Count);
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal(i, data.StoreDatas[i].ID);
        }
        Assert.Equal(5000, data.StoreDatas[2].Golds);
        Assert.Equal(400, data.StoreDatas[7].Diamonds);
        Assert.Equal(7, data.LogonDatas.Count);
        Assert.Equal(1, data.LogonDatas[1].Type);
        Assert.Equal(500, data.LogonDatas[0].Golds);
        Assert.Equal(15, data.CarAttributes.Count);
        Assert.Equal(9, data.WeaponAttributes.Count);
        for (int type = 1; type <= 3; type++)
        {
            for (int car = 0; car < 5; car++)
            {
                CarAttribute attribute = CarDataManager.instance.GetCarAttribute(car, type);
                // Each record has one more value than costs: six values for the levels 0 to 5 and
                // five costs for the steps between them.
                Assert.Equal(6, attribute.Value.Length);
                Assert.Equal(5, attribute.Cost.Length);
            }
            for (int gun = 0; gun < 3; gun++)
            {
                WeaponAttribute attribute = WeaponDataManager.instance.GetWeaponAttribute(gun, type);
                Assert.Equal(6, attribute.Value.Length);
                Assert.Equal(5, attribute.Cost.Length);
            }
        }
        Assert.Equal(1200, CarDataManager.instance.GetCarAttribute(4, 1).Value[5]);
        // One file, two tags: the daily missions and the long-term ones.
        Assert.Equal(new[] { 0, 1, 5 }, MissionDataManager.instance.GameMissions.ConvertAll(m => m.ID));
        // The IDs of the two lists interleave, so GameMissions[2] is the mission with ID 5, not ID
        // 2.
        Assert.Equal(new[] { 2, 3, 4, 6 }, MissionDataManager.instance.SpecialMissions.ConvertAll(m => m.ID));
        Assert.Equal("Kill 100 zombies", MissionDataManager.instance.GameMissions[0].Describe);
    }

    /// <summary>
    /// The file goes beside the test binaries under Resources/ConfigData, so LoadData finds it by
    /// the same kind of path as the real config data; the finally block deletes it so no other test
    /// can load it.
    /// </summary>
    [Fact]
    public void AMalformedConfigFileThrowsSmallXmlParserException()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "ConfigData", "Malformed.xml");
        File.WriteAllText(file, "<StoreDatas>\n  <StoreData ID=\"0\">\n</StoreDatas>");
        try
        {
            Exception e = Assert.ThrowsAny<Exception>(() => DataManager.LoadData<StoreData>("ConfigData/Malformed", "StoreData"));
            Assert.Equal("Mono.Xml.SmallXmlParserException", e.GetType().FullName);
            Assert.EndsWith("At (3,3)", e.Message);
        }
        finally
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// SaveData writes missions.bin under DataManager.path, which GameTest points at the test's
    /// folder.
    /// </summary>
    [Fact]
    public void SaveReadCloneAndDeleteRoundTripARecord()
    {
        List<MissionData> missions = MissionDataManager.instance.GameMissions;
        missions[1].CurrentValue = 1234;
        DataManager.SaveData("missions", missions);
        Assert.True(File.Exists(Path.Combine(DataPath, "missions.bin")));
        List<MissionData> read = DataManager.ReadData<List<MissionData>>("missions");
        Assert.Equal(3, read.Count);
        Assert.Equal(1234, read[1].CurrentValue);
        Assert.Equal("Get a 10 kill combo", read[2].Describe);
        List<MissionData> copy = DataManager.Clone(read);
        // read[1] stays at 1234 after the copy is changed, so the clone shares no MissionData
        // object with the list it came from.
        copy[1].CurrentValue = 1;
        Assert.Equal(1234, read[1].CurrentValue);
        Assert.Equal(3000, copy[1].TargetValue);
        DataManager.DeleteData("missions");
        Assert.False(File.Exists(Path.Combine(DataPath, "missions.bin")));
    }

    /// <summary>
    /// The gold is set only after day 1's reward is collected, so only the purchases are
    /// subtracted: 5000 for car 1 and then the armor and gun upgrades. Gun 1 costs 30 of the 100
    /// diamonds.
    /// </summary>
    [Fact]
    public void ABoughtAndUpgradedCarAndGunAreReadBackAfterARestart()
    {
        ToGarage();
        Click("CollectButton");
        Click("OnCollectClick");
        GlobalData.instance.GameGold = 10000;
        GlobalData.instance.GameDiamond = 100;
        Click("RightButton");
        Click("BuyButton");
        Click("OnUpgradeClick");
        Game.Wait(1);
        Click("BuyPart");
        Game.Back();
        Click("OnWeaponClick");
        Game.Wait(1);
        Click("OnRightClick");
        Click("BuyButton");
        Click("InstallButton");
        Click("Upgrade");
        Restart();
        CarData car = CarDataManager.instance.GetCarData(1);
        Assert.True(car.isBuy);
        Assert.Equal(1, car.ArmorLevel);
        WeaponData gun = WeaponDataManager.instance.GetWeaponData(1);
        Assert.True(gun.isBuy);
        Assert.Equal(1, gun.DamageLevel);
        Assert.Equal(1, GlobalData.instance.WeaponIndex);
        // One group per gun, bought flag first and damage level second: gun 0 is owned from the
        // start, gun 1 is bought with damage 1, gun 2 is untouched.
        Assert.Equal("1_0_0_0,1_1_0_0,0_0_0_0", PlayerPrefs.GetString("GUN_SAVE_DATA"));
        Assert.Equal(10000 - 5000 - 300 - 400, GlobalData.instance.GameGold);
        Assert.Equal(70, GlobalData.instance.GameDiamond);
    }

    /// <summary>
    /// Six rounds of every upgrade type would go past level five, but the levels stop at five for
    /// cars and guns alike, and the cap holds after a restart.
    /// </summary>
    [Fact]
    public void UpgradesStopAtLevelFive()
    {
        for (int i = 0; i < 6; i++)
        {
            for (int type = 1; type <= 4; type++)
            {
                CarDataManager.instance.AttributeUpgrade(0, type);
                WeaponDataManager.instance.AttributeUpgrade(0, type);
            }
        }
        CarData car = CarDataManager.instance.GetCarData(0);
        Assert.Equal((5, 5, 5), (car.ArmorLevel, car.OperateLevel, car.WeightLevel));
        WeaponData gun = WeaponDataManager.instance.GetWeaponData(0);
        Assert.Equal((5, 5, 5), (gun.DamageLevel, gun.BulletLevel, gun.ReloadLevel));
        Restart();
        Assert.Equal(5, WeaponDataManager.instance.GetWeaponData(0).ReloadLevel);
    }

    /// <summary>
    /// Both checks run for each value, and the mission is then looked up in whichever list holds
    /// its ID. Types 0, 2 and 3 add the values (30 + 20 = 50); the others keep the larger one (500
    /// stays after 300; 4 then 6 gives 6). None reaches its target.
    /// </summary>
    [Theory]
    [InlineData(0, 30, 20, 50)]
    [InlineData(2, 30, 20, 50)]
    [InlineData(3, 30, 20, 50)]
    [InlineData(1, 500, 300, 500)]
    [InlineData(4, 3, 2, 3)]
    [InlineData(5, 4, 6, 6)]
    [InlineData(6, 100, 50, 100)]
    public void KillsAddUpAndOtherMissionsKeepTheirBest(int type, int first, int second, int expected)
    {
        MissionDataManager missions = MissionDataManager.instance;
        foreach (int value in new[] { first, second })
        {
            missions.CheckNormalMission(type, value);
            missions.CheckSpecialMission(type, value);
        }
        MissionData mission = missions.GameMissions.Find(m => m.ID == type) ?? missions.SpecialMissions.Find(m => m.ID == type);
        Assert.Equal(expected, mission.CurrentValue);
        Assert.False(mission.Complete);
    }

    /// <summary>
    /// The tip is looked for on the run's screen, so a run is started first. The 10 kill combo (ID
    /// 5) stays open at 9, completes at exactly 10, and is still complete after a restart.
    /// </summary>
    [Fact]
    public void AMissionCompletesAtItsTargetWithATipInTheRun()
    {
        ToGarage();
        Click("CollectButton");
        Click("OnCollectClick");
        Click("StartGame");
        Game.Wait(4);
        MissionDataManager missions = MissionDataManager.instance;
        MissionData combo = missions.GameMissions[2];
        missions.CheckNormalMission(5, 9);
        Assert.False(missions.IsMissionComplete());
        missions.CheckNormalMission(5, 10);
        Assert.True(combo.Complete);
        Assert.Equal(10, combo.CurrentValue);
        Assert.True(missions.IsMissionComplete());
        Assert.Contains("text Text: Get a 10 kill combo", Screen);
        Restart();
        Assert.True(MissionDataManager.instance.GameMissions[2].Complete);
    }

    /// <summary>
    /// Setting the last refresh day to a past date makes the next launch count a new day. The daily
    /// kill count drops from 40 to 0, the long-term mission keeps 40, and the refresh day is
    /// rewritten as today's date.
    /// </summary>
    [Fact]
    public void ANewDayResetsTheDailyMissionsOnly()
    {
        MissionDataManager.instance.CheckNormalMission(0, 40);
        MissionDataManager.instance.CheckSpecialMission(2, 40);
        MissionDataManager.instance.SaveMissionData();
        MissionDataManager.instance.SaveSpecialMissionData();
        Restart();
        Assert.Equal(40, MissionDataManager.instance.GameMissions[0].CurrentValue);
        PlayerPrefs.SetString("MISSION_LAST_REFRESH_DAY", "2000-01-01");
        Restart();
        Assert.Equal(0, MissionDataManager.instance.GameMissions[0].CurrentValue);
        Assert.Equal(40, MissionDataManager.instance.SpecialMissions[0].CurrentValue);
        Assert.Equal(GameTimeManager.getCurrentTime(GameDefine.CurrentTime.Date), PlayerPrefs.GetString("MISSION_LAST_REFRESH_DAY"));
    }
}
