/*
 * Runs a combat character's class skills and artifact effects. Most of them set the phase name,
 * stamp the phase start time, pick an animation and load its timings, then change stats, add
 * status effects or deal damage. Targeted attacks call the same method twice: the caster's call
 * with main true rolls hit, critical and shield block for each subscribed sub-actor and stores the
 * amount on it, then calls that sub-actor's copy with main false, which picks a reaction animation
 * and shifts its timings by the caster's impact time. Rally plans one-step moves for allies with a
 * tile reservation search and hands each move to Rallied, and CalculcateHealing supplies heal
 * amounts by skill and rank.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class soStrategyCharacter : GameProp {
	
	//skills
	
	public virtual void Logistics (soStrategyCharacter target) {
		
		// The phase name also picks the sound that PlayAbilitySound plays below.
		currentphase = "Logistics";
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		target.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		
		phasestarttime = Time.time;
		
		// No reaction method is called on the target here; it is only linked through
		// SubscribeReference.
		SubscribeReference(target);
		
		target.AddStatusEffect(new CombatStatusEffect("Logistics",1,this,0));
		
		int boostamount = 0;
		// Move bonus by caster rank: Recruit and Man-at-Arms give 2, Veteran gives 4, any other rank
		// gives 6. A target under Sneak, Spot Traps or Crippled gets half. Both the cap and the
		// remaining moves rise, so the bonus is usable this turn.
		if (rank == Rank.Recruit || rank == Rank.ManAtArms) {
			// The same three status checks repeat in every rank branch. For example, a Veteran
			// casting on a Crippled target gives boostamount 2, so a target with maxMoves 5 and
			// movesRemaining 3 ends at 7 and 5.
			if (target.GetStatusEffects("Sneak").Count > 0 || target.GetStatusEffects("Spot Traps").Count > 0 || target.GetStatusEffects("Crippled").Count > 0) {
				//incapped or crippled
				boostamount = 1;
				target.maxMoves = target.maxMoves + 1;
				target.movesRemaining = target.movesRemaining + 1;
			}
			else {
				boostamount = 2;
				target.maxMoves = target.maxMoves + 2;
				target.movesRemaining = target.movesRemaining + 2;
			}
		}
		else if (rank == Rank.Veteran) {
			if (target.GetStatusEffects("Sneak").Count > 0 || target.GetStatusEffects("Spot Traps").Count > 0 || target.GetStatusEffects("Crippled").Count > 0) {
				//incapped or crippled
				boostamount = 2;
				target.maxMoves = target.maxMoves + 2;
				target.movesRemaining = target.movesRemaining + 2;
			}
			else {
				boostamount = 4;
				target.maxMoves = target.maxMoves + 4;
				target.movesRemaining = target.movesRemaining + 4;
			}
		}
		else {
			if (target.GetStatusEffects("Sneak").Count > 0 || target.GetStatusEffects("Spot Traps").Count > 0 || target.GetStatusEffects("Crippled").Count > 0) {
				//incapped or crippled
				boostamount = 3;
				target.maxMoves = target.maxMoves + 3;
				target.movesRemaining = target.movesRemaining + 3;
			}
			else {
				boostamount = 6;
				target.maxMoves = target.maxMoves + 6;
				target.movesRemaining = target.movesRemaining + 6;
			}
		}
		
		target.AmountToInflict = amounttoinflict;
		
		
		
		// GetTimings loads the timing values for this animation into this character, and the later
		// steps here read impacttiming and endtiming from it.
		currentanimation = "Buff"+AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		anim.CrossFade(currentanimation);
		
		PlayAbilitySound(currentphase);
		
		// The fixed English pieces go through the language handler, and the target name and
		// boostamount are joined between them, so a Veteran's normal bonus reads "... by 4.".
		PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Logistics on ", LanguagesSupported.en, false) + target.characterName+"," + _languageHandler.ShowTranslation(" increasing the Move distance by ", LanguagesSupported.en, false)+ boostamount.ToString()+".");
	}
	
	public virtual void Distraction () {
		currentphase = "Distraction";
		phasestarttime = Time.time;
		
		// Distraction hits the opposing side: an NPC caster takes friendlyunits and a player
		// caster takes enemyunits.
		List<soStrategyCharacter> adjunitlist = new List<soStrategyCharacter>();
		if (isNPC) {
			adjunitlist = CombatManager.Instance.friendlyunits;
		}
		else {
			adjunitlist = CombatManager.Instance.enemyunits;
		}
		
		for (int i = 0; i < adjunitlist.Count; i++) {
			soStrategyCharacter ef = adjunitlist[i];
			// Only living units that do not already carry Distraction are affected, so a second
			// cast never stacks the penalty on the same unit.
			if (ef.isAlive() && ef.GetStatusEffects("Distraction").Count <= 0) {
				// Each penalty is 20% of the unit's own attack values, rounded. For example, melee
				// damage 10, equipMelee 3 and meleeAccuracy 2 give 15 * 0.2 = 3, and ranged damage
				// 12 plus equipRanged 3 give 3. Mathf.RoundToInt sends an exact .5 to the even
				// neighbour, so 2.5 becomes 2.
				int amount1 = Mathf.RoundToInt((ef.MeleeWeapon.damage+ef.equipMelee+ef.meleeAccuracy)*0.2f);
				int amount2 = Mathf.RoundToInt((ef.RangedWeapon.damage+ef.equipRanged)*0.2f);
				
				Debug.Log("Melee from "+(ef.MeleeWeapon.damage+ef.equipMelee)+" out of "+ef.meleeDamage);
				
				// The two amounts are stored in the effect so that RemoveCureableDebuffs can add
				// back exactly what was taken.
				ef.AddStatusEffect(new CombatStatusEffect("Distraction",2,this,amount1,amount2));
				ef.GetComponentInChildren<CombatFocusDisplay>().Render = true;
				
				// The penalty is taken from the temporary damage fields, which leaves the base
				// weapon values unchanged.
				ef.temporaryMeleeDamage = ef.temporaryMeleeDamage - amount1;
				ef.temporaryRangedDamage = ef.temporaryRangedDamage - amount2;
			}
		}
		
		currentanimation = "Distraction"+AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		anim.CrossFade(currentanimation);
		Debug.Log(endtiming);
		
		PlayAbilitySound(currentphase);
		
		PlayerMessage.Instance.ShowMessage(characterName+ _languageHandler.ShowTranslation(" uses Distraction", LanguagesSupported.en, false));
	}
	
	public virtual void SneakActivate () {
		Debug.Log("STARTING TACTICAL MOVE");
		
		currentphase = "Sneak";
		phasestarttime = Time.time;
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		currentanimation = "Buff"+AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		anim.CrossFade(currentanimation);
		
		// Sneak goes on the caster itself, and it is one of the three effects that halve a
		// Logistics bonus on this character.
		AddStatusEffect(new CombatStatusEffect("Sneak",1,this,0));
		
		// Both the cap and the moves left this turn are halved, so the slower pace applies at
		// once.
		maxMoves = maxMoves/2;
		movesRemaining = movesRemaining/2;
		
		PlayAbilitySound(currentphase);
		
		PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Sneak", LanguagesSupported.en, false));
	}
		
	
	public virtual void PoisonSting (soStrategyCharacter target, bool main) {
		
		currentphase = "Poison Sting";
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		phasestarttime = Time.time;
		
		// The main pass runs on the attacker and the other pass runs on each struck character,
		// which the loop below calls with main false.
		if (main) {
			
			
			// The bow model gets its own attack clip only for these two bow types, and it is
			// looked up as the first child of the CombatWeaponVisibility object.
			if (rangedWeapon.type == WeaponType.Shortbow || rangedWeapon.type == WeaponType.HuntingBow) {
				CombatWeaponVisibility combatweaponvisibility = GetComponentInChildren<CombatWeaponVisibility>();
				if (combatweaponvisibility != null && combatweaponvisibility.transform.GetChild(0) != null)
				{
					combatweaponvisibility.transform.GetChild(0).animation.Play("BowAttack");
				}
				else {
					Debug.LogError("Couldn't find bow to play animation on");
				}
			}	
			
			// One hit roll per cast is shared by every sub-actor, and on a miss each of them gets
			// 0 damage.
			hittingtarget = CheckForHit(target, "Poison Sting");
			target.HittingTarget = hittingtarget;
			currentanimation = "Attack"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation,0.1f);
			
			// The sound time comes from the impact time before the flight delay is added, so it
			// follows the release of the shot and not its arrival.
			float soundtimingoffset1 = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, rangedWeapon, true);
			soundTiming1 = impacttiming - soundtimingoffset1;
			
			// The flight delay depends on the distance between the two tile centres, so a farther
			// target is struck later.
			impacttiming = impacttiming + TimingLibrary.Instance.GetRangedImpactDelay(currentphase, rangedWeapon, Vector3.Distance(currentTile.GetCenterTerrainPosition(), target.currentTile.GetCenterTerrainPosition()));
			// If the delayed impact falls after the attacker's end time, it is logged and moved
			// back by 0.1, and this happens only once.
			if (impacttiming > endtiming) {
				Debug.LogError("Overlapping timings for "+currentphase);
				impacttiming = impacttiming-0.1f;
			}
			
			SubscribeTarget(target);
			
			// The loop walks phasesubactors after the target has been subscribed.
			foreach (soStrategyCharacter stratchar in phasesubactors) {
				stratchar.HittingTarget = hittingtarget;
				
				if (hittingtarget) {
					// Damage is worked out first, then the critical multiplier, then the shield
					// multiplier, and each step cuts to int. For example, 20 damage with a 1.5
					// critical multiplier gives 30, and a later 0.5 block gives 15.
					amounttoinflict = stratchar.CalculateRangedDamage(rangedDamage,rangedAccuracy,this,false,"Poison Sting",0);
					
					if (CriticalRoll(stratchar)) {
						float numb = amounttoinflict;
						amounttoinflict = (int)(numb*GetCriticalDamageMultiplier());
						stratchar.isBeingCritted = true;
					}
					
					if (stratchar.ShieldBlockRoll()) {
						float numb = amounttoinflict;
						amounttoinflict = (int)(numb*GetShieldBlockMultiplier());
						stratchar.isShieldBlocking = true;
					}
				}
				else {
					amounttoinflict = 0;
				}
				
				// amounttoinflict is a single caster field reused on every pass of the loop, so
				// each sub-actor's value is copied out here before the next roll overwrites it.
				stratchar.AmountToInflict = amounttoinflict;
				stratchar.PoisonSting(this, false);
			}
		}
		else {
			SubscribeMain(target);
			
			
			// Damage at or above current focus plays the incapacitation animation first, and zero
			// damage (a miss) keeps the idle or stunned idle pose.
			if (amounttoinflict >= focus) {
				currentanimation = "IncapBegin"+AnimationSuffix();
			}
			else if (amounttoinflict == 0) {
				if (GetStatusEffects("Stun").Count > 0) {
					currentanimation = "StunnedIdle"+AnimationSuffix();
				}
				else {
					currentanimation = GetIdleDefaultName();
				}
			}
			else if (GetStatusEffects("Stun").Count > 0) {
				currentanimation = "StunnedHit"+AnimationSuffix();
			}
			else if (isShieldBlocking) {
				currentanimation = "Block"+AnimationSuffix();
			}
			else if (IsScared()) {
				currentanimation = "RangedHitToScared"+AnimationSuffix();
			}
			else {
				currentanimation = "RangedHitTo"+AnimationSuffix();
			}
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			// An animation whose name does not start with "Idle" is shifted to begin at the
			// attacker's impact time. For example, an impact of 1.2 with an animation timing of
			// 0.1 and an end timing of 0.8 gives 1.3 and 2.1. StunnedIdle does not start with
			// "Idle", so it is shifted too.
			if (currentanimation.StartsWith("Idle") == false) {
				animationtiming = target.Impacttiming + animationtiming;
				endtiming = animationtiming + endtiming;
			}
		}
		
	}
	
	public virtual void Cure (soStrategyCharacter target, bool main) {
		
		currentphase = "Cure";
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		phasestarttime = Time.time;
		
		if (main) {
			SubscribeTarget(target);
			
			// Edgecase 0 asks for a random Cure amount between 15 and 25, before the Good Patient
			// bonus.
			amounttoinflict = CalculcateHealing("Cure", target, 0);
			
			
			target.AmountToInflict = amounttoinflict;
			
			currentanimation = "Heal"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			
			anim.CrossFade(currentanimation);
			
			PlayAbilitySound(currentphase);
			
			// Cure has no sub-actor loop, so only the chosen target runs the reaction pass.
			target.Cure(this, false);
		}
		else {
			SubscribeMain(target);
			
			// A stunned target plays a stunned-end animation (the scared version if it is scared),
			// and any other target returns to its idle animation.
			if (GetStatusEffects("Stun").Count > 0) {
				if (IsScared()) {
					currentanimation = "StunnedEndScared"+AnimationSuffix();
				}
				else {
					currentanimation = "StunnedEnd"+AnimationSuffix();
				}
			}
			else {
				currentanimation = GetIdleDefaultName();
			}
			
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			
			// Unlike the attack reactions, this shift is applied even when the idle animation was
			// chosen.
			animationtiming = target.Impacttiming + animationtiming;
			endtiming = animationtiming + endtiming;
		}
		
		
	}
	
	public virtual void FlawlessDefence () {
		currentphase = "Flawless Defence";
		phasestarttime = Time.time;
		
		currentanimation = "Buff"+AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		anim.CrossFade(currentanimation);
		Debug.Log(endtiming);
		
		// The Defence bonus equals typeMeleeAccuracy rounded, so 7.4 gives 7. The same number is
		// stored in the effect and added to temporaryDefence, which keeps the two in step.
		AddStatusEffect(new CombatStatusEffect("Flawless Defence",2,this,Mathf.Round(typeMeleeAccuracy)));
		temporaryDefence = temporaryDefence + Mathf.Round(typeMeleeAccuracy);
		
		PlayAbilitySound(currentphase);
		
		PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Flawless Defence increasing Defence by ", LanguagesSupported.en, false)+ Mathf.Round(typeMeleeAccuracy).ToString()+".");
	}
	
	public virtual void DeftStrike (soStrategyCharacter target, bool main) {
		
		currentphase = "Deft Strike";
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		phasestarttime = Time.time;
		
		// Deft Strike has no hit roll, so every sub-actor takes damage.
		if (main) {
			
			currentanimation = "DeftStrike"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			
			float soundtimingoffset1 = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, false);
			soundTiming1 = impacttiming - soundtimingoffset1;
			
		
			SubscribeTarget(target);
			
			
			
			foreach (soStrategyCharacter stratchar in phasesubactors) {
			
				// Flanking is marked on the sub-actor for its reaction and is also passed to the
				// damage calculation.
				bool isFlanked = stratchar.isCharacterFlankedBy(this);
				
				if (isFlanked) {
					stratchar.isBeingFlanked = true;
				}
				
				amounttoinflict = stratchar.CalculateMeleeDamage(meleeDamage,meleeAccuracy,this,isFlanked,"Deft Strike",0);
				
			
				if (CriticalRoll(stratchar)) {
					float numb = amounttoinflict;
					amounttoinflict = (int)(numb*GetCriticalDamageMultiplier());
					stratchar.isBeingCritted = true;
				}
				
				if (stratchar.ShieldBlockRoll()) {
					float numb = amounttoinflict;
					amounttoinflict = (int)(numb*GetShieldBlockMultiplier());
					stratchar.isShieldBlocking = true;
				}
			
				stratchar.AmountToInflict = amounttoinflict;
				stratchar.DeftStrike(this, false);
			}
		}
		else {
			SubscribeMain(target);
			
			// There is no zero-damage branch here, because a melee skill without a miss roll
			// always goes to a hit, block or incapacitation animation.
			if (amounttoinflict >= focus) {
				currentanimation = "IncapBegin"+AnimationSuffix();
				Debug.Log("Assigning animation to be "+currentanimation);
			}
			else if (GetStatusEffects("Stun").Count > 0) {
				currentanimation = "StunnedHit"+AnimationSuffix();
			}
			else if (isShieldBlocking) {
				currentanimation = "Block"+AnimationSuffix();
			}
			else if (IsScared()) {
				currentanimation = "MeleeHitToScared"+AnimationSuffix();
			}
			else {
				currentanimation = "MeleeHitTo"+AnimationSuffix();
			}
			
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			
			animationtiming = target.Impacttiming + animationtiming;
			endtiming = animationtiming + endtiming;
		}
		
		
	}
	
	public virtual void CoordinateAttack () {
		
		currentphase = "Coordinate Attack";
		phasestarttime = Time.time;
		
		List<soStrategyCharacter> adjunitlist = new List<soStrategyCharacter>();
		// Coordinate Attack marks the caster's own side: an NPC caster takes enemyunits and a
		// player caster takes friendlyunits. Units that already carry the effect are skipped.
		if (isNPC) {
			adjunitlist = CombatManager.Instance.enemyunits;
		}
		else {
			adjunitlist = CombatManager.Instance.friendlyunits;
		}
		
		for (int i = 0; i < adjunitlist.Count; i++) {
			soStrategyCharacter ef = adjunitlist[i];
			if (ef.isAlive() && ef.GetStatusEffects("Coordinate Attack").Count <= 0) {
				ef.AddStatusEffect(new CombatStatusEffect("Coordinate Attack",1,this,0));
				ef.GetComponentInChildren<CombatFocusDisplay>().Render = true;
			}
		}
		
		currentanimation = "Debuff"+AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		anim.CrossFade(currentanimation);
		Debug.Log(endtiming);
		
		PlayAbilitySound(currentphase);
		
		PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Coordinate Attack.", LanguagesSupported.en, false));
	}
	
	public virtual void Rebuke (soStrategyCharacter target, bool main) {
		
		currentphase = "Rebuke";
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		phasestarttime = Time.time;
		if (main) {
			
			currentanimation = "Rebuke"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			
			float soundtimingoffset1 = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, false);
			soundTiming1 = impacttiming - soundtimingoffset1;
			
		
			SubscribeTarget(target);
			
			foreach (soStrategyCharacter stratchar in phasesubactors) {
				
				bool isFlanked = stratchar.isCharacterFlankedBy(this);
				
				if (isFlanked) {
					stratchar.isBeingFlanked = true;
				}
				
				amounttoinflict = stratchar.CalculateMeleeDamage(meleeDamage,meleeAccuracy,this,isFlanked,"Rebuke",0);
			
				
				if (CriticalRoll(stratchar)) {
					float numb = amounttoinflict;
					amounttoinflict = (int)(numb*GetCriticalDamageMultiplier());
					stratchar.isBeingCritted = true;
				}
				
				if (stratchar.ShieldBlockRoll()) {
					float numb = amounttoinflict;
					amounttoinflict = (int)(numb*GetShieldBlockMultiplier());
					stratchar.isShieldBlocking = true;
				}
			
				stratchar.AmountToInflict = amounttoinflict;
				stratchar.Rebuke(this, false);
			}
		}
		else {
			SubscribeMain(target);
			
			// A target that is not incapacitated switches to the "Rebuke Move" phase, so after the
			// hit it moves to the tile added below.
			if (amounttoinflict >= focus) {
				currentanimation = "IncapBegin"+AnimationSuffix();
				Debug.Log("Assigning animation to be "+currentanimation);
				
			}
			else {
				if (IsScared()) {
					currentanimation = "RebukedScared"+AnimationSuffix();
				}
				else {
					currentanimation = "Rebuked"+AnimationSuffix();
				}
				Debug.Log("Assigning animation to be "+currentanimation);
				currentphase = "Rebuke Move";
			}
			
			// The tile across from the attacker is added as a destination even when the target is
			// incapacitated.
			targetDestination.Add(CombatGridManager.instance.GetOppositeTile(currentTile,target.currentTile));
			
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			
			animationtiming = target.Impacttiming + animationtiming;
			endtiming = animationtiming + endtiming;
		}
		
		
	}
	
	public virtual void ThrowingKnife (soStrategyCharacter target, bool main) {
		
		currentphase = "Throwing Knife";
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		phasestarttime = Time.time;
		
		
		if (main) {
			
			hittingtarget = CheckForHit(target, "Throwing Knife");
			target.HittingTarget = hittingtarget;
			currentanimation = "ThrowingKnife"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			
			// The sound offset is looked up with the melee weapon marked as ranged, while the
			// flight delay below uses the ranged weapon.
			float soundtimingoffset1 = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, true);
			soundTiming1 = impacttiming - soundtimingoffset1;
			
			impacttiming = impacttiming + TimingLibrary.Instance.GetRangedImpactDelay(currentphase, rangedWeapon, Vector3.Distance(currentTile.GetCenterTerrainPosition(), target.currentTile.GetCenterTerrainPosition()));
			
			if (impacttiming > endtiming) {
				Debug.LogError("Overlapping timings for "+currentphase);
				impacttiming = impacttiming-0.1f;
			}
			
			SubscribeTarget(target);
			
			foreach (soStrategyCharacter stratchar in phasesubactors) {
				if (hittingtarget) {
					// The thrown knife uses the melee damage formula with flanking always false.
					amounttoinflict = stratchar.CalculateMeleeDamage(meleeDamage,meleeAccuracy,this,false,"Throwing Knife",0);
					
					if (CriticalRoll(stratchar)) {
						float numb = amounttoinflict;
						amounttoinflict = (int)(numb*GetCriticalDamageMultiplier());
						stratchar.isBeingCritted = true;
					}
					
					if (stratchar.ShieldBlockRoll()) {
						float numb = amounttoinflict;
						amounttoinflict = (int)(numb*GetShieldBlockMultiplier());
						stratchar.isShieldBlocking = true;
					}
				}
				else {
					amounttoinflict = 0;
				}
				
				stratchar.AmountToInflict = amounttoinflict;
				stratchar.ThrowingKnife(this, false);
			}
		}
		else {
			SubscribeMain(target);
			
			if (amounttoinflict >= focus) {
				currentanimation = "IncapBegin"+AnimationSuffix();
			}
			else if (amounttoinflict == 0) {
				if (GetStatusEffects("Stun").Count > 0) {
					currentanimation = "StunnedIdle"+AnimationSuffix();
				}
				else {
					currentanimation = GetIdleDefaultName();
				}
			}
			else if (GetStatusEffects("Stun").Count > 0) {
				currentanimation = "StunnedHit"+AnimationSuffix();
			}
			else if (isShieldBlocking) {
				currentanimation = "Block"+AnimationSuffix();
			}
			else if (IsScared()) {
				currentanimation = "RangedHitToScared"+AnimationSuffix();
			}
			else {
				currentanimation = "RangedHitTo"+AnimationSuffix();
			}
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			if (currentanimation.StartsWith("Idle") == false) {
				animationtiming = target.Impacttiming + animationtiming;
				endtiming = animationtiming + endtiming;
			}
			
		}	
	}
	
	public virtual void RallyInitiate () {
		
		// Only the opening animation, sound and message happen here; Rally carries out the moves.
		currentphase = "Rally Initiate";
		
		phasestarttime = Time.time;
		currentanimation = "Buff"+AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		anim.CrossFade(currentanimation);
		
		PlayAbilitySound(currentphase);
		
		PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Rally.", LanguagesSupported.en, false));
	}
	
	public virtual void Rally () {
		currentphase = "Rally";
		phasestarttime = Time.time;
		
		// originalPositions holds the tiles that allies occupy now or are planned to occupy, and
		// bannedTiles holds the tiles they have been planned to leave. The GetPath calls below
		// receive both lists.
		List<soStrategyCharacter> adjunitlist = new List<soStrategyCharacter>();
		List<CombatTileBehaviour> originalPositions = new List<CombatTileBehaviour>();
		List<CombatTileBehaviour> bannedTiles = new List<CombatTileBehaviour>();
		Dictionary<soStrategyCharacter, List<CombatTileBehaviour>> characterPaths = new Dictionary<soStrategyCharacter, List<CombatTileBehaviour>>();
		Dictionary<soStrategyCharacter, CombatTileBehaviour> characterTargets = new Dictionary<soStrategyCharacter, CombatTileBehaviour>();
		
		
		// Only living, unstunned allies other than the caster whose tile has no NetVisitor take
		// part.
		if (isNPC) {
			for (int i = 0; i < CombatManager.Instance.enemyunits.Count; i++) {
				soStrategyCharacter ef = CombatManager.Instance.enemyunits[i];
				if (ef != this && ef.isAlive() && ef.GetStatusEffects("Stun").Count <= 0 && ef.currentTile.NetVisitor == null) {
					adjunitlist.Add(ef);
				}
			}
		}
		else {
			for (int i = 0; i < CombatManager.Instance.friendlyunits.Count; i++) {
				soStrategyCharacter ef = CombatManager.Instance.friendlyunits[i];
				if (ef != this && ef.isAlive() && ef.GetStatusEffects("Stun").Count <= 0 && ef.currentTile.NetVisitor == null) {
					adjunitlist.Add(ef);
				}
			}
		}
		
		// Ally tiles are marked free for a moment so that the vicinity order and the stored paths
		// are worked out as if no ally blocked the way.
		foreach(soStrategyCharacter character in adjunitlist) {
			character.currentTile.tile.IsOccupied = false;
		}
		
		List<soStrategyCharacter> sortedCharactersUsingVicinity = new List<soStrategyCharacter>();
		sortedCharactersUsingVicinity = CombatGridManager.instance.getSortedPathedDistanceList(this,adjunitlist,false);
		
		foreach(soStrategyCharacter character in adjunitlist) {
			List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(character.currentTile,currentTile);
			characterPaths.Add(character,path);
		}
		
		//didnt make a list of tiles cos that prevents the ordering
		foreach(soStrategyCharacter character in adjunitlist) {
			// Occupancy is restored before any planning, and each ally's current tile becomes a
			// reservation.
			character.currentTile.tile.IsOccupied = true;
			originalPositions.Add(character.currentTile);
		}
		
		// This order is taken again with the allies' tiles occupied, and it drives the first
		// planning pass.
		List<soStrategyCharacter> sortedList = CombatGridManager.instance.getSortedPathedDistanceList(this,adjunitlist,false);
		
		foreach(soStrategyCharacter character in sortedList) {
			// count0 and count3 tally how many allies now have paths of Count 3 and 4 under the
			// current reservations. These tallies are the score for deciding whether a sideways
			// move helps.
			int count0 = 0;
			int count3 = 0;
			foreach(soStrategyCharacter character2 in sortedList) {
				List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(character2.currentTile, currentTile, originalPositions, bannedTiles);
				if (path.Count == 3) {
					count0 = count0 + 1;
				}
				if (path.Count == 4) {
					count3 = count3 + 1;
				}
			}
			
			List<CombatTileBehaviour> characterpath = CombatGridManager.instance.GetPath(character.currentTile, currentTile, originalPositions, bannedTiles);
			
			// Only an ally whose path has Count 2 tries a sideways step onto a tile that
			// GetCommonTiles shares between its tile and the caster's tile. Its own path adds to
			// neither tally, so the counts before and after can be compared.
			if (characterpath.Count == 2) {
				
				List<CombatTileBehaviour> commonTiles = CombatGridManager.instance.GetCommonTiles(character.currentTile,currentTile);
				
				for (int i = 0;i<commonTiles.Count;i++) {
					// The move is tried out by banning the ally's tile and moving its reservation
					// onto the free common tile, and then the other allies' paths are scored
					// again.
					if (commonTiles[i].tile.IsOccupied == false && originalPositions.Contains(commonTiles[i]) == false) {
						bannedTiles.Add(character.currentTile);
						originalPositions.Remove(character.currentTile);
						originalPositions.Add((commonTiles[i]));
						
						int count0p2 = 0;
						int count3p2 = 0;
						foreach(soStrategyCharacter character2 in sortedList) {
							if (character2 != character) {
								List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(character2.currentTile, currentTile, originalPositions, bannedTiles);
								if (path.Count == 3) {
									count0p2 = count0p2 + 1;
								}
								if (path.Count == 4) {
									count3p2 = count3p2 + 1;
								}
							}
						}
						
						Debug.Log("Before: "+count0+" "+count3+". After: "+count0p2+" "+count3p2);
						
						int before = count0 + count3;
						int after = count0p2 + count3p2;
						
						// Since after > before already satisfies the first test, the move is kept
						// when after >= before or when count0p2 > count0. For example, before 1
						// and 2 (3 in all) against after 2 and 0 (2 in all) is still kept, because
						// count0 rises from 1 to 2.
						if (after >= before || (count0p2 >= count0 && (after > before || count0p2 > count0))) {
							characterTargets.Add(character,commonTiles[i]);
							break;
						}
						else {
							// A rejected trial is undone so the next common tile starts from the
							// same reservations.
							bannedTiles.Remove(character.currentTile);
							originalPositions.Add(character.currentTile);
							originalPositions.Remove(commonTiles[i]);
						}
					}
				}
				
			}
		}
		
		// This check logs an error if any tile is both reserved and banned; the planning below
		// expects these lists to stay apart.
		for (int i = 0; i < originalPositions.Count; i++) {
			if (bannedTiles.Contains(originalPositions[i])) {
				Debug.LogError("Tile both in banned and unbanned B");
			}
		}
		
		foreach (soStrategyCharacter character in sortedCharactersUsingVicinity) {
			
			for (int i = 0;i<originalPositions.Count;i++) {
				if (bannedTiles.Contains(originalPositions[i])) {
					Debug.LogError("Tile both in banned and unbanned C");
				}
			}
			
			List<CombatTileBehaviour> path = new List<CombatTileBehaviour>();
			// Each path is the one stored earlier while ally tiles were marked free, and it is
			// looked up by character.
			characterPaths.TryGetValue(character,out path);
			
			// The first step of the stored path is used if nobody has reserved it. Taking it moves
			// the ally's reservation forward and unbans the step tile.
			if (path.Count > 2 && originalPositions.Contains(path[1]) == false) {
				
				
				characterTargets.Add(character,path[1]);
				
				bannedTiles.Add(character.currentTile);
				bannedTiles.Remove(path[1]);
				originalPositions.Remove(character.currentTile);
				originalPositions.Add(path[1]);	
			}
			else {
				// If the stored step is reserved, a path is asked for that respects the
				// reservations. A result shorter than 3 leaves the ally where it is.
				List<CombatTileBehaviour> newPath = CombatGridManager.instance.GetPath(character.currentTile,currentTile,originalPositions,bannedTiles);
				if (newPath.Count < 3) {
					continue;
				}
				characterTargets.Add(character,newPath[1]);
				
				bannedTiles.Add(character.currentTile);
				bannedTiles.Remove(newPath[1]);
				originalPositions.Remove(character.currentTile);
				originalPositions.Add(newPath[1]);	
			}
		}
		
		// Each planned ally is subscribed to the caster and sent to its tile through Rallied.
		foreach(KeyValuePair<soStrategyCharacter, CombatTileBehaviour> entry in characterTargets) {
			SubscribeTarget(entry.Key);
			entry.Key.Rallied(entry.Value,this);
			
		}
	}
	
	public virtual void Rallied (CombatTileBehaviour destination, soStrategyCharacter target) {
		
		currentphase = "Rally Move";
		phasestarttime = Time.time;
		
		// The moving ally links back to the caster that rallied it.
		SubscribeMain(target);
		
		// The move component receives the destination under the same phase name set above.
		GetComponent<CombatCharacterMovement>().SetDestination(destination,"Rally Move");
		
		if (IsScared()) {
			currentanimation = "MoveScared"+AnimationSuffix();
		}
		else {
			currentanimation = "Move"+AnimationSuffix();
		}
		anim.CrossFade(currentanimation);
	}
	
	//Artifacts
	
	public void FountainOfYouthWater () {
		currentphase = "Fountain of Youth Water";
		phasestarttime = Time.time;
		
		// The restore amount is the whole-number gap to maximum focus. For example, maxFocus 50.0
		// and focus 32.7 give 50 - 32 = 18.
		amounttoinflict = Mathf.FloorToInt(maxFocus) - Mathf.FloorToInt(focus);
		
		currentanimation = "Buff"+AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		anim.CrossFade(currentanimation);
		
		Debug.Log(endtiming);
		
		PlayAbilitySound(currentphase);
		
		ParticleSystem[] particlesystems = gameObject.GetComponentsInChildren<ParticleSystem>();
		// Only particle systems whose names begin with the restore prefix are played, so other
		// effects on the character stay still.
		foreach (ParticleSystem particls in particlesystems) {
			if (particls.name.StartsWith("ParticlesAbilityRestore")) {
				particls.Play();
			}
		}
	}
	
	public virtual void CannonBlasted (soStrategyCharacter target) {
		
		currentphase = "Cannon Blast";
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		phasestarttime = Time.time;
		
		
		// Only the reaction side exists here: the amount to take must already be set on this
		// character before the call.
		SubscribeMain(target);
		
		
		// Unlike the ranged skills, this chain has no shield-block branch.
		if (amounttoinflict >= focus) {
			currentanimation = "IncapBegin"+AnimationSuffix();
		}
		else if (amounttoinflict == 0) {
			if (GetStatusEffects("Stun").Count > 0) {
				currentanimation = "StunnedIdle"+AnimationSuffix();
			}
			else {
				currentanimation = GetIdleDefaultName();
			}
		}
		else if (GetStatusEffects("Stun").Count > 0) {
			currentanimation = "StunnedHit"+AnimationSuffix();
		}
		else if (IsScared()) {
			currentanimation = "RangedHitToScared"+AnimationSuffix();
		}
		else {
			currentanimation = "RangedHitTo"+AnimationSuffix();
		}
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		if (currentanimation.StartsWith("Idle") == false) {
			animationtiming = target.Impacttiming + animationtiming;
			endtiming = animationtiming + endtiming;
		}
		else {
			// An idle reaction takes the source's end time, so it finishes together with the
			// blast.
			endtiming = target.endtiming;
		}	
		
		
	}
	
	public void RemoveCureableDebuffs () {
		// Each stored amount is read back and restored before its effect is removed, because the
		// amounts are gone after removal. Only the first matching effect's amounts are restored.
		if (GetStatusEffects("Distraction").Count > 0) {
			temporaryMeleeDamage = temporaryMeleeDamage + GetStatusEffects("Distraction")[0].amount1;
			temporaryRangedDamage = temporaryRangedDamage + GetStatusEffects("Distraction")[0].amount2;
		}
		RemoveStatusEffects("Distraction");
		// Poison, Stun and Burning changed no temporary stat here, so they are removed without any
		// restore.
		RemoveStatusEffects("Poison");
		RemoveStatusEffects("Stun");
		if (GetStatusEffects("Expose Weakness").Count > 0) {
			temporaryDefence = temporaryDefence + GetStatusEffects("Expose Weakness")[0].amount1;
		}
		RemoveStatusEffects("Expose Weakness");
		if (GetStatusEffects("Curse").Count > 0) {
			temporaryRangedAccuracy = temporaryRangedAccuracy + GetStatusEffects("Curse")[0].amount1;
			temporaryDefence = temporaryDefence + GetStatusEffects("Curse")[0].amount2;
		}
		RemoveStatusEffects("Curse");
		RemoveStatusEffects("Burning");
	}
	
	public int CalculcateHealing (string skillname, soStrategyCharacter target, int edgecase) {
		
		// Edgecase -1 gives the lowest value of the range and 1 gives the highest. Any other value
		// rolls with Random.Range, whose int form excludes its maximum, so Range(20, 31) gives 20
		// to 30.
		int returnvalue = 0;
		
		// Restore and Revive scale with rank: Recruit, Man-at-Arms, and every other rank in the
		// last branch. Cure ignores rank.
		if (skillname == "Restore") {
			if (rank == Rank.Recruit) {
				if (edgecase == -1) {
					returnvalue = 20;
				}
				else if (edgecase == 1) {
					returnvalue = 30;
				}
				else {
					returnvalue = UnityEngine.Random.Range(20, 31);
				}
			}
			else if (rank == Rank.ManAtArms) {
				if (edgecase == -1) {
					returnvalue = 25;
				}
				else if (edgecase == 1) {
					returnvalue = 35;
				}
				else {
					returnvalue = UnityEngine.Random.Range(25, 36);
				}
			}
			else {
				if (edgecase == -1) {
					returnvalue = 30;
				}
				else if (edgecase == 1) {
					returnvalue = 40;
				}
				else {
					returnvalue = UnityEngine.Random.Range(30, 41);
				}
			}
		}
		else if (skillname == "Revive") {
			if (rank == Rank.Recruit) {
				if (edgecase == -1) {
					returnvalue = 10;
				}
				else if (edgecase == 1) {
					returnvalue = 15;
				}
				else {
					returnvalue = UnityEngine.Random.Range(10, 16);
				}
			}
			else if (rank == Rank.ManAtArms) {
				if (edgecase == -1) {
					returnvalue = 15;
				}
				else if (edgecase == 1) {
					returnvalue = 20;
				}
				else {
					returnvalue = UnityEngine.Random.Range(15, 21);
				}
			}
			else {
				if (edgecase == -1) {
					returnvalue = 20;
				}
				else if (edgecase == 1) {
					returnvalue = 25;
				}
				else {
					returnvalue = UnityEngine.Random.Range(20, 26);
				}
			}
		}
		else if (skillname == "Cure") {
			if (edgecase == -1) {
				returnvalue = 15;
			}
			else if (edgecase == 1) {
				returnvalue = 25;
			}
			else {
				returnvalue = UnityEngine.Random.Range(15, 26);
			}
		}
		else {
			// An unknown skill name logs an error and heals 0, and the Good Patient bonus keeps it
			// at 0.
			Debug.LogError("Unknown healing name");
			returnvalue = 0;
		}
		
		// Good Patient adds 20% and rounds to the nearest integer. For example, 25 becomes 30 and
		// 23 becomes 27.6, which rounds to 28.
		if (target.hasPassive("Good Patient")) {
			float numbcast = returnvalue;
			numbcast = numbcast * 1.2f;
			returnvalue = Mathf.RoundToInt(numbcast);
		}
		
		return returnvalue;
	}
}
