// Stand-in for the game engine's physics (not served by any registry): axis-aligned box colliders,
// rigidbodies that move by their velocity (no gravity), trigger enter and exit messages, and rays
// against boxes on layers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds()
		{
			Vector3 s = Vector3.Scale(size, transform.lossyScale);
			return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Only velocity moves a body here, with no gravity, mass or collision response, whereas a
		/// Unity Rigidbody falls under gravity by default.
		/// </summary>
		public Vector3 velocity;
	}

	public struct LayerMask
	{
		// The project's layer names.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "Team1", "Team2", "Flor", "IceCream" };
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Clear() { touching.Clear(); }

		static bool Live(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy && !c.gameObject.prefab; }
		static List<Collider> Colliders() { return Host.Live().SelectMany(g => g.GetComponents(typeof(Collider))).Cast<Collider>().Where(Live).ToList(); }

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
		}

		internal static void Step()
		{
			foreach (var body in Host.Live().Select(g => g.rigidbody).Where(b => b).ToList())
				body.transform.position += body.velocity * Time.deltaTime;
			List<Collider> colliders = Colliders();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && (a.rigidbody || b.rigidbody) && Overlap(a.WorldBounds(), b.WorldBounds()))
						now.Add((a, b));
				}
			var previous = touching;
			touching = now;
			foreach (var pair in now.Where(p => !previous.Contains(p)).ToList())
				Message(pair, "OnTriggerEnter");
			foreach (var pair in previous.Where(p => !now.Contains(p) && Live(p.Item1) && Live(p.Item2)).ToList())
				Message(pair, "OnTriggerExit");
		}

		// On both objects' behaviours, each told of the other collider.
		static void Message((Collider, Collider) pair, string message)
		{
			Message(pair.Item1, pair.Item2, message);
			Message(pair.Item2, pair.Item1, message);
		}

		static void Message(Collider to, Collider other, string message)
		{
			foreach (var b in to.gameObject.GetComponents(typeof(MonoBehaviour)).Cast<MonoBehaviour>())
				if (other)
					Host.Send(b, message, other);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }

		// The nearest box on a layer in the mask; a ray that starts inside a box does not hit it.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Bounds b = c.WorldBounds();
				float enter = 0, exit = float.MaxValue;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = ray.origin[axis], d = ray.direction[axis], lo = b.min[axis], hi = b.max[axis];
					if (Mathf.Abs(d) < 1e-8f)
						miss = o < lo || o > hi;
					else
					{
						float t1 = (lo - o) / d, t2 = (hi - o) / d;
						enter = Mathf.Max(enter, Mathf.Min(t1, t2));
						exit = Mathf.Min(exit, Mathf.Max(t1, t2));
						miss = enter > exit;
					}
				}
				bool inside = b.min.x < ray.origin.x && ray.origin.x < b.max.x && b.min.y < ray.origin.y && ray.origin.y < b.max.y && b.min.z < ray.origin.z && ray.origin.z < b.max.z;
				if (!miss && !inside && enter <= distance && enter < best)
				{
					best = enter;
					hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(enter), distance = enter };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
