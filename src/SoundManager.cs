/*
 * Plays sound effects and UI sounds, loading clips by name from Resources and caching them. Awake
 * registers the shared instance, takes the GameObject's AudioSource for effects (adding one if
 * there is none) and creates the cache. A second AudioSource for UI sounds is added on first use.
 * Every play call checks the SoundOn setting first.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : SingleInstance<SoundManager> {
	void Awake()
	{
		SingleInstance<SoundManager>.Instance = this;

		if (this.gameObject.GetComponent<AudioSource>() == null)
		{
			audioSourceEffect = this.gameObject.AddComponent<AudioSource>();	
			
		}else{
			audioSourceEffect = this.gameObject.GetComponent<AudioSource>();	
		}
		// The effect source plays at 0.6 volume, while the UI source plays at full volume.
		audioSourceEffect.volume = 0.6f;
		
		_soundDictionary = new Dictionary<string,AudioClip>();
	}

	#region audio logic
	private Dictionary<string,AudioClip> _soundDictionary;
	private AudioSource[] audioSources;
	private AudioSource audioSourceEffect;

	private void loadAudioClip(string name)
	{
		if (_soundDictionary.ContainsKey(name))
			return;
		// Clips are looked up under Resources/AudioClip; a missing clip is cached as null, so the
		// load is not retried.
		_soundDictionary[name] = Resources.Load<AudioClip>("AudioClip/"+name);
	}
	
	public AudioClip clipForName(string name)
	{
		if (!_soundDictionary.ContainsKey(name))
			loadAudioClip(name);
		return _soundDictionary[name];
	}


	public void PlayAudioEffect(string audioEffectName,bool loop = false)
	{
		if (!SingleInstance<GameSetting>.Instance.SoundOn)
			return;
		if (!_soundDictionary.ContainsKey(audioEffectName))
			loadAudioClip(audioEffectName);
		// A single shared source, so starting an effect replaces whatever effect was playing.
		audioSourceEffect.clip = _soundDictionary[audioEffectName];	
		audioSourceEffect.loop = loop;
		audioSourceEffect.Play();
	}
		
	public void StopAudioEffect()
	{
		audioSourceEffect.Stop();
	}
	#endregion

	private AudioSource _uiAudioSource;
	
	private AudioSource UIAudioSource {
		get {
			// Created lazily so that UI clicks get their own source and don't cut off a playing
			// effect.
			if (_uiAudioSource == null)
			{
				_uiAudioSource = this.gameObject.AddComponent<AudioSource>();
				_uiAudioSource.volume = 1;
				_uiAudioSource.playOnAwake = false;
				_uiAudioSource.loop = false;
			}
			return _uiAudioSource;
		}
	}

	public void PlayUISoundEffect(UIAFX afxType)
	{
		if (!SingleInstance<GameSetting>.Instance.SoundOn)
			return;
		// Buy, close and UI clicks share the click clip, and play and next share the play clip;
		// any other value stays silent.
		switch (afxType) {
		case UIAFX.buy_click:
			PlayUIAudio(SoundKey.click);
			break;
		case UIAFX.close_click:
			PlayUIAudio(SoundKey.click);
			break;
		case UIAFX.ui_click:
			PlayUIAudio(SoundKey.click);
			break;
		case UIAFX.play_click:
			PlayUIAudio(SoundKey.play);
			break;
		case UIAFX.next_click:
			PlayUIAudio(SoundKey.play);
			break;
		default:
			break;
		}
	}

	public void PlayUIAudio(string name)
	{
		if (!SingleInstance<GameSetting>.Instance.SoundOn)
			return;
		UIAudioSource.clip = clipForName(name); 
		UIAudioSource.Play();
	}
}


/// <summary>
/// Clip names under Resources/AudioClip; click and play are passed to PlayUIAudio.
/// </summary>
public class SoundKey
{
	public const string background = "background_music";
	public const string play = "play";
	public const string click = "click";
	public const string letter_x = "letter";
	public const string unletter_x = "unletter";
	public const string shuffle = "shuffle";

	public const string word_right = "word_right";
	public const string word_wrong = "word_wrong";
	public const string word_already = "word_already";
	public const string word_bonus = "word_bonus";

	public const string hint = "hint";
	public const string win = "win";
	public const string welldone = "welldone";
	public const string coin = "coin";
	public const string coindone = "coindone";
}
