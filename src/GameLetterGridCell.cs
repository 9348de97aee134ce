using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One pooled cell of the crossword grid (laid out by LetterGridLayout). It stays blank until a
/// found word, a hint or saved progress reveals its letter on the series colour.
/// </summary>
public class GameLetterGridCell : MonoBehaviour
{
    public Image background;
    public Text letterText;
    // Shown on cells of the level's star word.
    public GameObject starMarker;
    // Shown while a guide points at this cell.
    public GameObject hintMarker;

    public bool isReveal;
    public bool isAboutToReveal;
    public bool isStarWord;

    /// <summary>The cell's letter, shown only once revealed.</summary>
    public string letter { get; private set; }

    private Color seriesColor = Color.white;
    // The grid's size for this cell; scale animations start and end here.
    private Vector3 restScale = Vector3.one;
    private Tween scaleTween;
    private Tween starTween;

    /// <summary>
    /// Clears what a previous level left on this pooled cell. Leaves the scale, which the grid has
    /// already set for the new level.
    /// </summary>
    public void Reset()
    {
        CancelInvoke();
        KillTween(ref scaleTween);
        KillTween(ref starTween);
        isReveal = false;
        isAboutToReveal = false;
        isStarWord = false;
        letter = string.Empty;
        letterText.text = string.Empty;
        starMarker.transform.localScale = Vector3.one;
        starMarker.SetActive(false);
        hintMarker.SetActive(false);
    }

    public void SetViewToOrigin(string letter, Color seriesColor, bool revealed)
    {
        this.letter = letter;
        this.seriesColor = seriesColor;
        restScale = transform.localScale;
        letterText.text = string.Empty;
        background.sprite = SingleInstance<LetterGridLayout>.Instance.emptyCellSprite;
        background.color = Color.white;
        if (revealed)
            SetViewToFillLetter();
    }

    public void SetIsStarWord()
    {
        isStarWord = true;
        starMarker.SetActive(true);
    }

    public void SetViewToFillLetter()
    {
        isReveal = true;
        isAboutToReveal = false;
        letterText.text = letter;
        letterText.color = SingleInstance<ColorConfig>.Instance.currentSeriesTextColor;
        background.sprite = SingleInstance<LetterGridLayout>.Instance.fillCellSprite;
        background.color = seriesColor;
    }

    /// <summary>
    /// A found word's cells count as revealed for crossing words while its letters are still in
    /// flight; FlyWordController reveals them on landing.
    /// </summary>
    public void MarkAsRevealBeforeAnimationComplete()
    {
        isAboutToReveal = true;
    }

    public void Hint()
    {
        SetViewToFillLetter();
        Pop(1.2f);
    }

    public void AnimateStar(float delay)
    {
        Invoke("PulseStar", delay);
    }

    private void PulseStar()
    {
        KillTween(ref starTween);
        Transform star = starMarker.transform;
        star.localScale = Vector3.one;
        starTween = DOTween.Sequence()
            .Append(star.DOScale(Vector3.one * 1.5f, 0.15f))
            .Append(star.DOScale(Vector3.one, 0.15f));
    }

    /// <summary>A word found again wobbles its cells.</summary>
    public void shakeAnimation()
    {
        KillTween(ref scaleTween);
        transform.localScale = restScale;
        scaleTween = DOTween.Sequence()
            .Append(transform.DOScale(restScale * 1.12f, 0.06f))
            .Append(transform.DOScale(restScale * 0.92f, 0.06f))
            .Append(transform.DOScale(restScale * 1.05f, 0.06f))
            .Append(transform.DOScale(restScale, 0.06f));
    }

    public void ViewWillAppear()
    {
        KillTween(ref scaleTween);
        transform.localScale = Vector3.zero;
        scaleTween = transform.DOScale(restScale, 0.2f);
    }

    public void ViewWillDisappear()
    {
        KillTween(ref scaleTween);
        scaleTween = transform.DOScale(Vector3.zero, 0.15f);
    }

    public void SetViewForGuideAppear()
    {
        hintMarker.SetActive(true);
        Pop(1.15f);
    }

    public void SetViewForGuideDismiss()
    {
        hintMarker.SetActive(false);
    }

    /// <summary>Called by name (LetterGridLayout.HintLastWord) to point at the last word left.</summary>
    public void SetViewToAttention()
    {
        Pop(1.25f);
    }

    /// <summary>
    /// The cell's button: a revealed cell opens the meanings of the words across it, a hidden one
    /// shows the grid's hint marker on it.
    /// </summary>
    public void OnCellClick()
    {
        if (isReveal)
            SingleInstance<LetterGridLayout>.Instance.ShowWordExplanationAcrossThisGrid(this);
        else
            SingleInstance<LetterGridLayout>.Instance.HintOnCell(transform);
    }

    private void Pop(float factor)
    {
        KillTween(ref scaleTween);
        transform.localScale = restScale;
        scaleTween = DOTween.Sequence()
            .Append(transform.DOScale(restScale * factor, 0.1f))
            .Append(transform.DOScale(restScale, 0.1f));
    }

    private static void KillTween(ref Tween tween)
    {
        if (tween != null)
            tween.Kill();
        tween = null;
    }
}
