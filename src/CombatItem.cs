/*
 * Wraps one inventory stack so it can be used in combat. The constructor reads the stack's item
 * type and picks how much the item holds and how it is spent; the rest of the class enforces those
 * rules. CanUseItem checks stock and cooldown. UseItem spends a charge, and when the stack hits
 * zero it removes this wrapper from CombatInventory and clears CombatItemManager's current item if
 * that was this one. UpdateCooldown lowers the cooldown by one per call, so callers check
 * CanUseItem before UseItem and call UpdateCooldown once per cooldown period.
 */
using UnityEngine;
using System.Collections;

public class CombatItem {
	
	/// <summary>
	/// Its stackSize is what CanUseItem tests and what UseItem decrements.
	/// </summary>
	public InventoryItemStack item;
	public CombatItemAmount itemAmount;
 	public CombatItemUse itemUse; 
	
	private InventoryItemType itemType;
	/// <summary>
	/// Number of UpdateCooldown calls a Cooldown item stays blocked after a use. Every Cooldown
	/// type here sets it to 1, so a use blocks the item until the next UpdateCooldown call.
	/// </summary>
	private int cooldownPeriod;
	private int currentCooldown;
	/// <summary>
	/// Set by the first use of a OneTimeCooldown item and never cleared in this class, so such an
	/// item works once per CombatItem instance.
	/// </summary>
	private bool oneTimeCooldownOn;
	
	public CombatItem(InventoryItemStack itemStack)
	{
		item = itemStack;
		itemType = item.Item.type;
		Debug.Log(itemType+" "+Time.time);
		
		// Item types with no case here keep the default field values for itemAmount and itemUse,
		// and zero cooldowns.
		switch(itemType)
		{
		case InventoryItemType.Barricade:
			itemAmount = CombatItemAmount.Stack;
			itemUse = CombatItemUse.Use; 
			break;
		case InventoryItemType.SpikeTrap:
			itemAmount = CombatItemAmount.Stack;
			itemUse = CombatItemUse.Use; 
			break;
		case InventoryItemType.NetTrap:
			itemAmount = CombatItemAmount.Stack;
			itemUse = CombatItemUse.Use; 
			break;
		case InventoryItemType.CaltropTrap:
			itemAmount = CombatItemAmount.Stack;
			itemUse = CombatItemUse.Use; 
			break;
		case InventoryItemType.Torch:
			itemAmount = CombatItemAmount.Stack;
			itemUse = CombatItemUse.Cooldown;
			cooldownPeriod = 1;
			currentCooldown = 0;
			break;
		case InventoryItemType.Cannonball:
			itemAmount = CombatItemAmount.Stack;
			itemUse = CombatItemUse.Cooldown;
			cooldownPeriod = 1;
			currentCooldown = 0;
			break;
		case InventoryItemType.FountainOfYouthWater:
			itemAmount = CombatItemAmount.Stack;
			itemUse = CombatItemUse.Cooldown;
			cooldownPeriod = 1;
			currentCooldown = 0;
			break;
		// Single items use OneTimeCooldown, which never changes stackSize, so only
		// oneTimeCooldownOn blocks them after use.
		case InventoryItemType.CrystalOfMictlan:
			itemAmount = CombatItemAmount.Single;
			itemUse = CombatItemUse.OneTimeCooldown;
			cooldownPeriod = 0;
			currentCooldown = 0;
			break;
		case InventoryItemType.Lantern:
			itemAmount = CombatItemAmount.Stack;
			itemUse = CombatItemUse.Cooldown;
			cooldownPeriod = 1;
			currentCooldown = 0;
			break;
		case InventoryItemType.HeirloomMedallion:
			itemAmount = CombatItemAmount.Single;
			itemUse = CombatItemUse.OneTimeCooldown;
			cooldownPeriod = 0;
			currentCooldown = 0;
			break;
		case InventoryItemType.GutierrezBanner:
			itemAmount = CombatItemAmount.Single;
			itemUse = CombatItemUse.OneTimeCooldown;
			cooldownPeriod = 0;
			currentCooldown = 0;
			break;
		case InventoryItemType.GoldenSpear:
			itemAmount = CombatItemAmount.Single;
			itemUse = CombatItemUse.OneTimeCooldown;
			cooldownPeriod = 0;
			currentCooldown = 0;
			break;
		}
	}
	
	public InventoryItemType ItemType
	{
		get { return itemType; }	
	}
	
	public int CurrentCooldown
	{
		get { return currentCooldown; }
	}
	public bool OneTimeCooldownOn
	{
		get { return oneTimeCooldownOn; }
	}
	
	
	/// <summary>
	/// Each use mode has its own test. OneTimeCooldown checks only the flag, Cooldown needs a zero
	/// cooldown and a positive stack, and Use needs a positive stack; any other mode always passes.
	/// </summary>
	public bool CanUseItem()
	{
		if(itemUse == CombatItemUse.OneTimeCooldown && oneTimeCooldownOn)
			return false;
		if(itemUse == CombatItemUse.Cooldown)
		{
			if(currentCooldown > 0 || item.stackSize <=0)
				return false;		
		}
		if(itemUse == CombatItemUse.Use)
		{
			if(item.stackSize <=0)
				return false;		
		}
		return true;
	}
	
	public void UseItem()
	{
		if(!CanUseItem()) 
			Debug.LogError("Used item although it wasn't usable");

		// Cannonballs return here, before any charge is spent, while CombatPreparationManager
		// reports the preparation phase, so using one then costs nothing.
		if(itemType == InventoryItemType.Cannonball)
		{
			if(CombatPreparationManager.Instance.InPreparationPhase)
				return;
		}

		if(itemUse == CombatItemUse.Use)
		{
			item.stackSize--; 
		}
		else if(itemUse == CombatItemUse.Cooldown)
		{
			item.stackSize--; 
			currentCooldown = cooldownPeriod;
		}
		else if(itemUse == CombatItemUse.OneTimeCooldown)
		{
			oneTimeCooldownOn = true;
		}
		
		// Any mode that leaves the stack at exactly zero removes this wrapper. For example, a Use
		// item at stackSize 1 drops to 0 above and is removed here.
		if(item.stackSize == 0)
		{
			CombatInventory.Instance.inventory.Remove(this);
			if(CombatItemManager.Instance.CurrentItem == this)
				CombatItemManager.Instance.CurrentItem = null;
		}

	}
	
	/// <summary>
	/// Only Cooldown items count down, and never below zero. After a Torch use currentCooldown is
	/// 1, one call makes it 0, and CanUseItem can pass again if stock remains.
	/// </summary>
	public void UpdateCooldown()
	{
		if(itemUse == CombatItemUse.Cooldown && currentCooldown >=1)
			currentCooldown--;
	}
}
