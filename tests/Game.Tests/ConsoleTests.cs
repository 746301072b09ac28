// The debug console on the world map (Backspace opens it, Return runs the line), the script-variable viewer it
// opens, and the override folder with its language copies, through the player's loop.
public class ConsoleTests
{
	// Opens the console, types the line and runs it.
	static string Line(string text) => "key Backspace;type " + text + ";key Return";

	static bool Has(List<Walk.Control> screen, string text) => screen.Any(x => x.Text == text);

	// The number drawn right of the rations icon on the top bar.
	static string Rations(List<Walk.Control> screen)
	{
		Walk.Control icon = Walk.Find(screen, "rationsIcon", "Texture");
		return screen.Where(x => x.Kind == "Label" && x.Y < 64 && x.X > icon.X).MinBy(x => x.X).Text;
	}

	[Fact]
	public void ConsoleTestsGiveRationsShowsOnTheHud()
	{
		using var walk = new Walk();
		walk.ToMap();
		// Backspace opens the box; inside it Backspace takes back the last letter.
		walk.Do("key Backspace;type giverations 1x;key Backspace;type 0");
		List<Walk.Control> open = walk.Screen();
		Assert.Equal("0", Rations(open));
		Walk.Find(open, "giverations 10", "TextField");

		walk.Do("key Return");
		List<Walk.Control> after = walk.Screen();
		Assert.Equal("10", Rations(after));
		Assert.DoesNotContain(after, x => x.Kind == "TextField");
	}

	// The parser's branches: a known command answers, a bad argument gets the command's syntax, an unknown word
	// gets "Unrecognised input"; a follower command acts on the party and an event command on the event list.
	[Fact]
	public void ConsoleTestsParserBranches()
	{
		using var walk = new Walk();
		string diego = walk.ToMap()[0].Split(' ')[0];
		walk.Do(Line("devmode") + ";" + Line("giverations lots") + ";" + Line("flibbertigibbet") + ";" + Line("kill " + diego)
			+ ";" + Line("setdate 5") + ";" + Line("addevent Nowhere") + ";" + Line("giveitem Sausage") + ";" + Line("smite"));
		List<Walk.Control> screen = walk.Screen();
		Assert.True(Has(screen, "Debug settings enabled"));
		Assert.True(Has(screen, "Unrecognised syntax  use \"GiveRations <Number>\""));
		Assert.True(Has(screen, "Unrecognised input"));
		Assert.DoesNotContain(screen, x => x.Text.StartsWith(diego + " ") && x.Y < 64);
		Assert.True(Has(screen, "Days passed set to 5"));
		Assert.True(Has(screen, "Saturday, May 18, 1518"));
		Assert.True(Has(screen, "No event with the tag \"Nowhere\" was found"));
		Assert.True(Has(screen, "Unrecognised item name"));
		Assert.True(Has(screen, "Unrecognised syntax  use \"Smite <GivenName>\""));
	}

	[Fact]
	public void ConsoleTestsIlluminatiListsScriptVariables()
	{
		using var walk = new Walk();
		walk.ToMap();
		walk.Do(Line("int foo 3") + ";" + Line("illuminati"));
		List<Walk.Control> viewer = walk.Screen();
		Walk.Find(viewer, "Game Logic Variables", "Label");
		Walk.Find(viewer, "foo: 3", "Label");

		walk.Do("click " + Walk.Find(viewer, "Close").Index);
		List<Walk.Control> map = walk.Screen();
		Assert.False(Has(map, "Game Logic Variables"));
		Walk.Find(map, "Party");
	}

	// First start: the Override folder gets README.txt and the English, Spanish and Deutsch copies. Later starts in the
	// same game folder keep the files as they are, replace an outdated GUI file (keeping the old one) and list a
	// custom language folder in Options.
	[Fact]
	public void ConsoleTestsOverrideFolderMadeOnce()
	{
		using var run = new PlayerRun();
		string commands = "wait 130";
		string Click(string text) => commands += ";click " + Walk.Find(Walk.Parse(run.Run(commands + ";screen")), text).Index + ";wait 3";
		Click("buttonEnglish");
		run.Run(commands);
		string root = Path.Combine(PlayerRun.GameFolder(run.Home), "Override");
		Assert.True(File.Exists(Path.Combine(root, "README.txt")));
		foreach (string folder in new[] { "English", "Spanish", "Deutsch" })
		{
			foreach (string file in new[] { "Hispaniola.xml", "Yucatan.xml", "RandomEvents.xml" })
			{
				Assert.True(File.Exists(Path.Combine(root, folder, file)), folder + "/" + file);
			}
		}
		Assert.True(File.Exists(Path.Combine(root, "Deutsch", "GUILanguage-de.xml")));

		File.AppendAllText(Path.Combine(root, "README.txt"), "edited");
		string gui = Path.Combine(root, "English", "GUILanguage-en.xml");
		File.WriteAllText(gui, "<GUILanguage><NewGame>Old</NewGame></GUILanguage>");
		Directory.CreateDirectory(Path.Combine(root, "Klingon"));
		File.Copy(Path.Combine(root, "English", "Hispaniola.xml"), Path.Combine(root, "Klingon", "Hispaniola.xml"));

		// The second start: the language is known, so the title menu comes up at once.
		commands = "wait 130";
		Click("Options");
		Click("Gameplay");
		Click("English");
		List<Walk.Control> languages = Walk.Parse(run.Run(commands + ";screen")).Where(x => x.Kind == "Button" && x.X == 1420).ToList();
		Assert.Equal(new[] { "English", "Deutsch", "English", "Klingon", "Spanish" }, languages.Select(x => x.Text));
		Assert.EndsWith("edited", File.ReadAllText(Path.Combine(root, "README.txt")));
		Assert.Single(Directory.GetFiles(Path.Combine(root, "English"), "GUILanguage-en_old*.xml"));
		Assert.Contains("VersionXML", File.ReadAllText(gui));

		// Deutsch is one of the GUI languages: picking it turns the options screen German.
		commands += ";click " + Walk.Find(languages, "Deutsch").Index + ";wait 3";
		Walk.Find(Walk.Parse(run.Run(commands + ";screen")), "Optionen und Einstellungen", "Label");
	}
}
