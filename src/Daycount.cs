/*
 * Shows the player's unlocked level number in a text field each time this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Daycount : MonoBehaviour
{
	[SerializeField] private Text dayText;

	void OnEnable()
	{
		dayText.text = SingleInstance<GameData>.Instance.UnlockLevel.ToString();
	}
}
