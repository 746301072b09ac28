/*
 * Small helper types used around scene changes: an ordering of followers by total equipment, a
 * record of an enemy's data and weapons, and a per-follower count of equipment lost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentComparer : IComparer<Follower> 
{
    /// <summary>
    /// Sorts in descending order of armour plus melee plus ranged. If x sums to 7 and y to 5, it
    /// returns -1 and x comes first; equal sums return 0.
    /// </summary>
    public int Compare(Follower x, Follower y) 
    {
    	Follower follower_x = x;
    	Follower follower_y = y;
    	
    	int equipmentRating_x = follower_x.EquipmentArmour + follower_x.EquipmentMelee + follower_x.EquipmentRanged;
    	int equipmentRating_y = follower_y.EquipmentArmour + follower_y.EquipmentMelee + follower_y.EquipmentRanged;
    	
    	if(equipmentRating_x > equipmentRating_y)
    		return -1;
    	else if(equipmentRating_x < equipmentRating_y)
    		return 1;
    	else 
    		return 0;
    }
}

/// <summary>
/// ChangeToCombat reads statloader.rank from these records and writes the computed morale back into
/// statloader.
/// </summary>
public class EnemySwitchInfo
{
	public StatLoader statloader;
	public string name;
	public FollowerGender gender;
	public Faction faction;
	public bool incapacitated;
	
	public Weapon meleeWeapon;
	public Weapon rangedWeapon;
	
	public EnemySwitchInfo(StatLoader statloader, string name, FollowerGender gender, Faction faction, bool incapacitated, Weapon meleeWeapon, Weapon rangedWeapon)
	{
		this.statloader = statloader;
		this.name = name;
		this.gender = gender;
		this.faction = faction;
		this.incapacitated = incapacitated;
		this.meleeWeapon = meleeWeapon;
		this.rangedWeapon = rangedWeapon;
	}
}

/// <summary>
/// ChangeToCombat creates one of these per follower, with equipmentLost starting at zero.
/// </summary>
public class FollowerEquipmentLost
{
    public Follower follower;
    public int equipmentLost;

    public FollowerEquipmentLost(Follower follower)
    {
        this.follower = follower;
        this.equipmentLost = 0;
    }
}
