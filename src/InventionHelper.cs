/*
 * Enums for invention tiers and invention types, each starting with None.
 */
using System;

using UnityEngine;

using Object = UnityEngine.Object;

using Random = UnityEngine.Random;

public enum InventionLevel
{
	None,
	Bronze,
	Silver,
	Gold
}

public enum InventionTypes
{
	None,
	Tent,
	Axe,
	Pickaxe,
	Cart
}
