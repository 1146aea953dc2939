// Stands for what the Unity editor would hold: the three scenes, built in code. FirstScene holds the
// managers and the UI canvas, all kept across scene loads; DisplayScene is the garage; GameScene is
// a run.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Gives the three scene builders to Host under fixed names; no builder runs until the host invokes
/// it. Each builder creates its root objects directly, without parents, and sets their fields from
/// code.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// The names passed here are the keys the host loads by, so a builder is only reachable under
    /// the exact string it is registered with.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("FirstScene", FirstScene);
        Host.RegisterScene("DisplayScene", DisplayScene);
        Host.RegisterScene("GameScene", GameScene);
    }

    #region FirstScene

    /// <summary>
    /// Its order follows the existing comments: GlobalData first, the other managers next, and the
    /// canvas last. For cars and guns, index i in the display list and index i in the game list
    /// come from prefabs named with the same number, so one index picks both the garage model and
    /// the run model.
    /// </summary>
    static void FirstScene()
    {
        // GlobalData first: the managers after it read its instance and lists.
        GlobalData data = Manager<GlobalData>("GlobalData");
        // Kept as a raw prefab; cars and guns are stored by their info components instead.
        data.CheckPoint = Host.Prefab("Game/CheckPoint");
        data.DisplayCars = new List<GameObject>();
        data.GameCars = new List<CarInfo>();
        // With GamePrefabs.Cars at 5, this loads Display/Car0…Car4 and Game/Car0…Car4. GameCars
        // keeps only the CarInfo component of each game prefab.
        for (int i = 0; i < GamePrefabs.Cars; i++)
        {
            data.DisplayCars.Add(Host.Prefab("Display/Car" + i));
            data.GameCars.Add(Host.Prefab("Game/Car" + i).GetComponent<CarInfo>());
        }
        data.DisplayWeapons = new List<GameObject>();
        data.GameWeapons = new List<WeaponInfo>();
        for (int i = 0; i < GamePrefabs.Guns; i++)
        {
            data.DisplayWeapons.Add(Host.Prefab("Display/Gun" + i));
            data.GameWeapons.Add(Host.Prefab("Game/Gun" + i).GetComponent<WeaponInfo>());
        }
        data.GameObstacles = new List<GameObject>();
        // Each prefab path ends with the enum value's name, and GameObstacles keeps the order of
        // GamePrefabs.Obstacles.
        foreach (ObstacleEnum type in GamePrefabs.Obstacles)
        {
            data.GameObstacles.Add(Host.Prefab("Game/Obstacle/" + type));
        }
        data.GameZombies = new List<GameObject>();
        for (int i = 0; i < GamePrefabs.Zombies; i++)
        {
            data.GameZombies.Add(Host.Prefab("Game/Zombie" + i));
        }

        CarDataManager cars = Manager<CarDataManager>("CarDataManager");
        // These two arrays run in parallel with five entries indexed by car: index 1 is RAIDER at
        // 5000, and index 0 costs 0.
        cars.CarNames = new string[] { "SCOUT", "RAIDER", "BULLDOG", "MAULER", "JUGGERNAUT" };
        cars.CarPrices = new int[] { 0, 5000, 12000, 25000, 50000 };

        WeaponDataManager weapons = Manager<WeaponDataManager>("WeaponDataManager");
        // 钻石价格
        weapons.WeaponPrices = new int[] { 0, 30, 80 };

        // These managers get no fields here; they only need to exist as kept root objects.
        Manager<LogonDataManager>("LogonDataManager");
        Manager<MissionDataManager>("MissionDataManager");

        GameAudioManager audio = Manager<GameAudioManager>("GameAudioManager");
        // The AudioSource is added here with playOnAwake off, so it stays silent until the manager
        // plays one of the clips below on it.
        audio.GameAudio = audio.gameObject.AddComponent<AudioSource>();
        audio.GameAudio.playOnAwake = false;
        audio.BackClip = Make.Sound("Back");
        audio.ClickClip = Make.Sound("Click");
        audio.CollectGoldsClip = Make.Sound("CollectGolds");
        audio.LevelUpClip = Make.Sound("LevelUp");
        audio.NewRecordClip = Make.Sound("NewRecord");
        // Each of these arrays holds three clips, at indices 0 to 2.
        audio.HitZombieClips = new AudioClip[] { Make.Sound("HitZombie0"), Make.Sound("HitZombie1"), Make.Sound("HitZombie2") };
        audio.ZombieChaseClips = new AudioClip[] { Make.Sound("ZombieChase0"), Make.Sound("ZombieChase1"), Make.Sound("ZombieChase2") };

        Manager<AdvertisementManager>("AdvertisementManager");
        Manager<EventSystem>("EventSystem");

        // 界面画布, last: UiManager opens the loading page as soon as it is enabled
        GameObject canvas = Make.Ui("Canvas");
        // UiRoot adds its roots to the canvas in this order. Later UI siblings draw over earlier
        // ones, so popups draw over the top bar, the top bar over secondary screens, and those
        // over pages.
        canvas.AddComponent<Canvas>();
        UiManager ui = canvas.AddComponent<UiManager>();
        canvas.AddComponent<DontDestroy>();
        ui.PageRoot = UiRoot(canvas.transform, "PageRoot");
        ui.SecondaryInterface = UiRoot(canvas.transform, "SecondaryInterface");
        ui.TopBarRoot = UiRoot(canvas.transform, "TopBarRoot");
        ui.PopupRoot = UiRoot(canvas.transform, "PopupRoot");
        ui.PageList = new List<Transform>();
        // Index 0 is the gold icon and index 1 is the diamond icon.
        ui.CurrencyIcon = new List<Sprite> { Make.Art("GoldIcon"), Make.Art("DiamondIcon") };
        ui.HonourIcons = new List<Sprite>();
        // Ten sprites, Honour0 to Honour9, stored in index order.
        for (int i = 0; i < 10; i++)
        {
            ui.HonourIcons.Add(Make.Art("Honour" + i));
        }
    }

    // A root object with one manager, kept across scene loads.
    static T Manager<T>(string name) where T : Component
    {
        GameObject go = Make.Thing(name);
        T script = go.AddComponent<T>();
        go.AddComponent<DontDestroy>();
        return script;
    }

    /// <summary>
    /// Each root gets its own GraphicRaycaster, so the widgets under it can receive pointer events
    /// through the EventSystem made above.
    /// </summary>
    static Transform UiRoot(Transform canvas, string name)
    {
        GameObject go = Make.Ui(name, canvas);
        go.AddComponent<GraphicRaycaster>();
        return go.transform;
    }

    #endregion

    #region DisplayScene

    /// <summary>
    /// The scene starts with the camera at CameraPositions[0]. The camera is a child of
    /// CameraFocus, so moving or rotating the focus carries the camera with it.
    /// </summary>
    static void DisplayScene()
    {
        GameObject go = Make.Thing("DisplayManager");
        Transform t = go.transform;
        DisplayManager display = go.AddComponent<DisplayManager>();
        // CarParent sits at the manager's origin and has no models of its own.
        display.CarParent = Make.Thing("CarParent", t).transform;
        // WeaponRoot stays at the origin: the guns are placed by world positions.
        display.WeaponRoot = Make.Thing("WeaponRoot", t).transform;
        // 摄像机位置: car info, car upgrade, weapon
        display.CameraPositions = new Vector3[]
        {
            new Vector3(0f, 2f, -7f),
            new Vector3(0f, 1.5f, -5f),
            new Vector3(0f, 2.5f, -3.5f)
        };
        display.CameraFocus = Make.Thing("CameraFocus", t);
        GameObject camera = Make.Thing("SceneCamera", display.CameraFocus.transform);
        // The MainCamera tag is what lets Camera.main return this camera.
        camera.tag = "MainCamera";
        camera.transform.localPosition = display.CameraPositions[0];
        display.SceneCamera = camera.AddComponent<Camera>();
        display.UpgradeParticle = Make.Part<ParticleSystem>(t, "UpgradeParticle");
        display.MinEuler = 0f;
        display.MaxEuler = 40f;
    }

    #endregion

    #region GameScene

    /// <summary>
    /// The camera hangs under CameraRoot, 6 up and 10 back, tilted 20 degrees down, so moving
    /// CameraRoot moves the view with it.
    /// </summary>
    static void GameScene()
    {
        GameObject go = Make.Thing("GameSceneManager");
        Transform t = go.transform;
        GameSceneManager manager = go.AddComponent<GameSceneManager>();
        manager.CameraRoot = Make.Thing("CameraRoot", t).transform;
        GameObject camera = Make.Thing("MainCamera", manager.CameraRoot);
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0f, 6f, -10f);
        camera.transform.localEulerAngles = new Vector3(20f, 0f, 0f);
        camera.AddComponent<Camera>();
        // Both pools start as empty parent objects.
        manager.ZombiePool = Make.Thing("ZombiePool", t).transform;
        manager.ObstaclePool = Make.Thing("ObstaclePool", t).transform;
        // The BGM source is made with playOnAwake off and set to loop, so it repeats only once
        // something starts it.
        manager.BGM = Make.Audio(Make.Thing("BGM", t), "GameBGM");
        manager.BGM.loop = true;
        manager.SmoothTime = 5f;
        // 路边: the road's two edges, static walls with inner faces at x -5.5 and 5.5, beside the
        // spawn lanes and long enough for any run
        foreach (float x in new[] { -6f, 6f })
        {
            // The wall at x -6 is 1 wide, so it spans -6.5 to -5.5. With a centre y of 2 and a
            // height of 4, it covers y 0 to 4. Its length of 2000000 is centred on z 0, so it
            // reaches from -1000000 to 1000000. It is not a trigger, so it blocks as a solid.
            Make.Box(Make.Thing("RoadEdge", t, new Vector3(x, 0f, 0f)).gameObject, new Vector3(1f, 4f, 2000000f), new Vector3(0f, 2f, 0f), false);
        }
    }

    #endregion
}
