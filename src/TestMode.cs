/*
 * Debug actions: grant coins, show an interstitial when one is ready, unlock every level, reveal
 * all words, step between levels, remove selection objects and toggle an IAP test flag. Level
 * stepping keeps LastPlayingLevelOrder 1-based. It updates the current level, series and chapter
 * in GameInfoHolder, then switches to the play scene.
 */
using UnityEngine;

public class TestMode : MonoBehaviour
{
    [SerializeField]
    GameObject[] selection;
    public void Add100000Coin()
    {
        SingleInstance<GameData>.Instance.GetCoin(500);
    }

    public void PlayInterisitalAD()
    {
        if (SingleInstance<AdManager>.Instance.isInterstitialADReady)
        {
            SingleInstance<AdManager>.Instance.showInterstitialAd();
        }
    }

    public void UnlockToLastLevel()
    {
        SingleInstance<GameData>.Instance.UnlockLevel =
        SingleInstance<LevelData>.Instance.allLevelsData.Count;
    }

    public void HintAWord()
    {
        SingleInstance<LetterGridLayout>.Instance.RevealAllWord();
    }
    public void NextLevel()
    {
        // The order is 1-based, so an order equal to the level count means there is no next level;
        // with 50 levels, order 50 stops here.
        if (SingleInstance<GameData>.Instance.LastPlayingLevelOrder >=
            SingleInstance<LevelData>.Instance.allLevelsData.Count)
        {
            return;
        }
        SingleInstance<GameData>.Instance.LastPlayingLevelOrder += 1;

        // The list index is the order minus one: after moving to order 7, allLevelsData[6] becomes
        // the current level.
        SingleInstance<GameInfoHolder>.Instance.currentLevel =
        SingleInstance<LevelData>.Instance.allLevelsData[SingleInstance<GameData>.Instance.LastPlayingLevelOrder - 1];
        SingleInstance<GameInfoHolder>.Instance.currentSeries =
            SingleInstance<GameInfoHolder>.Instance.currentLevel.Series;
        SingleInstance<GameInfoHolder>.Instance.currentChapter =
            SingleInstance<GameInfoHolder>.Instance.currentSeries.Chapter;
        ApplicationSceneManager.Instance.SwitchToPlayGameScene();
    }
    public void PreviousLevel()
    {
        // Order 1 is the first level, so nothing comes before it.
        if (SingleInstance<GameData>.Instance.LastPlayingLevelOrder <= 1)
        {
            return;
        }
        SingleInstance<GameData>.Instance.LastPlayingLevelOrder -= 1;

        SingleInstance<GameInfoHolder>.Instance.currentLevel =
        SingleInstance<LevelData>.Instance.allLevelsData[SingleInstance<GameData>.Instance.LastPlayingLevelOrder - 1];
        SingleInstance<GameInfoHolder>.Instance.currentSeries =
            SingleInstance<GameInfoHolder>.Instance.currentLevel.Series;
        SingleInstance<GameInfoHolder>.Instance.currentChapter =
            SingleInstance<GameInfoHolder>.Instance.currentSeries.Chapter;
        ApplicationSceneManager.Instance.SwitchToPlayGameScene();
    }

    public void RemoveSelection()
    {
        foreach(GameObject o in selection){
            GameObject.Destroy(o, 0.5f);
        }
    }

    public void TestIAP(){
        // Each call flips the flag, so pressing twice restores the earlier state.
        SingleInstance<GUIIAPHandler>.Instance.testIAP = !SingleInstance<GUIIAPHandler>.Instance.testIAP;
    }
}
