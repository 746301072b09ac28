/*
 * Keeps a library of tutorial sets, each held once per language, and a side panel at the right
 * screen edge that lists the sets the player has unlocked, in the current language. Clicking an
 * entry, or adding a set while instant showing is on, makes it the middle tutorial. That switches
 * the main or combat game into its Tutorial menu state and marks each slide read as it is shown.
 * Update slides the panel in or out by a pixel offset that OnGUI adds to every x coordinate. OnGUI
 * also reports the panel's screen area to the HUD and swaps sets when the options language
 * changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class TutorialLibrary
{
    public List<TutorialSet> tutorialSets;

    public TutorialLibrary()
    { }

    /// <summary>
    /// Returns the first set whose ID and language both match. It logs an error and returns null
    /// when there is none, so callers must check for null.
    /// </summary>
    public TutorialSet GetSet(TutorialSetID setID, LanguagesSupported language)
    {
        foreach (TutorialSet tutorialSet in tutorialSets)
        {
            if (tutorialSet.setID == setID && tutorialSet.language == language)
            {
                return tutorialSet;
            }
        }
        Debug.LogError("Couldn't find tutorial with id " + setID + " and language " + language);
        return null;
    }

    public List<TutorialSet> GetSetsWithLanguage(LanguagesSupported language)
    {
        List<TutorialSet> returnSets = new List<TutorialSet>();
        foreach (TutorialSet tutorialSet in tutorialSets)
        {
            if (tutorialSet.language == language)
            {
                returnSets.Add(tutorialSet);
            }
        }
        return returnSets;
    }

    public List<TutorialSet> GetSetsWithID(TutorialSetID setID)
    {
        List<TutorialSet> returnSets = new List<TutorialSet>();
        foreach (TutorialSet tutorialSet in tutorialSets)
        {
            if (tutorialSet.setID == setID)
            {
                returnSets.Add(tutorialSet);
            }
        }
        return returnSets;
    }

    public void MarkSetIDAsRead(TutorialSetID setID)
    {
        foreach (TutorialSet tutorialSet in tutorialSets)
        {
            if (tutorialSet.setID == setID)
            {
                tutorialSet.wasRead = true;
                foreach (TutorialSlide tutorialSlide in tutorialSet.slides)
                {
                    tutorialSlide.wasRead = true;
                }
            }
        }
    }

    /// <summary>
    /// Finds the slide's position, compared by reference, within a set that has the given ID, then
    /// marks the slide at that same position in every set with that ID. Reading slide 2 in Spanish
    /// therefore also marks slide 2 of the English copy as read.
    /// </summary>
    public void MarkSlideAsRead(TutorialSet tutorialSet, TutorialSlide tutorialSlide)
    {
        int slideNumber = -1;
        foreach (TutorialSet set in tutorialSets)
        {
            if (set.setID == tutorialSet.setID)
            {
                for (int i = 0; i < set.slides.Count; i++ )
                {
                    if (set.slides[i] == tutorialSlide)
                    {
                        slideNumber = i;
                        break;
                    }
                }
            }
        }
        // Stays -1 when the slide belongs to no set with this ID, for instance a slide object from
        // outside the library.
        if (slideNumber == -1)
        {
            Debug.LogError("Couldn't find Slide to mark as read");
            return;
        }
        foreach (TutorialSet set in tutorialSets)
        {
            if (set.setID == tutorialSet.setID)
            {
                set.slides[slideNumber].wasRead = true;
            }
        }
    }
}


[System.Serializable]
public class TutorialSet
{
    public string sideName;
    public TutorialSetID setID;
    public LanguagesSupported language;
    public List<TutorialSlide> slides;
    [HideInInspector]
    public bool wasRead;

    public TutorialSet()
    { }

    /// <summary>
    /// Answers true for a set with no slides, since the loop never runs.
    /// </summary>
    public bool WasAllSlidesRead()
    {
        foreach (TutorialSlide tutorial in slides)
        {
            if (!tutorial.wasRead)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Matches by reference, not by headline, so a slide from another language copy of the set is
    /// not found and gives -1.
    /// </summary>
    public int GetSlideIndex(TutorialSlide tutorialSlide)
    {
        for (int i = 0; i < slides.Count; i++ )
        {
            if (slides[i] == tutorialSlide)
            {
                return i;
            }
        }
        Debug.LogError("Didn't find tutorialSlide in set with ID: " + setID + " and language " + language);
        return -1;
    }
}

[System.Serializable]
public class TutorialSlide
{
    public string headline;
    public string imageName;
    [HideInInspector]
    public bool wasRead;
    public TutorialSlide()
    { }
}

/// <summary>
/// Holds only the ID and the read flag of a set, because the slides and language are taken back
/// from the library when a save is loaded.
/// </summary>
public class SaveableTutorialSet
{
    public TutorialSetID tutorialSet;
    public bool readSet;
    public SaveableTutorialSet(TutorialSetID tutorialSet, bool readSet)
    {
        this.tutorialSet = tutorialSet;
        this.readSet = readSet;
    }
}

/// <summary>
/// The right-side list holds set objects from the library, not copies, so read flags set through
/// the library show up in the list directly.
/// </summary>
public class TutorialController : MonoBehaviour
{

    public bool checkboxTicked
    {
        get
        {
            return _checkboxTicked;
        }
        set
        {
            _checkboxTicked = value;
        }
    }
    public bool disabled = false;
    private bool _checkboxTicked;

    private LanguagesSupported currentLanguage;
    public LanguagesSupported CurrentLanguage
    {
        get
        {
            return currentLanguage;
        }
    }

    public TutorialLibrary tutorials;
    /// <summary>
    /// Holds active sets in the order they were added; the last added is drawn at the top of the
    /// panel.
    /// </summary>
    private List<TutorialSet> rightSideElements;
    public List<TutorialSet> RightSideElements
    {
        get
        {
            return rightSideElements;
        }
    }
    /// <summary>
    /// Index of the set drawn in the top row; rows below it show lower indices, up to five rows.
    /// </summary>
    private int rightSideTopIndex;
    public int RightSideTopIndex
    {
        get
        {
            return rightSideTopIndex;
        }
    }



    //Middle Content
    private TutorialSet currentMiddleSet;
    public TutorialSet CurrentMiddleSet
    {
        get
        {
            return currentMiddleSet;
        }
    }

    private TutorialSlide currentMiddleSlide;
    public TutorialSlide CurrentMiddleSlide
    {
        get
        {
            return currentMiddleSlide;
        }
    }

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

    public Texture placeHolder;

    public Texture tutorialHeadlineEN;
    public Texture tutorialHeadlineES;
    public Texture tutorialBackground;


    private GUIStyle headline;
    private GUIStyle disableText;
    private GUIStyle button;
    private GUIStyle buttonGreyed;
    private GUIStyle leftButton;
    private GUIStyle rightButton;
    private GUIStyle checkboxOn;
    private GUIStyle checkboxOff;
    private GUIStyle tutorialStyle;
    private GUIStyle tutorialFadedStyle;
    private GUIStyle tutorialButtonUpStyle;
    private GUIStyle tutorialButtonDownStyle;
    private GUIStyle tutorialButtonLeftStyle;
    private GUIStyle tutorialButtonRightStyle;

    private GUIStyle buttonInvis;

    /// <summary>
    /// Horizontal pixel offset of the panel: 0 is fully open and MaxSlideX is fully closed, off to
    /// the right.
    /// </summary>
    public int texturesize;

    public int MaxSlideX;
    public float slideSpeed;
    private int currentSlideX = 0;
    private DockState dockState;
    /// <summary>
    /// Screen area the panel covered in the last OnGUI pass, starting empty until sets exist.
    /// </summary>
    private Rect usedArea;
    public Rect UsedArea
    {
        get
        {
            return usedArea;
        }
        set
        {
            usedArea = value;
        }
    }

    private Rect rightArrowRect;
    public Rect RightArrowRect
    {
        get
        {
            return rightArrowRect;
        }
        set
        {
            rightArrowRect = value;
        }
    }

    /// <summary>
    /// A 32-pixel strip at the right screen edge around the headline, used to tell whether the
    /// mouse is over the docking arrow while the panel is closed.
    /// </summary>
    private Rect combatNonScrollable;
    public bool instantShow = true;
    public bool startDrawinggui = false;

    /// <summary>
    /// The list is created here, before Start adds the initial set for the Hispaniola scenes.
    /// </summary>
    void Awake()
    {
        rightSideElements = new List<TutorialSet>();
        currentMiddleSet = null;
        currentMiddleSlide = null;
    }

    void Start()
    {
            // Each style is a copy of the shared library style, so changing alignment here does
            // not change the shared one.
            headline = new GUIStyle(GUIStyleLibrary.Instance.headline24SerifStyle);
            headline.alignment = TextAnchor.UpperCenter;

            disableText = new GUIStyle(GUIStyleLibrary.Instance.headline18SerifStyle);
            disableText.alignment = TextAnchor.MiddleLeft;

            button = new GUIStyle(GUIStyleLibrary.Instance.buttonStyle);
            buttonGreyed = new GUIStyle(GUIStyleLibrary.Instance.buttonGreyedStyle);

            checkboxOn = new GUIStyle(GUIStyleLibrary.Instance.toggleOnStyle);
            checkboxOff = new GUIStyle(GUIStyleLibrary.Instance.toggleOffStyle);

            tutorialStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialStyle);
            tutorialFadedStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialFadedStyle);
            tutorialButtonUpStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialButtonUpStyle);
            tutorialButtonDownStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialButtonDownStyle);

            tutorialButtonLeftStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialButtonLeftStyle);
            tutorialButtonRightStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialButtonRightStyle);

            buttonInvis = new GUIStyle(GUIStyleLibrary.Instance.buttonInvisible);

            leftButton = new GUIStyle(GUIStyleLibrary.Instance.buttonArrowLeftStyle);
            rightButton = new GUIStyle(GUIStyleLibrary.Instance.buttonArrowRightStyle);

        dockState = DockState.Open;
        if (Application.loadedLevelName.StartsWith("Hispaniola"))
        {
            AddSetToActiveOnLoad(TutorialSetID.InitialTutorial);
        }
        
        usedArea = new Rect(0, 0, 0, 0);
    }

    /// <summary>
    /// Moves the panel by slideSpeed pixels per second, truncated to whole pixels, with at least 1
    /// pixel per frame. For example, slideSpeed 600 at 0.016 s per frame gives 9.6, which moves 9
    /// pixels. The offset is clamped at its end value, and the state then becomes Open or Closed.
    /// </summary>
    void Update()
    {
        switch (dockState)
        {
            case DockState.Closing:
                float diffPerSecondClosing = Time.deltaTime*slideSpeed;
                int diffClosing = (int)diffPerSecondClosing;
                if (diffClosing < 1)
                {
                    diffClosing = 1;
                }
                if (currentSlideX + diffClosing >= MaxSlideX)
                {
                    currentSlideX = MaxSlideX;
                    dockState = DockState.Closed;
                }
                else
                {
                    currentSlideX += diffClosing;
                }
            break;
            case DockState.Opening:
                float diffPerSecondOpening = Time.deltaTime*slideSpeed;
                int diffOpening = (int)diffPerSecondOpening;
                if (diffOpening < 1)
                {
                    diffOpening = 1;
                }
                if (currentSlideX - diffOpening <= 0)
                {
                    currentSlideX = 0;
                    dockState = DockState.Open;
                }
                else
                {
                    currentSlideX -= diffOpening;
                }
            break;
        }
    }
    private void OpenSideIfClosed()
    {
        if (dockState == DockState.Closed || dockState == DockState.Closing)
        {
            dockState = DockState.Opening;
        }
    }
    private void CloseSideIfOpened()
    {
        if (dockState == DockState.Open || dockState == DockState.Opening)
        {
            dockState = DockState.Closing;
        }
    }

    /// <summary>
    /// Returns false only when a set with this ID is already active. It also returns true when no
    /// set exists for the current language, after logging an error.
    /// </summary>
    public bool AddSetToActive(TutorialSetID tutorialSetID)
    {
        for (int i = 0; i < rightSideElements.Count; i++)
        {
            if (rightSideElements[i].setID == tutorialSetID)
            {
                return false;
            }
        }
        TutorialSet sideTutorial = tutorials.GetSet(tutorialSetID, currentLanguage);
        if (sideTutorial == null)
        {
            Debug.LogError("Tutorial with id " + tutorialSetID + " not found for language " + currentLanguage);
            return true;
        }
        rightSideElements.Add(sideTutorial);
        // Shows the new set at once only when nothing is already in the middle view. Outside
        // combat, the gameplay GUI must not be in Options, SaveMenu or Tutorial and the map must
        // be off; in combat, the combat GUI must be in state None.
        if (instantShow && !disabled)
        {
            if (currentMiddleSet == null && currentMiddleSlide == null)
            {
                bool isCombat = false;

                if (GameObject.FindGameObjectWithTag("CombatManager"))
                {
                    isCombat = true;
                }
                if (!isCombat&&GamePlay.instance != null && GamePlay.instance.CurrentGUIState != GamePlay.MenuState.Options
                    && GamePlay.instance.CurrentGUIState != GamePlay.MenuState.SaveMenu && GamePlay.instance.CurrentGUIState != GamePlay.MenuState.Tutorial && GamePlay.instance.IsMapOn == false)
                {
                    AssignCurrentMiddle(sideTutorial, sideTutorial.slides[0]);
                }
                else if (isCombat && GamePlayBMode.INSTANCE.CurrentGUIState ==GamePlayBMode.MenuState.None)
                {
                    AssignCurrentMiddle(sideTutorial, sideTutorial.slides[0]);
                }
            }
        }
        // Jumps the scroll position to the newest set so it appears in the top row.
        rightSideTopIndex = rightSideElements.Count - 1;
        return true;
    }

    /// <summary>
    /// Adds a set to the panel like AddSetToActive, but never shows it in the middle view; Start
    /// and loading use it.
    /// </summary>
    private bool AddSetToActiveOnLoad(TutorialSetID tutorialSetID)
    {
        for (int i = 0; i < rightSideElements.Count; i++)
        {
            if (rightSideElements[i].setID == tutorialSetID)
            {
                return false;
            }
        }
        TutorialSet sideTutorial = tutorials.GetSet(tutorialSetID, currentLanguage);
        rightSideElements.Add(sideTutorial);
        rightSideTopIndex = rightSideElements.Count - 1;
        return true;
    }

    /// <summary>
    /// Closes any tutorial already showing, marking its set read if all its slides were read, then
    /// puts the combat or main game into its Tutorial state. Outside combat both the GUI state and
    /// the game state change, which ClearCurrentMiddle undoes with the matching SwitchToPrevious
    /// calls.
    /// </summary>
    public void AssignCurrentMiddle(TutorialSet tutorialSet, TutorialSlide tutorialSlide)
    {
        if (currentMiddleSet != null && currentMiddleSlide != null)
        {
            if(currentMiddleSet.WasAllSlidesRead())
            {
                tutorials.MarkSetIDAsRead(currentMiddleSet.setID);
            }
            currentMiddleSet = null;
            currentMiddleSlide = null;
            GetComponent<TutorialMiddleDrawer>().ClearCurrentMiddleSlideFromMemory();
        }
        if (GameObject.FindGameObjectWithTag("CombatManager") != null)
        {
            GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.Tutorial);
        }
        else
        {
        GamePlay.instance.SwitchGUIState(GamePlay.MenuState.Tutorial, 0, false);
        GamePlay.instance.SwitchGameState(GamePlay.GameState.Tutorial);
        }
        currentMiddleSet = tutorialSet;
        currentMiddleSlide = tutorialSlide;
        tutorials.MarkSlideAsRead(currentMiddleSet, currentMiddleSlide);
    }

    /// <summary>
    /// Steps back one slide and does nothing on the first slide. The drawer's cached slide is
    /// cleared before the switch so it loads the new one.
    /// </summary>
    public void PreviousSlide()
    {
        if (currentMiddleSet != null && currentMiddleSlide != null)
        {
            int currentSlideIndex = currentMiddleSet.GetSlideIndex(currentMiddleSlide);
            if (currentSlideIndex >= 1)
            {
            GetComponent<TutorialMiddleDrawer>().ClearCurrentMiddleSlideFromMemory();
                currentMiddleSlide = currentMiddleSet.slides[currentSlideIndex - 1];
                tutorials.MarkSlideAsRead(currentMiddleSet, currentMiddleSlide);
            }
        }
    }

    /// <summary>
    /// Steps forward one slide and does nothing on the last slide, where the index equals Count-1.
    /// </summary>
    public void NextSlide()
    {
        if (currentMiddleSet != null && currentMiddleSlide != null)
        {
            int currentSlideIndex = currentMiddleSet.GetSlideIndex(currentMiddleSlide);
            if (currentSlideIndex < currentMiddleSet.slides.Count-1)
            {
            GetComponent<TutorialMiddleDrawer>().ClearCurrentMiddleSlideFromMemory();
                currentMiddleSlide = currentMiddleSet.slides[currentSlideIndex + 1];
                tutorials.MarkSlideAsRead(currentMiddleSet, currentMiddleSlide);
            }
        }
    }

    /// <summary>
    /// Closes the middle tutorial like ClearCurrentMiddle but leaves the checkbox and the game and
    /// GUI states unchanged.
    /// </summary>
    public void ClearExternal()
    {
        if (currentMiddleSet != null && currentMiddleSlide != null)
        {
            if (currentMiddleSet.WasAllSlidesRead())
            {
                tutorials.MarkSetIDAsRead(currentMiddleSet.setID);
            }
            currentMiddleSet = null;
            currentMiddleSlide = null;
            GetComponent<TutorialMiddleDrawer>().ClearCurrentMiddleSlideFromMemory();
        }
    }
    /// <summary>
    /// Closes the middle tutorial, resets the checkbox and returns the game to the state it had
    /// before the tutorial. In combat the combat GUI goes to None.
    /// </summary>
    public void ClearCurrentMiddle()
    {
        if (currentMiddleSet != null && currentMiddleSlide != null)
        {
            if (currentMiddleSet.WasAllSlidesRead())
            {
                tutorials.MarkSetIDAsRead(currentMiddleSet.setID);
            }
            currentMiddleSet = null;
            currentMiddleSlide = null;
            GetComponent<TutorialMiddleDrawer>().ClearCurrentMiddleSlideFromMemory();
        }
        checkboxTicked = false; 

        if (GameObject.FindGameObjectWithTag("CombatManager") != null)
        {
            GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
        }
        else
        {
            Debug.Log("Tries to set menu state to None");


            GamePlay.instance.SwitchToPreviousGUIState();
            GamePlay.instance.SwitchToPreviousGameState();
        }

    }
    /// <summary>
    /// Saves one entry per active set, in panel order, using the set's own read flag rather than
    /// its slides' flags.
    /// </summary>
    public List<SaveableTutorialSet> GetSaveableTutorials()
    {
        List<SaveableTutorialSet> tutorials = new List<SaveableTutorialSet>();
        for (int i = 0; i < rightSideElements.Count; i++)
        {
            tutorials.Add(new SaveableTutorialSet(rightSideElements[i].setID, rightSideElements[i].wasRead));
        }
        return tutorials;
    }

    /// <summary>
    /// Languages other than en and es fall back to en. If the first active set is already English,
    /// the method returns early and leaves the list and currentLanguage as they are.
    /// </summary>
    public void SetToLanguage(LanguagesSupported language)
    {
        if (language != LanguagesSupported.en && language != LanguagesSupported.es)
        {
            language = LanguagesSupported.en;
            if (rightSideElements.Count > 0 && rightSideElements[0].language == LanguagesSupported.en)
            {
                return;
            }
        }
        // Replaces each active set with its copy in the new language. GetSet can give null here
        // when no copy exists in that language.
        for (int i = 0; i < rightSideElements.Count; i++)
        {
            if (rightSideElements[i].language != language)
            {
                TutorialSet newSet = tutorials.GetSet(rightSideElements[i].setID, language);
                rightSideElements[i] = newSet;
            }
        }
        // Keeps the reader on the same slide position after switching the middle set to the new
        // language, for example slide 3 of the Spanish set becomes slide 3 of the English set.
        if (currentMiddleSet != null && currentMiddleSlide != null && currentMiddleSet.language != language)
        {
            int currentSlideIndex = currentMiddleSet.GetSlideIndex(currentMiddleSlide);
            currentMiddleSet = tutorials.GetSet(currentMiddleSet.setID, language);
            currentMiddleSlide = currentMiddleSet.slides[currentSlideIndex];
        }
        currentLanguage = language;
    }

    /// <summary>
    /// The language is taken from the options before adding, so the restored sets use the player's
    /// language, or English for the languages SetToLanguage falls back on. Ids with no copy in any
    /// language are skipped with an error.
    /// </summary>
    public void LoadTutorialsFromFile(List<SaveableTutorialSet> loadableTutorials)
    {
        SetToLanguage(OptionsMenu.Instance.CurrentLanguage);
        for (int i = 0; i < loadableTutorials.Count; i++)
        {
            if (tutorials.GetSetsWithID(loadableTutorials[i].tutorialSet).Count <= 0)
            {
                Debug.LogError("Couldn't find the tutorial with ID: " + loadableTutorials[i].tutorialSet);
                continue;
            }
            AddSetToActiveOnLoad(loadableTutorials[i].tutorialSet);
            // Marks every language copy of the ID and all their slides as read.
            if (loadableTutorials[i].readSet)
            {
                tutorials.MarkSetIDAsRead(loadableTutorials[i].tutorialSet);
            }
        }
    }

    /// <summary>
    /// Needs more than five sets. The top index stops at 4, so the bottom row never goes below
    /// index 0: with 7 sets, top index 6 shows sets 6 to 2, and two scrolls give 4 to 0.
    /// </summary>
    public void ScrollDown()
    {
        if (rightSideElements.Count <= 5)
        {
            return;
        }
        if (rightSideTopIndex >= 5)
        {
            rightSideTopIndex--;
        }
    }
    /// <summary>
    /// Moves the top row toward the newest set and stops at Count-1.
    /// </summary>
    public void ScrollUp()
    {
        if (rightSideElements.Count <= 5)
        {
            return;
        }
        if (rightSideTopIndex != rightSideElements.Count-1)
        {
            rightSideTopIndex++;
        }
    }
    /// <summary>
    /// Draws nothing until the object named BlackBackgroundStarting is gone, then sets the flag so
    /// the search stops on later frames. It also needs the OptionsMenu object and follows its
    /// language before drawing.
    /// </summary>
    void OnGUI()
    {
        if (!startDrawinggui)
        {
            if (GameObject.Find("BlackBackgroundStarting") == null)
            {
                startDrawinggui = true;
                Debug.Log("Waiting for BlackBackgroundStarting to be destroyed");
            }
            else
            {
                return;
            }
        }
        if (GameObject.Find("OptionsMenu") == null)
        {
            return;
        }
        if (currentLanguage != OptionsMenu.Instance.CurrentLanguage)
        {
            SetToLanguage(OptionsMenu.Instance.CurrentLanguage);
        }
        if (disabled||Application.loadedLevelName.Contains("TransitionYucatan"))
        {
            return;
        }
        // A depth of 100 draws this GUI behind GUI code with a lower depth.
        GUI.depth = 100;
        // A clicked row is only recorded during drawing and acted on after the panel is complete.
        int selectedOption = -1;
        if (rightSideElements.Count > 0)
        {
            int headlineTop = 232;
            combatNonScrollable = new Rect(Screen.width - 32,headlineTop-15,32,64);
            if (currentLanguage == LanguagesSupported.es)
            {
                GUI.DrawTexture(new Rect(currentSlideX + Screen.width - 285 + 1, headlineTop, 285, 32), tutorialHeadlineES);
            }
            else
            {
                GUI.DrawTexture(new Rect(currentSlideX + Screen.width - 285 + 1, headlineTop, 285, 32), tutorialHeadlineEN);
            }
            // The same button rectangle switches style and toggles the dock direction; an opening
            // panel can be sent back to closing and the reverse.
            if (dockState == DockState.Open || dockState == DockState.Opening)
            {
                if (GUI.Button(new Rect(currentSlideX + Screen.width - 189 - 23, headlineTop + 5, 18, 21), new GUIContent(""), tutorialButtonRightStyle))
                {
                    dockState = DockState.Closing;
                }

               
            }
            else
            {
                if (GUI.Button(new Rect(currentSlideX + Screen.width - 189 - 23, headlineTop + 5, 18, 21), new GUIContent(""), tutorialButtonLeftStyle))
                {
                    dockState = DockState.Opening;
                }
            }
            // Draws up to five rows from the top index downward, 46 pixels apart starting 60
            // pixels below the headline. With top index 6, rows show sets 6, 5, 4, 3, 2 from top
            // to bottom.
            for (int i = rightSideTopIndex; (i >= 0) && ((rightSideTopIndex - i < 5)); i--)
            {
                TutorialSet set = rightSideElements[i];
                GUIStyle currentStyle = tutorialStyle;
                if (set.wasRead)
                {
                    currentStyle = tutorialFadedStyle;
                }

                int top = headlineTop + 60 + (46) * (rightSideTopIndex - i);
                GUI.DrawTexture(new Rect(currentSlideX + Screen.width - 203, top-9, 204, 64), tutorialBackground);
                if (GUI.Button(new Rect(currentSlideX + Screen.width - 189, top, 190, 46), new GUIContent(set.sideName), currentStyle))
                {
                    selectedOption = i;
                }
            }
            // The scroll buttons appear only with more than five sets. The down button sits at
            // headlineTop + 293, just below the fifth row, which ends at headlineTop + 290.
            if (rightSideElements.Count > 5)
            {
                if (GUI.Button(new Rect(currentSlideX + Screen.width - 95 -18, headlineTop + 40, 35, 17), new GUIContent(""), tutorialButtonUpStyle))
                {
                    ScrollUp();
                }
                if (GUI.Button(new Rect(currentSlideX + Screen.width - 95-18, headlineTop + 60 + 230+3, 35, 17), new GUIContent(""), tutorialButtonDownStyle))
                {
                    ScrollDown();
                }
            }
            // Height covers the header plus one 46-pixel row per visible set, plus 30 when five
            // rows show for the scroll button. For example, 3 sets give 198 and 7 sets give 320.
            int height = 60 + 46 * Mathf.Min(5, rightSideElements.Count);
            if (Mathf.Min(5, rightSideElements.Count) == 5)
            {
                height += 30;
            }
            usedArea = new Rect(Screen.width + currentSlideX - 284 + 50, headlineTop, 285, height);
        }

        // Outside combat, tells the main HUD that the mouse is over the panel so it can react to
        // that.
        if (GameObject.FindGameObjectWithTag("CombatManager") == null)
        {
            if (usedArea.Contains(Event.current.mousePosition) && GameObject.Find("MainScreenHUD") != null)
            {
                GameObject.Find("MainScreenHUD").GetComponent<MainScreenHUD>().MousePartOverview = true;
            }
        }
        // A click opens a set only when nothing is showing and the panel is enabled, and it always
        // starts at the set's first slide.
        if (selectedOption > -1 && currentMiddleSlide == null && currentMiddleSet == null && disabled == false)
        {
            Debug.Log("Clicked");
            bool isCombat = false;
            if (GameObject.FindGameObjectWithTag("CombatManager"))
            {
                isCombat = true;
            }

            if (ShowingTutorial() && rightArrowRect.Contains(Input.mousePosition))
            {
                Debug.Log("No tutorial showed");
            }
            else if (!isCombat && (GamePlay.instance.CurrentGameState != GamePlay.GameState.PlayMode || GamePlay.instance.IsMapOn == true))
            {
                Debug.Log("No tutorial showed on map");
            }
            else if (isCombat && GamePlayBMode.INSTANCE.CurrentGUIState != GamePlayBMode.MenuState.None && GamePlayBMode.INSTANCE.CurrentGUIState!=GamePlayBMode.MenuState.Tutorial)
            {
                Debug.Log("No tutorial showed in combat");
            }
            else
            {
                Debug.Log("Yes");
          
                    AssignCurrentMiddle(rightSideElements[selectedOption], rightSideElements[selectedOption].slides[0]);
               
            }
        }
    }
    /// <summary>
    /// Checks for an exact, case-sensitive name match first, so Enum.Parse is only reached with a
    /// valid name. For example, "InitialTutorial" gives TutorialSetID.InitialTutorial, and an
    /// unknown name gives Invalid with a warning.
    /// </summary>
    public TutorialSetID ConvertStringToSet(string setname)
    {
        string[] values = Enum.GetNames(typeof(TutorialSetID));
       
        for (int i = 0; i < (values.Length); i++)
        {
            if (values[i] == setname)
            {
                TutorialSetID temp = (TutorialSetID)Enum.Parse(typeof(TutorialSetID), setname);
                return temp;
            }
        }
        Debug.LogWarning("No matching tutorial found to set name " + setname);
        return TutorialSetID.Invalid;

    }
    /// <summary>
    /// Reports false while disabled even when a set and slide are still assigned.
    /// </summary>
    public bool ShowingTutorial()
    {
        if (currentMiddleSet != null && currentMiddleSlide != null && !disabled)
        {
           return true;
        }
        return false;
    }
    /// <summary>
    /// Only checks while the panel is closed or closing. It flips the mouse y, since
    /// Input.mousePosition counts from the bottom of the screen and GUI rectangles count from the
    /// top.
    /// </summary>
    public bool MouseHoversOverArrow()
    {
       
            if (dockState == DockState.Closed || dockState == DockState.Closing)
            {
                if (combatNonScrollable.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
                {
                    return true;
                }
            }
        
        return false;
    }
}
