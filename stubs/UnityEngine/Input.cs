// Plain stand-in of the Unity engine's input: keys and touches are fed by the host between frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape,
		LeftArrow,
		RightArrow,
		UpArrow,
		DownArrow,
		LeftShift,
		RightShift
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>();
		static HashSet<string> heldBefore = new HashSet<string>();
		static readonly SortedDictionary<int, Vector2> fingers = new SortedDictionary<int, Vector2>();
		static Dictionary<int, Vector2> fingersBefore = new Dictionary<int, Vector2>();
		static List<Touch> touches = new List<Touch>();

		// KeyCode names and Unity's key strings ("space", "joystick button 1") name the same keys.
		static string Key(string name) => name.Replace(" ", "").ToLowerInvariant();

		public static void SetKey(string name, bool down)
		{
			if (down) held.Add(Key(name));
			else held.Remove(Key(name));
		}

		public static void SetTouch(int fingerId, Vector2 position) => fingers[fingerId] = position;
		public static void LiftTouch(int fingerId) => fingers.Remove(fingerId);

		public static bool GetKey(string name) => held.Contains(Key(name));
		public static bool GetKey(KeyCode key) => GetKey(key.ToString());
		public static bool GetKeyDown(string name) => GetKey(name) && !heldBefore.Contains(Key(name));
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());

		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];

		// A finger is Began on its first frame, Moved or Stationary after, Ended on the frame it lifts.
		internal static void BeginFrame()
		{
			touches = fingers.Select(f => new Touch
			{
				fingerId = f.Key,
				position = f.Value,
				phase = !fingersBefore.TryGetValue(f.Key, out var p) ? TouchPhase.Began
					: p.x == f.Value.x && p.y == f.Value.y ? TouchPhase.Stationary : TouchPhase.Moved
			}).Concat(fingersBefore.Where(f => !fingers.ContainsKey(f.Key))
				.Select(f => new Touch { fingerId = f.Key, position = f.Value, phase = TouchPhase.Ended })).ToList();
			fingersBefore = new Dictionary<int, Vector2>(fingers);
		}

		internal static void EndFrame() => heldBefore = new HashSet<string>(held);
	}
}
