/*
 * Draws the follower-management screen on every OnGUI pass as two pages. The left page is a
 * scrollable two-column grid of party portraits with a bottom bar showing average morale and
 * available experience; the right page shows the selected follower's stats and an Info, Skills or
 * Equipment tab. Awake and Start gather shared textures, styles and sizes from the scene's
 * DialogGUI and GUIStyleLibrary. OnGUI lazily finds the language handler and PlayerInfo before
 * drawing anything, and DrawPortraits switches lastSelectedFollower and rebuilds the weapon lists
 * and indices that the Equipment tab cycles through. Promotion buttons pass cost, target rank and
 * follower to FollowerPromotionGUI and switch to Promotion mode, which blocks most clicks here.
 * Update runs the highlight animation started through the PromotionSheen setters, and
 * PromotionMorale applies trait-based morale changes for a promotion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Derives from DialogGUI, and Start copies that scene object's trims, icons, sizes and skin into
/// this instance so both screens share one look and one set of layout measurements.
/// </summary>
public class FollowerManagementGUI : DialogGUI {
    /// <summary>
    /// In Promotion mode nearly every button here draws but its click is discarded, because each
    /// click test is ANDed with mode == Normal; most hover tooltips are gated the same way.
    /// </summary>
    public enum FollowerManagementMode {
        Normal,
        Promotion
    };

    /// <summary>
    /// SwitchOption maps these to activeTab 0, 1 and 2, and those numbers must match the positions
    /// of "Info", "Skills" and "Equipment" in buttonLabel so the highlighted tab matches the shown
    /// content.
    /// </summary>
    public enum FollowerManagementOptions {
        Info,
        Skills,
        Equipment
    };

    /// <summary>
    /// OnGUI uses the small portrait width and height only for Small; any other value, including
    /// the default Tiny, selects the tiny sizes.
    /// </summary>
    public enum PortraitResolution {
        Tiny,
        Small
    };

    /// <summary>
    /// Extra horizontal pixels inserted after each group divider in the equipment slot rows, so
    /// slots after a divider sit marginTypeWeapon further right than even spacing would place them.
    /// </summary>
    public int marginTypeWeapon = 5;
    public Texture passiveAbilitySelector;
    public Texture passiveAbilityHover;
    /// <summary>
    /// Stays null until the first OnGUI that has a party list, which then sets it to the first
    /// follower; after that only a portrait click replaces it, and the whole right page is drawn
    /// only while it is non-null.
    /// </summary>
    private Follower lastSelectedFollower = null;

    
    //Since each slot is the same width, this sets the value X for the amount of slots the follower can posess
    private const int maxSkillPoints = 10;
    /// <summary>
    /// Number of slot positions drawn in each melee and ranged row; the free row width is divided
    /// by this to get the spacing between slots.
    /// </summary>
    private const int maxMeleeRangedSlots = 10;

    /// <summary>
    /// Order must match the skillabilities array built in the Skills tab and the strings in its
    /// upgrade switch; each entry also serves as a translation key and, prefixed with "campSkill",
    /// as a tooltip key.
    /// </summary>
    private string[] skillsLabels = new string[] { "Guarding", "Patrolling", "Hunting", "Herbalism", "Tinkering" };
    /// <summary>
    /// Indexed by tab column 0 to 3; the single-space entry is skipped by the tab loop, so the
    /// fourth quarter of the tab row stays empty.
    /// </summary>
    private string[] buttonLabel = new string[] { "Info", "Skills", "Equipment", " " };

    public GUIStyle buttonHireStyle;
    public GUIStyle buttonPromoteStyle;
    public GUIStyle buttonArrowPlusStyle;
    public GUIStyle buttonArrowMinusGreyedStyle;
    public GUIStyle buttonArrowMinusStyle;
    public GUIStyle buttonArrowPlusGreyedStyle;

    private string buttonState = "Hire";

    public GUIStyle tabGUIStyleNormal;
    public GUIStyle tabGUIStyleActive;
    private GUIStyle headerStyle;
    private GUIStyle typeLabels;
    private GUIStyle headerStyleBig;

    public GUIStyle weaponSelectorLeftStyle;
    public GUIStyle weaponSelectorRightStyle;
    public GUIStyle weaponSelectorLeftStyleGrayed;
    public GUIStyle weaponSelectorRightStyleGrayed;

    private AudioClip soundButtonTap;
    public AudioClip soundButtonPromote;

    public int vertPosOffset = 16;
    public int horizontalColOffset = 15;
    public int attribXOffset = 0;
    public int attribYOffset = 5;
    public int icontopOffset = 5;
    public int selectedFollIconLoffset = 35;
    public int equipCtrlBottomMargin = 20;
    public int rankCtrlBottomMargin = 20;
    public int offsetYPropertiesLabel = 7;
    public int _playerInfoLeftOffset = 8;
    public int marginYProperties = 5;
    public int righXAttrNumbersOffset = 45;
    public int attribnumbersYOffset = 10;
    public int attribnumbersDivsionOffset = 2;
    /// <summary>
    /// Experience costs of reaching each rank; the Skills tab and the portrait arrow pick the cost
    /// of the next rank above the follower's current one.
    /// </summary>
    private int promotionCostManAtArms = 100;
    private int promotionCostVeteran = 300;
    private int promotionCostSergeant = 600;
    private int promotionCostLieutenant = 1000;

    public List<Follower> listOfFollowersInParty;
    /// <summary>
    /// Read and written only through FollowerManagementSelectionVisible; the drawing code itself
    /// never checks it.
    /// </summary>
    private bool followerManagementSelectionVisible = false;

    public Texture EquipmentIconArmour;
    public Texture RankLargeRecruitOn;
    public Texture RankLargeManAtArmsOn;
    public Texture RankLargeManAtArmsOff;
    public Texture RankLargeVeteranOn;
    public Texture RankLargeVeteranOff;
    public Texture RankLargeSergeantOn;
    public Texture RankLargeSergeantOff;
    public Texture RankLargeTenienteOn;
    public Texture RankLargeTenienteOff;

    public List<Texture2D> listButtonHighlightTextures;
    /// <summary>
    /// Index of the highlight frame currently drawn; Update advances it and resets it to 0 once it
    /// reaches the texture count.
    /// </summary>
    int buttonHighlightTexNum = 0;
    /// <summary>
    /// Seconds accumulated toward the next highlight frame; reset to 0 on every frame advance.
    /// </summary>
    float buttonHighlightCounter = 0;
    /// <summary>
    /// Each frame lasts buttonHighlightAnimTime divided by the number of textures, e.g. 1 second
    /// over 10 textures gives 0.1 seconds per frame.
    /// </summary>
    public float buttonHighlightAnimTime; //time that should take in to animate full sprite sheet

    /// <summary>
    /// Cleared at the start of every OnGUI and overwritten by each hovered element in draw order,
    /// so when hover areas overlap the one drawn last supplies the tooltip.
    /// </summary>
    private string tooltiptext = string.Empty;
    /// <summary>
    /// Only one sheen shows at a time: the Skills tab checks these in Man-At-Arms, Veteran,
    /// Sergeant, Lieutenant order, and Update clears all four together when the animation ends.
    /// </summary>
    private bool promotionSheenManAtArms = false;
    private bool promotionSheenVeteran = false;
    private bool promotionSheenSergeant = false;
    private bool promotionSheenLieutenant = false;

    public Texture equipmentIconEmpty;
    public Texture equipmentIconAddedValue;

    /// <summary>
    /// Used as the height of an equipment row and of a rank icon row: selector arrows and slots are
    /// centred on half of it, and the cursor moves past it to reach the next section.
    /// </summary>
    private int rankIconRealHeigh = 48;
    /// <summary>
    /// Armour slots are drawn as two rows of ten, the loop wrapping to a new row whenever the index
    /// is a non-zero multiple of ten.
    /// </summary>
    private int maxDefSlots = 20;

    public PortraitResolution portraitResolution;
    private Tooltips tooltipsbase;
    private List<DisplayComponent> displaycomponents;
    private GUIStyle infoStyle;
    private GUIStyle headlineStyle;
    private GUIStyle portraitButtonStyle;
    private GUIStyle iconNumbersStyle;
    private GUIStyle labelStyle;
    private GUIStyle bioStyle;
    /// <summary>
    /// Tab index drawn with the active style; SwitchOption keeps it consistent with actualOption.
    /// </summary>
    private int activeTab;
    /// <summary>
    /// Chooses which tab body the right page draws and which resource line the bottom bar shows; it
    /// starts as Info, the enum's first value.
    /// </summary>
    private FollowerManagementOptions actualOption;
    private GUIStyleLibrary guiStyleLibrary;
    private GUIStyle textLargeStyle;
    private GUIStyle experienceStyle;
    private GUIStyle moraleStyle;
    public int skillsYDivision;
    private GUIStyle numberLargeStyle;
    private Weapons weaponsManager;
    private List<Weapon> weaponlistMelee;
    private List<Weapon> weaponlistRanged;
    /// <summary>
    /// Position of the follower's current melee weapon inside weaponlistMelee; the next and
    /// previous buttons step it with wrap-around.
    /// </summary>
    private int meleeIndex;
    /// <summary>
    /// Same as meleeIndex, for weaponlistRanged.
    /// </summary>
    private int rangedIndex;
    private DialogGUI dialogui;
    private FollowerPromotionGUI followerPromotion;
    /// <summary>
    /// Changed only through SwitchMode; the Skills tab sets Promotion right after handing data to
    /// followerPromotion.
    /// </summary>
    private FollowerManagementMode mode;
    public Texture vertileableLeft;
    public Texture hortileableTop;
    public Texture vertileableRight;
    public Texture hortileableBottom;
    public Texture background;
    public Texture topleftcorner;
    public Texture botleftcorner;
    public Texture toprightcorner;
    public Texture botrightcorner;
    public Texture topLineLeft;
    public Texture topLineMiddle;
    public Texture topLineRight;
    public Texture botLineLeft;
    public Texture botLineMiddle;
    public Texture botLineRight;
    /// <summary>
    /// Scroll position saved while in Normal mode and forced back onto the scroll view while in
    /// Promotion mode, so the portrait list cannot be scrolled during a promotion.
    /// </summary>
    private Vector2 lastscrollbarpos;
    private GUIStyle portraitButtonStyleNoHover;
    private DialogGUI dialogGUI;

    /// <summary>
    /// Plain accessor; nothing in the drawing path reads the flag.
    /// </summary>
    public bool FollowerManagementSelectionVisible {
        get { return followerManagementSelectionVisible; }
        set { followerManagementSelectionVisible = value; }
    }

    /// <summary>
    /// Write-only triggers for the highlight animation over the Man-At-Arms rank icon; Update
    /// clears the flag when the last frame has been passed.
    /// </summary>
    public bool PromotionSheenManAtArms {
        set { promotionSheenManAtArms = value; }
    }
    public bool PromotionSheenVeteran {
        set { promotionSheenVeteran = value; }
    }
    public bool PromotionSheenSergeant {
        set { promotionSheenSergeant = value; }
    }
    public bool PromotionSheenLieutenant {
        set { promotionSheenLieutenant = value; }
    }

    /// <summary>
    /// Read-only; callers change the mode through SwitchMode.
    /// </summary>
    public FollowerManagementMode Mode {
        get { return mode; }
    }
    
    /// <summary>
    /// Looks objects up by scene name, so DialogGUI, GUIDrawer and FollowerPromotionGUI must exist
    /// by those names, or GetComponent is called on a null result and throws.
    /// </summary>
    void Awake() {
        tooltipsaved = string.Empty;
        scrollviewposition = Vector2.zero;
        displaycomponents = new List<DisplayComponent>();
        // Start later fills dialogGUI through the same name lookup, so both fields end up pointing
        // at the same DialogGUI component.
        dialogui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
        weaponsManager = new Weapons();
        guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();
        followerPromotion = GameObject.Find("FollowerPromotionGUI").GetComponent<FollowerPromotionGUI>();
    }

    /// <summary>
    /// Copies shared sounds, trims, icons, sizes and the GUI skin from dialogui and picks fixed
    /// styles from GUIStyleLibrary; OnGUI relies on all of these being set before it draws.
    /// </summary>
    void Start() {
        tooltipsbase = new Tooltips();
        tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();
        weaponlistMelee = new List<Weapon>();
        weaponlistRanged = new List<Weapon>();
        // Every style used on this screen comes from this single library instance, except
        // typeLabels, which is a modified copy.
        guiStyleLibrary = GUIStyleLibrary.Instance;

        experienceStyle = guiStyleLibrary.headline14Style;
        buttonGUIstyle = dialogui.buttonGUIstyle;
        moraleStyle = guiStyleLibrary.headline18Style;

        EquipmentIcon = dialogui.EquipmentIcon;

        // Prefers the object tagged MainCamera and falls back to an object named Camera.
        if (GameObject.FindGameObjectWithTag("MainCamera") != null) {
            camera = GameObject.FindGameObjectWithTag("MainCamera");
        } else {
            camera = GameObject.Find("Camera");
        }

        infoStyle = guiStyleLibrary.headline14Style;
        headlineStyle = guiStyleLibrary.headline18Style;
        portraitButtonStyle = guiStyleLibrary.portraitButtonTinyStyle;
        iconNumbersStyle = guiStyleLibrary.headline28SerifStyle;

        labelStyle = guiStyleLibrary.headline14Style;
        bioStyle = guiStyleLibrary.headline14Style;

        soundButtonClick = guiStyleLibrary.soundButtonClick;
        soundButtonTap = guiStyleLibrary.soundButtonTap;

        trimBottomMiddle = dialogui.trimBottomMiddle;
        trimBottomLeft = dialogui.trimBottomLeft;
        trimBottomRight = dialogui.trimBottomRight;
        trimTopMiddle = dialogui.trimTopMiddle;
        trimTopLeft = dialogui.trimTopLeft;
        trimTopRight = dialogui.trimTopRight;

        heightpercentage = dialogui.heightpercentage; //between 0 - 1, it represents the % of the screen that the window occupies
        heightfromtop = dialogui.heightfromtop; //between 0 - 1, it represents the gap between the top of the screen and the window area
        texturesize = dialogui.texturesize;
        centertexturesize = dialogui.centertexturesize;
        // Sizes, ratios and icons read from dialogui here keep both screens laid out with the same
        // measurements.
        ratioHeight = dialogui.ratioHeight;
        ratioWidth = dialogui.ratioWidth;
        promotionArrow = dialogui.promotionArrow;
        toggleOffBox = dialogui.toggleOffBox;

        SoldierIcon = dialogui.SoldierIcon;
        HunterIcon = dialogui.HunterIcon;
        ScholarIcon = dialogui.ScholarIcon;
        DoctorIcon = dialogui.DoctorIcon;
        ScoutIcon = dialogui.ScoutIcon;
        ShamanIcon = dialogui.ShamanIcon;
        TrapperIcon = dialogui.TrapperIcon;
        WarriorIcon = dialogui.WarriorIcon;
        ChampionIcon = dialogui.ChampionIcon;
        AmazonIcon = dialogui.AmazonIcon;
        CivilianIcon = dialogui.CivilianIcon;

        RankRecruitIcon = dialogui.RankRecruitIcon;
        RankManAtArmsIcon = dialogui.RankManAtArmsIcon;
        RankVeteranIcon = dialogui.RankVeteranIcon;
        RankSergeantIcon = dialogui.RankSergeantIcon;
        RankLieutenantIcon = dialogui.RankLieutenantIcon;
        SmallIconFrame = dialogui.SmallIconFrame;

        toggleOffBox = dialogui.toggleOffBox;

        headerStyleBig = guiStyleLibrary.headline28SerifStyle;
        headerStyle = guiStyleLibrary.headline18SerifStyle;

        textLargeStyle = guiStyleLibrary.headline18Style;
        numberLargeStyle = guiStyleLibrary.headline24SerifStyle;
        // A new GUIStyle built from another is a copy, so shrinking the font to 13 changes only
        // these type labels and leaves the library's serif style untouched.
        typeLabels = new GUIStyle(guiStyleLibrary.headline18SerifStyle);
        typeLabels.fontSize = 13;

        // The portrait lookup and the GUI skin come from dialogui so portraits and controls match
        // the main dialog.
        portraitsDictionary = dialogui.portraitsDictionary;
        dialogGUI = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
        guiSkin = dialogui.guiSkin;
}

    /// <summary>
    /// Clamps the window fractions into 0 to 1 every frame, then advances the promotion highlight
    /// while any sheen flag is set.
    /// </summary>
    void Update() {
        heightpercentage = Mathf.Clamp(heightpercentage, 0.0f, 1.0f);
        heightfromtop = Mathf.Clamp(heightfromtop, 0.0f, 1.0f);
        // Example with 10 textures and 1 second: each time the counter passes 0.1 seconds the
        // frame index rises by one; on the Update after it reaches 10, all flags are cleared and
        // the index returns to 0.
        if (promotionSheenManAtArms || promotionSheenVeteran || promotionSheenSergeant || promotionSheenLieutenant) {
            buttonHighlightCounter += Time.deltaTime;

            // Testing for the end before advancing means an index equal to Count lasts one Update
            // only, and the drawing code also checks index < Count, so no texture past the end is
            // drawn.
            if (buttonHighlightTexNum == listButtonHighlightTextures.Count) {
                promotionSheenManAtArms = false;
                promotionSheenVeteran = false;
                promotionSheenSergeant = false;
                promotionSheenLieutenant = false;

                buttonHighlightTexNum = 0;
            } else if (buttonHighlightCounter > buttonHighlightAnimTime / listButtonHighlightTextures.Count) {
                buttonHighlightTexNum++;
                buttonHighlightCounter = 0;
            }
        }
    }

    /// <summary>
    /// Builds the whole screen in immediate mode on each GUI event; the first call only finds the
    /// language handler and returns, so nothing is drawn on that event.
    /// </summary>
    void OnGUI() {
        if (_languageHandler == null) {
            _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
            return;
        }
        // Uses the shared dialog depth so this screen layers with the other dialog windows the
        // same way DialogGUI does.
        GUI.depth = DialogGUI.dialogGUIDepth;
        // Cleared on every event so a tooltip only shows while the pointer is over something
        // during this pass.
        tooltiptext = string.Empty;

        // PlayerInfo is looked up once; listOfFollowersInParty then refers to the same list object
        // as followerList, so changes to the party show up here.
        if (_playerInfo == null) {
            _playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
            listOfFollowersInParty = _playerInfo.followerList;
        }

        // First-time selection needs a non-empty party, since element 0 is read; the loops find
        // the list position of the weapon whose type matches the equipped one, and if none matches
        // the old index is left as it was.
        if (lastSelectedFollower == null && listOfFollowersInParty != null) {
            lastSelectedFollower = listOfFollowersInParty[0];
            weaponlistMelee = weaponsManager.GetWeaponList(WeaponCategory.Melee, lastSelectedFollower);

            int countchar = 0;
            foreach (Weapon wpn in weaponlistMelee) {
                if (wpn.type == lastSelectedFollower.CurrentMeleeWeapon.type) {
                    meleeIndex = countchar;
                    break;
                }
                countchar++;
            }
            weaponlistRanged = weaponsManager.GetWeaponList(WeaponCategory.Ranged, lastSelectedFollower);
            countchar = 0;
            foreach (Weapon wpn in weaponlistRanged) {
                if (wpn.type == lastSelectedFollower.CurrentRangedWeapon.type) {
                    rangedIndex = countchar;
                    break;
                }
                countchar++;
            }
        }

        // Portrait size follows portraitResolution; only the height feeds the scroll content size,
        // and both sizes are passed to DrawPortraits.
        int portraitWidth = portraitResolution == PortraitResolution.Small ? smallPortraitWidth : tinyPortraitWidth;
        int portraitHeight = portraitResolution == PortraitResolution.Small ? smallPortraitHeight : tinyPortraitHeight;
        
        #region Image parameters
        // Window size in pixels; the page width, page height and the window's left edge are all
        // derived from it.
        Vector2 displayWindow = guidrawer.DisplayWindow(true);
        int screenwidth = (int)displayWindow.x;
        int screenheight = (int)displayWindow.y;

        GUIStyle title1 = guiStyleLibrary.headline28Style;
        GUIContent tempCont = new GUIContent(_languageHandler.ShowTranslation("Expedition Members",
                                                                              LanguagesSupported.en,
                                                                              false));
        #endregion
        
        #region Left page visuals
        // Left edge of the centred window plus a margin, in screen coordinates.
        int initialXPositionLeft = Screen.width / 2 - screenwidth / 2 + marginleft5;
        // Screen-space top of the portrait area: the window's top gap, the trim texture, the title
        // height and two margins.
        int initialYPositionLeft = (int)(Screen.height * heightfromtop) + texturesize + margintop5 + (int)title1.CalcSize(tempCont).y + margintop5;

        int finalypositionleft;
        int totalnumberOfColumns;
        // Each page is half the window wide; the right page is shifted by this width plus
        // rightPageLeftOffset.
        int rightPageWidth = screenwidth / 2;
        // Height of both pages above the bottom info bar; the bottom bar group starts at this y.
        int leftPageHeight = screenheight - (bottomInfoBar) + topmargin5;

        #region Title for followers management
        // Everything up to the matching EndGroup is drawn in coordinates relative to this
        // left-page rectangle.
        GUI.BeginGroup(new Rect(0, 0, rightPageWidth, leftPageHeight));

        GUI.Label(new Rect(marginleft5, margintop5, title1.CalcSize(tempCont).x, title1.CalcSize(tempCont).y),
                           tempCont,
                           title1);

        // Trim line under the title; its y is the title height plus the top margin, matching where
        // the scroll view begins.
        DrawTrimLine(rightPageWidth, margintop5 + (int)title1.CalcSize(tempCont).y, DialogGUI.TrimBarDirection.Up, 5);
        #endregion
        // The portrait grid is two columns wide; the same variable is later reused as 4 for the
        // tab row.
        totalnumberOfColumns = 2;

        #region Portraits Information Setup
        int countSoldiers = 0;
        int countScholars = 0;
        int countScouts = 0;
        int countDoctors = 0;
        int countHunters = 0;
        foreach (Follower folloo in _playerInfo.followerList) {
            switch (folloo.followerType) {
                case FollowerType.Soldier:
                countSoldiers++;
                break;
                case FollowerType.Scholar:
                countScholars++;
                break;
                case FollowerType.Scout:
                countScouts++;
                break;
                case FollowerType.Doctor:
                countDoctors++;
                break;
                case FollowerType.Hunter:
                countHunters++;
                break;
            }
        }

        #region Total height necessary for the scroll view
        // Content height for the scroll view, e.g. 5 followers in 2 columns: 5 / 2 = 2 full rows
        // plus one partial row for the remainder 1, giving 3 rows; each row uses the same step
        // DrawPortraits adds per row.
        finalypositionleft = 2 * topmargin5;
        finalypositionleft += vertPosOffset;
        finalypositionleft += (_playerInfo.followerList.Count / totalnumberOfColumns) *
                              (portraitHeight + RankRecruitIcon.height + vertPosOffset + topmargin5);
        if (_playerInfo.followerList.Count % totalnumberOfColumns != 0) {
            finalypositionleft += portraitHeight + RankRecruitIcon.height + vertPosOffset + topmargin5;
        }
        #endregion
        // Inner content width leaves scrollBarOffset free for the vertical scrollbar.
        int scrollWidth = rightPageWidth - scrollBarOffset;
        
        // Promotion mode puts the saved position back into the scroll view every pass, so any
        // scrolling is undone; Normal mode keeps saving the live position.
        if (mode == FollowerManagementMode.Promotion) {
            scrollviewposition = lastscrollbarpos;
        } else {
            lastscrollbarpos = scrollviewposition;
        }

        // Applies the dialog's skin so the scroll view and its bars use the dialog's styles.
        GUI.skin = dialogui.guiSkin;
        // The visible area starts below the title and trim and fills the rest of the page; the
        // inner rect height finalypositionleft decides how far the list can scroll.
        scrollviewposition = GUI.BeginScrollView(new Rect(marginleft5, margintop5 + title1.CalcSize(tempCont).y + trimBottomLeft.height, scrollWidth + 20, leftPageHeight - (margintop5 + title1.CalcSize(tempCont).y + trimBottomLeft.height)), scrollviewposition, new Rect(0, 0, scrollWidth, finalypositionleft));

        // Converts the screen-space top into one that moves with the list scroll before it is
        // passed to DrawPortraits.
        initialYPositionLeft -= (int)scrollviewposition.y;

        //draws and deals with portraits
        DrawPortraits(portraitWidth,
                      portraitHeight,
                      initialXPositionLeft,
                      initialYPositionLeft,
                      totalnumberOfColumns,
                      rightPageWidth,
                      new Rect(0, scrollviewposition.y, rightPageWidth, leftPageHeight));

        // The scroll view must be closed before the group that contains it; IMGUI clips and
        // offsets by strict nesting order.
        GUI.EndScrollView();

        GUI.EndGroup();
        #endregion
        
        #region Bottom bar on left page
        // The bottom info bar is its own group directly below the left page, so y coordinates
        // inside it start at 0.
        GUI.BeginGroup(new Rect(0, leftPageHeight, rightPageWidth, bottomInfoBar));
        initialXPositionLeft = Screen.width / 2 - screenwidth / 2 + marginleft5;
        initialYPositionLeft = (int)(Screen.height * heightfromtop) + texturesize + margintop5 + leftPageHeight;

        //delimitation of the right bar
        int initialYPositionRightSide = 3 * topmargin5;

        //the line leftover from the dialog line that doesn't get covered by the columns
        int excessLineWidth = 0;
        // Trim line at the very top of the bottom bar group.
        DrawTrimLine(rightPageWidth, excessLineWidth, DialogGUI.TrimBarDirection.Down, 5);

        GUIStyle localButton = buttonHireStyle;
        
        #region Average Morale
        //Display of the average morale of the active followers in the player party
        int totalMorale, totalAverageMorale;
        // Averages morale only over followers in Normal state; integer division truncates toward
        // zero, e.g. total -7 over 2 followers gives -3, and with no such followers the average
        // stays 0.
        totalMorale = totalAverageMorale = 0;
        int amountOfCharacters = 0;
        foreach (Follower followerLoop in _playerInfo.followerList) {
            if (followerLoop.followerState == FollowerState.Normal) {
                amountOfCharacters++;
                totalMorale += followerLoop.followerMorale;
            }
        }
      
        if (amountOfCharacters != 0) { 
            totalAverageMorale = totalMorale / amountOfCharacters;
        } else { 
            totalAverageMorale = totalMorale;
        }
        
        //depending on value (which goes from -10 to 10) we set the display value
        int averageMoraleStat = _playerInfo.statLeadership;
        string moralediplay = string.Empty;
        // Negative averages are scaled by the leadership stat, e.g. -5 with leadership 10 is -0.5,
        // which is "Dismayed"; with leadership 0 the float division gives negative infinity, which
        // lands on "Mutinous".
        if (totalAverageMorale < 0) {
            float currentlevel = (float)totalAverageMorale / (float)averageMoraleStat;
            if (currentlevel <= -0.9) {
                moralediplay = "Mutinous";
            } else if (currentlevel <= -0.5) {
                moralediplay = "Dismayed";
            } else if (currentlevel <= -0.1) {
                moralediplay = "Disillusioned";
            } else {
                moralediplay = "Hesitant";
            }
        } else if (totalAverageMorale > 10) {
            moralediplay = "Devoted";
        } else if (totalAverageMorale > 7) {
            moralediplay = "Unwavering";
        } else if (totalAverageMorale > 4) {
          moralediplay = "Enthusiastic";
        } else if (totalAverageMorale > 1) {
             moralediplay = "Loyal";
        } else {
            moralediplay = "Hesitant";
        }
          
        // The chosen morale word is itself a translation key, so each of the words above must
        // exist in the language tables.
        GUIContent averagemoraleText = new GUIContent(_languageHandler.ShowTranslation("Average Morale: ",
                                                                                       LanguagesSupported.en,
                                                                                       false) + _languageHandler.ShowTranslation(moralediplay,
                                                                                                            LanguagesSupported.en,
                                                                                                            false));
        Rect averagemoralerect = new Rect(marginleft5,
                     initialYPositionRightSide,
                     moraleStyle.CalcSize(averagemoraleText).x,
                     moraleStyle.CalcSize(averagemoraleText).y);
        GUI.Label(averagemoralerect, averagemoraleText, moraleStyle);
        // Hover tooltips on the bottom bar only apply in Normal mode, so the promotion dialog is
        // not covered by them.
        if (averagemoralerect.Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
            tooltiptext = _languageHandler.ShowTranslation("moraleAverage",
                                                           LanguagesSupported.en,
                                                           false);
        }
        #endregion
        #region Available Experience

        GUIContent experienceText = new GUIContent(_languageHandler.ShowTranslation("Available Experience: ",
                                                                                    LanguagesSupported.en,
                                                                                    false) + _playerInfo.experienceAvailable.ToString());
        // Placed one margin below the morale line, using the morale label's measured height.
        Rect experiencerect = new Rect(marginleft5,
                                        initialYPositionRightSide + margintop5 + (int)moraleStyle.CalcSize(averagemoraleText).y,
                                        moraleStyle.CalcSize(experienceText).x,
                                        moraleStyle.CalcSize(experienceText).y);
        GUI.Label(experiencerect, experienceText, moraleStyle);

        if (experiencerect.Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
            tooltiptext = _languageHandler.ShowTranslation("experienceAvailable",
                                                           LanguagesSupported.en,
                                                           false);
        }
        #endregion
        // Closes the bottom bar group; the nested region markers that follow only fold the editor
        // view.
        GUI.EndGroup();
        #endregion
        #endregion

        #region Right page visuals
        // Right page group starts after the left page plus rightPageLeftOffset and is tall enough
        // to include the bottom bar area, where the close button and resource lines are drawn.
        GUI.BeginGroup(new Rect(rightPageWidth + rightPageLeftOffset, 0, rightPageWidth - rightPageLeftOffset, leftPageHeight + bottomInfoBar));
        initialXPositionLeft = Screen.width / 2 - screenwidth / 2 + marginleft5 + rightPageWidth + rightPageLeftOffset;
        initialYPositionLeft = (int)(Screen.height * heightfromtop) + texturesize;
        
        #region Right Page visuals
        // Without a selected follower only the bottom trim line and the close button are drawn on
        // the right page.
        if (lastSelectedFollower != null) {
            Texture selectedFolIconTexture;
            // Followers not in Normal state get the greyed texture here, in the portrait grid, and
            // in the rank and equipment controls.
            if (lastSelectedFollower.followerState == FollowerState.Normal) {
                selectedFolIconTexture = lastSelectedFollower.followerTextureSmall;
            } else {
                selectedFolIconTexture = lastSelectedFollower.followerTextureSmallGreyed;
            }

            Rect rectForIconSelectedFollower = new Rect(0, margintop5, selectedFolIconTexture.width, selectedFolIconTexture.height);
            GUI.DrawTexture(rectForIconSelectedFollower, selectedFolIconTexture);
            // The small portrait button style's background is drawn over the portrait as a frame;
            // it is a texture only, not a button.
            GUI.DrawTexture(rectForIconSelectedFollower, guiStyleLibrary.portraitButtonSmallStyle.normal.background);

            //Left horizontal offset of the page towards its initial position
            int baseOffsetFollowerSelected = selectedFolIconTexture.width + _playerInfoLeftOffset;
            // A trailing " -" is added for any non-Normal follower so the red ABSENT or DECEASED
            // text below can follow it.
            GUIContent nameLabel = new GUIContent(lastSelectedFollower.followerGivenName + " " + lastSelectedFollower.followerFamilyName + (lastSelectedFollower.followerState != FollowerState.Normal ? " -" : string.Empty));
            GUI.Label(new Rect(baseOffsetFollowerSelected, offsetYPropertiesLabel, headlineStyle.CalcSize(nameLabel).x, headlineStyle.CalcSize(nameLabel).y), nameLabel, headlineStyle);

            // The state word is placed at the name's measured right edge in red, and GUI.color is
            // restored so later labels are unaffected.
            if (lastSelectedFollower.followerState == FollowerState.Absent || lastSelectedFollower.followerState == FollowerState.Dead) {
                Color tempCol = GUI.color;
                GUI.color = guiStyleLibrary.TextColorRed;
                GUIContent absentLabel = new GUIContent(lastSelectedFollower.followerState == FollowerState.Absent ? _languageHandler.ShowTranslation(" ABSENT", LanguagesSupported.en, false) : _languageHandler.ShowTranslation(" DECEASED", LanguagesSupported.en, false));
                GUI.Label(new Rect(baseOffsetFollowerSelected + headlineStyle.CalcSize(nameLabel).x, offsetYPropertiesLabel, headlineStyle.CalcSize(absentLabel).x, headlineStyle.CalcSize(absentLabel).y), absentLabel, headlineStyle);
                GUI.color = tempCol;
            }

            // Enum names double as translation keys; ManAtArms is rewritten to the hyphenated key
            // before lookup.
            GUIContent typeRankLabel = new GUIContent(_languageHandler.ShowTranslation(lastSelectedFollower.followerType.ToString(), LanguagesSupported.en, false) + ", " + _languageHandler.ShowTranslation(lastSelectedFollower.followerRank.ToString().Replace("ManAtArms", "Man-At-Arms"), LanguagesSupported.en, false));
            
            Rect typerankRect = new Rect(baseOffsetFollowerSelected, marginYProperties + offsetYPropertiesLabel + headlineStyle.CalcSize(nameLabel).y, labelStyle.CalcSize(typeRankLabel).x, labelStyle.CalcSize(typeRankLabel).y);
            GUI.Label(typerankRect, typeRankLabel, labelStyle);

            if (typerankRect.Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
                // Tooltip keys are built as "characterType" + type + "Full" and "rank" + rank +
                // "Full", so each enum value needs both entries.
                tooltiptext = _languageHandler.ShowTranslation("characterType" + lastSelectedFollower.followerType.ToString() + "Full", LanguagesSupported.en, false) + "\n\n" + _languageHandler.ShowTranslation("rank" + lastSelectedFollower.followerRank.ToString() + "Full", LanguagesSupported.en, false);
            }
            string characterTrait = string.Empty;
            string characterTraitinfo = _languageHandler.ShowTranslation("traits", LanguagesSupported.en, false);
            // Each trait is listed comma-separated; a trait without a "trait"-prefixed entry in
            // the tooltip dictionary is still listed but logs an error and adds no line to the
            // tooltip.
            foreach (FollowerTraits traitLoop in lastSelectedFollower.followerTraits) {
                characterTrait += _languageHandler.ShowTranslation(traitLoop.ToString(), LanguagesSupported.en, false) + ", ";
                if (!tooltipsbase.TooltipDictionary.ContainsKey("trait" + traitLoop.ToString())) {
                    Debug.LogError("The tooltip is missing: trait" + traitLoop.ToString());
                }else {
                    characterTraitinfo += "\n" + _languageHandler.ShowTranslation("trait" + traitLoop.ToString(),
                                                                                  LanguagesSupported.en,
                                                                                  false);
                }
            }

            // Drops the trailing ", " after the last trait, which assumes the follower has at
            // least one trait.
            GUIContent characterTraitLabel = new GUIContent(characterTrait.Remove(characterTrait.Length - 2));
            
            // Resets the right-page cursor to just below the selected follower's icon.
            initialYPositionRightSide = selectedFolIconTexture.height + margintop5;
            DrawTrimLine(rightPageWidth, initialYPositionRightSide, DialogGUI.TrimBarDirection.Up, 5);
            initialYPositionRightSide += 3 * margintop5;

            #region Divs
            //contributes to Endurance, Defence, Constitution, Movement and Melee

            totalnumberOfColumns = 4; //page divided in 4 columns
            // The tab row is split into four equal columns over the right page's usable width.
            int localWidthOfButton = (rightPageWidth - rightPageLeftOffset) / totalnumberOfColumns;

            //Upper Small Tabs
            int tabYOffset = topmargin5;
            // tabYOffset holds the x position of each tab and grows by one column width per index,
            // including the skipped blank entry.
            for (int i = 0; i < totalnumberOfColumns; i++) {
                if (buttonLabel[i] == " ") {
                    continue;
                }
                
                // Active and inactive tabs take their size from their own style backgrounds, so
                // tab sizes can differ; the click only counts in Normal mode.
                if (GUI.Button(new Rect(tabYOffset,
                               initialYPositionRightSide,
                               i == activeTab ? tabGUIStyleActive.normal.background.width : tabGUIStyleNormal.normal.background.width,
                               (i == activeTab) ? tabGUIStyleActive.normal.background.height : tabGUIStyleNormal.normal.background.height),
                              _languageHandler.ShowTranslation(buttonLabel[i], LanguagesSupported.en, false),
                              (i == activeTab) ? tabGUIStyleActive : tabGUIStyleNormal) && mode == FollowerManagementMode.Normal) {
                    
                    // Every click sound is played on the HUD-tagged object's AudioSource, and only
                    // when one exists.
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundButtonTab);
                    }
                    // Dispatches on the label string, which must equal the entries in buttonLabel.
                    switch (buttonLabel[i]) {
                        case "Info":
                            SwitchOption(FollowerManagementOptions.Info);
                            break;
                        case "Skills":
                            SwitchOption(FollowerManagementOptions.Skills);
                            break;
                        case "Equipment":
                            SwitchOption(FollowerManagementOptions.Equipment);
                            break;
                    }
                }
                

                tabYOffset += localWidthOfButton;
            }

            GUIContent enduranceLabel = new GUIContent(_languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false));
            GUIContent enduranceStat = new GUIContent(lastSelectedFollower.Endurance + " " + _languageHandler.ShowTranslation("points", LanguagesSupported.en, false));
            // First stat row sits under the name and type/rank lines: two label heights plus
            // margins and attribnumbersYOffset; each following stat raises this cursor with a +=
            // inside its Rect arguments.
            int col2YPositionRightSide = (int)(marginYProperties + offsetYPropertiesLabel + 2 * labelStyle.CalcSize(new GUIContent(typeRankLabel)).y + attribnumbersYOffset);

            //Endurance Stat
            Rect enduranceLabelRect = new Rect(baseOffsetFollowerSelected,
                                               col2YPositionRightSide,
                                               labelStyle.CalcSize(enduranceLabel).x,
                                               labelStyle.CalcSize(enduranceLabel).y);
            // Every value column starts at the endurance label's width plus
            // righXAttrNumbersOffset, so values line up even though the label widths differ.
            Rect enduraceStatRect = new Rect(baseOffsetFollowerSelected + labelStyle.CalcSize(enduranceLabel).x + righXAttrNumbersOffset,
                                             col2YPositionRightSide,
                                             labelStyle.CalcSize(enduranceStat).x,
                                             labelStyle.CalcSize(enduranceStat).y);
            GUI.Label(enduranceLabelRect, enduranceLabel, labelStyle);
            GUI.Label(enduraceStatRect, enduranceStat, labelStyle);
            // The hover area runs from the label's left edge to the value's right edge, at the
            // label's height.
            Rect paneltotalende = new Rect(enduranceLabelRect.xMin,
                                            enduranceLabelRect.yMin,
                                            enduraceStatRect.xMax - enduranceLabelRect.xMin,
                                            enduranceLabelRect.height);
            if (paneltotalende.Contains(Event.current.mousePosition)&& mode == FollowerManagementMode.Normal) {
                tooltiptext = _languageHandler.ShowTranslation("characterEndurance",
                                                               LanguagesSupported.en,
                                                               false);
            }
            
            //Defence stat
            GUIContent defenceLabel = new GUIContent(_languageHandler.ShowTranslation("Defence", LanguagesSupported.en, false));
            GUIContent defenceStat = new GUIContent(lastSelectedFollower.Defence + "%" + _languageHandler.ShowTranslation(" damage reduction", LanguagesSupported.en, false));
            // The compound assignment inside the argument moves the shared row cursor down by one
            // label height plus attribnumbersDivsionOffset before this row is placed.
            Rect defenceLabelRect = new Rect(baseOffsetFollowerSelected,
                                             col2YPositionRightSide += attribnumbersDivsionOffset + (int)labelStyle.CalcSize(defenceLabel).y,
                                             labelStyle.CalcSize(defenceLabel).x,
                                             labelStyle.CalcSize(defenceLabel).y);

            Rect defenceStatRect = new Rect(baseOffsetFollowerSelected + labelStyle.CalcSize(enduranceLabel).x + righXAttrNumbersOffset,
                                            col2YPositionRightSide,
                                            labelStyle.CalcSize(defenceStat).x,
                                            labelStyle.CalcSize(defenceLabel).y);
            GUI.Label(defenceLabelRect, defenceLabel, labelStyle);
            GUI.Label(defenceStatRect, defenceStat, labelStyle);
            Rect paneltotaldefence = new Rect(defenceLabelRect.xMin,
                            defenceLabelRect.yMin,
                            defenceStatRect.xMax - defenceLabelRect.xMin,
                            defenceLabelRect.height);
            if (paneltotaldefence.Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
                tooltiptext = _languageHandler.ShowTranslation("characterDefence",
                                                               LanguagesSupported.en,
                                                               false);
            }
            
            //Melee stat
            GUIContent monsterMeleeAttackName = new GUIContent(_languageHandler.ShowTranslation("Melee", LanguagesSupported.en, false));
            // Crit chance is followerMorale / 2 (integer division), times 1.5 with "Fortune
            // Favoured", floored at 0 and rounded with Mathf.RoundToInt, e.g. morale 7 gives 3,
            // then 4.5, then 4 because halves round to even; negative morale shows 0.
            GUIContent monsterMeleeAttackValue = new GUIContent(lastSelectedFollower.MeleeAccuracy + lastSelectedFollower.CurrentMeleeWeapon.damage + lastSelectedFollower.EquipmentMelee + 
                                                                " " + 
                                                                _languageHandler.ShowTranslation(" damage", LanguagesSupported.en, false) + 
                                                                " (crit " + Mathf.RoundToInt(Mathf.Max(lastSelectedFollower.followerMorale / 2 * (lastSelectedFollower.ListPassiveAbilities.Contains("Fortune Favoured") ? 1.5f : 1.0f), 0.0f)) + 
                                                                "% / x" + lastSelectedFollower.CurrentMeleeWeapon.critical + ")");
            Rect monsterMeleeAttackLabel = new Rect(baseOffsetFollowerSelected,
                                                    col2YPositionRightSide += attribnumbersDivsionOffset + (int)labelStyle.CalcSize(monsterMeleeAttackName).y,
                                                    labelStyle.CalcSize(monsterMeleeAttackName).x,
                                                    labelStyle.CalcSize(monsterMeleeAttackName).y);
            Rect monsterMeleeAttackValueLabel = new Rect(baseOffsetFollowerSelected + labelStyle.CalcSize(enduranceLabel).x + righXAttrNumbersOffset,
                                                    col2YPositionRightSide,
                                                     labelStyle.CalcSize(monsterMeleeAttackValue).x,
                                                     labelStyle.CalcSize(monsterMeleeAttackName).y);
            GUI.Label(monsterMeleeAttackLabel, monsterMeleeAttackName, labelStyle);
            GUI.Label(monsterMeleeAttackValueLabel, monsterMeleeAttackValue, labelStyle);
            Rect panelmeleelabelContainment = new Rect(monsterMeleeAttackLabel.xMin,
                                            monsterMeleeAttackLabel.yMin,
                                            monsterMeleeAttackValueLabel.xMax - monsterMeleeAttackLabel.xMin,
                                            monsterMeleeAttackLabel.height);
            if (panelmeleelabelContainment.Contains(Event.current.mousePosition)&& mode == FollowerManagementMode.Normal) {
                tooltiptext = _languageHandler.ShowTranslation("characterAttackMelee",
                                                               LanguagesSupported.en,
                                                               false);
            }
            
            //Ranged stat
            GUIContent monsterRangedAttackName = new GUIContent(_languageHandler.ShowTranslation("Ranged", LanguagesSupported.en, false));
            GUIContent monsterRangedAttackLabel;
            // A ranged accuracy of 0 or less shows N/A instead of any ranged numbers.
            if (lastSelectedFollower.RangedAccuracy <= 0) {
                monsterRangedAttackLabel = new GUIContent("N/A");
            } else {
                // Ranged damage and EquipmentRanged sit in parentheses so they are combined before
                // being joined into the string; crit chance uses the same morale formula as melee.
                monsterRangedAttackLabel = new GUIContent(lastSelectedFollower.RangedAccuracy + "% / " + (lastSelectedFollower.CurrentRangedWeapon.damage + lastSelectedFollower.EquipmentRanged) + " " + _languageHandler.ShowTranslation(" damage", LanguagesSupported.en, false) +
                                                                     " (crit " + Mathf.RoundToInt(Mathf.Max(lastSelectedFollower.followerMorale / 2 * (lastSelectedFollower.ListPassiveAbilities.Contains("Fortune Favoured") ? 1.5f : 1.0f), 0.0f)) +
                                                                     "% / x" + lastSelectedFollower.CurrentRangedWeapon.critical + ")");
            }
            Rect monsterRangedAttackNameRect = new Rect(baseOffsetFollowerSelected,
                                                        col2YPositionRightSide += attribnumbersDivsionOffset + (int)labelStyle.CalcSize(monsterRangedAttackName).y,
                                                        labelStyle.CalcSize(monsterRangedAttackName).x,
                                                        labelStyle.CalcSize(monsterRangedAttackName).y);
            Rect monsterRangedAttackValueRect = new Rect(baseOffsetFollowerSelected + labelStyle.CalcSize(enduranceLabel).x + righXAttrNumbersOffset,
                                                    col2YPositionRightSide,
                                                         labelStyle.CalcSize(monsterRangedAttackLabel).x,
                                                         labelStyle.CalcSize(monsterRangedAttackName).y);
            GUI.Label(monsterRangedAttackNameRect, monsterRangedAttackName, labelStyle);
            GUI.Label(monsterRangedAttackValueRect, monsterRangedAttackLabel, labelStyle);
            Rect panelrangedlabelConatinment = new Rect(monsterRangedAttackNameRect.xMin,
                            monsterRangedAttackNameRect.yMin,
                            monsterRangedAttackValueRect.xMax - monsterRangedAttackNameRect.xMin,
                            monsterRangedAttackNameRect.height);
            if (panelrangedlabelConatinment.Contains(Event.current.mousePosition)&& mode == FollowerManagementMode.Normal) {
                tooltiptext = _languageHandler.ShowTranslation("characterAttackRanged",
                                                               LanguagesSupported.en,
                                                               false);
            }
            
            //Movement stat
            GUIContent movementStat = new GUIContent(_languageHandler.ShowTranslation("Movement", LanguagesSupported.en, false));
            // Speed is shown followed by the translated " spaces" suffix; this is the last row of
            // the stats block.
            GUIContent movementStatValue = new GUIContent(lastSelectedFollower.Speed + _languageHandler.ShowTranslation(" spaces", LanguagesSupported.en, false));
            Rect movementStatRect = new Rect(baseOffsetFollowerSelected,
                                             col2YPositionRightSide += attribnumbersDivsionOffset + (int)labelStyle.CalcSize(movementStat).y,
                                             labelStyle.CalcSize(movementStat).x,
                                             labelStyle.CalcSize(movementStat).y);
            Rect movementValueRect = new Rect(baseOffsetFollowerSelected + labelStyle.CalcSize(enduranceLabel).x + righXAttrNumbersOffset,
                                              col2YPositionRightSide,
                                              labelStyle.CalcSize(movementStatValue).x,
                                              labelStyle.CalcSize(movementStat).y);
                        
            GUI.Label(movementStatRect, movementStat, labelStyle);
            GUI.Label(movementValueRect, movementStatValue, labelStyle);
            Rect panelmovementConatinment = new Rect(movementStatRect.xMin,
                movementStatRect.yMin,
                movementValueRect.xMax - movementStatRect.xMin,
                movementStatRect.height);
            if (panelmovementConatinment.Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
                tooltiptext = _languageHandler.ShowTranslation("characterMovement",
                                                               LanguagesSupported.en,
                                                               false);
            }

            #endregion

            #region New Page Button Management Statistic 
            // Moves the cursor below the tab row; each tab body starts from this y.
            initialYPositionRightSide += tabGUIStyleNormal.normal.background.height;
            DrawTrimLine(rightPageWidth, initialYPositionRightSide, DialogGUI.TrimBarDirection.Down, 5);
            // Only the body of the active tab is drawn, so controls of the other tabs receive no
            // input.
            switch (actualOption) {
                #region Character Info Tab
                case FollowerManagementOptions.Info:
                    // Info tab: a centred header, then traits, age, bio and a list of passive
                    // abilities, each placed below the previous one's bottom edge.
                    int tempoffsetOfYPositionLeftSide = margintop5 + initialYPositionRightSide;

                    string buttonInfoText = "Info";
                    // Centres the header with half the page width minus half the text width.
                    GUI.Label(new Rect(((rightPageWidth - rightPageLeftOffset) / 2 - (headerStyleBig.CalcSize(new GUIContent(buttonInfoText)).x) / 2), tempoffsetOfYPositionLeftSide, headerStyleBig.CalcSize(new GUIContent(buttonInfoText)).x, (headerStyleBig.CalcSize(new GUIContent(buttonInfoText))).y), buttonInfoText, headerStyleBig);
                    tempoffsetOfYPositionLeftSide += margintop5 + (int)(headerStyleBig.CalcSize(new GUIContent(buttonInfoText))).y;
                    DrawTrimLine(rightPageWidth, tempoffsetOfYPositionLeftSide, DialogGUI.TrimBarDirection.Down, 5);
                    #region Character Info
                    tempoffsetOfYPositionLeftSide += 2 * margintop5;

                    //Character traits
                    Rect traitsRect = new Rect(marginleft5, tempoffsetOfYPositionLeftSide, headlineStyle.CalcSize(characterTraitLabel).x, headlineStyle.CalcSize(characterTraitLabel).y);
                    GUI.Label(traitsRect,
                              characterTraitLabel,
                              headlineStyle);
                    // The trait list's tooltip is the translated "traits" heading followed by one
                    // line per known trait.
                    if (traitsRect.Contains(Event.current.mousePosition)) {
                        tooltiptext = characterTraitinfo;
                    }
                    //Character Age
                    GUIContent characterage = new GUIContent(lastSelectedFollower.followerAge.ToString() + _languageHandler.ShowTranslation("years old", LanguagesSupported.en, false));
                    Rect characterageRectangle = new Rect(marginleft5, traitsRect.yMax + marginYProperties, bioStyle.CalcSize(characterage).x, bioStyle.CalcSize(characterage).y);
                    GUI.Label(characterageRectangle, characterage, bioStyle);

                    // Character Bio
                    string monsterBio = string.Empty;
                    // Uses followerBio when the current language is English and followerBio_Es for
                    // any other language.
                    if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en) {
                        monsterBio = lastSelectedFollower.followerBio;
                    } else {
                        monsterBio = lastSelectedFollower.followerBio_Es;
                    }

                    // Given the usable page width minus both margins; the result is measured with
                    // CalcSize, so the box takes whatever size that text needs.
                    string descirpcionglossario = ParseTextPages(monsterBio,
                                                          bioStyle,
                                                          0,
                                                          rightPageWidth - rightPageLeftOffset - 2 * marginleft5);
                    Rect bioRect = new Rect(marginleft5, characterageRectangle.yMax + marginYProperties, bioStyle.CalcSize(new GUIContent(descirpcionglossario.ToString())).x, bioStyle.CalcSize(new GUIContent(descirpcionglossario.ToString())).y);
                    GUI.Box(bioRect, descirpcionglossario, bioStyle);

                    //Passive abilities
                    GUIContent providedAbilitiesLabel = new GUIContent(_languageHandler.ShowTranslation("Passive Abilities", LanguagesSupported.en, false));
                    Rect providedAbilitiesRect = new Rect(marginleft5,
                                                                                bioRect.yMax + marginYProperties * 2,
                                                                                headlineStyle.CalcSize(providedAbilitiesLabel).x,
                                                                                headlineStyle.CalcSize(providedAbilitiesLabel).y);
                    GUI.Label(providedAbilitiesRect, providedAbilitiesLabel, headlineStyle);
                    #region Display of the Passive attributes(skills) in window #

                    // Two parallel lists: the shown strings and untranslated names for ability
                    // lookup; the shown list always begins with the combined Weapon Proficiency
                    // line.
                    List<string> attributeProviderList = new List<string>();
                    List<string> attributeProviderListInternalLanguage = new List<string>();
                    //adds weapon masteries to the display of passive abilities
                    attributeProviderList.Add(_languageHandler.ShowTranslation("Weapon Proficiency", LanguagesSupported.en, false) + ": ");
                    foreach (string i in lastSelectedFollower.ListPassiveAbilities) {
                        // Entries starting with "Weapon" lose their "Weapon:" prefix and are
                        // merged into the first line, e.g. two weapon entries give "Weapon
                        // Proficiency: A, B" with no comma before the first.
                        if (i.StartsWith("Weapon")) {
                            string weaponNoPrefix = i.Replace("Weapon:", string.Empty);
                            if (attributeProviderList[0] == _languageHandler.ShowTranslation("Weapon Proficiency", LanguagesSupported.en, false) + ": ") {
                                attributeProviderList[0] += _languageHandler.ShowTranslation(weaponNoPrefix,
                                                                                    LanguagesSupported.en,
                                                                                    false);

                            } else {
                                attributeProviderList[0] += ", " + _languageHandler.ShowTranslation(weaponNoPrefix,
                                                                                               LanguagesSupported.en,
                                                                                               false);
                            }
                          
                            
                            // The proficiency name goes into the internal list only once, however
                            // many weapon entries there are.
                            if (!attributeProviderListInternalLanguage.Contains("Weapon Proficiency")) {
                                attributeProviderListInternalLanguage.Add("Weapon Proficiency");
                            }
                        } else {
                            attributeProviderList.Add(_languageHandler.ShowTranslation(i,
                                                                                       LanguagesSupported.en,
                                                                                       false));
                            attributeProviderListInternalLanguage.Add(i);
                        }
                    }

                    int ydisplacement = 0;
                    int storecounter = 0;
                    // Abilities stack downward, each one label height plus marginYProperties below
                    // the previous.
                    foreach (string skilldisplay in attributeProviderList) {
                        GUIContent tempGUIContent = new GUIContent(skilldisplay);
                        Rect tempRectAttribute = new Rect(marginleft5,
                           providedAbilitiesRect.yMax + marginYProperties + ydisplacement,
                           bioStyle.CalcSize(tempGUIContent).x,
                           bioStyle.CalcSize(tempGUIContent).y);
                        GUI.Label(tempRectAttribute, tempGUIContent, bioStyle);

                        // The proficiency line gets one generic tooltip; any other line asks
                        // AbilitiesPassive for a description using the untranslated name at the
                        // same counter position.
                        if (tempRectAttribute.Contains(Event.current.mousePosition)) {
                            if (skilldisplay.StartsWith(_languageHandler.ShowTranslation("Weapon Proficiency",
                                                                                         LanguagesSupported.en,
                                                                                         false))) {
                                tooltiptext = _languageHandler.ShowTranslation("weaponProficiency", LanguagesSupported.en, false);
                            } else {
                                AbilitiesPassive weaponAbilityTemp = new AbilitiesPassive();
                                tooltiptext = weaponAbilityTemp.GetAbilityDescription(attributeProviderListInternalLanguage[storecounter]);
                            }
                        }
                       ydisplacement += (int)bioStyle.CalcSize(tempGUIContent).y + marginYProperties;
                        storecounter++;
                    }
                    #endregion
                    #endregion
                    
                    break;
                #endregion
                #region Character Equipment Tab
                // Equipment tab: three sections (melee, ranged, armour), each with a weapon
                // selector, a row of slot icons, plus and minus buttons moving equipment between
                // the party pool and the follower, and group labels.
                case FollowerManagementOptions.Equipment:
                    
                    tempoffsetOfYPositionLeftSide = margintop5 + initialYPositionRightSide;

                    // Selector and weapon icon sit five margins from the left edge of the page.
                    int buttonEquipmentXPosition = marginleft5 * 5;

                    string equipMeleeTitle = _languageHandler.ShowTranslation("Melee", LanguagesSupported.en, false);

                    #region Melee 
                    GUI.Label(new Rect(((rightPageWidth - rightPageLeftOffset) / 2 - (headerStyle.CalcSize(new GUIContent(equipMeleeTitle)).x) / 2), tempoffsetOfYPositionLeftSide, headerStyle.CalcSize(new GUIContent(equipMeleeTitle)).x, (headerStyle.CalcSize(new GUIContent(equipMeleeTitle))).y), equipMeleeTitle, headerStyle);
                    tempoffsetOfYPositionLeftSide += margintop5 + (int)(headerStyle.CalcSize(new GUIContent(equipMeleeTitle))).y;
                    DrawTrimLine(rightPageWidth, tempoffsetOfYPositionLeftSide, DialogGUI.TrimBarDirection.Down, 5);
                    
                    tempoffsetOfYPositionLeftSide += 3 * margintop5;

                    // The weapon icon is drawn at the armour icon's size so all three sections use
                    // the same icon box.
                    Rect rectMeleeEquip = new Rect(buttonEquipmentXPosition, tempoffsetOfYPositionLeftSide, EquipmentIconArmour.width, EquipmentIconArmour.height);
                    
                    // The previous and next arrows sit half a row height to each side of the
                    // icon's x and are centred on half of rankIconRealHeigh vertically.
                    Rect rectPreviousWeaponMelee = new Rect(
                        buttonEquipmentXPosition - rankIconRealHeigh/2,
                        tempoffsetOfYPositionLeftSide + rankIconRealHeigh /2 - weaponSelectorLeftStyle.normal.background.height / 2,
                        weaponSelectorLeftStyle.normal.background.width,
                        weaponSelectorLeftStyle.normal.background.height);
                    Rect rectNextWeaponMelee = new Rect(buttonEquipmentXPosition + rankIconRealHeigh/2, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - weaponSelectorLeftStyle.normal.background.height / 2, weaponSelectorRightStyle.normal.background.width, weaponSelectorRightStyle.normal.background.height);
                    // With only one melee weapon both arrows are greyed, and that weapon is
                    // assigned to the follower on every pass.
                    if (weaponlistMelee.Count == 1) {
                        GUI.Button(rectNextWeaponMelee,
                                   string.Empty,
                                   weaponSelectorRightStyleGrayed);
                        GUI.Button(rectPreviousWeaponMelee,
                                   string.Empty,
                                   weaponSelectorLeftStyleGrayed);
                        lastSelectedFollower.CurrentMeleeWeapon = weaponlistMelee[0];
                    } else {
                        //Button Next
                        if (GUI.Button(rectNextWeaponMelee,
                                   string.Empty,
                                    weaponSelectorRightStyle) && mode == FollowerManagementMode.Normal) {
                            if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundInventoryItemEquip);
                            }
                            // Next wraps with modulo, e.g. 3 weapons at index 2 becomes 3 and then
                            // 0.
                            meleeIndex ++;
                            lastSelectedFollower.CurrentMeleeWeapon = weaponlistMelee[(meleeIndex = meleeIndex % weaponlistMelee.Count)];
                        }
                        
                        //Button Previous
                        if (GUI.Button(rectPreviousWeaponMelee,
                                    string.Empty,
                                    weaponSelectorLeftStyle) && mode == FollowerManagementMode.Normal) {
                            if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundInventoryItemEquip);
                            }
                            // Previous wraps below zero to the last index; the modulo that follows
                            // leaves it unchanged.
                            meleeIndex--;
                             if (meleeIndex < 0 ) {
                                meleeIndex = weaponlistMelee.Count-1;
                            }
                            lastSelectedFollower.CurrentMeleeWeapon = weaponlistMelee[(meleeIndex = meleeIndex % weaponlistMelee.Count)];

                        }
                    }
                    // Shows whichever weapon is now current, including one just chosen by the
                    // arrows in this pass.
                    GUI.DrawTexture(rectMeleeEquip, lastSelectedFollower.CurrentMeleeWeapon.iconNormal);
                    if (rectMeleeEquip.Contains(Event.current.mousePosition)&& mode == FollowerManagementMode.Normal) {
                        tooltiptext = _languageHandler.ShowTranslation(lastSelectedFollower.CurrentMeleeWeapon.tooltipKey,
                                                                       LanguagesSupported.en,
                                                                       false);
                    }
                    // Slot spacing: page width minus the icon half-width, selector width, 12
                    // margins and arrow width, divided among the slots, e.g. 300 pixels left over
                    // gives 30 per slot.
                    int widthdistribution = (rightPageWidth - (buttonEquipmentXPosition + equipmentIconAddedValue.width/2 + weaponSelectorRightStyle.normal.background.width + 12 * marginleft5 + buttonArrowLeftStyle.normal.background.width))/maxMeleeRangedSlots;

                    // First slot starts right after the selector and arrow area;
                    // backupmeleeposition keeps this x for the first group label.
                    int meleeCounterStart = buttonEquipmentXPosition + equipmentIconAddedValue.width/2 + weaponSelectorRightStyle.normal.background.width + buttonArrowLeftStyle.normal.background.width ;
                    int posititionOfMeleeTypes = 0;
                    int posititionOfRangedTypes = 0;
                    int posititionOfArmorTypes = 0;

                    int backupmeleeposition = meleeCounterStart;
                    // Slots below MaxEquipmentMelee draw filled when below EquipmentMelee and
                    // empty otherwise; slots past the maximum draw at 30% alpha, e.g. max 6 and 2
                    // equipped gives 2 filled, 4 empty and 4 faded.
                    for (int i = 0; i < maxMeleeRangedSlots; i++) {
                        if (lastSelectedFollower.MaxEquipmentMelee > i) {
                            if (lastSelectedFollower.EquipmentMelee > i) {
                                Rect rectEquipmentMeleeAdded = new Rect(meleeCounterStart, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconAddedValue.height / 2, equipmentIconAddedValue.width, equipmentIconAddedValue.height);
                                GUI.DrawTexture(rectEquipmentMeleeAdded, equipmentIconAddedValue);
                            } else { 
                                GUI.DrawTexture(new Rect(meleeCounterStart, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2, equipmentIconEmpty.width, equipmentIconEmpty.height), equipmentIconEmpty);
                            }
                        } else {
                            Color tempColour = GUI.color;
                            GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.3f); //turn it see through
                            GUI.DrawTexture(new Rect(meleeCounterStart, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconAddedValue.height / 2, equipmentIconEmpty.width, equipmentIconEmpty.height), equipmentIconEmpty);
                            GUI.color = tempColour; //ret to it's original colour
                        }
                        // After slots 2 and 6 a divider is drawn and the rest of the row shifts
                        // right by marginTypeWeapon, splitting the row into groups of 3, 4 and 3;
                        // the divider x is saved for the second and third labels.
                        if (i == 2) {
                            posititionOfMeleeTypes = marginTypeWeapon + meleeCounterStart + equipmentIconEmpty.width - 2 + (widthdistribution - equipmentIconEmpty.width + marginTypeWeapon) / 2;
                            GUI.DrawTexture(new Rect(meleeCounterStart + equipmentIconEmpty.width - 2 + (widthdistribution - equipmentIconEmpty.width + marginTypeWeapon) / 2, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - verticalBarDivider.height / 2, verticalBarDivider.width, verticalBarDivider.height), verticalBarDivider);
                            meleeCounterStart += marginTypeWeapon;
                        } else if (i == 6) {
                            posititionOfRangedTypes = marginTypeWeapon + meleeCounterStart + equipmentIconEmpty.width - 2 + (widthdistribution - equipmentIconEmpty.width + marginTypeWeapon) / 2;
                            GUI.DrawTexture(new Rect(meleeCounterStart + equipmentIconEmpty.width - 2 + (widthdistribution - equipmentIconEmpty.width + marginTypeWeapon) / 2, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - verticalBarDivider.height / 2, verticalBarDivider.width, verticalBarDivider.height), verticalBarDivider);
                            meleeCounterStart += marginTypeWeapon;
                        }
                        meleeCounterStart += widthdistribution;
                    }
                    int backupmeleelastcox = meleeCounterStart;
                    // Plus is greyed at the follower's maximum, with an empty equipment pool, or
                    // for a non-Normal follower; otherwise a click moves one unit from the pool to
                    // the follower, and the limits are checked again first.
                    if ((lastSelectedFollower.EquipmentMelee == lastSelectedFollower.MaxEquipmentMelee) || (_playerInfo.resourceEquipment == 0) || (lastSelectedFollower.followerState != FollowerState.Normal)) {
                        GUI.Button(
                            new Rect(rightPageWidth - marginleft5 - rightPageLeftOffset - (buttonArrowPlusStyle.normal.background.width),
                            tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2 + equipmentIconEmpty.height / 2 - buttonArrowPlusStyle.normal.background.height -2,
                            buttonArrowPlusStyle.normal.background.width,
                            buttonArrowPlusStyle.normal.background.height),
                            string.Empty,
                            buttonArrowPlusGreyedStyle);
                    } else if (GUI.Button(
                            new Rect(rightPageWidth - marginleft5 - rightPageLeftOffset - (buttonArrowPlusStyle.normal.background.width),
                            tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2 + equipmentIconEmpty.height / 2 - buttonArrowPlusStyle.normal.background.height -2,
                            buttonArrowPlusStyle.normal.background.width,
                            buttonArrowPlusStyle.normal.background.height),
                            string.Empty,
                            buttonArrowPlusStyle) && mode == FollowerManagementMode.Normal && (lastSelectedFollower.EquipmentMelee < lastSelectedFollower.MaxEquipmentMelee && _playerInfo.resourceEquipment > 0)) {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundEquipmentIncrease);
                        }
                                lastSelectedFollower.EquipmentMelee++;
                                _playerInfo.resourceEquipment -= 1;
                            }
                    // Minus is greyed at zero or for a non-Normal follower; a click moves one unit
                    // from the follower back to the party pool.
                    if (lastSelectedFollower.EquipmentMelee == 0 || (lastSelectedFollower.followerState != FollowerState.Normal)) {
                        GUI.Button(
                            new Rect(rightPageWidth - marginleft5 - rightPageLeftOffset - (buttonArrowPlusStyle.normal.background.width),
                            tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2 + equipmentIconEmpty.height / 2 + 2,
                            buttonArrowMinusGreyedStyle.normal.background.width,
                            buttonArrowMinusGreyedStyle.normal.background.height),
                            string.Empty,
                            buttonArrowMinusGreyedStyle);
                    } else if (GUI.Button(
                            new Rect(rightPageWidth - marginleft5 - rightPageLeftOffset - (buttonArrowPlusStyle.normal.background.width),
                            tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2 + equipmentIconEmpty.height / 2 + 2,
                            buttonArrowMinusStyle.normal.background.width,
                            buttonArrowMinusStyle.normal.background.height),
                            string.Empty,
                            buttonArrowMinusStyle) && mode == FollowerManagementMode.Normal && (lastSelectedFollower.EquipmentMelee > 0)) {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundEquipmentDecrease);
                        }
                                lastSelectedFollower.EquipmentMelee--;
                                _playerInfo.resourceEquipment += 1;
                            }
                    // Group labels come from the weapon's listMaterials: index 0 labels the first
                    // group, 1 the second and 2 the third, so the list needs at least three
                    // entries.
                    string meleeposition1 = _languageHandler.ShowTranslation(lastSelectedFollower.CurrentMeleeWeapon.listMaterials[2], LanguagesSupported.en, false);
                    string meleeposition5 = _languageHandler.ShowTranslation(lastSelectedFollower.CurrentMeleeWeapon.listMaterials[0], LanguagesSupported.en, false);
                    string meleeposition9 = _languageHandler.ShowTranslation(lastSelectedFollower.CurrentMeleeWeapon.listMaterials[1], LanguagesSupported.en, false);

                    // Colour saved once and restored after each yellow label; the ranged section
                    // below restores to this same value.
                    Color tempColourWeapons = GUI.color;
                    // The label for the band holding the current count turns yellow: 0 to 3
                    // equipped marks the first group, 4 to 7 the second, above 7 the third,
                    // matching the slot dividers.
                    if (lastSelectedFollower.EquipmentMelee >= 0 && lastSelectedFollower.EquipmentMelee <= 3) {
                        GUI.color = guiStyleLibrary.TextColorYellow;
                        GUI.Label(new Rect(backupmeleeposition, tempoffsetOfYPositionLeftSide - margintop5, typeLabels.CalcSize(new GUIContent(meleeposition5)).x, typeLabels.CalcSize(new GUIContent(meleeposition5)).y), meleeposition5, typeLabels);
                        GUI.color = tempColourWeapons;
                    } else {
                        GUI.Label(new Rect(backupmeleeposition, tempoffsetOfYPositionLeftSide - margintop5, typeLabels.CalcSize(new GUIContent(meleeposition5)).x, typeLabels.CalcSize(new GUIContent(meleeposition5)).y), meleeposition5, typeLabels);
                    }
                    if (lastSelectedFollower.EquipmentMelee > 3 && lastSelectedFollower.EquipmentMelee <= 7) {
                        GUI.color = guiStyleLibrary.TextColorYellow;
                        GUI.Label(new Rect(posititionOfMeleeTypes + verticalBarDividerSmallTop.width, tempoffsetOfYPositionLeftSide - margintop5, typeLabels.CalcSize(new GUIContent(meleeposition9)).x, typeLabels.CalcSize(new GUIContent(meleeposition9)).y), meleeposition9, typeLabels);
                        GUI.color = tempColourWeapons;
                    } else {
                        GUI.Label(new Rect(posititionOfMeleeTypes + verticalBarDividerSmallTop.width, tempoffsetOfYPositionLeftSide - margintop5, typeLabels.CalcSize(new GUIContent(meleeposition9)).x, typeLabels.CalcSize(new GUIContent(meleeposition9)).y), meleeposition9, typeLabels);
                    }
                    if (lastSelectedFollower.EquipmentMelee > 7) {
                        GUI.color = guiStyleLibrary.TextColorYellow;
                        GUI.Label(new Rect(posititionOfRangedTypes + verticalBarDividerSmallTop.width, tempoffsetOfYPositionLeftSide - margintop5, typeLabels.CalcSize(new GUIContent(meleeposition1)).x, typeLabels.CalcSize(new GUIContent(meleeposition1)).y), meleeposition1, typeLabels);
                        GUI.color = tempColourWeapons;
                     } else {
                        GUI.Label(new Rect(posititionOfRangedTypes + verticalBarDividerSmallTop.width, tempoffsetOfYPositionLeftSide - margintop5, typeLabels.CalcSize(new GUIContent(meleeposition1)).x, typeLabels.CalcSize(new GUIContent(meleeposition1)).y), meleeposition1, typeLabels);
                    }
                    // Moves the cursor past the row, two margins and a 2-pixel gap before the next
                    // trim line.
                    tempoffsetOfYPositionLeftSide += 2 * margintop5 + rankIconRealHeigh + 2;
                    DrawTrimLine(rightPageWidth, tempoffsetOfYPositionLeftSide, DialogGUI.TrimBarDirection.Down, 5);
                                
                    #endregion 
                    #region Ranged
                    // Ranged section repeats the melee layout with the ranged list, index and
                    // equipment counts, reusing the melee rectangles and position variables.
                    tempoffsetOfYPositionLeftSide += margintop5;
                    equipMeleeTitle = _languageHandler.ShowTranslation("Ranged", LanguagesSupported.en, false);
                    GUI.Label(new Rect(((rightPageWidth - rightPageLeftOffset) / 2 - (headerStyle.CalcSize(new GUIContent(equipMeleeTitle)).x) / 2), tempoffsetOfYPositionLeftSide, headerStyle.CalcSize(new GUIContent(equipMeleeTitle)).x, (headerStyle.CalcSize(new GUIContent(equipMeleeTitle))).y), equipMeleeTitle, headerStyle);
                        tempoffsetOfYPositionLeftSide += margintop5 + (int)(headerStyle.CalcSize(new GUIContent(equipMeleeTitle))).y;
                        DrawTrimLine(rightPageWidth, tempoffsetOfYPositionLeftSide, DialogGUI.TrimBarDirection.Down, 5);
                    tempoffsetOfYPositionLeftSide += 3*margintop5;
                    rectPreviousWeaponMelee = new Rect(
                     buttonEquipmentXPosition - rankIconRealHeigh / 2,
                     tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - weaponSelectorLeftStyle.normal.background.height / 2,
                     weaponSelectorLeftStyle.normal.background.width,
                     weaponSelectorLeftStyle.normal.background.height);
                    rectNextWeaponMelee = new Rect(buttonEquipmentXPosition + rankIconRealHeigh / 2, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - weaponSelectorLeftStyle.normal.background.height / 2, weaponSelectorRightStyle.normal.background.width, weaponSelectorRightStyle.normal.background.height);
                    // With only one ranged weapon the arrows are greyed and that weapon is
                    // assigned on every pass.
                    if (weaponlistRanged.Count == 1) {
                        GUI.Button(rectNextWeaponMelee,
                                   string.Empty,
                                   weaponSelectorRightStyleGrayed);
                        GUI.Button(rectPreviousWeaponMelee,
                                   string.Empty,
                                   weaponSelectorLeftStyleGrayed);
                        lastSelectedFollower.CurrentRangedWeapon = weaponlistRanged[0];
                    } else {
                        if (GUI.Button(rectNextWeaponMelee,
                                   string.Empty,
                                    weaponSelectorRightStyle) && mode == FollowerManagementMode.Normal) {
                            if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundInventoryItemEquip);
                            }
                            // Wraps forward with modulo, as for melee.
                            rangedIndex++;
                            lastSelectedFollower.CurrentRangedWeapon = weaponlistRanged[(rangedIndex = rangedIndex % weaponlistRanged.Count)];
                        }
                        if (GUI.Button(rectPreviousWeaponMelee,
                                    string.Empty,
                                    weaponSelectorLeftStyle) && mode == FollowerManagementMode.Normal) {
                            if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundInventoryItemEquip);
                            }
                            // Wraps backward to the last ranged weapon when the index drops below
                            // zero.
                            rangedIndex--;
                             if (rangedIndex < 0) {
                                rangedIndex = weaponlistRanged.Count-1;
                            }
                            lastSelectedFollower.CurrentRangedWeapon = weaponlistRanged[(rangedIndex = rangedIndex % weaponlistRanged.Count)];

                        }
                    }

                    Rect rectRangedEquip = new Rect(buttonEquipmentXPosition, tempoffsetOfYPositionLeftSide, EquipmentIconArmour.width, EquipmentIconArmour.height);
                    GUI.DrawTexture(rectRangedEquip, lastSelectedFollower.CurrentRangedWeapon.iconNormal);
                    if (rectRangedEquip.Contains(Event.current.mousePosition)&& mode == FollowerManagementMode.Normal) {
                        tooltiptext = _languageHandler.ShowTranslation(lastSelectedFollower.CurrentRangedWeapon.tooltipKey,
                                                                       LanguagesSupported.en,
                                                                       false);
                    }

                    // Recomputed with the same formula as the melee row, so both rows share the
                    // same slot spacing.
                    widthdistribution = (rightPageWidth - (buttonEquipmentXPosition + equipmentIconAddedValue.width / 2 + weaponSelectorRightStyle.normal.background.width + 12 * marginleft5 + buttonArrowLeftStyle.normal.background.width)) / maxMeleeRangedSlots;

                    meleeCounterStart = buttonEquipmentXPosition + equipmentIconAddedValue.width / 2 + weaponSelectorRightStyle.normal.background.width + buttonArrowLeftStyle.normal.background.width;
                    posititionOfMeleeTypes = 0;
                    posititionOfRangedTypes = 0;
                    posititionOfArmorTypes = 0;

                    backupmeleeposition = meleeCounterStart;
                    // Same fill, empty and faded rules as the melee row, driven by
                    // MaxEquipmentRanged and EquipmentRanged, with dividers again after slots 2
                    // and 6.
                    for (int i = 0; i < maxMeleeRangedSlots; i++) {
                        if (lastSelectedFollower.MaxEquipmentRanged > i) {
                            if (lastSelectedFollower.EquipmentRanged > i) {
                                Rect rectEquipmentMeleeAdded = new Rect(meleeCounterStart, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconAddedValue.height / 2, equipmentIconAddedValue.width, equipmentIconAddedValue.height);
                                GUI.DrawTexture(rectEquipmentMeleeAdded, equipmentIconAddedValue);
                            } else {
                                GUI.DrawTexture(new Rect(meleeCounterStart, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2, equipmentIconEmpty.width, equipmentIconEmpty.height), equipmentIconEmpty);
                            }
                        } else {
                            Color tempColour = GUI.color;
                            GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.3f); //turn it see through
                            GUI.DrawTexture(new Rect(meleeCounterStart, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconAddedValue.height / 2, equipmentIconEmpty.width, equipmentIconEmpty.height), equipmentIconEmpty);
                            GUI.color = tempColour; //ret to it's original colour
                        }

                        if (i == 2) {
                            posititionOfMeleeTypes = marginTypeWeapon + meleeCounterStart + equipmentIconEmpty.width - 2 + (widthdistribution - equipmentIconEmpty.width + marginTypeWeapon) / 2;
                            GUI.DrawTexture(new Rect(meleeCounterStart + equipmentIconEmpty.width - 2 + (widthdistribution - equipmentIconEmpty.width + marginTypeWeapon) / 2, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - verticalBarDivider.height / 2, verticalBarDivider.width, verticalBarDivider.height), verticalBarDivider);
                            meleeCounterStart += marginTypeWeapon;
                        } else if (i == 6) {
                            posititionOfRangedTypes = marginTypeWeapon + meleeCounterStart + equipmentIconEmpty.width - 2 + (widthdistribution - equipmentIconEmpty.width + marginTypeWeapon) / 2;
                            GUI.DrawTexture(new Rect(meleeCounterStart + equipmentIconEmpty.width - 2 + (widthdistribution - equipmentIconEmpty.width + marginTypeWeapon) / 2, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - verticalBarDivider.height / 2, verticalBarDivider.width, verticalBarDivider.height), verticalBarDivider);
                            meleeCounterStart += marginTypeWeapon;
                        }
                        meleeCounterStart += widthdistribution;
                    }
                    backupmeleelastcox = meleeCounterStart;
                    // Same greying and transfer rules as melee, applied to ranged equipment and
                    // the shared party pool.
                    if ((lastSelectedFollower.EquipmentRanged == lastSelectedFollower.MaxEquipmentRanged) || (_playerInfo.resourceEquipment == 0) || (lastSelectedFollower.followerState != FollowerState.Normal)) {
                        GUI.Button(
                            new Rect(rightPageWidth - marginleft5 - rightPageLeftOffset - (buttonArrowPlusStyle.normal.background.width),
                            tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2 + equipmentIconEmpty.height / 2 - buttonArrowPlusStyle.normal.background.height - 2,
                            buttonArrowPlusStyle.normal.background.width,
                            buttonArrowPlusStyle.normal.background.height),
                            string.Empty,
                            buttonArrowPlusGreyedStyle);
                    } else if (GUI.Button(
                            new Rect(rightPageWidth - marginleft5 - rightPageLeftOffset - (buttonArrowPlusStyle.normal.background.width),
                            tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2 + equipmentIconEmpty.height / 2 - buttonArrowPlusStyle.normal.background.height - 2,
                            buttonArrowPlusStyle.normal.background.width,
                            buttonArrowPlusStyle.normal.background.height),
                            string.Empty,
                            buttonArrowPlusStyle) && mode == FollowerManagementMode.Normal && (lastSelectedFollower.EquipmentRanged < lastSelectedFollower.MaxEquipmentRanged && _playerInfo.resourceEquipment > 0)) {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundEquipmentIncrease);
                        }
                        lastSelectedFollower.EquipmentRanged++;
                        _playerInfo.resourceEquipment -= 1;
                    }
                    if (lastSelectedFollower.EquipmentRanged == 0 || (lastSelectedFollower.followerState != FollowerState.Normal)) {
                        GUI.Button(
                            new Rect(rightPageWidth - marginleft5 - rightPageLeftOffset - (buttonArrowPlusStyle.normal.background.width),
                            tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2 + equipmentIconEmpty.height / 2 + 2,
                            buttonArrowMinusGreyedStyle.normal.background.width,
                            buttonArrowMinusGreyedStyle.normal.background.height),
                            string.Empty,
                            buttonArrowMinusGreyedStyle);
                    } else if (GUI.Button(
                            new Rect(rightPageWidth - marginleft5 - rightPageLeftOffset - (buttonArrowPlusStyle.normal.background.width),
                            tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2 + equipmentIconEmpty.height / 2 + 2,
                            buttonArrowMinusStyle.normal.background.width,
                            buttonArrowMinusStyle.normal.background.height),
                            string.Empty,
                            buttonArrowMinusStyle) && mode == FollowerManagementMode.Normal && (lastSelectedFollower.EquipmentRanged > 0)) {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundEquipmentDecrease);
                        }
                        lastSelectedFollower.EquipmentRanged--;
                        _playerInfo.resourceEquipment += 1;
                    }
                        
                    // Ranged group labels read listMaterials in the same 0, 1, 2 order as the
                    // melee ones.
                    meleeposition1 = _languageHandler.ShowTranslation(lastSelectedFollower.CurrentRangedWeapon.listMaterials[2], LanguagesSupported.en, false);
                    meleeposition5 = _languageHandler.ShowTranslation(lastSelectedFollower.CurrentRangedWeapon.listMaterials[0], LanguagesSupported.en, false);
                    meleeposition9 = _languageHandler.ShowTranslation(lastSelectedFollower.CurrentRangedWeapon.listMaterials[1], LanguagesSupported.en, false);
                        
                    // Highlight bands match melee: 0 to 3, 4 to 7, and above 7.
                    if (lastSelectedFollower.EquipmentRanged >= 0 && lastSelectedFollower.EquipmentRanged <= 3) {
                        GUI.color = guiStyleLibrary.TextColorYellow;
                        GUI.Label(new Rect(backupmeleeposition, tempoffsetOfYPositionLeftSide - margintop5, typeLabels.CalcSize(new GUIContent(meleeposition5)).x, typeLabels.CalcSize(new GUIContent(meleeposition5)).y), meleeposition5, typeLabels);
                        GUI.color = tempColourWeapons;
                    } else {
                        GUI.Label(new Rect(backupmeleeposition, tempoffsetOfYPositionLeftSide - margintop5, typeLabels.CalcSize(new GUIContent(meleeposition5)).x, typeLabels.CalcSize(new GUIContent(meleeposition5)).y), meleeposition5, typeLabels);
                    }
                    if (lastSelectedFollower.EquipmentRanged > 3 && lastSelectedFollower.EquipmentRanged <= 7) {
                        GUI.color = guiStyleLibrary.TextColorYellow;
                        GUI.Label(new Rect(posititionOfMeleeTypes + verticalBarDividerSmallTop.width, tempoffsetOfYPositionLeftSide - margintop5, typeLabels.CalcSize(new GUIContent(meleeposition9)).x, typeLabels.CalcSize(new GUIContent(meleeposition9)).y), meleeposition9, typeLabels);
                        GUI.color = tempColourWeapons;
                    } else {
                        GUI.Label(new Rect(posititionOfMeleeTypes + verticalBarDividerSmallTop.width, tempoffsetOfYPositionLeftSide - margintop5, typeLabels.CalcSize(new GUIContent(meleeposition9)).x, typeLabels.CalcSize(new GUIContent(meleeposition9)).y), meleeposition9, typeLabels);
                    }
                    if (lastSelectedFollower.EquipmentRanged > 7) {
                        GUI.color = guiStyleLibrary.TextColorYellow;
                        GUI.Label(new Rect(posititionOfRangedTypes + verticalBarDividerSmallTop.width, tempoffsetOfYPositionLeftSide - margintop5, typeLabels.CalcSize(new GUIContent(meleeposition1)).x, typeLabels.CalcSize(new GUIContent(meleeposition1)).y), meleeposition1, typeLabels);
                        GUI.color = tempColourWeapons;
                    } else {
                        GUI.Label(new Rect(posititionOfRangedTypes + verticalBarDividerSmallTop.width, tempoffsetOfYPositionLeftSide - margintop5, typeLabels.CalcSize(new GUIContent(meleeposition1)).x, typeLabels.CalcSize(new GUIContent(meleeposition1)).y), meleeposition1, typeLabels);
                    }
                    tempoffsetOfYPositionLeftSide += 2 * margintop5 + rankIconRealHeigh + 2;
                    DrawTrimLine(rightPageWidth, tempoffsetOfYPositionLeftSide, DialogGUI.TrimBarDirection.Down, 5);
                    #endregion
                    #region Defense
                        // Armour section starts one margin below the ranged section's trim line.
                        tempoffsetOfYPositionLeftSide += margintop5;
                        equipMeleeTitle = _languageHandler.ShowTranslation("Defense", LanguagesSupported.en, false);
                        GUI.Label(new Rect(((rightPageWidth - rightPageLeftOffset) / 2 - (headerStyle.CalcSize(new GUIContent(equipMeleeTitle)).x) / 2), tempoffsetOfYPositionLeftSide, headerStyle.CalcSize(new GUIContent(equipMeleeTitle)).x, (headerStyle.CalcSize(new GUIContent(equipMeleeTitle))).y), equipMeleeTitle, headerStyle);
                        tempoffsetOfYPositionLeftSide += margintop5 + (int)(headerStyle.CalcSize(new GUIContent(equipMeleeTitle))).y;
                        DrawTrimLine(rightPageWidth, tempoffsetOfYPositionLeftSide, DialogGUI.TrimBarDirection.Down, 5);
                        // Moves the armour row halfway into the space left above leftPageHeight,
                        // less half a row, so the two slot rows sit in the middle of the remaining
                        // area.
                        tempoffsetOfYPositionLeftSide += (leftPageHeight - tempoffsetOfYPositionLeftSide) / 2 - rankIconRealHeigh / 2;
                        rectPreviousWeaponMelee = new Rect(
                        buttonEquipmentXPosition - rankIconRealHeigh / 2,
                        tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - weaponSelectorLeftStyle.normal.background.height / 2,
                        weaponSelectorLeftStyle.normal.background.width,
                        weaponSelectorLeftStyle.normal.background.height);
                        rectNextWeaponMelee = new Rect(buttonEquipmentXPosition + rankIconRealHeigh / 2, tempoffsetOfYPositionLeftSide + rankIconRealHeigh / 2 - weaponSelectorLeftStyle.normal.background.height / 2, weaponSelectorRightStyle.normal.background.width, weaponSelectorRightStyle.normal.background.height);
                        // There is only one armour icon, so both selector arrows are always
                        // greyed.
                        GUI.Button(rectNextWeaponMelee,
                                   string.Empty,
                                   weaponSelectorRightStyleGrayed);
                        GUI.Button(rectPreviousWeaponMelee,
                                   string.Empty,
                                   weaponSelectorLeftStyleGrayed);
                        Rect rectLastOne = new Rect(buttonEquipmentXPosition, tempoffsetOfYPositionLeftSide, EquipmentIconArmour.width, EquipmentIconArmour.height);
                        GUI.DrawTexture(rectLastOne, EquipmentIconArmour);
                        if (rectLastOne.Contains(Event.current.mousePosition)&& mode == FollowerManagementMode.Normal) {
                            tooltiptext = _languageHandler.ShowTranslation("equipmentArmour",
                                                                           LanguagesSupported.en,
                                                                           false);
                        }

                         widthdistribution = (rightPageWidth - (buttonEquipmentXPosition + equipmentIconAddedValue.width / 2 + weaponSelectorRightStyle.normal.background.width + 12 * marginleft5 + buttonArrowLeftStyle.normal.background.width)) / maxMeleeRangedSlots;

                         meleeCounterStart = buttonEquipmentXPosition + equipmentIconAddedValue.width / 2 + weaponSelectorRightStyle.normal.background.width + buttonArrowLeftStyle.normal.background.width;
                         posititionOfMeleeTypes = 0;
                         posititionOfRangedTypes = 0;
                         posititionOfArmorTypes = 0;
                         backupmeleeposition = meleeCounterStart;
                         // backupheight keeps the first row's y; the plus and minus buttons and
                         // the upper labels are placed from it even after the loop moves the
                         // cursor to the second row.
                         int backupheight = tempoffsetOfYPositionLeftSide;
                         tempoffsetOfYPositionLeftSide -= margintop5;
                         // Twenty armour slots in two rows of ten: at i = 10, x returns to the row
                         // start and y moves down by the row height minus the icon height plus two
                         // margins.
                         for (int i = 0; i < maxDefSlots; i++) {
                             if ((i % 10) == 0 && i > 0) {
                                 meleeCounterStart = backupmeleeposition;
                                 tempoffsetOfYPositionLeftSide += (rankIconRealHeigh - equipmentIconAddedValue.height) + 2 * margintop5;
                             }
                        if (lastSelectedFollower.MaxEquipmentArmour > i) {
                            if (lastSelectedFollower.EquipmentArmour > i) {
                                Rect rectEquipmentMeleeAdded = new Rect(meleeCounterStart, tempoffsetOfYPositionLeftSide, equipmentIconAddedValue.width, equipmentIconAddedValue.height);
                                GUI.DrawTexture(rectEquipmentMeleeAdded, equipmentIconAddedValue);
                            } else {
                                GUI.DrawTexture(new Rect(meleeCounterStart, tempoffsetOfYPositionLeftSide, equipmentIconEmpty.width, equipmentIconEmpty.height), equipmentIconEmpty);
                            }
                        } else {
                            Color tempColour = GUI.color;
                            GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.3f); //turn it see through
                            GUI.DrawTexture(new Rect(meleeCounterStart, tempoffsetOfYPositionLeftSide, equipmentIconEmpty.width, equipmentIconEmpty.height), equipmentIconEmpty);
                            GUI.color = tempColour; //ret to it's original colour
                        }
                        // A divider after slot 4 splits the first row; slot 9 records the row
                        // start for the second row's first label, and slot 14 recomputes the mid
                        // position, which lands at the same x as slot 4 because the second row
                        // restarts at the same x.
                        if (i == 4) {
                            posititionOfMeleeTypes = marginTypeWeapon + meleeCounterStart + equipmentIconEmpty.width - 2 + (widthdistribution - equipmentIconEmpty.width + marginTypeWeapon) / 2;
                            GUI.DrawTexture(new Rect(meleeCounterStart + equipmentIconEmpty.width - 2 + (widthdistribution - equipmentIconEmpty.width + marginTypeWeapon) / 2, tempoffsetOfYPositionLeftSide - 3, verticalBarDividerSmallTop.width, verticalBarDivider.height), verticalBarDivider);
                            meleeCounterStart += marginTypeWeapon;
                        } else if (i == 9) {
                            posititionOfRangedTypes = backupmeleeposition;
                        } else if (i == 14) {
                            posititionOfMeleeTypes = marginTypeWeapon + meleeCounterStart + equipmentIconEmpty.width - 2 + (widthdistribution - equipmentIconEmpty.width + marginTypeWeapon) / 2;
                            meleeCounterStart += marginTypeWeapon;
                        }
                        meleeCounterStart += widthdistribution;
                    }

                    backupmeleelastcox = meleeCounterStart;
                    // The plus and minus buttons are centred on the first row's height, with the
                    // same greying and transfer rules as the weapon rows.
                    if ((lastSelectedFollower.EquipmentArmour == lastSelectedFollower.MaxEquipmentArmour) || (_playerInfo.resourceEquipment == 0) || (lastSelectedFollower.followerState != FollowerState.Normal)) {
                        GUI.Button(
                            new Rect(rightPageWidth - marginleft5 - rightPageLeftOffset - (buttonArrowPlusStyle.normal.background.width),
                            backupheight + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2 + equipmentIconEmpty.height / 2 - buttonArrowPlusStyle.normal.background.height - 2,
                            buttonArrowPlusStyle.normal.background.width,
                            buttonArrowPlusStyle.normal.background.height),
                            string.Empty,
                            buttonArrowPlusGreyedStyle);
                    } else if (GUI.Button(
                            new Rect(rightPageWidth - marginleft5 - rightPageLeftOffset - (buttonArrowPlusStyle.normal.background.width),
                            backupheight + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2 + equipmentIconEmpty.height / 2 - buttonArrowPlusStyle.normal.background.height - 2,
                            buttonArrowPlusStyle.normal.background.width,
                            buttonArrowPlusStyle.normal.background.height),
                            string.Empty,
                            buttonArrowPlusStyle) && mode == FollowerManagementMode.Normal && (lastSelectedFollower.EquipmentArmour < lastSelectedFollower.MaxEquipmentArmour && _playerInfo.resourceEquipment > 0)) {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundEquipmentIncrease);
                        }
                        lastSelectedFollower.EquipmentArmour++;
                        _playerInfo.resourceEquipment -= 1;
                    }
                    if (lastSelectedFollower.EquipmentArmour == 0 || (lastSelectedFollower.followerState != FollowerState.Normal)) {
                        GUI.Button(
                            new Rect(rightPageWidth - marginleft5 - rightPageLeftOffset - (buttonArrowPlusStyle.normal.background.width),
                            backupheight + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2 + equipmentIconEmpty.height / 2 + 2,
                            buttonArrowMinusGreyedStyle.normal.background.width,
                            buttonArrowMinusGreyedStyle.normal.background.height),
                            string.Empty,
                            buttonArrowMinusGreyedStyle);
                    } else if (GUI.Button(
                            new Rect(rightPageWidth - marginleft5 - rightPageLeftOffset - (buttonArrowPlusStyle.normal.background.width),
                            backupheight + rankIconRealHeigh / 2 - equipmentIconEmpty.height / 2 + equipmentIconEmpty.height / 2 + 2,
                            buttonArrowMinusStyle.normal.background.width,
                            buttonArrowMinusStyle.normal.background.height),
                            string.Empty,
                            buttonArrowMinusStyle) && mode == FollowerManagementMode.Normal && (lastSelectedFollower.EquipmentArmour > 0)) {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundEquipmentDecrease);
                        }
                                lastSelectedFollower.EquipmentArmour--;
                                _playerInfo.resourceEquipment += 1;
                            }
                    // Armour labels are fixed keys, not weapon materials: two on the upper row and
                    // two below the second row.
                    meleeposition1 = _languageHandler.ShowTranslation("Heavy", LanguagesSupported.en, false);
                    meleeposition5 = _languageHandler.ShowTranslation("None", LanguagesSupported.en, false);
                    meleeposition9 = _languageHandler.ShowTranslation("Light", LanguagesSupported.en, false);
                    string meleeposition13 = "Toledo";

                    // Highlight bands of five: 0 to 5 equipped marks the first label, 6 to 10 the
                    // second, 11 to 15 the third, and above 15 the fourth.
                    if (lastSelectedFollower.EquipmentArmour >= 0 && lastSelectedFollower.EquipmentArmour <= 5) {
                        GUI.color = guiStyleLibrary.TextColorYellow;
                        GUI.Label(new Rect(backupmeleeposition, backupheight - 4 * margintop5 - 2, typeLabels.CalcSize(new GUIContent(meleeposition5)).x, typeLabels.CalcSize(new GUIContent(meleeposition5)).y), meleeposition5, typeLabels);
                        GUI.color = tempColourWeapons;
                    } else {
                        GUI.Label(new Rect(backupmeleeposition, backupheight - 4 * margintop5 - 2, typeLabels.CalcSize(new GUIContent(meleeposition5)).x, typeLabels.CalcSize(new GUIContent(meleeposition5)).y), meleeposition5, typeLabels);
                    }
                    if (lastSelectedFollower.EquipmentArmour > 5 && lastSelectedFollower.EquipmentArmour <= 10) {
                        GUI.color = guiStyleLibrary.TextColorYellow;
                        GUI.Label(new Rect(posititionOfMeleeTypes + verticalBarDividerSmallTop.width, backupheight - 4 * margintop5 - 2, typeLabels.CalcSize(new GUIContent(meleeposition9)).x, typeLabels.CalcSize(new GUIContent(meleeposition9)).y), meleeposition9, typeLabels);
                        GUI.color = tempColourWeapons;
                    } else {
                        GUI.Label(new Rect(posititionOfMeleeTypes + verticalBarDividerSmallTop.width, backupheight - 4 * margintop5 - 2, typeLabels.CalcSize(new GUIContent(meleeposition9)).x, typeLabels.CalcSize(new GUIContent(meleeposition9)).y), meleeposition9, typeLabels);
                    }
                    if (lastSelectedFollower.EquipmentArmour > 10 && lastSelectedFollower.EquipmentArmour <= 15) {
                        GUI.color = guiStyleLibrary.TextColorYellow;
                        // The lower labels sit just below the second row, using the cursor the
                        // slot loop left behind.
                        GUI.Label(new Rect(posititionOfRangedTypes, tempoffsetOfYPositionLeftSide + 3 + equipmentIconEmpty.height, typeLabels.CalcSize(new GUIContent(meleeposition1)).x, typeLabels.CalcSize(new GUIContent(meleeposition1)).y), meleeposition1, typeLabels);
                        GUI.color = tempColourWeapons;
                    } else {
                        GUI.Label(new Rect(posititionOfRangedTypes, tempoffsetOfYPositionLeftSide + 3 + equipmentIconEmpty.height, typeLabels.CalcSize(new GUIContent(meleeposition1)).x, typeLabels.CalcSize(new GUIContent(meleeposition1)).y), meleeposition1, typeLabels);
                    }
                    if (lastSelectedFollower.EquipmentArmour > 15) {
                        GUI.color = guiStyleLibrary.TextColorYellow;
                        GUI.Label(new Rect(posititionOfMeleeTypes + verticalBarDividerSmallTop.width, tempoffsetOfYPositionLeftSide + 3 + equipmentIconEmpty.height, typeLabels.CalcSize(new GUIContent(meleeposition13)).x, typeLabels.CalcSize(new GUIContent(meleeposition13)).y), meleeposition13, typeLabels);
                        GUI.color = tempColourWeapons;
                    } else {
                        GUI.Label(new Rect(posititionOfMeleeTypes + verticalBarDividerSmallTop.width, tempoffsetOfYPositionLeftSide + 3 + equipmentIconEmpty.height, typeLabels.CalcSize(new GUIContent(meleeposition13)).x, typeLabels.CalcSize(new GUIContent(meleeposition13)).y), meleeposition13, typeLabels);
                    }
                    #endregion
                    break;
                #endregion
                #region Character Skills Tab
                // Skills tab: a rank ladder with promotion buttons, then the five camp skills with
                // upgrade buttons.
                case FollowerManagementOptions.Skills:
                    int initialOffsetSkills = margintop5 + initialYPositionRightSide;
                    string rankTitle = _languageHandler.ShowTranslation("Rank", LanguagesSupported.en, false);
                    
                    GUI.Label(new Rect(((rightPageWidth - rightPageLeftOffset) / 2 - (headerStyle.CalcSize(new GUIContent(rankTitle)).x) / 2), 
                                      initialOffsetSkills,
                                      headerStyle.CalcSize(new GUIContent(rankTitle)).x,
                                      (headerStyle.CalcSize(new GUIContent(rankTitle))).y),
                                      rankTitle,
                                      headerStyle);
                    initialOffsetSkills += margintop5 + (int)(headerStyle.CalcSize(new GUIContent(rankTitle))).y;
                    DrawTrimLine(rightPageWidth, initialOffsetSkills, DialogGUI.TrimBarDirection.Down, 5);
                    initialOffsetSkills += 2 * margintop5;
                    #region Rank
                    //Region focused only on ranking follower action
                    int scrollviewmaxheightskills;
                    // scrollviewmaxheightskills is the y shared by the connecting bar and all five
                    // rank icons.
                    scrollviewmaxheightskills = initialOffsetSkills;

                    //Drawing bar leading up from selected rank icon
                    GUI.DrawTexture(new Rect(iconAbilityWidth, ((scrollviewmaxheightskills + iconAbilityHeight / 2) - (trimBottomMiddle.height / 2)), rightPageWidth - rightPageLeftOffset - (iconAbilityWidth * 2), trimBottomMiddle.height), trimBottomMiddle);

                    //Drawing buttons for ranks
                    Texture ManAtrank = RankLargeManAtArmsOff;
                    // Ranks at or below the current one use their On texture and the rest Off;
                    // curcost becomes the experience cost of the next rank, and 0 for a
                    // Lieutenant.
                    Texture veteranrank = RankLargeVeteranOff;
                    Texture sergeantrank = RankLargeSergeantOff;
                    Texture lieutenantrank = RankLargeTenienteOff;
                    int curcost = 0;
                    if (lastSelectedFollower.followerRank == FollowerRank.Lieutenant) {
                        lieutenantrank = RankLargeTenienteOn;
                        sergeantrank = RankLargeSergeantOn;
                        veteranrank = RankLargeVeteranOn;
                        ManAtrank = RankLargeManAtArmsOn;
                    } else if (lastSelectedFollower.followerRank == FollowerRank.Sergeant) {
                        sergeantrank = RankLargeSergeantOn;
                        veteranrank = RankLargeVeteranOn;
                        ManAtrank = RankLargeManAtArmsOn;
                        curcost = promotionCostLieutenant;
                    } else if (lastSelectedFollower.followerRank == FollowerRank.Veteran) {
                        veteranrank = RankLargeVeteranOn;
                        ManAtrank = RankLargeManAtArmsOn;
                        curcost = promotionCostSergeant;
                    } else if (lastSelectedFollower.followerRank == FollowerRank.ManAtArms) {
                        ManAtrank = RankLargeManAtArmsOn;
                        curcost = promotionCostVeteran;
                    } else {
                        curcost = promotionCostManAtArms;
                    }

                    // The five rank icons are centred at 10%, 30%, 50%, 70% and 90% of the usable
                    // width.
                    Rect rankrecruit = new Rect((rightPageWidth - rightPageLeftOffset) * 0.1f - (iconAbilityWidth / 2), scrollviewmaxheightskills, RankLargeRecruitOn.width, RankLargeRecruitOn.height);
                    GUI.DrawTexture(rankrecruit, RankLargeRecruitOn);
                    // Hover areas use the ability icon size rather than the texture size.
                    if (new Rect(rankrecruit.x, rankrecruit.y, iconAbilityWidth, iconAbilityHeight).Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
                        tooltiptext = _languageHandler.ShowTranslation("rankRecruitFull", LanguagesSupported.en, false) + tooltipsbase.GetPromotionAbility(lastSelectedFollower.followerType, FollowerRank.Recruit);
                    }

                    Rect manatarmsrank = new Rect((rightPageWidth - rightPageLeftOffset) * 0.3f - (iconAbilityWidth / 2), scrollviewmaxheightskills, ManAtrank.width, ManAtrank.height);
                    GUI.DrawTexture(manatarmsrank, ManAtrank);
                    if (new Rect(manatarmsrank.x, manatarmsrank.y, iconAbilityWidth, iconAbilityHeight).Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
                        tooltiptext = _languageHandler.ShowTranslation("rankManAtArmsFull", LanguagesSupported.en, false) + tooltipsbase.GetPromotionAbility(lastSelectedFollower.followerType, FollowerRank.ManAtArms);
                    }

                    Rect veteranoffsvect = new Rect((rightPageWidth - rightPageLeftOffset) * 0.5f - (iconAbilityWidth / 2), scrollviewmaxheightskills, veteranrank.width, veteranrank.height);
                    GUI.DrawTexture(veteranoffsvect, veteranrank);
                    if (new Rect(veteranoffsvect.x, veteranoffsvect.y, iconAbilityWidth, iconAbilityHeight).Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
                        tooltiptext = _languageHandler.ShowTranslation("rankVeteranFull", LanguagesSupported.en, false) + tooltipsbase.GetPromotionAbility(lastSelectedFollower.followerType, FollowerRank.Veteran);
                    }

                    Rect rankoffsergeant = new Rect((rightPageWidth - rightPageLeftOffset) * 0.7f - (iconAbilityWidth / 2), scrollviewmaxheightskills, sergeantrank.width, sergeantrank.height);
                    GUI.DrawTexture(rankoffsergeant, sergeantrank);
                    if (new Rect(rankoffsergeant.x, rankoffsergeant.y, iconAbilityWidth, iconAbilityHeight).Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
                        tooltiptext = _languageHandler.ShowTranslation("rankSergeantFull", LanguagesSupported.en, false) + tooltipsbase.GetPromotionAbility(lastSelectedFollower.followerType, FollowerRank.Sergeant);
                    }

                    Rect rankofLieutenant = new Rect((rightPageWidth - rightPageLeftOffset) * 0.9f - (iconAbilityWidth / 2), scrollviewmaxheightskills, lieutenantrank.width, lieutenantrank.height);
                    GUI.DrawTexture(rankofLieutenant, lieutenantrank);
                    if (new Rect(rankofLieutenant.x, rankofLieutenant.y, iconAbilityWidth, iconAbilityHeight).Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
                        tooltiptext = _languageHandler.ShowTranslation("rankLieutenantFull", LanguagesSupported.en, false) + tooltipsbase.GetPromotionAbility(lastSelectedFollower.followerType, FollowerRank.Lieutenant);
                    }

                    //Drawn after to sit on on top of previous drawings
                    //Drawing of promotion animation
                    if (promotionSheenManAtArms) {
                        // Drawn after the rank icons so the highlight frame lies on top; only the
                        // first set flag, in rank order, is drawn, and only while the frame index
                        // is still inside the texture list.
                        if (buttonHighlightTexNum < listButtonHighlightTextures.Count) {
                            GUI.DrawTexture(manatarmsrank, listButtonHighlightTextures[buttonHighlightTexNum]);
                        }
                    } else if (promotionSheenVeteran) {
                        if (buttonHighlightTexNum < listButtonHighlightTextures.Count) {
                            GUI.DrawTexture(veteranoffsvect, listButtonHighlightTextures[buttonHighlightTexNum]);
                        }
                    } else if (promotionSheenSergeant) {
                        if (buttonHighlightTexNum < listButtonHighlightTextures.Count) {
                            GUI.DrawTexture(rankoffsergeant, listButtonHighlightTextures[buttonHighlightTexNum]);
                        }
                    } else if (promotionSheenLieutenant) {
                        if (buttonHighlightTexNum < listButtonHighlightTextures.Count) {
                            GUI.DrawTexture(rankofLieutenant, listButtonHighlightTextures[buttonHighlightTexNum]);
                        }
                    }
                    // A promotion needs experience of at least curcost and a Normal follower; the
                    // follower's current rank then decides which single next-rank icon becomes a
                    // button.
                    if ((_playerInfo.experienceAvailable >= curcost) && (lastSelectedFollower.followerState == FollowerState.Normal)) {
                        if (lastSelectedFollower.followerRank == FollowerRank.Recruit) {
                            if (new Rect(manatarmsrank.x, manatarmsrank.y, iconAbilityWidth, iconAbilityHeight).Contains(Event.current.mousePosition) &&
                                mode == FollowerManagementMode.Normal) {
                                tooltiptext = _languageHandler.ShowTranslation("rankManAtArmsPromote",
                                                                               LanguagesSupported.en,
                                                                               false) + tooltipsbase.GetPromotionAbility(lastSelectedFollower.followerType,
                                                                                FollowerRank.ManAtArms);
                            }
                            // The button covers the next rank's icon; a click passes cost, target
                            // rank and follower to FollowerPromotionGUI and switches to Promotion
                            // mode, which freezes this screen's input.
                            if (GUI.Button(new Rect((rightPageWidth - rightPageLeftOffset) * 0.3f - (iconAbilityWidth / 2), scrollviewmaxheightskills, iconAbilityWidth, iconAbilityHeight), string.Empty, buttonPromoteStyle) &&
                                mode == FollowerManagementMode.Normal) {
                                if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundButtonClick);
                                }
                                followerPromotion.SetPromotionInfo(curcost, FollowerRank.ManAtArms, lastSelectedFollower);
                                SwitchMode(FollowerManagementMode.Promotion);
                            }
                        } else if (lastSelectedFollower.followerRank == FollowerRank.ManAtArms) {
                            if (new Rect(veteranoffsvect.x, veteranoffsvect.y, iconAbilityWidth, iconAbilityHeight).Contains(Event.current.mousePosition) &&
                                mode == FollowerManagementMode.Normal) {
                                tooltiptext = _languageHandler.ShowTranslation("rankVeteranPromote",
                                                                               LanguagesSupported.en,
                                                                               false) + tooltipsbase.GetPromotionAbility(lastSelectedFollower.followerType,
                                                                                FollowerRank.Veteran);
                            }
                            if (GUI.Button(new Rect((rightPageWidth - rightPageLeftOffset) * 0.5f - (iconAbilityWidth / 2), scrollviewmaxheightskills, iconAbilityWidth, iconAbilityHeight), string.Empty, buttonPromoteStyle) &&
                                mode == FollowerManagementMode.Normal) {
                                if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundButtonClick);
                                }
                                followerPromotion.SetPromotionInfo(curcost, FollowerRank.Veteran, lastSelectedFollower);
                                SwitchMode(FollowerManagementMode.Promotion);
                            }
                        } else if (lastSelectedFollower.followerRank == FollowerRank.Veteran && _playerInfo.GetNumberFollowersRanks()[3] < 2) {
                            if (new Rect(rankoffsergeant.x, rankoffsergeant.y, iconAbilityWidth, iconAbilityHeight).Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
                                tooltiptext = _languageHandler.ShowTranslation("rankSergeantPromote", LanguagesSupported.en, false) + tooltipsbase.GetPromotionAbility(lastSelectedFollower.followerType, FollowerRank.Sergeant);
                            }
                            if (GUI.Button(new Rect((rightPageWidth - rightPageLeftOffset) * 0.7f - (iconAbilityWidth / 2), scrollviewmaxheightskills, iconAbilityWidth, iconAbilityHeight), string.Empty, buttonPromoteStyle) && mode == FollowerManagementMode.Normal) {
                                if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonPromote);
                                }
                                followerPromotion.SetPromotionInfo(curcost, FollowerRank.Sergeant, lastSelectedFollower);
                                SwitchMode(FollowerManagementMode.Promotion);
                            }
                        } else if ((lastSelectedFollower.followerRank == FollowerRank.Veteran)) {
                            if (new Rect(rankoffsergeant.x, rankoffsergeant.y, iconAbilityWidth, iconAbilityHeight).Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
                                tooltiptext = _languageHandler.ShowTranslation("rankSergeantFull", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("errorPromotionSergeantLimit", LanguagesSupported.en, false);
                            }
                        } else if (lastSelectedFollower.followerRank == FollowerRank.Sergeant && _playerInfo.GetNumberFollowersRanks()[4] < 1) {
                            //lieutenant promotion available
                            if (new Rect(rankofLieutenant.x, rankofLieutenant.y, iconAbilityWidth, iconAbilityHeight).Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
                                tooltiptext = _languageHandler.ShowTranslation("rankLieutenantPromote", LanguagesSupported.en, false) + tooltipsbase.GetPromotionAbility(lastSelectedFollower.followerType, FollowerRank.Lieutenant);
                            }
                            if (GUI.Button(new Rect((rightPageWidth - rightPageLeftOffset) * 0.9f - (iconAbilityWidth / 2), scrollviewmaxheightskills, iconAbilityWidth, iconAbilityHeight), string.Empty, buttonPromoteStyle) && mode == FollowerManagementMode.Normal) {
                                if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonPromote);
                                }
                                followerPromotion.SetPromotionInfo(curcost, FollowerRank.Lieutenant, lastSelectedFollower);
                                SwitchMode(FollowerManagementMode.Promotion);
                            }

                        } else if (lastSelectedFollower.followerRank == FollowerRank.Sergeant) {
                            if (new Rect(rankofLieutenant.x, rankofLieutenant.y, iconAbilityWidth, iconAbilityHeight).Contains(Event.current.mousePosition) && mode == FollowerManagementMode.Normal) {
                                tooltiptext = _languageHandler.ShowTranslation("rankLieutenantFull", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("errorPromotionLieutenantLimit", LanguagesSupported.en, false);
                            }
                        }
                    }
                    #endregion

                    #region Skills
                    // Skills start below the Lieutenant icon: its y plus rankIconRealHeigh plus 3
                    // pixels.
                    initialOffsetSkills = (int)rankofLieutenant.y + rankIconRealHeigh + 3;
                    DrawTrimLine(rightPageWidth, initialOffsetSkills, DialogGUI.TrimBarDirection.Up, 5);
                    initialOffsetSkills += 2 * margintop5;

                    string skillsTitle = _languageHandler.ShowTranslation("Skills", LanguagesSupported.en, false);

                    GUI.Label(new Rect(((rightPageWidth - rightPageLeftOffset) / 2 - (headerStyle.CalcSize(new GUIContent(skillsTitle)).x) / 2),
                                      initialOffsetSkills,
                                      headerStyle.CalcSize(new GUIContent(skillsTitle)).x,
                                      (headerStyle.CalcSize(new GUIContent(skillsTitle))).y),
                                      skillsTitle,
                                      headerStyle);
                    initialOffsetSkills += margintop5 + (int)(headerStyle.CalcSize(new GUIContent(skillsTitle))).y;
                    DrawTrimLine(rightPageWidth, initialOffsetSkills, DialogGUI.TrimBarDirection.Down, 5);
                    initialOffsetSkills += 2 * margintop5;

                    // Same order as skillsLabels, so index i pairs each label with its value.
                    int[] skillabilities = new int[] {
                                                     lastSelectedFollower.SkillGuarding,
                                                     lastSelectedFollower.SkillPatrolling,
                                                     lastSelectedFollower.SkillHunting,
                                                     lastSelectedFollower.SkillHerbalism,
                                                     lastSelectedFollower.SkillTinkering
                                                     };

                    // The page is split into quarters: icon and label on the left, the number at
                    // half the page width, the upgrade button near three quarters.
                    int positonStrings = rightPageWidth / 4;
                    initialOffsetSkills += topmargin5;
                    for (int i = 0; i < skillsLabels.Length; i++) {
                        GUI.DrawTexture(new Rect(marginleft5, initialOffsetSkills + textLargeStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(skillsLabels[i], LanguagesSupported.en, false))).y / 2 - guiStyleLibrary.followerSkillIcon.height / 2, guiStyleLibrary.followerSkillIcon.width, guiStyleLibrary.followerSkillIcon.height), guiStyleLibrary.followerSkillIcon);

                        // Label x is two margins plus the skill icon's width.
                        int nextPointital = 2 * marginleft5 + guiStyleLibrary.followerSkillIcon.width;
                        Rect mousedRegionLabel = new Rect(nextPointital, initialOffsetSkills, textLargeStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(skillsLabels[i], LanguagesSupported.en, false))).x, textLargeStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(skillsLabels[i], LanguagesSupported.en, false))).y);
                        GUI.Label(mousedRegionLabel, _languageHandler.ShowTranslation(skillsLabels[i], LanguagesSupported.en, false), textLargeStyle);

                        nextPointital = positonStrings;
                        nextPointital += positonStrings;

                        // The number is vertically centred on the label's height; that height is
                        // measured on the untranslated label.
                        GUI.Label(new Rect(nextPointital, initialOffsetSkills + textLargeStyle.CalcSize(new GUIContent(skillsLabels[i])).y / 2 - numberLargeStyle.CalcSize(new GUIContent(skillabilities[i].ToString())).y / 2, numberLargeStyle.CalcSize(new GUIContent(skillabilities[i].ToString())).x, numberLargeStyle.CalcSize(new GUIContent(skillabilities[i].ToString())).y), skillabilities[i].ToString(), numberLargeStyle); //numbers
                        if (mousedRegionLabel.Contains(Event.current.mousePosition)) {
                            tooltiptext = _languageHandler.ShowTranslation("campSkill" + skillsLabels[i], LanguagesSupported.en, false);
                        }
                        // Button x is three quarters of the page minus 12 margins.
                        nextPointital += positonStrings - 12 * marginleft5;
                        // A non-Normal follower who could still spend points gets a greyed button;
                        // a Normal follower below maxSkillPoints with points left gets a live
                        // button, and a maxed skill gets no button at all.
                        if ((lastSelectedFollower.followerState != FollowerState.Normal) && skillabilities[i] != maxSkillPoints && lastSelectedFollower.AvailableSkillPoints > 0) {
                            GUI.Button(new Rect(nextPointital, initialOffsetSkills + textLargeStyle.CalcSize(new GUIContent(skillsLabels[i])).y / 2 - guiStyleLibrary.buttonSkillUpgradeGray.normal.background.height / 2, guiStyleLibrary.buttonSkillUpgradeGray.normal.background.width, guiStyleLibrary.buttonSkillUpgradeGray.normal.background.height), string.Empty, guiStyleLibrary.buttonSkillUpgradeGray);
                        } else if (skillabilities[i] != maxSkillPoints && lastSelectedFollower.AvailableSkillPoints != 0) {
                            if (GUI.Button(new Rect(nextPointital, initialOffsetSkills + textLargeStyle.CalcSize(new GUIContent(skillsLabels[i])).y / 2 - guiStyleLibrary.buttonSkillUpgrade.normal.background.height / 2, guiStyleLibrary.buttonSkillUpgrade.normal.background.width, guiStyleLibrary.buttonSkillUpgrade.normal.background.height), string.Empty, guiStyleLibrary.buttonSkillUpgrade)) {
                                if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(guiStyleLibrary.soundEquipmentIncrease);
                                }
                                // The untranslated label chooses which skill rises by one; each
                                // case also spends one available point.
                                switch (skillsLabels[i]) {
                                    case "Guarding":
                                        lastSelectedFollower.SkillGuarding++;
                                        lastSelectedFollower.AvailableSkillPoints -= 1;
                                        break;
                                    case "Patrolling":
                                        lastSelectedFollower.SkillPatrolling++;
                                        lastSelectedFollower.AvailableSkillPoints -= 1;
                                        break;
                                    case "Hunting":
                                        lastSelectedFollower.SkillHunting++;
                                        lastSelectedFollower.AvailableSkillPoints -= 1;
                                        break;
                                    case "Herbalism":
                                        lastSelectedFollower.SkillHerbalism++;
                                        lastSelectedFollower.AvailableSkillPoints -= 1;
                                        break;
                                    case "Tinkering":
                                        lastSelectedFollower.SkillTinkering++;
                                        lastSelectedFollower.AvailableSkillPoints -= 1;
                                        break;
                                }
                            }
                        }
                        // skillsYDivision is the fixed vertical step between skill rows.
                        initialOffsetSkills += skillsYDivision;
                    }
                    #endregion
                    break;
                #endregion
            }
            #endregion
        }
        #endregion
        #region Trim line for bottom bar
        // The close button sits at the bottom of the page area, one DoctorIcon height plus a
        // margin above the bottom edge.
        int localyPositionInit = leftPageHeight + bottomInfoBar - DoctorIcon.height - topmargin5;
        DrawTrimLine(rightPageWidth,
                     leftPageHeight,
                     DialogGUI.TrimBarDirection.Down,
                     5);
        #endregion

        #region Top Bar
        #region Available Resources dependent on Tab
        // The bottom bar line depends on the tab: unassigned equipment for Equipment, available
        // skill points for Skills, and nothing for Info.
        switch (actualOption) {
            case FollowerManagementOptions.Equipment:
                GUIContent messageEquipmentAvailable = new GUIContent(_languageHandler.ShowTranslation("Unassigned Equipment: ",
                                                                                                       LanguagesSupported.en,
                                                                                                       false) + _playerInfo.resourceEquipment.ToString());
                // Centred on two thirds of the bar height with integer math, e.g. bar 100 gives
                // 100 / 3 * 2 = 66.
                Rect messageEquipmentAvailableRect = new Rect(marginleft5,
                           leftPageHeight + (bottomInfoBar/3 * 2) - moraleStyle.CalcSize(messageEquipmentAvailable).y/2,
                           moraleStyle.CalcSize(messageEquipmentAvailable).x,
                           moraleStyle.CalcSize(messageEquipmentAvailable).y);
                GUI.Label(messageEquipmentAvailableRect, messageEquipmentAvailable, moraleStyle);

                if (messageEquipmentAvailableRect.Contains(Event.current.mousePosition)) {
                    tooltiptext = _languageHandler.ShowTranslation("unassignedEquipment",
                                                                   LanguagesSupported.en,
                                                                   false);
                }
                break;
            case FollowerManagementOptions.Skills:
                // Shows the selected follower's own points, since skill points belong to each
                // follower and not to the party pool.
                GUIContent messagePointsAvailable = new GUIContent(_languageHandler.ShowTranslation("Available Skillpoints: ",
                                                                                                    LanguagesSupported.en,
                                                                                                    false) + lastSelectedFollower.AvailableSkillPoints);
                Rect messagePointsAvailableRect = new Rect(marginleft5,
                           leftPageHeight + (bottomInfoBar / 3 * 2) - moraleStyle.CalcSize(messagePointsAvailable).y / 2,
                           moraleStyle.CalcSize(messagePointsAvailable).x,
                           moraleStyle.CalcSize(messagePointsAvailable).y);
                GUI.Label(messagePointsAvailableRect, messagePointsAvailable, moraleStyle);
                break;
            }
        #endregion
            #region Close button
            // Closing re-enables sorting on the shared dialog, clears the menu state and returns
            // to the previous game state, in that order.
            if (GUI.Button(new Rect(rightPageWidth - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5, localyPositionInit, buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight), _languageHandler.ShowTranslation("Close", LanguagesSupported.en, false), buttonGUIstyle) && mode == FollowerManagementMode.Normal) {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
                }
                GamePlay.instance.dialogGUI.AllowSorting();
                GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None, 0, false);
                GamePlay.instance.SwitchToPreviousGameState();
            }
                #endregion
        #endregion
        
        GUI.EndGroup();
        GUI.EndGroup();

        // Recomputed on every event so the HUD knows whether the pointer is over this menu's area.
        if (new Rect(0, 0, rightPageWidth, leftPageHeight).Contains(Event.current.mousePosition)) {
            MainScreenHUD.instance.mouseOverRightSideMenu = true;
        }else {
            MainScreenHUD.instance.mouseOverRightSideMenu = false;
        }
        GUI.EndGroup();
            // The tooltip box is drawn only in Normal mode, so the promotion dialog is not
            // covered.
            if (mode == FollowerManagementMode.Normal) {
                DrawTooltip(tooltiptext);
            }

        // Only on Repaint: a non-empty GUI.tooltip not starting with "Choice" is drawn next to the
        // pointer, with y flipped because Input.mousePosition starts at the bottom while GUI
        // starts at the top; the value is saved in both cases.
        if (Event.current.type == EventType.Repaint) {
            if(GUI.tooltip != null && !GUI.tooltip.Equals(string.Empty)) {
                if (!GUI.tooltip.StartsWith("Choice")) {
                    GUI.Label(new Rect( Input.mousePosition.x+10, Screen.height - Input.mousePosition.y+10, 30000, 100), new GUIContent(GUI.tooltip));
                }
                tooltipsaved = GUI.tooltip;
            } else {
                tooltipsaved = GUI.tooltip;               
            }
        }
        #endregion
    }

    /// <summary>
    /// Plain setter; Promotion mode blocks most clicks and tooltips here and pins the portrait
    /// list's scroll position.
    /// </summary>
    public void SwitchMode(FollowerManagementMode followerManagementMode) {
        mode = followerManagementMode;
    }

    /// <summary>
    /// Keeps activeTab and actualOption in step; an unknown value leaves activeTab unchanged but
    /// still sets actualOption.
    /// </summary>
    public void SwitchOption(FollowerManagementOptions option) {
        switch (option) {
            case FollowerManagementOptions.Info:
                activeTab = 0;
                break;

            case FollowerManagementOptions.Skills:
                activeTab = 1;
                break;

            case FollowerManagementOptions.Equipment:
                activeTab = 2;
                break;
        }
        actualOption = option;
    }

    /// <summary>
    /// Lays followers out row by row in the columns: position = index % columns, and a new row
    /// starts at each non-zero multiple of the column count, e.g. index 3 of 2 columns is the right
    /// column of the second row.
    /// </summary>
    private void DrawPortraits(int portraitWidth, int portraitHeight,int mouseOffsetX, int mouseOffsetY,  int totalnumberOfColumns, int pageWidth, Rect imagePos) {
        int cont = 0;
        int cont2 = 0;
        int offsetYPosition = 2 * topmargin5;
        int offsetXPosition = marginleft5;
        offsetYPosition += vertPosOffset;

        #region Displaying portraits
        foreach (Follower follower in _playerInfo.followerList) {
            cont = cont2 % totalnumberOfColumns;
            // The right column starts just left of the page's middle, one margin in.
            if ((cont > 0) && (cont2> 0)) {
                offsetXPosition = pageWidth / 2 - marginleft5;
            } else {
                offsetXPosition = marginleft5;
            }

            // Each new row steps down by the portrait height, rank icon height, vertPosOffset and
            // a margin, the same step OnGUI uses for the scroll content height.
            if ((cont2 % totalnumberOfColumns == 0) && (cont2 > 0)) {
                offsetYPosition += portraitHeight  + RankRecruitIcon.height + vertPosOffset + topmargin5;
            }

            int offsetYPropertiesLabel = offsetYPosition + attribYOffset;
            int offsetXPropertiesLabel = offsetXPosition + portraitWidth + attribXOffset;
                
            //Displays name of character
            string monsterName = follower.GetFamilyName();
            // Name label to the right of the portrait, one margin below its top.
            GUI.Label(new Rect(portraitWidth + offsetXPosition, offsetYPosition + topmargin5, headlineStyle.CalcSize(new GUIContent(monsterName)).x, headlineStyle.CalcSize(new GUIContent(monsterName)).y), new GUIContent(monsterName), headlineStyle);

            //Displays health status
            #region Injury desc
            string injuryDesc;
            // Dead and Absent override the injury text; the replacements shorten two long injury
            // phrases before the text is split into lines.
            if (follower.followerState == FollowerState.Dead) {
                injuryDesc = "Deceased";
            } else if (follower.followerState == FollowerState.Absent) {
                injuryDesc = "Absent";
            } else {
                injuryDesc = follower.InjuryDesc();
            }
            injuryDesc = injuryDesc.Replace("bone fracture", "fracture");
            injuryDesc = injuryDesc.Replace("ballistic trauma", "trauma");
            int k33 = portraitWidth + offsetXPosition;
            int j33 = offsetYPosition + topmargin5 + (int)(headlineStyle.CalcSize(new GUIContent(monsterName)).y) + topmargin5;

            Color tempColBackup = GUI.color;
            // Colour is chosen on the untranslated text: "Healthy" green, Absent or Deceased red,
            // any injury yellow.
            if (injuryDesc == "Healthy") {
                GUI.color = guiStyleLibrary.TextColorGreen;
            } else if (injuryDesc == "Absent" || injuryDesc == "Deceased"){
                GUI.color = guiStyleLibrary.TextColorRed;
            } else {
                GUI.color = guiStyleLibrary.TextColorYellow;
            }
            // First word on one line and second word on the next; when the second word contains
            // "trauma", "Masc" is appended to the first word's translation key.
            string[] listSplit = injuryDesc.Split(' ');
            string masc = string.Empty;

            if (listSplit.Length > 1) {
                if (listSplit[1].Contains("trauma")) {
                    masc = "Masc";
                }
            }

            GUI.Label(new Rect(k33, j33, infoStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(listSplit[0] + masc, LanguagesSupported.en, false))).x, infoStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(listSplit[0] + masc, LanguagesSupported.en, false))).y), new GUIContent(_languageHandler.ShowTranslation(listSplit[0] + masc, LanguagesSupported.en, false)), infoStyle);
            if (listSplit.Length > 1) {
                // The second line is placed by the height of the whole untranslated description
                // plus 2 pixels.
                j33 += 2 + (int)(infoStyle.CalcSize(new GUIContent(injuryDesc)).y);
                GUI.Label(new Rect(k33, j33, infoStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(listSplit[1], LanguagesSupported.en, false))).x, infoStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation(listSplit[1], LanguagesSupported.en, false))).y), new GUIContent(_languageHandler.ShowTranslation(listSplit[1], LanguagesSupported.en, false)), infoStyle);
            }

            GUI.color = tempColBackup;
            #endregion

            #region Displays morale of character
            // Morale word from MoraleDesc, translated, followed by the raw morale number in
            // parentheses.
            string moralDesc = _languageHandler.ShowTranslation(follower.MoraleDesc(_playerInfo),
                                                       LanguagesSupported.en,
                                                        false) + " (" + follower.followerMorale.ToString() + ")";

            k33 = portraitWidth + offsetXPosition;
            j33 += (int)(infoStyle.CalcSize(new GUIContent(injuryDesc)).y) + topmargin5;
            GUI.Label(new Rect(k33, j33, infoStyle.CalcSize(new GUIContent(moralDesc)).x, infoStyle.CalcSize(new GUIContent(moralDesc)).y), new GUIContent(moralDesc), infoStyle);
            #endregion
            #region Displays equipment of character
            // Sums all three equipment counts; zero shows the "No equipment" text.
            int totalEquipmentCarrying = follower.EquipmentMelee + follower.EquipmentRanged + follower.EquipmentArmour;
            string equipmentState = totalEquipmentCarrying > 0 ? totalEquipmentCarrying.ToString() + " " + _languageHandler.ShowTranslation("equipment", LanguagesSupported.en, false) : _languageHandler.ShowTranslation("No equipment", LanguagesSupported.en, false);
            k33 = portraitWidth + offsetXPosition;
            j33 += (int)(infoStyle.CalcSize(new GUIContent(moralDesc)).y) + topmargin5;
            GUI.Label(new Rect(k33, j33, infoStyle.CalcSize(new GUIContent(equipmentState)).x, infoStyle.CalcSize(new GUIContent(equipmentState)).y), new GUIContent(equipmentState), infoStyle);
            #endregion

            #region Portrait and selection
            // The selected follower gets the selected frame style; in Promotion mode a copy of the
            // style with no hover background is made so portraits do not light up.
            if (lastSelectedFollower == follower) {
                portraitButtonStyle = guiStyleLibrary.portraitButtonTinySelectedStyle;
            } else {
                portraitButtonStyle = guiStyleLibrary.portraitButtonTinyStyle;
            }
            if (mode == FollowerManagementMode.Promotion) {
                portraitButtonStyleNoHover = new GUIStyle(portraitButtonStyle);
                portraitButtonStyleNoHover.hover.background = null;
            }

            // Non-Normal followers get the greyed tiny portrait.
            if (follower.followerState == FollowerState.Normal) {
                GUI.DrawTexture(new Rect(offsetXPosition, offsetYPosition, follower.followerTextureTiny.width, follower.followerTextureTiny.height), follower.followerTextureTiny);
            } else {
                GUI.DrawTexture(new Rect(offsetXPosition, offsetYPosition, follower.followerTextureTinyGreyed.width, follower.followerTextureTinyGreyed.height), follower.followerTextureTinyGreyed);
            }

            // Followers whose full name matches an entry in dialogGUI.ListSelectedFollowers get an
            // indicator; the match is by name, so followers with the same full name would all be
            // marked.
            foreach (Follower selectedFollower in dialogGUI.ListSelectedFollowers) {
                if (selectedFollower.GetFullName() == follower.GetFullName()) {
                    GUI.DrawTexture(new Rect(offsetXPosition + guiStyleLibrary.prevCharacterIndicator.width / 2, offsetYPosition + guiStyleLibrary.prevCharacterIndicator.height / 2, guiStyleLibrary.prevCharacterIndicator.width, guiStyleLibrary.prevCharacterIndicator.height), guiStyleLibrary.prevCharacterIndicator);
                    break;
                }
            }

            // A click in Normal mode selects this follower and rebuilds both weapon lists; if no
            // weapon type matches, the index ends equal to the list count.
            if (GUI.Button(new Rect(offsetXPosition, offsetYPosition, portraitButtonStyle.normal.background.width, portraitButtonStyle.normal.background.height),
                           string.Empty,
                           mode == FollowerManagementMode.Promotion ? portraitButtonStyleNoHover : portraitButtonStyle) && mode == FollowerManagementMode.Normal) {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
                }
                lastSelectedFollower = follower;
                weaponlistMelee = weaponsManager.GetWeaponList(WeaponCategory.Melee, lastSelectedFollower);
                weaponlistRanged = weaponsManager.GetWeaponList(WeaponCategory.Ranged, lastSelectedFollower);
                int weaponIndex = 0;
                foreach (Weapon wpn in weaponlistMelee) {
                    if (wpn.type == lastSelectedFollower.CurrentMeleeWeapon.type) {
                        break;
                    }
                    weaponIndex++;
                }
                meleeIndex = weaponIndex;
                weaponIndex = 0;
                foreach (Weapon wpn in weaponlistRanged) {
                    if (wpn.type == lastSelectedFollower.CurrentRangedWeapon.type) {
                        break;
                    }
                    weaponIndex++;
                }
                rangedIndex = weaponIndex;
            }
            #endregion

            #region Type and rank icons
            Texture typeIcon;
            string typeTooltipKey = string.Empty;
            // Type icon and tooltip key; any type not listed falls back to the Soldier icon.
            switch (follower.followerType) {
                case FollowerType.Hunter:
                    typeIcon = HunterIcon;
                    typeTooltipKey = "characterTypeHunterFull";
                    break;
                case FollowerType.Trapper:
                    typeIcon = TrapperIcon;
                    typeTooltipKey = "characterTypeTrapperFull";
                    break;
                case FollowerType.Scout:
                    typeIcon = ScoutIcon;
                    typeTooltipKey = "characterTypeScoutFull";
                    break;
                case FollowerType.Warrior:
                    typeIcon = WarriorIcon;
                    typeTooltipKey = "characterTypeWarriorFull";
                    break;
                case FollowerType.Doctor:
                    typeIcon = DoctorIcon;
                    typeTooltipKey = "characterTypeDoctorFull";
                    break;
                case FollowerType.Shaman:
                    typeIcon = ShamanIcon;
                    typeTooltipKey = "characterTypeShamanFull";
                    break;
                case FollowerType.Scholar:
                    typeIcon = ScholarIcon;
                    typeTooltipKey = "characterTypeScholarFull";
                    break;
                case FollowerType.Civilian:
                    typeIcon = CivilianIcon;
                    typeTooltipKey = "characterTypeCivilianFull";
                    break;
                case FollowerType.Champion:
                    typeIcon = ChampionIcon;
                    typeTooltipKey = "characterTypeChampionFull";
                    break;
                case FollowerType.Amazon:
                    typeIcon = AmazonIcon;
                    typeTooltipKey = "characterTypeAmazonFull";
                    break;
                default:
                    typeIcon = SoldierIcon;
                    typeTooltipKey = "characterTypeSoldierFull";
                    break;
            }

            Texture rankIcon;
            int promotionCost;
            string rankTooltipKey = string.Empty;
            // Rank icon, tooltip key and the cost of the next promotion; Recruit is the default
            // case and Lieutenant costs 0.
            switch (follower.followerRank) {
                case FollowerRank.ManAtArms:
                    rankIcon = RankManAtArmsIcon;
                    promotionCost = promotionCostVeteran;
                    rankTooltipKey = "rankManAtArmsFull";
                    break;
                case FollowerRank.Veteran:
                    rankIcon = RankVeteranIcon;
                    promotionCost = promotionCostSergeant;
                    rankTooltipKey = "rankVeteranFull";
                    break;
                case FollowerRank.Sergeant:
                    rankIcon = RankSergeantIcon;
                    promotionCost = promotionCostLieutenant;
                    rankTooltipKey = "rankSergeantFull";
                    break;
                case FollowerRank.Lieutenant:
                    rankIcon = RankLieutenantIcon;
                    promotionCost = 0;
                    rankTooltipKey = "rankLieutenantFull";
                    break;
                default:
                    rankIcon = RankRecruitIcon;
                    promotionCost = promotionCostManAtArms;
                    rankTooltipKey = "rankRecruitFull";
                    break;
            }

            // Type and rank icons sit side by side below the portrait, placed by the tiny
            // texture's height.
            Rect typeIconRect = new Rect(offsetXPosition, offsetYPosition + follower.followerTextureTiny.height, typeIcon.width, typeIcon.height);
            GUI.DrawTexture(typeIconRect, typeIcon);
            if (typeIconRect.Contains(Event.current.mousePosition)) {
                tooltiptext = _languageHandler.ShowTranslation(typeTooltipKey, LanguagesSupported.en, false);
            }

            Rect rankIconRect = new Rect(offsetXPosition + typeIcon.width, offsetYPosition + follower.followerTextureTiny.height, rankIcon.width, rankIcon.height);
            GUI.DrawTexture(rankIconRect, rankIcon);
            if (rankIconRect.Contains(Event.current.mousePosition)) {
                tooltiptext = _languageHandler.ShowTranslation(rankTooltipKey, LanguagesSupported.en, false);
            }

            //promotion available indicator
            if (_playerInfo.experienceAvailable >= promotionCost && follower.followerState == FollowerState.Normal && follower.followerRank != FollowerRank.Lieutenant) {
                // The promotion arrow follows the Skills tab rules: affordable, Normal, not a
                // Lieutenant, and the same count limits for Sergeant (index 4 at most 0) and
                // Veteran (index 3 at most 1).
                if (follower.followerRank != FollowerRank.Sergeant || _playerInfo.GetNumberFollowersRanks()[4] <= 0) {
                    if (follower.followerRank != FollowerRank.Veteran || _playerInfo.GetNumberFollowersRanks()[3] <= 1) {
                        GUI.DrawTexture(new Rect(offsetXPosition + portraitWidth - promotionArrow.width, offsetYPosition, promotionArrow.width, promotionArrow.height), promotionArrow);
                    }
                }
            }
            #endregion

            // cont2 counts drawn followers and drives column and row placement.
            cont2++;
        }
        #endregion
    }

    /// <summary>
    /// The promoted follower gains 2 morale if Narcissistic, otherwise 1, whatever their state;
    /// only Normal-state followers are affected by the trait effects that follow.
    /// </summary>
    public void PromotionMorale(FollowerRank rank, Follower follower) {
        if (follower.followerTraits.Contains(FollowerTraits.Narcissistic)) {
            PlayerInfo.instance.Morale(2, follower);
        } else {
            PlayerInfo.instance.Morale(1, follower);
        }

        foreach (Follower traitLoop in PlayerInfo.instance.followerList) {
            if (traitLoop.followerState != FollowerState.Normal) {
                continue;
            }

            if (traitLoop.followerTraits.Contains(FollowerTraits.Narcissistic)) {
                if (traitLoop != follower) {
                    bool flag = false;
                    switch (rank) {
                        case FollowerRank.ManAtArms:
                            // Narcissistic followers ranked below the new rank are candidates:
                            // only Recruits for Man-At-Arms, Recruits and Men-At-Arms for Veteran,
                            // everyone below Sergeant for Sergeant, and everyone below Lieutenant
                            // for Lieutenant.
                            if (traitLoop.followerRank == FollowerRank.Recruit) {
                                flag = true;
                            }
                            break;
                        case FollowerRank.Veteran:
                            if (traitLoop.followerRank == FollowerRank.Recruit || traitLoop.followerRank == FollowerRank.ManAtArms) {
                                flag = true;
                            }
                            break;
                        case FollowerRank.Sergeant:
                            if (traitLoop.followerRank != FollowerRank.Sergeant && traitLoop.followerRank != FollowerRank.Lieutenant) {
                                flag = true;
                            }
                            break;
                        case FollowerRank.Lieutenant:
                            if (traitLoop.followerRank != FollowerRank.Lieutenant) {
                                flag = true;
                            }
                            break;
                        default:
                            break;
                    }
                    // Each candidate loses 1 morale only when GetRandomNumberPromotion(0, 4)
                    // returns 0.
                    if (flag && GamePlay.instance.GetRandomNumberPromotion(0, 4) == 0) {
                        PlayerInfo.instance.Morale(-1, traitLoop);
                    }
                }
            }
        }

        // When the promoted follower is Lovesick, every other Normal Lovesick follower gains 2
        // morale for Sergeant or Lieutenant and 1 for lower ranks.
        if (follower.followerTraits.Contains(FollowerTraits.Lovesick)) {
            foreach (Follower traitLoop in PlayerInfo.instance.followerList) {
                if (traitLoop.followerState != FollowerState.Normal) {
                    continue;
                }
                if (traitLoop.followerTraits.Contains(FollowerTraits.Lovesick)) {
                    if (traitLoop != follower) {
                        if (rank == FollowerRank.Lieutenant || rank == FollowerRank.Sergeant) {
                            PlayerInfo.instance.Morale(2, traitLoop);
                        } else {
                            PlayerInfo.instance.Morale(1, traitLoop);
                        }
                    }
                }
            }
        }

        // When the promoted follower is Rivalrous, every other Normal Rivalrous follower loses 2
        // morale for Sergeant or Lieutenant and 1 for lower ranks.
        if (follower.followerTraits.Contains(FollowerTraits.Rivalrous)) {
            foreach (Follower traitLoop in PlayerInfo.instance.followerList) {
                if (traitLoop.followerState != FollowerState.Normal) {
                    continue;
                }

                if (traitLoop.followerTraits.Contains(FollowerTraits.Rivalrous)) {
                    if (traitLoop != follower) {
                        if (rank == FollowerRank.Lieutenant || rank == FollowerRank.Sergeant) {
                            PlayerInfo.instance.Morale(-2, traitLoop);
                        } else {
                            PlayerInfo.instance.Morale(-1, traitLoop);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns a new list of the followers with the given type, in input order; the input list is
    /// left unchanged.
    /// </summary>
    private List<Follower> Gettype(List<Follower> partySelectionList, FollowerType followerType) {
        List<Follower> tempfollowerlist = new List<Follower>();
        foreach (Follower follower in partySelectionList) {
            if (follower.followerType == followerType) {
                tempfollowerlist.Add(follower);
            }
        }
        return tempfollowerlist;
    }

    //method to handle scenario in which list of weapons has updated and is sent to varibles that track each category's max amount
    #region Weapon Slot management, list update manager for melee and ranged
    public void UpdateWeaponList() {
        // Reloads both lists for the current selection, so lastSelectedFollower must be set;
        // meleeIndex and rangedIndex are not recalculated and keep their old positions.
        weaponlistMelee = weaponsManager.GetWeaponList(WeaponCategory.Melee, lastSelectedFollower);
        weaponlistRanged = weaponsManager.GetWeaponList(WeaponCategory.Ranged, lastSelectedFollower);
    }
    #endregion
}
