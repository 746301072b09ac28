// Multiplayer through the player: the menu, hosting and joining with a password, building two squads within the
// host's limits and launching the battle.
public class MultiplayerTests
{
	// The title menu's Multiplayer entry, then the chosen way in.
	static Walk To(string mode)
	{
		var walk = new Walk();
		walk.Click("buttonEnglish");
		walk.Click("Multiplayer");
		walk.Click(mode);
		walk.Do("wait 3");
		return walk;
	}

	// The arrow of a host-panel row ("<" or ">"), found by the row's label.
	static int Arrow(List<Walk.Control> screen, string row, string arrow)
	{
		Walk.Control label = Walk.Find(screen, row, "Label");
		return screen.First(c => c.Kind == "Button" && c.Text == arrow && Math.Abs(c.Y - label.Y) < 1).Index;
	}

	// The first control of a player's page whose text starts so (player 1 left of the middle, player 2 right).
	static int OnPage(List<Walk.Control> screen, int player, string text) =>
		screen.First(c => c.Text.StartsWith(text) && (player == 1 ? c.X < 960 : c.X > 960)).Index;

	[Fact]
	public void MultiplayerTests_MenuLeadsToHotseatNetworkAndBack()
	{
		using Walk walk = To("Hotseat");
		List<Walk.Control> host = walk.Screen();
		Walk.Find(host, "Hotseat", "Label");
		Walk.Find(host, "BattleRoadAmbush", "Label");
		Walk.Find(host, "Start");
		walk.Click("Back");
		walk.Click("Network");
		List<Walk.Control> lobby = walk.Screen();
		Walk.Find(lobby, "Lobby", "Label");
		Walk.Find(lobby, "No games found", "Label");
		walk.Click("Back");
		walk.Click("Back");
		Walk.Find(walk.Screen(), "New Game");
	}

	[Fact]
	public void MultiplayerTests_HostedGameWithPasswordRefusesAWrongOne()
	{
		using Walk walk = To("Network");
		walk.Do("click " + Walk.Find(walk.Screen(), "textboxStyle", "TextField").Index + ";type Ana");
		walk.Click("Host Game");
		List<Walk.Control> host = walk.Screen();
		walk.Do("click " + host.Where(c => c.Kind == "TextField").ElementAt(1).Index + ";type secret");
		walk.Click("Host");
		Walk.Find(walk.Screen(), "Waiting for another player...", "Label");
		walk.Click("Back");
		walk.Click("Ana");
		walk.Click("Join");
		// The lobby's own Join stays on the screen, greyed, under the prompt's Join.
		walk.Do("click " + Walk.Find(walk.Screen(), "textboxStyle", "TextField").Index + ";type wrong");
		walk.Do("click " + walk.Screen().Last(c => c.Text == "Join").Index + ";wait 2");
		List<Walk.Control> refused = walk.Screen();
		Walk.Find(refused, "Wrong password", "Label");
		walk.Click("Accept");
		walk.Click("Join");
		walk.Do("click " + Walk.Find(walk.Screen(), "textboxStyle", "TextField").Index + ";type secret");
		walk.Do("click " + walk.Screen().Last(c => c.Text == "Join").Index + ";wait 2");
		Walk.Find(walk.Screen(), "A player has joined", "Label");
	}

	[Fact]
	public void MultiplayerTests_HotseatSquadsLaunchTheBattle()
	{
		using Walk walk = ToBattle();
		Assert.Contains("BattleRoadAmbush", walk.Run("level"));
	}

	[Fact]
	public void MultiplayerTests_SquadPointsStayWithinTheHostLimits()
	{
		using Walk walk = To("Hotseat");
		List<Walk.Control> host = walk.Screen();
		// Equipment 6 -> 1, Max XP 500 -> 0.
		walk.Do(string.Concat(Enumerable.Repeat("click " + Arrow(host, "Equipment", "<") + ";", 5)));
		walk.Do(string.Concat(Enumerable.Repeat("click " + Arrow(host, "Max XP", "<") + ";", 5)));
		walk.Click("Start");
		walk.Do("wait 5");
		walk.Do("click " + OnPage(walk.Screen(), 1, "SoldierIconType"));
		List<Walk.Control> selection = walk.Screen();
		// No XP to spend: no promotion can be picked.
		Assert.Contains(selection, c => c.Text == " XP Left0" && c.X < 960);
		Assert.DoesNotContain(selection, c => c.Kind == "Button" && c.Text.StartsWith("RankLarge") && c.X < 960);
		walk.Do("click " + OnPage(selection, 1, "Equipment"));
		int plus = OnPage(walk.Screen(), 1, "buttonArrowPlusStyle");
		walk.Do("click " + plus + ";click " + plus);
		List<Walk.Control> equipment = walk.Screen();
		Assert.Contains(equipment, c => c.Text == " Equipment Left0" && c.X < 960);
		Assert.Contains(equipment, c => c.Text == "buttonArrowPlusGreyedStyle" && c.X < 960);
		Assert.Contains(equipment, c => c.Text == " Equipment Left1" && c.X > 960);
	}

	// Two hotseat squads of one unit each, launched into the battle.
	static Walk ToBattle()
	{
		Walk walk = To("Hotseat");
		walk.Click("Start");
		walk.Do("wait 5");
		walk.Do("click " + OnPage(walk.Screen(), 1, "SoldierIconType"));
		walk.Do("click " + OnPage(walk.Screen(), 2, "SoldierIconType"));
		walk.Do("click " + OnPage(walk.Screen(), 1, "toggleOffStyle") + ";wait 2");
		walk.Do("click " + OnPage(walk.Screen(), 2, "toggleOffStyle") + ";wait 300");
		return walk;
	}

	// The turn banner ("Player ones Turn" / "Player twos Turn") of the screen as it is now.
	static string Turn(Walk walk) => walk.Screen().First(c => c.Text.EndsWith("s Turn")).Text;

	[Fact]
	public void MultiplayerTests_HotseatTurnsAlternate()
	{
		using Walk walk = ToBattle();
		Assert.Equal("Player ones Turn", Turn(walk));
		walk.Do("key Space;wait 100");
		Assert.Equal("Player twos Turn", Turn(walk));
		walk.Do("key Space;wait 100");
		Assert.Equal("Player ones Turn", Turn(walk));
	}

	[Fact]
	public void MultiplayerTests_HotseatBattlePlayedToTheEnd()
	{
		using Walk walk = ToBattle();
		// Player 1 (start row 7) moves one hex, takes the ranged weapon and shoots player 2 (start row 1); the battle
		// log tells the shot (a hit or a miss, as rolled).
		walk.Do("key F1;wait 5;world 2 0.55 -9;wait 5;world 2 0.55 -9;wait 60;key R;wait 10;world 3 0.55 -1.5;wait 5;world 3 0.55 -1.5;wait 100");
		List<Walk.Control> screen = walk.Screen();
		Assert.Contains("Arrived at tile (2.0, 0.5, -9.0)", walk.Log());
		string shot = screen.First(c => c.Text.Contains(" uses Ranged Attack, which ")).Text;
		// Player 2 moves one hex, then attacks player 1 (walking up to strike with the sword): the log's new line tells it.
		walk.Do("key Space;wait 100;key F1;wait 5;world 2 0.55 -3;wait 5;world 2 0.55 -3;wait 60;world 2 0.55 -9;wait 5;world 2 0.55 -9;wait 100");
		screen = walk.Screen();
		Assert.Contains("Reached destination (2.0, 0.0, -3.0)", walk.Log());
		Assert.Contains(screen, c => c.Text.Contains(" Attack, which ") && c.Text != shot);
		// Player 1 only ends its turns; player 2 attacks (hits are rolled) until player 1's unit falls.
		for (int i = 0; i < 12; i++)
		{
			walk.Do("key Space;wait 100;key Space;wait 100;key F1;wait 5;world 2 0.55 -9;wait 5;world 2 0.55 -9;wait 150");
		}
		Walk.Find(walk.Screen(), "Player two Wins!", "Label");
		walk.Click("Continue");
		walk.Do("wait 200");
		string output = walk.Run("level;screen");
		Assert.Contains("TitleScreen", output);
		Walk.Find(Walk.Parse(output), "Multiplayer");
	}
}
