/*
 * Plays the background clip on this GameObject's AudioSource (adding one if none exists) when
 * music is on at start, then starts or stops it as the Music setting changes.
 */
using UnityEngine;

public class BGMControl : MonoBehaviour {
	private AudioSource audioSource;

	void Start(){
		audioSource = GetComponent<AudioSource> ();


		if (audioSource == null) {
			audioSource = gameObject.AddComponent<AudioSource>();
		}

		TryPlayBGM();

		// Subscribed after the first play attempt, and this class never unsubscribes.
		SingleInstance<GameSetting>.Instance.SettingChange += onMusicSettingChange;
	}

	void TryPlayBGM(){
		if (SingleInstance<GameSetting>.Instance.MusicOn) {
			audioSource.clip = SingleInstance<SoundManager>.Instance.clipForName(SoundKey.background);
			audioSource.Play();
		}
	}

	void onMusicSettingChange(string changeKey, bool value){
		if(!changeKey.Equals("Music")){
			return;
		}

	 	if(value){
	 		audioSource.clip = SingleInstance<SoundManager>.Instance.clipForName(SoundKey.background);
	 		audioSource.Play();
	 	}else{
	 		if(audioSource.isPlaying){
	 			audioSource.Stop();
	 		}
	 	}
	}
}
