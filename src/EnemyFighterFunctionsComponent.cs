/*
 * Drives a pooled enemy fighter that fires a pooled bullet leftward at random intervals and loses
 * health to player bullets. When its health runs out it awards 30 points, and on death or on
 * contact with the player it spawns a pooled explosion and returns itself to the pool.
 */
using UnityEngine;

public class EnemyFighterFunctionsComponent : MonoBehaviour {
    public GameObject EnemyBulletPrefab;
    public GameObject ExplosionPrefab;
    public AudioClip enemyGunShootSound;
    public ScoreManager scrManager;
    public int Health = 100;
	public float shootingTime;
	private int maxHealth;

	// A returned fighter that the pool hands out again starts with its full health.
	void Awake() {
		maxHealth = Health;
	}

	void OnEnable() {
		Health = maxHealth;
	}

	void Start (){
  		// The first shot comes 2.25 to 3.5 seconds after Start. Start runs once per object, so a
  		// reused fighter keeps its old shootingTime.
  		shootingTime = Time.time + Random.Range(2.25f,3.5f);
 	}
	
	void Update () {
		if (transform.position.x < -50) {
            Destroy(gameObject);
        }
		if(Time.time>shootingTime) {
            GameObject tmpBullet = ObjectPool.Pool.GetObject(EnemyBulletPrefab, transform.position, transform.rotation);

            AudioSource.PlayClipAtPoint(enemyGunShootSound, transform.position);
            // Velocity is fixed at -50 on x, whatever the fighter's rotation.
            tmpBullet.rigidbody.velocity = new Vector3(-50.0f, 0.0f, 0.0f);

			shootingTime = Time.time + Random.Range(2.25f,3.5f);
		}
	}
	
	void OnTriggerEnter(Collider collided) {
        if (collided.gameObject.tag == "Bullet") {
            // Five hits drop the default 100 health to 0.
            Health -= 20;
            if (Health <= 0) {
                scrManager = (ScoreManager)GameObject.FindObjectOfType(typeof(ScoreManager));
                scrManager.AddScore(30);
                if (ExplosionPrefab != null) {
                    ObjectPool.Pool.GetObject(ExplosionPrefab, transform.position, transform.rotation);
                }
                ObjectPool.Pool.ReturnObject(gameObject);
            }
        } else if (collided.gameObject.tag == "Player") {
            if (ExplosionPrefab != null) {
                ObjectPool.Pool.GetObject(ExplosionPrefab, transform.position, transform.rotation);
            }
            ObjectPool.Pool.ReturnObject(gameObject);
        }
    }
}
