/*
 * Shows short-lived player messages and large centred titles on the HUD through Unity's
 * immediate-mode GUI, and opens the game log from a button or key. ShowMessage and ShowTitle add
 * entries to two queues. Update counts each entry's Life down by frame time and drops it once it
 * reaches zero, while OnGUI draws the entries with an alpha taken from the remaining Life. Whether
 * an object tagged CombatManager exists is checked again and again and picks the normal or battle
 * path: which HUD positions the messages, which state object gates drawing, and which log gets
 * copies of messages.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PlayerMessage : DialogGUI
{
    /// <summary>
    /// Cached singleton. Awake sets it, and the Instance getter fills it lazily from the object
    /// tagged PlayerMessage if it is still null.
    /// </summary>
    private static PlayerMessage instance = null;

    public static PlayerMessage Instance
    {
        get
        {
            // The tag search runs a second time to fetch the component, so the lookup only happens
            // while the cache is empty. If no tagged object exists, the getter returns null.
            if (instance == null && GameObject.FindGameObjectWithTag("PlayerMessage") != null)
            {
                instance = GameObject.FindGameObjectWithTag("PlayerMessage").GetComponent<PlayerMessage>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Only one of these two HUD references is normally set: mainScreenHUD outside combat and
    /// battleHUD in combat. OnGUI takes the message stack's starting height from whichever is
    /// present.
    /// </summary>
    private MainScreenHUD mainScreenHUD;
    private BattleHUD battleHUD;

    public Texture bulletPoint;
    public Texture bulletPointBackground;
    public int bulletPointBackgroundOffsetX = 10;
    public int bulletPointBackgroundOffsetY = 3;

    public Texture titleBackground;
    public Texture titleBackgroundTop;
    public Texture titleBackgroundBottom;

    private GUIStyle logButtonStyle;
    /// <summary>
    /// Set by OnGUI while the pointer is over the log button and read by Update, where it stops
    /// messages from fading and pulls recent history back on screen.
    /// </summary>
    private bool mouseOverLogButton;

    /// <summary>
    /// On-screen message queue with the oldest entry at index 0. Only indices below
    /// maxMessagesDisplayed are drawn or aged, so newer entries wait until earlier ones expire.
    /// </summary>
    private List<Message> listMessages;
    /// <summary>
    /// Title queue shown one at a time. Only index 0 is drawn and aged, and later titles wait
    /// behind it.
    /// </summary>
    private List<MessageTitle> listTitles;

    public int maxMessagesDisplayed = 10;
    public int messageDisplayTime = 6;
    public int titleDisplayTime = 5;
    public int messageMarginLeft = 2;
    public int messageOffset = 6;
    /// <summary>
    /// Subtracted from the starting top, so the default of -5 moves the first message 5 pixels
    /// further down.
    /// </summary>
    public int messageOffsetFirst = -5;
    /// <summary>
    /// Height above the battle HUD's tactics dock where the battle log button and the first battle
    /// message are placed.
    /// </summary>
    private int selectorLogHeight = 116;

    [HideInInspector]
    public GUIStyle messageStyle;
    private GUIStyle titleStylePM;
    private GUIStyle subtitleStyle;

    private string applicationloadedName;

    void Awake()
    {
        // Overwrites any value the Instance getter cached, so the most recently awoken component
        // wins.
        instance = this;
        listMessages = new List<Message>();
        listTitles = new List<MessageTitle>();
    }

    public int MessageQueueCount
    {
        get { return listMessages.Count; }
    }

    public int TitleQueueCount
    {
        get { return listTitles.Count; }
    }

    // Use this for initialization
    void Start()
    {
        GameObject findMainScreenHUD = GameObject.Find("MainScreenHUD");
        tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();

        // The scene name is cached once here. OnGUI compares it with "TitleScreen" to hide the log
        // button and messages on that screen.
        applicationloadedName = Application.loadedLevelName;

        // The MainScreenHUD object is tried first. The HUD tag is searched only when that object
        // is absent, so a scene never gets both references here.
        if (findMainScreenHUD != null)
        {
            mainScreenHUD = findMainScreenHUD.GetComponent<MainScreenHUD>();
        }
        else
        {
            findMainScreenHUD = GameObject.FindGameObjectWithTag("HUD");

            if (findMainScreenHUD != null)
            {
                battleHUD = findMainScreenHUD.GetComponent<BattleHUD>();
            }
        }

        messageStyle = GUIStyleLibrary.Instance.headline18Style;
        titleStylePM = GUIStyleLibrary.Instance.headline28SerifStyle;
        subtitleStyle = GUIStyleLibrary.Instance.headline24SerifStyle;
        logButtonStyle = GUIStyleLibrary.Instance.buttonGameLogStyle;
        _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
    }

    private void OnGUI()
    {
        // Depth 0 puts this GUI in front of GUI drawn with a higher depth.
        GUI.depth = 0;
        int left = marginleft5;
        int top;

        // top is the bottom edge that the message stack grows upward from. For example, with a
        // 1080 pixel screen and a playerMessageOffset of 200, top = 1080 - 200 - (-5) = 885.
        if (mainScreenHUD != null)
        {
            top = Screen.height - mainScreenHUD.playerMessageOffset - messageOffsetFirst;
        }
        else if (battleHUD != null)
        {
            top = Screen.height + battleHUD.dockItemsTacticsPosY - selectorLogHeight - messageOffsetFirst;
        }
        else
        {
            top = Screen.height - messageOffsetFirst;
        }

        // The HUD references are looked up again every GUI call while they are missing, so a HUD
        // that appears after Start, for example after entering or leaving combat, is still picked
        // up.
        if (mainScreenHUD == null && GameObject.FindGameObjectWithTag("CombatManager") == null)
        {
            GameObject findMainScreenHUD = GameObject.Find("MainScreenHUD");

            if (findMainScreenHUD != null)
            {
                mainScreenHUD = findMainScreenHUD.GetComponent<MainScreenHUD>();
            }
        }

        if (battleHUD == null && GameObject.FindGameObjectWithTag("CombatManager") != null)
        {
            GameObject findMainScreenHUD = GameObject.FindGameObjectWithTag("HUD");

            if (findMainScreenHUD != null && findMainScreenHUD.GetComponent<BattleHUD>() != null)
            {
                battleHUD = findMainScreenHUD.GetComponent<BattleHUD>();
            }
        }

        // On the title screen neither the log button nor the message list is drawn, though titles
        // still are.
        if (applicationloadedName != "TitleScreen")
        {
            if (GameObject.FindGameObjectWithTag("CombatManager") == null)
            {
                // Outside combat the log button only works in PlayMode, so it is hidden while a
                // menu is open.
                if (GamePlay.instance.CurrentGameState == GamePlay.GameState.PlayMode)
                {
                    // The button sits in the bottom-left corner and is sized to the hover
                    // background texture of the log button style. A click opens the log on the
                    // player messages page and empties the queue, so messages do not pile up again
                    // after the log is closed.
                    if (GUI.Button(new Rect(0, Screen.height - logButtonStyle.hover.background.height, logButtonStyle.hover.background.width, logButtonStyle.hover.background.height), string.Empty, logButtonStyle))
                    {
                        GamePlay.instance.SwitchGUIState(GamePlay.MenuState.GameLog);
                        GamePlay.instance.SwitchGameState(GamePlay.GameState.Menu);
                        GameLogGUI.instance.SwitchGameLogMode(GameLogGUI.LogOption.PlayerMessages);

                        listMessages.Clear();
                    }
                    else if (cInput.GetKeyDown("Log") && Event.current.type == EventType.Repaint && GamePlay.instance.CurrentGUIState != GamePlay.MenuState.SaveMenu
                        && mainScreenHUD != null && !mainScreenHUD.ConsoleOpen)
                    {
                        GamePlay.instance.SwitchGUIState(GamePlay.MenuState.GameLog);
                        GamePlay.instance.SwitchGameState(GamePlay.GameState.Menu);
                    }

                    // This uses the same rectangle as the button above. While it holds the
                    // pointer, Update keeps messages alive, and MainScreenHUD is told through
                    // MousePartOverview that the pointer is over this part of the screen.
                    if (new Rect(0, Screen.height - logButtonStyle.hover.background.height, logButtonStyle.hover.background.width, logButtonStyle.hover.background.height).Contains(Event.current.mousePosition))
                    {
                        if (mainScreenHUD != null)
                        {
                            mainScreenHUD.MousePartOverview = true;
                        }
                        mouseOverLogButton = true;
                    }
                    else
                    {
                        mouseOverLogButton = false;
                    }
                }

                // Messages are hidden while the log itself is open.
                if (GamePlay.instance.CurrentGUIState != GamePlay.MenuState.GameLog && listMessages != null && listMessages.Count > 0)
                {
                    // The loop starts at the highest drawable index and moves top upward before
                    // each draw, so the newest visible message sits at the bottom and older ones
                    // stack above it. With 12 queued and a limit of 10, it draws indices 9 down to
                    // 0, and 10 and 11 stay hidden.
                    for (int i = Mathf.Min(maxMessagesDisplayed - 1, listMessages.Count - 1); i > -1; i--)
                    {
                        top -= (int)messageStyle.CalcSize(new GUIContent(listMessages[i].Text)).y + messageOffset;

                        Color originalcolor = GUI.color;

                        // Alpha is Life clamped to 0..1, so a message is fully opaque until its
                        // last second and then fades. Life 3.2 gives alpha 1, and Life 0.4 gives
                        // 0.4.
                        GUI.color = new Color(originalcolor.r, originalcolor.g, originalcolor.b, Mathf.Clamp((float)listMessages[i].Life, 0, 1));

                        GUI.DrawTexture(new Rect(left - bulletPointBackgroundOffsetX, top - bulletPointBackgroundOffsetY, bulletPointBackground.width, bulletPointBackground.height),
                        bulletPointBackground);

                        GUI.DrawTexture(new Rect(left, top, bulletPoint.width, bulletPoint.height),
                        bulletPoint);

                        // The text takes the message's own colour but keeps the same fade alpha as
                        // its bullet textures.
                        GUI.color = new Color(listMessages[i].Color.r, listMessages[i].Color.g, listMessages[i].Color.b, Mathf.Clamp((float)listMessages[i].Life, 0, 1));

                        DrawOutline(new Rect(left + bulletPoint.width + this.messageMarginLeft, top, messageStyle.CalcSize(new GUIContent(listMessages[i].Text)).x, messageStyle.CalcSize(new GUIContent(listMessages[i].Text)).y),
                        new GUIContent(listMessages[i].Text), messageStyle, Color.black, 1);

                        // GUI.color is global GUI state and is restored so later GUI drawing is
                        // not tinted or faded.
                        GUI.color = originalcolor;
                    }
                }
            }
            else
            {
                if (GamePlayBMode.INSTANCE.CurrentGUIState == GamePlayBMode.MenuState.None)
                {
                    // In battle the button sits above the tactics dock and is only half the
                    // texture height plus marginleft5 tall.
                    if (GUI.Button(new Rect(0, Screen.height + battleHUD.dockItemsTacticsPosY - selectorLogHeight, logButtonStyle.hover.background.width, logButtonStyle.hover.background.height / 2 + marginleft5), string.Empty, logButtonStyle))
                    {
                        GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.GameLog);
                        listMessages.Clear();
                    }
                    else if (cInput.GetKeyDown("Log") && Event.current.type == EventType.Repaint)
                    {
                        GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.GameLog);
                    }

					if (new Rect(0, Screen.height + battleHUD.dockItemsTacticsPosY - selectorLogHeight, logButtonStyle.hover.background.width, logButtonStyle.hover.background.height / 2 + marginleft5).Contains(Event.current.mousePosition))
                    {
                        mouseOverLogButton = true;
                    }
                    else
                    {
                        mouseOverLogButton = false;
                    }
                }

                // Unlike the non-combat loop, this one draws at the current top before moving
                // upward, so the newest visible message is drawn exactly at the starting height.
                if (GamePlayBMode.INSTANCE.CurrentGUIState != GamePlayBMode.MenuState.GameLog && listMessages != null && listMessages.Count > 0)
                {
                    for (int i = Mathf.Min(maxMessagesDisplayed - 1, listMessages.Count - 1); i > -1; i--)
                    {
                        Color originalcolor = GUI.color;

                        GUI.color = new Color(originalcolor.r, originalcolor.g, originalcolor.b, Mathf.Clamp((float)listMessages[i].Life, 0, 1));

                        GUI.DrawTexture(new Rect(left - bulletPointBackgroundOffsetX, top - bulletPointBackgroundOffsetY, bulletPointBackground.width, bulletPointBackground.height),
                        bulletPointBackground);

                        GUI.DrawTexture(new Rect(left, top, bulletPoint.width, bulletPoint.height),
                        bulletPoint);

                        GUI.color = new Color(listMessages[i].Color.r, listMessages[i].Color.g, listMessages[i].Color.b, Mathf.Clamp((float)listMessages[i].Life, 0, 1));

                        DrawOutline(new Rect(left + bulletPoint.width + this.messageMarginLeft, top, messageStyle.CalcSize(new GUIContent(listMessages[i].Text)).x, messageStyle.CalcSize(new GUIContent(listMessages[i].Text)).y),
                        new GUIContent(listMessages[i].Text), messageStyle, Color.black, 1);

                        top -= (int)messageStyle.CalcSize(new GUIContent(listMessages[i].Text)).y + messageOffset;

                        GUI.color = originalcolor;
                    }
                }
            }
        }

        if (listTitles != null)
        {
            if (GameObject.FindGameObjectWithTag("CombatManager") == null)
            {
                if (listTitles.Count > 0 && GamePlay.instance.CurrentGameState == GamePlay.GameState.PlayMode)
                {
                    GUIContent titleContent = new GUIContent(listTitles[0].Text);
                    // The title is centred horizontally and sits in a band ending at a quarter of
                    // the screen height. titleTop is where a subtitle starts, and the background
                    // begins one title height above it.
                    float titleLeft = Screen.width / 2 - (int)titleStylePM.CalcSize(titleContent).x / 2;
                    float titleTop = Screen.height / 4;
                    float titleTopBackground = titleTop - ((int)titleStylePM.CalcSize(titleContent).y);
                    float titleLeftBackground = Screen.width / 2 - titleBackground.width / 2;
                    float titleBackgroundHeight;

                    // With a subtitle, the background stretches from the top of the title down to
                    // the bottom of the subtitle; without one it covers only the title's height.
                    if (listTitles[0].Subtitle != string.Empty)
                    {
                        titleBackgroundHeight = (titleTop + subtitleStyle.CalcSize(new GUIContent(listTitles[0].Subtitle)).y) - titleTopBackground;
                    }
                    else
                    {
                        titleBackgroundHeight = titleStylePM.CalcSize(titleContent).y;
                    }

                    Color originalcolor = GUI.color;

                    // During the first second of a title's life it fades in: alpha = 1 -
                    // clamp(Life - (titleDisplayTime - 1), 0, 1). With titleDisplayTime 5 and Life
                    // 4.7, alpha is 1 - 0.7 = 0.3. After that the title stays opaque until its
                    // final second fades it out.
                    if (listTitles[0].Life > listTitles[0].StartLife - 1)
                    {
                        float alpha = 1 - Mathf.Clamp((float)listTitles[0].Life - (titleDisplayTime - 1), 0, 1);
                        GUI.color = new Color(originalcolor.r, originalcolor.g, originalcolor.b, alpha);
                    }
                    else
                    {
                        GUI.color = new Color(originalcolor.r, originalcolor.g, originalcolor.b, Mathf.Clamp((float)listTitles[0].Life, 0, 1));
                    }

                    // The middle texture is stretched to the computed height. The top and bottom
                    // cap textures are placed directly above and below it at their natural size.
                    GUI.DrawTexture(new Rect(titleLeftBackground, titleTopBackground, titleBackground.width, titleBackgroundHeight), titleBackground, ScaleMode.StretchToFill);
                    GUI.DrawTexture(new Rect(titleLeftBackground, titleTopBackground - titleBackgroundTop.height, titleBackgroundTop.width, titleBackgroundTop.height), titleBackgroundTop);
                    GUI.DrawTexture(new Rect(titleLeftBackground, titleTopBackground + titleBackgroundHeight, titleBackgroundBottom.width, titleBackgroundBottom.height), titleBackgroundBottom);

                    DrawOutline(new Rect(titleLeft, titleTopBackground, titleStylePM.CalcSize(titleContent).x, titleStylePM.CalcSize(titleContent).y), titleContent, titleStylePM, Color.black, 2);

                    if (listTitles[0].Subtitle != string.Empty)
                    {
                        GUIContent subtitleContent = new GUIContent(listTitles[0].Subtitle);
                        float subtitleleft = Screen.width / 2 - subtitleStyle.CalcSize(subtitleContent).x / 2;

                        DrawOutline(new Rect(subtitleleft, titleTop, subtitleStyle.CalcSize(subtitleContent).x, subtitleStyle.CalcSize(subtitleContent).y), subtitleContent, subtitleStyle, Color.black, 2);
                    }

                    GUI.color = originalcolor;
                }
            }
            else
            {
                // In combat the title is drawn whatever the game state is, while the branch above
                // only draws it in PlayMode.
                if (listTitles.Count > 0)
                {
                    GUIContent titleContent = new GUIContent(listTitles[0].Text);
                    float titleLeft = Screen.width / 2 - (int)titleStylePM.CalcSize(titleContent).x / 2;
                    float titleTop = Screen.height / 4;
                    float titleTopBackground = titleTop - ((int)titleStylePM.CalcSize(titleContent).y);
                    float titleLeftBackground = Screen.width / 2 - titleBackground.width / 2;
                    float titleBackgroundHeight;

                    if (listTitles[0].Subtitle != string.Empty)
                    {
                        titleBackgroundHeight = (titleTop + subtitleStyle.CalcSize(new GUIContent(listTitles[0].Subtitle)).y) - titleTopBackground;
                    }
                    else
                    {
                        titleBackgroundHeight = titleStylePM.CalcSize(titleContent).y;
                    }

                    Color originalcolor = GUI.color;

                    if (listTitles[0].Life > listTitles[0].StartLife - 1)
                    {
                        float alpha = 1 - Mathf.Clamp((float)listTitles[0].Life - (titleDisplayTime - 1), 0, 1);
                        GUI.color = new Color(originalcolor.r, originalcolor.g, originalcolor.b, alpha);
                    }
                    else
                    {
                        GUI.color = new Color(originalcolor.r, originalcolor.g, originalcolor.b, Mathf.Clamp((float)listTitles[0].Life, 0, 1));
                    }

                    GUI.DrawTexture(new Rect(titleLeftBackground, titleTopBackground, titleBackground.width, titleBackgroundHeight), titleBackground, ScaleMode.StretchToFill);
                    GUI.DrawTexture(new Rect(titleLeftBackground, titleTopBackground - titleBackgroundTop.height, titleBackgroundTop.width, titleBackgroundTop.height), titleBackgroundTop);
                    GUI.DrawTexture(new Rect(titleLeftBackground, titleTopBackground + titleBackgroundHeight, titleBackgroundBottom.width, titleBackgroundBottom.height), titleBackgroundBottom);

                    DrawOutline(new Rect(titleLeft, titleTopBackground, titleStylePM.CalcSize(titleContent).x, titleStylePM.CalcSize(titleContent).y), titleContent, titleStylePM, Color.black, 2);

                    if (listTitles[0].Subtitle != string.Empty)
                    {
                        GUIContent subtitleContent = new GUIContent(listTitles[0].Subtitle);
                        float subtitleleft = Screen.width / 2 - subtitleStyle.CalcSize(subtitleContent).x / 2;

                        DrawOutline(new Rect(subtitleleft, titleTop, subtitleStyle.CalcSize(subtitleContent).x, subtitleStyle.CalcSize(subtitleContent).y), subtitleContent, subtitleStyle, Color.black, 2);
                    }
                    
                    GUI.color = originalcolor;
                }
            }
        }
    }

    void Update()
    {
        // The game log history is capped at 1000 entries by dropping the oldest one. Only one is
        // removed per frame, so a larger overflow shrinks over several frames.
        if (GameLogGUI.instance != null && GameLogGUI.instance.ListPlayerMessages != null && GameLogGUI.instance.ListPlayerMessages.Count > 1000)
        {
            GameLogGUI.instance.ListPlayerMessages.RemoveAt(0);
        }

        if (GameObject.FindGameObjectWithTag("CombatManager") != null)
        {
            // While the pointer is over the log button, messages stop ageing, and any message
            // already fading is raised back to a Life of 1 so it is fully opaque again.
            if (mouseOverLogButton && GamePlayBMode.INSTANCE.CurrentGUIState != GamePlayBMode.MenuState.GameLog)
            {
                foreach (Message message in listMessages)
                {
                    if (message.Life < 1)
                    {
                        message.Life = 1;
                    }
                }

                // The queue is topped up to maxMessagesDisplayed from battle log history. The log
                // is read newest first and skips as many of its newest entries as the queue
                // already holds. Each copy is inserted at index 0, so the oldest ends up first.
                // With 3 queued, 20 in the log and a limit of 10, log entries 16 down to 10 are
                // added.
                if (listMessages.Count < maxMessagesDisplayed)
                {
                    for (int i = listMessages.Count; i < maxMessagesDisplayed; i++)
                    {
                        if (i > BattleLogGUI.instance.ListPlayerMessages.Count - 1)
                        {
                            break;
                        }

                        Message message = BattleLogGUI.instance.ListPlayerMessages[BattleLogGUI.instance.ListPlayerMessages.Count - 1 - i];

                        // Copies start with a Life of 0. While the pointer stays on the button,
                        // the next Update raises them to 1. Once the pointer leaves, they fade out
                        // within a second.
                        listMessages.Insert(0, new Message(message.Text, 0.0d, message.Color));
                    }
                }
            }
            else if (listMessages.Count > 0)
            {
                // The loop counts downward so that removing index i never shifts an entry that has
                // not been visited yet. Entries beyond the display limit keep their full Life
                // until they move into range.
                for (int i = Mathf.Min(maxMessagesDisplayed - 1, listMessages.Count - 1); i > -1; i--)
                {
                    if (listMessages[i].Life > 0)
                    {
                        listMessages[i].Life -= Time.deltaTime;
                    }
                    else
                    {
                        // An entry is removed on the first frame its Life is no longer positive,
                        // so it is drawn at alpha 0 for at most that frame.
                        listMessages.Remove(listMessages[i]);
                    }
                }
            }
        }
        else
        {
            if (mouseOverLogButton && GamePlay.instance.CurrentGUIState != GamePlay.MenuState.GameLog)
            {
                foreach (Message message in listMessages)
                {
                    if (message.Life < 1)
                    {
                        message.Life = 1;
                    }
                }

                if (listMessages.Count < maxMessagesDisplayed)
                {
                    // This is the same top-up as the battle branch, but it reads from the game log
                    // history.
                    for (int i = listMessages.Count; i < maxMessagesDisplayed; i++)
                    {
                        if (i > GameLogGUI.instance.ListPlayerMessages.Count - 1)
                        {
                            break;
                        }

                        Message message = GameLogGUI.instance.ListPlayerMessages[GameLogGUI.instance.ListPlayerMessages.Count - 1 - i];

                        listMessages.Insert(0, new Message(message.Text, 0.0d, message.Color));
                    }
                }
            }
            else if (listMessages.Count > 0)
            {
                for (int i = Mathf.Min(maxMessagesDisplayed - 1, listMessages.Count - 1); i > -1; i--)
                {
                    if (listMessages[i].Life > 0)
                    {
                        listMessages[i].Life -= Time.deltaTime;
                    }
                    else
                    {
                        listMessages.Remove(listMessages[i]);
                    }
                }
            }
        }

        if (listTitles.Count > 0)
        {
            if (GameObject.FindGameObjectWithTag("CombatManager") == null)
            {
                // Outside combat, titles only age in PlayMode, so a title shown before a menu
                // opens keeps its remaining time until play resumes.
                if (GamePlay.instance.CurrentGameState == GamePlay.GameState.PlayMode)
                {
                    if (listTitles[0].Life > 0)
                    {
                        listTitles[0].Life -= Time.deltaTime;
                    }
                    else
                    {
                        listTitles.Remove(listTitles[0]);
                    }
                }
            }
            else
            {
                if (listTitles[0].Life > 0)
                {
                    listTitles[0].Life -= Time.deltaTime;
                }
                else
                {
                    listTitles.Remove(listTitles[0]);
                }
            }
        }
    }

    public void ShowMessage(string text)
    {
        // The on-screen copy lives for the player's chosen message speed from the options, while
        // the logged copy is stored with messageDisplayTime. On the title screen the message is
        // shown but not logged.
        Message newMessage = new Message(text, OptionsMenu.Instance.playerMessageSpeed, Color.white);

        listMessages.Add(newMessage);

        // The log is chosen by scene state: the game log outside combat and the battle log when a
        // CombatManager exists. This overload uses white text.
        if (Application.loadedLevelName != "TitleScreen" && GameObject.FindGameObjectWithTag("CombatManager") == null)
        {
            GameLogGUI.instance.ListPlayerMessages.Add(new Message(text, (double)messageDisplayTime, Color.white));
        }
        else if (GameObject.FindGameObjectWithTag("CombatManager") != null)
        {
            BattleLogGUI.instance.ListPlayerMessages.Add(new Message(text, (double)messageDisplayTime, Color.white));
        }
    }

    public void ShowMessage(string text, Color color, bool isChat = false)
    {
        // This is the same as the plain overload but tints the text. The isChat flag is accepted
        // but not read here.
        Message newMessage = new Message(text, OptionsMenu.Instance.playerMessageSpeed, color);
        listMessages.Add(newMessage);

        if (Application.loadedLevelName != "TitleScreen" && GameObject.FindGameObjectWithTag("CombatManager") == null)
        {
            GameLogGUI.instance.ListPlayerMessages.Add(new Message(text, messageDisplayTime, color));
        }
        else if (GameObject.FindGameObjectWithTag("CombatManager") != null)
        {
            BattleLogGUI.instance.ListPlayerMessages.Add(new Message(text, messageDisplayTime, color));
        }
    }

    public void ShowMessage(string text, float displayTime)
    {
        // Here the caller's displayTime sets the Life of both the on-screen copy and the logged
        // copy, overriding the options speed.
        Message newMessage = new Message(text, displayTime, Color.white);
        listMessages.Add(newMessage);

        if (Application.loadedLevelName != "TitleScreen" && GameObject.FindGameObjectWithTag("CombatManager") == null)
        {
            GameLogGUI.instance.ListPlayerMessages.Add(new Message(text, displayTime, Color.white));
        }
        else if (GameObject.FindGameObjectWithTag("CombatManager") != null)
        {
            BattleLogGUI.instance.ListPlayerMessages.Add(new Message(text, displayTime, Color.white));
        }
    }

    public void ShowMessage(string text, Color color, float displayTime)
    {
        // This combines a caller-chosen colour with a caller-chosen Life, and both are also
        // applied to the logged copy.
        Message newMessage = new Message(text, displayTime, color);
        listMessages.Add(newMessage);

        if (Application.loadedLevelName != "TitleScreen" && GameObject.FindGameObjectWithTag("CombatManager") == null)
        {
            GameLogGUI.instance.ListPlayerMessages.Add(new Message(text, displayTime, color));
        }
        else if (GameObject.FindGameObjectWithTag("CombatManager") != null)
        {
            BattleLogGUI.instance.ListPlayerMessages.Add(new Message(text, displayTime, color));
        }
    }

    public void ShowTitle(string text)
    {
        // The language handler is fetched again if it has not been set yet, for example when a
        // title is requested before Start has run.
        if (_languageHandler == null)
        {
            _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
        }

        // The text is passed through ShowTranslation with English as the language argument before
        // it is queued, and it lives for titleDisplayTime seconds with no subtitle.
        MessageTitle newMessage = new MessageTitle(_languageHandler.ShowTranslation(text, LanguagesSupported.en, false), string.Empty, titleDisplayTime);
        listTitles.Add(newMessage);
    }

    public void ShowTitle(string text, float displayTime)
    {
        if (_languageHandler == null)
        {
            _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
        }

        // This is the same as the single-argument overload, but the caller's displayTime sets the
        // title's Life.
        MessageTitle newMessage = new MessageTitle(_languageHandler.ShowTranslation(text, LanguagesSupported.en, false), string.Empty, displayTime);
        listTitles.Add(newMessage);
    }

    public void ShowTitle(string text, string subtitle)
    {
        if (_languageHandler == null)
        {
            _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
        }

        // This overload queues text and subtitle as given, without calling ShowTranslation.
        MessageTitle newMessage = new MessageTitle(text, subtitle, titleDisplayTime);
        listTitles.Add(newMessage);
    }

    public void ShowTitle(string text, string subtitle, float displayTime)
    {
        if (_languageHandler == null)
        {
            _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
        }

        // Only the title text is passed through ShowTranslation. The subtitle is queued as given.
        MessageTitle newMessage = new MessageTitle(_languageHandler.ShowTranslation(text, LanguagesSupported.en, false), subtitle, displayTime);
        listTitles.Add(newMessage);
    }

    /// <summary>
    /// This removes every on-screen message without touching either log history.
    /// </summary>
    public void ClearMessageQueue()
    {
        listMessages.Clear();
    }

    public void ClearTitleQueue()
    {
        listTitles.Clear();
    }

    /// <summary>
    /// This draws outlined text by drawing the label four times in outColor, shifted by thickness
    /// left, right, up and down, and then once in the style's own colour at the original position.
    /// The style's text colour is changed for the outline passes and put back before the final
    /// draw, because the GUIStyle object is shared with other callers.
    /// </summary>
    private void DrawOutline(Rect position, GUIContent text, GUIStyle style, Color outColor, int thickness)
    {
        GUIStyle backupStyle = style;

        Color originalColor = style.normal.textColor;

        style.normal.textColor = outColor;

        // The position moves to x-t, then x+t, then back to x. It then moves to y-t, then y+t, and
        // finally returns to the original point for the main label.
        position.x -= thickness;
        GUI.Label(position, text, style);
        position.x += thickness * 2;
        GUI.Label(position, text, style);
        position.x -= thickness;
        position.y -= thickness;
        GUI.Label(position, text, style);
        position.y += thickness * 2;
        GUI.Label(position, text, style);
        position.y -= thickness;

        style.normal.textColor = originalColor;

        GUI.Label(position, text, style);

        style = backupStyle;
    }
}
