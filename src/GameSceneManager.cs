/*
 * Runs a single driving session. On load it fills inactive pools of zombie and obstacle copies,
 * spawns the chosen car with the chosen gun mounted on it, and plays a short intro during which
 * the run is paused through GlobalData.isGaming. While the run is live, each physics step is
 * driven by the car's forward z position. Zombies and obstacles are pulled from the pools once the
 * car has gone a set distance past the last spawn, every 1000 units a checkpoint raises
 * difficulty, and distance, score, gold and missions are updated. Kill scoring, combo timing, game
 * over and revive all write to the shared GlobalData counters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class GameSceneManager : MonoBehaviour
{
    // 游戏场景管理器本身组件
    public static GameSceneManager instance;
    // 暴露名为CameraRoot的变量
    public Transform CameraRoot;
    // 暴露名为ZombiePool的变量
    public Transform ZombiePool;
    // 暴露名为ObstaclePool的变量
    public Transform ObstaclePool;
    // 暴露名为CheckPoint的变量
    public GameObject CheckPoint;
    // 暴露名为BGM的变量
    public AudioSource BGM;
    // 暴露名为SmoothTime的变量
    public float SmoothTime;
    // 暴露名为Car的变量
    public CarInfo Car;
    // 暴露名为Weapon的变量
    public WeaponInfo Weapon;
    // 目标僵尸
    public ZombieInfo TargetZombie;
    // 生存的时间
    private float SurvivalTime;
    // 刷新僵尸的间隔(这个间隔会动态变化)
    private float RefreshZombieIndex;
    // 刷新僵尸的关键
    private int ZombieRefreshKey;
    // 刷新障碍物的间隔(这个间隔会动态变化)
    private float RefreshObstacleIndex;
    // 刷新障碍物的关键
    private int ObstacleRefreshKey;
    // 刷新检查点的的间隔
    private int RefreshCheckPointIndex;
    // 刷新检查点的关键(不会动态变化)
    private int CheckPointRefreshKey = 1000;
    // 基本的车速设置(这个数值会动态变化)
    private float BasicCarSpeed;
    // 基本的武器伤害设置
    private float BasicWeaponDamage;
    // 动态的连续击杀数
    private int ComboKills;
    // 连击的时间间隔
    public const float LimitComboTime = 2f;
    // 缓存池中的僵尸
    public List<ZombieInfo> ZombiesInPool = new List<ZombieInfo>();
    // 场景中的僵尸
    public List<ZombieInfo> ZombiesInScene = new List<ZombieInfo>();
    // 缓存池中的障碍物
    public List<ObstacleInfo> ObstacleInPool = new List<ObstacleInfo>();
    // 场景中的障碍物
    public List<ObstacleInfo> ObstacleInScene = new List<ObstacleInfo>();
    // 动态的连续击杀时间(这个数值会动态变化)
    [field: HideInInspector]
    public float ComboTime { get; private set; }
    /// <summary>
    /// Awake runs before OnEnable on the same object, so the car and weapon exist by the time
    /// OnEnable reads their speed and damage. The coroutine runs up to its first yield right here,
    /// so isGaming is already false when the first physics step arrives.
    /// </summary>
    void Awake()
    {   //将游戏场景管理器组件赋予静态变量
        instance = this;
        //初始化僵尸列表
        initZombies();
        //初始化障碍物列表
        initObstacles();
        //创建小车
        CreateCar();
        //创建Weapon
        CreateWeapon();
        //开始更新方法
        StartCoroutine(StartRunning());
    }
    /// <summary>
    /// Resets the per-run counters and spawn distances. It captures the car's starting MaxSpeed and
    /// the gun's starting ShootDamage as the bases that later checkpoints scale from, then places
    /// one zombie, one obstacle and the first checkpoint at once.
    /// </summary>
    void OnEnable()
    {
        // 初始化数据
        initData();
        // 如果声音开启则播放背景音乐
        if (GlobalData.instance.GameMusic)
        {
            BGM.Play();
        }
        // 连续击杀数置0
        ComboKills = 0;
        // 生存时间置0
        SurvivalTime = 0;
        // 刷新僵尸的关键数赋予40
        ZombieRefreshKey = 40;
        // 刷新障碍物的关键数赋予40
        ObstacleRefreshKey = 40;
        // 刷新僵尸的时间间隔赋予0
        RefreshZombieIndex = 0;
        // 刷新障碍物的时间间隔赋予0
        RefreshObstacleIndex = 0;
        // 刷新检查点的间隔赋予1
        RefreshCheckPointIndex = 1;
        // 将小车的当前速度赋予基本速度
        BasicCarSpeed = Car.MaxSpeed;
        // 将武器的当前伤害赋予基本伤害
        BasicWeaponDamage = Weapon.ShootDamage;
        // 目标僵尸置空
        TargetZombie = null;
        // 创建僵尸
        CreateZombie();
        // 创建障碍物
        CreateObstacle();
        // 创建检查点
        CreateCheckPoint();
    }
    // 初始化数据
    void initData()
    {
        // 检查点数
        GlobalData.instance.CheckPoints = 0;
        // 总击杀僵尸数
        GlobalData.instance.TotalZombieKilled = 0;
        // 小车击杀僵尸数
        GlobalData.instance.ZombieKilledByCar = 0;
        // 枪击杀僵尸数
        GlobalData.instance.ZombieKilledByGun = 0;
        // 跑动距离
        GlobalData.instance.RunningDistance = 0;
        // 击杀僵尸获得的金钱
        GlobalData.instance.GoldsByKillZombie = 0;
        // 跑动获得的金钱
        GlobalData.instance.GoldsByRunning = 0;
        // 击杀僵尸获得的分数
        GlobalData.instance.ScoreByKillZombie = 0;
        // 跑动获得的分数
        GlobalData.instance.ScoreByRunning = 0;
        // 复活次数
        GlobalData.instance.ReliveTimes = 0;
    }
    //出场动画
    private IEnumerator StartRunning()
    {
        GlobalData.instance.isGaming = false;
        // From() plays the rotation from a yaw of -150 back to the camera's current angles over
        // 1.5 s. The run only resumes after the 2 s wait below, half a second after the swing
        // ends.
        CameraRoot.DOLocalRotate(new Vector3(0f, -150f, 0f), 1.5f).From();
        yield return new WaitForSeconds(2);
        GlobalData.instance.isGaming = true;
    }
    //游戏失败
    public void GameOver()
    {
        BGM.Stop();
        // The camera swings to a yaw of -90 over 1.5 s before any page opens; Reset later sets the
        // angles back to zero.
        CameraRoot.DOLocalRotate(new Vector3(0f, -90f, 0f), 1.5f).OnComplete(() =>
        {
            // Revive is offered while ReliveTimes is 0 to 3; from 4 upward the current page closes
            // and the result page is shown instead.
            if (GlobalData.instance.ReliveTimes <= 3)
            {
                UiManager.Instance.ShowSecondaryInterface(SecondaryInterfaceEnum.RelivePage);
            }
            else
            {
                UiManager.Instance.ClosePage();
                UiManager.Instance.ShowPage(PageEnum.ResultPage);
            }
        });
    }
    //复活重置
    public void Reset()
    {
        Car.Reset();
        CameraRoot.localEulerAngles = Vector3.zero;
        //刷新显示生命值
        InGamePage.Instance.RefreshBloodVolume(Car.HP, Car.MaxHp);
        //重置武器
        Weapon.shooting = false;
        Weapon.reloading = false;
        Weapon.BulletCount = Weapon.MaxBulletCount;
        // The float cast avoids integer division; right after the refill above the value is 1, a
        // full bar.
        InGamePage.Instance.BulletSlider.fillAmount = Weapon.BulletCount / (float)Weapon.MaxBulletCount;
        // Each pass recovers the last obstacle, so the loop only ends if Recovery takes that
        // obstacle out of ObstacleInScene.
        while (ObstacleInScene.Count > 0)
        {
            ObstacleInScene[ObstacleInScene.Count - 1].Recovery();
        }
        // Same rule as above: Recovery must remove the zombie from ZombiesInScene or the count
        // never drops.
        while (ZombiesInScene.Count > 0)
        {
            ZombiesInScene[ZombiesInScene.Count - 1].Recovery();
        }
        // 标志设为继续游戏
        GlobalData.instance.isGaming = true;
        // 背景音乐继续播放
        if (GlobalData.instance.GameMusic)
        {
            BGM.Play();
        }
    }
    //创建汽车对象
    void CreateCar()
    {
        // The prefab is picked by the saved CarIndex, so it must be a valid index into GameCars.
        // The car starts at the world origin as a child of this manager, and its stats come from
        // the car data with the same index.
        GameObject go = Instantiate(GlobalData.instance.GameCars[GlobalData.instance.CarIndex].gameObject);
        go.transform.SetParent(transform);
        go.transform.position = new Vector3(0f, 0f, 0f);
        Car = go.GetComponent<CarInfo>();
        Car.init(CarDataManager.instance.GetCarData(GlobalData.instance.CarIndex));
    }
    //创建枪械
    void CreateWeapon()
    {
        // Must run after CreateCar, because the gun is parented to Car and placed at the
        // car-relative position of its WeaponPoint, so it follows the car with no extra code.
        GameObject go = Instantiate(GlobalData.instance.GameWeapons[GlobalData.instance.WeaponIndex].gameObject);
        go.transform.SetParent(Car.transform);
        go.transform.localPosition = Car.WeaponPoint.localPosition;
        Weapon = go.GetComponent<WeaponInfo>();
        Weapon.init(WeaponDataManager.instance.GetWeaponData(GlobalData.instance.WeaponIndex));
    }
    //初始化僵尸
    void initZombies()
    {
        // 将GlobalData类GameZombies列表中的元素选择性加入缓存池
        for (int i = 0; i < GlobalData.instance.GameZombies.Count; i++)
        {
            // Ten inactive copies per zombie prefab, e.g. 3 prefabs give a pool of 30.
            // CreateZombie only draws from this pool, so no more than that many are in the scene
            // at once.
            for (int j = 0; j < 10; j++)
            {
                GameObject go = Instantiate(GlobalData.instance.GameZombies[i]);
                go.transform.SetParent(ZombiePool);
                go.gameObject.SetActive(false);
                ZombieInfo zm = go.GetComponent<ZombieInfo>();
                ZombiesInPool.Add(zm);
            }
        }
    }
    // 创建僵尸
    public void CreateZombie()
    {
        // 判断僵尸池列表是否可以随机获取值
        if (ZombiesInPool.Count > 0)
        {   // 随机获取一个缓存池的序列数
            // The integer Range excludes its maximum, so the index is always valid. Each prefab is
            // drawn in proportion to how many of its copies are still pooled.
            int random = UnityEngine.Random.Range(0, ZombiesInPool.Count);
            ZombieInfo zm = ZombiesInPool[random];
            // 添加到场景列表后从池子中移除
            ZombiesInScene.Add(zm);
            // Moving the zombie from one list to the other keeps every zombie in exactly one of
            // the two lists.
            ZombiesInPool.Remove(zm);
            zm.transform.SetParent(transform);
            // 僵尸撞车几率的最大值
            int upperLimit = Mathf.Min(10 + GlobalData.instance.CheckPoints * 5, 30);
            // 随机数（范围）
            int randomInt = UnityEngine.Random.Range(0, upperLimit + 70);
            // 是否创造出撞车僵尸
            if (randomInt < upperLimit)
            {   // 撞车僵尸出现
                // The car-hitting type appears with chance upperLimit/(upperLimit+70): 10 in 80 at
                // checkpoint 0, rising by 5 per checkpoint to 30 in 100 from checkpoint 4. It is
                // placed at integer x from -3 to 2 and 200 to 200+ZombieRefreshKey/2 ahead, e.g.
                // 200 to 219 at the starting key of 40.
                zm.transform.position = new Vector3(UnityEngine.Random.Range(-3, 3), 0f, Car.transform.position.z + UnityEngine.Random.Range(200, 200 + ZombieRefreshKey / 2));
                zm.transform.rotation = Quaternion.Euler(new Vector3(0f, UnityEngine.Random.Range(0, 360), 0f));
                zm.Init(ZombieEnum.ShackCar);
            }
            else
            {   // 默认僵尸出现
                // Ordinary zombies spread wider: x from -4 to 3 and 200 to 239 ahead at the
                // starting key, with the range narrowing as the key shrinks.
                zm.transform.position = new Vector3(UnityEngine.Random.Range(-4, 4), 0f, Car.transform.position.z + UnityEngine.Random.Range(200, 200 + ZombieRefreshKey));
                zm.transform.rotation = Quaternion.Euler(new Vector3(0f, UnityEngine.Random.Range(0, 360), 0f));
                zm.Init(ZombieEnum.Default);
            }
        }
    }
    // 重置目标僵尸
    void ResetTargetZombie()
    {
        // Retargeting happens only when there is no target, the target has dropped behind the car,
        // or it has died. Otherwise the current target is kept even if a nearer zombie appears.
        if (ZombiesInScene.Count > 0)
        {
            if (TargetZombie == null)
            {
                SetTargetZombie();
                return;
            }
            if (TargetZombie.transform.position.z < Car.transform.position.z)
            {
                TargetZombie = null;
                SetTargetZombie();
                return;
            }
            if (!TargetZombie.isAlive)
            {
                TargetZombie = null;
                SetTargetZombie();
                return;
            }
        }
    }
    private void SetTargetZombie()
    {
        // A distance of 0 means nothing has been found yet, so the first live zombie ahead is
        // taken and later ones replace it only when strictly nearer. If none is ahead and alive,
        // index stays 0 and the first zombie in the list is used. The caller's non-empty check
        // keeps that index in range.
        int index = 0;
        float distance = 0f;
        for (int i = 0; i < ZombiesInScene.Count; i++)
        {
            if (ZombiesInScene[i].transform.position.z > Car.transform.position.z)
            {
                if (ZombiesInScene[i].isAlive)
                {
                    if (distance == 0 || distance > Vector3.Distance(Car.transform.position, ZombiesInScene[i].transform.position))
                    {
                        distance = Vector3.Distance(Car.transform.position, ZombiesInScene[i].transform.position);
                        index = i;
                    }
                }
            }
        }
        TargetZombie = ZombiesInScene[index];
    }
    // 初始化障碍物
    void initObstacles()
    {
        for (int i = 0; i < GlobalData.instance.GameObstacles.Count; i++)
        {
            // Five inactive copies of each obstacle prefab.
            for (int j = 0; j < 5; j++)
            {
                GameObject go = Instantiate(GlobalData.instance.GameObstacles[i]);
                go.transform.SetParent(ObstaclePool);
                go.SetActive(false);
                ObstacleInfo ob = go.GetComponent<ObstacleInfo>();
                ObstacleInPool.Add(ob);
            }
        }
    }
    // 创建障碍物
    void CreateObstacle()
    {
        if (ObstacleInPool.Count > 0)
        {
            ObstacleInfo ob = null;
            // 巴士障碍物出现的几率
            int upperLimit = Mathf.Min(GlobalData.instance.CheckPoints * 5, 30);
            // 障碍物出现几率的是上限
            int randomInt = UnityEngine.Random.Range(0, upperLimit + 70);
            // Bus chance is CheckPoints*5 out of CheckPoints*5+70. That gives no buses before the
            // first checkpoint (0 in 70), then 5 in 75, up to 30 in 100 from checkpoint 6.
            if (randomInt < upperLimit)
            {   // 巴士障碍物出现
                // Takes the first pooled bus; if every bus is already in the scene, ob stays null
                // and this spawn is skipped.
                for (int i = 0; i < ObstacleInPool.Count; i++)
                {
                    if (ObstacleInPool[i].Type == ObstacleEnum.Bus)
                    {
                        ob = ObstacleInPool[i];
                        break;
                    }
                }
            }
            else
            {   // 其它障碍物出现
                // Non-bus obstacles are chosen uniformly among pooled copies; an empty candidate
                // list also leaves ob null.
                List<ObstacleInfo> temp = new List<ObstacleInfo>();
                for (int i = 0; i < ObstacleInPool.Count; i++)
                {
                    if (ObstacleInPool[i].Type != ObstacleEnum.Bus)
                    {
                        temp.Add(ObstacleInPool[i]);
                    }
                }
                if (temp.Count > 0)
                {
                    int index = UnityEngine.Random.Range(0, temp.Count);
                    ob = temp[index];
                }
            }
            if (ob != null)
            {
                // 添加到场景列表后从池子中移除
                ObstacleInScene.Add(ob);
                ObstacleInPool.Remove(ob);
                ob.transform.SetParent(transform);
                // Obstacles land at integer x from -4 to 3 and 200 to 200+ObstacleRefreshKey/2
                // ahead, e.g. 200 to 219 at the start.
                ob.transform.position = new Vector3(UnityEngine.Random.Range(-4, 4), 0f, Car.transform.position.z + UnityEngine.Random.Range(200, 200 + ObstacleRefreshKey / 2));
                ob.transform.rotation = Quaternion.Euler(new Vector3(0f, UnityEngine.Random.Range(0, 360), 0f));
                ob.Init();
            }
        }
    }
    // 创建检查点
    void CreateCheckPoint()
    {
        CheckPoint = Instantiate(GlobalData.instance.CheckPoint);
        CheckPoint.transform.SetParent(transform);
        // The first checkpoint goes at z = 1000 × RefreshCheckPointIndex, which OnEnable sets to
        // 1, so at z 1000.
        CheckPoint.transform.position = new Vector3(0f, 0f, CheckPointRefreshKey * RefreshCheckPointIndex);
        CheckPoint.SetActive(true);
    }
    // 重置检查点
    IEnumerator ResetCheckPoint()
    {
        // By the time this runs, FixedUpdate has already incremented RefreshCheckPointIndex. After
        // half a second the same checkpoint object therefore moves to the next threshold, e.g.
        // from 1000 to 2000.
        yield return new WaitForSeconds(0.5f);
        CheckPoint.transform.position = new Vector3(0f, 0f, CheckPointRefreshKey * RefreshCheckPointIndex);
        // 检测任务
        MissionDataManager.instance.CheckNormalMission(4, GlobalData.instance.CheckPoints);
        MissionDataManager.instance.CheckSpecialMission(4, GlobalData.instance.CheckPoints);
    }
    // 连续击杀的计时器
    void ComboCountDown()
    {
        // ComboTime counts down by frame time. Once it reaches zero the combo count clears and the
        // kill display is hidden, and this repeats every step until the next kill.
        if (ComboTime > 0)
        {
            ComboTime -= Time.deltaTime;
        }
        else
        {
            ComboTime = 0;
            ComboKills = 0;
            InGamePage.Instance.ShowKills(false, 0);
        }
    }
    // 设置连击数
    public void SetComboKill()
    {
        // Each kill restarts the 2 s window. Gold is 20 plus 5 per earlier kill in the combo.
        // Score is 50 plus 10 per checkpoint beyond the first plus 15 per earlier combo kill. The
        // third kill of a combo at checkpoint 2 gives 30 gold and 50+10+30 = 90 score; a lone kill
        // before any checkpoint gives 40 score.
        ComboKills++;
        ComboTime = LimitComboTime;
        // 连击数增加 杀死僵尸总数增加 击杀数增加
        GlobalData.instance.TotalZombieKilled++;
        // Every kill reported through this method is counted as a car kill.
        GlobalData.instance.ZombieKilledByCar++;
        // 击杀僵尸获得的金钱增加
        GlobalData.instance.GoldsByKillZombie += (20 + (ComboKills - 1) * 5);
        // 击杀僵尸获得的分数增加
        GlobalData.instance.ScoreByKillZombie += (50 + (GlobalData.instance.CheckPoints - 1) * 10 + (ComboKills - 1) * 15);
        // 检测任务
        MissionDataManager.instance.CheckNormalMission(5, ComboKills);
        MissionDataManager.instance.CheckSpecialMission(5, ComboKills);
        // 如果连击大于1则显示连击数
        if (ComboKills > 1)
        {
            // A single kill shows nothing; the combo display starts at two.
            InGamePage.Instance.ShowKills(true, ComboKills);
        }
    }
    void FixedUpdate()
    {   // 设置摄像机坐标
        // Only x is smoothed toward the car; y and z snap to it, so the camera never trails along
        // the road. SmoothTime × deltaTime is the fraction of the gap closed each step, e.g. 5 ×
        // 0.02 = 0.1.
        CameraRoot.position = new Vector3(Mathf.Lerp(CameraRoot.position.x, Car.transform.position.x, SmoothTime * Time.deltaTime), Car.transform.position.y, Car.transform.position.z);
        // 标志为游戏中时执行的操作
        if (GlobalData.instance.isGaming)
        {
            // 刷新僵尸
            if (Car.transform.position.z - RefreshZombieIndex > ZombieRefreshKey)
            {
                // A spawn fires once the car is more than ZombieRefreshKey past the last spawn
                // point, which is then reset to the car's z. At the starting key of 40 that is one
                // zombie per 40 units, tightening to one per 10.
                RefreshZombieIndex = Car.transform.position.z;
                CreateZombie();
            }
            // 刷新障碍物
            if (Car.transform.position.z - RefreshObstacleIndex > ObstacleRefreshKey)
            {
                // Same distance rule as zombies, using ObstacleRefreshKey.
                RefreshObstacleIndex = Car.transform.position.z;
                CreateObstacle();
            }
            // 刷新检查点
            if (Car.transform.position.z >= RefreshCheckPointIndex * CheckPointRefreshKey)
            {
                // 设置检查点
                RefreshCheckPointIndex++;
                // 检查点数增加
                GlobalData.instance.CheckPoints++;
                // The threshold just crossed was the old index × 1000, e.g. crossing z 1000 moves
                // the next threshold to 2000.
                CheckPoint.transform.GetComponent<AudioSource>().Play();
                // 增加难度
                if (ObstacleRefreshKey > 10)
                {
                    // Both spawn distances shrink by 2 per checkpoint from 40 and reach the floor
                    // of 10 after 15 checkpoints (40, 38, …, 12, 10).
                    ObstacleRefreshKey -= 2;
                }
                else
                {
                    ObstacleRefreshKey = 10;
                }
                if (ZombieRefreshKey > 10)
                {
                    ZombieRefreshKey -= 2;
                }
                else
                {
                    ZombieRefreshKey = 10;
                }
                // 增加车速
                if (Car.MaxSpeed < BasicCarSpeed * 3f)
                {
                    // Each checkpoint adds 15% of the starting speed, e.g. 3 for a base of 20,
                    // until MaxSpeed reaches three times the base, where it is set to exactly
                    // that.
                    Car.MaxSpeed += (BasicCarSpeed * 0.15f);
                }
                else
                {
                    Car.MaxSpeed = BasicCarSpeed * 3;
                }
                // 降低弹药攻击力
                if (Weapon.ShootDamage > 5)
                {
                    // Damage drops by 5% of the starting damage (truncated) plus 5 at each
                    // checkpoint, e.g. 10 for a base of 100, but never below 5.
                    Weapon.ShootDamage = Mathf.Max(5, Weapon.ShootDamage - ((int)(BasicWeaponDamage * 0.05f) + 5));
                }
                else
                {
                    Weapon.ShootDamage = 5;
                }
                // 显示系统提示
                InGamePage.Instance.ShowStartMessage("Difficulty Increased");
                StartCoroutine(ResetCheckPoint());
            }
            // 击中持续的时间
            ComboCountDown();
            // 刷新目标僵尸
            ResetTargetZombie();
            // 奔跑距离
            GlobalData.instance.RunningDistance = Car.transform.position.z;
            // 得分（行驶路程）
            GlobalData.instance.ScoreByRunning = (int)(Car.transform.position.z * 1.5f);
            // 奖励金币（行驶路程）
            // 每100米 奖励50个金币
            GlobalData.instance.GoldsByRunning = (int)(Car.transform.position.z / 100) * 50;
            // 检测任务
            MissionDataManager.instance.CheckNormalMission(1, (int)Car.transform.position.z);
            MissionDataManager.instance.CheckSpecialMission(1, (int)Car.transform.position.z);
            // 累加生存时间
            SurvivalTime += Time.deltaTime;
            // SurvivalTime only grows while isGaming is true, so the intro and game-over pauses
            // are not counted. It is truncated to whole seconds for the mission check.
            MissionDataManager.instance.CheckNormalMission(6, (int)SurvivalTime);
            MissionDataManager.instance.CheckSpecialMission(6, (int)SurvivalTime);
        }
    }
}
