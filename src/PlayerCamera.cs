/*
 * Keeps the camera 40 units above the player each frame, looking down at it.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour {
    public Transform PlayerTransform;

    void Start() {

    }

    void Update() {
        transform.position = PlayerTransform.position + new Vector3(0, 40, 0);
        transform.LookAt(PlayerTransform);
    }
}
