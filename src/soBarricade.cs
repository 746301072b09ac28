using UnityEngine;
using System.Collections.Generic;

public class soBarricade : soStrategyCharacter {
		
	private static Dictionary<string, int> ep; //enemy probabilities
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	void Update() {
		if(currentphase != "Null") {
			switch(currentphase) {
			case "Melee Attack":
				if(phasestarttime + animationtiming < Time.time && !animationactivation) {
					
				}
				if(phasestarttime + endtiming < Time.time) {
					FinishedPhase();
				}
				break;
			case "Cannon Blast":
				if(phasestarttime + endtiming < Time.time) {
					FinishedPhase();
				}
				break;
			case "Fire Impact":
				if(phasestarttime + impacttiming < Time.time && !damageactivation) {
					// Assigned from amounttoinflict but not read afterwards.
					int itteminflict = amounttoinflict;

					PlayerMessage.Instance.ShowMessage(
									LanguageHandler.Instance.ShowTranslation(
										"The Barricade burns and takes ", LanguagesSupported.en, false)
									+ amounttoinflict
									+ LanguageHandler.Instance.ShowTranslation(
					                    " damage", LanguagesSupported.en, false) + ".");
					// damageactivation is set right after, so damage applies only once per Fire
					// Impact phase.
					InflictPrecalculatedDamage();
					damageactivation = true;
				}
				if(phasestarttime + endtiming < Time.time) {
					FinishedPhase();
				}
				break;
			}
		}
	}
	
	public override void MultiRotation(soStrategyCharacter target, bool main) {
		Debug.Log("Overridden multirotation");
		SubscribeMain(target);
		FinishedPhase();	
	}
	
	public override void MeleeAttack(soStrategyCharacter target, bool main) {
		Debug.Log("Starting melee attack");
		currentphase = "Melee Attack";
		phasestarttime = Time.time;
		SubscribeMain(target);
		// The barricade's phase follows the attacker's impact timing and ends 2 seconds after it.
		animationtiming = target.Impacttiming;
		endtiming = animationtiming + 2;
	}
	
	public override void FireImpactStart() {
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowCharacter, transform);
		currentphase = "Fire Impact";
		phasestarttime = Time.time;
		// Int overload of Range excludes the upper bound, so fire deals 20 to 34 damage.
		amounttoinflict = UnityEngine.Random.Range(20, 35);
		impacttiming = 0.5f;
		endtiming = 3;
	}
	
	public override void CannonBlasted(soStrategyCharacter target) {
		currentphase = "Cannon Blast";
		phasestarttime = Time.time;
		SubscribeMain(target);
		// Finishes one second after the cannon's impact time.
		endtiming = target.Impacttiming + 1;
	}

	public override int CalculateMeleeDamage(float attackerdamage, float attackeraccuracy, soStrategyCharacter attacker, bool isFlanking, string skillname, int edgecase) {
		// Accuracy is added straight to damage; e.g. 30 + 10 = 40 at defence 25 and R = 1 gives 40
		// * 0.75 = 30.
		float attackdamage = attackerdamage + attackeraccuracy; //x
		float randomness = 1 + Random.Range(-0.1f, 0.1f); //R
		float targetdefence = defence; 	//S
		
		// edgecase 1 and -1 force the high or low end of the 10 percent spread.
		if(edgecase == 1) {
			randomness = 1.1f;
		}
		else if(edgecase == -1) {
			randomness = 0.9f;
		}

		float damageoutput = randomness * attackdamage * ((100 - targetdefence) / 100); //R * x * (100 - S) / 100
		damageoutput = Mathf.Clamp(damageoutput, 0, 100); //clamps to minimum 0 and maximum 100
		int rounded = Mathf.RoundToInt(damageoutput); //rounds to an integer
		return rounded; //returns the rounded number as the final damage
	}
	
	public override int CalculateRangedDamage(float attackerdamage, float attackeraccuracy, soStrategyCharacter attacker, bool isFlanking, string skillname, int edgecase) {
		float damageoutput = 0;
		// Every edgecase gives the same 100, so a cannon blast always deals the full clamp
		// maximum.
		if(skillname == "Cannon Blast") {
			if(edgecase == 1) {
				damageoutput = 100;
			}
			else if(edgecase == -1) {
				damageoutput = 100;
			}
			else {
				damageoutput = 100;
			}
		}
		else {
			Debug.LogError("Barricade got hit by a ranged attack other than Cannon Blast. Shouldn't be possible");
		}
		damageoutput = Mathf.Clamp(damageoutput, 0, 100); //clamps to minimum 0 and maximum 100
		int rounded = Mathf.RoundToInt(damageoutput); //rounds to an integer
		return rounded; //returns the rounded number as the final damage
	}
	
	public override void InflictPrecalculatedDamage() {
		ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();
		Debug.Log("ABOUT TO INFLICT " + amounttoinflict + " DAMAGE");
		if(amounttoinflict > 0) { //If damage = 0, don't even play the attack sound
			// Damage that brings focus to exactly zero counts as destroying the barricade.
			if(focus - amounttoinflict <= 0) { //Character died from the attack
				focus = 0;
				movesRemaining = 0;
				actionsRemaining = 0;
				attackOfOpportunityRemaining = 0;
				ClearAllStatusEffects();
				// The barricade occupies its tile as a trap visitor, so clearing this frees the
				// tile.
				currentTile.currentVisitorTrap = null;
				collider.enabled = false;
				Debug.Log("Character is dead");
				CombatAudioManager.Instance.PlaySoundOneShot("BarricadeExplosion", gameObject.transform);
				foreach(ParticleSystem part in particles) { //death particle
					if(part.name.StartsWith("Collapse")) {
						part.Play();
					}
				}
				Transform barricadeModel = transform.FindChild("BarricadeModel");
				if(barricadeModel != null) {
					Destroy(barricadeModel.gameObject);
				}	
				else {
					Debug.LogError("Couldn't find barricade model to destroy");
				}
				PlayerMessage.Instance.ShowMessage(LanguageHandler.Instance.ShowTranslation(
				                    "The Barricade is destroyed", LanguagesSupported.en, false));
				CombatAudioManager.Instance.PlaySoundOneShot("DeathBarricade", gameObject.transform);
			}
			else {
				focus -= amounttoinflict;
				foreach(ParticleSystem part in particles) { //hit particle
					if(part.name.StartsWith("Damage")) {
						if(phasemanager != null) {
							// Y is zeroed so the hit particles turn only horizontally toward the
							// phase manager.
							Vector3 targetVector = new Vector3(phasemanager.transform.position.x - transform.position.x, 0, phasemanager.transform.position.z - transform.position.z);
							part.transform.rotation = Quaternion.LookRotation(targetVector, Vector3.up);
						}
						else {
							Vector3 targetVector = transform.forward;
							part.transform.rotation = Quaternion.LookRotation(targetVector, Vector3.up);
						}
						part.Play();
					}
				}
				PlayImpactSound(false);
			}
		}
		else { //Inflicted 0 damage, so no sound or whatever is played
		}
	}
	
	/*
	 * Used if the phase was completed immediately (without a subphase)
	 * but has been completed before, so this version clears the finishing flags properly
	 * @see soStrategyCharacter#FinishedPhase()
	 */
	public override void FinishedPhase() {
		Debug.Log(currentphase);
		// Only a standalone barricade may report the whole phase done; subactors report to their
		// manager instead.
		if(phasemanager == null && phasesubactors.Count == 0) { //If this is the source character that finished phase and was not part of a subphase, regular behavior
			bool trashcharacter = false;
			if(currentphase == "Fire Impact") {
				if(focus <= 0) {
					// A barricade destroyed by fire is removed only after the step manager is
					// told, so the phase completes before the object goes.
					trashcharacter = true;
					GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FreeMove);
				}
			}
			Debug.LogWarning("Finished Phase Completely    " + Time.time);
			ClearPhaseInfo();
			CombatStepManager.Instance.FinishedPhase();
			if(trashcharacter) {
				CombatManager.Instance.barricades.Remove(this);
				Destroy(gameObject);
			}
		}
		else {
			if(phasemanager != null && phasesubactors.Count == 0) { //Was a subactor that has no subsubactors, so delete this phase off my local knowledge and notify the main that I'm done.
				Debug.LogWarning("Finished Phase Subactor " + gameObject.name + "    " + Time.time);
				phasemanager.FinishedSubactor(this);
			}
			else { //Waiting for subactors to deal with this. Set a finished flag so it doesn't get finished twice
				Debug.Log(gameObject.name + " now waits for subactors " + Time.time);
				// The flag marks that this actor's own part is done while its subactors still run.
				waitingforsubactors = true;
			}
		}
	}
	
	public override void PlayImpactSound(bool wasIncapped) {
		CombatAudioManager.Instance.PlaySoundOneShot("ImpactBarricade", gameObject.transform);
	}
	
	public override bool isCharacterFlankedBy(soStrategyCharacter attacker) {  
		// Barricades can never be flanked or block with a shield, so those damage modifiers never
		// apply.
		return false;
	}
	
	public override bool isCharacterFlankedBy(soStrategyCharacter attacker, CombatTileBehaviour futureposition) {  
		return false;
	}
	
	public override bool ShieldBlockRoll() {
		return false;
	}
	
	public override Vector3 GetFadingMessageStartPosition() {
		return transform.position + (Vector3.up * 2.0f);
	}
}
