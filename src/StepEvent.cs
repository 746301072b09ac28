/*
 * Plain data record holding an event name, the acting and target characters, and the start and end
 * hexes; the constructor copies each argument into its public field.
 */
using UnityEngine;

public class StepEvent {

	public string eventname;
	public soStrategyCharacter mainchar;
	public soStrategyCharacter targetchar;
	public CombatTileBehaviour starthex;
	public CombatTileBehaviour endhex;


	public StepEvent(string eventname, soStrategyCharacter mainchar, soStrategyCharacter targetchar, CombatTileBehaviour starthex, CombatTileBehaviour endhex) {
		this.eventname = eventname;
		this.mainchar = mainchar;
		this.targetchar = targetchar;
		this.starthex = starthex;
		this.endhex = endhex;
	}
}
