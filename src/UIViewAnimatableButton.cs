/*
 * Replays the enter or the leave animation objects and records in didEnter which one ran last.
 */
using UnityEngine;

public class UIViewAnimatableButton : MonoBehaviour {
	[SerializeField]
	[Header("按钮进场动画控制对象")]
	private GameObject[] EnterAnimationControlObject;

	[SerializeField]
	[Header("按钮离场动画控制对象")]
	private GameObject[] EvacuateAnimationControlObject;

	public bool didEnter;

	public void Enter()
	{
		foreach (GameObject go in EnterAnimationControlObject)
		{
			// Deactivating first makes SetActive(true) re-enable an object that was already
			// active.
			if(go.activeSelf)
			{
				go.SetActive(false);
			}
			go.SetActive(true);
		}
		didEnter = true;
	}

	public void Evacuate()
	{
		foreach (GameObject go in EvacuateAnimationControlObject)
		{
			if(go.activeSelf)
			{
				go.SetActive(false);
			}
			go.SetActive(true);
		}
		// The enter objects are left as they are; only the flag changes.
		didEnter = false;
	}
}
