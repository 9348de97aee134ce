/*
 * Makes the first chapter's second series current, switches to the level-select scene, then
 * destroys its own object.
 */
using DG.Tweening;
using UnityEngine;

public class FirstCompleteOneSeriesView : MonoBehaviour
{
    public void DisposeAndGo()
    {
        SingleInstance<GameInfoHolder>.Instance.currentSeries=SingleInstance<ChapterData>.Instance.allChapters[0].wordSeriesInChapter[1];
        
        ApplicationSceneManager.Instance.SwitchToSelectLevelScene();

        Destroy(this.gameObject);
    }
}
