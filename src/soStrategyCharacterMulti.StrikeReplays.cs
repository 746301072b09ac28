/*
 * Replays combat strikes on a client. Each [RPC] entry point captures its arguments in a closure
 * and hands it to CombatStepManagerMulti's replay queue, and the matching ...Q method sets up the
 * strike when that action runs. A Q method finds the attacker and defenders by index into enemy
 * units followed by friendly units. It then starts the attacker's animation, derives sound and
 * impact times from TimingLibrary, and schedules each defender's reaction after the attacker's
 * impact. The hit outcome it is given goes onto the defender, and attacker and defender are linked
 * through SubscribeTarget and SubscribeMain. Ranged strikes push the impact back by a
 * distance-based flight delay; melee strikes do not.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class soStrategyCharacterMulti : soStrategyCharacter {

	/// <summary>
	/// Sets up a single-target ranged strike from arguments that already hold its result: damage,
	/// crit, hit and shield flags, and the defender's animation name. It is not marked [RPC], so it
	/// acts as soon as it is called rather than through the replay queue.
	/// </summary>
	public void AimedshotClientQ(int targetIndexAttacker, int targetIndexDefender,
		int damageDefender, bool wasCrittedDefender, bool hittingTargetDefender, 
		bool isShieldBlockingDefender, string defenderAnimation){
		// Indices count across enemies first, then friendlies. With 3 enemy units and 2 friendly
		// units, index 0–2 is an enemy and index 3 is the first friendly unit. Any index must be
		// built with this same ordering.
		List<soStrategyCharacter> allFighters = new List<soStrategyCharacter>();

		allFighters.AddRange(CombatManager.Instance.enemyunits);
		allFighters.AddRange(CombatManager.Instance.friendlyunits);
		// An index at or beyond the combined count throws ArgumentOutOfRangeException before any
		// state is touched.
		soStrategyCharacter defenderUnit = allFighters[targetIndexDefender];
		soStrategyCharacter attackerUnit = allFighters[targetIndexAttacker];
		
		
		// Both units must really be soStrategyCharacterMulti. A plain soStrategyCharacter makes
		// this cast throw InvalidCastException.
		soStrategyCharacterMulti defender = (soStrategyCharacterMulti)defenderUnit;
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)attackerUnit;
		Debug.Log("Starting ranged attack Client");
		attacker.currentphase = "Quick Shot";
		
		defender.currentphase = "Quick Shot";
		// Attacker and defender share the same phase start time, so their per-phase timings are
		// measured from one common zero.
		attacker.phasestarttime = Time.time;
		defender.phasestarttime = Time.time;
		
		attacker.currentanimation = "Attack" + attacker.AnimationSuffix();
		// The lines below read impacttiming and endtiming from the attacker. They work relative to
		// what this call leaves there, so it has to run before them.
		TimingLibrary.Instance.GetTimings(currentanimation, attacker);
		
		attacker.anim.CrossFade (currentanimation);


		
		// Only the two bow types get the extra bowstring animation; other ranged weapons go
		// straight on to timing.
		if(attacker.rangedWeapon.type == WeaponType.Shortbow||attacker.rangedWeapon.type == WeaponType.HuntingBow){
			//bowstring
			CombatWeaponVisibility vis = attacker.GetComponentInChildren<CombatWeaponVisibility>();
			if(vis != null && vis.transform.GetChild(0) != null){
				
				
				// Plays the bowstring clip on the first child of the weapon-visibility object,
				// alongside the body crossfade started above.
				vis.transform.GetChild(0).animation.Play("BowAttack");
			}
			else{
				// A missing bow only logs an error. The strike still proceeds, without the
				// bowstring motion.
				Debug.LogError("Couldn't find bow to play animation on");
			}
		}

		
		// The sound time is taken before the flight delay is added, so it tracks the release and
		// not the arrival. For example, impacttiming 0.8 with offset 0.2 gives soundTiming1 0.6.
		float offset = TimingLibrary.Instance.GetSoundAttackOffset(attacker.currentphase, attacker.rangedWeapon, true);
		attacker.soundTiming1 = attacker.impacttiming - offset;
		
		// Adds a flight delay that depends on the distance between the two tiles' centre
		// positions. For example, an impact of 0.8 plus a 0.5 delay becomes 1.3.
		attacker.impacttiming +=TimingLibrary.Instance.GetRangedImpactDelay(attacker.currentphase, attacker.rangedWeapon, Vector3.Distance(attacker.currentTile.GetCenterTerrainPosition(), defender.currentTile.GetCenterTerrainPosition()));
		
		
		// If the delayed impact passes the attacker's end time, it is pulled back once by 0.1.
		// With end 1.2, an impact of 1.3 becomes 1.2, but an impact of 1.4 becomes 1.3 and still
		// lies past the end.
		if(attacker.impacttiming>attacker.endtiming)
		{
			Debug.LogError("Overlapping timings for " + currentphase);
			attacker.impacttiming = attacker.impacttiming - .1f;
		}

		defender.currentanimation = defenderAnimation;
		TimingLibrary.Instance.GetTimings(defender.currentanimation,defender);
		// Shifts the defender's reaction so it starts relative to the attacker's Impacttiming. For
		// example, 1.3 plus a defender animation timing of 0.2 gives 1.5.
		defender.animationtiming = attacker.Impacttiming+defender.animationtiming;
		// This uses the already shifted animationtiming, so it must come after the line above.
		// Continuing the example, an end timing of 1.0 becomes 2.5.
		defender.endtiming = defender.animationtiming+defender.endtiming;
		
		// The outcome is copied exactly as passed in; nothing here rolls or recomputes damage or
		// flags.
		defender.AmountToInflict = damageDefender;
		defender.isBeingCritted = wasCrittedDefender;
		defender.HittingTarget = hittingTargetDefender;
		defender.isShieldBlocking = isShieldBlockingDefender;
		
		// The link runs both ways: the attacker records the defender as its target, and the
		// defender records the attacker as its main opponent.
		attacker.SubscribeTarget(defender);
		defender.SubscribeMain(attacker);
		
		// A defender animation whose name begins with "Incap" marks the character as incapacitated
		// on this client.
		if(defender.currentanimation.StartsWith("Incap"))
		{
			defender.clientCharacterWasIncapped = true;
		}
		
		// GetComponentInChildren returns null when no CombatFocusDisplay exists. Setting Render
		// would then throw NullReferenceException, so both units need one somewhere in their
		// hierarchy.
		attacker.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		defender.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		// The camera check is passed the attacker, not the defender.
		ClientCheckCamera(attackerUnit);

		
	}
	
	/// <summary>
	/// Receives a quick shot. The closure keeps the argument values as received. Nothing is
	/// animated until CombatStepManagerMulti runs the queued action, which then calls
	/// QuickshotClientQ with them.
	/// </summary>
	[RPC]
	public void QuickshotClient(int targetIndexAttacker, int targetIndexDefender, int damageDefender,
		bool wasCrittedDefender, bool hittingTargetDefender, bool isShieldBlockingDefender, string defenderAnimation) {
			

		System.Action replayAction = () => {
			QuickshotClientQ(targetIndexAttacker, targetIndexDefender, damageDefender,
				wasCrittedDefender, hittingTargetDefender, isShieldBlockingDefender, defenderAnimation);
		};
		
		CombatStepManagerMulti.Instance.AddReplayToQueue(replayAction);
		
		
		}
	/// <summary>
	/// Performs the same ranged sequence as AimedshotClientQ, under the phase "Quick Shot": index
	/// lookup, casts, bowstring, sound time, flight delay with overlap pull-back, defender
	/// scheduling, outcome copy, linking and focus display.
	/// </summary>
	public void QuickshotClientQ(int targetIndexAttacker, int targetIndexDefender, int damageDefender,
		bool wasCrittedDefender, bool hittingTargetDefender, bool isShieldBlockingDefender, string defenderAnimation) {
			
		List<soStrategyCharacter> allFighters = new List<soStrategyCharacter>();

		allFighters.AddRange(CombatManager.Instance.enemyunits);
		allFighters.AddRange(CombatManager.Instance.friendlyunits);
		soStrategyCharacter defenderUnit = allFighters[targetIndexDefender];
		soStrategyCharacter attackerUnit = allFighters[targetIndexAttacker];
		
		
		soStrategyCharacterMulti defender = (soStrategyCharacterMulti)defenderUnit;
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)attackerUnit;
		
		attacker.currentphase = "Quick Shot";
		
		defender.currentphase = "Quick Shot";
		attacker.phasestarttime = Time.time;
		defender.phasestarttime = Time.time;
		
		attacker.currentanimation = "Attack" + attacker.AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, attacker);
		
		attacker.anim.CrossFade (currentanimation);


		
		if(attacker.rangedWeapon.type == WeaponType.Shortbow||attacker.rangedWeapon.type == WeaponType.HuntingBow){
			//bowstring
			CombatWeaponVisibility vis = attacker.GetComponentInChildren<CombatWeaponVisibility>();
			if(vis != null && vis.transform.GetChild(0) != null){
				
				
				vis.transform.GetChild(0).animation.Play("BowAttack");
			}
			else{
				Debug.LogError("Couldn't find bow to play animation on");
			}
		}

		
		float offset = TimingLibrary.Instance.GetSoundAttackOffset(attacker.currentphase, attacker.rangedWeapon, true);
		attacker.soundTiming1 = attacker.impacttiming - offset;
		
		attacker.impacttiming +=TimingLibrary.Instance.GetRangedImpactDelay(attacker.currentphase, attacker.rangedWeapon, Vector3.Distance(attacker.currentTile.GetCenterTerrainPosition(), defender.currentTile.GetCenterTerrainPosition()));
		
		
		if(attacker.impacttiming>attacker.endtiming)
		{
			Debug.LogError("Overlapping timings for " + currentphase);
			attacker.impacttiming = attacker.impacttiming - .1f;
		}

		defender.currentanimation = defenderAnimation;
		TimingLibrary.Instance.GetTimings(defender.currentanimation,defender);
		defender.animationtiming = attacker.Impacttiming+defender.animationtiming;
		defender.endtiming = defender.animationtiming+defender.endtiming;
		
		defender.AmountToInflict = damageDefender;
		defender.isBeingCritted = wasCrittedDefender;
		defender.HittingTarget = hittingTargetDefender;
		defender.isShieldBlocking = isShieldBlockingDefender;
		
		attacker.SubscribeTarget(defender);
		defender.SubscribeMain(attacker);

		if(defender.currentanimation.StartsWith("Incap"))
		{
			defender.clientCharacterWasIncapped = true;
		}
		
		attacker.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		defender.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		ClientCheckCamera(attackerUnit);

		
		}
	
	/// <summary>
	/// Queues a cooldown step, so ability upkeep happens in turn with the queued strike replays.
	/// </summary>
	[RPC]
	public void CooldownUpdateClient(int targetIndexAttacker) {

		System.Action replayAction = () => {
			CooldownUpdateClientQ(targetIndexAttacker);
		};

		CombatStepManagerMulti.Instance.AddReplayToQueue(replayAction);
	}

	/// <summary>
	/// Acts on the character that received the call, not on a unit looked up by index. It ends by
	/// calling FinishedPhase.
	/// </summary>
	public void CooldownUpdateClientQ(int targetIndexAttacker) {
		currentphase = "Cooldown Update";
		
		// Every known ability gets one Upkeep call per cooldown step, in list order.
		for(int i = 0; i<knownAbilities.Count;i++)
		{
			knownAbilities[i].Upkeep();
			
			
		}
		
		// A character that is not alive adds one incapacitated round each time this step runs.
		if(!isAlive())
		{
			incappedRounds++;
		}
		
		// FinishedPhase comes only after all upkeep and the incap count, so it sees the updated
		// state.
		FinishedPhase();
	}
	
	
	/// <summary>
	/// Marks a skill as used on the receiving character. Unlike the other handlers here, it does
	/// not go through the replay queue, so it takes effect on arrival, even while earlier replays
	/// are still waiting.
	/// </summary>
	[RPC]
	void UsedSkillClient(int targetIndexAttacker, string skillname){
		
		
		for(int i = 0; i<knownAbilities.Count;i++)
		{
			
			Ability ability = knownAbilities[i];
			// The name must match exactly. Only the first matching ability is marked because of
			// the break, and an unknown name changes nothing.
			if(ability.abilityname==skillname){

				ability.WasUsed();
				
				break;
			}
		}
		
	}
	/// <summary>
	/// Queues a Poison Sting replay with the same argument layout as the quick shot.
	/// </summary>
	[RPC]
	public void PoisonStingClient(int targetIndexAttacker, int targetIndexDefender, 
		int damageDefender, bool wasCrittedDefender, bool hittingTargetDefender, 
		bool isShieldBlockingDefender, string defenderAnimation){

		System.Action replayAction = () => {
			PoisonStingClientQ(targetIndexAttacker, targetIndexDefender,
				damageDefender, wasCrittedDefender, hittingTargetDefender, 
				isShieldBlockingDefender, defenderAnimation);
		};
		
		CombatStepManagerMulti.Instance.AddReplayToQueue(replayAction);
		
	}
	/// <summary>
	/// Runs the ranged sequence described for AimedshotClientQ under the phase "Poison Sting",
	/// including the bowstring, the flight delay and the overlap pull-back.
	/// </summary>
	public void PoisonStingClientQ(int targetIndexAttacker, int targetIndexDefender, 
		int damageDefender, bool wasCrittedDefender, bool hittingTargetDefender, 
		bool isShieldBlockingDefender, string defenderAnimation){
			
			List<soStrategyCharacter> allFighters = new List<soStrategyCharacter>();

		allFighters.AddRange(CombatManager.Instance.enemyunits);
		allFighters.AddRange(CombatManager.Instance.friendlyunits);
		soStrategyCharacter defenderUnit = allFighters[targetIndexDefender];
		soStrategyCharacter attackerUnit = allFighters[targetIndexAttacker];
		
		
		soStrategyCharacterMulti defender = (soStrategyCharacterMulti)defenderUnit;
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)attackerUnit;
		
		attacker.currentphase = "Poison Sting";
		
		defender.currentphase = "Poison Sting";
		attacker.phasestarttime = Time.time;
		defender.phasestarttime = Time.time;
		
		attacker.currentanimation = "Attack" + attacker.AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, attacker);
		
		attacker.anim.CrossFade (currentanimation);

		
		if(attacker.rangedWeapon.type == WeaponType.Shortbow||attacker.rangedWeapon.type == WeaponType.HuntingBow){
			//bowstring
			CombatWeaponVisibility vis = attacker.GetComponentInChildren<CombatWeaponVisibility>();
			if(vis != null && vis.transform.GetChild(0) != null){
				
				
				vis.transform.GetChild(0).animation.Play("BowAttack");
			}
			else{
				Debug.LogError("Couldn't find bow to play animation on");
			}
		}

		
		float offset = TimingLibrary.Instance.GetSoundAttackOffset(attacker.currentphase, attacker.rangedWeapon, true);
		attacker.soundTiming1 = attacker.impacttiming - offset;
		
		// The flight delay means a farther target is struck later, which in turn pushes back the
		// defender's scheduled reaction below.
		attacker.impacttiming +=TimingLibrary.Instance.GetRangedImpactDelay(attacker.currentphase, attacker.rangedWeapon, Vector3.Distance(attacker.currentTile.GetCenterTerrainPosition(), defender.currentTile.GetCenterTerrainPosition()));
		
		
		if(attacker.impacttiming>attacker.endtiming)
		{
			Debug.LogError("Overlapping timings for " + currentphase);
			attacker.impacttiming = attacker.impacttiming - .1f;
		}

		defender.currentanimation = defenderAnimation;
		TimingLibrary.Instance.GetTimings(defender.currentanimation,defender);
		defender.animationtiming = attacker.Impacttiming+defender.animationtiming;
		defender.endtiming = defender.animationtiming+defender.endtiming;
		
		defender.AmountToInflict = damageDefender;
		defender.isBeingCritted = wasCrittedDefender;
		defender.HittingTarget = hittingTargetDefender;
		defender.isShieldBlocking = isShieldBlockingDefender;
		
		attacker.SubscribeTarget(defender);
		defender.SubscribeMain(attacker);

		if(defender.currentanimation.StartsWith("Incap"))
		{
			defender.clientCharacterWasIncapped = true;
		}
		
		attacker.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		defender.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		ClientCheckCamera(attackerUnit);

		}
	
	/// <summary>
	/// Queues a Charge replay. Its fifth argument is a flank flag, in the slot where the ranged
	/// strikes pass a hit flag.
	/// </summary>
	[RPC]
	void ChargeClient(int targetIndexAttacker, int targetIndexDefender, int damageDefender,
			bool wasCrittedDefender, bool wasFlankedDefender, bool isShieldBlockingDefender, 
			string defenderAnimation){
		
		System.Action replayAction = () => {
			ChargeClientQ(targetIndexAttacker, targetIndexDefender, damageDefender,
			wasCrittedDefender, wasFlankedDefender, isShieldBlockingDefender, 
			defenderAnimation);
		};
		
		CombatStepManagerMulti.Instance.AddReplayToQueue(replayAction);
		}
	/// <summary>
	/// Melee version of the strike setup. There is no bowstring, no distance delay and no overlap
	/// pull-back, so the defender reacts relative to the attack's own impact timing.
	/// </summary>
	public void ChargeClientQ(int targetIndexAttacker, int targetIndexDefender, int damageDefender,
			bool wasCrittedDefender, bool wasFlankedDefender, bool isShieldBlockingDefender, 
			string defenderAnimation){
			
			List<soStrategyCharacter> allFighters = new List<soStrategyCharacter>();

		allFighters.AddRange(CombatManager.Instance.enemyunits);
		allFighters.AddRange(CombatManager.Instance.friendlyunits);
		soStrategyCharacter defenderUnit = allFighters[targetIndexDefender];
		soStrategyCharacter attackerUnit = allFighters[targetIndexAttacker];
		
		
		soStrategyCharacterMulti defender = (soStrategyCharacterMulti)defenderUnit;
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)attackerUnit;
		
		attacker.currentphase = "Charge";
		
		defender.currentphase = "Charge";
		attacker.phasestarttime = Time.time;
		defender.phasestarttime = Time.time;
		
		attacker.currentanimation = "Attack" + attacker.AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, attacker);
		
		attacker.anim.CrossFade (currentanimation);

			
		// The melee weapon is looked up with the flag false, the opposite of the ranged strikes,
		// which pass true.
		float offset = TimingLibrary.Instance.GetSoundAttackOffset(attacker.currentphase, attacker.meleeWeapon, false);
		attacker.soundTiming1 = attacker.impacttiming - offset;
		
		
		
		defender.currentanimation = defenderAnimation;
		TimingLibrary.Instance.GetTimings(defender.currentanimation,defender);
		defender.animationtiming = attacker.Impacttiming+defender.animationtiming;
		defender.endtiming = defender.animationtiming+defender.endtiming;
		
		defender.AmountToInflict = damageDefender;
		defender.isBeingCritted = wasCrittedDefender;
		// Melee strikes set isBeingFlanked; HittingTarget is left as it was.
		defender.isBeingFlanked = wasFlankedDefender;
		defender.isShieldBlocking = isShieldBlockingDefender;
		
		attacker.SubscribeTarget(defender);
		defender.SubscribeMain(attacker);

		if(defender.currentanimation.StartsWith("Incap"))
		{
			defender.clientCharacterWasIncapped = true;
		}
		
		attacker.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		defender.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		ClientCheckCamera(attackerUnit);
		}
	
	/// <summary>
	/// Queues a Stun replay with the same argument layout as Charge.
	/// </summary>
	[RPC]
	void StunClient(int targetIndexAttacker, int targetIndexDefender, int damageDefender,bool wasCrittedDefender, 
		bool wasFlankedDefender, bool isShieldBlockingDefender, string defenderAnimation)	{

		System.Action replayAction = () => {
			StunClientQ(targetIndexAttacker, targetIndexDefender, damageDefender,wasCrittedDefender, 
				wasFlankedDefender, isShieldBlockingDefender, defenderAnimation);
		};
		
		CombatStepManagerMulti.Instance.AddReplayToQueue(replayAction);
	}
	/// <summary>
	/// Follows the ChargeClientQ sequence exactly, with the phase named "Stun".
	/// </summary>
	public void StunClientQ(int targetIndexAttacker, int targetIndexDefender, int damageDefender,bool wasCrittedDefender, 
		bool wasFlankedDefender, bool isShieldBlockingDefender, string defenderAnimation)	{

			List<soStrategyCharacter> allFighters = new List<soStrategyCharacter>();

		allFighters.AddRange(CombatManager.Instance.enemyunits);
		allFighters.AddRange(CombatManager.Instance.friendlyunits);
		soStrategyCharacter defenderUnit = allFighters[targetIndexDefender];
		soStrategyCharacter attackerUnit = allFighters[targetIndexAttacker];
		
		
		soStrategyCharacterMulti defender = (soStrategyCharacterMulti)defenderUnit;
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)attackerUnit;
		
		attacker.currentphase = "Stun";
		
		defender.currentphase = "Stun";
		attacker.phasestarttime = Time.time;
		defender.phasestarttime = Time.time;
		
		attacker.currentanimation = "Attack" + attacker.AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, attacker);
		
		attacker.anim.CrossFade (currentanimation);

			
		float offset = TimingLibrary.Instance.GetSoundAttackOffset(attacker.currentphase, attacker.meleeWeapon,false);
		attacker.soundTiming1 = attacker.impacttiming - offset;
		
		
		defender.currentanimation = defenderAnimation;
		TimingLibrary.Instance.GetTimings(defender.currentanimation,defender);
		defender.animationtiming = attacker.Impacttiming+defender.animationtiming;
		defender.endtiming = defender.animationtiming+defender.endtiming;
		
		defender.AmountToInflict = damageDefender;
		defender.isBeingCritted = wasCrittedDefender;
		defender.isBeingFlanked = wasFlankedDefender;
		defender.isShieldBlocking = isShieldBlockingDefender;
		
		attacker.SubscribeTarget(defender);
		defender.SubscribeMain(attacker);

		if(defender.currentanimation.StartsWith("Incap"))
		{
			defender.clientCharacterWasIncapped = true;
		}
		
		attacker.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		defender.GetComponentInChildren<CombatFocusDisplay>().Render = true;

		
		ClientCheckCamera(attackerUnit);
	}
	/// <summary>
	/// Queues a Deft Strike replay with the same argument layout as Charge.
	/// </summary>
	[RPC]
	void DeftStrikeClient(int targetIndexAttacker, int targetIndexDefender, int damageDefender,bool wasCrittedDefender,
	bool wasFlankedDefender, bool isShieldBlockingDefender, string defenderAnimation)	{
		System.Action replayAction = () => {
			DeftStrikeClientQ(targetIndexAttacker, targetIndexDefender, damageDefender,wasCrittedDefender,
		wasFlankedDefender, isShieldBlockingDefender, defenderAnimation);
		};
		
		CombatStepManagerMulti.Instance.AddReplayToQueue(replayAction);
		}
	/// <summary>
	/// Melee setup like ChargeClientQ, with its own attack animation.
	/// </summary>
	public void DeftStrikeClientQ(int targetIndexAttacker, int targetIndexDefender, int damageDefender,bool wasCrittedDefender,
		bool wasFlankedDefender, bool isShieldBlockingDefender, string defenderAnimation)	{

			List<soStrategyCharacter> allFighters = new List<soStrategyCharacter>();

		allFighters.AddRange(CombatManager.Instance.enemyunits);
		allFighters.AddRange(CombatManager.Instance.friendlyunits);
		soStrategyCharacter defenderUnit = allFighters[targetIndexDefender];
		soStrategyCharacter attackerUnit = allFighters[targetIndexAttacker];
		
		
		soStrategyCharacterMulti defender = (soStrategyCharacterMulti)defenderUnit;
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)attackerUnit;
		
		attacker.currentphase = "Deft Strike";
		
		defender.currentphase = "Deft Strike";
		attacker.phasestarttime = Time.time;
		defender.phasestarttime = Time.time;
		
		// The animation name starts with "DeftStrike" instead of "Attack", so TimingLibrary is
		// asked for that animation's timings.
		attacker.currentanimation = "DeftStrike" + attacker.AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, attacker);
		
		attacker.anim.CrossFade (currentanimation);
			
		float offset = TimingLibrary.Instance.GetSoundAttackOffset(attacker.currentphase, attacker.meleeWeapon,false);
		attacker.soundTiming1 = attacker.impacttiming - offset;
		
		
		defender.currentanimation = defenderAnimation;
		TimingLibrary.Instance.GetTimings(defender.currentanimation,defender);
		defender.animationtiming = attacker.Impacttiming+defender.animationtiming;
		defender.endtiming = defender.animationtiming+defender.endtiming;
		
		defender.AmountToInflict = damageDefender;
		defender.isBeingCritted = wasCrittedDefender;
		defender.isBeingFlanked = wasFlankedDefender;
		defender.isShieldBlocking = isShieldBlockingDefender;
		
		attacker.SubscribeTarget(defender);
		defender.SubscribeMain(attacker);

		if(defender.currentanimation.StartsWith("Incap"))
		{
			defender.clientCharacterWasIncapped = true;
		}
		
		attacker.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		defender.GetComponentInChildren<CombatFocusDisplay>().Render = true;

		
		ClientCheckCamera(attackerUnit);
		}
	

	/// <summary>
	/// Receives a swipe against up to three defenders. Each defender comes with a string that packs
	/// its outcome, in place of separate damage and flag arguments.
	/// </summary>
	[RPC]
	void SwipeClient(int targetIndexAttacker, int targetIndexDefender0, string targetParametersDefender0,
	 int targetIndexDefender1, string targetParametersDefender1,
	int targetIndexDefender2, string targetParametersDefender2){

		System.Action replayAction = () => {
			SwipeClientQ(targetIndexAttacker, targetIndexDefender0, targetParametersDefender0, targetIndexDefender1, 
			targetParametersDefender1, targetIndexDefender2, targetParametersDefender2);
		};

		CombatStepManagerMulti.Instance.AddReplayToQueue(replayAction);
		
		}
	/// <summary>
	/// Sets up one attacker animation and then schedules every struck defender against the same
	/// impact time.
	/// </summary>
	public void SwipeClientQ(int targetIndexAttacker, int targetIndexDefender0, string targetParametersDefender0,
	 int targetIndexDefender1, string targetParametersDefender1,
	int targetIndexDefender2, string targetParametersDefender2){
			
			List<soStrategyCharacter> allFighters = new List<soStrategyCharacter>();

		allFighters.AddRange(CombatManager.Instance.enemyunits);
		allFighters.AddRange(CombatManager.Instance.friendlyunits);

		// The attacker stays in its base type here because ClientCheckCamera is given this
		// reference at the end.
		soStrategyCharacter attacker = allFighters[targetIndexAttacker];
		
		soStrategyCharacter defender0 = allFighters[targetIndexDefender0];
		
		soStrategyCharacterMulti attackerMulti = (soStrategyCharacterMulti)attacker;
		attackerMulti.currentphase = "Swipe";
		attackerMulti.phasestarttime = Time.time;
		
		attackerMulti.currentanimation = "Swipe" + attackerMulti.AnimationSuffix();
		// GetTimings has to run before the sound time below, which reads the attacker's
		// impacttiming.
		TimingLibrary.Instance.GetTimings(currentanimation, attackerMulti);
		
		attackerMulti.anim.CrossFade (currentanimation);

		
		float offset = TimingLibrary.Instance.GetSoundAttackOffset(attackerMulti.currentphase, attackerMulti.meleeWeapon,false);
		attackerMulti.soundTiming1 = attackerMulti.impacttiming - offset;
		
		// The order of this list decides which parameter string each defender receives in the
		// loop.
		List<soStrategyCharacterMulti> crosshairedCharacters = new List<soStrategyCharacterMulti>();
		// The first defender is always included. GetComponent returns null when the object has no
		// soStrategyCharacterMulti, and the loop would then throw on first use.
		crosshairedCharacters.Add(defender0.GetComponent<soStrategyCharacterMulti>());
		
		// An index of -1 means the slot is empty, so no lookup is made for it.
		if((targetIndexDefender1 != -1))
		{
			
			soStrategyCharacter defender1 = allFighters[targetIndexDefender1];
			crosshairedCharacters.Add(defender1.GetComponent<soStrategyCharacterMulti>());
		}
		if((targetIndexDefender2 != -1))
		{	
			soStrategyCharacter defender2 = allFighters[targetIndexDefender2];
			crosshairedCharacters.Add(defender2.GetComponent<soStrategyCharacterMulti>());
		}
		
		// Each defender gets its own phase, animation, timing and outcome, taken from its
		// parameter string.
		for(int i = 0; i<crosshairedCharacters.Count; i++)
		{
			
			string parameters = string.Empty;
			// Position 0 reads the first string, position 1 the second, and any later position the
			// third.
			if(i == 0)
			{
				parameters = targetParametersDefender0;
			}
			else if(i ==1)
			{
				parameters = targetParametersDefender1;
			}
			else{
				parameters = targetParametersDefender2;
			}
			
			soStrategyCharacterMulti currentDefender = crosshairedCharacters[i];
			
			currentDefender.currentphase = "Swipe";
			currentDefender.phasestarttime = Time.time;
			// Field 4 of the packed string holds the defender's reaction animation name.
			currentDefender.currentanimation = LoadUnitRPCParameterString(parameters, 4);
			
			
			
			TimingLibrary.Instance.GetTimings(currentDefender.currentanimation,currentDefender);
			// All defenders are offset from the same attacker Impacttiming. With impact 0.7 and
			// defender animation timings of 0.1 and 0.3, they react at 0.8 and 1.0.
			currentDefender.animationtiming = attackerMulti.Impacttiming + currentDefender.animationtiming;
			currentDefender.endtiming = currentDefender.animationtiming+currentDefender.endtiming;
			
			// Fields 0 to 3 hold, in order, the damage, crit, flank and shield values.
			currentDefender.AmountToInflict = LoadUnitRPCParameterInteger(parameters, 0);
			currentDefender.isBeingCritted = LoadUnitRPCParameterBool(parameters, 1);
			currentDefender.isBeingFlanked = LoadUnitRPCParameterBool(parameters, 2);
			currentDefender.isShieldBlocking = LoadUnitRPCParameterBool(parameters, 3);
			
			// SubscribeTarget is called once per defender, so the attacker is linked to every
			// target in the swipe.
			attackerMulti.SubscribeTarget(currentDefender);
			currentDefender.SubscribeMain(attackerMulti);
			
			
			if(currentDefender.currentanimation.StartsWith("Incap"))
			{
				currentDefender.clientCharacterWasIncapped = true;
			}
			
			
			currentDefender.GetComponentInChildren<CombatFocusDisplay>().Render = true;
			
		
		}
		
		
		// The attacker's focus display is switched on once, after every defender's.
		attackerMulti.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		
		
		ClientCheckCamera(attacker);
		}
		
		
	/// <summary>
	/// Queues a Throwing Knife replay with the same argument layout as the melee strikes, including
	/// the flank flag.
	/// </summary>
	[RPC]
	void ThrowingKnifeClient(int targetIndexAttacker, int targetIndexDefender, 
		int damageDefender, bool wasCrittedDefender, bool wasFlankedDefender, 
		bool isShieldBlockingDefender, string defenderAnimation) {
			
			System.Action replayAction = () => {
			ThrowingKnifeClientQ(targetIndexAttacker, targetIndexDefender, 
			damageDefender,wasCrittedDefender, wasFlankedDefender, 
			isShieldBlockingDefender,defenderAnimation);
		};
		
		CombatStepManagerMulti.Instance.AddReplayToQueue(replayAction);
			
		}
		
	/// <summary>
	/// A ranged-style strike with a flight delay and overlap pull-back, but with no bowstring step
	/// and with a flank flag in place of a hit flag.
	/// </summary>
	public void ThrowingKnifeClientQ(int targetIndexAttacker, int targetIndexDefender, 
		int damageDefender, bool wasCrittedDefender, bool wasFlankedDefender, bool isShieldBlockingDefender,
		string defenderAnimation) {
		List<soStrategyCharacter> allFighters = new List<soStrategyCharacter>();

		allFighters.AddRange(CombatManager.Instance.enemyunits);
		allFighters.AddRange(CombatManager.Instance.friendlyunits);
		soStrategyCharacter defenderUnit = allFighters[targetIndexDefender];
		soStrategyCharacter attackerUnit = allFighters[targetIndexAttacker];
		
		
		soStrategyCharacterMulti defender = (soStrategyCharacterMulti)defenderUnit;
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)attackerUnit;
		
		attacker.currentphase = "Throwing Knife";
		
		defender.currentphase = "Throwing Knife";
		attacker.phasestarttime = Time.time;
		defender.phasestarttime = Time.time;
		
		// Uses its own "ThrowingKnife" animation instead of the generic "Attack" name.
		attacker.currentanimation = "ThrowingKnife" + attacker.AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, attacker);
		
		attacker.anim.CrossFade (currentanimation);

		// The sound offset is looked up with the melee weapon and the flag true.
		float offset = TimingLibrary.Instance.GetSoundAttackOffset(attacker.currentphase, attacker.meleeWeapon,true);
		attacker.soundTiming1 = attacker.impacttiming - offset;
		
		// The flight delay is looked up with the ranged weapon and the distance between the two
		// tiles.
		attacker.impacttiming +=TimingLibrary.Instance.GetRangedImpactDelay(attacker.currentphase, attacker.rangedWeapon, Vector3.Distance(attacker.currentTile.GetCenterTerrainPosition(), defender.currentTile.GetCenterTerrainPosition()));
		
		
		if(attacker.impacttiming>attacker.endtiming)
		{
			Debug.LogError("Overlapping timings for " + currentphase);
			attacker.impacttiming = attacker.impacttiming - .1f;
		}
			
		defender.currentanimation = defenderAnimation;
		TimingLibrary.Instance.GetTimings(defender.currentanimation,defender);
		defender.animationtiming = attacker.Impacttiming+defender.animationtiming;
		defender.endtiming = defender.animationtiming+defender.endtiming;
		
		defender.AmountToInflict = damageDefender;
		defender.isBeingCritted = wasCrittedDefender;
		defender.isBeingFlanked = wasFlankedDefender;
		defender.isShieldBlocking = isShieldBlockingDefender;
		
		attacker.SubscribeTarget(defender);
		defender.SubscribeMain(attacker);

		if(defender.currentanimation.StartsWith("Incap"))
		{
			defender.clientCharacterWasIncapped = true;
		}
		
		attacker.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		
		defender.GetComponentInChildren<CombatFocusDisplay>().Render = true;

		
		ClientCheckCamera(attackerUnit);
		}
	/// <summary>
	/// Queues an Acrobatic Strike replay for one defender. Its outcome arrives as a single
	/// parameter string rather than as separate damage and flag arguments.
	/// </summary>
	[RPC]
	void AcrobaticStrikeClient(int targetIndexAttacker, 
	int targetIndexDefender, string targetParametersDefender){
		
		
		System.Action replayAction = () => {
			AcrobaticStrikeClientQ(targetIndexAttacker, targetIndexDefender, targetParametersDefender);
		};

		CombatStepManagerMulti.Instance.AddReplayToQueue(replayAction);
		
		}
	
}
