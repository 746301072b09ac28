/*
 * Runs client-side replay actions one at a time through a queue. An action starts when it is added
 * and nothing is running, or when Update finds the manager idle with work waiting. Each action
 * must end by calling one of the FinishedClientReplay overloads, which removes it and then either
 * starts the next action or ends execution. While an action runs, both this manager's flag and
 * CombatManagerMulti.isExecuting are set. When the queue empties, unit and skill selections are
 * reset for the next player input.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatStepManagerMulti : CombatStepManager {
    private static CombatStepManagerMulti instance;
    public static CombatStepManagerMulti Instance {
        get {
            if (instance == null) {
                instance = GameObject.Find ("CombatManagerMulti").GetComponent<CombatStepManagerMulti> ();
            }
            return instance;
        }
    }

    private bool isClientExecuting;
    public bool IsClientExecuting { get { return isClientExecuting; } }
    private Queue<System.Action> clientQueue;

    private string currentFunctionName;

    void Start() {
        clientQueue = new Queue<System.Action> ();
    }

    void Update() {
        if (! isClientExecuting && clientQueue.Count > 0) {
            StartNextReplay ();
        }
    }

    public void FinishedClientReplay() {
        // The action is removed only here, because StartNextReplay peeks. It stays at the head of
        // the queue until it reports completion.
        System.Action a = clientQueue.Dequeue ();
        Debug.LogError("Removing from Queue: " + a);
        CombatGridManager.instance.RedrawHexes();
        if (clientQueue.Count > 0) {
            StartNextReplay ();
        }
        else {
            isClientExecuting = false;
            CombatManagerMulti.Instance.isExecuting = false;
            // On the enemy turn, the first enemy with exactly one Quick Shot effect is selected
            // with that skill. The early return skips the final selection clear.
            if (CombatManagerMulti.Instance.CurrentTurn == Turn.Enemy) {
                for(int i=0; i < CombatManagerMulti.Instance.enemyunits.Count; i++) {
                    if (CombatManagerMulti.Instance.enemyunits[i].GetStatusEffects("Quick Shot").Count == 1) {
                        CombatManagerMulti.Instance.ClearAllSelections();
                        CombatManagerMulti.Instance.Currentunit = CombatManagerMulti.Instance.enemyunits[i];
                        CombatManagerMulti.Instance.Currentskill = "Quick Shot";
                        CombatGridManager.instance.RedrawHexes();
                        return;
                    }
                }
            }
            CombatManagerMulti.Instance.ClearAllSelections();
            
            CombatGridManager.instance.RedrawHexes();
        }
    }
    
    public void FinishedClientReplay(soStrategyCharacter soChar, string currentphase) {
        // Null characters, non-NPCs, characters without the multi component, and cases with no
        // active turn fall back to the plain completion path.
        if (soChar == null || ! soChar.isNPC || soChar.GetComponent<soStrategyCharacterMulti>() == null
            || CombatManagerMulti.Instance.CurrentTurn == Turn.None) {
            FinishedClientReplay ();
            return;
        }
        soStrategyCharacterMulti soCharMulti = soChar.GetComponent<soStrategyCharacterMulti> ();
        System.Action a = clientQueue.Dequeue ();
        Debug.LogError ("Removing from Queue: " + a);
        CombatGridManager.instance.RedrawHexes();
        if (clientQueue.Count > 0) {
            StartNextReplay ();
        } else {
            isClientExecuting = false;
            CombatManagerMulti.Instance.isExecuting = false;
            // Selections are dropped when another unit, or none, is currently selected.
            if (CombatManagerMulti.Instance.Currentunit == null ||
                CombatManagerMulti.Instance.Currentunit != soCharMulti) {
                Debug.Log ("A");
                CombatManagerMulti.Instance.ClearAllSelections();
            }
            // A dead character, or a cooldown or poison phase, leaves nothing selected. Otherwise
            // the character becomes the current unit with Quick Shot if available, else its ranged
            // or melee attack.
            if (! soCharMulti.isAlive() || currentphase == "Cooldown Update" || currentphase == "Poison Update") {
                Debug.Log ("B");
                CombatManagerMulti.Instance.ClearAllSelections();
            }
            else {
                CombatManagerMulti.Instance.Currentunit = soCharMulti;
                if (currentphase == "Quick Shot" && soCharMulti.GetStatusEffects("Quick Shot").Count == 1) {
                    CombatManagerMulti.Instance.Currentskill = "Quick Shot";
                }
                else if(soCharMulti.InRangedMode) {
                    CombatManagerMulti.Instance.Currentskill = "Ranged Attack";
                } else {
                    CombatManagerMulti.Instance.Currentskill = "Melee Attack";
                }
            }
            CombatGridManager.instance.RedrawHexes();
        }
    }

    public void StartNextReplay() {
        isClientExecuting = true;
        CombatManagerMulti.Instance.isExecuting = true;
        CombatGridManager.instance.RedrawHexes();

        // The action is invoked synchronously and may call FinishedClientReplay before returning,
        // which dequeues it.
        System.Action a = clientQueue.Peek ();
        a ();
    }

    public void AddReplayToQueue(System.Action action) {
        if (action != null) {
            Debug.LogError("Adding into Queue: " + action);
            clientQueue.Enqueue (action);
            // If another action is running, this one waits until that action's completion callback
            // starts it.
            if (! isClientExecuting) {
                StartNextReplay ();
            }
        }
    }
    
}
