/*
 * Draws a two-page log window with Unity's immediate-mode GUI. The left page lists event log
 * titles and a "Show Player Messages" button, and the right page shows either the selected event
 * log or the player message list. Event logs are stored as XmlDocument values keyed by title.
 * Picking a title makes ParseXMLog rebuild displaycomponents through the Post methods, which run
 * each line through PrepareStringForDisplay to get styled WordChunk runs. OnGUI then measures
 * those components and lays out their words with manual wrapping inside a scroll view. On each
 * repaint it stores GUI.tooltip in tooltipsaved, so choice lines can be highlighted on the next
 * pass.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Fields used here but not declared in this class, such as marginleft5, the choice styles, the
/// icons and the trim textures, come from the DialogGUI base class. Awake and Start fill many of
/// them by copying from the scene's DialogGUI object.
/// </summary>
public class GameLogGUI : DialogGUI
{
    //--------------------------------------------------
    // Variables
    //--------------------------------------------------
    private DialogGUI dialogui;     
    /// <summary>
    /// Rebuilt by ParseXMLog whenever a different entry is selected. Each element is one date,
    /// text, dialog or choice block, drawn top to bottom on the right page in list order.
    /// </summary>
    private List<DisplayComponent> displaycomponents;
    /// <summary>
    /// Created in Start, where constructing it loads the tooltips.
    /// </summary>
    private Tooltips tooltipsbase;
    /// <summary>
    /// Cached GUIStyleLibrary.Instance, set in Start and read when OnGUI measures the right-page
    /// title with headline28Style.
    /// </summary>
    private GUIStyleLibrary guiStyleLibrary;
    private AudioClip soundButtonTap;
    private AudioClip soundButtonPromote;
    /// <summary>
    /// Reset to empty at the start of every OnGUI pass and handed to DrawTooltip at the end, so it
    /// only holds text set during the current pass.
    /// </summary>
    private string tooltiptext;
    /// <summary>
    /// The key is both the row label on the left page and the lookup key used by ParseXMLog, so two
    /// entries cannot share a title.
    /// </summary>
    private Dictionary<string, XmlDocument> eventLogEntries;
    /// <summary>
    /// Title of the entry shown on the right page. It is set when a left-page row is clicked and
    /// compared against each key to place the selection icon.
    /// </summary>
    private string selectedEventLog = string.Empty;

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static GameLogGUI instance;

    /// <summary>
    /// The event log entries, with key being the title of the entry
    /// </summary>
    /// <value>The event log entries.</value>
    public Dictionary<string, XmlDocument> EventLogEntries
    {
        get
        {
            return this.eventLogEntries;
        }
        set
        {
            // Replacing the dictionary does not clear loaded, so the right page keeps its already
            // parsed components until a row click or CloseLog forces a reparse.
            this.eventLogEntries = value;
        }
    }

    /// <summary>
    /// prevent it from reloading every frame we show it but nothing changes
    /// </summary>
    private bool loaded = false;

    
    // -------------------

    /// <summary>
    /// the scroll position of the event log on the right side
    /// </summary>
    private Vector2 scrollviewposition1;

    /// <summary>
    /// the scroll position of the right side
    /// </summary>
    private Vector2 scrollviewpositionPlayerMess;

    /// <summary>
    /// Text with date preset to big
    /// </summary>
    private GUIStyle datetyle;

    /// <summary>
    /// Set this to true when next frame the scroll bar needs to be set to bottom
    /// </summary>
    private bool setScrollBottom = false;

    /// <summary>
    /// What log mode should be displayed
    /// </summary>
    private LogOption gameLogMod = LogOption.EventsLog;


    /// <summary>
    /// Option of what mode of Logs to show
    /// </summary>
    public enum LogOption
    {
        EventsLog, ///< Regular events log
        PlayerMessages ///< Mostly system messages, info about gained/lost stuff
    }

    /// <summary>
    /// This is the list of player messages to be displayed on right side of GameLog
    /// The messages get removed only from this list, not the original list,
    /// (both are pointers to same Message objects)
    /// </summary>
    private List<Message> listPlayerMessages;

    /// <summary>
    /// Gets or sets the list player messages.
    /// </summary>
    /// <value>The list player messages.</value>
    public List<Message> ListPlayerMessages
    {
        get
        {
            return this.listPlayerMessages;
        }
        set
        {
            // OnGUI reads whatever list is assigned here on every pass in PlayerMessages mode,
            // both to size the scroll content and to draw each message.
            this.listPlayerMessages = value;
        }
    }


    /// <summary>
    /// the aware function
    /// </summary>
    void Awake()
    {
        // Starts empty rather than null because the choice drawing in OnGUI calls
        // tooltipsaved.Equals before any repaint has stored a tooltip.
        tooltipsaved = string.Empty;
        instance = this;
        this.scrollviewposition = Vector2.zero;
        this.listPlayerMessages = new List<Message>();
        // Created here so the Post methods can add to it; they also create it themselves if they
        // are called before Awake.
        this.displaycomponents = new List<DisplayComponent>();                                                            
        // Both lookups expect scene objects named DialogGUI and GUIDrawer. GameObject.Find returns
        // null when no object matches, and GetComponent on that null would then throw.
        this.dialogui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
        this.guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();
        // Reset only here. Each Post method adds one, and ParseXMLog clears the components without
        // resetting this counter. OnGUI compares it with component indices to choose which text is
        // dimmed.
        lightCounter = 0;

        this.eventLogEntries = new Dictionary<string, XmlDocument>();
        // Used as the plain style for Date components in PrepareStringForDisplay.
        this.datetyle = GUIStyleLibrary.Instance.headline24Style;

        // The window always opens in event log mode after Awake.
        this.gameLogMod = LogOption.EventsLog;

        // generate styles.. I know, not best but works 4 now

        this.descripstyle = this.dialogui.descripstyle;
        // These four, like descripstyle above them, are references to DialogGUI's own GUIStyle
        // objects and not copies. Any change made to them through this class also shows up in
        // DialogGUI.
        this.dialogstyle = this.dialogui.dialogstyle;
        this.playerdialogstyle = this.dialogui.playerdialogstyle;
        this.choicestyle = this.dialogui.choicestyle;

        // The italic and bold variants are built with the GUIStyle copy constructor, so setting
        // their fontStyle leaves DialogGUI's originals untouched.
        this.descripstyleitalics = new GUIStyle(descripstyle);
        this.descripstylebold = new GUIStyle(this.dialogui.descripstyle);
        this.descripstyleitalics.fontStyle = FontStyle.Italic;
        this.descripstylebold.fontStyle = FontStyle.Bold;
        this.dialogstyleitalics = new GUIStyle(dialogstyle);
        this.dialogstylebold = new GUIStyle(dialogstyle);
        this.dialogstyleitalics.fontStyle = FontStyle.Italic;
        this.dialogstylebold.fontStyle = FontStyle.Bold;
        this.playerdialogstyleitalics = new GUIStyle(this.dialogui.playerdialogstyle);
        this.playerdialogstylebold = new GUIStyle(this.dialogui.playerdialogstyle);
        this.playerdialogstyleitalics.fontStyle = FontStyle.Italic;
        this.playerdialogstylebold.fontStyle = FontStyle.Bold;
        this.choicestyleitalics = new GUIStyle(dialogui.choicestyle);
        this.choicestylebold = new GUIStyle(dialogui.choicestyle);
        this.choicestyleitalics.fontStyle = FontStyle.Italic;
        this.choicestylebold.fontStyle = FontStyle.Bold;

        // The color variant takes DialogGUI's choiceprocchancecolor as its normal text color. It
        // is the style used for choice words marked with '$'.
        this.choicestylecolor = new GUIStyle(dialogui.choicestyle);
        // These names matter. While drawing choices, OnGUI matches style names such as
        // "Choicestylecolor" to swap each word between its normal and selected variant.
        this.choicestylecolor.name = "Choicestylecolor";
        this.choicestylecolor.normal.textColor = dialogui.choiceprocchancecolor;

        // Only the derived styles are named here. The plain choicestyle keeps the name it has in
        // DialogGUI, and the swap in OnGUI only recognizes it if that name is "Choicestyle".
        this.choicestyleitalics.name = "Choicestyleitalics";
        this.choicestylebold.name = "Choicestylebold";
        // Each selected variant copies its unselected counterpart and only changes the normal text
        // color to selectedchoicecolor. Because the italic and bold ones copy the italic and bold
        // styles, they keep their fontStyle.
        this.choicestyleselected = new GUIStyle(this.dialogui.choicestyle);
        this.choicestyleselected.normal.textColor = this.dialogui.selectedchoicecolor;
        this.choicestyleselected.name = "Choicestyleselected";
        this.choicestyleitalicsselected = new GUIStyle(this.choicestyleitalics);
        this.choicestyleitalicsselected.normal.textColor = this.dialogui.selectedchoicecolor;
        this.choicestyleitalicsselected.name = "Choicestyleitalicsselected";
        this.choicestyleboldselected = new GUIStyle(this.choicestylebold);
        this.choicestyleboldselected.normal.textColor = this.dialogui.selectedchoicecolor;
        this.choicestyleboldselected.name = "Choicestyleboldselected"; 

        
        // Icons and choice layout metrics are copied from DialogGUI. The CalculateHeight and wrap
        // computations in OnGUI therefore use the same numbers DialogGUI holds.
        this.ChoiceGenericIcon = dialogui.ChoiceGenericIcon;
        this.choiceiconoffsetleft = dialogui.choiceiconoffsetleft;
        this.choiceiconoffsetright = dialogui.choiceiconoffsetright;
        this.choiceiconsize = dialogui.choiceiconsize;
        this.textmarginbot = dialogui.textmarginbot;
        this.choicemargintop = dialogui.choicemargintop;
        this.choicespacing = dialogui.choicespacing;
    }
    // Use this for initialization
    void Start()
    {
        tooltipsbase = new Tooltips();//this loads tooltips
        // Assumes a scene object named TooltipSystem with a TooltipSystem component.
        tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();
        guiStyleLibrary = GUIStyleLibrary.Instance;

        buttonGUIstyle = dialogui.buttonGUIstyle;
        // Prefers the object tagged MainCamera and falls back to one named Camera. The tag lookup
        // runs twice: once to test and once to assign.
        if (GameObject.FindGameObjectWithTag("MainCamera") != null)
        {
            camera = GameObject.FindGameObjectWithTag("MainCamera");
        }
        else
        {
            camera = GameObject.Find("Camera");
        }

        // Both sounds come from the shared style library instead of being set on this component.
        soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
        soundButtonTap = GUIStyleLibrary.Instance.soundButtonTap;

        // Trim textures and screen-relative layout values are copied from DialogGUI. OnGUI reads
        // trimBottomLeft.height, heightfromtop and texturesize from these copies.
        this.trimBottomMiddle = dialogui.trimBottomMiddle;
        this.trimBottomLeft = dialogui.trimBottomLeft;
        this.trimBottomRight = dialogui.trimBottomRight;
        this.trimTopMiddle = dialogui.trimTopMiddle;
        this.trimTopLeft = dialogui.trimTopLeft;
        this.trimTopRight = dialogui.trimTopRight;
        this.heightpercentage = dialogui.heightpercentage;
        this.heightfromtop = dialogui.heightfromtop;
        this.texturesize = dialogui.texturesize;
        this.centertexturesize = dialogui.centertexturesize;

        this.ratioHeight = dialogui.ratioHeight;
        this.ratioWidth = dialogui.ratioWidth;

        // guiSkin supplies the vertical scrollbar style for the left-page list and is assigned to
        // GUI.skin on every OnGUI pass.
        this.guiSkin = dialogui.guiSkin;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Runs once for each IMGUI event (layout, repaint, mouse), so every layout value is recomputed
    /// and every click is tested in the same pass that draws. State that must survive between
    /// passes lives in fields such as loaded, selectedEventLog, gameLogMod and the scroll
    /// positions.
    /// </summary>
    void OnGUI()
    {
        // A pass that finds the language handler missing only looks it up and returns, so nothing
        // is drawn on that pass. Later passes draw normally.
        if (this._languageHandler == null)
        {
            this._languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
            return;
        }

        // dialogGUIDepth comes from the base class and decides the draw order against other OnGUI
        // scripts.
        GUI.depth = dialogGUIDepth;

        // Cleared first so a tooltip only survives for the pass that sets it.
        tooltiptext = string.Empty;

        // Looked up lazily on the first pass that reaches this point. The lookup expects a scene
        // object named PlayerInfo.
        if (this._playerInfo == null)
        {
            this._playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
        }

        // --------------
        // Window
        GUI.skin = dialogui.guiSkin;
        // DisplayWindow returns the window size, and both pages are laid out inside it.
        Vector2 windowsize = guidrawer.DisplayWindow(true);
        int windowSizeX = (int)windowsize.x;
        int windowSizeY = (int)windowsize.y;

        int windowOffsetX = Screen.width / 2 - windowSizeX / 2 + marginleft5;
        int windowOffsetY = (int)(Screen.height * heightfromtop) + texturesize - margintop5;

        // Each page is half the window wide and the full window height. For example, a 1000 by 600
        // window gives two 500 by 600 groups.
        int groupSizeX = windowSizeX / 2;
        int groupSizeY = windowSizeY;

        // ----
        // Left side list of logs
        // Left GUI group
        GUI.BeginGroup(new Rect(0, 0, groupSizeX, groupSizeY));
   

        // Inside the left group, coordinates are relative to the group, so the title sits
        // marginleft5 and margintop5 in from the page corner. The label is sized by measuring the
        // translated text with headline28Style.
        GUIContent title = new GUIContent(_languageHandler.ShowTranslation("Event Log", LanguagesSupported.en));
        GUI.Label(
            new Rect(marginleft5, margintop5, 
                GUIStyleLibrary.Instance.headline28Style.CalcSize(title).x, 
                GUIStyleLibrary.Instance.headline28Style.CalcSize(title).y),
            title,
            GUIStyleLibrary.Instance.headline28Style);

        // Title line
        this.DrawTrimLine(groupSizeX, 
                          (int)GUIStyleLibrary.Instance.headline28Style.CalcSize(title).y + margintop5, 
                          TrimBarDirection.Up,
                          5);

        // Log list
        var scollBarPortion = groupSizeX - scrollBarOffset;
        // scollBarPortion, the page width minus scrollBarOffset, is the content width for both
        // pages' scroll views and the wrap limit for right-page text. The list height starts at
        // two margins and grows by one row height plus two margins per entry. The row height is
        // taken from measuring the title with headline18Style. For example, with 3 entries,
        // margintop5 of 5 and a row height of 22, the height is 10 + 3 × 32 = 106.
        var contentBoxHeight = 2 * margintop5;
        foreach(var textentry in eventLogEntries.Keys)
        {
            contentBoxHeight += (int)GUIStyleLibrary.Instance.headline18Style.CalcSize(title).y + 2 * margintop5;
        }

        // The view begins below the title and its trim line and stops at bottomInfoBar. It is 30
        // pixels wider than its content. The empty GUIStyle is passed as the horizontal scrollbar
        // style, and guiSkin's verticalScrollbar is used for the vertical one.
        this.scrollviewposition = GUI.BeginScrollView(
            new Rect(0, (int)GUIStyleLibrary.Instance.headline28Style.CalcSize(title).y + 2 * margintop5, 
                scollBarPortion + 30, groupSizeY - bottomInfoBar - 
                ((int)GUIStyleLibrary.Instance.headline28Style.CalcSize(title).y + 2 * margintop5)),
            this.scrollviewposition,
            new Rect(0, 0, scollBarPortion, contentBoxHeight),
            new GUIStyle(),
            this.guiSkin.verticalScrollbar);

        // Holds the y position of the next row inside the scroll content, starting at two left
        // margins from the top.
        int choiceContentBox = marginleft5 * 2;
        // Saved once so that the yellow hover tint can be undone after each row.
        Color tempColor = GUI.color;
        foreach (var textentry in eventLogEntries.Keys)
        {                        
            // Each row is indented by the icon width so the selection icon can sit to its left.
            // The rect is exactly the size of the measured text, which makes it both the label
            // area and the click target.
            Rect entryRect = new Rect(
                marginleft5 + ChoiceGenericIcon.width, 
                choiceContentBox, 
                GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(textentry)).x, 
                GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(textentry)).y);

            // The icon only marks the selection while event log mode is active. In player message
            // mode no row is marked.
            if (selectedEventLog == textentry && gameLogMod == LogOption.EventsLog)
            {
                // The icon sits at x 0 and is centred on the row: the row top plus half the text
                // height, minus half the icon height. For example, a row at 10 with text height 22
                // and a 16-pixel icon draws the icon at 10 + 11 − 8 = 13.
                GUI.DrawTexture(new Rect(entryRect.xMin - (marginleft5 + ChoiceGenericIcon.width),
                                       choiceContentBox + 
                                        GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(textentry)).y / 2 -
                                        ChoiceGenericIcon.height/2,
                                       ChoiceGenericIcon.width,
                                       ChoiceGenericIcon.height),
                    ChoiceGenericIcon);
            }
            
            // Inside a group or scroll view, Event.current.mousePosition is already in content
            // coordinates, so it can be tested against entryRect without adjusting for scrolling.
            if (entryRect.Contains(Event.current.mousePosition))
            {
                GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
                // The click reacts on MouseDown. Clicking the row that is already shown in event
                // log mode changes nothing, so the parsed components and the scroll position are
                // kept.
                if (Event.current.type == EventType.MouseDown)
                {
                    if (selectedEventLog != textentry || gameLogMod != LogOption.EventsLog)
                    {
                        SwitchGameLogMode(LogOption.EventsLog);
                        selectedEventLog = textentry;
                        // Clearing loaded makes the right page, drawn later in this same pass,
                        // call ParseXMLog for the new entry and scroll to its end.
                        loaded = false;
                    }
                    
                }
            }
            
            // GUI.color tints the label, so the hover yellow applies only to this row; the color
            // is restored below.
            GUI.Label(entryRect, new GUIContent(textentry), GUIStyleLibrary.Instance.headline18Style);
            // Advances by the row's own measured height plus two margins.
            choiceContentBox += (int)GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(textentry)).y + 2 * margintop5;
            GUI.color = tempColor;
        }
               
        GUI.EndScrollView();

        // Bottom Line        
        this.DrawTrimLine(groupSizeX, groupSizeY - bottomInfoBar, TrimBarDirection.Down, 5);

        // While the mouse is over the bottom bar, the custom tooltip text stays empty.
        if (new Rect(0, groupSizeY - bottomInfoBar, groupSizeX, bottomInfoBar).Contains(Event.current.mousePosition))
        {
            tooltiptext = string.Empty;
        }

        // The button text is centred on the page: x is half the page width minus half the text
        // width. Its top is placed at the middle of the bottom bar. For example, a 500-wide page
        // and 200-wide text give x = 150.
        Rect messengerPlayerLogButton = new Rect(
            groupSizeX / 2 - GUIStyleLibrary.Instance.headline24Style.CalcSize(new GUIContent(this._languageHandler.ShowTranslation("Show Player Messages", LanguagesSupported.en))).x / 2,
            groupSizeY - bottomInfoBar + bottomInfoBar / 2,
            GUIStyleLibrary.Instance.headline24Style.CalcSize(new GUIContent(this._languageHandler.ShowTranslation("Show Player Messages", LanguagesSupported.en))).x,
            GUIStyleLibrary.Instance.headline24Style.CalcSize(new GUIContent(this._languageHandler.ShowTranslation("Show Player Messages", LanguagesSupported.en))).y);

        // The label stays yellow for as long as player message mode is on, not only on hover. In
        // that mode, a MouseDown anywhere calls SwitchGameLogMode with the mode already set, which
        // leaves the state as it is.
        if (messengerPlayerLogButton.Contains(Event.current.mousePosition) || gameLogMod == LogOption.PlayerMessages)
        {
            GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
            if (Event.current.type == EventType.MouseDown)
            {
                SwitchGameLogMode(LogOption.PlayerMessages);
            }
        }

        GUI.Label(messengerPlayerLogButton,
            new GUIContent(this._languageHandler.ShowTranslation("Show Player Messages", LanguagesSupported.en)),
            GUIStyleLibrary.Instance.headline24Style);

        // Restores the tint so the yellow does not carry over into the right page.
        GUI.color = tempColor;

        GUI.EndGroup();

        // ----
        // Right side log
        GUI.BeginGroup(new Rect(groupSizeX + rightPageLeftOffset, 0, groupSizeX + 30, groupSizeY)); // like this for some reason it ignores my border

        // Title
        if (gameLogMod == LogOption.EventsLog)
        {
            // In event log mode, the right-page title is the selected key. ParseXMLog receives
            // this title and reads its text as the dictionary key.
            title = new GUIContent(selectedEventLog);
        }
        else
        {
            // In player message mode, the title is the translated "Player Messages" text instead
            // of an entry key.
            title = new GUIContent(_languageHandler.ShowTranslation("Player Messages", LanguagesSupported.en));
        }
       
        // Drawn at the same margins as the left title, but relative to the right group.
        GUI.Label(
            new Rect(marginleft5, margintop5,
                GUIStyleLibrary.Instance.headline28Style.CalcSize(title).x,
                GUIStyleLibrary.Instance.headline28Style.CalcSize(title).y),
            title,
            GUIStyleLibrary.Instance.headline28Style);

        // Title line
        this.DrawTrimLine(groupSizeX,
                          (int)GUIStyleLibrary.Instance.headline28Style.CalcSize(title).y + margintop5,
                          TrimBarDirection.Up,
                          5);

        // The right page's body depends on gameLogMod. Both modes draw into a scroll view of the
        // same size below the title, but each keeps its own scroll position.
        switch (gameLogMod)
        {
            case LogOption.EventsLog:
                // Main loop here of the text and choices.

                if (!loaded)
                {
                    // Only runs when loaded is false, which happens after a row click or CloseLog.
                    // ParseXMLog sets loaded itself, so parsing happens once per selection rather
                    // than on every pass. setScrollBottom then asks for the new content to be
                    // shown from its end.
                    ParseXMLog(title);
                    setScrollBottom = true;
                }
               

                // calculate the content box size
                contentBoxHeight = 0;
                // The content height is the sum of each component's CalculateHeight at the current
                // content width. Both branches pass identical arguments. For example, components
                // of 30, 60 and 45 pixels give a 135-pixel content box.
                for (int i = 0; i < displaycomponents.Count; i++)
                {
                    DisplayComponent displaycomponent = displaycomponents[i];
                    if (displaycomponent.displaytype == DisplayType.Choice)
                    {
                        contentBoxHeight += displaycomponent.CalculateHeight(scollBarPortion, choiceiconsize, choiceiconoffsetleft, choiceiconoffsetright, textmarginbot, choicemargintop, choicespacing);
                    }
                    else
                    {
                        contentBoxHeight += displaycomponent.CalculateHeight(scollBarPortion, choiceiconsize, choiceiconoffsetleft, choiceiconoffsetright, textmarginbot, choicemargintop, choicespacing);
                    }
                }

                int middleOffset = (int)guiStyleLibrary.headline28Style.CalcSize(title).y + 2 * margintop5 + trimBottomLeft.height;
                if (setScrollBottom)
                {
                    // Setting y to the full content height, which is at least the largest
                    // reachable offset, puts the view at the bottom so the latest entries are
                    // visible. The flag is cleared so the user can scroll freely afterwards.
                    this.scrollviewposition1.y = contentBoxHeight;
                    setScrollBottom = false;
                }
                int heighttop = dialogui.maleportrait.height + trimBottomLeft.height + middleOffset;

                

                // scroll bar view
                this.scrollviewposition1 = GUI.BeginScrollView(new Rect(5,       // X position
                                                                        (int)GUIStyleLibrary.Instance.headline28Style.CalcSize(title).y + 3 * margintop5, // Y position
                                                                        scollBarPortion + 3 * marginleft5,    // Width
                                                                        groupSizeY - bottomInfoBar - 
                                                                        ((int)GUIStyleLibrary.Instance.headline28Style.CalcSize(title).y + 3 * margintop5)),  // Height
                                                             this.scrollviewposition1, // Scroll position
                                                             new Rect(0, 0, scollBarPortion, contentBoxHeight));

                //move down a bit
                int tempoffsety = margintop5;
                // go throught the display components, display the text
                for (int i = 0; i < displaycomponents.Count; i++)
                {
                    // tempoffsety is the top of the current component in content coordinates. It
                    // starts one margin down and grows by each component's CalculateHeight, the
                    // same values that sized the content box above.
                    DisplayComponent displaycomponent = displaycomponents[i];

                    // Choice components draw their ChoiceLine list, indented past an icon column.
                    // All other types draw a single run of words from dtext.
                    if (displaycomponent.displaytype == DisplayType.Choice)
                    {
                        // for every line within a choice
                        int componentHeight = displaycomponent.CalculateHeight(scollBarPortion, choiceiconsize, choiceiconoffsetleft, choiceiconoffsetright, textmarginbot, choicemargintop, choicespacing);
                        // tempoffsetiny, set next, is the offset of the current line inside this
                        // choice component. It starts at choicemargintop.
                        List<ChoiceLine> choices = displaycomponent.choices;
                        int tempoffsetiny = choicemargintop;
                        for (int i2 = 0; i2 < choices.Count; i2++)
                        {
                            // get choices name to see if we need to change
                            string name = "Choice" + i2;
                            
                            // Each line after the first has choicespacing taken off its measured
                            // height, because the loop adds choicespacing after every line itself.
                            // For example, a measured 40 with spacing 6 advances (40 − 6) + 6 =
                            // 40.
                            int choiceheightsize = displaycomponent.CalculateChoiceHeight(scollBarPortion,
                                choiceiconsize, choiceiconoffsetleft, choiceiconoffsetright, textmarginbot, choicemargintop, choicespacing, i2);
                            if (i2 > 0)
                            {
                                choiceheightsize = choiceheightsize - choicespacing;
                            }

                            // The first row of words sits 10 pixels below the top of its line.
                            // biggestinnery tracks the tallest word in the current row, so the
                            // next row starts below it.
                            int tempoffsety2 = 10;
                            int tempoffsetx2 = 0;
                            int biggestinnery = 0;
                            Vector2 cachedtextsize = Vector2.zero;
                            // Choice text starts after the icon column, which is the icon size
                            // plus both offsets. It wraps at the content width minus that column.
                            // For example, a width of 450 with 32 + 4 + 4 gives a start of 40 and
                            // a limit of 410.
                            int localWrapStop = choiceiconsize + choiceiconoffsetleft + choiceiconoffsetright;
                            int localWrapLimit = scollBarPortion - localWrapStop;
                            for (int i3 = 0; i3 < choices[i2].text.Count; i3++)
                            {
                                WordChunk outputtext = choices[i2].text[i3];
                                cachedtextsize = outputtext.guistyle.CalcSize(new GUIContent(outputtext.text));

                                // load data in temp variables so it's not too long
                                int textWidth = (int)cachedtextsize.x;
                                int textHeight = (int)cachedtextsize.y;
                                // Every word except the last gets one space width added. The next
                                // word is then placed after a gap, and the wrap test accounts for
                                // that gap.
                                if (i3 != choices[i2].text.Count - 1)
                                {
                                    textWidth += GetWhiteSpaceWidth(outputtext.guistyle);
                                }

                                // If the word would pass the limit, it starts a new row: y moves
                                // down by the tallest word of the finished row, and the tallest
                                // height restarts at this word's height. For example, x 380 with a
                                // 50-wide word and limit 410 wraps. A word wider than the limit on
                                // its own is still drawn, overflowing the row.
                                if (tempoffsetx2 + textWidth > localWrapLimit)
                                {
                                    //return to line beg, continue text on new line
                                    tempoffsety2 += biggestinnery;
                                    biggestinnery = textHeight;
                                    tempoffsetx2 = 0;

                                    // https://forum.unity3d.com/threads/multiple-colors-in-a-single-chat-bubble.69057/#post-3286067
                                    // access the + color 
                                    if (tooltipsaved.Equals(name))
                                    {
                                        // When the saved tooltip names this line, each word's
                                        // style is replaced by its selected twin, matched by style
                                        // name. Choicestylecolor has no selected twin and keeps
                                        // the same style.
                                        if (outputtext.guistyle.name.Equals("Choicestyle"))
                                        {
                                            outputtext.guistyle = choicestyleselected;
                                        }
                                        else if (outputtext.guistyle.name.Equals("Choicestyleitalics"))
                                        {
                                            outputtext.guistyle = choicestyleitalicsselected;
                                        }
                                        else if (outputtext.guistyle.name.Equals("Choicestylebold"))
                                        {
                                            outputtext.guistyle = choicestyleboldselected;
                                        }
                                        else if (outputtext.guistyle.name.Equals("Choicestylecolor"))
                                        {
                                            outputtext.guistyle = choicestylecolor;
                                        }

                                        // The label width includes the added space, and its height
                                        // is the word's measured height.
                                        GUI.Label(new Rect(localWrapStop + tempoffsetx2,
                                                                         tempoffsety + tempoffsetiny + tempoffsety2,
                                                                         textWidth, textHeight),
                                                                         new GUIContent(outputtext.text),
                                                                         outputtext.guistyle);
                                    }
                                    else
                                    {
                                        // Otherwise any style named as a selected variant is
                                        // mapped back to its plain one. This way the highlight
                                        // goes away once the tooltip no longer names this line.
                                        if (outputtext.guistyle.name.Equals("Choicestyleselected"))
                                        {
                                            outputtext.guistyle = choicestyle;
                                        }
                                        else if (outputtext.guistyle.name.Equals("Choicestyleitalicsselected"))
                                        {
                                            outputtext.guistyle = choicestyleitalics;
                                        }
                                        else if (outputtext.guistyle.name.Equals("Choicestyleboldselected"))
                                        {
                                            outputtext.guistyle = choicestylebold;
                                        }
                                        else if (outputtext.guistyle.name.Equals("Choicestylecolor"))
                                        {
                                            outputtext.guistyle = choicestylecolor;
                                        }

                                        GUI.Label(new Rect(localWrapStop + tempoffsetx2,
                                                                         tempoffsety + tempoffsetiny + tempoffsety2,
                                                                         textWidth, textHeight),
                                                                         new GUIContent(outputtext.text),
                                                                         outputtext.guistyle);
                                    }

                                    // After a wrap, x restarts at this word's width because the
                                    // word sits at the beginning of the row.
                                    tempoffsetx2 += textWidth; // for the first word 
                                }
                                else
                                {
                                    // stack text, display text
                                    // https://forum.unity3d.com/threads/multiple-colors-in-a-single-chat-bubble.69057/#post-3286067
                                    // access the + color 
                                    if (tooltipsaved == null)
                                    {
                                        Debug.Log("A");
                                    }
                                    else if(name == null)
                                    {
                                        Debug.Log("B");
                                    }

                                    // Same by-name style swap as in the wrapped case. Here the
                                    // label uses the measured size without the added space width.
                                    if (tooltipsaved.Equals(name))
                                    {
                                        if (outputtext.guistyle.name.Equals("Choicestyle"))
                                        {
                                            outputtext.guistyle = choicestyleselected;
                                        }
                                        else if (outputtext.guistyle.name.Equals("Choicestyleitalics"))
                                        {
                                            outputtext.guistyle = choicestyleitalicsselected;
                                        }
                                        else if (outputtext.guistyle.name.Equals("Choicestylebold"))
                                        {
                                            outputtext.guistyle = choicestyleboldselected;
                                        }
                                        else if (outputtext.guistyle.name.Equals("Choicestylecolor"))
                                        {
                                            outputtext.guistyle = choicestylecolor;
                                        }

                                        GUI.Label(new Rect(localWrapStop + tempoffsetx2,
                                                        tempoffsety + tempoffsetiny + tempoffsety2,
                                                        cachedtextsize.x, cachedtextsize.y),
                                                        new GUIContent(outputtext.text),
                                                        outputtext.guistyle);
                                    }
                                    else
                                    {
                                        if (outputtext.guistyle.name.Equals("Choicestyleselected"))
                                        {
                                            outputtext.guistyle = choicestyle;
                                        }
                                        else if (outputtext.guistyle.name.Equals("Choicestyleitalicsselected"))
                                        {
                                            outputtext.guistyle = choicestyleitalics;
                                        }
                                        else if (outputtext.guistyle.name.Equals("Choicestyleboldselected"))
                                        {
                                            outputtext.guistyle = choicestylebold;
                                        }
                                        else if (outputtext.guistyle.name.Equals("Choicestylecolor"))
                                        {
                                            outputtext.guistyle = choicestylecolor;
                                        }

                                        GUI.Label(new Rect(localWrapStop + tempoffsetx2,
                                                        tempoffsety + tempoffsetiny + tempoffsety2,
                                                        cachedtextsize.x, cachedtextsize.y),
                                                        new GUIContent(outputtext.text),
                                                        outputtext.guistyle);
                                    }
                                    // x still advances by the width including the space, so the
                                    // next word keeps its gap.
                                    int
                                        tempbackup = textWidth;
                                    tempoffsetx2 += tempbackup;

                                    // set biggest size for the next offset
                                    if (textHeight > biggestinnery)
                                    {
                                        // Keeps the tallest word in this row so the next wrap
                                        // moves down far enough.
                                        biggestinnery = textHeight;
                                    }
                                }
                            }

                            tempoffsetiny += choiceheightsize; // moves the height down for every choice line - so that the next one wouldn't overlap - NOT HEIGHT OF CHOICE
                            // Adds the gap between choice lines after each line, including the
                            // last.
                            tempoffsetiny += choicespacing;
                        }
                        tempoffsety += componentHeight; // moves the height down for every choice - so that the next one wouldn't overlap
                    }
                    else
                    {
                        // Non-choice components wrap at the full content width, start at x 0, and
                        // have no icon column or top margin inside the component.
                        int componentHeight = displaycomponent.CalculateHeight(scollBarPortion, choiceiconsize, choiceiconoffsetleft, choiceiconoffsetright, textmarginbot, choicemargintop, choicespacing);
                        int tempoffsetx = 0;
                        int tempoffsety2 = 0;
                        int biggestinnery = 0;
                        Vector2 cachedtextsize = Vector2.zero;
                        for (int i2 = 0; i2 < displaycomponent.dtext.Count; i2++)
                        {
                            WordChunk outputtext = displaycomponent.dtext[i2]; // the actual loop
                            cachedtextsize = outputtext.guistyle.CalcSize(new GUIContent(outputtext.text));

                            // load data in temp variables so it's not too long
                            int textWidth = (int)cachedtextsize.x;
                            int textHeight = (int)cachedtextsize.y;
                            // Every word but the last again gets a trailing space width, for both
                            // placement and the wrap test.
                            if (i2 != displaycomponent.dtext.Count - 1)
                            {
                                textWidth = textWidth + GetWhiteSpaceWidth(displaycomponent.dtext[i2].guistyle);
                            }

                            // Same wrap rule as for choices: move down by the tallest word in the
                            // finished row, then restart the row with this word.
                            if (tempoffsetx + textWidth > scollBarPortion)
                            {
                                //return to line beg, continue text on new line
                                tempoffsety2 += biggestinnery;

                                biggestinnery = textHeight;
                                tempoffsetx = 0;
                                
                                // style points to the word's shared GUIStyle. A dimmed color is
                                // written into that shared style for this one label and restored
                                // right after. Without the restore, every later use of that style
                                // would stay dim.
                                GUIStyle style = outputtext.guistyle;

                                Color oldDescriptionStyleColor = style.normal.textColor;

                                // Components whose index is at most Count − 1 − lightCounter get
                                // each color channel lowered by dampenR, dampenG and dampenB.
                                // Alpha is kept.
                                if (i <= displaycomponents.Count - 1 - lightCounter)
                                {
                                    Color descriptionStyleColor = new Color(outputtext.guistyle.normal.textColor.r - dampenR, 
                                        outputtext.guistyle.normal.textColor.g - dampenG,
                                        outputtext.guistyle.normal.textColor.b - dampenB, 
                                        outputtext.guistyle.normal.textColor.a);
                                    style.normal.textColor = descriptionStyleColor;
                                }
                                
                                GUI.Label(new Rect(tempoffsetx, tempoffsety + tempoffsety2,
                                                                 textWidth, textHeight),
                                                                 new GUIContent(outputtext.text),
                                                                 style);
                                style.normal.textColor = oldDescriptionStyleColor;

                                // After a wrap, x restarts at this word's width.
                                tempoffsetx += textWidth; // for the first word 
                                
                            }
                            else
                            {
                                // stack text, display text  

                                GUIStyle style = outputtext.guistyle;

                                Color oldDescriptionStyleColor = style.normal.textColor;
                                // Same dimming rule as the wrapped case, applied to words that
                                // stay on the current row.
                                if (i <= displaycomponents.Count - 1 - lightCounter)
                                { 
                                    Color descriptionStyleColor = new Color(outputtext.guistyle.normal.textColor.r - dampenR,
                                        outputtext.guistyle.normal.textColor.g - dampenG,
                                        outputtext.guistyle.normal.textColor.b - dampenB,
                                        outputtext.guistyle.normal.textColor.a);
                                    style.normal.textColor = descriptionStyleColor;
                                }

                                GUI.Label(new Rect(tempoffsetx,
                                                tempoffsety + tempoffsety2,
                                                cachedtextsize.x, cachedtextsize.y),
                                                new GUIContent(outputtext.text),
                                                style);

                                // The shared style gets its original color back before the next
                                // word, as in the wrapped case.
                                style.normal.textColor = oldDescriptionStyleColor;

                                int tempbackup = textWidth;
                                // x advances by the width including the trailing space.
                                tempoffsetx += tempbackup;

                                // set biggest size for the next offset
                                if (textHeight > biggestinnery)
                                {
                                    biggestinnery = textHeight;
                                }
                            }

                        }

                        // Moves to the next component by its computed height, so drawing stays in
                        // step with the content box size.
                        tempoffsety += componentHeight;
                    }
                }

                // Ends the event log scroll view before the shared bottom line and Close button
                // are drawn.
                GUI.EndScrollView();
                break;

            case LogOption.PlayerMessages:

                // calc max size
                //for each player message
                contentBoxHeight = margintop5;
                // This first loop only measures. ParseText gets the same indent and width
                // arguments as the draw loop below. Each message adds marginleft5 plus the larger
                // of its text height and the bullet background height. For example, with a
                // 24-pixel background, a 40-pixel message adds margin + 40 and an 18-pixel message
                // adds margin + 24.
                for (int lpmIndex = 0; lpmIndex < this.listPlayerMessages.Count; lpmIndex = lpmIndex + 1)
                {
                    int lineheight = 0;
                    ParseText(listPlayerMessages[lpmIndex].Text,
                                    PlayerMessage.Instance.messageStyle,
                                    2 * marginleft5 + PlayerMessage.Instance.bulletPoint.width + PlayerMessage.Instance.messageMarginLeft,
                                    groupSizeX - 4 * marginleft5,
                                    out lineheight);

                    if (lineheight > PlayerMessage.Instance.bulletPointBackground.height)
                    {
                        contentBoxHeight = contentBoxHeight + marginleft5 + lineheight;
                    }
                    else
                    {
                        contentBoxHeight = contentBoxHeight + marginleft5 + PlayerMessage.Instance.bulletPointBackground.height; 
                    }
                }

                middleOffset = (int)guiStyleLibrary.headline28Style.CalcSize(title).y + 2 * margintop5 + trimBottomLeft.height;

                this.scrollviewpositionPlayerMess = GUI.BeginScrollView(
                    new Rect(5f,       // X position
                        (int)GUIStyleLibrary.Instance.headline28Style.CalcSize(title).y + 3 * margintop5, // Y position
                        scollBarPortion + 3 * marginleft5,    // Width
                        groupSizeY - bottomInfoBar -
                        ((int)GUIStyleLibrary.Instance.headline28Style.CalcSize(title).y + 3 * margintop5)),  // Height
                    this.scrollviewpositionPlayerMess, // Scroll position
                    new Rect(0, 0, scollBarPortion, contentBoxHeight));

                // xPos stays 0, so every bullet sits at the left edge of the content. The text
                // starts after the bullet width plus messageMarginLeft.
                int xPos = 0;
                int offsetY = margintop5;

                // With no messages, the scroll view is opened and closed empty.
                if ((this.listPlayerMessages != null) && (this.listPlayerMessages.Count > 0))
                {
                    //for each player message
                    for(int lpmIndex = 0; lpmIndex < this.listPlayerMessages.Count; lpmIndex = lpmIndex + 1)
                    {
                        Color oldColor = GUI.color;
                        // The message's Life, clamped to 0..1, becomes the alpha for both bullet
                        // and text. For example, a Life of 0.5 draws at half opacity, 0 or less is
                        // invisible, and above 1 is fully opaque.
                        GUI.color = new Color(oldColor.r, oldColor.g, oldColor.b, Mathf.Clamp((float)this.listPlayerMessages[lpmIndex].Life, 0f, 1f));                        
                        GUI.DrawTexture(new Rect(xPos, offsetY, PlayerMessage.Instance.bulletPoint.width, PlayerMessage.Instance.bulletPoint.height), PlayerMessage.Instance.bulletPoint);

                        // The text is tinted with the message's own color at the same alpha as its
                        // bullet.
                        GUI.color = new Color(
                            this.listPlayerMessages[lpmIndex].Color.r,
                            this.listPlayerMessages[lpmIndex].Color.g,
                            this.listPlayerMessages[lpmIndex].Color.b,
                            Mathf.Clamp((float)this.listPlayerMessages[lpmIndex].Life, 0f, 1f));

                        int lineheight = 0;
                        // The returned string is what gets drawn, and lineheight is its height at
                        // the given width.
                        string final = ParseText(listPlayerMessages[lpmIndex].Text,
                                        PlayerMessage.Instance.messageStyle,
                                        2 * marginleft5 + PlayerMessage.Instance.bulletPoint.width + PlayerMessage.Instance.messageMarginLeft,
                                        groupSizeX - 4 * marginleft5,
                                        out lineheight);

                        // The text is drawn with a 1-pixel black outline. The rect starts after
                        // the bullet, its width is the measured width of the parsed text, and its
                        // height is the parsed line height.
                        DrawOutline(new Rect(xPos + PlayerMessage.Instance.bulletPoint.width + PlayerMessage.Instance.messageMarginLeft, offsetY, PlayerMessage.Instance.messageStyle.CalcSize(new GUIContent(final)).x, lineheight),
                            new GUIContent(final),
                            PlayerMessage.Instance.messageStyle,
                            Color.black, 1);

                        // Restores the tint before the next message computes its own.
                        GUI.color = oldColor;
                        // Moves down by margintop5 plus the larger of the text height and the
                        // bullet background height, so short messages still get a full bullet row.
                        if (lineheight > PlayerMessage.Instance.bulletPointBackground.height)
                        {
                            offsetY = offsetY + margintop5 + lineheight;
                        }
                        else
                        {
                            offsetY = offsetY + margintop5 + PlayerMessage.Instance.bulletPointBackground.height;
                        }
                        
                    }
                }
                GUI.EndScrollView();
                break;

            default:
                break;
        }

        // Bottom Line        
        this.DrawTrimLine(groupSizeX, groupSizeY - bottomInfoBar, TrimBarDirection.Down, 5);

        // buttons
        if (GUI.Button(new Rect(groupSizeX - rightPageLeftOffset - this.buttonGUIstyle.fixedWidth - marginleft5, 
            groupSizeY - bottomInfoBar + bottomInfoBar/2 - this.buttonGUIstyle.fixedHeight / 2, 
            this.buttonGUIstyle.fixedWidth,
            this.buttonGUIstyle.fixedHeight), 
            this._languageHandler.ShowTranslation("Close", LanguagesSupported.en), this.buttonGUIstyle))
        {
            // GUI.Button returns true on the pass in which the click completes over it. CloseLog
            // then plays the click sound and hands control back to the previous game state.
            CloseLog();
        } 

        GUI.EndGroup();


        GUI.EndGroup();

        // the gui object is inside a window so we need to cover the map...
        // this is done because otherwise you just accidentally click things on the map
        if (new Rect(0, 0, groupSizeX, groupSizeY).Contains(Event.current.mousePosition))
        {
            // The test uses the coordinates that apply after the two groups above have ended.
            // While the mouse is inside the page-sized rect from that origin, the HUD flag is set.
            MainScreenHUD.instance.mouseOverRightSideMenu = true;
        }
        else
        {
            MainScreenHUD.instance.mouseOverRightSideMenu = false; 
        }
        
        GUI.EndGroup();
        
        // DrawTooltip receives the custom tooltip text gathered during this pass.
        DrawTooltip(tooltiptext);

        // common tooltips now
        if (Event.current.type == EventType.Repaint)
        {

            // GUI.tooltip is read only on Repaint, where it holds the tooltip of the hovered
            // control. Tooltips starting with "Choice" are not drawn as labels but are still
            // saved, so the choice loop can highlight that line on the next pass.
            if (GUI.tooltip != null && !GUI.tooltip.Equals(string.Empty))
            {
                // I need to prevent it from doing this for the choice IDs

                // actual thing
                if (!GUI.tooltip.StartsWith("Choice"))
                {

                    // Input.mousePosition has y measured from the bottom, so Screen.height − y
                    // converts it to GUI coordinates. For example, a 1080-high screen and mouse y
                    // 100 put the label at 990 + 10. The 30000-wide rect gives the text room to
                    // run to its full width.
                    GUI.Label(new Rect(Input.mousePosition.x + 10,
                        Screen.height - Input.mousePosition.y + 10,
                        30000, 100),
                        new GUIContent(GUI.tooltip));
                }

                tooltipsaved = GUI.tooltip;
            }
            else
            {
                // Also stores an empty tooltip, which clears any choice highlight on the next
                // pass.
                tooltipsaved = GUI.tooltip;
            }
        }
    }

    /// <summary>
    /// Close the log
    /// </summary>
    public void CloseLog()
    {
        // Plays the click only if the HUD-tagged object has an AudioSource; the object is looked
        // up by tag again to play the sound.
        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
        {
            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(this.soundButtonClick);
        }
        // Clearing loaded makes the next opening reparse the selected entry, which picks up
        // changes made to EventLogEntries while the window was closed.
        this.loaded = false;
        // The GUI state is set to None before returning to the previous game state.
        GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None);
        GamePlay.instance.SwitchToPreviousGameState();
    }

    public void SwitchGameLogMode(LogOption logOption)
    {
        // Only assigns the mode; components and scroll positions are left as they are. A row click
        // that switches back to event log mode also clears loaded, so the entry is reparsed at
        // that point.
        gameLogMod = logOption;
    }
    #region Code from some website...
    /// <summary>
    /// Draws the text with an outline around it
    /// </summary>
    /// <param name="position">drawing position</param>
    /// <param name="text">text instance</param>
    /// <param name="style">the GUIStyle to use for drawing</param>
    /// <param name="outColor">outline color</param>
    /// <param name="thickness">outline thickness</param>
    private void DrawOutline(Rect position, GUIContent text, GUIStyle style, Color outColor, int thickness)
    {
        // Draws the text four times in outColor, shifted left, right, up and down by thickness,
        // then once in its own color at the original spot on top. For example, thickness 1 at (10,
        // 20) draws copies at (9, 20), (11, 20), (10, 19) and (10, 21), then the text at (10, 20).
        GUIStyle backupStyle = style;
        Color backupColor = style.normal.textColor;
        // The passed style is changed in place because GUIStyle is a reference type. Its color is
        // restored before the final label, so callers get the style back unchanged.
        style.normal.textColor = outColor;

        position.x -= (float)thickness;
        GUI.Label(position, text, style);
        position.x += (float)thickness * 2f;
        GUI.Label(position, text, style);
        position.x -= (float)thickness;
        position.y -= (float)thickness;
        GUI.Label(position, text, style);
        position.y += (float)thickness * 2f;
        GUI.Label(position, text, style);
        position.y -= (float)thickness;

        style.normal.textColor = backupColor;
        GUI.Label(position, text, style);
        style = backupStyle;
    }
    #endregion

    /// <summary>
    /// Parses the XML log entry
    /// </summary>
    /// <param name="title">Title.</param>
    private void ParseXMLog(GUIContent title)
    {
        // Clears the old components and sets loaded before checking the key. A title with no entry
        // therefore leaves the right page empty and is not retried on every pass.
        this.displaycomponents.Clear();
        this.loaded = true;

        // The check uses selectedEventLog and the lookup uses title.text. OnGUI builds the title
        // from selectedEventLog in event log mode, so both name the same key.
        if (this.eventLogEntries.ContainsKey(this.selectedEventLog))
        {
            XmlDocument xdoc = this.eventLogEntries[title.text]; 

            int i = 0; //debug

            // The document's first child is taken as the root, and its children as dated event
            // nodes. Each event node needs a date attribute: without one, Attributes["date"] is
            // null and reading .Value throws.
            XmlNode doc = xdoc.FirstChild;
            foreach (XmlNode node in doc.ChildNodes)
            {                
                // add the date section, one for every whole event log
                PostDateText(node.Attributes["date"].Value);
                
                //for each node inside
                foreach (XmlNode child in node.ChildNodes)
                {                  
                    
                    string[] splittext;

                    // Text and dialog children become one component per line. A choice child
                    // becomes a single player dialog component. Any other name is logged as an
                    // error and skipped, including non-element children such as comments, whose
                    // Name is "#comment".
                    switch (child.Name)
                    {
                        case "text":
                            // Splits on '\n' only, so "a\nb" gives two description components and
                            // an empty line gives an empty one.
                            splittext = child.InnerText.Split('\n');
                            foreach (string text in splittext)
                            {
                                this.PostDescriptionText(text);
                            }                            
                            break;
                        case "dialog":
                            splittext = child.InnerText.Split('\n');
                            foreach (string text in splittext)
                            {
                                this.PostDialogText(text);
                            }
                            break;
                        case "choice":
                            this.PostPlayerDialogText(child.InnerText);                             
                            break;
                        default:
                            Debug.LogError("Sth is wrong...");
                            break;
                    }
                }

                i = i + 1; // debug                
            }
        }
    }

    /// <summary>
    /// Posts the date text.
    /// </summary>
    /// <param name="text">Text.</param>
    private void PostDateText(string text) 
    {
        // Guards against calls made before Awake has created the list.
        if (this.displaycomponents == null)
        {
            this.displaycomponents = new List<DisplayComponent>();
            Debug.Log("Awake hasn't run yet, refactor Awake");
        }

        // Counted like every other Post method, for the dimming rule in OnGUI.
        this.lightCounter++;
        
        // Date text uses datetyle as its plain style, with the description italic and bold styles
        // for marked words.
        List<WordChunk> displaydialog = this.PrepareStringForDisplay(text, DisplayType.Date);
        this.displaycomponents.Add(new DisplayComponent(DisplayType.Date, displaydialog, null));        
    }

    /// <summary>
    /// Posts the description text.
    /// </summary>
    /// <param name="text">Text.</param>
    private void PostDescriptionText(string text) 
    {
        // Guards against calls made before Awake has created the list.
        if (this.displaycomponents == null)
        {
            this.displaycomponents = new List<DisplayComponent>();
            Debug.Log("Awake hasn't run yet, refactor Awake");
        }
        this.lightCounter++;

        // Marker characters in the line select descripstyle's italic, bold or color variant for
        // each word.
        List<WordChunk> displaydialog = this.PrepareStringForDisplay(text, DisplayType.DescriptionText);
        this.displaycomponents.Add(new DisplayComponent(DisplayType.DescriptionText, displaydialog, null));
    }

    /// <summary>
    /// Posts the dialog text.
    /// </summary>
    /// <param name="text">Text.</param>
    private void PostDialogText(string text)
    {
        if (this.displaycomponents == null)
        {
            this.displaycomponents = new List<DisplayComponent>();
            Debug.Log("Awake hasn't run yet, refactor Awake");
        }
        this.lightCounter++;

        // Dialog lines take their plain, italic and bold styles from the dialog style family.
        List<WordChunk> displaydialog = this.PrepareStringForDisplay(text, DisplayType.DialogText);
        this.displaycomponents.Add(new DisplayComponent(DisplayType.DialogText, displaydialog, null));
    }

    /// <summary>
    /// Posts the player dialog text.
    /// </summary>
    /// <param name="text">Text.</param>
    private void PostPlayerDialogText(string text)
    {
        if (this.displaycomponents == null)
        {
            this.displaycomponents = new List<DisplayComponent>();
            Debug.Log("Awake hasn't run yet, refactor Awake");
        }
        this.lightCounter++;

        // Choice children from the XML are shown with the player dialog styles, not as interactive
        // choice lines.
        List<WordChunk> displaydialog = this.PrepareStringForDisplay(text, DisplayType.PlayerDialogText);
        this.displaycomponents.Add(new DisplayComponent(DisplayType.PlayerDialogText, displaydialog, null));
    }

    /// <summary>
    /// Posts the choice.
    /// </summary>
    /// <param name="choices">Choices.</param>
    /// <param name="iconsName">Icons name.</param>
    /// <param name="isDialogChoice">Is dialog choice.</param>
    public void PostChoice(List<string> choices, List<string> iconsName, List<bool> isDialogChoice)
    {
        // here, we convert icons/choiceMessages/isDialogchoices from dialoguer to new format
        List<Texture> icons = new List<Texture>();
        // icons and choiceTypes get exactly one entry per icon name, in the same order as
        // iconsName.
        List<string> choiceTypes = new List<string>();

        if (this.displaycomponents == null)
        {
            this.displaycomponents = new List<DisplayComponent>();
            Debug.Log("Awake hasn't run yet, refactor Awake");
        }

        this.lightCounter++;
        // Index i of choices pairs with index i of iconsName and of isDialogChoice. If choices has
        // more elements than either list, the indexing below throws.
        foreach (string icontype in iconsName)
        {
            // Any name not listed, including an empty string, falls back to the generic icon.
            switch (icontype)
            {
                case "Generic":
                    icons.Add(ChoiceGenericIcon);
                    break;
                case "Combat":
                    icons.Add(ChoiceCombatIcon);
                    break;
                case "Tactics":
                    icons.Add(ChoiceTacticsIcon);
                    break;
                case "Hunting":
                    icons.Add(ChoiceHuntingIcon);
                    break;
                case "Diplomacy":
                    icons.Add(ChoiceDiplomacyIcon);
                    break;
                case "Leadership":
                    icons.Add(ChoiceLeaderchipIcon);
                    break;
                case "Healing":
                    icons.Add(ChoiceHealingIcon);
                    break;
                case "Scouting":
                    icons.Add(ChoiceScoutingIcon);
                    break;
                case "Follower choice":
                    icons.Add(ChoiceFollowerChoiceIcon);
                    break;
                case "Trading":
                    icons.Add(ChoiceTradingIcon);
                    break;
                case "Equipment":
                    icons.Add(ChoiceEquipmentIcon);
                    break;
                case "Valuables":
                    icons.Add(ChoiceValuablesIcon);
                    break;
                case "Rations":
                    icons.Add(ChoiceRationsIcon);
                    break;
                case "Medicine":
                    icons.Add(ChoiceMedicineIcon);
                    break;
                case "Offer gift":
                    icons.Add(ChoiceOfferGiftIcon);
                    break;
                case "Quit":
                    icons.Add(ChoiceQuitIcon);
                    break;
                default:
                    icons.Add(ChoiceGenericIcon);
                    break;
            }

            // Spaces are stripped after the prefix is added: "Follower choice" becomes
            // "choiceFollowerchoice" and "Offer gift" becomes "choiceOffergift". An unknown name
            // such as "Foo" becomes "choiceFoo" even though it got the generic icon, while an
            // empty name becomes "choiceGeneric".
            if (icontype == string.Empty)
            {
                choiceTypes.Add("choiceGeneric");
            }
            else
            {
                choiceTypes.Add("choice" + icontype.Replace(" ", string.Empty));
            }
        }
        //end of message icons conversion

        // making choice lines (better save to constant time than push back and achieve same result)
        List<ChoiceLine> cline = new List<ChoiceLine>();
        for (int i = 0; i < choices.Count; i++)
        {
            // Each line keeps its icon, its type string, its raw text, the styled word chunks and
            // the dialog flag together.
            cline.Add(new ChoiceLine(icons[i],
                                choiceTypes[i],
                                choices[i],
                                PrepareStringForDisplay(choices[i], DisplayType.Choice),
                                isDialogChoice[i]));

        }

        // All lines go into one Choice component, with dtext null. OnGUI reads only the choices
        // list for this type.
        this.displaycomponents.Add(new DisplayComponent(DisplayType.Choice, null, cline));
    }
    /// <summary>
    /// Takes the string and parses it, returns string chunks of data to display in a window
    /// returns string with all special chars removed to count the size of the textfield (special chars xml style)
    /// </summary>
    /// <returns>The string for display.</returns>
    /// <param name="str">String.</param>
    /// <param name="displaytype">Displaytype.</param>
    private List<WordChunk> PrepareStringForDisplay(string str, DisplayType displaytype)
    {
        // if specific rules ran for particular item the catgory would be set to smth other than 0 here
        // I need to set this in 2 spots - after that item ends and setting to standard - and when there's an uncommon case
        // and it needs weving back -errors

        #region AssignGUIStylesFromDisplaytype
        GUIStyle defaultoutputtext;
        // defaultoutputtext2 always keeps the plain style, so the current default can switch to a
        // marked style and back again.
        GUIStyle defaultoutputtext2;
        GUIStyle outputtextitalics;
        GUIStyle outputtextbold;
        GUIStyle outputtextcolor;
        // category records which marked run is open across words: 0 none, 1 italic, 2 bold, 3
        // color.
        int category = 0;

        // Only the Choice type has its own color style. For the other types, '$' words use the
        // bold style, and Date words fall back to the description italic and bold styles.
        if (displaytype == DisplayType.Date)
        {
            defaultoutputtext = this.datetyle;
            defaultoutputtext2 = this.datetyle;
            outputtextitalics = this.descripstyleitalics;
            outputtextbold = this.descripstylebold;
            outputtextcolor = this.descripstylebold;
        }
        else if (displaytype == DisplayType.Choice)
        {
            defaultoutputtext = dialogui.choicestyle;
            defaultoutputtext2 = dialogui.choicestyle;
            outputtextitalics = this.choicestyleitalics;
            outputtextbold = this.choicestylebold;
            outputtextcolor = this.choicestylecolor;
        }
        else if (displaytype == DisplayType.DescriptionText)
        {
            defaultoutputtext = dialogui.descripstyle;
            defaultoutputtext2 = dialogui.descripstyle;
            outputtextitalics = this.descripstyleitalics;
            outputtextbold = this.descripstylebold;
            outputtextcolor = this.descripstylebold;
        }
        else if (displaytype == DisplayType.DialogText)
        {
            defaultoutputtext = dialogui.dialogstyle;
            defaultoutputtext2 = dialogui.dialogstyle;
            outputtextitalics = this.dialogstyleitalics;
            outputtextbold = this.dialogstylebold;
            outputtextcolor = this.dialogstylebold;
        }
        else //being player dialog text
        {
            defaultoutputtext = dialogui.playerdialogstyle;
            defaultoutputtext2 = dialogui.playerdialogstyle;
            outputtextitalics = this.playerdialogstyleitalics;
            outputtextbold = this.playerdialogstylebold;
            outputtextcolor = this.playerdialogstylebold;
        }
        #endregion

        // Splits on single spaces. Two spaces in a row give an empty word, which is dropped at the
        // end.
        string[] tempsplitls = str.Split(' ');

        List<WordChunk> output = new List<WordChunk>();

        // go throught the words
        for (int i = 0; i < tempsplitls.Length; i++)
        {
            // Counts of '/', '*' and '$' found in this word; they decide how the word changes the
            // run state.
            int normaltext = 0;
            int boldtext = 0;
            int colortext = 0;

            // find special characters
            string curstring = tempsplitls[i];
            // Each marker is counted and removed wherever it appears in the word, and x-- re-reads
            // the same position after a removal. For example, "/hello" gives normaltext 1 and
            // leaves "hello".
            for (int x = 0; x < curstring.Length; x++)
            {
                if (curstring[x] == '/')
                {
                    normaltext = normaltext + 1;

                    curstring = curstring.Remove(x, 1);
                    x--;
                }
                else if (curstring[x] == '*')
                {
                    boldtext = boldtext + 1;

                    curstring = curstring.Remove(x, 1);
                    x--;
                }
                else if (curstring[x] == '$')
                {
                    colortext = colortext + 1;

                    curstring = curstring.Remove(x, 1);
                    x--;
                }

            }

            #region textParse
            // A word without markers takes the current default, which is a marked style while a
            // run is open.
            GUIStyle displaystyle = defaultoutputtext;

            // this bit parses if text is special and normal text at the same time
            //bold and colored is not yet supported I think
            if (normaltext == 0 && boldtext == 0 && colortext == 0)
            {

            }
            else if (normaltext > 0 && boldtext == 0 && colortext == 0)
            {
                // One '/' with no run open starts an italic run, so this word and the following
                // plain words are italic. One '/' while any run is open closes it: this word is
                // italic and the default returns to plain. Two '/' with no run open style just
                // this word. For example, "/a b c/ d" gives a, b and c italic and d plain.
                if (normaltext == 1 && category == 0)
                {//if set previously to normaltext and character set = category
                    displaystyle = outputtextitalics;
                    defaultoutputtext = outputtextitalics;
                    category = 1;
                }
                else if (normaltext == 1)
                {// will switch to regular mode
                    displaystyle = outputtextitalics;
                    defaultoutputtext = defaultoutputtext2; // default tomake sure
                    category = 0;
                }
                else if (normaltext == 2 && category == 0)
                {
                    displaystyle = outputtextitalics;
                    defaultoutputtext = defaultoutputtext2;
                    category = 0;
                }
                else
                {
                    // Reached with three or more '/', or two while a run is open. The word is
                    // logged and drawn plain, and italics become the default with category 1.
                    Debug.LogError("Uncommon word format with the special characters, revise XML");
                    displaystyle = defaultoutputtext2;
                    defaultoutputtext = outputtextitalics;
                    category = 1;
                }
                // boldtext is always needed in all formats I think (will it cause an error without it tho)
                // do the same thing for bold and normal
            }
            else if (boldtext > 0 && normaltext == 0 && colortext == 0)
            {
                //*
                if (boldtext == 1 && category == 0)
                {
                    // Bold follows the same open, close and single-word pattern as italics, using
                    // '*' and category 2.
                    displaystyle = outputtextbold;
                    defaultoutputtext = outputtextbold;
                    category = 2;
                }
                else if (boldtext == 1)
                {//return to regular?
                    displaystyle = outputtextbold;
                    defaultoutputtext = defaultoutputtext2; // default tomake sure
                    category = 0;
                }
                else if (boldtext == 2 && category == 0)
                {
                    displaystyle = outputtextbold;
                    defaultoutputtext = defaultoutputtext2;
                    category = 0;
                }
                else {
                    // Reached with three or more '*', or two while a run is open. The word is
                    // drawn plain and bold becomes the default.
                    Debug.LogError("Uncommon word format with the special characters, revise XML");
                    displaystyle = defaultoutputtext2;
                    defaultoutputtext = outputtextbold;
                    category = 2;
                }
            }
            else if (colortext > 0 && normaltext == 0 && boldtext == 0)
            {
                // Color uses the same pattern with '$' and category 3.
                if (colortext == 1 && category == 0)
                {
                    displaystyle = outputtextcolor;
                    defaultoutputtext = outputtextcolor;
                    category = 3;
                }
                else if (colortext == 1)
                {//return to regular?
                    displaystyle = outputtextcolor;
                    defaultoutputtext = defaultoutputtext2; // default tomake sure
                    category = 0;
                }
                else if (colortext == 2 && category == 0)
                {
                    displaystyle = outputtextcolor;
                    defaultoutputtext = defaultoutputtext2;
                    category = 0;
                }
                else
                {
                    // Reached with three or more '$', or two while a run is open. The word is
                    // drawn plain and the color style becomes the default.
                    Debug.LogError("Uncommon word format with the special characters, revise XML");
                    displaystyle = defaultoutputtext2;
                    defaultoutputtext = outputtextcolor;
                    category = 3;
                }
            }
            else
            {
                // A word mixing marker kinds is logged, drawn plain, and closes any open run.
                Debug.LogError("Too many kinds of special characters in one word, revise XML/String");
                displaystyle = defaultoutputtext2;
                defaultoutputtext = defaultoutputtext2;
                category = 0;
            }
            #endregion
            // textformated with tags removed - for final output separate words
            if (curstring.Length > 0)
            {
                output.Add(new WordChunk(displaystyle, curstring));
            }
        }

        // The chunks keep the word order, with markers removed and no spaces. OnGUI adds the space
        // width back between them while laying them out.
        return output;
    }
}
