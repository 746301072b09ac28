/// <summary>
/// Character classes.
/// Affects combat, world travel and Events.
/// </summary>
public enum CharacterClass
{
    /// <summary>
    /// Modifiers listed are applied elsewhere; Civilian is the neutral class with none.
    /// </summary>
    Soldier,    //+ Attack, Block and Dodge, - Move, Sight and Damage
    Scout,      //+ Move and Sight    
    Hunter,     //+ Ranged DMG and Effectiveness, - Dodge
    Doctor,     //- all and "can't" use mediical supplies
    Scholar,    //+ Willpower and Morale, - Attack and Block
    Champion,   //+ all, - Sight, Willpower and Insight
    Warrior,    //+ Dodge and Move, - Insight
  	Trapper,   	//+ Armour and Block, - Dodge, can't use firearms and archery setups
	Shaman,   	//+ Willpower, Insight, 
	Amazon,   	//+ armour, critical damage, Attack,  
	/// <summary>
	/// Civilian acts as the empty class.
	/// </summary>
	Civilian,    //Null
	Assassin
}
