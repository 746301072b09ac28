using System.Text.RegularExpressions;
using UnityEngine;

// The party screens from the map's HUD (party, promotion, inventory, camp, treatment) through the player's loop,
// and the rules under them (trade prices and refusal, camp results) in-process on the Hispaniola level.
public class PartyTests
{
	// Types one console line (Backspace opens the console box, Return runs it).
	static void Console(Walk walk, string line) => walk.Do("key Backspace;wait 2;type " + line + ";key Return;wait 2");

	static Walk.Control Hud(Walk walk, string button) => Walk.Find(walk.Screen(), button);

	static bool Shows(List<Walk.Control> screen, string text) => screen.Any(c => c.Text.Contains(text));

	static void ClickAt(Walk walk, Walk.Control c, float dx = -1, float dy = -1) =>
		walk.Do("click " + (c.X + (dx < 0 ? c.W / 2 : dx)) + " " + (c.Y + (dy < 0 ? c.H / 2 : dy)) + ";wait 2");

	[Fact]
	public void PartyTestsPromotionNeedsExperience()
	{
		using var walk = new Walk();
		walk.ToMap();
		walk.Click("Party");
		walk.Click("Skills");
		List<Walk.Control> screen = walk.Screen();
		Assert.True(Shows(screen, "Available Experience: 0"));
		Assert.DoesNotContain(screen, c => c.Text == "buttonPromoteStyle");
		Walk.Control close = Walk.Find(screen, "Close");
		walk.Do("click " + close.Index + ";wait 2");
		Console(walk, "givexp 500");
		walk.Click("Party");
		walk.Click("Skills");
		walk.Click("buttonPromoteStyle");
		// A passive open to a Spanish soldier; its selector lies left of its name.
		Walk.Control halberd = Walk.Find(walk.Screen(), "Weapon: Pole-arm", "Label");
		walk.Do("click " + (halberd.X + 9) + " " + (halberd.Y + 2) + ";wait 2");
		walk.Click("Accept");
		screen = walk.Screen();
		Assert.True(Shows(screen, " has been promoted to Man-At-Arms"));
		Assert.True(Shows(screen, "Available Experience: 400"));
		Assert.True(Shows(screen, "Available Skillpoints: 3"));
		Assert.Contains(screen, c => c.Text == "RankLargeManAtArmsOn");
		// A skill point goes to the skill on the upgrade button's row, and only to it.
		Walk.Control hunting = Walk.Find(screen, "Hunting", "Label");
		string[] Skills(List<Walk.Control> s) => s.Where(c => c.X > hunting.X + 100 && c.Kind == "Label" && int.TryParse(c.Text, out _)).Select(c => c.Text).ToArray();
		string[] before = Skills(screen);
		walk.Do("click " + screen.First(c => c.Text == "buttonSkillUpgrade" && c.Y < hunting.Y + hunting.H / 2 && c.Y + c.H > hunting.Y + hunting.H / 2).Index + ";wait 2");
		screen = walk.Screen();
		Assert.True(Shows(screen, "Available Skillpoints: 2"));
		Assert.Equal(before.Select((v, i) => i == 2 ? (int.Parse(v) + 1).ToString() : v), Skills(screen));
		Assert.Empty(walk.MissingKeys());
	}

	[Fact]
	public void PartyTestsEquipItemStaysEquipped()
	{
		using var walk = new Walk();
		walk.ToMap();
		Console(walk, "giveitem Torch 2");
		walk.Click("Inventory");
		List<Walk.Control> screen = walk.Screen();
		// The Perishable row (meat, herbs) lies on the page, above its Close button.
		Walk.Control meat = Walk.Find(screen, "Meat", "Label");
		Assert.True(meat.H > 5 && meat.Y + meat.H < Walk.Find(screen, "Close").Y);
		Walk.Control stored = Walk.Find(screen, "Stored Items", "Label");
		Assert.True(Walk.Find(screen, "ItemTorch").Y > stored.Y);
		walk.Click("ItemTorch");
		walk.Click("Close");
		walk.Click("Inventory");
		screen = walk.Screen();
		Walk.Control equipped = Walk.Find(screen, "Equipped Items", "Label");
		Walk.Control torch = Walk.Find(screen, "ItemTorch");
		Assert.True(torch.Y > equipped.Y && torch.Y < Walk.Find(screen, "Stored Items", "Label").Y);
		Assert.Empty(walk.MissingKeys());
	}

	[Fact]
	public void PartyTestsCampWithHunterEndsTheDay()
	{
		using var walk = new Walk();
		walk.ToMap();
		Console(walk, "giverations 20");
		walk.Click("Make Camp");
		List<Walk.Control> screen = walk.Screen();
		// The first follower is selected; clicking the Hunting task gives it to him.
		ClickAt(walk, screen.Last(c => c.Text == "Hunting" && c.X > 960));
		ClickAt(walk, Walk.Find(screen, "Camp"));
		// Food is in store but nobody has a share: the camp asks first.
		screen = walk.Screen();
		Assert.True(Shows(screen, "Not everyone has food"));
		ClickAt(walk, screen.Last(c => c.Text == "Camp"));
		walk.Do("wait 60");
		screen = walk.Screen();
		Assert.True(Shows(screen, "Your hunting party returns"));
		Assert.True(Shows(screen, "10 followers have gone hungry and have lost morale"));
		Assert.True(Shows(screen, "Tuesday, May 14, 1518"));
		Assert.Empty(walk.MissingKeys());
	}

	// The rations given out at one camp are not carried over: the next camp shares out what is left (five, or fewer when
	// thieves came in the night), one each, and the others go hungry. One run: Make Camp, its Rations tab, One Ration
	// given to all, Camp; then the second camp.
	[Fact]
	public void PartyTestsRationsAreNotCarriedOverToTheNextCamp()
	{
		using var walk = new Walk();
		walk.ToMap();
		Console(walk, "giverations 15");
		string rations = "click 1832 956;wait 3;click 1180 145;wait 2;";
		string output = walk.Run(rations + "click 1100 287;wait 2;click 1545 446;wait 2;click 1375 930;wait 160;" + rations + "screen;click 1375 930;wait 60;screen");
		Match share = Regex.Match(output, "Total rations consumption: (\\d+) / (\\d+)\"");
		int left = int.Parse(share.Groups[2].Value);
		Assert.True(left <= 5);
		Assert.Equal(left.ToString(), share.Groups[1].Value);
		Assert.Contains((10 - left) + " followers have gone hungry", output);
	}

	[Fact]
	public void PartyTestsTreatmentTabHeals()
	{
		using var walk = new Walk();
		walk.ToMap();
		Walk.Control first = walk.Screen().Where(c => c.Kind == "Label" && c.Y > 30 && c.Y < 60).OrderBy(c => c.X).First();
		Console(walk, "smite " + first.Text.Split(' ')[0]);
		Console(walk, "givemedicine 50");
		walk.Click("Make Camp");
		walk.Click("Treatment");
		// The patient's risk and cost lie under the tab row, above the doctor list and its Assign button.
		List<Walk.Control> patient = walk.Screen();
		Walk.Control assign = Walk.Find(patient, "Assign");
		Walk.Control risk = patient.First(c => c.Text.EndsWith("% risk of deterioration"));
		Walk.Control cost = patient.First(c => c.Text.EndsWith(" Medicine to treat"));
		Assert.True(risk.Y > Walk.Find(patient, "Treatment").Y + 40 && risk.Y < cost.Y && cost.Y + cost.H <= assign.Y);
		walk.Do("click " + assign.Index);
		List<Walk.Control> screen = walk.Screen();
		Assert.True(Shows(screen, "Total cost to treat: "));
		Assert.True(Shows(screen, "Medicine available: 50"));
		// A night's treatment lowers the injury one level: a harmless one (level 1) heals, any other improves. The smite's
		// roll differs from run to run, so the run that camps shows the injury first.
		Walk.Control camp = Walk.Find(screen, "Camp");
		string output = walk.Run("screen;click " + (camp.X + camp.W / 2) + " " + (camp.Y + camp.H / 2) + ";wait 2;" + string.Concat(Enumerable.Repeat("wait 10;screen;", 12)));
		bool harmless = Walk.Parse(output.Substring(0, output.IndexOf("\n0: "))).Any(c => c.Text.StartsWith("Harmless"));
		// The camp's messages follow one another: the treatment's shows among them.
		Assert.Contains(first.Text + (harmless ? " has recovered completely from h" : "s condition has improved"), output);
		Assert.Empty(walk.MissingKeys());
	}

	// A scholar starts the tent invention in the Tinker tab's Invention page; the next camp takes it a day on. The
	// Construction tab, clicked at its centre, opens its page again (not the camp's Tasks tab above it).
	[Fact]
	public void PartyTestsInventionProgressesAtTheNextCamp()
	{
		using var walk = new Walk();
		walk.ToMap();
		Console(walk, "addfollower Ines");
		walk.Click("Make Camp");
		ClickAt(walk, Walk.Find(walk.Screen(), "Ines Molina", "Label"));
		walk.Click("Tinker");
		walk.Click("Invention");
		walk.Click("Assign");
		Walk.Find(walk.Screen(), "Tent (Molina)", "Label");
		ClickAt(walk, walk.Screen().Last(c => c.Text == "Camp"));
		walk.Do("wait 150");
		walk.Click("Make Camp");
		ClickAt(walk, Walk.Find(walk.Screen(), "Ines Molina", "Label"));
		walk.Click("Tinker");
		walk.Click("Invention");
		List<Walk.Control> screen = walk.Screen();
		Walk.Find(screen, "Level 1", "Label");
		Walk.Find(screen, "47 Days Remain", "Label");
		walk.Do("click " + Walk.Find(screen, "Construction").Index + ";wait 2");
		screen = walk.Screen();
		Walk.Find(screen, "Wood", "Label");
		Assert.DoesNotContain(screen, c => c.Text == "Auto Assign");
	}

	// The camp's party list: the arrows pick the sort key, a click on the key's name turns the order round.
	[Fact]
	public void PartyTestsCampListSortsByName()
	{
		using var walk = new Walk();
		walk.ToMap();
		walk.Click("Make Camp");
		List<Walk.Control> screen = walk.Screen();
		// Type -> Rank -> Condition -> Name.
		int right = Walk.Find(screen, "buttonArrowRightStyle").Index;
		walk.Do(string.Concat(Enumerable.Repeat("click " + right + ";", 3)) + "wait 2");
		List<string> Names(List<Walk.Control> s) => s.Where(c => c.Kind == "Label" && c.X > 360 && c.X < 380 && c.Text.Contains(' ') && c.Y > 180).OrderBy(c => c.Y).Select(c => c.Text).ToList();
		screen = walk.Screen();
		List<string> names = Names(screen);
		Assert.True(names.Count > 1);
		Assert.Equal(names.OrderBy(n => n, StringComparer.CurrentCulture), names);
		ClickAt(walk, Walk.Find(screen, "Name", "Label"));
		screen = walk.Screen();
		Assert.Contains(screen, c => c.Text == "arrowSortUp");
		Assert.Equal(Names(screen).OrderByDescending(n => n, StringComparer.CurrentCulture), Names(screen));
		Assert.Empty(walk.MissingKeys());
	}

	// Rations bought at the Coastal Village market with valuables from the console: an order of two steps (20) costs more
	// than the 200 valuables and is refused; one step taken back (10) costs the market's price of 105 and goes through,
	// and the village's stock changes with it.
	[Fact]
	public void PartyTestsBuyRationsAtTheVillage()
	{
		using var walk = new Walk();
		walk.ToMap();
		Console(walk, "givevaluables 200");
		Console(walk, "playevent CoastalVillage");
		walk.Do("wait 5");
		// The market's rows: valuables, rations, medicine, equipment; each with a "+" that orders a step and a "-".
		List<Walk.Control> market = walk.Screen();
		string Press(string text, int nth = 0) => "click " + market.Where(c => c.Text == text).ElementAt(nth).Index + ";wait 2;";
		string o = walk.Run(Press("+", 1) + Press("+", 1) + Press("Trade") + "screen;" + Press("-", 1) + "screen;" + Press("Trade") + "screen");
		List<Walk.Control>[] screens = ("\n" + o)
			.Split("\n0: ").Skip(1).Select(part => Walk.Parse("0: " + part)).ToArray();
		int Cost(List<Walk.Control> s) => int.Parse(s[Walk.Find(s, "Cost:", "Label").Index + 1].Text);
		int Caravan(List<Walk.Control> s, string resource) => int.Parse(s[s.First(c => c.Text == resource && c.X > 960).Index - 1].Text);
		int Village(List<Walk.Control> s, string resource) => int.Parse(s[s.First(c => c.Text == "iconResource" + resource && c.X < 960).Index + 1].Text);
		Assert.True(Cost(screens[0]) > 200);
		Assert.Equal(200, Caravan(screens[0], "Valuables"));
		Assert.Equal(0, Caravan(screens[0], "Rations"));
		int cost = Cost(screens[1]);
		Assert.Equal(105, cost);
		Assert.Equal(200 - cost, Caravan(screens[2], "Valuables"));
		Assert.Equal(10, Caravan(screens[2], "Rations"));
		Assert.Equal(50 + cost, Village(screens[2], "Valuables"));
		Assert.Equal(20 - 10, Village(screens[2], "Rations"));
		Assert.Empty(walk.MissingKeys());
	}

	// ---- Rules, in-process on the Hispaniola level as the player builds it ----

	static void Map() => InGame.Load("Hispaniola", 150);

	static void Frames(int n) => InGame.Frames(n);

	static IMGUI.Control Control(string text, int nth = 0) => IMGUI.LastRepaint.Where(c => c.Text == text).ElementAtOrDefault(nth) ?? throw new Exception(Application.loadedLevelName + ": " + string.Join("|", IMGUI.LastRepaint.Select(c => c.Text)));

	static void Press(IMGUI.Control c, int frames = 1)
	{
		InputState.SetMousePosition(c.Rect.center.x, c.Rect.center.y);
		InputState.PressMouse(0);
		Frames(frames);
		InputState.ReleaseMouse(0);
		Frames(2);
	}

	// The first camp shows its tutorial first; closing it goes back to the map. Then the camp opens again and is made.
	static void Camp()
	{
		GamePlay.instance.SwitchGUIState(GamePlay.MenuState.CampingManager);
		Frames(2);
		Press(Control("CLOSE"));
		GamePlay.instance.SwitchGUIState(GamePlay.MenuState.CampingManager);
		Frames(2);
		Press(Control("Camp"));
		Frames(300);
	}

	// One camp of a hunter, a soldier on guard and a doctor at herbalism, each fed a ration, from seeds on which the
	// guard holds and the hunt succeeds: the rations eaten leave the store, the doctor's Herbalism in herbs becomes
	// medicine, the catch is the party's size -2..+1 in meat; the day passes.
	[Fact]
	public void PartyTestsCampResultsFollowTheSeed()
	{
		Map();
		PlayerInfo player = PlayerInfo.instance;
		FollowerType[] types = { FollowerType.Hunter, FollowerType.Soldier, FollowerType.Doctor };
		Task[] tasks = { Task.Hunting, Task.Guarding, Task.Herbalism };
		foreach (FollowerType type in types)
		{
			player.AddFollower("Diego", "Alvarez", "", FollowerGender.Male, type, Ethnicity.Spanish, new List<FollowerTraits>(),
				new List<string>(), 0, "", 30, 0, "", "");
		}
		player.followerList.ForEach(f => { f.taskAssigned = tasks[Array.IndexOf(types, f.followerType)]; f.CurrentAction = Actions.Tasks; f.RationsAssigned = 1; });
		player.resourceRations = 10;
		player.materialHerbs = 20;
		int medicine = player.resourceMedicine, herbalism = player.followerList.Single(f => f.followerType == FollowerType.Doctor).SkillHerbalism;
		int day = player.DaysPassed, party = player.GetFollowersNonDeadOrAbsent().Count;
		UnityEngine.Random.seed = 7;
		GamePlay.instance.SkillCheckRNGSeed = 7;
		Camp();
		List<string> log = GameLogGUI.instance.ListPlayerMessages.Select(m => m.Text).ToList();
		Assert.Contains("Your camp defences hold up", log);
		Assert.Contains("Your hunting party returns in good spirits with the evenings game", log);
		Assert.Equal(10 - party, player.resourceRations);
		Assert.Contains("Your people process " + herbalism + " Herbs into Medicine", log);
		Assert.Equal(20 - herbalism, player.materialHerbs);
		Assert.Equal(medicine + herbalism, player.resourceMedicine);
		Assert.InRange(player.materialMeat, party - 2, party + 1);
		Assert.Equal(day + 1, player.DaysPassed);
	}

	// Two followers keep their barricade picks (5 wood each) into a camp that holds 5 wood, as after a camp that made two
	// from 15: the camp crafts one, spends the 5 wood and drops the other follower's craft. A follower killed in battle
	// with the same pick crafts nothing.
	[Fact]
	public void PartyTestsCraftingKeepsToTheStock()
	{
		Map();
		PlayerInfo player = PlayerInfo.instance;
		player.GiveRecipe(CraftableItemType.Barricade);
		int barricade = GameObject.Find("GUICampingSystem").GetComponent<CampingSystemGUI>().Tinkering.CraftableItemList.FindIndex(i => i.type == CraftableItemType.Barricade);
		for (int i = 0; i < 3; i++)
		{
			player.AddFollower("Diego", "Alvarez", "", FollowerGender.Male, FollowerType.Soldier, Ethnicity.Spanish, new List<FollowerTraits>(),
				new List<string>(), 0, "", 30, 0, "", "");
		}
		player.followerList.ForEach(f => { f.SelectedContructionItem = barricade; f.CurrentAction = Actions.Craft; });
		player.KillFollower(player.followerList[0]);
		player.materialWood = 5;
		player.materialRope = 12;
		Camp();
		Assert.Equal(1, player.itemsInventoryList.Single(s => s.Item.type == InventoryItemType.Barricade).stackSize);
		Assert.Equal(0, player.materialWood);
		Assert.Equal(11, player.materialRope);
		Assert.Single(player.followerList, f => f.CurrentAction == Actions.Craft && f.followerState == FollowerState.Normal);
	}
}
