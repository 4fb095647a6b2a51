/*
 * Recycles GameObjects by keeping inactive instances in lists, one per name with "(Clone)"
 * removed, so instantiated copies share their prefab's list. GetObject reuses the oldest stored
 * instance or instantiates a new one. ReturnObject stops the object's physics and deactivates it,
 * then stores it under this pool's transform or destroys it when the list is full.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {
    public static ObjectPool Pool;
    public int MaximumObjectsPerPool = 50;

    private Dictionary<string, List<GameObject>> objectPools = new Dictionary<string, List<GameObject>>();

    // ----------------------------------------------------
    void Awake() {
        // The first pool to wake becomes Pool, and any later one destroys its own GameObject.
        if (Pool == null) {
            Pool = this;
        }
        else {
            Destroy(gameObject);
        }
    }

    // ----------------------------------------------------
    public GameObject GetObject(GameObject prefab) {
        List<GameObject> pool = GetObjectPool(prefab.name);
        GameObject poolObject = null;
        if (pool.Count > 0) {
            // Taking from the front means instances come back in the order they were returned.
            poolObject = pool[0];
            pool.RemoveAt(0);
            poolObject.transform.parent = null;
        }
        else {
            poolObject = Instantiate(prefab) as GameObject;
        }
        poolObject.SetActiveRecursively(true);
        return poolObject;
    }

    // ----------------------------------------------------
    public GameObject GetObject(GameObject prefab, Vector3 position, Quaternion rotation) {
        GameObject poolObject = GetObject(prefab);
        poolObject.transform.position = position;
        poolObject.transform.rotation = rotation;
        return poolObject;
    }

    // ----------------------------------------------------
    public void ReturnObject(GameObject poolObject) {
        // A list is created on the first lookup, so returning an object never seen before starts a
        // new list.
        List<GameObject> pool = GetObjectPool(poolObject.name);
        Rigidbody tmpBody = poolObject.GetComponent<Rigidbody>();
        if (tmpBody != null) {
            tmpBody.velocity = Vector3.zero;
            tmpBody.angularVelocity = Vector3.zero;
        }
        poolObject.SetActiveRecursively(false);
        // With the default cap of 50, a 51st stored instance of one prefab is destroyed instead of
        // kept.
        if (pool.Count < MaximumObjectsPerPool) {
            pool.Add(poolObject.gameObject);
            poolObject.transform.parent = gameObject.transform;
        }
        else {
            Destroy(poolObject.gameObject);
        }
    }

    // ----------------------------------------------------
    private List<GameObject> GetObjectPool(string gameObjectName) {
        gameObjectName = CleanName(gameObjectName);
        List<GameObject> pool = null;
        if (objectPools.TryGetValue(gameObjectName, out pool)) {
            return pool;
        }
        pool = new List<GameObject>();
        objectPools.Add(gameObjectName, pool);
        return pool;
    }

    // ----------------------------------------------------
    private string CleanName(string name) {
        return name.Replace("(Clone)", String.Empty);
    }
}
