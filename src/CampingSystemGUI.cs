using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Camping system GUI.
/// </summary>
public class CampingSystemGUI : DialogGUI
{
	// The real height of the tinker icon in pixels
	private const int tinkerIconRealHeight = 52;
	
	// How big is the main invention icon in pixels
	private const int mainInventionIconRealWidth = 64;
	
	// The current instance of the camping system GUI
	private static CampingSystemGUI instance;
	
	// The list of the 4 possible tinkering textures
	public Texture[] tinkeringTextureTent;
	
	public Texture[] tinkeringTexturePickaxe;
	
	public Texture[] tinkeringTextureAxe;
	
	public Texture[] tinkeringTextureCart;
	
	// The probability of guarding
	private int probabilityGuard;
	
	// The probability of patrolling
	private int probabilityPatrol;
	
	// The probability of hunting
	private int probabilityHunt;

	/// <summary>
	/// The inventions under development.
	/// </summary>
	[HideInInspector]
	public List<InventionTypes> developingInventions;
	
	/// <summary>
	/// What is the last selected follower.
	/// </summary>
	public Follower lastSelectedFollower;
	
	/// <summary>
	/// The camp treated icon.
	/// </summary>
	public Texture campTreatedIcon;
	
	/// <summary>
	/// The Camp treating icon.
	/// </summary>
	public Texture campTreatingIcon;
	
	/// <summary>
	/// The camp herb icon.
	/// </summary>
	public Texture campAlchemyIcon;
	
	/// <summary>
	/// The camp contextual icon.
	/// </summary>
	public Texture campContextualIcon;
	
	/// <summary>
	/// The camp crafting icon.
	/// </summary>
	public Texture campCraftingIcon;
	
	/// <summary>
	/// The camp empty icon.
	/// </summary>
	public Texture campEmptyIcon;
	
	/// <summary>
	/// The camp guard icon.
	/// </summary>
	public Texture campGuardIcon;
	
	/// <summary>
	/// The camp hunting icon.
	/// </summary>
	public Texture campHuntingIcon;
	
	/// <summary>
	/// The camp invent icon.
	/// </summary>
	public Texture campInventIcon;
	
	/// <summary>
	/// The camp patrol icon.
	/// </summary>
	public Texture campPatrolIcon;
	
	/// <summary>
	/// The camp preserve icon.
	/// </summary>
	public Texture campPreserveIcon;
	
	/// <summary>
	/// The empty rations icon.
	/// </summary>
	public Texture emptyrationsBulletPoint;
	
	/// <summary>
	/// The one ration icon.
	/// </summary>
	public Texture oneRationBulletPoint;
	
	/// <summary>
	/// The two rations icon.
	/// </summary>
	public Texture twoRationsBulletPoint;
	
	/// <summary>
	/// The one meat icon.
	/// </summary>
	public Texture oneMeatBulletPoint;
	
	/// <summary>
	/// The two meat icon.
	/// </summary>
	public Texture twoMeatBulletPoint;
	
	/// <summary>
	/// The empty rations small icon.
	/// </summary>
	public Texture emptyrationssmallBulletPoint;
	
	/// <summary>
	/// The one ration small icon.
	/// </summary>
	public Texture oneRationsmallBulletPoint;
	
	/// <summary>
	/// The two rations small icon.
	/// </summary>
	public Texture twoRationssmallBulletPoint;
	
	/// <summary>
	/// The one meat small icon.
	/// </summary>
	public Texture oneMeatsmallBulletPoint;
	
	/// <summary>
	/// The two meat small icon.
	/// </summary>
	public Texture twoMeatsmallBulletPoint;
	
	/// <summary>
	/// The actual option.
	/// </summary>
	private CampOptions actualOption;
	
	/// <summary>
	/// The listof followers.
	/// </summary>
	public List<Follower> listofFollowers;
	
	/// <summary>
	/// The icons textures.
	/// </summary>
	private List<Texture> iconsTextures;
	
	/// <summary>
	/// List of probability animation textures
	/// </summary>
	public List<Texture> taskProbabilityAnim;

	// The speed at which we change image for the probability animations
	public float taskGhangeAnimTime = 0.025f;
		
	
	private float animGuardProgress = 0f;

	private float animHuntProgress = 0f;

	private float animPatrolProgress = 0f;

	private float animPreserveProgress = 0f;

	private float animHerbalismProgress = 0f;

	/// <summary>
	/// Index of the guard probability animation, -1 is stopped.
	/// </summary>
	private int animGuardFrame = -1;

	/// <summary>
	/// Index of the hunt probability animation, -1 is stopped.
	/// </summary>
	private int animHuntFrame = -1;

	/// <summary>
	/// Index of the patrol probability animation, -1 is stopped.
	/// </summary>
	private int animPatrolFrame = -1;
	
	/// <summary>
	/// Index of the preserving probability animation, -1 is stopped.
	/// </summary>
	private int animPreserveFrame = -1;

	/// <summary>
	/// Index of the herbalism probability animation, -1 is stopped.
	/// </summary>
	private int animHerbalismFrame = -1;
		
	/// <summary>
	/// The pre preserving value.
	/// </summary>
	private int oldPreserving = 0;

	/// <summary>
	/// The pre herbalism value.
	/// </summary>
	private int oldHerbalism = 0;

	/// <summary>
	/// The male player tiny portrait.
	/// </summary>
	public Texture maleplayertinyPortrait;

	/// <summary>
	/// The female player tiny portrait.
	/// </summary>
	public Texture femaleplayertinyPortrait;

	/// <summary>
	/// The button tap sound.
	/// </summary>
	private AudioClip soundButtonTap;
	
	/// <summary>
	/// Gets the CampingSystemGUI instance.
	/// </summary>
	/// <value>The CampingSystemGUI instance.</value>
	public static CampingSystemGUI Instance
	{
		get
		{
			// The instance is found by the object name "GUICampingSystem" on first use and cached
			// after that.
			if (instance == null)
			{		
				instance = GameObject.Find("GUICampingSystem").GetComponent<CampingSystemGUI>();			
			}		
			return instance;
		}	
	}
	
	/// <summary>
	/// Gets or sets the probability guard.
	/// </summary>
	/// <value>The probability guard.</value>
	public int ProbabilityGuard {
		get {
			return this.probabilityGuard;	
		}
		set {
			probabilityGuard = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the probability patrol.
	/// </summary>
	/// <value>The probability patrol.</value>
	public int ProbabilityPatrol {
		get {
			return this.probabilityPatrol;	
		}
		set {
			probabilityPatrol = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the probability hunt.
	/// </summary>
	/// <value>The probability hunt.</value>
	public int ProbabilityHunt {
		get {
			return this.probabilityHunt;	
		}
		set {
			probabilityHunt = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the guard animation.
	/// </summary>
	/// <value>The guard animation.</value>
	public int AnimGuardFrame {
		get {
			return this.animGuardFrame;	
		}
		set {
			animGuardFrame = value;
		}
	}

	/// <summary>
	/// Gets or sets the hunt animation.
	/// </summary>
	/// <value>The hunt animation.</value>
	public int AnimHuntFrame {
		get {
			return this.animHuntFrame;	
		}
		set {
			animHuntFrame = value;
		}
	}
    
	/// <summary>
	/// Gets or sets the patrol animation.
	/// </summary>
	/// <value>The patrol animation.</value>
	public int AnimPatrolFrame {
		get {
			return this.animPatrolFrame;	
		}
		set {
			animPatrolFrame = value;
		}
	}
    
	/// <summary>
	/// Gets or sets the preserve animation.
	/// </summary>
	/// <value>The preserve animation.</value>
	public int AnimPreserveFrame {
		get {
			return this.animPreserveFrame;	
		}
		set {
			animPreserveFrame = value;
		}
	}

	/// <summary>
	/// Gets or sets the herbalism animation.
	/// </summary>
	/// <value>The herbalism animation.</value>
	public int AnimHerbalismFrame {
		get {
			return this.animHerbalismFrame;	
		}
		set {
			animHerbalismFrame = value;
		}
	}
	
	/// <summary>
	/// Maximum bonus for extra food or assigned food
	/// </summary>
	[HideInInspector]
	public int maxBoostProb = 15;

	/// <summary>
	/// Gets or sets the tinkering skill.
	/// </summary>
	/// <value>The tinkering skill.</value>
	public Tinkering Tinkering {
		get {
			return _tinkering;	
		}
		set {
			_tinkering = value;
		}
	}
	
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="CampingSystemGUI"/> is first time.
	/// </summary>
	/// <value><c>true</c> if first time; otherwise, <c>false</c>.</value>
	public bool FirstTime {
		get {
			return this.firstTime;	
		}
		set {
			firstTime = value;
		}
	}

	/// <summary>
	/// Gets or sets the name of the follower developing the tent.
	/// </summary>
	public string NameTinkeringTent {
		get {
			return this.nameTinkeringTent;
		}
		set {
			nameTinkeringTent = value;
		}
	}

	/// <summary>
	/// Gets or sets the name of the follower developing the pickaxe.
	/// </summary>
	public string NameTinkeringPickaxe {
		get {
			return this.nameTinkeringPickaxe;
		}
		set {
			nameTinkeringPickaxe = value;
		}
	}

	/// <summary>
	/// Gets or sets the name of the follower developing the axe.
	/// </summary>
	public string NameTinkeringAxe {
		get {
			return this.nameTinkeringAxe;
		}
		set {
			nameTinkeringAxe = value;
		}
	}

	/// <summary>
	/// Gets or sets the fatally injured followers.
	/// </summary>
	public List<Follower> FatallyinjuredFollowers {
		get {
			return this.fatallyinjuredFollowers;
		}
		set {
			fatallyinjuredFollowers = value;
		}
	}

	/// <summary>
	/// Gets or sets the name of the follower developing the cart.
	/// </summary>
	public string NameTinkeringCart {
		get {
			return this.nameTinkeringCart;
		}
		set {
			nameTinkeringCart = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether tinkering is disabled.
	/// </summary>
	public bool IsTinkeringDisabled {
		get {
			return this.isTinkeringDisabled;
		}
		set {
			isTinkeringDisabled = value;
		}
	}
		
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake ()
	{
		// Make sure we always clear the tooltip before game starts as per our usual routine to be safe
		tooltipsaved = string.Empty;
		
		// Instantiated in the Awake method to ensure it's available prior to any call to InitPlayerAsFollower
		treatedPatients = new List<Follower>();
		
		// initialise arrays
		tinkeringTextureTent = new Texture[2];
		tinkeringTextureCart = new Texture[2];
		tinkeringTexturePickaxe = new Texture[2];
		tinkeringTextureAxe = new Texture[2];
		
		// initialise scroll list of followers
		scrollviewposition = Vector2.zero;
		scrollviewposition2 = Vector2.zero;
				
		// Get the style library instance for panel button style
		guiStyleLib = GUIStyleLibrary.Instance;
		
		fatallyinjuredFollowers = new List<Follower>();
		inventionIconsStyle = new GUIStyle();
		
		// A list of all of the inventions we are actively developing. Used to
		// resume invention development if the player deselects it then selects it again
		developingInventions = new List<InventionTypes>();
		
		// Every animation starts at -1, stopped, so Update and OnGUI draw nothing until a value
		// changes.
		animGuardFrame = -1;
		animHuntFrame = -1;
		animPatrolFrame = -1;
		animPreserveFrame = -1;
		animHerbalismFrame = -1;
	}

	/// <summary>
	/// Inits and setup crucial variables that require other objects to be active
	/// </summary>
	public void Init()
	{
		_rations = new Rations();
		_tinkering = new Tinkering();
		
		doctorsGrayedOut = new List<Follower>();
		
		listAssignedDoctors = new List<Follower>();
			
		tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();
		_playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		
		doctors = new List<Follower>();
		
		titleRations = new GUIContent("Rations");

		//get followers which are neither dead nor absent
		listofFollowers = _playerInfo.GetFollowersNonDeadOrAbsent();

		var rankComparer = new RankComparer();
		listofFollowers.Sort(rankComparer);

		itemsButtonStyle = new GUIStyle();

		if (GameObject.FindGameObjectWithTag("MainCamera") != null)
		{
			camera = GameObject.FindGameObjectWithTag("MainCamera");
		}
		else
		{
			camera = GameObject.Find("Camera");
		}

		soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
		soundButtonTap = GUIStyleLibrary.Instance.soundButtonTap;
		
		tooltipsbase = new Tooltips();
		injuriesManager = new InjuriesManager();

		guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();
		dialogui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();

		// Load the default button styles
		buttonGUIstyle = dialogui.buttonGUIstyle;
		trimBottomMiddle = dialogui.trimBottomMiddle;
		trimBottomLeft = dialogui.trimBottomLeft;
		trimBottomRight = dialogui.trimBottomRight;
		trimTopMiddle = dialogui.trimTopMiddle;
		trimTopLeft = dialogui.trimTopLeft;
		trimTopRight = dialogui.trimTopRight;
		buttonGreyedGUIstyle = dialogui.buttonGreyedGUIstyle;
		
		heightpercentage = dialogui.heightpercentage;
		heightfromtop = dialogui.heightfromtop;
		texturesize = dialogui.texturesize;
		centertexturesize = dialogui.centertexturesize;
		ratioHeight = dialogui.ratioHeight;
		ratioWidth = dialogui.ratioWidth;
		GenericIcon = dialogui.GenericIcon;
		SoldierIcon = dialogui.SoldierIcon;
		HunterIcon = dialogui.HunterIcon;
		ScholarIcon = dialogui.ScholarIcon;
		DoctorIcon = dialogui.DoctorIcon;
		ScoutIcon = dialogui.ScoutIcon;
		AmazonIconSmall = dialogui.AmazonIconSmall;
		ShamanIconSmall = dialogui.ShamanIconSmall;
		TrapperIconSmall = dialogui.TrapperIconSmall;
		WarriorIconSmall = dialogui.WarriorIconSmall;
		ChampionIconSmall = dialogui.ChampionIconSmall;
		CivilianIconSmall = dialogui.CivilianIconSmall;
		SoldierIconSmall = dialogui.SoldierIconSmall;
		HunterIconSmall = dialogui.HunterIconSmall;
		ScholarIconSmall = dialogui.ScholarIconSmall;
		DoctorIconSmall = dialogui.DoctorIconSmall;
		ScoutIconSmall = dialogui.ScoutIconSmall;
		SmallIconFrame = dialogui.SmallIconFrame;
				
		smalliconsTypeDict = new Dictionary<FollowerType, Texture>();
		smalliconsTypeDict.Add(FollowerType.Amazon, this.AmazonIconSmall);
		smalliconsTypeDict.Add(FollowerType.Shaman, this.ShamanIconSmall);
		smalliconsTypeDict.Add(FollowerType.Trapper, this.TrapperIconSmall);
		smalliconsTypeDict.Add(FollowerType.Warrior, this.WarriorIconSmall);
		smalliconsTypeDict.Add(FollowerType.Champion, this.ChampionIconSmall);
		smalliconsTypeDict.Add(FollowerType.Civilian, this.CivilianIconSmall);
		smalliconsTypeDict.Add(FollowerType.Soldier, this.SoldierIconSmall);
		smalliconsTypeDict.Add(FollowerType.Hunter, this.HunterIconSmall);
		smalliconsTypeDict.Add(FollowerType.Scholar, this.ScholarIconSmall);
		smalliconsTypeDict.Add(FollowerType.Doctor, this.DoctorIconSmall);
		smalliconsTypeDict.Add(FollowerType.Scout, this.ScoutIconSmall);
		
		RankRecruitIconSmall = dialogui.RankRecruitIconSmall;
		RankManAtArmsIconSmall = dialogui.RankManAtArmsIconSmall;
		RankVeteranIconSmall = dialogui.RankVeteranIconSmall;
		RankSergeantIconSmall = dialogui.RankSergeantIconSmall;
		RankLieutenantIconSmall = dialogui.RankLieutenantIconSmall;
		
		smalliconsRankDict = new Dictionary<FollowerRank, Texture>();
		smalliconsRankDict.Add(FollowerRank.Lieutenant, this.RankLieutenantIconSmall);
		smalliconsRankDict.Add(FollowerRank.ManAtArms, this.RankManAtArmsIconSmall);
		smalliconsRankDict.Add(FollowerRank.Recruit, this.RankRecruitIconSmall);
		smalliconsRankDict.Add(FollowerRank.Sergeant, this.RankSergeantIconSmall);
		smalliconsRankDict.Add(FollowerRank.Veteran, this.RankVeteranIconSmall);
		
		smallTayanna = dialogui.smallTayanna;
		smallAnacoana = dialogui.smallAnacoana;
		smallCacama = dialogui.smallCacama;
		smallMaleWarrior = dialogui.smallMaleWarrior;
		smallMaleShaman = dialogui.smallMaleShaman;
		smallFemaleDoctor = dialogui.smallFemaleDoctor;
		smallMaleDoctor = dialogui.smallMaleDoctor;
		smallFemaleHunter = dialogui.smallFemaleHunter;
		smallMaleHunter = dialogui.smallMaleHunter;
		smallFemaleScholar = dialogui.smallFemaleScholar;
		smallMaleScholar = dialogui.smallMaleScholar;
		smallFemaleScout = dialogui.smallFemaleScout;
		smallMaleScout = dialogui.smallMaleScout;
		smallFemaleSoldier = dialogui.smallFemaleSoldier;
		smallMaleSoldier = dialogui.smallMaleSoldier;
		portraitsDictionary = dialogui.portraitsDictionary;

	
		infoStyle = GUIStyleLibrary.Instance.headline14Style;
		nameStyle = GUIStyleLibrary.Instance.headline16Style;
		headlineStyle = GUIStyleLibrary.Instance.headline18Style;
		iconNumbersStyle = GUIStyleLibrary.Instance.headline28SerifStyle;
		portraitButtonstyle = GUIStyleLibrary.Instance.portraitButtonTinyStyle;
			
		subMenuInfo = new GUIStyle(tabGUIStyleNormal);
		subMenuInfo.fontSize = 16;
		subMenuInfo.normal.background = null;
		subMenuInfo.hover.background = null;
			
		subMenuInfoNumber = new GUIStyle(tabGUIStyleActive);
		subMenuInfoNumber.fontSize = 20;
		subMenuInfoNumber.normal.background = null;
		subMenuInfoNumber.hover.background = null;
		
		textStyle = GUIStyleLibrary.Instance.headline14Style;
		numbersStyleRequierements = GUIStyleLibrary.Instance.headline14Style;
		textLargeStyle = GUIStyleLibrary.Instance.headline18Style;
		headerStyle = GUIStyleLibrary.Instance.headline28SerifStyle;
		portraitButtonStyle = GUIStyleLibrary.Instance.portraitButtonSmallStyle;
		
		ChoiceGenericIcon = dialogui.ChoiceGenericIcon;
		confirmGUI = dialogui.confirmGUI;
		
		// The order must match rationsLabel and the food index chosen in DrawPortraits: none, 1
		// ration, 1 meat, 2 rations, 2 meat.
		this.iconsRations = new Texture[] {
			this.emptyrationsBulletPoint,
			this.oneRationBulletPoint,
			this.oneMeatBulletPoint,
			this.twoRationsBulletPoint,
			this.twoMeatBulletPoint,
		};
		this.iconsRationsSmall = new Texture[] {
			this.emptyrationssmallBulletPoint,
			this.oneRationsmallBulletPoint,
			this.oneMeatsmallBulletPoint,
			this.twoRationssmallBulletPoint,
			this.twoMeatsmallBulletPoint
		}; 
		
		this._campingResultsManager = new CampingResultsManager();
		this._treatment = new Treatment();
		this._tasks = new Tasks(); // Initialise the task object
		
		// init the player separately as they are not contained in the follower array
		this.InitPlayerAsFollower();
	}
	
	/// <summary>
	/// Inits the player as follower.
	/// </summary>
	public void InitPlayerAsFollower()
	{
		// Initialise our player instance
		if (this.actualPlayer == null)
		{
			List<FollowerTraits> traits = new List<FollowerTraits>();
			List<string> items = new List<string>();

			this.actualPlayer = new Follower(
				PlayerInfo.instance.playerNameGiven,
				PlayerInfo.instance.playerNameFamily,
				"maleportraittiny",
				((PlayerInfo.instance.gender == PlayerInfo.playerGender.Male) ? FollowerGender.Male : FollowerGender.Female), // switch male and female since portraits are reversed
				FollowerType.Player, // type
				Ethnicity.Spanish, // ethnicity
				traits, // traits
				items, // items
				0, // injury level
				" ", // injury desc
				0, // days wounded
				0, // followerMorale
				" ", // morale desc
				string.Empty,
				true);
				
			
			this.ReCalculateVariables();
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
	}
	
	/// <summary>
	/// Handles the displayed tab in the rght hand menu.
	/// </summary>
	/// <param name='option'>
	/// Option.
	/// </param>
	private void SwitchOption (CampOptions option)
	{
	    // The tab index follows the buttonLabel order Tasks, Rations, Tinker, Treatment.
	    // CampOptions is ordered differently, so Tinker is 2 and Rations is 1.
	    switch (option) {
	    case CampOptions.Tasks:
            GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CampingTutorialTasks);
	        activeTab = 0;
	        break;
	
	    case CampOptions.Tinker:
            // The tinkering tutorial is not queued while tinkering is disabled, but the tab index
            // is still set.
            if (!this.isTinkeringDisabled)
            {
                GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CampingTutorialTinkering);
            }
	        activeTab = 2;
	        break;
	
	    case CampOptions.Rations:
            GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CampingTutorialRations);
	        activeTab = 1;
	        break;

	    case CampOptions.Treatment:
            GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CampingTutorialTreatment);
	        activeTab = 3;
	        break;
	    }
	
	    this.actualOption = option;
	}
	
	/// <summary>
	/// The islocked, if set to true, the player can only camp
	/// </summary>
	public bool islocked;
	
	/// <summary>
	/// The debug messages.
	/// </summary>
	public bool debugMessages;
	
	public int attribXOffset;
	
	public int attribYOffset = 5;
	
	/// <summary>
	/// The vertical position offset.
	/// </summary>
	public int vertPosOffset = 16;
	
	/// <summary>
	/// The icontop offset.
	/// </summary>
	public int icontopOffset = 5;
	
	/// <summary>
	/// The selection frame left point displacement
	/// </summary>
	public int selectedFollIconLoffset = 35;
	
	/// <summary>
	/// The horizontal col offset.
	/// </summary>
	public int horizontalColOffset = 15;
	
	/// <summary>
	/// The portraiits available.
	/// </summary>
	public PortraitResolution portraitResolution;

	/// <summary>
	/// The tooltips base.
	/// </summary>
	private Tooltips tooltipsbase;
		
	/// <summary>
	/// The offset Y properties label.
	/// </summary>
	public int offsetYPropertiesLabel = 7;
	
	/// <summary>
	/// The _player info left offset.
	/// </summary>
	public int _playerInfoLeftOffset = -20;
	
	/// <summary>
	/// The margin Y properties.
	/// </summary>
	public int marginYProperties = 5;
	
	/// <summary>
	/// The RIGH x attr numbers offset.
	/// </summary>
	public int righXAttrNumbersOffset = 45;
	
	/// <summary>
	/// The tasks icon X offset.
	/// </summary>
	public int tasksOffsetX = 20;
		
	/// <summary>
	/// The tasks Y offset.
	/// </summary>
	public int tasksYOffset = 5;
	
	/// <summary>
	/// The tasks text Y offset.
	/// </summary>
	public int tasksTextYOffset = 35;
	
	/// <summary>
	/// The attrib numbers Y offset.
	/// </summary>
	public int attribnumbersYOffset = 10;
	
	/// <summary>
	/// The tinker icons offset.
	/// </summary>
	public int offsetTinkerIcons = 20;
	
	/// <summary>
	/// The attribnumbers divsion offset.
	/// </summary>
	public int attribnumbersDivsionOffset = 2;
	
	/// <summary>
	/// The off set requierements ext x.
	/// </summary>
	public int offsetXRequierements = 40;

	/// <summary>
	/// The rations labels.
	/// </summary>
	private string[] rationsLabel = new string[] {
		"Nothing",
		"1 ration",
		"1 meat",
		"2 rations",
		"2 meat"
	};
	
	/// <summary>
	/// The left side offset of the portrait biography.
	/// </summary>
	public int leftSideOffsetPortrBio = 12;
	
	/// <summary>
	/// The arrowsOffsetX.
	/// </summary>
	public int tinkerarrowsOffsetX = 20;
	
	/// <summary>
	/// The off set x stats.
	/// </summary>
	public int offsetXStats = 30;
	
	/// <summary>
	/// The tooltiptext.
	/// </summary>
	private string tooltiptext = string.Empty;
	
	/// <summary>
	/// The first time.
	/// </summary>
	private bool firstTime = true;
	
	/// <summary>
	/// The pop up message.
	/// </summary>
	public GameObject popupMessage;
	
	/// <summary>
	/// The treated patients.
	/// </summary>
	public List<Follower> treatedPatients;
	
	/// <summary>
	/// The button state.
	/// </summary>
	private string buttonState = "Assign";
	
	/// <summary>
	/// The margin doctor info Y.
	/// </summary>
	public int marginDoctorInfoY = 5;
	
	/// <summary>
	/// The alpha fade value.
	/// </summary>
	private float alphaFadeValue = 1.0f;
		
	/// <summary>
	/// The fade in time.
	/// </summary>
	private float fadeInTime = 2.0f;
	
	/// <summary>
	/// The name tinkering tent.
	/// </summary>
	private string nameTinkeringTent;
	
	/// <summary>
	/// The name tinkering pickaxe.
	/// </summary>
	private string nameTinkeringPickaxe;
	
	/// <summary>
	/// The name tinkering axe.
	/// </summary>
	private string nameTinkeringAxe;
	
	/// <summary>
	/// The name tinkering cart.
	/// </summary>
	private string nameTinkeringCart;
	
	/// <summary>
	/// The button label.
	/// </summary>
	private string[] buttonLabel = new string[] {
		"Tasks",
		"Rations",
		"Tinker",
		"Treatment"
	};
	
	/// <summary>
	/// The active tab.
	/// </summary>
	private int activeTab = -1;
		
	/// <summary>
	/// The sort list.
	/// </summary>
	private bool sortList;
	
	/// <summary>
	/// The fatallyinjured followers.
	/// </summary>
	private List<Follower> fatallyinjuredFollowers;
	
	/// <summary>
	/// The index of the sort.
	/// </summary>
	private int sortIndex = 0;
	
	/// <summary>
	/// The offset arrow sort.
	/// </summary>
	public int offsetArrowSort = 0;
	
	/// <summary>
	/// The name of the button sorts.
	/// </summary>
	private string[] sortButtons = {
		"Type",
		"Rank",
		"Condition",
		"Name" ,
		"Tasks"
	};
	
	/// <summary>
	/// The change sort order.
	/// </summary>
	private bool changeSortOrder = false;
	
	/// <summary>
	/// The icons rations.
	/// </summary>
	public Texture[] iconsRations;
	
	/// <summary>
	/// The icons rations small.
	/// </summary>
	public Texture[] iconsRationsSmall;
	
	/// <summary>
	/// The sub menu info.
	/// </summary>
	GUIStyle subMenuInfo;
	
	/// <summary>
	/// The sub menu info number.
	/// </summary>
	GUIStyle subMenuInfoNumber;
	
	/// <summary>
	/// The min max list.
	/// </summary>
	[HideInInspector]
	public List<int> minMaxList = new List<int>();
	
	/// <summary>
	/// The xposition skills offset.
	/// </summary>
	public int xposSkillsOffset = 0;
			
	/// <summary>
	/// The _campaign results manager.
	/// </summary>
	private CampingResultsManager _campingResultsManager;
	
	/// <summary>
	/// The last index of the selected follower.
	/// </summary>
	private int lastSelectedFollowerIndex;
	
	/// <summary>
	/// The is tinkering disabled.
	/// </summary>
	private bool isTinkeringDisabled = false;
	
	/// <summary>
	/// The _treatment.
	/// </summary>
	private Treatment _treatment;
	
	/// <summary>
	/// The _tasks.
	/// </summary>
	private Tasks _tasks;

	/// <summary>
	/// The _rations.
	/// </summary>
	private Rations _rations;
	
	/// <summary>
	/// The title rations.
	/// </summary>
	private GUIContent titleRations;
	
	/// <summary>
	/// The _tinkering.
	/// </summary>
	private Tinkering _tinkering;

	/// <summary>
	/// The dialogui.
	/// </summary>
	private DialogGUI dialogui;	

	/// <summary>
	/// The rnadomfloat.
	/// </summary>
	private float rnadomfloat = 0.0f;

	/// <summary>
	/// The fadeout alpha values.
	/// </summary>
	private List<float> fadeoutAlphaValues;
	
	/// <summary>
	/// The smalliconstype dictionary.
	/// </summary>
	public Dictionary<FollowerType, Texture> smalliconsTypeDict;
	
	/// <summary>
	/// The smalliconsrank dictionary.
	/// </summary>
	public Dictionary<FollowerRank, Texture> smalliconsRankDict;
	
	/// <summary>
	/// The tab GU istyle normal.
	/// </summary>
	public GUIStyle tabGUIStyleNormal;

	/// <summary>
	/// The tab GU istyle active.
	/// </summary>
	public GUIStyle tabGUIStyleActive;

	/// <summary>
	/// The max resources needed.
	/// </summary>
	private const int maxResourcesNeeded = 4;

	/// <summary>
	/// The info style.
	/// </summary>
	[HideInInspector]
	public GUIStyle infoStyle;
	
	/// <summary>
	/// The name style.
	/// </summary>
	[HideInInspector]
	public GUIStyle nameStyle;
	
	/// <summary>
	/// The headline style.
	/// </summary>
	[HideInInspector]
	public GUIStyle headlineStyle;

	/// <summary>
	/// The icon numbers style.
	/// </summary>
	private GUIStyle iconNumbersStyle;

	/// <summary>
	/// The numbers style requierements.
	/// </summary>
	[HideInInspector]
	public GUIStyle numbersStyleRequierements;
	
	/// <summary>
	/// The portraitbutton style.
	/// </summary>
	[HideInInspector]
	public GUIStyle portraitButtonstyle;

	/// <summary>
	/// The icon doctor assigned.
	/// </summary>
	public Texture iconDoctorAssigned;
	
	/// <summary>
	/// The info height, can now be set by the GUI
	/// </summary>
	public int patientInfoHeight;
	
	/// <summary>
	/// The info height left.
	/// </summary>
	public int patientInfoHeightLeft;
	
	/// <summary>
	/// The left position info patient.
	/// </summary>
	public int leftPosInfoPatient;
	
	/// <summary>
	/// The listofPatients.
	/// </summary>
	private List<Follower> listofPatients;

	/// <summary>
	/// The text style.
	/// </summary>
	[HideInInspector]
	public GUIStyle textStyle;

	/// <summary>
	/// The text large style.
	/// </summary>
	[HideInInspector]
	public GUIStyle textLargeStyle;

	/// <summary>
	/// The header style.
	/// </summary>
	[HideInInspector]
	public GUIStyle headerStyle;

	/// <summary>
	/// The portrait button style.
	/// </summary>
	private GUIStyle portraitButtonStyle;

	/// <summary>
	/// The total medicine cost.
	/// </summary>
	private int totalMedicineCost;

	/// <summary>
	/// The GUI style library.
	/// </summary>
	private GUIStyleLibrary guiStyleLib;

	/// <summary>
	/// The items button style.
	/// </summary>
	[HideInInspector]
	public GUIStyle itemsButtonStyle;

	/// <summary>
	/// The injuries manager.
	/// </summary>
	private InjuriesManager injuriesManager;

	/// <summary>
	/// The invention icons style.
	/// </summary>
	[HideInInspector]
	public GUIStyle inventionIconsStyle;

	/// <summary>
	/// The asssigned doctors.
	/// </summary>
	public List<Follower> listAssignedDoctors;

	/// <summary>
	/// The doctors to fadeout.
	/// </summary>
	public List<Follower> doctorsGrayedOut;

	/// <summary>
	/// The switch sub menu invention.
	/// </summary>
	private int switchSubMenuInvention = 0;

	/// <summary>
	/// The doctors.
	/// </summary>
	public List<Follower> doctors;

	/// <summary>
	/// The actual player.
	/// </summary>
	public Follower actualPlayer;

	/// <summary>
	/// Clamps the window values and advances the probability animations
	/// </summary>
	private void Update ()
	{
		// make sure our values are actually clamped to 100%, they should never exceed
		// but a Unty Slider can return a value greater than 1.0f which places the window offscreen
		// so we are safeguarding against that
		this.heightfromtop = Mathf.Clamp(this.heightfromtop, 0.00f, 1.0f);
		// Both window ratios are clamped to 0..1 every frame, so a value out of range never
		// persists past one Update.
		this.heightpercentage = Mathf.Clamp(this.heightpercentage, 0.00f, 1.0f);
		
		// Call our task update to proces the task list
		_tasks.TaskUpdate();
		
		// A frame value of -1 means stopped. Setting it to 0 elsewhere starts the animation. The
		// frame advances once every taskGhangeAnimTime seconds and stops after the last texture.
		if (animGuardFrame != -1)
		{
			// On the step that advances, the frame time is not added. Each frame therefore lasts
			// at least taskGhangeAnimTime plus one Update; 20 textures at 0.025 s run about 0.5 s
			// or more.
			if (animGuardProgress >= taskGhangeAnimTime)
			{
				animGuardFrame++;
				if (animGuardFrame >= taskProbabilityAnim.Count)
				{
					animGuardFrame = -1;
				}
				animGuardProgress = 0f;
			}
			else
			{
				animGuardProgress += Time.deltaTime;	
			}
		}
		if (animHuntFrame != -1)
		{
			if (animHuntProgress >= taskGhangeAnimTime)
			{
				animHuntFrame++;
				if (animHuntFrame >= taskProbabilityAnim.Count)
				{
					animHuntFrame = -1;
				}
				animHuntProgress = 0f;
			}
			else
			{
				animHuntProgress += Time.deltaTime;	
			}
		}
		if (animPatrolFrame != -1)
		{
			if (animPatrolProgress >= taskGhangeAnimTime)
			{
				animPatrolFrame++;
				if (animPatrolFrame >= taskProbabilityAnim.Count)
				{
					animPatrolFrame = -1;
				}
				animPatrolProgress = 0f;
			}
			else
			{
				animPatrolProgress += Time.deltaTime;	
			}
		}
		if (animPreserveFrame != -1)
		{
			if (animPreserveProgress >= taskGhangeAnimTime)
			{
				animPreserveFrame++;
				if (animPreserveFrame >= taskProbabilityAnim.Count)
				{
					animPreserveFrame = -1;
				}
				animPreserveProgress = 0f;
			}
			else
			{
				animPreserveProgress += Time.deltaTime;	
			}
		}
		if (animHerbalismFrame != -1)
		{
			if (animHerbalismProgress >= taskGhangeAnimTime)
			{
				animHerbalismFrame++;
				if (animHerbalismFrame >= taskProbabilityAnim.Count)
				{
					animHerbalismFrame = -1;
				}
				animHerbalismProgress = 0f;
			}
			else
			{
				animHerbalismProgress += Time.deltaTime;	
			}
		}
	}
	
	/// <summary>
	/// Gets the rations consumed.
	/// </summary>
	/// <returns>The rations consumed.</returns>
	public int GetRationsConsumed ()
	{
		// Every listed follower's rations are counted, whatever their state.
		int total = 0;
		
		foreach (Follower follower in this.listofFollowers)
		{
			total += follower.RationsAssigned;	
		}
		
		return total;
	}
	
	/// <summary>
	/// Gets the meat consumed.
	/// </summary>
	/// <returns>The meat consumed</returns>
	public int GetMeatConsumed ()
	{	
		int total = 0;
		
		foreach (Follower follower in this.listofFollowers)
		{
			total += follower.MeatAssigned;	
		}
		
		return total;	
	}
	
	/// <summary>
	/// Raises the GU event.
	/// </summary>
	private void OnGUI()
	{
		// Make sure we have a valid language handler
		if(_languageHandler == null)
		{
			// The first pass only looks up the language handler and draws nothing. Drawing starts
			// on the next OnGUI call.
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
			return; // skip running this frame
		}
		
		// Make sure we have instantiated and populated our followers list, if not skip
		// this can occur during initialisation and we need to skip the OnGui for this to prevent errors.
		if(listofFollowers == null)
		{
			return;	
		}

		GUI.depth = DialogGUI.dialogGUIDepth;
		
		// Always set our tooltip to null, it'll get populated by anyone wanting to use a tooltip
		// and cleared until the next OnGui execution
		tooltiptext = string.Empty;
	
		// If we dont have the player, try and find it
		if (_playerInfo == null)
		{
			this._playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		}
		
			// set the tasks pane to be the initial value to display on the right pane
		    if (activeTab == -1)
		    {
		        this.SwitchOption(CampOptions.Tasks);
		    }
		    
		    // Force all of our guis to use the same skin
			GUI.skin = dialogui.guiSkin;
			int portraitWidth = (portraitResolution == PortraitResolution.Small) ? this.smallPortraitWidth : this.tinyPortraitWidth;
			int portraitHeight = (portraitResolution == PortraitResolution.Small) ? this.smallPortraitHeight : this.tinyPortraitHeight;
			
			Vector2 resolution = guidrawer.DisplayWindow(true);
			int width = (int)resolution.x;
			int height = (int)resolution.y;
			int leftpagewidth = width / 2;
			int pageheight = height;
			GUI.BeginGroup(new Rect(0, 0, leftpagewidth, pageheight));
	
			int columns = 1;
				
			GUIStyle fontstyle = this.textStyle;
			// The scroll content height is rows * (portrait height + 4 top margins +
			// vertPosOffset), plus margins. With 10 followers in 1 column, Ceiling(10/1) = 10
			// rows.
			int scrollableheight = marginleft5 + (int)((Math.Ceiling((double)listofFollowers.Count/(double)columns) * (portraitHeight + ((4 * margintop5) + this.vertPosOffset))) +
				4* margintop5);
			int scrollablewidth = leftpagewidth - this.scrollBarOffset;
			
			// Main leftpanel
			GUI.skin = this.guiSkin;
			int firstCollOffset_x = marginleft5;
						
			// Each sort key gets an equal slice of the left page, minus the offset of the right
			// page.
			int horizontalspacing = (leftpagewidth - this.rightPageLeftOffset) / this.sortButtons.Length;
			string sortbuttonString = string.Empty;
			int tempMargin = 2 * margintop5;
			
			Rect pf = new Rect(0, tempMargin + (nameStyle.CalcSize(new GUIContent(this.sortButtons[this.sortIndex])).y/2) - (this.guiStyleLib.buttonArrowLeftStyle.normal.background.height/2), this.guiStyleLib.buttonArrowLeftStyle.normal.background.width, this.guiStyleLib.buttonArrowLeftStyle.normal.background.height);
				Rect s = new Rect(nameStyle.CalcSize(new GUIContent("Condition")).x + (3* marginleft5) + this.guiStyleLib.arrowSortDown.width + this.offsetArrowSort, tempMargin + (nameStyle.CalcSize(new GUIContent(this.sortButtons[this.sortIndex])).y/2) - (this.guiStyleLib.buttonArrowLeftStyle.normal.background.height/2), this.guiStyleLib.buttonArrowLeftStyle.normal.background.width, this.guiStyleLib.buttonArrowLeftStyle.normal.background.height);
						
			if (GUI.Button(s, string.Empty, this.guiStyleLib.buttonArrowRightStyle))
			{
				this.sortList = true;
				this.sortIndex ++;
				// The right arrow wraps from the last sort key back to 0: with 5 keys, 4 goes to
				// 0.
				this.sortIndex = this.sortIndex % this.sortButtons.Length;
			}
						
			if (GUI.Button(pf, string.Empty, this.guiStyleLib.buttonArrowLeftStyle))
			{
				this.sortList = true;
				this.sortIndex --;
				// The left arrow wraps from 0 to Length - 1. After that the modulo leaves the
				// index in range unchanged.
				if (this.sortIndex < 0)
				{
					this.sortIndex = this.sortButtons.Length - 1;
				}
				this.sortIndex = this.sortIndex % this.sortButtons.Length;
			}
				
			Rect rr = new Rect(((this.guiStyleLib.buttonArrowLeftStyle.normal.background.width + nameStyle.CalcSize(new GUIContent("Condition")).x + ((2 * marginleft5) + this.guiStyleLib.arrowSortDown.width + this.offsetArrowSort))/2) - ((nameStyle.CalcSize(new GUIContent(this.sortButtons[this.sortIndex])).x + marginleft5 + this.guiStyleLib.arrowSortDown.width)/2), tempMargin, nameStyle.CalcSize(new GUIContent(this.sortButtons[this.sortIndex])).x + marginleft5 + this.guiStyleLib.arrowSortDown.width, nameStyle.CalcSize(new GUIContent(this.sortButtons[this.sortIndex])).y);
			Color tempcolor = GUI.color;
				
			if (rr.Contains(Event.current.mousePosition))
			{
				GUI.color = this.guiStyleLib.TextColorYellow;
				
				// Clicking the sort label flips ascending and descending order and forces a
				// re-sort on this pass.
				if (Event.current.type == EventType.MouseUp)
				{
					this.changeSortOrder = !this.changeSortOrder;
					this.sortList = true;
				}
			}
				
			sortbuttonString = this._languageHandler.ShowTranslation(this.sortButtons[this.sortIndex], LanguagesSupported.en);
			GUI.Label(rr, sortbuttonString, nameStyle);
				
			GUI.color = tempcolor;
			
			if (!this.changeSortOrder)
			{
				GUI.DrawTexture(new Rect(rr.xMax - marginleft5, tempMargin + nameStyle.CalcSize(new GUIContent(sortbuttonString)).y / 2 - this.guiStyleLib.arrowSortDown.height / 2, this.guiStyleLib.arrowSortDown.width, this.guiStyleLib.arrowSortDown.height), this.guiStyleLib.arrowSortDown);
			} else
			{
				GUI.DrawTexture(new Rect(rr.xMax - marginleft5, tempMargin + nameStyle.CalcSize(new GUIContent(sortbuttonString)).y / 2 - this.guiStyleLib.arrowSortDown.height / 2, this.guiStyleLib.arrowSortDown.width, this.guiStyleLib.arrowSortDown.height), this.guiStyleLib.arrowSortUp);
			}
	
			switch (this.sortButtons[this.sortIndex])	
			{
				case "Name":
					// The comparer sort runs only when sortList was raised by a sort control or by
					// ReCalculateVariables, and so does the reversal for the descending order. The flag is lowered right after the switch.
					if (this.sortList)
					{
						NameComparer nc = new NameComparer();
						this.listofFollowers.Sort(nc);
					}
					
					if (this.sortList && this.changeSortOrder)
					{
						this.listofFollowers.Reverse();
					}
					break;
				case "Tasks":
					if (this.sortList)
					{
						Debug.Log("Tasks sorting");
						TasksComparer tc = new TasksComparer();
						this.listofFollowers.Sort(tc);
					}
					
					if (this.sortList && this.changeSortOrder)
					{
						this.listofFollowers.Reverse();
					}
					break;
				case "Condition":
					if (this.sortList)
					{
						ConditionComparer cc = new ConditionComparer();
						this.listofFollowers.Sort(cc);	
					}
						
					if (this.sortList && this.changeSortOrder)
					{
						this.listofFollowers.Reverse();
					}
					break;
				case "Rank":
					if (this.sortList)
					{
						RankComparer rc = new RankComparer();
						this.listofFollowers.Sort(rc);
					}
						
					if (this.sortList && this.changeSortOrder)
					{
						this.listofFollowers.Reverse();
					}
					break;
				case "Type":
					if (this.sortList)
					{
						TypeComparer rc = new TypeComparer();
						this.listofFollowers.Sort(rc);
					}
					
					if (this.sortList && this.changeSortOrder)
					{
						this.listofFollowers.Reverse();
					}
					break;
			}
			
			if (this.sortList )
			{
				this.sortList = false;
			}
	
			//Set top follower as lastSelectedFollower
			if (this.lastSelectedFollower == null)
			{
				// When nothing is selected, the top follower becomes the selection. The tabs below
				// read lastSelectedFollower, so this needs a non-empty listofFollowers.
				this.lastSelectedFollowerIndex = 0;
				this.lastSelectedFollower = this.listofFollowers[this.lastSelectedFollowerIndex];
			}
		
			Rect autoCampRect = new Rect(s.xMax, (pf.yMax/2) - (this.guiStyleLib.toggleOnStyle.normal.background.height/2), this.guiStyleLib.toggleOnStyle.normal.background.width, this.guiStyleLib.toggleOnStyle.normal.background.height);
				
			if (GamePlay.instance.AutoCampActivated)
			{
				if (GUI.Button(autoCampRect, string.Empty, this.guiStyleLib.toggleOnStyle))
				{
					GamePlay.instance.AutoCampActivated = false;
				}
			} else if (GUI.Button(autoCampRect, string.Empty, this.guiStyleLib.toggleOffStyle))
			{
				GamePlay.instance.AutoCampActivated = true;	
			}
				
			var tempstring = this._languageHandler.ShowTranslation("AutoCamp", LanguagesSupported.en);
			GUI.Label(new Rect(autoCampRect.xMax, pf.yMax/2 - nameStyle.CalcSize(new GUIContent(tempstring)).y/2, nameStyle.CalcSize(new GUIContent(tempstring)).x, nameStyle.CalcSize(new GUIContent(tempstring)).y), tempstring, nameStyle);
				
			if (GUI.Button(new Rect((leftpagewidth - this.tasksOffsetX) + this.campEmptyIcon.width / 2 - this.buttonGUIstyle.fixedWidth/2,
				((pf.yMax / 2 - 0.5f * this.buttonGUIstyle.fixedHeight)), this.buttonGUIstyle.fixedWidth, this.buttonGUIstyle.fixedHeight), this._languageHandler.ShowTranslation("Clear All", LanguagesSupported.en), this.buttonGUIstyle))
			{
				// The Unselect helpers all act on lastSelectedFollower, so each follower is made
				// the selection in turn before clearing it.
				foreach (Follower follower in listofFollowers)
				{
					this.lastSelectedFollower = follower;
					UnselectPreviousCraftTask();
					UnselectPreviousPostTask();
					UnselectPreviousTreatmentTask();
					UnassignInventionDevelopment();
					follower.taskAssigned = Task.None;
					follower.CurrentAction = Actions.None;
					follower.CurrentinventionAssigned = InventionTypes.None;
					follower.contextualTaskAssigned = string.Empty;
				}
						
				// The selection is restored by index. After a re-sort the index may point at a
				// different follower than before Clear All.
				this.lastSelectedFollower = this.listofFollowers[this.lastSelectedFollowerIndex];
				
				// Used to fadein any changes to the probability
				int oldGuard = this.ProbabilityGuard;
				int oldPatrol = this.ProbabilityPatrol;
				int oldHunt = this.ProbabilityHunt;
				
				// The probabilities are recalculated the same way as in UpdateProbabilities, so
				// the bottom bar animates when clearing tasks changes an odds value.
				this.ProbabilityGuard = this._tasks.GetSkillCheckProbability(GamePlay.instance.WorldareaInfo[this._playerInfo.CurrentWorldArea].guard, this.GetGuardStats());
				this.ProbabilityPatrol = this._tasks.GetSkillCheckProbability(GamePlay.instance.WorldareaInfo[this._playerInfo.CurrentWorldArea].patrol, this.GetPatrolStats());
				this.ProbabilityHunt = this._tasks.GetSkillCheckProbability(GamePlay.instance.WorldareaInfo[this._playerInfo.CurrentWorldArea].hunt, this.GetHuntingStats());
				
				// Play our probability change animation
				if (ProbabilityGuard != oldGuard)
				{
					animGuardFrame = 0;
				}
				if (ProbabilityPatrol != oldPatrol)
				{
					animPatrolFrame = 0;
				}
				if (ProbabilityHunt != oldHunt)
				{
					animHuntFrame = 0;
				}
			}

			tempMargin += (int)nameStyle.CalcSize(new GUIContent(this.sortButtons[this.sortIndex])).y + 3*margintop5;
			DrawTrimLine(leftpagewidth, tempMargin, DialogGUI.TrimBarDirection.Down, 5);
			
			this.scrollviewposition = GUI.BeginScrollView(new Rect(0, tempMargin + 2, scrollablewidth + 30, height - this.patientInfoHeight - this.bottomInfoBar - tempMargin - 2), this.scrollviewposition, new Rect(0, 0, scrollablewidth, scrollableheight), new GUIStyle(), guiSkin.verticalScrollbar);
			this.DrawPortraits (portraitWidth, portraitHeight, columns, leftpagewidth, new Rect(0, this.scrollviewposition.y, leftpagewidth, pageheight), this.listofFollowers, (2 * margintop5));
			GUI.EndScrollView();		
			
			DrawTrimLine(leftpagewidth, pageheight - this.bottomInfoBar, DialogGUI.TrimBarDirection.Down, 5);
			
			// Clear the tooltip if over the bottomInfoBar
			if(new Rect(0, height - this.bottomInfoBar, leftpagewidth, this.bottomInfoBar).Contains(Event.current.mousePosition))
			{
				tooltiptext = string.Empty;
			}
		
		// Set up our bottom info controls
		string[] bottomInfoText = new string[] {
			"Guarding",
			"Patrolling",
			"Hunting",
			"Preserving",
			"Herbalism"
		}; 
		
		// The five bottom counters share the left page width equally.
		int spacesubmenu = leftpagewidth / bottomInfoText.Length;
		
		int xpos = marginleft5;
			
		for(int i=0; i < bottomInfoText.Length; i++)
		{	
			GUI.Label(new Rect(xpos, height - this.bottomInfoBar + margintop5 * 2, subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).x, subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y), new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en)), this.subMenuInfo);
			
			switch (bottomInfoText[i])
			{
					case "Guarding":
						string tempString = this.probabilityGuard.ToString() + "%";
						Rect guardRect = new Rect(xpos + (this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).x/2) - (this.subMenuInfoNumber.CalcSize(new GUIContent(tempString)).x/2), (height - this.bottomInfoBar + 2*margintop5) + (this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y), this.subMenuInfoNumber.CalcSize(new GUIContent(tempString)).x, this.subMenuInfoNumber.CalcSize(new GUIContent(tempString)).y);
						GUI.Label(guardRect, new GUIContent(tempString), this.subMenuInfoNumber);
						
						// Draw our animation if we need to
						if (this.animGuardFrame > -1)
						{
							// A frame index above -1 is valid because Update stops each animation
							// at -1 before it can reach taskProbabilityAnim.Count.
							GUI.DrawTexture(new Rect(guardRect.center.x - this.taskProbabilityAnim[this.animGuardFrame].width/2, guardRect.center.y - this.taskProbabilityAnim[this.animGuardFrame].height/2, this.taskProbabilityAnim[this.animGuardFrame].width, this.taskProbabilityAnim[this.animGuardFrame].height), this.taskProbabilityAnim[this.animGuardFrame]);
						}
						
						if (new Rect(xpos, height - this.bottomInfoBar + margintop5*2, this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).x, this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y + margintop5 + this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y).Contains(Event.current.mousePosition))
						{
							tooltiptext = this._languageHandler.ShowTranslation("taskGuardingFull", LanguagesSupported.en);
						}
						break;
					case "Patrolling":
						string tempString1 = this.probabilityPatrol.ToString() + "%";
						Rect patrolRect = new Rect(xpos + (this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).x/2) - (this.subMenuInfoNumber.CalcSize(new GUIContent(tempString1)).x/2), (height - this.bottomInfoBar + 2*margintop5) + (this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y), this.subMenuInfoNumber.CalcSize(new GUIContent(tempString1)).x, this.subMenuInfoNumber.CalcSize(new GUIContent(tempString1)).y);
						GUI.Label(patrolRect, new GUIContent(tempString1), this.subMenuInfoNumber);
					
						// Draw our animation if we need to
						if (this.animPatrolFrame > -1)
						{
							GUI.DrawTexture(new Rect(patrolRect.center.x - this.taskProbabilityAnim[this.animPatrolFrame].width/2, patrolRect.center.y - this.taskProbabilityAnim[this.animPatrolFrame].height/2, this.taskProbabilityAnim[this.animPatrolFrame].width, this.taskProbabilityAnim[this.animPatrolFrame].height), this.taskProbabilityAnim[this.animPatrolFrame]);
						}
					
						if (new Rect(xpos, height - this.bottomInfoBar + margintop5*2, this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).x, this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y + margintop5 + this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y).Contains(Event.current.mousePosition))
						{
							tooltiptext = this._languageHandler.ShowTranslation("taskPatrollingFull", LanguagesSupported.en);
						}
						break;
					case "Hunting":
						string tempString2 = this.probabilityHunt.ToString() + "%";
						Rect huntRect = new Rect(xpos + (this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).x/2) - (this.subMenuInfoNumber.CalcSize(new GUIContent(tempString2)).x/2), (height - this.bottomInfoBar + 2*margintop5) + (this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y), this.subMenuInfoNumber.CalcSize(new GUIContent(tempString2)).x, this.subMenuInfoNumber.CalcSize(new GUIContent(tempString2)).y);
						GUI.Label(huntRect, new GUIContent(tempString2), this.subMenuInfoNumber);
					
						// Draw our animation if we need to
						if (this.animHuntFrame > -1)
						{
							GUI.DrawTexture(new Rect(huntRect.center.x - this.taskProbabilityAnim[this.animHuntFrame].width/2, huntRect.center.y - this.taskProbabilityAnim[this.animHuntFrame].height/2, this.taskProbabilityAnim[this.animHuntFrame].width, this.taskProbabilityAnim[this.animHuntFrame].height), this.taskProbabilityAnim[this.animHuntFrame]);
						}
					
						if (new Rect(xpos, height - this.bottomInfoBar + margintop5*2, this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).x, this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y + margintop5 + this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y).Contains(Event.current.mousePosition))
						{
							tooltiptext = this._languageHandler.ShowTranslation("taskHuntingFull", LanguagesSupported.en);
						}
						break;
					case "Preserving":
						// Preserving is shown as preserved / meat left after food.
						string tempString3 = this.GetPreserveStats().ToString() + "/" + (this._playerInfo.materialMeat - this.GetMeatConsumed());
						Rect repRect = new Rect(xpos + (this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).x/2) - (this.subMenuInfoNumber.CalcSize(new GUIContent(tempString3)).x/2), (height - this.bottomInfoBar + 2*margintop5) + (this.subMenuInfo.CalcSize(new GUIContent(bottomInfoText[i])).y), this.subMenuInfoNumber.CalcSize(new GUIContent(tempString3)).x, this.subMenuInfoNumber.CalcSize(new GUIContent(tempString3)).y);
						GUI.Label(repRect, new GUIContent(tempString3),this.subMenuInfoNumber);
					
						// Draw our animation if we need to
						if (this.animPreserveFrame > -1)
						{
							GUI.DrawTexture(new Rect(repRect.center.x - this.taskProbabilityAnim[this.animPreserveFrame].width/2, repRect.center.y - this.taskProbabilityAnim[this.animPreserveFrame].height/2, this.taskProbabilityAnim[this.animPreserveFrame].width, this.taskProbabilityAnim[this.animPreserveFrame].height), this.taskProbabilityAnim[this.animPreserveFrame]);
						}
					
						if (new Rect(xpos, height - this.bottomInfoBar + margintop5*2, this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).x, this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y + margintop5 + this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y).Contains(Event.current.mousePosition))
						{
							tooltiptext = this._languageHandler.ShowTranslation("taskPreservingFull", LanguagesSupported.en);
						}
						break;
					case "Herbalism":
						// Herbalism is shown as capped herbalism / herbs in stock.
						string tempString4 = this.GetHerbalism().ToString() + "/" + this ._playerInfo.materialHerbs;
						Rect herbRect = new Rect(xpos + (this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).x/2) - (this.subMenuInfoNumber.CalcSize(new GUIContent(tempString4)).x/2), (height - this.bottomInfoBar + 2*margintop5) + (this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y), this.subMenuInfoNumber.CalcSize(new GUIContent(tempString4)).x, this.subMenuInfoNumber.CalcSize(new GUIContent(tempString4)).y);
						GUI.Label(herbRect, new GUIContent(tempString4), this.subMenuInfoNumber);
					
						// Draw our animation if we need to
						if (this.animHerbalismFrame > -1)
						{
							GUI.DrawTexture(new Rect(herbRect.center.x - this.taskProbabilityAnim[this.animHerbalismFrame].width/2, herbRect.center.y - this.taskProbabilityAnim[this.animHerbalismFrame].height/2, this.taskProbabilityAnim[this.animHerbalismFrame].width, this.taskProbabilityAnim[this.animHerbalismFrame].height), this.taskProbabilityAnim[this.animHerbalismFrame]);
						}
					
						if (new Rect(xpos, height - this.bottomInfoBar + margintop5*2, this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).x, this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y + margintop5 + this.subMenuInfo.CalcSize(new GUIContent(this._languageHandler.ShowTranslation(bottomInfoText[i], LanguagesSupported.en))).y).Contains(Event.current.mousePosition))
						{
							tooltiptext = this._languageHandler.ShowTranslation("taskAlchemyFull", LanguagesSupported.en);
						}
						break;
			}
			xpos += spacesubmenu;
		}
		
		GUI.EndGroup();
	
		GUI.BeginGroup(new Rect(leftpagewidth + this.rightPageLeftOffset, 0, leftpagewidth + 30, pageheight));
		int tabsnumber = 4;
		int spacetabs = (leftpagewidth - 2*marginleft5) / tabsnumber;
		int tabMargintop = topmargin5;
		
		bool showTinkerWarning = false;	
		
		for (int j = 0; j < tabsnumber; j++)
		{
			Color guiOldColor	= GUI.color;
			
			bool oldColourApplied = false;
			// The copy holds the original hover background. The branches below null the shared
			// style's hover, and it is restored at the end of each iteration.
			GUIStyle hackedtabGUIStyleNormal = new GUIStyle(tabGUIStyleNormal);
			// An injured selected follower forces the Treatment tab and greys out Tasks and
			// Tinker. An uninjured one has Treatment greyed, and Tinker too when tinkering is
			// disabled.
			if (this.lastSelectedFollower.injuryLevel > 0)
			{
				showTinkerWarning = true;
				
				if (activeTab == 0 || activeTab == 2)
				{
					this.SwitchOption(CampOptions.Treatment);	
				}
				
				switch (this.buttonLabel[j])
				{
					case "Tasks":
					case "Tinker":
						GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
						oldColourApplied = true;
						tabGUIStyleNormal.hover.background = null;
						break;
					case "Rations":
						break;
					case "Treatment":
						break;
				}
				
			} else
			{
				if (this.isTinkeringDisabled)
				{
					if (activeTab == 2)
					{
						this.SwitchOption(CampOptions.Tasks);	
					}
				
					switch (this.buttonLabel[j])
					{
						case "Tasks":
							break;

						case "Tinker":
							GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
							oldColourApplied = true;
							tabGUIStyleNormal.hover.background = null;
							break;
						case "Rations":
							break;						
						case "Treatment":
							GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
							oldColourApplied = true;
							tabGUIStyleNormal.hover.background = null;
							break;
					}
				} else // neither injured patient, nor tinkering default per usual
				{	
					if (activeTab == 3)
					{
						this.SwitchOption(CampOptions.Tasks);	
					}
					
					switch (this.buttonLabel[j])
					{
						case "Tasks":
							break;
						case "Tinker":
							break;
						case "Rations":
							break;
						case "Treatment":
							GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
							oldColourApplied = true;
							tabGUIStyleNormal.hover.background = null;
							break;
					}
				}	
			}
			
			// Setup note, NORMAL is offstate, ACTIVE is Onstate for this class
			if (GUI.Button(new Rect(tabMargintop, topmargin5, (j == activeTab) ? (this.tabGUIStyleActive.normal.background.width) : (this.tabGUIStyleNormal.normal.background.width), (j == activeTab) ? (this.tabGUIStyleActive.normal.background.height) : (this.tabGUIStyleNormal.normal.background.height)), this._languageHandler.ShowTranslation(this.buttonLabel[j], LanguagesSupported.en), (j == activeTab && oldColourApplied == false) ? (this.tabGUIStyleActive) : (this.tabGUIStyleNormal)))
			{
				// Play the sound effects on the transition
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);
				}
				
				switch (this.buttonLabel[j])
				{
					case "Tasks":
						// showTinkerWarning blocks Tasks and Tinker clicks for an injured selected
						// follower, even though the buttons are still drawn.
						if (!showTinkerWarning)
						{
							this.SwitchOption(CampOptions.Tasks);
						}
						break;
					case "Tinker":
						if (!showTinkerWarning)
						{
							this.SwitchOption(CampOptions.Tinker);
						}
						break;
					case "Rations":
						this.SwitchOption(CampOptions.Rations);
						break;
					case "Treatment":
						// The Treatment tab only opens for an injured follower.
						if (this.lastSelectedFollower.injuryLevel > 0)
						{
							this.SwitchOption(CampOptions.Treatment);
						}
						break;
				}	
			}
			
			GUI.color = guiOldColor;
			tabGUIStyleNormal.hover.background = hackedtabGUIStyleNormal.hover.background;
			tabMargintop += spacetabs;
		}
		
		// A tooltip raised by the left pane this pass wins over the one returned by the active
		// right-hand pane.
		string oldtooltip = this.tooltiptext;
		switch (this.actualOption)
		{
			case CampOptions.Treatment:
				this.tooltiptext = this._treatment.TreatmentGUI(portraitHeight, leftpagewidth, pageheight, scrollableheight, scrollablewidth);
				if (oldtooltip != string.Empty)
				{
					this.tooltiptext = oldtooltip;
				}
				break;

			case CampOptions.Tasks:
				this.tooltiptext = this._tasks.TasksGUI(leftpagewidth, pageheight);
				if (oldtooltip != string.Empty)
				{
					this.tooltiptext = oldtooltip;
				}
				DrawTrimLine(leftpagewidth, pageheight - this.bottomInfoBar, DialogGUI.TrimBarDirection.Down, 5);
				break;
			case CampOptions.Tinker:
				this.tooltiptext = this._tinkering.TinkeringGUI(leftpagewidth, pageheight, scrollableheight, scrollablewidth);
				if (oldtooltip != string.Empty)
				{
					this.tooltiptext = oldtooltip;
				}
				DrawTrimLine(leftpagewidth, pageheight - this.bottomInfoBar, DialogGUI.TrimBarDirection.Down, 5);
				break;
			case CampOptions.Rations:
				this._rations.RationsGUI(leftpagewidth, pageheight);
				if (oldtooltip != string.Empty)
				{
					this.tooltiptext = oldtooltip;
				}
				break;
		}
			
		// The Return key camps as well as the button does. The ConfirmGUI check below keeps a
		// second dialog from opening while one is shown.
		if (GUI.Button(new Rect(leftpagewidth - this.rightPageLeftOffset - this.buttonGUIstyle.fixedWidth - 2 * marginleft5 - this.buttonGUIstyle.fixedWidth, (pageheight - this.bottomInfoBar) + (this.bottomInfoBar / 2) - this.buttonGUIstyle.fixedHeight / 2, this.buttonGUIstyle.fixedWidth, this.buttonGUIstyle.fixedHeight), this._languageHandler.ShowTranslation("Camp", LanguagesSupported.en), this.buttonGUIstyle) || ( Event.current.type == EventType.KeyDown &&  Event.current.keyCode == KeyCode.Return))
		{
			// Popup ConfirmGUI only if one does not already exist
			if (GameObject.Find("ConfirmGUI") == null)
			{
				//Play button click sound
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(this.soundButtonClick);
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundMakeCamp);
				}
				
				// Check if none of the unassigned are set to 0
				bool showPopup = this.CheckifUnassignedRations();
				
				// With food left over and someone unfed, camping waits for the ConfirmGUI answer.
				// PopUpRationsUnassigned then runs the same three steps as the else branch.
				if (showPopup)
				{
					GameObject objDialog = (GameObject)UnityEngine.Object.Instantiate(confirmGUI);
					objDialog.name = "ConfirmGUI";
					ConfirmDelegate callback = new ConfirmDelegate(this.PopUpRationsUnassigned);
					objDialog.GetComponent<ConfirmGUI>().AssignVariables(this._languageHandler.ShowTranslation("Not everyone has food", LanguagesSupported.en),
						this._languageHandler.ShowTranslation ("Camp", LanguagesSupported.en),
						this._languageHandler.ShowTranslation ("Cancel", LanguagesSupported.en), callback);	
				} else 
				{
					// The GUI state is switched before the results are processed, so any messages
					// from processing appear outside the camp screen.
					GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None, 0.0f, false);	
					GamePlay.instance.SwitchToPreviousGameState();
					this._campingResultsManager.ProcessCampingResultsManager();
				}
			}
		}
			
		if (GUI.Button(new Rect(leftpagewidth - this.rightPageLeftOffset - this.buttonGUIstyle.fixedWidth - marginleft5, (pageheight - this.bottomInfoBar) + (this.bottomInfoBar / 2) - this.buttonGUIstyle.fixedHeight / 2, this.buttonGUIstyle.fixedWidth, this.buttonGUIstyle.fixedHeight), this._languageHandler.ShowTranslation("Close", LanguagesSupported.en), this.buttonGUIstyle))
		{
			//Only allow Close if popup does not already exist
			if (GameObject.Find("ConfirmGUI") == null)
			{
				// Play the button click sound
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(this.soundButtonClick);
				}
				
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None, 0.0f, false);
				GamePlay.instance.SwitchToPreviousGameState();
			}
		}
		GUI.EndGroup();
	
		GUI.EndGroup();
			
		// This rect covers the left half of the window, and mouseOverRightSideMenu is set from it.
		if (new Rect(0, 0, leftpagewidth, height).Contains(Event.current.mousePosition))
		{
			MainScreenHUD.instance.mouseOverRightSideMenu = true;
		} else
		{
			MainScreenHUD.instance.mouseOverRightSideMenu = false;
		}

		GUI.EndGroup();
		
		this.DrawTooltip(this.tooltiptext);
			
		if (Event.current.type == EventType.Repaint)
        {
			if(GUI.tooltip != null && !GUI.tooltip.Equals(string.Empty))
            {
				// Tooltips starting with "Choice" are not drawn here but are still saved in
				// tooltipsaved.
				if(!GUI.tooltip.StartsWith("Choice"))
				{
					GUI.Label(new Rect(Input.mousePosition.x + 10, Screen.height - Input.mousePosition.y + 10, 30000, 100),new GUIContent(GUI.tooltip));
				}
				tooltipsaved = GUI.tooltip;
			}else
			{
				tooltipsaved = GUI.tooltip;
			}
		}
	}
	
	/// <summary>
	/// Pops up the rations unassigned.
	/// </summary>
	/// <param name='confirmed'>
	/// Confirmed.
	/// </param>
	public void PopUpRationsUnassigned(bool confirmed)
	{
		if (confirmed)
		{
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None, 0.0f, false);
			GamePlay.instance.SwitchToPreviousGameState();
			this._campingResultsManager.ProcessCampingResultsManager();
		}	
	}
	
	/// <summary>
	/// Checks the ifunassigned rations.
	/// </summary>
	/// <returns>
	/// The ifunassigned rations.
	/// </returns>
	private bool CheckifUnassignedRations()
	{
		bool toReturn = false;
		foreach(Follower f in listofFollowers)
		{
			// The leftover check only warns when food is left over, either rations or meat. If
			// every ration and piece of meat is already handed out, unfed followers do not trigger
			// the popup.
			if ((this._playerInfo.resourceRations - this.GetRationsConsumed()) > 0
				|| (this._playerInfo.materialMeat - this.GetMeatConsumed()) > 0)
			{
				if (f.RationsAssigned == 0 && f.MeatAssigned == 0)
				{
					toReturn = true;
					break;
				}
			}
		}
		
		return toReturn;
	}
	
	/// <summary>
	/// Gets the herbalism.
	/// </summary>
	/// <returns>The herbalism.</returns>
	public int GetHerbalism()
	{
		int total = 0;
		foreach (Follower follower in this.listofFollowers)
		{
			if (follower.taskAssigned == Task.Herbalism)
			{
				total += follower.SkillHerbalism;
			}
			
			// Herbalism is capped by the herbs in stock: skills 3 + 4 with 5 herbs give 5. The cap
			// is applied after each addition, so the loop stops at the first follower that
			// overshoots.
			if (total > this._playerInfo.materialHerbs)
			{
				total = this._playerInfo.materialHerbs;
				break;
			}
		}
		
		// Play our animation for this stat
		if (total != this.oldHerbalism)
		{
			this.animHerbalismFrame = 0;
		}
		this.oldHerbalism = total;
		
		return total;
	}
	
	/// <summary>
	/// Gets the total herbalism, NOT the total available but the actual total
	/// of all followers assigned to this task
	/// </summary>
	/// <returns>The total herbalism.</returns>
	public int GetTotalHerbalism()
	{
		// Unlike GetHerbalism, this sum is uncapped and starts no animation.
		int total = 0;
		
		foreach (Follower follower in listofFollowers)
		{
			if (follower.taskAssigned == Task.Herbalism)
			{
				total += follower.SkillHerbalism;
			}	
		}
		
		return total;
	}
	
	/// <summary>
	/// Gets the total preserving.
	/// </summary>
	/// <returns>The preserve stats.</returns>
	public int GetPreserveStats()
	{
		int total = 0;
		
		foreach (Follower follower in listofFollowers)
		{
			if (follower.taskAssigned == Task.Preserving)
			{
				// Preserving is driven by the Hunting skill, not a separate preserving skill. The
				// portrait list highlights "H" for this task for the same reason.
				total += follower.SkillHunting;
			}
			
			// Preserving is capped by the meat left after every follower's meat ration. With 8
			// meat, 3 assigned as food and hunting skills 4 + 3, the total 7 is clamped to 5.
			if (total > this._playerInfo.materialMeat - this.GetMeatConsumed())
			{
				total = this._playerInfo.materialMeat - this.GetMeatConsumed();
				break;
			}
		}
		
		// Play our animation for this stat
		if (total != this.oldPreserving)
		{
			this.animPreserveFrame = 0;
		}
		this.oldPreserving = total;
		
		return total;
	}
	
	/// <summary>
	/// Gets the unused meat
	/// </summary>
	/// <returns>
	/// The unused meat
	/// </returns>
	public int GetUnusedMeat()
	{
		// This calls GetPreserveStats, so reading unused meat can also start the preserve
		// animation.
		return this._playerInfo.materialMeat - this.GetMeatConsumed() - this.GetPreserveStats();
	}
	
	/// <summary>
	/// Gets the preserve total stats.
	/// </summary>
	/// <returns>The preserve total stats.</returns>
	public int GetPreserveTotalStats()
	{
		int total = 0;
		
		foreach (Follower follower in listofFollowers)
		{
			if (follower.taskAssigned == Task.Preserving)
			{
				total += follower.SkillHunting;
			}	
		}
		
		return total;
	}
	
	/// <summary>
	/// Preserve and calculate the total
	/// </summary>
	/// <returns>The preserveused</returns>
	/// <param name="selected">Selected.</param>
	public int GetPreserveStats(Follower selected)
	{
		int total = 0;
		
		foreach (Follower follower in listofFollowers)
		{
			if (follower.taskAssigned == Task.Preserving)
			{
				total += follower.SkillHunting;
			}
			
			// The threshold is raised by the selected follower's hunting skill. The clamp value is
			// not, so totals up to that margin pass through unclamped.
			if (total > this._playerInfo.materialMeat - this.GetMeatConsumed() + selected.SkillHunting)
			{
				total = this._playerInfo.materialMeat - this.GetMeatConsumed();
				break;
			}
		}
		
		return total;
	}
	
	/// <summary>
	/// Gets the hunting stats.
	/// </summary>
	/// <returns>The hunting stats.</returns>
	public int GetHuntingStats()
	{
		int total = 0;
		
		foreach (Follower follower in listofFollowers)
		{
			if (follower.taskAssigned == Task.Hunting)
			{
				total += follower.SkillHunting;
			}	
		}
		
		return total;	
	}
	
	/// <summary>
	/// Gets the patrol stats.
	/// </summary>
	/// <returns>The patrol stats.</returns>
	public int GetPatrolStats()
	{
		int total = 0;
		
		foreach (Follower follower in listofFollowers)
		{
			if (follower.taskAssigned == Task.Patrolling)
			{
				total += follower.SkillPatrolling;
			}	
		}
		
		return total;
	}
	
	/// <summary>
	/// Gets the guard stats.
	/// </summary>
	/// <returns>The guard stats.</returns>
	public int GetGuardStats()
	{
		int total = 0;
		
		foreach (Follower follower in listofFollowers)
		{
			if (follower.taskAssigned == Task.Guarding)
			{
				total += follower.SkillGuarding;
			}	
		}
		
		return total;
	}
	
	/// <summary>
	/// Calculates the food morale.
	/// </summary>
	public void CalculateFoodMorale()
	{
		// Create an empty list to pass to the message
		List<Follower> hungryFollowers = new List<Follower>();
		
		bool sufficientFood = true;
		
		foreach (Follower follower in listofFollowers)
		{
			// Only followers in the Normal state eat or go hungry here. Followers in any other
			// state keep their morale unchanged tonight.
			if (follower.followerState != FollowerState.Normal)
			{
				continue;
			}
			
			// A follower with neither rations nor meat loses exactly 1 morale and goes no further,
			// so a hungry follower can never also roll the food bonus.
			if (follower.RationsAssigned == 0 && follower.MeatAssigned == 0)
			{
				follower.followerMorale -= 1;
				
				// add hungry morale and message
				hungryFollowers.Add(follower);
				continue;
			}
			sufficientFood = false;
			// no morale boost has been earned
			if (follower.RationsAssigned < 2 && follower.MeatAssigned < 2)
				continue;
			
			int moraleBoostProb = 0;
			
			if (follower.followerMorale <= 9)
			{
				if (follower.followerMorale < -4)
				{					
					// morale so low no more bonus applies, maxprob
					moraleBoostProb = this.maxBoostProb;
				} else
				{
					//morale boost inverse of current morale
					moraleBoostProb = this.maxBoostProb - 5 - follower.followerMorale;
				}
			} // else No Bonus since morale is max
			
			// narcissistic perk
			if (follower.followerTraits.Contains(FollowerTraits.Narcissistic))
			{
				moraleBoostProb += 2;
			}
			
			//morale boost
			int boostChance = UnityEngine.Random.Range(0, 101);
			
			if (boostChance < moraleBoostProb)
			{
				Debug.Log("Extra Morale Boost: rations: " + follower.RationsAssigned + " meat: " + follower.MeatAssigned);
				follower.followerMorale += 1;
				PlayerMessage.Instance.ShowMessage(follower.GetFullName() + this._languageHandler.ShowTranslation(" has gained morale from getting extra food", LanguagesSupported.en), GUIStyleLibrary.Instance.TextColorYellow, false);
			}
		}
		
		// Display the message
		if (hungryFollowers.Count == 1)
		{
			if(hungryFollowers[0].followerGender == FollowerGender.Female)
			{
				PlayerMessage.Instance.ShowMessage(
					hungryFollowers[0].GetFullName()
					+ this._languageHandler.ShowTranslation(" has gone hungry and has lost moraleFem", LanguagesSupported.en),
					GUIStyleLibrary.Instance.TextColorYellow, false);
			}
			else
			{
				PlayerMessage.Instance.ShowMessage(
					hungryFollowers[0].GetFullName()
					+ this._languageHandler.ShowTranslation(" has gone hungry and has lost morale", LanguagesSupported.en),
					GUIStyleLibrary.Instance.TextColorYellow, false);
			}
			
		}else if (hungryFollowers.Count > 0)
		{
			PlayerMessage.Instance.ShowMessage(
				hungryFollowers.Count + this._languageHandler.ShowTranslation(" followers have gone hungry and have lost morale", LanguagesSupported.en),
				GUIStyleLibrary.Instance.TextColorYellow, false);
		}
	}
	
	/// <summary>
	/// Sets all of the invention names and icons to empty and reloads
	/// them based on the list of followers developing inventions
	/// </summary>
	public void UnassignInventionDevelopment()
	{		
		int counter = 0;
		
		// counter only counts the skipped enum values and is never read.
		foreach (InventionTypes invent in System.Enum.GetValues(typeof(InventionTypes)))
		{
			if (invent == InventionTypes.None)
			{
				continue;	
			}
			
			// Only the selected follower's invention is released: its UnderDevelop flag, its
			// developingInventions entry and the developer name shown for it.
			if (this.lastSelectedFollower.CurrentinventionAssigned == invent)
			{
				Debug.Log(" _playerInfo.CampingInventionsInfo[invent].UnderDevelop = false");
				this._playerInfo.CampingInventionsInfo[invent].UnderDevelop = false;
				
				if(this.developingInventions.Contains(this.lastSelectedFollower.CurrentinventionAssigned))
				{
					this.developingInventions.Remove(this.lastSelectedFollower.CurrentinventionAssigned);	
				}
				
				this.lastSelectedFollower.CurrentinventionAssigned = InventionTypes.None;
				this.lastSelectedFollower.CurrentAction = Actions.None;
				switch (invent)
				{
					case InventionTypes.Tent:
						this.nameTinkeringTent = string.Empty;
						break;
					case InventionTypes.Pickaxe:
						this.nameTinkeringPickaxe = string.Empty;
						break;
					case InventionTypes.Cart:
						this.nameTinkeringCart = string.Empty;
						break;
					case InventionTypes.Axe:
						this.nameTinkeringAxe = string.Empty;
						break;
				}
				break;
			} else
			{
				counter++;
			}
		}
	}
	
	/// <summary>
	/// Sets all of the invention names and icons to empty and reloads
	/// them based on the list of followers developing inventions
	/// </summary>
	public void UnassignInventionDevelopment(Follower f)
	{		
		int counter = 0;
		
		foreach (InventionTypes invent in System.Enum.GetValues(typeof(InventionTypes)))
		{
			if (invent == InventionTypes.None)
			{
				continue;	
			}
			
			// start of the previous invention checks
			if (f.CurrentinventionAssigned == invent)
			{
				Debug.Log(" _playerInfo.CampingInventionsInfo[invent].UnderDevelop = false");
				this._playerInfo.CampingInventionsInfo[invent].UnderDevelop = false;
				
				if(this.developingInventions.Contains(f.CurrentinventionAssigned))
				{
					this.developingInventions.Remove(f.CurrentinventionAssigned);	
				}
				
				f.CurrentinventionAssigned = InventionTypes.None;
				f.CurrentAction = Actions.None;
				switch (invent)
				{
					case InventionTypes.Tent:
						this.nameTinkeringTent = string.Empty;
						break;
					case InventionTypes.Pickaxe:
						this.nameTinkeringPickaxe = string.Empty;
						break;
					case InventionTypes.Cart:
						this.nameTinkeringCart = string.Empty;
						break;
					case InventionTypes.Axe:
						this.nameTinkeringAxe = string.Empty;
						break;
				}
				break;
			} else
			{
				counter++;
			}
		}
	}
	
	/// <summary>
	/// Unselects the previous treatment task.
	/// </summary>
	/// <param name='follower'>
	/// Follower.
	/// </param>
	public void UnselectPreviousTreatmentTask (Follower follower)
	{
		// The follower is either a doctor with a patient or a patient with a doctor. The first
		// branch undoes the pair from the doctor side, the second from the patient side.
		if (follower.PatientAssigned != null)
		{
			this._treatment.SetDoctorAction (follower, Actions.None);
			follower.PatientAssigned.CurrentAction = Actions.None;
			
			this._treatment.SubstractCostTreatment (follower.PatientAssigned);
			this._treatment.UnassignPatient (follower.PatientAssigned);
			
			Follower toremove = null;
			
			// Doctors are matched by family and given name, not by reference, so two followers
			// with the same full name are indistinguishable here.
			foreach (Follower f in this.listAssignedDoctors) {
				if (f.followerFamilyName == follower.followerFamilyName 
					&& f.followerGivenName == follower.followerGivenName)
				{
					toremove = f;
					break;
				}
			}
						
			listAssignedDoctors.Remove (toremove);
			
			follower.PatientAssigned.DoctorAssigned = null;
			
			foreach (Follower fol in this.doctors) {
				if (fol.followerFamilyName == follower.followerFamilyName 
					&& fol.followerGivenName == follower.followerGivenName)
				{
					fol.PatientAssigned = null;
					break;
				}
			}
			
			// Finally set the action to none for our current one.
			follower.CurrentAction = Actions.None;
			
		} else if (follower.DoctorAssigned != null)
		{
			Debug.Log ("Deactivate treatment" + follower.DoctorAssigned.followerFamilyName);
				
			Follower toremove = null;
			
			// The player is released first if the player was this patient's doctor, since the
			// player is not in listofFollowers.
			if (this.actualPlayer.PatientAssigned != null
				&& this.actualPlayer.PatientAssigned.followerGivenName == follower.DoctorAssigned.followerGivenName
				&& this.actualPlayer.PatientAssigned.followerFamilyName == follower.DoctorAssigned.followerFamilyName)
			{
				this.actualPlayer.PatientAssigned = null;
			}
			
			foreach (Follower f in this.listAssignedDoctors) {
				if (f.followerFamilyName == follower.DoctorAssigned.followerFamilyName 
					&& f.followerGivenName == follower.DoctorAssigned.followerGivenName)
				{
					toremove = f;
					Debug.Log ("Deactivate treatment2" + f.followerFamilyName);
					break;
				}
			}
			
			this._treatment.SetDoctorAction (follower.DoctorAssigned, Actions.None);
			
			this.listAssignedDoctors.Remove (toremove);
			// In this branch the cost is subtracted for the patient itself. In the doctor branch
			// above it is subtracted for the doctor's patient.
			this._treatment.SubstractCostTreatment (follower);
			
			foreach (Follower fol in this.doctors) {
				if (fol.followerFamilyName == follower.DoctorAssigned.followerFamilyName 
					&& fol.followerGivenName == follower.DoctorAssigned.followerGivenName)
				{
					fol.PatientAssigned = null;
					break;
				}
			}
			
			follower.DoctorAssigned.PatientAssigned = null;
			follower.DoctorAssigned = null;
			// Finally set the action to none for our current one.
			follower.CurrentAction = Actions.None;
		}
	}
	
	/// <summary>
	/// Unselects the previous treatment task.
	/// </summary>
	public void UnselectPreviousTreatmentTask ()
	{
		// This mirrors the overload above but always acts on lastSelectedFollower.
		if (this.lastSelectedFollower.PatientAssigned != null)
		{
			this._treatment.SetDoctorAction (this.lastSelectedFollower, Actions.None);
			this.lastSelectedFollower.PatientAssigned.CurrentAction = Actions.None;
			
			this._treatment.SubstractCostTreatment (this.lastSelectedFollower.PatientAssigned);
			this._treatment.UnassignPatient (this.lastSelectedFollower.PatientAssigned);
			
			Follower toremove = null;
			
			foreach (Follower f in  this.listAssignedDoctors) {
				if (f.followerFamilyName == this.lastSelectedFollower.followerFamilyName 
					&& f.followerGivenName == this.lastSelectedFollower.followerGivenName)
				{
					toremove = f;
					break;
				}
			}
			
			this.listAssignedDoctors.Remove (toremove);
			
			this.lastSelectedFollower.PatientAssigned.DoctorAssigned = null;
			
			foreach (Follower fol in this.doctors) {
				if (fol.followerFamilyName == this.lastSelectedFollower.followerFamilyName 
					&& fol.followerGivenName == this.lastSelectedFollower.followerGivenName)
				{
					fol.PatientAssigned = null;
					break;
				}
			}
			
			// Finally set the action to none for our current one.
			this.lastSelectedFollower.CurrentAction = Actions.None;
			
		} else if (this.lastSelectedFollower.DoctorAssigned != null)
		{
			Debug.Log ("Deactivate treatment" + this.lastSelectedFollower.DoctorAssigned.followerFamilyName);
				
			Follower toremove = null;
			
			if (this.actualPlayer.PatientAssigned != null
				&& this.actualPlayer.PatientAssigned.followerGivenName == this.lastSelectedFollower.DoctorAssigned.followerGivenName
				&& this.actualPlayer.PatientAssigned.followerFamilyName == this.lastSelectedFollower.DoctorAssigned.followerFamilyName)
			{
				this.actualPlayer.PatientAssigned = null;
			}
			
			foreach (Follower f in this.listAssignedDoctors) {
				if (f.followerFamilyName == this.lastSelectedFollower.DoctorAssigned.followerFamilyName 
					&& f.followerGivenName == this.lastSelectedFollower.DoctorAssigned.followerGivenName)
				{
					toremove = f;
					Debug.Log ("Deactivate treatment2" + f.followerFamilyName);
					break;
				}
			}
			
			this._treatment.SetDoctorAction (this.lastSelectedFollower.DoctorAssigned, Actions.None);
			
			this.listAssignedDoctors.Remove (toremove);
			
			this._treatment.SubstractCostTreatment (this.lastSelectedFollower);
			
			foreach (Follower fol in this.doctors) {
				if (fol.followerFamilyName == this.lastSelectedFollower.DoctorAssigned.followerFamilyName 
					&& fol.followerGivenName == this.lastSelectedFollower.DoctorAssigned.followerGivenName)
				{
					fol.PatientAssigned = null;
					break;
				}
			}
			
			this.lastSelectedFollower.DoctorAssigned.PatientAssigned = null;
			this.lastSelectedFollower.DoctorAssigned = null;
			
			// Finally set the action to none for our current one.
			this.lastSelectedFollower.CurrentAction = Actions.None;
		}
	}
	
	/// <summary>
	/// Processes the treatment description
	/// </summary>
	public void ResetAndProcessSicknessIncrement ()
	{
		// The worsening pass must come before minMaxList is cleared, since the clear resets the
		// per-night cost tracking for the next round.
		this.MakeFollowersGetWorse ();
		
		// Reset the variable that protects us from incrementing the injury level more than
		// once by taking into account the last 3 procesed locations
		this.minMaxList.Clear ();
	}

	/// <summary>
	/// Remove any doctor attached to sick followers
	/// </summary>
	public void RemoveAssignedDoctors()
	{
		if (this.listofFollowers != null)
		{
			foreach (Follower follower in this.listofFollowers)
			{
				if (follower.DoctorAssigned != null)
				{
					follower.DoctorAssigned = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Remove all attached patients from the doctors
	/// </summary>
	private void RemoveAssignedPatients ()
	{
		if (this.listofFollowers != null)
		{
			foreach (Follower follower in this.doctors)
			{
				if (follower.PatientAssigned != null)
				{
					follower.PatientAssigned = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Greys the out doctors.
	/// </summary>
	public void GrayOutDoctors ()
	{
		if (this.fadeoutAlphaValues == null)
		{
			this.fadeoutAlphaValues = new List<float>();
		}
		// One alpha value is kept per assigned doctor. Missing entries start at alphaFadeValue
		// (1.0), and entries never removed stay in place.
		int diff = this.listAssignedDoctors.Count - this.fadeoutAlphaValues.Count;
		if (diff != 0)
		{
			for (int i = 0; i < diff; ++i)
			{
				this.fadeoutAlphaValues.Add(this.alphaFadeValue);
			}
		}
		Debug.Log("listAssignedDoctors: " + this.listAssignedDoctors.Count);
		// This is a copy, so later changes to listAssignedDoctors do not alter which doctors are
		// greyed out.
		this.doctorsGrayedOut = new List<Follower>(this.listAssignedDoctors);
	}

	/// <summary>
	/// Treats the patients.
	/// </summary>
	public void TreatPatients ()
	{
		bool base_condition = true;
		this.treatedPatients.Clear();
		
		foreach (Follower follower in listofFollowers)
		{
			if (follower.DoctorAssigned != null)
			{
				if (follower.injuryLevel == 5)
				{					
					this.IsTreatingFatallyInjuredFollower (follower);
				}

				// Each treated night lowers the injury by exactly one level. A level-5 patient
				// needs five nights of treatment to reach 0.
				follower.injuryLevel--;
				this.treatedPatients.Add(follower);

				// At level 0 the pairing is fully undone on both sides and the doctor leaves
				// listAssignedDoctors, so the doctor is free for the next night.
				if (follower.injuryLevel == 0)
				{
					this.HasTreatedFatallyInjuredFollower (follower);
					follower.injuryType = string.Empty;

					follower.DoctorAssigned.PatientAssigned.CurrentAction = Actions.None;
					follower.DoctorAssigned.PatientAssigned = null;
					follower.DoctorAssigned.CurrentAction = Actions.None;
					this.listAssignedDoctors.Remove(follower.DoctorAssigned);
					follower.DoctorAssigned = null;
					
					PlayerMessage.Instance.ShowMessage(
					follower.GetFullName()
					+ this._languageHandler.ShowTranslation(" has recovered completely from ", LanguagesSupported.en) 
						+ (follower.followerGender == FollowerGender.Male ? 
							this._languageHandler.ShowTranslation("his", LanguagesSupported.en)
							: 
							this._languageHandler.ShowTranslation("her", LanguagesSupported.en)) 
					+ this._languageHandler.ShowTranslation(" injuries", LanguagesSupported.en),
					GUIStyleLibrary.Instance.TextColorGreenLight, false);
					
				} else
				{
					PlayerMessage.Instance.ShowMessage(
					follower.GetFullName()
					+ this._languageHandler.ShowTranslation("s condition has improved", LanguagesSupported.en),
					GUIStyleLibrary.Instance.TextColorGreenLight, false);
				}
			}
			
			// base_condition stays true only if no follower is both uninjured and Normal. In
			// that case movesLeft is set to 0.
			if (follower.injuryLevel == 0 && follower.followerState == FollowerState.Normal)
			{
				base_condition = false;	
			}	
		}
		
		if (base_condition)
		{
			this._playerInfo.movesLeft = 0;
		}
	}
	
	/// <summary>
	/// Called when a fatally injured follower starts being treated
	/// </summary>
	/// <param name="f"></param>
	private void IsTreatingFatallyInjuredFollower(Follower f)
	{
	}
	
	/// <summary>
	/// Called when a fatally injured follower has been treated
	/// </summary>
	/// <param name="f"></param>
	private void HasTreatedFatallyInjuredFollower(Follower f)
	{
	}

	/// <summary>
	/// Gets the patients assigned.
	/// </summary>
	/// <returns>The patients assigned.</returns>
	private List<Follower> GetPatientsAssigned ()
	{
		var patients = new List<Follower>();
		
		foreach (Follower f in this.listofFollowers)
		{
			if (f.DoctorAssigned != null)
			{
				patients.Add (f);	
			}
		}
		
		return patients;
	}
	
	/// <summary>
	/// Treats the patients except one.
	/// </summary>
	/// <returns>
	/// The patients except one.
	/// </returns>
	public int TreatPatientsExceptOne()
	{
		var patients = this.GetPatientsAssigned();
		
		int counter = 0;
		bool base_condition = true;
		
		// Patients are taken in listofFollowers order. All but the last one are treated.
		foreach (Follower follower in patients)
		{
			// counter < patients.Count - 1 is false for the last patient, so the method returns
			// that patient's treatment cost at once. When any patient exists, the movesLeft check
			// below is skipped.
			if(follower.DoctorAssigned != null && counter < patients.Count - 1)
			{
				if (follower.injuryLevel == 5)
				{
					this.IsTreatingFatallyInjuredFollower (follower);
				}

				follower.injuryLevel--;
				
				if (follower.injuryLevel == 0)
				{
					this.HasTreatedFatallyInjuredFollower (follower);
					follower.injuryType = string.Empty;
					
					follower.DoctorAssigned.PatientAssigned.CurrentAction = Actions.None;
					follower.DoctorAssigned.PatientAssigned = null;
					follower.DoctorAssigned.CurrentAction = Actions.None;
					this.listAssignedDoctors.Remove(follower.DoctorAssigned);
					follower.DoctorAssigned = null;
					
					PlayerMessage.Instance.ShowMessage(
					follower.GetFullName()
					+ this._languageHandler.ShowTranslation(" has recovered completely from ", LanguagesSupported.en) + 
							(follower.followerGender == FollowerGender.Male ? 
								this._languageHandler.ShowTranslation("his", LanguagesSupported.en)
								: 
								this._languageHandler.ShowTranslation("her", LanguagesSupported.en)) 
							+ this._languageHandler.ShowTranslation(" injuries", LanguagesSupported.en),
						GUIStyleLibrary.Instance.TextColorGreenLight, false);
				} else
				{
					PlayerMessage.Instance.ShowMessage(
					follower.GetFullName()
					+ this._languageHandler.ShowTranslation("s condition has improved", LanguagesSupported.en),
					GUIStyleLibrary.Instance.TextColorGreenLight, false);
				}
			} else
			{
				return this._treatment.CalculateCostTreatment (follower);
			}
			
			counter++;
		}

		// This is reached only when the patient list is empty, since a non-empty list always
		// returns from the loop.
		foreach (Follower follower in listofFollowers)
		{
			if (follower.injuryLevel == 0 && follower.followerState == FollowerState.Normal)
			{
				base_condition = false;
				break;
			}
		}
		
		if (base_condition)
		{
			this._playerInfo.movesLeft = 0;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Unselects the previous crafting task.
	/// </summary>
	public void UnselectPreviousCraftTask ()
	{
		// A value of -1 means no item. The construction costs are updated with it before the
		// selection itself is cleared.
		this._tinkering.UpdateConstructionCosts (-1);
		this.lastSelectedFollower.SelectedContructionItem = -1;
		this.lastSelectedFollower.CurrentAction = Actions.None;
	}
	
	/// <summary>
	/// Unselects the previous crafting task.
	/// </summary>
	public void UnselectPreviousCraftTask (Follower f)
	{
		this._tinkering.UpdateConstructionCosts (-1, f);
		f.SelectedContructionItem = -1;
		f.CurrentAction = Actions.None;
	}

	/// <summary>
	/// Recalculates the variables.
	/// </summary>
	public void ReCalculateVariables()
	{
		// When the player camps, always ensure that the list gets sorted
		// as follower skills will have changed.
		this.sortList = true;
		
		// Available doctors are added first and the player last, then the list is reversed. The
		// player is first to treat, and the rest run in reverse of followerList.
		this.doctors.Clear();
		this.doctors.AddRange(this.GetDoctorForTreatment(this._playerInfo.followerList));
		//Add player at the end of doctors list, this will ensure that player (Protag) treats
		//patients before the other followers
		this.doctors.Add(this.actualPlayer);
		
		//Creates in invert order, player first
		this.doctors.Reverse();
		
		// Reset tinkering costs
		this._tinkering.costWood = this._tinkering.costRope = this._tinkering.costOil = this._tinkering.costMetal = 0;

		// Reload our followers list
		this.listofFollowers = this._playerInfo.GetFollowersNonDeadOrAbsent();
		var rankComparer = new RankComparer();
		this.listofFollowers.Sort(rankComparer);		
		this.developingInventions.Clear();
		
		// Recalculate tinkering material costs in case rope or wood
		// has been used elsewhere
		foreach (Follower follower in this.listofFollowers)
		{
			// First, check if our resources are still valid with the craftable item we selected previously
			if (follower.SelectedContructionItem != -1)
			{
				CraftableItem craftableItem = this.GetFollowerCraftableitem(follower);
				bool checkResourcesForConstruction = true;

				// Any single material short of the item's need cancels that follower's crafting.
				// Partial construction is never kept.
				if (craftableItem.materialMetal > this._playerInfo.materialMetal || craftableItem.materialOil > this._playerInfo.materialOil
					|| craftableItem.materialRope > this._playerInfo.materialRope || craftableItem.materialWood > this._playerInfo.materialWood)
				{
					checkResourcesForConstruction = false;
				}

				// If we have insufficient resources, undo our selection and unassign this follower from crafting
				if (checkResourcesForConstruction == false)
				{
					UnselectPreviousCraftTask(follower);
					follower.CurrentAction = Actions.None;
				}
				else
				{
					// Otherwise, add it's costs to the UI.
					try
					{
						// A failure while adding one follower's costs is logged and skipped, so
						// the remaining followers are still processed.
						this._tinkering.UpdateConstructionCostsSelectedDevelopment(follower.SelectedContructionItem);
					}
					catch(Exception ex)
					{
						Debug.LogError(ex);	
					}
				}
			}
			
			// Check if a follower has an invention that they are selecting
			// and if their skill level has dropped below the requirement
			// we remove the invention. We need to do this here as sometimes developing an invention
			// at level 19 will turn into level 21 within one encounter
			// and you dont want them to continue developing it unecessairly
			bool isFollowerLevelReached = true;
			
			// Do we actually have an invention assigned?
			if (follower.CurrentAction == Actions.Invent && !this.developingInventions.Contains(follower.CurrentinventionAssigned) &&
			follower.CurrentinventionAssigned != InventionTypes.None)
			{
				this.developingInventions.Add(follower.CurrentinventionAssigned);
			}
			
			if (follower.CurrentinventionAssigned == InventionTypes.None)
			{
				// Just in case we forgot to clear the action
				if(follower.CurrentAction == Actions.Invent)
				{
					follower.CurrentAction = Actions.None;	
				}
				
				continue;
			}
			
			// Otherwise we process the follower invention assignment
			// Check if their skill level is sufficient for
			// what they are currently working on
			if (this._playerInfo.CampingInventionsInfo[follower.CurrentinventionAssigned].UnlockLevel  > (follower.SkillTinkering * this._tinkering.tinkeringskillInventRelation))
			{
				isFollowerLevelReached = false;	
			}
			
			// Finally check if our flag tells us to remove the invention, if so, unassign everything
			if (!isFollowerLevelReached)
			{
				this._playerInfo.CampingInventionsInfo[follower.CurrentinventionAssigned].UnderDevelop = false;
				
				// Early invention progress is deleted but we can assume that materials
				// required for the invention would have been used in developing it and are
				// no longer accessible, thus the invention maintains a defunct status until
				// this failsafe
				if(this.developingInventions.Contains(follower.CurrentinventionAssigned))
				{
					this.developingInventions.Remove(follower.CurrentinventionAssigned);	
				}
				
				Debug.Log("Finishing this invention");
				follower.CurrentinventionAssigned = InventionTypes.None;
				follower.CurrentAction = Actions.None;
			}
		}
		
		////LOAD TINKERING IMAGES
		var subObjectDesc = "InventionProgress" + "-";
		var iconstring = string.Empty;

		
		// The previous textures are released before reloading, since the unlock levels, and with
		// them the file names, may have changed.
		Debug.Log("Unloading from memory previous tinkering images");
		Resources.UnloadAsset(this.tinkeringTextureAxe[0]);
		Resources.UnloadAsset(this.tinkeringTextureAxe[1]);
		Resources.UnloadAsset(this.tinkeringTexturePickaxe[0]);
		Resources.UnloadAsset(this.tinkeringTexturePickaxe[1]);
		Resources.UnloadAsset(this.tinkeringTextureCart[0]);
		Resources.UnloadAsset(this.tinkeringTextureCart[1]);
		Resources.UnloadAsset(this.tinkeringTextureTent[0]);
		Resources.UnloadAsset(this.tinkeringTextureTent[1]);
			
		Debug.Log("Loading from memory previous tinkering images");
		foreach (InventionTypes type in Enum.GetValues(typeof(InventionTypes)))
		{
			switch (type)
			{
				case InventionTypes.Axe:
					// The unlock level is zero-padded to two digits. Level 7 loads
					// "Invention/InventionProgress-07" and "Invention/InventionProgress-07Greyed";
					// level 12 loads "-12". Slot 0 is always the greyed texture and slot 1 the
					// normal one.
					iconstring = (PlayerInfo.instance.CampingInventionsInfo[type].UnlockLevel < 10)
					? "0" + PlayerInfo.instance.CampingInventionsInfo[type].UnlockLevel
					: PlayerInfo.instance.CampingInventionsInfo[type].UnlockLevel.ToString();
					this.tinkeringTextureAxe[0] = Resources.Load("Invention/" + subObjectDesc + iconstring + "Greyed") as Texture;
					this.tinkeringTextureAxe[1] = Resources.Load("Invention/" + subObjectDesc + iconstring) as Texture;
					Debug.Log("Invention/" + subObjectDesc + iconstring);
					Debug.Log("Invention/" + subObjectDesc + iconstring + "Greyed");
					break;					
				case InventionTypes.Cart:
					iconstring = (PlayerInfo.instance.CampingInventionsInfo[type].UnlockLevel < 10)
					? "0" + PlayerInfo.instance.CampingInventionsInfo[type].UnlockLevel
					: PlayerInfo.instance.CampingInventionsInfo[type].UnlockLevel.ToString();
					this.tinkeringTextureCart[0] = Resources.Load("Invention/" + subObjectDesc + iconstring + "Greyed") as Texture;
					this.tinkeringTextureCart[1] = Resources.Load("Invention/" + subObjectDesc + iconstring) as Texture;
					Debug.Log("Invention/" + subObjectDesc + iconstring);
					Debug.Log("Invention/" + subObjectDesc + iconstring + "Greyed");
					break;
				case InventionTypes.Pickaxe:
					iconstring = (PlayerInfo.instance.CampingInventionsInfo[type].UnlockLevel < 10)
					? "0" + PlayerInfo.instance.CampingInventionsInfo[type].UnlockLevel
					: PlayerInfo.instance.CampingInventionsInfo[type].UnlockLevel.ToString();
					this.tinkeringTexturePickaxe[0] = Resources.Load("Invention/" + subObjectDesc + iconstring + "Greyed") as Texture;
					this.tinkeringTexturePickaxe[1] = Resources.Load("Invention/" + subObjectDesc + iconstring) as Texture;
					Debug.Log("Invention/" + subObjectDesc + iconstring);
					Debug.Log("Invention/" + subObjectDesc + iconstring + "Greyed");
					break;
				case InventionTypes.Tent:
					iconstring = (PlayerInfo.instance.CampingInventionsInfo[type].UnlockLevel < 10)
					? "0" + PlayerInfo.instance.CampingInventionsInfo[type].UnlockLevel
					: PlayerInfo.instance.CampingInventionsInfo[type].UnlockLevel.ToString();
					this.tinkeringTextureTent[0] = Resources.Load("Invention/" + subObjectDesc + iconstring + "Greyed") as Texture;
					this.tinkeringTextureTent[1] = Resources.Load("Invention/" + subObjectDesc + iconstring) as Texture;
					Debug.Log("Invention/" + subObjectDesc + iconstring);
					Debug.Log("Invention/" + subObjectDesc + iconstring + "Greyed");
					break;
			}			
		}

		// Reset the followers who are developing the inventions
		this.nameTinkeringTent = string.Empty;
		this.nameTinkeringPickaxe = string.Empty;
		this.nameTinkeringAxe = string.Empty;
		this.nameTinkeringCart = string.Empty;
		
		foreach (Follower follower in this._playerInfo.followerList)
		{		
			if (follower.CurrentAction == Actions.Invent)
			{
				switch (follower.CurrentinventionAssigned)
				{
					case InventionTypes.Axe:
						// The family name is shown when set, with the given name as the fallback.
						this.nameTinkeringAxe = (follower.followerFamilyName != string.Empty)
							? follower.followerFamilyName
							: follower.followerGivenName;
						break;
				
					case InventionTypes.Pickaxe:
						this.nameTinkeringPickaxe = (follower.followerFamilyName != string.Empty)
							? follower.followerFamilyName
							: follower.followerGivenName;
						break;
				
					case InventionTypes.Cart:
						this.nameTinkeringCart = (follower.followerFamilyName != string.Empty)
							? follower.followerFamilyName
							: follower.followerGivenName;
						break;
				
					case InventionTypes.Tent:
						this.nameTinkeringTent = (follower.followerFamilyName != string.Empty)
							? follower.followerFamilyName
							: follower.followerGivenName;
						break;
				}
			}
			
			// Only Doctor-type followers are added here. Shamans get into the list only through
			// GetDoctorForTreatment above.
			if (follower.followerType == FollowerType.Doctor)
			{
				if (follower.injuryLevel == 0 && follower.followerState == FollowerState.Normal)
				{
					if (!this.doctors.Contains(follower))
					{
						this.doctors.Add(follower);
					}
				}
				else if (follower.PatientAssigned != null)
				{
					// Set doctor state to unassigned, since he/she is no more able to be a doctor
					follower.CurrentAction = Actions.None;
					this.doctors.Remove(follower);
					
					follower.PatientAssigned.CurrentAction = Actions.None;
					follower.PatientAssigned.DoctorAssigned = null;
					follower.PatientAssigned = null; //removing patient
				}
			}
		}

		this.minMaxList.Clear();
		
		// Count the total cost for each doctor
		foreach (Follower doctor in this.doctors)
		{
			if (doctor.PatientAssigned != null)
			{
				this._treatment.AddCostTreatment(doctor.PatientAssigned);
			}
		}
		
		// Recalculate variables
		foreach (Follower doctor in this.doctors)
		{
			if (doctor.PatientAssigned == null)
			{
				continue;
			}
			
			Follower patient = doctor.PatientAssigned;
			
			// Don't reset everything, keep doctor and patient assigned.
			
			bool enoughMedicine = true;
			
			if (this.minMaxList.Count == 1)
			{
				// The tracked cost plus, for a patient without a doctor, the minimum cost must fit
				// the medicine in stock.
				if ((this.minMaxList[0] + (patient.DoctorAssigned == null ? this._treatment.GetMinimumCost(patient) : 0)) > this._playerInfo.resourceMedicine)
				{
					enoughMedicine = false;
				}
			}
			else if (this.minMaxList.Count > 1)
			{
				if ((this.minMaxList[0] + (patient.DoctorAssigned == null ? this._treatment.GetMinimumCost(patient) : 0)) > this._playerInfo.resourceMedicine)
				{
					enoughMedicine = false;
				}
			}
			else
			{
				// With no cost tracked yet, a pair is kept only if the patient's minimum cost fits
				// the medicine in stock.
				if (this._treatment.GetMinimumCost(patient) > this._playerInfo.resourceMedicine)
				{
					enoughMedicine = false;
				}
			}

			// Pairs the medicine cannot cover are undone through the patient side, which also
			// subtracts their cost.
			if (!enoughMedicine && patient != null)
			{
				// If there's not enough medicine to treat, unassign the doctor
                this.UnselectPreviousTreatmentTask(patient);
			}
		}
		
		// Finally process location specific flags
		int counter;
		// A non-zero CannonBroken counter offers the cannon repair task. The ContainsKey check
		// keeps it from being added twice.
		if (GamePlay.instance.FunctionDict.TryGetValue("CannonBroken", out counter))
		{
			if (counter != 0 && !this._playerInfo.ListContextualTask.ContainsKey("Repair the cannon"))
			{
				this._playerInfo.ListContextualTask.Add("Repair the cannon", true);
			}
		}
		
		if (GamePlay.instance.FunctionDict.TryGetValue("EquipmentLost", out counter))
		{
			// The equipment repair task appears only once more than 5 equipment losses have been
			// counted.
			if (counter >5 && !this._playerInfo.ListContextualTask.ContainsKey("Repair broken equipment"))
			{
				this._playerInfo.ListContextualTask.Add("Repair broken equipment", true);
			}
		}
		
		foreach(Follower follower in this._playerInfo.followerList)
		{
			// A memorial task is offered once for each dead, unburied follower, keyed by given
			// name. Two dead followers with the same given name share one task.
			if (follower.followerState == FollowerState.Dead && !follower.Buried && !this._playerInfo.ListContextualTask.ContainsKey("Arrange memorial service for " + follower.followerGivenName))
				this._playerInfo.ListContextualTask.Add("Arrange memorial service for " + follower.followerGivenName, true);
			
			// Injured followers without a doctor lose crafting, camp tasks and inventions. Above
			// level 5 the follower is killed and all assignments, treatment included, are undone.
			if (follower.injuryLevel > 0 && follower.injuryLevel <= 5)
			{
				if (follower.DoctorAssigned == null)
				{
					this.UnselectPreviousCraftTask(follower);
					this.UnselectPreviousPostTask(follower);
					this.UnassignInventionDevelopment(follower);
				}
			}
			else if (follower.injuryLevel > 5 && follower.followerState != FollowerState.Dead)
			{
				this._playerInfo.KillFollower(follower);
				this.UnselectPreviousCraftTask(follower);
				this.UnselectPreviousPostTask(follower);
				this.UnassignInventionDevelopment(follower);
				this.UnselectPreviousTreatmentTask(follower);
				
			}
		}
		
		// When auto-allocation is on, default meat rations are reapplied after every
		// recalculation.
		if(GamePlay.instance.AutoAllocateMeat)
		{
			this._rations.SetDefaultMeatRations();
		}
		
		// Used to fadein any changes to the probability
		UpdateProbabilities();
	}
	
	/// <summary>
	/// Update our calculations and any animations
	/// required due to skill chagnes.
	/// </summary>
	public void UpdateProbabilities()
	{
		// The old values are kept so that only an odds value that actually changed restarts its
		// bottom-bar animation.
		int oldGuard = this.ProbabilityGuard;
		int oldPatrol = this.ProbabilityPatrol;
		int oldHunt = this.ProbabilityHunt;
		
		this.ProbabilityGuard = this._tasks.GetSkillCheckProbability(GamePlay.instance.WorldareaInfo[this._playerInfo.CurrentWorldArea].guard, this.GetGuardStats());
		this.ProbabilityPatrol = this._tasks.GetSkillCheckProbability(GamePlay.instance.WorldareaInfo[this._playerInfo.CurrentWorldArea].patrol, this.GetPatrolStats());
		this.ProbabilityHunt = this._tasks.GetSkillCheckProbability(GamePlay.instance.WorldareaInfo[this._playerInfo.CurrentWorldArea].hunt, this.GetHuntingStats());
		
		// Play our probability change animation
		if (ProbabilityGuard != oldGuard)
		{
			animGuardFrame = 0;
		}
		if (ProbabilityPatrol != oldPatrol)
		{
			animPatrolFrame = 0;
		}
		if (ProbabilityHunt != oldHunt)
		{
			animHuntFrame = 0;
		}
	}
	
	/// <summary>
	/// Gets the follower craftableitem.
	/// </summary>
	/// <param name="follower">
	/// A <see cref="Follower"/>
	/// </param>
	/// <returns>
	/// A <see cref="CraftableItem"/>
	/// </returns>
	public CraftableItem GetFollowerCraftableitem(Follower follower)
	{
		// With no selection (-1), a Barricade item is returned so callers always get a non-null
		// CraftableItem.
		return (follower.SelectedContructionItem != -1)
			? this._tinkering.CraftableItemList[follower.SelectedContructionItem]
			: new CraftableItem(CraftableItemType.Barricade);
	}
	
	/// <summary>
	/// Untreated injured followers may get worse, depending on the risk of their injury.
	/// </summary>
	private void MakeFollowersGetWorse()
	{
		bool base_condition = true;
		
		foreach (Follower follower in this._playerInfo.followerList)
		{			
			// Followers with a doctor, or already treated this night (treatedPatients), are
			// skipped. Only untreated, Normal followers can worsen. TreatPatients must
			// therefore fill treatedPatients before this runs.
			if (follower.followerState != FollowerState.Normal || follower.DoctorAssigned != null
				|| this.treatedPatients.Contains(follower))
			{
				continue;
			}
			
			if (follower.injuryLevel == 0)
			{
				continue;
			}
			
			foreach (Injury injury in this.injuriesManager.Injuries)
			{
				// Only process the injury matching the follower's injury type
				if (injury.Name == follower.injuryType)
				{
					// Roll against the risk of the injury getting worse
					int r = UnityEngine.Random.Range(0,100);
					Debug.Log("Injury type: " + follower.injuryType + " level: " + follower.injuryLevel);
					
					// Apply the increase, up to level 5
					if (follower.injuryLevel <= 5 && injury.Risk[follower.injuryLevel - 1] > r)
					{
						follower.injuryLevel++;
						PlayerMessage.Instance.ShowMessage(
						follower.GetFullName()
						+ this._languageHandler.ShowTranslation("s condition has deteriorated due to lack of treatment", LanguagesSupported.en),
						GUIStyleLibrary.Instance.TextColorRedLight, false);
					}
					
					// Rising past level 5 kills the follower. The doctor link, the invention flag
					// and any developingInventions entry are dropped so no other screen keeps them
					// assigned.
					if (follower.injuryLevel > 5 && follower.followerState != FollowerState.Dead)
					{
						PlayerInfo.instance.KillFollower(follower);
						follower.CurrentAction = Actions.None;
						
						if (follower.DoctorAssigned != null)
						{
							follower.DoctorAssigned.PatientAssigned = null;
							this.listAssignedDoctors.Remove(follower.DoctorAssigned);
							follower.DoctorAssigned = null;
						}
						
						// Unselect invention if this follower was creating an invention
						foreach (InventionTypes invent in Enum.GetValues(typeof(InventionTypes)))
						{
							if (invent == InventionTypes.None)
							{
								continue;	
							}
							
							if (follower.CurrentinventionAssigned == invent)
							{
								Debug.Log(" _playerInfo.CampingInventionsInfo[invent].UnderDevelop = false");
								this._playerInfo.CampingInventionsInfo[invent].UnderDevelop = false;
								break;
							}							
						}
						
						if(this.developingInventions.Contains(follower.CurrentinventionAssigned))
						{
							this.developingInventions.Remove(follower.CurrentinventionAssigned);	
						}
						
						follower.CurrentinventionAssigned = InventionTypes.None;
						
					}
				}
			}
		}
		
		// This scans the whole followerList, dead followers included. If not one follower has
		// injuryLevel 0, the player loses all remaining moves.
		foreach (Follower follower in this._playerInfo.followerList)
		{
			if (follower.injuryLevel == 0)
			{
				base_condition = false;
				break;
			}
		}
		
		if (base_condition)
		{
			this._playerInfo.movesLeft = 0;
		}
	}
	
	/// <summary>
	/// Draws the portraits.
	/// </summary>
	/// <param name="portraitWidth">Portrait width.</param>
	/// <param name="portraitHeight">Portrait height.</param>
	/// <param name="totalnumberOfColumns">Total number of columns</param>
	/// <param name="pageWidth">Page width.</param>
	/// <param name="imagePos">Image position.</param>
	/// <param name="followers">Followers.</param>
	/// <param name="Ypos">The vertical position of this component</param>
	private void DrawPortraits(
			int portraitWidth, int portraitHeight, int totalnumberOfColumns,
			int pageWidth, Rect imagePos, List<Follower> followers,
			int Ypos)
	{
		int rowoffset = 0;
		rowoffset = pageWidth / totalnumberOfColumns;
		
		int counter = 0;
		int col = 0;
		int tempymargin = Ypos;
		int tempxmargin = this.marginleft5;
		tempymargin += this.vertPosOffset;
		
		foreach (Follower follower in followers)
		{
			// The follower's column is counter mod columns. With the single column used by OnGUI
			// every follower starts a new row.
			col = counter % totalnumberOfColumns;
			
			if ((col > 0) && (counter > 0))
			{
				tempxmargin += rowoffset;
			}
			else
			{
				tempxmargin = this.marginleft5;
			}
			
			// Each new row moves down by the portrait height plus one headline line and a margin,
			// with a trim line drawn just above it.
			if ((counter % totalnumberOfColumns == 0) && (counter > 0))
			{
				tempymargin += portraitHeight + (int)this.headlineStyle.CalcSize(new GUIContent ("X")).y + this.topmargin5;
				
				DrawTrimLine(pageWidth, tempymargin - (int)this.headlineStyle.CalcSize(new GUIContent ("X")).y + 1, DialogGUI.TrimBarDirection.Down, 5);
			}
			
			
			// draw frame around user				
			Rect tempNamePlate = new Rect(this.marginleft5, tempymargin + (follower.followerTextureTiny.height / 2) - (this.guiStyleLib.selectedFollower.height/2) - 1, this.guiStyleLib.selectedFollower.width, this.guiStyleLib.selectedFollower.height);
			
			bool flagWasMouseOver = false;
			
			// The selected follower gets the selection frame. Otherwise hovering draws the hover
			// frame, and flagWasMouseOver later swaps the portrait button style.
			if (this.lastSelectedFollower == follower)
			{
				GUI.DrawTexture(tempNamePlate, this.guiStyleLib.selectedFollower);
			}
			else if (tempNamePlate.Contains(Event.current.mousePosition))
			{
				GUI.DrawTexture(tempNamePlate, this.guiStyleLib.hoverFollower);
				flagWasMouseOver = true;
			}
			
			//draw actual portrait
			GUI.DrawTexture(new Rect(tempxmargin, tempymargin, follower.followerTextureTiny.width, follower.followerTextureTiny.height), follower.followerTextureTiny);
			int xposoffset = pageWidth-this.tasksOffsetX;
			switch (follower.GetAction())
			{
			case Actions.Tasks:
				switch (follower.taskAssigned)
				{
					case Task.Guarding:
						GUI.DrawTexture(new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height), this.campGuardIcon);
						if (new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height).Contains(Event.current.mousePosition))
						{
							tooltiptext = follower.GetFullName() + this._languageHandler.ShowTranslation("taskGuarding", LanguagesSupported.en);
						}
						break;
					case Task.Herbalism:
						GUI.DrawTexture(new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height), this.campAlchemyIcon);
						if (new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height).Contains(Event.current.mousePosition))
						{
							tooltiptext = follower.GetFullName() + this._languageHandler.ShowTranslation("taskAlchemy", LanguagesSupported.en);
						}
						break;
					case Task.Hunting:
						GUI.DrawTexture(new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height), this.campHuntingIcon);
						if (new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height).Contains(Event.current.mousePosition))
						{
							tooltiptext = follower.GetFullName() + this._languageHandler.ShowTranslation("taskHunting", LanguagesSupported.en);
						}
						break;
					case Task.Patrolling:
						GUI.DrawTexture(new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height), this.campPatrolIcon);
						if (new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height).Contains(Event.current.mousePosition))
						{
							tooltiptext = follower.GetFullName() + this._languageHandler.ShowTranslation("taskPatrolling", LanguagesSupported.en);
						}
						break;
					case Task.Preserving:
						GUI.DrawTexture(new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height), this.campPreserveIcon);
						if (new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height).Contains(Event.current.mousePosition))
						{
							tooltiptext = follower.GetFullName() + this._languageHandler.ShowTranslation("taskPreserving", LanguagesSupported.en);
						}
						break;
					case Task.None:
						GUI.DrawTexture(new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height), this.campEmptyIcon);
						if (new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height).Contains(Event.current.mousePosition))
						{
							tooltiptext = follower.GetFullName() + this._languageHandler.ShowTranslation("taskNone", LanguagesSupported.en);
						}
						break;
				}
				break;
			case Actions.Contextual:
				GUI.DrawTexture(new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campTreatedIcon.width, this.campTreatedIcon.height), this.campContextualIcon);
				if (new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height).Contains(Event.current.mousePosition))
				{
					tooltiptext = follower.GetFullName() + this._languageHandler.ShowTranslation("taskContextual", LanguagesSupported.en);
				}
				break;
			case Actions.Craft:
				GUI.DrawTexture(new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height), this.campCraftingIcon);
				if (new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height).Contains(Event.current.mousePosition))
				{
					tooltiptext = follower.GetFullName() + this._languageHandler.ShowTranslation("taskConstructing", LanguagesSupported.en);
				}
				break;
			case Actions.Invent:
				GUI.DrawTexture(new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height), this.campInventIcon);
				if (new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height).Contains(Event.current.mousePosition))
				{
					tooltiptext = follower.GetFullName() + this._languageHandler.ShowTranslation("taskInventing", LanguagesSupported.en)  + this._languageHandler.ShowTranslation(follower.CurrentinventionAssigned.ToString(), LanguagesSupported.en);
				}
				break;
			case Actions.Treating:
				GUI.DrawTexture(new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campTreatingIcon.width, this.campTreatingIcon.height), this.campTreatingIcon);
				if (new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height).Contains(Event.current.mousePosition))
				{
					tooltiptext = follower.GetFullName() + this._languageHandler.ShowTranslation("taskTreating", LanguagesSupported.en)  + follower.PatientAssigned.GetFullName();
				}
				break;
			case Actions.Treated:
				GUI.DrawTexture(new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campTreatedIcon.width, this.campTreatedIcon.height), this.campTreatedIcon);
				if (new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height).Contains(Event.current.mousePosition))
				{
					tooltiptext = follower.GetFullName() + this._languageHandler.ShowTranslation("taskTreatment", LanguagesSupported.en) + follower.DoctorAssigned.GetFullName();
				}
				break;
			case Actions.None:
				GUI.DrawTexture(new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height), this.campEmptyIcon);
				if (new Rect(xposoffset, tempymargin + this.tasksYOffset, this.campEmptyIcon.width, this.campEmptyIcon.height).Contains(Event.current.mousePosition))
				{
					tooltiptext = follower.GetFullName() + this._languageHandler.ShowTranslation("taskNone", LanguagesSupported.en);
				}
				break;
			}
			
			//
			// Draw the follower full name
			//
			var working = follower.GetFullName();
			
			int tempx = tempxmargin + portraitWidth + this.marginleft5;
			int tempy = tempymargin;
			GUI.Label(new Rect(tempx, tempy, nameStyle.CalcSize(new GUIContent(working)).x, nameStyle.CalcSize(new GUIContent(working)).y), new GUIContent(working), nameStyle);
		
			
			//
			// Draw the type and rank icons
			//
			tempy += this.topmargin5 + (int)this.infoStyle.CalcSize(new GUIContent (working)).y;
			Rect t1 = new Rect(tempx, tempy, this.SmallIconFrame.width, this.SmallIconFrame.height);
			Rect t2 = new Rect (
				t1.center.x - this.SoldierIconSmall.width/2, 
				t1.center.y - this.SoldierIconSmall.height/2, 
				this.SoldierIconSmall.width, 
				this.SoldierIconSmall.height
			);
			GUI.DrawTexture(t1, this.SmallIconFrame);
			GUI.DrawTexture(t2, this.smalliconsTypeDict[follower.followerType]);
			
			if (t2.Contains(Event.current.mousePosition))
			{
				tooltiptext = this._languageHandler.ShowTranslation("characterType" + follower.followerType, LanguagesSupported.en);
			}
			
			int temp2 = tempx + this.marginleft5 + this.SmallIconFrame.width;
			Rect t3 = new Rect(temp2, t1.yMin, this.SmallIconFrame.width, this.SmallIconFrame.height);
			Rect t4 = new Rect (
				t3.center.x - this.RankRecruitIconSmall.width/2, 
				t3.center.y - this.RankRecruitIconSmall.height/2, 
				this.RankRecruitIconSmall.width, 
				this.RankRecruitIconSmall.height
			);
			GUI.DrawTexture(t3, this.SmallIconFrame);
			GUI.DrawTexture(t4, this.smalliconsRankDict[follower.followerRank]);
			
			if (t4.Contains(Event.current.mousePosition))
			{
				tooltiptext = this._languageHandler.ShowTranslation("rank" + follower.followerRank.ToString(), LanguagesSupported.en);
			}
			
			//
			// Draw food allocation for follower
			if (follower.MeatAssigned > 0 || follower.RationsAssigned > 0)
			{
				int index = 0;
				string tooltip = string.Empty;

				// Rations are checked before meat, so a follower with any rations shows the ration
				// icon and their meat is not shown. The indices 0..4 follow the order none, 1
				// ration, 1 meat, 2 rations, 2 meat shared by iconsRationsSmall and rationsLabel.
				if (follower.RationsAssigned == 0)
				{
					if (follower.MeatAssigned == 0)
					{
						index = 0;
						tooltip = this._languageHandler.ShowTranslation("foodAssignedNone", LanguagesSupported.en);
					}
					else if (follower.MeatAssigned == 1)
					{
						index = 2;
						tooltip = this._languageHandler.ShowTranslation("foodAssignedMeat1", LanguagesSupported.en);
					}
					else if (follower.MeatAssigned == 2)
					{
						index = 4;
						tooltip = this._languageHandler.ShowTranslation("foodAssignedMeat2", LanguagesSupported.en);
					}
				}
				else if (follower.RationsAssigned == 1)
				{
					index = 1;
					tooltip = this._languageHandler.ShowTranslation("foodAssignedRation1", LanguagesSupported.en);
				}
				else if (follower.RationsAssigned == 2)
				{
					index = 3;
					tooltip = this._languageHandler.ShowTranslation("foodAssignedRation2", LanguagesSupported.en);
				}

				int temp3 = temp2 + this.marginleft5 + this.iconsRationsSmall[index].width;
				Rect t5 = new Rect( temp3, t1.yMin,
					this.iconsRationsSmall[index].width, this.iconsRationsSmall[index].height
				);
				
				GUI.DrawTexture(t5, this.iconsRationsSmall[index]);
				
				if (t5.Contains(Event.current.mousePosition))
				{
					tooltiptext = tooltip;
				}
			}

			//
			// Draw skill labels and numbers
			var tempstrings = new string[] { "G", "P", "H", "A", "T" };
			var tempints = new int[] {
				follower.SkillGuarding,
				follower.SkillPatrolling,
				follower.SkillHunting,
				follower.SkillHerbalism,
				follower.SkillTinkering
			};
			var tempstrings2 = new string[] {
				follower.SkillGuarding.ToString(),
				follower.SkillPatrolling.ToString(),
				follower.SkillHunting.ToString(),
				follower.SkillHerbalism.ToString(),
				follower.SkillTinkering.ToString()
			};
			int tempxposskills = 0;
			Color guilabelcolor = GUI.color;
			
			for (int i = 0; i < tempstrings.Length; i ++)
			{
				// The skill that drives the assigned task is drawn dark green. Tinkering is
				// highlighted only while inventing or crafting.
				switch (follower.taskAssigned)
				{
						case Task.Guarding:
							if (tempstrings[i] == "G")
							{
								GUI.color = new Color(0, 0.5f, 0);
							}
							break;
						case Task.Herbalism:
							if (tempstrings[i] == "A")
							{
								GUI.color = new Color(0, 0.5f, 0);
							}
							break;
						case Task.Hunting:
						case Task.Preserving:
							if (tempstrings[i] == "H")
							{
								GUI.color = new Color(0, 0.5f, 0);
							}
							break;
						case Task.Patrolling:
							if (tempstrings[i] == "P")
							{
								GUI.color = new Color(0, 0.5f, 0);	
							}
							break;
						default:
							if (tempstrings[i] == "T")
							{
								if (follower.CurrentAction == Actions.Invent || follower.CurrentAction == Actions.Craft)
								{
									GUI.color = new Color(0, 0.5f, 0);	
								}
							}
							break;
				}
				
				// The skills always start two ration-icon widths past the rank icon, whether or
				// not a food icon was drawn.
				int tempx4 = temp2 + (this.marginleft5 + this.iconsRationsSmall[0].width) * 2 + this.marginleft5;
							
				GUI.Label(new Rect(tempx4 + tempxposskills, t1.yMin, this.subMenuInfoNumber.CalcSize(new GUIContent(tempstrings2[i])).x, this.subMenuInfoNumber.CalcSize(new GUIContent(tempstrings2[i])).y), new GUIContent(tempstrings2[i]), this.subMenuInfoNumber);
				GUI.color = guilabelcolor;
				
				if (i != tempstrings.Length - 1)
				{
					GUI.Label(new Rect(tempx4 + tempxposskills + this.subMenuInfoNumber.CalcSize(new GUIContent(" / ")).x, t1.yMin, this.subMenuInfoNumber.CalcSize(new GUIContent(" / ")).x, this.subMenuInfoNumber.CalcSize(new GUIContent(" / ")).y), new GUIContent(" / "), this.subMenuInfoNumber);
					tempxposskills += this.xposSkillsOffset + (int)this.subMenuInfoNumber.CalcSize(new GUIContent(" /_")).x;
				} else
				{
					tempxposskills += this.xposSkillsOffset;
				}
			}
			
			int tempx5 = temp2 + (this.marginleft5 + this.iconsRationsSmall[0].width) * 2 + this.marginleft5;
			if (new Rect(tempx5, t1.yMin, tempxposskills+this.subMenuInfoNumber.CalcSize(new GUIContent("3")).x, this.subMenuInfoNumber.CalcSize(new GUIContent("3")).y).Contains(Event.current.mousePosition))
			{
				tooltiptext = this._languageHandler.ShowTranslation("skillLabels", LanguagesSupported.en);
			}
						
			//
			//draw moral under name
			//
			var moralestring = this._languageHandler.ShowTranslation(follower.MoraleDesc(this._playerInfo), LanguagesSupported.en);
			tempx = tempxmargin + portraitWidth + this.marginleft5;
			tempy += this.HunterIcon.height;
			GUI.Label(new Rect(tempx, tempy, this.infoStyle.CalcSize(new GUIContent (moralestring)).x, this.infoStyle.CalcSize(new GUIContent (moralestring)).y),  new GUIContent (moralestring), this.infoStyle);
			
			//
			// Draw the injury label
			//
			var injuryString = follower.InjuryDesc();
			// Color-Code the condition
			var oldcolour = GUI.color;
			
			// Level 0 is green, 1 to 4 are yellow, and 5 is red. Any other level keeps the current
			// colour.
			switch (follower.injuryLevel)
			{
			case 0:
				GUI.color = this.guiStyleLib.TextColorGreen;	
				break;
			case 1:
				GUI.color = this.guiStyleLib.TextColorYellow;				
				break;
			case 2:
				GUI.color = this.guiStyleLib.TextColorYellow;				
				break;
			case 3:
				GUI.color = this.guiStyleLib.TextColorYellow;				
				break;
			case 4:
				GUI.color = this.guiStyleLib.TextColorYellow;				
				break;
			case 5:
				GUI.color = this.guiStyleLib.TextColorRed;
				break;
			default:
				break;
			}
			
			tempx = tempxmargin + portraitWidth + this.marginleft5;
			tempy += this.topmargin5 + (int)this.infoStyle.CalcSize(new GUIContent (moralestring)).y;

			// Correctly format the string the way we use in our underlying mod data
			injuryString = injuryString.Replace("bone fracture", "bonefracture");
			injuryString = injuryString.Replace("ballistic trauma", "ballistictrauma");
			var words = injuryString.Split(new char[] {' '});
			var gender = String.Empty;
			// When the second word contains "trauma", the first word is looked up with the "Masc"
			// suffix, giving a gendered adjective key.
			if (words.Length > 1 && words[1].Contains("trauma"))
			{
					gender = "Masc";
			}
			
			// Finally create the string to use with translations
			injuryString = string.Empty;
			for(var i = 0; i < words.Length; i++)
			{
				if (i == 0)
				{
					injuryString += this._languageHandler.ShowTranslation(words[i] + gender, LanguagesSupported.en) + 
							(i == words.Length - 1 ? string.Empty : " ");
				}
				else
				{
					injuryString += this._languageHandler.ShowTranslation(words[i], LanguagesSupported.en) + 
						(i == words.Length - 1 ? string.Empty : " ");					
				}
			}

			var injuryContent = new GUIContent(injuryString);
			GUI.Label(new Rect(tempx, tempy, this.infoStyle.CalcSize(injuryContent).x, this.infoStyle.CalcSize(injuryContent).y), injuryContent, this.infoStyle);
			GUI.color = oldcolour;
			
			//draw invisible button over portrait so it is a button
			if (GUI.Button(new Rect(this.marginleft5, tempymargin + (follower.followerTextureTiny.height/2) - (this.guiStyleLib.selectedFollower.height/2) - 1, pageWidth, this.guiStyleLib.selectedFollower.height), new GUIContent (), new GUIStyle ()))
			{
				//Play the button click sound
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(this.soundButtonTap);
				}
				
				lastSelectedFollowerIndex = counter;
				lastSelectedFollower = follower;			
			}
			
			// draw portrait button
			if (this.lastSelectedFollower == follower)
			{
				GUI.Button(new Rect(tempxmargin, tempymargin, this.portraitButtonstyle.normal.background.width, this.portraitButtonstyle.normal.background.height), string.Empty, this.guiStyleLib.portraitButtonTinySelectedStyle);
			}
			else if (flagWasMouseOver)
			{
				// When hovered, the normal background is replaced with the hover art so the
				// portrait looks hovered while the row frame is drawn.
				GUIStyle hackStyle = new GUIStyle(this.guiStyleLib.portraitButtonTinyStyle);
				hackStyle.hover.background = null;
				hackStyle.normal.background = this.guiStyleLib.portraitButtonTinyStyle.hover.background;
				
				GUI.Button(new Rect(tempxmargin, tempymargin, this.portraitButtonstyle.normal.background.width, this.portraitButtonstyle.normal.background.height), string.Empty, hackStyle);
			}
			else
			{
				GUI.Button(new Rect(tempxmargin, tempymargin, this.portraitButtonstyle.normal.background.width, this.portraitButtonstyle.normal.background.height), string.Empty, this.guiStyleLib.portraitButtonTinyStyle);
			}
									
			counter++;
		}
	}
	
	/// <summary>
	/// Removes all tasks from a selected follower
	/// </summary>
	public void UnselectPreviousPostTask ()
	{
		this.lastSelectedFollower.taskAssigned = Task.None;

		// An assigned contextual task is made available again (true) before the follower's slot is
		// reset to None.
		if (lastSelectedFollower.contextualTaskAssigned != ContextualTasks.None.ToString()
		    && this._playerInfo.ListContextualTask.ContainsKey(this.lastSelectedFollower.contextualTaskAssigned))
		{
			this._playerInfo.ListContextualTask[this.lastSelectedFollower.contextualTaskAssigned] = true;
		}

		this.lastSelectedFollower.contextualTaskAssigned = ContextualTasks.None.ToString();
	}
	
	/// <summary>
	/// Removes all tasks from a specified follower
	/// </summary>
	/// <param name="f"></param>
	public void UnselectPreviousPostTask(Follower f)
	{
		f.taskAssigned = Task.None;

		// Same as above for a given follower: the freed contextual task returns to the available
		// list.
		if (f.contextualTaskAssigned != ContextualTasks.None.ToString()
		    && this._playerInfo.ListContextualTask.ContainsKey (f.contextualTaskAssigned))
		{
			this._playerInfo.ListContextualTask[f.contextualTaskAssigned] = true;
		}
		
		f.contextualTaskAssigned = ContextualTasks.None.ToString();
	}
	
	/// <summary>
	/// Removes the greyed out effect and healing effect
	/// </summary>
	/// <param name="doctor">Protagonist is the doctor</param>
	private void RemoveGreyOutDoc(Follower doctor)
	{
		if (this.doctorsGrayedOut != null)
		{
			// Doctors not in the greyed list are ignored.
			this.doctorsGrayedOut.Remove(doctor);
		}
	}
	
	/// <summary>
	/// Get all followers who are doctors or shamans and not sick
	/// </summary>
	/// <returns>The doctor for treatment.</returns>
	/// <param name="partySelectionList">Party selection list.</param>
	private List<Follower> GetDoctorForTreatment(List<Follower> partySelectionList)
	{
		var availabledoctor = new List<Follower>();
				
		foreach(Follower d in partySelectionList)
		{	    
			// Both Doctor and Shaman followers can treat, but only when uninjured and Normal.
			// An unfit one with a patient loses that patient here.
			if(d.followerType == FollowerType.Doctor || d.followerType == FollowerType.Shaman)
			{
				if(d.injuryLevel == 0 && d.followerState == FollowerState.Normal)
				{
					availabledoctor.Add(d);
				}
				else if (d.PatientAssigned != null)
				{
					// The player assigned a doctor to an injured player, we need to unassign
					// the patient since the doctor is injured
					d.PatientAssigned.CurrentAction = Actions.None;
					d.PatientAssigned = null; //removing patient
				}
			}
		}
		
		return availabledoctor;
	}

	/// <summary>
	/// Gettype the specified partySelectionList and followerType.
	/// </summary>
	/// <param name="partySelectionList">Party selection list.</param>
	/// <param name="followerType">Follower type.</param>
	private List<Follower> Gettype (List<Follower> partySelectionList, FollowerType followerType)
	{
		var select = new List<Follower>();
		
		foreach (Follower s in partySelectionList)
		{
			if (s.followerType == followerType)
			{
				select.Add(s);	
			}
		}
		
		return select;
	}
	
	/// <summary>
	/// Camp options.
	/// </summary>
	private enum CampOptions
	{
		Tasks,
		Tinker,
		Rations,
		Treatment,
	}
	
	/// <summary>
	/// Portrait resolution.
	/// </summary>
	public enum PortraitResolution
	{
		Tiny,
		Small
	}
}
