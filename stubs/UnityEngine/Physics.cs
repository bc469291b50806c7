// Stand-in for UnityEngine.Physics (Unity itself cannot run here).
// The queries scan the enabled colliders of the live active objects, with the shapes of Collider.cs;
// like Unity 4 they also find triggers. StepFrame is not Unity's API: the engine loop calls it once a
// frame after Update and the coroutines, to move rigidbodies and send the collider messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		// Every layer but Ignore Raycast.
		const int DefaultRaycastLayers = ~(1 << 2);

		static HashSet<Contact> _contacts = new HashSet<Contact>();
		static GameObject _mouseTarget;

		public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		// The nearest hit within maxDistance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = Cast(origin, direction, maxDistance, layerMask);
			hitInfo = new RaycastHit();
			for (int i = 0; i < hits.Length; i++)
			{
				if (i == 0 || hits[i].distance < hitInfo.distance)
					hitInfo = hits[i];
			}
			return hits.Length > 0;
		}

		// Every collider the ray enters within maxDistance, in no particular order.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, maxDistance, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				if (c.TouchesSphere(position, radius))
					found.Add(c);
			}
			return found.ToArray();
		}

		static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero)
				return hits.ToArray();
			foreach (Collider c in Colliders(layerMask))
			{
				float d;
				if (c.RayHit(origin, dir, out d) && d <= maxDistance)
					hits.Add(new RaycastHit(c, origin + dir * d, d));
			}
			return hits.ToArray();
		}

		// The enabled colliders on live active objects whose layer is in the mask, in object order.
		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			for (int i = 0; i < Engine.colliders.Count; i++)
			{
				Collider c = Engine.colliders[i];
				if (c.destroyed || !c.enabled || (layerMask & (1 << c.go.layer)) == 0 || !c.go.activeInHierarchy)
					continue;
				list.Add(c);
			}
			return list;
		}

		// What stops a CharacterController: solid colliders without a Rigidbody, other controllers
		// and the mover's own object excepted.
		internal static List<Bounds> StaticBoxes(GameObject mover)
		{
			List<Bounds> list = new List<Bounds>();
			foreach (Collider c in Colliders(~0))
			{
				if (!c.isTrigger && !(c is CharacterController) && c.gameObject != mover && c.GetComponent<Rigidbody>() == null)
					list.Add(c.bounds);
			}
			return list;
		}

		internal static void StepFrame()
		{
			MoveBodies();
			MouseEvents();
			UIDragEvents.StepFrame();
		}

		// Rigidbodies fall by gravity and move by their velocity in steps no longer than half their
		// smallest collider, so nothing thin is passed through; a body stops at the step where it
		// first touches a solid collider. Nothing pushes back: the receiver of OnCollisionEnter decides.
		// A kinematic body does not move and only reports triggers.
		static void MoveBodies()
		{
			// Made when the first active body needs it; nothing changes the colliders before that.
			List<Collider> all = null;
			HashSet<Contact> now = new HashSet<Contact>();
			for (int i = 0; i < Engine.objects.Count; i++)
			{
				GameObject g = Engine.objects[i];
				Rigidbody body = g ? g.GetComponent<Rigidbody>() : null;
				if (body == null || !g.activeInHierarchy)
					continue;
				if (all == null)
					all = Colliders(~0);
				if (body.isKinematic)
				{
					Touch(body, all, now);
					continue;
				}
				if (body.useGravity)
					body.velocity = body.velocity + gravity * Time.deltaTime;
				Vector3 move = body.velocity * Time.deltaTime;
				float part = float.PositiveInfinity;
				foreach (Collider c in g.GetComponents<Collider>())
				{
					Vector3 e = c.bounds.extents;
					part = Mathf.Min(part, Mathf.Max(0.01f, Mathf.Min(e.x, Mathf.Min(e.y, e.z))));
				}
				int steps = Math.Min(50, Math.Max(1, (int)Math.Ceiling(move.magnitude / part)));
				for (int s = 0; s < steps; s++)
				{
					g.transform.position = g.transform.position + move / steps;
					if (Touch(body, all, now))
						break;
				}
			}
			foreach (Contact t in now)
			{
				if (_contacts.Contains(t))
					continue;
				if (t.a.isTrigger || t.b.isTrigger)
				{
					t.a.gameObject.SendMessage("OnTriggerEnter", t.b);
					t.b.gameObject.SendMessage("OnTriggerEnter", t.a);
				}
				else
				{
					t.a.gameObject.SendMessage("OnCollisionEnter", new Collision());
					t.b.gameObject.SendMessage("OnCollisionEnter", new Collision());
				}
			}
			_contacts = now;
		}

		// Adds the body's contacts; true when one of them is a new solid contact.
		static bool Touch(Rigidbody body, List<Collider> all, HashSet<Contact> now)
		{
			bool hit = false;
			foreach (Collider mine in body.GetComponents<Collider>())
			{
				if (!mine.enabled)
					continue;
				foreach (Collider other in all)
				{
					if (other.gameObject == body.gameObject || !mine.Touches(other))
						continue;
					bool trigger = mine.isTrigger || other.isTrigger;
					if (body.isKinematic && !trigger)
						continue;
					Contact t = new Contact(mine, other);
					if (now.Add(t) && !trigger && !_contacts.Contains(t))
						hit = true;
				}
			}
			return hit;
		}

		// OnMouseDown goes to the object whose collider is under the pointer when button 0 goes down,
		// then OnMouseDrag each frame while it is held and OnMouseUp when it is released.
		static void MouseEvents()
		{
			if (Input.GetMouseButtonDown(0))
			{
				_mouseTarget = UnderPointer();
				if (_mouseTarget != null)
					_mouseTarget.SendMessage("OnMouseDown");
			}
			else if (Input.GetMouseButton(0) && _mouseTarget)
				_mouseTarget.SendMessage("OnMouseDrag");
			if (Input.GetMouseButtonUp(0) && _mouseTarget)
			{
				GameObject target = _mouseTarget;
				_mouseTarget = null;
				target.SendMessage("OnMouseUp");
			}
		}

		// The object whose collider the main camera sees nearest under the pointer (Ignore Raycast
		// left out), or null. Both the mouse messages and UIDragEvents take it at a press; each asks
		// for itself, as OnMouseDown may change what the second one sees.
		internal static GameObject UnderPointer()
		{
			Camera cam = Camera.main;
			RaycastHit hit;
			if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, cam.farClipPlane, DefaultRaycastLayers))
				return hit.collider.gameObject;
			return null;
		}

		// A pair of touching colliders, either way round.
		class Contact
		{
			public Collider a;
			public Collider b;

			public Contact(Collider a, Collider b)
			{
				this.a = a;
				this.b = b;
			}

			public override bool Equals(object other)
			{
				Contact t = other as Contact;
				return t != null && (ReferenceEquals(a, t.a) && ReferenceEquals(b, t.b) || ReferenceEquals(a, t.b) && ReferenceEquals(b, t.a));
			}

			public override int GetHashCode()
			{
				return a.GetHashCode() ^ b.GetHashCode();
			}
		}
	}
}
