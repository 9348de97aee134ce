/*
 * Ends a level: after each add-word animation, checks whether MatchedWordHandler reports the level
 * complete; if so, it plays the win sound, raises LevelCompleted and switches to the completion
 * scene after 0.5 s.
 */
using UnityEngine;

public class GameController : SingleInstance<GameController>
{
	void Awake()
	{
        SingleInstance<GameController>.Instance = this;
    }
	// Use this for initialization
	void Start () 
	{
        // Subscribed in Start because GameEventController sets its singleton in Awake, which runs
        // first.
        GameEventController.Instance.afterAddWordAnimation += checkCompletedWord;
    }
    
    public void checkCompletedWord()
    {
    	if(MatchedWordHandler.Instance.levelCompleted)
    	{
			SoundManager.Instance.PlayAudioEffect(SoundKey.win,false);
            GameEventController.Instance.LevelCompleted();
            
            ApplicationSceneManager.Instance.Invoke("SwitchToCompleteGameScene",0.5f);

    	}
    }
}
