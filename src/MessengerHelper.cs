using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour {
    /// <summary>
    /// Kept across scene loads, so it clears Messenger after each level load and when disabled.
    /// </summary>
    void Awake() {
        DontDestroyOnLoad(gameObject);
    }
	
	public void OnLevelWasLoaded(int level) {
		Messenger.Cleanup();
	}
	
	public void OnDisable() {
		Messenger.Cleanup();
	}
}
