/*
 * Draws the character-creation screen with Unity's immediate-mode GUI. The left page lets the
 * player set the leader's gender, given and family names and six skills; the right page shows a
 * translated guide text and the Next and Cancel buttons. Awake builds the icon list, Start copies
 * styles, portraits and sounds from the scene's DialogGUI object and fills the name pools, and
 * OnGUI then redraws everything and applies clicks on every GUI event. The chosen names, gender
 * and skill values live on the PlayerInfo component, while unspent skill points stay in a local
 * pool. OnGUI spends two calls finding scene objects before it draws anything, and Next only
 * leaves the screen once the pool is empty and both names are filled in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml.Serialization;
using JsonFx;
using JsonFx.Json;
using Ionic.Zip;

/// <summary>
/// Reuses fields of its DialogGUI base. Start overwrites the button styles, portraits and trim
/// textures with those of the scene object named "DialogGUI", while margins, sizes and offsets such
/// as marginleft5, texturesize and rightPageLeftOffset are read as they are set on this component.
/// </summary>
public class CharacterCreationGUI : DialogGUI
{
	//menu layout	
	public int _playerInfoRightOffset = 100;
	/// <summary>
	/// Vertical offsets, measured from the portrait's top, for the name labels and for the name
	/// text fields. Each later row adds a multiple of resourcetexturesize: labels at 0 and 2 times
	/// it, fields at 1 and 3 times it.
	/// </summary>
	public int offsetPropertiesLabel;
	public int offsetPropertiesInfo;
	/// <summary>
	/// Width of both name text fields. The Random buttons are placed at the field's right edge plus
	/// a margin, so changing this also moves those buttons.
	/// </summary>
	public int _nameTBWidth = 160;
	//GUIStyles
	public GUIStyle textbox;
	/// <summary>
	/// The arrow button rects take their width and height from each style's normal background
	/// texture, not from fixedWidth or fixedHeight.
	/// </summary>
	public GUIStyle IncreaseButtonStyle;
	public GUIStyle DecreaseButtonStyle;
	/// <summary>
	/// Shared by the gender toggle and both Random name buttons, and sized by its fixedWidth and
	/// fixedHeight.
	/// </summary>
	public GUIStyle GenderButtonStyle;
		
	private Camera camera1;
	
	//SFX
	private AudioClip soundButtonClick1;
	/// <summary>
	/// The click sound plays for the page-level buttons and the tap sound for the skill arrows.
	/// Both are taken from GUIStyleLibrary in Start.
	/// </summary>
	private AudioClip soundButtonTap;
	
	private bool characterCreationVisible;
	
	/// <summary>
	/// Pool of unspent skill points. Each successful arrow click moves exactly one point between
	/// this pool and one PlayerInfo skill, so the pool plus the six skill values stays constant
	/// while the screen is open. Next is only enabled when the pool reaches zero.
	/// </summary>
	private int _totalNumberPoints=8;
	/// <summary>
	/// Vertical step between skill rows. The icon, label and number loops each add it once per row,
	/// which keeps the three columns aligned.
	/// </summary>
	public int vOffsetAttributes;
	/// <summary>
	/// Indexed by AttributeName value, so entry i is drawn beside skill i. Its order must follow
	/// the enum.
	/// </summary>
	private List<Texture> iconsTextures;
	/// <summary>
	/// Bounds for every skill: the increase arrow stops at maxPoints and the decrease arrow stops
	/// at minPoints.
	/// </summary>
	private int maxPoints=10;
	private int minPoints=1;
	/// <summary>
	/// Distance to the left of the window's middle (widthtotal/2) where each skill number and the
	/// points-left number are centred. Both arrow buttons are placed relative to that same centre.
	/// </summary>
	public int _attributeNumberRightOffset;
	//the static Y offset the TotalLabel has from the play portrait texture
	public int _totalLabelOffset;
	/// <summary>
	/// Horizontal gap between the number column and each arrow button.
	/// </summary>
	public int _increaseDecreaseButtonsOffset;
	/// <summary>
	/// Y position of the trim line above the skill rows. The rows are laid out below it.
	/// </summary>
	public int _offsetYAttributes;
	
	private string explanatoryText = "Welcome to Character Creation. This is where you choose what kind of Conquistador you wish to be. " +
		"Your choices in this menu and the following will influence your opportunities and challenges throughout the game. " +
		"But don't be alarmed! The decisions you make here may make the game harder, but they cannot make it impossible.\n\n" +
		"The current screen lets you set up your own character - gender, name, and skills. Your skills will influence your access to, and " +
		"consumption of, resources such as medicine and rations, and skills will also open up new options during events and conversations.\n\n" +
		"You can always move your cursor over icons to see what they mean.\n\n" +
		"It is recommended that you choose two or three skills to specialise in, without lowering any of your skills completely - but feel free " +
		"to follow your instincts if they tell you otherwise.\n\n" +
		"On the next screen, you will have to select the people to bring on your expedition to the New World. The different character types provide" +
		" substantial bonuses to your skills, and different characters have different strengths, weaknesses, and abilities in a battle.\n\n" +
		"Each character also has three personality traits which determine what will cause them to lose or gain morale throughout your travels.";
	
	private Tooltips tooltipsbase;
	
	private List<DisplayComponent> displaycomponents;
	/// <summary>
	/// Forces the guide text to be parsed on the first drawn frame, even when currentlanguage
	/// already equals the options language. It is cleared after that parse.
	/// </summary>
	private bool firstTimeParsing=true;
	
	//name generation
	private List<string> listNamesFamily;
	/// <summary>
	/// Given-name pools by gender. randomiseNameGiven and randomiseNameGivenGender pick from these
	/// two lists.
	/// </summary>
	private List<string> listNamesGivenMale;
	private List<string> listNamesGivenFemale;
	/// <summary>
	/// Three parallel joke lists. Index i of the given, family and gender lists together forms one
	/// entry.
	/// </summary>
	private List<string> listNamesJokeGiven;
	private List<string> listNamesJokeFamily;
	private List<string> listNamesJokeGender;
	/// <summary>
	/// Press counters for the two Random buttons. Below 100 a press gives a random name; from 100
	/// on, a press selects joke entry counter minus 100.
	/// </summary>
	private int nameCounterGiven;
	private int nameCounterFamily;
	
	/// <summary>
	/// Cached result of ParseTextPages for the guide. It is reused every GUI event until the
	/// language changes.
	/// </summary>
	string explanatoryTextParsed;
	
	/// <summary>
	/// The language the cached guide was parsed for. It is compared each event against
	/// OptionsMenu.Instance.CurrentLanguage.
	/// </summary>
	LanguagesSupported currentlanguage;
	
	//list of the skills to loop trough
	int lengthAttributes;
	/// <summary>
	/// Enum member names in value order, filled in Start. The skill button loop switches on these
	/// strings.
	/// </summary>
	string[] attributesArray;
	
	static Dictionary<string, int> ex;
				
	/// <summary>
	/// Skill rows in display order. The numeric value indexes iconsTextures and the tooltip list,
	/// and ToString supplies both the translation key for the row label and the string the button
	/// switch matches. Renaming or reordering a member therefore affects all three.
	/// </summary>
	private enum AttributeName
	{
		Tactics=0,
		Diplomacy=1,
		Healing=2,
		Survival=3,
		Scouting=4,
		Leadership=5
	}
	
	
	public bool CharacterCreationVisible{
		get{
			return characterCreationVisible;
		}
		set{
			characterCreationVisible=value;
		}
	}
	
	
	/// <summary>
	/// Builds the per-skill icon list in enum order: the combat icon for Tactics, then diplomacy,
	/// healing, the hunting icon for Survival, scouting, and the leadership icon last. Awake runs
	/// before Start, so the list exists before the first OnGUI call.
	/// </summary>
	void Awake()
	{
		tooltipsaved=string.Empty;
		iconsTextures=new List<Texture>();
		iconsTextures.Add(CombatIcon);
		iconsTextures.Add(DiplomacyIcon);
		iconsTextures.Add(HealingIcon);
		iconsTextures.Add(HuntingIcon);
		iconsTextures.Add(ScoutingIcon);
		iconsTextures.Add(LeaderchipIcon);
		//position
		scrollviewposition=Vector2.zero;
		displaycomponents=new List<DisplayComponent>();
	}
	
		
	// Use this for initialization
	void Start () 
	{
		// Scene objects are looked up by name. If an object is absent, Find returns null and the
		// GetComponent call on it throws.
		guidrawer=GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();
		// Copies the button styles, portraits and trim textures from the scene's DialogGUI, so
		// this screen uses the same look.
		DialogGUI dialoggui=GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
		buttonGUIstyle=dialoggui.buttonGUIstyle;
		buttonGreyedGUIstyle=dialoggui.buttonGreyedGUIstyle;
		soundButtonClick1=GUIStyleLibrary.Instance.soundButtonClick;
		soundButtonTap=GUIStyleLibrary.Instance.soundButtonTap;	
		camera1=GameObject.Find("Camera").GetComponent<Camera>();
		tooltipsbase=new Tooltips();
		maleportrait = dialoggui.maleportrait;
		femaleportrait = dialoggui.femaleportrait;
		trimBottomMiddle=dialoggui.trimBottomMiddle;
		trimBottomLeft=dialoggui.trimBottomLeft;
		trimBottomRight=dialoggui.trimBottomRight;
		trimTopMiddle=dialoggui.trimTopMiddle;
		trimTopRight=dialoggui.trimTopRight;
		trimTopLeft=dialoggui.trimTopLeft;
		
		
		listNamesFamily = new List<string>();
		listNamesGivenMale = new List<string>();
		listNamesGivenFemale = new List<string>();
		listNamesJokeGiven = new List<string>();
		listNamesJokeFamily = new List<string>();
		listNamesJokeGender = new List<string>();
		// The lists must be allocated before CreateNameLists adds to them. Every randomise method
		// indexes these pools, so none of them can be used before Start has run.
		CreateNameLists();
		nameCounterGiven=0;
		nameCounterFamily=0;
		
		//loop to get the length and names of the skills to loop through
		lengthAttributes=System.Enum.GetValues(typeof(AttributeName)).Length;
		// GetValues returns the members sorted by value, 0 to 5 here, so attributesArray[i] names
		// the skill whose value is i.
		attributesArray=new string[lengthAttributes];
		int ex=0;
		foreach(AttributeName name in System.Enum.GetValues(typeof(AttributeName))){
				attributesArray[ex]=name.ToString();
				ex++;
			}
		
	}
	
	
	/// <summary>
	/// Keeps the base fields heightpercentage and heightfromtop in the 0 to 1 range, because
	/// heightfromtop is multiplied by Screen.height in OnGUI.
	/// </summary>
	void Update()
	{
		heightpercentage=Mathf.Clamp(heightpercentage,0,1);
		heightfromtop=Mathf.Clamp(heightfromtop,0,1);
	}
	
	/// <summary>
	/// Runs for every GUI event, so the whole screen is laid out again each time. Button presses
	/// are applied in the same pass that draws the buttons.
	/// </summary>
	void OnGUI()
	{
		// The first call only finds the LanguageHandler and returns. The second call finds
		// PlayerInfo, gives it a random gender and names, and returns, so drawing begins on the
		// third call.
		if(_languageHandler==null)
		{_languageHandler=GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
			return;}
		if(_playerInfo==null)
		{_playerInfo=GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		
			// Gender is randomised before the given name, so the name comes from the pool matching
			// the final gender.
			randomiseGender();
			_playerInfo.playerNameGiven=randomiseNameGiven();
			_playerInfo.playerNameFamily=randomiseNameFamily();
		return;
		}
		
		// Each hovered element overwrites this value, so when several checks match, the one
		// checked last wins. The result is passed to DrawTooltip after the groups are closed,
		// which draws it over the page.
		string tooltiptext=string.Empty;
		
		// The Vector2 returned here is used as the window's width and height. Every later rect is
		// derived from these two numbers.
		Vector2 displaysize=guidrawer.DisplayWindow(true);
		
		int widthtotal=(int)displaysize.x;
		int heighttotal=(int)displaysize.y;
		
		int xposTotal=Screen.width/2 - widthtotal/2 + marginleft5;
		int yposTotal=(int)(Screen.height*heightfromtop)+ texturesize + margintop5;
		
		// Left page group covering half the window width. The rects inside it are relative to its
		// top-left corner.
		GUI.BeginGroup(new Rect(0,0,widthtotal/2,heighttotal));
		
		GUIStyle headlinestyle=GUIStyleLibrary.Instance.headline28Style;
		GUIStyle bodystyle=GUIStyleLibrary.Instance.headline18Style;
		GUIStyle portraitbuttonsmallstyle=GUIStyleLibrary.Instance.portraitButtonSmallStyle;
		GUIContent cont=new GUIContent(_languageHandler.ShowTranslation("Character Creation", LanguagesSupported.en, false));
		GUI.Label(new Rect(marginleft5,margintop5,headlinestyle.CalcSize(cont).x,
			headlinestyle.CalcSize(cont).y),cont,GUIStyleLibrary.Instance.headline28Style);
		
		// Trim line directly under the headline. Its y is the top margin plus the headline's
		// measured height.
		DrawTrimLine(widthtotal/2, margintop5 + (int)headlinestyle.CalcSize(cont).y,TrimBarDirection.Up, 5);
		
		//Portrait
		Rect rect2=new Rect(marginleft5,headlinestyle.CalcSize(cont).y+2*margintop5+trimBottomLeft.height,maleportrait.width,maleportrait.height);
		
		
		// A male leader shows the male portrait and anything else shows the female one. The
		// frame texture is then drawn over the same rect.
		GUI.DrawTexture(rect2,_playerInfo.gender==PlayerInfo.playerGender.Male ? maleportrait : femaleportrait);
		GUI.DrawTexture(rect2,portraitbuttonsmallstyle.normal.background);
		
		
		// The name column starts at the portrait width plus _playerInfoRightOffset, and the
		// portrait's own x (marginleft5) is not added. For example, a 128-pixel portrait, offset
		// 100 and margin 5 give x 228, which leaves a 95-pixel gap after the portrait.
		int x=maleportrait.width+_playerInfoRightOffset;
		
		GUI.Label(new Rect(x,rect2.y+offsetPropertiesLabel,bodystyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Given Name:",LanguagesSupported.en,false))).x,
			resourcetexturesize),_languageHandler.ShowTranslation("Given Name:",LanguagesSupported.en,false),bodystyle);
		Rect rect3=new Rect(x,rect2.y+offsetPropertiesInfo+resourcetexturesize,_nameTBWidth,textbox.normal.background.height);	
		// TextField returns the current text on every event, so writing it straight back keeps
		// PlayerInfo in step with typing.
		_playerInfo.playerNameGiven=GUI.TextField(rect3,_playerInfo.playerNameGiven,textbox);
			if(rect3.Contains(Event.current.mousePosition))
				tooltiptext=_languageHandler.ShowTranslation("textboxNameGiven",LanguagesSupported.en,false);
	
		
		// Presses 0 to 99 pick a random given name from the pool for the current gender. Later
		// presses walk the joke list through AssignJokeName, which sets both names and can flip
		// the gender.
		if(GUI.Button(new Rect(rect3.xMax+marginleft5,rect3.yMin+margintop5,GenderButtonStyle.fixedWidth,GenderButtonStyle.fixedHeight),
			new GUIContent(_languageHandler.ShowTranslation("Random",LanguagesSupported.en, false)),GenderButtonStyle)){
				if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick1);
				}
				// For example, the 101st press sees nameCounterGiven at 100 and loads joke entry
				// 0. The 111th press sees 110, which is past the ten entries, so both counters
				// reset inside AssignJokeName and the increment below leaves nameCounterGiven at
				// 1.
				if(nameCounterGiven<100){
					_playerInfo.playerNameGiven=randomiseNameGiven();
				}else{
					AssignJokeName(nameCounterGiven-100);
				}
				nameCounterGiven++;
				
				
			}
		
		
		
		GUI.Label(new Rect(x,rect2.y+offsetPropertiesLabel+2*resourcetexturesize,bodystyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Family Name:",LanguagesSupported.en,false))).x,
			resourcetexturesize),_languageHandler.ShowTranslation("Family Name: ",LanguagesSupported.en,false),bodystyle);
		Rect rect4=new Rect(x,rect2.y+offsetPropertiesInfo+3*resourcetexturesize,_nameTBWidth,textbox.normal.background.height);	
		_playerInfo.playerNameFamily=GUI.TextField(rect4,_playerInfo.playerNameFamily,textbox);
			if(rect4.Contains(Event.current.mousePosition))
				tooltiptext=_languageHandler.ShowTranslation("textboxNameFamily",LanguagesSupported.en,false);
		
		// Same pattern, driven by nameCounterFamily. A joke press here also replaces the given
		// name, and a reset inside AssignJokeName zeroes both counters before this one is
		// incremented.
		if(GUI.Button(new Rect(rect4.xMax+marginleft5,rect4.yMin+margintop5,GenderButtonStyle.fixedWidth,GenderButtonStyle.fixedHeight),
			new GUIContent(_languageHandler.ShowTranslation("Random",LanguagesSupported.en, false)),GenderButtonStyle)){	
				if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick1);
				}
				if(nameCounterFamily<100){
					_playerInfo.playerNameFamily=randomiseNameFamily();
				}else{
					AssignJokeName(nameCounterFamily-100);
				}
				nameCounterFamily++;
			}
		
		// Labelled with the translated current gender. A press toggles PlayerInfo's gender and
		// draws a new given name from the other pool, while the family name is kept.
		if(GUI.Button(new Rect(marginleft5,rect2.yMax,GenderButtonStyle.fixedWidth,GenderButtonStyle.fixedHeight),
			_languageHandler.ShowTranslation(_playerInfo.gender.ToString(),LanguagesSupported.en,false),GenderButtonStyle)){
			if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick1);
			}
			_playerInfo.ToggleGender();
			_playerInfo.playerNameGiven=randomiseNameGiven();
		}
		
		// Trim line above the skill block, at the fixed y _offsetYAttributes.
		DrawTrimLine(widthtotal/2,_offsetYAttributes,TrimBarDirection.Down,5);
		
		//attributes
		
		
		
		int vOffset=0;
		// Top of the skill rows, placed just below that trim line. The icons and the arrow buttons
		// add another margintop5 on top of it.
		int vOffsetTexture=_offsetYAttributes+trimBottomLeft.height+margintop5;
		
		// Tooltip texts in AttributeName order, rebuilt on every GUI event. Index i belongs to the
		// skill whose value is i.
		List<string> tooltiplist=new List<string>();
		tooltiplist.Add(_languageHandler.ShowTranslation("skillTactics",LanguagesSupported.en,false));
		tooltiplist.Add(_languageHandler.ShowTranslation("skillDiplomacy",LanguagesSupported.en,false));
		tooltiplist.Add(_languageHandler.ShowTranslation("skillHealing",LanguagesSupported.en,false));
		tooltiplist.Add(_languageHandler.ShowTranslation("skillSurvival",LanguagesSupported.en,false));
		tooltiplist.Add(_languageHandler.ShowTranslation("skillScouting",LanguagesSupported.en,false));
		tooltiplist.Add(_languageHandler.ShowTranslation("skillLeadership",LanguagesSupported.en,false));
		// Icon column: one icon per skill, each moved down by vOffsetAttributes, with a tooltip on
		// hover.
		for(int ex=0;ex<lengthAttributes;ex++){
			
				
			
			Rect rectAttributesTexture=new Rect(marginleft5,vOffsetTexture+margintop5+vOffset,iconsTextures[ex].width,iconsTextures[ex].height);
			GUI.DrawTexture(rectAttributesTexture,iconsTextures[ex]);
			if(rectAttributesTexture.Contains(Event.current.mousePosition))
				tooltiptext=tooltiplist[ex];
			vOffset+=vOffsetAttributes;
		}
		
		vOffset=0;
		// Base plus height minus half the height equals base plus half the text height, so labels
		// sit half a line below the icon tops. For example, a 20-pixel-high sample moves the
		// labels down 10 pixels.
		float vOffsetLabel=vOffsetTexture+margintop5+bodystyle.CalcSize(new GUIContent("Test")).y-bodystyle.CalcSize(new GUIContent("Test")).y/2f;
		
		for(int ex=0;ex<lengthAttributes;ex++){
			
			// Every label row starts 3 pixels right of the first icon's width. The same x is used
			// for all rows, whatever the other icons' widths.
			Rect rectAttributesLabel=new Rect(marginleft5+iconsTextures[0].width+3,vOffsetLabel+vOffset,
				bodystyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(
					((AttributeName)ex).ToString(),LanguagesSupported.en,false))).x,
				bodystyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(
					((AttributeName)ex).ToString(),LanguagesSupported.en,false))).y);	
					
			// attributesArray[ex] equals ((AttributeName)ex).ToString(), so the size measured
			// above matches the text drawn here.
			GUI.Label(rectAttributesLabel,
				_languageHandler.ShowTranslation(attributesArray[ex],LanguagesSupported.en,false),
				bodystyle);
			vOffset+=vOffsetAttributes;
			if(rectAttributesLabel.Contains(Event.current.mousePosition))
				tooltiptext=tooltiplist[ex];
		}
		
		
		vOffset=0;
		GUIStyle style5=GUIStyleLibrary.Instance.headline28SerifStyle;
		
		// Skill numbers use the row top without the half-line shift that is applied to the labels.
		vOffsetLabel=vOffsetTexture+margintop5;
		// Each row draws the increase arrow right of the number, then the number, then the
		// decrease arrow to its left. A name that matches no case draws no number or buttons for
		// that row, but vOffset still advances.
		for(int ex=0;ex<lengthAttributes;ex++){
			switch(attributesArray[ex]){
				case "Tactics":
			// Increase arrow x is the number centre (widthtotal/2 minus
			// _attributeNumberRightOffset) plus the gap, one margin and the width of a single "0".
			// Measuring "0" instead of the current value keeps the arrows still when the value
			// reaches two digits.
			if(GUI.Button(new Rect(widthtotal/2 -_attributeNumberRightOffset + _increaseDecreaseButtonsOffset + margintop5 + style5.CalcSize(new GUIContent("0")).x,vOffsetTexture+margintop5+vOffset,IncreaseButtonStyle.normal.background.width,IncreaseButtonStyle.normal.background.height),string.Empty,IncreaseButtonStyle))
				{
					// Takes a point from the pool only while the skill is below maxPoints and the
					// pool is not empty; otherwise nothing changes and no sound plays. For
					// example, skill 3 with pool 8 becomes skill 4 with pool 7.
					if(_playerInfo.skillTactics<maxPoints && _totalNumberPoints>0){
						if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						_playerInfo.skillTactics++;
						_totalNumberPoints--;
					}
					
				}
			//draw the tactics label
			GUI.Label(new Rect(widthtotal/2-_attributeNumberRightOffset-style5.CalcSize(
				new GUIContent(_playerInfo.skillTactics.ToString())).x+style5.CalcSize(
				new GUIContent(_playerInfo.skillTactics.ToString())).x/2f,vOffsetLabel+vOffset,
				style5.CalcSize(new GUIContent(_playerInfo.skillTactics.ToString())).x,
				style5.CalcSize(new GUIContent(_playerInfo.skillTactics.ToString())).y),
				_playerInfo.skillTactics.ToString(),style5);
			
			// Mirror of the increase arrow. It subtracts the gap, buttonArrowWidth, one margin and
			// the width of a "0" from the centre, so the arrow's right edge, not its left, ends up
			// near the number.
			if(GUI.Button(new Rect(widthtotal/2-_attributeNumberRightOffset-_increaseDecreaseButtonsOffset-buttonArrowWidth-marginleft5-style5.CalcSize(
				new GUIContent("0")).x, vOffsetTexture+margintop5+vOffset,DecreaseButtonStyle.normal.background.width,DecreaseButtonStyle.normal.background.height),string.Empty,DecreaseButtonStyle))
			{
				// Returns a point to the pool only while the skill is above minPoints. For
				// example, skill 1 cannot go lower, so the pool stays as it is.
				if(_playerInfo.skillTactics>minPoints){
					if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
					}
					_playerInfo.skillTactics--;
					_totalNumberPoints++;
				}
			}
			break;
			//diplomacy
				case "Diplomacy":
			// Same layout and rules as Tactics, bound to skillDiplomacy. The six cases differ only
			// in which PlayerInfo field they read and write.
			if(GUI.Button(new Rect(widthtotal/2 -_attributeNumberRightOffset + _increaseDecreaseButtonsOffset + margintop5 + style5.CalcSize(new GUIContent("0")).x,vOffsetTexture+margintop5+vOffset,IncreaseButtonStyle.normal.background.width,IncreaseButtonStyle.normal.background.height),string.Empty,IncreaseButtonStyle))
				{
					if( _playerInfo.skillDiplomacy<maxPoints && _totalNumberPoints>0){
						if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						_playerInfo.skillDiplomacy++;
						_totalNumberPoints--;
					}
				}
				GUI.Label(new Rect(widthtotal/2-_attributeNumberRightOffset-style5.CalcSize(new GUIContent(_playerInfo.skillDiplomacy.ToString())).x+style5.CalcSize(
				new GUIContent(_playerInfo.skillDiplomacy.ToString())).x/2f,vOffsetLabel+vOffset,
				style5.CalcSize(new GUIContent(_playerInfo.skillDiplomacy.ToString())).x,
				style5.CalcSize(new GUIContent(_playerInfo.skillDiplomacy.ToString())).y),
				_playerInfo.skillDiplomacy.ToString(),style5);
				
			if(GUI.Button(new Rect(widthtotal/2-_attributeNumberRightOffset-_increaseDecreaseButtonsOffset-buttonArrowWidth-marginleft5-style5.CalcSize(
				new GUIContent("0")).x, vOffsetTexture+margintop5+vOffset,DecreaseButtonStyle.normal.background.width,DecreaseButtonStyle.normal.background.height),string.Empty,DecreaseButtonStyle))
			{
				if(_playerInfo.skillDiplomacy>minPoints){
					if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
					}
					_playerInfo.skillDiplomacy--;
					_totalNumberPoints++;
				}
			}
			break;
			//healing
				case "Healing":
			// Healing row: the same increase, number and decrease sequence on skillHealing.
			if(GUI.Button(new Rect(widthtotal/2 -_attributeNumberRightOffset + _increaseDecreaseButtonsOffset + margintop5 + style5.CalcSize(new GUIContent("0")).x,vOffsetTexture+margintop5+vOffset,IncreaseButtonStyle.normal.background.width,IncreaseButtonStyle.normal.background.height),string.Empty,IncreaseButtonStyle))
				{
					if(_playerInfo.skillHealing<maxPoints && _totalNumberPoints>0){
						if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						_playerInfo.skillHealing++;
						_totalNumberPoints--;
					}
				}
				GUI.Label(new Rect(widthtotal/2-_attributeNumberRightOffset-style5.CalcSize(new GUIContent(_playerInfo.skillHealing.ToString())).x+style5.CalcSize(
				new GUIContent(_playerInfo.skillHealing.ToString())).x/2f,vOffsetLabel+vOffset,
				style5.CalcSize(new GUIContent(_playerInfo.skillHealing.ToString())).x,
				style5.CalcSize(new GUIContent(_playerInfo.skillHealing.ToString())).y),
				_playerInfo.skillHealing.ToString(),style5);
				
			if(GUI.Button(new Rect(widthtotal/2-_attributeNumberRightOffset-_increaseDecreaseButtonsOffset-buttonArrowWidth-marginleft5-style5.CalcSize(
				new GUIContent("0")).x, vOffsetTexture+margintop5+vOffset,DecreaseButtonStyle.normal.background.width,DecreaseButtonStyle.normal.background.height),string.Empty,DecreaseButtonStyle))
			{
				if(_playerInfo.skillHealing>minPoints){
					if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
					}
					_playerInfo.skillHealing--;
					_totalNumberPoints++;
				}
			}
			break;
			//survival
				case "Survival":
			// Survival row, bound to skillSurvival and drawn beside the hunting icon.
			if(GUI.Button(new Rect(widthtotal/2 -_attributeNumberRightOffset + _increaseDecreaseButtonsOffset + margintop5 + style5.CalcSize(new GUIContent("0")).x,vOffsetTexture+margintop5+vOffset,IncreaseButtonStyle.normal.background.width,IncreaseButtonStyle.normal.background.height),string.Empty,IncreaseButtonStyle))
				{
					if(_playerInfo.skillSurvival<maxPoints && _totalNumberPoints>0){
						if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						_playerInfo.skillSurvival++;
						_totalNumberPoints--;
					}
				}
				GUI.Label(new Rect(widthtotal/2-_attributeNumberRightOffset-style5.CalcSize(new GUIContent(_playerInfo.skillSurvival.ToString())).x+style5.CalcSize(
				new GUIContent(_playerInfo.skillSurvival.ToString())).x/2f,vOffsetLabel+vOffset,
				style5.CalcSize(new GUIContent(_playerInfo.skillSurvival.ToString())).x,
				style5.CalcSize(new GUIContent(_playerInfo.skillSurvival.ToString())).y),
				_playerInfo.skillSurvival.ToString(),style5);
				
			if(GUI.Button(new Rect(widthtotal/2-_attributeNumberRightOffset-_increaseDecreaseButtonsOffset-buttonArrowWidth-marginleft5-style5.CalcSize(
				new GUIContent("0")).x, vOffsetTexture+margintop5+vOffset,DecreaseButtonStyle.normal.background.width,DecreaseButtonStyle.normal.background.height),string.Empty,DecreaseButtonStyle))
			{
				if(_playerInfo.skillSurvival>minPoints){
					if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
					}
					_playerInfo.skillSurvival--;
					_totalNumberPoints++;
				}
			}
			break;
			//scouting
				case "Scouting":
			// Scouting row, bound to skillScouting.
			if(GUI.Button(new Rect(widthtotal/2 -_attributeNumberRightOffset + _increaseDecreaseButtonsOffset + margintop5 + style5.CalcSize(new GUIContent("0")).x,vOffsetTexture+margintop5+vOffset,IncreaseButtonStyle.normal.background.width,IncreaseButtonStyle.normal.background.height),string.Empty,IncreaseButtonStyle))
				{
					if(_playerInfo.skillScouting<maxPoints && _totalNumberPoints>0){
						if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						_playerInfo.skillScouting++;
						_totalNumberPoints--;
					}
				}
			GUI.Label(new Rect(widthtotal/2-_attributeNumberRightOffset-style5.CalcSize(new GUIContent(_playerInfo.skillScouting.ToString())).x+style5.CalcSize(
				new GUIContent(_playerInfo.skillScouting.ToString())).x/2f,vOffsetLabel+vOffset,
				style5.CalcSize(new GUIContent(_playerInfo.skillScouting.ToString())).x,
				style5.CalcSize(new GUIContent(_playerInfo.skillScouting.ToString())).y),
				_playerInfo.skillScouting.ToString(),style5);
			
			if(GUI.Button(new Rect(widthtotal/2-_attributeNumberRightOffset-_increaseDecreaseButtonsOffset-buttonArrowWidth-marginleft5-style5.CalcSize(
				new GUIContent("0")).x, vOffsetTexture+margintop5+vOffset,DecreaseButtonStyle.normal.background.width,DecreaseButtonStyle.normal.background.height),string.Empty,DecreaseButtonStyle))
			{
				if(_playerInfo.skillScouting>minPoints){
					if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
					}
					_playerInfo.skillScouting--;
					_totalNumberPoints++;
				}
			}
			break;
			//leadership
				case "Leadership":
			// Leadership row, bound to skillLeadership. It is the last row because its enum value
			// is 5.
			if(GUI.Button(new Rect(widthtotal/2 -_attributeNumberRightOffset + _increaseDecreaseButtonsOffset + margintop5 + style5.CalcSize(new GUIContent("0")).x,vOffsetTexture+margintop5+vOffset,IncreaseButtonStyle.normal.background.width,IncreaseButtonStyle.normal.background.height),string.Empty,IncreaseButtonStyle))
				{
					if(_playerInfo.skillLeadership<maxPoints && _totalNumberPoints>0){
						if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
						}
						_playerInfo.skillLeadership++;
						_totalNumberPoints--;
					}
				}
				GUI.Label(new Rect(widthtotal/2-_attributeNumberRightOffset-style5.CalcSize(new GUIContent(_playerInfo.skillLeadership.ToString())).x+style5.CalcSize(
				new GUIContent(_playerInfo.skillLeadership.ToString())).x/2f,vOffsetLabel+vOffset,
				style5.CalcSize(new GUIContent(_playerInfo.skillLeadership.ToString())).x,
				style5.CalcSize(new GUIContent(_playerInfo.skillLeadership.ToString())).y),
				_playerInfo.skillLeadership.ToString(),style5);
				
			if(GUI.Button(new Rect(widthtotal/2-_attributeNumberRightOffset-_increaseDecreaseButtonsOffset-buttonArrowWidth-marginleft5-style5.CalcSize(
				new GUIContent("0")).x, vOffsetTexture+margintop5+vOffset,DecreaseButtonStyle.normal.background.width,DecreaseButtonStyle.normal.background.height),string.Empty,DecreaseButtonStyle))
			{
				if(_playerInfo.skillLeadership>minPoints){
					if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
					}
					_playerInfo.skillLeadership--;
					_totalNumberPoints++;
				}
			}
			break;
			}
			// Advances one row per skill, including any row the switch skipped. After the loop,
			// vOffset equals lengthAttributes times vOffsetAttributes.
			vOffset+=vOffsetAttributes;
		}
		
		// Closing trim line under the last row. vOffset now holds the height of all rows.
		DrawTrimLine(widthtotal/2,vOffsetTexture+vOffset,TrimBarDirection.Down,5);
		
		// Points Left caption, placed one trim height and two margins below the skill block.
		GUI.Label(new Rect(marginleft5+iconsTextures[0].width,vOffsetTexture+2*margintop5+vOffset+trimBottomLeft.height,
			bodystyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Points Left",LanguagesSupported.en,false))).x,
			bodystyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Points Left:",LanguagesSupported.en,false))).y),
			_languageHandler.ShowTranslation("Points Left:",LanguagesSupported.en,false),bodystyle);
		
		// Pool value centred on the same x as the skill numbers, using widthtotal/2 -
		// _attributeNumberRightOffset - w + w/2. For example, widthtotal 800, offset 100 and a
		// 20-pixel-wide value give x 290, centred at 300.
		GUI.Label(new Rect(widthtotal/2-_attributeNumberRightOffset-style5.CalcSize(new GUIContent(_totalNumberPoints.ToString())).x+style5.CalcSize(
			new GUIContent(_totalNumberPoints.ToString())).x/2f,
			vOffsetTexture+margintop5+vOffset,style5.CalcSize(new GUIContent(_totalNumberPoints.ToString())).x,
			style5.CalcSize(new GUIContent(_totalNumberPoints.ToString())).y),_totalNumberPoints.ToString(),style5);
	
		
		
		GUI.EndGroup();
		// Right page group. It starts rightPageLeftOffset past the middle and takes the rest of
		// the width, so its rects are relative to that point.
		GUI.BeginGroup(new Rect(widthtotal/2+rightPageLeftOffset,0,widthtotal/2-rightPageLeftOffset,heighttotal));
		
		GUIStyle style6=GUIStyleLibrary.Instance.headline14Style;
		
		cont=new GUIContent(_languageHandler.ShowTranslation("Guide", LanguagesSupported.en, false));
		GUI.Label(new Rect(marginleft5,margintop5,headlinestyle.CalcSize(cont).x,
			headlinestyle.CalcSize(cont).y),cont,GUIStyleLibrary.Instance.headline28Style);
		// Headline trim line, shortened by rightPageLeftOffset to fit this page's width.
		DrawTrimLine(widthtotal/2-rightPageLeftOffset, margintop5 + (int)headlinestyle.CalcSize(cont).y,TrimBarDirection.Up, 5);
		
		
		xposTotal=Screen.width/2-widthtotal/2+widthtotal/2+rightPageLeftOffset;
		yposTotal=(int)(Screen.height*heightfromtop)+ texturesize + margintop5;
		// Y of the guide box: headline height plus trim height plus two margins, which places it
		// below the trim line just drawn.
		int yOffset=(int)headlinestyle.CalcSize(cont).y+trimBottomLeft.height+2*margintop5;
		
		
		
		
		
		
		
		// Reparses the guide only when the options language differs from the cached one, or on the
		// first drawn frame. Otherwise the cached string is reused on every event.
		if(currentlanguage!=OptionsMenu.Instance.CurrentLanguage || firstTimeParsing==true){
				// The guide text is looked up by the key "explanatoryText" and passed, together
				// with style6 and two widths derived from the page width, to ParseTextPages from
				// the base class.
				explanatoryTextParsed=ParseTextPages(_languageHandler.ShowTranslation("explanatoryText",
				LanguagesSupported.en,false),style6,widthtotal/2,2*(widthtotal/2)-marginleft5-rightPageLeftOffset);
				currentlanguage=OptionsMenu.Instance.CurrentLanguage;
				if(firstTimeParsing==true){
					firstTimeParsing=false;
			}
		}
		
		
		// The box takes its size from the parsed string itself, so its extent follows whatever
		// ParseTextPages returned.
		GUI.Box(new Rect(marginleft5,margintop5+yOffset,style6.CalcSize(new GUIContent(explanatoryTextParsed)).x,
			style6.CalcSize(new GUIContent(explanatoryTextParsed)).y),explanatoryTextParsed,style6);
		
		
		//bottom line
		int yBottom=heighttotal-bottomInfoBar;
		// Trim line marking the top of the bottom bar, at heighttotal minus bottomInfoBar.
		DrawTrimLine(widthtotal/2,yBottom,TrimBarDirection.Down,5);
		
		//Next button
		Rect recttemp=new Rect(widthtotal/2-rightPageLeftOffset-buttonGUIstyle.fixedWidth-marginleft5,
			heighttotal-bottomInfoBar/2-buttonGUIstyle.fixedHeight/2f,
			buttonGUIstyle.fixedWidth,buttonGUIstyle.fixedHeight);
		
		// Next is active only when every point is spent and neither name is empty. A name made
		// only of spaces still passes this check.
		if((_totalNumberPoints==0 && _playerInfo.playerNameGiven!=string.Empty && _playerInfo.playerNameFamily!=string.Empty)){
			// Vertically centred in the bottom bar and right-aligned on this page. A press moves
			// the game to follower selection.
			if(GUI.Button(recttemp,_languageHandler.ShowTranslation("Next",LanguagesSupported.en,false),buttonGUIstyle)){
				if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick1);
				}
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.FollowerSelection);
			}
		}else{
			// Same rect drawn in the greyed style. Pressing it changes nothing; hovering it shows
			// the reason as a tooltip.
			if(GUI.Button(recttemp,_languageHandler.ShowTranslation("Next",LanguagesSupported.en,false),buttonGreyedGUIstyle)){
	
			}
			if(recttemp.Contains(Event.current.mousePosition))
				tooltiptext=_languageHandler.ShowTranslation("greyedNextCharacterCreation",LanguagesSupported.en,false);
		
		}
		//Cancel button
		if(GUI.Button(new Rect(marginleft5,heighttotal-bottomInfoBar/2-buttonGUIstyle.fixedHeight/2f,buttonGUIstyle.fixedWidth,buttonGUIstyle.fixedHeight),
			_languageHandler.ShowTranslation("Cancel",LanguagesSupported.en,false),buttonGUIstyle) || (Event.current.type==EventType.KeyUp && Event.current.keyCode==KeyCode.Escape)){
			// Reached either by the Cancel button or by Escape being released during any GUI
			// event, and returns to campaign selection.
			if(GameObject.FindGameObjectWithTag("HUD").audio!=null){
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick1);
			}
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.CampaignSelection);
		}
		
		
		
		
		
		
		
		
		GUI.EndGroup();//used for both fixed width and fixed height
		GUI.EndGroup();
		GUI.EndGroup();
		
		//tooltip
		DrawTooltip(tooltiptext);
	}
	
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so r runs from 0 to 99 and r &gt;
	/// 50 holds for 49 of the 100 values. The gender therefore flips from whatever PlayerInfo
	/// started with slightly less than half the time.
	/// </summary>
	void randomiseGender(){
		int r=UnityEngine.Random.Range(0,100);
		if(r>50){
			_playerInfo.ToggleGender();
		}
	}
	
	//rnodomise the given name if male see listNamesGiven
	public string randomiseNameGiven(){
		// Compares the gender's enum name with "Female", so any other value takes the male pool.
		// The exclusive upper bound of Random.Range keeps the index inside the list.
		if(_playerInfo.gender.ToString()=="Female"){
			int rFemale=UnityEngine.Random.Range(0,listNamesGivenFemale.Count);
			return listNamesGivenFemale[rFemale];
		}else{
			int rMale=UnityEngine.Random.Range(0,listNamesGivenMale.Count);
			return listNamesGivenMale[rMale];
		}
	}
	
	/// <summary>
	/// Same choice as randomiseNameGiven, but keyed on a FollowerGender argument instead of
	/// PlayerInfo's gender.
	/// </summary>
	public string randomiseNameGivenGender (FollowerGender gender){
		if(gender.ToString()=="Female"){
			int rFemale=UnityEngine.Random.Range(0,listNamesGivenFemale.Count);
			return listNamesGivenFemale[rFemale];
		}else{
			int rMale=UnityEngine.Random.Range(0,listNamesGivenMale.Count);
			return listNamesGivenMale[rMale];
		}
	}
	//rnodomise the family name
	public string randomiseNameFamily(){
		// Chosen independently of gender from the single family pool.
		int r=UnityEngine.Random.Range(0,listNamesFamily.Count);
		return listNamesFamily[r];
	}
	
	/// <summary>
	/// counter is the press count minus 100. Within the lists, it copies the entry's given and
	/// family names and toggles the leader's gender when its name differs from the entry's "Male"
	/// or "Female". Past the end, it resets both press counters and draws fresh random names
	/// instead.
	/// </summary>
	private void AssignJokeName(int counter){
		if(counter>=listNamesJokeGiven.Count){
			nameCounterGiven=0;
			nameCounterFamily=0;
			_playerInfo.playerNameGiven=randomiseNameGiven();
			_playerInfo.playerNameFamily=randomiseNameFamily();
		}else{
			_playerInfo.playerNameGiven=listNamesJokeGiven[counter];
			_playerInfo.playerNameFamily=listNamesJokeFamily[counter];
			if(_playerInfo.gender.ToString()!=listNamesJokeGender[counter]){
				_playerInfo.ToggleGender();
			}
		}
	}
	
	/// <summary>
	/// Fills the pools once, from Start: 100 male and 100 female given names, 101 family names and
	/// ten joke entries. Some strings appear in more than one pool, and each pool is sampled
	/// independently.
	/// </summary>
	private void CreateNameLists(){
		//male given names
		listNamesGivenMale.Add("Adrián");
		listNamesGivenMale.Add("Agustín");
		listNamesGivenMale.Add("Alejo");
		listNamesGivenMale.Add("Alfredo");
		listNamesGivenMale.Add("Ambrosio");
		listNamesGivenMale.Add("Américo");
		listNamesGivenMale.Add("Antonio");
		listNamesGivenMale.Add("Basilio");
		listNamesGivenMale.Add("Bautista");
		listNamesGivenMale.Add("Bruno");
		listNamesGivenMale.Add("Calisto");
		listNamesGivenMale.Add("Camilo");
		listNamesGivenMale.Add("Carlos");
		listNamesGivenMale.Add("Cecilio");
		listNamesGivenMale.Add("Claudio");
		listNamesGivenMale.Add("Clemente");
		listNamesGivenMale.Add("Daniel");
		listNamesGivenMale.Add("Dario");
		listNamesGivenMale.Add("David");
		listNamesGivenMale.Add("Desiderio");
		listNamesGivenMale.Add("Diego");
		listNamesGivenMale.Add("Domingo");
		listNamesGivenMale.Add("Edmundo");
		listNamesGivenMale.Add("Eduardo");
		listNamesGivenMale.Add("Eligio");
		listNamesGivenMale.Add("Emiliano");
		listNamesGivenMale.Add("Emilio");
		listNamesGivenMale.Add("Enrique");
		listNamesGivenMale.Add("Ernesto");
		listNamesGivenMale.Add("Estevan");
		listNamesGivenMale.Add("Eugenio");
		listNamesGivenMale.Add("Fabio");
		listNamesGivenMale.Add("Faustino");
		listNamesGivenMale.Add("Federico");
		listNamesGivenMale.Add("Felipe");
		listNamesGivenMale.Add("Félix");
		listNamesGivenMale.Add("Fernando");
		listNamesGivenMale.Add("Fidel");
		listNamesGivenMale.Add("Flavio");
		listNamesGivenMale.Add("Florentino");
		listNamesGivenMale.Add("Francisco");
		listNamesGivenMale.Add("Gabriel");
		listNamesGivenMale.Add("Geraldo");
		listNamesGivenMale.Add("Gonzalo");
		listNamesGivenMale.Add("Guillermo");
		listNamesGivenMale.Add("Héctor");
		listNamesGivenMale.Add("Hernando");
		listNamesGivenMale.Add("Horacio");
		listNamesGivenMale.Add("Ignacio");
		listNamesGivenMale.Add("Ildefonso");
		listNamesGivenMale.Add("Iñigo");
		listNamesGivenMale.Add("Isidoro");
		listNamesGivenMale.Add("Ismael");
		listNamesGivenMale.Add("Jacobo");
		listNamesGivenMale.Add("Javier");
		listNamesGivenMale.Add("Joaquín");
		listNamesGivenMale.Add("Jorge");
		listNamesGivenMale.Add("José");
		listNamesGivenMale.Add("Julio");
		listNamesGivenMale.Add("León");
		listNamesGivenMale.Add("Lope");
		listNamesGivenMale.Add("Luciano");
		listNamesGivenMale.Add("Luis");
		listNamesGivenMale.Add("Manuel");
		listNamesGivenMale.Add("Marcelo");
		listNamesGivenMale.Add("Marcos");
		listNamesGivenMale.Add("Mateo");
		listNamesGivenMale.Add("Mauricio");
		listNamesGivenMale.Add("Miguel");
		listNamesGivenMale.Add("Natanael");
		listNamesGivenMale.Add("Nicolao");
		listNamesGivenMale.Add("Octavio");
		listNamesGivenMale.Add("Osvaldo");
		listNamesGivenMale.Add("Pablo");
		listNamesGivenMale.Add("Pastor");
		listNamesGivenMale.Add("Patricio");
		listNamesGivenMale.Add("Paulino");
		listNamesGivenMale.Add("Plácido");
		listNamesGivenMale.Add("Poncio");
		listNamesGivenMale.Add("Primo");
		listNamesGivenMale.Add("Rafael");
		listNamesGivenMale.Add("Ramón");
		listNamesGivenMale.Add("Renato");
		listNamesGivenMale.Add("Reynaldo");
		listNamesGivenMale.Add("Ricardo");
		listNamesGivenMale.Add("Roberto");
		listNamesGivenMale.Add("Rodrigo");
		listNamesGivenMale.Add("Rolando");
		listNamesGivenMale.Add("Salvador");
		listNamesGivenMale.Add("Sancho");
		listNamesGivenMale.Add("Santiago");
		listNamesGivenMale.Add("Sergio");
		listNamesGivenMale.Add("Silvestre");
		listNamesGivenMale.Add("Tito");
		listNamesGivenMale.Add("Tomás");
		listNamesGivenMale.Add("Valerio");
		listNamesGivenMale.Add("Vicente");
		listNamesGivenMale.Add("Vito");
		listNamesGivenMale.Add("Yago");
		listNamesGivenMale.Add("Zacarias");
		
		//female names
		listNamesGivenFemale.Add("Adelaida");
		listNamesGivenFemale.Add("Agata");
		listNamesGivenFemale.Add("Alba");
		listNamesGivenFemale.Add("Alejandra");
		listNamesGivenFemale.Add("Alicia");
		listNamesGivenFemale.Add("Alondra");
		listNamesGivenFemale.Add("Amalia");
		listNamesGivenFemale.Add("Amaranta");
		listNamesGivenFemale.Add("Angélica");
		listNamesGivenFemale.Add("Ariadna");
		listNamesGivenFemale.Add("Beatriz");
		listNamesGivenFemale.Add("Benita");
		listNamesGivenFemale.Add("Blanca");
		listNamesGivenFemale.Add("Calista");
		listNamesGivenFemale.Add("Candelaria");
		listNamesGivenFemale.Add("Caridad");
		listNamesGivenFemale.Add("Carla");
		listNamesGivenFemale.Add("Carlota");
		listNamesGivenFemale.Add("Carmen");
		listNamesGivenFemale.Add("Carolina");
		listNamesGivenFemale.Add("Catalina");
		listNamesGivenFemale.Add("Cecilia");
		listNamesGivenFemale.Add("Consuelo");
		listNamesGivenFemale.Add("Daniela");
		listNamesGivenFemale.Add("Desideria");
		listNamesGivenFemale.Add("Diana");
		listNamesGivenFemale.Add("Dora");
		listNamesGivenFemale.Add("Elena");
		listNamesGivenFemale.Add("Elvira");
		listNamesGivenFemale.Add("Emelina");
		listNamesGivenFemale.Add("Emilia");
		listNamesGivenFemale.Add("Ernesta");
		listNamesGivenFemale.Add("Esmeralda");
		listNamesGivenFemale.Add("Esperanza");
		listNamesGivenFemale.Add("Evangelina");
		listNamesGivenFemale.Add("Felicia");
		listNamesGivenFemale.Add("Francisca");
		listNamesGivenFemale.Add("Georgina");
		listNamesGivenFemale.Add("Gloria");
		listNamesGivenFemale.Add("Encarna");
		listNamesGivenFemale.Add("Ileana");
		listNamesGivenFemale.Add("Inés");
		listNamesGivenFemale.Add("Isabel");
		listNamesGivenFemale.Add("Mercedes");
		listNamesGivenFemale.Add("Jacinta");
		listNamesGivenFemale.Add("Jimena");
		listNamesGivenFemale.Add("Jordana");
		listNamesGivenFemale.Add("Josefina");
		listNamesGivenFemale.Add("Juana");
		listNamesGivenFemale.Add("Julia");
		listNamesGivenFemale.Add("Laura");
		listNamesGivenFemale.Add("Leticia");
		listNamesGivenFemale.Add("Liliana");
		listNamesGivenFemale.Add("Lola");
		listNamesGivenFemale.Add("Lorena");
		listNamesGivenFemale.Add("Lucía");
		listNamesGivenFemale.Add("Luisa");
		listNamesGivenFemale.Add("Luz");
		listNamesGivenFemale.Add("Malena");
		listNamesGivenFemale.Add("Manuela");
		listNamesGivenFemale.Add("Marcia");
		listNamesGivenFemale.Add("Margarita");
		listNamesGivenFemale.Add("María");
		listNamesGivenFemale.Add("Marisol");
		listNamesGivenFemale.Add("Máxima");
		listNamesGivenFemale.Add("Melisa");
		listNamesGivenFemale.Add("Micaela");
		listNamesGivenFemale.Add("Mireya");
		listNamesGivenFemale.Add("Monica");
		listNamesGivenFemale.Add("Nieves");
		listNamesGivenFemale.Add("Noemí");
		listNamesGivenFemale.Add("Nuria");
		listNamesGivenFemale.Add("Octavia");
		listNamesGivenFemale.Add("Ofelia");
		listNamesGivenFemale.Add("Olivia");
		listNamesGivenFemale.Add("Paloma");
		listNamesGivenFemale.Add("Patricia");
		listNamesGivenFemale.Add("Paula");
		listNamesGivenFemale.Add("Pía");
		listNamesGivenFemale.Add("Prudencia");
		listNamesGivenFemale.Add("Rafaela");
		listNamesGivenFemale.Add("Ramona");
		listNamesGivenFemale.Add("Raquel");
		listNamesGivenFemale.Add("Reyna");
		listNamesGivenFemale.Add("Roberta");
		listNamesGivenFemale.Add("Rosalina");
		listNamesGivenFemale.Add("Rosita");
		listNamesGivenFemale.Add("Sara");
		listNamesGivenFemale.Add("Selena");
		listNamesGivenFemale.Add("Silvia");
		listNamesGivenFemale.Add("Sofía");
		listNamesGivenFemale.Add("Soledad");
		listNamesGivenFemale.Add("Susana");
		listNamesGivenFemale.Add("Teresa");
		listNamesGivenFemale.Add("Trinidad");
		listNamesGivenFemale.Add("Valencia");
		listNamesGivenFemale.Add("Verónica");
		listNamesGivenFemale.Add("Violeta");
		listNamesGivenFemale.Add("Viviana");
		listNamesGivenFemale.Add("Zoraida");
		
		
		//last names
		listNamesFamily.Add("Abrego");
		listNamesFamily.Add("Aguilera");
		listNamesFamily.Add("Aguirre");
		listNamesFamily.Add("Álvarez");
		listNamesFamily.Add("Alvarado");
		listNamesFamily.Add("Argavieso");
		listNamesFamily.Add("Arguello");
		listNamesFamily.Add("Ávila");
		listNamesFamily.Add("Banderas");
		listNamesFamily.Add("Bandini");
		listNamesFamily.Add("Batista");
		listNamesFamily.Add("Bobadilla");
		listNamesFamily.Add("Cabeza");
		listNamesFamily.Add("Cambuston");
		listNamesFamily.Add("Campina");
		listNamesFamily.Add("Carrillo");
		listNamesFamily.Add("Castro");
		listNamesFamily.Add("Cortes");
		listNamesFamily.Add("Cota");
		listNamesFamily.Add("Estrada");
		listNamesFamily.Add("Figueroa");
		listNamesFamily.Add("García");
		listNamesFamily.Add("Garrido");
		listNamesFamily.Add("González");
		listNamesFamily.Add("Jiménez");
		listNamesFamily.Add("León");
		listNamesFamily.Add("López");
		listNamesFamily.Add("Lugo");
		listNamesFamily.Add("Malaspina");
		listNamesFamily.Add("Marcela");
		listNamesFamily.Add("Martínez");
		listNamesFamily.Add("Medina");
		listNamesFamily.Add("Menéndez");
		listNamesFamily.Add("Molina");
		listNamesFamily.Add("Moncada");
		listNamesFamily.Add("Moraga");
		listNamesFamily.Add("Morales");
		listNamesFamily.Add("Moreno");
		listNamesFamily.Add("Noriega");
		listNamesFamily.Add("Nunez");	
		listNamesFamily.Add("Ortega");
		listNamesFamily.Add("Pacheco");
		listNamesFamily.Add("Peralta");
		listNamesFamily.Add("Pérez");
		listNamesFamily.Add("Pico");
		listNamesFamily.Add("Pizarro");
		listNamesFamily.Add("Ramírez");
		listNamesFamily.Add("Requena");
		listNamesFamily.Add("Rodríguez");
		listNamesFamily.Add("Rivera");
		listNamesFamily.Add("Ruiz");
		listNamesFamily.Add("Sepúlveda");
		listNamesFamily.Add("Serra");
		listNamesFamily.Add("Suárez");
		listNamesFamily.Add("Suhol");
		listNamesFamily.Add("Torres");
		listNamesFamily.Add("Vacariza");
		listNamesFamily.Add("Valdez");
		listNamesFamily.Add("Vallejo");
		listNamesFamily.Add("Vázquez");
		listNamesFamily.Add("Yorba");
		listNamesFamily.Add("Domínguez");
		listNamesFamily.Add("Avellán");
		listNamesFamily.Add("Rebollo");
		listNamesFamily.Add("Pozo");
		listNamesFamily.Add("Camacho");
		listNamesFamily.Add("Aragonés");
		listNamesFamily.Add("Yánez");
		listNamesFamily.Add("Lago");
		listNamesFamily.Add("Gutiérrez");
		listNamesFamily.Add("Mata");
		listNamesFamily.Add("Díaz");
		listNamesFamily.Add("Villa");
		listNamesFamily.Add("Ayala");
		listNamesFamily.Add("Iruela");
		listNamesFamily.Add("Labena");
		listNamesFamily.Add("Couceiro");
		listNamesFamily.Add("Insua");
		listNamesFamily.Add("Carmona");
		listNamesFamily.Add("Caminero");
		listNamesFamily.Add("Sujar");
		listNamesFamily.Add("Crespo");
		listNamesFamily.Add("Gómez");
		listNamesFamily.Add("Buendía");
		listNamesFamily.Add("Caínzos");
		listNamesFamily.Add("Sande");
		listNamesFamily.Add("Vila");
		listNamesFamily.Add("Alcubilla");
		listNamesFamily.Add("Senra");
		listNamesFamily.Add("Villarejo");
		listNamesFamily.Add("Ríos");
		listNamesFamily.Add("Carbajosa");
		listNamesFamily.Add("Armada");
		listNamesFamily.Add("Fraga");
		listNamesFamily.Add("Dorado");
		listNamesFamily.Add("Martín");
		listNamesFamily.Add("Tojeiro");
		listNamesFamily.Add("Vargas");
		listNamesFamily.Add("Orizales");
		listNamesFamily.Add("Muñoz");
		listNamesFamily.Add("Hernández");
		
		//easter egg jokes
		listNamesJokeGiven.Add("Inigo");
		// Each joke entry is added three lines at a time, one line per list. AssignJokeName checks
		// only the given-name list's count, so every entry needs all three parts.
		listNamesJokeFamily.Add("Montoya");
		listNamesJokeGender.Add("Male");
		listNamesJokeGiven.Add("Jaime");
		listNamesJokeFamily.Add("Reyes");
		listNamesJokeGender.Add("Male");
		listNamesJokeGiven.Add("Carmen");
		listNamesJokeFamily.Add("Sandiego");
		listNamesJokeGender.Add("Female");
		listNamesJokeGiven.Add("Domingo");
		listNamesJokeFamily.Add("Chavez");
		listNamesJokeGender.Add("Male");
		listNamesJokeGiven.Add("Dora");
		listNamesJokeFamily.Add("Marquez");
		listNamesJokeGender.Add("Female");
		listNamesJokeGiven.Add("Rico");
		listNamesJokeFamily.Add("Rodriguez");
		listNamesJokeGender.Add("Male");
		listNamesJokeGiven.Add("Machete");
		listNamesJokeFamily.Add("Cortez");
		listNamesJokeGender.Add("Male");
		listNamesJokeGiven.Add("Dominic");
		listNamesJokeFamily.Add("Santiago");
		listNamesJokeGender.Add("Male");
		listNamesJokeGiven.Add("Eva");
		listNamesJokeFamily.Add("Mendes");
		listNamesJokeGender.Add("Female");
		listNamesJokeGiven.Add("Christopher");
		listNamesJokeFamily.Add("Columbus");
		listNamesJokeGender.Add("Male");
		
		
	}
	
}
