using UnityEngine;

public sealed class MessengerHelper : MonoBehaviour {
    /// <summary>
    /// Kept across scene loads so its OnDisable is what clears Messenger.
    /// </summary>
    void Awake() {
        DontDestroyOnLoad(gameObject);
    }
	
	public void OnDisable() {
		Messenger.Cleanup();
	}
}
