/*
 * Models inventory entries. An InventoryItem maps an InventoryItemType to a display name, three
 * icon textures (normal, hover, greyed) from the GUIStyleLibrary singleton, and a tooltip key. An
 * InventoryItemStack pairs one item with a count. UseItem takes one from the count and clamps at
 * zero, while IncreaseStack adds a signed delta with no bound. Building an item of a recognised
 * type needs GUIStyleLibrary.Instance to be ready.
 */
using UnityEngine;

public class InventoryItemStack 
{
	/// <summary>
	/// Set only by the constructor; the Item property gives read-only access to the reference,
	/// though the item's own public fields stay writable.
	/// </summary>
	private InventoryItem	item;
	/// <summary>
	/// Public, so callers can write it directly and bypass the clamping in UseItem.
	/// </summary>
	public	int				stackSize = 0;
	
	public InventoryItemStack(InventoryItem item, int stackSize)
	{
		this.item = item;
		this.stackSize = stackSize;
	}
	
	// Properties
	public InventoryItem Item{
		get{ return item;}
	}

	/// <summary>
	/// Decrements first, then repairs underflow: with stackSize 0 the count becomes -1, an error is
	/// logged, and it is reset to 0. No return value tells the caller this happened.
	/// </summary>
	public void UseItem()
	{
		--stackSize;
		if (stackSize < 0)
		{
			Debug.LogError("Used an item when there were no more left in the stack");
			stackSize = 0;
		}

	}

	/// <summary>
	/// No lower bound here: a stack of 2 given delta -5 holds -3, and a later UseItem logs an error
	/// and resets it to 0.
	/// </summary>
	public void IncreaseStack(int delta){

		stackSize = stackSize+delta;

	}
}

public class InventoryItem 
{
	/// <summary>
	/// Stored from the constructor argument even when no branch below matches it.
	/// </summary>
	public InventoryItemType type;
	public	string				name;
	public	Texture2D			iconNormal;
	public	Texture2D			iconHover;
	public	Texture2D			iconGrey;
	/// <summary>
	/// Keys follow the pattern "item" plus the enum member name, e.g. CaltropTrap gives
	/// itemCaltropTrap.
	/// </summary>
	public	string				tooltipkey;
		
	/// <summary>
	/// Fills the fields through a chain of type checks; an unmatched type leaves name, icons and
	/// tooltipkey null.
	/// </summary>
	public InventoryItem(InventoryItemType type)
	{
		this.type = type;
		if(type == InventoryItemType.Barricade)
		{
			name = "Barricade";
			iconNormal = GUIStyleLibrary.Instance.ItemBarricade;
			iconHover = GUIStyleLibrary.Instance.ItemBarricadeHover;
			iconGrey  = GUIStyleLibrary.Instance.ItemBarricadeGreyed;
			tooltipkey = "itemBarricade";
		}
		else if(type == InventoryItemType.CaltropTrap)
		{
			// Display names are spaced, readable forms of the enum name, unlike the tooltip keys.
			name = "Caltrop Trap";
			iconNormal = GUIStyleLibrary.Instance.ItemCaltropTrap;
			iconHover = GUIStyleLibrary.Instance.ItemCaltropTrapHover;
			iconGrey = GUIStyleLibrary.Instance.ItemCaltropTrapGreyed;
			tooltipkey = "itemCaltropTrap";
		}
		else if (type == InventoryItemType.Cannonball) {
			name = "Cannonball";
			iconNormal = GUIStyleLibrary.Instance.ItemCannonball;
			iconHover = GUIStyleLibrary.Instance.ItemCannonballHover;
			iconGrey = GUIStyleLibrary.Instance.ItemCannonballGreyed;
			tooltipkey = "itemCannonball";
		} 
		else if (type == InventoryItemType.CrystalOfMictlan) {
			name = "Crystal of Mictlan";
			iconNormal = GUIStyleLibrary.Instance.ItemCrystalOfMictlan;
			iconHover = GUIStyleLibrary.Instance.ItemCrystalOfMictlanHover;
			iconGrey = GUIStyleLibrary.Instance.ItemCrystalOfMictlanGreyed;
			tooltipkey = "itemCrystalOfMictlan";
		} 
		else if (type == InventoryItemType.FountainOfYouthWater) {
			name = "Fountain of Youth Water";
			iconNormal = GUIStyleLibrary.Instance.ItemFountainOfYouthWater;
			iconHover = GUIStyleLibrary.Instance.ItemFountainOfYouthWaterHover;
			iconGrey = GUIStyleLibrary.Instance.ItemFountainOfYouthWaterGreyed;
			tooltipkey = "itemFountainOfYouthWater";
		} 
		else if (type == InventoryItemType.GoldenSpear) {
			name = "Golden Spear";
			iconNormal = GUIStyleLibrary.Instance.ItemGoldenSpear;
			iconHover = GUIStyleLibrary.Instance.ItemGoldenSpearHover;
			iconGrey = GUIStyleLibrary.Instance.ItemGoldenSpearGreyed;
			tooltipkey = "itemGoldenSpear";
		} 
		else if (type == InventoryItemType.GutierrezBanner) {
			// The display name adds a possessive that the enum member lacks.
			name = "Gutierrez's Banner";
			iconNormal = GUIStyleLibrary.Instance.ItemGutierrezBanner;
			iconHover = GUIStyleLibrary.Instance.ItemGutierrezBannerHover;
			iconGrey = GUIStyleLibrary.Instance.ItemGutierrezBannerGreyed;
			tooltipkey = "itemGutierrezBanner";
		} 
		else if (type == InventoryItemType.HeirloomMedallion) {
			name = "Heirloom Medallion";
			iconNormal = GUIStyleLibrary.Instance.ItemHeirloomMedallion;
			iconHover = GUIStyleLibrary.Instance.ItemHeirloomMedallionHover;
			iconGrey = GUIStyleLibrary.Instance.ItemHeirloomMedallionGreyed;
			tooltipkey = "itemHeirloomMedallion";
		} 
		else if (type == InventoryItemType.Lantern) {
			name = "Lantern";
			iconNormal = GUIStyleLibrary.Instance.ItemLantern;
			iconHover = GUIStyleLibrary.Instance.ItemLanternHover;
			iconGrey = GUIStyleLibrary.Instance.ItemLanternGreyed;
			tooltipkey = "itemLantern";
		} 
		else if (type == InventoryItemType.NetTrap) {
			name = "Net Trap";
			iconNormal = GUIStyleLibrary.Instance.ItemNetTrap;
			iconHover = GUIStyleLibrary.Instance.ItemNetTrapHover;
			iconGrey = GUIStyleLibrary.Instance.ItemNetTrapGreyed;
			tooltipkey = "itemNetTrap";
		} 
		else if (type == InventoryItemType.SpikeTrap) {
			name = "Spike Trap";
			iconNormal = GUIStyleLibrary.Instance.ItemSpikeTrap;
			iconHover = GUIStyleLibrary.Instance.ItemSpikeTrapHover;
			iconGrey = GUIStyleLibrary.Instance.ItemSpikeTrapGreyed;
			tooltipkey = "itemSpikeTrap";
		} 
		else if (type == InventoryItemType.Torch) {
			// A new InventoryItemType without a branch after this one would get no name, icons or
			// tooltip key.
			name = "Torch";
			iconNormal = GUIStyleLibrary.Instance.ItemTorch;
			iconHover = GUIStyleLibrary.Instance.ItemTorchHover;
			iconGrey = GUIStyleLibrary.Instance.ItemTorchGreyed;
			tooltipkey = "itemTorch";
		} 
	}
}
