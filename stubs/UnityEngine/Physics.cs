// Stand-in for the Unity engine (not the engine): cameras, rigidbodies and trigger colliders.
// Every collider is a sphere of radius half its object's x scale; once a frame, bodies that are
// not kinematic fall and move, and bodies that start or stop overlapping a collider get
// OnTriggerEnter / OnTriggerExit, as does the other object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, VelocityChange }

	public sealed class Rigidbody : Component
	{
		bool kinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		// A body made kinematic is moved only by its transform, so it keeps no velocity.
		public bool isKinematic
		{
			get { return kinematic; }
			set { kinematic = value; if (value) velocity = Vector3.zero; }
		}

		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity = velocity + (mode == ForceMode.VelocityChange ? force : force * Time.deltaTime);
		}

		public void AddTorque (Vector3 torque)
		{
			angularVelocity = angularVelocity + torque * Time.deltaTime;
		}
	}

	public sealed class Collider : Component
	{
		public bool enabled = true;

		internal float radius { get { return 0.5f * transform.localScale.x; } }
		internal bool live { get { return enabled && gameObject.active; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public sealed class Camera : Component
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				GameObject camera = GameObject.FindWithTag("MainCamera");
				return camera == null ? null : camera.GetComponent<Camera>();
			}
		}

		// A perspective ray through a point of a fixed 800 x 480 pixel screen, (0, 0) at the
		// bottom left.
		public Ray ScreenPointToRay (Vector2 position)
		{
			float perPixel = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) / 240;
			return new Ray(transform.position, transform.TransformDirection(new Vector3((position.x - 400) * perPixel, (position.y - 240) * perPixel, 1)));
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider collider in GameObject.scene.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.live))
			{
				Vector3 toCentre = collider.transform.position - ray.origin;
				float along = Vector3.Dot(toCentre, ray.direction);
				if (along > 0 && along < nearest && toCentre.sqrMagnitude - along * along <= collider.radius * collider.radius)
				{
					nearest = along;
					hitInfo.collider = collider;
				}
			}
			return hitInfo.collider != null;
		}

		internal static void Step ()
		{
			Collider[] colliders = GameObject.scene.SelectMany(o => o.components.OfType<Collider>()).ToArray();
			foreach (Rigidbody body in GameObject.scene.Where(o => o.active).SelectMany(o => o.components.OfType<Rigidbody>()).ToArray())
			{
				if (!body.isKinematic)
				{
					body.velocity = body.velocity + gravity * Time.deltaTime;
					body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
					body.transform.rotation = Quaternion.AngleAxis(body.angularVelocity.magnitude * Time.deltaTime * Mathf.Rad2Deg, body.angularVelocity) * body.transform.rotation;
				}
				Collider own = body.collider;
				foreach (Collider other in own == null ? new Collider[0] : colliders.Where(c => c.gameObject != body.gameObject))
				{
					bool overlaps = own.live && other.live && (own.transform.position - other.transform.position).magnitude < own.radius + other.radius;
					if (overlaps == touching.Contains((own, other)))
						continue;
					if (overlaps)
						touching.Add((own, other));
					else
						touching.Remove((own, other));
					string message = overlaps ? "OnTriggerEnter" : "OnTriggerExit";
					body.gameObject.SendMessage(message, other);
					other.gameObject.SendMessage(message, own);
				}
			}
		}
	}
}
