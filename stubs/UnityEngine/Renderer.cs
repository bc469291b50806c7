// Stand-in for UnityEngine.Renderer and MeshRenderer (Unity itself cannot run here): nothing is drawn.
// As in Unity, reading material or materials first gives the renderer its own copies of the shared
// materials; sharedMaterial reads and swaps the first slot without copying.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		private Material[] _materials = new Material[0];
		private bool _ownCopies;

		public Material[] materials
		{
			get
			{
				MakeOwnCopies();
				return (Material[])_materials.Clone();
			}
		}

		public Material material
		{
			get
			{
				MakeOwnCopies();
				return _materials.Length > 0 ? _materials[0] : null;
			}
			set { SetFirst(value); }
		}

		public Material sharedMaterial
		{
			get { return _materials.Length > 0 ? _materials[0] : null; }
			set { SetFirst(value); }
		}

		void SetFirst(Material value)
		{
			if (_materials.Length == 0)
				_materials = new Material[1];
			_materials[0] = value;
		}

		void MakeOwnCopies()
		{
			if (_ownCopies)
				return;
			_ownCopies = true;
			for (int i = 0; i < _materials.Length; i++)
			{
				if (_materials[i] != null)
					_materials[i] = (Material)_materials[i].CopyAsset();
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
