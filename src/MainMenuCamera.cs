using UnityEngine;

public class MainMenuCamera : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // 3 degrees per second on Y and Z, so a full turn takes 120 seconds.
        transform.Rotate(new Vector3(0f, 3f * Time.deltaTime, 3f * Time.deltaTime));
	}
}
