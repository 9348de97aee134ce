/*
 * Shows the meanings of the words matched in the current level as pages in a popup. OnEnable
 * copies the matched words, sizes the content, builds one page indicator per word when there are
 * several and subscribes to the scroll view's position events; the meaning pages are built 0.1 s
 * later. Dragging and the previous and next buttons all go through OnScrollIndexChange, which
 * keeps curIdx, the title, the highlighted indicator and the buttons in step.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;

public class DictionaryViewController : MonoBehaviour, IPopupView
{
	public UIScrollView scrollView;
	public Transform wordMeaningTransfrom;
	public GameObject wordMeaningPrefab;

	[SerializeField]
	private RectTransform ContentRt;

	[SerializeField]
	private GameObject operatePanel;
	[SerializeField]
	private GridLayoutGroup wordScrollView;


	[SerializeField]
	private Color curColor;
	[SerializeField]
	private Color notCurColor;

	public Transform scrollIndicatorTransfrom;
	public GameObject indicatorPrefab;
	public List<string> lookupWords = new List<string> ();
	private Image m_curIndicator;
	public List<Image> indicatorList = new List<Image>();
	public Text CurLookupWordText;
	private int curIdx = 0;

	private Vector2 oneWordSize = new Vector2(916, 1045);
	private Vector2 multipleWordsSize = new Vector2(916, 890);

	[SerializeField]
	private Image backgroundShadow;

	[SerializeField]
	private GameObject showViewController;
	[SerializeField]
	private GameObject hideViewController;

	private bool didCloseView = false;

	[SerializeField]
	private GameObject previousBtn;
	[SerializeField]
	private GameObject nextBtn;

	public Image curIndicator
	{
		get
		{
			return m_curIndicator;
		}
		// The previous indicator goes back to notCurColor and the new one gets curColor; assigning
		// the same image again only reapplies curColor.
		set
		{
			if (m_curIndicator != null && m_curIndicator != value)
			{
				m_curIndicator.color = notCurColor;
			}
			m_curIndicator = value;
			m_curIndicator.color = curColor;
		}
	}

	public void OnScrollIndexChange(int newPos)
	{
		// Out-of-range positions are ignored. Indicators and buttons are only touched with more
		// than one word, as a single word has no indicators.
		if (newPos >= 0 && newPos <= lookupWords.Count - 1) {
			curIdx = newPos;
			CurLookupWordText.text = lookupWords[newPos];
			if (lookupWords.Count > 1)
			{
				curIndicator = indicatorList[newPos];
				UpdateBtnForIndex ();
			}
		}
	}

	void OnEnable()
	{
		curIdx = 0;
		InitLookupWords ();
		InitScrollIndicator ();
		// Invoked by name, so InitMeaning must keep its name; the pages are built 0.1 s after the
		// popup opens.
		Invoke ("InitMeaning", 0.1f);
		if (lookupWords.Count > 1)
		{
			scrollView.onScrollViewDragInPosition += OnScrollIndexChange;
			scrollView.onScrollViewEndDragInPosition += OnScrollIndexChange;	
		}
		 
		ViewWillAppear ();
		SingleInstance<UIViewController>.Instance.PushViewToPresendingStack (gameObject);
	}

	void OnDisable()
	{
		showViewController.SetActive (false);
		hideViewController.SetActive (false);
	}

	private void ViewWillAppear()
	{
		showViewController.SetActive (false);
		hideViewController.SetActive (false);
		showViewController.SetActive (true);
		didCloseView = false;
		backgroundShadow.DOFade (0.8f, 0.5f);
		UpdateBtnForIndex ();
	}

	private void ViewWillDisappear()
	{
		showViewController.SetActive (false);
		hideViewController.SetActive (false);
		hideViewController.SetActive (true);
		didCloseView = true;
		backgroundShadow.DOFade (0, 0.3f).OnComplete (() =>
		{
			gameObject.SetActive (false);
		});
	}

	private void InitLookupWords()
	{
		lookupWords.Clear ();
		// Only the list is cleared. Indicator and meaning objects from earlier opens destroyed
		// themselves (AutoDestroyOnDisable) when the popup closed.
		indicatorList.Clear ();

		for (int i = 0; i < SingleInstance<MatchedWordHandler>.Instance.matchedLevelWord.Count; i++) {

			lookupWords.Add(SingleInstance<MatchedWordHandler>.Instance.matchedLevelWord[i]);
		}
	}

	private void InitScrollIndicator()
	{
		// lookupWords[0] is read in both branches, so at least one matched word is needed here.
		if (lookupWords.Count > 1) {
			ContentRt.sizeDelta = multipleWordsSize;
			operatePanel.SetActive (true);
			for (int i = 0; i < lookupWords.Count; i++) {
				GameObject go = Instantiate (indicatorPrefab);
				go.transform.SetParent (scrollIndicatorTransfrom, false);
				go.transform.localScale = Vector3.one;
				go.GetComponent<Image> ().color = notCurColor;
				indicatorList.Add (go.GetComponent<Image> ());
			}
			CurLookupWordText.text = lookupWords [0];
			curIndicator = indicatorList [0];
		}
		else {
			ContentRt.sizeDelta = oneWordSize;
			operatePanel.SetActive (false);
			CurLookupWordText.text = lookupWords[0];
		}

		// Cells are the content size plus a little height: several words turn 916 x 890 into 916 x
		// 899, one word turns 916 x 1045 into 916 x 1050.
		float cellAddHeight = lookupWords.Count <= 1 ? 5 : 9;
		Vector2 cellsize = new Vector2 (ContentRt.sizeDelta.x, ContentRt.sizeDelta.y + cellAddHeight);
		wordScrollView.cellSize = cellsize;
	}

	private void InitMeaning()
	{
		for (int i = 0; i < lookupWords.Count; i++) {
			GameObject go = Instantiate (wordMeaningPrefab);
			go.transform.SetParent (wordMeaningTransfrom, false);
			go.transform.localScale = Vector3.one;
			if (SingleInstance<WordDictionary>.Instance.AllWordDictionary.ContainsKey(lookupWords[i].ToLower()))
			{
				// Found words show the lowercased word in size-70 rich text above the description;
				// dictionary keys are looked up lowercased.
				go.GetComponentInChildren<Text>().text = string.Format("\n\n<size=70>{0}</size>\n\n{1}",lookupWords[i].ToLower(),SingleInstance<WordDictionary>.Instance.AllWordDictionary[lookupWords[i].ToLower()].Description);
			}
			else
			{
				go.GetComponentInChildren<Text>().text = "\n\nSorry,there was a unknown problem.Please try again later.";
			}
		}
		// Puts the page container back at the first page once the pages exist.
		wordMeaningTransfrom.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
	}

	public void CloseView()
	{
		// Repeat calls while closing are ignored; ViewWillAppear clears the flag on the next
		// opening.
		if (didCloseView == true)
		{
			return;
		}

		didCloseView = true;

		SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject (gameObject);
		ViewWillDisappear ();
	}

	public void previousWord()
	{
		if (curIdx > 0)
		{
			// The first call moves the scroll view; the second updates curIdx, the title, the
			// indicator and the buttons.
			scrollView.SetNewPosition (curIdx - 1);
			OnScrollIndexChange (curIdx - 1);
		}
	}

	public void nextWord()
	{
		if (curIdx < lookupWords.Count - 1)
		{
			scrollView.SetNewPosition (curIdx + 1);
			OnScrollIndexChange (curIdx + 1);
		}
	}

	public void UpdateBtnForIndex()
	{
		// Previous is hidden on the first page and next on the last, so with one word both are
		// hidden.
		previousBtn.SetActive (curIdx > 0);
		nextBtn.SetActive (curIdx < lookupWords.Count - 1);

	}
}
