using UnityEngine;

/// <summary>
/// Weapon kinds from Sword to HuntingBow, with None as the last member.
/// </summary>
public enum WeaponType
{
	Sword,
	Maquahuitl,
	Halberd,
	Spear,
	Dagger,
	Knife,
	Rifle,
	Blowpipe,
	Shortbow,
	HuntingBow,
	None
}
