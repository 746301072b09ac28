/*
 * Runs support and debuff abilities for a networked combat character, with the server deciding
 * every outcome. Each override branches on CombatLoader.combatMode and the Network role. On the
 * server it sets the phase and its start time, applies status effects and stat changes, fetches
 * animation timings, cross-fades the animation, plays a sound, shows a message, and sends an RPC
 * to the other peers. A networked client returns at once. Any other mode falls through to the base
 * soStrategyCharacter version. Each RPC names characters by their index in one list holding
 * enemyunits followed by friendlyunits. Revive with Reviving, and Cure with its main flag, work in
 * pairs: the caster calls the same kind of method on the target, which offsets the target's
 * timings by the caster's Impacttiming.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class soStrategyCharacterMulti: soStrategyCharacter {
	/// <summary>
	/// Taunt applies no status effect or stat change here. On the server it only marks the target,
	/// plays the animation, sound and message, and sends the caster and target indices. The target
	/// must be a soStrategyCharacterMulti, since the explicit cast throws otherwise.
	/// </summary>
	public override void Taunt(soStrategyCharacter target) {
		// Only the networked server runs the ability logic, so the state changes are decided in
		// one place.
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Taunt";
			phasestarttime = Time.time;
			// The cast value is used only to look up the target's index for the RPC.
			soStrategyCharacterMulti t = (soStrategyCharacterMulti)target;
			target.GetComponentInChildren<CombatFocusDisplay>().Render = true;
			currentanimation = "Taunt"+AnimationSuffix();
			// This is called after currentanimation is set, because it is given the new animation
			// name and this character.
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			
			// The sound key joins the phase name with the gender value, so each gender can have
			// its own Taunt sound.
			PlayAbilitySound(currentphase+gender.ToString());
			
			PlayerMessage.Instance.ShowMessage(characterName+_languageHandler.ShowTranslation(" uses Taunt on ", LanguagesSupported.en,false)+target.characterName+".");
			// Enemies come first, then friendlies, so an index below enemyunits.Count refers to an
			// enemy. List.IndexOf gives -1 for a character found in neither list.
			List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
			tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
			tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);
			networkView.RPC ("TauntClient", RPCMode.Others, tempgetallcharacters.IndexOf(this),tempgetallcharacters.IndexOf(t));
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			// A networked client does nothing in this method.
			return;
		} else {
			// Outside networked play the base class handles the ability in full.
			base.Taunt(target);
		}
	}
	/// <summary>
	/// Sneak lasts one turn and halves the caster's movement. The same halving applies to both the
	/// move cap and the moves still left this turn.
	/// </summary>
	public override void SneakActivate() {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Sneak";
			phasestarttime = Time.time;
			GetComponentInChildren<CombatFocusDisplay>().Render = true;
			currentanimation = "Buff"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			// The status effect is added before the move values are cut.
			AddStatusEffect(new CombatStatusEffect("Sneak", 1,this,0));
			// This is integer division, so odd values round down: 7 max moves become 3, and 1 move
			// left becomes 0.
			maxMoves = maxMoves/2;
			movesRemaining = movesRemaining/2;
			
			PlayerMessage.Instance.ShowMessage(characterName+_languageHandler.ShowTranslation(" uses Sneak", LanguagesSupported.en,false));
			PlayAbilitySound(currentphase);
			List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
			tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
			tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);
			networkView.RPC ("SneakActivateClient", RPCMode.Others, tempgetallcharacters.IndexOf(this));
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.SneakActivate();
		}
	}
	/// <summary>
	/// Flawless Defence raises temporaryDefence by the rounded typeMeleeAccuracy for two turns.
	/// Unlike the other buffs here, it does not switch on the caster's focus display.
	/// </summary>
	public override void FlawlessDefence() {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Flawless Defence";
			phasestarttime = Time.time;
			currentanimation = "Buff"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			// The effect stores the same rounded bonus that is added to temporaryDefence just
			// below. For example, a typeMeleeAccuracy of 7.4 gives 7 in both places and in the
			// message.
			AddStatusEffect(new CombatStatusEffect("Flawless Defence", 2,this,Mathf.Round(this.typeMeleeAccuracy)));
			this.temporaryDefence += Mathf.Round(this.typeMeleeAccuracy);
			
    		
			PlayerMessage.Instance.ShowMessage(characterName+_languageHandler.ShowTranslation(" uses Flawless Defence increasing Defence by ", LanguagesSupported.en,false)+Mathf.Round(this.typeMeleeAccuracy).ToString()+".");
			PlayAbilitySound(currentphase);
			List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
			tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
			tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);
			networkView.RPC ("FlawlessDefenceClient", RPCMode.Others, tempgetallcharacters.IndexOf(this));
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.FlawlessDefence();
		}
	}
	/// <summary>
	/// The status lasts 999999 turns, so it stays on the caster until it is removed.
	/// </summary>
	public override void AnticipateOpening() {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Anticipate Opening";
			phasestarttime = Time.time;
			GetComponentInChildren<CombatFocusDisplay>().Render = true;
			currentanimation = "Buff"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			// Any existing Anticipate Opening is removed first. Using it again therefore replaces
			// the status instead of stacking a second copy.
			RemoveStatusEffects("Anticipate Opening");
			AddStatusEffect(new CombatStatusEffect("Anticipate Opening", 999999,this,0));
			
			PlayerMessage.Instance.ShowMessage(characterName+_languageHandler.ShowTranslation(" uses Anticipate Opening.", LanguagesSupported.en,false));
			PlayAbilitySound(currentphase);
			List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
			tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
			tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);
			networkView.RPC ("AnticipateOpeningClient", RPCMode.Others, tempgetallcharacters.IndexOf(this));

		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.AnticipateOpening();
		}
	}
	/// <summary>
	/// Spot Traps adds a one-turn status to the caster with no stat change of its own. Logistics
	/// later checks for this status.
	/// </summary>
	public override void SpotTraps() {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Spot Traps";
			phasestarttime = Time.time;
			GetComponentInChildren<CombatFocusDisplay>().Render = true;
			currentanimation = "Buff"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			AddStatusEffect(new CombatStatusEffect("Spot Traps", 1,this,0));
			
			PlayerMessage.Instance.ShowMessage(characterName+_languageHandler.ShowTranslation(" uses Spot Traps.", LanguagesSupported.en,false));
			PlayAbilitySound(currentphase);
			List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
			tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
			tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);	
			networkView.RPC ("SpotTrapsClient", RPCMode.Others,tempgetallcharacters.IndexOf(this));
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.SpotTraps();
		}
	}
	/// <summary>
	/// Logistics gives the target extra moves for one turn and raises both maxMoves and
	/// movesRemaining. The amount sent in the RPC is the same number shown in the message.
	/// </summary>
	public override void Logistics(soStrategyCharacter target) {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Logistics";
			GetComponentInChildren<CombatFocusDisplay>().Render = true;
			target.GetComponentInChildren<CombatFocusDisplay>().Render = true;
			soStrategyCharacterMulti t = (soStrategyCharacterMulti)target;
			phasestarttime = Time.time;
			// The target is subscribed as a reference, which is what this method does for an ally
			// it buffs; Restore does the same.
			SubscribeReference(target);
			
			// The move bonus depends on the caster's rank. ManAtArms or Recruit grant 2, Veteran
			// grants 4, and any other rank grants 6. The bonus is halved to 1, 2 or 3 when the
			// target already has Sneak, Spot Traps or Crippled.
			target.AddStatusEffect(new CombatStatusEffect("Logistics", 1,this,0));
			// Logistics is added to the target before these checks, but the checks look only at
			// Sneak, Spot Traps and Crippled, so it does not affect the bonus. Example: a Veteran
			// caster and a target with Sneak holding 5 max moves and 3 left give addmoves 2, so
			// the target ends with 7 and 5.
			int addmoves = 0;
			// ManAtArms and Recruit share the lowest tier.
			if(this.rank==Rank.ManAtArms||this.rank==Rank.Recruit) {
				if(target.GetStatusEffects("Sneak").Count > 0||target.GetStatusEffects("Spot Traps").Count > 0||target.GetStatusEffects("Crippled").Count > 0) {
					addmoves = 1;
					target.maxMoves += 1;
					target.movesRemaining += 1;
				} else {
					addmoves = 2;
					target.maxMoves += 2;
					target.movesRemaining += 2;					
				}
			} else if(this.rank == Rank.Veteran) {
				if(target.GetStatusEffects("Sneak").Count > 0||target.GetStatusEffects("Spot Traps").Count > 0||target.GetStatusEffects("Crippled").Count > 0) {
					addmoves = 2;
					target.maxMoves += 2;
					target.movesRemaining += 2;
				} else {
					addmoves = 4;
					target.maxMoves += 4;
					target.movesRemaining += 4;				
				}
			} else {
				if(target.GetStatusEffects("Sneak").Count > 0||target.GetStatusEffects("Spot Traps").Count > 0||target.GetStatusEffects("Crippled").Count > 0) {
					addmoves = 3;
					target.maxMoves += 3;
					target.movesRemaining += 3;
				} else {
					addmoves = 6;
					target.maxMoves += 6;
					target.movesRemaining += 6;				
				}
			}
			// Logistics computes no amount itself, so this passes on whatever the caster's
			// amounttoinflict already holds.
			target.AmountToInflict = amounttoinflict;
			
			currentanimation = "Buff"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			PlayAbilitySound(currentphase);
			PlayerMessage.Instance.ShowMessage(characterName+_languageHandler.ShowTranslation(" uses Logistics on ", LanguagesSupported.en, false)+target.characterName+","+_languageHandler.ShowTranslation(" increasing the Move distance by ", LanguagesSupported.en, false)+addmoves.ToString()+".");
			List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
			tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
			tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);
			// The RPC carries addmoves, so the server's chosen bonus is what gets sent to the
			// other peers.
			networkView.RPC ("LogisticsClient", RPCMode.Others,tempgetallcharacters.IndexOf(this),tempgetallcharacters.IndexOf(t), addmoves);
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.Logistics(target);
		}
	}
	/// <summary>
	/// Distraction weakens every living unit on the list chosen below for two turns, cutting both
	/// melee and ranged damage by about a fifth.
	/// </summary>
	public override void Distraction() {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Distraction";
			phasestarttime = Time.time;
			List<soStrategyCharacter> addstatuses = new List<soStrategyCharacter>();
			
			// An NPC caster affects friendlyunits and any other caster affects enemyunits.
			// CoordinateAttack uses the opposite choice.
			if(isNPC) {
				addstatuses = CombatManager.Instance.friendlyunits;
			} else {
				addstatuses = CombatManager.Instance.enemyunits;
			}
			
			for(int i=0;i<addstatuses.Count;i++) {
				soStrategyCharacter soStrategyCharacterTemp = addstatuses[i];
				// Dead units and units already under Distraction are skipped, so the penalty never
				// stacks on one unit.
				if(soStrategyCharacterTemp.isAlive()&&soStrategyCharacterTemp.GetStatusEffects("Distraction").Count <= 0) {
					// Melee uses weapon damage plus equipMelee plus meleeAccuracy, and ranged uses
					// weapon damage plus equipRanged, each times 0.2 and rounded. Example:
					// 10+3+2=15 gives 3, and 8+4=12 gives 2.4, which rounds to 2.
					int meleereduction = Mathf.RoundToInt((soStrategyCharacterTemp.MeleeWeapon.damage+soStrategyCharacterTemp.equipMelee+soStrategyCharacterTemp.meleeAccuracy)*0.2f);
					int rangedreduction = Mathf.RoundToInt((soStrategyCharacterTemp.RangedWeapon.damage+soStrategyCharacterTemp.equipRanged)*0.2f);
					// Both reductions are stored in the effect with the same values that are taken
					// from the temporary damage stats below.
					soStrategyCharacterTemp.AddStatusEffect(new CombatStatusEffect("Distraction", 2,this,meleereduction,rangedreduction));
					soStrategyCharacterTemp.GetComponentInChildren<CombatFocusDisplay>().Render = true;
					soStrategyCharacterTemp.temporaryMeleeDamage -= meleereduction;
					soStrategyCharacterTemp.temporaryRangedDamage -= rangedreduction;
				}
			}		
			currentanimation = "Distraction"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			PlayerMessage.Instance.ShowMessage(characterName+_languageHandler.ShowTranslation(" uses Distraction", LanguagesSupported.en,false));
			PlayAbilitySound(currentphase);
			List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
			tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
			tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);
			networkView.RPC ("DistractionClient", RPCMode.Others, tempgetallcharacters.IndexOf(this));
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.Distraction();
		}
	}
	/// <summary>
	/// CoordinateAttack marks each living unit on the chosen side that does not yet have the
	/// status, for one turn. It changes no stats here.
	/// </summary>
	public override void CoordinateAttack() {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Coordinate Attack";
			phasestarttime = Time.time;	
			List<soStrategyCharacter> addstatuses = new List<soStrategyCharacter>();
			
			// These are the reverse of Distraction's lists: an NPC caster marks enemyunits, and
			// any other caster marks friendlyunits.
			if(isNPC) {
				addstatuses = CombatManager.Instance.enemyunits;
			} else {
				addstatuses = CombatManager.Instance.friendlyunits;
			}
			
			for(int i=0;i<addstatuses.Count;i++) {
				soStrategyCharacter soStrategyCharacterTemp = addstatuses[i];
				if(soStrategyCharacterTemp.isAlive()&&soStrategyCharacterTemp.GetStatusEffects("Coordinate Attack").Count <= 0) {
					soStrategyCharacterTemp.AddStatusEffect(new CombatStatusEffect("Coordinate Attack", 1,this,0));
					soStrategyCharacterTemp.GetComponentInChildren<CombatFocusDisplay>().Render = true;
				}
			}

			// This uses the Debuff animation even though the status goes on the caster's chosen
			// side.
			currentanimation = "Debuff"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			PlayerMessage.Instance.ShowMessage(characterName+_languageHandler.ShowTranslation(" uses Coordinate Attack.", LanguagesSupported.en,false));
			PlayAbilitySound(currentphase);
			List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
			tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
			tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);
			networkView.RPC ("CoordinateAttackClient", RPCMode.Others, tempgetallcharacters.IndexOf(this));
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.CoordinateAttack();
		}
	}
	/// <summary>
	/// Terrify follows the same server path as Taunt. It marks the target and sends both indices,
	/// but applies no status or stat change in this method.
	/// </summary>
	public override void Terrify(soStrategyCharacter target) {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Terrify";
			phasestarttime = Time.time;
			soStrategyCharacterMulti t = (soStrategyCharacterMulti)target;
			target.GetComponentInChildren<CombatFocusDisplay>().Render = true;

			currentanimation = "Terrify"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			PlayerMessage.Instance.ShowMessage(characterName+_languageHandler.ShowTranslation(" uses Terrify on ", LanguagesSupported.en,false)+target.characterName+".");
			PlayAbilitySound(currentphase);
			List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
			tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
			tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);
			networkView.RPC ("TerrifyClient", RPCMode.Others, tempgetallcharacters.IndexOf(this),tempgetallcharacters.IndexOf(t));
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.Terrify(target);
		}
	}
	/// <summary>
	/// Curse lowers the target's defence and ranged accuracy for six turns, but only if the target
	/// is not already cursed. The animation, message and RPC still happen when it is.
	/// </summary>
	public override void Curse(soStrategyCharacter target) {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Curse";
			phasestarttime = Time.time;
			target.GetComponentInChildren<CombatFocusDisplay>().Render = true;	
			soStrategyCharacterMulti t = (soStrategyCharacterMulti)target;
			if(target.GetStatusEffects("Curse").Count <= 0) {
				// The defence penalty is the rounded typeDefence plus rankdefence, capped at 10.
				// The ranged penalty is a fifth of typeRangedAccuracy. Example: 8+4=12 is capped
				// to 10, and 17×0.2=3.4 rounds to 3.
				int curse = Mathf.RoundToInt(target.typeDefence+target.rankdefence);
				int defensecurse = Mathf.Min(curse,10);
				int rangedcurse = Mathf.RoundToInt(target.typeRangedAccuracy*0.2f);
				// The ranged value comes before the defence value in the effect. This order
				// matches the two penalties taken from the temporary stats below.
				target.AddStatusEffect(new CombatStatusEffect("Curse",6,this,rangedcurse,defensecurse));
				target.temporaryRangedAccuracy -= rangedcurse;
				target.temporaryDefence -= defensecurse;
			}
			target.GetComponentInChildren<CombatFocusDisplay>().Render = true;

			currentanimation = "Debuff"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			PlayerMessage.Instance.ShowMessage(characterName+_languageHandler.ShowTranslation(" uses Curse on ", LanguagesSupported.en,false)+target.characterName+".");
			PlayAbilitySound(currentphase);
			List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
			tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
			tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);
			networkView.RPC ("CurseClient", RPCMode.Others, tempgetallcharacters.IndexOf(this),tempgetallcharacters.IndexOf(t));
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.Curse(target);
		}
	}
	/// <summary>
	/// Revive brings back one dead character from the tile who is on the caster's side. It heals
	/// them and starts the incapacitation-end animation on them through Reviving. The main argument
	/// is not read on the server path.
	/// </summary>
	public override void Revive(CombatTileBehaviour ctb, bool main) {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Revive";
			GetComponentInChildren<CombatFocusDisplay>().Render = true;
			phasestarttime = Time.time;
			PlayAbilitySound("Revive");

			List<soStrategyCharacter> deadcharacters = ctb.deadcharacters;
			soStrategyCharacter target = null;
			// The first dead character whose isNPC matches the caster's is chosen, taken off the
			// deadcharacters list obtained from the tile, set as the tile's current visitor, and
			// given its collider back. The break stops after that one character.
			for(int i=0;i<deadcharacters.Count;i++) {
				if(deadcharacters[i].isNPC == isNPC) {
					target = deadcharacters[i];
					deadcharacters.RemoveAt(i);
					ctb.currentVisitorCharacter = target;	
					target.collider.enabled = true;
					break;
				}
			}
			// The steps below all use target, so they need a match to have been found in the loop.
			soStrategyCharacterMulti t = (soStrategyCharacterMulti)target;
			SubscribeTarget(target);

			// The healing amount is worked out once here and copied to the target. The RPC then
			// sends that value, so peers receive the server's number.
			amounttoinflict = CalculcateHealing("Revive", target, 0);
			target.AmountToInflict = amounttoinflict;
			
			currentanimation = "Revive"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);

			// Reviving reads this caster's Impacttiming to offset the revived character's timings,
			// so it is called after the caster's own GetTimings.
			target.Reviving(this);
			anim.CrossFade(currentanimation);
			PlayAbilitySound(currentphase);
			List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
			tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
			tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);
			networkView.RPC ("ReviveClient", RPCMode.Others, tempgetallcharacters.IndexOf(this),tempgetallcharacters.IndexOf(t),t.AmountToInflict);
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.Revive(ctb, main);
		}
	}
	/// <summary>
	/// This runs on the revived character, and target is the reviver. It only sets up the IncapEnd
	/// timings and sends no RPC, since Revive's RPC names both characters.
	/// </summary>
	public override void Reviving(soStrategyCharacter target) {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Revive";
			GetComponentInChildren<CombatFocusDisplay>().Render = true;
			phasestarttime = Time.time;
			SubscribeMain(target);
	

			currentanimation = "IncapEnd"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			// The timings are shifted to follow the reviver's impact. Example: an Impacttiming of
			// 0.8, with animationtiming 0.5 and endtiming 1.2, gives animationtiming 1.3 and
			// endtiming 2.5. The second line must use the already shifted animationtiming.
			animationtiming = target.Impacttiming+animationtiming;
			endtiming = animationtiming+endtiming;
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.Reviving(target);
		}
	}
	/// <summary>
	/// Restore heals the target with the Heal animation. It shows no player message, and it sends
	/// the server's healing amount in the RPC.
	/// </summary>
	public override void Restore(soStrategyCharacter target) {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Restore";
			GetComponentInChildren<CombatFocusDisplay>().Render = true;
			target.GetComponentInChildren<CombatFocusDisplay>().Render = true;
			soStrategyCharacterMulti t = (soStrategyCharacterMulti)target;
			phasestarttime = Time.time;
			PlayAbilitySound(currentphase);
			// The target is subscribed as a reference, as in Logistics.
			SubscribeReference(target);
			
			amounttoinflict = CalculcateHealing("Restore", target, 0);
			target.AmountToInflict = amounttoinflict;
			
			currentanimation = "Heal"+AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			
			List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
			tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
			tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);
			networkView.RPC ("RestoreClient", RPCMode.Others, tempgetallcharacters.IndexOf(this),tempgetallcharacters.IndexOf(t),t.AmountToInflict);
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.Restore(target);
		}
	}
	/// <summary>
	/// With main true, the caster computes the healing and then calls Cure on the target with main
	/// false. That call sets up the target's reaction animation and timings. The RPC goes out only
	/// from the main path.
	/// </summary>
	public override void Cure(soStrategyCharacter target, bool main) {
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer) {
			currentphase = "Cure";
			GetComponentInChildren<CombatFocusDisplay>().Render = true;
			phasestarttime = Time.time;
			soStrategyCharacterMulti t = (soStrategyCharacterMulti)target;
			
			if(main) {
				SubscribeTarget(target);
				amounttoinflict = CalculcateHealing("Cure", target, 0);
				target.AmountToInflict = amounttoinflict;
				
				currentanimation = "Heal"+AnimationSuffix();
				TimingLibrary.Instance.GetTimings(currentanimation, this);
				anim.CrossFade(currentanimation);
				PlayAbilitySound(currentphase);
				// This must come before the RPC, because the RPC sends t.currentanimation. That
				// value is set by the target's main-false branch.
				target.Cure(this, false);
				List<soStrategyCharacter> tempgetallcharacters = new List<soStrategyCharacter>();
				tempgetallcharacters.AddRange(CombatManager.Instance.enemyunits);
				tempgetallcharacters.AddRange(CombatManager.Instance.friendlyunits);
				networkView.RPC ("CureClient", RPCMode.Others, tempgetallcharacters.IndexOf(this),tempgetallcharacters.IndexOf(t),t.AmountToInflict,t.currentanimation);
			} else {
				SubscribeMain(target);
				// This checks the cured character's own Stun status. A stunned character plays
				// StunnedEnd, and any other plays Idle.
				if(GetStatusEffects("Stun").Count > 0) {
					currentanimation = "StunnedEnd"+AnimationSuffix();
				} else {
					currentanimation = "Idle"+AnimationSuffix();
				}
				TimingLibrary.Instance.GetTimings(currentanimation, this);
				// As in Reviving, the cured character's timings are pushed back by the caster's
				// Impacttiming. endtiming is then added on top of the shifted animationtiming.
				animationtiming = target.Impacttiming+animationtiming;
				endtiming = animationtiming+endtiming;
			}
		} else if (CombatLoader.combatMode == CombatMode.Networking && Network.isClient) {
			return;
		} else {
			base.Cure(target, main);
		}
	}
}
