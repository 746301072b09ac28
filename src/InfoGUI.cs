/*
 * Draws a two-page player information window in Unity's immediate-mode GUI, redrawn on every OnGUI
 * call. The left page shows the portrait, name, food and medicine totals, the in-game date, six
 * attribute rows (base skill, follower bonus and final stat) and the experience figures. The right
 * page shows a scrollable list of goals with status or deadline text, a map-marker button for open
 * goals that have an event tag, and a Close button. StartParsingInfo must run before the window is
 * drawn, because it fills the wrapped goal titles, the date and the red injury flags that OnGUI
 * only reads. Start copies the shared textures, icons and layout values from the scene's DialogGUI
 * object so that this window matches it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Globalization;

/// <summary>
/// Inherits the trim textures, margins, scroll position and tooltip drawing it uses from DialogGUI.
/// The scene's DialogGUI instance supplies the actual values in Start.
/// </summary>
public class InfoGUI : DialogGUI {
	#region Properties

	/// <summary>
	/// Found on the WorldManager object in Start. StartParsingInfo and OnGUI both index its
	/// listGoals with the same i, so each parsed title lines up with the goal it came from.
	/// </summary>
	private GoalManager goalManager;

	public GUIStyle textbox;
	public GUIStyle IncreaseButtonStyle;
	public GUIStyle DecreaseButtonStyle;
	public GUIStyle GenderButtonStyle;
	/// <summary>
	/// Style for the map-marker button drawn beside each open goal that has an event tag.
	/// </summary>
	public GUIStyle buttonShowEventStyle;
	/// <summary>
	/// Start replaces this with the library's small portrait button style, whatever the inspector
	/// set. Only its normal background is used, drawn as a frame over the portrait.
	/// </summary>
	public GUIStyle frameStyle;

	private bool characterCreationVisible = false;

	/// <summary>
	/// Y cursor for the goal list, in scroll-content coordinates. After the goal loop it holds the
	/// bottom of the last goal. The next frame's BeginScrollView reads it as the content height
	/// before the loop resets it, so the scroll range always trails one frame behind and is 0 on
	/// the first frame.
	/// </summary>
	private int goalTop;
	/// <summary>
	/// Icon order must match the AttributeName order, because the attribute loop picks the icon
	/// with the same index i as the enum value.
	/// </summary>
	private List<Texture> iconsTextures;
	private int minPoints = 0;
	
	private Tooltips tooltipsbase;
	public int _playerInfoRightOffset = 10;
	public int _nameTBWidth = 160;
	public int offsetPropertiesLabel = 12;
	public int offsetProperties = 15;
	public int indentGoalText = 8;
	public int offsetGoalsList = 30;
	public int offsetGoals = 20;
	public int offsetGoalText = 10;
	public int vOffsetAttributes = 40;
	public int vOffset1stAttributes = 15;
	public int vOffset2ndAttributes = 40;
	/// <summary>
	/// X position of the base-skill column on the left page, in pixels inside the left group.
	/// </summary>
	public int _attributeNumberLeftOffset = 45;
	private int maxPoints = 10;
	public int bottomTrimOffset = 20;
	public int discoveriesRightOffset = 25;
	/// <summary>
	/// The declaration order sets the row order on the left page and the icon index. The loop runs
	/// once per member, six times.
	/// </summary>
	enum AttributeName {Tactics, Diplomacy, Healing, Survival, Scouting, Leadership};
	
	private List<DisplayComponent> displaycomponents;
	
	private DialogGUI dialoggui;
	/// <summary>
	/// Cleared at the start of every OnGUI call and overwritten by whichever hover region is tested
	/// last. If nothing is hovered it stays empty and is then passed to DrawTooltip.
	/// </summary>
	private string tooltiptext = string.Empty;
	

	private GUIStyle titleStyleInfoGUI;
	private GUIStyle headlineStyle;
	private GUIStyle textStyle;
	private GUIStyle numSmallStyle;
	
	/// <summary>
	/// Start sets this to a fixed width, and StartParsingInfo uses it to wrap goal titles. Inside
	/// OnGUI a local variable of the same name, taken from the window size, hides it.
	/// </summary>
	private int width;
	/// <summary>
	/// Index into listGoals of the goal whose marker is active, or -1 for none. A click sets it,
	/// and OnGUI resets it to -1 once that goal no longer qualifies for a marker.
	/// </summary>
	private int selectedGoal = -1;

	/// <summary>
	/// Built by StartParsingInfo and null until then. OnGUI reads its Count without a check, so
	/// drawing before StartParsingInfo throws a NullReferenceException.
	/// </summary>
	private List<ParsedGoalTitle> listParsedTitles;

	/// <summary>
	/// These six flags are set in StartParsingInfo from follower injuries. When one is set, that
	/// attribute's bonus number is drawn in red.
	/// </summary>
	private bool redTactics;
	private bool redDiplomacy;
	private bool redHealing;
	private bool redSurvival;
	private bool redScouting;
	private bool redLeadership;

	/// <summary>
	/// Long-form in-game date text, built in StartParsingInfo from the player's DaysPassed.
	/// </summary>
	private GUIContent date;
	
	public bool CharacterCreationVisible {
		get {
			return characterCreationVisible;
		}
		set {
			characterCreationVisible = value;
		}
	}
		
	public int SelectedGoal {
		get { return selectedGoal; }
		set { selectedGoal = value; }
	}

	#endregion
	
	#region Methods

	/*+++++++++++Standart Unity Methods+++++++++++*/
	
	void Awake() {
		// Start rebuilds iconsTextures after copying the icons from the shared DialogGUI. The list
		// built there is the one OnGUI draws.
		tooltipsaved = string.Empty;
		iconsTextures = new List<Texture>();
		iconsTextures.Add (CombatIcon);
		iconsTextures.Add (DiplomacyIcon);
		iconsTextures.Add (HealingIcon);
		iconsTextures.Add (HuntingIcon);
		iconsTextures.Add (ScoutingIcon);
		iconsTextures.Add (LeaderchipIcon);
		scrollviewposition = Vector2.zero;

		displaycomponents = new List<DisplayComponent>();	
	}
		
	void Start () {
		// GameObject.Find returns null when no object has the name, so each of these lookups
		// throws on GetComponent if its object is absent from the scene.
		tooltipsbase = new Tooltips();
		guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();
		tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();
		dialoggui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
		
		buttonGUIstyle = dialoggui.buttonGUIstyle;
		
		// Prefers the object tagged MainCamera and falls back to an object named Camera.
		if (GameObject.FindGameObjectWithTag("MainCamera") != null) {
			camera = GameObject.FindGameObjectWithTag("MainCamera");
		}
		else{
			camera = GameObject.Find("Camera");
		}
		
		soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
		
		goalManager = GameObject.Find("WorldManager").GetComponent<GoalManager>();
		
		
		// Copying these values keeps trims, margins, ratios and icons identical to the main dialog
		// window.
		trimBottomMiddle = dialoggui.trimBottomMiddle;
		trimBottomLeft = dialoggui.trimBottomLeft;
		trimBottomRight = dialoggui.trimBottomRight;
		trimTopMiddle = dialoggui.trimTopMiddle;
		trimTopRight = dialoggui.trimTopRight;
		trimTopLeft = dialoggui.trimTopLeft;
		heightpercentage = dialoggui.heightpercentage;
		heightfromtop = dialoggui.heightfromtop;
		texturesize = dialoggui.texturesize;
		centertexturesize = dialoggui.centertexturesize;
		ratioHeight = dialoggui.ratioHeight;
		ratioWidth = dialoggui.ratioWidth;
		CombatIcon = dialoggui.CombatIcon;
		HealingIcon = dialoggui.HealingIcon;
		DiplomacyIcon = dialoggui.DiplomacyIcon;
		LeaderchipIcon = dialoggui.LeaderchipIcon;
		HuntingIcon = dialoggui.HuntingIcon;
		ScoutingIcon = dialoggui.ScoutingIcon;
		
		// Rebuilt here because the icon fields have only just been copied from dialoggui. The
		// order again follows AttributeName.
		iconsTextures = new List<Texture>();
		iconsTextures.Add (CombatIcon);
		iconsTextures.Add (DiplomacyIcon);
		iconsTextures.Add (HealingIcon);
		iconsTextures.Add (HuntingIcon);
		iconsTextures.Add (ScoutingIcon);
		iconsTextures.Add (LeaderchipIcon);
		
		maleportrait = dialoggui.maleportrait;
		femaleportrait = dialoggui.femaleportrait;
		frameStyle = GUIStyleLibrary.Instance.portraitButtonSmallStyle;
		
		titleStyleInfoGUI = GUIStyleLibrary.Instance.headline28SerifStyle;
		headlineStyle = GUIStyleLibrary.Instance.headline18Style;
		textStyle = GUIStyleLibrary.Instance.headline14Style;
		numSmallStyle = GUIStyleLibrary.Instance.headline18SerifStyle;

		// Only StartParsingInfo reads this field, to compute the wrap width for goal titles.
		width = 896;
	}
				
	void Update () {
		// Keeps both fractions within 0 to 1 on every frame. For example, 1.2 becomes 1 and -0.1
		// becomes 0.
		heightpercentage = Mathf.Clamp(heightpercentage, 0f, 1f);
		heightfromtop = Mathf.Clamp(heightfromtop, 0f, 1f);
	}
		
	void OnGUI () {
		// The LanguageHandler and PlayerInfo references are looked up lazily on the first GUI pass
		// and reused after that.
		if(_languageHandler == null){
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}

		GUI.depth = dialogGUIDepth;
		GUI.skin = dialoggui.guiSkin;
				
		// Reset before any hover test so that a tooltip never outlives the frame in which its
		// region was hovered.
		tooltiptext = string.Empty;

		if(_playerInfo == null){
			_playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		}

		// DisplayWindow returns the window size, and each page gets half of its width. For
		// example, a width of 900 gives a 450-pixel left group.
		Vector2 trimSize = guidrawer.DisplayWindow(true);
		int height = (int)trimSize.y;
		int width = (int)trimSize.x;

		Rect grouprect = new Rect(0, 0, width/2, height);
		GUI.BeginGroup(grouprect);
		
		// Picks the portrait by gender. Both the portrait and its frame use the male portrait's
		// size, so the two textures are expected to match.
		GUI.DrawTexture(new Rect(marginleft5, margintop5, maleportrait.width, maleportrait.height), 
				_playerInfo.gender == PlayerInfo.playerGender.Male ? maleportrait : femaleportrait);
		GUI.DrawTexture(new Rect(marginleft5, margintop5, maleportrait.width, maleportrait.height), frameStyle.normal.background);
		
		int playerInfoLeftOffset = maleportrait.width + _playerInfoRightOffset;
		
		GUIContent playerName = new GUIContent(_playerInfo.playerNameGiven + " " + _playerInfo.playerNameFamily);
		GUI.Label(new Rect(playerInfoLeftOffset, offsetPropertiesLabel, titleStyleInfoGUI.CalcSize(playerName).x, titleStyleInfoGUI.CalcSize(playerName).y), playerName, titleStyleInfoGUI);
		
		// Places the first stat row below the name label, including the name height and
		// offsetProperties, then pulls it back up by margintop5.
		int playerInfoTopOffset = offsetPropertiesLabel + (int)titleStyleInfoGUI.CalcSize(playerName).y + offsetProperties - margintop5;
		
		GUIContent foodUsed = new GUIContent(_languageHandler.ShowTranslation("Total food consumed: ", LanguagesSupported.en));
		GUIContent statFoodUsed = new GUIContent(_playerInfo.totalFoodConsumed.ToString());

		GUIContent medsUsed = new GUIContent(_languageHandler.ShowTranslation("Total medicine used: ", LanguagesSupported.en));
		GUIContent statMedsUsed = new GUIContent(_playerInfo.totalMedicineUsed.ToString());
		
		Rect rectFood = new Rect(playerInfoLeftOffset, playerInfoTopOffset, GUIStyleLibrary.Instance.headline16Style.CalcSize(foodUsed).x, GUIStyleLibrary.Instance.headline16Style.CalcSize(foodUsed).y);
		// The assignment inside the argument advances the cursor by the food row height plus
		// margintop5, so the medicine row sits directly under the food row.
		Rect rectMeds = new Rect(playerInfoLeftOffset, playerInfoTopOffset = playerInfoTopOffset + (margintop5 + (int)GUIStyleLibrary.Instance.headline16Style.CalcSize(foodUsed).y)
															, GUIStyleLibrary.Instance.headline16Style.CalcSize(medsUsed).x, GUIStyleLibrary.Instance.headline16Style.CalcSize(medsUsed).y);
													
		GUI.Label(rectFood, foodUsed, GUIStyleLibrary.Instance.headline16Style);
		GUI.Label(rectMeds, medsUsed, GUIStyleLibrary.Instance.headline16Style);
		
		// Both numbers start at rectFood.xMax plus two margins, so they line up in one column.
		// They are raised by margintop5 because the number font is taller than the label font.
		GUI.Label(new Rect(rectFood.xMax + (marginleft5 * 2), rectFood.y - margintop5, numSmallStyle.CalcSize(statFoodUsed).x, numSmallStyle.CalcSize(statFoodUsed).y), statFoodUsed, numSmallStyle);
		GUI.Label(new Rect(rectFood.xMax + (marginleft5 * 2), rectMeds.y - margintop5, numSmallStyle.CalcSize(statMedsUsed).x, numSmallStyle.CalcSize(statMedsUsed).y), statMedsUsed, numSmallStyle);
		
		// Moves the cursor below the medicine row plus offsetProperties. The date is drawn there.
		playerInfoTopOffset = playerInfoTopOffset = playerInfoTopOffset + ((int)GUIStyleLibrary.Instance.headline16Style.CalcSize(medsUsed).y + offsetProperties);

		GUI.Label(new Rect(playerInfoLeftOffset, playerInfoTopOffset, GUIStyleLibrary.Instance.headline18SerifStyle.CalcSize(date).x, GUIStyleLibrary.Instance.headline18SerifStyle.CalcSize(date).y), date, GUIStyleLibrary.Instance.headline18SerifStyle);
		
		// The top trim sits below the portrait with two top margins of spacing.
		int toptrimy = topmargin5 + topmargin5 + maleportrait.height;
		DrawTrimLine(width/2, toptrimy, TrimBarDirection.Up, 5);
		int lefttoplabely = toptrimy + topmargin5 + trimTopMiddle.height; 
		string lefttoplabelstring = _languageHandler.ShowTranslation("Base", LanguagesSupported.en);
		GUIContent lefttoplabeltext = new GUIContent(lefttoplabelstring);
		int lefttoplabelx = 2*marginleft5;

		GUI.Label(new Rect(lefttoplabelx, lefttoplabely, headlineStyle.CalcSize(new GUIContent(lefttoplabelstring)).x, headlineStyle.CalcSize(new GUIContent(lefttoplabelstring)).y), lefttoplabeltext, headlineStyle);
		
		string middletoplabelstring = _languageHandler.ShowTranslation("Bonus", LanguagesSupported.en);
		GUIContent middletoplabeltext = new GUIContent(middletoplabelstring);
		// Centres the Bonus header on a quarter of the window width, which is the middle of the
		// left page. For example, width 900 and a 60-pixel label give x = 225 - 30 = 195.
		int middletoplabelX = width/4;
		// This centred X is reused as the left edge of every bonus number and label, so the bonus
		// values start where the header starts.
		middletoplabelX = middletoplabelX - (int)headlineStyle.CalcSize(new GUIContent(middletoplabelstring)).x/2;
		GUI.Label(new Rect(width/4 - headlineStyle.CalcSize(new GUIContent(middletoplabelstring)).x/2, lefttoplabely, headlineStyle.CalcSize(new GUIContent(middletoplabelstring)).x, headlineStyle.CalcSize(new GUIContent(middletoplabelstring)).y), middletoplabeltext, headlineStyle);
		
		string toptrimpoolpointlabelstring = _languageHandler.ShowTranslation("Final", LanguagesSupported.en);
		GUIContent toptrimpoolpointlabeltext = new GUIContent(toptrimpoolpointlabelstring);
		// Right-aligns the Final header so that it ends at width/2 - scrollBarOffset +
		// 2*marginleft5. Each final value is later centred under this header.
		int toptrimpoolpointlabelX = width/2 - scrollBarOffset + 2*marginleft5;
		toptrimpoolpointlabelX = toptrimpoolpointlabelX - (int)headlineStyle.CalcSize(new GUIContent(toptrimpoolpointlabelstring)).x;

		GUI.Label(new Rect(width/2 - scrollBarOffset + 2*marginleft5 - headlineStyle.CalcSize(new GUIContent(toptrimpoolpointlabelstring)).x, lefttoplabely, headlineStyle.CalcSize(new GUIContent(toptrimpoolpointlabelstring)).x, headlineStyle.CalcSize(new GUIContent(toptrimpoolpointlabelstring)).y), toptrimpoolpointlabeltext, headlineStyle);
		
		// The second trim closes the header band, three top margins plus one header height below
		// the first trim.
		toptrimy = toptrimy + 3*topmargin5 + (int)headlineStyle.CalcSize(new GUIContent(toptrimpoolpointlabelstring)).y;
		DrawTrimLine(width/2, toptrimy, TrimBarDirection.Down, 5);
					
		int lefty = 0;
		int middley = toptrimy + vOffset1stAttributes;
		int methody = 0;
		Rect texturerect;
		GUIStyle numBigStyle = GUIStyleLibrary.Instance.headline36SerifStyle;
		GUIStyle textSmallStyle = GUIStyleLibrary.Instance.headline14Style;	
		// Each row's y is middley + margintop5 + lefty, and lefty grows by vOffsetAttributes after
		// each row. With middley 200, margintop5 5 and vOffsetAttributes 40, the rows start at
		// 205, 245, 285 and so on.
		for(int i = 0; i < System.Enum.GetValues(typeof(AttributeName)).Length; i++){
			methody = middley + margintop5 + lefty;
			
			// The follower counts are fetched again on every row. The bonus figures read them by
			// FollowerType index or by rank index.
			int[] numberfollowerstypes = _playerInfo.GetNumberFollowersTypes();
			int[] numberfollowersranks = _playerInfo.GetNumberFollowersRanks();
			
			
			// The switch matches on the enum member's name, so a case label must match its
			// AttributeName member exactly to be drawn.
			switch (((AttributeName)i).ToString()) {				
				case "Tactics":
					texturerect = new Rect(marginleft5, methody, iconsTextures[i].width, iconsTextures[i].height);
					GUI.DrawTexture(texturerect, iconsTextures[i]);
					// The text is raised by margintop5 relative to the icon so that the large
					// number lines up visually with the icon top.
					methody = methody - margintop5;
					
					int statValue = _playerInfo.skillTactics;
					GUIContent tacticsvalue = new GUIContent(statValue.ToString());
					
					GUIContent tacticslabel = new GUIContent(_languageHandler.ShowTranslation("Tactics", LanguagesSupported.en));
					
					GUI.Label(new Rect(_attributeNumberLeftOffset, methody, 
								numBigStyle.CalcSize(tacticsvalue).x, numBigStyle.CalcSize(tacticsvalue).y), 
								tacticsvalue, numBigStyle);
								
					GUI.Label(new Rect(_attributeNumberLeftOffset, methody+numBigStyle.CalcSize(tacticsvalue).y, 
								textSmallStyle.CalcSize(tacticslabel).x, textSmallStyle.CalcSize(tacticslabel).y), 
								tacticslabel, textSmallStyle);
												
					// The displayed bonus is two per Soldier follower. For example, 3 soldiers
					// show +6. The final value is read from statTactics and is not computed from
					// this bonus.
					int bonus = numberfollowerstypes[(int)FollowerType.Soldier]*2;
					
					GUIContent bonustacticsvalue = new GUIContent("+"+bonus.ToString());
					GUIContent bonustacticslabel = new GUIContent(_languageHandler.ShowTranslation("from Soldiers", LanguagesSupported.en));
					
					// GUI.color is saved and restored around the bonus number so that only that
					// number takes the red injury tint and the label below keeps the normal
					// colour.
					Color tempcolor = GUI.color;
					GUI.color = redTactics ? Color.red : tempcolor;
					
					GUI.Label(new Rect(middletoplabelX, methody, numBigStyle.CalcSize(bonustacticsvalue).x, numBigStyle.CalcSize(bonustacticsvalue).y), bonustacticsvalue, numBigStyle);
					
					GUI.color = tempcolor;
					
					GUI.Label(new Rect(middletoplabelX, methody+numBigStyle.CalcSize(bonustacticsvalue).y, textSmallStyle.CalcSize(bonustacticslabel).x, textSmallStyle.CalcSize(bonustacticslabel).y), bonustacticslabel, textSmallStyle);
												
					int totalvalue = _playerInfo.statTactics;
					
					// Centres the final value under the Final header: header left + half the
					// header width - half the number width. For example, a header at x 380 that is
					// 50 wide and a number 20 wide give x = 380 + 25 - 10 = 395.
					Rect rectTacValue = new Rect(toptrimpoolpointlabelX + (headlineStyle.CalcSize(new GUIContent(toptrimpoolpointlabelstring)).x/2) - (numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).x/2), methody,
											numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).x, numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).y);
					
					GUI.Label(rectTacValue, totalvalue.ToString(), numBigStyle);
					
					// The hover area runs from the icon's left edge to the right edge of the final
					// value and is as tall as the icon, so the whole row triggers the tooltip.
					if(new Rect(texturerect.xMin, texturerect.yMin, rectTacValue.xMax - texturerect.xMin, texturerect.height).Contains(Event.current.mousePosition)){
						tooltiptext = _languageHandler.ShowTranslation("statTactics", LanguagesSupported.en);
					}

					// Each case except Leadership, the last row, advances lefty for the next row.
					lefty = lefty + vOffsetAttributes;

				break;
				case "Diplomacy":
					texturerect = new Rect(marginleft5, methody, iconsTextures[i].width, iconsTextures[i].height);
					GUI.DrawTexture(texturerect, iconsTextures[i]);
					methody = methody - margintop5;
					
					GUIContent diplomacyvalue = new GUIContent(_playerInfo.skillDiplomacy.ToString());
					
					GUIContent diplomacylabel = new GUIContent(_languageHandler.ShowTranslation("Diplomacy", LanguagesSupported.en));
					
					GUI.Label(new Rect(_attributeNumberLeftOffset, methody, 
								numBigStyle.CalcSize(diplomacyvalue).x, numBigStyle.CalcSize(diplomacyvalue).y), 
								diplomacyvalue, numBigStyle);
								
					GUI.Label(new Rect(_attributeNumberLeftOffset, methody+numBigStyle.CalcSize(diplomacyvalue).y, 
								textSmallStyle.CalcSize(diplomacylabel).x, textSmallStyle.CalcSize(diplomacylabel).y), 
								diplomacylabel, textSmallStyle);
					// Two per Scholar follower, shown the same way as the tactics bonus.
					bonus = numberfollowerstypes[(int)FollowerType.Scholar]*2;
					
					GUIContent bonusdiplomacyvalue = new GUIContent("+"+bonus.ToString());
					GUIContent bonusdiplomacylabel = new GUIContent(_languageHandler.ShowTranslation("from Scholars", LanguagesSupported.en));
					
					tempcolor = GUI.color;
					GUI.color = redDiplomacy ? Color.red : tempcolor;
					
					GUI.Label(new Rect(middletoplabelX,methody, numBigStyle.CalcSize(bonusdiplomacyvalue).x, numBigStyle.CalcSize(bonusdiplomacyvalue).y), bonusdiplomacyvalue, numBigStyle);
					
					GUI.color = tempcolor;
					
					GUI.Label(new Rect(middletoplabelX, methody+numBigStyle.CalcSize(bonusdiplomacyvalue).y, textSmallStyle.CalcSize(bonusdiplomacylabel).x, textSmallStyle.CalcSize(bonusdiplomacylabel).y), bonusdiplomacylabel, textSmallStyle);
					totalvalue = _playerInfo.statDiplomacy;
					
					Rect rectDipValue = new Rect(toptrimpoolpointlabelX + (headlineStyle.CalcSize(new GUIContent(toptrimpoolpointlabelstring)).x/2) - (numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).x/2), methody,
											numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).x, numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).y);
					
					GUI.Label(rectDipValue, totalvalue.ToString(), numBigStyle);		
					
					if(new Rect(texturerect.xMin, texturerect.yMin, rectDipValue.xMax - texturerect.xMin, texturerect.height).Contains(Event.current.mousePosition)){
							tooltiptext = _languageHandler.ShowTranslation("statDiplomacy", LanguagesSupported.en);
					}

					lefty = lefty + vOffsetAttributes;

				break;
				case "Healing":
					texturerect = new Rect(marginleft5, methody, iconsTextures[i].width, iconsTextures[i].height);
					GUI.DrawTexture(texturerect, iconsTextures[i]);
					methody = methody - margintop5;
					
					GUIContent healingvalue = new GUIContent(_playerInfo.skillHealing.ToString());
					
					GUIContent healinglabel = new GUIContent(_languageHandler.ShowTranslation("Healing", LanguagesSupported.en));
					
					GUI.Label(new Rect(_attributeNumberLeftOffset, methody, 
								numBigStyle.CalcSize(healingvalue).x, numBigStyle.CalcSize(healingvalue).y), 
								healingvalue, numBigStyle);
								
					GUI.Label(new Rect(_attributeNumberLeftOffset, methody+numBigStyle.CalcSize(healingvalue).y, 
							textSmallStyle.CalcSize(healinglabel).x, textSmallStyle.CalcSize(healinglabel).y), 
							healinglabel, textSmallStyle);
					// Two per Doctor follower.
					bonus = numberfollowerstypes[(int)FollowerType.Doctor]*2;
					
					GUIContent bonushealingvalue = new GUIContent("+"+bonus.ToString());
					GUIContent bonushealinglabel = new GUIContent(_languageHandler.ShowTranslation("from Doctors", LanguagesSupported.en));
					
					tempcolor = GUI.color;
					GUI.color = redHealing ? Color.red : tempcolor;
					
					GUI.Label(new Rect(middletoplabelX,methody, numBigStyle.CalcSize(bonushealingvalue).x, numBigStyle.CalcSize(bonushealingvalue).y), bonushealingvalue, numBigStyle);
					
					GUI.color = tempcolor;
					
					
					GUI.Label(new Rect(middletoplabelX,methody+numBigStyle.CalcSize(bonushealingvalue).y, textSmallStyle.CalcSize(bonushealinglabel).x, textSmallStyle.CalcSize(bonushealinglabel).y), bonushealinglabel, textSmallStyle);
					totalvalue = _playerInfo.statHealing;
					
					Rect rectHealValue = new Rect(toptrimpoolpointlabelX + (headlineStyle.CalcSize(new GUIContent(toptrimpoolpointlabelstring)).x/2) - (numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).x/2), methody,
											numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).x, numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).y);
					
					GUI.Label(rectHealValue, totalvalue.ToString(), numBigStyle);		
					
					if(new Rect(texturerect.xMin, texturerect.yMin, rectHealValue.xMax - texturerect.xMin, texturerect.height).Contains(Event.current.mousePosition)){
						tooltiptext = _languageHandler.ShowTranslation("statHealing", LanguagesSupported.en);
					}
					
					lefty = lefty + vOffsetAttributes;

				break;
				case "Survival":
					texturerect = new Rect(marginleft5, methody, iconsTextures[i].width, iconsTextures[i].height);
					GUI.DrawTexture(texturerect, iconsTextures[i]);
					methody = methody - margintop5;
					
					GUIContent survivalvalue = new GUIContent(_playerInfo.skillSurvival.ToString());
					
					GUIContent survivallabel = new GUIContent(_languageHandler.ShowTranslation("Survival", LanguagesSupported.en));
					
					GUI.Label(new Rect(_attributeNumberLeftOffset, methody, 
								numBigStyle.CalcSize(survivalvalue).x, numBigStyle.CalcSize(survivalvalue).y), 
								survivalvalue, numBigStyle);
								
					GUI.Label(new Rect(_attributeNumberLeftOffset, methody+numBigStyle.CalcSize(survivalvalue).y, 
								textSmallStyle.CalcSize(survivallabel).x, textSmallStyle.CalcSize(survivallabel).y), 
								survivallabel, textSmallStyle);
					// Two per Hunter follower.
					bonus = numberfollowerstypes[(int)FollowerType.Hunter]*2;
					
					GUIContent bonussurvivalvalue = new GUIContent("+"+bonus.ToString());
					GUIContent bonussurvivallabel = new GUIContent(_languageHandler.ShowTranslation("from Hunters", LanguagesSupported.en));
					
					tempcolor = GUI.color;
					GUI.color = redSurvival ? Color.red : tempcolor;
					
					GUI.Label(new Rect(middletoplabelX, methody, numBigStyle.CalcSize(bonussurvivalvalue).x, numBigStyle.CalcSize(bonussurvivalvalue).y), bonussurvivalvalue, numBigStyle);
					
					GUI.color = tempcolor;
					
					GUI.Label(new Rect(middletoplabelX, methody+numBigStyle.CalcSize(bonussurvivalvalue).y, textSmallStyle.CalcSize(bonussurvivallabel).x, textSmallStyle.CalcSize(bonussurvivallabel).y), bonussurvivallabel, textSmallStyle);
					totalvalue = _playerInfo.statSurvival;
					Rect rectSurvValue = new Rect(toptrimpoolpointlabelX + (headlineStyle.CalcSize(new GUIContent(toptrimpoolpointlabelstring)).x/2) - (numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).x/2), methody,
											numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).x, numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).y);					
					GUI.Label(rectSurvValue, totalvalue.ToString(), numBigStyle);		

					if(new Rect(texturerect.xMin, texturerect.yMin, rectSurvValue.xMax - texturerect.xMin, texturerect.height).Contains(Event.current.mousePosition)){
						tooltiptext = _languageHandler.ShowTranslation("statSurvival", LanguagesSupported.en);
					}
					
					lefty = lefty + vOffsetAttributes;

				break;
				case "Scouting":
					texturerect = new Rect(marginleft5, methody, iconsTextures[i].width, iconsTextures[i].height);
					GUI.DrawTexture(texturerect, iconsTextures[i]);
					methody = methody - margintop5;
					
					GUIContent scoutingvalue = new GUIContent(_playerInfo.skillScouting.ToString());
					
					GUIContent scoutinglabel = new GUIContent(_languageHandler.ShowTranslation("Scouting", LanguagesSupported.en));
					
					GUI.Label(new Rect(_attributeNumberLeftOffset, methody, 
								numBigStyle.CalcSize(scoutingvalue).x, numBigStyle.CalcSize(scoutingvalue).y), 
								scoutingvalue, numBigStyle);
								
					GUI.Label(new Rect(_attributeNumberLeftOffset, methody+numBigStyle.CalcSize(scoutingvalue).y, 
								textSmallStyle.CalcSize(scoutinglabel).x, textSmallStyle.CalcSize(scoutinglabel).y), 
								scoutinglabel, textSmallStyle);
					// Two per Scout follower.
					bonus = numberfollowerstypes[(int)FollowerType.Scout]*2;
					
					GUIContent bonusscoutingvalue = new GUIContent("+"+bonus.ToString());
					GUIContent bonusscoutinglabel = new GUIContent(_languageHandler.ShowTranslation("from Scouts", LanguagesSupported.en));
					
					tempcolor = GUI.color; 
					GUI.color = redScouting ? Color.red : tempcolor;					
					
					GUI.Label(new Rect(middletoplabelX, methody, numBigStyle.CalcSize(bonusscoutingvalue).x, numBigStyle.CalcSize(bonusscoutingvalue).y), bonusscoutingvalue, numBigStyle);
					
					GUI.color = tempcolor;
				
					GUI.Label(new Rect(middletoplabelX, methody+numBigStyle.CalcSize(bonusscoutingvalue).y, textSmallStyle.CalcSize(bonusscoutinglabel).x, textSmallStyle.CalcSize(bonusscoutinglabel).y), bonusscoutinglabel, textSmallStyle);
					totalvalue = _playerInfo.statScouting;
					Rect rectScoutingValue = new Rect(toptrimpoolpointlabelX + (headlineStyle.CalcSize(new GUIContent(toptrimpoolpointlabelstring)).x/2) - (numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).x/2), methody,
											numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).x, numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).y);					
					GUI.Label(rectScoutingValue, totalvalue.ToString(), numBigStyle);		

					if(new Rect(texturerect.xMin, texturerect.yMin, rectScoutingValue.xMax - texturerect.xMin, texturerect.height).Contains(Event.current.mousePosition)){
						tooltiptext = _languageHandler.ShowTranslation("statScouting", LanguagesSupported.en);
					}
							
					lefty = lefty + vOffsetAttributes;
				
				break;
				case "Leadership":
					texturerect = new Rect(marginleft5, methody, iconsTextures[i].width, iconsTextures[i].height);
					GUI.DrawTexture(texturerect, iconsTextures[i]);
					methody = methody - margintop5;
					
					GUIContent leadershipvalue = new GUIContent(_playerInfo.skillLeadership.ToString());
					
					GUIContent leadershiplabel = new GUIContent(_languageHandler.ShowTranslation("Leadership", LanguagesSupported.en));
					
					GUI.Label(new Rect(_attributeNumberLeftOffset, methody, 
								numBigStyle.CalcSize(leadershipvalue).x, numBigStyle.CalcSize(leadershipvalue).y), 
								leadershipvalue, numBigStyle);
								
					GUI.Label(new Rect(_attributeNumberLeftOffset, methody+numBigStyle.CalcSize(leadershipvalue).y, 
								textSmallStyle.CalcSize(leadershiplabel).x, textSmallStyle.CalcSize(leadershiplabel).y), 
								leadershiplabel, textSmallStyle);
					
	
					// A weighted sum of the follower counts at rank indices 2, 3 and 4, with
					// weights 1, 3 and 5. For example, counts 2, 1 and 0 give +5.
					bonus = (numberfollowersranks[2]*1+numberfollowersranks[3]*3+numberfollowersranks[4]*5);
					
					GUIContent bonusleadershipvalue = new GUIContent("+"+bonus.ToString());
					GUIContent bonusleadershiplabel = new GUIContent(_languageHandler.ShowTranslation("from officers", LanguagesSupported.en));
					
	
					
					tempcolor = GUI.color;
					GUI.color = redLeadership ? Color.red : tempcolor;
					
					GUI.Label(new Rect(middletoplabelX, methody, numBigStyle.CalcSize(bonusleadershipvalue).x, numBigStyle.CalcSize(bonusleadershipvalue).y), bonusleadershipvalue, numBigStyle);
					
					
					GUI.color = tempcolor;
		
					GUI.Label(new Rect(middletoplabelX, methody+numBigStyle.CalcSize(bonusleadershipvalue).y, textSmallStyle.CalcSize(bonusleadershiplabel).x, textSmallStyle.CalcSize(bonusleadershiplabel).y), bonusleadershiplabel, textSmallStyle);
					totalvalue = _playerInfo.statLeadership;
					Rect rectLeaderValue = new Rect(toptrimpoolpointlabelX + (headlineStyle.CalcSize(new GUIContent(toptrimpoolpointlabelstring)).x/2) - (numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).x/2), methody,
											numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).x, numBigStyle.CalcSize(new GUIContent(totalvalue.ToString())).y);
					GUI.Label(rectLeaderValue, totalvalue.ToString(), numBigStyle);		
												
					if(new Rect(texturerect.xMin, texturerect.yMin, rectLeaderValue.xMax - texturerect.xMin, texturerect.height).Contains(Event.current.mousePosition)){
							tooltiptext = _languageHandler.ShowTranslation("statLeadership", LanguagesSupported.en);
					}

				break;
			} 
		}
		
		GUIContent experienceAvailable = new GUIContent(_languageHandler.ShowTranslation("Available Experience:  ", LanguagesSupported.en));				
		GUIContent insideAvailableExp = new GUIContent(_playerInfo.experienceAvailable.ToString());
	
		
		// The experience block is laid out upward from the bottom of the window, starting with the
		// available-experience row.
		int bothtrim = height - topmargin5 - (int)headlineStyle.CalcSize(experienceAvailable).y;
		Rect areaRectAvailable = new Rect(0, bothtrim, GUIStyleLibrary.Instance.headline16Style.CalcSize(experienceAvailable).x, GUIStyleLibrary.Instance.headline16Style.CalcSize(experienceAvailable).y);
		GUI.Label(areaRectAvailable, experienceAvailable, GUIStyleLibrary.Instance.headline16Style);
		// The number sits two margins to the right of the label and is raised by margintop5 like
		// the other small numbers.
		GUI.Label(new Rect(GUIStyleLibrary.Instance.headline16Style.CalcSize(experienceAvailable).x + marginleft5*2, bothtrim - margintop5, numSmallStyle.CalcSize(insideAvailableExp).x, numSmallStyle.CalcSize(insideAvailableExp).y), insideAvailableExp, numSmallStyle);
	
		GUIContent experienceTotal = new GUIContent(_languageHandler.ShowTranslation("Total Experience: ", LanguagesSupported.en));				
		GUIContent experiencetotal = new GUIContent(_playerInfo.experience.ToString());
		
		// The total-experience row is placed one row height plus a margin above the available row.
		int bothtrim2 = bothtrim - topmargin5 - (int)headlineStyle.CalcSize(experienceTotal).y;
		Rect experienceTotalAvailable = new Rect(0, bothtrim2, GUIStyleLibrary.Instance.headline16Style.CalcSize(experienceTotal).x, GUIStyleLibrary.Instance.headline16Style.CalcSize(experienceTotal).y);
		GUI.Label(experienceTotalAvailable, experienceTotal, GUIStyleLibrary.Instance.headline16Style);
		// Uses the available-experience label width for both numbers so that the two values line
		// up in one column.
		GUI.Label(new Rect(GUIStyleLibrary.Instance.headline16Style.CalcSize(experienceAvailable).x + marginleft5*2, bothtrim2 - margintop5, numSmallStyle.CalcSize(experiencetotal).x, numSmallStyle.CalcSize(experiencetotal).y), experiencetotal, numSmallStyle);
		
		// Hovering over the experience block shows the experienceAvailable tooltip.
		if(new Rect(areaRectAvailable.xMin, experienceTotalAvailable.yMin, grouprect.width, experienceTotalAvailable.width*2).Contains(Event.current.mousePosition)){
			tooltiptext = _languageHandler.ShowTranslation("experienceAvailable", LanguagesSupported.en);
		}
		
		// A trim line is drawn bottomTrimOffset pixels above the total-experience row, which
		// separates the attributes from the experience block.
		DrawTrimLine(width/2, bothtrim2 - bottomTrimOffset, TrimBarDirection.Down, 5);

		// Closes the left-page group, so later coordinates are no longer relative to it.
		GUI.EndGroup();
		
		#region RIGHT SIDE OF INFO WINDOW ---------------------
		
		// Start right window with goals description
		GUI.BeginGroup(new Rect(width/2+rightPageLeftOffset, 0, width/2 - rightPageLeftOffset, height));
		
		GUIContent goalsTitle = new GUIContent(_languageHandler.ShowTranslation("Goals", LanguagesSupported.en));
		
		// Add title goals label
		GUI.Label(new Rect(marginleft5, margintop5, GUIStyleLibrary.Instance.headline28Style.CalcSize(goalsTitle).x, GUIStyleLibrary.Instance.headline28Style.CalcSize(goalsTitle).y), goalsTitle, GUIStyleLibrary.Instance.headline28Style);
		
		// The trim below the Goals title sits one title height plus a top margin down.
		int wTop = (int)GUIStyleLibrary.Instance.headline28Style.CalcSize(goalsTitle).y+topmargin5;
					
		DrawTrimLine(width/2, wTop, TrimBarDirection.Up, 5);
		
		
		// Usable content width of the goal list: half the window, minus the page offset and the
		// scrollbar space.
		int wRight = width/2 - rightPageLeftOffset - scrollBarOffsetRight;
				
		// The view rect fills the space between the top trim and the bottom info bar. The content
		// height comes from goalTop as left by the previous frame, because goalTop is recomputed
		// inside the loop that follows.
		scrollviewposition = GUI.BeginScrollView(new Rect(marginleft5,wTop+(trimTopMiddle.height/2) + margintop5, wRight + 20,height - wTop - bottomInfoBar - margintop5 - (trimBottomLeft.height/2)), scrollviewposition, new Rect(0, wTop+topmargin5, wRight, goalTop));

		int wLeft = 0;
		// The goal cursor restarts each frame below a title-sized gap plus offsetGoalsList.
		goalTop = (int)titleStyleInfoGUI.CalcSize(goalsTitle).y + offsetGoalsList;
		// Cycle through goals and add to window
		for(int i = listParsedTitles.Count-1; i>-1;i--){
			GUIContent gtitle = listParsedTitles[i].title;
			
			// The cached wrapped-title height and last-line width let the status text continue the
			// title's final line.
			int height2 = listParsedTitles[i].height;
			int lineWidth = listParsedTitles[i].lastLinewidth;
			
			GUI.Label(new Rect(wLeft, goalTop, headlineStyle.CalcSize(gtitle).x, headlineStyle.CalcSize(gtitle).y), gtitle, headlineStyle);
				
			Color temp = GUI.color;
			
			if(goalManager.listGoals[i].GoalStatus == GoalStatus.Completed || goalManager.listGoals[i].GoalStatus == GoalStatus.Failed){
				if(goalManager.listGoals[i].GoalStatus == GoalStatus.Completed){
					GUI.color = GUIStyleLibrary.Instance.TextColorGreen;
				}
				else{
					GUI.color = GUIStyleLibrary.Instance.TextColorRed;
				}
			
				GUIContent gstatus2 = new GUIContent(_languageHandler.ShowTranslation(goalManager.listGoals[i].GoalStatus.ToString(), LanguagesSupported.en));
				// The status is placed right after the title text on its last line: x = wLeft +
				// lineWidth, y = goalTop + title height - one line height measured with "TT". For
				// example, a two-line title 44 high with 22-pixel lines puts the status at goalTop
				// + 22.
				GUI.Label(new Rect(wLeft+lineWidth, goalTop+height2-(int)headlineStyle.CalcSize(new GUIContent("TT")).y, headlineStyle.CalcSize(gstatus2).x, headlineStyle.CalcSize(gstatus2).y), gstatus2, headlineStyle);
			}
			else if(goalManager.listGoals[i].GoalDeadline > -1){
				if(goalManager.listGoals[i].GoalDeadline > 3){
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
				}
				else{
					GUI.color = GUIStyleLibrary.Instance.TextColorRed;
				}
				
				GUIContent daysleft;
				// For example, 5 shows "5 days left" and 1 shows "1 day left". A deadline of 0
				// shows Expired.
				if(goalManager.listGoals[i].GoalDeadline > 1){
					daysleft = new GUIContent(goalManager.listGoals[i].GoalDeadline.ToString() + " " + _languageHandler.ShowTranslation("days left", LanguagesSupported.en));
				}
				else if(goalManager.listGoals[i].GoalDeadline > 0){
					daysleft = new GUIContent("1 " + _languageHandler.ShowTranslation("day left", LanguagesSupported.en));
				}
				else{
					daysleft = new GUIContent(_languageHandler.ShowTranslation("Expired", LanguagesSupported.en));
				}
				GUI.Label(new Rect(wLeft+lineWidth, goalTop+height2-(int)headlineStyle.CalcSize(new GUIContent("TT")).y, headlineStyle.CalcSize(daysleft).x, headlineStyle.CalcSize(daysleft).y), daysleft, headlineStyle);
			}
			else{
				// Goals that are not finished and have no deadline show their translated status in
				// yellow.
				GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
			
				string time = string.Empty;
				
				GUIContent gstatus2 = new GUIContent(_languageHandler.ShowTranslation(goalManager.listGoals[i].GoalStatus.ToString(), LanguagesSupported.en) + time);
				
				var position = new Rect(wLeft+lineWidth, goalTop+height2-(int)headlineStyle.CalcSize(new GUIContent("TT")).y, headlineStyle.CalcSize(gstatus2).x, headlineStyle.CalcSize(gstatus2).y);


				GUI.Label(position, gstatus2, headlineStyle);
			}
			
			// Restores the colour saved before the status was drawn, so that later labels are not
			// tinted.
			GUI.color = temp;
			
			// Marker button size in pixels. StartParsingInfo reserves the same 32 pixels when it
			// computes the title wrap width.
			int iconsize = 32;
			
			// A marker is offered only for goals that are neither Failed nor Completed and have a
			// non-empty event tag.
			if(goalManager.listGoals[i].GoalStatus != GoalStatus.Failed && goalManager.listGoals[i].GoalStatus != GoalStatus.Completed && goalManager.listGoals[i].GoalEventTag != string.Empty)
			{
				// Right-aligned inside the page, leaving six margins, and vertically centred on
				// the wrapped title's height.
				var position = new Rect(
					width/2-rightPageLeftOffset-iconsize - (6*marginleft5), 
					goalTop + (headlineStyle.CalcSize(new GUIContent(gtitle)).y/2f) - iconsize/2, iconsize, iconsize);
				
				// The selected goal gets the active marker texture instead of a button, so
				// clicking it again does nothing.
				if(i == selectedGoal){
					GUI.DrawTexture(position, GUIStyleLibrary.Instance.mapMarkerButtonActive);
				}
				else if(GUI.Button(position, string.Empty, buttonShowEventStyle)){
					if(GameObject.FindGameObjectWithTag("HUD").audio != null){
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
					}

					// Finds the first world event whose tag matches the goal's tag, ignoring case.
					// If none matches, neither selectedGoal nor activeQuestEvent changes.
					foreach(EventInfo ev in GamePlay.instance.WorldEvents){

						if(ev.eventTag.ToLower() == goalManager.listGoals[i].GoalEventTag.ToLower()){

							selectedGoal = i;
							
							bool hasaggregatedgoal = false;
							
							// This second scan compares tags exactly and looks for an event with
							// that tag whose marker is hidden. If it finds one, that event's
							// goalActiveMarkerName becomes the active quest event. Otherwise the
							// matched event's own tag is used.
							foreach(EventInfo localev2 in GamePlay.instance.WorldEvents){
								if(localev2.eventTag == ev.eventTag && localev2.hideMarker){
									GamePlay.instance.activeQuestEvent = localev2.goalActiveMarkerName;
									Debug.Log("GamePlay.instance.activeQuestEvent = evGoal.goalActiveMarkerName: " + localev2.goalActiveMarkerName);
									hasaggregatedgoal = true;
									break;
								}
							}
							if(!hasaggregatedgoal){
								Debug.Log("e.goalActiveMarkerName: " + ev.eventTag);

								GamePlay.instance.activeQuestEvent = ev.eventTag;
							}
							
							
							// Stops at the first matching event, so duplicate tags further down
							// the list are ignored.
							break;
						}
					}
					
					
				}
				
				// Shows the marker tooltip whether or not the marker is the selected one.
				if(position.Contains(Event.current.mousePosition)){
					tooltiptext = _languageHandler.ShowTranslation("activeGoalButton", LanguagesSupported.en);
				}
			}
			else if(selectedGoal == i){
				selectedGoal = -1;
			}
			
			// Moves below the wrapped title. Its height comes from the title text cached by
			// StartParsingInfo.
			goalTop = goalTop + (int)headlineStyle.CalcSize(gtitle).y;
			
			// Only goals that are Started or Updated show their body text. Finished goals show
			// just the title and status.
			if(goalManager.listGoals[i].GoalStatus == GoalStatus.Started || goalManager.listGoals[i].GoalStatus == GoalStatus.Updated){
				
				goalTop = goalTop + offsetGoalText;
				
				GUIContent goaltext = new GUIContent();
				
				// Picks the goal body in the current language. For any other language, goaltext
				// stays an empty GUIContent and adds no height.
				if(OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en){
					// The body is wrapped to the page width minus the scrollbar space and is
					// indented by indentGoalText.
					goaltext = new GUIContent(ParseTextPages(goalManager.listGoals[i].GoalText, textStyle, wLeft+indentGoalText, width/2 - rightPageLeftOffset - scrollBarOffsetRight, out lineWidth));
				} else if(OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es){
					goaltext = new GUIContent(ParseTextPages(goalManager.listGoals[i].GoalTextEs, textStyle, wLeft+indentGoalText, width/2 - rightPageLeftOffset - scrollBarOffsetRight, out lineWidth));
				}
				else if(OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.de){
					goaltext = new GUIContent(ParseTextPages(goalManager.listGoals[i].GoalTextDE, textStyle, wLeft+indentGoalText, width/2 - rightPageLeftOffset - scrollBarOffsetRight, out lineWidth));
				}
				else if(OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.custom){
					goaltext = new GUIContent(ParseTextPages(goalManager.listGoals[i].GoalTextCustom, textStyle, wLeft+indentGoalText, width/2 - rightPageLeftOffset - scrollBarOffsetRight, out lineWidth));
				}
				
				Rect goalTextRect = new Rect(wLeft+indentGoalText, goalTop, textStyle.CalcSize(goaltext).x, textStyle.CalcSize(goaltext).y);
				GUI.Label(goalTextRect, goaltext, textStyle);
								
				// The cursor moves past the body text, so its final value covers every drawn goal
				// for the next frame's scroll content height.
				goalTop = goalTop + (int)textStyle.CalcSize(goaltext).y;
				
			}
			
			// The gap is added only between goals. The goal at index 0 is drawn last, so no gap
			// follows it.
			if(i > 0){
				goalTop = goalTop + offsetGoals;
			}
		}

		GUI.EndScrollView();
					
		// Draw Bottom trim 
		DrawTrimLine(width/2, height-bottomInfoBar, TrimBarDirection.Down, 5);
		
		// Add close button
		if(GUI.Button(new Rect(width/2 - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5, height-(bottomInfoBar/2)-(buttonGUIstyle.fixedHeight/2), buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight), _languageHandler.ShowTranslation("Close", LanguagesSupported.en), buttonGUIstyle)){
			if(GameObject.FindGameObjectWithTag("HUD").audio != null){
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}
						
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None, 0f);
			GamePlay.instance.SwitchToPreviousGameState();
		}

		GUI.EndGroup();
		
		#endregion
		
		GUI.EndGroup();
	
		// Updated on every frame so that the HUD knows whether the pointer is over this rectangle.
		if(new Rect(0, 0, width/2, height).Contains(Event.current.mousePosition)){
			MainScreenHUD.instance.mouseOverRightSideMenu = true;
		}
		else{
			MainScreenHUD.instance.mouseOverRightSideMenu = false;
		}
		
		GUI.EndGroup();
			
		// Drawn after all groups are closed, using the text from the last hovered region, which is
		// empty if none was hovered.
		DrawTooltip(tooltiptext);
	}

	/// <summary>
	/// Precomputes the data that OnGUI only reads: the date text, the wrapped goal titles and the
	/// injury flags. The results are cached, so this must run before the window is first drawn and
	/// again whenever the goals, the language or the follower state change.
	/// </summary>
	public void StartParsingInfo() {
		if(_playerInfo == null){
			_playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		}

		DateTime startDate = new DateTime(1518, 5, 13);
		// Formats the date with Spanish culture when the language is Spanish and with US English
		// culture for every other language, using the long-date "D" pattern.
		CultureInfo dateCulture = OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es ? new CultureInfo("es-ES") : new CultureInfo("en-US");
		// The in-game date is the start date plus the player's DaysPassed.
		date = new GUIContent(startDate.AddDays(_playerInfo.DaysPassed).ToString("D", dateCulture));

		listParsedTitles = new List<ParsedGoalTitle>();
		// Wrap width for titles: half the fixed width minus the page offset, the 32-pixel marker
		// and six margins, so that a wrapped title never runs under the marker button.
		int titleMaxWidth = width/2 - rightPageLeftOffset - 32 - 6*marginleft5;
		string measureSuffix = "123456789";

		// Titles are built in listGoals order, and OnGUI reads them back by the same index.
		for(int i = 0; i < goalManager.listGoals.Count; i++){
			string goalTitle;
			LanguagesSupported language = OptionsMenu.Instance.CurrentLanguage;

			if(language == LanguagesSupported.en){
				goalTitle = goalManager.listGoals[i].GoalTitle;
			}
			else if(language == LanguagesSupported.es){
				goalTitle = goalManager.listGoals[i].GoalTitleEs;
			}
			else if(language == LanguagesSupported.de){
				goalTitle = goalManager.listGoals[i].GoalTitleDE;
			}
			else if(language == LanguagesSupported.custom){
				goalTitle = goalManager.listGoals[i].GoalTitleCustom;
			}
			else{
				// Goals are skipped when the language is not one of the four handled.
				continue;
			}

			// The separator is appended so that the status text drawn after the title reads as
			// "Title - Status".
			GUIContent title = new GUIContent(goalTitle + " - ");
			int titleHeight = 0;
			int lastLineWidth = 0;

			// The suffix reserves room after the title for the status text
			string parsedTitle = ParseText(title.text + measureSuffix, headlineStyle, marginleft5, titleMaxWidth, out titleHeight, out lastLineWidth);
			lastLineWidth -= (int)headlineStyle.CalcSize(new GUIContent(measureSuffix)).x;
			// The suffix is removed from the stored text. The wrap points chosen with the suffix
			// present still leave room for the status on the last line.
			parsedTitle = parsedTitle.Replace(measureSuffix, string.Empty);

			listParsedTitles.Add(new ParsedGoalTitle(new GUIContent(parsedTitle), titleHeight, lastLineWidth));
		}

		// Each attribute's bonus is tinted red when GetInjuredFollowerTypePair reports true for
		// either of its two follower types. Leadership uses GetInjuredOfficer instead.
		redTactics = _playerInfo.GetInjuredFollowerTypePair(FollowerType.Soldier) || _playerInfo.GetInjuredFollowerTypePair(FollowerType.Champion);
		redHealing = _playerInfo.GetInjuredFollowerTypePair(FollowerType.Doctor) || _playerInfo.GetInjuredFollowerTypePair(FollowerType.Shaman);
		redSurvival = _playerInfo.GetInjuredFollowerTypePair(FollowerType.Hunter) || _playerInfo.GetInjuredFollowerTypePair(FollowerType.Trapper);
		redDiplomacy = _playerInfo.GetInjuredFollowerTypePair(FollowerType.Scholar) || _playerInfo.GetInjuredFollowerTypePair(FollowerType.Civilian);
		redScouting = _playerInfo.GetInjuredFollowerTypePair(FollowerType.Scout) || _playerInfo.GetInjuredFollowerTypePair(FollowerType.Warrior);
		redLeadership = _playerInfo.GetInjuredOfficer();
	}
	
	#endregion

	/// <summary>
	/// Cached layout of one wrapped goal title. height is the full wrapped height, and
	/// lastLinewidth is the width of the final line without the measuring suffix. OnGUI uses both
	/// to place the status text.
	/// </summary>
	private struct ParsedGoalTitle {
		public GUIContent title;
		public int height;
		public int lastLinewidth;

		public ParsedGoalTitle(GUIContent title, int height, int lastlineWidth) {
			this.title = title;
			this.height = height;
			lastLinewidth = lastlineWidth;
		}
	}
}
