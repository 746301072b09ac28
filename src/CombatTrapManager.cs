/*
 * Holds references to trap prefabs, a selected trap, a placement range and a set of tiles; Update
 * is empty, so nothing runs per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatTrapManager : MonoBehaviour {
	
	public GameObject barricadepost1, barricadepost2, spike, caltrop1, caltrop2, caltrop3, net;    // trap prefabs
	
	private bool alternateCounter;
	
	private int caltropCounter;
	
	public CombatItem selectedtrap;
	public int trapPlacementRange;
	
	private HashSet<CombatTileBehaviour> inRangeTiles;
	
	void Update () {
	
	
	}
}
