/*
 * Same character entry as its base, but picks which side's unit the index refers to. In hotseat
 * mode that depends on whose turn it currently is; in any other mode it depends on whether this
 * machine is player 1.
 */
using UnityEngine;

public class PCInfoMulti: PCInfo {
	
	/// <summary>
	/// Implicitly runs the parameterless base constructor first, then assigns the same fields the
	/// base one would.
	/// </summary>
	public PCInfoMulti(string charactername,
		Texture charactericon,
		Texture charactericongreyed,
		Texture charactericonLarge,
		Texture charactericonLargeGreyed,
		int characterindex) {
		
		this.charactername = charactername;
		this.charactericon = charactericon;
		this.charactericongreyed = charactericongreyed;
		this.charactericonLarge = charactericonLarge;
		this.charactericonLargeGreyed = charactericonLargeGreyed;
		this.characterindex = characterindex;
		
	}
	
	public override soStrategyCharacter GetCharacterStats() {
		
		soStrategyCharacter character;
				
		if (CombatLoader.combatMode == CombatMode.Hotseat) {
			
			// Both players share one screen, so the side flips with the turn: on player 2's turn
			// the index addresses enemy units.
			if (CombatManagerMulti.Instance.IsPlayer1Turn()) {
				character = CombatManager.Instance.getFriendlyUnit(characterindex);
			} else {
				character = CombatManager.Instance.getEnemyUnit(characterindex);
			}
			
		} else {
			
			// Networked play fixes the side per machine, independent of turn.
			if (CombatLoaderMulti.isPlayer1Networking) {
				character = CombatManager.Instance.getFriendlyUnit(characterindex);
			} else {
				character = CombatManager.Instance.getEnemyUnit(characterindex);
			}
			
		}
		
		return character;
	}
	
}
