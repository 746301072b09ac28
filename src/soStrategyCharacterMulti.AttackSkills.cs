/*
 * Runs the server side of the networked combat abilities and hands other cases to the base class.
 * When the combat mode is Networking and this peer is the server, each ability sets the phase and
 * animation and loads its timings. For attacks it then rolls damage for every affected character
 * and calls the same ability on each victim with main set to false, so the victim can pick its
 * reaction animation and line its timings up behind the attacker's impact. Finally it sends an RPC
 * to the other peers that names units by their index in the enemy list followed by the friendly
 * list. Networked clients skip both branches.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class soStrategyCharacterMulti : soStrategyCharacter {

    /// <summary>
    /// Resolves a charge. With main true this character is the attacker and target is the primary
    /// victim; with main false this character is a victim and target is the attacker.
    /// </summary>
    public override void Charge(soStrategyCharacter target, bool main)
    {
        // Only the networked server resolves the ability here. The else-if below sends
        // non-networked play, and networked peers that are neither server nor client, to the base
        // class. A networked client runs neither branch, so on a client the ability is not carried
        // out by this method.
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            currentphase = "Charge";
            GetComponentInChildren<CombatFocusDisplay>().Render = true;
            phasestarttime = Time.time;

            // A direct cast, so a target that is not a soStrategyCharacterMulti throws an
            // InvalidCastException instead of becoming null.
            soStrategyCharacterMulti targetMulti = (soStrategyCharacterMulti)target;

            if (main)
            {
                currentanimation = "Attack" + AnimationSuffix();

                // Loads this character's timings for currentanimation. impacttiming is read
                // straight after, so this call has to come first.
                TimingLibrary.Instance.GetTimings(currentanimation, this);

                anim.CrossFade(currentanimation);

                float soundoffset = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, false);
                // The attack sound starts ahead of the impact by the weapon's offset; for example,
                // an impact at 0.8 and an offset of 0.3 put soundTiming1 at 0.5.
                soundTiming1 = impacttiming - soundoffset;

                SubscribeTarget(targetMulti);

                foreach (soStrategyCharacter npc in phasesubactors)
                {
                    // isBeingFlanked is only set to true here and never cleared, so the flag sent
                    // to clients reflects this roll or any earlier one that was not reset.
                    bool flanked = npc.isCharacterFlankedBy(this);

                    if (flanked)
                    {
                        npc.isBeingFlanked = true;
                    }

                    // The attacker's amounttoinflict field is overwritten for each victim, so
                    // after the loop it holds the last victim's damage. Charge damage also depends
                    // on chargeCount.
                    amounttoinflict = npc.CalculateMeleeDamageCharge(meleeDamage, meleeAccuracy, this, flanked, chargeCount, 0);

                    if (CriticalRoll(npc))
                    {
                        // Crit and block each truncate to int in turn. Base 10 with a crit
                        // multiplier of 1.5 gives 15; a block multiplier of 0.5 then gives 7,
                        // because 7.5 is truncated.
                        amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                        npc.isBeingCritted = true;
                    }

                    if (npc.ShieldBlockRoll())
                    {
                        amounttoinflict = ((int)(amounttoinflict * GetShieldBlockMultiplier()));
                        npc.isShieldBlocking = true;
                    }

                    // The damage must be handed over before the victim's reaction call below,
                    // because that call chooses the victim's animation from the incoming damage.
                    npc.AmountToInflict = amounttoinflict;

                    // The victim reacts with main false. This happens after this character's
                    // timings were loaded, so the victim can offset its animation from this
                    // character's impact.
                    npc.Charge(this, false);
                }

                // Runs once after every victim has been rolled, so all victims of one charge use
                // the same chargeCount.
                ClearChargeCount();

                // Enemies come first and friendlies second; peers resolve the indices sent below
                // against this order. IndexOf gives -1 for a unit in neither list.
                List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();

                allUnits.AddRange(CombatManager.Instance.enemyunits);
                allUnits.AddRange(CombatManager.Instance.friendlyunits);

                // Only the primary target's damage, crit, flank, block and animation are sent,
                // even if phasesubactors held more victims.
                networkView.RPC("ChargeClient", RPCMode.Others,
                                allUnits.IndexOf(this)
                                , allUnits.IndexOf(targetMulti)
                                , targetMulti.AmountToInflict
                                , targetMulti.isBeingCritted
                                , targetMulti.isBeingFlanked
                                , targetMulti.isShieldBlocking,
                                targetMulti.currentanimation);
            }
            else
            {
                // Victim side. From here on, targetMulti is the attacker, and amounttoinflict is
                // this character's own field.
                SubscribeMain(targetMulti);

                // Damage equal to or above focus incapacitates. With a focus of 5, damage of 5
                // already picks IncapBegin.
                if (amounttoinflict >= focus)
                {
                    currentanimation = "IncapBegin" + AnimationSuffix();
                    Debug.Log("Assigning animation to be " + currentanimation);
                }
                else
                {
                    // A stunned victim plays StunnedHit even when it also blocked, because the
                    // stun check comes before the block check.
                    if (GetStatusEffects("Stun").Count > 0)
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
                    }

                    Debug.Log("Assigning animation to be " + currentanimation);
                }

                TimingLibrary.Instance.GetTimings(currentanimation, this);

                // The reaction starts at the attacker's impact. An impact at 0.6 and an own
                // animation timing of 0.2 give 0.8; an own end timing of 1.0 then becomes 1.8 on
                // the next line.
                animationtiming = targetMulti.Impacttiming + animationtiming;

                // Uses the already-shifted animationtiming, so the end moves by the same impact
                // offset plus the reaction's start delay.
                endtiming = animationtiming + endtiming;
            }
        }
        else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
        {
            // Reached when combat is not networked, or when networked but this peer is neither
            // server nor client.
            base.Charge(target, main);
        }
    }

    /// <summary>
    /// Stun follows the same server flow as Charge. It subscribes the target before loading
    /// timings, and it rolls damage through CalculateMeleeDamage with the "Stun" label and no
    /// charge count.
    /// </summary>
    public override void Stun(soStrategyCharacter target, bool main)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            currentphase = "Stun";
            GetComponentInChildren<CombatFocusDisplay>().Render = true;
            phasestarttime = Time.time;

            soStrategyCharacterMulti targetMulti = (soStrategyCharacterMulti)target;

            if (main)
            {
                SubscribeTarget(targetMulti);

                currentanimation = "Attack" + AnimationSuffix();

                TimingLibrary.Instance.GetTimings(currentanimation, this);

                anim.CrossFade(currentanimation);

                float soundoffset = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, false);
                soundTiming1 = impacttiming - soundoffset;

                foreach (soStrategyCharacter npc in phasesubactors)
                {
                    bool flanked = npc.isCharacterFlankedBy(this);

                    if (flanked)
                    {
                        npc.isBeingFlanked = true;
                    }

                    Debug.Log("CHARACTER BEING FLANKED: " + flanked);

                    // Logs the flank result every time, then rolls damage under the "Stun" label.
                    amounttoinflict = npc.CalculateMeleeDamage(meleeDamage, meleeAccuracy, this, flanked, "Stun", 0);

                    if (CriticalRoll(npc))
                    {
                        amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                        npc.isBeingCritted = true;
                    }

                    if (npc.ShieldBlockRoll())
                    {
                        amounttoinflict = ((int)(amounttoinflict * GetShieldBlockMultiplier()));
                        npc.isShieldBlocking = true;
                    }

                    npc.AmountToInflict = amounttoinflict;

                    npc.Stun(this, false);
                }

                List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();

                allUnits.AddRange(CombatManager.Instance.enemyunits);
                allUnits.AddRange(CombatManager.Instance.friendlyunits);

                networkView.RPC("StunClient", RPCMode.Others, allUnits.IndexOf(this)
                                , allUnits.IndexOf(targetMulti)
                                , targetMulti.AmountToInflict
                                , targetMulti.isBeingCritted
                                , targetMulti.isBeingFlanked
                                , targetMulti.isShieldBlocking,
                                targetMulti.currentanimation);
            }
            else
            {
                SubscribeMain(targetMulti);

                // A stun victim only chooses between incapacitation and StunnedBegin.
                // isShieldBlocking and an existing stun do not change the animation here, although
                // the reduced damage still applies.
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

                animationtiming = targetMulti.Impacttiming + animationtiming;

                endtiming = animationtiming + endtiming;
            }
        }
        else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
        {
            base.Stun(target, main);
        }
    }
    /// <summary>
    /// Deft Strike has the same shape as Charge, with its own animation and a "Deft Strike" damage
    /// label in place of the charge calculation; nothing resets a counter afterwards.
    /// </summary>
    public override void DeftStrike(soStrategyCharacter target, bool main)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            currentphase = "Deft Strike";
            GetComponentInChildren<CombatFocusDisplay>().Render = true;
            phasestarttime = Time.time;

            soStrategyCharacterMulti targetMulti = (soStrategyCharacterMulti)target;

            if (main)
            {
                currentanimation = "DeftStrike" + AnimationSuffix();

                TimingLibrary.Instance.GetTimings(currentanimation, this);

                anim.CrossFade(currentanimation);

                float soundoffset = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, false);
                soundTiming1 = impacttiming - soundoffset;

                SubscribeTarget(targetMulti);

                foreach (soStrategyCharacter npc in phasesubactors)
                {
                    bool flanked = npc.isCharacterFlankedBy(this);

                    if (flanked)
                    {
                        npc.isBeingFlanked = true;
                    }

                    // The flank result feeds the damage roll, so a flanked victim can take a
                    // different amount from the same attacker.
                    amounttoinflict = npc.CalculateMeleeDamage(meleeDamage, meleeAccuracy, this, flanked, "Deft Strike", 0);

                    if (CriticalRoll(npc))
                    {
                        amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                        npc.isBeingCritted = true;
                    }

                    if (npc.ShieldBlockRoll())
                    {
                        amounttoinflict = ((int)(amounttoinflict * GetShieldBlockMultiplier()));
                        npc.isShieldBlocking = true;
                    }

                    npc.AmountToInflict = amounttoinflict;

                    npc.DeftStrike(this, false);
                }

                List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();

                allUnits.AddRange(CombatManager.Instance.enemyunits);
                allUnits.AddRange(CombatManager.Instance.friendlyunits);

                networkView.RPC("DeftStrikeClient", RPCMode.Others, allUnits.IndexOf(this)
                                , allUnits.IndexOf(targetMulti)
                                , targetMulti.AmountToInflict
                                , targetMulti.isBeingCritted
                                , targetMulti.isBeingFlanked
                                , targetMulti.isShieldBlocking,
                                targetMulti.currentanimation);
            }
            else
            {
                SubscribeMain(targetMulti);

                // The else-if chain is flat here, with stun ahead of block and MeleeHitTo as the
                // fallback. Only the incapacitation case is logged.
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
                }

                TimingLibrary.Instance.GetTimings(currentanimation, this);

                animationtiming = targetMulti.Impacttiming + animationtiming;

                endtiming = animationtiming + endtiming;
            }
        }
        else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
        {
            base.DeftStrike(target, main);
        }

    }

    /// <summary>
    /// Swipe hits the primary target plus characters next to both the attacker and the target. It
    /// rolls each victim separately and sends up to three victims to the other peers.
    /// </summary>
    public override void Swipe(soStrategyCharacter target, bool main)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            currentphase = "Swipe";
            GetComponentInChildren<CombatFocusDisplay>().Render = true;
            phasestarttime = Time.time;

            soStrategyCharacterMulti targetMulti = (soStrategyCharacterMulti)target;

            if (main)
            {
                currentanimation = "Swipe" + AnimationSuffix();

                TimingLibrary.Instance.GetTimings(currentanimation, this);

                anim.CrossFade(currentanimation);

                float soundoffset = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, false);
                soundTiming1 = impacttiming - soundoffset;

                SubscribeTarget(targetMulti);

                // Extra victims are characters adjacent to both tiles who are on the same side as
                // the target, by isNPC. Each one found is subscribed in addition to the primary
                // target.
                List<soStrategyCharacter> attackerNeighbours = CombatGridManager.instance.GetNeighbourCharacters(currentTile);
                List<soStrategyCharacter> targetNeighbours = CombatGridManager.instance.GetNeighbourCharacters(targetMulti.currentTile);
                for (int i = 0; i < attackerNeighbours.Count; i++)
                {
                    if (targetNeighbours.Contains(attackerNeighbours[i]) && attackerNeighbours[i].isNPC == targetMulti.isNPC)
                    {
                        SubscribeTarget(attackerNeighbours[i]);
                    }
                }

                // Each victim gets its own flank, crit and block rolls, so two victims of one
                // swipe can take different damage.
                foreach (soStrategyCharacter npc in phasesubactors)
                {
                    bool flanked = npc.isCharacterFlankedBy(this);

                    if (flanked)
                    {
                        npc.isBeingFlanked = true;
                    }

                    Debug.Log("CHARACTER BEING FLANKED: " + flanked);

                    amounttoinflict = npc.CalculateMeleeDamage(meleeDamage, meleeAccuracy, this, flanked, "Swipe", 0);

                    Debug.Log("About to inflict " + amounttoinflict + " damage");

                    if (CriticalRoll(npc))
                    {
                        amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                        npc.isBeingCritted = true;
                    }

                    if (npc.ShieldBlockRoll())
                    {
                        amounttoinflict = ((int)(amounttoinflict * GetShieldBlockMultiplier()));
                        npc.isShieldBlocking = true;
                    }

                    npc.AmountToInflict = amounttoinflict;

                    npc.Swipe(this, false);
                }

                List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();

                allUnits.AddRange(CombatManager.Instance.enemyunits);
                allUnits.AddRange(CombatManager.Instance.friendlyunits);

                // Unused victim slots keep an index of -1 and an empty string, which is how a
                // swipe with fewer than three victims is sent.
                int targetIndex = -1;
                string targetString = string.Empty;
                int target2ndIndex = -1;
                string target2ndString = string.Empty;
                int target3rdIndex = -1;
                string target3rdString = string.Empty;

                targetIndex = allUnits.IndexOf(targetMulti);
                // Packs the victim's damage, crit, flank, block and animation into one string so
                // that three victims fit in a single RPC.
                targetString = SaveCombinedUnitRPC(targetMulti.AmountToInflict
                                , targetMulti.isBeingCritted
                                , targetMulti.isBeingFlanked
                                , targetMulti.isShieldBlocking,
                                targetMulti.currentanimation);

                // Entries 1 and 2 of phasesubactors are sent as the second and third victims. Any
                // victim past the third is rolled above but not sent.
                if (phasesubactors.Count > 1)
                {
                    // Fetches the soStrategyCharacterMulti component from the victim's object and
                    // reads its flags from that component.
                    soStrategyCharacterMulti target2 = phasesubactors[1].GetComponent<soStrategyCharacterMulti>();
                    target2ndIndex = allUnits.IndexOf(target2);
                    target2ndString = SaveCombinedUnitRPC(target2.AmountToInflict
                                    , target2.isBeingCritted
                                    , target2.isBeingFlanked
                                    , target2.isShieldBlocking,
                                    target2.currentanimation);
                }

                if (phasesubactors.Count > 2)
                {
                    soStrategyCharacterMulti target3 = phasesubactors[2].GetComponent<soStrategyCharacterMulti>();
                    target3rdIndex = allUnits.IndexOf(target3);
                    target3rdString = SaveCombinedUnitRPC(target3.AmountToInflict
                                    , target3.isBeingCritted
                                    , target3.isBeingFlanked
                                    , target3.isShieldBlocking,
                                    target3.currentanimation);

                }

                // Sends the attacker's index followed by index and packed string pairs for up to
                // three victims.
                networkView.RPC("SwipeClient", RPCMode.Others, allUnits.IndexOf(this)
                                , targetIndex
                                , targetString
                                , target2ndIndex
                                , target2ndString
                                , target3rdIndex
                                , target3rdString);
            }
            else
            {
                SubscribeMain(targetMulti);

                // Same reaction choice as Deft Strike, without the log line.
                if (amounttoinflict >= focus)
                {
                    currentanimation = "IncapBegin" + AnimationSuffix();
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
                }

                TimingLibrary.Instance.GetTimings(currentanimation, this);

                animationtiming = targetMulti.Impacttiming + animationtiming;

                endtiming = animationtiming + endtiming;
            }
        }
        else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
        {
            base.Swipe(target, main);
        }
    }

    /// <summary>
    /// A ranged-style strike. One hit check decides for every victim, impact is delayed by the
    /// distance the knife travels, and a miss leaves victims idle.
    /// </summary>
    public override void ThrowingKnife(soStrategyCharacter target, bool main)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            currentphase = "Throwing Knife";
            GetComponentInChildren<CombatFocusDisplay>().Render = true;
            phasestarttime = Time.time;

            soStrategyCharacterMulti targetMulti = (soStrategyCharacterMulti)target;

            if (main)
            {
                // The hit is checked once against the primary target, and the result is also
                // stored on that target.
                hittingtarget = CheckForHit(targetMulti, "Throwing Knife");

                targetMulti.HittingTarget = hittingtarget;

                currentanimation = "ThrowingKnife" + AnimationSuffix();

                TimingLibrary.Instance.GetTimings(currentanimation, this);

                anim.CrossFade(currentanimation);

                // The sound offset is looked up for meleeWeapon, with the true flag this method
                // passes to GetSoundAttackOffset.
                float soundoffset = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, true);
                soundTiming1 = impacttiming - soundoffset;

                // Adds a delay based on the distance between the two tile centres, so a farther
                // target is hit later.
                impacttiming += TimingLibrary.Instance.GetRangedImpactDelay(currentphase, rangedWeapon, Vector3.Distance(currentTile.GetCenterTerrainPosition(), targetMulti.currentTile.GetCenterTerrainPosition()));

                // If the delayed impact passes the phase end, the overlap is logged and impact is
                // pulled back by 0.1 once; a larger overlap is left as it is.
                if (impacttiming > endtiming)
                {
                    Debug.LogError("Overlapping timings for " + currentphase);
                    impacttiming -= 0.1f;
                }

                SubscribeTarget(targetMulti);

                foreach (soStrategyCharacter npc in phasesubactors)
                {
                    if (hittingtarget)
                    {
                        // Flanking is always passed as false, so knife damage never counts a
                        // flank, and isBeingFlanked is not set here.
                        amounttoinflict = npc.CalculateMeleeDamage(meleeDamage, meleeAccuracy, this, false, "Throwing Knife", 0);

                        if (CriticalRoll(npc))
                        {
                            amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                            npc.isBeingCritted = true;
                        }

                        if (npc.ShieldBlockRoll())
                        {
                            amounttoinflict = ((int)(amounttoinflict * GetShieldBlockMultiplier()));
                            npc.isShieldBlocking = true;
                        }
                    }
                    else
                    {
                        // A miss sets zero damage for every victim. This makes the victim side
                        // choose an idle animation and skip the crit and block rolls.
                        amounttoinflict = 0;
                    }

                    npc.AmountToInflict = amounttoinflict;
                    npc.ThrowingKnife(this, false);
                }

                List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();
                allUnits.AddRange(CombatManager.Instance.enemyunits);
                allUnits.AddRange(CombatManager.Instance.friendlyunits);

                networkView.RPC("ThrowingKnifeClient", RPCMode.Others, allUnits.IndexOf(this)
                                , allUnits.IndexOf(targetMulti)
                                , targetMulti.AmountToInflict
                                , targetMulti.isBeingCritted
                                , targetMulti.isBeingFlanked
                                , targetMulti.isShieldBlocking,
                                targetMulti.currentanimation);
            }
            else
            {
                SubscribeMain(targetMulti);

                // Zero damage is checked only after incapacitation, so a focus of 0 or less still
                // selects IncapBegin on a miss.
                if (amounttoinflict >= focus)
                {
                    currentanimation = "IncapBegin" + AnimationSuffix();
                }
                else if (amounttoinflict == 0)
                {
                    // A stunned victim who is missed stays in StunnedIdle, and any other missed
                    // victim plays Idle.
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
                    // A knife hit that is neither blocked nor stunned plays the ranged hit
                    // reaction, unlike the melee abilities above.
                    currentanimation = "RangedHitTo" + AnimationSuffix();
                }

                TimingLibrary.Instance.GetTimings(currentanimation, this);

                // Only a plain Idle keeps its own timings. StunnedIdle does not start with "Idle",
                // so it is shifted by the impact like any hit reaction.
                if (!currentanimation.StartsWith("Idle"))
                {
                    animationtiming = targetMulti.Impacttiming + animationtiming;

                    endtiming = animationtiming + endtiming;
                }
            }
        }
        else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
        {
            base.ThrowingKnife(target, main);
        }
    }

    /// <summary>
    /// Moves the attacker to the tile across from the target while striking. Ranged mode uses the
    /// ranged weapon, distance delay and a hit check; melee mode uses flanking. Only the primary
    /// target takes damage, with no loop over phasesubactors.
    /// </summary>
    public override void AcrobaticStrike(soStrategyCharacter target, bool main)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            currentphase = "Acrobatic Strike";
            phasestarttime = Time.time;
            GetComponentInChildren<CombatFocusDisplay>().Render = true;
            soStrategyCharacterMulti targetMulti = (soStrategyCharacterMulti)target;

            if (main)
            {
                SubscribeTarget(targetMulti);

                currentanimation = "AcrobaticStrike" + AnimationSuffix();

                TimingLibrary.Instance.GetTimings(currentanimation, this);

                // The opposite tile is worked out from this character's tile and the target's
                // tile, in that argument order.
                CombatTileBehaviour oppositeTile = CombatGridManager.instance.GetOppositeTile(currentTile, targetMulti.currentTile);
                // The move is given animationtiming, so the character travels over the animation's
                // own timing.
                GetComponent<CombatCharacterMovement>().SetDestination(oppositeTile, "Acrobatic Move", animationtiming);

                anim.CrossFade(currentanimation);

                // The branch follows the attacker's inRangedMode, read once here and again below
                // when the result is packed.
                if (inRangedMode)
                {
                    float soundoffset = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, rangedWeapon, true);
                    soundTiming1 = impacttiming - soundoffset;

                    if (rangedWeapon.type == WeaponType.Shortbow || rangedWeapon.type == WeaponType.HuntingBow)
                    {
                        // Bows release their weapon 0.91 before impact. An impact below 0.91 would
                        // give a negative time, which the next check logs and clamps to 0.
                        weaponTiming1 = impacttiming - 0.91f;

                        if (weaponTiming1 < 0)
                        {
                            Debug.LogError("Bow timing error at Acrobatic Strike");
                            weaponTiming1 = 0f;
                        }
                    }
                    else
                    {
                        // Non-bow ranged weapons, like the melee branch below, set
                        // weaponactivation instead of a weapon timing.
                        weaponactivation = true;
                    }

                    // The distance is measured from the landing tile, not the starting tile,
                    // because the shot is taken after the move.
                    impacttiming += TimingLibrary.Instance.GetRangedImpactDelay(currentphase, rangedWeapon, Vector3.Distance(oppositeTile.GetCenterTerrainPosition(), targetMulti.currentTile.GetCenterTerrainPosition()));

                    if (impacttiming > endtiming)
                    {
                        Debug.LogError("Overlapping timings for " + currentphase);
                        impacttiming -= 0.1f;
                    }

                    // The hit is checked after the timings are final, and the result is stored on
                    // the target for packing below.
                    hittingtarget = CheckForHit(targetMulti, "Acrobatic Strike");

                    targetMulti.HittingTarget = hittingtarget;

                    if (hittingtarget)
                    {
                        // A ranged hit uses rangedDamage and rangedAccuracy and passes no flank.
                        amounttoinflict = targetMulti.CalculateRangedDamage(rangedDamage, rangedAccuracy, this, false, "Acrobatic Strike", 0);

                        if (CriticalRoll(targetMulti))
                        {
                            amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                            targetMulti.isBeingCritted = true;
                        }

                        if (targetMulti.ShieldBlockRoll())
                        {
                            amounttoinflict = ((int)(amounttoinflict * GetShieldBlockMultiplier()));
                            targetMulti.isShieldBlocking = true;
                        }
                    }
                    else
                    {
                        amounttoinflict = 0;
                    }

                    targetMulti.AmountToInflict = amounttoinflict;
                }
                else
                {
                    // Melee mode always activates the weapon and rolls flanking against the single
                    // target.
                    weaponactivation = true;

                    float soundoffset = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, meleeWeapon, false);
                    soundTiming1 = impacttiming - soundoffset;

                    bool flanked = targetMulti.isCharacterFlankedBy(this);

                    if (flanked)
                    {
                        targetMulti.isBeingFlanked = true;
                    }
                    amounttoinflict = targetMulti.CalculateMeleeDamage(meleeDamage, meleeAccuracy, this, flanked, "Acrobatic Strike", 0);

                    if (CriticalRoll(targetMulti))
                    {
                        amounttoinflict = (int)(amounttoinflict * GetCriticalDamageMultiplier());
                        targetMulti.isBeingCritted = true;
                    }

                    if (targetMulti.ShieldBlockRoll())
                    {
                        amounttoinflict = ((int)(amounttoinflict * GetShieldBlockMultiplier()));
                        targetMulti.isShieldBlocking = true;
                    }

                    targetMulti.AmountToInflict = amounttoinflict;
                }

                // The victim reacts only after its damage and flags are set in whichever branch
                // ran.
                targetMulti.AcrobaticStrike(this, false);

                List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();

                allUnits.AddRange(CombatManager.Instance.enemyunits);
                allUnits.AddRange(CombatManager.Instance.friendlyunits);

                int targetIndex = allUnits.IndexOf(targetMulti);

                string targetString = string.Empty;

                // In ranged mode the third packed field carries HittingTarget, where melee mode
                // puts isBeingFlanked, so the meaning of that field depends on the attacker's
                // mode.
                if (inRangedMode)
                {
                    targetString = SaveCombinedUnitRPC(targetMulti.AmountToInflict
                                                 , targetMulti.isBeingCritted
                                                 , targetMulti.HittingTarget
                                                 , targetMulti.isShieldBlocking,
                                                 targetMulti.currentanimation);
                }
                else
                {
                    targetString = SaveCombinedUnitRPC(targetMulti.AmountToInflict
                                , targetMulti.isBeingCritted
                                , targetMulti.isBeingFlanked
                                , targetMulti.isShieldBlocking,
                                targetMulti.currentanimation);
                }

                networkView.RPC("AcrobaticStrikeClient", RPCMode.Others, allUnits.IndexOf(this)
                                , targetIndex
                                , targetString);
            }
            else
            {
                SubscribeMain(targetMulti);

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
                else if (targetMulti.inRangedMode)
                {
                    currentanimation = "RangedHitTo" + AnimationSuffix();
                }
                else if (isShieldBlocking)
                {
                    currentanimation = "Block" + AnimationSuffix();
                }
                else
                {
                    currentanimation = "MeleeHitTo" + AnimationSuffix();
                }

                TimingLibrary.Instance.GetTimings(currentanimation, this);

                animationtiming = targetMulti.Impacttiming + animationtiming;

                endtiming = animationtiming + endtiming;
            }
        }
        else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
        {
            base.AcrobaticStrike(target, main);
        }
    }

    /// <summary>
    /// Feint moves the attacker across the target and makes the target play a feinted reaction. No
    /// damage is rolled and no focus display is turned on.
    /// </summary>
    public override void Feint(soStrategyCharacter target, bool main)
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            // Clears the earlier phase data first; the other abilities in this file do not do
            // this.
            ClearPhaseInfo();
            currentphase = "Feint";
            phasestarttime = Time.time;

            soStrategyCharacterMulti targetMulti = (soStrategyCharacterMulti)target;

            if (main)
            {
                SubscribeTarget(targetMulti);

                currentanimation = "Feint" + AnimationSuffix();
                TimingLibrary.Instance.GetTimings(currentanimation, this);

                // The arguments are in the reverse order from AcrobaticStrike: the target's tile
                // comes first and this character's tile second.
                CombatTileBehaviour oppositeTile = CombatGridManager.instance.GetOppositeTile(targetMulti.currentTile, currentTile);

                GetComponent<CombatCharacterMovement>().SetDestination(oppositeTile, "Feint", animationtiming);

                anim.CrossFade(currentanimation);

                PlayAbilitySound(currentphase);

                // The target reacts before the RPC so that its chosen animation can be sent.
                targetMulti.Feint(this, false);

                List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();

                allUnits.AddRange(CombatManager.Instance.enemyunits);
                allUnits.AddRange(CombatManager.Instance.friendlyunits);

                // Carries only the two indices and the target's animation, because a feint has no
                // damage or roll flags.
                networkView.RPC("FeintClient", RPCMode.Others, allUnits.IndexOf(this)
                                , allUnits.IndexOf(targetMulti)
                                , targetMulti.currentanimation);
            }
            else
            {
                SubscribeMain(targetMulti);

                // A stunned target stays in StunnedIdle instead of playing Feinted.
                if (GetStatusEffects("Stun").Count > 0)
                {
                    currentanimation = "StunnedIdle" + AnimationSuffix();
                }
                else
                {
                    currentanimation = "Feinted" + AnimationSuffix();
                }

                TimingLibrary.Instance.GetTimings(currentanimation, this);

                // Even without a hit, the reaction is placed behind the attacker's impact timing.
                animationtiming = targetMulti.Impacttiming + animationtiming;

                endtiming = animationtiming + endtiming;
            }
        }
        else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
        {
            base.Feint(target, main);
        }
    }

    /// <summary>
    /// Guard buffs this character, asks allied neighbours to check for guard, and notifies the
    /// other peers. It has no target.
    /// </summary>
    public override void Guard()
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            phasestarttime = Time.time;
            currentphase = "Guard";

            // Adds a "Guard" status effect with the value 2, sourced from this character.
            AddStatusEffect(new CombatStatusEffect("Guard", 2, this, 0f));
            currentanimation = "Buff" + AnimationSuffix();

            TimingLibrary.Instance.GetTimings(currentanimation, this);

            anim.CrossFade(currentanimation);

            // The translated suffix is appended to the character name, so the name itself is never
            // translated.
            PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Guard", LanguagesSupported.en, false));

            List<soStrategyCharacter> neighbours = CombatGridManager.instance.GetNeighbourCharacters(currentTile);

            for (int i = 0; i < neighbours.Count; i++)
            {
                // Only living neighbours on the same side, by isNPC, are asked to check for guard.
                if (neighbours[i].isNPC == isNPC && neighbours[i].isAlive())
                {
                    neighbours[i].CheckForGuard();
                }
            }

            PlayAbilitySound(currentphase);

            List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();

            allUnits.AddRange(CombatManager.Instance.enemyunits);
            allUnits.AddRange(CombatManager.Instance.friendlyunits);

            // Only this character's index is sent; peers are given no effect values.
            networkView.RPC("GuardClient", RPCMode.Others, allUnits.IndexOf(this));
        }
        else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
        {
            base.Guard();
        }
    }

    /// <summary>
    /// Tactical Move plays the buff animation and adds a "Tactical Move" status effect with the
    /// value 1, then sends this character's index to the other peers.
    /// </summary>
    public override void TacticalMove()
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            currentphase = "Tactical Move";
            phasestarttime = Time.time;
            GetComponentInChildren<CombatFocusDisplay>().Render = true;

            currentanimation = "Buff" + AnimationSuffix();
            TimingLibrary.Instance.GetTimings(currentanimation, this);

            anim.CrossFade(currentanimation);

            AddStatusEffect(new CombatStatusEffect("Tactical Move", 1, this, 0f));

            PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Tactical Move.", LanguagesSupported.en, false));

            PlayAbilitySound(currentphase);

            List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();

            allUnits.AddRange(CombatManager.Instance.enemyunits);
            allUnits.AddRange(CombatManager.Instance.friendlyunits);

            // Sent last, after the animation, status effect, message and sound have been applied
            // on the server.
            networkView.RPC("TacticalMoveClient", RPCMode.Others, allUnits.IndexOf(this));
        }
        else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
        {
            base.TacticalMove();
        }
    }
    /// <summary>
    /// Interrupt adds an "Interrupt" status effect with the value 2. It plays no animation and
    /// sends no RPC from this method.
    /// </summary>
    public override void Interrupt()
    {
        if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
        {
            currentphase = "Interrupt";
            phasestarttime = Time.time;
            GetComponentInChildren<CombatFocusDisplay>().Render = true;

            AddStatusEffect(new CombatStatusEffect("Interrupt", 2, this, 0f));

            PlayAbilitySound(currentphase);

            PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Interrupt.", LanguagesSupported.en, false));

            // With no animation to wait for, the phase ends right away.
            FinishedPhase();
        }
        else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
        {
            base.Interrupt();
        }
    }
}
