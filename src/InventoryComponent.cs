/*
 * Enums listing inventory item kinds, with None last, and the three trap types.
 */
using UnityEngine;

public enum InventoryItemType
{
	Barricade,
	CaltropTrap,
	Cannonball,
	CrystalOfMictlan,
	FountainOfYouthWater,
	GoldenSpear,
	GutierrezBanner,
	HeirloomMedallion,
	Lantern,
	NetTrap,
	SpikeTrap,
	Torch,
	None
}

public enum TrapType
{
	Caltrop,
	Net,
	Spike
}
