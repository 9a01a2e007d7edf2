// Plain stand-in of the Unity engine's bridge to the phone's Java side: only the objects that the
// Sony Ericsson branch reads (UnityPlayer.currentActivity.getResources().getConfiguration() and its
// navigationHidden field, which the host sets). No Java runs here.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// The phone's configuration, as the host sets it.
		public static readonly AndroidJavaObject configuration = new AndroidJavaObject { ["navigationHidden"] = 0 };
		static readonly AndroidJavaObject activity = new AndroidJavaObject
		{
			["getResources"] = new AndroidJavaObject { ["getConfiguration"] = configuration }
		};
		internal static readonly Dictionary<string, AndroidJavaObject> classes = new Dictionary<string, AndroidJavaObject>
		{
			["com.unity3d.player.UnityPlayer"] = new AndroidJavaObject { ["currentActivity"] = activity }
		};

		internal Dictionary<string, object> members = new Dictionary<string, object>();

		public object this[string member] { set => members[member] = value; }

		public T Call<T>(string method) => (T)members[method];
		public T Get<T>(string field) => (T)members[field];
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) => members = classes[className].members;

		public T GetStatic<T>(string field) => (T)members[field];
	}
}
