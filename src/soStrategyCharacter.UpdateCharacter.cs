/*
 * Steps one combat character through its current action phase, one call at a time. The method
 * switches on the currentphase string. For most phases it compares Time.time with phasestarttime
 * plus per-phase offsets (soundTiming1, weaponTiming1, animationtiming, impacttiming, endtiming)
 * to fire a sound, an animation and an impact step, and a flag such as damageactivation keeps each
 * step to a single run. When phasemanager is null, the character applies precalculated damage or
 * healing to each entry of subactorreferences and then resolves passives and status effects; when
 * it is set, the character only plays currentanimation and checks death sounds. Trap, poison and
 * burning phases apply amounttoinflict to this character itself, and phases end through
 * FinishedPhase. This method only ever sets the activation flags to true and never assigns the
 * timings or targets, so those must be prepared before a phase begins.
 */
using UnityEngine;

public partial class soStrategyCharacter : GameProp
{
	/// <summary>
	/// The method has to be called repeatedly, such as once per frame. Every timed step compares
	/// Time.time against phasestarttime plus an offset and fires on the first call after that
	/// moment, and the rotation phases advance by Time.deltaTime. A single call never runs a whole
	/// phase.
	/// </summary>
	protected virtual void UpdateCharacter()
	{
		// The LanguageHandler is looked up once, on the object named "OptionsMenu", and cached in
		// the field for later calls. GameObject.Find returns null when no active object has that
		// name, and the chained GetComponent call then cannot run.
		if (_languageHandler == null)
		{
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}
		
		// While waitingforsubactors is true, FinishedPhase is called again on every update and the
		// phase switch is skipped entirely for that call.
		if (waitingforsubactors == true)
		{
			FinishedPhase();
		}
		else
		{
		// "Null" is the string that means no phase is active. With it, the method does nothing
		// beyond the handler lookup.
		if (currentphase != "Null")
		{
			
			// Case labels must match the phase string exactly. A phase name with no case falls
			// through without effect, so this method never finishes that phase.
			switch(currentphase)
			{
			// Plain and charge moves only keep the looping movement sound going. This method never
			// calls FinishedPhase for them.
			case "Move":
			case "Charge Move":
				PlayLoopingMovementSound();
				break;
			case "Acrobatic Move":
				
				// Both conditions must hold: endtiming has passed, and the CombatCharacterMovement
				// component reports "Null" as its Skillname. If the movement is still running
				// after endtiming, the phase waits for it.
				if (phasestarttime + endtiming < Time.time && GetComponent<CombatCharacterMovement>().Skillname == "Null")
					{
						FinishedPhase();
					}
				
				break;
			case "Acrobatic Strike":
				// A null phasemanager selects the branch that deals the impact to
				// subactorreferences. The else branch further down only plays this character's own
				// animation.
				if (phasemanager == null)
				{
					if (inRangedMode == true)
					{
						// Each timed step works the same way. For example, with phasestarttime
						// 10.0 and soundTiming1 0.3, the sound plays on the first call after time
						// 10.3, and soundactivation1 stops it from playing again on later calls.
						if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
						{
							PlayAttackSound();
							soundactivation1 = true;
						}
						if (phasestarttime + weaponTiming1 < Time.time && weaponactivation == false)
						{
							// The bow animation plays on the first child transform of the
							// CombatWeaponVisibility component found in the children.
							CombatWeaponVisibility wcombat = GetComponentInChildren<CombatWeaponVisibility>();
							if (wcombat != null && wcombat.transform.GetChild(0) != null)
							{
								wcombat.transform.GetChild(0).animation.Play("BowAttack");
							}
							else
							{
								Debug.LogError("Couldn't find bow to play animation on");
							}
							
							// weaponactivation is set whether or not the bow was found, so a
							// missing bow is logged once and not on every later call.
							weaponactivation = true;
						}
						if (phasestarttime + impacttiming < Time.time && damageactivation == false)
						{
							Debug.Log("About to inflict ranged damage, perhaps");
							// anIncap records whether any target was left not alive after this
							// impact. It drives the Blood Thirsty handling after the loop.
							bool anIncap = false;
							for (int i = 0; i < subactorreferences.Count; i++)
							{
								// The message for each target is posted before its precalculated
								// damage is applied.
								PostAggressivePlayerMessage(subactorreferences[i]);
								subactorreferences[i].InflictPrecalculatedDamage();
								// Aim Low checks the target's amounttoinflict and needs
								// the target to survive the hit.
								if (subactorreferences[i].isAlive() == true && subactorreferences[i].amounttoinflict > 0 && hasPassive("Aim Low") == true)
								{
									bool cripplePresent = false;
									// The existing Crippled state is read before the roll, because
									// the two outcomes below differ in whether movement is halved
									// again.
									if (subactorreferences[i].GetStatusEffects("Crippled").Count > 0)
									{
										cripplePresent = true;
									}
									// Random.Range with integer arguments excludes the upper
									// bound, so this draws 1 to 100 and the test passes on 10 of
									// the 100 values, a 10 percent chance.
									if (Random.Range(1,101) <= 10)
									{
									
										// The cripple is only applied when the current turn
										// belongs to this character's side: an NPC on the Enemy
										// turn, or a non-NPC on the Player turn. A hit made during
										// the other side's turn never cripples.
										if ((isNPC == true && CombatManager.Instance.CurrentTurn == Turn.Enemy) || (isNPC == false && CombatManager.Instance.CurrentTurn == Turn.Player))
										{
											// An already crippled target only has the effect
											// replaced with a fresh two-turn one. Its moves are
											// not halved again, so repeated procs do not compound.
											if (cripplePresent == true)
											{
												subactorreferences[i].RemoveStatusEffects("Crippled");
												subactorreferences[i].AddStatusEffect(new CombatStatusEffect("Crippled", 2, this, 0f));
											}
											else
											{
												subactorreferences[i].AddStatusEffect(new CombatStatusEffect("Crippled", 2, this, 0f));
												// Integer division rounds down. For example,
												// maxMoves 5 becomes 2, and movesRemaining 4 is then
												// clamped by the next line to 2.
												subactorreferences[i].maxMoves = subactorreferences[i].maxMoves/2;
												subactorreferences[i].movesRemaining = Mathf.Min(subactorreferences[i].maxMoves, subactorreferences[i].movesRemaining);	
											}
											
											PlayerMessage.Instance.ShowMessage(subactorreferences[i].characterName + _languageHandler.ShowTranslation(" was Crippled because of Aim Low halving the movement next turn", LanguagesSupported.en, false));
										}
										
									
									}
								}
								// Walk Your Shots is applied only to targets that survived the
								// hit.
								if (subactorreferences[i].isAlive() == true && hasPassive("Walk Your Shots") == true)
								{								
									ApplyWalkYourShots(subactorreferences[i]);
								}
								// Liveness is read after all per-target effects, so a target
								// downed by this hit always counts toward anIncap.
								if (subactorreferences[i].isAlive() == false)
								{
									anIncap = true;
								}
							}
							
							// On any incapacitation, the existing Blood Thirsty effect is removed
							// even if this character lacks the passive. When the passive is
							// present, a new three-turn effect with amount 1.1 replaces it, so the
							// effect is refreshed rather than stacked.
							if (anIncap == true)
							{
								hasIncappedEnemy = true;
								RemoveStatusEffects("Blood Thirsty");
								if (hasPassive("Blood Thirsty") == true)
								{
									AddStatusEffect(new CombatStatusEffect("Blood Thirsty", 3, this, 1.1f));
								}
							}
							// This flag closes the impact step, so the damage loop runs once per
							// phase.
							damageactivation = true;
						}
					}
					else
					{
			
						// In the melee branch of Acrobatic Strike there is no weapon animation
						// step, only the sound and the impact.
						if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
						{
							PlayAttackSound();
							soundactivation1 = true;
						}
						if (phasestarttime + impacttiming < Time.time && damageactivation == false)
						{
							bool anIncap = false;
							for (int i = 0; i < subactorreferences.Count; i++)
							{
								PostAggressivePlayerMessage(subactorreferences[i]);
								
								subactorreferences[i].InflictPrecalculatedDamage();
								// Here barricades and cannons never count as incapacitated
								// enemies, so destroying one does not trigger Blood Thirsty. The
								// ranged branch above has no such exclusion.
								if (subactorreferences[i].GetComponent<soBarricade>() == null && subactorreferences[i].GetComponent<soCannon>() == null && subactorreferences[i].isAlive() == false)
								{
									anIncap = true;
								}
							}
							if (anIncap == true)
							{
								hasIncappedEnemy = true;
								RemoveStatusEffects("Blood Thirsty");
								if (hasPassive("Blood Thirsty") == true)
								{
									AddStatusEffect(new CombatStatusEffect("Blood Thirsty", 3, this, 1.1f));
									
								}
							}
							damageactivation = true;
						}
					}
					// As with Acrobatic Move, the strike phase waits for the movement component to
					// report no active skill before finishing.
					if (phasestarttime + endtiming < Time.time && GetComponent<CombatCharacterMovement>().Skillname == "Null")
					{
						FinishedPhase();
						
					}
				}
				else
				{
					// In this branch the character only reacts: it checks death sounds on every
					// call, crossfades to currentanimation once at animationtiming, and finishes
					// at endtiming.
					CheckForDeathSounds();
					if (phasestarttime + animationtiming < Time.time && animationactivation == false)
					{
						anim.CrossFade(currentanimation);
						animationactivation = true;
					}
					
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}
				}
				break;
			
			// Feint deals no damage. The acting side waits for both endtiming and an idle movement
			// component, while the reacting side just plays its animation.
			case "Feint":
				if (phasemanager == null)
				{
					// The acting side of Feint, like the acrobatic phases, finishes only once the
					// movement component reports "Null" as its Skillname.
					if (phasestarttime + endtiming < Time.time && GetComponent<CombatCharacterMovement>().Skillname == "Null")
					{
						FinishedPhase();
					}
				}
				else
				{
					if (phasestarttime + animationtiming < Time.time && animationactivation == false)
					{
						anim.CrossFade(currentanimation);
						animationactivation = true;
					}
					
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}
				}
				break;
			// Melee Attack follows the common impact pattern and adds two things: a Shaman poison
			// on the first target and a Relentless chance to regain an action.
			case "Melee Attack":
				if (phasemanager == null)
				{
					if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
					{
						PlayAttackSound();
						soundactivation1 = true;
					}
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						bool anIncap = false;
						for (int i = 0; i < subactorreferences.Count; i++)
						{
							PostAggressivePlayerMessage(subactorreferences[i]);
							// Whether to poison is decided before the damage call, using the first
							// target's amounttoinflict at that moment. Only index 0 can qualify,
							// only for a Shaman attacker, and never for a barricade or cannon.
							bool secondaryinflict = false;
							if (i == 0 && subactorreferences[i].amounttoinflict > 0 && characterClass == CharacterClass.Shaman)
							{
								if (subactorreferences[i].GetComponent<soBarricade>() == null && subactorreferences[i].GetComponent<soCannon>() == null)
								{
								secondaryinflict = true;
								}
							}
							subactorreferences[i].InflictPrecalculatedDamage();
							if (subactorreferences[i].GetComponent<soBarricade>() == null && subactorreferences[i].GetComponent<soCannon>() == null && subactorreferences[i].isAlive() == false)
							{
								anIncap = true;
							}
							if (secondaryinflict == true)
							{
							// Poison is only attempted on a target that survived and has no Poison
							// effect already, so it never stacks.
							if (subactorreferences[i].isAlive() == true && subactorreferences[i].GetStatusEffects("Poison").Count <= 0)
								{
									// A target with the Constitution passive resists on a roll of
									// 1 to 50 out of 1 to 100, a 50 percent chance, and gets a
									// message instead of the effect.
									if (subactorreferences[i].hasPassive("Constitution") == true && Random.Range(1,101) <= 50)
									{
										PlayerMessage.Instance.ShowMessage(subactorreferences[i].characterName + _languageHandler.ShowTranslation(" was not Poisoned because of Constitution", LanguagesSupported.en, false));
									}
									else
									{
										// The poison lasts 9 turns when applied on the attacker's
										// own side's turn and 10 turns otherwise. Both paths show
										// the same message.
										if ((isNPC == true && CombatManager.Instance.CurrentTurn == Turn.Enemy) || (isNPC == false && CombatManager.Instance.CurrentTurn == Turn.Player))
										{
										subactorreferences[i].AddStatusEffect(new CombatStatusEffect("Poison", 9, this, 0f));

											PlayerMessage.Instance.ShowMessage(subactorreferences[i].characterName + _languageHandler.ShowTranslation(" has been Poisoned", LanguagesSupported.en, false));
										}
										else
										{
											subactorreferences[i].AddStatusEffect(new CombatStatusEffect("Poison", 10, this, 0f));
											PlayerMessage.Instance.ShowMessage(subactorreferences[i].characterName + _languageHandler.ShowTranslation(" has been Poisoned", LanguagesSupported.en, false));
										}
									}
								}
							}
						}
							Debug.Log(actionsRemaining + " " + hasPassive("Relentless"));
							// Relentless runs once after the target loop, not once per target. It
							// only fires when actionsRemaining is already 0 or below at impact
							// time and the passive is present, with a 5 percent roll of 1 to 5 out
							// of 1 to 100. It then adds back one action.
							if (actionsRemaining <= 0 && hasPassive("Relentless") == true && Random.Range(1,101) <= 5)
							{
								PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" triggered ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("AbilityPassive_RELENTLESS", LanguagesSupported.en, false) + _languageHandler.ShowTranslation(" and regains its Action", LanguagesSupported.en, false));
							CombatMessageManager.Instance.AddNewMessage("Relentless", string.Empty, CombatMessageManager.CombatMessageType.Special, string.Empty, false, false, GetFadingMessageStartPosition());

								actionsRemaining++;
								
							}
						// The Blood Thirsty refresh here matches the one in Acrobatic Strike, and
						// it only triggers when a non-barricade, non-cannon target went down.
						if (anIncap == true)
						{
							hasIncappedEnemy = true;
							RemoveStatusEffects("Blood Thirsty");
							if (hasPassive("Blood Thirsty") == true)
							{
								AddStatusEffect(new CombatStatusEffect("Blood Thirsty", 3, this, 1.1f));
							}
						}
						damageactivation = true;
					}
					// Unlike the acrobatic phases, melee finishes on endtiming alone, without
					// waiting for the movement component.
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}
				}
				
				else
				{
					// The reacting branch is the same as for the other attacks: death sounds, one
					// crossfade at animationtiming, and finish at endtiming.
					CheckForDeathSounds();
					if (phasestarttime + animationtiming < Time.time && animationactivation == false)
					{
						anim.CrossFade(currentanimation);
						animationactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}
				}

			
			break;
			// These five ranged phases share one handler. Later checks on currentphase pick out
			// the parts that apply only to Poison Sting or Ranged Attack.
			case "Ranged Attack":
			case "Aimed Shot":
			case "Quick Shot":
			case "Poison Sting":
			case "Cannon Blast":
				if (phasemanager == null)
				{
					if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
					{
						PlayAttackSound();
						soundactivation1 = true;
					}
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						Debug.Log("About to inflict ranged damage, perhaps");
						bool anIncap = false;
						for (int i = 0; i < subactorreferences.Count; i++)
						{
							PostAggressivePlayerMessage(subactorreferences[i]);
							bool secondaryinflict = false;
							// Only Poison Sting can poison, and only its first target when that
							// target takes positive damage. There is no barricade or cannon check
							// here.
							if (i == 0 && subactorreferences[i].amounttoinflict > 0 && currentphase == "Poison Sting")
							{
								secondaryinflict = true;
							}
							subactorreferences[i].InflictPrecalculatedDamage();
							// Aim Low applies to every phase in this group, Cannon Blast included,
							// with the same 10 percent roll and own-turn rule as in Acrobatic
							// Strike.
							if (subactorreferences[i].isAlive() == true && subactorreferences[i].amounttoinflict > 0 && hasPassive("Aim Low") == true)
							{
								bool cripplePresent = false;
								if (subactorreferences[i].GetStatusEffects("Crippled").Count > 0)
								{
									cripplePresent = true;
								}
								if (Random.Range(1,101) <= 10)
								{
								
									// The cripple only happens on the attacker's own side's turn.
									// The refresh-or-halve choice below matches the Acrobatic
									// Strike version.
									if ((isNPC == true && CombatManager.Instance.CurrentTurn == Turn.Enemy) || (isNPC == false && CombatManager.Instance.CurrentTurn == Turn.Player))
									{
										if (cripplePresent == true)
										{
											subactorreferences[i].RemoveStatusEffects("Crippled");
											subactorreferences[i].AddStatusEffect(new CombatStatusEffect("Crippled", 2, this, 0f));
										}
										else
										{
											subactorreferences[i].AddStatusEffect(new CombatStatusEffect("Crippled", 2, this, 0f));
											// Integer halving rounds down here too. For example,
											// maxMoves 3 becomes 1, and movesRemaining is then
											// capped at 1.
											subactorreferences[i].maxMoves = subactorreferences[i].maxMoves/2;
											subactorreferences[i].movesRemaining = Mathf.Min(subactorreferences[i].maxMoves, subactorreferences[i].movesRemaining);	
										}
										
										PlayerMessage.Instance.ShowMessage(subactorreferences[i].characterName + _languageHandler.ShowTranslation(" was Cripped because of Aim Low halving the movement next turn", LanguagesSupported.en, false));
									}
									
								
								}
							}
							if (subactorreferences[i].isAlive() == true && hasPassive("Walk Your Shots") == true)
							{								
								ApplyWalkYourShots(subactorreferences[i]);
							}
							// Every downed target counts here, barricades and cannons included,
							// unlike in the melee handler.
							if (subactorreferences[i].isAlive() == false)
							{
								anIncap = true;
							}
							if (secondaryinflict == true)
							{
							// Poison Sting uses the same alive, not-already-poisoned and
							// Constitution checks as the Shaman melee poison.
							if (subactorreferences[i].isAlive() == true && subactorreferences[i].GetStatusEffects("Poison").Count <= 0)
								{
									if (subactorreferences[i].hasPassive("Constitution") == true && Random.Range(1,101) <= 50)
									{
										PlayerMessage.Instance.ShowMessage(subactorreferences[i].characterName + _languageHandler.ShowTranslation(" was not Poisoned because of Constitution", LanguagesSupported.en, false));
									}
									else
									{
										// This path always applies a 9-turn poison, whichever
										// side's turn it is.
										subactorreferences[i].AddStatusEffect(new CombatStatusEffect("Poison", 9, this, 0f));
										PlayerMessage.Instance.ShowMessage(subactorreferences[i].characterName + _languageHandler.ShowTranslation(" has been Poisoned", LanguagesSupported.en, false));
									}
								}
							}
							// A Scholar's basic Ranged Attack applies Expose Weakness. The effect
							// records 10 as its amount and lowers temporaryDefence by 10 straight
							// away. The check that no Expose Weakness is already present keeps the
							// defence penalty from stacking.
							if (currentphase == "Ranged Attack" && characterClass == CharacterClass.Scholar)
							{
								if (subactorreferences[i].GetStatusEffects("Expose Weakness").Count == 0 && subactorreferences[i].isAlive() == true)
								{
									subactorreferences[i].AddStatusEffect(new CombatStatusEffect("Expose Weakness", 2, this, 10f));
									subactorreferences[i].temporaryDefence = subactorreferences[i].temporaryDefence - 10f;
									PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" inflicts Expose Weakness on ", LanguagesSupported.en, false) + subactorreferences[i].characterName + _languageHandler.ShowTranslation(" reducing Defence by ten", LanguagesSupported.en, false));
								}
							}
							}
							// Relentless is rolled only for the basic Ranged Attack in this group,
							// and only once after the loop.
							if (currentphase == "Ranged Attack")
						{
							if (actionsRemaining <= 0 && hasPassive("Relentless") == true && Random.Range(1,101) <= 5)
							{
								PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" triggered ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("AbilityPassive_RELENTLESS", LanguagesSupported.en, false) + _languageHandler.ShowTranslation(" and regains its Action", LanguagesSupported.en, false));
							 CombatMessageManager.Instance.AddNewMessage("Relentless", string.Empty, CombatMessageManager.CombatMessageType.Special, string.Empty, false, false, GetFadingMessageStartPosition());
								actionsRemaining++;
								
							}
						}
						// This is the same Blood Thirsty refresh on any incapacitation as in the
						// other attack phases.
						if (anIncap == true)
						{
							hasIncappedEnemy = true;
							RemoveStatusEffects("Blood Thirsty");
							if (hasPassive("Blood Thirsty") == true)
							{
								AddStatusEffect(new CombatStatusEffect("Blood Thirsty", 3, this, 1.1f));
							}
						}
						damageactivation = true;
					
						// With a rifle, each child particle system whose name starts with "Gun
						// Smoke" is cloned at its current pose and detached from the character, so
						// the smoke stays where the shot was fired. The clone is then played. This
						// method does not destroy the clones.
						if (rangedAnimationSuffix == "Rifle")
						{
							ParticleSystem[] particleSystemArray = gameObject.GetComponentsInChildren<ParticleSystem>();
							foreach (ParticleSystem p in particleSystemArray)
							{
								if (p.name.StartsWith("Gun Smoke"))
								{
									GameObject gunsmokecopy = (GameObject)(Instantiate(p.gameObject, p.transform.position, p.transform.rotation));
									gunsmokecopy.transform.parent = null;
									gunsmokecopy.GetComponent<ParticleSystem>().Play();
									
								}
							}
						}
					}
					// Ranged phases finish on endtiming alone and log their timing first.
					if (phasestarttime + endtiming < Time.time)
					{
						Debug.Log("Start was " + phasestarttime + ", end was " + endtiming + " and it's now " + Time.time);
						FinishedPhase();
					}
				}
				else
				{
					// The reacting side of a ranged attack checks death sounds and plays one
					// crossfade, then finishes at endtiming.
					CheckForDeathSounds();
					if (phasestarttime + animationtiming < Time.time && animationactivation == false)
					{
						anim.CrossFade(currentanimation);
						animationactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{
						Debug.Log("Start was " + phasestarttime + ", end was " + endtiming + " and it's now " + Time.time);
						Debug.Log("Character is " + characterName);
						FinishedPhase();
					}
				}
				break;
			// Guard only waits out endtiming here.
			case "Guard":
				if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					
					}
				break;
			// Stun damages every target like a normal attack. The stun effect itself goes only to
			// subactorreferences[0], so the phase needs at least one target.
			case "Stun":
				if (phasemanager == null)
				{
					if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
					{
						PlayAttackSound();
						soundactivation1 = true;
					}
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						bool anIncap = false;
						for (int i = 0; i < subactorreferences.Count; i++)
						{
							PostAggressivePlayerMessage(subactorreferences[i]);

							subactorreferences[i].InflictPrecalculatedDamage();
							
							if (subactorreferences[i].isAlive() == false)
							{
								anIncap = true;
							}
						}
						
						// The first target, if alive, gets a two-turn Stun, loses all remaining
						// attacks of opportunity, and plays each of its child particle systems
						// whose name starts with "ParticlesAbilityStun".
						if (subactorreferences[0].isAlive()==true)
						{		
							subactorreferences[0].AddStatusEffect(new CombatStatusEffect("Stun", 2, this, 0f));
							subactorreferences[0].attackOfOpportunityRemaining = 0;	
							ParticleSystem[] particleSystemArray = subactorreferences[0].GetComponentsInChildren<ParticleSystem>();
							foreach (ParticleSystem p in particleSystemArray)
							{
							if (p.name.StartsWith("ParticlesAbilityStun"))
								{
									p.Play();
								}
							}
						}
						if (anIncap == true)
						{
							hasIncappedEnemy = true;
							RemoveStatusEffects("Blood Thirsty");
							if (hasPassive("Blood Thirsty") == true)
							{
								AddStatusEffect(new CombatStatusEffect("Blood Thirsty", 3, this, 1.1f));
							}
						}
						damageactivation = true;
						// This message is posted once per Stun impact, after damage and the stun
						// effect are resolved.
						PlayerMessage.Instance.ShowMessage(characterName + " uses Stun on " + subactorreferences[0].characterName + ".");
					}
					if (phasestarttime + endtiming < Time.time)
					{
						Debug.Log("Start was " + phasestarttime + ", end was " + endtiming + " and it's now " + Time.time);
						FinishedPhase();
					}
				}
				else
				{
					// The stunned side only reacts with death sounds and an animation, and
					// finishes at endtiming.
					CheckForDeathSounds();
					if (phasestarttime + animationtiming < Time.time && animationactivation == false)
					{
						anim.CrossFade(currentanimation);
						animationactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}
				}
				break;
			// The character turns toward goalforward by lerping a fraction of 5 times
			// Time.deltaTime each call, which slows as it nears the goal. At 60 frames per second
			// that fraction is about 0.083, so a 90 degree turn closes to roughly 82.5 degrees
			// after one call. Once within 0.3 degrees, the rotation snaps to the goal and the
			// phase finishes.
			case "Rotate":
				if (Quaternion.Angle(transform.rotation, goalforward) < 0.3f)
				{
					transform.rotation = goalforward;
					FinishedPhase();
				}
				else
				{
					transform.rotation = Quaternion.Lerp(transform.rotation, goalforward, 5 * Time.deltaTime);
				}
				break;
			// Solo Rotate uses the same approach-and-snap rotation as Rotate.
			case "Solo Rotate":
				if (Quaternion.Angle(transform.rotation, goalforward) < 0.3f)
				{
					transform.rotation = goalforward;
					FinishedPhase();
				}
				else
				{
					transform.rotation = Quaternion.Lerp(transform.rotation, goalforward, 5 * Time.deltaTime);
				}
				break;
			// Swap Weapon uses animationactivation as the one-shot flag for its midpoint step.
			// AssignWeapon receives inRangedMode before the flag is flipped at endtiming.
			case "Swap Weapon":
				if (phasestarttime + impacttiming < Time.time && animationactivation == false)
				{
					AssignWeapon(inRangedMode);
					animationactivation = true;
					Debug.Log(inRangedMode.ToString() + " and " + GetStatusEffects("Guard").Count.ToString());
					// While inRangedMode is still false at the midpoint, Flawless Defence and
					// Guard are taken off. Before removing Flawless Defence, its defence bonus is
					// subtracted, using the amount1 of the first instance.
					if (inRangedMode == false)
					{
						if (GetStatusEffects("Flawless Defence").Count > 0)
						{
							temporaryDefence = temporaryDefence - GetStatusEffects("Flawless Defence")[0].amount1;
							
						}
						RemoveStatusEffects("Flawless Defence");
						// After Guard is removed, every unit on this character's own side, enemy
						// units for an NPC and friendly units otherwise, runs CheckForGuard again.
						if (GetStatusEffects("Guard").Count > 0)
						{
						RemoveStatusEffects("Guard");
						if (isNPC == true)
						{
							foreach (soStrategyCharacter enemy in CombatManager.Instance.enemyunits)
							{
								enemy.CheckForGuard();
							}
						}
						else
						{
							foreach (soStrategyCharacter player in CombatManager.Instance.friendlyunits)
							{
								player.CheckForGuard();
							}
						}
						}
					}
				}
				// At endtiming the mode flag is inverted. The idle name is fetched only after the
				// flip, so any mode-dependent idle name reflects the new mode.
				if (phasestarttime + endtiming < Time.time)
				{
					if (inRangedMode == true)
					{
						inRangedMode = false;
					}
					else
					{
						inRangedMode = true;
					}
					anim.CrossFade(GetIdleDefaultName());
					FinishedPhase();
				}
				break;
			// Tactical Move only waits out endtiming.
			case "Tactical Move":
				if (phasestarttime + endtiming < Time.time )
				{
					FinishedPhase();
				}
				break;
			// Revive heals only subactorreferences[0]. The text message reports this character's
			// own amounttoinflict, while the floating message shows the target's focus value after
			// the heal.
			case "Revive":
				if (phasemanager == null)
				{
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						subactorreferences[0].InflictPrecalculatedHeal();

						damageactivation = true;
						PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Revive on ", LanguagesSupported.en, false) + subactorreferences[0].characterName + _languageHandler.ShowTranslation(", who gains ", LanguagesSupported.en, false) + amounttoinflict  + _languageHandler.ShowTranslation(" endurance", LanguagesSupported.en, false) + ".");
						CombatMessageManager.Instance.AddNewMessage(currentphase, string.Empty, CombatMessageManager.CombatMessageType.Heal, subactorreferences[0].focus.ToString(), false, false, subactorreferences[0].GetFadingMessageStartPosition());

					}
					if (phasestarttime + endtiming < Time.time)
					{
						Debug.Log("Start was " + phasestarttime + ", end was " + endtiming + " and it's now " + Time.time);
						FinishedPhase();
					}
				}
				else
				{
					if (phasestarttime + animationtiming < Time.time && animationactivation == false)
					{
						anim.CrossFade(currentanimation);
						animationactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}
				}
				break;
				
				case "Restore":
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						// The heal is measured as the target's focus before and after, each
						// truncated to an int, so the number reported is the actual gain. For
						// example, focus 7.6 rising to 10.2 reports 10 minus 7, which is 3.
						int beforefocus = (int)subactorreferences[0].focus;
						subactorreferences[0].InflictPrecalculatedHeal();
						int afterfocus = (int)subactorreferences[0].focus;
						int amountheal = afterfocus - beforefocus;
						PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Restore on ", LanguagesSupported.en, false) + subactorreferences[0].characterName + _languageHandler.ShowTranslation(" who gains ", LanguagesSupported.en, false) + amountheal + _languageHandler.ShowTranslation(" endurance", LanguagesSupported.en, false) + ".");

						CombatMessageManager.Instance.AddNewMessage(currentphase, string.Empty, CombatMessageManager.CombatMessageType.Heal, amountheal.ToString(), false, false, subactorreferences[0].GetFadingMessageStartPosition());
						damageactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}
				break;
				// Spike Trap runs on the character that was hit: it damages itself with its own
				// amounttoinflict, and the message is posted before the damage is applied.
				case "Spike Trap":
				CheckForDeathSounds();
				if (phasestarttime + animationtiming < Time.time && animationactivation == false)
				{
					anim.CrossFade(currentanimation);
					animationactivation = true;
				}
				if (phasestarttime + impacttiming < Time.time && damageactivation == false)
				{
					PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The Spike Trap hits ", LanguagesSupported.en, false) + characterName + _languageHandler.ShowTranslation(" for ", LanguagesSupported.en, false) + amounttoinflict + _languageHandler.ShowTranslation(" damage", LanguagesSupported.en, false));
					CombatMessageManager.Instance.AddNewMessage(currentphase, string.Empty, CombatMessageManager.CombatMessageType.Inflict, amounttoinflict.ToString(), false, false, GetFadingMessageStartPosition());
					InflictPrecalculatedDamage();
					damageactivation = true;
				}
				// From endtiming onward, FadeToIdle is called on every update. The phase itself
				// finishes only 2 seconds later.
				if (phasestarttime + endtiming < Time.time)
				{
					FadeToIdle();
				}
				if (phasestarttime + endtiming + 2 < Time.time)
				{
					FinishedPhase();
				}
				break;
				
				// Poison Update is a poison tick on this character: it deals the damage, then
				// counts the poison down if the character survived.
				case "Poison Update":
				CheckForDeathSounds();
				if (phasestarttime + animationtiming < Time.time && animationactivation == false)
				{
					anim.CrossFade(currentanimation);
					animationactivation = true;
				}
				if (phasestarttime + impacttiming < Time.time && damageactivation == false)
				{
					string messagestring = characterName + _languageHandler.ShowTranslation(" takes ", LanguagesSupported.en, false) + amounttoinflict + _languageHandler.ShowTranslation(" damage from Poison.", LanguagesSupported.en, false);
					PlayerMessage.Instance.ShowMessage(messagestring);
					CombatMessageManager.Instance.AddNewMessage(currentphase, string.Empty, CombatMessageManager.CombatMessageType.Inflict, amounttoinflict.ToString(), false, false, GetFadingMessageStartPosition());
					InflictPrecalculatedDamage();
					if (isAlive() == true)
					{
						// This indexes the first Poison effect, so the character must still carry
						// one when this phase runs. For example, a duration of 3 drops to 2, and a
						// duration of 1 removes the effect instead of dropping it to 0.
						CombatStatusEffect poisondur = GetStatusEffects("Poison")[0];
						if (poisondur.duration == 1)
						{
							RemoveStatusEffects("Poison");
						}
						else
						{
							UpdateDurationOnStatusEffect(poisondur, -1);
						}
					}
					damageactivation = true;
				}
				if (phasestarttime + endtiming < Time.time)
				{
					Debug.Log("With " + phasestarttime + " and " + endtiming + " against Time " + Time.time + ", we end the PoisonUpdate");
					FinishedPhase();
				}
				break;
				// Net Trap takes away this character's remaining moves, actions and attacks of
				// opportunity at impacttiming.
				case "Net Trap":
				if (phasestarttime + animationtiming < Time.time && animationactivation == false)
				{
					anim.CrossFade(currentanimation);
					animationactivation = true;
				}
				if (phasestarttime + impacttiming < Time.time && damageactivation == false)
				{
					PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The net trap hits ", LanguagesSupported.en, false) + characterName + ", " + _languageHandler.ShowTranslation("who cant Move or Act this turn", LanguagesSupported.en, false) + ".");
					CombatMessageManager.Instance.AddNewMessage(currentphase, string.Empty, CombatMessageManager.CombatMessageType.Special, string.Empty, false, false, GetFadingMessageStartPosition());
					UseRemainingMoves();
					actionsRemaining = 0;
					attackOfOpportunityRemaining = 0;
					damageactivation = true;
				}
				if (phasestarttime + endtiming < Time.time)
				{
					FadeToIdle();
				}
				// After the 2-second grace period, the phase finishes only once targetTrap is
				// null. Until then, FadeToIdle keeps being called on every update.
				if (phasestarttime + endtiming + 2 < Time.time)
				{
					if (targetTrap == null)
					{
						FinishedPhase();
					}
				}
				break;
				// Caltrop Trap costs two moves, unless this character has the Suck It Up passive,
				// in which case nothing changes beyond the message.
				case "Caltrop Trap":
				if (phasestarttime + animationtiming < Time.time && animationactivation == false)
				{
					anim.CrossFade(currentanimation);
					animationactivation = true;
				}
				if (phasestarttime + impacttiming < Time.time && damageactivation == false)
				{
					if (hasPassive("Suck It Up") == true)
					{
						PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" steps on the caltrops but avoids losing Moves because of ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("AbilityPassiveSuck It Up", LanguagesSupported.en, false) + ".");
					}
					else
					{
						PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" steps on the caltrops and loses two Moves", LanguagesSupported.en, false));
						CombatMessageManager.Instance.AddNewMessage(currentphase, string.Empty, CombatMessageManager.CombatMessageType.Special, "2", false, false, GetFadingMessageStartPosition());
						// The same step runs twice. In each step, a character with no moves left
						// but an action spends the action and gets maxMoves minus 1 moves;
						// otherwise one move is lost. For example, with maxMoves 4, moves 1 and
						// actions 1, the first step leaves 0 moves and the second leaves 0 actions
						// and 3 moves. With both at 0, nothing changes.
						if (movesRemaining <= 0 && actionsRemaining > 0)
						{
							actionsRemaining = 0;
							movesRemaining = maxMoves - 1;
						}
						else if (movesRemaining > 0)
						{
							movesRemaining--;
						}
						if (movesRemaining <= 0 && actionsRemaining > 0)
						{
							actionsRemaining = 0;
							movesRemaining = maxMoves - 1;
						}
						else if (movesRemaining > 0)
						{
							movesRemaining--;
						}
					}
					damageactivation = true;
				}
				if (phasestarttime + endtiming < Time.time)
				{
					FadeToIdle();
				}
				if (phasestarttime + endtiming + 2 < Time.time)
				{
					FinishedPhase();
				}
				break;
				// Interrupt finishes on its first update without waiting for any timing.
				case "Interrupt":
				FinishedPhase();
				break;
				// Logistics, Distraction, Spot Traps and Taunt do nothing in this method but wait
				// for endtiming.
				case "Logistics":
				if (phasestarttime + endtiming < Time.time)
				{
					
					FinishedPhase();
					
				}
				break;
				case "Distraction":
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
				case "Spot Traps":
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
					
				}
				break;
				case "Taunt":
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
					
				}
				break;
				// At impacttiming, Terrify clones each child particle system whose name starts
				// with "ParticlesAbilityTerrify", detaches the clone from the character and plays
				// it. animationactivation serves as the one-shot flag here.
				case "Terrify":
					if (phasestarttime + impacttiming < Time.time && animationactivation == false)
					{
						 ParticleSystem[] particleSystemArray = gameObject.GetComponentsInChildren<ParticleSystem>();
						 foreach (ParticleSystem p in particleSystemArray)
						 {
							if (p.name.StartsWith("ParticlesAbilityTerrify"))
							{
								GameObject fearcopy = (GameObject)(Instantiate(p.gameObject, p.transform.position, p.transform.rotation));
								fearcopy.transform.parent = null;
								fearcopy.GetComponent<ParticleSystem>().Play();
							}
						}
						animationactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}
					break;
					// Sneak only waits out endtiming.
					case "Sneak":
					if (phasestarttime + endtiming < Time.time)
					{
						
						FinishedPhase();
					}
				break;
				// Swipe uses the common impact pattern. It has no barricade or cannon exclusion
				// when counting downed targets.
				case "Swipe":
				if (phasemanager == null)
				{
					if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
					{
						PlayAttackSound();
						soundactivation1 = true;
					}
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						bool anIncap = false;
						for (int i = 0; i < subactorreferences.Count; i++)
						{
							PostAggressivePlayerMessage(subactorreferences[i]);
							subactorreferences[i].InflictPrecalculatedDamage();
							if (subactorreferences[i].isAlive() == false)
							{
								anIncap = true;
							}
						}
						if (anIncap == true)
						{
							hasIncappedEnemy = true;
							RemoveStatusEffects("Blood Thirsty");
							if (hasPassive("Blood Thirsty") == true)
							{
								AddStatusEffect(new CombatStatusEffect("Blood Thirsty", 3, this, 1.1f));
							}
						}
						damageactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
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
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}
				}
				break;
				// Cure heals and then removes cureable debuffs from subactorreferences[0], so the
				// phase needs a target. Both steps run between the two focus readings, so any
				// focus change from removing debuffs is included in the reported gain.
				case "Cure":
					if (phasemanager == null)
					{
						if (phasestarttime + impacttiming < Time.time && damageactivation == false)
						{
							int beforefocus = (int)subactorreferences[0].focus;
							subactorreferences[0].InflictPrecalculatedHeal();
							subactorreferences[0].RemoveCureableDebuffs();
							int afterfocus = (int)subactorreferences[0].focus;
							int amountheal = afterfocus - beforefocus;

							PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Cure on ", LanguagesSupported.en, false) + subactorreferences[0].characterName + _languageHandler.ShowTranslation(" who gains ", LanguagesSupported.en, false) + amountheal + _languageHandler.ShowTranslation(" endurance", LanguagesSupported.en, false) + ".");

							CombatMessageManager.Instance.AddNewMessage(currentphase, string.Empty, CombatMessageManager.CombatMessageType.Heal, amountheal.ToString(), false, false, subactorreferences[0].GetFadingMessageStartPosition());
							damageactivation = true;
						}
						if (phasestarttime + endtiming < Time.time)
						{
							FinishedPhase();
						}
					}
					else
					{
						// On the receiving side, Cure only plays the animation and finishes at
						// endtiming, without death-sound checks.
						if (phasestarttime + animationtiming < Time.time && animationactivation == false)
						{
							anim.CrossFade(currentanimation);
							animationactivation = true;
						}
						if (phasestarttime + endtiming < Time.time)
						{
							FinishedPhase();
						}
					}
				break;
				// Flawless Defence, Anticipate Opening and Curse do nothing in this method but
				// wait for endtiming.
				case "Flawless Defence":
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
				case "Anticipate Opening":
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
				case "Curse":
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
				// Deft Strike follows the common attack pattern: sound, one impact over all
				// targets with the Blood Thirsty refresh, then finish at endtiming.
				case "Deft Strike":
				if (phasemanager == null)
				{
					if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
					{
						PlayAttackSound();
						soundactivation1 = true;
					}
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						bool anIncap = false;
						for (int i = 0; i < subactorreferences.Count; i++)
						{
							PostAggressivePlayerMessage(subactorreferences[i]);
							subactorreferences[i].InflictPrecalculatedDamage();
							if (subactorreferences[i].isAlive() == false)
							{
								anIncap = true;
							}
						}
						if (anIncap == true)
						{
							hasIncappedEnemy = true;
							RemoveStatusEffects("Blood Thirsty");
							if (hasPassive("Blood Thirsty") == true)
							{
								AddStatusEffect(new CombatStatusEffect("Blood Thirsty", 3, this, 1.1f));
							}
						}
						damageactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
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
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}
				}
				break;
				// Charge follows the common attack pattern, and its acting side finishes on
				// endtiming without waiting for the movement component.
				case "Charge":
				if (phasemanager == null)
				{
					if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
					{
						PlayAttackSound();
						soundactivation1 = true;
					}
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						bool anIncap = false;
						for (int i = 0; i < subactorreferences.Count; i++)
						{
							PostAggressivePlayerMessage(subactorreferences[i]);
							subactorreferences[i].InflictPrecalculatedDamage();
							if (subactorreferences[i].isAlive() == false)
							{
								anIncap = true;
							}
						}
						if (anIncap == true)
						{
							hasIncappedEnemy = true;
							RemoveStatusEffects("Blood Thirsty");
							if (hasPassive("Blood Thirsty") == true)
							{
								AddStatusEffect(new CombatStatusEffect("Blood Thirsty", 3, this, 1.1f));
							}
						}
						damageactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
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
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}
				}
				break;
				case "Smoke Bomb":
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						// The smoke bomb is spawned at the center terrain position of the first
						// targetDestination, with 6 and this character's isNPC flag passed to the
						// spawner. The ability sound is attached to the spawned object.
						GameObject smokebomb = CombatSpawnManager.Instance.SpawnItem(ItemSpawnType.SmokeBomb, targetDestination[0].GetCenterTerrainPosition(), Quaternion.identity, 6, isNPC);
						PlayAbilitySound(currentphase, smokebomb.transform);
						damageactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{	
						FinishedPhase();
					}
				break;
				// Coordinate Attack only waits out endtiming.
				case "Coordinate Attack":
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
				// Rebuke damages its targets like a normal attack. Any target whose own phase is
				// already "Rebuke Move" is then sent by its movement component to its own first
				// targetDestination.
				case "Rebuke":
				if (phasemanager == null)
				{
					if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
					{
						PlayAttackSound();
						soundactivation1 = true;
					}
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						bool anIncap = false;
						for (int i = 0; i < subactorreferences.Count; i++)
						{
							PostAggressivePlayerMessage(subactorreferences[i]);
							subactorreferences[i].InflictPrecalculatedDamage();
							if (subactorreferences[i].isAlive() == false)
							{
								anIncap = true;
							}
							if (subactorreferences[i].Currentphase == "Rebuke Move")
							{
								subactorreferences[i].GetComponent<CombatCharacterMovement>().SetDestination(subactorreferences[i].targetDestination[0], "Rebuke Move");
							}
						}
						if (anIncap == true)
						{
							hasIncappedEnemy = true;
							RemoveStatusEffects("Blood Thirsty");
							if (hasPassive("Blood Thirsty") == true)
							{
								AddStatusEffect(new CombatStatusEffect("Blood Thirsty", 3, this, 1.1f));
							}
						}
						damageactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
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
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}
				}
				break;
				
				// Rebuke Move runs on the pushed character. It plays its animation once and
				// finishes only when endtiming has passed and its movement component reports
				// "Null" as its Skillname.
				case "Rebuke Move":
				if (phasestarttime + animationtiming < Time.time && animationactivation == false)
				{
					anim.CrossFade(currentanimation);
					animationactivation = true;
				}
				if (phasestarttime + endtiming < Time.time && GetComponent<CombatCharacterMovement>().Skillname == "Null")
				{
					Debug.LogError("STOP!");
					FinishedPhase();
					
				}
				break;
				
				// Throwing Knife follows the common attack pattern, with extra timing logs when it
				// finishes.
				case "Throwing Knife":
				if (phasemanager == null)
				{
					if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
					{
						PlayAttackSound();
						soundactivation1 = true;
					}
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						bool anIncap = false;
						for (int i = 0; i < subactorreferences.Count; i++)
						{
							PostAggressivePlayerMessage(subactorreferences[i]);
							subactorreferences[i].InflictPrecalculatedDamage();
							
							if (subactorreferences[i].isAlive() == false)
							{
								anIncap = true;
							}
							
						}
						if (anIncap == true)
						{
							hasIncappedEnemy = true;
							RemoveStatusEffects("Blood Thirsty");
							if (hasPassive("Blood Thirsty") == true)
							{
								AddStatusEffect(new CombatStatusEffect("Blood Thirsty", 3, this, 1.1f));
							}
						}
						damageactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{
						Debug.Log("Start was " + phasestarttime + ", end was " + endtiming + " and it's now " + Time.time);
						FinishedPhase();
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
					if (phasestarttime + endtiming < Time.time)
					{
						Debug.Log("Start was " + phasestarttime + ", end was " + endtiming + " and it's now " + Time.time);
						Debug.Log("Character is " + characterName);
						FinishedPhase();
					}
				}
				break;
				
				case "Hailstorm":
				if (phasemanager == null)
				{
					if (phasestarttime + soundTiming1 < Time.time && soundactivation1 == false)
					{
						PlayAttackSound();
						soundactivation1 = true;
					}
					// At animationtiming, one falling-projectile particle system is spawned 15
					// units above the center of each targetDestination, rotated 90 degrees about
					// X. A Blowpipe selects darts and any other weapon selects arrows. The ability
					// sound plays only on the first spawn, so it is heard once.
					if (phasestarttime + animationtiming < Time.time && animationactivation == false)
					{
						//activate Particle effect for all of them
						for (int i = 0; i < targetDestination.Count; i++)
						{
							if (rangedWeapon.type == WeaponType.Blowpipe)
							{
								
								GameObject particlestage = CombatSpawnManager.Instance.SpawnParticleSystem(ParticleSpawnType.HailstormDarts, targetDestination[i].GetCenterTerrainPosition() + (Vector3.up * 15.0f), Quaternion.Euler(90, 0, 0), null);
								if (i == 0)
								{
									PlayAbilitySound(currentphase + AnimationSuffix(), particlestage.transform);
								}
							}
							else
							{
								GameObject particlestage = CombatSpawnManager.Instance.SpawnParticleSystem(ParticleSpawnType.HailstormArrows, targetDestination[i].GetCenterTerrainPosition() + (Vector3.up * 15.0f), Quaternion.Euler(90, 0, 0), null);
								if (i == 0)
								{
									PlayAbilitySound(currentphase + AnimationSuffix(), particlestage.transform);
								}
							}
						}
						animationactivation = true;
					}
					// The impact loop runs over subactorreferences, which need not have the same
					// count as targetDestination. Each target's focus display is switched on
					// before its damage is applied.
					if (phasestarttime + impacttiming < Time.time && damageactivation == false)
					{
						bool anIncap = false;
						for (int i = 0; i < subactorreferences.Count; i++)
						{
							subactorreferences[i].GetComponentInChildren<CombatFocusDisplay>().Render = true;
							PostAggressivePlayerMessage(subactorreferences[i]);
							
							subactorreferences[i].InflictPrecalculatedDamage();
							
							if (subactorreferences[i].isAlive() == false)
							{
								anIncap = true;
							}
							
						}
						if (anIncap == true)
						{
							hasIncappedEnemy = true;
							RemoveStatusEffects("Blood Thirsty");
							if (hasPassive("Blood Thirsty") == true)
							{
								AddStatusEffect(new CombatStatusEffect("Blood Thirsty", 3, this, 1.1f));
							}
						}
						damageactivation = true;
					}
					if (phasestarttime + endtiming < Time.time)
					{
						Debug.Log("Start was " + phasestarttime + ", end was " + endtiming + " and it's now " + Time.time);
						FinishedPhase();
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
					if (phasestarttime + endtiming < Time.time)
					{
						Debug.Log("Start was " + phasestarttime + ", end was " + endtiming + " and it's now " + Time.time);
						Debug.Log("Character is " + characterName);
						FinishedPhase();
					}
				}
				break;
				
				// Rally Initiate waits out endtiming. Rally finishes on its first update, and
				// Rally Move, like Move, only keeps the movement sound looping.
				case "Rally Initiate":
					if (phasestarttime + endtiming < Time.time)
					{
						FinishedPhase();
					}					
					break;
				
				case "Rally":
					FinishedPhase();
					break;
				case "Rally Move":
					PlayLoopingMovementSound();
					break;
				case "Fountain of Youth Water":
				if (phasestarttime + impacttiming < Time.time && damageactivation == false)
				{
					// This character heals itself and reports the floored difference in focus. For
					// example, 12.0 rising to 15.7 reports 3.
					float oldfocus = focus;
					InflictPrecalculatedHeal();
					float newfocus = focus;
					int getheal = Mathf.FloorToInt(newfocus - oldfocus);
					PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" is affected by Fountain of Youth Water and gains ", LanguagesSupported.en, false) + getheal + _languageHandler.ShowTranslation(" endurance", LanguagesSupported.en, false) + "."); 
					CombatMessageManager.Instance.AddNewMessage(currentphase, string.Empty, CombatMessageManager.CombatMessageType.Heal, getheal.ToString(), false, false, GetFadingMessageStartPosition());
					damageactivation = true;
				}
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
				// Crystal of Mictlan only waits out endtiming.
				case "Crystal of Mictlan":
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
				// Lantern and Golden Spear only check death sounds, play the animation once and
				// finish at endtiming. No effect is applied in this method.
				case "Lantern":
				CheckForDeathSounds();
				if (phasestarttime + animationtiming < Time.time && animationactivation == false)
				{
					anim.CrossFade(currentanimation);
					animationactivation = true;
				}		
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
				case "Golden Spear":
				CheckForDeathSounds();
				if (phasestarttime + animationtiming < Time.time && animationactivation == false)
				{
					anim.CrossFade(currentanimation);
					animationactivation = true;
				}
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
				// Fire Impact burns this character for amounttoinflict at impacttiming. Because
				// the damage block comes first, when impact and animation fall due on the same
				// call, the damage lands before the animation is queued.
				case "Fire Impact":
				CheckForDeathSounds();
				if (phasestarttime + impacttiming < Time.time && damageactivation == false)
				{
					PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The fire on the ground burns ", LanguagesSupported.en, false) + characterName + _languageHandler.ShowTranslation(" for ", LanguagesSupported.en, false) + amounttoinflict + _languageHandler.ShowTranslation(" damage", LanguagesSupported.en, false) + ".");
					CombatMessageManager.Instance.AddNewMessage(currentphase, string.Empty, CombatMessageManager.CombatMessageType.Inflict, amounttoinflict.ToString(), false, false, GetFadingMessageStartPosition());
					
					InflictPrecalculatedDamage();
					damageactivation = true;
				}
				if (phasestarttime + animationtiming < Time.time && animationactivation == false)
				{
					// CrossFadeQueued with PlayNow starts the clip at once with a 0.4 second fade
					// instead of waiting for the current clip to end.
					anim.CrossFadeQueued(currentanimation, 0.4f, QueueMode.PlayNow);
					animationactivation = true;
				}
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
				// Burning Update is the burning counterpart of Poison Update: it deals the damage,
				// then counts down the first Burning effect, or removes it at duration 1. A
				// Burning effect must be present when the character survives.
				case "Burning Update":
				CheckForDeathSounds();
				if (phasestarttime + animationtiming < Time.time && animationactivation == false)
				{
					anim.CrossFadeQueued(currentanimation, 0.4f, QueueMode.PlayNow);
					animationactivation = true;
				}
				if (phasestarttime + impacttiming < Time.time && damageactivation == false)
				{
					string messagestring = characterName + _languageHandler.ShowTranslation(" takes ", LanguagesSupported.en, false) + amounttoinflict + _languageHandler.ShowTranslation(" damage from Burning.", LanguagesSupported.en, false);
					CombatMessageManager.Instance.AddNewMessage(currentphase, string.Empty, CombatMessageManager.CombatMessageType.Inflict, amounttoinflict.ToString(), false, false, GetFadingMessageStartPosition());
					PlayerMessage.Instance.ShowMessage(messagestring);
					InflictPrecalculatedDamage();
					if (isAlive() == true)
					{
						CombatStatusEffect poisondur = GetStatusEffects("Burning")[0];
						if (poisondur.duration == 1)
						{
							RemoveStatusEffects("Burning");
						}
						else
						{
							UpdateDurationOnStatusEffect(poisondur, -1);
						}
					}
					damageactivation = true;
				}
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
				
				// Amulet plays the animation once and, in the same step, switches on this
				// character's focus display.
				case "Amulet":
				if (phasestarttime + animationtiming < Time.time && animationactivation == false)
				{
					anim.CrossFade(currentanimation);
					animationactivation = true;
					GetComponentInChildren<CombatFocusDisplay>().Render = true;
				}
				if (phasestarttime + endtiming < Time.time)
				{
					FinishedPhase();
				}
				break;
				case "Victory Cheer":
				if (phasestarttime + animationtiming < Time.time && animationactivation == false)
				{
					// The cheer starts its opening clip at once and queues the idle loop with
					// CompleteOthers, so the loop starts when the opening ends. The queued state
					// takes the speed set on the named clip. This phase never calls FinishedPhase,
					// so it lasts until currentphase is changed.
					currentanimation = "VictoryCheerIdle" + AnimationSuffix();
					anim.CrossFade("VictoryCheerBegin" + AnimationSuffix(), 0.0f);
					AnimationState state = anim.CrossFadeQueued(currentanimation, 0.0f, QueueMode.CompleteOthers);
					state.speed = anim[currentanimation].speed;
					animationactivation = true;
				}
				break;
				
			}
		}
	}
}	
}
