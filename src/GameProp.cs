/*
 * Base component for scene props. Awake runs Init, which calls the overridable LoadSmartOptions
 * hook so subclasses can fill smartOptions. getCurrentTile finds the tile under the prop, and the
 * trigger handlers are empty hooks for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameProp : MonoBehaviour {




	public CombatTileBehaviour currentTile;

	void Awake(){
		Init ();
	}

	protected List<string> smartOptions = new List<string>();


	public void Init(){
		LoadSmartOptions ();
	}

	public CombatTileBehaviour getCurrentTile(){
		// The ray starts 1000 units above the prop and runs 2000 units down, covering 1000 above
		// to 1000 below; the first hit with a CombatTileBehaviour is returned, otherwise an error
		// is logged and null returned.
		RaycastHit[] hits = Physics.RaycastAll (this.transform.position + new Vector3(0,1000,0), Vector3.up * -1, 2000);
		for (int i=0; i<hits.Length; i++) {
			if(hits[i].collider.gameObject.GetComponent<CombatTileBehaviour>() != null){
				return hits[i].collider.gameObject.GetComponent<CombatTileBehaviour>();
			}
		}
		Debug.LogError("Tile not found for " + this.name);
		return null;
	}

	public virtual void OnTriggerEnter(Collider other){
	}

	public virtual void OnTriggerExit(Collider other){

	}

	protected virtual void LoadSmartOptions(){
		
	}

}
