// Plain stand-in of the Unity engine's physics: boxes, a character controller that lands on solid
// boxes, trigger messages, and rigid bodies that move by their velocity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// A box around its object: size in world units, centred at the object's position plus center.
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal Vector3 min => transform.position + center - size / 2;
		internal Vector3 max => transform.position + center + size / 2;

		internal bool Overlaps(Collider other)
		{
			Vector3 a = min, b = max, c = other.min, d = other.max;
			const float skin = 0.001f;
			return a.x < d.x - skin && b.x > c.x + skin && a.y < d.y - skin && b.y > c.y + skin && a.z < d.z - skin && b.z > c.z + skin;
		}
	}

	public class ControllerColliderHit
	{
		public Vector3 moveDirection;
		public Vector3 normal;
		public Collider collider;
	}

	public class CharacterController : Collider
	{
		public bool isGrounded;
		internal readonly HashSet<Collider> inside = new HashSet<Collider>();

		// Moves axis by axis; a solid box in the way stops the move at its face. Landing on a top
		// makes it grounded. Each box touched is reported to the object's scripts.
		public void Move(Vector3 motion)
		{
			isGrounded = false;
			var direction = motion;
			direction.Normalize();
			var hits = new List<ControllerColliderHit>();
			for (var axis = 0; axis < 3; axis++)
			{
				var step = Get(motion, axis);
				if (step == 0) continue;
				var position = transform.position;
				Set(ref position, axis, Get(position, axis) + step);
				transform.position = position;
				foreach (var solid in Solids().Where(Overlaps))
				{
					position = transform.position;
					var face = step > 0 ? Get(solid.min, axis) - Get(center, axis) - Get(size, axis) / 2
						: Get(solid.max, axis) - Get(center, axis) + Get(size, axis) / 2;
					Set(ref position, axis, face);
					transform.position = position;
					var normal = Vector3.zero;
					Set(ref normal, axis, step > 0 ? -1 : 1);
					if (axis == 1 && step < 0) isGrounded = true;
					hits.Add(new ControllerColliderHit { moveDirection = direction, normal = normal, collider = solid });
				}
			}
			foreach (var hit in hits)
				SendMessage("OnControllerColliderHit", hit);
		}

		IEnumerable<Collider> Solids() => Engine.objects.SelectMany(go => go.components.OfType<Collider>())
			.Where(c => !c.isTrigger && c != this && c.Alive).ToList();

		static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

		static void Set(ref Vector3 v, int axis, float value)
		{
			if (axis == 0) v.x = value;
			else if (axis == 1) v.y = value;
			else v.z = value;
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public Vector3 velocity;

		internal void Tick(float deltaTime)
		{
			if (useGravity) velocity.y -= 9.81f * deltaTime;
			transform.position = transform.position + velocity * deltaTime;
		}
	}

	static class Physics
	{
		// Each frame, for every character controller: OnTriggerEnter for a trigger box it has just
		// entered, OnTriggerStay while inside, OnTriggerExit on leaving, however it moved.
		internal static void CheckTriggers()
		{
			var colliders = Engine.objects.SelectMany(go => go.components.OfType<Collider>()).ToList();
			foreach (var controller in colliders.OfType<CharacterController>())
				foreach (var trigger in colliders.Where(c => c.isTrigger))
				{
					if (!controller.Alive) break;
					if (!trigger.Alive) continue;
					var now = controller.Overlaps(trigger);
					var before = controller.inside.Contains(trigger);
					if (now && !before) controller.inside.Add(trigger);
					if (!now && before) controller.inside.Remove(trigger);
					if (now || before)
						controller.SendMessage(now ? before ? "OnTriggerStay" : "OnTriggerEnter" : "OnTriggerExit", trigger);
				}
		}
	}
}
