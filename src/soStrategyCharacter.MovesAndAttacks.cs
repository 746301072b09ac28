/*
 * Runs a character's combat actions: moving, melee and ranged attacks, special strikes, support
 * abilities, and the guard and banner bonuses. Most attacks run in two halves of the same method.
 * The acting character (main true) picks its animation, loads timings, and rolls hit, damage,
 * critical and shield block for each subscribed character. It writes the result onto that
 * character and then calls the same method on it with main false, where the victim picks a
 * reaction animation and shifts its timings to start at the attacker's impact. Guard and banner
 * bonuses live in status effects whose stored amount is added to temporary defence or morale and
 * subtracted again before it is replaced or removed.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class soStrategyCharacter : GameProp
{
	/// <summary>
	/// Starts a plain move phase. It clears the previous phase data, stamps the phase name and
	/// start time, and gives the destination to CombatCharacterMovement. It then cross-fades either
	/// the scared or the normal move animation.
	/// </summary>
	public virtual void Move(CombatTileBehaviour destination)
     {
          ClearPhaseInfo();
          currentphase = "Move";
          phasestarttime = Time.time;

          // The label passed here matches currentphase. ChargeMove passes "Charge Move" instead,
          // so the movement component gets the same label as the phase.
          GetComponent<CombatCharacterMovement>().SetDestination(destination, "Move");

          if (IsScared())
               currentanimation = "MoveScared" + AnimationSuffix();
          else 
               currentanimation = "Move" + AnimationSuffix();
          anim.CrossFade(currentanimation);
     }

     /// <summary>
     /// Works like Move but also counts charges. chargeCount rises by one on every call and nothing
     /// here resets it, so two charge moves in a row leave it two higher.
     /// </summary>
     public virtual void ChargeMove(CombatTileBehaviour destination)
     {
          ClearPhaseInfo();
          // add a charge count
          chargeCount += 1;
          currentphase = "Charge Move";
          phasestarttime = Time.time;

          GetComponent<CombatCharacterMovement>().SetDestination(destination, "Charge Move");

          if (IsScared())
               currentanimation = "MoveScared" + AnimationSuffix();
          else 
               currentanimation = "Move" + AnimationSuffix();
          anim.CrossFade(currentanimation);
     }

     /// <summary>
     /// Two-part phase. The main side moves to a new tile while its animation plays and works out
     /// the damage, using a hit roll only in ranged mode. It then calls this method on the target
     /// with main false, so the target picks its reaction animation and timings from the values
     /// written onto it.
     /// </summary>
     public virtual void AcrobaticStrike(soStrategyCharacter target, bool main)
     {
          // There's maximum two parts to this phase. On the primary character, main == true.
          // On the opponent, main == false

          currentphase = "Acrobatic Strike";
          phasestarttime = Time.time;
          // Both sides turn on their focus display, because the target runs this line again in its
          // own call.
          GetComponentInChildren<CombatFocusDisplay>().Render = true;

          if (main)
          {
               SubscribeTarget(target);

               currentanimation = "AcrobaticStrike" + AnimationSuffix();
               // GetTimings runs with this character before any timing field below is read.
               // animationtiming, impacttiming and endtiming drive the movement, sound and impact
               // set-up that follows.
               TimingLibrary.Instance.GetTimings(currentanimation, this);

               // Argument order matters: this character's tile comes first and the target's tile
               // second. Feint passes the same two tiles the other way round.
               CombatTileBehaviour acrobaticTile = CombatGridManager.instance.GetOppositeTile(currentTile, target.currentTile);

               // Unlike Move, the movement receives animationtiming as a third argument.
               GetComponent<CombatCharacterMovement>().SetDestination(acrobaticTile, "Acrobatic Move", animationtiming);

               anim.CrossFade(currentanimation);

               // melee and ranged abilities need to calculate hit/miss differently
               if (inRangedMode)
               {
                    // soundTiming1 comes from impacttiming before the ranged travel delay is added
                    // below, so the sound follows the animation's own impact. For example,
                    // impacttiming 0.8 and an offset of 0.3 give 0.5.
                    float fsound = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, rangedWeapon, true);
                    soundTiming1 = impacttiming - fsound;
                    // For the two bow types, the weapon timing is set 0.91 before impact and
                    // floored at zero with an error logged. For example, impacttiming 0.6 gives
                    // -0.31, which becomes 0. Other ranged weapons set weaponactivation instead.
                    if (rangedWeapon.type == WeaponType.Shortbow || rangedWeapon.type == WeaponType.HuntingBow)
                    {
                         weaponTiming1 = impacttiming - 0.91f;
                         if (weaponTiming1 < 0)
                         {
                              Debug.LogError("Bow timing error at Acrobatic Strike");
                              weaponTiming1 = 0;
                         }
                    }
                    else
                    {
                         weaponactivation = true;
                    }

                    // The travel delay is measured from acrobaticTile, where the character lands,
                    // not from the tile it stands on now. If impact then falls after endtiming, it
                    // is pulled back by 0.1 once, whatever the size of the overrun.
                    impacttiming += TimingLibrary.Instance.GetRangedImpactDelay(currentphase, rangedWeapon, (Vector3.Distance(acrobaticTile.GetCenterTerrainPosition(), target.currentTile.GetCenterTerrainPosition())));
                    if (impacttiming > endtiming)
                    {
                         Debug.LogError("Overlapping timings for " + currentphase);
                         impacttiming -= 0.1f;
                    }

                    // Only this ranged branch rolls for a hit, and the result is copied to the
                    // target. On a miss the amount is 0, and the target later chooses an idle or
                    // stunned idle reaction.
                    hittingtarget = CheckForHit(target, "Acrobatic Strike");
                    target.HittingTarget = hittingtarget;

                    if (hittingtarget)
                    {
                         amounttoinflict = target.CalculateRangedDamage(rangedDamage, rangedAccuracy, this, false, "Acrobatic Strike", 0);

                         // The critical multiplier is applied before the shield block multiplier,
                         // and each product is cast back to int, which truncates. With 10 damage
                         // and multipliers of 1.5 and 0.5, the amount goes 10, then 15, then 7.
                         if (CriticalRoll(target))
                         {
                              float d = (float) amounttoinflict;
                              amounttoinflict = (int) (d * GetCriticalDamageMultiplier());
                              target.isBeingCritted = true;
                         }

                         if (target.ShieldBlockRoll())
                         {
                              float d = (float) amounttoinflict;
                              amounttoinflict = (int) (d * GetShieldBlockMultiplier());
                              target.isShieldBlocking = true;
                         }
                    }
                    else amounttoinflict = 0;    
                    // The final amount is written onto the target before the target's half runs
                    // below.
                    target.AmountToInflict = amounttoinflict;

               }
               else // melee
               {
                    float fsound = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, false);
                    soundTiming1 = impacttiming - fsound;

                    // The flank result feeds the damage calculation and sets the target's flag.
                    // This code only ever sets that flag to true.
                    bool flanked = target.isCharacterFlankedBy(this);
                    if (flanked) target.isBeingFlanked = true;

                    amounttoinflict = target.CalculateMeleeDamage(meleeDamage, meleeAccuracy, this, flanked, "Acrobatic Strike", 0);
                    if (CriticalRoll(target))
                    {
                         float d = (float) amounttoinflict;
                         amounttoinflict = (int) (d * GetCriticalDamageMultiplier());
                         target.isBeingCritted = true;
                    }

                    if (target.ShieldBlockRoll())
                    {
                         float d = (float) amounttoinflict;
                         amounttoinflict = (int) (d * GetShieldBlockMultiplier());
                         target.isShieldBlocking = true;
                    }
                    target.AmountToInflict = amounttoinflict;
               }
               // This call must come after AmountToInflict, HittingTarget and the crit and block
               // flags are set. The target's branch picks its animation from these values.
               target.AcrobaticStrike(this, false);
          }
          else // effect on target of acrobatic strike
          {
               // In the target's half, target is the attacker, so SubscribeMain links this
               // character back to it.
               SubscribeMain(target);

               // The order of checks decides the reaction. An amount at or above focus plays the
               // incapacitation animation even if the hit was blocked or critical. Zero gives idle
               // or stunned idle. Next come stunned hit, then a ranged hit when the attacker is in
               // ranged mode, then block, then scared or normal melee hit. Because the ranged
               // check comes before block, a blocked ranged strike still shows a ranged hit.
               if (amounttoinflict >= focus)
                    currentanimation = "IncapBegin" + AnimationSuffix();
               else if (amounttoinflict == 0)
               {
                    if (GetStatusEffects("Stun").Count > 0)    currentanimation = "StunnedIdle" + AnimationSuffix();
                    else currentanimation = GetIdleDefaultName();
               }
               else if (GetStatusEffects("Stun").Count > 0) currentanimation = "StunnedHit" + AnimationSuffix();
               else if (target.inRangedMode)
               {
                    if (IsScared())
                         currentanimation = "RangedHitToScared" + AnimationSuffix();
                    else 
                         currentanimation = "RangedHitTo" + AnimationSuffix();
               }
               else if (isShieldBlocking)
                    currentanimation = "Block" + AnimationSuffix();
               else if (IsScared())
                    currentanimation = "MeleeHitToScared" + AnimationSuffix();
               else
                    currentanimation = "MeleeHitTo" + AnimationSuffix();
               TimingLibrary.Instance.GetTimings(currentanimation, this);

               // This shifts the reaction so it starts at the attacker's impact. endtiming is
               // added to the already shifted animationtiming. With attacker Impacttiming 0.6 and
               // own values 0.2 and 1.0, animationtiming becomes 0.8 and endtiming becomes 1.8.
               animationtiming = target.Impacttiming + animationtiming;
               endtiming = animationtiming + endtiming;
          }
     }

     /// <summary>
     /// Two-part phase with no damage. The main side moves to a tile worked out from the target's
     /// tile, makes the target react, and plays the ability sound.
     /// </summary>
     public virtual void Feint(soStrategyCharacter target, bool main)
     {
          // There's maximum two parts to this phase. On the primary character, main == true.
          // On the opponent, main == false

          ClearPhaseInfo();
          currentphase = "Feint";
          phasestarttime = Time.time;

          if (main)
          {
               SubscribeTarget(target);

               currentanimation = "Feint" + AnimationSuffix();
               TimingLibrary.Instance.GetTimings(currentanimation, this);

               // Here the target's tile comes first and this character's tile second, the reverse
               // of AcrobaticStrike.
               CombatTileBehaviour backOfOpponent = CombatGridManager.instance.GetOppositeTile(target.currentTile, currentTile);

               GetComponent<CombatCharacterMovement>().SetDestination(backOfOpponent, "Feint", animationtiming);

               anim.CrossFade(currentanimation);

               target.Feint(this, false);

               PlayAbilitySound(currentphase);
          }
          else // effect on target of feint
          {
               SubscribeMain(target);

               // A stun takes priority over fear when choosing the feinted reaction.
               if (GetStatusEffects("Stun").Count > 0)    currentanimation = "StunnedIdle" + AnimationSuffix();
               else if (IsScared()) currentanimation = "FeintedScared" + AnimationSuffix();            
               else currentanimation = "Feinted" + AnimationSuffix();
               TimingLibrary.Instance.GetTimings(currentanimation, this);

               // This is the same impact-based shift as in the other two-part phases: reaction
               // start equals attacker impact plus the animation's own start, and the end is
               // measured from that.
               animationtiming = target.Impacttiming + animationtiming;
               endtiming = animationtiming + endtiming;
          }
     }

     /// <summary>
     /// Melee has no hit roll here. Each subscribed character gets its own flank test, damage,
     /// critical and shield block rolls, and its own call into its half of this method.
     /// </summary>
     public virtual void MeleeAttack(soStrategyCharacter target, bool main)
     {
          Debug.Log("Starting melee attack");

          currentphase = "Melee Attack";
          GetComponentInChildren<CombatFocusDisplay>().Render = true;
          phasestarttime = Time.time;

          if (main)
          {
               if (IsScared())
                    currentanimation = "AttackScared" + AnimationSuffix();
               else 
                    currentanimation = "Attack" + AnimationSuffix();
               TimingLibrary.Instance.GetTimings(currentanimation, this);

               anim.CrossFade(currentanimation);

               float fsound = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, false);
               soundTiming1 = impacttiming - fsound;

               // SubscribeTarget must run before the loop, because the loop walks phasesubactors.
               // amounttoinflict on the attacker is overwritten on every pass, so after the loop
               // it holds the last character's amount.
               SubscribeTarget(target);
               foreach (soStrategyCharacter c in phasesubactors)
               {                    
                    bool flanked = c.isCharacterFlankedBy(this);
                    if (flanked) c.isBeingFlanked = true;

                    Debug.Log("CHARACTER BEING FLANKED: " + flanked);
                    amounttoinflict = c.CalculateMeleeDamage(meleeDamage, meleeAccuracy, this, flanked, "Melee Attack", 0);
                    if (CriticalRoll(c))
                    {
                         float d = (float) amounttoinflict;
                         amounttoinflict = (int) (d * GetCriticalDamageMultiplier());
                         c.isBeingCritted = true;
                    }

                    if (c.ShieldBlockRoll())
                    {
                         float d = (float) amounttoinflict;
                         amounttoinflict = (int) (d * GetShieldBlockMultiplier());
                         c.isShieldBlocking = true;
                    }
                    
                    c.AmountToInflict = amounttoinflict;

                    c.MeleeAttack(this, false);
               }
          }
          else
          {
               SubscribeMain(target);

               // Unlike the ranged attacks, there is no zero-amount branch here. An amount of 0
               // below focus still plays a hit or block animation.
               if (amounttoinflict >= focus)
               {
                    currentanimation = "IncapBegin" + AnimationSuffix();
                    Debug.Log("Assigning animation to be " + currentanimation);
               }
               else if (GetStatusEffects("Stun").Count > 0)    currentanimation = "StunnedHit" + AnimationSuffix();
               else if (isShieldBlocking) currentanimation = "Block" + AnimationSuffix();
               else 
               {   
                    if (IsScared())
                         currentanimation = "MeleeHitToScared" + AnimationSuffix();
                    else
                         currentanimation = "MeleeHitTo" + AnimationSuffix();
                    Debug.Log("Assigning animation to be " + currentanimation);
               }
               TimingLibrary.Instance.GetTimings(currentanimation, this);

               animationtiming = target.Impacttiming + animationtiming;
               endtiming = animationtiming + endtiming;
          }
     }

     /// <summary>
     /// Flank test from the attacker's current tile. The attacker must be a neighbouring character.
     /// The tile GetOppositeTile returns for this character's tile and the attacker's tile must
     /// hold a soStrategyCharacter on the attacker's side that is not stunned. Any failed step
     /// returns false.
     /// </summary>
     public virtual bool isCharacterFlankedBy(soStrategyCharacter attacker)
     {
          bool isIt = false;

          // If the character isn't an adjacent neighbour, they can't flank
          if (!CombatGridManager.instance.GetNeighbourCharacters(currentTile).Contains(attacker))
               return isIt;

          CombatTileBehaviour attackerFlankingTile = CombatGridManager.instance.GetOppositeTile(currentTile, attacker.currentTile);

          if (attackerFlankingTile == null) return isIt;

          if (attackerFlankingTile.currentVisitorCharacter == null) return isIt;

          // A visitor object with no soStrategyCharacter component does not count as a flanker.
          if (attackerFlankingTile.currentVisitorCharacter.GetComponent<soStrategyCharacter>() == null)
          {
               return isIt;
          }

          soStrategyCharacter characterOnTile = attackerFlankingTile.currentVisitorCharacter.GetComponent<soStrategyCharacter>();

          // The side is compared with the attacker's isNPC, not with this character's. A stunned
          // ally on the opposite tile cannot complete a flank.
          if (characterOnTile.isNPC != attacker.isNPC || characterOnTile.GetStatusEffects("Stun").Count > 0) return isIt;

          isIt = true;
          return isIt;
     }

     /// <summary>
     /// Overload for a position the attacker has not reached yet. Adjacency is checked against
     /// futureposition among the neighbour tiles, and the opposite tile is found from it. The
     /// attacker is used only for its side.
     /// </summary>
     public virtual bool isCharacterFlankedBy(soStrategyCharacter attacker, CombatTileBehaviour futureposition)
     {
          bool isIt = false;

          // If the character isn't an adjacent neighbour, they can't flank
          if (!CombatGridManager.instance.GetAllNeighbourTiles(currentTile).Contains(futureposition))
               return isIt;

          CombatTileBehaviour attackerFlankingTile = CombatGridManager.instance.GetOppositeTile(currentTile, futureposition);

          if (attackerFlankingTile == null) return isIt;

          if (attackerFlankingTile.currentVisitorCharacter == null) return isIt;

          if (attackerFlankingTile.currentVisitorCharacter.GetComponent<soStrategyCharacter>() == null)
          {
               return isIt;
          }

          soStrategyCharacter characterOnTile = attackerFlankingTile.currentVisitorCharacter.GetComponent<soStrategyCharacter>();

          if (characterOnTile.isNPC != attacker.isNPC || characterOnTile.GetStatusEffects("Stun").Count > 0) return isIt;

          isIt = true;
          return isIt;
     }

     /// <summary>
     /// The hit is rolled once against the primary target, and the same result is copied to every
     /// subscribed character before each gets its own damage, critical and block rolls.
     /// </summary>
     public virtual void RangedAttack(soStrategyCharacter target, bool main)
     {
          currentphase = "Ranged Attack";
          GetComponentInChildren<CombatFocusDisplay>().Render = true;
          phasestarttime = Time.time;

          if (main)
          {
               hittingtarget = CheckForHit(target, "Ranged Attack");

               target.HittingTarget = hittingtarget;

               currentanimation = "Attack" + AnimationSuffix();
               TimingLibrary.Instance.GetTimings(currentanimation, this);
               float fsound = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, rangedWeapon, true);
               soundTiming1 = impacttiming - fsound;

               // The travel delay uses the distance between the two current tiles, so targets
               // farther away are struck later. An overrun past endtiming is pulled back by 0.1
               // once.
               impacttiming += TimingLibrary.Instance.GetRangedImpactDelay(currentphase, rangedWeapon, (Vector3.Distance(currentTile.GetCenterTerrainPosition(), target.currentTile.GetCenterTerrainPosition())));
               if (impacttiming > endtiming) 
               {
                    Debug.LogError("Overlapping timings for " + currentphase);
                    impacttiming -= 0.1f;
               }

               // The cross-fade length is 0.1 here, whereas the melee attack uses the default.
               anim.CrossFade(currentanimation, 0.1f);

               // For bows, the bow model is found as the first child of the CombatWeaponVisibility
               // object and plays its own attack clip next to the character's animation.
               if (rangedWeapon.type == WeaponType.Shortbow || rangedWeapon.type == WeaponType.HuntingBow)
               {
                    CombatWeaponVisibility weaponvis = GetComponentInChildren<CombatWeaponVisibility>();
                    if (weaponvis != null && weaponvis.transform.GetChild(0) != null) weaponvis.transform.GetChild(0).animation.Play("BowAttack");
                    else Debug.LogError("Couldn't find bow to play animation on");
               }

               SubscribeTarget(target);

               // On a miss, every subscribed character receives 0 and still runs its half, where
               // it picks an idle or stunned idle animation.
               foreach (soStrategyCharacter c in phasesubactors)
               {
                    c.HittingTarget = hittingtarget;

                    if (hittingtarget) 
                    {
                         amounttoinflict = c.CalculateRangedDamage(rangedDamage, rangedAccuracy, this, false, "Ranged Attack", 0);
                         if (CriticalRoll(c))
                         {
                              float d = (float) amounttoinflict;
                              amounttoinflict = (int) (d * GetCriticalDamageMultiplier());
                              c.isBeingCritted = true;
                         }

                         if (c.ShieldBlockRoll())
                         {
                              float d = (float) amounttoinflict;
                              amounttoinflict = (int) (d * GetShieldBlockMultiplier());
                              c.isShieldBlocking = true;
                         }
                    }
                    else amounttoinflict = 0;    
                    c.AmountToInflict = amounttoinflict;
                    c.RangedAttack(this, false);
               }
          } 
          else
          {
               SubscribeMain(target);

               // The checks run in order: incapacitation, zero amount, stun, block, scared, normal
               // hit. A blocked shot that still reaches focus plays IncapBegin.
               if (amounttoinflict >= focus)
                    currentanimation = "IncapBegin" + AnimationSuffix();
               else if (amounttoinflict == 0)
               {
                    if (GetStatusEffects("Stun").Count > 0)    currentanimation = "StunnedIdle" + AnimationSuffix();
                    else currentanimation = GetIdleDefaultName();
               }
               else if (GetStatusEffects("Stun").Count > 0) currentanimation = "StunnedHit" + AnimationSuffix();
               else if (isShieldBlocking) currentanimation = "Block" + AnimationSuffix();
               else if (IsScared()) currentanimation = "RangedHitToScared" + AnimationSuffix();
               else currentanimation = "RangedHitTo" + AnimationSuffix();
               TimingLibrary.Instance.GetTimings(currentanimation, this);

               // A name starting with "Idle" keeps the unshifted timings from GetTimings.
               // "StunnedIdle" does not start with "Idle", so it is shifted like a hit.
               if (!currentanimation.StartsWith("Idle"))
               {
                    animationtiming = target.Impacttiming + animationtiming;
                    endtiming = animationtiming + endtiming;
               }
          }
     }
                         
     /// <summary>
     /// Same flow as RangedAttack under its own phase name. It also adds a Quick Shot status effect
     /// to the shooter and starts the bow animation before the hit roll.
     /// </summary>
     public virtual void Quickshot(soStrategyCharacter target, bool main)
     {
          currentphase = "Quick Shot";
          GetComponentInChildren<CombatFocusDisplay>().Render = true;
          phasestarttime = Time.time;

          if (main)
          {
               if (rangedWeapon.type == WeaponType.Shortbow || rangedWeapon.type == WeaponType.HuntingBow)
               {
                    CombatWeaponVisibility weaponvis = GetComponentInChildren<CombatWeaponVisibility>();
                    if (weaponvis != null && weaponvis.transform.GetChild(0) != null) weaponvis.transform.GetChild(0).animation.Play("BowAttack");
                    else Debug.LogError("Couldn't find bow to play animation on");
               }

               // The Quick Shot effect is added before CheckForHit runs, so it is already on the
               // shooter during the hit roll.
               AddStatusEffect(new CombatStatusEffect("Quick Shot", 1, null, 0));

               hittingtarget = CheckForHit(target, "Quick Shot");

               target.HittingTarget = hittingtarget;

               currentanimation = "Attack" + AnimationSuffix();
               TimingLibrary.Instance.GetTimings(currentanimation, this);

               anim.CrossFade(currentanimation, 0.1f);

               float fsound = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, rangedWeapon, true);
               soundTiming1 = impacttiming - fsound;

               impacttiming += TimingLibrary.Instance.GetRangedImpactDelay(currentphase, rangedWeapon, (Vector3.Distance(currentTile.GetCenterTerrainPosition(), target.currentTile.GetCenterTerrainPosition())));
               if (impacttiming > endtiming) 
               {
                    Debug.LogError("Overlapping timings for " + currentphase);
                    impacttiming -= 0.1f;
               }

               SubscribeTarget(target);

               foreach (soStrategyCharacter c in phasesubactors)
               {
                    c.HittingTarget = hittingtarget;

                    if (hittingtarget) 
                    {
                         amounttoinflict = c.CalculateRangedDamage(rangedDamage, rangedAccuracy, this, false, "Quick Shot", 0);
                         if (CriticalRoll(c))
                         {
                              float d = (float) amounttoinflict;
                              amounttoinflict = (int) (d * GetCriticalDamageMultiplier());
                              c.isBeingCritted = true;
                         }

                         if (c.ShieldBlockRoll())
                         {
                              float d = (float) amounttoinflict;
                              amounttoinflict = (int) (d * GetShieldBlockMultiplier());
                              c.isShieldBlocking = true;
                         }
                    }
                    else amounttoinflict = 0;    
                    c.AmountToInflict = amounttoinflict;
                    c.Quickshot(this, false);
               }
          } 
          else
          {
               SubscribeMain(target);

               if (amounttoinflict >= focus)
                    currentanimation = "IncapBegin" + AnimationSuffix();
               else if (amounttoinflict == 0)
               {
                    if (GetStatusEffects("Stun").Count > 0)    currentanimation = "StunnedIdle" + AnimationSuffix();
                    else currentanimation = GetIdleDefaultName();
               }
               else if (GetStatusEffects("Stun").Count > 0) currentanimation = "StunnedHit" + AnimationSuffix();
               else if (isShieldBlocking) currentanimation = "Block" + AnimationSuffix();
               else if (IsScared()) currentanimation = "RangedHitToScared" + AnimationSuffix();
               else currentanimation = "RangedHitTo" + AnimationSuffix();
               TimingLibrary.Instance.GetTimings(currentanimation, this);

               if (!currentanimation.StartsWith("Idle"))
               {
                    animationtiming = target.Impacttiming + animationtiming;
                    endtiming = animationtiming + endtiming;
               }
          }   
     }        

     /// <summary>
     /// Same flow as Quickshot without the status effect. The phase name "Aimed Shot" is passed to
     /// the hit, sound, delay and damage lookups.
     /// </summary>
     public virtual void Aimedshot(soStrategyCharacter target, bool main)
     {
          currentphase = "Aimed Shot";
          GetComponentInChildren<CombatFocusDisplay>().Render = true;
          phasestarttime = Time.time;

          if (main)
          {
               if (rangedWeapon.type == WeaponType.Shortbow || rangedWeapon.type == WeaponType.HuntingBow)
               {
                    CombatWeaponVisibility weaponvis = GetComponentInChildren<CombatWeaponVisibility>();
                    if (weaponvis != null && weaponvis.transform.GetChild(0) != null) weaponvis.transform.GetChild(0).animation.Play("BowAttack");
                    else Debug.LogError("Couldn't find bow to play animation on");
               }

               hittingtarget = CheckForHit(target, "Aimed Shot");

               target.HittingTarget = hittingtarget;

               currentanimation = "Attack" + AnimationSuffix();
               TimingLibrary.Instance.GetTimings(currentanimation, this);

               anim.CrossFade(currentanimation, 0.1f);

               float fsound = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, rangedWeapon, true);
               soundTiming1 = impacttiming - fsound;

               impacttiming += TimingLibrary.Instance.GetRangedImpactDelay(currentphase, rangedWeapon, (Vector3.Distance(currentTile.GetCenterTerrainPosition(), target.currentTile.GetCenterTerrainPosition())));
               if (impacttiming > endtiming) 
               {
                    Debug.LogError("Overlapping timings for " + currentphase);
                    impacttiming -= 0.1f;
               }

               SubscribeTarget(target);

               foreach (soStrategyCharacter c in phasesubactors)
               {
                    c.HittingTarget = hittingtarget;

                    if (hittingtarget) 
                    {
                         amounttoinflict = c.CalculateRangedDamage(rangedDamage, rangedAccuracy, this, false, "Aimed Shot", 0);
                         if (CriticalRoll(c))
                         {
                              float d = (float) amounttoinflict;
                              amounttoinflict = (int) (d * GetCriticalDamageMultiplier());
                              c.isBeingCritted = true;
                         }

                         if (c.ShieldBlockRoll())
                         {
                              float d = (float) amounttoinflict;
                              amounttoinflict = (int) (d * GetShieldBlockMultiplier());
                              c.isShieldBlocking = true;
                         }
                    }
                    else amounttoinflict = 0;    
                    c.AmountToInflict = amounttoinflict;
                    c.Aimedshot(this, false);
               }
          } 
          else
          {
               SubscribeMain(target);

               if (amounttoinflict >= focus)
                    currentanimation = "IncapBegin" + AnimationSuffix();
               else if (amounttoinflict == 0)
               {
                    if (GetStatusEffects("Stun").Count > 0)    currentanimation = "StunnedIdle" + AnimationSuffix();
                    else currentanimation = GetIdleDefaultName();
               }
               else if (GetStatusEffects("Stun").Count > 0) currentanimation = "StunnedHit" + AnimationSuffix();
               else if (isShieldBlocking) currentanimation = "Block" + AnimationSuffix();
               else if (IsScared()) currentanimation = "RangedHitToScared" + AnimationSuffix();
               else currentanimation = "RangedHitTo" + AnimationSuffix();
               TimingLibrary.Instance.GetTimings(currentanimation, this);

               if (!currentanimation.StartsWith("Idle"))
               {
                    animationtiming = target.Impacttiming + animationtiming;
                    endtiming = animationtiming + endtiming;
               }
          }   
     }  

     /// <summary>
     /// Reuses the normal attack as its main side, chosen by the current ranged mode. The phase is
     /// recorded as "Ranged Attack" or "Melee Attack".
     /// </summary>
     public void AttackOfOpportunity(soStrategyCharacter target)
     {
          if (inRangedMode)
               RangedAttack(target, true);
          else MeleeAttack(target, true);
     }

     /// <summary>
     /// Puts a Guard status effect on this character. Then every living neighbour on the same side
     /// recomputes which guard protects it.
     /// </summary>
     public virtual void Guard()
     {
          phasestarttime = Time.time;
          
          currentphase = "Guard";
          AddStatusEffect(new CombatStatusEffect("Guard", 2, this, 0));

          currentanimation = "Buff" + AnimationSuffix();
          TimingLibrary.Instance.GetTimings(currentanimation, this);

          anim.CrossFade(currentanimation);

          PlayAbilitySound(currentphase);

          PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Guard", LanguagesSupported.en, false) );

          // Only neighbours run CheckForGuard here; this character does not recheck itself.
          List<soStrategyCharacter> neighbours = CombatGridManager.instance.GetNeighbourCharacters(currentTile);
          for (int i = 0; i < neighbours.Count; i ++)
               if (neighbours[i].isNPC == isNPC && neighbours[i].isAlive())
                    neighbours[i].CheckForGuard();
     }

     /// <summary>
     /// Picks the same-side living neighbour with a Guard effect and the highest defence. It then
     /// adds, replaces or withdraws this character's Guarded bonus. The bonus is stored as the
     /// effect's amount and mirrored in temporaryDefence.
     /// </summary>
     public void CheckForGuard()
     {
          if (isAlive())
          {
               List<soStrategyCharacter> neighbours = CombatGridManager.instance.GetNeighbourCharacters(currentTile);
               // The search starts at -1 so any guarding neighbour wins the first comparison. The
               // strict comparison keeps the earlier neighbour on a tie.
               float highestGuard = -1;
               soStrategyCharacter guardingchar = null;
               for (int i = 0; i < neighbours.Count; i ++)
               {
                    if (neighbours[i].isNPC == isNPC && neighbours[i].isAlive() && neighbours[i].GetStatusEffects("Guard").Count > 0)
                    {
                         float quard = neighbours[i].defence;
                         if (quard > highestGuard)
                         {
                              highestGuard = quard;
                              guardingchar = neighbours[i];
                         }
                    }
               }

               if (guardingchar != null)
               {
                    if (GetStatusEffects("Guarded").Count > 0)
                    {
                         float storedg = GetStatusEffects("Guarded")[0].amount1;
                         // The new guard takes over when its defence plus 0.1 exceeds defence
                         // minus the stored bonus. Otherwise the old bonus is removed and nothing
                         // is added.
                         if (highestGuard + 0.1f > defence - storedg) // Is the character that guards me protecting me more than some character who was protecting me before him?
                         {                              
                              // The stored bonus is subtracted before the effect is removed, so
                              // temporaryDefence drops by exactly what was added before the new
                              // amount goes on.
                              temporaryDefence -= storedg;
                              RemoveStatusEffects("Guarded");
                              float addition = highestGuard - defence;
                              AddStatusEffect(new CombatStatusEffect("Guarded", 1, guardingchar, addition));
                              temporaryDefence += addition;
                         }
                         else // Some other character who has greater guard affecting them is protecting me!
                         {                          
                              temporaryDefence -= storedg;
                              RemoveStatusEffects("Guarded");                              
                         }
                    }
                    else  // a character is guarding me for the first time!
                    {
                         // A first guard only applies if it beats this character's defence by more
                         // than 0.1. With defence 7 and guard 9, the bonus is 2. With guard 7.05,
                         // nothing is added.
                         if (highestGuard > defence+0.1f)
                         {
                              float addition = highestGuard - defence;
                              AddStatusEffect(new CombatStatusEffect("Guarded", 1, guardingchar, addition));
                              temporaryDefence += addition;
                         }
                    }
               }
               else if (GetStatusEffects("Guarded").Count > 0)
               {
                    // When no guarding ally is adjacent, any earlier bonus is taken off
                    // temporaryDefence and its effect is removed.
                    float storedg = GetStatusEffects("Guarded")[0].amount1;
                    temporaryDefence -= storedg;
                    RemoveStatusEffects("Guarded");
               }
          }
     }

     /// <summary>
     /// Recomputes the banner morale bonus from scratch. Any earlier bonus is withdrawn first, so
     /// repeated calls do not stack. The bonus is then granted only to a living non-NPC character
     /// next to or on a tile with a banner.
     /// </summary>
     public void CheckForBanner()
     {
          // did I already have an effect from a banner?
          bool showtext = false;
          if (GetStatusEffects("Gutierrez Banner").Count > 0)
          {
               showtext = true;
               // The stored amount is rounded to an int because it is subtracted from the integer
               // morale total.
               int storedg = Mathf.RoundToInt(GetStatusEffects("Gutierrez Banner")[0].amount1);
               temporaryMorale -= storedg;
               RemoveStatusEffects("Gutierrez Banner");
          }

          // The withdrawal above also runs for dead or NPC characters, so they lose any bonus they
          // had.
          if (isAlive() && !isNPC)
          {
               List<CombatTileBehaviour> surroundingtiles = CombatGridManager.instance.GetAllNeighbourTiles(currentTile);
               // The character's own tile is checked along with its neighbours.
               surroundingtiles.Add(currentTile);
               foreach (CombatTileBehaviour ctb in surroundingtiles)               
                    if (ctb.BannerVisitor != null)
                    {
                         // The bonus equals Morale at this moment. The break keeps it to one bonus
                         // however many banners are in range, and the message appears only when no
                         // bonus was held before this call.
                         int addition = Morale;
                         AddStatusEffect(new CombatStatusEffect("Gutierrez Banner", 0, null, addition));
                         temporaryMorale += addition;
                         if (!showtext) CombatMessageManager.Instance.AddNewMessage(string.Empty, "Gutierrez Banner", CombatMessageManager.CombatMessageType.StatusEffect, string.Empty, false, false, GetFadingMessageStartPosition());
                         break;
                    }
          }
     }

     public void CheckForLighted()
     {
     
     }

     /// <summary>
     /// One-sided ability: nothing is called on the target. Only the target's focus display is
     /// turned on, and the sound key has gender appended.
     /// </summary>
     public virtual void Taunt(soStrategyCharacter target)
     {
          currentphase = "Taunt";
          phasestarttime = Time.time;

          target.GetComponentInChildren<CombatFocusDisplay>().Render = true;

          currentanimation = "Taunt" + AnimationSuffix();
          TimingLibrary.Instance.GetTimings(currentanimation, this);
          anim.CrossFade(currentanimation);

          PlayAbilitySound(currentphase + gender);

          PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Taunt on ", LanguagesSupported.en, false) + target.characterName + ".");
     }

     /// <summary>
     /// One-sided like Taunt, but the sound key is the bare phase name.
     /// </summary>
     public virtual void Terrify(soStrategyCharacter target)
     {
          currentphase = "Terrify";
          phasestarttime = Time.time;

          target.GetComponentInChildren<CombatFocusDisplay>().Render = true;

          currentanimation = "Terrify" + AnimationSuffix();
          TimingLibrary.Instance.GetTimings(currentanimation, this);
          anim.CrossFade(currentanimation);

          PlayAbilitySound(currentphase);

          PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Terrify on ", LanguagesSupported.en, false) + target.characterName + ".");
     }

     /// <summary>
     /// Two-part phase that computes melee damage like MeleeAttack, with flank, critical and shield
     /// block rolls for each subscribed character.
     /// </summary>
     public virtual void Stun(soStrategyCharacter target, bool main)
     {
          currentphase = "Stun";
          GetComponentInChildren<CombatFocusDisplay>().Render = true;
          phasestarttime = Time.time;

          if (main)
          {
               SubscribeTarget(target);

               currentanimation = "Attack" + AnimationSuffix();
               TimingLibrary.Instance.GetTimings(currentanimation, this);

               anim.CrossFade(currentanimation);

               float fsound = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, false);
               soundTiming1 = impacttiming - fsound;

               foreach (soStrategyCharacter c in phasesubactors)
               {
                    bool flanked = c.isCharacterFlankedBy(this);
                    if (flanked) c.isBeingFlanked = true;
                    Debug.Log("CHARACTER BEING FLANKED: " + flanked);
                    amounttoinflict = c.CalculateMeleeDamage(meleeDamage, meleeAccuracy, this, flanked, "Stun", 0);
                    if (CriticalRoll(c))
                    {
                         float d = (float) amounttoinflict;
                         amounttoinflict = (int) (d * GetCriticalDamageMultiplier());
                         c.isBeingCritted = true;
                    }

                    if (c.ShieldBlockRoll())
                    {
                         float d = (float) amounttoinflict;
                         amounttoinflict = (int) (d * GetShieldBlockMultiplier());
                         c.isShieldBlocking = true;
                    }
                    
                    c.AmountToInflict = amounttoinflict;
                    c.Stun(this, false);
               }
          }
          else
          {
               SubscribeMain(target);
               // The victim plays either IncapBegin when the amount reaches focus or StunnedBegin
               // in every other case, including blocks and zero amounts.
               if (amounttoinflict >= focus)
               {
                    currentanimation = "IncapBegin" + AnimationSuffix();
                    Debug.Log("Assigning animation to be " + currentanimation);
               }
               else 
               {   
                    currentanimation = "StunnedBegin" + AnimationSuffix();
                    Debug.Log("Assigning animation to be " + currentanimation);
               }

               TimingLibrary.Instance.GetTimings(currentanimation, this);

               animationtiming = target.Impacttiming + animationtiming;
               endtiming = animationtiming + endtiming;
          }

     }


     /// <summary>
     /// Expects the tile to hold a dead character on this character's side. The first such
     /// character is taken off the dead list, made the tile's visitor again and gets its collider
     /// back. It then receives the healing amount and starts its own revive half.
     /// </summary>
     public virtual void Revive(CombatTileBehaviour ctb, bool main)
     {
          // start phase info 
          currentphase = "Revive";
          GetComponentInChildren<CombatFocusDisplay>().Render = true;
          phasestarttime = Time.time;
          
          PlayAbilitySound("Revive");

          // set dead target ready to be revived and work out result
          List<soStrategyCharacter> deadChraracters = ctb.deadcharacters;
          soStrategyCharacter character = null;
          for (int i = 0; i < deadChraracters.Count; i ++)
          {
               if (deadChraracters[i].isNPC == isNPC)
               {
                    // found the character to revive
                    character = deadChraracters[i];
                    deadChraracters.RemoveAt(i);
                    // make sure it's the current chracter on the tile
                    ctb.currentVisitorCharacter = character;
                    character.collider.enabled = true;
                    break;
               }
          }

          SubscribeTarget(character);

          // The healing amount is worked out and handed to the revived character before Reviving
          // runs. That order lets Reviving shift its timings from this character's Impacttiming.
          amounttoinflict = CalculcateHealing("Revive", character, 0);
          character.AmountToInflict = amounttoinflict;

          // My part of the animation
          currentanimation = "Revive" + AnimationSuffix();
          TimingLibrary.Instance.GetTimings(currentanimation, this);

          PlayAbilitySound(currentphase);

          // Start the healing effect on the character
          character.Reviving(this);

          anim.CrossFade(currentanimation);
     }

     /// <summary>
     /// Revived character's half. It subscribes to the reviver, picks the scared or normal get-up
     /// animation, and starts it at the reviver's impact, shifted like the other reactions.
     /// </summary>
     public virtual void Reviving(soStrategyCharacter target)
     {
          // start phase info
          currentphase = "Revive";
          GetComponentInChildren<CombatFocusDisplay>().Render = true;
          phasestarttime = Time.time;

          SubscribeMain(target);

          if (IsScared())
               currentanimation = "IncapEndScared" + AnimationSuffix();
          else
               currentanimation = "IncapEnd" + AnimationSuffix();
          TimingLibrary.Instance.GetTimings(currentanimation, this);

          animationtiming = target.Impacttiming + animationtiming;
          endtiming = animationtiming + endtiming;
     }

     /// <summary>
     /// One-sided heal. It uses SubscribeReference instead of SubscribeTarget and writes the amount
     /// onto the target without calling any method on it. Both focus displays are turned on.
     /// </summary>
     public virtual void Restore(soStrategyCharacter target)
     {
          currentphase = "Restore";
          GetComponentInChildren<CombatFocusDisplay>().Render = true;
          target.GetComponentInChildren<CombatFocusDisplay>().Render = true;
          phasestarttime = Time.time;

          PlayAbilitySound(currentphase);

          SubscribeReference(target);

          amounttoinflict = CalculcateHealing("Restore", target, 0);
          target.AmountToInflict = amounttoinflict;

          currentanimation = "Heal" + AnimationSuffix();
          TimingLibrary.Instance.GetTimings(currentanimation, this);
          anim.CrossFade(currentanimation);
     }
}
