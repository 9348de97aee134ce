/*
 * Plays coin sounds from small pools of serialized AudioSources and registers itself as the shared
 * instance in Awake.
 */
using UnityEngine;

public class CoinSoundControl : SingleInstance<CoinSoundControl>
{
	#region unity function
	void Awake()
	{
		SingleInstance<CoinSoundControl>.Instance = this;
	}

	[SerializeField]
	private AudioSource[] coinAudio;
	
	[SerializeField]
	private AudioSource[] coinDoneAudio;

	/// <summary>
	/// The sound setting is checked when the request is made, not when the delayed Invoke fires.
	/// </summary>
	public void PlayCoinSound(float delay = 0)
	{
		if (!SingleInstance<GameSetting>.Instance.SoundOn)
			return;
		Invoke("PlayCoinAudio",delay);
	}

	private void PlayCoinAudio()
	{
		// Uses the first idle source so that overlapping coins can sound together; if every source
		// is busy, the sound is skipped.
		for (int i = 0; i < coinAudio.Length; i++) {
			if (!coinAudio[i].isPlaying)
			{
				coinAudio[i].Play();
				break;
			}
		}
	}

	public void PlayCoinDoneSound(float delay = 0)
	{
		if (!SingleInstance<GameSetting>.Instance.SoundOn)
			return;
		Invoke("PlayCoinDoneAudio",delay);
	}

	private void PlayCoinDoneAudio()
	{
		for (int i = 0; i < coinDoneAudio.Length; i++) {
			if (!coinDoneAudio[i].isPlaying)
			{
				coinDoneAudio[i].Play();
				break;
			}
		}
	}
	#endregion
}
