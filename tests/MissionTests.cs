// Missions in runs (progress, tip, panel), their saving and daily reset, the garage's
// mission tip and the mission page (Receive, Skip, Close).
using UnityEngine;
using Xunit;

/// <summary>
/// Checks daily and special missions by driving the game through its UI helpers and reading back
/// the MissionDataManager singleton, PlayerPrefs and the rendered Screen text. Each test first
/// seeds mission values on the shared manager, then reaches the garage through Garage or a moving
/// run through ToRun. It then checks progress counted in a run, the completion tip, the pausing
/// mission panel, saving at the result page with a reset on a new day, the garage tip, and Skip and
/// Receive on the mission page. Progress flattens the three daily missions into one string, so
/// saved, reloaded and reset states compare directly.
/// </summary>
public class MissionTests : GameTest
{
    static MissionDataManager M
    {
        get { return MissionDataManager.instance; }
    }

    static GameSceneManager Run
    {
        get { return GameSceneManager.instance; }
    }

    // Into the garage past the login reward, with no gold.
    void Garage()
    {
        ToGarage();
        Click("CollectButton");
        Click("OnCollectClick");
        // Zeroing gold after the login reward lets Receive's payout be checked as an exact 500.
        GlobalData.instance.GameGold = 0;
    }

    // From the garage into a run that has moved for a second, shooting at the zombies.
    void ToRun()
    {
        Garage();
        Click("StartGame");
        // Polls up to 40 times at 0.25 s, about 10 s in all, for isGaming to turn true, then gives
        // the car one more second to move.
        for (int i = 0; i < 40 && !GlobalData.instance.isGaming; i++)
        {
            Game.Wait(0.25f);
        }
        Game.Wait(1);
        // Setting both values to 100000 keeps the car alive through the long waits the tests use.
        Run.Car.HP = Run.Car.MaxHp = 100000;
        // Firing starts here so that kills, and with them kill and combo progress, happen during
        // the waits.
        Click("ShootButton");
    }

    // Wrecks the car and skips the revive: the result page opens.
    void EndRun()
    {
        // Zero HP starts game over; the 2 s wait lets the revive choice appear before Skip
        // declines it and the result page opens.
        Run.Car.HP = 0;
        Game.Wait(2);
        Click("Skip");
    }

    static string Progress()
    {
        // Each mission becomes CurrentValue plus _1 or _0 for Complete, joined by commas: 40 kills
        // open, 120 m open and a 3 combo done give "40_0,120_0,3_1". This is the same format the
        // tests read from GAME_MISSION_SAVE_DATA.
        return string.Join(",", M.GameMissions.ConvertAll(m => m.CurrentValue + (m.Complete ? "_1" : "_0")));
    }

    [Fact]
    public void KillsAddUpAndTheOtherTypesKeepTheirBestInARun()
    {
        // Seeds separate adding from keeping the best: kills should add to 40, while special index
        // 3 starts above anything one run reaches.
        M.GameMissions[0].CurrentValue = 40;
        M.SpecialMissions[1].CurrentValue = 7;
        M.SpecialMissions[3].CurrentValue = 250;
        ToRun();
        Game.Wait(8);
        int kills = GlobalData.instance.TotalZombieKilled;
        Assert.True(kills > 0);
        Assert.Equal(40 + kills, M.GameMissions[0].CurrentValue);
        // SpecialMissions[0] starts at 0 and [1] at 7, so the pair's sum growing by exactly the
        // kills shows kills were added to one of them.
        Assert.Equal(7 + kills, M.SpecialMissions[0].CurrentValue + M.SpecialMissions[1].CurrentValue);
        Assert.Equal((int)Run.Car.transform.position.z, M.GameMissions[1].CurrentValue);
        Assert.InRange(M.GameMissions[2].CurrentValue, 1, kills);
        Assert.Equal(250, M.SpecialMissions[3].CurrentValue);
        // Lowering values mid-run tests best-of updates: 2900 lies above the car's z and must
        // survive, while 5 is replaced by the run's time. That time is about 10 s: 1 s in ToRun,
        // then 8, then 1, hence the 9 to 11 range.
        M.GameMissions[1].CurrentValue = 2900;
        M.SpecialMissions[3].CurrentValue = 5;
        Game.Wait(1);
        Assert.Equal(2900, M.GameMissions[1].CurrentValue);
        Assert.InRange(M.SpecialMissions[3].CurrentValue, 9, 11);
    }

    [Fact]
    public void AKillReachingTheTargetCompletesTheMissionWithTheTip()
    {
        // At 99 of 100, the first kill reaches the target.
        M.GameMissions[0].CurrentValue = 99;
        ToRun();
        for (int i = 0; i < 20 && GlobalData.instance.TotalZombieKilled == 0; i++)
        {
            Game.Wait(0.5f);
        }
        Assert.True(M.GameMissions[0].Complete);
        Assert.Contains("text Text: Kill 100 zombies", Screen);
        Assert.True(M.IsMissionComplete());
        // Further kills leave the value capped at the target of 100, and by then the tip has left
        // the screen.
        Game.Wait(8);
        Assert.True(GlobalData.instance.TotalZombieKilled > 1);
        Assert.Equal(100, M.GameMissions[0].CurrentValue);
        Assert.DoesNotContain("Kill 100 zombies", Screen);
    }

    [Fact]
    public void TheRunsMissionPanelPausesAndListsTheDailyMissions()
    {
        // A completed combo mission gives a green progress text to compare with the white one of
        // an unfinished mission.
        M.GameMissions[2].CurrentValue = 10;
        M.GameMissions[2].Complete = true;
        ToRun();
        Click("OnMissionClick");
        // A time scale of 0 is what freezes the car; its z is checked unchanged over 2 s.
        Assert.Equal(0f, Time.timeScale);
        float z = Run.Car.transform.position.z;
        Game.Wait(2);
        Assert.Equal(z, Run.Car.transform.position.z);
        string screen = Screen;
        Assert.Contains("text Describe: Kill 100 zombies\n  text Progress: 0/100\n  image Star0\n  text Describe", screen);
        Assert.Contains("text Describe: Drive 3000 m in one run\n  text Progress: " + M.GameMissions[1].CurrentValue + "/3000\n  image Star0\n  image Star1\n  image Icon\n  text Describe: Get a 10 kill combo\n  text Progress: 10/10", screen);
        MissionInGame panel = Game.Find<MissionInGame>(null, 0);
        Assert.Equal(Color.green, panel.Missions[2].Progress.color);
        Assert.Equal(Color.white, panel.Missions[1].Describe.color);
        // Closing restores a time scale of 1, and the car covers more than 10 m in the next
        // second.
        Click("ClosePage");
        Game.Wait(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("ClosePage", Screen);
        Assert.True(Run.Car.transform.position.z > z + 10);
    }

    [Fact]
    public void TheResultPageSavesProgressAndANewDayResetsOnlyTheDailyMissions()
    {
        ToRun();
        Game.Wait(8);
        // Mid-run nothing has been saved yet, so the stored string is still all zero.
        Assert.Equal("0_0,0_0,0_0", PlayerPrefs.GetString("GAME_MISSION_SAVE_DATA"));
        EndRun();
        string daily = Progress();
        Assert.Contains("button BackHome", Screen);
        // The result page stores the missions exactly as Progress renders them.
        Assert.Equal(daily, PlayerPrefs.GetString("GAME_MISSION_SAVE_DATA"));
        int seconds = M.SpecialMissions[3].CurrentValue;
        Assert.True(seconds > 0);
        Restart();
        Assert.Equal(daily, Progress());
        Assert.NotEqual("0_0,0_0,0_0", daily);
        // A refresh day far in the past makes the next start count as a new day.
        PlayerPrefs.SetString("MISSION_LAST_REFRESH_DAY", "2000-01-01");
        Restart();
        Assert.Equal("0_0,0_0,0_0", Progress());
        // Only the daily missions reset; special index 3 keeps its value across the new day.
        Assert.Equal(seconds, M.SpecialMissions[3].CurrentValue);
    }

    [Fact]
    public void TheGarageTipShowsWhileARewardWaitsAndTheButtonOpensThePage()
    {
        // A special mission that is complete but not yet received is the waiting reward that shows
        // the tip.
        M.SpecialMissions[2].CurrentValue = 10;
        M.SpecialMissions[2].Complete = true;
        Garage();
        Assert.Contains("button OnMissionClick\n  image MissionTip", Screen);
        Click("OnMissionClick");
        string screen = Screen;
        // Opening the page hides the tip, and the page brings its own gold top bar.
        Assert.DoesNotContain("MissionTip", screen);
        Assert.Contains("button Close", screen);
        Assert.Contains("[TopBarRoot]\n  text Gold:", screen);
    }

    [Fact]
    public void TheMissionPageSkipsByAdAndReceivePaysOnce()
    {
        Garage();
        // With no mission complete there is no tip.
        Assert.DoesNotContain("MissionTip", Screen);
        Click("OnMissionClick");
        Assert.Contains("text Describe: Kill 100 zombies\n  text Progress: 0/100\n  text AwardCount: 500\n  image Star0\n  button SkipButton\n  text Describe: Drive", Screen);
        Assert.Contains("text Describe: Shoot 1000 zombies\n  text Progress: 0/1000\n  text AwardCount: 5000\n  image Star0\n  image Star1\n  image Star2\n  button SkipButton", Screen);
        // With a TIME_OUT ad result the skip fails, the mission stays open and the page shows its
        // out-of-skips message.
        GMGSDK.AdResult = AdPlayResultCode.TIME_OUT;
        Click("SkipButton");
        Assert.False(M.GameMissions[0].Complete);
        Assert.Contains("No More Times Today!", Screen);
        GMGSDK.AdResult = AdPlayResultCode.SUCCESS;
        Click("SkipButton");
        Assert.True(M.GameMissions[0].Complete);
        Assert.Contains("image CompleteIcon\n  text Describe: Kill 100 zombies\n  text Progress: 100/100\n  text AwardCount: 500\n  image Star0\n  button ReceiveButton\n", Screen);
        // Receive pays 500 gold and one honour experience, then puts the mission back to a fresh
        // 0/100.
        Click("ReceiveButton");
        Assert.Equal(500, GlobalData.instance.GameGold);
        Assert.Equal(1, GlobalData.instance.HonourExperience);
        Assert.Contains("text Gold: 500", Screen);
        Assert.Contains("text Progress: 0/100\n  text AwardCount: 500\n  image Star0\n  button SkipButton", Screen);
        // With the button gone, calling Receive directly still leaves gold at 500, so Receive
        // itself refuses a second payout.
        Assert.Equal("no active button ReceiveButton", Game.Click("ReceiveButton"));
        Game.Find<MissionPage>(null, 0).Receive(M.GameMissions[0]);
        Assert.Equal(500, GlobalData.instance.GameGold);
        Click("Close");
        Assert.DoesNotContain("button Close", Screen);
        Assert.Contains("button BackButton", Screen);
        Restart();
        // After a reload, gold and honour are kept and the missions are saved in their reset
        // state.
        Assert.Equal((500, 1, "0_0,0_0,0_0"), (GlobalData.instance.GameGold, GlobalData.instance.HonourExperience, Progress()));
    }

    [Fact]
    public void BackClosesTheRunsMissionPanelAndTheMissionPageThroughTheirOwnHandlers()
    {
        ToRun();
        Click("OnMissionClick");
        // Back in a run closes the panel and resumes driving without opening the pause page.
        Game.Back();
        float z = Run.Car.transform.position.z;
        Game.Wait(1);
        Assert.True(Run.Car.transform.position.z > z + 10);
        Assert.DoesNotContain("ClosePage", Screen);
        Assert.DoesNotContain("OnContinueClick", Screen);
        Click("OnPauseClick");
        Click("OnExitClick");
        // Exiting the run loads the garage; the 4 s wait covers the loading screen.
        Game.Wait(4);
        Click("OnMissionClick");
        Assert.DoesNotContain("button BackButton", Screen);
        // In the garage Back closes the mission page and returns to the garage's own BackButton.
        Game.Back();
        Assert.DoesNotContain("button Close", Screen);
        Assert.Contains("button BackButton", Screen);
    }
}
