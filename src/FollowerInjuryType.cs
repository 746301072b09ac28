/// <summary>
/// Various types of injury the player or another follower can exhibit. 
/// </summary>
public enum FollowerInjuryType
{
	/// <summary>
	/// Per move losses are percentages of health each move.
	/// </summary>
	BrokenBones,	//Debuffs health, willpower, insight, melee and ranged skills
	Lacerations,	//Continuous blood loss (-2% health per move)
	StabWound,		//Continuous blood loss (-3% health per move)
	Poisoned,		//Continuous health loss (-1% health per move)
	Diseased,		//Continuous health loss (-2% health per move) and locks character at current position (+0% move range). Must be treated with Surgery Kit.
	Burns,			//Sets health and will power -25% each
};
