// Stand-in for Unity's physics and camera (version 4 API, only the members this game calls): colliders are
// axis-aligned boxes, with no forces; overlaps, sphere tests and rays are worked out from them. As in Unity, two
// colliders that begin to overlap send OnCollisionEnter only where one of them has a Rigidbody on its object or above.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

/// <summary>A plain collider is a unit box scaled by its object's scale.</summary>
public class Collider : Component {
	public bool enabled = true;
	internal void Bounds(out Vector3 lo, out Vector3 hi) {
		var box = this as BoxCollider;
		Vector3 c = transform.TransformPoint(box != null ? box.center : Vector3.zero);
		Vector3 s = Vector3.Scale(box != null ? box.size : Vector3.one, transform.lossyScale) / 2;
		s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		lo = c - s;
		hi = c + s;
	}
	// Whether a Rigidbody on its object or on an object above moves it.
	internal bool HasBody() {
		for (var t = transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() != null) return true;
		return false;
	}
}

/// <summary>Marks an object that the physics moves; it brings no forces here.</summary>
public class Rigidbody : Component { }

public class BoxCollider : Collider {
	public Vector3 center;
	public Vector3 size = Vector3.one;
}

public class Collision {
	public Collision(Collider other) { collider = other; }
	public Collider collider { get; }
	public GameObject gameObject { get { return collider.gameObject; } }
	public Transform transform { get { return collider.transform; } }
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit {
	public Collider collider;
	public Vector3 point;
	public float distance;
}

public static class Physics {
	internal static IEnumerable<Collider> All() {
		return Engine.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);
	}
	/// <summary>The enabled colliders whose box the sphere touches.</summary>
	public static Collider[] OverlapSphere(Vector3 p, float radius) {
		return All().Where(c => {
			c.Bounds(out var lo, out var hi);
			var d = new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z)) - p;
			return d.sqrMagnitude <= radius * radius;
		}).ToArray();
	}
	/// <summary>The nearest box that the ray enters.</summary>
	public static bool Raycast(Ray ray, out RaycastHit hit) {
		hit = new RaycastHit();
		float best = float.MaxValue;
		foreach (var c in All()) {
			c.Bounds(out var lo, out var hi);
			float near = 0, far = best;
			for (int i = 0; i < 3 && near <= far; i++) {
				float o = ray.origin[i], d = ray.direction[i];
				if (Mathf.Abs(d) < 1e-7f) { if (o < lo[i] || o > hi[i]) near = float.MaxValue; continue; }
				float a = (lo[i] - o) / d, b = (hi[i] - o) / d;
				if (a > b) { float t = a; a = b; b = t; }
				if (a > near) near = a;
				if (b < far) far = b;
			}
			if (near > far || near >= best) continue;
			best = near;
			hit = new RaycastHit { collider = c, distance = near, point = ray.origin + ray.direction * near };
		}
		return hit.collider != null;
	}
}

public class Camera : Behaviour {
	public float orthographicSize = 5;
	/// <summary>The active camera tagged MainCamera.</summary>
	public static Camera main {
		get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
	}
	/// <summary>
	/// A plain orthographic projection: the screen's centre lies on the camera's axis, a pixel is
	/// 2 * orthographicSize / Screen.height world units, and the ray runs along the camera's forward axis.
	/// </summary>
	public Ray ScreenPointToRay(Vector3 p) {
		float unit = 2 * orthographicSize / Screen.height;
		var r = transform.rotation;
		var offset = new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, 0);
		return new Ray(transform.position + r * offset, r * Vector3.forward);
	}
}
}
