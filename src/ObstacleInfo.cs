/*
 * Pooled obstacle that reacts to being hit by the player car and returns itself to the scene
 * manager's pool. Init reactivates it. The car's HitObstacle calls CollideWithCar, which plays
 * sound and particles and knocks the obstacle away; the force depends on its kind and on which
 * side the car is. FixedUpdate recycles it once it is 10 units behind the car or has fallen below
 * -5.
 */
using UnityEngine;

public class ObstacleInfo : MonoBehaviour
{

    public ObstacleEnum Type;

    public ParticleSystem ExplosionPartical;
    public AudioSource ObstacleSource;

    Rigidbody _obstacle;

    /// <summary>
    /// Set by Recovery and cleared by Init. FixedUpdate recycles only while it is false, so that
    /// path does not add one obstacle to the pool twice.
    /// </summary>
    bool isRecovery;

    void Awake(){
        _obstacle = GetComponent<Rigidbody>();
    }

    public void Init(){
        isRecovery = false;
        ExplosionPartical.Stop();
        gameObject.SetActive(true);
    }

    public void Recovery(){
        isRecovery = true;
        gameObject.SetActive(false);
        ExplosionPartical.Stop();
        transform.SetParent(GameSceneManager.instance.ObstaclePool);
        // Removal from the in-scene list is conditional, so Recovery works for an obstacle that
        // was never in it. The pool add is not conditional, so each call adds one entry.
        if (GameSceneManager.instance.ObstacleInScene.Contains(this)){
            GameSceneManager.instance.ObstacleInScene.Remove(this);
        }
        GameSceneManager.instance.ObstacleInPool.Add(this);
    }

    public void PlaySource(){
        if(GlobalData.instance.GameSound && ObstacleSource != null){
            ObstacleSource.Play();
        }
    }

    public void PlayParticle(){
            if (ExplosionPartical != null){
                ExplosionPartical.Play(true);
            }
    }

    /// <summary>
    /// 被小车碰撞之后执行的程序
    /// </summary>
    public void CollideWithCar(){
        PlaySource();
        PlayParticle();
        //达到减速、旋转、受力的效果
        switch (Type){
            case ObstacleEnum.Car:
                // The blast centre sits on the car's side of the obstacle and behind it, throwing
                // the obstacle away from the car and forward. An obstacle at larger x than the car
                // gets its centre at -2.8 x and is pushed toward +x.
                if (transform.position.x > GameSceneManager.instance.Car.transform.position.x)//左碰撞
                {
                    _obstacle.AddExplosionForce(_obstacle.mass * 1600, transform.position + new Vector3(-2.8f,-1.5f,-4.2f), 7);
                }
                else
                {
                    _obstacle.AddExplosionForce(_obstacle.mass * 1600, transform.position + new Vector3(2.8f, -1.5f, -4.2f), 7);
                }
                break;
            case ObstacleEnum.Bus:
                // The bus gets a straight push along +z from a centre 4 units behind it, with no
                // sideways part.
                _obstacle.AddExplosionForce(_obstacle.mass * 1000, transform.position + new Vector3(0, 0, -4), 7);
                break;
            case ObstacleEnum.OilDrum:
                if (transform.position.x > GameSceneManager.instance.Car.transform.position.x)//左碰撞
                {
                    _obstacle.AddExplosionForce(_obstacle.mass * 2200, transform.position + new Vector3(-1.3f, -1.4f, -5f), 10);
                }
                else
                {
                    _obstacle.AddExplosionForce(_obstacle.mass * 2200, transform.position + new Vector3(1.3f, -1.4f, -5f), 10);
                }
                break;
            case ObstacleEnum.Roadblock:
                if (transform.position.x > GameSceneManager.instance.Car.transform.position.x)//左碰撞
                {
                    _obstacle.AddExplosionForce(_obstacle.mass * 1800, transform.position + new Vector3(-2.4f, 0, -3.8f), 7);
                }
                else
                {
                    _obstacle.AddExplosionForce(_obstacle.mass * 1800, transform.position + new Vector3(2.4f, 0, -3.8f), 7);
                }
                break;
        }
    }

    void FixedUpdate(){
        if (transform.position.z < GameSceneManager.instance.Car.transform.position.z - 10 || transform.position.y < -5)
        {
            if(!isRecovery){
                Recovery();
            }
        }
    }
}
