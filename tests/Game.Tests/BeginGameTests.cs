using System.Text.RegularExpressions;

// New Game -> ... -> character review -> Begin: the intro, the loading level and the world map with the party and its HUD.
public class BeginGameTests
{
	record Control(int Index, string Kind, string Text);

	string commands = "wait 130";

	// Replays the commands so far in a fresh game folder (the first-run language screen comes up every time).
	string Run(string more)
	{
		using var run = new PlayerRun();
		return run.Run(commands + ";" + more);
	}

	// The controls of the last `screen` in the output.
	static List<Control> Parse(string output)
	{
		var controls = new List<Control>();
		foreach (string line in output.Split('\n'))
		{
			Match m = Regex.Match(line, "^(\\d+): (\\w+) \"(.*)\" \\(");
			if (m.Success)
			{
				if (m.Groups[1].Value == "0")
				{
					controls.Clear();
				}
				controls.Add(new Control(int.Parse(m.Groups[1].Value), m.Groups[2].Value, m.Groups[3].Value));
			}
		}
		return controls;
	}

	List<Control> Screen() => Parse(Run("screen"));

	static Control Find(List<Control> screen, string text, string kind = "Button")
	{
		Control c = screen.FirstOrDefault(x => x.Text == text && x.Kind == kind);
		Assert.True(c != null, "no " + kind + " \"" + text + "\" on the screen: " + string.Join(" | ", screen.Select(x => x.Text)));
		return c;
	}

	void Click(string text) => commands += ";click " + Find(Screen(), text).Index;

	// Empties a text field (the random names differ from start to start) and types the new text into it.
	void Retype(Control field, string text)
	{
		commands += ";click " + field.Index + string.Concat(Enumerable.Repeat(";key Backspace", 30)) + ";type " + text;
	}

	[Fact]
	public void BeginGame_TheNamedLeaderAndTheChosenFollowersReachHispaniolaWithTheHUD()
	{
		Click("buttonEnglish");
		Click("New Game");
		Click("Begin");
		commands += ";wait 5";

		// The leader: both names typed, the 8 points spent two on each of the first four skills.
		List<Control> screen = Screen();
		foreach (Control plus in screen.Where(x => x.Text == "IncreaseButtonStyle").Take(4))
		{
			commands += ";click " + plus.Index + ";click " + plus.Index;
		}
		Retype(Screen().Where(x => x.Kind == "TextField").ElementAt(0), "Rodrigo");
		Retype(Screen().Where(x => x.Kind == "TextField").ElementAt(1), "Vela");
		Click("Next");
		commands += ";wait 3";

		// The followers: the first two candidates (the buttons above Back).
		screen = Screen();
		int back = Find(screen, "Back").Index;
		List<Control> picked = screen.Where(x => x.Kind == "Button" && x.Index < back).Take(2).ToList();
		Assert.Equal(2, picked.Count);
		foreach (Control follower in picked)
		{
			commands += ";click " + follower.Index;
		}
		Click("Next");
		commands += ";wait 3";

		// Review -> Begin: the intro runs until Escape, then the fade and the loading level.
		Click("Begin");
		string output = Run("wait 40;level;key Escape;wait 150;level;screen");
		string[] levels = output.Split('\n').Select(x => x.Trim()).Where(x => x == "TitleScreen" || x == "Hispaniola").ToArray();
		Assert.Equal(new[] { "TitleScreen", "Hispaniola" }, levels);

		screen = Parse(output);
		Find(screen, "Rodrigo Vela", "Label");
		foreach (Control follower in picked)
		{
			Find(screen, follower.Text, "Label");
		}
		foreach (string button in new[] { "Party", "Inventory", "Objectives", "Make Camp", "Log" })
		{
			Find(screen, button);
		}
		Assert.DoesNotContain(output.Split('\n'), x => x.StartsWith("Exception"));
	}
}
