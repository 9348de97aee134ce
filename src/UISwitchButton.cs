/*
 * Shows an on/off state either by swapping the button's sprite or by moving xiaobaidian and
 * showing exactly one of two texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISwitchButton : MonoBehaviour
{
	public enum UIButtonSwitchType
	{
		Image,
		Text
	}

	[SerializeField]
	private RectTransform xiaobaidian;
	[SerializeField]
	private Vector2 onPosition;
	[SerializeField]
	private Vector2 offPosition;
	[SerializeField]
	private Text onText;
	[SerializeField]
	private Text offText;

	private Image _btnImage;

	[SerializeField]
	private Sprite onSprite;
	[SerializeField]
	private Sprite offSprite;

	[SerializeField]
	private UIButtonSwitchType switchType = UIButtonSwitchType.Text;

	/// <summary>
	/// Looks up the Image on first use and caches it, so Text mode never needs one.
	/// </summary>
	private Image btnImage
	{
		get
		{
			if (_btnImage == null)
			{
				_btnImage = GetComponent<Image>();
			}
			return _btnImage;
		}
	}

	public void SetButtonState(bool isOn)
	{
		switch(switchType)
		{
			case UIButtonSwitchType.Image:
				btnImage.sprite = isOn ? onSprite : offSprite;
				break;
			case UIButtonSwitchType.Text:
				// Text mode ignores the sprites, and Image mode ignores the position and texts.
				xiaobaidian.anchoredPosition = isOn ? onPosition : offPosition;
				onText.enabled = isOn;
				offText.enabled = !isOn;
				break;
		}
	}
}
