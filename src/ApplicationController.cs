using System;
using UnityEngine;

/// <summary>
/// Handles the Android back key and the app going to the background: pausing schedules the
/// reminder notifications, resuming cancels them. A pause caused by an ad is ignored.
/// </summary>
public class ApplicationController : SingleInstance<ApplicationController>
{
    public Action onDisableEscapeValueChanged;

    /// <summary>Set by AdManager just before an ad takes the screen.</summary>
    public bool applicationPauseByAd;

    private bool _disableEscape;
    public bool disableEscape
    {
        get { return _disableEscape; }
        set
        {
            _disableEscape = value;
            if (onDisableEscapeValueChanged != null)
                onDisableEscapeValueChanged();
        }
    }

    void Awake()
    {
        SingleInstance<ApplicationController>.Instance = this;
    }

    /// <summary>
    /// Back closes the top popup, else goes back a screen; on Home, going back quits
    /// (HomeStateMachine.OnBackBtnTap).
    /// </summary>
    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape) || disableEscape)
            return;
        UIViewController ui = SingleInstance<UIViewController>.Instance;
        if (ui == null)
            return;
        if (!ui.TryHidePresendingView())
            ui.GoBack();
    }

    void OnApplicationPause(bool paused)
    {
        if (applicationPauseByAd)
        {
            if (!paused)
                applicationPauseByAd = false;
            return;
        }
        // The reminders read the config and the player's level words, so nothing is scheduled
        // before those exist.
        if (SingleInstance<GameConfig>.Instance == null || !SingleInstance<GameConfig>.Instance.Ready || SingleInstance<GameData>.Instance == null)
            return;
        if (paused)
            AccessAndroidNotification.Instance.UpdateTasks();
        else
            AccessAndroidNotification.Instance.CancelNotification();
    }
}
