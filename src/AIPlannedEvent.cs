/*
 * Stores one planned AI action: start and goal tiles, acting and target characters, and a skill
 * name, which the constructor copies unchanged.
 */
using UnityEngine;

public class AIPlannedEvent
{
	public CombatTileBehaviour starthex;

	public CombatTileBehaviour goalhex;

	public soStrategyCharacter mainchar;

	public soStrategyCharacter targetchar;

	public string skillname;

	public AIPlannedEvent(CombatTileBehaviour starthex, CombatTileBehaviour goalhex, soStrategyCharacter mainchar, soStrategyCharacter targetchar, string skillname)
	{
		this.starthex = starthex;
		this.goalhex = goalhex;
		this.mainchar = mainchar;
		this.targetchar = targetchar;
		this.skillname = skillname;
	}
}
