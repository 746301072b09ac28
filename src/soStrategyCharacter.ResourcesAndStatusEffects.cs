/*
 * Manages a combat character's per-turn resources, status effects, combat rolls and sounds. Turn
 * spending goes through UseMove, UseHalfMoves and UseAction, and ResetTurnRelatedRessources
 * refills moves, actions and attacks of opportunity. Status effects live in the statusEffects
 * list; the Pre Buff, Buff, Debuff and Poison updates each set currentphase, tick durations down,
 * drop expired entries and rebuild the temporary modifiers, and all but a damaging poison round
 * end with FinishedPhase. BuffUpdate zeroes the temporary fields that DebuffUpdate then subtracts
 * from, so BuffUpdate has to run first in a round or the debuff penalties are wiped.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public partial class soStrategyCharacter : GameProp {

	/// <summary>
	/// Chooses the looping footstep sound: certain named characters (two of them only as Champions)
	/// and heavily equipped units (defence 6 or more for Scouts and Civilians, 11 or more for
	/// Champions) get "Heavy", and every other case plays "Cloth".
	/// </summary>
	public void PlayLoopingMovementSound() {
		if (this.name.StartsWith ("Esteban") || this.name.Contains ("Noriega") || this.name.Contains ("Leandra") || (this.name.StartsWith ("Moctezuma") && this.characterClass == CharacterClass.Champion)
			|| (this.name.StartsWith ("Tepictoton") && this.characterClass == CharacterClass.Champion)) {
			CombatAudioManager.Instance.PlayLoopableMovementSound("Heavy", this.transform);
		} else if((this.equipdefence >=6 && (this.characterClass == CharacterClass.Scout || this.characterClass == CharacterClass.Civilian)) || (this.equipdefence >= 11 && this.characterClass == CharacterClass.Champion)) {
			CombatAudioManager.Instance.PlayLoopableMovementSound("Heavy", this.transform);
		} else {
			if(this.equipdefence >=6 && (this.characterClass == CharacterClass.Champion ||
			   								this.characterClass == CharacterClass.Hunter ||
			   						this.characterClass == CharacterClass.Trapper || this.characterClass == CharacterClass.Warrior)) {

					CombatAudioManager.Instance.PlayLoopableMovementSound("Cloth", this.transform);
			} else {
				CombatAudioManager.Instance.PlayLoopableMovementSound("Cloth", this.transform);
			}
		}
	}

	/// <summary>
	/// Plays the named one-shot sound at this character's own position.
	/// </summary>
	public void PlayAbilitySound(string abilityname) {
		CombatAudioManager.Instance.PlaySoundOneShot (abilityname, this.gameObject.transform);
	}

	/// <summary>
	/// Same sound, but placed at the given transform instead of this character.
	/// </summary>
	public void PlayAbilitySound(string abilityname, Transform externalPosition) {
		CombatAudioManager.Instance.PlaySoundOneShot (abilityname, externalPosition);
	}

	public void UseMove() {
		// Remove a move if there are remaining moves, else
		// remove an action
		if (movesRemaining == 0) {
			// With neither moves nor actions left nothing is spent; only a warning is logged.
			if (actionsRemaining == 0) {
				Debug.LogWarning("Out of movement, yet was able to keep moving. Acceptable with Taunt");
			} else {
				// Spending an action refills the move pool minus the move being taken now, so
				// maxMoves 6 leaves 5.
				movesRemaining = maxMoves - 1;
				UseAction();
			}
		} else {
			movesRemaining -= 1;	
		}
	}
	
	
	public void UseHalfMoves() {
		// Remove a move if there are remaining moves, else
		// remove an action
		if (movesRemaining == 0) {
			if (actionsRemaining == 0) {
				Debug.LogWarning("Out of movement, yet was able to keep moving. Acceptable with Taunt");
			} else {
				// Unlike UseMove, the refill is half of maxMoves with no move subtracted; integer
				// division turns 7 into 3.
				movesRemaining = maxMoves;
				movesRemaining = movesRemaining / 2;
				UseAction();
			}
		} else {
			// With moves left this costs a single move, the same as UseMove.
			movesRemaining -= 1;	
		}
	}
	
	public void ClearChargeCount() {
		chargeCount = 0;
	}

	// Lose random amounts of equipment points if the unit loses to an enemy combat unit
	public void LoseRandomEquipment() {
		if (equipMelee == 0 && equipdefence == 0 && equipRanged == 0) {
			Debug.Log("No equipment to lose");
			return; // No need to lose equipment if you don't have any!
		}
		
		List<int> possibleEquipment = new List<int>();	// creating a list with numbers corresponding to different types of equipment 
		if (equipMelee > 0) possibleEquipment.Add(0);	// that can be lost. If the unit has no equipment of this type, this can't be lost
		if (equipRanged > 0) possibleEquipment.Add(1);
		if (equipdefence > 0) possibleEquipment.Add(2);
		bool lostMelee = false;
		bool lostRanged = false;
		bool lostArmour = false;
		// Random.Range with int bounds excludes the upper bound, so each held equipment type is
		// equally likely; with two types the index is 0 or 1.
		int randomIndex = UnityEngine.Random.Range(0, possibleEquipment.Count);
		switch (possibleEquipment[randomIndex]) {
		case 0:	// losing melee equipment
			equipMelee--;
			lostMelee = true;
    		// Loss messages are shown only for player units.
    		if (! isNPC) PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" loses one Melee Equipment.", LanguagesSupported.en, false), GUIStyleLibrary.Instance.TextColorRedLight, false);
			break;
		case 1:	// losing ranged equipment
			equipRanged--;
			lostRanged = true;
			if (! isNPC) PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" loses one Ranged Equipment.", LanguagesSupported.en, false), GUIStyleLibrary.Instance.TextColorRedLight, false);
			break;
		case 2:	// losing armour
			equipdefence--;
			lostArmour = true;
			if (! isNPC) PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" loses one Defence Equipment.", LanguagesSupported.en, false), GUIStyleLibrary.Instance.TextColorRedLight, false);
			break;
		}
    // Keeping track of equipment lost
		if (possibleEquipment.Count > 0 && !isNPC && GameObject.Find("SceneTransitionManager") != null) {
			SceneTransitionManager sceneTransitionManager = GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>();
			// Finds this unit's position in friendlyunits and updates the same index in
			// equipmentLostList, so the two lists have to stay in the same order; an index past
			// the end of the tracking list is skipped.
			for (int x = 0; x < CombatManager.Instance.friendlyunits.Count; x++) {
				if (CombatManager.Instance.friendlyunits[x] == this && x <= sceneTransitionManager.equipmentLostList.Count - 1) {
					// Counts the loss and mirrors it onto the matching stat of the stored follower
					// record.
					sceneTransitionManager.equipmentLostList[x].equipmentLost++;
					if (lostMelee) {
						sceneTransitionManager.equipmentLostList[x].follower.EquipmentMelee--;
					} else if (lostRanged) {
						sceneTransitionManager.equipmentLostList[x].follower.EquipmentRanged--;
					} else if (lostArmour) {
						sceneTransitionManager.equipmentLostList[x].follower.EquipmentArmour--;
					} else {
						Debug.LogError("Equipment loss error");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Zeroes only moves; any remaining action stays available.
	/// </summary>
	public void UseAllMoves() {
			movesRemaining = 0;
	}

	/// <summary>
	/// Clamped at zero so an extra call leaves zero rather than a negative count.
	/// </summary>
	public void UseAction() {
		actionsRemaining -= 1;
		if (actionsRemaining < 0) actionsRemaining = 0;
	}
	
	/// <summary>
	/// Same clamp at zero, for attacks of opportunity.
	/// </summary>
	public void UseAttackOfOpportunity() {
		attackOfOpportunityRemaining -= 1;
		if (attackOfOpportunityRemaining < 0) attackOfOpportunityRemaining = 0;
	}
	
	public void UseRemainingMoves() {
		movesRemaining = 0;
	}
	
	/// <summary>
	/// Adds the moves an unused action would refill: 2 moves left, maxMoves 6 and an action give 8.
	/// </summary>
	public int GetMaxMovementDistanceIncludingAction() {
		if (actionsRemaining > 0) return movesRemaining + maxMoves;
		return movesRemaining;
		
	}
	
	/// <summary>
	/// Restores maxMoves from originalMaxMoves first, undoing the halving Crippled applies in
	/// DebuffUpdate, then refills moves, one action and one attack of opportunity, or two with the
	/// Opportunist passive.
	/// </summary>
	public void ResetTurnRelatedRessources() {
		// Set how many moves remaining is equal to the total amount of moves this unit gets per turn
		if (isAlive()) {
			maxMoves = originalMaxMoves;
			movesRemaining = maxMoves;
			actionsRemaining = 1;
			if (hasPassive("Opportunist")) attackOfOpportunityRemaining = 2;
			else attackOfOpportunityRemaining = 1;
		} else {
			maxMoves = originalMaxMoves;
			movesRemaining = 0;
			actionsRemaining = 0;
			attackOfOpportunityRemaining = 0;
		}
	}
	
	public bool isAlive() {
		// Focus of 0.1 or less counts as incapacitated, so a small leftover fraction is not alive.
		if (focus > 0.1f)
		return true;
		
		return false;
	}

	/// <summary>
	/// Animation names are built by appending this suffix, so the current weapon mode picks the
	/// clip set.
	/// </summary>
	public string AnimationSuffix (){
		if (InRangedMode) {
			return rangedAnimationSuffix;	
		}
		return meleeAnimationSuffix;
	}

	public void ClearQBuff() {
		RemoveStatusEffects("Quick Shot");
	}
	
	public void ClearIBuff() {
		RemoveStatusEffects("Interrupt");
	}

	public bool CriticalRoll(soStrategyCharacter possibleTarget) {
		// A pending Anticipate Opening guarantees the critical and is consumed; every effect of
		// that name is removed.
		if (GetStatusEffects("Anticipate Opening").Count > 0) {
			RemoveStatusEffects("Anticipate Opening");
			return true;
		}
		// The base chance is half of Morale in percent, scaled by the attacker's passive and the
		// target's: Morale 40 gives 20, Fortune Favoured makes it 30, and a target with Dodge
		// brings it to 15.
		int morale = Morale / 2;
		if (hasPassive("Fortune Favoured")) {
			float tempMorale = (float)morale;
			tempMorale *= 1.5f;
			morale = Mathf.RoundToInt(tempMorale);
		}
		
		if (possibleTarget != null && possibleTarget.hasPassive("Dodge")) {
			float tempMorale = (float)morale;
			tempMorale *= 0.5f;
			morale = Mathf.RoundToInt(tempMorale);
		}

		// Point Blank
		if (hasPassive("Point Blank") && possibleTarget != null) {
			// In these ranged-type phases a target among the characters GetNeighbourCharactersTeam
			// returns for this tile is always a critical, checked before the random roll.
			if (currentphase == "Ranged Attack" || currentphase == "Aimed Shot" || currentphase == "Quick Shot" || currentphase == "Poison Sting") {
				if (CombatGridManager.instance.GetNeighbourCharactersTeam(currentTile, !isNPC).Contains(possibleTarget)) {
					return true;
				}
			}
		}
		
		// Random.Range(1,101) yields 1 to 100, so a chance of 15 succeeds on 15 of 100 rolls; zero
		// or negative morale never succeeds here.
		if (morale > 0 && UnityEngine.Random.Range(1,101) <= morale) {
			return true;
		}
		return false;
	}

	public virtual bool ShieldBlockRoll() {
		if (inRangedMode) return false;
		if (meleeWeapon.type != WeaponType.Maquahuitl) return false;
		
		if (GetStatusEffects("Stun").Count > 0) return false;
		
		if (UnityEngine.Random.Range(1,101) <= 25) {
			// The chance is 25 in 100, only in melee with a macuahuitl and while not
			// stunned.
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Runs while the incapacitation clip plays; each fall sound fires when Time.time passes phase
	/// start plus impact timing plus the weapon's knee or body fall delay, and the soundactivation
	/// flags keep later calls from playing it again.
	/// </summary>
	public void CheckForDeathSounds() {
		if (currentanimation.StartsWith ("IncapBegin")) {
			Weapon weapon= null;
			if (inRangedMode) {
				weapon = rangedWeapon;
			} else {
				weapon = meleeWeapon;
			}

			// The armour type picks the sound variant by appending its enum name, as in FallKnees
			// plus that name.
			Armour armourType = GetSoundArmourType();
			
			// With a phase manager its Impacttiming is used; otherwise the character's own
			// impacttiming.
			if (phasemanager != null) {
		
				if (!soundactivation1 && TimingLibrary.Instance.HasKneeFallSound(weapon) && phasestarttime+phasemanager.Impacttiming+TimingLibrary.Instance.GetFallTiming(false, weapon) < Time.time) {
					CombatAudioManager.Instance.PlaySoundOneShot("FallKnees"+armourType.ToString(), this.transform);
					soundactivation1 = true;
				}
				if (!soundactivation2 && TimingLibrary.Instance.HasBodyFallSound(weapon) && phasestarttime+phasemanager.Impacttiming+TimingLibrary.Instance.GetFallTiming(true, weapon) < Time.time) {
					CombatAudioManager.Instance.PlaySoundOneShot("FallBody"+armourType.ToString(), this.transform);
					soundactivation2 = true;
				}
				
			} else {
				
				if (!soundactivation1 && TimingLibrary.Instance.HasKneeFallSound(weapon) && phasestarttime+impacttiming+TimingLibrary.Instance.GetFallTiming(false, weapon) < Time.time) {
					CombatAudioManager.Instance.PlaySoundOneShot("FallKnees"+armourType.ToString(), this.transform);
					soundactivation1 = true;
				}
				if (!soundactivation2 && TimingLibrary.Instance.HasBodyFallSound(weapon) && phasestarttime+impacttiming+TimingLibrary.Instance.GetFallTiming(true, weapon) < Time.time) {
					CombatAudioManager.Instance.PlaySoundOneShot("FallBody"+armourType.ToString(), this.transform);
					soundactivation2 = true;
				}
			}
			
		}
	}

	public virtual Vector3 GetFadingMessageStartPosition() {
		// Floating messages start one unit above the FocusBar found under the FocusDisplay child.
		return transform.FindChild("FocusDisplay").FindChild("FocusBar").transform.position+Vector3.up*1.0f;
	}
	
	public List<CombatStatusEffect> GetStatusEffects(string statusname) {
		// Returns a new list, so callers can remove the found effects from statusEffects while
		// looping over it.
		List<CombatStatusEffect> returnlist = new List<CombatStatusEffect>();
		for (int i=0;i<statusEffects.Count;i++) {
			if (statusEffects[i].statusname == statusname) {
				returnlist.Add(statusEffects[i]);
			}
		}
		return returnlist;
	}
	
	public List<CombatStatusEffect> GetDisplayableStatusEffects() {
		// Hides Quick Shot and every Walk Your Shots tier, and lists each remaining status name
		// once, keeping the first entry found.
		List<CombatStatusEffect> returnlist = new List<CombatStatusEffect>();
		for (int i=0;i<statusEffects.Count;i++) {
			if (statusEffects[i].statusname == "Quick Shot" || statusEffects[i].statusname == "Walk Your Shots ONE"
			   	|| statusEffects[i].statusname == "Walk Your Shots TWO" || statusEffects[i].statusname == "Walk Your Shots THREE"
			    || statusEffects[i].statusname == "Walk Your Shots FOUR" || statusEffects[i].statusname == "Walk Your Shots FIVE") continue;
			
			bool statuspresent = false;
			for (int j=0;j<returnlist.Count;j++) {
				if (returnlist[j].statusname == statusEffects[i].statusname) {
					statuspresent = true;
					break;
				}
			}
			if (!statuspresent) returnlist.Add(statusEffects[i]);
		}
		return returnlist;
	}

	public virtual void RemoveStatusEffect(CombatStatusEffect statusEffect) {
		if (statusEffect != null) {
			statusEffects.Remove(statusEffect);
		}
	}
	
	public virtual void RemoveStatusEffects(string statusname) {
		// Works on the copy from GetStatusEffects, so removing from statusEffects doesn't disturb
		// the loop.
		List<CombatStatusEffect> effects = GetStatusEffects(statusname);
		for (int i=effects.Count-1;i>=0;i--) {
			RemoveStatusEffect(effects[i]);
		}
	}
	
	/// <summary>
	/// Removes only the named effects whose origin is the given character, leaving the same status
	/// from other sources in place.
	/// </summary>
	public virtual void RemoveStatusEffects(string statusname, soStrategyCharacter origin) {
		List<CombatStatusEffect> effects = GetStatusEffects(statusname);
		Debug.Log("Amount of guard effects: "+effects.Count+" , where it has "+statusEffects.Count+" buffs/debuffs in total. That unit's focus is "+focus+", the defense is "+defence+" and the moves remaining is "+movesRemaining);
		for (int i=effects.Count-1;i>=0;i--) {
			Debug.Log("Checking Guardeffect #"+i+" with originname "+effects[i].origin);
			if (effects[i].origin == origin) {
				
				RemoveStatusEffect(effects[i]);
			}
		}
	}
	
	
	
	public virtual void AddStatusEffect(CombatStatusEffect statuseffect) {
		// A dead character only triggers an error log; the effect is still added.
		if (!isAlive()) {
			Debug.LogError("Trying to add debuff "+statuseffect.statusname+", but character is dead.");
		}
		
		statusEffects.Add(statuseffect);
		// Three status names are added silently; every other one shows a floating message at the
		// character.
		if (statuseffect.statusname != "Quick Shot" && statuseffect.statusname != "Guarded" && statuseffect.statusname != "Gutierrez Banner") {
			CombatMessageManager.Instance.AddNewMessage(String.Empty,statuseffect.statusname, CombatMessageManager.CombatMessageType.StatusEffect, string.Empty, false, false, GetFadingMessageStartPosition());
		}
	}
	
	/// <summary>
	/// Adds amount to the duration; the update phases pass -1 each round and Crystal expiry passes
	/// +1.
	/// </summary>
	public virtual void UpdateDurationOnStatusEffect(CombatStatusEffect statuseffect, int amount) {
		if (statuseffect != null) {
			statuseffect.duration += amount;
		}
	}
	
	public virtual void ClearAllStatusEffects() {
		statusEffects.Clear();

	}
	
	/// <summary>
	/// Walk Your Shots stacks in five tiers per shooter: the first tier from this shooter found on
	/// the target is replaced by the next one, with FIVE staying at FIVE (TWO becomes THREE); with
	/// none found the target gets ONE.
	/// </summary>
	public void ApplyWalkYourShots(soStrategyCharacter target) {
		// Cannons and barricades never receive the effect.
		if (target.GetComponent<soCannon>() != null || target.GetComponent<soBarricade>()) {
			return;
		}
		
		CombatStatusEffect alreadyApplied = null;
		string walkStatus = string.Empty;
		for (int i=0;i<5;i++) {
			switch (i) {
				case 0: walkStatus = "Walk Your Shots ONE"; break;
				case 1: walkStatus = "Walk Your Shots TWO"; break;
				case 2: walkStatus = "Walk Your Shots THREE"; break;
				case 3: walkStatus = "Walk Your Shots FOUR"; break;
				case 4: walkStatus = "Walk Your Shots FIVE"; break;
			}
			List<CombatStatusEffect> walkEffects = target.GetStatusEffects(walkStatus);
			for (int j=0;j<walkEffects.Count;j++) {
				if (walkEffects[j].origin == this) {
					alreadyApplied = walkEffects[j];
					break;
				}
			}
			if (alreadyApplied != null) {
				target.RemoveStatusEffects(walkStatus, this);
				switch (i) {
					case 0: walkStatus = "Walk Your Shots TWO"; break;
					case 1: walkStatus = "Walk Your Shots THREE"; break;
					case 2: walkStatus = "Walk Your Shots FOUR"; break;
					case 3: walkStatus = "Walk Your Shots FIVE"; break;
					case 4: walkStatus = "Walk Your Shots FIVE"; break;
				}
				// The very long duration keeps the effect in place; none of the update phases here
				// tick it.
				target.AddStatusEffect(new CombatStatusEffect(walkStatus, 999999, this, 0.0f));
				PlayerMessage.Instance.ShowMessage(characterName+_languageHandler.ShowTranslation(" reapplies Walk Your Shots on ", LanguagesSupported.en, false)+target.characterName+".");
				return;
			}
		}
		//not yet reapplied or applied
		target.AddStatusEffect(new CombatStatusEffect("Walk Your Shots ONE", 999999, this, 0.0f));
		PlayerMessage.Instance.ShowMessage(characterName+_languageHandler.ShowTranslation(" applies Walk Your Shots on ", LanguagesSupported.en, false)+target.characterName+".");
	}
	
	/// <summary>
	/// Returns 5 per tier of this shooter's stack on the target, so THREE gives 15; cannons,
	/// barricades or no stack give 0.
	/// </summary>
	public float GetWalkYourShotBonus(soStrategyCharacter target) {
		if (target.GetComponent<soCannon>() != null || target.GetComponent<soBarricade>()) {
			return 0.0f;
		}

		CombatStatusEffect alreadyApplied = null;
		string walkStatus = string.Empty;
		for (int i=0;i<5;i++) {
			switch (i) {
				case 0: walkStatus = "Walk Your Shots ONE"; break;
				case 1: walkStatus = "Walk Your Shots TWO"; break;
				case 2: walkStatus = "Walk Your Shots THREE"; break;
				case 3: walkStatus = "Walk Your Shots FOUR"; break;
				case 4: walkStatus = "Walk Your Shots FIVE"; break;
			}
			List<CombatStatusEffect> walkEffects = target.GetStatusEffects(walkStatus);
			for (int j=0;j<walkEffects.Count;j++) {
				if (walkEffects[j].origin == this) {
					float bonus = (float)(i+1);
					return bonus*5.0f;
				}
			}
		}
		return 0.0f;
	}
	
	/// <summary>
	/// Ticks every known ability's cooldown, counts a round spent incapacitated when focus is gone,
	/// then ends the phase.
	/// </summary>
	public virtual void CooldownUpdate() {
		for (int i=0;i<knownAbilities.Count;i++) {
			knownAbilities[i].Upkeep();
		}
		
		if (!isAlive()) {
			incappedRounds++;
		}
	FinishedPhase();
	}
	
	/// <summary>
	/// Creates an empty list when none exists, so a null list reads as having no passives.
	/// </summary>
	public bool hasPassive(string abilityname) {
		if (passiveAbilities == null) {
			passiveAbilities = new List<string>();
		}
		
		if (passiveAbilities.Contains(abilityname)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Scared only for an NPC Civilian in melee with a dagger or knife during an OpenBattle; every
	/// other case returns false.
	/// </summary>
	public bool IsScared (){
		if (characterClass != CharacterClass.Civilian) {
						return false;
		} else if (inRangedMode) {
			return false;
		} else if (meleeWeapon.type != WeaponType.Dagger && meleeWeapon.type != WeaponType.Knife) {
			return false;
		}else if (!isNPC) {
			return false;
		} else if (CombatLoader.combatMode != CombatMode.OpenBattle) {
			return false;
		}
		return true;
	}

    /// <summary>
    /// Scared civilians idle on the IdleScared clip, everyone else on Idle, both with the
    /// weapon-mode suffix.
    /// </summary>
    public string GetIdleDefaultName()
    {
        if (characterClass == CharacterClass.Civilian && IsScared())
        {
            return "IdleScared" + AnimationSuffix();
        }

       return "Idle" + AnimationSuffix();
    }

	/* Checking this for number of abilities that are not for weapons, in the battle info GUI */
	public int GetNumberPassiveAbilitiesBattleInfoGUI() {
		if (passiveAbilities == null) {
			passiveAbilities = new List<string>();
		}
		
		HashSet<string> passiveAbilitiesDisplay = new HashSet<string>();
		passiveAbilitiesDisplay.Add("Weapon: Blowgun");
		passiveAbilitiesDisplay.Add("Weapon: Bow");
		passiveAbilitiesDisplay.Add("Weapon: Dagger");
		passiveAbilitiesDisplay.Add("Weapon: Pole-arm");
		passiveAbilitiesDisplay.Add("Weapon: Macuahuitl");
		passiveAbilitiesDisplay.Add("Weapon: Rifle");
		passiveAbilitiesDisplay.Add("Weapon: Spear");
		passiveAbilitiesDisplay.Add("Weapon: Sword");
		
		int count = 0;
		foreach (string s in passiveAbilities) {
			if (passiveAbilitiesDisplay.Contains(s)) {
				count++;
			}
		}
		// Subtracts the eight weapon entries, counting each occurrence, so 5 passives including
		// "Weapon: Bow" give 4.
		return passiveAbilities.Count-count;
	} 
	
	/// <summary>
	/// Ticks Crystal of Mictlan and Guard; only the first entry's duration is read and lowered, and
	/// expiry removes every entry of that name.
	/// </summary>
	public void PreBuffUpdate() {
		currentphase = "Pre Buff Update";
		List<CombatStatusEffect> crystalEffects = GetStatusEffects("Crystal of Mictlan");
		if (crystalEffects.Count > 0) {
			if (crystalEffects[0].duration <= 1) {
				// Crystal is no longer active
				RemoveStatusEffects("Crystal of Mictlan");
				// Enemy targets are no longer priority targets
				CombatManager.Instance.SwapUnitTeam(this, false);
				isNPC = true;
				// The cloak drops down, and poison and burning effects immediately affect the character
				List<CombatStatusEffect> poisonEffects = GetStatusEffects("Poison");
				// Lengthening by one shifts which PoisonUpdate rounds deal damage; 4 becomes 5, a
				// damage round.
				foreach (CombatStatusEffect effect in poisonEffects) {
					UpdateDurationOnStatusEffect(effect, 1);
				}
				
				List<CombatStatusEffect> burningEffects = GetStatusEffects("Burning");
				foreach (CombatStatusEffect effect in burningEffects) {
					UpdateDurationOnStatusEffect(effect, 1);
				}

			} else {
				UpdateDurationOnStatusEffect(crystalEffects[0], -1);
			}
		}

		List<CombatStatusEffect> guardEffects = GetStatusEffects("Guard");
		if (guardEffects.Count > 0) {
			if (guardEffects[0].duration <= 1) {
				// Guard is no longer active
				RemoveStatusEffects("Guard");
			} else {
				UpdateDurationOnStatusEffect(guardEffects[0], -1);
			}
		}

		FinishedPhase();
		
	}

	
	/// <summary>
	/// Rebuilds the temporary modifiers from zero each round, so effects add their amounts only
	/// while active; Guarded is cleared before CheckForGuard and CheckForBanner run.
	/// </summary>
	public void BuffUpdate() {
		currentphase = "Buff Update";
		temporaryDefence = 0.0f;
		temporaryMeleeAccuracy = 0.0f;
		temporaryMeleeDamage = 0.0f;
		temporaryRangedAccuracy = 0.0f;
		temporaryRangedDamage = 0.0f;
		temporaryMorale = 0;
		ClearChargeCount();
		RemoveStatusEffects("Guarded");
		CheckForGuard();
		CheckForBanner();
		// Timed effects share one pattern: at duration 1 or less the effect is removed, otherwise
		// it loses one and applies its amount, so a Defend with duration 3 adds to defence for two
		// updates and is gone on the third.
		List<CombatStatusEffect> interruptEffects = GetStatusEffects("Interrupt");
		for (int i=interruptEffects.Count-1;i>=0;i--) {
			if (interruptEffects[i].duration <= 1) {
				// Interruption is no longer active
				RemoveStatusEffect(interruptEffects[i]);
				interruptEffects.RemoveAt(i);
			} else {
				UpdateDurationOnStatusEffect(interruptEffects[i], -1);
			}
		}
		
		// Sneak and Quick Shot last only until the next buff update.
		List<CombatStatusEffect> sneakEffects = GetStatusEffects("Sneak");
		for (int i=sneakEffects.Count-1;i>=0;i--) {
			RemoveStatusEffect(sneakEffects[i]);
			sneakEffects.RemoveAt(i);
		}
		
		List<CombatStatusEffect> logisticsEffects = GetStatusEffects("Logistics");
		for (int i=logisticsEffects.Count-1;i>=0;i--) {
			if (logisticsEffects[i].duration <= 1) {
				// Logistics is no longer active
				RemoveStatusEffect(logisticsEffects[i]);
				logisticsEffects.RemoveAt(i);
			} else {
				UpdateDurationOnStatusEffect(logisticsEffects[i], -1);
			}
		}
		
		List<CombatStatusEffect> quickShotEffects = GetStatusEffects("Quick Shot");
		for (int i=quickShotEffects.Count-1;i>=0;i--) {
			RemoveStatusEffect(quickShotEffects[i]);
			quickShotEffects.RemoveAt(i);
		}
		
		List<CombatStatusEffect> fadefensEffects = GetStatusEffects("Flawless Defence");
		for (int i=fadefensEffects.Count-1;i>=0;i--) {
			if (fadefensEffects[i].duration <= 1) {
				// Flawless defense is no longer active
				RemoveStatusEffect(fadefensEffects[i]);
				fadefensEffects.RemoveAt(i);
			} else {
				UpdateDurationOnStatusEffect(fadefensEffects[i], -1);
				temporaryDefence += fadefensEffects[i].amount1;
			}
		}

		List<CombatStatusEffect> defendEffects = GetStatusEffects("Defend");
		for (int i=defendEffects.Count-1;i>=0;i--) {
			if (defendEffects[i].duration <= 1) {
				// Defense is no longer active
				RemoveStatusEffect(defendEffects[i]);
				defendEffects.RemoveAt(i);
			} else {
				UpdateDurationOnStatusEffect(defendEffects[i], -1);
				temporaryDefence += defendEffects[i].amount1;
			}
		}
		
		List<CombatStatusEffect> amuletEffects = GetStatusEffects("Amulet");
		for (int i=amuletEffects.Count-1;i>=0;i--) {
			if (amuletEffects[i].duration <= 1) {
				// Amulet is no longer active
				RemoveStatusEffect(amuletEffects[i]);
				amuletEffects.RemoveAt(i);
			} else {
				UpdateDurationOnStatusEffect(amuletEffects[i], -1);
				temporaryMorale += Mathf.RoundToInt(amuletEffects[i].amount1);
			}
		}
		
		List<CombatStatusEffect> bloodthirstyEffects = GetStatusEffects("Blood Thirsty");
		for (int i=bloodthirstyEffects.Count-1;i>=0;i--) {
			Debug.Log ("Bloodthirsty duration before is: " + bloodthirstyEffects[i].duration);
			if (bloodthirstyEffects[i].duration <= 1) {
				RemoveStatusEffect(bloodthirstyEffects[i]);
				bloodthirstyEffects.RemoveAt(i);
			} else {
				UpdateDurationOnStatusEffect(bloodthirstyEffects[i], -1);
			}
		}
		
		// These three are removed every round regardless of duration.
		RemoveStatusEffects("Coordinate Attack");
		RemoveStatusEffects("Tactical Move");
		RemoveStatusEffects("Spot Traps");

		FinishedPhase();
		
	}
	
	public void DebuffUpdate() {
		// Uses the same expiry pattern as BuffUpdate, subtracting from the shared temporary
		// modifiers.
		currentphase = "Debuff Update";
		List<CombatStatusEffect> crippledEffects = GetStatusEffects("Crippled");
		for (int i=crippledEffects.Count-1;i>=0;i--) {
			if (crippledEffects[i].duration <= 1) {
				// Crippled is no longer active
				RemoveStatusEffect(crippledEffects[i]);
				crippledEffects.RemoveAt(i);
			} else {
				UpdateDurationOnStatusEffect(crippledEffects[i], -1);
				// Each active Crippled halves maxMoves again and refills moves to match: 7 becomes
				// 3, and two effects give 1; ResetTurnRelatedRessources restores the original.
				maxMoves = maxMoves/2;
				movesRemaining = maxMoves;
			}
		}
		
		List<CombatStatusEffect> stunEffects = GetStatusEffects("Stun");
		for (int i=stunEffects.Count-1;i>=0;i--) {
			if (stunEffects[i].duration <= 1) {
				// Stun is no longer active
				RemoveStatusEffect(stunEffects[i]);
				stunEffects.RemoveAt(i);
			} else if (stunEffects[i].duration >= 2) {
				movesRemaining = 0;
				actionsRemaining = 0;
				attackOfOpportunityRemaining = 0;
				UpdateDurationOnStatusEffect(stunEffects[i], -1);
			} else {
				UpdateDurationOnStatusEffect(stunEffects[i], -1);
			}
		}
		
		List<CombatStatusEffect> distractionEffects = GetStatusEffects("Distraction");
		for (int i=distractionEffects.Count-1;i>=0;i--) {
			if (distractionEffects[i].duration <= 1) {
				// Distraction is no longer active
				RemoveStatusEffect(distractionEffects[i]);
				distractionEffects.RemoveAt(i);
			} else {
				UpdateDurationOnStatusEffect(distractionEffects[i], -1);
				// amount1 lowers melee damage and amount2 ranged damage.
				temporaryMeleeDamage -= distractionEffects[i].amount1;
				temporaryRangedDamage -= distractionEffects[i].amount2;
			}
		}
		
		List<CombatStatusEffect> exposeWeaknessEffects = GetStatusEffects("Expose Weakness");
		for (int i=exposeWeaknessEffects.Count-1;i>=0;i--) {
			if (exposeWeaknessEffects[i].duration <= 1) {
				// Expose Weakness is no longer active
				RemoveStatusEffect(exposeWeaknessEffects[i]);
				exposeWeaknessEffects.RemoveAt(i);
			} else {
				UpdateDurationOnStatusEffect(exposeWeaknessEffects[i], -1);
				temporaryDefence -= exposeWeaknessEffects[i].amount1;
			}
		}
		
		List<CombatStatusEffect> cursedEffects = GetStatusEffects("Curse");
		for (int i=cursedEffects.Count-1;i>=0;i--) {
			if (cursedEffects[i].duration <= 1) {
				// Curse is no longer active
				RemoveStatusEffect(cursedEffects[i]);
				cursedEffects.RemoveAt(i);
			} else {
				UpdateDurationOnStatusEffect(cursedEffects[i], -1);
				// Curse uses amount1 for ranged accuracy and amount2 for defence.
				temporaryRangedAccuracy -= cursedEffects[i].amount1;
				temporaryDefence -= cursedEffects[i].amount2;
			}
		}
		
		FinishedPhase();
		
	}

	/// <summary>
	/// Poison damages only on odd durations from 9 down to 1; even rounds just lose one and end the
	/// phase, while a damage round sets up the hit animation and leaves the phase open without
	/// lowering the duration.
	/// </summary>
	public virtual void PoisonUpdate() {
		phasestarttime = Time.time;
		currentphase = "Poison Update";
		if (GetStatusEffects("Poison").Count <= 0) {
			FinishedPhase();
		} else {
			CombatStatusEffect poisonEffect = GetStatusEffects("Poison")[0];
			if (poisonEffect.duration == 1 || poisonEffect.duration == 3 || poisonEffect.duration == 5 || poisonEffect.duration == 7
			    || poisonEffect.duration == 9) {
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowCharacter, transform);

				GetComponentInChildren<CombatFocusDisplay>().Render = true;


				amounttoinflict = GetPoisonDamage(poisonEffect.duration);
				// Lethal damage plays the incapacitation clip; otherwise a stunned, scared or
				// plain hit clip.
				if (amounttoinflict >= focus) {
					currentanimation = "IncapBegin"+AnimationSuffix();
				} else if (GetStatusEffects("Stun").Count > 0) {
					currentanimation = "StunnedHit"+AnimationSuffix();
				} else if (IsScared()){
					currentanimation = "RangedHitToScared"+AnimationSuffix();
				} else {
					currentanimation = "RangedHitTo"+AnimationSuffix();
				}

				impacttiming = 0.2f;

				TimingLibrary.Instance.GetTimings(currentanimation, this);
				// animationtiming and endtiming are summed into running offsets after the 0.2
				// impact.
				animationtiming = impacttiming + animationtiming;

				endtiming = animationtiming+endtiming;
			}else{
				UpdateDurationOnStatusEffect(poisonEffect, -1);
				FinishedPhase();
			}

		}
	}

	/// <summary>
	/// Damage grows as the duration counts down; int Random.Range excludes the top, so 9 deals 1 to
	/// 2, 5 deals 5 to 10 and 1 deals 10 to 20, and any other duration logs an error and returns 0.
	/// </summary>
	protected int GetPoisonDamage(int duration){
		int amount = 0;
		switch (duration){
		case 9:
			amount = UnityEngine.Random.Range(1,3);
			return amount;
		case 7:
			amount = UnityEngine.Random.Range(3,7);
			return amount;
		case 5:
			amount = UnityEngine.Random.Range(5,11);
			return amount;
		case 3:
			amount = UnityEngine.Random.Range(7,14);
			return amount;
		case 1:
			amount = UnityEngine.Random.Range(10,21);
			return amount;
		default:
			Debug.LogError("Incorrect poison timing");
			return amount;
		}
	}

	/// <summary>
	/// Rebuke doubles in either mode; otherwise ranged mode uses the ranged weapon's value, a
	/// Throwing Knife phase in melee triples, and melee uses the melee weapon's value.
	/// </summary>
	public float GetCriticalDamageMultiplier () {
		float criticalmultiplier = 1.5f;
		
		if (currentphase == "Rebuke") criticalmultiplier = 2.0f;
		else if (inRangedMode) {
			criticalmultiplier = RangedWeapon.critical;
		} else if (currentphase == "Throwing Knife") {
			criticalmultiplier = 3.0f;	
	   	} else {
			criticalmultiplier = MeleeWeapon.critical;
		}
		return criticalmultiplier;
	}

	public float GetShieldBlockMultiplier () {
		return 0.75f;
   	}

}
/// <summary>
/// Pairs a timer value with a target character; didSignal starts false.
/// </summary>
public class AnimationTimer {
	public bool didSignal;
	public float timer;
	public soStrategyCharacter target;

	public AnimationTimer(float animationtimer, soStrategyCharacter target){
		this.didSignal = false;
		this.timer = animationtimer;
		this.target = target;
	}
}
