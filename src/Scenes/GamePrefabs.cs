// Stands for what the Unity editor would hold: the game prefabs GlobalData's inspector lists point
// at (cars, guns, bullet, zombies, obstacles, checkpoint, garage models), built in code with blank
// placeholders for models, art and sound. All are saved active.
using UnityEngine;

/// <summary>
/// One factory per key is registered with Host: "Game/..." keys for run objects and "Display/..."
/// keys for garage models.
/// </summary>
public static class GamePrefabs
{
    /// <summary>
    /// CarSpeeds is indexed by car id, so it needs at least this many entries.
    /// </summary>
    public const int Cars = CarDataManager.TotalCars;
    public const int Guns = WeaponDataManager.TotalWeapons;
    public const int Zombies = 3;

    // 每辆车的最大速度
    static readonly float[] CarSpeeds = { 40f, 42f, 44f, 46f, 50f };

    /// <summary>
    /// Each type is registered as "Game/Obstacle/" plus its enum name, for example
    /// "Game/Obstacle/Bus".
    /// </summary>
    public static readonly ObstacleEnum[] Obstacles =
    {
        ObstacleEnum.Car, ObstacleEnum.Bus, ObstacleEnum.OilDrum, ObstacleEnum.Roadblock
    };

    public static void Register()
    {
        for (int i = 0; i < Cars; i++)
        {
            // A copy per pass, since a for variable is shared by every lambda; without it each
            // factory would see i equal to Cars and read past CarSpeeds.
            int id = i;
            Host.RegisterPrefab("Game/Car" + id, () => Car(id));
            Host.RegisterPrefab("Display/Car" + id, () => DisplayCar(id));
        }
        for (int i = 0; i < Guns; i++)
        {
            int id = i;
            Host.RegisterPrefab("Game/Gun" + id, () => Gun(id));
            Host.RegisterPrefab("Display/Gun" + id, () => Make.Thing("DisplayGun" + id));
        }
        Host.RegisterPrefab("Game/Bullet", Bullet);
        for (int i = 0; i < Zombies; i++)
        {
            int id = i;
            Host.RegisterPrefab("Game/Zombie" + id, () => Zombie(id));
        }
        // A foreach variable is fresh on each pass, so each lambda keeps its own type without a
        // copy.
        foreach (ObstacleEnum type in Obstacles)
        {
            Host.RegisterPrefab("Game/Obstacle/" + type, () => Obstacle(type));
        }
        Host.RegisterPrefab("Game/CheckPoint", CheckPoint);
    }

    static GameObject Car(int id)
    {
        GameObject go = Make.Thing("Car" + id);
        Transform t = go.transform;
        go.AddComponent<Rigidbody>().mass = 1000f;
        // A 2 by 1.5 by 4 box lifted 0.75, half its height, so its bottom rests at the car's
        // origin.
        Make.Box(go, new Vector3(2f, 1.5f, 4f), new Vector3(0f, 0.75f, 0f), false);
        CarInfo car = go.AddComponent<CarInfo>();
        // A straight line through (-1, -1) and (1, 1), so any input in that range comes back
        // unchanged, for example 0.5 gives 0.5.
        car.RotateCuver = AnimationCurve.Linear(-1f, -1f, 1f, 1f);
        car.MaxSpeed = CarSpeeds[id];

        // 车身与车轮
        car.CarRoot = Make.Thing("CarRoot", t).transform;
        car.Wheels = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // Even indexes sit at x -0.9 and odd at 0.9; wheels 0 and 1 are at z 1.3, wheels 2 and
            // 3 at z -1.3.
            car.Wheels[i] = Make.Thing("Wheel" + i, car.CarRoot, new Vector3(i % 2 == 0 ? -0.9f : 0.9f, 0.4f, i < 2 ? 1.3f : -1.3f));
        }
        car.WeaponPoint = Make.Thing("WeaponPoint", t, new Vector3(0f, 1.5f, -0.5f));
        car.LeftPoint = Make.Thing("LeftPoint", t, new Vector3(-1f, 0f, 0f));
        car.RightPoint = Make.Thing("RightPoint", t, new Vector3(1f, 0f, 0f));
        car.CarShadow = Make.Thing("CarShadow", t, new Vector3(0f, 0.04f, 0f));
        car.ExplosionParticle = Make.Part<ParticleSystem>(t, "ExplosionParticle");

        // 僵尸附着点: 0-4 on the left, 5-9 on the right, facing the car
        car.ZombieAttachRoot = Make.Thing("ZombieAttachRoot", t).transform;
        car.AttachPoints = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            bool left = i < 5;
            // Five points per side, 0.8 apart from z -1.6 to 1.6: point 0 at (-1.3, 0, -1.6),
            // point 7 at (1.3, 0, 0).
            Transform point = Make.Thing("AttachPoint" + i, car.ZombieAttachRoot, new Vector3(left ? -1.3f : 1.3f, 0f, -1.6f + (i % 5) * 0.8f));
            // Yaw 90 turns a left point toward +x and 270 turns a right point toward -x.
            point.localEulerAngles = new Vector3(0f, left ? 90f : 270f, 0f);
            car.AttachPoints[i] = point;
        }
        return go;
    }

    static GameObject DisplayCar(int id)
    {
        GameObject go = Make.Thing("DisplayCar" + id);
        // The same offset as the run car's WeaponPoint.
        Make.Thing("WeaponPosition", go.transform, new Vector3(0f, 1.5f, -0.5f));
        return go;
    }

    static GameObject Gun(int id)
    {
        GameObject go = Make.Thing("Gun" + id);
        WeaponInfo weapon = go.AddComponent<WeaponInfo>();
        weapon.MaxShootDistance = 50;
        weapon.LimitShootInterval = 0.2f;
        weapon.Gun = Make.Thing("Gun", go.transform).transform;
        weapon.BulletRoot = Make.Thing("BulletRoot", weapon.Gun, new Vector3(0f, 0f, 1f));
        weapon.MuzzleParticle = Make.Part<ParticleSystem>(weapon.Gun, "MuzzleParticle");
        weapon.GunAudio = Make.Audio(go, "GunShot" + id);
        // Looked up when the gun is built, after Register has added "Game/Bullet".
        weapon.BulletPrefab = Host.Prefab("Game/Bullet");
        return go;
    }

    static GameObject Bullet()
    {
        GameObject go = Make.Thing("Bullet");
        Rigidbody body = go.AddComponent<Rigidbody>();
        // Kinematic and without gravity, so physics neither drops nor pushes the bullet.
        body.useGravity = false;
        body.isKinematic = true;
        Make.Box(go, new Vector3(0.3f, 0.3f, 0.3f), Vector3.zero, true);
        BulletInfo bullet = go.AddComponent<BulletInfo>();
        bullet.BullteAudio = Make.Audio(go, "BulletHit");
        return go;
    }

    static GameObject Zombie(int id)
    {
        GameObject go = Make.Thing("Zombie" + id);
        go.tag = "Zombie";
        Transform t = go.transform;
        Make.Box(go, new Vector3(1f, 2f, 1f), new Vector3(0f, 1f, 0f), true);
        ZombieInfo zombie = go.AddComponent<ZombieInfo>();
        zombie.m_Animator = go.AddComponent<Animator>();
        zombie.ZombieAudio = Make.Audio(go, "Zombie" + id);
        zombie.Particle_Hurt = Make.Part<ParticleSystem>(t, "Particle_Hurt");
        zombie.Particle_Death = Make.Part<ParticleSystem>(t, "Particle_Death");
        // 血条: a small world-space canvas over the head
        zombie.BloodRoot = Make.Node(t, "BloodRoot", false);
        zombie.BloodRoot.localPosition = new Vector3(0f, 2.3f, 0f);
        zombie.HpSlider = Make.Bar(zombie.BloodRoot, "HpSlider");
        // Tougher and quicker with each kind.
        zombie.MaxHp = 100 + id * 50;
        zombie.JumpDistance = 3f + id * 0.5f;
        zombie.force_increase = 10f + id * 5f;
        zombie.SpeedOffset = 2f + id * 0.5f;
        return go;
    }

    static GameObject Obstacle(ObstacleEnum type)
    {
        Vector3 size;
        float mass;
        switch (type)
        {
            case ObstacleEnum.Bus:
                size = new Vector3(2.6f, 3.2f, 9f);
                mass = 8000f;
                break;
            case ObstacleEnum.OilDrum:
                size = new Vector3(1f, 1.2f, 1f);
                mass = 100f;
                break;
            case ObstacleEnum.Roadblock:
                size = new Vector3(3f, 1f, 0.6f);
                mass = 300f;
                break;
            default:
                // The car obstacle and any type not named above take this size and mass.
                size = new Vector3(2f, 1.5f, 4f);
                mass = 1200f;
                break;
        }
        GameObject go = Make.Thing(type.ToString());
        go.tag = "Obstacle";
        go.AddComponent<Rigidbody>().mass = mass;
        // Lifted by half its height so the box rests at the origin: the bus centre sits at 1.6.
        Make.Box(go, size, new Vector3(0f, size.y * 0.5f, 0f), false);
        ObstacleInfo obstacle = go.AddComponent<ObstacleInfo>();
        obstacle.Type = type;
        obstacle.ExplosionPartical = Make.Part<ParticleSystem>(go.transform, "ExplosionPartical");
        // The sound name is the type name plus "Hit", for example "BusHit".
        obstacle.ObstacleSource = Make.Audio(go, type + "Hit");
        return go;
    }

    static GameObject CheckPoint()
    {
        GameObject go = Make.Thing("CheckPoint");
        // The checkpoint carries just its name and a sound source; the source is not kept in any
        // field.
        Make.Audio(go, "CheckPoint");
        return go;
    }
}
