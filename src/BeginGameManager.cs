/*
 * A persistent object that plays the campaign intro movie, fades the screen out, and carries the
 * player's state across a scene load. ShowIntroMovie starts a coroutine that plays a movie chosen
 * by campaign and language. Update ends the movie on Escape or timeout, and EndIntroMovie then
 * sets beginning so Update and OnGUI run the fade. When the fade completes, BeginGame copies
 * values from the PlayerInfo, GamePlay and OptionsMenu singletons into fields and starts the level
 * load. Because the object survives the load, OnLevelWasLoaded can call UnpackSceneObjects, which
 * writes those fields into the new scene's singletons, applies campaign setup and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BeginGameManager : MonoBehaviour
{
	public Texture textureFadeColour;

	float fadeProgress;
	public int fadeOutTime = 2;
	string playerGivenName;
	string playerFamilyName;
	PlayerInfo.playerGender playerGender;
	int playerSkillTactics;
	int playerSkillDiplomacy;
	int playerSkillHealing;
	int playerSkillSurvival;
	int playerSkillScouting;
	int playerSkillLeadership;
	List<Follower> playerFollowerList;
	bool beginning;
	public bool Beginning { set { beginning = value; } }
	string nextScene;
	public string NextScene { set { nextScene = value; } }

	public float startDelay = 0.5f;
	bool showingIntro;
	float startTime;
	float introDuration;
	GameObject moviePlane;
	
	int vsyncCount;
	void Start()
	{
		// Keeping this object across scene changes is what lets the copied fields outlive the old
		// singletons; without it UnpackSceneObjects would never run in the new scene.
		DontDestroyOnLoad (gameObject);
		moviePlane = GameObject.Find ("MoviePlane");
	}
	
	/// <summary>
	/// Set once BeginGame has started the load, so Update calls BeginGame only once after the fade
	/// and stops switching the old GamePlay's menus.
	/// </summary>
	bool begun;
	
	int XPtotal;
	int XPAvailable;
	string currentcampaign;
	bool ironman;
	string minimumSelectedDifficulty;
	/// <summary>
	/// The fields filled here are the only link between the two scenes; UnpackSceneObjects writes
	/// the same set back in the same pairs, so a value added here needs a matching line there.
	/// </summary>
	public void BeginGame(string scenename)
	{
		playerGivenName = PlayerInfo.instance.playerNameGiven;
		playerFamilyName = PlayerInfo.instance.playerNameFamily;
		playerGender = PlayerInfo.instance.gender;
		playerSkillTactics = PlayerInfo.instance.skillTactics;
		playerSkillDiplomacy = PlayerInfo.instance.skillDiplomacy;
		playerSkillHealing = PlayerInfo.instance.skillHealing;
		playerSkillSurvival = PlayerInfo.instance.skillSurvival;
		playerSkillScouting = PlayerInfo.instance.skillScouting;
		playerSkillLeadership = PlayerInfo.instance.skillLeadership;
		playerFollowerList = PlayerInfo.instance.followerList;
		XPAvailable = PlayerInfo.instance.experienceAvailable;
		XPtotal = PlayerInfo.instance.experience;
		currentcampaign = GamePlay.instance.CurrentCampaign;
		ironman = GamePlay.instance.isIronMan;
		//copy any numbers from player info here that you want to maintain. Do before loading.
		minimumSelectedDifficulty = OptionsMenu.Instance.MinimumDifficultyReached;
		// The load runs as a coroutine owned by this persistent object, through the LoadingVideo
		// component on the object tagged "LoadingVideo", which must exist in the current scene.
		StartCoroutine(GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().LoadNewLevel(scenename, false));
		begun = true;
	}

	public string hispaniolaNameEN;
	public string hispaniolaNameES;
	public string hispaniolaNameDE;
	public string yucatanNameEN;
	public string yucatanNameES;
	public string yucatanNameDE;
	/// <summary>
	/// Called from OnLevelWasLoaded once a playable scene is up, so the singletons written here
	/// belong to the newly loaded scene.
	/// </summary>
	public void UnpackSceneObjects()
	{
		//copy numbers to the new loadedscene playerinfo here
		PlayerInfo.instance.playerNameGiven = playerGivenName;
		PlayerInfo.instance.playerNameFamily = playerFamilyName;
		PlayerInfo.instance.gender = playerGender;
		PlayerInfo.instance.skillTactics = playerSkillTactics;
		PlayerInfo.instance.skillDiplomacy = playerSkillDiplomacy;
		PlayerInfo.instance.skillHealing = playerSkillHealing;
		PlayerInfo.instance.skillSurvival = playerSkillSurvival;
		PlayerInfo.instance.skillScouting = playerSkillScouting;
		PlayerInfo.instance.skillLeadership = playerSkillLeadership;
		PlayerInfo.instance.followerList = playerFollowerList;
		PlayerInfo.instance.experienceAvailable = XPAvailable;
		PlayerInfo.instance.experience = XPtotal;
		GamePlay.instance.CurrentCampaign = currentcampaign;
		GamePlay.instance.isIronMan = ironman;
		OptionsMenu.Instance.MinimumDifficultyReached = minimumSelectedDifficulty;
		// With the special content key present, one HeirloomMedallion is added only if no stack of
		// that type is already in the inventory, so repeated loads do not pile up medallions.
		if (GamePlay.instance.CheckForSpecialContent("scd2.key"))
		{
			bool haveHeirloom = false;
			foreach (InventoryItemStack item in PlayerInfo.instance.itemsInventoryList)
			{
				if (item.Item.type == InventoryItemType.HeirloomMedallion)
				{
					haveHeirloom = true;
					break;
				}
			}
			if (!haveHeirloom)
			{
				PlayerInfo.instance.itemsInventoryList.Add(new InventoryItemStack(new InventoryItem(InventoryItemType.HeirloomMedallion), 1));
			}
		}
		// Every follower's morale is reset to the carried leadership skill; for example,
		// leadership 3 gives each follower morale 3.
		foreach (Follower f in PlayerInfo.instance.followerList)
		{
			f.followerMorale = playerSkillLeadership;
		}
		
		if(GamePlay.instance.CurrentCampaign == "Yucatan") {			Debug.LogError("Loading Yucatan");
			// Collects list indices of followers in Normal state; only these can be picked to be
			// shipwrecked.
			List<int> followerlist = new List<int>();
			foreach(Follower f in PlayerInfo.instance.followerList) {				if(f.followerState == FollowerState.Normal) {					followerlist.Add(PlayerInfo.instance.followerList.IndexOf(f));
				}
			}
			List<int> followers = new List<int>();
			int roll = 0;
			int amountgathered = 0;
			// Draws random eligible indices and keeps only ones not yet chosen, stopping at 3 or
			// at the number eligible; for example, 5 eligible gives 3 picks and 2 eligible gives
			// both.
			while(amountgathered < 3 && amountgathered < followerlist.Count) {
				roll = followerlist[UnityEngine.Random.Range(0, followerlist.Count)];
				if(!followers.Contains(roll)) {
					followers.Add(roll);
					amountgathered++;
				}
			}
			// Each chosen follower becomes Absent and is registered in the event dictionary under
			// "Shipwrecked1", "Shipwrecked2" and so on, in pick order; Dictionary.Add throws if
			// one of these keys is already present.
			for(int i=0; i<followers.Count; i++) {
				Follower separate = PlayerInfo.instance.followerList[followers[i]];
				separate.followerState = FollowerState.Absent;
				EventManager.instance.FollowerDictionary.Add("Shipwrecked" + (i+1), separate);
			}
			//Give the Player Experience to allow for level ups.
			PlayerInfo.instance.experienceAvailable = 2000;
			PlayerInfo.instance.experience = 2000;
			//Set the recipes up
			if(!PlayerInfo.instance.Listcraftingrecipes.Contains(CraftableItemType.Barricade)) {
				PlayerInfo.instance.Listcraftingrecipes.Add(CraftableItemType.Barricade);
			}
			if(!PlayerInfo.instance.Listcraftingrecipes.Contains(CraftableItemType.Torch)) {
				PlayerInfo.instance.Listcraftingrecipes.Add(CraftableItemType.Torch);
			}
			if(!PlayerInfo.instance.Listcraftingrecipes.Contains(CraftableItemType.CaltropTrap)) {
				PlayerInfo.instance.Listcraftingrecipes.Add(CraftableItemType.CaltropTrap);
			}
			if(!PlayerInfo.instance.Listcraftingrecipes.Contains(CraftableItemType.NetTrap)) {
				PlayerInfo.instance.Listcraftingrecipes.Add(CraftableItemType.NetTrap);
			}
			if(!PlayerInfo.instance.Listcraftingrecipes.Contains(CraftableItemType.SpikeTrap)) {
				PlayerInfo.instance.Listcraftingrecipes.Add(CraftableItemType.SpikeTrap);
			}
			if(!PlayerInfo.instance.Listcraftingrecipes.Contains(CraftableItemType.Lantern)) {
				PlayerInfo.instance.Listcraftingrecipes.Add(CraftableItemType.Lantern);
			}
		}
		OptionsMenu.Instance.LoadingINIConfigFile();
		Debug.Log("BeginGameManager: UNPACKED!");
		// Removing the object after unpacking means a later scene load cannot unpack these values
		// a second time.
		Destroy(gameObject);
	}

	/// <summary>
	/// Combat scenes destroy the object without unpacking. The title and loading scenes skip
	/// unpacking but keep the object, so it can still unpack when the real destination scene loads.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if(GameObject.Find("CombatManager") != null || GameObject.Find("CombatManagerMulti") != null)
		{
			Destroy(gameObject);
			return;
		}
		if (Application.loadedLevelName != "TitleScreen" && 
		    Application.loadedLevelName != "EmptySceneLoading")
		{
			UnpackSceneObjects();
		}
	}

	/// <summary>
	/// The fade's alpha is fadeProgress / fadeOutTime clamped to 0..1; with fadeOutTime 2 and
	/// progress 1 the texture is drawn at alpha 0.5. A depth of 100 draws it behind GUI with lower
	/// depth values.
	/// </summary>
	void OnGUI()
	{
		GUI.depth = 100;
		if (beginning)
		{
			Color staticColor = GUI.color;
			float amount = Mathf.Clamp(fadeProgress / fadeOutTime, 0, 1);
			GUI.color = new Color(staticColor.r, staticColor.g, staticColor.b, amount);
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), textureFadeColour, ScaleMode.StretchToFill);
			// Restoring the colour keeps the alpha from tinting other OnGUI drawing.
			GUI.color = staticColor;
		}
	}


	void Update()
	{
		if (beginning)
		{
			// The title's menus stay closed until the load starts; after that the title's GamePlay is gone.
			if (!begun)
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None, 0, false);
			// The fade grows by frame time until it reaches fadeOutTime, and then BeginGame runs
			// once; with fadeOutTime 2 the load starts about two seconds after beginning is set.
			if (fadeProgress == 0)
			{
				fadeProgress += Time.deltaTime;
			}
			else if (fadeProgress < fadeOutTime)
				fadeProgress += Time.deltaTime;
			else if (!begun)
			{
				BeginGame(nextScene);
			}
		}
		// The intro ends on Escape or once introDuration seconds have passed since startTime.
		if (showingIntro)
		{
			if (Input.GetKeyDown(KeyCode.Escape) || startTime + introDuration < Time.time)
			{
				EndIntroMovie();
			}
		}
	}

	public void ShowIntroMovie()
	{
	    StartCoroutine(StartIntroMovie());
	}

	/// <summary>
	/// Chooses the movie by campaign and language: Hispaniola runs 66 seconds and any other
	/// campaign 52. Spanish and German get their own names, and every other language uses the EN
	/// name, loaded from Resources under IntroGameCinematics. The camera is moved to IntroCamera
	/// before the delay.
	/// </summary>
	IEnumerator StartIntroMovie()
	{
		MovieTexture mtIntro = null;


		if (GamePlay.instance.CurrentCampaign == "Hispaniola")
		{
			introDuration = 66.0f;
			if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
				mtIntro = Resources.Load("IntroGameCinematics/" + hispaniolaNameES, typeof(MovieTexture)) as MovieTexture;
			else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.de)
				mtIntro = Resources.Load("IntroGameCinematics/" + hispaniolaNameDE, typeof(MovieTexture)) as MovieTexture;
			else
				mtIntro = Resources.Load("IntroGameCinematics/" + hispaniolaNameEN, typeof(MovieTexture)) as MovieTexture;
		}
		else
		{
			introDuration = 52.0f;
			if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
				mtIntro = Resources.Load("IntroGameCinematics/" + yucatanNameES, typeof(MovieTexture)) as MovieTexture;
			else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.de)
				mtIntro = Resources.Load("IntroGameCinematics/" + yucatanNameDE, typeof(MovieTexture)) as MovieTexture;
			else
				mtIntro = Resources.Load("IntroGameCinematics/" + yucatanNameEN, typeof(MovieTexture)) as MovieTexture;
		}
		GameObject.Find("IntroMovieGUI").guiTexture.texture = mtIntro;
		Camera.mainCamera.audio.clip = mtIntro.audioClip;
		Camera.mainCamera.transform.position = GameObject.Find ("IntroCamera").transform.position;
		Camera.mainCamera.transform.rotation = GameObject.Find ("IntroCamera").transform.rotation;

		yield return new WaitForSeconds(startDelay);
		// startTime is taken after the start delay, so the delay does not count toward
		// introDuration.
		startTime = Time.time;
		showingIntro = true;
		Camera.mainCamera.audio.volume = 1.0f;
		Camera.mainCamera.audio.Play();

		GameObject.Find("IntroMovieGUI").GetComponent<IntroMovieGUI>().ResizeToScreenSize();
		GameObject.Find("IntroMovieGUI").guiTexture.enabled = true;

		mtIntro.Play();
	}

	/// <summary>
	/// Setting beginning hands control to the fade in Update. The movie asset is swapped for the
	/// fade texture before it is unloaded, and the audio is muted rather than stopped.
	/// </summary>
	public void EndIntroMovie()
	{
		showingIntro = false;
		beginning = true;
		MovieTexture mt = GameObject.Find("IntroMovieGUI").guiTexture.texture as MovieTexture;
		GameObject.Find("IntroMovieGUI").guiTexture.texture = textureFadeColour;
		Resources.UnloadAsset(mt);
		mt = null;
		Camera.mainCamera.audio.volume = 0.0f;
	}

}
