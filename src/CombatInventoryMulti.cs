/*
 * Keeps a separate item list for each player in two-player combat. Awake creates the lists,
 * SetInventoryMulti fills them, SetCurrentInventory points the base inventory at one of them in
 * hotseat mode, and cooldowns advance for one player at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CombatInventoryMulti : CombatInventory {

	public List<CombatItem> player1Inventory;
	public List<CombatItem> player2Inventory;

	private static CombatInventoryMulti instance;
	public static new CombatInventoryMulti Instance {
		get {
			if (instance == null){
				// Looked up once on the object named CombatManagerMulti and then cached.
				instance = GameObject.Find("CombatManagerMulti").GetComponent<CombatInventoryMulti>();
			} 
			return instance;
		}
	}

	void Awake(){
		inventory = new List<CombatItem>();
		player1Inventory = new List<CombatItem>();
		player2Inventory = new List<CombatItem>();
	}

	public void SetInventoryMulti(List<InventoryItemStack> itemlist, bool player1){
		// A null list or one with more than three stacks adds nothing. Calling this again appends
		// to the list rather than replacing it.
		if (itemlist != null && itemlist.Count <= 3){
			foreach (InventoryItemStack stack in itemlist){
				CombatItem newItem = new CombatItem(stack);
				if (player1){
					player1Inventory.Add (newItem);
				} else {
					player2Inventory.Add (newItem);
				}
			}
		}
	}

	public void SetCurrentInventory(bool player1){
		if (CombatLoader.combatMode == CombatMode.Hotseat){
			if (player1){
				// This shares the list itself, so changes made through inventory also change
				// player1Inventory.
				inventory = player1Inventory;
			}else {
				inventory = player2Inventory;
			}
		}
	}

	public void UpdateAllCooldownsMulti(bool player1){
		if (player1){
			for (int i = 0; i < player1Inventory.Count; ++i){
				player1Inventory[i].UpdateCooldown();
			}
		}else {
			for (int i = 0; i < player2Inventory.Count; ++i){
				player2Inventory[i].UpdateCooldown();
			}
		}
	}
}
