/*
 * Sets up a combat scene. Awake turns the PlayerPrefs PlayMode string into the static combatMode,
 * and on a networked server it spawns the multiplayer loader over the network. Start then branches
 * on that mode: Hotseat and Networking hand over to multiplayer objects and destroy this loader.
 * Solo initialises the grid and game mode, spawns friendly units and then enemy units, turns each
 * unit to face its nearest foe, fills the combat inventory and victory condition, and picks the
 * starting phase. Most steps read a SceneTransitionManager object when one exists; without it the
 * loader uses fixed test units, debug traps and default keys.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using System.Xml.Serialization;

public class CombatLoader : MonoBehaviour {	
	/// <summary>
	/// Static so other scripts can read the mode chosen in Awake; every Awake overwrites it.
	/// </summary>
	public static CombatMode combatMode;
	/// <summary>
	/// Portrait textures used only for the PCInfo entries of the built-in test party.
	/// </summary>
	public Texture debugTexture;	
	public Texture debugTextureHover;	
	public Texture debugTextureSelected;	
	public Texture debugTextureSelectedGrey;	
	
	/// <summary>
	/// Prefab carrying CombatLoaderMulti. The server spawns it over the network in Awake, and
	/// Hotseat instantiates it locally in Start.
	/// </summary>
	public GameObject multiLoader;
	/// <summary>
	/// These three prefabs replace the scene's _GUI, CombatManager and BattleHUD objects on a
	/// networking client.
	/// </summary>
	public GameObject _GUIGOM;
	public GameObject combatManagerGOclientTestM;
	public GameObject battleHUDGOclientTestM;
	private GameObject combatLoaderMulti;
	public GameObject loadingScreenGO;
	/// <summary>
	/// Resources folder prefix joined directly with SceneTransitionManager.xmlName to load the
	/// battle's TextAsset, so it needs its trailing slash.
	/// </summary>
	public string battlePath = "_GridInformation/Battle/";
	
	/// <summary>
	/// Runs before Start, so combatMode is already set when Start branches on it.
	/// </summary>
	protected virtual void Awake()
	{
		string str = PlayerPrefs.GetString("PlayMode"); 
		Debug.LogError("CombatLoader start with the string of "+str);
		
		// PlayerPrefs.GetString returns an empty string when the key is absent, so a missing
		// PlayMode falls back to Solo.
		if(str == string.Empty)
		{
			Debug.LogError("PlayMode not set!");
			combatMode = CombatMode.Solo;
		}
		else
		{
			// Matching is exact and case-sensitive; any other value, such as "hotseat", becomes
			// Solo.
			if(str == "Hotseat") 
			{ 
				Debug.Log("Hotseat"); 
				combatMode = CombatMode.Hotseat;
			}
			else if(str == "Networking") 
			{ 
				Debug.Log("Networking"); 
				combatMode = CombatMode.Networking;
			}
			else 
			{ 
				Debug.Log("Unknown, set to Solo "+str); 
				combatMode = CombatMode.Solo; 
			}
		}	
		
		// Only the server creates the multiplayer loader here, through Network.Instantiate in
		// group 0; clients receive it over the network instead of creating their own.
		if(combatMode == CombatMode.Networking && Network.isServer)
		{
			combatLoaderMulti = (GameObject) Network.Instantiate(multiLoader, Vector3.zero, Quaternion.identity, 0); 
		}	
	}
	
	
	protected virtual void Start () 
	{
		// Both multiplayer modes end by destroying this loader and returning, so none of the Solo
		// setup below runs for them.
		if(combatMode == CombatMode.Hotseat || combatMode == CombatMode.Networking) 
		{
			if(combatMode == CombatMode.Networking)
			{
				// A client swaps the scene's single-player managers for multiplayer ones. The
				// server does nothing more in Start because its loader was already spawned in
				// Awake.
				if(Network.isClient)
				{
					// The battle XML is taken from the transition manager before the scene objects
					// are destroyed, then given to the new manager's parser below.
					TextAsset textAsset = GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().xmlNameTextAsset;
			
					// Destroy only takes effect at the end of the frame, so the old objects still
					// exist while the replacements are created under new names.
					Destroy(GameObject.Find("CombatManager"));
					Destroy(GameObject.Find("BattleHUD"));
					Destroy(GameObject.Find("_GUI")); 					
					
					GameObject combatManagerGOclientTestMInstance = (GameObject) Instantiate(combatManagerGOclientTestM, Vector3.zero, Quaternion.identity);
					combatManagerGOclientTestMInstance.name = "CombatManagerMulti";
					combatManagerGOclientTestMInstance.GetComponent<CombatManagerMulti>().clientStandIn = true;
					// The parser on the new manager gets the same XML and is switched to Play
					// mode, matching what the Solo path sets up.
					combatManagerGOclientTestMInstance.GetComponentInChildren<EventInfoParserCombat>().UnwalkableAndItemsXMLFile = textAsset;
					combatManagerGOclientTestMInstance.GetComponentInChildren<EventInfoParserCombat>().options = EventInfoParserCombat.Options.Play;
					Debug.Log("Spawning Client BattleHUD Stand in");
					
					GameObject battleHUDGOclientTestMInstance = (GameObject) Instantiate(battleHUDGOclientTestM, Vector3.zero, Quaternion.identity);
					Debug.Log("Renaming BattleHUD to BattleHUDMulti - hopefully");
					battleHUDGOclientTestMInstance.name = "BattleHUDMulti";
					
					Debug.Log("Renamed BattleHUD is now "+battleHUDGOclientTestMInstance.name);
					
					battleHUDGOclientTestMInstance.GetComponent<BattleHUDMulti>().clientStandIn = true;
					
					GameObject _GUIGOMInstance = (GameObject) Instantiate(_GUIGOM, Vector3.zero, Quaternion.identity);
					_GUIGOMInstance.name = "_GUIMulti";
					_GUIGOMInstance.GetComponent<CombatGUIManagerMulti>().clientStandIn = true;
					
					// Closes any open menu state and reloads the INI options for the client's new
					// GUI.
					GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);					
					OptionsMenu.Instance.LoadingINIConfigFile();					
				}
				
				
			}
			else
			{
				// Hotseat creates the multiplayer loader locally and lets RestructureToMultiplayer
				// convert the scene.
				combatLoaderMulti = (GameObject) Instantiate(multiLoader);
				
				combatLoaderMulti.GetComponent<CombatLoaderMulti>().RestructureToMultiplayer();
			}
			
			Destroy(this.gameObject); // destroy this combat loader
			return;
		}
		else
		{
			// INITIALIZE EVERYTHING
			
			// INITIALIZE MANAGERS
			GameObject sceneTransitionManagerGO = GameObject.Find("SceneTransitionManager"); 	
		
			// The INI options are loaded first, before the grid and units are set up.
			GameObject optionsMenuGO = GameObject.Find("OptionsMenu");
			optionsMenuGO.GetComponent<OptionsMenu>().LoadingINIConfigFile();
			
			if(sceneTransitionManagerGO != null) 
			{	
				// The parser gets Play mode and its XML here, ahead of CombatGridManager.Init.
				// Without a transition manager neither is set by this class.
				EventInfoParserCombat.Instance.options = EventInfoParserCombat.Options.Play;
				// An empty xmlName leaves the parser's current file unchanged and only logs an
				// error.
				if(sceneTransitionManagerGO.GetComponent<SceneTransitionManager>().xmlName != string.Empty)
					EventInfoParserCombat.Instance.UnwalkableAndItemsXMLFile = (TextAsset)Resources.Load(battlePath+sceneTransitionManagerGO.GetComponent<SceneTransitionManager>().xmlName);
				else
					Debug.LogError("Missing xml for this battle"); 
			}
						
			// Grid init comes before unit loading because both loaders read listPlayerStarts and
			// listEnemieStarts and convert points with calcWorldTerrainCoord.
			CombatGridManager.instance.Init();
			
			GamePlayBMode.INSTANCE.Init();
			
			// LOAD COMBAT DATA
			LoadFriendlyUnits();
			LoadEnemyUnits();
			
			// Each friendly unit turns toward its nearest enemy by straight-line distance. The
			// look target uses the unit's own y, so it only rotates about the vertical axis. Ties
			// keep the earlier enemy because the comparison is strict less-than.
			for( int i = 0; i < CombatManager.Instance.friendlyunits.Count; i++ )
			{
				// A very large start value, so the first enemy checked always replaces it.
				float distance = 999999.0f;
				int closest = 0;
				for( int j = 0; j < CombatManager.Instance.enemyunits.Count; j++ )
				{
					float temp = Vector3.Distance( CombatManager.Instance.friendlyunits[ i ].transform.position, CombatManager.Instance.enemyunits[ j ].transform.position );
					if( temp < distance )
					{
						distance = temp;
						closest = j;
					}
				}
				
				soStrategyCharacter tempSoStrategyCharacter = CombatManager.Instance.enemyunits[ closest ];
				
				CombatManager.Instance.friendlyunits[ i ].transform.LookAt( new Vector3( tempSoStrategyCharacter.transform.position.x, CombatManager.Instance.friendlyunits[ i ].transform.position.y, tempSoStrategyCharacter.transform.position.z ) );
			}
			
			// The same nearest-target pass, with enemies turning toward the closest friendly unit.
			for( int i = 0; i < CombatManager.Instance.enemyunits.Count; i++ )
			{
				float distance = 999999.0f;
				int closest = 0;
				for( int j = 0; j < CombatManager.Instance.friendlyunits.Count; j++ )
				{
					float temp = Vector3.Distance( CombatManager.Instance.enemyunits[ i ].transform.position, CombatManager.Instance.friendlyunits[ j ].transform.position );
					if( temp < distance )
					{
						distance = temp;
						closest = j;
					}
				}
				
				soStrategyCharacter tempSoStrategyCharacter = CombatManager.Instance.friendlyunits[ closest ];
				
				CombatManager.Instance.enemyunits[ i ].transform.LookAt( new Vector3( tempSoStrategyCharacter.transform.position.x, CombatManager.Instance.enemyunits[ i ].transform.position.y, tempSoStrategyCharacter.transform.position.z ) );
			}
			
			// INITIALIZE INVENTORY
			if(sceneTransitionManagerGO != null)
			{
				// The inventory, medicine, tutorial set and victory condition all come from the
				// transition manager. Without one, debug traps and default key bindings are added
				// and victoryCondition keeps its current value.
				CombatInventory.Instance.SetInventory(sceneTransitionManagerGO.GetComponent<SceneTransitionManager>().equippeditems);
				CombatInventory.Instance.medicine = sceneTransitionManagerGO.GetComponent<SceneTransitionManager>().medicine;
				sceneTransitionManagerGO.GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CombatInitial);
				
				Debug.Log("Victory: "+sceneTransitionManagerGO.GetComponent<SceneTransitionManager>().VictoryCondition);
				CombatManager.Instance.victoryCondition = GetVictoryCondition(sceneTransitionManagerGO.GetComponent<SceneTransitionManager>().VictoryCondition);
			}
			else
			{
				CombatInventory.Instance.AddDebugTraps();
				
				gameObject.AddComponent("SetupDefaultKeys");
			}
			Debug.Log("Victory condition: "+CombatManager.Instance.victoryCondition);
			// Escape conditions mark every escape zone tile with a particle system at the tile's
			// terrain centre, rotated -90 degrees about x and parented to the tile.
			if(CombatManager.Instance.victoryCondition == VictoryCondition.EnemyEscape || CombatManager.Instance.victoryCondition == VictoryCondition.PlayerEscape)
			{
				foreach(CombatTileBehaviour ctb in CombatGridManager.instance.escapeZones)
				{
				CombatSpawnManager.Instance.SpawnParticleSystem(ParticleSpawnType.EscapeZone, ctb.GetCenterTerrainPosition(), Quaternion.Euler(new Vector3(-90,0,0)), ctb.transform);
				}
			}
			
				
			// The transition manager's aiStarts and Unprepared flags decide the first phase;
			// without one, both are passed as false.
			if(sceneTransitionManagerGO != null)
				CombatManager.Instance.DetermineStartingPhase(sceneTransitionManagerGO.GetComponent<SceneTransitionManager>().aiStarts, sceneTransitionManagerGO.GetComponent<SceneTransitionManager>().Unprepared);
			else
				CombatManager.Instance.DetermineStartingPhase(false, false);
			
			// KILL LOADING SCREEN
			if(GameObject.FindGameObjectWithTag("LoadingVideo") != null)
			{
			
				GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().EndIntroMovie();
			}
			else
			{
				Debug.LogWarning("LoadingVideo was not found, creating a new one");
				Instantiate(loadingScreenGO);
				
			}
			
			if(sceneTransitionManagerGO != null)
			{
				for(int i=0; i< CombatManager.Instance.friendlyunits.Count; i++)
				{
					if(CombatManager.Instance.friendlyunits[i].isAlive()) 
					{
						break;
					}
				}
			}
			
			return;
		}
	}
	
	private void Update()
	{	
	}
	
	/// <summary>
	/// Spawns the player's side and registers each unit with CombatManager and BattleHUD. With a
	/// transition manager the units are built from its followerchars; without one, six hard-coded
	/// test characters are built. Each unit is instantiated, Init is called, the unit is moved to
	/// its start point's terrain position, and InitCharacterPosition runs. Stats, rank, weapon
	/// templates, the active weapon and passives are assigned next, and the unit is registered.
	/// </summary>
	public void LoadFriendlyUnits()
	{
		Debug.Log("LoadFriendly at time "+Time.time);
		
		GameObject sceneTransitionManagerGO = GameObject.Find("SceneTransitionManager");	
		
		
		// CombatGridInfo gets its own list of the start points, so adding or removing entries in
		// either list leaves the other unchanged.
		GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>().friendlystartpoints = new List<Point>(CombatGridManager.instance.listPlayerStarts );
		
		if(sceneTransitionManagerGO == null)
		{
			
			
			// FRIENDLY UNITS
			List<Point> listPointsTemp = new List<Point>();
			
			listPointsTemp = new List<Point>(CombatGridManager.instance.listPlayerStarts); // make temp point to keep track of how many there are
			
			// Test units are built only when the grid's parser is in Play mode. In this branch
			// Start has not set that mode, so it depends on the parser's own setting.
			if(CombatGridManager.instance.eventInfoParserCombat.options == EventInfoParserCombat.Options.Play)
			for( int i = 0; i < 6; i++ )
			{
				Point pointTemp = new Point();
				// With no start points at all, every test unit uses a default Point.
				if(listPointsTemp.Count > 0)					
						pointTemp = listPointsTemp[i];
					
					if( i == 0 )
					{
						GameObject character1 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(FollowerType.Soldier,false,0,string.Empty,Faction.Player,0,false,0,0);
						character1.GetComponent<soStrategyCharacter>().Init();
						
						Vector3 worldPosition1 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
						
						character1.transform.position = worldPosition1;
						
						soStrategyCharacter soStrategyCharacter1 = character1.GetComponent<soStrategyCharacter>();
						
						soStrategyCharacter1.InitCharacterPosition();
						
						StatLoader statLoader1t = new StatLoader( FollowerType.Soldier, 1, 0, 0, Rank.Recruit, 6 );
						
						soStrategyCharacter1.AssignStats( statLoader1t, "<Character Name> " + i );
						soStrategyCharacter1.AssignRank(ConvertFollowerRank(FollowerRank.Recruit));
						
						soStrategyCharacter1.AssignWeaponTemplates( GetTestMeleeWeaponForClass( statLoader1t.followerType ), GetTestRangedWeaponForClass( statLoader1t.followerType ) );
						// AssignWeapon receives true when the unit is not in ranged mode.
						soStrategyCharacter1.AssignWeapon( !soStrategyCharacter1.InRangedMode );
						
					CombatManager.Instance.AddFriendlyUnitToList( soStrategyCharacter1 );
						
						soStrategyCharacter1.AssignPassives( new List<string> { "Aim Low", "Lone Wolf" } );
						
						PCInfo pcInfo1 = new PCInfo( "<Character Name> " + i, debugTexture, debugTextureHover, debugTexture, debugTexture, 0 );
						
						BattleHUD.Instance.AddPCInfo( pcInfo1 );
						
						Debug.Log(character1.GetComponent<soStrategyCharacter>().characterClass);
					}
					
					if( i == 1 )
					{
						GameObject character2 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(FollowerType.Doctor,false,0,string.Empty,Faction.Player,0,false,0,0);
						character2.GetComponent<soStrategyCharacter>().Init();
						
						Vector3 worldPosition2 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
						
						character2.transform.position = worldPosition2;
						
						soStrategyCharacter soStrategyCharacter2 = character2.GetComponent<soStrategyCharacter>();
						
						soStrategyCharacter2.InitCharacterPosition();
						
						StatLoader statLoader2 = new StatLoader( FollowerType.Doctor, 0, 8, 0, Rank.Recruit, 6 );
						
						soStrategyCharacter2.AssignStats( statLoader2, "<Character Name> " + i );
						soStrategyCharacter2.AssignRank(ConvertFollowerRank(FollowerRank.Recruit));
						
						soStrategyCharacter2.AssignWeaponTemplates( GetTestMeleeWeaponForClass( statLoader2.followerType ), GetTestRangedWeaponForClass( statLoader2.followerType ) );
						soStrategyCharacter2.AssignWeapon( !soStrategyCharacter2.InRangedMode );
						
					CombatManager.Instance.AddFriendlyUnitToList( soStrategyCharacter2 );
						
						soStrategyCharacter2.AssignPassives( new List<string> { "Aim Low", "Lone Wolf" } );
						
						PCInfo pcInfo2 = new PCInfo( "<Character Name> " + i, debugTexture, debugTextureHover, debugTexture, debugTexture, 1 );
						
						BattleHUD.Instance.AddPCInfo( pcInfo2 );
						
						Debug.Log(character2.GetComponent<soStrategyCharacter>().characterClass);
					}
					
					if( i == 2 )
					{
						GameObject character3 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(FollowerType.Trapper,false,4,string.Empty,Faction.Player,0,false,0,0);
						character3.GetComponent<soStrategyCharacter>().Init();
						
						Vector3 worldPosition3 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
						
						character3.transform.position = worldPosition3;
						
						soStrategyCharacter soStrategyCharacter3 = character3.GetComponent<soStrategyCharacter>();
						
						soStrategyCharacter3.InitCharacterPosition();
						
						StatLoader statLoader3 = new StatLoader( FollowerType.Trapper, 1, 6, 4, Rank.Recruit, 6 );
						
						soStrategyCharacter3.AssignStats( statLoader3, "<Character Name> " + i );
						soStrategyCharacter3.AssignRank(ConvertFollowerRank(FollowerRank.Recruit));
						
						soStrategyCharacter3.AssignWeaponTemplates( GetTestMeleeWeaponForClass( statLoader3.followerType ), GetTestRangedWeaponForClass( statLoader3.followerType ) );
						soStrategyCharacter3.AssignWeapon( !soStrategyCharacter3.InRangedMode );
						
					CombatManager.Instance.AddFriendlyUnitToList( soStrategyCharacter3 );
						
						soStrategyCharacter3.AssignPassives( new List<string> { "Aim Low", "Lone Wolf" } );
						
						PCInfo pcInfo3 = new PCInfo( "<Character Name> " + i, debugTexture, debugTextureHover, debugTexture, debugTexture, 2 );
						
						BattleHUD.Instance.AddPCInfo( pcInfo3 );
						
						Debug.Log(character3.GetComponent<soStrategyCharacter>().characterClass);
					}
					
					if( i == 3 )
					{
						GameObject character4 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(FollowerType.Hunter,false,0,string.Empty,Faction.Player,0,false,0,0);
						character4.GetComponent<soStrategyCharacter>().Init();
						
						Vector3 worldPosition4 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
						
						character4.transform.position = worldPosition4;
						
						soStrategyCharacter soStrategyCharacter4 = character4.GetComponent<soStrategyCharacter>();
						
						soStrategyCharacter4.InitCharacterPosition();
						
						StatLoader statLoader4 = new StatLoader( FollowerType.Hunter, 1, 0, 0, Rank.Recruit, 6 );
						
						soStrategyCharacter4.AssignStats( statLoader4, "<Character Name> " + i );
						soStrategyCharacter4.AssignRank(ConvertFollowerRank(FollowerRank.Recruit));
						
						soStrategyCharacter4.AssignWeaponTemplates( GetTestMeleeWeaponForClass( statLoader4.followerType ), GetTestRangedWeaponForClass( statLoader4.followerType ) );
						soStrategyCharacter4.AssignWeapon( !soStrategyCharacter4.InRangedMode );
						
					CombatManager.Instance.AddFriendlyUnitToList( soStrategyCharacter4 );
						
						soStrategyCharacter4.AssignPassives( new List<string> { "Aim Low", "Lone Wolf" } );
						
						PCInfo pcInfo4 = new PCInfo( "<Character Name> " + i, debugTexture, debugTextureHover, debugTexture, debugTexture, 3 );
						
						BattleHUD.Instance.AddPCInfo( pcInfo4 );
						
						Debug.Log(character4.GetComponent<soStrategyCharacter>().characterClass);
					}
					
					if( i == 4 )
					{
						GameObject character5 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(FollowerType.Hunter,false,9,string.Empty,Faction.Player,0,false,0,0);
						character5.GetComponent<soStrategyCharacter>().Init();
						
						Vector3 worldPosition5 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
						
						character5.transform.position = worldPosition5;
						
						soStrategyCharacter soStrategyCharacter5 = character5.GetComponent<soStrategyCharacter>();
						
						soStrategyCharacter5.InitCharacterPosition();
						
						StatLoader statLoader5 = new StatLoader( FollowerType.Hunter, 1, 0, 9, Rank.Recruit , 6);
						
						soStrategyCharacter5.AssignStats( statLoader5, "<Character Name> " + i );
						soStrategyCharacter5.AssignRank(ConvertFollowerRank(FollowerRank.Recruit));
						
						soStrategyCharacter5.AssignWeaponTemplates( GetTestMeleeWeaponForClass( statLoader5.followerType ), GetTestRangedWeaponForClass( statLoader5.followerType ) );
						soStrategyCharacter5.AssignWeapon( !soStrategyCharacter5.InRangedMode );
						
					CombatManager.Instance.AddFriendlyUnitToList( soStrategyCharacter5 );
						
						soStrategyCharacter5.AssignPassives( new List<string> { "Aim Low", "Lone Wolf" } );
						
						PCInfo pcInfo5 = new PCInfo( "<Character Name> " + i, debugTexture, debugTextureHover, debugTexture, debugTexture, 4 );
						
						BattleHUD.Instance.AddPCInfo( pcInfo5 );
						
						Debug.Log(character5.GetComponent<soStrategyCharacter>().characterClass);
					}
					
					if( i == 5 )
					{
						GameObject character6 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(FollowerType.Hunter,true,0,string.Empty,Faction.Player,0,false,0,0);
						character6.GetComponent<soStrategyCharacter>().Init();
						
						Vector3 worldPosition6 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
						
						character6.transform.position = worldPosition6;
						
						soStrategyCharacter soStrategyCharacter6 = character6.GetComponent<soStrategyCharacter>();
						
						soStrategyCharacter6.InitCharacterPosition();
						
						StatLoader statLoader6 = new StatLoader( FollowerType.Hunter, 8, 0, 0, Rank.Recruit, 6 );
						
						soStrategyCharacter6.AssignStats( statLoader6, "<Character Name> " + i );
						soStrategyCharacter6.AssignRank(ConvertFollowerRank(FollowerRank.Recruit));
						
						soStrategyCharacter6.AssignWeaponTemplates( GetTestMeleeWeaponForClass( statLoader6.followerType ), GetTestRangedWeaponForClass( statLoader6.followerType ) );
						soStrategyCharacter6.AssignWeapon( !soStrategyCharacter6.InRangedMode );
						
					CombatManager.Instance.AddFriendlyUnitToList( soStrategyCharacter6 );
						
						soStrategyCharacter6.AssignPassives( new List<string> { "Aim Low", "Lone Wolf" } );
						
						PCInfo pcInfo6 = new PCInfo( "<Character Name> " + i, debugTexture, debugTextureHover, debugTexture, debugTexture, 5 );
						
						BattleHUD.Instance.AddPCInfo( pcInfo6 );
						
						Debug.Log(character6.GetComponent<soStrategyCharacter>().characterClass);
					}
			}
			
		}
		else 
		{
			// This is the transition manager's own list, so the trim below changes it there too.
			// For example, 8 followers and 6 start points leave only followers 0 to 5 in
			// followerchars.
			List<Follower> listFollowers = sceneTransitionManagerGO.GetComponent<SceneTransitionManager>().followerchars;
			
			List<Point> listPointsTemp = new List<Point>(CombatGridManager.instance.listPlayerStarts);       
				
			int counter = 0;
			
			// Followers take start points in list order; as many fight as there are start points,
			// and the battle's results count only those.
			if(listFollowers.Count > listPointsTemp.Count)
				listFollowers.RemoveRange(listPointsTemp.Count, listFollowers.Count - listPointsTemp.Count);
			foreach(Follower fl in listFollowers)
			{    
				// counter ties the follower's position in the list to both its start point and its
				// PCInfo index.
				Point pointTemp = listPointsTemp[counter];
				
					// MORE GENERIC CHARACTER GENERATION
					bool maleFemale = true;
					// maleFemale stays true for every gender except Female.
					if(fl.followerGender == FollowerGender.Female) maleFemale = false;
					
					// Converted once and used for both the StatLoader and AssignRank.
					Rank rankTemp = ConvertFollowerRank(fl.followerRank);
					
					// EquipmentArmour is passed to instantiation as well as to the StatLoader.
					GameObject character1 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(fl.followerType,maleFemale,fl.EquipmentArmour,fl.GetFullName(),Faction.Player,0,false,0,0);
					character1.GetComponent<soStrategyCharacter>().Init();
					
					Vector3 worldPosition1 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
					
					character1.transform.position = worldPosition1;
					
					soStrategyCharacter soStrategyCharacter1 = character1.GetComponent<soStrategyCharacter>();
					
					soStrategyCharacter1.InitCharacterPosition();
					
					StatLoader statLoader1t = new StatLoader( fl.followerType, fl.EquipmentMelee, fl.EquipmentRanged, fl.EquipmentArmour ,rankTemp, fl.followerMorale);
					
					soStrategyCharacter1.AssignStats( statLoader1t, fl.GetFullName() );
					soStrategyCharacter1.AssignRank(rankTemp);
	
					// DAGGER TESTING
					if(sceneTransitionManagerGO.GetComponent<SceneTransitionManager>().CombatIDTag == "DaggersOnly")
					{
						// In a battle tagged DaggersOnly, Spanish followers get a Dagger and
						// everyone else a Knife, with no ranged weapon, instead of the follower's
						// own weapons.
						if(fl.followerEthnicity == Ethnicity.Spanish)
							soStrategyCharacter1.AssignWeaponTemplates(new Weapon(WeaponType.Dagger), new Weapon(WeaponType.None));
						else
							soStrategyCharacter1.AssignWeaponTemplates(new Weapon(WeaponType.Knife), new Weapon(WeaponType.None));
					}
					else
					{
						soStrategyCharacter1.AssignWeaponTemplates(fl.CurrentMeleeWeapon, fl.CurrentRangedWeapon);
					}
					soStrategyCharacter1.AssignWeapon(!soStrategyCharacter1.InRangedMode);

					soStrategyCharacter1.AssignPassives(fl.ListPassiveAbilities);
					
					// ADD FOLLOWER CHAR TO LISTS
					CombatManager.Instance.AddFriendlyUnitToList( soStrategyCharacter1 );
					// The transition manager's combatchars collects the spawned characters
					// alongside CombatManager's friendly list.
					sceneTransitionManagerGO.GetComponent<SceneTransitionManager>().combatchars.Add(soStrategyCharacter1);
					
					// ADD FOLLOWER CHAR TO PC INFO
					PCInfo pcInfo1 = new PCInfo( fl.GetFullName(), fl.followerTextureTiny, fl.followerTextureTinyGreyed, fl.followerTextureSmall, fl.followerTextureSmallGreyed, counter );
					
					BattleHUD.Instance.AddPCInfo( pcInfo1 );
					
					counter++;
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Spawns the enemy side. With a transition manager each entry of enemychars is placed on the
	/// start point with the same index; without one, six fixed tribal test units are built. Every
	/// enemy is flagged isNPC and added to CombatManager's enemy list, and no HUD PCInfo is made
	/// for enemies.
	/// </summary>
	public void LoadEnemyUnits()
	{
		GameObject sceneTransitionManagerGO = GameObject.Find("SceneTransitionManager");
		
		
		GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>().enemystartpoints = new List<Point>(CombatGridManager.instance.listEnemieStarts );
		
		if(sceneTransitionManagerGO != null)
		{
			List<EnemySwitchInfo> listEnemies = sceneTransitionManagerGO.GetComponent<SceneTransitionManager>().enemychars;
			
			List<Point> listPointsTemp = new List<Point>(CombatGridManager.instance.listEnemieStarts);       
			
			// More than six enemy start points only logs a warning. The loop runs over the
			// enemies, and enemy i takes start point i.
			if(listPointsTemp.Count > 6) Debug.LogWarning("You have more spawnPoints than 6");
			
			for(int i=0; i< listEnemies.Count; i++)
			{
				Point pointTemp = listPointsTemp[i];
				
				// The enemy's stats, weapons, name, gender and faction all come from its
				// EnemySwitchInfo entry.
				StatLoader statLoaderTemp = listEnemies[i].statloader;
				EnemySwitchInfo enemySwitchInfoTemp = listEnemies[i];
				
				bool isMale = true;
				if(listEnemies[i].gender == FollowerGender.Female) isMale = false;

				GameObject character1 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(statLoaderTemp.followerType,isMale,statLoaderTemp.equipDefense,enemySwitchInfoTemp.name,listEnemies[i].faction,0,false,0,0);
				character1.GetComponent<soStrategyCharacter>().Init();
				
				Vector3 worldPosition6 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
				
				character1.transform.position = worldPosition6;
				
				soStrategyCharacter soStrategyCharacter6 = character1.GetComponent<soStrategyCharacter>();
				
				soStrategyCharacter6.InitCharacterPosition();
				
				soStrategyCharacter6.isNPC = true;
				
				Debug.Log("Incapacitated: "+listEnemies[i].incapacitated);
				// An incapacitated enemy is still spawned, but with no focus, moves, actions or
				// attacks of opportunity. Its tile is told the character died and its collider is
				// disabled, before stats are assigned.
				if(listEnemies[i].incapacitated)
				{
					soStrategyCharacter6.focus = 0;
					soStrategyCharacter6.movesRemaining = 0;
					soStrategyCharacter6.actionsRemaining = 0;
					soStrategyCharacter6.attackOfOpportunityRemaining = 0;
					soStrategyCharacter6.currentTile.CharacterDied();
					soStrategyCharacter6.collider.enabled = false;
				}
				
				soStrategyCharacter6.AssignStats( statLoaderTemp, listEnemies[i].name );
				soStrategyCharacter6.AssignRank(statLoaderTemp.rank);
				
				soStrategyCharacter6.AssignWeaponTemplates( enemySwitchInfoTemp.meleeWeapon, enemySwitchInfoTemp.rangedWeapon );
				soStrategyCharacter6.AssignWeapon( !soStrategyCharacter6.InRangedMode );
				

				CombatManager.Instance.AddEnemyUnitToList( soStrategyCharacter6 );
			}
		}
		else
		{
			// ENEMY UNITS
			List<Point> listPointsTemp = new List<Point>();
			
			listPointsTemp = new List<Point>(CombatGridManager.instance.listEnemieStarts ); // make temp point to keep track of how many there are
			
			// As on the friendly side, test enemies appear only when the grid's parser is already
			// in Play mode.
			if(CombatGridManager.instance.eventInfoParserCombat.options == EventInfoParserCombat.Options.Play)
			for( int i = 0; i < 6; i++ )
			{
				Point pointTemp = new Point(0,0);
				if(listPointsTemp.Count > 0)					
						pointTemp = listPointsTemp[i];
					
					// Indices 1 to 4 each get their own build, and indices 0 and 5 share the last
					// one. The test side is therefore two Warriors and four Trappers, all Veteran.
					if( i == 1 )
					{
						GameObject character5 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(FollowerType.Warrior,true,6,string.Empty,Faction.Tribal,0,false,0,0);
						character5.GetComponent<soStrategyCharacter>().Init();
						
						Vector3 worldPosition1 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
						
						character5.transform.position = worldPosition1;
						
						soStrategyCharacter soStrategyCharacter1 = character5.GetComponent<soStrategyCharacter>();
						
						soStrategyCharacter1.InitCharacterPosition();
						
						soStrategyCharacter1.isNPC = true;
						
						StatLoader statLoader1t = new StatLoader( FollowerType.Warrior, 8, 0, 6, Rank.Veteran, 6 );
						
						soStrategyCharacter1.AssignStats( statLoader1t, string.Empty );
						soStrategyCharacter1.AssignRank(Rank.Veteran);
						
						soStrategyCharacter1.AssignWeaponTemplates( GetTestMeleeWeaponForClass( statLoader1t.followerType ), GetTestRangedWeaponForClass( statLoader1t.followerType ) );
						soStrategyCharacter1.AssignWeapon( !soStrategyCharacter1.InRangedMode );
						
						CombatManager.Instance.AddEnemyUnitToList( soStrategyCharacter1 );
					}
					
					if( i == 2 )
					{
						GameObject character6 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(FollowerType.Warrior,true,0,string.Empty,Faction.Tribal,0,false,0,0);
						character6.GetComponent<soStrategyCharacter>().Init();
						
						Vector3 worldPosition2 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
						
						character6.transform.position = worldPosition2;
						
						soStrategyCharacter soStrategyCharacter2 = character6.GetComponent<soStrategyCharacter>();
						
						soStrategyCharacter2.InitCharacterPosition();
						
						soStrategyCharacter2.isNPC = true;
						
						StatLoader statLoader2t = new StatLoader( FollowerType.Warrior, 4, 5, 0, Rank.Veteran, 6 );
						
						soStrategyCharacter2.AssignStats( statLoader2t, string.Empty );
						soStrategyCharacter2.AssignRank(Rank.Veteran);
						
						soStrategyCharacter2.AssignWeaponTemplates( GetTestMeleeWeaponForClass( statLoader2t.followerType ), GetTestRangedWeaponForClass( statLoader2t.followerType ) );
						soStrategyCharacter2.AssignWeapon( !soStrategyCharacter2.InRangedMode );
						
						CombatManager.Instance.AddEnemyUnitToList( soStrategyCharacter2 );
					}
					
					if( i == 3 )
					{
						GameObject character7 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(FollowerType.Trapper,true,0,string.Empty,Faction.Tribal,0,false,0,0);
						character7.GetComponent<soStrategyCharacter>().Init();
						
						Vector3 worldPosition3 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
						
						character7.transform.position = worldPosition3;
						
						soStrategyCharacter soStrategyCharacter3 = character7.GetComponent<soStrategyCharacter>();
						
						soStrategyCharacter3.InitCharacterPosition();
						
						soStrategyCharacter3.isNPC = true;
						
						StatLoader statLoader3t = new StatLoader( FollowerType.Trapper, 0, 0, 0, Rank.Veteran, 6 );
						
						soStrategyCharacter3.AssignStats( statLoader3t, string.Empty );
						soStrategyCharacter3.AssignRank(Rank.Veteran);
						
						soStrategyCharacter3.AssignWeaponTemplates( GetTestMeleeWeaponForClass( statLoader3t.followerType ), GetTestRangedWeaponForClass( statLoader3t.followerType ) );
						soStrategyCharacter3.AssignWeapon( !soStrategyCharacter3.InRangedMode );
						
						CombatManager.Instance.AddEnemyUnitToList( soStrategyCharacter3 );
					}
					
					if( i == 4 )
					{
						GameObject character8 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(FollowerType.Trapper,true,0,string.Empty,Faction.Tribal,0,false,0,0);
						character8.GetComponent<soStrategyCharacter>().Init();
						
						Vector3 worldPosition4 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
						
						character8.transform.position = worldPosition4;
						
						soStrategyCharacter soStrategyCharacter4 = character8.GetComponent<soStrategyCharacter>();
						
						soStrategyCharacter4.InitCharacterPosition();
						
						soStrategyCharacter4.isNPC = true;
						
						StatLoader statLoader4t = new StatLoader( FollowerType.Trapper, 4, 7, 0, Rank.Veteran, 6 );
						
						soStrategyCharacter4.AssignStats( statLoader4t, string.Empty );
						soStrategyCharacter4.AssignRank(Rank.Veteran);
						
						soStrategyCharacter4.AssignWeaponTemplates( GetTestMeleeWeaponForClass( statLoader4t.followerType ), GetTestRangedWeaponForClass( statLoader4t.followerType ) );
						soStrategyCharacter4.AssignWeapon( !soStrategyCharacter4.InRangedMode );
						
						CombatManager.Instance.AddEnemyUnitToList( soStrategyCharacter4 );
					}
					
					if( i == 0 || i == 5 )
					{
						GameObject character9 = GamePlayBMode.INSTANCE.InstantiateTroopFromType(FollowerType.Trapper,true,0,string.Empty,Faction.Tribal,0,false,0,0);
						character9.GetComponent<soStrategyCharacter>().Init();
						
						Vector3 worldPosition5 = CombatGridManager.instance.calcWorldTerrainCoord( new Vector2( pointTemp.x, pointTemp.y ) );
						
						character9.transform.position = worldPosition5;
						
						soStrategyCharacter soStrategyCharacter5 = character9.GetComponent<soStrategyCharacter>();
						
						soStrategyCharacter5.InitCharacterPosition();
						
						soStrategyCharacter5.isNPC = true;
						
						StatLoader statLoader5t = new StatLoader( FollowerType.Trapper, 4, 8, 0, Rank.Veteran, 6 );
						
						soStrategyCharacter5.AssignStats( statLoader5t, string.Empty );
						soStrategyCharacter5.AssignRank(Rank.Veteran);
						
						soStrategyCharacter5.AssignWeaponTemplates( GetTestMeleeWeaponForClass( statLoader5t.followerType ), GetTestRangedWeaponForClass( statLoader5t.followerType ) );
						soStrategyCharacter5.AssignWeapon( !soStrategyCharacter5.InRangedMode );
						
						CombatManager.Instance.AddEnemyUnitToList( soStrategyCharacter5 );
					}
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Matches the lower-cased name by prefix, in this order. For example, "Survive 10 turns" fails
	/// the "survive 5" test and returns Survive10. An unknown name logs an error and returns
	/// Elimination.
	/// </summary>
	public VictoryCondition GetVictoryCondition(string name)
	{
		if(name.ToLower().StartsWith("survive 5")) return VictoryCondition.Survive5;
		else if(name.ToLower().StartsWith("survive 10")) return VictoryCondition.Survive10;
		else if(name.ToLower().StartsWith("survive 20")) return VictoryCondition.Survive20;
		else if(name.ToLower().StartsWith("prevent escape")) return VictoryCondition.EnemyEscape;
		else if(name.ToLower().StartsWith("escape")) return VictoryCondition.PlayerEscape;
		else if(name.ToLower().StartsWith("eliminate enemies")) return VictoryCondition.Elimination;
		else Debug.LogError("Unknown victory condition name "+name);
		
		return VictoryCondition.Elimination;
	}
	
	/// <summary>
	/// Maps each listed FollowerRank to the Rank of the same name; any other value logs an error
	/// and returns Recruit.
	/// </summary>
	protected Rank ConvertFollowerRank(FollowerRank followerrank)
	{
		if(followerrank == FollowerRank.Recruit) return Rank.Recruit;
		else if(followerrank == FollowerRank.ManAtArms) return Rank.ManAtArms;
		else if(followerrank == FollowerRank.Veteran) return Rank.Veteran;
		else if(followerrank == FollowerRank.Sergeant) return Rank.Sergeant;
		else if(followerrank == FollowerRank.Lieutenant) return Rank.Lieutenant;
		else
		{
			Debug.LogError("ConvertFollowerRank failed");
			return Rank.Recruit;
		}
	}
	
	/// <summary>
	/// Default melee weapon per class for the test units. Classes not listed log an error and get a
	/// Sword.
	/// </summary>
	private Weapon GetTestMeleeWeaponForClass( FollowerType characterClass )
	{
		switch( characterClass )
		{
			case FollowerType.Amazon:
				return new Weapon( WeaponType.Spear );
			case FollowerType.Champion:
				return new Weapon( WeaponType.Spear );
			case FollowerType.Civilian:
				return new Weapon( WeaponType.Knife );
			case FollowerType.Doctor:
				return new Weapon( WeaponType.Dagger );
			case FollowerType.Hunter:
				return new Weapon( WeaponType.Sword );
			case FollowerType.Scholar:
				return new Weapon( WeaponType.Dagger );
			case FollowerType.Scout:
				return new Weapon( WeaponType.Sword );
			case FollowerType.Shaman:
				return new Weapon( WeaponType.Knife );
			case FollowerType.Soldier:
				return new Weapon( WeaponType.Halberd );
			case FollowerType.Trapper:
				return new Weapon( WeaponType.Maquahuitl );
			case FollowerType.Warrior:
				return new Weapon( WeaponType.Maquahuitl );
			default:
				Debug.LogError("Unknown followertype");
				return new Weapon( WeaponType.Sword );
		}
	}
	
	/// <summary>
	/// Ranged counterpart: Scout and Shaman get WeaponType.None, and classes not listed log an
	/// error and get a HuntingBow.
	/// </summary>
	private Weapon GetTestRangedWeaponForClass( FollowerType characterClass )
	{
		switch( characterClass )
		{
			case FollowerType.Amazon:
				return new Weapon( WeaponType.Blowpipe );
			case FollowerType.Champion:
				return new Weapon( WeaponType.Blowpipe );
			case FollowerType.Civilian:
				return new Weapon( WeaponType.HuntingBow );
			case FollowerType.Doctor:
				return new Weapon( WeaponType.Shortbow );
			case FollowerType.Hunter:
				return new Weapon( WeaponType.Shortbow );
			case FollowerType.Scholar:
				return new Weapon( WeaponType.Shortbow );
			case FollowerType.Scout:
				return new Weapon( WeaponType.None );
			case FollowerType.Shaman:
				return new Weapon( WeaponType.None );
			case FollowerType.Soldier:
				return new Weapon( WeaponType.Rifle );
			case FollowerType.Trapper:
				return new Weapon( WeaponType.HuntingBow );
			case FollowerType.Warrior:
				return new Weapon( WeaponType.Blowpipe );
			default:
				Debug.LogError("Unknown followertype");
				return new Weapon( WeaponType.HuntingBow );
		}
	}
	
	/// <summary>
	/// Removes the seven-character "(Clone)" suffix Unity adds to instantiated objects, so
	/// "Enemy(Clone)" becomes "Enemy". Names without the suffix are left unchanged.
	/// </summary>
	public static void RemoveCloneSuffixInName(GameObject gameObject)
	{
		if(gameObject.name.EndsWith("(Clone)"))
			gameObject.name = gameObject.name.Substring(0, gameObject.name.Length-7);
	}

}
