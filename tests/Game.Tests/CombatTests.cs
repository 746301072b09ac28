using UnityEngine;

// Single-player combat: from the map into the road battle, deploy, move, end the turn, the AI's turn, the results
// screen and back to the map; then the rules the battle rests on.
public class CombatTests
{
	// The battle's log lines (Debug output of the player run that just ended).
	static string Log() => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Player.log"));

	[Fact]
	public void CombatTestsFromMapThroughBattleAndBack()
	{
		using var walk = new Walk();
		walk.ToMap();
		// J26: the battle starts from the map and loads the battle level with the party and the grid's enemies.
		walk.Do("key F12;wait 20");
		string output = walk.Run("level;screen");
		Assert.Contains("BattleRoadAmbush", output);
		List<Walk.Control> screen = Walk.Parse(output);
		Walk.Find(screen, "Preparation Phase", "Label");
		Walk.Find(screen, "Eliminate all enemies", "Label");
		// J28: end the deployment and select the first unit. A move out of its reach (the far row) is refused; after
		// selecting it again, a move to the free tile (5,-7.5) two rows ahead is made.
		walk.Do("key Space;wait 10;key F1;wait 5;world 6 0.55 0;wait 60;key F1;wait 5;world 5 0.55 -7.5;wait 60");
		screen = walk.Screen();
		Walk.Find(screen, "2 enemies remaining", "Label");
		string log = Log();
		Assert.DoesNotContain("Arrived at tile (6.0", log);
		Assert.Contains("Arrived at tile (5.0, 0.5, -7.5)", log);
		// End the turn: the AI plans and plays its turn (its choices are logged as errors), then the player's turn
		// comes back.
		walk.Do("key Space;wait 300");
		output = walk.Run("screen");
		Walk.Find(Walk.Parse(output), "buttonEndTurnStyle");
		Assert.Contains("Action FocusMelee was True", output);
		// Retreat counts as a defeat: the results screen, then Continue returns to the map in EmptyScene.
		walk.Click("buttonRetreatStyle");
		walk.Click("Confirm");
		walk.Do("wait 200");
		screen = walk.Screen();
		Walk.Find(screen, "Defeat", "Label");
		walk.Click("Continue");
		output = walk.Run("wait 150;level;screen");
		Assert.Contains("EmptyScene", output);
		Walk.Find(Walk.Parse(output), "Party");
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
}
