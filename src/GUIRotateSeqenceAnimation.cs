using DG.Tweening;
using UnityEngine;

/// <summary>
/// While enabled, wiggles this object in a loop (a star shake, a lock wiggle). The engine has no
/// rotation, so the wiggle is a small sideways shift; disabling stops it and puts the object back.
/// </summary>
public class GUIRotateSeqenceAnimation : MonoBehaviour
{
    public float offset = 4f;
    public float duration = 0.05f;

    private Vector2 originPosition;
    private Sequence sq;

    void OnEnable()
    {
        RectTransform rt = (RectTransform)transform;
        originPosition = rt.anchoredPosition;
        sq = DOTween.Sequence();
        sq.Append(rt.DOAnchorPosX(originPosition.x - offset, duration));
        sq.Append(rt.DOAnchorPosX(originPosition.x + offset, duration * 2));
        sq.Append(rt.DOAnchorPosX(originPosition.x, duration));
        sq.SetLoops(-1);
        sq.Play();
    }

    void OnDisable()
    {
        if (sq != null)
        {
            sq.Kill(false);
            sq = null;
        }
        ((RectTransform)transform).anchoredPosition = originPosition;
    }
}
