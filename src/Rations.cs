/*
 * Draws the camp rations page for the follower currently selected in CampingSystemGUI and applies
 * the player's feeding choices to Follower objects. RationsGUI lays out a header, five feeding
 * options, morale and consumption stats, and the assign buttons, and it handles clicks in the same
 * pass. Meat and ration capacity comes from PlayerInfo and follower state from CampingSystemGUI,
 * and every manual or bulk choice switches off GamePlay.instance.AutoAllocateMeat.
 * SetDefaultMeatRations is the shared bulk-assignment routine, run by the Auto Assign button and
 * when auto-allocation is switched on.
 */
using UnityEngine;

public class Rations {

    private CampingSystemGUI campingSystemGUI;
    private GUIStyleLibrary guiStyleLib;
    private GameObject camera;
    private InjuriesManager injuriesManager;
    private string tooltiptext;
    private Tooltips tooltipsbase;
    private PlayerInfo _playerInfo;
    private GUIContent titleRations;
    /// <summary>
    /// The index order is load-bearing: 0 nothing, 1 one ration, 2 one meat, 3 two rations, 4 two
    /// meat. The followerused mapping, both switch statements and iconsRations[i] all rely on this
    /// order. The strings also serve as translation keys.
    /// </summary>
    private string[] rationsLabel = new string[] { "Nothing", "One Ration", "One Meat", "Two Ration", "Two Meat"};
    private int rationsconsumed;
    private int meatconsumed;
    private LanguageHandler _languageHandler;
    private GUIStyle fontstyle;

    /// <summary>
    /// Scene objects are looked up by name and tag here, so this must be constructed after
    /// GUICampingSystem, GUIStyleLibrary and PlayerInfo exist, or GetComponent is called on null.
    /// fontstyle starts as the normal name style.
    /// </summary>
    public Rations()
    {
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        campingSystemGUI = GameObject.Find("GUICampingSystem").GetComponent<CampingSystemGUI>();
        guiStyleLib = GameObject.Find("GUIStyleLibrary").GetComponent<GUIStyleLibrary>();
        tooltipsbase = new Tooltips();
        _playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
        injuriesManager = new InjuriesManager();
        fontstyle = campingSystemGUI.nameStyle;
    }

    public void RationsGUI(int pagewidth, int pageheight)
    {
        // The language handler is resolved on first draw rather than in the constructor and is
        // then reused. Every translation on this page asks for English.
        if (_languageHandler == null)
        {
            _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
        }
        titleRations = new GUIContent(_languageHandler.ShowTranslation("Rations", LanguagesSupported.en));
        // The title is centred in the space left of the right-page offset. For example, with
        // pagewidth 800 and rightPageLeftOffset 100, its centre is at 350 and its left edge is 350
        // minus half the title width.
        int headerLeftOffsetM = (pagewidth - campingSystemGUI.rightPageLeftOffset) / 2;

        float _anchorHeader = headerLeftOffsetM - campingSystemGUI.headerStyle.CalcSize(titleRations).x / 2;
        float _anchorHeaderTop = 4 * campingSystemGUI.margintop5 + campingSystemGUI.buttonGUIstyle.fixedHeight;
        GUI.Label(new Rect(_anchorHeader, _anchorHeaderTop, campingSystemGUI
                .headerStyle
                .CalcSize(titleRations).x, campingSystemGUI.headerStyle.CalcSize(titleRations).y), titleRations, campingSystemGUI.headerStyle);
        // Two trim lines frame the title band, one below the title height plus a margin and a
        // second one title height plus two margins further down.
        int anchorTop = (int)campingSystemGUI.headerStyle.CalcSize(titleRations).y + campingSystemGUI.margintop5;
        campingSystemGUI.DrawTrimLine(pagewidth, anchorTop, DialogGUI.TrimBarDirection.Down);
        anchorTop = anchorTop + (int)campingSystemGUI.headerStyle.CalcSize(titleRations).y + 2 * campingSystemGUI.margintop5;
        campingSystemGUI.DrawTrimLine(pagewidth, anchorTop, DialogGUI.TrimBarDirection.Down);

        anchorTop = anchorTop + 5 * campingSystemGUI.margintop5;

        // The selected follower's assignment is turned into an option index. Rations win over
        // meat: RationsAssigned 1 gives 1 and 2 gives 3. With no rations, MeatAssigned 1 gives 2
        // and 2 gives 4, and any other meat value stays at 0.
        int followerused = 0;
        if (campingSystemGUI.lastSelectedFollower.RationsAssigned == 0)
        {
            if (campingSystemGUI.lastSelectedFollower.MeatAssigned == 0)
            {
                followerused = 0;
            }
            else if (campingSystemGUI.lastSelectedFollower.MeatAssigned == 1)
            {
                followerused = 2;
            }
            else if (campingSystemGUI.lastSelectedFollower.MeatAssigned == 2)
            {
                followerused = 4;
            }
            
        }
        else if (campingSystemGUI.lastSelectedFollower.RationsAssigned == 1)
        {
            followerused = 1;
        }
        else if (campingSystemGUI.lastSelectedFollower.RationsAssigned == 2)
        {
            followerused = 3;
        }

        int preservedMeat = _playerInfo.GetMeatConsumed();
        int preservedRation = _playerInfo.GetRationsConsumed();


        // The colour is saved so that dimming and yellow highlights on one row can be undone
        // before the next row and after the loop.
        Color col = GUI.color;
        for (int i = 0; i < rationsLabel.Length; i++)
        {
            GUIContent content = new GUIContent(_languageHandler.ShowTranslation(rationsLabel[i], LanguagesSupported.en));
            bool wasAllocationAllowed = true;
            switch (i)
            {
                case 0:
                    break;
                case 1:
                    // An option is blocked when the stock is zero or too small. The follower's own
                    // current count is subtracted from the need. Example: with resourceRations 5
                    // and preservedRation 5, a follower already holding 1 ration needs 5+1-1=5,
                    // which is allowed, while a follower holding 0 needs 6, which is blocked.
                    if (_playerInfo.resourceRations == 0 || _playerInfo.resourceRations < (preservedRation + 1) - campingSystemGUI.lastSelectedFollower.RationsAssigned)
                    {
                        wasAllocationAllowed = false;
                    }
                    break;

				case 2:
                    if (_playerInfo.materialMeat == 0 || _playerInfo.materialMeat < (preservedMeat + 1) - campingSystemGUI.lastSelectedFollower.MeatAssigned)
                    {
                        wasAllocationAllowed = false;
                    }
                    break;

				case 3:
                    if (_playerInfo.resourceRations == 0 || _playerInfo.resourceRations < (preservedRation + 2) - campingSystemGUI.lastSelectedFollower.RationsAssigned)
                    {
                        wasAllocationAllowed = false;
                    }
                    break;
				case 4:
                    if (_playerInfo.materialMeat == 0 || _playerInfo.materialMeat < (preservedMeat + 2) - campingSystemGUI.lastSelectedFollower.MeatAssigned)
                    {
                        wasAllocationAllowed = false;
                    }
                    break;
            }
            // Blocked options are drawn at 30% opacity, but the follower's current choice is never
            // dimmed even if it would now be blocked.
            if (wasAllocationAllowed == false && i != followerused)
            {
                GUI.color = new Color(1, 1, 1, 0.3f);
            }

            // The current choice switches the label style to headlineStyle, and fontstyle is not
            // set back inside the loop.
            if (i == followerused)
            {
                fontstyle = campingSystemGUI.headlineStyle;
            }
            GUI.DrawTexture(new Rect(campingSystemGUI.marginleft5, anchorTop + campingSystemGUI.nameStyle.CalcSize(content).y / 2 - campingSystemGUI.iconsRations[i].height / 2, campingSystemGUI.iconsRations[i].width, campingSystemGUI.iconsRations[i].height), campingSystemGUI.iconsRations[i]);
            // boundsr is the hover area that spans icon and text. boundsrIncludingAll starts two
            // margins higher and is used only for the release test.
            Rect boundsr =
                new Rect(campingSystemGUI.marginleft5, anchorTop + 3, (5 * campingSystemGUI.marginleft5 + campingSystemGUI.oneMeatBulletPoint.width + (fontstyle.CalcSize(content)).x), (fontstyle.CalcSize(content)).y + campingSystemGUI.margintop5 + 3);
            Rect boundsrIncludingAll =
                new Rect(campingSystemGUI.marginleft5, anchorTop - (2 * campingSystemGUI.margintop5), (5 * campingSystemGUI.marginleft5 + campingSystemGUI.oneMeatBulletPoint.width + (fontstyle.CalcSize(content)).x), (fontstyle.CalcSize(content)).y + (2 * campingSystemGUI.margintop5));
            ;
            if (followerused == i)
            {
                GUI.color = guiStyleLib.TextColorYellow;
            }
            bool containsx = false;
            // Hover highlights only allowed options, and containsx records that, so a blocked
            // option can never be clicked.
            if (boundsr.Contains(Event.current.mousePosition) && wasAllocationAllowed == true)
            {
                GUI.color = guiStyleLib.TextColorYellow;
                GUI.Label(new Rect(2 * campingSystemGUI.marginleft5 + campingSystemGUI.oneMeatBulletPoint.width, anchorTop, fontstyle.CalcSize(content).x, fontstyle.CalcSize(content).y), content, fontstyle);
                containsx = true;
            }
            else
            {
                GUI.Label(new Rect(2 * campingSystemGUI.marginleft5 + campingSystemGUI.oneMeatBulletPoint.width, anchorTop, fontstyle.CalcSize(content).x, fontstyle.CalcSize(content).y), content, fontstyle);
            }

            // followerusedtemp is the choice after any click in this frame, and the Assign to all
            // button on the last row reads it.
            int followerusedtemp = followerused;


            // A click needs a mouseUp event inside the wider rect while the pointer is also over
            // the hover rect of an allowed option.
            if (Event.current.type == EventType.mouseUp && boundsrIncludingAll.Contains(Event.current.mousePosition) && containsx )
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundDialogChoice);
                }

                // Both counts are cleared first so that a follower never holds meat and rations at
                // once after a manual pick.
                campingSystemGUI.lastSelectedFollower.MeatAssigned = campingSystemGUI.lastSelectedFollower.RationsAssigned = 0;
                // Stop AutoAllocate so as not to conflict with this Manual choice
                GamePlay.instance.AutoAllocateMeat = false;
                switch (i)
                {
                    case 0:
                        followerusedtemp = 0;
                        break;

                    case 1:
                        campingSystemGUI.lastSelectedFollower.RationsAssigned = 1;
                        followerusedtemp = 1;
                        break;

                    case 2:
                        campingSystemGUI.lastSelectedFollower.MeatAssigned = 1;
                        followerusedtemp = 2;
                        break;

                    case 3:
                        campingSystemGUI.lastSelectedFollower.RationsAssigned = 2;
                        followerusedtemp = 3;
                        break;

                    case 4:
                        campingSystemGUI.lastSelectedFollower.MeatAssigned = 2;
                        followerusedtemp = 4;
                        break;
                }
            }

            GUI.color = col;
            // The Assign to all button is drawn once, level with the last option row, and copies
            // the selected follower's current choice to the whole follower list.
            if (i == rationsLabel.Length - 1)
            {
                if (GUI.Button(new Rect(pagewidth - guiStyleLib.buttonStyle.fixedWidth - campingSystemGUI.rightPageLeftOffset, anchorTop + campingSystemGUI.iconsRations[i].height / 2 - guiStyleLib.buttonStyle.fixedHeight / 2, guiStyleLib.buttonStyle.fixedWidth, campingSystemGUI.buttonGUIstyle.fixedHeight), _languageHandler.ShowTranslation("Assign to all", LanguagesSupported.en), campingSystemGUI.buttonGUIstyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null) { GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick); }

                    // Stop AutoAllocate so as not to conflict with this Manual choice
                    GamePlay.instance.AutoAllocateMeat = false;
					// After every follower is cleared, each one is checked against fresh
					// GetRationsConsumed and GetMeatConsumed calls. Once limitexceed becomes true
					// it stays true for every later follower in this pass.
					bool limitexceed = false;
                    foreach (Follower fx in campingSystemGUI.listofFollowers)
                    {
                        fx.MeatAssigned = fx.RationsAssigned = 0;
                    }
                    foreach (Follower fx in campingSystemGUI.listofFollowers)
                    {
                        switch (followerusedtemp)
                        {
                            case 0:
                                break;

                            case 1:
                                if (_playerInfo.GetRationsConsumed() < _playerInfo.resourceRations)
                                {
                                    fx.RationsAssigned = 1;
                                }
                                else
                                {
                                    limitexceed = true;
                                }
                                break;

                            case 2:
                                if (_playerInfo.GetMeatConsumed() < _playerInfo.materialMeat)
                                {
                                    fx.MeatAssigned = 1;
                                }
                                else
                                {
									limitexceed = true;
                                }
                                break;

                            case 3:
                                // Two portions need room for two: with consumed 3 and
                                // resourceRations 5, 3+1<5 passes, but with consumed 4 it fails
                                // and the follower goes to the fallback below.
                                if (_playerInfo.GetRationsConsumed() + 1 < _playerInfo.resourceRations)
                                {
                                    fx.RationsAssigned = 2;
                                }
                                else
                                {
									limitexceed = true;
								}
                                break;

                            case 4:
                                if (_playerInfo.GetMeatConsumed() + 1 < _playerInfo.materialMeat)
                                {
                                    fx.MeatAssigned = 2;
                                }
                                else
                                {
									limitexceed = true;
								}
                                break;
                        }
                        // The fallback gives one meat if any remains, otherwise one ration,
                        // otherwise nothing, which is the same preference order as
                        // SetDefaultMeatRations.
                        if (limitexceed == true)
                        {
                            if (_playerInfo.GetMeatConsumed() < _playerInfo.materialMeat)
                            {
                                fx.MeatAssigned = 1;
                            }
                            else if (_playerInfo.GetRationsConsumed() < _playerInfo.resourceRations)
                            {
                                fx.RationsAssigned = 1;
                            }
                            else
                            {
								fx.RationsAssigned = fx.MeatAssigned = 0;
                            }
                        }
                    }

                }
            }

            // Rows are spaced by the headline-style height of the untranslated label plus five
            // margins, whatever style the row was drawn in.
            anchorTop += (int)campingSystemGUI.headlineStyle.CalcSize(new GUIContent(rationsLabel[i])).y + (5 * campingSystemGUI.margintop5);
        }
        GUI.color = col;

        campingSystemGUI.DrawTrimLine(pagewidth, anchorTop, DialogGUI.TrimBarDirection.Down);

        anchorTop += 4 * campingSystemGUI.margintop5;


        // The boost applies only to followers at morale 9 or lower who are given two of either
        // food. Below -4 the boost is the full maxBoostProb, otherwise it is maxBoostProb - 5 -
        // morale, so morale 3 gives maxBoostProb - 8 and morale 9 gives maxBoostProb - 14.
        int boostProbability = 0;
        //added for the morale boost
        if (campingSystemGUI.lastSelectedFollower.followerMorale <= 9 && (campingSystemGUI.lastSelectedFollower.MeatAssigned == 2 || campingSystemGUI.lastSelectedFollower.RationsAssigned == 2))
        {
            // To Calculate random morale increment based on current morale
            if (campingSystemGUI.lastSelectedFollower.followerMorale < -4)
            {
                boostProbability = campingSystemGUI.maxBoostProb;
            }
            else
            {
                boostProbability = campingSystemGUI.maxBoostProb - 5 - campingSystemGUI.lastSelectedFollower.followerMorale;
            }
        }
        string txt = _languageHandler.ShowTranslation("Morale increase probability: ", LanguagesSupported.en) + boostProbability + " %";
        GUIContent content2 = new GUIContent(txt);
        GUI.Label(new Rect(campingSystemGUI.marginleft5, anchorTop, (campingSystemGUI.nameStyle.CalcSize(content2)).x, (campingSystemGUI.nameStyle.CalcSize(content2)).y), content2, campingSystemGUI.nameStyle);
        anchorTop += (int)campingSystemGUI.nameStyle.CalcSize(new GUIContent(txt)).y + (3 * campingSystemGUI.margintop5);

        // The rations total uses the value read before this frame's clicks, while the meat total
        // calls GetMeatConsumed again.
        string txt7 = _languageHandler.ShowTranslation("Total rations consumption: ", LanguagesSupported.en) + preservedRation + " / " + _playerInfo.resourceRations;
        GUIContent content7 = new GUIContent(txt7);
        GUI.Label(new Rect(campingSystemGUI.marginleft5, anchorTop, (campingSystemGUI.nameStyle.CalcSize(content7)).x, (campingSystemGUI.nameStyle.CalcSize(content7)).y), content7, campingSystemGUI.nameStyle);
        anchorTop += (int)campingSystemGUI.nameStyle.CalcSize(new GUIContent(txt7)).y + (3 * campingSystemGUI.margintop5);

        string txt8 = _languageHandler.ShowTranslation("Total meat consumption: ", LanguagesSupported.en) + _playerInfo.GetMeatConsumed() + " / " + _playerInfo.materialMeat;
        GUIContent content8 = new GUIContent(txt8);
        GUI.Label(new Rect(campingSystemGUI.marginleft5, anchorTop, (campingSystemGUI.nameStyle.CalcSize(content8)).x, (campingSystemGUI.nameStyle.CalcSize(content8)).y), content8, campingSystemGUI.nameStyle);

        anchorTop += (int)campingSystemGUI.nameStyle.CalcSize(content8).y + (3 * campingSystemGUI.margintop5);

        // Preserved and unused meat figures come ready-formatted from CampingSystemGUI and are
        // simply appended to the labels.
        string txt2 = _languageHandler.ShowTranslation("Meat Preserved: ", LanguagesSupported.en) + campingSystemGUI.GetPreserveStats();
        GUIContent content2m = new GUIContent(txt2);
        GUI.Label(new Rect(campingSystemGUI.marginleft5, anchorTop, (campingSystemGUI.nameStyle.CalcSize(content2m)).x, (campingSystemGUI.nameStyle.CalcSize(content2m)).y), content2m, campingSystemGUI.nameStyle);
        anchorTop += (int)campingSystemGUI.nameStyle.CalcSize(content2m).y + (2 * campingSystemGUI.margintop5);

        string txt1 = _languageHandler.ShowTranslation("Unused Meat: ", LanguagesSupported.en) + campingSystemGUI.GetUnusedMeat();
        GUIContent content1 = new GUIContent(txt1);
        GUI.Label(new Rect(campingSystemGUI.marginleft5, anchorTop, (campingSystemGUI.nameStyle.CalcSize(content1)).x, (campingSystemGUI.nameStyle.CalcSize(content1)).y), content1, campingSystemGUI.nameStyle);
        anchorTop += (int)campingSystemGUI.nameStyle.CalcSize(content2m).y + (2 * campingSystemGUI.margintop5);

        // To set Default Ration based on Meat first, then Rations, and none if not sufficient for all
        if (GUI.Button(new Rect(campingSystemGUI.marginleft5, pageheight - campingSystemGUI.bottomInfoBar - campingSystemGUI.margintop5 - campingSystemGUI.buttonGUIstyle.fixedHeight, campingSystemGUI.buttonGUIstyle.fixedWidth, campingSystemGUI.buttonGUIstyle.fixedHeight), _languageHandler.ShowTranslation("Auto Assign", LanguagesSupported.en), campingSystemGUI.buttonGUIstyle))
        {
            if (GameObject.FindGameObjectWithTag("HUD").audio != null) { GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick); }
            SetDefaultMeatRations();
        }

        // The toggle is placed so that the toggle image, its label and four margins end at the
        // right-page offset, and it is centred vertically on the Auto Assign button row.
        Rect toggleAutoAllocate = new Rect(pagewidth - guiStyleLib.toggleOnStyle.normal.background.width - campingSystemGUI.textStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Auto Allocate New Meat", LanguagesSupported.en))).x - (4 * campingSystemGUI.marginleft5) - campingSystemGUI.rightPageLeftOffset, pageheight - campingSystemGUI.bottomInfoBar - campingSystemGUI.margintop5 - campingSystemGUI.buttonGUIstyle.fixedHeight + ((campingSystemGUI.buttonGUIstyle.fixedHeight / 2) - guiStyleLib.toggleOnStyle.normal.background.height / 2), guiStyleLib.toggleOnStyle.normal.background.width, guiStyleLib.toggleOnStyle.normal.background.height);
        // The toggle is a plain button whose style shows the current AutoAllocateMeat state.
        // Clicking it flips the flag and plays the toggle sound when the HUD has an audio source.
        if (GamePlay.instance.AutoAllocateMeat)
        {
            if (GUI.Button(toggleAutoAllocate, "", guiStyleLib.toggleOnStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null) { GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle); }
				
                GamePlay.instance.AutoAllocateMeat = false;
            }
        }
        else
        {
            if (GUI.Button(toggleAutoAllocate, "", guiStyleLib.toggleOffStyle))
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null) { GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle); }
                GamePlay.instance.AutoAllocateMeat = true;
                // Switching auto-allocation on redistributes right away, so current assignments
                // match the new mode.
                SetDefaultMeatRations();
            }
        }
        string txt5 = _languageHandler.ShowTranslation("Auto Allocate New Meat", LanguagesSupported.en);
        GUI.Label(new Rect(toggleAutoAllocate.xMax + campingSystemGUI.marginleft5, toggleAutoAllocate.yMin + (guiStyleLib.toggleOnStyle.normal.background.height / 2) - campingSystemGUI.textStyle.CalcSize(new GUIContent(txt5)).y / 2, campingSystemGUI.textStyle.CalcSize(new GUIContent(txt5)).x, campingSystemGUI.textStyle.CalcSize(new GUIContent(txt5)).y), txt5, campingSystemGUI.textStyle);

        // The closing trim line marks the top of the bottom info bar.
        campingSystemGUI.DrawTrimLine(pagewidth, pageheight - campingSystemGUI.bottomInfoBar, DialogGUI.TrimBarDirection.Down);
    }

    // func to set Default Ration based on Meat first, then Rations, and none if not sufficient for all
    public void SetDefaultMeatRations()
    {
        // Every follower is cleared before any are reassigned, so leftover assignments do not take
        // stock away from followers earlier in the list.
        foreach (Follower follow in campingSystemGUI.listofFollowers)
        {
            follow.RationsAssigned = follow.MeatAssigned = 0;
        }
        // Followers are handled in list order, each getting one meat while meat consumed is below
        // materialMeat, otherwise one ration while rations remain, otherwise nothing. No follower
        // is given two portions here.
        foreach (Follower follow in campingSystemGUI.listofFollowers)
        {
            if (_playerInfo.GetMeatConsumed() < _playerInfo.materialMeat)
            {
                follow.MeatAssigned = 1;
            }
            else if (_playerInfo.GetRationsConsumed() < _playerInfo.resourceRations)
            {
                follow.RationsAssigned = 1;
            }
            else
            {
                follow.RationsAssigned = follow.MeatAssigned = 0;
            }
        }
    }
}
