/*
 * Provides a lazily cached singleton for the multiplayer combat result manager, and shows the
 * inherited evaluation GUI when multiplayer results are calculated.
 */
using UnityEngine;

public class CombatResultManagerMulti : CombatResultManager {
    private static CombatResultManagerMulti instance;
    public static CombatResultManagerMulti Instance {
        get {
            if (instance == null) {
                // Looked up once from the CombatManagerMulti scene object, then reused on later
                // accesses.
                instance = GameObject.Find ("CombatManagerMulti").GetComponent<CombatResultManagerMulti> ();
            }
            return instance;
        }
    }

    public void CalculateResultsMulti() {
        if (CombatLoader.combatMode == CombatMode.Hotseat) {
            Instantiate(evaluationGUI);
        }
        else {
            Debug.LogError("Not implemented, but probably somewhat similar");
            Instantiate(evaluationGUI);
        }
    }
}
