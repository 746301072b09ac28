/// <summary>
/// Various grid states with numbered enumerators that may become important when saving Grid data.
/// </summary>
public enum GamePropState {
	/// <summary>
	/// Explicit numbers keep saved grid data stable; do not renumber existing entries.
	/// </summary>
	Resting				= 0,	//Sets all tiles holding the object to Resting
	Heating				= 1,	//A heat source, sets its tiles to 
	Combusting			= 2,	//Sets its tile to Fire from Resting
	Cooling				= 3,
	Freezing			= 4,
	Melting				= 5,
	Evaporating			= 6,
	Condensating		= 7,
	Electrocuting		= 8,
	Entropy				= 9,
	Exploding_Heat		= 10,
	Exploding_Cold		= 11,
	Exploding_Electrical= 12,
	Exploding_Concussion= 13,
	Exploding_Plasma	= 14,
	Exploding_Vortex	= 15
}
