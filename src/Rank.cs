/*
 * Five military ranks, declared from Recruit up to Lieutenant.
 */
using UnityEngine;

using Pathfinding;

public enum Rank
{
	Recruit,
	ManAtArms,
	Veteran,
	Sergeant,
	Lieutenant
}
