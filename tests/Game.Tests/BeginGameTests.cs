// New Game -> ... -> character review -> Begin: the intro, the loading level and the world map with the party and its HUD.
public class BeginGameTests
{
	[Fact]
	public void BeginGame_TheNamedLeaderAndTheChosenFollowersReachHispaniolaWithTheHUD()
	{
		using var walk = new Walk();
		List<string> followers = walk.ToMap();
		Assert.Equal(10, followers.Count);
		string output = walk.Run("level;screen");
		Assert.Contains("Hispaniola", output.Split('\n').Select(x => x.Trim()));

		List<Walk.Control> screen = Walk.Parse(output);
		Walk.Find(screen, "Rodrigo Vela", "Label");
		foreach (string follower in followers)
		{
			Walk.Find(screen, follower, "Label");
		}
		foreach (string button in new[] { "Party", "Inventory", "Objectives", "Make Camp", "Log" })
		{
			Walk.Find(screen, button);
		}
		Assert.DoesNotContain(output.Split('\n'), x => x.StartsWith("Exception"));
		Assert.Empty(walk.MissingKeys());
	}
}
