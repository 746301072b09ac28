using System.Text.RegularExpressions;
using UnityEngine;

// Save, load, autosave and the pause menu, through the player's loop: a first run on the map saves and camps, a second
// run in the same game folder loads from the title screen and from the pause menu.
public class SaveTests
{
	// Screen points (1920x1080) of the pause menu's buttons, the save and load windows and the camp.
	const string PauseSave = "click 960 440", PauseLoad = "click 960 504", PauseResume = "click 960 376", PauseMainMenu = "click 960 632";
	const string WindowBack = "click 800 834", WindowMiddle = "click 960 834", WindowRight = "click 1120 834";
	const string Row0 = "click 947 349", Row1 = "click 947 413", ConfirmYes = "click 870 550";
	const string MakeCamp = "click 1832 956", Camp = "click 1375 930";

	static string Saves(string home) => Path.Combine(PlayerRun.GameFolder(home), "Saves");

	static List<string> Files(string home) => Directory.GetFiles(Saves(home)).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal).ToList();

	// The screens printed by the `screen` commands of a run, in order (each a list of control texts).
	static List<List<string>> Screens(string output)
	{
		var screens = new List<List<string>>();
		foreach (string line in output.Split('\n'))
		{
			Match m = Regex.Match(line, "^(\\d+): \\w+ \"(.*)\" \\(");
			if (m.Success)
			{
				if (m.Groups[1].Value == "0")
				{
					screens.Add(new List<string>());
				}
				screens[^1].Add(m.Groups[2].Value);
			}
		}
		return screens;
	}

	[Fact]
	public void SaveTests_SaveCampLoadDeleteAndPauseMenu()
	{
		using var walk = new Walk();
		walk.ToMap();
		using var run = new PlayerRun();
		// Run 1: Esc opens the pause menu; Save with an empty name does nothing; "first" is saved on May 13; back to the
		// map, a camp passes a day and autosaves.
		string first = run.Run(walk.Commands + ";key Escape;wait 3;screen;" + PauseSave + ";wait 3;" + WindowRight + ";screen;type first;" + WindowRight
			+ ";screen;" + WindowBack + ";" + PauseResume + ";" + MakeCamp + ";wait 20;" + Camp + ";wait 150;screen");
		List<List<string>> screens = Screens(first);
		Assert.Contains("Resume Game", screens[^4]);
		Assert.Contains("Save Game", screens[^4]);
		Assert.Contains("Quit Game", screens[^4]);
		Assert.DoesNotContain("Game Saved", screens[^3]);
		Assert.Contains("Game Saved", screens[^2]);
		Assert.Contains("first", screens[^2]);
		Assert.Contains("Tuesday, May 14, 1518", screens[^1]);
		Assert.Equal(new[] { "Autosave 1.map", "Autosave 1.sav", "Autosave 1_GameLog.txt", "first.map", "first.sav", "first_GameLog.txt" }, Files(run.Home));
		Assert.True(new FileInfo(Path.Combine(Saves(run.Home), "first.map")).Length > 1024 * 1024 * 4);

		// The leader's Scouting in "first" becomes 7 (through the game's own cipher), to be seen again after the load.
		SaveAndLoadManager cipher = new GameObject("SaveAndLoadManager").AddComponent<SaveAndLoadManager>();
		string sav = Path.Combine(Saves(run.Home), "first.sav");
		string plain = cipher.decryptData(File.ReadAllText(sav));
		Assert.Contains("<Scouting>3</Scouting>", plain);
		File.WriteAllText(sav, cipher.encryptData(plain.Replace("<Scouting>3</Scouting>", "<Scouting>7</Scouting>")));

		// "first" is the older save: the list shows it second.
		foreach (string f in Directory.GetFiles(Saves(run.Home), "first*"))
		{
			File.SetLastWriteTime(f, DateTime.Now.AddHours(-1));
		}

		// Run 2: the title's load list, load "first" (May 13, Scouting 7 on the Objectives page); in game load "Autosave 1" (May 14), delete it; Main Menu.
		string second = run.Run("wait 230;click 960 440;wait 5;screen;" + Row1 + ";" + WindowRight + ";wait 400;level;click 1832 908;wait 3;screen;click 1540 930;wait 3;key Escape;wait 3;"
			+ PauseLoad + ";wait 3;" + Row0 + ";" + WindowRight + ";" + ConfirmYes + ";wait 400;screen;key Escape;wait 3;" + PauseLoad + ";wait 3;"
			+ Row0 + ";" + WindowMiddle + ";screen;" + ConfirmYes + ";screen;" + WindowBack + ";wait 3;" + PauseMainMenu + ";" + ConfirmYes + ";wait 200;level");
		screens = Screens(second);
		List<string> list = screens[0];
		Assert.Equal(new[] { "Autosave 1", "first" }, list.Where(x => x == "Autosave 1" || x == "first"));
		Assert.Contains("Monday, May 13, 1518", screens[1]);
		Assert.Equal("7", screens[1][screens[1].IndexOf("Scouting") - 1]);
		Assert.Contains("Tuesday, May 14, 1518", screens[2]);
		Assert.Contains("Delete save Autosave 1?", screens[3]);
		Assert.DoesNotContain("Autosave 1", screens[4]);
		Assert.Contains("first", screens[4]);
		Assert.EndsWith("TitleScreen", second.Split('\n').Last(l => l == "Hispaniola" || l == "TitleScreen"));
		Assert.DoesNotContain("Autosave 1.sav", Files(run.Home));
		Assert.DoesNotContain("Autosave 1.map", Files(run.Home));
		Assert.DoesNotContain("Autosave 1_GameLog.txt", Files(run.Home));
	}

	[Fact]
	public void SaveTests_LoadListRefusesOtherVersionAndMissingMap()
	{
		using var walk = new Walk();
		walk.ToMap();
		using var run = new PlayerRun();
		run.Run(walk.Commands + ";key Escape;wait 3;" + PauseSave + ";wait 3;type first;" + WindowRight);
		// Saves the game will not take: one without its .map, one of an older version (written with the game's own cipher).
		string saves = Saves(run.Home);
		File.Copy(Path.Combine(saves, "first.sav"), Path.Combine(saves, "nomap.sav"));
		File.WriteAllText(Path.Combine(saves, "old.sav"), new GameObject("SaveAndLoadManager").AddComponent<SaveAndLoadManager>()
			.encryptData("<Root Version=\"2.0.0.4\"><Level>Hispaniola</Level></Root>"));
		File.Copy(Path.Combine(saves, "first.map"), Path.Combine(saves, "old.map"));

		string output = run.Run("wait 230;click 960 440;wait 5;screen");
		List<string> list = Screens(output)[^1];
		Assert.Contains("first", list);
		Assert.DoesNotContain("nomap", list);
		Assert.DoesNotContain("old", list);
		Assert.Contains("Couldn't find map to load", output);
		Assert.Contains("nomap.sav is corrupt", output);
		Assert.Contains("old.sav is corrupt", output);
	}

	// A custom language (a Pirate folder in Override) picked in the title's Options: the camp's autosave loads with
	// its day and the tutorial panel, the log has no exception, and a save after it is written.
	[Fact]
	public void SaveTests_LoadUnderCustomLanguage()
	{
		using var walk = new Walk();
		walk.ToMap();
		using var run = new PlayerRun();
		run.Run(walk.Commands + ";" + MakeCamp + ";wait 20;" + Camp + ";wait 150");
		string root = Path.Combine(PlayerRun.GameFolder(run.Home), "Override");
		Directory.CreateDirectory(Path.Combine(root, "Pirate"));
		File.Copy(Path.Combine(root, "English", "Hispaniola.xml"), Path.Combine(root, "Pirate", "Hispaniola.xml"));
		File.Copy(Path.Combine(root, "English", "GUILanguage-en.xml"), Path.Combine(root, "Pirate", "GUILanguage-pirate.xml"));

		// Options -> Gameplay -> the language list -> Pirate (after Deutsch and English) -> Back; load "Autosave 1"; save it as "second".
		string output = run.Run("wait 230;click 960 632;wait 3;click 627 372;wait 3;click 1520 209;wait 3;click 1520 281;wait 3;click 627 732;wait 3;"
			+ "click 960 440;wait 5;" + Row0 + ";" + WindowRight + ";wait 400;screen;key Escape;wait 3;" + PauseSave + ";wait 3;type second;" + WindowRight + ";screen");
		List<List<string>> screens = Screens(output);
		Assert.Contains("Tuesday, May 14, 1518", screens[^2]);
		Assert.Contains("Getting Started", screens[^2]);
		Assert.Contains("Game Saved", screens[^1]);
		string log = File.ReadAllText(Path.Combine(run.Home, "unity3d", "Player.log"));
		Assert.Contains("language=custom", log);
		Assert.DoesNotContain("Exception", log);
	}

	[Fact]
	public void SaveTests_IronManHasOneAutosaveAndNoManualSave()
	{
		using var walk = new Walk();
		walk.ToMap();
		// The Iron Man toggle of the campaign screen, clicked before its Begin (the third click of the walk).
		int begin = Regex.Matches(walk.Commands, ";click ")[2].Index;
		string commands = walk.Commands.Insert(begin, ";click 1613 366");
		using var run = new PlayerRun();
		string output = run.Run(commands + ";key Escape;wait 3;" + PauseSave + ";wait 3;screen;" + PauseResume + ";" + MakeCamp + ";wait 20;" + Camp
			+ ";wait 150;key Escape;wait 3;click 960 696;" + ConfirmYes);
		List<string> menu = Screens(output)[^1];
		Assert.Contains("Resume Game", menu);
		Assert.DoesNotContain("Back", menu);
		List<string> files = Files(run.Home);
		Assert.Equal(3, files.Count);
		Assert.All(files, f => Assert.StartsWith("Iron Man ", f));
		Assert.Contains("application quit", output);
	}
}
