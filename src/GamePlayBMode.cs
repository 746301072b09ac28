/*
 * Builds combat troops and switches the battle menus, and also holds the string names for combat
 * actions, phases and interactions. InstantiateTroopFromType composes a prefab name from a special
 * character name or the follower type, plus gender, armour tier and faction colour. It looks that
 * name up in the matching model list, creates a character shell and parents the model under it. In
 * networking mode only the server spawns, and it passes the pair's names, position and grid point
 * to CombatLoaderMulti. AttachModelInCharacterGO takes those same values, pairs an unparented
 * model with its shell, then loads stats and HUD data from the follower record. SwitchGUIState
 * disables every menu through ResetMenus before enabling the chosen one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GamePlayBMode : MonoBehaviour {
	
	public const float TIME_LIMIT = 35f;
	
	/// <summary>
	/// These texts are compared as strings; Terrify, Distraction, Throwing Knife, Revive, Restore
	/// and Cure are also written as literals in CombatWeaponVisibility, so changing a value here
	/// alone would not update those checks.
	/// </summary>
	public const string SmartOption_MELEEATTACK = "Melee Attack";
	public const string SmartOption_RANGEDATTACK = "Ranged Attack";
	public const string SmartOption_MOVE = "Move";
	public const string SmartOption_GUARD = "Guard";
	public const string SmartOption_STUN = "Stun";
	public const string SmartOption_AIMEDSHOT = "Aimed Shot";
	public const string SmartOption_QUICKSHOT = "Quick Shot";
	public const string SmartOption_REVIVE = "Revive";
	public const string SmartOption_RESTORE = "Restore";
	public const string SmartOption_LOGISTICS = "Logistics";
	public const string SmartOption_DISTRACTION = "Distraction";
	public const string SmartOption_SNEAK = "Sneak";
	public const string SmartOption_FEINT = "Feint";
	public const string SmartOption_TAUNT = "Taunt";
	public const string SmartOption_TERRIFY = "Terrify";
	public const string SmartOption_POISONSTING = "Poison Sting";
	public const string SmartOption_SWIPE = "Swipe";
	public const string SmartOption_EXPOSEWEAKNESS = "Expose Weakness";
	public const string SmartOption_CURE = "Cure";
	public const string SmartOption_FLAWLESSDEFENCE = "Flawless Defence";
	public const string SmartOption_ANTICIPATEOPENING = "Anticipate Opening";
	public const string SmartOption_CURSE = "Curse";
	public const string SmartOption_DEFTSTRIKE = "Deft Strike";
	public const string SmartOption_CHARGE = "Charge";
	public const string SmartOption_ACROBATICSTRIKE = "Acrobatic Strike";
	public const string SmartOption_SMOKEBOMB = "Smoke Bomb";
	public const string SmartOption_COORDINATEATTACK = "Coordinate Attack";
	public const string SmartOption_REBUKE = "Rebuke";
	public const string SmartOption_RALLY = "Rally";
	public const string SmartOption_CANNONBLAST = "Cannon Blast";
	public const string SmartOption_DEFEND = "Defend";
	public const string SmartOption_NULL = "Null";
	public const string SmartOption_TACTICALMOVE = "Tactical Move";
	public const string SmartOption_INTERRUPT = "Interrupt";
	public const string SmartOption_SPOTTRAPS = "Spot Traps";
	public const string SmartOption_ATTACKOFOPPORTUNITY = "Attack of Opportunity";
	public const string SmartOption_ROTATE = "Rotate";
	public const string SmartOption_SOLOROTATE = "Solo Rotate";
	public const string SmartOption_PREBUFFUPDATE = "Pre Buff Update";
	public const string SmartOption_BUFFUPDATE = "Buff Update";
	public const string SmartOption_DEBUFFUPDATE = "Debuff Update";
	public const string SmartOption_POISONUPDATE = "Poison Update";
	public const string SmartOption_BURNING = "Burning";
	public const string SmartOption_BURNINGUPDATE = "Burning Update";
	public const string SmartOption_COOLDOWNUPDATE = "Cooldown Update";
	/// <summary>
	/// The text here is "Sneak Activate", not "Sneak Move"; anything matching by text must use the
	/// value, not the constant's name.
	/// </summary>
	public const string SmartOption_SNEAKMOVE = "Sneak Activate";
	public const string SmartOption_TERRIFYINITIALMOVE = "Terrify Initial Move";
	public const string SmartOption_TERRIFYMOVE = "Terrify Move";
	public const string SmartOption_POISON = "Poison";
	public const string SmartOption_GUARDED = "Guarded";
	public const string SmartOption_CHARGEMOVE = "Charge Move";
	public const string SmartOption_ACROBATICMOVE = "Acrobatic Move";
	public const string SmartOption_REBUKEMOVE = "Rebuke Move";
	public const string SmartOption_THROWINGKNIFE = "Throwing Knife";
	public const string SmartOption_HAILSTORM = "Hailstorm";
	public const string SmartOption_RALLYINITIATE = "Rally Initiate";
	public const string SmartOption_RALLYMOVE = "Rally Move";
	public const string SmartOption_RALLYMOVEUPKEEP = "Rally Move Upkeep";
	public const string SmartOption_RALLYFINALUPKEEP = "Rally Final Upkeep";
	public const string SmartOption_FIREIMPACT = "Fire Impact";
	public const string SmartOption_FIREIMPACTSTART = "Fire Impact Start";
	public const string SmartOption_CRIPPLED = "Crippled";
	public const string SmartOption_WALKYOURSHOTS1 = "Walk Your Shots ONE";
	public const string SmartOption_WALKYOURSHOTS2 = "Walk Your Shots TWO";
	public const string SmartOption_WALKYOURSHOTS3 = "Walk Your Shots THREE";
	public const string SmartOption_WALKYOURSHOTS4 = "Walk Your Shots FOUR";
	public const string SmartOption_WALKYOURSHOTS5 = "Walk Your Shots FIVE";
	public const string SmartOption_INTERRUPTMARK = "Interrupt Mark";
	public const string SmartOption_INTERRUPTCLEAR = "Interrupt Clear";
	public const string SmartOption_SPIKETRAP = "Spike Trap";
	public const string SmartOption_NETTRAP = "Net Trap";
	public const string SmartOption_CALTROPTRAP = "Caltrop Trap";
	public const string SmartOption_SHOWTRAP = "Show Trap";
	public const string SmartOption_TORCH = "Torch";
	public const string SmartOption_FOUNTAINOFYOUTHWATER = "Fountain of Youth Water";
	public const string SmartOption_CRYSTALOFMICTLAN = "Crystal of Mictlan";
	public const string SmartOption_LANTERN = "Lantern";
	public const string SmartOption_AMULET = "Amulet";
	public const string SmartOption_GUTIERREZBANNER = "Gutierrez Banner";
	public const string SmartOption_GOLDENSPEAR = "Golden Spear";
	public const string SmartOption_GOLDENSPEARINITIAL = "Golden Spear Initial";
	public const string SmartOption_ABORTEVENT = "Abort Event";
	public const string SmartOption_EMPTYEVENT = "Empty Event";
	public const string SmartOption_Idle = "Idle";
	public const string SmartOption_SWAPWEAPON = "Swap Weapon";
	public const string SmartOption_VICTORYCHEER = "Victory Cheer";
	public const string SmartOption_STUNNED = "Stunned";
	public const string SmartOption_REVIVED = "Revived";
	public const string SmartOption_RESTORED = "Restored";
	public const string SmartOption_DISTRACTED = "Distracted";
	public const string SmartOption_TAUNTED = "Taunted";
	public const string SmartOption_WEAKNESSEXPOSED = "Weakness Exposed";
	public const string SmartOption_CURSED = "Cursed";
	public const string SmartOption_COORDINATED = "Coordinated";
	public const string SmartOption_POISONED = "Poisoned";
	public const string SmartOption_CURED = "Cured";
	public const string SmartOption_TERRIFIED = "Terrified";
	
	public const string cs_CHARACTER_HAND = "Grabber";
	public const string cs_CHARACTER_POCKET = "InventoryPocket";
	public const string cs_CHARACTER_STOMACH = "Stomach";
	
	public const string SmartOption_SELECTBASICATTACK = "SelectBasicAttack";
	public const string SmartOption_BASICATTACKING = "BasicAttacking";
	/// <summary>
	/// Here too the value differs from the name: the select-heal option is the bare text "Heal".
	/// </summary>
	public const string SmartOption_SELECTHEAL = "Heal";
	public const string SmartOption_SELECTWALK = "SelectWalk";
	public const string SmartOption_WALKING = "Walking";
	
	public const string c_SmartOption_TALK = "Talk to";
	public const string c_SmartOption_LOOK = "Look at";
	public const string c_SmartOption_TOUCH = "Touch";
	public const string c_SmartOption_TASTE = "Taste";
	public const string c_SmartOption_SMELL = "Smell";
	public const string c_SmartOption_SEARCH = "Search";
	public const string c_SmartOption_FILL = "Fill";
	public const string c_SmartOption_READ = "Read";
	public const string c_SmartOption_SCRUNCH = "(Un)Scrunch";

    public AudioClip winSound;
	public static AudioClip _winSound = null;

	public AudioClip startOfPlaySound;

	public AudioClip actionDeniedSound;
	
	public static AudioClip _startOfPlaySound;
	public static AudioClip _actionDeniedSound;
	
	public static bool gameIsPlaying;
	
	// Combat troop prefabs that load based on gender, class, faction and rank
	public GameObject SoldierMaleGO;
	public GameObject SoldierFemaleGO;
	public GameObject ScoutMaleGO;
	public GameObject ScoutFemaleGO;
	public GameObject HunterMaleGO;
	public GameObject HunterFemaleGO;
	public GameObject DoctorGO;
	public GameObject ScholarMaleGO;
	public GameObject ScholarFemaleGO;
	public GameObject ChampionGO;
	public GameObject WarriorGO;
	public GameObject TrapperGO;
	public GameObject ShamanGO;
	public GameObject AmazonGO;
	public GameObject CivilianMaleGO;						  
	
	/// <summary>
	/// The shell prefab used in Solo mode; Hotseat and Networking use combatCharacterMulti instead.
	/// </summary>
	public GameObject combatCharacter;
	public GameObject combatCharacterMulti;
	
	/// <summary>
	/// Each list is searched by exact prefab name, composed as base, gender, armour and colour, for
	/// example "SoldierMaleHeavyRed".
	/// </summary>
	public List<GameObject> soldierModels;
	public List<GameObject> scoutModels;
	public List<GameObject> hunterModels;
	public List<GameObject> doctorModels;
	public List<GameObject> scholarModels;
	public List<GameObject> championModels;
	public List<GameObject> warriorModels;
	public List<GameObject> trapperModels;
	public List<GameObject> shamanModels;
	public List<GameObject> amazonModels;
	public List<GameObject> civilianModels;
	public List<GameObject> estebanModels;
	public List<GameObject> moctezumaModels;
	public List<GameObject> tepictotonModels;
	public List<GameObject> noriegaModels;
	public List<GameObject> leandraModels;
	
	/// <summary>
	/// Starts at None; SwitchGUIState is the only method here that changes it together with the
	/// visible menus.
	/// </summary>
	private MenuState _currentGUIState = MenuState.None;	
	
	private DialogGUI 	dialogGUI = null;
	private OptionsMenu optionsMenu;
	private GameMenu gameMenu;
	private MenuState _previousGameState;
	private BattleLogGUI gameLog;
		
	/// <summary>
	/// The setter only stores the value and does not enable or disable any menu; use SwitchGUIState
	/// for that.
	/// </summary>
	public MenuState CurrentGUIState {
		get {
			return _currentGUIState;
		}
		set {
			_currentGUIState = value;
		}
	}

	// Effectively a global singleton class		
	private static GamePlayBMode _instance = null;

	/// <summary>
	/// The instance is resolved lazily on first access by finding the object named "_GameManager";
	/// if no such object exists, GameObject.Find returns null and the GetComponent call throws.
	/// </summary>
	public static GamePlayBMode INSTANCE {
		
		get {
			if (_instance == null) {
				GameObject gm = GameObject.Find("_GameManager");
				
				_instance = gm.GetComponent<GamePlayBMode>();
			}
			return _instance;
		}
	}
	
	#region strategy map
	private static void LoadPlayerComponents() {
	}
	#endregion
	
	/// <summary>
	/// In networking mode a NetworkView is added only when none is attached, so the object has one
	/// for network calls without gaining duplicates.
	/// </summary>
	protected void Awake() {
		if( CombatLoader.combatMode == CombatMode.Networking ) {
			if( networkView == null ) {
				this.gameObject.AddComponent<NetworkView>();
			}
		}
	}
	
    void Start() {
    }
	
	/// <summary>
	/// Needs DialogGUI, BattleHUD, OptionsMenu, GameMenu and BattleLogGUI present in the scene,
	/// because ResetMenus touches each of them.
	/// </summary>
	public void Init() {
		dialogGUI = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();		
		
		ResetMenus();
	}

	/// <summary>
	/// Returns the character shell with its model parented at scale 0.75, after setting gender and
	/// armour on its soStrategyCharacter; on a networking client no shell is created, so it returns
	/// null. name, followertype, male and faction pick the prefab, equipDefense picks the armour
	/// tier, and the last four values are only forwarded in networking mode.
	/// </summary>
	public GameObject InstantiateTroopFromType(FollowerType followertype, bool male, int equipDefense, string name, Faction faction, int indexPlayer = 0, bool isP1 = false, int poinx = 0, int pointy = 0) {
		string combatmodelstring = string.Empty;
		List<GameObject> olist = null;
		GameObject instantiatedCombatModel = null;
		
		//HACK JUST FOR DEMO
		if( name.StartsWith("Esteban") && followertype == FollowerType.Soldier && male) {
			// Named characters skip the follower-type switch: Esteban only when he is also a male
			// Soldier, Moctezuma and Tepictoton by prefix, and Noriega and Leandra anywhere in the
			// name. Their base names already include gender, so no gender suffix is added later.
			combatmodelstring += "EstebanMale";
			olist = estebanModels;
		} else if( name.StartsWith("Moctezuma") ) {
			combatmodelstring += "MoctezumaMale";
			olist = moctezumaModels;
		} else if( name.StartsWith("Tepictoton") ) {
			combatmodelstring += "TepictotonMale";
			olist = tepictotonModels;
		} else if( name.Contains("Noriega") ) {
			
			combatmodelstring += "NoriegaMale";
			olist = noriegaModels;
					
		} else if( name.Contains("Leandra") ) {
			
			combatmodelstring += "LeandraFemale";
			olist = leandraModels;
					
		}else {
		
			// The base name is the enum's own text; an unlisted type logs an error and falls back
			// to Soldier models.
			switch(followertype) {
				case FollowerType.Amazon:
					combatmodelstring += followertype.ToString();
					olist = amazonModels;
					break;
				case FollowerType.Champion:
					combatmodelstring += followertype.ToString();
					olist = championModels;
					break;
				case FollowerType.Civilian:
					combatmodelstring += followertype.ToString();
					olist = civilianModels;
					break;
				case FollowerType.Doctor:
					combatmodelstring += followertype.ToString();
					olist = doctorModels;
					break;
				case FollowerType.Hunter:
					combatmodelstring += followertype.ToString();
					olist = hunterModels;
					break;
				case FollowerType.Scholar:
					combatmodelstring += followertype.ToString();
					olist = scholarModels;
					break;
				case FollowerType.Scout:
					combatmodelstring += followertype.ToString();
					olist = scoutModels;
					break;
				case FollowerType.Shaman:
					combatmodelstring += followertype.ToString();
					olist = shamanModels;
					break;
				case FollowerType.Soldier:
					combatmodelstring += followertype.ToString();
					olist = soldierModels;
					break;
				case FollowerType.Trapper:
					combatmodelstring += followertype.ToString();
					olist = trapperModels;
					break;
				case FollowerType.Warrior:
					combatmodelstring += followertype.ToString();
					olist = warriorModels;
					break;
				default:
					Debug.LogError("FollowerType was " + followertype.ToString());
					combatmodelstring += "Soldier";
					olist = soldierModels;
					break;
			}
			
			// Champion gender ignores the male flag: Leandra, Totonac and Tribal factions get Male
			// models and every other faction gets Female.
			if( followertype == FollowerType.Champion ) {
				if( faction == Faction.Leandra || faction == Faction.Totonac || faction == Faction.Tribal) {
					combatmodelstring += "Male";
				} else {
					combatmodelstring += "Female";	
				}
			} else if (male) {					
				combatmodelstring += "Male";
			} else {					
				combatmodelstring += "Female";
			}
		}
		
		//sets up the combat equipment by first finding the heavy, then light, then cloth.
		Armour armour = Armour.Cloth;
		// For example, Faction.Aztec gives "Jade" and Faction.Player gives "Blue".
		string facColor = GetColorFromFaction(faction).ToString();
		// The checks below form a cascade: each stage runs only if no earlier stage found a
		// prefab.
		if( instantiatedCombatModel == null ) {
			// Moctezuma or Tepictoton as a Champion load the Light prefab but are recorded as
			// Heavy armour; for example an Aztec one looks up "MoctezumaMaleLightJade". As any
			// other follower type they use Cloth.
			if( name.StartsWith("Moctezuma") || name.StartsWith("Tepictoton") ) {
				if( followertype == FollowerType.Champion ) {
					instantiatedCombatModel = GetPrefabFromList(olist, combatmodelstring + "Light" + facColor);
					armour = Armour.Heavy;
				} else {
					instantiatedCombatModel = GetPrefabFromList(olist, combatmodelstring + "Cloth" + facColor);	
					armour = Armour.Cloth;
				}
			}
		}
		// Here Leandra must be a prefix, while the base-name choice above accepts it anywhere, so
		// a name with Leandra later in it goes on to the defence tiers. A match loads the Cloth
		// prefab but records Heavy armour.
		if( instantiatedCombatModel == null ) {
			if( name.Contains("Noriega") || name.StartsWith("Leandra") ) {
				instantiatedCombatModel = GetPrefabFromList(olist, combatmodelstring + "Cloth" + facColor);
				armour = Armour.Heavy;
			}
		}
		// Defence of 11 or more tries Heavy, 6 or more tries Light, and anything lower uses Cloth.
		// A missing prefab falls through to the next tier: with defence 12 a male Soldier of the
		// Esteban faction tries "SoldierMaleHeavyRed", then "SoldierMaleLightRed", then
		// "SoldierMaleClothRed".
		if( instantiatedCombatModel == null && equipDefense >= 11) {
			instantiatedCombatModel = GetPrefabFromList(olist, combatmodelstring + "Heavy" + facColor);
			armour = Armour.Heavy;
			Debug.Log(combatmodelstring + "Heavy" + facColor);
		}		
		if( instantiatedCombatModel == null && equipDefense >= 6) {
			instantiatedCombatModel = GetPrefabFromList(olist, combatmodelstring + "Light" + facColor);
			armour = Armour.Light;
			Debug.Log(combatmodelstring + "Light" + facColor);
		}
		// If even the Cloth prefab is missing, the model stays null and the branches below spawn
		// hunterModels[0] instead.
		if( instantiatedCombatModel == null ) {
			instantiatedCombatModel = GetPrefabFromList(olist, combatmodelstring + "Cloth" + facColor);	
			armour = Armour.Cloth;
			Debug.Log(combatmodelstring + "Cloth" + facColor);
		}
		
		// From here the colour is part of the name; it is only used for the Female check, the
		// Esteban check and the error logs, since the lookups above added the colour themselves.
		combatmodelstring += GetColorFromFaction(faction).ToString();
		
		GameObject instantiatedCombatTroop = null;
		// Every shell starts at (0, -10000, 0); AttachModelInCharacterGO relies on this shared
		// position when it pairs shells with models.
		if( CombatLoader.combatMode == CombatMode.Solo ) {
			instantiatedCombatTroop = (GameObject)GameObject.Instantiate(combatCharacter,new Vector3(0f, -10000f, 0f),Quaternion.identity);
		} else if( CombatLoader.combatMode == CombatMode.Hotseat ) {
			instantiatedCombatTroop = (GameObject)GameObject.Instantiate(combatCharacterMulti,new Vector3(0f, -10000f, 0f),Quaternion.identity);
		} else if( CombatLoader.combatMode == CombatMode.Networking && Network.isServer ) {
			instantiatedCombatTroop = (GameObject)Network.Instantiate(combatCharacterMulti,new Vector3(0f, -10000f, 0f),Quaternion.identity,0);
		}
		
		// Only the server spawns objects in networking mode; on a client the shell was never
		// created, and the null is returned unchanged.
		if( CombatLoader.combatMode == CombatMode.Networking ) {
			if( Network.isServer ) {
				GameObject gooffspring = null;
				
				if (instantiatedCombatModel != null) {
					// The model is spawned over the network at the shell's position and rotation,
					// then parented under the shell.
					gooffspring = (GameObject)Network.Instantiate(instantiatedCombatModel, (instantiatedCombatTroop.transform.position), instantiatedCombatTroop.transform.rotation, 0);
					// Champions take the gender of the model chosen above.
					if (followertype == FollowerType.Champion ? !combatmodelstring.Contains("Female") : male) {
						instantiatedCombatTroop.GetComponent<soStrategyCharacter>().gender = CombatGender.Male;
					} else {
						instantiatedCombatTroop.GetComponent<soStrategyCharacter>().gender = CombatGender.Female;
					}
					// EstebanMale models are always recorded as Heavy, whatever tier the cascade
					// chose.
					if( combatmodelstring.StartsWith("EstebanMale") ) {
						instantiatedCombatTroop.GetComponent<soStrategyCharacter>().armorCategory = Armour.Heavy;	
					} else {
						instantiatedCombatTroop.GetComponent<soStrategyCharacter>().armorCategory = armour;	
					}

					// The local position is zeroed after parenting, so the model sits exactly on
					// the shell's origin.
					gooffspring.transform.localScale = new Vector3(.75f,.75f,.75f);			
					gooffspring.transform.parent = instantiatedCombatTroop.transform;								    
					gooffspring.transform.localPosition = new Vector3(0,0,0);
					
					// Requires an object named "CombatLoaderMulti" in the scene. The names,
					// position, follower index, side, grid point and gender text passed here are
					// the same values AttachModelInCharacterGO expects.
					GameObject.Find("CombatLoaderMulti").GetComponent<CombatLoaderMulti>().AttachModelToChar(
							gooffspring.transform.name, 
							instantiatedCombatTroop.transform.name, 
							instantiatedCombatTroop.transform.position,
							indexPlayer, isP1,poinx,pointy,instantiatedCombatTroop.GetComponent<soStrategyCharacter>().gender.ToString());
					
					return instantiatedCombatTroop;
				} else {
					Debug.LogError("SPAWNING MODEL1");
					Debug.LogError("Didn't find the model for " + combatmodelstring);
					// The fallback needs hunterModels to have at least one entry. Gender here is
					// Male for any Champion, unlike the found-model branch, and armorCategory is
					// not set.
					gooffspring = (GameObject)Network.Instantiate(hunterModels[0], (instantiatedCombatTroop.transform.position), instantiatedCombatTroop.transform.rotation, 0);
					
					if (male || followertype == FollowerType.Champion) {
						instantiatedCombatTroop.GetComponent<soStrategyCharacter>().gender = CombatGender.Male;
					} else {
						instantiatedCombatTroop.GetComponent<soStrategyCharacter>().gender = CombatGender.Female;
					}

					gooffspring.transform.localScale = new Vector3(.75f,.75f,.75f);			
					gooffspring.transform.parent = instantiatedCombatTroop.transform;
					gooffspring.transform.localPosition = new Vector3(0,0,0);
					
					GameObject.Find("CombatLoaderMulti").GetComponent<CombatLoaderMulti>().AttachModelToChar(
							gooffspring.transform.name, 
							instantiatedCombatTroop.transform.name, 
							instantiatedCombatTroop.transform.position,
							indexPlayer, isP1,poinx,pointy,instantiatedCombatTroop.GetComponent<soStrategyCharacter>().gender.ToString());
					
					return instantiatedCombatTroop;
				}
			} else {
				return instantiatedCombatTroop;
			}
		} else {
			GameObject goOffspring = null;
			
			if (instantiatedCombatModel != null) {
				// This path covers Solo and Hotseat, where the shell was created locally above;
				// the model is instantiated at its prefab position and then moved under the shell.
				goOffspring = (GameObject)GameObject.Instantiate(instantiatedCombatModel);
				if (followertype == FollowerType.Champion ? !combatmodelstring.Contains("Female") : male) {
					instantiatedCombatTroop.GetComponent<soStrategyCharacter>().gender = CombatGender.Male;
				} else {
					instantiatedCombatTroop.GetComponent<soStrategyCharacter>().gender = CombatGender.Female;
				}
				if( combatmodelstring.StartsWith("EstebanMale") ) {
					instantiatedCombatTroop.GetComponent<soStrategyCharacter>().armorCategory = Armour.Heavy;	
				} else {
					instantiatedCombatTroop.GetComponent<soStrategyCharacter>().armorCategory = armour;	
				}
				goOffspring.transform.localScale = new Vector3(.75f,.75f,.75f);			
				goOffspring.transform.parent = instantiatedCombatTroop.transform;								    
				goOffspring.transform.localPosition = new Vector3(0,0,0);
				
				return instantiatedCombatTroop;
			} else {
				Debug.LogError("Didn't find the model for " + combatmodelstring);
				// This is the same fallback as the networked branch, without the network spawn or
				// the CombatLoaderMulti call.
				goOffspring = (GameObject)GameObject.Instantiate(hunterModels[0]);

				if (male || followertype == FollowerType.Champion) {
					instantiatedCombatTroop.GetComponent<soStrategyCharacter>().gender = CombatGender.Male;
				} else {
					instantiatedCombatTroop.GetComponent<soStrategyCharacter>().gender = CombatGender.Female;
				}
				goOffspring.transform.localScale = new Vector3(.75f,.75f,.75f);			
				goOffspring.transform.parent = instantiatedCombatTroop.transform;
				goOffspring.transform.localPosition = new Vector3(0,0,0);
				
				return instantiatedCombatTroop;
			}
		}
	}
																		   
	/// <summary>
	/// Pairs a model with its shell, then initialises that character from a follower record. Shells
	/// are tagged CombatCharMulti and models CombatCharAnimationModel. If no pair matches, nothing
	/// else happens.
	/// </summary>
	public void AttachModelInCharacterGO(string childnameGO, string parentnameGO, Vector3 parentPosition, int indexFollower, bool isP1, int pointx, int pointy, string gender) {
		GameObject[] gosCombatChar = GameObject.FindGameObjectsWithTag("CombatCharMulti");
		GameObject[] gosCombatAnim = GameObject.FindGameObjectsWithTag("CombatCharAnimationModel");
		Debug.LogError("childnameGO: " + childnameGO);
		Debug.LogError("parentnameGO: " + parentnameGO);
		bool found = false;
		GameObject godsProper = null;
		foreach( GameObject godsCombatCharDup in gosCombatChar ) {
			// Because every shell starts at the same holding position, the position alone can
			// match several shells; requiring no Animation under the shell picks one that has no
			// model yet.
			if( parentPosition == godsCombatCharDup.transform.position && godsCombatCharDup.GetComponentInChildren<Animation>() == null ) {
				foreach( GameObject godsCombatAnimDup in gosCombatAnim ) {
					// The model must still be unparented and its name must contain childnameGO, so
					// a model already attached is never taken twice.
					if( godsCombatAnimDup.transform.parent == null && godsCombatAnimDup.name.Contains(childnameGO) ) {
						Debug.LogError("gochild.name: " + godsCombatAnimDup.name);
						godsCombatAnimDup.transform.localScale = new Vector3(.75f,.75f,.75f);			
						godsCombatAnimDup.transform.parent = godsCombatCharDup.transform;								    
						godsCombatAnimDup.transform.localPosition = new Vector3(0,0,0);
						
						found = true;
						godsProper = godsCombatCharDup;
						break;
					}
				}
			}
			
			// This breaks out of the outer loop after the first pairing, so each call attaches at
			// most one model.
			if( found ) {
				break;	
			}
		}
		
		if( found ) {
			Follower f = null;
			if( isP1 ) {
				// indexFollower selects from the P1 or P2 follower list and must be within that
				// list's range.
				f = GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().followercharsP1[indexFollower];
			} else {
				f = GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().followercharsP2[indexFollower];
			}
			
			Rank outOfRank = ConvertFollowerRank(f.followerRank);
			
			godsProper.GetComponent<soStrategyCharacterMulti>().Init();			
			// Moves the shell from the holding position to the world position of grid cell
			// (pointx, pointy).
			Vector3 newPosition = CombatGridManager.instance.calcWorldTerrainCoord(new Vector2(pointx,pointy));
			godsProper.transform.position = newPosition;
			soStrategyCharacterMulti thischaraacter = godsProper.GetComponent<soStrategyCharacterMulti>();
			thischaraacter.InitCharacterPosition();
			
			// Units belonging to P2 are flagged as NPC.
			thischaraacter.isNPC = !isP1;
			// The gender arrives as the enum's text, so "Male" gives Male and anything else gives
			// Female.
			if( gender.StartsWith("Male") ) {
				thischaraacter.gender = CombatGender.Male;
			} else {
				thischaraacter.gender = CombatGender.Female;	
			}
			// Stats are built from the follower's type, melee, ranged and armour equipment,
			// converted rank and morale.
			StatLoader stats = new StatLoader(f.followerType, f.EquipmentMelee, f.EquipmentRanged, f.EquipmentArmour, outOfRank, f.followerMorale);

			thischaraacter.AssignStats(stats, f.GetFullName());

			thischaraacter.AssignRank(outOfRank);
			
			Debug.LogError("f.CurrentMeleeWeapon: " + (f.CurrentMeleeWeapon == null));
			Debug.LogError("f.CurrentRangedWeapon: " + (f.CurrentRangedWeapon == null));
			thischaraacter.AssignWeaponTemplates(f.CurrentMeleeWeapon, f.CurrentRangedWeapon);
			// Passes true when the character is not in ranged mode, after the weapon templates
			// have been assigned.
			thischaraacter.AssignWeapon(thischaraacter.InRangedMode == false);
			thischaraacter.AssignPassives(f.ListPassiveAbilities);

			// P1 units join the friendly list and all others join the enemy list.
			if( isP1 ) {
				CombatManagerMulti.Instance.AddFriendlyUnitToList(thischaraacter);
			} else {
				CombatManagerMulti.Instance.AddEnemyUnitToList(thischaraacter);
			}
			
			godsProper.GetComponent<soStrategyCharacterMulti>().InitAnimationsAfterSpawning();
			
			PCInfoMulti pcm = new PCInfoMulti(f.GetFullName(),f.followerTextureTiny,f.followerTextureTinyGreyed,f.followerTextureSmall,f.followerTextureSmallGreyed,indexFollower);
			// The second argument is true for P2, then the HUD list is refreshed.
			BattleHUDMulti.Instance.AddPCInfoMulti(pcm,isP1 == false);
			BattleHUDMulti.Instance.SetCurrentPCListMulti(true);
		}
	}

	/// <summary>
	/// Maps follower ranks one-to-one onto combat ranks; an unlisted rank logs an error and becomes
	/// Recruit.
	/// </summary>
	protected Rank ConvertFollowerRank(FollowerRank followerrank) {
		switch(followerrank) {
			case FollowerRank.Recruit:
				return Rank.Recruit;
			case FollowerRank.ManAtArms:
				return Rank.ManAtArms;
			case FollowerRank.Veteran:
				return Rank.Veteran;
			case FollowerRank.Sergeant:
				return Rank.Sergeant;
			case FollowerRank.Lieutenant:
				return Rank.Lieutenant;
			default:
				Debug.LogError("ConvertFollowerRank failed");
				return Rank.Recruit;
		}
	}
	
	/// <summary>
	/// A linear search by exact name that returns the first match, or null when none matches;
	/// prefabList itself must not be null.
	/// </summary>
	private GameObject GetPrefabFromList(List<GameObject> prefabList, string prefabName) {
		for( int i = 0; i < prefabList.Count; i++ ) {
			if( prefabList[i].name == prefabName ) {
				return prefabList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Several factions share a colour: Noriega and Player are Blue, Esteban and Totonac Red, and
	/// Bandits and Tribal Brown. An unknown faction logs an error and gets Red.
	/// </summary>
	private CombatTroopColor GetColorFromFaction(Faction faction) {
		switch(faction) {
			case Faction.Aztec:
				return CombatTroopColor.Jade;
			case Faction.Bandits:
				return CombatTroopColor.Brown;
			case Faction.Esteban:
				return CombatTroopColor.Red;
			case Faction.Leandra:
				return CombatTroopColor.Yellow;
			case Faction.Noriega:
				return CombatTroopColor.Blue;
			case Faction.Player:
				return CombatTroopColor.Blue;
			case Faction.Slaves:
				return CombatTroopColor.Slave;
			case Faction.Taino:
				return CombatTroopColor.Green;
			case Faction.Totonac:
				return CombatTroopColor.Red;
			case Faction.Tribal:
				return CombatTroopColor.Brown;
			default:
				Debug.LogError("Unknown Faction");
				return CombatTroopColor.Red;
		}
	}

	public enum MenuState {
		None = 0,
		GameMenu,
		Options,
		GameLog,
		Info,
		Tutorial
	}
	
	/// <summary>
	/// Hides the info panel, options, game menu and battle log, and clears the tutorial only when
	/// an object named SceneTransitionManager exists. DialogGUI is looked up again on every call.
	/// </summary>
	private void ResetMenus() {
		dialogGUI = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();

		BattleHUD.Instance.showInfo = false;
		OptionsMenu.Instance.enabled =  false;
		GameMenu.instance.enabled = false;
		BattleLogGUI.instance.enabled = false;
		
		if( GameObject.Find("SceneTransitionManager") != null ) {
			GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().ClearExternal();	
		}
	}
	
	/// <summary>
	/// Stores the state, hides everything through ResetMenus, then enables only the chosen menu.
	/// Tutorial enables nothing, and None re-enables the dialog GUI.
	/// </summary>
	public void SwitchGUIState(MenuState newState) {
		_currentGUIState = newState;
		ResetMenus();
		
		switch(newState) {
		case MenuState.GameMenu:
			GameMenu.instance.enabled = true;
			break;
			
		case MenuState.Options:
			// The options are initialised before the menu is enabled, so the menu shows current
			// values.
			OptionsMenu.Instance.InitializeOptions();
			OptionsMenu.Instance.enabled = true;
			break;
			
		case MenuState.GameLog:
			BattleLogGUI.instance.enabled = true;
			break;
			
		case MenuState.Info:
			BattleHUD.Instance.showInfo = true;
			break;
			
		case MenuState.Tutorial:
			break;

		case MenuState.None:
			if (dialogGUI != null) {	
				dialogGUI.enabled = true;
			}
			break;
		}
	}
	
	void Update() {
	}
}
