using UnityEngine;

// Just a small class to store each phase for later usage and better hability visualization.

public class StepPhase {
    /// <summary>
    /// Free-form string; the listed kinds are not enforced by this class.
    /// </summary>
    public string phasename;    // (Move/Above-Attack/Target-Attack/Heal)
    public soStrategyCharacter mainchar;    // char carrying out action
    public soStrategyCharacter targetchar;  // char receiving action (could be same as mainchar)
    /// <summary>
    /// Only meaningful for Move steps; other kinds may pass null here.
    /// </summary>
    public CombatTileBehaviour starthex;    // starting position of mainchar for action (only /Move/)
    public CombatTileBehaviour endhex;  // ending position of mainchar after action

    /// <summary>
    /// Stores the arguments as given, with no checks, so any of them may be null.
    /// </summary>
    public StepPhase(string phasename,soStrategyCharacter mainchar,soStrategyCharacter targetchar,
                     CombatTileBehaviour starthex,CombatTileBehaviour endhex) {
        this.phasename = phasename;
        this.mainchar = mainchar;
        this.targetchar = targetchar;
        this.starthex = starthex;
        this.endhex = endhex;
    }
}
