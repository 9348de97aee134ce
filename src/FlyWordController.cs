using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Flies a found word's letters from above the wheel into its grid cells and reveals each cell as
/// its letter lands. When the last word in the air has landed it tells GameEventController, whose
/// afterAddWordAnimation lets GameController finish the level.
/// </summary>
public class FlyWordController : SingleInstance<FlyWordController>
{
    // Where the letters take off (the picked-word label); this object when unset. Flying letters
    // are children of this object.
    [SerializeField]
    private Transform flyFrom;

    const float flightTime = 0.3f;
    const float letterDelay = 0.05f;
    const float letterSpacing = 60f;
    const int letterFontSize = 60;

    private int wordsInFlight;

    void Awake()
    {
        SingleInstance<FlyWordController>.Instance = this;
    }

    /// <summary>
    /// Cells are revealed only on landing, never during this call. onLanded (may be null) runs
    /// when this word's last letter has landed.
    /// </summary>
    public void AnimationWordToCell(List<GameLetterGridCell> cells, Action onLanded)
    {
        ApplicationSceneManager.Instance.OnWordFlying();
        wordsInFlight++;

        int lettersInAir = cells.Count;
        if (lettersInAir == 0)
        {
            WordLanded(onLanded);
            return;
        }

        Vector3 start = (flyFrom != null ? flyFrom : transform).position;
        for (int i = 0; i < cells.Count; i++)
        {
            GameLetterGridCell cell = cells[i];
            GameObject flyingLetter = new GameObject("FlyLetter");
            flyingLetter.transform.SetParent(transform, false);
            flyingLetter.transform.position = start + new Vector3((i - (cells.Count - 1) * 0.5f) * letterSpacing, 0, 0);
            Text text = flyingLetter.AddComponent<Text>();
            text.text = cell.letter;
            text.fontSize = letterFontSize;

            flyingLetter.transform.DOMove(cell.transform.position, flightTime).SetDelay(i * letterDelay).OnKill(() =>
            {
                // OnKill, not OnComplete: a letter whose object went away still counts as landed.
                Destroy(flyingLetter);
                // A cell reset for another level meanwhile is no longer about to reveal.
                if (cell.isAboutToReveal)
                    cell.SetViewToFillLetter();
                lettersInAir--;
                if (lettersInAir == 0)
                    WordLanded(onLanded);
            });
        }
    }

    void WordLanded(Action onLanded)
    {
        if (onLanded != null)
            onLanded();

        wordsInFlight--;
        if (wordsInFlight > 0)
            return;
        // Only once nothing is in the air, so a level is completed once even if two words fly.
        ApplicationSceneManager.Instance.OnWordStopFlying();
        SingleInstance<GameEventController>.Instance.OnAddWordAnimationComplete(0f);
    }
}
