/*
 * Shows the definition of one bonus word in a popup. Another view sets the static checkingWord and
 * then activates this object; OnEnable restarts the show animation, fades the shadow in, fills
 * both texts and pushes the popup onto UIViewController's presenting stack. CloseView pops the
 * popup at once, plays the hide animation, and deactivates the object only when the shadow fade
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BonusDictionaryDetailViewController : MonoBehaviour, IPopupView {

    /// <summary>
    /// Must be set before the object is activated, because OnEnable reads it straight away.
    /// </summary>
    public static string checkingWord;

	[SerializeField]
	private Text WordText;

	[SerializeField]
	private Text wordDetailText;

	[SerializeField]
	private Image backgroundShadow;
	[SerializeField]
	private GameObject showAnimationObj;
	[SerializeField]
	private GameObject hideAnimationObj;

	void OnEnable () {
		showAnimationObj.SetActive (false);
		hideAnimationObj.SetActive (false);
		showAnimationObj.SetActive (true);
		backgroundShadow.DOFade (0.7f, 0.5f);
		setupWord ();
		SingleInstance<UIViewController>.Instance.PushViewToPresendingStack (gameObject);
	}

	void OnDisable()
	{
		showAnimationObj.SetActive (false);
		hideAnimationObj.SetActive (false);
	}

	void setupWord () {
        WordText.text = checkingWord;

        // The lookup uses the lowercased word, while the title above keeps the case it was given
        // in.
        if (SingleInstance<WordDictionary>.Instance.AllWordDictionary.ContainsKey(checkingWord.ToLower()))
        {
            wordDetailText.text = SingleInstance<WordDictionary>.Instance.AllWordDictionary[checkingWord.ToLower()].Description;
        }
        else
        {
            wordDetailText.text = "Sorry,there was a unknown problem.Please try again later.";
        }
	}

	public void CloseView()
	{
		showAnimationObj.SetActive (false);
		hideAnimationObj.SetActive (false);
		hideAnimationObj.SetActive (true);
		SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject (gameObject);
		backgroundShadow.DOFade (0, 0.3f).OnComplete (() =>
		{
			gameObject.SetActive (false);
		});
	}
}
