/*
 * Player car that drives itself forward, steers sideways from tilt or from calls to TurningLeft
 * and TurningRight, takes damage from obstacles and zombies, and sways under zombies clinging to
 * its sides. init sets HP, sideways speed and mass from the car's upgrade levels, and Reset
 * restores the car between runs. While the game runs and the car is alive, each FixedUpdate spins
 * the wheels, raises forward speed, applies steering and sway, and shifts the Rigidbody position
 * by m_speed. When HP hits zero or the car rolls over, OnDead ends the game and recycles the
 * attached zombies.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarInfo : MonoBehaviour
{

    /// <summary>
    /// Serves both as the body's largest yaw in degrees while steering and as the forward speed an
    /// oil drum takes away.
    /// </summary>
    public const float MaxRotateAngle = 15;

    public AnimationCurve RotateCuver;
    public ParticleSystem ExplosionParticle;
    public Transform CarRoot;
    public Transform WeaponPoint;
    public Transform ZombieAttachRoot;
    public Transform LeftPoint;
    public Transform RightPoint;
    public Transform CarShadow;
    public int MaxHp;
    public Transform[] Wheels = new Transform[4];
    [HideInInspector]
    public int HP;
    //水平速度速度
    [Header("水平速度速度")]
    public float HorizontalSpeed;
    //最大速度
    [Header("最大速度")]
    public float MaxSpeed = 40;
    //加速度
    [Header("加速度")]
    public float Acceleration = 30;

    [HideInInspector]
    public Vector3 m_speed;
    [HideInInspector]
    public bool isAlive = true;
    //车的两边最多挂载十个僵尸
    [Header("僵尸附着点")]
    public Transform[] AttachPoints = new Transform[10];
    //挂载于小车两侧的僵尸状态
    [HideInInspector]
    public List<ZombieInfo> AttachZombies = new List<ZombieInfo>() { null, null, null, null, null, null, null, null, null, null };

    Rigidbody m_car;
    bool isRotate;
    /// <summary>
    /// Steering position from -1 (full left) to 1 (full right). TurningLeft and TurningRight ease
    /// it outward, and it eases back toward 0 without input. RotateCuver maps it to sideways speed
    /// and to yaw.
    /// </summary>
    float m_offset;
    /// <summary>
    /// Cycle timer for SwingControl.
    /// </summary>
    public float swing_time;
    [SerializeField]
    float BasicForce = 50;
    [SerializeField]
    float force;

    void Awake(){
        m_car = transform.GetComponent<Rigidbody>();
    }

    public void init(CarData data){
        // Attribute type 1 gives HP, 2 horizontal speed and 3 mass, indexed by ArmorLevel,
        // OperateLevel and WeightLevel. A stored 120 for type 2 gives HorizontalSpeed 12.
        MaxHp = HP = CarDataManager.instance.GetCarAttribute(data.ID, 1).Value[data.ArmorLevel];
        HorizontalSpeed = CarDataManager.instance.GetCarAttribute(data.ID, 2).Value[data.OperateLevel] * 0.1f;
        m_car.mass = CarDataManager.instance.GetCarAttribute(data.ID, 3).Value[data.WeightLevel];//mass越大感觉车越轻不听控制
        // Freezing Y rotation on the Rigidbody means steering only turns CarRoot visually. Reset
        // freezes it again, and a killing hit clears it so the wreck can tumble.
        m_car.constraints = RigidbodyConstraints.FreezeRotationY;
        CarShadow.gameObject.SetActive(true);
    }
    public void Reset(){
        m_car.constraints = RigidbodyConstraints.FreezeRotationY;
        // Only x and the rotation are reset; z is kept, so the car restarts where it stands along
        // the road.
        m_car.transform.position = new Vector3(0, 0, m_car.transform.position.z);
        m_car.transform.localEulerAngles = Vector3.zero;
        CarShadow.gameObject.SetActive(true);
        ExplosionParticle.Stop();
        HP = MaxHp;
        isAlive = true;
        m_speed = Vector3.zero;
    }

    //碰撞监测
    void OnCollisionEnter(Collision collision){
        switch (collision.gameObject.tag)
        {
            case "Obstacle":
                ObstacleInfo obstacle = collision.gameObject.GetComponent<ObstacleInfo>();
                HitObstacle(obstacle);
                break;
        }
    }
    public void HitObstacle(ObstacleInfo info)
    {
        //当处于正面碰撞
        if(isAlive){
            // Damage applies only when the car is behind the obstacle on z, i.e. a frontal hit.
            // Touches from the side after passing it are ignored.
            if (transform.position.z < info.transform.position.z)
            {
                switch (info.Type)
                {
                    case ObstacleEnum.Car:
                        HP -= 80;
                        m_speed = Vector3.zero;
                        break;
                    case ObstacleEnum.OilDrum:
                        HP -= 20;
                        // An oil drum only slows the car: forward speed drops by 15, e.g. from 40
                        // to 25.
                        m_speed.z -= MaxRotateAngle;
                        break;
                    case ObstacleEnum.Roadblock:
                        HP -= 100;
                        m_speed = Vector3.zero;
                        break;
                    case ObstacleEnum.Bus:
                        HP = 0;
                        m_speed = Vector3.zero;
                        break;
                }
                //刷新界面血量
                InGamePage.Instance.RefreshBloodVolume(HP, MaxHp);
                //执行碰撞处理程序
                info.CollideWithCar();
                //判断汽车是否操控
                if (HP <= 0)
                {
                    isAlive = false;
                }
                //根据车的状态进行碰撞效果
                if (isAlive)
                {
                    // A surviving car gets a small push from a point below and ahead of it.
                    // Scaling by mass makes the resulting acceleration the same for any car mass.
                    m_car.AddExplosionForce(m_car.mass * 60, m_car.transform.position + new Vector3(0, -2, 3), 5);
                }
                else
                {
                    // A killed car loses its rotation lock and is blasted from the obstacle's
                    // side. With the obstacle at equal or larger x, the blast centre sits at +1 x
                    // and drives the car toward -x.
                    m_car.constraints = RigidbodyConstraints.None;
                    if (transform.position.x <= info.transform.position.x)
                    {
                        m_car.AddExplosionForce(m_car.mass * 1000, m_car.transform.position + new Vector3(1, -2, 4), 10);
                    }
                    else
                    {
                        m_car.AddExplosionForce(m_car.mass * 1000, m_car.transform.position + new Vector3(-1, -2, 4), 10);
                    }
                }
            }
        }
    }
    //处理小车对僵尸的撞击
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Zombie")
        {
            ZombieInfo zombie = other.GetComponent<ZombieInfo>();
            if (zombie.isAlive && !zombie.isAttach)
            {
                // Each zombie run over takes 6.4 off forward speed. Only zombies that are alive
                // and not attached count.
                m_speed.z -= 6.4f;
                zombie.HitByCar();
                GameSceneManager.instance.SetComboKill();
            }
        }
    }

    void TurningControl()
    {
        //只有重力感应的时候
        if (GlobalData.instance.ControlType == 0)
        {
            Vector3 acceleration = Input.acceleration;
            // Tilt dead zone. With GameSensibility 0.5 the threshold is 0.1 - 0.05 = 0.05, so a
            // higher sensibility turns at smaller tilts. A sensibility of 1 removes the dead zone.
            if (acceleration.x > 0.1f - GlobalData.instance.GameSensibility * 0.1f)
            {
                TurningRight();
            }
            else if (acceleration.x < -(0.1f - GlobalData.instance.GameSensibility * 0.1f))
            {
                TurningLeft();
            }else
            {
                StopTurning();
            }
        }

        if (!isRotate)
        {
            // Without steering input the offset drifts back toward 0, straightening the car.
            m_offset = Mathf.Lerp(m_offset, 0, Time.deltaTime * 2f);
        }
        // Sideways speed and body yaw share one curve value. A curve value of 0.5 with
        // HorizontalSpeed 12 gives m_speed.x 6 and a yaw of 7.5 degrees.
        m_speed.x = RotateCuver.Evaluate(m_offset) * HorizontalSpeed;
        CarRoot.localEulerAngles = new Vector3(0, RotateCuver.Evaluate(m_offset) * MaxRotateAngle, 0);
    }
    public void TurningLeft()
    {
        isRotate = true;
        // Each call moves the offset 3 * deltaTime of the remaining way to -1, so it nears full
        // lock gradually and never passes it.
        m_offset = Mathf.Lerp(m_offset, -1, Time.deltaTime * 3);
    }
    public void TurningRight(){
        isRotate = true;
        m_offset = Mathf.Lerp(m_offset, 1, Time.deltaTime * 3);
    }
    //停止向左或向右
    public void StopTurning(){
        isRotate = false;
    }


    /// <summary>
    /// Sway cycle: the timer runs three seconds idle, then about a quarter second at four times
    /// speed while pushing, then resets to 0. Each push lifts the heavier side's point with its
    /// pull plus BasicForce 50. With no zombies attached the pull is 0 and nothing is applied.
    /// </summary>
    void SwingControl(){
        if (swing_time < 3){
            swing_time += Time.deltaTime;
        }
        else if (swing_time < 4){
            swing_time += Time.deltaTime * 4;
            force = getForce();
            if (force < 0){
                m_car.AddForceAtPosition(new Vector3(0, -force + BasicForce, 0), LeftPoint.position, UnityEngine.ForceMode.Force);
            }
            else if (force > 0){
                m_car.AddForceAtPosition(new Vector3(0, force + BasicForce, 0), RightPoint.position, UnityEngine.ForceMode.Force);
            }
        }
        else{
            swing_time = 0;
        }
    }

    float getForce(){
        float force1 = 0;
        float force2 = 0;
        for (int i = 0; i < AttachZombies.Count; i++){
            if (AttachZombies[i] != null){
                if (i < 5){
                    force1 += AttachZombies[i].PullForce;
                }
                else{
                    force2 += AttachZombies[i].PullForce;
                }
            }
        }

        // Ties go to slots 0 to 4, and a positive result pushes at RightPoint. If both sums are 0
        // it returns 0.
        if (force1 >= force2){
            return force1;
        }
        else{
            return -force2;
        }
    }
    //当小车死亡之后播放爆炸动画
    public void OnDead(){
        // FixedUpdate calls OnDead only while isGaming is true, so clearing it here ends the
        // repeated calls.
        GlobalData.instance.isGaming = false;
        GameSceneManager.instance.GameOver();
        CarShadow.gameObject.SetActive(false);
        // Avoids restarting the explosion if it is already playing.
        if (!ExplosionParticle.isPlaying){
            ExplosionParticle.Play(true);
        }
        for (int i = 0; i < AttachZombies.Count; i++)
        {
            if (AttachZombies[i] != null){
                AttachZombies[i].Recovery();
            }
        }
    }

    void FixedUpdate()
    {
        if (HP <= 0){
            isAlive = false;
        }
        // A roll between 90 and 270 degrees puts the car on its side or roof. That sets HP to 0
        // and kills it.
        if (m_car.transform.localEulerAngles.z > 90 && m_car.transform.localEulerAngles.z < 270 
            || m_car.transform.localEulerAngles.z < -90 && m_car.transform.localEulerAngles.z > -270){
            HP = 0;
            InGamePage.Instance.RefreshBloodVolume(HP, MaxHp);
            isAlive = false;
        }
        if (GlobalData.instance.isGaming){
            if (isAlive){
                for (int i = 0; i < Wheels.Length; i++){
                    Wheels[i].Rotate(Vector3.right, m_speed.z * 25 * Time.deltaTime);
                }
                // Forward speed climbs 30 units per second. From 0 it reaches the default MaxSpeed
                // of 40 in about 1.3 seconds.
                if (m_speed.z < MaxSpeed){
                    m_speed.z += 30 * Time.deltaTime;
                }
                TurningControl();
                SwingControl();
                // m_speed moves the car by direct position changes, apart from any velocity the
                // Rigidbody gains from the sway and collision forces.
                m_car.position += m_speed * Time.deltaTime;
                CarShadow.position = new Vector3(CarRoot.position.x, 0.04f, CarRoot.position.z);
                CarShadow.localEulerAngles = new Vector3(0, CarRoot.localEulerAngles.y, 0);
            }
            else{
                OnDead();
            }
        }
    }
}
