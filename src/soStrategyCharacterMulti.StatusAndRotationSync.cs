/*
 * Keeps status effects, poison ticks and facing rotations in step between the server and its
 * clients in networked combat, while hotseat mode falls back to the base class. On the server each
 * override changes local state first and then sends an RPC to the other peers. The client handlers
 * either apply the change at once (status lists) or wrap it in an Action on
 * CombatStepManagerMulti's replay queue, so animations play back in arrival order. Units are
 * referred to across the wire by their index in a list built as enemy units followed by friendly
 * units, so both sides need matching unit lists. Defender results can be packed into one
 * space-separated string and read back by position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq.Expressions;

public partial class soStrategyCharacterMulti : soStrategyCharacter {
	
	/// <summary>
	/// Server side of the poison phase. On odd remaining durations from 1 to 9 it computes damage,
	/// picks a hit or incap animation and times the phase. On any other duration it counts the
	/// poison down and ends the phase at once. Non-server peers in networked mode do nothing here
	/// and get the outcome through the RPCs instead.
	/// </summary>
	public override void PoisonUpdate()
	{
		//Call this function on the Server
		if(CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
		
			phasestarttime = Time.time;
			currentphase = "Poison Update";
			
			// Only poisons[0] is used below, even if several Poison effects are present.
			List<CombatStatusEffect> poisons = GetStatusEffects("Poison");
			List<soStrategyCharacter> allsoUnits = new List<soStrategyCharacter>();
			allsoUnits.AddRange(CombatManager.Instance.enemyunits);
			allsoUnits.AddRange(CombatManager.Instance.friendlyunits);
			
			// With no poison, clients still get an idle pose (stunned or plain) to cross-fade to,
			// and then the phase ends.
			if(poisons.Count <= 0)
			{
				if(GetStatusEffects("Stun").Count > 0) {
				    networkView.RPC("SwitchAnimationOnTurnSwitchClient", RPCMode.Others, "StunnedIdle" + AnimationSuffix());
				} else {
					networkView.RPC("SwitchAnimationOnTurnSwitchClient", RPCMode.Others, "Idle" + AnimationSuffix());
				}
				FinishedPhase();
			}
			else
			{
				CombatStatusEffect poison = poisons[0];
				// Damage lands only on these durations. For example, a poison at 4 is reduced to 3
				// in the else branch and the phase ends; the next poison phase, at 3, takes this
				// branch and deals damage.
				if(poison.duration == 1 || poison.duration == 3 || poison.duration == 5 || poison.duration == 7 || poison.duration == 9)
				{
					Camera.main.GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowCharacter, transform);
					GetComponentInChildren<CombatFocusDisplay>().Render = true;
					
					amounttoinflict = GetPoisonDamage(poison.duration);
					
					string stateanimation = string.Empty;
					// Damage at or above current focus counts as incapacitating, so the incap pair
					// is chosen even when stunned; stun only replaces the plain hit.
					if(amounttoinflict >= focus)
					{
						currentanimation = "IncapBegin" + AnimationSuffix();
						stateanimation = "IncapIdle" + AnimationSuffix();
					}
					else if(GetStatusEffects("Stun").Count > 0) {
						currentanimation = "StunnedHit" + AnimationSuffix();
						stateanimation = "StunnedIdle" + AnimationSuffix();
					}
					else {
						currentanimation = "RangedHitTo" + AnimationSuffix();
						stateanimation = "Idle" + AnimationSuffix();
					}
					
					// GetTimings fills the timing fields for the chosen animation, and the two
					// additions turn them into cumulative offsets. For example, impact 0.5,
					// animation 1.0 and end 0.3 become animation 1.5 and end 1.8.
					TimingLibrary.Instance.GetTimings(currentanimation, this);
					animationtiming += impacttiming;
					endtiming += animationtiming;
					
					// Both RPCs go into each client's replay queue in this order: the hit plays
					// first, then the pose to settle into.
					networkView.RPC("PoisonUpdateClient", RPCMode.Others, amounttoinflict, currentanimation);
					networkView.RPC("SwitchAnimationOnTurnSwitchClient", RPCMode.Others, stateanimation);
				}
				else {
					// A turn without damage only counts the poison down by one; there is no camera
					// switch or focus display.
					UpdateDurationOnStatusEffect(poison, -1);
					
                    if(GetStatusEffects("Stun").Count > 0) {
				        networkView.RPC("SwitchAnimationOnTurnSwitchClient", RPCMode.Others, "StunnedIdle" + AnimationSuffix());
				    } else {
					    networkView.RPC("SwitchAnimationOnTurnSwitchClient", RPCMode.Others, "Idle" + AnimationSuffix());
				    }
					FinishedPhase();
				}
			}
		}
		else if(CombatLoader.combatMode == CombatMode.Hotseat) {
			base.PoisonUpdate();			
		}
	}
	
	[RPC]
	public void PoisonUpdateClient(int amounttoinflict, string currentanimation)
	{
        // Deferring to the step queue makes the poison replay wait behind earlier queued replays
        // instead of running when the RPC arrives.
        Action action = () =>
	    {
            PoisonUpdateClientQueue(amounttoinflict, currentanimation);
        };
	    CombatStepManagerMulti.Instance.AddReplayToQueue(action);
	}
    /// <summary>
    /// Replays the server's damage branch with the server's amount and animation rather than
    /// recomputing them; an amount of zero or less just finishes the phase.
    /// </summary>
    public void PoisonUpdateClientQueue(int amounttoinflict, string currentanimation)
    {
        Debug.LogError("PoisonUpdateClientQueue");

        phasestarttime = Time.time;
        currentphase = "Poison Update";
        
        this.currentanimation = currentanimation;
        
        List<CombatStatusEffect> poisons = GetStatusEffects("Poison");
        
        //Poison damage is only inflicted on certain rounds.
        if(amounttoinflict > 0)
        {
            Camera.main.GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowCharacter, transform);
            GetComponentInChildren<CombatFocusDisplay>().Render = true;

            this.amounttoinflict = amounttoinflict;

            // This is the same timing accumulation as on the server, so client and server phase
            // lengths agree.
            TimingLibrary.Instance.GetTimings(currentanimation, this);
            animationtiming += impacttiming;
            endtiming += animationtiming;

            // Incap is detected only from the animation name sent by the server; the flag is later
            // read by RegisterPossibleIncapClient.
            if (currentanimation.StartsWith("Incap"))
            {
                clientCharacterWasIncapped = true;
            }

            ClientCheckCamera(this);
        }
        else
        {
            FinishedPhase();
        }
    }
	
	[RPC]
	public void SwitchAnimationOnTurnSwitchClient(string animationname)
	{
		//Ignoring "On Own Turn" parameter here. With Poison, it doesn't matter which player's turn it is when the animation is switched.
	    Action action = () =>
        {
            SwitchAnimationOnTurnSwitchClientQ(animationname);
        };
        CombatStepManagerMulti.Instance.AddReplayToQueue(action);
	}
    /// <summary>
    /// Reports the replay as finished straight after starting the cross-fade, so the queue moves on
    /// without waiting for the animation to end.
    /// </summary>
    public void SwitchAnimationOnTurnSwitchClientQ(string animationname)
    {
        anim.CrossFade(animationname, 0.25f);
		CombatStepManagerMulti.Instance.FinishedClientReplay();
    }

    /// <summary>
    /// Runs on the client after a hit. An incapped target is marked, its tile is told the character
    /// died, and its collider is disabled. Any target with positive damage shows blood. Targets
    /// without the multi component are ignored.
    /// </summary>
    public void RegisterPossibleIncapClient(soStrategyCharacter target)
    {
        if (target.GetComponent<soStrategyCharacterMulti>() == null) return;

        soStrategyCharacterMulti targetCasted = target.GetComponent<soStrategyCharacterMulti>();

        if (target.GetComponent<soStrategyCharacterMulti>().clientCharacterWasIncapped)
        {
            targetCasted.wasIncapInCombat = true;
            targetCasted.currentTile.CharacterDied();
            targetCasted.collider.enabled = false;
        }

        if (targetCasted.AmountToInflict > 0)
        {
            targetCasted.DisplayBlood();
        }
    }

    /// <summary>
    /// The server removes the effect and sends clients its list position, because clients can only
    /// match effects by index. Non-server peers in networked mode change their list only through
    /// the RPC.
    /// </summary>
    public override void RemoveStatusEffect(CombatStatusEffect statusEffect)
    {
        if (CombatLoader.combatMode == CombatMode.Hotseat) base.RemoveStatusEffect(statusEffect);

        else if (Network.isServer)
        {
            if (statusEffect != null)
            {
                // The index is taken before removal, because later entries shift down afterwards.
                // For example, removing the second of three effects sends 1, and the client's
                // RemoveAt(1) drops the same entry, provided both lists are in the same order.
                for (int i = 0; i < statusEffects.Count; i++)
                {
                    if (statusEffects[i] == statusEffect)
                    {
                        statusEffects.Remove(statusEffect);
                        networkView.RPC("RemoveStatusEffectClient", RPCMode.Others, i);
                        break;
                    }
                }

                statusEffects.Remove(statusEffect);
            }
            else
            {
                Debug.LogError("StatusEffect was null");
            }
        }
        else
        {

        }
    }

    [RPC]
    public void RemoveStatusEffectClient(int effectIndex)
    {
        // An out-of-range index means the two lists no longer match; it is logged and skipped
        // rather than thrown.
        if (effectIndex >= 0 && effectIndex < statusEffects.Count)
        {
            statusEffects.RemoveAt(effectIndex);
        }
        else
        {
            Debug.LogError("Couldn't remove Status Effect with index " + effectIndex + " on the Client");
        }
    }

    /// <summary>
    /// The server clears its list and tells the clients to clear theirs; a client in networked mode
    /// never clears on its own.
    /// </summary>
    public override void ClearAllStatusEffects()
    {
        if (CombatLoader.combatMode == CombatMode.Hotseat) base.ClearAllStatusEffects();

        else if (Network.isServer)
        {
            statusEffects.Clear();
            networkView.RPC("ClearAllStatusEffectsClient", RPCMode.Others);
        }
        else
        {
        }
    }

    [RPC]
    public void ClearAllStatusEffectsClient()
    {
        statusEffects.Clear();
    }
	
	/// <summary>
	/// On the server the effect is added and announced even for a character that is not alive,
	/// since the check only logs. Clients get the name, duration, origin index and three amounts
	/// and build an equal effect from them.
	/// </summary>
	public override void AddStatusEffect(CombatStatusEffect statuseffect)
	{		
		if(CombatLoader.combatMode == CombatMode.Hotseat)
		{
			base.AddStatusEffect(statuseffect);
		}
		else if(Network.isServer)
		{
			if(!isAlive()) {
				Debug.LogError("Trying to add debuff " + statuseffect.statusname + ", but character is dead.");
			}
				
			statusEffects.Add(statuseffect);
			// These three effects get no floating status message; the client applies the same
			// exclusion.
			if(statuseffect.statusname != "Quick Shot" && statuseffect.statusname != "Guarded" && statuseffect.statusname != "Gutierrez Banner")
			{
				CombatMessageManager.Instance.AddNewMessage(string.Empty, statuseffect.statusname, CombatMessageManager.CombatMessageType.StatusEffect, string.Empty, false, false, GetFadingMessageStartPosition());
			}
            Debug.LogError("Sending " + statuseffect.statusname + " to Client");

			List<soStrategyCharacter> allsoUnits = new List<soStrategyCharacter>();
			allsoUnits.AddRange(CombatManager.Instance.enemyunits);
			allsoUnits.AddRange(CombatManager.Instance.friendlyunits);

			// -1 means there is no origin or the origin is not in the unit list; the client turns
			// it back into null.
			int originIndex = -1;
			if(statuseffect.origin != null) {
				originIndex = allsoUnits.IndexOf(statuseffect.origin);
			}
			
			networkView.RPC("AddStatusEffectClient", RPCMode.Others, statuseffect.statusname, statuseffect.duration, originIndex, statuseffect.amount1, statuseffect.amount2, statuseffect.amount3);
		}		
	}
	[RPC]
	public void AddStatusEffectClient(string statusname, int statusduration, int originIndex, float amount1, float amount2, float amount3)
	{
        Debug.LogError("AddStatusEffectClientQ: " + statusname);

        List<soStrategyCharacter> allsoUnits = new List<soStrategyCharacter>();
        allsoUnits.AddRange(CombatManager.Instance.enemyunits);
        allsoUnits.AddRange(CombatManager.Instance.friendlyunits);

        soStrategyCharacter origin = null;
        // The index is resolved in the client's own enemy-then-friendly list, so it relies on that
        // list having the same order as the server's.
        if (originIndex >= 0)
        {
            origin = allsoUnits[originIndex];
        }

        CombatStatusEffect statuseffect = new CombatStatusEffect(statusname, statusduration, origin, amount1, amount2, amount3);
        Debug.LogError("Receiving " + statuseffect.statusname + " on Client");

        statusEffects.Add(statuseffect);
        if (statuseffect.statusname != "Quick Shot" && statuseffect.statusname != "Guarded" && statuseffect.statusname != "Gutierrez Banner")
        {
            CombatMessageManager.Instance.AddNewMessage(string.Empty, statuseffect.statusname, CombatMessageManager.CombatMessageType.StatusEffect, string.Empty, false, false, GetFadingMessageStartPosition());
        }
	}
	
	/// <summary>
	/// On the server, turns this unit toward the target. When main is true, it also turns the
	/// target back toward this unit and then sends a single RPC carrying both units' indices and
	/// animations. The non-main call sends nothing itself.
	/// </summary>
	public override void MultiRotation(soStrategyCharacter target, bool main) {
		if(CombatLoader.combatMode == CombatMode.Hotseat) {
			base.MultiRotation(target, main);
		}
		else if(Network.isServer) {
			ClearPhaseInfo();
			currentphase = "Rotate";
			
			//Begin timer
			phasestarttime = Time.time;
			
			//Calculate goalforward
			Vector3 targetdirection = new Vector3(target.transform.position.x - transform.position.x, 0f, target.transform.position.z - transform.position.z);
			goalforward = Quaternion.LookRotation(targetdirection, Vector3.up);
			
			//Calculate cross prod of current forward and goal forward
			Vector3 crossprod = Vector3.Cross(transform.forward, targetdirection);
			// The sign of the cross product's y gives the turn side. With forward (0,0,1) and
			// direction (1,0,0) the cross is (0,1,0), so positive y means the target is to the
			// right.
			bool rotateright = (crossprod.y > 0) ? true : false;
			float forwardangle = Vector3.Angle(transform.forward, targetdirection);
				
			// Turns of 5 degrees or less, and any turn while stunned, play no turn animation. Idle
			// is stored instead, and clients skip it.
			if(forwardangle > 5.0f && GetStatusEffects("Stun").Count == 0) {
				if(rotateright) {
					currentanimation = "TurnRight" + AnimationSuffix();
					anim.CrossFade(currentanimation);
				}
				else {
					currentanimation = "TurnLeft" + AnimationSuffix();
					anim.CrossFade(currentanimation);
				}
			}
			else {
				currentanimation = "Idle" + AnimationSuffix();
			}
			
		
			// Recursing with main false makes the target subscribe back and choose its own turn
			// animation without sending an RPC of its own.
			if(main) {
				Debug.Log("MultiRotate parent is " + gameObject.name);
				SubscribeTarget(target);
				target.MultiRotation(this, false);
				
				List<soStrategyCharacter> allsoUnits = new List<soStrategyCharacter>();
				allsoUnits.AddRange(CombatManager.Instance.enemyunits);
				allsoUnits.AddRange(CombatManager.Instance.friendlyunits);
				
				// Built after the recursive call, so target.currentanimation already holds the
				// target's new turn or idle choice.
				networkView.RPC("MultiRotationClient", RPCMode.Others, allsoUnits.IndexOf(this), allsoUnits.IndexOf(target), currentanimation, target.currentanimation);
			}
			else
			{
				Debug.Log("MultiRotate child is " + gameObject.name);
				SubscribeMain(target);
			}
		}
	}
	[RPC]
	public void MultiRotationClient(int thisIndex, int targetIndex, string attackerAnimation, string defenderAnimation) {
        Action action = () =>
        {
            MultiRotationClientQueue(thisIndex, targetIndex, attackerAnimation, defenderAnimation);
        };
        CombatStepManagerMulti.Instance.AddReplayToQueue(action);
	}
    /// <summary>
    /// Replays both halves of the rotation in one step: it resolves both units by index, subscribes
    /// them to each other and gives each a goal facing toward the other.
    /// </summary>
    public void MultiRotationClientQueue(int thisIndex, int targetIndex, string attackerAnimation, string defenderAnimation)
    {
		List<soStrategyCharacter> allsoUnits = new List<soStrategyCharacter>();
		allsoUnits.AddRange(CombatManager.Instance.enemyunits);
		allsoUnits.AddRange(CombatManager.Instance.friendlyunits);

        soStrategyCharacterMulti thisAsSoMulti = (soStrategyCharacterMulti)allsoUnits[thisIndex];
        soStrategyCharacterMulti targetAsSoMulti = (soStrategyCharacterMulti)allsoUnits[targetIndex];

        ClearPhaseInfo();
        thisAsSoMulti.currentphase = "Rotate";
        targetAsSoMulti.currentphase = "Rotate";
        phasestarttime = Time.time;

        Debug.Log("MultiRotate parent is " + gameObject.name);
        thisAsSoMulti.SubscribeTarget(targetAsSoMulti);

        Debug.Log("MultiRotate child is " + gameObject.name);
        targetAsSoMulti.SubscribeMain(thisAsSoMulti);

        Vector3 targetdirection = new Vector3(targetAsSoMulti.transform.position.x - thisAsSoMulti.transform.position.x, 0f, targetAsSoMulti.transform.position.z - thisAsSoMulti.transform.position.z);
        thisAsSoMulti.goalforward = Quaternion.LookRotation(targetdirection, Vector3.up);

        // The defender's direction is the reversed vector, so the two units end up facing each
        // other.
        targetdirection = new Vector3(thisAsSoMulti.transform.position.x - targetAsSoMulti.transform.position.x, 0f, thisAsSoMulti.transform.position.z - targetAsSoMulti.transform.position.z);
        targetAsSoMulti.goalforward = Quaternion.LookRotation(targetdirection, Vector3.up);
        
        // Any animation whose name contains Idle is not started, matching the server, which only
        // cross-fades turn animations.
        if(!attackerAnimation.Contains("Idle")) { 
            thisAsSoMulti.currentanimation = attackerAnimation;
            thisAsSoMulti.anim.CrossFade(thisAsSoMulti.currentanimation);
        }

        if(!defenderAnimation.Contains("Idle")) {
            targetAsSoMulti.currentanimation = defenderAnimation;
            targetAsSoMulti.anim.CrossFade(targetAsSoMulti.currentanimation);
        }
    }
	
	/// <summary>
	/// Same turn logic as MultiRotation, but toward a fixed point and with no partner. The point
	/// itself is sent, so each client recomputes the facing from its own position of this unit.
	/// </summary>
	public override void SingleRotation(Vector3 target)
	{
		if(CombatLoader.combatMode == CombatMode.Hotseat) {
			base.SingleRotation(target);
		}
		else if(Network.isServer) {
			ClearPhaseInfo();
			currentphase = "Solo Rotate";
			
			//Begin timer
			phasestarttime = Time.time;
			
			//Calculate goalforward
			Vector3 targetdirection = new Vector3(target.x - transform.position.x, 0f, target.z - transform.position.z);
			goalforward = Quaternion.LookRotation(targetdirection, Vector3.up);
			
			//Calculate cross prod of current forward and goal forward
			Vector3 crossprod = Vector3.Cross(transform.forward, targetdirection);
			bool rotateright = (crossprod.y > 0) ? true : false;
			float forwardangle = Vector3.Angle(transform.forward, targetdirection);
				
			if(forwardangle > 5.0f && GetStatusEffects("Stun").Count == 0) {
				if(rotateright) {
					currentanimation = "TurnRight" + AnimationSuffix();
					anim.CrossFade(currentanimation);
				}
				else {
					currentanimation = "TurnLeft" + AnimationSuffix();
					anim.CrossFade(currentanimation);
				}
			}
			else {
				currentanimation = "Idle" + AnimationSuffix();
			}
			
			networkView.RPC("SingleRotationClient", RPCMode.Others, target, currentanimation);
		}
	}
	[RPC]
	public void SingleRotationClient(Vector3 target, string attackerAnimation) {
        Action action = () =>
        {
            SingleRotationClientQueue(target, attackerAnimation);
        };
        CombatStepManagerMulti.Instance.AddReplayToQueue(action);
	}
    public void SingleRotationClientQueue(Vector3 target, string attackerAnimation)
    {
        ClearPhaseInfo();
        currentphase = "Solo Rotate";

        //Begin timer
        phasestarttime = Time.time;

        //Calculate goalforward
        Vector3 targetdirection = new Vector3(target.x - transform.position.x, 0f, target.z - transform.position.z);
        goalforward = Quaternion.LookRotation(targetdirection, Vector3.up);

        if(!attackerAnimation.Contains("Idle")) { 
            currentanimation = attackerAnimation;
            anim.CrossFade(currentanimation);
        }
    }

	/// <summary>
	/// Uses the incap impact sound only when damage is positive and the current animation starts
	/// with Incap; in every other case, including no damage, it uses the normal sound.
	/// </summary>
	public void PlayPossibleImpactSoundClient(soStrategyCharacter target) {		
		if(target.amounttoinflict > 0) {
			if(target.currentanimation.StartsWith("Incap")) {
			    target.PlayImpactSound(true);
			}
			else {
				target.PlayImpactSound(false);
			}
		}
		else {
			target.PlayImpactSound(false);
		}
	}
	
    /// <summary>
    /// Packs the fields in the order damage, crit, flank, shield block, animation, read back at
    /// indices 0 to 4. For example, 12, true, false, false, "Hit" gives "12 True False False Hit".
    /// The animation is last and must contain no whitespace, or it splits into extra fields.
    /// </summary>
    public string SaveCombinedUnitRPC(
        int damageDefender,
        bool wasCrittedDefender, bool wasFlankedDefender, bool isShieldBlockingDefender,
        string defenderAnimation)
    {
        string parameterPackage = damageDefender.ToString() + " " + wasCrittedDefender.ToString() + " " + wasFlankedDefender.ToString() + " " + isShieldBlockingDefender.ToString() + " " +
                                  defenderAnimation;
        return parameterPackage;
    }

    public string LoadUnitRPCParameterString(string parameterPackage, int index)
    {
        // Split with no arguments splits on any whitespace. An empty package still yields one
        // empty field, which is why it is checked separately.
        string[] splitString = parameterPackage.Split();

        if (parameterPackage == string.Empty || index < 0 || index >= splitString.Length)
        {
            Debug.LogError("Problem loading string Parameter from " + parameterPackage + " at index " + index);
            return string.Empty;
        }
        return splitString[index];
    }

    public bool LoadUnitRPCParameterBool(string parameterPackage, int index)
    {
        string[] splitString = parameterPackage.Split();

        if (parameterPackage == string.Empty || index < 0 || index >= splitString.Length)
        {
            Debug.LogError("Problem loading bool Parameter from " + parameterPackage + " at index " + index);
            return false;
        }
        string parameterString = splitString[index];
        // bool.Parse accepts the True/False text written by bool.ToString and throws on anything
        // else.
        return bool.Parse(parameterString);
    }

    public int LoadUnitRPCParameterInteger(string parameterPackage, int index)
    {
        string[] splitString = parameterPackage.Split();

        if (parameterPackage == string.Empty || index < 0 || index >= splitString.Length)
        {
            Debug.LogError("Problem loading int Parameter from " + parameterPackage + " at index " + index);
            return 0;
        }
        string parameterString = splitString[index];
        // int.Parse throws if the field at this index is not a whole number, for example if a bool
        // position is read by mistake.
        return int.Parse(parameterString);
    }

    //Resets the Camera on the Client if so desired. Only resets if the Camera should follow Enemy Actions and
    //the Camera is still following the same Character.
    public void ClientCheckCamera(soStrategyCharacter target)
    {
        // Nothing happens for NPC targets or when no options menu exists. The camera is switched
        // only when it follows nothing or follows a different transform.
        if (!target.isNPC && OptionsMenu.Instance != null && OptionsMenu.Instance.cameraFollowsEnemy)
        {
            if (Camera.main.GetComponent<CameraBattle>().TargetToFollow == null || Camera.main.GetComponent<CameraBattle>().TargetToFollow != target.transform)
            {
                Camera.main.GetComponent<CameraBattle>().SwitchCameraState(CameraBattle.CameraState.FollowCharacter, target.transform);
            }
        }
    }

	
}
