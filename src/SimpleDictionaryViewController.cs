/*
 * Popup that explains one or two looked-up words. On enable it builds an explanation for each
 * entry of the static lookupWords from WordDictionary and shows the first one. It also plays the
 * show animation while scrolling stays locked for 0.6 seconds. With two words, lookupThisWord
 * switches the text and the button highlight. CloseView pops the view from the UI stack, plays the
 * hide animation and deactivates the object after 0.35 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SimpleDictionaryViewController : MonoBehaviour, IPopupView
{
	[SerializeField] private Text explanationText;
	[SerializeField] private Text[] twoWordTexts;
	[SerializeField] private Text singleText;
	[SerializeField] private GameObject singleWordObject;
	[SerializeField] private GameObject twoWordsObject;

	[SerializeField] private GameObject showViewController;
	[SerializeField] private GameObject hideViewController;

	[SerializeField] private ScrollRect explanationScrollRect;

	[SerializeField] private Image[] WordBtnImage;
	[SerializeField] private Sprite selectBtnSprite;
	[SerializeField] private Sprite unselectBtnSprite;
	private List<string> wordExplanation = new List<string>();
	/// <summary>
	/// Static, so callers fill it before enabling the view; word labels are set up only when it
	/// holds 1 or 2 entries.
	/// </summary>
	public static List<string> lookupWords = new List<string>();
	/// <summary>
	/// Blocks repeated CloseView calls until ViewWillAppear resets it on the next enable.
	/// </summary>
	private bool didCloseView = false;

	void OnEnable()
	{
		// Scrolling is locked here and turned back on by the Invoke at the end of this method, 0.6
		// seconds later.
		disableScrollRect();
		fetchWordExplanation();
		setupWord();
		ViewWillAppear();
		SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(this.gameObject);
		Invoke("enableScrollRect", 0.6f);
	}
	private void fetchWordExplanation()
	{
		wordExplanation.Clear();
		foreach (string word in lookupWords)
		{
			// Lookups use the lowercase word; a word that is not found still adds a message, so
			// indexes stay aligned with lookupWords.
			if (SingleInstance<WordDictionary>.Instance.AllWordDictionary.ContainsKey(word.ToLower()))
			{
				wordExplanation.Add(string.Format("\n\n<size=70>{0}</size>\n\n{1}", word.ToLower(), SingleInstance<WordDictionary>.Instance.AllWordDictionary[word.ToLower()].Description));
			}
			else
			{
				wordExplanation.Add("\n\nSorry,there was a unknown problem.Please try again later.");
			}
		}
	}

	private void setupWord()
	{
		RectTransform rt = explanationText.GetComponent<RectTransform>();
		// The top-center anchor and pivot make an anchoredPosition of zero put the text's top edge
		// at the top of its parent, which stickToTop relies on.
		rt.anchorMax = new Vector2(0.5f, 1);
		rt.anchorMin = new Vector2(0.5f, 1);
		rt.pivot = new Vector2(0.5f, 1);
		if (lookupWords.Count == 1)
		{
			singleWordObject.SetActive(true);
			twoWordsObject.SetActive(false);
			singleText.text = lookupWords[0];
		}
		else if (lookupWords.Count == 2)
		{
			singleWordObject.SetActive(false);
			twoWordsObject.SetActive(true);
			// Expects twoWordTexts to have at most two entries, since lookupWords holds exactly
			// two here.
			for (int i = 0; i < twoWordTexts.Length; i++)
			{
				twoWordTexts[i].text = lookupWords[i];
			}
			WordBtnImage[0].sprite = selectBtnSprite;
			WordBtnImage[1].sprite = unselectBtnSprite;
		}
		if (wordExplanation.Count > 0)
		{
			explanationText.text = wordExplanation[0];
		}
		else
		{
			explanationText.text = "\n\nSorry,there was a unknown problem.Please try again later.";
		}
		stickToTop();
	}
	private void stickToTop()
	{

		explanationText.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}
	private void disableScrollRect()
	{
		explanationScrollRect.vertical = false;
	}

	private void enableScrollRect()
	{
		explanationScrollRect.vertical = true;
	}

	public void lookupThisWord(int idx)
	{
		WordBtnImage[idx].sprite = selectBtnSprite;
		// 1 - idx picks the other of the two buttons, so idx must be 0 or 1.
		WordBtnImage[1 - idx].sprite = unselectBtnSprite;
		explanationText.text = wordExplanation[idx];

		RectTransform rt = explanationText.GetComponent<RectTransform>();
		rt.anchorMax = new Vector2(0.5f, 1);
		rt.anchorMin = new Vector2(0.5f, 1);
		rt.pivot = new Vector2(0.5f, 1);
		explanationText.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}
	public void CloseView()
	{
		if (didCloseView)
			return;
		didCloseView = true;
		SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
		// The view is popped first; DisableObject deactivates the object only after the
		// 0.35-second hide animation.
		ViewWillDisappear();
	}
	private void ViewWillAppear()
	{
		showViewController.SetActive(false);
		hideViewController.SetActive(false);
		showViewController.SetActive(true);
		didCloseView = false;
	}
	private void ViewWillDisappear()
	{
		showViewController.SetActive(false);
		hideViewController.SetActive(false);
		hideViewController.SetActive(true);
		didCloseView = true;
		Invoke("DisableObject", 0.35f);
	}
	private void DisableObject()
	{
		gameObject.SetActive(false);
	}
}
