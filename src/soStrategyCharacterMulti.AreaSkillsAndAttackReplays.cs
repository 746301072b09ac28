/*
 * Plays area skills (Hailstorm, Rally, Smoke Bomb) and replays attacks for networked combat, and
 * falls back to the base character logic when the game is not networked. On the server, each skill
 * override rolls its results and applies them locally. It then sends the outcome to the other
 * peers by RPC, as plain ints and space-separated strings. Units are identified by their position
 * in a list built as enemyunits followed by friendlyunits, so both ends must hold the same units
 * in the same order. On clients, each [RPC] handler only wraps its arguments in an Action and
 * queues it on CombatStepManagerMulti. The matching ...ClientQ method runs later, rebuilds the
 * unit list, and sets phases, animations, timings and subscriptions from the received values
 * without rolling anything again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JsonFx;
using JsonFx.Json;

public partial class soStrategyCharacterMulti : soStrategyCharacter
{

	public override void Hailstorm(CombatTileBehaviour destination)
	{
		// The server is the only peer that rolls results. A networked client matches neither
		// branch and does nothing here; it waits for the HailstormClient RPC. Outside networking
		// mode, control falls to the base single-player Hailstorm.
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
		{
			currentphase = "Hailstorm";
			phasestarttime = Time.time;
			GetComponentInChildren<CombatFocusDisplay>().Render = true;
			// Only shortbows and hunting bows get the extra bow animation, which plays on the
			// first child of the CombatWeaponVisibility object.
			if (rangedWeapon.type == WeaponType.Shortbow || rangedWeapon.type == WeaponType.HuntingBow)
			{
				CombatWeaponVisibility bowVisibility = GetComponentInChildren<CombatWeaponVisibility>();
				if (bowVisibility != null && bowVisibility.transform.GetChild(0) != null)
				{
					bowVisibility.transform.GetChild(0).animation.Play("BowHailstorm");
				}
				else
				{
					Debug.LogError("Couldn't find bow to play animation on");
				}
			}
			currentanimation = "Hailstorm" + AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			float soundAttackOffset = TimingLibrary.Instance.GetSoundAttackOffset(currentphase, rangedWeapon, true);
			// The attack sound is scheduled by pulling it back from the impact time by the
			// weapon's sound offset, so it plays before the arrows land.
			soundTiming1 = impacttiming - soundAttackOffset;
			// The candidate area is the destination's neighbours with the destination appended
			// last. Normally there are six neighbours, giving seven tiles with the destination at
			// index 6.
			List<CombatTileBehaviour> allNeighbourTiles = CombatGridManager.instance.GetAllNeighbourTiles(destination);
			allNeighbourTiles.Add(destination);
			List<int> tileIndices = new List<int>();
			// The indices 0–6 form a pool that is drawn from without replacement, so no tile is
			// picked twice.
			for (int i = 0; i < 7; i++)
			{
				tileIndices.Add(i);
			}
			// Exactly five draws are made. An index past the end of the neighbour list (a grid
			// edge with fewer than six neighbours) or an unwalkable tile uses up a draw without
			// adding a target. This means fewer than five tiles can be hit.
			for (int j = 0; j < 5; j++)
			{
				int index = UnityEngine.Random.Range(0, tileIndices.Count);
				int tileIndex = tileIndices[index];
				tileIndices.RemoveAt(index);
				if (tileIndex <= allNeighbourTiles.Count - 1 && allNeighbourTiles[tileIndex].tile.Iswalkable)
				{
					targetDestination.Add(allNeighbourTiles[tileIndex]);
					GameProp currentVisitorCharacter = allNeighbourTiles[tileIndex].currentVisitorCharacter;
					// The caster is never hit by its own Hailstorm, even when standing on a chosen
					// tile. Units that are not alive are also skipped.
					if (currentVisitorCharacter != null && currentVisitorCharacter.GetComponent<soStrategyCharacter>() != this && currentVisitorCharacter.GetComponent<soStrategyCharacter>().isAlive())
					{
						soStrategyCharacter victim = currentVisitorCharacter.GetComponent<soStrategyCharacter>();
						SubscribeTarget(victim);
						victim.HittingTarget = true;
						// amounttoinflict is the caster's field, reused for each victim in turn.
						// Each victim's final figure is copied into its own AmountToInflict before
						// the next victim is rolled.
						amounttoinflict = victim.CalculateRangedDamage(rangedDamage, rangedAccuracy, this, false, "Hailstorm", 0);
						// The critical and shield-block multipliers stack in that order, and each
						// product is truncated to int. For example, 10 damage with a crit
						// multiplier of 1.5 gives 15. A block multiplier of 0.5 then gives 7.5,
						// truncated to 7.
						if (CriticalRoll(victim))
						{
							float damage = amounttoinflict;
							amounttoinflict = (int)(damage * GetCriticalDamageMultiplier());
							victim.isBeingCritted = true;
						}
						if (victim.ShieldBlockRoll())
						{
							float damage = amounttoinflict;
							amounttoinflict = (int)(damage * GetShieldBlockMultiplier());
							victim.isShieldBlocking = true;
						}
						victim.AmountToInflict = amounttoinflict;
						victim.Hailstormed(this);
					}
				}
			}
			// The caster's animation timing is set 0.4 seconds before impact.
			animationtiming = impacttiming - 0.4f;
			PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Hailstorm.", LanguagesSupported.en, false));
			List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();
			allUnits.AddRange(CombatManager.Instance.enemyunits);
			allUnits.AddRange(CombatManager.Instance.friendlyunits);
			// Target tiles are sent as their indices in alltiles, each followed by a space. For
			// example, tiles 12 and 40 become "12 40 ".
			string tileids = string.Empty;
			foreach (CombatTileBehaviour tile in targetDestination)
			{
				tileids = tileids + CombatGridManager.instance.alltiles.IndexOf(tile).ToString() + " ";
			}
			string subactorInfo1 = string.Empty;
			string subactorInfo2 = string.Empty;
			string subactorInfo3 = string.Empty;
			string subactorInfo4 = string.Empty;
			string subactorInfo5 = string.Empty;
			// Up to five subactors are encoded, one string per slot, as "unitIndex amount crit
			// True shieldBlock animation". The fourth field is always the literal True. Unused
			// slots stay empty strings.
			if (phasesubactors.Count > 0)
			{
				soStrategyCharacterMulti subactor = phasesubactors[0].GetComponent<soStrategyCharacterMulti>();
				subactorInfo1 = allUnits.IndexOf(subactor).ToString() + " " + subactor.AmountToInflict.ToString() + " " + subactor.isBeingCritted.ToString() + " True " + subactor.isShieldBlocking.ToString() + " " + subactor.currentanimation;
			}
			if (phasesubactors.Count > 1)
			{
				soStrategyCharacterMulti subactor = phasesubactors[1].GetComponent<soStrategyCharacterMulti>();
				subactorInfo2 = allUnits.IndexOf(subactor).ToString() + " " + subactor.AmountToInflict.ToString() + " " + subactor.isBeingCritted.ToString() + " True " + subactor.isShieldBlocking.ToString() + " " + subactor.currentanimation;
			}
			if (phasesubactors.Count > 2)
			{
				soStrategyCharacterMulti subactor = phasesubactors[2].GetComponent<soStrategyCharacterMulti>();
				subactorInfo3 = allUnits.IndexOf(subactor).ToString() + " " + subactor.AmountToInflict.ToString() + " " + subactor.isBeingCritted.ToString() + " True " + subactor.isShieldBlocking.ToString() + " " + subactor.currentanimation;
			}
			if (phasesubactors.Count > 3)
			{
				soStrategyCharacterMulti subactor = phasesubactors[3].GetComponent<soStrategyCharacterMulti>();
				subactorInfo4 = allUnits.IndexOf(subactor).ToString() + " " + subactor.AmountToInflict.ToString() + " " + subactor.isBeingCritted.ToString() + " True " + subactor.isShieldBlocking.ToString() + " " + subactor.currentanimation;
			}
			if (phasesubactors.Count > 4)
			{
				soStrategyCharacterMulti subactor = phasesubactors[4].GetComponent<soStrategyCharacterMulti>();
				subactorInfo5 = allUnits.IndexOf(subactor).ToString() + " " + subactor.AmountToInflict.ToString() + " " + subactor.isBeingCritted.ToString() + " True " + subactor.isShieldBlocking.ToString() + " " + subactor.currentanimation;
			}
			// The caster is sent as its index in the enemy-then-friendly list so the receiving
			// peer can resolve the same unit.
			base.networkView.RPC("HailstormClient", RPCMode.Others, allUnits.IndexOf(this), tileids, subactorInfo1, subactorInfo2, subactorInfo3, subactorInfo4, subactorInfo5);
		}
		else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
		{
			base.Hailstorm(destination);
		}
	}

	/// <summary>
	/// Runs on each Hailstorm victim on the server. It picks the reaction animation and lines its
	/// timings up after the caster's impact.
	/// </summary>
	public override void Hailstormed(soStrategyCharacter target)
	{
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
		{
			currentphase = "Hailstorm";
			phasestarttime = Time.time;
			SubscribeMain(target);
			// The priorities are: a hit at least equal to the current focus plays the
			// incapacitation start; a stunned unit plays its stunned hit; a shield block plays
			// Block; anything else plays the normal ranged hit.
			if (amounttoinflict >= focus)
			{
				currentanimation = "IncapBegin" + AnimationSuffix();
				Debug.Log("Assigning animation to be " + currentanimation);
			}
			else
			{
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
					currentanimation = "RangedHitTo" + AnimationSuffix();
				}
				Debug.Log("Assigning animation to be " + currentanimation);
			}
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			// The timings read back after GetTimings are treated as relative, so they are shifted
			// by the caster's impact time. For example, impact 1.2 plus animation 0.3 gives 1.5,
			// and an end of 0.8 then becomes 2.3.
			animationtiming = target.Impacttiming + animationtiming;
			endtiming = animationtiming + endtiming;
		}
		else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
		{
			base.Hailstormed(target);
		}
	}

	/// <summary>
	/// Starts the Rally skill with a buff animation. Only the caster is involved here; the ally
	/// movement is worked out in Rally.
	/// </summary>
	public override void RallyInitiate()
	{
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
		{
			currentphase = "Rally Initiate";
			phasestarttime = Time.time;
			currentanimation = "Buff" + AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			PlayAbilitySound(currentphase);
			PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Rally.", LanguagesSupported.en, false));
			List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();
			allUnits.AddRange(CombatManager.Instance.enemyunits);
			allUnits.AddRange(CombatManager.Instance.friendlyunits);
			// Only the caster's index is sent, because the client replay needs nothing else to
			// rebuild this phase.
			base.networkView.RPC("RallyInitiateClient", RPCMode.Others, allUnits.IndexOf(this));
		}
		else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
		{
			base.RallyInitiate();
		}
	}

	[RPC]
	void RallyInitiateClient(int targetIndexAttacker)
	{
		// The replay is queued rather than run at once, so it plays in order with the other
		// replayed combat steps.
		Action replayRallyInitiate = () => { RallyInitiateClientQ(targetIndexAttacker); };
		CombatStepManagerMulti.Instance.AddReplayToQueue(replayRallyInitiate);
	}

	/// <summary>
	/// Rebuilds the unit list in the same enemy-then-friendly order as the sender so
	/// targetIndexAttacker resolves to the same unit. It then repeats the server's Rally Initiate
	/// setup on that unit.
	/// </summary>
	public void RallyInitiateClientQ(int targetIndexAttacker)
	{
		List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();
		allUnits.AddRange(CombatManager.Instance.enemyunits);
		allUnits.AddRange(CombatManager.Instance.friendlyunits);
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)allUnits[targetIndexAttacker];
		attacker.currentphase = "Rally Initiate";
		attacker.phasestarttime = Time.time;
		attacker.currentanimation = "Buff" + attacker.AnimationSuffix();
		TimingLibrary.Instance.GetTimings(attacker.currentanimation, attacker);
		attacker.anim.CrossFade(attacker.currentanimation);
		attacker.PlayAbilitySound(attacker.currentphase);
		PlayerMessage.Instance.ShowMessage(attacker.characterName + _languageHandler.ShowTranslation(" uses Rally.", LanguagesSupported.en, false));
		ClientCheckCamera(attacker);
	}

	/// <summary>
	/// Moves allies one tile toward the caster. The work is done in two passes over a shared pair
	/// of sets: blockedTiles (treated as obstacles by GetPath) and freedTiles (treated as
	/// passable). Every tentative move frees the mover's tile and blocks its destination.
	/// </summary>
	public override void Rally()
	{
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
		{
			currentphase = "Rally";
			phasestarttime = Time.time;
			List<soStrategyCharacter> rallyUnits = new List<soStrategyCharacter>();
			List<CombatTileBehaviour> blockedTiles = new List<CombatTileBehaviour>();
			List<CombatTileBehaviour> freedTiles = new List<CombatTileBehaviour>();
			Dictionary<soStrategyCharacter, List<CombatTileBehaviour>> originalPaths = new Dictionary<soStrategyCharacter, List<CombatTileBehaviour>>();
			Dictionary<soStrategyCharacter, CombatTileBehaviour> rallyDestinations = new Dictionary<soStrategyCharacter, CombatTileBehaviour>();
			// An NPC caster rallies enemyunits and a player caster rallies friendlyunits. Allies
			// qualify only if they are alive, not stunned, and their tile has no NetVisitor.
			if (isNPC)
			{
				for (int i = 0; i < CombatManager.Instance.enemyunits.Count; i++)
				{
					soStrategyCharacter unit = CombatManager.Instance.enemyunits[i];
					if (unit != this && unit.isAlive() && unit.GetStatusEffects("Stun").Count <= 0 && unit.currentTile.NetVisitor == null)
					{
						rallyUnits.Add(unit);
					}
				}
			}
			else
			{
				for (int j = 0; j < CombatManager.Instance.friendlyunits.Count; j++)
				{
					soStrategyCharacter unit = CombatManager.Instance.friendlyunits[j];
					if (unit != this && unit.isAlive() && unit.GetStatusEffects("Stun").Count <= 0 && unit.currentTile.NetVisitor == null)
					{
						rallyUnits.Add(unit);
					}
				}
			}
			// The allies' tiles are briefly marked unoccupied. This lets the distance sort and the
			// original paths ignore allies standing in each other's way.
			foreach (soStrategyCharacter ally in rallyUnits)
			{
				ally.currentTile.tile.IsOccupied = false;
			}
			List<soStrategyCharacter> unitsByFreeDistance = CombatGridManager.instance.getSortedPathedDistanceList(this, rallyUnits, false);
			foreach (soStrategyCharacter ally in rallyUnits)
			{
				List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(ally.currentTile, currentTile);
				originalPaths.Add(ally, path);
			}
			// Occupancy is restored right after. Every ally tile starts in blockedTiles so later
			// path searches route around the allies.
			foreach (soStrategyCharacter ally in rallyUnits)
			{
				ally.currentTile.tile.IsOccupied = true;
				blockedTiles.Add(ally.currentTile);
			}
			// This second sort is made with the allies' tiles blocked, so its order can differ
			// from unitsByFreeDistance.
			List<soStrategyCharacter> sortedUnits = CombatGridManager.instance.getSortedPathedDistanceList(this, rallyUnits, false);
			foreach (soStrategyCharacter mover in sortedUnits)
			{
				// shortBefore and longBefore count allies whose path has three or four tiles,
				// meaning one or two tiles between them and the caster. Their sum is how many
				// allies a single step could bring closer.
				int shortBefore = 0;
				int longBefore = 0;
				foreach (soStrategyCharacter other in sortedUnits)
				{
					List<CombatTileBehaviour> path = CombatGridManager.instance.GetPath(other.currentTile, currentTile, blockedTiles, freedTiles);
					if (path.Count == 3)
					{
						shortBefore++;
					}
					if (path.Count == 4)
					{
						longBefore++;
					}
				}
				List<CombatTileBehaviour> directPath = CombatGridManager.instance.GetPath(mover.currentTile, currentTile, blockedTiles, freedTiles);
				// A two-tile path means the mover is already adjacent. Such a unit only shifts if
				// it can step onto a free tile next to both it and the caster without lowering the
				// other allies' access.
				if (directPath.Count == 2)
				{
					List<CombatTileBehaviour> commonTiles = CombatGridManager.instance.GetCommonTiles(mover.currentTile, currentTile);
					for (int l = 0; l < commonTiles.Count; l++)
					{
						if (!commonTiles[l].tile.IsOccupied && !blockedTiles.Contains(commonTiles[l]))
						{
							// This tentatively moves the mover onto the common tile. The counts
							// are then redone without the mover.
							freedTiles.Add(mover.currentTile);
							blockedTiles.Remove(mover.currentTile);
							blockedTiles.Add(commonTiles[l]);
							int shortAfter = 0;
							int longAfter = 0;
							foreach (soStrategyCharacter remaining in sortedUnits)
							{
								if (remaining != mover)
								{
									List<CombatTileBehaviour> remainingPath = CombatGridManager.instance.GetPath(remaining.currentTile, currentTile, blockedTiles, freedTiles);
									if (remainingPath.Count == 3)
									{
										shortAfter++;
									}
									if (remainingPath.Count == 4)
									{
										longAfter++;
									}
								}
							}
							Debug.Log("Before: " + shortBefore + " " + longBefore + ". After: " + shortAfter + " " + longAfter);
							int reachableBefore = shortBefore + longBefore;
							int reachableAfter = shortAfter + longAfter;
							// A shift is accepted if it keeps the total of reachable allies at
							// least as high, or if it raises the short-path count without lowering
							// it. For example, before 1 short and 2 long (total 3) and after 2
							// short and 0 long (total 2) is accepted because short paths rose.
							if (reachableAfter >= reachableBefore || (shortAfter >= shortBefore && (reachableAfter > reachableBefore || shortAfter > shortBefore)))
							{
								rallyDestinations.Add(mover, commonTiles[l]);
								// The first acceptable common tile wins, and the tentative move
								// stays in the sets.
								break;
							}
							// A rejected trial is undone, so the mover's tile is blocked again and
							// the common tile is released.
							freedTiles.Remove(mover.currentTile);
							blockedTiles.Add(mover.currentTile);
							blockedTiles.Remove(commonTiles[l]);
						}
					}
				}
			}
			// This is a consistency check: a tile should never be both blocked and freed. A
			// violation is only logged.
			for (int m = 0; m < blockedTiles.Count; m++)
			{
				if (freedTiles.Contains(blockedTiles[m]))
				{
					Debug.LogError("Tile both in banned and unbanned B");
				}
			}
			// The second pass goes in unitsByFreeDistance order. Each ally steps to the second
			// tile of its original unobstructed path if that tile is still free. Otherwise it
			// takes the second tile of a new path around the current obstacles. Allies with paths
			// of fewer than three tiles are already adjacent and stay put.
			foreach (soStrategyCharacter ally in unitsByFreeDistance)
			{
				for (int n = 0; n < blockedTiles.Count; n++)
				{
					if (freedTiles.Contains(blockedTiles[n]))
					{
						Debug.LogError("Tile both in banned and unbanned C");
					}
				}
				List<CombatTileBehaviour> originalPath = new List<CombatTileBehaviour>();
				// An ally that passed the selection always has an entry here, because
				// originalPaths holds every rallyUnits member.
				originalPaths.TryGetValue(ally, out originalPath);
				if (originalPath.Count > 2 && !blockedTiles.Contains(originalPath[1]))
				{
					rallyDestinations.Add(ally, originalPath[1]);
					freedTiles.Add(ally.currentTile);
					freedTiles.Remove(originalPath[1]);
					blockedTiles.Remove(ally.currentTile);
					blockedTiles.Add(originalPath[1]);
				}
				else
				{
					List<CombatTileBehaviour> freshPath = CombatGridManager.instance.GetPath(ally.currentTile, currentTile, blockedTiles, freedTiles);
					if (freshPath.Count >= 3)
					{
						rallyDestinations.Add(ally, freshPath[1]);
						freedTiles.Add(ally.currentTile);
						freedTiles.Remove(freshPath[1]);
						blockedTiles.Remove(ally.currentTile);
						blockedTiles.Add(freshPath[1]);
					}
				}
			}
			// The server starts each move right away. The same pairs are then encoded for the
			// clients.
			foreach (KeyValuePair<soStrategyCharacter, CombatTileBehaviour> entry in rallyDestinations)
			{
				SubscribeTarget(entry.Key);
				entry.Key.Rallied(entry.Value, this);
			}
			string target = string.Empty;
			string target2 = string.Empty;
			string target3 = string.Empty;
			string target4 = string.Empty;
			string target5 = string.Empty;
			// Each destination is encoded as "unitIndex tileIndex" in dictionary enumeration
			// order. Slots 0–3 fill target to target4, and the else branch writes target5 for slot
			// 4 and above.
			int slot = 0;
			List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();
			allUnits.AddRange(CombatManager.Instance.enemyunits);
			allUnits.AddRange(CombatManager.Instance.friendlyunits);
			foreach (KeyValuePair<soStrategyCharacter, CombatTileBehaviour> entry in rallyDestinations)
			{
				string info = allUnits.IndexOf(entry.Key.GetComponent<soStrategyCharacterMulti>()) + " " + CombatGridManager.instance.alltiles.IndexOf(entry.Value);
				if (slot == 0)
				{
					target = info;
				}
				else if (slot == 1)
				{
					target2 = info;
				}
				else if (slot == 2)
				{
					target3 = info;
				}
				else if (slot == 3)
				{
					target4 = info;
				}
				else
				{
					target5 = info;
				}
				slot++;
			}
			base.networkView.RPC("RallyClient", RPCMode.Others, allUnits.IndexOf(this), target, target2, target3, target4, target5);
		}
		else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
		{
			base.Rally();
		}
	}

	/// <summary>
	/// Each target is "unit tile" (indexes into the units and into alltiles), or empty.
	/// </summary>
	[RPC]
	void RallyClient(int targetIndexAttacker, string target, string target2, string target3, string target4, string target5)
	{
		Action replayRally = () => { RallyClientQ(targetIndexAttacker, target, target2, target3, target4, target5); };
		CombatStepManagerMulti.Instance.AddReplayToQueue(replayRally);
	}

	/// <summary>
	/// Replays the Rally moves without recomputing paths. Each non-empty target is split on its
	/// single space into a unit index and an alltiles index, matching the format built in Rally.
	/// </summary>
	public void RallyClientQ(int targetIndexAttacker, string target, string target2, string target3, string target4, string target5)
	{
		List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();
		allUnits.AddRange(CombatManager.Instance.enemyunits);
		allUnits.AddRange(CombatManager.Instance.friendlyunits);
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)allUnits[targetIndexAttacker];
		attacker.currentphase = "Rally";
		attacker.phasestarttime = Time.time;
		foreach (string info in new string[] { target, target2, target3, target4, target5 })
		{
			if (info == string.Empty)
			{
				continue;
			}
			string[] parts = info.Split(' ');
			soStrategyCharacterMulti rallied = (soStrategyCharacterMulti)allUnits[int.Parse(parts[0])];
			// The caster subscribes each rallied unit, and each rallied unit subscribes the caster
			// as its main. This mirrors what Rally and Rallied do on the server.
			attacker.SubscribeTarget(rallied);
			rallied.currentphase = "Rally Move";
			rallied.phasestarttime = Time.time;
			rallied.SubscribeMain(attacker);
			rallied.GetComponent<CombatCharacterMovement>().SetDestination(CombatGridManager.instance.alltiles[int.Parse(parts[1])], "Rally Move");
			rallied.currentanimation = "Move" + rallied.AnimationSuffix();
			rallied.anim.CrossFade(rallied.currentanimation);
		}
	}

	/// <summary>
	/// Called on each rallied ally on the server. It starts the ally walking to the chosen tile and
	/// subscribes it to the caster.
	/// </summary>
	public override void Rallied(CombatTileBehaviour destination, soStrategyCharacter target)
	{
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
		{
			currentphase = "Rally Move";
			phasestarttime = Time.time;
			SubscribeMain(target);
			GetComponent<CombatCharacterMovement>().SetDestination(destination, "Rally Move");
			currentanimation = "Move" + AnimationSuffix();
			anim.CrossFade(currentanimation);
		}
		else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
		{
			base.Rallied(destination, target);
		}
	}

	/// <summary>
	/// Places a Smoke Bomb on a single tile. The only data sent to clients is the caster index and
	/// the tile's index in alltiles.
	/// </summary>
	public override void SmokeBomb(CombatTileBehaviour destination)
	{
		if (CombatLoader.combatMode == CombatMode.Networking && Network.isServer)
		{
			currentphase = "Smoke Bomb";
			phasestarttime = Time.time;
			currentanimation = "Buff" + AnimationSuffix();
			TimingLibrary.Instance.GetTimings(currentanimation, this);
			anim.CrossFade(currentanimation);
			PlayerMessage.Instance.ShowMessage(characterName + _languageHandler.ShowTranslation(" uses Smoke Bomb.", LanguagesSupported.en, false));
			// The destination goes into targetDestination on both the server and the client
			// replay, so both peers keep the same target tile.
			targetDestination.Add(destination);
			int tileid = CombatGridManager.instance.alltiles.IndexOf(destination);
			List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();
			allUnits.AddRange(CombatManager.Instance.enemyunits);
			allUnits.AddRange(CombatManager.Instance.friendlyunits);
			base.networkView.RPC("SmokeBombClient", RPCMode.Others, allUnits.IndexOf(this), tileid);
		}
		else if (CombatLoader.combatMode != CombatMode.Networking || !Network.isClient)
		{
			base.SmokeBomb(destination);
		}
	}

	[RPC]
	void SmokeBombClient(int targetIndexAttacker, int tileid)
	{
		Action replaySmokeBomb = () => { SmokeBombClientQ(targetIndexAttacker, tileid); };
		CombatStepManagerMulti.Instance.AddReplayToQueue(replaySmokeBomb);
	}

	/// <summary>
	/// Resolves the caster and the tile from indices, then plays the same buff phase and message as
	/// the server.
	/// </summary>
	public void SmokeBombClientQ(int targetIndexAttacker, int tileid)
	{
		List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();
		allUnits.AddRange(CombatManager.Instance.enemyunits);
		allUnits.AddRange(CombatManager.Instance.friendlyunits);
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)allUnits[targetIndexAttacker];
		attacker.currentphase = "Smoke Bomb";
		attacker.phasestarttime = Time.time;
		attacker.currentanimation = "Buff" + attacker.AnimationSuffix();
		TimingLibrary.Instance.GetTimings(attacker.currentanimation, attacker);
		attacker.anim.CrossFade(attacker.currentanimation);
		PlayerMessage.Instance.ShowMessage(attacker.characterName + _languageHandler.ShowTranslation(" uses Smoke Bomb.", LanguagesSupported.en, false));
		attacker.targetDestination.Add(CombatGridManager.instance.alltiles[tileid]);
		ClientCheckCamera(attacker);
	}

	[RPC]
	private void MeleeAttackClient(int targetIndexAttacker, int targetIndexDefender, int damageDefender, bool wasCrittedDefender, bool wasFlankedDefender, bool isShieldBlockingDefender, string defenderAnimation)
	{
		Action action = delegate
		{
			MeleeAttackClientQ(targetIndexAttacker, targetIndexDefender, damageDefender, wasCrittedDefender, wasFlankedDefender, isShieldBlockingDefender, defenderAnimation);
		};
		CombatStepManagerMulti.Instance.AddReplayToQueue(action);
	}

	/// <summary>
	/// Replays a melee exchange from values the server already rolled. Damage, crit, flank, shield
	/// block and the defender's reaction animation are all applied as received rather than rolled
	/// again.
	/// </summary>
	public void MeleeAttackClientQ(int targetIndexAttacker, int targetIndexDefender, int damageDefender, bool wasCrittedDefender, bool wasFlankedDefender, bool isShieldBlockingDefender, string defenderAnimation)
	{
		List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();
		allUnits.AddRange(CombatManager.Instance.enemyunits);
		allUnits.AddRange(CombatManager.Instance.friendlyunits);
		soStrategyCharacter defenderUnit = allUnits[targetIndexDefender];
		soStrategyCharacter attackerUnit = allUnits[targetIndexAttacker];
		soStrategyCharacterMulti defender = (soStrategyCharacterMulti)defenderUnit;
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)attackerUnit;
		Debug.Log("Starting melee attack Client");
		attacker.currentphase = "Melee Attack";
		defender.currentphase = "Melee Attack";
		attacker.phasestarttime = Time.time;
		defender.phasestarttime = Time.time;
		attacker.currentanimation = "Attack" + attacker.AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, attacker);
		attacker.anim.CrossFade(currentanimation);
		float soundAttackOffset = TimingLibrary.Instance.GetSoundAttackOffset(attacker.currentphase, attacker.meleeWeapon, false);
		attacker.soundTiming1 = attacker.impacttiming - soundAttackOffset;
		defender.currentanimation = defenderAnimation;
		TimingLibrary.Instance.GetTimings(defender.currentanimation, defender);
		// The defender's timings are shifted by the attacker's impact time so the reaction starts
		// when the blow lands. For example, impact 0.9 plus 0.2 gives 0.9 + 0.2 = 1.1.
		defender.animationtiming = attacker.Impacttiming + defender.animationtiming;
		defender.endtiming = defender.animationtiming + defender.endtiming;
		defender.AmountToInflict = damageDefender;
		defender.isBeingCritted = wasCrittedDefender;
		defender.isBeingFlanked = wasFlankedDefender;
		defender.isShieldBlocking = isShieldBlockingDefender;
		attacker.SubscribeTarget(defender);
		defender.SubscribeMain(attacker);
		// An animation name starting with "Incap" is the only signal the client gets that the
		// defender was incapacitated, and it is recorded in clientCharacterWasIncapped.
		if (defender.currentanimation.StartsWith("Incap"))
		{
			defender.clientCharacterWasIncapped = true;
		}
		// The focus displays of both units are shown for the duration of the exchange.
		attacker.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		defender.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		ClientCheckCamera(attackerUnit);
	}

	[RPC]
	public void RangedAttackClient(int targetIndexAttacker, int targetIndexDefender, int damageDefender, bool wasCrittedDefender, bool hittingTargetDefender, bool isShieldBlockingDefender, string defenderAnimation)
	{
		Action action = delegate
		{
			RangedAttackClientQ(targetIndexAttacker, targetIndexDefender, damageDefender, wasCrittedDefender, hittingTargetDefender, isShieldBlockingDefender, defenderAnimation);
		};
		CombatStepManagerMulti.Instance.AddReplayToQueue(action);
	}

	/// <summary>
	/// Replays a ranged attack. It also delays the impact by an amount based on the distance
	/// between the two tiles' terrain centres, so the hit lines up with the projectile's travel.
	/// </summary>
	public void RangedAttackClientQ(int targetIndexAttacker, int targetIndexDefender, int damageDefender, bool wasCrittedDefender, bool hittingTargetDefender, bool isShieldBlockingDefender, string defenderAnimation)
	{
		List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();
		allUnits.AddRange(CombatManager.Instance.enemyunits);
		allUnits.AddRange(CombatManager.Instance.friendlyunits);
		soStrategyCharacter defenderUnit = allUnits[targetIndexDefender];
		soStrategyCharacter attackerUnit = allUnits[targetIndexAttacker];
		soStrategyCharacterMulti defender = (soStrategyCharacterMulti)defenderUnit;
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)attackerUnit;
		Debug.Log("Starting ranged attack Client");
		attacker.currentphase = "Ranged Attack";
		defender.currentphase = "Ranged Attack";
		attacker.phasestarttime = Time.time;
		defender.phasestarttime = Time.time;
		attacker.currentanimation = "Attack" + attacker.AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, attacker);
		attacker.anim.CrossFade(currentanimation);
		if (attacker.rangedWeapon.type == WeaponType.Shortbow || attacker.rangedWeapon.type == WeaponType.HuntingBow)
		{
			CombatWeaponVisibility bowVisibility = attacker.GetComponentInChildren<CombatWeaponVisibility>();
			if (bowVisibility != null && bowVisibility.transform.GetChild(0) != null)
			{
				bowVisibility.transform.GetChild(0).animation.Play("BowAttack");
			}
			else
			{
				Debug.LogError("Couldn't find bow to play animation on");
			}
		}
		float soundAttackOffset = TimingLibrary.Instance.GetSoundAttackOffset(attacker.currentphase, attacker.rangedWeapon, true);
		// The sound offset is applied before the travel delay is added, so the shot sound follows
		// the release and not the later impact.
		attacker.soundTiming1 = attacker.impacttiming - soundAttackOffset;
		attacker.impacttiming += TimingLibrary.Instance.GetRangedImpactDelay(attacker.currentphase, attacker.rangedWeapon, Vector3.Distance(attacker.currentTile.GetCenterTerrainPosition(), defender.currentTile.GetCenterTerrainPosition()));
		// If the travel delay pushes impact past the attacker's end time, it is pulled back by 0.1
		// seconds, and only once. For example, impact 1.05 with end 1.0 becomes 0.95, while impact
		// 1.3 would still end up past 1.0.
		if (attacker.impacttiming > attacker.endtiming)
		{
			Debug.LogError("Overlapping timings for " + currentphase);
			attacker.impacttiming -= 0.1f;
		}
		defender.currentanimation = defenderAnimation;
		TimingLibrary.Instance.GetTimings(defender.currentanimation, defender);
		// The defender's reaction is timed from the distance-adjusted impact, so a farther target
		// reacts later.
		defender.animationtiming = attacker.Impacttiming + defender.animationtiming;
		defender.endtiming = defender.animationtiming + defender.endtiming;
		defender.AmountToInflict = damageDefender;
		defender.isBeingCritted = wasCrittedDefender;
		defender.HittingTarget = hittingTargetDefender;
		defender.isShieldBlocking = isShieldBlockingDefender;
		attacker.SubscribeTarget(defender);
		defender.SubscribeMain(attacker);
		if (defender.currentanimation.StartsWith("Incap"))
		{
			defender.clientCharacterWasIncapped = true;
		}
		Debug.LogError("End timing for the two: " + attacker.endtiming + " and " + defender.endtiming);
		attacker.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		defender.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		ClientCheckCamera(attackerUnit);
	}

	[RPC]
	public void RebukeClient(int targetIndexAttacker, int targetIndexDefender, int damageDefender, bool wasCrittedDefender, bool isShieldBlockingDefender, string defenderAnimation, bool kickedBack)
	{
		Action action = delegate
		{
			RebukeClientQ(targetIndexAttacker, targetIndexDefender, damageDefender, wasCrittedDefender, isShieldBlockingDefender, defenderAnimation, kickedBack);
		};
		CombatStepManagerMulti.Instance.AddReplayToQueue(action);
	}

	/// <summary>
	/// Replays a Rebuke. kickedBack decides whether the defender enters the movement phase "Rebuke
	/// Move" or the plain "Rebuke" phase.
	/// </summary>
	public void RebukeClientQ(int targetIndexAttacker, int targetIndexDefender, int damageDefender, bool wasCrittedDefender, bool isShieldBlockingDefender, string defenderAnimation, bool kickedBack)
	{
		List<soStrategyCharacter> allUnits = new List<soStrategyCharacter>();
		allUnits.AddRange(CombatManager.Instance.enemyunits);
		allUnits.AddRange(CombatManager.Instance.friendlyunits);
		soStrategyCharacter defenderUnit = allUnits[targetIndexDefender];
		soStrategyCharacter attackerUnit = allUnits[targetIndexAttacker];
		soStrategyCharacterMulti defender = (soStrategyCharacterMulti)defenderUnit;
		soStrategyCharacterMulti attacker = (soStrategyCharacterMulti)attackerUnit;
		Debug.Log("Starting melee attack Client");
		attacker.currentphase = "Rebuke";
		if (kickedBack)
		{
			defender.currentphase = "Rebuke Move";
		}
		else
		{
			defender.currentphase = "Rebuke";
		}
		attacker.phasestarttime = Time.time;
		defender.phasestarttime = Time.time;
		attacker.currentanimation = "Rebuke" + attacker.AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, attacker);
		attacker.anim.CrossFade(currentanimation);
		float soundAttackOffset = TimingLibrary.Instance.GetSoundAttackOffset(attacker.currentphase, attacker.meleeWeapon, false);
		attacker.soundTiming1 = attacker.impacttiming - soundAttackOffset;
		defender.currentanimation = defenderAnimation;
		TimingLibrary.Instance.GetTimings(defender.currentanimation, defender);
		defender.animationtiming = attacker.Impacttiming + defender.animationtiming;
		defender.endtiming = defender.animationtiming + defender.endtiming;
		defender.AmountToInflict = damageDefender;
		defender.isBeingCritted = wasCrittedDefender;
		defender.isShieldBlocking = isShieldBlockingDefender;
		// The tile GetOppositeTile returns for the defender's tile relative to the attacker's tile
		// is added to targetDestination whether or not kickedBack is set.
		defender.targetDestination.Add(CombatGridManager.instance.GetOppositeTile(defender.currentTile, attacker.currentTile));
		attacker.SubscribeTarget(defender);
		defender.SubscribeMain(attacker);
		if (defender.currentanimation.StartsWith("Incap"))
		{
			defender.clientCharacterWasIncapped = true;
		}
		attacker.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		defender.GetComponentInChildren<CombatFocusDisplay>().Render = true;
		ClientCheckCamera(attackerUnit);
	}

	[RPC]
	public void SwapWeaponClient()
	{
		Action action = delegate
		{
			SwapWeaponClientQ();
		};
		CombatStepManagerMulti.Instance.AddReplayToQueue(action);
	}

	/// <summary>
	/// Runs on the unit that received the RPC rather than on one resolved by index. ClearPhaseInfo
	/// runs first so the swap phase starts from reset phase data.
	/// </summary>
	public void SwapWeaponClientQ()
	{
		ClearPhaseInfo();
		currentphase = "Swap Weapon";
		phasestarttime = Time.time;
		currentanimation = "SwapWeapon" + AnimationSuffix();
		TimingLibrary.Instance.GetTimings(currentanimation, this);
		ClientCheckCamera(this);
	}

	[RPC]
	public void AimedshotClient(int targetIndexAttacker, int targetIndexDefender, int damageDefender, bool wasCrittedDefender, bool hittingTargetDefender, bool isShieldBlockingDefender, string defenderAnimation)
	{
		// Like the other attack handlers, this one only queues the replay. AimedshotClientQ runs
		// once CombatStepManagerMulti reaches it.
		Action action = delegate
		{
			AimedshotClientQ(targetIndexAttacker, targetIndexDefender, damageDefender, wasCrittedDefender, hittingTargetDefender, isShieldBlockingDefender, defenderAnimation);
		};
		CombatStepManagerMulti.Instance.AddReplayToQueue(action);
	}
}
