// Stand-in for UnityEngine.BoxCollider (Unity itself cannot run here); shape rules in Collider.cs.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), AbsScale(size, transform.lossyScale)); }
		}
	}
}
