using UnityEngine;

/// <summary>
/// A timed effect on a combat character. statusname selects the effect, and what amount1–3 mean
/// depends on that status.
/// </summary>
public class CombatStatusEffect{

    public string statusname;                 //List of status names: Bat, Bleeding, InBarricade, InTreeTile, Jolted, Prone, Spirit, Streaked, Stunned, Submerged, Swarm, Vanish, Snake, Jaguar, Hare, Deer;
    public int duration;                      //for one attack: (0 or) 1 (in case there's several attacks on same turn)
    public soStrategyCharacter origin;
    public GameObject particleeffect;         //Needed to stop and remove the attached particle effect
    public float amount1;                     //e.g. Speed amount, and e.g. Armor amount, and e.g. Precision amount
    public float amount2;                     //e.g. Defense amount
    public float amount3;
                              
    
    

    //======================= One Constructor for each possible amounts: 1, 2, 3.

    public CombatStatusEffect (string statusname, int duration, soStrategyCharacter origin, float amount1)
	{
        // amount2 and amount3 are zeroed so code can read all three amounts whichever constructor
        // was used. No constructor sets particleeffect; it must be assigned separately.
        this.statusname = statusname;
        this.duration = duration;
        this.origin = origin;
        this.amount1 = amount1;
        this.amount2 = 0;
        this.amount3 = 0;
    }
    
    public CombatStatusEffect (string statusname, int duration, soStrategyCharacter origin, float amount1, float amount2)
        {
            // Two-amount form; amount3 is always 0.
            this.statusname = statusname;
            this.duration = duration;
            this.origin = origin;
            this.amount1 = amount1;
            this.amount2 = amount2;
            this.amount3 = 0;
        }
    
    public CombatStatusEffect (string statusname, int duration, soStrategyCharacter origin, float amount1, float amount2, float amount3)
        {
             this.statusname = statusname;
             this.duration = duration;
             this.origin = origin;
             this.amount1 = amount1;
             this.amount2 = amount2;
             this.amount3 = amount3;
        }
  
}
