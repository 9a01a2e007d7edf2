/*
 * Runs the player character of a side-view platformer: each frame Update resets one-frame inputs,
 * reads an on-screen pad plus keys and buttons, and then acts according to PlayerState (0 normal
 * play, 1 the tap-the-hand rescue, 2 gravity-only drop after a respawn, 3 hanging on a swinging
 * rope, -1 frozen while respawning or finishing). Movement goes through a CharacterController, and
 * the camera eases toward the character every frame in states 0 and 3. Trigger callbacks, matched
 * by collider name, and the tap handler only change shared fields such as CanClimb, jumpEffect,
 * walkMode, PlayerState and the timers; the next Update acts on those fields. Coroutines handle
 * respawn, throwing, ammo counting and the banner, and checkpoints, ammo and stones are saved to
 * PlayerPrefs per level.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class boyController : MonoBehaviour
	{
		// Movement parameters
		private CharacterController controller;
		/// <summary>
		/// camSpeed clamps how far the camera may be pulled in one frame, and camdivider sets what
		/// share of that pull is applied; with 8 and 8, a 16-unit gap clamps to 8 and moves the
		/// camera 1 unit.
		/// </summary>
		private int camSpeed = 8;
		private int camdivider = 8;
		/// <summary>
		/// Speeds are in units per second; Update multiplies moveDirection by Time.deltaTime before
		/// passing it to controller.Move.
		/// </summary>
		private float speed = 12;
		private float runspeed = 20;
		private float jumpSpeed = 16f;
		private float gravity = 25f;
		
		/// <summary>
		/// Kept between frames: y builds up gravity while airborne, and x is overwritten by the
		/// ground, air, climb and knockback rules in Update.
		/// </summary>
		private Vector3 moveDirection = Vector3.zero;
		private bool grounded;
		/// <summary>
		/// In state 0, sens is 0 or 1 and scales movement along the facing, so rotation alone gives
		/// the direction; in state 3 it is -1 or 1. jump is 1 only for the frame a jump is
		/// accepted.
		/// </summary>
		private int sens, jump;
		private bool jumped;
		/// <summary>
		/// CanClimb is the wall-rope sub-state: 0 free, 1 just grabbed (RopeLeft/RopeRight), 2
		/// climbing, 3 touched a Climb trigger, 4 playing climb_the_platform. jumpEffect is set by
		/// triggers and read once by the next state-0 Update, which then clears it. walkMode 1
		/// means inside a LedgeWalk zone.
		/// </summary>
		private int throwing, CanClimb, rope, jumpEffect, rotationBeforeAction, walkMode, currentLevel;
		/// <summary>
		/// 0 for walking and 1 for running; Update also uses it as a blend weight for the run and
		/// walk animations.
		/// </summary>
		private float throttle;
		
		// Timer
		private float timerJump, timerThrow;
		
		// Munitions management
		private int Munitions;
		/// <summary>
		/// Index into MunitionsThrown, set by the last fruit picked up.
		/// </summary>
		private int ActualMunition;
		public GameObject[] effects;
		public GameObject spawn;
		public GameObject Presentation;
		public TextMesh PresentationText;
		
		private Vector3 deltaPositionRelative = Vector3.zero;
		/// <summary>
		/// Values used: -1 frozen, 0 normal, 1 rescue mini-game, 2 gravity-only after respawn, 3 on
		/// a swinging rope; Update has no branch for -1, so nothing moves in that state.
		/// </summary>
		public int PlayerState = 0;
		
		// Variables
		public Transform MainCamera;
		public Transform Personnage;
		public Transform ThrowHand;
		public Renderer CharTexture;
		public TextMesh MunitionsCounter;
		
		public GameObject[] MunitionsToThrow;
		public GameObject[] MunitionsThrown;
		/// <summary>
		/// Hands[0] and Hands[1] are the two hand textures for the rescue mini-game; Hands[2] and
		/// Hands[3] are the sound button's on and muted textures.
		/// </summary>
		public Texture[] Hands;
		/// <summary>
		/// Sons indices used: 0 checkpoint, 1 hit and Mort1, 2 pickup, 4 jump, 5 respawn, 6 throw
		/// release, 7 Mort.
		/// </summary>
		public AudioClip[] Sons;
		
		// Roping !
		private int compteurFall = 0;
		/// <summary>
		/// Set to 1 while inside a TopLevel trigger on a swinging rope, which stops climbing up in
		/// state 3.
		/// </summary>
		private int raiseRope;
		
		public Joystick JumpJoystick;
		public Joystick ThrowJoystick;
		
		// Joystick control
		int joyHorizontal = 0;
		/// <summary>
		/// Pad-derived inputs, reset at the top of every Update; joyHorizontal is ±1 for walking
		/// and ±2 for running.
		/// </summary>
		int joyVertical = 0;
		int joyJump = 0;
		int joyThrow = 0;
		int joyVisible = 0;
		Vector3 joyMove = Vector3.zero;
		
		public JoystickCircle joystickCircle;
		public JoystickCircleForWeb joystickSingle;
		/// <summary>
		/// Chooses which pad Update reads: joystickSingle when true, joystickCircle otherwise.
		/// </summary>
		private bool isWindows;
		
		// Hand Fall Management
		GameObject HandFall;
		/// <summary>
		/// Seconds left in the rescue mini-game, counted down in the PlayerState 1 branch; the hand
		/// object is hidden by moving its local y to 100.
		/// </summary>
		float TimerFall;
		
		// Sound managment
		GameObject SoundButton;
		private AudioSource SoundFX;
		
		// Rope management assets
		private int spin = 0;
		
		// GUI Jump and Throw Controls
		GUITexture GUIJump;
		/// <summary>
		/// Jump and throw buttons; they are disabled on Windows and when checkInput reports the
		/// navigation bar hidden, and joyVisible mirrors that so their taps are then ignored.
		/// </summary>
		GUITexture GUIThrow;
		
		// Speed related
		private int actualSpeed;
		
		// Last direction key pressed
		private int lastDirectionKey = 0;
		
		// Rope moves
		private GameObject ropePivot;
		/// <summary>
		/// Depth taken from the spawn in Start and written back after each state-0 move, so
		/// collisions cannot push the character off its plane.
		/// </summary>
		private float ReferenceZ;
		/// <summary>
		/// Blocks grabbing a swinging rope again while 0.02 or more; SwingTrigger clears it when
		/// the rope differs from lastRope, so it only stops re-grabbing the same rope.
		/// </summary>
		private float ropeClimbTimeout;
		private GameObject world;
		
		// For fall check
		private float falltime = 0;
		/// <summary>
		/// Seconds spent airborne while not on a wall rope: above 0.5 landing snaps to idle, above
		/// 0.7 the falling animation plays, above 1 the platform link drops, above 10 a respawn
		/// starts.
		/// </summary>
		private float timerEffect;
		
		// For enemi collider
		private float contactEnnemiCallback;
		
		/// <summary>
		/// Platform the character stands on, set in OnControllerColliderHit; the local and global
		/// points below track how it moved between frames.
		/// </summary>
		private Transform activePlatform;
		
		// Moving platform
		private Vector3 activeLocalPlatformPoint;
		private Vector3 activeGlobalPlatformPoint;
		private Vector3 lastPlatformVelocity;
		
		// Air speed reference
		private float referenceVitesseInitiale = 0;
		
		// Wall climb cooldown
		private float CanClimbCallback = 0;
		
		// Rope cooldown
		private float RopeCallback = 0;
		
		// Reference to move
		Vector2 absJoyPos = new Vector2();
		
		/// <summary>
		/// Position of the Climb trigger that the character is moved to once the climb-up animation
		/// ends.
		/// </summary>
		Vector3 referenceToMove;
		/// <summary>
		/// Character-to-camera offset, clamped then divided by camdivider before being added to the
		/// camera.
		/// </summary>
		Vector3 difference;
		
		// Message State
		string tappedName;
		string colliderName;
		protected AndroidJavaClass  player;
		protected AndroidJavaObject activity;
		/// <summary>
		/// These are created only in Awake's device-model branch, and checkInput, the only reader,
		/// is called only when that branch ran.
		/// </summary>
		protected AndroidJavaObject currentConfig;
		protected int navHidden;
		protected bool isSonyEricssonDevice;
		
		// Last rope
		private GameObject lastRope;
		/// <summary>
		/// Rope whose SwingTrigger was just touched, compared with lastRope to decide whether the
		/// re-grab timeout applies.
		/// </summary>
		private GameObject lastRopeTest;
		
		public virtual void Start () {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			// Registers this object with EasyTouch as a message receiver; On_SimpleTap below is
			// the tap handler.
			EasyTouch.SetOtherReceiverObject(this.gameObject);
			controller = (CharacterController)this.GetComponent(typeof(CharacterController));
			
			// Initialize what happens by default
			this.animation["idle_Standby"].layer = 0;
			this.animation["idle_Standby"].wrapMode = WrapMode.Loop;
			
			this.animation["walk"].layer = 1;
			this.animation["walk"].wrapMode = WrapMode.Loop;
			
			this.animation["walk_on_ledge"].layer = 1;
			this.animation["walk_on_ledge"].wrapMode = WrapMode.Loop;
			
			this.animation["run"].layer = 1;
			this.animation["run"].wrapMode = WrapMode.Loop;
			
			this.animation["jump"].layer = 2;
			this.animation["jump"].wrapMode = WrapMode.Once;
			
			this.animation["jump0"].layer = 2;
			this.animation["jump0"].wrapMode = WrapMode.Once;
			
			this.animation["falling"].layer = 2;
			this.animation["falling"].wrapMode = WrapMode.Loop;
			
			this.animation["throwing"].layer = 2;
			this.animation["throwing"].wrapMode = WrapMode.Once;
			
			this.animation["happy"].layer = 2;
			this.animation["happy"].wrapMode = WrapMode.Once;
			
			this.animation["hurt"].layer = 2;
			this.animation["hurt"].wrapMode = WrapMode.Loop;
			
			this.animation["happy"].layer = 2;
			this.animation["happy"].wrapMode = WrapMode.Once;
			
			this.animation["startClimbLadder"].layer = 2;
			this.animation["startClimbLadder"].wrapMode = WrapMode.Once;
			
			// Speed
			this.animation["throwing"].speed = 1.3f;
			this.animation["walk_on_ledge"].speed = 1.3f;
			this.animation["climb_the_platform"].speed = 1.3f;
			
			this.animation.Play("idle_Standby");
			
			SoundButton = GameObject.Find("Sound");
			
			AudioSource[] ASs = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
			
			// SOUND 0, also what an unset key reads, means sound on; the button texture and the
			// mute of every current AudioSource follow the saved value.
			if(PlayerPrefs.GetInt("SOUND") == 0)
			{
				SoundButton.renderer.material.mainTexture = Hands[2];
				
				foreach(AudioSource AS in ASs)
					AS.mute = false;
			}
			else
			{
				SoundButton.renderer.material.mainTexture = Hands[3];
				
				foreach(AudioSource AS in ASs)
					AS.mute = true;
			}
			
			// Get SoundFX from the game
			GameObject SoundsGame = GameObject.Find("SoundFX");
			SoundFX = (AudioSource)SoundsGame.GetComponent(typeof(AudioSource));
			
			// Find the hands object!
			HandFall = GameObject.Find("Hand");
			
			// Hides the rescue hand by lifting its local y to 100; the rope-fall trigger brings it
			// back to 3.75.
			Vector3 localPos = HandFall.transform.localPosition;
			localPos.y = 100;
			HandFall.transform.localPosition = localPos;
			
			// World
			world = GameObject.Find("World");
			
			// Initialize the game
			this.transform.position = spawn.transform.position;
			
			// The camera is snapped to the spawn on x and y so it does not ease in from its scene
			// position.
			var CameraPos = MainCamera.position;
			CameraPos.x = this.transform.position.x;
			MainCamera.position = CameraPos;
			
			CameraPos = MainCamera.position;
			CameraPos.y = this.transform.position.y;
			MainCamera.position = CameraPos;
			
			ReferenceZ = this.transform.position.z;
			
			// Initialize from save
			currentLevel = PlayerPrefs.GetInt("CURRENT_LEVEL");
			// Keys written by the CheckPoint trigger; both coordinates must be nonzero to count as
			// a save, since an unset key reads 0.
			var xPos = PlayerPrefs.GetFloat("SAVE_LEVEL_" + currentLevel + "x");
			var yPos = PlayerPrefs.GetFloat("SAVE_LEVEL_" + currentLevel + "y");
			
			if((xPos != 0) && (yPos != 0))
			{
				transform.position = new Vector3(xPos, transform.position.y, transform.position.z);
				transform.position = new Vector3(transform.position.x, yPos, transform.position.z);
				
				CameraPos = MainCamera.position;
				CameraPos.x = transform.position.x;
				MainCamera.position = CameraPos;
				
				CameraPos = MainCamera.position;
				CameraPos.y = transform.position.y;
				MainCamera.position = CameraPos;
				
				// A resumed level skips the intro banner; a fresh one shows message 4 on level 2
				// and message 3 otherwise, hidden after 2 seconds.
				Presentation.transform.position = new Vector3(Presentation.transform.position.x, 100, Presentation.transform.position.z);
			}
			else
			{
				if(currentLevel != 2)
					activeMessage(3);
				else
					activeMessage(4);
				
				StartCoroutine(effacePresentation(2));
			}
			
			// Each effect prefab is spawned once far off-screen at start.
			for (var i = 0 ; i < effects.Length ; i++)
			{
				var effect = Instantiate(effects[i], new Vector3(-1000,-1000,1000), Quaternion.identity);
				Destroy(effect, 1.0f); // delete after 1 second and let level in memory
			}
			
			activePlatform = null;
			
			// Small screens: lower quality
			if(Screen.width < 1000)
			{
				QualitySettings.SetQualityLevel(2, true);
				
				// On désactive les types LOD
				var gos = FindObjectsOfType(typeof(GameObject)) as GameObject[];
				foreach(GameObject go in gos)
					if(go.name == "LOD")
						Destroy(go);
			}
		}
		
		/// <summary>
		/// Runs before Start, so the button references and the platform flags are set before the
		/// first Update reads them.
		/// </summary>
		public virtual void Awake () {
			// On instancie nos Joysticks
			GameObject tempGUIJump = null;
			tempGUIJump = GameObject.Find("LeftJoystick");
			tempGUIJump = GameObject.Find("JumpJoystick");
			GUIJump = (GUITexture)tempGUIJump.GetComponent(typeof(GUITexture));
			
			tempGUIJump = GameObject.Find("ThrowJoystick");
			GUIThrow = (GUITexture)tempGUIJump.GetComponent(typeof(GUITexture));
			
			// On test si on est sur un Sony Ericsson
			
			if((SystemInfo.deviceModel.Contains("Sony Ericsson") && SystemInfo.deviceModel.Contains("R800")) || SystemInfo.deviceModel.Contains("Z1i"))
			{
				isSonyEricssonDevice = true;
				
				// On désactive les types LOD
				var gos = FindObjectsOfType(typeof(GameObject)) as GameObject[];
				foreach(GameObject go in gos)
					if(go.name == "LOD")
						Destroy(go);
				
				QualitySettings.SetQualityLevel(2, true);
				
				player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				activity = player.GetStatic<AndroidJavaObject>("currentActivity");
				currentConfig = activity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
			}
			else
			{
				isSonyEricssonDevice = false;
				
				QualitySettings.SetQualityLevel(3, true);
				joyVisible = 0;
			}
			
			GameObject tempGUISinglePad = null;
			// The object found in each branch is the one destroyed: on Windows JoystickTouch is
			// removed and the buttons hidden; elsewhere JoystickWeb is removed.
			if(SystemInfo.operatingSystem.Contains("Windows"))
			{
				tempGUISinglePad = GameObject.Find("JoystickTouch");
				isWindows = true;
				
				// Si on est sur un test, on cache les joysticks
				GUIJump.enabled = false;
				GUIThrow.enabled = false;
				
				joyVisible = 1;
			}
			else
				tempGUISinglePad = GameObject.Find("JoystickWeb");
			
			Destroy(tempGUISinglePad);
		}
		
		/// <summary>
		/// Follows the device's navigationHidden setting; joyVisible holds the current state, so
		/// the buttons are toggled only when the setting changes.
		/// </summary>
		public virtual void checkInput() {
			navHidden = currentConfig.Get<int>("navigationHidden");
			
			if(navHidden == 1 && joyVisible == 0)
			{
				GUIJump.enabled = false;
				GUIThrow.enabled = false;
				
				joyVisible = 1;
			}
			else
			{
				if(navHidden != 1 && joyVisible == 1)
				{
					GUIJump.enabled = true;
					GUIThrow.enabled = true;
					
					joyVisible = 0;
				}
			}
		}
		
		public virtual void Update() {
			// Every input is a one-frame value and is cleared before reading, so nothing carries
			// over unless set again this frame.
			throttle = 0.0f;
			sens = 0;
			throwing = 0;
			rope = 0;
			lastDirectionKey = 0;
			jump = 0;
			joyThrow = 0;
			
			joyHorizontal = 0;
			joyVertical = 0;
			joyJump = 0;
			
			joyMove = Vector3.zero;
			
			// Input depuis le pad
			if(isWindows)
			{
				// The pad angle becomes a camera-space direction, flattened and normalized, then
				// scaled by 5 times the force, so full force gives length 5; force 0.6 pointing
				// along +x gives x = 3 and joyHorizontal 1, while above 4 it gives 2 (run).
				joyMove = MainCamera.TransformDirection(new Vector3(Mathf.Sin(joystickSingle.outputAngleRad), 0, Mathf.Cos(joystickSingle.outputAngleRad)));
				joyMove.y = 0;
				joyMove.Normalize();
				joyMove *= 5*joystickSingle.outputForce;
				
				// Joystick regular
				if(joyMove.x > 4.0f)
					joyHorizontal = 2;
				else if(joyMove.x > 1.0f)
					joyHorizontal = 1;
				else if(joyMove.x < -4.0f)
					joyHorizontal = -2;
				else if(joyMove.x < -1.0f)
					joyHorizontal = -1;
				
				// Forward or back beyond 2 units becomes rope input for climbing.
				if(joyMove.z > 2.0f)
					rope = 1;
				else if(joyMove.z < -2.0f)
					rope = -1;
			}
			else
			{
				joyMove = MainCamera.TransformDirection(new Vector3(Mathf.Sin(joystickCircle.outputAngleRad), 0, Mathf.Cos(joystickCircle.outputAngleRad)));
				joyMove.y = 0;
				joyMove.Normalize();
				joyMove *= 5*joystickCircle.outputForce;
				
				// Joystick regular
				if(joyMove.x > 4.0f)
					joyHorizontal = 2;
				else if(joyMove.x > 1.0f)
					joyHorizontal = 1;
				else if(joyMove.x < -4.0f)
					joyHorizontal = -2;
				else if(joyMove.x < -1.0f)
					joyHorizontal = -1;
				
				if(joyMove.z > 2.0f)
					rope = 1;
				else if(joyMove.z < -2.0f)
					rope = -1;
			}
			
			// Bouton quitter
			if (Input.GetKeyDown(KeyCode.Escape))
				Application.LoadLevel("title");
				
			// Button taps only count while the buttons are shown (joyVisible 0).
			if(joyVisible == 0)
			{
				if(JumpJoystick.tapCount == 1)
					joyJump = 1;
				
				if(ThrowJoystick.tapCount == 1)
					joyThrow = 1;
			}
			
			grounded = controller.isGrounded;
			
			// isGrounded reflects the previous controller.Move, so jumped clears on the first
			// frame after landing.
			if(grounded) jumped = false;
			
			if(PlayerState == 0)
			{
				if(timerThrow > 0) timerThrow -= Time.deltaTime;
				
				if(ropeClimbTimeout > 0)
					ropeClimbTimeout -= Time.deltaTime;
				
				if(timerEffect > 0.0f) timerEffect -= Time.deltaTime;
				
				if(contactEnnemiCallback > 0) contactEnnemiCallback -= Time.deltaTime;
				
				// Callback pour le joystick Clim wall
				if(CanClimbCallback > 0) CanClimbCallback -= Time.deltaTime;
				
				// Rope callback
				if(RopeCallback > 0) RopeCallback -= Time.deltaTime;
				
				// Input lors de l'animation de lancé
				if(!this.animation.IsPlaying("throwing"))
				{
					// Récupération des variables du Pad
					if (Input.GetKey (KeyCode.LeftArrow) || joyHorizontal < 0) // Left
					{
						// On a wall rope, left and right do not move the character; they only
						// record lastDirectionKey, which picks the direction of the wall jump.
						if(CanClimb == 0)
						{
							// sens is 1 for both directions; the 270 or 90 yaw set here decides
							// which way forward points.
							sens = 1;
							
							// Animation gauche une fois sens activé
							this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 270, this.transform.localEulerAngles.z);
						}
						else
							lastDirectionKey = -1;
					}
						
					if (Input.GetKey (KeyCode.RightArrow) || joyHorizontal > 0) // Right
					{
						if(CanClimb == 0)
						{
							sens = 1;
							
							// Animation droite une fois sens activé
							this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 90, this.transform.localEulerAngles.z);
						}
						else
							lastDirectionKey = 1;
					}
					
					// Running: left shift, full pad tilt (±2) or joystick button 2.
					if (Input.GetKey(KeyCode.LeftShift) || joyHorizontal == 2 || joyHorizontal == -2 || Input.GetKey("joystick button 2"))
						throttle = 1;
					
					if(Input.GetKeyDown("space") || joyJump > 0 || Input.GetKey("joystick button 1"))
					{
						// A jump is accepted only on the ground or on a wall rope, not within
						// RopeCallback after a grab, and never in ledge mode.
						if(grounded || CanClimb > 0)
						{
							if(!(RopeCallback >= 0.01))
								if(walkMode == 0)
									jump = 1;
						}
					}
					
					// Up and down keys only drive climbing in CanClimb 2, the only value inside
					// the range.
					if(Input.GetKey (KeyCode.UpArrow) || joyVertical > 0)
						if(CanClimb > 1 && CanClimb < 3)
							rope = 1;
						
					if(Input.GetKey (KeyCode.DownArrow) || joyVertical < 0)
						if(CanClimb > 1 && CanClimb < 3)
							rope = -1;
						
					// A throw needs at least one fruit; further checks below can still cancel it.
					if (joyThrow > 0 || Input.GetKeyDown(KeyCode.RightShift) || Input.GetKey("joystick button 3"))
						if(Munitions > 0)
							throwing = 1;
				}
						
				// Grounded and not on a wall rope: horizontal speed is rebuilt from scratch and y
				// starts at zero.
				if(grounded && CanClimb == 0)
				{
					// Remise à zéro de la vitesse de l'effet
					referenceVitesseInitiale = 0;
					
					// Remise à zéro de la vitesse de caméra
					camSpeed = 8;
					camdivider = 8;
					
					// Landing after more than half a second in the air cuts straight to idle
					// instead of blending out of the fall.
					if(falltime > 0.5f)
					{
						this.animation.Stop();
						this.animation.Play("idle_Standby");
					}
					
					// With y zero here, the gravity step later in the frame adds a small downward
					// speed (25 × 1/60 × 3 ≈ 1.25 at 60 fps), which keeps the controller against
					// the ground.
					moveDirection = new Vector3(0, 0, sens);
					moveDirection = this.transform.TransformDirection(moveDirection);
					
					// Ledge walking moves at a third of walk speed, 12 / 3 = 4.
					if(walkMode == 0)
					{
						if(throttle < 1)
							moveDirection *= speed;
						else
							moveDirection *= runspeed;
					}
					else if(walkMode == 1)
						moveDirection *= (speed/3);
						
					falltime = 0;
				}
				else
				{
					// Airborne or on a wall rope; falltime only counts when not climbing.
					if(CanClimb == 0)
						falltime += Time.deltaTime;
					
					// Touching ground while on a wall rope ends the climb.
					if(grounded && CanClimb > 0)
					{
						this.animation.Stop();
						this.animation.Play("idle_Standby");
						
						CanClimb = 0;
					}
					else if(!grounded && walkMode == 0)
					{
						// Get the speed direction
						var direction = new Vector3(0, 0, sens);
						// Air control sets x directly from the facing: 12 walking or 15.6 running,
						// raised to 18 or 24 while jump0 is playing.
						direction = this.transform.TransformDirection(direction);
						
						if(!this.animation.IsPlaying("jump0"))
						{
							
							if(throttle < 1)
								moveDirection.x = direction.x * speed * 1;
							else
								moveDirection.x = direction.x * speed * 1.3f;
						}
						else 
						{
							if(throttle < 1)
								moveDirection.x = direction.x * speed * 1.5f;
							else
								moveDirection.x = direction.x * speed * 2;
						}
						
						// On vérifie si la direction est la même et sinon on change la référence
						if( referenceVitesseInitiale == 0 ||
							(referenceVitesseInitiale < 0 && moveDirection.x > 0) ||
							(referenceVitesseInitiale > 0 && moveDirection.x < 0)
						)
						{
							// Velocy reference
							referenceVitesseInitiale = moveDirection.x;
						}
						
						// On réduit la force du trône quand on est tombé
						if(moveDirection.x == 0 && referenceVitesseInitiale != 0)
						{
							// With no input in the air, 40% of the captured speed is kept; a
							// running reference of 15.6 gives 6.24. The reference is taken when it
							// is zero or the direction flips.
							moveDirection.x = referenceVitesseInitiale*0.4f;
						}
					}
					
					// On remet à zéro quand pas en saut ou tombé
					if(grounded)
						referenceVitesseInitiale = 0;
					
					// After a second airborne the character is no longer carried by its last
					// platform.
					if(falltime > 1)
					{
						activePlatform = null;
					}
				}
				
				if(jump == 1)
				{
					// An accepted jump sets timerJump to 0.9, which falls in the 0–1 window below
					// in the same frame, so the jump impulse is applied at once and timerJump
					// returns to 0.
					if(timerJump < 1)
					{
						if(throttle == 1)
						timerJump = 0.9f;
						else
						timerJump = 0.9f;
					}
				}
				
				if(timerJump > 1)
				{
					timerJump -= Time.deltaTime;
					sens = 0;
				}
				
				if(timerJump > 0 && timerJump < 1 && CanClimb == 0)
				{
					// Standing or walking jumps get jumpSpeed 16; a running jump with movement
					// gets 19.2.
					if(sens == 0 || throttle < 1)
					{
						this.animation["jump"].speed = 0.8f;
						moveDirection.y = jumpSpeed * 1;
					}
					else if(throttle > 0)
						moveDirection.y = jumpSpeed * 1.2f;
					
					timerJump = 0;
					SoundFX.PlayOneShot (Sons[4]);
				}
				
				// A throw is dropped while throwing, jumping, falling, climbing or under a jump
				// effect, so it never starts mid-air.
				if(throwing == 1)
					if(this.animation.IsPlaying("throwing") || this.animation.IsPlaying("jump0") || this.animation.IsPlaying("falling") || CanClimb > 0 || jumpEffect > 0)
						throwing = 0;
					
				// Wall jump: unparent, face by lastDirectionKey (right unless left was last
				// pressed), and launch forward at runspeed 20 and upward at 19.2.
				if(CanClimb > 0 && jump == 1 && CanClimb < 3)
				{
					// Need to detach
					this.transform.parent = null;
					
					// Check wich way :D
					
					if(lastDirectionKey == -1)
						this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 270, this.transform.localEulerAngles.z);
					else
						this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 90, this.transform.localEulerAngles.z);
						
					sens = 1;
					
					moveDirection = new Vector3(0, 0, sens);
					moveDirection = this.transform.TransformDirection(moveDirection);
					moveDirection *= runspeed;
					
					moveDirection.y = jumpSpeed * 1.2f;
					
					this.animation.Stop();
					this.animation.Play ("idle_Standby");
					this.animation.CrossFade ("jump0");
					SoundFX.PlayOneShot (Sons[4]);
					
					jumped = true;
					CanClimb = 0;
					jump = 0;
					timerJump = 0;
					// Half a second in which RopeLeft and RopeRight are ignored, so the jump
					// cannot grab the same wall again at once.
					CanClimbCallback = 0.5f;
				}
				else if(CanClimb == 1)
				{
					// First frame on a wall rope: stop, start the climb animation and move on to
					// state 2.
					activePlatform = null;
					
					moveDirection.x = 0;
					moveDirection.y = 0;
					this.animation.Stop();
					this.animation.CrossFade ("climb_the_ladder");
					
					CanClimb = 2;
				}
				else if(CanClimb == 2)
				{
					// Need to attach
					activePlatform = null;
					
					moveDirection.x = 0;
					// Climbing speed is rope × 10, and the animation speed follows rope, so it
					// plays backward going down and freezes when there is no input.
					moveDirection.y = rope*10;
					
					this.animation["climb_the_ladder"].speed = rope;
					this.animation.Play ("climb_the_ladder");
				}
				else if(CanClimb == 3)
				{
					// A Climb trigger was reached: the climb-up animation starts once and the
					// state waits in 4 until it ends.
					activePlatform = null;
					
					CanClimb = 4;
					
					moveDirection.x = 0;
					moveDirection.y = 0;
					
					this.animation.Play("idle_Standby");
					this.animation.CrossFade ("climb_the_platform");
					
					deltaPositionRelative = new Vector3(referenceToMove.x - this.transform.position.x, referenceToMove.y - this.transform.position.y, 0);
				}
				else if(CanClimb == 4 && !this.animation.IsPlaying("climb_the_platform"))
				{
					// When climb_the_platform finishes, the character is placed at the Climb
					// trigger and the model's local offset is reset to fixed values.
					this.animation.CrossFade ("idle_Standby", 0.2f);
					
					activePlatform = null;
					
					CanClimb = 0;
					
					this.transform.position = new Vector3(referenceToMove.x, this.transform.position.y, this.transform.position.z);
					this.transform.position = new Vector3(this.transform.position.x, referenceToMove.y, this.transform.position.z);
					
					Personnage.localPosition = new Vector3(0.006f, Personnage.localPosition.y, Personnage.localPosition.z);
					Personnage.localPosition = new Vector3(Personnage.localPosition.x, 1.24f, Personnage.localPosition.z);
				}
				else if(CanClimb == 0)
				{
					// Blend weights: run gets sens × throttle and walk gets sens × (1 − throttle);
					// walking gives walk 1 and run 0, and standing fades both to 0.
					if(walkMode == 0)
					{
						this.animation.Blend ("run", sens*throttle, 0.5f);
						this.animation.Blend ("walk", sens*(1-throttle), 0.5f);
						
						this.animation.Blend ("walk_on_ledge", 0f, 0.5f);
					}
					else if(walkMode == 1)
					{
						this.animation.Blend ("run", 0f, 0.5f);
						this.animation.Blend ("walk", 0f, 0.5f);
						
						this.animation.Blend ("walk_on_ledge", sens, 0.5f);
						
						throttle = 0;
					}
					
					// Animation dans le vide normale
					if(jump == 1 && throttle == 1)
					{
						// Any accepted jump cross-fades to jump0 and sets jumped, which selects
						// the lighter gravity below.
						this.animation.CrossFade ("jump0");
						jumped = true;
					}
					else if(jump == 1)
					{
						this.animation.CrossFade ("jump0");
						jumped = true;
					}
					
					// Gravity scale: 2.1 after a jump once jump0 has ended, 1.4 after a jump while
					// jump0 plays or on the ground, and 3 when walking off an edge; a 16 jump
					// under 25 × 1.4 = 35 peaks after about 0.46 s.
					if(!grounded && !this.animation.IsPlaying("jump0") && !this.animation.IsPlaying("jump0"))
					{
						if(jumped)
							moveDirection.y = moveDirection.y - gravity * Time.deltaTime * 2.1f;
						else
							moveDirection.y = moveDirection.y - gravity * Time.deltaTime * 3.0f;
					}
					else
					{
						if(jumped)
							moveDirection.y = moveDirection.y - gravity * Time.deltaTime * 1.4f;
						else
							moveDirection.y = moveDirection.y - gravity * Time.deltaTime * 3.0f;
					}
						
					
					// On baisse la vitesse de la caméra
					camSpeed = 12;
					// Reached whenever CanClimb is 0, on the ground or not, so these values
					// replace the 8/8 set in the grounded branch; 8/8 hold only on climbing
					// frames.
					camdivider = 3;
					
					if(falltime > 0.7f)
					{
						this.animation.CrossFade ("falling");
					}
				}
					
				// Tornado launch: y becomes 70 and the camera follows with a 200 clamp and divider
				// 1, so it jumps straight onto the character.
				if(jumpEffect == 1)
				{
					this.moveDirection.y = 70;
					
					camSpeed = 200;
					camdivider = 1;
					
					this.animation.CrossFade ("jump0");
					jumped = true;
					SoundFX.PlayOneShot (Sons[4]);
					
					rotationBeforeAction = (int)this.transform.localEulerAngles.y;
				}
				else if(jumpEffect == 2)
				{
					// Knockback from an enemy: pushed to −x at 60 when the enemy is to the right
					// (2) or +x at 60 (3), with a small lift.
					this.moveDirection.y = 3;
					this.moveDirection.x = -speed*5;
					
					camSpeed = 200;
					camdivider = 1;
				}
				else if(jumpEffect == 3)
				{
					this.moveDirection.y = 3;
					this.moveDirection.x = speed*5;
					
					camSpeed = 200;
					camdivider = 1;
				}
				else if(timerJump > 1)
					moveDirection.x = 0;
				
				// On vérifie la plateforme
				if(activePlatform != null)
				{
					// The platform point is the character's last position in platform space; the
					// distance it moved since the last frame is added before the controller moves.
					var newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
                    var moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
					this.transform.position = this.transform.position + moveDistance;
					lastPlatformVelocity = (newGlobalPlatformPoint - activeGlobalPlatformPoint) / Time.deltaTime;
				}
				else
				{
					lastPlatformVelocity = Vector3.zero;
				}
				
				// Move direction
				controller.Move(moveDirection * Time.deltaTime);
				
				// Re-recorded after the move, so next frame's shift is measured from where the
				// character ended up on the platform.
				if (activePlatform != null) {
		            activeGlobalPlatformPoint = this.transform.position;
		            activeLocalPlatformPoint = activePlatform.InverseTransformPoint(this.transform.position);
		        }
				
				// Caméra Position
				difference = Personnage.position - MainCamera.position;
				
				// A gap over 39 on x or 25 on y raises the clamp to 100 so the camera catches up
				// fast; a gap within 0.2 is left alone.
				actualSpeed = camSpeed;
				
				if(Mathf.Abs(difference.x) > 39)
					actualSpeed = 100;
				
				if(Mathf.Abs(difference.y) > 25)
					if(actualSpeed > 0)
						actualSpeed = 100;
				
				// Example: a 30-unit x gap with camSpeed 12 and camdivider 3 clamps to 12 and
				// moves the camera 4 units this frame.
				if(difference.x > actualSpeed)
					difference.x = actualSpeed;
					
				if(difference.x < -actualSpeed)
					difference.x = -actualSpeed;
					
				if(difference.y > actualSpeed)
					difference.y = actualSpeed;
					
				if(difference.y < -actualSpeed)
					difference.y = -actualSpeed;
				
				if(difference.x > 0.2f || difference.x < -0.2f)
				{
	                var CameraPos = MainCamera.position;
					CameraPos.x = MainCamera.position.x + difference.x / camdivider;
	                MainCamera.position = CameraPos;
				}
				
				if(difference.y > 0.2f || difference.y < -0.2f)
				{
	                var CameraPos = MainCamera.position;
					CameraPos.y = MainCamera.position.y + difference.y / camdivider;
	                MainCamera.position = CameraPos;
				}
				
				// On garde le personnage en Z à une position fixe
				Vector3 newPosition = this.transform.position;
				newPosition.z = ReferenceZ;
				
				this.transform.position = newPosition;
				
				// On vérifie si l'on est sur un SE pour checker l'affichage des visuels
				if(isSonyEricssonDevice)
					checkInput();
				
				// Reset Jump Effect
				jumpEffect = 0;
				
				// Throw management
				if(throwing == 1 && timerThrow < 0.1)
				{
					// anim du lancé
					timerThrow = 1;
					
					// timerThrow is set to 1 and counts down, so throws are at least about 0.9 s
					// apart; the fruit is created at an offset from the throwing hand and parented
					// to it until throwFruit releases it.
					Munitions --;
					MunitionsCounter.text = "" + Munitions;
					
					// The yaw is passed as an int; throwFruit treats exactly 90 as right and any
					// other value as left.
					var actualDirection = this.transform.localEulerAngles.y;
					var fruit = (GameObject)Instantiate(MunitionsThrown[ActualMunition], new Vector3(ThrowHand.position.x + 0.41f, ThrowHand.position.y - 0.35f, ThrowHand.position.z), Quaternion.Euler(-90,0,0));
					
					fruit.transform.parent = ThrowHand;
					this.animation.CrossFade ("throwing", 0.1f);
					
					// Appel de l'effet
					StartCoroutine(throwFruit(fruit, (int)actualDirection));
				}
				
				// Vérifier si le joueur ne s'envole pas
				if(falltime > 10)
				{
					// respawn runs up to its first yield at once and sets falltime to 0 and
					// PlayerState to -1, so this starts only one respawn.
					StartCoroutine (respawn(2));
				}
			}
			else if(PlayerState == 2)
			{
				// Gravity-only state after a respawn: y is rebuilt every frame, so the drop speed
				// stays at 25 × 1/60 × 2.1 ≈ 0.875 at 60 fps instead of growing.
				moveDirection = Vector3.zero;
				
				moveDirection.y = moveDirection.y - gravity * Time.deltaTime * 2.1f;
				
				// Move direction
				controller.Move(moveDirection * Time.deltaTime);
			}
			else if(PlayerState == 1)
			{
				// Rescue mini-game: the character does not move; taps on the hand lower
				// compteurFall, and running out of time or reaching zero returns to state 0.
				TimerFall -= Time.deltaTime;
				
				// Timeout: hide the hand and show message 5; the character resumes play where it
				// is.
				if(TimerFall < 0)
				{
					var localPos = HandFall.transform.localPosition;
					localPos.y = 100;
					HandFall.transform.localPosition = localPos;
					
					activeMessage(5); // dommage
					
					StartCoroutine(effacePresentation(2));
					PlayerState = 0;
				}
				else if(compteurFall < 1)
				{
					// Enough taps: success message, happy animation, hand hidden.
					PlayerState = 0;
					
					falltime = 0;
					
					activeMessage(1); // super
					
					StartCoroutine(effacePresentation(2));
					
					// On stop les anims
					this.animation.Stop();
					this.animation.Play("idle_Standby");
					this.animation.CrossFade ("happy", 0.2f);
					
					var localPos = HandFall.transform.localPosition;
					localPos.y = 100;
					HandFall.transform.localPosition = localPos;
				}
				else
				{
					// The countdown text shows whole seconds, e.g. 4.7 displays as 4.
					if(PlayerPrefs.GetInt("LANGUE") == 0)
						PresentationText.text = "DONT FALL ! " + Mathf.Floor(TimerFall);
					else
						PresentationText.text = "TU TOMBES ! " + Mathf.Floor(TimerFall);
				}
			}
			else if(PlayerState == 3)
			{
				// On a swinging rope, left and right only choose the jump-off direction (-1 or 1),
				// up is blocked by raiseRope, and down always works.
				if(Input.GetKey (KeyCode.LeftArrow) || joyHorizontal < 0)
				{
						sens = -1;
				}
				
				if(Input.GetKey (KeyCode.RightArrow) || joyHorizontal > 0)
				{
						sens = 1;
				}
				
				if(Input.GetKeyDown("space") || joyJump > 0 || Input.GetKey("joystick button 1"))
				{
					jump = 1;
				}
				
				if(Input.GetKey (KeyCode.UpArrow) || joyVertical > 0)
				{
					if(raiseRope == 0)
						rope = 1;
				}
				
				if(Input.GetKey (KeyCode.DownArrow) || joyVertical < 0)
				{
					rope = -1;
				}
				
				// Need to detach
				activePlatform = null;
				
				if(jump == 1)
				{
					// Jumping off: unparent, keep only the yaw, face by sens, then launch forward
					// at 20 and up at 19.2 as for a wall jump.
					this.transform.parent = null;
					
					// On remet en position ok
					this.transform.localEulerAngles = new Vector3(0, this.transform.localEulerAngles.y, this.transform.localEulerAngles.z);
					this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, 0);
					
					if(sens == -1)
						this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 270, this.transform.localEulerAngles.z);
					else
						this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 90, this.transform.localEulerAngles.z);
						
					sens = 1;
					
					moveDirection = new Vector3(0, 0, sens);
					moveDirection = this.transform.TransformDirection(moveDirection);
					moveDirection *= runspeed;
					
					moveDirection.y = jumpSpeed * 1.2f;
					
					PlayerState = 0;
					
					timerJump = 0;
					
					this.animation.CrossFade ("jump0");
					jumped = true;
					SoundFX.PlayOneShot (Sons[4]);
					
					// On empêche de remonter directement
					ropeClimbTimeout = 0.75f;
					// ropeClimbTimeout of 0.75 stops the same rope from being grabbed again right
					// away; another rope resets it in the SwingTrigger handler.
					raiseRope = 0;
					falltime = 0;
				}
				else
				{
					
					
					// Holds the character 2 units to the side of the pivot, on the side set by its
					// yaw, while the rope swings.
					if(this.transform.localEulerAngles.y > 150)
						this.transform.localPosition = new Vector3(2, this.transform.localPosition.y, this.transform.localPosition.z);
					else
						this.transform.localPosition = new Vector3(-2, this.transform.localPosition.y, this.transform.localPosition.z);
						
					if(rope != 0)
					{
						this.animation["climb_the_ladder"].speed = rope;
						this.animation.Play("climb_the_ladder");
						
						// Climbing moves along the pivot's local y at 10 units per second, so it
						// follows the rope's tilt.
						this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + rope * Time.deltaTime * 10, this.transform.localPosition.z);
					}
				}
				
				
				
				// Same camera easing as in state 0, so the view follows the swinging character.
				difference = Personnage.position - MainCamera.position;
				
				actualSpeed = camSpeed;
				
				if(Mathf.Abs(difference.x) > 39)
					if(actualSpeed > 0)
						actualSpeed = 100;
					else
						actualSpeed = -100;
				
				if(Mathf.Abs(difference.y) > 25)
					if(actualSpeed > 0)
						actualSpeed = 100;
					else
						actualSpeed = -100;
				
				if(difference.x > actualSpeed)
					difference.x = actualSpeed;
					
				if(difference.x < -actualSpeed)
					difference.x = -actualSpeed;
					
				if(difference.y > actualSpeed)
					difference.y = actualSpeed;
					
				if(difference.y < -actualSpeed)
					difference.y = -actualSpeed;
				
				if(difference.x > 0.2f || difference.x < -0.2f)
				{
	                var CameraPos = MainCamera.position;
					CameraPos.x = MainCamera.position.x + difference.x / camdivider;
	                MainCamera.position = CameraPos;
				}
				
				if(difference.y > 0.2f || difference.y < -0.2f)
				{
	                var CameraPos = MainCamera.position;
					CameraPos.y = MainCamera.position.y + difference.y / camdivider;
	                MainCamera.position = CameraPos;
				}
			}
		}
		
		/// <summary>
		/// pickObject is the object under the tap; nothing happens when the tap hits nothing.
		/// </summary>
		public virtual void On_SimpleTap(Gesture gesture) {
			if(gesture.pickObject)
			{
				 tappedName = gesture.pickObject.name;
				 
				 // Each hand tap uses up one of the required taps and moves the hand to the other
				 // side with the matching texture: a hand at negative x goes to 11.5 with
				 // Hands[1], otherwise to -10 with Hands[0].
				 if(PlayerState == 1 && tappedName == "Hand")
				 {
					compteurFall --;
					
					var handSide = 0;
					
					if(HandFall.transform.localPosition.x < 0)
						handSide = 1;
					else
						handSide = 0;
					
					var localPos = HandFall.transform.localPosition;
					localPos.y = 3.75f;
					HandFall.transform.localPosition = localPos;
					
					HandFall.renderer.material.mainTexture = Hands[handSide];
					
					if(handSide == 0)
					{
						HandFall.transform.localPosition = new Vector3(-10, HandFall.transform.localPosition.y, HandFall.transform.localPosition.z);
					}
					else
					{
						HandFall.transform.localPosition = new Vector3(11.5f, HandFall.transform.localPosition.y, HandFall.transform.localPosition.z);
					}
				 }
				 else if(tappedName == "Presentation")
				 {
				 	// Tapping the banner hides it early.
				 	Presentation.transform.position = new Vector3(Presentation.transform.position.x, 100, Presentation.transform.position.z);
				 }
				
				// Musique ON/OFF
				else if(tappedName == "Sound")
				{
					
					AudioSource[] ASs = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
					
					// Toggles the saved SOUND value and swaps the button texture; the mute applies
					// to the AudioSources found at the time of the tap.
					if(PlayerPrefs.GetInt("SOUND") == 0)
					{
						PlayerPrefs.SetInt("SOUND", 1);
						SoundButton.renderer.material.mainTexture = Hands[3];
						
						foreach(AudioSource AS in ASs)
							AS.mute = true;
					}
					else
					{
						PlayerPrefs.SetInt("SOUND", 0);
						SoundButton.renderer.material.mainTexture = Hands[2];
						
						foreach(AudioSource AS in ASs)
							AS.mute = false;
					}
				}
			}
		}
		
		/// <summary>
		/// Respawn sequence of about 4 s: frozen and hidden (-1) for 1.5 s, moved to spawn, 0.5 s
		/// later shown facing the camera in gravity-only state 2, then normal play after another
		/// 1.5 s.
		/// </summary>
		public virtual IEnumerator respawn(int effectToPlay) { 
			
			// On ajoute le if pour éviter que la respawn survienne au mauvais moment avec la chute dans le gouffre de lave de la tour obsédée
			if(PlayerState == -1)
				yield break;
			
			// Effect index chooses the death effect: 0 for Mort, 2 for Mort1 and for falling too
			// long.
			var effect = Instantiate(effects[effectToPlay], new Vector3(this.transform.position.x, this.transform.position.y + 10, -7), Quaternion.identity);
			Destroy(effect, 1.0f); // delete after 1 second and let level in memory
			
			var CameraPos = MainCamera.position;
			CameraPos.x = this.transform.position.x;
			MainCamera.position = CameraPos;
				
			CameraPos = MainCamera.position;
			CameraPos.y = this.transform.position.y;
			MainCamera.position = CameraPos;
			
			// -1 makes Update skip all movement and makes every trigger handler return early, so a
			// second death cannot start while this one runs.
			PlayerState = -1;
			falltime = 0;
			
			this.transform.parent = null;
			
			activePlatform = null;
			
			this.transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y, this.transform.eulerAngles.z);
			this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, 90, this.transform.eulerAngles.z);
			this.transform.eulerAngles = new Vector3(this.transform.eulerAngles.x, this.transform.eulerAngles.y, 0);
			CharTexture.enabled = false;
			
			this.animation.Stop();
			yield return new WaitForSeconds(1.5f);
			
			SoundFX.PlayOneShot (Sons[5]);
			
			// spawn is whichever checkpoint was touched last, since the CheckPoint handler
			// replaces it.
			this.transform.position = spawn.transform.position;
			
			// On réinitialise aussi la vitesse de caméra
			camSpeed = 8;
			camdivider = 8;
			
			// Remise à 0 de la marche
			walkMode = 0;
			
			CameraPos = MainCamera.position;
			CameraPos.x = this.transform.position.x;
			MainCamera.position = CameraPos;
				
			CameraPos = MainCamera.position;
			CameraPos.y = this.transform.position.y;
			MainCamera.position = CameraPos;
			
			yield return new WaitForSeconds(0.5f);
			
			this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 180, this.transform.localEulerAngles.z);
			
			// State 2 lets the character settle under gravity without input while the angry
			// animation plays.
			PlayerState = 2;
			this.animation.CrossFade ("angry");
			CharTexture.enabled = true;
			
			yield return new WaitForSeconds(1.5f);
			
			PlayerState = 0;
			falltime = 0;
			
			yield return new WaitForSeconds(0.5f);
			
			// Returns to idle only if nothing else has replaced the angry animation in the last
			// half second.
			if(this.animation.IsPlaying("angry"))
				this.animation.Play("idle_Standby");
			
		}
			
		/// <summary>
		/// Reacts to triggers by the touched object's name; the order of the checks matters,
		/// because the first matching name wins.
		/// </summary>
		public virtual void OnTriggerEnter(Collider collision) {
			if(PlayerState == -1)
				return;
				
			colliderName = collision.gameObject.name;
				
			if(colliderName == "Mort")
			{
				SoundFX.PlayOneShot (Sons[7]);
				StartCoroutine (respawn(0));
			}
			else if(colliderName == "Mort1")
			{
				SoundFX.PlayOneShot (Sons[1]);
				StartCoroutine (respawn(2));
			}
			else if(colliderName == "RopeLeft" && CanClimb == 0 && !(CanClimbCallback >= 0.01))
			{
				// Grabbing a wall rope: only when not climbing and outside the half second after a
				// wall jump; x snaps to the rope and the yaw faces the wall (90 for RopeLeft, 270
				// for RopeRight).
				falltime = 0;
				
				CanClimb = 1;
				referenceVitesseInitiale = 0;
				
				// Border
				this.transform.position = new Vector3(collision.transform.position.x, this.transform.position.y, this.transform.position.z);
				
				this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 90, this.transform.localEulerAngles.z);
				// Blocks jumping for 0.4 s after the grab, so the press used to reach the rope
				// does not launch off again.
				RopeCallback = 0.4f;
			}
			else if(colliderName == "RopeRight" && CanClimb == 0 && !(CanClimbCallback >= 0.01))
			{
				falltime = 0;
				
				CanClimb = 1;
				referenceVitesseInitiale = 0;
				
				// Border
				this.transform.position = new Vector3(collision.transform.position.x, this.transform.position.y, this.transform.position.z);
				
				this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 270, this.transform.localEulerAngles.z);
				RopeCallback = 0.4f;
			}
			else if(colliderName == "Climb" && CanClimb == 2)
			{
				// A Climb trigger only counts while climbing (CanClimb 2); OnTriggerStay repeats
				// this, so a climber already inside the trigger is caught too.
				falltime = 0;
				
				CanClimb = 3;
				referenceVitesseInitiale = 0;
				
				referenceToMove = collision.transform.position;
			}
			else if(colliderName == "Tornade")
			{
				falltime = 0;
				
				// jumpEffect is consumed and cleared by the next state-0 Update.
				jumpEffect = 1;
				referenceVitesseInitiale = 0;
			}
			else if(colliderName == "LedgeWalk")
			{
				// Ledge mode stays on until OnTriggerExit leaves the same trigger.
				walkMode = 1;
				referenceVitesseInitiale = 0;
			}
			else if(colliderName == "CheckPoint")
			{
				referenceVitesseInitiale = 0;
				
				// On envoie un message
				activeMessage(0);
				StartCoroutine(effacePresentation(2));
				
				SoundFX.PlayOneShot (Sons[0]);
				
				// Renaming the touched object from CheckPoint stops this branch from firing for it
				// again; the previous spawn is renamed too.
				spawn.gameObject.name = "OldCheckPoint";
				collision.gameObject.name = "Spawn";
				
				// Saves the position read by Start on the next load and the fruit count for this
				// level.
				PlayerPrefs.SetFloat("SAVE_LEVEL_" + currentLevel + "x", collision.transform.position.x);
				PlayerPrefs.SetFloat("SAVE_LEVEL_" + currentLevel + "y", collision.transform.position.y);
				
				PlayerPrefs.SetInt("MUNITIONS_" + currentLevel, Munitions);
				
				spawn = collision.gameObject;
				
				var effect = Instantiate(effects[1], new Vector3(this.transform.position.x, this.transform.position.y + 10, -7), Quaternion.identity);
				Destroy(effect, 1.0f); // delete after 1 second and let level in memory
			}
			else if(colliderName == "Munitions")
			{
				// The fruit type comes from the name of the pickup's parent, which must be one of
				// the six names below; its index also selects the thrown prefab.
				var prefabName = collision.transform.parent.gameObject.name;
				var munitionsObject = GameObject.Find("Munitions_visuel");
				
				GameObject actualMunitionsObject = null;
				
				if(prefabName == "Munition_Banana")
				{
					actualMunitionsObject = (GameObject)Instantiate(MunitionsToThrow[0], munitionsObject.transform.position, Quaternion.Euler(-90, 0, 0));
					ActualMunition = 0;
				}
				else if(prefabName == "Munition_Cerise")
				{
					actualMunitionsObject = (GameObject)Instantiate(MunitionsToThrow[1], munitionsObject.transform.position, Quaternion.Euler(-90, 0, 0));
					ActualMunition = 1;
				}
				else if(prefabName == "Munition_Pineapple")
				{
					actualMunitionsObject = (GameObject)Instantiate(MunitionsToThrow[2], munitionsObject.transform.position, Quaternion.Euler(-90, 0, 0));
					ActualMunition = 2;
				}
				else if(prefabName == "Munition_Poire")
				{
					actualMunitionsObject = (GameObject)Instantiate(MunitionsToThrow[3], munitionsObject.transform.position, Quaternion.Euler(-90, 0, 0));
					ActualMunition = 3;
				}
				else if(prefabName == "Munition_Pomme")
				{
					actualMunitionsObject = (GameObject)Instantiate(MunitionsToThrow[4], munitionsObject.transform.position, Quaternion.Euler(-90, 0, 0));
					ActualMunition = 4;
				}
				else if(prefabName == "Munition_Watermelon")
				{
					actualMunitionsObject = (GameObject)Instantiate(MunitionsToThrow[5], munitionsObject.transform.position, Quaternion.Euler(-90, 0, 0));
					ActualMunition = 5;
				}
				
				SoundFX.PlayOneShot (Sons[2]);
				
				// The HUD icon is replaced: the old Munitions_visuel is destroyed and the new
				// instance is parented under HUD with the same name, so the next pickup finds it.
				Destroy(munitionsObject);
				
				var HUDObject = GameObject.Find("HUD");
				actualMunitionsObject.transform.parent = HUDObject.transform;
				actualMunitionsObject.name = "Munitions_visuel";
				
				var effect = Instantiate(effects[1], new Vector3(collision.transform.position.x, collision.transform.position.y, -7), Quaternion.Euler( -90, 0, 0));
				Destroy(effect, 2.0f); // delete after 2 seconds and let level in memory
				
				// Delete item
				Destroy(collision.gameObject);
				
				// Each pickup adds 2 fruit, one every 0.2 s.
				StartCoroutine (addMunitions(2));
			}
			else if(colliderName == "EnnemiCollider" && PlayerState != -1)
			{	
				referenceVitesseInitiale = 0;
				
				// Son
				if(!(contactEnnemiCallback >= 0.01))
				{
					// Sound and effect play at most once per second of contact; the knockback
					// below applies on every hit.
					SoundFX.PlayOneShot (Sons[1]);
					
					contactEnnemiCallback = 1;
					
					var effect = Instantiate(effects[2], new Vector3(this.transform.position.x, this.transform.position.y, -26), Quaternion.identity);
					Destroy(effect, 1.0f); // delete after 1 second and let level in memory
				}
				
				// A hit also knocks the character off a swinging rope: unparent, clear tilt and
				// return to state 0.
				this.transform.parent = null;
				// On remet en position ok
				this.transform.localEulerAngles = new Vector3(0, this.transform.localEulerAngles.y, this.transform.localEulerAngles.z);
				this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, 0);
				
				PlayerState = 0;
				// Three seconds before the same rope can be grabbed again.
				ropeClimbTimeout = 3;
				
				// Knockback points away from the enemy: an enemy to the right gives jumpEffect 2
				// (push left).
				if(collision.transform.position.x > this.transform.position.x)
					jumpEffect = 2;
				else
					jumpEffect = 3;
					
				if(timerEffect < 0.01)
					timerEffect = 1.5f;
				
				// On a ledge, a hit switches to the rescue mini-game.
				if(walkMode == 1 && PlayerState != 1)
					PlayerState = 1;
				else if(walkMode == 1 && PlayerState == 1)
					TimerFall = -1;
			}
			else if(colliderName == "MagicRock")
			{
				referenceVitesseInitiale = 0;
				// The stone sequence freezes the player and ends the level from within the
				// coroutine.
				StartCoroutine (getMagicRock(collision.gameObject));
			}
			else if(colliderName == "ForestMaster")
			{
				referenceVitesseInitiale = 0;
				
				activeMessage(7);
				// The banner text is set, but the scene change to theend is requested in the same
				// call.
				Application.LoadLevel ("theend");
			}
			else if(colliderName == "RopeFall")
			{
				referenceVitesseInitiale = 0;
				
				// The RopeFall trigger is destroyed, so this mini-game runs once per trigger.
				Destroy(collision.gameObject);
				
				this.animation.Stop();
				this.animation.Play("hurt");
				PlayerState = 1;
				TimerFall = 6.0f;
				falltime = 0;
				// Six seconds to land four taps on the hand.
				compteurFall = 4;
				
				activeMessage(2); // dont fall
				
				var localPos = HandFall.transform.localPosition;
				localPos.y = 3.75f;
				HandFall.transform.localPosition = localPos;
				
				// The random side decides where the hand first appears and which texture it shows.
				var handSide = (int)Mathf.Floor(Random.value*2);
				
				HandFall.renderer.material.mainTexture = Hands[handSide];
				
				if(handSide == 0)
				{
					HandFall.transform.localPosition = new Vector3(-10, HandFall.transform.localPosition.y, HandFall.transform.localPosition.z);
				}
				else
				{
					HandFall.transform.localPosition = new Vector3(11.5f, HandFall.transform.localPosition.y, HandFall.transform.localPosition.z);
				}
			}
			else if(colliderName == "SwingTrigger" && PlayerState != 3)
			{	
				referenceVitesseInitiale = 0;
				
				// A swinging rope is identified by the trigger's parent; touching a different rope
				// than last time clears the re-grab timeout.
				lastRopeTest = collision.transform.parent.gameObject;
				
				if(!lastRope || lastRope != lastRopeTest)
					ropeClimbTimeout = 0;
				
				// Grabbing only happens in the air and outside the timeout; the short timeout set
				// here stops a second grab during the same contact.
				if(ropeClimbTimeout < 0.02f && !grounded)
				{
					
					
					ropeClimbTimeout = 0.03f;
					
					lastRope = collision.transform.parent.gameObject;
					
					ropePivot = collision.gameObject;
					// The character is parented to the trigger, so it swings with the rope; Update
					// then keeps its local offset.
					this.transform.parent = ropePivot.transform;
					
					this.transform.localEulerAngles = new Vector3(0, this.transform.localEulerAngles.y, this.transform.localEulerAngles.z);
					this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, 0);
					
					if(this.transform.localEulerAngles.y > 150)
						this.transform.localPosition = new Vector3(2, this.transform.localPosition.y, this.transform.localPosition.z);
					else
						this.transform.localPosition = new Vector3(-2, this.transform.localPosition.y, this.transform.localPosition.z);
					
					this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 0);
					// Starts 5 units below the pivot, 2 to the side by facing, with local z 0.
					this.transform.localPosition = new Vector3(this.transform.localPosition.x, -5, this.transform.localPosition.z);
					
					this.animation.Stop();
					this.animation.Play("startClimbLadder");
					
					PlayerState = 3;
				}
			}
			else if(colliderName == "TopLevel" && PlayerState == 3)
			{
				referenceVitesseInitiale = 0;
				// Near the top of the rope, climbing up is blocked until OnTriggerExit leaves it.
				raiseRope = 1;
			}
			else if(colliderName == "BottomLevel" && PlayerState == 3) 
			{
				// Only the bottom trigger of the rope being held counts: the pivot's parent must
				// be the trigger's parent.
				if(this.transform.parent.transform.parent == collision.transform.parent)
				{
					this.transform.parent = null;
					
					// Remise à zéro de la vitesse de l'effet
					referenceVitesseInitiale = 0;
					
					// On remet en position ok
					this.transform.localEulerAngles = new Vector3(0, this.transform.localEulerAngles.y, this.transform.localEulerAngles.z);
					this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, 0);
					
					if(sens == -1)
						this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 270, this.transform.localEulerAngles.z);
					else
						this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 90, this.transform.localEulerAngles.z);
					
					PlayerState = 0;
					
					this.animation.Stop();
					this.animation.Play("idle_Standby");
					
					// One second before a rope can be grabbed again after sliding off its bottom.
					ropeClimbTimeout = 1;
					raiseRope = 0;
				}
			}
		}
		
		/// <summary>
		/// Called for each contact during controller.Move; hits while moving up are ignored.
		/// </summary>
		public virtual void OnControllerColliderHit(ControllerColliderHit hit) {
			if(hit.moveDirection.y > 0.01)
			{
				return;
			}
			
			// A mostly-downward move onto an upward-facing surface (normal.y above 0.9) makes that
			// collider the platform to ride.
			if (hit.moveDirection.y < -0.9 && hit.normal.y > 0.9)
			{
				activePlatform = hit.collider.transform;
				// Uses the local point from the last recorded frame; Update overwrites both points
				// after its next move.
				activeGlobalPlatformPoint = activePlatform.TransformPoint (activeLocalPlatformPoint);
			}
		}
		
		/// <summary>
		/// Ignored while frozen (-1), like the other trigger callbacks.
		/// </summary>
		public virtual void OnTriggerExit(Collider collision) {
			if(PlayerState == -1)
				return;
			
			colliderName = collision.gameObject.name;
			
			if(colliderName == "LedgeWalk") 
			{
				// Leaving a ledge zone restores normal walking and jumping.
				walkMode = 0;
			}
			else if(colliderName == "TopLevel" && PlayerState == 3) 
			{
				// Leaving the top zone allows climbing up again.
				raiseRope = 0;
			}
		}
		
		/// <summary>
		/// Catches a Climb trigger the climber is already inside when CanClimb becomes 2, which
		/// OnTriggerEnter would miss.
		/// </summary>
		public virtual void OnTriggerStay(Collider collision) {
			if(PlayerState == -1)
				return;
			
			colliderName = collision.gameObject.name;
			
			if(colliderName == "Climb" && CanClimb == 2)
			{
				falltime = 0;
				
				CanClimb = 3;
				
				referenceToMove = collision.transform.position;
			}
		}
		
		/// <summary>
		/// Level end with the stone: about 4 s of frozen celebration, then the title scene.
		/// </summary>
		public virtual IEnumerator getMagicRock(GameObject rock) {
			this.animation.Stop();
			activeMessage(6);
			
			// -1 stops movement in Update and blocks further triggers and respawns.
			PlayerState = -1;
			
			// Turn bomberman
			this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 180, this.transform.localEulerAngles.z);
			
			// A stone flag is saved only for levels 1, 3, 4 and 5; other levels save none.
			if(currentLevel == 1)
				PlayerPrefs.SetInt("STONE_BEACH", 1);
			else if(currentLevel == 4)
				PlayerPrefs.SetInt("STONE_PINE", 1);
			else if(currentLevel == 3)
				PlayerPrefs.SetInt("STONE_FOREST", 1);
			else if(currentLevel == 5)
				PlayerPrefs.SetInt("STONE_SHROOM", 1);
			
			// These effect instances are not given a destroy timer.
			Instantiate(effects[1], new Vector3(this.transform.position.x, this.transform.position.y + 10, -7), Quaternion.identity);
			Instantiate(effects[3], new Vector3(this.transform.position.x - 5, this.transform.position.y + 5, -7), Quaternion.identity);
			Instantiate(effects[4], new Vector3(this.transform.position.x + 5, this.transform.position.y + 5, -7), Quaternion.identity);
			
			// Wesh la vieille bombe tourne dans le bad
			this.animation.Play("happy");
			
			yield return new WaitForSeconds(1.5f);
			
			// On stop la rotation de bomberman
			this.animation.Stop();
			
			// Effects again
			
			if(!isSonyEricssonDevice)
			{
				// The second burst of effects is skipped on the low-end device models found in
				// Awake.
				Instantiate(effects[1], new Vector3(this.transform.position.x, this.transform.position.y + 10, -7), Quaternion.identity);
				Instantiate(effects[3], new Vector3(this.transform.position.x - 5, this.transform.position.y + 5, -7), Quaternion.identity);
				Instantiate(effects[4], new Vector3(this.transform.position.x + 5, this.transform.position.y + 5, -7), Quaternion.identity);
			}
			
			// Wesh la vieille bombe chill
			this.animation.Play("happy");
			
			// Disparition du caillou
			Destroy(rock);
			
			yield return new WaitForSeconds(2.5f);
			
			// Level over
			Application.LoadLevel("title");
		}
		
		/// <summary>
		/// Disabling the component stops Update and with it all input and movement.
		/// </summary>
		public virtual void OnEndGame() {
			this.enabled = false;
		}
		
		/// <summary>
		/// Releases a fruit created in Update: aim, wait for the throw animation, then hand it to
		/// physics.
		/// </summary>
		public virtual IEnumerator throwFruit(GameObject Fruit, int Direction) { 
			
			// Cas du spawn en fall et de la mort en fall
			if(PlayerState == -1)
				yield break;
			
			// Upward speed by vertical input: 40 for up, 5 for neutral, -5 for down.
			var velocityY = 0;
			
			if(joyVertical == 1)
				velocityY = 40;
			else if(joyVertical == 0)
				velocityY = 5;
			else if(joyVertical == -1)
				velocityY = -5;
			
			// On the ground the release waits 0.95 s to match the throwing animation; in the air
			// it happens at once.
			if(!this.animation.IsPlaying("jump0") && !this.animation.IsPlaying("falling"))
				yield return new WaitForSeconds(0.95f);
			
			// The fruit may have been destroyed during the wait, and a destroyed object tests
			// false here.
			if(Fruit)
			{
				SoundFX.PlayOneShot (Sons[6]);
				
				// The fruit is moved onto the play plane, detached into the world so it stops
				// following the hand, and given gravity.
				Fruit.transform.localPosition = new Vector3(Fruit.transform.localPosition.x, Fruit.transform.localPosition.y, 0);
				Fruit.transform.parent = world.transform;
				Fruit.rigidbody.useGravity = true;
				
				// Horizontal speed is 30 toward the facing, then y is set from the vertical input.
				if(Direction == 90)
					Fruit.rigidbody.velocity = new Vector3(30, Fruit.rigidbody.velocity.y, Fruit.rigidbody.velocity.z);
				else
					Fruit.rigidbody.velocity = new Vector3(-30, Fruit.rigidbody.velocity.y, Fruit.rigidbody.velocity.z);
					
				Fruit.rigidbody.velocity = new Vector3(Fruit.rigidbody.velocity.x, velocityY, Fruit.rigidbody.velocity.z);
			}
			
			if(Fruit)
				Destroy(Fruit, 5.0f);
		}
		
		/// <summary>
		/// Adds the fruit one at a time, 0.2 s apart, updating the counter at each step.
		/// </summary>
		public virtual IEnumerator addMunitions(int toAdd) { 
			for(var i = 0 ; i < toAdd ; i++)
			{
				Munitions++;
				MunitionsCounter.text = "" + Munitions;
				yield return new WaitForSeconds(0.2f);
			}
		}
		
		/// <summary>
		/// Hides the banner after the delay whatever it shows then, so an older call can hide a
		/// newer message early.
		/// </summary>
		public virtual IEnumerator effacePresentation(int timer) { 
			yield return new WaitForSeconds(timer);
			Presentation.transform.position = new Vector3(Presentation.transform.position.x, 100, Presentation.transform.position.z);
		}
		
		/// <summary>
		/// Sets the banner text for codes 0–7, English when LANGUE is 0 and French otherwise; any
		/// other code leaves the old text, and the banner is always shown at local y 20.
		/// </summary>
		public virtual void activeMessage(int message) {
			if(message == 0)
			{
				if(PlayerPrefs.GetInt("LANGUE") == 0)
					PresentationText.text = "Checkpoint!";
				else
					PresentationText.text = "Checkpoint !";
			}
			else if(message == 1)
			{
				if(PlayerPrefs.GetInt("LANGUE") == 0)
					PresentationText.text = "GREAT!";
				else
					PresentationText.text = "SUPER !";
			}
			else if(message == 2)
			{
				if(PlayerPrefs.GetInt("LANGUE") == 0)
					PresentationText.text = "DONT FALL ! " + Mathf.Floor(TimerFall);
				else
					PresentationText.text = "TU TOMBES ! " + Mathf.Floor(TimerFall);
			}
			else if(message == 3)
			{
				if(PlayerPrefs.GetInt("LANGUE") == 0)
					PresentationText.text = "Get The Magic Stone!";
				else
					PresentationText.text = "Trouves la pierre magique.";
			}
			else if(message == 4)
			{
				if(PlayerPrefs.GetInt("LANGUE") == 0)
					PresentationText.text = "Find the Old Tree!";
				else
					PresentationText.text = "Trouves le maître.";
			}
			else if(message == 5)
			{
				if(PlayerPrefs.GetInt("LANGUE") == 0)
					PresentationText.text = "TOO BAD :(";
				else
					PresentationText.text = "TROP TARD :(";
			}
			else if(message == 6)
			{
				if(PlayerPrefs.GetInt("LANGUE") == 0)
					PresentationText.text = "CONGRATULATIONS!!";
				else
					PresentationText.text = "BRAVO !!!!";
			}
			else if(message == 7)
			{
				if(PlayerPrefs.GetInt("LANGUE") == 0)
					PresentationText.text = "YOU FOUND IT!!";
				else
					PresentationText.text = "TU L'AS TROUVE !!";
			}
			
			var localPos = Presentation.transform.localPosition;
			localPos.y = 20;
			Presentation.transform.localPosition = localPos;
		}
	}
