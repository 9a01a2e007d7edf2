// Plain stand-in of the Unity engine: the renderer, text, camera, sound, GUI texture and animation
// components, as state that the host can read. Nothing is drawn or played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// A blank placeholder: the art is not here, only its name.
	public class Texture : Object
	{
		public Texture(string name) => this.name = name;
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public int renderQueue = 2000;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Material sharedMaterial { get => material; set => material = value; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Camera : Behaviour
	{
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) => this.name = name;
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		// The clips asked for, in order, for the host to read.
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void PlayOneShot(AudioClip clip) => played.Add(clip);
	}

	// Its screen rectangle is its viewport position times the screen size, plus pixelInset.
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;

		public Rect screenRect
		{
			get
			{
				var p = transform.position;
				return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			}
		}

		public bool HitTest(Vector3 screenPosition) => screenRect.Contains(screenPosition);
	}

	public enum WrapMode
	{
		Once = 1,
		Loop = 2
	}

	public class AnimationState
	{
		public int layer;
		public WrapMode wrapMode = WrapMode.Once;
		public float speed = 1;
		public float length;
		internal float time;
		internal bool playing;
	}

	// Named clips with their lengths; a Once clip stops when its time is up.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;

		public void AddClip(string name, float length) => states[name] = new AnimationState { length = length };

		// Other clips of its layer stop; a clip already playing goes on from where it is.
		public bool Play(string name)
		{
			var state = states[name];
			foreach (var other in states.Values.Where(s => s != state && s.layer == state.layer))
				other.playing = false;
			if (!state.playing) state.time = 0;
			state.playing = true;
			return true;
		}

		public void CrossFade(string name, float fadeLength = 0.3f) => Play(name);

		// A weight above 0 plays the clip beside the others; 0 stops it.
		public void Blend(string name, float targetWeight, float fadeLength)
		{
			var state = states[name];
			if (!state.playing) state.time = 0;
			state.playing = targetWeight > 0;
		}

		public void Stop()
		{
			foreach (var state in states.Values)
				state.playing = false;
		}

		public bool IsPlaying(string name) => states[name].playing;

		internal void Tick(float deltaTime)
		{
			foreach (var state in states.Values.Where(s => s.playing))
			{
				state.time += deltaTime * Mathf.Abs(state.speed);
				if (state.wrapMode != WrapMode.Loop && state.time >= state.length)
					state.playing = false;
			}
		}
	}
}
