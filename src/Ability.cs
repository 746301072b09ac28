/*
 * Tracks one ability's cooldown: usable only at zero, reset to the maximum when used, and counted
 * down by one per Upkeep.
 */
using UnityEngine;

public class Ability {
	public string abilityname;

	private int currentcooldown;
	private int maxcooldown;
	
	// Use this for initialization
	public Ability (string abilityname, int startcooldown, int maxcooldown) {
		this.abilityname = abilityname;
		this.currentcooldown = startcooldown;
		this.maxcooldown = maxcooldown;
	}
	
	public bool isUsable(){
		if (currentcooldown == 0) {
			return true;
		}
		return false;
	}
	
	public void WasUsed() {
		currentcooldown = maxcooldown;
	}
	
	/// <summary>
	/// Stops at zero; with max 3, three calls make it usable again.
	/// </summary>
	public void Upkeep() {
		if (currentcooldown > 0 ) currentcooldown--;
	}
	
	public int CurrentCooldown() {
		return currentcooldown;
	}
	public int MaxCooldown () {
		return maxcooldown;
	}
	
}
