/*
 * Spins a bonus pickup about its y axis and destroys it once it passes x = -50 or when the player
 * touches it.
 */
using UnityEngine;

public class BonusFunctionsComponent : MonoBehaviour {
    void Update() {
        // Steps 10 degrees per frame, wrapping from 350 back to 0.
        if (transform.rotation.eulerAngles.y >= 350) {
            transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, 0, transform.rotation.eulerAngles.z));
        } else {
            transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y+10, transform.rotation.eulerAngles.z));
        }

        if (transform.position.x < -50) {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider collided) {
        if (collided.gameObject.tag == "Player") {
            Destroy(gameObject);
        }
    }
}
