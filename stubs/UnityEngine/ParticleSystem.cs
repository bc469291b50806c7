// Stand-in for UnityEngine.ParticleSystem (Unity itself cannot run here): nothing is drawn, only whether it plays is kept.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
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
	}
}
