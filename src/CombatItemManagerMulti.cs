using UnityEngine;
using System.Collections.Generic;

public class CombatItemManagerMulti : CombatItemManager {
	
	public CombatItemManagerMulti(){}
	
	public override void TryDeselect(){
		if (CombatLoader.combatMode == CombatMode.Hotseat){
			// Clearing only when nothing is executing keeps the targets of an action that is
			// already running intact.
			if (InItemPlacementPhase && !CombatManager.Instance.isExecuting)
			{
				targetOrigin = null;
				targetDestination = null;
				currentItem = null;
				InItemPlacementPhase = false;
				
				// Redraw the hexes
				CombatGridManager.instance.RedrawHexes();
			}
		}else{
			Debug.LogError ("Not implemented yet");
			if (InItemPlacementPhase && !CombatManager.Instance.isExecuting)
			{
				targetOrigin = null;
				targetDestination = null;
				currentItem = null;
				InItemPlacementPhase = false;
				
				// Redraw the hexes
				CombatGridManager.instance.RedrawHexes();
			}
		}
		
	}
	
	public override void TrySelectItem(CombatItem item)
	{
		if (CombatLoader.combatMode == CombatMode.Hotseat){
			Debug.Log ("Trying to select " + item.ItemType);
			
			// Only allow trap type items to be selected during the prepartion phase
			bool isTrapType = false;
			if (item.ItemType == InventoryItemType.Barricade || item.ItemType == InventoryItemType.NetTrap || item.ItemType == InventoryItemType.CaltropTrap || item.ItemType == InventoryItemType.SpikeTrap)
				isTrapType = true;
			
			// Only allow cannonball to be selected during the preparation phase
			bool isCannon = false;
			if (item.ItemType == InventoryItemType.Cannonball)
				isCannon = true;
			// During preparation only traps and the cannonball are selectable, and traps are never
			// selectable outside it. Any other combination returns without changing the selection.
			if ((isTrapType && !CombatPreparationManager.Instance.InPreparationPhase) || 
			    (!isTrapType && !isCannon && CombatPreparationManager.Instance.InPreparationPhase))
			{
				Debug.Log(item.ItemType + " wasn't chosen");
				return;
			}
			// Only allow cannon to be selected immediately after being used (used in preparation phase only)
			if (item.ItemType == InventoryItemType.Cannonball && CombatPreparationManager.Instance.InPreparationPhase && CombatManager.Instance.cannons.Count > 0){
				return;
			}
			// Trying to select an item when the mouse was released over it.
			if (!CombatManager.Instance.isExecuting && item.CanUseItem())
			{	
				// Check to see if an item is already selected and we are reselecting it
				bool itemAlreadySelected = false;
				// Reselecting the same item type acts as a toggle and deselects it. Its state is
				// captured before ClearAllSelections runs.
				if (currentItem != null && currentItem.ItemType == item.ItemType){
					itemAlreadySelected = true;
				}
				
				CombatManager.Instance.ClearAllSelections();
				
				bool alreadyPlacing = InItemPlacementPhase;
				
				InItemPlacementPhase = true;
				
				// Reset selection if already placing
				if (alreadyPlacing)
				{
					// Switching items while already placing drops any targets picked for the
					// previous item.
					targetOrigin = null;
					targetDestination = null;
				}
				
				if (!itemAlreadySelected)
				{
					Debug.Log("New Item: " + item.ItemType);
					
					currentItem = item;
					
					// Handle automatic targeting for Fey item
					if (currentItem != null && currentItem.ItemType == InventoryItemType.HeirloomMedallion)
						ConvertSelectionToStepEvents();
				}
				else
				{
					// Deselect
					TryDeselect();
				}
				
				// Redraw the hexes
				CombatGridManager.instance.RedrawHexes();
			}
		}else{
			Debug.LogError ("Not implemented");
		}
	}
	
	// Trying to select a hex at a specific index
	public override void TrySelectHex(CombatTileBehaviour ctb)
	{
		if (CombatLoader.combatMode == CombatMode.Hotseat){
			if (currentItem == null || CombatManager.Instance.isExecuting)
				return;
			
			// Don't allow any non-preparation items to be used in the preparation phase
			if (CombatPreparationManager.Instance.InPreparationPhase && currentItem == null)
			{
				return;
			}
			
			switch (currentItem.ItemType)
			{
			case InventoryItemType.Torch:
				if (ctb.tile.Iswalkable && !ctb.tile.IsOccupied && ctb.TorchVisitor == null)
				{
					// Check what team we are on right now.
					List<soStrategyCharacter> team = new List<soStrategyCharacter>();
					// On player 2's turn the acting team is enemyunits, otherwise it is
					// friendlyunits.
					if (CombatManagerMulti.Instance.IsPlayer2Turn()){
						team = CombatManager.Instance.enemyunits;
					} else {
						team = CombatManager.Instance.friendlyunits;
					}
					// Check to make sure that it is within range of a character on the current team
					for (int k = 0; k < team.Count; ++k){
						// A torch tile must be within 6 hexes of any one unit on the acting team.
						// The first match commits the target, and the break stops a second
						// conversion.
						if (CombatGridManager.instance.GetHexDistanceBetweenTiles (team[k].currentTile, ctb) <= 6){
							targetDestination = ctb;
							ConvertSelectionToStepEvents();
							break;
						}
					}
				}
				break;
			case InventoryItemType.FountainOfYouthWater:
				Debug.Log ("Checking for FountainOfYouthWater");
				// Check to make sure that it is traversable and there is a friendly unit that has focus points missing
				if (ctb.tile.Iswalkable && ctb.currentVisitorCharacter != null && ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>() != null &&
				    CombatManagerMulti.Instance.OnActingTeam (ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isNPC) && ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isAlive() && ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().focus < 
				    ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().maxFocus)
				{
					targetDestination = ctb;
					ConvertSelectionToStepEvents();
				}
				break;
			case InventoryItemType.Lantern:
				// Check to make sure it is walkable and there is a character within distance 6 of it on the current team
				if (ctb.tile.Iswalkable){
					// Check what team we are on right now.
					List<soStrategyCharacter> team = new List<soStrategyCharacter>();
					if (CombatManagerMulti.Instance.IsPlayer2Turn()){
						team = CombatManager.Instance.enemyunits;
					} else {
						team = CombatManager.Instance.friendlyunits;
					}
					// A lantern uses the same 6-hex range rule as the torch but allows an occupied
					// tile.
					for (int k = 0; k < team.Count; ++k){
						if (CombatGridManager.instance.GetHexDistanceBetweenTiles (team[k].currentTile, ctb) <= 6){
							targetDestination = ctb;
							ConvertSelectionToStepEvents();
							break;
						}
					}
				}
				break;
			}
		}else{
			Debug.LogError ("Not implemented");
		}
	}
	
	
}
