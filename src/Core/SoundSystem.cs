using UnityEngine;

namespace UnityGame.Core
{
	/// <summary>
	/// BGM and SE playback. Clips are set in the scene and played by index; BGM fades are stepped
	/// every frame in UpdateBgm, and SE channels are freed in UpdateSe once their clip has ended.
	/// </summary>
	public class SoundSystem : MonoBehaviour
	{
		[SerializeField] private AudioClip[] _BgmClips = new AudioClip[0];
		[SerializeField] private AudioClip[] _SeClips = new AudioClip[0];
		[SerializeField] private int _SeChannelNum = 8;
		[SerializeField] private float _BgmVolume = 1f;
		[SerializeField] private float _SeVolume = 1f;

		private static SoundSystem _Instance;

		/// <summary>
		/// One BGM channel fades in while the other fades out.
		/// </summary>
		private class BgmChannel
		{
			public AudioSource Source;
			public int Id = -1;
			public float Target;
			public float Speed;
		}

		private BgmChannel[] _Bgm;
		private int _BgmCurrent;
		private bool _IsPauseBgm;

		private AudioSource[] _Se;
		private int[] _SeIds;
		private int _SeNext;

		public static SoundSystem Instance
		{
			get
			{
				if (_Instance == null)
				{
					_Instance = FindObjectOfType<SoundSystem>();
				}
				// A destroyed instance is handed out as a real null, so callers' ?. skip it.
				return _Instance == null ? null : _Instance;
			}
		}

		#region Awake, Update, etc...
		protected virtual void Awake()
		{
			_Bgm = new BgmChannel[2];
			for (int i = 0; i < _Bgm.Length; i++)
			{
				_Bgm[i] = new BgmChannel { Source = gameObject.AddComponent<AudioSource>() };
				_Bgm[i].Source.loop = true;
				_Bgm[i].Source.volume = 0f;
			}

			_Se = new AudioSource[Mathf.Max(1, _SeChannelNum)];
			_SeIds = new int[_Se.Length];
			for (int i = 0; i < _Se.Length; i++)
			{
				_Se[i] = gameObject.AddComponent<AudioSource>();
				_Se[i].loop = false;
				_SeIds[i] = -1;
			}

			if (_Instance != null && _Instance != this)
			{
				Destroy(gameObject);
				return;
			}
			_Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		private void Update()
		{
			UpdateBgm();
			UpdateSe();
		}

		private void OnDestroy()
		{
			if (_Instance == this)
			{
				_Instance = null;
			}
		}
		#endregion

		#region BGM
		/// <summary>
		/// Moves each BGM channel's volume toward its target; a channel faded out to zero stops.
		/// </summary>
		protected virtual void UpdateBgm()
		{
			if (_IsPauseBgm)
			{
				return;
			}

			foreach (BgmChannel ch in _Bgm)
			{
				if (ch.Id < 0)
				{
					continue;
				}

				float volume = ch.Source.volume;
				float step = ch.Speed * Time.deltaTime;
				ch.Source.volume = volume < ch.Target ? Mathf.Min(volume + step, ch.Target) : Mathf.Max(volume - step, ch.Target);
				if (ch.Target <= 0f && ch.Source.volume <= 0f)
				{
					ch.Source.Stop();
					ch.Source.clip = null;
					ch.Id = -1;
				}
			}
		}

		/// <summary>
		/// Fades the clip of id in over sec and fades out the one playing; the clip already playing
		/// goes on. An id with no clip (such as -1) fades the BGM out and plays nothing.
		/// </summary>
		public void PlayBgm(int id, float sec)
		{
			BgmChannel current = _Bgm[_BgmCurrent];
			if (current.Id == id && id >= 0)
			{
				FadeBgm(current, _BgmVolume, sec);
				return;
			}

			FadeBgm(current, 0f, sec);
			if (id < 0 || id >= _BgmClips.Length || _BgmClips[id] == null)
			{
				return;
			}

			_BgmCurrent = (_BgmCurrent + 1) % _Bgm.Length;
			BgmChannel next = _Bgm[_BgmCurrent];
			next.Id = id;
			next.Source.clip = _BgmClips[id];
			next.Source.volume = 0f;
			next.Source.Play();
			if (_IsPauseBgm)
			{
				next.Source.Pause();
			}
			FadeBgm(next, _BgmVolume, sec);
		}

		/// <summary>
		/// Fades out over sec every channel playing the BGM of id.
		/// </summary>
		public void StopBgm(int id, float sec)
		{
			foreach (BgmChannel ch in _Bgm)
			{
				if (ch.Id == id)
				{
					FadeBgm(ch, 0f, sec);
				}
			}
		}

		private void FadeBgm(BgmChannel ch, float target, float sec)
		{
			if (ch.Id < 0)
			{
				return;
			}

			ch.Target = target;
			float distance = Mathf.Abs(target - ch.Source.volume);
			// A zero time reaches the target on the next step.
			ch.Speed = sec > 0f ? Mathf.Max(distance, 0.0001f) / sec : float.MaxValue;
		}

		public void PauseBgm()
		{
			_IsPauseBgm = true;
			foreach (BgmChannel ch in _Bgm)
			{
				ch.Source.Pause();
			}
		}

		public void ResumeBgm()
		{
			_IsPauseBgm = false;
			foreach (BgmChannel ch in _Bgm)
			{
				ch.Source.UnPause();
			}
		}
		#endregion

		#region SE
		/// <summary>
		/// Frees each channel whose clip has ended.
		/// </summary>
		protected virtual void UpdateSe()
		{
			for (int i = 0; i < _Se.Length; i++)
			{
				if (_SeIds[i] >= 0 && !_Se[i].isPlaying)
				{
					_SeIds[i] = -1;
				}
			}
		}

		/// <summary>
		/// Plays the SE of id on a free channel (the oldest one when all are busy) and returns the
		/// channel index, or -1 when id has no clip.
		/// </summary>
		public int PlaySe(int id)
		{
			if (id < 0 || id >= _SeClips.Length || _SeClips[id] == null)
			{
				return -1;
			}

			int index = -1;
			for (int i = 0; i < _Se.Length; i++)
			{
				int n = (_SeNext + i) % _Se.Length;
				if (!_Se[n].isPlaying)
				{
					index = n;
					break;
				}
			}
			if (index < 0)
			{
				index = _SeNext;
			}
			_SeNext = (index + 1) % _Se.Length;

			_Se[index].Stop();
			_Se[index].clip = _SeClips[id];
			_Se[index].volume = _SeVolume;
			_Se[index].Play();
			_SeIds[index] = id;
			return index;
		}

		/// <summary>
		/// Stops channel index if it plays id; with a negative index, every channel playing id.
		/// </summary>
		public void StopSe(int id, int index)
		{
			for (int i = 0; i < _Se.Length; i++)
			{
				if ((index < 0 || i == index) && _SeIds[i] == id)
				{
					_Se[i].Stop();
					_SeIds[i] = -1;
				}
			}
		}

		public bool IsPlayingSe(int id, int index)
		{
			if (index < 0 || index >= _Se.Length)
			{
				return false;
			}
			return _SeIds[index] == id && _Se[index].isPlaying;
		}
		#endregion

		/// <summary>
		/// false mutes; the sounds go on playing silently.
		/// </summary>
		public void SetSoundSetting(bool se, bool bgm)
		{
			foreach (AudioSource s in _Se)
			{
				s.mute = !se;
			}
			foreach (BgmChannel ch in _Bgm)
			{
				ch.Source.mute = !bgm;
			}
		}
	}
}
