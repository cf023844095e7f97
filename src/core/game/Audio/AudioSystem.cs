using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Core.Game.Audio
{
	/// <summary>
	/// Plays the game's music and sound effects by clip name. Each category has its own volume,
	/// which can fade over time (UpdateSystem advances the fades and frees the voices whose clip
	/// ended) and a mute setting kept in PlayerPrefs. Clips come from the inspector lists, else from
	/// Resources (folder/name).
	/// </summary>
	public class AudioSystem : MonoBehaviour
	{
		/// <summary>
		/// Callers spell the categories in several ways; the names of a category share its value.
		/// </summary>
		public enum ECategory
		{
			Music = 0,
			MUSIC = 0,
			Effect = 1,
			SFX = 1,
			Sfx = 1
		}

		public enum EPlayMode
		{
			OneShot,
			Loop
		}

		/// <summary>
		/// When every effect voice is busy, a High sound takes the oldest voice and a Default one is
		/// not played.
		/// </summary>
		public enum EPriority
		{
			Default,
			High
		}

		private const string MUTE_KEY_PREFIX = "AUDIO_MUTE_";

		[SerializeField] private AudioSource _musicSource;
		[SerializeField] private AudioClip[] _musicClips = new AudioClip[0];
		[SerializeField] private AudioClip[] _effectClips = new AudioClip[0];
		[SerializeField] private string _resourcesFolder = "Audio";
		[SerializeField] private int _maxEffectVoices = 8;

		private class Voice
		{
			public AudioSource source;
			public string clipName;
			public float baseVolume;
			public float endTime;
			public bool loop;
		}

		private class CategoryVolume
		{
			public float current = 1f;
			public float target = 1f;
			public float speed;
		}

		private readonly List<Voice> _voices = new List<Voice>();
		private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
		private readonly Dictionary<ECategory, CategoryVolume> _volumes = new Dictionary<ECategory, CategoryVolume>
		{
			{ ECategory.Music, new CategoryVolume() },
			{ ECategory.Effect, new CategoryVolume() }
		};

		public void Play(string clipName)
		{
			Play(clipName, ECategory.Effect, 1f, EPlayMode.OneShot, EPriority.Default);
		}

		public void Play(string clipName, ECategory category, float volume, EPlayMode playMode, EPriority priority)
		{
			AudioClip clip = FindClip(clipName, category);
			if (clip == null) return;

			if (category == ECategory.Music)
			{
				PlayMusic(clip, volume);
				return;
			}

			Voice voice = TakeVoice(priority);
			if (voice == null) return;

			voice.clipName = clipName;
			voice.baseVolume = volume;
			voice.loop = playMode == EPlayMode.Loop;
			voice.endTime = Time.time + clip.length;
			voice.source.clip = clip;
			voice.source.loop = voice.loop;
			voice.source.volume = volume * GetVolume(ECategory.Effect);
			voice.source.Play();
		}

		/// <summary>
		/// Stops every voice playing that clip, and the music if it is that clip.
		/// </summary>
		public void Stop(string clipName)
		{
			foreach (Voice voice in _voices)
			{
				if (voice.clipName == clipName)
				{
					Release(voice);
				}
			}

			if (_musicSource != null && _musicSource.clip != null && _musicSource.clip.name == clipName)
			{
				_musicSource.Stop();
			}
		}

		public AudioClip FindClip(string clipName)
		{
			return FindClip(clipName, ECategory.Effect);
		}

		public AudioClip FindClip(string clipName, ECategory category)
		{
			string key = category + "/" + clipName;
			if (_clips.TryGetValue(key, out AudioClip clip))
			{
				return clip;
			}

			foreach (AudioClip candidate in category == ECategory.Music ? _musicClips : _effectClips)
			{
				if (candidate != null && candidate.name == clipName)
				{
					clip = candidate;
					break;
				}
			}

			if (clip == null)
			{
				clip = Resources.Load<AudioClip>(_resourcesFolder + "/" + clipName);
			}

			if (clip == null)
			{
				Debug.LogWarning("#Audio# No clip named " + clipName);
				return null;
			}

			_clips[key] = clip;
			return clip;
		}

		public bool IsMute(ECategory category)
		{
			return PlayerPrefs.GetInt(MUTE_KEY_PREFIX + (int)category, 0) == 1;
		}

		/// <summary>
		/// Brings the category's volume to the given value in duration seconds (at once for 0).
		/// </summary>
		public void SetVolume(ECategory category, float volume, float duration)
		{
			CategoryVolume categoryVolume = _volumes[category];
			categoryVolume.target = Mathf.Clamp01(volume);
			if (duration <= 0)
			{
				categoryVolume.current = categoryVolume.target;
				categoryVolume.speed = 0;
			}
			else
			{
				categoryVolume.speed = Mathf.Abs(categoryVolume.target - categoryVolume.current) / duration;
			}

			ApplyVolumes();
		}

		public void PlayRandomMusic()
		{
			if (_musicClips.Length == 0) return;

			PlayMusic(_musicClips[Random.Range(0, _musicClips.Length)], 1f);
		}

		public void UpdateSystem(float deltaTime)
		{
			foreach (CategoryVolume categoryVolume in _volumes.Values)
			{
				categoryVolume.current = Mathf.MoveTowards(categoryVolume.current, categoryVolume.target,
					categoryVolume.speed * deltaTime);
			}

			ApplyVolumes();

			foreach (Voice voice in _voices)
			{
				if (voice.clipName != null && !voice.loop && Time.time >= voice.endTime)
				{
					Release(voice);
				}
			}
		}

		private float GetVolume(ECategory category)
		{
			return IsMute(category) ? 0f : _volumes[category].current;
		}

		private void ApplyVolumes()
		{
			if (_musicSource != null)
			{
				_musicSource.volume = GetVolume(ECategory.Music);
			}

			foreach (Voice voice in _voices)
			{
				if (voice.clipName != null)
				{
					voice.source.volume = voice.baseVolume * GetVolume(ECategory.Effect);
				}
			}
		}

		private void PlayMusic(AudioClip clip, float volume)
		{
			if (_musicSource == null) return;

			_musicSource.clip = clip;
			_musicSource.loop = true;
			_musicSource.volume = volume * GetVolume(ECategory.Music);
			_musicSource.Play();
		}

		private Voice TakeVoice(EPriority priority)
		{
			Voice oldest = null;
			foreach (Voice voice in _voices)
			{
				if (voice.clipName == null) return voice;
				if (oldest == null || voice.endTime < oldest.endTime) oldest = voice;
			}

			if (_voices.Count < _maxEffectVoices)
			{
				var voiceObject = new GameObject("Voice" + _voices.Count);
				voiceObject.transform.SetParent(transform, false);
				var voice = new Voice { source = voiceObject.AddComponent<AudioSource>() };
				_voices.Add(voice);
				return voice;
			}

			if (priority == EPriority.High && oldest != null)
			{
				Release(oldest);
				return oldest;
			}

			return null;
		}

		private static void Release(Voice voice)
		{
			voice.source.Stop();
			voice.source.clip = null;
			voice.clipName = null;
		}
	}
}
