using System.Text.RegularExpressions;

// A walk through the game as a user types it: the commands so far are replayed from a fresh start (a new game
// folder, so the first-run language screen comes up every time) whenever the test looks at the screen.
public sealed class Walk : IDisposable
{
	public record Control(int Index, string Kind, string Text, float X, float Y, float W, float H);

	public string Commands = "wait 130";
	PlayerRun last;

	// The home folder of the last run (config.ini, saves).
	public string Home => last.Home;

	// Replays the commands so far plus `more`; returns what the player printed.
	public string Run(string more = "")
	{
		last?.Dispose();
		last = new PlayerRun();
		return last.Run(Commands + ";" + more);
	}

	// The engine's log (Player.log in the game's data folder) of the last run.
	public string Log() => File.ReadAllText(Path.Combine(Home, "unity3d", "Player.log"));

	// The language keys that the game looked up and did not find in the last run, as the engine logged them.
	public List<string> MissingKeys() => Regex.Matches(Log(), "Key not found: (.*)").Select(m => m.Groups[1].Value.Trim()).Distinct().ToList();

	public void Do(string more) => Commands += ";" + more;

	public List<Control> Screen() => Parse(Run("screen"));

	// The controls of the last `screen` in the output.
	public static List<Control> Parse(string output)
	{
		var controls = new List<Control>();
		foreach (string line in output.Split('\n'))
		{
			Match m = Regex.Match(line.TrimEnd(), "^(\\d+): (\\w+) \"(.*)\" \\((-?\\d+),(-?\\d+),(-?\\d+),(-?\\d+)\\)$");
			if (m.Success)
			{
				if (m.Groups[1].Value == "0")
				{
					controls.Clear();
				}
				float[] r = Enumerable.Range(4, 4).Select(i => float.Parse(m.Groups[i].Value)).ToArray();
				controls.Add(new Control(int.Parse(m.Groups[1].Value), m.Groups[2].Value, m.Groups[3].Value, r[0], r[1], r[2], r[3]));
			}
		}
		return controls;
	}

	public static Control Find(List<Control> screen, string text, string kind = "Button")
	{
		Control c = screen.FirstOrDefault(x => x.Text == text && (kind == null || x.Kind == kind));
		Assert.True(c != null, "no " + kind + " \"" + text + "\" on the screen: " + string.Join(" | ", screen.Select(x => x.Text)));
		return c;
	}

	// Clicks the control with this text on the screen as it is now.
	public void Click(string text, string kind = "Button") => Do("click " + Find(Screen(), text, kind).Index);

	// Empties a text field (the random names differ from start to start) and types the new text into it.
	public void Retype(Control field, string text)
	{
		Do("click " + field.Index + string.Concat(Enumerable.Repeat(";key Backspace", 30)) + ";type " + text);
	}

	// New Game -> campaign -> the leader "Rodrigo Vela" -> Auto Hire (the first 10 candidates) -> Begin: the party on
	// the Hispaniola map. Returns the full names of the 10 hired followers, in the candidate list's order.
	public List<string> ToMap()
	{
		Click("buttonEnglish");
		Click("New Game");
		Click("Begin");
		Do("wait 5");
		foreach (Control plus in Screen().Where(x => x.Text == "IncreaseButtonStyle").Take(4))
		{
			Do("click " + plus.Index + ";click " + plus.Index);
		}
		Retype(Screen().Where(x => x.Kind == "TextField").ElementAt(0), "Rodrigo");
		Retype(Screen().Where(x => x.Kind == "TextField").ElementAt(1), "Vela");
		Click("Next");
		Do("wait 3");
		Click("Auto Hire");
		List<string> hired = Hired(Screen());
		Click("Next");
		Do("wait 3");
		Click("Begin");
		Do("wait 40;key Escape;wait 150");
		return hired;
	}

	// The hired candidates on the follower selection screen: each row is its box, portrait, frame, type icon and name.
	public static List<string> Hired(List<Control> screen) =>
		screen.Where(x => x.Kind == "Button" && x.Index >= 4 && screen[x.Index - 4].Text == "toggleOnStyle").Select(x => x.Text).ToList();

	public void Dispose() => last?.Dispose();
}
