/*
 * A list entry that shows one word and, from checkDetail, asks the BonusDictionaryViewController
 * in vc to open that word's details.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusDictionaryItem : MonoBehaviour {

	[SerializeField]
	private Text WordText;

	[SerializeField]
	private string Word;

	public BonusDictionaryViewController vc;

	public void SetWord(string str)
	{
		Word = str;
		WordText.text = str;
	}

	public void checkDetail()
	{
		vc.CheckDetailForWord (Word);
	}
}
