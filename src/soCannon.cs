/*
 * Drives a cannon unit in turn-based hex combat as a per-frame state machine keyed on the
 * currentphase string, where "Null" means idle. Entry methods such as CannonBlast, SingleRotation,
 * MeleeAttack and FireImpactStart set the phase, its start time and its impact and end timings.
 * Update then plays effects and applies damage once the impact time passes, and calls
 * FinishedPhase after the end time. Blast damage is computed up front and stored on each target,
 * then applied at impact. FinishedPhase either closes the whole step through CombatStepManager or
 * reports to the owning phase manager when the cannon is a subactor.
 */
using UnityEngine;
using System.Collections.Generic;

public class soCannon :  soStrategyCharacter {

	public GameObject barrelExplosion;
	public GameObject hexExplosion;
	public GameObject explosionLight;
	public GameObject deathExplosion;

	private static Dictionary<string, int> eq;


	void Start () {
		Init();
	}
	
	// Update is called once per frame
	void Update () {

		if(_languageHandler == null)
		{
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}

		// Each case relies on the phasestarttime set by its entry method; a phase name with no
		// matching case is ignored here and never finishes.
		if(currentphase != "Null")
		{
			switch(currentphase)
			{
			case "Melee Attack":

				// As a secondary in another unit's melee, the firing animation waits for that
				// attacker's impact time, and animationactivation limits it to one play per phase.
				if(phasestarttime + animationtiming < Time.time && !animationactivation)
				{
					Transform alive = transform.Find("CannonModelAlive");
					if(alive != null)
					{
						alive.animation.Play();
					}
					animationactivation = true;
				}

				if(phasestarttime + endtiming < Time.time)
				{
					//Death handled elsewhere.
					FinishedPhase();
				}
				break;

			case "Solo Rotate":

				// Lerp with factor 5 × deltaTime closes a fixed fraction of the remaining angle
				// each frame, so it never lands exactly; within 0.3 degrees the rotation snaps to
				// the goal and the phase ends.
				if(Quaternion.Angle(transform.rotation, goalforward) < 0.3f)
				{
					transform.rotation = goalforward;
					FinishedPhase();
				}
				else
				{
					transform.rotation = Quaternion.Lerp(transform.rotation, goalforward, 5.0f * Time.deltaTime);
				}
				break;

			case "Cannon Blast":

			// Runs once, after impacttiming (0.2 s when set by CannonBlast); damageactivation
			// blocks repeats on the later frames before the end time.
			if(phasestarttime + impacttiming < Time.time && !damageactivation)
			{
				Debug.Log(targetDestination.Count);
				for(int i = 0; i < targetDestination.Count; i ++)
				{
					GameObject boom = (GameObject)GameObject.Instantiate(hexExplosion, targetDestination[i].GetCenterTerrainPosition() + Vector3.up * 1f, Quaternion.LookRotation(Vector3.up));
					boom.GetComponent<ParticleSystem>().Play();
					// Only the first targeted hex plays the contact sound, so a five-hex blast
					// does not stack five copies.
					if(i == 0)
					{
						CombatAudioManager.Instance.PlaySoundOneShot(currentphase + "Contact", targetDestination[i].GetCenterTerrainPosition());
					}
				}

				//Damage gets inflicted.
				Debug.Log( "About to inflict ranged damage, perhaps");
				// phasesubactors and subactorreferences are read with the same index, so this
				// relies on both lists being filled in the same order, one entry per subscribed
				// target.
				for(int i = 0; i < phasesubactors.Count; i ++)
				{

					PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The Cannon hits ", LanguagesSupported.en) + phasesubactors[i].characterName + _languageHandler.ShowTranslation(" for ", LanguagesSupported.en) + phasesubactors[i].AmountToInflict + _languageHandler.ShowTranslation(" endurance", LanguagesSupported.en) + ".");
					// Integer Random.Range excludes the upper bound, giving 1 to 100, so a critted
					// target that is neither a barricade nor a cannon loses equipment with a 25%
					// chance.
					if(subactorreferences[i].GetComponent<soBarricade>() == null && subactorreferences[i].GetComponent<soCannon>() == null && subactorreferences[i].isBeingCritted && Random.Range(1, 101) <= 25)
					{
						subactorreferences[i].LoseRandomEquipment();
					}
					CombatMessageManager.Instance.AddNewMessage(currentphase, string.Empty, CombatMessageManager.CombatMessageType.Inflict, subactorreferences[i].AmountToInflict.ToString(), false, false, subactorreferences[i].GetFadingMessageStartPosition());
					// Applies the value that CannonBlast stored in the target's AmountToInflict.
					subactorreferences[i].InflictPrecalculatedDamage();
				}
				damageactivation = true;
			}

				if(phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;

			case "Fire Impact":

				// The cannon itself is the victim in this phase: the self-damage rolled in
				// FireImpactStart is applied once, 0.5 s after the phase starts.
				if(phasestarttime + impacttiming < Time.time && !damageactivation)
				{
					int tempactualdamage = amounttoinflict;

					PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The Cannon burns and takes ", LanguagesSupported.en) + amounttoinflict + _languageHandler.ShowTranslation(" damage", LanguagesSupported.en) + ".");

					InflictPrecalculatedDamage();

					damageactivation = true;
				}

				if(phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
			}
		}
	}

	/// <summary>
	/// The cannon does not turn for multi-unit rotations; it joins the main actor and reports done
	/// at once.
	/// </summary>
	public override void MultiRotation(soStrategyCharacter target, bool main)
		{
		Debug.Log("Overridden multirotation");
		SubscribeMain(target);
		FinishedPhase();
	}

	public override void SingleRotation(Vector3 target)
		{
		currentphase = "Solo Rotate";
		phasestarttime = Time.time;
		// Y is zeroed so that the goal rotation is a pure turn about the vertical axis toward the
		// target point.
		Vector3 temp = new Vector3(target.x - transform.position.x, 0, target.z - transform.position.z);
		goalforward = Quaternion.LookRotation(temp, Vector3.up);
	}

	public override void MeleeAttack(soStrategyCharacter target, bool main)
		{
		Debug.Log("Starting melee attack");
		currentphase = "Melee Attack";
		phasestarttime = Time.time;
		// Only the subactor branch sets animationtiming and endtiming; as main the cannon only
		// logs, so the phase runs on whatever values those fields already hold.
		if(main)
		{
			Debug.LogError("The Cannon is about to do a melee attack. Rather impressive more than an error, really.");
		}
		else
		{
			SubscribeMain(target);

			animationtiming = target.Impacttiming;
			// Example: an attacker Impacttiming of 0.8 s plays the animation at 0.8 s and ends the
			// phase at 2.8 s.
			endtiming = animationtiming + 2.0f;
		}
		
	}

	public override void FireImpactStart()
		{
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowCharacter, transform);

		currentphase = "Fire Impact";
		phasestarttime = Time.time;
		// Integer Random.Range excludes 35, so the self-damage is 20 to 34.
		amounttoinflict = Random.Range(20, 35);
		impacttiming = 0.5f;
		endtiming = 3.0f;
	}


	public void CannonBlast(CombatTileBehaviour destination)
		{
		currentphase = "Cannon Blast";
		phasestarttime = Time.time;

		impacttiming = 0.2f;
		endtiming = 2.0f;



		//get all the neighbour hexes
		List<CombatTileBehaviour> neighbourHexes = CombatGridManager.instance.GetAllNeighbourTiles(destination);
		// The destination is appended after its neighbours, so with a full ring of six it sits at
		// index 6 of seven candidates.
		neighbourHexes.Add(destination);

		List<CombatTileBehaviour> blastTargets = new List<CombatTileBehaviour>();

		List<int> rolls = new List<int>();
		for(int i = 0; i < 7; i ++)
		{
			rolls.Add(i);
		}

		// Draws five distinct indices from 0–6 without replacement, and an index is used only if
		// it exists in the list and its tile is walkable. Example: at a grid edge with four
		// neighbours the list has five entries, so draws of 5 or 6 are skipped and fewer hexes are
		// hit. The destination itself is not guaranteed to be drawn.
		for(int i = 0; i < 5; i ++)
		{
			int index = Random.Range(0, rolls.Count);
			int dirCheck = rolls[index];
			rolls.RemoveAt(index);

			//choose a neighbour
			if(dirCheck <= neighbourHexes.Count - 1 && neighbourHexes[dirCheck].tile.Iswalkable)
			{
				blastTargets.Add(neighbourHexes[dirCheck]);
			}

		}

		for(int i = 0; i < blastTargets.Count; i ++)
			{
			targetDestination.Add(blastTargets[i]);

			GameProp tempTarget = blastTargets[i].currentVisitorCharacter;
			// A barricade trap on the hex takes the hit in place of any character standing there.
			if(blastTargets[i].currentVisitorTrap != null && blastTargets[i].currentVisitorTrap.GetComponent<soBarricade>() != null)
			{
				tempTarget = blastTargets[i].currentVisitorTrap.GetComponent<soStrategyCharacter>();
			}

			// The cannon itself and dead units are skipped, but their hex still gets an explosion
			// through targetDestination.
			if(tempTarget != null && tempTarget.GetComponent<soStrategyCharacter>() != this && tempTarget.GetComponent<soStrategyCharacter>().isAlive())
			{
				soStrategyCharacter target = tempTarget.GetComponent<soStrategyCharacter>();
				SubscribeTarget(target);

				target.HittingTarget = true;

				// The cannon's own amounttoinflict is reused as scratch for each target; the value
				// that counts is copied to target.AmountToInflict below.
				amounttoinflict = target.CalculateRangedDamage(rangedDamage, rangedAccuracy, this, false, "Cannon Blast", 0);
				//check for crit
				if(CriticalRoll(target))
				{
					float damnyes = amounttoinflict;
					// A crit multiplies by 1.5 and the cast truncates: 13 becomes 19.5, stored as
					// 19.
					amounttoinflict = (int)(damnyes * 1.5f);
					target.isBeingCritted = true;
				}

				Debug.Log("Damage: " + amounttoinflict);

				target.AmountToInflict = amounttoinflict;

				// Damage is not applied here; the Cannon Blast case in Update applies it after
				// impacttiming.
				target.CannonBlasted(this);
			}

			}



			//Damage inflicted elsewhere

		Transform spot = transform.FindChild("CannonSmokeLocation");
		if(spot != null)
		{
			GameObject smoke = (GameObject)GameObject.Instantiate(barrelExplosion, spot.position, spot.rotation);
			smoke.GetComponent<ParticleSystem>().Play();
		}

		Transform alive = transform.Find("CannonModelAlive");
		if(alive != null)
		{
			alive.animation.Play();
		}

		CombatAudioManager.Instance.PlaySoundOneShot(currentphase + "Initial", transform.position);

		PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The Cannon fires!", LanguagesSupported.en));

		GameObject explosionlight = (GameObject)GameObject.Instantiate(explosionLight, destination.GetCenterTerrainPosition() + Vector3.up * 5f, Quaternion.identity);
	}


	/// <summary>
	/// Applies the cannon's own pending amounttoinflict to focus, which serves as its endurance.
	/// Example: with focus 30 and 34 incoming, focus drops to 0 and the cannon breaks, its moves,
	/// actions and attacks of opportunity are zeroed, and the dead model's renderer replaces the
	/// alive one. With focus 50 and 20 incoming, 30 is left. Zero or negative amounts change
	/// nothing.
	/// </summary>
	public override void InflictPrecalculatedDamage()
	{

		ParticleSystem[] smoke_emitters = gameObject.GetComponentsInChildren<ParticleSystem>();

		Debug.Log("ABOUT TO INFLICT " + amounttoinflict + " DAMAGE");

		if(amounttoinflict > 0)
		{
			if(focus - amounttoinflict <= 0)
			{
				focus = 0;
				movesRemaining = 0;
				actionsRemaining = 0;
				attackOfOpportunityRemaining = 0;
				ClearAllStatusEffects();

				//Create explosion
				GameObject boom = (GameObject)GameObject.Instantiate(deathExplosion, transform.position + Vector3.up * 1f, Quaternion.LookRotation(Vector3.up));
				Transform alive = transform.Find("CannonModelAlive");
				if(alive != null)
				{
					alive.renderer.enabled = false;
				}
				Transform dead = transform.Find("CannonModelDead");
				if(dead != null)
				{
					dead.renderer.enabled = true;
				}

				PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The Cannon is broken", LanguagesSupported.en));
				PlayImpactSound(true);
			}
			else
			{
				
				focus = focus - amounttoinflict;
				PlayImpactSound(false);
			}
		}
		else
		{
			//negative amount to inflict means no possible damage came about from inflict
			//so skip it and do not even bother
		}
	}



	/// <summary>
	/// Uses attacker damage plus accuracy, times a 0.9–1.1 multiplier (fixed at 1.1 for edgecase 1
	/// and 0.9 for -1), times (100 − defence)/100, clamped to 0–100 and rounded; flanking is
	/// ignored. Example: 20 + 10 = 30 with edgecase 1 and defence 40 gives 1.1 × 30 × 0.6 = 19.8,
	/// returned as 20.
	/// </summary>
	public override int CalculateMeleeDamage(float attackerdamage, float attackeraccuracy, soStrategyCharacter attacker, bool isFlanking, string skillname, int edgecase)
		{
		float damage = attackerdamage + attackeraccuracy;
		float multiplier = 1 + (Random.Range(-0.1f, 0.1f));

		float defencevalue = defence;

		
		if(edgecase == 1)
		{
			multiplier = 1.1f;
		}
		else if(edgecase == -1)
		{
			multiplier = 0.9f;
		}
		
		float actualDamage = multiplier * damage * ( (100 - defencevalue) / 100);
		
		actualDamage = Mathf.Clamp(actualDamage, 0, 100);
		int convertIntDamage = Mathf.RoundToInt(actualDamage);
		
		return convertIntDamage;
	}

	/// <summary>
	/// There are three outcomes. As the main actor with phasesubactors empty, it closes the step.
	/// As a subactor with phasesubactors empty, it reports to its phasemanager. Otherwise it sets
	/// waitingforsubactors and waits.
	/// </summary>
	public override void FinishedPhase()
		{
		if(phasemanager == null && phasesubactors.Count == 0)
		{
			Debug.LogWarning("Finished Phase Completely    " + Time.time);

			for(int i = subactorreferences.Count - 1; i >= 0; i --)
			{
				//Check all barricades for destruction
				if(currentphase == "Cannon Blast" && subactorreferences[i].GetComponent<soBarricade>() != null && subactorreferences[i].GetComponent<soBarricade>().focus <= 0)
				{
					CombatManager.Instance.barricades.Remove(subactorreferences[i].GetComponent<soBarricade>());
					// Unity defers Destroy to the end of the frame, so the loop below can still
					// call ExternalClearPhaseInfo on a barricade destroyed here.
					Destroy(subactorreferences[i].gameObject);
				}
			}
			
			foreach(soStrategyCharacter unit in subactorreferences)
			{
				unit.ExternalClearPhaseInfo();
			}
			
			ClearPhaseInfo();
			
			CombatStepManager.Instance.FinishedPhase();
		}
		else if(phasemanager != null && phasesubactors.Count == 0)
		{
			Debug.LogWarning("Finished Phase Subactor " + gameObject.name + "    " + Time.time);
			phasemanager.FinishedSubactor(this);
		}
		else
		{
			Debug.Log(gameObject.name + " now waits for subactors " + Time.time);
			waitingforsubactors = true;
		}
	}



	//---------------------------------------------------//
	
	//Utility
	public override void PlayImpactSound(bool wasIncapped)
	{
		// The incapacitated flag is ignored: every hit on the cannon plays the same sound.
		CombatAudioManager.Instance.PlaySoundOneShot("ImpactCannon", gameObject.transform);
	}

	/// <summary>
	/// Both overloads report the cannon as never flanked, whatever the attacker or future position.
	/// </summary>
	public override bool isCharacterFlankedBy(soStrategyCharacter attacker)
	{
		return false;
	}

	public override bool isCharacterFlankedBy(soStrategyCharacter attacker, CombatTileBehaviour futureposition)
	{
		return false;
	}

	public override bool ShieldBlockRoll()
	{
		return false;
	}

	public override Vector3 GetFadingMessageStartPosition()
	{

		return transform.position + Vector3.up * 2f;
	}

}
