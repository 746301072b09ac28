/*
 * Draws a two-page treatment dialog with Unity's immediate-mode GUI. The left page shows the
 * selected injured follower's details above a scrolling grid of patient portraits. The right page
 * lists healthy doctors plus a Follower built for the player, each with an Assign or Unassign
 * button, above a footer with the total cost, the medicine stock and a Treat or Done button.
 * Update refreshes and sorts the injured list, and OnGUI redraws everything from it on each GUI
 * event. Assigning links doctor and patient both ways and adds the patient's cost to minMaxList, a
 * running low and high total, and unassigning subtracts it. Treat lowers linked patients' injury
 * levels, spends medicine and fades the doctors who worked, while Done closes the dialog and Reset
 * rolls deterioration and clears links and totals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills the dialog fields it inherits from DialogGUI (styles, trims, icons, portraits, layout
/// values) in Start, reading them from a separate DialogGUI instance found in the scene.
/// </summary>
public class TreatmentGUI : DialogGUI
{
    /// <summary>
    /// The patient whose details fill the upper left area and whom each Assign button links to a
    /// doctor. DrawPortraits sets it on a portrait click, OnGUI replaces it with the first patient
    /// when it is null, healed or no longer Normal, and Reset clears it.
    /// </summary>
    private Follower lastSelectedPatient;
    public Texture iconDoctorAssigned;
    /// <summary>
    /// Rebuilt every Update from the player's injured followers and sorted with RankComparer, so
    /// portrait order and the fallback selection both follow that comparer.
    /// </summary>
    public List<Follower> listofPatients;
    private List<Texture> iconsTextures;
    public Texture maleplayertinyPortrait;
    public Texture femaleplayertinyPortrait;
    private AudioClip soundButtonTap;
    
    /// <summary>
    /// Pixel offsets for the layout; vertPosOffset is added before the first row of both portrait
    /// grids and is counted in each row of both scroll content heights.
    /// </summary>
    public int vertPosOffset = 16;
    public int horizontalColOffset = 15;
    public int attribXOffset;
    public int attribYOffset = 5;
    public int icontopOffset = 5;
    public int selectedFollIconLoffset = 35;
    public int offsetYPropertiesLabel = 7;
    public int _playerInfoLeftOffset = -20;
    public int marginYProperties = 5;
    public int righXAttrNumbersOffset = 45;
    public int attribnumbersYOffset = 10;
    public int attribnumbersDivsionOffset = 2;
    /// <summary>
    /// Picks the patient grid's cell width and height in OnGUI: Small uses the small portrait size,
    /// any other value the tiny one.
    /// </summary>
    public PortraitResolution portraitResolution;
    public enum PortraitResolution
    {
        Tiny,
        Small
    }
    private string buttonState = "Assign";
    public int leftSideOffsetPortrBio = 12;
    private Tooltips tooltipsbase;
    /// <summary>
    /// Cleared at the start of each OnGUI call, set when the mouse is over one of the detail
    /// labels, and handed to DrawTooltip once all groups are closed, so the text shows only while
    /// hovering.
    /// </summary>
    private string  tooltiptext = String.Empty;
    /// <summary>
    /// Height of the upper patient-info group; the portrait grid group starts at this y and takes
    /// the remaining page height.
    /// </summary>
    public int patientInfoHeight;
    public int leftPosInfoPatient;
    public int marginDoctorInfoY = 5;
    private InjuriesManager injuriesManager;
    /// <summary>
    /// Running total cost of all assigned patients. It holds one entry while every added cost is
    /// whole and two entries, low then high, once any cost has a half: a cost of 5.5 adds 5 to the
    /// low end and 6 to the high end. AddCostTreatment and SubstractCostTreatment change it; Treat
    /// and Reset clear it.
    /// </summary>
    private List<int> minMaxList = new List<int>();
    private int totalMedicineCost;
    /// <summary>
    /// Doctors linked to a patient while the dialog is open, in assignment order: Assign appends,
    /// Unassign and reassignment remove, Reset clears, and GrayOutDoctors copies it into
    /// doctorsGrayedOut.
    /// </summary>
    private List<Follower> listAssignedDoctors;
    /// <summary>
    /// Doctors that have already treated; their Unassign button is drawn disabled and their
    /// portrait fades to half opacity. Lookups in it match by name.
    /// </summary>
    private List<Follower> doctorsGrayedOut;

    /// <summary>
    /// Starting opacity for a newly grayed doctor; DrawDoctors lowers it by deltaTime / fadeInTime
    /// on each call down to a 0.5 floor, e.g. with deltaTime 0.02 and fadeInTime 2 each call
    /// removes 0.01.
    /// </summary>
    private float alphaFadeValue = 1.0f;
    private float fadeInTime = 2.0f;
    /// <summary>
    /// Rebuilt on every OnGUI call from the party plus actualPlayer; RemoveIfThisPacientAssigned
    /// and RemoveAssignedPatients walk this list.
    /// </summary>
    List<Follower> doctors;
    /// <summary>
    /// A Follower made for the player on every OnGUI call so the player can act as a doctor; only
    /// its PatientAssigned is carried from one instance to the next.
    /// </summary>
    Follower actualPlayer;
    /// <summary>
    /// Opacity per grayed doctor, indexed in step with doctorsGrayedOut; DrawDoctors fades only
    /// while both lists have the same count.
    /// </summary>
    private List<float> fadeoutAlphaValues; 
    
    /// <summary>
    /// The scene's DialogGUI component, source of the values copied in Start and of the GUI skin
    /// used for the patient scroll view.
    /// </summary>
    DialogGUI dialogui;
    
    /// <summary>
    /// Resets the saved tooltip and both scroll positions and caches dialogui; Unity runs Awake
    /// before Start, so Start can read dialogui.
    /// </summary>
    void Awake()
    {
        tooltipsaved = string.Empty;
        scrollviewposition = Vector2.zero;
        scrollviewposition2 = Vector2.zero;
        dialogui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
    }

    /// <summary>
    /// Creates the assignment lists, finds the tooltip system, camera and GUIDrawer, and copies the
    /// shared styles, trim textures, layout ratios, icons and portraits from dialogui into the
    /// inherited fields that OnGUI and the draw methods read.
    /// </summary>
    void Start()
    {
        doctorsGrayedOut = new List<Follower>();
        listAssignedDoctors = new List<Follower>();
        tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();
        
        // Uses the object tagged MainCamera when one exists, otherwise the object named "Camera".
        if(GameObject.FindGameObjectWithTag("MainCamera") != null)
        {
            camera = GameObject.FindGameObjectWithTag("MainCamera");
        }
        else
        {
            camera = GameObject.Find("Camera");
        }       
        
        // Button sounds come from the GUIStyleLibrary singleton: the click for Treat, Done, Assign
        // and Unassign, the tap for selecting a patient portrait.
        soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
        soundButtonTap = GUIStyleLibrary.Instance.soundButtonTap;
        
        tooltipsbase = new Tooltips();
        // Supplies the per-injury Cost and Risk tables, indexed by injury level minus one, for the
        // cost, relapse and deterioration methods; CalculateCostTreatment(Follower) makes its own
        // instance.
        injuriesManager = new InjuriesManager();
        guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();
        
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
        SoldierIcon = dialogui.SoldierIcon;
        HunterIcon = dialogui.HunterIcon;
        ScholarIcon = dialogui.ScholarIcon;
        DoctorIcon = dialogui.DoctorIcon;
        ScoutIcon = dialogui.ScoutIcon;
        CivilianIcon = dialogui.CivilianIcon;
        AmazonIcon = dialogui.AmazonIcon;
        RankRecruitIcon = dialogui.RankRecruitIcon;
        RankManAtArmsIcon = dialogui.RankManAtArmsIcon;
        RankVeteranIcon = dialogui.RankVeteranIcon;
        RankSergeantIcon = dialogui.RankSergeantIcon;
        RankLieutenantIcon = dialogui.RankLieutenantIcon;
        smallTayanna = dialogui.smallTayanna;
        smallAnacoana = dialogui.smallAnacoana;
        smallCacama = dialogui.smallCacama;
        smallMaleWarrior = dialogui.smallMaleWarrior;
        smallMaleShaman = dialogui.smallMaleShaman;
        smallFemaleDoctor = dialogui.smallFemaleDoctor;
        smallMaleDoctor = dialogui.smallFemaleHunter;
        smallFemaleHunter = dialogui.smallFemaleHunter;
        smallMaleHunter = dialogui.smallMaleHunter;
        smallFemaleScholar = dialogui.smallFemaleScholar;
        smallMaleScholar = dialogui.smallMaleScholar;
        smallFemaleScout = dialogui.smallFemaleScout;
        smallMaleScout = dialogui.smallMaleScout;
        smallFemaleSoldier = dialogui.smallFemaleSoldier;
        smallMaleSoldier = dialogui.smallMaleSoldier;
        portraitsDictionary = dialogui.portraitsDictionary;
    }
    /// <summary>
    /// Runs once per frame before that frame's GUI events, so each OnGUI call sees a fresh, sorted
    /// patient list; the height fractions are held within 0..1 because OnGUI multiplies
    /// Screen.height by heightfromtop.
    /// </summary>
    void Update()
    {
        listofPatients = _playerInfo.GetInjuredFollowerList();
        RankComparer ranksorter = new RankComparer ();
        listofPatients.Sort(ranksorter);
        heightpercentage = Mathf.Clamp(heightpercentage, 0.0f, 1.0f);
        heightfromtop = Mathf.Clamp(heightfromtop, 0.0f, 1.0f);
    }
    
    /// <summary>
    /// Rebuilds the whole dialog on each GUI event. Nested groups make coordinates local: the left
    /// page group holds an upper info group and a lower portrait scroll view, and the right page
    /// group holds the doctor scroll view and the footer. Changes made by buttons here and in the
    /// draw methods show on the next call.
    /// </summary>
    void OnGUI()
    {
        
        // Depth orders this window against other OnGUI scripts; a lower depth draws on top.
        GUI.depth = 10;
        tooltiptext = string.Empty;
        
        // PlayerInfo is looked up on first use from the object named "PlayerInfo" and kept.
        if (_playerInfo == null)
        {
            _playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
        }
        
        GUIStyle headline14 = GUIStyleLibrary.Instance.headline14Style;
        GUIStyle headline18 = GUIStyleLibrary.Instance.headline18Style;
        GUIStyle headline28 = GUIStyleLibrary.Instance.headline28Style;
        
        GUIStyle buttonPortrait = GUIStyleLibrary.Instance.portraitButtonSmallStyle;
        
        //In case we want to have portraits at a lesser resolution.
        int portraitWidth = portraitResolution == PortraitResolution.Small ? smallPortraitWidth : tinyPortraitWidth;
        int portraitHeight = portraitResolution == PortraitResolution.Small ? smallPortraitHeight : tinyPortraitHeight;
        
        
        // DisplayWindow draws the window frame and returns its size; each page is half that width
        // and the full height.
        Vector2 windowdimensions = guidrawer.DisplayWindow(true);
        var sizeX = (int)windowdimensions.x;
        var sizeY = (int)windowdimensions.y;

        // Screen position of the left page's content: Screen.width 1280, sizeX 800 and marginleft5
        // 5 give 640 - 400 + 5 = 245. Both offsets are passed on to DrawPortraits and DrawDoctors.
        int mouseOffsetX = Screen.width / 2 - sizeX / 2 + marginleft5;
        int mouseOffsetY = (int)(Screen.height * heightfromtop) + texturesize - margintop5;
        
        int pageWidth = sizeX / 2;
        int pageHeight = sizeY;
        
        
        
        // Outer group for the left page, then a nested group for the info strip of height
        // patientInfoHeight; everything up to the matching EndGroup is placed in the strip's local
        // coordinates.
        GUI.BeginGroup(new Rect(0, 0, pageWidth, pageHeight));
        //group of upper area
        GUI.BeginGroup (new Rect(0, 0, pageWidth, patientInfoHeight));
        ///draw Title
        string texttitle = "Patients";
        GUI.Label(new Rect(marginleft5, margintop5, 
                           headline28.CalcSize(new GUIContent(texttitle)).x, 
                           headline28.CalcSize(new GUIContent(texttitle)).y),
                  texttitle, headline28);
        // Y of the trim line under the title: the headline28 title height plus the top margin.
        int currcoordline = (int)headline28.CalcSize(new GUIContent(texttitle)).y + margintop5;
        
        
        DrawTrimLine(pageWidth, currcoordline, TrimBarDirection.Down);
        // currCoordY is the running cursor for the detail lines; each line advances it by its own
        // height plus attribnumbersDivsionOffset.
        int currCoordY = currcoordline + trimTopMiddle.height + margintop5;
        if(listofPatients.Count > 0)
        {
            // Falls back to the first patient when nothing is selected, the selection has healed
            // to level 0, or it has died. Below this the patient details are drawn only when a
            // selection exists.
            if( ( (lastSelectedPatient == null)) ||
               (lastSelectedPatient.injuryLevel ==0) ||
               (lastSelectedPatient.followerState != FollowerState.Normal)) 
            {
                lastSelectedPatient = listofPatients[0];
            }
        }
        // All detail lines, tooltips and the lower trim line are drawn only for a selected
        // patient; with none, the strip holds just the title and the upper trim line.
        if(lastSelectedPatient != null)
        {
        if(lastSelectedPatient.followerTextureSmall == null)
        {
            Debug.LogError("The portrait for " + lastSelectedPatient.followerGivenName + " " + lastSelectedPatient.followerFamilyName + "is null");
        }
        Texture iconselected = lastSelectedPatient.followerTextureSmall;
        // The portrait is drawn at its texture's own size, then the portrait button's background
        // is drawn over it at the same corner as a frame.
        GUI.DrawTexture(new Rect(marginleft5, 
                                 currCoordY, 
                                 iconselected.width, 
                                 iconselected.height), iconselected);
        //should draw the margins
        
        GUI.DrawTexture(new Rect(marginleft5, 
                                 currCoordY, 
                                 buttonPortrait.normal.background.width, 
                                 buttonPortrait.normal.background.height), buttonPortrait.normal.background);
        //then draw the properties
        
        //the Name of the player.
        int portraitCoordY = currCoordY;
        // portraitCoordY, taken just above, keeps the portrait's top so the closing trim line sits
        // under the portrait whatever the height of the text beside it; the text column starts
        // attribYOffset lower.
        currCoordY = currCoordY + attribYOffset;
        
        string playerName = lastSelectedPatient.followerGivenName + " " + lastSelectedPatient.followerFamilyName;
        GUI.Label(new Rect(leftPosInfoPatient,
                           currCoordY,
                           headline18.CalcSize(new GUIContent(playerName)).x,
                           headline18.CalcSize(new GUIContent(playerName)).y), playerName,headline18);
        
        
        //the gender and type of the player
        
        string textToAddGender = lastSelectedPatient.followerType.ToString();
        // The rank enum name is shown with "ManAtArms" written with hyphens; other ranks show as
        // their enum names.
        string rankPlayer = lastSelectedPatient.followerRank.ToString().Replace("ManAtArms","Man-At-Arms");
        
        //the Y axis is computed here, setting the new pointer to autodraw
        currCoordY = currCoordY + ( attribnumbersDivsionOffset + 
                                  (int)(headline18.CalcSize(new GUIContent(textToAddGender)).y));
        
        // The cursor has moved past the name line by the headline18 height of a one-line string
        // plus attribnumbersDivsionOffset; the type label starts at leftPosInfoPatient.
        GUI.Label(new Rect(leftPosInfoPatient,
                           currCoordY,
                           headline14.CalcSize(new GUIContent(textToAddGender)).x,
                           headline14.CalcSize(new GUIContent(textToAddGender)).y), textToAddGender, headline14);
        
        // The rank label starts where the measured type label ends, so the two read as one line of
        // the form "type, rank".
        GUI.Label(new Rect(leftPosInfoPatient + headline14.CalcSize(new GUIContent(textToAddGender)).x,
                           currCoordY,
                           headline14.CalcSize(new GUIContent(", " + rankPlayer)).x,
                           headline14.CalcSize(new GUIContent(", " + rankPlayer)).y), ", " + rankPlayer, headline14);
        // Each detail line keeps its Rect so the same Rect serves for drawing and for the hover
        // test that picks its tooltip.
        GUIContent injurydesc = new GUIContent(lastSelectedPatient.InjuryDesc());
        currCoordY = currCoordY + ( attribnumbersDivsionOffset + 
                                  (int)(headline14.CalcSize(injurydesc).y));
        Rect injuryRect = new Rect(leftPosInfoPatient,
                                   currCoordY,
                                   headline14.CalcSize(injurydesc).x,
                                   headline14.CalcSize(injurydesc).y);
        GUI.Label(injuryRect, injurydesc, headline14);
        
        
        // Event.current.mousePosition is in the current group's coordinates, so the group-local
        // Rect can be tested directly.
        if(injuryRect.Contains(Event.current.mousePosition))
        {
           
            tooltiptext = tooltipsbase.TooltipDictionary["treatmentCondition"];
        }
        

        // The percentage is the injury's Risk entry for the current level, "-" for a follower not
        // in the Normal state and "0" when no injury matches.
        GUIContent relapseTreatment = new GUIContent (GetRelapseTreatment(lastSelectedPatient) + "% risk of deterioration");

        currCoordY = currCoordY + ( attribnumbersDivsionOffset + 
                                  (int)(headline14.CalcSize(relapseTreatment).y));
        
        Rect relapserect = new Rect(leftPosInfoPatient,
                                    currCoordY,
                                    headline14.CalcSize(relapseTreatment).x,
                                    headline14.CalcSize(relapseTreatment).y);
        GUI.Label (relapserect, relapseTreatment, headline14);
        
        if(relapserect.Contains(Event.current.mousePosition))
        {
            
            tooltiptext = tooltipsbase.TooltipDictionary["treatmentDeterioration"];
        }
        
        //GetCostTreatment calculated the cost of the treatment for this particular follower. 
        GUIContent costTreatment = new GUIContent (GetCostTreatment(lastSelectedPatient) + " Medicine to treat");

        // The cost text from GetCostTreatment is a single number, or a "low - high" range when the
        // healing skill leaves a half.
        currCoordY = currCoordY + ( attribnumbersDivsionOffset + 
                                  (int)(headline14.CalcSize(costTreatment).y));
        Rect costrect = new Rect(leftPosInfoPatient,
                                 currCoordY,
                                 headline14.CalcSize(costTreatment).x,
                                 headline14.CalcSize(costTreatment).y);
        GUI.Label (costrect, costTreatment, headline14);
        
        if(costrect.Contains(Event.current.mousePosition))
        {
            tooltiptext = tooltipsbase.TooltipDictionary["treatmentCost"];
        }
        
        // The doctor line sits one cost-line height plus the divider below the cost line.
        currCoordY = currCoordY + ( attribnumbersDivsionOffset + 
                                  (int)(headline14.CalcSize(costTreatment).y));
        // The doctor's family name when linked, otherwise the fixed placeholder.
        GUIContent doctorAssociated = new GUIContent(lastSelectedPatient.DoctorAssigned != null? 
                                                     lastSelectedPatient.DoctorAssigned.followerFamilyName :
                                                     "No doctor assigned");
        // The icon is centred on the text line: for a 20-pixel line and a 16-pixel icon it starts
        // 10 - 8 = 2 pixels below the line's top.
        if(lastSelectedPatient.DoctorAssigned != null)
        {
            GUI.DrawTexture(new Rect(leftPosInfoPatient, 
                                     currCoordY + 
                                     headline14.CalcSize(doctorAssociated).y/2 -
                                     iconDoctorAssigned.height / 2, 
                                     iconDoctorAssigned.width, 
                                     iconDoctorAssigned.height), iconDoctorAssigned);
        }
        
        // With the icon drawn, the label is shifted right by the icon's height, treating the icon
        // as square.
        Rect doctorrect = new Rect(lastSelectedPatient.DoctorAssigned != null?
                                   leftPosInfoPatient + iconDoctorAssigned.height :
                                   leftPosInfoPatient,
                                   currCoordY,
                                   headline14.CalcSize(doctorAssociated).x,
                                   headline14.CalcSize(doctorAssociated).y);
        GUI.Label (doctorrect, doctorAssociated, headline14);
        
        
        
        if(costrect.Contains(Event.current.mousePosition))
        {
           
            tooltiptext = tooltipsbase.TooltipDictionary["treatmentCost"];
        }
        
        // Closes the strip with an upward trim line just under the portrait, using the portrait
        // top saved earlier.
        DrawTrimLine (pageWidth, 
                      portraitCoordY + iconselected.height + margintop5,
                      TrimBarDirection.Up);
        }


        
        GUI.EndGroup();
        
        //group of bottom-left pannel area
        GUI.BeginGroup(new Rect(0, patientInfoHeight, 
                                pageWidth, 
                                pageHeight - patientInfoHeight));
        
        // mouseOffsetY now tracks the top of the lower group, which starts patientInfoHeight below
        // the strip.
        mouseOffsetY += patientInfoHeight;
        //width available minus the left and the right margin described
        
        int totalnumberOfColumns = (pageWidth - marginleft5 * 2 - scrollBarOffset)/(portraitWidth + horizontalColOffset);
        
        // totalnumberOfColumns, just above, is the usable width over the cell width: pageWidth
        // 400, marginleft5 5, scrollBarOffset 20, portrait width 64 and horizontalColOffset 15
        // give (400 - 10 - 20) / 79 = 4 by integer division.
        GUIStyle theHeadline14;
        theHeadline14 = headline14;
        
        // Content height starts at marginleft5 and adds one block per row, each a portrait, a
        // headline14 name line, two margins and vertPosOffset tall; 5 patients in 4 columns give
        // Math.Ceiling(1.25) = 2 rows.
        int startY=marginleft5;
        startY += (int)Math.Ceiling((double)listofPatients.Count/totalnumberOfColumns)*(portraitHeight + 
                                                                                        (int)theHeadline14.CalcSize(new GUIContent("Peter")).y +
                                                                                        2*margintop5 + 
                                                                                        vertPosOffset);
        int scrollviewwidth = pageWidth-scrollBarOffset;
        
        GUI.skin = dialogui.guiSkin;
        // The visible area is the lower group's height and the content rect is startY tall, so the
        // vertical scrollbar appears only when the rows are taller than that area; the skin from
        // dialogui styles it.
        scrollviewposition =  GUI.BeginScrollView(new Rect (0, 0, scrollviewwidth + 30, pageHeight - patientInfoHeight),
                                                  scrollviewposition, 
                                                  new Rect (0, 0, scrollviewwidth,  startY ));
        // Subtracting the scroll position keeps mouseOffsetY on the screen y of the content's top
        // while scrolled.
        mouseOffsetY -= (int)scrollviewposition.y;
        DrawPortraits(portraitWidth, 
                      portraitHeight, 
                      mouseOffsetX, 
                      mouseOffsetY, 
                      totalnumberOfColumns,
                      pageWidth,
                      new Rect (0, scrollviewposition.y, pageWidth, pageHeight)
                      );
        
        GUI.EndScrollView();
        
        
        // Groups close in reverse of how they opened: scroll view, then lower group, then left
        // page.
        GUI.EndGroup();//Ending totalcenter area
        
        GUI.EndGroup();//Ending the group left
        
        ///area of buttons on the right
        GUI.BeginGroup(new Rect(pageWidth + rightPageLeftOffset, 0, pageWidth - rightPageLeftOffset, pageHeight));
        
        // Same offsets recomputed for the right page by adding pageWidth; mouseOffsetY here adds
        // margintop5 where the left page subtracted it.
        mouseOffsetX = Screen.width / 2 - sizeX / 2 + marginleft5 + pageWidth;
        mouseOffsetY = (int)(Screen.height * heightfromtop) + texturesize + margintop5;
        
        ///Title of the Doctors
        string texttitle2 = "Doctors";
        GUI.Label(new Rect(marginleft5, margintop5, 
                           headline28.CalcSize(new GUIContent(texttitle2)).x, 
                           headline28.CalcSize(new GUIContent(texttitle2)).y),
                  texttitle2, headline28);
        
        // Title height plus margin again, so the right page's trim line sits at the same height as
        // the left one.
        currcoordline = (int)headline28.CalcSize(new GUIContent(texttitle)).y + margintop5;
        
        
        DrawTrimLine (pageWidth, 
                      currcoordline,
                      TrimBarDirection.Down);

        // actualPlayer is replaced below on every call, so its patient link is read from the
        // previous instance and copied onto the new one; without this the player's assignment
        // would be lost at once. On the first call doctors is null and nothing is carried.
        Follower followerAssignedPatient = null;
        
        if(doctors != null && actualPlayer != null)
        {
            followerAssignedPatient = actualPlayer.PatientAssigned;
        }
        doctors = new List<Follower>();
        // Only followers of type Doctor with injuryLevel 0 in the Normal state can treat.
        doctors.AddRange(GetDoctorForTreatment(_playerInfo.followerList));
        var items = new List<FollowerTraits>();
        List<string> itemsSig = new List<string>();
        // The player Follower takes its names and gender from PlayerInfo and the type Player; the
        // other arguments are fixed values.
        actualPlayer = new Follower(_playerInfo.playerNameGiven,
                                        _playerInfo.playerNameFamily,
                                        "maleportraittiny",
                                        _playerInfo.gender == PlayerInfo.playerGender.Male ? FollowerGender.Male : FollowerGender.Female,
                                        FollowerType.Player,
                                        Ethnicity.Spanish,
                                        items,
                                        itemsSig,
                                        0,
                                        " ",
                                        0,
                                        0, 
                                        " ",
                                        string.Empty, true);
        actualPlayer.PatientAssigned = followerAssignedPatient;
        // Adding the player last and then reversing puts the player first, followed by the doctors
        // in reverse party order.
        doctors.Add(actualPlayer);
        doctors.Reverse();
        
        
        // The doctor panel has two columns; its content height counts the doctor count over two
        // rounded up, e.g. 3 doctors give 2 rows, each a tiny portrait, a button, topmargin5 and
        // vertPosOffset tall, plus vertPosOffset once.
        int totalnumberColumnsRightPannel = 2;
        startY = vertPosOffset;
        startY += (int)Math.Ceiling((double)doctors.Count/(double)totalnumberColumnsRightPannel) * 
                  (tinyPortraitHeight + (int)buttonGUIstyle.fixedHeight + topmargin5 + vertPosOffset);
        scrollviewwidth = pageWidth-scrollBarOffset;
        // The doctor scroll view starts below the trim line and stops at the bottom info bar, so
        // its visible height is pageHeight minus bottomInfoBar minus that start.
        scrollviewposition2 =  GUI.BeginScrollView(new Rect (0, currcoordline + margintop5 + trimTopMiddle.height,
                                                             scrollviewwidth + 30,
                                                             pageHeight - bottomInfoBar - (currcoordline + margintop5 + trimTopMiddle.height)),
                                                   scrollviewposition2, 
                                                   new Rect (0, 0, scrollviewwidth,  startY ));
        mouseOffsetY -= (int)scrollviewposition.y;
        int yposition = margintop5;
        // DrawDoctors draws each doctor and handles Assign and Unassign, which change the links
        // and the minMaxList the footer reads below.
        DrawDoctors(yposition, 
                    doctors, 
                    tinyPortraitWidth, 
                    portraitHeight, 
                    mouseOffsetX, 
                    mouseOffsetY, 
                    totalnumberColumnsRightPannel,
                    pageWidth,
                    new Rect (0, scrollviewposition.y, pageWidth, pageHeight)
                    );

        // mouseOffsetY is reused as the y of the Treat or Done button in page coordinates:
        // DoctorIcon height plus topmargin5 above the page bottom.
        mouseOffsetY = pageHeight - DoctorIcon.height - topmargin5 ;
        
        GUI.EndScrollView();
        DrawTrimLine (pageWidth, 
                      pageHeight - bottomInfoBar,
                      TrimBarDirection.Down);
        
        // One entry shows as a single number and two as "low - high"; an empty list shows 0.
        string textCostTreatment;
        if(minMaxList.Count>0)
        {
            textCostTreatment = "Total cost to treat: " +  (minMaxList.Count > 1 ? 
                                                            minMaxList [0] + " - " + minMaxList[1] : 
                                                            minMaxList [0].ToString());
        }
        else
        {
            textCostTreatment = "Total cost to treat: 0";
        }
        GUIContent totalcosttouse = new GUIContent(textCostTreatment); 
        // The bottom bar is split in thirds: the cost line is centred one third of bottomInfoBar
        // above the page bottom and the medicine line two thirds above, e.g. 30 and 60 pixels for
        // a 90-pixel bar.
        Rect rectCostTreatment = new Rect(leftSideOffsetPortrBio, 
                                          pageHeight - (bottomInfoBar / 3) - headline14.CalcSize(totalcosttouse).y/2,
                                          headline14.CalcSize(totalcosttouse).x,
                                          headline14.CalcSize(totalcosttouse).y);
        GUI.Label(rectCostTreatment, totalcosttouse, headline14);
        
        // The stock is read from PlayerInfo on each call, so it drops as soon as Treat spends.
        GUIContent medicinetouse = new GUIContent("Medicine available: " + _playerInfo.resourceMedicine.ToString());
        Rect medicineRectAvailable = new Rect(leftSideOffsetPortrBio, 
                                              pageHeight - ((bottomInfoBar / 3) * 2) - 
                                              headline14.CalcSize(medicinetouse).y/2,
                                              headline14.CalcSize(medicinetouse).x,
                                              headline14.CalcSize(medicinetouse).y);
    
        GUI.Label(medicineRectAvailable, medicinetouse, headline14);
        
        
        
        // Picks the footer button: an empty total gives Done, a low total above the stock gives a
        // disabled Treat, a low total of 0 or less gives Done, and otherwise Treat, whose spending
        // depends on whether the stock covers the exact cost, the whole range or only part of it.
        if (minMaxList.Count > 0)
        {
            // The greyed Treat ignores GUI.Button's result, so it only shows that treating is
            // blocked; the flag keeps the live button from also being drawn.
            bool medicineRequisitionTooHigh = false;
            if (minMaxList.Count == 1){
                if(minMaxList[0] > _playerInfo.resourceMedicine) {
                    GUI.Button(new Rect (pageWidth - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5, 
                                         mouseOffsetY, 
                                         buttonGUIstyle.fixedWidth, 
                                         buttonGUIstyle.fixedHeight), "Treat", buttonGreyedGUIstyle);
                    medicineRequisitionTooHigh = true;
                }
            } else if(minMaxList.Count > 1){
                if(minMaxList[0] > _playerInfo.resourceMedicine) {
                    GUI.Button(new Rect (pageWidth - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5, 
                                         mouseOffsetY, 
                                         buttonGUIstyle.fixedWidth, 
                                         buttonGUIstyle.fixedHeight), "Treat", buttonGreyedGUIstyle);
                    medicineRequisitionTooHigh = true;
                }
            }
            if(!medicineRequisitionTooHigh){
                // A total of 0 or less leaves nothing to pay for, so Done is offered instead.
                if(minMaxList[0]>0)
                {
                    int minCostTreatment = minMaxList[0];
                    // With one entry the cost is exact, and the stock covers it because the case
                    // where it does not was handled above.
                    if( ( _playerInfo.resourceMedicine >= minCostTreatment) &&
                        (minMaxList.Count == 1 ))
                    {
                        if (GUI.Button(new Rect (pageWidth - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5,
                           mouseOffsetY,
                           buttonGUIstyle.fixedWidth,
                           buttonGUIstyle.fixedHeight), "Treat", buttonGUIstyle))
                        {
                            
                            // The click sound plays only when the HUD-tagged object has an audio
                            // source.
                            if( GameObject.FindGameObjectWithTag("HUD").audio != null)   
                            {
                                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
                            }
                            // TreatPatients finds its patients through DoctorAssigned, so it runs
                            // before RemoveAssignedDoctors clears those links; the doctors are
                            // grayed before the patients are unlinked.
                            TreatPatients();

                            GrayOutDoctors();
                            
                            // With one entry CalculateCostTreatment returns it, so exactly the
                            // shown total is spent.
                            _playerInfo.UpdateMedicine( - CalculateCostTreatment(minMaxList));
                            
                            RemoveAssignedDoctors();
                            minMaxList.Clear();
                            
                            
                        }
                    }
                    else if (minMaxList.Count >1){
                        // The stock covers even the high end, so all linked patients are treated
                        // and a random end of the range is spent.
                        if(minMaxList[1] <= _playerInfo.resourceMedicine)
                        {
                            if (GUI.Button(new Rect (pageWidth - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5,
                               mouseOffsetY,
                               buttonGUIstyle.fixedWidth,
                               buttonGUIstyle.fixedHeight), "Treat", buttonGUIstyle))
                            {
                            
                                if( GameObject.FindGameObjectWithTag("HUD").audio != null)   
                                {
                                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
                                }
                                TreatPatients();
                                GrayOutDoctors();
                                _playerInfo.UpdateMedicine( - CalculateCostTreatment(minMaxList));
                            
                                RemoveAssignedDoctors();
                                minMaxList.Clear();
                            }
                        } else if(minMaxList[0] <= _playerInfo.resourceMedicine && minMaxList[1] > _playerInfo.resourceMedicine)
                        {
                            // The stock lies inside the range here, e.g. 8 for a [7, 9] total.
                            if (GUI.Button(new Rect (pageWidth - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5,
                               mouseOffsetY,
                               buttonGUIstyle.fixedWidth,
                               buttonGUIstyle.fixedHeight), "Treat", buttonGUIstyle))
                            {
                                if( GameObject.FindGameObjectWithTag("HUD").audio != null)   
                                {
                                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
                                }
                                // A random end is drawn first. If it is 9 and exceeds the stock of
                                // 8, one patient is left untreated and that patient's own rolled
                                // cost, say 3, is taken off, spending 6; if it is 7, everyone is
                                // treated and 7 is spent.
                                int plannedCostTreatment = CalculateCostTreatment(minMaxList);
                                int actualTreatmentCost = 0;
                                if(plannedCostTreatment > _playerInfo.resourceMedicine)
                                {
                                    actualTreatmentCost = TreatPatientsExceptOne();
                                }
                                else
                                {
                                    TreatPatients();
                                }
                                
                                // This reuses plannedCostTreatment, so the base is the same end of
                                // the range as the one compared above.
                                int finalCostTreatment = plannedCostTreatment - actualTreatmentCost;
                                GrayOutDoctors();
                                _playerInfo.UpdateMedicine( - finalCostTreatment);
                                RemoveAssignedDoctors();
                                minMaxList.Clear();
                            }
                        }
                    }
                }
                else
                {
                    
                    if (GUI.Button(new Rect (pageWidth - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5,
                       mouseOffsetY,
                       buttonGUIstyle.fixedWidth,
                       buttonGUIstyle.fixedHeight), "Done", buttonGUIstyle))
                    {
                        if( GameObject.FindGameObjectWithTag("HUD").audio != null)   
                        {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
                        }
                        // The game returns to its previous state before Reset rolls deterioration
                        // and clears all links and totals.
                        GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None);
                        GamePlay.instance.SwitchToPreviousGameState();
                        Reset();
                       
                        // When the whole grid is not generated, leaving the dialog ends camping
                        // and starts rebuilding the grid around the player's position, but only if
                        // an origin tile exists.
                        if(!ItemsNHshoesGenerator.instance.generateWHoleGrid)
                        {
                            PlayerInfo.instance.DoneCampingMessage();
                            Debug.Log ("------- Create Grid From PlayerPosition at FadeOutHunting in TreatmentGUI-------");
                            if(ItemsNHshoesGenerator.instance.originTileTB != null)
                            {
                                ItemsNHshoesGenerator.instance.StartCoroutine(ItemsNHshoesGenerator.instance.createGridFromPlayerPosition());
                            }
                        }
                    }
                }

              }
        }      
        else 
        {
            // Same close sequence as the other Done button, used when no cost has been added.
            if (GUI.Button(new Rect (pageWidth - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5,
                mouseOffsetY,
                buttonGUIstyle.fixedWidth,
                buttonGUIstyle.fixedHeight), "Done", buttonGUIstyle))
            {
                if( GameObject.FindGameObjectWithTag("HUD").audio != null)   
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
                }
                GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None);
                GamePlay.instance.SwitchToPreviousGameState();
                Reset();
                
                if(!ItemsNHshoesGenerator.instance.generateWHoleGrid){

                    PlayerInfo.instance.DoneCampingMessage();
                    if(ItemsNHshoesGenerator.instance.originTileTB != null)
                    {

                        ItemsNHshoesGenerator.instance.StartCoroutine(ItemsNHshoesGenerator.instance.createGridFromPlayerPosition());

                    }
                }
            }
        }
        GUI.EndGroup();


        GUI.EndGroup();        
        
        GUI.EndGroup();

        // Drawn after every group is closed, so the tooltip is placed in screen coordinates.
        DrawTooltip(tooltiptext);
        // On repaint, a tooltip set by a control is drawn 10 pixels right of and below the mouse;
        // Input.mousePosition counts y from the bottom, so it is converted with Screen.height - y.
        // Tooltips starting with "Choice" are saved but not drawn here.
        if (Event.current.type == EventType.Repaint)
        {
            if (GUI.tooltip != null && !GUI.tooltip.Equals(string.Empty))
            {
                if (!GUI.tooltip.StartsWith("Choice"))
                {
                    GUI.Label(new Rect(Input.mousePosition.x + 10, 
                                       Screen.height - Input.mousePosition.y + 10, 
                                       30000, 
                                       100), new GUIContent(GUI.tooltip));
                }
                tooltipsaved = GUI.tooltip;
            }
            else
            {
                tooltipsaved = GUI.tooltip;
            }
        }
    }
    
    /// <summary>
    /// Ends a treatment session: deterioration is rolled first, then both sides of every link, the
    /// grayed doctors, the fade values, the selection and the cost total are cleared so the next
    /// opening starts empty.
    /// </summary>
    void Reset()
    {
        doctorsGrayedOut.Clear();
        MakeFollowersGetWorse();
        RemoveAssignedDoctors(); 
        RemoveAssignedPatients();
        listAssignedDoctors.Clear();
        lastSelectedPatient = null;
        if(fadeoutAlphaValues != null)
            fadeoutAlphaValues.Clear();
        minMaxList.Clear();
    }
    
    
    /// <summary>
    /// Clears only the patient side of each link; doctors keep PatientAssigned, so after a Treat
    /// their labels still name the patient until Reset.
    /// </summary>
    void RemoveAssignedDoctors()
    {   
        if ( listofPatients != null )
        {
            foreach(var patient in listofPatients)
            {
                if(patient.DoctorAssigned != null)
                {
                    patient.DoctorAssigned = null;
                }
            }
        }
    }
    /// <summary>
    /// Clears the doctor side of each link, for the doctors list built by the last OnGUI call.
    /// </summary>
    void RemoveAssignedPatients()
    {
        if(listofPatients != null)
        {
            foreach(var doctor in doctors)
            {
                if(doctor.PatientAssigned != null)
                {
                    doctor.PatientAssigned = null;
                }
            }
        }
    }
    
    /// <summary>
    /// Makes the fade list as long as listAssignedDoctors by appending full-opacity entries, then
    /// snapshots the assigned doctors as grayed. Entries already there keep their faded values:
    /// [0.5, 0.5] from a first Treat becomes [0.5, 0.5, 1.0] once a third doctor has been assigned.
    /// </summary>
    void GrayOutDoctors()
    {
        if (fadeoutAlphaValues == null)
        {
            fadeoutAlphaValues = new List<float>() ;
        }
        int result = listAssignedDoctors.Count - fadeoutAlphaValues.Count ;
        if (result != 0) 
        {
            for (int i = 0; i < result; i++) 
            {
                fadeoutAlphaValues.Add(alphaFadeValue) ;
            }
        }
        doctorsGrayedOut = new List<Follower>(listAssignedDoctors);
    }
    /// <summary>
    /// Lowers the injury level by one for each patient with a linked doctor; a patient who reaches
    /// 0 is moved off the selection by OnGUI's fallback.
    /// </summary>
    void TreatPatients()
    {
        System.Random rand = new System.Random();
            
        foreach (var patient in listofPatients)
        {
            if (patient.DoctorAssigned != null )
            {
                patient.injuryLevel--;
            }     
        }
    }
    
    
    
    /// <summary>
    /// Patients with a linked doctor, in listofPatients order.
    /// </summary>
    List<Follower> GetPatientsAssigned()
    {
        List<Follower> patientsAssigned = new List<Follower>();
        foreach (var patient in listofPatients)
        {
            if (patient.DoctorAssigned != null )
            {
                patientsAssigned.Add(patient);
            }
        }
        return patientsAssigned;
    }
    ///Used when there is not enough medicine to treat 2 patients with one doctor.
    private int TreatPatientsExceptOne()
    {
        System.Random rand = new System.Random();
        // Treats every linked patient but the last in listofPatients order; on reaching the last
        // it returns that patient's rolled cost without treating, so the caller spends that much
        // less. With a single linked patient nothing is treated and its cost is returned; with
        // none it returns 0.
        List<Follower> patientsAssigned = GetPatientsAssigned();
        int listok = 0;
        
        foreach (var patient in patientsAssigned)
        {
            if (patient.DoctorAssigned != null && listok <patientsAssigned.Count - 1){
                    patient.injuryLevel--;
            } else 
            {
                return CalculateCostTreatment(patient);
            }     
            listok++;
        }
        return 0;
        
    }
    
    /// <summary>
    /// For each patient in the Normal state, rolls 0 to 100 against the Risk entry for the current
    /// level of the matching injury; a Risk above the roll raises the level by one, e.g. Risk 30
    /// worsens on a roll of 29 but not on 30. A level above 5 kills the follower through
    /// PlayerInfo.
    /// </summary>
    private void MakeFollowersGetWorse()
    {
        System.Random rand = new System.Random();
            
        foreach (var patient in listofPatients)
        {
            if ((patient.followerState != FollowerState.Normal))
                continue;
            
            foreach (var sickness in injuriesManager.Injuries)
            {
                if (sickness.Name == patient.injuryType) {
                    int random = rand.Next(101);
                    patient.injuryLevel += sickness.Risk[patient.injuryLevel - 1] > random ? 1 : 0;
                    if (patient.injuryLevel > 5 && patient.followerState != FollowerState.Dead) 
                    {
                        PlayerInfo.instance.KillFollower(patient); 
                    }
                }
            }   
        }    
    }
    /// <summary>
    /// Adds a patient's cost to minMaxList and returns the new total as text. The cost is the
    /// injury's Cost entry for the current level minus half the player's healing skill, truncated
    /// to minCost: Cost 7 with skill 3 gives 5.5 and minCost 5.
    /// </summary>
    string AddCostTreatment( Follower lastSelectedFollower )
    {
        //Could return multiple amounts
        float totalCost = 0f;
        int minCost = 0;
        
        foreach(Injury sickness in injuriesManager.Injuries){
           
            if (sickness.Name == lastSelectedFollower.injuryType) {
                if(lastSelectedFollower.injuryLevel > 0)
                {
                    totalCost = sickness.Cost[lastSelectedFollower.injuryLevel - 1]; 
                }
                totalCost -= _playerInfo.skillHealing/2f;
                minCost = (int)totalCost;
                break;
            }
        }
        // A fractional cost makes the total a range: an empty list becomes [5, 6] for 5.5, and a
        // single entry of 4 is first copied to [4, 4] and then becomes [9, 10].
        if(minCost < totalCost)
        {
            if(minMaxList.Count == 0 )
            {
                 minMaxList.Add(minCost);
                 minMaxList.Add(minCost + 1);
            }
            else
            {
                if(minMaxList.Count == 1)
                    minMaxList.Add(minMaxList[0]);
                minMaxList[0] = minMaxList[0] + minCost; 
                minMaxList[1] = minMaxList[1] + (minCost + 1); 
            }
            return minMaxList[0].ToString() + " - " + minMaxList[1].ToString();
        }
        // A whole cost extends the low total and, when present, the high total.
        if(minMaxList.Count == 0 )
        {
             minMaxList.Add(minCost);
                
        }
        else
        {
            // A whole cost of 4 turns [9, 10] into [13, 14] and [3] into [7].
            minMaxList[0] = minMaxList[0] + minCost; 
            if(minMaxList.Count > 1)
                minMaxList[1] = minMaxList[1] + minCost;
        }
        
        return minMaxList[0].ToString();
    }
    /// <summary>
    /// Mirrors AddCostTreatment with subtraction, so the patient's level must match the one used
    /// when the cost was added for the totals to cancel. [9, 10] minus a 5.5 cost gives 9 - 5 = 4
    /// and 10 - 6 = 4, leaving [4, 4]; once the list has two entries it keeps them.
    /// </summary>
    string SubstractCostTreatment( Follower lastSelectedFollower )
    {
        //Could return multiple amounts
        float totalCost = 0f;
        int minCost = 0;
        
        foreach(Injury sickness in injuriesManager.Injuries){
           
            if (sickness.Name == lastSelectedFollower.injuryType) {
                totalCost = sickness.Cost[lastSelectedFollower.injuryLevel - 1];
                totalCost -= _playerInfo.skillHealing/2f;
                minCost = (int)totalCost;
                break;
            }
        }
        if(minCost < totalCost)
        {
            if(minMaxList.Count == 0 )
            {
                 minMaxList.Add(minCost);
                 minMaxList.Add(minCost + 1);
            }
            else
            {
                if(minMaxList.Count == 1)
                    minMaxList.Add(minMaxList[0]);
                minMaxList[0] = minMaxList[0] - minCost; 
                minMaxList[1] = minMaxList[1] - (minCost + 1); 
            }
            return minMaxList[0].ToString() + " - " + minMaxList[1].ToString();
        }
        if(minMaxList.Count == 0 )
        {
             minMaxList.Add(minCost);
                
        }
        else
        {
            minMaxList[0] = minMaxList[0] - minCost; 
            if(minMaxList.Count > 1)
                minMaxList[1] = minMaxList[1] - minCost;
        }
        
        return minMaxList[0].ToString();
    }
    /// <summary>
    /// Text for the cost line: "0" for a healed patient or one not in the Normal state, "5 - 6" for
    /// a cost of 5.5, the whole number otherwise; with no matching injury it shows 0.
    /// </summary>
    string GetCostTreatment( Follower lastSelectedFollower )
    {
        float totalCost = 0f;
        int minCost = 0;
        
        if (lastSelectedFollower.injuryLevel == 0 || lastSelectedFollower.followerState != FollowerState.Normal) 
        {
            return "0";
        }

        foreach(Injury sickness in injuriesManager.Injuries){
           
            if (sickness.Name == lastSelectedFollower.injuryType) {
                totalCost = sickness.Cost[lastSelectedFollower.injuryLevel - 1];
                totalCost -= _playerInfo.skillHealing/2f;
                minCost = (int)totalCost;
                break;
            }
        }
        if(minCost < totalCost)
        {
            return minCost.ToString() + " - " + (minCost + 1).ToString();
        }
        return ((int)totalCost).ToString();
    }
    /// <summary>
    /// Rolls 0 to 100: a roll of 51 to 100, 50 of the 101 values, spends the low end and 0 to 50
    /// the high end; a single entry is returned as it is.
    /// </summary>
    int CalculateCostTreatment( List<int> minMaxInjuryCost)
    {
        System.Random rand = new System.Random();
        int random = rand.Next(101);
        if (minMaxInjuryCost.Count > 1 )
        {
            return random > 50?  minMaxInjuryCost[0] : minMaxInjuryCost[1];
        }

        return minMaxInjuryCost [0];
    }
    /// <summary>
    /// Same cost formula for one patient, using its own InjuriesManager; a fractional cost resolves
    /// to the low or high end on the same roll, and a healed patient costs 0.
    /// </summary>
    int CalculateCostTreatment( Follower lastSelectedFollower )
    {
        float totalCost = 0f;
        int minCost = 0;
        InjuriesManager injuriesManager = new InjuriesManager();
        if (lastSelectedFollower.injuryLevel == 0)
        {
            return 0;
        }

        foreach(Injury sickness in injuriesManager.Injuries){
           
            if (sickness.Name == lastSelectedFollower.injuryType) {
                totalCost = sickness.Cost[lastSelectedFollower.injuryLevel - 1];
                totalCost -= _playerInfo.skillHealing/2f;
                minCost = (int)totalCost;
                break;
            }
        }
        System.Random rand = new System.Random();

        int random = rand.Next(101);
        
        if(minCost < totalCost)
        {
            return random > 50? minCost : minCost + 1;
        }
        
        return (int)totalCost;
    }
    /// <summary>
    /// Returns the Risk percentage for the patient's current level as text, or "0" for a null,
    /// healed or unmatched patient. The Normal-state check sits inside the loop, so "-" is returned
    /// only for an injured patient when the injury list has entries.
    /// </summary>
    string GetRelapseTreatment( Follower lastSelectedFollower )
    {
        int totalSumRelapse = 0;
        
        if (lastSelectedFollower != null)
        {
            if (lastSelectedFollower.injuryLevel > 0)
            {
                foreach(Injury sickness in injuriesManager.Injuries){
                    if (lastSelectedFollower.followerState != FollowerState.Normal)
                    {
                        return "-";
                    }

                    if (sickness.Name == lastSelectedFollower.injuryType)
                    {
                        totalSumRelapse = sickness.Risk[lastSelectedFollower.injuryLevel - 1];  
                        break;
                    }
                }
            }
        }
        
        return totalSumRelapse.ToString();
    }
    /// <summary>
    /// Lays patients out in a grid; here myStartY is the horizontal coordinate and myStartX the
    /// vertical one. Each cell gets a portrait, a doctor marker when linked, a centred family name
    /// and a transparent button that selects the patient.
    /// </summary>
    void DrawPortraits(int portraitWidth, 
                       int portraitHeight, 
                       int mouseOffsetX, 
                       int mouseOffsetY,
                       int totalnumberOfColumns, 
                       int pageWidth,
                       Rect imagePos)
    {
        GUIStyle theHeadline14;
        GUIStyle theHeadline16;
        theHeadline14 = GUIStyleLibrary.Instance.headline14Style;
        theHeadline16 = GUIStyleLibrary.Instance.headline18Style;
        GUIStyle headlineverbig = GUIStyleLibrary.Instance.headline28SerifStyle;
        GUIStyle settingsButtonStyle = GUIStyleLibrary.Instance.portraitButtonTinyStyle;
        
        int horizontalspace = 0;
        // Columns are pageWidth / totalnumberOfColumns apart: with pageWidth 400 and 4 columns the
        // cells start at x = 5, 105, 205 and 305.
        horizontalspace = pageWidth/totalnumberOfColumns;
        
        
        int count = 0;
        int col = 0;
        
        int myStartX = topmargin5;
        int myStartY = marginleft5;
        myStartX += vertPosOffset;
        
        foreach (Follower follower in listofPatients){
            // Column 0 resets x to marginleft5, and each count divisible by the column count after
            // the first moves down a row by a portrait, a headline18 line and topmargin5.
            col = count % totalnumberOfColumns;
            if (col > 0 && count > 0){
                myStartY += horizontalspace ;
            }
            else{
                myStartY = marginleft5;
            }
            
            if (count % totalnumberOfColumns == 0 && count > 0 ){
                myStartX += portraitHeight + (int)theHeadline16.CalcSize(new GUIContent("X")).y + 
                            topmargin5;
            }
            
            Texture portraitToPrint = follower.followerTextureTiny;
            
            GUI.DrawTexture(new Rect(myStartY, 
                                     myStartX,  
                                     portraitToPrint.width,
                                     portraitToPrint.height), portraitToPrint);
            
            //now if this portrait has a doctor.
            
            if(follower.DoctorAssigned != null)
            {
                
                // The marker sits in the portrait's top-right corner: cell x plus portrait width
                // minus icon width.
                GUI.DrawTexture(new Rect(myStartY + portraitWidth - iconDoctorAssigned.width, 
                                         myStartX, iconDoctorAssigned.width, iconDoctorAssigned.height), iconDoctorAssigned);
            }
                
            
            string namePlayer = follower.GetFamilyName();
            // The name is centred under the portrait: half the portrait width minus half the
            // measured text width.
            int textcoordx = myStartY + portraitWidth/2 - (int)theHeadline14.CalcSize(new GUIContent(namePlayer)).x/2;
            int textcoordy = myStartX + portraitHeight + margintop5;
            

            
            GUI.Label(new Rect(textcoordx, 
                               textcoordy,
                               theHeadline14.CalcSize(new GUIContent(namePlayer)).x,
                               theHeadline14.CalcSize(new GUIContent(namePlayer)).y), 
                      new GUIContent(namePlayer),theHeadline14);
            
            
            // The textless button uses the portrait frame style sized to its background, so
            // clicking the portrait selects the patient; the details switch on the next call.
            if (GUI.Button(new Rect(myStartY, 
                                    myStartX, 
                                    settingsButtonStyle.normal.background.width, 
                                    settingsButtonStyle.normal.background.height), string.Empty,
                           settingsButtonStyle))
            {
                
                
                if( GameObject.FindGameObjectWithTag("HUD").audio != null)   
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
                }
                
                lastSelectedPatient = follower;
            }
            count++;
        }
    } 
    
    /// <summary>
    /// Lays doctors out in totalnumberOfColumns columns, each cell a portrait with a text column
    /// beside it: family name, rank, linked patient and a button. Rows are a portrait, a button and
    /// two topmargin5 apart. Portraits are drawn after the text, faded for grayed doctors.
    /// </summary>
    void DrawDoctors(int Yposition ,
                     List<Follower> listDoctors, 
                     int portraitWidth, 
                     int portraitHeight, 
                     int mouseOffsetX, 
                     int mouseOffsetY,
                     int totalnumberOfColumns, 
                     int pageWidth,
                     Rect imagePos)
    {
        GUIStyle theHeadline14 = GUIStyleLibrary.Instance.headline14Style;
        GUIStyle theHeadline16 = GUIStyleLibrary.Instance.headline16Style;
        GUIStyle theHeadline18 = GUIStyleLibrary.Instance.headline18Style;
        GUIStyle headlineverbig = GUIStyleLibrary.Instance.headline28SerifStyle;
        GUIStyle settingsButtonStyle = GUIStyleLibrary.Instance.portraitButtonTinyStyle;
        
        int horizontalspace = 0;
        horizontalspace = pageWidth/totalnumberOfColumns;
        
        int count = 0;
        int col = 0;
        
        int myStartY = Yposition;
        int myStartX = marginleft5;
        myStartY += vertPosOffset;
        
        foreach (Follower doctor in listDoctors){
            col = count % totalnumberOfColumns;
            if (col > 0 && count > 0){
                myStartX += horizontalspace ;
            }
            else{
                myStartX = marginleft5;
            }
            
            if (count % totalnumberOfColumns == 0 && count > 0 ){
                myStartY += portraitHeight + 
                            (int)buttonGUIstyle.fixedHeight + 
                            2 * topmargin5;
            }
            
            // Text starts attribYOffset below the row top and attribXOffset right of the portrait;
            // startYProperties then grows inside each Rect as the lines are placed.
            int startYProperties =  myStartY + attribYOffset;
            int startXProperties = myStartX + portraitWidth + attribXOffset;
            
            string nameDoctor = doctor.followerFamilyName;
            
            
            GUI.Label(new Rect(startXProperties, 
                               startYProperties,
                               theHeadline16.CalcSize(new GUIContent(nameDoctor)).x,
                               theHeadline16.CalcSize(new GUIContent(nameDoctor)).y), 
                      new GUIContent(nameDoctor), theHeadline16);
            
            
            string rankDoctor = doctor.followerRank.ToString().Replace("ManAtArms","Man-At-Arms");
            
            GUI.Label(new Rect(startXProperties,
                               startYProperties += ( marginDoctorInfoY + (int)(theHeadline16.CalcSize(new GUIContent(nameDoctor)).y)),
                               theHeadline14.CalcSize(new GUIContent(rankDoctor)).x,
                               theHeadline14.CalcSize(new GUIContent(rankDoctor)).y), 
                      new GUIContent(rankDoctor), theHeadline14);
            
            // The label reads the doctor's own link, while the button choice below reads the
            // patient side through HasAssignedPatient.
            string textToPrint = doctor.PatientAssigned != null? doctor.PatientAssigned.followerFamilyName : "Not assigned";
            
            // A linked patient gets the doctor icon centred on the line, with the name shifted
            // right by the icon width.
            if (textToPrint == "Not assigned")
            {
                GUI.Label(new Rect(startXProperties,
                                   startYProperties += ( marginDoctorInfoY + (int)(theHeadline14.CalcSize(new GUIContent(textToPrint)).y)),
                                   theHeadline14.CalcSize(new GUIContent(textToPrint)).x,
                                   theHeadline14.CalcSize(new GUIContent(textToPrint)).y), 
                          new GUIContent(textToPrint), theHeadline14);
            }
            else 
            {
                startYProperties += ( marginDoctorInfoY + (int)(theHeadline14.CalcSize(new GUIContent(textToPrint)).y));
                GUI.DrawTexture(new Rect(startXProperties, startYProperties + (int)(theHeadline14.CalcSize(new GUIContent(textToPrint)).y) / 2 - iconDoctorAssigned.height / 2, iconDoctorAssigned.width, iconDoctorAssigned.height), iconDoctorAssigned);
                GUI.Label(new Rect(startXProperties + iconDoctorAssigned.width,
                                   startYProperties,
                                   theHeadline14.CalcSize(new GUIContent(textToPrint)).x,
                                   theHeadline14.CalcSize(new GUIContent(textToPrint)).y), 
                          new GUIContent(textToPrint), theHeadline14);
            }
            
            
            // Grayed doctors have already treated, so their Unassign uses the greyed style and its
            // click is ignored.
            if (IsGreyedOut(doctor))
            {
                
                GUI.Button(new Rect(startXProperties,
                                    startYProperties += ( marginDoctorInfoY + (int)(theHeadline14.CalcSize(new GUIContent(textToPrint)).y)),
                                    buttonGUIstyle.fixedWidth, 
                                    buttonGUIstyle.fixedHeight), "Unassign", buttonGreyedGUIstyle);
            } 
            else if(HasAssignedPatient(doctor)!= null)
            {
                // Unassign appears when some patient's DoctorAssigned has this doctor's family
                // name.
                if (GUI.Button(new Rect(startXProperties,
                                        startYProperties += ( marginDoctorInfoY + (int)(theHeadline14.CalcSize(new GUIContent(textToPrint)).y)),
                                        buttonGUIstyle.fixedWidth, 
                                        buttonGUIstyle.fixedHeight), "Unassign", buttonGUIstyle))
                {
                    
                    if( GameObject.FindGameObjectWithTag("HUD").audio != null)   
                    {
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
                    }
                    // HasAssignedPatient finds the patient through its DoctorAssigned, so the cost
                    // is subtracted and the patient side cleared while that link still exists; the
                    // doctor side is cleared first.
                    doctor.PatientAssigned = null;
                    SubstractCostTreatment(HasAssignedPatient(doctor));
                    UnassignPatient(HasAssignedPatient(doctor));
                    listAssignedDoctors.Remove(doctor);
                    
                }
            }
            else if (listofPatients.Count == 0)
            {
                // With no patients, Assign is shown disabled.
                GUI.Button(new Rect(startXProperties,
                                    startYProperties += ( marginDoctorInfoY + (int)(theHeadline14.CalcSize(new GUIContent(textToPrint)).y)),
                                    buttonGUIstyle.fixedWidth, 
                                    buttonGUIstyle.fixedHeight), "Assign", buttonGreyedGUIstyle);
            }
            else 
            {
                if (GUI.Button(new Rect(startXProperties,
                                        startYProperties += ( marginDoctorInfoY + (int)(theHeadline14.CalcSize(new GUIContent(textToPrint)).y)),
                                        buttonGUIstyle.fixedWidth, 
                                        buttonGUIstyle.fixedHeight), "Assign", buttonGUIstyle))
                {
                    
                    if( GameObject.FindGameObjectWithTag("HUD").audio != null)   
                    {
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
                    }
                    // lastSelectedPatient is set here because OnGUI falls back to the first
                    // patient whenever the list has entries. If it already has a doctor, its cost
                    // is subtracted first so reassigning does not count it twice.
                    if(lastSelectedPatient.DoctorAssigned != null)
                    {
                        SubstractCostTreatment(lastSelectedPatient);   
                    }
                    // Unlinks the patient's previous doctor, unless that doctor is grayed, and
                    // drops it from listAssignedDoctors; the new doctor is then linked on both
                    // sides and the cost added once.
                    Follower matchingDoctor =  RemoveIfThisPacientAssigned(lastSelectedPatient);
                    doctor.PatientAssigned = lastSelectedPatient;
                    
                    if (matchingDoctor != null){
                        listAssignedDoctors.Remove(matchingDoctor);
                    }
                    
                    listAssignedDoctors.Add(doctor);
                    lastSelectedPatient.DoctorAssigned = doctor;
                    AddCostTreatment(lastSelectedPatient);
                }
            }
            
            Texture theToUse = doctor.followerTextureTiny;
            
            
            // Fading runs only while fadeoutAlphaValues and doctorsGrayedOut have the same count,
            // as GrayOutDoctors leaves them; the doctor's index is found by given and family name.
            if (IsGreyedOut(doctor) && fadeoutAlphaValues.Count == doctorsGrayedOut.Count)
            {
                // GUI.color is saved here and restored after the two textures, so only they are
                // tinted.
                Color guicolor = GUI.color;
                int indexToChange = doctorsGrayedOut.FindIndex(s => s.followerGivenName == doctor.followerGivenName && s.followerFamilyName == doctor.followerFamilyName);
                
                // Each call subtracts deltaTime / fadeInTime; once the value reaches 0.5 it is
                // pinned there, so treated doctors stay half transparent.
                fadeoutAlphaValues[indexToChange] -= Mathf.Clamp01(Time.deltaTime / fadeInTime);
                
                if (fadeoutAlphaValues[indexToChange] > 0.5f)
                {
                    GUI.color = new Color(1,1,1,fadeoutAlphaValues[indexToChange]);
                }
                else
                {
                    fadeoutAlphaValues[indexToChange] = 0.5f;
                    GUI.color = new Color(1,1,1,0.5f) ;
                }
                
                GUI.DrawTexture(new Rect(myStartX,
                                         myStartY, 
                                         theToUse.width, 
                                         theToUse.height), theToUse);   
                GUI.DrawTexture(new Rect(myStartX,  
                                         myStartY,
                                         settingsButtonStyle.normal.background.width, 
                                         settingsButtonStyle.normal.background.height), 
                                settingsButtonStyle.normal.background);
                
                GUI.color = guicolor;
            }
            else
            {
                GUI.DrawTexture(new Rect(myStartX,  
                                         myStartY,
                                         theToUse.width, 
                                         theToUse.height), theToUse);   
                GUI.DrawTexture(new Rect(myStartX,  
                                         myStartY,
                                         settingsButtonStyle.normal.background.width, 
                                         settingsButtonStyle.normal.background.height), 
                                settingsButtonStyle.normal.background);
            }
            count++;
        }   
    }
    /// <summary>
    /// Finds the first doctor whose PatientAssigned is this patient. A doctor not grayed is
    /// unlinked and returned; a grayed one stays linked and null is returned, as when no doctor
    /// matches.
    /// </summary>
    Follower RemoveIfThisPacientAssigned(Follower lastSelectedPacient)
    {   
        foreach(Follower doctor in doctors)
        {
            if(doctor.PatientAssigned == lastSelectedPacient)
            {
                if(!doctorsGrayedOut.Contains(doctor) )
                {
                    doctor.PatientAssigned = null;                
                    return doctor;
                }
                return null;
            }
        }
        return null;
    }
   
    /// <summary>
    /// Matches by given and family name rather than reference because actualPlayer is a new object
    /// on every OnGUI call; a reference check would not find the player among doctors grayed in an
    /// earlier call.
    /// </summary>
    bool IsGreyedOut(Follower doctor)
    {
        if(doctorsGrayedOut != null)
        {
            foreach(Follower doctorGreyedOut in doctorsGrayedOut)
            {
                if( doctorGreyedOut.followerFamilyName  == doctor.followerFamilyName &&
                   doctorGreyedOut.followerGivenName == doctor.followerGivenName)
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Clears DoctorAssigned on the patient that is this exact object, stopping at the first match;
    /// null does nothing.
    /// </summary>
    void UnassignPatient(Follower assignedPatient)
    {
        if(assignedPatient != null)
        {
            foreach(Follower patient in listofPatients)
            {
                if(patient.DoctorAssigned != null && patient == assignedPatient )
                {
                    patient.DoctorAssigned = null;
                    return;
                }
            }
        }
    }
    
    /// <summary>
    /// Returns the first patient whose linked doctor has this doctor's family name, or null;
    /// matching by name lets the recreated player Follower still find its patient.
    /// </summary>
    Follower HasAssignedPatient(Follower doctor)
    {
        if (doctor != null)
        {
            foreach(Follower patient in listofPatients)
            {
                if(patient.DoctorAssigned != null && patient.DoctorAssigned.followerFamilyName == doctor.followerFamilyName )
                {
                    return patient;
                }
            }
        }
        return null;
    }
    
    /// <summary>
    /// Same search as HasAssignedPatient, returning the patient's family name or "Not assigned".
    /// </summary>
    string GetAssignedPatient(Follower doctor)
    {
        if (doctor != null)
        {
            foreach(Follower patient in listofPatients)
            {
                if(patient.DoctorAssigned != null && patient.DoctorAssigned.followerFamilyName == doctor.followerFamilyName )
                {
                  return patient.followerFamilyName;
                }
            }
        }
        return "Not assigned";
    }
    
    /// <summary>
    /// Keeps party order; OnGUI adds the player and then reverses the list.
    /// </summary>
    List<Follower> GetDoctorForTreatment(List<Follower> partySelectionList)
    {
        List<Follower> doctors = new List<Follower>();
        foreach (Follower follower in partySelectionList) 
        {
            if(follower.followerType == FollowerType.Doctor && follower.injuryLevel == 0 && follower.followerState == FollowerState.Normal)
            {
                doctors.Add(follower);
            }
        }
        
        return doctors;
    }
    
    
    /// <summary>
    /// Returns the followers of the given type in the order they appear.
    /// </summary>
    List<Follower> Gettype(List<Follower> partySelectionList, FollowerType followerType)
    {
        List<Follower> listFollowers = new List<Follower>();
        foreach (Follower follower in partySelectionList) 
        {
            if(follower.followerType == followerType )
            {
                listFollowers.Add(follower);
            }
        }
        
        return listFollowers;
    }
}
