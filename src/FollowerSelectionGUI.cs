/*
 * Each OnGUI pass draws two half-window pages: the left page scrolls through the candidates, each
 * row with a party checkbox, a portrait, a clickable name and a type icon, and the right page
 * shows the picked candidate's details with Hire, Dismiss and Next. Party membership is read from
 * _playerInfo.followerList on every pass, so the checkboxes, the counter and the button states
 * follow any change from the frame before. Hire, Dismiss and Auto Hire all go through
 * ToggleFollower, which keeps the party at or below maxFollowers. Start must copy the styles,
 * trims and icons from the scene's DialogGUI before anything can be drawn. Hover tooltips are
 * collected during the pass and drawn last.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The new-game screen where the player picks the starting followers. The left page lists the
/// candidates (PlayerInfo.OriginalFollList, the FollowerAdd entries of "Event: START"); clicking one
/// shows it on the right page, where Hire adds it to the party (PlayerInfo.followerList) and Dismiss
/// takes it out again. Auto Hire fills the party. Back returns to character creation and Next, once 10
/// are hired, goes on to the character review.
/// Styles, trims and icons are copied from the scene's DialogGUI in Start.
/// </summary>
public class FollowerSelectionGUI : DialogGUI
{
	/// <summary>
	/// The expedition's size: the player must hire 10 members before moving on (Tooltips
	/// guiExpeditionSelectionList, greyedNextFollowerSelection).
	/// </summary>
	private int maxFollowers = 10;
	
	/// <summary>
	/// Gap added below each tiny portrait to make one list row; the scroll content is the candidate
	/// count times that row height, so with 40-pixel portraits 12 candidates give 12 * 45 = 540
	/// pixels.
	/// </summary>
	public int rowSpacing = 5;
	public int iconsTypeXOffset = 10;
	
	/// <summary>
	/// Filled in Start from GUIStyleLibrary: the click sound plays for Back, Auto Hire, Hire,
	/// Dismiss and Next, and the tap sound plays when a name is clicked.
	/// </summary>
	AudioClip soundButtonClick1;
	AudioClip soundButtonTap;
	
	/// <summary>
	/// Cleared at the start of every OnGUI pass and overwritten by each hovered area in drawing
	/// order, so an area checked later wins. A type icon checked inside the list overrides the
	/// list's own tooltip.
	/// </summary>
	private string tooltiptext = string.Empty;
	
	/// <summary>
	/// The candidate shown on the right page: the last one clicked, or the first of the list.
	/// </summary>
	private Follower shownFollower;
	
	/// <summary>
	/// Cache of the wrapped biography with the follower and language it was built for, so
	/// ParseTextPages runs only when one of them changes.
	/// </summary>
	private string bioParsed;
	private Follower bioParsedFollower;
	private LanguagesSupported bioParsedLanguage;
	
	/// <summary>
	/// Resets the inherited tooltip and scroll state, so the list opens at its top with no tooltip
	/// left over.
	/// </summary>
	void Awake()
	{
		tooltipsaved = string.Empty;
		scrollviewposition = Vector2.zero;
	}
	
	// Use this for initialization
	void Start()
	{
		// Needs scene objects named GUIDrawer and DialogGUI; GameObject.Find returns null when one
		// is missing, and the GetComponent call then throws.
		guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();
		DialogGUI dialoggui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
		
		// The button styles are shared with the event window, so both screens look the same.
		buttonGUIstyle = dialoggui.buttonGUIstyle;
		buttonGreyedGUIstyle = dialoggui.buttonGreyedGUIstyle;
		soundButtonClick1 = GUIStyleLibrary.Instance.soundButtonClick;
		soundButtonTap = GUIStyleLibrary.Instance.soundButtonTap;
		
		trimBottomMiddle = dialoggui.trimBottomMiddle;
		trimBottomLeft = dialoggui.trimBottomLeft;
		trimBottomRight = dialoggui.trimBottomRight;
		trimTopMiddle = dialoggui.trimTopMiddle;
		trimTopRight = dialoggui.trimTopRight;
		trimTopLeft = dialoggui.trimTopLeft;
		
		// Layout fractions taken from DialogGUI; Update keeps the two screen-height fractions
		// within 0 to 1.
		heightpercentage = dialoggui.heightpercentage;
		heightfromtop = dialoggui.heightfromtop;
		texturesize = dialoggui.texturesize;
		centertexturesize = dialoggui.centertexturesize;
		ratioHeight = dialoggui.ratioHeight;
		ratioWidth = dialoggui.ratioWidth;
		
		// These icons are what GetTypeIcon returns for the list rows.
		SoldierIcon = dialoggui.SoldierIcon;
		HunterIcon = dialoggui.HunterIcon;
		ScholarIcon = dialoggui.ScholarIcon;
		DoctorIcon = dialoggui.DoctorIcon;
		ScoutIcon = dialoggui.ScoutIcon;
		ShamanIcon = dialoggui.ShamanIcon;
		TrapperIcon = dialoggui.TrapperIcon;
		WarriorIcon = dialoggui.WarriorIcon;
		ChampionIcon = dialoggui.ChampionIcon;
		AmazonIcon = dialoggui.AmazonIcon;
		CivilianIcon = dialoggui.CivilianIcon;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Both are fractions of the screen height.
		heightpercentage = Mathf.Clamp(heightpercentage, 0.0f, 1.0f);
		heightfromtop = Mathf.Clamp(heightfromtop, 0.0f, 1.0f);
	}
	
	/// <summary>
	/// Adds the candidate to the party, or takes it out when it is already in. A candidate is added
	/// only while the party is below maxFollowers. The party keeps the order of FollowerComparer,
	/// as every other addition to followerList does.
	/// </summary>
	public void ToggleFollower(Follower follower)
	{
		// Removing has no size check, so Dismiss works even with a full party, while adding an
		// 11th member does nothing.
		if (_playerInfo.followerList.Contains(follower))
		{
			_playerInfo.followerList.Remove(follower);
		}
		else if (_playerInfo.followerList.Count < maxFollowers)
		{
			_playerInfo.followerList.Add(follower);
			_playerInfo.followerList.Sort(new FollowerComparer());
		}
	}
	
	/// <summary>
	/// Every type that is not listed, including Civilian, falls to the civilian icon.
	/// </summary>
	Texture GetTypeIcon(FollowerType type)
	{
		switch (type)
		{
		case FollowerType.Doctor:
			return DoctorIcon;
		case FollowerType.Hunter:
			return HunterIcon;
		case FollowerType.Scholar:
			return ScholarIcon;
		case FollowerType.Scout:
			return ScoutIcon;
		case FollowerType.Soldier:
			return SoldierIcon;
		case FollowerType.Shaman:
			return ShamanIcon;
		case FollowerType.Trapper:
			return TrapperIcon;
		case FollowerType.Warrior:
			return WarriorIcon;
		case FollowerType.Champion:
			return ChampionIcon;
		case FollowerType.Amazon:
			return AmazonIcon;
		default:
			return CivilianIcon;
		}
	}
	
	void OnGUI()
	{
		// The first pass only looks up the LanguageHandler, as in the other dialogs.
		if (_languageHandler == null)
		{
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
			return;
		}
		// Looked up once and then kept for later passes.
		if (_playerInfo == null)
		{
			_playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		}
		// Uses the dialog depth so this screen layers the same way as the event window.
		GUI.depth = DialogGUI.dialogGUIDepth;
		tooltiptext = string.Empty;
		
		// If there are no candidates, shownFollower stays null and the right page shows only its
		// headings and greyed buttons.
		List<Follower> candidates = _playerInfo.OriginalFollList;
		if (shownFollower == null && candidates.Count > 0)
		{
			shownFollower = candidates[0];
		}
		
		// The cast happens before the division, so a width of 1001.6 becomes 1001 and then 500 for
		// each page.
		Vector2 displaysize = guidrawer.DisplayWindow(true);
		int width = (int)displaysize.x / 2;
		int height = (int)displaysize.y;
		
		GUIStyle headline28 = GUIStyleLibrary.Instance.headline28Style;
		GUIStyle headline24 = GUIStyleLibrary.Instance.headline24Style;
		GUIStyle headline18 = GUIStyleLibrary.Instance.headline18Style;
		GUIStyle headline14 = GUIStyleLibrary.Instance.headline14Style;
		GUIContent content;
		
		#region Left page: candidates
		GUI.BeginGroup(new Rect(0, 0, width, height));
		
		content = new GUIContent(_languageHandler.ShowTranslation("Select Followers", LanguagesSupported.en, false));
		GUI.Label(new Rect(marginleft5, margintop5, headline28.CalcSize(content).x, headline28.CalcSize(content).y), content, headline28);
		// The list starts below the title, and then below the trim bar drawn under it.
		int listtop = margintop5 + (int)headline28.CalcSize(content).y;
		DrawTrimLine(width, listtop, TrimBarDirection.Up, 5);
		listtop += trimTopLeft.height;
		
		// The bottom bar's height is kept free for the counter and the buttons.
		int listheight = height - bottomInfoBar - listtop;
		int rowheight = tinyPortraitHeight + rowSpacing;
		Texture checkedbox = GUIStyleLibrary.Instance.toggleOnStyle.normal.background;
		Texture uncheckedbox = GUIStyleLibrary.Instance.toggleOffStyle.normal.background;
		
		Rect listrect = new Rect(marginleft5, listtop, width - marginleft5, listheight);
		if (listrect.Contains(Event.current.mousePosition))
		{
			tooltiptext = _languageHandler.ShowTranslation("guiExpeditionSelectionList", LanguagesSupported.en, false);
		}
		// The content is narrower than the view by scrollBarOffset, so the scrollbar does not
		// cover the right-aligned type icons.
		scrollviewposition = GUI.BeginScrollView(listrect, scrollviewposition,
			new Rect(0, 0, width - scrollBarOffset, candidates.Count * rowheight));
		int y = 0;
		foreach (Follower follower in candidates)
		{
			// Read every frame, so the checkbox shows a Hire, Dismiss or Auto Hire on the next
			// pass.
			bool picked = _playerInfo.followerList.Contains(follower);
			int x = 0;
			Texture box = picked ? checkedbox : uncheckedbox;
			// Centred on the portrait row with integer halves: with a 40-pixel portrait and a
			// 16-pixel box, the box sits 20 - 8 = 12 pixels down.
			GUI.DrawTexture(new Rect(x, y + tinyPortraitHeight / 2 - box.height / 2, box.width, box.height), box);
			x += box.width + marginleft5;
			
			GUI.DrawTexture(new Rect(x, y, tinyPortraitWidth, tinyPortraitHeight), follower.followerTextureTiny);
			// The selected frame drawn over the portrait marks the candidate shown on the right
			// page.
			GUIStyle portraitstyle = follower == shownFollower ? GUIStyleLibrary.Instance.portraitButtonTinySelectedStyle : GUIStyleLibrary.Instance.portraitButtonTinyStyle;
			GUI.DrawTexture(new Rect(x, y, tinyPortraitWidth, tinyPortraitHeight), portraitstyle.normal.background);
			x += tinyPortraitWidth + marginleft5;
			
			Texture typeicon = GetTypeIcon(follower.followerType);
			// Right-aligned against the content width.
			Rect typerect = new Rect(width - scrollBarOffset - typeicon.width, y + tinyPortraitHeight / 2 - typeicon.height / 2, typeicon.width, typeicon.height);
			GUI.DrawTexture(typerect, typeicon);
			if (typerect.Contains(Event.current.mousePosition))
			{
				tooltiptext = _languageHandler.ShowTranslation("characterType" + follower.followerType.ToString() + "Full", LanguagesSupported.en, false);
			}
			
			// Clicking the name selects the candidate for Hire or Dismiss.
			content = new GUIContent(follower.GetFullName());
			Rect namerect = new Rect(x, y + tinyPortraitHeight / 2 - headline18.CalcSize(content).y / 2, headline18.CalcSize(content).x, headline18.CalcSize(content).y);
			// Only the name is a button; the checkbox is a drawn texture, and hiring happens on
			// the right page or through Auto Hire.
			if (GUI.Button(namerect, content, headline18))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
				}
				shownFollower = follower;
			}
			y += rowheight;
		}
		GUI.EndScrollView();
		
		// bottom bar: the party size, Back and Auto Hire
		int yBottom = height - bottomInfoBar;
		DrawTrimLine(width, yBottom, TrimBarDirection.Down, 5);
		// Shows the party size against the cap, as in "7 / 10".
		content = new GUIContent(_languageHandler.ShowTranslation("Followers:", LanguagesSupported.en, false) + " " + _playerInfo.followerList.Count + " / " + maxFollowers);
		GUI.Label(new Rect(width - rightPageLeftOffset - headline18.CalcSize(content).x - marginleft5, height - bottomInfoBar / 2 - headline18.CalcSize(content).y / 2f,
			headline18.CalcSize(content).x, headline18.CalcSize(content).y), content, headline18);
		
		// Releasing Escape also counts as Back.
		if (GUI.Button(new Rect(marginleft5, height - bottomInfoBar / 2 - buttonGUIstyle.fixedHeight / 2f, buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight),
			_languageHandler.ShowTranslation("Back", LanguagesSupported.en, false), buttonGUIstyle) || (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick1);
			}
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.CharacterCreation);
		}
		Rect autohirerect = new Rect(2 * marginleft5 + buttonGUIstyle.fixedWidth, height - bottomInfoBar / 2 - buttonGUIstyle.fixedHeight / 2f, buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight);
		// Candidates are tried in list order, and ToggleFollower stops additions at the cap: with
		// 7 hired, the first 3 unhired candidates join and the rest are skipped.
		if (GUI.Button(autohirerect, _languageHandler.ShowTranslation("Auto Hire", LanguagesSupported.en, false), buttonGUIstyle))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick1);
			}
			foreach (Follower follower in candidates)
			{
				if (!_playerInfo.followerList.Contains(follower))
				{
					ToggleFollower(follower);
				}
			}
		}
		if (autohirerect.Contains(Event.current.mousePosition))
		{
			tooltiptext = _languageHandler.ShowTranslation("guiExpeditionAutoHire", LanguagesSupported.en, false);
		}
		GUI.EndGroup();
		#endregion
		
		#region Right page: the shown candidate
		// The right page starts rightPageLeftOffset past the middle, so pagewidth is the half
		// width minus that offset.
		GUI.BeginGroup(new Rect(width + rightPageLeftOffset, 0, width - rightPageLeftOffset, height));
		int pagewidth = width - rightPageLeftOffset;
		
		content = new GUIContent(_languageHandler.ShowTranslation("Follower Info", LanguagesSupported.en, false));
		GUI.Label(new Rect(marginleft5, margintop5, headline28.CalcSize(content).x, headline28.CalcSize(content).y), content, headline28);
		int infoy = margintop5 + (int)headline28.CalcSize(content).y;
		DrawTrimLine(pagewidth, infoy, TrimBarDirection.Up, 5);
		infoy += trimTopLeft.height + margintop5;
		
		if (shownFollower != null)
		{
			content = new GUIContent(shownFollower.GetFullName());
			GUI.Label(new Rect(marginleft5, infoy, headline24.CalcSize(content).x, headline24.CalcSize(content).y), content, headline24);
			infoy += (int)headline24.CalcSize(content).y + margintop5;
			
			content = new GUIContent(_languageHandler.ShowTranslation("characterType" + shownFollower.followerType.ToString() + "Full", LanguagesSupported.en, false) + ", " +
				shownFollower.followerAge + _languageHandler.ShowTranslation("years old", LanguagesSupported.en, false));
			GUI.Label(new Rect(marginleft5, infoy, headline18.CalcSize(content).x, headline18.CalcSize(content).y), content, headline18);
			infoy += (int)headline18.CalcSize(content).y + margintop5;
			
			string traits = string.Empty;
			// Each trait name is translated and joined with a comma; an empty trait list leaves an
			// empty label.
			foreach (FollowerTraits trait in shownFollower.followerTraits)
			{
				traits += (traits == string.Empty ? string.Empty : ", ") + _languageHandler.ShowTranslation(trait.ToString(), LanguagesSupported.en, false);
			}
			content = new GUIContent(traits);
			GUI.Label(new Rect(marginleft5, infoy, headline18.CalcSize(content).x, headline18.CalcSize(content).y), content, headline18);
			infoy += (int)headline18.CalcSize(content).y + margintop5;
			
			// The biography is wrapped again only when the shown candidate or the language changes.
			// Any language other than English shows the Spanish biography, as FollowerManagementGUI.
			if (bioParsedFollower != shownFollower || bioParsedLanguage != OptionsMenu.Instance.CurrentLanguage)
			{
				// A null biography becomes an empty string before it is wrapped.
				string bio = OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en ? shownFollower.followerBio : shownFollower.followerBio_Es;
				bioParsed = ParseTextPages(bio ?? string.Empty, headline14, 0, pagewidth - 2 * marginleft5);
				bioParsedFollower = shownFollower;
				bioParsedLanguage = OptionsMenu.Instance.CurrentLanguage;
			}
			// The box is sized to the wrapped text, so its height grows with the biography.
			GUI.Box(new Rect(marginleft5, infoy, headline14.CalcSize(new GUIContent(bioParsed)).x, headline14.CalcSize(new GUIContent(bioParsed)).y), bioParsed, headline14);
		}
		
		DrawTrimLine(pagewidth, yBottom, TrimBarDirection.Down, 5);
		
		// Hire adds the shown candidate while there is room; Dismiss takes a hired one out.
		bool hired = shownFollower != null && _playerInfo.followerList.Contains(shownFollower);
		// Hire is allowed only for a shown candidate who is not yet hired while the party is below
		// the cap.
		bool canhire = shownFollower != null && !hired && _playerInfo.followerList.Count < maxFollowers;
		// Dismiss sits two button slots from the right edge, leaving the last slot for Next; Hire
		// sits to its left.
		Rect dismissrect = new Rect(pagewidth - 2 * (buttonGUIstyle.fixedWidth + marginleft5), height - bottomInfoBar / 2 - buttonGUIstyle.fixedHeight / 2f,
			buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight);
		Rect hirerect = new Rect(dismissrect.x - buttonGUIstyle.fixedWidth - marginleft5, dismissrect.y, buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight);
		// GUI.Button is called before the flag so the button is drawn even when greyed; a click on
		// a greyed button is ignored.
		bool hireclicked = GUI.Button(hirerect, _languageHandler.ShowTranslation("Hire", LanguagesSupported.en, false), canhire ? buttonGUIstyle : buttonGreyedGUIstyle) && canhire;
		bool dismissclicked = GUI.Button(dismissrect, _languageHandler.ShowTranslation("Dismiss", LanguagesSupported.en, false), hired ? buttonGUIstyle : buttonGreyedGUIstyle) && hired;
		if (hireclicked || dismissclicked)
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick1);
			}
			// At most one of the two clicks can be valid, because hired and canhire exclude each
			// other, so toggling does what the clicked button says.
			ToggleFollower(shownFollower);
		}
		
		// Next needs the whole expedition hired.
		Rect nextrect = new Rect(pagewidth - buttonGUIstyle.fixedWidth - marginleft5, height - bottomInfoBar / 2 - buttonGUIstyle.fixedHeight / 2f,
			buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight);
		// ToggleFollower never goes past the cap, so exactly maxFollowers means the expedition is
		// complete.
		if (_playerInfo.followerList.Count == maxFollowers)
		{
			if (GUI.Button(nextrect, _languageHandler.ShowTranslation("Next", LanguagesSupported.en, false), buttonGUIstyle))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick1);
				}
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.CharacterReview);
			}
		}
		else
		{
			// Drawn greyed only for its look; hovering tells why the player cannot go on.
			GUI.Button(nextrect, _languageHandler.ShowTranslation("Next", LanguagesSupported.en, false), buttonGreyedGUIstyle);
			if (nextrect.Contains(Event.current.mousePosition))
			{
				tooltiptext = _languageHandler.ShowTranslation("greyedNextFollowerSelection", LanguagesSupported.en, false);
			}
		}
		GUI.EndGroup();
		#endregion
		
		// This method opens two groups and has already closed both, so these two calls close
		// groups that were opened before OnGUI's own drawing started.
		GUI.EndGroup();
		GUI.EndGroup();
		
		// Draws whichever tooltip the last hovered area set during this pass, or nothing when none
		// was set.
		DrawTooltip(tooltiptext);
	}
}
