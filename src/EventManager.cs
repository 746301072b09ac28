using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Runs the event scripts: holds the event being played, the followers it picked and the followers stored by tag.
/// An event's script is the list of child elements of its Event node after the header (Tag, Name, X, Y, ...),
/// run in order in the "DialogGUI" window:
/// Page (a Text page; the next Page waits for Continue), Choice (consecutive Choices are one choice set:
/// ChoiceText, optional Icon, optional ShowIf (a condition) that hides the choice when false, then the branch's nodes),
/// Condition (Check, True, False), Probability (Chance, True, False), ChoiceFollower (Type, IncludeInjured: the
/// player picks a follower), RandomFollower (Type, Rank, Trait, Ethnicity, Injury), Trigger, Goal, Morale,
/// FollowerAdd, FollowerChange, PlayerChange, SetInteger, Image, Sound, Trading (SellMult, SimpleTransfer), Combat (CombatID,
/// Victory, AIFirst, Scene, Unprepared, and an Enemy each: Name, Type, Rank, Gender, Faction, Melee, Ranged, EquipMelee,
/// EquipRanged, EquipDefense; then True, run back on the map after a victory, and False, after a defeat).
/// A random event is drawn from the random events list by its Tag or by its Category (TRAVELEVENTS, ...).
/// </summary>
public class EventManager : MonoBehaviour
{
	public static EventManager instance;

	public string Title = string.Empty;
	public string eventTag = string.Empty;
	public int[] maxValues = new int[4];
	public XmlNode eventNode;
	public XmlNodeList randomEvents;
	public bool IsStartedEvent;
	public bool randomEvent;

	// The followers picked in the running event are the event window's list, which the party screen marks.
	public List<Follower> SelectedFollowers
	{
		get { return GamePlay.instance.dialogGUI.ListSelectedFollowers; }
	}
	public Follower LastFollowerChosen;
	public Dictionary<string, Follower> FollowerDictionary = new Dictionary<string, Follower>();
	public XmlNode ActualTravelEvent;

	public bool MusicChanged;
	public bool TreatmentOn;
	public int RationsLost;
	public int MedicineGathered;

	// Header children of an Event node; everything else is script.
	static readonly string[] headerNames = { "Tag", "Name", "X", "Y", "Food", "Icon", "Preplaced", "IsLogicEvent", "MaxEq", "MaxVal", "MaxRat", "MaxMed", "Category" };
	// Children of a Choice that describe it rather than run when it is picked.
	static readonly string[] choiceHeaderNames = { "ChoiceText", "Icon", "ShowIf" };
	static readonly string[] campingCategories = { "CAMPINGEVENTS", "TREATMENTEVENTS", "GUARDEVENTS", "PATROLEVENTS", "HUNTINGEVENTS" };

	enum Waiting { Nothing, Continue, Choice, Follower, End }

	// Script nodes still to run, the next one first.
	List<XmlNode> pending = new List<XmlNode>();
	Waiting waiting;
	bool pageShown;
	List<XmlNode> shownChoices = new List<XmlNode>();
	List<Follower> shownFollowers = new List<Follower>();
	bool removeEvent;
	// The GameOver trigger ran: the party is lost and the game-over movie plays when the window closes.
	bool gameOver;
	// The Combat node whose battle is being fought: the event waits for the party back on the map.
	XmlElement combatNode;
	// The entry of this event in the game log.
	XmlDocument logDocument;
	XmlElement logEntry;
	DialogGUI dialogGUI;

	void Awake()
	{
		instance = this;
	}

	public ItemsNHshoesGenerator GridManager
	{
		get { return ItemsNHshoesGenerator.instance; }
	}

	// maxValues are the most equipment, valuables, rations and medicine the event may give, in that order.
	public void SetEventProperties(string title, string tag, int[] maxValues, XmlNode eventNode)
	{
		Title = title;
		eventTag = tag;
		this.maxValues = maxValues;
		this.eventNode = eventNode;
		randomEvents = null;
	}

	// A random event of the given tag is drawn from randomEvents when it starts.
	public void SetEventProperties(string title, string tag, int[] maxValues, XmlNodeList randomEvents)
	{
		Title = title;
		eventTag = tag;
		this.maxValues = maxValues;
		this.randomEvents = randomEvents;
		eventNode = null;
	}

	public void StartEvent(bool random = false)
	{
		randomEvent = random;
		if (eventNode == null)
		{
			if (System.Array.IndexOf(campingCategories, eventTag) >= 0)
			{
				GamePlay.instance.HasCampingRandomHappened = true;
			}
			XmlNode drawn = DrawRandomEvent();
			if (drawn == null)
			{
				return;
			}
			// A travel event waits for the party to move; the movement plays it (CharacterMoveNavMesh).
			if (eventTag == "TRAVELEVENTS")
			{
				ActualTravelEvent = drawn;
				return;
			}
			eventNode = drawn;
			Title = drawn["Name"].InnerText;
			eventTag = drawn["Tag"].InnerText;
			GamePlay.instance.ActivateDialogueGUI(Title);
		}
		IsStartedEvent = true;
		dialogGUI = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
		dialogGUI.ClearEvent();
		dialogGUI.EventTitle = Title;
		pending = Script(eventNode, headerNames);
		pageShown = false;
		removeEvent = false;
		gameOver = false;
		logEntry = null;
		Run();
		// A random event with nothing to show for the party as it stands (a Condition whose branch is empty) closes at
		// once: no empty window, no entry in the game log.
		if (random && waiting == Waiting.End && !pageShown)
		{
			EndEvent();
		}
	}

	// The event of the given tag, or one drawn at random from those of the given category.
	XmlNode DrawRandomEvent()
	{
		List<XmlNode> candidates = new List<XmlNode>();
		foreach (XmlNode node in randomEvents)
		{
			if (node["Tag"].InnerText == eventTag)
			{
				return node;
			}
			if (node["Category"] != null && node["Category"].InnerText == eventTag)
			{
				candidates.Add(node);
			}
		}
		if (candidates.Count == 0)
		{
			return null;
		}
		return candidates[Random.Range(0, candidates.Count)];
	}

	static List<XmlNode> Script(XmlNode parent, string[] skip)
	{
		List<XmlNode> script = new List<XmlNode>();
		foreach (XmlNode child in parent.ChildNodes)
		{
			if (child is XmlElement && System.Array.IndexOf(skip, child.Name) < 0)
			{
				script.Add(child);
			}
		}
		return script;
	}

	// Runs script nodes until one waits for the player.
	void Run()
	{
		while (pending.Count > 0)
		{
			XmlNode node = pending[0];
			if (node.Name == "Page" && pageShown)
			{
				Wait(Waiting.Continue);
				return;
			}
			if (node.Name == "Choice")
			{
				ShowChoices();
				return;
			}
			pending.RemoveAt(0);
			if (node.Name == "ChoiceFollower")
			{
				ShowFollowers((XmlElement)node);
				return;
			}
			RunNode((XmlElement)node);
			if (!IsStartedEvent || combatNode != null)
			{
				return;
			}
		}
		Wait(Waiting.End);
	}

	void RunNode(XmlElement node)
	{
		switch (node.Name)
		{
			case "Page":
				string text = new NodeText().ParsedText(node);
				dialogGUI.PostDescriptionText(text);
				Log("text", text);
				pageShown = true;
				break;
			case "Condition":
				Branch(node, new NodeCondition().CheckCondition(node["Check"].InnerText));
				break;
			case "Probability":
				Branch(node, new NodeProbability().CheckProbability(System.Convert.ToInt32(node["Chance"].InnerText)));
				break;
			case "RandomFollower":
				new NodeRandomFollower().RandomFollower(Child(node, "Type"), Child(node, "Rank"), Child(node, "Trait"), Child(node, "Ethnicity"), Child(node, "Injury"));
				break;
			case "Trigger":
				if (new NodeTrigger().ActivateTrigger(node.InnerText))
				{
					removeEvent = true;
				}
				if (node.InnerText == "GameOver")
				{
					gameOver = true;
				}
				break;
			case "Goal":
				new NodeGoal().UpdateGoal(node, Translated(node, EventInfoParser.instance.xmldocLevelOriginalES, EventInfoParser.instance.xmldocRandomOriginalES),
					Translated(node, EventInfoParser.instance.xmldocLevelOriginalDE, EventInfoParser.instance.xmldocRandomOriginalDE), node, eventTag);
				break;
			case "Morale":
				new NodeMorale().UpdateMorale(node);
				break;
			case "FollowerAdd":
				new NodeFollowerAdd().AddFollower(node);
				break;
			case "FollowerChange":
				new NodeFollowerChange().ChangeFollower(node);
				break;
			case "PlayerChange":
				new NodePlayerChange().ChangePlayer(node);
				break;
			case "SetInteger":
				new NodeSetInteger().SetInt(node);
				break;
			case "Image":
				new NodeImage().ShowImage(node.InnerText);
				break;
			case "Sound":
				new NodeSound().PlaySound(node);
				break;
			case "Combat":
				StartCombat(node);
				break;
			case "Trading":
				// The market of this event opens; the event goes on when the trade window closes.
				// SellMult is the price multiplier (empty: the trade's default); SimpleTransfer true makes it the storage.
				GamePlay.instance.CurrentMarketTag = eventTag;
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.Trade, Child(node, "SellMult") == string.Empty ? 0f
					: float.Parse(Child(node, "SellMult"), System.Globalization.CultureInfo.InvariantCulture), Child(node, "SimpleTransfer") == "true");
				break;
			default:
				Debug.LogError("Event node " + node.Name + " in " + Title + " not recognised - revise XML");
				break;
		}
	}

	// A battle: the event window hides, the enemies are handed to the SceneTransitionManager and its battle level loads.
	// The followers picked in the event fight, or the whole party when none was picked.
	void StartCombat(XmlElement node)
	{
		SceneTransitionManager transition = GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>();
		List<Follower> fighters = dialogGUI.ListSelectedFollowers.Count > 0 ? new List<Follower>(dialogGUI.ListSelectedFollowers) : PlayerInfo.instance.GetFollowersNonDeadOrAbsent();
		transition.enemychars.Clear();
		foreach (XmlNode enemy in node.SelectNodes("Enemy"))
		{
			XmlElement e = (XmlElement)enemy;
			StatLoader stats = new StatLoader((FollowerType)System.Enum.Parse(typeof(FollowerType), Child(e, "Type")), Number(e, "EquipMelee"), Number(e, "EquipRanged"),
				Number(e, "EquipDefense"), (Rank)System.Enum.Parse(typeof(Rank), Child(e, "Rank")), 0);
			transition.enemychars.Add(new EnemySwitchInfo(stats, Child(e, "Name"), (FollowerGender)System.Enum.Parse(typeof(FollowerGender), Child(e, "Gender")),
				(Faction)System.Enum.Parse(typeof(Faction), Child(e, "Faction")), false,
				new Weapon((WeaponType)System.Enum.Parse(typeof(WeaponType), Child(e, "Melee"))), new Weapon((WeaponType)System.Enum.Parse(typeof(WeaponType), Child(e, "Ranged")))));
		}
		combatNode = node;
		dialogGUI.Visible = false;
		transition.CombatIDTag = Child(node, "CombatID");
		GamePlay.instance.SwitchPlayerActionState(GamePlay.PlayerActionState.IsOnCombat);
		transition.ChangeToCombat(Child(node, "CombatID"), Child(node, "Victory"), Child(node, "AIFirst") == "true", Child(node, "Scene"), fighters, Child(node, "Unprepared") == "true");
	}

	static int Number(XmlElement node, string name)
	{
		return Child(node, name) == string.Empty ? 0 : System.Convert.ToInt32(Child(node, name));
	}

	static string Child(XmlElement node, string name)
	{
		return node[name] == null ? string.Empty : node[name].InnerText;
	}

	// The branch that the test chose runs next.
	void Branch(XmlElement node, bool result)
	{
		XmlElement branch = node[result ? "True" : "False"];
		if (branch != null)
		{
			pending.InsertRange(0, Script(branch, new string[0]));
		}
	}

	// The same node in another language's file: same event tag, same place in the event.
	XmlElement Translated(XmlElement node, XmlDocument levelDoc, XmlDocument randomDoc)
	{
		List<int> path = new List<int>();
		XmlNode eventElement = node;
		while (eventElement.Name != "Event")
		{
			path.Insert(0, IndexOf(eventElement));
			eventElement = eventElement.ParentNode;
		}
		string tag = eventElement.Attributes["tag"].InnerText;
		foreach (XmlDocument doc in new[] { levelDoc, randomDoc })
		{
			foreach (XmlNode other in doc.GetElementsByTagName("Event"))
			{
				if (other.Attributes["tag"].InnerText == tag)
				{
					XmlNode found = other;
					foreach (int index in path)
					{
						found = index < found.ChildNodes.Count ? found.ChildNodes[index] : null;
						if (found == null)
						{
							break;
						}
					}
					if (found is XmlElement && found.Name == node.Name)
					{
						return (XmlElement)found;
					}
				}
			}
		}
		return node;
	}

	static int IndexOf(XmlNode node)
	{
		int index = 0;
		for (XmlNode sibling = node.ParentNode.FirstChild; sibling != node; sibling = sibling.NextSibling)
		{
			index++;
		}
		return index;
	}

	void ShowChoices()
	{
		shownChoices.Clear();
		List<string> texts = new List<string>();
		while (pending.Count > 0 && pending[0].Name == "Choice")
		{
			XmlElement choice = (XmlElement)pending[0];
			pending.RemoveAt(0);
			// A choice whose condition fails is not offered.
			if (choice["ShowIf"] != null && !new NodeCondition().CheckCondition(choice["ShowIf"].InnerText))
			{
				continue;
			}
			shownChoices.Add(choice);
			texts.Add(new NodeChoice().ParsedText(choice));
		}
		dialogGUI.SetChoices(texts);
		waiting = Waiting.Choice;
	}

	void ShowFollowers(XmlElement node)
	{
		FollowerType type = FollowerType.None;
		if (node["Type"] != null && node["Type"].InnerText != string.Empty)
		{
			type = (FollowerType)System.Enum.Parse(typeof(FollowerType), node["Type"].InnerText);
		}
		Dictionary<string, string> labels = new NodeChoiceFollower().EventChoiceFollower(Child(node, "IncludeInjured") == "true", type, 1);
		shownFollowers.Clear();
		foreach (string label in labels.Keys)
		{
			foreach (Follower follower in PlayerInfo.instance.followerList)
			{
				if (label.StartsWith(follower.followerGivenName + " " + follower.followerFamilyName + " (" + follower.followerType + ")") && !shownFollowers.Contains(follower))
				{
					shownFollowers.Add(follower);
					break;
				}
			}
		}
		dialogGUI.SetChoices(new List<string>(labels.Keys));
		waiting = Waiting.Follower;
	}

	void Wait(Waiting what)
	{
		waiting = what;
		dialogGUI.SetChoices(new List<string> { LanguageHandler.Instance.ShowTranslation("Continue", LanguagesSupported.en) });
	}

	void Update()
	{
		// Back on the map after a battle: the fallen leave the party, the medicine left and the injuries count, and the
		// battle's data is cleared for the next one. The event goes on with the Combat node's branch for the outcome, or
		// ends when nothing follows.
		if (GamePlay.instance.PlayerAction == GamePlay.PlayerActionState.IsOnCombat && Application.loadedLevelName == "EmptyScene")
		{
			SceneTransitionManager transition = GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>();
			if (transition.CombatFinished)
			{
				transition.deadFollowers.ForEach(PlayerInfo.instance.KillFollower);
				PlayerInfo.instance.resourceMedicine = transition.medicine;
				PlayerInfo.instance.UpdatePlayerStats();
				GamePlay.instance.SwitchPlayerActionState(GamePlay.PlayerActionState.None);
				bool victory = transition.CombatVictory;
				transition.ClearCombatData();
				if (combatNode != null)
				{
					Branch(combatNode, victory);
					combatNode = null;
					if (pending.Count == 0)
					{
						EndEvent();
						return;
					}
					dialogGUI.Visible = true;
					Run();
				}
			}
		}
		if (!IsStartedEvent || dialogGUI == null || dialogGUI.selectedchoice < 0)
		{
			return;
		}
		int picked = dialogGUI.selectedchoice;
		dialogGUI.selectedchoice = -1;
		switch (waiting)
		{
			case Waiting.Continue:
				dialogGUI.ClearText();
				pageShown = false;
				break;
			case Waiting.Choice:
				XmlElement choice = (XmlElement)shownChoices[picked];
				Log("choice", dialogGUI.choices[picked]);
				dialogGUI.ClearText();
				pageShown = false;
				pending.InsertRange(0, Script(choice, choiceHeaderNames));
				break;
			case Waiting.Follower:
				LastFollowerChosen = shownFollowers[picked];
				dialogGUI.ListSelectedFollowers.Add(LastFollowerChosen);
				Log("choice", dialogGUI.choices[picked]);
				break;
			case Waiting.End:
				EndEvent();
				return;
		}
		waiting = Waiting.Nothing;
		dialogGUI.SetChoices(new List<string>());
		Run();
	}

	// Closes the window and gives the map back.
	public void EndEvent()
	{
		IsStartedEvent = false;
		waiting = Waiting.Nothing;
		pending.Clear();
		if (removeEvent)
		{
			new NodeTrigger().ActivateTrigger("RemoveEvent " + eventTag);
		}
		dialogGUI.ListSelectedFollowers.Clear();
		eventNode = null;
		dialogGUI.Visible = false;
		dialogGUI.ClearEvent();
		GamePlay.instance.SwitchPlayerActionState(GamePlay.PlayerActionState.None);
		GamePlay.instance.SwitchToPreviousGameState();
		if (gameOver)
		{
			SwitchToMovieScene(true);
		}
	}

	// Each event played becomes an entry in the game log under its title, dated with the day it happened.
	void StartLogEntry()
	{
		Dictionary<string, XmlDocument> entries = GameLogGUI.instance.EventLogEntries;
		if (!entries.TryGetValue(Title, out logDocument))
		{
			logDocument = new XmlDocument();
			XmlElement root = logDocument.CreateElement("EventLog");
			root.SetAttribute("title", Title);
			logDocument.AppendChild(root);
			entries.Add(Title, logDocument);
		}
		logEntry = logDocument.CreateElement("entry");
		logEntry.SetAttribute("date", LanguageHandler.Instance.ShowTranslation("Day", LanguagesSupported.en) + " " + (PlayerInfo.instance.DaysPassed + 1));
		logDocument.DocumentElement.AppendChild(logEntry);
	}

	// The event's entry in the game log is made with its first line.
	void Log(string kind, string text)
	{
		if (logEntry == null)
		{
			StartLogEntry();
		}
		XmlElement line = logDocument.CreateElement(kind);
		line.InnerText = text;
		logEntry.AppendChild(line);
	}

	public void StoreFollower(string tag, Follower follower)
	{
		FollowerDictionary[tag] = follower;
	}

	public Follower RecallFollower(string tag)
	{
		Follower follower;
		FollowerDictionary.TryGetValue(tag, out follower);
		return follower;
	}

	public void ForgetFollower(string tag)
	{
		FollowerDictionary.Remove(tag);
	}

	// The end movies play in the EndGame level, which then goes back to the title screen.
	public void SwitchToMovieScene(bool gameOver)
	{
		EndGameInfo endGameInfo = new GameObject("EndGameInfo").AddComponent<EndGameInfo>();
		if (gameOver)
		{
			endGameInfo.SetStatusAsGameOver();
		}
		else
		{
			endGameInfo.SetStatusAsCompletedGame();
		}
		Application.LoadLevel("EndGame");
	}

	public void SwitchToMovieSceneDemo()
	{
		new GameObject("EndGameInfo").AddComponent<EndGameInfo>().SetStatusAsDemoGameOver();
		Application.LoadLevel("EndGame");
	}
}
