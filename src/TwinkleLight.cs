/*
 * Makes an Image twinkle forever after startDelay by looping a DOTween sequence that fades to
 * targetAlpha and back to zero.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Image))]
public class TwinkleLight : MonoBehaviour
{
    public float fadeDuration = 1f;
    public float targetAlpha = 1f;
    public float startDelay;
    public float lightDuration;
    public float darkDuration;
    private Image image;
    void Start()
    {
        image = GetComponent<Image>();
        StartCoroutine(StartAnimation());
    }

    private IEnumerator StartAnimation()
    {
        yield return new WaitForSeconds(startDelay);
        Sequence mySequence = DOTween.Sequence();
        // One cycle is: wait darkDuration, fade in over fadeDuration, wait lightDuration, then
        // fade out. With every value at 1, a cycle lasts 4 seconds.
        mySequence.Append(image.DOFade(targetAlpha, fadeDuration).SetDelay(darkDuration)).
            Append(image.DOFade(0f, fadeDuration).SetDelay(lightDuration));

        mySequence.SetLoops(-1).Play();
    }
}
