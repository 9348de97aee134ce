using DG.Tweening;
using UnityEngine;

/// <summary>
/// While enabled, pulses this object's scale up and back in a loop; disabling stops it and restores
/// the scale.
/// </summary>
public class GUIScaleSequenceAnimation : MonoBehaviour
{
    public float scaleFactor = 1.1f;
    public float duration = 0.5f;

    private Vector3 originScale;
    private Sequence sq;

    void OnEnable()
    {
        originScale = transform.localScale;
        sq = DOTween.Sequence();
        sq.Append(transform.DOScale(originScale * scaleFactor, duration));
        sq.Append(transform.DOScale(originScale, duration));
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
        transform.localScale = originScale;
    }
}
