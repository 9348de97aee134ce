using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Runs in Start rather than Awake, so the object stays across scene loads only once it has
		// started.
		DontDestroyOnLoad(this.gameObject);
	}
}
