/// <summary>
/// Ai mood.
/// Sets the general behavior of troops' AI.
/// </summary>
public enum AIMood
{
	/// <summary>
	/// Offensive is the only mood that prefers melee; the other two stick to ranged attacks.
	/// </summary>
	Offensive,						//Aggressive Mode - prefer melee attacks and attack targets with threat
	Neutral,						//Balanced Mode - Ranged attacks only, prefers favorable situations
	Defensive,						//Defensive Mode - Only use ranged attacks, stay close to AIGoTo position
};
