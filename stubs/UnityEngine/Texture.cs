// Stand-in for UnityEngine.Texture and Texture2D (Unity itself cannot run here): placeholders with no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}
}
