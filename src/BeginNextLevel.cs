using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BeginNextLevel : MonoBehaviour
{
    #region Public variables
	public Texture textureFadeColour; // User given texture for fading.
	public int fadeOutTime=2; // How long it takes to fade in and out.
	public float startDelay=0.5f; // Delay before the intro movie starts playing.
	public string yucatanNameEN;
	public string yucatanNameES;
	public string yucatanNameDE;
    #endregion
    
    #region Private variables
	private float fadeProgress; // How for the fade has progressed.
	private string minimumSelectedDifficulty = string.Empty;
	
	private string playerGivenName; 
	private string playerFamilyName;
	private PlayerInfo.playerGender playerGender; 		
	private int playerSkillTactics; 					
	private int playerSkillDiplomacy; 					
	private int playerSkillHealing; 					
	private int playerSkillSurvival; 					
	private int playerSkillScouting; 					
	private int playerSkillLeadership; 
	private List<Follower> playerFollowerList;	// The players follower's list
	
	private bool beginning = false; // Is the load process beginning.
	private string nextScene; // What is the next scene to load.
	
	// Intro movie.
	private bool showingIntro = false;
 	private float startTime;
 	private float introDuration;
	private int vsyncCount;
	
	private List<Follower> originalFollList; // The origianl follower's list.
	
	private bool startFadeOut = false; // Start the fade out.
	
	// More player Stats.
	private int daysPassed;	// The number of days the player has passed.
	private int XPtotal;	// The total experience points in the players party.
	private int XPAvailable;	// The total experience points avaiblae in the players party.
	
	private Dictionary<string,int> functDict;		// The games function dictionary, stores alot of usefull game information.
	private Dictionary<string,Follower> follDict;	// The game's follower dictionary, has all the information on the players' followers.
    
	// Resorces and materials
	private int materialMetal;	// The amount of metal the player has.
	private int materialWood;	// The amount of wood the player has.
	private int materialRope;	// The amount of rope the player has.
	private int materialOil;	// The amount of oil the player has.	
	
	private int resourceValuables;	// Valuable resources.
	private int resourceRations;	// Food rations. 
	private int resourceMedicine;	// Medicine, tonics.
	private int resourceEquipment;	// Broken Equipment.

	// Inventory and equipped items.
	private List<InventoryItemStack> itemsInventory;	// The players inventory.
	private List<InventoryItemStack> itemsEquiped;		// The player items equiped.
	
	// Player crafting & invention values	
	private float metalmultiplier;						// The modifier for metal wasted on crafting.
	private float woodmultiplier;						// The modifier for wood wasted on crafting.
	private Dictionary<InventionTypes, Invention> campingInventionsInfo;// The invneitons information.
	private List<CraftableItemType> listcraftingrecipies;// The recipie's given to the player.

	// Movie Playing.
	private bool levelLoaded=false;
	private bool startMoviePrepartion=false;
	
	// From player Info.
	private Tinkering tinkering;
	
	private int extramovement;	// The amount of extra movement the player has on the map.
	private List<string> tradingvillagesVisited; // Which tradeing villages the player has found.
    
	private string currentcampaign=null;
	private bool ironMan = false;
    #endregion

    #region Properties
	public bool Beginning
	{
		set { beginning=value; }
	}
	
	public string NextScene
	{
		set { nextScene=value; }
	}
    #endregion
    
    #region Unity Events
    /// <summary>
    /// this is called once before update);
    /// </summary>
	void Start()
	{
		// This object persists across scene loads and carries the packed state from one scene to
		// the next.
		Object.DontDestroyOnLoad(gameObject);
	}
	
    /// <summary>
    /// this is called just after level is loaded
    /// </summary>	
	private void OnLevelWasLoaded(int level)
    {
        // A copy with this name is destroyed on every level load instead of restoring state. The
        // title, Hispaniola and empty loading scenes skip the restore entirely.
        if (name != "BeginNextLevelTest")
        {
            if (Application.loadedLevelName != "TitleScreen" && Application.loadedLevelName != "Hispaniola" && Application.loadedLevelName != "EmptySceneLoading")
            {
                Debug.Log("Here");
                UnpackSceneInfo(Application.loadedLevelName);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// this is called for rendering and handling GUI events);
    /// </summary>
	private void OnGUI() 
	{
		// A lower depth draws on top, so this overlay sits above GUI drawn at greater depths.
		GUI.depth = 1; // Set the GUI depth to 1
		
		// If the begining process has been set.
		if (beginning)
		{
			var color = GUI.color;
			// The alpha is elapsed time over fadeOutTime, clamped to 0..1. For example, with
			// fadeOutTime=2 and 0.5 s elapsed, the alpha is 0.25. When fadeOutTime is 0, the
			// division gives infinity or NaN, not a gradual fade.
			float alpha= Mathf.Clamp(fadeProgress/fadeOutTime, 0, 1); // Calculate the transparency.
			GUI.color = new Color(color.r, color.g, color.b, alpha); // Apply the change.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), textureFadeColour, ScaleMode.StretchToFill); // Draw the texture
			GUI.color=color;
		}else if (startFadeOut)
		{
			var color = GUI.color;
			// The fade-out is the inverse ramp. With fadeOutTime=2 and 1.5 s elapsed, the alpha is
			// 1-0.75=0.25. The state resets here in OnGUI once the texture is fully transparent,
			// not in Update.
			float alpha= 1-(Mathf.Clamp(fadeProgress/fadeOutTime, 0, 1)); // Calculate the transparency.
			GUI.color = new Color(color.r, color.g, color.b, alpha); // Apply the change.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), textureFadeColour, ScaleMode.StretchToFill); // Draw the texture
			GUI.color=color; // reset color.
			if(alpha<=0f)
			{
				startFadeOut=false;
				beginning=false;
				fadeProgress=0;
				// The party has arrived in the next scene: the crossing is over, and this object ends.
				if(Application.loadedLevelName==nextScene)
					Destroy(gameObject);
			}	
		}else if(startMoviePrepartion)
		{
			var color = GUI.color;
			float alpha= Mathf.Clamp(fadeProgress/fadeOutTime, 0, 1); // Calculate the transparency.
			GUI.color = new Color(color.r, color.g, color.b, alpha); // Apply the change.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), textureFadeColour, ScaleMode.StretchToFill); // Draw the texture
			GUI.color=color;
		}
	}
	
    /// <summary>
    /// this is called every frame();
    /// </summary>
	private void Update() 
	{
		// If beginning has started.
		if (beginning) 
		{
				// Both branches advance the fade by the same amount. Once fadeProgress reaches
				// fadeOutTime, the scene is packed and loaded exactly once, and levelLoaded guards
				// against a repeat in later frames.
				if(fadeProgress == 0 && startFadeOut==false)
				{
				fadeProgress += Time.deltaTime;
				}
				else if(fadeProgress<fadeOutTime && startFadeOut==false)
				{
				fadeProgress += Time.deltaTime;
				}else if(levelLoaded==false)
				{
				levelLoaded=true;
				PackAndLoad(nextScene);
				}	
		}
		
		// If the fade out has started.
		if(startFadeOut)
		{
				if(fadeProgress == 0)
				{
				fadeProgress += Time.deltaTime;
				}
				else if(fadeProgress<fadeOutTime)
				{
				fadeProgress += Time.deltaTime;
				}	
		}
		
		// If the movie preparation has started.
		if(startMoviePrepartion)
		{
				if(fadeProgress == 0)
				{
				fadeProgress += Time.deltaTime;
				}
				else if(fadeProgress<fadeOutTime)
				{
				fadeProgress += Time.deltaTime;
				}
            else
            {
				startMoviePrepartion=false;
				fadeProgress=0;
				StartCoroutine(StartIntroMovie());
			}
		}

		// If the movie is stilling playing.
		if(showingIntro)
        {
			if (Input.GetKeyDown(KeyCode.Escape) || startTime + introDuration < Time.time) 
			{
			    EndIntroMovie();
			}
		}
	}
	#endregion
	
	#region Player prefrences saving and loading.
	/// <summary>
	/// Starts the fade before loading the next scene.
	/// </summary>
	public void Begin()
	{
		// The fade restarts from zero, and levelLoaded is cleared so PackAndLoad can run again for
		// this transition.
		beginning=true;
		startFadeOut=false;
		levelLoaded=false;
		
		fadeProgress=0f;
	}
		
	/// <summary>
	/// Packs the scene info.
	/// </summary>
	/// <param name="scenename">Scenename.</param>
    public void PackAndLoad(string scenename)
	{
		Debug.LogError("PackAndLoad");
		
        playerGivenName 	 = PlayerInfo.instance.playerNameGiven;
        playerFamilyName 	 = PlayerInfo.instance.playerNameFamily;
        playerGender 		 = PlayerInfo.instance.gender;
        playerSkillTactics 	 = PlayerInfo.instance.skillTactics;
        playerSkillDiplomacy = PlayerInfo.instance.skillDiplomacy;
		playerSkillHealing	 = PlayerInfo.instance.skillHealing;
		playerSkillSurvival  = PlayerInfo.instance.skillSurvival;
		playerSkillScouting  = PlayerInfo.instance.skillScouting;
		playerSkillLeadership= PlayerInfo.instance.skillLeadership;
		playerFollowerList   = PlayerInfo.instance.followerList;
		
		// PackAndLoad and UnpackSceneInfo must stay mirrored. Any field captured here has to be
		// written back in the unpack, otherwise it reverts to the defaults of the new scene's
		// PlayerInfo.
		originalFollList	 = PlayerInfo.instance.OriginalFollList;
		
		minimumSelectedDifficulty		 = OptionsMenu.Instance.MinimumDifficultyReached;
		Debug.LogError("OptionsMenu.Instance.MinimumDifficultyReached: " + minimumSelectedDifficulty);
		tradingvillagesVisited  		  = GamePlay.instance.tradingvillageVisited;
		
		// Player crafting & invention values
		listcraftingrecipies = PlayerInfo.instance.Listcraftingrecipes;
		// The inventions dictionary is copied, so later edits in the old scene do not reach the
		// saved map. The follower, item and recipe lists, however, are stored by reference.
		campingInventionsInfo=new Dictionary<InventionTypes, Invention>(PlayerInfo.instance.CampingInventionsInfo);
		woodmultiplier=PlayerInfo.instance.WoodMultiplier;
		metalmultiplier=PlayerInfo.instance.MetalMultiplier;
		
		extramovement = PlayerInfo.instance.ExtraMovement;
		
		itemsEquiped	= PlayerInfo.instance.itemsEquippedList;
		itemsInventory	= PlayerInfo.instance.itemsInventoryList;
		
		// Resources and materials
		resourceEquipment=PlayerInfo.instance.resourceEquipment;
		resourceMedicine=PlayerInfo.instance.resourceMedicine;
		resourceRations=PlayerInfo.instance.resourceRations;
		resourceValuables=PlayerInfo.instance.resourceValuables;
		
		materialOil=PlayerInfo.instance.materialOil;
		materialRope=PlayerInfo.instance.materialRope;
		materialWood=PlayerInfo.instance.materialWood;
		materialMetal=PlayerInfo.instance.materialMetal;
		
		// Global stat keeping
		follDict	= EventManager.instance.FollowerDictionary;
		functDict	= GamePlay.instance.FunctionDict;
		currentcampaign = GamePlay.instance.CurrentCampaign;
		ironMan = GamePlay.instance.isIronMan;
	
		XPAvailable 	= PlayerInfo.instance.experienceAvailable;
		XPtotal			= PlayerInfo.instance.experience;		
		daysPassed		= PlayerInfo.instance.DaysPassed;

		// Scene specific information
		if(GameObject.FindGameObjectWithTag("LoadingVideo")!=null)
			StartCoroutine(GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().LoadNewLevel(scenename,false));
		else
		{
			Debug.LogError("Could not find the loading Game Object");
			Application.LoadLevelAsync(scenename);
		}
		
	}

    /// <summary>
    /// this method sorts the follower list based on their front/back placement. This was done to fix
    /// huge problems when people changed the follower's order, etc.
    /// </summary>
	private void SortFollowersList()
	{
		FollowerComparer comp = new FollowerComparer();
		// The order comes from FollowerComparer, so code that relies on follower positions sees
		// the sorted order after every unpack.
		playerFollowerList.Sort(comp);
	}

    /// <summary>
    /// Unpacks the scene info, new scene information
    /// </summary>
    /// <param name="level"> What level you are loading </param>
    public void UnpackSceneInfo(string level)
	{
		Debug.LogError("PackAndLoad");
		PlayerInfo.instance.playerNameGiven 	= playerGivenName;
		PlayerInfo.instance.playerNameFamily 	= playerFamilyName;
		PlayerInfo.instance.gender 		 		= playerGender;
		PlayerInfo.instance.skillTactics 	 	= playerSkillTactics;
		PlayerInfo.instance.skillDiplomacy 		= playerSkillDiplomacy;
		PlayerInfo.instance.skillHealing		= playerSkillHealing;
		PlayerInfo.instance.skillSurvival 		= playerSkillSurvival;
		PlayerInfo.instance.skillScouting 		= playerSkillScouting;
		PlayerInfo.instance.skillLeadership  	= playerSkillLeadership;
		PlayerInfo.instance.OriginalFollList  	= originalFollList;
		PlayerInfo.instance.followerList  		= playerFollowerList;
		
		// Player crafting & invention values
		PlayerInfo.instance.Listcraftingrecipes	= listcraftingrecipies;
		// A null map means nothing was ever packed, for example when a scene is entered directly,
		// so the initial inventions are used instead.
		if(campingInventionsInfo==null)
			PlayerInfo.instance.CampingInventionsInfo = new Inventions().GetInitialInventions();
		else
			PlayerInfo.instance.CampingInventionsInfo=new Dictionary<InventionTypes, Invention>(campingInventionsInfo);
		
		PlayerInfo.instance.WoodMultiplier=woodmultiplier;
		PlayerInfo.instance.MetalMultiplier=metalmultiplier;
		
		PlayerInfo.instance.ExtraMovement = extramovement;
		
		PlayerInfo.instance.itemsEquippedList	= itemsEquiped;
		PlayerInfo.instance.itemsInventoryList	= itemsInventory;
		
		// Resources and materials
		PlayerInfo.instance.resourceEquipment=resourceEquipment;
		PlayerInfo.instance.resourceMedicine=resourceMedicine;
		PlayerInfo.instance.resourceRations=resourceRations;
		PlayerInfo.instance.resourceValuables=resourceValuables;
		
		PlayerInfo.instance.materialOil=materialOil;
		PlayerInfo.instance.materialRope=materialRope;
		PlayerInfo.instance.materialWood=materialWood;
		PlayerInfo.instance.materialMetal=materialMetal;
		
		// Global stat keeping
		EventManager.instance.FollowerDictionary = follDict;
		GamePlay.instance.FunctionDict = functDict;
		GamePlay.instance.tradingvillageVisited = tradingvillagesVisited;
		GamePlay.instance.CurrentCampaign = currentcampaign;
		GamePlay.instance.isIronMan = ironMan;
		
		PlayerInfo.instance.experienceAvailable = XPAvailable;
		PlayerInfo.instance.experience = XPtotal;		
		PlayerInfo.instance.DaysPassed = daysPassed;

		// Check for special DLC items
		if ( GamePlay.instance.CheckForSpecialContent("scd2.key") )
		{
			// The medallion is granted only when none is already held, so repeated scene changes
			// never add duplicates.
			bool alreadyHasMedallion = false;
			foreach ( InventoryItemStack tempItem in PlayerInfo.instance.itemsInventoryList )
			{
				if ( tempItem.Item.type == InventoryItemType.HeirloomMedallion )
				{
					alreadyHasMedallion = true;
					break;
				}
			}
			
			if ( !alreadyHasMedallion )
			{
				PlayerInfo.instance.itemsInventoryList.Add( new InventoryItemStack( new InventoryItem( InventoryItemType.HeirloomMedallion ), 1 ) );
			}
		}
		
		
		// This object is carried across scenes, but OptionsMenu may be absent, so it is checked
		// before use.
		if (OptionsMenu.Instance != null)
		{
			OptionsMenu.Instance.MinimumDifficultyReached = minimumSelectedDifficulty;
		}

        #region Levels Specific Prefs, Yucatan, etc.

        // Special Yucatan options
		if (level == "Yucatan")
		{
			// I.E. = {"CartographyProgressCastillo_Cenote" , "CartographyProgressHolbox_Native" }
			List<string> keysList = new List<string>(GamePlay.instance.FunctionDict.Keys);
			// The keys are copied into a separate list first, because assigning through the
			// indexer while enumerating the dictionary itself invalidates its enumerator.
			foreach (string s in keysList)
			{
				if (s.Contains("CartographyProgress"))
				{
					Debug.LogError("Contains: " + s);
					GamePlay.instance.FunctionDict[s] = 0;
				}
			}
			//allocate three followers missing
			List<int> foundidx = new List<int>();
			foreach(Follower f in PlayerInfo.instance.followerList)
			{
				if(f.followerState==FollowerState.Normal)
					foundidx.Add(PlayerInfo.instance.followerList.IndexOf(f));
				if(f.CurrentAction!=Actions.None)
					f.CurrentAction=Actions.None;
				if(f.CurrentinventionAssigned!=InventionTypes.None)
					f.CurrentinventionAssigned=InventionTypes.None;
				if(f.taskAssigned!=Task.None)
					f.taskAssigned=Task.None;
				if(f.contextualTaskAssigned!=string.Empty)
					f.contextualTaskAssigned=string.Empty;
				if(f.DoctorAssigned!=null)
				{
					f.DoctorAssigned.PatientAssigned=null;
					f.DoctorAssigned=null;
				}
				f.MeatAssigned=0;
				f.RationsAssigned=0;
			}			
			List<int> abusent=new List<int>();
			int rand=0;
			int idx=0;
			while(abusent.Count < Mathf.Min(3, foundidx.Count))
			{
				rand=UnityEngine.Random.Range(0, foundidx.Count);
				if(abusent.Contains(rand)==false)
				{
					abusent.Add(rand);
					idx++;
				}
				if(idx==3)
					break;
			}
			
			// Mark up to 3 followers, as many as are present, as absent to simulate the shipwreck
			for(int i =0; i<abusent.Count; i++)
			{
				Follower f = PlayerInfo.instance.followerList[foundidx[abusent[i]]];
				f.followerState=FollowerState.Absent;
				// The "Shipwrecked" keys are added once: this object ends once the party has arrived,
				// so a later level load does not run this branch again.
				follDict.Add("Shipwrecked"+(i+1), f);						
				Debug.LogWarning("AbsentFollower" + (i+1) + ": " + f.GetFullName());
			}
			
			foreach(Follower f in PlayerInfo.instance.followerList)
			{
				// Heal the remaining party
				if(f.followerState==FollowerState.Normal)	
				{	
					// Only followers still in the party are healed. The shipwrecked followers,
					// already marked absent above, keep their injuries.
					f.injuryLevel=0;
					f.injuryType=string.Empty;
				}

				
				// Return the equipment of the party and of fallen followers to the stock
 		        if(f.followerState==FollowerState.Normal || f.followerState==FollowerState.Dead)
				{
					if(f.EquipmentArmour>0)
					{
						PlayerInfo.instance.resourceEquipment+=f.EquipmentArmour;
						f.EquipmentArmour=0;
					}
					if(f.EquipmentMelee>0)
					{
						PlayerInfo.instance.resourceEquipment+=f.EquipmentMelee;
						f.EquipmentMelee=0;
					}
					if(f.EquipmentRanged>0)
					{
						PlayerInfo.instance.resourceEquipment+=f.EquipmentRanged;
						f.EquipmentRanged=0;				
					}
				}
			}
			
			// Clear Survival resources

			PlayerInfo.instance.materialHerbs=0;
			PlayerInfo.instance.materialMeat =0;
			
			// The ini file is loaded before the flag is set, so the saved file has isYucatanUnlocked set to
			// true.
			OptionsMenu.Instance.LoadingINIConfigFile();
			OptionsMenu.Instance.isYucatanUnlocked=true;
			OptionsMenu.Instance.SaveINIConfigFile();
			
			// Fix for blue prints
			PlayerInfo.instance.GiveRecipe(CraftableItemType.Barricade);
			PlayerInfo.instance.GiveRecipe(CraftableItemType.Torch);
			PlayerInfo.instance.GiveRecipe(CraftableItemType.CaltropTrap);
			PlayerInfo.instance.GiveRecipe(CraftableItemType.NetTrap);
			PlayerInfo.instance.GiveRecipe(CraftableItemType.SpikeTrap);
			PlayerInfo.instance.GiveRecipe(CraftableItemType.Lantern);
		}
        
        #endregion

		// The followers are sorted after the Yucatan changes, because the shipwreck step indexes
		// the list in its unpacked order.
		SortFollowersList();
		PlayerInfo.instance.UpdatePlayerStats();
		
		
		// This is only needed to fix a bug where a player would still have the tutorial menu options active. This ensures
		//  that each new game starts with out these options. This may have been if the player hit ESC on the opening cinematic
		//  or some other state change.
		if (GamePlay.instance == null)
		{
			this.ResetOptions();
		}
		if (OptionsMenu.Instance != null)
			OptionsMenu.Instance.LoadingINIConfigFile();
        
        Debug.Log("BeginGameManager: UNPACKED!");

        // In the transition scene, the unpack also closes the loading video's intro movie and plays the Yucatan
        // intro; when it ends, the fade packs the party again and loads Yucatan.
        if (Application.loadedLevelName == "TransitionYucatan")
        {
			if(GameObject.FindGameObjectWithTag("LoadingVideo")!=null)
				GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().EndIntroMovie();
			ResetOptions();
			nextScene = "Yucatan";
			ShowIntroMovie();
        }
    }

    /// <summary>
    /// Reset options
    /// </summary>
    public void ResetOptions()
	{
		beginning=false;
		startFadeOut=true;
		
		levelLoaded=false;
		startMoviePrepartion=false;
		fadeProgress=0f;
	}	
	#endregion
	
	#region Movie Playing
	
	/// <summary>
	/// Shows the intro movie.
	/// </summary>
	public void ShowIntroMovie()
	{
		// The fade restarts from zero, and Update starts the movie coroutine once fadeProgress
		// reaches fadeOutTime.
		fadeProgress=0f;
		startMoviePrepartion=true;
	}
	
	/// <summary>
	/// Starts the intro movie.
	/// </summary>
	/// <returns>The intro movie.</returns>
	IEnumerator StartIntroMovie() 
	{
		MovieTexture mtIntro = null;
		
		// This fixed duration is the auto-skip limit. Update ends the intro once Time.time passes
		// startTime plus this value, or when Escape is pressed.
		introDuration=52f;
		// Spanish and German load their own clips, and every other language falls back to the
		// English clip name.
		if(OptionsMenu.Instance.CurrentLanguage==LanguagesSupported.es)
			mtIntro = Resources.Load("IntroGameCinematics/"+yucatanNameES,typeof(MovieTexture))as MovieTexture;
		else if(OptionsMenu.Instance.CurrentLanguage==LanguagesSupported.de)
			mtIntro = Resources.Load("IntroGameCinematics/"+yucatanNameDE,typeof(MovieTexture))as MovieTexture;
		else
			mtIntro = Resources.Load("IntroGameCinematics/"+yucatanNameEN,typeof(MovieTexture))as MovieTexture;
		GameObject.Find("IntroMovieGUI").guiTexture.texture = mtIntro;
		Camera.mainCamera.audio.clip = mtIntro.audioClip;
		Camera.mainCamera.transform.position = GameObject.Find("IntroCamera").transform.position;
		Camera.mainCamera.transform.rotation = GameObject.Find("IntroCamera").transform.rotation;
		
		
		// The movie texture and the camera are set up before this delay, and playback and the
		// timer start only after it.
		yield return new WaitForSeconds(startDelay);
		
		// Audio and GUI
		startTime = Time.time;
		showingIntro = true;	
		Camera.mainCamera.audio.Play();
		
		GameObject.Find("IntroMovieGUI").GetComponent<IntroMovieGUI>().ResizeToScreenSize();
		GameObject.Find("IntroMovieGUI").guiTexture.enabled=true;
		
		// play the video
		mtIntro.Play();
	}
	
	/// <summary>
	/// Ends the intro movie.
	/// </summary>
	public void EndIntroMovie()
	{
		// Audio and GUI
		showingIntro=false;
		
		// Ending the movie restarts the fade-to-load sequence, so Update packs and loads nextScene
		// when the fade completes.
		beginning=true;
		startFadeOut=false;
		fadeProgress=0f;
		
		MovieTexture mtIntro = (MovieTexture)GameObject.Find("IntroMovieGUI").guiTexture.texture;
		GameObject.Find("IntroMovieGUI").guiTexture.texture = textureFadeColour;
		// The texture is swapped back to the fade colour before the movie asset is unloaded, so
		// the GUI texture never refers to an unloaded asset.
		Resources.UnloadAsset(mtIntro);
		mtIntro=null;
		
		Camera.mainCamera.audio.volume=0f;
	}
	
	#endregion
}
