/*
 * Draws a two-page dialog for choosing a campaign and game settings before play starts, using
 * Unity's immediate-mode GUI. Awake and Start gather shared scene objects and copy layout values
 * and textures from the DialogGUI and GUIStyleLibrary singletons. OnGUI then rebuilds the whole
 * screen every GUI event: the left page holds the campaign buttons and Back, and the right page
 * holds the difficulty text, the Iron Man toggle and Begin. The chosen campaign, difficulty and
 * Iron Man flag live in fields across frames and are handed to GamePlay or OptionsMenu when Begin
 * is pressed or a difficulty change is confirmed. InitializeCampaignSelection is meant to run
 * before the screen is shown so the stored difficulty index matches the loaded configuration.
 */
using System ;
using System.Collections.Generic ;
using UnityEngine ;
using JsonFx.Json ;

public class CampaignSelectionGUI : DialogGUI
{
    /// <summary>
    /// Shared dialog component, found by object name in Awake; Start copies its skin, trims and
    /// layout ratios so this dialog looks the same.
    /// </summary>
    private DialogGUI dialogui ;
    private List<DisplayComponent> displaycomponents ;
    private Tooltips tooltipsbase ;
    private GUIStyleLibrary guiStyleLibrary ;
    private AudioClip soundButtonTap ;
    private AudioClip soundButtonPromote ;
    private string tooltiptext ;
    public bool ironMan = false ;
    /// <summary>
    /// Four difficulty entries, filled in Awake in the order easy, normal, difficult, insane.
    /// </summary>
    private List<GUIContent> comboBoxListDifficulty ;
    private ComboBox comboBoxControlDifficulty ;
    private GUIStyle textStyle ;
    /// <summary>
    /// Difficulty index this screen holds; OnGUI compares it with OptionsMenu's index to decide
    /// whether to apply a new difficulty.
    /// </summary>
    private int selectedDifficultyIndex ;
    private int dropdownOffset ;
    private int dropdownWidth ;
    /// <summary>
    /// Public fields are serialized by Unity, so these vertical spacings can be tuned in the
    /// Inspector.
    /// </summary>
    public int offsetYValue ;
    public int offsetLeftSideY ;
    public int offsetBetweenY ;

    /// <summary>
    /// 0 means Hispaniola and 1 means Yucatan; Begin maps these values to campaign names.
    /// </summary>
    private int selectedCampaign ;
    /// <summary>
    /// Per-dialog style copies whose states OnGUI swaps each frame to show which campaign is
    /// selected.
    /// </summary>
    private GUIStyle hispaniolaButtonStyle ;
    private GUIStyle yucatanButtonStyle ;

    /// <summary>
    /// Set in a frame where the difficulty combo button was clicked; the next OnGUI pass then
    /// checks whether the difficulty must be applied.
    /// </summary>
    private bool checkIfnewDifficulty ;
    /// <summary>
    /// Language the cached Iron Man description was built for; a change forces it to be rebuilt.
    /// </summary>
    private LanguagesSupported currentlanguage ;
    private string difficultyDescription ;
    private int prevselectedDifficultyIndex ;
    private string ironManDescription ;
    /// <summary>
    /// Needed because currentlanguage starts at the enum's default value, which may already equal
    /// the active language and would otherwise skip the first parse.
    /// </summary>
    private bool firstTimeParsingIronMan = true ;

    /// <summary>
    /// Awake runs before Start, so the DialogGUI and GUIDrawer references found here are ready when
    /// Start copies values from them.
    /// </summary>
    void Awake ()
    {
        tooltipsaved = string.Empty ;

        scrollviewposition = Vector2.zero ;

        displaycomponents = new List<DisplayComponent> () ;

        dialogui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>() ;
        guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>() ;

        // The combo box and its entries are built here, but the combo box itself is not drawn
        // anywhere in this class.
        comboBoxControlDifficulty = new ComboBox () ;
        comboBoxListDifficulty = new List<GUIContent>() ;
        comboBoxListDifficulty.Add(new GUIContent("Colombo Easy")) ;
        comboBoxListDifficulty.Add(new GUIContent("Cortes Normal")) ;
        comboBoxListDifficulty.Add(new GUIContent("Pizarro Difficult")) ;
        comboBoxListDifficulty.Add(new GUIContent("Aguirre Insane")) ;
    }

    // Use this for initialization
    void Start ()
    {
        tooltipsbase = new Tooltips () ;
        tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem> () ;
        guiStyleLibrary = GUIStyleLibrary.Instance ;
        // Everything copied from dialogui below makes this screen share the same button style,
        // trims, sizes and skin as the shared dialog.
        buttonGUIstyle = dialogui.buttonGUIstyle ;

        // Prefers the object tagged MainCamera and falls back to an object named "Camera" when
        // none is tagged.
        if (GameObject.FindGameObjectWithTag("MainCamera") != null)
        {
            camera = GameObject.FindGameObjectWithTag("MainCamera") ;
        } else
        {
            camera = GameObject.Find("Camera") ;
        }

        soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick ;
        soundButtonTap = GUIStyleLibrary.Instance.soundButtonTap ;

        trimBottomMiddle = dialogui.trimBottomMiddle ;
        trimBottomLeft = dialogui.trimBottomLeft ;
        trimBottomRight = dialogui.trimBottomRight ;
        trimTopMiddle = dialogui.trimTopMiddle ;
        trimTopLeft = dialogui.trimTopLeft ;
        trimTopRight = dialogui.trimTopRight ;

        heightpercentage = dialogui.heightpercentage ;
        heightfromtop = dialogui.heightfromtop ;
        texturesize = dialogui.texturesize ;
        centertexturesize = dialogui.centertexturesize ;

        ratioHeight = dialogui.ratioHeight ;
        ratioWidth = dialogui.ratioWidth ;

        guiSkin = dialogui.guiSkin ;

        textStyle = GUIStyleLibrary.Instance.headline18Style ;

        // Horizontal space reserved for the dropdown: its background width plus ten left margins,
        // e.g. width 150 and marginleft5 5 give 200.
        dropdownOffset = GUIStyleLibrary .Instance.dropdownListMiddleStyle.normal.background.width + 10*marginleft5 ;
        dropdownWidth = GUIStyleLibrary.Instance.dropdownListMiddleStyle.normal.background.width ;

        // New GUIStyle objects built from the English styles, so OnGUI can reassign their normal,
        // active and hover states without replacing the library's style objects.
        hispaniolaButtonStyle = new GUIStyle(GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN) ;
        yucatanButtonStyle = new GUIStyle(GUIStyleLibrary.Instance.buttonCampaignYucatan_EN) ;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Runs for every GUI event, so layout, button handling and state changes all happen here;
    /// localheight acts as a running y cursor within each page group.
    /// </summary>
    void OnGUI()
    {
        int localheight = 0 ;

        GUI.depth = 10 ;
        // Reset each pass so a tooltip only shows while something sets it during this same pass.
        tooltiptext = string.Empty ;

        // PlayerInfo is looked up lazily on the first GUI pass and then kept.
        if (_playerInfo == null)
        {
            _playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>() ;
        }

        GUI.skin = dialogui.guiSkin ;

        // DisplayWindow draws the window frame and returns its size, which drives every position
        // below.
        Vector2 windowSize = guidrawer.DisplayWindow (true) ;

        int width = (int)windowSize.x ;
        int height = (int)windowSize.y ;

        int x = Screen.width / 2 - width / 2 + marginleft5;
        int y = (int)(Screen.height * heightfromtop) + texturesize - margintop5;

        // Each page takes half the window width, e.g. an 800 px window gives 400 px pages; the
        // right page group starts at this width plus rightPageLeftOffset.
        int localLeftPageWidth = width/2 ;

        int localPageHeight = height ;

        GUI.BeginGroup(new Rect(0, 0, localLeftPageWidth, localPageHeight));

        GUIContent campaignContent = new GUIContent(LanguageHandler.Instance.ShowTranslation("Campaign", LanguagesSupported.en, false)) ;
        GUI.Label(new Rect(marginleft5, margintop5, GUIStyleLibrary.Instance.headline28Style.CalcSize(campaignContent).x, GUIStyleLibrary.Instance.headline28Style.CalcSize(campaignContent).y), campaignContent, GUIStyleLibrary.Instance.headline28Style) ;

        // Trim line sits just under the heading, at heading height plus the top margin.
        DrawTrimLine(localLeftPageWidth,(int)GUIStyleLibrary.Instance.headline28Style.CalcSize(campaignContent).y + margintop5, DialogGUI.TrimBarDirection.Up,5) ;

        // Moves the cursor below the heading and trim line, plus the Inspector-tunable
        // offsetLeftSideY.
        localheight += (int)GUIStyleLibrary.Instance.headline28Style.CalcSize(campaignContent).y + trimBottomMiddle.height + offsetLeftSideY ;

        // The selected campaign uses its active (pressed) look for all three states so it stays
        // highlighted; the unselected one uses the library's normal, active and hover looks.
        // English, Spanish and German have their own textures and any other language falls back to
        // English.
        if (selectedCampaign == 0)
        {
            if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.en)
            {
                hispaniolaButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN.active ;
                hispaniolaButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN.active ;
                hispaniolaButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN.active ;
            } else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.es)
            {
                hispaniolaButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignHispaniola_ES.active ;
                hispaniolaButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignHispaniola_ES.active ;
                hispaniolaButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignHispaniola_ES.active ;
            } else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.de)
            {
                hispaniolaButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignHispaniola_DE.active ;
                hispaniolaButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignHispaniola_DE.active ;
                hispaniolaButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignHispaniola_DE.active ;
            } else
            {
                hispaniolaButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN.active ;
                hispaniolaButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN.active ;
                hispaniolaButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN.active ;
            }

        } else
        {
            if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.en)
            {
                hispaniolaButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN.normal ;
                hispaniolaButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN.active ;
                hispaniolaButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN.hover ;

            } else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.es)
            {
                hispaniolaButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignHispaniola_ES.normal ;
                hispaniolaButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignHispaniola_ES.active ;
                hispaniolaButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignHispaniola_ES.hover ;
            } else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.de)
            {
                hispaniolaButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignHispaniola_DE.normal ;
                hispaniolaButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignHispaniola_DE.active ;
                hispaniolaButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignHispaniola_DE.hover ;
            } else
            {
                hispaniolaButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN.normal ;
                hispaniolaButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN.active ;
                hispaniolaButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignHispaniola_EN.hover ;
            }
        }

        // Centres the button within the left page minus the right offset and margin, using integer
        // division, e.g. (400 − 20 − 5)/2 = 187, minus 100 for a 200 px texture gives x = 87.
        // Width and height come from the current normal background texture.
        Rect hispaniolaButtonRect = new Rect(((localLeftPageWidth - rightPageLeftOffset - marginleft5)/2 -hispaniolaButtonStyle.normal.background.width/2), localheight,hispaniolaButtonStyle.normal.background.width, hispaniolaButtonStyle.normal.background.height) ;

        // An empty GUIContent is passed because the texture carries the button's label.
        if (GUI.Button(hispaniolaButtonRect , new GUIContent() , hispaniolaButtonStyle))
        {
            // The click sound only plays when the HUD object has an AudioSource.
            if (GameObject.FindGameObjectWithTag("HUD").audio!=null)
            {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick) ;
            }
            selectedCampaign = 0 ;
        }

        // Yucatan goes directly below Hispaniola, separated by offsetBetweenY.
        localheight = (int)hispaniolaButtonRect.yMax+offsetBetweenY ;

        // While Yucatan is locked, the button shows the language's locked texture in every state
        // and its click result is ignored, so pressing it changes nothing.
        if (!GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().isYucatanUnlocked)
        {
            if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.en)
            {
                yucatanButtonStyle.normal.background = (Texture2D)GUIStyleLibrary.Instance.yucatanLocked_EN ;
            } else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.es)
            {
                yucatanButtonStyle.normal.background = (Texture2D)GUIStyleLibrary.Instance.yucatanLocked_ES ;
            } else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.de)
            {
                yucatanButtonStyle.normal.background = (Texture2D)GUIStyleLibrary.Instance.yucatanLocked_DE ;
            } else
            {
                yucatanButtonStyle.normal.background = (Texture2D)GUIStyleLibrary.Instance.yucatanLocked_EN ;
            }

            yucatanButtonStyle.active.background = yucatanButtonStyle.normal.background ;
            yucatanButtonStyle.hover.background = yucatanButtonStyle.normal.background ;

            // Shares Hispaniola's left edge so both campaign buttons form one column.
            Rect yucatanLockedButtonRect = new Rect(hispaniolaButtonRect.xMin, localheight, (float)yucatanButtonStyle.normal.background.width, (float)yucatanButtonStyle.normal.background.height) ;

            GUI.Button(yucatanLockedButtonRect , new GUIContent() , yucatanButtonStyle);
        } else
        {
            // Same selected/unselected state swap as for Hispaniola, applied to the unlocked
            // Yucatan button.
            if (selectedCampaign == 1)
            {
                if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.en)
                {
                    yucatanButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignYucatan_EN.active ;
                    yucatanButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignYucatan_EN.active ;
                    yucatanButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignYucatan_EN.active ;
                } else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.es)
                {
                    yucatanButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignYucatan_ES.active ;
                    yucatanButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignYucatan_ES.active ;
                    yucatanButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignYucatan_ES.active ;
                } else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.de)
                {
                    yucatanButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignYucatan_DE.active ;
                    yucatanButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignYucatan_DE.active ;
                    yucatanButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignYucatan_DE.active ;
                } else
                {
                    yucatanButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignYucatan_EN.active ;
                    yucatanButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignYucatan_EN.active ;
                    yucatanButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignYucatan_EN.active ;
                }

            } else
            {
                if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.en)
                {
                    yucatanButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignYucatan_EN.normal ;
                    yucatanButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignYucatan_EN.active ;
                    yucatanButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignYucatan_EN.hover ;
                } else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.es)
                {
                    yucatanButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignYucatan_ES.normal ;
                    yucatanButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignYucatan_ES.active ;
                    yucatanButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignYucatan_ES.hover ;
                } else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().CurrentLanguage == LanguagesSupported.de)
                {
                    yucatanButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignYucatan_DE.normal ;
                    yucatanButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignYucatan_DE.active ;
                    yucatanButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignYucatan_DE.hover ;
                } else
                {
                    yucatanButtonStyle.normal = GUIStyleLibrary.Instance.buttonCampaignYucatan_EN.normal ;
                    yucatanButtonStyle.active = GUIStyleLibrary.Instance.buttonCampaignYucatan_EN.active ;
                    yucatanButtonStyle.hover = GUIStyleLibrary.Instance.buttonCampaignYucatan_EN.hover ;
                }
            }

            Rect yucatanItemButtonRect = new Rect(hispaniolaButtonRect.xMin, localheight, yucatanButtonStyle.normal.background.width, yucatanButtonStyle.normal.background.height) ;

            if (GUI.Button(yucatanItemButtonRect , new GUIContent() , yucatanButtonStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio!=null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick) ;
                }
                selectedCampaign =1 ;
            }
        }

        // Bottom trim line marks the top of the info bar that holds the Back button.
        DrawTrimLine(localLeftPageWidth,localPageHeight - bottomInfoBar, DialogGUI.TrimBarDirection.Down,5) ;

        // && binds tighter than ||, so this is (Escape key down) or (Back clicked); when Escape is
        // down, the Back button is not drawn in that pass because of short-circuiting. The button
        // is centred in the bar, e.g. page 600, bar 60, button 40 gives y = 600 − 60 + 30 − 20 =
        // 550.
        if ((Event.current.type==EventType.KeyDown)&&(Event.current.keyCode==KeyCode.Escape) || GUI.Button(new Rect(marginleft5, localPageHeight - bottomInfoBar + bottomInfoBar/2 - buttonGUIstyle.fixedHeight/2, buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight), LanguageHandler.Instance.ShowTranslation("Back" , LanguagesSupported.en, false) ,buttonGUIstyle) )
        {
            if (GameObject.FindGameObjectWithTag("HUD").audio!=null)
            {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick) ;
            }
            GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu, 0.0f, false) ;
        }

        // Hovering the bottom bar clears any tooltip text.
        if (new Rect(0,localPageHeight - bottomInfoBar,(int)localLeftPageWidth,bottomInfoBar).Contains(Event.current.mousePosition))
        {
            tooltiptext = string.Empty ;
        }

        GUI.EndGroup() ;

        // Right page group: starts past the left page plus rightPageLeftOffset and is 30 px wider
        // than the left page.
        GUI.BeginGroup (new Rect(localLeftPageWidth + rightPageLeftOffset , 0, localLeftPageWidth+30, localPageHeight));

        localheight = 0 ;

        GUIContent settingsContent = new GUIContent(LanguageHandler.Instance.ShowTranslation("Settings", LanguagesSupported.en, false)) ;
        GUI.Label(new Rect(marginleft5, margintop5, GUIStyleLibrary.Instance.headline28Style.CalcSize(settingsContent).x, GUIStyleLibrary.Instance.headline28Style.CalcSize(settingsContent).y), settingsContent, GUIStyleLibrary.Instance.headline28Style) ;

        DrawTrimLine(localLeftPageWidth,(int)GUIStyleLibrary.Instance.headline28Style.CalcSize(settingsContent).y + margintop5, DialogGUI.TrimBarDirection.Up,5) ;

        // The cursor moves past the heading, the trim and four top margins before the difficulty
        // line.
        localheight +=  (int)GUIStyleLibrary.Instance.headline28Style.CalcSize(settingsContent).y + 4*margintop5 + trimBottomMiddle.height;

        string difficultyContent = string .Empty;

        // A custom difficulty shows as "Custom - <preset>", otherwise the translated preset name
        // alone.
        if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().isCustom)
        {
            difficultyContent=LanguageHandler.Instance.ShowTranslation("Custom" , LanguagesSupported.en,false) + " - " + LanguageHandler.Instance.ShowTranslation (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().selectedDifficultyPreset,LanguagesSupported.en,false) ;
        } else
        {
            difficultyContent=LanguageHandler.Instance.ShowTranslation (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().selectedDifficultyPreset,LanguagesSupported.en,false) ;
        }

        GUIContent difficulty = new GUIContent(LanguageHandler.Instance.ShowTranslation("Difficulty", LanguagesSupported.en, false) + ": " + difficultyContent) ;
        Rect diffcRect = new Rect(2 * marginleft5, localheight, textStyle.CalcSize(difficulty).x, textStyle.CalcSize(difficulty).y) ;

        GUI.Label(diffcRect, difficulty, textStyle) ;

        localheight += (int)textStyle.CalcSize(difficulty).y + 4 * margintop5;

        int ilinecount = 0 ;

        // The description is chosen by substring match on the preset name: "Colombo" or "Colón"
        // picks the Colombo text, then Pizarro, then Aguirre, and anything else, including the
        // normal preset, gets the Cortes text. This text is rebuilt every pass, unlike the cached
        // Iron Man text.
        if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().selectedDifficultyPreset.Contains("Colombo") || GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().selectedDifficultyPreset.Contains("Colón"))        {
            // ParseText receives the text, the 14 pt style, a left offset of four margins and the
            // page width minus the right offset and margin, and also returns a line count through
            // ilinecount.
            difficultyDescription = ParseText(LanguageHandler.Instance.ShowTranslation("descrDifficultyCristoforoColombo", LanguagesSupported.en, false), GUIStyleLibrary.Instance.headline14Style, 4*marginleft5, localLeftPageWidth - rightPageLeftOffset - marginleft5, out ilinecount) ;
        } else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().selectedDifficultyPreset.Contains("Pizarro"))        {
            difficultyDescription = ParseText(LanguageHandler.Instance.ShowTranslation("descrDifficultyPizarro", LanguagesSupported.en, false), GUIStyleLibrary.Instance.headline14Style, 4*marginleft5, localLeftPageWidth - rightPageLeftOffset - marginleft5, out ilinecount) ;
        } else if (GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().selectedDifficultyPreset.Contains("Aguirre"))        {
            difficultyDescription = ParseText(LanguageHandler.Instance.ShowTranslation("descrDifficultyAguirre", LanguagesSupported.en, false), GUIStyleLibrary.Instance.headline14Style, 4*marginleft5, localLeftPageWidth - rightPageLeftOffset - marginleft5, out ilinecount) ;
        } else
        {
            difficultyDescription = ParseText(LanguageHandler.Instance.ShowTranslation("descrDifficultyCortes", LanguagesSupported.en, false), GUIStyleLibrary.Instance.headline14Style, 4*marginleft5, localLeftPageWidth - rightPageLeftOffset - marginleft5, out ilinecount) ;
        }

        GUI.Label(new Rect(4*marginleft5, localheight, GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(difficultyDescription)).x, GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(difficultyDescription)).y), difficultyDescription, GUIStyleLibrary.Instance.headline14Style) ;

        int firstYpos = (int)diffcRect.yMin+comboBoxListDifficulty.Count*GUIStyleLibrary.Instance.dropdownListBottomStyle.normal.background.height;

        // Runs one pass after the combo button was clicked. Because && binds tighter than ||, the
        // difficulty is applied when (a combo selection was made while a custom difficulty is
        // active) or when this screen's index differs from OptionsMenu's.
        if (checkIfnewDifficulty)
        {
            if (comboBoxControlDifficulty.HasSelectedSomething && GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().isCustom || selectedDifficultyIndex != GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().selectedDifficultyIndex)
            {
                Debug.LogWarning("Applying new difficulty!:" + selectedDifficultyIndex) ;
                // The selection flag and custom mode are cleared first, then the index is stored,
                // defaults and the preset string are updated, and the configuration file is saved
                // last.
                comboBoxControlDifficulty.HasSelectedSomething = false ;
                GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().isCustom = false ;
                GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().selectedDifficultyIndex = selectedDifficultyIndex ;
                GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().SetDefaultDifficulty() ;
                GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().UpdateDifficultyPresetString() ;
                GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().SaveINIConfigFile() ;
            }
        }

        // Records this pass's combo click so the check above runs on the next pass.
        if (comboBoxControlDifficulty.IsClickedComboButton)
        {
            checkIfnewDifficulty = true ;
        } else
        {
            checkIfnewDifficulty = false ;
        }

        // Moves a fixed 90 px below the top of the description text before the next trim line.
        localheight += 90 ;

        DrawTrimLine(localLeftPageWidth,localheight, DialogGUI.TrimBarDirection.Up,5) ;

        localheight += trimBottomMiddle.height + 3*margintop5 ;

        string ironManText = LanguageHandler.Instance.ShowTranslation("Iron Man" , LanguagesSupported.en,false) ;
        Rect ironmanRect = new Rect(2*marginleft5 , localheight, textStyle.CalcSize(new GUIContent(ironManText)).x, textStyle.CalcSize(new GUIContent(ironManText)).y) ;

        GUI.Label(ironmanRect , ironManText, textStyle) ;

        // The toggle's rectangle is sized from the on-texture in both branches; only the style
        // differs. It is right-aligned on the page and vertically centred on the label, e.g.
        // localheight 200, toggle height 40, text height 22 gives y = 200 − 20 + 11 = 191.
        // Clicking flips ironMan, which is later passed to GamePlay by Begin.
        if (ironMan)
        {
            if (GUI.Button (new Rect((localLeftPageWidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width) , localheight - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height/2 + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ironManText)).y/2, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height) , new GUIContent() ,GUIStyleLibrary.Instance.toggleOnStyle))
            {
                ironMan = !ironMan ;
            }
        } else
        {
            if (GUI.Button (new Rect((localLeftPageWidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width) , localheight - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height/2 + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ironManText)).y/2, GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height) ,new GUIContent() ,GUIStyleLibrary.Instance.toggleOffStyle))
            {
                ironMan = !ironMan ;
            }
        }

        localheight = (int)ironmanRect.yMax + 4*margintop5 ;

        // The Iron Man description is parsed only on the first pass or after the language changes,
        // and the result is kept in ironManDescription.
        if (currentlanguage != OptionsMenu.Instance.CurrentLanguage || firstTimeParsingIronMan)
        {
            ironManDescription = ParseText(LanguageHandler.Instance.ShowTranslation("ironmanDescr" , LanguagesSupported.en, false),GUIStyleLibrary.Instance.headline14Style ,4*marginleft5,localLeftPageWidth - rightPageLeftOffset - marginleft5,out ilinecount) ;
            currentlanguage = OptionsMenu.Instance.CurrentLanguage ;

            if (firstTimeParsingIronMan)
            {
                firstTimeParsingIronMan = false ;
            }
        }

        GUI.Label(new Rect(4*marginleft5 , localheight, GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(ironManDescription)).x, GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(ironManDescription)).y), ironManDescription , GUIStyleLibrary.Instance.headline14Style);

        DrawTrimLine(localLeftPageWidth, localPageHeight - bottomInfoBar, DialogGUI.TrimBarDirection.Down,5) ;

        // Begin is right-aligned in the bottom bar and centred vertically like Back.
        if (GUI.Button(new Rect(localLeftPageWidth - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5, localPageHeight - bottomInfoBar + bottomInfoBar/2 - buttonGUIstyle.fixedHeight/2, buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight),LanguageHandler.Instance.ShowTranslation("Begin" , LanguagesSupported.en, false),buttonGUIstyle))
        {
            if (GameObject.FindGameObjectWithTag("HUD").audio!=null)
            {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick) ;
            }

            // Only 0 and 1 set a campaign name; any other value leaves GamePlay's current campaign
            // unchanged.
            switch (selectedCampaign)
            {
                case 0:
                    GamePlay.instance.CurrentCampaign = "Hispaniola" ;
                    break ;
                case 1:
                    GamePlay.instance.CurrentCampaign = "Yucatan" ;
                    break ;
            }
            GamePlay.instance.isIronMan = ironMan ;

            GamePlay.instance.SwitchGUIState(GamePlay.MenuState.CharacterCreation, 0.0f, false) ;
        }

        // Closes the right-page settings group opened for the settings page.
        GUI.EndGroup() ;

        GUI.EndGroup() ;

        GUI.EndGroup() ;

        // tooltiptext is always empty at this point, since it is only ever cleared during this
        // pass.
        DrawTooltip (tooltiptext) ;

        // The built-in GUI.tooltip is read only during Repaint. Tooltips starting with "Choice"
        // are saved but not drawn here. Input.mousePosition has its origin at the bottom left, so
        // y is flipped, e.g. a mouse at (100, 200) on a 768 px screen puts the label at (110,
        // 578); the 30000 px width keeps long text on one line.
        if (Event.current.type == EventType.Repaint)
        {
            if (GUI.tooltip != null && !GUI.tooltip.Equals(string.Empty))
            {
                if (!GUI.tooltip.StartsWith("Choice"))
                {
                    GUI.Label(new Rect(Input.mousePosition.x+10.0f , Screen.height- Input.mousePosition.y+10.0f,30000.0f,100.0f) ,new GUIContent(GUI.tooltip)) ;
                }
                // The current tooltip is saved in both branches, including when it is empty.
                tooltipsaved = GUI.tooltip ;
            } else
            {
                tooltipsaved = GUI.tooltip ;
            }
        }
    }

    /// <summary>
    /// Loads the configuration and copies its difficulty index, so the comparison in OnGUI starts
    /// equal and nothing is applied until the index changes.
    /// </summary>
    public void InitializeCampaignSelection()
    {
        GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().LoadingINIConfigFile() ;

        selectedDifficultyIndex = GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<OptionsMenu>().selectedDifficultyIndex ;

    }
}
