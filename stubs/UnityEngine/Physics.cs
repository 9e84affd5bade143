// Stand-ins for Unity 4's physics types. There are no dynamics: Rigidbody, Collider and Collision
// hold state, AddForce changes the velocity, and nothing moves a body but the game's code and the
// start. Physics.Raycast and SphereCast answer from the geometry of the enabled sphere and box
// colliders, as the aiming and the AI compute from them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }
	public enum RigidbodyInterpolation { None }
	public enum CollisionDetectionMode { Discrete }
	public enum PhysicMaterialCombine { Average = 0, Multiply = 1, Minimum = 2, Maximum = 3 }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static float maxAngularVelocity { get; set; } = 7f;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return SphereCast(origin, 0f, direction, out hitInfo, distance, DefaultRaycastLayers);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance) { return SphereCast(origin, radius, direction, out hitInfo, distance, DefaultRaycastLayers); }

		/// <summary>The nearest enabled collider that a sphere moving from origin along direction meets;
		/// colliders that the sphere overlaps at its start are not hit, as in Unity.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t; Vector3 normal;
				if (!c.Cast(origin, dir, radius, out t, out normal) || t > distance || (found && t >= hitInfo.distance)) continue;
				found = true;
				hitInfo = new RaycastHit { distance = t, normal = normal, collider = c, point = origin + dir * t - normal * radius };
			}
			return found;
		}
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction { get; set; } = 0.6f;
		public float staticFriction { get; set; } = 0.6f;
		public float dynamicFriction2 { get; set; }
		public float staticFriction2 { get; set; }
		public Vector3 frictionDirection2 { get; set; }
		public float bounciness { get; set; }
		public PhysicMaterialCombine frictionCombine { get; set; }
		public PhysicMaterialCombine bounceCombine { get; set; }

		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public float maxAngularVelocity { get; set; } = 7f;
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public Vector3 centerOfMass { get; set; }
		public Vector3 inertiaTensor { get; set; } = Vector3.one;
		public bool useConeFriction { get; set; }
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			velocity += VelocityChange(force, mode);
		}
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			if (isKinematic) return;
			AddForce(force, mode);
			SphereCollider sphere = GetComponent<SphereCollider>();
			float r = sphere != null ? sphere.radius * Mathf.Max(transform.lossyScale.x, transform.lossyScale.y, transform.lossyScale.z) : 0.5f;
			Vector3 torque = Vector3.Cross(position - worldCenterOfMass, force);
			// On top of the mode's own scaling, the turn is divided by 0.4 r squared, as for a
			// solid sphere, with r the sphere collider's radius at its largest scale or 0.5
			// without one. inertiaTensor is ignored and the spin is not capped at
			// maxAngularVelocity, where Unity uses the body's inertia tensor and caps the spin.
			if (!freezeRotation) angularVelocity += VelocityChange(torque, mode) / (0.4f * r * r);
		}
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		/// <summary>
		/// Torque is scaled by mass alone, not by an inertia tensor as in Unity, and the result is
		/// not capped at maxAngularVelocity.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic && !freezeRotation) angularVelocity += VelocityChange(torque, mode); }

		Vector3 VelocityChange(Vector3 v, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return v * (Time.fixedDeltaTime / mass);
				case ForceMode.Impulse: return v / mass;
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				default: return v;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		PhysicMaterial physicMaterial;
		/// <summary>As in Unity, a collider with no material of its own has the default one.</summary>
		public PhysicMaterial material
		{
			get { return physicMaterial ?? (physicMaterial = new PhysicMaterial("Default (Instance)")); }
			set { physicMaterial = value; }
		}
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		/// <summary>
		/// This gives a zero-size box at the transform's position, and mesh and capsule colliders
		/// keep it, where Unity gives the world box around the collider's shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>The distance t at which a sphere of radius moving from origin along dir first
		/// touches this collider, and the collider's normal there.</summary>
		internal virtual bool Cast(Vector3 origin, Vector3 dir, float radius, out float t, out Vector3 normal)
		{
			// Mesh and capsule colliders do not override this, so casts and raycasts never hit
			// them here, unlike in Unity.
			t = 0f; normal = Vector3.zero;
			return false;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * worldRadius * 2f); } }

		internal override bool Cast(Vector3 origin, Vector3 dir, float castRadius, out float t, out Vector3 normal)
		{
			Vector3 c = transform.TransformPoint(center);
			float r = worldRadius + castRadius;
			Vector3 oc = origin - c;
			float b = Vector3.Dot(oc, dir), cc = oc.sqrMagnitude - r * r;
			t = 0f; normal = Vector3.zero;
			if (cc <= 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			t = -b - Mathf.Sqrt(disc);
			if (t < 0f) return false;
			normal = (origin + dir * t - c).normalized;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}

		/// <summary>Slab test in the box's own frame, the box grown by the cast radius on each side.</summary>
		internal override bool Cast(Vector3 origin, Vector3 dir, float castRadius, out float t, out Vector3 normal)
		{
			t = 0f; normal = Vector3.zero;
			Quaternion rot = transform.rotation;
			Quaternion inv = Quaternion.Inverse(rot);
			Vector3 scale = transform.lossyScale;
			// Growing each half-size by the cast radius keeps edges and corners square, so a
			// sphere passing just beside a corner can hit here where Unity, which rounds them,
			// reports a miss.
			Vector3 half = Vector3.Scale(size * 0.5f, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z))) + Vector3.one * castRadius;
			Vector3 o = inv * (origin - transform.TransformPoint(center)), d = inv * dir;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-9f) { if (Mathf.Abs(o[i]) > half[i]) return false; continue; }
				float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
			}
			if (axis < 0 || tmin > tmax || tmin <= 0f) return false;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0f ? -1f : 1f;
			t = tmin;
			normal = rot * n;
			return true;
		}
	}

	public class MeshCollider : Collider { }
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
	}

	/// <summary>What OnCollisionEnter/Exit receive; the start fills it from its physics report.</summary>
	public class Collision
	{
		public Collider collider { get; set; }
		public Vector3 relativeVelocity { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public Component other { get { return collider; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
	}
}
