using UnityEngine;

// The world map through the player's loop: moving the party with two clicks, picking up an item on the way, the
// HUD's buttons. Each test reaches the Hispaniola map as a new user would (Walk.ToMap) and reads the top bar.
public class MapTests
{
	// The top bar's values, right to left after the date: moves, equipment, valuables, medicine, rations.
	static List<string> TopBar(List<Walk.Control> screen)
	{
		int date = screen.FindIndex(c => c.Kind == "Texture" && c.Text == "dateIcon");
		return screen.Skip(date + 1).Where(c => c.Kind == "Label").Take(5).Select(c => c.Text).ToList();
	}

	static List<List<Walk.Control>> Screens(string output)
	{
		var screens = new List<List<Walk.Control>>();
		foreach (string part in ("\n" + output).Split("\n0: ").Skip(1))
		{
			screens.Add(Walk.Parse("0: " + part));
		}
		return screens;
	}

	[Fact]
	public void MapTestsTwoClicksMoveTheParty()
	{
		using var walk = new Walk();
		walk.ToMap();
		// One click previews the route (nothing moves); a second click on its end sets off; a click on the
		// party's own place plans nothing.
		var screens = Screens(walk.Run("screen;world 1005 0 1005;wait 40;screen;world 1005 0 1005;wait 40;screen;world 1005 0 1005;wait 5;world 1005 0 1005;wait 20;screen"));
		Assert.Equal(4, screens.Count);
		int before = int.Parse(TopBar(screens[0])[0]);
		Assert.Equal(before, int.Parse(TopBar(screens[1])[0]));
		int after = int.Parse(TopBar(screens[2])[0]);
		Assert.InRange(after, before - 9, before - 7);
		Assert.Equal(after, int.Parse(TopBar(screens[3])[0]));
		Assert.Empty(walk.MissingKeys());
	}

	[Fact]
	public void MapTestsHudButtonsOpenTheirPanels()
	{
		using var walk = new Walk();
		walk.ToMap();
		List<Walk.Control> map = walk.Screen();
		string onMap = walk.Commands;
		walk.Do("click " + Walk.Find(map, "Objectives").Index + ";wait 3");
		List<Walk.Control> info = walk.Screen();
		Assert.DoesNotContain(info, c => c.Text == "Make Camp");
		Assert.Contains(info, c => c.Kind == "Button");
		// Each skill row shows its own icon before its value and name: the Scouting row the scouting icon.
		Assert.Equal("ScoutingIcon", info[info.FindIndex(c => c.Text == "Scouting") - 2].Text);
		// Party, Inventory, Make Camp and Log each open their panel and close with its Close button; then the game menu.
		walk.Commands = onMap;
		// By place: a tutorial set added to the side dock moves the controls' numbers.
		string At(string button, List<Walk.Control> screen = null)
		{
			Walk.Control c = Walk.Find(screen ?? map, button);
			return "click " + (c.X + c.W / 2) + " " + (c.Y + c.H / 2);
		}
		string Open(string button) => At(button) + ";wait 5;screen";
		var screens = Screens(walk.Run(Open("Party") + ";click 1540 912;wait 5;" + Open("Inventory") + ";click 1540 930;wait 5;" + Open("Make Camp")
			+ ";click 1540 930;wait 5;" + Open("Log") + ";click 1540 930;wait 5;" + At("buttonGameMenuStyle") + ";wait 5;screen"));
		Assert.Equal(5, screens.Count);
		Walk.Find(screens[0], "Skills");
		Walk.Find(screens[1], "Craftable", "Label");
		Walk.Find(screens[2], "Camp");
		Walk.Find(screens[3], "Event Log", "Label");
		Walk.Find(screens[4], "Resume Game");
		Assert.All(screens.Take(4), s => Assert.DoesNotContain(s, c => c.Text == "Make Camp"));
		Assert.Empty(walk.MissingKeys());
		// The game menu's Options, Video page: Alt+Enter switches the game's full screen setting off.
		walk.Commands = onMap + ";" + At("buttonGameMenuStyle") + ";wait 5;" + At("Options", screens[4]) + ";wait 2";
		walk.Click("Video");
		List<Walk.Control> video = Walk.Parse(walk.Run("wait 2;key LeftAlt+Return;wait 2;screen"));
		Assert.Equal("toggleOffStyle", video[video.FindIndex(c => c.Text == "Fullscreen") + 1].Text);
	}

	static int Moves(List<Walk.Control> screen) => int.Parse(TopBar(screen)[0]);

	// Walking onto a pickup takes it (the amount shows over the party) and onto a cairn starts a goal that the
	// objectives list; Space holds the moving party where it is and sets it off again. The normal difficulty's world
	// resources are 1: herbs are Healing / 2 to 5 + Healing (the party's final Healing, on the objectives panel), a
	// chest 150 to 299 valuables.
	[Fact]
	public void MapTestsPickupsCairnGoalAndPause()
	{
		using var walk = new Walk();
		walk.ToMap();
		string Go(float x, float z, int frames) => "world " + x + " 0 " + z + ";wait 5;world " + x + " 0 " + z + ";wait " + frames + ";screen";
		var screens = Screens(walk.Run("screen;" + Go(992, 1010, 40) + ";" + Go(988, 1006, 40) + ";" + Go(980, 996, 60) + ";click 1832 908;wait 5;screen"));
		Assert.Equal(5, screens.Count);
		int healing = int.Parse(screens[4][screens[4].FindIndex(c => c.Text == "Healing") + 3].Text);
		Walk.Control herbs = screens[1].Single(c => c.Text.EndsWith(" Herbs"));
		Assert.InRange(int.Parse(herbs.Text.Split(' ')[0]), healing / 2, 5 + healing);
		Assert.Contains(screens[2], c => System.Text.RegularExpressions.Regex.IsMatch(c.Text, "^\\+\\d+ WaterHole$"));
		Assert.True(Moves(screens[2]) > Moves(screens[1]));
		Walk.Find(screens[3], "Goal Started: \"Chart the Coast\"", "Label");
		Walk.Find(screens[4], "Chart the Coast -  ", "Label");
		Walk.Find(screens[4], "Discovered 1 out of 3 cairns ", "Label");

		// The hunt, then the way to the chest held with Space and set off again.
		using var hunt = new Walk();
		hunt.ToMap();
		screens = Screens(hunt.Run(Go(1012, 994, 60) + ";" + Go(1010, 1005, 5) + ";key Space;wait 2;screen;wait 40;screen;key Space;wait 30;screen"));
		Assert.Contains(screens[0], c => System.Text.RegularExpressions.Regex.IsMatch(c.Text, "^\\+\\d+ Hunting$"));
		Assert.Equal(Moves(screens[2]), Moves(screens[3]));
		Assert.True(Moves(screens[4]) < Moves(screens[3]));
		Assert.Equal("0", TopBar(screens[3])[2]);
		int valuables = int.Parse(TopBar(screens[4])[2]);
		Assert.InRange(valuables, 150, 299);
		Assert.Contains(screens[4], c => c.Text == "+" + valuables + " Treasure");
		Assert.Empty(walk.MissingKeys());
		Assert.Empty(hunt.MissingKeys());
	}

	// The side dock's set opens in the middle and closes; opening the camp adds the camp's tasks set to the dock.
	[Fact]
	public void MapTestsTutorialsShowAndClose()
	{
		using var walk = new Walk();
		walk.ToMap();
		// Then the dock's fold arrow slides the dock off the screen's right edge, and back.
		var screens = Screens(walk.Run("click " + Walk.Find(walk.Screen(), "Getting Started").Index + ";wait 5;screen;click 1312 865;wait 5;screen;click 1832 956;wait 5;screen"
			+ ";click 1717 247;wait 30;screen;click 1906 247;wait 30;screen"));
		Walk.Find(screens[0], "Moving on the map", "Label");
		Walk.Find(screens[0], "CLOSE");
		Assert.DoesNotContain(screens[1], c => c.Text == "CLOSE" || c.Text == "Moving on the map");
		Walk.Find(screens[2], "Camp: Tasks");
		Assert.DoesNotContain(screens[3], c => c.Text == "Camp: Tasks");
		Assert.Equal(1731, Walk.Find(screens[4], "Camp: Tasks").X);
		Assert.Empty(walk.MissingKeys());
	}

	// An event's TravelTo Yucatan packs the party, passes the transition (its intro skipped with Escape) and lands
	// in Yucatan with the same leader, the shipwreck's goal, and Yucatan unlocked for the campaign screen. Two
	// followers are present (the others sent away): the shipwreck takes both and the crossing ends.
	[Fact]
	public void MapTestsTravelToYucatan()
	{
		using var walk = new Walk();
		List<string> followers = walk.ToMap();
		string Console(string line) => "key Backspace;wait 2;type " + line + ";key Return;wait 5";
		walk.Do("wait 150;" + string.Join(";", followers.Skip(2).Select(f => Console("remove " + f.Split(' ')[0]))) + ";" + Console("playevent SailToYucatan"));
		walk.Click("Set sail for Yucatan.");
		string output = walk.Run("wait 300;level;key Escape;wait 400;level;screen");
		string[] lines = output.Replace("\r", "").Split('\n');
		Assert.Contains("TransitionYucatan", lines);
		Assert.Contains("Yucatan", lines);
		List<Walk.Control> yucatan = Walk.Parse(output);
		Walk.Find(yucatan, "Rodrigo Vela", "Label");
		Assert.Contains(yucatan, c => c.Text == "Goal Started: \"Search and Rescue\"");
		Assert.Contains("MexicoCampaignAvailable=True", File.ReadAllText(Path.Combine(PlayerRun.GameFolder(walk.Home), "config.ini")));
		// The shipwreck's goal leads to the swamp village: marked on the objectives page, its icon shows on the map.
		walk.Do("wait 300;key Escape;wait 400;key O;wait 3");
		walk.Click("buttonShowEventStyle");
		walk.Click("Close");
		Walk.Find(walk.Screen(), "activeQuestIcon", "Texture");
		Assert.Empty(walk.MissingKeys());
	}

	// ---- Rules, in-process on the Hispaniola level as the player builds it ----

	static void Frames(int n) => InGame.Frames(n);

	static void Map() => InGame.Load("Hispaniola", 150);

	// Each route point reached costs a move, none in a town's free-move area; the route ends when the moves do and
	// the camp button lights up. A water hole reached fills the day's moves again. A goal's update replaces it, a
	// completed goal stays completed.
	[Fact]
	public void MapTestsRulesMovesWaterHoleAndGoals()
	{
		Map();
		GameObject horse = GameObject.FindGameObjectWithTag("PlayerHorse");
		PlayerNavMesh walker = horse.GetComponent<PlayerNavMesh>();
		Vector3 start = horse.transform.position;
		List<Vector3> Route(int n) => Enumerable.Range(1, n).Select(i => start + new Vector3(0, 0, i)).ToList();
		PlayerInfo.instance.movesLeft = 3;
		walker.EnqueuePath(Route(5));
		Frames(30);
		Assert.Equal(0, PlayerInfo.instance.movesLeft);
		Assert.Empty(walker.queuedmovements);
		Assert.Equal(start + new Vector3(0, 0, 3), horse.transform.position);
		Assert.True(MainScreenHUD.instance.HighlightButtonCamping);
		horse.transform.position = start;
		PlayerInfo.instance.movesLeft = 3;
		walker.IsInFreeMoveArea = true;
		walker.EnqueuePath(Route(5));
		Frames(30);
		Assert.Equal(3, PlayerInfo.instance.movesLeft);
		Assert.Equal(start + new Vector3(0, 0, 5), horse.transform.position);
		walker.IsInFreeMoveArea = false;

		// The water hole: 20 + scouting + extra movement is the day's most; the refill gives one more than it shows.
		Transform water = GameObject.FindGameObjectWithTag("WaterHole").transform;
		PlayerInfo.instance.movesLeft = 5;
		int most = 20 + PlayerInfo.instance.statScouting + PlayerInfo.instance.ExtraMovement;
		GamePlay.instance.lastSelectedItemGO = water;
		GamePlay.instance.IsplayerTowardsItem = true;
		horse.transform.position = water.position;
		Frames(3);
		Assert.Equal(most + 1, PlayerInfo.instance.movesLeft);
		Assert.Equal("+" + (most - 5), CollectMessage.instance.message);

		GoalManager goals = GameObject.Find("WorldManager").GetComponent<GoalManager>();
		void Update(string text, GoalStatus status) => goals.UpdateGoal("Rule goal", "Rule goal", "Rule goal", "Rule goal", text, text, text, text, status);
		Update("First", GoalStatus.Started);
		Update("Second", GoalStatus.Updated);
		Goal goal = goals.listGoals.Single(g => g.GoalTitle == "Rule goal");
		Assert.Equal("Second", goal.GoalText);
		Assert.Equal(GoalStatus.Updated, goal.GoalStatus);
		Update("Done", GoalStatus.Completed);
		Update("Again", GoalStatus.Updated);
		goal = goals.listGoals.Single(g => g.GoalTitle == "Rule goal");
		Assert.Equal(GoalStatus.Completed, goal.GoalStatus);
		Assert.Equal("Done", goal.GoalText);
	}
}
