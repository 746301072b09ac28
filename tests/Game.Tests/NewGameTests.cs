// New Game -> campaign -> character creation -> follower selection -> character review, driven through
// the player's own loop. Controls are found by their text in the `screen` output.
public class NewGameTests
{
	static Walk.Control Find(List<Walk.Control> screen, string text, string kind = null) => Walk.Find(screen, text, kind);

	static bool Has(List<Walk.Control> screen, string text) => screen.Any(x => x.Text == text);

	// Title (English) -> New Game -> Hispaniola selected by default -> Begin.
	static Walk ToCharacterCreation()
	{
		var w = new Walk();
		w.Click("buttonEnglish");
		w.Click("New Game");
		w.Click("Begin");
		w.Do("wait 5");
		Assert.True(Has(w.Screen(), "Character Creation"));
		return w;
	}

	// The value label of skill row `row` follows its "+" button.
	static int SkillValue(List<Walk.Control> screen, int row)
	{
		Walk.Control plus = screen.Where(x => x.Text == "IncreaseButtonStyle").ElementAt(row);
		return int.Parse(screen[plus.Index + 1].Text);
	}

	static int PointsLeft(List<Walk.Control> screen) => int.Parse(screen[Find(screen, "Points Left").Index + 1].Text);

	// Spends the 8 points of the pool: two on each of the first four skills.
	static void SpendAllPoints(Walk w)
	{
		List<Walk.Control> screen = w.Screen();
		foreach (Walk.Control plus in screen.Where(x => x.Text == "IncreaseButtonStyle").Take(4))
		{
			w.Do("click " + plus.Index);
			w.Do("click " + plus.Index);
		}
	}

	[Fact]
	public void NewGame_CharacterCreation_EmptyNameIsRefused_ThenANamedLeaderGoesOn()
	{
		using Walk w = ToCharacterCreation();
		SpendAllPoints(w);
		Assert.Equal(0, PointsLeft(w.Screen()));

		// Empty the given name: focus the field and delete every character (the random name differs at each start).
		List<Walk.Control> screen = w.Screen();
		w.Retype(screen.First(x => x.Kind == "TextField"), "");
		screen = w.Screen();
		// An empty field is listed by its style's name.
		Assert.Contains(screen.First(x => x.Kind == "TextField").Text, new[] { string.Empty, "textbox" });

		w.Click("Next");
		w.Do("wait 3");
		screen = w.Screen();
		Assert.True(Has(screen, "Character Creation"), "Next went on with an empty name");
		Assert.False(Has(screen, "Select Followers"));

		w.Do("click " + screen.First(x => x.Kind == "TextField").Index);
		w.Do("type Rodrigo");
		screen = w.Screen();
		Assert.Equal("Rodrigo", screen.First(x => x.Kind == "TextField").Text);

		w.Click("Next");
		w.Do("wait 3");
		Assert.True(Has(w.Screen(), "Select Followers"), "Next did not go on with a name");
	}

	[Fact]
	public void NewGame_CharacterCreation_SkillPointsStayWithinTheirLimits()
	{
		using Walk w = ToCharacterCreation();
		List<Walk.Control> screen = w.Screen();
		Assert.Equal(8, PointsLeft(screen));
		Assert.Equal(3, SkillValue(screen, 0));

		// Next is refused while points remain.
		w.Click("Next");
		w.Do("wait 3");
		Assert.True(Has(w.Screen(), "Character Creation"));

		// A skill does not go below 1; each point taken out returns to the pool.
		Walk.Control tacticsMinus = screen.Where(x => x.Text == "DecreaseButtonStyle").ElementAt(0);
		for (int i = 0; i < 5; i++)
		{
			w.Do("click " + tacticsMinus.Index);
		}
		screen = w.Screen();
		Assert.Equal(1, SkillValue(screen, 0));
		Assert.Equal(10, PointsLeft(screen));

		// A skill does not go above 10.
		Walk.Control diplomacyPlus = screen.Where(x => x.Text == "IncreaseButtonStyle").ElementAt(1);
		for (int i = 0; i < 12; i++)
		{
			w.Do("click " + diplomacyPlus.Index);
		}
		screen = w.Screen();
		Assert.Equal(10, SkillValue(screen, 1));
		Assert.Equal(3, PointsLeft(screen));

		// Nothing is raised once the pool is empty.
		Walk.Control healingPlus = screen.Where(x => x.Text == "IncreaseButtonStyle").ElementAt(2);
		for (int i = 0; i < 5; i++)
		{
			w.Do("click " + healingPlus.Index);
		}
		screen = w.Screen();
		Assert.Equal(6, SkillValue(screen, 2));
		Assert.Equal(0, PointsLeft(screen));

		w.Click("Next");
		w.Do("wait 3");
		Assert.True(Has(w.Screen(), "Select Followers"));
	}

	[Fact]
	public void NewGame_FollowerSelection_NextStaysGreyedUntilTenAreHired()
	{
		using Walk w = ToCharacterCreation();
		SpendAllPoints(w);
		w.Click("Next");
		w.Do("wait 3");
		Find(w.Screen(), "Followers: 0 / 10");

		// Auto Hire fills the expedition; Dismiss takes the selected one out again.
		w.Click("Auto Hire");
		List<Walk.Control> screen = w.Screen();
		Find(screen, "Followers: 10 / 10");
		w.Do("click " + Find(screen, Walk.Hired(screen)[0], "Button").Index);
		w.Click("Dismiss");
		Find(w.Screen(), "Followers: 9 / 10");

		// Next is greyed at 9 and says why.
		w.Click("Next");
		w.Do("wait 3");
		screen = w.Screen();
		Assert.True(Has(screen, "Select Followers"), "Next went on with 9 followers");
		Find(screen, "You must hire 10 expedition members before moving on.", "Box");

		// Further down the list there are candidates left to hire; one more makes 10, and Next goes on.
		w.Do("click " + screen.First(x => x.Kind == "Scrollbar").Index);
		screen = w.Screen();
		w.Do("click " + screen.Last(x => x.Kind == "Button" && x.Index >= 4 && screen[x.Index - 4].Text == "toggleOffStyle").Index);
		w.Click("Hire");
		Find(w.Screen(), "Followers: 10 / 10");
		w.Click("Next");
		w.Do("wait 3");
		Assert.True(Has(w.Screen(), "Review Character"), "Next did not go on with 10 followers");
	}
}
