using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Main engine for initializing and drawing the combat grid
/// </summary>
public class CombatGridManagerMulti : CombatGridManager
{

	// -=-=-=-=-=-=-=-=- Init Engine -=-=-=-=-=-=-=-=-
	public override void Init ()
	{
		// Both the grid info and the ground come from the same scene object, which must exist
		// under this exact name.
		gridinfo = GameObject.Find ("CombatGridInfo").GetComponent<CombatGridInfo> ();
		Ground = GameObject.Find ("CombatGridInfo").GetComponent<CombatGridInfo> ().Ground;
		// load 'em up
		directionTextures.Add ("N_S", PathN_S);
		directionTextures.Add ("N_SBad", PathBadN_S);
		directionTextures.Add ("N_SMeh", PathMehN_S);
		directionTextures.Add ("N_SE", PathN_SE);
		directionTextures.Add ("N_SEBad", PathBadN_SE);
		directionTextures.Add ("N_SEMeh", PathMehN_SE);
				
		directionTextures.Add ("NW_NE", PathNW_NE);
		directionTextures.Add ("NW_NEBad", PathBadNW_NE);
		directionTextures.Add ("NW_NEMeh", PathMehNW_NE);
		directionTextures.Add ("NW_S", PathNW_S);
		directionTextures.Add ("NW_SBad", PathBadNW_S);
		directionTextures.Add ("NW_SMeh", PathMehNW_S);
		directionTextures.Add ("NW_SE", PathNW_SE);
		directionTextures.Add ("NW_SEBad", PathBadNW_SE);
		directionTextures.Add ("NW_SEMeh", PathMehNW_SE);
				
		directionTextures.Add ("S_NE", PathS_NE);
		directionTextures.Add ("S_NEBad", PathBadS_NE);
		directionTextures.Add ("S_NEMeh", PathMehS_NE);
				
		directionTextures.Add ("SW_N", PathSW_N);
		directionTextures.Add ("SW_NBad", PathBadSW_N);
		directionTextures.Add ("SW_NMeh", PathMehSW_N);
		directionTextures.Add ("SW_NE", PathSW_NE);
		directionTextures.Add ("SW_NEBad", PathBadSW_NE);
		directionTextures.Add ("SW_NEMeh", PathMehSW_NE);
		directionTextures.Add ("SW_SE", PathSW_SE);
		directionTextures.Add ("SW_SEBad", PathBadSW_SE);
		directionTextures.Add ("SW_SEMeh", PathMehSW_SE);
		directionTextures.Add ("EndN", PathEndN);
		directionTextures.Add ("EndNE", PathEndNE);
		directionTextures.Add ("EndNW", PathEndNW);
		directionTextures.Add ("EndS", PathEndS);
		directionTextures.Add ("EndSE", PathEndSE);
		directionTextures.Add ("EndSW", PathEndSW);
		directionTextures.Add ("EndBad", PathEndBad);
		directionTextures.Add ("EndMehN", PathMehEndN);
		directionTextures.Add ("EndMehNE", PathMehEndNE);
		directionTextures.Add ("EndMehNW", PathMehEndNW);
		directionTextures.Add ("EndMehS", PathMehEndS);
		directionTextures.Add ("EndMehSE", PathMehEndSE);
		directionTextures.Add ("EndMehSW", PathMehEndSW);
		
		// and assign neighbours
		positionNeighboursAngle.Add (-90f, "NE");
		positionNeighboursAngle.Add (0f, "N");
		positionNeighboursAngle.Add (-135f, "SE");
		positionNeighboursAngle.Add (90f, "SW");
		positionNeighboursAngle.Add (-180f, "S");
		positionNeighboursAngle.Add (45f, "NW");

		// we parse what's supposed to be here
		eventInfoParserCombat.Parse ();
		// An empty layout string means the feature is absent, so its generator is skipped and its
		// position list stays as it was.
		if (eventInfoParserCombat.Unwalkables != string.Empty) {
			GenerateUnwalkableTilesPositions (eventInfoParserCombat.Unwalkables);
		}
		if (eventInfoParserCombat.Barricades != string.Empty) {
			GenerateBarricadesTilesPositions (eventInfoParserCombat.Barricades);
		}
		if (eventInfoParserCombat.StartEnemies != string.Empty) {
			GenerateStatingEnemiesTilesPositions (eventInfoParserCombat.StartEnemies);
		}
		if (eventInfoParserCombat.StartPlayer != string.Empty) {
			GenerateStatingPlayerTilesPositions (eventInfoParserCombat.StartPlayer);
		}
		if (eventInfoParserCombat.NetTraps != string.Empty) {
			GenerateNetTrapTilesPositions (eventInfoParserCombat.NetTraps);
		}
		if (eventInfoParserCombat.NailTraps != string.Empty) {
			GenerateNailTrapTilesPositions (eventInfoParserCombat.NailTraps);
		}
		if (eventInfoParserCombat.SpikeTraps != string.Empty) {
			GenerateSpikeTrapTilesPositions (eventInfoParserCombat.SpikeTraps);
		}
		if (eventInfoParserCombat.CoverPoint != string.Empty) {
			GenerateCoverPointsTilesPositions (eventInfoParserCombat.CoverPoint);
		}
		if (eventInfoParserCombat.EscapeZone != string.Empty) {
			GenerateEscapeZonesTilesPositions (eventInfoParserCombat.EscapeZone);
		}
		// Starts every encounter with no placed items.
		sceneCombatItems = new Dictionary<Point, GameObject> ();
		
		// Sizes must be set before the grid is built, because tile placement and the odd-row test
		// use the hex and ground widths.
		setSizes ();
		createGrid ();

	}

	protected override void createGrid ()
	{
		if (CombatLoader.combatMode == CombatMode.Hotseat) {
			CombatGridInfo gridinfo = GameObject.Find ("CombatGridInfo").GetComponent<CombatGridInfo> ();
			Point gridsize = gridinfo.GetGridSize ();
			Vector2 gridWorldSize = new Vector2 (gridsize.x, gridsize.y);
			GameObject HexGrid = new GameObject ("HexGrid");

			Vector3 newPos = Ground.transform.position;
			newPos.y += gridAltitudeAboveTerrain;
			HexGrid.transform.position = newPos;	
			Dictionary<Point,CombatHexTile> listtiles = new Dictionary<Point,CombatHexTile> ();
			Point lastpoint = new Point (0, 0);
			List<GameObject> blueStrtings = new List<GameObject> ();
			List<GameObject> redStrtings = new List<GameObject> ();		
			for (int y = 0; y < gridWorldSize.y; y++) {
				for (int x = 0; x < gridWorldSize.x; x++) {
					GameObject hextile = (GameObject)Instantiate (Hex);
					Vector2 gridPos = new Vector2 (x, y);
					hextile.transform.position = calcWorldCoord (gridPos);
					// Records the world position of the first hex created, at matrix (0, 0).
					// firstHex stays false afterwards, so a second build keeps the old value.
					if (firstHex) {
						firstHexCoord = hextile.transform.position;
						firstHex = false;
					}
					// Records the position of the hex at the last row and last column.
					if (y == gridWorldSize.y - 1 && x == gridWorldSize.x - 1) {
						lastHexCoord = hextile.transform.position;
					}
					// using the y of our ground so the hexes are at the tile level height
					hextile.transform.position = new Vector3 (hextile.transform.position.x, newPos.y, hextile.transform.position.z);
					// add it to the hexgrid
					hextile.transform.parent = HexGrid.transform;
					CombatTileBehaviour ctb = (CombatTileBehaviour)hextile.GetComponent ("CombatTileBehaviour");
					// Tiles are keyed by an axial-style location, and the column is shifted left
					// by half the row using integer division. For example, matrix (3, 5) becomes
					// location (3 - 2, 5) = (1, 5), and (3, 4) becomes (1, 4). Each (x, y) gives a
					// distinct location, so the Add calls on the dictionaries below never see a
					// duplicate from this loop.
					ctb.tile = new CombatHexTile (x - y / 2, y);
					// tiledictionary maps each tile back to its behaviour, and adding the same
					// tile twice would throw.
					tiledictionary.Add (ctb.tile, ctb);
					Point matrixpoint = new Point (x, y);
					ctb.tile.LocationMatrix = matrixpoint;
					
					// check if its an unwalkable
					if (unwalkables.Contains (new Point (x, y))) {
						// Outside Play mode a blocked tile stays visible and is tinted blue for
						// editing. In Play mode it is hidden, but it is still added to listtiles
						// and alltiles and still takes part in neighbour lookup, marked
						// unwalkable.
						if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play) {
							ctb.tile.Iswalkable = false;
							ctb.changeColor (Color.blue);
						} else {
							ctb.tile.Iswalkable = false;
							ctb.gameObject.SetActive (false);
						}
					} else {
						ctb.tile.Iswalkable = true;
					}
					
					// check playerstart hexes
					if (listPlayerStarts.Contains (new Point (x, y))) {
						// The start materials and the blueStrtings list are used only outside Play
						// mode. ContainsPlayerStart is set in every mode.
						if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play) {
							ctb.gameObject.renderer.material = ctb.BlueCharacterMaterial;
							blueStrtings.Add (ctb.gameObject);
						}
						ctb.tile.ContainsPlayerStart = true;					
					}
					//check enemystart hexes
					if (listEnemieStarts.Contains (new Point (x, y))) {
						if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play) {
							ctb.gameObject.renderer.material = ctb.RedCharacterMaterial;
							redStrtings.Add (ctb.gameObject);
						}
						ctb.tile.ContainsEnemyStart = true;
					}
					// check coverpoints
					if (listCoverPoints.Contains (new Point (x, y))) {
						if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play) {
							ctb.gameObject.renderer.material = ctb.coverPointMaterial;
						}
						ctb.tile.ContainsCoverPoint = true;
					}
					// check escapezones
					if (listEscapeZones.Contains (new Point (x, y))) {
						if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play) {
							ctb.gameObject.renderer.material = ctb.escapeZonesMaterial;
						}
						ctb.tile.ContainsEscapeZone = true;
						// Only walkable escape tiles are registered in escapeZones, although
						// ContainsEscapeZone is set either way.
						if (ctb.tile.Iswalkable) {
							escapeZones.Add (ctb);
						}
					}
					// Keyed by Location, not LocationMatrix. FindNeighbours looks tiles up by this
					// key.
					listtiles.Add (ctb.tile.Location, ctb.tile);
					alltiles.Add (ctb);
				}
				
				
			}
		
			int currentindex = 0;
			// Starts are matched only up to the smaller of the start list and the texture list.
			// For example, 5 player starts with 3 textures means only the first 3 listed starts
			// get an ordered AddPlayerHexes call here.
			int max = listPlayerStarts.Count > playerHexesTextures.Count ? playerHexesTextures.Count : listPlayerStarts.Count;
			// we are going to be smart assholes and iterate two lists in order
			foreach (Point startpoint in listPlayerStarts) {
				// for each point we clear out the designer hex
				foreach (GameObject startgob in blueStrtings) {
					if (currentindex < max) {
						if (listPlayerStarts [currentindex].x == startgob.GetComponent<CombatTileBehaviour> ().tile.LocationMatrix.x) {
							if (listPlayerStarts [currentindex].y == startgob.GetComponent<CombatTileBehaviour> ().tile.LocationMatrix.y) {
								Debug.LogWarning ("HERE");
								AddPlayerHexes (startgob);
								currentindex++;
							}
						}
					}				
				}
			}
			// Any start hex not matched above, either past max or never reached, is still added,
			// after the ordered ones. blueStrtings is filled only outside Play mode, so in Play
			// mode neither loop adds anything.
			foreach (GameObject startgob in blueStrtings) {
				if (!playerHexes.Contains (startgob)) {
					AddPlayerHexes (startgob);
				}
			}
		
			// same thing with enemies too... Special snowflakes
			currentindex = 0;
			max = listEnemieStarts.Count > enemyHexesTextures.Count ? enemyHexesTextures.Count : listEnemieStarts.Count;
			// we are going to be smart assholes and iterate two lists in order
			foreach (Point startpoint in listEnemieStarts) {
				// for each point we clear out the designer hex
				foreach (GameObject startgob in redStrtings) {
					if (currentindex < max) {
						if (listEnemieStarts [currentindex].x == startgob.GetComponent<CombatTileBehaviour> ().tile.LocationMatrix.x) {
							if (listEnemieStarts [currentindex].y == startgob.GetComponent<CombatTileBehaviour> ().tile.LocationMatrix.y) {
								Debug.LogWarning ("HERE");
								AddEnemyHexes (startgob);
								currentindex++;
							}
						}
					}				
				}
			}
			foreach (GameObject startgob in redStrtings) {
				if (!enemyHexes.Contains (startgob)) {
					AddEnemyHexes (startgob);
				}
			}
		
		
			// Decides the row-offset layout passed to FindNeighbours. It is true when the grid,
			// widened by half a hex, still fits on the ground. For example, 10 columns with
			// _hexWidth 1 needs 10.5, so it is odd only if groundWidth is at least 10.5.
			bool odd = ((gridWorldSize.x + 0.5) * _hexWidth) <= groundWidth;
			foreach (CombatHexTile tile in listtiles.Values) {
				tile.FindNeighbours (listtiles, gridWorldSize, odd);
			}		
			gridCreated = true;
		} else if (CombatLoader.combatMode == CombatMode.Networking) {
			CombatGridInfo gridinfo = GameObject.Find ("CombatGridInfo").GetComponent<CombatGridInfo> ();
			Point gridsize = gridinfo.GetGridSize ();
			Vector2 gridWorldSize = new Vector2 (gridsize.x, gridsize.y);
			GameObject HexGrid = new GameObject ("HexGrid");
			
			Vector3 newPos = Ground.transform.position;
			newPos.y += gridAltitudeAboveTerrain;
			HexGrid.transform.position = newPos;	
			Dictionary<Point,CombatHexTile> listtiles = new Dictionary<Point,CombatHexTile> ();
			Point lastpoint = new Point (0, 0);
			List<GameObject> blueStrtings = new List<GameObject> ();
			List<GameObject> redStrtings = new List<GameObject> ();		
			for (int y = 0; y < gridWorldSize.y; y++) {
				for (int x = 0; x < gridWorldSize.x; x++) {
					GameObject hextile = (GameObject)Instantiate (Hex);
					Vector2 gridPos = new Vector2 (x, y);
					hextile.transform.position = calcWorldCoord (gridPos);
					if (firstHex) {
						firstHexCoord = hextile.transform.position;
						firstHex = false;
					}
					if (y == gridWorldSize.y - 1 && x == gridWorldSize.x - 1) {
						lastHexCoord = hextile.transform.position;
					}
					// using the y of our ground so the hexes are at the tile level height
					hextile.transform.position = new Vector3 (hextile.transform.position.x, newPos.y, hextile.transform.position.z);
					// add it to the hexgrid
					hextile.transform.parent = HexGrid.transform;
					CombatTileBehaviour ctb = (CombatTileBehaviour)hextile.GetComponent ("CombatTileBehaviour");
					ctb.tile = new CombatHexTile (x - y / 2, y);
					tiledictionary.Add (ctb.tile, ctb);
					Point matrixpoint = new Point (x, y);
					ctb.tile.LocationMatrix = matrixpoint;
					
					// check if its an unwalkable
					if (unwalkables.Contains (new Point (x, y))) {
						if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play) {
							ctb.tile.Iswalkable = false;
							ctb.changeColor (Color.blue);
						} else {
							ctb.tile.Iswalkable = false;
							ctb.gameObject.SetActive (false);
						}
					} else {
						ctb.tile.Iswalkable = true;
					}
					
					// check playerstart hexes
					if (listPlayerStarts.Contains (new Point (x, y))) {
						if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play) {
							ctb.gameObject.renderer.material = ctb.BlueCharacterMaterial;
							blueStrtings.Add (ctb.gameObject);
						}
						ctb.tile.ContainsPlayerStart = true;					
					}
					//check enemystart hexes
					if (listEnemieStarts.Contains (new Point (x, y))) {
						if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play) {
							ctb.gameObject.renderer.material = ctb.RedCharacterMaterial;
							redStrtings.Add (ctb.gameObject);
						}
						ctb.tile.ContainsEnemyStart = true;
					}
					// check coverpoints
					if (listCoverPoints.Contains (new Point (x, y))) {
						if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play) {
							ctb.gameObject.renderer.material = ctb.coverPointMaterial;
						}
						ctb.tile.ContainsCoverPoint = true;
					}
					// check escapezones
					if (listEscapeZones.Contains (new Point (x, y))) {
						if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play) {
							ctb.gameObject.renderer.material = ctb.escapeZonesMaterial;
						}
						ctb.tile.ContainsEscapeZone = true;
						if (ctb.tile.Iswalkable) {
							escapeZones.Add (ctb);
						}
					}
					listtiles.Add (ctb.tile.Location, ctb.tile);
					alltiles.Add (ctb);
				}
				
				
			}
			
			int currentindex = 0;
			int max = listPlayerStarts.Count > playerHexesTextures.Count ? playerHexesTextures.Count : listPlayerStarts.Count;
			// we are going to be smart assholes and iterate two lists in order
			foreach (Point startpoint in listPlayerStarts) {
				// for each point we clear out the designer hex
				foreach (GameObject startgob in blueStrtings) {
					if (currentindex < max) {
						if (listPlayerStarts [currentindex].x == startgob.GetComponent<CombatTileBehaviour> ().tile.LocationMatrix.x) {
							if (listPlayerStarts [currentindex].y == startgob.GetComponent<CombatTileBehaviour> ().tile.LocationMatrix.y) {
								Debug.LogWarning ("HERE");
								AddPlayerHexes (startgob);
								currentindex++;
							}
						}
					}				
				}
			}
			foreach (GameObject startgob in blueStrtings) {
				if (!playerHexes.Contains (startgob)) {
					AddPlayerHexes (startgob);
				}
			}
			
			// same thing with enemies too... Special snowflakes
			currentindex = 0;
			max = listEnemieStarts.Count > enemyHexesTextures.Count ? enemyHexesTextures.Count : listEnemieStarts.Count;
			// we are going to be smart assholes and iterate two lists in order
			foreach (Point startpoint in listEnemieStarts) {
				// for each point we clear out the designer hex
				foreach (GameObject startgob in redStrtings) {
					if (currentindex < max) {
						if (listEnemieStarts [currentindex].x == startgob.GetComponent<CombatTileBehaviour> ().tile.LocationMatrix.x) {
							if (listEnemieStarts [currentindex].y == startgob.GetComponent<CombatTileBehaviour> ().tile.LocationMatrix.y) {
								Debug.LogWarning ("HERE");
								AddEnemyHexes (startgob);
								currentindex++;
							}
						}
					}				
				}
			}
			foreach (GameObject startgob in redStrtings) {
				if (!enemyHexes.Contains (startgob)) {
					AddEnemyHexes (startgob);
				}
			}
			
			
			// Same layout rule as in hotseat, so both modes build identical neighbour links for
			// the same layout.
			bool odd = ((gridWorldSize.x + 0.5) * _hexWidth) <= groundWidth;
			foreach (CombatHexTile tile in listtiles.Values) {
				tile.FindNeighbours (listtiles, gridWorldSize, odd);
			}		
			gridCreated = true;
		}
	}
	
	

	

	
	// -=-=-=-=-=-=-=-=- Master draw engine -=-=-=-=-=-=-=-=-

	/// <summary>
	/// Masters drawing function for showing attack ranges and waypoints etc
	/// </summary>
	public override void RedrawHexes ()
	{
		// first we try to find the line holders we may be using, and if we do
						// we delete them
		if (CombatLoader.combatMode == CombatMode.Hotseat) {

			// The previous path or line-of-sight holder is destroyed before every redraw so old
			// lines do not pile up.
			if (lineholder != null)
				Destroy (lineholder);
					
			// clear the list of materials
			ClearDrawnHexes ();
			// but what do we do? If we are simply moving a unit around, the available
			// squares need to bee marked.
			if (!CombatManager.Instance.isExecuting &&
					(CombatPreparationManager.Instance.InPreparationPhase || CombatItemManager.Instance.InItemPlacementPhase)) {
					if (CombatItemManager.Instance.CurrentItem != null) {
						// if we are placing a torch or lantern, we set the draw to allow the player to pick any square within 6
						if (CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.Torch ||
								CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.Lantern ||
								CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.GutierrezBanner) {
							List<CombatTileBehaviour> availablebehaviours = new List<CombatTileBehaviour> ();
							// for each unit we will check
							List<soStrategyCharacter> unitstotarget = CombatManager.Instance.friendlyunits;
							// friendlyunits belong to player 1. On player 2's turn the lists swap
							// so each player sees their own side.
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								unitstotarget = CombatManager.Instance.enemyunits;
							}
							for (int r = 0; r < unitstotarget.Count; r++) {
								if (unitstotarget [r].isAlive ()) {
									List<CombatTileBehaviour> temp;
									List<CombatTileBehaviour> temp2;
									int movementrange = 6;
									int attackrange = 6;
									GetRawHexesWithinDistance (unitstotarget [r].currentTile, movementrange, attackrange, out temp, out temp2);
									// Overlapping radii from several units add the same tile more
									// than once, so a tile can be painted and recorded repeatedly.
									foreach (CombatTileBehaviour behaviour in temp) {
										availablebehaviours.Add (behaviour);
									}
								}
							}
							foreach (CombatTileBehaviour tile in availablebehaviours) {
								tile.setMaterialToInWalkRange ();
								currentlydrawedtiles.Add (tile);
							}
						}
						if (CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.FountainOfYouthWater) {
							// for each unit we will check
							List<soStrategyCharacter> unitstotarget = CombatManager.Instance.friendlyunits;
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								unitstotarget = CombatManager.Instance.enemyunits;
							}
							for (int r = 0; r < unitstotarget.Count; r++) {
								// must be alive and also not at max focus
								
								if (unitstotarget [r].isAlive () &&
										unitstotarget [r].focus < unitstotarget [r].maxFocus) {
									SetMaterialToFriendlyColor (unitstotarget [r].currentTile);
									currentlydrawedtiles.Add (unitstotarget [r].currentTile);
								}
								
							}
						}
					
					} else {
						// Reached only without a held item. In that case the condition holds
						// during preparation and always draws the unit tiles.
						if (CombatManager.Instance.isExecuting || 
								CombatPreparationManager.Instance.InPreparationPhase || 
								!CombatItemManager.Instance.InItemPlacementPhase) {
							if (CombatPreparationManager.Instance.SelectedCharacter == null)
								// we want to always make sure the active character and
								// player character areas are drawn
								DrawRedAndBlueCharacterTiles ();
							else {
								// draw the selected character
								DrawRedAndBlueCharacterTiles ();

								foreach (CombatTileBehaviour ctb in alltiles) {
									// During preparation every walkable start tile is offered as a
									// place for the selected character.
									if (ctb.tile.Iswalkable && ctb.tile.ContainsPlayerStart) {
										SetMaterialToFriendlyColor (ctb);
										currentlydrawedtiles.Add (ctb);
									}
								}
				
								// The selected character's tile is painted last so it overrides
								// the start-tile colour.
								CombatPreparationManager.Instance.SelectedCharacter.currentTile.setMaterialToSelectedUnit ();
								currentlydrawedtiles.Add (CombatPreparationManager.Instance.SelectedCharacter.currentTile);
							}
						} else {
		
							DrawRedAndBlueCharacterTiles ();
						}
					}
					//we draw the hovered over tile, if any
					if (CombatGUIManager.Instance.TileIsHoveredOver ()) {
						CombatGUIManager.Instance.currenthoverctb.setMaterialToOnHover ();
						currentlydrawedtiles.Add (CombatGUIManager.Instance.currenthoverctb);
					}
				} else if (CombatItemManager.Instance.InItemPlacementPhase) {
					ClearDrawnHexes ();
				} else if (CombatManager.Instance.isExecuting) {
					ClearDrawnHexes ();
				} else {
					soStrategyCharacter csc = CombatManager.Instance.Currentunit;
					string skill = CombatManager.Instance.Currentskill;
					// No active unit and nothing hovered: only the unit markers are shown.
					if (csc == null && !CombatGUIManager.Instance.CharacterIsHoveredOver ()) {
						ClearDrawnHexes ();
						DrawRedAndBlueCharacterTiles ();
					} else if (csc == null && CombatGUIManager.Instance.CharacterIsHoveredOver ()) {
						ClearDrawnHexes ();
						// The range preview appears only after the pointer has stayed on a unit
						// for half a second, so sweeping over units does not flash ranges.
						if (CombatGUIManager.Instance.UnitHoverTime >= 0.5) {
							soStrategyCharacter gettersettercsc = CombatGUIManager.Instance.currenthoverprop.GetComponent<soStrategyCharacter> ();
							// A hovered prop without a character component stops the redraw, so
							// the unit markers below are not drawn this pass.
							if (gettersettercsc == null)
								return;
							List<CombatTileBehaviour> temp;
							List<CombatTileBehaviour> temp2;
							int hexrangeoffriday = gettersettercsc.movesRemaining;
							int hexrangeoffriday2 = gettersettercsc.GetMaxMovementDistanceIncludingAction (); 
							// A unit on the opposing side is previewed with its full move
							// allowance and double that for the outer ring, not with what it has
							// left this turn.
							if (CombatManagerMulti.Instance.OnOppositeTeam (gettersettercsc.isNPC)) {
								hexrangeoffriday = gettersettercsc.maxMoves;
								hexrangeoffriday2 = gettersettercsc.maxMoves * 2;
							}
							GetHexesWithinDistance (gettersettercsc.currentTile, hexrangeoffriday, hexrangeoffriday2, out temp, out temp2);
							// With no actions left, only the inner ring is drawn, and it uses the
							// attack-range material instead of the walk material.
							if (gettersettercsc.actionsRemaining > 0) {
								foreach (CombatTileBehaviour tile in temp) {
									tile.setMaterialToInWalkRange ();
									currentlydrawedtiles.Add (tile);
								}
								foreach (CombatTileBehaviour tile in temp2) {
									tile.setMaterialToInAttackRange ();
									currentlydrawedtiles.Add (tile);
								}
							} else {
								foreach (CombatTileBehaviour tile in temp) {
									tile.setMaterialToInAttackRange ();
									currentlydrawedtiles.Add (tile);
								}
							}
						}
						// we add blue to the player squares
						// and red to the enemy
						DrawRedAndBlueCharacterTiles ();
						if (CombatGUIManager.Instance.TileIsHoveredOver ()) {
							CombatGUIManager.Instance.currenthoverctb.setMaterialToOnHover ();
							currentlydrawedtiles.Add (CombatGUIManager.Instance.currenthoverctb);
						}
					} else {
						ClearDrawnHexes ();
						TargetType targetabletype = CombatManager.Instance.GetTargetTypeForSkill (skill);
						// Melee-type skills, basic attacks and Revive preview walking plus the
						// extra reach gained by spending the action.
						if (skill == "Melee Attack" || skill == "Ranged Attack" || skill == "Revive" || targetabletype == TargetType.EnemyMelee || targetabletype == TargetType.AllyMelee) {
							// we have some adjustments to make, if this is a revive or shoot or whatever, we don't want them
							// to be able to walk into attack range, but if they are doing melee, theyu should be able
							// to walk and attack on the same pulse.
							List<CombatTileBehaviour> temp;
							List<CombatTileBehaviour> temp2;
							int hexrangeoffriday = csc.movesRemaining;
							int hexrangeoffriday2 = csc.GetMaxMovementDistanceIncludingAction (); 
							GetHexesWithinDistance (csc.currentTile, hexrangeoffriday, hexrangeoffriday2, out temp, out temp2);
							// Same two-ring preview for the current unit. The outer ring extends
							// to the movement distance reachable by also spending the action.
							if (csc.actionsRemaining > 0) {
								foreach (CombatTileBehaviour tile in temp) {
									tile.setMaterialToInWalkRange ();
									currentlydrawedtiles.Add (tile);
								}
								foreach (CombatTileBehaviour tile in temp2) {
									tile.setMaterialToInAttackRange ();
									currentlydrawedtiles.Add (tile);
								}
							} else {
								foreach (CombatTileBehaviour tile in temp) {
									tile.setMaterialToInAttackRange ();
									currentlydrawedtiles.Add (tile);
								}
							}
						} else if (skill == "Smoke Bomb") {
							List<CombatTileBehaviour> temp;
							List<CombatTileBehaviour> temp2;
							int hexrangeoffriday = 6;
							int hexrangeoffriday2 = 6; 
							// Smoke Bomb and Hailstorm use a fixed radius (6 and 10) from the
							// caster, and only the inner list is painted.
							GetRawHexesWithinDistance (csc.currentTile, hexrangeoffriday, hexrangeoffriday2, out temp, out temp2);
							foreach (CombatTileBehaviour tile in temp) {
								tile.setMaterialToInWalkRange ();
								currentlydrawedtiles.Add (tile);
							}
						} else if (skill == "Hailstorm") {
							List<CombatTileBehaviour> temp;
							List<CombatTileBehaviour> temp2;
							int hexrangeoffriday = 10;
							int hexrangeoffriday2 = 10; 
							GetRawHexesWithinDistance (csc.currentTile, hexrangeoffriday, hexrangeoffriday2, out temp, out temp2);
							foreach (CombatTileBehaviour tile in temp) {
								tile.setMaterialToInWalkRange ();
								currentlydrawedtiles.Add (tile);
							}
						}
						// we can only use feint if there is an enemy within a hexes distance that we can get behind
						if (skill == "Feint" || skill == "Rebuke") {
							List<soStrategyCharacter> targetableenemies = CombatManager.Instance.enemyunits;
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								targetableenemies = CombatManager.Instance.friendlyunits;
							}
							for (int ctt = 0; ctt < targetableenemies.Count; ++ctt) {
								// we need units that are active first
								if (targetableenemies[ctt].focus > 0) {
									List<CombatTileBehaviour> pathdetailed = CombatGridManager.instance.GetPath (csc.currentTile, targetableenemies[ctt].currentTile);
									if (pathdetailed.Count >= 2) {
										// The tile to land on is the one across the target from
										// the approach tile, which is the second-to-last path
										// entry. The target is highlighted only if that tile
										// exists, is walkable and is not occupied. Any path length
										// of at least 2 qualifies.
										CombatTileBehaviour behindtile = CombatGridManager.instance.GetOppositeTile (targetableenemies[ctt].currentTile, pathdetailed [pathdetailed.Count - 2]);			
										if (behindtile != null && behindtile.tile.Iswalkable &&
												!behindtile.tile.IsOccupied) {
											SetMaterialToHostileColor (targetableenemies[ctt].currentTile);
											currentlydrawedtiles.Add (targetableenemies[ctt].currentTile);
										}
										
									}
								}
							}
						} else if (skill == "Acrobatic Strike") {
							// we can only use acrobatick strike if there is an enemy within a hexes distance that we can get behind
							List<soStrategyCharacter> targetableenemies = CombatManager.Instance.enemyunits;
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								targetableenemies = CombatManager.Instance.friendlyunits;
							}
							for (int ctt = 0; ctt < targetableenemies.Count; ++ctt) {
								// we need units that are active first
								if (targetableenemies[ctt].focus > 0) {
									List<CombatTileBehaviour> pathdetailed = CombatGridManager.instance.GetPath (csc.currentTile, targetableenemies[ctt].currentTile);
									// Unlike Feint, this needs a path of exactly two entries. The
									// opposite tile is taken relative to the caster's own tile,
									// not to a path step.
									if (pathdetailed.Count == 2) {
										// the tile behind the target must be free
										CombatTileBehaviour behindtile = CombatGridManager.instance.GetOppositeTile (csc.currentTile, targetableenemies[ctt].currentTile);			
										if (behindtile != null && behindtile.tile.Iswalkable &&
												!behindtile.tile.IsOccupied) {
											SetMaterialToHostileColor (targetableenemies[ctt].currentTile);
											currentlydrawedtiles.Add (targetableenemies[ctt].currentTile);
										}
										
									}
								}
							}

						} else if (skill == "Throwing Knife") {
							// we can only use throwing knife if there is an enemy within a hexes distance
							List<CombatTileBehaviour> first = null;
							List<CombatTileBehaviour> second = null;
							// Only the second list is used, the ring between 1 and 3 from the
							// caster. A tile is highlighted only when an opposing character stands
							// on it.
							CombatGridManager.instance.GetRawHexesWithinDistance (csc.currentTile, 1, 3, out first, out second);
							for (int ctt = 0; ctt < second.Count; ++ctt) {
								if (second [ctt].currentVisitorCharacter != null &&
										second [ctt].currentVisitorCharacter.GetComponent<soStrategyCharacter> () != null &&
										CombatManagerMulti.Instance.OnOppositeTeam (second [ctt].currentVisitorCharacter.GetComponent<soStrategyCharacter> ().isNPC)) {
									SetMaterialToHostileColor (second [ctt]);
									currentlydrawedtiles.Add (second [ctt]);
								}
							}
						} else if ((targetabletype == TargetType.EnemyMelee && skill != "Melee Attack") ||
								(targetabletype == TargetType.EnemyRanged && skill != "Ranged Attack")) {
							// all attacking types except sharpen recieve this UI
							List<soStrategyCharacter> targetableenemies = CombatManager.Instance.enemyunits;
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								targetableenemies = CombatManager.Instance.friendlyunits;
							}
							for (int ctt = 0; ctt < targetableenemies.Count; ++ctt) {
								if (targetableenemies [ctt].focus > 0) {
									SetMaterialToHostileColor (targetableenemies [ctt].currentTile);
									currentlydrawedtiles.Add (targetableenemies [ctt].currentTile);
								}
							}
						} else if (skill == "Logistics") {
							List<soStrategyCharacter> friendlyactivecharacters = CombatManager.Instance.friendlyunits;
							// if player 2 we want to target the enemy
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								friendlyactivecharacters = CombatManager.Instance.enemyunits;
							}
							for (int ctt = 0; ctt < friendlyactivecharacters.Count; ++ctt) {
								// we need units that are active first, but we also need them
								// to have an action or move left to give out, but we aren't allowing overflow
								if (friendlyactivecharacters [ctt].focus > 0) {
									// Logistics targets only allies that still have an action or a
									// move to give.
									if (friendlyactivecharacters [ctt].actionsRemaining > 0 || friendlyactivecharacters [ctt].movesRemaining > 0) {
										SetMaterialToFriendlyColor (friendlyactivecharacters [ctt].currentTile);
										currentlydrawedtiles.Add (friendlyactivecharacters [ctt].currentTile);
									}
								}
							}
						} else if (targetabletype == TargetType.AllyMelee || 
								targetabletype == TargetType.AllyRanged) {
							List<soStrategyCharacter> friendlyactivecharacters = CombatManager.Instance.friendlyunits;
							// if player 2 we want to target the enemy
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								friendlyactivecharacters = CombatManager.Instance.enemyunits;
							}
							for (int ctt = 0; ctt < friendlyactivecharacters.Count; ++ctt) {
								// we need units that are active first
								if (friendlyactivecharacters [ctt].focus > 0) {
									SetMaterialToFriendlyColor (friendlyactivecharacters [ctt].currentTile);
									currentlydrawedtiles.Add (friendlyactivecharacters [ctt].currentTile);
								}
							}		
						} else if (skill == "Revive") {
							// we find out where revivable units are and we paint those tiles
							DrawBlueCharacterTilesWhereDeadAllies ();
						} else if (skill != "Interrupt") {
							DrawRedAndBlueCharacterTiles ();
						}
						// if the character is hovered over
						// we are going to display the attack path for melee, the los for ranged
						if (CombatGUIManager.Instance.CharacterIsHoveredOver ()) {
							soStrategyCharacter prop = CombatGUIManager.Instance.currenthoverprop.GetComponent<soStrategyCharacter> ();
							// Melee skills draw a coloured walking path to a valid hovered target.
							// Ranged skills draw a line of sight instead.
							if ((targetabletype == TargetType.AllyMelee && CombatManagerMulti.Instance.OnActingTeam (prop.isNPC)) || 
									(targetabletype == TargetType.EnemyMelee && CombatManagerMulti.Instance.OnOppositeTeam (prop.isNPC))) {
								List<CombatTileBehaviour> listoftiles = GetPath (csc.currentTile, prop.currentTile);
								// Yellow covers the first movesRemaining + 1 path entries. When
								// the path is exactly movesRemaining + 2 long, one more entry
								// becomes yellow, so the target tile itself counts. For example,
								// with 3 moves yellow covers indices 0 to 3, or 0 to 4 for a path
								// of 5.
								int greenendnum = csc.movesRemaining + 1;
								if (listoftiles.Count == csc.movesRemaining + 2) {
									greenendnum++;
								}
								// With no actions left, greenendnum of 0 removes yellow, so every
								// non-red entry is drawn orange.
								if (csc.actionsRemaining <= 0) {
									greenendnum = 0;
								}
								// Entries from this index on are red. For example, if
								// GetMaxMovementDistanceIncludingAction returns 6, indices 0 to 6
								// are non-red and 7 onward are red. If it returns 0 the sum is 1,
								// and that is forced to 0 so the whole path turns red.
								int walkingplusactions = csc.GetMaxMovementDistanceIncludingAction () + 1;
								if (walkingplusactions == 1)
									walkingplusactions = 0;
								List<CombatGridPathColor> listofcolors = new List<CombatGridPathColor> ();
								for (int ia = 0; ia < listoftiles.Count; ++ia) {
									// if we are past walking + action, red
									if (ia >= walkingplusactions) {
										listofcolors.Add (CombatGridPathColor.Red);
									} else if (ia >= greenendnum) {
										listofcolors.Add (CombatGridPathColor.Orange);
									} else {
										listofcolors.Add (CombatGridPathColor.Yellow);
									}
								}
								DrawPhysicalLines (listoftiles, listofcolors);
							} else if ((targetabletype == TargetType.EnemyRanged && CombatManagerMulti.Instance.OnOppositeTeam (prop.isNPC)) || 
									(targetabletype == TargetType.AllyRanged && CombatManagerMulti.Instance.OnActingTeam (prop.isNPC))) {
								// These four shots pass true to DrawLoSLine, and every other
								// ranged skill passes false.
								if (skill == "Ranged Attack" || skill == "Quick Shot" ||
										skill == "Aimed Shot" || skill == "Poison Sting") {
									DrawLoSLine (csc.currentTile, prop.currentTile, true);
								} else {
									DrawLoSLine (csc.currentTile, prop.currentTile, false);
								}
							}
						}
						// if we hover over a tile, we will show the path
						else if (CombatGUIManager.Instance.TileIsHoveredOver ()) {
							// if its an ally, we simply color a path based on the total number of moves and actions remaining
							if (skill == "Melee Attack" || skill == "Ranged Attack" ||
									skill == "Revive") { 
								CombatTileBehaviour prop = CombatGUIManager.Instance.currenthoverctb;
								List<CombatTileBehaviour> listoftiles = GetPath (csc.currentTile, prop);
								// note here, if the skill requires a target to be placed, we add a move to the allowed
								// value
								int greenendnum = csc.movesRemaining + 1;
								// Only Revive gets the extra yellow step here. The character-hover
								// branch above adds it for every melee target type whenever the
								// path length is movesRemaining + 2.
								if (skill == "Revive" && listoftiles.Count == csc.movesRemaining + 2) {
									greenendnum++;
								}
								if (csc.actionsRemaining <= 0) {
									greenendnum = 0;
								}
								// Same red threshold as the character-hover path. A result of 0
								// from GetMaxMovementDistanceIncludingAction gives 1, which is
								// reset to 0 so the whole path shows red.
								int walkingplusactions = csc.GetMaxMovementDistanceIncludingAction () + 1;
								// correct for unit 0 error
								if (walkingplusactions == 1)
									walkingplusactions = 0;
								List<CombatGridPathColor> listofcolors = new List<CombatGridPathColor> ();
								for (int i = 0; i < listoftiles.Count; ++i) {
									// if we are past walking + action, red
									if (i >= walkingplusactions) {
										listofcolors.Add (CombatGridPathColor.Red);
									} else if (i >= greenendnum) {
										listofcolors.Add (CombatGridPathColor.Orange);
									} else {
										listofcolors.Add (CombatGridPathColor.Yellow);
									}
								}
								DrawPhysicalLines (listoftiles, listofcolors);
							}
						}
						// if the smoke bomb ability is selected we need to do an LoS check for every hex within range	
						if (CombatGUIManager.Instance.TileIsHoveredOver () && skill == "Smoke Bomb") {
							// Smoke Bomb shows line of sight to any hovered tile, not only to
							// characters.
							DrawLoSLine (csc.currentTile, CombatGUIManager.Instance.currenthoverctb, false);
						}
						// draw the tile being hovered over
						if (CombatGUIManager.Instance.TileIsHoveredOver ()) {
							CombatGUIManager.Instance.currenthoverctb.setMaterialToOnHover ();
							currentlydrawedtiles.Add (CombatGUIManager.Instance.currenthoverctb);
						}
						// draw the character being moved 
						CombatManager.Instance.Currentunit.currentTile.setMaterialToSelectedUnit ();
						currentlydrawedtiles.Add (CombatManager.Instance.Currentunit.currentTile);
					}

				}
		} else {

			// Networked play uses the same drawing rules as hotseat. Only the unit colouring in
			// DrawRedAndBlueCharacterTiles differs between the modes.
			if (lineholder != null)
				Destroy (lineholder);
					
			// clear the list of materials
			ClearDrawnHexes ();
			// but what do we do? If we are simply moving a unit around, the available
			// squares need to bee marked.
			if (!CombatManager.Instance.isExecuting &&
					(CombatPreparationManager.Instance.InPreparationPhase || CombatItemManager.Instance.InItemPlacementPhase)) {
					if (CombatItemManager.Instance.CurrentItem != null) {
						// if we are placing a torch or lantern, we set the draw to allow the player to pick any square within 6
						if (CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.Torch ||
								CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.Lantern ||
								CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.GutierrezBanner) {
							List<CombatTileBehaviour> availablebehaviours = new List<CombatTileBehaviour> ();
							// for each unit we will check
							List<soStrategyCharacter> unitstotarget = CombatManager.Instance.friendlyunits;
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								unitstotarget = CombatManager.Instance.enemyunits;
							}
							for (int r = 0; r < unitstotarget.Count; r++) {
								if (unitstotarget [r].isAlive ()) {
									List<CombatTileBehaviour> temp;
									List<CombatTileBehaviour> temp2;
									int movementrange = 6;
									int attackrange = 6;
									GetRawHexesWithinDistance (unitstotarget [r].currentTile, movementrange, attackrange, out temp, out temp2);
									foreach (CombatTileBehaviour behaviour in temp) {
										availablebehaviours.Add (behaviour);
									}
								}
							}
							foreach (CombatTileBehaviour tile in availablebehaviours) {
								tile.setMaterialToInWalkRange ();
								currentlydrawedtiles.Add (tile);
							}
						}
						if (CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.FountainOfYouthWater) {
							// for each unit we will check
							List<soStrategyCharacter> unitstotarget = CombatManager.Instance.friendlyunits;
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								unitstotarget = CombatManager.Instance.enemyunits;
							}
							for (int r = 0; r < unitstotarget.Count; r++) {
								// must be alive and also not at max focus
								
								if (unitstotarget [r].isAlive () &&
										unitstotarget [r].focus < unitstotarget [r].maxFocus) {
									SetMaterialToFriendlyColor (unitstotarget [r].currentTile);
									currentlydrawedtiles.Add (unitstotarget [r].currentTile);
								}
								
							}
						}
					
					} else {
						if (CombatManager.Instance.isExecuting || 
								CombatPreparationManager.Instance.InPreparationPhase || 
								!CombatItemManager.Instance.InItemPlacementPhase) {
							if (CombatPreparationManager.Instance.SelectedCharacter == null)
								// we want to always make sure the active character and
								// player character areas are drawn
								DrawRedAndBlueCharacterTiles ();
							else {
								// draw the selected character
								DrawRedAndBlueCharacterTiles ();

								foreach (CombatTileBehaviour ctb in alltiles) {
									if (ctb.tile.Iswalkable && ctb.tile.ContainsPlayerStart) {
										SetMaterialToFriendlyColor (ctb);
										currentlydrawedtiles.Add (ctb);
									}
								}
				
								CombatPreparationManager.Instance.SelectedCharacter.currentTile.setMaterialToSelectedUnit ();
								currentlydrawedtiles.Add (CombatPreparationManager.Instance.SelectedCharacter.currentTile);
							}
						} else {
		
							DrawRedAndBlueCharacterTiles ();
						}
					}
					//we draw the hovered over tile, if any
					if (CombatGUIManager.Instance.TileIsHoveredOver ()) {
						CombatGUIManager.Instance.currenthoverctb.setMaterialToOnHover ();
						currentlydrawedtiles.Add (CombatGUIManager.Instance.currenthoverctb);
					}
				} else if (CombatItemManager.Instance.InItemPlacementPhase) {
					ClearDrawnHexes ();
				} else if (CombatManager.Instance.isExecuting) {
					ClearDrawnHexes ();
				} else {
					soStrategyCharacter csc = CombatManager.Instance.Currentunit;
					string skill = CombatManager.Instance.Currentskill;
					if (csc == null && !CombatGUIManager.Instance.CharacterIsHoveredOver ()) {
						ClearDrawnHexes ();
						DrawRedAndBlueCharacterTiles ();
					} else if (csc == null && CombatGUIManager.Instance.CharacterIsHoveredOver ()) {
						ClearDrawnHexes ();
						if (CombatGUIManager.Instance.UnitHoverTime >= 0.5) {
							soStrategyCharacter gettersettercsc = CombatGUIManager.Instance.currenthoverprop.GetComponent<soStrategyCharacter> ();
							if (gettersettercsc == null)
								return;
							List<CombatTileBehaviour> temp;
							List<CombatTileBehaviour> temp2;
							int hexrangeoffriday = gettersettercsc.movesRemaining;
							int hexrangeoffriday2 = gettersettercsc.GetMaxMovementDistanceIncludingAction (); 
							if (CombatManagerMulti.Instance.OnOppositeTeam (gettersettercsc.isNPC)) {
								hexrangeoffriday = gettersettercsc.maxMoves;
								hexrangeoffriday2 = gettersettercsc.maxMoves * 2;
							}
							GetHexesWithinDistance (gettersettercsc.currentTile, hexrangeoffriday, hexrangeoffriday2, out temp, out temp2);
							if (gettersettercsc.actionsRemaining > 0) {
								foreach (CombatTileBehaviour tile in temp) {
									tile.setMaterialToInWalkRange ();
									currentlydrawedtiles.Add (tile);
								}
								foreach (CombatTileBehaviour tile in temp2) {
									tile.setMaterialToInAttackRange ();
									currentlydrawedtiles.Add (tile);
								}
							} else {
								foreach (CombatTileBehaviour tile in temp) {
									tile.setMaterialToInAttackRange ();
									currentlydrawedtiles.Add (tile);
								}
							}
						}
						// we add blue to the player squares
						// and red to the enemy
						DrawRedAndBlueCharacterTiles ();
						if (CombatGUIManager.Instance.TileIsHoveredOver ()) {
							CombatGUIManager.Instance.currenthoverctb.setMaterialToOnHover ();
							currentlydrawedtiles.Add (CombatGUIManager.Instance.currenthoverctb);
						}
					} else {
						ClearDrawnHexes ();
						TargetType targetabletype = CombatManager.Instance.GetTargetTypeForSkill (skill);
						if (skill == "Melee Attack" || skill == "Ranged Attack" || skill == "Revive" || targetabletype == TargetType.EnemyMelee || targetabletype == TargetType.AllyMelee) {
							// we have some adjustments to make, if this is a revive or shoot or whatever, we don't want them
							// to be able to walk into attack range, but if they are doing melee, theyu should be able
							// to walk and attack on the same pulse.
							List<CombatTileBehaviour> temp;
							List<CombatTileBehaviour> temp2;
							int hexrangeoffriday = csc.movesRemaining;
							int hexrangeoffriday2 = csc.GetMaxMovementDistanceIncludingAction (); 
							GetHexesWithinDistance (csc.currentTile, hexrangeoffriday, hexrangeoffriday2, out temp, out temp2);
							if (csc.actionsRemaining > 0) {
								foreach (CombatTileBehaviour tile in temp) {
									tile.setMaterialToInWalkRange ();
									currentlydrawedtiles.Add (tile);
								}
								foreach (CombatTileBehaviour tile in temp2) {
									tile.setMaterialToInAttackRange ();
									currentlydrawedtiles.Add (tile);
								}
							} else {
								foreach (CombatTileBehaviour tile in temp) {
									tile.setMaterialToInAttackRange ();
									currentlydrawedtiles.Add (tile);
								}
							}
						} else if (skill == "Smoke Bomb") {
							List<CombatTileBehaviour> temp;
							List<CombatTileBehaviour> temp2;
							int hexrangeoffriday = 6;
							int hexrangeoffriday2 = 6; 
							GetRawHexesWithinDistance (csc.currentTile, hexrangeoffriday, hexrangeoffriday2, out temp, out temp2);
							foreach (CombatTileBehaviour tile in temp) {
								tile.setMaterialToInWalkRange ();
								currentlydrawedtiles.Add (tile);
							}
						} else if (skill == "Hailstorm") {
							List<CombatTileBehaviour> temp;
							List<CombatTileBehaviour> temp2;
							int hexrangeoffriday = 10;
							int hexrangeoffriday2 = 10; 
							GetRawHexesWithinDistance (csc.currentTile, hexrangeoffriday, hexrangeoffriday2, out temp, out temp2);
							foreach (CombatTileBehaviour tile in temp) {
								tile.setMaterialToInWalkRange ();
								currentlydrawedtiles.Add (tile);
							}
						}
						// we can only use feint if there is an enemy within a hexes distance that we can get behind
						if (skill == "Feint" || skill == "Rebuke") {
							List<soStrategyCharacter> targetableenemies = CombatManager.Instance.enemyunits;
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								targetableenemies = CombatManager.Instance.friendlyunits;
							}
							for (int ctt = 0; ctt < targetableenemies.Count; ++ctt) {
								// we need units that are active first
								if (targetableenemies[ctt].focus > 0) {
									List<CombatTileBehaviour> pathdetailed = CombatGridManager.instance.GetPath (csc.currentTile, targetableenemies[ctt].currentTile);
									if (pathdetailed.Count >= 2) {
										CombatTileBehaviour behindtile = CombatGridManager.instance.GetOppositeTile (targetableenemies[ctt].currentTile, pathdetailed [pathdetailed.Count - 2]);			
										if (behindtile != null && behindtile.tile.Iswalkable &&
												!behindtile.tile.IsOccupied) {
											SetMaterialToHostileColor (targetableenemies[ctt].currentTile);
											currentlydrawedtiles.Add (targetableenemies[ctt].currentTile);
										}
										
									}
								}
							}
						} else if (skill == "Acrobatic Strike") {
							// we can only use acrobatick strike if there is an enemy within a hexes distance that we can get behind
							List<soStrategyCharacter> targetableenemies = CombatManager.Instance.enemyunits;
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								targetableenemies = CombatManager.Instance.friendlyunits;
							}
							for (int ctt = 0; ctt < targetableenemies.Count; ++ctt) {
								// we need units that are active first
								if (targetableenemies[ctt].focus > 0) {
									List<CombatTileBehaviour> pathdetailed = CombatGridManager.instance.GetPath (csc.currentTile, targetableenemies[ctt].currentTile);
									if (pathdetailed.Count == 2) {
										// the tile behind the target must be free
										CombatTileBehaviour behindtile = CombatGridManager.instance.GetOppositeTile (csc.currentTile, targetableenemies[ctt].currentTile);			
										if (behindtile != null && behindtile.tile.Iswalkable &&
												!behindtile.tile.IsOccupied) {
											SetMaterialToHostileColor (targetableenemies[ctt].currentTile);
											currentlydrawedtiles.Add (targetableenemies[ctt].currentTile);
										}
										
									}
								}
							}

						} else if (skill == "Throwing Knife") {
							// we can only use throwing knife if there is an enemy within a hexes distance
							List<CombatTileBehaviour> first = null;
							List<CombatTileBehaviour> second = null;
							CombatGridManager.instance.GetRawHexesWithinDistance (csc.currentTile, 1, 3, out first, out second);
							for (int ctt = 0; ctt < second.Count; ++ctt) {
								if (second [ctt].currentVisitorCharacter != null &&
										second [ctt].currentVisitorCharacter.GetComponent<soStrategyCharacter> () != null &&
										CombatManagerMulti.Instance.OnOppositeTeam (second [ctt].currentVisitorCharacter.GetComponent<soStrategyCharacter> ().isNPC)) {
									SetMaterialToHostileColor (second [ctt]);
									currentlydrawedtiles.Add (second [ctt]);
								}
							}
						} else if ((targetabletype == TargetType.EnemyMelee && skill != "Melee Attack") ||
								(targetabletype == TargetType.EnemyRanged && skill != "Ranged Attack")) {
							// all attacking types except sharpen recieve this UI
							List<soStrategyCharacter> targetableenemies = CombatManager.Instance.enemyunits;
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								targetableenemies = CombatManager.Instance.friendlyunits;
							}
							for (int ctt = 0; ctt < targetableenemies.Count; ++ctt) {
								if (targetableenemies [ctt].focus > 0) {
									SetMaterialToHostileColor (targetableenemies [ctt].currentTile);
									currentlydrawedtiles.Add (targetableenemies [ctt].currentTile);
								}
							}
						} else if (skill == "Logistics") {
							List<soStrategyCharacter> friendlyactivecharacters = CombatManager.Instance.friendlyunits;
							// if player 2 we want to target the enemy
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								friendlyactivecharacters = CombatManager.Instance.enemyunits;
							}
							for (int ctt = 0; ctt < friendlyactivecharacters.Count; ++ctt) {
								// we need units that are active first, but we also need them
								// to have an action or move left to give out, but we aren't allowing overflow
								if (friendlyactivecharacters [ctt].focus > 0) {
									if (friendlyactivecharacters [ctt].actionsRemaining > 0 || friendlyactivecharacters [ctt].movesRemaining > 0) {
										SetMaterialToFriendlyColor (friendlyactivecharacters [ctt].currentTile);
										currentlydrawedtiles.Add (friendlyactivecharacters [ctt].currentTile);
									}
								}
							}
						} else if (targetabletype == TargetType.AllyMelee || 
								targetabletype == TargetType.AllyRanged) {
							List<soStrategyCharacter> friendlyactivecharacters = CombatManager.Instance.friendlyunits;
							// if player 2 we want to target the enemy
							if (CombatManagerMulti.Instance.IsPlayer2Turn ()) {
								friendlyactivecharacters = CombatManager.Instance.enemyunits;
							}
							for (int ctt = 0; ctt < friendlyactivecharacters.Count; ++ctt) {
								// we need units that are active first
								if (friendlyactivecharacters [ctt].focus > 0) {
									SetMaterialToFriendlyColor (friendlyactivecharacters [ctt].currentTile);
									currentlydrawedtiles.Add (friendlyactivecharacters [ctt].currentTile);
								}
							}		
						} else if (skill == "Revive") {
							// we find out where revivable units are and we paint those tiles
							DrawBlueCharacterTilesWhereDeadAllies ();
						} else if (skill != "Interrupt") {
							DrawRedAndBlueCharacterTiles ();
						}
						// if the character is hovered over
						// we are going to display the attack path for melee, the los for ranged
						if (CombatGUIManager.Instance.CharacterIsHoveredOver ()) {
							soStrategyCharacter prop = CombatGUIManager.Instance.currenthoverprop.GetComponent<soStrategyCharacter> ();
							if ((targetabletype == TargetType.AllyMelee && CombatManagerMulti.Instance.OnActingTeam (prop.isNPC)) || 
									(targetabletype == TargetType.EnemyMelee && CombatManagerMulti.Instance.OnOppositeTeam (prop.isNPC))) {
								List<CombatTileBehaviour> listoftiles = GetPath (csc.currentTile, prop.currentTile);
								int greenendnum = csc.movesRemaining + 1;
								if (listoftiles.Count == csc.movesRemaining + 2) {
									greenendnum++;
								}
								if (csc.actionsRemaining <= 0) {
									greenendnum = 0;
								}
								int walkingplusactions = csc.GetMaxMovementDistanceIncludingAction () + 1;
								if (walkingplusactions == 1)
									walkingplusactions = 0;
								List<CombatGridPathColor> listofcolors = new List<CombatGridPathColor> ();
								for (int ia = 0; ia < listoftiles.Count; ++ia) {
									// if we are past walking + action, red
									if (ia >= walkingplusactions) {
										listofcolors.Add (CombatGridPathColor.Red);
									} else if (ia >= greenendnum) {
										listofcolors.Add (CombatGridPathColor.Orange);
									} else {
										listofcolors.Add (CombatGridPathColor.Yellow);
									}
								}
								DrawPhysicalLines (listoftiles, listofcolors);
							} else if ((targetabletype == TargetType.EnemyRanged && CombatManagerMulti.Instance.OnOppositeTeam (prop.isNPC)) || 
									(targetabletype == TargetType.AllyRanged && CombatManagerMulti.Instance.OnActingTeam (prop.isNPC))) {
								if (skill == "Ranged Attack" || skill == "Quick Shot" ||
										skill == "Aimed Shot" || skill == "Poison Sting") {
									DrawLoSLine (csc.currentTile, prop.currentTile, true);
								} else {
									DrawLoSLine (csc.currentTile, prop.currentTile, false);
								}
							}
						}
						// if we hover over a tile, we will show the path
						else if (CombatGUIManager.Instance.TileIsHoveredOver ()) {
							// if its an ally, we simply color a path based on the total number of moves and actions remaining
							if (skill == "Melee Attack" || skill == "Ranged Attack" ||
									skill == "Revive") { 
								CombatTileBehaviour prop = CombatGUIManager.Instance.currenthoverctb;
								List<CombatTileBehaviour> listoftiles = GetPath (csc.currentTile, prop);
								// note here, if the skill requires a target to be placed, we add a move to the allowed
								// value
								int greenendnum = csc.movesRemaining + 1;
								if (skill == "Revive" && listoftiles.Count == csc.movesRemaining + 2) {
									greenendnum++;
								}
								if (csc.actionsRemaining <= 0) {
									greenendnum = 0;
								}
								int walkingplusactions = csc.GetMaxMovementDistanceIncludingAction () + 1;
								// correct for unit 0 error
								if (walkingplusactions == 1)
									walkingplusactions = 0;
								List<CombatGridPathColor> listofcolors = new List<CombatGridPathColor> ();
								for (int i = 0; i < listoftiles.Count; ++i) {
									// if we are past walking + action, red
									if (i >= walkingplusactions) {
										listofcolors.Add (CombatGridPathColor.Red);
									} else if (i >= greenendnum) {
										listofcolors.Add (CombatGridPathColor.Orange);
									} else {
										listofcolors.Add (CombatGridPathColor.Yellow);
									}
								}
								DrawPhysicalLines (listoftiles, listofcolors);
							}
						}
						// if the smoke bomb ability is selected we need to do an LoS check for every hex within range	
						if (CombatGUIManager.Instance.TileIsHoveredOver () && skill == "Smoke Bomb") {
							DrawLoSLine (csc.currentTile, CombatGUIManager.Instance.currenthoverctb, false);
						}
						// draw the tile being hovered over
						if (CombatGUIManager.Instance.TileIsHoveredOver ()) {
							CombatGUIManager.Instance.currenthoverctb.setMaterialToOnHover ();
							currentlydrawedtiles.Add (CombatGUIManager.Instance.currenthoverctb);
						}
						// draw the character being moved 
						CombatManager.Instance.Currentunit.currentTile.setMaterialToSelectedUnit ();
						currentlydrawedtiles.Add (CombatManager.Instance.Currentunit.currentTile);
					}
				}
		}
	}

	/// <summary>
	/// Colours every unit that still has focus and records its tile for the next clear.
	/// </summary>
	protected override void DrawRedAndBlueCharacterTiles(){
		if (CombatLoader.combatMode == CombatMode.Hotseat) {
			// we want to always make sure the active character and
			// player character areas are drawn
			List<soStrategyCharacter> enemyunits = CombatManager.Instance.enemyunits;
			for (int i = 0; i < enemyunits.Count; i++) {
				// Units with no focus left are neither coloured nor recorded for clearing.
				if (enemyunits [i].focus > 0) {
					// In hotseat both players share one screen, so each unit is coloured by
					// whether it belongs to the side currently acting.
					if (CombatManagerMulti.Instance.OnActingTeam (enemyunits [i].isNPC)) {
						SetMaterialToFriendlyColor (enemyunits [i].currentTile);
					} else {
						SetMaterialToHostileColor (enemyunits [i].currentTile);
					}
					currentlydrawedtiles.Add (enemyunits [i].currentTile);
				}
			}
			List<soStrategyCharacter> friendlyunits = CombatManager.Instance.friendlyunits;
			for (int i = 0; i < friendlyunits.Count; i++) {
				if (friendlyunits [i].focus > 0) {
					if (CombatManagerMulti.Instance.OnActingTeam (friendlyunits [i].isNPC)) {
						SetMaterialToFriendlyColor (friendlyunits [i].currentTile);
					} else {
						SetMaterialToHostileColor (friendlyunits [i].currentTile);
					}
					currentlydrawedtiles.Add (friendlyunits [i].currentTile);
				}
			}
		} else {
			// we want to always make sure the active character and
			// player character areas are drawn
			List<soStrategyCharacter> enemyunits = CombatManager.Instance.enemyunits;
			for (int i = 0; i < enemyunits.Count; i++) {
				if (enemyunits [i].focus > 0) {
					// In networked play the colour depends on which player this machine is, not on
					// whose turn it is. Enemy units are friendly only on player 2's machine, and
					// friendly units only on player 1's.
					if (CombatLoaderMulti.isPlayer2Networking) {
						SetMaterialToFriendlyColor (enemyunits [i].currentTile);
					} else {
						SetMaterialToHostileColor (enemyunits [i].currentTile);
					}
					currentlydrawedtiles.Add (enemyunits [i].currentTile);
				}
			}
			List<soStrategyCharacter> friendlyunits = CombatManager.Instance.friendlyunits;
			for (int i = 0; i < friendlyunits.Count; i++) {
				if (friendlyunits [i].focus > 0) {
					if (CombatLoaderMulti.isPlayer1Networking) {
						SetMaterialToFriendlyColor (friendlyunits [i].currentTile);
					} else {
						SetMaterialToHostileColor (friendlyunits [i].currentTile);
					}
					currentlydrawedtiles.Add (friendlyunits [i].currentTile);
				}
			}
		}
	}
	[RPC]
	void SetMaterialToFriendlyColorClient(int listindex, string listname){
		Debug.LogError ("SetMaterialToFriendlyColorClient");
		// listname selects which list listindex refers to. Any name other than "enemyunits" or
		// "alltiles" falls through to friendlyunits, so the index must be valid for whichever list
		// is chosen.
		if (listname == "enemyunits") {
			SetMaterialToFriendlyColor (CombatManager.Instance.enemyunits [listindex].currentTile);
		}else if (listname == "alltiles"){
			SetMaterialToFriendlyColor (alltiles [listindex]);
		} else {
			SetMaterialToFriendlyColor (CombatManager.Instance.friendlyunits [listindex].currentTile);
		}
	}

	[RPC]
	void SetMaterialToHostileColorClient(int listindex, string listname){
		Debug.LogError ("SetMaterialToHostileColorClient");
		// This handler has no "alltiles" case. Anything other than "enemyunits" indexes
		// friendlyunits.
		if (listname == "enemyunits") {
			SetMaterialToHostileColor (CombatManager.Instance.enemyunits [listindex].currentTile);
		} else {
			SetMaterialToHostileColor (CombatManager.Instance.friendlyunits [listindex].currentTile);
		}
	}
	
	/// <summary>
	/// Highlights free tiles holding dead units of the acting side, as Revive targets. Both modes
	/// use the same rule.
	/// </summary>
	protected override void DrawBlueCharacterTilesWhereDeadAllies ()
	{	
		if (CombatLoader.combatMode == CombatMode.Hotseat) {
			// we want to always make sure the active character and
			// player character areas are drawn
			
			for (int u = 0; u < alltiles.Count; ++u) {
				List<soStrategyCharacter> deadcharacters = alltiles [u].deadcharacters;
				for (int i = 0; i < deadcharacters.Count; i++) {
					// Occupied tiles are skipped even if a dead ally lies there, since nothing can
					// be revived onto them.
					if (CombatManagerMulti.Instance.OnActingTeam (deadcharacters [i].isNPC) && 
						!alltiles [u].tile.IsOccupied) {
						SetMaterialToFriendlyColor (alltiles [u]);
						currentlydrawedtiles.Add (alltiles [u]);
						// A single dead ally of the acting side is enough to mark the tile.
						// Breaking stops the same tile from being added again for a second corpse.
						break;
					}
				}
			}
		} else {
			for (int u = 0; u < alltiles.Count; ++u) {
				List<soStrategyCharacter> deadcharacters = alltiles [u].deadcharacters;
				for (int i = 0; i < deadcharacters.Count; i++) {
					if (CombatManagerMulti.Instance.OnActingTeam (deadcharacters [i].isNPC) && 
						!alltiles [u].tile.IsOccupied) {
						SetMaterialToFriendlyColor (alltiles [u]);
						currentlydrawedtiles.Add (alltiles [u]);
						break;
					}
				}
			}
		}
	}
}
