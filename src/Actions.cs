/// <summary>
/// Actions, as they appear in the map.
/// </summary>
public enum Actions { 
	/// <summary>
	/// None is the default value and means no prompt or action on the map.
	/// </summary>
	None, 		//None - no message is printed and no action available
	Treating,	//Treatment Screen - to be updated
	Treated,	//Treatment Screen - already treated
	Invent, 	//Invent Screen
	Craft, 		//Craft Screen
	Contextual, //Contextual - use with Trigger, provides options based on a random encounter
	Tasks, 		//Task Screen - for Random Camp Events
}
