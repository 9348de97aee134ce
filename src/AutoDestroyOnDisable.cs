/*
 * Destroys its own GameObject whenever this component gets disabled.
 */
using UnityEngine;

public class AutoDestroyOnDisable : MonoBehaviour {
	void OnDisable()
	{
		Destroy (this.gameObject);
	}
}
