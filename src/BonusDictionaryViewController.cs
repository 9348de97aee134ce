/*
 * Lists the player's discovered bonus words in a popup and opens the detail popup for one of them.
 * OnEnable restarts the show animation, fades the shadow, builds one BonusDictionaryItem per word
 * and pushes the popup onto UIViewController's presenting stack. CloseView plays the hide
 * animation and pops and deactivates the popup only after the shadow fade ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BonusDictionaryViewController : MonoBehaviour, IPopupView {

	[SerializeField]
	private Image backgroundShadow;
	[SerializeField]
	private Transform wordItemTransform;
	[SerializeField]
	private GameObject itemPrefab;
	[SerializeField]
	private GameObject showAnimationObj;
	[SerializeField]
	private GameObject hideAnimationObj;
	[SerializeField]
	private GameObject detailObject;

	void OnEnable () {
		// Both animation objects are switched off before the show object is switched on, so its
		// animation starts over even if it was still active.
		showAnimationObj.SetActive (false);
		hideAnimationObj.SetActive (false);
		showAnimationObj.SetActive (true);
		backgroundShadow.DOFade (0.7f, 0.5f);
		layoutBonusWord ();
		SingleInstance<UIViewController>.Instance.PushViewToPresendingStack (gameObject);
	}

	void OnDisable()
	{
		showAnimationObj.SetActive (false);
		hideAnimationObj.SetActive (false);
	}

	void layoutBonusWord() {

		// Adds a new item for every discovered word each time the view opens; the items of the
		// last opening destroyed themselves (AutoDestroyOnDisable) when the view closed.
		for (int i = 0; i < SingleInstance<WordDictionary>.Instance.playerDiscoveredBonusWord.Count; i++) {
			GameObject go = Instantiate (itemPrefab);
			go.transform.SetParent (wordItemTransform, false);
			go.transform.localScale = Vector3.one;
			var item = go.GetComponent<BonusDictionaryItem> ();
			// The item calls back through vc from checkDetail, so it must be set before the item
			// can be clicked.
			item.vc = this;
			item.SetWord (SingleInstance<WordDictionary>.Instance.playerDiscoveredBonusWord [i]);
		}
	}

	public void CloseView()
	{
		showAnimationObj.SetActive (false);
		hideAnimationObj.SetActive (false);
		hideAnimationObj.SetActive (true);
		backgroundShadow.DOFade (0, 0.3f).OnComplete (() =>
			 {
			 	SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject (gameObject);
				 gameObject.SetActive (false);
			 });
	}

	public void CheckDetailForWord(string word)
	{
        // Set before activation, since the detail view's OnEnable reads this static word.
        BonusDictionaryDetailViewController.checkingWord = word;
		detailObject.SetActive (true);
	}
}
