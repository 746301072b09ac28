/// <summary>
/// Combat victory type.
/// Used to end battle, and work in conjunction with NPC's moods
/// </summary>
public enum CombatVictoryType {
	/// <summary>
	/// Elimination is the default value.
	/// </summary>
	Elimination,		//Death match. All opponents must be killed to win
	Survival,			//All foe participants must run away (no Solo adaptation yet)
	Escaped				//Allow player to escape by clicking the EVASION label on the top-right corner.
};
