using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent (typeof (Button))]
public class AFXButton : MonoBehaviour {
	public UIAFX UIAFXType = UIAFX.ui_click;
	
	void Start () {
		Button btn = GetComponent<Button> ();
	
		if (btn != null) {
			btn.onClick.AddListener(new UnityAction(OnClickListener));
		}
	}

	void OnClickListener(){
		SingleInstance<SoundManager>.Instance.PlayUISoundEffect(UIAFXType);
	}
}
