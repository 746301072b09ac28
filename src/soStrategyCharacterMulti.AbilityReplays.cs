/*
 * Replays combat abilities on a networked client. Each [RPC] entry point puts its arguments in a
 * closure and adds it to CombatStepManagerMulti's replay queue, and the matching ...ClientQ method
 * does the work when that closure runs. The targeted replays find units by position in one list:
 * CombatManager's enemy units first, then its friendly units, so both rosters must be in the same
 * order on sender and receiver. A replay sets phase name and start time, builds an animation name,
 * calls TimingLibrary.GetTimings for that name, then cross-fades. For targeted abilities it
 * offsets each defender's timings from the attacker's Impacttiming and links the pair with
 * SubscribeTarget/SubscribeMain; each replay ends by enabling a CombatFocusDisplay and calling
 * ClientCheckCamera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class soStrategyCharacterMulti : soStrategyCharacter {
    //#######################################################################//
    //                                                                       //
    //                        Acrobatic Strike Ability                       //
    //                                                                       //
    //#######################################################################//
    public void AcrobaticStrikeClientQ(int targetIndexAttacker, int targetIndexDefender, string targetParametersDefender) {
        // Indexes count through enemy units first, then friendly units. With 3 enemies and 4
        // friendlies, index 2 is the last enemy and index 4 is friendlyunits[1]. An index outside
        // 0..6 makes the list indexer throw.
        List<soStrategyCharacter> combatants = new List<soStrategyCharacter>();
        combatants.AddRange(CombatManager.Instance.enemyunits);
        combatants.AddRange(CombatManager.Instance.friendlyunits);
        soStrategyCharacter attackerTarget = combatants[targetIndexAttacker];
        soStrategyCharacter defenderTarget = combatants[targetIndexDefender];
        // These are plain casts, so a combatant that is not a soStrategyCharacterMulti throws
        // InvalidCastException here, before any state is changed.
        soStrategyCharacterMulti attackerChar = (soStrategyCharacterMulti)attackerTarget;
        soStrategyCharacterMulti defenderChar = (soStrategyCharacterMulti)defenderTarget;
        // Both units get the same phase name and the same Time.time start, so their phase clocks
        // run together from this frame.
        attackerChar.currentphase = "Acrobatic Strike";
        defenderChar.currentphase = "Acrobatic Strike";
        attackerChar.phasestarttime = Time.time;
        defenderChar.phasestarttime = Time.time;
        
        // The clip name is the ability name plus the attacker's AnimationSuffix; GetTimings is
        // then looked up by a clip name.
        attackerChar.currentanimation = "AcrobaticStrike" + attackerChar.AnimationSuffix();
        TimingLibrary.Instance.GetTimings(currentanimation, attackerChar);

        //Set Attacker Movement
        CombatTileBehaviour oppositeTile = CombatGridManager.instance.GetOppositeTile(attackerChar.currentTile, defenderChar.currentTile);
        // The attacker moves to the tile GetOppositeTile returns for (attacker tile, defender
        // tile), tagged "Acrobatic Move". The ranged branch later measures projectile distance
        // from this same tile.
        attackerChar.GetComponent<CombatCharacterMovement>().SetDestination(oppositeTile, "Acrobatic Move", animationtiming);
        //Set Attacker Animation
        attackerChar.anim.CrossFade(currentanimation);

        // The branch follows the attacker's InRangedMode. Ranged attacks add a travel delay to the
        // impact and use a different meaning for defender parameter slot 2.
        if (attackerChar.InRangedMode) {
            //Sound timing
            float soundAttackOffset = TimingLibrary.Instance.GetSoundAttackOffset(attackerChar.currentphase, attackerChar.rangedWeapon, true);
            // The sound time is taken before the ranged delay is added further down, so it counts
            // from the impact time as GetTimings set it. Example: impacttiming 1.2 and offset 0.3
            // give soundTiming1 0.9.
            attackerChar.soundTiming1 = attackerChar.impacttiming - soundAttackOffset;

            //Bow timing
            if (attackerChar.rangedWeapon.type == WeaponType.Shortbow || attackerChar.rangedWeapon.type == WeaponType.HuntingBow) {
                // Shortbow and HuntingBow time the bow 0.91 s before impact. Impact 1.5 gives
                // weaponTiming1 0.59. Impact 0.7 would give -0.21, which is logged and clamped to
                // 0. Other ranged weapons set weaponactivation instead.
                attackerChar.weaponTiming1 = attackerChar.impacttiming - 0.91f;
                if (attackerChar.weaponTiming1 < 0) {
                    Debug.LogError("Bow timing error at Acrobatic Strike");
                    attackerChar.weaponTiming1 = 0;
                }
            }
            else
                attackerChar.weaponactivation = true;

            // The delay is based on the distance from the centre of the landing tile to the centre
            // of the defender's tile, not from the attacker's current tile. It is added to
            // impacttiming, so everything keyed to the impact below runs later.
            attackerChar.impacttiming += TimingLibrary.Instance.GetRangedImpactDelay(currentphase, attackerChar.rangedWeapon, Vector3.Distance(oppositeTile.GetCenterTerrainPosition(), defenderChar.currentTile.GetCenterTerrainPosition()));

            // When the delayed impact passes the end of the attack, it is moved back by a single
            // 0.1 s. Example: impact 1.25 against end 1.2 becomes 1.15.
            if (attackerChar.impacttiming > attackerChar.endtiming) {
                Debug.LogError("Overlapping timings for " + currentphase);
                attackerChar.impacttiming -= 0.1f;
            }

            // In this parameter string, slot 4 holds the defender's reaction clip name; slots 0 to
            // 3 hold the numbers and flags read below.
            defenderChar.currentanimation = LoadUnitRPCParameterString(targetParametersDefender, 4);
            TimingLibrary.Instance.GetTimings(defenderChar.currentanimation, defenderChar);
            // The defender's start is shifted by the attacker's impact, and its end is stacked on
            // that shifted start. Example: Impacttiming 1.0, defender animationtiming 0.2 and
            // endtiming 0.5 give 1.2 and 1.7.
            defenderChar.animationtiming = attackerChar.Impacttiming + defenderChar.animationtiming;
            defenderChar.endtiming = defenderChar.animationtiming + defenderChar.endtiming;

            // Ranged layout: slot 0 damage, 1 crit, 2 hit-or-miss, 3 shield block.
            defenderChar.AmountToInflict = LoadUnitRPCParameterInteger(targetParametersDefender, 0);
            defenderChar.isBeingCritted = LoadUnitRPCParameterBool(targetParametersDefender, 1);
            defenderChar.HittingTarget = LoadUnitRPCParameterBool(targetParametersDefender, 2);
            defenderChar.isShieldBlocking = LoadUnitRPCParameterBool(targetParametersDefender, 3);
        }
        else
        {
            //Sound timing
            float soundAttackOffset = TimingLibrary.Instance.GetSoundAttackOffset(attackerChar.currentphase, attackerChar.meleeWeapon, false);
            // The melee offset is requested with the ranged flag false and the melee weapon. No
            // travel delay follows, so the sound stays relative to the unchanged impact.
            attackerChar.soundTiming1 = attackerChar.impacttiming - soundAttackOffset;

            // The defender is timed the same way as in the ranged branch, but it keys off an
            // impact that had no travel delay added.
            defenderChar.currentanimation = LoadUnitRPCParameterString(targetParametersDefender, 4);
            TimingLibrary.Instance.GetTimings(defenderChar.currentanimation, defenderChar);
            defenderChar.animationtiming = attackerChar.Impacttiming + defenderChar.animationtiming;
            defenderChar.endtiming = defenderChar.animationtiming + defenderChar.endtiming;

            defenderChar.AmountToInflict = LoadUnitRPCParameterInteger(targetParametersDefender, 0);
            defenderChar.isBeingCritted = LoadUnitRPCParameterBool(targetParametersDefender, 1);
            // In melee, slot 2 is read as the flanking flag rather than as HittingTarget, so the
            // sender must fill slot 2 to match the attacker's mode.
            defenderChar.isBeingFlanked = LoadUnitRPCParameterBool(targetParametersDefender, 2);
            defenderChar.isShieldBlocking = LoadUnitRPCParameterBool(targetParametersDefender, 3);
        }

        // The pair is registered both ways, the defender as the attacker's target and the attacker
        // as the defender's main unit, after all timing fields are set.
        attackerChar.SubscribeTarget(defenderChar);
        defenderChar.SubscribeMain(attackerChar);

        // Any reaction clip whose name starts with "Incap" marks the defender as incapacitated on
        // this client.
        if (defenderChar.currentanimation.StartsWith("Incap")) {
            defenderChar.clientCharacterWasIncapped = true;
        }

        // Focus markers are turned on for both units in the exchange.
        attackerChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;
        defenderChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;

        // The camera check is given the attacker as looked up from the roster, not this instance.
        ClientCheckCamera(attackerTarget);
    }

    //#######################################################################//
    //                                                                       //
    //                                Feint                                  //
    //                                                                       //
    //#######################################################################//
    [RPC]
    public void FeintClient(int targetIndexAttacker, int targetIndexDefender, string defenderAnimation) {
        // The closure holds the three arguments, so the replay can run later from the queue with
        // the values as they arrived.
        Action replayFeint = () => { FeintClientQ(targetIndexAttacker, targetIndexDefender, defenderAnimation); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayFeint);
    }

    /// <summary>
    /// Feint moves and animates the attacker and plays a defender reaction. It loads no damage,
    /// crit or block values.
    /// </summary>
    public void FeintClientQ(int targetIndexAttacker, int targetIndexDefender, string defenderAnimation) {
        List<soStrategyCharacter> combatants = new List<soStrategyCharacter>();
        combatants.AddRange(CombatManager.Instance.enemyunits);
        combatants.AddRange(CombatManager.Instance.friendlyunits);
        // The defender is looked up before the attacker here; both come from the same combined
        // list, so the order of these lookups changes nothing.
        soStrategyCharacter defenderTarget = combatants[targetIndexDefender];
        soStrategyCharacter attackerTarget = combatants[targetIndexAttacker];
        soStrategyCharacterMulti defenderChar = (soStrategyCharacterMulti)defenderTarget;
        soStrategyCharacterMulti attackerChar = (soStrategyCharacterMulti)attackerTarget;
        attackerChar.currentphase = "Feint";
        defenderChar.currentphase = "Feint";
        attackerChar.phasestarttime = Time.time;
        defenderChar.phasestarttime = Time.time;

        attackerChar.currentanimation = "Feint" + attackerChar.AnimationSuffix();
        TimingLibrary.Instance.GetTimings(currentanimation, attackerChar);

        //Set Attacker Movement
        CombatTileBehaviour oppositeTile = CombatGridManager.instance.GetOppositeTile(defenderChar.currentTile, attackerChar.currentTile);
        // GetOppositeTile gets the defender's tile first and the attacker's tile second, the
        // reverse of the Acrobatic Strike call. The move is tagged "Feint".
        attackerChar.GetComponent<CombatCharacterMovement>().SetDestination(oppositeTile, "Feint", animationtiming);
        //Set Attacker Animation
        attackerChar.anim.CrossFade(currentanimation);

        // The sound is keyed by a phase name, which here is read from this instance.
        this.PlayAbilitySound(currentphase);

        // The reaction clip arrives as a plain RPC argument rather than inside a packed parameter
        // string.
        defenderChar.currentanimation = defenderAnimation;
        TimingLibrary.Instance.GetTimings(defenderChar.currentanimation, defenderChar);
        // As in the strike, the defender's clip starts at the attacker's Impacttiming plus its own
        // lead-in, and its end is stacked on that start.
        defenderChar.animationtiming = attackerChar.Impacttiming + defenderChar.animationtiming;
        defenderChar.endtiming = defenderChar.animationtiming + defenderChar.endtiming;

        // The attacker and defender are linked both ways, as in the other targeted replays.
        attackerChar.SubscribeTarget(defenderChar);
        defenderChar.SubscribeMain(attackerChar);

        // Only the attacker's focus marker is enabled for a feint.
        attackerChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(attackerTarget);
    }

    //#######################################################################//
    //                                                                       //
    //                                Guard                                  //
    //                                                                       //
    //#######################################################################//
    [RPC]
    public void GuardClient(int targetIndexAttacker) {
        // The RPC queues the replay rather than running it right away, so it plays in turn with
        // other queued steps.
        Action replayGuard = () => { GuardClientQ(targetIndexAttacker); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayGuard);
    }

    /// <summary>
    /// Guard acts on this instance alone: phase, a generic "Buff" clip, sound, message, marker and
    /// camera.
    /// </summary>
    public void GuardClientQ(int targetIndexAttacker) {
        this.phasestarttime = Time.time;
        this.currentphase = "Guard";
        this.currentanimation = "Buff" + this.AnimationSuffix();

        // Timings are loaded before the cross-fade, so the timing values match the clip about to
        // play.
        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        // The ability sound is looked up by the phase name "Guard".
        this.PlayAbilitySound(this.currentphase);

        // The name is joined to the translated text; the translated part includes its own leading
        // space.
        PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Guard", LanguagesSupported.en, false));

        GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(this);
    }

    //#######################################################################//
    //                                                                       //
    //                           Tactical Move                               //
    //                                                                       //
    //#######################################################################//
    [RPC]
    public void TacticalMoveClient(int targetIndexAttacker) {
        // Queued like the other replays, with only the attacker index in the closure.
        Action replayTacMove = () => { TacticalMoveClientQ(targetIndexAttacker); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayTacMove);
    }

    /// <summary>
    /// Tactical Move follows the same self-only buff sequence as Guard, with its own phase name and
    /// message.
    /// </summary>
    public void TacticalMoveClientQ(int targetIndexAttacker) {
        this.phasestarttime = Time.time;
        this.currentphase = "Tactical Move";
        this.currentanimation = "Buff" + this.AnimationSuffix();

        // The "Buff" clip and suffix decide which timings are loaded for this unit.
        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        this.PlayAbilitySound(this.currentphase);

        // Only the ability text goes through ShowTranslation; the character name is joined as it
        // is.
        PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Tactical Move.", LanguagesSupported.en, false));

        GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(this);
    }

    //#######################################################################//
    //                                                                       //
    //                                Taunt                                  //
    //                                                                       //
    //#######################################################################//

    [RPC]
    public void TauntClient(int targetIndexAttacker, int targetIndexDefender) {
        // Both indexes are held in the closure for the queued replay.
        Action replayTaunt = () => { TauntClientQ(targetIndexAttacker, targetIndexDefender); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayTaunt);
    }

    /// <summary>
    /// The message names defenderChar, looked up from targetIndexDefender, as the one being
    /// taunted.
    /// </summary>
    public void TauntClientQ(int targetIndexAttacker, int targetIndexDefender) {
        // The attacker and defender are looked up only to name the defender and to light both
        // markers. The phase, clip and timings are set on this instance.
        List<soStrategyCharacter> combatants = new List<soStrategyCharacter>();
        combatants.AddRange(CombatManager.Instance.enemyunits);
        combatants.AddRange(CombatManager.Instance.friendlyunits);
        soStrategyCharacter defenderTarget = combatants[targetIndexDefender];
        soStrategyCharacter attackerTarget = combatants[targetIndexAttacker];
        soStrategyCharacterMulti defenderChar = (soStrategyCharacterMulti)defenderTarget;
        soStrategyCharacterMulti attackerChar = (soStrategyCharacterMulti)attackerTarget;
        // Only this instance enters the Taunt phase; the defender's phase and timings are not
        // changed here.
        this.phasestarttime = Time.time;
        this.currentphase = "Taunt";
        this.currentanimation = "Taunt" + this.AnimationSuffix();

        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        // The sound key is the phase name joined with this unit's gender value, so each gender can
        // have its own taunt sound.
        this.PlayAbilitySound(this.currentphase + this.gender);

        PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Taunt on ", LanguagesSupported.en, false) + defenderChar.characterName + ".");
        
        // Both the looked-up attacker and the defender get focus markers.
        attackerChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;
        defenderChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;

        // The camera check uses this instance, not the looked-up attacker.
        ClientCheckCamera(this);
    }

    //#######################################################################//
    //                                                                       //
    //                          Sneak Ability                                //
    //                                                                       //
    //#######################################################################//
    [RPC]
    public void SneakActivateClient(int targetIndexAttacker) {
        // Queued replay of a self-only ability.
        Action replaySneak = () => { SneakActivateClientQ(targetIndexAttacker); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replaySneak);
    }

    /// <summary>
    /// Sneak follows the same buff sequence, with phase "Sneak".
    /// </summary>
    public void SneakActivateClientQ(int targetIndexAttacker) {
        this.phasestarttime = Time.time;
        this.currentphase = "Sneak";
        this.currentanimation = "Buff" + this.AnimationSuffix();

        // Timings come from the generic "Buff" clip, the same lookup Guard and Tactical Move use.
        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        this.PlayAbilitySound(this.currentphase);

        // The message has no trailing full stop, unlike some of the other ability messages.
        PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Sneak", LanguagesSupported.en, false));

        GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(this);
    }

    //#######################################################################//
    //                                                                       //
    //                        Flawless Defence Ability                       //
    //                                                                       //
    //#######################################################################//

    [RPC]
    public void FlawlessDefenceClient(int targetIndexAttacker) {
        // Queued replay with only the attacker index.
        Action replayFlawless = () => { FlawlessDefenceClientQ(targetIndexAttacker); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayFlawless);
    }

    /// <summary>
    /// Flawless Defence follows the buff sequence and also writes a log line when it runs.
    /// </summary>
    public void FlawlessDefenceClientQ(int targetIndexAttacker) {
        Debug.Log("Flawless Defence on client");
        this.phasestarttime = Time.time;
        this.currentphase = "Flawless Defence";
        this.currentanimation = "Buff" + this.AnimationSuffix();

        // Timings are loaded for the "Buff" clip before it is cross-faded.
        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        this.PlayAbilitySound(this.currentphase);

        // The figure shown is this unit's typeMeleeAccuracy rounded with Mathf.Round, e.g. 12.6
        // shows as 13. It is read at replay time, not sent in the RPC.
        PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Flawless Defence increasing Defence by ", LanguagesSupported.en, false) + Mathf.Round(typeMeleeAccuracy) + ".");

        GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(this);
    }

    //#######################################################################//
    //                                                                       //
    //                        Anticipate Opening Ability                     //
    //                                                                       //
    //#######################################################################//

    [RPC]
    public void AnticipateOpeningClient(int targetIndexAttacker) {
        // Queued replay with only the attacker index.
        Action replayAntOp = () => { AnticipateOpeningClientQ(targetIndexAttacker); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayAntOp);
    }

    /// <summary>
    /// Anticipate Opening follows the same self-only buff sequence.
    /// </summary>
    public void AnticipateOpeningClientQ(int targetIndexAttacker) {
        this.phasestarttime = Time.time;
        this.currentphase = "Anticipate Opening";
        this.currentanimation = "Buff" + this.AnimationSuffix();
        
        // Loads timings for this unit's "Buff" clip.
        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        this.PlayAbilitySound(this.currentphase);

        // Message for Anticipate Opening.
        PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Anticipate Opening.", LanguagesSupported.en, false));

        GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(this);
    }
    
    //#######################################################################//
    //                                                                       //
    //                              Spot Traps                               //
    //                                                                       //
    //#######################################################################//

    [RPC]
    public void SpotTrapsClient(int targetIndexAttacker) {
        // Queued replay with only the attacker index.
        Action replaySpotTraps = () => { SpotTrapsClientQ(targetIndexAttacker); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replaySpotTraps);
    }

    /// <summary>
    /// Spot Traps plays the buff sequence and also halves this unit's movement.
    /// </summary>
    public void SpotTrapsClientQ(int targetIndexAttacker) {
        this.phasestarttime = Time.time;
        this.currentphase = "Spot Traps";
        this.currentanimation = "Buff" + this.AnimationSuffix();

        // Timings are loaded for the "Buff" clip.
        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        this.PlayAbilitySound(this.currentphase);

        // Both the movement cap and the moves left are halved, e.g. 6 and 4 become 3 and 2. Each
        // replay run halves them again.
        this.maxMoves /= 2;
        this.movesRemaining /= 2;

        // Message for Spot Traps.
        PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Spot Traps.", LanguagesSupported.en, false));

        GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(this);
    }

    //#######################################################################//
    //                                                                       //
    //                              Logistics                                //
    //                                                                       //
    //#######################################################################//

    [RPC]
    public void LogisticsClient(int targetIndexAttacker, int targetIndexDefender, int moveAmount) {
        // The closure holds both indexes and the move amount.
        Action replayLogistics = () => { LogisticsClientQ(targetIndexAttacker, targetIndexDefender, moveAmount); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayLogistics);
    }

    /// <summary>
    /// Logistics animates this instance but names and marks the two looked-up units. moveAmount is
    /// used only in the message text.
    /// </summary>
    public void LogisticsClientQ(int targetIndexAttacker, int targetIndexDefender, int moveAmount) {
        List<soStrategyCharacter> combatants = new List<soStrategyCharacter>();
        combatants.AddRange(CombatManager.Instance.enemyunits);
        combatants.AddRange(CombatManager.Instance.friendlyunits);
        // The message names attackerChar as the one using the ability, even though the phase and
        // animation are set on this instance.
        soStrategyCharacter defenderTarget = combatants[targetIndexDefender];
        soStrategyCharacter attackerTarget = combatants[targetIndexAttacker];
        soStrategyCharacterMulti defenderChar = (soStrategyCharacterMulti)defenderTarget;
        soStrategyCharacterMulti attackerChar = (soStrategyCharacterMulti)attackerTarget;
        this.phasestarttime = Time.time;
        this.currentphase = "Logistics";
        this.currentanimation = "Buff" + this.AnimationSuffix();

        // Timings are loaded for this instance's "Buff" clip, the one it then cross-fades.
        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        this.PlayAbilitySound(this.currentphase);

        // The message joins two translated fragments around the defender's name and ends with the
        // move amount sent in the RPC.
        PlayerMessage.Instance.ShowMessage(attackerChar.characterName + _languageHandler.ShowTranslation(" uses Logistics on ", LanguagesSupported.en, false) + defenderChar.characterName + "," + _languageHandler.ShowTranslation(" increasing the Move distance by ", LanguagesSupported.en, false) + moveAmount + ".");

        // Focus markers go on the looked-up pair rather than on this instance.
        attackerChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;
        defenderChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;

        // The camera check uses this instance.
        ClientCheckCamera(this);
    }

    //#######################################################################//
    //                                                                       //
    //                            Distraction                                //
    //                                                                       //
    //#######################################################################//

    [RPC]
    public void DistractionClient(int targetIndexAttacker) {
        // Queued replay with only the attacker index.
        Action replayDistraction = () => { DistractionClientQ(targetIndexAttacker); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayDistraction);
    }

    /// <summary>
    /// Distraction is a self-only sequence with its own "Distraction" clip instead of the generic
    /// buff clip.
    /// </summary>
    public void DistractionClientQ(int targetIndexAttacker) {
        this.phasestarttime = Time.time;
        this.currentphase = "Distraction";
        this.currentanimation = "Distraction" + this.AnimationSuffix();

        // Timings are loaded for the Distraction clip before it plays.
        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        this.PlayAbilitySound(this.currentphase);

        // Message for Distraction, with no trailing full stop.
        PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Distraction", LanguagesSupported.en, false));

        GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(this);
    }

    //#######################################################################//
    //                                                                       //
    //                           Coordinate Attack                           //
    //                                                                       //
    //#######################################################################//

    [RPC]
    public void CoordinateAttackClient(int targetIndexAttacker) {
        // Queued replay with only the attacker index.
        Action replayCoordinateAttack = () => { CoordinateAttackClientQ(targetIndexAttacker); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayCoordinateAttack);
    }

    /// <summary>
    /// Coordinate Attack is self-only but uses the "Debuff" clip name.
    /// </summary>
    public void CoordinateAttackClientQ(int targetIndexAttacker) {
        this.phasestarttime = Time.time;
        this.currentphase = "Coordinate Attack";
        this.currentanimation = "Debuff" + this.AnimationSuffix();

        // Timings come from the "Debuff" clip, the same one Curse uses.
        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        this.PlayAbilitySound(this.currentphase);

        // Message for Coordinate Attack.
        PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Coordinate Attack.", LanguagesSupported.en, false));

        GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(this);
    }

    //#######################################################################//
    //                                                                       //
    //                             Terrify                                   //
    //                                                                       //
    //#######################################################################//

    [RPC]
    public void TerrifyClient(int targetIndexAttacker, int targetIndexDefender) {
        // Both indexes are held in the closure for the queued replay.
        Action replayTerrify = () => { TerrifyClientQ(targetIndexAttacker, targetIndexDefender); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayTerrify);
    }

    /// <summary>
    /// Terrify sets phase, clip and sound on this instance; the defender only receives a marker and
    /// a mention in the message.
    /// </summary>
    public void TerrifyClientQ(int targetIndexAttacker, int targetIndexDefender) {
        List<soStrategyCharacter> combatants = new List<soStrategyCharacter>();
        combatants.AddRange(CombatManager.Instance.enemyunits);
        combatants.AddRange(CombatManager.Instance.friendlyunits);
        // The unit named in the message is the one from targetIndexDefender.
        soStrategyCharacter defenderTarget = combatants[targetIndexDefender];
        soStrategyCharacter attackerTarget = combatants[targetIndexAttacker];
        soStrategyCharacterMulti defenderChar = (soStrategyCharacterMulti)defenderTarget;
        soStrategyCharacterMulti attackerChar = (soStrategyCharacterMulti)attackerTarget;
        // Only this instance's phase clock starts here.
        this.phasestarttime = Time.time;
        currentphase = "Terrify";
        currentanimation = "Terrify" + this.AnimationSuffix();

        // Timings are loaded for this instance's "Terrify" clip.
        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        this.PlayAbilitySound(currentphase);

        // The message starts with this instance's name and names the looked-up defender.
        PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Terrify on ", LanguagesSupported.en, false) + defenderChar.characterName + ".");

        // Both looked-up units get focus markers.
        attackerChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;
        defenderChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;

        // The camera centres on the unit from targetIndexAttacker.
        ClientCheckCamera(attackerTarget);
    }

    //#######################################################################//
    //                                                                       //
    //                               Curse                                   //
    //                                                                       //
    //#######################################################################//

    [RPC]
    public void CurseClient(int targetIndexAttacker, int targetIndexDefender) {
        // Both indexes are held in the closure for the queued replay.
        Action replayCurse = () => { CurseClientQ(targetIndexAttacker, targetIndexDefender); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayCurse);
    }

    /// <summary>
    /// Curse follows the same shape as Terrify but plays the "Debuff" clip.
    /// </summary>
    public void CurseClientQ(int targetIndexAttacker, int targetIndexDefender) {
        List<soStrategyCharacter> combatants = new List<soStrategyCharacter>();
        combatants.AddRange(CombatManager.Instance.enemyunits);
        combatants.AddRange(CombatManager.Instance.friendlyunits);
        // The same lookup as in the terrify replay.
        soStrategyCharacter defenderTarget = combatants[targetIndexDefender];
        soStrategyCharacter attackerTarget = combatants[targetIndexAttacker];
        soStrategyCharacterMulti defenderChar = (soStrategyCharacterMulti)defenderTarget;
        soStrategyCharacterMulti attackerChar = (soStrategyCharacterMulti)attackerTarget;
        // Only this instance enters the Curse phase.
        this.phasestarttime = Time.time;
        currentphase = "Curse";
        currentanimation = "Debuff" + this.AnimationSuffix();

        // Timings are loaded for the "Debuff" clip.
        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        this.PlayAbilitySound(currentphase);

        // defenderTarget and defenderChar are the same object, so reading the name through the
        // base type gives the same name.
        PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Curse on ", LanguagesSupported.en, false) + defenderTarget.characterName + ".");

        // Both looked-up units get focus markers.
        attackerChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;
        defenderChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(attackerTarget);
    }

    //#######################################################################//
    //                                                                       //
    //                              Revive                                   //
    //                                                                       //
    //#######################################################################//
    [RPC]
    public void ReviveClient(int targetIndexAttacker, int targetIndexDefender, int healDefender) {
        // The closure holds both indexes and the heal amount.
        Action replayRevive = () => { ReviveClientQ(targetIndexAttacker, targetIndexDefender, healDefender); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayRevive);
    }

    /// <summary>
    /// Revive brings a downed defender back: both units share the phase and heal amount, the
    /// defender plays its get-up clip timed from the attacker's impact, and the defender goes back
    /// onto its tile as an occupant.
    /// </summary>
    public void ReviveClientQ(int targetIndexAttacker, int targetIndexDefender, int healDefender) {
        List<soStrategyCharacter> combatants = new List<soStrategyCharacter>();
        combatants.AddRange(CombatManager.Instance.enemyunits);
        combatants.AddRange(CombatManager.Instance.friendlyunits);
        soStrategyCharacter attackerTarget = combatants[targetIndexAttacker];
        soStrategyCharacter defenderTarget = combatants[targetIndexDefender];
        soStrategyCharacterMulti attackerChar = (soStrategyCharacterMulti)attackerTarget;
        soStrategyCharacterMulti defenderChar = (soStrategyCharacterMulti)defenderTarget;

        attackerChar.currentphase = "Revive";
        defenderChar.currentphase = "Revive";
        attackerChar.phasestarttime = Time.time;
        defenderChar.phasestarttime = Time.time;

        // The heal amount is written to the error log on each replay.
        Debug.LogError("Heal amount: " + healDefender);

        // The same heal value is stored on both units.
        attackerChar.amounttoinflict = healDefender;
        defenderChar.amounttoinflict = healDefender;

        attackerChar.currentanimation = "Revive" + attackerChar.AnimationSuffix();

        // The attacker's timings are loaded before its cross-fade, and its Impacttiming is then
        // used to place the defender's clip.
        TimingLibrary.Instance.GetTimings(currentanimation, attackerChar);

        attackerChar.anim.CrossFade(currentanimation);

        attackerChar.PlayAbilitySound(attackerChar.Currentphase);

        // The defender's clip is always "IncapEnd" plus its suffix; it is not sent in the RPC.
        defenderChar.currentanimation = "IncapEnd" + defenderChar.AnimationSuffix();

        TimingLibrary.Instance.GetTimings(defenderChar.currentanimation, defenderChar);
        // Example: attacker Impacttiming 0.9 and an IncapEnd lead-in of 0.1 start the get-up at
        // 1.0; an end value of 1.5 then becomes 2.5.
        defenderChar.animationtiming = attackerChar.Impacttiming + defenderChar.animationtiming;
        defenderChar.endtiming = defenderChar.animationtiming + defenderChar.endtiming;

        // The defender leaves the tile's deadcharacters list and becomes the tile's current
        // visitor again. Its collider is re-enabled so it can be hit and selected.
        defenderChar.currentTile.deadcharacters.Remove(defenderChar);
        defenderChar.currentTile.currentVisitorCharacter = defenderChar;
        defenderChar.collider.enabled = true;

        this.PlayAbilitySound(currentphase);

        // The pair is linked both ways after the defender is restored to the tile.
        attackerChar.SubscribeTarget(defenderChar);
        defenderChar.SubscribeMain(attackerChar);

        // Both units get focus markers.
        attackerChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;
        defenderChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(attackerTarget);
    }

    //#######################################################################//
    //                                                                       //
    //                              Restore                                  //
    //                                                                       //
    //#######################################################################//

    [RPC]
    public void RestoreClient(int targetIndexAttacker, int targetIndexDefender, int healDefender) {
        // The closure holds both indexes and the heal amount.
        Action replayRestore = () => { RestoreClientQ(targetIndexAttacker, targetIndexDefender, healDefender); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayRestore);
    }

    /// <summary>
    /// Restore sets the phase, sound, clip and timings on this instance. The defender gets only the
    /// heal amount and a reference link, not a phase or a timed reaction.
    /// </summary>
    public void RestoreClientQ(int targetIndexAttacker, int targetIndexDefender, int healDefender) {
        List<soStrategyCharacter> combatants = new List<soStrategyCharacter>();
        combatants.AddRange(CombatManager.Instance.enemyunits);
        combatants.AddRange(CombatManager.Instance.friendlyunits);
        soStrategyCharacter attackerTarget = combatants[targetIndexAttacker];
        soStrategyCharacter defenderTarget = combatants[targetIndexDefender];
        soStrategyCharacterMulti attackerChar = (soStrategyCharacterMulti)attackerTarget;
        soStrategyCharacterMulti defenderChar = (soStrategyCharacterMulti)defenderTarget;
        currentphase = "Restore";
        phasestarttime = Time.time;

        PlayAbilitySound(currentphase);

        // The defender is linked to this instance through SubscribeReference, not through the
        // SubscribeTarget/SubscribeMain pair the other heals use.
        SubscribeReference(defenderTarget);

        // The heal is stored on the attacker first and then copied to the defender through its
        // AmountToInflict property.
        attackerChar.amounttoinflict = healDefender;

        defenderChar.AmountToInflict = attackerChar.amounttoinflict;
        currentanimation = "Heal" + this.AnimationSuffix();

        // Timings are loaded for the "Heal" clip before the cross-fade.
        TimingLibrary.Instance.GetTimings(currentanimation, this);

        this.anim.CrossFade(currentanimation);

        // Both looked-up units get focus markers.
        attackerChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;
        defenderChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(attackerTarget);
    }
    //#######################################################################//
    //                                                                       //
    //                               Cure                                    //
    //                                                                       //
    //#######################################################################//

    [RPC]
    public void CureClient(int targetIndexAttacker, int targetIndexDefender, int healDefender, string defenderAnimation) {
        // The closure holds both indexes, the heal amount and the defender's reaction clip.
        Action replayRevive = () => { CureClientQ(targetIndexAttacker, targetIndexDefender, healDefender, defenderAnimation); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayRevive);
    }

    /// <summary>
    /// Cure mirrors Revive's timing, but the defender's clip comes from the RPC and the unit is not
    /// restored to its tile.
    /// </summary>
    public void CureClientQ(int targetIndexAttacker, int targetIndexDefender, int healDefender, string defenderAnimation) {
        List<soStrategyCharacter> combatants = new List<soStrategyCharacter>();
        combatants.AddRange(CombatManager.Instance.enemyunits);
        combatants.AddRange(CombatManager.Instance.friendlyunits);
        soStrategyCharacter attackerTarget = combatants[targetIndexAttacker];
        soStrategyCharacter defenderTarget = combatants[targetIndexDefender];
        soStrategyCharacterMulti attackerChar = (soStrategyCharacterMulti)attackerTarget;
        soStrategyCharacterMulti defenderChar = (soStrategyCharacterMulti)defenderTarget;
        attackerChar.currentphase = "Cure";
        defenderChar.currentphase = "Cure";
        attackerChar.phasestarttime = Time.time;
        defenderChar.phasestarttime = Time.time;

        // Both units hold the same heal amount.
        attackerChar.amounttoinflict = healDefender;
        defenderChar.amounttoinflict = healDefender;

        attackerChar.currentanimation = "Heal" + attackerChar.AnimationSuffix();

        // Here the attacker's own clip name is passed to GetTimings and CrossFade.
        TimingLibrary.Instance.GetTimings(attackerChar.currentanimation, attackerChar);
        attackerChar.anim.CrossFade(attackerChar.currentanimation);

        this.PlayAbilitySound(attackerChar.currentphase);

        // The reaction clip is taken as sent and then offset from the attacker's impact, e.g.
        // impact 0.8 plus a 0.3 lead-in starts it at 1.1.
        defenderChar.currentanimation = defenderAnimation;
        TimingLibrary.Instance.GetTimings(defenderChar.currentanimation, defenderChar);
        defenderChar.animationtiming = attackerChar.Impacttiming + defenderChar.animationtiming;
        defenderChar.endtiming = defenderChar.animationtiming + defenderChar.endtiming;

        // The pair is linked both ways after timings are set.
        attackerChar.SubscribeTarget(defenderChar);
        defenderChar.SubscribeMain(attackerChar);

        // Both units get focus markers.
        attackerChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;
        defenderChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;

        ClientCheckCamera(attackerTarget);
    }

    //#######################################################################//
    //                                                                       //
    //                             Hailstorm                                 //
    //                                                                       //
    //#######################################################################//

    [RPC]
    void HailstormClient(int targetIndexAttacker, string tileIndexes, string target0Para, string target1Para, string target2Para, string target3Para, string target4Para) {
        // The closure holds the attacker index, the tile list and all five target parameter
        // strings.
        Action replayHailStorm = () => { HailstormClientQ(targetIndexAttacker, tileIndexes, target0Para, target1Para, target2Para, target3Para, target4Para); };
        CombatStepManagerMulti.Instance.AddReplayToQueue(replayHailStorm);
    }

    /// <summary>
    /// Hailstorm strikes several tiles and up to five defenders from one attacker. Tiles are added
    /// to the attacker's targetDestination, and each filled target slot gets its own damage, flags
    /// and reaction clip, all timed from the attacker's impact.
    /// </summary>
    public void HailstormClientQ(int targetIndexAttacker, string tileIndexes, string target0Para, string target1Para, string target2Para, string target3Para, string target4Para) {
        List<soStrategyCharacter> combatants = new List<soStrategyCharacter>();
        combatants.AddRange(CombatManager.Instance.enemyunits);
        combatants.AddRange(CombatManager.Instance.friendlyunits);
        soStrategyCharacter attackerTarget = combatants[targetIndexAttacker];
        soStrategyCharacterMulti attackerChar = (soStrategyCharacterMulti)attackerTarget;

        // Only the attacker's phase is set here; each defender gets its phase inside the loop.
        attackerChar.currentphase = "Hailstorm";
        attackerChar.phasestarttime = Time.time;

        //Play the layered VFX from this separate animation
        if(attackerChar.rangedWeapon.type == WeaponType.Shortbow || attackerChar.rangedWeapon.type == WeaponType.HuntingBow) {
            CombatWeaponVisibility bowWeaponVisibility = attackerChar.GetComponentInChildren<CombatWeaponVisibility>();
            // If no CombatWeaponVisibility is found, the bow clip is skipped with an error log and
            // the replay goes on.
            if (bowWeaponVisibility != null && bowWeaponVisibility.transform.GetChild(0) != null)
                bowWeaponVisibility.transform.GetChild(0).animation.Play("BowHailstorm");
            else
                Debug.LogError("Couldn't find bow to play animation on");
        }

        attackerChar.currentanimation = "Hailstorm" + this.AnimationSuffix();

        // The attacker's timings are loaded before the cross-fade, and its impact time then drives
        // the sound and every defender offset.
        TimingLibrary.Instance.GetTimings(attackerChar.currentanimation, attackerChar);

        attackerChar.anim.CrossFade(attackerChar.currentanimation);

        //Sound timing
        float soundAttackOffset = TimingLibrary.Instance.GetSoundAttackOffset(attackerChar.currentphase, attackerChar.rangedWeapon, true);
        // The sound offset is read for a ranged attack (flag true) and is counted back from the
        // impact, e.g. 1.4 - 0.5 = 0.9.
        attackerChar.soundTiming1 = attackerChar.impacttiming - soundAttackOffset;

        // Split() with no arguments splits on whitespace, so "12 13 20" gives three tokens. Tokens
        // that fail TryParse, such as empty ones from doubled spaces, are skipped.
        string[] tileSplit = tileIndexes.Split();

        foreach (string tileI in tileSplit) {
            int index = -1;
            if (Int32.TryParse(tileI, out index)) {
                // A parsed number is used as a direct index into CombatGridManager's alltiles and
                // is added to the attacker's targetDestination. Nothing clears that list first, so
                // tiles are added to whatever it already holds.
                CombatTileBehaviour tileTarget = CombatGridManager.instance.alltiles[index];
                attackerChar.targetDestination.Add(tileTarget);
            }
        }

        string[] currValuesChecker;

        // Exactly five parameter slots are walked; i selects which argument string is read on each
        // pass.
        for (int i = 0; i < 5; i++) {
            string tParam = target0Para;
            if (i == 1)
                tParam = target1Para;
            else if (i == 2)
                tParam = target2Para;
            else if (i == 3)
                tParam = target3Para;
            else if (i == 4)
                tParam = target4Para;

            // Slot strings are also split on whitespace, so a slot counts as filled only when it
            // has at least two tokens.
            currValuesChecker = tParam.Split();

            // A slot with zero or one token is logged and skipped, so fewer than five targets can
            // be sent.
            if (currValuesChecker.Length <= 1) {
                Debug.Log("Hailstorm parameter was " + tParam + ", continuing");
                continue;
            }
                
            Debug.Log("Hailstorm parameter was " + tParam + ", accepting");
            
            // Hailstorm layout: slot 0 combatant index, 1 damage, 2 crit, 3 hit-or-miss, 4 shield
            // block, 5 reaction clip. This differs from the Acrobatic Strike layout.
            soStrategyCharacter targetDefender = combatants[LoadUnitRPCParameterInteger(tParam, 0)];
            soStrategyCharacterMulti defendTarget = (soStrategyCharacterMulti)targetDefender;

            defendTarget.currentphase = "Hailstorm";
            defendTarget.phasestarttime = Time.time;

            // The clip is read from slot 5 and its timings are loaded before being shifted by the
            // attacker's impact.
            defendTarget.currentanimation = LoadUnitRPCParameterString(tParam, 5);
            TimingLibrary.Instance.GetTimings(defendTarget.currentanimation, defendTarget);
            // Every target is offset by the same attacker Impacttiming, so all reactions start
            // from one shared impact.
            defendTarget.animationtiming = attackerChar.Impacttiming + defendTarget.animationtiming;
            defendTarget.endtiming = defendTarget.animationtiming + defendTarget.endtiming;

            // The damage and flags for this target are read from its own slot string.
            defendTarget.AmountToInflict = LoadUnitRPCParameterInteger(tParam, 1);
            defendTarget.isBeingCritted = LoadUnitRPCParameterBool(tParam, 2);
            defendTarget.HittingTarget = LoadUnitRPCParameterBool(tParam, 3);
            defendTarget.isShieldBlocking = LoadUnitRPCParameterBool(tParam, 4);

            // Each accepted target is linked to the attacker, so the attacker can hold several
            // targets after the loop.
            attackerChar.SubscribeTarget(defendTarget);
            defendTarget.SubscribeMain(attackerChar);

            // A target whose reaction clip starts with "Incap" is marked as incapacitated on this
            // client.
            if (defendTarget.currentanimation.StartsWith("Incap")) {
                defendTarget.clientCharacterWasIncapped = true;
            }
        }

        // Runs after all targets are set up, and sets the attacker's animationtiming to 0.4 s
        // before its impact. Example: impacttiming 1.4 gives 1.0.
        attackerChar.animationtiming = attackerChar.impacttiming - 0.4f;

        // Only the attacker's focus marker is enabled; targets get none here.
        attackerChar.GetComponentInChildren<CombatFocusDisplay>().Render = true;
        
        // The camera check uses the looked-up attacker.
        ClientCheckCamera(attackerTarget);
    }
}
