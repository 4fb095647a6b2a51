/*
 * Returns a pooled bullet to the pool LifeTime seconds after each activation.
 */
using UnityEngine;

public class BulletComponent : MonoBehaviour {
    public float LifeTime = 10.0f;
    private float destroyTime = 0.0f;

    void Update() {
        // A destroyTime of zero, which OnDisable sets, marks an inactive bullet.
        if (destroyTime > 0.0f && Time.time > destroyTime) {
            ObjectPool.Pool.ReturnObject(gameObject);
        }
    }

    void OnEnable() {
        destroyTime = Time.time + LifeTime;
    }

    void OnDisable() {
        destroyTime = 0.0f;
    }
}
