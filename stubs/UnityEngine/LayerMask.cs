// Stand-in for UnityEngine.LayerMask (Unity itself cannot run here): the project's layer names and numbers.
// Unity's built-in layers keep their numbers. The game's own: Military 10 (player units) and
// DefensMilitary 11 (castle units), as the code's masks 1 << 10 and 1 << 11 test them; Obstacle 18,
// the one building layer (14..18) that MoveState treats as blocking without its gate ray (1 << 17).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		private static Dictionary<string, int> _layers;

		public static int NameToLayer(string layerName)
		{
			if (_layers == null)
			{
				_layers = new Dictionary<string, int>();
				_layers["Default"] = 0;
				_layers["TransparentFX"] = 1;
				_layers["Ignore Raycast"] = 2;
				_layers["Water"] = 4;
				_layers["UI"] = 5;
				_layers["Military"] = 10;
				_layers["DefensMilitary"] = 11;
				_layers["Obstacle"] = 18;
			}
			int layer;
			if (layerName != null && _layers.TryGetValue(layerName, out layer))
				return layer;
			return -1;
		}
	}
}
