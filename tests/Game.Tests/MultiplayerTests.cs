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

	// Two players on this machine: the host hosts a game with a password, the client finds it in the lobby, is refused
	// with a wrong password and joins with the right one; both build a squad of one soldier (the client's picks show on the
	// host's page, and its weapon changes leave the host's picker alone) and load the battle. Messages are handled in
	// frames, so both sides wait in turn.
	static (LivePlayer host, LivePlayer client) ToNetworkBattle()
	{
		int port = LivePlayer.FreePort();
		string masterServer = Directory.CreateTempSubdirectory("master-server-").FullName;
		var host = new LivePlayer(port, masterServer);
		var client = new LivePlayer(port, masterServer);
		foreach (LivePlayer player in new[] { host, client })
		{
			player.Run("wait 130");
			player.Click("buttonEnglish");
			player.Click("Multiplayer");
			player.Click("Network");
			player.Run("wait 3;click " + Walk.Find(player.Screen(), "textboxStyle", "TextField").Index + ";type " + (player == host ? "Ana" : "Bea"));
		}
		host.Click("Host Game");
		host.Run("click " + host.Screen().Where(c => c.Kind == "TextField").ElementAt(1).Index + ";type secret");
		host.Click("Host");
		client.Click("Refresh");
		client.Click("Ana");
		foreach (string password in new[] { "wrong", "secret" })
		{
			client.Click("Join");
			// The lobby's own Join stays on the screen, greyed, under the prompt's Join.
			client.Run("click " + Walk.Find(client.Screen(), "textboxStyle", "TextField").Index + ";type " + password + ";click " + client.Screen().Last(c => c.Text == "Join").Index + ";wait 2");
			host.Run("wait 2");
			client.Run("wait 2");
			if (password == "wrong")
			{
				Walk.Find(client.Screen(), "Wrong password", "Label");
				client.Click("Accept");
			}
		}
		Walk.Find(host.Screen(), "A player has joined", "Label");
		host.Click("Start");
		host.Run("wait 5");
		client.Run("wait 5");
		// The host's Veteran (400 XP) is cleared by Back; on Start again the host has the whole 500 XP.
		host.Run("click " + OnPage(host.Screen(), 1, "SoldierIconType") + ";wait 2");
		host.Run("click " + OnPage(host.Screen(), 1, "RankLargeVeteranButton") + ";wait 2");
		host.Click("Back");
		client.Run("wait 5");
		host.Run("wait 3");
		host.Click("Start");
		host.Run("wait 5");
		client.Run("wait 5");
		Assert.Contains(host.Screen(), c => c.Text == " XP Left500" && c.X < 960);
		// The client's Veteran set back to None, then a soldier again, is a Recruit on the host's page too.
		foreach (string pick in new[] { "SoldierIconType", "RankLargeVeteranButton", "NoneIconType", "SoldierIconType" })
		{
			client.Run("click " + OnPage(client.Screen(), 2, pick) + ";wait 2");
		}
		host.Run("wait 3");
		Assert.Contains(host.Screen(), c => c.Text == "MultRankRecruitSmall" && c.X > 960);
		// The host's warrior keeps the native weapons while the client's soldier changes its own (there and back).
		host.Run("click " + OnPage(host.Screen(), 1, "WarriorIconType") + ";wait 2");
		host.Run("click " + OnPage(host.Screen(), 1, "Equipment") + ";wait 2");
		client.Run("click " + OnPage(client.Screen(), 2, "SoldierIconType") + ";wait 2");
		client.Run("click " + OnPage(client.Screen(), 2, "Equipment") + ";wait 2");
		client.Run("click " + OnPage(client.Screen(), 2, "weaponSelectorRightStyle") + ";wait 2");
		client.Run("click " + OnPage(client.Screen(), 2, "weaponSelectorLeftStyle") + ";wait 2");
		host.Run("wait 2");
		host.Run("click " + OnPage(host.Screen(), 1, "weaponSelectorRightStyle") + ";wait 2");
		Assert.Contains(host.Screen(), c => c.Text == "WeaponSpear" && c.X < 960);
		host.Run("click " + OnPage(host.Screen(), 1, "Selection") + ";wait 2");
		host.Run("click " + OnPage(host.Screen(), 1, "SoldierIconType") + ";wait 2");
		Assert.Contains(host.Screen(), c => c.Text == "MultTypeSoldierSmall" && c.X > 960);
		host.Run("click " + OnPage(host.Screen(), 1, "toggleOffStyle") + ";wait 2");
		client.Run("wait 2");
		client.Run("click " + OnPage(client.Screen(), 2, "toggleOffStyle") + ";wait 2");
		for (int i = 0; i < 6; i++)
		{
			host.Run("wait 50");
			client.Run("wait 50");
		}
		Assert.Contains("BattleRoadAmbush", host.Run("level"));
		Assert.Contains("BattleRoadAmbush", client.Run("level"));
		return (host, client);
	}

	[Fact]
	public void MultiplayerTests_NetworkGamePlayedToTheEndOnBothSides()
	{
		(LivePlayer host, LivePlayer client) = ToNetworkBattle();
		using (host)
		using (client)
		{
			// The host (player 1) moves one hex and shoots: the client's log and screen tell it.
			host.Run("key F1;wait 5;world 2 0.55 -9;wait 5;world 2 0.55 -9;wait 60");
			client.Run("wait 60");
			Assert.Contains("Arrived at tile (2.0, 0.5, -9.0)", client.Log());
			host.Run("key R;wait 10;world 3 0.55 -1.5;wait 5;world 3 0.55 -1.5;wait 300");
			client.Run("wait 300");
			Assert.Contains(client.Screen(), c => c.Text.Contains(" uses Ranged Attack, which "));
			host.Run("key Space;wait 50");
			client.Run("wait 50");
			host.Run("wait 50");
			client.Run("wait 50");
			// The client (player 2) moves one hex, then attacks the host's unit until it falls; the host only ends its turns.
			client.Run("key F1;wait 5;world 2 0.55 -3;wait 5;world 2 0.55 -3;wait 5");
			host.Run("wait 60");
			client.Run("wait 60");
			host.Run("wait 20");
			Assert.Contains("Arrived at tile (2.0, 0.5, -3.0)", host.Log());
			for (int i = 0; i < 12 && !host.Screen().Any(c => c.Text == "imageDefeat"); i++)
			{
				client.Run("wait 60;key F1;wait 5;world 2 0.55 -9;wait 5;world 2 0.55 -9;wait 5");
				host.Run("wait 150");
				client.Run("wait 150;key Space;wait 20");
				host.Run("wait 100;key Space;wait 20");
				client.Run("wait 100");
				host.Run("wait 20");
			}
			Walk.Find(host.Screen(), "imageDefeat", "Label");
			client.Run("wait 100");
			Walk.Find(client.Screen(), "imageVictory", "Label");
		}
	}

	[Fact]
	public void MultiplayerTests_ClientQuittingMidBattleShowsTheHostTheDisconnectMessage()
	{
		(LivePlayer host, LivePlayer client) = ToNetworkBattle();
		using (host)
		{
			client.Dispose();
			host.Run("wait 5");
			Walk.Find(host.Screen(), "The other player has disconnected", "Label");
		}
	}

	[Fact]
	public void MultiplayerTests_HostQuittingMidBattleShowsTheClientTheDisconnectMessage()
	{
		(LivePlayer host, LivePlayer client) = ToNetworkBattle();
		using (client)
		{
			host.Dispose();
			client.Run("wait 5");
			Walk.Find(client.Screen(), "The other player has disconnected", "Label");
		}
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
		// Equipment 6 -> 1, Max XP 500 -> 100.
		walk.Do(string.Concat(Enumerable.Repeat("click " + Arrow(host, "Equipment", "<") + ";", 5)));
		walk.Do(string.Concat(Enumerable.Repeat("click " + Arrow(host, "Max XP", "<") + ";", 4)));
		walk.Click("Start");
		walk.Do("wait 5");
		walk.Do("click " + OnPage(walk.Screen(), 1, "SoldierIconType"));
		List<Walk.Control> selection = walk.Screen();
		// Man-at-Arms (100 XP) is within Max XP, Veteran (400) is not; picking Man-at-Arms spends the XP.
		Assert.Contains(selection, c => c.Text == "RankLargeVeteranOff" && c.X < 960);
		walk.Do("click " + OnPage(selection, 1, "RankLargeManAtArmsButton") + ";wait 2");
		selection = walk.Screen();
		Assert.Contains(selection, c => c.Text == "RankLargeManAtArmsSelected" && c.X < 960);
		Assert.Contains(selection, c => c.Text == " XP Left0" && c.X < 960);
		walk.Do("click " + OnPage(selection, 1, "Equipment"));
		int plus = OnPage(walk.Screen(), 1, "buttonArrowPlusStyle");
		walk.Do("click " + plus + ";click " + plus);
		List<Walk.Control> equipment = walk.Screen();
		Assert.Contains(equipment, c => c.Text == " Equipment Left0" && c.X < 960);
		Assert.Contains(equipment, c => c.Text == "buttonArrowPlusGreyedStyle" && c.X < 960);
		Assert.Contains(equipment, c => c.Text == " Equipment Left1" && c.X > 960);
		// The slot set back to None gives its rank's XP back.
		walk.Do("click " + OnPage(equipment, 1, "Selection") + ";wait 2");
		walk.Do("click " + OnPage(walk.Screen(), 1, "NoneIconType") + ";wait 2");
		Assert.Contains(walk.Screen(), c => c.Text == " XP Left100" && c.X < 960);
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
		// End Turn's centre, in the screen's corner.
		walk.Do("click 1869 1029;wait 100");
		Assert.Equal("Player ones Turn", Turn(walk));
	}

	[Fact]
	public void MultiplayerTests_HotseatBattlePlayedToTheEnd()
	{
		using Walk walk = ToBattle();
		// Player 1 (start row 7) moves one hex, takes the ranged weapon and shoots player 2 (start row 1); the battle
		// log tells the shot (a hit or a miss, as rolled).
		walk.Do("key F1;wait 5;world 2 0.55 -9;wait 5;world 2 0.55 -9;wait 60;key R;wait 10;world 3 0.55 -1.5;wait 5;world 3 0.55 -1.5;wait 300");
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
