using UnityEngine;
using System.Collections.Generic;

public partial class soStrategyCharacter : GameProp {

	//Call the current phase for the trap effects
	public void SpikeTrap(soTrap trap) {

		currentphase = "Spike Trap";
		
		phasestarttime = Time.time;		
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		targetTrap = trap;

		//Spike is only activated *after* the unit has passed the tile, so we have to re-temporarily-assign the tile for the trap to work
		targetTrap.SpikeTrap();
		
		// The integer Random.Range excludes its upper bound, so this yields 40 to 60 inclusive.
		amounttoinflict = Random.Range(40, 61); //Deal 40-60 damage to the unit
		
		//if we're incapped, play the incapped beginning animation
		if (amounttoinflict >= focus) {
			
			currentanimation = "IncapBegin" + AnimationSuffix();
			
		}		
		//if we're stunned, play the stunned animation;
		else if (GetStatusEffects("Stun").Count > 0) {
			
			currentanimation = "StunnedHit" + AnimationSuffix();
			
		}		
		//if we're scared play scared animation
		else if (IsScared()) {
			
			currentanimation = "RangedHitToScared" + AnimationSuffix();
			
		}		
		//otherwise we play the standard hit animation
		else {
			
			currentanimation = "RangedHitTo" + AnimationSuffix();			
			
		}
		
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		
		//Set the Impacttimings and such accordingly
		impacttiming = 0.5f;
		// GetTimings supplies durations. This chain turns them into offsets from phasestarttime,
		// so each phase lands after the one before it. For example, an impact of 0.5 plus a 1.2
		// animation plus a 0.8 end gives 1.7 and 2.5.
		animationtiming = impacttiming + animationtiming; //Adding the impacttiming, because it is the first variable. The rest reuse the previous one in this math
		endtiming = animationtiming + endtiming;
		
		UnityEngine.Debug.Log("Animation has animation on " + animationtiming + " and the end should trigger at " + endtiming);
		
	}
	
	//Call the current phase for the trap effects
	public void NetTrap(soTrap trap) {
		
		currentphase = "Net Trap";
		
		phasestarttime = Time.time;
		
		// Both layers are cached before they are overwritten, so the original values are kept
		// while the net colliders are in use.
		cachedUnitLayer = gameObject.layer;
		cachedTerrainLayer = Terrain.activeTerrain.gameObject.layer;
		//temporarily switch our characters to the net colliders terrain so we don't accidentally call stepped on
		gameObject.layer = LayerMask.NameToLayer("NetColliders");
		Terrain.activeTerrain.gameObject.layer = LayerMask.NameToLayer("NetColliders");
		
		targetTrap = trap;

		targetTrap.NetTrap();
		
		//if we're stunned, play the stunned animation
		if (GetStatusEffects("Stun").Count > 0) {
			
			currentanimation = "StunnedHit" + AnimationSuffix();
			
		}		
		//if we're scared play scared animation
		else if (IsScared()) {
			
			currentanimation = "RangedHitToScared" + AnimationSuffix();
			
		}		
		//otherwise we play the standard hit animation
		else {
			
			currentanimation = "RangedHitTo" + AnimationSuffix();			
			
		}
		
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		
		//Set the Impacttimings and such accordingly
		impacttiming = 0f;
		animationtiming = impacttiming + animationtiming; //Adding the impacttiming, because it is the first variable. The rest reuse the previous one in this math
		endtiming = animationtiming + endtiming;
		
		UnityEngine.Debug.Log("Animation has animation on " + animationtiming + " and the end should trigger at " + endtiming);
	}
	
	//Call the current phase for the trap effects
	public void CaltropTrap(soTrap trap) {
		
		currentphase = "Caltrop Trap";
		
		phasestarttime = Time.time;
		
		targetTrap = trap;
		
		targetTrap.CaltropTrap();
		
		//if we're stunned, play the stunned animation
		if (GetStatusEffects("Stun").Count > 0) {
			
			currentanimation = "StunnedHit" + AnimationSuffix();
			
		}		
		//if we're scared play scared animation
		else if (IsScared()) {
			
			currentanimation = "RangedHitToScared" + AnimationSuffix();
			
		}		
		//otherwise we play the standard hit animation
		else {

			currentanimation = "RangedHitTo" + AnimationSuffix();			
			
		}
		
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		
		//Set the Impacttimings and such accordingly
		impacttiming = 0.5f;
		animationtiming = impacttiming + animationtiming; //Adding the impacttiming, because it is the first variable. The rest reuse the previous one in this math
		endtiming = animationtiming + endtiming;
		
		UnityEngine.Debug.Log("Animation has animation on " + animationtiming + " and the end should trigger at " + endtiming);
	}
	
	
	
	
	//This method's called by MoveToTile on arrival at a destination tile in the list. This is only for the MovingThread to call
	//If a character needs to do anything else after moving, overload this and call this first
	public virtual void ArrivedAtTile(CombatTileBehaviour ctb) {
		
		UnityEngine.Debug.Log("Arrived at tile " + ctb + " at " + Time.time);		
		
		//Set and switch the actor's current tile to the new one. The actor will need this if it's performing later actions
		CombatTileBehaviour oldtile = currentTile;
		
		
		//Only update the old tile's occupying characer if he's actually the one occupying it
		if (oldtile.currentVisitorCharacter == this) {
			
			oldtile.currentVisitorCharacter = null;
			
		}
		
		currentTile = ctb;
		currentTile.currentVisitorCharacter = this;
		
		
		UnityEngine.Debug.Log("Arrived at tile " + ctb.transform.position.ToString());

		UnityEngine.Debug.Log("When arriving, the current phase was " + currentphase);

		//Some sanity checks
		if (currentphase == "Null") {
			UnityEngine.Debug.LogError("Phase marked as Null during arrival time");
		}

		//Movement phases are finished once the actor arrives at the tile
		if (currentphase == "Move" || currentphase == "Charge Move" || currentphase == "Rally Move") {
			FinishedPhase();			
		}
	}

	/// <summary>
	/// Turns the unit in place toward a world point, but never while stunned.
	/// </summary>
	public virtual void SingleRotation(Vector3 target) {
		
		ClearPhaseInfo();
		
		currentphase = "Solo Rotate";
		
		phasestarttime = Time.time;		
		
		// The height difference is dropped so the turn stays horizontal.
		Vector3 goaldirection = new Vector3(target.x-transform.position.x, 0, target.z-transform.position.z); //Find the direction to face
		
		goalforward = Quaternion.LookRotation(goaldirection, Vector3.up);
		
		//Do the cross product math to figure out the direction we're facing and work with that to cross-fade with the left or right
		Vector3 heading = Vector3.Cross(transform.forward, goaldirection);
		
		// In Unity's left-handed axes, a positive y in forward × goal means the goal is to the
		// right.
		bool right = heading.y > 0;
		
		float angle = Vector3.Angle(transform.forward, goaldirection);
		
		//If the unit is very close to facing the right direction, don't turn
		if (angle > 5 && GetStatusEffects("Stun").Count == 0) {
			
			UnityEngine.Debug.Log(heading + " and turning Right? " + right);
			
			if (right) {
				
				if (!IsScared()) {
					currentanimation = "TurnRight" + AnimationSuffix();
				} else {
					currentanimation = "TurnRightScared" + AnimationSuffix();	
				}
				anim.CrossFade (currentanimation);
				
			} else {
				
				if (!IsScared()) {
					currentanimation = "TurnLeft" + AnimationSuffix();
				} else {
					currentanimation = "TurnLeftScared" + AnimationSuffix();
				}
				anim.CrossFade (currentanimation);	
			}
		}
	}
	
	
	//This method is useful for characters that need to have a certain sub actor face the same way
	//Two mains will not work, as this assumes the main is dealing the damage (ex: Swipe, Hailstorm)
	public virtual void MultiRotation(soStrategyCharacter target, bool main) {	
		
		ClearPhaseInfo();		
		
		currentphase = "Rotate";

		phasestarttime = Time.time;	
		
		
		if (main) {

			UnityEngine.Debug.Log("MultiRotate parent is " + gameObject.name);

			SubscribeTarget(target);
			
			//Call all characters involved and get them to rotate
			target.MultiRotation(this, false);

		}
		else {
			
			UnityEngine.Debug.Log("MultiRotate child is " + gameObject.name);
			
			SubscribeMain(target);
			
		}
				
		Vector3 goaldirection = new Vector3(target.transform.position.x-transform.position.x, 0, target.transform.position.z-transform.position.z); //Find the direction to face, target being the enemy
		
		goalforward = Quaternion.LookRotation(goaldirection, Vector3.up);
		
		
		//Do the cross product math to figure out the direction we're facing and work with that to cross-fade with the left or right
		Vector3 heading = Vector3.Cross(transform.forward, goaldirection);
		
		bool right = heading.y > 0;
		
		float angle = Vector3.Angle(transform.forward, goaldirection);
		
		//If the unit is very close to facing the right direction, don't turn
		if (angle > 5 && GetStatusEffects("Stun").Count == 0) {
			
			UnityEngine.Debug.Log(heading + " and turning Right? " + right);
			
			if (right) {
				
				if (!IsScared()) {
					currentanimation = "TurnRight" + AnimationSuffix();
				} else {
					currentanimation = "TurnRightScared" + AnimationSuffix();	
				}
				anim.CrossFade (currentanimation);
				
			} else {
				
				if (!IsScared()) {
					currentanimation = "TurnLeft" + AnimationSuffix();
				} else {
					currentanimation = "TurnLeftScared" + AnimationSuffix();
				}
				anim.CrossFade (currentanimation);
				
			}
		}
	}
	
	
	//This should be a self starting phase
	public virtual void SwapWeapon() {		

		ClearPhaseInfo();
		
		currentphase = "Swap Weapon";
		
		phasestarttime = Time.time;		
		
		currentanimation = "SwapWeapon" + AnimationSuffix(); //Switch it up
		
		TimingLibrary.Instance.GetTimings(currentanimation, this);

		//First, we must figure out which one we're in
		string temp;
		string temp2;
		
		if (inRangedMode) {
			temp = rangedAnimationSuffix;
			temp2 = meleeAnimationSuffix;
		} else {
			temp = meleeAnimationSuffix;
			temp2 = rangedAnimationSuffix;

		}
		
		UnityEngine.Debug.Log("Unit started swapping weapons with timings " + animationtiming + " " + endtiming);
	}	
	
	//Cast the tactical move spell
	public virtual void TacticalMove() {

		UnityEngine.Debug.Log("STARTING TACTICAL MOVE");

		currentphase = "Tactical Move";

		phasestarttime = Time.time;

		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		currentanimation = "Buff" + AnimationSuffix();

		TimingLibrary.Instance.GetTimings(currentanimation, this);

		anim.CrossFade(currentanimation);
		
		PlayAbilitySound(currentphase);
		
		AddStatusEffect(new CombatStatusEffect("Tactical Move",1,this,0));
			
		PlayerMessage.Instance.ShowMessage(characterName+ _languageHandler.ShowTranslation(" uses Tactical Move.",LanguagesSupported.en, false));
	}	
	
	//Interrupt the character so they don't fight back
	public virtual void Interrupt() {

		// Interrupt has no animation or timings and ends its phase immediately.
		currentphase = "Interrupt";

		phasestarttime = Time.time;
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		PlayAbilitySound(currentphase);
		
		AddStatusEffect(new CombatStatusEffect("Interrupt",2,this,0));
		
		PlayerMessage.Instance.ShowMessage(characterName+ _languageHandler.ShowTranslation(" uses Interrupt.",LanguagesSupported.en, false));

		FinishedPhase();
	}
	
	//Cast the Spot Traps spell
	public virtual void SpotTraps() {
		
		currentphase = "Spot Traps";
		
		phasestarttime = Time.time;
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		currentanimation = "Buff" + AnimationSuffix();
		
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		
		anim.CrossFade(currentanimation);
		
		AddStatusEffect(new CombatStatusEffect("Spot Traps",1,this,0));
		
		// Integer halving rounds down, so 5 moves become 2.
		maxMoves = maxMoves/2;
		movesRemaining = movesRemaining/2;
		
		PlayAbilitySound(currentphase);
		
		PlayerMessage.Instance.ShowMessage(characterName+ _languageHandler.ShowTranslation(" uses Spot Traps.",LanguagesSupported.en, false));
	}

	//End target should already be set BEFORE calling this phase as it's required to compute flanks. This is called externally by the BaseBehaviour
	//Main is always swipe and applies damage to all targets
	public virtual void Swipe(soStrategyCharacter target, bool main) {
		
		currentphase = "Swipe";
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;

		phasestarttime = Time.time;

		if (main) {
			
			currentanimation = "Swipe" + AnimationSuffix();
			
			//Apply animation and timings from local values
			TimingLibrary.Instance.GetTimings(currentanimation, this);
						
			anim.CrossFade(currentanimation);
			
			//Assign sound attack effect timings
			float cachedSoundOffset = TimingLibrary.Instance.GetSoundAttackOffset(currentphase,meleeWeapon, false);
			
			soundTiming1 = impacttiming - cachedSoundOffset;
			
			SubscribeTarget(target);
			
			//Try to find if there is any neighbours of the actor which are also neighbours of the target. This indicates they are potential AOE victims
			List<soStrategyCharacter> actorNeighbours = CombatGridManager.instance.GetNeighbourCharacters(currentTile);
			List<soStrategyCharacter> targetNeighbours = CombatGridManager.instance.GetNeighbourCharacters(target.currentTile);
			
			for (int i=0;i < actorNeighbours.Count;i++) {
				
				if (targetNeighbours.Contains(actorNeighbours[i])) { //If both the actor and target's neighbour lists share said neighbour
					
					// The comparison uses the target's side rather than the actor's. The target
					// itself also matches this test, but SubscribeTarget has already added it.
					if (actorNeighbours[i].isNPC == target.isNPC) { //Make sure the victim is on the target's side; we don't want to hurt friendly units				
						
						SubscribeTarget(actorNeighbours[i]);
						
					}
				}
			}
			
			//Set the damage and accuracy as determined from local variables for each subject in the list, and have them perform the same actions
			//Determine whether the victim should take a block or crit as well
			foreach (soStrategyCharacter p in phasesubactors) {
				
				//Start by determining whether the actor's dealing damage will be from a flank or not
				bool cachedFlankCheck = p.isCharacterFlankedBy(this);
				
				if (cachedFlankCheck == true) {
					p.isBeingFlanked = true;
				}
				
				UnityEngine.Debug.Log("CHARACTER BEING FLANKED: " + cachedFlankCheck);
				
				amounttoinflict = p.CalculateMeleeDamage(meleeDamage, meleeAccuracy, this, cachedFlankCheck, "Swipe",0);		
				
				UnityEngine.Debug.Log("About to inflict " + amounttoinflict + " damage");
				
				//Special case when determining critical roll. We give it a chance to determine if the unit is being critted and change the 
				//damage based on the multiplier of the crit effect.
				if (CriticalRoll(p)) {
					
					float tempDamage = amounttoinflict;
					
					
					amounttoinflict = (int)(tempDamage * GetCriticalDamageMultiplier());
					
					p.isBeingCritted = true;
					
				}
				
				
				if (p.ShieldBlockRoll()) {
					
					float tempDamage = amounttoinflict;
					
					
					amounttoinflict = (int)(tempDamage * GetShieldBlockMultiplier());
					
					p.isShieldBlocking = true;
					
				}				
				
				//Assign the resulting damage value to the victim
				p.AmountToInflict = amounttoinflict;				
				
				//Call an Impact that looks exactly the same as this one, but one that cannot apply more AOE damage.
				p.Swipe(this, false);
				
			}
		}
		//Non-mains don't apply damage or buffs
		//They don't even play any animations, but they do swap targets
		else {
			// The reaction is offset by the attacker's impact time, so the hit plays when the blow
			// lands.
			SubscribeMain(target);

			//if we're incapped, play the incapped beginning animation
			if (amounttoinflict >= focus) {

				currentanimation = "IncapBegin" + AnimationSuffix();

			}
			//if we're stunned, play the stunned animation;
			else if (GetStatusEffects("Stun").Count > 0) {

				currentanimation = "StunnedHit" + AnimationSuffix();

			}

			//if we're shield blocking, play the blocking variation instead
			else if (isShieldBlocking) {

				currentanimation = "Block" + AnimationSuffix();

			}

			//if we're scared play scared animation
			else if (IsScared()) {

				currentanimation = "MeleeHitToScared" + AnimationSuffix();

			}
			//otherwise we play the standard hit animation
			else {

				currentanimation = "MeleeHitTo" + AnimationSuffix();

			}

			//Apply animation and timings from this unit's values
			TimingLibrary.Instance.GetTimings(currentanimation, this);

			//Adding the impacttiming, because it is the first variable. The rest reuse the previous one in this math
			animationtiming = target.Impacttiming + animationtiming;
			endtiming = animationtiming + endtiming;
		}		
		
	}
	
	
	//EXTERNAL PHASE (TO UNIT, NOT TO SUBACTOR) // DIRECTLY TIED TO BASE BEHAVIOUR. NOT DEPENDENT ON UNIT AT ALL
	//Simply plays the timings and animations for anticipate opening
	public virtual void AnticipateOpening() {
		
		currentphase = "Anticipate Opening";
		
		phasestarttime = Time.time;

		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		currentanimation = "Buff" + AnimationSuffix();
		
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		
		anim.CrossFade(currentanimation);
		
		// The old status is removed first, so there is always exactly one, with an effectively
		// unlimited duration.
		RemoveStatusEffects("Anticipate Opening"); //Remove any previously existing Anticipate Opening statuses since the effect should not stack

		AddStatusEffect(new CombatStatusEffect("Anticipate Opening",999999,this,0));
		
		PlayAbilitySound(currentphase);
		
		PlayerMessage.Instance.ShowMessage(characterName+ _languageHandler.ShowTranslation(" uses Anticipate Opening.",LanguagesSupported.en, false));
	}
	
	//EXTERNAL PHASE (TO UNIT, NOT TO SUBACTOR) // DIRECTLY TIED TO BASE BEHAVIOUR. NOT DEPENDENT ON UNIT AT ALL
	//End target should already be set BEFORE this phase as it's required to adjust temporary stats
	public virtual void Curse(soStrategyCharacter target) {	
		
		
		currentphase = "Curse";

		phasestarttime = Time.time;		

		//Applies a curse to the targeted character, unless it is already cursed
		target.GetComponentInChildren<CombatFocusDisplay>().Render = true;

		// A target that is already cursed gets no further reduction, so the penalties never stack,
		// but the debuff animation and message still play.
		if (target.GetStatusEffects("Curse").Count <= 0) {

			int DefenseRawReduce = Mathf.RoundToInt(target.typeDefence +target.rankdefence);

			// The defence penalty is the target's type plus rank defence, capped at 10. For
			// example, 8 + 6 = 14 becomes 10.
			int DefenseRawReduceTemporarily = Mathf.Min(DefenseRawReduce,10); //Decrease the defense temporarily with max 10 points reduction

			// For example, a ranged accuracy of 47 gives round(9.4) = 9.
			int AccuracyTotalReduce = Mathf.RoundToInt(target.typeRangedAccuracy*0.20f);//Decrease by 20% of the target's ranged accuracy

			target.AddStatusEffect(new CombatStatusEffect("Curse",6,this,AccuracyTotalReduce,DefenseRawReduceTemporarily));
			
			target.temporaryRangedAccuracy = target.temporaryRangedAccuracy - AccuracyTotalReduce;
			
			target.temporaryDefence = target.temporaryDefence - DefenseRawReduceTemporarily;

		}

		target.GetComponentInChildren<CombatFocusDisplay>().Render = true;

		currentanimation = "Debuff" + AnimationSuffix();
		
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		
		anim.CrossFade(currentanimation);	
		
		PlayAbilitySound(currentphase);

		PlayerMessage.Instance.ShowMessage(characterName+ _languageHandler.ShowTranslation(" uses Curse on ",LanguagesSupported.en, false)+target.characterName+".");
	}
	
	//Parent calls it on FIRST subactor, which then propogates the command throughout the rest of the targets
	//Can be applied EVEN to Free moves and applies damage to all targets
	public virtual void Charge(soStrategyCharacter target, bool main) {
		
		currentphase = "Charge";
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;

		phasestarttime = Time.time;

		if (main) {
			
			currentanimation = "Attack" + AnimationSuffix();
			
			//Apply animation and timings from local values
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			
			anim.CrossFade(currentanimation);
			
			//Assign sound attack effect timings
			float cachedSoundOffset = TimingLibrary.Instance.GetSoundAttackOffset(currentphase,meleeWeapon, false);
			
			soundTiming1 = impacttiming - cachedSoundOffset;
			
			SubscribeTarget(target);
			
			//Set the damage and accuracy as determined from local variables for each subject in the list, and have them perform the same actions
			//Determine whether the victim should take a block or crit as well
			foreach (soStrategyCharacter p in phasesubactors) {
				
				//Start by determining whether the actor's dealing damage will be from a flank or not
				bool cachedFlankCheck = p.isCharacterFlankedBy(this);
				
				if (cachedFlankCheck == true) {
					
					p.isBeingFlanked = true;
				}
				
				
				// Charge damage scales with chargeCount, so the count is cleared only after every
				// victim has been computed.
				amounttoinflict = p.CalculateMeleeDamageCharge(meleeDamage, meleeAccuracy, this, cachedFlankCheck, chargeCount,0);		
				
				//Special case when determining critical roll. We give it a chance to determine if the unit is being critted and change the 
				//damage based on the multiplier of the crit effect.
				if (CriticalRoll(p)) {
					
					float tempDamage = amounttoinflict;
					
					
					amounttoinflict = (int)(tempDamage * GetCriticalDamageMultiplier());
					
					p.isBeingCritted = true;
					
				}
				
				
				if (p.ShieldBlockRoll()) {
					
					float tempDamage = amounttoinflict;
					
					
					amounttoinflict = (int)(tempDamage * GetShieldBlockMultiplier());
					
					p.isShieldBlocking = true;
					
				}				
				
				//Assign the resulting damage value to the victim
				p.AmountToInflict = amounttoinflict;
				
				
				//Call an Impact that looks exactly the same as this one, but one that cannot apply more AOE damage.
				p.Charge(this, false);
				
			}
			
			ClearChargeCount();
			
		} else {
			
			SubscribeMain(target);

			//if we're incapped, play the incapped beginning animation
			if (amounttoinflict >= focus) {

				currentanimation = "IncapBegin" + AnimationSuffix();
				UnityEngine.Debug.Log("Assigning animation to be " + currentanimation);

			}
			else {				 
	

					//if we're stunned, play the stunned animation;
				if (GetStatusEffects("Stun").Count > 0) {

					currentanimation = "StunnedHit" + AnimationSuffix();

				}
				//if we're shield blocking, play the blocking variation instead
				else if (isShieldBlocking) {

					currentanimation = "Block" + AnimationSuffix();

				}

				//if we're scared play scared animation
				else if (IsScared()) {

					currentanimation = "MeleeHitToScared" + AnimationSuffix();

				}
				//otherwise we play the standard hit animation
				else {

					currentanimation = "MeleeHitTo" + AnimationSuffix();

				}

				UnityEngine.Debug.Log("Assigning animation to be " + currentanimation);
			}


			//Apply animation and timings from local values
			TimingLibrary.Instance.GetTimings(currentanimation, this);

			//Adding the impacttiming, because it is the first variable. The rest reuse the previous one in this math
			animationtiming = target.Impacttiming + animationtiming;
			endtiming = animationtiming + endtiming;
			
		}		
		
	}
	
	//End tile set BEFORE this call, in BaseBehaviour
	public virtual void SmokeBomb(CombatTileBehaviour destination) {
		
		currentphase = "Smoke Bomb";

		phasestarttime = Time.time;
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;

		currentanimation = "Buff" + AnimationSuffix();
		
		TimingLibrary.Instance.GetTimings(currentanimation, this);

		anim.CrossFade(currentanimation);
		PlayerMessage.Instance.ShowMessage(characterName+ _languageHandler.ShowTranslation(" uses Smoke Bomb.",LanguagesSupported.en, false));

		// This destination is appended to targetDestination, which then holds the tile the smoke
		// bomb uses.
		targetDestination.Add(destination);
		
	}

	//This method applies on and around that tile
	//End target should already be set in BaseBehaviour
	public virtual void Hailstorm(CombatTileBehaviour destination) {
		
		UnityEngine.Debug.Log(destination.transform.position);

		currentphase = "Hailstorm";

		phasestarttime = Time.time;
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		//Specialized animation bits
		//If bow, play animaton on the bow itself
		if (rangedWeapon.type == WeaponType.Shortbow || rangedWeapon.type == WeaponType.HuntingBow) {

			CombatWeaponVisibility weapon = GetComponentInChildren<CombatWeaponVisibility>(); //Specifically get the bow
			
			//play the right animation on the bow
			if (weapon != null && weapon.transform.GetChild(0) != null) {
				weapon.transform.GetChild(0).animation.Play("BowHailstorm");
			}
			else Debug.LogError("Couldn't find bow to play animation on");
		}
		
		///////////

		currentanimation = "Hailstorm" + AnimationSuffix();

		TimingLibrary.Instance.GetTimings(currentanimation, this);

		UnityEngine.Debug.Log("Original hailstorm impact timing: "+impacttiming);


		anim.CrossFade(currentanimation);

		//Assign sound attack effect timings
		float cachedSoundOffset = TimingLibrary.Instance.GetSoundAttackOffset(currentphase,rangedWeapon, true);
		
		soundTiming1 = impacttiming - cachedSoundOffset;
		
		//Get the neighbour tiles for the AOE
		List<CombatTileBehaviour> neighbourTiles = CombatGridManager.instance.GetAllNeighbourTiles(destination);
		
		//Manually add the centre tile since it's not included
		neighbourTiles.Add(destination);

		//Make a list of a random order, so the 5 AOE will land on different tiles each time
		List<int> aoeSelect = new List<int>();

		//Basically just add things from i = 0 and up
		for (int i=0;i<7;i++) {
			aoeSelect.Add(i);
		}


		for (int o=0;o<5;o++) {			
			int randomindex = Random.Range(0, aoeSelect.Count);
			int randomitem = aoeSelect[randomindex];
			
			aoeSelect.RemoveAt(randomindex);

			//Make sure it's not out of bounds first
			if (randomitem <= neighbourTiles.Count-1) {

				if (neighbourTiles[randomitem].tile.Iswalkable) {

					UnityEngine.Debug.Log ("Adding " + randomitem + " with coordinates: " + neighbourTiles[randomitem].transform.position.ToString() + " to the list");

				
					//Add it to Destination so it knows where to play bursts on the AOEs
					targetDestination.Add(neighbourTiles[randomitem]);

					GameProp tempvisitor = neighbourTiles[randomitem].currentVisitorCharacter;

					//Make sure we're not hurting ourselves and then we apply the effects to the unit
					if (tempvisitor != null && tempvisitor.GetComponent<soStrategyCharacter>() != this && tempvisitor.GetComponent<soStrategyCharacter>().isAlive()) {

						soStrategyCharacter temp = tempvisitor.GetComponent<soStrategyCharacter>();

						SubscribeTarget(temp);	

						//We're hitting a target, so this character will play an Impact
						temp.HittingTarget = true;

						amounttoinflict = temp.CalculateRangedDamage(rangedDamage, rangedAccuracy, this, false, "Hailstorm",0);			
						
						//Special case when determining critical roll. We give it a chance to determine if the unit is being critted and change the 
						//damage based on the multiplier of the crit effect.
						if (CriticalRoll(temp)) {
							
							float tempDamage = amounttoinflict;
							
							
							amounttoinflict = (int)(tempDamage * GetCriticalDamageMultiplier());
							
							temp.isBeingCritted = true;
							
						}
						
						if (temp.ShieldBlockRoll()) {
							
							float tempDamage = amounttoinflict;
							
							amounttoinflict = (int)(tempDamage * GetShieldBlockMultiplier());
							
							temp.isShieldBlocking = true;
							
						}
						
						UnityEngine.Debug.Log("Damage: " + amounttoinflict);
						
						//Assign the resulting damage value to the victim
						temp.AmountToInflict = amounttoinflict;
						
						//Impact with ourselves, the assailant being this specific instance
						temp.Hailstormed(this);
						
					}

				}
			}
		}

		//Adjust the timing so the Impact is exactly when the first damage hits
		animationtiming = impacttiming-0.4f;

		PlayerMessage.Instance.ShowMessage(characterName+ _languageHandler.ShowTranslation(" uses Hailstorm.",LanguagesSupported.en, false));
		
		if (isNPC) {
			if (OptionsMenu.Instance != null && OptionsMenu.Instance.cameraFollowsEnemy) {
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowPosition,destination.GetCenterTerrainPosition());	
				} 
		}
	}


	//This method is called on everything in the phase list; flanking is never applied
	//Target should always be the main subactor
	public virtual void Hailstormed(soStrategyCharacter target) {	
		
		// A victim gets the same phase name as the caster, with its timings offset by the caster's
		// impact.
		currentphase = "Hailstorm";

		phasestarttime = Time.time;

		SubscribeMain(target);

		//if we're incapped, play the incapped beginning animation
		if (amounttoinflict >= focus) {
			
			currentanimation = "IncapBegin" + AnimationSuffix();
			UnityEngine.Debug.Log("Assigning animation to be " + currentanimation);
			
		}
		
		else {				 
			
			
			//if we're stunned, play the stunned animation;
			if (GetStatusEffects("Stun").Count > 0) {
				
				currentanimation = "StunnedHit" + AnimationSuffix();
				
			}			

			//if we're shield blocking, play the blocking variation instead
			else if (isShieldBlocking) {
				
				currentanimation = "Block" + AnimationSuffix();
				
			}

			//if we're scared play scared animation
			else if (IsScared()) {
				
				currentanimation = "RangedHitToScared" + AnimationSuffix();
				
			}			
			//otherwise we play the standard hit animation
			else {

				currentanimation = "RangedHitTo" + AnimationSuffix();			

			}

			UnityEngine.Debug.Log("Assigning animation to be " + currentanimation);
		}
		
		
		//Apply animation and timings from local values
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		//Adding the impacttiming, because it is the first variable. The rest reuse the previous one in this math
		animationtiming = target.Impacttiming + animationtiming;

		UnityEngine.Debug.Log("Hailstormed animation timing is " + animationtiming + ", which comes from " + target.Impacttiming + " and something else");

		endtiming = animationtiming + endtiming;
	}
	
	
	//Directly tied to BaseBehaviour. Shifts the unit's from an Enemy to an Ally or vice versa
	public void CrystalOfMictlan() {
		
		currentphase = "Crystal of Mictlan";

		phasestarttime = Time.time;
		
		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		currentanimation = "Buff" + AnimationSuffix();
		
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		
		anim.CrossFade(currentanimation);


		// Poison and Burning are copied out before everything is cleared, so they survive the side
		// switch.
		List<CombatStatusEffect> cachedPoison = GetStatusEffects("Poison");
		List<CombatStatusEffect> cachedBurn = GetStatusEffects("Burning");

		//Clear all other status effects
		ClearAllStatusEffects();


		//Go through the poison list, add each item back to the statuseffects list, then to the status effect component

		foreach (CombatStatusEffect s in cachedPoison) {
			// Each kept effect gains one turn and is added straight to statusEffects, which
			// bypasses AddStatusEffect.
			UpdateDurationOnStatusEffect(s, 1);

			statusEffects.Add(s);

		}

		//Do the same thing with the Burning list
		foreach (CombatStatusEffect s in cachedBurn) {
			UpdateDurationOnStatusEffect(s, 1);

			statusEffects.Add(s);

		}

		//Set all temporary stats to be 0
		temporaryDefence = 0;
		temporaryMeleeAccuracy = 0;
		temporaryMeleeDamage = 0;
		temporaryRangedAccuracy = 0;
		temporaryRangedDamage = 0;
		
		//Reset all possible buffs because the unit is switching sides
		maxMoves = originalMaxMoves;
		
		//Switch the unit to be on their opponent's team, indicating a complete takeover		
		CombatManager.Instance.SwapUnitTeam(this, true);
		
		StatusEffects.Add(new CombatStatusEffect("Crystal of Mictlan", 6, this, 0));
		
		PlayAbilitySound(currentphase);
		
	}
	
	//External target has already been set BEFORE this phase, in BaseBehaviour (since it's a StrategyCharacter)
	public void Lanterned(soLantern lantern) {
		
		currentphase = "Lantern";

		phasestarttime = Time.time;

		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		
		//if we're incapped, play the incapped beginning animation
		if (amounttoinflict >= focus) {
			
			currentanimation = "IncapBegin" + AnimationSuffix();
			UnityEngine.Debug.Log("Assigning animation to be " + currentanimation);
			
		}		
		else {

			//if we're stunned, play the stunned animation;
			if (GetStatusEffects("Stun").Count > 0) {
			
				currentanimation = "StunnedHit" + AnimationSuffix();
			
			}			
			//if we're scared play scared animation
			else if (IsScared()) {
			
				currentanimation = "RangedHitToScared" + AnimationSuffix();
			
			}			
			//otherwise we play the standard hit animation
			else {
			
				currentanimation = "RangedHitTo" + AnimationSuffix();			
			
			}
			
			UnityEngine.Debug.Log("Assigning animation to be " + currentanimation);
		}
		
		//Apply animation and timings from local values
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		// The impact time comes from the lantern, so the hit lines up with the item's effect.
		impacttiming = lantern.Impacttiming;
		
		//Adding the impacttiming, because it is the first variable. The rest reuse the previous one in this math
		animationtiming = lantern.Impacttiming + animationtiming;
		endtiming = animationtiming + endtiming;
	}
	
	public void GoldenSpeared(soGoldenSpear goldenSpear) {
		
		currentphase = "Golden Spear";

		phasestarttime = Time.time;

		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		//if we're incapped, play the incapped beginning animation
		if (amounttoinflict >= focus) {
			
			currentanimation = "IncapBegin" + AnimationSuffix();
			UnityEngine.Debug.Log("Assigning animation to be " + currentanimation);

		}
		
		else {

			//if we're stunned, play the stunned animation;
			if (GetStatusEffects("Stun").Count > 0) {
				
				currentanimation = "StunnedHit" + AnimationSuffix();
				
			}
			//if we're scared play scared animation
			else if (IsScared()) {
				
				currentanimation = "RangedHitToScared" + AnimationSuffix();
				
			}			
			//otherwise we play the standard hit animation
			else {
				
				currentanimation = "RangedHitTo" + AnimationSuffix();			

			}

			UnityEngine.Debug.Log("Assigning animation to be " + currentanimation);
		}
		
		//Apply animation and timings from local values
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		// The impact time comes from the spear, as with the lantern.
		impacttiming = goldenSpear.Impacttiming;
		
		//Adding the impacttiming, because it is the first variable. The rest reuse the previous one in this math
		animationtiming = goldenSpear.Impacttiming + animationtiming;
		endtiming = animationtiming + endtiming;


	}

	//Inflicts fire damage and reapplies the Burning status
	public void FireImpact() {

		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowCharacter, transform);
		phasestarttime = Time.time;
		
		currentphase = "Fire Impact";

		GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		// Fire damage is 5 to 7, because the upper bound is excluded.
		amounttoinflict = Random.Range (5, 8); //Deal ~5 damage, a characteristic of waster fires
		
		//Remove all occurrences of Fire before applying new statuses
		RemoveStatusEffects("Burning");
		
		// The duration is 6 when the unit's own side is acting (enemy turn for an NPC, player turn
		// for a player unit), and 5 otherwise. FireImpactStart uses the opposite values.
		if ((CombatManager.Instance.CurrentTurn == Turn.Enemy && isNPC) || (CombatManager.Instance.CurrentTurn == Turn.Player && !isNPC)) {
			AddStatusEffect(new CombatStatusEffect("Burning", 6, this, 0));
		} else {
			AddStatusEffect(new CombatStatusEffect("Burning", 5, this, 0));
		}
		
		//if we're incapped, play the incapped beginning animation
		if (amounttoinflict >= focus) {
			
			currentanimation = "IncapBegin" + AnimationSuffix();

		}
		
		else {		

			//if we're stunned, play the stunned animation;
			if (GetStatusEffects("Stun").Count > 0) {
				
				currentanimation = "StunnedHit" + AnimationSuffix();
				
			}			
			//if we're scared play scared animation
			else if (IsScared()) {
				
				currentanimation = "RangedHitToScared" + AnimationSuffix();
				
			}			
			//otherwise we play the standard hit animation
			else {
				
				currentanimation = "RangedHitTo" + AnimationSuffix();			
				
			}
		}

		impacttiming = 0.2f;		
		
		//Apply animation and timings from local values
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		animationtiming = impacttiming + animationtiming;
		endtiming = animationtiming + endtiming;
	}
	
	//Same as FireImpact, but for the first time, with the Burning durations swapped
	public virtual void FireImpactStart() {

		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowCharacter, transform);
		phasestarttime = Time.time;
		
		currentphase = "Fire Impact";

		GetComponentInChildren<CombatFocusDisplay>().Render = true;

		amounttoinflict = Random.Range (5, 8); //Deal ~5 damage, a characteristic of waster fires
		
		//Remove all occurrences of Fire before applying new statuses
		RemoveStatusEffects("Burning");
		
		if ((CombatManager.Instance.CurrentTurn == Turn.Enemy && isNPC) || (CombatManager.Instance.CurrentTurn == Turn.Player && !isNPC)) {
			//Use respective turns
			AddStatusEffect(new CombatStatusEffect("Burning", 5, this, 0));
		} else {
			AddStatusEffect(new CombatStatusEffect("Burning", 6, this, 0));
		}
		
		//if we're incapped, play the incapped beginning animation
		if (amounttoinflict >= focus) {
			
			currentanimation = "IncapBegin" + AnimationSuffix();

		}
		
		else {
			

			//if we're stunned, play the stunned animation;
			if (GetStatusEffects("Stun").Count > 0) {
				
				currentanimation = "StunnedHit" + AnimationSuffix();
				
			}			
			//if we're scared play scared animation
			else if (IsScared()) {
				
				currentanimation = "RangedHitToScared" + AnimationSuffix();
				
			}			
			//otherwise we play the standard hit animation
			else {
				
				currentanimation = "RangedHitTo" + AnimationSuffix();			
				
			}
		}

		impacttiming = 0.2f;
		
		//Apply animation and timings from local values
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		animationtiming = impacttiming + animationtiming;
		endtiming = animationtiming + endtiming;
	}
	
	//ONLY INFLICTS DAMAGE; Fire is applied by TileInteraction()
	public void BurningUpdate() {

		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowCharacter, transform);
		phasestarttime = Time.time;

		currentphase = "Burning Update";

		if (GetStatusEffects("Burning").Count > 0) {

			// Only the first Burning status is read, since FireImpact keeps a single one.
			CombatStatusEffect tempStatus = GetStatusEffects("Burning")[0];

			//Deal damage on alternating turns; otherwise decrease the status duration by one
			if(tempStatus.duration == 1 || tempStatus.duration == 3 || tempStatus.duration == 5) {

				GetComponentInChildren<CombatFocusDisplay>().Render = true;

				// Burning damage is 3 to 7, because the upper bound is excluded.
				amounttoinflict = Random.Range (3, 8); //Deal ~5 damage, a characteristic of waster fires
				
				//if we're incapped, play the incapped beginning animation
				if (amounttoinflict >= focus) {
					
					currentanimation = "IncapBegin" + AnimationSuffix();
					
				}				
				//if we're stunned, play the stunned animation;
				else if (GetStatusEffects("Stun").Count > 0) {
					
					currentanimation = "StunnedHit" + AnimationSuffix();
					
				}				
				//if we're scared play scared animation
				else if (IsScared()) {
					
					currentanimation = "RangedHitToScared" + AnimationSuffix();
					
				}				
				//otherwise we play the standard hit animation
				else {
					
					currentanimation = "RangedHitTo" + AnimationSuffix();			
					
				}

				impacttiming = 0.2f;
				
				//Apply animation and timings from local values
				TimingLibrary.Instance.GetTimings(currentanimation, this);
				animationtiming = impacttiming + animationtiming;
				endtiming = animationtiming + endtiming;
			}
			else {

				// Only the non-damaging branch decrements the duration here. The damaging branch
				// leaves the count untouched.
				UpdateDurationOnStatusEffect(tempStatus, -1);
				
				FinishedPhase();
			}
		}
		else {
			FinishedPhase();
		}
	}
	
	
	
	
	//Plays the buff animation and timings for an amulet used on this unit
	public void Amuletted(soAmulet amulet) {
		
		currentphase = "Amulet";

		phasestarttime = Time.time;
		
		currentanimation = "Buff" + AnimationSuffix();
		
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		
		// The impact time comes from the amulet, so the buff animation follows the item's impact.
		impacttiming = amulet.Impacttiming;
		
		animationtiming = amulet.Impacttiming + animationtiming;
		endtiming = animationtiming + endtiming;
		
		UnityEngine.Debug.Log("Impact: " + impacttiming + ". Animation: " + animationtiming + ". End: " + endtiming + ".");

	}
}
