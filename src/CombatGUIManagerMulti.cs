/*
 * Drives the combat mouse cursor and the hover tooltips on every OnGUI pass, both for hotseat play
 * and for networked play once spawning has finished. OnGUI first makes sure a LanguageHandler has
 * been found. It then picks a cursor texture and hotspot from the current unit, the hovered unit
 * and the selected skill, and builds a translated tooltip string that it hands to TooltipSystem.
 * Damage, hit chance, range, flank and torch results are kept in cached fields inherited from
 * CombatGUIManager, keyed on skill name, attacker tile and target tile, so pathfinding and damage
 * calls are skipped when the key matches. The hotseat and networked halves run the same steps and
 * differ only in how the cursor code decides that an action is executing.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatGUIManagerMulti : CombatGUIManager
{
    /// <summary>
    /// Public, so Unity serializes it and each instance can set it in the Inspector; it starts
    /// false.
    /// </summary>
    public bool clientStandIn = false;
    
    /// <summary>
    /// Gates networked drawing: while CombatLoader.combatMode is Networking and this is false,
    /// OnGUI returns at once and draws neither cursor nor tooltip. It is private, and within this
    /// class it is changed only through HasFinishedSpawning.
    /// </summary>
    bool hasFinishedSpawning = false;
    
    /// <summary>
    /// Holds no setup; Unity creates components itself, so initialisation belongs in field
    /// initialisers and Awake rather than here.
    /// </summary>
    public CombatGUIManagerMulti()
    {

    }

    /// <summary>
    /// Unity calls Awake on the instance by name, so the base class setup runs only because
    /// base.Awake() is called explicitly. The call to CombatLoader.RemoveCloneSuffixInName comes
    /// after that setup.
    /// </summary>
    protected void Awake()
    {
        base.Awake();
        
        CombatLoader.RemoveCloneSuffixInName(this.gameObject);
    }

    /// <summary>
    /// Lets outside code mark spawning as done. Setting it true lets OnGUI get past its early
    /// return in Networking mode; setting it false stops drawing again.
    /// </summary>
    public bool HasFinishedSpawning
    {
        get { return hasFinishedSpawning; }
        set { hasFinishedSpawning = value; }
    }

    /// <summary>
    /// Unity may call OnGUI several times per frame, once for each GUI event, so the cursor and
    /// tooltip work below repeats often; the cached fields keep repeated path and damage calls
    /// down. Every mode other than Hotseat falls into the second half, including Networking once
    /// spawning is done.
    /// </summary>
    protected override void OnGUI()
    {
		// In Networking mode nothing is drawn until spawning is reported finished, so the cursor
		// and tooltip stay as they were until then.
		if (CombatLoader.combatMode == CombatMode.Networking && !hasFinishedSpawning)
		{
			return;
        }

        // Hotseat half: both sides play on this machine, so the local CombatManager alone decides
        // whether an action is executing.
        if (CombatLoader.combatMode == CombatMode.Hotseat)
        {
            // The handler is looked up once by the object name "OptionsMenu", and this call then
            // returns. The cursor and tooltip are therefore first drawn on the following OnGUI
            // call, when the handler is already stored.
            if (_languageHandler == null)
            {
                _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();

                return;
            }

            // Read once here for the cursor choice; the tooltip code below goes back to
            // CombatManager.Instance each time it needs it.
            CombatManager combatMan = CombatManager.Instance;
            
            // While an action is executing, the cursor falls back to the default image. Leaving
            // the ranged cursor drops its upper-right alignment; other alignments, such as those
            // the camera sets for its edge-pan arrows, are kept.
            if (combatMan.isExecuting)
            {
                if (currentCursorImage == rangedAttackCursor)
                    cursorAlignment = CursorAlignment.UpperLeft;

                if (currentCursorImage != defaultCursor)
                    currentCursorImage = defaultCursor;
            }
            else if (combatMan.Currentunit != null && CharacterIsHoveredOver())
            {
                //Show the cursor for the kind of attack that is going to be used
                soStrategyCharacter hoverUnit = currenthoverprop.GetComponent<soStrategyCharacter>();

                // Only a unit on the other side (isNPC differs) can get an attack cursor; a
                // hovered ally takes the else branch below and falls back to the default cursor.
                if (hoverUnit.isNPC != combatMan.Currentunit.isNPC)
                {
                    // For ordinary units the cursor follows the target type CombatManager reports
                    // for the selected skill, not the skill name itself; barricades and cannons
                    // are tested first.
                    TargetType ttOfCurrentSkill = combatMan.GetTargetTypeForSkill(combatMan.Currentskill);

                    // A barricade, or a tile that has a cannon on it, gets the melee cursor only
                    // for a plain "Melee Attack" by a unit that is not in ranged mode. Any other
                    // skill, or a unit in ranged mode, shows the default cursor over them.
                    if ((hoverUnit.GetComponent<soBarricade>() != null) || (currenthoverctb.CannonVisitor != null))
                    {
                        if (!combatMan.Currentunit.InRangedMode && combatMan.Currentskill == "Melee Attack")
                        {
                            if (currentCursorImage != meleeAttackCursor)
                                currentCursorImage = meleeAttackCursor;

                            // Alignment is written on every pass even when the texture is already
                            // the melee one, so a stale upper-right hotspot from the ranged cursor
                            // is never kept.
                            cursorAlignment = CursorAlignment.UpperLeft;
                        }
                        else
                        {
                            if (currentCursorImage != defaultCursor)
                                currentCursorImage = defaultCursor;

                            cursorAlignment = CursorAlignment.UpperLeft;
                        }
                    }
                    else if (ttOfCurrentSkill == TargetType.EnemyMelee)
                    {
                        if (currentCursorImage != meleeAttackCursor)
                            currentCursorImage = meleeAttackCursor;

                        cursorAlignment = CursorAlignment.UpperLeft;
                    }
                    else if (ttOfCurrentSkill == TargetType.EnemyRanged)
                    {
                        if (currentCursorImage != rangedAttackCursor)
                            currentCursorImage = rangedAttackCursor;

                        // Ranged targets use an upper-right hotspot, which the switch below turns
                        // into (width - 3, 0).
                        cursorAlignment = CursorAlignment.UpperRight;
                    }
                    else
                    {
                        // Skills whose target type is neither EnemyMelee nor EnemyRanged keep the
                        // default cursor even while an enemy is hovered.
                        if (currentCursorImage != defaultCursor)
                            currentCursorImage = defaultCursor;

                        cursorAlignment = CursorAlignment.UpperLeft;
                    }
                }
                else
                {
                    if (currentCursorImage == rangedAttackCursor)
                        cursorAlignment = CursorAlignment.UpperLeft;

                    if (currentCursorImage != defaultCursor)
                        currentCursorImage = defaultCursor;
                }
            }
            else
            {
                // No current unit, or no character under the mouse: the same reset as while an
                // action executes.
                if (currentCursorImage == rangedAttackCursor)
                    cursorAlignment = CursorAlignment.UpperLeft;

                if (currentCursorImage != defaultCursor)
                    currentCursorImage = defaultCursor;
            }

            Vector3 mousePos = Input.mousePosition;

            Vector2 cursorSpot;

            // Converts the alignment into a hotspot offset in pixels from the texture's top-left
            // corner, which is what Cursor.SetCursor expects. For a 32x32 texture, UpperRight
            // gives (29, 0), LowerRight (29, 29), UpperMiddle (13, -3) through integer division,
            // and MiddleRight (29, 16).
            switch (cursorAlignment)
            {
                case CursorAlignment.UpperRight:
                    cursorSpot = new Vector2(currentCursorImage.width - 3, 0);
                    break;
                case CursorAlignment.LowerLeft:
                    cursorSpot = new Vector2(0, currentCursorImage.height - 3);
                    break;
                case CursorAlignment.LowerRight:
                    cursorSpot = new Vector2(currentCursorImage.width - 3, currentCursorImage.height - 3);
                    break;
                case CursorAlignment.UpperMiddle:
                    cursorSpot = new Vector2(currentCursorImage.width / 2 - 3, -3);
                    break;
                case CursorAlignment.LowerMiddle:
                    cursorSpot = new Vector2(currentCursorImage.width / 2 - 3, currentCursorImage.height - 3);
                    break;
                case CursorAlignment.MiddleLeft:
                    cursorSpot = new Vector2(0, currentCursorImage.height / 2);
                    break;
                case CursorAlignment.MiddleRight:
                    cursorSpot = new Vector2(currentCursorImage.width - 3, currentCursorImage.height / 2);
                    break;
                default:
                    // UpperLeft, and any alignment not listed above, uses (0, 0), the texture's
                    // top-left corner.
                    cursorSpot = Vector2.zero;
                    break;
            }

            // Applied on every call, even when neither texture nor hotspot changed;
            // CursorMode.Auto lets Unity use a hardware cursor where the platform supports one.
            Cursor.SetCursor((Texture2D)currentCursorImage, cursorSpot, CursorMode.Auto);

            // True here means the mouse is over a portrait in BattleHUD. Every tooltip branch
            // below needs it false, so a portrait hover always ends in the final else, which sends
            // an empty tooltip.
            bool shouldDrawTooltip = BattleHUD.Instance.HoveringOverPortrait;

            // Character tooltip, built only while no action is executing. Headings are wrapped in
            // "*...*" and lines end in " \n", the format every tooltip in this file uses.
            if (CharacterIsHoveredOver() && !shouldDrawTooltip && !CombatManager.Instance.isExecuting)
            {
                // A direct cast, which throws InvalidCastException if currenthoverprop holds some
                // other type.
                soStrategyCharacter hoveredCharacter = (soStrategyCharacter)currenthoverprop;

                string tooltipString = string.Empty;

                // Barricades and cannons show just their name and endurance, plus a damage preview
                // for "Melee Attack". The soCannon test relies on UnityEngine.Object's implicit
                // conversion to bool, which is true when the component exists.
                if (hoveredCharacter.GetComponent<soBarricade>() != null || hoveredCharacter.GetComponent<soCannon>())
                {
                    tooltipString = tooltipString + "*" + hoveredCharacter.characterName + "* \n"; // shows the Character ID
                    tooltipString = tooltipString + _languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false) + ": " + hoveredCharacter.focus + " \n";

                    soStrategyCharacter unit = CombatManager.Instance.Currentunit;
                    string currentSkill = CombatManager.Instance.Currentskill;
                    // Needs a current unit and the "Melee Attack" skill; sides are not compared
                    // here, so the preview is also shown against a barricade or cannon on the
                    // unit's own side.
                    if (unit != null && CombatManager.Instance.Currentskill == "Melee Attack")
                    {
                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                        int damageMin = 0;
                        int damageMax = 0;
                        bool willFlank = false;

                        // A cache hit needs all three parts of the key to match: the skill name,
                        // the attacker's current tile and the target's current tile. If the
                        // attacker moves, the target changes, or another skill is picked, the
                        // values are calculated afresh.
                        if (currentSkill == cachedSkill && unit.currentTile == cachedStart && hoveredCharacter.currentTile == cachedEnd)
                        {
                            damageMin = cachedDamageMin;
                            damageMax = cachedDamageMax;
                            willFlank = cachedWillFlank;
                        }
                        else
                        {
                            // The key is stored together with the new results, so a later call
                            // with the same skill and tiles takes the hit branch above.
                            cachedStart = unit.currentTile;
                            cachedEnd = hoveredCharacter.currentTile;
                            cachedSkill = currentSkill;

                            // Flanking is judged from the next-to-last entry of the path from the
                            // attacker's tile to the target's tile; with an empty path, willFlank
                            // stays false.
                            List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(unit.currentTile, hoveredCharacter.currentTile);

                            if (path.Count > 0 && hoveredCharacter.isCharacterFlankedBy(unit, path[path.Count - 2]))
                            {
                                willFlank = true;

                            }

                            // Called twice with the same inputs and last arguments -1 and 1; the
                            // two results become the lower and upper ends of the damage range
                            // shown.
                            float minDamageF = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, currentSkill, -1);
                            float maxDamageF = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, currentSkill, 1);

                            // Casting truncates toward zero, so 12.8 shows as 12; the cache stores
                            // these truncated ints.
                            damageMin = (int)minDamageF;
                            damageMax = (int)maxDamageF;

                            cachedWillFlank = willFlank;
                            cachedDamageMin = damageMin;
                            cachedDamageMax = damageMax;
                        }

                        // The flank line comes before the damage line, and it also shows on a
                        // cache hit because willFlank was read back from cachedWillFlank.
                        if (willFlank)
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Flanking Strike", LanguagesSupported.en, false) + "! \n";
                        }

                        tooltipString = tooltipString + _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + damageMin + "-" + damageMax + " \n";
                    }
                    else
                    {
                        // Any skill other than "Melee Attack" leaves the barricade or cannon
                        // tooltip at name and endurance, and ClearCache is called.
                        ClearCache();
                    }
                }
                else
                {
                    tooltipString = tooltipString + "*" + hoveredCharacter.characterName + "* \n"; // shows the Character ID

                    // ManAtArms is looked up with a fixed key; every other rank uses its enum
                    // ToString() name as the translation key. Either way the translated class name
                    // follows.
                    if (hoveredCharacter.rank == Rank.ManAtArms)
                    {
                        tooltipString = tooltipString + "*" + _languageHandler.ShowTranslation("ManAtArms", LanguagesSupported.en, false) + " " + _languageHandler.ShowTranslation(hoveredCharacter.characterClass.ToString(), LanguagesSupported.en, false) + "* \n";
                    }
                    else
                    {
                        tooltipString = tooltipString + "*" + _languageHandler.ShowTranslation(hoveredCharacter.rank.ToString(), LanguagesSupported.en, false) + " " + _languageHandler.ShowTranslation(hoveredCharacter.characterClass.ToString(), LanguagesSupported.en, false) + "* \n";
                    }

                    tooltipString = tooltipString + _languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false) + ": " + hoveredCharacter.focus + " \n";

                    // Listed only while the hovered unit has one or more attacks of opportunity
                    // left.
                    if (hoveredCharacter.attackOfOpportunityRemaining > 0)
                    {
                        tooltipString = tooltipString + _languageHandler.ShowTranslation("Attack of Opportunity", LanguagesSupported.en, false) + "\n";
                    }

                    soStrategyCharacter unit = CombatManager.Instance.Currentunit;
                    string currentSkill = CombatManager.Instance.Currentskill;
                    // Ranged previews need a current unit on the other side. Skills are matched by
                    // exact string below, so a skill whose name differs from these literals gets
                    // no section.
                    if (unit != null && unit.isNPC != hoveredCharacter.isNPC)
                    {
                        //This is all for Ranged Attack and Aimed Shot
                        if (currentSkill == "Ranged Attack" || currentSkill == "Quick Shot" || currentSkill == "Aimed Shot" || currentSkill == "Poison Sting" || (currentSkill == "Acrobatic Strike" && unit.InRangedMode))
                        {
                            // Acrobatic Strike counts as ranged here only while the unit is in
                            // ranged mode; otherwise the melee chain further down handles it.
                            float chanceToHitF = 0;

                            tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                            // On a key match only the hit chance is read from the cache here; the
                            // range and torch flags are read later from cachedWithinRange and
                            // cachedNearbyTorch.
                            if (currentSkill == cachedSkill && unit.currentTile == cachedStart && hoveredCharacter.currentTile == cachedEnd)
                            {
                                chanceToHitF = cachedHitChance;
                            }
                            else
                            {
                                // The hit chance is the current unit's chance against the hovered
                                // character with the selected skill; cachedHitChance holds the
                                // value computed here.
                                chanceToHitF = CombatManager.Instance.Currentunit.GetChanceToHit(hoveredCharacter, currentSkill);

                                cachedHitChance = chanceToHitF;

                                cachedStart = unit.currentTile;
                                cachedEnd = hoveredCharacter.currentTile;
                                cachedSkill = currentSkill;

                                //distance stuff
                                int hexDistance = CombatGridManager.instance.GetHexDistanceBetweenTiles(hoveredCharacter.currentTile, unit.currentTile);
                                
                                // The range cut-off is fixed at 20 hexes: 19 counts as in range,
                                // while 20 or more counts as out of range, which later forces 0%
                                // accuracy and the "Out of Range" line whatever the hit chance is.
                                if (hexDistance >= 20)
                                {
                                    cachedWithinRange = false;
                                }
                                else
                                {
                                    cachedWithinRange = true;
                                }


                                //torch stuff
                                cachedNearbyTorch = false;

                                // The torch flag is reset before the scan, so a target with no
                                // torch nearby reads false. Only the first out list is scanned for
                                // a TorchVisitor, and the loop stops at the first one found.
                                List<CombatTileBehaviour> partialPath = new List<CombatTileBehaviour>();

                                List<CombatTileBehaviour> fullPath = new List<CombatTileBehaviour>();
                                // Both lists are out parameters, so the call must assign them and
                                // the empty lists made above are replaced.
                                CombatGridManager.instance.GetRawHexesWithinDistance(hoveredCharacter.currentTile, 3, 3, out partialPath, out fullPath);
                                for (int i = 0; i < partialPath.Count; i++)
                                {
                                    if (partialPath[i].TorchVisitor != null)
                                    {
                                        cachedNearbyTorch = true;
                                        break;
                                    }
                                }
                            }
                            
                            // Ranged damage is recomputed on every call, key match or not, using
                            // the single-argument flank test instead of a path tile;
                            // isCharacterFlankedBy(unit) runs once for each end of the range.
                            float minDamageF = hoveredCharacter.CalculateRangedDamage(unit.rangedDamage, unit.rangedAccuracy, unit, hoveredCharacter.isCharacterFlankedBy(unit), currentSkill, -1);
                            float maxDamageF = hoveredCharacter.CalculateRangedDamage(unit.rangedDamage, unit.rangedAccuracy, unit, hoveredCharacter.isCharacterFlankedBy(unit), currentSkill, 1);

                            int damageMin = (int)minDamageF;
                            int damageMax = (int)maxDamageF;

                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + damageMin + "-" + damageMax + " \n";
                            // Truncated to a whole percent, so 67.9 shows as 67%.
                            int percentAccuracy = (int)chanceToHitF;

                            // The attacker and the target are passed as the ignore list to both
                            // line-of-sight checks; the list is rebuilt on each call.
                            List<GameObject> ignore = new List<GameObject>();
                            ignore.Add(unit.gameObject);
                            ignore.Add(hoveredCharacter.gameObject);

                            // The checks run in order: range, then clear sight, then cover. Out of
                            // range or no clear sight shows 0% whatever the computed chance;
                            // partial cover shows the computed chance plus a note. The sight
                            // checks are not cached and run on every call.
                            if (!cachedWithinRange)
                            {
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": 0% \n"; 
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Out of Range", LanguagesSupported.en, false) + " \n";
                            }
                            else if (!CombatGridManager.instance.isLOSFree(unit.currentTile, hoveredCharacter.currentTile, ignore))
                            {
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": 0% \n"; 
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Full Cover", LanguagesSupported.en, false) + " \n"; 
                            }
                            else if (CombatGridManager.instance.isLOSBlockedByCover(unit.currentTile, hoveredCharacter.currentTile, ignore))
                            {
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": " + percentAccuracy + "% \n"; 
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Partial Cover", LanguagesSupported.en, false) + " \n";
                            }
                            else
                            {
                                 tooltipString = tooltipString + _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": " + percentAccuracy + "% \n";
                            }

                            // Darkness is noted only when a CombatGridInfo object exists and
                            // reports night, no torch was found near the target, and the attacker
                            // lacks the "Night Vision" passive. The object is looked up by name
                            // twice on each such call.
                            if (GameObject.Find("CombatGridInfo") != null && GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>().isNight && !cachedNearbyTorch && 
                                !unit.hasPassive("Night Vision"))
                            {
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Darkness Penalty", LanguagesSupported.en, false) + " \n";
                            }
                        }
                    }



                    //This is all for Throwing Knives
                    if (unit != null && unit.isNPC != hoveredCharacter.isNPC && currentSkill == "Throwing Knife")
                    {
                        // Throwing Knife is tested outside the ranged block above. Its hit chance
                        // is recomputed on every call, and only its damage goes through the cache.
                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                        float chanceToHitF = CombatManager.Instance.Currentunit.GetChanceToHit(hoveredCharacter, currentSkill);

                        int percentAccuracy = (int)chanceToHitF;


                        int damageMin = 0;
                        int damageMax = 0;

                        // Same three-part key as the other previews. Because the skill name is
                        // part of it, values stored by a different skill are never read as knife
                        // damage.
                        if (currentSkill == cachedSkill && unit.currentTile == cachedStart && hoveredCharacter.currentTile == cachedEnd)
                        {
                            damageMin = cachedDamageMin;
                            damageMax = cachedDamageMax;
                        }
                        else
                        {
                            cachedStart = unit.currentTile;
                            cachedEnd = hoveredCharacter.currentTile;
                            cachedSkill = currentSkill;

                            // Damage comes from the unit's melee stats, with flanking forced off
                            // and the skill passed as "Throwing Knife". This branch leaves
                            // cachedWillFlank untouched.
                            float minDamageF = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, false, "Throwing Knife", -1);
                            float maxDamageF = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, false, "Throwing Knife", 1);

                            damageMin = (int)minDamageF;
                            damageMax = (int)maxDamageF;

                            cachedDamageMin = damageMin;
                            cachedDamageMax = damageMax;
                        }

                        tooltipString = tooltipString + _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + damageMin + "-" + damageMax + " \n";

                        List<GameObject> ignore = new List<GameObject>();
                        ignore.Add(unit.gameObject);
                        ignore.Add(hoveredCharacter.gameObject);

                        // Only a clear line of sight is tested here: no range limit, cover note or
                        // darkness line applies to the knife.
                        if (!CombatGridManager.instance.isLOSFree(unit.currentTile, hoveredCharacter.currentTile, ignore))
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": 0% \n"; 
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Full Cover", LanguagesSupported.en, false) + " \n";
                        }
                        else
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": " + percentAccuracy + "% \n";
                        }
                    }
                    //this is Melee Attack, Stun, Swipe, and Deft Strike
                    else if (unit != null && unit.isNPC != hoveredCharacter.isNPC && (currentSkill == "Melee Attack" || currentSkill == "Stun" || currentSkill == "Swipe" ||
                                currentSkill == "Deft Strike" || 
                                (currentSkill == "Acrobatic Strike" && !unit.InRangedMode) || currentSkill == "Rebuke" || currentSkill == "Feint"))
                    {
                        // Covers Melee Attack, Stun, Swipe, Deft Strike, Rebuke, Feint and,
                        // outside ranged mode, Acrobatic Strike, all using the unit's melee damage
                        // and accuracy.
                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                        bool willFlank = false;

                        int damageMin = 0;
                        int damageMax = 0;

                        if (currentSkill == cachedSkill && unit.currentTile == cachedStart && hoveredCharacter.currentTile == cachedEnd)
                        {
                            damageMin = cachedDamageMin;
                            damageMax = cachedDamageMax;
                            willFlank = cachedWillFlank;
                        }
                        else
                        {
                            cachedStart = unit.currentTile;
                            cachedEnd = hoveredCharacter.currentTile;
                            cachedSkill = currentSkill;

                            // The path is only needed on a key miss; on a hit, flanking comes from
                            // cachedWillFlank.
                            List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(unit.currentTile, hoveredCharacter.currentTile);

                            // Feint never flanks: isCharacterFlankedBy is still evaluated, but its
                            // result is ignored for Feint, so damage is computed with willFlank
                            // false and no flank line appears.
                            if (path.Count > 0 && hoveredCharacter.isCharacterFlankedBy(unit, path[path.Count - 2]) && currentSkill != "Feint")
                            {
                                willFlank = true;
                            }

                            float minDamageF = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, currentSkill, -1);
                            float maxDamageF = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, currentSkill, 1);

                            damageMin = (int)minDamageF;
                            damageMax = (int)maxDamageF;

                            cachedDamageMin = damageMin;
                            cachedDamageMax = damageMax;
                            cachedWillFlank = willFlank;
                        }

                        if (willFlank)
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Flanking Strike", LanguagesSupported.en, false) + "! \n";
                        }

                        tooltipString = tooltipString + _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + damageMin + "-" + damageMax + " \n";
                    }
                    //This is all for Charge
                    else if (unit != null && unit.isNPC != hoveredCharacter.isNPC && currentSkill == "Charge")
                    {
                        // Charge uses its own damage call that takes the path length into account;
                        // the flank test matches the melee branch.
                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                        int damageMin = 0;
                        int damageMax = 0;
                        bool willFlank = false;

                        if (currentSkill == cachedSkill && unit.currentTile == cachedStart && hoveredCharacter.currentTile == cachedEnd)
                        {
                            damageMin = cachedDamageMin;
                            damageMax = cachedDamageMax;
                            willFlank = cachedWillFlank;
                        }
                        else
                        {
                            cachedStart = unit.currentTile;
                            cachedEnd = hoveredCharacter.currentTile;
                            cachedSkill = currentSkill;

                            List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(unit.currentTile, hoveredCharacter.currentTile);

                            if (path.Count > 0 && hoveredCharacter.isCharacterFlankedBy(unit, path[path.Count - 2]))
                            {
                                willFlank = true;
                            }

                            if (path.Count > 0)
                            {
                                // The distance argument is path.Count - 2, so a path of 5 entries
                                // passes 3. These calls are assigned to the ints with no cast.
                                damageMin = hoveredCharacter.CalculateMeleeDamageCharge(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, path.Count - 2, -1);
                                damageMax = hoveredCharacter.CalculateMeleeDamageCharge(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, path.Count - 2, 1);
                            }
                            else
                            {
                                // With an empty path the preview falls back to plain "Melee
                                // Attack" damage with the same flank flag.
                                damageMin = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, "Melee Attack", -1);
                                damageMax = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, "Melee Attack", 1);
                            }

                            cachedDamageMin = damageMin;
                            cachedDamageMax = damageMax;
                            cachedWillFlank = willFlank;
                        }

                        if (willFlank)
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Flanking Strike", LanguagesSupported.en, false) + "! \n";
                        }
                        
                        tooltipString = tooltipString + _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + damageMin + "-" + damageMax + " \n";
                    }
                    //This is for Restore and Cure
                    else if (unit != null && unit.isNPC == hoveredCharacter.isNPC && (currentSkill == "Restore" || currentSkill == "Cure"))
                    {
                        // Same side only (isNPC equal). Healing is not cached: ClearCache runs
                        // first and the heal is recomputed on every call.
                        ClearCache();

                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                        int healMin = unit.CalculcateHealing(currentSkill, hoveredCharacter, -1);
                        int healMax = unit.CalculcateHealing(currentSkill, hoveredCharacter, +1);

                        // Focus is truncated to an int before clamping, so 42.7 counts as 42.
                        int currentFocus = (int)hoveredCharacter.focus;

                        // The preview shows how much endurance the heal can really add, with the
                        // total kept between 0 and 100. With focus 85 and a heal of 10 to 20, the
                        // totals are 95 and 100, so 10-15 is shown; with focus 95 both totals
                        // clamp to 100 and the single value 5 is shown.
                        int finalMin = Mathf.Clamp(healMin + currentFocus, 0, 100);
                        int finalMax = Mathf.Clamp(healMax + currentFocus, 0, 100);

                        int displayMin = finalMin - currentFocus;
                        int displayMax = finalMax - currentFocus;

                        // Equal ends collapse into one number instead of a range such as 5-5.
                        if (displayMin == displayMax)
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Heal", LanguagesSupported.en, false) + ": " + displayMin + " \n";
                        }
                        else
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Heal", LanguagesSupported.en, false) + ": " + displayMin + "-" + displayMax + " \n";
                        }
                    }
                    //This is for Taunt and Curse
                    else if (unit != null && unit.isNPC != hoveredCharacter.isNPC && (currentSkill == "Taunt" || currentSkill == "Curse" || currentSkill == "Hailstorm"))
                    {
                        // Taunt, Curse and Hailstorm, against the other side, show just the skill
                        // heading with no numbers.
                        ClearCache();

                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";
                    }
                    //This is for Logistics
                    else if (unit != null && unit.isNPC == hoveredCharacter.isNPC && currentSkill == "Logistics")
                    {
                        // Logistics on the unit's own side shows only the skill heading.
                        ClearCache();

                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";
                    }
                    else
                    {
                        // Skills matched by none of these branches add no further section here,
                        // and ClearCache is called.
                        ClearCache();
                    }
                }

                // Sent on every pass that reaches here; the string is rebuilt from scratch each
                // time.
                TooltipSystem.instance.DrawTooltipNRestartTime(tooltipString);
            }
            else if (TileIsHoveredOver() && !shouldDrawTooltip && !CombatManager.Instance.isExecuting)
            { 
                // Reached only when CharacterIsHoveredOver() was false just above, since the
                // portrait and executing tests are the same. The cache is cleared on every tile
                // hover.
                ClearCache();

                string tooltipString = string.Empty;

                //first, need to figure out if there is a dude
                soStrategyCharacter unit = CombatManager.Instance.Currentunit;
                string currentSkill = CombatManager.Instance.Currentskill;

                // GetFirstDeadCharacter(false) on the hovered tile supplies the Revive target;
                // null means no preview is shown.
                soStrategyCharacter potentialTarget = currenthoverctb.GetFirstDeadCharacter(false);

                //next, need to figure out if it is the revive skill
                if (unit != null && currentSkill == "Revive" && potentialTarget != null)
                {
                    tooltipString = tooltipString + "*" + potentialTarget.characterName + "* \n"; // shows the Character ID
                    tooltipString = tooltipString + _languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false) + ": " + potentialTarget.focus + " \n";

                    tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                    // Unlike Restore and Cure, the Revive heal is shown as computed, with no 0 to
                    // 100 clamp, and always as a min-max pair even when both ends are equal.
                    int healMin = unit.CalculcateHealing("Revive", potentialTarget, -1);
                    int healMax = unit.CalculcateHealing("Revive", potentialTarget, +1);

                    tooltipString = tooltipString + _languageHandler.ShowTranslation("Heal", LanguagesSupported.en, false) + ": " + healMin + "-" + healMax + " \n";

                    TooltipSystem.instance.DrawTooltipNRestartTime(tooltipString);
                }
                else
                {
                    // Any other tile hover sends an empty string, which replaces the tooltip shown
                    // before.
                    TooltipSystem.instance.DrawTooltipNRestartTime(string.Empty);
                }
            }
            else if (CombatPreparationManager.Instance.InPreparationPhase && CharacterIsHoveredOver() && !shouldDrawTooltip)
            {
                // For a hovered character this branch can run only after the first branch failed
                // with the same portrait test, which leaves CombatManager reporting isExecuting as
                // the remaining difference.
                soStrategyCharacter hoveredCharacter = (soStrategyCharacter)currenthoverprop;

                string tooltipString = string.Empty;

                ClearCache();

                // Barricades get no preparation tooltip, and DrawTooltipNRestartTime is not called
                // for them on this pass.
                if (hoveredCharacter.GetComponent<soBarricade>() == null)
                {
                    // Units with isNPC set are shown by translated class and then rank instead of
                    // a name; other units show their characterName.
                    if (hoveredCharacter.isNPC)
                    {
                        tooltipString = tooltipString + "*" + _languageHandler.ShowTranslation(hoveredCharacter.characterClass.ToString(), LanguagesSupported.en, false) + " " + _languageHandler.ShowTranslation(hoveredCharacter.rank.ToString(), LanguagesSupported.en, false) + "* \n";
                    }
                    else
                    {
                        tooltipString = tooltipString + "*" + hoveredCharacter.characterName + "* \n"; // shows the Character ID
                    }

                    tooltipString = tooltipString + _languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false) + ": " + hoveredCharacter.focus + " \n";

                    if (hoveredCharacter.attackOfOpportunityRemaining > 0)
                    {
                        tooltipString = tooltipString + _languageHandler.ShowTranslation("Attack of Opportunity", LanguagesSupported.en, false) + " \n";
                    }

                    TooltipSystem.instance.DrawTooltipNRestartTime(tooltipString);
                }
            }
            else
            {
                // No hover, a portrait hover, or an executing action with no preparation match:
                // the cache is cleared and an empty tooltip is sent.
                ClearCache();

                TooltipSystem.instance.DrawTooltipNRestartTime(string.Empty);
            }
        }
        else
        {
            // Reached in every mode other than Hotseat, which includes Networking once spawning is
            // done. From here the steps repeat the hotseat half, so a change to one half usually
            // has to be made in the other as well.
            if (_languageHandler == null)
            {
                _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();

                return;
            }

            // Same lazy lookup and early return as in the hotseat half; only the cursor uses this
            // local reference.
            CombatManager combatMan = CombatManager.Instance;
            
            // The executing test depends on the network role: a server reads
            // CombatManager.isExecuting, a client reads CombatStepManagerMulti.IsClientExecuting,
            // and on a machine that is neither, the condition is false. The tooltip checks below
            // still use CombatManager.Instance.isExecuting for both roles.
            if ((Network.isServer && combatMan.isExecuting) || (Network.isClient && CombatStepManagerMulti.Instance.IsClientExecuting))
            {
                if (currentCursorImage == rangedAttackCursor)
                    cursorAlignment = CursorAlignment.UpperLeft;

                if (currentCursorImage != defaultCursor)
                    currentCursorImage = defaultCursor;
            }
            else if (combatMan.Currentunit != null && CharacterIsHoveredOver())
            {
                //Show the cursor for the kind of attack that is going to be used
                soStrategyCharacter hoverUnit = currenthoverprop.GetComponent<soStrategyCharacter>();

                // As in hotseat, an attack cursor appears only over a unit from the other side.
                if (hoverUnit.isNPC != combatMan.Currentunit.isNPC)
                {
                    TargetType ttOfCurrentSkill = combatMan.GetTargetTypeForSkill(combatMan.Currentskill);

                    // Barricades and cannon tiles again get the melee cursor only for a plain
                    // "Melee Attack" outside ranged mode.
                    if ((hoverUnit.GetComponent<soBarricade>() != null) || (currenthoverctb.CannonVisitor != null))
                    {
                        if (!combatMan.Currentunit.InRangedMode && combatMan.Currentskill == "Melee Attack")
                        {
                            if (currentCursorImage != meleeAttackCursor)
                                currentCursorImage = meleeAttackCursor;

                            cursorAlignment = CursorAlignment.UpperLeft;
                        }
                        else
                        {
                            if (currentCursorImage != defaultCursor)
                                currentCursorImage = defaultCursor;

                            cursorAlignment = CursorAlignment.UpperLeft;
                        }
                    }
                    else if (ttOfCurrentSkill == TargetType.EnemyMelee)
                    {
                        if (currentCursorImage != meleeAttackCursor)
                            currentCursorImage = meleeAttackCursor;

                        cursorAlignment = CursorAlignment.UpperLeft;
                    }
                    else if (ttOfCurrentSkill == TargetType.EnemyRanged)
                    {
                        if (currentCursorImage != rangedAttackCursor)
                            currentCursorImage = rangedAttackCursor;

                        // Upper-right hotspot for ranged targets, which becomes (width - 3, 0)
                        // below.
                        cursorAlignment = CursorAlignment.UpperRight;
                    }
                    else
                    {
                        if (currentCursorImage != defaultCursor)
                            currentCursorImage = defaultCursor;

                        cursorAlignment = CursorAlignment.UpperLeft;
                    }
                }
                else
                {
                    if (currentCursorImage == rangedAttackCursor)
                        cursorAlignment = CursorAlignment.UpperLeft;

                    if (currentCursorImage != defaultCursor)
                        currentCursorImage = defaultCursor;
                }
            }
            else
            {
                // No current unit or nothing hovered: reset to the default cursor, dropping the
                // upper-right alignment only when leaving the ranged cursor.
                if (currentCursorImage == rangedAttackCursor)
                    cursorAlignment = CursorAlignment.UpperLeft;

                if (currentCursorImage != defaultCursor)
                    currentCursorImage = defaultCursor;
            }

            Vector3 mousePos = Input.mousePosition;

            Vector2 cursorSpot;

            // Same hotspot table as the hotseat half; a 64x64 texture gives (0, 32) for MiddleLeft
            // and (29, 61) for LowerMiddle.
            switch (cursorAlignment)
            {
                case CursorAlignment.UpperRight:
                    cursorSpot = new Vector2(currentCursorImage.width - 3, 0);
                    break;
                case CursorAlignment.LowerLeft:
                    cursorSpot = new Vector2(0, currentCursorImage.height - 3);
                    break;
                case CursorAlignment.LowerRight:
                    cursorSpot = new Vector2(currentCursorImage.width - 3, currentCursorImage.height - 3);
                    break;
                case CursorAlignment.UpperMiddle:
                    cursorSpot = new Vector2(currentCursorImage.width / 2 - 3, -3);
                    break;
                case CursorAlignment.LowerMiddle:
                    cursorSpot = new Vector2(currentCursorImage.width / 2 - 3, currentCursorImage.height - 3);
                    break;
                case CursorAlignment.MiddleLeft:
                    cursorSpot = new Vector2(0, currentCursorImage.height / 2);
                    break;
                case CursorAlignment.MiddleRight:
                    cursorSpot = new Vector2(currentCursorImage.width - 3, currentCursorImage.height / 2);
                    break;
                default:
                    cursorSpot = Vector2.zero;
                    break;
            }

            // Set on every call, as in hotseat.
            Cursor.SetCursor((Texture2D)currentCursorImage, cursorSpot, CursorMode.Auto);

            bool shouldDrawTooltip = BattleHUD.Instance.HoveringOverPortrait;

            // On a client this test reads CombatManager.Instance.isExecuting rather than
            // IsClientExecuting, so the cursor and the tooltip can follow different executing
            // signals.
            if (CharacterIsHoveredOver() && !shouldDrawTooltip && !CombatManager.Instance.isExecuting)
            {
                soStrategyCharacter hoveredCharacter = (soStrategyCharacter)currenthoverprop;

                string tooltipString = string.Empty;

                // Barricades and cannons: name and endurance, plus a melee damage preview for
                // "Melee Attack" only.
                if (hoveredCharacter.GetComponent<soBarricade>() != null || hoveredCharacter.GetComponent<soCannon>())
                {
                    tooltipString = tooltipString + "*" + hoveredCharacter.characterName + "* \n"; // shows the Character ID
                    tooltipString = tooltipString + _languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false) + ": " + hoveredCharacter.focus + " \n";

                    soStrategyCharacter unit = CombatManager.Instance.Currentunit;
                    string currentSkill = CombatManager.Instance.Currentskill;
                    if (unit != null && CombatManager.Instance.Currentskill == "Melee Attack")
                    {
                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                        int damageMin = 0;
                        int damageMax = 0;
                        bool willFlank = false;

                        // The cached fields are shared by both halves and by every skill branch,
                        // so the same key check decides whether stored damage and flank values are
                        // reused.
                        if (currentSkill == cachedSkill && unit.currentTile == cachedStart && hoveredCharacter.currentTile == cachedEnd)
                        {
                            damageMin = cachedDamageMin;
                            damageMax = cachedDamageMax;
                            willFlank = cachedWillFlank;
                        }
                        else
                        {
                            cachedStart = unit.currentTile;
                            cachedEnd = hoveredCharacter.currentTile;
                            cachedSkill = currentSkill;

                            // The path is computed only on a key miss; its next-to-last entry
                            // feeds the flank test.
                            List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(unit.currentTile, hoveredCharacter.currentTile);

                            if (path.Count > 0 && hoveredCharacter.isCharacterFlankedBy(unit, path[path.Count - 2]))
                            {
                                willFlank = true;

                            }

                            // The same pair of calls with -1 and 1 gives the two ends of the
                            // range; the results are truncated before caching.
                            float minDamageF = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, currentSkill, -1);
                            float maxDamageF = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, currentSkill, 1);

                            damageMin = (int)minDamageF;
                            damageMax = (int)maxDamageF;

                            cachedWillFlank = willFlank;
                            cachedDamageMin = damageMin;
                            cachedDamageMax = damageMax;
                        }

                        if (willFlank)
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Flanking Strike", LanguagesSupported.en, false) + "! \n";
                        }

                        tooltipString = tooltipString + _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + damageMin + "-" + damageMax + " \n";
                    }
                    else
                    {
                        // Other skills against a barricade or cannon add nothing and call
                        // ClearCache.
                        ClearCache();
                    }
                }
                else
                {
                    // Name first, then rank and class, endurance and any attacks of opportunity
                    // left, in the same order as in hotseat.
                    tooltipString = tooltipString + "*" + hoveredCharacter.characterName + "* \n"; // shows the Character ID

                    if (hoveredCharacter.rank == Rank.ManAtArms)
                    {
                        tooltipString = tooltipString + "*" + _languageHandler.ShowTranslation("ManAtArms", LanguagesSupported.en, false) + " " + _languageHandler.ShowTranslation(hoveredCharacter.characterClass.ToString(), LanguagesSupported.en, false) + "* \n";
                    }
                    else
                    {
                        tooltipString = tooltipString + "*" + _languageHandler.ShowTranslation(hoveredCharacter.rank.ToString(), LanguagesSupported.en, false) + " " + _languageHandler.ShowTranslation(hoveredCharacter.characterClass.ToString(), LanguagesSupported.en, false) + "* \n";
                    }

                    tooltipString = tooltipString + _languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false) + ": " + hoveredCharacter.focus + " \n";

                    if (hoveredCharacter.attackOfOpportunityRemaining > 0)
                    {
                        tooltipString = tooltipString + _languageHandler.ShowTranslation("Attack of Opportunity", LanguagesSupported.en, false) + "\n";
                    }

                    soStrategyCharacter unit = CombatManager.Instance.Currentunit;
                    string currentSkill = CombatManager.Instance.Currentskill;
                    // Ranged skills need a current unit on the other side; Acrobatic Strike joins
                    // them only in ranged mode.
                    if (unit != null && unit.isNPC != hoveredCharacter.isNPC)
                    {
                        //This is all for Ranged Attack and Aimed Shot
                        if (currentSkill == "Ranged Attack" || currentSkill == "Quick Shot" || currentSkill == "Aimed Shot" || currentSkill == "Poison Sting" || (currentSkill == "Acrobatic Strike" && unit.InRangedMode))
                        {
                            float chanceToHitF = 0;

                            tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                            // On a key match only the hit chance is read here; the range and torch
                            // flags come from their cached fields further down.
                            if (currentSkill == cachedSkill && unit.currentTile == cachedStart && hoveredCharacter.currentTile == cachedEnd)
                            {
                                chanceToHitF = cachedHitChance;
                            }
                            else
                            {
                                chanceToHitF = CombatManager.Instance.Currentunit.GetChanceToHit(hoveredCharacter, currentSkill);

                                cachedHitChance = chanceToHitF;

                                cachedStart = unit.currentTile;
                                cachedEnd = hoveredCharacter.currentTile;
                                cachedSkill = currentSkill;

                                //distance stuff
                                int hexDistance = CombatGridManager.instance.GetHexDistanceBetweenTiles(hoveredCharacter.currentTile, unit.currentTile);
                                
                                // Distances of 20 hexes or more are out of range, while 19 is
                                // still in range.
                                if (hexDistance >= 20)
                                {
                                    cachedWithinRange = false;
                                }
                                else
                                {
                                    cachedWithinRange = true;
                                }


                                //torch stuff
                                cachedNearbyTorch = false;

                                List<CombatTileBehaviour> partialPath = new List<CombatTileBehaviour>();

                                List<CombatTileBehaviour> fullPath = new List<CombatTileBehaviour>();
                                // Only the first out list is scanned for a TorchVisitor, stopping
                                // at the first one found.
                                CombatGridManager.instance.GetRawHexesWithinDistance(hoveredCharacter.currentTile, 3, 3, out partialPath, out fullPath);
                                for (int i = 0; i < partialPath.Count; i++)
                                {
                                    if (partialPath[i].TorchVisitor != null)
                                    {
                                        cachedNearbyTorch = true;
                                        break;
                                    }
                                }
                            }
                            
                            // Damage is recomputed on every call with the single-argument flank
                            // test, whether or not the key matched.
                            float minDamageF = hoveredCharacter.CalculateRangedDamage(unit.rangedDamage, unit.rangedAccuracy, unit, hoveredCharacter.isCharacterFlankedBy(unit), currentSkill, -1);
                            float maxDamageF = hoveredCharacter.CalculateRangedDamage(unit.rangedDamage, unit.rangedAccuracy, unit, hoveredCharacter.isCharacterFlankedBy(unit), currentSkill, 1);

                            int damageMin = (int)minDamageF;
                            int damageMax = (int)maxDamageF;

                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + damageMin + "-" + damageMax + " \n";
                            int percentAccuracy = (int)chanceToHitF;

                            List<GameObject> ignore = new List<GameObject>();
                            ignore.Add(unit.gameObject);
                            ignore.Add(hoveredCharacter.gameObject);

                            // Order of checks: range, then clear sight, then cover; the first two
                            // force 0%, while cover keeps the computed chance and adds a note.
                            if (!cachedWithinRange)
                            {
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": 0% \n"; 
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Out of Range", LanguagesSupported.en, false) + " \n";
                            }
                            else if (!CombatGridManager.instance.isLOSFree(unit.currentTile, hoveredCharacter.currentTile, ignore))
                            {
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": 0% \n"; 
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Full Cover", LanguagesSupported.en, false) + " \n"; 
                            }
                            else if (CombatGridManager.instance.isLOSBlockedByCover(unit.currentTile, hoveredCharacter.currentTile, ignore))
                            {
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": " + percentAccuracy + "% \n"; 
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Partial Cover", LanguagesSupported.en, false) + " \n";
                            }
                            else
                            {
                                 tooltipString = tooltipString + _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": " + percentAccuracy + "% \n";
                            }

                            // The darkness line needs night on a CombatGridInfo object, no torch
                            // near the target, and no "Night Vision" passive on the attacker.
                            if (GameObject.Find("CombatGridInfo") != null && GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>().isNight && !cachedNearbyTorch && 
                                !unit.hasPassive("Night Vision"))
                            {
                                tooltipString = tooltipString + _languageHandler.ShowTranslation("Darkness Penalty", LanguagesSupported.en, false) + " \n";
                            }
                        }
                    }



                    //This is all for Throwing Knives
                    if (unit != null && unit.isNPC != hoveredCharacter.isNPC && currentSkill == "Throwing Knife")
                    {
                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                        // The knife's hit chance is recomputed every call; only its damage is
                        // cached.
                        float chanceToHitF = CombatManager.Instance.Currentunit.GetChanceToHit(hoveredCharacter, currentSkill);

                        int percentAccuracy = (int)chanceToHitF;


                        int damageMin = 0;
                        int damageMax = 0;

                        if (currentSkill == cachedSkill && unit.currentTile == cachedStart && hoveredCharacter.currentTile == cachedEnd)
                        {
                            damageMin = cachedDamageMin;
                            damageMax = cachedDamageMax;
                        }
                        else
                        {
                            cachedStart = unit.currentTile;
                            cachedEnd = hoveredCharacter.currentTile;
                            cachedSkill = currentSkill;

                            // Melee stats with flanking forced off; cachedWillFlank is left as it
                            // was.
                            float minDamageF = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, false, "Throwing Knife", -1);
                            float maxDamageF = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, false, "Throwing Knife", 1);

                            damageMin = (int)minDamageF;
                            damageMax = (int)maxDamageF;

                            cachedDamageMin = damageMin;
                            cachedDamageMax = damageMax;
                        }

                        tooltipString = tooltipString + _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + damageMin + "-" + damageMax + " \n";

                        List<GameObject> ignore = new List<GameObject>();
                        ignore.Add(unit.gameObject);
                        ignore.Add(hoveredCharacter.gameObject);

                        // Only line of sight is tested for the knife; there is no range, cover or
                        // darkness note.
                        if (!CombatGridManager.instance.isLOSFree(unit.currentTile, hoveredCharacter.currentTile, ignore))
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": 0% \n"; 
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Full Cover", LanguagesSupported.en, false) + " \n";
                        }
                        else
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": " + percentAccuracy + "% \n";
                        }
                    }
                    //this is Melee Attack, Stun, Swipe, and Deft Strike
                    else if (unit != null && unit.isNPC != hoveredCharacter.isNPC && (currentSkill == "Melee Attack" || currentSkill == "Stun" || currentSkill == "Swipe" ||
                                currentSkill == "Deft Strike" || 
                                (currentSkill == "Acrobatic Strike" && !unit.InRangedMode) || currentSkill == "Rebuke" || currentSkill == "Feint"))
                    {
                        // Same melee skill set as in hotseat, with Acrobatic Strike included only
                        // outside ranged mode.
                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                        bool willFlank = false;

                        int damageMin = 0;
                        int damageMax = 0;

                        if (currentSkill == cachedSkill && unit.currentTile == cachedStart && hoveredCharacter.currentTile == cachedEnd)
                        {
                            damageMin = cachedDamageMin;
                            damageMax = cachedDamageMax;
                            willFlank = cachedWillFlank;
                        }
                        else
                        {
                            cachedStart = unit.currentTile;
                            cachedEnd = hoveredCharacter.currentTile;
                            cachedSkill = currentSkill;

                            List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(unit.currentTile, hoveredCharacter.currentTile);

                            // Feint ignores the flank result, so it is always computed with
                            // willFlank false.
                            if (path.Count > 0 && hoveredCharacter.isCharacterFlankedBy(unit, path[path.Count - 2]) && currentSkill != "Feint")
                            {
                                willFlank = true;
                            }

                            float minDamageF = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, currentSkill, -1);
                            float maxDamageF = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, currentSkill, 1);

                            damageMin = (int)minDamageF;
                            damageMax = (int)maxDamageF;

                            cachedDamageMin = damageMin;
                            cachedDamageMax = damageMax;
                            cachedWillFlank = willFlank;
                        }

                        if (willFlank)
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Flanking Strike", LanguagesSupported.en, false) + "! \n";
                        }

                        tooltipString = tooltipString + _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + damageMin + "-" + damageMax + " \n";
                    }
                    //This is all for Charge
                    else if (unit != null && unit.isNPC != hoveredCharacter.isNPC && currentSkill == "Charge")
                    {
                        // Charge preview: the flank test matches the melee branch, and damage
                        // depends on the path length.
                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                        int damageMin = 0;
                        int damageMax = 0;
                        bool willFlank = false;

                        if (currentSkill == cachedSkill && unit.currentTile == cachedStart && hoveredCharacter.currentTile == cachedEnd)
                        {
                            damageMin = cachedDamageMin;
                            damageMax = cachedDamageMax;
                            willFlank = cachedWillFlank;
                        }
                        else
                        {
                            cachedStart = unit.currentTile;
                            cachedEnd = hoveredCharacter.currentTile;
                            cachedSkill = currentSkill;

                            List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(unit.currentTile, hoveredCharacter.currentTile);

                            if (path.Count > 0 && hoveredCharacter.isCharacterFlankedBy(unit, path[path.Count - 2]))
                            {
                                willFlank = true;
                            }

                            if (path.Count > 0)
                            {
                                // A path of 6 entries passes 4 as the distance argument.
                                damageMin = hoveredCharacter.CalculateMeleeDamageCharge(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, path.Count - 2, -1);
                                damageMax = hoveredCharacter.CalculateMeleeDamageCharge(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, path.Count - 2, 1);
                            }
                            else
                            {
                                // An empty path falls back to plain "Melee Attack" damage.
                                damageMin = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, "Melee Attack", -1);
                                damageMax = hoveredCharacter.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, willFlank, "Melee Attack", 1);
                            }

                            cachedDamageMin = damageMin;
                            cachedDamageMax = damageMax;
                            cachedWillFlank = willFlank;
                        }

                        if (willFlank)
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Flanking Strike", LanguagesSupported.en, false) + "! \n";
                        }
                        
                        tooltipString = tooltipString + _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + damageMin + "-" + damageMax + " \n";
                    }
                    //This is for Restore and Cure
                    else if (unit != null && unit.isNPC == hoveredCharacter.isNPC && (currentSkill == "Restore" || currentSkill == "Cure"))
                    {
                        // Healing is never cached; ClearCache runs first and the heal is
                        // recomputed every call.
                        ClearCache();

                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                        int healMin = unit.CalculcateHealing(currentSkill, hoveredCharacter, -1);
                        int healMax = unit.CalculcateHealing(currentSkill, hoveredCharacter, +1);

                        int currentFocus = (int)hoveredCharacter.focus;

                        // The total is clamped to 0..100 and the focus is subtracted again: focus
                        // 90 with a heal of 5 to 15 shows 5-10.
                        int finalMin = Mathf.Clamp(healMin + currentFocus, 0, 100);
                        int finalMax = Mathf.Clamp(healMax + currentFocus, 0, 100);

                        int displayMin = finalMin - currentFocus;
                        int displayMax = finalMax - currentFocus;

                        // Equal ends are shown as a single number.
                        if (displayMin == displayMax)
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Heal", LanguagesSupported.en, false) + ": " + displayMin + " \n";
                        }
                        else
                        {
                            tooltipString = tooltipString + _languageHandler.ShowTranslation("Heal", LanguagesSupported.en, false) + ": " + displayMin + "-" + displayMax + " \n";
                        }
                    }
                    //This is for Taunt and Curse
                    else if (unit != null && unit.isNPC != hoveredCharacter.isNPC && (currentSkill == "Taunt" || currentSkill == "Curse" || currentSkill == "Hailstorm"))
                    {
                        // Taunt, Curse and Hailstorm show only the skill heading.
                        ClearCache();

                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";
                    }
                    //This is for Logistics
                    else if (unit != null && unit.isNPC == hoveredCharacter.isNPC && currentSkill == "Logistics")
                    {
                        // Logistics on the unit's own side shows only the heading.
                        ClearCache();

                        tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";
                    }
                    else
                    {
                        // Unmatched skills add nothing more and call ClearCache.
                        ClearCache();
                    }
                }

                // The rebuilt string replaces the tooltip on every pass that reaches here.
                TooltipSystem.instance.DrawTooltipNRestartTime(tooltipString);
            }
            else if (TileIsHoveredOver() && !shouldDrawTooltip && !CombatManager.Instance.isExecuting)
            { 
                // Tile hover, reached only when no character was reported hovered above; the cache
                // is cleared first.
                ClearCache();

                string tooltipString = string.Empty;

                //first, need to figure out if there is a dude
                soStrategyCharacter unit = CombatManager.Instance.Currentunit;
                string currentSkill = CombatManager.Instance.Currentskill;

                // The first dead character on the hovered tile is the only Revive target
                // considered.
                soStrategyCharacter potentialTarget = currenthoverctb.GetFirstDeadCharacter(false);

                //next, need to figure out if it is the revive skill
                if (unit != null && currentSkill == "Revive" && potentialTarget != null)
                {
                    tooltipString = tooltipString + "*" + potentialTarget.characterName + "* \n"; // shows the Character ID
                    tooltipString = tooltipString + _languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false) + ": " + potentialTarget.focus + " \n";

                    tooltipString = tooltipString + "\n *" + _languageHandler.ShowTranslation(currentSkill, LanguagesSupported.en, false) + "* \n";

                    // Shown without clamping and always as a min-max pair.
                    int healMin = unit.CalculcateHealing("Revive", potentialTarget, -1);
                    int healMax = unit.CalculcateHealing("Revive", potentialTarget, +1);

                    tooltipString = tooltipString + _languageHandler.ShowTranslation("Heal", LanguagesSupported.en, false) + ": " + healMin + "-" + healMax + " \n";

                    TooltipSystem.instance.DrawTooltipNRestartTime(tooltipString);
                }
                else
                {
                    // Any tile hover other than a valid Revive sends an empty tooltip.
                    TooltipSystem.instance.DrawTooltipNRestartTime(string.Empty);
                }
            }
            else if (CombatPreparationManager.Instance.InPreparationPhase && CharacterIsHoveredOver() && !shouldDrawTooltip)
            {
                // Preparation-phase tooltip for a hovered character, reached once the first branch
                // has failed with the same portrait test.
                soStrategyCharacter hoveredCharacter = (soStrategyCharacter)currenthoverprop;

                string tooltipString = string.Empty;

                ClearCache();

                // No tooltip is sent for a barricade on this pass.
                if (hoveredCharacter.GetComponent<soBarricade>() == null)
                {
                    // Units with isNPC set show class then rank; other units show their name.
                    if (hoveredCharacter.isNPC)
                    {
                        tooltipString = tooltipString + "*" + _languageHandler.ShowTranslation(hoveredCharacter.characterClass.ToString(), LanguagesSupported.en, false) + " " + _languageHandler.ShowTranslation(hoveredCharacter.rank.ToString(), LanguagesSupported.en, false) + "* \n";
                    }
                    else
                    {
                        tooltipString = tooltipString + "*" + hoveredCharacter.characterName + "* \n"; // shows the Character ID
                    }

                    tooltipString = tooltipString + _languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false) + ": " + hoveredCharacter.focus + " \n";

                    if (hoveredCharacter.attackOfOpportunityRemaining > 0)
                    {
                        tooltipString = tooltipString + _languageHandler.ShowTranslation("Attack of Opportunity", LanguagesSupported.en, false) + " \n";
                    }

                    TooltipSystem.instance.DrawTooltipNRestartTime(tooltipString);
                }
            }
            else
            {
                // Anything else, including a portrait hover, clears the cache and sends an empty
                // tooltip.
                ClearCache();

                TooltipSystem.instance.DrawTooltipNRestartTime(string.Empty);
            }
        }
    }
}
