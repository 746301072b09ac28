/*
 * Holds the player's combat-time items as CombatItem wrappers, plus a medicine count. The static
 * Instance property takes this component from "CombatManagerMulti" when that object exists,
 * otherwise from "CombatManager", and caches the result. Awake creates an empty list. SetInventory
 * and AddDebugTraps then append to that list, UpdateAllCooldowns forwards to each item's
 * UpdateCooldown, and UseMedicine draws down the medicine stock.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

/// <summary>
/// Used for storing the player's working inventory in combat that uses miniature counts and CombatItem instead of character properties and items
/// </summary>
public class CombatInventory : MonoBehaviour
{

    public List<CombatItem> inventory;
    public int medicine;

    private static CombatInventory instance;
    public static CombatInventory Instance
    {
        get
        {
            if (instance == null)
            {
                // If both manager objects exist, the multi one wins. The lookup is repeated only
                // while the cached reference is null.
                if (GameObject.Find("CombatManagerMulti") != null)
                {
                    instance = GameObject.Find("CombatManagerMulti").GetComponent<CombatInventory>();
                }
                else
                {
                    instance = GameObject.Find("CombatManager").GetComponent<CombatInventory>();
                }
            }
            return instance;
        }
    }

    private void Awake()
    {
        inventory = new List<CombatItem>();
    }

    public void AddDebugTraps()
    {
        inventory.Add(new CombatItem(new InventoryItemStack(new InventoryItem(InventoryItemType.SpikeTrap), 1)));
        inventory.Add(new CombatItem(new InventoryItemStack(new InventoryItem(InventoryItemType.Lantern), 5)));
        inventory.Add(new CombatItem(new InventoryItemStack(new InventoryItem(InventoryItemType.Cannonball), 1)));
        medicine = 1000;
    }

    /// <summary>
    /// Linear scan comparing the wrapped item's name, returning the first match, or null when
    /// nothing matches or the list is empty.
    /// </summary>
    public CombatItem GetItemWithName(string name)
    {
        for (int i = 0; i < inventory.Count; i++)
        {
            if (inventory[i].item.Item.name == name)
            {
                return inventory[i];
            }
        }

        return null;
    }
    

	public void SetInventory(List<InventoryItemStack> itemlist)
	{
		// A null list, or one with more than three stacks, is ignored completely and the inventory
		// is left unchanged. Accepted stacks are appended after any existing entries rather than
		// replacing them.
		if(itemlist != null && itemlist.Count <= 3)
		{
			foreach(InventoryItemStack item in itemlist)
			{
				CombatItem combatItem = new CombatItem(item);
				inventory.Add(combatItem);
			}
		}
	}

    public void UpdateAllCooldowns()
    {
        for(int i = 0; i < inventory.Count; i++)
        {
            inventory[i].UpdateCooldown();
        }
    }
    
    public void UseMedicine(int amount)
    {
        medicine -= amount;

        // An overdraw is clamped to zero. For example, with 3 medicine, UseMedicine(5) logs an
        // error and leaves medicine at 0.
        if (medicine < 0)
        {
            Debug.LogError("Used too much medicine");
            medicine = 0;
        }
    }
}
