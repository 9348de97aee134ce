/*
 * Lays out the current level's letters as pooled cells around a ring in the tray and shuffles them
 * along curved tweens. Each appear of the play view rebuilds the cells through LayoutLetterAtTray,
 * which fills two parallel arrays of slot positions and cell transforms. RearrangeLetter permutes
 * only the transform array, then sends the cell at each index to that index's slot, so both arrays
 * must be built before any shuffle.
 */
using UnityEngine;
using GUIToolkit;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;

public class LetterTray : MonoBehaviour {

    [SerializeField]
    private Vector2[] letterAnchorPositions;

    /// <summary>
    /// Cell transforms indexed by slot; RearrangeLetter reorders this array, and the cell at index
    /// i is sent to letterAnchorPositions[i].
    /// </summary>
    [SerializeField]
    private RectTransform[] letterObjectRectTransforms;

    public ObjectPoolSimple objectPool;

    [SerializeField]
    private Transform letterTransform;


    private RectTransform _self;

    private RectTransform self {
        get {
            if (_self == null) {
                _self = transform as RectTransform;
            }
            return _self;
        }
    }

    private List<Sequence> tweenList = new List<Sequence>();

    [SerializeField]
    private GameObject appear;

    [SerializeField]
    private GameObject disappear;

    [SerializeField]
    private UnityEngine.UI.Image trayImage;

    private GameObject getCellObject() {
        return objectPool.New();
    }

    private void ReturnAllCell() {
        // The loop ends only once Return moves child 0 away from letterTransform; it always takes
        // the first child because the child list shrinks underneath it.
        while (letterTransform.childCount > 0) {
            objectPool.Return(letterTransform.GetChild(0).transform.gameObject);
        }
    }

    private void Start() {
        SingleInstance<PlayGameViewController>.Instance.onViewWillAppear += LayoutLetterAtTray;

        // Turning both objects off before enabling one makes that object go through activation
        // again even when it was already active.
        SingleInstance<PlayGameViewController>.Instance.onViewWillAppear += () => {
            appear.SetActive(false);
            disappear.SetActive(false);
            appear.SetActive(true);
        };

        SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear += () => {
            appear.SetActive(false);
            disappear.SetActive(false);
            disappear.SetActive(true);
        };

        SingleInstance<PlayGameViewController>.Instance.handleShuffleEvent += RearrangeLetter;

        SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
        SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += onGuideViewDismiss;
    }


    private void LayoutLetterAtTray() {
        ReturnAllCell();

        Vector2[] anchorPos = RoundPositionCalculator.positionForItemCount(SingleInstance<GameInfoHolder>.Instance.currentLevel.words.Length);

        // Ring radius from the tray height: a 600-unit-tall tray gives (600 - 176) / 2 = 212, so
        // each slot offset is multiplied by 212.
        float letterOuterRadius = (self.rect.height - 176f) / 2;

        char[] wordCharArray = SingleInstance<GameInfoHolder>.Instance.currentLevel.words.ToCharArray();

        letterAnchorPositions = new Vector2[wordCharArray.Length];
        letterObjectRectTransforms = new RectTransform[wordCharArray.Length];
        for (int i = 0; i < wordCharArray.Length; i++) {

            GameObject cellObject = getCellObject();
            cellObject.transform.SetParent(letterTransform, false);
            cellObject.transform.localScale = Vector3.one;
            cellObject.transform.localPosition = Vector3.zero;
            (cellObject.transform as RectTransform).anchoredPosition = anchorPos[i] * letterOuterRadius;

            WordGestureReceiver gestureReceiver = cellObject.GetComponent<WordGestureReceiver>();
            // Both highlight images start hidden; the label is upper-cased while character keeps
            // the original case.
            gestureReceiver.wordBackground.enabled = false;
            gestureReceiver.wordColorImage.enabled = false;
            gestureReceiver.character = wordCharArray[i];
            gestureReceiver.letterText.text = wordCharArray[i].ToString().ToUpper();
            gestureReceiver.textColorIsBlack = gestureReceiver.letterText.color == Color.black;

            letterAnchorPositions[i] = (cellObject.transform as RectTransform).anchoredPosition;
            letterObjectRectTransforms[i] = cellObject.transform as RectTransform;
        }



    }

    public void RearrangeLetter() {

        if(tweenList.Count > 0) {
            foreach(Sequence seq in tweenList) {
                seq.Kill();
            }
            tweenList.Clear();
        }

        // Copy of the current order, compared by reference after shuffling; shuffling repeats
        // until at least one cell has changed index.
        Transform[] originalTransformArray = letterObjectRectTransforms.ToArray();
        GUIToolkit.Array.ArrayTool.Shuffle<RectTransform>(letterObjectRectTransforms);

        while (arrayEquals(originalTransformArray, letterObjectRectTransforms)) {
            GUIToolkit.Array.ArrayTool.Shuffle<RectTransform>(letterObjectRectTransforms);
        }

        originalTransformArray = null;

        for (int i = 0; i < letterObjectRectTransforms.Length; i++) {

            if (letterObjectRectTransforms[i].anchoredPosition == letterAnchorPositions[i]) {
                continue;
            }

            // Gives 0 to 99; values 51 to 99 bend the path one way and 0 to 50 the other.
            int randomValue = Random.Range(0, 100);

            Vector3 controlPoint1 = new Vector3(letterObjectRectTransforms[i].anchoredPosition.x, letterObjectRectTransforms[i].anchoredPosition.y, 0);
            Vector3 end = new Vector3(letterAnchorPositions[i].x, letterAnchorPositions[i].y, 0);
            Vector3 controlPoint2;

            if (randomValue > 50) {
                controlPoint2 = new Vector3(Mathf.Min(controlPoint1.x, end.x), Mathf.Max(controlPoint1.y, end.y), 0);
            }
            else {
                controlPoint2 = new Vector3(Mathf.Max(controlPoint1.x, end.x), Mathf.Min(controlPoint1.y, end.y), 0);
            }

            // Pulls the bend halfway toward the segment midpoint: start (0,0), end (100,100) and
            // corner (0,100) give midpoint (50,50) and control point (25,75).
            controlPoint2 = (controlPoint2 + (controlPoint1 + end) / 2f) / 2f;

            Vector3[] arr = GUIToolkit.GUIBezierPathTool.bezierPathForPoints(
                new Vector3[] { controlPoint1, controlPoint2, end }, 10);

            Sequence nowSeq = DOTween.Sequence();

            for (int j = 0; j < arr.Length; j++) {
                // Each point is one appended move lasting 0.3 / arr.Length seconds, so the whole
                // path takes 0.3 seconds whatever the point count.
                nowSeq.Append(letterObjectRectTransforms[i].DOAnchorPos(new Vector2(arr[j].x, arr[j].y), 0.3f / (arr.Length)));
            }

            nowSeq.Play();

            tweenList.Add(nowSeq);

        }
    }

    private bool arrayEquals(Transform[] arr1, Transform[] arr2) {

        if (arr1.Length != arr2.Length)
            return false;

        for (int i = 0; i < arr1.Length; i++) {
            if (arr1[i] != arr2[i]) {
                return false;
            }
        }

        return true;
    }

    private void onGuideViewPresent(string type) {
    }

    private void onGuideViewDismiss(string type) {
    }

}
