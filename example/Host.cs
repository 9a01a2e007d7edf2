// The host's part that Unity would do: the device's settings, the scenes, frames, and input typed
// as commands; it prints what the commands ask to see.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Set by Start; Built and every Command write to it, so Start has to run before either.
	/// </summary>
	static TextWriter output;
	/// <summary>
	/// Unity key strings that down and up accept besides the KeyCode names.
	/// </summary>
	static readonly string[] keyNames = { "space", "joystick button 1", "joystick button 2", "joystick button 3" };

	// Options: --screen WxH (960x640), --device MODEL, --os NAME (this machine's).
	public static void Start(string[] args, TextWriter writer)
	{
		output = writer;
		Screen.width = 960;
		Screen.height = 640;
		SystemInfo.deviceModel = "PC";
		SystemInfo.operatingSystem = Environment.OSVersion.ToString();
		// Options are read in pairs: a last option with no value is skipped, and so are unknown
		// pairs.
		for (var i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--screen")
			{
				// For "1280x720" this gives width 1280 and height 720; int.Parse throws on any
				// other shape.
				var size = args[i + 1].Split('x');
				Screen.width = int.Parse(size[0]);
				Screen.height = int.Parse(size[1]);
			}
			else if (args[i] == "--device") SystemInfo.deviceModel = args[i + 1];
			else if (args[i] == "--os") SystemInfo.operatingSystem = args[i + 1];
		}
		Application.quitRequested = false;
		// Removing before adding keeps a single handler when Start runs again, so each scene is
		// printed once.
		Engine.SceneBuilt -= Built;
		Engine.SceneBuilt += Built;
		// The builders must be registered before LoadScene looks up "title" by name.
		Scenes.Register();
		Engine.LoadScene("title");
	}

	static void Built(string name) => output.WriteLine("scene: " + name);

	public static void Command(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var rest = string.Join(" ", words.Skip(1));
		var number = 0f;
		// All stops at the first word that fails, so number keeps the last word read. For "touch 0
		// 480 320" it is 320, the y. With no arguments, numbers is true.
		var numbers = words.Skip(1).All(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out number));
		switch (words.FirstOrDefault())
		{
			case null:
				return;
			// Returns before the frame at the end, since Run already steps its own frames.
			case "wait" when words.Length == 2 && numbers:
				Engine.Run(number);
				return;
			case "tap" when rest != "":
				var picked = GameObject.Find(rest);
				if (picked == null)
				{
					output.WriteLine("no object " + rest);
					return;
				}
				// The tap is only stored here; the frame run at the end lets EasyTouch's Update
				// deliver it.
				EasyTouch.SimpleTap(picked);
				break;
			// The when clause guards both "down" and "up".
			case "down" or "up" when Enum.TryParse<KeyCode>(rest, out _) || keyNames.Contains(rest):
				Input.SetKey(rest, words[0] == "down");
				break;
			case "touch" when words.Length == 4 && numbers:
				Input.SetTouch(int.Parse(words[1]), new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), number));
				break;
			case "lift" when words.Length == 2 && int.TryParse(words[1], out var finger):
				Input.LiftTouch(finger);
				break;
			case "navigation" when words.Length == 2 && numbers:
				// The cast drops the fraction, so "navigation 1.9" stores 1.
				AndroidJavaObject.configuration["navigationHidden"] = (int)number;
				break;
			case "show" when rest != "":
				output.WriteLine(Show(GameObject.Find(rest), rest));
				break;
			case "state":
				// PlayerPrefs.values is a sorted dictionary, so the keys print in key order.
				output.WriteLine(FormattableString.Invariant($"state: scene {Application.loadedLevelName}, quality {QualitySettings.GetQualityLevel()}")
					+ string.Concat(PlayerPrefs.values.Select(p => FormattableString.Invariant($", {p.Key}={p.Value}"))));
				break;
			default:
				output.WriteLine("can't read: " + line + " (commands: wait S, tap NAME, down KEY, up KEY, touch F X Y, lift F, navigation N, show NAME, state)");
				return;
		}
		// Each accepted command other than wait runs exactly one frame so that its input takes
		// effect. Lines that return above run no frame.
		Engine.Frame();
	}

	// One line: where the object is, and what it has to show.
	static string Show(GameObject go, string name)
	{
		if (go == null) return name + ": none";
		var t = go.transform;
		var line = $"{name}: position {t.position} angles {t.eulerAngles} scale {t.localScale}";
		var renderer = go.GetComponent<Renderer>();
		if (renderer) line += $", renderer {(renderer.enabled ? "on" : "off")} texture {renderer.material.mainTexture?.name ?? "none"} queue {renderer.material.renderQueue}";
		var text = go.GetComponent<TextMesh>();
		// Windows line breaks become a literal \n so the whole report stays on one output line.
		if (text) line += ", text \"" + text.text.Replace("\r\n", "\\n") + "\"";
		var gui = go.GetComponent<GUITexture>();
		if (gui) line += $", gui {(gui.enabled ? "on" : "off")} inset {gui.pixelInset} texture {gui.texture?.name ?? "none"}";
		var camera = go.GetComponent<Camera>();
		if (camera) line += ", camera " + (camera.enabled ? "on" : "off");
		var audio = go.GetComponent<AudioSource>();
		if (audio) line += ", mute " + (audio.mute ? "on" : "off");
		return line;
	}
}
