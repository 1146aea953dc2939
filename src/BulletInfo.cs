/*
 * Pooled bullet that flies at the scene's current target zombie, damages it on contact and returns
 * itself to the weapon's bullet list. The weapon takes a bullet from that list and calls Create,
 * which moves the bullet under the scene manager and reads the target. FixedUpdate then moves it
 * on each physics step. Recovery deactivates it, puts it back under the weapon's BulletRoot at its
 * origin and adds it to the list again.
 */
using UnityEngine;

public class BulletInfo : MonoBehaviour
{
    public float speed = 250;
    public AudioSource BullteAudio;

    Rigidbody bullet;
    Transform target;

    /// <summary>
    /// 0 飞到目标
    /// 1 自动飞行（散射）
    /// </summary>
    public int Type;

    void Awake(){
        bullet = GetComponent<Rigidbody>();
        target = null;
    }


    void OnTriggerEnter(Collider other){
        if (other.tag == "Zombie"){
            if (GlobalData.instance.GameSound){
                BullteAudio.Play();
            }
            // Recovery runs before HitByGun, so the bullet is already inactive and back in the
            // weapon's list when the damage is applied.
            Recovery();
            other.gameObject.GetComponent<ZombieInfo>().HitByGun(GameSceneManager.instance.Weapon.ShootDamage);
        }
    }

    public void Create(){
        transform.SetParent(GameSceneManager.instance.transform);
        gameObject.SetActive(true);
        target = GameSceneManager.instance.TargetZombie.transform;
        if (Type == 1){
            // Type 1 turns once to face the target on the level plane, then flies straight on.
            transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
        }
    }
    public void Recovery(){
        gameObject.SetActive(false);
        transform.SetParent(GameSceneManager.instance.Weapon.BulletRoot);
        transform.localPosition = Vector3.zero;
        GameSceneManager.instance.Weapon.Bullets.Add(this);
    }

    private void FixedUpdate(){
        if (GlobalData.instance.isGaming){
            if (target != null){
                if (Type == 0){
                    // Type 0 homes in on each step. It moves at most speed * deltaTime toward the
                    // target at height 1, e.g. 250 * 0.02 = 5 units per step, and turns to face it
                    // on the level plane.
                    bullet.position = Vector3.MoveTowards(bullet.position, new Vector3(target.position.x, 1, target.position.z), Time.deltaTime * speed);
                    bullet.transform.LookAt(new Vector3(target.position.x, bullet.transform.position.y, target.position.z));
                }
                else if (Type == 1){
                    bullet.transform.Translate(Vector3.forward * Time.deltaTime * speed, Space.Self);
                }
            }
            else{
                // With no target the bullet is held at the bullet root instead of moving.
                bullet.position = GameSceneManager.instance.Weapon.BulletRoot.position;
            }
            // A bullet more than 70 units from its target is recycled. This catches a Type 1
            // bullet whose straight line missed.
            if (target != null && Vector3.Distance(transform.position, target.position) > 70){
                Recovery();
            }
        }
    }
}
