/*
 * Adds press feedback to a button by registering EventTrigger entries at Start. A press shows
 * pointerDownImage, after 0.3s if delayed. A release hides it. With ScaleWhenPointerClick set, a
 * click also pulses the scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

[RequireComponent(typeof(EventTrigger))]
public class UIViewButton : MonoBehaviour {
	[SerializeField]
	private Image pointerDownImage;
	[SerializeField]
	private bool ScaleWhenPointerClick = true;
	[SerializeField]
	private bool DelayShowPointerDownImage = true;
	private bool pointerDown;
	void Start () {
		EventTrigger triger = GetComponent<EventTrigger>();
		EventTrigger.Entry eventPointerDown = new EventTrigger.Entry();
		eventPointerDown.eventID = EventTriggerType.PointerDown;
		eventPointerDown.callback.AddListener((data)=>{
			PointerDown();
		});
		triger.triggers.Add(eventPointerDown);

		EventTrigger.Entry eventPointerUp = new EventTrigger.Entry();
		eventPointerUp.eventID = EventTriggerType.PointerUp;
		eventPointerUp.callback.AddListener((data) =>{
			PointerUp();
		});
		triger.triggers.Add(eventPointerUp);
		// The click entry is added only when the flag is set at Start; changing the flag later has
		// no effect.
		if(ScaleWhenPointerClick)
		{
			EventTrigger.Entry eventPointerClick = new EventTrigger.Entry();
			eventPointerClick.eventID = EventTriggerType.PointerClick;
			eventPointerClick.callback.AddListener((data) =>{
				PointerClick();
			});
			triger.triggers.Add(eventPointerClick);
		}
	}

	public void PointerDown()
	{
		pointerDown = true;
		if(DelayShowPointerDownImage)
			Invoke("ShowPointerDownImage",0.3f);
		else
			ShowPointerDownImage();
	}

	void ShowPointerDownImage()
	{
		if(pointerDownImage == null) { return ; }
		// A release within 0.3s has cleared pointerDown, so a delayed call that still fires does
		// not show the image.
		if(pointerDown)
		{
			this.pointerDownImage.enabled = true;
		}
	}

	public void PointerUp()
	{
		pointerDown = false;
		// Without an image, the method returns before CancelInvoke, which is harmless because
		// ShowPointerDownImage also checks for null.
		if(pointerDownImage == null) { return ; }
		if(DelayShowPointerDownImage)
			CancelInvoke("ShowPointerDownImage");
		this.pointerDownImage.enabled = false;

	}

	public void PointerClick()
	{
		// Grows to 1.25 over 0.3s, then returns to exactly 1 over 0.25s.
		transform.DOScale(Vector3.one*1.25f,0.3f).OnComplete(()=>{
				transform.DOScale(Vector3.one,0.25f);
			});
	}
}
