// Events through the player's loop: the party walks onto the fishermen's hut on the Hispaniola map, reads its
// pages, picks choices and sees the result in the window and in the game log.
public class EventTests
{
	[Fact]
	public void EventTestsWalkOntoHutPickChoice()
	{
		using var walk = new Walk();
		walk.ToMap();
		walk.Do("key Backspace;type playevent FishermensHut;key Return;wait 5");
		string output = walk.Run("screen");
		File.WriteAllText(Path.Combine(Path.GetTempPath(), "eventtests-hut.txt"), walk.Commands + "\n" + output);
		List<Walk.Control> screen = Walk.Parse(output);
		Walk.Find(screen, "The Fishermen's Hut", "Label");
		walk.Click("Continue");
		screen = walk.Screen();
		Walk.Find(screen, "Help them mend the nets.");
		Assert.DoesNotContain(screen, c => c.Text == "Ask your friends for a boat.");
		walk.Click("Help them mend the nets.");
		walk.Click("Continue");
		screen = walk.Screen();
		Walk.Find(screen, "Paco Marin", null);
		walk.Do("key L");
		screen = walk.Screen();
		Walk.Find(screen, "The Fishermen's Hut", null);
	}

	[Fact]
	public void EventTestsFailedCheckAndRandomEvent()
	{
		using var walk = new Walk();
		walk.ToMap();
		walk.Do("key Backspace;type playevent FishermensHut;key Return;wait 5");
		walk.Click("Continue");
		walk.Click("[Diplomacy: Very Hard] Ask the elder to guide you inland.");
		Walk.Find(walk.Screen(), "The elder shakes his head and turns back to his nets.", "Label");
		walk.Click("Continue");
		walk.Do("key Backspace;type playrandom StrangeTracks;key Return;wait 5");
		List<Walk.Control> screen = walk.Screen();
		Walk.Find(screen, "Follow the tracks.");
	}
}
