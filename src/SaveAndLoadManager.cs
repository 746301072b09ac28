/*
 * Saves the running game to disk and reads it back, as one component kept alive across scene
 * loads. Saving collects state from many scene singletons and tagged objects into one XML tree.
 * That text is encrypted into a Base64 .sav file, the discovered map texture is serialized into a
 * sibling .map file, and a _GameLog.txt sits beside them. Loading decrypts and parses every
 * element into locals first, and only when asked pushes them into the live scene; the same parse
 * without applying builds the load-screen rows and re-checks each fresh save. Plain .xml saves
 * from older formats are stepped through per-format converters until they are current, then
 * encrypted. The element names written by SaveGame and read by LoadGame must stay in step.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Schema;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Single component that owns the save folder paths and every save, load, list, upgrade and delete
/// operation; callers reach it through Instance.
/// </summary>
public class SaveAndLoadManager : MonoBehaviour {
	
	/// <summary>
	/// Cached reference filled lazily by Instance on first use, not by Awake.
	/// </summary>
	private static SaveAndLoadManager instance;
	
	/// <summary>
	/// Finds the manager by GameObject name the first time it is needed, so the scene object must
	/// be named exactly SaveAndLoadManager; a duplicate renamed to ToBeDestroyed in Awake can never
	/// be returned here.
	/// </summary>
	public static SaveAndLoadManager Instance{
		get{
			if(instance==null){
				instance=GameObject.Find("SaveAndLoadManager").GetComponent<SaveAndLoadManager>();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Set by TryLoadGame once a save has passed PreLoad, and cleared by OnLevelWasLoaded only when
	/// the title screen loads; it sits on this object, which persists across scene changes, so it
	/// survives the load it announces.
	/// </summary>
	public bool	LoadingGame;
	
	/// <summary>
	/// Full .sav path chosen by TryLoadGame; it is public and lives on the persistent object, so it
	/// is still readable after the scene switch that follows.
	/// </summary>
	public string filepath;
	/// <summary>
	/// Scene to open for a save, overwritten by every PreLoad call with the file's Level element,
	/// so listing or verifying saves also changes it.
	/// </summary>
	public string scenename;
	
	/// <summary>
	/// Filled once in Awake on the surviving instance; every save, autosave, load and delete path
	/// is built from it as directory, separator, name and extension.
	/// </summary>
	private string saveDirectoryPath;
	
	public string SaveDirectoryPath{
		get{return saveDirectoryPath;}
	}
	
	private string screenshotDirectoryPath;
	
	public string ScreenshotDirectoryPath{
		get{return screenshotDirectoryPath;}
	}
	
	/// <summary>
	/// Preview built by LoadGame when actualLoad is false; GetListOfSaveGames reads it straight
	/// after each successful PreLoad, so nothing may run between those two calls that previews
	/// another file.
	/// </summary>
	private SaveInfo lastInfo;
	
	/// <summary>
	/// Save name without extension, set by TryLoadGame and read by LoadGame's applying branch to
	/// locate the matching _GameLog.txt.
	/// </summary>
	private string filename;
	
	/// <summary>
	/// Looked up lazily on the object named OptionsMenu, either in TrySaveGame or in LoadGame's
	/// preview branch, and used to translate the player-facing messages and the No Goals text.
	/// </summary>
	private LanguageHandler _languageHandler;

	/// <summary>
	/// When set while running in the macOS or Windows editor, SaveGame keeps the plain temporary
	/// .xml beside the encrypted .sav so it can be read by hand.
	/// </summary>
	public bool debugGetXMLWhenSaving;
	
	#region Startup
	
	/// <summary>
	/// Keeps exactly one manager across scenes: if another already exists this copy renames itself
	/// and is destroyed; otherwise it is marked to survive loads and works out the per-platform
	/// folders.
	/// </summary>
	private void Awake(){
		// The array includes this object too, so a length above one means some other manager is
		// already present.
		SaveAndLoadManager[] SaveManagers=(SaveAndLoadManager[])FindObjectsOfType(typeof(SaveAndLoadManager));
		if(SaveManagers.Length>1){
			// Destroy takes effect only at the end of the frame; renaming first keeps Instance,
			// which searches by name, from landing on this copy in the meantime.
			gameObject.name="ToBeDestroyed";
			Destroy(gameObject);
		}
		else{
			DontDestroyOnLoad(gameObject);
			// macOS targets use the per-user local application data folder plus a game-named
			// subfolder, with Saves and Screenshots side by side inside it.
			if(Application.platform==RuntimePlatform.OSXEditor ||
				Application.platform==RuntimePlatform.OSXDashboardPlayer ||
				Application.platform==RuntimePlatform.OSXPlayer ||
				Application.platform==RuntimePlatform.OSXWebPlayer){
				string folderpath=System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)
					+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)
					+"Expeditions-Conquistador"+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture);
				saveDirectoryPath=folderpath+"Saves";
				screenshotDirectoryPath=folderpath+"Screenshots";
			} else if(Application.platform==RuntimePlatform.LinuxPlayer){
				string folderpath=System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)
					+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)
						+"Expeditions-Conquistador"+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture);
				saveDirectoryPath=folderpath+"Saves";
				screenshotDirectoryPath=folderpath+"Screenshots";
			} else{
				string folderpath=System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
					+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)
					+"My Games"+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)
					+"Expeditions Conquistador"+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture);
				saveDirectoryPath=folderpath+"Saves";
				screenshotDirectoryPath=folderpath+"Screenshots";
			}
			// Only the screenshot folder is created here; the save folder is created on demand by
			// CreateFolder before each save, autosave or listing.
			if(!System.IO.Directory.Exists(screenshotDirectoryPath)){
				System.IO.Directory.CreateDirectory(screenshotDirectoryPath);
			}

		}
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	#endregion
	
	#region Save
	
	#region SaveGame
	/// <summary>
	/// Writes the full game state for a path ending in .sav and reports success. The XML is
	/// streamed to a temporary .xml with the same base name, read back into a document, encrypted
	/// with encryptData and written to the .sav; then the discovered map is serialized to a .map.
	/// Any exception closes what is open, deletes the temporary .xml and returns false. Example:
	/// Saves/Autosave 1.sav uses Saves/Autosave 1.xml as scratch and writes Saves/Autosave 1.map.
	/// </summary>
	private bool SaveGame(string path){
		
		XmlTextWriter xtwSave=null;
		Stream sSave=null;
		XmlReader xtrReader=null;
		string xmlpath=path;

		// Only .sav is accepted because the scratch name is formed by swapping the last four
		// characters: slot.sav becomes slot.xml.
		if(xmlpath.EndsWith(".sav")){
			xmlpath=xmlpath.Substring(0,xmlpath.Length-4)+".xml"; 
		}
		else{
			Debug.LogError("Tried to save in a non .sav format. Aborted");
			return false;
		}
	
		try {
			
			// Creates or overwrites the scratch file; the writer is held in xtwSave so the catch
			// block can close it.
			xtwSave=new XmlTextWriter(xmlpath,System.Text.Encoding.UTF8);
			
			xtwSave.WriteStartDocument();
			
			xtwSave.WriteStartElement("Root");
			
			// This string is the one PreLoad accepts and the one ConvertFrom2004to2005 stamps on
			// upgraded files; changing it here alone would make every new save fail PreLoad.
			xtwSave.WriteAttributeString("Version","2.0.0.5");
			
			// Numbers below are written with the invariant culture so LoadGame reads the same text
			// on any locale; a German locale would otherwise write a half as 0,5.
			xtwSave.WriteElementString("Level",GamePlay.instance.CurrentCampaign);
			
			xtwSave.WriteElementString("PlayerFirstName",PlayerInfo.instance.playerNameGiven);
			
			xtwSave.WriteElementString("PlayerLastName",PlayerInfo.instance.playerNameFamily);
			
			// Written as the enum name; LoadGame treats exactly Male as male and any other text as
			// female.
			xtwSave.WriteElementString("PlayerGender",PlayerInfo.instance.gender.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Tactics",PlayerInfo.instance.skillTactics.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Diplomacy",PlayerInfo.instance.skillDiplomacy.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Healing",PlayerInfo.instance.skillHealing.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Leadership",PlayerInfo.instance.skillLeadership.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Survival",PlayerInfo.instance.skillSurvival.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Scouting",PlayerInfo.instance.skillScouting.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Valuables",PlayerInfo.instance.resourceValuables.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Medicine",PlayerInfo.instance.resourceMedicine.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Rations",PlayerInfo.instance.resourceRations.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Equipment",PlayerInfo.instance.resourceEquipment.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Metal",PlayerInfo.instance.materialMetal.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Oil",PlayerInfo.instance.materialOil.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Rope",PlayerInfo.instance.materialRope.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Wood",PlayerInfo.instance.materialWood.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Herbs",PlayerInfo.instance.materialHerbs.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Meat",PlayerInfo.instance.materialMeat.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("CurrentDepositValuables",GamePlay.instance.currentDepositValuables.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("CurrentDepositMedicine",GamePlay.instance.currentDepositMedicine.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("CurrentDepositRations",GamePlay.instance.currentDepositRations.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("CurrentDepositEquipment",GamePlay.instance.currentDepositEquipment.ToString(CultureInfo.InvariantCulture));
			
			// Read back into movesLeft by LoadGame after it sets SetInitialMoves.
			xtwSave.WriteElementString("CurrentMoves",PlayerInfo.instance.movesLeft.ToString(CultureInfo.InvariantCulture));
			
			// Position groups hold X, Y and Z children, and LoadGame reads them by those exact
			// paths, such as PlayerPosition/X.
			xtwSave.WriteStartElement("PlayerPosition");
			
			// Taken from the CharacterMoveNavMesh instance; on load the value is written to the
			// object tagged PlayerHorse.
			xtwSave.WriteElementString("X",CharacterMoveNavMesh.instance.transform.position.x.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Y",CharacterMoveNavMesh.instance.transform.position.y.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Z",CharacterMoveNavMesh.instance.transform.position.z.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteEndElement();
			
			// Each coordinate looks the tagged object up again; a scene without a CameraTarget or
			// MainCamera makes this throw and fails the whole save.
			xtwSave.WriteStartElement("CameraTargetPosition");
			
			xtwSave.WriteElementString("X",GameObject.FindGameObjectWithTag("CameraTarget").transform.position.x.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Y",GameObject.FindGameObjectWithTag("CameraTarget").transform.position.y.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Z",GameObject.FindGameObjectWithTag("CameraTarget").transform.position.z.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteEndElement();
			
			xtwSave.WriteStartElement("CameraPosition");
			
			xtwSave.WriteElementString("X",GameObject.FindGameObjectWithTag("MainCamera").transform.position.x.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Y",GameObject.FindGameObjectWithTag("MainCamera").transform.position.y.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Z",GameObject.FindGameObjectWithTag("MainCamera").transform.position.z.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteEndElement();
			
			// Stored as the four raw quaternion components rather than Euler angles; LoadGame
			// rebuilds a Quaternion from X, Y, Z and W in this order.
			xtwSave.WriteStartElement("CameraRotation");
			
			xtwSave.WriteElementString("X",GameObject.FindGameObjectWithTag("MainCamera").transform.rotation.x.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Y",GameObject.FindGameObjectWithTag("MainCamera").transform.rotation.y.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("Z",GameObject.FindGameObjectWithTag("MainCamera").transform.rotation.z.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("W",GameObject.FindGameObjectWithTag("MainCamera").transform.rotation.w.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteEndElement();
			
			// Total and unspent experience are kept separately and restored to experience and
			// experienceAvailable.
			xtwSave.WriteElementString("XPTotal",PlayerInfo.instance.experience.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("XPAvailable",PlayerInfo.instance.experienceAvailable.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("DaysPassed",PlayerInfo.instance.DaysPassed.ToString(CultureInfo.InvariantCulture));
			
			// Goals are written in list order with every language variant; LoadGame rebuilds them
			// in the same order, which the saved ActiveGoalIndex relies on.
			xtwSave.WriteStartElement("Goals");
			
			GoalManager manager=GameObject.Find("WorldManager").GetComponent<GoalManager>();
			List<Goal> goalsList=manager.GetListofGoals();
			for(int k=0;k<goalsList.Count;k++){
				xtwSave.WriteStartElement("Goal");
				xtwSave.WriteElementString("Title",goalsList[k].GoalTitle);
				xtwSave.WriteElementString("TitleEs",goalsList[k].GoalTitleEs);
				xtwSave.WriteElementString("TitleDE",goalsList[k].GoalTitleDE);
				xtwSave.WriteElementString("TitleCustom",goalsList[k].GoalTitleCustom);
				xtwSave.WriteElementString("Text",goalsList[k].GoalText);
				xtwSave.WriteElementString("TextEs",goalsList[k].GoalTextEs);
				xtwSave.WriteElementString("TextDE",goalsList[k].GoalTextDE);
				xtwSave.WriteElementString("TextCustom",goalsList[k].GoalTextCustom);
				// Deadline goes through int.Parse on load, while Status is stored as text and
				// passed back to the Goal constructor as a string.
				xtwSave.WriteElementString("Deadline",goalsList[k].GoalDeadline.ToString(CultureInfo.InvariantCulture));
				xtwSave.WriteElementString("Status",goalsList[k].GoalStatus.ToString(CultureInfo.InvariantCulture));
				xtwSave.WriteElementString("EventTag",goalsList[k].GoalEventTag);
				xtwSave.WriteEndElement();
			}
			
			xtwSave.WriteEndElement();
			
			// Stays empty when no quest event is active; LoadGame only assigns activeQuestEvent
			// when the stored text is non-empty.
			string activegoal=string.Empty;
			if(GamePlay.instance.activeQuestEvent!=string.Empty){
				activegoal=GamePlay.instance.activeQuestEvent;
			}
			
			xtwSave.WriteElementString("ActiveGoal",activegoal);
				
			// Add index of selected goal for save/load
			int goalindex=-1;
				
			// Index of the goal currently selected in InfoGUI, which the load-screen preview uses
			// to pick the title it shows; the -1 above is always replaced, so an InfoGUI object
			// must exist for the save to succeed.
			goalindex=GameObject.Find("InfoGUI").GetComponent<InfoGUI>().SelectedGoal;
			
			xtwSave.WriteElementString("ActiveGoalIndex",goalindex.ToString());
			
			// Items are stored only by type name and stack size; LoadGame creates fresh
			// InventoryItem objects from the type name.
			xtwSave.WriteStartElement("EquippedItems");

			List<InventoryItemStack> equippedList=PlayerInfo.instance.itemsEquippedList;
			
			for(int l=0;l<equippedList.Count;l++){
				xtwSave.WriteStartElement("Item");
				
				xtwSave.WriteElementString("Type",equippedList[l].Item.type.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteElementString("Amount",equippedList[l].stackSize.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteEndElement();
			}
			
			xtwSave.WriteEndElement();
			
			xtwSave.WriteStartElement("UnequippedItems");
			
			// Unequipped items use the same Item layout as the equipped ones, under their own
			// parent element.
			List<InventoryItemStack> inventoryList=PlayerInfo.instance.itemsInventoryList;
			
			for(int m=0;m<inventoryList.Count;m++){
				xtwSave.WriteStartElement("Item");
				
				xtwSave.WriteElementString("Type",inventoryList[m].Item.type.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteElementString("Amount",inventoryList[m].stackSize.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteEndElement();
			}
			
			xtwSave.WriteEndElement();
				
			// One Follower element per follower in list order; LoadGame reads each child below by
			// name, so all of them must be present or that follower's load throws.
			xtwSave.WriteStartElement("Followers");
				
				List<Follower> followerList=PlayerInfo.instance.followerList;
				
				for(int j=0;j<followerList.Count;j++){
					xtwSave.WriteStartElement("Follower");
					
					xtwSave.WriteElementString("FirstName",followerList[j].followerGivenName);
					
					xtwSave.WriteElementString("LastName",followerList[j].followerFamilyName);
					
					xtwSave.WriteElementString("Ethnicity",followerList[j].followerEthnicity.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("Gender",followerList[j].followerGender.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("Age",followerList[j].followerAge.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("Bio",followerList[j].followerBio);
					
					xtwSave.WriteElementString("BioEs",followerList[j].followerBio_Es);
					
					// Enum-like fields such as state, type and rank are written through ToString
					// and handed back to the Follower constructor as raw strings.
					xtwSave.WriteElementString("State",followerList[j].followerState.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("InjuryLevel",followerList[j].injuryLevel.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("InjuryType",followerList[j].injuryType);
					
					xtwSave.WriteElementString("Type",followerList[j].followerType.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("Rank",followerList[j].followerRank.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("EquipmentMelee",followerList[j].EquipmentMelee.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("EquipmentRanged",followerList[j].EquipmentRanged.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("EquipmentArmour",followerList[j].EquipmentArmour.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("Morale",followerList[j].followerMorale.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("Portrait",followerList[j].followerPortrait);
					
					xtwSave.WriteElementString("AvailableSkillPoints",followerList[j].AvailableSkillPoints.ToString(CultureInfo.InvariantCulture));
					
					// The element is named SkillAlchemy but holds SkillHerbalism; LoadGame reads
					// SkillAlchemy back into the same constructor slot, so tag and field have to
					// be renamed together.
					xtwSave.WriteElementString("SkillAlchemy",followerList[j].SkillHerbalism.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("SkillGuarding",followerList[j].SkillGuarding.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("SkillHunting",followerList[j].SkillHunting.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("SkillPatrolling",followerList[j].SkillPatrolling.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("SkillTinkering",followerList[j].SkillTinkering.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("CurrentAction",followerList[j].CurrentAction.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("TaskAssigned",followerList[j].taskAssigned.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("ContextualTaskAssigned",followerList[j].contextualTaskAssigned.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("SelectedContructionItem",followerList[j].SelectedContructionItem.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("CurrentInventionAssigned",followerList[j].CurrentinventionAssigned.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("MeatAssigned",followerList[j].MeatAssigned.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("RationsAssigned",followerList[j].RationsAssigned.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("CurrentMeleeWeapon",followerList[j].CurrentMeleeWeapon.type.ToString(CultureInfo.InvariantCulture));
					
					// A follower without a ranged weapon gets the literal text Null, which
					// LoadGame passes on unchanged to the Follower constructor.
					if(followerList[j].CurrentRangedWeapon!=null){
						xtwSave.WriteElementString("CurrentRangedWeapon",followerList[j].CurrentRangedWeapon.type.ToString(CultureInfo.InvariantCulture));
					}
					else{
						xtwSave.WriteElementString("CurrentRangedWeapon","Null");
					}
					
					// Traits and passives are written as flat, possibly empty lists of names;
					// LoadGame collects them into string lists.
					xtwSave.WriteStartElement("Traits");
					
					for(int k=0;k<followerList[j].followerTraits.Count;k++){
						xtwSave.WriteElementString("Trait",followerList[j].followerTraits[k].ToString(CultureInfo.InvariantCulture));	
					}
					
					xtwSave.WriteEndElement();
					
					xtwSave.WriteStartElement("Passives");
					
					for(int k=0;k<followerList[j].ListPassiveAbilities.Count;k++){
						xtwSave.WriteElementString("Passive",followerList[j].ListPassiveAbilities[k].ToString(CultureInfo.InvariantCulture));	
					}
					
					xtwSave.WriteEndElement();
					
					// A bool written as True or False, read back as raw text.
					xtwSave.WriteElementString("Buried",followerList[j].Buried.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteEndElement();
				}
				
				xtwSave.WriteEndElement();
				
			#region TreatmentLogic
			
			// Create a dictionary, where the keys are the names of the doctors (or player directly) in a town and the values are the names of the followers they are treating.
			// Important: Two doctors treating each other and the player are discriminated by their order in the followerList.
			// Since allocateDoctor was changed in CampingSystemGUI.cs to select a doctor without a patient first, this problem should not occur, but it is remedied anyway.
			// If doctors are added dynamically after the player enters a new town in the future, this could cause problems, because the follower list is not the same as
			// when loading. Solution is to use IDs instead of names for this.
			Dictionary<string, string> treatmentDict=new Dictionary<string, string>();
			
			// Key is the treating doctor's given name, or the fixed text The Player when the
			// doctor is the player; value is the patient's given name. Dictionary.Add throws on a
			// repeated key, so two patients whose doctors share a given name send the save into
			// the catch block and it returns false.
			for(int j=0; j<followerList.Count; j++){
				if (followerList[j].DoctorAssigned != null){
					if (followerList[j].DoctorAssigned.followerType == FollowerType.Player){
						treatmentDict.Add ("The Player", followerList[j].followerGivenName);
					} else {
						treatmentDict.Add (followerList[j].DoctorAssigned.followerGivenName, followerList[j].followerGivenName);
					}
					
				}
			}
			
			// Stored as Doctor and Patient pairs; LoadGame rebuilds the same dictionary keyed by
			// the Doctor text.
			xtwSave.WriteStartElement("TreatmentDictionary");
			
			foreach(KeyValuePair<string, string> treatmentPair in treatmentDict){
				xtwSave.WriteStartElement("TreatmentPair");
				
					xtwSave.WriteElementString("Doctor",treatmentPair.Key);
				
					xtwSave.WriteElementString("Patient",treatmentPair.Value);
				
					xtwSave.WriteEndElement();
			}
			
				xtwSave.WriteEndElement();
			
			#endregion
			
				// Written as ID and Value pairs; LoadGame parses each value with int.Parse and
				// replaces FunctionDict with the result.
				xtwSave.WriteStartElement("StateDictionary");
			
					Dictionary<string,int> dict=GamePlay.instance.FunctionDict;
					
					foreach(KeyValuePair<string,int> pair in dict){
						xtwSave.WriteStartElement("Entry");
						
						xtwSave.WriteElementString("ID",pair.Key);
						
						xtwSave.WriteElementString("Value",pair.Value.ToString(CultureInfo.InvariantCulture));
						
						xtwSave.WriteEndElement();
					}
				
				xtwSave.WriteEndElement();
			
				xtwSave.WriteStartElement("FollowerDictionary");
			
					// Followers are stored by full name rather than reference; LoadGame reattaches
					// each ID to the rebuilt follower whose GetFullName text matches exactly,
					// logging an error when none does.
					Dictionary<string,Follower> fdict=GameObject.Find("WorldManager").GetComponent<EventManager>().FollowerDictionary;
					
					foreach(KeyValuePair<string,Follower> pair in fdict){
						xtwSave.WriteStartElement("Entry");
						
						xtwSave.WriteElementString("ID",pair.Key);
						
						xtwSave.WriteElementString("Value",pair.Value.GetFullName());
						
						xtwSave.WriteEndElement();
					}
				
				xtwSave.WriteEndElement();
							
				// Read from the GamePlay object's component; LoadGame later updates the active
				// flags on this same array by tag.
				EventInfo[] events=GameObject.Find("GamePlay").GetComponent<GamePlay>().WorldEvents;
				
				// A null event array is treated as empty, so an empty Events element is still
				// written and LoadGame finds it.
				if(events==null){
					events=new EventInfo[0];
				}
				
				xtwSave.WriteStartElement("Events");
				
				for(int k=0;k<events.Length;k++){
					xtwSave.WriteStartElement("Event");
					
					xtwSave.WriteElementString("Tag",events[k].eventTag);
					
					xtwSave.WriteElementString("Active",events[k].active.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteEndElement();
				}
				
				xtwSave.WriteEndElement();
				
				// Objects tagged Dynamic are reduced to one entry per GameObject name: the first
				// object seen with a name decides its Enabled value and later same-named objects
				// are skipped.
				xtwSave.WriteStartElement("DynamicObjects");
				
				Dictionary<string,bool> objectDictionary=new Dictionary<string,bool>();
				
				Dictionary<string,Vector3> positionDictionary=new Dictionary<string, Vector3>();
				
				GameObject[] objects=GameObject.FindGameObjectsWithTag("Dynamic");
				
				for(int l=0;l<objects.Length;l++){
					DynamicObject myObject=objects[l].GetComponent<DynamicObject>();
					
					if(myObject==null){
						Debug.LogError("No DynamicObject script on gameobject "+objects[l].name);
					}
					
					string name=myObject.name;
					
					if(!objectDictionary.ContainsKey(name)){
						objectDictionary.Add(name,myObject.dynamicEnabled);
					}
					
					// save enemy position
					if(myObject.GetComponent<Seeker>()!=null&&!positionDictionary.ContainsKey(myObject.name)){
						positionDictionary.Add(myObject.name,myObject.transform.position);
					}
				}

				foreach(KeyValuePair<string,bool> pair in objectDictionary){
					xtwSave.WriteStartElement("Object");
					xtwSave.WriteElementString("Name",pair.Key);
					xtwSave.WriteElementString("Enabled",pair.Value.ToString(CultureInfo.InvariantCulture));
					xtwSave.WriteEndElement();
				}
				
				xtwSave.WriteEndElement();

				// On load, enemies are matched by GameObject name and every Dynamic object with
				// that name is moved to the stored spot.
				xtwSave.WriteStartElement("Enemies");			
				
				foreach(KeyValuePair<string,Vector3> pair in positionDictionary){
					xtwSave.WriteStartElement("Enemy");
					
					xtwSave.WriteElementString("Name",pair.Key);
					
					xtwSave.WriteStartElement("Position");
					
					xtwSave.WriteElementString("X",pair.Value.x.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("Y",pair.Value.y.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("Z",pair.Value.z.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteEndElement();

					xtwSave.WriteEndElement();	
				}
				
				xtwSave.WriteEndElement();
				
				// Tutorial state lives on a TutorialController attached to the
				// SceneTransitionManager object.
				xtwSave.WriteElementString("TutorialsDisabled",GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().disabled.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteStartElement("Tutorials");
				
				List<SaveableTutorialSet> tutorialSets=GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().GetSaveableTutorials();
				
				for (int m=0;m<tutorialSets.Count;m++){
					xtwSave.WriteStartElement("Tutorial");
					xtwSave.WriteElementString("Name",tutorialSets[m].tutorialSet.ToString(CultureInfo.InvariantCulture));
					xtwSave.WriteElementString("Read",tutorialSets[m].readSet.ToString(CultureInfo.InvariantCulture));
					xtwSave.WriteEndElement();
				}
				
				xtwSave.WriteEndElement();
					
				xtwSave.WriteStartElement("Pickups");
				
				// Pickups are the children of the object named Pickups; only children whose names
				// begin with one of the listed prefixes are saved, the rest are skipped.
				Transform pickups=GameObject.Find("Pickups").transform;
				
				for (int n=0;n<pickups.childCount;n++){
					// SelectingItem sits on a descendant of each child; the stored position and
					// rotation come from that component's parent transform.
					SelectingItem item=pickups.GetChild(n).GetComponentInChildren<SelectingItem>();
					// A prefixed child without a SelectingItem beneath it throws when its type is
					// read and fails the save.
					if(pickups.GetChild(n).name.StartsWith("Chest")||pickups.GetChild(n).name.StartsWith("Medicine")||pickups.GetChild(n).name.StartsWith("Boar")||
						pickups.GetChild(n).name.StartsWith("Metal")||pickups.GetChild(n).name.StartsWith("Oil")||pickups.GetChild(n).name.StartsWith("Rope")||
						pickups.GetChild(n).name.StartsWith("Wood")){
						xtwSave.WriteStartElement("Pickup");
						
						xtwSave.WriteElementString("Type",item.type.ToString(CultureInfo.InvariantCulture));
						
						xtwSave.WriteElementString("PositionX",item.transform.parent.position.x.ToString(CultureInfo.InvariantCulture));
						
						xtwSave.WriteElementString("PositionY",item.transform.parent.position.y.ToString(CultureInfo.InvariantCulture));
						
						xtwSave.WriteElementString("PositionZ",item.transform.parent.position.z.ToString(CultureInfo.InvariantCulture));
						
						// Pickup rotation is kept as Euler angles, unlike the camera's quaternion,
						// and LoadGame rebuilds it as a Vector3.
						xtwSave.WriteElementString("RotationX",item.transform.parent.rotation.eulerAngles.x.ToString(CultureInfo.InvariantCulture));
						
						xtwSave.WriteElementString("RotationY",item.transform.parent.rotation.eulerAngles.y.ToString(CultureInfo.InvariantCulture));
						
						xtwSave.WriteElementString("RotationZ",item.transform.parent.rotation.eulerAngles.z.ToString(CultureInfo.InvariantCulture));
						
						xtwSave.WriteEndElement();
					}
				}
				
				xtwSave.WriteEndElement();
				
				// Each water hole stores the day its first child's CollectItem was last collected,
				// keyed by the hole's SelectingItem ID; LoadGame matches on that integer ID.
				GameObject[] waterCircles=GameObject.FindGameObjectsWithTag("WaterHole");
				
				xtwSave.WriteStartElement("WaterHoles");
				
				for(int n=0;n<waterCircles.Length;n++){
					xtwSave.WriteStartElement("WaterHole");
					xtwSave.WriteElementString("Cooldown",waterCircles[n].transform.GetChild(0).GetComponent<CollectItem>().lastDayCollected.ToString(CultureInfo.InvariantCulture));
					xtwSave.WriteElementString("ID",waterCircles[n].GetComponent<SelectingItem>().ID.ToString(CultureInfo.InvariantCulture)); 
					xtwSave.WriteEndElement();
				}
				
				xtwSave.WriteEndElement();
				
				xtwSave.WriteStartElement("Cairns");
				
				// Cairns are POIMarker objects keyed by MarkerInfo.uniqueID, with the Collected
				// flag of a CollectCairn among their children.
				GameObject[] cairns=GameObject.FindGameObjectsWithTag("POIMarker");
			
					for(int n=0;n<cairns.Length;n++){
						xtwSave.WriteStartElement("Cairn");
						xtwSave.WriteElementString("ID",cairns[n].GetComponent<MarkerInfo>().uniqueID);
						xtwSave.WriteElementString("Collected",cairns[n].GetComponentInChildren<CollectCairn>().Collected.ToString(CultureInfo.InvariantCulture));
						
						xtwSave.WriteEndElement();
					}
				
				xtwSave.WriteEndElement();

			// Inventions
			
			xtwSave.WriteStartElement("Inventions");
				// Every invention in the dictionary is written by enum name; LoadGame starts from
				// the initial set and overwrites only the inventions it finds here.
				Dictionary <InventionTypes,Invention> inventions=PlayerInfo.instance.CampingInventionsInfo;
			
				foreach(KeyValuePair<InventionTypes,Invention> pair in inventions){
					
					xtwSave.WriteStartElement("Invention");
					
					xtwSave.WriteElementString("Type",pair.Key.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("UnlockLevel",pair.Value.UnlockLevel.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteElementString("UnderDevelop",pair.Value.UnderDevelop.ToString(CultureInfo.InvariantCulture));
					
					xtwSave.WriteEndElement();
				}
					
			xtwSave.WriteEndElement();
			
			// Recipes
			
			xtwSave.WriteStartElement("Recipes");
			
				// Recipes are stored as enum names; on load they are appended to the player's
				// existing list rather than replacing it.
				List<CraftableItemType> recipes=PlayerInfo.instance.Listcraftingrecipes;
			
				foreach(CraftableItemType itemtype in recipes){
					
					xtwSave.WriteStartElement("Recipe");
				
					xtwSave.WriteElementString("Type",itemtype.ToString(CultureInfo.InvariantCulture));
				
					xtwSave.WriteEndElement();
				}
				
			xtwSave.WriteEndElement();
					
			// ContextualTask
			
			xtwSave.WriteStartElement("ContextualTasks");
			
				// Written in the SortedDictionary's key order; LoadGame rebuilds a
				// SortedDictionary, so order does not depend on the file.
				SortedDictionary<string,bool> CTList=PlayerInfo.instance.ListContextualTask;
			
				foreach(KeyValuePair<string,bool> pair in CTList){
					
					xtwSave.WriteStartElement("Task");
					
					xtwSave.WriteElementString("Name",pair.Key);
					
					xtwSave.WriteElementString("Available",pair.Value.ToString(CultureInfo.InvariantCulture));

					xtwSave.WriteEndElement();
					
				}
					
			xtwSave.WriteEndElement();
			
			// CurrentMarket
			
			xtwSave.WriteElementString("CurrentMarket",GamePlay.instance.CurrentMarketTag.ToString(CultureInfo.InvariantCulture));
					
			// CurrentMarketValues
			
			xtwSave.WriteStartElement("CurrentMarketValues");
			
				// Each market writes one ValueN element per array entry, numbered from zero;
				// LoadGame reads Value0 to Value3, so each array is expected to hold four entries.
				Dictionary<string,int[]>marketvaluesList=GamePlay.instance.CurrentMarketValues;
			
				foreach(KeyValuePair<string,int[]> pair in marketvaluesList){
					
					xtwSave.WriteStartElement("Market");
					
					xtwSave.WriteElementString("Name",pair.Key);
					
					for (int i=0;i<pair.Value.Length;i++)
						xtwSave.WriteElementString("Value"+i.ToString(CultureInfo.InvariantCulture),pair.Value[i].ToString(CultureInfo.InvariantCulture));

					xtwSave.WriteEndElement();
					
				}
					
			xtwSave.WriteEndElement();
					
			// Random generation - RandomNumberGenerator
			
			xtwSave.WriteElementString("SkillSeed",GamePlay.instance.SkillCheckRNGSeed.ToString(CultureInfo.InvariantCulture));
			
			// The three generator seeds are copied back into GamePlay unchanged when a save is
			// applied.
			xtwSave.WriteElementString("ResourceSeed",GamePlay.instance.ResourceCheckRNGSeed.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("PromotionSeed",GamePlay.instance.PromotionCheckRNGSeed.ToString(CultureInfo.InvariantCulture));
			
			// World Area
			
			xtwSave.WriteElementString("CurrentWorldArea",PlayerInfo.instance.CurrentWorldArea.ToString(CultureInfo.InvariantCulture));
			
			// The pool is stored as a list of WorldArea names; ConvertFrom2001to2002 creates this
			// list with a single entry for older files.
			xtwSave.WriteStartElement("WorldAreas");
			
			foreach(WorldArea areainlist in PlayerInfo.instance.WorldAreasPool){
			
				xtwSave.WriteElementString("WorldArea",areainlist.ToString(CultureInfo.InvariantCulture));
			
			}
			
			xtwSave.WriteEndElement();
			
			// Visible gathering sites
			
			xtwSave.WriteStartElement("ListVisibleCave");
			
			// Discovered map features are stored as integer grid points, one x and y pair each;
			// LoadGame reads them into HashSets and merges them into MapManager's collections.
			foreach (Point p in MapManager.instance.ListVisibleCave){
				
				xtwSave.WriteStartElement("Cave");
				
				xtwSave.WriteElementString("PositionX",p.x.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteElementString("PositionY",p.y.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteEndElement();
				
			}
			
			xtwSave.WriteEndElement();
			
			// List visible events
			
			xtwSave.WriteStartElement("ListVisibleEvents");
			
			foreach (Point p in MapManager.instance.ListVisibleEvents){
				
				xtwSave.WriteStartElement("Event");
				
				xtwSave.WriteElementString("PositionX",p.x.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteElementString("PositionY",p.y.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteEndElement();
				
			}
			
			xtwSave.WriteEndElement();
			
			xtwSave.WriteStartElement("ListVisibleEventsActiveQuest");

			foreach (Point p in MapManager.instance.ListVisibleEventsActiveQuest){
				
				xtwSave.WriteStartElement("EventActive");
				
				xtwSave.WriteElementString("PositionX",p.x.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteElementString("PositionY",p.y.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteEndElement();
				
			}
			
			xtwSave.WriteEndElement();
			
			// List visible pois
			
			xtwSave.WriteStartElement("ListVisiblePOIs");
			
			foreach (Point p in MapManager.instance.ListVisiblePOIs){
				
				xtwSave.WriteStartElement("POI");
				
				xtwSave.WriteElementString("PositionX",p.x.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteElementString("PositionY",p.y.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteEndElement();
				
			}
			
			xtwSave.WriteEndElement();
			
			// List visible Ruin
			
			xtwSave.WriteStartElement("ListVisibleRuin");
			
			foreach (Point p in MapManager.instance.ListVisibleRuin){
				
				xtwSave.WriteStartElement("Ruin");
				
				xtwSave.WriteElementString("PositionX",p.x.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteElementString("PositionY",p.y.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteEndElement();
				
			}
			
			xtwSave.WriteEndElement();
			
			// List at towns
			
			xtwSave.WriteStartElement("ListVisibleTowns");
			
			foreach (Point p in MapManager.instance.ListVisibleTowns){
				
				xtwSave.WriteStartElement("Town");
				
				xtwSave.WriteElementString("PositionX",p.x.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteElementString("PositionY",p.y.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteEndElement();
				
			}
			
			xtwSave.WriteEndElement();
			
			xtwSave.WriteStartElement("ListVisibleVillage");
			
			foreach (Point p in MapManager.instance.ListVisibleVillage){
				
				xtwSave.WriteStartElement("Village");
				
				xtwSave.WriteElementString("PositionX",p.x.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteElementString("PositionY",p.y.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteEndElement();
				
			}
			
			xtwSave.WriteEndElement();
			
			xtwSave.WriteStartElement("ListVisibleNativeSettlement");
			
			foreach (Point p in MapManager.instance.ListVisibleNativeSettlement){
				
				xtwSave.WriteStartElement("NativeSettlement");
				
				xtwSave.WriteElementString("PositionX",p.x.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteElementString("PositionY",p.y.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteEndElement();
				
			}
			
			xtwSave.WriteEndElement();
			
			xtwSave.WriteStartElement("ListVisibleMountainPass");
			
			foreach (Point p in MapManager.instance.ListVisibleMountainPass){
				
				xtwSave.WriteStartElement("MountainPass");
				
				xtwSave.WriteElementString("PositionX",p.x.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteElementString("PositionY",p.y.ToString(CultureInfo.InvariantCulture));
				
				xtwSave.WriteEndElement();
				
			}
			
			xtwSave.WriteEndElement();
					
			// AutoCampActivated 
			
			xtwSave.WriteElementString("AutoCampActivated",GamePlay.instance.AutoCampActivated.ToString(CultureInfo.InvariantCulture));
			
			// AutoAllocateMeat
			
			xtwSave.WriteElementString("AutoAllocateMeat",GamePlay.instance.AutoAllocateMeat.ToString(CultureInfo.InvariantCulture));
			
			// TinkeringDisabled
			
			xtwSave.WriteElementString("TinkeringDisabled",CampingSystemGUI.Instance.IsTinkeringDisabled.ToString(CultureInfo.InvariantCulture));
			
			// PortcullisState
			
			bool portcullisopen=false;
			
			// Only the first Portcullis found decides the stored state; on load every Portcullis
			// receives that same state.
			UnityEngine.Object port=FindObjectOfType(typeof(Portcullis));
			
			if(port!=null){
				Portcullis portscript=(Portcullis)port;
				if(portscript.Unlocked){
					portcullisopen=true;
				}
			}
		
			xtwSave.WriteElementString("PortCullisUnlocked",portcullisopen.ToString(CultureInfo.InvariantCulture));
			
			// ElDorado gate open
			
			bool eldoradogateopen=false;
			
			// A scene without a gate is saved as closed, so a load only opens a gate when True was
			// stored.
			GameObject gate=GameObject.FindGameObjectWithTag("ElDoradoGate");
			
			if(gate!=null){
				eldoradogateopen=gate.GetComponent<ElDoradoGate>().open;
			}
			
			xtwSave.WriteElementString("ElDoradoGateUnlocked",eldoradogateopen.ToString(CultureInfo.InvariantCulture));
			
			// The PlayerHorse object must exist and carry PlayerNavMesh, or the save fails at this
			// point.
			xtwSave.WriteElementString("IsInFreeMoveArea",GameObject.FindGameObjectWithTag("PlayerHorse").GetComponent<PlayerNavMesh>().IsInFreeMoveArea.ToString(CultureInfo.InvariantCulture));
			
			// Read from the GamePlay object's component; LoadGame compares it lower-cased with
			// true.
			xtwSave.WriteElementString("IronMan",GameObject.Find("GamePlay").GetComponent<GamePlay>().isIronMan.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("TotalFoodConsumed", PlayerInfo.instance.totalFoodConsumed.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("TotalMedicineConsumed", PlayerInfo.instance.totalMedicineUsed.ToString(CultureInfo.InvariantCulture));
			
			// Difficulty values form one nested group; ConvertFrom2003to2004 builds the same group
			// for older files, and LoadGame hands all eleven values to
			// LoadDifficultyValuesFromSaveNLoad.
			xtwSave.WriteStartElement("Difficulty");
			
			xtwSave.WriteElementString("SelectedDifficultyIndex",OptionsMenu.Instance.selectedDifficultyIndex.ToString());
			
			xtwSave.WriteElementString("CustomMinimumPreset",OptionsMenu.Instance.CustomMinimumPreset);
			
			xtwSave.WriteElementString("SelectedDifficultyPreset",OptionsMenu.Instance.selectedDifficultyPreset);
			
			// bool.ToString writes True or False, which bool.Parse on load accepts.
			xtwSave.WriteElementString("IsCustom",OptionsMenu.Instance.isCustom.ToString());
			
			xtwSave.WriteElementString("WorldResources",OptionsMenu.Instance.worldResources.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("FollowerDamage",OptionsMenu.Instance.followerDamage.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("EnemyDamage",OptionsMenu.Instance.enemyDamage.ToString(CultureInfo.InvariantCulture));
			
			xtwSave.WriteElementString("EnemyCritChance",OptionsMenu.Instance.enemycritChance.ToString());
			
			xtwSave.WriteElementString("EnemyIntelligence",OptionsMenu.Instance.enemyIntelligence.ToString());
			
			xtwSave.WriteElementString("InjuryProbability",OptionsMenu.Instance.injuryProbability.ToString());
			
			xtwSave.WriteElementString("SuddenDeath",OptionsMenu.Instance.suddenDeath.ToString());
			
			xtwSave.WriteEndElement();		
			
			// Each visited trading village is one Market element holding its name; LoadGame
			// replaces tradingvillageVisited with the list.
			xtwSave.WriteStartElement("VisitedMarkets");
			
			//Walk through saved markets
			
			foreach (string market in GamePlay.instance.tradingvillageVisited){
				
				xtwSave.WriteElementString("Market",market);
				
			}
			
			xtwSave.WriteEndElement();
			
			// export minimum difficulty reached
			
			xtwSave.WriteElementString("MinimumDifficultyReached",OptionsMenu.Instance.MinimumDifficultyReached);
			
			// Only names are kept; LoadGame looks each pair up in the rebuilt follower list so the
			// same Follower objects appear in both lists, and names with no match are dropped.
			xtwSave.WriteStartElement("FatallyInjuredFollowers");
			
			List<Follower> ff=CampingSystemGUI.Instance.FatallyinjuredFollowers;
			
			for(int i=0;i<ff.Count;i++){
				xtwSave.WriteStartElement("Follower");
				
				xtwSave.WriteElementString("FirstName",ff[i].followerGivenName);
				
				xtwSave.WriteElementString("LastName",ff[i].followerFamilyName);
				
				xtwSave.WriteEndElement();
			}
			
			xtwSave.WriteEndElement();
			
			// Closes Root; everything above must stay inside it because LoadGame reads every path
			// relative to Root.
			xtwSave.WriteEndElement();
			
			// Close, save file and rename for final upload
			
			xtwSave.Flush();
			
			// The writer must be closed before the file is reopened for reading below, or the read
			// would meet an unflushed or still-open file.
			xtwSave.Close();
			
			#region xmlrename
			
			// The scratch XML is reloaded into a document so that its OuterXml, one string with no
			// added indentation, is what gets encrypted.
			xtrReader=XmlReader.Create(xmlpath);
			
			XmlDocument xtrDoc=new XmlDocument();
			
			xtrDoc.Load(xtrReader);
			
			xtrReader.Close();
			
			// The same encryption that decryptData reverses in PreLoad and LoadGame; both must use
			// the same key, mode and padding.
			string outputxml=encryptData(xtrDoc.OuterXml);
			
			// Overwrites any earlier save at this path; the content is Base64 text, so the UTF-8
			// encoding only wraps ASCII characters.
			File.WriteAllText(path,outputxml,System.Text.Encoding.UTF8);
			
			FileInfo xml=new FileInfo(xmlpath);
			if(xml.Exists){
				// The scratch file is kept only when debugGetXMLWhenSaving is set in the macOS or
				// Windows editor; otherwise it is deleted once the .sav is written.
				if((Application.platform==RuntimePlatform.OSXEditor||Application.platform==RuntimePlatform.WindowsEditor)&&debugGetXMLWhenSaving)
				{
					Debug.LogWarning ("DEBUG ON, LEAVING ORIGINAL XML!");
				}
				else{
					xml.Delete();
				}
			}
			#endregion
			
			#region SaveMap
			
			//Leave MAP for last component to avoid overwriting current files if save map fails
			
			SaveImage image=new SaveImage(GameObject.Find("Map").GetComponent<MapManager>().textureDetailed);
			
			// The map file shares the base name: slot.sav gives slot.map.
			string mappath=path.Substring(0,path.Length-4)+".map";
			
			sSave=File.Open(mappath, FileMode.Create);

			BinaryFormatter bs=new BinaryFormatter();

			// The same binder type is set when deserializing in LoadGame, so SaveImage resolves
			// the same way on both ends.
			bs.Binder=new VersionDeserializationBinder();

			// BinaryFormatter writes the whole SaveImage object graph into the file opened with
			// FileMode.Create, replacing any earlier map.
			bs.Serialize(sSave, image);

			sSave.Close();
			
			#endregion
			
			return true;
			
		} catch (System.Exception ex) {
			// Every failure lands here; open handles are closed before the scratch .xml is
			// deleted, since an open writer would keep the file in use.
			Debug.LogError("Something went wrong - "+ex);
			
			if(xtwSave!=null){
				xtwSave.Close();
			}
			
			if(sSave!=null){
				sSave.Close();
			}
			
			if(xtrReader!=null){
				xtrReader.Close();
			}
			
			#region remove xmlfile
			
			// Cleanup has its own try so that a failed delete only logs and the method still
			// returns false.
			try{
				FileInfo xml=new FileInfo(xmlpath);
				if(xml.Exists){
					xml.Delete();
				}
			}
			catch(Exception){
				Debug.LogError("Couldn't clean up the temporary xml file, something went wrong");
			}
			
			#endregion
			
			return false;
		}
		
	}
	
	#endregion
	
	#endregion
	
	#region Preload
	/// <summary>
	/// Checks that a .sav exists, decrypts, parses and carries the current format, records its
	/// Level in scenename, then runs LoadGame without applying anything so lastInfo is filled.
	/// Returns false for a missing file, any other format, or any exception, including text that is
	/// not valid Base64 or does not decrypt.
	/// </summary>
	private bool PreLoad(string path){
		try {
			FileInfo file=new FileInfo(path);
			
			if(!file.Exists){
				Debug.LogError("Couldn't find file to load");
				return false;
			}
			string forDecryption =File.ReadAllText(path,System.Text.Encoding.UTF8);

			string input=decryptData(forDecryption);

			XmlDocument doc=new XmlDocument();
			
			// With no resolver, the document does not fetch external DTDs or entities referenced
			// in the decrypted text.
			doc.XmlResolver=null;
			
			doc.LoadXml(input);
			
			XmlNodeList rootlist=doc.GetElementsByTagName("Root");
			
			XmlNode root=rootlist.Item(0);
			
			// Reads the Version attribute of the first Root element; a file without it throws and
			// is reported as a failed preload.
			string version=root.Attributes.GetNamedItem("Version").InnerText;
			
			switch(version){
			//This is the only kind of save that Expeditions saves and loads. Everything else is only for backwards compatibility
			case "2.0.0.5":
				break;
			default:
				return false;
			}
			
			// Level is the campaign scene name SaveGame took from GamePlay; TryLoadGame later
			// opens this scene.
			string levelname=doc.GetElementsByTagName("Level")[0].InnerText;
			scenename=levelname;
			return LoadGame(path, false);
		} catch (System.Exception ex) {
			Debug.LogError("Something went wrong preloading the file - "+ex);
			return false;
		}
	}
	
	private bool UpgradeFromXMLToSAV(string path){
		XmlReader xtrReader=null;
		try{
			FileInfo file=new FileInfo(path);
			
			if(!file.Exists){
				Debug.LogError("Couldn't find file to load");
				return false;
			}
			
			string sav=path;
			
			if(sav.EndsWith(".xml")){
				sav=sav.Substring(0,sav.Length-4)+".sav";
			}
			else{
				Debug.LogError("Can't upgrade file, not in a .xml format. Aborted");
				return false;
			}
			
			FileInfo savFile=new FileInfo(sav);
			
			// Refuses when the target .sav already exists, so an existing encrypted save is never
			// overwritten by an upgraded copy.
			if(savFile.Exists){
				Debug.LogError("Already exists a .sav file with the same name, probably due to a save error earlier. Don't upgrade the .xml file while it's there");
				return false;
			}
			
			// The file is read here only to learn its format; each converter reopens it from disk.
			xtrReader=XmlReader.Create(path);
			
			XmlDocument xtrDoc=new XmlDocument();
			
			xtrDoc.Load(xtrReader);
			
			xtrReader.Close();
			
			XmlNodeList rootlist=xtrDoc.GetElementsByTagName("Root");
			
			XmlNode root=rootlist.Item(0);
			
			string version=root.Attributes.GetNamedItem("Version").InnerText;
			
			// Cases fall through the chain by listing every later step explicitly, so adding a new
			// format means appending its converter to each case.
			switch(version){
			case "2.0.0.0":
				ConvertFrom2000to2001(path);
				ConvertFrom2001to2002(path);
				ConvertFrom2002to2003(path);
				ConvertFrom2003to2004(path);
				ConvertFrom2004to2005(path);
				break;
			case "2.0.0.1":
				ConvertFrom2001to2002(path);
				ConvertFrom2002to2003(path);
				ConvertFrom2003to2004(path);
				ConvertFrom2004to2005(path);
				break;
			case "2.0.0.2":
				ConvertFrom2002to2003(path);
				ConvertFrom2003to2004(path);
				ConvertFrom2004to2005(path);
				break;
			case "2.0.0.3":
				ConvertFrom2003to2004(path);
				ConvertFrom2004to2005(path);
				break;
			case "2.0.0.4":
				ConvertFrom2004to2005(path);
				break;
			case "2.0.0.5":
				// A plain file that already claims the current format is rejected and left as it
				// is.
				Debug.LogError("XML File but marked as version 2005, should be encrypted");
				return false;
			default:
				return false;
			}
			
			return true;
		}
		catch(Exception e){
			if(xtrReader!=null){
				xtrReader.Close();
			}
			Debug.LogError("Something went wrong preloading the file - "+e);
			return false;
		}
	}
	
	#endregion
	
	#region Conversion between versions
	
	/// <summary>
	/// If actualLoad is false, the "Load" merely goes through the file and tries to find actualLoad flaws without putting 
	/// any values. This can be used to determine if all values are properly loaded into the save, and can be 
	/// semi-useful for finding errors.
	/// </summary>
	public bool LoadGame(string path, bool actualLoad){
		
		// Works in two phases. First every element is read and parsed into locals, so a missing
		// node or malformed number throws before any game state changes. Then, only when
		// actualLoad is true, those locals are pushed into the live scene singletons; otherwise
		// the method only builds lastInfo for the load screen. The .map file must exist in both
		// modes.
		try {

			FileInfo file=new FileInfo(path);
			
			Debug.Log("A "+path);
		
			if(!file.Exists){
				Debug.Log("B ");
				Debug.LogError("Couldn't find file to load");
				return false;
			}
			
			// Map path formed the same way as in SaveGame, by replacing the last four characters
			// with .map.
			FileInfo map=new FileInfo(path.Substring(0,path.Length-4)+".map");
				
			if(!map.Exists){
				Debug.Log("C ");
				Debug.LogError("Couldn't find map to load");
				return false;
			}
			
			Debug.Log("D "+path.Substring(0,path.Length-4)+".map");
			
			// The file holds Base64 of the encrypted XML; decryptData reverses encryptData.
			string forDecription =File.ReadAllText(path,System.Text.Encoding.UTF8);
	
			string input=decryptData(forDecription);
					
			XmlDocument doc=new  XmlDocument();
			
			doc.XmlResolver=null;
					
			doc.LoadXml(input);
					
			XmlNodeList rootlist=doc.GetElementsByTagName("Root");
					
			XmlNode root=rootlist.Item(0);
				
			string version=root.Attributes.GetNamedItem("Version").InnerText;
				
			// SelectSingleNode returns null for a missing element and reading its InnerText then
			// throws, so every element read in this phase must be present; the converters add
			// those that older formats lack.
			string levelname=doc.GetElementsByTagName("Level")[0].InnerText;
				
			//Basic Stats
				
			string playernamegiven=root.SelectSingleNode("./PlayerFirstName").InnerText;
					
			string playernamefamily=root.SelectSingleNode("./PlayerLastName").InnerText;
					
			string gender=root.SelectSingleNode("./PlayerGender").InnerText;
					
			// int.Parse uses the current culture, but the integers SaveGame writes carry no
			// separators, so they read the same on any locale.
			int savedtactics=int.Parse(root.SelectSingleNode("./Tactics").InnerText);
					
			int saveddiplomacy=int.Parse(root.SelectSingleNode("./Diplomacy").InnerText);
					
			int savedhealing=int.Parse(root.SelectSingleNode("./Healing").InnerText);
					
			int savedleadership=int.Parse(root.SelectSingleNode("./Leadership").InnerText);
					
			int savedsurvival=int.Parse(root.SelectSingleNode("./Survival").InnerText);
					
			int savedscouting=int.Parse(root.SelectSingleNode("./Scouting").InnerText);
	
			int savedvaluables=int.Parse(root.SelectSingleNode("./Valuables").InnerText);
					
			int savedmedicine=int.Parse(root.SelectSingleNode("./Medicine").InnerText);
					
			int savedrations=int.Parse(root.SelectSingleNode("./Rations").InnerText);
					
			int savedequipment=int.Parse(root.SelectSingleNode("./Equipment").InnerText);
					
			int savedmetal=int.Parse(root.SelectSingleNode("./Metal").InnerText);
					
			int savedoil=int.Parse(root.SelectSingleNode("./Oil").InnerText);
					
			int savedrope=int.Parse(root.SelectSingleNode("./Rope").InnerText);
					
			int savedwood=int.Parse(root.SelectSingleNode("./Wood").InnerText);
				
			int savedherbs=int.Parse(root.SelectSingleNode("./Herbs").InnerText);
					
			int savedmeat=int.Parse(root.SelectSingleNode("./Meat").InnerText);
					
			int savedDepositValuables=int.Parse(root.SelectSingleNode("./CurrentDepositValuables").InnerText);
					
			int savedDepositMedicine=int.Parse(root.SelectSingleNode("./CurrentDepositMedicine").InnerText);
					
			int savedDepositRations=int.Parse(root.SelectSingleNode("./CurrentDepositRations").InnerText);
					
			int savedDepositEquipment=int.Parse(root.SelectSingleNode("./CurrentDepositEquipment").InnerText);
					
			int savedcurrentmoves=int.Parse(root.SelectSingleNode("./CurrentMoves").InnerText);
					
			// Floats go through ParseToFloatCultureInvariant, which turns commas into dots and
			// gives 0 with a logged error instead of throwing on bad text.
			float savedplayerpositionx=ParseToFloatCultureInvariant(root.SelectSingleNode("./PlayerPosition/X").InnerText);
			        
			float savedplayerpositiony=ParseToFloatCultureInvariant(root.SelectSingleNode("./PlayerPosition/Y").InnerText);
			        
			float savedplayerpositionz=ParseToFloatCultureInvariant(root.SelectSingleNode("./PlayerPosition/Z").InnerText);
					
			float savedcameratargetx=ParseToFloatCultureInvariant(root.SelectSingleNode("./CameraTargetPosition/X").InnerText);
			        
			float savedcameratargety=ParseToFloatCultureInvariant(root.SelectSingleNode("./CameraTargetPosition/Y").InnerText);
			        
			float savedcameratargetz=ParseToFloatCultureInvariant(root.SelectSingleNode("./CameraTargetPosition/Z").InnerText);
					
			float savedcameraposx=ParseToFloatCultureInvariant(root.SelectSingleNode("./CameraPosition/X").InnerText);
			               
			float savedcameraposy=ParseToFloatCultureInvariant(root.SelectSingleNode("./CameraPosition/Y").InnerText);
			        
			float savedcameraposz=ParseToFloatCultureInvariant(root.SelectSingleNode("./CameraPosition/Z").InnerText);
			        
			float savedcamerarotationx=ParseToFloatCultureInvariant(root.SelectSingleNode("./CameraRotation/X").InnerText);
			        
			float savedcamerarotationy=ParseToFloatCultureInvariant(root.SelectSingleNode("./CameraRotation/Y").InnerText);
			        
			float savedcamerarotationz=ParseToFloatCultureInvariant(root.SelectSingleNode("./CameraRotation/Z").InnerText);
			        
			float savedcamerarotationw=ParseToFloatCultureInvariant(root.SelectSingleNode("./CameraRotation/W").InnerText);
					
			Vector3 playerposition=new Vector3(savedplayerpositionx,savedplayerpositiony,savedplayerpositionz);
					
			Vector3 cameratargetposition=new Vector3(savedcameratargetx,savedcameratargety,savedcameratargetz);
					
			Vector3 camerapostion=new Vector3(savedcameraposx,savedcameraposy,savedcameraposz);
					
			// Component order X, Y, Z, W matches the order in which the camera rotation was
			// written.
			Quaternion camerarotation=new Quaternion(savedcamerarotationx,savedcamerarotationy,savedcamerarotationz,savedcamerarotationw);
	
			int totalxp=int.Parse(root.SelectSingleNode("./XPTotal").InnerText);
					
			int availablexp=int.Parse(root.SelectSingleNode("./XPAvailable").InnerText);
					
			int daysPassed=int.Parse(root.SelectSingleNode("./DaysPassed").InnerText);
					
			List<Goal> goalList=new List<Goal>();
					
			XmlNodeList goals=root.SelectNodes("./Goals/Goal");
						
			// Goals are rebuilt in file order, so the saved ActiveGoalIndex still points at the
			// same goal.
			for(int i=0;i<goals.Count;i++){
							
				string title=goals[i].SelectSingleNode("./Title").InnerText;
							
				string titlees=goals[i].SelectSingleNode("./TitleEs").InnerText;
							
				string titleDE=goals[i].SelectSingleNode("./TitleDE").InnerText;
							
				string titleCustom=goals[i].SelectSingleNode("./TitleCustom").InnerText;
							
				string text=goals[i].SelectSingleNode("./Text").InnerText;
							
				string textes=goals[i].SelectSingleNode("./TextEs").InnerText;
							
				string textDE=goals[i].SelectSingleNode("./TextDE").InnerText;
							
				string textCustom=goals[i].SelectSingleNode("./TextCustom").InnerText;
							
				int deadline=int.Parse(goals[i].SelectSingleNode("./Deadline").InnerText);
						
				string status=goals[i].SelectSingleNode("./Status").InnerText;
							
				string eventTag=goals[i].SelectSingleNode("./EventTag").InnerText;
							
				Goal goal=new Goal(title,titlees,titleDE,titleCustom,
				                   text,textes,textDE,textCustom,status,deadline,eventTag);
				goalList.Add(goal);
			}
					
			// Empty text here means no quest event was active when the save was written.
			string activeGoal=root.SelectSingleNode("./ActiveGoal").InnerText;
	
			// Files upgraded from before this element existed carry -1, added by
			// ConvertFrom2002to2003.
			int activeGoalIndex=int.Parse(root.SelectSingleNode("./ActiveGoalIndex").InnerText);
					
			List<InventoryItemStack> equippedList=new List<InventoryItemStack>();
					
			XmlNodeList equippedItems=root.SelectNodes("./EquippedItems/Item");
					
			for(int i=0;i<equippedItems.Count;i++){
					
				string typeString=equippedItems[i].SelectSingleNode("./Type").InnerText;
						
				int amount=int.Parse(equippedItems[i].SelectSingleNode("./Amount").InnerText);
						
				// Stored text and enum names are both lower-cased, so only letter case may differ;
				// a type name matching no InventoryItemType is dropped silently and the rest of
				// the list still loads.
				foreach(InventoryItemType itemType in Enum.GetValues(typeof(InventoryItemType))){
					if(itemType.ToString(CultureInfo.InvariantCulture).ToLower()==typeString.ToLower()){
								
						InventoryItemStack newStack=new InventoryItemStack(new InventoryItem(itemType),amount);
								
						equippedList.Add(newStack);
								
						break;
					}
				}
						
			}
					
			List<InventoryItemStack> inventoryList=new List<InventoryItemStack>();
					
			XmlNodeList unequippedItems=root.SelectNodes("./UnequippedItems/Item");
					
			for(int i=0;i<unequippedItems.Count;i++){
						
				string typeString=unequippedItems[i].SelectSingleNode("./Type").InnerText;
						
				int amount=int.Parse(unequippedItems[i].SelectSingleNode("./Amount").InnerText);
						
				foreach(InventoryItemType itemType in Enum.GetValues(typeof(InventoryItemType))){
					if(itemType.ToString(CultureInfo.InvariantCulture).ToLower()==typeString.ToLower()){
								
						InventoryItemStack newStack=new InventoryItemStack(new InventoryItem(itemType),amount);
								
						inventoryList.Add(newStack);
								
						break;
					}
				}
			}
					
			List<Follower> followerList=new List<Follower>();
					
			XmlNodeList followers=root.SelectNodes("./Followers/Follower");
					
			// Every follower field is read as raw text and passed to the Follower constructor
			// unchanged, including Null for a missing ranged weapon.
			for(int i=0;i<followers.Count;i++){
				string first=followers[i].SelectSingleNode("./FirstName").InnerText;
						
				string last=followers[i].SelectSingleNode("./LastName").InnerText;
						
				string ethnicity=followers[i].SelectSingleNode("./Ethnicity").InnerText;
						
				string Gender=followers[i].SelectSingleNode("./Gender").InnerText;
						
				string age=followers[i].SelectSingleNode("./Age").InnerText;
						
				string bio=followers[i].SelectSingleNode("./Bio").InnerText;
						
				string bioes=followers[i].SelectSingleNode("./BioEs").InnerText;
						
				string state=followers[i].SelectSingleNode("./State").InnerText;
						
				string injurylevel=followers[i].SelectSingleNode("./InjuryLevel").InnerText;
						
				string injurytype=followers[i].SelectSingleNode("./InjuryType").InnerText;
						
				string type=followers[i].SelectSingleNode("./Type").InnerText;
						
				string rank=followers[i].SelectSingleNode("./Rank").InnerText;
						
				string meleeequipment=followers[i].SelectSingleNode("./EquipmentMelee").InnerText;
						
				string rangedequipment=followers[i].SelectSingleNode("./EquipmentRanged").InnerText;
						
				string armourequipment=followers[i].SelectSingleNode("./EquipmentArmour").InnerText;
						
				string morale=followers[i].SelectSingleNode("./Morale").InnerText;
						
				string portrait=followers[i].SelectSingleNode("./Portrait").InnerText;
						
				string availablesp=followers[i].SelectSingleNode("./AvailableSkillPoints").InnerText;
						
				// SkillAlchemy carries the value SaveGame took from SkillHerbalism.
				string alchemysp=followers[i].SelectSingleNode("./SkillAlchemy").InnerText;
						
				string guardingsp=followers[i].SelectSingleNode("./SkillGuarding").InnerText;
						
				string huntingsp=followers[i].SelectSingleNode("./SkillHunting").InnerText;
						
				string patrollingsp=followers[i].SelectSingleNode("./SkillPatrolling").InnerText;
						
				string tinkeringsp=followers[i].SelectSingleNode("./SkillTinkering").InnerText;
						
				string currentAction=followers[i].SelectSingleNode("./CurrentAction").InnerText;
						
				string taskAssigned=followers[i].SelectSingleNode("./TaskAssigned").InnerText;
						
				string contextualtaskassigned=followers[i].SelectSingleNode("./ContextualTaskAssigned").InnerText;
						
				string selecteditem=followers[i].SelectSingleNode("./SelectedContructionItem").InnerText;
						
				string currentinventionassigned=followers[i].SelectSingleNode("./CurrentInventionAssigned").InnerText;
						
				string meatassigned=followers[i].SelectSingleNode("./MeatAssigned").InnerText;
					
				string rationassigned=followers[i].SelectSingleNode("./RationsAssigned").InnerText;	
						
				string meleeweapon=followers[i].SelectSingleNode("./CurrentMeleeWeapon").InnerText;
						
				string rangedweapon=followers[i].SelectSingleNode("./CurrentRangedWeapon").InnerText;
						
				List<string> traits=new List<string>();
						
				XmlNodeList savedtraits=followers[i].SelectNodes("./Traits/Trait");
						
				for(int j=0;j<savedtraits.Count;j++){
					traits.Add(savedtraits[j].InnerText);
				}
						
				List<string> passives=new List<string>();
						
				XmlNodeList savedpassives=followers[i].SelectNodes("./Passives/Passive");
						
				for(int j=0;j<savedpassives.Count;j++){
					passives.Add(savedpassives[j].InnerText);
				}
						
				// Buried text is passed on as written, True or False.
				string buriedState=followers[i].SelectSingleNode("./Buried").InnerText;
						
				Follower follower=new Follower(first,last,portrait,Gender,
				                               type,rank,ethnicity,traits,
				                               injurylevel,injurytype,age,morale,
				                               bio,meleeequipment,rangedequipment,armourequipment,
				                               availablesp,alchemysp,guardingsp,huntingsp,
				                               patrollingsp,tinkeringsp,currentAction,taskAssigned,
				                               contextualtaskassigned,selecteditem,currentinventionassigned,meatassigned,
				                               rationassigned,passives,meleeweapon,rangedweapon,
				                               state,bioes,buriedState,false);
						
				followerList.Add(follower);
						
			}
					
			// Iron Man
					
			bool isIronMan=false;
			// IronMan is compared lower-cased, so True and true both count; the other flags below
			// compare against the exact text True.
			if(root.SelectSingleNode("./IronMan").InnerText.ToLower()=="true"){isIronMan=true;}
					
			// Totals for food, and medicine
					
			int totalFoodConsumed=int.Parse(root.SelectSingleNode("./TotalFoodConsumed").InnerText);
					
			int totalMedicineConsumed=int.Parse(root.SelectSingleNode("./TotalMedicineConsumed").InnerText);
	
			// Rebuilt keyed by the Doctor text; a repeated Doctor value makes Add throw and the
			// whole load fail.
			Dictionary<string,string> treatmentDict= new Dictionary<string, string>();
					
			XmlNodeList treatmentpairList=root.SelectNodes("./TreatmentDictionary/TreatmentPair");

			for (int i=0;i<treatmentpairList.Count;i++){
						
				string doctor=treatmentpairList[i].SelectSingleNode("./Doctor").InnerText;
						
				string patient=treatmentpairList[i].SelectSingleNode("./Patient").InnerText;
						
				treatmentDict.Add(doctor,patient);
						
			}
					
			// State values are parsed with int.Parse and collected into a new dictionary that
			// replaces FunctionDict when applied.
			Dictionary<string,int> functiondictionary=new Dictionary<string,int>();
					
			XmlNodeList StateDictionaryList=root.SelectNodes("./StateDictionary/Entry");
	
			for(int i=0;i<StateDictionaryList.Count;i++){
				string functionID=StateDictionaryList[i].SelectSingleNode("./ID").InnerText;
						
				int functionValue=int.Parse(StateDictionaryList[i].SelectSingleNode("./Value").InnerText);
						
				functiondictionary.Add(functionID,functionValue);
			}
					
			Dictionary<string, Follower> newFollowerDict=new Dictionary<string, Follower>();
					
			XmlNodeList FollowerDictionaryList=root.SelectNodes("./FollowerDictionary/Entry");
			
			for(int i=0;i<FollowerDictionaryList.Count;i++){
				
				string followerID=FollowerDictionaryList[i].SelectSingleNode("./ID").InnerText;
						
				string followerValueString=FollowerDictionaryList[i].SelectSingleNode("./Value").InnerText;
						
				// Matched by exact full-name text against the followers just rebuilt, so the
				// dictionary points at the same objects as the follower list; the first follower
				// with that name wins and an entry with no match is logged and left out.
				bool followerFound=false;
						
				// perform a match between the saved string and the List of followers held by the Player
						
				for(int j=0;j<followerList.Count;j++){
							
					if(followerList[j].GetFullName()==followerValueString){
						
						newFollowerDict.Add(followerID,followerList[j]);
								
						followerFound=true;
								
						break;
					}
				}
						
				if(!followerFound){
							
					Debug.LogError("Did not find a match for an entry in the followerDictionary");
							
				}
			}
						
			Dictionary<string,bool> eventDict=new Dictionary<string,bool>();
					
			XmlNodeList eventDictList=root.SelectNodes("./Events/Event");
					
			for(int i=0;i<eventDictList.Count;i++){
						
				string eventTag=eventDictList[i].SelectSingleNode("./Tag").InnerText;
						
				string eventActive=eventDictList[i].SelectSingleNode("./Active").InnerText;
						
				bool activeState=false;
						
				// Only the exact text True, as bool.ToString writes it, counts as active.
				if(eventActive=="True"){activeState=true;}
						
				eventDict.Add(eventTag,activeState);
			}
					
			// Names were already reduced to one per object name at save time, so Add does not meet
			// repeats in a file SaveGame wrote.
			Dictionary<string,bool> objectDictionary=new Dictionary<string,bool>();
					
			XmlNodeList objectList=root.SelectNodes("./DynamicObjects/Object");
					
			for(int i=0;i<objectList.Count;i++){
					
				string name=objectList[i].SelectSingleNode("./Name").InnerText;
						
				string enabledState=objectList[i].SelectSingleNode("./Enabled").InnerText;
					
				bool boolstate=false;
						
				if(enabledState=="True"){boolstate=true;}
						
				objectDictionary.Add(name,boolstate);
			}
				
			// Enemy positions are parsed per axis; a missing Position node makes the nested read
			// throw.
			XmlNodeList savedEnemies=root.SelectNodes("./Enemies/Enemy");
					
			Dictionary<string,Vector3> positionDictionary=new Dictionary<string, Vector3>();
					
			for(int i=0;i<savedEnemies.Count;i++){
						
				string name=savedEnemies[i].SelectSingleNode("./Name").InnerText;
	
				XmlNode position=savedEnemies[i].SelectSingleNode("./Position");
						
				Vector3 pos=Vector3.zero;
						
				pos.x=ParseToFloatCultureInvariant(position.SelectSingleNode("./X").InnerText);
						
				pos.y=ParseToFloatCultureInvariant(position.SelectSingleNode("./Y").InnerText);
						
				pos.z=ParseToFloatCultureInvariant(position.SelectSingleNode("./Z").InnerText);
	
				positionDictionary.Add(name,pos);
			}
					
			string tutorialDisabled=root.SelectSingleNode("./TutorialsDisabled").InnerText;
					
			bool tutorialsDisabled=false;
					
			// Exact text comparison, as with the other stored flags.
			if(tutorialDisabled=="True"){tutorialsDisabled=true;}
					
			Dictionary<string,bool> tutorials=new Dictionary<string, bool>();
					
			XmlNodeList tutorialList=root.SelectNodes("./Tutorials/Tutorial");
					
			for(int i=0;i<tutorialList.Count;i++){
					
				string name=tutorialList[i].SelectSingleNode("./Name").InnerText;
					
				string read=tutorialList[i].SelectSingleNode("./Read").InnerText;
					
				bool isRead=false;
						
				if(read=="True"){isRead=true;}
						
				tutorials.Add(name,isRead);
			}
					
			// Pickups are only collected into PickupContainer records here; the applying branch
			// passes them to ItemsNHshoesGenerator.LoadGameInit.
			List<PickupContainer> newPickups=new List<PickupContainer>();
					
			XmlNodeList pickUpList=root.SelectNodes("./Pickups/Pickup");
						
			for(int i=0;i<pickUpList.Count;i++){
						
				string type=pickUpList[i].SelectSingleNode("./Type").InnerText;
						
				float posx=ParseToFloatCultureInvariant(pickUpList[i].SelectSingleNode("./PositionX").InnerText);
						
				float posy=ParseToFloatCultureInvariant(pickUpList[i].SelectSingleNode("./PositionY").InnerText);
						
				float posz=ParseToFloatCultureInvariant(pickUpList[i].SelectSingleNode("./PositionZ").InnerText);
						
				Vector3 position=new Vector3(posx,posy,posz);
						
				float rotx=ParseToFloatCultureInvariant(pickUpList[i].SelectSingleNode("./RotationX").InnerText);
						
				float roty=ParseToFloatCultureInvariant(pickUpList[i].SelectSingleNode("./RotationY").InnerText);
						
				float rotz=ParseToFloatCultureInvariant(pickUpList[i].SelectSingleNode("./RotationZ").InnerText);
						
				Vector3 rotation=new Vector3(rotx,roty,rotz);
						
				PickupContainer container=new PickupContainer(type,position,rotation);
						
				newPickups.Add(container);
						
			}
					
			// Keyed by water-hole ID with the last-collected day as value; a repeated ID would
			// make Add throw.
			Dictionary<int,int> newWaterHoleDict=new Dictionary<int, int>();
					
			XmlNodeList waterHoles=root.SelectNodes("./WaterHoles/WaterHole");
					
			for(int i=0;i<waterHoles.Count;i++){

				int id=int.Parse(waterHoles[i].SelectSingleNode("./ID").InnerText);
						
				int cooldown=int.Parse(waterHoles[i].SelectSingleNode("./Cooldown").InnerText);
						
				newWaterHoleDict.Add(id,cooldown);
			}
					
			Dictionary<string,bool> cairnList=new Dictionary<string, bool>();
					
			XmlNodeList cairns=root.SelectNodes("./Cairns/Cairn");
						
			for(int i=0;i<cairns.Count;i++){
							
				string id=cairns[i].SelectSingleNode("./ID").InnerText;
							
				string collected=cairns[i].SelectSingleNode("./Collected").InnerText;
							
				bool isCollected=false;
							
				if(collected=="True"){isCollected=true;}
							
				cairnList.Add(id,isCollected);
			}
					
			// Create a new dictionary of inventions, load and transform this one
					
			// Inventions
					
			Inventions inventionsLoader=new Inventions();
				
			// Starting from the initial inventions means any invention missing from the file keeps
			// its default unlock level and development flag.
			Dictionary <InventionTypes,Invention> newInventions=inventionsLoader.GetInitialInventions();
					
			XmlNodeList inventionList=root.SelectNodes("./Inventions/Invention");
					
			for(int i=0;i<inventionList.Count;i++){
						
				string type=inventionList[i].SelectSingleNode("./Type").InnerText;
						
				string unlock=inventionList[i].SelectSingleNode("./UnlockLevel").InnerText;
						
				string develop=inventionList[i].SelectSingleNode("./UnderDevelop").InnerText;
						
				InventionTypes key=InventionTypes.None;
						
				Invention invention=null;
						
				foreach (KeyValuePair<InventionTypes,Invention> pair in newInventions){
							
					// Matching is by exact enum name; if nothing matches, key stays None and
					// invention stays null, both are logged and the entry is skipped.
					if (pair.Key.ToString(CultureInfo.InvariantCulture)==type){
								
						key=pair.Key;
								
						invention=pair.Value;
								
						break;
					}	
				}
				if (key==InventionTypes.None){
					Debug.LogError ("Loading error identifying the correct Invention");
				}
						
				bool underdevelop=false;
						
				if(develop=="True"){underdevelop=true;}
						
				// UnlockLevel is parsed even when no invention matched, so a malformed level still
				// fails the load.
				int unlocklevel=int.Parse(unlock);
						
				if(invention!=null){
						
					invention.UnderDevelop=underdevelop;
							
					invention.UnlockLevel=unlocklevel;
				}
				else
				{
							
					Debug.LogError("Never found the corresponding Invention");
							
				}
			}
					
			// Recipes
					
			List<CraftableItemType> recipeList=new List<CraftableItemType>();
					
			XmlNodeList recipes=root.SelectNodes("./Recipes/Recipe");	
					
			for(int i=0;i<recipes.Count;i++){
						
				string itemtype=recipes[i].SelectSingleNode("./Type").InnerText;
						
				// Recipe names must match a CraftableItemType exactly, including case; unmatched
				// names are dropped.
				foreach(CraftableItemType newcraftableitemtype in Enum.GetValues(typeof(CraftableItemType))){
					if(newcraftableitemtype.ToString(CultureInfo.InvariantCulture)==itemtype){
									
						recipeList.Add(newcraftableitemtype);
								
						break;
					}
				}
			}
					
			// ContextualTask
					
			SortedDictionary<string,bool> CTList= new SortedDictionary<string, bool>();
					
			XmlNodeList CTaskList=root.SelectNodes("./ContextualTasks/Task");	
					
			for(int i=0;i<CTaskList.Count;i++){
						
				string Name=CTaskList[i].SelectSingleNode("./Name").InnerText;
						
				string available=CTaskList[i].SelectSingleNode("./Available").InnerText;
						
				bool isAvailable=false;
						
				if(available=="True"){isAvailable=true;}
						
				CTList.Add(Name,isAvailable);
						
			}
					
			// CurrentMarket
					
			string CurrentMarketTag=root.SelectSingleNode("./CurrentMarket").InnerText;
					
			// CurrentMarketValues
					
			Dictionary<string,int[]>marketvaluesList=new Dictionary<string,int[]>();
					
			XmlNodeList catList=root.SelectNodes("./CurrentMarketValues/Market");	
					
			// Each market needs Value0 through Value3; a missing one throws because
			// SelectSingleNode returns null.
			for(int i=0;i<catList.Count;i++){
						
				string categ=catList[i].SelectSingleNode("./Name").InnerText;
						
				string value0=catList[i].SelectSingleNode("./Value0").InnerText;
				string value1=catList[i].SelectSingleNode("./Value1").InnerText;
				string value2=catList[i].SelectSingleNode("./Value2").InnerText;
				string value3=catList[i].SelectSingleNode("./Value3").InnerText;
					
				int value_0=int.Parse(value0);
				int value_1=int.Parse(value1);
				int value_2=int.Parse(value2);
				int value_3=int.Parse(value3);

				// Always a four-slot array, matching the four-slot copy used when the values are
				// applied.
				int[] storedvalues= new int[4] {value_0,value_1,value_2,value_3};
						
				marketvaluesList.Add(categ,storedvalues);
			}
					
			// Random Generation
					
			int skillSeed=int.Parse(root.SelectSingleNode("./SkillSeed").InnerText);
					
			int resourceSeed=int.Parse(root.SelectSingleNode("./ResourceSeed").InnerText);
					
			int promotionSeed=int.Parse(root.SelectSingleNode("./PromotionSeed").InnerText);
					
			// World Area
					
			string currentWorldArea=root.SelectSingleNode("./CurrentWorldArea").InnerText;
					
			// WorldAreasPool
					
			XmlNodeList poolList=root.SelectNodes("./WorldAreas/WorldArea");
					
			// The pool is read into a list of names; the Current World Area is kept as its raw
			// text.
			List<string> newPool=new List<string>();
					
			for(int i=0;i<poolList.Count;i++){
						
				string worlarea=poolList[i].InnerText;
						
				newPool.Add(worlarea);
			}
					
			// Visible gathering sites
					
			HashSet<Point> newListVisibleCave= new HashSet<Point>();
					
			// Each visible-site list is rebuilt as a HashSet of integer Points, so a repeated x
			// and y pair in the file becomes one entry; the other site lists below follow the same
			// pattern.
			XmlNodeList caveList=root.SelectNodes("./ListVisibleCave/Cave");	
				
			for(int i=0;i<caveList.Count;i++){
						
				string x=caveList[i].SelectSingleNode("./PositionX").InnerText;
						
				string y=caveList[i].SelectSingleNode("./PositionY").InnerText;
						
				newListVisibleCave.Add(new Point(int.Parse(x),int.Parse(y)));
			}
					
			// Visible Events
					
			HashSet<Point> newListVisibleEvents= new HashSet<Point>();
					
			XmlNodeList eventList=root.SelectNodes("./ListVisibleEvents/Event");	
			
			for(int i=0;i<eventList.Count;i++){
						
				string x=eventList[i].SelectSingleNode("./PositionX").InnerText;
						
				string y=eventList[i].SelectSingleNode("./PositionY").InnerText;
						
				newListVisibleEvents.Add(new Point(int.Parse(x),int.Parse(y)));
			}
					
			// Visible Active Events
					
			HashSet<Point> newListVisibleEventsActiveQuest= new HashSet<Point>();
					
			XmlNodeList eventActiveList=root.SelectNodes("./ListVisibleEventsActiveQuest/EventActive");	
		
			for(int i=0;i<eventActiveList.Count;i++){
						
				string x=eventActiveList[i].SelectSingleNode("./PositionX").InnerText;
						
				string y=eventActiveList[i].SelectSingleNode("./PositionY").InnerText;
						
				newListVisibleEventsActiveQuest.Add(new Point(int.Parse(x),int.Parse(y)));
			}
					
			// Visible POis
					
			HashSet<Point> newListVisiblePOis= new HashSet<Point>();
					
			XmlNodeList POIList=root.SelectNodes("./ListVisiblePOIs/POI");	

			for(int i=0;i<POIList.Count;i++){
						
				string x=POIList[i].SelectSingleNode("./PositionX").InnerText;
						
				string y=POIList[i].SelectSingleNode("./PositionY").InnerText;
						
				newListVisiblePOis.Add(new Point(int.Parse(x),int.Parse(y)));
			}
					
			HashSet<Point> newListVisibleRuin= new HashSet<Point>();
					
			XmlNodeList ruinList=root.SelectNodes("./ListVisibleRuin/Ruin");	
					
			for(int i=0;i<ruinList.Count;i++){
						
				string x=ruinList[i].SelectSingleNode("./PositionX").InnerText;
						
				string y=ruinList[i].SelectSingleNode("./PositionY").InnerText;
						
				newListVisibleRuin.Add(new Point(int.Parse(x),int.Parse(y)));
			}
					
			// Visible towns
			HashSet<Point> newListVisibleTowns= new HashSet<Point>();
					
			XmlNodeList townList=root.SelectNodes("./ListVisibleTowns/Town");	
				
			for(int i=0;i<townList.Count;i++){
						
				string x=townList[i].SelectSingleNode("./PositionX").InnerText;
						
				string y=townList[i].SelectSingleNode("./PositionY").InnerText;
						
				newListVisibleTowns.Add(new Point(int.Parse(x),int.Parse(y)));
			}
					
			HashSet<Point> newListVisibleVillage= new HashSet<Point>();
					
			XmlNodeList villageList=root.SelectNodes("./ListVisibleVillage/Village");	
					
			for(int i=0;i<villageList.Count;i++){
						
				string x=villageList[i].SelectSingleNode("./PositionX").InnerText;
						
				string y=villageList[i].SelectSingleNode("./PositionY").InnerText;
						
				newListVisibleVillage.Add(new Point(int.Parse(x),int.Parse(y)));
			}
					
			HashSet<Point> newListVisibleNativeSettlement= new HashSet<Point>();
					
			XmlNodeList nativeSettlementList=root.SelectNodes("./ListVisibleNativeSettlement/NativeSettlement");	

			for(int i=0;i<nativeSettlementList.Count;i++){
						
				string x=nativeSettlementList[i].SelectSingleNode("./PositionX").InnerText;
						
				string y=nativeSettlementList[i].SelectSingleNode("./PositionY").InnerText;
						
				newListVisibleNativeSettlement.Add(new Point(int.Parse(x),int.Parse(y)));
			}
					
			HashSet<Point> newListVisibleMountainPass= new HashSet<Point>();
					
			XmlNodeList mountainPassList=root.SelectNodes("./ListVisibleMountainPass/MountainPass");	
					
			for(int i=0;i<mountainPassList.Count;i++){
						
				string x=mountainPassList[i].SelectSingleNode("./PositionX").InnerText;
						
				string y=mountainPassList[i].SelectSingleNode("./PositionY").InnerText;
						
				newListVisibleMountainPass.Add(new Point(int.Parse(x),int.Parse(y)));
			}
					
			// AutoCampActivated
					
			string autocamp=root.SelectSingleNode("./AutoCampActivated").InnerText;
					
			// AutoAllocateMeat 
					
			string autoallocatemeat=root.SelectSingleNode("./AutoAllocateMeat").InnerText;
					
			// TinkeringDisabled
					
			string tinkeringdisabled=root.SelectSingleNode("./TinkeringDisabled").InnerText;
					
			// PortcullisState
					
			string portcullis=root.SelectSingleNode("./PortCullisUnlocked").InnerText;
					
			// Eldoradogate
					
			string eldoradogate=root.SelectSingleNode("./ElDoradoGateUnlocked").InnerText;
					
			// IsInFreeMoveArea
					
			string freemoveArea=root.SelectSingleNode("./IsInFreeMoveArea").InnerText;
					
			// Six flags default to false, and each turns true only for the exact text True.
			bool autoCamp=false;
			bool autoMeat=false;
			bool disableTinkering=false;
			bool unlockPortcullis=false;
			bool openEldorado=false;
			bool freeMovement=false;
					
			if(autocamp=="True"){autoCamp=true;}
			if(autoallocatemeat=="True"){autoMeat=true;}
			if(tinkeringdisabled=="True"){disableTinkering=true;}
			if(portcullis=="True"){unlockPortcullis=true;}
			if(eldoradogate=="True"){openEldorado=true;}
			if(freemoveArea=="True"){freeMovement=true;}
					
			// Difficulty levels
			XmlNode difficulty=root.SelectSingleNode("./Difficulty");
					
			// Read from the nested Difficulty group; files upgraded by ConvertFrom2003to2004 carry
			// the options that were active at upgrade time.
			int savedSelectedDifficultyIndex=int.Parse(difficulty.SelectSingleNode("./SelectedDifficultyIndex").InnerText);

			string savedCustomMinimumPreset=difficulty.SelectSingleNode("./CustomMinimumPreset").InnerText;
							
			string savedSelectedDifficultyPreset=difficulty.SelectSingleNode("./SelectedDifficultyPreset").InnerText;
							
			// bool.Parse accepts True or False in any letter case but throws on any other text,
			// unlike the exact True comparisons above.
			bool savedIsCustom=bool.Parse(difficulty.SelectSingleNode("./IsCustom").InnerText);
							
			float savedWorldResources=ParseToFloatCultureInvariant(difficulty.SelectSingleNode("./WorldResources").InnerText);
							
			float savedFollowerDamage=ParseToFloatCultureInvariant(difficulty.SelectSingleNode("./FollowerDamage").InnerText);
							
			float savedEnemyDamage=ParseToFloatCultureInvariant(difficulty.SelectSingleNode("./EnemyDamage").InnerText);
							
			int savedEnemyCritChance=int.Parse(difficulty.SelectSingleNode("./EnemyCritChance").InnerText);
							
			int savedEnemyIntelligence=int.Parse(difficulty.SelectSingleNode("./EnemyIntelligence").InnerText);
							
			int savedInjuryProbabilility=int.Parse(difficulty.SelectSingleNode("./InjuryProbability").InnerText);
							
			bool savedSuddenDeath=bool.Parse(difficulty.SelectSingleNode("./SuddenDeath").InnerText);
					
			// Visited markets are kept as plain names in file order.
			List<string> savedTradingVillages=new List<string>();
					
			XmlNodeList villagesvisited=root.SelectNodes("./VisitedMarkets/Market");
						
			for(int i=0;i<villagesvisited.Count;i++){
					
				savedTradingVillages.Add(villagesvisited[i].InnerText);
			}
					
			// Stored as text and assigned back to OptionsMenu unchanged when applying.
			string savedminimumDifficultyReached=root.SelectSingleNode("./MinimumDifficultyReached").InnerText;

			List<Follower> savedFatallyInjuredFollowerList=new List<Follower>();

			XmlNodeList fatallyinjuredfollowers=root.SelectNodes("./FatallyInjuredFollowers/Follower");
							
			// Looked up by given plus family name; the first matching follower is added and
			// unmatched entries are dropped without a log.
			for(int i=0;i<fatallyinjuredfollowers.Count;i++){
						
				string first=fatallyinjuredfollowers[i].SelectSingleNode("./FirstName").InnerText;
						
				string last=fatallyinjuredfollowers[i].SelectSingleNode("./LastName").InnerText;
						
				for(int j=0;j<followerList.Count;j++){
							
					if(followerList[j].followerGivenName==first&&followerList[j].followerFamilyName==last)
					{
						savedFatallyInjuredFollowerList.Add(followerList[j]);
								
						break;
					}
				}
						
			}

			// Everything from here on changes live state; a throw partway through leaves the game
			// partly loaded and is reported to the player through PlayerMessage in the catch
			// block.
			if(actualLoad){
						
				//Load variables into the game
						
				Debug.LogError("levelname: "+ levelname);
						
				// Level is the same element PreLoad copied into scenename, so the campaign matches
				// the scene that was opened.
				GamePlay.instance.CurrentCampaign=levelname;
						
				// Iron Man is set on the GamePlay object's component before the rest, and
				// TryAutoSave reads it from GamePlay.instance to pick the save name.
				GameObject.Find("GamePlay").GetComponent<GamePlay>().isIronMan=isIronMan;
		        	
				// Name
		        	
				PlayerInfo.instance.playerNameGiven=playernamegiven;
					
				PlayerInfo.instance.playerNameFamily=playernamefamily;
					
				//Gender
					
				if(gender=="Male"){
					// Any stored gender other than exactly Male becomes Female.
					PlayerInfo.instance.gender=PlayerInfo.playerGender.Male;
				}
				else{
					PlayerInfo.instance.gender=PlayerInfo.playerGender.Female;
				}
					
				// CampingSystemGUI is initialised before followers and treatment links are set,
				// and the treatment step below reads its actualPlayer.
				CampingSystemGUI.Instance.Init();
					
				// Assets
					
				PlayerInfo.instance.resourceValuables=savedvaluables;
				PlayerInfo.instance.resourceMedicine=savedmedicine;
				PlayerInfo.instance.resourceRations=savedrations;
				PlayerInfo.instance.resourceEquipment=savedequipment;
				PlayerInfo.instance.materialMetal=savedmetal;
				PlayerInfo.instance.materialOil=savedoil;
				PlayerInfo.instance.materialRope=savedrope;
				PlayerInfo.instance.materialWood=savedwood;
				PlayerInfo.instance.materialHerbs=savedherbs;
				PlayerInfo.instance.materialMeat=savedmeat;
					
				// Skills
					
				GamePlay.instance.currentDepositValuables=savedDepositValuables;
					
				GamePlay.instance.currentDepositMedicine=savedDepositMedicine;
					
				GamePlay.instance.currentDepositRations=savedDepositRations;
					
				GamePlay.instance.currentDepositEquipment=savedDepositEquipment;
					
				PlayerInfo.instance.skillTactics=savedtactics;
					
				PlayerInfo.instance.skillHealing=savedhealing;
					
				PlayerInfo.instance.skillDiplomacy=saveddiplomacy;
					
				PlayerInfo.instance.skillLeadership=savedleadership;
					
				PlayerInfo.instance.skillSurvival=savedsurvival;
					
				PlayerInfo.instance.skillScouting=savedscouting;
					
				//Followers
					
				PlayerInfo.instance.followerList=followerList;

				// UpdatePlayerStats runs only after the loaded followers are in place.
				PlayerInfo.instance.UpdatePlayerStats();
					
				// SetInitialMoves is set before movesLeft, so the value left in movesLeft is the
				// saved one.
				PlayerInfo.instance.SetInitialMoves=true;
					
				PlayerInfo.instance.movesLeft=savedcurrentmoves;
					
				PlayerInfo.instance.experience=totalxp;
					
				PlayerInfo.instance.experienceAvailable=availablexp;
					
				//Days passed
					
				PlayerInfo.instance.DaysPassed=daysPassed;
					
				// Positions

				if(GameObject.FindGameObjectWithTag("PlayerHorse")==null){
					Debug.LogError("Player is null - how is that possible?");
				}

				// Positions are written straight onto the tagged transforms; the stored camera
				// rotation goes onto the CameraTarget transform.
				GameObject.FindGameObjectWithTag("PlayerHorse").transform.position=playerposition;
					
				GameObject.FindGameObjectWithTag("CameraTarget").transform.position=cameratargetposition;
					
				GameObject.FindGameObjectWithTag("MainCamera").transform.position=camerapostion;
					
				GameObject.FindGameObjectWithTag("CameraTarget").transform.rotation=camerarotation;
					
				// Treatment
					
				foreach(KeyValuePair<string,string>pair in treatmentDict){
						
					// For each stored pair, the follower named by the key and the one named by the
					// value are looked up by given name in the rebuilt list, and the key The
					// Player resolves to CampingSystemGUI's actualPlayer instead. When both are
					// found they are linked to each other and the key-side follower joins
					// listAssignedDoctors; otherwise the pair is logged and skipped.
					bool foundPatient=false;
						
					bool foundDoctor=false;
						
					Follower patient=null;
						
					Follower doctor=null;
						
					if(pair.Key=="The Player"){
							
						patient=CampingSystemGUI.Instance.actualPlayer;
							
						foundPatient=true;
							
					}
						
					// The key check runs first in each iteration, so one follower can fill only
					// one side of a pair.
					foreach (Follower followertocheck in followerList){
						
						if(followertocheck.followerGivenName==pair.Key && !foundPatient){
								
							patient=followertocheck;
								
							foundPatient=true;
						}
						else if(followertocheck.followerGivenName==pair.Value && !foundDoctor){
								
							doctor=followertocheck;
								
							foundDoctor=true;
						}
					}
					if(!foundPatient||!foundDoctor){
						Debug.LogError("Couldn't find either the patient of the doctor when loading");
					}
					else{
							
						patient.PatientAssigned=doctor;
							
						doctor.DoctorAssigned=patient;
							
						CampingSystemGUI.Instance.listAssignedDoctors.Add(patient);
					}
				}
					
				// The goal list is replaced wholesale by the rebuilt one.
				GoalManager manager=GameObject.Find("WorldManager").GetComponent<GoalManager>();
					
				manager.listGoals=goalList;
				
				Debug.Log("activeGoalTag length "+activeGoal.Length);
					
				// Empty ActiveGoal text leaves activeQuestEvent as it already is.
				if(activeGoal.Length>0){
					GamePlay.instance.activeQuestEvent=activeGoal;
				}
					
				// A missing InfoGUI only logs; the selected goal is then not restored but the load
				// carries on.
				if((GameObject.Find("InfoGUI")!=null)){
						
					GameObject.Find("InfoGUI").GetComponent<InfoGUI>().SelectedGoal=activeGoalIndex;
						
				}
				else{
					Debug.LogError("Couldn't find the InfoGUI during load");
				}
					
				// Both item lists are replaced by the rebuilt stacks.
				PlayerInfo.instance.itemsEquippedList=equippedList;
					
				PlayerInfo.instance.itemsInventoryList=inventoryList;
					
				// The whole state dictionary is replaced, so keys present in the scene but absent
				// from the file are gone afterwards.
				GamePlay.instance.FunctionDict=functiondictionary;
					
				// The follower dictionary now points at the same Follower objects as PlayerInfo's
				// follower list.
				GameObject.Find("WorldManager").GetComponent<EventManager>().FollowerDictionary=newFollowerDict;
					
				EventInfo[] events=GameObject.Find("GamePlay").GetComponent<GamePlay>().WorldEvents;

				// Events are matched by tag against the scene's WorldEvents; the first match gets
				// the stored active flag and tags with no match are logged.
				foreach (KeyValuePair<string,bool> pair in eventDict){
						
					bool foundEvent=false;
						
					for (int i=0;i<events.Length;i++){
					
						if (pair.Key==events[i].eventTag){
								
							events[i].active=pair.Value;
								
							foundEvent=true;
								
							break;
						}	
					}
						
					if(!foundEvent){
						Debug.LogError ("Couldn't find event "+pair.Value+" to set activeness on");
					}
				}
					
				// Dynamic objects are matched by GameObject name without stopping at the first
				// hit, so every object sharing a name gets the saved visibility, mirroring how
				// SaveGame kept one entry per name.
				GameObject[] dynamicObjectList=GameObject.FindGameObjectsWithTag("Dynamic");
					
				foreach(KeyValuePair<string,bool> pair in objectDictionary){

					bool foundObject=false;
						
					for(int i=0;i<dynamicObjectList.Length;i++){
							
						if(dynamicObjectList[i].name==pair.Key){

							dynamicObjectList[i].GetComponent<DynamicObject>().SetVisibility(pair.Value);
	
							foundObject=true;
								
						}
					}
						
					if(!foundObject){
						Debug.LogError ("Could not find a match to one of the Dynamic Object settings");
					}
				}
					
				// Enemy positions reuse the same Dynamic list and name matching; every object with
				// that name is moved.
				foreach(KeyValuePair<string,Vector3> pair in positionDictionary){
						
					bool foundEnemy=false;
						
					for(int i=0;i<dynamicObjectList.Length;i++){
							
						if(dynamicObjectList[i].name==pair.Key){
							dynamicObjectList[i].transform.position=pair.Value;
							foundEnemy=true;
						}
					}
					if(!foundEnemy){
						Debug.LogError ("Could not find a match to one of the enemies when assigning positions");
					}
				}

				GameObject[] dropWaterHoles=GameObject.FindGameObjectsWithTag("WaterHole");
					
				// Water holes are matched by SelectingItem ID and the first child's CollectItem
				// gets the stored day through SetWaterHoleFromLoad; IDs with no match are ignored
				// without a log.
				foreach(KeyValuePair<int,int> pair in newWaterHoleDict){
					
					for(int i=0;i<dropWaterHoles.Length;i++){
						
						if(pair.Key==dropWaterHoles[i].GetComponent<SelectingItem>().ID){
							
							dropWaterHoles[i].transform.GetChild(0).GetComponent<CollectItem>().SetWaterHoleFromLoad(pair.Value);
							
						}
					}
				}
					
				GameObject[] markers=GameObject.FindGameObjectsWithTag("POIMarker");
					
				foreach(KeyValuePair<string,bool> pair in cairnList){
						
					bool foundCairn=false;
						
					for(int i=0;i<markers.Length;i++){
							
						// Only collected cairns are touched, by disabling their CollectCairn;
						// uncollected ones keep the scene's default state.
						if(markers[i].GetComponent<MarkerInfo>().uniqueID==pair.Key){
							if(pair.Value){
								markers[i].GetComponentInChildren<CollectCairn>().Disable();
							}
								
							foundCairn=true;
						}
					}
						
					if(!foundCairn){
						Debug.LogError ("Could not find a match to one of the Cairnes");
					}
				}
					
				// The tutorial controller is found on the object named SceneTransitionManager in
				// the newly loaded scene.
				TutorialController tutorialController=GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>();
				
				List<SaveableTutorialSet> tempstore=new List<SaveableTutorialSet>();
						
				foreach(KeyValuePair<string,bool> pair in tutorials){
							
					// Names that do not convert to a known tutorial set come back as Invalid and
					// are left out.
					TutorialSetID setID=tutorialController.ConvertStringToSet(pair.Key);
							
					if(setID!=TutorialSetID.Invalid){
						tempstore.Add(new SaveableTutorialSet(setID,pair.Value));
					}
				}
					
				// Read flags go in through LoadTutorialsFromFile before the global disabled switch
				// is set.
				tutorialController.LoadTutorialsFromFile(tempstore);
					
				tutorialController.disabled=tutorialsDisabled;
			
				// The inventions dictionary built from defaults plus file values replaces the
				// player's.
				PlayerInfo.instance.CampingInventionsInfo=newInventions;
					
				// AddRange appends to the recipes already on the player, so recipes known before
				// loading stay in the list.
				PlayerInfo.instance.Listcraftingrecipes.AddRange(recipeList);
					
				// Marks the camping GUI as already used so it is not treated as a first visit
				// after a load.
				CampingSystemGUI.Instance.FirstTime=false;
					
				// Contextual tasks are replaced by the rebuilt SortedDictionary.
				PlayerInfo.instance.ListContextualTask=CTList;
					
				GamePlay.instance.CurrentMarketTag=CurrentMarketTag;
					
				int[] currentvalues;
					
				foreach (KeyValuePair<string,int[]> pair in marketvaluesList){
						
					// Only markets already present in CurrentMarketValues are updated, by
					// overwriting their existing arrays in place; stored markets unknown to the
					// scene are ignored.
					bool foundMarket=GamePlay.instance.CurrentMarketValues.TryGetValue(pair.Key,out currentvalues);
						
					if(foundMarket){
						
						// The loop has no braces, so its body is the single assignment below,
						// copying slots 0 to 3.
						for (int i=0;i<4;i++)
								
						currentvalues[i]=pair.Value[i];
					}
				}
					
				// Seeds are restored before anything below runs, so later checks start from the
				// saved values.
				GamePlay.instance.SkillCheckRNGSeed=skillSeed;
					
				GamePlay.instance.ResourceCheckRNGSeed=resourceSeed;
					
				GamePlay.instance.PromotionCheckRNGSeed=promotionSeed;
					
				// Visible gathering sites

				foreach (Point p in newListVisibleCave){
					// Loaded points are merged into MapManager's existing collections; points
					// already present are not added twice, and the same merge repeats for each
					// site kind below.
					if(!MapManager.instance.ListVisibleCave.Contains(p)){
						MapManager.instance.ListVisibleCave.Add(p);
					}
				}
					
				// List visible events
					
				foreach (Point p in newListVisibleEvents){
						
					if(!MapManager.instance.ListVisibleEvents.Contains(p)){
							
						MapManager.instance.ListVisibleEvents.Add(p);
							
					}
						
				}
					
				foreach (Point p in newListVisibleEventsActiveQuest)
				{
						
					if(!MapManager.instance.ListVisibleEventsActiveQuest.Contains(p)){
							
						MapManager.instance.ListVisibleEventsActiveQuest.Add(p);
							
					}
						
				}
					
				// List visible pois
					
				foreach (Point p in newListVisiblePOis){
						
					if(!MapManager.instance.ListVisiblePOIs.Contains(p)){
							
						MapManager.instance.ListVisiblePOIs.Add(p);
							
					}
						
				}
					
				// List visible Ruin
					
				foreach (Point p in newListVisibleRuin){
						
					if(!MapManager.instance.ListVisibleRuin.Contains(p)){
							
						MapManager.instance.ListVisibleRuin.Add(p);
							
					}
						
				}
					
				// List at towns
					
				foreach (Point p in newListVisibleTowns){
						
					if(!MapManager.instance.ListVisibleTowns.Contains(p)){
							
						MapManager.instance.ListVisibleTowns.Add(p);
							
					}
						
				}
					
				foreach (Point p in newListVisibleVillage){
						
					if(!MapManager.instance.ListVisibleVillage.Contains(p)){
							
						MapManager.instance.ListVisibleVillage.Add(p);
							
					}
				}
					
				foreach (Point p in newListVisibleNativeSettlement){
						
					if(!MapManager.instance.ListVisibleNativeSettlement.Contains(p)){
							
						MapManager.instance.ListVisibleNativeSettlement.Add(p);
							
					}
				}
					
				foreach (Point p in newListVisibleMountainPass){
						
					if(!MapManager.instance.ListVisibleMountainPass.Contains(p)){
							
						MapManager.instance.ListVisibleMountainPass.Add(p);
							
					}
				}
					
				// AutoAllocateMeat
					
				GamePlay.instance.AutoAllocateMeat=autoMeat;
					
				// AutoCampActivated
					
				GamePlay.instance.AutoCampActivated=autoCamp;
					
				// TinkeringDisabled
					
				CampingSystemGUI.Instance.IsTinkeringDisabled=disableTinkering;
					
				// PortcullisState
			
				UnityEngine.Object[] portcullislist=FindObjectsOfType(typeof(Portcullis));
					
				// Every Portcullis in the scene receives the single stored lock state through
				// ToggleLock.
				foreach(UnityEngine.Object objecttoport in portcullislist){
						
					Portcullis portscript=(Portcullis)objecttoport;
						
					portscript.ToggleLock(unlockPortcullis);
						
				}
					
				// ElDorado gate
					
				if(openEldorado){
						
					// The gate is only ever opened here; stored False leaves it as the scene set
					// it.
					GameObject el= GameObject.FindGameObjectWithTag("ElDoradoGate");
						
					if(el!=null){
						el.GetComponent<ElDoradoGate>().OpenSesame(true);
					}											
				}
					
				// TotalFoodUsed
					
				PlayerInfo.instance.totalFoodConsumed=totalFoodConsumed;
					
				// TotalMedicineUsed
					
				PlayerInfo.instance.totalMedicineUsed=totalMedicineConsumed;
				
				Debug.LogError("isInFreeMoveArea: "+freeMovement);
					
				// IsInFreeMoveArea
					
				GameObject.FindGameObjectWithTag("PlayerHorse").GetComponent<PlayerNavMesh>().IsInFreeMoveArea=freeMovement;

				// Difficulty levels
					
				OptionsMenu.Instance.LoadDifficultyValuesFromSaveNLoad(savedSelectedDifficultyIndex,savedCustomMinimumPreset,savedSelectedDifficultyPreset,savedIsCustom,
				                                                       savedWorldResources,savedFollowerDamage,savedEnemyDamage,savedEnemyCritChance,
				                                                       savedEnemyIntelligence,savedInjuryProbabilility,savedSuddenDeath);

				// The visited-market list is replaced by the one read from the file.
				GamePlay.instance.tradingvillageVisited=savedTradingVillages;
					
				OptionsMenu.Instance.MinimumDifficultyReached=savedminimumDifficultyReached;

				// This list holds the same Follower objects as PlayerInfo's follower list, matched
				// by name earlier.
				CampingSystemGUI.Instance.FatallyinjuredFollowers=savedFatallyInjuredFollowerList;
					
				// The rebuilt pickup records are handed to the ItemsNHshoesGenerator singleton.
				ItemsNHshoesGenerator.instance.LoadGameInit(newPickups, false);
					
				// MAP
					
				SaveImage image=new SaveImage(null);
					
				// The .map beside the .sav is read with the same binder type used when writing it.
				string mappath=path.Substring(0,path.Length-4)+".map";
					
				Stream sLoad=File.Open(mappath, FileMode.Open);
							
				BinaryFormatter bl=new BinaryFormatter();
							
				bl.Binder=new VersionDeserializationBinder();

				// The cast fails if the file holds anything other than a SaveImage, which lands in
				// the catch block.
				image=(SaveImage)bl.Deserialize(sLoad);
							
				sLoad.Close();

				// The discovered texture from the file replaces the map's current detailed
				// texture.
				GameObject.Find("Map").GetComponent<MapManager>().textureDetailed=image.discovered;
					
				// The log path uses the filename field set by TryLoadGame, not the path argument,
				// so that field must already hold the save name when an applying load runs.
				LoadGameLog(saveDirectoryPath+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)+filename+"_GameLog.txt");
					
				return true;
					
			}
			else{
					
				//Load a save profile that appears in the Title Load game screen
					
				_languageHandler=GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
				
				// Language falls back to English; es, de and custom each pick the matching goal
				// title field.
				LanguagesSupported lang=LanguagesSupported.en;
					
				if(OptionsMenu.Instance.CurrentLanguage==LanguagesSupported.es){
				
					lang=LanguagesSupported.es;
				}
				else if(OptionsMenu.Instance.CurrentLanguage==LanguagesSupported.de){
				
					lang=LanguagesSupported.de; 
				}
				else if(OptionsMenu.Instance.CurrentLanguage==LanguagesSupported.custom){

					lang=LanguagesSupported.custom;
				}
				
				// A valid saved index picks the title shown for this save; -1, written by
				// ConvertFrom2002to2003, or any out-of-range index falls back to the last goal.
				// Example: index 2 with five goals shows goal 2, index -1 with five goals shows
				// goal 4, and with no goals the translated No Goals text is shown.
				if(activeGoalIndex>-1&&activeGoalIndex<goalList.Count){
				
					string goalTitle=string.Empty;
						
					switch(lang){
							
					case LanguagesSupported.en:
							
						goalTitle=goalList[activeGoalIndex].GoalTitle;
							
						break;
							
					case LanguagesSupported.es:
							
						goalTitle=goalList[activeGoalIndex].GoalTitleEs;
							
						break;
							
					case LanguagesSupported.de:
							
						goalTitle=goalList[activeGoalIndex].GoalTitleDE;
							
						break;
							
					default://custom
							
						goalTitle=goalList[activeGoalIndex].GoalTitleCustom;
							
						break;
							
					}
					// The preview holds the file name without extension, its last write time and
					// the chosen title; SaveInfo's comparison later orders these rows.
					lastInfo=new SaveInfo(Path.GetFileNameWithoutExtension(path),file.LastWriteTime,goalTitle);
				}
				else if(goalList.Count>0){
						
					string goalTitle=string.Empty;
						
					switch(lang){
							
					case LanguagesSupported.en:
							
						goalTitle=goalList[goalList.Count-1].GoalTitle;
							
						break;
							
					case LanguagesSupported.es:
							
						goalTitle=goalList[goalList.Count-1].GoalTitleEs;
							
						break;
							
					case LanguagesSupported.de:
							
						goalTitle=goalList[goalList.Count-1].GoalTitleDE;
							
						break;
							
					default://custom
							
						goalTitle=goalList[goalList.Count-1].GoalTitleCustom;
							
						break;
							
					}
						
					lastInfo=new SaveInfo(Path.GetFileNameWithoutExtension(path),file.LastWriteTime,goalTitle);
				}
				else{
						
					// No Goals is looked up through the language handler with English as the
					// source text.
					lastInfo=new SaveInfo(Path.GetFileNameWithoutExtension(path),file.LastWriteTime,_languageHandler.ShowTranslation("No Goals",LanguagesSupported.en,false));
				}
					
				return true;
			}
				
		} catch (System.Exception ex) {
			// Only an applying load tells the player; a failed preview just logs, and
			// GetListOfSaveGames then reports the file as corrupt.
			if(actualLoad){
				PlayerMessage.Instance.ShowMessage("Error #0001 - critical loading error. "+ex);
			}
			Debug.LogError("Loading error - "+ex);
			return false;
		}
		
	}
	
	void ConvertFrom2000to2001(string path){
		
		XmlReader xtrReader=XmlReader.Create(path);
		
		XmlDocument xtrDoc=new XmlDocument();
		
		xtrDoc.Load(xtrReader);
		
		xtrReader.Close();
		

		XmlNodeList rootlist=xtrDoc.GetElementsByTagName("Root");
		
		XmlNode nroot=rootlist.Item(0);
		
		XmlNode version=nroot.Attributes.GetNamedItem("Version");
		
		// Setting InnerXml on the attribute replaces its value with the next format string.
		version.InnerXml="2.0.0.1";
		
		// Append nodes of 2001
		
		XmlElement totalfoodconsumed=xtrDoc.CreateElement("TotalFoodConsumed");
		
		totalfoodconsumed.InnerXml="0";
		
		XmlElement totalmedicineconsumed=xtrDoc.CreateElement("TotalMedicineConsumed");
		totalmedicineconsumed.InnerXml="0";
		
		nroot.AppendChild(totalfoodconsumed);
		nroot.AppendChild(totalmedicineconsumed);

		// The document is saved back to the same .xml so the next converter in the chain reads the
		// updated file.
		xtrDoc.Save(path);
	}
	
	void ConvertFrom2001to2002(string path){
		
		XmlReader xtrReader=XmlReader.Create(path);
		
		XmlDocument xtrDoc=new XmlDocument();
		
		xtrDoc.Load(xtrReader);
		
		xtrReader.Close();
		
		XmlNodeList rootlist=xtrDoc.GetElementsByTagName("Root");
		
		XmlNode nroot=rootlist.Item(0);
		
		XmlNode version=nroot.Attributes.GetNamedItem("Version");
		
		version.InnerXml="2.0.0.2";
		
		// Append TitleDe and DE textfields to each existing goal

		XmlNodeList goalsList=nroot.SelectNodes("./Goals/Goal");
		
		Debug.LogWarning("goalsList.Count: "+goalsList.Count);
		
		foreach (XmlNode goalInXml in goalsList){
			
			XmlElement newTitleDE=xtrDoc.CreateElement("TitleDE");
			
			newTitleDE.InnerText=string.Empty;
			
			XmlElement newTitleCus=xtrDoc.CreateElement("TitleCustom");
			
			newTitleCus.InnerText=string.Empty;
			
			XmlElement newTextcus=xtrDoc.CreateElement("TextCustom");
			
			newTextcus.InnerText=string.Empty;
			
			XmlElement newTextDE=xtrDoc.CreateElement("TextDE");
			
			newTextDE.InnerText=string.Empty;
			
			// Child order inside a Goal does not matter, since LoadGame reads each field by name.
			goalInXml.AppendChild(newTitleDE);
			goalInXml.AppendChild(newTitleCus);
			goalInXml.AppendChild(newTextcus);
			goalInXml.AppendChild(newTextDE);
		}
		
		// Add World Area and save it into a persistent list
		
		XmlElement newListofWorldAreas=xtrDoc.CreateElement("WorldAreas");
		
		XmlElement newWorldArea=xtrDoc.CreateElement("WorldArea");
		
		string newWorldAreaValue=string.Empty;
		
		// When CurrentWorldArea is absent, the single WorldArea entry is left as empty text.
		if(nroot.SelectSingleNode("./CurrentWorldArea")!=null){
			
			newWorldAreaValue=nroot.SelectSingleNode("./CurrentWorldArea").InnerText;

		}
		
		newWorldArea.InnerXml=newWorldAreaValue;
		
		nroot.AppendChild(newListofWorldAreas);
		
		newListofWorldAreas.AppendChild(newWorldArea);
		
		xtrDoc.Save(path);
		
	}
	
	/// <summary>
	/// Adds ActiveGoalIndex set to -1, which the load-screen preview answers with the last goal's
	/// title.
	/// </summary>
	void ConvertFrom2002to2003(string path){
		
		Debug.Log ("Upgrading 2002 to 2003");
		
		XmlReader xtrReader=XmlReader.Create(path);
		
		XmlDocument xtrDoc=new XmlDocument();
		
		xtrDoc.Load(xtrReader);
		
		xtrReader.Close();
		
		XmlNodeList rootlist=xtrDoc.GetElementsByTagName("Root");
		
		XmlNode nroot=rootlist.Item(0);
		
		XmlNode version=nroot.Attributes.GetNamedItem("Version");
		
		version.InnerXml="2.0.0.3";

		XmlElement newActivegoalindex=xtrDoc.CreateElement("ActiveGoalIndex");
		newActivegoalindex.InnerXml="-1";
		nroot.AppendChild(newActivegoalindex);
		
		xtrDoc.Save(path);
	}
	
	void ConvertFrom2003to2004(string path){
		 
		Debug.Log ("Upgrading 2003 to 2004");
		
		XmlReader xtrReader=XmlReader.Create(path);
		
		XmlDocument xtrDoc=new XmlDocument();
		
		xtrDoc.Load(xtrReader);
		
		xtrReader.Close();
		
		XmlNodeList rootlist=xtrDoc.GetElementsByTagName("Root");
		
		XmlNode nroot=rootlist.Item(0);
		
		XmlNode version=nroot.Attributes.GetNamedItem("Version");
		
		version.InnerXml="2.0.0.4";
		
		// Each setting is copied from OptionsMenu and written with the same element names SaveGame
		// uses, so LoadGame reads upgraded and new files alike.
		int savedSelectedDifficultyIndex=OptionsMenu.Instance.selectedDifficultyIndex;
		
		string savedCustomMinimumPreset=OptionsMenu.Instance.CustomMinimumPreset;
		
		string savedSelectedDifficultyPreset=OptionsMenu.Instance.selectedDifficultyPreset;
		
		bool savedIsCustom=OptionsMenu.Instance.isCustom;
		
		float savedWorldResources=OptionsMenu.Instance.worldResources;
		
		float savedFollowerDamage=OptionsMenu.Instance.followerDamage;
		
		float savedEnemyDamage=OptionsMenu.Instance.enemyDamage;
		
		int savedEnemyCritChance=OptionsMenu.Instance.enemycritChance;
		
		int savedEnemyIntelligence=OptionsMenu.Instance.enemyIntelligence;
		
		int savedInjuryProbabilility=OptionsMenu.Instance.injuryProbability;
		
		bool savedSuddenDeath=OptionsMenu.Instance.suddenDeath;
		
		XmlElement newSelectedDifficultyIndex=xtrDoc.CreateElement("SelectedDifficultyIndex");
		
		newSelectedDifficultyIndex.InnerText=savedSelectedDifficultyIndex.ToString();
		
		XmlElement newCustomMinimumPreset=xtrDoc.CreateElement("CustomMinimumPreset");
		
		newCustomMinimumPreset.InnerText=savedCustomMinimumPreset.ToString();
		
		XmlElement newSelectedDifficultyPreset=xtrDoc.CreateElement("SelectedDifficultyPreset");
		
		newSelectedDifficultyPreset.InnerText=savedSelectedDifficultyPreset.ToString();
		
		XmlElement newIsCustom=xtrDoc.CreateElement("IsCustom");
		
		newIsCustom.InnerText=savedIsCustom.ToString();
		
		XmlElement newWorldResources=xtrDoc.CreateElement("WorldResources");
		
		newWorldResources.InnerText=savedWorldResources.ToString(CultureInfo.InvariantCulture);
		
		XmlElement newFollowerDamage=xtrDoc.CreateElement("FollowerDamage");
		
		newFollowerDamage.InnerText=savedFollowerDamage.ToString(CultureInfo.InvariantCulture);
		
		XmlElement newEnemyDamage=xtrDoc.CreateElement("EnemyDamage");
		
		newEnemyDamage.InnerText=savedEnemyDamage.ToString(CultureInfo.InvariantCulture);
		
		XmlElement newEnemyCritChance=xtrDoc.CreateElement("EnemyCritChance");
		
		newEnemyCritChance.InnerText=savedEnemyCritChance.ToString(CultureInfo.InvariantCulture);
		
		XmlElement newEnemyIntelligence=xtrDoc.CreateElement("EnemyIntelligence");
		
		newEnemyIntelligence.InnerText=savedEnemyIntelligence.ToString(CultureInfo.InvariantCulture);
		
		XmlElement newInjuryProbability=xtrDoc.CreateElement("InjuryProbability");
		
		newInjuryProbability.InnerText=savedInjuryProbabilility.ToString(CultureInfo.InvariantCulture);
		
		XmlElement newSuddenDeath=xtrDoc.CreateElement("SuddenDeath");
		
		newSuddenDeath.InnerText=savedSuddenDeath.ToString(CultureInfo.InvariantCulture);
		
		XmlElement newdifficulty=xtrDoc.CreateElement("Difficulty");
		
		newdifficulty.AppendChild(newSelectedDifficultyIndex);
		
		newdifficulty.AppendChild(newCustomMinimumPreset);
		
		newdifficulty.AppendChild(newSelectedDifficultyPreset);
		
		newdifficulty.AppendChild(newIsCustom);
		
		newdifficulty.AppendChild(newWorldResources);
		
		newdifficulty.AppendChild(newFollowerDamage);
		
		newdifficulty.AppendChild(newEnemyDamage);
		
		newdifficulty.AppendChild(newEnemyCritChance);
		
		newdifficulty.AppendChild(newEnemyIntelligence);
		
		newdifficulty.AppendChild(newInjuryProbability);
		
		newdifficulty.AppendChild(newSuddenDeath);
		
		nroot.AppendChild(newdifficulty);
		
		
		XmlElement newVisitedMarkets=xtrDoc.CreateElement("VisitedMarkets");
		
		nroot.AppendChild(newVisitedMarkets);
		
		XmlElement newMinimumDifficultyReached=xtrDoc.CreateElement("MinimumDifficultyReached");
		
		// Takes the custom minimum preset when the options are custom, otherwise the selected
		// preset.
		if(OptionsMenu.Instance.isCustom){
			
			newMinimumDifficultyReached.InnerText=savedCustomMinimumPreset;
			
		} 
		else{
			
			newMinimumDifficultyReached.InnerText=savedSelectedDifficultyPreset;
			
		}
		
		nroot.AppendChild(newMinimumDifficultyReached);
		
		XmlElement newFatallyInjuredFollowers=xtrDoc.CreateElement("FatallyInjuredFollowers");
		
		nroot.AppendChild(newFatallyInjuredFollowers);
		
		xtrDoc.Save(path);
	}
	
	void ConvertFrom2004to2005(string path){
	
		Debug.Log ("Upgrading 2004 to 2005");
		
		XmlReader xtrReader=null;
		
		try{
		
			xtrReader=XmlReader.Create(path);

			XmlDocument xtrDoc=new XmlDocument();

			xtrDoc.Load(xtrReader);

			xtrReader.Close();

			XmlNodeList rootlist=xtrDoc.GetElementsByTagName("Root");

			XmlNode nroot=rootlist.Item(0);

			XmlNode version=nroot.Attributes.GetNamedItem("Version");

			version.InnerXml="2.0.0.5";
			
			// Encrypting OuterXml yields the same kind of content SaveGame writes, so PreLoad
			// reads upgraded and new saves alike.
			string input=encryptData(xtrDoc.OuterXml);
			
			string sav=path;
			
			if(sav.EndsWith(".xml")){
				sav=sav.Substring(0,sav.Length-4)+".sav";
			}
			else{
				Debug.LogError("Can't upgrade file, not in a .xml format. Aborted");
			}
			
			// Writes the encrypted text beside the .xml; the name was derived by swapping the .xml
			// ending for .sav.
			File.WriteAllText(sav,input,System.Text.Encoding.UTF8);
			
			// The .xml is deleted only after WriteAllText returns, so a failed write leaves the
			// plain file in place.
			FileInfo xml=new FileInfo(path);
			
			if(xml.Exists){
				xml.Delete();
			}

		}
		
		catch(Exception){
			
			// Closes the reader if the failure happened before it was closed above.
			if(xtrReader!=null){
				xtrReader.Close();}}
		
	}
	
	#endregion
	
	#region XMLHandling
	
	/// <summary>
	/// Builds an element with the new name, copies the node's inner XML and clones each of its
	/// attributes onto it, then inserts it directly before the node under the same parent; the node
	/// itself is left where it is. A node without a parent only logs an error.
	/// </summary>
	void ReplaceNodeName(XmlDocument xmldoc,XmlNode node,string newname){

		XmlNode intermediate=node;
		
		XmlNode xn=xmldoc.CreateElement(newname);
		
		xn.InnerXml=intermediate.InnerXml;
		
		XmlNode parentnode=node.ParentNode;
		
		for (int i=0;i<intermediate.Attributes.Count;i++){
			xn.Attributes.Append((XmlAttribute)intermediate.Attributes[i].Clone());
		}
	
		if(parentnode!=null){
		
			parentnode.InsertBefore(xn,intermediate);
			
		}
		else{
			Debug.LogError ("No parent to renaming node");
		}		
	}
	#endregion
	
	#region FolderManagement
	/// <summary>
	/// Returns true when the folder already exists or was just created; errors such as a denied or
	/// malformed path are logged and give false.
	/// </summary>
	bool CreateFolder(string path){
		try{
			
			// Determine whether the directory exists.
			if (Directory.Exists(path)){
				return true;
			}
			else{
				Directory.CreateDirectory(path);
			}
			return true;
		}
		catch(System.Exception e)
		{
			Debug.LogError("Error creating the save game directory - "+e);
			return false;
		}
	}
	#endregion

	#region Saves	
	/// <summary>
	/// Upgrades every .xml save in the folder first, then lists the folder again so the newly
	/// written .sav files are included. Each .sav is checked by PreLoad and its lastInfo collected;
	/// files that fail are logged and left out. Any exception returns an empty list.
	/// </summary>
	public List<SaveInfo> GetListOfSaveGames(){
		
				try{

					List<SaveInfo> listofsaves=new List<SaveInfo>();
					
					// A folder that cannot be created leads to an empty list with a log.
					bool folderCreated=CreateFolder(saveDirectoryPath);
					
					if(folderCreated){
					
						//Make sure to load all the Xml's first and resave with the latest version
		
						string[] files=Directory.GetFiles(saveDirectoryPath);
				
						for(int i=0;i<files.Length;i++){
					
							if(files[i].EndsWith(".xml")){
					
								// The result is not checked; a file that fails to upgrade keeps
								// its .xml and is tried again on the next listing.
								bool xmlcheck=UpgradeFromXMLToSAV(files[i]);
							}							
						}
							
						//Generate List of info from each save
				
						files=Directory.GetFiles(saveDirectoryPath);
					
						// The directory is read again because the upgrade pass may have written
						// new .sav files.
						for(int i=0;i<files.Length;i++){
						
							if(files[i].EndsWith(".sav")){
						
								// PreLoad also overwrites scenename each time it runs.
								bool success=PreLoad(files[i]);
							
								if(success){
						
									listofsaves.Add(lastInfo);	
								}	
								else{
									Debug.LogError("File "+files[i]+" is corrupt");
								}
							}
						}
				
						listofsaves.Sort(); //Implements version of IComparable contained in SaveInfo
				
						return listofsaves;
					}
					else{
						Debug.LogError("Folder issues");
					
						return listofsaves;
					}
				}
				catch (Exception e){
					Debug.LogError("Couldn't get list of games - "+e);
					return new List<SaveInfo>();
				}
			}

	#endregion

	#region SaveLoad
	#region TrySaveGame
	/// <summary>
	/// Writes the game log, then the save, then reads the new save back through PreLoad as a check;
	/// either failure shows the translated Unsuccessful Save message and returns false, and success
	/// shows Game Saved.
	/// </summary>
	public bool TrySaveGame(string filename){
		
		// The language handler is looked up lazily so saving works even when no preview has set
		// it.
		if(_languageHandler==null){
			
			_languageHandler=GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}
		
		CreateFolder(saveDirectoryPath);

		// The log is written before the save and is not removed if the save then fails.
		SaveGameLog(saveDirectoryPath+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)+filename+"_GameLog.txt");

		bool save=SaveGame(saveDirectoryPath+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)+filename+".sav");
		
		if(!save){
			PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unsuccessful Save",LanguagesSupported.en,false));
			return false;
		}

		// The check decrypts and parses every element again; as a side effect it sets scenename
		// and lastInfo.
		bool confirmsave=PreLoad(saveDirectoryPath+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)+filename+".sav");
		
		if(!confirmsave){
			
			PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unsuccessful Save",LanguagesSupported.en,false));
			
			return false;
		}
		
		PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Game Saved",LanguagesSupported.en,false));
		
		return true;
	}
	
	/// <summary>
	/// Copies each entry of GameLogGUI's EventLogEntries into one EventLogsList document and writes
	/// it indented to p. Entries that cannot be imported are logged and skipped. LoadGameLog reads
	/// this layout back, keying each child by its title attribute.
	/// </summary>
	void SaveGameLog(string p){
		XmlDocument xml = new XmlDocument();
		XmlNode fRootNode = xml.CreateNode(XmlNodeType.Element, "EventLogsList", null); //create main fRootNode
		xml.AppendChild(fRootNode);												  //end create main fRootNode
		// Each entry is a separate XmlDocument, so its root element is imported into this document
		// before it can be appended.
		foreach(string key in GameLogGUI.instance.EventLogEntries.Keys){
			try{
				XmlNode newNode = xml.ImportNode(GameLogGUI.instance.EventLogEntries[key].DocumentElement, true);
				xml["EventLogsList"].AppendChild(newNode);
			}
			catch (Exception e){
				Debug.LogError (e);
			}
		}
		// A null encoding leaves the writer's default encoding in place.
		XmlTextWriter xmlTW = new XmlTextWriter(p, null);
		xmlTW.Formatting = Formatting.Indented;
		xml.Save(xmlTW);
		xmlTW.Flush();
		xmlTW.Close();
	}
	
	#endregion
	
	#region TryAutoSave
	
	/// <summary>
	/// Iron Man games write a single save named after the player, so each autosave replaces it.
	/// Otherwise the three autosave slots are filled in order 1, 2, 3; once all exist the list is
	/// sorted with SaveInfo's comparison and the last entry's slot is written again. Example: with
	/// Autosave 1 and Autosave 3 present, Autosave 2 is written.
	/// </summary>
	public bool TryAutoSave() {
		try {

			CreateFolder(saveDirectoryPath);
		// Iron Man is checked first, so those games never touch the numbered slots.
		if (GamePlay.instance.isIronMan) {
			return TrySaveGame("Iron Man " + PlayerInfo.instance.playerNameGiven + " " + PlayerInfo.instance.playerNameFamily);
		}

		bool has1 = false;
		bool has2 = false;
		bool has3 = false;

		List<SaveInfo> autoSaveList = new List<SaveInfo>();

		string[] files = Directory.GetFiles (saveDirectoryPath);

		for (int i = 0; i < files.Length; i++) {

			// Separate ifs rather than else-ifs, each matching on the end of the file path.
			if (files [i].EndsWith ("Autosave 1.sav")) {

				has1 = true;

				FileInfo info = new FileInfo (files [i]);

				autoSaveList.Add (new SaveInfo ("Autosave 1", info.LastWriteTime, string.Empty));
			}
			if (files [i].EndsWith ("Autosave 2.sav")) {

				has2 = true;

				FileInfo info = new FileInfo (files [i]);

				autoSaveList.Add (new SaveInfo ("Autosave 2", info.LastWriteTime, string.Empty));
			}
			if (files [i].EndsWith ("Autosave 3.sav")) {

				has3 = true;

				FileInfo info = new FileInfo (files [i]);

				autoSaveList.Add (new SaveInfo ("Autosave 3", info.LastWriteTime, string.Empty));
			}
		}

		// The first missing slot is written and the method returns, so slots fill strictly in
		// order.
		if (has1 == false)
			return TrySaveGame ("Autosave 1");

		if (has2 == false)
			return TrySaveGame ("Autosave 2");

		if (has3 == false)
			return TrySaveGame ("Autosave 3");

			// Only reached when all three slots exist, so the list holds at least three entries
			// and the last index is valid.
			autoSaveList.Sort ();

			string name=autoSaveList[autoSaveList.Count-1].filename;

			return TrySaveGame(name);

		}
		catch (System.Exception e){
			Debug.LogError("Couldn't autosave - "+e);

			return false;
		}
	}
	
	#endregion
	
	#region TryLoadGame
	
	/// <summary>
	/// Checks the save with PreLoad, which also sets scenename, then sets LoadingGame, records
	/// filepath and starts the switch to the saved scene. From the title screen the scene name is
	/// handed to BeginGameManager; elsewhere the SceneTransitionManager object is destroyed and the
	/// level loads through the LoadingVideo coroutine when one is tagged, else directly. The game
	/// state itself is not applied here.
	/// </summary>
	public bool TryLoadGame(string filename){
		
		this.filename=filename; //.name used on LoadGameLog
		
		bool validSave=PreLoad(saveDirectoryPath+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)+filename+".sav");
		
		if(validSave){
			
			// Set only after PreLoad succeeds, so a file that fails the check never raises the
			// flag.
			LoadingGame=true;
			
			filepath=saveDirectoryPath+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)+filename+".sav";
			
			// On the title screen BeginGameManager takes the scene name and starts the game
			// itself.
			if(Application.loadedLevelName=="TitleScreen"){
			
				BeginGameManager o=GameObject.Find("BeginGameManager").GetComponent<BeginGameManager>();
				
				o.NextScene=scenename;
				
				o.Beginning=true;
			}
			else{
			
				// The old SceneTransitionManager is destroyed before the load; LoadGame later
				// looks up a fresh one by name for tutorial state.
				if(GameObject.Find("SceneTransitionManager")!=null){
					Destroy(GameObject.Find("SceneTransitionManager"));
				}
				// A tagged LoadingVideo runs the load as a coroutine started on this persistent
				// object.
				if(GameObject.FindGameObjectWithTag("LoadingVideo")!=null){
					StartCoroutine(GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().LoadNewLevel(scenename,false));
				}
				else{
					Application.LoadLevel(scenename);
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Rebuilds GameLogGUI's entries from the _GameLog.txt written by SaveGameLog. Each child of
	/// the root becomes its own XmlDocument keyed by its title attribute; a repeated title is
	/// logged and the later node skipped. A missing file returns without changing the entries, and
	/// any other error is logged.
	/// </summary>
	void LoadGameLog(string path){
		XmlReader xtrReader=null;
		try{
			
			FileInfo file=new FileInfo(path);
			
			if(!file.Exists){
				
				Debug.LogError("Couldn't find file to load");
						
				return;
			}
			xtrReader=XmlReader.Create(path);
			
			XmlDocument xtrDoc=new XmlDocument();
			
			xtrDoc.Load(xtrReader);
			
			xtrReader.Close();
			
			GameLogGUI logIOIngui = GameObject.Find("GameLogGUI").GetComponent<GameLogGUI>();
			// The dictionary is replaced, so entries from the current session are dropped before
			// the file's entries are added.
			logIOIngui.EventLogEntries=new Dictionary<string, XmlDocument>();
			foreach(XmlNode node in xtrDoc.DocumentElement.ChildNodes){
				// A child without a title attribute makes this throw and stops the rebuild at that
				// point.
				string KEY = node.Attributes["title"].Value;
				if(!logIOIngui.EventLogEntries.ContainsKey(KEY)){
					logIOIngui.EventLogEntries.Add(KEY, new XmlDocument());
					XmlNode newNode = GameLogGUI.instance.EventLogEntries[KEY].ImportNode(node, true); //another copy
					GameLogGUI.instance.EventLogEntries[KEY].AppendChild(newNode);
				}
				else{
					Debug.LogError("GameLogGUI.instance.EventLogEntries: key is  already in the dictionary: " + KEY);
				}
			}
		}
		catch(Exception e){
			
			if(xtrReader!=null){
				xtrReader.Close();}
					Debug.LogError("Loading error - "+e);
		}
	}
	#endregion
	
	#region TryDeleteGame
	
	/// <summary>
	/// Deletes the .sav, .map and _GameLog.txt for a save name, in that order. A missing file logs
	/// and returns, so later files stay: with no .sav, neither the map nor the log is removed. A
	/// delete error only logs and moves on to the next file.
	/// </summary>
	public void TryDeleteGame(string filename){
		
		try{
			
			FileInfo file=new FileInfo(saveDirectoryPath+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)+filename+".sav");
			
			if(!file.Exists){
				
				Debug.LogError("Couldn't find file to load");
						
				return;
			}
			
			file.Delete();
		}
		catch {
			Debug.LogError("Couldn't delete the file");
		}
		
		// Each file has its own try, so an error deleting the .sav still lets the map and log be
		// tried.
		try{
						
			FileInfo  map=new FileInfo(saveDirectoryPath+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)+filename+".map");
						
			if(!map.Exists){
				
				Debug.LogError("Couldn't find map to load");
						
				return;
			}
						
			map.Delete();
			
		}
		catch {
			
			Debug.LogError("Couldn't delete the map");
			
		}
		
		try{
			
			FileInfo  log=new FileInfo(saveDirectoryPath+Path.DirectorySeparatorChar.ToString(System.Globalization.CultureInfo.InvariantCulture)+filename+"_GameLog.txt");
			
			if(!log.Exists){
				
				Debug.LogError("Couldn't find log to load");
				
				return;
			}
			
			log.Delete();
			
		}
		catch {
			
			Debug.LogError("Couldn't delete the log");
			
		}
		
	}
	
	#endregion
	
	#endregion
	
	#region Messages
	
	/// <summary>
	/// Clears LoadingGame whenever the title screen finishes loading; other scenes leave it as it
	/// was.
	/// </summary>
	private void OnLevelWasLoaded(int level){
		if(Application.loadedLevelName.Equals("TitleScreen"))
			LoadingGame=false;
	}
	
	#endregion
	
	#region Encryption
	/// <summary>
	/// Accepts both comma and dot decimals: 1,5 and 1.5 both give 1.5. Because every comma becomes
	/// a dot, grouped text such as 1,234.5 becomes 1.234.5, fails and gives 0 with an error logged;
	/// bad text never throws.
	/// </summary>
	public static float ParseToFloatCultureInvariant(string floatString){
		
		string newFloatString=floatString.Replace(',','.');
		
		float returnValue=0;
		
		if(float.TryParse(newFloatString,NumberStyles.Float,CultureInfo.InvariantCulture,out returnValue)){
			return returnValue;
		}
		else{
			Debug.LogError ("Couldn't parse the string "+newFloatString+" to a float");

			return returnValue;
		}
	}
 
	
	/// <summary>
	/// Encrypts the UTF-8 bytes of the text with Rijndael under a fixed key in ECB mode with PKCS7
	/// padding and returns Base64, so the result can be stored as plain text. ECB uses no IV, so
	/// identical input always gives identical output and decryptData needs only the same key, mode
	/// and padding.
	/// </summary>
	public string encryptData(string toEncrypt){
		
		byte []key=System.Text.Encoding.UTF8.GetBytes("SAVE_FILE_KEY_PLACEHOLDER_32BYTE");
		
		byte[] toEncryptArray=System.Text.Encoding.UTF8.GetBytes(toEncrypt);
		
		System.Security.Cryptography.RijndaelManaged rDel = new System.Security.Cryptography.RijndaelManaged();
		
        // 256-bit key -> Key definition offers 256-bit encryption
		
		rDel.Key=key;
		
		// Mode and padding must match decryptData exactly, or decryption fails.
		rDel.Mode=System.Security.Cryptography.CipherMode.ECB;
		
		rDel.Padding=System.Security.Cryptography.PaddingMode.PKCS7; 
 
		System.Security.Cryptography.ICryptoTransform cTransform=rDel.CreateEncryptor();
       
		// PKCS7 pads up to the 16-byte block: 20 input bytes become 32, which Base64 turns into 44
		// characters.
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
       
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	
	}
	
	/// <summary>
	/// Reverses encryptData: Base64 to bytes, decrypt with the same key, mode and padding, then
	/// UTF-8 back to text. Text that is not valid Base64, or bytes whose padding does not check
	/// out, throw; PreLoad and LoadGame catch this and report the file as unreadable.
	/// </summary>
	public string decryptData(string toDecrypt){
		
		byte []key=System.Text.Encoding.UTF8.GetBytes("SAVE_FILE_KEY_PLACEHOLDER_32BYTE");
		
		// Base64 decoding comes first, so a plain .xml passed in by mistake throws here before any
		// decryption.
		byte[] toDecryptArray=Convert.FromBase64String(toDecrypt);
		
		System.Security.Cryptography.RijndaelManaged rDel = new System.Security.Cryptography.RijndaelManaged();
		
        // 256-bit key -> Key definition offers 256-bit encryption
		
		rDel.Key=key;
		
		rDel.Mode=System.Security.Cryptography.CipherMode.ECB;
		
		rDel.Padding=System.Security.Cryptography.PaddingMode.PKCS7; 
 
		System.Security.Cryptography.ICryptoTransform cTransform=rDel.CreateDecryptor();
       
		byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
		
		return System.Text.Encoding.UTF8.GetString(resultArray);
	}
	#endregion
	
	public void Test(){}
}
