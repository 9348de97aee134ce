/*
 * Keeps one persistent scene manager that switches the app between UI screens, each represented by
 * a UISceneStateMachine. The Switch methods assign one of the lazily built state machines to
 * PresentingSceneFSM. Its setter decides whether the change may happen, tells the old machine to
 * leave toward the new one and raises onPresentingSceneChange with the source and destination
 * types. Changes are refused while a word is flying and for 0.6 seconds after the last change. The
 * same object also fades a shared background canvas in and out for the view controllers.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class ApplicationSceneManager : MonoBehaviour
{
    public GameObject BackgroundCanvas;

    [SerializeField]
    private CanvasGroup backgroundCanvasGroup;

    [SerializeField]
    private GameObject[] SceneObjects;

    /// <summary>
    /// Set in Awake; the view controllers reach ShowBackgroundCanvas and HideBackgroundCanvas
    /// through this field.
    /// </summary>
    public static ApplicationSceneManager Instance;

    /// <summary>
    /// Invoked with (previous type, new type); on the very first scene the previous type is
    /// SceneType.Undefined.
    /// </summary>
    public Action<SceneType, SceneType> onPresentingSceneChange;

    private UISceneStateMachine _currentFSM;

    private bool isWordFlying = false;
    public bool isLevelCompleted = false;
    /// <summary>
    /// Set by OnSceneChanging and cleared 0.6 seconds later; while it is true, scene changes are
    /// ignored, which drops rapid repeated requests.
    /// </summary>
    public bool isChangingScene = false;

    public UISceneStateMachine PresentingSceneFSM
    {
        private set
        {
            UISceneStateMachine preSceneFSM = null;
            if (_currentFSM != null)
            {
                preSceneFSM = _currentFSM;
            }
            // Assigning the scene already shown logs an error and runs EnterFrom(null) on it again
            // instead of making a transition; the flags checked below do not block this branch.
            if (preSceneFSM == value)
            {
                Debug.LogError("you're attempt getting into the same scene twice");
                _currentFSM.EnterFrom(null);
            }
            else
            {
                // Both guards return without any effect, so a refused switch is lost rather than
                // queued.
                if (isWordFlying)
                {
                    return;
                }

                if (isChangingScene)
                {
                    return;
                }
                // The lock is set before the new machine is stored, so a switch requested from
                // LeaveTo or from the change event during the next 0.6 seconds is ignored.
                OnSceneChanging();
                _currentFSM = value;
                if (preSceneFSM != null)
                {
                    if (_currentFSM.type != SceneType.IAP || _currentFSM.type != SceneType.Undefined)
                    {
                        // The destination's scene object is activated before the old machine
                        // leaves, so the new screen exists when the transition runs.
                        SceneObjects[((int)_currentFSM.type)].SetActive(true);
                    }
                    preSceneFSM.LeaveTo(_currentFSM);
                    PresentingSceneChangeAction(preSceneFSM.type, _currentFSM.type);
                    preSceneFSM = null;
                }
                else
                {
                    // With no previous scene there is nothing to leave from, so the first machine
                    // enters directly.
                    _currentFSM.EnterFrom(null);
                    PresentingSceneChangeAction(SceneType.Undefined, _currentFSM.type);
                }
            }
        }
        get
        {
            return _currentFSM;
        }
    }

    public void OnWordFlying()
    {
        isWordFlying = true;
    }

    public void OnWordStopFlying()
    {
        isWordFlying = false;
    }

    public void OnLevelCompleted()
    {
        isLevelCompleted = true;
    }

    public void IsLevelCompletedSetToFalse()
    {
        isLevelCompleted = false;
    }

    private void OnSceneChanging()
    {
        isChangingScene = true;
        // Invoke looks the method up by its name string, so renaming ResetIsChangingScene would
        // leave the lock set for good.
        Invoke("ResetIsChangingScene", 0.6f);
    }

    private void ResetIsChangingScene()
    {
        isChangingScene = false;
    }

    private void PresentingSceneChangeAction(SceneType scrScene, SceneType dstScene)
    {
        if (onPresentingSceneChange != null)
        {
            onPresentingSceneChange(scrScene, dstScene);
        }
    }

    private HomeStateMachine _home;

    /// <summary>
    /// Each screen getter builds its machine on first access, activates that screen's entry in
    /// SceneObjects and then attaches the view controller singleton. The order matters because the
    /// controllers set Instance in Awake, which Unity runs when an object that was never active is
    /// first activated. If a controller sits under that object, reading Instance before activation
    /// could give null.
    /// </summary>
    public HomeStateMachine HomeFSM
    {
        get
        {
            if (_home == null)
            {
                _home = new HomeStateMachine();
                if (_home.viewController == null)
                {
                    SceneObjects[(int)(_home.type)].SetActive(true);
                    _home.viewController = HomeViewController.Instance;
                }
            }
            return _home;
        }
    }

    private PlayStateMachine _play;

    public PlayStateMachine PlayFSM
    {
        get
        {
            if (_play == null)
            {
                _play = new PlayStateMachine();
                if (_play.viewController == null)
                {
                    SceneObjects[(int)(_play.type)].SetActive(true);
                    _play.viewController = PlayGameViewController.Instance;
                }
            }
            return _play;
        }
    }

    private CompleteGameStateMachine _completeGame;

    public CompleteGameStateMachine CompleteGameFSM
    {
        get
        {
            if (_completeGame == null)
            {
                _completeGame = new CompleteGameStateMachine();
                if (_completeGame.viewController == null)
                {
                    SceneObjects[(int)(_completeGame.type)].SetActive(true);
                    _completeGame.viewController = CompleteLevelViewController.Instance;
                }
            }
            return _completeGame;
        }
    }

    private ChapterStateMachine _chapter;

    public ChapterStateMachine ChapterFSM
    {
        get
        {
            if (_chapter == null)
            {
                _chapter = new ChapterStateMachine();
                if (_chapter.viewController == null)
                {
                    SceneObjects[(int)(_chapter.type)].SetActive(true);
                    _chapter.viewController = SelectChapterViewController.Instance;
                }
            }
            return _chapter;
        }
    }

    private LevelStateMachine _level;

    public LevelStateMachine LevelFSM
    {
        get
        {
            if (_level == null)
            {
                _level = new LevelStateMachine();
                if (_level.viewController == null)
                {
                    SceneObjects[(int)(_level.type)].SetActive(true);
                    _level.viewController = SelectLevelViewController.Instance;
                }
            }
            return _level;
        }
    }


    private IAPStateMachine _iap;

    /// <summary>
    /// Unlike the other getters, this one neither activates a scene object nor assigns a view
    /// controller.
    /// </summary>
    public IAPStateMachine IapFSM
    {
        get
        {
            if (_iap == null)
            {
                _iap = new IAPStateMachine();
            }
            return _iap;
        }
    }

    void Awake()
    {
        Instance = this;
        // Keeps the manager and its cached state machines alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // The first assignment has no previous machine, so Home enters from null and listeners see
        // Undefined as the source.
        SwitchToHomeScene();
    }

    public void SwitchToPlayGameScene()
    {
        PresentingSceneFSM = PlayFSM;
    }

    public void SwitchToCompleteGameScene()
    {
        PresentingSceneFSM = CompleteGameFSM;
    }

    public void SwitchToSelectChapterScene()
    {
        PresentingSceneFSM = ChapterFSM;
    }

    public void SwitchToSelectLevelScene()
    {
        PresentingSceneFSM = LevelFSM;
    }

    public void SwitchToHomeScene()
    {
        PresentingSceneFSM = HomeFSM;
    }


    public void HideBackgroundCanvas()
    {
        if (BackgroundCanvas.activeSelf)
        {
            // The canvas fades over 0.5 seconds and is deactivated only when the fade finishes, so
            // it stays visible while fading.
            backgroundCanvasGroup.DOFade(0, 0.5f).OnComplete(() =>
            {
                BackgroundCanvas.SetActive(false);
            });
        }
    }

    public void ShowBackgroundCanvas()
    {
        if (!BackgroundCanvas.activeSelf)
        {
            // The canvas is activated before the fade so the alpha change can be seen; after a
            // completed hide the group starts from alpha 0.
            BackgroundCanvas.SetActive(true);
            backgroundCanvasGroup.DOFade(1, 0.5f);

        }
    }
}
