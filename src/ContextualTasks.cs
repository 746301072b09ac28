/// <summary>
///  Types of Contextual Tasks, as random camps rely on the type of Contextual.
/// </summary>
public enum ContextualTasks {
	/// <summary>
	/// Names match MainEvents entry for entry, with an extra None at the end for no task.
	/// </summary>
	Explore_nearby_caverns, // Explore at the CAVERNS
	Go_fishing, 			// Go fishing for food at the RIVERS
	Harvest_medical_herbs, 	// Harvest medical herbs at the WOODED area
	Raid_burial_grounds, 	// Raid Burial Grounds
	Raid_native_settlement, // Raid native settlements
	None					// No tasks
}
/// <summary>
/// Main events the player can encounter (tasks) after choosing an Explore node.
/// </summary>
public enum MainEvents {
	/// <summary>
	/// Same names and order as ContextualTasks, without None; keep both in step.
	/// </summary>
	Explore_nearby_caverns, // Explore at the CORCITAS CAVERN
	Go_fishing, 			// Go fishing for food at the EXORICO CENOTE
	Harvest_medical_herbs, 	// Harvest medical herbs at the CUETLAXCOAPA RIVER
	Raid_burial_grounds, 	// Raid Burial Grounds
	Raid_native_settlement, // Raid native settlements		
}
