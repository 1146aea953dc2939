// The run in GameScene with its real managers: start, driving, zombies, shooting,
// obstacles, checkpoints, the HUD, pause, game over and revive, the result page and what is kept
// after a restart; then the rules they rest on.
using System.Linq;
using System.Reflection;
using GameDefine;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays whole runs in GameScene through the UI and the real managers, then checks positions, HP,
/// counters and the rendered Screen text; theories pin the numbers behind them. StartRun is the
/// common entry, from the garage through the login reward and StartGame to a wait long enough for
/// full speed. Spawn and Obstacle move pooled objects from the pool lists into the scene lists and
/// place them relative to the car, so tests can stage collisions exactly. Die zeroes HP and waits
/// for the revive offer. Run, Car and Data read the singletons on every access instead of keeping
/// them.
/// </summary>
public class RunTests : GameTest
{
    static GameSceneManager Run => GameSceneManager.instance;
    static CarInfo Car => GameSceneManager.instance.Car;
    static GlobalData Data => GlobalData.instance;

    // Garage, day-1 login reward, then StartGame: the run page opens after 2.7 s, the intro ends
    // at 4.3 s and the car is at full speed at 6 s.
    void StartRun(float wait = 6f)
    {
        ToGarage();
        Click("CollectButton");
        Click("OnCollectClick");
        Click("StartGame");
        // ComboKillsPayGoldAndScore passes 3 s, just after the run page opens at 2.7 s and before
        // the car moves.
        Game.Wait(wait);
    }

    // A pooled zombie of that type, spawned beside or ahead of the car as CreateZombie does.
    static ZombieInfo Spawn(ZombieEnum type, float x, float z, ZombieInfo zombie = null)
    {
        // Without a given zombie the first pooled one is used; passing one lets a test reissue a
        // zombie it has just recovered.
        zombie = zombie ?? Run.ZombiesInPool[0];
        // Removing it from the pool before adding it to the scene keeps it in exactly one list.
        Run.ZombiesInPool.Remove(zombie);
        Run.ZombiesInScene.Add(zombie);
        // Offsets are relative to the car: x across the road, z ahead, with negative z behind.
        zombie.transform.position = Car.transform.position + new Vector3(x, 0f, z);
        zombie.Init(type);
        return zombie;
    }

    static ObstacleInfo Obstacle(ObstacleEnum type, float x, float z)
    {
        // First throws InvalidOperationException if no obstacle of that type is left in the pool.
        ObstacleInfo obstacle = Run.ObstacleInPool.First(o => o.Type == type);
        Run.ObstacleInPool.Remove(obstacle);
        Run.ObstacleInScene.Add(obstacle);
        obstacle.transform.position = Car.transform.position + new Vector3(x, 0f, z);
        obstacle.Init();
        return obstacle;
    }

    static float Yaw(Transform t)
    {
        // DeltaAngle maps the 0 to 360 Euler y into -180 to 180, so 350 degrees reads as -10 and
        // left and right turns compare as negative and positive.
        return Mathf.DeltaAngle(0f, t.localEulerAngles.y);
    }

    void Die()
    {
        Car.HP = 0;
        // 1.6 s covers the 0.1 s stop plus the 1.5 s after which
        // AtZeroHpTheReviveRunsOnClearedOrOpensTheResult sees the revive buttons.
        Game.Wait(1.6f);
    }

    [Fact]
    public void StartGameOpensTheRunWithTheInstalledCarAndGunAfterTheIntro()
    {
        ToGarage();
        Click("CollectButton");
        Click("OnCollectClick");
        // Car 1 and gun 2 are bought and selected, so the run must spawn these rather than the
        // defaults.
        CarDataManager.instance.ActivateCar(1);
        Data.CarIndex = 1;
        WeaponDataManager.instance.ActivateWeapon(2);
        WeaponDataManager.instance.InstallWeapon(2);
        Click("StartGame");
        Game.Wait(0.3f);
        Assert.Contains("button StartGame", Screen);
        Assert.DoesNotContain("text Gold:", Screen);
        Game.Wait(1f);
        Assert.Contains("text LoadingValue: ", Screen);
        // At 2.8 s the loading screen is gone and the run page shows the intro text, with the car
        // still at the origin.
        Game.Wait(1.5f);
        string screen = Screen;
        Assert.DoesNotContain("LoadingValue", screen);
        Assert.Contains("text Text: Start Game", screen);
        Assert.Contains("run: car at (0, 0, 0), speed 0, HP 300/300", screen);
        Assert.EndsWith("not moving", screen);
        Assert.Equal("Car1(Clone)", Car.name);
        Assert.Equal("Gun2(Clone)", Run.Weapon.name);
        Assert.Same(Car.transform, Run.Weapon.transform.parent);
        // During the intro the camera faces sideways, between -100 and -10 degrees of yaw.
        Assert.InRange(Yaw(Run.CameraRoot), -100f, -10f);
        // The car is still parked at 3.8 s and moving at 4.4 s, and by then the camera yaw is back
        // to 0 within two decimals.
        Game.Wait(1f);
        Assert.EndsWith("not moving", Screen);
        Game.Wait(0.6f);
        Assert.DoesNotContain("not moving", Screen);
        Assert.Equal(0f, Yaw(Run.CameraRoot), 2);
    }

    [Fact]
    public void TheCarSpeedsUpAndSteersByTiltOrStick()
    {
        StartRun();
        Car.HP = 10000;
        Assert.InRange(Car.m_speed.z, Car.MaxSpeed, Car.MaxSpeed + 0.6f);
        // A 0.04 tilt leaves x at exactly 0, while 0.3 moves the car right and yaws it more than 5
        // degrees.
        Game.Tilt(0.04f);
        Game.Wait(0.5f);
        Assert.Equal(0f, Car.transform.position.x);
        Game.Tilt(0.3f);
        Game.Wait(0.5f);
        Assert.True(Car.transform.position.x > 0.5f && Yaw(Car.CarRoot) > 5f);
        Game.Tilt(0f);
        Game.Wait(3f);
        Assert.InRange(Yaw(Car.CarRoot), 0f, 0.5f);
        // Turning on ButtonModel in the pause page swaps tilt for the on-screen stick.
        Click("OnPauseClick");
        Assert.Null(Game.SetToggle("ButtonModel", true));
        Click("OnContinueClick");
        Assert.Contains("image Stick", Screen);
        float x = Car.transform.position.x;
        Assert.Null(Game.Drag(-60f));
        Game.Wait(0.5f);
        Assert.True(Car.transform.position.x < x - 0.5f && Yaw(Car.CarRoot) < -5f);
        Game.Release();
        Game.Wait(3f);
        Assert.InRange(Yaw(Car.CarRoot), -0.5f, 0f);
    }

    [Fact]
    public void TheRoadEdgesKeepTheCarOnTheRoadWhileItDrivesOn()
    {
        StartRun();
        Car.HP = Car.MaxHp = 100000;
        foreach (float tilt in new[] { 0.5f, -0.5f })
        {
            Game.Tilt(tilt);
            Game.Wait(20f);
            float z = Car.transform.position.z;
            Game.Wait(1f);
            // Multiplying by tilt times 2 flips the sign on the left: with tilt 0.5, x must be 4
            // to 4.5, and with -0.5, -x must be. The car therefore rests 4 to 4.5 from the centre
            // on either side while z keeps growing by more than 5 m a second.
            Assert.InRange(Car.transform.position.x * tilt * 2f, 4f, 4.5f);
            Assert.True(Car.transform.position.z > z + 5f);
        }
    }

    [Fact]
    public void ZombiesSpawnAheadClingToTheCarAndDieUnderIt()
    {
        StartRun();
        Car.HP = 10000;
        Spawn(ZombieEnum.Default, 0f, 4f);
        Spawn(ZombieEnum.Default, 0f, 6f);
        Game.Wait(0.2f);
        // Running two zombies down costs more than 5 of speed and pays 45 gold, 20 for the first
        // combo kill and 25 for the second.
        Assert.True(Car.m_speed.z < Car.MaxSpeed - 5f);
        Assert.Equal(45, Data.GoldsByKillZombie);
        Assert.Contains("text CpmboKillCount: 2", Screen);
        Assert.Contains("slider ComboSlider 1.", Screen);
        Game.Wait(2f);
        Assert.DoesNotContain("CpmboKillCount", Screen);
        // By now the run has spawned its own zombies more than 100 m ahead.
        Assert.Contains(Run.ZombiesInScene, z => z.transform.position.z > Car.transform.position.z + 100f);
        Assert.Contains(Run.ZombiesInScene, z => z.Type == ZombieEnum.Default);
        System.Func<ZombieInfo, bool> chaserAhead = z => z.Type == ZombieEnum.ShackCar && z.transform.position.z > Car.transform.position.z + 150f;
        // Waits up to 1500 steps of 0.02 s, 30 s in all, for a ShackCar spawned over 150 m ahead.
        for (int i = 0; i < 1500 && !Run.ZombiesInScene.Any(chaserAhead); i++)
        {
            Game.Wait(0.02f);
        }
        Assert.Contains(Run.ZombiesInScene, z => chaserAhead(z));
        // A ShackCar placed 2 m right and 2.1 m behind clings to seat 5 under ZombieAttachRoot and
        // pulls on the car.
        ZombieInfo chaser = Spawn(ZombieEnum.ShackCar, 2f, -2.1f);
        Game.Wait(1f);
        Assert.Same(chaser, Car.AttachZombies[5]);
        Assert.Same(Car.ZombieAttachRoot, chaser.transform.parent);
        Assert.True(chaser.PullForce > 0f);
        // The pool gives the same zombie out again: it finds a seat on its side again.
        chaser.Recovery();
        Spawn(ZombieEnum.ShackCar, -2f, -2.1f, chaser);
        Game.Wait(0.5f);
        Assert.Same(chaser, Car.AttachZombies[0]);
    }

    [Fact]
    public void TheGunShootsTheTargetWithinRangeAndReloads()
    {
        StartRun();
        // With the car stopped, a target 60 m to the side is out of range and no bullet is used.
        Car.MaxSpeed = 0f;
        Car.m_speed = Vector3.zero;
        Run.TargetZombie.transform.position = Car.transform.position + new Vector3(60f, 0f, 0f);
        Click("ShootButton");
        Game.Wait(0.5f);
        Assert.Contains("text BulletCount: 20/20", Screen);
        ZombieInfo target = Run.TargetZombie;
        // At 30 m ahead, three shots in 0.5 s leave 17 of 20, shown as 85%, and the button stays
        // disabled while firing.
        Vector3 near = Car.transform.position + new Vector3(3f, 0f, 30f);
        target.transform.position = near;
        Game.Wait(0.5f);
        string screen = Screen;
        Assert.Contains("text BulletCount: 17/20", screen);
        Assert.Contains("image BulletSlider 85%", screen);
        Assert.Contains("button ShootButton (not interactable)", screen);
        Assert.True(target.BloodRoot.gameObject.activeSelf && target.HpSlider.value < target.MaxHp);
        Game.Wait(2f);
        Assert.False(target.isAlive);
        Assert.Contains("text KillZombieCount: 1", Screen);
        // Holds the target in place for up to 300 steps of 0.02 s until the magazine is empty.
        for (int i = 0; i < 300 && Run.Weapon.BulletCount > 0; i++)
        {
            Run.TargetZombie.transform.position = near;
            Game.Wait(0.02f);
        }
        Game.Wait(1.5f);
        Assert.Contains("text BulletCount: Reloading", Screen);
        Assert.Contains("image BulletSlider 4", Screen);
        Game.Wait(1.6f);
        Assert.Contains("text BulletCount: 20/20", Screen);
        Assert.Contains("button ShootButton\n", Screen);
        // A manual reload takes between 2.9 and 3.1 s.
        Click("OnReloading");
        Game.Wait(2.9f);
        Assert.Contains("text BulletCount: Reloading", Screen);
        Game.Wait(0.2f);
        Assert.Contains("text BulletCount: 20/20", Screen);
        // A scatter bullet (type 1) turns once to face the target and flies straight at it.
        Run.Weapon.Bullets.ForEach(b => b.Type = 1);
        BulletInfo bullet = Run.Weapon.Bullets[0];
        Run.TargetZombie = Spawn(ZombieEnum.Default, 20f, 20f);
        Click("ShootButton");
        // Waits at most 20 steps for the first shot to leave the full magazine.
        for (int i = 0; i < 20 && Run.Weapon.BulletCount == 20; i++)
        {
            Game.Wait(0.02f);
        }
        Vector3 toTarget = Run.TargetZombie.transform.position - bullet.transform.position;
        Assert.True(bullet.gameObject.activeSelf);
        Assert.True(Vector3.Angle(bullet.transform.rotation * Vector3.forward, new Vector3(toTarget.x, 0f, toTarget.z)) < 1f);
    }

    [Fact]
    public void ObstaclesCostHpAndHurtAClingingZombie()
    {
        StartRun();
        Game.Wait(1f);
        // After 7 s the run has spawned obstacles more than 150 m ahead.
        Assert.Contains(Run.ObstacleInScene, o => o.transform.position.z > Car.transform.position.z + 150f);
        ZombieInfo rider = Spawn(ZombieEnum.ShackCar, 2f, -2.1f);
        Game.Wait(0.5f);
        Assert.True(rider.isAttach);
        // The oil drum costs the car 20 of its 200 HP and the clinging rider 60.
        Obstacle(ObstacleEnum.OilDrum, 1f, 8f);
        Game.Wait(0.5f);
        string screen = Screen;
        Assert.Contains("slider BloodSlider 180 of 200", screen);
        Assert.Contains("HP 180/200", screen);
        Assert.Equal(rider.MaxHp - 60, rider.HpSlider.value);
        Assert.True(rider.BloodRoot.gameObject.activeSelf);
        // The Car obstacle costs a further 80, leaving 100.
        Obstacle(ObstacleEnum.Car, -1f, 8f);
        Game.Wait(0.5f);
        Assert.Contains("slider BloodSlider 100 of 200", Screen);
    }

    [Fact]
    public void EachThousandMetresRaiseTheDifficulty()
    {
        StartRun();
        // From z 995 the car passes 1000 m within 0.4 s; the next checkpoint then moves to 2000.
        Car.transform.position = new Vector3(0f, 0f, 995f);
        Game.Wait(0.4f);
        Assert.Equal(1, Data.CheckPoints);
        Assert.Contains("text Text: Difficulty Increased", Screen);
        Game.Wait(0.4f);
        Assert.Equal(2000f, Run.CheckPoint.transform.position.z);
    }

    [Fact]
    public void TheHudShowsDistanceScoreCashAndKills()
    {
        StartRun();
        Car.transform.position = new Vector3(0f, 0f, 402f);
        Spawn(ZombieEnum.Default, 0f, 4f);
        Game.Wait(0.2f);
        string screen = Screen;
        Assert.Contains("text TravelDistance: 0.41Km", screen);
        // Score is 1.5 per metre, truncated, plus 40 for the first kill, the same 40 that
        // ComboKillsPayGoldAndScore pins.
        Assert.Contains("text GameScore: " + ((int)(Data.RunningDistance * 1.5f) + 40), screen);
        Assert.Contains("text GameCash: 220", screen);
        Assert.Contains("text KillZombieCount: 1", screen);
    }

    [Fact]
    public void ThePausePageStopsTheRunSavesSettingsRestartsAndExits()
    {
        StartRun();
        Click("OnPauseClick");
        float z = Car.transform.position.z;
        Game.Wait(1f);
        Assert.Equal(z, Car.transform.position.z);
        Assert.EndsWith("not moving", Screen);
        Assert.Null(Game.Slide("SensibilitySlider", 0.8f));
        Assert.Contains("text SensibilityKey: 80%", Screen);
        Assert.Null(Game.SetToggle("SoundToggle", false));
        Assert.Null(Game.SetToggle("MusicToggle", false));
        Assert.False(Run.BGM.isPlaying);
        Assert.Null(Game.SetToggle("MusicToggle", true));
        Assert.True(Run.BGM.isPlaying);
        Assert.Null(Game.SetToggle("ButtonModel", true));
        Click("OnContinueClick");
        Game.Wait(0.5f);
        Assert.True(Car.transform.position.z > z + 10f);
        Assert.Contains("image Stick", Screen);
        Click("OnPauseClick");
        // Restart puts the car back at the origin with the pause page closed, and the new run
        // moves again within 2 s.
        Click("OnRestartClick");
        Game.Wait(0.1f);
        Assert.Contains("run: car at (0, 0, 0)", Screen);
        Assert.DoesNotContain("SensibilitySlider", Screen);
        Game.Wait(2f);
        Assert.True(Car.transform.position.z > 0f);
        Click("OnPauseClick");
        Click("OnExitClick");
        Game.Wait(0.5f);
        Assert.Contains("text LoadingValue: ", Screen);
        Game.Wait(2f);
        Assert.Contains("button StartGame", Screen);
        Assert.Contains("garage: ", Screen);
        // The pause settings survive a restart: sensibility 0.8, sound off, music on, and
        // ControlType 1 from ButtonModel.
        Restart();
        Assert.Equal(0.8f, Data.GameSensibility, 3);
        Assert.False(Data.GameSound);
        Assert.True(Data.GameMusic);
        Assert.Equal(1, Data.ControlType);
    }

    [Fact]
    public void AtZeroHpTheReviveRunsOnClearedOrOpensTheResult()
    {
        StartRun();
        Car.HP = 0;
        Game.Wait(0.1f);
        float z = Car.transform.position.z;
        Assert.EndsWith("not moving", Screen);
        Game.Wait(1.5f);
        Assert.Equal(z, Car.transform.position.z);
        // Once the car stops, the camera turns to -90 degrees of yaw for the revive offer.
        Assert.Equal(-90f, Yaw(Run.CameraRoot), 1);
        Assert.Contains("button OnFreeReliveClick", Screen);
        Click("OnFreeReliveClick");
        string screen = Screen;
        // A free revive restores full HP and clears every zombie and obstacle from the scene.
        Assert.Contains("HP 200/200, zombies 0, obstacles 0", screen);
        Assert.DoesNotContain("not moving", screen);
        Assert.DoesNotContain("OnFreeReliveClick", screen);
        Die();
        // On the next death the paid revive opens the buy page; with 5 diamonds it costs 2.
        Click("CostToRelive");
        Assert.Contains("button OnBuyClick", Screen);
        Click("Close");
        Data.GameDiamond = 5;
        Click("CostToRelive");
        Assert.Equal(3, Data.GameDiamond);
        Assert.Contains("HP 200/200", Screen);
        Die();
        Click("Skip");
        Assert.Contains("button BackHome", Screen);
    }

    [Fact]
    public void TheResultPagePaysOnceDoublesOnceAndGoesHome()
    {
        StartRun();
        Game.Wait(3f);
        Die();
        // Gold is read before Skip so the result page's payout shows as a difference; total is the
        // sum of the three gold sources.
        int gold = Data.GameGold;
        int total = Data.GoldsByKillZombie + Data.GoldsByRunning + Data.GoldsByCheckPoints;
        int score = Data.ScoreByKillZombie + Data.ScoreByRunning;
        Click("Skip");
        Game.Wait(0.5f);
        string screen = Screen;
        // Skip pays the run's gold at once, while the TotalGolds line is not yet shown with its
        // final value.
        Assert.Equal(gold + total, Data.GameGold);
        Assert.Contains("text BestScore: " + score, screen);
        Assert.Contains("text KillZombiesCount: " + Data.TotalZombieKilled, screen);
        Assert.Contains("text DistanceCount: 0.", screen);
        Assert.Contains("text CheckPointsCount: 0", screen);
        Assert.DoesNotContain("text TotalGolds: " + total + "\n", screen);
        // The record popup appears between 1.4 and 1.6 s after the page opens.
        Game.Wait(1.4f);
        Assert.Null(Game.Find<NewRecordPopup>(null, 0));
        Game.Wait(0.2f);
        Assert.NotNull(Game.Find<NewRecordPopup>(null, 0));
        screen = Screen;
        Assert.Contains("text GameScore: " + score, screen);
        Assert.Contains("text TotalGolds: " + total + "\n", screen);
        Game.Wait(1.6f);
        Assert.Contains("text RewardCoins: 500", Screen);
        // Confirm adds the 500 reward, and Double adds the run's total once more and then removes
        // its own button.
        Click("ConfirmButton");
        Assert.Equal(gold + total + 500, Data.GameGold);
        Click("DoubleButton");
        Assert.Equal(gold + 2 * total + 500, Data.GameGold);
        Assert.DoesNotContain("DoubleButton", Screen);
        Click("BackHome");
        Game.Wait(0.5f);
        Assert.Contains("text LoadingValue: ", Screen);
        Game.Wait(2f);
        Assert.Contains("garage: ", Screen);
        // Going home keeps the doubled gold.
        Assert.Equal(gold + 2 * total + 500, Data.GameGold);
    }

    [Fact]
    public void ProgressIsThereAfterARestart()
    {
        StartRun();
        Click("OnPauseClick");
        Assert.Null(Game.Slide("SensibilitySlider", 0.7f));
        Assert.Null(Game.SetToggle("SoundToggle", false));
        Click("OnContinueClick");
        Game.Wait(3f);
        Die();
        Click("Skip");
        // Car upgrade (0, 1) and weapon upgrade (0, 2) show up after the reload as ArmorLevel 1
        // and BulletLevel 1.
        CarDataManager.instance.ActivateCar(1);
        CarDataManager.instance.AttributeUpgrade(0, 1);
        WeaponDataManager.instance.ActivateWeapon(1);
        WeaponDataManager.instance.AttributeUpgrade(0, 2);
        int gold = Data.GameGold;
        int best = PlayerPrefs.GetInt("GAME_BEST_SCORE");
        string missions = string.Join(",", MissionDataManager.instance.GameMissions.Select(m => m.CurrentValue));
        Restart();
        Game.Wait(3f);
        Assert.True(gold > 500 && best > 0);
        Assert.Equal(gold, Data.GameGold);
        Assert.Equal(1, Data.GameDiamond);
        Assert.Equal(0.7f, Data.GameSensibility, 3);
        Assert.False(Data.GameSound);
        Assert.True(CarDataManager.instance.GetCarData(1).isBuy);
        Assert.Equal(1, CarDataManager.instance.GetCarData(0).ArmorLevel);
        Assert.True(WeaponDataManager.instance.GetWeaponData(1).isBuy);
        Assert.Equal(1, WeaponDataManager.instance.GetWeaponData(0).BulletLevel);
        Assert.True(LogonDataManager.instance.GameLogonDatas[0].isCollected);
        Assert.Equal(missions, string.Join(",", MissionDataManager.instance.GameMissions.Select(m => m.CurrentValue)));
        Assert.NotEqual("0,0,0", missions);
        Assert.Equal(best, PlayerPrefs.GetInt("GAME_BEST_SCORE"));
    }

    [Theory]
    [InlineData(0, 1, 20, 40)]
    [InlineData(0, 3, 75, 165)]
    [InlineData(2, 3, 75, 225)]
    public void ComboKillsPayGoldAndScore(int checkpoints, int kills, int gold, int score)
    {
        StartRun(3f);
        // Rows show gold per combo kill rising 20, 25, 30 for a total of 75, and score rising 40,
        // 55, 70 for 165. Two checkpoints add 60 to that score but leave the gold unchanged.
        Data.CheckPoints = checkpoints;
        for (int i = 0; i < kills; i++)
        {
            Run.SetComboKill();
        }
        Assert.Equal(gold, Data.GoldsByKillZombie);
        Assert.Equal(score, Data.ScoreByKillZombie);
        Assert.Equal(kills, Data.TotalZombieKilled);
    }

    [Theory]
    [InlineData(1, 38, 46f, 14)]
    [InlineData(2, 36, 52f, 8)]
    [InlineData(3, 34, 58f, 5)]
    [InlineData(16, 10, 120f, 5)]
    public void CheckpointsStepTheDifficultyDownToTheFloors(int checkpoints, int key, float speed, int damage)
    {
        StartRun();
        // Places the car 1 m past the given checkpoint; the wait grows with the count, 0.42 s for
        // 16.
        Car.transform.position = new Vector3(0f, 0f, checkpoints * 1000 + 1);
        Game.Wait(checkpoints * 0.02f + 0.1f);
        Assert.Equal(checkpoints, Data.CheckPoints);
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
        // The private refresh keys drop by 2 per checkpoint, from 38 at one checkpoint, and stop
        // at 10 by the 16th.
        Assert.Equal(key, typeof(GameSceneManager).GetField("ZombieRefreshKey", flags).GetValue(Run));
        Assert.Equal(key, typeof(GameSceneManager).GetField("ObstacleRefreshKey", flags).GetValue(Run));
        // Top speed rises 6 per checkpoint, 46, 52, 58, and stops at 120. Shoot damage drops 14,
        // 8, 5 and stays at 5.
        Assert.Equal(speed, Car.MaxSpeed, 3);
        Assert.Equal(damage, Run.Weapon.ShootDamage);
    }

    [Theory]
    [InlineData(ObstacleEnum.Car, 5f, 120, 0f)]
    [InlineData(ObstacleEnum.OilDrum, 5f, 180, 25f)]
    [InlineData(ObstacleEnum.Roadblock, 5f, 100, 0f)]
    [InlineData(ObstacleEnum.Bus, 5f, 0, 0f)]
    [InlineData(ObstacleEnum.Bus, -1f, 200, 40f)]
    public void HitObstacleCostsHpByTypeOnlyFromTheFront(ObstacleEnum type, float ahead, int hp, float speed)
    {
        StartRun();
        // Each row starts at 40 speed and 200 HP. A Car costs 80 and stops the car, an oil drum
        // costs 20 and leaves 25, a roadblock costs 100 and a bus all 200. A bus 1 m behind
        // changes nothing.
        Car.m_speed = new Vector3(0f, 0f, 40f);
        Car.HitObstacle(Obstacle(type, 20f, ahead));
        Assert.Equal(hp, Car.HP);
        Assert.Equal(speed, Car.m_speed.z);
    }

    [Fact]
    public void ReviveIsOfferedFourTimesARun()
    {
        StartRun();
        // Four deaths each take the free revive; the fifth death goes straight to the result page.
        for (int i = 0; i < 4; i++)
        {
            Die();
            Click("OnFreeReliveClick");
            Game.Wait(0.1f);
        }
        Die();
        Assert.DoesNotContain("OnFreeReliveClick", Screen);
        Assert.Contains("button BackHome", Screen);
        Assert.Equal(4, Data.ReliveTimes);
    }

    [Theory]
    [InlineData(0, 0, 0, true)]
    [InlineData(500, 300, 500, false)]
    [InlineData(500, 500, 500, false)]
    [InlineData(500, 800, 800, true)]
    public void ANewBestScoreIsKeptAndCelebrated(int best, int score, int kept, bool record)
    {
        PlayerPrefs.SetInt("GAME_BEST_SCORE", best);
        StartRun();
        Die();
        // Scores are set after Die but before Skip, so the result page judges these exact values
        // against the stored best.
        Data.ScoreByRunning = score;
        Data.ScoreByKillZombie = 0;
        Click("Skip");
        Assert.Equal(kept, PlayerPrefs.GetInt("GAME_BEST_SCORE"));
        Assert.Equal(record, Screen.Contains("NEW RECORD"));
        // The popup appears after 2.1 s only in the rows that show NEW RECORD.
        Game.Wait(2.1f);
        Assert.Equal(record, Game.Find<NewRecordPopup>(null, 0) != null);
    }
}
