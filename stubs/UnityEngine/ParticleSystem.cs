// Stand-in for UnityEngine.ParticleSystem (Unity itself cannot run here): nothing is drawn or kept.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}
