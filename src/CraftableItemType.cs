/*
 * Lists the item kinds the game can craft, from barricades and traps to cannonballs.
 */
using UnityEngine;
using Pathfinding;

public enum CraftableItemType {
	Barricade,
	CaltropTrap,
	SpikeTrap,
	NetTrap,
	Torch,
	Lantern,
	Cannonball
}
