using System.Reflection;
using System.Xml;
using UnityEngine;

// Events through the player's loop: the party walks onto the fishermen's hut on the Hispaniola map, reads its
// pages, picks choices and sees the results on the HUD, in the objectives, the codex and the game log; the
// endings and the battle start from random events. The rules under them (conditions, probability, the node and
// trigger kinds) run in-process on the Hispaniola level.
public class EventTests
{
	static string Console(string line) => "key Backspace;type " + line + ";key Return;wait 5";

	[Fact]
	public void EventTestsWalkOntoHutPickChoice()
	{
		using var walk = new Walk();
		walk.ToMap();
		// The hut stands ten units from the start; the second click on it sends the party there.
		walk.Do("world 992 0 994;wait 5;world 992 0 994;wait 200");
		List<Walk.Control> screen = walk.Screen();
		Walk.Find(screen, "The Fishermen's Hut", "Label");
		walk.Click("Continue");
		screen = walk.Screen();
		Walk.Find(screen, "Help them mend the nets.");
		Assert.DoesNotContain(screen, c => c.Text == "Ask your friends for a boat.");
		walk.Click("Help them mend the nets.");
		Walk.Find(walk.Screen(), "+10 Rations", "Label");
		walk.Click("Continue");
		screen = walk.Screen();
		Walk.Find(screen, "Paco Marin", "Label");
		Assert.Equal("10", screen[screen.FindIndex(c => c.Text == "rationsIcon") - 1].Text);
		walk.Click("Objectives");
		screen = walk.Screen();
		Walk.Find(screen, "Sail to Yucatan -  ", "Label");
		Walk.Find(screen, "Started", "Label");
		walk.Do("click " + Walk.Find(screen, "buttonShowEventStyle").Index + ";wait 3");
		string codices = Directory.GetFiles(walk.Home, "Codices.ini", SearchOption.AllDirectories).Single();
		Assert.Contains("Codex=Hispaniola", File.ReadAllText(codices));
		walk.Click("Close");
		// The game log lists the event; its entry opens under the day it happened.
		walk.Do("key L;wait 3");
		walk.Click("The Fishermen's Hut", "Label");
		screen = walk.Screen();
		int day = screen.FindIndex(c => c.Text == "Day");
		Assert.Equal("1", screen[day + 1].Text);
		Walk.Find(screen, "storm.", "Label");
		// The goal marked on the objectives page shows its icon over the harbour: the party walks there and sets sail.
		walk.Click("Close");
		Walk.Control icon = Walk.Find(walk.Screen(), "activeQuestIcon", "Texture");
		string harbour = "click " + (icon.X + icon.W / 2) + " " + (icon.Y + icon.H - 1);
		walk.Do(harbour + ";wait 5;" + harbour + ";wait 250");
		walk.Click("Set sail for Yucatan.");
		Assert.Contains("TransitionYucatan", walk.Run("wait 200;level"));
		Assert.Empty(walk.MissingKeys());
	}

	// The coastal village's market stands on the map: the party takes a chest on the way and walks in; the market opens
	// with the chest's valuables in the caravan, and closing it shows the village's event.
	[Fact]
	public void EventTestsWalkToVillageOpensItsMarket()
	{
		using var walk = new Walk();
		walk.ToMap();
		walk.Do("world 1010 0 1005;wait 5;world 1010 0 1005;wait 60;world 1020 0 1000;wait 5;world 1020 0 1000;wait 100");
		List<Walk.Control> screen = walk.Screen();
		Walk.Find(screen, "Merchant", "Label");
		Assert.NotEqual("0", screen[screen.FindIndex(c => c.Text == "Valuables") - 1].Text);
		walk.Do("click " + Walk.Find(screen, "Close").Index + ";wait 5");
		screen = walk.Screen();
		Walk.Find(screen, "Coastal Village", "Label");
		Walk.Find(screen, "Villagers spread fish, salt and cloth on mats by the shore and wave the party over to trade.", "Label");
		Assert.Empty(walk.MissingKeys());
	}

	[Fact]
	public void EventTestsFailedCheckAndRandomEvent()
	{
		using var walk = new Walk();
		walk.ToMap();
		walk.Do(Console("playevent FishermensHut"));
		walk.Click("Continue");
		walk.Click("[Diplomacy: Very Hard] Ask the elder to guide you inland.");
		Walk.Find(walk.Screen(), "The elder shakes his head and turns back to his nets.", "Label");
		walk.Click("Continue");
		walk.Do(Console("playrandom StrangeTracks"));
		List<Walk.Control> screen = walk.Screen();
		Walk.Find(screen, "Follow the tracks.");
		Assert.Empty(walk.MissingKeys());
	}

	// The demo's end, the voyage home and a lost party each play their movies in the EndGame
	// level and come back to the title screen; the ambush starts the battle, whose log opens with L. The party is lost
	// to the fever at a camp when no follower is healthy and the medicine (none) treats nobody.
	[Fact]
	public void EventTestsEndingsAndBattle()
	{
		using var walk = new Walk();
		walk.ToMap();
		string start = walk.Commands;
		foreach (string[] ending in new[] { new[] { "playrandom DemoEnd", "Farewell." }, new[] { "playrandom ShipHome", "Sail home." }, new[] { "thespanishinquisition", "Continue" } })
		{
			walk.Commands = start;
			walk.Do(Console(ending[0]));
			if (ending[1] == "Continue")
			{
				walk.Click("Make Camp");
				walk.Click("Camp");
				Walk.Find(walk.Screen(), "Yellow Fever", "Label");
			}
			walk.Click(ending[1]);
			string output = walk.Run("wait 3;level;wait 200;level;screen");
			Assert.Contains("EndGame\nTitleScreen\n", output.Replace("\r", ""));
			Walk.Find(Walk.Parse(output), "New Game");
		}
		walk.Commands = start;
		walk.Do(Console("playrandom RoadAmbush"));
		walk.Click("Fight them.");
		string battle = walk.Run("wait 40;level;key L;wait 5;screen");
		Assert.Contains("BattleRoadAmbush", battle);
		Walk.Find(Walk.Parse(battle), "Player Messages", "Label");
		Assert.Empty(walk.MissingKeys());
	}

	// The storehouse stands fifteen steps west of the landing; its trade window is the storage: rations go from the
	// caravan into it, a step of 10 moving at most what the giving side holds, and all come back.
	[Fact]
	public void EventTestsStorageTakesGoodsAndGivesThemBack()
	{
		using var walk = new Walk();
		walk.ToMap();
		walk.Do(Console("giverations 17") + ";world 985 0 1000;wait 5;world 985 0 1000;wait 200");
		List<Walk.Control> screen = walk.Screen();
		Walk.Find(screen, "Storage", "Label");
		Walk.Control plus = screen.Where(c => c.Text == "+").ElementAt(1), minus = screen.Where(c => c.Text == "-").ElementAt(1);
		walk.Do("click " + plus.Index + ";click " + plus.Index);
		screen = walk.Screen();
		// The number beside each rations icon: the storage's on the left page, the caravan's on the right.
		Assert.Equal(new[] { "17", "0" }, screen.Where(c => c.Text == "iconResourceRations").Select(c => screen[c.Index + 1].Text));
		walk.Do("click " + minus.Index + ";click " + minus.Index);
		walk.Click("Close");
		walk.Click("Continue");
		screen = walk.Screen();
		Assert.Equal("17", screen[screen.FindIndex(c => c.Text == "rationsIcon") - 1].Text);
		Assert.Empty(walk.MissingKeys());
	}

	// ---- Rules, in-process on the Hispaniola level as the player builds it ----

	static void Map() => InGame.Load("Hispaniola", 150);

	static void Frames(int n) => InGame.Frames(n);

	const string Header = "<Tag>RuleTest</Tag><Name>Rule Test</Name><X></X><Y></Y><Food></Food><Icon></Icon><Preplaced>false</Preplaced>"
		+ "<IsLogicEvent>true</IsLogicEvent><MaxEq></MaxEq><MaxVal></MaxVal><MaxRat></MaxRat><MaxMed></MaxMed>";

	static DialogGUI Dialog => GameObject.Find("DialogGUI").GetComponent<DialogGUI>();

	// Starts an event made of these script nodes, as a map event starts one.
	static void Play(string script, string tag = "RuleTest")
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<Events><Event tag=\"Event: RuleTest\">" + Header + script + "</Event></Events>");
		GamePlay.instance.ActivateDialogueGUI("Rule Test");
		EventManager.instance.SetEventProperties("Rule Test", tag, new int[4], doc.DocumentElement.FirstChild);
		EventManager.instance.StartEvent();
		Frames(2);
	}

	// Picks the button with this text; "Continue" to the end closes the event.
	static void Pick(string text)
	{
		int index = Dialog.choices.IndexOf(text);
		Assert.True(index >= 0, "no choice \"" + text + "\": " + string.Join(" | ", Dialog.choices));
		Dialog.selectedchoice = index;
		Frames(2);
	}

	static void Finish()
	{
		while (EventManager.instance.IsStartedEvent)
		{
			Pick("Continue");
		}
	}

	static string Page(string text) => "<Page><Text>" + text + "</Text></Page>";

	[Fact]
	public void EventTestsRulesConditionsAndProbability()
	{
		Map();
		string script = "<Condition><Check>int RuleVar &gt; 0</Check><True>" + Page("Yes") + "</True><False>" + Page("No") + "</False></Condition>"
			+ "<Choice><ChoiceText>Choice: Shown.</ChoiceText><SetInteger><Variable>RuleVar</Variable><Value>1</Value></SetInteger></Choice>"
			+ "<Choice><ChoiceText>Choice: Hidden.</ChoiceText><ShowIf>int RuleVar &gt; 0</ShowIf></Choice>";
		Play(script);
		Assert.Equal(new[] { "No" }, Dialog.descriptionTexts.Select(t => t.Trim()));
		Assert.Equal(new[] { "Shown." }, Dialog.choices.Select(t => t.Trim()));
		Pick(Dialog.choices[0]);
		Finish();
		Assert.Equal(1, GamePlay.instance.FunctionDict["RuleVar"]);
		Play(script);
		Assert.Equal(new[] { "Yes" }, Dialog.descriptionTexts.Select(t => t.Trim()));
		Assert.Equal(2, Dialog.choices.Count);
		Pick(Dialog.choices[1]);
		Finish();
		// A variable on the right side is looked up; a gendered marker of several words keeps the words after it.
		GamePlay.instance.FunctionDict["RuleRight"] = 1;
		PlayerInfo.instance.gender = PlayerInfo.playerGender.Female;
		Play("<Condition><Check>int RuleVar == RuleRight</Check><True>" + Page("Same P[el caballero/la dama] y P[su hijo/su hija] fin") + "</True><False>" + Page("Differ") + "</False></Condition>");
		Assert.Equal("Same la dama y su hija fin", System.Text.RegularExpressions.Regex.Replace(Dialog.descriptionTexts.Single().Trim(), " +", " "));
		Finish();

		// A probability node draws from UnityEngine.Random: the same seed takes the same branch, 0 and 100 are sure.
		string Draw(int chance, int seed)
		{
			UnityEngine.Random.seed = seed;
			Play("<Probability><Chance>" + chance + "</Chance><True>" + Page("Hit") + "</True><False>" + Page("Miss") + "</False></Probability>");
			string result = Dialog.descriptionTexts.Single().Trim();
			Finish();
			return result;
		}
		Assert.Equal("Miss", Draw(0, 3));
		Assert.Equal("Hit", Draw(100, 3));
		List<string> first = Enumerable.Range(1, 8).Select(s => Draw(50, s)).ToList();
		Assert.Equal(first, Enumerable.Range(1, 8).Select(s => Draw(50, s)).ToList());
		Assert.Contains("Hit", first);
		Assert.Contains("Miss", first);
	}

	[Fact]
	public void EventTestsRulesNodeAndTriggerKinds()
	{
		Map();
		PlayerInfo player = PlayerInfo.instance;
		int rations = player.resourceRations, followers = player.GetFollowersNonDeadOrAbsent().Count;
		Play("<PlayerChange><Tactics></Tactics><Healing></Healing><Language></Language><Leadership></Leadership><Hunting></Hunting><Rations>7</Rations></PlayerChange>"
			+ "<Trigger>GiveItem Barricade 2</Trigger>"
			+ "<FollowerAdd><GivenName>Ana</GivenName><FamilyName>Ruiz</FamilyName><Portrait>DoctorFemale</Portrait><Gender>Female</Gender><Type>Doctor</Type>"
			+ "<Ethnicity>Spanish</Ethnicity><Trait1></Trait1><Trait2></Trait2><Trait3></Trait3><ProficencyMelee>Dagger/Knives</ProficencyMelee>"
			+ "<ProficencyRange>None</ProficencyRange><Age>30</Age><Bio>A doctor.</Bio><InjuryLevel></InjuryLevel><InjuryType></InjuryType><Morale>1</Morale></FollowerAdd>"
			+ "<Morale><Delta>Increase Medium</Delta><Name>Ana</Name><Trait></Trait><Gender></Gender><Ethnicity></Ethnicity><Rank></Rank><SavedSlot></SavedSlot><Everyone></Everyone></Morale>"
			+ "<Goal><Title>Rule Goal</Title><Description>A goal.</Description><State>Started</State><Location></Location><DeadLine></DeadLine></Goal>"
			+ "<Trigger>CodexUnlock Hispaniola</Trigger>");
		Finish();
		Assert.Equal(rations + 7, player.resourceRations);
		Assert.Contains(player.itemsInventoryList, s => s.Item.type == InventoryItemType.Barricade && s.stackSize == 2);
		Follower ana = player.followerList.Single(f => f.followerGivenName == "Ana");
		Assert.Equal(followers + 1, player.GetFollowersNonDeadOrAbsent().Count);
		Assert.Equal(3, ana.followerMorale);
		Assert.Contains(GameObject.Find("WorldManager").GetComponent<GoalManager>().listGoals, g => g.GoalTitle == "Rule Goal");
		Assert.Contains("Hispaniola", EventInfoParser.instance.GetCodexXML().Keys);

		// A follower picked in the event leaves with RemoveFollower 1.
		Play("<ChoiceFollower><Type></Type><IncludeInjured>true</IncludeInjured></ChoiceFollower><Trigger>RemoveFollower 1</Trigger>");
		Pick(Dialog.choices.First(c => c.StartsWith("Ana Ruiz")));
		Assert.Contains(ana, Dialog.ListSelectedFollowers);
		Finish();
		Assert.Equal(FollowerState.Absent, ana.followerState);

		// Trading opens the market of the event (the coastal village has one) at the node's price multiplier.
		Play("<Trading><SellMult>1.3</SellMult></Trading>", "CoastalVillage");
		Assert.Equal("CoastalVillage", GamePlay.instance.CurrentMarketTag);
		Assert.Equal(GamePlay.MenuState.Trade, GamePlay.instance.CurrentGUIState);
		Assert.Equal(1.3f, GameObject.Find("TradingGUI").GetComponent<TradingGUI>().sellMultiplier);
		GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None);
		Finish();

		// RemoveEvent takes the hut off the map once the event closes.
		EventInfo hut = GameObject.Find("FishermensHut").GetComponent<EventInfo>();
		Assert.True(hut.active);
		XmlNode hutEvent = EventInfoParser.instance.EventsList.Cast<XmlNode>().Single(n => n.Attributes["tag"].InnerText == "Event: FishermensHut");
		EventManager.instance.SetEventProperties("The Fishermen's Hut", "FishermensHut", new int[4], hutEvent);
		EventManager.instance.StartEvent();
		Frames(2);
		Pick("Continue");
		Pick("Leave them in peace.");
		Assert.True(hut.active);
		Finish();
		Play("<Trigger>RemoveEvent FishermensHut</Trigger>");
		Finish();
		Assert.False(hut.active);

		// TravelTo Yucatan hands the party to BeginNextLevel for the transition level.
		string campaign = GamePlay.instance.CurrentCampaign;
		Play("<Trigger>TravelTo Yucatan</Trigger>");
		BeginNextLevel next = GameObject.Find("BeginNextLevel").GetComponent<BeginNextLevel>();
		Assert.Equal("TransitionYucatan", typeof(BeginNextLevel).GetField("nextScene", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(next));
		Assert.Equal("Yucatan", GamePlay.instance.CurrentCampaign);
		UnityEngine.Object.Destroy(next.gameObject);
		GamePlay.instance.CurrentCampaign = campaign;
		Finish();
	}

	// A travel event is drawn from its category when the camp sets it, waits for the party to move, and opens at the
	// step CharacterMoveNavMesh counts to. The ship home is one of them: sailing ends the campaign, back at the title.
	[Fact]
	public void EventTestsRulesTravelEventOnTheRoad()
	{
		Map();
		EventManager events = EventManager.instance;
		events.SetEventProperties("Travel Event", "TRAVELEVENTS", new int[4], EventInfoParser.instance.EventsListRandoms);
		for (int seed = 1; seed < 20 && (events.ActualTravelEvent == null || events.ActualTravelEvent["Tag"].InnerText != "ShipHome"); seed++)
		{
			UnityEngine.Random.seed = seed;
			events.StartEvent();
		}
		Assert.Equal("ShipHome", events.ActualTravelEvent["Tag"].InnerText);
		Assert.False(events.IsStartedEvent);
		GamePlay.instance.randomTravelEventAt = 2;
		GameObject horse = GameObject.FindGameObjectWithTag("PlayerHorse");
		Vector3 at = horse.transform.position;
		horse.GetComponent<CharacterMoveNavMesh>().StartMoving(Enumerable.Range(0, 5).Select(i => at + new Vector3(i, 0f, 0f)).ToList());
		Frames(200);
		Assert.True(events.IsStartedEvent);
		Assert.Equal("A Ship Bound for Spain", Dialog.EventTitle);
		Assert.Null(events.ActualTravelEvent);
		Pick("Sail home.");
		Assert.Equal("EndGame", Application.loadedLevelName);
		Frames(200);
		Assert.Equal("TitleScreen", Application.loadedLevelName);
	}
}
