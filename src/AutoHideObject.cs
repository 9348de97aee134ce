using UnityEngine;

public class AutoHideObject : MonoBehaviour {
	public float delay;
	public bool distoryWhenHide;

	void OnEnable () {
        // Runs on each activation, so a reused object schedules Hide again after delay seconds.
        Invoke("Hide", delay);
	}

    void Hide()
    {
        // Deactivating keeps the object reusable; destroying removes it permanently.
        if (distoryWhenHide)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
        
    }
}
