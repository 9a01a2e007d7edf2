/*
 * Runs the story intro scene. Awake picks a quality level from the device model and applies the
 * saved sound setting to every AudioSource it finds. Start writes the localized intro text, marks
 * the story as seen and reads which level to open next. Update waits two seconds, then moves the
 * ClearBox into place, and leaves for that level after 45 seconds or on Escape; a tap on ClearBox,
 * delivered through EasyTouch, also leaves. Every exit goes through ChangeLevel, which uses the
 * level number read in Start.
 */
using UnityEngine;

public class story : MonoBehaviour {

	public TextMesh histoire;
	public GameObject clearbox;
	private float timer;
	private int currentLevel;
	
	protected bool		isSonyEricssonDevice;
	protected int		navHidden;
	protected AndroidJavaClass player;
    protected AndroidJavaObject activity;
    protected AndroidJavaObject currentConfig;

	// Use this for initialization
	public virtual void Awake () {
		
			// The condition groups as (contains "Sony Ericsson" and "R800") or contains "Z1i", so
			// any model name containing "Z1i" takes this branch on its own.
			if(SystemInfo.deviceModel.Contains("Sony Ericsson") && SystemInfo.deviceModel.Contains("R800") || SystemInfo.deviceModel.Contains("Z1i"))
			{
				isSonyEricssonDevice =  true;
				QualitySettings.SetQualityLevel(2);
	       
	       
	       
			player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = player.GetStatic<AndroidJavaObject>("currentActivity");
			currentConfig = activity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
				// On those models every GameObject named exactly "LOD" in the loaded scene is
				// destroyed.
				var goArray = FindObjectsOfType(typeof(GameObject)) as GameObject[];
				foreach(GameObject go in goArray)
				{
					if(go.name == "LOD")
						Destroy(go);
				}			
			}
			else
			{
				isSonyEricssonDevice =  false;
				QualitySettings.SetQualityLevel(3);
			}
			
			var sounds = FindObjectsOfType(typeof (AudioSource)) as AudioSource[];
			// A SOUND value of 0, which is also what GetInt returns when the key was never saved,
			// leaves all sources audible; any other value mutes them.
			if(PlayerPrefs.GetInt("SOUND") == 0)
			{
				foreach (AudioSource sound in sounds)
				{
					sound.mute = false;
				}
			}
			else
			{
				foreach (AudioSource sound in sounds)
				{
					sound.mute = true;
				}
			}
	}
	
	public virtual void Start () {
		EasyTouch.SetOtherReceiverObject (gameObject);

		if(PlayerPrefs.GetInt("LANGUE") == 0)
			histoire.text="Joe's World.\r\n\r\nEpisode 1 : The Old Tree\r\n\r\nA great misfortune has arrived in the \r\nworld of Joe.\r\nThe Forest's Master is a victim \r\nof evil enchantment.\r\nWithout his gracious presence, \r\nthe forest is dying !\r\n\r\nCourse the four regions of the world to \r\nhelp Joe get the magic stones that \r\nthey can only treat the Old Tree !\r\n\r\nPay attention to the animals that you stand \r\nin the way, only fruit will allow you to become\r\n their friend so they allow you to pass!\r\n\r\n-Tap to continue-";
		else
			histoire.text="Le monde de Joe.\r\n\r\nEpisode 1 : Le maître de la forêt\r\n\r\nUn grand malheur vient d'arriver \r\ndans le monde de Joe.\r\nLe maître de la forêt est victime \r\nd'un enchantement maléfique.\r\nSans sa présence bienveillante, \r\nla forêt est en train de mourir !\r\n\r\nParcours les quatre régions du monde \r\nde Joe pour l'aider à récupérer \r\nles pierres magiques qui, seules\r\npourront soigner le maître de la forêt !\r\n\r\n Fais attention aux animaux qui te barrent la route,\r\nseuls des fruits pourront te permettre \r\nde devenir leur ami\r\npour qu'ils t'autorisent à passer !\r\n\r\n-Tapoter pour continuer-";
		
		
		// Marks the intro as seen; the ending scene's QuitLevel sets this back to 0.
		PlayerPrefs.SetInt("STORY", 1);
		currentLevel =  PlayerPrefs.GetInt("CURRENT_LEVEL");
		Vector3 position = clearbox.transform.localPosition;
		// ClearBox starts raised at y = 10; Update lowers it to y = 1 once the timer passes two
		// seconds.
		position.y = 10;
		clearbox.transform.localPosition = position;
	}
	// Update is called once per frame
	public virtual void Update () {
		timer += Time.deltaTime;
		if (timer > 2)
		{
			Vector3 position = clearbox.transform.localPosition;
			position.y = 1;
			clearbox.transform.localPosition = position;
		}
	if (timer > 45)
		{
			ChangeLevel();
		}

		if (Input.GetKeyDown(KeyCode.Escape))
			ChangeLevel();
	}
    public virtual void On_SimpleTap( Gesture gesture){
			if(gesture.pickObject){
				string _name = gesture.pickObject.name;
				
				switch(_name){
					case "ClearBox":
						ChangeLevel();
						break;
				}			
			}
		}
	public virtual void ChangeLevel()
	{
		// Only values 1 to 5 map to a scene, for example 3 opens "level_forest"; for 0, which is
		// the GetInt default, or any other value, no level loads.
		if(currentLevel == 1 )
			Application.LoadLevel("level_beach");
		else if(currentLevel == 2 )
			Application.LoadLevel("level_deadforest");
		else if(currentLevel == 3 )
			Application.LoadLevel("level_forest");
		else if(currentLevel == 4 )
			Application.LoadLevel("level_pineforest");
		else if(currentLevel == 5 )
			Application.LoadLevel("level_shroomtown");
	}
}
