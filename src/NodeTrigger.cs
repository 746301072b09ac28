/*
 * Applies the effect named by an event-node trigger string to the game state, mostly the
 * PlayerInfo singleton, the scene's EventManager and scene objects found by tag or by type.
 * ActivateTrigger first compares the whole string with fixed keywords, then splits it on spaces
 * and compares the first word with commands that take arguments, such as a follower name, a
 * 1-based index or a tag. Get-style commands append followers to EventManager.SelectedFollowers
 * and set LastFollowerChosen, and later triggers read those two members back by index or as a
 * default, so a selecting trigger must run before any trigger that refers to its selection.
 * Several failed lookups are reported with Debug.LogError naming the current event title rather
 * than stopping the method. SplitCamelCase is a separate helper that inserts spaces at case and
 * letter boundaries.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Holds no game state of its own apart from the cached language handler, so one instance can
/// process any number of trigger strings in turn.
/// </summary>
public class NodeTrigger
{
	/// <summary>
	/// Filled lazily on the first ActivateTrigger call and reused afterwards; only message-showing
	/// branches read it.
	/// </summary>
	private LanguageHandler _languageHandler;
	
	public NodeTrigger()
	{
	}

	/// <summary>
	/// Interprets one trigger string and applies its effect immediately. Returns true only for the
	/// bare keyword RemoveEvent; every other input, recognised or not, falls through to the final
	/// return false. An unrecognised keyword produces no log and no effect.
	/// </summary>
	public bool ActivateTrigger(string nodeDescription)
	{
		// On the first call an active object named OptionsMenu carrying a LanguageHandler must
		// exist; GameObject.Find returns null otherwise, and the GetComponent call on that null
		// would throw.
		if (_languageHandler == null)
		{
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}

		PlayerInfo playerInfo = PlayerInfo.instance;
		// Looked up on every call. Many branches below use eventManager without a null check, so
		// an EventManager must be active in the loaded scene whenever those triggers run.
		EventManager eventManager = (EventManager)Object.FindObjectOfType(typeof(EventManager));
		ItemsNHshoesGenerator generator = ItemsNHshoesGenerator.instance;
		
		// Returns before the split below, so "RemoveEvent" with no tag ends here with true, while
		// "RemoveEvent <tag>" continues to the tag-based branch further down and returns false.
		if (nodeDescription == "RemoveEvent") { return true; }
		// Only sets the generator's flag; whatever reads endIntro acts on it later.
		if (nodeDescription == "EndIntro") { generator.endIntro = true; }
		if (nodeDescription == "EndGame") { }
		// Only followers in the Normal state are killed. Followers already in another state are
		// left alone.
		if (nodeDescription == "GameOver")
		{
			foreach (Follower follower in playerInfo.followerList)
			{
				if (follower.followerState == FollowerState.Normal)
				{
					playerInfo.KillFollower(follower);
				}
			}
		}
		if (nodeDescription == "ResetSelectedFollowers")
		{
			playerInfo.ResetSelectedFollowers();
		}
		// TinkeringDisable and TinkeringEnable set the same CampingSystemGUI flag to opposite
		// values; only enabling shows a message.
		if (nodeDescription == "TinkeringDisable")
		{
			CampingSystemGUI.Instance.IsTinkeringDisabled = true;
		}
		if (nodeDescription == "TinkeringEnable")
		{
			CampingSystemGUI.Instance.IsTinkeringDisabled = false;
			// The English source text is passed with LanguagesSupported.en to the language
			// handler, which returns the text shown to the player.
			PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation("The Tinker tab in the Camp Management window has been unlocked", LanguagesSupported.en, false));
		}
		// FreeCamp, FreeMoves and DoubleMoves each make a single delegating call to PlayerInfo
		// with no arguments.
		if (nodeDescription == "FreeCamp")
		{
			playerInfo.FreeCamp();
		}
		if (nodeDescription == "FreeMoves")
		{
			playerInfo.FreeMoves();
		}
		if (nodeDescription == "DoubleMoves")
		{
			playerInfo.DoubleMoves();
		}
		if (nodeDescription == "PortcullisUnlock")
		{
			// FindObjectsOfType returns every active loaded Portcullis, so all of them change
			// together; PortcullisUnlock passes true and PortcullisLock passes false to
			// ToggleLock.
			Object[] objArray = Object.FindObjectsOfType(typeof(Portcullis));
			foreach (Object obj in objArray)
			{
				Portcullis port = (Portcullis)obj;
				port.ToggleLock(true);
			}
		}
		if (nodeDescription == "PortcullisLock")
		{
			Object[] objArray = Object.FindObjectsOfType(typeof(Portcullis));
			foreach (Object obj in objArray)
			{
				Portcullis port = (Portcullis)obj;
				port.ToggleLock(false);
			}
		}
		if (nodeDescription == "ElDoradoGateOpen")
        {
            // FindGameObjectWithTag returns one active object tagged ElDoradoGate, or null when
            // there is none, in which case the GetComponent call throws; the tagged gate must be
            // present when this trigger fires.
            ElDoradoGate gate = GameObject.FindGameObjectWithTag("ElDoradoGate").GetComponent<ElDoradoGate>();
            gate.OpenSesame(false);
        }
		if (nodeDescription == "TavernMoraleBoost")
        {
        	foreach (Follower follower in playerInfo.followerList)
            {
				// Morale rises by one only for followers below 2, so this trigger never lifts
				// anyone past 2: a follower at 1 goes to 2, one at 2 or above is unchanged, one at
				// -1 goes to 0.
				if (follower.followerMorale < 2)
				{
					follower.followerMorale++;
				}
			}
        }
		if (nodeDescription == "ReduceMoves")
        {
            // Taking the larger of half and ten-less means the player loses half their moves but
            // never more than 10. With 30 moves: max(15, 20) = 20, a loss of 10. With 12: max(6,
            // 2) = 6. With 7: integer division gives 3 and 7 - 10 gives -3, so 3 remains.
            int halfMoves = Mathf.Max(playerInfo.movesLeft/2, playerInfo.movesLeft - 10);
            playerInfo.movesLeft = halfMoves;
        }
        if (nodeDescription == "HalveMoves")
        {
        	// Integer division truncates, so 7 moves become 3 and 1 move becomes 0.
        	int halfMoves = playerInfo.movesLeft/2;
            playerInfo.movesLeft = halfMoves;
        }
		if (nodeDescription == "EmptyMoves")
		{
			// The count is zeroed before the redraw call, so the redraw sees movesLeft as 0.
			playerInfo.movesLeft = 0;
			ItemsNHshoesGenerator.instance.ReDrawLastPathNavMeshPoints();
		}
		if (nodeDescription == "FreeFood")
        {
            playerInfo.FreeFood();
        }
		if (nodeDescription == "Treatment")
		{
			// Only raises a flag on the EventManager; nothing here reads it.
			eventManager.TreatmentOn = true;
		}
		if (nodeDescription == "DeleteEquipment")
        {
            foreach (Follower follower in playerInfo.followerList)
            {
				// Clears the three equipment values on every follower in the list whatever their
				// state. The inventory and equipped item lists in PlayerInfo are not touched here.
				follower.EquipmentArmour = 0;
				follower.EquipmentMelee = 0;
				follower.EquipmentRanged = 0;
            }
        }
        if (nodeDescription == "DemoOver")
		{
			// Hands control to the EventManager's demo movie scene switch; nothing else in this
			// call depends on it.
			eventManager.SwitchToMovieSceneDemo();
		}
        if (nodeDescription == "HealEveryone")
        {
            playerInfo.HealEveryone();
        }
        if (nodeDescription == "PearlFishersGift")
        {
            // Counts every entry in followerList regardless of state, at 50 each: six followers
            // yield 300 valuables.
            playerInfo.UpdateValuables(playerInfo.followerList.Count*50);
        }
        if (nodeDescription == "CurseOfQuetzalcoatl")
        {
            // Passes fixed arguments to PlayerInfo, which applies them to the whole party.
            playerInfo.InjureEverybody(1, 2, "Diseased");
        }
        if (nodeDescription == "BlessingOfQuetzalcoatl")
        {
            // Valuables are only read to pick a tier, never spent. The tiers are 4000 or more for
            // +3, 2500 to 3999 for +2, 1000 to 2499 for +1 and below 1000 for nothing; 3000
            // valuables therefore give +2 tactics.
            int tempvaluables = playerInfo.resourceValuables;
            int extratactics = 0;
            if (tempvaluables >= 4000)
            {
                extratactics = 3;
            }
            else if (tempvaluables >= 2500)
            {
                extratactics = 2;
            }
            else if (tempvaluables >= 1000)
            {
                extratactics = 1;
            }
            playerInfo.skillTactics += extratactics;
            // Healing happens on every BlessingOfQuetzalcoatl trigger, including when no tactics
            // bonus was earned.
            playerInfo.HealEveryone();
        }
        // Picks one random woman and one random man from eligible followers and adds them to
        // SelectedFollowers, woman first. Eligible means Normal state, uninjured, not already
        // selected, and Spanish. Followers named Esteban or Isabela are skipped, as are Rivalrous
        // followers.
        if (nodeDescription == "GetLovers")
        {
			// Both candidate lists are built fresh on each call, so earlier GetLovers calls leave
			// no trace except the followers they already added to SelectedFollowers.
			List<Follower> listMales = new List<Follower>();
            List<Follower> listFemales = new List<Follower>();

            foreach (Follower follower in playerInfo.followerList)
            {
                if (follower.followerState == FollowerState.Normal
                    && follower.injuryLevel == 0
                    && !eventManager.SelectedFollowers.Contains(follower)
                    && follower.followerEthnicity == Ethnicity.Spanish)
                {
                    if (follower.followerGivenName == "Esteban" || follower.followerGivenName == "Isabela")
                    {
                        continue;
                    }
                    if (follower.followerTraits.Contains(FollowerTraits.Rivalrous))
                    {
                        continue;
                    }

                    // Any gender value other than Male goes into the female list.
                    if (follower.followerGender == FollowerGender.Male)
                    {
                        listMales.Add(follower);
                    }
                    else
                    {
                        listFemales.Add(follower);
                    }
                }
            }
            // Random.Range with ints excludes the upper bound, so this picks a valid index when
            // the list has entries. If either list is empty, no one is added.
            if (listFemales.Count > 0 && listMales.Count > 0)
            {
                eventManager.SelectedFollowers.Add(listFemales[Random.Range(0, listFemales.Count)]);
                eventManager.SelectedFollowers.Add(listMales[Random.Range(0, listMales.Count)]);
            }
        }
		
		// Split on single spaces gives one-word arguments only, so names and tags with spaces
		// cannot be passed, and a description with no space yields one part, so branches that read
		// part 1 need an argument. Apart from RemoveEvent, which has returned, no whole-string
		// keyword above equals a first word tested below, and those first words are all distinct,
		// so each description acts through at most one branch. A null description passes every
		// equality test above but fails at this Split.
		string[] nodeDescriptionParts = nodeDescription.Split(' ');
		
        if (nodeDescriptionParts[0] == "RemoveEvent") //To remove event from world
        {
			// Tags are compared lowercased, so "RemoveEvent shrine" and "RemoveEvent Shrine" find
			// the same event; only the first matching world event is affected because of the
			// break.
			foreach (EventInfo eventInfo in GamePlay.instance.WorldEvents)
			{
				if (eventInfo.eventTag.ToLower() == nodeDescriptionParts[1].ToLower())
				{					
					// An attached DynamicObject is told to disappear before the event is marked
					// inactive; events without one are only deactivated.
					if (eventInfo.gameObject.GetComponent<DynamicObject>() != null)
					{
						eventInfo.gameObject.GetComponent<DynamicObject>().Disappear();
					}
					eventInfo.active = false;
					break;
				}
			}
		}
		if (nodeDescriptionParts[0] == "XP")
        {
            int experiencePoints;
            // TryParse accepts a leading sign, so "XP -50" passes -50 to UpdateExperience; "XP
            // ten" only logs an error.
            if (int.TryParse(nodeDescriptionParts[1], out experiencePoints))
            {
				playerInfo.UpdateExperience(experiencePoints);
            }
            else
            {
                Debug.LogError("Trigger syntax in "+eventManager.Title+" unrecognised, revise XML.");
            }
		}
		if (nodeDescriptionParts[0] == "GiveItem")
        {
            bool itemFound = false;
            // Walks every InventoryItemType value and matches its name case-insensitively against
            // part 1, so "GiveItem <type> 3" gives three of that item.
            foreach (InventoryItemType item in System.Enum.GetValues(typeof(InventoryItemType)))
            {
                if (item.ToString().ToLower() == nodeDescriptionParts[1].ToLower())
                {
                    // The count is used only when there are exactly three parts; with four or more
                    // the single-item overload runs. int.Parse throws a FormatException on a
                    // non-numeric count.
                    if (nodeDescriptionParts.Length == 3)
                    {
                        playerInfo.GiveItem(new InventoryItem(item), int.Parse(nodeDescriptionParts[2]));
                    }
                    else
                    {
                        playerInfo.GiveItem(new InventoryItem(item));
                    }
                    itemFound = true;
                    break;
                }
            }
            if (!itemFound)
            {
                Debug.LogError("GiveItem Trigger in " + eventManager.Title + ": unrecognised item type \"" + nodeDescriptionParts[1] + "\", revise XML.");
            }
        }
		if (nodeDescriptionParts[0] == "RemoveItem")
        {
            bool itemFound = false;
            InventoryItemStack removeMe = null;
            // Only the first inventory stack whose type name matches is reduced. A count larger
            // than the stack drives stackSize to zero or below, and the surplus is not taken from
            // other stacks: a stack of 3 hit by a count of 5 ends at -2 and is removed.
            foreach (InventoryItemStack invItemStack in playerInfo.itemsInventoryList)
            {
                if (invItemStack.Item.type.ToString().ToLower() == nodeDescriptionParts[1].ToLower())
                {
                    if (nodeDescriptionParts.Length == 3)
                    {
                        invItemStack.stackSize -= int.Parse(nodeDescriptionParts[2]);
                    }
                    else
                    {
                        invItemStack.stackSize --;
                    }
                    if (invItemStack.stackSize <= 0)
                    {
                        // The emptied stack is only remembered here and removed after the loop, so
                        // the list is not changed while foreach is enumerating it.
                        removeMe = invItemStack;
                    }
                    itemFound = true;
                    break;
                }
            }
            if (itemFound)
            {
                if(removeMe != null)
                {
                    playerInfo.itemsInventoryList.Remove(removeMe);
                }
            }
            else
            {
                // Equipped items are searched only when no inventory stack matched, using the same
                // reduce-then-remove rule.
                foreach (InventoryItemStack invItemStack in playerInfo.itemsEquippedList)
                {
                    if (invItemStack.Item.type.ToString().ToLower() == nodeDescriptionParts[1].ToLower())
                    {
                        if (nodeDescriptionParts.Length == 3)
                        {
                            invItemStack.stackSize -= int.Parse(nodeDescriptionParts[2]);
                        }
                        else
                        {
                            invItemStack.stackSize --;
                        }
                        if (invItemStack.stackSize <= 0)
                        {
                            removeMe = invItemStack;
                        }
                        itemFound = true;
                        break;
                    }
                }
                if (removeMe != null) 
                {
                    playerInfo.itemsEquippedList.Remove(removeMe);
                }
            }
            if (!itemFound)
            {
                Debug.LogError("GiveItem Trigger in " + eventManager.Title + ": unrecognised item type \"" + nodeDescriptionParts[1] + "\", revise XML.");
            }
        }
		if (nodeDescriptionParts[0] == "GiveRecipe")
        {
            bool itemFound = false;
            // Same case-insensitive enum-name match as GiveItem, over CraftableItemType, granting
            // the recipe once per trigger.
            foreach (CraftableItemType item in System.Enum.GetValues(typeof(CraftableItemType)))
            {
                if (item.ToString().ToLower() == nodeDescriptionParts[1].ToLower())
                {
                    playerInfo.GiveRecipe(item);
                    itemFound = true;
                    break;
                }
            }
            if (!itemFound)
            {
                Debug.LogError("GiveRecipe Trigger in " + eventManager.Title + ": unrecognised item type \"" + nodeDescriptionParts[1] + "\", revise XML.");
            }
        }
		if (nodeDescriptionParts[0] == "ObjectsAppear") //To appear DynamicObjects
        {
            // Every object tagged Dynamic whose name equals part 1 exactly, case included, is
            // shown, not just the first; each matching object must carry a DynamicObject.
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Dynamic");
            foreach (GameObject go in gos)
            {
                if (go.name == nodeDescriptionParts[1]) go.GetComponent<DynamicObject>().Appear();
            }
        }        
		// ObjectsDestroy is handled identically to ObjectsDisappear: it calls Disappear, and
		// nothing here destroys the objects.
		if (nodeDescriptionParts[0] == "ObjectsDisappear" || nodeDescriptionParts[0] == "ObjectsDestroy") //To disappear DynamicObjects
        {
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Dynamic");
            foreach (GameObject go in gos)
            {
                if (go.name == nodeDescriptionParts[1]) go.GetComponent<DynamicObject>().Disappear();
            }
        }
		if (nodeDescriptionParts[0] == "PromoteFollower")
        {
            Follower follower = null;
            //look for the follower specified in the XML file
            foreach (Follower followerToCheck in playerInfo.followerList)
            {
                // With a name the first follower of that given name is chosen. Without one, the
                // loop only accepts LastFollowerChosen if it is still in followerList and its
                // changed flag is not set.
                if (nodeDescriptionParts.Length > 1)
                {
                    if (followerToCheck.followerGivenName == nodeDescriptionParts[1])
                    {
                        follower = followerToCheck;
                        break;
                    }
                }
                else
                {
                    if (followerToCheck == eventManager.LastFollowerChosen && !followerToCheck.changed)
                    {
                        follower = followerToCheck;
                        break;
                    }
                }
            }
            //proceed to give random passive ability according to rules
            if (follower != null)
            {
				// Candidates are the passives that are not hidden, have no prerequisite ability,
				// fit the follower's ethnicity, type and rank, and are not already owned; one of
				// them is then picked at random.
				AbilitiesPassive passivesClass = new AbilitiesPassive();
				List<AbilitiesPassive.AbilityPassive> allPassives = passivesClass.ListAllAbilitiesPassive();
                List<AbilitiesPassive.AbilityPassive> cullingPassives = new List<AbilitiesPassive.AbilityPassive>();
                foreach (AbilitiesPassive.AbilityPassive _passive in allPassives)
                {
                    if (_passive.hidden)
                    {
                        continue;
                    }
                    // Any passive whose prerequisiteAbility differs from string.Empty is excluded
                    // outright, so chained abilities are never granted by promotion.
                    if (_passive.prerequisiteAbility != string.Empty)
                    {
                        continue;
                    }
                    if (_passive.prerequisiteEthnicity != Ethnicity.None)
                    {
                        // Aztec and Tribal followers may only take ethnicity-restricted
                        // passives marked Tribal. Spanish followers may only take those marked
                        // Spanish. For any other ethnicity the requirement is not checked.
                        if ((follower.followerEthnicity == Ethnicity.Aztec || follower.followerEthnicity == Ethnicity.Tribal) && _passive.prerequisiteEthnicity != Ethnicity.Tribal)
                        {
                            continue;
                        }
                        if (follower.followerEthnicity == Ethnicity.Spanish && _passive.prerequisiteEthnicity != Ethnicity.Spanish)
                        {
                            continue;
                        }
                    }
                    // A passive tied to a follower type is only kept when that type equals the
                    // follower's own.
                    if (_passive.prerequisiteType != FollowerType.None)
                    {
                        if (_passive.prerequisiteType != follower.followerType)
                        {
                            continue;
                        }
                    }
                    // Recruit and ManAtArms prerequisites impose no check. The remaining tests
                    // treat Veteran, Sergeant and Lieutenant as ascending: a Sergeant qualifies
                    // for Veteran and Sergeant passives, while a Lieutenant qualifies for all
                    // three.
                    if (_passive.prerequisiteRank != FollowerRank.Recruit && _passive.prerequisiteRank != FollowerRank.ManAtArms)
                    {
                        if (_passive.prerequisiteRank == FollowerRank.Veteran
                            && follower.followerRank != FollowerRank.Veteran && follower.followerRank != FollowerRank.Sergeant && follower.followerRank != FollowerRank.Lieutenant)
                        {
                            continue;
                        }
                        if (_passive.prerequisiteRank == FollowerRank.Sergeant && follower.followerRank != FollowerRank.Sergeant && follower.followerRank != FollowerRank.Lieutenant)
                        {
                            continue;
                        }
                        if (_passive.prerequisiteRank == FollowerRank.Lieutenant && follower.followerRank != FollowerRank.Lieutenant)
                        {
                            continue;
                        }
                    }
					if (follower.ListPassiveAbilities.Contains(_passive.name))
					{
						continue;
					}
                    cullingPassives.Add(_passive);
                }
                // Random.Range with int arguments excludes the upper bound, so the index falls
                // within the candidate list whenever the list has entries.
                int choice = Random.Range(0,cullingPassives.Count);
                follower.ListPassiveAbilities.Add(cullingPassives[choice].name);
                // The message joins the follower's full name, a translated phrase and the
                // translated passive name.
                PlayerMessage.Instance.ShowMessage(follower.GetFullName() + _languageHandler.ShowTranslation(" has earned the passive ability ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation(cullingPassives[choice].name, LanguagesSupported.en, false));
            }
        }
		if (nodeDescriptionParts[0] == "GiveAbilityPassive")
        {
            AbilitiesPassive passivesClass = new AbilitiesPassive();
            Follower playerFollower = null;
            int val;
            // A numeric first argument is a 1-based index into SelectedFollowers:
            // "GiveAbilityPassive 1 <passive>" targets SelectedFollowers[0]. Otherwise it is taken
            // as a follower's given name.
            if (int.TryParse(nodeDescriptionParts[1], out val))
            {
                playerFollower = eventManager.SelectedFollowers[val - 1];
            }
            else
            {
                foreach (Follower follower in playerInfo.followerList)
                {
                    if (follower.followerGivenName == nodeDescriptionParts[1])
                    {
                        playerFollower = follower;
                        break;
                    }
                }
            }
            // When part 1 names no follower, it is read as a passive name instead, and that
            // passive goes to the newest entry in SelectedFollowers; this supports the two-word
            // form "GiveAbilityPassive <passive>".
            if (playerFollower == null) //Nobody with that name found
            {
                List<AbilitiesPassive.AbilityPassive> allAbilityScripts = passivesClass.ListAllAbilitiesPassive();
                foreach (AbilitiesPassive.AbilityPassive abilityPassive in allAbilityScripts)
                {
                    if (abilityPassive.name == nodeDescriptionParts[1])
                    {
                        // Added only if a passive with exactly that name exists in the full list;
                        // nothing here checks whether the follower already owns it.
                        eventManager.SelectedFollowers[eventManager.SelectedFollowers.Count - 1].ListPassiveAbilities.Add(nodeDescriptionParts[1]);
                    }
                }
            }
            else
            {
                // With a resolved follower the passive name comes from part 2 and must match a
                // listed passive exactly.
                List<AbilitiesPassive.AbilityPassive> allAbilityScripts = passivesClass.ListAllAbilitiesPassive();
                foreach (AbilitiesPassive.AbilityPassive abilityPassive in allAbilityScripts)
                {
                    if (abilityPassive.name == nodeDescriptionParts[2])
                    {
                        playerFollower.ListPassiveAbilities.Add(abilityPassive.name);
                    }
                }
            }
        }
		if (nodeDescriptionParts[0] == "RemoveFollower")
        {
            if (nodeDescriptionParts.Length > 1)
            {
                int selectedFollower;
                // A number is a 1-based index into SelectedFollowers, so "RemoveFollower 2"
                // removes SelectedFollowers[1], provided at least two followers are selected.
                if (int.TryParse(nodeDescriptionParts[1], out selectedFollower))
                {
                    if (selectedFollower <= eventManager.SelectedFollowers.Count)
                    {
						playerInfo.RemoveFollower(eventManager.SelectedFollowers[selectedFollower - 1]);
                    }
                }
                else
                {
                    // The break follows RemoveFollower at once, so the loop does not continue over
                    // followerList after that call.
                    foreach (Follower follower in playerInfo.followerList)
                    {
                        if (follower.followerGivenName == nodeDescriptionParts[1])
                        {
                            playerInfo.RemoveFollower(follower);
                            break;
                        }
                    }
                }
            }
            else
            {
				// With no argument the most recently chosen follower is removed.
				playerInfo.RemoveFollower(eventManager.LastFollowerChosen);
            }

        }
		if (nodeDescriptionParts[0] == "ReturnFollower")
        {
            // Uses the same lookup as PromoteFollower: a given name, or else LastFollowerChosen
            // while it is still listed and unchanged.
            foreach (Follower follower in playerInfo.followerList)
            {
                if (nodeDescriptionParts.Length > 1)
                {
                    if (follower.followerGivenName == nodeDescriptionParts[1])
                    {
                        playerInfo.ReturnFollower(follower);
                        break;
                    }
                }
                else
                {
                    if (follower == eventManager.LastFollowerChosen && !follower.changed)
                    {
                        playerInfo.ReturnFollower(follower);
                        break;
                    }
                }
            }
        }
		if (nodeDescriptionParts[0] == "FollowerKillSilently")
        {
            Follower returnFollower = null;
            if (nodeDescriptionParts.Length > 1)
            {
                foreach (Follower follower in playerInfo.followerList)
                {
                    if (follower.followerGivenName == nodeDescriptionParts[1])
                    {
                        returnFollower = follower;
                        break;
                    }
                }
            }
            else
            {
                // With no name the newest SelectedFollowers entry is used, not LastFollowerChosen.
                returnFollower = eventManager.SelectedFollowers[eventManager.SelectedFollowers.Count - 1];
            }
            if (returnFollower != null)
            {
                // The state is set directly instead of calling KillFollower, so whatever
                // KillFollower does besides this is skipped.
                returnFollower.followerState = FollowerState.Dead;
            }
        }		
		if (nodeDescriptionParts[0] == "FollowerBury")
        {
            if (nodeDescriptionParts.Length > 1)
            {
                int selectedFollower;
                // A number selects a 1-based SelectedFollowers entry; a name searches followerList
                // and logs an error when nobody matches.
                if (int.TryParse(nodeDescriptionParts[1], out selectedFollower))
                {
                    eventManager.SelectedFollowers[selectedFollower - 1].Buried = true;
                }
                else
                {
                    bool hasFoundFollower = false;
                    foreach (Follower follower in playerInfo.followerList)
                    {
                        if (follower.followerGivenName == nodeDescriptionParts[1])
                        {
                            follower.Buried = true;
                            hasFoundFollower = true;
                            break;
                        }
                    }
                    if (!hasFoundFollower)
                    {
                        Debug.LogError("Trigger node in " + eventManager.Title + " can't find follower " + nodeDescriptionParts[1] + " to bury, revise XML.");
                    }
                }
            }
            else
            {
                // With no argument LastFollowerChosen is marked, and nothing happens when it is
                // null.
                if (eventManager.LastFollowerChosen != null)
                {					
					eventManager.LastFollowerChosen.Buried = true;
                }
            }
        }		
		// Mirrors FollowerBury with the same three argument forms, clearing the Buried flag
		// instead of setting it.
		if (nodeDescriptionParts[0] == "FollowerUnbury")
        {
            if (nodeDescriptionParts.Length > 1)
            {
                int selectedFollower;
                if (int.TryParse(nodeDescriptionParts[1], out selectedFollower))
                {
                    eventManager.SelectedFollowers[selectedFollower - 1].Buried = false;
                }
                else
                {
                    bool hasFoundFollower = false;
                    foreach (Follower follower in playerInfo.followerList)
                    {
                        if (follower.followerGivenName == nodeDescriptionParts[1])
                        {
                            follower.Buried = false;
                            hasFoundFollower = true;
                            break;
                        }
                    }
                    if (!hasFoundFollower)
                    {
                        Debug.LogError("Trigger node in " + eventManager.Title + " can't find follower " + nodeDescriptionParts[1] + " to bury, revise XML.");
                    }
                }
            }
            else
            {
                if (eventManager.LastFollowerChosen != null)
                {					
					eventManager.LastFollowerChosen.Buried = false;
                }
            }
        }
        if (nodeDescriptionParts[0] == "CodexUnlock")
        {
			// Hands the one-word codex identifier to the EventInfoParser singleton.
			EventInfoParser.instance.AddCodexXML(nodeDescriptionParts[1]);
        }
		if (nodeDescriptionParts[0] == "EquipItem")
        {
            InventoryItemStack removeMeInventory = null;
            InventoryItemStack addMeInventory = null;
            foreach (InventoryItemStack invItemStack in playerInfo.itemsInventoryList)
            {
                // Items are matched by their name, case included, not by type as in GiveItem and
                // RemoveItem.
                if (invItemStack.Item.name == nodeDescriptionParts[1])
                {
                    // With three or more items equipped, the item at index 2 is swapped out:
                    // equipped [A, B, C] plus D becomes [A, B, D], and C goes back to the
                    // inventory. With fewer, the item is simply appended.
                    if (playerInfo.itemsEquippedList.Count > 2)
                    {
                        addMeInventory = playerInfo.itemsEquippedList[2];
                        playerInfo.itemsEquippedList.RemoveAt(2);
                    }
                    playerInfo.itemsEquippedList.Add(invItemStack);
                    removeMeInventory = invItemStack;
                    break;
                }
            }
            // Both inventory changes wait until the loop has ended, so itemsInventoryList is not
            // altered while it is being enumerated.
            if (removeMeInventory != null)
                playerInfo.itemsInventoryList.Remove(removeMeInventory);
            if (addMeInventory != null)
                playerInfo.itemsInventoryList.Add(addMeInventory);

        }
        if (nodeDescriptionParts[0] == "ShowMarker")
        {
			// Seven tag groups are scanned in turn with the same steps. The whole description, not
			// part 1, is compared with "ShowMarker " plus the marker's name, so marker names
			// containing spaces still match.
			GameObject[] villageMarkers = GameObject.FindGameObjectsWithTag("VillageMarker");
            foreach (GameObject markerObject in villageMarkers)
            {
                MarkerInfo markerInfo = markerObject.GetComponent<MarkerInfo>();
                if (markerInfo != null)
                {
                    if (nodeDescription == "ShowMarker " + markerInfo.name)
                    {
                        // A marker that is already visible is left as it is, so repeating the
                        // trigger shows no second message.
                        if (!markerInfo.visible)
                        {
                            markerInfo.visible = true;
                            markerInfo.ishidden = false;
                            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation(markerInfo.name, LanguagesSupported.en, false) + _languageHandler.ShowTranslation(" has been added to your map", LanguagesSupported.en, false), GUIStyleLibrary.Instance.TextColorGreenLight, false);
                        }
                    }
                }
                else
                {
                    // Every tagged object without a MarkerInfo is logged on each ShowMarker call,
                    // whichever marker was requested.
                    Debug.LogError("ShowMarker trigger in " + eventManager.Title + ": " + markerObject.name + " has no MarkerInfo component.");
                }
            }
			// Town markers follow the village procedure.
			GameObject[] townMarkers = GameObject.FindGameObjectsWithTag("TownMarker");
            foreach (GameObject markerObject in townMarkers)
            {
                MarkerInfo markerInfo = markerObject.GetComponent<MarkerInfo>();
                if (markerInfo != null)
                {
                    if (nodeDescription == "ShowMarker " + markerInfo.name)
                    {
                        if (!markerInfo.visible)
                        {
                            markerInfo.visible = true;
                            markerInfo.ishidden = false;
                            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation(markerInfo.name, LanguagesSupported.en, false) + _languageHandler.ShowTranslation(" has been added to your map", LanguagesSupported.en, false), GUIStyleLibrary.Instance.TextColorGreenLight, false);
                        }
                    }
                }
                else
                {
                    Debug.LogError("ShowMarker trigger in " + eventManager.Title + ": " + markerObject.name + " has no MarkerInfo component.");
                }
            }
			// Native settlements follow the same procedure.
			GameObject[] nativeSettlementMarkers = GameObject.FindGameObjectsWithTag("NativeSettlement");
            foreach (GameObject markerObject in nativeSettlementMarkers)
            {
                MarkerInfo markerInfo = markerObject.GetComponent<MarkerInfo>();
                if (markerInfo != null)
                {
                    if (nodeDescription == "ShowMarker " + markerInfo.name)
                    {
                        if (!markerInfo.visible)
                        {
                            markerInfo.visible = true;
                            markerInfo.ishidden = false;
                            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation(markerInfo.name, LanguagesSupported.en, false) + _languageHandler.ShowTranslation(" has been added to your map", LanguagesSupported.en, false), GUIStyleLibrary.Instance.TextColorGreenLight, false);
                        }
                    }
                }
                else
                {
                    Debug.LogError("ShowMarker trigger in " + eventManager.Title + ": " + markerObject.name + " has no MarkerInfo component.");
                }
            }
			// Ruin markers follow the same procedure.
			GameObject[] ruinMarkers = GameObject.FindGameObjectsWithTag("RuinMarker");
            foreach (GameObject markerObject in ruinMarkers)
            {
                MarkerInfo markerInfo = markerObject.GetComponent<MarkerInfo>();
                if (markerInfo != null)
                {
                    if (nodeDescription == "ShowMarker " + markerInfo.name)
                    {
                        if (!markerInfo.visible)
                        {
                            markerInfo.visible = true;
                            markerInfo.ishidden = false;
                            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation(markerInfo.name, LanguagesSupported.en, false) + _languageHandler.ShowTranslation(" has been added to your map", LanguagesSupported.en, false), GUIStyleLibrary.Instance.TextColorGreenLight, false);
                        }
                    }
                }
                else
                {
                    Debug.LogError("ShowMarker trigger in " + eventManager.Title + ": " + markerObject.name + " has no MarkerInfo component.");
                }
            }
			// Cave markers follow the same procedure.
			GameObject[] caveMarkers = GameObject.FindGameObjectsWithTag("CaveMarker");
            foreach (GameObject markerObject in caveMarkers)
            {
                MarkerInfo markerInfo = markerObject.GetComponent<MarkerInfo>();
                if (markerInfo != null)
                {
                    if (nodeDescription == "ShowMarker " + markerInfo.name)
                    {
                        if (!markerInfo.visible)
                        {
                            markerInfo.visible = true;
                            markerInfo.ishidden = false;
                            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation(markerInfo.name, LanguagesSupported.en, false) + _languageHandler.ShowTranslation(" has been added to your map", LanguagesSupported.en, false), GUIStyleLibrary.Instance.TextColorGreenLight, false);
                        }
                    }
                }
                else
                {
                    Debug.LogError("ShowMarker trigger in " + eventManager.Title + ": " + markerObject.name + " has no MarkerInfo component.");
                }
            }
			// Mountain passes follow the same procedure.
			GameObject[] mountainMarkers = GameObject.FindGameObjectsWithTag("MountainPass");
            foreach (GameObject markerObject in mountainMarkers)
            {
                MarkerInfo markerInfo = markerObject.GetComponent<MarkerInfo>();
                if (markerInfo != null)
                {
                    if (nodeDescription == "ShowMarker " + markerInfo.name)
                    {
                        if (!markerInfo.visible)
                        {
                            markerInfo.visible = true;
                            markerInfo.ishidden = false;
                            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation(markerInfo.name, LanguagesSupported.en, false) + _languageHandler.ShowTranslation(" has been added to your map", LanguagesSupported.en, false), GUIStyleLibrary.Instance.TextColorGreenLight, false);
                        }
                    }
                }
                else
                {
                    Debug.LogError("ShowMarker trigger in " + eventManager.Title + ": " + markerObject.name + " has no MarkerInfo component.");
                }
            }
			// Points of interest follow the same procedure.
			GameObject[] poiMarkers = GameObject.FindGameObjectsWithTag("POIMarker");
            foreach (GameObject markerObject in poiMarkers)
            {
                MarkerInfo markerInfo = markerObject.GetComponent<MarkerInfo>();
                if (markerInfo != null)
                {
                    if (nodeDescription == "ShowMarker " + markerInfo.name)
                    {
                        if (!markerInfo.visible)
                        {
                            markerInfo.visible = true;
                            markerInfo.ishidden = false;
                            PlayerMessage.Instance.ShowMessage(_languageHandler.ShowTranslation(markerInfo.name, LanguagesSupported.en, false) + _languageHandler.ShowTranslation(" has been added to your map", LanguagesSupported.en, false), GUIStyleLibrary.Instance.TextColorGreenLight, false);
                        }
                    }
                }
                else
                {
                    Debug.LogError("ShowMarker trigger in " + eventManager.Title + ": " + markerObject.name + " has no MarkerInfo component.");
                }
            }
        }
        if (nodeDescriptionParts[0] == "Mutineers")
        {
            if (nodeDescriptionParts[1] == "Remove")
            {
                foreach (Follower follower in playerInfo.followerList)
                {
                    // Followers count as mutineers when MoraleDesc, given the player info, returns
                    // "Mutinous".
                    if (follower.MoraleDesc(playerInfo) == "Mutinous")
                    {
                        playerInfo.RemoveFollower(follower);
                    }
                }
            }
            else if (nodeDescriptionParts[1] == "Kill")
            {
                // Mutineers are collected first and killed in a second loop, so KillFollower runs
                // only after the scan of followerList has finished.
                List<Follower> onDeck = new List<Follower>();
                foreach (Follower follower in playerInfo.followerList)
                {
                    if (follower.MoraleDesc(playerInfo) == "Mutinous")
                    {
                        onDeck.Add(follower);
                    }
                }
                foreach (Follower follower in onDeck)
                {
                    // The injury type is set before KillFollower runs, so it is already in place
                    // during the kill.
                    follower.injuryType = "Executed";
                    playerInfo.KillFollower(follower);
                }
            }
            else
            {
                Debug.LogError("Mutineers trigger in " + eventManager.Title + ": unrecognised syntax - only use \"Mutineers Remove\" or \"Mutineers Kill\"");
            }
        }
        if (nodeDescriptionParts[0] == "TravelTo")
        {
            if (nodeDescriptionParts[1] == "Yucatan")
            {
                // The index of the first follower given the name Atl is counted during the loop
                // and RemoveAt runs after it, so followerList is not changed while being
                // enumerated; removal here bypasses PlayerInfo.RemoveFollower.
                int counter = 0;
                bool found = false;
                foreach (Follower follower in PlayerInfo.instance.followerList)
                {
                    if (follower.followerGivenName == "Atl")
                    {
                        Debug.Log("Atl found when transitioning to Yucatan so we remove him");
                        found = true;
                        break;
                    }
                    counter++;
                }
                if (found)
                {
                    PlayerInfo.instance.followerList.RemoveAt(counter);
                }
                else
                {
                    Debug.Log("Atl not found when transitioning to Yucatan");
                }
                GamePlay.instance.CurrentCampaign = "Yucatan";
                SaveAndLoadManager.Instance.LoadingGame = false;
                // The spawned object is renamed BeginNextLevel so this Find locates it next time;
                // an existing one is reused instead of instantiating another, and either way its
                // NextScene becomes "TransitionYucatan".
                if(GameObject.Find("BeginNextLevel") == null)
                {
                    GameObject gonextlevel = (GameObject)Object.Instantiate(GamePlay.instance.BeginNextLevelprefab);
                    gonextlevel.name = "BeginNextLevel";
                    BeginNextLevel nextLevelScript = gonextlevel.GetComponent<BeginNextLevel>();
                    nextLevelScript.NextScene = "Transition"+nodeDescriptionParts[1];
                    nextLevelScript.Beginning = true;
                }
                else
                {
                    BeginNextLevel nextLevelScript = GameObject.Find("BeginNextLevel").GetComponent<BeginNextLevel>();
                    nextLevelScript.NextScene = "Transition" + nodeDescriptionParts[1];
                    nextLevelScript.Beginning = true;
                }

            }
            else if (nodeDescriptionParts[1] == "EndGame")
            {
                // "TravelTo EndGame" is separate from the bare EndGame keyword above.
                eventManager.SwitchToMovieScene(false);
            }
            else
            {
                Debug.LogError("TravelTo trigger in " + eventManager.Title + ": unrecognised syntax");
            }
        }
        if (nodeDescriptionParts[0] == "StoreFollower")
        {
            foreach (Follower follower in playerInfo.followerList)
            {
                // Three or more parts mean "StoreFollower <name> <tag>"; with fewer, part 1 is the
                // tag and LastFollowerChosen is stored if it is still listed and unchanged.
                if (nodeDescriptionParts.Length > 2)
                {
                    if (follower.followerGivenName == nodeDescriptionParts[1])
                    {
                        eventManager.StoreFollower(nodeDescriptionParts[2], follower);
                        Debug.LogError("StoreFollower: " + follower.followerGivenName);
                        break;
                    }
                }
                else
                {
                    if (follower == eventManager.LastFollowerChosen && !follower.changed)
                    {
                        eventManager.StoreFollower(nodeDescriptionParts[1], follower);
                        Debug.LogError("StoreFollower: " + eventManager.LastFollowerChosen.followerGivenName);
                        break;
                    }
                }
            }
        }
        if (nodeDescriptionParts[0] == "RecallFollower")
        {
            if (nodeDescriptionParts.Length > 1)
            {
                // Whatever the EventManager returns for the tag is appended as is and becomes
                // LastFollowerChosen.
                Follower follower = eventManager.RecallFollower(nodeDescriptionParts[1]);
                eventManager.SelectedFollowers.Add(follower);
                eventManager.LastFollowerChosen = follower;
            }
            else
            {
                Debug.LogError("Trigger node in " + eventManager.Title + ": no tag specified for RecallFollower trigger");
            }
        }
        if (nodeDescriptionParts[0] == "ForgetFollower")
        {
            if (nodeDescriptionParts.Length > 1)
            {
                // The tag is handed to the EventManager, which handles the stored entry.
                eventManager.ForgetFollower(nodeDescriptionParts[1]);
            }
            else
            {
                Debug.LogError("Trigger node in " + eventManager.Title + ": no tag specified for ForgetFollower trigger");
            }
        }
        if (nodeDescriptionParts[0] == "GetFollower")
        {
            if (nodeDescriptionParts.Length > 1)
            {
                // The first follower with that given name is appended even if already selected,
                // unlike the rank, trait and state lookups below.
                foreach (Follower follower in playerInfo.followerList)
                {
                    if (follower.followerGivenName == nodeDescriptionParts[1])
                    {
                        eventManager.SelectedFollowers.Add(follower);
                        eventManager.LastFollowerChosen = follower;
                        break;
                    }
                }
            }
            else
            {
                Debug.LogError("Trigger node in " + eventManager.Title + ": no tag specified for GetFollower trigger");
            }
        }
        if (nodeDescriptionParts[0] == "GetFollowerRank")
        {
            if (nodeDescriptionParts.Length > 1)
            {
                foreach (Follower follower in playerInfo.followerList)
                {
                    // Followers already selected are skipped, so repeated GetFollowerRank triggers
                    // pick successive followers of that rank in list order.
                    if (eventManager.SelectedFollowers.Contains(follower))
                    {
                        continue;
                    }
                    // The enum value's name must equal the argument exactly, case included.
                    if (follower.followerRank.ToString() == nodeDescriptionParts[1])
                    {
                        eventManager.SelectedFollowers.Add(follower);
                        eventManager.LastFollowerChosen = follower;
                        break;
                    }
                }
            }
            else
            {
                Debug.LogError("Trigger node in " + eventManager.Title + ": no tag specified for GetFollowerRank trigger");
            }
        }
        if (nodeDescriptionParts[0] == "GetFollowerTrait")
        {
            if (nodeDescriptionParts.Length > 1)
            {
                foreach (Follower follower in playerInfo.followerList)
                {
                    if (eventManager.SelectedFollowers.Contains(follower))
                    {
                        continue;
                    }
                    foreach (FollowerTraits trait in follower.followerTraits)
                    {
                        if (nodeDescriptionParts[1] == trait.ToString())
                        {
                            eventManager.SelectedFollowers.Add(follower);
                            eventManager.LastFollowerChosen = follower;
                            // This break only leaves the trait loop; the outer loop continues, so
                            // every unselected follower with the trait is appended and
                            // LastFollowerChosen ends as the last of them.
                            break;
                        }
                    }
                }
            }
            else
            {
                Debug.LogError("Trigger node in " + eventManager.Title + ": no tag specified for GetFollowerTrait trigger");
            }
        }
        if (nodeDescriptionParts[0] == "GetFollowerState")
        {
            if (nodeDescriptionParts.Length > 1)
            {
                foreach (Follower follower in playerInfo.followerList)
                {
                    if (eventManager.SelectedFollowers.Contains(follower))
                    {
                        continue;
                    }
                    // Same rule as GetFollowerRank, matching the follower state's enum name
                    // exactly.
                    if (follower.followerState.ToString() == nodeDescriptionParts[1])
                    {
                        eventManager.SelectedFollowers.Add(follower);
                        eventManager.LastFollowerChosen = follower;
                        break;
                    }
                }
            }
            else
            {
                Debug.LogError("Trigger node in " + eventManager.Title + ": no tag specified for GetFollowerState trigger");
            }
        }
        if (nodeDescriptionParts[0] == "GetFollowerTask")
        {
            if (nodeDescriptionParts.Length > 1)
            {
                List<Follower> listFollowersViable = new List<Follower>();
                foreach (Follower follower in playerInfo.followerList)
                {
                    if (eventManager.SelectedFollowers.Contains(follower))
                    {
                        continue;
                    }
                    
                    // "Tinkering" is not an action name of its own here; it collects followers
                    // whose current action is Craft or Invent.
                    if(nodeDescriptionParts[1]=="Tinkering")
                    {
                        if(follower.CurrentAction == Actions.Craft)
                        {
                            listFollowersViable.Add(follower);
                        }
                        else if (follower.CurrentAction == Actions.Invent)
                        {
                            listFollowersViable.Add(follower);
                        }
                    }

                    // Followers on Tasks match by the assigned task's name, contextual followers
                    // by their contextual task string, and any other follower by the name of the
                    // action itself, so "GetFollowerTask Craft" matches followers whose action is
                    // Craft.
                    if (follower.CurrentAction == Actions.Tasks)
                    {
                        if (follower.taskAssigned.ToString() == nodeDescriptionParts[1])
                        {
                            listFollowersViable.Add(follower);
                            continue;
                        }
                    }
                    else if (follower.CurrentAction == Actions.Contextual)
                    {
                        if (follower.contextualTaskAssigned == nodeDescriptionParts[1])
                        {
                            listFollowersViable.Add(follower);
                            continue;
                        }
                    }
                    else if (follower.CurrentAction.ToString() == nodeDescriptionParts[1])
                    {
                        listFollowersViable.Add(follower);
                        continue;
                    }
                }
                Debug.Log("listFollowersViable.Count: "+ listFollowersViable.Count);
                // If no follower is viable, no one is picked.
                if (listFollowersViable.Count > 0)
                {
                    Follower pickedFollower = listFollowersViable[Random.Range(0, listFollowersViable.Count)];
                    eventManager.SelectedFollowers.Add(pickedFollower);
                    eventManager.LastFollowerChosen = pickedFollower;
                }
            }            
            else
            {
                Debug.LogError("Trigger node in " + eventManager.Title + ": no tag specified for GetFollowerTask trigger");
            }
        }
		if(nodeDescriptionParts[0] == "GetDoctorAssigned")
		{
			if(nodeDescriptionParts.Length > 1)
			{
                // The first follower with that given name decides the outcome; the break stops the
                // search whether or not a doctor is assigned.
                foreach (Follower follower in playerInfo.followerList)
                {
                    if (follower.followerGivenName == nodeDescriptionParts[1])
                    {
                        if (follower.DoctorAssigned != null)
                        {
                            eventManager.SelectedFollowers.Add(follower.DoctorAssigned);
                            eventManager.LastFollowerChosen = follower.DoctorAssigned;
                        }
                        else
                        {
                            Debug.LogError("Trigger node in " + eventManager.Title + ": no Doctor assigned to "+follower.GetFullName()+". Revise XML!");
                        }
                        break;
                    }
                }
			}
            else
            {
                //Default to the last selected follower:
                Follower _pick = null;
                // Scans SelectedFollowers from the newest entry backwards, so the doctor belongs
                // to the most recently selected follower that has one. With [A, B] where only A
                // has doctor D, D is appended and the list becomes [A, B, D].
                for (int x = eventManager.SelectedFollowers.Count - 1; x > -1; x--)
                {
                    if (eventManager.SelectedFollowers[x].DoctorAssigned != null)
                    {
                        _pick = eventManager.SelectedFollowers[x];
                        break;
                    }
                }
                //And pick their doctor
                if (_pick != null)
                {
                    eventManager.SelectedFollowers.Add(_pick.DoctorAssigned);
                    eventManager.LastFollowerChosen = _pick.DoctorAssigned;
                }
            }
		}
		if(nodeDescriptionParts[0] == "GetPatientAssigned")
		{
			if(nodeDescriptionParts.Length > 1)
			{
                // Mirrors GetDoctorAssigned, reading PatientAssigned instead.
                foreach (Follower follower in playerInfo.followerList)
                {
                    if (follower.followerGivenName == nodeDescriptionParts[1])
                    {
                        if (follower.PatientAssigned != null)
                        {
                            eventManager.SelectedFollowers.Add(follower.PatientAssigned);
                            eventManager.LastFollowerChosen = follower.PatientAssigned;
                        }
                        else
                        {
                            Debug.LogError("Trigger node in " + eventManager.Title + ": No Patient assigned to " + follower.GetFullName() + ". Revise XML!");
                        }
                        break;
                    }
                }
			}
            else
            {
                //Default to the last selected follower:
                Follower _pick = null;
                // Same newest-first scan, picking the latest selected follower that has a patient.
                for (int x = eventManager.SelectedFollowers.Count - 1; x > -1; x--)
                {
                    if (eventManager.SelectedFollowers[x].PatientAssigned != null)
                    {
                        _pick = eventManager.SelectedFollowers[x];
                        break;
                    }
                }
                //And pick their patient
                if (_pick != null)
                {
                    eventManager.SelectedFollowers.Add(_pick.PatientAssigned);
                    eventManager.LastFollowerChosen = _pick.PatientAssigned;
                }
            }
		}
        if (nodeDescriptionParts[0] == "GetMorale")
        {
            if (nodeDescriptionParts[1] == "Highest")
            {
                Follower pickMe = null;
                // The start value lies below any expected morale, so the first eligible follower
                // always becomes the pick. Ties keep the earlier follower. Only uninjured
                // followers in the Normal state are considered.
                int currentMorale = -1000;
                foreach (Follower follower in playerInfo.followerList)
                {
                    if (eventManager.SelectedFollowers.Contains(follower))
                    {
                        continue;
                    }
                    else
                    {
						if (follower.followerState == FollowerState.Normal
													&& follower.followerMorale > currentMorale
													&& follower.injuryLevel == 0)
                            {
                                pickMe = follower;
                                currentMorale = follower.followerMorale;
                            }
                	}
				}
				eventManager.LastFollowerChosen = pickMe;
            }

            if (nodeDescriptionParts[1] == "Lowest")
            {
                Follower pickMe = null;
                // Starts above any expected morale; ties keep the earlier follower. Unlike
                // Highest, injured followers in the Normal state are considered.
                int currentMorale = 1000;
                foreach (Follower follower in playerInfo.followerList)
                {
                    if (eventManager.SelectedFollowers.Contains(follower))
                    {
                        continue;
                    }
                    else
                    {
                        if (follower.followerState == FollowerState.Normal
                                                    && follower.followerMorale < currentMorale)
                        {
                            pickMe = follower;
                            currentMorale = follower.followerMorale;
                        }
                    }
                }				
				
				eventManager.LastFollowerChosen = pickMe;
            }
			// Runs for either argument and appends whatever LastFollowerChosen now holds; with an
			// argument other than Highest or Lowest, that is the previously chosen follower.
			eventManager.SelectedFollowers.Add(eventManager.LastFollowerChosen);
        }
        if (nodeDescriptionParts[0] == "AddEvent") //To add an event to world:
        {
            Debug.LogWarning("Trigger nodeDescription: " + nodeDescription);
            foreach (EventInfo eventInfo in GamePlay.instance.WorldEvents)
            {
                // Mirrors the tag-based RemoveEvent: case-insensitive tag, first match only, with
                // the DynamicObject shown before the event is activated.
                if (eventInfo.eventTag.ToLower() == nodeDescriptionParts[1].ToLower())
                {
                    Debug.Log("ACTIVATING EVENT:  " + eventInfo.eventTag);
                    if (eventInfo.gameObject.GetComponent<DynamicObject>() != null)
                    {
                        eventInfo.gameObject.GetComponent<DynamicObject>().Appear();
                    }
                    eventInfo.active = true;
                    break;
                }
            }
        }
        // Reached by every description except the bare RemoveEvent, whether or not any branch
        // matched.
        return false;
	}
	
	/// <summary>
	/// Inserts a space at each case or letter boundary and keeps every original character:
	/// "FreeCamp" becomes "Free Camp", "XMLFile" becomes "XML File", and "Level2" becomes "Level
	/// 2". No space is added at the start because each rule needs a preceding character.
	/// </summary>
	public string SplitCamelCase(string originalString)
	{
		// The first alternative splits an uppercase run before a capitalised word, the second
		// splits before any capital preceded by a non-capital, and the third splits between a
		// letter and a following non-letter. IgnorePatternWhitespace lets the pattern span lines,
		// and a new Regex is built on each call.
		Regex regex = new Regex(@"
                (?<=[A-Z])(?=[A-Z][a-z]) |
                 (?<=[^A-Z])(?=[A-Z]) |
                 (?<=[A-Za-z])(?=[^A-Za-z])", RegexOptions.IgnorePatternWhitespace);
        // Every match is zero-width, so Replace only inserts spaces and never removes text.
        return regex.Replace(originalString, " ");
	}
}
