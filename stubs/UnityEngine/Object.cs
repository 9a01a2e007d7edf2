// Plain stand-in of the Unity engine: objects, components and scripts, for the project's code to run
// here. Only the members src/ calls, plus what the stand-in and the example (the host) need.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		internal virtual bool Alive => !destroyed;

		// A destroyed object tests false and equals null, as in Unity.
		public static implicit operator bool(Object o) => o is not null && o.Alive;
		public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = ((GameObject)original).Clone(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awaken(copy);
			return copy;
		}

		// The object goes at the end of the frame, or once the given seconds have passed.
		public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);

		// Live scene objects only, in an array of the asked type.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Engine.objects.Where(go => go.Alive)
				.SelectMany<GameObject, Object>(go => type == typeof(GameObject) ? new Object[] { go } : go.components.Where(type.IsInstanceOfType))
				.ToArray();
			var array = Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return (Object[])array;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T), () => new T());

		Component AddComponent(Type type, Func<Component> make)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null)
					AddComponent(required.type, () => (Component)Activator.CreateInstance(required.type));
			var component = make();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour script)
				Engine.Awaken(script);
			return component;
		}

		// The first live scene object of that name.
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.Alive && go.name == name);

		internal GameObject Clone(Transform parent)
		{
			var copy = new GameObject(name);
			copy.transform.CopyFrom(transform, parent);
			foreach (var component in components.Skip(1))
			{
				var c = component.Copy();
				c.gameObject = copy;
				copy.components.Add(c);
			}
			foreach (Transform child in transform)
				child.gameObject.Clone(copy.transform);
			return copy;
		}

		internal void Kill()
		{
			destroyed = true;
			Engine.objects.Remove(this);
			transform.Attach(null);
			foreach (var child in transform.children.ToList())
				child.gameObject.Kill();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		internal override bool Alive => !destroyed && gameObject != null && gameObject.Alive;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public GUITexture guiTexture => (GUITexture)GetComponent(typeof(GUITexture));
		public Animation animation => (Animation)GetComponent(typeof(Animation));

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		// Calls the method of that name on every script of the object, as Unity does.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var script in gameObject.components.OfType<MonoBehaviour>().ToList())
				Engine.Call(script, methodName, value == null ? null : new[] { value });
		}

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs up to the first yield now; the frame loop runs the rest (null: next frame,
		// WaitForSeconds: once that time has passed).
		public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);

		public static void print(object message) => Console.WriteLine(message);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) => this.type = type;
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}
