using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the BGM, sound effects and voices on the "SoundManager" object with the player's volumes.
/// Clips come from Resources "Sound/BGM/", "Sound/SE/" and the voice bundles named by s_ab_voices;
/// a clip that is not there is not played.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum eSEName
	{
		ok, cancel, curtain, check, discover, failed_gudetama, smoke1, popup_open_item, Use_usefullItem,
		eategg_get_point, put_egg, tap_nisetama, Finish_Now, egg_fall, drumroll_A, MaxComboSuccess,
	}

	const string BGM_PATH = "Sound/BGM/";
	const string SE_PATH = "Sound/SE/";
	const string VOICE_AB_PATH = "Sound/Voice/";

	AudioSource mBgm;
	readonly Dictionary<string, AudioSource> mSes = new Dictionary<string, AudioSource>();
	readonly Dictionary<string, AudioSource> mVoices = new Dictionary<string, AudioSource>();
	readonly Dictionary<string, AudioClip> mVoiceClips = new Dictionary<string, AudioClip>();
	float mBgmVolume = 1f, mSeVolume = 1f, mVoiceVolume = 1f;

	public void Init()
	{
		if (mBgm == null) {
			mBgm = gameObject.AddComponent<AudioSource>();
			mBgm.loop = true;
		}
	}

	public void SetVolumes(float bgm, float se, float voice)
	{
		mBgmVolume = bgm;
		mSeVolume = se;
		mVoiceVolume = voice;
		SetBGMVolume(bgm);
		foreach (AudioSource s in mSes.Values) s.volume = se;
		foreach (AudioSource s in mVoices.Values) s.volume = voice;
	}

	/// <summary>Sets the playing BGM's volume only (lowered while a voice plays); SetVolumes keeps the setting.</summary>
	public void SetBGMVolume(float volume)
	{
		Init();
		mBgm.volume = volume;
	}

	public void PlayBGM(string name)
	{
		Init();
		AudioClip clip = Resources.Load<AudioClip>(BGM_PATH + name);
		if (mBgm.clip == clip && mBgm.isPlaying) return;
		mBgm.Stop();
		mBgm.clip = clip;
		mBgm.volume = mBgmVolume;
		mBgm.Play();
	}

	/// <summary>Plays a sound effect; isStopSame restarts the one already playing under that name.</summary>
	public void PlaySE(string name, bool isLoop = false, bool isStopSame = true)
	{
		AudioClip clip = Resources.Load<AudioClip>(SE_PATH + name);
		if (clip == null) return;
		AudioSource source;
		if (!mSes.TryGetValue(name, out source)) {
			source = gameObject.AddComponent<AudioSource>();
			mSes[name] = source;
		}
		source.clip = clip;
		source.loop = isLoop;
		source.volume = mSeVolume;
		if (isStopSame) {
			source.Stop();
			source.Play();
		} else {
			source.PlayOneShot(clip);
		}
	}

	public void StopSE(string name)
	{
		AudioSource source;
		if (mSes.TryGetValue(name, out source)) source.Stop();
	}

	/// <summary>Plays the voice with this id; false when its clip is not there.</summary>
	public bool PlayVoice(string voice_id, bool isLoop = false)
	{
		AudioClip clip = LoadVoice(voice_id);
		if (clip == null) return false;
		AudioSource source;
		if (!mVoices.TryGetValue(voice_id, out source)) {
			source = gameObject.AddComponent<AudioSource>();
			mVoices[voice_id] = source;
		}
		source.clip = clip;
		source.loop = isLoop;
		source.volume = mVoiceVolume;
		source.Play();
		return true;
	}

	public void StopVoice(string voice_id)
	{
		AudioSource source;
		if (voice_id != null && mVoices.TryGetValue(voice_id, out source)) source.Stop();
	}

	public bool isNowPlayingVoices(string voice_id)
	{
		AudioSource source;
		return voice_id != null && mVoices.TryGetValue(voice_id, out source) && source.isPlaying;
	}

	/// <summary>Loads the voices of an egg ahead of its lines; isClear drops the voices loaded before.</summary>
	public void SetEggSerifVoice(int egg_id, bool isClear)
	{
		if (isClear) mVoiceClips.Clear();
		s_egg.Record egg = StaticDataLoader.GetEggDataById(egg_id);
		if (egg == null) return;
		foreach (int id in new int[] { egg.unique_voice, egg.unique_rare_voice, egg.voice_morning, egg.voice_day, egg.voice_night }) {
			if (id > 0) LoadVoice(id.ToString());
		}
	}

	AudioClip LoadVoice(string voice_id)
	{
		AudioClip clip;
		if (mVoiceClips.TryGetValue(voice_id, out clip) && clip != null) return clip;
		string file = StaticDataLoader.GetABVoiceFileNameById(voice_id);
		clip = file == null ? null : ABLoader.Load<AudioClip>(VOICE_AB_PATH + file, voice_id);
		mVoiceClips[voice_id] = clip;
		return clip;
	}
}
