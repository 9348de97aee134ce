/*
 * Runs the first-play hint. It sets the word the player is asked to pick, hides the hint animation
 * when the player adds a word and shows it again after a wrong pick. A correct pick hides the
 * animation, schedules the second guide view on GuideViewController and destroys this view after
 * 0.5 seconds. It also scales and positions its container to fit the screen ratio.
 */
using UnityEngine;

public class FirstEnterGameGuideView : MonoBehaviour {

    [SerializeField]
    GameObject animationObject;

    [SerializeField]
    RectTransform container;

    [SerializeField]
    RectTransform msgRect;

    // Use this for initialization
    void Start () {
        GameEventController.Instance.onAddWord += AddWord;
        // The letter handler compares picks against this word and raises the correct or wrong
        // event handled below.
        PickupedLetterHandler.Instance.RequestMatchWord = "WHO";
        PickupedLetterHandler.Instance.onPickupCorrectWord += onWordMatch;
        PickupedLetterHandler.Instance.onPickupWrongWord += OnWordNotMatch;
        layoutContainer();
    }

    private void OnDestroy()
    {
        GameEventController.Instance.onAddWord -= AddWord;
        PickupedLetterHandler.Instance.onPickupCorrectWord -= onWordMatch;
        PickupedLetterHandler.Instance.onPickupWrongWord -= OnWordNotMatch;
    }

    void AddAnchorPoint(Vector3 point, bool atLast)
    {
        onMouseDown();
    }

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
        if (animationObject.activeSelf)
        {
            animationObject.SetActive(false);
        }

        // Invoked by method name on GuideViewController, with the same 0.5-second delay as this
        // object's destruction.
        GuideViewController.Instance.Invoke("ShowPlayGuideView_2", 0.5f);
        Destroy(gameObject, 0.5f);
    }

    void OnWordNotMatch()
    {
        if (!animationObject.activeSelf)
        {
            animationObject.SetActive(true);
        }
    }

    void layoutContainer()
    {
        // When the ratio is below 1, msgY scales with it. For example, ratio 0.8 gives (1536 -
        // 140) * 0.5494506 ≈ 767, so the message sits at about 772 and the container scale is 767
        // / 858 * 0.975 ≈ 0.87.
        if (ScaleControl.currentRatio < 1)
        {
            float arrowY = 858;
            float msgY = (ScaleControl.currentRatio * 1920 - 140) * 0.5494506f;
            msgRect.anchoredPosition = new Vector2(0, msgY + 5);
            container.localScale = Vector3.one * (msgY / arrowY) * 0.975f;
        }
        else
        {
            float arrowY = 858;
            msgRect.anchoredPosition = new Vector2(0, arrowY + 5);
            container.localScale = Vector3.one * 0.975f;
        }
    }



}
