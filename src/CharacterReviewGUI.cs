/*
 * Draws the character review screen, a two-page dialog shown before a campaign starts. Start
 * copies textures and layout values from the scene's DialogGUI object and builds the icon lists
 * and attribute names. Each OnGUI pass then draws the left page from PlayerInfo: portrait, name,
 * follower counts by type, and a base, bonus and final row for each attribute. The right page
 * shows either a campaign texture or translated background text, which is re-wrapped only when the
 * language changes. The Begin and Back buttons switch the GamePlay menu state; Begin also records
 * the difficulty and starts the intro movie for the next scene.
 */
using System;
using System.Collections.Generic;

using JsonFx.Json;
using UnityEngine;

#region Character Review GUI

public class CharacterReviewGUI : DialogGUI
{

	public GUIStyle headline18, textbox, IncreaseButtonStyle, DecreaseButtonStyle, GenderButtonStyle;

	/// <summary>
	/// _playerInfoRightOffset is the horizontal gap added after the portrait width, where the name
	/// and follower icons start.
	/// </summary>
	public int _playerInfoRightOffset = 15, _nameTBWidth = 160;

	/// <summary>
	/// offsetPropertiesLabel places the name below the portrait's top edge; offsetPropertiesInfo is
	/// added into the vertical offset of the follower icon row.
	/// </summary>
	public int offsetPropertiesLabel = 12, offsetPropertiesInfo = 25;

	Camera camera1;


	private bool characterCreationVisible;
	string explanatoryTextBackground = "The year is 1518 - a year before Hernán Cortes would be elected captain of the third expedition to the South American mainland, where he would overthrow the Aztec empire. But that will not happen, because you have beaten him to the punch.\n\nYou are the eldest child of a Spanish nobleman, and you yourself hold the title of Hidalgo. With your father's backing, you have been the leader of a successful \"hermandad\" (meaning \"brotherhood\") back in the Old World - a peacekeeping association of armed individuals which protected the countryside around your father's town.\n\nDuring this time, you demonstrated an aptitude for leadership and strategy that earned you the respect of the people under your command - but it was time for a greater challenge. With the King's permission and your father's financial support, you purchased a ship and selected your crew from the best of the brothers and sisters in your hermandad.\n\nTogether, you are off on the long and arduous journey to explore the New World. In your cargo hold, you bring rations, medicine, equipment, and assorted valuables. You must first make a stop on the Caribbean island of Hispaniola, under Spanish domain since 1496. Here, you will hire servants or buy slaves, rest and restock, and gain what information you can about the New World.\n\nAfter five weeks on the Atlantic Ocean, your people gather on the deck as the call \"Land ahoy!\" rings out from the rigging. On a clear afternoon, gulls screeching in the wake of your ship, you sail into the port of Santo Domingo, the seat of Spanish colonial rule in the New World.";

	public bool CharacterCreationVisible { get { return characterCreationVisible; } set { characterCreationVisible = value; } }

	AudioClip soundButtonClick1;

	/// <summary>
	/// Attribute icons, indexed in the same order as AttributeName, so row j of the stats table
	/// draws iconsTextures[j].
	/// </summary>
	List<Texture> iconsTextures;

	public int _totalLabelOffset;

	public int _increaseDecreaseButtonsOffset;

	public int _offsetYAttributes;

	public List<string> attribDescriptions;

	/// <summary>
	/// Follower type icons in the order Doctor, Hunter, Scholar, Scout, Soldier, which must match
	/// the indices of the follower counts from PlayerInfo and the tooltip keys in OnGUI.
	/// </summary>
	List<Texture> typeiconsTextures;

	List<DisplayComponent> displaycomponents;

	Tooltips tooltipsbase;

	/// <summary>
	/// Language the cached explanatory text was last wrapped for; OnGUI compares it with the
	/// current option to decide whether to re-wrap.
	/// </summary>
	LanguagesSupported currentlanguage;

	/// <summary>
	/// Cached, wrapped background text, so the wrapping work is not repeated on every GUI pass.
	/// </summary>
	string explanatoryTextParsed;

	/// <summary>
	/// Tooltip key result for the current GUI pass; OnGUI clears it at the start, and whichever
	/// hovered region is drawn last sets the value passed to DrawTooltip.
	/// </summary>
	private string tooltiptext = string.Empty;

	/// <summary>
	/// Horizontal step between follower type icons; with 68 the five icons start at 0, 68, 136, 204
	/// and 272 pixels from the first one.
	/// </summary>
	public int iconsTypeXOffset = 68;
	/// <summary>
	/// Extra vertical offset added before the follower icon row is placed.
	/// </summary>
	public int iconsTypeYOffset = 80;



	private int _totalNumberPoints = 6;


	int minPoints = 0;
	private int maxPoints = 10;


	/// <summary>
	/// X position of the base value label in each attribute row, to the right of the icon.
	/// </summary>
	public int _attributeNumberLeftOffset = 55;


	/// <summary>
	/// Declaration order sets the row order of the stats table, and each name is matched as a
	/// string in OnGUI's switch, so renaming or reordering a member changes or drops a row.
	/// </summary>
	enum AttributeName
	{
		Tactics,
		Diplomacy,
		Healing,
		Survival,
		Scouting,
		Leadership
	}

	/// <summary>
	/// vOffsetAttributes is the vertical step between attribute rows; vOffset1stAttributes is the
	/// gap between the lower trim bar and the first row.
	/// </summary>
	public int vOffsetAttributes = 50, vOffset1stAttributes = 15, vOffset2ndAttributes = 60;

	int lengthAttributes;
	/// <summary>
	/// Names of the AttributeName members in declaration order, filled in Start.
	/// </summary>
	string[] attributesArray;


	static Dictionary<string, int> attributeLookup;



	/// <summary>
	/// Builds the attribute icon list and resets the inherited selection and scroll positions;
	/// Start rebuilds the icon list after copying the icons from DialogGUI.
	/// </summary>
	private void Awake()
	{

		tooltipsaved = string.Empty;

		iconsTextures = new List<Texture>();
		iconsTextures.Add(CombatIcon);
		iconsTextures.Add(DiplomacyIcon);
		iconsTextures.Add(HealingIcon);
		iconsTextures.Add(HuntingIcon);
		iconsTextures.Add(ScoutingIcon);
		iconsTextures.Add(LeaderchipIcon);

		selectedchoice = -1;

		scrollviewposition = Vector2.zero;
		scrollviewposition2 = Vector2.zero;
		scrollviewposition3 = Vector2.zero;

		displaycomponents = new List<DisplayComponent>();

	}


	// Use this for initialization
	void Start()
	{

		tooltipsbase = new Tooltips();

		// The GUIDrawer draws the window frame in OnGUI and returns its size, which sets the size
		// of both pages.
		guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();

		// The scene's DialogGUI instance is the source of shared styles, trim textures, layout
		// ratios and icons, so this dialog matches the other dialogs.
		DialogGUI DialogGUI = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();

		buttonGUIstyle = DialogGUI.buttonGUIstyle;

		soundButtonClick1 = GUIStyleLibrary.Instance.soundButtonClick;

		camera1 = GameObject.Find("Camera").GetComponent<Camera>();


		trimBottomMiddle = DialogGUI.trimBottomMiddle;
		trimBottomLeft = DialogGUI.trimBottomLeft;
		trimBottomRight = DialogGUI.trimBottomRight;
		trimTopMiddle = DialogGUI.trimTopMiddle;
		trimTopRight = DialogGUI.trimTopRight;
		trimTopLeft = DialogGUI.trimTopLeft;

		heightpercentage = DialogGUI.heightpercentage;
		heightfromtop = DialogGUI.heightfromtop;
		texturesize = DialogGUI.texturesize;

		centertexturesize = DialogGUI.centertexturesize;
		ratioHeight = DialogGUI.ratioHeight;
		ratioWidth = DialogGUI.ratioWidth;

		SoldierIcon = DialogGUI.SoldierIcon;
		HunterIcon = DialogGUI.HunterIcon;
		ScholarIcon = DialogGUI.ScholarIcon;
		DoctorIcon = DialogGUI.DoctorIcon;
		ScoutIcon = DialogGUI.ScoutIcon;

		ShamanIcon = DialogGUI.ShamanIcon;
		TrapperIcon = DialogGUI.TrapperIcon;
		WarriorIcon = DialogGUI.WarriorIcon;
		ChampionIcon = DialogGUI.ChampionIcon;
		AmazonIcon = DialogGUI.AmazonIcon;

		CivilianIcon = DialogGUI.CivilianIcon;


		// Order here must match the follower count indices used for the bonuses: 0 Doctor, 1
		// Hunter, 2 Scholar, 3 Scout, 4 Soldier.
		typeiconsTextures = new List<Texture>();
		typeiconsTextures.Add(DoctorIcon);
		typeiconsTextures.Add(HunterIcon);
		typeiconsTextures.Add(ScholarIcon);
		typeiconsTextures.Add(ScoutIcon);
		typeiconsTextures.Add(SoldierIcon);

		CombatIcon = DialogGUI.CombatIcon;
		HealingIcon = DialogGUI.HealingIcon;
		DiplomacyIcon = DialogGUI.DiplomacyIcon;
		LeaderchipIcon = DialogGUI.LeaderchipIcon;
		HuntingIcon = DialogGUI.HuntingIcon;
		ScoutingIcon = DialogGUI.ScoutingIcon;

		// Rebuilt after the attribute icons are copied above, in the same order as AttributeName,
		// so index j lines up with attributesArray[j].
		iconsTextures = new List<Texture>();
		iconsTextures.Add(CombatIcon);
		iconsTextures.Add(DiplomacyIcon);
		iconsTextures.Add(HealingIcon);
		iconsTextures.Add(HuntingIcon);
		iconsTextures.Add(ScoutingIcon);
		iconsTextures.Add(LeaderchipIcon);

		maleportrait = DialogGUI.maleportrait;
		femaleportrait = DialogGUI.femaleportrait;


		// Enum.GetValues returns members in ascending value order, which for this enum is
		// declaration order, so attributesArray reads Tactics, Diplomacy, Healing, Survival,
		// Scouting, Leadership.
		lengthAttributes = Enum.GetValues(typeof(AttributeName)).Length;
		attributesArray = new string[lengthAttributes];

		int i = 0;
		foreach (AttributeName value in Enum.GetValues(typeof(AttributeName)))
		{
			attributesArray[i] = value.ToString();
			i++;
		}


	}

	// Update is called once per frame
	void Update()
	{

		// Both values are fractions of the screen height; heightfromtop is multiplied by
		// Screen.height in OnGUI, so each frame keeps them within 0 to 1.
		heightpercentage = Mathf.Clamp(heightpercentage, 0.0f, 1.0f);
		heightfromtop = Mathf.Clamp(heightfromtop, 0.0f, 1.0f);
	}



	/// <summary>
	/// Forces the first text wrap even when the default value of currentlanguage already equals the
	/// selected language.
	/// </summary>
	bool firstTimeParsing = true;




	/// <summary>
	/// Immediate mode GUI, so the whole dialog is rebuilt on every GUI event, and button clicks and
	/// hover tooltips are handled during that same rebuild.
	/// </summary>
	void OnGUI()
	{

		// On the first pass the handler is only looked up and nothing is drawn; drawing starts on
		// the next GUI event.
		if (_languageHandler == null)
		{
			// grab the LanguageHandler object and initialize
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
			return;
		}


		tooltiptext = string.Empty;


		if (_playerInfo == null)
		{
			_playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		}
		
		// Each page is half the returned width; the left page spans 0 to width and the right page
		// starts at width plus rightPageLeftOffset.
		Vector2 displaysize = guidrawer.DisplayWindow(true);


		int displaywidth = (int)displaysize.x;
		int displayheight = (int)displaysize.y;

		int left = Screen.width / 2 - displaywidth / 2 + marginleft5;
		int top = (int)(Screen.height * heightfromtop) + texturesize + margintop5;
		int width = (displaywidth / 2);
		int height = (displayheight);



		// Left page group; positions inside it are relative to the group's top left corner.
		GUI.BeginGroup(new Rect(0, 0, width, height));





        GUIStyle headline18 = GUIStyleLibrary.Instance.headline18Style;
        GUIStyle headline24 = GUIStyleLibrary.Instance.headline24Style;
        GUIStyle headline28 = GUIStyleLibrary.Instance.headline28Style;

        GUIStyle labelsinfotextstyle = GUIStyleLibrary.Instance.headline18Style;
        GUIStyle portraitButtonStyleInfo = GUIStyleLibrary.Instance.portraitButtonSmallStyle;
		GUIContent content;

		// Character review (info) section

		content = new GUIContent(_languageHandler.ShowTranslation("Review Character", LanguagesSupported.en));
		// The header is sized to its own measured text, and that height sets where the trim bar
		// and the portrait go below it.
		GUI.Label(new Rect(marginleft5, margintop5, headline28.CalcSize(content).x, headline28.CalcSize(content).y), content, headline28);


		// draw bar
		int verttopoffset = margintop5 + (int)headline28.CalcSize(content).y;
		DrawTrimLine(width, verttopoffset, TrimBarDirection.Up);
        

		// character portrait

		Rect portraitRect = new Rect(marginleft5, 2 * margintop5 + (int)headline28.CalcSize(content).y + trimBottomLeft.height, maleportrait.width, maleportrait.height);

		// Any gender other than Male shows the female portrait.
		if (_playerInfo.gender == PlayerInfo.playerGender.Male)
		{
			GUI.DrawTexture(portraitRect, maleportrait);
		}
		else
		{
			GUI.DrawTexture(portraitRect, femaleportrait);
		}

		// Player portrait glow/bevel
		GUI.DrawTexture(portraitRect, portraitButtonStyleInfo.normal.background);



		// Name and follower icons start to the right of the portrait, using the male portrait's
		// width for both genders.
		int offsettext = maleportrait.width + _playerInfoRightOffset;

		string tempName = _playerInfo.playerNameGiven + " " + _playerInfo.playerNameFamily;
		content = new GUIContent(tempName);
		GUI.Label(new Rect(offsettext, portraitRect.y + offsetPropertiesLabel, headline24.CalcSize(content).x, headline24.CalcSize(content).y), content, headline24);
		// adjust
		int offsetY = offsetPropertiesLabel + (int)labelsinfotextstyle.CalcSize(content).y - (int)headline24.CalcSize(content).y + offsetPropertiesInfo;

		// for the labels with the number of followers, same offsetX has to be used
		int offsetXtemp = offsettext;

		// follower types icons
		offsetY += iconsTypeYOffset;

		// Translation keys for the follower type tooltips, indexed like typeiconsTextures.
		List<string> iconnames = new List<string>();
		iconnames.Add("characterTypeDoctor");
		iconnames.Add("characterTypeHunter");
		iconnames.Add("characterTypeScholar");
		iconnames.Add("characterTypeScout");
		iconnames.Add("characterTypeSoldier");


		// Index a of the type counts matches typeiconsTextures[a] and iconnames[a]; the loop reads
		// exactly five entries.
		int[] numbertypes = _playerInfo.GetNumberFollowersTypes();
		int[] numberranks = _playerInfo.GetNumberFollowersRanks();

		for (int a = 0; a < 5; a++)
		{
			
			// The mouse is tested against each icon's rectangle, so hovering an icon sets its type
			// tooltip.
			Rect rectfollowers = new Rect(offsetXtemp, offsetY, typeiconsTextures[a].width, typeiconsTextures[a].height);
			GUI.DrawTexture(rectfollowers, typeiconsTextures[a]);
			if (rectfollowers.Contains(Event.current.mousePosition))
			{
				tooltiptext = _languageHandler.ShowTranslation(iconnames[a], LanguagesSupported.en);
			}


			// Centers the count under its icon: for an icon 48 wide and a count 10 wide, the label
			// starts at icon x + 24 - 5 = icon x + 19.
			GUI.Label(new Rect(offsetXtemp + typeiconsTextures[a].width / 2 - labelsinfotextstyle.CalcSize(new GUIContent(numbertypes[a].ToString())).x / 2.0f,
			                   offsetY + typeiconsTextures[a].height + topmargin5,
			                   labelsinfotextstyle.CalcSize(new GUIContent(numbertypes[a].ToString())).x,
			                   labelsinfotextstyle.CalcSize(new GUIContent(numbertypes[a].ToString())).y), numbertypes[a].ToString(), labelsinfotextstyle);



			offsetXtemp += iconsTypeXOffset;
		}


		// Stats table starts below whichever is lower from here on, the portrait bottom plus a
		// margin; the follower row is not taken into account.
		int portraitbottom = (int)portraitRect.yMax + topmargin5;
		// character stats

		// DrawTrimLine
		DrawTrimLine(width, portraitbottom, TrimBarDirection.Up);

		// we add to where we were left. 
		int offsetYNew = portraitbottom + topmargin5 + trimTopMiddle.height;

		// first "titles"
		string basestring = _languageHandler.ShowTranslation("Base", LanguagesSupported.en);
		// Column headers: Base near the left, Bonus centered on the page, Final right-aligned
		// against width - scrollBarOffset + 2 * marginleft5.
		GUI.Label(new Rect(2*marginleft5, offsetYNew, labelsinfotextstyle.CalcSize(new GUIContent(basestring)).x, labelsinfotextstyle.CalcSize(new GUIContent(basestring)).y), basestring, labelsinfotextstyle);

		string bonusstring = _languageHandler.ShowTranslation("Bonus", LanguagesSupported.en);
		// Bonus values are drawn at the left edge of the centered Bonus header, so they line up
		// with its start, not its center.
		int bonusoffsetx = width / 2 - (int) labelsinfotextstyle.CalcSize(new GUIContent(bonusstring)).x / 2;
		GUI.Label(new Rect(width / 2 - labelsinfotextstyle.CalcSize(new GUIContent(bonusstring)).x / 2, offsetYNew, labelsinfotextstyle.CalcSize(new GUIContent(bonusstring)).x, labelsinfotextstyle.CalcSize(new GUIContent(bonusstring)).y), bonusstring, labelsinfotextstyle);

		string finalstring = _languageHandler.ShowTranslation("Final", LanguagesSupported.en);
		// Left edge of the Final header; final values are centered on that header's middle.
		int finaloffsetx = width - scrollBarOffset + 2 * marginleft5 - (int)labelsinfotextstyle.CalcSize(new GUIContent(finalstring)).x;
		GUI.Label(new Rect(width - scrollBarOffset + 2 * marginleft5 - labelsinfotextstyle.CalcSize(new GUIContent(finalstring)).x, offsetYNew, labelsinfotextstyle.CalcSize(new GUIContent(finalstring)).x, labelsinfotextstyle.CalcSize(new GUIContent(finalstring)).y), finalstring, labelsinfotextstyle);

		// move down
		offsetYNew = portraitbottom + 3 * topmargin5 + (int)labelsinfotextstyle.CalcSize(new GUIContent(finalstring)).y;

		// DrawTrimLine
		DrawTrimLine(width, offsetYNew, TrimBarDirection.Down);

		// place first icon
		int i = 0;

		// i accumulates vOffsetAttributes per drawn row, so with a step of 50 the rows sit 0, 50,
		// 100 and so on pixels below this point.
		int offsetYStat = offsetYNew + vOffset1stAttributes;
		int topOffsetAttribute = 0;

		for (int j = 0; j < lengthAttributes; j++)
		{
			topOffsetAttribute = offsetYStat + margintop5 + i;

			// Centers the label vertically on the icon: icon top + half icon height - half text
			// height, so for a 40-high icon and 20-high text the label sits 10 below the icon top;
			// the height of the tactics value is used for every row.
			int offsetStatText = topOffsetAttribute + (int)iconsTextures[j].height / 2 - (int)labelsinfotextstyle.CalcSize(new GUIContent(_playerInfo.skillTactics.ToString())).y / 2;
            Rect temprect;

            // Each case draws icon, base label, bonus label and final number, then sets a tooltip
            // when the mouse is over the row.
            switch (attributesArray[j])
			{
				case "Tactics":

					Rect iconrect = new Rect(marginleft5, topOffsetAttribute, iconsTextures[j].width, iconsTextures[j].height);


					GUI.DrawTexture(iconrect, iconsTextures[j]);


					content = new GUIContent(_playerInfo.skillTactics.ToString() + " " + _languageHandler.ShowTranslation(" Tactics", LanguagesSupported.en));
					GUI.Label(new Rect(_attributeNumberLeftOffset, offsetStatText, labelsinfotextstyle.CalcSize(content).x, labelsinfotextstyle.CalcSize(content).y), content, labelsinfotextstyle);

					// bonus
					int bonustactics = numbertypes[4] * 2;
					GUIContent bonustext = new GUIContent("+" + bonustactics.ToString() + _languageHandler.ShowTranslation(" from Soldiers", LanguagesSupported.en));
					GUI.Label(new Rect(bonusoffsetx, offsetStatText, labelsinfotextstyle.CalcSize(bonustext).x, labelsinfotextstyle.CalcSize(bonustext).y), bonustext, labelsinfotextstyle);

					// total

					int totaltactics = bonustactics + _playerInfo.skillTactics;
					// Centers the total on the Final header: header left + half header width -
					// half number width.
					temprect = new Rect(finaloffsetx + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(finalstring)).x / 2.0f - labelsinfotextstyle.CalcSize(new GUIContent(totaltactics.ToString())).x / 2.0f, offsetStatText,
										  labelsinfotextstyle.CalcSize(new GUIContent(totaltactics.ToString())).x,
										  labelsinfotextstyle.CalcSize(new GUIContent(totaltactics.ToString())).y);

					GUI.Label(temprect, totaltactics.ToString(), labelsinfotextstyle);

					// Hover area spans from the icon's left edge to the right edge of the final
					// number, at the icon's height.
					if (new Rect(iconrect.xMin, iconrect.yMin, temprect.xMax - iconrect.xMin, iconrect.height).Contains(Event.current.mousePosition))
					{
						tooltiptext = _languageHandler.ShowTranslation("statTactics", LanguagesSupported.en);
					}



					// Advances to the next row's top; Leadership, the last row, does not advance.
					i += vOffsetAttributes;
					break;
				case "Diplomacy":

					iconrect = new Rect(marginleft5, topOffsetAttribute, iconsTextures[j].width, iconsTextures[j].height);


					GUI.DrawTexture(iconrect, iconsTextures[j]);



					content = new GUIContent(_playerInfo.skillDiplomacy.ToString() + " " + _languageHandler.ShowTranslation(" Diplomacy", LanguagesSupported.en));
					GUI.Label(new Rect(_attributeNumberLeftOffset, offsetStatText, labelsinfotextstyle.CalcSize(content).x, labelsinfotextstyle.CalcSize(content).y), content, labelsinfotextstyle);

					// bonus

					int bonusdiplomacy = numbertypes[2] * 2;
					bonustext = new GUIContent("+" + bonusdiplomacy.ToString() + _languageHandler.ShowTranslation(" from Scholars", LanguagesSupported.en));
					GUI.Label(new Rect(bonusoffsetx, offsetStatText, labelsinfotextstyle.CalcSize(bonustext).x, labelsinfotextstyle.CalcSize(bonustext).y), bonustext, labelsinfotextstyle);

					// total

					int totaldiplomacy = bonusdiplomacy + _playerInfo.skillDiplomacy;
					temprect = new Rect(finaloffsetx + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(finalstring)).x / 2.0f - labelsinfotextstyle.CalcSize(new GUIContent(totaldiplomacy.ToString())).x / 2.0f, offsetStatText,
										  labelsinfotextstyle.CalcSize(new GUIContent(totaldiplomacy.ToString())).x,
										  labelsinfotextstyle.CalcSize(new GUIContent(totaldiplomacy.ToString())).y);

					GUI.Label(temprect, totaldiplomacy.ToString(), labelsinfotextstyle);

					if (new Rect(iconrect.xMin, iconrect.yMin, temprect.xMax - iconrect.xMin, iconrect.height).Contains(Event.current.mousePosition))
					{
						tooltiptext = _languageHandler.ShowTranslation("statDiplomacy", LanguagesSupported.en);
					}


					i += vOffsetAttributes;
					break;
				case "Healing":

					iconrect = new Rect(marginleft5, topOffsetAttribute, iconsTextures[j].width, iconsTextures[j].height);


					GUI.DrawTexture(iconrect, iconsTextures[j]);


					content = new GUIContent(_playerInfo.skillHealing.ToString() + " " + _languageHandler.ShowTranslation(" Healing", LanguagesSupported.en));
					GUI.Label(new Rect(_attributeNumberLeftOffset, offsetStatText, labelsinfotextstyle.CalcSize(content).x, labelsinfotextstyle.CalcSize(content).y), content, labelsinfotextstyle);

					// bonus

					int bonushealing = numbertypes[0] * 2;
					bonustext = new GUIContent("+" + bonushealing.ToString() + _languageHandler.ShowTranslation(" from Doctors", LanguagesSupported.en));
					GUI.Label(new Rect(bonusoffsetx, offsetStatText, labelsinfotextstyle.CalcSize(bonustext).x, labelsinfotextstyle.CalcSize(bonustext).y), bonustext, labelsinfotextstyle);

					// total

					int totalhealing = bonushealing + _playerInfo.skillHealing;
					temprect = new Rect(finaloffsetx + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(finalstring)).x / 2.0f - labelsinfotextstyle.CalcSize(new GUIContent(totalhealing.ToString())).x / 2.0f, offsetStatText,
										  labelsinfotextstyle.CalcSize(new GUIContent(totalhealing.ToString())).x,
										  labelsinfotextstyle.CalcSize(new GUIContent(totalhealing.ToString())).y);

					GUI.Label(temprect, totalhealing.ToString(), labelsinfotextstyle);

					if (new Rect(iconrect.xMin, iconrect.yMin, temprect.xMax - iconrect.xMin, iconrect.height).Contains(Event.current.mousePosition))
					{
						tooltiptext = _languageHandler.ShowTranslation("statHealing", LanguagesSupported.en);
					}


					i += vOffsetAttributes;
					break;
				case "Survival":
					iconrect = new Rect(marginleft5, topOffsetAttribute, iconsTextures[j].width, iconsTextures[j].height);


					GUI.DrawTexture(iconrect, iconsTextures[j]);


					content = new GUIContent(_playerInfo.skillSurvival.ToString() + " " + _languageHandler.ShowTranslation(" Survival", LanguagesSupported.en));
					GUI.Label(new Rect(_attributeNumberLeftOffset, offsetStatText, labelsinfotextstyle.CalcSize(content).x, labelsinfotextstyle.CalcSize(content).y), content, labelsinfotextstyle);

					// bonus

					int bonussurvival = numbertypes[1] * 2;
					bonustext = new GUIContent("+" + bonussurvival.ToString() + _languageHandler.ShowTranslation(" from Hunters", LanguagesSupported.en));
					GUI.Label(new Rect(bonusoffsetx, offsetStatText, labelsinfotextstyle.CalcSize(bonustext).x, labelsinfotextstyle.CalcSize(bonustext).y), bonustext, labelsinfotextstyle);

					// total

					int totalsurvival = bonussurvival + _playerInfo.skillSurvival;
					Rect temprect3 = new Rect(finaloffsetx + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(finalstring)).x / 2.0f - labelsinfotextstyle.CalcSize(new GUIContent(totalsurvival.ToString())).x / 2.0f,
											  offsetStatText,
											  labelsinfotextstyle.CalcSize(new GUIContent(totalsurvival.ToString())).x,
											  labelsinfotextstyle.CalcSize(new GUIContent(totalsurvival.ToString())).y);

					GUI.Label(temprect3, totalsurvival.ToString(), labelsinfotextstyle);

					if (new Rect(iconrect.xMin, iconrect.yMin,  temprect3.xMax - iconrect.xMin, iconrect.height).Contains(Event.current.mousePosition))
					{
						tooltiptext = _languageHandler.ShowTranslation("statSurvival", LanguagesSupported.en);
					}


					i += vOffsetAttributes;
					break;
				case "Scouting":

					iconrect = new Rect(marginleft5, topOffsetAttribute, iconsTextures[j].width, iconsTextures[j].height);


					GUI.DrawTexture(iconrect, iconsTextures[j]);



					content = new GUIContent(_playerInfo.skillScouting.ToString() + " " + _languageHandler.ShowTranslation(" Scouting", LanguagesSupported.en));
					GUI.Label(new Rect(_attributeNumberLeftOffset, offsetStatText, labelsinfotextstyle.CalcSize(content).x, labelsinfotextstyle.CalcSize(content).y), content, labelsinfotextstyle);

					// bonus

					int bonusscouting = numbertypes[3] * 2;
					bonustext = new GUIContent("+" + bonusscouting.ToString() + _languageHandler.ShowTranslation(" from Scouts", LanguagesSupported.en));
					GUI.Label(new Rect(bonusoffsetx, offsetStatText, labelsinfotextstyle.CalcSize(bonustext).x, labelsinfotextstyle.CalcSize(bonustext).y), bonustext, labelsinfotextstyle);

					// total

					int totalscouting = bonusscouting + _playerInfo.skillScouting;
					temprect = new Rect(finaloffsetx + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(finalstring)).x / 2.0f - labelsinfotextstyle.CalcSize(new GUIContent(totalscouting.ToString())).x / 2.0f, offsetStatText,
										  labelsinfotextstyle.CalcSize(new GUIContent(totalscouting.ToString())).x,
										  labelsinfotextstyle.CalcSize(new GUIContent(totalscouting.ToString())).y);

					GUI.Label(temprect, totalscouting.ToString(), labelsinfotextstyle);

					if (new Rect(iconrect.xMin, iconrect.yMin, temprect.xMax - iconrect.xMin, iconrect.height).Contains(Event.current.mousePosition))
					{
						tooltiptext = _languageHandler.ShowTranslation("statScouting", LanguagesSupported.en);
					}


					i += vOffsetAttributes;
					break;
				case "Leadership":

					iconrect = new Rect(marginleft5, topOffsetAttribute, iconsTextures[j].width, iconsTextures[j].height);


					GUI.DrawTexture(iconrect, iconsTextures[j]);


					content = new GUIContent(_playerInfo.skillLeadership.ToString() + " " + _languageHandler.ShowTranslation(" Leadership", LanguagesSupported.en));
					GUI.Label(new Rect(_attributeNumberLeftOffset, offsetStatText, labelsinfotextstyle.CalcSize(content).x, labelsinfotextstyle.CalcSize(content).y), content, labelsinfotextstyle);

					// bonus

					int tempbonusleadership = 0;

					// total

					int templeadership = tempbonusleadership + _playerInfo.skillLeadership;
					temprect = new Rect(finaloffsetx + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(finalstring)).x / 2.0f - labelsinfotextstyle.CalcSize(new GUIContent(templeadership.ToString())).x / 2.0f, offsetStatText,
										  labelsinfotextstyle.CalcSize(new GUIContent(templeadership.ToString())).x,
										  labelsinfotextstyle.CalcSize(new GUIContent(templeadership.ToString())).y);

					GUI.Label(temprect, templeadership.ToString(), labelsinfotextstyle);

					if (new Rect(iconrect.xMin, iconrect.yMin, temprect.xMax - iconrect.xMin, iconrect.height).Contains(Event.current.mousePosition))
					{
						tooltiptext = _languageHandler.ShowTranslation("statLeadership", LanguagesSupported.en);
					}

					break;
			}
		}

		// Closes the left page group, so the right page uses its own origin.
		GUI.EndGroup();





		// Some Background (explanatory text) section




		GUI.BeginGroup(new Rect(width + rightPageLeftOffset, 0, width - rightPageLeftOffset, height));

		// The Yucatan campaign shows a prebuilt background texture instead of the heading and
		// wrapped text.
		if (GamePlay.instance.CurrentCampaign == "Yucatan")
		{
			GUI.DrawTexture(new Rect(0, 0, GUIStyleLibrary.Instance.MexicotextureSomeBackground.width, GUIStyleLibrary.Instance.MexicotextureSomeBackground.height), GUIStyleLibrary.Instance.MexicotextureSomeBackground);

		}
		else
		{
		
			content = new GUIContent(_languageHandler.ShowTranslation("Some Background", LanguagesSupported.en));
		GUI.Label(new Rect(marginleft5, margintop5, GUIStyleLibrary.Instance.headline28Style.CalcSize(content).x, GUIStyleLibrary.Instance.headline28Style.CalcSize(content).y), content, GUIStyleLibrary.Instance.headline28Style);



		DrawTrimLine(width - rightPageLeftOffset, margintop5 + (int)GUIStyleLibrary.Instance.headline28Style.CalcSize(content).y, TrimBarDirection.Up);


				// explanatory text

				left = Screen.width / 2 - displaywidth / 2 + width + rightPageLeftOffset;
				top = (int)(Screen.height * heightfromtop) + texturesize + margintop5;


				int style14textheight = (int)GUIStyleLibrary.Instance.headline28Style.CalcSize(content).y;

				int textboxy = style14textheight + trimBottomLeft.height + 2 * margintop5;

				// Re-wraps only when the language option changes, or on the first pass, and caches
				// the result for later GUI events.
				if (currentlanguage != OptionsMenu.Instance.CurrentLanguage || firstTimeParsing)
				{
					// The translation of the key is wrapped with the 14-point style and the page
					// widths given here; the result is stored in explanatoryTextParsed.
					explanatoryTextParsed = ParseTextPages(_languageHandler.ShowTranslation("explanatoryTextBackground", LanguagesSupported.en), GUIStyleLibrary.Instance.headline14Style, width, 2 * width - marginleft5 - rightPageLeftOffset);
					currentlanguage = OptionsMenu.Instance.CurrentLanguage;
					if (firstTimeParsing)
					{
						firstTimeParsing = false;
					}
				}

				// The box is sized to the measured size of the already wrapped text, so line
				// breaks come only from the wrapping step.
				GUI.Box(new Rect(marginleft5, margintop5 + textboxy,
							  GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(explanatoryTextParsed)).x,
							  GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(explanatoryTextParsed)).y), 
							  explanatoryTextParsed, 
							  GUIStyleLibrary.Instance.headline14Style);


		} // if not specific campaign
 
		// Bottom bar position, measured up from the page height; both buttons are centered
		// vertically in this bar.
		int offsetYReset = height - bottomInfoBar;
        
		// draw bar
		DrawTrimLine(width, offsetYReset, TrimBarDirection.Down);


		// continue button



		if (GUI.Button(new Rect(width - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5, height - bottomInfoBar / 2 - buttonGUIstyle.fixedHeight / 2.0f, buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight),
		               _languageHandler.ShowTranslation("Begin", LanguagesSupported.en), buttonGUIstyle))
		{

			// The click sound plays only when the HUD object has an AudioSource.
			if (GameObject.FindGameObjectWithTag("HUD").GetComponent<AudioSource>() != null)
			{
				GameObject.FindGameObjectWithTag("HUD").GetComponent<AudioSource>().PlayOneShot(soundButtonClick1);
			}

			// Hides the menus before the scene change is set up.
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None);

			// For both campaigns the minimum difficulty reached is the custom preset when custom
			// settings are active, otherwise the selected preset; then the next scene is set to
			// the campaign name and the intro movie starts. Any other campaign only changes the
			// GUI state.
			if (GamePlay.instance.CurrentCampaign == "Hispaniola")
			{

				if (OptionsMenu.Instance.isCustom)
				{
					OptionsMenu.Instance.MinimumDifficultyReached = OptionsMenu.Instance.CustomMinimumPreset;
				}
				else
				{

					OptionsMenu.Instance.MinimumDifficultyReached = OptionsMenu.Instance.selectedDifficultyPreset;

				}
				BeginGameManager temp = GameObject.Find("BeginGameManager").GetComponent<BeginGameManager>();
				temp.NextScene = "Hispaniola";
				temp.ShowIntroMovie();
			}
			else if (GamePlay.instance.CurrentCampaign == "Yucatan")
			{
				if (OptionsMenu.Instance.isCustom)
				{
					OptionsMenu.Instance.MinimumDifficultyReached = OptionsMenu.Instance.CustomMinimumPreset;
				}
				else
				{

					OptionsMenu.Instance.MinimumDifficultyReached = OptionsMenu.Instance.selectedDifficultyPreset;

				}
				BeginGameManager tempYucatan = GameObject.Find("BeginGameManager").GetComponent<BeginGameManager>();
				tempYucatan.NextScene = "Yucatan";
				tempYucatan.ShowIntroMovie();
			}
		}

		// go back button

		if (GUI.Button(new Rect(marginleft5, height - bottomInfoBar / 2 - buttonGUIstyle.fixedHeight / 2.0f, buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight),
			   _languageHandler.ShowTranslation("Back", LanguagesSupported.en), buttonGUIstyle) || Event.current.type == EventType.keyUp && Event.current.keyCode == KeyCode.Escape)
		{

			if (GameObject.FindGameObjectWithTag("HUD").GetComponent<AudioSource>() != null)
			{
				GameObject.FindGameObjectWithTag("HUD").GetComponent<AudioSource>().PlayOneShot(soundButtonClick1);
			}

			// Returns to the follower selection screen.
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.FollowerSelection);

		}

		// Closes the right page group opened above.
		GUI.EndGroup();

		GUI.EndGroup();

		GUI.EndGroup();


		// Drawn last, after all groups are closed, so the tooltip sits on top of the dialog and
		// uses screen coordinates.
		DrawTooltip(tooltiptext);




	}

}

# endregion
