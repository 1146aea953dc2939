/*
 * Car-mounted gun that fires pooled bullets at the scene's target zombie, counts down its magazine
 * and reloads. Awake fills the pool with 20 bullets. init sets damage, magazine size and reload
 * time from the weapon's upgrade levels. FixedUpdate aims the gun, then either fires while
 * shooting is set or runs the reload countdown while reloading is set. Fired bullets leave the
 * Bullets list and come back through their own Recovery.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponInfo : MonoBehaviour
{
    //射击距离
    [Header("射击距离")]
    public int MaxShootDistance = 50;
    //射击速度
    [Header("射击速度")]
    public float LimitShootInterval = 0.2f;
    //射击伤害
    [Header("射击伤害")]
    public int ShootDamage;
    //最大子弹数
    [Header("最大子弹数")]
    public int MaxBulletCount;
    //装弹时间
    [Header("装弹时间")]
    public float LimitReloadTime;

    [HideInInspector]
    public float ShootInterval;
    [HideInInspector]
    public int BulletCount;
    [HideInInspector]
    public float ReloadTime;

    /// <summary>
    /// This class only ever clears shooting. FixedUpdate clears it when the magazine is empty and
    /// starts a reload.
    /// </summary>
    public bool shooting;
    public bool reloading;

    public Transform Gun;
    public Transform BulletRoot;
    public ParticleSystem MuzzleParticle;
    public AudioSource GunAudio;

    public GameObject BulletPrefab;
    /// <summary>
    /// Free bullets. shoot takes entry 0, and a bullet's Recovery adds it back at the end.
    /// </summary>
    public List<BulletInfo> Bullets = new List<BulletInfo>();



    void Awake(){
        CreateBullets();
    }

    public void init(WeaponData data){
        // Attribute type 1 gives damage, 2 magazine size and 3 reload time in milliseconds,
        // indexed by the weapon's DamageLevel, BulletLevel and ReloadLevel. A stored 1500 gives 1.5
        // seconds.
        ShootDamage = WeaponDataManager.instance.GetWeaponAttribute(data.ID, 1).Value[data.DamageLevel];
        BulletCount = MaxBulletCount = WeaponDataManager.instance.GetWeaponAttribute(data.ID, 2).Value[data.BulletLevel];
        LimitReloadTime = WeaponDataManager.instance.GetWeaponAttribute(data.ID, 3).Value[data.ReloadLevel] * 0.001f;
        shooting = false;
        reloading = false;
        ShootInterval = 0;
    }

    void CreateBullets(){
        // Twenty bullets are made once here; shoot draws from this list and BulletInfo.Recovery
        // refills it.
        for (int i = 0; i < 20; i++)
        {
            GameObject temp = Instantiate(BulletPrefab);
            temp.transform.SetParent(BulletRoot);
            temp.transform.localPosition = Vector3.zero;
            temp.SetActive(false);
            BulletInfo bullet = temp.GetComponent<BulletInfo>();
            Bullets.Add(bullet);
        }
    }
    /// <summary>
    /// Starts a reload at the full reload time. FixedUpdate counts it down only while shooting is
    /// false, since it checks the shooting branch first.
    /// </summary>
    public void SetReloading()
    {
        reloading = true;
        ReloadTime = LimitReloadTime;
    }


    //发射子弹
    void shoot()
    {
        // Fires only when a target exists within MaxShootDistance of the car. While out of range,
        // the interval timer does not count down either.
        if (GameSceneManager.instance.TargetZombie != null && Vector3.Distance(GameSceneManager.instance.Car.transform.position, GameSceneManager.instance.TargetZombie.transform.position) <= MaxShootDistance)
        {
            // Rate limit: a shot goes out on the step after the timer reaches zero or below. With
            // LimitShootInterval 0.2 and 0.02 s physics steps, that is about one shot every 11
            // steps.
            if (ShootInterval > 0)
            {
                ShootInterval -= Time.deltaTime;
            }
            else
            {
                MuzzleParticle.Play();
                if (GlobalData.instance.GameSound)
                {
                    GunAudio.Play();
                }
                ShootInterval = LimitShootInterval;
                BulletCount--;
                // Create runs before removal. The bullet stays active and out of the list until it
                // recovers itself.
                Bullets[0].Create();
                Bullets.Remove(Bullets[0]);
            }
        }
    }

    void FixedUpdate(){
        if (GlobalData.instance.isGaming){
            if(GameSceneManager.instance.TargetZombie != null){
                //gun朝向
                if(shooting){
                    Gun.LookAt(new Vector3(GameSceneManager.instance.TargetZombie.transform.position.x, transform.position.y, GameSceneManager.instance.TargetZombie.transform.position.z));
                }else{
                    Gun.localEulerAngles = new Vector3(0,GameSceneManager.instance.Car.CarRoot.localEulerAngles.y,0);
                }
            }else{
                Gun.localEulerAngles = new Vector3(0, GameSceneManager.instance.Car.CarRoot.localEulerAngles.y, 0);
            }

            if (shooting){
                // The empty magazine is caught here, not in shoot, so the switch to reloading
                // happens on the step after the last shot.
                if (BulletCount > 0){
                    shoot();
                }
                else{
                    shooting = false;
                    reloading = true;
                    ReloadTime = LimitReloadTime;
                }
            }else if(reloading){
                if (ReloadTime > 0){
                    ReloadTime -= Time.deltaTime;
                }
                else{
                    //reload complete
                    reloading = false;
                    // Reloading ends on the first step with ReloadTime at or below zero. A 1.5 s
                    // reload with 0.02 s steps takes about 76 steps before the magazine refills.
                    BulletCount = MaxBulletCount;
                }
            }
        }
    }
}
