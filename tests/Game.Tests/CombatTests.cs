using UnityEngine;

// Single-player combat: from the map into the road battle, deploy, move, end the turn, the AI's turn, the results
// screen and back to the map; then the rules the battle rests on.
public class CombatTests
{
	// The battle takes the present followers in the party's order (type, then name) up to its six start points; these
	// tests fight with two soldiers, Diego Alvarez and Marta Vidal, the other hired followers sent away with the console.
	static void TwoSoldiers(Walk walk)
	{
		foreach (string name in new[] { "Elena", "Gaspar", "Lucia", "Tomas", "Ines", "Pablo", "Alonso", "Beatriz" })
		{
			walk.Do("key Backspace;wait 2;type remove " + name + ";key Return;wait 2");
		}
	}

	[Fact]
	public void CombatTestsFromMapThroughBattleAndBack()
	{
		using var walk = new Walk();
		walk.ToMap();
		TwoSoldiers(walk);
		// The party walks onto the highwaymen ten steps north of its landing place; their event opens, and fighting
		// them loads the battle level with the party and the event's enemies.
		walk.Do("world 1000 0 1010;wait 5;world 1000 0 1010;wait 150");
		Walk.Find(walk.Screen(), "Two highwaymen step onto the path with drawn swords and demand everything the party carries.", "Label");
		walk.Click("Fight them.");
		walk.Do("wait 20");
		string output = walk.Run("level;screen");
		Assert.Contains("BattleRoadAmbush", output);
		List<Walk.Control> screen = Walk.Parse(output);
		Walk.Find(screen, "Preparation Phase", "Label");
		Walk.Find(screen, "Eliminate all enemies", "Label");
		// The pause menu asks before it leaves the battle; Cancel and Resume Game go back to it.
		walk.Do("key Escape;wait 5");
		walk.Click("Main Menu");
		Walk.Find(walk.Screen(), "Quit to main menu?", "Label");
		walk.Click("Cancel");
		walk.Click("Resume Game");
		// End the deployment (a click on End Preparation's centre); the last unit's portrait on the party dock selects that unit.
		walk.Do("click 1869 1029;wait 10");
		Walk.Control portrait = walk.Screen().Last(c => c.Text.StartsWith("portraitButtonTiny"));
		walk.Do("click " + portrait.Index + ";wait 30");
		Assert.Equal("portraitButtonTinySelectedStyle", walk.Screen().Single(c => c.Kind == "Button" && c.X == portrait.X && c.Y == portrait.Y).Text);
		// The first unit is selected. A move to the grid's blocked hex
		// (4,4) at (8,-6) is refused; a move to the free tile (5,-7.5) two rows ahead is made, one step at a time.
		walk.Do("key F1;wait 60;world 8 0.55 -6;wait 60;world 5 0.55 -7.5;wait 60");
		screen = walk.Screen();
		Walk.Find(screen, "2 enemies remaining", "Label");
		string log = walk.Log();
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "Request to execute move Move"));
		Assert.DoesNotContain("Arrived at tile (8.0", log);
		Assert.Contains("Arrived at tile (4.0, 0.5, -9.0)", log);
		Assert.Contains("Arrived at tile (5.0, 0.5, -7.5)", log);
		// End the turn: the AI plans and plays its turn (its choices are logged as errors), then the player's turn
		// comes back. End Turn (87 px square, 39 px along and 7 down the 133x101 dock in the screen's corner) is clicked at its centre.
		walk.Do("click 1869 1029;wait 600");
		output = walk.Run("screen");
		Walk.Find(Walk.Parse(output), "buttonEndTurnStyle");
		Assert.Contains("Action FocusMelee was True", output);
		// Retreat counts as a defeat: the results screen, then Continue returns to the map in EmptyScene, where the event
		// goes on with its defeat branch.
		// The AI's moves differ from run to run (and the controls' numbers with its messages), so these are clicked at their place.
		string At(Walk.Control c) => "click " + (c.X + c.W / 2) + " " + (c.Y + c.H / 2);
		walk.Do(At(Walk.Find(walk.Screen(), "buttonRetreatStyle")));
		walk.Do(At(Walk.Find(walk.Screen(), "Confirm")));
		walk.Do("wait 200");
		screen = walk.Screen();
		Walk.Find(screen, "Defeat", "Label");
		// Dice differ from run to run (and the results list with them), so Continue is clicked at its place.
		Walk.Control next = Walk.Find(screen, "Continue");
		walk.Do("click " + (next.X + next.W / 2) + " " + (next.Y + next.H / 2) + ";wait 150");
		output = walk.Run("level;screen");
		Assert.Contains("EmptyScene", output);
		Walk.Find(Walk.Parse(output), "The party falls back, bloodied, and the highwaymen melt away into the trees.", "Label");
		walk.Click("Continue");
		output = walk.Run("screen");
		Walk.Find(Walk.Parse(output), "Party");
		// The highwaymen went with their event: the party stands where they were and nothing starts again.
		Assert.DoesNotContain("Fight them.", output);
		Assert.Empty(walk.MissingKeys());
	}

	// The party's walk onto the highwaymen with these items equipped (from the console), into their battle.
	static Walk Fight(params string[] items)
	{
		var walk = new Walk();
		walk.ToMap();
		TwoSoldiers(walk);
		foreach (string item in items)
		{
			walk.Do("key Backspace;wait 2;type giveitem " + item + " 2;key Return;wait 2");
		}
		walk.Click("Inventory");
		foreach (string item in items)
		{
			walk.Click("Item" + item);
		}
		walk.Click("Close");
		walk.Do("world 1000 0 1010;wait 5;world 1000 0 1010;wait 150");
		walk.Click("Fight them.");
		return walk;
	}

	// The battle's items, in two battles (three item slots: keys 6, 7 and 8 in the order equipped). First a barricade
	// and the cannon placed in the preparation next to the party's start; the cannonball can be picked again only once the
	// battle has begun, to fire the cannon at an enemy four hexes ahead; then the unit, selected again, throws a lantern at
	// that enemy, whose message tells the damage it deals (5 to 10).
	// Then a torch thrown next to the unit and a banner planted, the unit's first ability and its weapon swap; the battle
	// log shows the ability's message. The barricade, the cannonball in battle, the lantern and the ability are picked by a
	// click on their slot's centre: the item slots (13, 73 and 133 px along the items dock, 1008 down, 48 px square) and the
	// first ability button (1611, 161) on the info dock; End Preparation too.
	[Fact]
	public void CombatTestsItemsInPreparationAndBattleAbilityAndWeaponSwap()
	{
		using Walk cannon = Fight("Barricade", "Cannonball", "Lantern");
		cannon.Do("wait 20;click 37 1032;wait 5;world 7 0.55 -7.5;wait 20;key Alpha7;wait 5;world 3 0.55 -7.5;wait 20;key Alpha7;wait 5;"
			+ "click 1869 1029;wait 10;key F1;wait 60;click 97 1032;wait 5;world 3 0.55 -1.5;wait 30");
		string output = cannon.Run("screen;wait 250;key F1;wait 20;click 157 1032;wait 5;world 3 0.55 -1.5;wait 30;screen;wait 250");
		Assert.Contains("The Cannon fires!", output);
		string log = cannon.Log();
		Assert.Contains("Trap was placed", log);
		Assert.Contains("Setting barricade's currentTile", log);
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(log, "Trying to select Cannonball").Count);
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(log, "New Item: Cannonball").Count);
		Assert.Contains("Finished phase Cannon Blast", log);
		Assert.Contains("Finished phase Lantern", log);
		Assert.InRange(int.Parse(System.Text.RegularExpressions.Regex.Match(output, "The Lantern burns and deals (\\d+) damage to Highwayman").Groups[1].Value), 5, 10);
		Assert.Empty(cannon.MissingKeys());

		// Using an item clears the selection, so the unit is selected again (F1) after each.
		using Walk torch = Fight("Torch", "GutierrezBanner");
		torch.Do("wait 20;key Space;wait 10;key F1;wait 60;key Alpha6;wait 5;world 5 0.55 -7.5;wait 100;key F1;wait 20;key Alpha7;wait 5;"
			+ "world 7 0.55 -7.5;wait 100;key F1;wait 20;click 1635 185;wait 30;key R;wait 60;key L;wait 5");
		output = torch.Run("screen");
		log = torch.Log();
		Assert.Contains("New Item: Torch", log);
		Assert.Contains("Finished phase Torch", log);
		Assert.Contains("Finished phase Gutierrez Banner", log);
		Assert.Contains("Request to execute move Flawless Defence", log);
		Assert.Contains("Finished phase Swap Weapon", log);
		Assert.Contains(" uses Flawless Defence", output);
		Walk.Find(Walk.Parse(output), "ItemTorchGreyed", "Texture");
		// The log's Close button closes it.
		torch.Do("click " + Walk.Find(Walk.Parse(output), "Close").Index + ";wait 5");
		Assert.DoesNotContain(torch.Screen(), c => c.Text == "Player Messages");
		// The pause menu's Main Menu, confirmed, leaves the battle for the title.
		torch.Do("key Escape;wait 5;key Escape;wait 5");
		torch.Click("Main Menu");
		torch.Click("Quit");
		Assert.Contains("TitleScreen", torch.Run("wait 200;level"));
		Assert.Empty(torch.MissingKeys());
	}

	// The soldier promoted to Sergeant (its passives picked from the list, scrolled to its end for the later two)
	// throws a smoke bomb in the first turn; the highwaymen close in to melee, and the next turn he stuns the one that
	// struck nearest to him (the AI's moves are not seeded: the run's own log tells where they ended).
	[Fact]
	public void CombatTestsSergeantSmokeBombAndStun()
	{
		using var walk = new Walk();
		walk.ToMap();
		TwoSoldiers(walk);
		walk.Do("key Backspace;wait 2;type givexp 5000;key Return;wait 2");
		walk.Click("Party");
		// Diego's portrait button follows his name.
		walk.Do("click " + (Walk.Find(walk.Screen(), "Alvarez", "Label").Index + 4));
		walk.Click("Skills");
		foreach (string passive in new[] { "Weapon: Pole-arm", "Sneak Attack", "Strider" })
		{
			walk.Click("buttonPromoteStyle");
			if (passive != "Weapon: Pole-arm")
			{
				Walk.Control bar = walk.Screen().Last(c => c.Kind == "Scrollbar");
				walk.Do(string.Concat(Enumerable.Repeat("click " + (bar.X + 7) + " " + (bar.Y + bar.H - 3) + ";wait 2;", 6)));
			}
			Walk.Control label = Walk.Find(walk.Screen(), passive, "Label");
			walk.Do("click " + (label.X + 9) + " " + (label.Y + 2) + ";wait 2");
			walk.Click("Accept");
		}
		Assert.Contains(walk.Screen(), c => c.Text == "RankLargeSergeantOn");
		walk.Click("Close");
		walk.Do("world 1000 0 1010;wait 5;world 1000 0 1010;wait 150");
		walk.Click("Fight them.");
		// Ability 4 (key 4) is the Smoke Bomb, ability 2 the Stun.
		walk.Do("wait 20;key Space;wait 10;key F1;wait 60;key Alpha4;wait 5;world 5 0.55 -7.5;wait 100;screen;key Space;wait 600");
		// The AI's moves are not seeded, so one player runs on: the battle log tells where the first unit (F1, the sergeant)
		// was placed and where each highwayman's approach ended before he struck (no network: port and folder unused).
		using var battle = new LivePlayer(LivePlayer.FreePort(), Path.GetTempPath());
		string output = battle.Run(walk.Commands), log = battle.Log();
		string tile = "\\((-?[\\d.]+), [-\\d.]+, (-?[\\d.]+)\\)";
		Vector3 At(System.Text.RegularExpressions.Match m) => new Vector3(float.Parse(m.Groups[1].Value), 0.55f, float.Parse(m.Groups[2].Value));
		Vector3 sergeant = At(System.Text.RegularExpressions.Regex.Match(log, "Assigning weapons for [^\\n]*\\n" + tile));
		Vector3 target = System.Text.RegularExpressions.Regex.Matches(log, "Reached destination " + tile + "(?:(?!Reached destination)[\\s\\S])*?Request to execute move Melee Attack")
			.Select(At).OrderBy(end => Vector3.Distance(end, sergeant)).First();
		// F1 selects the sergeant; a second F1 on the selected unit turns the camera to him, so the target is on screen.
		output += battle.Run("key F1;wait 30;key F1;wait 30;key Alpha2;wait 5;world " + target.x + " " + target.y + " " + target.z + ";wait 150;screen;wait 150");
		log = battle.Log();
		Assert.Contains(" uses Smoke Bomb.", output);
		Assert.Contains(" uses Stun on Highwayman", output);
		Assert.Contains("Finished phase Stun", log);
		Assert.DoesNotContain("Key not found: ", log);
	}

	[Fact]
	public void CombatTestsGridVictoryAndStats()
	{
		// The road battle's grid: six start points a side, two unwalkable hexes, a cover point and an escape zone.
		GameObject go = new GameObject("EventParserCombat");
		EventInfoParserCombat parser = go.AddComponent<EventInfoParserCombat>();
		parser.UnwalkableAndItemsXMLFile = (TextAsset)Resources.Load("_GridInformation/Battle/RoadAmbush");
		parser.Parse();
		Assert.Equal("4,4_5,4", parser.Unwalkables.Trim());
		Assert.Equal(6, parser.StartPlayer.Split('_').Length);
		Assert.Equal(6, parser.StartEnemies.Split('_').Length);
		Assert.Equal("2,4", parser.CoverPoint.Trim());
		Assert.Equal("0,0", parser.EscapeZone.Trim());
		// Victory conditions by their names in the event data.
		CombatLoader loader = new GameObject("CombatLoader").AddComponent<CombatLoader>();
		Assert.Equal(VictoryCondition.Survive10, loader.GetVictoryCondition("Survive 10 rounds"));
		Assert.Equal(VictoryCondition.EnemyEscape, loader.GetVictoryCondition("prevent escape"));
		Assert.Equal(VictoryCondition.PlayerEscape, loader.GetVictoryCondition("escape"));
		Assert.Equal(VictoryCondition.Elimination, loader.GetVictoryCondition("eliminate enemies"));
		// A rank adds its bonus to defence as points and to accuracy as a share of the class's base.
		StatLoader recruit = new StatLoader(FollowerType.Soldier, 1, 0, 4, Rank.Recruit, 6);
		StatLoader veteran = new StatLoader(FollowerType.Soldier, 1, 0, 4, Rank.Veteran, 6);
		Assert.Equal(recruit.defence + veteran.rankdefence - recruit.rankdefence, veteran.defence);
		Assert.Equal(recruit.meleeAccuracy * (1f + (veteran.rankdefence - recruit.rankdefence) / 100f), veteran.meleeAccuracy, 3);
	}

	// ---- Rules, in-process on the road battle as the player builds it, opened on its own (the combat test mode: six
	// fixed units a side on the grid's start points) ----

	static CombatManager Battle()
	{
		InGame.Load("BattleRoadAmbush", 0);
		EventInfoParserCombat.Instance.options = EventInfoParserCombat.Options.Play;
		EventInfoParserCombat.Instance.UnwalkableAndItemsXMLFile = (TextAsset)Resources.Load("_GridInformation/Battle/RoadAmbush");
		InGame.Frames(60);
		return CombatManager.Instance;
	}

	// The hex at a grid XML position (column, row).
	static CombatTileBehaviour Tile(int column, int row) =>
		CombatGridManager.instance.alltiles.Find(t => t.tile.LocationMatrix.x == column && t.tile.LocationMatrix.y == row);

	[Fact]
	public void CombatTestsHitDamageAndTorch()
	{
		CombatManager battle = Battle();
		soStrategyCharacter near = battle.friendlyunits[2], far = battle.friendlyunits[5], enemy = battle.enemyunits[0];
		// Accuracy falls with distance: the shooter two hexes farther has the lower chance, both within 5..95.
		float chance = near.GetChanceToHit(enemy, ""), farChance = far.GetChanceToHit(enemy, "");
		Assert.True(chance > farChance && farChance >= 5f && chance <= 95f);
		// A hit is a roll of 0..100 under the chance: the same seed gives the same roll.
		int hits = 0;
		for (int seed = 0; seed < 40; seed++)
		{
			UnityEngine.Random.seed = seed;
			bool expected = UnityEngine.Random.Range(0f, 100f) < chance;
			UnityEngine.Random.seed = seed;
			Assert.Equal(expected, near.CheckForHit(enemy, ""));
			hits += expected ? 1 : 0;
		}
		Assert.InRange(hits, 1, 39);
		// Melee damage: (damage + accuracy) times a roll of 0.9..1.1, less the target's defence in percent; flanking takes
		// 15 off the defence.
		UnityEngine.Random.seed = 42;
		float roll = 1f + UnityEngine.Random.Range(-0.10f, 0.10f);
		UnityEngine.Random.seed = 42;
		int damage = enemy.CalculateMeleeDamage(far.meleeDamage, far.meleeAccuracy, far, false, "", 0);
		Assert.Equal(Mathf.RoundToInt(roll * (far.meleeDamage + far.meleeAccuracy) * (100f - enemy.defence) / 100f), damage);
		int flanked = enemy.CalculateMeleeDamage(far.meleeDamage, far.meleeAccuracy, far, true, "", 1);
		Assert.Equal(Mathf.RoundToInt(1.1f * (far.meleeDamage + far.meleeAccuracy) * (115f - enemy.defence) / 100f), flanked);
		// At night the far shot loses more; a torch thrown next to the target lights it and gives the day's chance back.
		GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>().isNight = true;
		Assert.True(far.GetChanceToHit(enemy, "") < farChance);
		GameObject torch = (GameObject)UnityEngine.Object.Instantiate(GameObject.Find("CombatManager").GetComponent<CombatItemManager>().torch);
		torch.GetComponent<soTorch>().Torch(enemy.currentTile, enemy.transform.position);
		Assert.Equal(farChance, far.GetChanceToHit(enemy, ""));
		// A spike trap aimed at an enemy trap's hex outside the placement range places nothing, and the enemy trap stays.
		CombatTileBehaviour outside = CombatGridManager.instance.alltiles.First(t => t.tile.Iswalkable && !t.tile.IsOccupied
			&& t.currentVisitorCharacter == null && !CombatPreparationManager.Instance.inRangeTiles.Contains(t));
		CombatItemManager items = CombatItemManager.Instance;
		items.PlaceXMLTrapForEnemy(outside, "SpikeTrap");
		soTrap enemyTrap = outside.currentVisitorTrap.GetComponent<soTrap>();
		items.CurrentItem = new CombatItem(new InventoryItemStack(new InventoryItem(InventoryItemType.SpikeTrap), 1));
		items.TrySelectHex(outside);
		Assert.Same(enemyTrap, outside.currentVisitorTrap.GetComponent<soTrap>());
	}

	[Fact]
	public void CombatTestsMovesVictoryAndAITarget()
	{
		CombatManager battle = Battle();
		CombatGridManager grid = CombatGridManager.instance;
		// The grid's blocked hexes (4,4) and (5,4) are out of every move range and path, though they are on the map.
		CombatTileBehaviour start = Tile(4, 6), blocked = Tile(4, 4);
		Assert.False(blocked.tile.Iswalkable);
		grid.GetHexesWithinDistance(start, 3, 3, out List<CombatTileBehaviour> reach, out List<CombatTileBehaviour> _);
		grid.GetRawHexesWithinDistance(start, 3, 3, out List<CombatTileBehaviour> raw, out List<CombatTileBehaviour> _);
		Assert.DoesNotContain(blocked, reach);
		Assert.Contains(blocked, raw);
		Assert.All(reach, t => Assert.InRange(grid.GetHexDistanceBetweenTiles(start, t), 0, 3));
		List<CombatTileBehaviour> path = grid.GetPath(Tile(3, 4), Tile(6, 4));
		Assert.DoesNotContain(blocked, path);
		Assert.DoesNotContain(Tile(5, 4), path);
		Assert.True(path.Count > grid.GetHexDistanceBetweenTiles(Tile(3, 4), Tile(6, 4)));
		// The AI shoots at the weakest of two targets at the same distance.
		CombatAIManager ai = GameObject.Find("CombatAIManager").GetComponent<CombatAIManager>();
		ai.aiDifficultyLevels.ForEach(level => level.rangedFocus = 100f);
		soStrategyCharacter a = battle.friendlyunits[2], b = battle.friendlyunits[3];
		List<soStrategyCharacter> both = new List<soStrategyCharacter> { a, b };
		b.focus = 40f;
		Assert.Same(b, ai.GetRangedPriorityList(battle.enemyunits[0].currentTile, both)[0]);
		b.focus = 100f;
		a.focus = 40f;
		Assert.Same(a, ai.GetRangedPriorityList(battle.enemyunits[0].currentTile, both)[0]);
		// Elimination: the fight goes on while both sides stand; when every enemy is down the player wins.
		battle.victoryCondition = VictoryCondition.Elimination;
		Assert.False(battle.CheckForGoal());
		battle.enemyunits.ForEach(u => u.focus = 0f);
		Assert.True(battle.CheckForGoal());
		Assert.True(battle.PlayerWon);
		// When both sides drop at once, the player loses.
		battle = Battle();
		battle.enemyunits.ForEach(u => u.focus = 0f);
		battle.friendlyunits.ForEach(u => u.focus = 0f);
		Assert.True(battle.CheckForGoal());
		Assert.False(battle.PlayerWon);
	}

	// A won battle: back on the map the highwaymen's event goes on with its victory branch, whose trigger gives experience.
	[Fact]
	public void CombatTestsVictoryGoesOnWithTheEvent()
	{
		InGame.Load("Hispaniola", 150);
		int experience = PlayerInfo.instance.experienceAvailable;
		System.Xml.XmlNode highwaymen = EventInfoParser.instance.EventsList.Cast<System.Xml.XmlNode>().Single(n => n.Attributes["tag"].InnerText == "Event: Highwaymen");
		GamePlay.instance.ActivateDialogueGUI("Highwaymen");
		EventManager.instance.SetEventProperties("Highwaymen", "Highwaymen", new int[4], highwaymen);
		EventManager.instance.StartEvent();
		DialogGUI dialog = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
		dialog.selectedchoice = dialog.choices.FindIndex(c => c.Trim() == "Fight them.");
		InGame.Frames(60);
		Assert.Equal("BattleRoadAmbush", Application.loadedLevelName);
		GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>().WonCombat();
		InGame.Frames(5);
		Assert.Equal("EmptyScene", Application.loadedLevelName);
		Assert.Equal(new[] { "The highwaymen are beaten and flee into the trees. The road is clear." }, dialog.descriptionTexts.Select(t => t.Trim()));
		Assert.Equal(experience + 30, PlayerInfo.instance.experienceAvailable);
	}

	// The map takes the battle's result when it is back: a fallen follower is dead in the party, the battle's lists are
	// emptied for the next one and the party may move again.
	[Fact]
	public void CombatTestsResultReachesTheParty()
	{
		InGame.Load("Hispaniola", 150);
		PlayerInfo party = PlayerInfo.instance;
		party.AddFollower("Ana", "Ruiz", "", FollowerGender.Female, FollowerType.Soldier, Ethnicity.Spanish, new List<FollowerTraits>(),
			new List<string>(), 0, "", 30, 5, "", "");
		Follower fallen = party.followerList[0];
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml("<Event><Tag>Duel</Tag><Name>Duel</Name><Combat><CombatID>DaggersOnly</CombatID><Victory>eliminate enemies</Victory>"
			+ "<AIFirst>false</AIFirst><Scene>BattleRoadAmbush</Scene><Enemy><Name>Highwayman</Name><Type>Warrior</Type><Rank>Recruit</Rank>"
			+ "<Gender>Male</Gender><Faction>Bandits</Faction><Melee>Sword</Melee><Ranged>None</Ranged></Enemy></Combat></Event>");
		GamePlay.instance.ActivateDialogueGUI("Duel");
		EventManager.instance.SetEventProperties("Duel", "Duel", new int[4], doc.DocumentElement);
		EventManager.instance.StartEvent();
		InGame.Frames(60);
		SceneTransitionManager transition = GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>();
		Assert.Equal("BattleRoadAmbush", Application.loadedLevelName);
		Assert.Equal("DaggersOnly", transition.CombatIDTag);
		Assert.Equal(GamePlay.PlayerActionState.IsOnCombat, GamePlay.instance.PlayerAction);
		transition.deadFollowers.Add(fallen);
		transition.LostCombat();
		InGame.Frames(5);
		Assert.Equal("EmptyScene", Application.loadedLevelName);
		Assert.Equal(FollowerState.Dead, fallen.followerState);
		Assert.DoesNotContain(fallen, party.GetFollowersNonDeadOrAbsent());
		Assert.Empty(transition.deadFollowers);
		Assert.Empty(transition.equipmentLostList);
		Assert.Equal(string.Empty, transition.CombatIDTag);
		Assert.False(transition.CombatFinished);
		Assert.Equal(GamePlay.PlayerActionState.None, GamePlay.instance.PlayerAction);
	}
}
