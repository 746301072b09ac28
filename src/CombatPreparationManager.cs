/*
 * Runs the pre-battle placement phase. StartPreparationPhase gathers every tile within
 * initialPlacementRange of any friendly unit, gives the grid manager that list, turns the phase on
 * and shows a title. During the phase, TileClickedOn works in two clicks: the first selects a
 * player character on a player-start tile, and the second swaps it with another player character,
 * deselects it, or moves it to a free player-start tile. EndPreparationPhase switches the phase
 * off and starts the first turn.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatPreparationManager : MonoBehaviour {

	//designer exposed
	public int initialPlacementRange; //radius

	//private
	private static CombatPreparationManager instance;
	private bool inPreparationPhase;
	private soStrategyCharacter selectedCharacter;
	public HashSet<CombatTileBehaviour> inRangeTiles;



	/// <summary>
	/// Looks for the component on the object named CombatManagerMulti first, falls back to the one
	/// named CombatManager, and caches whichever it finds.
	/// </summary>
	public static CombatPreparationManager Instance
	{
		get
		{
			if(instance == null)
			{
				//find singleton
                if (GameObject.Find("CombatManagerMulti") != null)
                {
                    instance = GameObject.Find("CombatManagerMulti").GetComponent<CombatPreparationManager>();
                }
                else
                {
                    instance = GameObject.Find("CombatManager").GetComponent<CombatPreparationManager>();
                }
			}
			return instance;
		}
	}

	void Awake () {
		inPreparationPhase = false;
	}


	void Start () {
	
	}
	

	void Update () {
	
	}



	/// <summary>
	/// Read-only from outside; only StartPreparationPhase and EndPreparationPhase change it.
	/// </summary>
	public bool InPreparationPhase {
		get {return inPreparationPhase;}
	}

	public soStrategyCharacter SelectedCharacter {
		get {return selectedCharacter;}
		set {selectedCharacter = value;}
	}



	public void StartPreparationPhase () {
		//get all tiles that need red outline
		inRangeTiles = new HashSet<CombatTileBehaviour>();
		List<CombatTileBehaviour> unoccupiedtiles = new List<CombatTileBehaviour>();

		for (int i = 0; i < CombatManager.Instance.friendlyunits.Count; i++) {
			List<CombatTileBehaviour> ad, uad;
			// Both the distance arguments use initialPlacementRange; only the first output list is
			// used.
			CombatGridManager.instance.GetHexesWithinDistance(CombatManager.Instance.friendlyunits[i].currentTile, initialPlacementRange, initialPlacementRange, out ad, out uad);
			//add to set
			foreach (CombatTileBehaviour ctb in ad) {
				// The set removes duplicates where units' ranges overlap, while the list keeps
				// each tile once in first-seen order.
				if (!inRangeTiles.Contains(ctb)) {
					inRangeTiles.Add(ctb);
					unoccupiedtiles.Add(ctb);
				}
			}
		}
		//unoccupied tiles
		CombatGridManager.instance.trapTiles = unoccupiedtiles;


		//initiate preparation phase
		inPreparationPhase = true;
		PlayerMessage.Instance.ShowTitle("Preparation Phase", 10f);
        // The placement tutorial is queued only when a SceneTransitionManager object exists.
        if (GameObject.Find("SceneTransitionManager") != null)
            GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CombatItemPlacement);
	}


	public void EndPreparationPhase () {
		inPreparationPhase = false;
		// Clears the executing flag and any item selection, then redraws the hexes, before handing
		// control to the first turn.
		CombatManager.Instance.isExecuting = false;
		CombatItemManager.Instance.TryDeselect();
		CombatGridManager.instance.RedrawHexes ();
		CombatManager.Instance.StartFirstTurn ();
	}




	public void TileClickedOn (CombatTileBehaviour ctb) {
		// Only tiles marked as player starts react; a null tile or any other tile is ignored.
		if (ctb != null && ctb.tile.ContainsPlayerStart) {
			if (selectedCharacter != null) {
				if (ctb.currentVisitorCharacter != null) {
					if (!ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isNPC) {
						//swap
						soStrategyCharacter swapchar = ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>();
						// Clicking the character that is already selected deselects it.
						if (swapchar == selectedCharacter) {
							selectedCharacter = null;
							CombatGridManager.instance.RedrawHexes();
						} else {
							//swap tiles
							CombatTileBehaviour scTile = selectedCharacter.currentTile;
							CombatTileBehaviour swapTile = ctb;

							//swap locations
							Vector3 pos = swapchar.transform.position;
							Quaternion quat = swapchar.transform.rotation;
							swapchar.transform.position = selectedCharacter.transform.position;
							selectedCharacter.transform.position = pos;
							swapchar.transform.rotation = selectedCharacter.transform.rotation;
							selectedCharacter.transform.rotation = quat;

							//link to new tiles
							swapchar.currentTile.currentVisitorCharacter = selectedCharacter;
							selectedCharacter.currentTile.currentVisitorCharacter = swapchar;
							swapchar.currentTile = scTile;
							selectedCharacter.currentTile = swapTile;

							//dust
							CombatSpawnManager.Instance.SpawnParticleSystem(ParticleSpawnType.PlacementDust, selectedCharacter.transform.position, Quaternion.identity, null);
							CombatSpawnManager.Instance.SpawnParticleSystem(ParticleSpawnType.PlacementDust, swapchar.transform.position, Quaternion.identity, null);



							//sound (should play closest sound)
							Vector3 cameraPos = GameObject.FindGameObjectWithTag("MainCamera").transform.position;
							// The footstep plays from whichever of the two characters is nearer
							// the main camera.
							soStrategyCharacter temp;
							if (Vector3.Distance(cameraPos, selectedCharacter.transform.position) < Vector3.Distance(cameraPos, swapchar.transform.position)) {
								temp = selectedCharacter;
							} else {
								temp = swapchar;
							}
							CombatAudioManager.Instance.PlaySoundOneShot("Footstep" + (temp.GetSoundArmourType()), temp.transform);

							//remove current violet tile
							selectedCharacter = null;

							//update which tiles are now possible to where character can go
							CombatGridManager.instance.RedrawHexes();
						}

					} else {
						//do nothing? characters should not be facing away
					}
					
				} else if (!ctb.tile.IsOccupied) {
					//move here
					
					//unlink from previous tile
					selectedCharacter.currentTile.currentVisitorCharacter = null;
					
					//set loc
					selectedCharacter.transform.position = ctb.GetCenterTerrainPosition();
					
					//link to new tile
					ctb.currentVisitorCharacter = selectedCharacter;
					selectedCharacter.currentTile = ctb;

					//look at closest enemy
					float distance = 999999;
					int closestIndex = 0; //just in case
					for (int i = 0; i < CombatManager.Instance.enemyunits.Count; i++) {
						float tempdistance = Vector3.Distance(selectedCharacter.transform.position, CombatManager.Instance.enemyunits[i].transform.position);
						if (tempdistance < distance) {
							distance = tempdistance;
							closestIndex = i;
						}
					}
					soStrategyCharacter closestenemycheck = CombatManager.Instance.enemyunits[closestIndex];
					// The look target keeps the character's own height, so it only turns about the
					// vertical axis.
					selectedCharacter.transform.LookAt(new Vector3(closestenemycheck.transform.position.x, selectedCharacter.transform.position.y, closestenemycheck.transform.position.z));

					//alert idle animation
					CombatSpawnManager.Instance.SpawnParticleSystem(ParticleSpawnType.PlacementDust, selectedCharacter.transform.position, Quaternion.identity, null);
					CombatAudioManager.Instance.PlaySoundOneShot("Footstep" + (selectedCharacter.GetSoundArmourType()), selectedCharacter.transform);
					
					//remove current violet tile
					selectedCharacter = null;
					
					//update which tiles are now possible to where character can go
					CombatGridManager.instance.RedrawHexes();
				} else {
					//do nothing? occupied...
				}
			}
			//not selected yet
			else if (ctb.currentVisitorCharacter != null && (!ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isNPC)) {
				//select
				
				//set selected character
				selectedCharacter = ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>();

				//update energy tiles to possible place
				CombatGridManager.instance.RedrawHexes();
			}
			
		}
	}
	

	//alerttargeting dropped stuff
	public void DeselectOneLayer () {
		// Selection, moves and swaps all involve only player-start tiles, so the selected
		// character's own tile passes the check in TileClickedOn and reaches the same-character
		// branch, which clears the selection.
		if (selectedCharacter != null) {
			TileClickedOn (selectedCharacter.currentTile);
		}
	}

}
