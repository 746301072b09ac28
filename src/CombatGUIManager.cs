/*
 * Drives the combat mouse cursor and hover tooltips. MarkHover and ExitHover store or clear the
 * hovered tile and prop and ask the grid to redraw. Update times how long a character stays
 * hovered. OnGUI reads that hover state on each GUI event, picks a cursor image and hotspot, and
 * builds a tooltip string from the acting unit, its selected skill and the hovered target. Damage
 * ranges, hit chance, range and torch results are kept in cached fields keyed by skill, attacker
 * tile and target tile, so frames over the same target skip recomputation; ClearCache resets them
 * when a branch shows no cached figures.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatGUIManager : MonoBehaviour
{
	/// <summary>
	/// Backing field for Instance, filled on first access.
	/// </summary>
	protected static CombatGUIManager instance;
	/// <summary>
	/// Tile and prop under the mouse. MarkHover sets them and ExitHover clears them; Update and
	/// OnGUI read them to drive the timer, cursor and tooltip.
	/// </summary>
	public CombatTileBehaviour currenthoverctb;
	public GameProp currenthoverprop;
	
	public Texture defaultCursor;
	public Texture meleeAttackCursor;
	public Texture rangedAttackCursor;
	/// <summary>
	/// Texture last chosen by OnGUI. It is compared with the cursor textures so that leaving the
	/// ranged cursor can reset the alignment that cursor forced.
	/// </summary>
	protected Texture currentCursorImage;

	public GameObject projectile;
	/// <summary>
	/// Cached tooltip figures. They are reused only while cachedSkill, cachedStart and cachedEnd
	/// equal the current skill, the acting unit's tile and the target's tile. Each preview branch
	/// checks all three before reading them.
	/// </summary>
	protected float cachedHitChance;
	protected string cachedSkill;
	protected CombatTileBehaviour cachedStart;
	protected CombatTileBehaviour cachedEnd;
	/// <summary>
	/// True when the target was fewer than 20 hexes away at the last ranged calculation.
	/// </summary>
	protected bool cachedWithinRange;
	protected int cachedDamageMin;
	protected int cachedDamageMax;
	/// <summary>
	/// Set when any hex within distance 3 of the target holds a torch; it decides whether the night
	/// darkness line is shown.
	/// </summary>
	protected bool cachedNearbyTorch;
	protected bool cachedWillFlank;
	/// <summary>
	/// Corner used as the cursor hotspot. Other code can set it through the write-only
	/// CursorAlignment property, and OnGUI keeps any value it does not replace itself.
	/// </summary>
	protected CursorAlignment cursorAlignment;

	/// <summary>
	/// Seconds the current character has been hovered. Only ExitHover resets it to zero.
	/// </summary>
	protected float unitHoverTime = 0f;
	/// <summary>
	/// While true, MarkHover ignores new hovers; Update sets it back to false at the end of the
	/// frame.
	/// </summary>
	protected bool exitThisFrame;
	/// <summary>
	/// Loaded on the first OnGUI call from the OptionsMenu object.
	/// </summary>
	protected LanguageHandler _languageHandler;

	/// <summary>
	/// Looks the manager up on first use, preferring an object named _GUIMulti and falling back to
	/// _GUI. The result stays in the static field until Unity's null check reports it gone, for
	/// example after the object is destroyed.
	/// </summary>
	public static CombatGUIManager Instance
	{
		get
		{
			if(instance == null)
            {
                // On this path Find runs twice; the first call only tests whether the object
                // exists.
                if(GameObject.Find("_GUIMulti") != null)
                {
				    instance = GameObject.Find("_GUIMulti").GetComponent<CombatGUIManager>();
                }
                else
                {
                    instance = GameObject.Find("_GUI").GetComponent<CombatGUIManager>();
                }
			}
			return instance;
		}
	}

	/// <summary>
	/// Write-only. The value takes effect the next time OnGUI calls Cursor.SetCursor on the
	/// player's turn.
	/// </summary>
	public CursorAlignment CursorAlignment
	{
        set { cursorAlignment = value; }
	}

	/// <summary>
	/// Read-only view of the hover timer that Update advances.
	/// </summary>
	public float UnitHoverTime
	{
        get { return unitHoverTime; }
	}
	
	/****Methods****/

	protected void Awake()
	{
		// Starts with nothing hovered, so CharacterIsHoveredOver and TileIsHoveredOver return
		// false until MarkHover accepts a hover.
		currenthoverctb = null;
		currenthoverprop = null;
		exitThisFrame = false;
	}

	void Start ()
	{
		// A null texture restores the system default cursor until OnGUI sets one.
		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
	}

	void Update () 
	{	
		// The timer runs only while a character that is neither a barricade nor a cannon is
		// hovered. CharacterIsHoveredOver is evaluated first, so currenthoverprop is non-null
		// before the component checks run.
		if( CharacterIsHoveredOver() && currenthoverprop.GetComponent<soBarricade>() == null &&  currenthoverprop.GetComponent<soCannon>() == null)
        {
            // Redraws the hexes once, on the frame the timer crosses 0.5 seconds. Example: at 0.45
            // with a 0.1 frame, 0.45 < 0.5 and 0.55 >= 0.5, so the grid is redrawn; the next frame
            // starts at 0.55 and only adds time.
            if(unitHoverTime < .5f && unitHoverTime + Time.deltaTime >= .5f) //Hasn't timer yet, but will this frame
            {
                unitHoverTime += Time.deltaTime;
                CombatGridManager.instance.RedrawHexes();
            }
            else
            {
                unitHoverTime += Time.deltaTime;
            }
        }

		// Reset after hover handling, so MarkHover can accept a hover again from the next frame.
		if(exitThisFrame)
        {
            exitThisFrame = false;
        }
	}

	protected virtual void OnGUI()
	{
        // The first OnGUI call only loads the language handler and returns, so the cursor and
        // tooltip are left unchanged on that call.
        if(_languageHandler == null)
        {
            _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
            _languageHandler.LoadLanguage();
            return;
        }

        CombatManager combatmanager = CombatManager.Instance;
        //If the user is holding right mouse button, dont update the cursor 
		if(Input.GetMouseButton(1))
		{
		}

        //The enemy's turn is CPU controlled. So the cursor should just be the default cursor and things which it would not normally happen should not occur.
		else if(combatmanager.CurrentTurn == Turn.Enemy)
		{
            // On the enemy turn the image is switched to default only when it differs, so
            // SetCursor is not called on every GUI event.
            MouseManager.SetLockCursor(false);
			if(currentCursorImage != defaultCursor)
			{
				currentCursorImage = defaultCursor;
				Cursor.SetCursor((Texture2D)currentCursorImage, Vector2.zero, CursorMode.Auto);
			}
		}

		else
		{
            // On the player's turn this branch always reaches the SetCursor call below, so the
            // cursor is reapplied on every GUI event.
            MouseManager.SetLockCursor(false);
            // While an action executes, the image is reset here. Leaving the ranged cursor drops
            // its upper-right alignment; other alignments, such as those the camera sets for its
            // edge-pan arrows, are kept.
            if (combatmanager.isExecuting)
            {
                if (currentCursorImage == rangedAttackCursor)
                {
                    cursorAlignment = CursorAlignment.UpperLeft;
                }
                if (currentCursorImage != defaultCursor)
                {
                    currentCursorImage = defaultCursor;
                }
            }
			else if(combatmanager.Currentunit != null && CharacterIsHoveredOver())
			{
                // CharacterIsHoveredOver has just confirmed this component exists, so hoveredOver
                // is non-null here.
                soStrategyCharacter hoveredOver = currenthoverprop.GetComponent<soStrategyCharacter>();
				// Attack cursors appear only when the hovered character and the acting unit differ
				// in isNPC, meaning they are on opposite sides.
				if(hoveredOver.isNPC != combatmanager.Currentunit.isNPC)
				{
                    TargetType temptt = combatmanager.GetTargetTypeForSkill(combatmanager.Currentskill);
					// Barricades and tiles holding a cannon ignore the skill's target type. They
					// get the melee cursor only for a Melee Attack made outside ranged mode, and
					// the default cursor for anything else.
					if(hoveredOver.GetComponent<soBarricade>() != null || currenthoverctb.CannonVisitor != null)
					{
						if(combatmanager.Currentunit.InRangedMode == false && combatmanager.Currentskill == "Melee Attack")
						{
							if(currentCursorImage != meleeAttackCursor)
							{
								currentCursorImage = meleeAttackCursor;
							}
                            cursorAlignment = CursorAlignment.UpperLeft;
						}
						else
						{
							if(currentCursorImage != defaultCursor)
							{
								currentCursorImage = defaultCursor;
							}
                            cursorAlignment = CursorAlignment.UpperLeft;
						}
					}
					else if(temptt == TargetType.EnemyMelee)
					{
						if(currentCursorImage != meleeAttackCursor)
						{
							currentCursorImage = meleeAttackCursor;
						}
                        cursorAlignment = CursorAlignment.UpperLeft;
					}
					else if(temptt == TargetType.EnemyRanged)
					{
						// The ranged cursor is anchored at its upper right, so the switch below
						// offsets the hotspot by the texture width.
						if(currentCursorImage != rangedAttackCursor)
						{
							currentCursorImage = rangedAttackCursor;
						}
                        cursorAlignment = CursorAlignment.UpperRight;
					}
					else
					{
						if(currentCursorImage != defaultCursor)
						{
							currentCursorImage = defaultCursor;
						}
                        cursorAlignment = CursorAlignment.UpperLeft;
					}
				}
				else
				{
					// Friendly or same-side hover: leaving the ranged cursor drops its upper-right
					// alignment, and any other alignment is kept.
					if(currentCursorImage == rangedAttackCursor)
					{
						cursorAlignment = CursorAlignment.UpperLeft;
					}
					if(currentCursorImage != defaultCursor)
					{
						currentCursorImage = defaultCursor;
					}
				}
			}
			else
			{
				// With no unit acting or no character hovered, the same reset applies as for a
				// same-side hover.
				if(currentCursorImage == rangedAttackCursor)
				{
					cursorAlignment = CursorAlignment.UpperLeft;
				}
				if(currentCursorImage != defaultCursor)
				{
					currentCursorImage = defaultCursor;
				}
			}

            Vector3 cursorPos = Input.mousePosition;
            Vector2 cursorOffset = Vector2.zero;

            // Converts the alignment into a hotspot in texture pixels, measured from the top-left
            // corner. Example for a 32x32 texture: UpperRight gives (29, 0), LowerRight gives (29,
            // 29), MiddleLeft gives (0, 16) and UpperMiddle gives (13, -3). UpperLeft and any
            // unlisted value fall to (0, 0).
            switch (cursorAlignment)
            {
                case CursorAlignment.UpperRight:
                    cursorOffset= new Vector2(currentCursorImage.width-3, 0);
                    break;
                case CursorAlignment.LowerLeft:
                    cursorOffset= new Vector2(0, currentCursorImage.height-3);
                    break;
                case CursorAlignment.LowerRight:
                    cursorOffset= new Vector2(currentCursorImage.width-3, currentCursorImage.height-3);
                    break;
                case CursorAlignment.UpperMiddle:
                    cursorOffset= new Vector2(currentCursorImage.width/2-3, -3);
                    break;
                case CursorAlignment.LowerMiddle:
                    cursorOffset= new Vector2(currentCursorImage.width/2-3, currentCursorImage.height-3);
                    break;
                case CursorAlignment.MiddleLeft:
                    cursorOffset= new Vector2(0, currentCursorImage.height/2);
                    break;
                case CursorAlignment.MiddleRight:
                    cursorOffset= new Vector2(currentCursorImage.width-3, currentCursorImage.height/2);
                    break;
                default:
                    cursorOffset= Vector2.zero;
                    break;
            }

            Cursor.SetCursor((Texture2D)currentCursorImage, cursorOffset, CursorMode.Auto );

            // While the mouse is over a HUD portrait, none of the hover tooltips below are built,
            // and the final branch draws an empty one.
            bool hoveringOverPort = BattleHUD.Instance.HoveringOverPortrait;
            // Tooltip cases are tried in order: a hovered character, then a hovered tile, then a
            // character during the preparation phase, and otherwise an empty tooltip. The first
            // two are skipped while an action is executing.
            if(CharacterIsHoveredOver() && !hoveringOverPort && !CombatManager.Instance.isExecuting)
            {
                // From here on currenthoverprop is treated as the character itself.
                soStrategyCharacter soc = (soStrategyCharacter)currenthoverprop;
                string Tooltip = string.Empty;
                // Barricades and cannons show only their name and endurance, plus a damage range
                // for a Melee Attack; any other skill clears the cache.
                if(soc.GetComponent<soBarricade>() != null || soc.GetComponent<soCannon>())
                {
                    Tooltip += "*" + soc.characterName + "* \n";
                    Tooltip += _languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false) + ": " + soc.focus + " \n";
						
                    soStrategyCharacter combo_character_hover = CombatManager.Instance.Currentunit;
                    string combo_skill_hover = CombatManager.Instance.Currentskill;
                    if(combo_character_hover != null && CombatManager.Instance.Currentskill == "Melee Attack")
                    {
                        Tooltip += "\n *" + _languageHandler.ShowTranslation(combo_skill_hover, LanguagesSupported.en, false) + "* \n";
                        int dmgmin = 0;
                        int dmgMax = 0;
                        bool willflank = false;

                        // Reuses the cached range only when skill, attacker tile and target tile
                        // all match the last calculation. Moving either unit or switching skill
                        // recomputes it.
                        if(combo_skill_hover == cachedSkill && combo_character_hover.currentTile == cachedStart && soc.currentTile == cachedEnd)
                        {
                            dmgmin = cachedDamageMin;
                            dmgMax = cachedDamageMax;
                            willflank = cachedWillFlank;
                        }
                        else
                        {
                            cachedStart = combo_character_hover.currentTile;
                            cachedEnd = soc.currentTile;
                            cachedSkill = combo_skill_hover;
							
                            // Flanking is tested against the path's second-to-last entry.
                            List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(combo_character_hover.currentTile, soc.currentTile);
							if (path.Count > 0 && soc.isCharacterFlankedBy(combo_character_hover, path[path.Count - 2]) == true)
							{
								willflank = true;
							}
                            // The two calls differ only in the last argument: -1 for the value
                            // stored as the minimum and 1 for the maximum. The floats are
                            // truncated, so 7.9 displays as 7.
                            float dmgminf = soc.CalculateMeleeDamage(combo_character_hover.meleeDamage, combo_character_hover.meleeAccuracy, combo_character_hover, willflank, combo_skill_hover, -1);
                            float dmgMaxf = soc.CalculateMeleeDamage(combo_character_hover.meleeDamage, combo_character_hover.meleeAccuracy, combo_character_hover, willflank, combo_skill_hover, 1);

                            dmgmin = (int)dmgminf;
                            dmgMax = (int)dmgMaxf;


                            // Stored together with the key fields above, so the next frame over
                            // the same target takes the cached branch.
                            cachedWillFlank = willflank;
                            cachedDamageMin = dmgmin;
                            cachedDamageMax = dmgMax;
                        }
							
                        if(willflank)
                        {
                            Tooltip += _languageHandler.ShowTranslation("Flanking Strike", LanguagesSupported.en, false) + "! \n";
                        }
                        Tooltip += _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + dmgmin + "-" + dmgMax + " \n";
                    }
                    else{ClearCache();}
                }
                else
                {
                    Tooltip += "*"+ soc.characterName +"* \n";
                    // Men-at-arms show a fixed translated title in place of their rank name;
                    // everyone else shows rank and class.
                    if(soc.rank == Rank.ManAtArms)
                    {
                        Tooltip += "*"+ _languageHandler.ShowTranslation("ManAtArms", LanguagesSupported.en, false) + " "+ _languageHandler.ShowTranslation(soc.characterClass.ToString(), LanguagesSupported.en, false) + "* \n";
                    }
                    else
                    {
                        Tooltip += "*"+ _languageHandler.ShowTranslation(soc.rank.ToString(), LanguagesSupported.en, false) + " "+ _languageHandler.ShowTranslation(soc.characterClass.ToString(), LanguagesSupported.en, false) + "* \n";
                    }
                    Tooltip += _languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false) + ": " + soc.focus + " \n";
					
					if (soc.attackOfOpportunityRemaining > 0)
					{
						Tooltip += _languageHandler.ShowTranslation("Attack of Opportunity", LanguagesSupported.en, false) + "\n";
                    }

                    soStrategyCharacter combo_character_hover = CombatManager.Instance.Currentunit;
                    string combo_skill_hover = CombatManager.Instance.Currentskill;
                    // Skill previews appear only when the acting unit and the hovered character
                    // are on opposite sides.
                    if(combo_character_hover != null && combo_character_hover.isNPC != soc.isNPC)
                    {
                        // Acrobatic Strike counts as ranged only while the acting unit is in
                        // ranged mode; otherwise it falls into the melee list further down.
                        if (combo_skill_hover == "Ranged Attack" || combo_skill_hover == "Quick Shot" || combo_skill_hover == "Aimed Shot" ||
                            combo_skill_hover == "Poison Sting" || (combo_skill_hover == "Acrobatic Strike" && combo_character_hover.InRangedMode))
                        {
                            float hitchance = 0;
                            Tooltip += "\n *" + _languageHandler.ShowTranslation(combo_skill_hover, LanguagesSupported.en, false) + "* \n";

                            // This cache holds hit chance, range and the torch flag. The damage
                            // lines below are recomputed on every call.
                            if(combo_skill_hover == cachedSkill && combo_character_hover.currentTile == cachedStart && soc.currentTile == cachedEnd)
                            {
                                hitchance = cachedHitChance;
                            }
                            else
                            {
                            hitchance = CombatManager.Instance.Currentunit.GetChanceToHit(soc, combo_skill_hover);
                            cachedHitChance = hitchance;
                            cachedStart = combo_character_hover.currentTile;
                            cachedEnd = soc.currentTile;
                            cachedSkill = combo_skill_hover;

                            int dist = CombatGridManager.instance.GetHexDistanceBetweenTiles(soc.currentTile, combo_character_hover.currentTile);
                            // Targets 20 or more hexes away are out of range; a distance of 19
                            // still counts as in range.
                            if(dist >= 20)
                            {
                            cachedWithinRange = false;
                            }
                            else
                            {
                            cachedWithinRange = true;
                            }
                            cachedNearbyTorch = false;
                            List<CombatTileBehaviour> displayRawHex = new List<CombatTileBehaviour>();
                            List<CombatTileBehaviour> displayRawRange = new List<CombatTileBehaviour>();
                            // Collects hexes within distance 3 of the target. Any torch among them
                            // suppresses the darkness line at night.
                            CombatGridManager.instance.GetRawHexesWithinDistance(soc.currentTile, 3, 3, out displayRawHex, out displayRawRange);
                            for(int i = 0; i < displayRawHex.Count;++i)
                            {
                                if(displayRawHex[i].TorchVisitor != null)
                                {
                                    cachedNearbyTorch = true;
                                    break;
                                }
                            }
                            }


                            // Flanking here is checked from the attacker's current position, not
                            // from a path tile as in melee.
                            float dmgminf = soc.CalculateRangedDamage(combo_character_hover.rangedDamage, combo_character_hover.rangedAccuracy, combo_character_hover, soc.isCharacterFlankedBy(combo_character_hover), combo_skill_hover, -1);
                            float dmgMaxf = soc.CalculateRangedDamage(combo_character_hover.rangedDamage, combo_character_hover.rangedAccuracy, combo_character_hover, soc.isCharacterFlankedBy(combo_character_hover), combo_skill_hover, 1);

                            int dmgmin = (int)dmgminf;
                            int dmgMax = (int)dmgMaxf;
                            Tooltip += _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + dmgmin + "-" + dmgMax + " \n";


                            // Hit chance is truncated for display, so 64.9 shows as 64%.
                            int HC = (int) hitchance;

                            // Both units are excluded from the line-of-sight tests so they do not
                            // block their own shot.
                            List<GameObject> los_ignore = new List<GameObject>();
                            los_ignore.Add(combo_character_hover.gameObject);
                            los_ignore.Add(soc.gameObject);
                            // Checked in order: out of range, then no clear line of sight, then
                            // partial cover. The first two display 0%, and partial cover still
                            // shows the computed chance.
                            if(cachedWithinRange == false)
                            {
                                Tooltip += _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": 0% \n";
                                Tooltip += _languageHandler.ShowTranslation("Out of Range", LanguagesSupported.en, false) + " \n";
                            }
                            else if(CombatGridManager.instance.isLOSFree(combo_character_hover.currentTile, soc.currentTile, los_ignore) == false)
                            {
                                Tooltip += _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": 0% \n";
                                Tooltip += _languageHandler.ShowTranslation("Full Cover", LanguagesSupported.en, false) + " \n";
                            }
                            else if(CombatGridManager.instance.isLOSBlockedByCover(combo_character_hover.currentTile, soc.currentTile, los_ignore) == true)
                            {
                                Tooltip += _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": " + HC + "% \n";
                                Tooltip += _languageHandler.ShowTranslation("Partial Cover", LanguagesSupported.en, false) + " \n";
                            }
                            else
                            {
                                Tooltip += _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": " + HC + "% \n";
                            }

                            if(GameObject.Find("CombatGridInfo") != null)
                            {
                                // The darkness line appears only at night, with no torch near the
                                // target, and when the acting unit lacks the Night Vision passive.
                                if(GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>().isNight == true && cachedNearbyTorch == false)
                                {
                                    if(combo_character_hover.hasPassive("Night Vision") == false)
                                    {
                                    Tooltip += _languageHandler.ShowTranslation("Darkness Penalty", LanguagesSupported.en, false) + " \n";
                                    }
                                }
                            }
                        }
                    }

                    // Throwing Knife is handled on its own. The else below belongs to this if, so
                    // the melee, Charge and support cases run whenever the skill is anything other
                    // than Throwing Knife.
                    if(combo_character_hover != null && combo_character_hover.isNPC != soc.isNPC && combo_skill_hover == "Throwing Knife")
                    {
                        Tooltip += "\n *" + _languageHandler.ShowTranslation(combo_skill_hover, LanguagesSupported.en, false) + "* \n";
                        // Hit chance is recomputed on every call; only the damage range uses the
                        // cache.
                        float hitchance = CombatManager.Instance.Currentunit.GetChanceToHit(soc, combo_skill_hover);
                        int hitchance_tooltip = (int)hitchance;

                        int dmgmin = 0;
                        int dmgMax = 0;
						
						if(combo_skill_hover == cachedSkill && combo_character_hover.currentTile == cachedStart && soc.currentTile == cachedEnd)
						{
                            dmgmin = cachedDamageMin;
                            dmgMax = cachedDamageMax;
						}
						else
						{
                            cachedStart = combo_character_hover.currentTile;
                            cachedEnd = soc.currentTile;
                            cachedSkill = combo_skill_hover;
                            // Damage uses the melee formula with flanking forced off and the skill
                            // name fixed.
                            float dmgminf = soc.CalculateMeleeDamage(combo_character_hover.meleeDamage, combo_character_hover.meleeAccuracy, combo_character_hover, false, "Throwing Knife", -1);
                            float dmgMaxf = soc.CalculateMeleeDamage(combo_character_hover.meleeDamage, combo_character_hover.meleeAccuracy, combo_character_hover, false, "Throwing Knife", 1);

                            dmgmin = (int)dmgminf;
                            dmgMax = (int)dmgMaxf;
                            cachedDamageMin = dmgmin;
                            cachedDamageMax = dmgMax;
						}
						
                        Tooltip += _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + dmgmin + "-" + dmgMax + " \n";

                        List<GameObject> los_ignore = new List<GameObject>();
                        los_ignore.Add(combo_character_hover.gameObject);
                        los_ignore.Add(soc.gameObject);
                        // Only full line of sight is tested here; there is no range or
                        // partial-cover check.
                        if(CombatGridManager.instance.isLOSFree(combo_character_hover.currentTile, soc.currentTile, los_ignore) == false)
                        {
                            Tooltip += _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": 0% \n";
                            Tooltip += _languageHandler.ShowTranslation("Full Cover", LanguagesSupported.en, false) + " \n";
                        }
                        else
                        {
                            Tooltip += _languageHandler.ShowTranslation("Accuracy", LanguagesSupported.en, false) + ": " + hitchance_tooltip + "% \n";
                        }
                    }

                    else
                    {
                        if(combo_character_hover != null && combo_character_hover.isNPC != soc.isNPC)
                        {
                            // Acrobatic Strike lands in this melee list only when the acting unit
                            // is not in ranged mode.
                            if (combo_skill_hover == "Melee Attack" || combo_skill_hover == "Stun" || combo_skill_hover == "Swipe" || combo_skill_hover == "Deft Strike" ||
                                (combo_skill_hover == "Acrobatic Strike" && !combo_character_hover.InRangedMode) || combo_skill_hover == "Rebuke" || combo_skill_hover == "Feint")
                            {
                                Tooltip += "\n *" + _languageHandler.ShowTranslation(combo_skill_hover, LanguagesSupported.en, false) + "* \n";
                                bool willflank = false;
                                int dmgmin = 0;
                                int dmgMax = 0;
                                if(combo_skill_hover == cachedSkill && combo_character_hover.currentTile == cachedStart && soc.currentTile == cachedEnd)
                                {
                                    dmgmin = cachedDamageMin;
                                    dmgMax = cachedDamageMax;
                                    willflank = cachedWillFlank;
                                }
                                else
                                {
                                    cachedStart = combo_character_hover.currentTile;
                                    cachedEnd = soc.currentTile;
                                    cachedSkill = combo_skill_hover;
							
                                    List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(combo_character_hover.currentTile, soc.currentTile);
                                    // Feint never flanks, even when the position would allow it.
                                    if (path.Count > 0 && soc.isCharacterFlankedBy(combo_character_hover, path[path.Count - 2]) == true && combo_skill_hover != "Feint")
                                    {
                                        willflank = true;
                                    }
                                    float dmgminf = soc.CalculateMeleeDamage(combo_character_hover.meleeDamage, combo_character_hover.meleeAccuracy, combo_character_hover, willflank, combo_skill_hover, -1);
                                    float dmgMaxf = soc.CalculateMeleeDamage(combo_character_hover.meleeDamage, combo_character_hover.meleeAccuracy, combo_character_hover, willflank, combo_skill_hover, 1);

                                    dmgmin = (int)dmgminf;
                                    dmgMax = (int)dmgMaxf;

                                    cachedDamageMin = dmgmin;
                                    cachedDamageMax = dmgMax;
                                    cachedWillFlank = willflank;
                                }
                                if(willflank)
                                {
                                    Tooltip += _languageHandler.ShowTranslation("Flanking Strike", LanguagesSupported.en, false) + "! \n";
                                }
                                Tooltip += _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + dmgmin + "-" + dmgMax + " \n";
                            }
                            else if(combo_skill_hover == "Charge")
                            {
                                Tooltip += "\n *" + _languageHandler.ShowTranslation(combo_skill_hover, LanguagesSupported.en, false) + "* \n";
                                int dmgmin = 0;
                                int dmgMax = 0;
                                // The Charge cache stores only the damage range, not the flanking
                                // flag.
                                if(combo_skill_hover == cachedSkill && combo_character_hover.currentTile == cachedStart && soc.currentTile == cachedEnd)
                                {
                                    dmgmin = cachedDamageMin;
                                    dmgMax = cachedDamageMax;
                                }
                                else
                                {
                                cachedStart = combo_character_hover.currentTile;
                                cachedEnd = soc.currentTile;
                                cachedSkill = combo_skill_hover;
							
                                List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(combo_character_hover.currentTile, soc.currentTile);
                                bool willflank = false;
                                // The Flanking Strike line is appended only on the recompute path,
                                // so a cached frame omits it.
                                if (path.Count > 0 && soc.isCharacterFlankedBy(combo_character_hover, path[path.Count - 2]) == true)
                                {
                                    willflank = true;
                                    Tooltip += _languageHandler.ShowTranslation("Flanking Strike", LanguagesSupported.en, false) + "! \n";
                                }
                                // When a path exists, path.Count-2 is passed as the charge
                                // distance; for example, a 5-entry path passes 3. With an empty
                                // path, damage falls back to a plain Melee Attack.
                                if(path.Count > 0)
                                {
                                dmgmin = soc.CalculateMeleeDamageCharge(combo_character_hover.meleeDamage, combo_character_hover.meleeAccuracy, combo_character_hover, willflank, (path.Count-2), -1);
                                dmgMax = soc.CalculateMeleeDamageCharge(combo_character_hover.meleeDamage, combo_character_hover.meleeAccuracy, combo_character_hover, willflank, (path.Count-2), 1);
                                }
                                else
                                {
                                    dmgmin = soc.CalculateMeleeDamage(combo_character_hover.meleeDamage, combo_character_hover.meleeAccuracy, combo_character_hover, willflank, "Melee Attack", -1);
                                    dmgMax = soc.CalculateMeleeDamage(combo_character_hover.meleeDamage, combo_character_hover.meleeAccuracy, combo_character_hover, willflank, "Melee Attack", 1);
                                    
                                }
                                cachedDamageMin = dmgmin;
                                cachedDamageMax = dmgMax;
                                }

                                Tooltip += _languageHandler.ShowTranslation("Damage", LanguagesSupported.en, false) + ": " + dmgmin + "-" + dmgMax + " \n";
                            }
                            else if (combo_skill_hover == "Taunt" || combo_skill_hover == "Curse" || combo_skill_hover == "Hailstorm")
                            {
                                // These skills show only their name, with no figures, so the cache
                                // is cleared.
                                ClearCache();
                                Tooltip += "\n *" + _languageHandler.ShowTranslation(combo_skill_hover, LanguagesSupported.en, false) + "* \n";
                            }
                            else
                            {
                                ClearCache();
                            }
                        }
                        else if(combo_character_hover != null && combo_character_hover.isNPC == soc.isNPC)
                        {
                            // Restore and Cure show only the healing that fits under an endurance
                            // cap of 100.
                            if (combo_skill_hover == "Restore" || combo_skill_hover == "Cure")
                            {
                                ClearCache();
                                Tooltip += "\n *" + _languageHandler.ShowTranslation(combo_skill_hover, LanguagesSupported.en, false) + "* \n";
                                int healmin = combo_character_hover.CalculcateHealing(combo_skill_hover, soc, -1);
                                int healmax = combo_character_hover.CalculcateHealing(combo_skill_hover, soc, 1);
                                int parent_focus = (int) soc.focus;
                                // Example: focus 90 with healing 5 to 20 gives totals of 95 and
                                // 100 after clamping, so the tooltip shows 5-10. At focus 100 both
                                // ends become 0 and a single 0 is shown.
                                int mid_total_min = Mathf.Clamp(healmin + parent_focus, 0, 100);
                                int mid_total_max = Mathf.Clamp(healmax + parent_focus, 0, 100);
                                int final_min = mid_total_min - parent_focus;
                                int final_max = mid_total_max - parent_focus;

                                if(final_min == final_max)
                                {
                                Tooltip += _languageHandler.ShowTranslation("Heal", LanguagesSupported.en, false) + ": " + final_min + " \n";
                                }
                                else
                                {
                                Tooltip += _languageHandler.ShowTranslation("Heal", LanguagesSupported.en, false) + ": " + final_min + "-" + final_max + " \n";
                                }

                            }
                            else if (combo_skill_hover == "Logistics")
                            {
                                ClearCache();
                                Tooltip += "\n *" + _languageHandler.ShowTranslation(combo_skill_hover, LanguagesSupported.en, false) + "* \n";
                            }
                            else{ClearCache();}
                        }
                        else
                        {
                            ClearCache();
                        }
                    }
                }
                // The finished string is sent to the tooltip system, whichever branch built it.
                TooltipSystem.instance.DrawTooltipNRestartTime(Tooltip);
            }
            else if(TileIsHoveredOver() && !hoveringOverPort && !CombatManager.Instance.isExecuting)
			{
                // Tile tooltips use no cached figures, so the cache is cleared first.
                ClearCache();
                string Tooltip = string.Empty;
                soStrategyCharacter combo_character_hover = CombatManager.Instance.Currentunit;
                string combo_skill_hover = CombatManager.Instance.Currentskill;
                // Revive targets the first dead character on the hovered tile. With no such
                // character, or with any other skill, an empty tooltip is drawn.
                soStrategyCharacter combo_character_selection = currenthoverctb.GetFirstDeadCharacter(false);
                if(combo_character_hover != null && combo_skill_hover == "Revive" && combo_character_selection != null)
                {
                    Tooltip += "*" + combo_character_selection.characterName + "* \n";
                    Tooltip += _languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false) + ": " + combo_character_selection.focus + " \n";
                    Tooltip += "\n *" + _languageHandler.ShowTranslation(combo_skill_hover, LanguagesSupported.en, false) + "* \n";
                    // Unlike Restore and Cure, the revive range is shown unclamped and always as
                    // min-max.
                    int healmin = combo_character_hover.CalculcateHealing("Revive", combo_character_selection, -1);
                    int healmax = combo_character_hover.CalculcateHealing("Revive", combo_character_selection, 1);
                    Tooltip += _languageHandler.ShowTranslation("Heal", LanguagesSupported.en, false) + ": " + healmin + "-" + healmax + " \n";
                    TooltipSystem.instance.DrawTooltipNRestartTime(Tooltip);
                }
                else
                {
                    TooltipSystem.instance.DrawTooltipNRestartTime(string.Empty);
                }
			}
            else if(CombatPreparationManager.Instance.InPreparationPhase && CharacterIsHoveredOver() && !hoveringOverPort)
            {
                soStrategyCharacter soc = (soStrategyCharacter)currenthoverprop;
                string Tooltip = string.Empty;
                ClearCache();
                // Barricades make no tooltip call in this phase.
                if(soc.GetComponent<soBarricade>() == null)
                {
                    // NPCs are labelled by class then rank; player characters are labelled by
                    // name.
                    if(soc.isNPC)
                    {
                        Tooltip += "*"+ _languageHandler.ShowTranslation(soc.characterClass.ToString(), LanguagesSupported.en, false) + " "+ _languageHandler.ShowTranslation(soc.rank.ToString(), LanguagesSupported.en, false) + "* \n";
                    }
                    else
                    {
                        Tooltip += "*"+ soc.characterName +"* \n";
                    }
                    Tooltip += _languageHandler.ShowTranslation("Endurance", LanguagesSupported.en, false) + ": " + soc.focus + " \n";
					
                    if(soc.attackOfOpportunityRemaining > 0)
                    {
                        Tooltip += _languageHandler.ShowTranslation("Attack of Opportunity", LanguagesSupported.en, false) + " \n";
                    }
                    TooltipSystem.instance.DrawTooltipNRestartTime(Tooltip);
                }
            }
            else
            {
                // Nothing relevant is hovered, so the cache is dropped and an empty tooltip is
                // drawn.
                ClearCache();
                TooltipSystem.instance.DrawTooltipNRestartTime(string.Empty);

            }
				
		}
	}

    /// <summary>
    /// Resets the cached figures. cachedSkill becomes the text Null rather than null, and the cache
    /// checks compare skill names by string equality.
    /// </summary>
    protected void ClearCache()
    {
        cachedHitChance = 0;
        cachedSkill = "Null";
        cachedStart = null;
        cachedEnd = null;
        cachedWithinRange = false;
        cachedDamageMin = 0;
        cachedDamageMax = 0;
        cachedWillFlank = false;
    }

    /// <summary>
    /// Accepts a hover only when no tile is currently stored and exitThisFrame is false, so
    /// ExitHover must run before another tile can take over. That branch runs only with no tile
    /// stored, so the comparison just rejects a null hoverctb. An accepted hover stores both
    /// references and redraws the grid.
    /// </summary>
    public void MarkHover(CombatTileBehaviour hoverctb, GameProp hoverprop)
	{
        if(currenthoverctb != null || exitThisFrame)
        {

        }
		else if(currenthoverctb != hoverctb)
		{
			currenthoverctb = hoverctb;
			currenthoverprop = hoverprop;
            CombatGridManager.instance.RedrawHexes();
		}
	}

	/// <summary>
	/// Clears both hover references and the hover timer, then redraws the grid. It is the only
	/// place the timer returns to zero.
	/// </summary>
	public void ExitHover()
	{
		currenthoverctb = null;
		currenthoverprop = null;
		unitHoverTime = 0f;
        CombatGridManager.instance.RedrawHexes();

    }

	/// <summary>
	/// True only when a prop is hovered and it carries a soStrategyCharacter component; a tile with
	/// no prop gives false.
	/// </summary>
	public bool CharacterIsHoveredOver()
	{
		if(currenthoverprop == null)
		{
			return false;
		}
		else if(currenthoverprop.GetComponent<soStrategyCharacter>() == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True whenever a tile is stored, including when a character stands on it. OnGUI tests the
	/// character case first.
	/// </summary>
	public bool TileIsHoveredOver()
	{
		if(currenthoverctb == null)
		{
			return false;
		}
		return true;

	}
}
