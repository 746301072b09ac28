/*
 * Sets up a combat scene for solo, hotseat or networked play and spawns each side's units. Awake
 * reads the play mode from PlayerPrefs into the shared static CombatLoader.combatMode, which every
 * later method branches on. In networked play, Start has the server swap the scene's
 * CombatManager, BattleHUD and _GUI for network-instantiated multiplayer prefabs and raises
 * callMultiStart. Each client then polls in Update until two copies of each manager exist, keeps
 * one, runs MultiStart and asks the server by RPC to run its own MultiStart. The server's
 * LoadUnitsMulti spawns both sides and tells clients by RPC when every unit has been sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using Ionic.Zip;
	
public class CombatLoaderMulti : CombatLoader 
{
	public GameObject combatManagerGO;
	public GameObject battleHUDGO;
	public GameObject _GUIGO;
	public GameObject combatManagerGOclientTest;
	public GameObject battleHUDGOclientTest;

	private string testXMLName;
	private bool callMultiStart;
	
	public static bool isPlayer1Networking;
	public static bool isPlayer2Networking;

	/// <summary>
	/// Turns the PlayMode preference into CombatLoader.combatMode, falling back to Solo.
	/// PlayerPrefs.GetString returns an empty string for a missing key, which takes the first
	/// branch. The string comparisons are case-sensitive, so "networking" in lower case falls
	/// through to the final Solo branch.
	/// </summary>
	protected override void Awake()
	{
		CombatLoader.RemoveCloneSuffixInName(gameObject);

		string playMode =  PlayerPrefs.GetString("PlayMode");

		Debug.LogError("CombatLoader start with the string of "+ playMode);
		if (playMode == string.Empty)
		{
			Debug.LogError("PlayMode not set!");
			CombatLoader.combatMode = CombatMode.Solo;
		}

		// Set combatMode translated from setting
		else if (playMode == "Hotseat")
		{
			Debug.Log("Hotseat");
			CombatLoader.combatMode = CombatMode.Hotseat;
		}
		else if (playMode == "Networking")
		{
			Debug.Log("Networking");
			CombatLoader.combatMode = CombatMode.Networking;
		}
		else 
		{
			Debug.Log("Unknown, set to Solo "+ playMode);
			CombatLoader.combatMode = CombatMode.Solo;
		}
	}
	
	// Use this for initialization
	protected override void Start()
	{
		Debug.Log("CombatLoaderMulti start");

		//We do this in start because if we destroy it in awake, it will have been done before the setup in all other scripts.
		if (CombatLoader.combatMode == CombatMode.Networking)
		{
			Debug.Log("Calling Restructure Multiplayer");
			RestructureToMultiplayer();
		}
	}

	//Used to replace the targetted Combat Manager with it's Multiplayer counterpart.
	public void RestructureToMultiplayer()
	{
		//OFFLINE TESTMODE
		//This is offline test mode, replace CombatManager with CombatManagerMulti
		//This version of the restructure is for local multiplayer ONLY!
		if (CombatLoader.combatMode == CombatMode.Hotseat)
		{
			RemoveCloneSuffixInName(gameObject);
			
			// Reads the current parser's XML asset name before the old CombatManager holding that
			// parser is destroyed below.
			testXMLName = EventInfoParserCombat.Instance.UnwalkableAndItemsXMLFile.name;
			
			Debug.LogError(testXMLName);

			Destroy(GameObject.Find("CombatManager"));
			// The new copy is named with a "(Clone)" suffix until RemoveCloneSuffixInName runs, so
			// later lookups by the plain name only see it after the rename.
			GameObject gameObjectCM = (GameObject)Instantiate(combatManagerGO);
			RemoveCloneSuffixInName(gameObjectCM);

			Destroy(GameObject.Find("BattleHUD"));
			GameObject gameObjectBH = (GameObject)Instantiate(battleHUDGO);
			RemoveCloneSuffixInName(gameObjectBH);

			
			Destroy(GameObject.Find("_GUI"));
			GameObject gameObjectGUI = (GameObject)Instantiate(_GUIGO);
			RemoveCloneSuffixInName(gameObjectGUI);
				
			//Share the log file across the two CombatManagers
			gameObjectCM.GetComponentInChildren<EventInfoParserCombat>().UnwalkableAndItemsXMLFile = GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().xmlNameTextAsset;
			
			GamePlayBMode.INSTANCE.Init();
			GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
			OptionsMenu.Instance.LoadingINIConfigFile();
		}

		//MULTIPLAYER, FOR REAL
		else if (CombatLoader.combatMode == CombatMode.Networking)
		{
			RemoveCloneSuffixInName(gameObject);
			
			//Share the log file across the two CombatManagers
			TextAsset textAsset = GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().xmlNameTextAsset;

			// Only the server creates the managers, and it uses Network.Instantiate in group 0 so
			// each one is replicated to connected clients. A client does nothing here and only
			// gets the callMultiStart flag set below.
			if (Network.isServer)
			{
				Destroy(GameObject.Find("CombatManager"));
				Destroy(GameObject.Find("BattleHUD"));
				Destroy(GameObject.Find("_GUI"));

				GameObject gameObjectCM = (GameObject)Network.Instantiate(combatManagerGO, new Vector3(), new Quaternion(),0);
				RemoveCloneSuffixInName(gameObjectCM);
				gameObjectCM.GetComponentInChildren<EventInfoParserCombat>().UnwalkableAndItemsXMLFile = textAsset;
				gameObjectCM.GetComponentInChildren<EventInfoParserCombat>().options = EventInfoParserCombat.Options.Play;
				// The timer duration comes from the scene transition manager; clients set it again
				// on the copy they keep in Update.
				gameObjectCM.GetComponent<CombatManagerMulti>().SetTimerDuration(GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().timerDuration);

				GameObject gameObjectBH = (GameObject)Network.Instantiate(battleHUDGO, new Vector3(), new Quaternion(), 0);
				RemoveCloneSuffixInName(gameObjectBH);

				GameObject gameObjectGUI = (GameObject)Network.Instantiate(_GUIGO, new Vector3(), new Quaternion(), 0);
				RemoveCloneSuffixInName(gameObjectGUI);
				
				Debug.LogError("Network ID on server: " + networkView.viewID.ToString());
				
				GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
				// Loads the options config through the OptionsMenu under the new BattleHUD, since
				// the scene's own BattleHUD was just destroyed.
				gameObjectBH.GetComponentInChildren<OptionsMenu>().LoadingINIConfigFile();
			}
		}
		//END OF NEW VERSION MULTIPLAYER
		
		
		if (CombatLoader.combatMode == CombatMode.Hotseat)
		{
			MultiStart();
		}
		else if (CombatLoader.combatMode == CombatMode.Networking)
		{
			callMultiStart = true;
		}
	}

	//Run on both Server and client
	//This is run on both the client and server because at this point in the code both have finished setting up units to spawn and don't have anything to wait for.
	public void MultiStart()
	{
		List<Follower> listFollowerPlayer1;
		List<Follower> listFollowerPlayer2;
		
	   	// Neither item list is filled anywhere in this method, so both sides' combat inventories
	   	// are set with no items.
	   	List<InventoryItemStack> listItemPlayer1 = new List<InventoryItemStack>();
		List<InventoryItemStack> listItemPlayer2 = new List<InventoryItemStack>();
		// Looked up by object name here, while other lookups in this class use the
		// SceneTransitionManager tag. A null result selects the built-in default followers below.
		GameObject sceneManager = GameObject.Find("SceneTransitionManagerMulti");

	   	if (combatMode == CombatMode.Hotseat)
	   	{
	   		GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().LoadingINIConfigFile();
	   		CombatManagerMulti.Instance.GetComponentInChildren<EventInfoParserCombat>().options = EventInfoParserCombat.Options.Play;
			CombatManagerMulti.Instance.SetTimerDuration(GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().timerDuration);
	   		
	   		listFollowerPlayer1 = new List<Follower>();
			listFollowerPlayer2 = new List<Follower>();
			if (sceneManager == null)
			{
				// Default roster used when no scene transition manager exists: one follower for
				// player 1 and two for player 2.
				listFollowerPlayer1.Add(new Follower("Cihuaton",string.Empty,string.Empty,"Female","Warrior","Veteran","Tribal",new List<string>(),string.Empty,string.Empty,"48","4","","5","","3","0","0","0","0","0","0",string.Empty,string.Empty,string.Empty,"0",string.Empty,"0","0",new List<string>(),"Knife","HuntingBow","Normal",string.Empty,"False",false));
				listFollowerPlayer2.Add(new Follower("Eloxochitl",string.Empty,string.Empty,"Male","Warrior","Veteran","Tribal",new List<string>(),string.Empty,string.Empty,"56","4","","5","","3","0","0","0","0","0","0",string.Empty,string.Empty,string.Empty,"0",string.Empty,"0","0",new List<string>(),"Knife","Blowpipe","Normal",string.Empty,"False",false));
				listFollowerPlayer2.Add(new Follower("Alonxo",string.Empty,string.Empty,"Female","Trapper","Veteran","Tribal",new List<string>(),string.Empty,string.Empty,"56","4","","5","","3","0","0","0","0","0","0",string.Empty,string.Empty,string.Empty,"0",string.Empty,"0","0",new List<string>(),"Knife","Blowpipe","Normal",string.Empty,"False",false));
			}
			else 
			{
				listFollowerPlayer1.AddRange(sceneManager.GetComponent<SceneTransitionManagerMulti>().followercharsP1);
				listFollowerPlayer2.AddRange(sceneManager.GetComponent<SceneTransitionManagerMulti>().followercharsP2);

			}
			
			// Runs before LoadUnitsMulti, which reads the grid's start-point lists and converts
			// grid points to world positions.
			CombatGridManager.instance.Init();
			
			LoadUnitsMulti( listFollowerPlayer1,  listFollowerPlayer2);
			
			BattleHUDMulti.Instance.SetCurrentPCListMulti(false);
			CombatInventoryMulti.Instance.SetInventoryMulti(listItemPlayer1, true);
			CombatInventoryMulti.Instance.SetInventoryMulti(listItemPlayer2, false);
			
			CombatManagerMulti.Instance.victoryCondition = VictoryCondition.Elimination;
			// Both sides' units have to be registered with CombatManagerMulti by LoadUnitsMulti
			// before the starting phase is chosen here.
			CombatManagerMulti.Instance.DetermineStartingPhaseMulti(false, true);
		
		
			if (GameObject.FindGameObjectWithTag("LoadingVideo") != null)
			{
				GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().EndIntroMovie();
			} 
			else 
			{
				Debug.LogWarning("LoadingVideo was not found, creating a new one");
				// If no LoadingVideo exists, the inherited loadingScreenGO prefab is instantiated
				// in its place.
				GameObject.Instantiate(loadingScreenGO);
			}
	   	}
		else if (combatMode == CombatMode.Networking) 
		{
			//The server sets everything up, without updates, and then sends it off to the clients.
			//In this case we should not treat the server as an actual client

			CombatManagerMulti.Instance.GetComponentInChildren<EventInfoParserCombat>().options = EventInfoParserCombat.Options.Play;
			
			listFollowerPlayer1 = new List<Follower>();
			listFollowerPlayer2 = new List<Follower>();
			
			if (sceneManager == null)
			{
				listFollowerPlayer1.Add(new Follower("Cihuaton",string.Empty,string.Empty,"Female","Warrior","Veteran","Tribal",new List<string>(),string.Empty,string.Empty,"48","4","","5","","3","0","0","0","0","0","0",string.Empty,string.Empty,string.Empty,"0",string.Empty,"0","0",new List<string>(),"Knife","HuntingBow","Normal",string.Empty,"False",false));
				listFollowerPlayer2.Add(new Follower("Eloxochitl",string.Empty,string.Empty,"Male","Warrior","Veteran","Tribal",new List<string>(),string.Empty,string.Empty,"56","4","","5","","3","0","0","0","0","0","0",string.Empty,string.Empty,string.Empty,"0",string.Empty,"0","0",new List<string>(),"Knife","Blowpipe","Normal",string.Empty,"False",false));
				listFollowerPlayer2.Add(new Follower("Alonxo",string.Empty,string.Empty,"Female","Trapper","Veteran","Tribal",new List<string>(),string.Empty,string.Empty,"56","4","","5","","3","0","0","0","0","0","0",string.Empty,string.Empty,string.Empty,"0",string.Empty,"0","0",new List<string>(),"Knife","Blowpipe","Normal",string.Empty,"False",false));
			}
			else 
			{
				listFollowerPlayer1.AddRange(sceneManager.GetComponent<SceneTransitionManagerMulti>().followercharsP1);
				listFollowerPlayer2.AddRange(sceneManager.GetComponent<SceneTransitionManagerMulti>().followercharsP2);
			}
			
			CombatGridManager.instance.Init();
			
			// On a client this call spawns nothing, because every spawning block in
			// LoadUnitsMulti's networking branch is guarded by Network.isServer.
			LoadUnitsMulti( listFollowerPlayer1,  listFollowerPlayer2);
			
			BattleHUDMulti.Instance.SetCurrentPCListMulti(false);
			CombatInventoryMulti.Instance.SetInventoryMulti(listItemPlayer1, true);
			CombatInventoryMulti.Instance.SetInventoryMulti(listItemPlayer2, false);
			
			CombatManagerMulti.Instance.victoryCondition = VictoryCondition.Elimination;
			CombatManagerMulti.Instance.DetermineStartingPhaseMulti(false, true);
			
			
			if (GameObject.FindGameObjectWithTag("LoadingVideo") != null)
			{
				// Only the server ends its loading video here; clients end theirs when the
				// server's AllUnitsSentFromServer RPC arrives.
				if (Network.isServer)
				{
					GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().EndIntroMovie();
				}
			} 
			else 
			{
				Debug.LogWarning("LoadingVideo was not found, creating a new one");
				GameObject.Instantiate(loadingScreenGO);
			}
		}
		else 
		{
			//This is combatLoader, it handles SOLO Single Player Mode

			GameObject sceneTransitionManager = GameObject.Find("SceneTransitionManager");

			GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().LoadingINIConfigFile();

			if (sceneTransitionManager != null)
			{
				EventInfoParserCombat.Instance.options = EventInfoParserCombat.Options.Play;
			}
			
			LoadFriendlyUnits();
			LoadEnemyUnits();
			
			if (sceneTransitionManager != null)
			{
				CombatInventory.Instance.SetInventory(sceneTransitionManager.GetComponent<SceneTransitionManager>().equippeditems);
				CombatInventory.Instance.medicine = sceneTransitionManager.GetComponent<SceneTransitionManager>().medicine;

				sceneTransitionManager.GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CombatInitial);

				Debug.Log("Victory: "+ sceneTransitionManager.GetComponent<SceneTransitionManager>().VictoryCondition);
				CombatManager.Instance.victoryCondition = GetVictoryCondition(sceneTransitionManager.GetComponent<SceneTransitionManager>().VictoryCondition);
			}
			else 
			{
				// Without a scene transition manager the scene is run standalone: debug traps go
				// into the inventory and a SetupDefaultKeys component is added by its type name.
				CombatInventory.Instance.AddDebugTraps();
				gameObject.AddComponent("SetupDefaultKeys");
			}
			
			Debug.Log("Victory condition: "+ CombatManager.Instance.victoryCondition);
			
			// Only escape-based victory conditions mark the grid's escape zones with a particle
			// effect. Each effect is rotated -90 degrees about X and parented to its tile.
			if (CombatManager.Instance.victoryCondition == VictoryCondition.EnemyEscape ||
				CombatManager.Instance.victoryCondition == VictoryCondition.PlayerEscape)
			{
				foreach (CombatTileBehaviour currTile in CombatGridManager.instance.escapeZones)
				{
					CombatSpawnManager.Instance.SpawnParticleSystem(	ParticleSpawnType.EscapeZone, currTile.GetCenterTerrainPosition(),
																		Quaternion.Euler(new Vector3(-90, 0, 0)), currTile.transform);
				}
			}
			
			if (sceneTransitionManager != null)
			{
				CombatManager.Instance.DetermineStartingPhase(sceneTransitionManager.GetComponent<SceneTransitionManager>().aiStarts, sceneTransitionManager.GetComponent<SceneTransitionManager>().Unprepared);
			}
			else 
			{
				// Without transition data the starting phase gets false for both flags, in place
				// of the aiStarts and Unprepared values.
				CombatManager.Instance.DetermineStartingPhase(false, false);
			}
		}
	}

	/// <summary>
	/// Spawns one troop per follower. Player 1 goes to friendly units as Faction.Player and player
	/// 2 to enemy units as Faction.Esteban. The i-th follower of a side stands on the i-th start
	/// point of its list, so a side with more followers than start points throws
	/// ArgumentOutOfRangeException. For example, three player-2 followers and two enemy starts fail
	/// on the third follower. In Networking mode only the server spawns anything.
	/// </summary>
	private void LoadUnitsMulti(List<Follower> player1Units, List<Follower> player2Units)
	{
		if (combatMode == CombatMode.Hotseat)
		{
			Debug.LogError("HERE HOTSEAT");
			//Load all units in the party
			List<Point> listPlayerPoints = new List<Point>(CombatGridManager.instance.listPlayerStarts);
			List<Point> listEnemiesPoints = new List<Point>(CombatGridManager.instance.listEnemieStarts);
			
			int i = 0;
			foreach(Follower f in player1Units)
			{
				Point pointTarget = listPlayerPoints[i];
				bool isMale = true;
				
				// Only FollowerGender.Female gives a female model; every other value spawns a male
				// one.
				if (f.followerGender == FollowerGender.Female)
				{
					isMale = false;
				}
				
				Rank rankNumber = ConvertFollowerRank(f.followerRank);
				
				// Hotseat passes 0 as the index and none of the extra networking arguments; those
				// are only passed on the server path below.
				GameObject friendlyUnit = GamePlayBMode.INSTANCE.InstantiateTroopFromType(	f.followerType, isMale,
																							f.EquipmentArmour, f.GetFullName(), Faction.Player,
																							0); 
				
				// Init runs before the unit is moved and positioned, and the character position is
				// set up only after its transform is placed on the terrain point.
				friendlyUnit.GetComponent<soStrategyCharacter>().Init();
				
				Vector3 worldPoint = CombatGridManager.instance.calcWorldTerrainCoord(new Vector2(pointTarget.x, pointTarget.y));
				friendlyUnit.transform.position = worldPoint;
				
				soStrategyCharacter soTroop = friendlyUnit.GetComponent<soStrategyCharacter>();
				
				soTroop.InitCharacterPosition();
				
				StatLoader loaderTest = new StatLoader(	f.followerType,
														f.EquipmentMelee, f.EquipmentRanged, f.EquipmentArmour,
														rankNumber,
														f.followerMorale);
				soTroop.AssignStats(loaderTest, f.GetFullName());
				soTroop.AssignRank(rankNumber);
				
				//Ordering is important because weapon modifiers are morale dependent
				
				Debug.LogError("f.CurrentMeleeWeapon: "+(f.CurrentMeleeWeapon == null));
				Debug.LogError("f.CurrentRangedWeapon: "+(f.CurrentRangedWeapon == null));
				soTroop.AssignWeaponTemplates(f.CurrentMeleeWeapon, f.CurrentRangedWeapon);
				
				// Picks the weapon opposite to InRangedMode as the troop's argument: melee when
				// not in ranged mode is passed as true.
				soTroop.AssignWeapon(!soTroop.InRangedMode);
				
				soTroop.AssignPassives(f.ListPassiveAbilities);
				
				CombatManagerMulti.Instance.AddFriendlyUnitToList(soTroop);
				
				// The HUD entry index matches the start-point index i, so the n-th portrait of a
				// side is the n-th unit spawned for it.
				PCInfoMulti pcInfoF1 = new PCInfoMulti(f.GetFullName(), f.followerTextureTiny, 
					f.followerTextureTinyGreyed, f.followerTextureSmall, f.followerTextureSmallGreyed, 
					i);

				BattleHUDMulti.Instance.AddPCInfoMulti(pcInfoF1, false);

				i++;
			}

			// The index restarts so player 2's followers take enemy start points from the first
			// one.
			i = 0;

			foreach(Follower f in player2Units)
			{
				Point pointTarget = listEnemiesPoints[i];
				
				Debug.LogError("f.GetFullName(): "+f.GetFullName());
				
				bool isMale = true;
				
				if (f.followerGender == FollowerGender.Female)
				{
					isMale = false;
				}
				
				Rank rankNumber = ConvertFollowerRank(f.followerRank);
				
				GameObject friendlyUnit = GamePlayBMode.INSTANCE.InstantiateTroopFromType(	f.followerType, isMale,
																							f.EquipmentArmour, f.GetFullName(), Faction.Esteban,
																							0  ); 
				
				friendlyUnit.GetComponent<soStrategyCharacter>().Init();
				
				Vector3 worldPoint = CombatGridManager.instance.calcWorldTerrainCoord(new Vector2(pointTarget.x, pointTarget.y));
				friendlyUnit.transform.position = worldPoint;
				
				soStrategyCharacter soTroop = friendlyUnit.GetComponent<soStrategyCharacter>();
				
				soTroop.InitCharacterPosition();
				
				// Player 2's units are marked as NPCs, matching the enemy list they are added to
				// below and the true flag used for their HUD entries.
				soTroop.isNPC = true;

				StatLoader loaderTest = new StatLoader(	f.followerType,
														f.EquipmentMelee, f.EquipmentRanged, f.EquipmentArmour,
														rankNumber,
														f.followerMorale);
				soTroop.AssignStats(loaderTest, f.GetFullName());
				soTroop.AssignRank(rankNumber);
				
				//Ordering is important because weapon modifiers are morale dependent
				
				soTroop.AssignWeaponTemplates(f.CurrentMeleeWeapon, f.CurrentRangedWeapon);
				
				soTroop.AssignWeapon(!soTroop.InRangedMode);
				
				soTroop.AssignPassives(f.ListPassiveAbilities);
				
				CombatManagerMulti.Instance.AddEnemyUnitToList(soTroop);

				PCInfoMulti pcInfoE = new PCInfoMulti(f.GetFullName(), f.followerTextureTiny, 
					f.followerTextureTinyGreyed, f.followerTextureSmall, f.followerTextureSmallGreyed, 
					i);

				BattleHUDMulti.Instance.AddPCInfoMulti(pcInfoE, true);
				i++;
			}
		}
		else
		{
			Debug.LogError("HERE NETWORKNG");
			//Load all units in the party
			List<Point> listPlayerPoints = new List<Point>(CombatGridManager.instance.listPlayerStarts);
			List<Point> listEnemiesPoints = new List<Point>(CombatGridManager.instance.listEnemieStarts);

			// One counter is shared by both loops and reset between them, as in the Hotseat
			// branch.
			int i = 0;

			if(Network.isServer)
			{
				foreach(Follower f in player1Units)
				{
					Point pointTarget = listPlayerPoints[i];
					bool isMale = true;
					
					if (f.followerGender == FollowerGender.Female)
					{
						isMale = false;
					}
					
					Rank rankNumber = ConvertFollowerRank(f.followerRank);
					
					Debug.LogError("f.followerType: "+f.followerType+" server: "+Network.isServer);
					// On the server the troop call also gets the follower index, a player-1 flag
					// of true and the grid coordinates, so the model can be matched on other
					// peers; player 2's call below passes false.
					GameObject friendlyUnit = GamePlayBMode.INSTANCE.InstantiateTroopFromType(	f.followerType, isMale,
					                                                                          	f.EquipmentArmour, f.GetFullName(), Faction.Player,
																							i, true, pointTarget.x, pointTarget.y); 
					
					friendlyUnit.GetComponent<soStrategyCharacter>().Init();
					
					Vector3 worldPoint = CombatGridManager.instance.calcWorldTerrainCoord(new Vector2(pointTarget.x, pointTarget.y));
					friendlyUnit.transform.position = worldPoint;
					
					soStrategyCharacter soTroop = friendlyUnit.GetComponent<soStrategyCharacter>();
					
					soTroop.InitCharacterPosition();
					
					StatLoader loaderTest = new StatLoader(	f.followerType,
					                                       	f.EquipmentMelee, f.EquipmentRanged, f.EquipmentArmour,
					                                       	rankNumber,
					                                       	f.followerMorale);
					soTroop.AssignStats(loaderTest, f.GetFullName());
					soTroop.AssignRank(rankNumber);
					
					Debug.LogError("f.CurrentMeleeWeapon: "+(f.CurrentMeleeWeapon == null));
					Debug.LogError("f.CurrentRangedWeapon: "+(f.CurrentRangedWeapon == null));
					//Ordering is important because weapon modifiers are morale dependent
					
					soTroop.AssignWeaponTemplates(f.CurrentMeleeWeapon, f.CurrentRangedWeapon);
					
					soTroop.AssignWeapon(!soTroop.InRangedMode);
					
					soTroop.AssignPassives(f.ListPassiveAbilities);
					
					CombatManagerMulti.Instance.AddFriendlyUnitToList(soTroop);
					
					PCInfoMulti pcInfoF1 = new PCInfoMulti(	f.GetFullName(), f.followerTextureTiny, 
					                                       	f.followerTextureTinyGreyed, f.followerTextureSmall, f.followerTextureSmallGreyed, 
					                                       	i);
					
					BattleHUDMulti.Instance.AddPCInfoMulti(pcInfoF1, false);
					
					i++;
				}
			}
			
			i = 0;

			if(Network.isServer)
			{
				foreach(Follower f in player2Units)
				{
					Point pointTarget = listEnemiesPoints[i];
					
					Debug.LogError("f.GetFullName(): "+f.GetFullName());
					
					bool isMale = true;
					
					if (f.followerGender == FollowerGender.Female)
					{
						isMale = false;
					}
					
					Rank rankNumber = ConvertFollowerRank(f.followerRank);
					
					GameObject friendlyUnit = GamePlayBMode.INSTANCE.InstantiateTroopFromType(	f.followerType, isMale,
					                                                                         	f.EquipmentArmour, f.GetFullName(), Faction.Esteban,
																								i, false, pointTarget.x, pointTarget.y);
					
					friendlyUnit.GetComponent<soStrategyCharacter>().Init();
					
					Vector3 worldPoint = CombatGridManager.instance.calcWorldTerrainCoord(new Vector2(pointTarget.x, pointTarget.y));
					friendlyUnit.transform.position = worldPoint;
					
					soStrategyCharacter soTroop = friendlyUnit.GetComponent<soStrategyCharacter>();
					
					soTroop.InitCharacterPosition();
					
					soTroop.isNPC = true;
					
					StatLoader loaderTest = new StatLoader(	f.followerType,
					                                       	f.EquipmentMelee, f.EquipmentRanged, f.EquipmentArmour,
					                                       	rankNumber,
					                                       	f.followerMorale);
					soTroop.AssignStats(loaderTest, f.GetFullName());
					soTroop.AssignRank(rankNumber);
					
					//Ordering is important because weapon modifiers are morale dependent
					
					soTroop.AssignWeaponTemplates(f.CurrentMeleeWeapon, f.CurrentRangedWeapon);
					
					soTroop.AssignWeapon(!soTroop.InRangedMode);
					
					soTroop.AssignPassives(f.ListPassiveAbilities);
					
					CombatManagerMulti.Instance.AddEnemyUnitToList(soTroop);
					
					PCInfoMulti pcInfoE = new PCInfoMulti(	f.GetFullName(), f.followerTextureTiny, 
					                                      	f.followerTextureTinyGreyed, f.followerTextureSmall, f.followerTextureSmallGreyed, 
					                                      	i);
					
					BattleHUDMulti.Instance.AddPCInfoMulti(pcInfoE, true);
					i++;
				}
			}

			// The server marks spawning finished on the CombatManagerMulti object and tells every
			// other peer through AllUnitsSentFromServer that all units have been sent.
			if(Network.isServer)
			{
				GameObject.Find("CombatManagerMulti").GetComponent<CombatManagerMulti>().HasFinishedSpawning = true;
				networkView.RPC("AllUnitsSentFromServer", RPCMode.Others);
			}
		}
	}

	/// <summary>
	/// Only networked clients do work here. Hotseat and the server return at once, and Solo also
	/// does nothing because the next check needs Networking mode.
	/// </summary>
	private void Update() 
	{
		if (combatMode == CombatMode.Hotseat || (combatMode == CombatMode.Networking && Network.isServer))
		{
			return;
		}
	
		// Polled each frame until this client sees no object named CombatLoader and the server's
		// network-instantiated managers have arrived next to the scene's own ones.
		if (combatMode == CombatMode.Networking && callMultiStart && 
			GameObject.Find("CombatLoader") == null && Network.isClient)
		{
			//Now one server and one client have already loaded the combatScene. 
			
			//Load the managers now
			GameObject[] cms;
			cms = GameObject.FindGameObjectsWithTag("CombatManager");
			GameObject[] huds;
			huds = GameObject.FindGameObjectsWithTag("HUD");
			GameObject[] gums;
			gums = GameObject.FindGameObjectsWithTag("CombatGUIManager");
			
			Debug.LogError("Counts of managers: "+cms.Length+" "+huds.Length+" "+gums.Length+" "+Application.loadedLevelName);
			
			bool hasBothCM = false;
			bool hasBothHUD = false;
			bool hasBothGUIM = false;
			
			foreach (GameObject go in cms)
			{
				Debug.Log("CombatManager's name is "+go.name);
			}
			
			foreach (GameObject go in huds)
			{
				Debug.Log("BHUD's name is "+go.name);
			}
			
			foreach (GameObject go in gums)
			{
				Debug.Log("_GU's name is "+go.name);
			}
			
			// Each kind must have exactly two tagged objects that both carry the multiplayer
			// component; a third copy or a plain manager keeps the client waiting.
			if (cms.Length == 2 && cms[0].GetComponent<CombatManagerMulti>() != null && cms[1].GetComponent<CombatManagerMulti>() != null)
			{
				hasBothCM = true;
			}
			
			if (huds.Length == 2 && huds[0].GetComponent<BattleHUDMulti>() != null && huds[1].GetComponent<BattleHUDMulti>() != null)
			{
				hasBothHUD = true;
			}
			
			if (gums.Length == 2 && gums[0].GetComponent<CombatGUIManagerMulti>() != null && gums[1].GetComponent<CombatGUIManagerMulti>() != null)
			{
				hasBothGUIM = true;
				Debug.Log(gums[0].GetComponent<CombatGUIManagerMulti>());
				Debug.Log(gums[1].GetComponent<CombatGUIManagerMulti>());
			}
			
			// Exactly one of each pair is used from here on. The copy flagged clientStandIn is the
			// one destroyed, and the other one is kept.
			if (hasBothCM && hasBothHUD && hasBothGUIM)
			{
				Debug.LogError("Entering the deleting part");
				if (cms[0].GetComponent<CombatManagerMulti>().clientStandIn)
				{
					// The kept manager gets the XML asset from the one being destroyed, and the
					// static grid instance is pointed at the kept manager's grid before the other
					// is removed.
					cms[1].GetComponentInChildren<EventInfoParserCombat>().UnwalkableAndItemsXMLFile = cms[0].GetComponentInChildren<EventInfoParserCombat>().UnwalkableAndItemsXMLFile;
					CombatGridManager.instance = cms[1].GetComponentInChildren<CombatGridManagerMulti>();

					cms[1].GetComponent<CombatManagerMulti>().SetTimerDuration(GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().timerDuration);
					Destroy(cms[0]);
					Debug.Log("Destroying CombatManager0");

				}
				else 
				{
					cms[0].GetComponentInChildren<EventInfoParserCombat>().UnwalkableAndItemsXMLFile = cms[1].GetComponentInChildren<EventInfoParserCombat>().UnwalkableAndItemsXMLFile;
					CombatGridManager.instance = cms[0].GetComponentInChildren<CombatGridManagerMulti>();
					cms[0].GetComponent<CombatManagerMulti>().SetTimerDuration(GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().timerDuration);
					Destroy(cms[1]);
					Debug.Log("Destroying CombatManager1");
				}
				
				
				GameObject standInHUD = null;
				GameObject standInGUIM = null;
				Debug.Log("The two BattleHUDs are called "+huds[0].name+" and "+huds[1].name);
				if (huds[0].GetComponent<BattleHUDMulti>().clientStandIn)
				{
					standInHUD = huds[1];
					Destroy(huds[0]);
				}
				else 
				{
					standInHUD = huds[0];
					Destroy(huds[1]);
				}
				
				if (gums[0].GetComponent<CombatGUIManagerMulti>().clientStandIn)
				{
					standInGUIM = gums[1];
					Destroy(gums[0]);
				}
				else 
				{
					standInGUIM = gums[0];
					Debug.Log("Destroying combatGUIManager1");
					Destroy(gums[1]);
				}
				
				Debug.LogError("Deleted Managers, now continuing");
				
				// Static instances are repointed to the kept HUD's children before
				// GamePlayBMode.Init and MultiStart use them.
				GameMenu.instance = standInHUD.GetComponentInChildren<GameMenu>();
				BattleLogGUI.instance = standInHUD.GetComponentInChildren<BattleLogGUI>();
				GamePlayBMode.INSTANCE.Init();
				
				standInHUD.GetComponent<BattleHUDMulti>().HasFinishedSpawning = true;
				standInGUIM.GetComponent<CombatGUIManagerMulti>().HasFinishedSpawning = true;
				
				MultiStart();
				
				Debug.LogError("Client Calling Initialize on Server");
				
				Debug.LogError("Network ID to send RPC on: "+networkView.viewID.ToString());
				// Triggers the server's MultiStart, which spawns the units. The flag is then
				// cleared so this setup runs only once on this client.
				networkView.RPC("InitilializeMultiStartInServer", RPCMode.Server);
				callMultiStart = false;
				Debug.LogError("Client finished with initial setup");
				standInHUD.GetComponentInChildren<OptionsMenu>().LoadingINIConfigFile();
			}
		}
	}


	
	/// <summary>
	/// Runs on the server at a client's request. It removes any remaining single-player _GUI,
	/// BattleHUD and CombatManager objects, marks the multiplayer HUD and GUI manager as done
	/// spawning, then runs MultiStart, whose LoadUnitsMulti spawns both sides. The lookups by the
	/// names BattleHUDMulti and _GUIMulti expect objects with exactly those names to exist.
	/// </summary>
	[RPC]
	void InitilializeMultiStartInServer()
	{
		Debug.LogError("MultiStart Server!!!!");
		if (GameObject.Find("_GUI") != null)
		{
			Destroy(GameObject.Find("_GUI"));
		}

		if (GameObject.Find("BattleHUD") != null)
		{
			Destroy(GameObject.Find("BattleHUD"));
		}
		
		if (GameObject.Find("CombatManager") != null)
		{
			Destroy(GameObject.Find("CombatManager"));
		}

		GameObject.Find("BattleHUDMulti").GetComponent<BattleHUDMulti>().HasFinishedSpawning = true;
		GameObject.Find("_GUIMulti").GetComponent<CombatGUIManagerMulti>().HasFinishedSpawning = true;

		MultiStart();
	}

	/// <summary>
	/// Sent by the server to the other peers once spawning is done, so each client ends its loading
	/// video then; a client with no LoadingVideo does nothing.
	/// </summary>
	[RPC]
	void AllUnitsSentFromServer()
	{
		if (GameObject.FindGameObjectWithTag("LoadingVideo") != null)
		{
			GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().EndIntroMovie();

		} 
	}

	/// <summary>
	/// Forwards its arguments unchanged to AttachModelInCharacterGO on every other peer.
	/// RPCMode.OthersBuffered keeps the call buffered, so peers that connect later receive it too.
	/// </summary>
	public void AttachModelToChar(string p, string p_2, Vector3 vector3, int indexPlayer, bool isP1, int poinx, int pointy, string p_3)
	{
		networkView.RPC("AttachModelInCharacterGO", RPCMode.OthersBuffered, p, p_2, vector3, indexPlayer, isP1,
		                poinx, pointy, p_3);
	}

	/// <summary>
	/// Receiving end of AttachModelToChar, passing every argument straight to
	/// GamePlayBMode.INSTANCE.AttachModelInCharacterGO on this peer.
	/// </summary>
	[RPC]
	void AttachModelInCharacterGO(string childnameGO, string parentnameGO, Vector3 parentPosition,
	                                int indexFollower, bool isP1, int pointx, int pointy, string gender)
	{	
		GamePlayBMode.INSTANCE.AttachModelInCharacterGO(childnameGO, parentnameGO, parentPosition,
		                                                indexFollower, isP1, pointx, pointy, gender);
	}
}
