/*
 * Runs the enemy side's combat turn. StartAITurn builds a list of enemy units that can still act,
 * and Update, on each frame while the AI is enabled, either passes the next queued event to the
 * CombatManager or starts CalculateNextMove for the first pending unit. Planning tries behaviour
 * methods either in a random order or, under the escape victory condition, in a fixed chain. Each
 * behaviour that succeeds appends AIPlannedEvent entries (moves, weapon swaps, skills, attacks) to
 * one shared queue. The queue, the pending list and the calculatingMove flag are the state these
 * parts share, and Update waits while the CombatManager is executing or a plan is being
 * calculated. When no pending unit is left, the AI disables itself and hands the turn back through
 * AISwapTurn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CombatAIManager : MonoBehaviour {

    /// <summary>
    /// Cached component returned by Instance; it is filled on first access.
    /// </summary>
    private static CombatAIManager instance;
    /// <summary>
    /// When set, StartAITurn returns the turn at once without planning anything.
    /// </summary>
    public bool DebugNoAI;
    public static CombatAIManager Instance {
        get {
            if (instance == null) {
                // The lookup goes by the GameObject name "CombatAIManager", so the scene object
                // must carry exactly that name. If no such object exists, GetComponent is called
                // on a null result and throws.
                instance = GameObject.Find("CombatAIManager").GetComponent<CombatAIManager>();
            }
            return instance;
        }
    }

	//the AI is enabled or disabled from the CombatManager turn handling
	//if the AI is enabled, we check each Update if the AI has yet unsolved pending units

	//the AI analyses sequentially each of the units, checks for its capabilities and plans out an action.
	//that plan includes the unit target, and whether it will be a move (at the beginning, fight), an action to
	//equip a weapon with a range advantage, an action to fire at a distance, a skill used on itself or on an ally, or movement.

	//each score is calculated from the offensive / neutral / defensive mood of the battle, with a global random,
	//and it will examine whether the action is possible or not. If not, it moves onto the next action, in order of priority
	//based on the unit it's analyzing.

	//Once an action has been chosen, the plan is executed in a sequential order with a delay in between (this is the AI moving
	//in a visible way).

    private bool AIEnabled = false;
    /// <summary>
    /// FIFO of planned events shared by all behaviours. Behaviours enqueue in the order the events
    /// must run, for example a weapon swap before the attack that needs it. ExecutePlannedMove
    /// takes one event per idle frame.
    /// </summary>
    private Queue<AIPlannedEvent> plannedactions;
    /// <summary>
    /// True while a plan is being calculated. Update starts nothing new while it is set, and every
    /// exit path of CalculateNextMove clears it again.
    /// </summary>
    private bool calculatingMove = false;

    /// <summary>
    /// Drawn once per AI turn in the range 0 to 100. Every unit compares this same value with its
    /// own defensiveAI and neutralAI thresholds to get its mood.
    /// </summary>
    private int roundMood;

    //this list will remember which units haven't been checked by the AI yet
    private List<soStrategyCharacter> pendingunits;


    private bool wasAccepted;



    /// <summary>
    /// Difficulty presets indexed by the options menu's enemyIntelligence value. Awake reads
    /// element 0, so the list needs at least one entry.
    /// </summary>
    public List<AIDifficultyInfo> aiDifficultyLevels;
    /// <summary>
    /// Replaced at the start of each unit's planning from OptionsMenu. It supplies every chance
    /// value (intentionalMistake, otherSpecialAbilityChance, quickshotChance, reviveChance,
    /// terrifyChance, hailstormChance) and the focus values used to rank targets.
    /// </summary>
    AIDifficultyInfo currentDifficultyLevel;
    /// <summary>
    /// Mirrors the index of currentDifficultyLevel within aiDifficultyLevels.
    /// </summary>
    public int readOnlyCurrentDifficulty;

    /// <summary>
    /// pendingunits is not created here. FillPendingUnits or CheckPendingUnits creates it the first
    /// time either of them runs.
    /// </summary>
    void Awake() {
        AIEnabled = false;
        calculatingMove = false;
        plannedactions = new Queue<AIPlannedEvent>();

        currentDifficultyLevel = aiDifficultyLevels[0];
        readOnlyCurrentDifficulty = 0;
    }

    void Start() {
        StartCoroutine(WaitAndPrint(2.0F));
    }

    IEnumerator WaitAndPrint(float waitTime) {
        yield return new WaitForSeconds(waitTime);
    }



    // Update is called once per frame
    void Update() {
        // AIEnabled is set only by StartAITurn, so this body does nothing outside the AI's turn.
        if (AIEnabled) {
            // Nothing happens while the CombatManager is still playing an event or a plan is being
            // calculated. This is why queued events run one at a time, with visible gaps between
            // them.
            if (!CombatManager.Instance.isExecuting && !calculatingMove) {
                // Queued events are drained before any new planning, so a unit's whole plan runs
                // before the next unit is examined.
                if (plannedactions.Count > 0) {
                    ExecutePlannedMove();
                }
                else {
                    // Pruning runs after the queue is empty. Units that lost all focus, or spent
                    // both actions and moves while their events ran, leave the list before the
                    // next choice.
                    CheckPendingUnits();
                    if (pendingunits.Count > 0) {
                        // The flag is set before the coroutine starts, so later frames cannot
                        // start a second calculation while this one is pending.
                        calculatingMove = true;
                        StartCoroutine(CalculateNextMove());
                    }
                    else {
                        // No unit left to act: the AI turns itself off and passes the turn back.
                        AIEnabled = false;
                        calculatingMove = false;
                        CombatManager.Instance.AISwapTurn();

                    }
                }
            }
        }

    }


    /// <summary>
    /// Entry point for the AI's turn. It fills the pending list, rolls the turn's mood and starts
    /// planning for the first unit. Update then takes over the loop between executing events and
    /// planning the next unit.
    /// </summary>
    public void StartAITurn() {

        if (DebugNoAI) {
            CombatManager.Instance.AISwapTurn();
        }
        else {
            FillPendingUnits();
            AIEnabled = true;
            // Set before the first calculation so that Update cannot start its own calculation in
            // the meantime.
            calculatingMove = true;

            // The integer overload of Random.Range excludes its upper bound, so this gives 0 to
            // 100 inclusive.
            roundMood = UnityEngine.Random.Range(0, 101);

            // Runs after FillPendingUnits because it iterates over pendingunits.
            AnalyzeBattlefield();

			// If no enemy unit can act this turn, the turn is handed back straight away instead of
			// waiting for Update.
			if(pendingunits.Count > 0) {
            StartCoroutine(CalculateNextMove());
			}
			else {
				AIEnabled = false;
                calculatingMove = false;
                CombatManager.Instance.AISwapTurn();
			}
        }
    }

    /// <summary>
    /// This method fills the pending units list, accounting for a system of priorities based on specific types in future.
    /// Currently doctors and shamans are moved first, the rest are put in at random
    /// </summary>
    public void FillPendingUnits() {
        // The list is reused from turn to turn, so it is cleared instead of being reallocated.
        if (pendingunits == null)
            pendingunits = new List<soStrategyCharacter>();
        pendingunits.Clear();

		List<soStrategyCharacter> allunits = CombatManager.Instance.enemyunits;
		List<soStrategyCharacter> unsortedlist = new List<soStrategyCharacter>();
		for(int i=0;i<allunits.Count;i++) {
			// Only units with focus left and at least one action are queued at the start of a
			// turn. A unit that has moves but no action is not added here.
			if(allunits[i].focus > 0 && allunits[i].actionsRemaining > 0) {
				unsortedlist.Add(allunits[i]);
			}
		}

		// The loop runs backwards so that RemoveAt does not shift entries still to be checked. As
		// a result, Doctors and Shamans are queued first, in reverse list order. For example,
		// enemyunits [Warrior, Doctor, Shaman] gives pending [Shaman, Doctor, ...].
		for(int i=unsortedlist.Count-1;i >= 0;i--) {
			if(unsortedlist[i].characterClass == CharacterClass.Doctor || unsortedlist[i].characterClass == CharacterClass.Shaman) {
				pendingunits.Add(unsortedlist[i]);
				unsortedlist.RemoveAt(i);
			}
		}

		// The remaining units are appended in random order. Each draw lies in 0..Count-1 because
		// the integer Random.Range excludes its upper bound.
		while (unsortedlist.Count > 0) {
			int index = UnityEngine.Random.Range(0, unsortedlist.Count);
			pendingunits.Add(unsortedlist[index]);
			unsortedlist.RemoveAt(index);
		}

    }

    /// <summary>
    /// This method checks that it's pending units have had an action available for them; it removes
    /// units that have already carried out an action
    /// </summary>
    public void CheckPendingUnits() {
        // Guards against a call before FillPendingUnits has ever run.
        if (pendingunits == null) {
            pendingunits = new List<soStrategyCharacter>();
        }

        // A unit is dropped when its focus is gone, or when it has neither actions nor moves left.
        // A unit with moves but no action stays pending. The backwards loop keeps RemoveAt from
        // skipping entries.
        for (int i = pendingunits.Count - 1; i >= 0; i--) {
            if (pendingunits[i].focus <= 0 || (pendingunits[i].actionsRemaining <= 0 && pendingunits[i].movesRemaining <= 0)) {
                pendingunits.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Puts an NPC back into the pending list when it is still alive and has a move or an action
    /// left. There is no check for whether it is already listed. Because each planning pass removes
    /// one occurrence with Remove, a duplicate entry gives the unit an extra planning pass.
    /// </summary>
    public void ReAddTrapHitUnit(soStrategyCharacter unit) {
        if(unit.isNPC && unit.isAlive()) {
            if(unit.movesRemaining > 0 || unit.actionsRemaining > 0) {
                pendingunits.Add(unit);
            }
        }
    }

    /// <summary>
    /// Plans for pendingunits[0] only, and every exit path removes that unit and clears
    /// calculatingMove. Callers check that the list is not empty before starting this coroutine.
    /// The result is events in plannedactions, which Update runs before it calls this again for the
    /// next unit.
    /// </summary>
    public IEnumerator CalculateNextMove() {
        Debug.Log(pendingunits.Count + " pending units left");
        soStrategyCharacter unit = pendingunits[0];
        Debug.Log(unit.characterClass + " acting");


        //get the distance to possible target units
        List<soStrategyCharacter> alliedunits = CombatManager.Instance.enemyunits;
        // From the AI's point of view, CombatManager.enemyunits are its allies and friendlyunits
        // are its targets.
        List<soStrategyCharacter> playerunits = CombatManager.Instance.friendlyunits;


        List<soStrategyCharacter> targetunits = new List<soStrategyCharacter>();
        // Only player units with focus above zero count as targets.
        for (int i = 0; i < playerunits.Count; i++) {
            if (playerunits[i].focus > 0) {
                targetunits.Add(playerunits[i]);
            }
        }
        // With no living target there is nothing to plan, so the unit is dropped from the pending
        // list, the flag is cleared and the coroutine ends.
        if (targetunits.Count == 0) {
            // Removing the unit here keeps Update from starting the same unit again on the next
            // frame.
            pendingunits.Remove(unit);
            calculatingMove = false;
            yield break;
        }

        // Under the EnemyEscape condition, mood and difficulty are ignored. The unit tries
        // GoalEscape, then StandAndShoot, then SmashBarricades, then a random move of up to 3
        // tiles, and stops at the first one that returns true.
        if (CombatManager.Instance.victoryCondition == VictoryCondition.EnemyEscape) {
            // Behaviours receive copies of the lists because some of them edit the list they are
            // given, such as SeekSupport removing the unit from allies. The CombatManager's own
            // lists stay untouched.
            List<soStrategyCharacter> targetscloned = new List<soStrategyCharacter>();
            targetscloned.AddRange(targetunits);
            List<soStrategyCharacter> alliedcloned = new List<soStrategyCharacter>();
            alliedcloned.AddRange(alliedunits);

            bool escape = GoalEscape(unit, targetscloned, alliedcloned);
            if (!escape) {
                // Fresh copies are made after GoalEscape. SmashBarricades and RandomMove reuse the
                // copies handed to StandAndShoot.
                targetscloned = new List<soStrategyCharacter>();
                targetscloned.AddRange(targetunits);
                alliedcloned = new List<soStrategyCharacter>();
                alliedcloned.AddRange(alliedunits);
                bool combatPlan = StandAndShoot(unit, targetscloned, alliedcloned);
                if (!combatPlan) {
                    bool smashPlan = SmashBarricades(unit, targetscloned, alliedcloned);
                    if (!smashPlan) {
                        bool randomPlan = RandomMove(unit, targetscloned, alliedcloned, 3);
                    }
                }
            }
            pendingunits.Remove(unit);
            calculatingMove = false;
            yield break;
        }

        

        if (unit.characterClass == CharacterClass.Civilian) {
            // A civilian follows CivilianAI unless a CombatGridInfo object exists with
            // bypassCivilianAI set. A bypassed civilian continues into the normal mood-based
            // planning below.
            if(GameObject.Find("CombatGridInfo") == null || !GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>().bypassCivilianAI) {
                // Yielding on the nested coroutine makes this method wait until CivilianAI has
                // finished queuing its events.
                yield return StartCoroutine(CivilianAI(unit, targetunits));
                pendingunits.Remove(unit);
                calculatingMove = false;
                yield break;
            }
        }

        // The thresholds are cumulative. With defensiveAI 30 and neutralAI 40, a roundMood of 20
        // gives Defensive, 55 gives Neutral (not below 30, but below 70), and 85 gives Offensive.
        AIMood unitmood = AIMood.Defensive;
        if (roundMood < unit.defensiveAI) {
            unitmood = AIMood.Defensive;
        }
        else if (roundMood < unit.defensiveAI + unit.neutralAI) {
            unitmood = AIMood.Neutral;
        }
        else {
            unitmood = AIMood.Offensive;
        }
        bool acceptedAction = false;

        bool defensiveAI = false;
        // The grid-level defensiveAI flag overrides mood: when it is set, every unit uses the
        // defensive behaviour list.
        if (GameObject.Find("CombatGridInfo") != null && GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>().defensiveAI) {
            defensiveAI = true;
        }

        int difficultyIndex = OptionsMenu.Instance.enemyIntelligence;
        // The level is re-read for every unit, so a change in the options menu takes effect within
        // the turn. An out-of-range index keeps the previously used level and logs an error.
        if(difficultyIndex >= 0 && difficultyIndex < aiDifficultyLevels.Count) {
            currentDifficultyLevel = aiDifficultyLevels[difficultyIndex];
            readOnlyCurrentDifficulty = difficultyIndex;
        }
        else {
            Debug.LogError("DifficultyIndex for AI was set to " + difficultyIndex + " in the Options Menu, can't convert that");
        }
        if (defensiveAI) {
            // Random.Range(1, 101) yields 1 to 100, so an intentionalMistake of 20 triggers the
            // mistake on 20 of 100 draws. If RushMeleeStupid succeeds, acceptedAction is true and
            // the search loop below is skipped.
            if (currentDifficultyLevel.intentionalMistake >= UnityEngine.Random.Range(1, 101)) {
                List<soStrategyCharacter> targetscloned = new List<soStrategyCharacter>();
                targetscloned.AddRange(targetunits);
                List<soStrategyCharacter> alliedcloned = new List<soStrategyCharacter>();
                alliedcloned.AddRange(alliedunits);
                acceptedAction = RushMeleeStupid(unit, targetscloned, alliedcloned);
            }


            // randomOrder starts as 0..12. Each pass picks a random remaining position, tries that
            // behaviour, and removes it, so each of the 13 behaviours is tried at most once, in
            // random order, until one accepts.
            List<int> randomOrder = randomOrderList(13);
            while (randomOrder.Count != 0 && !acceptedAction) {
                int index = UnityEngine.Random.Range(0, randomOrder.Count);
                int nextInt = randomOrder[index];
                // Each attempt gets fresh list copies, so changes a behaviour makes to its lists
                // do not carry over to the next attempt.
                List<soStrategyCharacter> targetscloned = new List<soStrategyCharacter>();
                targetscloned.AddRange(targetunits);
                List<soStrategyCharacter> alliedcloned = new List<soStrategyCharacter>();
                alliedcloned.AddRange(alliedunits);
                switch (nextInt) {
                    case 0:
                        // This gate passes only on draws 1 to 24 (24 of 100), so in the defensive
                        // list FocusMelee is only rarely attempted when its number comes up.
                        if (UnityEngine.Random.Range(1, 101) < 25) {
                            acceptedAction = FocusMelee(unit, targetscloned, alliedcloned);
                        }
                        break;
                    case 1:
                        acceptedAction = RunAndGun(unit, targetscloned, alliedcloned);
                        break;
                    case 2:
                        acceptedAction = SupportAlly(unit, targetscloned, alliedcloned);
                        break;
                    case 3:
                        acceptedAction = Hailstorm(unit, targetscloned, alliedcloned, unit.currentTile);
                        break;
                    case 4:
                        acceptedAction = SeekSupport(unit, targetscloned, alliedcloned);
                        break;
                    case 5:
                        acceptedAction = StandAndHit(unit, targetscloned, alliedcloned);
                        break;
                    case 6:
                        acceptedAction = SmokeBomb(unit, targetscloned, alliedcloned);
                        break;
                    case 7:
                        acceptedAction = ReviveAlly(unit, targetscloned, alliedcloned);
                        break;
                    case 8:
                        acceptedAction = AnticipateOpening(unit, targetscloned, alliedcloned);

                        break;
                    case 9:
                        acceptedAction = Terrify(unit, targetscloned, alliedcloned);

                        break;
                    case 10:
                        acceptedAction = DefensiveCoverShooting(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action DefensiveCoverShooting was " + acceptedAction + " on " + unit.name);
                        break;
                    case 11:
                        acceptedAction = ShamanMelee(unit, targetscloned, alliedcloned);
                        break;
                    case 12:
                        acceptedAction = ScoutDefensive(unit, targetscloned, alliedcloned);
                        break;
                    default:
                        break;
                }
                randomOrder.RemoveAt(index);
            }
        }
        else if (unitmood != AIMood.Neutral) {

            // This branch covers the Offensive and Defensive moods. A Neutral unit without the
            // grid's defensive flag skips the search and goes straight to the fallback below. The
            // mistake roll works as in the defensive branch.
            if (currentDifficultyLevel.intentionalMistake >= UnityEngine.Random.Range(1, 101)) {
                List<soStrategyCharacter> targetscloned = new List<soStrategyCharacter>();
                targetscloned.AddRange(targetunits);
                List<soStrategyCharacter> alliedcloned = new List<soStrategyCharacter>();
                alliedcloned.AddRange(alliedunits);
                acceptedAction = RushMeleeStupid(unit, targetscloned, alliedcloned);
            }

            // The same 13-slot draw as the defensive list, but with different entries: Advance and
            // SmashBarricades take the places of DefensiveCoverShooting and ScoutDefensive, and
            // FocusMelee has no extra 25 gate.
            List<int> randomOrder = randomOrderList(13);

            while (randomOrder.Count != 0 && !acceptedAction) {
                int index = UnityEngine.Random.Range(0, randomOrder.Count);
                int nextInt = randomOrder[index];
                List<soStrategyCharacter> targetscloned = new List<soStrategyCharacter>();
                targetscloned.AddRange(targetunits);
                List<soStrategyCharacter> alliedcloned = new List<soStrategyCharacter>();
                alliedcloned.AddRange(alliedunits);

                switch (nextInt) {
                    case 0:
                        //first function to execute
                        acceptedAction = FocusMelee(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action FocusMelee was " + acceptedAction + " on " + unit.name);
                        break;
                    case 1:
                        //second function to execute
                        acceptedAction = RunAndGun(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action RunAndGun was " + acceptedAction + " on " + unit.name);
                        break;
                    case 2:
                        //third function to execute
                        acceptedAction = SupportAlly(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action SupportAlly was " + acceptedAction + " on " + unit.name);
                        break;
                    case 3:
                        //fourth function to execute
                        acceptedAction = Advance(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action Advance was " + acceptedAction + " on " + unit.name);
                        break;
                    case 4:
                        //fifth function to execute
                        acceptedAction = SmashBarricades(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action SmashBarricades was " + acceptedAction + " on " + unit.name);
                        break;
                    case 5:
                        //sixth function to execute
                        acceptedAction = SeekSupport(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action SeekSupport " + acceptedAction + " on " + unit.name);

                        break;
                    case 6:
                        //seventh function to execute
                        acceptedAction = StandAndHit(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action StandAndHit was " + acceptedAction + " on " + unit.name);
                        break;
                    case 7:
                        //eighth function to execute
                        acceptedAction = SmokeBomb(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action SmokeBomb was " + acceptedAction + " on " + unit.name);
                        break;
                    case 8:
                        //ninth function to execute
                        acceptedAction = ReviveAlly(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action ReviveAlly was " + acceptedAction + " on " + unit.name);
                        break;
                    case 9:
                        //10th function to execute
                        acceptedAction = AnticipateOpening(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action AnticipateOpening was " + acceptedAction + " on " + unit.name);
                        break;
                    case 10:
                        //11th function to execute
                        acceptedAction = Terrify(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action Terrify was " + acceptedAction + " on " + unit.name);
                        break;
                    case 11:
                        acceptedAction = Hailstorm(unit, targetscloned, alliedcloned, unit.currentTile);
                        Debug.LogError("Action Hailstorm was " + acceptedAction + " on " + unit.name);
                        break;
                    case 12:
                        acceptedAction = ShamanMelee(unit, targetscloned, alliedcloned);
                        Debug.LogError("Action ShamanMelee was " + acceptedAction + " on " + unit.name);
                        break;
                    default:
                        break;
                }
                randomOrder.RemoveAt(index);
            }

        }



        // Fallback when no behaviour accepted: fight from the current tile. If that fails, move
        // randomly by up to 3 tiles, and when the move is planned, acceptedAction becomes the
        // result of a second StandAndShoot.
        if (!acceptedAction) {
            //fallback function
            List<soStrategyCharacter> targetscloned = new List<soStrategyCharacter>();
            targetscloned.AddRange(targetunits);
            List<soStrategyCharacter> alliedcloned = new List<soStrategyCharacter>();
            alliedcloned.AddRange(alliedunits);

            acceptedAction = StandAndShoot(unit, targetscloned, alliedcloned);
            if (!acceptedAction) {
                acceptedAction = RandomMove(unit, targetscloned, alliedcloned, 3);
                if (acceptedAction) {
                    acceptedAction = StandAndShoot(unit, targetscloned, alliedcloned);
                }
            }
        }
        Debug.Log("Done with AI");
		// Removing the unit and clearing the flag lets Update run the queued events and then plan
		// for the next pending unit.
		pendingunits.Remove (unit);
		calculatingMove = false;

        // The flag is already cleared before this short yield, so Update can act on the next frame
        // regardless of it.
        yield return new WaitForSeconds(0.001F);
    }

    /// <summary>
    /// Returns 0..size-1 in ascending order. The randomness comes from the callers, which draw
    /// random positions from this list.
    /// </summary>
    public List<int> randomOrderList(int size) {
        List<int> tempList = new List<int>();
        for (int i = 0; i < size; i++) {
            tempList.Add(i);
        }
        return tempList;
    }

    /// <summary>
    /// This method will plan a random number of moves, used if the unit should move
    /// but no other action could be planned.
    /// </summary>
    /// <returns><c>true</c> if a move was executed, <c>false</c> otherwise.</returns>
    /// <param name="unit">unit to get the plan for.</param>
    /// <param name="enemies">list of enemies nearby..</param>
    /// <param name="allies">list of allies nearby.</param>
    /// <param name="max">Max number of moves the unit may want to make.</param>
    public bool RandomMove(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies, int max) {
        AIPlannedEvent aievent = null;
        List<CombatTileBehaviour> innerlist = null;
        List<CombatTileBehaviour> outerlist = null;
        // The move budget is capped by both the caller's limit and the unit's moves. For example,
        // max 3 with 5 moves remaining gives 3; with 0 moves remaining the budget is 0.
        int spendable = Mathf.Min(max, unit.movesRemaining);
        // Only innerlist is used below. outerlist is filled by the call but ignored.
        CombatGridManager.instance.GetHexesWithinDistance(unit.currentTile, spendable, spendable, out innerlist, out outerlist);


        // Tiles are drawn at random without replacement. The first free, walkable tile whose path
        // carries no attacks of opportunity becomes one Move event, with both start and goal tile
        // set.
        while (innerlist != null && innerlist.Count > 0) {
            int chosenindex = UnityEngine.Random.Range(0, innerlist.Count);
            CombatTileBehaviour ctb = innerlist[chosenindex];
            innerlist.RemoveAt(chosenindex);
            if (!ctb.tile.IsOccupied && ctb.tile.Iswalkable &&
               CombatGridManager.instance.GetAmountOfAttacksOfOpportuniesOnPath(unit.currentTile, ctb, true, true, false) <= 0) {
                aievent = new AIPlannedEvent(unit.currentTile, ctb, unit, null, "Move");
                plannedactions.Enqueue(aievent);
                return true;
            }

        }
        return false;
    }

    /// <summary>
    /// Moves the unit onto a reachable cover tile that blocks line of sight from at least half of
    /// the living enemies. If the unit has an action, it may also shoot at the best-ranked enemy it
    /// can see from some tile on the way.
    /// </summary>
    public bool DefensiveCoverShooting(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
        //if unit already is on fire, no shooting or eclipsing of the cover point behind them
        if (unit.currentTile.FireVisitor != null) {
            return false;
        }
        //also classes that won't shoot don't need to succeed
        if (unit.characterClass == CharacterClass.Scout || unit.characterClass == CharacterClass.Shaman || unit.characterClass == CharacterClass.Civilian) {
            return false;
        }
        // Draws 1 to 69 (69 of 100) hand a unit already standing on cover to RunAndGun. A failed
        // draw continues with the cover search below.
        if (unit.currentTile.tile.ContainsCoverPoint && UnityEngine.Random.Range(1, 101) < 70) {
            return RunAndGun(unit, enemies, allies);
        }

        CombatTileBehaviour chosentile = null;

        List<CombatTileBehaviour> innerlist = null;
        List<CombatTileBehaviour> outerlist = null;
        // The radius is the unit's full remaining moves, without the extra distance an action
        // could buy.
        CombatGridManager.instance.GetHexesWithinDistance(unit.currentTile, unit.movesRemaining, unit.movesRemaining, out innerlist, out outerlist);



        //check which tiles have valid cover points
        for (int i = innerlist.Count - 1; i >= 0; i--) {
            // Only tiles containing a cover point remain. The loop runs backwards so that RemoveAt
            // does not skip entries.
            if (!innerlist[i].tile.ContainsCoverPoint) {
                innerlist.RemoveAt(i);
            }
        }


        //now we have the valid cover points, take the first one that blocks line of sight to at least half of the enemies
        for (int i = 0; i < innerlist.Count; i++) {
            if (innerlist[i].tile.Iswalkable && !innerlist[i].tile.IsOccupied) {
                List<CombatTileBehaviour> validpathcheck = CombatGridManager.instance.GetPathFireless(unit.currentTile, innerlist[i]);
                // A path's Count includes the start tile. Count > 1 therefore excludes the unit's
                // own tile and unreachable tiles, and Count <= movesRemaining + 1 means the steps
                // fit into the remaining moves. The path must also draw no attacks of opportunity.
                if (validpathcheck.Count > 1 && validpathcheck.Count <= unit.movesRemaining + 1 &&
                   CombatGridManager.instance.GetAmountOfAttacksOfOpportuniesOnPath(unit.currentTile, innerlist[i], true, true, true) <= 0) {
                    int totalenemies = 0;
                    int visibleenemies = 0;
                    for (int j = 0; j < enemies.Count; j++) {
                        soStrategyCharacter soenemy = enemies[j];
                        if (soenemy.isAlive()) {
                            totalenemies++;
                            // visibleenemies counts living enemies whose line of sight to the
                            // candidate tile is not free; the enemy and the unit themselves are
                            // ignored as blockers.
                            if (!CombatGridManager.instance.isLOSFree(soenemy.currentTile, innerlist[i], new List<GameObject> { soenemy.gameObject, unit.gameObject })) {
                                visibleenemies++;
                            }
                        }
                    }
                    // The first tile meeting the half rule wins. For example, with 3 living
                    // enemies, 2 blocked gives 4 >= 3 (accepted), while 1 blocked gives 2 < 3
                    // (rejected).
                    if (visibleenemies * 2 >= totalenemies) {
                        chosentile = innerlist[i];
                        break;
                    }
                }
            }
        }

        if (chosentile != null) {
            List<CombatTileBehaviour> movepath = CombatGridManager.instance.GetPathFireless(unit.currentTile, chosentile);
            // Without an action left, the unit only walks. The moves start at index 1 because
            // index 0 is the tile it already stands on.
            if (unit.actionsRemaining <= 0) {
                for(int i = 1;i < movepath.Count;i++) {
                AIPlannedEvent coverevent = new AIPlannedEvent(null, movepath[i], unit, null, "Move");
                plannedactions.Enqueue(coverevent);
                }
            }
            else {
				soStrategyCharacter rangedenemy = null;
				int pathindex = -1;
				AIPlannedEvent coverevent = null;
				// Enemies are ranked as seen from the starting tile, before the unit moves.
				List<soStrategyCharacter> priorityenemies = GetRangedPriorityList (unit.currentTile, enemies);
				// The loop stops at the first enemy that matches, so the highest-priority visible
				// enemy sets rangedenemy and pathindex.
				while (priorityenemies.Count > 0) {
					for (int i = 0; i < movepath.Count; i++) {
						// A path tile qualifies when it has free line of sight to the enemy and
						// lies fewer than 20 hexes from it.
						if (CombatGridManager.instance.isLOSFree (movepath [i], priorityenemies [0].currentTile, new List<GameObject> {unit.gameObject, priorityenemies [0].gameObject})
						   && CombatGridManager.instance.GetHexDistanceBetweenTiles(movepath[i], priorityenemies[0].currentTile) < 20) {
							rangedenemy = priorityenemies [0];
							pathindex = i;
							break;
						}
					}
					if (rangedenemy != null) {
						break;
					}
					priorityenemies.RemoveAt (0);
				}
				// The swap is queued ahead of every move and shot, so the ranged weapon is already
				// out when the attack runs.
				if (unit.CanRanged && !unit.InRangedMode) {
					coverevent = new AIPlannedEvent (null, null, unit, null, "Swap Weapon");
					plannedactions.Enqueue(coverevent);
				}


				// pathindex 0 means the target is already visible from the start. In that case the
				// shot, optionally preceded by Poison Sting or two Quick Shots, is queued before
				// the first move.
				if (rangedenemy != null && pathindex == 0) {
					// Poison Sting is skipped for a target that already carries a Poison effect.
					if (unit.CanUseSkill ("Poison Sting") && rangedenemy.GetStatusEffects ("Poison").Count <= 0 && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
						coverevent = new AIPlannedEvent (null, null, unit, rangedenemy, "Poison Sting");
						plannedactions.Enqueue (coverevent);
					}
					else if(unit.CanUseSkill("Quick Shot") && currentDifficultyLevel.quickshotChance > UnityEngine.Random.Range(1, 101)) {
						// Quick Shot is queued twice in a row on the same target.
						coverevent = new AIPlannedEvent (null, null, unit, rangedenemy, "Quick Shot");
						plannedactions.Enqueue (coverevent);
						coverevent = new AIPlannedEvent (null, null, unit, rangedenemy, "Quick Shot");
						plannedactions.Enqueue (coverevent);
					}
					coverevent = new AIPlannedEvent (null, null, unit, rangedenemy, "Ranged Attack");
					plannedactions.Enqueue (coverevent);
				}

				// For a later path tile, the Ranged Attack is queued right after the move onto
				// that tile, so the unit fires mid-route and then keeps walking to the cover.
				for (int i = 1; i < movepath.Count; i++) {
					coverevent = new AIPlannedEvent (null, movepath [i], unit, null, "Move");
					plannedactions.Enqueue (coverevent);

					if (rangedenemy != null && pathindex == i) {
						coverevent = new AIPlannedEvent (null, null, unit, rangedenemy, "Ranged Attack");
						plannedactions.Enqueue (coverevent);
					}
				}


            }

            // Returns true whenever a cover tile was found, even when no enemy could be targeted
            // along the path.
            return true;
        }

        return false;
    }

    /// <summary>
    /// Used as the deliberate mistake: the unit heads into melee without the scored target ranking
    /// the other melee behaviours use. It still tries a flank and special skills on the way.
    /// </summary>
    public bool RushMeleeStupid(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
        AIPlannedEvent aievent = null;

        // Melee needs the melee weapon, so a ranged unit swaps first.
        if (unit.InRangedMode) {
            aievent = new AIPlannedEvent(null, null, unit, null, "Swap Weapon");
            plannedactions.Enqueue(aievent);
        }

        bool avoidOpportunity = true;

        List<soStrategyCharacter> priorityenemies = CombatGridManager.instance.getSortedPathedDistanceList(unit, enemies, true);
		// The list from this second call replaces the first one, and avoidOpportunity is set to
		// false. Targets and paths below therefore come from GetPath rather than GetPathFireless.
		priorityenemies = CombatGridManager.instance.getSortedPathedDistanceList(unit, enemies, false);
            avoidOpportunity = false;
        while (priorityenemies.Count > 0) {
            //randomize a bit, so that it's not the same unit all the time
            int randomIndex = UnityEngine.Random.Range(0, priorityenemies.Count - 1);

            soStrategyCharacter enemy = priorityenemies[randomIndex];
            List<CombatTileBehaviour> enemypath = new List<CombatTileBehaviour>();
            if (avoidOpportunity) {
                enemypath = CombatGridManager.instance.GetPathFireless(unit.currentTile, enemy.currentTile);
            }
            else {
                enemypath = CombatGridManager.instance.GetPath(unit.currentTile, enemy.currentTile);
            }

            // A path of one tile or none means there is no route to this target. The enemy is then
            // dropped at the bottom of the loop and another is drawn.
            if (enemypath.Count <= 1) {
                //no usable path to this target, try another one
            }
            else {
                // MoveTowardsUnit queues the steps itself and returns how many it took. It stops
                // one tile short of the target, and its budget may include the distance an action
                // can buy.
                int pathindex = MoveTowardsUnit(unit, enemy, unit.GetMaxMovementDistanceIncludingAction(), avoidOpportunity);
                // Moves left after the approach. For example, 6 moves remaining with a 4-step
                // approach leaves 2, and the Sneak option below then needs a flank path of at most
                // 1 step.
                int remainingmoves = unit.movesRemaining - pathindex;
                int halfremainingmoves = remainingmoves / 2;

                // Both this path and MoveTowardsUnit use GetPath here, so the returned index
                // points to the tile where the approach ends.
                CombatTileBehaviour currowningtile = enemypath[pathindex];

                List<CombatTileBehaviour> flankingtiles = CombatGridManager.instance.GetCurrentFlankableTiles(enemy);
                bool flankingpossible = false;
                if (flankingtiles.Contains(currowningtile)) {
                    //the AI will never stop two tiles before a flanking tile so that player won't get opportunity attack
                }
                else if (unit.actionsRemaining > 0) {
                    //characters with remaining actions may try to flank, depending on movement available
                    for (int i = 0; i < flankingtiles.Count; i++) {
                        // A flank tile must be free and walkable, and must not be the tile
                        // GetOppositeTile gives for the enemy's and the unit's positions.
                        if (!flankingtiles[i].tile.IsOccupied && flankingtiles[i].tile.Iswalkable && 
                            CombatGridManager.instance.GetOppositeTile(enemy.currentTile, unit.currentTile) != flankingtiles[i]) {

                            List<CombatTileBehaviour> flankpath = CombatGridManager.instance.GetPath(currowningtile, flankingtiles[i]);
                            // This behaviour accepts up to 2 attacks of opportunity on the flank
                            // path, whereas FocusMelee accepts none. The Move event has only a
                            // goal tile, no start tile.
                            if (flankpath.Count - 1 <= remainingmoves && 
                               CombatGridManager.instance.GetAmountOfAttacksOfOpportuniesOnPath(currowningtile, flankingtiles[i], unit.isNPC, true, avoidOpportunity) < 3) {
                                flankingpossible = true;
                                aievent = new AIPlannedEvent(null, flankingtiles[i], unit, null, "Move");
                                plannedactions.Enqueue(aievent);
                                break;
                            }
                            else if (flankpath.Count - 1 <= halfremainingmoves && unit.CanUseSkill("Sneak")) {
                                // The Sneak fallback needs a flank path no longer than half the
                                // remaining moves. Sneak is queued before the move.
                                flankingpossible = true;
                                aievent = new AIPlannedEvent(null, null, unit, null, "Sneak");
                                plannedactions.Enqueue(aievent);
                                aievent = new AIPlannedEvent(null, flankingtiles[i], unit, null, "Move");
                                plannedactions.Enqueue(aievent);
                                break;
                            }
                        }
                    }
                }

                // A Warrior that can open with Anticipate Opening ends here with that instead of
                // an attack. The approach and flank events already queued stay in the queue.
                if(AnticipateOpening(unit, enemies, allies)) {
                    return true;
                }



                // Stun is considered only without a flank, when the expected plain melee damage
                // would not drop the target's focus to zero, when the target is not already
                // stunned, and when the ability roll passes. Each skill in this chain rolls
                // separately.
                if (!flankingpossible && enemy.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, flankingpossible, "Melee Attack", 1) < enemy.focus && 
                    unit.CanUseSkill("Stun") && enemy.GetStatusEffects("Stun").Count == 0 && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
                    aievent = new AIPlannedEvent(null, null, unit, enemy, "Stun");
                    plannedactions.Enqueue(aievent);
                }
                else if (unit.CanUseSkill("Deft Strike") && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
                    aievent = new AIPlannedEvent(null, null, unit, enemy, "Deft Strike");
                    plannedactions.Enqueue(aievent);
                }
                else if (unit.CanUseSkill("Swipe") && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
                    aievent = new AIPlannedEvent(null, null, unit, enemy, "Swipe");
                    plannedactions.Enqueue(aievent);
                }
                else {
                    // Plain Melee Attack when no special skill was chosen.
                    aievent = new AIPlannedEvent(null, null, unit, enemy, "Melee Attack");
                    plannedactions.Enqueue(aievent);
                }
                // The first target with a usable path ends the search, whether or not a flank was
                // found.
                return true;
            }
            priorityenemies.RemoveAt(randomIndex);
        }

        return false;
    }

    public bool FocusMelee(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
        //some classes will not focus melee
        if (unit.characterClass == CharacterClass.Doctor || unit.characterClass == CharacterClass.Scholar  || unit.characterClass == CharacterClass.Shaman ||
            unit.characterClass == CharacterClass.Hunter || unit.characterClass == CharacterClass.Trapper) {
            // These classes never take this behaviour.
            return false;
        }


        AIPlannedEvent aievent = null;

        //try getting the priority list while avoiding fire first


        bool avoidOpportunity = true;
        // Despite its name, avoidOpportunity selects fire-free paths (GetPathFireless) here and in
        // MoveTowardsUnit. Opportunity attacks are checked separately below.
        List<soStrategyCharacter> priorityenemies = GetMeleePriorityList(unit.currentTile, enemies, unit.movesRemaining, unit.maxMoves, avoidOpportunity);

        if (priorityenemies.Count == 0) {
            avoidOpportunity = false;
            // If no target can be reached without crossing fire, the ranking is repeated with
            // ordinary paths. If that is empty too, this behaviour gives up.
            priorityenemies = GetMeleePriorityList(unit.currentTile, enemies, unit.movesRemaining, unit.maxMoves, avoidOpportunity);
            if (priorityenemies.Count == 0) {
                return false;
            }
        }


        // Targets are tried in ranking order; the loop stops at the first one with a usable,
        // attack-free path.
        while (priorityenemies.Count > 0) {
            soStrategyCharacter enemy = priorityenemies[0];
            List<CombatTileBehaviour> enemypath = new List<CombatTileBehaviour>();
            if (avoidOpportunity) {
                enemypath = CombatGridManager.instance.GetPathFireless(unit.currentTile, enemy.currentTile);
            }
            else {
                enemypath = CombatGridManager.instance.GetPath(unit.currentTile, enemy.currentTile);
            }

            if (enemypath.Count <= 1) {
                //no usable path to this target, check the next one
            }
            else {
                //avoid opportunity attacks; if the path to this target is too dangerous, check the next one
                if(CombatGridManager.instance.GetAmountOfAttacksOfOpportuniesOnPath(unit.currentTile, enemypath[enemypath.Count - 1], unit.isNPC, false, avoidOpportunity) > 0) {
                    priorityenemies.RemoveAt(0);
                    continue;
                }
                // The swap is queued only once a target has been accepted, just before the
                // approach moves.
                if (unit.InRangedMode) {
                    aievent = new AIPlannedEvent(null, null, unit, null, "Swap Weapon");
                    plannedactions.Enqueue(aievent);
                }
                // The same approach, remaining-move and Sneak arithmetic as in RushMeleeStupid.
                // Here the path kind follows avoidOpportunity, keeping the index aligned with
                // enemypath.
                int pathindex = MoveTowardsUnit(unit, enemy, unit.GetMaxMovementDistanceIncludingAction(), avoidOpportunity);
                int remainingmoves = unit.movesRemaining - pathindex;
                int halfremainingmoves = remainingmoves / 2;

                CombatTileBehaviour currowningtile = enemypath[pathindex];

                List<CombatTileBehaviour> flankingtiles = CombatGridManager.instance.GetCurrentFlankableTiles(enemy);
                bool flankingpossible = false;
                if (flankingtiles.Contains(currowningtile)) {
                    //the AI will never stop two tiles before a flanking tile so that player won't get opportunity attack
                }
                else if (unit.actionsRemaining > 0) {
                    //characters with remaining actions may try to flank, depending on movement available
                    for (int i = 0; i < flankingtiles.Count; i++) {
                        if (!flankingtiles[i].tile.IsOccupied && flankingtiles[i].tile.Iswalkable &&
                            CombatGridManager.instance.GetOppositeTile(enemy.currentTile, unit.currentTile) != flankingtiles[i]) {

                            List<CombatTileBehaviour> flankpath = CombatGridManager.instance.GetPath(currowningtile, flankingtiles[i]);
                            // Unlike RushMeleeStupid, a direct flank move here needs zero attacks
                            // of opportunity; otherwise only the Sneak option remains.
                            if (flankpath.Count - 1 <= remainingmoves && 
                               CombatGridManager.instance.GetAmountOfAttacksOfOpportuniesOnPath(currowningtile, flankingtiles[i], unit.isNPC, true, avoidOpportunity) == 0) {
                                flankingpossible = true;
                                aievent = new AIPlannedEvent(null, flankingtiles[i], unit, null, "Move");
                                plannedactions.Enqueue(aievent);
                                break;
                            }
                            else if (flankpath.Count - 1 <= halfremainingmoves && unit.CanUseSkill("Sneak")) {
                                flankingpossible = true;
                                aievent = new AIPlannedEvent(null, null, unit, null, "Sneak");
                                plannedactions.Enqueue(aievent);
                                aievent = new AIPlannedEvent(null, flankingtiles[i], unit, null, "Move");
                                plannedactions.Enqueue(aievent);
                                break;
                            }
                        }
                    }
                }



                // The same Stun, Deft Strike, Swipe, Melee Attack chain as RushMeleeStupid, with
                // one separate roll per special skill.
                if (!flankingpossible && enemy.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, flankingpossible, "Melee Attack", 1) < enemy.focus &&
                    unit.CanUseSkill("Stun") && enemy.GetStatusEffects("Stun").Count == 0 && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
                    aievent = new AIPlannedEvent(null, null, unit, enemy, "Stun");
                    plannedactions.Enqueue(aievent);
                }
                else if (unit.CanUseSkill("Deft Strike") && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
                Debug.Log("DeftStriking " + enemy.name + " if possible");
                    aievent = new AIPlannedEvent(null, null, unit, enemy, "Deft Strike");
                    plannedactions.Enqueue(aievent);
                }
                else if (unit.CanUseSkill("Swipe") && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
                    aievent = new AIPlannedEvent(null, null, unit, enemy, "Swipe");
                    plannedactions.Enqueue(aievent);
                }
                else {
                Debug.Log("Attacking " + enemy.name + " if possible");
                    aievent = new AIPlannedEvent(null, null, unit, enemy, "Melee Attack");
                    plannedactions.Enqueue(aievent);
                }
                // Returns true for the first target that passed the path and opportunity checks.
                return true;
            }
            priorityenemies.RemoveAt(0);
        }
        return false;
    }

    /// <summary>
    /// Closes in on the nearest reachable enemy. It may shoot first, or queue ranged attacks from
    /// where the walk ends. When nothing is reachable, it tries barricades or a long walk toward a
    /// random enemy.
    /// </summary>
    public bool Advance(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {

        List<soStrategyCharacter> priorityenemies = CombatGridManager.instance.getSortedPathedDistanceList(unit, enemies, true);

        bool avoidOpportunity = true;
        if (priorityenemies.Count == 0) {
            // No enemy can be reached on a fire-free path, so ordinary paths are used, and later
            // path lookups switch to GetPath.
            priorityenemies = CombatGridManager.instance.getSortedPathedDistanceList(unit, enemies, false);
            avoidOpportunity = false;
        }
        AIPlannedEvent aievent = null;

        // Shortest GetPath step count to any enemy. Paths with no steps are ignored because
        // distance must be above zero. It stays 9999999 when no enemy has a path.
        int nearestDistance = 9999999;
        foreach (soStrategyCharacter enemy in enemies) {
            int distance = CombatGridManager.instance.GetPath(unit.currentTile, enemy.currentTile).Count-1;
            if (distance > 0 && distance < nearestDistance) {
                nearestDistance = distance;
            }

        }
        // Unreachable enemies: barricade smashing is tried first.
        if (priorityenemies.Count == 0) {
            Debug.LogError ("No Path for Unit, now checks for SmashBarricades");
            if (SmashBarricades (unit, enemies, allies)) {
                Debug.LogError ("Smashing Barricades");
                return true;
            }
            //enemies unreachable, walk towards a random one
            soStrategyCharacter escapetarget = enemies[UnityEngine.Random.Range(0, enemies.Count)];

        // The random target is only walked toward when it is at least 7 hexes away; otherwise this
        // behaviour returns false.
        if(CombatGridManager.instance.GetHexDistanceBetweenTiles(unit.currentTile, escapetarget.currentTile) < 7) {
            return false;
        }
            List<CombatTileBehaviour> fireless = new List<CombatTileBehaviour>();
            fireless.AddRange(CombatGridManager.instance.alltiles);
            // The whole tile list is passed as GetPath's fourth argument, and an empty list as the
            // third.
            List<CombatTileBehaviour> randompath = CombatGridManager.instance.GetPath(unit.currentTile, escapetarget.currentTile, new List<CombatTileBehaviour>(), fireless);
            // One goal-only Move event is queued per tile of the returned path.
            foreach (CombatTileBehaviour ctb in randompath) {
                aievent = new AIPlannedEvent(null, ctb, unit, null, "Move");
                plannedactions.Enqueue(aievent);
            }

            return true;
        }
        // Middle range: the nearest enemy is more steps away than the unit can cover this turn
        // (movesRemaining + 1) but fewer than 16. For example, with 4 moves, a distance of 7 lands
        // here and a distance of 20 goes to the next branch.
        if (priorityenemies.Count > 0 && nearestDistance > unit.movesRemaining + 1 && nearestDistance < 16) {
            if (unit.CanRanged && !unit.InRangedMode) {
                aievent = new AIPlannedEvent(null, null, unit, null, "Swap Weapon");
                plannedactions.Enqueue(aievent);
            }

            

            // Nearest enemy with free line of sight from the unit's current tile.
            int nearestEnemyExternalDist = 99999999;
            soStrategyCharacter nearestEnemyExternal = null;
            for (int i = 0; i < enemies.Count; i++) {
                List<GameObject> ignore = new List<GameObject>();
                ignore.Add(enemies[i].gameObject);
                ignore.Add(unit.gameObject);
                int distanceToEnemy = CombatGridManager.instance.GetHexDistanceBetweenTiles(unit.currentTile, enemies[i].currentTile);
                if (distanceToEnemy < nearestEnemyExternalDist
                   && CombatGridManager.instance.isLOSFree(unit.currentTile, enemies[i].currentTile, ignore)) {
                    nearestEnemyExternalDist = distanceToEnemy;
                    nearestEnemyExternal = enemies[i];
                }
            }


            // The same search, done from the tile the unit would reach after movesRemaining steps
            // toward the top-ranked enemy.
            int nearestEnemyInternalDist = 99999999;
            soStrategyCharacter nearestEnemyInternal = null;
            CombatTileBehaviour hypotheticaltile = GetTileMovingTowardsUnit(unit, priorityenemies[0], unit.movesRemaining);
            for (int i = 0; i < enemies.Count; i++) {
                List<GameObject> ignore = new List<GameObject>();
                ignore.Add(enemies[i].gameObject);
                ignore.Add(unit.gameObject);
                int distanceToEnemy = CombatGridManager.instance.GetHexDistanceBetweenTiles(hypotheticaltile, enemies[i].currentTile);
                if (distanceToEnemy < nearestEnemyInternalDist
                   && CombatGridManager.instance.isLOSFree(hypotheticaltile, enemies[i].currentTile, ignore)) {
                    nearestEnemyInternalDist = distanceToEnemy;
                    nearestEnemyInternal = enemies[i];
                }
            }

            bool hasRanged = false;
            // The unit fires before moving when an enemy is visible now but none would be from the
            // end tile, or when the visible enemy is closer now than from there.
            if (nearestEnemyExternal != null && nearestEnemyInternal == null) {
                hasRanged = StandAndShoot(unit, enemies, allies);
            }
            else if (nearestEnemyExternal != null && nearestEnemyInternal != null && nearestEnemyExternalDist < nearestEnemyInternalDist) {
                hasRanged = StandAndShoot(unit, enemies, allies);
            }

            // The approach is queued after any StandAndShoot events, so the shots happen from the
            // starting tile.
            int pathindex = MoveTowardsUnit(unit, priorityenemies[0], unit.movesRemaining, avoidOpportunity);
            CombatTileBehaviour pathTileFinal = null;
            if (avoidOpportunity) {
                // pathTileFinal is the tile where the queued approach ends. It is read from the
                // same path kind MoveTowardsUnit used.
                pathTileFinal = CombatGridManager.instance.GetPathFireless(unit.currentTile, priorityenemies[0].currentTile)[pathindex];
            }
            else {
                pathTileFinal = CombatGridManager.instance.GetPath(unit.currentTile, priorityenemies[0].currentTile)[pathindex];
            }


            //extra ranged action: besides moving closer, characters can prepare for when the enemy moves (as enemy stops moving
            //for an attack if it has a free move). Only some classes use ranged because it is more of a balancing factor instead
            //of being dependent on AI personality like the previous simple cases
            if (!hasRanged && unit.characterClass != CharacterClass.Scout && unit.characterClass != CharacterClass.Shaman && unit.characterClass != CharacterClass.Civilian) {
                // Hailstorm is judged from the end tile, because that is where the unit will stand
                // when it casts.
                if (Hailstorm(unit, enemies, allies, pathTileFinal)) {
                    return true;
                }
                priorityenemies = GetRangedPriorityList(pathTileFinal, enemies);
                // The break makes this loop run once. It queues a Ranged Attack for every ranked
                // enemy, each optionally preceded by two Quick Shots or by a Curse on a target
                // that is not yet cursed.
                while (priorityenemies.Count > 0) {
                    for (int i = 0; i < priorityenemies.Count; i++) {

                        if (unit.CanUseSkill("Quick Shot") && currentDifficultyLevel.quickshotChance > UnityEngine.Random.Range(1, 101)) {
                            aievent = new AIPlannedEvent(null, null, unit, priorityenemies[i], "Quick Shot");
                            plannedactions.Enqueue(aievent);
                            aievent = new AIPlannedEvent(null, null, unit, priorityenemies[i], "Quick Shot");
                            plannedactions.Enqueue(aievent);
                        }
                        else if (unit.CanUseSkill("Curse") && priorityenemies[i].GetStatusEffects("Curse").Count <= 0) {
                            aievent = new AIPlannedEvent(null, null, unit, priorityenemies[i], "Curse");
                            plannedactions.Enqueue(aievent);
                        }
                        aievent = new AIPlannedEvent(null, null, unit, priorityenemies[i], "Ranged Attack");
                        plannedactions.Enqueue(aievent);
                    }
                    break;
                }
            }


            // Returns true once the mid-range plan is queued, even when no ranged event was added.
            return true;
        }
        else if (priorityenemies.Count > 0 && nearestDistance >= 16) {
            // Far away (16 or more steps): the unit only walks, using the extra distance its
            // action can buy.
            int pathindex = MoveTowardsUnit(unit, priorityenemies[0], unit.GetMaxMovementDistanceIncludingAction(), avoidOpportunity);
            return true;
        }
        else {
            // An enemy within one turn's walk, or none reachable in any of the checked ways: other
            // behaviours handle this case.
            return false;
        }
    }

    /// <summary>
    /// Fights without moving. It melees an adjacent opponent when there is one; otherwise it queues
    /// ranged attacks at every enemy visible from the current tile, unless the unit's class does
    /// not shoot.
    /// </summary>
    public bool StandAndShoot(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
        if (StandAndHit(unit, enemies, allies)) {
            return true;
        }



        //return false for a few classes that don't use ranged
        if (unit.characterClass == CharacterClass.Scout || unit.characterClass == CharacterClass.Shaman || unit.characterClass == CharacterClass.Civilian) {
            return false;
        }



        AIPlannedEvent aievent = null;

        // The ranking is made from the current tile, since this behaviour never moves the unit.
        List<soStrategyCharacter> priorityenemies = GetRangedPriorityList(unit.currentTile, enemies);

        List<GameObject> ignore = new List<GameObject>();
        // Enemies without free line of sight are removed, walking backwards so that RemoveAt does
        // not skip entries. The unit and the target are ignored as blockers.
        for (int i = priorityenemies.Count - 1; i >= 0; i--) {
            ignore.Clear();
            ignore.Add(unit.gameObject);
            ignore.Add(priorityenemies[i].gameObject);
            if (!CombatGridManager.instance.isLOSFree(unit.currentTile, priorityenemies[i].currentTile, ignore)) {
                priorityenemies.RemoveAt(i);
            }
        }

        // The swap is queued only if at least one target is visible.
        if (priorityenemies.Count > 0 && !unit.InRangedMode) {
            aievent = new AIPlannedEvent(null, null, unit, null, "Swap Weapon");
            plannedactions.Enqueue(aievent);
        }

        // The return inside makes this loop run once. Every remaining enemy gets a Ranged Attack
        // in ranking order.
        while (priorityenemies.Count > 0) {

            for (int i = 0; i < priorityenemies.Count; i++) {
                if (unit.characterClass == CharacterClass.Hunter || unit.characterClass == CharacterClass.Trapper || unit.characterClass == CharacterClass.Amazon) {
                    // Hunters, Trappers and Amazons may put one skill before each shot. Aimed Shot
                    // needs a distance above 3 hexes, Poison Sting needs an unpoisoned target, and
                    // Quick Shot is queued twice. Each option rolls its own chance.
                    if (unit.CanUseSkill("Aimed Shot") && CombatGridManager.instance.GetHexDistanceBetweenTiles(unit.currentTile, priorityenemies[i].currentTile) > 3 && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
                        aievent = new AIPlannedEvent(null, null, unit, priorityenemies[i], "Aimed Shot");
                        plannedactions.Enqueue(aievent);
                    }
                    else if (unit.CanUseSkill("Poison Sting") && priorityenemies[i].GetStatusEffects("Poison").Count <= 0 && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
                        aievent = new AIPlannedEvent(null, null, unit, priorityenemies[i], "Poison Sting");
                        plannedactions.Enqueue(aievent);
                    }
                    else if (unit.CanUseSkill("Quick Shot") && currentDifficultyLevel.quickshotChance > UnityEngine.Random.Range(1, 101)) {
                        aievent = new AIPlannedEvent(null, null, unit, priorityenemies[i], "Quick Shot");
                        plannedactions.Enqueue(aievent);
                        aievent = new AIPlannedEvent(null, null, unit, priorityenemies[i], "Quick Shot");
                        plannedactions.Enqueue(aievent);
                    }
                }
                aievent = new AIPlannedEvent(null, null, unit, priorityenemies[i], "Ranged Attack");
                plannedactions.Enqueue(aievent);
            }
            // Reached with at least one visible enemy, so this return is always true.
            return true;
        }



        return false;
    }

    public bool StandAndHit(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
        // A melee strike needs an action.
        if (unit.actionsRemaining <= 0) {
            //no actions left
            return false;
        }




        AIPlannedEvent aievent = null;
        List<soStrategyCharacter> neighbors = CombatGridManager.instance.GetNeighbourCharacters(unit.currentTile);

        // Only neighbours on the other side (isNPC differs from the unit's) remain. The loop runs
        // backwards so that RemoveAt does not skip entries.
        for (int i = neighbors.Count - 1; i >= 0; i--) {
            if(neighbors[i].isNPC == unit.isNPC) {
                neighbors.RemoveAt(i);
            }
        }
        if (neighbors.Count == 0) {
            return false;
        }

        // A unit holding a ranged weapon swaps before striking.
        if (unit.InRangedMode) {
            aievent = new AIPlannedEvent(null, null, unit, null, "Swap Weapon");
            plannedactions.Enqueue(aievent);
        }


        // The neighbour with the lowest focus is chosen; on a tie, the earlier one in the list is
        // kept.
        soStrategyCharacter lowestfoc = neighbors[0];
        for (int i = 0; i < neighbors.Count; i++) {
            if (neighbors[i].focus < lowestfoc.focus) {
                lowestfoc = neighbors[i];
            }
        }
        // The same Stun, Deft Strike, Swipe rules as the other melee behaviours, but here the
        // plain Melee Attack below is queued in every case, after any special skill chosen.
        if (lowestfoc.CalculateMeleeDamage(unit.meleeDamage, unit.meleeAccuracy, unit, false, "Melee Attack", 1) < lowestfoc.focus && 
            unit.CanUseSkill("Stun") && lowestfoc.GetStatusEffects("Stun").Count == 0 && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
            aievent = new AIPlannedEvent(null, null, unit, lowestfoc, "Stun");
            plannedactions.Enqueue(aievent);
        }
        else if (unit.CanUseSkill("Deft Strike") && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
            aievent = new AIPlannedEvent(null, null, unit, lowestfoc, "Deft Strike");
            plannedactions.Enqueue(aievent);
        }
        else if (unit.CanUseSkill("Swipe") && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
            aievent = new AIPlannedEvent(null, null, unit, lowestfoc, "Swipe");
            plannedactions.Enqueue(aievent);
        }
        aievent = new AIPlannedEvent(null, null, unit, lowestfoc, "Melee Attack");
        plannedactions.Enqueue(aievent);
        return true;
    }

    /// <summary>
    /// Moves part of the way toward a ranked enemy, fires from a tile with free line of sight, then
    /// queues a move back to the starting tile. When the target is close enough, it fires from
    /// where it stands.
    /// </summary>
    public bool RunAndGun(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
        //characters that ignore generally
        if (unit.characterClass == CharacterClass.Scout || unit.characterClass == CharacterClass.Shaman || unit.characterClass == CharacterClass.Civilian) {
            return false;
        }

        //some characters don't always run and gun
        if (unit.characterClass != CharacterClass.Hunter && unit.characterClass != CharacterClass.Trapper && unit.characterClass != CharacterClass.Amazon && UnityEngine.Random.Range(0, 101) < 90) {
            // Classes other than Hunter, Trapper and Amazon stop here on draws 0 to 89. The
            // integer draw spans 0 to 100, so only 11 of 101 draws continue.
            return false;
        }
        //if unit already is on fire, no shooting or eclipsing of the cover point behind them
        if (unit.currentTile.FireVisitor != null) {
            return false;
        }


        AIPlannedEvent aievent = null;

        List<soStrategyCharacter> neighbours = CombatGridManager.instance.GetNeighbourCharacters(unit.currentTile);

        // With an opponent adjacent, StandAndShoot is used instead; its StandAndHit step strikes
        // that neighbour.
        for (int j = 0; j < neighbours.Count; j++) {
            if (neighbours[j].isNPC != unit.isNPC) {
                return StandAndShoot(unit, enemies, allies);
            }
        }



        //end of checks on whether the unit can't use this skill

        if (!unit.InRangedMode) {
            // The swap to ranged comes before any planned move, so the unit walks out already
            // holding its ranged weapon.
            aievent = new AIPlannedEvent(null, null, unit, null, "Swap Weapon");
            plannedactions.Enqueue(aievent);
        }

        List<soStrategyCharacter> priorityenemies = GetRangedPriorityList(unit.currentTile, enemies);
        while (priorityenemies.Count > 0) {

            soStrategyCharacter enemy = priorityenemies[0];
            // Each enemy is popped before it is examined, so the loop ends when every ranked enemy
            // has been tried.
            priorityenemies.RemoveAt(0);
            List<CombatTileBehaviour> pathToEnemy = CombatGridManager.instance.GetPathFireless(unit.currentTile, enemy.currentTile);

            // Path Count includes the start tile and the enemy's tile, so Count - 3 steps end one
            // tile before the hex adjacent to the enemy. The cap at half of movesRemaining keeps
            // as many moves for the return as for the approach. For example, Count 10 with 6 moves
            // remaining gives min(7, 3) = 3.
            int maxMoves = Mathf.Min(pathToEnemy.Count - 3, unit.movesRemaining / 2);

            // A negative value comes from a path shorter than 3 tiles, including an empty path.
            // Only a warning is logged, and the next enemy is tried.
            if (maxMoves < 0) {
                Debug.LogWarning("AI found a zero or negative distance");
            }
            else if (maxMoves == 0) {
                // Without room to step out, the unit fires from where it stands only within 9
                // hexes. A farther target ends the whole behaviour with false rather than trying
                // the next enemy.
                if (CombatGridManager.instance.GetHexDistanceBetweenTiles(unit.currentTile, enemy.currentTile) > 9) {
                    return false;
                }
                if (unit.characterClass == CharacterClass.Hunter || unit.characterClass == CharacterClass.Trapper || unit.characterClass == CharacterClass.Amazon) {

                    if (Hailstorm(unit, enemies, allies, unit.currentTile)) {
                        return true;
                    }

                    // With maxMoves 0, the distance test reduces to the path having more than 3
                    // steps.
                    if(unit.CanUseSkill("Aimed Shot") && pathToEnemy.Count-1 - maxMoves > 3 && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
                        aievent = new AIPlannedEvent(null, null, unit, enemy, "Aimed Shot");
                        plannedactions.Enqueue(aievent);
                    }
                    else if (unit.CanUseSkill("Poison Sting") && enemy.GetStatusEffects("Poison").Count <= 0 && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
                        aievent = new AIPlannedEvent(null, null, unit, enemy, "Poison Sting");
                        plannedactions.Enqueue(aievent);
                    }
                    else if (unit.CanUseSkill("Quick Shot") && currentDifficultyLevel.quickshotChance > UnityEngine.Random.Range(1, 101)) {
                        aievent = new AIPlannedEvent(null, null, unit, enemy, "Quick Shot");
                        plannedactions.Enqueue(aievent);
                        aievent = new AIPlannedEvent(null, null, unit, enemy, "Quick Shot");
                        plannedactions.Enqueue(aievent);
                    }
                }
                aievent = new AIPlannedEvent(null, null, unit, enemy, "Ranged Attack");
                plannedactions.Enqueue(aievent);
                return true;
            }
            else {
                // Tiles are tried from the farthest allowed step back to step 1, so the first tile
                // that qualifies is the one deepest along the path.
                for (int i = maxMoves; i > 0; i--) {
                    //check if unit moved to this tile, the target would be in range
                    if (CombatGridManager.instance.GetHexDistanceBetweenTiles(pathToEnemy[i], enemy.currentTile) > 9) {
                        // A tile more than 9 hexes from the enemy is skipped.
                        continue;
                    }
                    // A tile that would put the unit farther from the enemy than it already is
                    // gets skipped.
                    if (CombatGridManager.instance.GetHexDistanceBetweenTiles(pathToEnemy[i], enemy.currentTile) > CombatGridManager.instance.GetHexDistanceBetweenTiles(unit.currentTile, enemy.currentTile)) {
                        continue;
                    }
                    int amountaoo = CombatGridManager.instance.GetAmountOfAttacksOfOpportuniesOnPath(unit.currentTile, pathToEnemy[i], true, true, true);
                    int amountback = CombatGridManager.instance.GetAmountOfAttacksOfOpportuniesOnPath(pathToEnemy[i], unit.currentTile, true, true, true);
                    // The tile is rejected if either the trip out or the trip back would draw an
                    // attack of opportunity.
                    if (amountaoo > 0 || amountback > 0) {
                        continue;
                    }

                    
                    bool hexlosfree = CombatGridManager.instance.isLOSFree(pathToEnemy[i], enemy.currentTile, new List<GameObject> { unit.gameObject, enemy.gameObject });
                    if (hexlosfree) {
                        // i is at most Count - 3, which is below Count - 1, so MoveTowardsUnit
                        // takes exactly i steps and returns i.
                        int pathindex = MoveTowardsUnit(unit, enemy, i, true);
                        // The tile where the unit will stand when it shoots; Hailstorm is judged
                        // from there.
                        CombatTileBehaviour pathfinaltile = CombatGridManager.instance.GetPathFireless(unit.currentTile, enemy.currentTile)[pathindex];

                    if (unit.characterClass == CharacterClass.Hunter || unit.characterClass == CharacterClass.Trapper || unit.characterClass == CharacterClass.Amazon) {
                        if (!Hailstorm(unit, enemies, allies, pathfinaltile)) {
                            if (unit.CanUseSkill("Aimed Shot") && pathToEnemy.Count - 1 - maxMoves > 3 && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
                                aievent = new AIPlannedEvent(null, null, unit, enemy, "Aimed Shot");
                                plannedactions.Enqueue(aievent);
                            }
                            else if (unit.CanUseSkill("Poison Sting") && enemy.GetStatusEffects("Poison").Count <= 0 && currentDifficultyLevel.otherSpecialAbilityChance > UnityEngine.Random.Range(1, 101)) {
                                aievent = new AIPlannedEvent(null, null, unit, enemy, "Poison Sting");
                                plannedactions.Enqueue(aievent);
                            }
                            else if (unit.CanUseSkill("Quick Shot") && currentDifficultyLevel.quickshotChance > UnityEngine.Random.Range(1, 101)) {
                                aievent = new AIPlannedEvent(null, null, unit, enemy, "Quick Shot");
                                plannedactions.Enqueue(aievent);
                                aievent = new AIPlannedEvent(null, null, unit, enemy, "Quick Shot");
                                plannedactions.Enqueue(aievent);
                            }
                        }
                    }



                    

                        // The Ranged Attack follows the approach moves and any skill. The closing
                        // Move targets the tile the unit started from, bringing it back after the
                        // shot.
                        aievent = new AIPlannedEvent(null, null, unit, enemy, "Ranged Attack");
                        plannedactions.Enqueue(aievent);
                        aievent = new AIPlannedEvent(null, unit.currentTile, unit, null, "Move");
                        plannedactions.Enqueue(aievent);
                        return true;
                    }
                }
            }
        }
        return false;
    }




	/// <summary>
	/// Support behaviour for Doctors and Shamans. It first tries to reach a hurt ally and queue
	/// Restore and Cure. Otherwise it walks toward the first living ally on the list, then heals
	/// it, strikes an adjacent opponent, curses, or shoots.
	/// </summary>
	public bool SupportAlly(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
		if (unit.characterClass != CharacterClass.Doctor && unit.characterClass != CharacterClass.Shaman) {
			return false;
		}


		// Allies come from the copied list, ordered by pathed distance, with ordinary (not
		// fire-free) paths.
		List<soStrategyCharacter> hurtallies = CombatGridManager.instance.getSortedPathedDistanceList (unit, allies, false);
		AIPlannedEvent aievent = null;
		for (int i = 0; i < hurtallies.Count; i++) {
			// Without Restore or Cure available, the healing pass is abandoned at once.
			if(!unit.CanUseSkill("Restore") && !unit.CanUseSkill("Cure")) {
				break;
			}
            // An ally counts as hurt when its focus is at or below 70 percent of maxFocus.
            if (hurtallies[i].isAlive() && hurtallies[i].focus / hurtallies[i].maxFocus <= 0.7f) {

                // The hurt ally must be reachable within the remaining moves and without attacks
                // of opportunity. The first hurt ally that fails this check ends the healing pass.
                if (CombatGridManager.instance.GetPath(unit.currentTile, hurtallies[i].currentTile).Count - 1 <= unit.movesRemaining &&
                    CombatGridManager.instance.GetAmountOfAttacksOfOpportuniesOnPath(unit.currentTile, hurtallies[i].currentTile, unit.isNPC, false, false) == 0) {
					if (unit.characterClass == CharacterClass.Doctor || unit.characterClass == CharacterClass.Shaman) {
						// The unit walks next to the ally, then both Restore and Cure are queued;
						// the CombatManager decides which of them is legal when they run.
						this.MoveTowardsUnit (unit, hurtallies [i], unit.movesRemaining, false);
						aievent = new AIPlannedEvent (null, null, unit, hurtallies [i], "Restore");
						plannedactions.Enqueue (aievent);
						aievent = new AIPlannedEvent (null, null, unit, hurtallies [i], "Cure");
						plannedactions.Enqueue (aievent);
						return true;
					}
				} else {
					break;
				}
			}
		}
		// Second pass: the first living ally in the list is handled, hurt or not, and every case
		// inside returns true.
		for (int i = 0; i < hurtallies.Count; i++) {
            if (hurtallies[i].isAlive()) {
                // A Tactical Move is queued ahead of the walk when the path toward the ally would
                // draw attacks of opportunity.
                if (CombatGridManager.instance.GetAmountOfAttacksOfOpportuniesOnPath(unit.currentTile, hurtallies[i].currentTile, unit.isNPC, false, false) > 0) {
                    aievent = new AIPlannedEvent(null, null, unit, null, "Tactical Move");
                    plannedactions.Enqueue(aievent);
                }
                // Here the walk may use the extra distance an action can buy. pathfinaltile, read
                // from the same GetPath route, is where it ends.
                int pathindex = MoveTowardsUnit(unit, hurtallies[i], unit.GetMaxMovementDistanceIncludingAction(), false);
                CombatTileBehaviour pathfinaltile = CombatGridManager.instance.GetPath(unit.currentTile, hurtallies[i].currentTile)[pathindex];




                // Any ally below 100 focus gets Restore and Cure queued after the walk, when
                // either skill is available.
                if (hurtallies[i].focus < 100) {
					if (unit.CanUseSkill ("Restore") || unit.CanUseSkill ("Cure")) {
						aievent = new AIPlannedEvent (null, null, unit, hurtallies [i], "Restore");
						plannedactions.Enqueue (aievent);
						aievent = new AIPlannedEvent (null, null, unit, hurtallies [i], "Cure");
						plannedactions.Enqueue (aievent);
						return true;
					}
				}




                // Opponents next to the end tile take priority: the unit swaps to melee if needed
                // and strikes the first one.
                if (CombatGridManager.instance.GetNeighbourCharactersTeam(pathfinaltile, false).Count > 0) {
                    List<soStrategyCharacter> enemyneighbors = CombatGridManager.instance.GetNeighbourCharactersTeam(pathfinaltile, false);
                    if (enemyneighbors.Count > 0) {
                        if (unit.InRangedMode) {
                            aievent = new AIPlannedEvent(null, null, unit, null, "Swap Weapon");
                            plannedactions.Enqueue(aievent);
                        }
                        aievent = new AIPlannedEvent(null, null, unit, enemyneighbors[0], "Melee Attack");
                        plannedactions.Enqueue(aievent);
                        return true;
                    }
                }
                else {
                    
                    // With Curse available, every enemy that is not yet cursed gets a Curse
                    // queued.
                    if (unit.CanUseSkill("Curse")) {
                        foreach(soStrategyCharacter enemy in enemies) {
                            if(enemy.GetStatusEffects("Curse").Count <= 0) {
                                aievent = new AIPlannedEvent(null, null, unit, enemy, "Curse");
                                plannedactions.Enqueue(aievent);
                            }
                        }
                        return true;
                    }
                    // Otherwise the nearest enemy with free line of sight from the end tile is
                    // shot.
                    if (unit.CanRanged) {
                        List<soStrategyCharacter> enemiessortlocal = CombatGridManager.instance.getSortedDistanceList(pathfinaltile, enemies);

                        foreach (soStrategyCharacter enemy in enemiessortlocal) {
                            List<GameObject> ignore = new List<GameObject>();
                            ignore.Add(unit.gameObject);
                            ignore.Add(enemy.gameObject);
                            if (CombatGridManager.instance.isLOSFree(pathfinaltile, enemy.currentTile, ignore)) {
                                if (!unit.InRangedMode) {
                                    aievent = new AIPlannedEvent(null, null, unit, null, "Swap Weapon");
                                    plannedactions.Enqueue(aievent);
                                }
                                aievent = new AIPlannedEvent(null, null, unit, enemy, "Ranged Attack");
                                plannedactions.Enqueue(aievent);
                                return true;
                            }
                        }
                    }
                }







                // Returns true once the walk is queued, even if no action followed it.
                return true;
			}
		}
		// Reached only when the list holds no living ally.
		return false;
	}



	public bool SeekSupport(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
		// Only a unit with 40 focus or less looks for a healer.
		if (unit.focus > 40) {
			return false;
		}

		// The unit is removed from the copied list so it cannot choose itself; callers hand in
		// copies for this reason.
		if (allies.Contains (unit)) {
			allies.Remove (unit);
		}

		List<soStrategyCharacter> supportallies = CombatGridManager.instance.getSortedPathedDistanceList (unit, allies, false);

		for (int i = 0; i < supportallies.Count; i++) {
			// Only Doctors and Shamans count as support. The first living one that passes the path
			// check is chosen.
			if(supportallies[i].characterClass == CharacterClass.Doctor || supportallies[i].characterClass == CharacterClass.Shaman) {
                if (supportallies[i].isAlive()) {
                    int attacksLeak = CombatGridManager.instance.GetAmountOfAttacksOfOpportuniesOnPath(unit.currentTile, supportallies[i].currentTile, unit.isNPC, false,false);
                    if (attacksLeak == 0) {
                        // With no attacks of opportunity on the way, the unit walks toward the
                        // healer, using the extra distance its action can buy.
                        MoveTowardsUnit(unit, supportallies[i], unit.GetMaxMovementDistanceIncludingAction(), false);
                        return true;
                    }
                    else if (attacksLeak >= 1 && unit.actionsRemaining > 0 && unit.movesRemaining > 0) {
                        // If the way does draw attacks, a Tactical Move is queued first, and the
                        // walk is limited to plain moves. Without an action or a move left, the
                        // next healer is tried instead.
                        AIPlannedEvent aievent = new AIPlannedEvent(null, null, unit, null, "Tactical Move");
                        plannedactions.Enqueue(aievent);
                        MoveTowardsUnit(unit, supportallies[i], unit.movesRemaining, false);
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Targets barricades only when no enemy can be reached. It walks to the nearest reachable
	/// barricade and queues a melee strike on it.
	/// </summary>
	public bool SmashBarricades(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
		if (unit.characterClass == CharacterClass.Hunter || unit.characterClass == CharacterClass.Trapper) {
			return false;
		}

		List<soBarricade> allbarricades = CombatManager.Instance.barricades;
		List<soStrategyCharacter> allsobarricades = new List<soStrategyCharacter> ();
		for (int i = 0; i < allbarricades.Count; i++) {
			// Each barricade is treated as a character, through the soStrategyCharacter component
			// on its GameObject.
			allsobarricades.Add (allbarricades [i].GetComponent<soStrategyCharacter> ());
		}

		// Any reachable enemy ends this behaviour, so other behaviours deal with that enemy.
		List<soStrategyCharacter> targets = CombatGridManager.instance.getSortedPathedDistanceList (unit, enemies, false);

		if (targets.Count > 0) {
			//enemies can be reached, no need to smash barricades
			return false;
		}




		List<soStrategyCharacter> barricades = CombatGridManager.instance.getSortedPathedDistanceList (unit, allsobarricades, false);
		AIPlannedEvent aievent = null;


		if (barricades.Count > 0) {
			if (unit.InRangedMode) {
				aievent = new AIPlannedEvent (null, null, unit, null, "Swap Weapon");
				plannedactions.Enqueue (aievent);
			}

			// The walk may use the extra distance an action can buy and stops next to the
			// barricade, so the following Melee Attack can hit it.
			this.MoveTowardsUnit(unit, barricades[0], unit.GetMaxMovementDistanceIncludingAction(), false);
			aievent = new AIPlannedEvent (null, null, unit, barricades[0], "Melee Attack");
			plannedactions.Enqueue (aievent);
			return true;
		}	
		return false;

	}

	public bool SmokeBomb(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
		if (!unit.CanUseSkill ("Smoke Bomb")) {
			return false;
		}
        //if unit already is on fire, no smoke bomb on top of them
        if (unit.currentTile.FireVisitor != null) {
            return false;
        }

        //this only works if the AI is within 15 tiles of at least one enemy and more than 5 tiles away
        List<soStrategyCharacter> sortedlist = CombatGridManager.instance.getSortedDistanceList (unit.currentTile, enemies);
		// Range in hexes to the nearest enemy. Both bounds are inclusive, so a distance of 5 or 15
		// is accepted and 4 or 16 is not.
		int minsmokeDistance = 5;
		int maxsmokeDistance = 15;

		if (sortedlist.Count == 0 || 
		   CombatGridManager.instance.GetHexDistanceBetweenTiles (unit.currentTile, sortedlist [0].currentTile) < minsmokeDistance 
		   || CombatGridManager.instance.GetHexDistanceBetweenTiles (unit.currentTile, sortedlist [0].currentTile) > maxsmokeDistance) {
			return false;
		}

		// Unlike the other ability checks, this test fails only when the draw is above the chance.
		// A chance of 30 therefore passes on draws 1 to 30 (30 of 100), where the "chance > draw"
		// tests elsewhere pass on 29.
		if (currentDifficultyLevel.otherSpecialAbilityChance < UnityEngine.Random.Range(1, 101)) {
			return false;
		}



		// The bomb is thrown only when no opponent stands adjacent, and it lands on the unit's own
		// tile.
		if (CombatGridManager.instance.GetNeighbourCharactersTeam (unit.currentTile, false).Count == 0) {
			AIPlannedEvent aievent = new AIPlannedEvent (null, unit.currentTile, unit, null, "Smoke Bomb");
			plannedactions.Enqueue (aievent);
			return true;
		}

		return false;
	}

	public bool ReviveAlly(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
		// Only a Doctor with Revive ready can take this behaviour.
		if (unit.characterClass != CharacterClass.Doctor || !unit.CanUseSkill ("Revive")) {
			return false;
		}

		if (currentDifficultyLevel.reviveChance < UnityEngine.Random.Range(1, 101)) {
			return false;
		}

		List<soStrategyCharacter> deadallies = new List<soStrategyCharacter> ();
		foreach (soStrategyCharacter ally in allies) {
			// A dead ally qualifies only when its tile is not occupied; the caster itself is
			// excluded.
			if (unit != ally && !ally.isAlive() && !ally.currentTile.tile.IsOccupied) {
				deadallies.Add (ally);
			}
		}

		foreach (soStrategyCharacter deadally in deadallies) {
			// The first dead ally reachable within the remaining moves is chosen. The Revive event
			// carries that ally's tile as its goal.
			if (CombatGridManager.instance.GetPath (unit.currentTile, deadally.currentTile).Count - 1 <= unit.movesRemaining) {
				AIPlannedEvent aievent = new AIPlannedEvent (null, deadally.currentTile, unit, null, "Revive");
				plannedactions.Enqueue (aievent);
				return true;
			}
		}

		return false;
	}

	public bool AnticipateOpening(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
		// Only Warriors use this, and not while the effect is already active on them.
		if (unit.characterClass != CharacterClass.Warrior || !unit.CanUseSkill ("Anticipate Opening") || unit.GetStatusEffects("Anticipate Opening").Count > 0) {
			return false;
		}

		if (currentDifficultyLevel.otherSpecialAbilityChance < UnityEngine.Random.Range(1, 101)) {
			return false;
		}

		// Distance in hexes to the nearest living enemy. It stays 999999 when no enemy is alive,
		// which blocks the skill.
		int bestDistance = 999999;
		foreach (soStrategyCharacter enemy in enemies) {
            if (enemy.isAlive()) {
                int checkDistance = CombatGridManager.instance.GetHexDistanceBetweenTiles(unit.currentTile, enemy.currentTile);
                if (checkDistance < bestDistance) {
                    bestDistance = checkDistance;
                }
            }
		}
		// Used only before the unit has moved this turn (moves still at maximum) and while it has
		// an action.
		if (bestDistance != 999999 && unit.movesRemaining == unit.maxMoves && unit.actionsRemaining > 0) {

            //greater distance for first turn, because of map positions, lesser distance otherwise

			if (bestDistance > 11 || (bestDistance > 4 && CombatManager.Instance.TurnCount == 0)) {
				// The threshold depends on the turn count. For example, a nearest enemy 8 hexes
				// away allows the skill when TurnCount is 0 but not later, while 12 hexes allows
				// it on any turn.
				AIPlannedEvent aievent = new AIPlannedEvent (null, null, unit, null, "Anticipate Opening");
				plannedactions.Enqueue (aievent);
				return true;
			}
		}
		return false;
	}

	public bool Terrify(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
		// Only a Shaman with Terrify ready can take this behaviour.
		if (unit.characterClass != CharacterClass.Shaman || !unit.CanUseSkill ("Terrify")) {
			return false;
		}

		if (currentDifficultyLevel.terrifyChance < UnityEngine.Random.Range(1, 101)) {
			return false;
		}

		// Terrify needs an opponent adjacent to the Shaman.
		List<soStrategyCharacter> neighborsOpponents = CombatGridManager.instance.GetNeighbourCharactersTeam (unit.currentTile, false);

		if (neighborsOpponents.Count == 0) {
			return false;
		}

		// The first adjacent opponent that meets one of three conditions is chosen: it stands next
		// to a tile with fire on it, the Shaman's own focus is below 30, or the opponent is
		// poisoned.
		foreach (soStrategyCharacter opponent in neighborsOpponents) {
			List<CombatTileBehaviour> surroundingTiles = CombatGridManager.instance.GetAllNeighbourTiles (opponent.currentTile);
			bool fireAbsouluteMost = false;
			foreach (CombatTileBehaviour surround in surroundingTiles) {
				if (surround.FireVisitor != null) {
					fireAbsouluteMost = true;
					break;
				}
			}
			if (fireAbsouluteMost || unit.focus < 30 || opponent.GetStatusEffects("Poison").Count > 0) {
				AIPlannedEvent aievent = new AIPlannedEvent (null, null, unit, opponent, "Terrify");
				plannedactions.Enqueue (aievent);
				return true;
			}
		}

		return false;

	}

    public bool Hailstorm(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies, CombatTileBehaviour unitLocation) {
        // Only a Trapper with Hailstorm ready and an action left can cast it.
        if(unit.characterClass != CharacterClass.Trapper || !unit.CanUseSkill("Hailstorm") || unit.actionsRemaining <= 0) {
            return false;
        }

        if (currentDifficultyLevel.hailstormChance < UnityEngine.Random.Range(1, 101)) {
            return false;
        }

        // Candidate targets are each enemy's tile plus its walkable neighbours. The HashSet keeps
        // a tile shared by several enemies from being scored twice.
        HashSet<CombatTileBehaviour> ctbsUsed = new HashSet<CombatTileBehaviour>();

        foreach(soStrategyCharacter enemy in enemies) {
            ctbsUsed.Add(enemy.currentTile);
            List<CombatTileBehaviour> neighbours = CombatGridManager.instance.GetAllNeighbourTiles(enemy.currentTile);
            foreach(CombatTileBehaviour neighbour in neighbours) {
                if (neighbour.tile.Iswalkable) {
                    ctbsUsed.Add(neighbour);
                }
            }
        }

        if(ctbsUsed.Count == 0) {
            return false;
        }
        CombatTileBehaviour beststorminglocation = null;
        int bestscore = -99999;
        List<GameObject> ignorelos = new List<GameObject>();
        foreach(CombatTileBehaviour ctb in ctbsUsed) {
            // Score: +50 when a player character stands on the tile and -60 when an NPC does; then
            // +50 for each neighbour found with team flag false and -60 for each found with true.
            // For example, a player on the tile with one adjacent player scores 100, above the
            // threshold of 80, while a lone player scores 50.
            int tilescore = 0;
            if(ctb.currentVisitorCharacter != null) {
                if (!ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isNPC) {
                    tilescore += 50;
                }
                else {
                    tilescore -= 60;
                }
            }
            tilescore += 50 * CombatGridManager.instance.GetNeighbourCharactersTeam(ctb, false).Count;
            tilescore -= 60 * CombatGridManager.instance.GetNeighbourCharactersTeam(ctb, true).Count;
            // Only tiles within 10 hexes of unitLocation count. The comparison is strict, so the
            // first tile reaching the best score keeps it.
            if(tilescore > bestscore && CombatGridManager.instance.GetHexDistanceBetweenTiles(unitLocation, ctb) <= 10) {
                ignorelos.Clear();
                ignorelos.Add(unit.gameObject);
                if (ctb.currentVisitorCharacter != null) {
                    ignorelos.Add(ctb.currentVisitorCharacter.gameObject);
                }
                    bestscore = tilescore;
                    beststorminglocation = ctb;
            }
        }
        // Nothing is cast unless the best tile scores above 80.
        if(bestscore > 80) {
            AIPlannedEvent aievent = new AIPlannedEvent(null, beststorminglocation, unit, null, "Hailstorm");
            plannedactions.Enqueue(aievent);
            return true;
        }

        return false;
    }

	/// <summary>
	/// Scout-only. It charges a nearby enemy it can reach this turn; otherwise it stays on cover,
	/// or walks to the reachable cover tile that blocks line of sight from the most enemies.
	/// </summary>
	public bool ScoutDefensive(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
        //scout will not attempt defensive if unit already is on fire
        if (unit.currentTile.FireVisitor != null) {
            return false;
        }

		if (unit.characterClass != CharacterClass.Scout) {
			return false;
		}


        bool avoidOpportunity = true;
        // The flag selects fire-free paths first; ordinary paths are used only if no enemy is
        // reachable that way.
        List<soStrategyCharacter> priorityenemies = CombatGridManager.instance.getSortedPathedDistanceList(unit, enemies, avoidOpportunity);

        if (priorityenemies.Count == 0) {
            avoidOpportunity = false;
            priorityenemies = CombatGridManager.instance.getSortedPathedDistanceList(unit, enemies, avoidOpportunity);
        }

        // Step count to the top enemy, or -1 when there is none.
        int nearestenemydistance = -1;

        if(priorityenemies.Count > 0) {
            if (avoidOpportunity) {
                nearestenemydistance = CombatGridManager.instance.GetPathFireless(unit.currentTile, priorityenemies[0].currentTile).Count - 1;
            }
            else {
                nearestenemydistance = CombatGridManager.instance.GetPath(unit.currentTile, priorityenemies[0].currentTile).Count - 1;
            }
        }

		// The charge needs an enemy 2 or more steps away and within the remaining moves. The unit
		// walks next to it and strikes.
		if (priorityenemies.Count > 0 && nearestenemydistance > 1 && nearestenemydistance <= unit.movesRemaining) {
			MoveTowardsUnit (unit, priorityenemies [0], unit.movesRemaining, avoidOpportunity);
			AIPlannedEvent aievent = new AIPlannedEvent (null, null, unit, priorityenemies [0], "Melee Attack");
			plannedactions.Enqueue (aievent);
			return true;
		} else {
			// A Scout already on cover counts as planned, with no event queued.
			if (unit.currentTile.tile.ContainsCoverPoint) {
				return true;
			}
			//begin cover point search algorithm
			CombatTileBehaviour chosentile = null;

			List<CombatTileBehaviour> innerlist = null;
			List<CombatTileBehaviour> outerlist = null;
			// The search radius is the remaining moves, while the path test below allows the
			// longer distance an action can buy.
			CombatGridManager.instance.GetHexesWithinDistance (unit.currentTile, unit.movesRemaining,unit.movesRemaining, out innerlist, out outerlist);



			//check which tiles have valid cover points
			for (int i = innerlist.Count - 1; i >= 0; i--) {
				if (!innerlist [i].tile.ContainsCoverPoint) {
					innerlist.RemoveAt (i);
				}
			}


			// Starts at -1, so any tile that passes the path checks is picked, even when it blocks
			// no enemy.
			int chosennumber = -1;
			//now we have the valid cover points, check if taking them would mean line of sight to enemies
			for (int i = 0; i < innerlist.Count; i++) {
				if (innerlist [i].tile.Iswalkable && !innerlist [i].tile.IsOccupied) {
					List<CombatTileBehaviour> validpathcheck = CombatGridManager.instance.GetPathFireless (unit.currentTile, innerlist [i]);
					// Same path rules as in DefensiveCoverShooting, except that the step limit
					// includes the distance an action can buy.
					if (validpathcheck.Count > 1 && validpathcheck.Count <= unit.GetMaxMovementDistanceIncludingAction () + 1 &&
						CombatGridManager.instance.GetAmountOfAttacksOfOpportuniesOnPath (unit.currentTile, innerlist [i], true, true, true) <= 0) {
						int totalenemies = 0;
						int visibleenemies = 0;
						for (int j = 0; j < enemies.Count; j++) {
							soStrategyCharacter soenemy = enemies [j];
                            if (soenemy.isAlive()) {
                                totalenemies++;
                                if (!CombatGridManager.instance.isLOSFree(soenemy.currentTile, innerlist[i], new List<GameObject> { soenemy.gameObject, unit.gameObject })) {
                                    visibleenemies++;
                                }
                            }
						}
						// The tile with the most enemies whose line of sight is not free wins.
						// Ties keep the earlier tile because the comparison is strict.
						if (visibleenemies > chosennumber) {
							chosentile = innerlist [i];
							chosennumber = visibleenemies;
						}
					}
				}
			}

			if (chosentile != null) {
				List<CombatTileBehaviour> movepath = CombatGridManager.instance.GetPathFireless (unit.currentTile, chosentile);
				// The loop runs to the last path tile, so the unit ends on the chosen cover tile.
				for (int i = 1; i < movepath.Count; i++) {
					AIPlannedEvent aievent = new AIPlannedEvent (null, movepath[i], unit, null, "Move");
					plannedactions.Enqueue (aievent);
				}
                return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Shaman melee. The Shaman strikes an adjacent opponent if there is one; otherwise it walks
	/// next to a player unit and strikes it, provided it can get there this turn without drawing
	/// any attack of opportunity on the way.
	/// </summary>
	public bool ShamanMelee(soStrategyCharacter unit, List<soStrategyCharacter> enemies, List<soStrategyCharacter> allies) {
        if (unit.characterClass != CharacterClass.Shaman) {
            return false;
        }

        if (unit.actionsRemaining <= 0) {
            return false;
        }

        // An adjacent opponent is handled by StandAndHit, which queues its own events.
        if (StandAndHit(unit, enemies, allies)) {
            return true;
        }



        // Tiles of living player units are the candidate targets. The check below confirms a
        // non-NPC character actually stands on each tile.
        List<CombatTileBehaviour> alliedporttiles = new List<CombatTileBehaviour>();
        for(int i = 0;i < CombatManager.Instance.friendlyunits.Count;i++) {
            if (CombatManager.Instance.friendlyunits[i].isAlive()) {
                alliedporttiles.Add(CombatManager.Instance.friendlyunits[i].currentTile);
            }
        }

        AIPlannedEvent aievent = null;

        foreach(CombatTileBehaviour porttile in alliedporttiles) {
            if (porttile.currentVisitorCharacter != null) {
                soStrategyCharacter porttarget = porttile.currentVisitorCharacter.GetComponent<soStrategyCharacter>();
                if (!porttarget.isNPC) {
                    List<CombatTileBehaviour> pathtoTarget = CombatGridManager.instance.GetPathFireless(unit.currentTile, porttile);
                    // This only passes when movesRemaining covers the number of steps needed to
                    // stand next to the target.
                    if (pathtoTarget.Count > 1 && unit.movesRemaining >= (pathtoTarget.Count - 2)) {
                        bool attacksExpected = true;

                        // Every tile the Shaman would leave (path indices 0 to Count - 3) is
                        // checked. attacksExpected is set to false as soon as leaving one of them
                        // draws an attack, and that target is then skipped.
                        for (int i = 0; i < pathtoTarget.Count - 2; i++) {
                            int amountattacks = CombatGridManager.instance.GetAmountOfAttacksOfOpportunityLeavingHex(pathtoTarget[i], true);
                            if (amountattacks > 0) {
                                attacksExpected = false;
                                break;
                            }
                        }

                        if (attacksExpected) {
                            // Moves go to tiles 1 through Count - 2, ending next to the target.
                            // For example, a 5-tile path gives moves onto indices 1, 2 and 3, and
                            // needs movesRemaining of at least 3.
                            for (int i = 1; i < pathtoTarget.Count - 1; i++) {
                                aievent = new AIPlannedEvent(null, pathtoTarget[i], unit, null, "Move");
                                plannedactions.Enqueue(aievent);
                            }
                            // The first target that passes ends the search with one Melee Attack.
                            aievent = new AIPlannedEvent(null, null, unit, porttarget, "Melee Attack");
                            plannedactions.Enqueue(aievent);
                            return true;
                        }
                    }
                }
            }
        }
        
        return false;
    }





    /// <summary>
    /// Civilian behaviour. With an adjacent target it strikes on roughly half the draws; otherwise
    /// it walks to the reachable tile farthest from its nearest target. It yields one frame at the
    /// end, and the caller waits for that.
    /// </summary>
    IEnumerator CivilianAI(soStrategyCharacter unit, List<soStrategyCharacter> enemies) {
        if (unit.characterClass != CharacterClass.Civilian) {
            yield break;
        }

        List<soStrategyCharacter> neighborEnemies = CombatGridManager.instance.GetNeighbourCharacters(unit.currentTile);

        bool enemyNeighbour = false;
        soStrategyCharacter target = null;

        // If several neighbours are targets, the last one found becomes the target.
        foreach (soStrategyCharacter neighbor in neighborEnemies) {
            if (enemies.Contains(neighbor)) {
                enemyNeighbour = true;
                target = neighbor;
            }
        }


        AIPlannedEvent aievent = null;

        // The strike happens only on draws 1 to 49 (49 of 100), and needs an action. A failed draw
        // leads to fleeing instead.
        if (enemyNeighbour && unit.actionsRemaining > 0 && UnityEngine.Random.Range(1, 101) < 50) {
            if (unit.InRangedMode) {
                aievent = new AIPlannedEvent(null, null, unit, null, "Swap Weapon");
                plannedactions.Enqueue(aievent);
            }
            aievent = new AIPlannedEvent(null, null, unit, target, "Melee Attack");
            plannedactions.Enqueue(aievent);
        }
        else {
            List<CombatTileBehaviour> tilespath = new List<CombatTileBehaviour>();
            List<CombatTileBehaviour> tilespath2 = new List<CombatTileBehaviour>();
            // Both distance lists are filled, the first by remaining moves and the second by the
            // distance including the action. They are then merged into one candidate list.
            CombatGridManager.instance.GetHexesWithinDistance(unit.currentTile, unit.movesRemaining, unit.GetMaxMovementDistanceIncludingAction(), out tilespath, out tilespath2);
            tilespath2.AddRange(tilespath);

            //the civilian moves to the reachable tile that is farthest from its nearest enemy

            float highestdistance = 0f;
            CombatTileBehaviour endtile = null;

            foreach (CombatTileBehaviour cctb in tilespath2) {
                if (!cctb.tile.Iswalkable || cctb.tile.IsOccupied) {
                    continue;
                }
                // Distance to the nearest target from this tile, measured on the ground plane
                // only: the Y coordinate is zeroed on both ends.
                float localShortest = 100000000f;
                for (int i = 0; i < enemies.Count; i++) {
                    float thisdist = Vector3.Distance(new Vector3(cctb.transform.position.x, 0, cctb.transform.position.z), new Vector3(enemies[i].currentTile.transform.position.x, 0, enemies[i].currentTile.transform.position.z));
                    if (thisdist < localShortest) {
                        localShortest = thisdist;
                    }
                }
                // The comparison is strict, so the first tile with the best distance is kept.
                if (localShortest > highestdistance) {
                    highestdistance = localShortest;
                    endtile = cctb;
                }
            }

            if (endtile != null) {
                // A single Move event with only a goal tile is queued for the whole flight.
                aievent = new AIPlannedEvent(null, endtile, unit, null, "Move");
                plannedactions.Enqueue(aievent);
            }

        }
        // One frame's yield, so the caller's yield return resumes on the next frame.
        yield return null;

    }

    /// <summary>
    /// Plans the walk to the nearest escape zone. It uses a detour around tiles that player units
    /// could punish, unless that detour is missing, much longer, or starting would draw attacks
    /// anyway.
    /// </summary>
    public bool GoalEscape(soStrategyCharacter unit, List<soStrategyCharacter> targetscloned, List<soStrategyCharacter> alliedcloned) {
        AIPlannedEvent aievent = null;
        List<CombatTileBehaviour> escapezones = CombatGridManager.instance.escapeZones;
        if(escapezones == null || escapezones.Count <= 0) {
            Debug.LogError("No escape zones for the AI to escape to");
            return false;
        }

        // A unit already standing on an escape zone counts as done, and nothing is queued.
        if (unit.currentTile.tile.ContainsEscapeZone) {
            return true;
        }

        int closestdistance = 9999999;
        Dictionary<CombatTileBehaviour, int> possibleescape = new Dictionary<CombatTileBehaviour, int>();

        // An escape tile is considered only if it is walkable, unoccupied, and reachable with a
        // path of at least two tiles. Its path length is stored with it.
        for (int i = 0; i < escapezones.Count; i++) {
            if (escapezones[i].tile.Iswalkable && !escapezones[i].tile.IsOccupied) {
                List<CombatTileBehaviour> ctbs = CombatGridManager.instance.GetPath(unit.currentTile, escapezones[i]);
                if (ctbs.Count >= 2 && ctbs.Count < closestdistance) {
                    possibleescape.Add(escapezones[i], ctbs.Count);
                }
            }
        }

        // The body ends with a return, so only the zone with the shortest path is ever planned.
        while(possibleescape.Count > 0) {
            int minDistance = 999999999;
            CombatTileBehaviour mintile = null;
            foreach(KeyValuePair<CombatTileBehaviour, int> kv in possibleescape) {
                if(kv.Value < minDistance) {
                    mintile = kv.Key;
                    minDistance = kv.Value;
                }
            }

            List<CombatTileBehaviour> ctbs = CombatGridManager.instance.GetPath(unit.currentTile, mintile);


            // Forbidden tiles are the free, walkable tiles next to any living player unit that
            // still has an attack of opportunity left.
            List<CombatTileBehaviour> forbiddenctbs = new List<CombatTileBehaviour>();
            for (int i = 0; i < CombatManager.Instance.friendlyunits.Count; i++) {
                soStrategyCharacter friendly = CombatManager.Instance.friendlyunits[i];
                if (friendly.isAlive() && friendly.attackOfOpportunityRemaining > 0) {
                    foreach (CombatTileBehaviour ctb in CombatGridManager.instance.GetAllNeighbourTiles(friendly.currentTile)) {
                        if (ctb.tile.Iswalkable && !ctb.tile.IsOccupied && !forbiddenctbs.Contains(ctb)) {
                            forbiddenctbs.Add(ctb);
                        }
                    }
                }
            }

            // The detour path avoids the forbidden tiles. An empty list is passed as the other
            // tile list.
            List<CombatTileBehaviour> ctbs2 = CombatGridManager.instance.GetPath(unit.currentTile, mintile, forbiddenctbs, new List<CombatTileBehaviour>());




            // The direct path is used, behind a Tactical Move, when the detour is missing, when it
            // is 10 or more tiles longer, or when leaving the current hex draws an attack anyway.
            // For example, with a direct path of 8 tiles, a 17-tile detour is taken but an 18-tile
            // detour is not.
            if (ctbs2.Count == 0 || ctbs2.Count >= (ctbs.Count + 10) || 
                CombatGridManager.instance.GetAmountOfAttacksOfOpportunityLeavingHex (unit.currentTile, true) > 0) {

				aievent = new AIPlannedEvent (unit.currentTile, null, unit, null, "Tactical Move");
				plannedactions.Enqueue (aievent);
				for(int i = 0;i < ctbs.Count - 1;i++) {
					aievent = new AIPlannedEvent (ctbs [i], ctbs [i + 1], unit, null, "Move");
					plannedactions.Enqueue(aievent);
				}
			}
			else {
				// Each step of the detour is queued as a Move with consecutive start and goal
				// tiles.
				for (int i = 0; i < ctbs2.Count - 1; i++) {
					aievent = new AIPlannedEvent (ctbs2 [i], ctbs2 [i + 1], unit, null, "Move");
					plannedactions.Enqueue (aievent);
				}
			}
            return true;
        }

        return false;
    }

    /// <summary>
    /// This method analyses the battlefield to handle specific cases where the AI behavior should change.
    /// For instance, if allies are all scouts and the battle is won by dying, they will all function in a defensive state.
    /// </summary>
    public void AnalyzeBattlefield() {
        // Counts ranged classes among the pending units, only when the victory condition is
        // elimination.
        if (CombatManager.Instance.victoryCondition == VictoryCondition.Elimination) {
            float totalranged = 0;
            float totalunits = 0;
            foreach (soStrategyCharacter unit in pendingunits) {
                if (unit.characterClass == CharacterClass.Amazon || unit.characterClass == CharacterClass.Hunter || unit.characterClass == CharacterClass.Trapper) {
                    totalranged++;
                }
                totalunits++;
            }
            if (totalranged >= 4) {
                //this AI could change towards a more conservative approach (too much ranged fire for a melee approach to do good)
            }
        }
    }




    /// <summary>
    /// This method moves towards a target with spendable moves, and returns how many moves are taken into account
    /// </summary>
    /// <returns>Number of moves.</returns>
    /// <param name="unit">Unit that moves.</param>
    /// <param name="target">Target character.</param>
    /// <param name="spendableMoves">Total number of moves available.</param>
    /// <param name="blockFire">If set to <c>true</c> block fire, otherwise don't block.</param>
    int MoveTowardsUnit(soStrategyCharacter unit, soStrategyCharacter target, int spendableMoves, bool blockFire) {
        List<CombatTileBehaviour> walkPath = new List<CombatTileBehaviour>();
        if (blockFire) {
            walkPath = CombatGridManager.instance.GetPathFireless(unit.currentTile, target.currentTile);
        }
        else {
            walkPath = CombatGridManager.instance.GetPath(unit.currentTile, target.currentTile);
        }

        // A path of two tiles or fewer means no route, the same tile, or already adjacent. Nothing
        // is queued and 0 is returned.
        if (walkPath.Count <= 2) {
			return 0;
        }
        else {
            int pathindex = 0;
            // The walk stops one tile short of the target's tile. For example, a 6-tile path (5
            // steps) with 7 spendable moves gives pathindex 4, while only 3 spendable moves gives
            // 3.
            if (spendableMoves >= walkPath.Count - 1) {
                //if total distance is less than moves: go as far as possible towards the target (total distance - 1 last step)
                pathindex = walkPath.Count - 2;
            }
            else {
                //if total distance is more than moves that can be used: go towards target with moves that can be used
                pathindex = spendableMoves;
            }
            // Each step is queued as a Move from walkPath[i] to walkPath[i + 1]. The returned
            // count is also the index of the end tile in this same path, which callers rely on.
            for (int i = 0; i < pathindex; i++) {
                AIPlannedEvent aievent = new AIPlannedEvent(walkPath[i], walkPath[i + 1], unit, null, "Move");
                plannedactions.Enqueue(aievent);
            }
            return pathindex;
        }
    }
	/// <summary>
	/// Returns the tile a given number of steps along GetPath toward the target without queuing
	/// anything, for example walkPath[3] on a 6-tile path with distance 3. It returns null for a
	/// path of two tiles or fewer, or when the path is too short for the distance.
	/// </summary>
	CombatTileBehaviour GetTileMovingTowardsUnit(soStrategyCharacter unit, soStrategyCharacter target, int distance) {
		List<CombatTileBehaviour> walkPath = CombatGridManager.instance.GetPath (unit.currentTile, target.currentTile);
		if (walkPath.Count <= 2) {
			return null;
		} else {
            if(walkPath.Count <= distance) {
                Debug.LogError("Incorrect distance calculations");
                return null;
            }
            return walkPath [distance];
		}
	}

    /// <summary>
    /// Hands one event to the CombatManager, which checks whether the event is legal and runs it.
    /// Update calls this once per idle frame.
    /// </summary>
    public void ExecutePlannedMove() {
        if (plannedactions.Count > 0) {
            AIPlannedEvent aievent = plannedactions.Dequeue();
            Debug.LogWarning("Trying to execute event " + aievent.skillname);
            // The weapon mode is read when the event runs, not when it was planned, so a Swap
            // Weapon queued earlier has already taken effect.
            CombatManager.Instance.ExecuteMoveIfLegal(false, aievent.starthex, aievent.goalhex, aievent.mainchar, aievent.targetchar, aievent.skillname, aievent.mainchar.InRangedMode);
        }
    }

    /// <summary>
    /// This method examines a list of targets from the perspective of a character moving towards them for a melee attack. It assigns each of them a score based
    /// on their remaining focus, their defence, how many of their allies stand next to them and how far away they are.
    /// </summary>
    /// <returns>List of sorted characters.</returns>
    /// <param name="ctb">Starting tile.</param>
    /// <param name="targets">List of targets to check.</param>
    /// <param name="withinAttackRange">Spendable number of tiles.</param>
    /// <param name="maxMoves">Max moves allowed for the character.</param>
    /// <param name="blockFire">If set to <c>true</c> avoid fire tiles.</param>
    public List<soStrategyCharacter> GetMeleePriorityList(CombatTileBehaviour ctb, List<soStrategyCharacter> targets, int withinAttackRange, int maxMoves, bool blockFire) {
        // meleeFocus is the chance of using the full scoring. A value of 70 scores properly on
        // draws 1 to 69 and falls back to the distance-only ranking otherwise.
        if (currentDifficultyLevel.meleeFocus < UnityEngine.Random.Range(1, 101)) {
            return GetStupidMeleePriorityList(ctb, targets, withinAttackRange, maxMoves, blockFire);
        }

        Dictionary<soStrategyCharacter, int> baselist = new Dictionary<soStrategyCharacter, int>();
        List<soStrategyCharacter> outputlist = new List<soStrategyCharacter>();

        foreach (soStrategyCharacter target in targets) {
            // Score = 20 + (100 - focus) - defence / 2 + 50 for each neighbour of the target found
            // with team flag true, then adjusted by distance below. For example, focus 40, defence
            // 20 and one such neighbour give 120.
            int priorityscore = 20;
            priorityscore += (100 - (int)target.focus);
            priorityscore -= ((int)target.defence / 2);
            int neighborOpponents = CombatGridManager.instance.GetNeighbourCharactersTeam(target.currentTile, true).Count;
            priorityscore += (50 * neighborOpponents);
            int distance = -1;
            if (blockFire) {
                distance = CombatGridManager.instance.GetPathFireless(ctb, target.currentTile).Count - 1;
            }
            else {
                distance = CombatGridManager.instance.GetPath(ctb, target.currentTile).Count - 1;
            }
            // An empty path gives a distance of -1, and that target is left out of the result.
            if (distance == -1) {
                //no valid path, skip
                continue;
            }
            else {
                // Continuing the example, a distance of 3 with a withinAttackRange of 5 triples
                // the score to 360. A target more than twice maxMoves away has its score halved
                // instead.
                if (distance <= withinAttackRange) {
                    //if target is within melee range, triple priority score
                    priorityscore *= 3;
                }
                else if (distance > maxMoves*2) {
                    //if target is very far away, reduce half the score
                    priorityscore /= 2;
                }
                baselist.Add(target, priorityscore);
            }

        }


        // The list is built by repeatedly taking the highest remaining score, so the result runs
        // from best to worst.
        while (baselist.Count > 0) {
            int highestvalue = -1000000;
            soStrategyCharacter chosenchar = null;
            foreach (KeyValuePair<soStrategyCharacter, int> kv in baselist) {
                if (kv.Value > highestvalue) {
                    chosenchar = kv.Key;
                    highestvalue = kv.Value;
                }
            }
            outputlist.Add(chosenchar);
            baselist.Remove(chosenchar);
        }


        return outputlist;
    }

    /// <summary>
    /// The distance-only ranking used when the melee focus roll fails. Every reachable target
    /// scores 60 within range, 10 beyond twice maxMoves, and 20 otherwise, and unreachable targets
    /// are left out.
    /// </summary>
    public List<soStrategyCharacter> GetStupidMeleePriorityList(CombatTileBehaviour ctb, List<soStrategyCharacter> targets, int withinAttackRange, int maxMoves, bool blockFire) {
        Dictionary<soStrategyCharacter, int> baselist = new Dictionary<soStrategyCharacter, int>();
        List<soStrategyCharacter> outputlist = new List<soStrategyCharacter>();

        foreach (soStrategyCharacter target in targets) {
            int priorityscore = 20;
            int distance = -1;
            if (blockFire) {
                distance = CombatGridManager.instance.GetPathFireless(ctb, target.currentTile).Count - 1;
            }
            else {
                distance = CombatGridManager.instance.GetPath(ctb, target.currentTile).Count - 1;
            }
            if (distance == -1) {
                //no valid path, skip
                continue;
            }
            else {
                if (distance <= withinAttackRange) {
                    //if target is within melee range, triple priority score
                    priorityscore *= 3;
                }
                else if (distance > maxMoves * 2) {
                    //if target is very far away, reduce half the score
                    priorityscore /= 2;
                }
                baselist.Add(target, priorityscore);
            }

        }


        while (baselist.Count > 0) {
            int highestvalue = -1000000;
            soStrategyCharacter chosenchar = null;
            foreach (KeyValuePair<soStrategyCharacter, int> kv in baselist) {
                if (kv.Value > highestvalue) {
                    chosenchar = kv.Key;
                    highestvalue = kv.Value;
                }
            }
            outputlist.Add(chosenchar);
            baselist.Remove(chosenchar);
        }


        return outputlist;
    }


    /// <summary>
    /// This method examines a list of targets from the perspective of a character shooting at them at distance. It assigns each of them a score based
    /// on factors such as the health it's left, its defence, and the distance (closer targets score higher).
    /// </summary>
    /// <returns>List of sorted characters.</returns>
    /// <param name="ctb">Starting tile.</param>
    /// <param name="targets">List of targets to check.</param>
    public List<soStrategyCharacter> GetRangedPriorityList(CombatTileBehaviour ctb, List<soStrategyCharacter> targets) {
        // rangedFocus works like meleeFocus: a failed draw switches to the distance-only ranking.
        if (currentDifficultyLevel.rangedFocus < UnityEngine.Random.Range(1, 101)) {
            return GetStupidRangedPriorityList(ctb, targets);
        }

        Dictionary<soStrategyCharacter, int> baselist = new Dictionary<soStrategyCharacter, int>();
        List<soStrategyCharacter> outputlist = new List<soStrategyCharacter>();

        foreach (soStrategyCharacter target in targets) {

            // Score = 20 + (100 - focus) - defence / 2, divided by distance + 3 with integer
            // division. For example, focus 50 and defence 10 give 65, which becomes 13 at 2 hexes
            // and 5 at 10 hexes.
            int priorityscore = 20;
            priorityscore += (100 - (int)target.focus);
            priorityscore -= ((int)target.defence / 2);

            int distance = CombatGridManager.instance.GetHexDistanceBetweenTiles(ctb, target.currentTile);
            // Unlike the melee ranking, no path is checked here, so every target is ranked
            // regardless of reachability.
            priorityscore /= (distance + 3);

            baselist.Add(target, priorityscore);


        }


        // Taking the highest remaining score each time orders the result from best to worst.
        while (baselist.Count > 0) {
            int highestvalue = -1000000;
            soStrategyCharacter chosenchar = null;
            foreach (KeyValuePair<soStrategyCharacter, int> kv in baselist) {
                if (kv.Value > highestvalue) {
                    chosenchar = kv.Key;
                    highestvalue = kv.Value;
                }
            }
            outputlist.Add(chosenchar);
            baselist.Remove(chosenchar);
        }


        return outputlist;
    }

    /// <summary>
    /// Ranks by distance alone as 20 / (distance + 3) with integer division: 6 at 0 hexes, 5 at 1,
    /// 4 at 2, 3 at 3, and 0 from 18 hexes on.
    /// </summary>
    public List<soStrategyCharacter> GetStupidRangedPriorityList(CombatTileBehaviour ctb, List<soStrategyCharacter> targets) {
        Dictionary<soStrategyCharacter, int> baselist = new Dictionary<soStrategyCharacter, int>();
        List<soStrategyCharacter> outputlist = new List<soStrategyCharacter>();

        foreach (soStrategyCharacter target in targets) {

            int priorityscore = 20;

            int distance = CombatGridManager.instance.GetHexDistanceBetweenTiles(ctb, target.currentTile);
            priorityscore /= (distance + 3);

            baselist.Add(target, priorityscore);


        }


        while (baselist.Count > 0) {
            int highestvalue = -1000000;
            soStrategyCharacter chosenchar = null;
            foreach (KeyValuePair<soStrategyCharacter, int> kv in baselist) {
                if (kv.Value > highestvalue) {
                    chosenchar = kv.Key;
                    highestvalue = kv.Value;
                }
            }
            outputlist.Add(chosenchar);
            baselist.Remove(chosenchar);
        }


        return outputlist;
    }
}
