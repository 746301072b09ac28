/*
 * Plain enumerations for item and particle spawn kinds, buy or sell operations, resources and
 * materials, tasks with a None option, and three valuables ending tiers.
 */
using Pathfinding;

public enum ItemSpawnType
{
	SmokeBomb,
	Fire,
	Amulet,
	NetVisual,
	GoldenSpear
}

public enum ParticleSpawnType
{
	HailstormArrows,
	HailstormDarts,
	EscapeZone,
	PlacementDust,
	NetDestruction
}

public enum Operation
{
	Sell,
	Buy
}

public enum Resource
{
	resourceMedicine,
	resourceRations,
	resourceValuables,
	resourceEquipment,
	materialWood,
	materialMetal,
	materialRope,
	materialOil,
	materialMeat,
	materialHerbs
}

public enum Task
{
	Guarding,
	Herbalism,
	Patrolling,
	Preserving,
	Hunting,
	None
}

public enum ValuablesEnding
{
	Low,
	Medium,
	High
}
