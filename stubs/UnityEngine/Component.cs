// Stand-in for UnityEngine.Component (Unity itself cannot run here).
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Component, it has no tag, CompareTag or SendMessage members.
	/// </summary>
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		// Unity 4 shortcuts.
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
	}
}
