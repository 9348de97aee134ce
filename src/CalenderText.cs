/*
 * Each time it is enabled, shows a number taken from the completed level's order.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalenderText : MonoBehaviour {

	[SerializeField]
	private Text dayText;

	public bool tomorrow;

	void OnEnable()
	{
		UpdateDayText ();
	}


	private void UpdateDayText()
	{
		int curLevel = SingleInstance<GameInfoHolder>.Instance.completedLevel.order;

		if (tomorrow == false)
		{
			// With tomorrow false, order 1 leaves the text empty rather than showing 0.
			if (curLevel == 1)
			{
				dayText.text = string.Empty;
			}
			else
			{
				dayText.text = string.Format ("{0}", curLevel - 1);
			}
		}
		else
		{
			dayText.text = string.Format ("{0}", curLevel);
		}
	}
}
