/*
 * Turns string event names from combat code into sounds, using clips and matching volume floats
 * assigned on this component. Most events spawn a copy of the OneShotPlayer prefab at a Transform
 * (or at a world position in the Vector3 overload) and hand the clip, target and volume to
 * CombatAudioSourceOnce.PlayClipAndDestroy on that copy. Voice-line events go through the
 * PlayVoxSound coroutine instead. It waits a delay set per kind, rolls a percentage chance and
 * picks a random clip from a male or female array. Movement loops attach a single
 * CombatAudioLoopable child to the moving Transform, and callers reach the component through the
 * lazily cached static Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CombatAudioManager : MonoBehaviour {
	/// <summary>
	/// Prefab copied once per sound by both PlaySoundOneShot overloads and PlayVoxSound. It must
	/// carry a CombatAudioSourceOnce component, or GetComponent returns null and the following call
	/// throws NullReferenceException.
	/// </summary>
	public GameObject OneShotPlayer;
	/// <summary>
	/// Prefab for movement loops, which must carry CombatAudioLoopable. Unity names each copy after
	/// the prefab plus "(Clone)", and PlayLoopableMovementSound looks for a child named
	/// "CombatAudioLoopable(Clone)". If this prefab has a different name, that check never matches
	/// and every call adds another looping player.
	/// </summary>
	public GameObject LoopablePlayer;
	public AudioClip testclip;
	/// <summary>
	/// Seconds PlayVoxSound waits before the attack roll and clip pick. It has no initializer, so
	/// it is 0 unless set in the Inspector, unlike the 0.35 defaults of the hit and death delays.
	/// </summary>
	public float voxAttackDelay;

	/// <summary>
	/// PlayVoxSound chooses one of the six arrays from the event's prefix and gender suffix, then
	/// picks a uniform random element. Any array whose event can fire must hold at least one clip,
	/// because the index is drawn from 0 to Length - 1.
	/// </summary>
	public AudioClip[] femaleVoxSoundsAttack;
	public AudioClip[] femaleVoxSoundsHit;
	public AudioClip[] femaleVoxSoundsDeath;
	public AudioClip[] maleVoxSoundsAttack;
	public AudioClip[] maleVoxSoundsHit;
	public AudioClip[] maleVoxSoundsDeath;

	/// <summary>
	/// Each clip here and below is paired with the float that follows it, and PlaySoundOneShot
	/// passes that float unchanged as the volume argument. A float not set in the Inspector stays
	/// 0.
	/// </summary>
	public AudioClip impactMetal;
	public float impactMetalVolume;
	public AudioClip impactCloth;
	public float impactClothVolume;
	public AudioClip impactBarricade;
	public float impactBarricadeVolume;
	public AudioClip impactCannon;
	public float impactCannonVolume;

	/// <summary>
	/// Played for the "BarricadeExplosion" event.
	/// </summary>
	public AudioClip deathBarricade;
	public float deathBarricadeVolume;

	public AudioClip rebuke;
	public float rebukeVolume;

	public AudioClip throwingKnife;
	public float throwingKnifeVolume;

	public AudioClip sword;
	public float swordVolume;
	public AudioClip swordHitCloth;
	public float swordHitClothVolume;
	public AudioClip swordHitLight;
	public float swordHitLightVolume;
	public AudioClip swordHitMetal;
	public float swordHitMetalVolume;

	public AudioClip maquahuitl;
	public float maquahuitlVolume;
	public AudioClip maquahuitlHitCloth;
	public float maquahuitlHitClothVolume;
	public AudioClip maquahuitlHitLight;
	public float maquahuitlHitLightVolume;
	public AudioClip maquahuitlHitMetal;
	public float maquahuitlHitMetalVolume;

	public AudioClip halberd;
	public float halberdVolume;
	public AudioClip halberdHitCloth;
	public float halberdHitClothVolume;
	public AudioClip halberdHitLight;
	public float halberdHitLightVolume;
	public AudioClip halberdHitMetal;
	public float halberdHitMetalVolume;

	public AudioClip spear;
	public float spearVolume;
	public AudioClip spearHitCloth;
	public float spearHitClothVolume;
	public AudioClip spearHitLight;
	public float spearHitLightVolume;
	public AudioClip spearHitMetal;
	public float spearHitMetalVolume;

	public AudioClip dagger;
	public float daggerVolume;
	public AudioClip daggerHitCloth;
	public float daggerHitClothVolume;
	public AudioClip daggerHitLight;
	public float daggerHitLightVolume;
	public AudioClip daggerHitMetal;
	public float daggerHitMetalVolume;

	public AudioClip knife;
	public float knifeVolume;
	public AudioClip knifeHitCloth;
	public float knifeHitClothVolume;
	public AudioClip knifeHitLight;
	public float knifeHitLightVolume;
	public AudioClip knifeHitMetal;
	public float knifeHitMetalVolume;

	public AudioClip rifle;
	public float rifleVolume;
	public AudioClip rifleHitCloth;
	public float rifleHitClothVolume;
	public AudioClip rifleHitLight;
	public float rifleHitLightVolume;
	public AudioClip rifleHitMetal;
	public float rifleHitMetalVolume;
	/// <summary>
	/// One clip covers all three "RifleMissed..." event names, so the armour suffix makes no
	/// difference for a miss; the blowpipe, shortbow and hunting bow "Missed" clips below work the
	/// same way.
	/// </summary>
	public AudioClip rifleMissed;
	public float rifleMissedVolume;

	public AudioClip blowpipe;
	public float blowpipeVolume;
	public AudioClip blowpipeHitCloth;
	public float blowpipeHitClothVolume;
	public AudioClip blowpipeHitLight;
	public float blowpipeHitLightVolume;
	public AudioClip blowpipeHitMetal;
	public float blowpipeHitMetalVolume;
	public AudioClip blowpipeMissed;
	public float blowpipeMissedVolume;

	public AudioClip shortbow;
	public float shortbowVolume;
	public AudioClip shortbowHitCloth;
	public float shortbowHitClothVolume;
	public AudioClip shortbowHitLight;
	public float shortbowHitLightVolume;
	public AudioClip shortbowHitMetal;
	public float shortbowHitMetalVolume;
	public AudioClip shortbowMissed;
	public float shortbowMissedVolume;

	public AudioClip huntingbow;
	public float huntingbowVolume;
	public AudioClip huntingbowHitCloth;
	public float huntingbowHitClothVolume;
	public AudioClip huntingbowHitLight;
	public float huntingbowHitLightVolume;
	public AudioClip huntingbowHitMetal;
	public float huntingbowHitMetalVolume;
	public AudioClip huntingbowMissed;
	public float huntingbowMissedVolume;

	/// <summary>
	/// Both cannon blast clips are played only by the Vector3 overload of PlaySoundOneShot, which
	/// passes null as the target.
	/// </summary>
	public AudioClip cannonBlastInitial;
	public float cannonBlastInitialVolume;
	public AudioClip cannonBlastContact;
	public float cannonBlastContactVolume;

	public AudioClip lanternContact;
	public float lanternContactVolume;

	public AudioClip blockWood;
	public float blockWoodVolume;
	public AudioClip blockMetal;
	public float blockMetalVolume;

	/// <summary>
	/// Shared by nine ability names that fall through to a single case, and also played for "Golden
	/// Spear Initial".
	/// </summary>
	public AudioClip buff;
	public float buffVolume;
	/// <summary>
	/// Played only for "Coordinate Attack".
	/// </summary>
	public AudioClip debuff;
	public float debuffVolume;
	public AudioClip revive;
	public float reviveVolume;
	public AudioClip distraction;
	public float distractionVolume;
	public AudioClip terrify;
	public float terrifyVolume;
	public AudioClip curse;
	public float curseVolume;

	/// <summary>
	/// Played by "AttackHailstormBow" and "AttackHailstormBlowpipe". The events without the
	/// "Attack" prefix play hailstormArrows and hailstormDarts instead.
	/// </summary>
	public AudioClip hailstormBow;
	public float hailstormBowVolume;
	public AudioClip hailstormBlowpipe;
	public float hailstormBlowpipeVolume;

	public AudioClip hailstormArrows;
	public float hailstormArrowsVolume;

	public AudioClip hailstormDarts;
	public float hailstormDartsVolume;

	public AudioClip tauntMale;
	public float tauntMaleVolume;
	public AudioClip tauntFemale;
	public float tauntFemaleVolume;

	public AudioClip feint;
	public float feintVolume;

	public AudioClip smokeBomb;
	public float smokeBombVolume;

	public AudioClip crystalOfMictlan;
	public float crystalOfMictlanVolume;

	public AudioClip fountainOfYouthWater;
	public float fountainOfYouthWaterVolume;

	public AudioClip spikeTrap;
	public float spikeTrapVolume;
	public AudioClip caltropTrap;
	public float caltropTrapVolume;
	public AudioClip netTrap;
	public float netTrapVolume;

	/// <summary>
	/// The single moveHeavy and moveCloth clips are not read by any of this component's methods.
	/// Footstep events and looping movement draw from the lists, so each list must be non-empty for
	/// the events that use it; for example, a Count of 4 gives indices 0 to 3.
	/// </summary>
	public AudioClip moveHeavy;
	public List<AudioClip> moveHeavyClips;
	public float moveHeavyVolume;
	public AudioClip moveCloth;
	public List<AudioClip> moveClothClips;
	public float moveClothVolume;

	public AudioClip fallKneesCloth;
	public float fallKneesClothVolume;
	public AudioClip fallBodyCloth;
	public float fallBodyClothVolume;
	public AudioClip fallKneesLight;
	public float fallKneesLightVolume;
	public AudioClip fallBodyLight;
	public float fallBodyLightVolume;
	public AudioClip fallKneesHeavy;
	public float fallKneesHeavyVolume;
	public AudioClip fallBodyHeavy;
	public float fallBodyHeavyVolume;

	public AudioClip placeSpikeTrap;
	public float placeSpikeTrapVolume;

	public AudioClip placeNetTrap;
	public float placeNetTrapVolume;

	public AudioClip placeCaltropTrap;
	public float placeCaltropTrapVolume;

	public AudioClip placeBarricade;
	public float placeBarricadeVolume;

	/// <summary>
	/// Played for both "Cure" and "Restore".
	/// </summary>
	public AudioClip restore;
	public float restoreVolume;

	public AudioClip placeCannon;
	public float placeCannonVolume;

	/// <summary>
	/// Played through the main camera's AudioSource rather than a spawned player, so its position
	/// in the world does not matter.
	/// </summary>
	public AudioClip swapTurn;
	public float swapTurnVolume;

	/// <summary>
	/// Resolves the manager on first use. It looks for a scene object named "CombatManagerMulti"
	/// and falls back to "CombatManager", reading CombatAudioManager from whichever is found.
	/// Unity's overloaded == treats a destroyed component as null, so after the cached object is
	/// destroyed, for example on a scene change, the next access searches again. If neither object
	/// exists, GetComponent is called on null and throws NullReferenceException.
	/// </summary>
	public static CombatAudioManager Instance {
		get {
			if(instance == null) {
				// When both objects exist, the multi-named one wins. On that path GameObject.Find
				// runs twice, once for the test and once for the lookup.
				if(GameObject.Find("CombatManagerMulti") != null) {
					instance = GameObject.Find ("CombatManagerMulti").GetComponent<CombatAudioManager>();
				}
				else {
					instance = GameObject.Find ("CombatManager").GetComponent<CombatAudioManager>();
				}
			}
			return instance;
		}
	}

	void Start () {

	}
	
	void Update () {
	
	}

	/// <summary>
	/// Dispatches on an exact, case-sensitive match of clipname, spaces included ("Throwing Knife",
	/// "Smoke Bomb"), so callers must pass these literals exactly. Most cases copy OneShotPlayer at
	/// target.position with no rotation and pass target on to PlayClipAndDestroy. The local player
	/// is used only to reach that component. target must be non-null for every case except "Stun",
	/// "SwapTurn" and unknown names, since all other cases read target.position, here or after the
	/// voice delay.
	/// </summary>
	public void PlaySoundOneShot(string clipname, Transform target) {
		GameObject player = null;
		switch(clipname) {
		// Hit events follow the pattern weapon plus armour class: Cloth maps to the HitCloth clip,
		// Light to HitLight and Heavy to HitMetal. For example, "SpearHeavy" plays spearHitMetal
		// at spearHitMetalVolume.
		case "SwordCloth":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(swordHitCloth, target, swordHitClothVolume);
			break;
		case "SwordLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(swordHitLight, target, swordHitLightVolume);
			break;
		case "SwordHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(swordHitMetal, target, swordHitMetalVolume);
			break;

		case "MaquahuitlCloth":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(maquahuitlHitCloth, target, maquahuitlHitClothVolume);
			break;
		case "MaquahuitlLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(maquahuitlHitLight, target, maquahuitlHitLightVolume);
			break;
		case "MaquahuitlHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(maquahuitlHitMetal, target, maquahuitlHitMetalVolume);
			break;

		case "HalberdCloth":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(halberdHitCloth, target, halberdHitClothVolume);
			break;
		case "HalberdLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(halberdHitLight, target, halberdHitLightVolume);
			break;
		case "HalberdHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(halberdHitMetal, target, halberdHitMetalVolume);
			break;

		case "SpearCloth":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(spearHitCloth, target, spearHitClothVolume);
			break;
		case "SpearLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(spearHitLight, target, spearHitLightVolume);
			break;
		case "SpearHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(spearHitMetal, target, spearHitMetalVolume);
			break;

		case "DaggerCloth":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(daggerHitCloth, target, daggerHitClothVolume);
			break;
		case "DaggerLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(daggerHitLight, target, daggerHitLightVolume);
			break;
		case "DaggerHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(daggerHitMetal, target, daggerHitMetalVolume);
			break;

		case "KnifeCloth":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(knifeHitCloth, target, knifeHitClothVolume);
			break;
		case "KnifeLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(knifeHitLight, target, knifeHitLightVolume);
			break;
		case "KnifeHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(knifeHitMetal, target, knifeHitMetalVolume);
			break;

		case "RifleCloth":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(rifleHitCloth, target, rifleHitClothVolume);
			break;
		case "RifleLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(rifleHitLight, target, rifleHitLightVolume);
			break;
		case "RifleHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(rifleHitMetal, target, rifleHitMetalVolume);
			break;
		// The three miss names fall through to one body, so "RifleMissedCloth" and
		// "RifleMissedHeavy" sound identical.
		case "RifleMissedCloth":
		case "RifleMissedLight":
		case "RifleMissedHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(rifleMissed, target, rifleMissedVolume);
			break;

		case "BlowpipeCloth":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(blowpipeHitCloth, target, blowpipeHitClothVolume);
			break;
		case "BlowpipeLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(blowpipeHitLight, target, blowpipeHitLightVolume);
			break;
		case "BlowpipeHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(blowpipeHitMetal, target, blowpipeHitMetalVolume);
			break;
		case "BlowpipeMissedCloth":
		case "BlowpipeMissedLight":
		case "BlowpipeMissedHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(blowpipeMissed, target, blowpipeMissedVolume);
			break;

		case "ShortbowCloth":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(shortbowHitCloth, target, shortbowHitClothVolume);
			break;
		case "ShortbowLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(shortbowHitLight, target, shortbowHitLightVolume);
			break;
		case "ShortbowHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(shortbowHitMetal, target, shortbowHitMetalVolume);
			break;
		case "ShortbowMissedCloth":
		case "ShortbowMissedLight":
		case "ShortbowMissedHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(shortbowMissed, target, shortbowMissedVolume);
			break;

		// Event names spell "HuntingBow" with a capital B, while the fields use "huntingbow".
		// Match the strings here, not the field names.
		case "HuntingBowCloth":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(huntingbowHitCloth, target, huntingbowHitClothVolume);
			break;
		case "HuntingBowLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(huntingbowHitLight, target, huntingbowHitLightVolume);
			break;
		case "HuntingBowHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(huntingbowHitMetal, target, huntingbowHitMetalVolume);
			break;
		case "HuntingBowMissedCloth":
		case "HuntingBowMissedLight":
		case "HuntingBowMissedHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(huntingbowMissed, target, huntingbowMissedVolume);
			break;

		// Voice events pass the whole clipname on, because PlayVoxSound reads its prefix (Hit,
		// Death, Attack) and its "Female" suffix. Running it as a coroutine lets the delay pass
		// without blocking the caller. The coroutine belongs to this manager, so it stops if this
		// component is destroyed or its GameObject deactivated before the delay ends.
		case "HitVoxFemale":
			StartCoroutine(PlayVoxSound(clipname, target));
			break;
		case "HitVoxMale":
			StartCoroutine(PlayVoxSound(clipname, target));
			break;
		case "DeathVoxFemale":
			StartCoroutine(PlayVoxSound(clipname, target));
			break;
		case "DeathVoxMale":
			StartCoroutine(PlayVoxSound(clipname, target));
			break;

		case "ImpactBarricade":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(impactBarricade, target, impactBarricadeVolume);
			break;
		case "ImpactCannon":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(impactCannon, target, impactCannonVolume);
			break;

		// Unlike the "Attack..." names, this event uses a space and no prefix.
		case "Throwing Knife":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(throwingKnife, target, throwingKnifeVolume);
			break;

		case "Rebuke":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(rebuke, target, rebukeVolume);
			break;

		// "Attack" plus a weapon name plays that weapon's base clip, which is separate from the
		// hit clips chosen by the armour-suffixed events above.
		case "AttackSword":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(sword, target, swordVolume);
			break;
		case "AttackMaquahuitl":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(maquahuitl, target, maquahuitlVolume);
			break;
		case "AttackHalberd":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(halberd, target, halberdVolume);
			break;
		case "AttackSpear":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(spear, target, spearVolume);
			break;
		case "AttackDagger":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(dagger, target, daggerVolume);
			break;
		case "AttackKnife":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(knife, target, knifeVolume);
			break;
		case "AttackRifle":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(rifle, target, rifleVolume);
			break;
		case "AttackBlowpipe":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(blowpipe, target, blowpipeVolume);
			break;
		case "AttackShortbow":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(shortbow, target, shortbowVolume);
			break;
		case "AttackHuntingBow":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(huntingbow, target, huntingbowVolume);
			break;
		case "AttackHailstormBow":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(hailstormBow, target, hailstormBowVolume);
			break;
		case "AttackHailstormBlowpipe":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(hailstormBlowpipe, target, hailstormBlowpipeVolume);
			break;

		// Same route as the hit and death voice cases. The attack branch in PlayVoxSound uses
		// voxAttackDelay and attackVoxProbability.
		case "AttackVoxFemale":
			StartCoroutine(PlayVoxSound(clipname, target));
			break;
		case "AttackVoxMale":
			StartCoroutine(PlayVoxSound(clipname, target));
			break;

		case "BlockWood":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(blockWood, target, blockWoodVolume);
			break;
		case "BlockMetal":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(blockMetal, target, blockMetalVolume);
			break;

		// Nine ability names fall through to a single case that plays the buff clip.
		case "Flawless Defence":
		case "Guard":
		case "Logistics":
		case "Anticipate Opening":
		case "Sneak":
		case "Tactical Move":
		case "Interrupt":
		case "Spot Traps":
		case "Rally Initiate":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(buff, target, buffVolume);
			break;

		case "Coordinate Attack":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(debuff, target, debuffVolume);
			break;

		case "Distraction":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(distraction, target, distractionVolume);
			break;

		case "TauntMale":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(tauntMale, target, tauntMaleVolume);
			break;
		case "TauntFemale":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(tauntFemale, target, tauntFemaleVolume);
			break;

		case "Curse":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(curse, target, curseVolume);
			break;
		// "Stun" is recognised but plays nothing, which keeps it out of the default branch and its
		// error log.
		case "Stun":
			break;

		case "Cure":
		case "Restore":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(restore, target, restoreVolume);
			break;
		case "Revive":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(revive, target, reviveVolume);
			break;
		case "Terrify":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(terrify, target, terrifyVolume);
			break;

		// Without the "Attack" prefix, the hailstorm events play the arrows or darts clip rather
		// than the launch clip.
		case "HailstormBow":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(hailstormArrows, target, hailstormArrowsVolume);
			break;
		case "HailstormBlowpipe":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(hailstormDarts, target, hailstormDartsVolume);
			break;

		case "Feint":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(feint, target, feintVolume);
			break;

		case "Smoke Bomb":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(smokeBomb, target, smokeBombVolume);
			break;

		case "Spike Trap":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(spikeTrap, target, spikeTrapVolume);
			break;
		case "Caltrop Trap":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(caltropTrap, target, caltropTrapVolume);
			break;
		case "Net Trap":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(netTrap, target, netTrapVolume);
			break;

		case "LanternContact":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(lanternContact, target, lanternContactVolume);
			break;

		case "Fountain of Youth Water":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(fountainOfYouthWater, target, fountainOfYouthWaterVolume);
			break;
		case "Crystal of Mictlan":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(crystalOfMictlan, target, crystalOfMictlanVolume);
			break;

		case "BarricadeExplosion":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(deathBarricade, target, deathBarricadeVolume);
			break;

		case "FallKneesCloth":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(fallKneesCloth, target, fallKneesClothVolume);
			break;
		case "FallBodyCloth":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(fallBodyCloth, target, fallBodyClothVolume);
			break;
		case "FallKneesLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(fallKneesLight, target, fallKneesLightVolume);
			break;
		case "FallBodyLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(fallBodyLight, target, fallBodyLightVolume);
			break;
		case "FallKneesHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(fallKneesHeavy, target, fallKneesHeavyVolume);
			break;
		case "FallBodyHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(fallBodyHeavy, target, fallBodyHeavyVolume);
			break;

		case "PlaceSpikeTrap":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(placeSpikeTrap, target, placeSpikeTrapVolume);
			break;
		case "PlaceNetTrap":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(placeNetTrap, target, placeNetTrapVolume);
			break;
		case "PlaceCaltropTrap":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(placeCaltropTrap, target, placeCaltropTrapVolume);
			break;

		case "PlaceBarricade":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(placeBarricade, target, placeBarricadeVolume);
			break;

		case "PlaceCannon":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(placeCannon, target, placeCannonVolume);
			break;

		// Reuses the buff clip rather than a clip of its own.
		case "Golden Spear Initial":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(buff, target, placeCannonVolume);
			break;

		// "FootstepCloth" and "FootstepLight" both draw from the cloth list. Random.Range with int
		// arguments excludes the maximum, so a list of Count 3 yields index 0, 1 or 2.
		case "FootstepCloth":
		case "FootstepLight":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(moveClothClips[Random.Range (0,moveClothClips.Count)], target, moveClothVolume);
			break;
		case "FootstepHeavy":
			player = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(moveHeavyClips[Random.Range (0,moveHeavyClips.Count)], target, moveHeavyVolume);
			break;

		// Ignores target and plays on the AudioSource of the object tagged "MainCamera", using the
		// legacy .audio shortcut. That object must exist and have an AudioSource, or the call
		// throws.
		case "SwapTurn":
			GameObject.FindGameObjectWithTag("MainCamera").audio.PlayOneShot(swapTurn, swapTurnVolume);
			break;
		// Unknown names only log an error; no object is spawned and nothing plays.
		default:
			Debug.LogError("Doesn't recognize the clipname " + clipname);
			break;
		}
	}

	/// <summary>
	/// The action string picks one branch by prefix ("Attack", "Hit" or "Death"), which sets the
	/// clip array, the probability and the delay. Any name not ending in "Female" counts as male.
	/// If no prefix matches, voxSounds stays null, nothing is awaited, and the final check skips
	/// playback even though probability stays 100.
	/// </summary>
	public IEnumerator PlayVoxSound(string action, Transform target) {
		AudioClip[] voxSounds = null;
		int probability = 100;
		// "AttackVoxMale" and any other non-"Female" ending resolve to Male.
		CombatGender gender = action.EndsWith("Female") ? CombatGender.Female : CombatGender.Male;
		if(action.StartsWith("Attack")) {
			probability = attackVoxProbability;
			if(gender == CombatGender.Female) {
				voxSounds = femaleVoxSoundsAttack;
			}
			else{
				voxSounds = maleVoxSoundsAttack;
			}
			// The wait comes after choosing the array, so the roll, the clip pick and the read of
			// target.position all happen once the delay is over. target must still exist then, or
			// reading its position throws.
			yield return new WaitForSeconds(voxAttackDelay);
		}
		else if(action.StartsWith("Hit")) {
			probability = hitVoxProbability;
			if(gender == CombatGender.Female) {
				voxSounds = femaleVoxSoundsHit;
			}
			else{
				voxSounds = maleVoxSoundsHit;
			}
			yield return new WaitForSeconds(voxHitDelay);
		}
		else if(action.StartsWith("Death")) {
			probability = deathVoxProbability;
			if(gender == CombatGender.Female) {
				voxSounds = femaleVoxSoundsDeath;
			}
			else{
				voxSounds = maleVoxSoundsDeath;
			}
			yield return new WaitForSeconds(voxDeathDelay);
		}

		// Random.Range(0,101) returns an int from 0 to 100 inclusive, which is 101 values. With
		// attackVoxProbability 60, rolls 0 through 60 pass, 61 of 101, about 60.4%. At 100 every
		// roll passes. At 0, only a roll of 0 passes, so there is still a 1 in 101 chance of
		// playing.
		if(Random.Range (0,101) <= probability && voxSounds != null) {
			// Uniform pick; the upper bound is exclusive, so Length 5 gives indices 0 to 4.
			AudioClip voxSound = voxSounds[Random.Range(0,voxSounds.Length)];
			// The player spawns where the target is after the delay, not where it was when the
			// event fired.
			GameObject voxPlayer = (GameObject)Instantiate(OneShotPlayer, target.position, Quaternion.identity);
			voxPlayer.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(voxSound, target, voxSoundsVolume);
		}
	}

	/// <summary>
	/// One volume shared by every voice line, whatever its kind or gender.
	/// </summary>
	public float voxSoundsVolume = 1f;
	/// <summary>
	/// Seconds to wait before the hit roll; voxDeathDelay below does the same for death lines.
	/// Values set in the Inspector override these initializers.
	/// </summary>
	public float voxHitDelay = 0.35f;
	public float voxDeathDelay = 0.35f;
	/// <summary>
	/// Percent chances compared with the 0 to 100 roll in PlayVoxSound. Values from 0 to 100 are
	/// meaningful, and anything at or above 100 always plays.
	/// </summary>
	public int attackVoxProbability = 60;
	public int hitVoxProbability = 80;
	public int deathVoxProbability = 100;

	/// <summary>
	/// Overload for sounds placed at a world position with no Transform. Only the two cannon blast
	/// names are handled, each with a space between "Cannon" and "Blast". It passes null as the
	/// target, and every name handled by the Transform overload lands in the error branch here.
	/// </summary>
	public void PlaySoundOneShot(string clipname, Vector3 position) {
		GameObject player = null;
		switch(clipname) {
		case "Cannon BlastInitial":
			player = (GameObject)Instantiate(OneShotPlayer, position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(cannonBlastInitial, null, cannonBlastInitialVolume);
			break;

		case "Cannon BlastContact":
			player = (GameObject)Instantiate(OneShotPlayer, position, Quaternion.identity);
			player.GetComponent<CombatAudioSourceOnce>().PlayClipAndDestroy(cannonBlastContact, null, cannonBlastContactVolume);
			break;

		default:
			Debug.LogError("Doesn't recognize the clipname " + clipname);
			break;
		}
	}

	/// <summary>
	/// Starts at most one movement loop per target. It copies LoopablePlayer as a child of target
	/// and starts its clip list, "Heavy" using moveHeavyClips and "Cloth" using moveClothClips.
	/// FindChild with a plain name searches only direct children, so the check finds a loop this
	/// method attached earlier. A loop that already exists is left alone, even when a different
	/// clipname is requested.
	/// </summary>
	public void PlayLoopableMovementSound(string clipname, Transform target) {
		if(target.FindChild("CombatAudioLoopable(Clone)") == null) {
			GameObject player = (GameObject)Instantiate(LoopablePlayer, target.position, Quaternion.identity);
			// Parenting keeps the loop at the mover's position. It also makes the name check above
			// find it on later calls, and Unity destroys it together with target.
			player.transform.parent = target;
			switch(clipname) {
			case "Heavy":
				player.GetComponent<CombatAudioLoopable>().StartAudioList(moveHeavyClips);
				break;
			case "Cloth":
				player.GetComponent<CombatAudioLoopable>().StartAudioList(moveClothClips);
				break;
			}
		}
	}

	/// <summary>
	/// Static backing field for Instance, shared by every CombatAudioManager in the process. It
	/// holds whichever component was resolved first until that one is destroyed.
	/// </summary>
	private static CombatAudioManager instance;

}
