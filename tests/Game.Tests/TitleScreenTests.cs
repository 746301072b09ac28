// The title screen through the player: boot, first-run language, title menu, campaign selection,
// options, codex, credits, and the config.ini rule.
public class TitleScreenTests
{
	static List<Walk.Control> Controls(string output) => Walk.Parse(output);

	/// <summary>
	/// Returns the index of the first control whose text matches exactly, and fails with the whole
	/// screen dump if there is none. This way a renamed or missing button shows what was on screen
	/// instead of a bare failure.
	/// </summary>
	static int Index(string output, string text)
	{
		Walk.Control c = Controls(output).FirstOrDefault(c => c.Text == text);
		Assert.True(c != null, "no control \"" + text + "\" in:\n" + output);
		return c.Index;
	}

	static bool Shows(string output, string text) => Controls(output).Any(c => c.Text == text);

	// Commands so far; each Click runs them to find the control by its text, then appends the click.
	sealed class Steps(PlayerRun p, string commands = "wait 300")
	{
		public string Commands = commands;
		/// <summary>
		/// Each call starts a new player process that replays every command gathered so far in the
		/// same home folder. Files on disk such as config.ini carry over between calls, while the
		/// screen state is rebuilt by the replay.
		/// </summary>
		public string Screen() => p.Run(Commands + ";screen");
		public Steps Click(string text)
		{
			// The index is read from the screen reached by the earlier commands, and the click
			// targets that control index, not a screen point. For example, Click("New
			// Game").Click("Begin") runs the player once to find New Game, then again with "wait
			// 300;click N;wait 2" to find Begin.
			Commands += ";click " + Index(Screen(), text) + ";wait 2";
			// Returns the same object, so every chained Click grows one shared command string, and
			// later calls on a stored Steps include all earlier clicks.
			return this;
		}
	}

	/// <summary>
	/// GameFolder looks for the folder holding Override, so this path only resolves after at least
	/// one run has started the game.
	/// </summary>
	static string Config(PlayerRun p) => Path.Combine(PlayerRun.GameFolder(p.Home), "config.ini");

	// First run: picks English on the language screen, so later runs start at the title menu.
	static PlayerRun English()
	{
		var p = new PlayerRun();
		// The final Screen is what actually runs the English click; Click alone only finds the
		// button and records it, so config.ini would not be written without it.
		new Steps(p).Click("buttonEnglish").Screen();
		return p;
	}

	[Fact]
	public void TitleScreen_BootsFromLogoToTitle()
	{
		using var p = new PlayerRun();
		// Other output lines are filtered out, so the assert sees only the two scene names in
		// order: LogoScreen at start, TitleScreen after the wait.
		string[] levels = p.Run("level;wait 300;level").Split('\n').Select(l => l.Trim())
			.Where(l => l == "LogoScreen" || l == "TitleScreen").ToArray();
		Assert.Equal(new[] { "LogoScreen", "TitleScreen" }, levels);
	}

	[Fact]
	public void TitleScreen_FirstRunLanguagePick()
	{
		using var p = new PlayerRun();
		var steps = new Steps(p);
		string first = steps.Screen();
		Assert.True(Shows(first, "buttonEnglish") && Shows(first, "buttonSpanish"));
		// The run that printed the language screen has not written config.ini yet.
		Assert.False(File.Exists(Config(p)));
		string title = steps.Click("buttonEnglish").Screen();
		Assert.True(Shows(title, "New Game"));
		Assert.Contains("language=en", File.ReadAllText(Config(p)));
		// A bare run with no replayed clicks shows that the pick was kept.
		string second = p.Run("wait 300;screen");
		Assert.True(Shows(second, "New Game"));
		Assert.False(Shows(second, "buttonEnglish"));
	}

	[Fact]
	public void TitleScreen_EachButtonReachesItsScreen()
	{
		using var p = English();
		string title = p.Run("wait 300;screen");
		// Every run reuses indexes from one title screen, so the title must lay out the same
		// controls on each start.
		string Open(string button) => p.Run("wait 300;click " + Index(title, button) + ";wait 2;screen");
		Assert.True(Shows(Open("New Game"), "Begin"));
		Assert.True(Shows(Open("Load Game"), "Load"));
		Assert.True(Shows(Open("Multiplayer"), "Hotseat"));
		Assert.Contains("Codices unlocked", Open("Codex"));
		Assert.True(Shows(Open("Options"), "Options and Settings"));
		// Quit Game opens a confirmation whose Quit button ends the player.
		string quit = new Steps(p).Click("Quit Game").Click("Quit").Commands;
		Assert.Contains("application quit", p.Run(quit));
	}

	[Fact]
	public void TitleScreen_CreditsRollAndEnd()
	{
		using var p = English();
		string credits = "wait 300;click " + Index(p.Run("wait 300;screen"), "Credits") + ";wait 100;screen";
		string rolled = p.Run(credits + ";wait 5000;wait 5000;screen");
		// Cutting the output before the last screen's "0: " line makes the credit name come from
		// the screen printed during the roll, while the last screen must be the title.
		Assert.Contains("\"Person 1", rolled.Substring(0, rolled.LastIndexOf("\n0: ", StringComparison.Ordinal)));
		Assert.True(Shows(rolled, "New Game"));
		string escaped = p.Run(credits + ";key Escape;wait 2;screen");
		Assert.True(Shows(escaped, "New Game"));
	}

	[Fact]
	public void TitleScreen_VersionLabelBottomRight()
	{
		using var p = English();
		Walk.Control label = Controls(p.Run("wait 300;screen")).Single(c => c.Text.StartsWith("version "));
		Assert.Equal("Label", label.Kind);
		// The label must lie past the centre point 960,540 of the 1920x1080 screen on both axes.
		Assert.True(label.X > 960 && label.Y > 540);
	}

	[Fact]
	public void TitleScreen_CampaignSelection()
	{
		using var p = English();
		var steps = new Steps(p).Click("New Game");
		string campaign = steps.Screen();
		Assert.True(Shows(campaign, "buttonCampaignHispaniola_EN") && Shows(campaign, "yucatanLocked_EN"));
		Assert.False(Shows(campaign, "buttonCampaignYucatan_EN"));
		Assert.True(Shows(campaign, "Difficulty: Cortes Normal"));
		// This click stays in steps, so the later Begin click also turns the toggle on first.
		Assert.True(Shows(steps.Click("toggleOffStyle").Screen(), "toggleOnStyle"));
		Assert.True(Shows(new Steps(p).Click("New Game").Click("Back").Screen(), "New Game"));
		// Escape on the campaign screen returns to the title, as Back does.
		Assert.True(Shows(p.Run("wait 300;click " + Index(p.Run("wait 300;screen"), "New Game") + ";key Escape;wait 2;screen"), "New Game"));
		string begun = steps.Click("Begin").Screen();
		Assert.False(Shows(begun, "Begin"));
		Assert.True(Shows(begun, "Next"));

		// The edit takes effect only in the next run, which reads config.ini on start.
		File.WriteAllText(Config(p), File.ReadAllText(Config(p)).Replace("MexicoCampaignAvailable=False", "MexicoCampaignAvailable=True"));
		string unlocked = new Steps(p).Click("New Game").Screen();
		Assert.True(Shows(unlocked, "buttonCampaignYucatan_EN"));
		Assert.False(Shows(unlocked, "yucatanLocked_EN"));
	}

	[Fact]
	public void TitleScreen_OptionsPagesAndSavedValues()
	{
		using var p = English();
		string options = new Steps(p).Click("Options").Screen();
		foreach (string page in new[] { "Gameplay", "Difficulty", "Video", "Sound" })
		{
			// Each page is opened in its own run from the title, using tab indexes taken from the
			// first options screen.
			string shown = p.Run("wait 300;click " + Index(p.Run("wait 300;screen"), "Options") + ";wait 2;click " + Index(options, page) + ";wait 2;screen");
			Assert.Equal(2, Controls(shown).Count(c => c.Text == page));
		}
		Assert.True(Shows(options, "Function"));

		// Difficulty preset: saved to config.ini on Back, read back on the next start.
		new Steps(p).Click("Options").Click("Difficulty").Click("Cortes Normal").Click("Pizarro Difficult").Click("Back").Screen();
		Assert.Contains("preset=Pizarro Difficult", File.ReadAllText(Config(p)));
		Assert.True(Shows(new Steps(p).Click("New Game").Screen(), "Difficulty: Pizarro Difficult"));

		// Key rebinding through cInput: Pan Left's primary key A becomes K and stays K.
		var keys = new Steps(p).Click("Options").Click("A");
		Assert.True(Shows(keys.Screen(), "Press a key for this function."));
		// A key press is not a click, so it is appended directly; the wait lets the binding take
		// before the screen is printed.
		keys.Commands += ";key K;wait 2";
		Assert.True(Shows(keys.Screen(), "K"));
		Assert.True(Shows(new Steps(p).Click("Options").Screen(), "K"));
	}

	[Fact]
	public void TitleScreen_LanguageSavedAndReadBack()
	{
		using var p = English();
		var steps = new Steps(p).Click("Options").Click("Gameplay").Click("English").Click("Spanish");
		Assert.True(Shows(steps.Screen(), "Juego"));
		// The UI is already Spanish, so Back has to be found by its Spanish text.
		steps.Click("Atrás").Screen();
		Assert.Contains("language=es", File.ReadAllText(Config(p)));
		string title = p.Run("wait 300;screen");
		Assert.True(Shows(title, "Nueva partida"));
		Assert.False(Shows(title, "New Game"));
	}

	[Fact]
	public void TitleScreen_CodexEntryOpensAndIsMarkedRead()
	{
		using var p = English();
		// Adding this line unlocks only the Hispaniola entry, which is why Yucatan stays absent.
		File.AppendAllText(Path.Combine(PlayerRun.GameFolder(p.Home), "Codices.ini"), "Codex=Hispaniola\n");
		List<Walk.Control> list = Controls(new Steps(p).Click("Codex").Screen());
		int entry = list.First(c => c.Text == "About the Codex").Index;
		// The control just before an entry is its read marker: off until it is opened.
		Assert.Equal("toggleOffStyle", list[entry - 1].Text);
		Assert.Contains(list, c => c.Text == "Hispaniola");
		Assert.DoesNotContain(list, c => c.Text == "Yucatan");
		string opened = new Steps(p).Click("Codex").Click("About the Codex").Screen();
		Assert.Contains("The codex gathers", opened);
		list = Controls(new Steps(p).Click("Codex").Screen());
		// The opened entry's marker is now on in a fresh run, while the unopened Hispaniola entry
		// stays off.
		Assert.Equal("toggleOnStyle", list[entry - 1].Text);
		Assert.Equal("toggleOffStyle", list[list.First(c => c.Text == "Hispaniola").Index - 1].Text);
	}

	[Fact]
	public void TitleScreen_ConfigIni_ReadWriteRule()
	{
		using var p = English();
		string full = File.ReadAllText(Config(p));
		// An empty file parses; the game writes every key back.
		File.WriteAllText(Config(p), "");
		Assert.True(Shows(p.Run("wait 300;screen"), "New Game"));
		string written = File.ReadAllText(Config(p));
		foreach (string key in new[] { "[Graphics Settings]", "fullscreen=", "musicVolume=", "language=en", "MexicoCampaignAvailable=", "preset=", "suddenDeath=" })
			Assert.Contains(key, written);
		// Booleans: anything but "false" is true (and is written back as True).
		File.WriteAllText(Config(p), full.Replace("MexicoCampaignAvailable=False", "MexicoCampaignAvailable=yes").Replace("mousePans=False", "mousePans=FALSE"));
		// The run only needs to start the player so that it reads the edited file and writes it
		// back.
		p.Run("wait 300");
		string read = File.ReadAllText(Config(p));
		Assert.Contains("MexicoCampaignAvailable=True", read);
		Assert.Contains("mousePans=False", read);
		// A value that does not parse makes the whole file count as missing: defaults are written.
		File.WriteAllText(Config(p), read.Replace("preset=Cortes Normal", "preset=Aguirre Insane").Replace("musicVolume=1", "musicVolume=loud"));
		p.Run("wait 300");
		string reset = File.ReadAllText(Config(p));
		Assert.Contains("musicVolume=1", reset);
		Assert.Contains("preset=Cortes Normal", reset);
	}
}
