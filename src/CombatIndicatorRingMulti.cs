/*
 * Draws the spinning ring under a combat character in two-player modes. Each frame it fades the
 * ring's alpha in or out depending on whether the character may act, picks a texture from its
 * remaining actions and moves, and rotates it.
 */
using UnityEngine;

public class CombatIndicatorRingMulti : CombatIndicatorRing {

	public CombatIndicatorRingMulti() {
	}

	protected override void Start () {
		if (CombatLoader.combatMode == CombatMode.Hotseat) {
			base.Start ();
		}
		else {
			base.Start();
		}
	}

	protected void Update () {
		if (CombatLoader.combatMode == CombatMode.Hotseat) {
			if (!renderer.enabled){
				renderer.enabled = true;
			}

			// In hotseat play the ring fades in only while nothing is executing, the character is
			// alive and its side is the acting team.
			if (!CombatManager.Instance.isExecuting && character.isAlive () && CombatManagerMulti.Instance.OnActingTeam (character.isNPC)){
				// Alpha rises at fadingInSpeed per second and is clamped to 1, so with a speed of
				// 2 a hidden ring is fully shown after half a second.
				fading += Time.deltaTime*fadingInSpeed;
				if (fading > 1){
					fading = 1;
				}
			}
			else {
				fading -= Time.deltaTime*fadingOutSpeed;
				if (fading < 0){
					fading = 0;
				}
			}

			// Only alpha changes, so the material's existing tint is kept.
			renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, fading);

			// For example, 0 actions and 2 moves shows the move texture, and no actions and no
			// moves shows nothing.
			if (character.actionsRemaining > 0 && character.movesRemaining > 0){
				renderer.material.mainTexture = actionAndMove;
			} else if (character.actionsRemaining <= 0 && character.movesRemaining > 0){
				renderer.material.mainTexture = move;
			} else if (character.actionsRemaining > 0 && character.movesRemaining <= 0){
				renderer.material.mainTexture = action;
			} else {
				renderer.material.mainTexture = nothing;
			}

			transform.RotateAround (Vector3.up, rotationSpeed*Time.deltaTime);
		} else if (CombatLoader.combatMode == CombatMode.Networking){
			if (!renderer.enabled){
				renderer.enabled = true;
			}
			// Visibility depends on this machine's role: NPCs and the Enemy turn show only on a
			// client, and other characters and the Player turn only on a server. Any mismatch
			// fades the ring out.
			if ((character.isNPC && !Network.isClient) || (!character.isNPC && !Network.isServer) || (CombatManagerMulti.Instance.CurrentTurn == Turn.Enemy && !Network.isClient) || (CombatManagerMulti.Instance.CurrentTurn == Turn.Player && !Network.isServer)){
				fading -= Time.deltaTime*fadingOutSpeed;
				if (fading < 0){
					fading = 0;
				}
			}
			else {
				if (!CombatManager.Instance.isExecuting && (CombatManager.Instance.CurrentTurn == Turn.Player || CombatManager.Instance.CurrentTurn == Turn.Enemy) && character.isAlive ()){
					fading += Time.deltaTime*fadingInSpeed;
					if (fading > 1){
						fading = 1;
					}
				}
				else {
					fading -= Time.deltaTime*fadingOutSpeed;
					if (fading < 0){
						fading = 0;
					}
				}
			}
			renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, fading);

			if (character.actionsRemaining > 0 && character.movesRemaining > 0){
				renderer.material.mainTexture = actionAndMove;
			} else if (character.actionsRemaining <= 0 && character.movesRemaining > 0){
				renderer.material.mainTexture = move;
			} else if (character.actionsRemaining > 0 && character.movesRemaining <= 0){
				renderer.material.mainTexture = action;
			} else {
				renderer.material.mainTexture = nothing;
			}

			transform.RotateAround (Vector3.up, rotationSpeed*Time.deltaTime);
		}
	}
}
