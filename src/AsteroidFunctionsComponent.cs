/*
 * Gives a pooled asteroid health that bullets wear down. At zero health it awards 20 points, and
 * on death or on contact with the player it spawns a pooled explosion and returns to the pool.
 * Once it moves past x = -50 it is destroyed.
 */
using UnityEngine;

public class AsteroidFunctionsComponent : MonoBehaviour {
    public GameObject ExplosionPrefab;
    public ScoreManager scrManager;
    public int Health = 100;
    private int maxHealth;

    // A returned asteroid that the pool hands out again starts with its full health.
    void Awake() {
        maxHealth = Health;
    }

    void OnEnable() {
        Health = maxHealth;
    }

    void OnTriggerEnter(Collider collided) {
        if (collided.gameObject.tag == "Bullet") {
            // Each bullet hit costs 20, so the default 100 health takes five hits: 80, 60, 40, 20,
            // 0.
            Health -= 20;
            if (Health <= 0) {
                scrManager = (ScoreManager)GameObject.FindObjectOfType(typeof(ScoreManager));
                scrManager.AddScore(20);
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

    void Update() {
        if (transform.position.x < -50) {
            Destroy(gameObject);
        }
    }
}
