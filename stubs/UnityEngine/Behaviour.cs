// Stand-in for UnityEngine.Behaviour (Unity itself cannot run here).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		// Lifecycle state kept by Engine: Awake done, OnEnable delivered (and not yet undone by OnDisable).
		internal bool awoken;
		internal bool onEnabled;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				Engine.Sync(this);
			}
		}
	}
}
