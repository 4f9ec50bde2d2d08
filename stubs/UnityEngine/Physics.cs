// Stand-in for Unity's engine (not Unity itself): ray casts against the boxes of active box colliders.
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Only BoxCollider gives hits; Collider itself has no shape.
	/// </summary>
	public class Collider : Behaviour { }

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>Slab test in the box's own space; the distance along the world ray, or -1.</summary>
		internal float Intersect(Ray ray) {
			Vector3 origin = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - center - origin;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] half = { Mathf.Abs(size.x) / 2f, Mathf.Abs(size.y) / 2f, Mathf.Abs(size.z) / 2f };
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(d[i]) < 1E-09f) {
					if (o[i] < -half[i] || o[i] > half[i]) {
						return -1f;
					}
					continue;
				}
				float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			if (near > far || far < 0) {
				return -1f;
			}
			// This gives 0 when the origin lies inside the box, while Unity's ray casts miss such
			// colliders.
			return Mathf.Max(near, 0f);
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~4;

		/// <summary>Every hit along the ray, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject go in Engine.SceneObjects) {
				if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) {
					continue;
				}
				foreach (BoxCollider box in go.GetComponents<BoxCollider>()) {
					float distance = box.enabled ? box.Intersect(ray) : -1f;
					if (distance >= 0 && distance <= maxDistance) {
						hits.Add(new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = box });
					}
				}
			}
			// Unity promises no order for RaycastAll.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
}
