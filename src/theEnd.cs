/*
 * Runs the ending scene. Awake applies the same device quality choice and saved sound setting as
 * the intro. Start writes the localized closing text and raises the ClearBox. Update then runs a
 * timed sequence: it reveals four stones, swaps the bad tree, ground, darkness and forest for
 * their good versions, removes the stones and lowers the ClearBox. Escape or a tap on ClearBox
 * calls QuitLevel, which resets saved progress and loads the title scene.
 */
using UnityEngine;

public class theend : MonoBehaviour {

	public GameObject stone1;
	public GameObject stone2;
	public GameObject stone3;
	public GameObject stone4;
	public GameObject mauvaisarbre;
	public GameObject gentilarbre;
	public GameObject MauvaisSol;
	public GameObject Sombre;
	public GameObject bonSol;
	public GameObject foretEvil;
	public GameObject foretGood;
	public TextMesh histoire;
	public GameObject clearbox;
	private float timer;
	/// <summary>
	/// Index of the next stage in the Update sequence, from 0 to 9. Each stage tests both the timer
	/// and this value, so it runs once and only after the stage before it.
	/// </summary>
	private int etape;
	
	protected bool		isSonyEricssonDevice;
	protected int		navHidden;
	protected AndroidJavaClass player;
    protected AndroidJavaObject activity;
    protected AndroidJavaObject currentConfig;
	
	public virtual void Awake () {
		
			// Grouping is (contains "Sony Ericsson" and "R800") or contains "Z1i"; matching models
			// use quality level 2 and lose every object named "LOD", all others use level 3.
			if(SystemInfo.deviceModel.Contains("Sony Ericsson") && SystemInfo.deviceModel.Contains("R800") || SystemInfo.deviceModel.Contains("Z1i"))
			{
				isSonyEricssonDevice =  true;
				QualitySettings.SetQualityLevel(2);
	       
	       
	       
			player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = player.GetStatic<AndroidJavaObject>("currentActivity");
			currentConfig = activity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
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
			// 0, which is also the default for an unsaved key, unmutes every AudioSource found;
			// any other value mutes them.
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
			histoire.text="Thank you for the neat Joe!\r\n\r\nYour bravery and courage are only matched\r\nby your cunning and your love of nature!\r\n\r\nReceive my blessing because, soon,\r\n other adventures will make youhit the roads\r\n of Joe's World!\r\n\r\nContinues to work for the good and peace!";
		else
			histoire.text="Merci de m'avoir soigné Joe !\r\n\r\nTa bravoure et ton courage n'ont d'égal\r\nque ta ruse et ton amour de la nature !\r\n\r\nReçois ma bénédiction car bientôt,\r\nd'autres aventures te ferons reprendre la route\r\ndu Monde de Joe !\r\n\r\nContinue à oeuvrer pour le bien et la paix !";
		Vector3 position = clearbox.transform.localPosition;
		position.y = 10;
		clearbox.transform.localPosition = position;
	}
	// Update is called once per frame
	public virtual void Update () {
		timer += Time.deltaTime;	
		// These checks run in ascending order within one frame, so a long frame can pass several
		// stages at once: if timer jumps from 0.4 to 1.6, stages 0 and 1 both run and etape ends
		// at 2.
		if(timer > 0.5f && etape == 0)
		{
			stone1.renderer.enabled = true;
			etape = 1;
		}
		if(timer > 1.5f && etape == 1)
		{
			stone2.renderer.enabled = true;
			etape = 2;
		}
		if(timer > 2.5f && etape == 2)
		{
			stone3.renderer.enabled = true;
			etape = 3;
		}
		if(timer > 3.5f && etape == 3)
		{
			stone4.renderer.enabled = true;
			etape = 4;
		}
		if(timer > 4.5f && etape == 4)
		{
			Vector3 badTreePosition = mauvaisarbre.transform.localPosition;
			// Objects are hidden by moving them to y = -1000 rather than by disabling them, and
			// each good version is moved to its own fixed height.
			badTreePosition.y = -1000;
			mauvaisarbre.transform.localPosition = badTreePosition;
			Vector3 goodTreePosition = gentilarbre.transform.localPosition;
			goodTreePosition.y = -4.37f;
			gentilarbre.transform.localPosition = goodTreePosition;
			etape = 5;
		}		
		if(timer > 5.5f && etape == 5)
		{
			Vector3 badGroundPosition = MauvaisSol.transform.localPosition;
			badGroundPosition.y = -1000;
			MauvaisSol.transform.localPosition = badGroundPosition;
			Vector3 darkPosition = Sombre.transform.localPosition;
			darkPosition.y = -1000;
			Sombre.transform.localPosition = darkPosition;
			Vector3 goodGroundPosition = bonSol.transform.localPosition;
			goodGroundPosition.y = -6.75f;
			bonSol.transform.localPosition = goodGroundPosition;
			etape = 6;
		}	
		if(timer > 6.5f && etape == 6)
		{
			Vector3 evilForestPosition = foretEvil.transform.localPosition;
			evilForestPosition.y = -1000;
			foretEvil.transform.localPosition = evilForestPosition;
			Vector3 goodForestPosition = foretGood.transform.localPosition;
			goodForestPosition.y = 0;
			foretGood.transform.localPosition = goodForestPosition;
			etape = 7;
		}	
		if(timer > 8.5f && etape == 7)
		{
			Destroy(stone1);
			// The stones are removed 0.25 seconds apart, with the first removed at once.
			Destroy(stone2,0.25f);
			Destroy(stone3,0.5f);
			Destroy(stone4,0.75f);
			etape = 8;
		}	
		if(timer > 12 && etape == 8)
		{
			Vector3 clearboxPosition = clearbox.transform.localPosition;
			clearboxPosition.y = 1;
			clearbox.transform.localPosition = clearboxPosition;
			etape = 9;
		}
		// Escape only works from stage 8 on, which is after about 8.5 seconds, once the stones are
		// being removed.
		if(etape > 7){
			if (Input.GetKeyDown(KeyCode.Escape))
				QuitLevel();
			}
	}  
    public virtual void On_SimpleTap( Gesture gesture){
			// The tap handler has no stage check, so tapping ClearBox calls QuitLevel at any point
			// in the sequence.
			if(gesture.pickObject){
				string _name = gesture.pickObject.name;
				
				switch(_name){
					case "ClearBox":
						QuitLevel();
						break;
				}			
			}
		}
	public virtual void QuitLevel(){	
		// Clears the four stone flags, the STORY flag set by the intro, and the saved x and y
		// values for levels 1 to 5, then loads the title scene.
		PlayerPrefs.SetInt("STONE_BEACH",0);
		PlayerPrefs.SetInt("STONE_PINE",0);
		PlayerPrefs.SetInt("STONE_FOREST",0);
		PlayerPrefs.SetInt("STONE_SHROOM",0);
		PlayerPrefs.SetInt("STORY", 0);
		PlayerPrefs.SetFloat("SAVE_LEVEL_1x", 0);
		PlayerPrefs.SetFloat("SAVE_LEVEL_1y", 0);
		PlayerPrefs.SetFloat("SAVE_LEVEL_2x", 0);
		PlayerPrefs.SetFloat("SAVE_LEVEL_2y", 0);
		PlayerPrefs.SetFloat("SAVE_LEVEL_3x", 0);
		PlayerPrefs.SetFloat("SAVE_LEVEL_3y", 0);
		PlayerPrefs.SetFloat("SAVE_LEVEL_4x", 0);
		PlayerPrefs.SetFloat("SAVE_LEVEL_4y", 0);
		PlayerPrefs.SetFloat("SAVE_LEVEL_5x", 0);
		PlayerPrefs.SetFloat("SAVE_LEVEL_5y", 0);
		Application.LoadLevel("title");
	}
}
