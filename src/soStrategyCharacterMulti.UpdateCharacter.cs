/*
 * Runs a networked combat character through its current action phase. The phase is chosen by name,
 * and the method is written to be polled repeatedly. Each call compares Time.time with
 * phasestarttime plus per-phase offsets (soundTiming1, weaponTiming1, impacttiming,
 * animationtiming, endtiming). Sound, weapon animation, damage or animation each fire once,
 * guarded by matching activation flags, and FinishedPhase is called once endtiming has passed. On
 * the server the actor applies precalculated damage or healing, rolls random passives and adds
 * status effects. On clients the same moments only post messages, register a possible
 * incapacitation and play impact sounds. When phasemanager is set, the character takes the
 * animation-only branch, and hotseat combat uses the base class update instead.
 */
using System;
using UnityEngine;

public partial class soStrategyCharacterMulti : soStrategyCharacter
{
	/// <summary>
	/// Reads shared per-phase state: currentphase, phasestarttime, the timing offsets and the
	/// activation flags. This method only ever sets those flags to true, so each guarded block
	/// fires at most once until they are cleared.
	/// </summary>
	protected override void UpdateCharacter ()
	{
		//Call base functionality for hotseat combat
		if (CombatLoader.combatMode == CombatMode.Hotseat)
		{
			// Hotseat combat uses the single-machine behaviour of the base class, and the return
			// skips every server and client split below.
			base.UpdateCharacter ();
			return;
		}
		
		// The handler is looked up by scene object name only while the cached field is null, so
		// the search runs once. It translates every player-facing message built below.
		if (_languageHandler == null) {
						_languageHandler = GameObject.Find ("OptionsMenu").GetComponent<LanguageHandler> ();	
				}

		// While sub-actors are pending, the phase is closed on every poll and no phase case runs.
		if (waitingforsubactors) {
			FinishedPhase();
			return;
		}
		
		// The string "Null" marks no active phase. Any other value selects one case below, and
		// unknown names fall through to the default warning.
		if (currentphase!="Null"){
			// Read once per call. True makes this peer the one that changes health and status
			// effects; false limits it to messages, sounds and incap registration.
			bool serverMatters = Network.isServer;
			switch(currentphase)
			{
				// Movement phases only loop the movement sound. These cases never call
				// FinishedPhase, so the phase does not end from this method.
				case "Move":
				case "Charge Move":
					PlayLoopingMovementSound();
					break;
				case "Acrobatic Move":
					// Ends only when the timer has passed and the movement component reports
					// Skillname "Null", so a slow move keeps the phase open past endtiming.
					if (phasestarttime + endtiming<Time.time && GetComponent<CombatCharacterMovement>().Skillname == "Null"){
						FinishedPhase ();
					}
					break;
				// Combines the ranged and melee attack flows, chosen by inRangedMode. Each block
				// fires on the first poll after its offset: with phasestarttime 10 and
				// impacttiming 0.6, damage lands on the first call after Time.time passes 10.6.
				case "Acrobatic Strike":
					if (phasemanager == null)
					{
						if(serverMatters)
						{
							if (inRangedMode)
							{
								if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
								{
									// soundactivation1 stops later polls of the same phase from
									// replaying the attack sound.
									PlayAttackSound();
									soundactivation1 = true;
								}
								
								if (phasestarttime + weaponTiming1 < Time.time && weaponactivation ==false)
								{
									// The bow animation plays on the first child of the weapon
									// visibility component.
									CombatWeaponVisibility weapon = GetComponentInChildren<CombatWeaponVisibility>();
									if(weapon!=null && weapon.transform.GetChild (0) != null)
									{
										weapon.transform.GetChild (0).animation.Play ("BowAttack");
									}
									else
									{
										Debug.LogError("Couldn't find bow to play animation on");	
									}
									
									// The flag is set even when no bow was found, so the error is
									// logged once per phase rather than on every poll.
									weaponactivation = true;
								}

								if (phasestarttime + impacttiming < Time.time && damageactivation == false)
								{
									// Damage is resolved once per phase. Each target takes its
									// precalculated damage, and then the passives that depend on
									// the result are rolled for it.
									Debug.Log ("About to inflict ranged damage, perhaps");															
									bool anIncap = false;
									for(int x = 0;x<subactorreferences.Count;x++)
									{
										// The aggression message is posted before the damage,
										// target by target in list order.
										PostAggressivePlayerMessage(subactorreferences[x]);
										subactorreferences[x].InflictPrecalculatedDamage();

										//Aim low?
										if (subactorreferences[x].isAlive() == true && subactorreferences[x].amounttoinflict > 0 && hasPassive("Aim Low")){
											// removal records whether the target is already
											// Crippled, which decides whether the move penalty is
											// applied again.
											bool removal = false;
											if (subactorreferences[x].GetStatusEffects("Crippled").Count > 0){
												removal = true;
											}
											// Random.Range with integer bounds returns 1 to 100
											// inclusive, so this roll passes on 10 of 100 values,
											// a 10% chance.
											if (UnityEngine.Random.Range(1,101) <= 10){
												// Cripple only applies on the acting side's own
												// turn: an NPC during the enemy turn, or a player
												// character during the player turn. On the other
												// side's turn, nothing is added.
												if ((isNPC == true && CombatManager.Instance.CurrentTurn == Turn.Enemy) ||
													 (isNPC == false && CombatManager.Instance.CurrentTurn == Turn.Player)){
													 
													 // An existing Crippled is removed and re-added to
													 // restart its 2-turn duration without halving moves
													 // again, so repeated hits do not stack the penalty.
													 if (removal){
													 	subactorreferences[x].RemoveStatusEffects("Crippled");
														subactorreferences[x].AddStatusEffect(new CombatStatusEffect("Crippled", 2, this, 0f));
													 }
													 else{
													 	subactorreferences[x].AddStatusEffect(new CombatStatusEffect("Crippled", 2, this, 0f));
														// A first cripple halves maxMoves and clamps
														// movesRemaining to the new cap: maxMoves 6 and
														// movesRemaining 5 become 3 and 3.
														subactorreferences[x].maxMoves = subactorreferences[x].maxMoves/2;
														subactorreferences[x].movesRemaining = Mathf.Min (subactorreferences[x].maxMoves,subactorreferences[x].movesRemaining);
													}
													// The message is shown only when the roll and the
													// turn check both pass.
													PlayerMessage.Instance.ShowMessage (subactorreferences[x].characterName + _languageHandler.ShowTranslation(" was Crippled because of Aim Low halving the movement next turn", LanguagesSupported.en, false));													 
												}
											}
										}
										
										//Walk Your Shots
										if (subactorreferences[x].isAlive() == true && hasPassive ("Walk Your Shots") == true){
											// Walk Your Shots runs for every surviving target,
											// whatever the damage dealt.
											ApplyWalkYourShots (subactorreferences[x]);
										}										

										// Any target down after its hit marks the attack as having
										// incapacitated someone. In this ranged branch, barricades
										// and cannons count as well.
										if (subactorreferences[x].isAlive() == false)
										{
											anIncap = true;	
										}
									}

									// Blood Thirsty is removed and then re-added rather than
									// stacked. Each incap resets it to a 3-turn effect with amount
									// 1.1, if the passive is held.
									if (anIncap == true)
									{
										hasIncappedEnemy = true;
										RemoveStatusEffects ("Blood Thirsty");
										if (hasPassive ("Blood Thirsty"))
										{
											AddStatusEffect(new CombatStatusEffect ("Blood Thirsty", 3, this, 1.1f));
										}
									}
									
									// Set after the loop, so every target is resolved in the same
									// poll.
									damageactivation = true;
								}
							}
							else //Melee
							{
								if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
								{
									PlayAttackSound();
									soundactivation1 = true;
								}

								// Melee has no weapon animation step: only the sound and the
								// damage are timed.
								if (phasestarttime + impacttiming < Time.time && damageactivation == false)
								{
									bool anIncap = false;
									for(int x = 0;x<subactorreferences.Count;x++)
									{
										PostAggressivePlayerMessage(subactorreferences[x]);
										subactorreferences[x].InflictPrecalculatedDamage();
										
										// The melee path counts an incap only for targets that are
										// neither a barricade nor a cannon.
										if (subactorreferences[x].GetComponent<soBarricade>() == null && subactorreferences[x].GetComponent<soCannon>() == null && subactorreferences[x].isAlive () == false)
										{
											anIncap = true;	
										}
									}

									if (anIncap == true)
									{
										hasIncappedEnemy = true;
										RemoveStatusEffects ("Blood Thirsty");
										if (hasPassive ("Blood Thirsty"))
										{
											AddStatusEffect(new CombatStatusEffect ("Blood Thirsty", 3, this, 1.1f));
										}
									}
									
									damageactivation = true;
								}	
							}
							
							// The server also waits for the movement component to report Skillname
							// "Null". The impact block runs earlier in the same call, so a poll
							// that passes both offsets still applies damage before the phase ends.
							if (phasestarttime + endtiming<Time.time && GetComponent<CombatCharacterMovement>().Skillname == "Null"){
								FinishedPhase ();
							}
						}	
						else
						{
							// The client path does not check inRangedMode, so the sound and the
							// bow animation attempt run for both modes.
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}

							if (phasestarttime + weaponTiming1 < Time.time && weaponactivation ==false)
							{
								CombatWeaponVisibility weapon = GetComponentInChildren<CombatWeaponVisibility>();
								if(weapon!=null && weapon.transform.GetChild (0) != null)
								{
									weapon.transform.GetChild (0).animation.Play ("BowAttack");
								}
								else
								{
									Debug.LogError("Couldn't find bow to play animation on");	
								}
								
								weaponactivation = true;
							}

							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								// Clients only post the message, register a possible incap and
								// play the impact sound for each target; health changes are left
								// to the server.
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									RegisterPossibleIncapClient(subactorreferences[x]);
									PlayPossibleImpactSoundClient(subactorreferences[x]);
								}
								
								damageactivation = true;
							}
							if (phasestarttime + endtiming<Time.time && GetComponent<CombatCharacterMovement>().Skillname == "Null"){
								FinishedPhase ();
							}			
						}
					}
					else
					{
						// With a phasemanager set, the character checks death sounds, cross-fades
						// currentanimation once after animationtiming and ends on endtiming, with
						// no movement check.
						CheckForDeathSounds();	
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}

						if (phasestarttime + endtiming<Time.time){
							FinishedPhase ();
						}
					}
					break;
				// Feint deals no damage. Without a phasemanager, it waits for the timer and an
				// idle movement component; with one, it plays the animation and ends on the timer.
				case "Feint":
					if (phasemanager == null)
					{
						if (phasestarttime + endtiming<Time.time && GetComponent<CombatCharacterMovement>().Skillname == "Null"){
							FinishedPhase ();
						}	
					}
					else
					{
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}

						if (phasestarttime + endtiming<Time.time){
							FinishedPhase ();
						}
					}
					break;
				// The melee attack applies damage, Shaman poison, Relentless and Blood Thirsty on
				// the server. Unlike Acrobatic Strike, it ends on the timer alone.
				case "Melee Attack":
					if (phasemanager == null)
					{
						if(serverMatters)
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								bool anIncap = false;
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);

									// doPoison is decided before damage is inflicted and only for
									// the first target. It needs positive amounttoinflict, a
									// Shaman attacker, and a target that is neither a barricade
									// nor a cannon.
									bool doPoison = false;
									if (x == 0) //Only for the first subactor
									{
										if (subactorreferences[x].amounttoinflict > 0 && characterClass == CharacterClass.Shaman)
										{
											// Comparing the component to false uses Unity's
											// object-to-bool conversion, so each check holds when
											// that component is absent.
											if (subactorreferences[x].GetComponent<soBarricade>() == false && subactorreferences[x].GetComponent<soCannon>() == false)
											{
												doPoison = true;
											}
										}
									}

									// Damage comes after the poison decision and before the incap
									// and poison checks that read its result.
									subactorreferences[x].InflictPrecalculatedDamage();
									
									if (subactorreferences[x].GetComponent<soBarricade>() == null && subactorreferences[x].GetComponent<soCannon>() == null && subactorreferences[x].isAlive () == false)
									{
										anIncap = true;	
									}


									// Poison is added after the damage, only to a target that
									// survived and has no Poison yet, so it never stacks.
									if (doPoison == true)
									{
										if (subactorreferences[x].isAlive () == true)
										{
											if (subactorreferences[x].GetStatusEffects ("Poison").Count <= 0){
												// Constitution gives the target a 50% chance to
												// resist, on rolls 1 to 50 of 100, with a message
												// instead of the effect.
												if (subactorreferences[x].hasPassive ("Constitution") == true && UnityEngine.Random.Range (1,101) <= 50){
													PlayerMessage.Instance.ShowMessage(subactorreferences[x].characterName + _languageHandler.ShowTranslation(" was not Poisoned because of Constitution", LanguagesSupported.en, false));
												}
												else if ((isNPC == true && CombatManager.Instance.CurrentTurn == Turn.Enemy) ||
												    		(isNPC == false && CombatManager.Instance.CurrentTurn == Turn.Player))
											  	 {
													// On the attacker's own turn the poison lasts 9.
													subactorreferences[x].AddStatusEffect(new CombatStatusEffect ("Poison", 9, this, 0f));
												    PlayerMessage.Instance.ShowMessage(subactorreferences[x].characterName + _languageHandler.ShowTranslation(" has been Poisoned", LanguagesSupported.en, false));
												 }
												 else
												 {
												 	// On the other side's turn the poison lasts 10
												 	// instead of 9.
												 	subactorreferences[x].AddStatusEffect(new CombatStatusEffect ("Poison", 10, this, 0f));
													PlayerMessage.Instance.ShowMessage(subactorreferences[x].characterName + _languageHandler.ShowTranslation(" has been Poisoned", LanguagesSupported.en, false));
												 }
											}
										}
									}
								}
								
								Debug.Log (actionsRemaining+" "+hasPassive ("Relentless"));
								// Relentless can trigger only once the attacker has no actions
								// left. A 5% roll, 1 to 5 of 100, shows a chat message and
								// floating text and adds one action back, so 0 becomes 1.
								if (actionsRemaining <= 0 && hasPassive("Relentless") == true && UnityEngine.Random.Range (1,101) <= 5)
								{
									PlayerMessage.Instance.ShowMessage (characterName + _languageHandler.ShowTranslation(" triggered ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("AbilityPassive_RELENTLESS", LanguagesSupported.en, false) + _languageHandler.ShowTranslation(" and regains its Action", LanguagesSupported.en, false));
									
									CombatMessageManager.Instance.AddNewMessage (
										"Relentless",
										string.Empty,															 ///For Health and related icons, these three strings remain empty
										CombatMessageManager.CombatMessageType.Special,
										string.Empty,															 ///Going to assume its possible to word things in a way that don't need numbers															 
										false,																	 ///Not going to be an animation															 
										false,																	 ///Player matters, not important															
										GetFadingMessageStartPosition ());										 ///Position for the message
									actionsRemaining++;																///Gain back an Action (hurrah!)
								}
								
								if (anIncap == true)
								{
									hasIncappedEnemy = true;
									RemoveStatusEffects ("Blood Thirsty");
									if (hasPassive ("Blood Thirsty"))
									{
										AddStatusEffect(new CombatStatusEffect ("Blood Thirsty", 3, this, 1.1f));
									}
								}
								
								damageactivation = true;
							}
							
							// The server ends the melee phase on the timer, after the impact block
							// has run in the same poll.
							if (phasestarttime + endtiming<Time.time){
								FinishedPhase ();
							}
						}
						else
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							

							// The client mirrors the timing with messages, incap registration and
							// impact sounds only.
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									RegisterPossibleIncapClient(subactorreferences[x]);
									PlayPossibleImpactSoundClient(subactorreferences[x]);
								}
								
								damageactivation = true;
							}
							
							if (phasestarttime + endtiming<Time.time){
								FinishedPhase ();
							}
						}
					}
					else
					{
						// Animation-only branch, identical in shape to the other attack phases.
						CheckForDeathSounds();	
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}

						if (phasestarttime + endtiming<Time.time){
							FinishedPhase ();
						}
					}
					break;
				// Five ranged-style phases share one flow. currentphase checks inside add the
				// extras: poison for Poison Sting, and Expose Weakness and Relentless for Ranged
				// Attack.
				case "Ranged Attack":
				case "Aimed Shot":
				case "Quick Shot":
				case "Poison Sting":
				case "Cannon Blast":
					if (phasemanager == null)
					{
						if(serverMatters)
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}

							// All targets are resolved in one poll, with each passive evaluated
							// per target right after that target's damage.
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								Debug.Log ("About to inflict ranged damage, perhaps");																
								bool anIncap = false;
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);

									bool doPoison = false;
									if (x == 0) //Only for the first subactor
									{
										// Poison Sting poisons only the first target and only
										// after positive damage. There is no class check here.
										if (subactorreferences[x].amounttoinflict > 0 && currentphase == "Poison Sting")
										{
											doPoison = true;
										}
									}
									// Damage is applied before Aim Low, Walk Your Shots, the incap
									// check and poison, since each of these reads whether the
									// target is still alive.
									subactorreferences[x].InflictPrecalculatedDamage();
									
									//Aim low?
									if (subactorreferences[x].isAlive() == true && subactorreferences[x].amounttoinflict > 0 && hasPassive("Aim Low")){
										bool removal = false;
										if (subactorreferences[x].GetStatusEffects("Crippled").Count > 0){
											removal = true;
										}
										// Same 10% Aim Low roll and own-turn rule as in Acrobatic
										// Strike.
										if (UnityEngine.Random.Range(1,101) <= 10){
											if ((isNPC == true && CombatManager.Instance.CurrentTurn == Turn.Enemy) ||
											    (isNPC == false && CombatManager.Instance.CurrentTurn == Turn.Player)){
												
												if (removal){
													subactorreferences[x].RemoveStatusEffects("Crippled");
													subactorreferences[x].AddStatusEffect(new CombatStatusEffect("Crippled", 2, this, 0f));
												}
												else{
													subactorreferences[x].AddStatusEffect(new CombatStatusEffect("Crippled", 2, this, 0f));
													subactorreferences[x].maxMoves = subactorreferences[x].maxMoves/2;
													subactorreferences[x].movesRemaining = Mathf.Min (subactorreferences[x].maxMoves,subactorreferences[x].movesRemaining);
												}

												PlayerMessage.Instance.ShowMessage(subactorreferences[x].characterName + _languageHandler.ShowTranslation(" was Crippled because of Aim Low halving the movement next turn", LanguagesSupported.en, false));
											}
										}
									}
									
									//Walk Your Shots
									if (subactorreferences[x].isAlive() == true && hasPassive ("Walk Your Shots") == true){
										ApplyWalkYourShots (subactorreferences[x]);
									}										
									
									// Any target down counts as an incap here, barricades and
									// cannons included.
									if (subactorreferences[x].isAlive() == false)
									{
										anIncap = true;	
									}
									
									if (doPoison == true)
									{
										if (subactorreferences[x].isAlive () == true)
										{
											if (subactorreferences[x].GetStatusEffects ("Poison").Count <= 0)
											{
												if (subactorreferences[x].hasPassive ("Constitution") == true && UnityEngine.Random.Range (1,101) <= 50)
												{
													PlayerMessage.Instance.ShowMessage(subactorreferences[x].characterName + _languageHandler.ShowTranslation(" was not Poisoned because of Constitution", LanguagesSupported.en, false));
												}
												else
												{
													// Ranged poison lasts 9 whatever the turn, with no
													// own-turn check.
													subactorreferences[x].AddStatusEffect(new CombatStatusEffect ("Poison", 9, this, 0f));
													PlayerMessage.Instance.ShowMessage(subactorreferences[x].characterName + _languageHandler.ShowTranslation(" has been Poisoned", LanguagesSupported.en, false));
												}
											}
										}
									}
									
									// A Scholar's plain Ranged Attack exposes each surviving
									// target that is not already exposed. It adds a 2-turn effect
									// carrying 10 and lowers temporaryDefence by 10 at once, for
									// example 25 to 15. The existing-effect check keeps the
									// reduction from stacking.
									if (currentphase =="Ranged Attack" && characterClass == CharacterClass.Scholar && subactorreferences[x].GetStatusEffects ("Expose Weakness").Count == 0 && subactorreferences[x].isAlive() == true)
									{
										subactorreferences[x].AddStatusEffect(new CombatStatusEffect ("Expose Weakness", 2, this, 10f));
										subactorreferences[x].temporaryDefence = subactorreferences[x].temporaryDefence - 10f;
										PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" inflicts Expose Weakness on ", LanguagesSupported.en, false) + subactorreferences[x].characterName + _languageHandler.ShowTranslation(" reducing Defence by ten", LanguagesSupported.en, false));
									}
								}
								
								// Relentless in this flow is limited to Ranged Attack, with the
								// same 5% roll once actions reach zero.
								if (currentphase =="Ranged Attack" && actionsRemaining <= 0 && hasPassive("Relentless") == true && UnityEngine.Random.Range (1,101) <= 5)
								{
									PlayerMessage.Instance.ShowMessage (characterName + _languageHandler.ShowTranslation(" triggered ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("AbilityPassive_RELENTLESS", LanguagesSupported.en, false)  + _languageHandler.ShowTranslation(" and regains its Action", LanguagesSupported.en, false));
									
									CombatMessageManager.Instance.AddNewMessage (
										"Relentless",
										string.Empty,															 ///For Health and related icons, these three strings remain empty
										CombatMessageManager.CombatMessageType.Special,
										string.Empty,															 ///Going to assume its possible to word things in a way that don't need numbers															 
										false,																	 ///Not going to be an animation															 
										false, ///Player matters, not important															
										GetFadingMessageStartPosition ());									 ///Position for the message
									actionsRemaining++;																///Gain back an Action (hurrah!)
								}								

								
								// Blood Thirsty is refreshed to 3 turns at 1.1 when any target
								// went down.
								if (anIncap == true)
								{
									hasIncappedEnemy = true;
									RemoveStatusEffects ("Blood Thirsty");
									if (hasPassive ("Blood Thirsty"))
									{
										AddStatusEffect(new CombatStatusEffect ("Blood Thirsty", 3, this, 1.1f));
									}
								}
								
								damageactivation = true;
								
								// Rifle shots clone every child particle system whose name starts
								// with "Gun Smoke". Each clone is detached from the character so
								// it stays where it was spawned, then played.
								if (rangedAnimationSuffix == "Rifle")
								{
									ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
									
									foreach (ParticleSystem ps in particleSystems)
									{
										if (ps.name.StartsWith ("Gun Smoke")){
											
											GameObject myparticle = (GameObject)Instantiate (ps.gameObject, ps.transform.position, ps.transform.rotation);
											myparticle.transform.parent = null;
											myparticle.GetComponent<ParticleSystem>().Play();
										}
									}									
								}
							}
							
							// Ranged phases end on the timer alone, after the impact block of the
							// same poll.
							if (phasestarttime + endtiming<Time.time){
								Debug.Log ("Start was "+phasestarttime+", end was "+endtiming+" and it's now "+Time.time);
								FinishedPhase ();
							}
						}
						else
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}

							// Clients run the same impact moment with messages and sounds only.
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								Debug.Log ("About to inflict ranged damage, perhaps");															
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									RegisterPossibleIncapClient(subactorreferences[x]);
									PlayPossibleImpactSoundClient(subactorreferences[x]);
								}
								
								damageactivation = true;
								
								// Clients spawn their own gun smoke, so each peer shows the smoke
								// locally.
								if (rangedAnimationSuffix == "Rifle")
								{
									ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
									
									foreach (ParticleSystem ps in particleSystems)
									{
										if (ps.name.StartsWith ("Gun Smoke")){
											
											GameObject myparticle = (GameObject)Instantiate (ps.gameObject, ps.transform.position, ps.transform.rotation);
											myparticle.transform.parent = null;
											myparticle.GetComponent<ParticleSystem>().Play();
										}
									}									
								}
							}
							
							if (phasestarttime + endtiming<Time.time){
								Debug.Log ("Start was "+phasestarttime+", end was "+endtiming+" and it's now "+Time.time);
								FinishedPhase ();
							}
						}
					}
					else
					{
						CheckForDeathSounds();	
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}

						// Animation-only branch ends on the timer without a movement check.
						if (phasestarttime + endtiming<Time.time){
							FinishedPhase ();
						}
					}
					break;
				// Guard only waits for the timer.
				case "Guard":
					//Nothing to do. Handled by stance and action
					if (phasestarttime + endtiming<Time.time){
						FinishedPhase ();
					}
					break;
				// Stun damages every target on the server and then stuns only the first.
				case "Stun":
					if (phasemanager == null)
					{
						if(serverMatters)
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{																
								bool anIncap = false;
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									subactorreferences[x].InflictPrecalculatedDamage();
									
									if (subactorreferences[x].isAlive () == false)
									{
										anIncap = true;	
									}
								}
								
								// This reads subactorreferences[0], so a Stun phase needs at least
								// one sub-actor. The stun is applied only if that target survived
								// the damage.
								if(subactorreferences[0].isAlive () == true)
								{
									// Stun lasts 2, and zeroing attackOfOpportunityRemaining takes
									// away the target's remaining opportunity attacks.
									subactorreferences[0].AddStatusEffect(new CombatStatusEffect ("Stun", 2, this, 0f));
									subactorreferences[0].attackOfOpportunityRemaining = 0;
									
									// Every child particle system on the target whose name starts
									// with ParticlesAbilityStun is played in place, not cloned.
									ParticleSystem[] particleSystems = subactorreferences[0].gameObject.GetComponentsInChildren<ParticleSystem>();
									
									foreach (ParticleSystem ps in particleSystems)
									{
										if (ps.name.StartsWith ("ParticlesAbilityStun")){
											ps.Play();
										}
									}
								}
								
								
								
								if (anIncap == true)
								{
									hasIncappedEnemy = true;
									RemoveStatusEffects ("Blood Thirsty");
									if (hasPassive ("Blood Thirsty"))
									{
										AddStatusEffect(new CombatStatusEffect ("Blood Thirsty", 3, this, 1.1f));
									}
								}
								
								damageactivation = true;
								
								// The message is shown after the flags and Blood Thirsty are
								// settled, naming the first target.
								PlayerMessage.Instance.ShowMessage(characterName + " uses Stun on " + subactorreferences[0].characterName + ".");
							}
							
							if (phasestarttime + endtiming < Time.time){
								Debug.Log ("Start was "+phasestarttime+", end was "+endtiming+" and it's now "+Time.time);
								FinishedPhase ();
							}
						}	
						else
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							
							// Clients register incaps and sounds for every target.
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{																
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									RegisterPossibleIncapClient(subactorreferences[x]);
									PlayPossibleImpactSoundClient(subactorreferences[x]);

									// Clients play the stun particles on every target not marked
									// WasIncapInCombat, rather than on the first target only.
									if (subactorreferences[x].WasIncapInCombat == false)
									{
										ParticleSystem[] particleSystems = subactorreferences[x].gameObject.GetComponentsInChildren<ParticleSystem>();
										
										foreach (ParticleSystem ps in particleSystems)
										{
											if (ps.name.StartsWith ("ParticlesAbilityStun")){
												ps.Play();
											}
										}
									}
								}
								
								damageactivation = true;
							}	
							
							if (phasestarttime + endtiming < Time.time){
								FinishedPhase ();
							}
						}
					}
					else
					{
						// Animation-only branch, same as the other attacks.
						CheckForDeathSounds();	
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}

						if (phasestarttime + endtiming<Time.time){
							FinishedPhase ();
						}
					}
					break;
				// Each poll lerps toward goalforward by 5 × deltaTime, so at 0.02 s per frame it
				// covers about 10% of the remaining turn. That approach never lands exactly, so
				// the rotation snaps to goalforward and the phase ends once it is under 0.3
				// degrees away.
				case "Rotate":
					if (Quaternion.Angle(transform.rotation,goalforward)<0.3f){
						transform.rotation = goalforward;
						FinishedPhase();
					}
					else{
						transform.rotation = Quaternion.Lerp (transform.rotation,goalforward,5f*Time.deltaTime);	
					}
					break;
				// Solo Rotate uses the same turn-and-snap rule.
				case "Solo Rotate":
					if (Quaternion.Angle(transform.rotation,goalforward)<0.3f){
						transform.rotation = goalforward;
						FinishedPhase();
					}
					else{
						transform.rotation = Quaternion.Lerp (transform.rotation,goalforward,5f*Time.deltaTime);	
					}
					break;
				// The weapon is assigned at impacttiming, and the mode flips at endtiming.
				// animationactivation is used here as the one-shot flag for the assignment.
				case "Swap Weapon":
					if(serverMatters)
					{
						if (phasestarttime + impacttiming < Time.time && animationactivation == false)
						{
							// AssignWeapon receives inRangedMode before it is toggled at the end
							// of the phase, so the assignment uses the pre-swap value.
							AssignWeapon(inRangedMode);
							
							animationactivation = true;
							
							Debug.Log (inRangedMode+" and "+GetStatusEffects ("Guard").Count);
							
							// When the pre-swap mode is not ranged, the Flawless Defence bonus is
							// subtracted from temporaryDefence using the first such effect's
							// amount1. The effect is then removed, and so is Guard.
							if (inRangedMode==false)
							{
								//Only need to worry if swapping from ranged to melee
								if (GetStatusEffects ("Flawless Defence").Count > 0)
								{
									// The subtraction comes before the removal because it reads
									// the effect's amount.
									temporaryDefence = temporaryDefence - GetStatusEffects ("Flawless Defence")[0].amount1;
								}
								RemoveStatusEffects ("Flawless Defence");
								
								
								if (GetStatusEffects ("Guard").Count > 0){
									RemoveStatusEffects ("Guard");
									// After Guard is removed, every unit on this character's side
									// re-runs CheckForGuard: NPCs iterate enemyunits, and player
									// characters iterate friendlyunits.
									if (isNPC == true)
									{
										foreach (soStrategyCharacter friend in CombatManager.Instance.enemyunits)
										{
											//This includes self
											friend.CheckForGuard();
											
										}
									}
									else
									{					
										foreach (soStrategyCharacter friend in CombatManager.Instance.friendlyunits)
										{
											//This includes self
											friend.CheckForGuard();
											
										}
									}
								}
							}
						}
						// The mode flips only at endtiming. The idle animation for the new suffix
						// is then cross-faded before the phase closes.
						if (phasestarttime + endtiming < Time.time){
							if (inRangedMode)
							{
								inRangedMode = false;
							}
							else
							{
								inRangedMode = true;
							}
							
							anim.CrossFade ("Idle"+AnimationSuffix());
							
							FinishedPhase();
						}
					}
					else
					{
						// Clients assign the weapon and flip the mode the same way but skip the
						// Flawless Defence and Guard cleanup.
						if (phasestarttime + impacttiming < Time.time && animationactivation == false)
						{
							AssignWeapon(inRangedMode);
							
							animationactivation = true;
						}
						if (phasestarttime + endtiming < Time.time){
							
							Debug.LogError ("Swapping inRangedMode from "+inRangedMode);
							
							if (inRangedMode)
							{
								inRangedMode = false;
							}
							else
							{
								inRangedMode = true;
							}
							
							Debug.LogError ("to "+inRangedMode);
							
							anim.CrossFade ("Idle"+AnimationSuffix());
							
							FinishedPhase();
						}	
					}
					break;
				// Tactical Move only waits for the timer.
				case "Tactical Move":
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}
					break;
				// Revive heals only the first target, so it needs at least one sub-actor.
				case "Revive":
					if (phasemanager == null)
					{
						if(serverMatters)
						{
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								// The chat message shows this character's own amounttoinflict,
								// while the floating text shows the target's focus after healing.
								subactorreferences[0].InflictPrecalculatedHeal();
								
								damageactivation = true;
								PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Revive on ", LanguagesSupported.en, false) + subactorreferences[0].characterName + _languageHandler.ShowTranslation(", who gains ", LanguagesSupported.en, false)+amounttoinflict+_languageHandler.ShowTranslation(" endurance", LanguagesSupported.en, false)+".");
								
								CombatMessageManager.Instance.AddNewMessage (
									currentphase ,												///Useful to use as the type we need to convert. Might not be an animation though													 
									string.Empty,
									CombatMessageManager.CombatMessageType.Heal, ///Based on focus, Endurance
									subactorreferences[0].focus.ToString(),	   ///Turn int to string if needed												 
									false,														///Not going to be an animation												 
									false,  													///Player matters, not important															
									subactorreferences[0].GetFadingMessageStartPosition ());	///Position for the message
							}
							// The server ends the phase on the timer once the heal has been
							// applied.
							if (phasestarttime + endtiming<Time.time){
								Debug.Log ("Start was "+phasestarttime+", end was "+endtiming+" and it's now "+Time.time);
								FinishedPhase ();
							}
						}
						else
						{
							// Clients show the message and floating text but heal nothing. The
							// floating number comes from the target's AmountToInflict.
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								damageactivation = true;
								PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Revive on ", LanguagesSupported.en, false) + subactorreferences[0].characterName + _languageHandler.ShowTranslation(", who gains ", LanguagesSupported.en, false)+amounttoinflict+_languageHandler.ShowTranslation(" endurance", LanguagesSupported.en, false)+".");
								
								CombatMessageManager.Instance.AddNewMessage (
									currentphase ,												///Useful to use as the type we need to convert. Might not be an animation				
									string.Empty,
									CombatMessageManager.CombatMessageType.Heal, ///Based on focus, Endurance
									subactorreferences[0].AmountToInflict.ToString(),	   ///Turn int to string if needed												 
									false,														///Not going to be an animation												 
									false,  													///Player matters, not important															
									subactorreferences[0].GetFadingMessageStartPosition ());	///Position for the message
							}
							if (phasestarttime + endtiming<Time.time){
								Debug.Log ("Start was "+phasestarttime+", end was "+endtiming+" and it's now "+Time.time);
								FinishedPhase ();
							}
						}
					}
					else
					{
						// Animation-only branch, without a death-sound check.
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}

						if (phasestarttime + endtiming < Time.time){
							FinishedPhase ();
						}
					}
					break;
				// Restore has no phasemanager branch, so both server and client paths run for
				// every character in this phase.
				case "Restore":
					if(serverMatters)
					{
						if (phasestarttime + impacttiming < Time.time && damageactivation == false){
							// Healing is measured as the change in focus cast to int: 14 before
							// and 20 after reports 6. A target already at its cap would report 0.
							int preEnd = (int)subactorreferences[0].focus;
							subactorreferences[0].InflictPrecalculatedHeal();
							int postEnd = (int)subactorreferences[0].focus;
							
							int hpGained = postEnd - preEnd;
							
							PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Restore on ", LanguagesSupported.en, false) + subactorreferences[0].characterName + _languageHandler.ShowTranslation(" who gains ", LanguagesSupported.en, false)+ hpGained +_languageHandler.ShowTranslation(" endurance", LanguagesSupported.en, false)+".");
							
							CombatMessageManager.Instance.AddNewMessage (
								currentphase ,												///Useful to use as the type we need to convert. Might not be an animation												 
								string.Empty,
								CombatMessageManager.CombatMessageType.Heal, ///Based on focus, Endurance
								hpGained.ToString(),	   ///Turn int to string if needed												 
								false,														///Not going to be an animation												 
								false,  													///Player matters, not important															
								subactorreferences[0].GetFadingMessageStartPosition ());	///Position for the message
							
							damageactivation = true;
						}
					}
					else
					{
						// Clients report the target's AmountToInflict instead of a measured
						// change.
						if (phasestarttime + impacttiming < Time.time && damageactivation == false)
						{
							
							PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Restore on ", LanguagesSupported.en, false) + subactorreferences[0].characterName + _languageHandler.ShowTranslation(" who gains ", LanguagesSupported.en, false)+ subactorreferences[0].AmountToInflict +_languageHandler.ShowTranslation(" endurance", LanguagesSupported.en, false)+".");
							
							CombatMessageManager.Instance.AddNewMessage (
								currentphase ,												///Useful to use as the type we need to convert. Might not be an animation												 
								string.Empty,
								CombatMessageManager.CombatMessageType.Heal, ///Based on focus, Endurance
								subactorreferences[0].AmountToInflict.ToString(),	   ///Turn int to string if needed												 
								false,														///Not going to be an animation												 
								false,  													///Player matters, not important															
								subactorreferences[0].GetFadingMessageStartPosition ());	///Position for the message
							
							damageactivation = true;
						}
					}
					
					// This end check is shared by the server and client paths.
					if (phasestarttime + endtiming<Time.time){
						FinishedPhase ();
					}
					break;
				// Spike Trap hurts this character itself, on every peer. The animation starts at
				// animationtiming, and the message, floating number and damage come at
				// impacttiming.
				case "Spike Trap":
					CheckForDeathSounds();	
					if (phasestarttime + animationtiming < Time.time && animationactivation == false)
					{
						anim.CrossFade(currentanimation);
						animationactivation = true;
					}

					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The Spike Trap hits ", LanguagesSupported.en, false) + characterName + _languageHandler.ShowTranslation(" for ", LanguagesSupported.en, false)+amounttoinflict+_languageHandler.ShowTranslation(" damage", LanguagesSupported.en, false));
						
						
						CombatMessageManager.Instance.AddNewMessage (
							currentphase ,												///Useful to use as the type we need to convert. Might not be an animation												 
							string.Empty,
							CombatMessageManager.CombatMessageType.Inflict,
							amounttoinflict.ToString(),	   ///Turn int to string if needed												 
							false,														///Not going to be an animation												 
							false,  													///Player matters, not important															
							GetFadingMessageStartPosition ());	///Position for the message

						// Damage is applied after both messages, which read amounttoinflict first.
						InflictPrecalculatedDamage();
						damageactivation = true;
					}
					// From endtiming on, FadeToIdle is called on every poll until the phase ends 2
					// seconds later. With endtiming 1.5, the phase stays open until 3.5 seconds
					// after it started.
					if (phasestarttime + endtiming<Time.time){
						FadeToIdle();
					}
					//Special condition for spike traps, delayed endtiming by 2 seconds
					if (phasestarttime + endtiming+2.0f<Time.time){
						FinishedPhase ();
					}
					break;
				// Poison Update is a damage tick on this character: the server applies it and
				// counts the effect down, while clients only show it.
				case "Poison Update":
					if(serverMatters)
					{
						CheckForDeathSounds();	
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}

						
						if (phasestarttime + impacttiming < Time.time && damageactivation == false)
						{
							string message = characterName + _languageHandler.ShowTranslation(" takes ", LanguagesSupported.en, false) + amounttoinflict + _languageHandler.ShowTranslation(" damage from Poison.", LanguagesSupported.en, false);
							
							PlayerMessage.Instance.ShowMessage(message);
							
							CombatMessageManager.Instance.AddNewMessage (
								currentphase ,
								string.Empty,
								CombatMessageManager.CombatMessageType.Inflict,
								amounttoinflict.ToString(),
								false,
								false,                                                      
								GetFadingMessageStartPosition ());
							
							// Damage is applied before the poison ticks, so a character that dies
							// skips the tick.
							InflictPrecalculatedDamage();									
							
							if (isAlive()){
								// Reads the first Poison effect, so this phase expects one to
								// exist. A duration of 1 removes the effect; otherwise it drops by
								// one, for example 9 to 8.
								CombatStatusEffect poisonMessage = GetStatusEffects ("Poison")[0];								
								if (poisonMessage.duration == 1){
									RemoveStatusEffects ("Poison");
								}
								else{
									UpdateDurationOnStatusEffect(poisonMessage ,-1);
								}
							}
							damageactivation = true;
						}
						if (phasestarttime + endtiming < Time.time){
							Debug.Log ("With "+phasestarttime+" and "+endtiming+" against Time "+Time.time+", we end the PoisonUpdate");
							FinishedPhase ();
						}
					}
					else
					{
						CheckForDeathSounds();	
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}
						if (phasestarttime + impacttiming < Time.time && damageactivation == false)
						{
							// Clients treat this character as its own target for incap
							// registration and the impact sound. They show the floating number but
							// not the chat message.
							RegisterPossibleIncapClient(this);
							PlayPossibleImpactSoundClient(this);

							CombatMessageManager.Instance.AddNewMessage (
								currentphase ,
								string.Empty,
								CombatMessageManager.CombatMessageType.Inflict,
								amounttoinflict.ToString(),
								false,
								false,                                                      
								GetFadingMessageStartPosition ());
							
							damageactivation = true;
						}
						if (phasestarttime + endtiming < Time.time){
							FinishedPhase ();
						}			
					}
					break;
				// Interrupt ends on the first poll, with no timer.
				case "Interrupt":
					//Phase handled by effects on character (serverside)
					FinishedPhase();
					break;
				// The following server-handled phases only wait for endtiming.
				case "Logistics":
					//Phase handled server side. No visuals
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;
				case "Distraction":
					//Phase handled server side. No visuals
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;
				case "Spot Traps":
					//Phase handled server side. No visuals
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;
				case "Taunt":
					//Phase handled server side. No visuals
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;
				// Terrify uses animationactivation as its one-shot flag at impacttiming, on every
				// peer. Each child system named with the ParticlesAbilityTerrify prefix is cloned,
				// detached and played.
				case "Terrify":
					if (phasestarttime + impacttiming < Time.time && animationactivation == false){
						ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
				
						foreach (ParticleSystem ps in particleSystems)
						{
							if (ps.name.StartsWith ("ParticlesAbilityTerrify")){
								GameObject myparticle = (GameObject)Instantiate (ps.gameObject, ps.transform.position, ps.transform.rotation);
								myparticle.transform.parent = null;
								myparticle.GetComponent<ParticleSystem>().Play();
							}
						}
						animationactivation = true;
					}
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}
					break;
				case "Sneak":
					//Phase handled server side, visuals done on entering
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;
				// Swipe follows the plain attack flow. The server damages all targets and
				// refreshes Blood Thirsty on an incap, which counts barricades and cannons, with
				// no other passives rolled.
				case "Swipe":
					if (phasemanager == null)
					{
						if(serverMatters)
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								bool anIncap = false;
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									subactorreferences[x].InflictPrecalculatedDamage();
									
									if (subactorreferences[x].isAlive () == false)
									{
										anIncap = true;	
									}
								}
								
								if (anIncap == true)
								{
									hasIncappedEnemy = true;
									RemoveStatusEffects ("Blood Thirsty");
									if (hasPassive ("Blood Thirsty"))
									{
										AddStatusEffect(new CombatStatusEffect ("Blood Thirsty", 3, this, 1.1f));
									}
								}
								
								damageactivation = true;
							}
							
							if (phasestarttime + endtiming<Time.time){
								FinishedPhase ();
							}
						}
						else
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							
							// Clients handle Swipe's impact with messages, incap registration and
							// sounds.
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									RegisterPossibleIncapClient(subactorreferences[x]);
									PlayPossibleImpactSoundClient(subactorreferences[x]);
								}
								
								damageactivation = true;
							}
							
							if (phasestarttime + endtiming<Time.time){
								FinishedPhase ();
							}
						}
					}
					else
					{
						CheckForDeathSounds();	
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}

						if (phasestarttime + endtiming<Time.time){
							FinishedPhase ();
						}
					}
					break;
				// Cure heals and cleanses the first target, so it needs at least one sub-actor.
				case "Cure":
					if (phasemanager == null)
					{
						if(serverMatters)
						{
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								int preEnd = (int)subactorreferences[0].focus;
								subactorreferences[0].InflictPrecalculatedHeal();
								// Debuffs are removed between the heal and the second focus read,
								// so hpGained reflects focus after both steps.
								subactorreferences[0].RemoveCureableDebuffs();
								int postEnd = (int)subactorreferences[0].focus;
								
								int hpGained = postEnd - preEnd;
								
								PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Cure on ", LanguagesSupported.en, false) + subactorreferences[0].characterName + _languageHandler.ShowTranslation(" who gains ", LanguagesSupported.en, false)+ hpGained +_languageHandler.ShowTranslation(" endurance", LanguagesSupported.en, false)+".");
								
								CombatMessageManager.Instance.AddNewMessage (
									currentphase ,												///Useful to use as the type we need to convert. Might not be an animation												 
									string.Empty,
									CombatMessageManager.CombatMessageType.Heal, ///Based on focus, Endurance
									hpGained.ToString(),	   ///Turn int to string if needed												 
									false,														///Not going to be an animation												 
									false,  													///Player matters, not important															
									subactorreferences[0].GetFadingMessageStartPosition ());	///Position for the message
								
								damageactivation = true;
							}
							
							if (phasestarttime + endtiming<Time.time){
								FinishedPhase ();
							}
						}
						else
						{
							// Clients report the target's AmountToInflict and change no state.
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Cure on ", LanguagesSupported.en, false) + subactorreferences[0].characterName + _languageHandler.ShowTranslation(" who gains ", LanguagesSupported.en, false)+ subactorreferences[0].AmountToInflict +_languageHandler.ShowTranslation(" endurance", LanguagesSupported.en, false)+".");
								
								CombatMessageManager.Instance.AddNewMessage (
									currentphase ,												///Useful to use as the type we need to convert. Might not be an animation												 
									string.Empty,
									CombatMessageManager.CombatMessageType.Heal, ///Based on focus, Endurance
									subactorreferences[0].AmountToInflict.ToString(),	   ///Turn int to string if needed												 
									false,														///Not going to be an animation												 
									false,  													///Player matters, not important															
									subactorreferences[0].GetFadingMessageStartPosition ());	///Position for the message
								
								damageactivation = true;
							}
							
							if (phasestarttime + endtiming<Time.time){
								FinishedPhase ();
							}
						}
					}
					else
					{
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}

						if (phasestarttime + endtiming < Time.time){
							FinishedPhase ();
						}
					}
					break;
				// These phases are resolved elsewhere and only wait for endtiming here.
				case "Flawless Defence":
					//Phase handled server side, visuals and sound done on entering
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;
				case "Anticipate Opening":
					//Phase handled server side. No visuals
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;
				case "Curse":
					//Phase handled server side, visuals done on entering
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;
				// Deft Strike uses the same flow as Swipe.
				case "Deft Strike":
					if (phasemanager == null)
					{
						if(serverMatters)
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								bool anIncap = false;
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									subactorreferences[x].InflictPrecalculatedDamage();
									
									if (subactorreferences[x].isAlive () == false)
									{
										anIncap = true;	
									}
								}
								
								if (anIncap == true)
								{
									hasIncappedEnemy = true;
									RemoveStatusEffects ("Blood Thirsty");
									if (hasPassive ("Blood Thirsty"))
									{
										AddStatusEffect(new CombatStatusEffect ("Blood Thirsty", 3, this, 1.1f));
									}
								}
								
								damageactivation = true;
							}
							
							if (phasestarttime + endtiming<Time.time){
								FinishedPhase ();
							}
						}
						else
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									RegisterPossibleIncapClient(subactorreferences[x]);
									PlayPossibleImpactSoundClient(subactorreferences[x]);
								}
								
								damageactivation = true;
							}
							
							if (phasestarttime + endtiming<Time.time){
								FinishedPhase ();
							}
						}
					}
					else
					{
						CheckForDeathSounds();	
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}

						if (phasestarttime + endtiming<Time.time){
							FinishedPhase ();
						}
					}
					break;
				// Charge uses the same flow as Swipe, run after any charge movement phase.
				case "Charge":
					if (phasemanager == null)
					{
						if(serverMatters)
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								bool anIncap = false;
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									subactorreferences[x].InflictPrecalculatedDamage();
									
									if (subactorreferences[x].isAlive () == false)
									{
										anIncap = true;	
									}
								}
								
								if (anIncap == true)
								{
									hasIncappedEnemy = true;
									RemoveStatusEffects ("Blood Thirsty");
									if (hasPassive ("Blood Thirsty"))
									{
										AddStatusEffect(new CombatStatusEffect ("Blood Thirsty", 3, this, 1.1f));
									}
								}
								
								damageactivation = true;
							}
							
							if (phasestarttime + endtiming<Time.time){
								FinishedPhase ();
							}
						}
						else
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									RegisterPossibleIncapClient(subactorreferences[x]);
									PlayPossibleImpactSoundClient(subactorreferences[x]);
								}
								
								damageactivation = true;
							}
							
							if (phasestarttime + endtiming<Time.time){
								FinishedPhase ();
							}
						}
					}
					else
					{
						CheckForDeathSounds();	
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}

						if (phasestarttime + endtiming<Time.time){
							FinishedPhase ();
						}
					}
					break;
				// The smoke is spawned on every peer at impacttiming, at the centre of the first
				// target destination, with duration 6 and the isNPC side flag. The ability sound
				// is attached to the spawned object.
				case "Smoke Bomb":
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						GameObject smoke = CombatSpawnManager.Instance.SpawnItem(
							ItemSpawnType.SmokeBomb,													///Type
							targetDestination[0].GetCenterTerrainPosition(),							///Position
							Quaternion.identity,														///Rotation
							6,										/// 3 rounds long duration so that it still exists in the next round
							isNPC);																		///Enemy parameter, useful for when client-side matters		
						
						PlayAbilitySound (currentphase, smoke.transform);						
						
						damageactivation = true;
					}
					//Phase handled server side, visuals and done by explosion instantiated. For clients, just passive really.
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;
				case "Coordinate Attack":
					//Phase handled server side, visuals and sound done on entering
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;
				// Rebuke damages every target and then sends surviving targets that are in the
				// Rebuke Move phase along their own path.
				case "Rebuke":
					if (phasemanager == null)
					{
						if(serverMatters)
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{																
								bool anIncap = false;																
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									subactorreferences[x].InflictPrecalculatedDamage();
									
									if (subactorreferences[x].isAlive () == false)
									{
										anIncap = true;	
									}
									
									//If they survived, make them move out of the way
									if (subactorreferences[x].Currentphase == "Rebuke Move")
									{
										// A target whose own phase is already Rebuke Move is sent
										// by its movement component to its own first
										// targetDestination. Targets in other phases do not move.
										subactorreferences[x].GetComponent<CombatCharacterMovement>().SetDestination(subactorreferences[x].GetComponent<soStrategyCharacterMulti>().targetDestination[0],"Rebuke Move");
									}
								}								
								
								if (anIncap == true)
								{
									hasIncappedEnemy = true;
									RemoveStatusEffects ("Blood Thirsty");
									if (hasPassive ("Blood Thirsty"))
									{
										AddStatusEffect(new CombatStatusEffect ("Blood Thirsty", 3, this, 1.1f));
									}
								}
								
								damageactivation = true;
							}		

														
							if (phasestarttime + endtiming < Time.time){
								FinishedPhase ();
							}
						}
						else
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{																
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									RegisterPossibleIncapClient(subactorreferences[x]);
									PlayPossibleImpactSoundClient(subactorreferences[x]);
									//If they survived, make them move out of the way
									if (subactorreferences[x].Currentphase == "Rebuke Move")
									{
										// Clients start the same push-back move locally, so each
										// peer animates it.
										subactorreferences[x].GetComponent<CombatCharacterMovement>().SetDestination(subactorreferences[x].GetComponent<soStrategyCharacterMulti>().targetDestination[0],"Rebuke Move");
									}
								}	
								
								damageactivation = true;
							}	
							
							if (phasestarttime + endtiming < Time.time){
								FinishedPhase ();
							}
						}
					}
					else
					{
						CheckForDeathSounds();	
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}

						if (phasestarttime + endtiming < Time.time){
							FinishedPhase ();
						}
					}
					break;
				// Rebuke Move plays the animation once and waits for movement to finish.
				case "Rebuke Move":
					//Full phase handled serverside, nothing to do but play an animation
					if (phasestarttime + animationtiming < Time.time && animationactivation == false)
					{
						anim.CrossFade(currentanimation);
						animationactivation = true;
					}

					// Ends only after the timer and once the movement component reports Skillname
					// "Null", so the push-back completes first.
					if (phasestarttime + endtiming<Time.time && GetComponent<CombatCharacterMovement>().Skillname == "Null"){
						Debug.LogError ("STOP!");
						FinishedPhase ();
					}	
					break;
				// Throwing Knife uses the same flow as Swipe.
				case "Throwing Knife":
					if (phasemanager == null)
					{
						if(serverMatters)
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}
							
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								bool anIncap = false;
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									subactorreferences[x].InflictPrecalculatedDamage();
									
									if (subactorreferences[x].isAlive () == false)
									{
										anIncap = true;	
									}
								}
								
								if (anIncap == true)
								{
									hasIncappedEnemy = true;
									RemoveStatusEffects ("Blood Thirsty");
									if (hasPassive ("Blood Thirsty"))
									{
										AddStatusEffect(new CombatStatusEffect ("Blood Thirsty", 3, this, 1.1f));
									}
								}
								
								damageactivation = true;
							}
							
							if (phasestarttime + endtiming<Time.time){
								Debug.Log ("Start was "+phasestarttime+", end was "+endtiming+" and it's now "+Time.time);
								FinishedPhase ();
							}
						}
						else
						{
							if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
							{
								PlayAttackSound();
								soundactivation1 = true;
							}

							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									PostAggressivePlayerMessage(subactorreferences[x]);
									RegisterPossibleIncapClient(subactorreferences[x]);
									PlayPossibleImpactSoundClient(subactorreferences[x]);
								}
								
								damageactivation = true;															
							}
							
							if (phasestarttime + endtiming<Time.time){
								FinishedPhase ();
							}
						}
					}
					else
					{
						CheckForDeathSounds();	
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}
						
						if (phasestarttime + endtiming<Time.time){
							Debug.Log ("Start was "+phasestarttime+", end was "+endtiming+" and it's now "+Time.time);
							Debug.Log ("Character is "+characterName);
							FinishedPhase ();
						}
					}
					break;
				// Hailstorm spawns its visuals on every peer before the server and client split.
				// Damage waits for impacttiming.
				case "Hailstorm":
					if (phasemanager == null)
					{
						if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
						{
							PlayAttackSound();
							soundactivation1 = true;
						}
					
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							
							// One falling-projectile effect is spawned 15 units above the centre
							// of each target destination, rotated 90 degrees about X so its
							// forward axis points down. Darts are used for a blowpipe and arrows
							// otherwise, and the sound plays only for the first.
							for (int x = 0;x<targetDestination.Count;x++){
								if (rangedWeapon.type == WeaponType.Blowpipe){
									
									UnityEngine.GameObject hailstorm = CombatSpawnManager.Instance.SpawnParticleSystem (
										ParticleSpawnType.HailstormDarts, 
										targetDestination[x].GetCenterTerrainPosition()+(Vector3.up*15),
										Quaternion.Euler(90,0,0),
										null);
									
									if (x == 0){
										PlayAbilitySound (currentphase + AnimationSuffix(), hailstorm.transform);				
									}
								}
								else{
									UnityEngine.GameObject hailstorm = CombatSpawnManager.Instance.SpawnParticleSystem (
										ParticleSpawnType.HailstormArrows, 
										targetDestination[x].GetCenterTerrainPosition()+(Vector3.up*15),
										Quaternion.Euler(90,0,0),
										null);
									
									if (x == 0){
										PlayAbilitySound (currentphase + AnimationSuffix(), hailstorm.transform);						
									}
								}
							}
							
							animationactivation = true;
						}
						
						// Damage and messages split by server as elsewhere, but each target's
						// focus display is made visible first so the change is shown.
						if(serverMatters)
						{
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{																
								bool anIncap = false;
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									subactorreferences[x].GetComponentInChildren<CombatFocusDisplay>().Render = true;	
									
									PostAggressivePlayerMessage(subactorreferences[x]);
									subactorreferences[x].InflictPrecalculatedDamage();
									
									if (subactorreferences[x].isAlive () == false)
									{
										anIncap = true;	
									}								
								}								
								
								if (anIncap == true)
								{
									hasIncappedEnemy = true;
									RemoveStatusEffects ("Blood Thirsty");
									if (hasPassive ("Blood Thirsty"))
									{
										AddStatusEffect(new CombatStatusEffect ("Blood Thirsty", 3, this, 1.1f));
									}
								}
								
								damageactivation = true;
							}
						}
						else
						{
							if (phasestarttime + impacttiming < Time.time && damageactivation == false)
							{
								for(int x = 0;x<subactorreferences.Count;x++)
								{
									subactorreferences[x].GetComponentInChildren<CombatFocusDisplay>().Render = true;
									
									PostAggressivePlayerMessage(subactorreferences[x]);
									RegisterPossibleIncapClient(subactorreferences[x]);
									PlayPossibleImpactSoundClient(subactorreferences[x]);
								}
								
								damageactivation = true;															
							}
						}
						
						// The server and client paths share this end check.
						if (phasestarttime + endtiming < Time.time){
							Debug.Log ("Start was "+phasestarttime+", end was "+endtiming+" and it's now "+Time.time);
							FinishedPhase ();
						}
					}
					else
					{
						CheckForDeathSounds();	
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}
						
						if (phasestarttime + endtiming < Time.time){
							Debug.Log ("Start was "+phasestarttime+", end was "+endtiming+" and it's now "+Time.time);
							Debug.Log ("Character is "+characterName);
							FinishedPhase ();
						}
					}
					break;
				// Rally Initiate only waits for the timer.
				case "Rally Initiate":
					//Phase handled server side, visuals and sound done on entering
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;
				// Rally ends on the first poll.
				case "Rally":
					//Phase handled server side, visuals and sound done on entering
					//Also registers aggression
					FinishedPhase ();
					break;
				// Like the other movement phases, only the looping sound plays, and the phase is
				// not ended here.
				case "Rally Move":
					//Full phase handled serverside, no need to do any active visuals or sound
					PlayLoopingMovementSound();
					break;
				// Burning Update runs on every peer without a server split. It applies damage and
				// ticks the first Burning effect the same way Poison Update does.
				case "Burning Update":
					CheckForDeathSounds();	
					if (phasestarttime + animationtiming < Time.time && animationactivation == false)
					{
						// The queued crossfade with PlayNow and a 0.4 s fade starts
						// currentanimation immediately.
						anim.CrossFadeQueued(currentanimation, 0.4f, QueueMode.PlayNow);
						animationactivation = true;
					}
					
					
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						string message = characterName + _languageHandler.ShowTranslation(" takes ", LanguagesSupported.en, false) + amounttoinflict + _languageHandler.ShowTranslation(" damage from Burning.", LanguagesSupported.en, false);
						
						CombatMessageManager.Instance.AddNewMessage (
							currentphase ,
							string.Empty,
							CombatMessageManager.CombatMessageType.Inflict,
							amounttoinflict.ToString(),
							false,
							false,                                                      
							GetFadingMessageStartPosition ());
						
						PlayerMessage.Instance.ShowMessage(message);
						
						// Damage is applied after the floating text and the message, which read
						// amounttoinflict.
						InflictPrecalculatedDamage();									
						
						if (isAlive()){
							// Expects a Burning effect. Duration 1 removes it; otherwise it drops
							// by one.
							CombatStatusEffect burningMessage = GetStatusEffects ("Burning")[0];								
							if (burningMessage.duration == 1){
								RemoveStatusEffects ("Burning");
							}
							else{
								UpdateDurationOnStatusEffect(burningMessage ,-1);
							}
						}
						damageactivation = true;
					}
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;
				// Amulet plays its animation once and ends on the timer.
				case "Amulet":
					//Will play an animation but otherwise fully handled serverside
					if (phasestarttime + animationtiming < Time.time && animationactivation == false)
					{
						anim.CrossFade(currentanimation);
						animationactivation = true;
						//Make the focus display visible for the significant effect it shows
						GetComponentInChildren<CombatFocusDisplay>().Render = true;	
					}
					
					if (phasestarttime + endtiming < Time.time){
						FinishedPhase ();
					}			
					break;		
				case "Victory Cheer":
					
					
					if (phasestarttime + animationtiming < Time.time && animationactivation == false){
						// currentanimation is switched to the idle clip so that later speed
						// lookups use that clip.
						currentanimation = "VictoryCheerIdle"+AnimationSuffix ();
						
						anim.CrossFade("VictoryCheerBegin"+AnimationSuffix (),0.0f);
						// The begin clip plays at once, and the idle clip is queued to start after
						// others complete. Speed is copied from anim[currentanimation] onto the
						// queued state this call returns, and the phase is not ended here.
						AnimationState vcIdle = anim.CrossFadeQueued (currentanimation, 0.0f, QueueMode.CompleteOthers);
						vcIdle.speed = anim[currentanimation].speed;
						
						animationactivation = true;
					}
					break;		
				// Any phase name without a case only logs a warning; the phase stays open.
				default:
					Debug.LogWarning ("No case for "+currentphase+" in update");
					break;
			}
		}
	}
}
