/*
 * Interprets one line of developer console text and applies it to the running game through its
 * singleton managers. It reports each outcome through PlayerMessage and usually returns true on
 * success and false otherwise. ParseInput first compares the whole lowercased input against the
 * commands that take no arguments. It then splits the input on single spaces and dispatches on the
 * lowercased first word; each argument-taking branch checks its word count and parses its
 * arguments before acting. The LanguageHandler, EventManager and EventInfoParser references are
 * looked up on first need and cached in fields for later calls, while the constructor's item-name
 * list gates giveitem and SplitCamelCase supplies the event name for playrandom.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Holds no state beyond the item whitelist and three cached scene references, so one instance can
/// serve repeated ParseInput calls; the caches fill on first use and are reused afterwards.
/// </summary>
public class Console {

	/// <summary>
	/// Exact enum names accepted by giveitem; List.Contains compares case-sensitively, so "Torch"
	/// passes but "torch" is rejected, even though the command word itself is matched ignoring
	/// case.
	/// </summary>
	List<string> listKnownItemNames;
	/// <summary>
	/// Found by the EventParser object name the first time playevent or playrandom runs, then
	/// reused; addfollower reads EventInfoParser.instance instead of this field.
	/// </summary>
	private EventInfoParser _eventInfoParser;
	/// <summary>
	/// Filled on first use by liststoredfollowers, playevent or playrandom through FindObjectOfType
	/// and kept for later calls.
	/// </summary>
	private EventManager eventManager;
	/// <summary>
	/// Set at the top of ParseInput while still null, because almost every reply is passed through
	/// its ShowTranslation with English as the language.
	/// </summary>
	private LanguageHandler _languageHandler;
	
	/// <summary>
	/// Lists twelve InventoryItemType values; a value left out here cannot be granted through
	/// giveitem, even though the later enum search would find it.
	/// </summary>
	public Console() 
	{

		listKnownItemNames = new List<string>();
		listKnownItemNames.Add(InventoryItemType.Barricade.ToString());
		listKnownItemNames.Add(InventoryItemType.CaltropTrap.ToString());
		listKnownItemNames.Add(InventoryItemType.Cannonball.ToString());
		listKnownItemNames.Add(InventoryItemType.CrystalOfMictlan.ToString());
		listKnownItemNames.Add(InventoryItemType.FountainOfYouthWater.ToString());
		listKnownItemNames.Add(InventoryItemType.GoldenSpear.ToString());
		listKnownItemNames.Add(InventoryItemType.GutierrezBanner.ToString());
		listKnownItemNames.Add(InventoryItemType.HeirloomMedallion.ToString());
		listKnownItemNames.Add(InventoryItemType.Lantern.ToString());
		listKnownItemNames.Add(InventoryItemType.NetTrap.ToString());
		listKnownItemNames.Add(InventoryItemType.SpikeTrap.ToString());
		listKnownItemNames.Add(InventoryItemType.Torch.ToString());


		
	}

	public bool ParseInput(string input)
	{
		// Resolved before the empty-input check, so the first call of any kind performs the
		// OptionsMenu lookup; later calls reuse the cached component.
		if (_languageHandler == null) _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		if (input == string.Empty)
		{

			// A blank line counts as success and shows no message, so it never produces the
			// unrecognised-input reply.
			return true;

		}
		//All commands not requiring arguments work by comparing the enitre input to 
		//the expect string one by one, and return true to allow the calling script
		//to know the command was entered succesfully.

		if (input.ToLower() == "devmode")  //Test data toggle
		{
			// Flips GamePlay.instance.debug and reports the new state. The comparison covers the
			// whole input, so "devmode on" does not match here; it falls through the word-based
			// commands and ends at the unrecognised-input reply.
			if(!GamePlay.instance.debug)
			{
				GamePlay.instance.debug = true;
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Debug settings enabled", LanguagesSupported.en, false));
			} 
			else 
			{
				GamePlay.instance.debug = false;
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Debug settings disabled", LanguagesSupported.en, false));
			}
			return true;
		}
		
		if (input.ToLower() == "togglehud") 
		{ //toggles Hud drawing
			// Inverts the HUD flag on every entry and shows no message, so entering the command
			// twice restores the original state.
			MainScreenHUD.instance.ToggleHUD = !MainScreenHUD.instance.ToggleHUD;
			return true;
		}
		
		if (input.ToLower() == "illuminati") 
		{
			// The game state is switched to Menu before the GUI state is set to FunctionDictGUI;
			// the int command below writes to GamePlay.instance.FunctionDict.
			GamePlay.instance.SwitchGameState(GamePlay.GameState.Menu);
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.FunctionDictGUI, 0, false);
			return true;
		}
		
		if (input.ToLower() == "liststoredfollowers") 
		{
			// Finds the EventManager if needed, then prints one message per FollowerDictionary
			// entry as key, colon and full name; an empty dictionary prints nothing but still
			// returns true.
			if (eventManager == null) eventManager = (EventManager)UnityEngine.Object.FindObjectOfType(typeof(EventManager));


			foreach (var entry in eventManager.FollowerDictionary) 
			{
                PlayerMessage.Instance.ShowMessage(entry.Key + ": " + entry.Value.GetFullName());
			}
			return true;
		}
		
		if (input.ToLower() == "vontrier") 
		{//free camera control
			// Toggles CameraWorldMap.Instance.panningMode and reports which way it went.
			if (!CameraWorldMap.Instance.panningMode) 
			{
				CameraWorldMap.Instance.panningMode = true;
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Camera pan control enabled", LanguagesSupported.en, false));
			}
			else
			{
				CameraWorldMap.Instance.panningMode = false;
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Camera pan control disabled", LanguagesSupported.en, false));
			}
			return true;
		}
		
		if (input.ToLower() == "tordenskjold") 
		{ //heal all followers
			// Resets each follower in followerList, whatever its state, to injury level 0 and an
			// empty injury type.
			foreach (Follower follower in PlayerInfo.instance.followerList) 
			{
				follower.injuryLevel = 0;
				follower.injuryType = string.Empty;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("All followers restored to full health", LanguagesSupported.en, false));
			return true;
		}
		
		if (input.ToLower() == "thespanishinquisition") 
		{//Smites all followers
			foreach (Follower follower in PlayerInfo.instance.followerList) 
			{
				// Random.Range with int arguments excludes the upper bound, so injury levels run
				// from 1 to 5 and injuryrand from 0 to 4, one value per case below; each follower
				// gets its own independent rolls.
				follower.injuryLevel = UnityEngine.Random.Range(1, 6);
				int injuryrand = UnityEngine.Random.Range(0, 5);
				switch (injuryrand) 
				{
				case 0:
					follower.injuryType = "Lacerations";
					break;
				case 1:
					follower.injuryType = "Bone fracture";
					break;
				case 2:
					follower.injuryType = "Ballistic Trauma";
					break;
				case 3:
					follower.injuryType = "Poisoned";
					break;
				case 4:
					follower.injuryType = "Diseased";
					break;
				}
			}
			// Stats are recomputed once, after every follower has been changed.
			PlayerInfo.instance.UpdatePlayerStats();

			//This is somewhat different from the function with the same name
			//in events.  This function forces the player team back to the
			//world map, where the event function doesn't and has to be done
			//by the event script.
			PlayerInfo.instance.movesLeft = 0;
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Our chief weapon is to injure every one of your followers", LanguagesSupported.en, false));
			return true;
		}
		
		// Everything from here on is for commands with some variation that
		// needs to be interpreted before doing the action, so all of them 
		// return false if the interpretation doesn't work, and return true
		//  when the command does work.
		
		
		string[] words = input.Split(' ');
		// Input is split on single spaces only, so doubled spaces create empty words: "addfollower
		// X" yields three words and fails the two-word check. words[0] always exists because Split
		// returns at least one element.
		if (words[0].ToLower() == "addfollower") 
		{ //Adds a follower to the party. Needs to be given firstname as defined
			//in the follower XML (Case insensitive)
			if (words.Length != 2) { 
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"addFollower  <Follower Name>\"");
				return false; 
			}
			XmlNodeList eventlist;
			// Searches every FollowerAdd element anywhere in the level XML held by
			// EventInfoParser.instance and builds a follower from the first one whose GivenName
			// matches the argument, ignoring case.
			eventlist = EventInfoParser.instance.XmldocLevel.SelectNodes("//FollowerAdd");	
			foreach (XmlNode node in eventlist) 
			{
				if (node["GivenName"].InnerText.ToLower() == words[1].ToLower()) 
				{
					// GivenName, FamilyName, Portrait, Gender, Type, Ethnicity, Trait1 to Trait3,
					// ProficencyMelee, ProficencyRange, Age and Bio are read without null checks,
					// so the node must contain each of them; only Trait4 and Morale may be absent.
					string givenName = node["GivenName"].InnerText;
					string familyName = node["FamilyName"].InnerText;
					// The portrait handle gets "Tiny" appended, so a Portrait of "Guard" becomes
					// "GuardTiny".
					string portraitHandle = node["Portrait"].InnerText + "Tiny";
					// Gender, type and ethnicity start at Male, Amazon and Aztec. Each is replaced
					// only when an enum name matches the XML text exactly, case included, so
					// unmatched text silently keeps the default.
					FollowerGender gender = FollowerGender.Male;
					foreach (FollowerGender type2 in Enum.GetValues(typeof(FollowerGender))) 
					{
						if (type2.ToString() == node["Gender"].InnerText) { gender = type2; }
					}
					FollowerType type = FollowerType.Amazon;
					foreach (FollowerType type2 in Enum.GetValues(typeof(FollowerType))) 
					{
						if (type2.ToString() == node["Type"].InnerText) { type = type2; }
					}
					Ethnicity ethnicity = Ethnicity.Aztec;
					foreach (Ethnicity type2 in Enum.GetValues(typeof(Ethnicity))) 
					{
						if (type2.ToString() == node["Ethnicity"].InnerText) { ethnicity = type2; }
					}
					// Each FollowerTraits value is added at most once if any trait slot names it,
					// so a trait repeated across slots appears once; the sort then orders the list
					// by enum value rather than by slot.
					List<FollowerTraits> traits = new List<FollowerTraits>();
					foreach (FollowerTraits type2 in Enum.GetValues(typeof(FollowerTraits))) 
					{
						if (node["Trait1"].InnerText == type2.ToString()) {
							traits.Add(type2);
						} else if (node["Trait2"].InnerText == type2.ToString()) {
							traits.Add(type2);
						} else if (node["Trait3"].InnerText == type2.ToString()) {
							traits.Add(type2);
						} else if (node["Trait4"] != null && node["Trait4"].InnerText == type2.ToString()) {
							traits.Add(type2);
						}
					}
					traits.Sort();
					List<string> startitems = new List<string>();
					// Every follower starts with a dagger. The melee proficiency adds a second
					// weapon that depends on ethnicity: Spanish followers get the Sword or
					// Pole-arm, all others the Macuahuitl or Spear. Unknown text hits the default
					// case and gives only the dagger.
					switch (node["ProficencyMelee"].InnerText) 
					{
					case "Sword/Maquahuitl":
						startitems.Add("Weapon: Dagger");
						if (ethnicity == Ethnicity.Spanish) {
							startitems.Add("Weapon: Sword");
						} else {
							startitems.Add("Weapon: Macuahuitl");
						}
						break;
					case "Halberd/Spear":
						startitems.Add("Weapon: Dagger");
						if (ethnicity == Ethnicity.Spanish) {
							startitems.Add("Weapon: Pole-arm");
						} else {
							startitems.Add("Weapon: Spear");
						}
						break;
					case "Dagger/Knives":
						startitems.Add("Weapon: Dagger");
						break;
					default:
						startitems.Add("Weapon: Dagger");
						break;
					}
					// The ranged proficiency adds a Bow, or a Rifle for Spanish followers and a
					// Blowgun otherwise; "None" and any unlisted text add nothing, since there is
					// no default case.
					switch (node["ProficencyRange"].InnerText) 
					{
					case "Bow":
						startitems.Add("Weapon: Bow");
						break;
					case "Rifle/Blowgun":
						if (ethnicity == Ethnicity.Spanish) {
							startitems.Add("Weapon: Rifle");
						} else {
							startitems.Add("Weapon: Blowgun");
						}
						break;
                    case "None":
                        break;
					}
					// Scholars and Shamans also get one class-specific entry in the start list.
					if (type == FollowerType.Scholar) {
						startitems.Add("Expose Weakness");
					} else if (type == FollowerType.Shaman) {
						startitems.Add("Poisoned Tip");
					}
					int tempCamp = 0;
					string tempStatus = string.Empty;
					int initAge;
					// A non-numeric Age leaves initAge at 0 because TryParse fails; the parsed age
					// is then passed in the constructor slot filled by initFood.
					int.TryParse(node["Age"].InnerText, out initAge);
					int initFood = initAge;
					int currentMorale;
					// Morale falls back to the player's leadership skill when the element is
					// absent or empty; any other text goes through Int32.Parse, which throws a
					// FormatException if it is not a whole number.
					currentMorale = (node["Morale"] == null || node["Morale"].InnerText == string.Empty) ? PlayerInfo.instance.skillLeadership : Int32.Parse(node["Morale"].InnerText);
					string NativeBio = node["Bio"].InnerText;
					string SpanishBio = "Spanish bio (Is this a follower added with the console?)";
					Follower follower = new Follower(givenName, familyName, portraitHandle, gender, type, ethnicity, traits, startitems, tempCamp, tempStatus, initFood, currentMorale, NativeBio, SpanishBio, false);
					// Rejects a second follower with the same given name, whatever that follower's
					// state; only exact, case-sensitive equality with the XML's GivenName counts
					// as a duplicate.
					foreach (Follower item in PlayerInfo.instance.followerList) 
					{
						if (follower.followerGivenName == item.followerGivenName) 
						{
                            PlayerMessage.Instance.ShowMessage(follower.followerGivenName + " is already in your party - cloning wasn't invented in 1518!");
							return false;
						}
					}
					// Reached only when no duplicate exists; the new follower is appended to the
					// end of followerList.
					PlayerInfo.instance.followerList.Add(follower);
                    PlayerMessage.Instance.ShowMessage(follower.GetFullName() + " added to your party");
					return true;
				}
			}
            // Reached when no FollowerAdd node has a matching GivenName, including when the level
            // XML has none at all.
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Follower not found", LanguagesSupported.en, false));
			return false;
		}
		
		
		if (words[0].ToLower() == "int") 
		{//This function is supposed to allow setting of integers in the
		 //function dictionary used for debugging.  Nothing should
		 //be checking the FunctionDict at runtime, otherwise
		 //this would function as a debugging cheat.
		 //
		 //This should not be given words that come from pulldown menus
			if (words.Length != 3) 
			{ 
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"int <VariableName> <Number>\"");
				return false;
			}
			int resultus;
			// The key is stored exactly as typed, so "int Foo 5" and "int foo 5" create two
			// separate entries; an existing key is overwritten and a new one is added.
			if (Int32.TryParse(words[2], out resultus)) 
			{
				if (GamePlay.instance.FunctionDict.ContainsKey(words[1])) 
				{
					GamePlay.instance.FunctionDict[words[1]] = resultus;
                    PlayerMessage.Instance.ShowMessage("Variable \"" + words[1] + "\"" + _languageHandler.ShowTranslation(" in variable dictionary set to", LanguagesSupported.en, false) + resultus.ToString());
					return true;
				}
				GamePlay.instance.FunctionDict.Add(words[1], resultus);
                PlayerMessage.Instance.ShowMessage("\"" + words[1] + "\"" + _languageHandler.ShowTranslation("added to variable dictionary with the value ", LanguagesSupported.en, false) + resultus.ToString());
				return true;
				
			} 
			else 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"int <VariableName> <Number>\"");
				return false;
			}
		}
		
		
		if (words[0].ToLower() == "addevent") 
		{ //Re-enables an event that has been marked as inactive in the XML.
			if (words.Length != 2) 
			{ 
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"AddEvent <EventTag>\"");
				return false;
			}
			// Scans GamePlay.instance.WorldEvents for the first tag equal to the argument,
			// ignoring case. If that event's object has a DynamicObject it is made to Appear
			// before the event is flagged active. Only the first match is changed.
			foreach (EventInfo eventinfo in GamePlay.instance.WorldEvents) 
			{
				if (eventinfo.eventTag.ToLower() == words[1].ToLower()) 
				{
					if (eventinfo.gameObject.GetComponent<DynamicObject>() != null) 
					{
						eventinfo.gameObject.GetComponent<DynamicObject>().Appear(); 
					}
					eventinfo.active = true;
                    PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Event ", LanguagesSupported.en, false) + words[1] + _languageHandler.ShowTranslation(" enabled on world map", LanguagesSupported.en, false));
					return true;
				} 
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("No event with the tag", LanguagesSupported.en, false) + " " + "\"" + words[1] + "\"" + _languageHandler.ShowTranslation(" was found", LanguagesSupported.en, false));
			return false;
		}
		
		if (words[0].ToLower() == "objectsappear") 
		{ //Sets all dynamic objects with the given name visible
			if (words.Length < 2) { PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"ObjectsAppear <ObjectName>\""); return false; }
			GameObject[] Objects;
			// Finds every object tagged Dynamic and calls Appear on each whose name matches
			// ignoring case, so several objects sharing a name all change; each matching object is
			// expected to carry a DynamicObject. Words after the second are ignored.
			Objects =  GameObject.FindGameObjectsWithTag("Dynamic");
			bool found_object = false;
			foreach (GameObject Dyn_Object in Objects) 
			{
				if (Dyn_Object.name.ToLower() == words[1].ToLower()) 
				{
					Dyn_Object.GetComponent<DynamicObject>().Appear();
					found_object = true;
				}
			}
			if (found_object == true) 
			{ 
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("All objects with name", LanguagesSupported.en, false) + "\"" + words[1] + "\"" + _languageHandler.ShowTranslation(" enabled on world map", LanguagesSupported.en, false));
				return true;
            }
            else { 
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("No objects with the name", LanguagesSupported.en, false) + " " + "\"" + words[1] + "\"" + _languageHandler.ShowTranslation(" were found", LanguagesSupported.en, false));
				return false;
            }
		}
		
		if (words[0].ToLower() == "objectsdisappear") 
		{ //Sets all dynamic objects with the given name invisible
			if (words.Length < 2) { PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"ObjectsDisappear <ObjectName>\""); return false; }
			GameObject[] Objects;
			Objects =  GameObject.FindGameObjectsWithTag("Dynamic");
			// Works like objectsappear but calls Disappear; found_object becomes true after any
			// match and selects which reply is shown.
			bool found_object = false;
 			foreach (GameObject Dyn_Object in Objects) 
			{
				if (Dyn_Object.name.ToLower() == words[1].ToLower()) 
				{
					Dyn_Object.GetComponent<DynamicObject>().Disappear();
					found_object = true;
				}
			}			
			if (found_object == true) 
			{ 
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("All objects with name", LanguagesSupported.en, false) + " " + "\"" + words[1] + "\"" + _languageHandler.ShowTranslation(" disabled on world map", LanguagesSupported.en, false));
				return true;
            }
            else { 
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("No objects with the name", LanguagesSupported.en, false) + " " + "\"" + words[1] + "\"" + _languageHandler.ShowTranslation(" were found", LanguagesSupported.en, false));
				return false;
            }
		}
			
		if (words[0].ToLower() == "playevent") 
		{//Plays a nonrandom event that is in the current location XML from events
		//menu.  This function searches the XML for the event to plays explicit
		//tag.
			if (words.Length < 2) { PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"PlayEvent <EventTag>\""); return false; }
			
			// Each reference is looked up only while still null; the parser supplies the
			// location's event XML and the manager runs the event.
			if (_eventInfoParser == null) _eventInfoParser = GameObject.Find("EventParser").GetComponent<EventInfoParser>();
			if (eventManager == null) eventManager = (EventManager)UnityEngine.Object.FindObjectOfType(typeof(EventManager));

			XmlNodeList eventlist;
			eventlist = (XmlNodeList)_eventInfoParser.EventsList;
			foreach (XmlNode node in eventlist) 
			{
				// Tags are stored with an "Event: " prefix and compared exactly, so "playevent
				// Ambush" matches only the attribute "Event: Ambush" with the same capitalisation.
				if ("Event: " + words[1] == node.Attributes["tag"].InnerText) 
				{
					// The player enters the on-event action state and the dialogue GUI opens with
					// the event's Name before the manager is configured with the name, typed tag,
					// limits and node and then started.
					GamePlay.instance.SwitchPlayerActionState(GamePlay.PlayerActionState.IsOnEvent);
					GamePlay.instance.ActivateDialogueGUI(node["Name"].InnerText);
					// Each limit is 0 when its element is empty and otherwise converted with
					// Convert.ToInt32; the elements must exist. The array keeps the order MaxEq,
					// MaxVal, MaxRat, MaxMed.
					int tempmaxeq = node["MaxEq"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(node["MaxEq"].InnerText);
					int tempmaxval = node["MaxVal"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(node["MaxVal"].InnerText);
					int tempmaxrat = node["MaxRat"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(node["MaxRat"].InnerText);
					int tempmaxmed = node["MaxMed"].InnerText == string.Empty ? 0 : System.Convert.ToInt32(node["MaxMed"].InnerText);
					int[] tempmax = new int[] {tempmaxeq, tempmaxval, tempmaxrat, tempmaxmed};
					eventManager.SetEventProperties(node["Name"].InnerText, words[1], tempmax, node);
					eventManager.StartEvent();
					return true;
				}
			}
            PlayerMessage.Instance.ShowMessage("Couldn't find event \"" + words[1] + "\"");
		}
		
		if (words[0].ToLower() == "playrandom") 
		{//Plays a random event from the current location's random events,
		//given its tag.
			if (words.Length < 2) { PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"PlayRandom <EventTag>\""); return false; }
			
			if (_eventInfoParser == null) _eventInfoParser = GameObject.Find("EventParser").GetComponent<EventInfoParser>();
			if (eventManager == null) eventManager = (EventManager)UnityEngine.Object.FindObjectOfType(typeof(EventManager));

			// No lookup happens here. The typed tag, its SplitCamelCase form as the name, four
			// zero limits and the whole random-event list go straight to the manager, and
			// StartEvent is called with true. The command returns true whether or not the tag
			// exists in that list.
			eventManager.SetEventProperties(SplitCamelCase(words[1]), words[1], new int[4], _eventInfoParser.EventsListRandoms);
			eventManager.StartEvent(true);
			return true;
		}
		
		if (words[0].ToLower() == "smite") 
		{ //applys an injury to a given follower.  Needs to be given their 
			//given name.
			if (words.Length < 2) { PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"Smite <GivenName>\""); return false; }
			// Only the first follower whose given name matches ignoring case is injured. It gets
			// the same 1 to 5 level and five injury types as thespanishinquisition, and stats are
			// refreshed before returning.
			foreach (Follower follower in PlayerInfo.instance.followerList) 
			{
				if (follower.followerGivenName.ToLower() == words[1].ToLower()) 
				{
					follower.injuryLevel = UnityEngine.Random.Range(1, 6);
					int injuryrand = UnityEngine.Random.Range(0, 5);
					switch (injuryrand) 
					{
					case 0:
						follower.injuryType = "Lacerations";
						break;
					case 1:
						follower.injuryType = "Bone fracture";
						break;
					case 2:
						follower.injuryType = "Ballistic Trauma";
						break;
					case 3:
						follower.injuryType = "Poisoned";
						break;
					case 4:
						follower.injuryType = "Diseased";
						break;
					}
                    PlayerMessage.Instance.ShowMessage(follower.GetFullName() + _languageHandler.ShowTranslation(" has been given an injury", LanguagesSupported.en, false));
					PlayerInfo.instance.UpdatePlayerStats();
					return true;
				}
            }
            PlayerInfo.instance.UpdatePlayerStats();
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("No follower with the given name", LanguagesSupported.en, false) + " \"" + words[1] + "\"" + _languageHandler.ShowTranslation(" could be found", LanguagesSupported.en, false));
			return false;
		}
		
		if (words[0].ToLower() == "setmorale") 
		{//sets a given followers morale to a given value.  Needs to be
		//given their given name.
			
			if (words.Length == 3) 
			{
				int tempmorale = 0;
				if (Int32.TryParse(words[2], out tempmorale)) 
				{
					foreach (Follower follower in PlayerInfo.instance.followerList) 
					{
						if (follower.followerGivenName.ToLower() == words[1].ToLower()) 
						{
							follower.followerMorale = tempmorale;
                            PlayerMessage.Instance.ShowMessage(follower.followerGivenName + "'s morale has been set to " + words[2].ToString());
							return true;
						}
					}
                    PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("No follower with the given name", LanguagesSupported.en, false) + " " + "\"" + words[1] + "\"" + _languageHandler.ShowTranslation(" could not be found", LanguagesSupported.en, false));
					return false;
                }
                else { 
                    PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"SetMorale <GivenName> (<Number>)\"");
					return false;
                }
            }
            else {
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"SetMorale <GivenName> (<Number>)\"");
				return false;
            }
			
		}
		
		if (words[0].ToLower() == "giveitem") 
		{ //gives the player item of given name as defined in InventoryItemType,
		//and of a given quantity (only applied to non-unique items)
			if (words.Length != 2 && words.Length != 3) 
			{ 
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveItem <ItemName> (<Number>)\"");
				return false;
			}
			// The whitelist check is case-sensitive, and the enum search below also compares exact
			// names, so the argument must match an InventoryItemType name exactly.
			if (listKnownItemNames.Contains(words[1])) 
			{
				if (words.Length == 3) 
				{
					int itemquantity;
					// A quantity that fails to parse rejects the whole command; a parsed value,
					// including 0 or a negative, is passed to GiveItem unchanged.
					if (Int32.TryParse(words[2], out itemquantity) != true) 
					{
                        PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveItem <ItemName> (<Number>)\"");
						return false;
					} 
					else 
					{
						foreach (InventoryItemType type2 in Enum.GetValues(typeof(InventoryItemType))) 
						{
							if (type2.ToString() == words[1]) 
							{
								PlayerInfo.instance.GiveItem(new InventoryItem(type2), itemquantity);
							}
						}
					}
				} 
				else 
				{
					// Without a quantity, the single-argument GiveItem overload is used.
					foreach (InventoryItemType type2 in Enum.GetValues(typeof(InventoryItemType))) 
					{
						if (type2.ToString() == words[1]) 
						{
							PlayerInfo.instance.GiveItem(new InventoryItem(type2));
						}
					}
				}
				// Returns true once the name is on the whitelist, with no message from this
				// method.
				return true;
			}
			else 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecogniseditemname", LanguagesSupported.en, false));
				return false;
			}
		}
		
		if (words[0].ToLower() == "givevaluables") 
		{ //gives the player valuables summing to a given quantity
			if (words.Length != 2) 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveValuables <Number>\"");
				return false;
			}
			int itemquantity;
			// TryParse accepts a leading sign, so "givevaluables -5" passes -5 to UpdateValuables.
			// The rations, medicine, equipment, wood, metal, rope, oil, meat and herbs commands
			// follow the same pattern with their own update method and no reply on success.
			if (Int32.TryParse(words[1], out itemquantity) == true) 
			{
				PlayerInfo.instance.UpdateValuables(itemquantity);
				return true;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + " \"GiveValuables <Number>\"");
			return false;
		} 
		
		if (words[0].ToLower() == "giverations") 
		{//gives the player rations summing to a given quantity
			if (words.Length != 2) 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveRations <Number>\"");
				return false;
			}
			int itemquantity;
			if (Int32.TryParse(words[1], out itemquantity) == true) 
			{
				PlayerInfo.instance.UpdateRations(itemquantity);
				return true;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveRations <Number>\"");
			return false;
		} 
		
		
		if (words[0].ToLower() == "givemedicine") 
		{//gives the player medicine summing to a given quantity
			if (words.Length != 2) 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveMedicine <Number>\"");
				return false;
			}
			int itemquantity;
			if (Int32.TryParse(words[1], out itemquantity) == true) 
			{
				PlayerInfo.instance.UpdateMedicine(itemquantity);
				return true;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveMedicine <Number>\"");
			return false;
		} 
		
		if (words[0].ToLower() == "giveequipment") 
		{//gives the player equipment summing to a given quantity
			if (words.Length != 2) 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveEquipment <Number>\"");
				return false;
			}
			int itemquantity;
			if (Int32.TryParse(words[1], out itemquantity) == true) 
			{
				PlayerInfo.instance.UpdateEquipment(itemquantity);
				return true;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveEquipment <Number>\"");
			return false;
		} 
		
		if (words[0].ToLower() == "givewood") 
		{//gives the player wood summing to a given quantity
			if (words.Length != 2) 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveWood <Number>\"");
				return false;
			}
			int itemquantity;
			if (Int32.TryParse(words[1], out itemquantity) == true) 
			{
				PlayerInfo.instance.UpdateWood(itemquantity);
				return true;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveWood <Number>\"");
			return false;
		} 
		
		if (words[0].ToLower() == "givemetal") 
		{//gives the player metal summing to a given quantity
			if (words.Length != 2) 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveMetal <Number>\"");
				return false;
			}
			int itemquantity;
			if (Int32.TryParse(words[1], out itemquantity) == true) 
			{
				PlayerInfo.instance.UpdateMetal(itemquantity);
				return true;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveMetal <Number>\"");
			return false;
		}
		
		if (words[0].ToLower() == "giverope") 
		{//gives the player rope summing to a given quantity
			if (words.Length != 2) 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveRope <Number>\"");
				return false;
			}
			int itemquantity;
			if (Int32.TryParse(words[1], out itemquantity) == true) 
			{
				PlayerInfo.instance.UpdateRope(itemquantity);
				return true;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveRope <Number>\"");
			return false;
		}
		
		if (words[0].ToLower() == "giveoil") 
		{//gives the player oil summing to a given quantity
			if (words.Length != 2) 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveOil <Number>\"");
				return false;
			}
			int itemquantity;
			if (Int32.TryParse(words[1], out itemquantity) == true) 
			{
				PlayerInfo.instance.UpdateOil(itemquantity);
				return true;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveOil <Number>\"");
			return false;
		}
		
		if (words[0].ToLower() == "giverecipe") 
		{//gives the player a recipie
			if (words.Length < 2) { PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveRecipe <RecipeName>\""); return false; }
			// Recipe names are matched against CraftableItemType ignoring case, and the first
			// match is handed to GiveRecipe.
			foreach (CraftableItemType itemtype in Enum.GetValues(typeof(CraftableItemType))) 
			{
				if (itemtype.ToString().ToLower() == words[1].ToLower()) 
				{
					PlayerInfo.instance.GiveRecipe(itemtype);
					return true;
				}
			}
		}
		
		if (words[0].ToLower() == "givemeat") 
		{//gives the player meat summing to a given quantity
			if (words.Length != 2) 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveMeat <Number>\"");
				return false;
			}
			int itemquantity;
			if (Int32.TryParse(words[1], out itemquantity) == true) 
			{
				PlayerInfo.instance.UpdateMeat(itemquantity);
				return true;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveMeat <Number>\"");
			return false;
		} 
		
		if (words[0].ToLower() == "giveherbs") 
		{//gives the player herbs summing to a given quantity
			if (words.Length != 2) 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveHerbs <Number>\"");
				return false;
			}
			int itemquantity;
			if (Int32.TryParse(words[1], out itemquantity) == true) 
			{
				PlayerInfo.instance.UpdateHerbs(itemquantity);
				return true;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveHerbs <Number>\"");
			return false;
		}
		
		if (words[0].ToLower() == "givexp") 
		{//gives the player XP
			if (words.Length != 2) 
			{
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveXP <Number>\"");
				return false;
			}
			int itemquantity;
			if (Int32.TryParse(words[1], out itemquantity) == true) 
			{
				// Unlike the resource commands, XP also confirms the added amount in a message.
				PlayerInfo.instance.UpdateExperience(itemquantity);
                PlayerMessage.Instance.ShowMessage(itemquantity.ToString() + _languageHandler.ShowTranslation(" experience points added", LanguagesSupported.en, false));
				return true;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"GiveXP <Number>\"");
			return false;
		}
		
		if (words[0].ToLower() == "kill") 
		{//takes a follower off the board and puts them in the dead/missing
		//sidebar.  Follower  has to be given firstname.
			if (words.Length == 2) 
			{
				// Only the first follower with a matching given name is checked. Only an already
				// Dead follower is refused, so a follower in any other state, absent included, is
				// passed to KillFollower.
				foreach (Follower follower in PlayerInfo.instance.followerList) 
				{
					if (follower.followerGivenName.ToLower() == words[1].ToLower()) 
					{
						if (follower.followerState == FollowerState.Dead) {
                            PlayerMessage.Instance.ShowMessage(follower.followerGivenName + " is already dead stupid");
							return false;
						}
						PlayerInfo.instance.KillFollower(follower);
						return true;
					}
				}
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Follower", LanguagesSupported.en, false) + " \"" + words[1] + "\"" + _languageHandler.ShowTranslation("wasnt found (remember to use the given name)", LanguagesSupported.en, false));
				return false;
            }
            else {
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax  use ", LanguagesSupported.en, false) + "\"Kill <Firstname>\"");
				return false;
            }
		}
		
		
		if (words[0].ToLower() == "remove") 
		{ //takes a follower off the board and puts them in the away
		//team sidebar.  Follower  has to be given firstname.
			if (words.Length == 2) 
			{
				// Only an already Absent follower is refused; any other state, dead included, goes
				// to RemoveFollower.
				foreach (Follower follower in PlayerInfo.instance.followerList) 
				{
					if (follower.followerGivenName.ToLower() == words[1].ToLower()) 
					{
						if (follower.followerState == FollowerState.Absent) {
                            PlayerMessage.Instance.ShowMessage(follower.followerGivenName + _languageHandler.ShowTranslation(" is already absent stupid", LanguagesSupported.en, false));
							return false;
						}
						PlayerInfo.instance.RemoveFollower(follower);
						return true;
					}
				}
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Follower", LanguagesSupported.en, false) + " \"" + words[1] + "\"" + _languageHandler.ShowTranslation("wasnt found (remember to use the given name)", LanguagesSupported.en, false));
				return false;
            }
            else {
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax use", LanguagesSupported.en, false) + " " + "\"Remove <Firstname>\"");
				return false;
            }
		}
		
		
		if (words[0].ToLower() == "return") 
		{ //puts a follower back from the away teamsidebar onto the
		  //board.  Follower has to be given firstname.
			if (words.Length == 2) 
			{
				// The loop stops at the first follower whose given name matches, so later
				// followers sharing that name are never considered.
				foreach (Follower follower in PlayerInfo.instance.followerList) 
				{
					if (follower.followerGivenName.ToLower() == words[1].ToLower())
                    {
						
						// Any state other than Normal is accepted here, so both absent and dead
						// followers are brought back.
						if (follower.followerState != FollowerState.Normal) 
						{
							PlayerInfo.instance.ReturnFollower(follower);
							return true;
						} 
						else 
						{
                            PlayerMessage.Instance.ShowMessage(follower.followerGivenName + _languageHandler.ShowTranslation(" is already alive and present stupid", LanguagesSupported.en, false));
							return false;
						}
					}
				}
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Follower", LanguagesSupported.en, false) + " \"" + words[1] + "\"" + _languageHandler.ShowTranslation(" wasnt found (remember to use the given name)", LanguagesSupported.en, false));
				return false;
            }
            else
            {
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax use", LanguagesSupported.en, false) + " \"Return <Firstname>\"");
				return false;
			}
		}
		
		if (words[0].ToLower() == "setdate") 
		{		
			int datenum;
			if (words.Length < 2) { PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax use", LanguagesSupported.en, false) + "\"SetDate <Number>\""); return false; }
			// Any parsed integer, including a negative one, is written straight to
			// PlayerInfo.instance.DaysPassed.
			if (Int32.TryParse(words[1], out datenum) == true)		
			{
				PlayerInfo.instance.DaysPassed = datenum;
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Days passed set to ", LanguagesSupported.en, false) + datenum.ToString());
				return true;
			}
            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax use", LanguagesSupported.en, false) + "\"SetDate <Number>\"");
			return false;	
		}

		if (words[0].ToLower() == "bling") 
		{
			// The SceneTransitionManager is looked up by object name on every bling call, before
			// the argument count is checked.
			SceneTransitionManager transitionManager = GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>();
			if (words.Length < 2) { PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax use", LanguagesSupported.en, false) + "\"Bling On\" or \"Bling Off\""); return false; }

			// The switch word is matched ignoring case; only on and off are accepted.
			if (words[1].ToLower() == "on") 
			{
				transitionManager.SetPostProcessing(true);
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Enabled post-processing effects", LanguagesSupported.en, false));
				return true;
			} 
			else if ( words[1].ToLower() == "off") 
			{
				transitionManager.SetPostProcessing(false);
                PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Disabled post-processing effects", LanguagesSupported.en, false));
				return true;
			} 
			else 
			{
				PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised syntax use", LanguagesSupported.en, false) + "\"Bling On\" or \"Bling Off\"");
				return false;
			}	
		}

		
		
		
		//This function is a pattern function for the other functions.
		//First check if the input is what you want.  If it isn't return false.
		//Do your function stuff if it is.  If the function can't complete return false.
		//If the function completes, return true.
		
		PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("Unrecognised input", LanguagesSupported.en, false));
        // Reached whenever no branch above returned; the input is reported as unrecognised.
        return false;
	}

	/// <summary>
	/// Called by playrandom to derive the event name passed to the manager from the typed tag.
	/// </summary>
	public string SplitCamelCase(string originalString) 
	{
		// Three zero-width alternatives: a position between an uppercase letter and an
		// uppercase-lowercase pair, a position before an uppercase letter that follows a
		// non-uppercase character, and a position between a letter and a non-letter.
		// IgnorePatternWhitespace makes the pattern's embedded line breaks and indentation
		// insignificant.
		System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("\r\n                (?<=[A-Z])(?=[A-Z][a-z]) |\r\n                 (?<=[^A-Z])(?=[A-Z]) |\r\n                 (?<=[A-Za-z])(?=[^A-Za-z])", System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);
		// Every position found is replaced with string.Empty; in "AmbushAtRiver" the positions
		// found are just before "At" and just before "River".
		return r.Replace(originalString, string.Empty);
	}
}
