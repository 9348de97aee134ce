/*
 * Binds three toggle buttons to GameSetting. Each click flips the stored value, GameSetting raises
 * SettingChange, and onSettingChange redraws the matching button. The buttons are refreshed from
 * the stored values on every enable, and the handler stays attached only while the view is
 * enabled. The view also closes the settings screen before opening the shop or the support email.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettingView : MonoBehaviour {

    [SerializeField]
    private UISwitchButton soundBtn;

    [SerializeField]
    private UISwitchButton musicBtn;

    [SerializeField]
    private UISwitchButton NotificationBtn;

    void OnEnable()
    {
        // The refresh comes before subscribing because changes made while the view was disabled
        // were not delivered to it.
        updateBtnAppearence();
        SingleInstance<GameSetting>.Instance.SettingChange += onSettingChange;
    }

    void OnDisable()
    {

        SingleInstance<GameSetting>.Instance.SettingChange -= onSettingChange;
    }

    void updateBtnAppearence()
    {
        soundBtn.SetButtonState(SingleInstance<GameSetting>.Instance.SoundOn);
        musicBtn.SetButtonState(SingleInstance<GameSetting>.Instance.MusicOn);
        NotificationBtn.SetButtonState(SingleInstance<GameSetting>.Instance.NotificaitonOn);
    }

    public void onSettingChange(string changeSettingName, bool newValue)
    {
        // Rereads the stored setting instead of using newValue, so the button always matches what
        // GUIPlayerPrefs holds.
        if (changeSettingName.Equals(GameSetting.Sound))
        {
            soundBtn.SetButtonState(SingleInstance<GameSetting>.Instance.SoundOn);
        }
        if (changeSettingName.Equals(GameSetting.Music))
        {
            musicBtn.SetButtonState(SingleInstance<GameSetting>.Instance.MusicOn);
        }
        if (changeSettingName.Equals(GameSetting.Notification))
        {
            NotificationBtn.SetButtonState(SingleInstance<GameSetting>.Instance.NotificaitonOn);
        }
    }
    public void ChangeSound()
    {
        SingleInstance<GameSetting>.Instance.SoundOn = !SingleInstance<GameSetting>.Instance.SoundOn;
    }

    public void ChangeMusic()
    {
        SingleInstance<GameSetting>.Instance.MusicOn = !SingleInstance<GameSetting>.Instance.MusicOn;
    }

    public void ChangeNotification()
    {
        SingleInstance<GameSetting>.Instance.NotificaitonOn = !SingleInstance<GameSetting>.Instance.NotificaitonOn;
    }

    public void OpenShop()
    {
        SettingViewController.Instance.CloseView();
        SingleInstance<UIViewController>.Instance.OpenIAP();
    }

    public void GetSupport()
    {
        SettingViewController.Instance.CloseView();
        // The email request runs by name 0.35 s after the view closes, so renaming
        // SendEmailRequest breaks the call with no compile-time error.
        Invoke("SendEmailRequest", 0.35f);
    }

    void SendEmailRequest()
    {
        SingleInstance<UIViewController>.Instance.HandleSendEmail(null, null, SingleInstance<UIViewController>.Instance.SendEmail);
    }
}
