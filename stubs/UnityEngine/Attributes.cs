// Stand-in for UnityEngine's inspector attributes HideInInspector and SerializeField (Unity itself cannot run here).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	// A non-public field marked so is copied by Instantiate and may be set from prefab text.
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
