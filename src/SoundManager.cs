using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The component of the prefab Prefabs/SoundManager. Each scene's music loops on its own
/// AudioSource; effects play through one more. The clips are blank placeholders named after the
/// scene or the effect. Nothing starts while the sound setting is off.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	private class BGM
	{
		public AudioSource source;
		public bool isFading;
		public float startVolume;
		public float targetVolume;
		public float fadeTime;
		public float passTime;
	}

	private Dictionary<eSceneType, BGM> m_bgmDic = new Dictionary<eSceneType, BGM>();
	private Dictionary<eEffectSoundType, AudioClip> m_effectDic = new Dictionary<eEffectSoundType, AudioClip>();
	private AudioSource m_effectSource;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);

		// Cutscene shares the Loading scene's value, so it gets the same music.
		foreach (eSceneType type in Enum.GetValues(typeof(eSceneType)))
		{
			if (m_bgmDic.ContainsKey(type))
			{
				continue;
			}
			BGM bgm = new BGM();
			bgm.source = gameObject.AddComponent<AudioSource>();
			bgm.source.clip = AudioClip.Create(type.ToString(), 44100, 1, 44100, false);
			bgm.source.loop = true;
			m_bgmDic.Add(type, bgm);
		}

		m_effectSource = gameObject.AddComponent<AudioSource>();
		foreach (eEffectSoundType type in Enum.GetValues(typeof(eEffectSoundType)))
		{
			m_effectDic[type] = AudioClip.Create(type.ToString(), 44100, 1, 44100, false);
		}
	}

	private void Update()
	{
		foreach (BGM bgm in m_bgmDic.Values)
		{
			if (!bgm.isFading)
			{
				continue;
			}
			bgm.passTime += Time.deltaTime;
			float t = bgm.fadeTime > 0f ? bgm.passTime / bgm.fadeTime : 1f;
			bgm.source.volume = Mathf.Lerp(bgm.startVolume, bgm.targetVolume, t);
			bgm.isFading = t < 1f;
		}
	}

	public void PlayBGM(eSceneType type)
	{
		if (!Singleton<GameManager>.instance.settingSound)
		{
			return;
		}
		BGM bgm = m_bgmDic[type];
		bgm.isFading = false;
		bgm.source.volume = 1f;
		bgm.source.Play();
	}

	public void StopBGM(eSceneType type)
	{
		BGM bgm = m_bgmDic[type];
		bgm.isFading = false;
		bgm.source.Stop();
	}

	/// <summary>Fades the scene's music from its current volume to targetVolume over the given seconds.</summary>
	public void StartVolumeDownBGM(eSceneType type, float targetVolume, float time)
	{
		BGM bgm = m_bgmDic[type];
		bgm.isFading = true;
		bgm.startVolume = bgm.source.volume;
		bgm.targetVolume = targetVolume;
		bgm.fadeTime = time;
		bgm.passTime = 0f;
	}

	public void PlayEffect(eEffectSoundType type)
	{
		if (!Singleton<GameManager>.instance.settingSound)
		{
			return;
		}
		m_effectSource.PlayOneShot(m_effectDic[type]);
	}
}
