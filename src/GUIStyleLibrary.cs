/*
 * Holds the GUI styles, sounds, textures and colors that other code reads, as public fields of a
 * MonoBehaviour. Unity serializes these fields and they can be set in the Inspector; nothing in
 * this class assigns them. Callers reach the single component through the static Instance
 * property, which finds the scene object named "GUIStyleLibrary" on first use and caches it. Two
 * static helpers work on any GUIStyle. DrawOutline draws a label with a colored outline, and
 * ParseText inserts newlines so text fits a pixel width and reports the wrapped height. The color
 * properties are read-only views of private per-instance values.
 */
using UnityEngine;

public class GUIStyleLibrary : MonoBehaviour
{
	#region text styles
	
	//General	
	public GUIStyle chatStyle;
	/// <summary>
	/// The class's own code never touches these styles; font, size and color all come from whatever
	/// is serialized into each field.
	/// </summary>
	public GUIStyle headline13Style;
	public GUIStyle headline13SerifStyle;
	public GUIStyle headline14Style;
	public GUIStyle headline14SerifStyle;
	public GUIStyle headline16Style;
	public GUIStyle headline18Style;
	public GUIStyle headline18SerifStyle;
	public GUIStyle headline24Style;
	public GUIStyle headline24SerifStyle;
	public GUIStyle headline28Style;
	public GUIStyle headline28SerifStyle;
	public GUIStyle headline36SerifStyle;
	public GUIStyle headline60SerifStyle;
	public GUIStyle title60SerifStyle;

	public GUIStyle resourcestyle;
	
	#endregion

	#region button styles	
	/// <summary>
	/// Button styles mostly come in pairs that share a prefix: a base style plus a Selected or
	/// Greyed variant.
	/// </summary>
	public GUIStyle portraitButtonTinyStyle;
	public GUIStyle portraitButtonTinySelectedStyle;

	public GUIStyle portraitButtonSmallStyle;
	public GUIStyle portraitButtonSmallSelectedStyle;

	public GUIStyle portraitButtonMediumStyle;
	public GUIStyle portraitButtonMediumSelectedStyle;
	
	public GUIStyle buttonStyle;
	public GUIStyle buttonGreyedStyle;

	public GUIStyle buttonSmallStyle;
	public GUIStyle buttonSmallGreyedStyle;

	public GUIStyle buttonLargeStyle;
	public GUIStyle buttonLargeGreyedStyle;	

	public GUIStyle buttonEndTurnStyle;
	public GUIStyle buttonEndTurnGreyedStyle;
	
	public GUIStyle buttonEndPreparationStyle;
	public GUIStyle buttonEndPreparationGreyedStyle;
	
	/// <summary>
	/// buttonRetreatStyle has no Greyed partner, unlike the buttons around it.
	/// </summary>
	public GUIStyle buttonRetreatStyle;
	
	public GUIStyle buttonTradeStyle;
	public GUIStyle buttonTradeGreyedStyle;
	
	public GUIStyle buttonEqarrowArrowLeftStyle;
	public GUIStyle buttonEqarrowArrowLeftGreyedStyle;

	public GUIStyle buttonEqarrowArrowRightStyle;
	public GUIStyle buttonEqarrowArrowRightGreyedStyle;	

	public GUIStyle buttonArrowLeftStyle;
	public GUIStyle buttonArrowLeftGreyedStyle;

	public GUIStyle buttonArrowRightStyle;
	public GUIStyle buttonArrowRightGreyedStyle;
	
	/// <summary>
	/// On and off are two separate styles rather than two states of one style.
	/// </summary>
	public GUIStyle toggleOnStyle;
	public GUIStyle toggleOffStyle;

	public GUIStyle dropdownListTopStyle;
	public GUIStyle dropdownListBottomStyle;
	public GUIStyle dropdownListMiddleStyle;
	
	public GUIStyle dropdownButtonStyleCollapse;
	public GUIStyle dropdownButtonStyleTop;

	public GUIStyle textboxStyle;

	public GUIStyle tutorialStyle;
	public GUIStyle tutorialFadedStyle;
	public GUIStyle tutorialButtonUpStyle;
	public GUIStyle tutorialButtonDownStyle;
	public GUIStyle tutorialButtonLeftStyle;
	public GUIStyle tutorialButtonRightStyle;
	
	public GUIStyle speedButtonPlusStyle;
	public GUIStyle speedButtonPlusGreyedStyle;
	
	public GUIStyle speedButtonMinusStyle;
	public GUIStyle speedButtonMinusGreyedStyle;
	
	public GUIStyle buttonInvisible;
	
	public GUIStyle buttonGameLogStyle;
	
	public GUIStyle combatMessageStyle;
	
	#endregion
	
	#region sounds
    /// <summary>
    /// This class only stores these clips; it never plays any of them.
    /// </summary>
    public AudioClip soundButtonClick;
    public AudioClip soundButtonTap;
    public AudioClip soundTakeScreenshot;
    public AudioClip soundButtonAbility;
    public AudioClip soundButtonPromote;
    public AudioClip soundButtonTrade;

    public AudioClip soundButtonBattle;
    public AudioClip soundButtonBattleVictory;
    public AudioClip soundButtonBattleDefeat;
    public AudioClip soundMakeCamp;
    public AudioClip soundButtonMap;
    public AudioClip soundButtonToggleWindow;
    public AudioClip soundButtonToggle;
    public AudioClip soundDialogChoice;
    public AudioClip soundButtonTab;
    public AudioClip soundInventoryItemEquip;
    public AudioClip soundInventoryItemUnequip;
    public AudioClip soundEquipmentIncrease;
    public AudioClip soundEquipmentDecrease;
    public AudioClip soundGoalStarted;
    public AudioClip soundGoalUpdated;
    public AudioClip soundGoalCompleted;
    public AudioClip soundPickupMaterials;
    public AudioClip soundPickupTreasure;
    public AudioClip soundPickupHerbs;
    public AudioClip soundPickupMeat;
    public AudioClip soundPickupWaterhole;
    public AudioClip soundDoorPortcullis;
    public AudioClip soundDoorStoneGate;
    #endregion

    #region graphics

    /// <summary>
    /// Fields typed as Texture accept any texture asset, because Texture is the base class of
    /// Texture2D and the other texture types.
    /// </summary>
    public Texture arrowSortUp;
    public Texture arrowSortDown;
    public Texture hoverFollower;
    
    /// <summary>
    /// The construct textures form three parallel sets (plain, Hover, Greyed) with the same seven
    /// names in the same order, so adding a construct means adding a field to each of the three
    /// sets.
    /// </summary>
    public Texture constructBarricades;
    public Texture constructCaltrops;
    public Texture constructLantern;
    public Texture constructNetTrap;
    public Texture constructSpikeTrap;
    public Texture constructTorch;
    public Texture constructCannonball;

    public Texture constructBarricadesHover;
    public Texture constructCaltropsHover;
    public Texture constructLanternHover;
    public Texture constructNetTrapHover;
    public Texture constructSpikeTrapHover;
    public Texture constructTorchHover;
    public Texture constructCannonballHover;
    
    public Texture constructBarricadesGreyed;
    public Texture constructCaltropsGreyed;
    public Texture constructLanternGreyed;
    public Texture constructNetTrapGreyed;
    public Texture constructSpikeTrapGreyed;
    public Texture constructTorchGreyed;
    public Texture constructCannonballGreyed;

    public Texture requirementMetal;
    public Texture requirementOil;
    public Texture requirementRope;
    public Texture requirementWood;

    public Texture highlightEffectTexture;

    /// <summary>
    /// Each invent entry has four textures (base, Grey, Hover and HoverUnlock) for tiers 1 to 3 of
    /// Axe, Cart, PickAxe and Tent, so a new tier needs all four.
    /// </summary>
    public Texture inventAxe1;
    public Texture inventAxe1Grey;
    public Texture inventAxe1Hover;
    public Texture inventAxe1HoverUnlock;

    public Texture inventAxe2;
    public Texture inventAxe2Grey;
    public Texture inventAxe2Hover;
    public Texture inventAxe2HoverUnlock;

    public Texture inventAxe3;
    public Texture inventAxe3Grey;
    public Texture inventAxe3Hover;
    public Texture inventAxe3HoverUnlock;

    public Texture inventCart1;
    public Texture inventCart1Grey;
    public Texture inventCart1Hover;
    public Texture inventCart1HoverUnlock;

    public Texture inventCart2;
    public Texture inventCart2Grey;
    public Texture inventCart2Hover;
    public Texture inventCart2HoverUnlock;

    public Texture inventCart3;
    public Texture inventCart3Grey;
    public Texture inventCart3Hover;
    public Texture inventCart3HoverUnlock;

    public Texture inventPickAxe1;
    public Texture inventPickAxe1Grey;
    public Texture inventPickAxe1Hover;
    public Texture inventPickAxe1HoverUnlock;

    public Texture inventPickAxe2;
    public Texture inventPickAxe2Grey;
    public Texture inventPickAxe2Hover;
    public Texture inventPickAxe2HoverUnlock;

    public Texture inventPickAxe3;
    public Texture inventPickAxe3Grey;
    public Texture inventPickAxe3Hover;
    public Texture inventPickAxe3HoverUnlock;

    public Texture inventTent1;
    public Texture inventTent1Grey;
    public Texture inventTent1Hover;
    public Texture inventTent1HoverUnlock;

    public Texture inventTent2;
    public Texture inventTent2Grey;
    public Texture inventTent2Hover;
    public Texture inventTent2HoverUnlock;

    public Texture inventTent3;
    public Texture inventTent3Grey;
    public Texture inventTent3Hover;
    public Texture inventTent3HoverUnlock;

    public Texture selectedFollower;

    /// <summary>
    /// The skill upgrade button is a GUIStyle pair with a Gray variant, while the skill icon next
    /// to it is a plain Texture.
    /// </summary>
    public GUIStyle buttonSkillUpgrade;
    public GUIStyle buttonSkillUpgradeGray;
    public Texture followerSkillIcon;

    //language
    public GUIStyle buttonSpanish;
    /// <summary>
    /// The campaign buttons and the locked texture repeat once for each suffix (_EN, _ES and _DE),
    /// so each added suffix needs the same three fields.
    /// </summary>
    public GUIStyle buttonEnglish;
    public GUIStyle buttonCampaignHispaniola_EN;
    public GUIStyle buttonCampaignYucatan_EN;
    public Texture yucatanLocked_EN;

    public GUIStyle buttonCampaignHispaniola_ES;
    public GUIStyle buttonCampaignYucatan_ES;
    public Texture yucatanLocked_ES;

    public GUIStyle buttonCampaignHispaniola_DE;
    public GUIStyle buttonCampaignYucatan_DE;
    public Texture yucatanLocked_DE;
    
    #region colors
    /// <summary>
    /// Color(r, g, b) takes channels from 0 to 1 and sets alpha to 1. These fields are private, so
    /// Unity does not serialize them and the Inspector cannot change them; each instance gets
    /// exactly these initializer values.
    /// </summary>
    private Color textColorRed = new Color(0.8f,0.2f,0.2f);
    private Color textColorRedLight = new Color(1.0f,0.3f,0.2f);
    private Color textColorYellow = new Color(0.8f,0.8f,0.4f);
    private Color textColorBlue = new Color(0.0f,0.4f,1.0f);
    private Color textColorGreen = new Color(0.0f,0.6f,0.0f);
    private Color textColorGreenLight = new Color(0.2f,0.8f,0.2f);
    /// <summary>
    /// Color.red is (1, 0, 0, 1).
    /// </summary>
    private Color textColorWarning = Color.red;

    /// <summary>
    /// The getter-only properties let callers read the colors but not replace them. Color is a
    /// struct, so each read returns a copy, and changing a channel on that copy leaves the
    /// library's value as it was.
    /// </summary>
    public Color TextColorRed {
        get { return textColorRed; }
    }

    public Color TextColorRedLight
    {
        get { return textColorRedLight; }
    }
	
	public Color TextColorYellow
	{
		get { return textColorYellow; }
	}
	
	public Color TextColorBlue
	{
		get { return textColorBlue; }
	}
	
	public Color TextColorGreen
	{
		get { return textColorGreen; }
	}
	
	public Color TextColorGreenLight
	{
		get { return textColorGreenLight; }
	}
	
	public Color TextColorWarning
	{
		get { return textColorWarning; }
	}
    #endregion

    #region equipment_icons
    //equipment icons
    public Texture[] inventionUnlock;
    /// <summary>
    /// The length of each array comes from serialized data, and nothing here checks it; indexing
    /// past the end throws IndexOutOfRangeException in the caller.
    /// </summary>
    public Texture[] inventionUnlockGray;
    public Texture[] inventionProgress4;
    public Texture[] inventionProgress8;
    public Texture[] inventionProgress16;
    public Texture[] inventionProgressGray4;
    public Texture[] inventionProgressGray8;
    public Texture[] inventionProgressGray16;
    #endregion

    #region items,weapons and abilities

    //WEAPON ICON
    public Texture2D WeaponSword;
    /// <summary>
    /// Weapon and item icons are typed Texture2D, so only 2D textures can be assigned. Each weapon
    /// has a Hover variant, and WeaponNone stands alone.
    /// </summary>
    public Texture2D WeaponSwordHover;
    public Texture2D WeaponMacuahuitl;
    public Texture2D WeaponMacuahuitlHover;
    public Texture2D WeaponHalberd;
    public Texture2D WeaponHalberdHover;
    public Texture2D WeaponSpear;
    public Texture2D WeaponSpearHover;
    public Texture2D WeaponDagger;
    public Texture2D WeaponDaggerHover;
    public Texture2D WeaponKnife;
    public Texture2D WeaponKnifeHover;
    public Texture2D WeaponRifle;
    public Texture2D WeaponRifleHover;
    public Texture2D WeaponBlowpipe;
    public Texture2D WeaponBlowpipeHover;
    public Texture2D WeaponBow;
    public Texture2D WeaponBowHover;
    public Texture2D WeaponNone;

    /// <summary>
    /// Each item has three textures: plain, Hover and Greyed.
    /// </summary>
    public Texture2D ItemBarricade;
    public Texture2D ItemBarricadeHover;
    public Texture2D ItemBarricadeGreyed;

    public Texture2D ItemCaltropTrap;
    public Texture2D ItemCaltropTrapHover;
    public Texture2D ItemCaltropTrapGreyed;

    public Texture2D ItemCannonball;
    public Texture2D ItemCannonballHover;
    public Texture2D ItemCannonballGreyed;

    public Texture2D ItemCrystalOfMictlan;
    public Texture2D ItemCrystalOfMictlanHover;
    public Texture2D ItemCrystalOfMictlanGreyed;

    public Texture2D ItemFountainOfYouthWater;
    public Texture2D ItemFountainOfYouthWaterHover;
    public Texture2D ItemFountainOfYouthWaterGreyed;

    public Texture2D ItemGoldenSpear;
    public Texture2D ItemGoldenSpearHover;
    public Texture2D ItemGoldenSpearGreyed;

    public Texture2D ItemGutierrezBanner;
    public Texture2D ItemGutierrezBannerHover;
    public Texture2D ItemGutierrezBannerGreyed;

    public Texture2D ItemHeirloomMedallion;
    public Texture2D ItemHeirloomMedallionHover;
    public Texture2D ItemHeirloomMedallionGreyed;

    public Texture2D ItemLantern;
    public Texture2D ItemLanternHover;
    public Texture2D ItemLanternGreyed;

    public Texture2D ItemNetTrap;
    public Texture2D ItemNetTrapHover;
    public Texture2D ItemNetTrapGreyed;

    public Texture2D ItemSpikeTrap;
    public Texture2D ItemSpikeTrapHover;
    public Texture2D ItemSpikeTrapGreyed;

    public Texture2D ItemTorch;
    public Texture2D ItemTorchHover;
    public Texture2D ItemTorchGreyed;

    /// <summary>
    /// Each ability has a single texture, with no hover or greyed variant.
    /// </summary>
    public Texture2D AbilityFlawlessDefence;
    public Texture2D AbilityGuard;
    public Texture2D AbilityRebuke;

    public Texture2D AbilityAimedShot;
    public Texture2D AbilityFeint;
    public Texture2D AbilitySmokeBomb;
    public Texture2D AbilityThrowingKnife;

    public Texture2D AbilityCure;
    public Texture2D AbilityRevive;

    public Texture2D AbilityLogistics;

    public Texture2D AbilityCoordinateAttack;
    public Texture2D AbilityDistraction;

    public Texture2D AbilityStun;
    public Texture2D AbilityCharge;
    public Texture2D AbilitySwipe;
    public Texture2D AbilitySneak;
    public Texture2D AbilityTaunt;

    public Texture2D AbilityAnticipateOpening;
    public Texture2D AbilityQuickShot;

    public Texture2D AbilityRally;
    public Texture2D AbilityHailstorm;
    public Texture2D AbilityRestore;
    public Texture2D AbilityCurse;
    public Texture2D AbilityTerrify;

    public Texture2D AbilityAcrobaticStrike;
    public Texture2D AbilityPoisonSting;
    public Texture2D AbilityDeftStrike;

    #endregion
    
    #region specials
    /// <summary>
    /// A whole GUISkin, unlike the single styles above; this class never assigns it to GUI.skin.
    /// </summary>
    public GUISkin guiskin;
    #endregion

    #region styles not used (probably things that can go)
    
    public GUIStyle chatTextField;

    public GUIStyle buttonHireStyle;
    public GUIStyle buttonPromoteStyle;
    
	public GUIStyle buttonArrowPlusStyle;

	public GUIStyle buttonArrowMinusGreyedStyle;
	public GUIStyle buttonArrowMinusStyle;
	public GUIStyle buttonArrowPlusGreyedStyle;

    public Texture equipmentIconEmpty;
    public Texture equipmentIconAddedValue;
    public Texture EquipmentIconArmour;

    public GUIStyle weaponSelectorLeftStyle;
    public GUIStyle weaponSelectorRightStyle;

    public GUIStyle weaponSelectorLeftStyleGrayed;
    public GUIStyle weaponSelectorRightStyleGrayed;
    

    public Texture CharacterSlotLocked;
    public Texture CharacterSlotEmpty;
    public Texture CharacterSlotEmptyHover;
    public Texture CharacterSlotFilled;
    public Texture CharacterSlotFilledHover;
    public Texture CharacterSlotFilledSelected;

    public Texture MultTypeAmazonSmall;
    public Texture MultTypeCivilianSmall;
    public Texture MultTypeDoctorSmall;
    public Texture MultTypeHunterSmall;
    public Texture MultTypeScholarSmall;
    public Texture MultTypeScoutSmall;
    public Texture MultTypeSoldierSmall;
    public Texture MultTypeChampionSmall;
    public Texture MultTypeWarriorSmall;
    public Texture MultTypeShamanSmall;
    public Texture MultTypeTrapperSmall;

	public Texture MultRankManAtArmsSmall;
	public Texture MultRankRecruitSmall;
	public Texture MultRankSergeantSmall;
	public Texture MultRankTenienteSmall;
	public Texture MultRankVeteranSmall;

    public GUIStyle tabGUIStyleNormal;
    public GUIStyle tabGUIStyleActive;

    public Texture RankLargeRecruitOn;
    public Texture RankLargeRecruitOff;

    public Texture RankLargeManAtArmsOn;
    public Texture RankLargeManAtArmsOff;

    public Texture RankLargeVeteranOn;
    public Texture RankLargeVeteranOff;

    public Texture RankLargeSergeantOn;
    public Texture RankLargeSergeantOff;

    public Texture RankLargeTenienteOn;
    public Texture RankLargeTenienteOff;

    public Texture DoctorIconType;
    public Texture HunterIconType;
    public Texture ScholarIconType;
    public Texture ScoutIconType;
    public Texture SoldierIconType;
    public Texture AmazonIconType;
    public Texture ShamanIconType;
    public Texture TrapperIconType;
    public Texture WarriorIconType;
    public Texture ChampionIconType;
    public Texture CivilianIconType;
    public Texture NoneIconType;

    public Texture DoctorIconTypeSelected;
    public Texture HunterIconTypeSelected;
    public Texture ScholarIconTypeSelected;
    public Texture ScoutIconTypeSelected;
    public Texture SoldierIconTypeSelected;
    public Texture AmazonIconTypeSelected;
    public Texture ShamanIconTypeSelected;
    public Texture TrapperIconTypeSelected;
    public Texture WarriorIconTypeSelected;
    public Texture ChampionIconTypeSelected;
    public Texture CivilianIconTypeSelected;
    public Texture NoneIconTypeSelected;

    public GUIStyle RankLargeRecruitButton;
    public GUIStyle RankLargeManAtArmsButton;
    public GUIStyle RankLargeVeteranButton;
    public GUIStyle RankLargeSergeantButton;
    public GUIStyle RankLargeTenienteButton;

    public Texture RankLargeRecruitSelected;
    public Texture RankLargeManAtArmsSelected;
    public Texture RankLargeVeteranSelected;
    public Texture RankLargeSergeantSelected;
    public Texture RankLargeTenienteSelected;

    public Texture blankIllustration;
    public Texture itemActivated;
    public Texture activeQuestIcon;

    public Texture prevCharacterIndicator;

    //MAP
    public Texture mapMarkerButtonActive;

    public Texture MexicotextureSomeBackground;
    #endregion
    
    #endregion
		
	#region properties
	#endregion
	
	#region variables
	/// <summary>
	/// Static cache behind Instance, shared by every GUIStyleLibrary; it holds whichever component
	/// the first successful lookup found.
	/// </summary>
	private static GUIStyleLibrary instance;
	
	/// <summary>
	/// HideInInspector keeps margin5 out of the Inspector, but the field stays public and
	/// serialized; its initializer supplies 5.
	/// </summary>
	[HideInInspector]
	public int margin5 = 5;
	#endregion
	
	/// <summary>
	/// The body is empty; the field initializers above still run before it whenever Unity creates
	/// the component.
	/// </summary>
	public GUIStyleLibrary()
	{		
	}
	
	/// <summary>
	/// Lazy lookup. GameObject.Find searches only active objects by name, so if no active object is
	/// named "GUIStyleLibrary", Find returns null and GetComponent throws a NullReferenceException.
	/// Unity's == reports a destroyed component as null, so after the cached component is destroyed
	/// the next read looks it up again.
	/// </summary>
	public static GUIStyleLibrary Instance
	{
		get
		{
			if (instance==null)
			{
				instance=GameObject.Find("GUIStyleLibrary").GetComponent<GUIStyleLibrary>();
			}
			return instance;
		}
	}
	
	#region Unity methods

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	#endregion
	
	#region public methods	
	/// <summary>
	/// Draws text four times in outColor, offset by thickness to the left, right, up and down, then
	/// once in the style's own color at the original spot on top. With position (10, 20) and
	/// thickness 1, the outline copies land at x 9 and 11, then y 19 and 21, and the final label at
	/// (10, 20). Rect is a struct, so these shifts never reach the caller's rect.
	/// </summary>
	public static void DrawOutline(Rect position, GUIContent text, GUIStyle style, Color outColor, int thickness) {
			GUIStyle backupStyle = style;
			Color textColor = style.normal.textColor;
	
			// The style object is changed in place, so its text color must be restored before the
			// last label; without that, every later use of this style would draw in outColor.
			style.normal.textColor = outColor;
			position.x -= thickness;
			GUI.Label(position, text, style);
			position.x += (thickness * 2);
			GUI.Label(position, text, style);
	
			// Returns x to its original value before drawing the vertical pair.
			position.x -= thickness;
			position.y -= thickness;
			GUI.Label(position, text, style);
			position.y += (thickness * 2);
			GUI.Label(position, text, style);
	
			// Returns y to its original value so the top label sits exactly over the centre of the
			// outline.
			position.y -= thickness;
			style.normal.textColor = textColor;
			GUI.Label(position, text, style);
	
			style = backupStyle;
		}
	
	/// <summary>
	/// Greedy word wrap. Each word is tested by measuring the current line plus a space plus the
	/// word. If that is wider than finalX - initialX, the current line is closed with '\n' and the
	/// word starts a new line. Every kept word is followed by a space, so the result always ends
	/// with one.
	/// </summary>
	public static string ParseText(string text, GUIStyle font, int initialX, int finalX, out int height)
	{
	    string line = string.Empty;
	    string returnString = string.Empty;
	    // Splits on single spaces only, so consecutive spaces produce empty words. Empty text
	    // still yields one empty word, so the result is a single space and the height covers one
	    // line.
	    string[] wordArray = text.Split(' ');
	
		// Counts output lines, starting at 1 for the line that is still open when the loop ends.
		int pagecount = 1;
	
	    foreach (string word in wordArray)
	    {
	        if (font.CalcSize(new GUIContent(line + " " + word)).x > (finalX - initialX))
	        {
	            returnString = returnString + line + '\n';
				pagecount++;
	            line = string.Empty;
	        }
	
	        line = line + word + ' ';
	    }
	
		// Assumes every line is as tall as the sample "Text" in this style: three lines in a style
		// where "Text" measures 18 px tall give 54.
		height = pagecount * (int)font.CalcSize(new GUIContent("Text")).y;
	
	    return returnString + line;
	}	
	#endregion
}
