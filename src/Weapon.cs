/*
 * Builds the stats and display data of one weapon from its WeaponType. The constructor picks a
 * branch by type and fills every public field, so a Weapon is complete once constructed and has no
 * other behaviour. Icons are read from GUIStyleLibrary.Instance during construction, so that
 * singleton has to be set before any Weapon is created. Each instance gets its own new list of
 * three material names.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;


/// <summary>
/// Plain holder with public fields; callers can overwrite any field after construction, and nothing
/// here recomputes the others when they do.
/// </summary>
public class Weapon
{
	public WeaponType type;
	public string name;
	public int damage;
	public float critical;
	/// <summary>
	/// Zero for every melee type and for the fallback profile; only the ranged types below set it
	/// above zero.
	/// </summary>
	public float rangedDecay;
	public Ethnicity ethnicity;
	public WeaponCategory category;
	public string tooltipKey;
	public Texture2D iconNormal;
	public Texture2D iconHover;
	/// <summary>
	/// Three name variants per weapon, in the order added; the fallback profile adds "None" three
	/// times, so the list has three entries for every type.
	/// </summary>
	public List<string> listMaterials;
	
	public Weapon (WeaponType type)
	{
		this.type = type;
		
		// Type is matched by an if/else chain; any value matching none of the branches,
		// WeaponType.None included, falls through to the final profile.
		if(type == WeaponType.Sword)
		{
			name = "Sword and Shield";
			damage = 15;
			critical = 1.5f;
			rangedDecay = 0.00f;
			ethnicity = Ethnicity.Spanish;
			category = WeaponCategory.Melee;
			tooltipKey = "weaponSword";
			iconNormal = GUIStyleLibrary.Instance.WeaponSword;
			iconHover = GUIStyleLibrary.Instance.WeaponSwordHover;
			listMaterials = new List<string>();
			listMaterials.Add("Cutlass");
			listMaterials.Add("Longsword");
			listMaterials.Add("Broadsword");
		}
		else if(type == WeaponType.Maquahuitl)
		{
			name = "Macuahuitl and Shield";
			damage = 15;
			critical = 1.5f;
			rangedDecay = 0.00f;
			ethnicity = Ethnicity.Aztec;
			category = WeaponCategory.Melee;
			tooltipKey = "weaponMacuahuitl";
			iconNormal = GUIStyleLibrary.Instance.WeaponMacuahuitl;
			iconHover = GUIStyleLibrary.Instance.WeaponMacuahuitlHover;
			listMaterials = new List<string>();
			listMaterials.Add("Flint");
			listMaterials.Add("Obsidian");
			listMaterials.Add("Jade");
		}
		else if(type == WeaponType.Halberd)
		{
			name = "Pole-arm";
			damage = 20;
			critical = 1.25f;
			rangedDecay = 0.00f;
			ethnicity = Ethnicity.Spanish;
			category = WeaponCategory.Melee;
			tooltipKey = "weaponHalberd";
			iconNormal = GUIStyleLibrary.Instance.WeaponHalberd;
			iconHover = GUIStyleLibrary.Instance.WeaponHalberdHover;
			listMaterials = new List<string>();
			listMaterials.Add("Glaive");
			listMaterials.Add("Halberd");
			listMaterials.Add("Voulge");
		}
		else if(type == WeaponType.Spear)
		{
			name = "Spear";
			damage = 15;
			critical = 2.00f;
			rangedDecay = 0.00f;
			ethnicity = Ethnicity.Aztec;
			category = WeaponCategory.Melee;
			tooltipKey = "weaponSpear";
			iconNormal = GUIStyleLibrary.Instance.WeaponSpear;
			iconHover = GUIStyleLibrary.Instance.WeaponSpearHover;
			listMaterials = new List<string>();
			listMaterials.Add("Oak");
			listMaterials.Add("Obsidian");
			listMaterials.Add("Iron");
		}
		else if(type == WeaponType.Dagger)
		{
			// Dagger and Knife carry identical stats and differ only in ethnicity, tooltip, icons
			// and materials; Weapons chooses between them by the follower's ethnicity.
			name = "Dagger";
			damage = 10;
			critical = 2.0f;
			rangedDecay = 0.00f;
			ethnicity = Ethnicity.Spanish;
			category = WeaponCategory.Melee;
			tooltipKey = "weaponDagger";
			iconNormal = GUIStyleLibrary.Instance.WeaponDagger;
			iconHover = GUIStyleLibrary.Instance.WeaponDaggerHover;
			listMaterials = new List<string>();
			listMaterials.Add("Navaja");
			listMaterials.Add("Puñal");
			listMaterials.Add("Estilete");
		}
		else if(type == WeaponType.Knife)
		{
			name = "Knife";
			damage = 10;
			critical = 2.0f;
			rangedDecay = 0.00f;
			ethnicity = Ethnicity.Aztec;
			category = WeaponCategory.Melee;
			tooltipKey = "weaponKnife";
			iconNormal = GUIStyleLibrary.Instance.WeaponKnife;
			iconHover = GUIStyleLibrary.Instance.WeaponKnifeHover;
			listMaterials = new List<string>();
			listMaterials.Add("Flint");
			listMaterials.Add("Obsidian");
			listMaterials.Add("Jade");
		}
		else if(type == WeaponType.Rifle)
		{
			name = "Rifle";
			damage = 30;
			critical = 1.5f;
			// Rifle and Blowpipe share a decay of 0.13, while both bows use 0.10.
			rangedDecay = 0.13f;
			ethnicity = Ethnicity.Spanish;
			category = WeaponCategory.Ranged;
			tooltipKey = "weaponRifle";
			iconNormal = GUIStyleLibrary.Instance.WeaponRifle;
			iconHover = GUIStyleLibrary.Instance.WeaponRifleHover;
			listMaterials = new List<string>();
			listMaterials.Add("Matchlock");
			listMaterials.Add("Wheellock");
			listMaterials.Add("Snaphaunce");
		}
		else if(type == WeaponType.Blowpipe)
		{
			name = "Blowpipe";
			damage = 20;
			critical = 2.5f;
			rangedDecay = 0.13f;
			ethnicity = Ethnicity.Aztec;
			category = WeaponCategory.Ranged;
			tooltipKey = "weaponBlowpipe";
			iconNormal = GUIStyleLibrary.Instance.WeaponBlowpipe;
			iconHover = GUIStyleLibrary.Instance.WeaponBlowpipeHover;
			listMaterials = new List<string>();
			listMaterials.Add("Oak");
			listMaterials.Add("Bone");
			listMaterials.Add("Obsidian");
		}
		else if(type == WeaponType.Shortbow)
		{
			// Shortbow and HuntingBow share the display name "Bow", their stats and their icons,
			// and differ only in ethnicity, tooltipKey and materials, so name alone cannot tell
			// them apart.
			name = "Bow";
			damage = 25;
			critical = 1.5f;
			rangedDecay = 0.10f;
			ethnicity = Ethnicity.Spanish;
			category = WeaponCategory.Ranged;
			tooltipKey = "weaponShortbow";
			iconNormal = GUIStyleLibrary.Instance.WeaponBow;
			iconHover = GUIStyleLibrary.Instance.WeaponBowHover;
			listMaterials = new List<string>();
			listMaterials.Add("Shortbow");
			listMaterials.Add("Longbow");
			listMaterials.Add("Composite");
		}
		else if(type == WeaponType.HuntingBow)
		{
			name = "Bow";
			damage = 25;
			critical = 1.5f;
			rangedDecay = 0.10f;
			ethnicity = Ethnicity.Aztec;
			category = WeaponCategory.Ranged;
			tooltipKey = "weaponHuntingBow";
			iconNormal = GUIStyleLibrary.Instance.WeaponBow;
			iconHover = GUIStyleLibrary.Instance.WeaponBowHover;
			listMaterials = new List<string>();
			listMaterials.Add("Oak");
			listMaterials.Add("Bone");
			listMaterials.Add("Obsidian");
		}
		else
		{
			// Fallback profile: zero damage and critical, Ethnicity.None and category Ranged; both
			// icons use the WeaponNone texture, so hovering shows no change.
			name = "None";
			damage = 0;
			critical = 0.00f;
			rangedDecay = 0.00f;
			ethnicity = Ethnicity.None;
			category = WeaponCategory.Ranged;
			tooltipKey = "weaponNone";
			iconNormal = GUIStyleLibrary.Instance.WeaponNone;
			iconHover = GUIStyleLibrary.Instance.WeaponNone;
			listMaterials = new List<string>();
			listMaterials.Add("None");
			listMaterials.Add("None");
			listMaterials.Add("None");
		}
	}
}
