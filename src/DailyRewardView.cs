/*
 * Each enable rolls a fresh reward and pushes the popup onto UIViewController's presenting stack;
 * Collect grants the reward and pops the popup by its GameObject, while CloseView only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily reward popup: picks one of the configured rewards by its probability and grants it on
/// Collect: coins, or half-price hints for the reward's count of seconds.
/// </summary>
public class DailyRewardView : MonoBehaviour, IPopupView
{
    [SerializeField]
    private Text rewardText;

    private DailyRewardItem reward;

    void OnEnable()
    {
        DailyRewardItem[] rewards = SingleInstance<GameConfig>.Instance.DailyReward;
        float roll = Random.Range(0f, 1f);
        // The last reward is the fallback when the roll outlasts every probability, as when they
        // sum to less than 1.
        reward = rewards[rewards.Length - 1];
        for (int i = 0; i < rewards.Length; i++)
        {
            if (roll < rewards[i].prob)
            {
                reward = rewards[i];
                break;
            }
            // With probs 0.5, 0.3 and 0.2, a roll of 0.6 fails the first, drops to 0.1 and picks
            // the second.
            roll -= rewards[i].prob;
        }
        rewardText.text = reward.type == "coins"
            ? string.Format("{0} coins", reward.count)
            : string.Format("Half-price hints for {0} minutes", reward.count / 60);
        SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(gameObject);
    }

    public void Collect()
    {
        if (reward.type == "coins")
        {
            SingleInstance<GameData>.Instance.GetCoin(reward.count);
            SingleInstance<UIViewController>.Instance.PlayCoinAnimation();
        }
        else
        {
            // The countdown takes the raw count in seconds, not the shown minutes.
            SingleInstance<GameData>.Instance.StartHalfPriceCountdown(reward.count);
        }
        SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
    }

    public void CloseView()
    {
        gameObject.SetActive(false);
    }
}
