// This is the main gameplay script and will control everything
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Central scene controller: Awake builds the shared collections and publishes itself through the
/// static instance. Start is a coroutine that looks up the GUI panels for the loaded scene, starts
/// or loads a game, and waits two seconds before opening the first menu. After that,
/// SwitchGameState keeps a stack of game states in stateQueue, and SwitchGUIState turns panels on
/// one at a time. Update enforces the injury rule, polls camping results and handles the highlight
/// key.
/// </summary>
public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Top-level mode. SwitchGameState records these as entries in stateQueue, and
    /// SwitchToPreviousGameState walks back through them.
    /// </summary>
    public enum GameState
    {
        /// <summary>
        /// Switching to PlayMode empties stateQueue and closes every menu panel, so the stack
        /// always starts over from this state.
        /// </summary>
        PlayMode,
        Menu,
        Event,
        Tutorial,
        /// <summary>
        /// SwitchGameState only logs for MapMode; the queue is left alone, but _currentGameState is
        /// still set to it.
        /// </summary>
        MapMode,
    }

    /// <summary>
    /// Names the single GUI panel that should be enabled. SwitchGUIState first disables every panel
    /// through ResetMenus, then enables the one that matches the value.
    /// </summary>
    public enum MenuState
    {
        CharacterCreation,
        FollowerSelection,
        CharacterReview,
        FollowerManagement,
        Inventory,
        Info,
        Treatment,
        Trade,
        TitleMenu,
        GameMenu,
        Options,
        SaveMenu,
        LoadMenu,
        CampingManager,
        FunctionDictGUI,
        GameLog,
        Codex,
        /// <summary>
        /// None means no panel is shown. Switching to it refreshes the player's stats and
        /// re-enables the dialog GUI component if one exists.
        /// </summary>
        None,
        MultiplayerOptions,
        LobbyGUI,
        HostGUI,
        PlayerSelectionMult,
        LanguageSelection,
        CampaignSelection,
        /// <summary>
        /// Tutorial is the only value for which SwitchGUIState remembers the panel it replaces.
        /// This lets SwitchToPreviousGUIState return to that panel; for every other value the
        /// remembered panel is None.
        /// </summary>
        Tutorial
    }

    /// <summary>
    /// Changed only through SwitchPlayerActionState and read through PlayerAction. Awake starts it
    /// at Move.
    /// </summary>
    public enum PlayerActionState
    {
        PickUpItem,
        Move,
        IsOnEvent,
        IsOnRandomTravelEvent,
        None,
        IsOnCombat
    }

    /// <summary>
    /// Wraps one GameState so it can be stored in stateQueue. The Serializable attribute lets Unity
    /// serialize the list, so it shows on the component in the Inspector.
    /// </summary>
    [Serializable]
    public class GUIQueueState
    {
        public GameState gameState;

        /// <summary>
        /// The queue entry keeps only the state value; SwitchGameState compares entries by that
        /// value alone.
        /// </summary>
        public GUIQueueState(GameState gameState)
        {
            this.gameState = gameState;
        }
    }

    public bool isDemo = false;

    /// <summary>
    /// Assigned in Awake after the collections exist. If several GamePlay components wake, the last
    /// one to run Awake owns the static. UpdateMultipliers and PlaceRandomlyItems reach state
    /// through this static rather than through this.
    /// </summary>
    public static GamePlay instance = null;

	/// <summary>
	/// Awake replaces this with an empty list every time it runs.
	/// </summary>
	[HideInInspector]
    public List<GameObject> worldAreasTriggers;

    public bool isIronMan = false;
    /// <summary>
    /// Instantiated at the end of Start only when the scene has no object tagged LoadingVideo whose
    /// intro movie could be ended instead.
    /// </summary>
    public GameObject loadingScreenGO;
    /// <summary>
    /// Gates the debug teleport on the T key in Update. It is not assigned in this class.
    /// </summary>
    public bool isDoneLoading;

    /// <summary>
    /// Instantiated by Start under the name BeginNextLevelTest when the scene has no object named
    /// BeginNextLevel. Its ResetOptions is called in either case.
    /// </summary>
    public GameObject BeginNextLevelprefab;

    #region AUTO-ALLOCATE MEAT FOR CAMPING

    private bool autoallocateMeat = false;
    /// <summary>
    /// A plain flag with a pass-through property; nothing in this class reads it.
    /// </summary>
    public bool AutoAllocateMeat
    {
        get
        {
            return autoallocateMeat;
        }
        set
        {
            autoallocateMeat = value;
        }
    }

	private bool autoCampActivated = false;
	/// <summary>
	/// A plain flag with a pass-through property; this class neither sets nor reads it.
	/// </summary>
	public bool AutoCampActivated
	{
		get
		{
			return autoCampActivated;
		}

		set
		{
			autoCampActivated = value;
		}
	}

    #endregion

	#region Market Initialization and tag

    /// <summary>
    /// Key into both market dictionaries. Awake sets it to an empty string. SwitchGUIState(Trade)
    /// indexes both dictionaries with it, so it must name a key present in both before the trade
    /// panel opens, or the dictionary indexer throws KeyNotFoundException.
    /// </summary>
    private string currentMarketTag;
	public string CurrentMarketTag
	{
		get 
		{ 
            return currentMarketTag;
		}

        set 
        {
            currentMarketTag = value;
        }
	}

	// save initial goods loaded at Market's first visit
    private Dictionary<string, int[]> initialMarketValues;
    /// <summary>
    /// One int array per market tag. Opening the trade panel hands this array and the matching
    /// current array to the trading GUI.
    /// </summary>
    public Dictionary<string, int[]> InitialMarketValues
    {
        get { return initialMarketValues; }
        set { initialMarketValues = value; }
    }

    // save current values for Markets for future visits.
    // Contains all modifications of gold value through purchases and sales.
    // Contain all changes of other goods through purchases and sales.
    private Dictionary<string, int[]> currentMarketValues;
    /// <summary>
    /// Indexed by the same market tag as InitialMarketValues. Awake recreates both dictionaries
    /// empty, so entries do not carry over to a newly woken instance.
    /// </summary>
    public Dictionary<string, int[]> CurrentMarketValues
    {
        get { return currentMarketValues; }
        set { currentMarketValues = value; }
    }
    
    #endregion

    #region World areas information
    /// <summary>
    /// Built once in Awake by WorldAreasInfo.GetAreaInfo. The property exposes no setter, but
    /// callers can still change the dictionary's contents.
    /// </summary>
    private Dictionary<WorldArea, AreaInfo> worldareaInfo;
	public Dictionary<WorldArea, AreaInfo> WorldareaInfo
	{
		get { return worldareaInfo;}
	}
	
    #endregion

    /// <summary>
    /// Created in Awake. Its CampingEventHandler is polled every frame from Update, except in the
    /// title and TransitionYucatan scenes, where Update returns before reaching it.
    /// </summary>
    private CampingResultsManager _campingResultsManager;

    private bool _hasCampingRandomHappened;
    /// <summary>
    /// A plain flag with a pass-through property; this class neither sets nor reads it.
    /// </summary>
    public bool HasCampingRandomHappened
    {
        get { return _hasCampingRandomHappened; }
        set { _hasCampingRandomHappened = value; }
    }

    /// <summary>
    /// Prefab instantiated in Start in place of the object tagged PlayerHorse when the player's
    /// gender is Female.
    /// </summary>
    public GameObject femalePlayer;

    private bool isplayerMoving;
    /// <summary>
    /// A plain flag with a pass-through property; this class neither sets nor reads it.
    /// </summary>
    public bool IsplayerMoving
    {
        get { return isplayerMoving; }
        set { isplayerMoving = value; }
    }

    /// <summary>
    /// Assigned only in the Inspector; this class does not read it.
    /// </summary>
    public Terrain activeTerrain;

    /// <summary>
    /// Filled once in Start by FindObjectsOfType, which returns only active objects. EventInfo
    /// components created or activated later are not in this array.
    /// </summary>
    private EventInfo[] worldEvents;
    public EventInfo[] WorldEvents
    {
        get { return worldEvents; }
    }

    //This value is set in its different locations while the players moves in the map
    private bool isEventHovered;
    public bool IsEventHovered
    {
        get { return isEventHovered; }
        set { isEventHovered = value; }
    }

    private bool isplayerTowardsEvent;
    /// <summary>
    /// SwitchGameState resets this to false on every call, including calls that keep the same
    /// state.
    /// </summary>
    public bool IsplayerTowardsEvent
    {
        get { return isplayerTowardsEvent; }
        set { isplayerTowardsEvent = value; }
    }

    private bool isplayerTowardsItem = false;
    /// <summary>
    /// A plain flag with a pass-through property; this class neither sets nor reads it.
    /// </summary>
    public bool IsplayerTowardsItem
    {
        get { return isplayerTowardsItem; }
        set { isplayerTowardsItem = value; }
    }

    //This value is set in its different locations while the players moves in the map
    private bool mapOn;
    /// <summary>
    /// A plain flag with a pass-through property; this class neither sets nor reads it.
    /// </summary>
    public bool IsMapOn
    {
        get { return mapOn; }
        set { mapOn = value; }
    }

    //The script needs to keep track of which GameObject we are hovering, because otherwise
    // it won't be possible to activate a Dialog when we are right on top it.
    // Retrieve it always when the mouseHoveredEvent is not null.
    [HideInInspector]
    public Transform lastSelectedEvent;
    /// <summary>
    /// Assigned only in the Inspector; this class does not read it.
    /// </summary>
    public int eventIconHeight; //<- Where in the Y axis will the event icon be

    //Temporary easy implementation of state engine
    private PlayerActionState _playerActionState;
    /// <summary>
    /// Read-only from outside; writes go through SwitchPlayerActionState.
    /// </summary>
    public PlayerActionState PlayerAction
    {
        get { return _playerActionState; }
    }

    /// <summary>
    /// Used as a stack of game states, with the newest entry last. SwitchToPreviousGameState takes
    /// the second-to-last entry as the state to return to. The Event and Menu cases of
    /// SwitchGameState cut everything above an existing entry for the same state rather than
    /// pushing a duplicate.
    /// </summary>
    public List<GUIQueueState> stateQueue;

    /// <summary>
    /// Unset at start, so it holds the first enum value, PlayMode. SwitchGameState assigns it at
    /// the very end, even when the requested state equals the current one.
    /// </summary>
    GameState _currentGameState;
    public GameState CurrentGameState
    {
       get { return _currentGameState; }
    }


    /// <summary>
    /// The panel most recently passed to SwitchGUIState.
    /// </summary>
    MenuState _currentGUIState = MenuState.None;
    /// <summary>
    /// Holds the replaced panel only while the current panel is Tutorial; every other switch resets
    /// it to None.
    /// </summary>
    MenuState _previousGUIState = MenuState.None;
    public MenuState CurrentGUIState
    {
        get { return _currentGUIState; }
    }


    //The skill check is really a duel between two random number generators
    private int skillCheckRNGSeed;
    /// <summary>
    /// A value of -1 marks the seed as unset; Awake stores -1. Giving it a known value makes the
    /// next GetRandomNumberSkill result reproducible, and every later one too, because each call
    /// draws the next seed from the generator it has just seeded.
    /// </summary>
    public int SkillCheckRNGSeed
    {
        get { return skillCheckRNGSeed; }
        set { skillCheckRNGSeed = value; }
    }

    //The seed needs to synchronize the resource check; put the seed at -1 since
    // while testing there's no seed to change.
    private int resourceCheckRNGSeed;
    /// <summary>
    /// Follows the same -1 convention and chaining as the skill seed, but is consumed only by
    /// GetRandomNumberResource.
    /// </summary>
    public int ResourceCheckRNGSeed
    {
        get { return resourceCheckRNGSeed; }
        set { resourceCheckRNGSeed = value; }
    }

    //The same seed affects both follower and character promotion
    private int promotionCheckRNGSeed;
    /// <summary>
    /// Awake does not set this to -1, so on a fresh instance it starts at 0.
    /// GetRandomNumberPromotion then seeds with 0 directly instead of drawing a fresh seed.
    /// </summary>
    public int PromotionCheckRNGSeed
    {
        get { return promotionCheckRNGSeed; }
        set { promotionCheckRNGSeed = value; }
    }

   
    //List containing the Settlement targets to which the player has already traded
    public List<string> tradingvillageVisited;

    //Which campaign has been selected on the Title screen
    private string currentCampaign;
    /// <summary>
    /// Awake derives it from the scene name for the Hispaniola and Yucatan scenes. Start and
    /// PlaceRandomlyItems compare it against those two strings, in addition to the scene name, to
    /// pick campaign-specific setup.
    /// </summary>
    public string CurrentCampaign
    {
        get { return currentCampaign; }
        set { currentCampaign = value;}
    }

    //Track for which event is shown on loading GUI
    public string activeQuestEvent;

    /// <summary>
    /// Looked up in Start only in non-title scenes. On the title screen it stays null, which is why
    /// Update checks it before reading followerList.
    /// </summary>
    private PlayerInfo player;
    /// <summary>
    /// An auto-property; nothing in this class reads or writes it.
    /// </summary>
    public bool CampingOn
    {
        get;
        set;
    }
    public PlayerInfo Player
    {
        get { return player; }
    }

    /// <summary>
    /// Looked up in Start in non-title scenes; on the title screen it stays null.
    /// </summary>
    private EventManager eventManager;
    public EventManager EventManager
    {
        get { return eventManager; }
    }

    /// <summary>
    /// Looked up in Start in non-title scenes. AddInitialGoalYucatan reads it five seconds later,
    /// so by then Start must have found a GoalManager.
    /// </summary>
    private GoalManager goalManager;

    //Global Dictionary for Functions
    private Dictionary<string, int> functDictionary;
    /// <summary>
    /// Awake creates it empty. The setter lets callers replace the whole dictionary.
    /// </summary>
    public Dictionary<string, int> FunctionDict
    {
        get { return functDictionary; }
        set { functDictionary = value; }
    }

    //List of Highlightable objects on the Game Screen. Only one is highlighted at a time.
    private List<GameObject> listHighlightableObjects;

    //Flag to check make some changes for easy debugging
    public bool debug;

    //Font used in the Game
    public Font font;

    //Various GUI instances needed to store in gameplay
    private DialogGUI dialogueGui;
    /// <summary>
    /// The title screen fills only the creation, selection, review, load, options, title, codex,
    /// multiplayer, language and campaign panels; game scenes fill the in-game set. Fields from the
    /// other set stay null, and ResetMenus splits its work by scene name for the same reason.
    /// </summary>
    private DialogGUI characterCreationGui;
    private DialogGUI followerSelectionGui;
    private DialogGUI characterReviewGui;
    private DialogGUI followermanagementGui;
    private DialogGUI inventoryGui;
    private InfoGUI infoGui;
    private TradingGUI tradingGui;
    private DialogGUI treatmentGui;
    private TitleMenu titleMenu;
    private LanguageSelectionGUI languageSelection;
    private GameMenu gameMenu;
    private OptionsMenu optionsMenu;
    private SaveMenu saveMenu;
    private LoadMenu loadMenu;
    private FunctionDictGUI functionDictGUI;
    private CampingSystemGUI campingmanager;
    private MultiplayerOptions multiplayerOptionsGui;
    private LobbyGUI lobbygui;
    private TutorialController tutorialGui;

    //Set the pivot point for the player Height
    public int offsetYaxis;

    /// <summary>
    /// Found in Awake, so SwitchGameState and SwitchGUIState can use it before Start runs. If no
    /// active object named DialogGUI exists, GameObject.Find returns null and the GetComponent call
    /// throws.
    /// </summary>
    [HideInInspector]
    public DialogGUI dialogGUI;

    //Store recent tile hit by mouse
    private TileBehaviour actualTile;
    public TileBehaviour ActualTile
    {
		get {return actualTile;}
    }

    /// <summary>
    /// A plain CampingState with a pass-through property; this class neither sets nor reads it.
    /// </summary>
    private CampingState _currentCampingState;

    public CampingState CurrentCampingState
    {
        get { return _currentCampingState; }
        set { _currentCampingState = value; }
    }

    //GUI Window for debugging
    public int guiDebugPosX = 5;
    public int guiDebugPosY = 225;
    public int guiDebugWidth = 50;
    public int guiDebugHeight = 100;

    private PlayerPathFinding _playerPathFinding;

    // Debug purpose general manager for items and nice shoes
    private ItemsNHshoesGenerator GM;

    //Temp bool to check if the event was contained in previous frame
    [HideInInspector]
    public bool prevContainsEvent=false;

    [HideInInspector]
    public GameObject hoveredEventGO;

    [HideInInspector]
    public GameObject hoveredItemGO;

    //Value to shrink the map during the player movement
    public float shrinkFactor;
    public float minimumPlayerSize;
    public float maximumPlayerSize;
    public float shrinkCameraFactor;

	private bool randomTravelEventsActive = true;
	/// <summary>
	/// A plain flag with a pass-through property; it defaults to true, and this class neither sets
	/// nor reads it.
	/// </summary>
	public bool RandomTravelEventsActive
	{
		get { return randomTravelEventsActive;}
		set {randomTravelEventsActive = value;} 
	}

    [HideInInspector]
    public Vector3 lastSelectedEventTrigger = new Vector3();

	private bool travelEventDuringMovement = false;

    /// <summary>
    /// The property name begins with Set but also reads the flag; this class does not use it.
    /// </summary>
    public bool SetTravelEventDuringMovement
    {
        get { return travelEventDuringMovement;}
        set { travelEventDuringMovement = value; }
    }

    [HideInInspector]
    public int randomTravelEventAt = -1; //Random Number if bigger than 3, a random travel is triggered

	/// <summary>
	/// A plain flag with a pass-through property; this class neither sets nor reads it.
	/// </summary>
	private bool isItemHovered=false;
    public bool IsItemHovered
    {
        get { return isItemHovered; }
        set { isItemHovered = value;}
    }

    [HideInInspector]
    public Transform lastSelectedItem;

    [HideInInspector]
    public Transform lastSelectedItemGO;


    private GamePlay _gameplay;

    private GameLogGUI gameLogGUI;
    private CodexGUI codexGUI;

	//Graph Terrain Source File
	public TextAsset YucatanGraph;

    /// <summary>
    /// GetSavingDirectory sets this in Awake to a path that ends with a directory separator.
    /// Awake's title-screen checks look for the folder and for config.ini inside it.
    /// </summary>
    private string saveDirectoryPath;
    public string SaveDirectoryPath
    {
        get { return saveDirectoryPath; }
    }

    public int currentDepositMedicine;
    public int currentDepositRations;
    public int currentDepositValuables;
    public int currentDepositEquipment;

    //Flag to track if we should start Fading in game
    private bool startFadingin = false;

    private HostGUI hostgui;
    private PlayerSelectionMultipGUI playerSelectionMult;
    /// <summary>
    /// Decides which panel the title screen opens after Start's two-second wait: TitleMenu when
    /// true, LanguageSelection when false.
    /// </summary>
    private bool isConfigLoaded = false;

    private CampaignSelectionGUI campaignSelection;

    /// <summary>
    /// Awake resets this to false; this class never sets it to true.
    /// </summary>
    public bool finishedPlacingStuff;

    public bool isStreaming;
    public bool loadgraph;

    /// <summary>
    /// UpdateMultipliers sets these four flags to true once an invention's UnlockLevel reaches
    /// tinkeringLevel3. This class never sets them back to false.
    /// </summary>
    public bool achievedGoldTent;
    public bool achievedGoldAxe;
    public bool achievedGoldCart;
    public bool achievedGoldPickaxe;

    /// <summary>
    /// UpdateMultipliers compares each invention's UnlockLevel against three thresholds in
    /// ascending order. The checks are cumulative, so with the defaults 8, 28 and 48, an
    /// UnlockLevel of 30 passes the first two and ends at Silver.
    /// </summary>
    [HideInInspector]
    public int tinkeringLevel1 = 8;
    [HideInInspector]
    public int tinkeringLevel2 = 28;
    [HideInInspector]
    public int tinkeringLevel3 = 48;


    /// <summary>
    /// Initializes instance of objects used in GamePlay. Highlight functions are inited
    /// CurrentMarket dictionary is inited. Dialog GUI is inited
    /// </summary>
	private void Awake()
	{
        // Every Awake recreates this list, stateQueue, the market dictionaries, the visited list
        // and the function dictionary. A newly woken instance therefore starts with none of the
        // earlier values.
        worldAreasTriggers = new List<GameObject>();

        // Starts empty, so QueueContainsState returns false for every state until the first call
        // to SwitchGameState.
        stateQueue = new List<GUIQueueState>();
        _previousGUIState = MenuState.None;

        finishedPlacingStuff = false;
		// Must run before the title-screen checks at the end of Awake, because those checks read
		// saveDirectoryPath.
		GetSavingDirectory();
		
        Debug.LogWarning("Gameplay Awake");
        //Setting a placeholder string before the trading;
        currentMarketTag = string.Empty;

        //Calculating some categories
        Highlighting.Init();
		initialMarketValues = new Dictionary<string, int[]>();
        currentMarketValues = new Dictionary<string, int[]>();
        tradingvillageVisited = new List<string>();
		// Area data is rebuilt from WorldAreasInfo on each Awake rather than kept from an earlier
		// instance.
		worldareaInfo = new WorldAreasInfo().GetAreaInfo();
        // Published before the GUI lookups and the campaign detection below, so those steps run
        // after instance already points at this component.
        instance = this;
        //Initializing Dictionary of Function
        functDictionary = new Dictionary<string, int>();
		
		// Start looks the same object up again into dialogueGui; SwitchGameState and
		// SwitchGUIState use this field.
		dialogGUI = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
        _gameplay = GameObject.Find("GamePlay").GetComponent<GamePlay>();

        // A fresh instance starts in the Move action state.
        _playerActionState = PlayerActionState.Move;
        
        //Check for Campaign pressed and set accordantly the current Campaign Variable.
        if (Application.loadedLevelName == "TitleScreen")
        {
            // The title screen leaves currentCampaign as it is: null on a fresh instance, or
            // whatever was assigned before.
            Debug.Log("No need to set the current campaign for this Gameplay instance");
		} 
        else if (Application.loadedLevelName == "Hispaniola")
        {
            // For the two campaign scenes, the campaign name is the scene name, which lets later
            // checks accept either the scene name or CurrentCampaign.
            currentCampaign = "Hispaniola";
        }
        else if (Application.loadedLevelName == "Yucatan")
        {
            currentCampaign = "Yucatan";
        }
        else
        {
            // An unrecognised scene only logs an error; currentCampaign keeps its previous value
            // and Awake continues.
            Debug.LogError("Unknown campaign");
        }

        // The value -1 makes the first skill and resource draws pick their seeds from the unseeded
        // generator. The promotion seed is not reset here.
        SkillCheckRNGSeed = -1;
        ResourceCheckRNGSeed = -1;
		// Inits the new Camping Class
		_campingResultsManager = new CampingResultsManager();

        // Defaults to true, so every scene except the title screen counts as configured; only the
        // title screen checks the disk.
        isConfigLoaded = true;
        if (Application.loadedLevelName == "TitleScreen")
        {
			// A missing save folder means a first run, so the language selection panel opens
			// instead of the title menu.
			if (CheckIfGameFolderExists (saveDirectoryPath)) 
            {
				//Check for INI file
				if (CheckIfConfigFileExists (saveDirectoryPath)) 
                {
					isConfigLoaded = true;
				}
				else 
                {
					// When the save folder exists but has no config.ini, every stored PlayerPrefs
					// key is wiped and the game starts as if for the first time.
					PlayerPrefs.DeleteAll();
					isConfigLoaded = false;
				}
			} 
            else 
            {
				// Takes the same first-run path as a folder without config.ini, except that
				// PlayerPrefs are left intact.
				isConfigLoaded = false;
			}
		}
    }

	/// <summary>
	/// Builds the save folder path from the platform. macOS players and the macOS editor, as well
	/// as Linux players, use the local application-data folder plus a game subfolder. Every other
	/// platform uses the documents folder, then "My Games", then a game subfolder. Every branch
	/// ends the path with a separator.
	/// </summary>
	private void GetSavingDirectory()
	{
		//OSX
		if (Application.platform == RuntimePlatform.OSXPlayer 
		    || Application.platform == RuntimePlatform.OSXWebPlayer 
		    || Application.platform == RuntimePlatform.OSXDashboardPlayer
		    || Application.platform == RuntimePlatform.OSXEditor) 
        {	
			// The OSX checks cover the player, web player, dashboard player and editor, and all
			// four share this path.
			saveDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) 
				+ Path.DirectorySeparatorChar + "Expeditions-Conquistador" + Path.DirectorySeparatorChar;
		}
		else if(Application.platform == RuntimePlatform.LinuxPlayer)
		{
			saveDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
				+ Path.DirectorySeparatorChar + "Expeditions-Conquistador" + Path.DirectorySeparatorChar;
		}
		else
		{
			// This branch is also taken in the Windows editor and any other platform not listed
			// above.
			saveDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
				+ Path.DirectorySeparatorChar + "My Games" + Path.DirectorySeparatorChar + "Expeditions Conquistador" 
					+ Path.DirectorySeparatorChar;
		}
	}

	/// <summary>
	/// Starts this instance. This should only run once.
	/// </summary>
	IEnumerator Start()
	{
        // Retrieving the gameobject
		dialogueGui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();

        //Need to init this on the title screen
        if (Application.loadedLevelName == "TitleScreen")
        {
            //Retrieving the Info for GUI
            characterCreationGui = GameObject.Find("CharacterCreationGUI").GetComponent<CharacterCreationGUI>();
            // On the title screen only its menu panels are looked up. The in-game panels, the
            // player and the managers stay null in this scene.
            followerSelectionGui = GameObject.Find("FollowerSelectionGUI").GetComponent<FollowerSelectionGUI>();
            characterReviewGui = GameObject.Find("CharacterReviewGUI").GetComponent<CharacterReviewGUI>();
            loadMenu = GameObject.Find("LoadMenu").GetComponent<LoadMenu>();
            optionsMenu = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>();
            titleMenu = GameObject.Find("TitleMenu").GetComponent<TitleMenu>();
            codexGUI = GameObject.Find("CodexGUI").GetComponent<CodexGUI>();
            multiplayerOptionsGui = GameObject.Find("MultiplayerOptionsGUI").GetComponent<MultiplayerOptions>();
            lobbygui = GameObject.Find("LobbyGUI").GetComponent<LobbyGUI>();
            hostgui = GameObject.Find("HostGameGUI").GetComponent<HostGUI>();
            playerSelectionMult = GameObject.Find("PlayerSelectionMultipGUI").GetComponent<PlayerSelectionMultipGUI>();
            languageSelection = GameObject.Find("LanguageSelectionGUI").GetComponent<LanguageSelectionGUI>();            
            campaignSelection = GameObject.Find("CampaignSelectionGUI").GetComponent<CampaignSelectionGUI>();

            // The XML event info is parsed in both branches: here for the title screen, and after
            // the generator's Init in game scenes.
            EventInfoParser.instance.GetXMLInfo();
		} 
        else
        {
            // FindObjectOfType returns null when no active PlayerInfo exists. The next line reads
            // followerList from the result, so a game scene must contain an active PlayerInfo.
            player = (PlayerInfo)FindObjectOfType(typeof(PlayerInfo));

            //Debug function to clear Followers and spawn in some new fresh ones
            if (player.followerList.Count > 0) 
            {
                // Debug mode is forced off as soon as the player already has followers, so the
                // debug roster further down is only added to an empty party.
                debug = false;
            }
            // Both managers are found by type; there is no null check, so a missing one shows up
            // later as a null reference in whatever uses it.
            eventManager = (EventManager)FindObjectOfType(typeof(EventManager));
            goalManager = (GoalManager)FindObjectOfType(typeof(GoalManager));

            //Find all EventInfos
            worldEvents = (EventInfo[])FindObjectsOfType(typeof(EventInfo));

            //Retrieving the Info for GUI
            followermanagementGui = GameObject.Find("FollowerManagementGUI").GetComponent<FollowerManagementGUI>();
            // The in-game panels are looked up by exact object name. GameObject.Find returns null
            // for inactive or missing objects, and the GetComponent call on null throws.
            inventoryGui = GameObject.Find("InventoryGUI").GetComponent<InventoryGUI>();
            infoGui = GameObject.Find("InfoGUI").GetComponent<InfoGUI>();
            tradingGui = GameObject.Find("TradingGUI").GetComponent<TradingGUI>();
            optionsMenu = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>();
            saveMenu = GameObject.Find("SaveMenu").GetComponent<SaveMenu>();
            loadMenu = GameObject.Find("LoadMenu").GetComponent<LoadMenu>();
            gameMenu = GameObject.Find("GameMenu").GetComponent<GameMenu>();
            campingmanager = GameObject.Find("GUICampingSystem").GetComponent<CampingSystemGUI>();
            functionDictGUI = GameObject.Find("FunctionDictGUI").GetComponent<FunctionDictGUI>();
            gameLogGUI = GameObject.Find("GameLogGUI").GetComponent<GameLogGUI>();
            // The tutorial controller is a component on the SceneTransitionManager object.
            // ResetMenus calls ClearExternal on it in every game scene.
            tutorialGui = GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>();

			// The generator is initialised before both branches below, because the new-game branch
			// places items through it and the end of Start marks it DoneLoading.
			ItemsNHshoesGenerator.instance.Init();
			EventInfoParser.instance.GetXMLInfo();

			//If we are loading the game, then we should call the loading function and get out of this method.
			if(SaveAndLoadManager.Instance.LoadingGame)
			{
				// Debug is cleared on load, so the debug followers are never mixed into a loaded
				// party.
				debug = false;
				//On loading, make sure to check if the InventionsInfo is empty, if so, get the initial ones.
				if(GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>().CampingInventionsInfo.Count == 0)
				{
					// If the inventions dictionary is empty, it is filled with the initial set
					// before LoadGame runs. UpdateMultipliers reads an entry for every
					// InventionTypes value except None, so the dictionary must be filled by then.
					GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>().CampingInventionsInfo = new Inventions().GetInitialInventions();
				}
                // The save at filepath is loaded before the multipliers and the injury check
                // below, which both read the loaded player data.
                SaveAndLoadManager.Instance.LoadGame(SaveAndLoadManager.Instance.filepath, true);
                // Recomputes the invention tiers and multipliers from the loaded UnlockLevels.
                UpdateMultipliers();

                //when loading a save that is complete carnage, don't give them 250 move points.
                bool isEveryOneInjured = true;
                // Looks for any follower who is not dead and has injuryLevel 0. For example, with
                // two dead followers and one at injuryLevel 2, no such follower exists, the flag
                // stays true, and movesLeft becomes 0. An empty followerList also leaves the flag
                // true.
                foreach (Follower f in PlayerInfo.instance.followerList)
                {
                    if (f.followerState != FollowerState.Dead && f.injuryLevel==0)
                    {
                        isEveryOneInjured = false;
                        break;
                    }
                }
                if (isEveryOneInjured)
                {
                    PlayerInfo.instance.movesLeft = 0;
                }

				Debug.LogError("LoadingGame: " + SaveAndLoadManager.Instance.LoadingGame);

                // On load, the Yucatan terrain loader is started here. A new game starts it inside
                // PlaceRandomlyItems instead.
                if (Application.loadedLevelName == "Yucatan" || CurrentCampaign == "Yucatan")
                {
                    TerrainLoader.instance.InitTerrainLoader();
                    Debug.LogError("Loading in Yucatan");
                }
			}
			else
			{
         
                //Generating prefabs for items
		     PlaceRandomlyItems();
                //This resets the shading effect in fog of war, so far *away* tiles will be visible when the game starts
                GameObject.Find("Map").GetComponent<MapManager>().ResetMapAlpha();

				//Initialise new Camping system
				CampingSystemGUI.Instance.Init();

                // The Yucatan starting goal is added by a coroutine that waits five seconds, so it
                // runs after Start has finished.
                if (CurrentCampaign == "Yucatan")
                {
                    StartCoroutine( AddInitialGoalYucatan());
                }
            }

            // Swap the avatar model for a female player.
            if (PlayerInfo.instance.gender == PlayerInfo.playerGender.Female)
            {
                //Get the OLD Model -- Doing copy paste from the PlayerInfo method
                GameObject maleHorse = GameObject.FindGameObjectWithTag("PlayerHorse");
                // The female model takes the male model's world position. The male object is
                // untagged before Destroy because Destroy only takes effect at the end of the
                // frame; until then, FindGameObjectWithTag("PlayerHorse") could still return the
                // old model.
                Vector3 position = new Vector3();
                position = GameObject.FindGameObjectWithTag("PlayerHorse").transform.position;
                maleHorse.tag = "Untagged";
                // The female model is instantiated from femalePlayer with its prefab rotation and
                // renamed PlayerFemale. Only its position is copied from the old model.
                GameObject playerfem = (GameObject)Instantiate(femalePlayer);
                playerfem.transform.position = position;
                playerfem.name = "PlayerFemale";
                //Destroying things
                Destroy(maleHorse);
            }

            // Initialising minimap and attaching it to new GameObject
            CameraWorldMap.Instance.Init();

            // Done loading.
            ItemsNHshoesGenerator.instance.DoneLoading = true;
		}

        // Runs in every scene and disables every panel that the scene uses before the first
        // SwitchGUIState call.
        ResetMenus();
      
        // Copies the parser's initial follower list into PlayerInfo in every scene, including the
        // title screen.
        PlayerInfo.instance.OriginalFollList = GameObject
            .Find("EventParser").GetComponent<EventInfoParser>().InitialListFollower;
        //Extra follower for debugging
        #region Default Follower Creation
        if (debug && !SaveAndLoadManager.Instance.LoadingGame)
        {
			// Doing some lotto shuffling for follower creation
			List<FollowerTraits> agressiveTrait = new List<FollowerTraits> ();
			agressiveTrait.Add(FollowerTraits.Aggressive);
			
			List<FollowerTraits> peacefulTrait = new List<FollowerTraits> ();
			peacefulTrait.Add (FollowerTraits.Peaceful);
			peacefulTrait.Add(FollowerTraits.Courageous);
			
			// The lotto list holds distinct indices; each index selects one fixed follower block
			// below.
			List<int> listFollowerLotto = new List<int>();
			
			// Draws integers from Range(0, 10), which excludes the maximum and so returns 0 to 9,
			// until three distinct values are collected. For example, the draws 4, 4, 7, 1 give
			// {4, 7, 1} and add three soldiers.
			while(listFollowerLotto.Count < 3)
			{
				int x = UnityEngine.Random.Range(0, 10);
				if(!listFollowerLotto.Contains(x))
				{
					listFollowerLotto.Add(x);
				}
			}

            // Each block passes injuryLevel 0, an empty injury type, an age and morale 0 to
            // AddSelectableFollower.
            if (listFollowerLotto.Contains(0))
            {
                string givenname = "Rita";
                string familyname = "Martinez";
                string portrait = "SoldierFemaleTiny";
                int gender = (int)FollowerGender.Female;
                int type = (int)FollowerType.Soldier;
                int rank = (int)Ethnicity.Spanish;
                List<FollowerTraits> disposition = new List<FollowerTraits>();
                disposition.Add(FollowerTraits.Aggressive);
                disposition.Add(FollowerTraits.Courageous);
                disposition.Add(FollowerTraits.Pious);
                // Each call adds one follower and re-sorts the whole list, so the final order does
                // not depend on which blocks ran.
                AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 27, 0, "Born as a street urchin to unknown parents, she spent her childhood stealing to survive. On a particularly sunny day she ran into your father, who took pity on the small child. Her fearlessness and tenacious will to live made her a prime candidate for your army, in which she has now spent the last seven years waiting for a chance to repay her debt to your father through service.");
            }
            if (listFollowerLotto.Contains(1))
            {
                string givenname = "Pilar";
                string familyname = "Palencia";
                string portrait = "SoldierFemaleTiny";
                int gender = (int)FollowerGender.Female;
                int type = (int)FollowerType.Soldier;
                int rank = (int)Ethnicity.Spanish;
                List<FollowerTraits> disposition = new List<FollowerTraits>();
                disposition.Add(FollowerTraits.Racist);
                disposition.Add(FollowerTraits.Greedy);
                disposition.Add(FollowerTraits.Adventurous);
                AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 24, 0, "Born in 1494 on a farm on the outskirts of your fiefdom, she lost her parents to robber knights, who raided and destroyed her childhood home. Vowing her revenge, she joined your hermandad as a soldier to kill those who murdered her parents. Her revenge was eventually achieved, after which she assumed a much more calm demeanor. Her skills in combat are almost unrivaled, which is the reason she chose to stay in your service.");
            }
            if (listFollowerLotto.Contains(2))
            {
                string givenname = "Rosalia";
                string familyname = "Padilla";
                string portrait = "SoldierFemaleTiny";
                int gender = (int)FollowerGender.Female;
                int type = (int)FollowerType.Soldier;
                int rank = (int)Ethnicity.Spanish;
                List<FollowerTraits> disposition = new List<FollowerTraits>();
                disposition.Add(FollowerTraits.Peaceful);
                disposition.Add(FollowerTraits.Altruistic);
                disposition.Add(FollowerTraits.Proud);
                AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 19, 0, "Young Rosalia is the daughter to your father's most trusted sword-arm. From the time she could walk, she started her training, her father determined to honour his name. Because her father had wished for a son, approval did not come easy, but she attained it. Her loyalty is unquestionable and despite her youth, her swordsmanship is flawless.");
            }
            if (listFollowerLotto.Contains(3))
            {
                string givenname = "Sierra";
                string familyname = "Barreiro";
                string portrait = "SoldierFemaleTiny";
                int gender = (int)FollowerGender.Female;
                int type = (int)FollowerType.Soldier;
                int rank = (int)Ethnicity.Spanish;
                List<FollowerTraits> disposition = new List<FollowerTraits>();
                disposition.Add(FollowerTraits.Openminded);
                disposition.Add(FollowerTraits.Greedy);
                disposition.Add(FollowerTraits.Cautious);
                AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 24, 0, "Born in servitude to your family, Sierra started her training as a squire. She developed a taste for combat very quickly and her skills became apparent to you. At your suggestion she joined your hermandad as a full-time soldier, and has been training there for the past several years before you went on your expedition.");
            }
            if (listFollowerLotto.Contains(4))
            {
                string givenname = "Carlota";
                string familyname = "Mendoza";
                string portrait = "SpanishSoldierFemale";
                int gender = (int)FollowerGender.Female;
                int type = (int)FollowerType.Soldier;
                int rank = (int)Ethnicity.Spanish;
                List<FollowerTraits> disposition = new List<FollowerTraits>();
                disposition.Add(FollowerTraits.Peaceful);
                disposition.Add(FollowerTraits.Courageous);
                disposition.Add(FollowerTraits.Narcissistic);
                AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 25, 0, "Born in 1493, a distant relative on your mother's side. She became noticed for hunting down a group of local bandits near her home and singlehandedly disposing of them. Her feat was more through blind luck than talent, but through training with your hermandad, she became a skilled and remarkable fighter.");
            }
            if (listFollowerLotto.Contains(5))
            {
                string givenname = "Juan";
                string familyname = "Ortega";
                string portrait = "SoldierMaleTiny";
                int gender = (int)FollowerGender.Male;
                int type = (int)FollowerType.Soldier;
                int rank = (int)Ethnicity.Spanish;
                List<FollowerTraits> disposition = new List<FollowerTraits>();
                disposition.Add(FollowerTraits.Aggressive);
                disposition.Add(FollowerTraits.Altruistic);
                disposition.Add(FollowerTraits.Courageous);
                AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 27, 0, "Not much is known of Juan Ortega. Despite his ruthlessness on the field of battle, he is a polite and soft-spoken character most of the time, but he keeps to himself and doesn't speak of his past. It has been established that he served as a mercenary for a few years before travelling to Hispaniola where he joined your expedition, but nobody knows where he is from or why he chose to come to the New World. With every passing evening, the rumours concerning \"teniente\" Ortega grow ever more impressive.");
            }
            if (listFollowerLotto.Contains(6))
            {
                string givenname = "Enrique";
                string familyname = "Ruiz";
                string portrait = "SoldierMaleTiny";
                int gender = (int)FollowerGender.Male;
                int type = (int)FollowerType.Soldier;
                int rank = (int)Ethnicity.Spanish;
                List<FollowerTraits> disposition = new List<FollowerTraits>();
                disposition.Add(FollowerTraits.Racist);
                disposition.Add(FollowerTraits.Narcissistic);
                disposition.Add(FollowerTraits.Adventurous);
                AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 33, 0, "Born in 1485 and a distant relative on your mother's side, a Hidalgo in his own right, he was persuaded to join your hermandad at the age of 19. It was hoped that his time with you would teach him some lessons in humility, but it quickly became apparent that his temper was uncontrollable. In combat, however, his temper is channeled and focused, making him an invaluable asset.");
            }
            if (listFollowerLotto.Contains(7))
            {
                string givenname = "Bernardo";
                string familyname = "Trevino";
                string portrait = "SoldierMaleTiny";
                int gender = (int)FollowerGender.Male;
                int type = (int)FollowerType.Soldier;
                int rank = (int)Ethnicity.Spanish;
                List<FollowerTraits> disposition = new List<FollowerTraits>();
                disposition.Add(FollowerTraits.Openminded);
                disposition.Add(FollowerTraits.Courageous);
                disposition.Add(FollowerTraits.Narcissistic);
                AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 24, 0, "Born in 1494 to a blacksmith in Madrid, where at a young age he began his life as an apprentice. At the age of 15 he began his training as a soldier under your banner. He showed a ferocity and zeal that made him stand out from the others and proved his worth as a soldier of your hermandad.");
            }
            if (listFollowerLotto.Contains(8))
            {
                string givenname = "Alberto";
                string familyname = "Echeverria";
                string portrait = "SpanishSoldierMale";
                int gender = (int)FollowerGender.Male;
                int type = (int)FollowerType.Soldier;
                int rank = (int)Ethnicity.Spanish;
                List<FollowerTraits> disposition = new List<FollowerTraits>();
                disposition.Add(FollowerTraits.Aggressive);
                disposition.Add(FollowerTraits.Racist);
                disposition.Add(FollowerTraits.Proud);
                AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 32, 0, "Born into a family of brawlers and troublemakers, Alberto was no different. He frequently ran into trouble as a child and got his fair share of scars to prove it. Before joining your hermandad, he worked as a barkeep in a less-than-reputable establishment, where his skills in fighting were put to good use. He eventually tired of the stink and joined you, in hopes of fresh air and fresh enemies.");
            }
            if (listFollowerLotto.Contains(9))
            {
                string givenname = "Guillermo";
                string familyname = "Pascual";
                string portrait = "SoldierMaleTiny";
                int gender = (int)FollowerGender.Male;
                int type = (int)FollowerType.Soldier;
                int rank = (int)Ethnicity.Spanish;
                List<FollowerTraits> disposition = new List<FollowerTraits>();
                disposition.Add(FollowerTraits.Peaceful);
                disposition.Add(FollowerTraits.Greedy);
                disposition.Add(FollowerTraits.Pious);
                AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 25, 0, "Born in 1493, he was already a veteran at the age of 19, having fought in countless skirmishes and battles. Born into your mother's service, his family has acted as a personal militia to her family for generations. He joined your hermandad as a seargant and helped train others while honing his own skills. Stubborn and ruthless, yet you would be hard pressed to find a better man to bring into the fray.");
            }
				
				// The list is reused for doctors: two distinct indices from 0 to 3.
				listFollowerLotto.Clear();
				
				while(listFollowerLotto.Count < 2)
				{
					int x = UnityEngine.Random.Range(0, 4);
					if(!listFollowerLotto.Contains(x))
					{
						listFollowerLotto.Add(x);
					}
				}
				
				if(listFollowerLotto.Contains(0))
				{
                    string givenname = "Teresa";
                    string familyname = "Sanchez";
                    string portrait = "DoctorFemaleTiny";
                    int gender = (int)FollowerGender.Female;
                    int type = (int)FollowerType.Doctor;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Openminded);
                    disposition.Add(FollowerTraits.Altruistic);
                    disposition.Add(FollowerTraits.Cautious);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 33, 0, "Born in 1485, her mother died when she was giving birth, launching her father into a deep depression from which he never recovered. Seeing suffering all around her as a child, she grew determined to help people get well. Before joining your expedition, she was the local doctor in your area, where she excelled particularly in stitching wounds.");
                }
                if (listFollowerLotto.Contains(1))
                {
                    string givenname = "Marisol";
                    string familyname = "Costales";
                    string portrait = "DoctorFemaleTiny";
                    int gender = (int)FollowerGender.Female;
                    int type = (int)FollowerType.Doctor;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Racist);
                    disposition.Add(FollowerTraits.Cautious);
                    disposition.Add(FollowerTraits.Adventurous);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 41, 0, "Born in 1477 into a family of healers, her father a doctor and her mother a herbalist. Throughout her childhood she exhibited a cynical and brutal outlook, seeing the human body as nothing more than flesh which can be repaired like anything else. Her dispassion and cynicism are troubling, but her skills are flawless and unmatched.");
                }
                if (listFollowerLotto.Contains(2))
                {
                    string givenname = "Antonio";
                    string familyname = "Velasquez";
                    string portrait = "DoctorMaleTiny";
                    int gender = (int)FollowerGender.Male;
                    int type = (int)FollowerType.Doctor;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Peaceful);
                    disposition.Add(FollowerTraits.Altruistic);
                    disposition.Add(FollowerTraits.Narcissistic);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 44, 0, "Not much is known about Antonio, beside him being an extremely talented doctor. How he gained the knowledge he possesses or the skills that he exhibits are a mystery. Wandering into town from the forest on a day like any other, he quickly attracted a crowd of curious people in the poor quarters. He went from person to person and, with simple remedies, made almost every sick person better. His selflessness and sympathetic nature is unmatched and he can make any person feel welcome in his company.");
                }
                if (listFollowerLotto.Contains(3))
                {
                    string givenname = "Pedro";
                    string familyname = "Alvarado";
                    string portrait = "DoctorMaleTiny";
                    int gender = (int)FollowerGender.Male;
                    int type = (int)FollowerType.Doctor;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Aggressive);
                    disposition.Add(FollowerTraits.Proud);
                    disposition.Add(FollowerTraits.Adventurous);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 35, 0, "Born in 1483, he had a relatively normal childhood, growing up in a small farm town. He met the love of his life, whom he married at a young age. He was apprenticing as an alchemist when his wife fell ill from typhus and died a short while later. The loss sent him into a deep depression and he buried himself in his work and the field of disease treatment. He never fully recovered from his broken heart, and partly the reason he joined your expedition was to get over his grief. A somber and quiet man, but no man knows better the field of diseases and infections than he.");
                }
				
				listFollowerLotto.Clear();
				
				// One scholar, index 0 to 3. A single draw cannot repeat, so the loop runs exactly
				// once.
				while(listFollowerLotto.Count < 1)
				{
					int x = UnityEngine.Random.Range(0, 4);
					if(!listFollowerLotto.Contains(x))
					{
						listFollowerLotto.Add(x);
					}
				}
				
				if(listFollowerLotto.Contains(0))
				{
                    string givenname = "Blanca";
                    string familyname = "Alegria";
                    string portrait = "ScholarFemaleTiny";
                    int gender = (int)FollowerGender.Female;
                    int type = (int)FollowerType.Scholar;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Racist);
                    disposition.Add(FollowerTraits.Altruistic);
                    disposition.Add(FollowerTraits.Pious);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 22, 0, "Blanca's father gave her to a nunnery at a young age, as her family could not afford to get her married. The nuns provided a harsh but stimulating childhood with a remarkably broad and scholarly educational regimen which instilled in her a love of knowledge and intellectual pursuit. When she came of age, Blanca joined a mission to Hispaniola where she helped to establish a new church on the north coast. When the opportunity arose, she jumped at the chance to follow you to the mainland and bring the word of God to the natives.");
                }
                if (listFollowerLotto.Contains(1))
                {
                    string givenname = "Mercedes";
                    string familyname = "Valiente";
                    string portrait = "ScholarFemaleTiny";
                    int gender = (int)FollowerGender.Female;
                    int type = (int)FollowerType.Scholar;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Peaceful);
                    disposition.Add(FollowerTraits.Openminded);
                    disposition.Add(FollowerTraits.Pious);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 22, 0, "Mercedes was born in 1496 to unknown parents. She was found on the steps at a convent where she was taken in and cared for. Growing up, she proved extremely difficult for the nuns, preferring to study fields that challenged their faith. In fear of being branded a witch, she ran away at age 13 and lived a secluded life up until joining your expedition. Her insights into mythology are unrivaled, and facing a worldComponent with a rich mythology in its own right, she is an invaluable asset.");
                }
                if (listFollowerLotto.Contains(2))
                {
                    string givenname = "Carlos";
                    string familyname = "Zarraga";
                    string portrait = "ScholarMaleTiny";
                    int gender = (int)FollowerGender.Male;
                    int type = (int)FollowerType.Scholar;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Aggressive);
                    disposition.Add(FollowerTraits.Greedy);
                    disposition.Add(FollowerTraits.Cautious);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 42, 0, "Zarraga is a hunter of knowledge, ruthless in his approach. No books or scrolls are unavailable to him, as any who tries to keep them from him is dragged through defamation to the verge of bankruptcy. The means always justifies the end for Carlos Zarraga, and the lore and secrets of the new worldComponent WILL be revealed to him, even if it means torturing every soul he finds.");
                }
                if (listFollowerLotto.Contains(3))
                {
                    string givenname = "Julio";
                    string familyname = "Barreto";
                    string portrait = "ScholarMaleTiny";
                    int gender = (int)FollowerGender.Male;
                    int type = (int)FollowerType.Scholar;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Openminded);
                    disposition.Add(FollowerTraits.Greedy);
                    disposition.Add(FollowerTraits.Proud);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 27, 0, "Julio's father was killed defending his birthing mother. His parents had been travelling to your town when they were attacked by bandits. His mother escaped, wounded and breaking water. She collapsed and died close to the city gates, but luckily a young couple rescued Julio from his dying mother's womb and raised the child as their own. Because his adoptive father was the keeper of your father's library, Julio grew up surrounded by books and pamphlets alike. It was natural for him to turn to the sciences in that environment. Yet something stirred in him, driving him to seek adventure.");
                }
            
                // Two distinct hunters from indices 0 to 5.
                listFollowerLotto.Clear();
				
				while(listFollowerLotto.Count < 2)
				{
                    int x = UnityEngine.Random.Range(0, 6);
					if(!listFollowerLotto.Contains(x))
					{
						listFollowerLotto.Add(x);
					}
				}
                if (listFollowerLotto.Contains(0))
                {
                    string givenname = "Adriana";
                    string familyname = "Cervera";
                    string portrait = "HunterFemaleTiny";
                    int gender = (int)FollowerGender.Female;
                    int type = (int)FollowerType.Hunter;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Peaceful);
                    disposition.Add(FollowerTraits.Altruistic);
                    disposition.Add(FollowerTraits.Proud);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 29, 0, "Born in 1489, she grew up in the city under the roof of a fletcher. Her knowledge of bows rivals any expert, and her ability to handle them exceeds even that. She trained with the city guard for several years, before eventually surpassing her superiors, taking over their duties in teaching her fellow students. Although not exactly humble, she is still well aware of her limitations and has an overall pleasant personality, making her a great companion.");
                }
                if (listFollowerLotto.Contains(1))
                {
                    string givenname = "Gabriela";
                    string familyname = "Ybarra";
                    string portrait = "HunterFemaleTiny";
                    int gender = (int)FollowerGender.Female;
                    int type = (int)FollowerType.Hunter;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Aggressive);
                    disposition.Add(FollowerTraits.Openminded);
                    disposition.Add(FollowerTraits.Greedy);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 26, 0, "Life was not good to Gabriella in the early years of her life. Thrown out of her family's house to fend for herself at the age of 12, she resorted to prostitution and begging to feed herself. After she nearly died following a desperate makeshift abortion, her luck finally changed when she was taken in by a lonely old woodsman who taught her hunting and tanning. Her sense of self-worth finally restored after several years of maintaining a respectable living, she joined the crew of a ship to Hispaniola, where you met her as a hunter in the forests northeast of Santo Domingo.");
                }
                if (listFollowerLotto.Contains(2))
                {
                    string givenname = "Bonita";
                    string familyname = "Blanco";
                    string portrait = "HunterFemaleTiny";
                    int gender = (int)FollowerGender.Female;
                    int type = (int)FollowerType.Hunter;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Peaceful);
                    disposition.Add(FollowerTraits.Racist);
                    disposition.Add(FollowerTraits.Narcissistic);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 23, 0, "Beautiful Bonita was the daughter of a royal huntsman to the King. Her radiant charms and her incredible beauty made her the most attractive maiden in the court, to the extent that her father was forced to hire guards to keep the suitors away. What most women would kill to have was a curse to Bonita, however, as she longed to be respected and admired for her achievements rather than her looks. This desire finally drove her to run away and join your expedition.");
                }
                if (listFollowerLotto.Contains(3))
                {
                    string givenname = "Rafael";
                    string familyname = "Lopez";
                    string portrait = "HunterMaleTiny";
                    int gender = (int)FollowerGender.Male;
                    int type = (int)FollowerType.Hunter;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Courageous);
                    disposition.Add(FollowerTraits.Proud);
                    disposition.Add(FollowerTraits.Pious);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 31, 0, "Rafael had a good life as a hunter in Spain, until he messed it all up. Blind with baseless jealousy and drunk out of his mind, he murdered his loving wife one night on suspicion of adultery. He was caught and tried for murder, found guilty and sentenced to death. At the last possible moment, Rafael was offered a chance of pardon if he agreed to be sent to the New World and serve the Spanish Crown on expeditions to the mainland.");
                }
                if (listFollowerLotto.Contains(4))
                {
                    string givenname = "Raul";
                    string familyname = "Carrillo";
                    string portrait = "HunterMaleTiny";
                    int gender = (int)FollowerGender.Male;
                    int type = (int)FollowerType.Hunter;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Racist);
                    disposition.Add(FollowerTraits.Narcissistic);
                    disposition.Add(FollowerTraits.Adventurous);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 25, 0, "Besides the year of his birth, 1493, not much is known about the past of Raul Carrillo. For years, he was a wanted man, accused of poaching and other inappropriate activities. How he managed to escape the law for so long is unknown, but his continued freedom is a testament to his talents. He is ill-tempered and quick to anger, but in the jungles his patience knows no bounds. For hours on end he can be still, ready to pounce at the blink of an eye.");
                }
                if (listFollowerLotto.Contains(5))
                {
                    string givenname = "Alejandro";
                    string familyname = "Pintado";
                    string portrait = "HunterMaleTiny";
                    int gender = (int)FollowerGender.Male;
                    int type = (int)FollowerType.Hunter;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Cautious);
                    disposition.Add(FollowerTraits.Proud);
                    disposition.Add(FollowerTraits.Pious);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 21, 0, "Alejandro was the son of a Vizconde whose house fell into disgrace and destitution when he ran afoul of a cardinal and became a target of the Inquisition. The nature and origin of the dispute that felled Pintado are murky and mysterious, and if Alejandro knows anything, he isn't willing to share it. He joined your hermandad hoping to restore honour to his name, and so far he's been doing quite well.");
                }
				
				// Two distinct scouts from indices 0 to 5. Together with the earlier draws, the
				// debug party holds 3 + 2 + 1 + 2 + 2 = 10 followers.
				listFollowerLotto.Clear();
				
				while(listFollowerLotto.Count < 2)
				{
                    int x = UnityEngine.Random.Range(0, 6);
					if(!listFollowerLotto.Contains(x))
					{
						listFollowerLotto.Add(x);
					}
				}
				
				if(listFollowerLotto.Contains(0))
				{
                    string givenname = "Daniela";
                    string familyname = "Hernandez";
                    string portrait = "SpanishScoutFemale";
                    int gender = (int)FollowerGender.Female;
                    int type = (int)FollowerType.Scout;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Aggressive);
                    disposition.Add(FollowerTraits.Openminded);
                    disposition.Add(FollowerTraits.Pious);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 33, 0, "Daniela was a farmer's daughter who married a wealthy merchant relatively late, at the age of 15. The couple travelled a lot, and Daniela quickly learned how to survive on the road, in many types of terrain and weather. Her natural talent for path finding served her husband well, and for several years, business was good. When Daniela was in her mid-20s, tragedy struck as her husband was murdered by a business partner and robbed of all his possessions. Left a destitute widow, Daniela was found and taken in by a member of your hermandad, where she put her skills to good use.");
                }
                if (listFollowerLotto.Contains(1))
                {
                    string givenname = "Ana";
                    string familyname = "Vidal";
                    string portrait = "ScoutFemaleTiny";
                    int gender = (int)FollowerGender.Female;
                    int type = (int)FollowerType.Scout;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Aggressive);
                    disposition.Add(FollowerTraits.Greedy);
                    disposition.Add(FollowerTraits.Adventurous);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 25, 0, "Fierce and independent Ana picked up the nickname \"Pantera\" among the troops early in the expedition. When on duty, she is remarkable for her ability to move unnoticed through any terrain, like a shadow that leaves no mark upon its surroundings. Needless to say, this makes her an excellent scout. Off duty, she is remarkable for having several lovers and not even attempting to conceal her conduct. Naturally, this gives rise to all sorts of gossipping, jealousy, and contempt among the troops, but Ana herself seems perfectly disinterested in all this.");
                }
                if (listFollowerLotto.Contains(2))
                {
                    string givenname = "Raina";
                    string familyname = "Portanares";
                    string portrait = "ScoutFemaleTiny";
                    int gender = (int)FollowerGender.Female;
                    int type = (int)FollowerType.Scout;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Openminded);
                    disposition.Add(FollowerTraits.Cautious);
                    disposition.Add(FollowerTraits.Narcissistic);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 20, 0, "Born in 1498, Raina is a stoic and professional-minded woman who joined your hermandad at an early age hoping to find a place where she could feel like she belonged. She prefers subtlety and cleverness over force and confrontation, and she possesses a seemingly endless font of tricks and knowledge of wilderness survival.");
                }
                if (listFollowerLotto.Contains(3))
                {
                    string givenname = "Francisco";
                    string familyname = "Figueroa";
                    string portrait = "ScoutMaleTiny";
                    int gender = (int)FollowerGender.Male;
                    int type = (int)FollowerType.Scout;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Peaceful);
                    disposition.Add(FollowerTraits.Altruistic);
                    disposition.Add(FollowerTraits.Courageous);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 20, 0, "Francisco is a short and slender young man with delicate features and a rogueish charm. Though he had only recently joined your hermandad by the time you left for the New World, he was eager to join your expedition. What he lacks in strength, he more than makes up for in endurance and agility, and his acrobatic tricks are particularly popular in the evening around the campfires.");
                }
                if (listFollowerLotto.Contains(4))
                {
                    string givenname = "Montego";
                    string familyname = "Aragones";
                    string portrait = "SpanishScoutMale";
                    int gender = (int)FollowerGender.Male;
                    int type = (int)FollowerType.Scout;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Peaceful);
                    disposition.Add(FollowerTraits.Cautious);
                    disposition.Add(FollowerTraits.Adventurous);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 24, 0, "Ever since he was a child, Montego always had a strong sense of civic duty and a powerful desire to find adventure and be a hero, but he was never very good at combat or very fond of killing people. When he joined your hermandad, he took up the study of maps and orienteering and quickly became the best scout in your brotherhood. As long as Montego is with you, you know that you will never get lost.");
                }
                if (listFollowerLotto.Contains(5))
                {
                    string givenname = "Federico";
                    string familyname = "Quintero";
                    string portrait = "ScoutMaleTiny";
                    int gender = (int)FollowerGender.Male;
                    int type = (int)FollowerType.Scout;
                    int rank = (int)Ethnicity.Spanish;
                    List<FollowerTraits> disposition = new List<FollowerTraits>();
                    disposition.Add(FollowerTraits.Aggressive);
                    disposition.Add(FollowerTraits.Racist);
                    disposition.Add(FollowerTraits.Courageous);
                    AddSelectableFollower(givenname, familyname, portrait, (FollowerGender)gender, (FollowerType)type, (Ethnicity)rank, disposition, 0, string.Empty, 56, 0, "The oldest person in your expedition, Federico has many years of active service experience as a soldier, but has always been too insubordinate to advance beyond a basic rank. When he offered to join your expedition, you suspected that the very qualities that made him a poor soldier - his independence and his utter lack of honour - would make him an excellent scout, and indeed Federico has since proven himself to be highly resourceful and effective in his new role.");
                }
            }

        #endregion
        
        //This resets the fade
        yield return new WaitForSeconds(2.0f);

        // Runs after the two-second wait. The black starting cover is destroyed only when the
        // scene has one, and startFadingin is set only in that case.
        if (GameObject.Find( "BlackBackgroundStarting") != null)
        {
            Destroy(GameObject.Find("BlackBackgroundStarting"));
            startFadingin = true;
        }
        // On the title screen, isConfigLoaded chooses the first panel. The configuration is loaded
        // and then saved back at once, so config.ini is rewritten with the values just read.
        if (Application.loadedLevelName == "TitleScreen")
        {
            if (isConfigLoaded)
            {
                optionsMenu.LoadingINIConfigFile();
                optionsMenu.SaveINIConfigFile();
                SwitchGUIState(GamePlay.MenuState.TitleMenu);
            }
            else
            {
                SwitchGUIState(GamePlay.MenuState.LanguageSelection);
            }
        }
        // Game scenes only load the configuration file; they do not write it back.
        if (Application.loadedLevelName != "TitleScreen")
        {
            optionsMenu.LoadingINIConfigFile();
        }
        // The codex is loaded and initialised in every scene.
        optionsMenu.LoadAndInitializeCodex();
        // Calls DeleteTransparentHorseShoes at once and then once per second for as long as this
        // component is enabled.
        InvokeRepeating("DeleteTransparentHorseShoes", 0, 1);

        // If the real BeginNextLevel object is missing, a copy named BeginNextLevelTest is
        // created. The following branch then resets whichever object exists, preferring the real
        // one.
        if(GameObject.Find("BeginNextLevel")==null)
        {
            GameObject go = (GameObject)Instantiate(BeginNextLevelprefab);
            go.name = "BeginNextLevelTest";
        }
        if (GameObject.Find("BeginNextLevel") != null)
        {
            GameObject.Find("BeginNextLevel").GetComponent<BeginNextLevel>().ResetOptions();
        }
        else if (GameObject.Find("BeginNextLevelTest") != null)
        {
            GameObject.Find("BeginNextLevelTest").GetComponent<BeginNextLevel>().ResetOptions();
        }
     
        // In campaign scenes, the player starts outside any free-move area. The flag is set to
        // true if the player's position lies within the radius of any FreeMoveColliders capsule,
        // measured from the object's centre. For example, a capsule of radius 20 with the player
        // 15 units away sets the flag to true.
        GameObject[] freeMovesAreas = GameObject.FindGameObjectsWithTag("FreeMoveColliders");
        if (Application.loadedLevelName == "Hispaniola" || Application.loadedLevelName == "Yucatan" || currentCampaign == "Hispaniola" || currentCampaign == "Yucatan")
        {

            GameObject.FindGameObjectWithTag("PlayerHorse").GetComponent<PlayerNavMesh>().IsInFreeMoveArea = false;
        }
        foreach (GameObject go in freeMovesAreas)
        {
            if (Vector3.Distance(GameObject.FindGameObjectWithTag("PlayerHorse").transform.position, go.transform.position) < go.GetComponent<CapsuleCollider>().radius)
            {
                Debug.Log("FreeMoveName = "+go.name);
                GameObject.FindGameObjectWithTag("PlayerHorse").GetComponent<PlayerNavMesh>().IsInFreeMoveArea = true;
            }
        }

        // An existing loading video has its intro movie ended. Otherwise a new loading screen is
        // instantiated from loadingScreenGO.
        if (GameObject.FindGameObjectWithTag("LoadingVideo") != null)
        {
            GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().EndIntroMovie();
        }
        else
        {
            Debug.LogWarning("LoadingVideo was not found... Creating a new one");
            Instantiate(loadingScreenGO);
        }
    }

    /// <summary>
    /// Waits five seconds, then registers the starting Yucatan goal with goalManager. The goal's
    /// title and description are translated into each supported language (en, es, de and custom),
    /// its status is Started, and it is tied to the SwampVillage identifier.
    /// </summary>
    IEnumerator AddInitialGoalYucatan()
    {
        yield return new WaitForSeconds(5.0f);
        goalManager.UpdateGoal(LanguageHandler.Instance.ShowTranslationNoOptimization("Search and Rescue", LanguagesSupported.en, true),
                              LanguageHandler.Instance.ShowTranslationNoOptimization("Search and Rescue", LanguagesSupported.es, true),
                              LanguageHandler.Instance.ShowTranslationNoOptimization("Search and Rescue", LanguagesSupported.de, true), 
                              LanguageHandler.Instance.ShowTranslationNoOptimization("Search and Rescue", LanguagesSupported.custom, true),
                              LanguageHandler.Instance.ShowTranslationNoOptimization("Track down and recover your shipwrecked expedition members", LanguagesSupported.en, true),
                              LanguageHandler.Instance.ShowTranslationNoOptimization("Track down and recover your shipwrecked expedition members", LanguagesSupported.es, true),
                              LanguageHandler.Instance.ShowTranslationNoOptimization("Track down and recover your shipwrecked expedition members", LanguagesSupported.de, true), 
                              LanguageHandler.Instance.ShowTranslationNoOptimization("Track down and recover your shipwrecked expedition members", LanguagesSupported.custom, true),
                              GoalStatus.Started,
             "SwampVillage");
    }


    /// <summary>
    /// Sets each invention's tier and the player's multipliers from its UnlockLevel. The three
    /// checks are not exclusive, so a higher tier overwrites the values a lower tier just set. For
    /// example, an Axe at UnlockLevel 30 first sets Bronze and WoodMultiplier 1.15, then Silver and
    /// 1.2. Inventions below tinkeringLevel1 are left untouched, so their earlier values remain.
    /// </summary>
    private void UpdateMultipliers ()
    {
        foreach (InventionTypes i in Enum.GetValues(typeof(InventionTypes)))
        {
            // None has no tier effects and is skipped. Every other enum value must have an entry
            // in CampingInventionsInfo, or the indexer throws.
            if (i == InventionTypes.None)
            {
                continue;
            }

            // Bronze: Axe and Pickaxe multipliers become 1.15, and the Cart gives 1 extra
            // movement. The Tent receives only the level.
            if (PlayerInfo.instance.CampingInventionsInfo[i].UnlockLevel >= tinkeringLevel1)
            {
                PlayerInfo.instance.CampingInventionsInfo[i].Level = InventionLevel.Bronze;
                switch (i)
                {
                    case InventionTypes.Tent:
                        break;
                    case InventionTypes.Axe:
                        PlayerInfo.instance.WoodMultiplier = 1.15f;
                        break;
                    case InventionTypes.Cart:
                        PlayerInfo.instance.ExtraMovement = 1;
                        break;
                    case InventionTypes.Pickaxe:
                        PlayerInfo.instance.MetalMultiplier = 1.15f;
                        break;
                }
            }

            // Silver: the multipliers become 1.2 and the Cart gives 4 extra movement.
            if (PlayerInfo.instance.CampingInventionsInfo[i].UnlockLevel >= tinkeringLevel2)
            {
                PlayerInfo.instance.CampingInventionsInfo[i].Level = InventionLevel.Silver;
                switch (i)
                {
                    case InventionTypes.Tent:
                        break;
                    case InventionTypes.Axe:
                        PlayerInfo.instance.WoodMultiplier = 1.2f;
                        break;
                    case InventionTypes.Cart:
                        PlayerInfo.instance.ExtraMovement = 4;
                        break;
                    case InventionTypes.Pickaxe:
                        PlayerInfo.instance.MetalMultiplier = 1.2f;
                        break;
                }
            }

            // Gold: the multipliers become 1.25, the Cart gives 10 extra movement, and the
            // matching achievedGold flag is set through the static instance.
            if (PlayerInfo.instance.CampingInventionsInfo[i].UnlockLevel >= tinkeringLevel3)
            {
                PlayerInfo.instance.CampingInventionsInfo[i].Level = InventionLevel.Gold;
                switch (i)
                {
                    case InventionTypes.Tent:
                        instance.achievedGoldTent = true;
                        break;
                    case InventionTypes.Axe:
                        PlayerInfo.instance.WoodMultiplier = 1.25f;
                        instance.achievedGoldAxe = true;
                        break;
                    case InventionTypes.Cart:
                        PlayerInfo.instance.ExtraMovement = 10;
                        instance.achievedGoldCart = true;
                        break;
                    case InventionTypes.Pickaxe:
                        PlayerInfo.instance.MetalMultiplier = 1.25f;
                        instance.achievedGoldPickaxe = true;
                        break;
                }
            }
        }
    }

	/// <summary>
	/// Sets up a new game for the current campaign. Hispaniola always resets the inventions to
	/// their initial set, randomises pickups and places items. Yucatan fills the inventions only
	/// when they are null or empty, places items and starts the terrain loader. Any other campaign
	/// does nothing.
	/// </summary>
	public void PlaceRandomlyItems()
	{
        if (Application.loadedLevelName == "Hispaniola" || instance.CurrentCampaign == "Hispaniola")
        {
        	GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>().CampingInventionsInfo = new Inventions().GetInitialInventions();
			ItemsNHshoesGenerator.instance.RandomizingPickUps();
            ItemsNHshoesGenerator.instance.PlaceItemsAndInitTerrainStreaming("Hispaniola");
        }
        else if (Application.loadedLevelName == "Yucatan" || instance.CurrentCampaign == "Yucatan")
        {
            if (GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>().CampingInventionsInfo == null
                || GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>().CampingInventionsInfo.Count == 0)
            {
                GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>().CampingInventionsInfo = new Inventions().GetInitialInventions();
            }
            //Load Yucatan

			ItemsNHshoesGenerator.instance.PlaceItemsAndInitTerrainStreaming("Yucatan");
			TerrainLoader.instance.InitTerrainLoader();
        }
	}
	
    /// <summary>
    /// Runs once per second. Destroys every object tagged PathLine, but only when all of them are
    /// fully transparent (material alpha 0 or less). For example, with five shoes of which four
    /// have faded, none are destroyed. With no shoes at all, the counts match at zero and there is
    /// nothing to destroy.
    /// </summary>
    void DeleteTransparentHorseShoes()
    {
		GameObject[] allShoes = GameObject.FindGameObjectsWithTag("PathLine");
		//This is a general check to get rid of the whole parent (path) when its gone.
		int shoesCount=0;
		for (int i=0; i<allShoes.Length; i++)
		{
			Color objectColor = allShoes[i].renderer.material.color;
			if(objectColor.a<=0)
			{
				shoesCount++;
			}
        }
		if (shoesCount == allShoes.Length) 
        {
			for (int i = 0; i < allShoes.Length; i++) 
				Destroy (allShoes [i]);
		}
    }
    
    //State Engine with possibles bugs & stack always behaves correctly
    public void SwitchGameState(GameState newState)
    {
        // Runs on every call, even when the state does not change.
        IsplayerTowardsEvent = false;

        // A call with the current state skips all queue and dialog work below, but still reaches
        // the assignment at the end.
        if (_currentGameState != newState)
        {
            switch (newState)
            {
                // Returning to PlayMode conceals a visible dialog rather than closing it. The
                // queue is emptied, and switching the GUI to None re-enables the dialog component
                // and refreshes the player's stats.
                case GameState.PlayMode:
                    //If we switch back to gameplay, while we are stuck on a dialog
                    // Make sure to hide it (keep GameState consistent).
                    if (dialogGUI.Visible)
                    {
                        dialogGUI.Concealed = true;
                    }
                    //We clear stateQueue, if we are back to gameplay 
                    // has to be an empty Stack
                    stateQueue.Clear();
                    SwitchGUIState(GamePlay.MenuState.None);
                    break;
                // Entering Event reveals a concealed dialog that is still visible.
                case GameState.Event:
                    //DialogGUI should visible
                    if (dialogGUI.Visible)
                    {
                        dialogGUI.Concealed = false;
                    }
                    
                    // If an Event entry already exists, everything above the last one is removed.
                    // For example, a queue of [Event, Menu] becomes [Event]. Otherwise the queue
                    // is cleared and a single Event is pushed, so after this case Event is always
                    // the top entry.
                    if (QueueContainsState(newState))
                    {
                        Debug.LogError("About to delete things");
                        //Also needless to say that we will modify some states
                        // but not an Event state.
                        int stateNumber = QueueStateNumber(newState);
                        if (stateQueue.Count > stateNumber + 1)
                        {
                            //We keep only state that we will need. 
                            // probably and empty stack or one state.
                            stateQueue.RemoveRange(stateNumber + 1, (stateQueue.Count - (stateNumber + 1)));
                        }
                    }
                    else
                    {
                        stateQueue.Clear();
                        stateQueue.Add(new GUIQueueState(newState));
                    }
                    SwitchGUIState(GamePlay.MenuState.None);
                    break;
                // Menu truncates to its last existing entry in the same way, or pushes a new one.
                // The last Tutorial entry is then dropped. For example, [Event, Tutorial] becomes
                // [Event, Tutorial, Menu] and then [Event, Menu].
                case GameState.Menu:
                    //Do we really need to keep this bit of code? from historical 
                    // debugging. Keep this way dialogGUI Opened or Closed.
                    if (QueueContainsState(newState))
                    {
                        int stateNumber = QueueStateNumber(newState);
                        if (stateQueue.Count > stateNumber + 1)
                        {
                            stateQueue.RemoveRange(stateNumber + 1, (stateQueue.Count - (stateNumber + 1)));
                        }
                    }
                    else
                    {
                        stateQueue.Add(new GUIQueueState(newState));
                    }

                    if (QueueContainsState(GameState.Tutorial))
                    {
                        // Removes only one Tutorial entry, the last one, as found by
                        // QueueStateNumber.
                        stateQueue.RemoveAt(QueueStateNumber(GameState.Tutorial));
                    }
                    //DialogGUI should be hidden
                    if (dialogGUI.Visible)
                    {
                        dialogGUI.Concealed = true;
                    }
                    break;
                // Tutorial always pushes a new entry without checking for one already in the
                // queue, and conceals a visible dialog.
                case GameState.Tutorial:
                    stateQueue.Add(new GUIQueueState(newState));
                    if (dialogGUI.Visible)
                    {
                        dialogGUI.Concealed = true;
                    }
                    break;
                case GameState.MapMode:
                    Debug.LogError("We're not using MapMode. Are we?");                 
                    break;    
            }
        }

        // Assigned even when the state did not change, and for MapMode as well.
        _currentGameState = newState;
    }

    /// <summary>
    /// Returns to the entry below the top of stateQueue. For example, with [Event, Menu] the target
    /// is Event, and the Event case then cuts the queue back to [Event]. With one entry or none,
    /// the target is PlayMode, which empties the queue.
    /// </summary>
    public void SwitchToPreviousGameState()
    {
        Debug.LogError ("Going back to Previous Game State");

        GameState return_to = GameState.PlayMode;
        if (stateQueue.Count <= 1)
        {
            return_to = GameState.PlayMode;
            Debug.LogError ("Only one entry in queue, picking PlayMode instead");
        }
        else
        {
            return_to = stateQueue[stateQueue.Count - 2].gameState;
            Debug.LogError("Previous state is " + return_to);
        }

        SwitchGameState(return_to);
    }

    /// <summary>
    /// _previousGUIState holds a panel only after a switch to Tutorial; otherwise this switches to
    /// None. Because the switch itself resets the previous panel, a second call also goes to None.
    /// </summary>
    public void SwitchToPreviousGUIState()
    {
       SwitchGUIState(_previousGUIState);
    }

	/// <summary>
	/// Only writes the state; no other field is touched.
	/// </summary>
	public	void SwitchPlayerActionState(PlayerActionState newState)
	{
		_playerActionState = newState;
	}

	 //State Engine with possibles bugs & stack always behaves correctly
	public void SwitchGUIState(MenuState newState, float sellMult=0, bool simpleTransfer=false)
	{
		// Only a switch into Tutorial remembers the panel being left.
		if (newState == GamePlay.MenuState.Tutorial) 
        {
			_previousGUIState = _currentGUIState;
		}
        else 
        {
			_previousGUIState = GamePlay.MenuState.None;
		}
        _currentGUIState = newState;

		// Every panel for this scene is disabled first, so at most one is enabled when the switch
		// below finishes.
		ResetMenus();
		switch(newState)
		{
            case MenuState.PlayerSelectionMult:
                {
                    // The player is initialised before its panel is enabled, so the panel's first
                    // frame sees prepared data.
                    playerSelectionMult.InitializePlayer();
                    playerSelectionMult.enabled = true;
                    break;
                }
            case MenuState.HostGUI:
                {
                    hostgui.EnableLobby();
                    hostgui.enabled = true;
                    break;
                }
            case MenuState.LobbyGUI:
                {
                    // The lobby writes Networking into the PlayMode preference. CharacterCreation
                    // and LoadMenu write Solo.
                    PlayerPrefs.SetString("PlayMode", CombatMode.Networking.ToString());
					lobbygui.enabled = true ;
					break;
				}
			case MenuState.MultiplayerOptions:
				{
					multiplayerOptionsGui.enabled = true ;
					break;
				}
			case MenuState.CharacterCreation:
                {
                    PlayerPrefs.SetString("PlayMode", CombatMode.Solo.ToString());
                    characterCreationGui.enabled = true;
				    break;
                }
			case MenuState.CampingManager:
            {
                //Gets rid of horse... its a good compromise :)
                GameObject.FindGameObjectWithTag("PlayerHorse").GetComponent<CharacterMoveNavMesh>().StopPlayer();
                // Camping stops the player's movement and recalculates its variables before the
                // panel is enabled. FollowerManagement, Inventory and GameMenu stop the player as
                // well.
                campingmanager.ReCalculateVariables();
				campingmanager.enabled=true;
				break;
            }
			case MenuState.GameLog:
				gameLogGUI.enabled=true;
				break;
			case MenuState.FollowerSelection:
				followerSelectionGui.enabled=true;
				break;
			case MenuState.CharacterReview:
				characterReviewGui.enabled = true;
				break;
			case MenuState.FollowerManagement:
                GameObject.FindGameObjectWithTag("PlayerHorse").GetComponent<CharacterMoveNavMesh>().StopPlayer();
                followermanagementGui.enabled = true;
				break;
			case MenuState.Inventory:
                GameObject.FindGameObjectWithTag("PlayerHorse").GetComponent<CharacterMoveNavMesh>().StopPlayer();
                inventoryGui.enabled = true;
				break;
			case MenuState.Info:
				// The info text is parsed before the panel is enabled.
				infoGui.StartParsingInfo ();
				infoGui.enabled = true;
				break;
			case MenuState.TitleMenu:
                titleMenu.enabled = true;
				break;
			case MenuState.LanguageSelection:
                languageSelection.enabled = true;
				break;
			case MenuState.CampaignSelection:
                // The campaign selection is initialised before its panel is enabled.
                campaignSelection.InitializeCampaignSelection();
				campaignSelection.enabled = true;
				break;
			case MenuState.GameMenu:
                GameObject.FindGameObjectWithTag("PlayerHorse").GetComponent<CharacterMoveNavMesh>().StopPlayer();
                gameMenu.enabled = true;
				break;
			case MenuState.Codex:
				codexGUI.enabled = true;
				break;
			case MenuState.Options:
                // The options are initialised before the panel is enabled.
                optionsMenu.InitializeOptions();
				optionsMenu.enabled = true;
				break;
			case MenuState.SaveMenu:
                // The save list is refreshed right after the panel is enabled. LoadMenu does the
                // same.
                saveMenu.enabled = true;
				saveMenu.RefreshSaves();
				break;
			case MenuState.LoadMenu:
                // PlayMode regards the player selection screen, not the game
                PlayerPrefs.SetString("PlayMode", CombatMode.Solo.ToString());
				loadMenu.enabled = true;
				loadMenu.RefreshSaves();
				break;
			// Trade passes the market arrays for currentMarketTag together with sellMult and
			// simpleTransfer, which default to 0 and false and are used only here. The dialog GUI
			// component is disabled; the None case turns it back on.
			case MenuState.Trade:
				tradingGui.enabled = true;
				Debug.Log("currentMarketTag: " + currentMarketTag);
                Debug.Log("currentMarketValues[currentMarketTag]: " + currentMarketValues[currentMarketTag]);
				Debug.Log("initialMarketValues[currentMarketTag]: " + initialMarketValues[currentMarketTag]);
				tradingGui.SetCurrentAndInitialValues(currentMarketValues[currentMarketTag], initialMarketValues[currentMarketTag], sellMult, simpleTransfer);
				dialogGUI.enabled=false;
				break;
			case MenuState.FunctionDictGUI:
				functionDictGUI.enabled=true;
				break;
			// After ResetMenus, Tutorial enables no panel.
			case MenuState.Tutorial:
				break;
			// None refreshes the player's stats through PlayerInfo.instance before re-enabling the
			// dialog component.
			case MenuState.None:
                PlayerInfo.instance.UpdatePlayerStats();
				if (dialogGUI != null)
				{
					dialogGUI.enabled = true;
				}
				break;
			default:
				break;
		}

		return;
	}

    /// <summary>
    /// Resets all the GUI panels to inactive state. This is used before changing any GUIPanel to a new 
    /// state.
    /// </summary>
	void ResetMenus()
	{
        //We could try to get the active panel and close it or always put all to false? 
		if (Application.loadedLevelName == "TitleScreen") 
        {
            // The title-screen branch disables only the panels Start looks up in that scene. The
            // in-game fields are null here.
            languageSelection.enabled = false;
            characterCreationGui.enabled = false;
            followerSelectionGui.enabled = false;
            characterReviewGui.enabled = false;
            optionsMenu.enabled = false;
            titleMenu.enabled = false;
            codexGUI.enabled = false;

            loadMenu.enabled = false;

			//Multiplayer GUI navigation
			lobbygui.enabled = false;
			if(hostgui.enabled)
            {
				hostgui.enabled=false;
			}
		    campaignSelection.enabled = false;
            playerSelectionMult.enabled = false;
            multiplayerOptionsGui.enabled = false;
            
		}
        else if (!(Application.loadedLevelName.Contains("Transition")))
        {
           // Game scenes disable every in-game panel. Scenes whose name contains "Transition" skip
           // both branches and change nothing.
           followermanagementGui.enabled = false;
           inventoryGui.enabled = false;
           infoGui.enabled = false;
           tradingGui.enabled = false;
           optionsMenu.enabled = false;
           saveMenu.enabled = false;
           gameMenu.enabled = false;
           campingmanager.enabled = false;
           functionDictGUI.enabled = false;
		   gameLogGUI.enabled = false;
           loadMenu.enabled = false;

            // The tutorial controller's external content is cleared on every reset in a game
            // scene.
            tutorialGui.ClearExternal();
        }

    }

	/// <summary>
	/// Raises the level was loaded event.
	/// </summary>
	void OnLevelWasLoaded()
	{
		// After the title screen loads, every title-screen panel reference is looked up again from
		// that scene's objects.
		if (Application.loadedLevelName == "TitleScreen")
        {

            dialogueGui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>(); 
			characterCreationGui = GameObject.Find("CharacterCreationGUI").GetComponent<CharacterCreationGUI>();
			followerSelectionGui = GameObject.Find("FollowerSelectionGUI").GetComponent<FollowerSelectionGUI>();
            characterReviewGui = GameObject.Find("CharacterReviewGUI").GetComponent<CharacterReviewGUI>();
            optionsMenu = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>();
            titleMenu = GameObject.Find("TitleMenu").GetComponent<TitleMenu>();
            loadMenu = GameObject.Find("LoadMenu").GetComponent<LoadMenu>();
            codexGUI = GameObject.Find("CodexGUI").GetComponent<CodexGUI>();

			//Multiplayer GUI Stuff
			multiplayerOptionsGui = GameObject.Find("MultiplayerOptionsGUI").GetComponent<MultiplayerOptions>();
			lobbygui = GameObject.Find("LobbyGUI").GetComponent<LobbyGUI>();
			hostgui = GameObject.Find("HostGameGUI").GetComponent<HostGUI>();
			playerSelectionMult = GameObject.Find("PlayerSelectionMultipGUI").GetComponent<PlayerSelectionMultipGUI>();

            languageSelection = GameObject.Find("LanguageSelectionGUI").GetComponent<LanguageSelectionGUI>();            
            campaignSelection = GameObject.Find("CampaignSelectionGUI").GetComponent<CampaignSelectionGUI>();
                        
            UnityEngine.Debug.LogError("OnLevelWasLoaded()");
            // The title menu opens only if no panel is active; an already active panel is kept.
            if (_currentGUIState == MenuState.None)
            {
                SwitchGUIState(GamePlay.MenuState.TitleMenu);
            }                
		}
        
	}

    // Creates a follower and stores it in the PlayerInfo instance. 
    // It is then accessible anywhere
	void AddSelectableFollower(string followerGivenName, string followerFamilyName, string portrait, FollowerGender followerGender, FollowerType followerType, Ethnicity followerEthnicity, List<FollowerTraits> followerDisposition, int injuryLevel, string injuryType, int followerAge, int followerMorale, string followerBio)
	{
		// Every debug follower starts with the same three weapon strings.
		List<string> currentlyEquipped = new List<string> ();
		//Add some random weapons to select or startup weapons
		currentlyEquipped.Add ("Weapon: Dagger");
		currentlyEquipped.Add ("Weapon: Sword");
		currentlyEquipped.Add("Weapon: Bow");

		// The Spanish biography is a fixed string for every follower created here.
		Follower newSelectableFollower = new Follower (followerGivenName, followerFamilyName, portrait, followerGender, followerType, followerEthnicity, followerDisposition, currentlyEquipped, injuryLevel, injuryType, followerAge, followerMorale, followerBio, "Spanish bio here (Is this a debug follower?)", false);
			
		// Writes to the player field, so it depends on Start having found a PlayerInfo in a game
		// scene.
		player.followerList.Add (newSelectableFollower);
		FollowerComparer comparer = new FollowerComparer ();
		// Sorts the whole list after each addition.
		player.followerList.Sort (comparer);
	}
	
	void Update()
	{
        // Every frame, in every scene, movesLeft is forced to 0 when no follower is both alive and
        // uninjured. This matches the check Start makes after loading a save. An empty list skips
        // the check.
        if (player != null && player.followerList.Count>0)
        {

            bool isEveryOneInjured = true;
            foreach (Follower f in player.followerList)
            {
                if (f.injuryLevel == 0 && f.followerState !=FollowerState.Dead)
                {
                    isEveryOneInjured = false;
                    break;
                }

            }
            if (isEveryOneInjured)
            {
                player.movesLeft = 0;

            }
        }
		//Fullscreen mode
        if (optionsMenu != null)
        {
            // Left Alt with Return or keypad Enter flips the fullscreen flag on the OptionsMenu
            // found by tag. The optionsMenu field only gates the check.
            if (Input.GetKey(KeyCode.LeftAlt))
            {
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().fullscreen
                        = !GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().fullscreen;

                }
            }
        }

        // The title screen and TransitionYucatan return here. Only the injury check and the
        // fullscreen toggle run in those scenes.
        if (Application.loadedLevelName == "TitleScreen" || Application.loadedLevelName== "TransitionYucatan")
        {
            return;
        }
        
        #region Loading Prefabs into objects
		//Init GM if events finished their Awake
		if(ItemsNHshoesGenerator.instance!=null && GM==null)
        {
			// The generator is cached once, on the first frame its instance exists.
			GM = ItemsNHshoesGenerator.instance;
		}

        #endregion


        #region Check for Camping
        //Gets called from Update() made into a method only for code managability
        _campingResultsManager.CampingEventHandler();
        #endregion

        //Debug: move the player to the point under the mouse
        if (debug && Input.GetKeyDown(KeyCode.T) &&isDoneLoading)
        {
            // Debug only: casts a ray from the main camera through the mouse, up to 1000 units,
            // and moves the player to the hit point.
            Ray ray = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if(Physics.Raycast(ray, out hit,1000))
            {
                GameObject.FindGameObjectWithTag("PlayerHorse").transform.position = hit.point;
            }
        }
        // Pressing Highlight turns on the highlight of each stored object with an EventInfo or a
        // SelectingItem. Objects that have neither are collected and removed after the loop,
        // because a list cannot be changed during foreach. Null entries are skipped and stay in
        // the list.
        if (cInput.GetKeyDown("Highlight"))
        {
           
            List<GameObject> toDelete = new List<GameObject>();

            foreach (GameObject o in listHighlightableObjects)
            {
                if (o != null)
                {
                    if (o.GetComponent<EventInfo>() != null)
                    {
                        o.GetComponent<EventInfo>().HighlightKeyPressed(true);
                    }
                    else if (o.GetComponent<SelectingItem>() != null)
                    {
                        o.GetComponent<SelectingItem>().HighlightKeyPressed(true);
                    }
                    else
                    {
                        toDelete.Add(o);
                    }
                }
            }

            foreach (GameObject o in toDelete)
            {
                listHighlightableObjects.Remove(o);
            }
        }
        else if (cInput.GetKeyUp("Highlight"))
        {
            // Releasing the key turns the highlight off on the same kinds of objects and removes
            // nothing.
            foreach (GameObject o in listHighlightableObjects)
            {
                if (o != null)
                {
                    if (o.GetComponent<EventInfo>() != null)
                    {
                        o.GetComponent<EventInfo>().HighlightKeyPressed(false);
                    }
                    else if (o.GetComponent<SelectingItem>() != null)
                    {
                        o.GetComponent<SelectingItem>().HighlightKeyPressed(false);
                    }
                }

            }
        }
    }
	
	// Autosaves at end of day
	static void AutoSave()
	{
        // A static wrapper that hands the autosave to SaveAndLoadManager.
        SaveAndLoadManager.Instance.TryAutoSave();
	}

    //Compare two points
    public bool IsSamePosition(Point p1, Point p2)
    {
        // Positions are equal when both x and y match.
        if (p1.x == p2.x && p1.y == p2.y)
        {
            return true;
        }
        return false;
    }

    //Show the DialogBox
    public void ActivateDialogueGUI(string eventTitle)
    {
        // The dialog is reset and retitled only if it is not already visible. The switch to Event
        // happens either way.
        if (dialogGUI != null && !dialogGUI.Visible)
        {
            dialogGUI.Visible = true;
            dialogGUI.PostDescriptionText(string.Empty);
            dialogGUI.EventTitle = eventTitle;
        }

        SwitchGameState(GameState.Event);
    }

    //Gets the non-dead & non-absent followers
    public int GetFollowerCount()
    {
        // Injured followers are counted; absent and dead followers are not.
        int count = 0;

        foreach (Follower f in player.followerList)
        {
            if (f.followerState != FollowerState.Absent && f.followerState != FollowerState.Dead)
            {
                count++;
            }
        }

        return count;
    }

    //Gets the dead followers
    public int GetFollowerKillCount()
    {
        // Only followers in the Dead state are counted.
        int count = 0;

        foreach (Follower f in player.followerList)
        {
            if (f.followerState == FollowerState.Dead)
            {
                count++;
            }
        }

        return count;
    }

    //Exposing the current Tile that player is on
    public TileBehaviour GetTileAt()
    {
        // Returns the generator's destination tile, not a field of this class.
        return ItemsNHshoesGenerator.instance.destTileTB;
    }

    //Exposing GameObject that has a trigger, usefull if we want to get the last hovered event
    public void StoreHighlightableObject(GameObject highlightableObject)
    {
        // The list is created on first use. Duplicates are allowed, so one object stored twice is
        // highlighted twice.
        if (listHighlightableObjects == null)
        {
            listHighlightableObjects = new List<GameObject>();
        }
        listHighlightableObjects.Add(highlightableObject);
    }
	
    // Make sure that we are going to get this properly set in a different scenario.
    //Because this will depend on the next instnce of gameManager 
    public int GetRandomNumberSkill(int minInclusive, int maxExclusive)
    {
        // Seeds the shared UnityEngine.Random with the stored seed, draws the result, then draws
        // the next seed from that same seeded stream. For example, a seed of 42 always yields the
        // same result and the same successor. The global generator is left seeded, which also
        // affects any other code that uses UnityEngine.Random. Later seeds range from 0 to 999999,
        // so they can never be -1 again.
        if (skillCheckRNGSeed == -1)
        {
            //Wanted to store a state here in a non-seeded random, but only happens on setup
            // that we should NEVER call this. Anyway, better safe.
            skillCheckRNGSeed = UnityEngine.Random.Range(1, 1000000);
        }
        UnityEngine.Random.seed = skillCheckRNGSeed;
        int ret = UnityEngine.Random.Range(minInclusive, maxExclusive);
        skillCheckRNGSeed = UnityEngine.Random.Range(0, 1000000);

        return ret;
    }

    public int GetRandomNumberResource(int minInclusive, int maxExclusive)
    {
        // Follows the same seed-draw-reseed chain as GetRandomNumberSkill, using the resource
        // seed.
        if (resourceCheckRNGSeed == -1)
        {
            //Wanted to store a state here in a non-seeded random, but only happens on setup
            // that we should NEVER call this. Anyway, better safe.
            resourceCheckRNGSeed = UnityEngine.Random.Range(1, 1000000);
        }

        UnityEngine.Random.seed = resourceCheckRNGSeed;
        int ret = UnityEngine.Random.Range(minInclusive, maxExclusive);
        resourceCheckRNGSeed = UnityEngine.Random.Range(0, 1000000);

        return ret;
    }

	bool CheckIfGameFolderExists(string path)
	{
		// True when the directory exists.
		if (Directory.Exists (path)) 
			return true;
		else
			return false;
	}



	bool CheckIfConfigFileExists(string path)
	{
		// Appends "/config.ini" to a path that already ends with a separator.
		if (File.Exists (path+"/config.ini")) 
			return true;
		else
			return false;
	}

    // Make sure that we are going to get this properly set in a different scenario.
    //Because this will depend on the next instnce of gameManager 
    public int GetRandomNumberPromotion(int minInclusive, int maxExclusive)
    {
        // Follows the same chain using the promotion seed. A seed of 0 is used as given; only -1
        // triggers a fresh seed.
        if (promotionCheckRNGSeed == -1)
        {
            //Wanted to store a state here in a non-seeded random, but only happens on setup
            // that we should NEVER call this. Anyway, better safe.
            promotionCheckRNGSeed = UnityEngine.Random.Range(1, 1000000);
        }
        UnityEngine.Random.seed = promotionCheckRNGSeed;
        int ret = UnityEngine.Random.Range(minInclusive, maxExclusive);
        promotionCheckRNGSeed = UnityEngine.Random.Range(0, 1000000);

        return ret;
    }

    public bool CheckForSpecialContent(string filename)
    {
        bool result = false;
		Debug.Log (Application.dataPath);
		// Looks for the file directly in Application.dataPath and logs that path on every call.
		if(File.Exists(Application.dataPath + "/" + filename))
        {
			
            result = true;
        }
        return result;
    }

    //Query what state we are in
    public bool QueueContainsState(GameState gamestate)
    {
        // A linear scan that stops at the first matching entry.
        for (int i = 0; i < stateQueue.Count; i++)
        {
            if (stateQueue[i].gameState == gamestate)
            {
                return true;
            }
        }
        return false;
    }

    //Index of the last queue entry with the given state, -1 if there is none
    int QueueStateNumber(GameState gamestate)
    {
        // Searches from the end of the queue, so the highest index wins. For example, [Event,
        // Menu, Event] gives 2 for Event. A missing state logs an error and returns -1.
        if (!QueueContainsState(gamestate))
        {
            UnityEngine.Debug.LogError("Didn't have the game state in Queue " + gamestate);
            return -1;
        }

        for (int i = stateQueue.Count - 1; i >= 0; i--)
        {
            if (stateQueue[i].gameState == gamestate)
            {
                return i;
            }
        }
        UnityEngine.Debug.LogError("Didn't find game state in Queue " + gamestate);
        return -1;
    }
}
