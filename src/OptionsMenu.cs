/*
 * Holds the game's video, sound, gameplay and difficulty settings and draws the options dialog as
 * a two-page window. Awake picks a per-platform save folder, copies frame textures and layout
 * values from the scene's DialogGUI, fills the combo-box lists and difficulty tables, and creates
 * the save folder. Each frame, Update handles Escape by returning to the calling menu, lowering
 * the recorded minimum difficulty if needed and calling SaveINIConfigFile, then resolves the
 * language from the selected list entry and calls ApplyChanges. OnGUI draws the section buttons on
 * the left page, which set optionsMenuState, and the matching section on the right page; the Back
 * button runs the same return logic as Escape.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
public partial class OptionsMenu : DialogGUI 
{
	/// <summary>
	/// Exposed read-only through HashasmodifiedTerrainRes and HashasmodifiedTerrainPE.
	/// </summary>
	private bool hasmodifiedTerrainRes, hasmodifiedTerrainPE;
	/// <summary>
	/// Empty means no minimum is recorded. When not empty it must be one of the full keys of
	/// difficultyLevels, such as "Cortes Normal", because the Escape and Back handlers index
	/// difficultyLevels with it.
	/// </summary>
	private string minimumDifficultyReached = string.Empty;
	
	public string MinimumDifficultyReached
	{
		get 
		{
			return minimumDifficultyReached;
		}
		set
		{
			minimumDifficultyReached = value;
		}
	}

	/// <summary>
	/// Layout in pixels: the first section button sits buttonsFirstOffset below the title line, and
	/// each later button is one button height plus buttonsSpacing lower. With a 60-pixel-high
	/// button texture, the buttons are 102 pixels apart.
	/// </summary>
	public int buttonsFirstOffset = 96;
	public int buttonsSpacing = 42;

	/// <summary>
	/// Reset to empty at the start of each OnGUI and passed to DrawTooltip at the end, so a tooltip
	/// only shows if some drawing code sets it during that same frame.
	/// </summary>
	private string tooltiptext = string.Empty;
	
	private GUIStyle headline18, buttonStyle, buttonLargeStyle, buttonLargeGreyedStyle;
	private Camera titleScreenCamera;
	private AudioClip soundButtonTap;
	private OptionsMenuState optionsMenuState;
	private Tooltips tooltipsbase;
	private DialogGUI dialogui;

	public bool HashasmodifiedTerrainRes
	{
		get 
		{
			return hasmodifiedTerrainRes;
		}
	}

	public bool HashasmodifiedTerrainPE
	{
		get 
		{
			return hasmodifiedTerrainPE;
		}
	}

	#region View Accesors
	/// <summary>
	/// The default of 3 matches the default selectedQualityIndex.
	/// </summary>
	public int quality = 3;
	public Resolution resolution;
	public int shadowquality;
	public bool ssao = false;
	public bool globalFog = false;
	public int textureQuality;
	public bool objectHighlighting = false;
	public bool shadowsToggled;

	public bool colorCorrection;
	public bool contrastEnhance;
	
	public int terrainResolution;
	/// <summary>
	/// 15 is also the value Awake forces when the game object is not active.
	/// </summary>
	public int pixelErrorterrain = 15;
	public int antialising;
	public bool fullscreen;

	public bool disableTutorial;
	public bool instantShow;
	public bool mousePans;
	public bool cameraFollowsEnemy = true;
	public bool showDamageNumbers = true;

	public float combatSpeed;
	private List<GUIContent> comboBoxListResolution;
	private List<GUIContent> comboBoxListQuality;
	private List<GUIContent> comboBoxListTextureQuality;
	private List<GUIContent> comboBoxListAA;
	[HideInInspector]
	public List<GUIContent> comboBoxListLanguage;
	private List<GUIContent> comboBoxListDifficulty;
	
	private GUIStyle listStyle = new GUIStyle();
	
	private ComboBox comboBoxControlResolution;
	private ComboBox comboBoxControlQuality;
	private ComboBox comboBoxControlTextureQuality;
	private ComboBox comboBoxControlAA;
	private ComboBox comboBoxControlLanguage;
	private ComboBox comboBoxControlDifficulty;
	
	private float shadowQualitySV, combatSpeedSV, scrollheight, playerMessageSpeedSV = 5, densityDetaiSV, terrainResSV,
	waterQualitySV,
	worldResourcesSV, followerDamageSV;
	private int terrainPixelErrSV = 5;
	public float worldResources, followerDamage;
	
	/// <summary>
	/// selectedQualityIndex indexes comboBoxListQuality, which follows QualitySettings.names. Its
	/// default of 3 assumes at least four quality levels exist.
	/// </summary>
	private int selectedQualityIndex = 3, selectedResolutionIndex, selectedTextureQualityIndex, selectedAAIndex;
	public int selectedlanguageIndex;
	private bool showDebug;
	public int waterQuality;
	
	/// <summary>
	/// Set in Awake to a path that ends with a directory separator.
	/// </summary>
	private string saveDirectoryPath;
	private string fileName = "config.ini";
	private float musicVolumeSV = 1f;
	private float soundeffectsSV = 1f;
	private float musicVolume = 1f;
	private float soundEffectVolume = 1f;
	
	private float ambientvolumeSV = 1f;
	private float ambientVolume = 1f;
	public int playerMessageSpeed;
	
	public float MusicVolume
	{
		get
		{
			return musicVolume;
		}
	}

	public float SoundEffectVolume
	{
		get
		{
			return soundEffectVolume;
		}
	}

	public float AmbientVolume
	{
		get
		{
			return ambientVolume;
		}
	}
	
	private bool tridimensionalsound;
	
	public LanguagesSupported language;
	private LanguagesSupported currentLanguage;
	public LanguagesSupported CurrentLanguage
	{
		get
		{
			return currentLanguage;
		}
		set 
		{
			currentLanguage = value;
		}
	}

	private int dropdownOffset, dropdownWidth;
	/// <summary>
	/// Counts the Screen.resolutions entries narrower than 1024, and is only counted when more than
	/// one wide entry was listed. With modes 800, 1024, 1280 and 1920 wide, the list holds three
	/// entries and the count is 1. When the narrow modes come first, a list index plus this count
	/// gives the matching Screen.resolutions index.
	/// </summary>
	private int nonAcceptableResolutions;
	
	private int prevPixelError = 15;
	
	public int spacingIntelligence = 35;
	
	public bool other;
	private static OptionsMenu instance;
	/// <summary>
	/// When a CombatManager-tagged object exists, the OptionsMenu-tagged lookup is cached in
	/// instance. Awake also sets it, so that branch usually returns the cached value. With no
	/// CombatManager, the getter searches the scene on every call without caching, and returns null
	/// when no OptionsMenu-tagged object exists.
	/// </summary>
	public static OptionsMenu Instance
	{
		get 
		{
			if (GameObject.FindGameObjectWithTag("CombatManager") != null)
			{
				if(instance != null)
				{
					return instance;
				}
				instance = GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>();
				return instance;
			}
			else if (GameObject.FindGameObjectWithTag("OptionsMenu") != null)
			{
				return GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>();
			}
			else
			{
				return null;
			}
		}
		set
		{
			instance = value;
		}
	}

	#endregion

	#region Difficulty Settings
	/// <summary>
	/// Indexes comboBoxListDifficulty; the text of that entry is the key used in difficultyLevels.
	/// </summary>
	public int selectedDifficultyIndex;
	public string selectedDifficultyPreset;

	private float enemyDamageSV;
	public float enemyDamage;
	private float enemycritChanceSV;
	public int enemycritChance;
	
	private float enemyIntelligenceSV;


	public int enemyIntelligence;

	private float injuryProbabilitySV;
	public int injuryProbability;

	public bool suddenDeath;

	public bool isCustom;
	private int prevSelectedDifficulty, prevTerrainResolution;
	public bool isYucatanUnlocked;
	/// <summary>
	/// The preset keys are the short names, such as "Colombo", while difficultyLevels uses the full
	/// names, such as "Colombo Easy"; each lookup must use its own form.
	/// </summary>
	private Dictionary<string, DifficultyPresets> difficultyPresets;
	private Dictionary<string, int> difficultyLevels;
	public bool overrideActivated;
	/// <summary>
	/// Starts empty. Once isCustom is set and a minimum is recorded, the Escape and Back handlers
	/// index difficultyLevels with it, so by then it must hold a full difficulty name.
	/// </summary>
	private string customMinimumPreset;

	public Dictionary<string, int> DifficultyLevels
	{
		get
		{
			return difficultyLevels;
		}
	}
	
	public string CustomMinimumPreset
	{
		get
		{
			return customMinimumPreset;
		}
	}
	#endregion

	#region Game Directory Save
	public string SelectedCustomLanguage;
	#endregion
	
	#region OnLoad Init
	/// <summary>
	/// Sets the static instance first, so Instance returns this component as soon as Awake has run.
	/// Scene lookups and styles are skipped on LogoScreen, but the lists, terrain reset, folder
	/// creation and presets run in every scene.
	/// </summary>
	void Awake()
	{
		customMinimumPreset = string.Empty;
		instance = this;
		tooltipsaved = string.Empty;
		
		difficultyPresets = new Dictionary<string, DifficultyPresets>();
		difficultyLevels = new Dictionary<string, int>();
		
		scrollviewposition = Vector2.zero;
		
		#region APPDATA or MyGames set
		// macOS and Linux save under LocalApplicationData in "Expeditions-Conquistador"; every
		// other platform saves under Documents in "My Games/Expeditions Conquistador".
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXDashboardPlayer ||
			Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			//Mac OS X = local application data
			saveDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "Expeditions-Conquistador" + 
				Path.DirectorySeparatorChar;
		}
		else if (Application.platform == RuntimePlatform.LinuxPlayer)
		{
			//this puts it on AppData Directory
			saveDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "Expeditions-Conquistador" + 
				Path.DirectorySeparatorChar;
		}
		else
		{
			//This section is for My Games in the documents folder
			saveDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + Path.DirectorySeparatorChar + 
				"My Games" + Path.DirectorySeparatorChar + "Expeditions Conquistador" + Path.DirectorySeparatorChar;
		}
		#endregion
		
		
		if (Application.loadedLevelName != "LogoScreen")
		{
			
			tooltipsbase = new Tooltips();
			tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();
			guidrawer = GameObject.Find ("GUIDrawer").GetComponent<GUIDrawer>();
			
			dialogui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
			
			
			#region GUIStyles Init
			
			buttonStyle = GUIStyleLibrary.Instance.buttonStyle;
			buttonLargeStyle = GUIStyleLibrary.Instance.buttonLargeStyle;
			buttonLargeGreyedStyle = GUIStyleLibrary.Instance.buttonLargeGreyedStyle;
			
			soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
			soundButtonTap = GUIStyleLibrary.Instance.soundButtonTap;
			
			// The dropdown column starts ten left margins past the dropdown texture width. For
			// example, a 200-pixel texture with marginleft5 = 5 gives an offset of 250.
			dropdownOffset = GUIStyleLibrary.Instance.dropdownListMiddleStyle.normal.background.width + 10 * marginleft5;
			dropdownWidth = GUIStyleLibrary.Instance.dropdownListMiddleStyle.normal.background.width;
			
			// Prefers the MainCamera-tagged object and falls back to an object named "Camera".
			if (GameObject.FindGameObjectWithTag("MainCamera") != null)
			{
				camera = GameObject.FindGameObjectWithTag("MainCamera");
			}
			else
			{
				camera = GameObject.Find("Camera");
			}
			#endregion
			
			#region Draw Dialog from GUIDrawer
			
			// Copies the frame textures and size ratios from the scene DialogGUI into the
			// inherited fields, so this dialog is drawn with the same frame and proportions.
			trimBottomMiddle = dialogui.trimBottomMiddle;
			trimBottomLeft = dialogui.trimBottomLeft;
			trimBottomRight = dialogui.trimBottomRight;
			
			trimTopMiddle = dialogui.trimTopMiddle;
			trimTopRight = dialogui.trimTopRight;
			trimTopLeft = dialogui.trimTopLeft;
			
			heightpercentage = dialogui.heightpercentage;
			
			heightfromtop = dialogui.heightfromtop;
			
			texturesize = dialogui.texturesize;
			centertexturesize = dialogui.centertexturesize;
			
			ratioHeight = dialogui.ratioHeight;
			ratioWidth = dialogui.ratioWidth;
			
			#endregion
			
			//sets listStyle for ComboBoxes
			
			listStyle.normal.textColor = Color.white; 
			// A single 2x2 texture serves as the background for both the hover and onHover states.
			listStyle.onHover.background =
				listStyle.hover.background = new Texture2D(2, 2);
			listStyle.padding.left =
				listStyle.padding.right =
					listStyle.padding.top =
					listStyle.padding.bottom = 4;
		}
		comboBoxListQuality = new List<GUIContent>();
		comboBoxListResolution = new List<GUIContent>();
		comboBoxListTextureQuality = new List<GUIContent>();
		comboBoxListAA = new List<GUIContent>();
		comboBoxListLanguage = new List<GUIContent>();
		comboBoxListDifficulty = new List<GUIContent>();
		
		comboBoxControlQuality = new ComboBox();
		comboBoxControlResolution = new ComboBox();
		comboBoxControlTextureQuality = new ComboBox();
		comboBoxControlAA = new ComboBox();
		comboBoxControlLanguage = new ComboBox();
		comboBoxControlDifficulty = new ComboBox();

		Debug.LogWarning("Awake: " + Time.time);
		#region Populate difficulty dictionaries

		comboBoxListDifficulty.Add(new GUIContent ("Colombo Easy"));
		comboBoxListDifficulty.Add(new GUIContent ("Cortes Normal"));
		comboBoxListDifficulty.Add(new GUIContent ("Pizarro Difficult"));
		comboBoxListDifficulty.Add(new GUIContent ("Aguirre Insane"));
		difficultyLevels.Add("Colombo Easy", 0);
		difficultyLevels.Add("Cortes Normal", 1);
		difficultyLevels.Add("Pizarro Difficult", 2);
		difficultyLevels.Add("Aguirre Insane", 3);
		#endregion
		
		#region Populate GUI Options


		// The list keeps the QualitySettings.names order, so a list index is a quality level
		// index.
		foreach (string name in QualitySettings.names)
		{
			comboBoxListQuality.Add(new GUIContent(name));
		}
		
		// Only modes at least 1024 wide are offered, labelled like "1280 x 720".
		foreach(Resolution res in Screen.resolutions)
		{
			if (res.width >= 1024)
			{
				comboBoxListResolution.Add(new GUIContent(res.width + " x " + res.height));	
			}
		}
		
		// If no mode is that wide, the first mode is listed anyway so the list is never empty;
		// note this label has no spaces around the "x".
		if (comboBoxListResolution.Count == 0)
		{
			comboBoxListResolution.Add(new GUIContent(Screen.resolutions[0].width + "x" + Screen.resolutions[0].height));	
		}
		
		nonAcceptableResolutions = 0;
		if (comboBoxListResolution.Count > 1)
		{
			foreach(Resolution res in Screen.resolutions)
			{
				if (res.width < 1024)
				{
					nonAcceptableResolutions++;
				}
			}
		}
		

		// Index 0 is full texture resolution, and each step down the list halves it.
		comboBoxListTextureQuality.Add(new GUIContent("Full Res"));
		comboBoxListTextureQuality.Add(new GUIContent("Half Res"));
		comboBoxListTextureQuality.Add(new GUIContent("Quarter Res"));
		comboBoxListTextureQuality.Add(new GUIContent("Eighth Res"));
		
		// Indices 0 to 3 mean off, 2x, 4x and 8x antialiasing.
		comboBoxListAA.Add(new GUIContent("Disabled"));
		comboBoxListAA.Add(new GUIContent("2x"));
		comboBoxListAA.Add(new GUIContent("4x"));
		comboBoxListAA.Add(new GUIContent("8x"));
		
		// Walks the enum in declaration order, but only es and en add an entry; any other enum
		// value adds nothing here.
		foreach(LanguagesSupported language in Enum.GetValues(typeof(LanguagesSupported)))
		{
			switch(language)
			{
			case LanguagesSupported.es:
				comboBoxListLanguage.Add(new GUIContent(DefaultLanguageFolders.Spanish.ToString()));
				break;
			case LanguagesSupported.en:
				comboBoxListLanguage.Add(new GUIContent(DefaultLanguageFolders.English.ToString()));
				break;
			}
			
		}
		
		//=============================================================//
		//When init it should be low terrain res
		if (GamePlay.instance != null)//ingame
		{
			// While the GamePlay object is active, the current terrain settings are kept.
			// Otherwise, and when there is no GamePlay at all, the current values are saved into
			// the prev fields, and terrain resolution is forced to 0 and pixel error to 15.
			if (GamePlay.instance.gameObject.activeSelf)
			{
				
			}
			else
			{
				prevTerrainResolution = terrainResolution;
				prevPixelError = pixelErrorterrain;
				terrainResolution = 0;
				pixelErrorterrain = 15;
			}
		}
		else //GameMode
		{
			prevTerrainResolution = terrainResolution;
			prevPixelError = pixelErrorterrain;
			terrainResolution = 0;
			pixelErrorterrain = 15;
		}
		
		CreateFolder(saveDirectoryPath);
		
		#endregion
		#region Populated difficulty presets

		// Each difficulty gets its own fixed argument set; the four presets differ only in their
		// first, fourth, fifth and sixth arguments.
		difficultyPresets.Add("Colombo", new DifficultyPresets(0, 1, 0, 1, 1, 0, false));
		difficultyPresets.Add("Cortes", new DifficultyPresets(1, 1, 1, 1, 2, 1, false));
		difficultyPresets.Add("Pizarro", new DifficultyPresets(1, 1, 1, 2, 3, 2, false));
		difficultyPresets.Add("Aguirre", new DifficultyPresets(2, 1, 1, 3, 4, 2, false));
		
		#endregion

		

		Debug.LogWarning("EndStart: " + Time.time);
	}
	#endregion
	
	void Start () 
	{ 
	}
	
	#region OnGUI
	/// <summary>
	/// Keeps both layout fractions within 0 to 1 on every frame, whatever the inspector or
	/// DialogGUI supplied.
	/// </summary>
	void Update()
	{
		heightpercentage = Mathf.Clamp(heightpercentage, 0, 1);
		heightfromtop = Mathf.Clamp(heightfromtop, 0, 1);

		
		
		// Escape is ignored while cInput is scanning, so pressing it during a key rebind does not
		// close the menu.
		if(Input.GetKeyDown(KeyCode.Escape) && !cInput.scanning)
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}			

			// Returns to the title menu in TitleScreen, to the GamePlay game menu when that object
			// is active, and otherwise to the GamePlayBMode game menu if one exists.
			if (GamePlay.instance != null)
			{
				if (Application.loadedLevelName == "TitleScreen")
				{
					GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu);
				}
				else if(GamePlay.instance.gameObject.activeSelf)
				{
					GamePlay.instance.SwitchGUIState(GamePlay.MenuState.GameMenu);
				}
				else if (GamePlayBMode.INSTANCE != null)
				{
					GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.GameMenu);
				}
			}
			else if (GamePlayBMode.INSTANCE != null)
			{
				GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.GameMenu);
			}
			// The recorded minimum can only be lowered to the current choice. For example, with
			// the minimum at "Pizarro Difficult" (2) and "Cortes Normal" (1) selected, 2 > 1, so
			// the minimum becomes "Cortes Normal". In custom mode, customMinimumPreset is compared
			// instead.
			if (minimumDifficultyReached != string.Empty)
			{
				if (isCustom)
				{
					if (difficultyLevels[minimumDifficultyReached] > difficultyLevels[customMinimumPreset])
					{
						Debug.LogError("Minimum difficulty reached BEFORE: " + minimumDifficultyReached);
						minimumDifficultyReached = customMinimumPreset;
						Debug.LogError("Minimum difficulty reached AFTER: " + minimumDifficultyReached);
					}
				}
				else
				{
					if (difficultyLevels[minimumDifficultyReached] > difficultyLevels[comboBoxListDifficulty[selectedDifficultyIndex].text])
					{
						Debug.LogError("Minimum difficulty reached BEFORE: " + minimumDifficultyReached);
						minimumDifficultyReached = comboBoxListDifficulty[selectedDifficultyIndex].text;
						Debug.LogError("Minimum difficulty reached AFTER: " + minimumDifficultyReached);
					}
				}
			}
			
			// Saving comes after the clamp, so the file holds the lowered minimum.
			SaveINIConfigFile();
		}

		// An index past the end of the list falls back to entry 0 and English, and
		// SelectedCustomLanguage is reset to that entry's text.
		if (selectedlanguageIndex > comboBoxListLanguage.Count-1)
		{
			Debug.LogError("The index in language selection is greater than the amount of languages. Did u delete the override folder but not the config? Dick?");
			selectedlanguageIndex = 0;
			currentLanguage = LanguagesSupported.en;
			SelectedCustomLanguage = comboBoxListLanguage[selectedlanguageIndex].text;
		}
		// Maps the entry's text to the enum on every frame; any text that matches no case becomes
		// custom.
		switch (comboBoxListLanguage[selectedlanguageIndex].text)
		{
		case "English":
			language = LanguagesSupported.en;
			break;
		case "Spanish":
			language = LanguagesSupported.es;
			break;
		case "Deutsch":
			language = LanguagesSupported.de;
			break;
		default:
			language = LanguagesSupported.custom;
			break;
		}
		// Runs on every frame, after the language is resolved, whether or not Escape was pressed.
		ApplyChanges();
	}
	void OnGUI()
	{
		// Fetched lazily from the OptionsMenu-tagged object on the first OnGUI call.
		if (_languageHandler == null)
		{//All runs from GUIDrawer
			_languageHandler = GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<LanguageHandler>();
		}

		GUI.depth = 5;
		GUI.skin = dialogui.guiSkin;
		tooltiptext = string.Empty;
		// If GUIDrawer is missing, it is looked up again and nothing is drawn this frame.
		if (guidrawer == null)
		{
			guidrawer = GameObject.Find ("GUIDrawer").GetComponent<GUIDrawer>();
			Debug.Log ("GUIDrawer was null, resetting it");
			return;
		}
		
		// DisplayWindow returns the window size. Each page gets half the width and the full
		// height.
		Vector2 dimensions = guidrawer.DisplayWindow(true);
		
		int width = (int) dimensions.x, height = (int) dimensions.y;
		
		
		int pagewidth = width/2;
		int pageheight = height;

		
		#region print main dialog
		GUI.BeginGroup (new Rect(0, 0, pagewidth, pageheight));
		
		//All text single size
		GUIStyle optionsStyle = GUIStyleLibrary.Instance.headline14Style;
		GUIStyle headline18 = GUIStyleLibrary.Instance.headline18Style;//headline
		GUIStyle headline28 = GUIStyleLibrary.Instance.headline28Style;
		GUIStyle headline28Serif= GUIStyleLibrary.Instance.headline28SerifStyle;
		
		//Options Text
		GUIContent optionsContent = new GUIContent(_languageHandler.ShowTranslation("Options and Settings", LanguagesSupported.en));
		
		GUI.Label (new Rect(marginleft5, margintop5, headline28.CalcSize(optionsContent).x, headline28.CalcSize(optionsContent).y), optionsContent, headline28);
		
		DrawTrimLine(pagewidth, margintop5 + (int)headline28.CalcSize(optionsContent).y, DialogGUI.TrimBarDirection.Up);
		
		// Centres the button horizontally in the left page. For example, with pagewidth 600 and a
		// 240-pixel button, x = 300 - 120 = 180. The button sits buttonsFirstOffset below the
		// title line.
		Rect controlsButton = new Rect(pagewidth/2 - buttonLargeStyle.normal.background.width/2, 
		                               margintop5 + (int)headline28.CalcSize(optionsContent).y + buttonsFirstOffset, 
		                               buttonLargeStyle.normal.background.width, buttonLargeStyle.normal.background.height);
		
		if (GUI.Button(controlsButton, _languageHandler.ShowTranslation("Controls", LanguagesSupported.en), buttonLargeStyle))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}		

			optionsMenuState = OptionsMenuState.Controls;
		}
		
		// Each later button reuses the first button's x and sits one button height plus
		// buttonsSpacing below the previous one.
		Rect gameplayButton = new Rect(controlsButton.x, controlsButton.y + buttonLargeStyle.normal.background.height + buttonsSpacing, 
		                               buttonLargeStyle.normal.background.width, buttonLargeStyle.normal.background.height);
		
		if (GUI.Button(gameplayButton, _languageHandler.ShowTranslation("Gameplay", LanguagesSupported.en), buttonLargeStyle))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}		

			optionsMenuState = OptionsMenuState.Gameplay;
		}
		
		Rect difficultyButton = new Rect(controlsButton.x, 
		                                 gameplayButton.y + buttonLargeStyle.normal.background.height + buttonsSpacing, 
		                               buttonLargeStyle.normal.background.width, buttonLargeStyle.normal.background.height);
		
		if (GUI.Button(difficultyButton, _languageHandler.ShowTranslation("Difficulty", LanguagesSupported.en), buttonLargeStyle))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}			

			optionsMenuState = OptionsMenuState.Difficulty;
		}
		
		Rect videoButton = new Rect(controlsButton.x, 
		                            difficultyButton.y + buttonLargeStyle.normal.background.height + buttonsSpacing, 
		                               buttonLargeStyle.normal.background.width, buttonLargeStyle.normal.background.height);
		
		if (GUI.Button(videoButton, _languageHandler.ShowTranslation("Video", LanguagesSupported.en), buttonLargeStyle))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}			

			optionsMenuState = OptionsMenuState.Video;
		}
		
		Rect soundButton = new Rect(controlsButton.x, 
		                            videoButton.y + buttonLargeStyle.normal.background.height + buttonsSpacing, 
		                            buttonLargeStyle.normal.background.width, buttonLargeStyle.normal.background.height);
		
		if (GUI.Button(soundButton, _languageHandler.ShowTranslation("Sound", LanguagesSupported.en), buttonLargeStyle))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}			

			optionsMenuState = OptionsMenuState.Sound;
		}
		
		Rect backButton = new Rect(controlsButton.x, 
		                           soundButton.y + buttonLargeStyle.normal.background.height + buttonsSpacing, 
		                            buttonLargeStyle.normal.background.width, buttonLargeStyle.normal.background.height);
		
		// Runs the same return, clamp and save logic as Escape in Update. The difference is that
		// the TitleScreen test comes before the GamePlay.instance null test.
		if (GUI.Button(backButton, _languageHandler.ShowTranslation("Back", LanguagesSupported.en), buttonLargeStyle))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}			

			if (Application.loadedLevelName == "TitleScreen")
			{
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu);
			}
			else if (GamePlay.instance != null)
			{
				if (GamePlay.instance.gameObject.activeSelf)
				{
					GamePlay.instance.SwitchGUIState(GamePlay.MenuState.GameMenu);
				}
				else if (GamePlayBMode.INSTANCE != null)
				{
					GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.GameMenu);
				}
			}
			else if (GamePlayBMode.INSTANCE != null)
			{
				GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.GameMenu);
			}
			if (minimumDifficultyReached != string.Empty)
			{
				if (isCustom)
				{
					if (difficultyLevels[minimumDifficultyReached] > difficultyLevels[customMinimumPreset])
					{
						Debug.LogError("Minimum difficulty reached BEFORE: " + minimumDifficultyReached);
						minimumDifficultyReached = customMinimumPreset;
						Debug.LogError("Minimum difficulty reached AFTER: " + minimumDifficultyReached);
					}
				}
				else
				{
					if (difficultyLevels[minimumDifficultyReached] > difficultyLevels[comboBoxListDifficulty[selectedDifficultyIndex].text])
					{
						Debug.LogError("Minimum difficulty reached BEFORE: " + minimumDifficultyReached);
						minimumDifficultyReached = comboBoxListDifficulty[selectedDifficultyIndex].text;
						Debug.LogError("Minimum difficulty reached AFTER: " + minimumDifficultyReached);
					}
				}
			}
			
			SaveINIConfigFile();
		}
		
		GUI.EndGroup();
		
		#endregion
		
		#region print secondary dialog
		
		// The right page starts rightPageLeftOffset past the middle and is narrowed by the same
		// amount, so it ends at the window edge.
		GUI.BeginGroup (new Rect(pagewidth + rightPageLeftOffset, 0, pagewidth - rightPageLeftOffset, pageheight));

		// The section heading is the translation of the state's enum name.
		optionsContent = new GUIContent(_languageHandler.ShowTranslation(optionsMenuState.ToString(), LanguagesSupported.en));
		
		GUI.Label (new Rect(marginleft5, margintop5, headline28.CalcSize(optionsContent).x, headline28.CalcSize(optionsContent).y), optionsContent, headline28);
		
		DrawTrimLine(pagewidth, margintop5 + (int)headline28.CalcSize(optionsContent).y, DialogGUI.TrimBarDirection.Up);

		// A state with no case here draws only the heading and trim line.
		switch (optionsMenuState)
		{
		case OptionsMenuState.Controls:
			ControlsGUI(pagewidth, pageheight, optionsStyle, headline18, headline28, optionsContent);
			break;
		case OptionsMenuState.Video:
			VideoGUI(pagewidth, pageheight, optionsStyle, headline18, headline28, optionsContent);
			break;
		case OptionsMenuState.Sound:
			SoundGUI(pagewidth, pageheight, optionsStyle, headline18, headline28, optionsContent);
			break;
		case OptionsMenuState.Gameplay:
			GamePlayGUI(pagewidth, pageheight, optionsStyle, headline18, headline28, optionsContent);
			break;
		case OptionsMenuState.Difficulty:
			DifficultyGUI(pagewidth, pageheight, optionsStyle, headline18, headline28, optionsContent);
			break;
		}
		
		GUI.EndGroup();
		#endregion
		
		// Unity needs every BeginGroup matched. This EndGroup and the one below have no BeginGroup
		// in this method, so they close groups still open from before, the only earlier call being
		// guidrawer.DisplayWindow.
		GUI.EndGroup();
		
		#region prevent rotation & zoom
		
		// Outside TitleScreen, flags whether the mouse is over the left-page rectangle, recomputed
		// on every OnGUI event.
		if (Application.loadedLevelName != "TitleScreen" && MainScreenHUD.instance != null)
		{
			if (new Rect(0,0,pagewidth, pageheight).Contains(Event.current.mousePosition))
			{
				MainScreenHUD.instance.mouseOverRightSideMenu = true;
			}
			else
			{
				MainScreenHUD.instance.mouseOverRightSideMenu = false;
			}
		}
		
		#endregion
        GUI.EndGroup();
		
		// Called last, so the tooltip is drawn over everything else in the dialog.
		DrawTooltip(tooltiptext);
	}
	#endregion
}
