/// <summary>
/// Combat troop color.
/// </summary>
public enum CombatTroopColor {
		/// <summary>
		/// Blue is the default value and marks player troops.
		/// </summary>
		Blue,		//Used by player controlled troops
		/// <summary>
		/// Red troops are AI controlled unless hotseat hands them to a player.
		/// </summary>
		Red,		//Used by enemy/AI controlled troops. AI takes control or exported hotseat. May become a forced enemy if player has an European origin (not coded yet)
		Yellow,		//Player controlled troops AI+ Script. AI takes control, but with a script we can adapt the player's moves. Otherwise performs as blue.
		Brown,		//NPCs that doesn't want to fight. They will participate on the battle like slaves, just acting and colour.
		Green,		//Slave troops. Used by prisioners or Allies in battle. AI takes control of them. 
		Jade,		//Not used yet. Different color for slaves.
		Slave,		//Not used. Another different color for slaves
};
