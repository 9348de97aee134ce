/*
 * Central event hub: each public method raises its matching Action, but only when it has
 * subscribers. Events are grouped into game cycle, gesture and anchor-point input, and
 * hint-related user events. Start wires handlers from GameData, GameInfoHolder, UIViewController,
 * BonusWordBtn, GuideViewController, FlurryManager and ApplicationSceneManager; it relies on every
 * Awake having already set those singletons.
 */
using UnityEngine;
using System;

public class GameEventController : SingleInstance<GameEventController>
{	
	#region Game Cycle

	public Action onWordCollectCompleted;

	public Action<int> onPickupStarWord;

	public Action onWordReveal;

	public Action onBonusWordReveal;

    public Action onLevelCompleted;

	public Action onBeforeGotoNextLevel;

    public Action afterAddWordAnimation;

	void Awake()
	{
		SingleInstance<GameEventController>.Instance = this;
	}

	void Start()
	{
        // Delegates run in subscription order, so on level completion saveCompletedLevelInfo
        // advances the level order before matched and bonus words are reset.
        GameEventController.Instance.onBeforeGotoNextLevel += SingleInstance<GameData>.Instance.ResetMatchedWord;
		GameEventController.Instance.onBeforeGotoNextLevel += SingleInstance<GameData>.Instance.ResetDictionaryBonus;
        GameEventController.Instance.onLevelCompleted += SingleInstance<GameInfoHolder>.Instance.saveCompletedLevelInfo;
		GameEventController.Instance.onLevelCompleted += SingleInstance<GameData>.Instance.ResetMatchedWord;
		GameEventController.Instance.onLevelCompleted += SingleInstance<GameData>.Instance.ResetDictionaryBonus;

		GameEventController.Instance.onBonusWordReveal +=SingleInstance<UIViewController>.Instance.ShowBonusWordBtn;

        GameEventController.Instance.OnFailToHint += SingleInstance<UIViewController>.Instance.ShowIAPViewOnCoinNotEnough;

        GameEventController.Instance.onBonusWordReveal += SingleInstance<BonusWordBtn>.Instance.FoundNewBonusWord;

        GameEventController.Instance.onBonusWordReveal += SingleInstance<GuideViewController>.Instance.onBonusWordReveal;

        GameEventController.Instance.onWordCollectCompleted += SingleInstance<UIViewController>.Instance.disableButtonOnGameComplete;

        // A hint use both increments GameData.HintTimes and reports to FlurryManager.
        GameEventController.Instance.onPlayerUseHint += SingleInstance<GameData>.Instance.OnHintSuccess;
        GameEventController.Instance.onPlayerUseHint += SingleInstance<FlurryManager>.Instance.ReportHintUse;

        GameEventController.Instance.onWordCollectCompleted += ApplicationSceneManager.Instance.OnLevelCompleted;


    }
	
	public void WordCollectCompleted()
	{
		if(onWordCollectCompleted != null)
			onWordCollectCompleted();
	}
	
	public void PickupStarWord(int wordLength)
	{
		if(onPickupStarWord != null)
			onPickupStarWord(wordLength);
	}
	
	public void WordReveal()
	{
		if(onWordReveal != null)
			onWordReveal();
	}

    public void BonusWordReveal()
    {
        if (onBonusWordReveal != null)
            onBonusWordReveal();
    }

    public void LevelCompleted()
    {
        if (onLevelCompleted != null)
            onLevelCompleted();
    }

	
	public void BeforeGoToNextLevel()
	{
		if(onBeforeGotoNextLevel != null)
			onBeforeGotoNextLevel();
	}

    /// <summary>
    /// Raises afterAddWordAnimation immediately; GameController listens to it to check for level
    /// completion.
    /// </summary>
    public void OnAddWordAnimationComplete(float delay)
    {
        InvokeAfterAddWordAnimation();
    }

    void InvokeAfterAddWordAnimation()
    {
        if (afterAddWordAnimation != null)
            afterAddWordAnimation();
    }
	#endregion

	#region User Input

	public Action<WordGestureReceiver> onAddWord;

	public Action onFingerLeftScreen;

	public Action onCleanAllSelectWord;
	
	public Action<int> onRemoveSelectWordAtIndex;

	public Action<Vector3,bool> onAddAnchorPoint;
	
	public Action<Vector3> onUpdateLastAnchorPoint;

	public Action<bool> onRemoveAnchorPoint;
    
    public void AddWord(WordGestureReceiver wordReceiver)
    {
        if (onAddWord !=null)
            onAddWord(wordReceiver);
    }
    
    /// <summary>
    /// onFingerLeftScreen listeners run before the selection is cleared, so they still see the
    /// selected letters.
    /// </summary>
    public void FingerLeftScreen()
    {
        if (onFingerLeftScreen != null)
            onFingerLeftScreen();

        CleanAllAnchorPoints();
    }
    
    public void CleanAllAnchorPoints()
	{
		if(onCleanAllSelectWord != null)
			onCleanAllSelectWord();
	}

	public void RemoveAnchorPointAtIndex(int idx)
	{
        if (onRemoveSelectWordAtIndex != null)
            onRemoveSelectWordAtIndex(idx);
    }

	/// <summary>
	/// Callers pass isMousePosition true when the point is a raw pointer position.
	/// </summary>
	public void AddAnchorPoint(Vector3 anchorPoint,bool isMousePosition = false)
	{
		if(onAddAnchorPoint != null)
            onAddAnchorPoint(anchorPoint,isMousePosition);
	}

	public void UpdateLastAnchorPoint(Vector3 newPoint)
	{
		if(onUpdateLastAnchorPoint != null)
            onUpdateLastAnchorPoint(newPoint);
	}

	public void RemoveAnchorPoint(bool atLastIndex = false)
	{
		if(onRemoveAnchorPoint != null)
            onRemoveAnchorPoint(atLastIndex);
	}

	#endregion

	#region UserEvent

	public Action OnFailToHint;

    public Action onPlayerUseHint;

	public Action onOneWordToGo;

	

	#endregion

	/// <summary>
	/// Subscribed by UIViewController to show the purchase view when coins are insufficient.
	/// </summary>
	public void FailToHint()
	{
		if(OnFailToHint  != null)
		{
			OnFailToHint();
		}
	}

    public void PlayerUseHint()
    {
        if (onPlayerUseHint != null)
            onPlayerUseHint();
    }

	public void OneWordToGo()
	{
		if(onOneWordToGo != null)
			onOneWordToGo();
	}
}
