// Stand-in for UnityEngine.Material (Unity itself cannot run here): nothing is drawn; the settings are
// kept, except the shader, which nothing reads.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1f, 1f);

		public Material()
		{
		}

		public Material(Shader shader)
		{
		}
	}
}
