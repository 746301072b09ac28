/*
 * Makes a pickup highlightable under the mouse and clickable, and tells GamePlay which item is
 * hovered or chosen. Hovering sets the highlight and GamePlay.lastSelectedItem; a click while
 * highlighted sets lastSelectedItemGO, which CollectItem checks when the player arrives. When
 * CollectItem marks the item unselectable, Update clears the highlight and the GamePlay flags.
 * HighlightKeyPressed shows every item in white while the key is held.
 */
using UnityEngine;
using System.Collections;

public class SelectingItem : MonoBehaviour {
	
	public int ID;
	private GameObject target;
	[HideInInspector]
	public bool highlightItemIcon;
	private PlayerInfo playerInfo;
	private GamePlay gamePlay;
	private bool highlightButtonActive;
	public Color highlightingColor = Color.yellow;
	public bool selectable = true;
	private bool turnOffHL = true;

	public enum ItemType {Treasure, Herbs, Hunting, Cairn, Wood, Metal, Rope, Oil, WaterHole, Rations, Medicine, Equipment, None};
	 
	public ItemType type;
	private HighlightableObject higlightingObject;
	private CollectCairn collectCairn;
	
	/// <summary>
	/// Ensures a HighlightableObject exists before Start fetches it.
	/// </summary>
	private void Awake(){		
		if(gameObject.GetComponent<HighlightableObject>() == null){
			gameObject.AddComponent<HighlightableObject>();
		}
	}
	
	/// <summary>
	/// Registers this object with GamePlay, caches components, then after two seconds enables the
	/// collider if disabled.
	/// </summary>
	private IEnumerator Start () {
			
		//storing object and get component for highlight
		gamePlay = GamePlay.instance;
		playerInfo = PlayerInfo.instance;
		GamePlay.instance.StoreHighlightableObject(gameObject);
		higlightingObject = GetComponent<HighlightableObject>();
		collectCairn = GetComponentInChildren<CollectCairn>();
		
		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(1f);
		
		switch(collider.GetType().ToString())
		{
		case "UnityEngine.BoxCollider":
			if(!GetComponent<BoxCollider>().enabled) {GetComponent<BoxCollider>().enabled = true;}
				break;
		case "UnityEngine.SphereCollider":
			if(!GetComponent<SphereCollider>().enabled) {GetComponent<SphereCollider>().enabled = true;}
				break;
		case "UnityEngine.CapsuleCollider":
			if(!GetComponent<CapsuleCollider>().enabled) {GetComponent<CapsuleCollider>().enabled = true;}
				break;
		case "UnityEngine.MeshCollider":
			if(!GetComponent<MeshCollider>().enabled) {GetComponent<MeshCollider>().enabled = true;}
				break;
		}
	}
	
	private void Update(){

		// Drops an active highlight as soon as the item becomes unselectable, for example during a
		// water hole cooldown.
		if(!selectable && highlightItemIcon){
			highlightItemIcon = false;

			if(higlightingObject != null){
				higlightingObject.Off();
			}
			gamePlay.IsItemHovered = false;
			gamePlay.IsplayerTowardsItem = false;

		}
		// Clicks are ignored while the player is already heading towards an item.
		if(highlightItemIcon && !gamePlay.IsplayerTowardsItem){
			if(Input.GetMouseButtonDown(0)){
				gamePlay.lastSelectedItemGO = transform;
			}
		}
	}
	
	private void OnMouseOver(){                      
	}
	
	/// <summary>
	/// Records the hover even while the player is walking, but highlights only when not.
	/// </summary>
	private void OnMouseEnter(){
		if(selectable){

			gamePlay.hoveredItemGO = this.gameObject;
			
			if(!gamePlay.IsplayerTowardsItem){
				
				highlightItemIcon = true;
					gamePlay.IsItemHovered = highlightItemIcon;
					gamePlay.lastSelectedItem = transform;
					if (higlightingObject != null){
						higlightingObject.ConstantOnImmediate(highlightingColor);
					}
				
				}
		}
	}
	
	private void OnMouseExit(){
		if(selectable){
			gamePlay.hoveredItemGO = null;

			if(!gamePlay.IsplayerTowardsItem){
				highlightItemIcon = false;
				if(higlightingObject != null){
					higlightingObject.Off();
				}
			}
			else{
				Debug.Log("Player moving");
			}
			gamePlay.IsItemHovered = highlightItemIcon;
		}
		else{
			// Disabling the BoxCollider stops further mouse events until CollectItem re-enables
			// the collider after the cooldown.
			if(higlightingObject != null){
				higlightingObject.Off();
			}
			
			if(transform != null && transform.GetComponent<BoxCollider>() != null){
				transform.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}
	
		public void HighlightKeyPressed(bool key){
		if(key){
			highlightButtonActive = true;
		}
		else{
			highlightButtonActive = false;
		}
		
		// Collected cairns are left untouched; otherwise releasing the key restores the hover
		// colour or turns the highlight off.
		if(GetComponentInChildren<CollectCairn>() != null){
			if(key && !collectCairn.Collected){
				higlightingObject.ConstantOnImmediate(Color.white);
			}
			
			if(!key && !collectCairn.Collected){
				
				if(highlightItemIcon){				
					higlightingObject.ConstantOn(highlightingColor);
				}
				else{
					higlightingObject.ConstantOff();
				}
			}
		}
		else{			
			if(key){
				higlightingObject.ConstantOnImmediate(Color.white);
			}
			
			if(!key){
				if(highlightItemIcon){											
					higlightingObject.ConstantOn(highlightingColor);
				}
				else{
					higlightingObject.ConstantOff();
				}
			}
		}
	}
}
