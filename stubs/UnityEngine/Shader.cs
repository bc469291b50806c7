// Stand-in for UnityEngine.Shader (Unity itself cannot run here): a named placeholder.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}
}
