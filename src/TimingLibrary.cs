/*
 * Holds the animation and sound timings set on this component for each weapon type, and answers
 * lookups from combat characters. AssignAnimations installs every weapon clip on a character's
 * Animation component with its speed. GetTimings later finds one of those clips by name and copies
 * its timing numbers onto the character. The sound methods map a skill name, weapon type and melee
 * or ranged mode to a stored offset, where a negative fall timing marks a weapon as having no fall
 * sound. Other code reaches the component through the Instance property.
 */
using UnityEngine;

[System.Serializable]
public class AnimationPackage {
	
	public AnimationClip animationClip;
	public float impact;
	public float relative;
	public float end = 5;
	public float speed = 1;
	
}

public class TimingLibrary : MonoBehaviour {
	
	//Fields representing the animations for each type of weapon
	public AnimationPackage[] swordAnimations;
	public AnimationPackage[] daggerAnimations;
	public AnimationPackage[] blowpipeAnimations;
	public AnimationPackage[] spearAnimations;
	public AnimationPackage[] halberdAnimations;
	public AnimationPackage[] rifleAnimations;
	public AnimationPackage[] bowAnimations;
	
	//Here the times are stored for the sound of skills being used
	public float sThrowingKnife;
	public float sRebuke;
	public float sHailstormBow;
	public float sHailstormBlowpipe;
	
	//Here the times are stored for the sound for the weapons being used in melee
	public float sMaquahuitl;
	public float sSword;
	public float sKnife;
	public float sDagger;
	public float sSpear;
	public float sHalberd;
	
	//Here the times are stored for the sound for the weapons being used at range
	public float sBlowpipe;
	public float sRifle;
	public float sBow;
	
	//Here the times are stored for the falling sounds of all weapons (knee and body)
	public float sKneeSword;
	public float sBodySword;
	
	public float sKneeDagger;
	public float sBodyDagger;
	
	public float sKneeBlowpipe;
	public float sBodyBlowpipe;
	
	public float sKneeSpear;
	public float sBodySpear;
	
	public float sKneeHalberd;
	public float sBodyHalberd;
	
	public float sKneeRifle;
	public float sBodyRifle;
	
	public float sKneeBow;
	public float sBodyBow;
	
	//Singleton reference
	private static TimingLibrary instance;
	/// <summary>
	/// Finds the GameObject named TimingLibrary on first access and caches its component, so such
	/// an object must exist in the scene before any lookup.
	/// </summary>
	public static TimingLibrary Instance {
		get {
			if(instance == null) {
				instance = GameObject.Find("TimingLibrary").GetComponent<TimingLibrary>();
			}
			return instance;
		}
	}
	
	void Awake() {

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//Gets all animation-dependent timings for the given animation
	public void GetTimings(string animationname, soStrategyCharacter caller) {
		// Starts empty so that a name with no known weapon suffix skips the loop and reaches the
		// error log.
		AnimationPackage[] animations = new AnimationPackage[0];
		// The weapon array is picked by the name's suffix, first match in this order; for example
		// a name ending in Halberd searches halberdAnimations.
		if(animationname.EndsWith("Sword")) {
			animations = swordAnimations;
		}
		else if(animationname.EndsWith("Dagger")) {
			animations = daggerAnimations;
		}
		else if(animationname.EndsWith("Blowpipe")) {
			animations = blowpipeAnimations;
		}
		else if(animationname.EndsWith("Spear")) {
			animations = spearAnimations;
		}
		else if(animationname.EndsWith("Halberd")) {
			animations = halberdAnimations;
		}
		else if(animationname.EndsWith("Rifle")) {
			animations = rifleAnimations;
		}
		else if(animationname.EndsWith("Bow")) {
			animations = bowAnimations;
		}
		
		for(int i = 0; i < animations.Length; i++) {
			// Clip names must match exactly; the first matching package wins and its three timings
			// replace the caller's.
			if(animations[i].animationClip.name == animationname) {
				caller.Animationtiming = animations[i].relative;
				caller.Impacttiming = animations[i].impact;
				caller.Endtiming = animations[i].end;
				return;
			}
		}
		Debug.LogError("Didn't find Timings for " + animationname);
	}
	
	public void AssignAnimations(soStrategyCharacter character) {
		// Clips are added under their own names, which is the key GetTimings later compares
		// against; the speed is set after AddClip because the indexer returns the state that
		// AddClip created.
		Animation soldierAnimation = character.GetComponentInChildren<Animation>();
		for(int i = 0; i < swordAnimations.Length; i++) {
			AnimationPackage current = swordAnimations[i];
			string name = current.animationClip.name;
			soldierAnimation.AddClip(current.animationClip, name);
			soldierAnimation[name].speed = current.speed;
		}
		for(int i = 0; i < daggerAnimations.Length; i++) {
			AnimationPackage current = daggerAnimations[i];
			string name = current.animationClip.name;
			soldierAnimation.AddClip(current.animationClip, name);
			soldierAnimation[name].speed = current.speed;
		}
		for(int i = 0; i < blowpipeAnimations.Length; i++) {
			AnimationPackage current = blowpipeAnimations[i];
			string name = current.animationClip.name;
			soldierAnimation.AddClip(current.animationClip, name);
			soldierAnimation[name].speed = current.speed;
		}
		for(int i = 0; i < spearAnimations.Length; i++) {
			AnimationPackage current = spearAnimations[i];
			string name = current.animationClip.name;
			soldierAnimation.AddClip(current.animationClip, name);
			soldierAnimation[name].speed = current.speed;
		}
		for(int i = 0; i < halberdAnimations.Length; i++) {
			AnimationPackage current = halberdAnimations[i];
			string name = current.animationClip.name;
			soldierAnimation.AddClip(current.animationClip, name);
			soldierAnimation[name].speed = current.speed;
		}
		for(int i = 0; i < bowAnimations.Length; i++) {
			AnimationPackage current = bowAnimations[i];
			string name = current.animationClip.name;
			soldierAnimation.AddClip(current.animationClip, name);
			soldierAnimation[name].speed = current.speed;
		}
		for(int i = 0; i < rifleAnimations.Length; i++) {
			AnimationPackage current = rifleAnimations[i];
			string name = current.animationClip.name;
			soldierAnimation.AddClip(current.animationClip, name);
			soldierAnimation[name].speed = current.speed;
		}
	}
	
	public float GetSoundAttackOffset(string phasename, Weapon weapon, bool inRangedMode) {
		// Skill names are checked before the weapon, so these skills use their own offset whatever
		// weapon is held.
		if(phasename == "Throwing Knife") {
			return sThrowingKnife;
		}
		if(phasename == "Rebuke") {
			return sRebuke;
		}
		if(phasename == "Hailstorm") {
			// Hailstorm uses the blowpipe offset only for a blowpipe; any other weapon takes the
			// bow offset.
			if(weapon.type == WeaponType.Blowpipe) {
				return sHailstormBlowpipe;
			}
			else {
				return sHailstormBow;
			}
		}
		// Ranged and melee weapons have separate tables; a weapon outside the chosen table logs an
		// error and gets offset 0.
		if(inRangedMode) {
			switch(weapon.type) {
			case WeaponType.Blowpipe:
				return sBlowpipe;
			case WeaponType.Rifle:
				return sRifle;
			case WeaponType.Shortbow:
			case WeaponType.HuntingBow:
				return sBow;
			default:
				Debug.LogError("In Ranged Mode, but weapon was not recognized for sounds");
				return 0;
			}
		}
		else {
			switch(weapon.type) {
			case WeaponType.Maquahuitl:
				return sMaquahuitl;
			case WeaponType.Sword:
				return sSword;
			case WeaponType.Dagger:
				return sDagger;
			case WeaponType.Knife:
				return sKnife;
			case WeaponType.Spear:
				return sSpear;
			case WeaponType.Halberd:
				return sHalberd;
			default:
				Debug.LogError("In Melee Mode, but weapon was not recognized for sounds");
				return 0;
			}
		}
	}
	
	/// <summary>
	/// Maps step 1 to 1.7 and step 2 to 2.6; any other step gives 0.
	/// </summary>
	public float GetSoundFallOffset(int step) {
		switch(step) {
		case 1:
			return 1.7f;
		case 2:
			return 2.6f;
		default:
			return 0;
		}
	}
	
	public bool HasKneeFallSound(Weapon weapon) {
		// A negative stored timing means no knee fall sound; zero or more counts as a sound, and a
		// weapon type not listed leaves src at 0 and so returns true.
		float src = 0;
		switch(weapon.type) {
		case WeaponType.Blowpipe:
			src = sKneeBlowpipe;
			break;
		case WeaponType.Dagger:
		case WeaponType.Knife:
			src = sKneeDagger;
			break;
		case WeaponType.Halberd:
			src = sKneeHalberd;
			break;
		case WeaponType.Shortbow:
		case WeaponType.HuntingBow:
			src = sKneeBow;
			break;
		case WeaponType.Sword:
		case WeaponType.Maquahuitl:
			src = sKneeSword;
			break;
		case WeaponType.Rifle:
			src = sKneeRifle;
			break;
		case WeaponType.Spear:
			src = sKneeSpear;
			break;
		}
		if(src < 0) {
			return false;
		}
		return true;
	}
	
	public bool HasBodyFallSound(Weapon weapon) {
		// Same rule as the knee check, read from the body fields.
		float src = 0;
		switch(weapon.type) {
		case WeaponType.Blowpipe:
			src = sBodyBlowpipe;
			break;
		case WeaponType.Dagger:
		case WeaponType.Knife:
			src = sBodyDagger;
			break;
		case WeaponType.Halberd:
			src = sBodyHalberd;
			break;
		case WeaponType.Shortbow:
		case WeaponType.HuntingBow:
			src = sBodyBow;
			break;
		case WeaponType.Sword:
		case WeaponType.Maquahuitl:
			src = sBodySword;
			break;
		case WeaponType.Rifle:
			src = sBodyRifle;
			break;
		case WeaponType.Spear:
			src = sBodySpear;
			break;
		}
		if(src < 0) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Reads the same fields as the two Has checks, with Dagger and Knife, Sword and Maquahuitl,
	/// and both bows each sharing one value; an unlisted type returns -1, the no-sound marker.
	/// </summary>
	public float GetFallTiming(bool isBody, Weapon weapon) {
		if(isBody) {
			switch(weapon.type) {
			case WeaponType.Blowpipe:
				return sBodyBlowpipe;
			case WeaponType.Dagger:
			case WeaponType.Knife:
				return sBodyDagger;
			case WeaponType.Halberd:
				return sBodyHalberd;
			case WeaponType.Shortbow:
			case WeaponType.HuntingBow:
				return sBodyBow;
			case WeaponType.Sword:
			case WeaponType.Maquahuitl:
				return sBodySword;
			case WeaponType.Rifle:
				return sBodyRifle;
			case WeaponType.Spear:
				return sBodySpear;
			default:
				return -1;
			}
		}
		else {
			switch(weapon.type) {
			case WeaponType.Blowpipe:
				return sKneeBlowpipe;
			case WeaponType.Dagger:
			case WeaponType.Knife:
				return sKneeDagger;
			case WeaponType.Halberd:
				return sKneeHalberd;
			case WeaponType.Shortbow:
			case WeaponType.HuntingBow:
				return sKneeBow;
			case WeaponType.Sword:
			case WeaponType.Maquahuitl:
				return sKneeSword;
			case WeaponType.Rifle:
				return sKneeRifle;
			case WeaponType.Spear:
				return sKneeSpear;
			default:
				return -1;
			}
		}
	}
	
	//Only use this for ranged attacks for impact on enemy targets
	public float GetRangedImpactDelay(string phasename, Weapon weapon, float distance) {
		// Delay grows linearly with distance; the default 0.01 stays only when the weapon is
		// unknown, after logging. For distance 50, a rifle gives 0.05, a blowpipe 0.1 and a bow
		// 0.25.
		float multiplier = 0.01f;
		// Throwing Knife uses 0.002 regardless of the weapon held.
		if(phasename == "Throwing Knife") {
			multiplier = 0.002f;
			return distance * multiplier;
		}
		switch(weapon.type) {
		case WeaponType.Rifle:
			multiplier = 0.001f;
			break;
		case WeaponType.Blowpipe:
			multiplier = 0.002f;
			break;
		case WeaponType.Shortbow:
		case WeaponType.HuntingBow:
			multiplier = 0.005f;
			break;
		default:
			Debug.LogError("Unknown weapon for ranged impact delay");
			break;
		}
		return distance * multiplier;
	}
}
