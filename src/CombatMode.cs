/// <summary>
/// Combat mode.
/// Used at scene start, it sets which option to use and how. 
/// </summary>
public enum CombatMode
{
		/// <summary>
		/// Solo is the default value.
		/// </summary>
		Solo, 			//Full AI takes control of Red team, isn't affected by mood.
		Hotseat,		//You take control of Red team. Camera snaps to NPC's action. May set each character to NPC (hotseat) or Player (Solo). May select only opponents faction
		Networking,		//Not implemented. Unsure about how it should behave. Should set Blue team, but perform like hotseat.
		Tutorial,
		OpenBattle,
};
