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
	}

	[Fact]
	public void MapTestsWalkingOntoAChestAddsValuables()
	{
		using var walk = new Walk();
		walk.ToMap();
		var screens = Screens(walk.Run("screen;world 1010 0 1005;wait 5;world 1010 0 1005;wait 30;screen"));
		Assert.Equal("0", TopBar(screens[0])[2]);
		int valuables = int.Parse(TopBar(screens[1])[2]);
		Assert.InRange(valuables, 150, 299);
		Assert.Contains(screens[1], c => c.Text == "+" + valuables + " Treasure");
	}

	[Fact]
	public void MapTestsHudButtonsOpenTheirPanels()
	{
		using var walk = new Walk();
		walk.ToMap();
		List<Walk.Control> map = walk.Screen();
		walk.Do("click " + Walk.Find(map, "Objectives").Index + ";wait 3");
		List<Walk.Control> info = walk.Screen();
		Assert.DoesNotContain(info, c => c.Text == "Make Camp");
		Assert.Contains(info, c => c.Kind == "Button");
	}
}
