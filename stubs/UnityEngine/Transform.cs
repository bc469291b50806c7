// Stand-in for UnityEngine.Transform (Unity itself cannot run here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform>();
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentValue == null ? _localPosition : parentValue.TransformPoint(_localPosition); }
			set { _localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? _localRotation : parentValue.rotation * _localRotation; }
			set { _localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentValue == null ? _localScale : Vector3.Scale(parentValue.lossyScale, _localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Setting the parent keeps the world position, rotation and scale, as Unity's `parent =` does.
		public Transform parent
		{
			get { return parentValue; }
			set
			{
				if (value == parentValue)
					return;
				for (Transform t = value; t != null; t = t.parentValue)
				{
					if (t == this)
						return;
				}
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if (parentValue != null)
					parentValue.children.Remove(this);
				parentValue = value;
				if (value != null)
				{
					value.children.Add(this);
					Vector3 ps = value.lossyScale;
					_localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				}
				else
					_localScale = s;
				position = p;
				rotation = r;
				Engine.SyncTree(this);
			}
		}

		// Parents without keeping world values; used when building objects.
		internal void Attach(Transform p)
		{
			parentValue = p;
			p.children.Add(this);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			// An index outside the children makes List throw ArgumentOutOfRangeException. Unity
			// throws its own out-of-bounds exception instead.
			return children[index];
		}

		// A child name or a path "a/b" below this transform, inactive children included.
		public Transform Find(string name)
		{
			Transform t = this;
			string[] parts = name.Split('/');
			for (int i = 0; i < parts.Length && t != null; i++)
			{
				Transform found = null;
				for (int k = 0; k < t.children.Count; k++)
				{
					if (t.children[k].name == parts[i])
					{
						found = t.children[k];
						break;
					}
				}
				t = found;
			}
			return t;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero)
				rotation = Quaternion.LookRotation(d);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return parentValue == null ? v : parentValue.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentValue != null)
				p = parentValue.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(_localRotation) * (p - _localPosition);
			return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// Walks a copy of the direct children, so destroying or moving them inside the loop is safe.
		public IEnumerator GetEnumerator()
		{
			// Unity's enumerator reads the live child list by index rather than a snapshot.
			return children.ToArray().GetEnumerator();
		}
	}
}
