/// <summary>
/// Follower traits.
/// </summary>
public enum FollowerTraits {
	/// <summary>
	/// None is the default value, meaning no trait.
	/// </summary>
	None,

	//Negative traits: The follower should avoid using these skills

	Aggressive,		//	Stats: +2 attack, -2 block, +1 morale
					//	Not available on the Exhibition part or any Contextual Tasks.
	Peaceful,		//	Stats: -2 attack, +2 block, -1 morale
					//	Not available on the Exhibition part or any Contextual Tasks.
	Racist,			//	Stats: -1 insight, -2 morale
					//	Only available on the Exhibition part.
	Openminded,		//	Stats: +1 insight, +2 morale
					//	Only available on the Exhibition part.
	Greedy,			//	Stats: +2 morale
					//	Not available on the Exhibition part.
	Altruistic,		//	Stats: -2 morale
					//	Not available on the Exhibition part.
	Courageous,		//	Stats: +1 will power, +1 morale, -2 peaceful, +2 aggressive, +1 tenacious (takes an action opportunity when hit at 50% health or below)
					//	Not available on the Exhibition part or any Contextual Tasks.
	Cautious,		//	Stats: -2 will power, -1 morale, +2 peaceful, -2 aggressive, -1 tenacious (reduced chance of taking action opportunity at 50% health or below)
					//	Not available on the Exhibition part or any Contextual Tasks.
	Proud,			//	Stats: +2 will power, -2 morale
					//	Not available on the Exhibition part or any Contextual Tasks.
	Pious,			//	Stats: +1 will power, +1 insight, +2 morale
					//	Not available on the Exhibition part.
	Narcissistic,	//	Stats: +1 dodge, +2 morale
					//	Not available on the Exhibition part.
	Adventurous,	//	Stats: -1 block, -2 morale
					//	Not available on the Exhibition part.
	Lovesick,		//	Stats: +2 morale. Will cease to be depending on morale, and may also debuff some skills. Not implemented yet.
					//	Not available on the Exhibition part.
	Rivalrous,		//	Stats: +2 attack. Will cease to be depending on morale, and may also debuff some skills. Not implemented yet.
					//	Not available on the Exhibition part.
	Traumatised,	//	Stats: -2 block, -2 block.
					//	Not available on the Exhibition part or any Contextual Tasks.
	Treacherous,

	//Positive traits: Will mesh well with follower skills, but have no actual effect on sight
	
	Married			//	Stats: +5 morale
					//	Mandatory with Lovesick trait
					//	Not available on the Exhibition part.
};
