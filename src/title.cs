/*
 * Runs the title menu scene. Awake picks a quality level from the device model, fills the credits
 * text, and applies the saved sound and language settings to the button textures, audio sources
 * and level titles. It also removes each level entry whose stone key is 1, and keeps the Dead
 * entry only when all four stones are set. EasyTouch forwards taps here, and On_SimpleTap acts on
 * the tapped object's name: it starts a level, or toggles credits, sound or language and saves the
 * new setting to PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class title : MonoBehaviour {
	
	
	public  GameObject Beach  ;
	public  GameObject Pine  ;
	public  GameObject Forest  ;
	public  GameObject Shroom  ;
	public  GameObject Dead  ;
	public  GameObject SoundButton  ;
	public  GameObject LangueButton  ;
	public  GameObject Credits  ;
	
	public  TextMesh titleBeach  ;
	public  TextMesh titlePine  ;
	public  TextMesh titleForest  ;
	public  TextMesh titleShroom  ;
	public  TextMesh titleDead  ;
	
	public  GameObject go_title_beach  ;
	public  GameObject go_title_pine  ;
	public  GameObject go_title_forest  ;
	public  GameObject go_title_shroom  ;
	public  GameObject go_title_dead  ;
	
	public TextMesh greetings1;
	
	/// <summary>
	/// Indexed by the sound and language toggles: 0 is sound on, 1 muted, 2 the English label, 3
	/// the French label, so at least four entries are needed.
	/// </summary>
	public  Texture[] textures  ;
	
	public Camera mainCam;
	public Camera loadCam;
	
	
	/// <summary>
	/// Counts the stone keys found set to 1 in Awake; only a count of exactly 4 keeps the Dead
	/// entry.
	/// </summary>
	private int stone = 0;
	/// <summary>
	/// Cached once in Awake, so a change to the STORY key during this scene is not seen by
	/// On_SimpleTap.
	/// </summary>
	private int storyViewed;
	
	//For sony ericsson RNA
	protected bool isSonyEricssonDevice;
	protected int navHidden = 0;
	protected AndroidJavaClass player;
	protected AndroidJavaObject activity;
	protected AndroidJavaObject currentConfig;
	
	
	public void Start (){
		// Sends EasyTouch gesture messages to this object, which is how On_SimpleTap gets called.
		EasyTouch.SetOtherReceiverObject(gameObject);
	}
	
	
	public void Awake (){
		// On the matching models the Android config objects are fetched and every GameObject named
		// LOD is destroyed; all other devices only set level 3.
		if(SystemInfo.deviceModel.Contains("Sony Ericsson") && SystemInfo.deviceModel.Contains("R800") || SystemInfo.deviceModel.Contains("Z1i"))
		{
			isSonyEricssonDevice = true;
			QualitySettings.SetQualityLevel(2);
			player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = player.GetStatic<AndroidJavaObject>("currentActivity");
			currentConfig = activity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
			GameObject[] objectarray= GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];
			foreach(GameObject go in objectarray)
				if(go.name == "LOD")
					Destroy(go);
		}
		else
		{
			isSonyEricssonDevice = false;
			QualitySettings.SetQualityLevel(3); // force to default or high quality
		}
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install counts as story not
		// viewed, sound on and English.
		storyViewed = PlayerPrefs.GetInt("STORY");
		
		greetings1.text="Code : Renroto - Sam Example\r\n\r\n";
		greetings1.text += "This game is dedicated to my son Tom.\r\n";
		greetings1.text += "I hope you'll enjoy this non violent game, \r\n";
		greetings1.text += "for you or your childrens\r\n\r\n";
		greetings1.text += "Assets from assetStore : \r\n";
		greetings1.text += "Character by : Dexsoft Games\r\n";
		greetings1.text += "Environnements by : Fernvale, On-Q Creations,\r\n";
		greetings1.text += "         Pat Sample\r\n";
		greetings1.text += "Fruits by : Polyload.com\r\n";
		greetings1.text += "Various codes by : Hedgedog team, Lee Sample\r\n";
		greetings1.text += "			Unity Team\r\n";
		greetings1.text += "Fx by : On- Creations, Moonfield\r\n";
		greetings1.text += "Sound FX by : Style-Loops (musique-libre-de-droit.org)\r\n";
		
		greetings1.text += "Music by : \r\n";
		greetings1.text += "Necromancer GUI by : Ironbound Studio\r\n";
		greetings1.text += "Critters by : Robin Example, Moonfield\r\n";
		greetings1.text += "Skybox by : Alex Sample\r\n";
		
		// Collected once here, so only audio sources existing at Awake get the saved mute state.
		AudioSource[] audioscripted = (AudioSource[]) GameObject.FindObjectsOfType(typeof(AudioSource));
		
		if(PlayerPrefs.GetInt("SOUND") == 0){
			SoundButton.renderer.material.mainTexture = textures[0];
			foreach(AudioSource audios in audioscripted)
                audios.mute = false;
		}else{
			SoundButton.renderer.material.mainTexture = textures[1];
			foreach(AudioSource audios in audioscripted)
                audios.mute = true;
		}
		
		if(PlayerPrefs.GetInt("LANGUE") == 0){
			LangueButton.renderer.material.mainTexture = textures[2];	
			titleBeach.text = "The Beach";
			if(titleDead)titleDead.text = "DeadForest";
			titleForest.text = "Deep Forest";
			titlePine.text = "Pinewood";
			titleShroom.text = "ShroomTown";
		}else{
			LangueButton.renderer.material.mainTexture = textures[3];
			titleBeach.text = "La Plage";
			if(titleDead)titleDead.text = "Foret Morte";
			titleForest.text = "Foret Profonde";
			titlePine.text = "Foret de Pins";
			titleShroom.text = "ChampiVille";
		}
		
        // The four stone checks are independent. For example, with the beach, pine and forest keys
        // set, three entries and titles are removed, stone ends at 3, and the Dead entry is
        // destroyed too.
        if (PlayerPrefs.GetInt("STONE_BEACH") == 1){
			Destroy(Beach);
			stone++;
			Destroy(go_title_beach);
		}
        if (PlayerPrefs.GetInt("STONE_PINE") == 1){
			Destroy(Pine);
			stone++;
			Destroy(go_title_pine);
		}
        if (PlayerPrefs.GetInt("STONE_FOREST") == 1){
			Destroy(Forest);
			stone++;
			Destroy(go_title_forest);
		}
        if (PlayerPrefs.GetInt("STONE_SHROOM") == 1){
			Destroy(Shroom);
			stone++;
			Destroy(go_title_shroom);
		}
		
		// When stone is 4 the four normal entries are gone and Dead is the only level entry left.
		if (stone != 4){
			Destroy(Dead);
			Destroy(go_title_dead);
		}
	}
	
	
	public void Update (){
		//Quit on ESC
		if (Input.GetKeyDown (KeyCode.Escape)) {
            Application.Quit();
        }
	}
	
	
	public void On_SimpleTap (Gesture gesture){       
        if (gesture.pickObject){
		
			// Names must match the scene objects exactly ("PineWood", "DeepForest"); entries
			// removed in Awake can't be picked, so their branches never run.
			string name = gesture.pickObject.name;
			if(name =="Beach"){
				PlayerPrefs.SetInt("CURRENT_LEVEL",1);
				// The loading camera is switched on before the synchronous scene load so it
				// renders during the switch.
				loadCam.enabled = true;
				mainCam.enabled = false;
				// While the story has not been viewed every level goes to the story scene;
				// CURRENT_LEVEL is already stored so the chosen level survives the scene change.
				if(storyViewed ==0) Application.LoadLevel("story"); else Application.LoadLevel("level_beach");
			}
			if(name =="DeadForest"){
				PlayerPrefs.SetInt("CURRENT_LEVEL",2);
				loadCam.enabled = true;
				mainCam.enabled = false;
				if(storyViewed ==0) Application.LoadLevel("story"); else Application.LoadLevel("level_deadforest");
			}
			if(name =="DeepForest"){
				PlayerPrefs.SetInt("CURRENT_LEVEL",3);
				loadCam.enabled = true;
				mainCam.enabled = false;
				if(storyViewed ==0) Application.LoadLevel("story"); else Application.LoadLevel("level_forest");
			}
			if(name =="PineWood"){
				PlayerPrefs.SetInt("CURRENT_LEVEL",4);
				loadCam.enabled = true;
				mainCam.enabled = false;
				if(storyViewed ==0) Application.LoadLevel("story"); else Application.LoadLevel("level_pineforest");
			}
			if(name =="Shroom"){
				PlayerPrefs.SetInt("CURRENT_LEVEL",5);
				loadCam.enabled = true;
				mainCam.enabled = false;
				if(storyViewed ==0) Application.LoadLevel("story"); else Application.LoadLevel("level_shroomtown");
			}
			if(name =="Title" || name =="ClearBox")
				if(Credits.transform.localPosition.y<=0){
					Vector3 creditsPos = Credits.transform.localPosition;
					creditsPos.y= 100;
					Credits.transform.localPosition = creditsPos;
				}else{
					Vector3 creditsPos = Credits.transform.localPosition;
					creditsPos.y= -40;
					Credits.transform.localPosition = creditsPos;
				}
				
			if(name =="Sound"){
			
				// Looked up again on each tap, so audio sources created after Awake are also muted
				// or unmuted.
				AudioSource[] audioscripted = (AudioSource[]) GameObject.FindObjectsOfType(typeof(AudioSource));
				
				// SOUND 0 means audible: the tap flips the key, then sets the texture and mute
				// state to match the new value.
				if(PlayerPrefs.GetInt("SOUND") == 0){
					PlayerPrefs.SetInt("SOUND",1);
					SoundButton.renderer.material.mainTexture = textures[1];
					foreach(AudioSource audios in audioscripted)
                		audios.mute = true;
				}else{
					PlayerPrefs.SetInt("SOUND",0);
					SoundButton.renderer.material.mainTexture = textures[0];
					foreach(AudioSource audios in audioscripted)
                		audios.mute = false;
				}
			}
			if(name =="Language"){
				if(PlayerPrefs.GetInt("LANGUE") == 0){
					PlayerPrefs.SetInt("LANGUE",1);
					LangueButton.renderer.material.mainTexture = textures[3];	
					// Unity's bool check is false for unassigned or destroyed components, so
					// titles removed in Awake are skipped rather than touched.
					if(titleBeach)titleBeach.text = "La Plage";
					if(titleDead)titleDead.text = "Foret Morte";
					if(titleForest)titleForest.text = "Foret Profonde";
					if(titlePine)titlePine.text = "Foret de Pins";
					if(titleShroom)titleShroom.text = "ChampiVille";
				}else{
					PlayerPrefs.SetInt("LANGUE",0);
					LangueButton.renderer.material.mainTexture = textures[2];
					if(titleBeach)titleBeach.text = "The Beach";
					if(titleDead)titleDead.text = "DeadForest";
					if(titleForest)titleForest.text = "Deep Forest";
					if(titlePine)titlePine.text = "Pinewood";
					if(titleShroom)titleShroom.text = "ShroomTown";
				}
			}
		}
	}
}
