/*
 * Holds the app version as a compile-time constant; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;	

public class AppData : MonoBehaviour {
    public const string version = "1.0.0";
	void Start () {
		
	}
	
	void Update () {
		
	}
}
