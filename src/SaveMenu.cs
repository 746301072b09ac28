/*
 * Draws a centered, framed save-game window with Unity's immediate-mode GUI each time OnGUI runs.
 * The window holds a title, a scrollable list and a bottom bar with Back, Delete and Save buttons;
 * the list's first row is a "New Save" entry with a name field and the other rows are the existing
 * saves. Selection lives in selectedSave, where the newSaveInfo object marks the new-save row.
 * Overwrites and deletions go through a ConfirmGUI instantiated from the confirmGUI prefab with
 * Save or Delete as its callback, and awaitingConfirmation stays true until that callback runs.
 * OnGUI reads saves.Count without a null check, so RefreshSaves must fill the list before the menu
 * is drawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

using JsonFx.Json;

using Ionic.Zip;
public class SaveMenu : MonoBehaviour 
{
    /// <summary>
    /// Existing saves from SaveAndLoadManager, listed in this order; reloaded after each successful
    /// save and after each confirmed delete.
    /// </summary>
    private List<SaveInfo> saves;

    /// <summary>
    /// Marker object for the "New Save" row, compared through Equals; when a typed name matches an
    /// existing save, its filename is set to that name so the Save callback can read it from
    /// selectedSave.
    /// </summary>
    private SaveInfo newSaveInfo;

    /// <summary>
    /// Row currently chosen; it starts as newSaveInfo, so the menu opens with the name field
    /// active.
    /// </summary>
    private SaveInfo selectedSave;
    /// <summary>
    /// Time.time of the last click that selected a row; a second click on the same row within 0.3
    /// seconds counts as a double click.
    /// </summary>
    private float lastClick;

    /// <summary>
    /// Edge textures for the window frame, stretched along each side by DrawTutorialWindowOutline;
    /// background fills the interior.
    /// </summary>
    public Texture vertileableLeft, hortileableTop, vertileableRight, hortileableBottom, background;

    public Texture topleftcorner, botleftcorner, toprightcorner, botrightcorner;

    /// <summary>
    /// Caps and middle piece of the dividers under the title and above the bottom bar; the caps are
    /// drawn 8 by 8 and the middle is stretched between them.
    /// </summary>
    public Texture topLineLeft, topLineMiddle, topLineRight;
    public Texture botLineLeft, botLineMiddle, botLineRight;

    /// <summary>
    /// highlight marks the selected row and mouseover the hovered one; highlight.height is also the
    /// height of every list row.
    /// </summary>
    public Texture highlight, mouseover;

    /// <summary>
    /// offsetSaveName is both the left inset of row text and the distance a row's text sits below
    /// the row's top; offsetYSaveTime places the date line below the name.
    /// </summary>
    public int offsetSaveName, offsetYSaveTime;

    public GameObject confirmGUI;

    /// <summary>
    /// True while a confirmation dialog is open; it hides hover highlights and keeps Return in the
    /// name field from opening another dialog.
    /// </summary>
    private bool awaitingConfirmation;

    /// <summary>
    /// Text of the new-save field, cut to 20 characters and stripped to letters, digits and spaces
    /// on every frame it is shown.
    /// </summary>
    private string newSaveName;

    /// <summary>
    /// Height in pixels of the strip at the bottom of the window that holds the buttons; the scroll
    /// view stops above it.
    /// </summary>
    private int bottomInfoBar = 52;

    /// <summary>
    /// Kept between OnGUI calls so the list's scroll position survives redraws.
    /// </summary>
    private Vector2 scrollviewposition;

    private GUIStyle titleStyle, headlineStyle, textStyle, buttonStyle, buttonGreyedStyle, buttonInvisibleStyle, textbox;

    private void Start()
    {
        newSaveName = string.Empty;

        // The marker row never shows its date or quest, only the "New Save" label or the name
        // field.
        newSaveInfo = new SaveInfo("-", DateTime.Now, "-");

        selectedSave = newSaveInfo;

        // Styles are fetched once from the shared GUIStyleLibrary; OnGUI uses them on every pass.
        titleStyle = GUIStyleLibrary.Instance.headline28SerifStyle;
        headlineStyle = GUIStyleLibrary.Instance.headline18Style;
        textStyle = GUIStyleLibrary.Instance.headline14Style;
        buttonStyle = GUIStyleLibrary.Instance.buttonStyle;
        buttonGreyedStyle = GUIStyleLibrary.Instance.buttonGreyedStyle;
        buttonInvisibleStyle = GUIStyleLibrary.Instance.buttonInvisible;
        textbox = GUIStyleLibrary.Instance.textboxStyle;
    }

    private void Update()
    {

    }

    private void OnGUI()
    {
        // The LanguageHandler is looked up on the first OnGUI call, from the object named
        // "OptionsMenu"; most labels below pass through it.
        if (_languageHandler == null)
        {
            _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
        }
        // Unity draws GUI with a larger depth behind GUI with a smaller depth, so a dialog with a
        // smaller depth appears over this menu.
        GUI.depth = 10;

        GUI.skin = GUIStyleLibrary.Instance.guiskin;
        // The window is centered: on a 1920 by 1080 screen, xposed = 960 - 240 = 720 and yposed =
        // 540 - 320 = 220.
        int width = 480;
        int height = 640;
        int xposed = Screen.width / 2 - width / 2;
        int yposed = Screen.height / 2 - height / 2;

        // The frame's corners and edges are drawn outside this rectangle, texturesize pixels
        // beyond each side.
        DrawTutorialWindowOutline(Screen.width / 2 - width / 2, Screen.height / 2 - height / 2, width, height);

        int ytitleoffset = 0;

        GUIContent title = new GUIContent(_languageHandler.ShowTranslation("Save Game",LanguagesSupported.en)); 
        GUI.Label(new Rect(xposed + width / 2 - titleStyle.CalcSize(title).x / 2, yposed + ytitleoffset, titleStyle.CalcSize(title).x, titleStyle.CalcSize(title).y), title, titleStyle);

        // ytitleoffset accumulates the height used above the list: first the title height, then
        // the divider height.
        ytitleoffset += (int)titleStyle.CalcSize(title).y;

        GUI.DrawTexture(new Rect(xposed, yposed + ytitleoffset, 8, 8), topLineLeft);
        TileTexture(topLineMiddle, new Rect(0, 0, 8, 8), new Rect(xposed+8, yposed + ytitleoffset, width - 16, 8), ScaleMode.StretchToFill);
        GUI.DrawTexture(new Rect(xposed + width - 8, yposed + ytitleoffset, 8, 8), topLineRight);

        ytitleoffset += topLineLeft.height;

        // The viewport runs from under the divider down to the bottom bar. The content rect starts
        // at (xposed, yposed) and holds saves.Count + 1 rows of highlight.height, the extra row
        // being New Save, so rows inside the scroll view are placed from yposed. The content is 25
        // pixels narrower than the viewport.
        Rect scrollViewSize = new Rect(xposed, yposed + ytitleoffset, width, height - ytitleoffset - bottomInfoBar);
        scrollviewposition = GUI.BeginScrollView(scrollViewSize, scrollviewposition, new Rect(xposed, yposed, width - 25, (saves.Count+1) * highlight.height));

        // Maps mouse positions into scroll-content space. Input.mousePosition counts y from the
        // bottom, so Screen.height - y gives the GUI y; subtracting ytitleoffset minus the scroll
        // amount then gives the content y. Example: a 48-pixel title and divider scrolled by 100
        // gives -52, so a mouse at GUI y 300 tests as 352.
        int normalizingOffset = ytitleoffset-(int)scrollviewposition.y;

        // The new-save row is highlighted when selected; otherwise it shows the hover texture
        // under the mouse, unless a dialog is open.
        if (selectedSave.Equals(newSaveInfo))
        {
            GUI.DrawTexture(new Rect(xposed, yposed, highlight.width, highlight.height), highlight);
        }
        else
        {
            Rect targetArea = new Rect(xposed, yposed , highlight.width, highlight.height);
            if (targetArea.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y - normalizingOffset)) && !awaitingConfirmation)
            {
                GUI.DrawTexture(new Rect(xposed, yposed, mouseover.width, mouseover.height), mouseover);
            }
        }

        // yoffset tracks the text position of the current row and runs offsetSaveName pixels below
        // that row's top edge.
        int yoffset = offsetSaveName;
        GUIContent newSaveTitle = new GUIContent(_languageHandler.ShowTranslation("New Save", LanguagesSupported.en)); 
        Rect pos1 = new Rect(xposed + offsetSaveName, yposed + highlight.height / 2f - headlineStyle.CalcSize(newSaveTitle).y / 2f, headlineStyle.CalcSize(newSaveTitle).x, headlineStyle.CalcSize(newSaveTitle).y);

        //check if the name would override an existing save
        bool saveExists = false;
        foreach (SaveInfo save in saves)
        {
            if (selectedSave.Equals(newSaveInfo) && newSaveName.ToLower() == save.filename.ToLower())
            {
                saveExists = true;
            }
        }

        // Keys are handled here only while the name field has focus; other Return presses reach
        // the Save handling near the end.
        if (GUI.GetNameOfFocusedControl()=="NewSaveField")
        {
            // Escape plays the click sound if the HUD object has an audio source, then returns to
            // the title menu or the game menu depending on the loaded scene, the same as Back.
            if (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Escape)
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
                }
                
                if (Application.loadedLevelName == "TitleScreen")
                {
                    GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu, 0f);
                }
                else
                {
                    GamePlay.instance.SwitchGUIState(GamePlay.MenuState.GameMenu, 0f);
                }
            }
            else if (!awaitingConfirmation && Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Return)
            {

                // Return on key up acts only when an existing save is selected or a name has been
                // typed, and not while a dialog is open.
                if (!selectedSave.Equals(newSaveInfo) || newSaveName != string.Empty)
                {
                    if (selectedSave.Equals(newSaveInfo))
                    {
                        // An exact, case-sensitive match against existing names asks before
                        // overwriting; storing the name in the marker's filename lets Save read it
                        // from selectedSave.
                        foreach (SaveInfo save in saves)
                        {
                            if (save.filename == newSaveName)
                            {
                                Debug.LogError("Here");
                                selectedSave.filename = newSaveName;
                                Debug.LogError(newSaveInfo.filename);
                                awaitingConfirmation = true;
                                GameObject confirmGUIInstance = (GameObject)Instantiate(confirmGUI);
                                ConfirmDelegate deleg = new ConfirmDelegate(Save);


                                confirmGUIInstance.GetComponent<ConfirmGUI>().AssignVariables(_languageHandler.ShowTranslation("Overwrite existing save?", LanguagesSupported.en), _languageHandler.ShowTranslation("Overwrite", LanguagesSupported.en), _languageHandler.ShowTranslation("Cancel", LanguagesSupported.en), deleg);

                            }
                        }
                        // With no match, the save is written at once. On success the list is
                        // reloaded, the field cleared and the menu closed; a failed save leaves
                        // the menu open with the name kept.
                        if (!awaitingConfirmation)
                        {
                            if (SaveAndLoadManager.Instance.TrySaveGame(newSaveName))
                            {
                                saves = SaveAndLoadManager.Instance.GetListOfSaveGames();
                                newSaveName = string.Empty;

                                if (Application.loadedLevelName == "TitleScreen")
                                {
                                    GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu, 0f);
                                }
                                else
                                {
                                    GamePlay.instance.SwitchGUIState(GamePlay.MenuState.GameMenu, 0f);
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Here");
                        selectedSave.filename = newSaveName;
                        awaitingConfirmation = true;
                        GameObject confirmGUIInstance = (GameObject)Instantiate(confirmGUI);
                        ConfirmDelegate deleg = new ConfirmDelegate(Save);


                        confirmGUIInstance.GetComponent<ConfirmGUI>().AssignVariables(_languageHandler.ShowTranslation("Overwrite existing save?", LanguagesSupported.en), _languageHandler.ShowTranslation("Overwrite", LanguagesSupported.en), _languageHandler.ShowTranslation("Cancel", LanguagesSupported.en), deleg);

                    }
                }
            }

        }



        if (selectedSave.Equals(newSaveInfo))
        {
            // The field is centered vertically in the row, using the height of the textbox style's
            // background texture.
            Rect curForfeitTextFieldRect = new Rect(pos1.xMin, yposed + highlight.height / 2 - textbox.normal.background.height / 2, 160, textbox.normal.background.height);

            GUI.SetNextControlName("NewSaveField");

            // GUI.TextField caps input at 20 characters, and the regex then removes every
            // character other than ASCII letters, digits and spaces, so "My Save!" becomes "My
            // Save".
            newSaveName = GUI.TextField(curForfeitTextFieldRect, newSaveName, 20, textbox);
            newSaveName = System.Text.RegularExpressions.Regex.Replace(
            newSaveName,
            "[^a-zA-Z0-9 ]",
            string.Empty);
            // Focus is reasserted on each frame while this row is selected, so typing, Escape and
            // Return keep reaching the field.
            if (GUI.GetNameOfFocusedControl() != "NewSaveField")
            {
                GUI.FocusControl("NewSaveField");
            }
        }
        else
        {
            GUI.Label(pos1, newSaveTitle, headlineStyle);
        }


        yoffset += highlight.height;
        // An invisible button spanning the row makes a click anywhere on it select the New Save
        // row.
        if (GUI.Button(new Rect(xposed, yposed, width - 25, highlight.height), string.Empty, buttonInvisibleStyle))
        {
            selectedSave = newSaveInfo;
        }
        // Each save's row starts at yoffset - offsetSaveName: with offsetSaveName 10 and a
        // highlight height of 60, the first save's row starts at yposed + 60 and its name at
        // yposed + 70.
        foreach (SaveInfo save in saves)
        {
            if (selectedSave.Equals(save))
            {
                GUI.DrawTexture(new Rect(xposed, yposed + yoffset-offsetSaveName, highlight.width, highlight.height), highlight);
            }
            else
            {
                Rect targetArea = new Rect(xposed, yposed+yoffset - offsetSaveName, highlight.width, highlight.height);
                if (targetArea.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y - normalizingOffset)) && !awaitingConfirmation)
                {
                    GUI.DrawTexture(new Rect(xposed, yposed + yoffset-offsetSaveName, mouseover.width, mouseover.height), mouseover);

                }
            }

            GUIContent title1 = new GUIContent(save.filename);
            GUI.Label(new Rect(xposed + offsetSaveName, yposed + yoffset, headlineStyle.CalcSize(title1).x, headlineStyle.CalcSize(title1).y), title1, headlineStyle);

            // The second line shows the save's date text and its latest quest, joined by " - ".
            GUIContent title2 = new GUIContent(save.GetDate() + " - " + save.latestQuest);
            GUI.Label(new Rect(xposed + offsetSaveName, yposed + yoffset + offsetYSaveTime, textStyle.CalcSize(title2).x, textStyle.CalcSize(title2).y), title2, textStyle);


            if (GUI.Button(new Rect(xposed, yposed+yoffset-offsetSaveName, width - 25, highlight.height), string.Empty,buttonInvisibleStyle))
            {
                // A second click on the already selected row within 0.3 seconds asks to overwrite
                // that save; any other click selects the row and restarts the timer.
                if (selectedSave.Equals(save) && Time.time-lastClick<0.3f)
                {
                    awaitingConfirmation = true;
                    GameObject confirmGUIInstance = (GameObject)Instantiate(confirmGUI);
                    ConfirmDelegate deleg = new ConfirmDelegate(Save);


                    confirmGUIInstance.GetComponent<ConfirmGUI>().AssignVariables(LanguageHandler.Instance.ShowTranslation("Overwrite existing save?", LanguagesSupported.en), LanguageHandler.Instance.ShowTranslation("Overwrite", LanguagesSupported.en), LanguageHandler.Instance.ShowTranslation("Cancel", LanguagesSupported.en), deleg);

                }
                else
                {
                    selectedSave = save;
                    lastClick = Time.time;
                }
                // Clearing focus from the name field lets a later Return reach the Save handling
                // below instead of the field branch.
                if (GUI.GetNameOfFocusedControl() == "NewSaveField")
                {
                    GUI.FocusControl(string.Empty);
                }
            }
            yoffset += highlight.height;
        }
        GUI.EndScrollView();

        // The bottom divider sits at the top edge of the bottom bar.
        GUI.DrawTexture(new Rect(xposed, yposed+height-bottomInfoBar, 8, 8), botLineLeft);
        TileTexture(botLineMiddle, new Rect(0, 0, 8, 8), new Rect(xposed + 8, yposed + height - bottomInfoBar, width - 16, 8), ScaleMode.StretchToFill);
        GUI.DrawTexture(new Rect(xposed + width - 8, yposed + height - bottomInfoBar, 8, 8), botLineRight);

        // Buttons are vertically centered in the bottom bar: Back on the left, Delete in the
        // middle and Save on the right.
        if (GUI.Button(new Rect(xposed, yposed + height - bottomInfoBar/2 - buttonStyle.fixedHeight/2, buttonStyle.fixedWidth, buttonStyle.fixedHeight), _languageHandler.ShowTranslation("Back", LanguagesSupported.en), buttonStyle))
        {
            if (GameObject.FindGameObjectWithTag("HUD").audio != null)
            {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
            }
            
            if (Application.loadedLevelName == "TitleScreen")
            {
                GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu, 0f);
            }
            else
            {
                GamePlay.instance.SwitchGUIState(GamePlay.MenuState.GameMenu, 0f);
            }
        }
        // Save is active when an existing save is selected or a name has been typed; otherwise a
        // greyed Save button with no action is drawn.
        if (!selectedSave.Equals(newSaveInfo) || newSaveName != string.Empty)
        {

            // Return pressed outside the name field works like clicking Save.
            if ((Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Return && GUI.GetNameOfFocusedControl() != "NewSaveField")||(GUI.Button(new Rect(xposed + width - buttonStyle.fixedWidth, yposed + height - bottomInfoBar/2 - buttonStyle.fixedHeight/2, buttonStyle.fixedWidth, buttonStyle.fixedHeight), _languageHandler.ShowTranslation("Save",LanguagesSupported.en), buttonStyle)))
            {
                // On the new-save path, an exact name match opens the overwrite dialog and
                // returns, ending this OnGUI pass before the Delete button is drawn.
                if (selectedSave.Equals(newSaveInfo))
                {
                    foreach (SaveInfo save in saves)
                    {
                        if (save.filename == newSaveName)
                        {
                            selectedSave.filename = newSaveName;
                            Debug.LogError(newSaveInfo.filename);
                            awaitingConfirmation = true;
                            GameObject confirmGUIInstance = (GameObject)Instantiate(confirmGUI);
                            ConfirmDelegate deleg = new ConfirmDelegate(Save);


                            confirmGUIInstance.GetComponent<ConfirmGUI>().AssignVariables(_languageHandler.ShowTranslation("Overwrite existing save?", LanguagesSupported.en), _languageHandler.ShowTranslation("Overwrite", LanguagesSupported.en), _languageHandler.ShowTranslation("Cancel", LanguagesSupported.en), deleg);


                            return;
                        }
                    }
                    // Otherwise the save is written at once and the list is reloaded on success;
                    // unlike Return in the field, this keeps the menu open and the typed name in
                    // place.
                    if (SaveAndLoadManager.Instance.TrySaveGame(newSaveName))
                    {
                        saves = SaveAndLoadManager.Instance.GetListOfSaveGames();

                    }
                }
                else
                {

                    // With an existing save selected, Save always asks before overwriting that
                    // save's file.
                    awaitingConfirmation = true;
                    GameObject confirmGUIInstance = (GameObject)Instantiate(confirmGUI);
                    ConfirmDelegate deleg = new ConfirmDelegate(Save);


                    confirmGUIInstance.GetComponent<ConfirmGUI>().AssignVariables(_languageHandler.ShowTranslation("Overwrite existing save?", LanguagesSupported.en), _languageHandler.ShowTranslation("Overwrite", LanguagesSupported.en), _languageHandler.ShowTranslation("Cancel", LanguagesSupported.en), deleg);

                }
            }
        }
        else
        {
            if (GUI.Button(new Rect(xposed + width - buttonStyle.fixedWidth, yposed + height - bottomInfoBar / 2 - buttonStyle.fixedHeight / 2, buttonStyle.fixedWidth, buttonStyle.fixedHeight), _languageHandler.ShowTranslation("Save",LanguagesSupported.en), buttonGreyedStyle))
            {
            }
        }

        // Delete is greyed and does nothing while the New Save row is selected, since that row has
        // no file.
        if (selectedSave.Equals(newSaveInfo))
        {
            if (GUI.Button(new Rect(xposed + width / 2 - buttonStyle.fixedWidth / 2, yposed + height - bottomInfoBar / 2 - buttonStyle.fixedHeight / 2, buttonStyle.fixedWidth, buttonStyle.fixedHeight), _languageHandler.ShowTranslation("Delete",LanguagesSupported.en), buttonGreyedStyle))
            {
            }
        }
        else
        {
            if (GUI.Button(new Rect(xposed + width / 2 - buttonStyle.fixedWidth / 2, yposed + height - bottomInfoBar / 2 - buttonStyle.fixedHeight / 2, buttonStyle.fixedWidth, buttonStyle.fixedHeight), _languageHandler.ShowTranslation("Delete", LanguagesSupported.en), buttonStyle))
            {
                // The dialog text names the selected file and routes the answer to Delete.
                awaitingConfirmation = true;
                GameObject confirmGUIInstance = (GameObject)Instantiate(confirmGUI);
                ConfirmDelegate deleg = new ConfirmDelegate(Delete);


                confirmGUIInstance.GetComponent<ConfirmGUI>().AssignVariables(_languageHandler.ShowTranslation("QuestionMarkLeft",LanguagesSupported.en) + _languageHandler.ShowTranslation("Delete save ",LanguagesSupported.en) + " " + selectedSave.filename + "?", _languageHandler.ShowTranslation("Delete",LanguagesSupported.en), _languageHandler.ShowTranslation("Cancel",LanguagesSupported.en), deleg);

            }
        }
    }
    /// <summary>
    /// Callback handed to ConfirmGUI for overwrites, and the pending flag clears whatever the
    /// answer. When confirmed, it saves under selectedSave.filename and reloads the list on
    /// success; it then closes the menu and empties the name field, even if saving failed.
    /// </summary>
    public void Save(bool confirmed)
    {
        awaitingConfirmation = false;

        Debug.LogError("Now trying to save " + selectedSave.filename);
        if (confirmed)
        {
            Debug.LogError("Now trying to save " + selectedSave.filename);

            if (SaveAndLoadManager.Instance.TrySaveGame(selectedSave.filename))
            {
                saves = SaveAndLoadManager.Instance.GetListOfSaveGames();
            }
            if (Application.loadedLevelName == "TitleScreen")
            {
                GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu, 0f);
            }
            else
            {
                GamePlay.instance.SwitchGUIState(GamePlay.MenuState.GameMenu, 0f);
            }
            newSaveName = string.Empty;
        }
    }

    /// <summary>
    /// Callback for the delete dialog. When confirmed, it removes the selected save's file and
    /// reloads the list whatever TryDeleteGame returned.
    /// </summary>
    public void Delete(bool confirmed)
    {
        awaitingConfirmation = false;
        if (confirmed)
        {
            SaveAndLoadManager.Instance.TryDeleteGame(selectedSave.filename);
            saves = SaveAndLoadManager.Instance.GetListOfSaveGames();
        }
    }

    /// <summary>
    /// Thickness in pixels of the frame pieces; each corner is a texturesize square placed just
    /// outside the window rectangle.
    /// </summary>
    public int texturesize;
    /// <summary>
    /// Draws the outline for the tutorial window. Corners first, followed by the edges.
    /// </summary>
    public Vector2 DrawTutorialWindowOutline(int xpos, int ypos, int width, int height)
    {
        // The background fills the window itself; the frame pieces that follow sit outside it on
        // every side.
        GUI.DrawTexture(new Rect(xpos, ypos, width, height), background);
        GUI.DrawTexture(new Rect(xpos - texturesize, ypos - texturesize, texturesize, texturesize), topleftcorner);
        GUI.DrawTexture(new Rect(xpos - texturesize, ypos + height, texturesize, texturesize), botleftcorner);
        GUI.DrawTexture(new Rect(xpos + width, ypos - texturesize, texturesize, texturesize), toprightcorner);
        GUI.DrawTexture(new Rect(xpos + width, ypos + height, texturesize, texturesize), botrightcorner);
        // Each edge is stretched to the full length of its side, between the corners.
        TileTexture(hortileableTop, new Rect(0, 0, 1, texturesize), new Rect(xpos, ypos - texturesize, width, texturesize), ScaleMode.StretchToFill);
        TileTexture(vertileableLeft, new Rect(0, 0, texturesize, 1), new Rect(xpos - texturesize, ypos, texturesize, height), ScaleMode.StretchToFill);
        TileTexture(hortileableBottom, new Rect(0, 0, 1, texturesize), new Rect(xpos, ypos + height, width, texturesize), ScaleMode.StretchToFill);
        TileTexture(vertileableRight, new Rect(0, 0, texturesize, 1), new Rect(xpos + width, ypos, texturesize, height), ScaleMode.StretchToFill);
        // Returns the size minus one frame thickness, for example (464, 624) for a 480 by 640
        // window with texturesize 16; OnGUI does not use the value.
        return new Vector2(width - texturesize, height - texturesize);
    }

    /// <summary>
    /// A method that draws the specified texture over the given area
    /// </summary>
    /// <param name="texture">The background texture</param>
    /// <param name="tile">The size of the texture-tile</param>
    /// <param name="areaToFill">The area of the screen that will be filled with the texture</param>
    /// <param name="scaleMode">How the texture will be scaled</param>
    private void TileTexture(Texture texture, Rect tile, Rect areaToFill, ScaleMode scaleMode)
    {
        // The texture is drawn once across areaToFill, fitted by scaleMode; every call here passes
        // StretchToFill, so it is stretched to the area's exact size.
        GUI.DrawTexture(areaToFill, texture, scaleMode);
    }


    /// <summary>
    /// Refreshes the saves, updating the number of saves in the menu.  Should be called prior to opening the menu.
    /// </summary>
    public void RefreshSaves()
    {
        // Apart from this method, the list is only filled after a successful save or a confirmed
        // delete, so this must run before OnGUI first reads saves.
        saves = SaveAndLoadManager.Instance.GetListOfSaveGames();
    }

    /// <summary>
    /// Found lazily at the start of OnGUI rather than in Start.
    /// </summary>
    private LanguageHandler _languageHandler;
}
