/*
 * Enums for weapon categories, motion types, mode requirements and target kinds.
 */
using System;

public enum WeaponCategory
{
	Melee,
	Ranged
}

[Serializable]
public enum MotionType
{
	WalkCycle,
	Grounded
}

public enum ModeRequirement
{
	Melee,
	Ranged,
	None
}

public enum TargetType
{
	Self,
	AllyMelee,
	AllyRanged,
	EnemyMelee,
	EnemyRanged,
	Ground,
	Any
}
