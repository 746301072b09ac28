/*
 * Holds one character's display name, four icon textures (normal, greyed, large and large greyed)
 * and an index, and turns that index into the live friendly combat unit by asking the combat
 * manager singleton each time stats are requested.
 */
using UnityEngine;

public class PCInfo {
	
	public string charactername;
	public Texture charactericon;
	public Texture charactericongreyed;
	public Texture charactericonLarge;
	public Texture charactericonLargeGreyed;
	public int characterindex;

	/// <summary>
	/// Leaves every field at its default; the subclass constructor relies on this one and sets the
	/// fields itself.
	/// </summary>
	public PCInfo(){}
	
	public PCInfo(string charactername,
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
	
	public virtual soStrategyCharacter GetCharacterStats() {
		
		soStrategyCharacter character;
		
		// The unit is looked up fresh on each call and nothing is cached here.
		character = CombatManager.Instance.getFriendlyUnit(characterindex);		
		
		return character;
	}
	
}
