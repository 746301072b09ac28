/*
 * Creates lists of new Weapon objects: all ten types, the types of one category, the types a
 * follower's passive abilities allow, or one randomly rolled weapon for an enemy by follower type.
 * Every call builds fresh instances, so changing a returned Weapon does not affect any other list.
 * The two ability-based overloads apply the same mapping from ability strings to types and never
 * return an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;


	/// <summary>
	/// Holds no state, so any instance returns the same results.
	/// </summary>
	public class Weapons
	{
		public Weapons () {}//constructor
	
		/// <summary>
		/// Melee types first, then ranged; WeaponType.None is not included.
		/// </summary>
		public List<Weapon> GetWeaponList()
		{
			List<Weapon> result = new List<Weapon>();
			result.Add(new Weapon(WeaponType.Sword));
			result.Add(new Weapon(WeaponType.Maquahuitl));
			result.Add(new Weapon(WeaponType.Halberd));
			result.Add(new Weapon(WeaponType.Spear));
			result.Add(new Weapon(WeaponType.Dagger));
			result.Add(new Weapon(WeaponType.Knife));
			result.Add(new Weapon(WeaponType.Rifle));
			result.Add(new Weapon(WeaponType.Blowpipe));
			result.Add(new Weapon(WeaponType.Shortbow));
			result.Add(new Weapon(WeaponType.HuntingBow));
			
			return result;
		}
		
		/// <summary>
		/// Any category other than Melee gets the four ranged types, so a value outside Melee and
		/// Ranged is treated as Ranged here.
		/// </summary>
		public List<Weapon> GetWeaponList(WeaponCategory category)
		{
			List<Weapon> result = new List<Weapon>();
			
			if(category == WeaponCategory.Melee)
			{
				result.Add(new Weapon(WeaponType.Sword));
				result.Add(new Weapon(WeaponType.Maquahuitl));
				result.Add(new Weapon(WeaponType.Halberd));
				result.Add(new Weapon(WeaponType.Spear));
				result.Add(new Weapon(WeaponType.Dagger));
				result.Add(new Weapon(WeaponType.Knife));
			}
			else
			{
				result.Add(new Weapon(WeaponType.Rifle));
				result.Add(new Weapon(WeaponType.Blowpipe));
				result.Add(new Weapon(WeaponType.Shortbow));
				result.Add(new Weapon(WeaponType.HuntingBow));
			}
			
			return result;
		}
		
		/// <summary>
		/// Reads follower.ListPassiveAbilities and follower.followerEthnicity; both the follower
		/// and its ability list are dereferenced, so a null one throws.
		/// </summary>
		public List<Weapon> GetWeaponList(WeaponCategory category, Follower follower)
		{
			List<Weapon> result = new List<Weapon>();

			if(category == WeaponCategory.Melee)
			{
				// Ability strings do not always match type names: "Weapon: Pole-arm" gives
				// Halberd, and in the ranged branch "Weapon: Blowgun" gives Blowpipe. Result order
				// follows these checks, not the order of the parameterless GetWeaponList.
				if(follower.ListPassiveAbilities.Contains("Weapon: Pole-arm"))
				{
					result.Add(new Weapon(WeaponType.Halberd));
				}
				if(follower.ListPassiveAbilities.Contains("Weapon: Spear"))
				{
					result.Add(new Weapon(WeaponType.Spear));
				}
				if(follower.ListPassiveAbilities.Contains("Weapon: Macuahuitl"))
				{
					result.Add(new Weapon(WeaponType.Maquahuitl));
				}
				if(follower.ListPassiveAbilities.Contains("Weapon: Sword"))
				{
					result.Add(new Weapon(WeaponType.Sword));
				}
				// One ability maps to two types by ethnicity: Spanish gets Dagger, and every other
				// ethnicity, None included, gets Knife; "Weapon: Bow" splits the same way into
				// Shortbow and HuntingBow.
				if(follower.ListPassiveAbilities.Contains("Weapon: Dagger"))
				{
					if(follower.followerEthnicity == Ethnicity.Spanish)
					{
						result.Add(new Weapon(WeaponType.Dagger));
					}
					else
					{
						result.Add(new Weapon(WeaponType.Knife));
					}
				}
			}
			else
			{
				if(follower.ListPassiveAbilities.Contains("Weapon: Rifle"))
				{
					result.Add(new Weapon(WeaponType.Rifle));
				}
				if(follower.ListPassiveAbilities.Contains("Weapon: Bow"))
				{
					if(follower.followerEthnicity == Ethnicity.Spanish)
					{
						result.Add(new Weapon(WeaponType.Shortbow));
					}
					else
					{
						result.Add(new Weapon(WeaponType.HuntingBow));
					}
				}
				if(follower.ListPassiveAbilities.Contains("Weapon: Blowgun"))
				{
					result.Add(new Weapon(WeaponType.Blowpipe));
				}
			}
			// With no matching ability the result is a one-item list holding the None weapon, so
			// the list always has at least one entry.
			if(result.Count == 0)
			{
				result.Add(new Weapon(WeaponType.None));
			}
			return result;
		}
		
		/// <summary>
		/// Same mapping as the follower overload, taking the ability list and ethnicity directly;
		/// the Spanish checks for Dagger and Bow use the ethnicity argument.
		/// </summary>
		public List<Weapon> GetWeaponList(WeaponCategory category, List<string> listPassiveAbilities, Ethnicity ethnicity)
		{
			List<Weapon> result = new List<Weapon>();
			
			if(category == WeaponCategory.Melee)
			{
				if(listPassiveAbilities.Contains("Weapon: Pole-arm"))
				{
					result.Add(new Weapon(WeaponType.Halberd));
				}
				if(listPassiveAbilities.Contains("Weapon: Spear"))
				{
					result.Add(new Weapon(WeaponType.Spear));
				}
				if(listPassiveAbilities.Contains("Weapon: Macuahuitl"))
				{
					result.Add(new Weapon(WeaponType.Maquahuitl));
				}
				if(listPassiveAbilities.Contains("Weapon: Sword"))
				{
					result.Add(new Weapon(WeaponType.Sword));
				}
				if(listPassiveAbilities.Contains("Weapon: Dagger"))
				{
					if(ethnicity == Ethnicity.Spanish)
					{
						result.Add(new Weapon(WeaponType.Dagger));
					}
					else
					{
						result.Add(new Weapon(WeaponType.Knife));
					}
				}
			}
			else
			{
				if(listPassiveAbilities.Contains("Weapon: Rifle"))
				{
					result.Add(new Weapon(WeaponType.Rifle));
				}
				if(listPassiveAbilities.Contains("Weapon: Bow"))
				{
					if(ethnicity == Ethnicity.Spanish)
					{
						result.Add(new Weapon(WeaponType.Shortbow));
					}
					else
					{
						result.Add(new Weapon(WeaponType.HuntingBow));
					}
				}
				if(listPassiveAbilities.Contains("Weapon: Blowgun"))
				{
					result.Add(new Weapon(WeaponType.Blowpipe));
				}
			}
			if(result.Count == 0)
			{
				result.Add(new Weapon(WeaponType.None));
			}
			return result;
		}
		
		/// <summary>
		/// Rolls one integer from 0 to 99 (the int overload of Random.Range excludes the upper
		/// bound) and picks by per-type thresholds. For a Doctor or Scholar in melee, 98 and 99
		/// give Halberd (2%), 88 to 97 give Sword (10%) and 0 to 87 give Dagger (88%).
		/// </summary>
		public Weapon GetEnemyWeapon(WeaponCategory category, FollowerType type)
		{
			List<Weapon> result = new List<Weapon>();
			int test = UnityEngine.Random.Range(0,100);
			
			if(category == WeaponCategory.Melee)
			{
				switch(type)
				{
				case FollowerType.Doctor:
				case FollowerType.Scholar:
					if(test >= 98) {return new Weapon(WeaponType.Halberd);}
					else if(test >= 88) {return new Weapon(WeaponType.Sword);}
					else {return new Weapon(WeaponType.Dagger);}					
				case FollowerType.Shaman:
					if(test >= 98) {return new Weapon(WeaponType.Maquahuitl);}
					else if(test >= 78) {return new Weapon(WeaponType.Spear);}
					else {return new Weapon(WeaponType.Knife);}
				case FollowerType.Civilian:
					// Civilians in melee always get a Knife whatever the roll.
					return new Weapon(WeaponType.Knife);
				case FollowerType.Hunter:
					// Example: a roll of 95 to 99 gives Halberd (5%), 70 to 94 gives Sword (25%),
					// and 0 to 69 gives Dagger (70%).
					if(test >= 95) {return new Weapon(WeaponType.Halberd);}
					else if(test >= 70) {return new Weapon(WeaponType.Sword);}
					else {return new Weapon(WeaponType.Dagger);}
				case FollowerType.Amazon:
				case FollowerType.Trapper:
					if(test >= 75) {return new Weapon(WeaponType.Maquahuitl);}
					else if(test >= 50) {return new Weapon(WeaponType.Spear);}
					else {return new Weapon(WeaponType.Knife);}
				case FollowerType.Warrior:
				case FollowerType.Champion:
					if(test >= 80) {return new Weapon(WeaponType.Spear);}
					else {return new Weapon(WeaponType.Maquahuitl);}
					
					
				// Any follower type not listed above: 80 to 99 (20%) gives Halberd, otherwise
				// Sword.
				default:
					if(test >= 80) {return new Weapon(WeaponType.Halberd);}
					else {return new Weapon(WeaponType.Sword);}
				}
			}
			else if(category == WeaponCategory.Ranged)
			{
				switch(type)
				{
				case FollowerType.Doctor:
				case FollowerType.Scholar:
					if(test >= 90) {return new Weapon(WeaponType.Shortbow);}
					else {return new Weapon(WeaponType.Rifle);}
				case FollowerType.Civilian:
					if(test >= 50) {return new Weapon(WeaponType.HuntingBow);}
					else {return new Weapon(WeaponType.Blowpipe);}
				case FollowerType.Hunter:
					if(test >= 75) {return new Weapon(WeaponType.Shortbow);}
					else {return new Weapon(WeaponType.Rifle);}
				case FollowerType.Amazon:
				case FollowerType.Trapper:
					if(test >= 90) {return new Weapon(WeaponType.Blowpipe);}
					else {return new Weapon(WeaponType.HuntingBow);}
				case FollowerType.Warrior:
				case FollowerType.Champion:
					if(test >= 75) {return new Weapon(WeaponType.HuntingBow);}
					else {return new Weapon(WeaponType.Blowpipe);}
					
				// Unlisted types in ranged: 95 to 99 (5%) gives Shortbow, otherwise Rifle.
				default:
					if(test >= 95) {return new Weapon(WeaponType.Shortbow);}
					else {return new Weapon(WeaponType.Rifle);}
				}
			}
			// Reached only when category is neither Melee nor Ranged, in which case the caller
			// receives null.
			return null;
		}		
	}
