using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The bonus-words button on the play screen: counts the bonus words found and pays for each new
/// one. The count label pops on a new word and wobbles on one found before.
/// </summary>
public class BonusWordBtn : SingleInstance<BonusWordBtn>
{
    [SerializeField]
    private Text countText;

    private Vector3 restScale = Vector3.one;
    private Tween feedback;

    void Awake()
    {
        SingleInstance<BonusWordBtn>.Instance = this;
        if (countText == null)
            countText = GetComponentInChildren<Text>();
        restScale = countText.transform.localScale;
    }

    public void FoundNewBonusWord()
    {
        SingleInstance<PlayerCoinManager>.Instance.PlayerFindBonusWord(1);
        UpdateText();
        Animate(1.3f, 1f);
    }

    public void BonusWordAlreadyExist(string word)
    {
        Animate(1.12f, 0.9f);
    }

    public void UpdateText()
    {
        countText.text = SingleInstance<WordDictionary>.Instance.playerDiscoveredBonusWord.Count.ToString();
    }

    private void Animate(float up, float down)
    {
        if (feedback != null)
            feedback.Kill();
        Transform label = countText.transform;
        label.localScale = restScale;
        feedback = DOTween.Sequence()
            .Append(label.DOScale(restScale * up, 0.1f))
            .Append(label.DOScale(restScale * down, 0.08f))
            .Append(label.DOScale(restScale, 0.08f));
    }
}
