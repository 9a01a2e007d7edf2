// The scenes, built in code as Unity would load them, with blank placeholder art: each holds the
// objects, names and inspector values that its scripts look up or are handed. Boxes stand on their
// object's position (their base); a child's position is its parent's plus its own. The level's
// layout is in README.md.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.Scenes["title"] = Title;
		Engine.Scenes["story"] = Story;
		Engine.Scenes["theend"] = TheEnd;
		foreach (var level in new[] { "level_beach", "level_deadforest", "level_forest", "level_pineforest", "level_shroomtown" })
			Engine.Scenes[level] = Level;
	}

	static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Look(string name, float x = 0, float y = 0, Transform parent = null, string texture = null)
	{
		var go = Make(name, x, y, parent);
		go.AddComponent<Renderer>().material.mainTexture = new Texture(texture ?? name);
		return go;
	}

	static TextMesh Text(string name, float x = 0, float y = 0, Transform parent = null) => Make(name, x, y, parent).AddComponent<TextMesh>();

	static T Box<T>(string name, float x, float y, float width, float height, Transform parent = null) where T : Collider, new()
	{
		var box = Make(name, x, y, parent).AddComponent<T>();
		box.center = new Vector3(0, height / 2, 0);
		box.size = new Vector3(width, height, 4);
		return box;
	}

	static Collider Trigger(string name, float x, float y, float width, float height, Transform parent = null)
	{
		var box = Box<Collider>(name, x, y, width, height, parent);
		box.isTrigger = true;
		return box;
	}

	// An on-screen control at a viewport position.
	static GUITexture Gui(string name, float x, float y, Rect inset)
	{
		var gui = Make(name, x, y).AddComponent<GUITexture>();
		gui.pixelInset = inset;
		gui.texture = new Texture(name);
		return gui;
	}

	// Every scene has EasyTouch, its music and a detail object that slow devices remove.
	static void Common()
	{
		Make("EasyTouch").AddComponent<EasyTouch>();
		Make("Music").AddComponent<AudioSource>();
		Look("LOD");
	}

	static void Title()
	{
		Common();
		var t = Make("TitleScreen").AddComponent<title>();
		t.Beach = Look("Beach", -20, 5);
		t.Pine = Look("PineWood", -10, 5);
		t.Forest = Look("DeepForest", 0, 5);
		t.Shroom = Look("Shroom", 10, 5);
		t.Dead = Look("DeadForest", 20, 5);
		t.titleBeach = Text("TitleBeach", -20, 2);
		t.titlePine = Text("TitlePine", -10, 2);
		t.titleForest = Text("TitleForest", 0, 2);
		t.titleShroom = Text("TitleShroom", 10, 2);
		t.titleDead = Text("TitleDead", 20, 2);
		t.go_title_beach = t.titleBeach.gameObject;
		t.go_title_pine = t.titlePine.gameObject;
		t.go_title_forest = t.titleForest.gameObject;
		t.go_title_shroom = t.titleShroom.gameObject;
		t.go_title_dead = t.titleDead.gameObject;
		t.SoundButton = Look("Sound", 25, -10);
		t.LangueButton = Look("Language", 20, -10);
		t.greetings1 = Text("Credits", 0, 100);
		t.Credits = t.greetings1.gameObject;
		Look("Title", 0, 10);
		Look("ClearBox", 0, 0);
		t.textures = new[] { new Texture("sound_on"), new Texture("sound_off"), new Texture("english"), new Texture("french") };
		t.mainCam = Make("MainCamera", 0, 0).AddComponent<Camera>();
		t.loadCam = Make("LoadingCamera", 0, 0).AddComponent<Camera>();
		t.loadCam.enabled = false;
	}

	static void Story()
	{
		Common();
		var s = Make("Story").AddComponent<story>();
		s.histoire = Text("Text");
		s.clearbox = Look("ClearBox");
	}

	static void TheEnd()
	{
		Common();
		var e = Make("TheEnd").AddComponent<theend>();
		GameObject Stone(string name, float x)
		{
			var stone = Look(name, x, 5);
			stone.renderer.enabled = false;
			return stone;
		}
		e.stone1 = Stone("Stone1", -6);
		e.stone2 = Stone("Stone2", -2);
		e.stone3 = Stone("Stone3", 2);
		e.stone4 = Stone("Stone4", 6);
		e.mauvaisarbre = Look("BadTree", 0, -4.37f);
		e.gentilarbre = Look("GoodTree", 0, -1000);
		e.MauvaisSol = Look("BadGround", 0, -6.75f);
		e.Sombre = Look("Dark", 0, 0);
		e.bonSol = Look("GoodGround", 0, -1000);
		e.foretEvil = Look("EvilForest", 0, 0);
		e.foretGood = Look("GoodForest", 0, -1000);
		e.histoire = Text("Text");
		e.clearbox = Look("ClearBox");
	}

	// The five levels share one layout; Dead Forest holds the Forest Master instead of a magic rock.
	static void Level()
	{
		Common();
		var camera = Make("MainCamera", 0, 0);
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -30);
		Make("World");
		var hud = Make("HUD", 0, 30);
		Look("Munitions_visuel", -8, 0, hud.transform, "no_fruit");
		var counter = Text("MunitionsCounter", -6, 0, hud.transform);
		counter.text = "0";
		var presentation = Text("Presentation", 0, 100);
		Look("Hand", 0, 100);
		Look("Sound", 10, 30, null, "sound_on");
		Make("SoundFX").AddComponent<AudioSource>();

		// On-screen controls, placed for the screen by their scripts.
		var stick = Gui("JoystickTouch", 0.15f, 0.1f, new Rect(-40, -40, 80, 80));
		stick.gameObject.AddComponent<JoystickCircle>();
		var web = Gui("JoystickWeb", 0.15f, 0.1f, new Rect(-40, -40, 80, 80));
		web.gameObject.AddComponent<JoystickCircleForWeb>();
		Make("LeftJoystick").AddComponent<joystickMove>().CurrentItem = stick;
		var jump = Gui("JumpJoystick", 0.85f, 0.1f, new Rect(0, 0, 80, 80));
		jump.gameObject.AddComponent<joystickJump>().CurrentItem = jump;
		var throwing = Gui("ThrowJoystick", 0.7f, 0.1f, new Rect(0, 0, 80, 80));
		throwing.gameObject.AddComponent<joystickThrow>().CurrentItem = throwing;

		// The player, its model and its throwing hand.
		var spawn = Make("Spawn", 0, 0);
		var player = Box<CharacterController>("Player", 0, 0, 1, 2).gameObject;
		var animation = player.AddComponent<Animation>();
		foreach (var (clip, length) in new[] { ("idle_Standby", 2f), ("walk", 1f), ("walk_on_ledge", 1f), ("run", 0.7f), ("jump", 0.8f),
			("jump0", 0.8f), ("falling", 1f), ("throwing", 1f), ("happy", 1.5f), ("hurt", 1f), ("startClimbLadder", 0.5f),
			("climb_the_ladder", 1f), ("climb_the_platform", 1f), ("angry", 1.5f) })
			animation.AddClip(clip, length);
		var boy = player.AddComponent<boyController>();
		var model = Look("Personnage", 0.006f, 1.24f, player.transform, "character");
		boy.Personnage = model.transform;
		boy.CharTexture = model.renderer;
		boy.ThrowHand = Make("ThrowHand", 0.5f, 1.5f, player.transform).transform;
		boy.MainCamera = camera.transform;
		boy.spawn = spawn;
		boy.Presentation = presentation.gameObject;
		boy.PresentationText = presentation;
		boy.MunitionsCounter = counter;
		boy.effects = new[] { "Smoke", "Stars", "Hit", "WinLeft", "WinRight" }.Select(n => Engine.Asset(Look(n + "Effect"))).ToArray();
		var fruits = new[] { "Banana", "Cerise", "Pineapple", "Poire", "Pomme", "Watermelon" };
		boy.MunitionsToThrow = fruits.Select(n => Engine.Asset(Look(n))).ToArray();
		boy.MunitionsThrown = fruits.Select(n =>
		{
			var fruit = Look(n + "Thrown", 0, 0, null, n);
			fruit.AddComponent<Rigidbody>().useGravity = false;
			return Engine.Asset(fruit);
		}).ToArray();
		boy.Hands = new[] { new Texture("hand_left"), new Texture("hand_right"), new Texture("sound_on"), new Texture("sound_off") };
		boy.Sons = new[] { "checkpoint", "hurt", "pickup", "sound3", "jump", "respawn", "throw", "fall" }.Select(n => new AudioClip(n)).ToArray();
		boy.JumpJoystick = jump.gameObject.AddComponent<Joystick>();
		boy.ThrowJoystick = throwing.gameObject.AddComponent<Joystick>();
		boy.joystickCircle = stick.gameObject.GetComponent<JoystickCircle>();
		boy.joystickSingle = web.gameObject.GetComponent<JoystickCircleForWeb>();

		// The ground, from x -40 to 120, its top at y 0; a pit with "Mort" at the left, none at the right.
		Box<Collider>("Ground", 40, -10, 160, 10);
		Trigger("Mort", -60, -30, 40, 4);
		for (var i = 0; i < fruits.Length; i++)
			Trigger("Munitions", 0, 0, 1, 2, Make("Munition_" + fruits[i], i == 0 ? 6 : -2 - 4 * i, 0).transform);
		Trigger("RopeFall", -30, 0, 1, 4);
		Trigger("CheckPoint", 14, 1, 1, 4);
		Trigger("EnnemiCollider", 22, 3, 1, 2);
		Trigger("Mort1", 38, 3, 1, 2);

		// A floating block to climb (x 56 to 76, y 4 to 8), with the goal above it and a ledge on it.
		Box<Collider>("Platform", 66, 4, 20, 4);
		Trigger("RopeLeft", 55.5f, 4, 1, 4);
		Trigger("Climb", 57, 8, 4, 1);
		var goal = Trigger(Application.loadedLevelName == "level_deadforest" ? "ForestMaster" : "MagicRock", 61, 10.5f, 1, 2);
		goal.gameObject.AddComponent<Renderer>();
		goal.gameObject.AddComponent<ObjectSpin>().DegreesY = 90;
		Trigger("LedgeWalk", 68, 8, 8, 2);
		Trigger("EnnemiCollider", 71, 8, 1, 2);
		Trigger("RopeRight", 76.5f, 4, 1, 4);
		Trigger("Climb", 75, 8, 4, 1);

		// A step that moves back and forth, a rope (the player hangs 5 below its pivot at y 8), a tornado.
		Box<Collider>("MovingPlatform", 84, 2, 6, 1).gameObject.AddComponent<Shuttle>();
		var rope = Make("Rope", 100, 0);
		Trigger("SwingTrigger", 0, 8, 6, 8, rope.transform).center = Vector3.zero;
		Trigger("TopLevel", 0, 11, 6, 1, rope.transform);
		Trigger("BottomLevel", 0, 0, 6, 2, rope.transform);
		Trigger("Tornade", 110, 0, 2, 3);

		var water = Look("Water", 30, -3);
		water.AddComponent<ObjectRenderSorting>().queue = 3100;

		// The on-screen button that ends the game.
		var end = Gui("EndButton", 0.5f, 0.9f, new Rect(-40, -20, 80, 40));
		end.transform.localScale = new Vector3(1.5f, 1, 1);
		var button = end.gameObject.AddComponent<ControllerGUIButton>();
		button.scriptControllerGUI = boy;
		button.functionTouchUpInside = "OnEndGame";
		button.imageOver = new Texture("EndButton_over");
		var scale = end.gameObject.AddComponent<SetupScale>();
		scale.aspectRatioTypeInEditorMode = AspectRatioExtended.iPhone;
		scale.scalingMode = ScaleModeExtended.ScaleToFit;
	}

	// The moving platform's animation (Unity would play a clip): back and forth along x.
	class Shuttle : MonoBehaviour
	{
		float direction = 1;

		public void Update()
		{
			var p = transform.position;
			if (p.x > 88 || p.x < 84) direction = -direction;
			transform.position = new Vector3(p.x + direction * 1.5f * Time.deltaTime, p.y, p.z);
		}
	}
}
