/*
 * Tracks an object's health, which resets to MaxHealth on each activation. When damage brings it
 * to zero or below, it broadcasts KillScore under "AddScore", spawns a pooled explosion and
 * returns itself to the pool.
 */
using UnityEngine;

public class DamageReceiveComponent : MonoBehaviour {
    public GameObject ExplosionPrefab;
    public  int MaxHealth = 100;
    public int KillScore = 100;
    private  int currentHealth;

    // ----------------------------------------------------
    public int CurrentHealth {
        get {
            return currentHealth;
        }
    }

    // ----------------------------------------------------
    void OnEnable() {
        currentHealth = MaxHealth;
    }

    // ----------------------------------------------------
    void OnDisable() {
        currentHealth = 0;
    }

    // ----------------------------------------------------
    public void TakeDamage(int damage) {
        // With the defaults of MaxHealth 100 and DoDamage 10 from DamageGiveComponent, the tenth
        // hit reaches 0 and calls Die.
        currentHealth -= damage;
        if (currentHealth <= 0) {
            Die();
        }
    }
    
    // ----------------------------------------------------
    public void Die() {
        Messenger.Broadcast<int>("AddScore", KillScore);
        if (ExplosionPrefab != null) {
            ObjectPool.Pool.GetObject(ExplosionPrefab, transform.position, transform.rotation);
        }
        ObjectPool.Pool.ReturnObject(gameObject);
    }
}
