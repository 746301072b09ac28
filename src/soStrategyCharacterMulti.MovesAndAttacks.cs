/*
 * Server-authoritative versions of a combat unit's moves and attacks for networked play, falling
 * back to the base class outside networking. Each override checks the combat mode. A networked
 * server runs the action, resolves hit rolls, damage, crits and shield blocks, then sends the
 * results to the other peers by RPC. A networked client leaves the call empty and waits for those
 * RPCs, and any other mode calls the base implementation. Attacks use two passes of the same
 * method: the attacker's call with main true rolls the outcome for each subscribed defender, then
 * calls that method on the defender with main false, which picks the reaction animation and shifts
 * its timings to start at the attacker's impact. Units travel as indices into enemy units followed
 * by friendly units, tiles as indices into the grid's tile list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public partial class soStrategyCharacterMulti : soStrategyCharacter {
    /// <summary>
    /// Server path resets phase state, starts pathing and the move animation locally, then sends
    /// the destination to the other peers as an index into CombatGridManager.instance.alltiles;
    /// MoveClientQ repeats the same steps when that arrives.
    /// </summary>
    public override void Move(CombatTileBehaviour destination)
    {
        // The same three-way split appears in every override here: networked server does the work
        // and broadcasts, networked client does nothing so its state changes only through server
        // RPCs, and any other mode defers to the base class.
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            // ClearPhaseInfo runs before the new phase fields are written, so this move's values
            // are set on a reset phase.
            ClearPhaseInfo();
            currentphase = "Move";
            // phasestarttime is stamped with Unity's Time.time at the moment the phase begins on
            // this peer.
            phasestarttime = Time.time;
            GetComponent<CombatCharacterMovement>().SetDestination(destination, "Move");
            currentanimation = "Move" + AnimationSuffix();
            anim.CrossFade(currentanimation);
            // IndexOf gives -1 for a tile not in alltiles, and the receiver indexes alltiles with
            // the value directly, so the destination has to be a tile from that list.
            networkView.RPC("MoveClient", RPCMode.Others, CombatGridManager.instance.alltiles.IndexOf(destination));
        }
        else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {

        }
        else {
            base.Move(destination);
        }
    }

    /// <summary>
    /// RPC entry point on receiving peers; it does not move the unit on arrival but wraps
    /// MoveClientQ in a closure and hands it to the replay queue, so the move runs when
    /// CombatStepManagerMulti plays that entry.
    /// </summary>
    [RPC]
    void MoveClient(int tileIndex)
    {
        // The lambda captures tileIndex, so the queued action keeps the value from this call.
        Action replayMove = () => { MoveClientQ(tileIndex); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayMove);
    }

    /// <summary>
    /// Mirrors the server's Move step by step with the tile looked up from the received index, then
    /// calls ClientCheckCamera for this unit, which the server path does not do.
    /// </summary>
    public void MoveClientQ(int tileIndex)
    {
        ClearPhaseInfo();
        currentphase = "Move";
        phasestarttime = Time.time;
        GetComponent<CombatCharacterMovement>().SetDestination(CombatGridManager.instance.alltiles[tileIndex], "Move");
        currentanimation = "Move" + AnimationSuffix();
        anim.CrossFade(currentanimation);
        ClientCheckCamera(this);
    }

    /// <summary>
    /// With main true this unit is the attacker: it starts its attack animation, rolls the outcome
    /// against each subscribed defender and calls MeleeAttack(this, false) on each; with main false
    /// this unit is a defender reacting to target.
    /// </summary>
    public override void MeleeAttack(soStrategyCharacter target, bool main)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            Debug.Log("Starting melee attack");
            currentphase = "Melee Attack";
            // Runs before the main check, so the focus display is turned on for both the attacker
            // and each defender.
            GetComponentInChildren<CombatFocusDisplay>().Render = true;
            phasestarttime = Time.time;
            if (main)
            {
                currentanimation = "Attack" + AnimationSuffix();
                // GetTimings is relied on to load this unit's timing fields for the named
                // animation, including impacttiming, which the sound offset below reads, so it has
                // to come first.
                TimingLibrary.Instance.GetTimings(currentanimation, this);
                anim.CrossFade(currentanimation);
                float soundSyncDelayMelee = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, false);
                // The sound is scheduled ahead of the impact by the weapon's offset; for example
                // an impacttiming of 0.6 and an offset of 0.2 give soundTiming1 = 0.4.
                soundTiming1 = impacttiming - soundSyncDelayMelee;

                // SubscribeTarget is called before the loop, which then walks phasesubactors.
                SubscribeTarget(target);
                foreach (soStrategyCharacter phasesubactor in phasesubactors)
                {
                    // Flanking is judged per defender against this attacker, and the flag is only
                    // ever set to true in this method.
                    bool wasflanked = phasesubactor.isCharacterFlankedBy(this);
                    if (wasflanked)
                    {
                        phasesubactor.isBeingFlanked = true;
                    }
                    Debug.Log("CHARACTER BEING FLANKED: " + wasflanked);
                    // amounttoinflict is the attacker's own field, reused for each defender, so
                    // after the loop it holds the last defender's value; each defender's own
                    // result is handed to its AmountToInflict below.
                    amounttoinflict = phasesubactor.CalculateMeleeDamage(meleeDamage, meleeAccuracy, this, wasflanked, "Melee Attack", 0);
                    // CriticalRoll is made by the attacker against the defender, while
                    // ShieldBlockRoll further down is made by the defender itself.
                    bool criticalrolled = CriticalRoll(phasesubactor);
                    if (criticalrolled)
                    {
                        // Modifiers stack multiplicatively with truncation at each step: a base of
                        // 10 with a critical multiplier of 1.5 gives 15, and a shield block
                        // multiplier of 0.5 then gives 7, since (int)7.5 drops the fraction.
                        amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                        phasesubactor.isBeingCritted = true;
                    }
                    if (phasesubactor.ShieldBlockRoll())
                    {
                        amounttoinflict = (int)(amounttoinflict * GetShieldBlockMultiplier());
                        phasesubactor.isShieldBlocking = true;
                    }
                    // Stored on the defender before its own call, so its reaction pass works from
                    // this attack's damage when it compares against its focus.
                    phasesubactor.AmountToInflict = amounttoinflict;
                    // Re-entrant call into the main == false branch on the defender, which
                    // receives this attacker as its target.
                    phasesubactor.MeleeAttack(this, false);


                }

                // Units are named over the wire by position in enemy units followed by friendly
                // units; IndexOf gives -1 for a unit in neither list, and an index names the same
                // unit on another peer only if its lists hold the same units in the same order.
                List<soStrategyCharacter> final = new List<soStrategyCharacter>();
                final.AddRange(CombatManager.Instance.enemyunits);
                final.AddRange(CombatManager.Instance.friendlyunits);

                // Only the main target's result, flags and reaction animation are sent, in one RPC
                // after the loop, even when phasesubactors holds more defenders.
                networkView.RPC("MeleeAttackClient", RPCMode.Others,
                        final.IndexOf(this),
                        final.IndexOf(target),
                        target.AmountToInflict,
                        target.isBeingCritted,
                        target.isBeingFlanked,
                        target.isShieldBlocking,
                        target.currentanimation);


            }
            else
            {
                // Defender pass: target here is the attacking unit.
                SubscribeMain(target);
                // Checks run in priority order, so incapacitation wins over stun and block; with
                // focus 8, a blocked hit of 9 still plays IncapBegin, while a blocked 7 plays
                // Block unless the unit is stunned.
                if (amounttoinflict >= focus)
                {
                    currentanimation = "IncapBegin" + AnimationSuffix();
                    Debug.Log("Assigning animation to be " + currentanimation);
                }
                else if (GetStatusEffects("Stun").Count > 0)
                {
                    currentanimation = "StunnedHit" + AnimationSuffix();
                }
                else if (isShieldBlocking)
                {
                    currentanimation = "Block" + AnimationSuffix();
                }
                else
                {
                    currentanimation = "MeleeHitTo" + AnimationSuffix();
                    Debug.Log("Assigning animation to be " + currentanimation);
                }

                // The defender only records its reaction animation and timings here; it does not
                // cross-fade in this branch.
                TimingLibrary.Instance.GetTimings(currentanimation, this);
                // Shifts the reaction to start at the attacker's impact: with target.Impacttiming
                // 0.6, animationtiming 0.2 and endtiming 1.0, animationtiming becomes 0.8 and
                // endtiming 1.8; endtiming is updated second because it adds the shifted value.
                animationtiming = target.Impacttiming + animationtiming;
                endtiming = animationtiming + endtiming;
            }
        }
        else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
        }
        else {
            base.MeleeAttack(target, main);
        }
    }

    /// <summary>
    /// Same two-pass scheme as MeleeAttack, but one hit roll against the main target decides hit or
    /// miss for every defender, a miss deals zero damage, and the impact is pushed back by the
    /// projectile's flight time.
    /// </summary>
    public override void RangedAttack(soStrategyCharacter target, bool main)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            // Direct cast: a target that is not a soStrategyCharacterMulti throws
            // InvalidCastException here.
            soStrategyCharacterMulti st = (soStrategyCharacterMulti)target;
            currentphase = "Ranged Attack";
            GetComponentInChildren<CombatFocusDisplay>().Render = true;
            phasestarttime = Time.time;
            if (main)
            {
                // Rolled once, before the loop; every subscribed defender receives this same
                // result.
                hittingtarget = CheckForHit(st, "Ranged Attack");
                st.HittingTarget = hittingtarget;
                currentanimation = "Attack" + AnimationSuffix();
                TimingLibrary.Instance.GetTimings(currentanimation, this);

                // Sync up the sound with the animation
                float soundSyncDelayRanged = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, rangedWeapon, true);
                // soUndTiming1 is taken from impacttiming before the flight delay is added, so the
                // shot sound stays tied to the release rather than the arrival.
                soundTiming1 = impacttiming - soundSyncDelayRanged;

                // Sync up timing for projectile
                impacttiming += TimingLibrary.Instance.GetRangedImpactDelay(currentphase, rangedWeapon, Vector3.Distance(currentTile.GetCenterTerrainPosition(), st.currentTile.GetCenterTerrainPosition()));
                // The flight delay depends on the distance between the two tiles' terrain centres;
                // if the delayed impact lands past endtiming it is pulled back by a fixed 0.1 and
                // an error is logged, e.g. impacttiming 1.05 against endtiming 1.0 becomes 0.95.
                if (impacttiming > endtiming)
                {
                    Debug.LogError("Overlapping timings for " + currentphase);
                    impacttiming = impacttiming - .1f;
                }

                // Cross-fades with a 0.1 second blend, where the melee path uses the default.
                anim.CrossFade(currentanimation, 0.1f);
                // For the two bow types the bow model also plays BowAttack, taken as the first
                // child of the CombatWeaponVisibility component; other ranged weapons play only
                // the character animation.
                if (rangedWeapon.type == WeaponType.Shortbow || rangedWeapon.type == WeaponType.HuntingBow)
                {
                    CombatWeaponVisibility weaponvisibility = GetComponentInChildren<CombatWeaponVisibility>();
                    if (weaponvisibility != null && weaponvisibility.transform.GetChild(0) != null)
                    {
                        weaponvisibility.transform.GetChild(0).animation.Play("BowAttack");
                    }
                    else
                    {
                        Debug.LogError("Couldn't find bow to play animation on");
                    }
                }

                SubscribeTarget(st);
                // Each defender gets the shared hit result before its own reaction pass runs,
                // whether it was hit or missed.
                foreach (soStrategyCharacter phasesubactor in phasesubactors)
                {
                    phasesubactor.HittingTarget = hittingtarget;
                    if (hittingtarget)
                    {
                        // Damage, crit and block are rolled only on a hit; false is passed where
                        // the melee path passes the flank result.
                        amounttoinflict = phasesubactor.CalculateRangedDamage(rangedDamage, rangedAccuracy, this, false, "Ranged Attack", 0);
                        bool criticalrolled = CriticalRoll(phasesubactor);
                        if (criticalrolled)
                        {
                            amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                            phasesubactor.isBeingCritted = true;
                        }
                        if (phasesubactor.ShieldBlockRoll())
                        {
                            amounttoinflict = (int)(amounttoinflict * GetShieldBlockMultiplier());
                            phasesubactor.isShieldBlocking = true;
                        }
                    }
                    else
                    {
                        // A miss sets zero, which the defender's pass turns into an idle reaction
                        // without a timing shift.
                        amounttoinflict = 0;
                    }
                    phasesubactor.AmountToInflict = amounttoinflict;
                    phasesubactor.RangedAttack(this, false);
                    Debug.LogError("End timings for the two: " + endtiming + " " + phasesubactor.Endtiming);
                }

                List<soStrategyCharacter> final = new List<soStrategyCharacter>();
                final.AddRange(CombatManager.Instance.enemyunits);
                final.AddRange(CombatManager.Instance.friendlyunits);

                // As with melee, one RPC after the loop carries only the main target's values,
                // including its hit flag.
                networkView.RPC("RangedAttackClient", RPCMode.Others,
                        final.IndexOf(this),
                        final.IndexOf(st),
                        st.AmountToInflict,
                        st.isBeingCritted,
                        st.HittingTarget,
                        st.isShieldBlocking,
                        st.currentanimation);
            }
            else
            {
                // Defender pass for ranged hits; the order below matters because zero damage is
                // checked before stun and block.
                SubscribeMain(st);
                // Focus is tested first, so with a focus of 0 or less even a zero-damage miss
                // plays IncapBegin.
                if (amounttoinflict >= focus)
                {
                    currentanimation = "IncapBegin" + AnimationSuffix();
                }
                else if (amounttoinflict == 0)
                {
                    // Zero damage, whether from a miss or a hit that truncated to 0 (a 1-point hit
                    // halved by a 0.5 block gives 0), plays StunnedIdle or Idle rather than a hit
                    // animation.
                    if (GetStatusEffects("Stun").Count > 0)
                    {
                        currentanimation = "StunnedIdle" + AnimationSuffix();
                    }
                    else
                    {
                        currentanimation = "Idle" + AnimationSuffix();
                    }
                }
                else if (GetStatusEffects("Stun").Count > 0)
                {
                    currentanimation = "StunnedHit" + AnimationSuffix();
                }
                else if (isShieldBlocking)
                {
                    currentanimation = "Block" + AnimationSuffix();
                }
                else
                {
                    currentanimation = "RangedHitTo" + AnimationSuffix();
                }

                TimingLibrary.Instance.GetTimings(currentanimation, this);
                // Only animations starting with Idle skip the impact shift; StunnedIdle begins
                // with Stunned, so a stunned unit that was missed is still shifted to the
                // attacker's impact time.
                if (!currentanimation.StartsWith("Idle"))
                {
                    animationtiming = st.Impacttiming + animationtiming;
                    endtiming = animationtiming + endtiming;
                }


            }
        }
        else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient)
        {

        }
        else {
            base.RangedAttack(target, main);
        }
    }

    /// <summary>
    /// Melee-style two-pass attack whose defenders, unless incapacitated, switch to a Rebuke Move
    /// phase; unlike the other attacks it sends one RPC per defender from inside the loop, each
    /// with a flag saying whether that defender was rebuked.
    /// </summary>
    public override void Rebuke(soStrategyCharacter target, bool main)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            currentphase = "Rebuke";
            GetComponentInChildren<CombatFocusDisplay>().Render = true;
            phasestarttime = Time.time;
            if (main)
            {
                currentanimation = "Rebuke" + AnimationSuffix();
                TimingLibrary.Instance.GetTimings(currentanimation, this);
                anim.CrossFade(currentanimation);
                // Uses the melee weapon's sound offset, looked up under the Rebuke phase name.
                float soundSyncDelayRebuke = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, false);
                soundTiming1 = impacttiming - soundSyncDelayRebuke;
                SubscribeTarget(target);
                foreach (soStrategyCharacter phasesubactor in phasesubactors)
                {
                    bool wasflanked = phasesubactor.isCharacterFlankedBy(this);
                    if (wasflanked)
                    {
                        phasesubactor.isBeingFlanked = true;
                    }
                    // Damage uses the melee formula under the Rebuke phase name; flank, crit and
                    // shield block are applied the same way as in MeleeAttack.
                    amounttoinflict = phasesubactor.CalculateMeleeDamage(meleeDamage, meleeAccuracy, this, wasflanked, "Rebuke", 0);
                    bool criticalrolled = CriticalRoll(phasesubactor);
                    if (criticalrolled)
                    {
                        amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                        phasesubactor.isBeingCritted = true;
                    }
                    if (phasesubactor.ShieldBlockRoll())
                    {
                        amounttoinflict = (int)(amounttoinflict * GetShieldBlockMultiplier());
                        phasesubactor.isShieldBlocking = true;
                    }
                    phasesubactor.AmountToInflict = amounttoinflict;
                    // After this call the defender's Currentphase shows whether it went into
                    // Rebuke Move, which is read next.
                    phasesubactor.Rebuke(this, false);

                    bool rebuked = false;
                    // A defender that took the IncapBegin branch keeps the Rebuke phase, so the
                    // flag stays false for it.
                    if (phasesubactor.Currentphase == "Rebuke Move")
                    {
                        rebuked = true;
                    }

                    // The unit list is rebuilt for each defender because the RPC is sent inside
                    // the loop.
                    List<soStrategyCharacter> final = new List<soStrategyCharacter>();
                    final.AddRange(CombatManager.Instance.enemyunits);
                    final.AddRange(CombatManager.Instance.friendlyunits);

                    networkView.RPC("RebukeClient", RPCMode.Others,
                        final.IndexOf(this),
                        final.IndexOf(phasesubactor),
                        phasesubactor.AmountToInflict,
                        phasesubactor.isBeingCritted,
                        phasesubactor.isShieldBlocking,
                        phasesubactor.currentanimation,
                        rebuked);
                }
            }
            else
            {
                // Defender pass; target is the rebuking unit.
                SubscribeMain(target);
                if (amounttoinflict >= focus)
                {
                    currentanimation = "IncapBegin" + AnimationSuffix();
                    Debug.Log("Assigning animation to be " + currentanimation);
                }
                else
                {
                    currentanimation = "Rebuked" + AnimationSuffix();
                    Debug.Log("Assigning animation to be " + currentanimation);
                    // Only a defender left standing changes phase, and this phase name is what the
                    // attacker tests to set the rebuked flag.
                    currentphase = "Rebuke Move";
                }
                // Runs on both outcomes: the tile GetOppositeTile returns for this unit's tile
                // relative to the attacker's tile is appended to targetDestination, even when the
                // unit plays IncapBegin.
                targetDestination.Add(CombatGridManager.instance.GetOppositeTile(currentTile, target.currentTile));
                TimingLibrary.Instance.GetTimings(currentanimation, this);

                // Reaction timing is shifted to the attacker's impact as in the melee defender
                // pass, with no Idle exception here.
                animationtiming = target.Impacttiming + animationtiming;
                endtiming = animationtiming + endtiming;
            }
        }
        else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient)
        {

        }
        else {
            base.Rebuke(target, main);
        }
    }

    /// <summary>
    /// Resets phase state and loads timings for the swap animation, then sends SwapWeaponClient
    /// with no arguments, so the unit is identified by the networkView the RPC travels on; no
    /// cross-fade is started in this method.
    /// </summary>
    public override void SwapWeapon()
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            ClearPhaseInfo();
            currentphase = "Swap Weapon";
            phasestarttime = Time.time;

            currentanimation = "SwapWeapon" + AnimationSuffix();
            TimingLibrary.Instance.GetTimings(currentanimation, this);

            networkView.RPC("SwapWeaponClient", RPCMode.Others);
        }
        else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient)
        {

        }
        else {
            base.SwapWeapon();
        }
    }

    /// <summary>
    /// Follows RangedAttack step for step, except that the bow animation starts before the hit roll
    /// and the phase name passed to the timing, hit and damage calls is Aimed Shot.
    /// </summary>
    public override void Aimedshot(soStrategyCharacter target, bool main)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            soStrategyCharacterMulti st = (soStrategyCharacterMulti)target;
            currentphase = "Aimed Shot";
            GetComponentInChildren<CombatFocusDisplay>().Render = true;
            phasestarttime = Time.time;
            if (main)
            {
                if (rangedWeapon.type == WeaponType.Shortbow || rangedWeapon.type == WeaponType.HuntingBow)
                {
                    CombatWeaponVisibility weaponvisibility = GetComponentInChildren<CombatWeaponVisibility>();
                    if (weaponvisibility != null && weaponvisibility.transform.GetChild(0) != null)
                    {
                        weaponvisibility.transform.GetChild(0).animation.Play("BowAttack");
                    }
                    else
                    {
                        Debug.LogError("Couldn't find bow to play animation on");
                    }
                }

                // One roll against the main target, shared by all subscribed defenders below.
                hittingtarget = CheckForHit(st, "Aimed Shot");
                st.HittingTarget = hittingtarget;
                currentanimation = "Attack" + AnimationSuffix();
                TimingLibrary.Instance.GetTimings(currentanimation, this);
                anim.CrossFade(currentanimation, 0.1f);

                // Sync up the sound with the animation
                float soundSyncDelayRanged = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, rangedWeapon, true);
                soundTiming1 = impacttiming - soundSyncDelayRanged;

                // Sync up timing for projectile
                impacttiming += TimingLibrary.Instance.GetRangedImpactDelay(currentphase, rangedWeapon, Vector3.Distance(currentTile.GetCenterTerrainPosition(), st.currentTile.GetCenterTerrainPosition()));
                // The same fixed 0.1 pullback as RangedAttack applies when the flight delay pushes
                // the impact past endtiming.
                if (impacttiming > endtiming)
                {
                    Debug.LogError("Overlapping timings for " + currentphase);
                    impacttiming = impacttiming - .1f;
                }



                SubscribeTarget(st);
                foreach (soStrategyCharacter phasesubactor in phasesubactors)
                {
                    phasesubactor.HittingTarget = hittingtarget;
                    if (hittingtarget)
                    {
                        // The phase name is passed through to CalculateRangedDamage, so any
                        // difference from a plain ranged shot comes from that call.
                        amounttoinflict = phasesubactor.CalculateRangedDamage(rangedDamage, rangedAccuracy, this, false, "Aimed Shot", 0);
                        bool criticalrolled = CriticalRoll(phasesubactor);
                        if (criticalrolled)
                        {
                            amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                            phasesubactor.isBeingCritted = true;
                        }
                        if (phasesubactor.ShieldBlockRoll())
                        {
                            amounttoinflict = (int)(amounttoinflict * GetShieldBlockMultiplier());
                            phasesubactor.isShieldBlocking = true;
                        }
                    }
                    else
                    {
                        amounttoinflict = 0;
                    }
                    phasesubactor.AmountToInflict = amounttoinflict;
                    phasesubactor.Aimedshot(this, false);
                }

                List<soStrategyCharacter> final = new List<soStrategyCharacter>();
                final.AddRange(CombatManager.Instance.enemyunits);
                final.AddRange(CombatManager.Instance.friendlyunits);

                // The RPC carries the main target's values only, as in RangedAttack.
                networkView.RPC("AimedshotClient", RPCMode.Others,
                        final.IndexOf(this),
                        final.IndexOf(st),
                        st.AmountToInflict,
                        st.isBeingCritted,
                        st.HittingTarget,
                        st.isShieldBlocking,
                        st.currentanimation);
            }
            else
            {
                // Defender pass with the same animation order as RangedAttack: incapacitation,
                // then zero damage, then stun, then block.
                SubscribeMain(st);
                if (amounttoinflict >= focus)
                {
                    currentanimation = "IncapBegin" + AnimationSuffix();
                }
                else if (amounttoinflict == 0)
                {
                    if (GetStatusEffects("Stun").Count > 0)
                    {
                        currentanimation = "StunnedIdle" + AnimationSuffix();
                    }
                    else
                    {
                        currentanimation = "Idle" + AnimationSuffix();
                    }
                }
                else if (GetStatusEffects("Stun").Count > 0)
                {
                    currentanimation = "StunnedHit" + AnimationSuffix();
                }
                else if (isShieldBlocking)
                {
                    currentanimation = "Block" + AnimationSuffix();
                }
                else
                {
                    currentanimation = "RangedHitTo" + AnimationSuffix();
                }

                TimingLibrary.Instance.GetTimings(currentanimation, this);
                // Idle reactions keep their unshifted timings; every other reaction, StunnedIdle
                // included, starts at the shooter's impact.
                if (!currentanimation.StartsWith("Idle"))
                {
                    animationtiming = st.Impacttiming + animationtiming;
                    endtiming = animationtiming + endtiming;
                }
            }
        }
        else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
        }
        else {
            base.Aimedshot(target, main);
        }
    }

    /// <summary>
    /// Ranged two-pass attack that also puts a Quick Shot status effect on the shooter before the
    /// hit roll.
    /// </summary>
    public override void Quickshot(soStrategyCharacter target, bool main)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            currentphase = "Quick Shot";
            soStrategyCharacterMulti st = (soStrategyCharacterMulti)target;
            GetComponentInChildren<CombatFocusDisplay>().Render = true;
            phasestarttime = Time.time;
            if (main)
            {
                if (rangedWeapon.type == WeaponType.Shortbow || rangedWeapon.type == WeaponType.HuntingBow)
                {
                    CombatWeaponVisibility weaponvisibility = GetComponentInChildren<CombatWeaponVisibility>();
                    if (weaponvisibility != null && weaponvisibility.transform.GetChild(0) != null)
                    {
                        weaponvisibility.transform.GetChild(0).animation.Play("BowAttack");
                    }
                    else
                    {
                        Debug.LogError("Couldn't find bow to play animation on");
                    }
                }
                // Added before CheckForHit and the damage rolls, so anything those calls read from
                // this unit's status effects already includes it.
                AddStatusEffect(new CombatStatusEffect("Quick Shot", 1, null, 0));
                hittingtarget = CheckForHit(st, "Quick Shot");
                st.HittingTarget = hittingtarget;
                currentanimation = "Attack" + AnimationSuffix();
                TimingLibrary.Instance.GetTimings(currentanimation, this);
                anim.CrossFade(currentanimation, 0.1f);

                // Sync up the sound with the animation
                float soundSyncDelayRanged = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, rangedWeapon, true);
                soundTiming1 = impacttiming - soundSyncDelayRanged;

                // Sync up timing for projectile
                impacttiming += TimingLibrary.Instance.GetRangedImpactDelay(currentphase, rangedWeapon, Vector3.Distance(currentTile.GetCenterTerrainPosition(), st.currentTile.GetCenterTerrainPosition()));
                if (impacttiming > endtiming)
                {
                    Debug.LogError("Overlapping timings for " + currentphase);
                    impacttiming = impacttiming - .1f;
                }
                // SubscribeTarget runs after all timings are set and before the per-defender loop.
                SubscribeTarget(st);

                foreach (soStrategyCharacter phasesubactor in phasesubactors)
                {
                    phasesubactor.HittingTarget = hittingtarget;
                    if (hittingtarget)
                    {
                        // Damage is computed under the Quick Shot phase name, with crit and block
                        // applied only on a hit.
                        amounttoinflict = phasesubactor.CalculateRangedDamage(rangedDamage, rangedAccuracy, this, false, "Quick Shot", 0);
                        bool criticalrolled = CriticalRoll(phasesubactor);
                        if (criticalrolled)
                        {
                            amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                            phasesubactor.isBeingCritted = true;
                        }
                        if (phasesubactor.ShieldBlockRoll())
                        {
                            amounttoinflict = (int)(amounttoinflict * GetShieldBlockMultiplier());
                            phasesubactor.isShieldBlocking = true;
                        }
                    }
                    else
                    {
                        amounttoinflict = 0;
                    }
                    phasesubactor.AmountToInflict = amounttoinflict;
                    phasesubactor.Quickshot(this, false);

                }

                List<soStrategyCharacter> final = new List<soStrategyCharacter>();
                final.AddRange(CombatManager.Instance.enemyunits);
                final.AddRange(CombatManager.Instance.friendlyunits);

                networkView.RPC("QuickshotClient", RPCMode.Others,
                        final.IndexOf(this),
                        final.IndexOf(st),
                        st.AmountToInflict,
                        st.isBeingCritted,
                        st.HittingTarget,
                        st.isShieldBlocking,
                        st.currentanimation);
            }
            else
            {
                // SubscribeMain receives target rather than the cast st here; both refer to the
                // same object.
                SubscribeMain(target);
                if (amounttoinflict >= focus)
                {
                    currentanimation = "IncapBegin" + AnimationSuffix();
                }
                else if (amounttoinflict == 0)
                {
                    if (GetStatusEffects("Stun").Count > 0)
                    {
                        currentanimation = "StunnedIdle" + AnimationSuffix();
                    }
                    else
                    {
                        currentanimation = "Idle" + AnimationSuffix();
                    }
                }
                else if (GetStatusEffects("Stun").Count > 0)
                {
                    currentanimation = "StunnedHit" + AnimationSuffix();
                }
                else if (isShieldBlocking)
                {
                    currentanimation = "Block" + AnimationSuffix();
                }
                else
                {
                    currentanimation = "RangedHitTo" + AnimationSuffix();
                }
                TimingLibrary.Instance.GetTimings(currentanimation, this);

                // The impact shift is skipped only for Idle reactions, as in the other ranged
                // defender passes.
                if (!currentanimation.StartsWith("Idle"))
                {
                    animationtiming = st.Impacttiming + animationtiming;
                    endtiming = animationtiming + endtiming;
                }
            }
        }
        else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
        }
        else {
            base.Quickshot(target, main);
        }
    }
    /// <summary>
    /// The server runs Upkeep on every known ability, counts another incapacitated round when the
    /// unit is not alive, tells the other peers which unit updated, then ends the phase.
    /// </summary>
    public override void CooldownUpdate()
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            // Each ability's Upkeep runs once per call, in list order.
            for (int i = 0; i < knownAbilities.Count; i++)
            {
                knownAbilities[i].Upkeep();
            }
            if (!isAlive())
            {
                // incappedRounds grows by one per cooldown update for as long as isAlive() returns
                // false.
                incappedRounds++;
            }

            Debug.LogError("Server updating cooldown for unit");
            List<soStrategyCharacter> final = new List<soStrategyCharacter>();
            final.AddRange(CombatManager.Instance.enemyunits);
            final.AddRange(CombatManager.Instance.friendlyunits);

            // FinishedPhase is called last, after the RPC has gone out.
            networkView.RPC("CooldownUpdateClient", RPCMode.Others, final.IndexOf(this));
            FinishedPhase();
        }
        else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
        }
        else {
            base.CooldownUpdate();
        }
    }
    /// <summary>
    /// Marks the first known ability whose abilityname equals skillname as used and sends the unit
    /// index and name to the other peers; if no ability matches, nothing is marked or sent.
    /// </summary>
    public override void UsedSkill(string skillname)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            for (int i = 0; i < knownAbilities.Count; i++)
            {
                Ability skill = knownAbilities[i];
                if (skill.abilityname == skillname)
                {
                    skill.WasUsed();

                    List<soStrategyCharacter> final = new List<soStrategyCharacter>();
                    final.AddRange(CombatManager.Instance.enemyunits);
                    final.AddRange(CombatManager.Instance.friendlyunits);
                    networkView.RPC("UsedSkillClient", RPCMode.Others, final.IndexOf(this), skillname);
                    // break stops at the first match, so a later ability with the same name is
                    // left untouched.
                    break;
                }
            }
        }
        else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
        }
        else {
            base.UsedSkill(skillname);
        }
    }

    /// <summary>
    /// Same ranged two-pass pattern under the Poison Sting phase name; this method applies no
    /// status effect itself, and the phase name is passed to the timing, hit and damage calls.
    /// </summary>
    public override void PoisonSting(soStrategyCharacter target, bool main)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            currentphase = "Poison Sting";
            GetComponentInChildren<CombatFocusDisplay>().Render = true;
            phasestarttime = Time.time;
            soStrategyCharacterMulti st = (soStrategyCharacterMulti)target;
            if (main)
            {
                if (rangedWeapon.type == WeaponType.Shortbow || rangedWeapon.type == WeaponType.HuntingBow)
                {
                    CombatWeaponVisibility weaponvisibility = GetComponentInChildren<CombatWeaponVisibility>();
                    if (weaponvisibility != null && weaponvisibility.transform.GetChild(0) != null)
                    {
                        weaponvisibility.transform.GetChild(0).animation.Play("BowAttack");
                    }
                    else
                    {
                        Debug.LogError("Couldn't find bow to play animation on");
                    }
                }
                // Hit is rolled after the bow animation starts, once for all defenders.
                hittingtarget = CheckForHit(st, "Poison Sting");
                st.HittingTarget = hittingtarget;
                currentanimation = "Attack" + AnimationSuffix();
                TimingLibrary.Instance.GetTimings(currentanimation, this);
                anim.CrossFade(currentanimation, 0.1f);

                // Sync up the sound with the animation
                float soundSyncDelayRanged = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, rangedWeapon, true);
                soundTiming1 = impacttiming - soundSyncDelayRanged;

                // Sync up timing for projectile
                impacttiming += TimingLibrary.Instance.GetRangedImpactDelay(currentphase, rangedWeapon, Vector3.Distance(currentTile.GetCenterTerrainPosition(), st.currentTile.GetCenterTerrainPosition()));
                if (impacttiming > endtiming)
                {
                    Debug.LogError("Overlapping timings for " + currentphase);
                    impacttiming = impacttiming - .1f;
                }
                SubscribeTarget(st);
                foreach (soStrategyCharacter phasesubactor in phasesubactors)
                {
                    phasesubactor.HittingTarget = hittingtarget;
                    if (hittingtarget)
                    {
                        amounttoinflict = phasesubactor.CalculateRangedDamage(rangedDamage, rangedAccuracy, this, false, "Poison Sting", 0);
                        bool criticalrolled = CriticalRoll(phasesubactor);
                        if (criticalrolled)
                        {
                            amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                            phasesubactor.isBeingCritted = true;
                        }
                        if (phasesubactor.ShieldBlockRoll())
                        {
                            amounttoinflict = (int)(amounttoinflict * GetShieldBlockMultiplier());
                            phasesubactor.isShieldBlocking = true;
                        }
                    }
                    else
                    {
                        amounttoinflict = 0;
                    }
                    phasesubactor.AmountToInflict = amounttoinflict;
                    // Re-entrant call into the defender's main == false branch after its damage
                    // and flags are stored.
                    phasesubactor.PoisonSting(this, false);

                }

                List<soStrategyCharacter> final = new List<soStrategyCharacter>();
                final.AddRange(CombatManager.Instance.enemyunits);
                final.AddRange(CombatManager.Instance.friendlyunits);

                networkView.RPC("PoisonStingClient", RPCMode.Others,
                        final.IndexOf(this),
                        final.IndexOf(st),
                        st.AmountToInflict,
                        st.isBeingCritted,
                        st.HittingTarget,
                        st.isShieldBlocking,
                        st.currentanimation);
            }
            else
            {
                // Defender pass with the same animation priority as the other ranged attacks.
                SubscribeMain(st);
                if (amounttoinflict >= focus)
                {
                    currentanimation = "IncapBegin" + AnimationSuffix();
                }
                else if (amounttoinflict == 0)
                {
                    if (GetStatusEffects("Stun").Count > 0)
                    {
                        currentanimation = "StunnedIdle" + AnimationSuffix();
                    }
                    else
                    {
                        currentanimation = "Idle" + AnimationSuffix();
                    }
                }
                else if (GetStatusEffects("Stun").Count > 0)
                {
                    currentanimation = "StunnedHit" + AnimationSuffix();
                }
                else if (isShieldBlocking)
                {
                    currentanimation = "Block" + AnimationSuffix();
                }
                else
                {
                    currentanimation = "RangedHitTo" + AnimationSuffix();
                }

                TimingLibrary.Instance.GetTimings(currentanimation, this);

                if (!currentanimation.StartsWith("Idle"))
                {
                    animationtiming = st.Impacttiming + animationtiming;
                    endtiming = animationtiming + endtiming;
                }
            }
        }
        else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
        }
        else {
            base.PoisonSting(target, main);
        }
    }

    /// <summary>
    /// Like Move, but under the Charge Move phase, which is also passed to SetDestination, and it
    /// increments chargeCount; ChargeMoveClientQ increments it too, so each peer counts the charge
    /// once when it runs or replays it.
    /// </summary>
    public override void ChargeMove(CombatTileBehaviour destination)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            ClearPhaseInfo();
            chargeCount++;
            currentphase = "Charge Move";
            phasestarttime = Time.time;
            GetComponent<CombatCharacterMovement>().SetDestination(destination, "Charge Move");
            // Charges reuse the ordinary Move animation; only the phase name differs.
            currentanimation = "Move" + AnimationSuffix();
            anim.CrossFade(currentanimation);
            networkView.RPC("ChargeMoveClient", RPCMode.Others, CombatGridManager.instance.alltiles.IndexOf(destination));
        }
        else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient)
        {
        }
        else {
            base.ChargeMove(destination);
        }
    }

    /// <summary>
    /// Queued on CombatStepManagerMulti like MoveClient rather than applied on arrival; the lambda
    /// captures this call's tileIndex.
    /// </summary>
    [RPC]
    void ChargeMoveClient(int tileIndex)
    {
        Action replayChargeMove = () => { ChargeMoveClientQ(tileIndex); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayChargeMove);
    }

    /// <summary>
    /// Replays ChargeMove on a receiving peer using the tile from the received index, then calls
    /// ClientCheckCamera for this unit.
    /// </summary>
    public void ChargeMoveClientQ(int tileIndex)
    {
        ClearPhaseInfo();
        chargeCount++;
        currentphase = "Charge Move";
        phasestarttime = Time.time;
        GetComponent<CombatCharacterMovement>().SetDestination(CombatGridManager.instance.alltiles[tileIndex], "Charge Move");
        currentanimation = "Move" + AnimationSuffix();
        anim.CrossFade(currentanimation);
        ClientCheckCamera(this);
    }
}
