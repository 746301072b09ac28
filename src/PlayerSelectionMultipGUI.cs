/*
 * Sets up and maintains the state of a two-player follower and equipment selection screen that
 * runs in hotseat, client or server mode. Awake stores this object in the static instance, finds
 * the GUIDrawer, DialogGUI and Camera scene objects, and copies divider, trim, size and ratio
 * settings from DialogGUI. Start, which Unity runs after Awake, builds this screen's own GUIStyle
 * objects from GUIStyleLibrary. Each frame, Update clamps the two height values and picks the
 * player names from the stored play mode and the network role.
 */
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using Assets.IndieStoneGames.AdvancedTooltips;

public partial class PlayerSelectionMultipGUI : DialogGUI
{
	private const int maxMeleeRangedSlots = 10;
	
	public int marginTypeWeapon = 5;

	private int maxDefSlots = 20;
	
	private const int maxSlots = 6;
	
	public GameObject scenetransitionManagerMULTIPrefab;
	
	int rankIconRealHeigh = 48;

	/// <summary>
	/// The four promotion costs rise by rank: 100, 400, 1000 and 2000.
	/// </summary>
	private const int promotionCostManAtArms = 100;
	
	private const int promotionCostVeteran = 400;
	
	private const int promotionCostSergeant = 1000;
	
	private const int promotionCostLieutenant = 2000;

	private Options selectedOptionP1;
	private Options selectedOptionP2;
	
	[HideInInspector]
	public string gameName = "Expeditions_Conquistador";

	private string errorMessage = string.Empty;

	/// <summary>
	/// Both arrays have three slots, starting as port 0 and a null address.
	/// </summary>
	private int[] remotePort = new int[3];

	private string[] remoteIP = new string[3];

	private int serverPort = 45671;
	
	public string serverTitle = "SeverNoName";

	public string playerName = string.Empty;

	private string IPServer = "127.0.0.1";

	private float lastHostListRequest = -1000;
	
	private float lastquickplayConnectionTime;
	
	private bool lastMSConnectionAttemptForcedNat;

	private string buttonState = "Hire";
	
	private string tooltiptext = string.Empty;

	public int heightLANList = 200;
	
	private string passwordDirectConnect = string.Empty;

	private string serverName = string.Empty;

	private string passwordServer = string.Empty;

	public string player1Name = "None";

	public string player2Name = "None";

	private GUIStyle button;
	// ---> Camera
	private Camera camera1;

	private AudioClip soundButtonClick1;

	private AudioClip soundButtonTap;
	
	public int vertPosOffset;
	
	public int horizontalColOffset;
	
	public int attribXOffset;
	
	public int attribYOffset;
	
	public int icontopOffset;
	
	public int selectedFollIconLoffset;
	
	public PortraitResolution portraitResolution;
	
	public int offsetYPropertiesLabel;
	
	public int _playerInfoLeftOffset;
	
	public int marginYProperties;
	
	public int righXAttrNumbersOffset;
	
	public int attribnumbersYOffset;
	
	public int attribnumbersDivsionOffset;
	
	private float lastClick = 0;
	
	private Tooltips tooltips;

	private Tooltips tooltipsbase;
	
	private DialogGUI dialogui;
	
	private int vertposition;

	private GUIStyle headlineStyle;
	
	private GUIStyle infoStyle;
	
	private GUIStyle portraitButtonStyle;
	
	private bool serverPasswordProtected;
	private bool useNat = false;
	
	private HostData selectedHost;
	
	private int selectedHostindex;
	
	private int characterSlotWidthHeight;
	
	private int numButton = 2;
	
	/// <summary>
	/// The two tab labels line up with numButton, which is also 2.
	/// </summary>
	private string[] buttonLabel = new string[2]{"Selection","Equipment"};
	
	private int activeTabP1;
	
	private int activeTabP2;
	
	public List<FollowerInfo> followersPlayer1;
	
	public List<FollowerInfo> followersPlayer2;

	private int selectedTypeIndexServer;
	
	private int widthHeightRank_Icons;
	
	public int maxColumnstype = 4;
	
	public GUIStyle characterSlotFilled;
	
	public GUIStyle characterSlotEmpty;
	
	public GUIStyle characterSlotSelectedEmpty;
	
	public GUIStyle characterSlotSelectedFilled;
	
	public int xPosOffsetWPEquip = 128;
	
	private FollowerInfo lastSelectedFollowerPlayer1;
	
	private FollowerInfo lastSelectedFollowerPlayer2;
	
	private bool timing = true;
	
	private GUIStyle buttonTypeStyle;
	
	private int acumulatedXPCostP1;
	
	private int acumulatedXPCostP2;
	
	private List<Weapon> weaponlistMelee;
	
	private List<Weapon> weaponlistRanged;
	
	private Weapons weaponsManager;
	
	private int meleeIndex;
	
	private int rangedIndex;
	
	private GUIStyle labelsEquipmentStyle;

	private GUIStyle headersEquipmentStyle;
	
	private int acumulatedEquipCostP1;
	private int acumulatedEquipCostP2;
	
	//this are use to sync up UI across the computer(s)
	public bool player1Ready = false;
	public bool player2Ready =false;
	
	private float countdown;

		
	private GUIStyle tabStyleOff;
	

	public bool loadingBattleLevel = false;
	
	/// <summary>
	/// Awake assigns this, so the most recently awakened screen is the one the static field points
	/// to.
	/// </summary>
	public static PlayerSelectionMultipGUI instance;

	public List<Follower> P1Followers;
	public List<Follower> P2Followers;
	
	private bool awaitingConfirmationClientDisconnect = false;
	
	private static Dictionary<string, int> hs;
	
	private static Dictionary<string,int> ht;
	
	
	/// <summary>
	/// GameObject.Find returns null when no object has the given name, so a missing "GUIDrawer",
	/// "DialogGUI" or "Camera" object makes the GetComponent call throw a NullReferenceException
	/// here.
	/// </summary>
	private void Awake ()
	{
		instance=this;
		tooltipsaved=string.Empty;
		acumulatedEquipCostP1=0;
		acumulatedEquipCostP2 = 0;
		selectedchoice=-1;
		scrollviewposition = Vector2.zero;
		guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();
		dialogui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();

		// The four follower lists start empty on every Awake, so whatever they held before is
		// dropped.
		followersPlayer1 = new List<FollowerInfo>();
		followersPlayer2 = new List<FollowerInfo>();
		P1Followers = new List<Follower>();
		P2Followers = new List<Follower>();
		// These copies read dialogui, so they must stay below the DialogGUI lookup above.
		verticalBarDivider = dialogui.verticalBarDivider;
		verticalBarDividerSmallBottom = dialogui.verticalBarDividerSmallBottom;
		verticalBarDividerSmallTop = dialogui.verticalBarDividerSmallTop;
		tooltipsbase = new Tooltips();

		buttonTypeStyle = new GUIStyle();
		weaponlistMelee = new List<Weapon>();
		weaponlistRanged = new List<Weapon>();
		weaponsManager = new Weapons();
		
		button = dialogui.buttonGUIstyle;
		buttonGreyedGUIstyle = dialogui.buttonGreyedGUIstyle;
		
		soundButtonClick1 = GUIStyleLibrary.Instance.soundButtonClick;
		soundButtonTap = GUIStyleLibrary.Instance.soundButtonTap;
		
		camera1 = GameObject.Find("Camera").GetComponent<Camera>();	
		trimBottomMiddle = dialogui.trimBottomMiddle;
		trimBottomLeft = dialogui.trimBottomLeft;
		trimBottomRight = dialogui.trimBottomRight;
		trimTopMiddle = dialogui.trimTopMiddle;
		trimTopRight = dialogui.trimTopRight;
		trimTopLeft = dialogui.trimTopLeft;
		// Update clamps the height fraction and the offset from the top that are copied here, so
		// values outside 0 to 1 taken from DialogGUI are corrected on the first frame.
		heightpercentage = dialogui.heightpercentage;
		heightfromtop = dialogui.heightfromtop;
		texturesize=dialogui.texturesize;
		centertexturesize =dialogui.centertexturesize;
		ratioHeight = dialogui.ratioHeight;
		ratioWidth = dialogui.ratioWidth;
		selectionCross = dialogui.selectionCross;
		DoctorIcon = dialogui.DoctorIcon;
		tooltips = new Tooltips();
		
		// Both sizes are in pixels, and the 48-pixel rank icon size equals rankIconRealHeigh.
		characterSlotWidthHeight = 64;
		widthHeightRank_Icons = 48;
		
	}

	/// <summary>
	/// Start relies on GUIStyleLibrary.Instance and LanguageHandler.Instance being set by the time
	/// it runs.
	/// </summary>
	private void Start ()
	{
		loadingBattleLevel = false;
		
		// The GUIStyle copy constructor gives this screen its own styles, so changes to them leave
		// the shared library styles untouched.
		headlineStyle = new GUIStyle(GUIStyleLibrary.Instance.headline18Style);
		infoStyle = new GUIStyle(GUIStyleLibrary.Instance.headline14Style);
		portraitButtonStyle = new GUIStyle(GUIStyleLibrary.Instance.portraitButtonTinyStyle);
	
		labelsEquipmentStyle = new GUIStyle(GUIStyleLibrary.Instance.headline13SerifStyle);
		headersEquipmentStyle = new GUIStyle(GUIStyleLibrary.Instance.headline14Style);
		
		tabStyleOff = new GUIStyle(GUIStyleLibrary.Instance.tabGUIStyleNormal);
		// Setting the hover background to the normal one means an inactive tab does not change its
		// look when the pointer is over it.
		tabStyleOff.hover.background = GUIStyleLibrary.Instance.tabGUIStyleNormal.normal.background;
		
		_languageHandler = LanguageHandler.Instance;
		
		buttonArrowLeftStyle = GUIStyleLibrary.Instance.buttonEqarrowArrowLeftStyle;
		buttonArrowRightStyle = GUIStyleLibrary.Instance.buttonEqarrowArrowRightStyle;

		// The message is written at error level even though it only reports that Start has run.
		UnityEngine.Debug.LogError("PlayerSelectionMultipGUI has executed the Start");
	}

	private void Update ()
	{
		// Clamping runs every frame, so a value set elsewhere to 1.3 or to -0.2 becomes 1 or 0
		// before it is used.
		heightpercentage = Mathf.Clamp(heightpercentage, 0.0f, 1);
		heightfromtop = Mathf.Clamp(heightfromtop,0.0f,1);

		// Hotseat is detected by comparing the stored "PlayMode" string with the enum name. Both
		// names are then fixed labels, whatever is stored under "playerName".
		if(PlayerPrefs.GetString ("PlayMode") == CombatMode.Hotseat.ToString() )	
		{
			this.player1Name = "Player 1";
			this.player2Name = "Player 2";
		}
		else if(Network.isClient)
		{
			// A client writes its own stored name into the second player slot. The comparison
			// means the field is only assigned when the stored name differs.
			if(player2Name != PlayerPrefs.GetString("playerName"))
				player2Name = PlayerPrefs.GetString("playerName");
		}
		else if(Network.isServer)
		{
			// A server fills the first player slot with the locally stored name. If both network
			// checks are false, neither name is changed.
			if(player1Name != PlayerPrefs.GetString("playerName"))
				player1Name = PlayerPrefs.GetString("playerName");
		}
	}
}
