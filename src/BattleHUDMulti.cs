/*
 * Draws and drives the in-battle HUD for two-player battles, played either hotseat on one machine
 * or networked between a server and a client, building on the BattleHUD base class whose fields
 * and draw helpers it uses. Units are kept in two lists, one per player, and SetCurrentPCListMulti
 * points the base class's active list pclist at one of them. OnGUI then draws, in order, the party
 * dock, the info dock for the selected unit, the items-and-tactics dock, the end-turn dock and the
 * turn banner, all from that list and the combat singletons. In networking mode the server acts
 * for Turn.Player and for units whose isNPC is false, the client acts for Turn.Enemy and for units
 * whose isNPC is true, and client turn ends and chat lines travel as RPCs. Tooltip text and the
 * mouse-over-HUD flag are rebuilt on every OnGUI call; the last hovered control checked wins, and
 * the tooltip is drawn last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The HUD GUI for multiplayer battles.
/// It's the HUD for you and the other player.
/// </summary>
public class BattleHUDMulti : BattleHUD
{
    /// <summary>
    /// Clients have their own BattleHUDs.
    /// </summary>
    public bool clientStandIn; 

    /// <summary>
    /// Static singleton property
    /// </summary>
    private static BattleHUDMulti instance;
    /// <summary>
    /// Lazily resolves the singleton by searching the scene for an object named exactly
    /// "BattleHUDMulti" and caching its BattleHUDMulti component. If no object has that name,
    /// GameObject.Find returns null and the GetComponent call throws, so the HUD must be in the
    /// scene before anything reads Instance. Once cached, later reads skip the scene search
    /// entirely.
    /// </summary>
    public static BattleHUDMulti Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("BattleHUDMulti").GetComponent<BattleHUDMulti>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Stores all info used to display information about player-controlled units.
    /// Each reference is linked to an instance of the actual character, via a strategy info scriptable object
    /// </summary>
    private List<PCInfo> pclistPlayer1;
    /// <summary>
    /// Second team's units. In networking mode the client's HUD shows this list and the server's
    /// shows pclistPlayer1; in hotseat SetCurrentPCListMulti switches between the two by its flag.
    /// Awake, AddPCInfoMulti and SetCurrentPCListMulti each create both lists if they are still
    /// null.
    /// </summary>
    private List<PCInfo> pclistPlayer2;

    /// <summary>
    /// Returns the live list itself, not a copy, so a caller that adds or removes entries changes
    /// what the party dock draws whenever this list is the active one.
    /// </summary>
    public List<PCInfo> PClistPlayer1
    {
        get
        {
            return pclistPlayer1;
        }
    }

    public List<PCInfo> PClistPlayer2
    {
        get
        {
            return pclistPlayer2;
        }
    }

    /// <summary>
    /// While units are still spawning in networking mode, it'll be false.
    /// </summary>
    private bool hasFinishedSpawning;
    /// <summary>
    /// Set from outside this class once spawning is done. In networking mode OnGUI returns before
    /// drawing anything while this is false, so the whole HUD, chat included, stays hidden until
    /// then; hotseat mode ignores it.
    /// </summary>
    public bool HasFinishedSpawning
    {
        get
        {
            return hasFinishedSpawning;
        }
        set
        {
            hasFinishedSpawning = value;
        }
    }

    /// <summary>
    /// Is chat activated
    /// </summary>
    private bool chatActivated;
    /// <summary>
    /// Read-only view of whether the networking chat box is open. Only OnGUI changes it: a released
    /// T opens chat and a released Escape closes it.
    /// </summary>
    public bool ChatActivated
    {
        get
        {
            return chatActivated;
        }
    }

    /// <summary>
    /// Text being typed into the chat box. It is cleared when chat opens and after each send, and
    /// it is reassigned from GUI.TextField on every OnGUI call while chat is open.
    /// </summary>
    private string chatText = string.Empty;

    /// <summary>
    /// Is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        Debug.Log("New BattleHUD!");
        // The base class's Awake runs first, so its setup is in place before this class creates
        // its team lists.
        base.Awake();

        // Lists are only created if still null, so entries that AddPCInfoMulti added before Awake
        // ran are kept rather than thrown away.
        if (pclistPlayer1 == null)
        {
            pclistPlayer1 = new List<PCInfo>();
        }
        if (pclistPlayer2 == null)
        {
            pclistPlayer2 = new List<PCInfo>();
        }

        // The Instance lookup finds this HUD by the exact name "BattleHUDMulti", so the name this
        // GameObject carries after this call decides whether that lookup succeeds.
        CombatLoader.RemoveCloneSuffixInName(this.gameObject);

        // Asks IMGUI to focus the control named "Chat". That name is only attached to a control in
        // OnGUI, when the chat text field is drawn, and OnGUI asks for the same focus again on
        // every call while chat is open.
        GUI.FocusControl("Chat");
    }

    /// <summary>
    /// Adds one instance of player information
    /// to the correct list
    /// </summary>
    public void AddPCInfoMulti(PCInfo pcinfo, bool belongsToPlayer2)
    {
        // Both lists are created here if needed, so units can be registered whether or not Awake
        // has already run on this object.
        if (pclistPlayer1 == null)
        {
            pclistPlayer1 = new List<PCInfo>();
        }
        if (pclistPlayer2 == null)
        {
            pclistPlayer2 = new List<PCInfo>();
        }

        // The flag picks the team: false appends to pclistPlayer1, true to pclistPlayer2. No
        // duplicate check is made, so adding the same PCInfo twice gives that unit two portraits
        // and two entries in the party dock.
        if (belongsToPlayer2 == false)
        {
            pclistPlayer1.Add(pcinfo);
            return;
        }
        else
        {
            pclistPlayer2.Add(pcinfo);
            return;
        }
    }

    /// <summary>
    /// Sets the pclist, the currently active player-controlled character (PC) list, 
    /// to the first or second part of the setup,
    /// appropriately for the game mode
    /// </summary>
    public void SetCurrentPCListMulti(bool setPlayer2)
    {
        // Guarding here means this method never points pclist at a null list, which matters
        // because OnGUI loops over pclist.Count without a null check.
        if (pclistPlayer1 == null)
        {
            pclistPlayer1 = new List<PCInfo>();
        }
        if (pclistPlayer2 == null)
        {
            pclistPlayer2 = new List<PCInfo>();
        }


        // Hotseat is based on whether it's player 1 or 2 on this computer's turn
        if (CombatLoader.combatMode == CombatMode.Hotseat)
        {
            // Clearing the selection before switching lists stops the info dock from still showing
            // a unit from the team that was active before the switch.
            this.selectedPC = null;

            // In hotseat the caller decides: false makes player 1's list active, true makes player
            // 2's. pclist then refers to the same list object, so later AddPCInfoMulti calls for
            // that team appear in the party dock at once.
            if (setPlayer2 == false)
            {
                Debug.LogError(pclistPlayer1.Count);
                pclist = pclistPlayer1;
                Debug.LogError(pclistPlayer1.Count);
            }
            else
            {
                pclist = pclistPlayer2;
            }            
        }
            
        // Networking is based on isServer/isClient
        else
        {
            // In networking mode the argument is ignored and the machine's role decides: the
            // server shows pclistPlayer1 and the client pclistPlayer2. If the peer is neither
            // server nor client, the selection is still cleared but pclist keeps whatever list it
            // had before.
            this.selectedPC = null;

            if (Network.isServer)
            {
                Debug.LogError("On Server, has current setup of " + pclistPlayer1.Count + " on team 1 and " + pclistPlayer2.Count + " on team 2.");
                pclist = pclistPlayer1;
                Debug.LogError(pclistPlayer1.Count);
            }

            else if (Network.isClient)
            {
                Debug.LogError("On Server, has current setup of " + pclistPlayer1.Count + " on team 1 and " + pclistPlayer2.Count + " on team 2.");
                pclist = pclistPlayer2;
            }
        }
    }

    /// <summary>
    /// Start is called on the frame when a script is enabled just 
    /// before any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {       
        // base.Start runs first; then three child GUI components are switched off so they do not
        // draw until something enables them again. Each named child must exist under this object,
        // otherwise FindChild returns null and the following GetComponent call throws.
        base.Start();

        this.transform.FindChild("BattleLogGUI").GetComponent<BattleLogGUI>().enabled = false;
        this.transform.FindChild("GameMenu").GetComponent<GameMenu>().enabled = false;
        this.transform.FindChild("OptionsMenu").GetComponent<OptionsMenu>().enabled = false;
        // Registers this HUD's own OptionsMenu child as OptionsMenu.Instance, replacing whichever
        // instance was registered before.
        OptionsMenu.Instance = this.transform.FindChild("OptionsMenu").GetComponent<OptionsMenu>();
    }

    #region UI
    /// <summary>
    /// Code to execute when drawing the GUI for the HUD
    /// </summary>
    protected override void OnGUI()
    {
        // If isn't ready to load scene, don't draw GUI
        if (CombatLoader.combatMode == CombatMode.Networking
             && this.hasFinishedSpawning == false)
        {
            // OnGUI runs several times per frame, once per GUI event. While units are still
            // spawning in networking mode every one of those calls returns here, so no dock,
            // button or chat box is drawn or clickable.
            return;
        }

        // The language handler is looked up on an object named "OptionsMenu" the first time it is
        // missing, and that call returns without drawing anything, so the HUD first appears on the
        // following GUI event. Every translated label below depends on this handler being set.
        if (_languageHandler == null)
        {
            _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
            return;
        }

        // Sets this HUD's draw order against other OnGUI scripts; in IMGUI, scripts with a lower
        // depth value are drawn on top.
        GUI.depth = 6;
        // Tooltip text starts empty on every call and is assigned by whichever hovered control is
        // checked last; DrawTooltipHUD at the end of OnGUI draws whatever is left in it.
        tooltiptext = string.Empty;

        // mousePartOverview starts false and is set true by each dock the pointer is over, so
        // after OnGUI it tells whether the pointer is on any HUD panel.
        mousePartOverview = false;
        // The party group covers the dock texture plus the toggle tab below it: a dock 300 px tall
        // with a 20 px tab gives a group 320 px tall, placed at dockPartyPosY.
        partyOverViewSize = new Rect(0, dockPartyPosY, dockParty.width, dockParty.height + buttonPartyDockToggleUp.normal.background.height);

        #region PartyDock
        GUI.BeginGroup(partyOverViewSize);
        // mouseOffsetX and mouseOffsetY hold the current group's screen origin, so IsMouseOver and
        // the draw helpers can compare the screen mouse position against group-local rectangles.
        // Each dock sets them before drawing its own controls.
        mouseOffsetX = 0;
        mouseOffsetY = 0;

        // A background is drawn at every slot position, including slots with no unit, and before
        // the portraits so the portraits sit on top.
        foreach (var pos in listPartyPortraitSlots)
        {
            GUI.DrawTexture(new Rect(pos, dockPartyPortraitsY, portraitBackground.width, portraitBackground.height), portraitBackground);
        }

        // hoveringOverPortrait is cleared before the loop so only a portrait hovered during this
        // call can keep portraitHover; if nothing sets the flag again, portraitHover drops to -1
        // below.
        hoveringOverPortrait = false;
        // One portrait per unit in the active list, at listPartyPortraitSlots[i]; the active list
        // must not hold more units than there are slots, or the index throws. Dead units use the
        // greyed icon. The label joins the unit's name with the key bound to "Select Follower N",
        // where N is i + 1, so the first unit shows the key for "Select Follower 1".
        for (int i = 0; i < pclist.Count; i++)
        {
            DrawButtonPortrait(pclist[i].GetCharacterStats().isAlive() ? pclist[i].charactericon : pclist[i].charactericongreyed, listPartyPortraitSlots[i], dockPartyPortraitsY, i, pclist[i].charactername + " (" + cInput.GetText("Select Follower " + (i+1)) + ")", mouseOffsetX, mouseOffsetY);
        }

        if (!hoveringOverPortrait)
        {
            portraitHover = -1;
        }

        // The dock frame is drawn after the portraits so it overlays their edges, and before the
        // class and rank icons so those sit on top of the frame.
        GUI.DrawTexture(new Rect(0, 0, dockParty.width, dockParty.height), dockParty);

        for (int i = 0; i < pclist.Count; i++)
        {
            Texture iconClass;
            // Maps the unit's class to its icon; any class not listed falls back to the Soldier
            // icon, so a texture is drawn for every unit.
            switch (pclist[i].GetCharacterStats().characterClass)
            {
                case CharacterClass.Scout: iconClass = iconTypeScout; break;
                case CharacterClass.Hunter: iconClass = iconTypeHunter; break;
                case CharacterClass.Doctor: iconClass = iconTypeDoctor; break;
                case CharacterClass.Scholar: iconClass = iconTypeScholar; break;
                case CharacterClass.Civilian: iconClass = iconTypeCivilian; break;
                case CharacterClass.Amazon: iconClass = iconTypeAmazon; break;
                case CharacterClass.Soldier: iconClass = iconTypeSoldier; break;
                case CharacterClass.Warrior: iconClass = iconTypeWarrior; break;
                case CharacterClass.Trapper: iconClass = iconTypeTrapper; break;
                case CharacterClass.Shaman: iconClass = iconTypeShaman; break;
                case CharacterClass.Champion: iconClass = iconTypeChampion; break;
                default: iconClass = iconTypeSoldier; break;
            }
            Rect posType = new Rect(listPartyTypeSlots[i], dockPartyIconsY, iconClass.width, iconClass.height);                       
            GUI.DrawTexture(posType, iconClass);
            // The class tooltip is set only while the dock is fully Open, not while it slides. Its
            // key is "characterType" followed by the enum name, e.g. "characterTypeScout".
            if (IsMouseOver(mouseOffsetX, mouseOffsetY, posType) && dockPartyState == DockState.Open)
            {
                tooltiptext = _languageHandler.ShowTranslation("characterType" + pclist[i].GetCharacterStats().characterClass.ToString(), LanguagesSupported.en, false);
            }


            // Two stacked turn indicators sit right of the class icon: the upper one shows the
            // attack icon while actionsRemaining is above 0, the lower one shows the move icon
            // while movesRemaining is above 0, and each shows the empty icon otherwise. The lower
            // icon's y is the class icon's top plus the icon height plus 4, so with 16 px icons
            // they sit 2 px and 20 px below that top.
            Texture icon = pclist[i].GetCharacterStats().actionsRemaining > 0 ? TurnIndicatorAttack : TurnIndicatorEmpty;
            GUI.DrawTexture(new Rect(posType.xMax + 3, posType.yMin + 2, icon.width, icon.height), icon);

            icon = pclist[i].GetCharacterStats().movesRemaining > 0 ? TurnIndicatorMove : TurnIndicatorEmpty;
            GUI.DrawTexture(new Rect(posType.xMax + 3, posType.yMin + icon.height + 4, icon.width, icon.height), icon);

            Texture iconRank;
            // Recruit and any rank not listed share the recruit icon, so a rank texture is drawn
            // for every unit.
            switch (pclist[i].GetCharacterStats().rank)
            {
                case Rank.ManAtArms: iconRank = iconRankManAtArms; break;
                case Rank.Veteran: iconRank = iconRankVeteran; break;
                case Rank.Sergeant: iconRank = iconRankSergeant; break;
                case Rank.Lieutenant: iconRank = iconRankLieutenant; break;
                case Rank.Recruit:
                default: iconRank = iconRankRecruit; break;
            }
            Rect posRank = new Rect(listPartyRankSlots[i], dockPartyIconsY, iconRank.width, iconRank.height);
            GUI.DrawTexture(posRank, iconRank);
            if (IsMouseOver(mouseOffsetX, mouseOffsetY, posRank) && dockPartyState == DockState.Open)
            {
                // The rank tooltip key is "rank" followed by the enum name, e.g. "rankVeteran";
                // like the class tooltip it only appears while the dock is fully Open.
                tooltiptext = _languageHandler.ShowTranslation("rank" + pclist[i].GetCharacterStats().rank.ToString(), LanguagesSupported.en, false);
            }
        }

        // The collapse tab is drawn while the dock is Open or Closing, but a click only acts when
        // it is fully Open, so a click during the slide is ignored. While Opening, no tab is drawn
        // at all. A click sets Closing; this method never sets Closed itself.
        if (dockPartyState == DockState.Open || dockPartyState == DockState.Closing)
        {
            if (GUI.Button(new Rect(0, dockParty.height, buttonPartyDockToggleUp.normal.background.width, buttonPartyDockToggleUp.normal.background.height), string.Empty, buttonPartyDockToggleUp)
                && dockPartyState == DockState.Open)
            {
                // An object tagged "HUD" must exist here; its AudioSource is optional and, if
                // present, plays the toggle sound.
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonToggleWindow);
                }

                dockPartyState = DockState.Closing;
            }
        }
        else if (dockPartyState == DockState.Closed || dockPartyState == 0)
        {
            // State 0 is the enum's default value. The expand tab is drawn for it too, but a click
            // only starts Opening once the state is Closed.
            if (GUI.Button(new Rect(0, dockParty.height, buttonPartyDockToggleDown.normal.background.width, buttonPartyDockToggleDown.normal.background.height), string.Empty, buttonPartyDockToggleDown)
                && dockPartyState == DockState.Closed)
            {
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonToggleWindow);
                }

                dockPartyState = DockState.Opening;
            }
        }

        // An empty, invisible button spanning the dock width captures clicks on the dock
        // background that no earlier control in this group took, so they are used up by the GUI.
        // Pressing it does nothing.
        if (GUI.Button(new Rect(0, 0, dockPartyWidth, dockParty.height), string.Empty, buttonInvisibleStyle))
        {
        }

        // These three checks decide whether the pointer counts as over the party area: the full
        // dock body, and then its tab, when Open or in state 0.
        if (dockPartyState == DockState.Open || dockPartyState == 0)
        {
            if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 0, dockParty.width, dockParty.height)))
            {
                mousePartOverview = true;
            }
        }

        // The tab below the dock body also counts as part of the panel while the dock is Open or
        // in state 0.
        if (dockPartyState == DockState.Open || dockPartyState == 0)
        {
            if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, dockParty.height, buttonPartyDockToggleUp.normal.background.width, buttonPartyDockToggleUp.normal.background.height)))
            {
                mousePartOverview = true;
            }
        }

        // While Closed or Closing, only a tab-sized strip at the group's top-left is tested. While
        // Opening, none of the three checks matches, so the party area never marks the pointer
        // during that slide.
        if (dockPartyState == DockState.Closed || dockPartyState == DockState.Closing)
        {
            if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 0, buttonPartyDockToggleUp.normal.background.width, buttonPartyDockToggleUp.normal.background.height)))
            {
                mousePartOverview = true;
            }
        }
        // Closes the party group. Every BeginGroup in OnGUI must be matched before the next dock
        // opens its own group, or later rectangles would be offset by this group's origin.
        GUI.EndGroup();
        #endregion
        #region InfoDock
        if (CombatLoader.combatMode == CombatMode.Hotseat)
        {
            // The info dock is right-aligned: on a 1920 px wide screen with dockInfoWidth 400 the
            // group starts at x 1520, and mouseOffsetX is set to the same left edge.
            GUI.BeginGroup(new Rect(Screen.width - dockInfoWidth, dockInfoPosY, dockInfo.width, dockInfo.height));
            // infoAbilitiesSize keeps the dock's screen rectangle in a field, separate from the
            // group itself.
            infoAbilitiesSize = new Rect(Screen.width - dockInfoWidth, dockInfoPosY, dockInfo.width, dockInfo.height);
            mouseOffsetX = Screen.width - dockInfoWidth;
            mouseOffsetY = 0;

            GUI.DrawTexture(new Rect(0, 0, dockInfo.width, dockInfo.height), dockInfo);
            // Details are drawn only for a selected unit with stats; with nothing selected the
            // dock shows just its frame.
            if (this.selectedPC != null && this.selectedPC.GetCharacterStats() != null)
            {
                GUIContent charactername = new GUIContent(selectedPC.charactername);
                // Each row sits below the previous one: the label at dockInfoTextOffsetX, the
                // value at dockInfoTextOffsetXStats, and the next row's y is the previous label's
                // yMax plus dockInfoTextOffsetBetween. A taller label or larger font therefore
                // pushes every lower row down.
                Rect posCharacterName = new Rect(dockInfoTextOffsetX, dockInfoTextOffsetY, headlinestyle.CalcSize(charactername).x, headlinestyle.CalcSize(charactername).y);
                GUI.Label(posCharacterName, charactername, headlinestyle);

                GUIContent labelClass = new GUIContent(_languageHandler.ShowTranslation("Class", LanguagesSupported.en, false));
                GUIContent charactercharacterClass = new GUIContent(_languageHandler.ShowTranslation(selectedPC.GetCharacterStats().characterClass.ToString(), LanguagesSupported.en, false));
                Rect posCharacterClass = new Rect(dockInfoTextOffsetX, posCharacterName.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(labelClass).x, textstyle.CalcSize(labelClass).y);
                GUI.Label(posCharacterClass, labelClass, textstyle);
                GUI.Label(new Rect(dockInfoTextOffsetXStats, posCharacterName.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(charactercharacterClass).x, textstyle.CalcSize(charactercharacterClass).y), charactercharacterClass, textstyle);

                GUIContent labelFocus = new GUIContent(_languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false));
                // The Endurance row shows the focus value followed by the translated word
                // "points".
                GUIContent characterfocus = new GUIContent(selectedPC.GetCharacterStats().focus.ToString() + " " + _languageHandler.ShowTranslation("points", LanguagesSupported.en, false));
                Rect pospcCharacterFocus = new Rect(dockInfoTextOffsetX, posCharacterClass.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(labelFocus).x, textstyle.CalcSize(labelFocus).y);
                GUI.Label(pospcCharacterFocus, labelFocus, textstyle);
                GUI.Label(new Rect(dockInfoTextOffsetXStats, posCharacterClass.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(characterfocus).x, textstyle.CalcSize(characterfocus).y), characterfocus, textstyle);

                GUIContent labelDefense = new GUIContent(_languageHandler.ShowTranslation("Defence", LanguagesSupported.en, false));
                // Defence shows as a percentage: defence 15 gives "15% " followed by the
                // translation of "damage reduction".
                GUIContent characterdefence = new GUIContent(selectedPC.GetCharacterStats().defence.ToString() + "% " + _languageHandler.ShowTranslation("damage reduction", LanguagesSupported.en, false));
                Rect posDefence = new Rect(dockInfoTextOffsetX, pospcCharacterFocus.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(labelDefense).x, textstyle.CalcSize(labelDefense).y);
                GUI.Label(posDefence, labelDefense, textstyle);
                GUI.Label(new Rect(dockInfoTextOffsetXStats, pospcCharacterFocus.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(characterdefence).x, textstyle.CalcSize(characterdefence).y), characterdefence, textstyle);

                GUIContent labelAttack = new GUIContent(_languageHandler.ShowTranslation("Attack", LanguagesSupported.en, false));
                GUIContent charattackCalc;
                if (selectedPC.GetCharacterStats().InRangedMode)
                {
                    // Ranged mode shows accuracy and a damage band from 90% to 110% of
                    // rangedDamage, each end rounded: rangedAccuracy 70 and rangedDamage 20 give
                    // "70% / 18 - 22" followed by the translation of " damage". Here the leading
                    // space is part of the translation key, unlike the melee line, which adds its
                    // own space.
                    charattackCalc = new GUIContent(selectedPC.GetCharacterStats().rangedAccuracy.ToString() + "% / " 
                    + Mathf.RoundToInt(((float)selectedPC.GetCharacterStats().rangedDamage) * 0.9f) + " - " 
                    + Mathf.RoundToInt(((float)selectedPC.GetCharacterStats().rangedDamage) * 1.1f) + _languageHandler.ShowTranslation(" damage", LanguagesSupported.en, false));
                }
                else
                {
                    // Melee mode shows no separate accuracy; it adds meleeAccuracy and meleeDamage
                    // and applies the same 90%–110% band to the sum, e.g. 10 + 20 = 30 gives "27 -
                    // 33 damage".
                    charattackCalc = new GUIContent(Mathf.RoundToInt(((float)selectedPC.GetCharacterStats().meleeAccuracy + (float)selectedPC.GetCharacterStats().meleeDamage) * 0.9f).ToString() + " - " 
                    + Mathf.RoundToInt(((float)selectedPC.GetCharacterStats().meleeAccuracy + (float)selectedPC.GetCharacterStats().meleeDamage) * 1.1f) + " " + _languageHandler.ShowTranslation("damage", LanguagesSupported.en, false));
                }
                Rect posAttack = new Rect(dockInfoTextOffsetX, posDefence.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(labelAttack).x, textstyle.CalcSize(labelAttack).y);
                GUI.Label(posAttack, labelAttack, textstyle);
                GUI.Label(new Rect(dockInfoTextOffsetXStats, posDefence.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(charattackCalc).x, textstyle.CalcSize(charattackCalc).y), charattackCalc, textstyle);

                GUIContent labelCritical = new GUIContent(_languageHandler.ShowTranslation("Critical", LanguagesSupported.en, false));
                GUIContent charcriticalCalc;
                if (selectedPC.GetCharacterStats().InRangedMode)
                {
                    // Critical chance is half the Morale, times 1.5 if the unit has the "Fortune
                    // Favoured" passive, then rounded and clamped at 0: Morale 40 gives 20%, or
                    // 30% with the passive, and a negative Morale shows 0%. The multiplier after
                    // "x" comes from the weapon of the current mode.
                    charcriticalCalc = new GUIContent((Mathf.RoundToInt(Mathf.Max(selectedPC.GetCharacterStats().Morale / 2 * (selectedPC.GetCharacterStats().hasPassive("Fortune Favoured") ? 1.5f : 1f), 0))) + "% / x" + selectedPC.GetCharacterStats().RangedWeapon.critical);
                }
                else
                {
                    charcriticalCalc = new GUIContent((Mathf.RoundToInt(Mathf.Max(selectedPC.GetCharacterStats().Morale / 2 * (selectedPC.GetCharacterStats().hasPassive("Fortune Favoured") ? 1.5f : 1f), 0))) + "% / x" + selectedPC.GetCharacterStats().MeleeWeapon.critical);
                }
                Rect posCritical = new Rect(dockInfoTextOffsetX, posAttack.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(labelCritical).x, textstyle.CalcSize(labelCritical).y);
                GUI.Label(posCritical, labelCritical, textstyle);
                GUI.Label(new Rect(dockInfoTextOffsetXStats, posAttack.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(charcriticalCalc).x, textstyle.CalcSize(charcriticalCalc).y), charcriticalCalc, textstyle);

                GUIContent labelMovement = new GUIContent(_languageHandler.ShowTranslation("Movement", LanguagesSupported.en, false) + " ");
                // Movement shows remaining over maximum, e.g. " 2 / 5 spaces"; the label gains a
                // trailing space and the value a leading one.
                GUIContent charmovementCalc = new GUIContent(" " + selectedPC.GetCharacterStats().movesRemaining + " / " + selectedPC.GetCharacterStats().maxMoves + " " + _languageHandler.ShowTranslation("spaces", LanguagesSupported.en, false));
                Rect posMovement = new Rect(dockInfoTextOffsetX, posCritical.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(labelMovement).x, textstyle.CalcSize(labelMovement).y);
                GUI.Label(posMovement, labelMovement, textstyle);
                GUI.Label(new Rect(dockInfoTextOffsetXStats, posCritical.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(charmovementCalc).x, textstyle.CalcSize(charmovementCalc).y), charmovementCalc, textstyle);

                // The weapon icon is a swap button only when the unit can use the other mode:
                // ranged mode needs CanMelee, melee mode needs CanRanged. Otherwise the current
                // weapon's icon is drawn as a plain texture with just its own tooltip.
                if (selectedPC.GetCharacterStats().InRangedMode)
                {
                    if (selectedPC.GetCharacterStats().CanMelee)
                    {
                        GUIStyle weapon = new GUIStyle();
                        weapon.normal.background = selectedPC.GetCharacterStats().RangedWeapon.iconNormal;
                        weapon.hover.background = selectedPC.GetCharacterStats().RangedWeapon.iconHover;
                        // The swap fires on a click, or on the "Change Weapon" key. The key is
                        // read only during the Repaint event, which comes once per frame, so one
                        // press gives one swap even though OnGUI runs for several events. It is
                        // ignored while showInfo is set.
                        if (GUI.Button(new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, weapon.normal.background.width, weapon.normal.background.height), string.Empty, weapon)
                            || (cInput.GetKeyDown("Change Weapon") && Event.current.type == EventType.Repaint && showInfo == false))
                        {
                            // From ranged mode the swap becomes the current skill through
                            // TrySetCurrentSkill, while the melee branch below calls
                            // ExecuteMoveIfLegal to carry it out.
                            CombatManager.Instance.TrySetCurrentSkill("Swap Weapon");
                        }

                        if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, weapon.normal.background.width, weapon.normal.background.height)) && dockInfoState == DockState.Open)
                        {
                            // The tooltip joins the change-weapon text and the weapon's own text,
                            // then fills [HOTKEY] with the bound key. Replace acts on every
                            // [HOTKEY] in both parts.
                            tooltiptext = _languageHandler.ShowTranslation("battleHUDChangeWeapon", LanguagesSupported.en, false) + "\n\n" + _languageHandler.ShowTranslation(selectedPC.GetCharacterStats().RangedWeapon.tooltipKey, LanguagesSupported.en, false);

                            // Key text has "Alpha" removed: a binding reported as "Alpha2" becomes
                            // "2" and shows as "(2)", while an unbound key, reported as "None",
                            // shows as "-".
                            string key = cInput.GetText("Change Weapon").Replace("Alpha", string.Empty);

                            if (key == "None")
                            {
                                tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
                            }
                            else
                            {
                                tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + key + ")");
                            }
                        }
                    }
                    else
                    {
                        // No swap is possible, so the ranged icon is drawn without a button, and
                        // clicks on it fall through to the dock's invisible button.
                        GUI.DrawTexture(new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, selectedPC.GetCharacterStats().RangedWeapon.iconNormal.width, selectedPC.GetCharacterStats().RangedWeapon.iconNormal.height), selectedPC.GetCharacterStats().RangedWeapon.iconNormal);

                        if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, selectedPC.GetCharacterStats().RangedWeapon.iconNormal.width, selectedPC.GetCharacterStats().RangedWeapon.iconNormal.height)) && dockInfoState == DockState.Open)
                        {
                            tooltiptext = _languageHandler.ShowTranslation(selectedPC.GetCharacterStats().RangedWeapon.tooltipKey, LanguagesSupported.en, false);
                        }
                    }
                }
                else if (selectedPC.GetCharacterStats().CanRanged)
                {
                    // A fresh style per call carries the melee weapon's normal and hover icons, so
                    // the button itself shows the hover icon when the pointer is on it.
                    GUIStyle weapon = new GUIStyle();
                    weapon.normal.background = selectedPC.GetCharacterStats().MeleeWeapon.iconNormal;
                    weapon.hover.background = selectedPC.GetCharacterStats().MeleeWeapon.iconHover;
                    if (GUI.Button(new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, weapon.normal.background.width, weapon.normal.background.height), string.Empty, weapon)
                        || (cInput.GetKeyDown("Change Weapon") && Event.current.type == EventType.Repaint && showInfo == false))
                    {
                        // The call passes true, the unit's stats, the move name "Swap Weapon" and
                        // the current InRangedMode value, with null for the other arguments.
                        CombatManager.Instance.ExecuteMoveIfLegal(true, null, null, selectedPC.GetCharacterStats(), null, "Swap Weapon", selectedPC.GetCharacterStats().InRangedMode);
                    }
                    if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, weapon.normal.background.width, weapon.normal.background.height)) && dockInfoState == DockState.Open)
                    {
                        tooltiptext = _languageHandler.ShowTranslation("battleHUDChangeWeapon", LanguagesSupported.en, false) + "\n\n" + _languageHandler.ShowTranslation(selectedPC.GetCharacterStats().MeleeWeapon.tooltipKey, LanguagesSupported.en, false);

                        string key = cInput.GetText("Change Weapon").Replace("Alpha", string.Empty);

                        if (key == "None")
                        {
                            tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
                        }
                        else
                        {
                            tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + key + ")");
                        }
                    }
                }
                else
                {
                    GUI.DrawTexture(new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, selectedPC.GetCharacterStats().MeleeWeapon.iconNormal.width, selectedPC.GetCharacterStats().MeleeWeapon.iconNormal.height), selectedPC.GetCharacterStats().MeleeWeapon.iconNormal);

                    if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, selectedPC.GetCharacterStats().MeleeWeapon.iconNormal.width, selectedPC.GetCharacterStats().MeleeWeapon.iconNormal.height)) && dockInfoState == DockState.Open)
                    {
                        tooltiptext = _languageHandler.ShowTranslation(selectedPC.GetCharacterStats().MeleeWeapon.tooltipKey, LanguagesSupported.en, false);
                    }
                }

                // The info button, or the "Character Info" key read on Repaint only, toggles
                // GamePlayBMode between None and Info. The button is sized by the greyed texture
                // but drawn with buttonCharacterInfoStyle.
                if (GUI.Button(new Rect(dockInfoChangeWeaponOffsetX, dockInfoChangeWeaponOffsetY, buttonCharacterInfoGreyed.width, buttonCharacterInfoGreyed.height), string.Empty, buttonCharacterInfoStyle)
                    || (cInput.GetKeyDown("Character Info") && Event.current.type == EventType.Repaint))
                {
                    // In any menu state other than None or Info, pressing the button changes
                    // nothing.
                    if (GamePlayBMode.INSTANCE.CurrentGUIState == GamePlayBMode.MenuState.None)
                    {
                        GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.Info);
                    }
                    else if (GamePlayBMode.INSTANCE.CurrentGUIState == GamePlayBMode.MenuState.Info)
                    {
                        GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
                    }
                }

                if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoChangeWeaponOffsetX, dockInfoChangeWeaponOffsetY, buttonCharacterInfoGreyed.width, buttonCharacterInfoGreyed.height)) && dockInfoState == DockState.Open)
                {
                    tooltiptext = _languageHandler.ShowTranslation("battleHUDCharacterInfo", LanguagesSupported.en, false);

                    string key = cInput.GetText("Character Info").Replace("Alpha", string.Empty);

                    if (key == "None")
                    {
                        tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
                    }
                    else
                    {
                        tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + key + ")");
                    }
                }
                // Abilities fill up to five fixed slots, dockInfoAbilitySlot0 to 4, in list order,
                // and each slot uses the hotkey name "Follower Ability N"; entries past the fifth
                // are not shown. The empty list made first is replaced by the one the stats
                // return.
                List<Ability> abilitiesdetail = new List<Ability>();
                abilitiesdetail = selectedPC.GetCharacterStats().GetAbilitiesDetailed();
                if (abilitiesdetail.Count > 0)
                {
                    var texture = CombatTextureLibrary.Instance.GetAbilityTextures(abilitiesdetail[0].abilityname);
                    bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), (abilitiesdetail[0].abilityname));
                    // Per slot: while on cooldown the icon is never clickable; it is drawn grey if
                    // ShouldAbilityBeGreyedOut says so, in normal colours otherwise, with a
                    // cooldown overlay on top. Off cooldown, a greyed-out ability is drawn greyed
                    // and any other ability is a live button whose click, unless showInfo is set,
                    // selects it through TrySetCurrentSkill.
                    if (abilitiesdetail[0].CurrentCooldown() > 0)
                    {                       
                        if (shouldbegreyedout)
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot0, dockInfoAbilitiesY, "Follower Ability 1", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[0].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        else
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.normal, dockInfoAbilitySlot0, dockInfoAbilitiesY, "Follower Ability 1", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[0].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        // The overlay gets the current and maximum cooldown, e.g. 2 of 3 turns,
                        // and is drawn after the icon so it lies on top of it.
                        DrawAbilityCooldownOverlay(abilitiesdetail[0].CurrentCooldown(), abilitiesdetail[0].MaxCooldown(), dockInfoAbilitySlot0, dockInfoAbilitiesY);
                    }
                    else
                    {
                        if (shouldbegreyedout)
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot0, dockInfoAbilitiesY, "Follower Ability 1", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[0].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        else
                        {
                            if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockInfoAbilitySlot0, dockInfoAbilitiesY, "Follower Ability 1", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[0].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                            {
                                CombatManager.Instance.TrySetCurrentSkill(abilitiesdetail[0].abilityname);
                            }
                        }
                    }

                    // The activated frame is drawn over the slot whenever the combat manager
                    // reports this ability as activated, whatever its cooldown or grey state.
                    if (CombatManager.Instance.ShouldAbilityBeActivated(abilitiesdetail[0].abilityname))
                    {
                        GUI.DrawTexture(new Rect(dockInfoAbilitySlot0, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                    }
                }

                // Second slot: the same rules as the first, with abilitiesdetail[1] at
                // dockInfoAbilitySlot1 and hotkey name "Follower Ability 2".
                if (abilitiesdetail.Count > 1)
                {
                    var texture = CombatTextureLibrary.Instance.GetAbilityTextures(abilitiesdetail[1].abilityname);
                    bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilitiesdetail[1].abilityname);
                    if (abilitiesdetail[1].CurrentCooldown() > 0)
                    {                       
                        if (shouldbegreyedout)
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot1, dockInfoAbilitiesY, "Follower Ability 2", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[1].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        else
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.normal, dockInfoAbilitySlot1, dockInfoAbilitiesY, "Follower Ability 2", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[1].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        DrawAbilityCooldownOverlay(abilitiesdetail[1].CurrentCooldown(), abilitiesdetail[1].MaxCooldown(), dockInfoAbilitySlot1, dockInfoAbilitiesY);
                    }
                    else
                    {
                        if (shouldbegreyedout)
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot1, dockInfoAbilitiesY, "Follower Ability 2", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[1].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        else
                        {
                            if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockInfoAbilitySlot1, dockInfoAbilitiesY, "Follower Ability 2", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[1].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                            {
                                CombatManager.Instance.TrySetCurrentSkill(abilitiesdetail[1].abilityname);
                            }
                        }
                    }

                    if (CombatManager.Instance.ShouldAbilityBeActivated(abilitiesdetail[1].abilityname))
                    {
                        GUI.DrawTexture(new Rect(dockInfoAbilitySlot1, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                    }
                }

                // Third slot: abilitiesdetail[2] at dockInfoAbilitySlot2 with hotkey name
                // "Follower Ability 3", same rules.
                if (abilitiesdetail.Count > 2)
                {
                    var texture = CombatTextureLibrary.Instance.GetAbilityTextures(abilitiesdetail[2].abilityname);
                    bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilitiesdetail[2].abilityname);
                    if (abilitiesdetail[2].CurrentCooldown() > 0)
                    {                        
                        if (shouldbegreyedout)
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot2, dockInfoAbilitiesY, "Follower Ability 3", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[2].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        else
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.normal, dockInfoAbilitySlot2, dockInfoAbilitiesY, "Follower Ability 3", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[2].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        DrawAbilityCooldownOverlay(abilitiesdetail[2].CurrentCooldown(), abilitiesdetail[2].MaxCooldown(), dockInfoAbilitySlot2, dockInfoAbilitiesY);
                    }
                    else
                    {
                        if (shouldbegreyedout)
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot2, dockInfoAbilitiesY, "Follower Ability 3", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[2].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        else
                        {
                            if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockInfoAbilitySlot2, dockInfoAbilitiesY, "Follower Ability 3", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[2].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                            {
                                CombatManager.Instance.TrySetCurrentSkill(abilitiesdetail[2].abilityname);
                            }
                        }
                    }

                    if (CombatManager.Instance.ShouldAbilityBeActivated(abilitiesdetail[2].abilityname))
                    {
                        GUI.DrawTexture(new Rect(dockInfoAbilitySlot2, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                    }
                }

                // Fourth slot: abilitiesdetail[3] at dockInfoAbilitySlot3 with hotkey name
                // "Follower Ability 4", same rules.
                if (abilitiesdetail.Count > 3)
                {
                    var texture = CombatTextureLibrary.Instance.GetAbilityTextures(abilitiesdetail[3].abilityname);
                    bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilitiesdetail[3].abilityname);
                    if (abilitiesdetail[3].CurrentCooldown() > 0)
                    {                     
                        if (shouldbegreyedout)
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot3, dockInfoAbilitiesY, "Follower Ability 4", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[3].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        else
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.normal, dockInfoAbilitySlot3, dockInfoAbilitiesY, "Follower Ability 4", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[3].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        DrawAbilityCooldownOverlay(abilitiesdetail[3].CurrentCooldown(), abilitiesdetail[3].MaxCooldown(), dockInfoAbilitySlot3, dockInfoAbilitiesY);
                    }
                    else
                    {
                        if (shouldbegreyedout)
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot3, dockInfoAbilitiesY, "Follower Ability 4", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[3].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        else
                        {
                            if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockInfoAbilitySlot3, dockInfoAbilitiesY, "Follower Ability 4", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[3].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                            {
                                CombatManager.Instance.TrySetCurrentSkill(abilitiesdetail[3].abilityname);
                            }
                        }
                    }

                    if (CombatManager.Instance.ShouldAbilityBeActivated(abilitiesdetail[3].abilityname))
                    {
                        GUI.DrawTexture(new Rect(dockInfoAbilitySlot3, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                    }
                }

                // Fifth and last slot: abilitiesdetail[4] at dockInfoAbilitySlot4 with hotkey name
                // "Follower Ability 5", same rules.
                if (abilitiesdetail.Count > 4)
                {
                    var texture = CombatTextureLibrary.Instance.GetAbilityTextures(abilitiesdetail[4].abilityname);
                    bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilitiesdetail[4].abilityname);
                    if (abilitiesdetail[4].CurrentCooldown() > 0)
                    {                       
                        if (shouldbegreyedout)
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot4, dockInfoAbilitiesY, "Follower Ability 5", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[4].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        else
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.normal, dockInfoAbilitySlot4, dockInfoAbilitiesY, "Follower Ability 5", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[4].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        DrawAbilityCooldownOverlay(abilitiesdetail[4].CurrentCooldown(), abilitiesdetail[4].MaxCooldown(), dockInfoAbilitySlot4, dockInfoAbilitiesY);
                    }
                    else
                    {
                        if (shouldbegreyedout)
                        {
                            DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot4, dockInfoAbilitiesY, "Follower Ability 5", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[4].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                        }
                        else
                        {
                            if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockInfoAbilitySlot4, dockInfoAbilitiesY, "Follower Ability 5", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[4].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                            {
                                CombatManager.Instance.TrySetCurrentSkill(abilitiesdetail[4].abilityname);
                            }
                        }
                    }

                    if (CombatManager.Instance.ShouldAbilityBeActivated(abilitiesdetail[4].abilityname))
                    {
                        GUI.DrawTexture(new Rect(dockInfoAbilitySlot4, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                    }
                }
            }

            // An invisible button over the dock's configured size, dockInfoWidth by
            // dockInfoHeight, captures clicks on its background; pressing it does nothing.
            if (GUI.Button(new Rect(0, 0, dockInfoWidth, dockInfoHeight), string.Empty, buttonInvisibleStyle))
            {
            }
            // This hover test uses the configured dockInfoWidth and dockInfoHeight rather than the
            // texture size used for the group.
            if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 0, dockInfoWidth, dockInfoHeight)))
            {
                mousePartOverview = true;
            }
            // The pointer counts as over the HUD here only while a unit with stats is selected.
            // Setting false overrides any earlier true in this call, including one left by the
            // party dock.
            if (selectedPC == null)
            {
                mousePartOverview = false;
            }
            else if (selectedPC.GetCharacterStats() == null)
            {
                mousePartOverview = false;
            }
            GUI.EndGroup();
        }
        #endregion

        // In networking mode, the info dock only shows details for your own units
        else
        {
            // Pressing T activates chat
            if (Event.current.type == EventType.KeyUp && (Event.current.keyCode == KeyCode.T) && !chatActivated)
            {
                // Chat opens on the release of T and only while it is closed, so typing a t into
                // the open box does not reopen it; opening also clears any unsent text.
                this.chatText = string.Empty;
                this.chatActivated = true;
                Debug.Log("Activate chat");
            }

            // if chat has been activated
            if (this.chatActivated == true)
            {
                // allow you to press escape to deactivate chat
                if (Event.current.type == EventType.KeyUp && (Event.current.keyCode == KeyCode.Escape))
                {
                    // Closing on Escape takes keyboard focus off the chat field by focusing an
                    // empty control name, handing keys back to the game. The rest of this block
                    // still runs in this call.
                    this.chatActivated = false;

                    // return focus to the game
                    GUI.FocusControl(string.Empty);
                }

                // draw chat box
                Rect chatBoxPosition = new Rect(
                Screen.width / 2 - GUIStyleLibrary.Instance.chatTextField.normal.background.width / 2,
                Screen.height / 2 - GUIStyleLibrary.Instance.chatTextField.normal.background.height / 2,
                GUIStyleLibrary.Instance.chatTextField.normal.background.width,
                GUIStyleLibrary.Instance.chatTextField.normal.background.height);

                // when you've activated chat and press enter, send your message
                if (Event.current.type == EventType.KeyDown && (Event.current.keyCode == KeyCode.Return))
                {
                    // Enter is handled on KeyDown, before the text field is drawn in this call. An
                    // empty box is still sent. The client sends only to the server.
                    if (Network.isClient == true)
                    {
                        Debug.Log("Sending chat to client");

                        // The sender name comes from the SceneTransitionManagerMulti component on
                        // an object named "SceneTransitionManagerMulti"; the client signs with
                        // nameClient. The local echo is blue while SendChatText shows received
                        // lines in red, so each player sees their own lines in blue and the
                        // opponent's in red.
                        string name = GameObject.Find("SceneTransitionManagerMulti").GetComponent<SceneTransitionManagerMulti>().nameClient;
                        this.networkView.RPC("SendChatText", RPCMode.Server, this.chatText, name);
                        PlayerMessage.Instance.ShowMessage(name + LanguageHandler.Instance.ShowTranslation("says", LanguagesSupported.en, false) + this.chatText, GUIStyleLibrary.Instance.TextColorBlue, true );
                        this.chatText = string.Empty;
                    }

                    else if (Network.isServer == true)
                    {
                        Debug.Log("Sending chat to server");
                        // The server signs with nameServer and sends to RPCMode.Others, meaning
                        // every connected peer except itself; like the client it echoes locally
                        // and clears the box.
                        string name = GameObject.Find("SceneTransitionManagerMulti").GetComponent<SceneTransitionManagerMulti>().nameServer;
                        this.networkView.RPC("SendChatText", RPCMode.Others, this.chatText, name);
                        PlayerMessage.Instance.ShowMessage(name + LanguageHandler.Instance.ShowTranslation("says", LanguagesSupported.en, false) + this.chatText, GUIStyleLibrary.Instance.TextColorBlue, true );
                        this.chatText = string.Empty;
                    }
                }

                // SetNextControlName must come immediately before the TextField so that the name
                // "Chat" attaches to it; FocusControl("Chat") in this block and in Awake both
                // target this field.
                GUI.SetNextControlName("Chat");

                // The box is centred using the chat style's background size: on a 1920 by 1080
                // screen with a 600 by 40 background it sits at (660, 520). TextField returns the
                // edited string, so chatText is reassigned on every event while chat is open.
                chatText = GUI.TextField(chatBoxPosition, chatText, GUIStyleLibrary.Instance.chatTextField);

                // The "Says" label sits 5 px left of the box and is centred on its height: a label
                // 30 px tall beside a 40 px box gets y = box.y + 20 − 15 = box.y + 5.
                GUIContent label = new GUIContent(LanguageHandler.Instance.ShowTranslation("Says", LanguagesSupported.en, false));

                // draw label so you know what it is
                GUI.Label(
                    new Rect(chatBoxPosition.xMin - 5 - GUIStyleLibrary.Instance.headline24Style.CalcSize(label).x
                    , chatBoxPosition.y + GUIStyleLibrary.Instance.chatTextField.normal.background.height / 2 - GUIStyleLibrary.Instance.headline24Style.CalcSize(label).y / 2
                    , GUIStyleLibrary.Instance.headline24Style.CalcSize(label).x
                    , GUIStyleLibrary.Instance.headline24Style.CalcSize(label).y)
                    , label
                    , GUIStyleLibrary.Instance.headline24Style);

                // always have the focus be on the chat box
                GUI.FocusControl("Chat");
            }
            
            
            // Same layout and offsets as the hotseat info dock, but the details inside are drawn
            // only for units this peer controls.
            GUI.BeginGroup(new Rect(Screen.width - dockInfoWidth, dockInfoPosY, dockInfo.width, dockInfo.height));
            infoAbilitiesSize = new Rect(Screen.width - dockInfoWidth, dockInfoPosY, dockInfo.width, dockInfo.height);
            mouseOffsetX = Screen.width - dockInfoWidth;
            mouseOffsetY = 0;
            GUI.DrawTexture(new Rect(0, 0, dockInfo.width, dockInfo.height), dockInfo);
            if (this.selectedPC != null && this.selectedPC.GetCharacterStats() != null)
            {
                // The server sees details for units with isNPC false and the client for units with
                // isNPC true; any other selection leaves only the empty frame.
                // SetCharacterAsSelected uses the same split.
                if ((Network.isServer && !selectedPC.GetCharacterStats().isNPC) || (Network.isClient && selectedPC.GetCharacterStats().isNPC))
                {                    
                    GUIContent charactername = new GUIContent(selectedPC.charactername);
                    Rect posCharacterName = new Rect(dockInfoTextOffsetX, dockInfoTextOffsetY, headlinestyle.CalcSize(charactername).x, headlinestyle.CalcSize(charactername).y);
                    GUI.Label(posCharacterName, charactername, headlinestyle);

                    GUIContent labelClass = new GUIContent(_languageHandler.ShowTranslation("Class", LanguagesSupported.en, false));
                    GUIContent charactercharacterClass = new GUIContent(_languageHandler.ShowTranslation(selectedPC.GetCharacterStats().characterClass.ToString(), LanguagesSupported.en, false));
                    Rect posCharacterClass = new Rect(dockInfoTextOffsetX, posCharacterName.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(labelClass).x, textstyle.CalcSize(labelClass).y);
                    GUI.Label(posCharacterClass, labelClass, textstyle);
                    GUI.Label(new Rect(dockInfoTextOffsetXStats, posCharacterName.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(charactercharacterClass).x, textstyle.CalcSize(charactercharacterClass).y), charactercharacterClass, textstyle);

                    GUIContent labelFocus = new GUIContent(_languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false));
                    GUIContent characterfocus = new GUIContent(selectedPC.GetCharacterStats().focus.ToString() + " " + _languageHandler.ShowTranslation("points", LanguagesSupported.en, false));
                    Rect pospcCharacterFocus = new Rect(dockInfoTextOffsetX, posCharacterClass.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(labelFocus).x, textstyle.CalcSize(labelFocus).y);
                    GUI.Label(pospcCharacterFocus, labelFocus, textstyle);
                    GUI.Label(new Rect(dockInfoTextOffsetXStats, posCharacterClass.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(characterfocus).x, textstyle.CalcSize(characterfocus).y), characterfocus, textstyle);

                    GUIContent labelDefense = new GUIContent(_languageHandler.ShowTranslation("Defence", LanguagesSupported.en, false));
                    GUIContent characterdefence = new GUIContent(selectedPC.GetCharacterStats().defence.ToString() + "% " + _languageHandler.ShowTranslation("damage reduction", LanguagesSupported.en, false));
                    Rect posDefence = new Rect(dockInfoTextOffsetX, pospcCharacterFocus.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(labelDefense).x, textstyle.CalcSize(labelDefense).y);
                    GUI.Label(posDefence, labelDefense, textstyle);
                    GUI.Label(new Rect(dockInfoTextOffsetXStats, pospcCharacterFocus.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(characterdefence).x, textstyle.CalcSize(characterdefence).y), characterdefence, textstyle);

                    GUIContent labelAttack = new GUIContent(_languageHandler.ShowTranslation("Attack", LanguagesSupported.en, false));
                    GUIContent charattackCalc;
                    if (selectedPC.GetCharacterStats().InRangedMode)
                    {
                        // Same text as the hotseat ranged attack line; the explicit ToString calls
                        // give the same result as plain concatenation.
                        charattackCalc = new GUIContent(selectedPC.GetCharacterStats().rangedAccuracy.ToString() + "% / " + Mathf.RoundToInt(((float)selectedPC.GetCharacterStats().rangedDamage) * 0.9f).ToString() + " - " + Mathf.RoundToInt(((float)selectedPC.GetCharacterStats().rangedDamage) * 1.1f).ToString() + _languageHandler.ShowTranslation(" damage", LanguagesSupported.en, false));
                    }
                    else
                    {
                        charattackCalc = new GUIContent(Mathf.RoundToInt(((float)selectedPC.GetCharacterStats().meleeAccuracy + (float)selectedPC.GetCharacterStats().meleeDamage) * 0.9f).ToString() + " - " + Mathf.RoundToInt(((float)selectedPC.GetCharacterStats().meleeAccuracy + (float)selectedPC.GetCharacterStats().meleeDamage) * 1.1f).ToString() + " " + _languageHandler.ShowTranslation("damage", LanguagesSupported.en, false));
                    }
                    Rect posAttack = new Rect(dockInfoTextOffsetX, posDefence.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(labelAttack).x, textstyle.CalcSize(labelAttack).y);
                    GUI.Label(posAttack, labelAttack, textstyle);
                    GUI.Label(new Rect(dockInfoTextOffsetXStats, posDefence.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(charattackCalc).x, textstyle.CalcSize(charattackCalc).y), charattackCalc, textstyle);

                    GUIContent labelCritical = new GUIContent(_languageHandler.ShowTranslation("Critical", LanguagesSupported.en, false));
                    GUIContent charcriticalCalc;
                    if (selectedPC.GetCharacterStats().InRangedMode)
                    {
                        // Unlike the hotseat dock, the critical chance here has no Fortune
                        // Favoured multiplier and no rounding step. Morale 40 shows 20% whatever
                        // the passives, and a negative Morale is clamped to 0 by Mathf.Max.
                        charcriticalCalc = new GUIContent(Mathf.Max((float)(selectedPC.GetCharacterStats().Morale / 2), 0) + "% / x" + selectedPC.GetCharacterStats().RangedWeapon.critical);
                    }
                    else
                    {
                        charcriticalCalc = new GUIContent(Mathf.Max((float)(selectedPC.GetCharacterStats().Morale / 2) ,0 )+ "% / x" + selectedPC.GetCharacterStats().MeleeWeapon.critical);
                    }
                    Rect posCritical = new Rect(dockInfoTextOffsetX, posAttack.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(labelCritical).x, textstyle.CalcSize(labelCritical).y);
                    GUI.Label(posCritical, labelCritical, textstyle);
                    GUI.Label(new Rect(dockInfoTextOffsetXStats, posAttack.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(charcriticalCalc).x, textstyle.CalcSize(charcriticalCalc).y), charcriticalCalc, textstyle);

                    GUIContent labelMovement = new GUIContent(_languageHandler.ShowTranslation("Movement", LanguagesSupported.en, false) + " ");
                    GUIContent charmovementCalc = new GUIContent(" " + selectedPC.GetCharacterStats().movesRemaining + " / " + selectedPC.GetCharacterStats().maxMoves + " " + _languageHandler.ShowTranslation("spaces", LanguagesSupported.en, false));
                    Rect posMovement = new Rect(dockInfoTextOffsetX, posCritical.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(labelMovement).x, textstyle.CalcSize(labelMovement).y);
                    GUI.Label(posMovement, labelMovement, textstyle);
                    GUI.Label(new Rect(dockInfoTextOffsetXStats, posCritical.yMax + dockInfoTextOffsetBetween, textstyle.CalcSize(charmovementCalc).x, textstyle.CalcSize(charmovementCalc).y), charmovementCalc, textstyle);

                    // Weapon controls follow the hotseat rules. Apart from the dock's isNPC test,
                    // no turn or ownership check is made here before the swap is requested.
                    if (selectedPC.GetCharacterStats().InRangedMode)
                    {
                        if (selectedPC.GetCharacterStats().CanMelee)
                        {
                            GUIStyle weapon = new GUIStyle();
                            weapon.normal.background = selectedPC.GetCharacterStats().RangedWeapon.iconNormal;
                            weapon.hover.background = selectedPC.GetCharacterStats().RangedWeapon.iconHover;
                            if (GUI.Button(new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, weapon.normal.background.width, weapon.normal.background.height), string.Empty, weapon)
                                 || (cInput.GetKeyDown("Change Weapon") && Event.current.type == EventType.Repaint && showInfo == false))
                            {
                                CombatManager.Instance.TrySetCurrentSkill("Swap Weapon");
                            }

                            if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, weapon.normal.background.width, weapon.normal.background.height)) && dockInfoState == DockState.Open)
                            {
                                tooltiptext = _languageHandler.ShowTranslation("battleHUDChangeWeapon", LanguagesSupported.en, false) + "\n\n" + _languageHandler.ShowTranslation(selectedPC.GetCharacterStats().RangedWeapon.tooltipKey, LanguagesSupported.en, false);

                                string key = cInput.GetText("Change Weapon").Replace("Alpha", string.Empty);

                                if (key == "None")
                                {
                                    tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
                                }
                                else
                                {
                                    tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + key + ")");
                                }
                            }
                        }
                        else
                        {
                            GUI.DrawTexture(new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, selectedPC.GetCharacterStats().RangedWeapon.iconNormal.width, selectedPC.GetCharacterStats().RangedWeapon.iconNormal.height), selectedPC.GetCharacterStats().RangedWeapon.iconNormal);

                            if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, selectedPC.GetCharacterStats().RangedWeapon.iconNormal.width, selectedPC.GetCharacterStats().RangedWeapon.iconNormal.height)) && dockInfoState == DockState.Open)
                            {
                                tooltiptext = _languageHandler.ShowTranslation(selectedPC.GetCharacterStats().RangedWeapon.tooltipKey, LanguagesSupported.en, false);
                            }
                        }
                    }
                    else if (selectedPC.GetCharacterStats().CanRanged)
                    {
                        GUIStyle weapon = new GUIStyle();
                        weapon.normal.background = selectedPC.GetCharacterStats().MeleeWeapon.iconNormal;
                        weapon.hover.background = selectedPC.GetCharacterStats().MeleeWeapon.iconHover;
                        if (GUI.Button(new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, weapon.normal.background.width, weapon.normal.background.height), string.Empty, weapon)
                             || (cInput.GetKeyDown("Change Weapon") && Event.current.type == EventType.Repaint && showInfo == false))
                        {
                            // From melee mode the swap goes straight to ExecuteMoveIfLegal with
                            // the unit's stats and its current mode, as in the hotseat dock.
                            CombatManager.Instance.ExecuteMoveIfLegal(true, null, null, selectedPC.GetCharacterStats(), null, "Swap Weapon", selectedPC.GetCharacterStats().InRangedMode);
                        }
                        if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, weapon.normal.background.width, weapon.normal.background.height)) && dockInfoState == DockState.Open)
                        {
                            tooltiptext = _languageHandler.ShowTranslation("battleHUDChangeWeapon", LanguagesSupported.en, false) + "\n\n" + _languageHandler.ShowTranslation(selectedPC.GetCharacterStats().MeleeWeapon.tooltipKey, LanguagesSupported.en, false);

                            string key = cInput.GetText("Change Weapon").Replace("Alpha", string.Empty);

                            if (key == "None")
                            {
                                tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
                            }
                            else
                            {
                                tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + key + ")");
                            }
                        }
                    }
                    else
                    {
                        GUI.DrawTexture(new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, selectedPC.GetCharacterStats().MeleeWeapon.iconNormal.width, selectedPC.GetCharacterStats().MeleeWeapon.iconNormal.height), selectedPC.GetCharacterStats().MeleeWeapon.iconNormal);

                        if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoWeaponOffsetX, dockInfoWeaponOffsetY, selectedPC.GetCharacterStats().MeleeWeapon.iconNormal.width, selectedPC.GetCharacterStats().MeleeWeapon.iconNormal.height)) && dockInfoState == DockState.Open)
                        {
                            tooltiptext = _languageHandler.ShowTranslation(selectedPC.GetCharacterStats().MeleeWeapon.tooltipKey, LanguagesSupported.en, false);
                        }
                    }

                    // The info toggle is only offered for owned units, since this whole block sits
                    // inside the ownership test.
                    if (GUI.Button(new Rect(dockInfoChangeWeaponOffsetX, dockInfoChangeWeaponOffsetY, buttonCharacterInfoGreyed.width, buttonCharacterInfoGreyed.height), string.Empty, buttonCharacterInfoStyle)
                        || (cInput.GetKeyDown("Character Info") && Event.current.type == EventType.Repaint))
                    {
                        if (GamePlayBMode.INSTANCE.CurrentGUIState == GamePlayBMode.MenuState.None)
                        {
                            GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.Info);
                        }
                        else if (GamePlayBMode.INSTANCE.CurrentGUIState == GamePlayBMode.MenuState.Info)
                        {
                            GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
                        }
                    }

                    if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(dockInfoChangeWeaponOffsetX, dockInfoChangeWeaponOffsetY, buttonCharacterInfoGreyed.width, buttonCharacterInfoGreyed.height)) && dockInfoState == DockState.Open)
                    {
                        tooltiptext = _languageHandler.ShowTranslation("battleHUDCharacterInfo", LanguagesSupported.en, false);

                        string key = cInput.GetText("Character Info").Replace("Alpha", string.Empty);

                        if (key == "None")
                        {
                            tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
                        }
                        else
                        {
                            tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + key + ")");
                        }
                    }
                    // Ability slots repeat the hotseat rules for up to five abilities of an owned
                    // unit, each looked up, greyed and highlighted by name through CombatManager.
                    List<Ability> abilitiesdetail = new List<Ability>();
                    abilitiesdetail = selectedPC.GetCharacterStats().GetAbilitiesDetailed();
                    // First slot, "Follower Ability 1"; clicks go to TrySetCurrentSkill only when
                    // the ability is off cooldown, not greyed and showInfo is false.
                    if (abilitiesdetail.Count > 0)
                    {
                        var texture = CombatTextureLibrary.Instance.GetAbilityTextures(abilitiesdetail[0].abilityname);
                        bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilitiesdetail[0].abilityname);
                        if (abilitiesdetail[0].CurrentCooldown() > 0)
                        {                           
                            if (shouldbegreyedout)
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot0, dockInfoAbilitiesY, "Follower Ability 1", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[0].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            else
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.normal, dockInfoAbilitySlot0, dockInfoAbilitiesY, "Follower Ability 1", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[0].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            DrawAbilityCooldownOverlay(abilitiesdetail[0].CurrentCooldown(), abilitiesdetail[0].MaxCooldown(), dockInfoAbilitySlot0, dockInfoAbilitiesY);
                        }
                        else
                        {
                            if (shouldbegreyedout)
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot0, dockInfoAbilitiesY, "Follower Ability 1", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[0].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            else
                            {
                                if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockInfoAbilitySlot0, dockInfoAbilitiesY, "Follower Ability 1", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[0].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                                {
                                    CombatManager.Instance.TrySetCurrentSkill(abilitiesdetail[0].abilityname);
                                }
                            }
                        }

                        if (CombatManager.Instance.ShouldAbilityBeActivated(abilitiesdetail[0].abilityname))
                        {
                            GUI.DrawTexture(new Rect(dockInfoAbilitySlot0, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                        }
                    }
                    // Second slot, "Follower Ability 2", with the same cooldown, grey and
                    // highlight rules.
                    if (abilitiesdetail.Count > 1)
                    {
                        var texture = CombatTextureLibrary.Instance.GetAbilityTextures(abilitiesdetail[1].abilityname);
                        bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilitiesdetail[1].abilityname);
                        if (abilitiesdetail[1].CurrentCooldown() > 0)
                        {                                                  
                            if (shouldbegreyedout)
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot1, dockInfoAbilitiesY, "Follower Ability 2", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[1].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            else
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.normal, dockInfoAbilitySlot1, dockInfoAbilitiesY, "Follower Ability 2", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[1].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            DrawAbilityCooldownOverlay(abilitiesdetail[1].CurrentCooldown(), abilitiesdetail[1].MaxCooldown(), dockInfoAbilitySlot1, dockInfoAbilitiesY);
                        }
                        else
                        {
                            if (shouldbegreyedout)
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot1, dockInfoAbilitiesY, "Follower Ability 2", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[1].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            else
                            {
                                if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockInfoAbilitySlot1, dockInfoAbilitiesY, "Follower Ability 2", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[1].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                                {
                                    CombatManager.Instance.TrySetCurrentSkill(abilitiesdetail[1].abilityname);
                                }
                            }
                        }

                        if (CombatManager.Instance.ShouldAbilityBeActivated(abilitiesdetail[1].abilityname))
                        {
                            GUI.DrawTexture(new Rect(dockInfoAbilitySlot1, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                        }
                    }
                    // Third slot, "Follower Ability 3", same rules.
                    if (abilitiesdetail.Count > 2)
                    {
                        var texture = CombatTextureLibrary.Instance.GetAbilityTextures(abilitiesdetail[2].abilityname);
                        bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilitiesdetail[2].abilityname);
                        if (abilitiesdetail[2].CurrentCooldown() > 0)
                        {                          
                            if (shouldbegreyedout)
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot2, dockInfoAbilitiesY, "Follower Ability 3", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[2].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            else
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.normal, dockInfoAbilitySlot2, dockInfoAbilitiesY, "Follower Ability 3", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[2].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            DrawAbilityCooldownOverlay(abilitiesdetail[2].CurrentCooldown(), abilitiesdetail[2].MaxCooldown(), dockInfoAbilitySlot2, dockInfoAbilitiesY);
                        }
                        else
                        {
                            if (shouldbegreyedout)
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot2, dockInfoAbilitiesY, "Follower Ability 3", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[2].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            else
                            {
                                if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockInfoAbilitySlot2, dockInfoAbilitiesY, "Follower Ability 3", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[2].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                                {
                                    CombatManager.Instance.TrySetCurrentSkill(abilitiesdetail[2].abilityname);
                                }
                            }
                        }

                        if (CombatManager.Instance.ShouldAbilityBeActivated(abilitiesdetail[2].abilityname))
                        {
                            GUI.DrawTexture(new Rect(dockInfoAbilitySlot2, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                        }
                    }
                    // Fourth slot, "Follower Ability 4", same rules.
                    if (abilitiesdetail.Count > 3)
                    {
                        var texture = CombatTextureLibrary.Instance.GetAbilityTextures(abilitiesdetail[3].abilityname);
                        bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilitiesdetail[3].abilityname);
                        if (abilitiesdetail[3].CurrentCooldown() > 0)
                        {                           
                            if (shouldbegreyedout)
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot3, dockInfoAbilitiesY, "Follower Ability 4", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[3].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            else
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.normal, dockInfoAbilitySlot3, dockInfoAbilitiesY, "Follower Ability 4", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[3].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            DrawAbilityCooldownOverlay(abilitiesdetail[3].CurrentCooldown(), abilitiesdetail[3].MaxCooldown(), dockInfoAbilitySlot3, dockInfoAbilitiesY);
                        }
                        else
                        {
                            if (shouldbegreyedout)
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot3, dockInfoAbilitiesY, "Follower Ability 4", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[3].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            else
                            {
                                if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockInfoAbilitySlot3, dockInfoAbilitiesY, "Follower Ability 4", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[3].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                                {
                                    CombatManager.Instance.TrySetCurrentSkill(abilitiesdetail[3].abilityname);
                                }
                            }
                        }

                        if (CombatManager.Instance.ShouldAbilityBeActivated(abilitiesdetail[3].abilityname))
                        {
                            GUI.DrawTexture(new Rect(dockInfoAbilitySlot3, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                        }
                    }
                    // Fifth slot, "Follower Ability 5"; any further abilities are not drawn.
                    if (abilitiesdetail.Count > 4)
                    {
                        var texture = CombatTextureLibrary.Instance.GetAbilityTextures(abilitiesdetail[4].abilityname);
                        bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), abilitiesdetail[4].abilityname);
                        if (abilitiesdetail[4].CurrentCooldown() > 0)
                        {                           
                            if (shouldbegreyedout)
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot4, dockInfoAbilitiesY, "Follower Ability 5", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[4].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            else
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.normal, dockInfoAbilitySlot4, dockInfoAbilitiesY, "Follower Ability 5", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[4].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            DrawAbilityCooldownOverlay(abilitiesdetail[4].CurrentCooldown(), abilitiesdetail[4].MaxCooldown(), dockInfoAbilitySlot4, dockInfoAbilitiesY);
                        }
                        else
                        {
                            if (shouldbegreyedout)
                            {
                                DrawButtonAbilityGreyed((Texture2D)texture.grey, dockInfoAbilitySlot4, dockInfoAbilitiesY, "Follower Ability 5", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[4].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY);
                            }
                            else
                            {
                                if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockInfoAbilitySlot4, dockInfoAbilitiesY, "Follower Ability 5", CombatManager.Instance.GetTooltipForAbility(abilitiesdetail[4].abilityname), dockInfoState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                                {
                                    CombatManager.Instance.TrySetCurrentSkill(abilitiesdetail[4].abilityname);
                                }
                            }
                        }

                        if (CombatManager.Instance.ShouldAbilityBeActivated(abilitiesdetail[4].abilityname))
                        {
                            GUI.DrawTexture(new Rect(dockInfoAbilitySlot4, dockInfoAbilitiesY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                        }
                    }
                }
            }

            // Captures clicks on the info dock background for either peer, whether or not details
            // were shown.
            if (GUI.Button(new Rect(0, 0, dockInfoWidth, dockInfoHeight), string.Empty, buttonInvisibleStyle))
            {
            }
            if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 0, dockInfoWidth, dockInfoHeight)))
            {
                mousePartOverview = true;
            }

            // As in hotseat, hovering the dock only counts while a unit with stats is selected,
            // and the false set here overrides earlier docks' true.
            if (selectedPC == null)
            {
                mousePartOverview = false;
            }
            else if (selectedPC.GetCharacterStats() == null)
            {
                mousePartOverview = false;
            }
            GUI.EndGroup();
        }
        // The items and tactics dock is drawn between the info dock and the end-turn dock; in
        // networking mode this call also swaps CombatInventory's list to this peer's inventory.
        DrawItemsAndTacticsGroup();

        #region EndTurnDock
        // Anchored to the bottom-right corner: the group starts dockEndTurnWidth in from the right
        // edge and dockEndTurnHeight up from the bottom, and the mouse offsets are set to match so
        // hover checks line up.
        GUI.BeginGroup(new Rect(Screen.width - dockEndTurnWidth, Screen.height - dockEndTurnHeight, dockEndTurn.width, dockEndTurn.height));
        mouseOffsetX = Screen.width - dockEndTurnWidth;
        mouseOffsetY = Screen.height - dockEndTurnHeight;

        GUI.DrawTexture(new Rect(0, 0, dockEndTurn.width, dockEndTurn.height), dockEndTurn);

        Rect posEndTurnSlot0 = new Rect(dockEndTurnSlot0, dockEndTurnSlot0Y, buttonRetreat.normal.background.width, buttonRetreat.normal.background.height);
        // Retreat opens a confirmation dialog only while no action is executing; each such click
        // instantiates a new dialog from the confirmGUI prefab.
        if (GUI.Button(posEndTurnSlot0, string.Empty, buttonRetreat))
        {
            if (!CombatManager.Instance.isExecuting)
            {
                GameObject temp = (GameObject)Instantiate(confirmGUI);
                // The dialog is handed this instance's SignalRetreat override, which it calls with
                // the player's choice.
                ConfirmDelegate del = this.SignalRetreat;
                temp.GetComponent<ConfirmGUI>().AssignVariables(
                _languageHandler.ShowTranslation("Retreat from battle?", LanguagesSupported.en, false),
                _languageHandler.ShowTranslation("Confirm", LanguagesSupported.en, false),
                _languageHandler.ShowTranslation("Cancel", LanguagesSupported.en, false),
                del);
            }
        }
        // Inside BeginGroup, Event.current.mousePosition is group-local, so the slot rectangle is
        // tested directly without the mouse offsets.
        if (posEndTurnSlot0.Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("battleHUDRetreat", LanguagesSupported.en, false);
        }

        // Slot 1 holds either End Preparation or End Turn, sized from the End Turn style's
        // background.
        Rect posEndTurnSlot1 = new Rect(dockEndTurnSlot1, dockEndTurnSlot1Y, buttonEndTurn.normal.background.width, buttonEndTurn.normal.background.height);

        // In Hotseat mode, all players are in charge of clicking End Turn, always
        if (CombatLoader.combatMode == CombatMode.Hotseat)
        {
            // During preparation, while nothing is executing, the slot holds the End Preparation
            // button instead of End Turn; the same "End Turn" key, read on Repaint only, triggers
            // it.
            if (!CombatManager.Instance.isExecuting && CombatPreparationManager.Instance.InPreparationPhase)
            {
                if (GUI.Button(posEndTurnSlot1, string.Empty, buttonEndPreparation) || (cInput.GetKeyDown("End Turn") && Event.current.type == EventType.Repaint))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    {
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonAbility);
                    }
                    // Ending preparation is a single call to CombatPreparationManager and does not
                    // depend on whose turn it is.
                    CombatPreparationManager.Instance.EndPreparationPhase();
                }
                if (posEndTurnSlot1.Contains(Event.current.mousePosition))
                {
                    tooltiptext = _languageHandler.ShowTranslation("battleHUDEndPreparation", LanguagesSupported.en, false);

                    string key = cInput.GetText("End Turn").Replace("Alpha", string.Empty);

                    if (key == "None")
                    {
                        tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
                    }
                    else
                    {
                        tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + key + ")");
                    }
                }
            }
            else
            {
                // The click sound plays on every press, but the turn swap is skipped while an
                // action is executing.
                if (GUI.Button(posEndTurnSlot1, string.Empty, buttonEndTurn) || (cInput.GetKeyDown("End Turn") && Event.current.type == EventType.Repaint))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    {
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonAbility);
                    }

                    if (!CombatManager.Instance.isExecuting)
                    {
                        // In hotseat one machine ends both players' turns; CombatManager's
                        // TrySwapTurn decides whether the swap happens.
                        CombatManager.Instance.TrySwapTurn();
                    }
                }
                if (posEndTurnSlot1.Contains(Event.current.mousePosition))
                {
                    tooltiptext = _languageHandler.ShowTranslation("battleHUDEndTurn", LanguagesSupported.en, false);

                    string key = cInput.GetText("End Turn").Replace("Alpha", string.Empty);

                    if (key == "None")
                    {
                        tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
                    }
                    else
                    {
                        tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + key + ")");
                    }
                }
            }
        }
        
        // In Networking mode, the server and the client may only end their own turns
        else
        {
            // During preparation, either player can end the preparation phase
            if (!CombatManager.Instance.isExecuting && CombatPreparationManager.Instance.InPreparationPhase)
            {
                // In networking either peer can end the preparation phase, with no check on which
                // peer presses it.
                if (GUI.Button(posEndTurnSlot1, string.Empty, buttonEndPreparation) || (cInput.GetKeyDown("End Turn") && Event.current.type == EventType.Repaint))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                    {
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonAbility);
                    }
                    CombatPreparationManager.Instance.EndPreparationPhase();
                }
                if (posEndTurnSlot1.Contains(Event.current.mousePosition))
                {
                    tooltiptext = _languageHandler.ShowTranslation("battleHUDEndPreparation", LanguagesSupported.en, false);

                    string key = cInput.GetText("End Turn").Replace("Alpha", string.Empty);

                    if (key == "None")
                    {
                        tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
                    }
                    else
                    {
                        tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + key + ")");
                    }
                }
            }

            // If not in preparation...
            else
            {
                // ...draw a greyed-out end turn button during the opponent's turns
                if ((CombatManagerMulti.Instance.CurrentTurn == Turn.Enemy && !Network.isClient) 
                        || (CombatManagerMulti.Instance.CurrentTurn == Turn.Player && !Network.isServer))
                {
                    // Turn.Player belongs to the server and Turn.Enemy to the client: the server
                    // during an Enemy turn, or the client during a Player turn, gets a greyed
                    // button that does nothing, though its tooltip still shows. A peer that is
                    // neither server nor client gets the greyed button in both turns.
                    if (GUI.Button(posEndTurnSlot1, string.Empty, buttonEndTurnGreyed))
                    {
                        // Don't do anything!
                    }

                    if (posEndTurnSlot1.Contains(Event.current.mousePosition))
                    {
                        tooltiptext = _languageHandler.ShowTranslation("battleHUDEndTurn", LanguagesSupported.en, false);

                        string key = cInput.GetText("End Turn").Replace("Alpha", string.Empty);

                        if (key == "None")
                        {
                            tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
                        }
                        else
                        {
                            tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + key + ")");
                        }
                    }
                }
                
                // ...otherwise, draw an active version of it that you can click on
                else
                {   
                    // The active button appears only on the peer whose turn it is; the End Turn
                    // key works only during Repaint, and the sound plays on every press.
                    if (GUI.Button(posEndTurnSlot1, string.Empty, buttonEndTurn) || (cInput.GetKeyDown("End Turn") && Event.current.type == EventType.Repaint))
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonAbility);
                        }

                        if (CombatLoader.combatMode == CombatMode.Networking)
                        {
                            // Nothing is sent or swapped while CombatManagerMulti reports an
                            // action executing, although the sound above has already played.
                            if (!CombatManagerMulti.Instance.isExecuting)
                            {
                                // if you're the client, send the server a message instead, it will be up to the server to quality control
                                if (Network.isClient)
                                {
                                    // The request goes to the server only, and the client does not
                                    // change the turn locally; TellServerToChangeTurn on the
                                    // server accepts it only during Turn.Enemy.
                                    this.networkView.RPC("TellServerToChangeTurn", RPCMode.Server);
                                }

                                // if you're the server, swap the turn directly
                                else
                                {
                                    // The server swaps directly through CombatManagerMulti without
                                    // the RPC's turn check; its button is only active during
                                    // Turn.Player.
                                    CombatManagerMulti.Instance.TrySwapTurn();
                                }
                            }
                        }
                    }
                    if (posEndTurnSlot1.Contains(Event.current.mousePosition))
                    {
                        tooltiptext = _languageHandler.ShowTranslation("battleHUDEndTurn", LanguagesSupported.en, false);

                        string key = cInput.GetText("End Turn").Replace("Alpha", string.Empty);

                        if (key == "None")
                        {
                            tooltiptext = tooltiptext.Replace("[HOTKEY]", "-");
                        }
                        else
                        {
                            tooltiptext = tooltiptext.Replace("[HOTKEY]", "(" + key + ")");
                        }
                    }
                }
            }
        }
           

        // Captures clicks on the end-turn dock background; the hover test below marks the pointer
        // as over the HUD.
        if (GUI.Button(new Rect(0, 0, dockEndTurn.width, dockEndTurn.height), string.Empty, buttonInvisibleStyle))
        {
        }

        if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 0, dockEndTurn.width, dockEndTurn.height)))
        {
            mousePartOverview = true;
        }

        GUI.EndGroup();
        #endregion

        // The turn banner uses the 28 pt serif style from the style library.
        GUIStyle style = GUIStyleLibrary.Instance.headline28SerifStyle;
        // During preparation, while nothing executes, no banner is drawn by this method.
        if (!CombatManager.Instance.isExecuting && CombatPreparationManager.Instance.InPreparationPhase)
        {
            GUIStyle style2 = GUIStyleLibrary.Instance.headline24SerifStyle;
            GUIContent battleover = new GUIContent(_languageHandler.ShowTranslation("Preparation Phase", LanguagesSupported.en, false));
        }
        else if (CombatManager.Instance.victoryCondition == VictoryCondition.Elimination)
        {
            // The turn banner appears only for elimination battles; other victory conditions draw
            // no banner here.
            GUIContent systemmsg;
            // Blue is the default banner colour; each branch below switches to red for the turn it
            // marks as the opponent's.
            Color colormsg = GUIStyleLibrary.Instance.TextColorBlue;

            // in hotseat, show which player's turn it is
            if (CombatLoader.combatMode == CombatMode.Hotseat)
            {
                // Hotseat names the players generically: player one's turn in blue, player two's
                // in red.
                if (CombatManagerMulti.Instance.CurrentTurn == Turn.Player)
                {
                    systemmsg = new GUIContent(_languageHandler.ShowTranslation("Player ones Turn", LanguagesSupported.en, false));
                }
                else
                {
                    systemmsg = new GUIContent(_languageHandler.ShowTranslation("Player twos Turn", LanguagesSupported.en, false));
                    colormsg = GUIStyleLibrary.Instance.TextColorRed;
                }
            }
            // in networking, show the name of the player whose turn it is;
            // the opponent's turn is shown in red
            else
            {
                if (CombatManagerMulti.Instance.CurrentTurn == Turn.Player)
                {
                    // The "LabelPlayerTurn" translation has "XX" replaced by the name of the peer
                    // whose turn it is: Turn.Player uses the server's name and Turn.Enemy the
                    // client's.
                    string temp = _languageHandler.ShowTranslation("LabelPlayerTurn", LanguagesSupported.en, false);
                    // The names are read from the SceneTransitionManagerMulti on an object tagged
                    // "SceneTransitionManager", looked up again on every call.
                    temp = temp.Replace("XX", GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().nameServer);
                    systemmsg = new GUIContent(temp);

                    // The text is red on the machine whose opponent is acting: the client sees the
                    // server's turn in red and its own in blue, and the server the reverse.
                    if (Network.isClient)
                    {
                        colormsg = GUIStyleLibrary.Instance.TextColorRed;
                    }
                }
                else
                {
                    string temp = _languageHandler.ShowTranslation("LabelPlayerTurn", LanguagesSupported.en, false);
                    temp = temp.Replace("XX", GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().nameClient);
                    systemmsg = new GUIContent(temp);

                    if (Network.isServer)
                    {
                        colormsg = GUIStyleLibrary.Instance.TextColorRed;
                    }
                }
            }

            

            // The banner sits below the party dock and its tab, inset by marginVictoryCondition,
            // and includes dockPartyPosY, so it moves with the dock as it slides.
            Rect posMsg = new Rect(marginVictoryCondition, dockParty.height + buttonPartyDockToggleUp.normal.background.height + marginVictoryCondition + dockPartyPosY, style.CalcSize(systemmsg).x, style.CalcSize(systemmsg).y);
            DrawOutline(posMsg, systemmsg, style, colormsg, Color.black);

            // With a turn timer, the remaining seconds go on a second line directly under the
            // banner, e.g. "45" followed by the translation of " seconds remaining".
            if (CombatManagerMulti.Instance.playingWithTimer)
            {
                GUIStyle style2 = GUIStyleLibrary.Instance.headline24SerifStyle;
                string secondsString = CombatManagerMulti.Instance.displayableTimer.ToString();
                GUIContent battleover = new GUIContent(secondsString + _languageHandler.ShowTranslation(" seconds remaining", LanguagesSupported.en, false));
                DrawOutline(new Rect(posMsg.x, posMsg.yMax, style2.CalcSize(battleover).x, style2.CalcSize(battleover).y), battleover, style2, Color.black);
            }
        }
        // Drawn last so it appears over every dock; it holds the text of the last hovered control
        // checked in this call, or an empty string.
        DrawTooltipHUD(tooltiptext);
    }
    #endregion
    #region Calls

    /// <summary>
    /// Message passed to the server from a client along the lines of:
    /// "I ended my turn, so change what team is active and make my code
    /// ready to handle the next turn."
    /// 
    /// This should be called only once per end-turn, by the clients.
    /// </summary>
    [RPC]
    void TellServerToChangeTurn()
    {
        // the client may only end its own turn
        if (CombatManagerMulti.Instance.CurrentTurn != Turn.Enemy)
        {
            // On the server, Turn.Enemy is the client's turn; a request arriving during any other
            // turn is dropped, so the client cannot end the server's turn.
            return;
        }

        // The server performs the swap itself through CombatManagerMulti.
        CombatManagerMulti.Instance.TrySwapTurn();
    }

    /// <summary>
    /// Activate the character using the info dock
    /// </summary>
    /// <param name="selection"></param>
    public override void SetCharacterAsSelected(soStrategyCharacter selection)
    {
        {
            // A null selection clears the unit and starts closing the info dock.
            if (selection == null)
            {
                selectedPC = null;
                dockInfoState = DockState.Closing;
            }
            else if ((CombatLoader.combatMode == CombatMode.Networking && Network.isServer && selection.isNPC == true)
                || (Network.isClient && selection.isNPC == false))
            {
                // An opponent's unit is refused the same way: on a networking server, units with
                // isNPC true; on a client, units with isNPC false. The client test does not look
                // at the combat mode.
                selectedPC = null;
                dockInfoState = DockState.Closing;
            }
            else
            {
                // If pclist is null, nothing changes at all, not even the dock state.
                if (pclist != null)
                {
                    for (int i = 0; i < pclist.Count; i++)
                    {
                        // Units are matched by reference against the stats of each entry in the
                        // active list; the first match becomes selectedPC and the dock starts
                        // opening.
                        if (pclist[i].GetCharacterStats() == selection)
                        {
                            selectedPC = pclist[i];
                            dockInfoState = DockState.Opening;
                            return;
                        }
                    }
                    // A unit not in the active list gets a new PCInfo built from its name, with
                    // null for the other references and CombatManager.Instance.friendlyunits.Count
                    // − 1 as the last argument, e.g. 3 when four friendly units exist.
                    selectedPC = new PCInfo(selection.characterName, null, null, null, null, CombatManager.Instance.friendlyunits.Count - 1);
                    dockInfoState = DockState.Opening;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Draws the items and tactics dock.
    /// In networking mode only the local player's inventory is shown.
    /// </summary>
    public override void DrawItemsAndTacticsGroup()
    {
        if (CombatLoader.combatMode == CombatMode.Hotseat)
        {
            // itemsNtacticsPosY records the dock's top edge: screen height minus dock height minus
            // tab height plus dockItemsTacticsPosY, e.g. 1080 − 200 − 20 + 0 = 860.
            this.itemsNtacticsPosY = Screen.height - dockItemsTacticsHeight - buttonTacticsDockToggleUp.normal.background.height + dockItemsTacticsPosY;

            // The group covers the dock texture plus the tab height above it, so the toggle tab at
            // y 0 and the dock body below it share one group.
            GUI.BeginGroup(new Rect(0, Screen.height - dockItemsTacticsHeight - buttonTacticsDockToggleUp.normal.background.height + dockItemsTacticsPosY, dockItemsTactics.width, dockItemsTactics.height + buttonTacticsDockToggleUp.normal.background.height));
            mouseOffsetX = 0;
            mouseOffsetY = Screen.height - dockItemsTacticsHeight - buttonTacticsDockToggleUp.normal.background.height;

            GUI.DrawTexture(new Rect(0, buttonPartyDockToggleUp.normal.background.height, dockItemsTactics.width, dockItemsTactics.height), dockItemsTactics);

            // Only the first three inventory entries get slots, dockItemSlot0 to 2; later entries
            // are not drawn.
            if (CombatInventory.Instance.inventory.Count > 0)
            {
                CombatItem item = CombatInventory.Instance.inventory[0];
                bool placeable = false;
                // Barricades and the net, caltrop and spike traps count as placeable; cannonballs
                // count as usable in both phases; every other item type is neither.
                if (item.ItemType == InventoryItemType.Barricade || item.ItemType == InventoryItemType.NetTrap || item.ItemType == InventoryItemType.CaltropTrap || item.ItemType == InventoryItemType.SpikeTrap)
                {
                    placeable = true;
                }
                bool placeableForAll = false;
                if (item.ItemType == InventoryItemType.Cannonball)
                {
                    placeableForAll = true;
                }
                bool placeableInCombat = placeable || placeableForAll;

                // During preparation an item is clickable only if it is placeable or a cannonball
                // and not greyed out. Outside preparation it is clickable if it is not one of the
                // placeable types, not greyed out and no action is executing. Everything else is
                // drawn greyed. So a spike trap works only in preparation, a cannonball in both
                // phases, and any other item only in combat.
                if (CombatPreparationManager.Instance.InPreparationPhase && placeableInCombat
                    && !CombatItemManager.Instance.ShouldItemBeGrayedOut(item))
                {
                    if (DrawButtonItem(item.item.Item.iconNormal, item.item.Item.iconHover, dockItemSlot0, dockItemsY, "Equipped Item 1", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && showInfo == false)
                    {
                        // A click, ignored while showInfo is set, asks CombatItemManager to select
                        // this item.
                        CombatItemManager.Instance.TrySelectItem(item);
                    }
                    // The highlight matches by item type, not by instance, so two slots holding
                    // the same type both light up when either is current.
                    if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == item.ItemType)
                    {
                        GUI.DrawTexture(new Rect(dockItemSlot0, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
                    }
                }
                else if (!CombatPreparationManager.Instance.InPreparationPhase && !placeable
                    && !CombatItemManager.Instance.ShouldItemBeGrayedOut(item) && !CombatManager.Instance.isExecuting)
                {
                    if (DrawButtonItem(item.item.Item.iconNormal, item.item.Item.iconHover, dockItemSlot0, dockItemsY, "Equipped Item 1", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && showInfo == false)
                    {
                        CombatItemManager.Instance.TrySelectItem(item);
                    }
                    if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == item.ItemType)
                    {
                        GUI.DrawTexture(new Rect(dockItemSlot0, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
                    }
                }
                else
                {
                    // Greyed slots show the grey icon, stack size and tooltip but do not respond
                    // to clicks.
                    DrawButtonItemGreyed(item.item.Item.iconGrey, dockItemSlot0, dockItemsY, "Equipped Item 1", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
                }
            }
            // Second item slot, "Equipped Item 2", under the same phase rules.
            if (CombatInventory.Instance.inventory.Count > 1)
            {
                CombatItem item = CombatInventory.Instance.inventory[1];
                bool placeable = false;
                if (item.ItemType == InventoryItemType.Barricade || item.ItemType == InventoryItemType.NetTrap || item.ItemType == InventoryItemType.CaltropTrap || item.ItemType == InventoryItemType.SpikeTrap)
                {
                    placeable = true;
                }
                bool placeableForAll = false;
                if (item.ItemType == InventoryItemType.Cannonball)
                {
                    placeableForAll = true;
                }
                bool placeableInCombat = placeable || placeableForAll;

                if (CombatPreparationManager.Instance.InPreparationPhase && placeableInCombat
                    && !CombatItemManager.Instance.ShouldItemBeGrayedOut(item))
                {
                    if (DrawButtonItem(item.item.Item.iconNormal, item.item.Item.iconHover, dockItemSlot1, dockItemsY, "Equipped Item 2", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && showInfo == false)
                    {
                        CombatItemManager.Instance.TrySelectItem(item);
                    }
                    if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == item.ItemType)
                    {
                        GUI.DrawTexture(new Rect(dockItemSlot1, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
                    }
                }
                else if (!CombatPreparationManager.Instance.InPreparationPhase && !placeable
                    && !CombatItemManager.Instance.ShouldItemBeGrayedOut(item) && !CombatManager.Instance.isExecuting)
                {
                    if (DrawButtonItem(item.item.Item.iconNormal, item.item.Item.iconHover, dockItemSlot1, dockItemsY, "Equipped Item 2", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && showInfo == false)
                    {
                        CombatItemManager.Instance.TrySelectItem(item);
                    }
                    if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == item.ItemType)
                    {
                        GUI.DrawTexture(new Rect(dockItemSlot1, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
                    }
                }
                else
                {
                    DrawButtonItemGreyed(item.item.Item.iconGrey, dockItemSlot1, dockItemsY, "Equipped Item 2", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
                }
            }
            // Third and last item slot, "Equipped Item 3", under the same phase rules.
            if (CombatInventory.Instance.inventory.Count > 2)
            {
                CombatItem item = CombatInventory.Instance.inventory[2];
                bool placeable = false;
                if (item.ItemType == InventoryItemType.Barricade || item.ItemType == InventoryItemType.NetTrap || item.ItemType == InventoryItemType.CaltropTrap || item.ItemType == InventoryItemType.SpikeTrap)
                {
                    placeable = true;
                }
                bool placeableForAll = false;
                if (item.ItemType == InventoryItemType.Cannonball)
                {
                    placeableForAll = true;
                }
                bool placeableInCombat = placeable || placeableForAll;

                if (CombatPreparationManager.Instance.InPreparationPhase && placeableInCombat
                    && !CombatItemManager.Instance.ShouldItemBeGrayedOut(item))
                {
                    if (DrawButtonItem(item.item.Item.iconNormal, item.item.Item.iconHover, dockItemSlot2, dockItemsY, "Equipped Item 3", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && showInfo == false)
                    {
                        CombatItemManager.Instance.TrySelectItem(item);
                    }
                    if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == item.ItemType)
                    {
                        GUI.DrawTexture(new Rect(dockItemSlot2, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
                    }
                }
                else if (!CombatPreparationManager.Instance.InPreparationPhase && !placeable
                    && !CombatItemManager.Instance.ShouldItemBeGrayedOut(item) && !CombatManager.Instance.isExecuting)
                {
                    if (DrawButtonItem(item.item.Item.iconNormal, item.item.Item.iconHover, dockItemSlot2, dockItemsY, "Equipped Item 3", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && showInfo == false)
                    {
                        CombatItemManager.Instance.TrySelectItem(item);
                    }
                    if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == item.ItemType)
                    {
                        GUI.DrawTexture(new Rect(dockItemSlot2, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
                    }
                }
                else
                {
                    DrawButtonItemGreyed(item.item.Item.iconGrey, dockItemSlot2, dockItemsY, "Equipped Item 3", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
                }
            }

            // The three tactics are fixed by name — Tactical Move, Interrupt and Spot Traps — each
            // in its own slot, with grey and highlight handling but no cooldown branch. They are
            // drawn only while a unit with stats is selected, and greying is decided for that
            // unit.
            if (selectedPC != null && selectedPC.GetCharacterStats() != null)
            {
                var texture = CombatTextureLibrary.Instance.GetAbilityTextures("Tactical Move");
                bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), "Tactical Move");

                if (shouldbegreyedout == true)
                {
                    DrawButtonAbilityGreyed((Texture2D)texture.grey, dockTacticSlot0, dockTacticsY, "Tactical Ability 1", CombatManager.Instance.GetTooltipForAbility("Tactical Move"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
                }
                else
                {
                    if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockTacticSlot0, dockTacticsY, "Tactical Ability 1", CombatManager.Instance.GetTooltipForAbility("Tactical Move"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                    {
                        CombatManager.Instance.TrySetCurrentSkill("Tactical Move");
                    }
                }
                if (CombatManager.Instance.ShouldAbilityBeActivated("Tactical Move"))
                {
                    GUI.DrawTexture(new Rect(dockTacticSlot0, dockTacticsY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                }
            }
            // Interrupt in the second tactic slot, "Tactical Ability 2".
            if (selectedPC != null && selectedPC.GetCharacterStats() != null)
            {
                var texture = CombatTextureLibrary.Instance.GetAbilityTextures("Interrupt");
                bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), "Interrupt");

                if (shouldbegreyedout == true)
                {
                    DrawButtonAbilityGreyed((Texture2D)texture.grey, dockTacticSlot1, dockTacticsY, "Tactical Ability 2", CombatManager.Instance.GetTooltipForAbility("Interrupt"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
                }
                else
                {
                    if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockTacticSlot1, dockTacticsY, "Tactical Ability 2", CombatManager.Instance.GetTooltipForAbility("Interrupt"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                    {
                        CombatManager.Instance.TrySetCurrentSkill("Interrupt");
                    }
                }
                if (CombatManager.Instance.ShouldAbilityBeActivated("Interrupt"))
                {
                    GUI.DrawTexture(new Rect(dockTacticSlot1, dockTacticsY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                }
            }
            // Spot Traps in the third tactic slot, "Tactical Ability 3".
            if (selectedPC != null && selectedPC.GetCharacterStats() != null)
            {
                var texture = CombatTextureLibrary.Instance.GetAbilityTextures("Spot Traps");
                bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), "Spot Traps");

                if (shouldbegreyedout == true)
                {
                    DrawButtonAbilityGreyed((Texture2D)texture.grey, dockTacticSlot2, dockTacticsY, "Tactical Ability 3", CombatManager.Instance.GetTooltipForAbility("Spot Traps"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
                }
                else
                {
                    if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockTacticSlot2, dockTacticsY, "Tactical Ability 3", CombatManager.Instance.GetTooltipForAbility("Spot Traps"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                    {
                        CombatManager.Instance.TrySetCurrentSkill("Spot Traps");
                    }
                }
                if (CombatManager.Instance.ShouldAbilityBeActivated("Spot Traps"))
                {
                    GUI.DrawTexture(new Rect(dockTacticSlot2, dockTacticsY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                }
            }

            #region Toggle
            // Open or Closing shows the down tab, and Closed or state 0 shows the up tab; a click
            // acts only from the settled Open or Closed state and only while showInfo is false.
            // Opening shows no tab.
            if (dockItemsTacticsState == DockState.Open || dockItemsTacticsState == DockState.Closing)
            {
                if (GUI.Button(new Rect(0, 0, buttonTacticsDockToggleDown.normal.background.width, buttonTacticsDockToggleDown.normal.background.height), string.Empty, buttonTacticsDockToggleDown))
                {
                    if (showInfo == false && dockItemsTacticsState == DockState.Open)
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonToggleWindow);
                        }

                        dockItemsTacticsState = DockState.Closing;
                    }
                }
            }
            else if (dockItemsTacticsState == DockState.Closed || dockItemsTacticsState == 0)
            {
                if (GUI.Button(new Rect(0, 0, buttonTacticsDockToggleUp.normal.background.width, buttonTacticsDockToggleUp.normal.background.height), string.Empty, buttonTacticsDockToggleUp))
                {
                    if (showInfo == false && dockItemsTacticsState == DockState.Closed)
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonToggleWindow);
                        }

                        dockItemsTacticsState = DockState.Opening;
                    }
                }
            }
            #endregion



            // The background-capturing button starts below the tab, using the party dock's tab
            // height as its top offset.
            if (GUI.Button(new Rect(0, buttonPartyDockToggleUp.normal.background.height, dockItemsTacticsWidth, dockItemsTacticsHeight), string.Empty, buttonInvisibleStyle))
            {
            }

            // While Open or Closing, either the tab strip (from y 2) or the dock body counts as
            // hover; in other states only the tab strip at the top does.
            if (dockItemsTacticsState == DockState.Open || dockItemsTacticsState == DockState.Closing)
            {
                if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 2, buttonPartyDockToggleUp.normal.background.width, buttonPartyDockToggleUp.normal.background.height))
                    || this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, buttonPartyDockToggleUp.normal.background.height, dockItemsTacticsWidth, dockItemsTacticsHeight)))
                {
                    mousePartOverview = true;
                }
            }
            else if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 0, buttonPartyDockToggleUp.normal.background.width, buttonPartyDockToggleUp.normal.background.height)))
            {
                mousePartOverview = true;
            }

            GUI.EndGroup();
        }
        else
        {
            // toggle which inventory you're allowed to see...
            if (Network.isServer == true)
            {
                // Every call overwrites CombatInventory's list with this peer's: the server gets
                // player1Inventory and any other peer player2Inventory. The rest of the dock then
                // reads CombatInventory exactly as in hotseat, and any other code reading
                // CombatInventory afterwards sees the assigned list.
                CombatInventory.Instance.inventory = CombatInventoryMulti.Instance.player1Inventory;
            }
            else
            {
                CombatInventory.Instance.inventory = CombatInventoryMulti.Instance.player2Inventory;
            }

            // .....and carry on.
            this.itemsNtacticsPosY = Screen.height - dockItemsTacticsHeight - buttonTacticsDockToggleUp.normal.background.height + dockItemsTacticsPosY;

            GUI.BeginGroup(new Rect(0, Screen.height - dockItemsTacticsHeight - buttonTacticsDockToggleUp.normal.background.height + dockItemsTacticsPosY, dockItemsTactics.width, dockItemsTactics.height + buttonTacticsDockToggleUp.normal.background.height));
            mouseOffsetX = 0;
            mouseOffsetY = Screen.height - dockItemsTacticsHeight - buttonTacticsDockToggleUp.normal.background.height;

            GUI.DrawTexture(new Rect(0, buttonPartyDockToggleUp.normal.background.height, dockItemsTactics.width, dockItemsTactics.height), dockItemsTactics);

            // Item slots follow the hotseat phase rules, now over this peer's own inventory.
            if (CombatInventory.Instance.inventory.Count > 0)
            {
                CombatItem item = CombatInventory.Instance.inventory[0];
                bool placeable = false;
                if (item.ItemType == InventoryItemType.Barricade || item.ItemType == InventoryItemType.NetTrap || item.ItemType == InventoryItemType.CaltropTrap || item.ItemType == InventoryItemType.SpikeTrap)
                {
                    placeable = true;
                }
                bool placeableForAll = false;
                if (item.ItemType == InventoryItemType.Cannonball)
                {
                    placeableForAll = true;
                }
                bool placeableInCombat = placeable || placeableForAll;

                if (CombatPreparationManager.Instance.InPreparationPhase && placeableInCombat
                    && !CombatItemManager.Instance.ShouldItemBeGrayedOut(item))
                {
                    if (DrawButtonItem(item.item.Item.iconNormal, item.item.Item.iconHover, dockItemSlot0, dockItemsY, "Equipped Item 1", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && showInfo == false)
                    {
                        CombatItemManager.Instance.TrySelectItem(item);
                    }
                    if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == item.ItemType)
                    {
                        GUI.DrawTexture(new Rect(dockItemSlot0, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
                    }
                }
                else if (!CombatPreparationManager.Instance.InPreparationPhase && !placeable
                    && !CombatItemManager.Instance.ShouldItemBeGrayedOut(item) && !CombatManager.Instance.isExecuting)
                {
                    if (DrawButtonItem(item.item.Item.iconNormal, item.item.Item.iconHover, dockItemSlot0, dockItemsY, "Equipped Item 1", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && showInfo == false)
                    {
                        CombatItemManager.Instance.TrySelectItem(item);
                    }
                    if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == item.ItemType)
                    {
                        GUI.DrawTexture(new Rect(dockItemSlot0, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
                    }
                }
                else
                {
                    DrawButtonItemGreyed(item.item.Item.iconGrey, dockItemSlot0, dockItemsY, "Equipped Item 1", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
                }
            }
            // Second item slot for this peer, "Equipped Item 2".
            if (CombatInventory.Instance.inventory.Count > 1)
            {
                CombatItem item = CombatInventory.Instance.inventory[1];
                bool placeable = false;
                if (item.ItemType == InventoryItemType.Barricade || item.ItemType == InventoryItemType.NetTrap || item.ItemType == InventoryItemType.CaltropTrap || item.ItemType == InventoryItemType.SpikeTrap)
                {
                    placeable = true;
                }
                bool placeableForAll = false;
                if (item.ItemType == InventoryItemType.Cannonball)
                {
                    placeableForAll = true;
                }
                bool placeableInCombat = placeable || placeableForAll;

                if (CombatPreparationManager.Instance.InPreparationPhase && placeableInCombat
                    && !CombatItemManager.Instance.ShouldItemBeGrayedOut(item))
                {
                    if (DrawButtonItem(item.item.Item.iconNormal, item.item.Item.iconHover, dockItemSlot1, dockItemsY, "Equipped Item 2", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && showInfo == false)
                    {
                        CombatItemManager.Instance.TrySelectItem(item);
                    }
                    if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == item.ItemType)
                    {
                        GUI.DrawTexture(new Rect(dockItemSlot1, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
                    }
                }
                else if (!CombatPreparationManager.Instance.InPreparationPhase && !placeable
                    && !CombatItemManager.Instance.ShouldItemBeGrayedOut(item) && !CombatManager.Instance.isExecuting)
                {
                    if (DrawButtonItem(item.item.Item.iconNormal, item.item.Item.iconHover, dockItemSlot1, dockItemsY, "Equipped Item 2", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && showInfo == false)
                    {
                        CombatItemManager.Instance.TrySelectItem(item);
                    }
                    if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == item.ItemType)
                    {
                        GUI.DrawTexture(new Rect(dockItemSlot1, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
                    }
                }
                else
                {
                    DrawButtonItemGreyed(item.item.Item.iconGrey, dockItemSlot1, dockItemsY, "Equipped Item 2", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
                }
            }
            // Third item slot for this peer, "Equipped Item 3".
            if (CombatInventory.Instance.inventory.Count > 2)
            {
                CombatItem item = CombatInventory.Instance.inventory[2];
                bool placeable = false;
                if (item.ItemType == InventoryItemType.Barricade || item.ItemType == InventoryItemType.NetTrap || item.ItemType == InventoryItemType.CaltropTrap || item.ItemType == InventoryItemType.SpikeTrap)
                {
                    placeable = true;
                }
                bool placeableForAll = false;
                if (item.ItemType == InventoryItemType.Cannonball)
                {
                    placeableForAll = true;
                }
                bool placeableInCombat = placeable || placeableForAll;

                if (CombatPreparationManager.Instance.InPreparationPhase && placeableInCombat
                    && !CombatItemManager.Instance.ShouldItemBeGrayedOut(item))
                {
                    if (DrawButtonItem(item.item.Item.iconNormal, item.item.Item.iconHover, dockItemSlot2, dockItemsY, "Equipped Item 3", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && showInfo == false)
                    {
                        CombatItemManager.Instance.TrySelectItem(item);
                    }
                    if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == item.ItemType)
                    {
                        GUI.DrawTexture(new Rect(dockItemSlot2, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
                    }
                }
                else if (!CombatPreparationManager.Instance.InPreparationPhase && !placeable
                    && !CombatItemManager.Instance.ShouldItemBeGrayedOut(item) && !CombatManager.Instance.isExecuting)
                {
                    if (DrawButtonItem(item.item.Item.iconNormal, item.item.Item.iconHover, dockItemSlot2, dockItemsY, "Equipped Item 3", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY) && showInfo == false)
                    {
                        CombatItemManager.Instance.TrySelectItem(item);
                    }
                    if (CombatItemManager.Instance.CurrentItem != null && CombatItemManager.Instance.CurrentItem.ItemType == item.ItemType)
                    {
                        GUI.DrawTexture(new Rect(dockItemSlot2, dockItemsY, textureItemActivated.width, textureItemActivated.height), textureItemActivated);
                    }
                }
                else
                {
                    DrawButtonItemGreyed(item.item.Item.iconGrey, dockItemSlot2, dockItemsY, "Equipped Item 3", item.item.stackSize, item.item.Item.tooltipkey, dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
                }
            }

            // Tactics are shown for any selected unit with stats; unlike the info dock, no
            // ownership test is made here.
            if (selectedPC != null && selectedPC.GetCharacterStats() != null)
            {
                var texture = CombatTextureLibrary.Instance.GetAbilityTextures("Tactical Move");
                bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), "Tactical Move");

                if (shouldbegreyedout == true)
                {
                    DrawButtonAbilityGreyed((Texture2D)texture.grey, dockTacticSlot0, dockTacticsY, "Tactical Ability 1", CombatManager.Instance.GetTooltipForAbility("Tactical Move"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
                }
                else
                {
                    if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockTacticSlot0, dockTacticsY, "Tactical Ability 1", CombatManager.Instance.GetTooltipForAbility("Tactical Move"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                    {
                        CombatManager.Instance.TrySetCurrentSkill("Tactical Move");
                    }
                }
                if (CombatManager.Instance.ShouldAbilityBeActivated("Tactical Move"))
                {
                    GUI.DrawTexture(new Rect(dockTacticSlot0, dockTacticsY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                }
            }
            // Interrupt tactic for the selected unit, greyed or live as CombatManager decides.
            if (selectedPC != null && selectedPC.GetCharacterStats() != null)
            {
                var texture = CombatTextureLibrary.Instance.GetAbilityTextures("Interrupt");
                bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), "Interrupt");

                if (shouldbegreyedout == true)
                {
                    DrawButtonAbilityGreyed((Texture2D)texture.grey, dockTacticSlot1, dockTacticsY, "Tactical Ability 2", CombatManager.Instance.GetTooltipForAbility("Interrupt"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
                }
                else
                {
                    if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockTacticSlot1, dockTacticsY, "Tactical Ability 2", CombatManager.Instance.GetTooltipForAbility("Interrupt"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                    {
                        CombatManager.Instance.TrySetCurrentSkill("Interrupt");
                    }
                }
                if (CombatManager.Instance.ShouldAbilityBeActivated("Interrupt"))
                {
                    GUI.DrawTexture(new Rect(dockTacticSlot1, dockTacticsY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                }
            }
            // Spot Traps tactic for the selected unit, same handling.
            if (selectedPC != null && selectedPC.GetCharacterStats() != null)
            {
                var texture = CombatTextureLibrary.Instance.GetAbilityTextures("Spot Traps");
                bool shouldbegreyedout = CombatManager.Instance.ShouldAbilityBeGreyedOut(selectedPC.GetCharacterStats(), "Spot Traps");

                if (shouldbegreyedout == true)
                {
                    DrawButtonAbilityGreyed((Texture2D)texture.grey, dockTacticSlot2, dockTacticsY, "Tactical Ability 3", CombatManager.Instance.GetTooltipForAbility("Spot Traps"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY);
                }
                else
                {
                    if (DrawButtonAbility((Texture2D)texture.normal, (Texture2D)texture.hover, dockTacticSlot2, dockTacticsY, "Tactical Ability 3", CombatManager.Instance.GetTooltipForAbility("Spot Traps"), dockItemsTacticsState, mouseOffsetX, mouseOffsetY, false) && showInfo == false)
                    {
                        CombatManager.Instance.TrySetCurrentSkill("Spot Traps");
                    }
                }
                if (CombatManager.Instance.ShouldAbilityBeActivated("Spot Traps"))
                {
                    GUI.DrawTexture(new Rect(dockTacticSlot2, dockTacticsY, textureAbilityActivated.width, textureAbilityActivated.height), textureAbilityActivated);
                }
            }

            #region Toggle
            // Same tab rules as in hotseat: clicks act only from Open or Closed and only while
            // showInfo is false.
            if (dockItemsTacticsState == DockState.Open || dockItemsTacticsState == DockState.Closing)
            {
                if (GUI.Button(new Rect(0, 0, buttonTacticsDockToggleDown.normal.background.width, buttonTacticsDockToggleDown.normal.background.height), string.Empty, buttonTacticsDockToggleDown))
                {
                    if (showInfo == false && dockItemsTacticsState == DockState.Open)
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonToggleWindow);
                        }

                        dockItemsTacticsState = DockState.Closing;
                    }
                }
            }
            else if (dockItemsTacticsState == DockState.Closed || dockItemsTacticsState == 0)
            {
                if (GUI.Button(new Rect(0, 0, buttonTacticsDockToggleUp.normal.background.width, buttonTacticsDockToggleUp.normal.background.height), string.Empty, buttonTacticsDockToggleUp))
                {
                    if (showInfo == false && dockItemsTacticsState == DockState.Closed)
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonToggleWindow);
                        }

                        dockItemsTacticsState = DockState.Opening;
                    }
                }
            }
            #endregion



            // Captures clicks on the items dock body below the tab.
            if (GUI.Button(new Rect(0, buttonPartyDockToggleUp.normal.background.height, dockItemsTacticsWidth, dockItemsTacticsHeight), string.Empty, buttonInvisibleStyle))
            {
            }

            // Hover rules match the hotseat dock: the tab strip or the body while Open or Closing,
            // otherwise only the tab strip.
            if (dockItemsTacticsState == DockState.Open || dockItemsTacticsState == DockState.Closing)
            {
                if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 2, buttonPartyDockToggleUp.normal.background.width, buttonPartyDockToggleUp.normal.background.height))
                    || this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, buttonPartyDockToggleUp.normal.background.height, dockItemsTacticsWidth, dockItemsTacticsHeight)))
                {
                    mousePartOverview = true;
                }
            }
            else if (this.IsMouseOver(mouseOffsetX, mouseOffsetY, new Rect(0, 0, buttonPartyDockToggleUp.normal.background.width, buttonPartyDockToggleUp.normal.background.height)))
            {
                mousePartOverview = true;
            }

            GUI.EndGroup();
        }
    }

    [RPC]
    void SendChatText(string chatText, string name)
    {
        // Runs on the receiving peer: the client's messages arrive at the server and the server's
        // at the client. Both branches show the sender's name, the translated "says" and the text
        // in red, so received lines are red on either side.
        if (Network.isServer == true)
        {
            PlayerMessage.Instance.ShowMessage(name + LanguageHandler.Instance.ShowTranslation("says", LanguagesSupported.en, false) + chatText, GUIStyleLibrary.Instance.TextColorRed, true);
            return;
        }
        else
        {
            PlayerMessage.Instance.ShowMessage(name + LanguageHandler.Instance.ShowTranslation("says", LanguagesSupported.en, false) + chatText, GUIStyleLibrary.Instance.TextColorRed, true);
            return;
        }
    }

    /// <summary>
    /// Handles the retreat signal.
    /// </summary>
    /// <param name="wasConfirmed">if set to <c>true</c> was confirmed.</param>
    public override void SignalRetreat(bool wasConfirmed)
    {
        // based on game mode
        if (CombatLoader.combatMode == CombatMode.Hotseat)
        {
            // Hotseat hands the answer to the base class's retreat handling.
            base.SignalRetreat(wasConfirmed);
        }
        else
        {
            // In networking, the server and client branches both call
            // CombatManager.Instance.TryPlayerRetreat when confirmed; a cancel does nothing.
            if (Network.isServer == true)
            {
                if (wasConfirmed == true)
                {
                    CombatManager.Instance.TryPlayerRetreat();
                }
            }
            else
            {
                if (wasConfirmed == true)
                {
                    CombatManager.Instance.TryPlayerRetreat();
                }
            }
        }
    }
        #endregion
}
