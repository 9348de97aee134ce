/*
 * Paged horizontal ScrollRect that reports which cell is in view while dragging and snaps to the
 * nearest cell when the drag ends. The page index is the content's x position divided by the cell
 * width of the first GridLayoutGroup in its children. Snapping is a half-second DOTween move, and
 * a new drag cancels it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;


public class UIScrollView : ScrollRect {

	public Action<int> onScrollViewEndDragInPosition;
	public Action<int> onScrollViewDragInPosition;

    private GridLayoutGroup m_layout;

	public UIScrollView() {

	}

	public void ScrollViewEndDragInPosition(int pos) {
		if (onScrollViewEndDragInPosition!= null) {
			onScrollViewEndDragInPosition(pos);
		}
	}

	public void ScrollViewDragInPosition(int pos) {
		if (onScrollViewDragInPosition!= null) {
			onScrollViewDragInPosition(pos);
		}
	}

    public GridLayoutGroup Layout {
        get {
            if (m_layout == null) {
                m_layout = GetComponentInChildren <GridLayoutGroup>();
            }
            return m_layout;
        }
    }

	private Tween moveTween;
	public override void OnDrag (PointerEventData eventData) {
		// Killing the snap first keeps the tween from pulling the content against the finger.
		if (moveTween != null) {
			moveTween.Kill();
			moveTween = null;
		}
		base.OnDrag(eventData);

		int index;
		var pos = content.anchoredPosition;
        // Positive x is clamped to 0, so overscroll reads as index 0. For example, cell width 300
        // and x −820 give −2.73, which rounds to −3 and is reported as 3.
        index = Mathf.Abs(Mathf.RoundToInt(Mathf.Min(pos.x, 0) / Layout.cellSize.x));
		ScrollViewDragInPosition (index);
	}

	public override void OnEndDrag (PointerEventData eventData) {
		base.OnEndDrag(eventData);
		
		int index;
		var pos = content.anchoredPosition;
        index = Mathf.Abs(Mathf.RoundToInt(Mathf.Min(pos.x, 0) / Layout.cellSize.x));
		ScrollViewEndDragInPosition (index);
		MoveToIndex (index);
	}

	public void MoveToIndex(int newIndex) {
		if (moveTween != null) {
			moveTween.Kill();
			moveTween = null;
		}
        moveTween = content.DOAnchorPosX(-newIndex * Layout.cellSize.x , 0.5f);
	}

	public void SetNewPosition(int newIndex) {
		MoveToIndex (newIndex);
	}
}
