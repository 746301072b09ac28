using UnityEngine;
using System.Collections.Generic;

public partial class soStrategyCharacter : GameProp {

    /// <summary>
    /// Ends this character's current phase. With no manager and no pending subactors it acts as the
    /// main actor: it cleans up, clears its own and every subactor's phase data, and tells the step
    /// manager. As a subactor it only reports to its manager. If subactors are still pending it
    /// sets waitingforsubactors and does nothing more.
    /// </summary>
    public virtual void FinishedPhase()
    {
        FadeToIdle();

		if (this.phasemanager == null && this.phasesubactors.Count == 0)
		{
			// A melee attack that brings a barricade to zero focus or below removes it from the
			// combat manager's list and then destroys its object. The list entry is removed first
			// so that no destroyed barricade stays listed.
			if (currentphase == "Melee Attack" && this.subactorreferences[0].GetComponent<soBarricade>() != null && this.subactorreferences[0].GetComponent<soBarricade>().focus <= 0)
			{
                CombatManager.Instance.barricades.Remove(this.subactorreferences[0].GetComponent<soBarricade>());
				GameObject.Destroy(this.subactorreferences[0].gameObject);
			}

			// For Lantern, Amulet and Golden Spear the step manager is not told that the phase has
			// finished. Those phases leave that call to code outside this method.
			bool isStaggered = false;
			if (currentphase == "Lantern" || currentphase == "Amulet" || Currentphase == "Golden Spear")
				isStaggered = true;

			// Net Trap swapped the unit and terrain layers earlier in the phase. They are put back
			// here, before ClearPhaseInfo sets the cached layer values to zero.
			if (currentphase == "Net Trap")
			{
				this.gameObject.layer = cachedUnitLayer;
				Terrain.activeTerrain.gameObject.layer = cachedTerrainLayer;
			}

			// Subactors are cleared before this character. ClearPhaseInfo empties
			// subactorreferences, so the loop has to run first.
			foreach (soStrategyCharacter subactor in this.subactorreferences)
			{
				subactor.ClearPhaseInfo();
			}
			string finishedphase = currentphase;
			ClearPhaseInfo();

			// A networked client replays the host's steps: the replay queue goes on instead.
			if (!isStaggered && CombatLoader.combatMode == CombatMode.Networking && Network.isClient)
				CombatStepManagerMulti.Instance.FinishedClientReplay(this, finishedphase);
			else if (!isStaggered)
				CombatStepManager.Instance.FinishedPhase();
		}
		else if (this.phasemanager != null && this.phasesubactors.Count == 0)
		{
            Debug.LogWarning("Finished Phase Subactor " + this.gameObject.name + "    " + Time.time);
			this.phasemanager.FinishedSubactor(this);
		}
		else
		{
			this.waitingforsubactors = true;
		}
    }

	protected void FadeToIdle()
	{
        // Incapacitation takes priority over stun, and stun over the normal idle. The IsPlaying
        // checks stop a looping idle from being cross-faded back into itself on every call.
        if (this.focus <= 0)
        {
            this.anim.CrossFade("IncapIdle" + this.AnimationSuffix());
        }
        else if (GetStatusEffects("Stun").Count > 0)
        {
            if (!anim.IsPlaying("StunnedIdle" + this.AnimationSuffix()))
            {
                this.anim.CrossFade("StunnedIdle" + this.AnimationSuffix(), 0.25f);
            }
        }
        else if (!this.anim.IsPlaying(GetIdleDefaultName()))
		{
            this.anim.CrossFade(GetIdleDefaultName(), 0.25f);
		}
	}

	//Lets a subactor report that it has finished, called by the subactors of an active actor to a reference of itself
	public void FinishedSubactor(soStrategyCharacter character)
	{
		// Each subactor is removed only once. A second report from the same character is logged as
		// an error and leaves the list unchanged.
		if (this.phasesubactors.Contains(character))
		{
			Debug.Log( character.name + " has been removed from the subactor list of " + this.gameObject.name);
			character.ClearSubPhaseInfo();
			this.phasesubactors.Remove(character);
		}
		else
		{
			Debug.LogError( "Tried to report a finished subactor that wasn't marked as subactor - " + character.gameObject.name + " tried to be removed from " + this.gameObject.name);
		}
	}
	
	//This is called to mark this character as a subactor of main, main effects are now active
	public void SubscribeMain(soStrategyCharacter main)
	{
		// phasemanager is cleared when the sub-phase ends, but phasemanagerreference lasts until
		// the full ClearPhaseInfo. Damage and sound code read the reference, so it must survive
		// past FinishedSubactor.
		this.phasemanager = main;
		this.phasemanagerreference = main;
	}
	
	//This is called by the main character to mark a character as a subactor but doesn't set this character as subactor
	public void SubscribeTarget(soStrategyCharacter target)
	{
		// The target is added to both lists. phasesubactors shrinks as subactors finish, while
		// subactorreferences keeps every target until the phase is fully cleared.
		this.phasesubactors.Add(target);
		this.subactorreferences.Add(target);
	}
	
	public void SubscribeReference(soStrategyCharacter target)
	{
		this.subactorreferences.Add(target);
	}
	
	public void SignalAnimation()
	{
		// The phase timer restarts here, so any animation timings that follow are measured from
		// this call.
		this.phasestarttime = Time.time;
		this.animationactivation = true;
		Debug.Log( "Playing " + this.currentanimation + " at time " + Time.time);
		this.anim.CrossFade(this.currentanimation);
	}

	//Clear all references but not the phase info
	protected void ClearSubPhaseInfo()
	{
		// This resets only per-step state. Crit, flank and shield flags, amounttoinflict,
		// phasemanagerreference and subactorreferences are kept, because damage results and
		// messages still need them after a subactor reports.
		this.phasemanager = null;
		this.phasesubactors.Clear();
		this.currentphase = "Null";
		this.phasestarttime = Time.time;
		this.animationactivation = false;
		this.damageactivation = false;
		this.soundactivation1 = false;
		this.soundactivation2 = false;
		this.soundTiming1 = 0;
		this.soundTiming2 = 0;
		this.weaponactivation = false;
		this.weaponTiming1 = 0;
		this.waitingforsubactors = false;
		this.currentanimation = string.Empty;
		this.animationtimers.Clear();
		this.impacttiming = 0;
		this.animationtiming = 0;
		this.endtiming = 0;
		this.targetTrap = null;
		this.targetDestination.Clear();
		cachedTerrainLayer = 0;
		cachedUnitLayer = 0;
	}
	
	/// <summary>
	/// This is the full reset. The per-phase combat flags and references are cleared here, and then
	/// the per-step state is cleared through ClearSubPhaseInfo.
	/// </summary>
	protected virtual void ClearPhaseInfo()
	{
		//Phase-Data
		this.isBeingCritted = false;
		this.isBeingFlanked = false;
		this.isShieldBlocking = false;
		this.amounttoinflict = 0;
		this.hittingtarget = false;
		
		//Current Phase-Status
		this.phasemanagerreference = null;
		this.subactorreferences.Clear();
		
		//Clear subvalues
		ClearSubPhaseInfo();
	}
	
	public void ExternalClearPhaseInfo()
	{
		ClearPhaseInfo();
	}
	
	public void VictoryCheer()
	{
		this.phasestarttime = Time.time;
		this.currentphase = "Victory Cheer";
		// The random start delay of up to 2.5 s keeps cheering units from playing in sync.
		this.animationtiming = UnityEngine.Random.Range(0.0f,2.5f);
	}

	//Calculate damage by melee weapon
	public virtual int CalculateMeleeDamage(float attackerdamage, float attackeraccuracy, soStrategyCharacter attacker, bool isFlanking, string skillname, int edgecase)
	{
		// Worked example: damage 20 plus accuracy 10 gives 30. With defence 20 and modifier 1.0
		// the result is 30 × 0.8 = 24.
		float totaldamage = attackerdamage + attackeraccuracy;
		
		float modifier = 1 + UnityEngine.Random.Range(-0.10f, 0.10f);
		float tadefence = this.defence;

		// The random roll on the line above is always made, even when the edgecase overrides the
		// modifier.
		if (edgecase == 1)
			modifier = 1 + 0.10f;
		else if (edgecase == -1)
			modifier = 1 - 0.10f;
		// Keen Eye removes up to 7 defence, but never more than the target's equipment defence.
		if (attacker.hasPassive("Keen Eye"))
			tadefence -= Mathf.Min(7, this.equipdefence);
		// Deft Strike sets defence to zero before Block and flanking are applied. Those later
		// steps can still add to it or push it negative.
		if (skillname == "Deft Strike")//Deft Strike skill, ignores enemy defense
			tadefence = 0;
		if (hasPassive("Block"))
			tadefence += 5;

		//Handles all flanking related effects, both positive and negative
		if (isFlanking)
		{
			// Flanking takes away 15 defence. Fencer lowers that to 5 and Sneak Attack raises it
			// by 10. Defence can go negative, and negative defence increases damage.
			float flankpenalty = 15.0f;
			if (hasPassive("Fencer"))
				flankpenalty -= 10;
			if (attacker.hasPassive("Sneak Attack"))
				flankpenalty += 10;
			tadefence -= flankpenalty;
		}
		
		//Putting a treshold on the effective defence
		tadefence = Mathf.Min(tadefence, 80.0f);

		// These skills have a fixed base damage that replaces attack plus accuracy. The Adrenaline
		// Junkie bonus on the next step is still added on top.
		if (skillname == "Rebuke")
			totaldamage = 15.0f;
		else if (skillname == "Throwing Knife")
			totaldamage = 25.0f;

		//Adrenaline Junkie passive gives +10FP to melee damage at or below 20% FP
		if (attacker.hasPassive("Adrenaline Junkie") && attacker.maxFocus > 0 && attacker.focus / attacker.maxFocus <= 0.2f)
			totaldamage += 10.0f;

		//Is crit if edgecase is 1
		float finalDamage = modifier * totaldamage * ((100.0f - tadefence) / 100.0f);
		
		//Half final melee damage for stun since this damage only applies TWP
		if (skillname == "Stun")
			finalDamage /= 2;

		// The multipliers below stack by multiplication. For example, Coordinate Attack and Blood
		// Thirsty together give 1.1 × 1.15 = 1.265.
		if (attacker.GetStatusEffects("Coordinate Attack").Count > 0)
			finalDamage *= 1.1f;

		//Sexism passive, but only works on opposite genders
		if (attacker.hasPassive("Sexist") && attacker.gender != this.gender)
			finalDamage *= 1.1f;

		//Avenger passive, gives 10% extra damage
		if (attacker.hasPassive("Avenger") && this.hasIncappedEnemy)
			finalDamage *= 1.1f;

		//Blood Thirsty Passive, gives 15% extra damage when in combat
		if (attacker.hasPassive("Blood Thirsty"))
			finalDamage *= 1.15f;

		//Lone Wolf passive, only effects Melee attacks and Throwing Knife
		if (attacker.hasPassive("Lone Wolf"))
		{
			// The Lone Wolf check is made from the tile just before the target on the path, which
			// is where the attacker strikes from. Throwing Knife checks from the attacker's own
			// tile instead.
			List<CombatTileBehaviour> pathbetween = CombatGridManager.instance.GetPath(attacker.currentTile, this.currentTile);
			
			//Don't count last tile since it's the targeted tile
			if (pathbetween.Count >= 2 || skillname == "Throwing Knife")
			{
				CombatTileBehaviour runner = null;
				
				if (skillname == "Throwing Knife")
					runner = attacker.currentTile;
				else
					runner = pathbetween[pathbetween.Count - 2];
				
				List<CombatTileBehaviour> neighbourradius;
				List<CombatTileBehaviour> tempList;
				CombatGridManager.instance.GetRawHexesWithinDistance(runner, 7, 7, out neighbourradius, out tempList);
				
				bool otherfriends = false;
				
				//Checks if other friends are present
				foreach (CombatTileBehaviour tile in neighbourradius)
				{
					// Any unit on the same side as the attacker within 7 hexes, other than the
					// attacker, cancels the +10%.
					if (tile.currentVisitorCharacter != null && tile.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isNPC == attacker.isNPC && tile.currentVisitorCharacter.GetComponent<soStrategyCharacter>() != attacker)
					{
						otherfriends = true;
					}
				}
				
				if (!otherfriends)
					finalDamage *= 1.1f;
			}		
		}

		//adds damage modifier from options menu
		if (UnityEngine.GameObject.Find("OptionsMenu") != null)
		{
			// The follower multiplier is used when the target isNPC and the enemy multiplier when
			// it is not. Without an OptionsMenu object no scaling is done.
			float followerMod = UnityEngine.GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().followerDamage;
			float enemyMod = UnityEngine.GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().enemyDamage;
			if (this.isNPC)
			{
				finalDamage *= followerMod;
			}
			else 
			{
				finalDamage *= enemyMod;
			}
		}

		//Clamps the value at 0 or higher, but never above max FP
		finalDamage = Mathf.Clamp(finalDamage, 0, this.maxFocus);
		
		//Round down based on .5 or lower
		int finalDamage_ = Mathf.RoundToInt(finalDamage);

		// The result is clamped to maxFocus before rounding, so one hit never returns more than a
		// full focus bar.
		return finalDamage_;
	}

	/// <summary>
	/// The charge version of melee damage. It skips skill overrides, flanking and Deft Strike, and
	/// adds 5 per charge step. For example, 3 steps add 15 to the base before defence is applied.
	/// </summary>
	public virtual int CalculateMeleeDamageCharge(float attackerdamage, float attackeraccuracy, soStrategyCharacter attacker, bool isFlanking, int chargeCounter, int edgecase)
	{
		float totaldamage = attackerdamage + attackeraccuracy;

		//adds one charge step's worth of base damage (5FP per step)
		totaldamage += 5*chargeCounter;
		
		float modifier = 1 + UnityEngine.Random.Range(-0.10f, 0.10f);
		float tadefence = this.defence;

		if (attacker.hasPassive("Keen Eye"))
			tadefence -= Mathf.Min(7, this.equipdefence);
		if (hasPassive("Block"))
			tadefence += 5;

		//Putting a treshold on the effective defence
		tadefence = Mathf.Min(tadefence, 80.0f);

		//Is crit if edgecase is 1
		if (edgecase == 1)
			modifier = 1 + 0.10f;
		else if (edgecase == -1)
			modifier = 1 - 0.10f;

		float finalDamage = modifier * totaldamage * ((100.0f - tadefence) / 100.0f);

		// This checks Coordinate Attack on the target, not on the attacker as CalculateMeleeDamage
		// does.
		if (GetStatusEffects("Coordinate Attack").Count > 0)
			finalDamage *= 1.1f;

		//Sexism passive, but only works on opposite genders
		if (attacker.hasPassive("Sexist") && attacker.gender != this.gender)
			finalDamage *= 1.1f;
		
		//Avenger passive, gives 10% extra damage
		if (attacker.hasPassive("Avenger") && this.hasIncappedEnemy)
			finalDamage *= 1.1f;
		
		//Blood Thirsty Passive, gives 15% extra damage when in combat
		if (attacker.hasPassive("Blood Thirsty"))
			finalDamage *= 1.15f;
		
		//Lone Wolf passive, only effects Melee attacks and Throwing Knife
		if (attacker.hasPassive("Lone Wolf"))
		{
			List<CombatTileBehaviour> pathbetween = CombatGridManager.instance.GetPath(attacker.currentTile, this.currentTile);
			
			//Don't count last tile since it's the targeted tile
			if (pathbetween.Count >= 2)
			{
				CombatTileBehaviour runner = pathbetween[pathbetween.Count - 2];
				
				List<CombatTileBehaviour> neighbourradius;
				List<CombatTileBehaviour> tempList;
				CombatGridManager.instance.GetRawHexesWithinDistance(runner, 7, 7, out neighbourradius, out tempList);
				
				bool otherfriends = false;
				
				//Checks if other friends are present
				foreach (CombatTileBehaviour tile in neighbourradius)
				{
					if (tile.currentVisitorCharacter != null && tile.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isNPC == attacker.isNPC && tile.currentVisitorCharacter.GetComponent<soStrategyCharacter>() != attacker)
					{
						otherfriends = true;
					}
				}
				
				if (!otherfriends)
					finalDamage *= 1.1f;
			}		
		}

		//adds damage modifier from options menu
		if (UnityEngine.GameObject.Find("OptionsMenu") != null)
		{
			float followerMod = UnityEngine.GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().followerDamage;
			float enemyMod = UnityEngine.GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().enemyDamage;
			if (this.isNPC)
			{
				finalDamage *= followerMod;
			}
			else 
			{
				finalDamage *= enemyMod;
			}
		}

		//Clamps the value at 0 or higher, but never above max FP
		finalDamage = Mathf.Clamp(finalDamage, 0, this.maxFocus);
		
		//Round down based on .5 or lower
		int finalDamageRounded = Mathf.RoundToInt(finalDamage);
		return finalDamageRounded;
	}
	
	//Calculate damage by ranged weapon
	public virtual int CalculateRangedDamage(float attackerdamage, float attackeraccuracy, soStrategyCharacter attacker, bool isFlanking, string skillname, int edgecase)
    {
		// Only weapon damage is used here; attackeraccuracy is not added to the base. rangepen is
		// worked out but never used.
		float totaldamage = attackerdamage;
		
		//Penalty
		float rangepen = totaldamage * 0.10f;

		//Modifier via Crit and Defence
		float modifier = 1 + UnityEngine.Random.Range(-0.10f, 0.10f);
		float tadefence = this.defence;
		
		//Reduction Passive - Restoration
		if (attacker.hasPassive("Keen Eye"))
			tadefence -= Mathf.Min(7, this.equipdefence);
		// Against ranged attacks the target gains 5 defence from Evade, where melee uses Block.
		if (hasPassive("Evade"))
			tadefence += 5;

		//Putting a treshold on the effective defence
		tadefence = Mathf.Min(tadefence, 80.0f);
		
		//Is crit if edgecase is 1
		if (edgecase == 1)
			modifier = 1.10f;
		else if (edgecase == -1)
			modifier = 1 - 0.10f;

		float finaldamage = modifier * totaldamage * ((100.0f - tadefence) / 100.0f);
		
		// This reads Coordinate Attack from the target, the same as the charge version does.
		if (GetStatusEffects("Coordinate Attack").Count > 0)
			finaldamage *= 1.1f;
		
		//Sexism passive, but only works on opposite genders
		if (attacker.hasPassive("Sexist") && attacker.gender != this.gender)
			finaldamage *= 1.1f;
		
		//Avenger passive, gives 10% extra damage
		if (attacker.hasPassive("Avenger") && this.hasIncappedEnemy)
			finaldamage *= 1.1f;

		//Blood Thirsty Passive, gives 15% extra damage when in combat
		if (attacker.hasPassive("Blood Thirsty"))
			finaldamage *= 1.15f;
		
		//Lone Wolf passive, only effects Melee attacks and Throwing Knife
		if (attacker.hasPassive("Lone Wolf"))
		{
			CombatTileBehaviour sourceTileCoordinates = attacker.currentTile;
			
			// For an Acrobatic Strike on an adjacent target, Lone Wolf checks from the tile on the
			// far side of the target, if that tile exists.
			if (skillname == "Acrobatic Strike" && CombatGridManager.instance.GetAllNeighbourTiles(attacker.currentTile).Contains(this.currentTile))
			{
				CombatTileBehaviour oppositetarget = CombatGridManager.instance.GetOppositeTile(attacker.currentTile,this.currentTile);
				if (oppositetarget != null)
					sourceTileCoordinates = oppositetarget;
			}
			
			List<CombatTileBehaviour> neighbourradius;
			List<CombatTileBehaviour> tempList;
			CombatGridManager.instance.GetRawHexesWithinDistance(sourceTileCoordinates, 7, 7, out neighbourradius, out tempList);
			
			bool otherfriends = false;
			
			//Checks if other friends are present
			foreach (CombatTileBehaviour tile in neighbourradius)
			{
				if (tile.currentVisitorCharacter != null && tile.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isNPC == attacker.isNPC && tile.currentVisitorCharacter.GetComponent<soStrategyCharacter>() != attacker)
				{
					otherfriends = true;
				}
			}
			
			if (!otherfriends)
				finaldamage *= 1.1f;
			
		}

		// Cannon Blast replaces everything worked out above. It uses 30–50 damage (the integer
		// Range upper bound is exclusive) reduced only by equipment defence. For example, 40
		// damage against 10 equipment defence gives 36.
		if (skillname == "Cannon Blast")
		{
			if (edgecase == 1)
				finaldamage = 50.0f;
			else if (edgecase == -1)
				finaldamage = 30.0f;
			else
				finaldamage = UnityEngine.Random.Range(30, 51);
		
			//so incoming damage is effected by defence

			float tempdef = this.equipdefence;
			finaldamage *= (100.0f - tempdef)/100.0f;
		}

		//Clamps the value at 0 or higher
		finaldamage = Mathf.Clamp(finaldamage, 0, this.maxFocus);

		//adds damage modifier from options menu
		if (UnityEngine.GameObject.Find("OptionsMenu") != null)
		{
			float followerMod = UnityEngine.GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().followerDamage;
			float enemyMod = UnityEngine.GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().enemyDamage;
			if (this.isNPC)
			{
				finaldamage *= followerMod;
			}
			else 
			{
				finaldamage *= enemyMod;
			}
		}

		//Round down based on .5 or lower
		int finaldamage_ = Mathf.RoundToInt(finaldamage);

        return finaldamage_;
    }

	//Damages character by precalculated amound, but also checks for incap and exp
	public virtual void InflictPrecalculatedDamage()
	{
		Debug.Log("ABOUT TO INFLICT " + this.amounttoinflict + " DAMAGE");
		if (this.amounttoinflict > 0)
		{
			if (this.focus - this.amounttoinflict <= 0)
			{
				//Death validation log
				PlayerMessage.Instance.ShowMessage(this.characterName + _languageHandler.ShowTranslation(" is incapacitated", LanguagesSupported.en, false) + "!");
				this.focus = 0;
				this.wasIncapInCombat = true;

				//Crystal of Mictlan - Swap states, clear, and then return to incap state
				if(this.GetStatusEffects("Crystal of Mictlan").Count > 0)
				{
					// The team swap happens before ClearAllStatusEffects, while the Crystal effect
					// can still be seen, and the effect is removed directly afterwards.
					CombatManager.Instance.SwapUnitTeam(this,false);
					this.isNPC=true;
					this.RemoveStatusEffects("Crystal of Mictlan");
				}

				//break engaged state when incapacitated
				movesRemaining = 0;
				actionsRemaining = 0;
				attackOfOpportunityRemaining = 0;

				//Cleanup
				ClearAllStatusEffects();
				this.currentTile.CharacterDied();
				this.collider.enabled = false;

				//reset temporary modifiers
				this.temporaryDefence = 0f;
				this.temporaryMeleeAccuracy = 0f;
				this.temporaryMeleeDamage = 0f;
				this.temporaryRangedAccuracy = 0f;
				this.temporaryRangedDamage = 0f;

				maxMoves = originalMaxMoves;
				if (movesRemaining > maxMoves)
				{
					movesRemaining = maxMoves;
				}
				
				// The killer's phase and weapons are saved for the incapacitation screen. A
				// cannon, or damage with no manager such as traps or burning, stores empty weapons
				// in ranged mode.
				if (this.phasemanagerreference != null)
				{
					//Save phase information so that we see how they were incapped on death screen
					lastIncapPhase = phasemanagerreference.currentphase;
					if(this.phasemanagerreference.GetComponent<soCannon>() != null)
					{
							lastIncapMeleeWeapon = new Weapon(WeaponType.None);
							lastIncapRangedWeapon = new Weapon(WeaponType.None);
							lastIncapInRangedMode = true;
					}
					else
					{
						lastIncapMeleeWeapon = phasemanagerreference.MeleeWeapon;
						lastIncapRangedWeapon = phasemanagerreference.RangedWeapon;
						lastIncapInRangedMode = phasemanagerreference.InRangedMode;
					}
				}
				else
				{
					lastIncapPhase = currentphase;
					lastIncapMeleeWeapon = new Weapon(WeaponType.None);
					lastIncapRangedWeapon = new Weapon(WeaponType.None);
					lastIncapInRangedMode = true;
				}

				//Tutorial Controller - Can set tutorial sets active instead of the whole tutorial for better dynamic story integration
				if (!this.isNPC && GameObject.Find("SceneTransitionManager") != null)
				{
					GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CombatIncap);
				}
			
				CombatStepManager.Instance.deadcharacters.Add(this);
				Debug.Log("Character is dead");
				PlayImpactSound(true);
			}
			else
			{
				focus = focus - this.amounttoinflict;
				
				PlayImpactSound(false);
			}

			DisplayBlood();		
		}
		else
		{
			PlayImpactSound(false);
		}
	}
	
	protected void DisplayBlood()
	{
		// For each matching child particle system a detached clone is spawned and played. The
		// clone goes on playing while the character's own systems are left as they are.
		ParticleSystem[] particles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem part in particles)
		{
			//DEAL WITH CRITICALS HERE
			if(this.isBeingCritted)
			{
				//turn all non-ranged blood crits off; turn all ranged blood crits on
				//note: some ability animations (e.g. poison) begin with e.g. "BloodSprayRanged", so must make those exceptions
				if((this.currentphase != "Poison Update" && this.currentphase != "Fire Impact" && this.currentphase != "Burning Update" && this.currentphase != "Lantern" && this.currentphase != "Rebuke Move")
				   && (this.currentphase == "Spike Trap" || this.currentphase == "Cannon Blast" || this.currentphase == "Golden Spear" || CombatManager.Instance.GetTargetTypeForSkill(this.currentphase) == TargetType.EnemyRanged))
				{
					if(part.name.StartsWith("BloodSprayRangedCrit"))
					{
						GameObject clone = (GameObject)UnityEngine.Object.Instantiate(part.gameObject, part.transform.position, part.transform.rotation);
						clone.transform.parent = null;
						clone.GetComponent<ParticleSystem>().Play();
					}
				}
				else
				{
					if(part.name.StartsWith("BloodSprayMeleeCrit"))
					{
						GameObject clone = (GameObject)UnityEngine.Object.Instantiate(part.gameObject, part.transform.position, part.transform.rotation);
						clone.transform.parent = null;
						clone.GetComponent<ParticleSystem>().Play();
					}
				}
			}
			else
			{
				//turn all non-ranged blood on; turn all ranged blood off
				if((this.currentphase != "Poison Update" && this.currentphase != "Fire Impact" && this.currentphase != "Burning Update" && this.currentphase != "Lantern" && this.currentphase != "Rebuke Move")
				   && (this.currentphase == "Spike Trap" || this.currentphase == "Cannon Blast" || this.currentphase == "Golden Spear" || CombatManager.Instance.GetTargetTypeForSkill(this.currentphase) == TargetType.EnemyRanged))
				{
					if(part.name.Equals("BloodSprayRanged"))
					{
						GameObject clone = (GameObject)UnityEngine.Object.Instantiate(part.gameObject, part.transform.position, part.transform.rotation);
						clone.transform.parent = null;
						clone.GetComponent<ParticleSystem>().Play();
					}
				}
				else
				{
					if(part.name.Equals("BloodSprayMelee"))
					{
						GameObject clone = (GameObject)UnityEngine.Object.Instantiate(part.gameObject, part.transform.position, part.transform.rotation);
						clone.transform.parent = null;
						clone.GetComponent<ParticleSystem>().Play();
					}
				}
			}
		}
	}
	
	
	//Heals character by precalculated amound
	public void InflictPrecalculatedHeal()
	{
		// Healing is capped at maxFocus. A negative amount would lower focus, because it is not
		// checked.
		if(this.amounttoinflict + this.focus > this.maxFocus)
		{
			this.focus = this.maxFocus;
		}
		else
		{
			this.focus = this.focus + this.amounttoinflict;
		}
	}
	
	//Calculatess if the action hits the target
	//Returns true if it does hit
	//Returns false if it does not hit
	public bool CheckForHit(soStrategyCharacter target, string skillname)
	{
		//Calculate the chance to hit
		float chance = GetChanceToHit(target, skillname);
		Debug.Log("Total accuracy: " + chance);
		
		//Calculate if the action does hit
		float hitvalue = UnityEngine.Random.Range(0.0f,100.0f);
		// The roll is in [0,100) and is compared strictly, so a chance of 95 hits 95% of the time.
		if (hitvalue < chance)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	//Calculate the accuracy modified (but not precalculated) by distance
	public float GetChanceToHit(soStrategyCharacter target, string skillname)
	{
		//Distance modifier first
		int distance = CombatGridManager.instance.GetHexDistanceBetweenTiles(this.currentTile, target.currentTile) - 1;
		if (distance > 0 && this.hasPassive("Sharpshooter"))
			distance--;

		// Worked example: with decay 0.2 and modifier 3 the penalty is 10^0.6 ≈ 4. At distance 0
		// the penalty is 10^0 = 1.
		float modifier = distance;

		if (skillname == "Aimed Shot")
			modifier /= 2.0f;

		if (skillname == "Acrobatic Strike")
			modifier++;

		//Shouldn't need to determine if it's day of night damage here because if it's day, then the time damage modifier is 0, which is the same as not having a formula, but it looks cleaner to me
		//if Night
		//	hit% = accuracy - 10^(decay/0.65 * distance)
		//else
		//  hit% = accuracy - 10^(decay * distance)

		//for testing damage estimates in combat preview
		float accuracy = 0f;
		//if there's no grid to go off of, just use the default
		if(GameObject.Find("CombatGridInfo") == null)
			accuracy = rangedAccuracy - Mathf.Pow(10.0f, rangedDecay * modifier);
		else if(GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>().isNight && skillname != "Throwing Knife")
		{
			//Keen Eyes - The ability to see in the dark passive
			bool hasLight = false;
			List<CombatTileBehaviour> nearbyTiles;
			List<CombatTileBehaviour> tempTiles;
			// Night penalties apply only if no torch is within 3 hexes of the target. Night Vision
			// or a nearby light uses the day formula.
			CombatGridManager.instance.GetRawHexesWithinDistance(target.currentTile, 3, 3, out nearbyTiles, out tempTiles);
			
			for(int i = 0; i < nearbyTiles.Count; i++)
			{
				if( nearbyTiles[i].TorchVisitor != null)
				{
					hasLight = true;
					break;
				}
			}
			
			if(!hasLight)
			{
				if(this.hasPassive("Night Vision"))
				{
					accuracy = rangedAccuracy - Mathf.Pow(10.0f, rangedDecay * modifier);
				}
				else//normal night combat decay
				{
					// Dividing decay by 0.65 makes night penalties grow faster. For example, decay
					// 0.2 at modifier 3 gives 10^0.92 ≈ 8.3 instead of about 4.
					accuracy = rangedAccuracy - Mathf.Pow(10.0f, rangedDecay/0.65f * modifier);
				}
			}
			else
			{
				accuracy = rangedAccuracy - Mathf.Pow(10.0f, rangedDecay * modifier);
			}

		}
		else//if day
		{
			accuracy = rangedAccuracy - Mathf.Pow(10.0f, rangedDecay * modifier);
		}

		//Cover is still taken into account even if Throwing Knife is being used (that only ignores distance).
		List<GameObject> blocking = new List<GameObject>();
		// Both combatants are put on the ignore list, so their own bodies do not count as cover
		// between them.
		blocking.Add(this.gameObject);
		blocking.Add(target.gameObject);
		if (CombatGridManager.instance.isLOSBlockedByCover(this.currentTile, target.currentTile, blocking))
		{
			//Aim High Passive - Marksman's passive
			if(this.hasPassive("Aim High"))
			accuracy *= 0.75f;
			else
			accuracy *= 0.5f;
		}
	
		//Throwing knife skill
		if (skillname == "Throwing Knife")
		{
			accuracy = 100;//throwing knife has no accuracy considerations, so we might as well just set it now to accommodate for passives that add to its accuracy
		}
		else{
			if (skillname == "Quick Shot")
				accuracy -= 30.0f;
			
			//clamp before walk's additional guarantee of accuracy at near; otherwise walk does nothing for shooting someone in cover at long/medium ranges
			accuracy = Mathf.Clamp(accuracy, 5.0f, 95.0f);
			
			//Walk Your Shots Passive
			if(this.hasPassive("Walk Your Shots"))
				accuracy += GetWalkYourShotBonus(target);//walk your shots guarantees a minimum of 50% accuracy to hit when both the target is in cover and it has moved

			//Clamp the values again after the bonus
			accuracy = Mathf.Clamp(accuracy, 5.0f, 95.0f);
		}
		
		return accuracy;
	}

	#region External Methods

	/// <summary>
	/// Posts the attack result in the log, highlighted in yellow for crits or flanks, and as fading
	/// text above the target. A shield block is shown as a separate message first.
	/// </summary>
	protected virtual void PostAggressivePlayerMessage(soStrategyCharacter target)
	{
		string message = string.Empty + this.characterName + " ";
		//if Target used their Bronze Shield that should also be displayed in the message
		if (target.isShieldBlocking)
		{
			if(target.gender == CombatGender.Male)
			{
				PlayerMessage.Instance.ShowMessage(target.characterName + _languageHandler.ShowTranslation("uses his shield to partially block the incoming attack!", LanguagesSupported.en, false));
			}
			else
			{
				PlayerMessage.Instance.ShowMessage(target.characterName + _languageHandler.ShowTranslation("uses her shield to partially block the incoming attack!", LanguagesSupported.en, false));
			}
		}

		//Post Message as a persisting pop-up message on how much damage was taken
		if (target.isBeingFlanked)
		{
			message += _languageHandler.ShowTranslation("flanks and ", LanguagesSupported.en, false);
		}
		
		message = message + _languageHandler.ShowTranslation("uses ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation(currentphase, LanguagesSupported.en, false);

		if (target.amounttoinflict <= 0)
		{
			message = message + "," + _languageHandler.ShowTranslation(" which misses ", LanguagesSupported.en, false) + target.characterName + ".";
		}
		else
		{
			message = message + "," + _languageHandler.ShowTranslation(" which deals ", LanguagesSupported.en, false);
			if (target.isBeingCritted)
			{
				message += _languageHandler.ShowTranslation("a critical attack for ", LanguagesSupported.en, false);
			}
			if (target.GetComponent<soBarricade>() != null)
			{
				message = message + target.amounttoinflict.ToString() + _languageHandler.ShowTranslation(" damage to ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("Barricade", LanguagesSupported.en, false) + ".";
			}
			else
			{
				message = message + target.amounttoinflict.ToString() + _languageHandler.ShowTranslation(" damage to ", LanguagesSupported.en, false) + target.characterName + ".";
			}
			
		}

		if(target.isBeingCritted || target.isBeingFlanked)
		{
			PlayerMessage.Instance.ShowMessage(message, GUIStyleLibrary.Instance.TextColorYellow, false);
		}
		else
		{
			PlayerMessage.Instance.ShowMessage(message);
		}

		//Simultaneously post the above message near the character who is being hit on screen as quickly fading text
		CombatMessageManager.Instance.AddNewMessage(this.currentphase, string.Empty, CombatMessageManager.CombatMessageType.Inflict, target.AmountToInflict.ToString(), target.isBeingCritted, target.isShieldBlocking, target.GetFadingMessageStartPosition());
	}

	public Armour GetSoundArmourType()
	{
		Armour currentArmourLevel;
		
		// Named heavy characters are matched by prefix or substring of the object name. Renaming
		// their objects changes the sound set they get.
		if(name.StartsWith("Esteban") || name.Contains("Noriega") || name.Contains("Leandra") || 
		  ((name.StartsWith("Moctezuma") || name.StartsWith("Tepictoton")) && characterClass == CharacterClass.Champion))
		{
			currentArmourLevel = Armour.Heavy;
			
		}
		else if((equipdefence >= 6 && ((characterClass == CharacterClass.Scout || characterClass == CharacterClass.Assassin))) ||
		   (equipdefence >= 11 && characterClass == CharacterClass.Champion))
		{
			currentArmourLevel = Armour.Heavy;
		}
		else if(equipdefence >= 6 && (characterClass == CharacterClass.Champion || characterClass == CharacterClass.Hunter 
		                              || characterClass == CharacterClass.Trapper || characterClass == CharacterClass.Warrior))
		{
			currentArmourLevel = Armour.Light;
			
		}
		else
		{
			currentArmourLevel = Armour.Cloth;
		}
		
		return currentArmourLevel;
	}

	public virtual void PlayImpactSound(bool wasIncapped)
	{
		Armour currentArmourLevel = GetSoundArmourType();
		
		string attackType = string.Empty;
		//now we determine what sound we should be playing completely based on the gear
		if(this.phasemanagerreference != null)
		{
			// Cannon Blast returns here and plays no impact, block or vocal sound at all.
			if(currentphase == "Cannon Blast")
				{
					attackType = "Maquahuitl";
					return;
				}
			else if(currentphase == "Throwing Knife")
			{
				attackType = "Maquahuitl";

			}
			else if(currentphase == "Rebuke")
			{
				attackType = "Maquahuitl";
			}
			else if(phasemanagerreference.InRangedMode)
			{
				// A ranged hit plays the weapon's name as the sound key, and a miss adds "Missed"
				// to it. The sound key is then the attack type followed by the armour level.
				if(this.amounttoinflict > 0.1f)
					attackType = phasemanagerreference.RangedWeapon.type.ToString();
				else
					attackType = phasemanagerreference.RangedWeapon.type+"Missed";
			}
			else
			{
				attackType = phasemanagerreference.MeleeWeapon.type.ToString();
			}
		}
		else
		{
			switch(currentphase)
			{
			case "Lantern":
				attackType = "Maquahuitl";
				break;
			case "Burning Update":
				attackType = "Maquahuitl";
				break;
			case "Fire Impact":
				attackType = "Maquahuitl";
				break;
			case "Spike Trap":
				attackType = "Maquahuitl";
				break;
			case "Poison Update":
				attackType = "Maquahuitl";
				break;
			case "Golden Spear":
				attackType = "Maquahuitl";
				break;
			default:
				Debug.LogWarning("Selecting default sound for "+currentphase+" since it was not recognized");
				attackType = "Maquahuitl";
				break;
			}
		}
		
		// The block sound follows this character's own melee weapon. Weapon types other than
		// Maquahuitl and Sword play no sound when blocking.
		if(isShieldBlocking && phasemanagerreference!=null)
		{
			if(meleeWeapon.type == WeaponType.Maquahuitl)
				CombatAudioManager.Instance.PlaySoundOneShot("BlockWood", this.gameObject.transform);
			else if(meleeWeapon.type == WeaponType.Sword)
				CombatAudioManager.Instance.PlaySoundOneShot("BlockMetal", this.gameObject.transform);
		}
		else
		{
			CombatAudioManager.Instance.PlaySoundOneShot(attackType+currentArmourLevel.ToString(), this.gameObject.transform);
		}
		
		
		//if killed, play death sound; otherwise, if hit, play hit sound
		if(wasIncapped)
		{
			CombatAudioManager.Instance.PlaySoundOneShot("DeathVox"+ this.gender.ToString(), this.gameObject.transform);
		}
		else if(this.amounttoinflict > 0)
		{
			CombatAudioManager.Instance.PlaySoundOneShot("HitVox"+ this.gender.ToString(), this.gameObject.transform);
		}
	}
	
	public void PlayAttackSound()
	{
		if (currentphase == "Throwing Knife")
		{
			CombatAudioManager.Instance.PlaySoundOneShot(currentphase, this.gameObject.transform);
		}
		else if (currentphase == "Rebuke")
		{
			CombatAudioManager.Instance.PlaySoundOneShot(currentphase, this.gameObject.transform);
		}
		else if (currentphase == "Hailstorm")
		{
			// Hailstorm uses a sound that depends on the animation suffix.
			CombatAudioManager.Instance.PlaySoundOneShot("AttackHailstorm" + AnimationSuffix(), this.gameObject.transform);
		}
		else if (inRangedMode)
		{
			CombatAudioManager.Instance.PlaySoundOneShot("Attack" + rangedWeapon.type.ToString(), this.gameObject.transform);
		}
		else
		{
			CombatAudioManager.Instance.PlaySoundOneShot("Attack" + meleeWeapon.type.ToString(), this.gameObject.transform);
			// Only melee attacks add the attacker's voice sound.
			CombatAudioManager.Instance.PlaySoundOneShot("AttackVox"+ this.gender.ToString(), this.gameObject.transform);
		}
	}
	#endregion
}
