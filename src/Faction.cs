/// <summary>
/// Factions.
/// </summary>
public enum Faction 
{
	/// <summary>
	/// Player is the default value.
	/// </summary>
	Player,			// Player's character 
	Noriega,		// Albert Noriega's party
	Esteban,		// Juan de Esteban's party
	Leandra,		// Leandra Prieto's party
	Bandits,		// Good old cowards
	Slaves,			// Slaves and prisioners (Ethnicity is determinant)
	Taino,			// Taino's faction
	Aztec,			// Aztec alliances
	Totonac,		// Totonac alliances [currently has no alliances with Taino]
	Tribal			// Other rural tribes
}
