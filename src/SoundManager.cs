using UnityEngine;

/// <summary>
/// Plays the game's sound on AudioSources it adds to its own object: one for BGM, one for sound
/// effects and one for voices. Volumes come from VolumeManager when a sound starts.
/// </summary>
public class SoundManager : SingleMonoBehaviour<SoundManager>
{
	private AudioSource mBGMSource;
	private AudioSource mSESource;
	private AudioSource mVoiceSource;

	protected override void Awake()
	{
		base.Awake();
		mBGMSource = gameObject.AddComponent<AudioSource>();
		mBGMSource.loop = true;
		mSESource = gameObject.AddComponent<AudioSource>();
		mVoiceSource = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Loops clip. The BGM already playing goes on without restarting, since every page asks for
	/// its BGM each time it is shown.
	/// </summary>
	public void PlayBGM(AudioClip clip)
	{
		if (mBGMSource.clip == clip && mBGMSource.isPlaying)
		{
			return;
		}
		mBGMSource.clip = clip;
		mBGMSource.volume = SingleMonoBehaviour<VolumeManager>.GetInstance().GetValue(VolumeType.BGM);
		mBGMSource.Play();
	}

	/// <summary>
	/// A voice; it replaces the voice playing.
	/// </summary>
	public void Play(AudioClip clip, VolumeType type)
	{
		mVoiceSource.clip = clip;
		mVoiceSource.volume = SingleMonoBehaviour<VolumeManager>.GetInstance().GetValue(type);
		mVoiceSource.Play();
	}

	/// <summary>
	/// A sound effect. With isOneShot it plays over the effects already playing; otherwise it
	/// replaces them.
	/// </summary>
	public void PlaySE(AudioClip clip, VolumeType type, bool isOneShot)
	{
		float volume = SingleMonoBehaviour<VolumeManager>.GetInstance().GetValue(type);
		if (isOneShot)
		{
			mSESource.PlayOneShot(clip, volume);
		}
		else
		{
			mSESource.clip = clip;
			mSESource.volume = volume;
			mSESource.Play();
		}
	}

	/// <summary>
	/// Stops the voice (the character falls silent); BGM and effects go on.
	/// </summary>
	public void Stop()
	{
		mVoiceSource.Stop();
	}

	/// <summary>
	/// Silences everything before an ad plays.
	/// </summary>
	public void StopBeforeAD()
	{
		mBGMSource.Stop();
		mSESource.Stop();
		mVoiceSource.Stop();
	}

	/// <summary>
	/// Starts the BGM again after an ad.
	/// </summary>
	public void ResumeAfterAD()
	{
		mBGMSource.Play();
	}
}
