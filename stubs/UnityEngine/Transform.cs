// Plain stand-in of the Unity engine: Transform, with parents, world and local space, and Euler
// angles that read back as they were set.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keeps local position, Euler angles wrapped to 0 up to 360 and scale, and derives world
	/// position and rotation by walking up the parents. Unlike Unity, setting the parent leaves
	/// localScale unchanged, and local Euler angles read back as they were set rather than being
	/// recomputed from the rotation.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Vector3 local;
		Vector3 localEuler;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => local; set => local = value; }

		public Vector3 localEulerAngles
		{
			get => localEuler;
			set => localEuler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
		}

		public Quaternion localRotation
		{
			get => Quaternion.Euler(localEuler.x, localEuler.y, localEuler.z);
			set => localEulerAngles = value.eulerAngles;
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.Inverse() * value;
		}

		public Vector3 eulerAngles
		{
			get => parent == null ? localEuler : rotation.eulerAngles;
			set
			{
				if (parent == null) localEulerAngles = value;
				else rotation = Quaternion.Euler(value.x, value.y, value.z);
			}
		}

		public Vector3 position
		{
			get => parent == null ? local : parent.TransformPoint(local);
			set => local = parent == null ? value : parent.InverseTransformPoint(value);
		}

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				var p = position;
				var r = rotation;
				Attach(value);
				position = p;
				rotation = r;
			}
		}

		internal void Attach(Transform newParent)
		{
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
		}

		internal void CopyFrom(Transform other, Transform newParent)
		{
			local = other.local;
			localEuler = other.localEuler;
			localScale = other.localScale;
			Attach(newParent);
		}

		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public Vector3 TransformPoint(Vector3 point)
		{
			var p = local + localRotation * Vector3.Scale(localScale, point);
			return parent == null ? p : parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var p = localRotation.Inverse() * ((parent == null ? point : parent.InverseTransformPoint(point)) - local);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		static float Wrap(float angle) => angle - 360 * Mathf.Floor(angle / 360);
	}
}
