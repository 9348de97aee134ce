/*
 * Stores three on/off settings (sound, music and notifications) in GUIPlayerPrefs, each reading as
 * on when nothing has been saved, and announces every write through SettingChange. Listeners
 * receive the short name constant, not the storage key, along with the new value. SettingView uses
 * this callback to redraw its toggles.
 */
using System;
using UnityEngine;
using Cross.Utils;
using GUI.DevPackage;

public class GameSetting : SingleInstance<GameSetting> {
    public const string SoundSettingKey = "word_scape_sound_setting";
	public const string MusicSettingKey = "word_scape_music_setting";
    public const string NotificationSettingKey = "notification_setting";

	void Awake() {
		SingleInstance<GameSetting>.Instance = this;
	}

	public const string Sound = "Sound";
	
	public const string Music = "Music";
	
    public const string Notification = "Notification"; 
	
	#region BindDataAPI
    /// <summary>
    /// Raised after the value is written, so a handler that rereads the property sees the new
    /// value; it is null when nothing has subscribed.
    /// </summary>
    public Action<string, bool> SettingChange;

    public bool SoundOn {
        get {
            return GUIPlayerPrefs.GetBool(SoundSettingKey, true);
        }
        set {
            
			GUIPlayerPrefs.SetBool(SoundSettingKey, value);
           if (SettingChange != null) {
                SettingChange(Sound, value);
            }
        }
    }

    public bool MusicOn {
        get {
            return GUIPlayerPrefs.GetBool(MusicSettingKey, true);
        }
        set {
			
			GUIPlayerPrefs.SetBool(MusicSettingKey, value);

            if (SettingChange != null) {
                SettingChange(Music, value);
            }
        }
    }

    public bool NotificaitonOn {
        get {
            return GUIPlayerPrefs.GetBool(NotificationSettingKey, true);
        }
        set {
			GUIPlayerPrefs.SetBool(NotificationSettingKey, value);
            if (SettingChange != null) {
                SettingChange(Notification, value);
            }
        }
    }
    #endregion
}
