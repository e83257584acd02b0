// Stand-in for the Unity engine: colliders and ray casts, as a 2D box test on x/y over the scene's active colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		/// <summary>The box in local space that the ray test uses.</summary>
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
		public Bounds bounds
		{
			get
			{
				Bounds b = LocalBox;
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
			}
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		internal override Bounds LocalBox { get { return new Bounds(center, new Vector3(radius * 2, height, radius * 2)); } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Vector2 textureCoord { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>All layers but Ignore Raycast, as Unity's default.</summary>
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, ~4); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (var go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					if (!c.enabled) continue;
					Bounds b = c.bounds;
					Vector3 min = b.min, max = b.max, o = ray.origin;
					float w = Mathf.Abs(max.x - min.x), h = Mathf.Abs(max.y - min.y);
					float u = w == 0 ? 0 : (o.x - Mathf.Min(min.x, max.x)) / w, v = h == 0 ? 0 : (o.y - Mathf.Min(min.y, max.y)) / h;
					if (u < 0 || u > 1 || v < 0 || v > 1) continue;
					// The distance is only the z gap from the ray origin to the box centre. The
					// ray's direction is ignored, so boxes behind the origin are hit too, unlike
					// Unity's true 3D ray test.
					float d = Mathf.Abs(b.center.z - o.z);
					if (d <= distance) hits.Add(new RaycastHit { collider = c, point = new Vector3(o.x, o.y, b.center.z), distance = d, textureCoord = new Vector2(u, v) });
				}
			}
			return hits.OrderBy(x => x.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			var all = RaycastAll(ray, distance, layerMask);
			hitInfo = all.FirstOrDefault();
			return all.Length > 0;
		}
	}
}
