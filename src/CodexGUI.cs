/*
 * Draws a two-page codex screen with Unity's immediate-mode GUI, and below it a reusable dropdown
 * control. CodexGUI copies its skin, styles, trim textures and layout values from the scene's
 * DialogGUI in Awake and Start. Each Update lazily loads the map of entry names to text through
 * EventInfoParser, until CloseLog clears the loaded flag and returns to the title menu. OnGUI
 * lists entry names on the left page, records in PlayerPrefs each entry the player opens so its
 * toggle icon shows as on, and renders the selected entry's parsed text on the right page.
 * ComboBox keeps its own open state and selection, while two static fields shared by every
 * instance let opening one dropdown close another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Fills the style and layout fields it inherits from DialogGUI by copying them from the DialogGUI
/// object in the scene, so the codex matches the dialog screen.
/// </summary>
public class CodexGUI : DialogGUI
{
    /// <summary>
    /// The scene's DialogGUI, found by name in Awake; Awake and Start read styles, textures and
    /// layout values from it, so that object must exist and be active when Awake runs.
    /// </summary>
    private DialogGUI dialogui;

    private List<DisplayComponent> displaycomponents;

    private Tooltips tooltipsbase;

    private GUIStyleLibrary guiStyleLibrary;

    private AudioClip soundButtonTap;
    private AudioClip soundButtonPromote;
    private string tooltiptext;

    /// <summary>
    /// Maps each codex entry name to its body text; the sorted keys give the order of the left-page
    /// list. OpenCodexAndInitialize replaces the whole map.
    /// </summary>
    private SortedDictionary<string, string> codexEntries;

    /// <summary>
    /// Set to whichever CodexGUI ran Awake last, without any check for an earlier instance.
    /// </summary>
    public static CodexGUI instance;

    /// <summary>
    /// Makes OpenCodexAndInitialize read the codex file once per opening; CloseLog resets it so the
    /// next opening reloads.
    /// </summary>
    bool loaded = false;
    /// <summary>
    /// Name of the entry shown on the right page; empty means none and hides the right-page text.
    /// When not empty it must be a key of codexEntries, because OnGUI indexes the dictionary with
    /// it.
    /// </summary>
    private string selectedCodexEntry = string.Empty;
    /// <summary>
    /// Scroll offset of the right-page text; the left list uses the inherited scrollviewposition
    /// instead.
    /// </summary>
    private Vector2 scrollviewposition1;

    private GUIStyle datetyle;

    private bool setScrollBottom;

    private List<Message> listPlayerMessages;

    Vector2 scrollviewpositionPlayerMess;

    string explanatoryTextParsed;
    /// <summary>
    /// Scroll content height. OnGUI first computes it for the left list, then overwrites it with
    /// the right page's text height when an entry is selected, so between frames it may hold the
    /// right page's value.
    /// </summary>
    int theightCodex;

    public List<Message> ListPlayerMessages
    {
        get
        {
            return this.listPlayerMessages;
        }
        set
        {
            this.listPlayerMessages = value;
        }
    }

    // Use this for initialization
    void Awake()
    {
        tooltipsaved = string.Empty;
        // Assigned before any lookup below, so the static points here even if a later Find throws.
        instance= this;
        scrollviewposition = Vector2.zero;
        listPlayerMessages = new List<Message>();
        displaycomponents = new List<DisplayComponent>();
        // If either named object is missing or inactive, Find returns null and the GetComponent
        // call throws.
        dialogui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
        guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();

        lightCounter = 0;

        codexEntries = new SortedDictionary<string, string>();

        // The date style refers to the shared library style itself, not a copy.
        datetyle = GUIStyleLibrary.Instance.headline24Style;
        descripstyle = dialogui.descripstyle;
        dialogstyle = dialogui.dialogstyle;
        playerdialogstyle = dialogui.playerdialogstyle;
        choicestyle = dialogui.choicestyle;


        // Each new GUIStyle(source) makes a separate copy, so changing fontStyle or colour below
        // leaves DialogGUI's own styles untouched.
        descripstyleitalics = new GUIStyle(descripstyle);
        descripstylebold = new GUIStyle(dialogui.descripstyle);
        descripstyleitalics.fontStyle = FontStyle.Italic;
        descripstylebold.fontStyle = FontStyle.Bold;

        dialogstyleitalics = new GUIStyle(dialogstyle);
        dialogstylebold = new GUIStyle(dialogstyle);
        dialogstyleitalics.fontStyle = FontStyle.Italic;
        dialogstylebold.fontStyle = FontStyle.Bold;

        playerdialogstyleitalics = new GUIStyle(dialogui.playerdialogstyle);
        playerdialogstylebold = new GUIStyle(dialogui.playerdialogstyle);
        playerdialogstyleitalics.fontStyle = FontStyle.Italic;
        playerdialogstylebold.fontStyle = FontStyle.Bold;

        choicestyleitalics = new GUIStyle(dialogui.choicestyle);
        choicestylebold = new GUIStyle(dialogui.choicestyle);
        choicestyleitalics.fontStyle = FontStyle.Italic;
        choicestylebold.fontStyle = FontStyle.Bold;

        // A choice-style copy tinted with DialogGUI's chance colour.
        choicestylecolor = new GUIStyle(dialogui.choicestyle);
        choicestylecolor.name = "Choicestylecolor";
        choicestylecolor.normal.textColor = dialogui.choiceprocchancecolor;

        choicestyleitalics.name = "Choicestyleitalics";
        choicestylebold.name = "Choicestylebold";

        // The three selected variants take DialogGUI's selected colour. The italic and bold ones
        // copy the already-modified italic and bold styles, so they keep that font style as well.
        choicestyleselected = new GUIStyle(dialogui.choicestyle);
        choicestyleselected.normal.textColor = dialogui.selectedchoicecolor;
        choicestyleselected.name = "Choicestyleselected";

        choicestyleitalicsselected = new GUIStyle(choicestyleitalics);
        choicestyleitalicsselected.normal.textColor = dialogui.selectedchoicecolor;
        choicestyleitalicsselected.name = "Choicestyleitalicsselected";

        choicestyleboldselected = new GUIStyle(choicestylebold);
        choicestyleboldselected.normal.textColor = dialogui.selectedchoicecolor;
        choicestyleboldselected.name = "Choicestyleboldselected";
        // Icon and spacing values are copied as well; OnGUI shifts each codex row right by this
        // icon's width to leave room for the toggle icon.
        ChoiceGenericIcon = dialogui.ChoiceGenericIcon;
        choiceiconoffsetleft = dialogui.choiceiconoffsetleft;
        choiceiconoffsetright = dialogui.choiceiconoffsetright;
        choiceiconsize = dialogui.choiceiconsize;
        textmarginbot = dialogui.textmarginbot;
        choicemargintop = dialogui.choicemargintop;
        choicespacing = dialogui.choicespacing;
    }

    /// <summary>
    /// Update calls this every frame, but only the first call after loaded was reset does any work.
    /// It clears the selection so it cannot name a key missing from the new map, has
    /// EventInfoParser read the codex file, and adopts the dictionary GetCodexXML returns. The
    /// Clear call empties the previous dictionary object before the field is replaced.
    /// </summary>
    public void OpenCodexAndInitialize()
    {
        if (!loaded)
        {
            selectedCodexEntry = string.Empty;
            Debug.Log("OpenCodexAndInitialize");
            EventInfoParser.instance.LoadCodexIniFile();
            codexEntries.Clear();
            codexEntries = EventInfoParser.instance.GetCodexXML();
        
            loaded = true;
        }
        
    }

    // Use this for initialization
    void Start()
    {
        // Start runs after every Awake, so dialogui is already set when these values are copied.
        tooltipsbase = new Tooltips();

        tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();

        guiStyleLibrary = GUIStyleLibrary.Instance;
     
        buttonGUIstyle = dialogui.buttonGUIstyle;

        // Prefers the object tagged MainCamera and falls back to one named Camera; camera stays
        // null if neither exists.
        if(GameObject.FindGameObjectWithTag("MainCamera") != null)
        {
            camera = GameObject.FindGameObjectWithTag("MainCamera");
        }
        else
        {
            camera = GameObject.Find("Camera");
        }
           
        soundButtonClick =  GUIStyleLibrary.Instance.soundButtonClick;
        soundButtonTap = GUIStyleLibrary.Instance.soundButtonTap;

        // Trim textures and window proportions come from the dialog screen, so DrawTrimLine and
        // the window frame here look the same as there.
        trimBottomMiddle = dialogui.trimBottomMiddle;
        trimBottomLeft = dialogui.trimBottomLeft;
        trimBottomRight = dialogui.trimBottomRight;
        trimTopMiddle = dialogui.trimTopMiddle;
        trimTopLeft = dialogui.trimTopLeft;
        trimTopRight = dialogui.trimTopRight;
        heightpercentage = dialogui.heightpercentage;
        heightfromtop = dialogui.heightfromtop;
        texturesize = dialogui.texturesize;       
        centertexturesize = dialogui.centertexturesize;
        ratioHeight = dialogui.ratioHeight;
        ratioWidth = dialogui.ratioWidth;

        guiSkin = dialogui.guiSkin;
    }

    // Update is called once per frame
    void Update()
    {
        // Loading is tried every frame; the loaded flag makes the repeated calls cheap. Escape
        // closes the codex the same way the Close button does.
        OpenCodexAndInitialize();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseLog();
        }
        else
        {
            return;
        }
         
    }
    


    void OnGUI()
    {
        // Looked up on first draw and cached; this throws if no active object named OptionsMenu
        // exists.
        if (_languageHandler == null)
        {
            _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
        }

        // Uses the dialog screen's depth, so this window stacks against other OnGUI scripts the
        // same way the dialog does.
        GUI.depth = DialogGUI.dialogGUIDepth;
        int currentdisplaycomponent = 0;

        // Reset at the start of every OnGUI event and handed to DrawTooltip at the end.
        tooltiptext = string.Empty;
        

        if (_playerInfo == null)
        {
            _playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
        }

        GUI.skin = dialogui.guiSkin;
        

        // DisplayWindow draws the window frame and returns its size; the groups below are laid out
        // against that size.
        Vector2 windowsize = guidrawer.DisplayWindow(true);

        int windowwidth = (int) windowsize.x;
        int windowheight = (int)windowsize.y;

        int windowoffsetx = Screen.width / 2 - windowwidth / 2 + marginleft5;
        int windowoffsety = (int)(Screen.height * heightfromtop) + texturesize - margintop5;

        // The left page takes half the window width and its full height.
        int widthLeft = windowwidth / 2;
        int heightLeft = windowheight;

        // Group coordinates are relative to any group already open at this point, so (0,0) is that
        // group's top-left corner.
        GUI.BeginGroup(new Rect(0f, 0f, widthLeft, heightLeft));

        GUIContent textContent = new GUIContent(_languageHandler.ShowTranslation("Codex", LanguagesSupported.en, false));

        Rect topLeftRect = new Rect(marginleft5, margintop5, GUIStyleLibrary.Instance.headline28Style.CalcSize(textContent).x, GUIStyleLibrary.Instance.headline28Style.CalcSize(textContent).y);
        GUI.Label(topLeftRect, textContent, GUIStyleLibrary.Instance.headline28Style);

        DrawTrimLine(widthLeft, (int)(GUIStyleLibrary.Instance.headline28Style.CalcSize(textContent).y + margintop5), TrimBarDirection.Up, 5);

        int scrollwidth = widthLeft - scrollBarOffset;
        
       
        // Every row is sized by measuring the title text in the 18 style, so all rows count the
        // same. For example, with margintop5 at 5 and a measured height of 22, three entries give
        // 20 + 3 × (22 + 25) = 161.
        theightCodex = 4 * margintop5;
        
        foreach (string codexEntryName in codexEntries.Keys)
        {
            theightCodex += (int)GUIStyleLibrary.Instance.headline18Style.CalcSize(textContent).y+5*margintop5;
        }
        // The view starts just below the title plus two margins and reaches down to the bottom
        // info bar. It is 30 wider than the content so the vertical scrollbar sits outside it, and
        // the empty GUIStyle draws no background box.
        scrollviewposition = GUI.BeginScrollView(new Rect(0f, (int)(GUIStyleLibrary.Instance.headline28Style.CalcSize(textContent).y+2*margintop5), scrollwidth + 30, heightLeft - bottomInfoBar - ((int)GUIStyleLibrary.Instance.headline28Style.CalcSize(textContent).y + 2 * margintop5)),
                                                    scrollviewposition,
                                                    new Rect(0f, 0f, (float)scrollwidth, theightCodex),
                                                    new GUIStyle(),
                                                    guiSkin.verticalScrollbar);

        // Rows advance by their own measured height plus 5 × margintop5, the same step used to
        // size the content above.
        int curheightTotal = marginleft5 * 4;

        // Saved so the yellow hover tint can be undone after each row and touches only the hovered
        // row.
        Color color = GUI.color;

        foreach (string codexEntryName in codexEntries.Keys)
        {
            // The label starts right of the icon column: margin plus ChoiceGenericIcon width.
            Rect entryrect = new Rect(marginleft5+ChoiceGenericIcon.width, curheightTotal, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(codexEntryName)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(codexEntryName)).y);


            // The PlayerPrefs key is the entry name itself, and a non-empty value means the entry
            // was opened before. The icon is centred on the row (row top + half label height −
            // half texture height), and both branches size it from the off texture, so on and off
            // icons fill the same rect.
            if (PlayerPrefs.GetString(codexEntryName) == string.Empty)
            {
                GUI.DrawTexture(new Rect(entryrect.xMin - (marginleft5 + ChoiceGenericIcon.width), curheightTotal + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(codexEntryName)).y / 2 - GUIStyleLibrary.Instance.toggleOffStyle.normal.background.height / 2, GUIStyleLibrary.Instance.toggleOffStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOffStyle.normal.background.height), GUIStyleLibrary.Instance.toggleOffStyle.normal.background);
            }
            else
            {
                GUI.DrawTexture(new Rect(entryrect.xMin - (marginleft5 + ChoiceGenericIcon.width), curheightTotal + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(codexEntryName)).y / 2 - GUIStyleLibrary.Instance.toggleOffStyle.normal.background.height / 2, GUIStyleLibrary.Instance.toggleOffStyle.normal.background.width, GUIStyleLibrary.Instance.toggleOffStyle.normal.background.height), GUIStyleLibrary.Instance.toggleOnStyle.normal.background);
            }

            // Inside a scroll view, Event.current.mousePosition is already in scroll-content
            // coordinates, so it can be tested against entryrect directly.
            if (entryrect.Contains(Event.current.mousePosition))
            {

                GUI.color = GUIStyleLibrary.Instance.TextColorYellow;

                // Selection happens on MouseUp. Clicking the entry already selected does nothing,
                // so the toggle sound plays only on a change.
                if (Event.current.type == EventType.MouseUp)                   
                {
                    if (selectedCodexEntry != codexEntryName)
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                        }
                        
                        selectedCodexEntry = codexEntryName;
                        // Writing "Checked" and saving marks the entry as read across sessions,
                        // which switches its icon to on from the next repaint.
                        PlayerPrefs.SetString(selectedCodexEntry, "Checked");
                        PlayerPrefs.Save();
                    }
                   
                }

                

                
            }

            // Drawn after GUI.color is set, so the hover tint applies to this label.
            GUI.Label(entryrect, new GUIContent(codexEntryName), GUIStyleLibrary.Instance.headline18Style);

            curheightTotal += (int)GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(codexEntryName)).y + 5 * margintop5;

            GUI.color = color;

        }

        GUI.EndScrollView();

        DrawTrimLine(widthLeft, heightLeft - bottomInfoBar, TrimBarDirection.Down, 5);

        if (new Rect(0.0f, heightLeft - bottomInfoBar, widthLeft, bottomInfoBar).Contains(Event.current.mousePosition))
        {

            tooltiptext = string.Empty;
        }

        // Shows how many entries were loaded over a fixed total of 24; only the prefix goes
        // through translation.
        string loadIndexText = _languageHandler.ShowTranslation("Codecies unlocked ", LanguagesSupported.en, false) + codexEntries.Count + "/" + 24;

        // Centred in the left page: x = widthLeft/2 − textWidth/2. For example, widthLeft 400 and
        // text width 180 give x = 110; y starts at the middle of the bottom bar.
        Rect unlockedRect = new Rect( (widthLeft / 2) - (GUIStyleLibrary.Instance.headline24Style.CalcSize(new GUIContent(loadIndexText)).x) / 2,
                                        (heightLeft - bottomInfoBar) + bottomInfoBar / 2,
                                        GUIStyleLibrary.Instance.headline24Style.CalcSize(new GUIContent(loadIndexText)).x, 
                                        GUIStyleLibrary.Instance.headline24Style.CalcSize(new GUIContent(loadIndexText)).y);

        GUI.Label(unlockedRect, new GUIContent(loadIndexText), GUIStyleLibrary.Instance.headline24Style);

        GUI.color = color;
        GUI.EndGroup();

        // The right page starts past the left page plus rightPageLeftOffset and is 30 wider than
        // it.
        GUI.BeginGroup(new Rect(widthLeft + rightPageLeftOffset, 0f, widthLeft + 30, heightLeft));
        // The title is the selected entry's name; with nothing selected it is empty and draws
        // nothing visible.
        textContent = new GUIContent(selectedCodexEntry);

        topLeftRect = new Rect(marginleft5, margintop5, GUIStyleLibrary.Instance.headline28Style.CalcSize(textContent).x, GUIStyleLibrary.Instance.headline28Style.CalcSize(textContent).y);
        GUI.Label(topLeftRect, textContent, GUIStyleLibrary.Instance.headline28Style);

        DrawTrimLine(widthLeft, (int)(GUIStyleLibrary.Instance.headline28Style.CalcSize(textContent).y + margintop5), TrimBarDirection.Up, 5);

        if (selectedCodexEntry != string.Empty)
        {
           // ParseTextPages formats the entry text for a width of widthLeft − 2 × marginleft5 −
           // rightPageLeftOffset and returns the text's height through out. That overwrites the
           // left list's height. The extra 4 × margintop5 covers the label's top offset. This runs
           // on every OnGUI event while an entry is selected.
           explanatoryTextParsed = ParseTextPages(codexEntries[selectedCodexEntry], guiStyleLibrary.headline16Style, 3 * margintop5, (int)(widthLeft - 2 * marginleft5 - rightPageLeftOffset), out theightCodex);
            theightCodex += 4 * margintop5;

            // The view starts 5 pixels in and below the title plus three margins, and fills down
            // to the bottom info bar.
            scrollviewposition1 = GUI.BeginScrollView(new Rect(5, (int)(GUIStyleLibrary.Instance.headline28Style.CalcSize(textContent).y + 3 * margintop5), scrollwidth + 3 * marginleft5, heightLeft - bottomInfoBar - ((int)GUIStyleLibrary.Instance.headline28Style.CalcSize(textContent).y + 3 * margintop5)),
               scrollviewposition1, new Rect(0f, 0f, (float)scrollwidth, theightCodex));


            // A single label sized by CalcSize of the whole parsed text, so the scroll view's
            // content height must cover it.
            GUI.Label(new Rect(marginleft5, 4 * margintop5, guiStyleLibrary.headline16Style.CalcSize(new GUIContent(explanatoryTextParsed)).x, guiStyleLibrary.headline16Style.CalcSize(new GUIContent(explanatoryTextParsed)).y), explanatoryTextParsed, guiStyleLibrary.headline16Style);

            GUI.EndScrollView();

        }
        

         DrawTrimLine(widthLeft, heightLeft - bottomInfoBar, TrimBarDirection.Down, 5);
         // Right-aligned in the page at x = widthLeft − rightPageLeftOffset − buttonWidth −
         // marginleft5, and centred vertically in the bottom bar.
         if (GUI.Button(new Rect(widthLeft - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5, heightLeft - bottomInfoBar + bottomInfoBar / 2 - buttonGUIstyle.fixedHeight / 2, buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight), _languageHandler.ShowTranslation("Close", LanguagesSupported.en,false), buttonGUIstyle))
        {
            CloseLog();
        }

        // Closes the right page's group.
        GUI.EndGroup();
        
        // Only one group is open after the left group ends, so these two calls pair with groups
        // begun earlier in the frame, before this method's own BeginGroup calls. Adding or
        // removing a group there unbalances them.
        GUI.EndGroup();
        GUI.EndGroup();

        DrawTooltip(tooltiptext);
        
     

        // Only on Repaint, after all controls have set GUI.tooltip for that event. Tooltips
        // starting with "Choice" are stored but not drawn here.
        if (Event.current.type == EventType.Repaint)
        {
            if (GUI.tooltip != null && !GUI.tooltip.Equals(string.Empty))
            {
                if (!GUI.tooltip.StartsWith("Choice"))
                {
                    // Input.mousePosition has its origin at the bottom-left while GUI uses the
                    // top-left, so y is flipped with Screen.height − y; the label sits 10 pixels
                    // down and right of the cursor.
                    GUI.Label(new Rect(Input.mousePosition.x + 10, Screen.height - Input.mousePosition.y + 10, 30000, 100), new GUIContent(GUI.tooltip));
                }

                // Both branches store the current tooltip, including an empty one, so tooltipsaved
                // always reflects the last repaint.
                tooltipsaved = GUI.tooltip;

            }
            else
            {
               
                tooltipsaved = GUI.tooltip;
            }
        }

    }

    private void OnEnable()
    {
      
    }
    
    /// <summary>
    /// Plays the click sound only if the HUD-tagged object has an AudioSource; a missing HUD object
    /// makes the lookup throw. Resetting loaded makes the next OpenCodexAndInitialize reload the
    /// file and clear the selection before the GUI state switches to the title menu.
    /// </summary>
    public void CloseLog()
    {
        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
        {
            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
        }

        loaded = false;        
        GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu, 0f, false);
    }

}

/// <summary>
/// Plain class driven from a caller's OnGUI: call SetComboBox once, then one Show variant per GUI
/// event, and use the index it returns.
/// </summary>
public class ComboBox
{
    /// <summary>
    /// Static, so shared by every dropdown. It is set when a different dropdown is clicked, and the
    /// next ComboBox to run any Show method consumes it and closes itself.
    /// </summary>
    private static bool forceToUnShow = false;

    /// <summary>
    /// True while the item list is open.
    /// </summary>
    private bool isClickedComboButton = false;
    private int selectedItemIndex = 0;
    private Rect rect;
    private GUIContent buttonContent;
    private List<GUIContent> listContent;
    private string buttonStyleString;
    private GUIStyle listStyle;
    private GUIStyle buttonStyle;
    private GUIStyle noHoverStyle;
    /// <summary>
    /// Set true on any pick and never cleared by this class; callers reset it through the property.
    /// </summary>
    private bool hasSelectedSomething = false;
    /// <summary>
    /// Scroll offset used only by ShowNoTranslationScrollList.
    /// </summary>
    private Vector2 scrollviewDP;
    /// <summary>
    /// Visible height of the scrolling list; longer lists scroll inside it.
    /// </summary>
    public int scrollDPheight = 300;

    /// <summary>
    /// Control ID of the dropdown clicked last, or -1 before any click. IDs from GetControlID
    /// depend on call order, so the comparisons hold only while each event draws the same controls
    /// in the same order.
    /// </summary>
    private static int useControlID = -1;

    public bool IsClickedComboButton
    {
        get
        {
            return this.isClickedComboButton;
        }
    }
    public bool HasSelectedSomething
    {
        get { return hasSelectedSomething; }
        set { hasSelectedSomething = value; }
    }

    /// <summary>
    /// The passed buttonContent is not used: the button shows listContent[initialIndex], which
    /// throws if the index is out of range. The rect keeps only its position, since its size is
    /// replaced by the top style's background texture size.
    /// </summary>
    public void SetComboBox(Rect rect, GUIContent buttonContent, List<GUIContent> listContent, int initialIndex)
    {
        selectedItemIndex = initialIndex;
        this.rect = rect;
        this.rect.width = GUIStyleLibrary.Instance.dropdownListTopStyle.normal.background.width;
        this.rect.height = GUIStyleLibrary.Instance.dropdownListTopStyle.normal.background.height;
       
        this.buttonContent = listContent[selectedItemIndex];
        this.listContent = listContent;
        // These hover colours are set on the shared library styles, so they apply to every control
        // drawn with them.
        GUIStyleLibrary.Instance.dropdownListBottomStyle.hover.textColor = GUIStyleLibrary.Instance.TextColorYellow;
        GUIStyleLibrary.Instance.dropdownListTopStyle.hover.textColor = GUIStyleLibrary.Instance.TextColorYellow;
        GUIStyleLibrary.Instance.dropdownListMiddleStyle.hover.textColor = GUIStyleLibrary.Instance.TextColorYellow;


        // A copy whose hover and active backgrounds equal the normal one, so a client's button
        // shows no hover or press feedback.
        noHoverStyle = new GUIStyle(GUIStyleLibrary.Instance.dropdownButtonStyleCollapse);
        noHoverStyle.hover.background = noHoverStyle.normal.background;
        noHoverStyle.active.background = noHoverStyle.normal.background;
    }


    public int ShowNoTranslationScrollList(bool isclient = false, bool isCustom = false)
    {
        // Consumes the shared close request, closing this dropdown before it draws.
        if (forceToUnShow)
        {
            forceToUnShow = false;
            isClickedComboButton = false;
        }

        // A MouseUp reaching this control while the list is open sets done. The list then closes
        // at the end of this pass, after any item click in the same pass is handled. So picking an
        // item, clicking elsewhere, or clicking the header again all close it.
        bool done = false;
        int controlID = GUIUtility.GetControlID(FocusType.Passive);

        EventType themethod = Event.current.GetTypeForControl(controlID);
        switch (themethod)
        {
            case EventType.MouseUp:
                {
                    if (isClickedComboButton)
                    {
                        done = true;
                    }

                }
                break;
        }

        if (!isClickedComboButton)
        {
            // While collapsed, clients get the no-hover style; when open, the top style is used so
            // the button joins the list drawn below it.
            buttonStyle = isclient ? noHoverStyle : GUIStyleLibrary.Instance.dropdownButtonStyleCollapse;
        }
        else
        {
            buttonStyle = GUIStyleLibrary.Instance.dropdownButtonStyleTop;
        }

        if (isCustom)
        {
            // The Button call runs first, so a client's button still takes the event, but the
            // click is ignored.
            if (GUI.Button(this.rect, new GUIContent("Custom"), buttonStyle) && !isclient)
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);
                }
                // if first time clicking, useControlID is equal to the current control id.
                if (useControlID == -1)
                {
                    // First click in the program: record this control and start from closed.
                    useControlID = controlID;
                    isClickedComboButton = false;
                }

                // if dropdown A is open and we are clicking on dropdown B, close dropdown A
                if (useControlID != controlID)
                {
                    // Another dropdown was open, so ask it to close and make this one current.
                    forceToUnShow = true;
                    useControlID = controlID;
                }

                // Example: closed header clicked → done stays false and the list opens; clicked
                // again → done is true and the list closes at the end of the pass.
                isClickedComboButton = true;
            }
        }
        else
        {
            if (GUI.Button(this.rect, this.buttonContent, buttonStyle) && !isclient)
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);
                }
                // if first time clicking, useControlID is equal to the current control id.
                if (useControlID == -1)
                {
                    useControlID = controlID;
                    isClickedComboButton = false;
                }

                // if dropdown A is open and we are clicking on dropdown B, close dropdown A
                if (useControlID != controlID)
                {
                    forceToUnShow = true;
                    useControlID = controlID;
                }

                isClickedComboButton = true;
            }
        }

        if (isClickedComboButton)
        {
            listStyle = GUIStyleLibrary.Instance.dropdownListMiddleStyle;

            // The list starts below the button, offset by the middle style's texture height. Each
            // row is rect.height tall, which is the top texture's height.
            Rect newRect = new Rect(this.rect.x, this.rect.y + listStyle.normal.background.height, this.rect.width, this.rect.height);
            int i = 0;
            int firstSelection = this.selectedItemIndex;

            int widthtotal = (int)newRect.width;

            // For example, with 30-pixel rows, 10 items give 300 of content, which fits the
            // default 300 window; 11 give 330 and scroll. The content is 15 narrower to leave room
            // for the scrollbar.
            Rect scrollwindow = new Rect(newRect.x, newRect.y, widthtotal, scrollDPheight);
            Rect scrollcontent = new Rect(0, 0, widthtotal - 15, listContent.Count * newRect.height);

            // Inside the scroll view, rows restart at (0,0) in content coordinates.
            newRect = new Rect(0, 0, this.rect.width, this.rect.height);

            scrollviewDP = GUI.BeginScrollView(scrollwindow, scrollviewDP, scrollcontent);

           
            foreach (GUIContent content in this.listContent)
            {
                // The last row uses the bottom style, which closes the list's frame.
                if (i == this.listContent.Count - 1)
                {
                    listStyle = GUIStyleLibrary.Instance.dropdownListBottomStyle;
                }
                else
                {
                    listStyle = GUIStyleLibrary.Instance.dropdownListMiddleStyle;
                }

                if (GUI.Button(new Rect(0, newRect.y, newRect.width, newRect.height),  content, listStyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    {
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);
                    }
                    firstSelection = i;
                    hasSelectedSomething = true;
                    // Stops drawing the remaining rows for this event; done then closes the list.
                    break;
                }

                newRect = new Rect(0, newRect.yMax, newRect.width, newRect.height);
                i++;
            }

            GUI.EndScrollView();


            // buttonContent changes only when a different item was picked.
            if (firstSelection != this.selectedItemIndex)
            {
                this.selectedItemIndex = firstSelection;
                this.buttonContent = this.listContent[this.selectedItemIndex];
            }
        }

        if (done)
        {
            isClickedComboButton = false;
        }

        // Returned on every call, unchanged when nothing was picked.
        return this.selectedItemIndex;
    }

    /// <summary>
    /// Same state handling as above, but the rows sit directly under the button without scrolling
    /// and show the item contents as given.
    /// </summary>
    public int ShowNoTranslation(bool isclient = false, bool isCustom = false)
    {
        if (forceToUnShow)
        {
            forceToUnShow = false;
            isClickedComboButton = false;
        }

        bool done = false;
        int controlID = GUIUtility.GetControlID(FocusType.Passive);

        EventType themethod = Event.current.GetTypeForControl(controlID);
        switch (themethod)
        {
            case EventType.MouseUp:
                {
                    if (isClickedComboButton)
                    {
                        done = true;
                    }

                }
                break;
        }

        if (!isClickedComboButton)
        {
            buttonStyle = isclient ? noHoverStyle : GUIStyleLibrary.Instance.dropdownButtonStyleCollapse;
        }
        else
        {
            buttonStyle = GUIStyleLibrary.Instance.dropdownButtonStyleTop;
        }

        if (isCustom)
        {
            if (GUI.Button(this.rect, new GUIContent("Custom"), buttonStyle) && !isclient)
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);
                }
                // if first time clicking, useControlID is equal to the current control id.
                if (useControlID == -1)
                {
                    useControlID = controlID;
                    isClickedComboButton = false;
                }

                // if dropdown A is open and we are clicking on dropdown B, close dropdown A
                if (useControlID != controlID)
                {
                    forceToUnShow = true;
                    useControlID = controlID;
                }

                isClickedComboButton = true;
            }
        }
        else
        {
            if (GUI.Button(this.rect, this.buttonContent, buttonStyle) && !isclient)
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);
                }
                // if first time clicking, useControlID is equal to the current control id.
                if (useControlID == -1)
                {
                    useControlID = controlID;
                    isClickedComboButton = false;
                }

                // if dropdown A is open and we are clicking on dropdown B, close dropdown A
                if (useControlID != controlID)
                {
                    forceToUnShow = true;
                    useControlID = controlID;
                }

                isClickedComboButton = true;
            }
        }

        if (isClickedComboButton)
        {
            listStyle = GUIStyleLibrary.Instance.dropdownListMiddleStyle;

            Rect newRect = new Rect(this.rect.x, this.rect.y + listStyle.normal.background.height, this.rect.width, this.rect.height);
            int i = 0;
            int firstSelection = this.selectedItemIndex;
            foreach (GUIContent content in this.listContent)
            {
                if (i == this.listContent.Count - 1)
                {
                    listStyle = GUIStyleLibrary.Instance.dropdownListBottomStyle;
                }
                else
                {
                    listStyle = GUIStyleLibrary.Instance.dropdownListMiddleStyle;
                }

                if (GUI.Button(newRect, content, listStyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    {
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);
                    }
                    firstSelection = i;
                    hasSelectedSomething = true;
                    break;
                }

                // Each row goes directly below the previous one at the same x.
                newRect = new Rect(newRect.xMin, newRect.yMax, newRect.width, newRect.height);
                i++;
            }

            if (firstSelection != this.selectedItemIndex)
            {
                this.selectedItemIndex = firstSelection;
                this.buttonContent = this.listContent[this.selectedItemIndex];
            }
        }

        if (done)
        {
            isClickedComboButton = false;
        }

        return this.selectedItemIndex;
    }

    /// <summary>
    /// Same as ShowNoTranslation, but button and item texts go through LanguageHandler each pass.
    /// listContent keeps the untranslated texts, so buttonContent.text is translated again every
    /// draw.
    /// </summary>
    public int Show(bool isclient = false, bool isCustom = false)
    {
        if (forceToUnShow)
        {
            forceToUnShow = false;
            isClickedComboButton = false;
        }

        bool done = false;
        int controlID = GUIUtility.GetControlID(FocusType.Passive);

        EventType themethod = Event.current.GetTypeForControl(controlID);
        switch (themethod)
        {
            case EventType.MouseUp:
                {
                    if (isClickedComboButton)
                    {
                        done = true;
                    }

                }
                break;
        }

        if (!isClickedComboButton)
        {
            buttonStyle = isclient ? noHoverStyle : GUIStyleLibrary.Instance.dropdownButtonStyleCollapse;
        }
        else
        {
            buttonStyle = GUIStyleLibrary.Instance.dropdownButtonStyleTop;
        }

        if (isCustom)
        {
            if (GUI.Button(this.rect, new GUIContent(LanguageHandler.Instance.ShowTranslation("Custom", LanguagesSupported.en, false)), buttonStyle) && !isclient)
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);
                }
                // if first time clicking, useControlID is equal to the current control id.
                if (useControlID == -1)
                {
                    useControlID = controlID;
                    isClickedComboButton = false;
                }

                // if dropdown A is open and we are clicking on dropdown B, close dropdown A
                if (useControlID != controlID)
                {
                    forceToUnShow = true;
                    useControlID = controlID;
                }

                isClickedComboButton = true;
            }
        }
        else
        {
            if (GUI.Button(this.rect, new GUIContent(LanguageHandler.Instance.ShowTranslation(buttonContent.text, LanguagesSupported.en, false)), buttonStyle) && !isclient)
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);
                }
                // if first time clicking, useControlID is equal to the current control id.
                if (useControlID == -1)
                {
                    useControlID = controlID;
                    isClickedComboButton = false;
                }

                // if dropdown A is open and we are clicking on dropdown B, close dropdown A
                if (useControlID != controlID)
                {
                    forceToUnShow = true;
                    useControlID = controlID;
                }

                isClickedComboButton = true;
            }
        }

        if (isClickedComboButton)
        {
            listStyle = GUIStyleLibrary.Instance.dropdownListMiddleStyle;

            Rect newRect = new Rect(this.rect.x, this.rect.y + listStyle.normal.background.height, this.rect.width, this.rect.height);
            int i = 0;
            int firstSelection = this.selectedItemIndex;
            foreach (GUIContent content in this.listContent)
            {
                if (i == this.listContent.Count - 1)
                {
                    listStyle = GUIStyleLibrary.Instance.dropdownListBottomStyle;
                }
                else
                {
                    listStyle = GUIStyleLibrary.Instance.dropdownListMiddleStyle;
                }

                // The string overload draws only the translated text; images or tooltips in the
                // item content are not shown.
                if (GUI.Button(newRect, LanguageHandler.Instance.ShowTranslation(content.text, LanguagesSupported.en, false), listStyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    {
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonTab);
                    }
                    firstSelection = i;
                    hasSelectedSomething = true;
                    break;
                }

                newRect = new Rect(newRect.xMin, newRect.yMax, newRect.width, newRect.height);
                i++;
            }

            if (firstSelection != this.selectedItemIndex)
            {
                this.selectedItemIndex = firstSelection;
                this.buttonContent = this.listContent[this.selectedItemIndex];
            }
        }

        if (done)
        {
            isClickedComboButton = false;
        }

        return this.selectedItemIndex;
    }

    /// <summary>
    /// Setting this changes the returned index but not buttonContent; only SetComboBox and list
    /// picks update the button's text.
    /// </summary>
    public int SelectedItemIndex
    {
        get
        {
            return this.selectedItemIndex;
        }
        set
        {
            this.selectedItemIndex = value;
        }
    }
}
