/*
 * Describes the craftable items: each item type's display name, material costs (wood, metal, rope,
 * oil) and tooltip key, all set by one constructor per type. CraftableItems builds a fresh list of
 * the seven item types on each call and looks up names in that list. Any type the list lacks falls
 * back to the enum's own name.
 */
using UnityEngine;
using System.Collections.Generic;

/// -------------
public class CraftableItems
{
    /// <summary>
    /// Builds a new list on every call with no caching, so callers may change it freely. For
    /// example, the Spike Trap entry costs 3 wood, 2 metal and 2 rope.
    /// </summary>
    public List<CraftableItem> GetItemList()
    {
        List<CraftableItem> items = new List<CraftableItem>();
        items.Add(new CraftableItem(CraftableItemType.Barricade));
        items.Add(new CraftableItem(CraftableItemType.CaltropTrap));
        items.Add(new CraftableItem(CraftableItemType.Cannonball));
        items.Add(new CraftableItem(CraftableItemType.Lantern));
        items.Add(new CraftableItem(CraftableItemType.NetTrap));
        items.Add(new CraftableItem(CraftableItemType.SpikeTrap));
        items.Add(new CraftableItem(CraftableItemType.Torch));

        return items;
    }

    /// -------------
    public string GetItemName(CraftableItemType itemType)
    {
        // Rebuilds all seven items on every lookup just to read one name.
        List<CraftableItem> items = GetItemList();
        foreach (CraftableItem item in items)
        {
            if (item.type == itemType)
            {
                return item.name;
            }
        }

        // Reached only for a type missing from GetItemList. The result is then the enum member's
        // identifier, not a friendly name.
        return itemType.ToString();
    }
}

/// -------------
/// CraftableItem
/// -------------
public struct CraftableItem
{
    /// <summary>
    /// Holds the passed type, even when the constructor's else branch fills in the Torch values.
    /// </summary>
    public CraftableItemType type;
    public string name;
    public int materialWood;
    public int materialMetal;
    public int materialRope;
    public int materialOil;
    public string tooltipKey;

    /// <summary>
    /// An if-else chain over the type. Any value other than the six checked ones, not only Torch,
    /// gets the Torch name, costs and tooltip.
    /// </summary>
    public CraftableItem(CraftableItemType type)
    {
        this.type = type;

        if (type == CraftableItemType.Barricade)
        {
            this.name = "Barricade";
            this.materialWood = 5;
            this.materialMetal = 0;
            this.materialRope = 1;
            this.materialOil = 0;
            this.tooltipKey = "itemBarricade";
        }
        else if (type == CraftableItemType.CaltropTrap)
        {
            this.name = "Caltrop Trap";
            this.materialWood = 0;
            this.materialMetal = 3;
            this.materialRope = 0;
            this.materialOil = 0;
            this.tooltipKey = "itemCaltropTrap";
        }
        else if (type == CraftableItemType.Cannonball)
        {
            this.name = "Cannonball";
            this.materialWood = 0;
            this.materialMetal = 5;
            this.materialRope = 0;
            this.materialOil = 2;
            this.tooltipKey = "itemCannonball";
        }
        else if (type == CraftableItemType.Lantern)
        {
            this.name = "Lantern";
            this.materialWood = 0;
            this.materialMetal = 2;
            this.materialRope = 1;
            this.materialOil = 3;
            this.tooltipKey = "itemLantern";
        }
        else if (type == CraftableItemType.NetTrap)
        {
            this.name = "Net Trap";
            this.materialWood = 0;
            this.materialMetal = 0;
            this.materialRope = 5;
            this.materialOil = 0;
            this.tooltipKey = "itemNetTrap";
        }
        else if (type == CraftableItemType.SpikeTrap)
        {
            this.name = "Spike Trap";
            this.materialWood = 3;
            this.materialMetal = 2;
            this.materialRope = 2;
            this.materialOil = 0;
            this.tooltipKey = "itemSpikeTrap";
        }
        else
        {
            // The Torch recipe is 2 wood and 1 oil, with no metal or rope.
            this.name = "Torch";
            this.materialWood = 2;
            this.materialMetal = 0;
            this.materialRope = 0;
            this.materialOil = 1;
            this.tooltipKey = "itemTorch";
        }
    }
}
