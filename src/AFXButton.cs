/*
 * Plays the chosen UI sound effect through the shared SoundManager each time the Button on this
 * GameObject is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Button))]
public class AFXButton : MonoBehaviour {
	public UIAFX UIAFXType = UIAFX.ui_click;
	
	void Start () {
		Button btn = GetComponent<Button> ();
	
		if (btn != null) {
			btn.onClick.AddListener(OnClickListener);
		}
	}

	void OnClickListener(){
		SingleInstance<SoundManager>.Instance.PlayUISoundEffect(UIAFXType);
	}
}
