// Stand-in for Unity's audio (UnityEngine): blank clips with a length, sources that keep play state on the scaled clock; no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		// Host only: a blank clip of the given length.
		public static AudioClip Create(string name, float lengthSec) => new AudioClip { name = name, length = lengthSec };
	}

	// A non-looping clip stops after clip.length seconds of Time.time.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		bool _Playing, _Paused;
		float _StartTime, _PausedAt;

		float Elapsed => _Paused ? _PausedAt : Time.time - _StartTime;

		public bool isPlaying =>
			(_Playing && !_Paused && clip != null && (loop || Elapsed < clip.length));

		public float time
		{
			get => !_Playing || clip == null || clip.length <= 0 ? 0 : loop ? Elapsed % clip.length : Mathf.Min(Elapsed, clip.length);
			set { if (_Paused) _PausedAt = value; else _StartTime = Time.time - value; }
		}

		public void Play()
		{
			_Playing = clip != null;
			_Paused = false;
			_StartTime = Time.time;
		}

		public void Stop() { _Playing = false; _Paused = false; }

		public void Pause()
		{
			if (!_Playing || _Paused) return;
			_PausedAt = Elapsed;
			_Paused = true;
		}

		public void UnPause()
		{
			if (!_Paused) return;
			_StartTime = Time.time - _PausedAt;
			_Paused = false;
		}
	}
}
