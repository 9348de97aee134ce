/*
 * Shows the player's brilliance points in a Text and animates the number upward when GameData
 * reports a change. Setup waits frame by frame until GameConfig is ready before writing the value.
 * The change handler is attached while enabled; on disable it is detached and running coroutines
 * are stopped.
 */
using UnityEngine.UI;
using System.Collections;

using UnityEngine;
 
 public class BrilliancePointText : MonoBehaviour {
  	
 	private Text pointText;

 	public BrilliancePointText() {

 	}

 	void Awake() {
 		pointText = GetComponent <Text>();
 	}

 	void Start() {
 		StartCoroutine (setupOnStart ());
 	}



 	void OnEnable() {
		StartCoroutine (setupOnEnable ());
		SingleInstance <GameData>.Instance.onBrilliancePointChange += onBrilliancePointAdd;
 	}

 	IEnumerator setupOnStart() {
		while (!SingleInstance <GameConfig>.Instance.Ready) {
            yield return null;
		}
		
        pointText.text = SingleInstance <GameData>.Instance.BrilliancePoint.ToString();

	}

	IEnumerator setupOnEnable() {
		while (!SingleInstance <GameConfig>.Instance.Ready) {
            yield return null;
		}
		
        pointText.text = SingleInstance <GameData>.Instance.BrilliancePoint.ToString();

	}

 	void OnDisable() {
 		SingleInstance <GameData>.Instance.onBrilliancePointChange -= onBrilliancePointAdd;
 		StopAllCoroutines();
 	}
 	




 	void onBrilliancePointAdd() {
 		StartCoroutine( animateChangeText());
 	}

 	/// <summary>
 	/// The animation starts from the number currently displayed, so the text must already hold an
 	/// integer written by setup. A zero or negative change leaves the text untouched.
 	/// </summary>
 	IEnumerator animateChangeText() {
 		int oldPoint = int.Parse( pointText.text);
 		int newPoint = SingleInstance <GameData>.Instance.BrilliancePoint;
		int delta = newPoint - oldPoint;
		if ( delta < 10) {
			for (int i = 0; i < delta; i++) {
				oldPoint += 1;
        		pointText.text = oldPoint.ToString();
        		yield return null;
			}
		} else {
			// Larger gains take ten equal steps plus one step for the remainder. For example, 100
			// to 127 takes ten steps of 2 to reach 120, then 7 more to reach 127.
			int each = delta / 10;
			int left = delta % 10;
			for (int i=0;i<10;i++) {
				oldPoint += each;
        		pointText.text = oldPoint.ToString();
        		yield return null;
			}
			if (left > 0) {
				oldPoint += left;
        		pointText.text = oldPoint.ToString();
        		yield return null;
			}
		}
 		
 	}
 }
