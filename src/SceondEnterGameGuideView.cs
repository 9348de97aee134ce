/*
 * Runs a guide step that asks the player to form the word "HOW". Start sets the requested word,
 * subscribes to word events and sizes the layout. OnDestroy clears the word and unsubscribes. A
 * correct pick destroys the guide, which triggers that cleanup.
 */
using UnityEngine;

public class SceondEnterGameGuideView : MonoBehaviour {
	[SerializeField]
	private GameObject animationObject;
	[SerializeField]
	private RectTransform container;
	[SerializeField]
	RectTransform msgRect;

	void Start () 
	{
		SingleInstance<PickupedLetterHandler>.Instance.RequestMatchWord = "HOW";
		SingleInstance<GameEventController>.Instance.onAddWord += AddWord;
		SingleInstance<PickupedLetterHandler>.Instance.onPickupCorrectWord += onWordMatch;
		SingleInstance<PickupedLetterHandler>.Instance.onPickupWrongWord += OnWordNotMatch;
		layoutContainer();
	}

	void OnDestroy()
	{
		SingleInstance<PickupedLetterHandler>.Instance.RequestMatchWord = string.Empty;
		SingleInstance<GameEventController>.Instance.onAddWord -= AddWord;
		SingleInstance<PickupedLetterHandler>.Instance.onPickupCorrectWord -= onWordMatch;
		SingleInstance<PickupedLetterHandler>.Instance.onPickupWrongWord -= OnWordNotMatch;
	}

	void AddAnchorPoint(Vector3 point, bool atLast)
	{
		onMouseDown();
	}

	/// <summary>
	/// Any added word hides the hint animation while the player is trying.
	/// </summary>
	void AddWord(WordGestureReceiver wordReceiver)
	{
		onMouseDown();
	}

	void onMouseDown()
	{
		if (animationObject.activeSelf)
		{
			animationObject.SetActive(false);
		}
	}

	void onWordMatch()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// A wrong pick shows the hint animation again.
	/// </summary>
	void OnWordNotMatch()
	{
		if (!animationObject.activeSelf)
		{
			animationObject.SetActive(true);
		}
	}

	/// <summary>
	/// Below a ratio of 1, the height is derived from the ratio. For example, a ratio of 0.5 gives
	/// (960 - 140) * 0.5494506 ≈ 450.5, so the scale is 450.5 / 858 * 0.975 ≈ 0.512.
	/// </summary>
	void layoutContainer()
	{
		if (ScaleControl.currentRatio < 1f){
			float baseh = 858;
			float ch = (ScaleControl.currentRatio*1920-140)*0.5494506f;
			msgRect.anchoredPosition = new Vector2(0,ch+5);
			container.localScale = Vector3.one * (ch/baseh)*0.975f;
		} else {
			float baseh = 858;
			msgRect.anchoredPosition = new Vector2(0,baseh*ScaleControl.currentRatio+5);
			container.localScale = Vector3.one * 0.975f;
		}
	}
}
