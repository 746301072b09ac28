/*
 * Hides or shows every renderer under this weapon object each frame, based on the phase and
 * animation of the soStrategyCharacter on the root of the hierarchy. Shields hide during Terrify
 * and Distraction. A Spanish sword hides briefly during its owner's own Throwing Knife turn. All
 * weapon types hide while reviving, restoring or curing. Because && binds tighter than ||, the
 * Restore phase hides weapons whatever the animation or sub-actor state.
 */
using UnityEngine;

public class CombatWeaponVisibility : MonoBehaviour {

	private bool hide;
	public CombatWeaponVisibilityType weaponType;
	
	private bool frameHide;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Renderer[] rs;
		// The character component is looked up on the root each frame, so this weapon must sit
		// somewhere under a character that carries soStrategyCharacter.
		soStrategyCharacter ss = transform.root.GetComponent<soStrategyCharacter>();
		
		if( ss.Currentphase == "Terrify" ||
			 ss.Currentphase == "Distraction" ) {
			//shields are hidden because the character is frightened
			if( weaponType == CombatWeaponVisibilityType.AztecShield ||
				weaponType == CombatWeaponVisibilityType.SpanishShield ) {
				frameHide = true;	
			} else {
				frameHide = false;	
			}
		} else if( ss.Currentphase == "Throwing Knife" && ((CombatManager.Instance.CurrentTurn == Turn.Player && !ss.isNPC) ||
												(CombatManager.Instance.CurrentTurn == Turn.Enemy && ss.isNPC))) {
			//hide sword-type weapons when the character is throwing knives, else show the weapon
			float fElapsed = Time.time - ss.PhaseStartTime;
			// Only the first half-second to two seconds of the phase hides the sword; for example,
			// 1.2 s after PhaseStartTime it is hidden, and at 2.1 s it shows again.
			if( weaponType == CombatWeaponVisibilityType.SpanishSword && fElapsed >= 0.5f && fElapsed <= 2.0f ) {
				frameHide = true;	
			} else {
				frameHide = false;	
			}
		} else if( ss.Currentphase == "Revive" && ss.currentanimation.StartsWith("Revive") && !ss.Waitingforsubactors ||
				   ss.Currentphase == "Restore" || ss.Currentphase == "Cure" && ss.currentanimation.StartsWith("Heal") && !ss.Waitingforsubactors ) {
			//hide weapons while reviving
			frameHide = true;	
		} else {
			frameHide = false;	
		}
		
		// Renderers are only toggled when the desired state changes, so they are not rewritten
		// every frame; hide starts false, so the weapon is shown until a hiding phase first
		// appears.
		if( hide != frameHide ) {
			if( frameHide ) {
				rs = GetComponentsInChildren<Renderer>();
				foreach( Renderer r in rs ) {
					r.enabled = false;
				}
				hide = true;
			} else {
				rs = GetComponentsInChildren<Renderer>();
				foreach( Renderer r in rs ) {
					r.enabled = true;
				}		
				hide = false;
			}
		}
	}
	
	public enum CombatWeaponVisibilityType {
		SpanishSword = 0,
		AztecSword = 1,
		SpanishShield = 2,
		AztecShield = 3,
		SpanishDagger = 4,
		AztecDagger = 5,
		Spear = 6,
		Halberd = 7,
		Rifle = 8,
		SpanishBow = 9,
		AztecBow = 10,
		Blowpipe = 11
	}
}
