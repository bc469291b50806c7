// Stand-in for UnityEngine.AudioClip and AudioSource (Unity itself cannot run here): no sound, only the settings are kept.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		private bool _playing;

		public bool isPlaying { get { return _playing; } }

		public void Play()
		{
			_playing = true;
		}

		public void Stop()
		{
			_playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}
	}
}
