/*
 * Turns game events into coin changes on GameData, scaled by GameConfig amounts. A hint costs
 * HintRequiredCoins times HintCostMultiply, bonus words pay per word, and star words pay per
 * letter. Finishing a chapter or watching a reward video pays a fixed amount.
 */
using UnityEngine;

public class PlayerCoinManager : SingleInstance<PlayerCoinManager>
{
    void Awake()
    {
        SingleInstance<PlayerCoinManager>.Instance = this;
    }
    void Start()
    { 
        SingleInstance<GUIEventHandler>.Instance.onRewardVideoCompleted += PlayerWatchRewardVideo;
    }

    public void PlayerUseAHint()
    {
        SingleInstance<GameData>.Instance.SpendCoin(SingleInstance<GameConfig>.Instance.HintRequiredCoins * SingleInstance<GameData>.Instance.HintCostMultiply);
    }

    public void PlayerFindBonusWord(int bonusWordCnt)
    {
        SingleInstance<GameData>.Instance.GetCoin(bonusWordCnt * SingleInstance<GameConfig>.Instance.BonusWordRewardCoins);
    }

    public void PlayerRevealStarWord(int starWordLength)
    {
        // Example: a 5-letter star word with a per-letter reward of 2 adds 10 coins.
        SingleInstance<GameData>.Instance.GetCoin(starWordLength * SingleInstance<GameConfig>.Instance.StarWordLetterRewardCoins);
    }

    public void PlayerFinishChapter()
    {
        SingleInstance<GameData>.Instance.GetCoin(SingleInstance<GameConfig>.Instance.ChapterRewardCoins);
    }

	public void PlayerWatchRewardVideo()
	{
        SingleInstance<GameData>.Instance.GetCoin(SingleInstance<GameConfig>.Instance.VideoRewardCoins);
    }


}
