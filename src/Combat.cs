/*
 * Enums for whose turn it is and for victory conditions.
 */
using JsonFx.Json;

using UnityEngine;

public enum Turn
{
	Player,
	Enemy,
	None
}

public enum VictoryCondition
{
	Elimination,
	Survive5,
	Survive10,
	Survive20,
	PlayerEscape,
	EnemyEscape
}
