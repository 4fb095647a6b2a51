/*
 * On touching any non-player object with an enabled collider, it applies DoDamage to that object's
 * DamageReceiveComponent if it has one, spawns an explosion and returns this object to the pool.
 */
using UnityEngine;

public class DamageGiveComponent : MonoBehaviour {
    public GameObject ExplosionPrefab;
    public int DoDamage = 10;

    // ----------------------------------------------------
    void OnEnable() {
        // nop
    }

    // ----------------------------------------------------
    void OnDisable() {
        // nop
    }

    // ----------------------------------------------------
    void OnTriggerEnter(Collider other) {
        // Objects whose collider is already disabled are ignored, so they take no damage and this
        // object stays active.
        if (other.gameObject.tag != "Player" && other.gameObject.collider.enabled) {
            DamageReceiveComponent damageReceiveComponent = other.gameObject.GetComponent<DamageReceiveComponent>();
            if (damageReceiveComponent != null) {
                damageReceiveComponent.TakeDamage(DoDamage);
            }
            if (ExplosionPrefab != null) {
                Instantiate(ExplosionPrefab, transform.position, transform.rotation);
            }
            ObjectPool.Pool.ReturnObject(gameObject);
        }
    }
}
