/*
 * Drives one pooled zombie in a running game: walking, chasing and clinging to the player's car,
 * taking damage, dying and returning to the pool. Init prepares it for reuse, and FixedUpdate runs
 * its behaviour only while GlobalData.isGaming is set. A chasing zombie that gets close takes a
 * free seat in car.AttachZombies and builds PullForce. Obstacles hurt only clinging zombies, while
 * gunfire and car hits kill and report to MissionDataManager. Recovery returns the zombie to
 * GameSceneManager's pool lists once it falls 10 units behind the car or a second after a car hit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class ZombieInfo : MonoBehaviour
{
    public ZombieEnum Type;
    public Animator m_Animator;
    public AudioSource ZombieAudio;
    public ParticleSystem Particle_Hurt;
    public ParticleSystem Particle_Death;
    [HideInInspector]
    public bool isAlive=true;
    [HideInInspector]
    public bool isAttach;
    public Transform BloodRoot;
    public Slider HpSlider;
    [HideInInspector]
    public float PullForce;
    [Header("起跳距离")]
    public float JumpDistance;
    [Header("拉力增长率")]
    public float force_increase;
    [Header("横向追车速度")]
    public float SpeedOffset = 2;
    [Header("僵尸血量")]
    public int MaxHp;
    private CarInfo car;
    private bool isCheck;
    private bool isRecovery;
    private int Hp = 0;
    void Start()
    {
        car = GameSceneManager.instance.Car;
    }
    void OnTriggerEnter(Collider other)
    {
        switch (other.tag)
        {
            case "Obstacle":
                // Damage is 60 minus 6 per checkpoint, with a floor of 10. At 3 checkpoints it is
                // 42; from 9 checkpoints on it is 10.
                if (isAttach)
                {
                    if (GlobalData.instance.GameSound)
                    {
                        ZombieAudio.clip = GameAudioManager.Instance.HitZombieClips[Random.Range(0, GameAudioManager.Instance.HitZombieClips.Length)];
                        ZombieAudio.Play();
                    }
                    Particle_Hurt.Play();
                    Hp -= Mathf.Max(60 - GlobalData.instance.CheckPoints * 6, 10);
                    UpdateHpSlider();
                }
                break;
        }
        // Runs after any trigger, not only obstacles. A clinging zombie with no Hp left is
        // reparented under GameSceneManager and its seat is cleared, so another zombie can take
        // it.
        if (Hp <= 0 && isAttach)
        {
            isAlive = false;
            transform.SetParent(GameSceneManager.instance.transform);
            if (car.AttachZombies.Contains(this))
            {
                int index = car.AttachZombies.IndexOf(this);
                car.AttachZombies[index] = null;
            }
        }
    }
    /// <summary>
    /// 僵尸激活
    /// </summary>
    public void Init(ZombieEnum type)
    {
        // Resets every per-life flag so a pooled object behaves like a fresh spawn. The health bar
        // stays hidden until the first damage.
        Type = type;
        isAlive = true;
        isAttach = false;
        isCheck = false;
        isRecovery = false;
        PullForce = 0;
        Hp = MaxHp;
        BloodRoot.gameObject.SetActive(false);
        Particle_Death.Stop();
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 回收僵尸
    /// </summary>
    public void Recovery()
    {
        // isRecovery is set first so that FixedUpdate's distance check does not recover this
        // zombie again; Init clears the flag on reuse.
        isRecovery = true;
        gameObject.SetActive(false);
        Particle_Death.Stop();
        transform.SetParent(GameSceneManager.instance.ZombiePool);
        if(car.AttachZombies.Contains(this))
        {
            int index = car.AttachZombies.IndexOf(this);
            car.AttachZombies[index] = null;
        }
        if(GameSceneManager.instance.ZombiesInScene.Contains(this))
        {
            GameSceneManager.instance.ZombiesInScene.Remove(this);
        }
        GameSceneManager.instance.ZombiesInPool.Add(this);
    }
    /// <summary>
    /// 子弹打击事件
    /// </summary>
    public void HitByGun(int value)
    {
        // Ignored once the zombie is dead. A killing shot reports mission types 0 and 3, adds a
        // combo kill and plays a death animation after 0.1 seconds.
        if(isAlive)
        {
            Hp -= value;
            UpdateHpSlider();
            m_Animator.Play("Hurt");
            if(Hp <= 0)
            {
                isAlive = false;               
                MissionDataManager.instance.CheckNormalMission(0, 1);
                MissionDataManager.instance.CheckSpecialMission(0, 1);
                MissionDataManager.instance.CheckNormalMission(3, 1);
                MissionDataManager.instance.CheckSpecialMission(3, 1);
                GameSceneManager.instance.SetComboKill();
                StartCoroutine(DeadAnimation_Weapon());
            }
        }        
    }
    IEnumerator DeadAnimation_Weapon()
    {
        yield return new WaitForSeconds(0.1f);
        Particle_Death.Play(true);
        // Range(0, 100) returns 0 to 99, so values 51 to 99 pick Dead_01 (49 in 100) and the rest
        // pick Dead_02.
        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            m_Animator.Play("Dead_01");
        }
        else
        {
            m_Animator.Play("Dead_02");
        }
    }
    /// <summary>
    /// 僵尸被汽车撞击
    /// </summary>
    public void HitByCar()
    {
        if (GlobalData.instance.GameSound)
        {
            ZombieAudio.clip = GameAudioManager.Instance.HitZombieClips[Random.Range(0, GameAudioManager.Instance.HitZombieClips.Length)];
            ZombieAudio.Play();
        }
        // A car hit kills outright whatever the Hp and reports mission types 0 and 2. The body is
        // thrown up and forward with a random spin; the integer Range(-1, 1) gives an x offset of
        // -1 or 0. DeadParticle then recovers it after one second.
        Hp = 0;
        isAlive = false;       
        MissionDataManager.instance.CheckNormalMission(0, 1);
        MissionDataManager.instance.CheckSpecialMission(0, 1);
        MissionDataManager.instance.CheckNormalMission(2, 1);
        MissionDataManager.instance.CheckSpecialMission(2, 1);
        transform.DOLocalMove(transform.position + new Vector3(Random.Range(-1, 1), 1.2f, 0.8f), 0.4f).SetEase(Ease.OutQuint);
        transform.DORotate(new Vector3(Random.Range(0, 180), Random.Range(0, 180), Random.Range(0, 180)), 0.6f).SetEase(Ease.OutQuint);
        StartCoroutine(DeadParticle());
    }
    /// <summary>
    /// 死亡动画
    /// </summary>
    public IEnumerator DeadParticle()
    {
        Particle_Death.Play(true);
        yield return new WaitForSeconds(1f);
        Recovery();
    }
    /// <summary>
    /// 默认僵尸行为
    /// </summary>
    void DefaultZombieAction()
    {
        m_Animator.Play("Walk");
        // Walkers past x = ±3 turn back toward the middle. Left of -3 they face a yaw of 45 to 134
        // degrees; right of 3, a yaw of 225 to 314.
        if(transform.position.x < -3)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, Random.Range(45, 135), 0));
        }else if(transform.position.x > 3)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, Random.Range(225, 315), 0));
        }
        transform.Translate(new Vector3(0, 0, 0.7f * Time.deltaTime), Space.Self); 
    }
    /// <summary>
    /// 追车僵尸行为
    /// </summary>
    void ShackZombieAction()
    {
        // Three states. A clinging zombie builds PullForce. One at least 2 units behind the car
        // runs to catch up. Otherwise it only turns to face the car.
        if(isAttach)
        {
            PullForce += Time.deltaTime * force_increase;
        }else if(transform.position.z <= car.transform.position.z - 2)
        {
            RunToCar();
        }else
        {
            transform.LookAt(car.transform);
        }
    }
    /// <summary>
    /// 追车
    /// </summary>
    void RunToCar()
    {
        if(car.isAlive)
        {
            float distance =  Vector3.Distance(transform.position, car.transform.position);
            // Within JumpDistance the zombie tries once for a seat. With no free seat it stops
            // being alive, which halts its behaviour until it is recovered.
            if(distance <= JumpDistance)
            {
                int pos = -1;
                // Init resets isCheck, so a zombie gets one try for a seat each time it is spawned.
                if(!isCheck)
                {
                    pos = getAttachPosition();
                }             
                // The zombie takes the seat's local rotation at once, then tweens to its local
                // position over 0.3 seconds, snapping there and shaking when the tween completes.
                if(pos >= 0 && pos < car.AttachPoints.Length)
                {
                    isAttach = true;
                    transform.SetParent(car.ZombieAttachRoot);
                    transform.localEulerAngles = car.AttachPoints[pos].localEulerAngles;
                    car.AttachZombies[pos] = this;
                    m_Animator.Play("Jump");
                    transform.DOLocalMove(car.AttachPoints[pos].localPosition,0.3f).OnComplete(()=> 
                    {
                        transform.localPosition = car.AttachPoints[pos].localPosition;
                        m_Animator.Play("Shake");
                    });
                    
                }else
                {
                    Debug.Log("位置不足 Pos : " + pos);
                    isAlive = false;
                    m_Animator.Play("Walk");
                }
            }else
            {
                if (GlobalData.instance.GameSound && !ZombieAudio.isPlaying)
                {
                    ZombieAudio.clip = GameAudioManager.Instance.ZombieChaseClips[Random.Range(0, GameAudioManager.Instance.ZombieChaseClips.Length)];
                    ZombieAudio.Play();
                }
                // Closes the sideways gap at SpeedOffset per second toward the car's x while
                // adding the car's m_speed.z to its forward motion.
                if(transform.position.x > car.transform.position.x)
                {
                    m_Animator.Play("Run");
                    transform.position += new Vector3(-SpeedOffset,0,car.m_speed.z)*Time.deltaTime;
                    transform.LookAt(car.transform);
                }else
                {
                    m_Animator.Play("Run");
                    transform.position += new Vector3(SpeedOffset, 0, car.m_speed.z)*Time.deltaTime;
                    transform.LookAt(car.transform);
                }
            }         
        }
    }
    /// <summary>
    /// 检查僵尸放置位置
    /// </summary>
    int getAttachPosition()
    {
        // Seats 0 to 4 serve a zombie on the car's lower-x side, and seats 5 to 9 serve the other
        // side. The lowest free seat on that side is taken: a zombie to the right with seats 5 and
        // 6 filled gets 7. AttachZombies needs at least 10 entries.
        isCheck = true;
        if(transform.position.x < car.transform.position.x)
        {
            for(int i=0;i<5;i++)
            {
                if(car.AttachZombies[i] == null)
                {
                    return i;
                }
            }
        }else
        {
            for (int i = 5; i < 10; i++)
            {
                if (car.AttachZombies[i] == null)
                {
                    return i;
                }
            }
        }
        return -1;
    }    
    /// <summary>
    /// 更新僵尸血条
    /// </summary>
    void UpdateHpSlider()
    {
        HpSlider.maxValue = MaxHp;
        HpSlider.value = Hp;
    }
    void FixedUpdate()
    {
        if(GlobalData.instance.isGaming)
        {
            // The health bar shows only while the zombie is damaged but still alive, and it turns
            // toward the main camera every physics step.
            if (Hp < MaxHp && Hp > 0)
            {
                if (!BloodRoot.gameObject.activeSelf)
                {
                    BloodRoot.gameObject.SetActive(true);
                    UpdateHpSlider();
                }
                BloodRoot.LookAt(Camera.main.transform);
            }
            else
            {
                BloodRoot.gameObject.SetActive(false);
            }
            if (isAlive)
            {
                if (Type == ZombieEnum.Default)
                {
                    DefaultZombieAction();
                }
                else if (Type == ZombieEnum.ShackCar)
                {
                    ShackZombieAction();
                }
            }
            // isRecovery makes this distance-based pooling happen once per life.
            if(transform.position.z < car.transform.position.z - 10)
            {
                if(!isRecovery)
                    Recovery();
            }
        }
    }
}
