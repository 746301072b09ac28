/*
 * Evaluates the condition strings attached to event nodes and returns whether each one holds. A
 * few descriptions are matched whole, as fixed keywords; any other description is split on spaces
 * and dispatched on its first word to one of several small grammars. These cover variables, day
 * counts, follower counts and states, selected followers, morale bands, items, resources, skills
 * and skill checks. Game state is read from the PlayerInfo and EventManager objects found in the
 * scene, and from GamePlay.instance. A few checks also change that state: hunting checks change
 * rations and medicine, HasLowMorale adds to the selected-follower list, and the int and Today
 * forms register new variables.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a little state between calls, so the hunting checks and the later ration check must be run
/// on the same instance.
/// </summary>
public class NodeCondition {

  
	/// <summary>
	/// Shortfall from the last failed hunting check: rations needed minus food found, so always
	/// positive when set.
	/// </summary>
	private int rationsLost;
	/// <summary>
	/// Total medicine added by the last HuntingCheckMedicine call: the base roll plus one roll for
	/// each fit hunter.
	/// </summary>
	private int medicineGathered;

	/// <summary>
	/// Result of the last failed hunting check, later read by HuntingCheckRations. It starts true,
	/// so that check passes if no hunting check has failed yet on this instance.
	/// </summary>
	private bool rationsEnough = true;

	public NodeCondition(){

		}

	/// <summary>
	/// Returns the truth of one condition description. Every branch either returns directly or
	/// falls through to the final return false, so an unrecognised keyword, operator or value gives
	/// false rather than an exception. Malformed token counts are the exception: most branches
	/// index fixed positions of the split array and throw when a token is missing.
	/// </summary>
	public bool CheckCondition(string nodeDescription){

		
		// Both objects are looked up in the scene on every call rather than cached, so the
		// condition always sees the current instances.
		PlayerInfo playerInfoInstance = (PlayerInfo) UnityEngine.Object.FindObjectOfType (typeof(PlayerInfo));
		EventManager eventManager =(EventManager) UnityEngine.Object.FindObjectOfType(typeof(EventManager));

		// These whole-string keywords are tested before the split, so they must match the
		// description exactly, with no extra tokens or spaces.
		if (nodeDescription=="AlliedAztecOverTribes") {

			return playerInfoInstance.AlliedAztecOverTribes();
		}
		
		if (nodeDescription == "HasEstebanContent") {
			// Passes a fixed key name to GamePlay, which decides whether that extra content is
			// present; the result is returned unchanged.
			return GamePlay.instance.CheckForSpecialContent("scd1.key");
		}

		if (nodeDescription == "HasPartner") {
			return playerInfoInstance.HasFollowerTrait(FollowerTraits.Married,"Normal");
		}

		// True once the scan has seen at least one eligible male and one eligible female. Eligible
		// means a Spanish follower who is in Normal state, uninjured, not already selected for
		// this event, not one of the two excluded names and not Rivalrous.
		if(nodeDescription=="CheckLovers"){

			bool male = false;
			bool female = false;

			foreach (Follower loopFollower in playerInfoInstance.followerList)
			{
				// Leaving out already-selected followers lets the event pick two followers one
				// after the other without the same person filling both roles.
				if(loopFollower.followerState==FollowerState.Normal && loopFollower.injuryLevel == 0 && !eventManager.SelectedFollowers.Contains(loopFollower))
				{

					if(loopFollower.followerEthnicity==Ethnicity.Spanish)
					{
						// A follower with this name, or a Rivalrous one, is skipped, and the scan
						// goes on with the rest of the list.
						if(loopFollower.followerGivenName=="Esteban"||loopFollower.followerGivenName=="Isabela")
						{
							continue;
						}
					
						if(loopFollower.followerTraits.Contains(FollowerTraits.Rivalrous))
						{
							
							continue;
						}

						// Any gender other than Male counts on the female side. The method returns
						// as soon as the second side is found, so the rest of the list is not
						// scanned.
						if(loopFollower.followerGender==FollowerGender.Male)
						{
							if(female==true)
							{
								return true;
							}
							else
							{
								male=true;
							}
						}
						else
						{
							if(male==true)
							{
								return true;
							}
							else
							{
								female=true;
							}
						}
					}
				}
			}

			// Also reached when the follower list is empty or holds only one side.
			return false;
		}

		else if(nodeDescription=="CheckLoversCompatibility")
		{
			Follower follower1=null;
			Follower follower2=null;

			foreach (Follower loopFollower in playerInfoInstance.followerList)
			{
				// Takes the first two Lovesick followers in list order and ignores any after them;
				// the age-gap check below pairs them in the same way.
				if(loopFollower.followerTraits.Contains(FollowerTraits.Lovesick))
				{ 
					if(follower1==null)
						follower1=loopFollower;
					else
					{
						follower2=loopFollower;
						break;
					}
				}
			}

			if(follower1!=null&&follower2!=null)
			{
				int score = 0;


				// Each trait of the first follower that the second also has adds 1. Each opposing
				// pair (Aggressive/Peaceful, Openminded/Racist, Cautious/Courageous,
				// Greedy/Altruistic) subtracts 1. Opposites are only checked from the first
				// follower's traits, so each opposing pair counts once. Example: {Aggressive,
				// Greedy} against {Peaceful, Greedy} gives -1 + 1 = 0, which passes.
				foreach (FollowerTraits traitLoop in follower1.followerTraits){
					if (follower2.followerTraits.Contains(traitLoop))
					{
						score++;
					}
					else
					{
						if(traitLoop==FollowerTraits.Aggressive&&follower2.followerTraits.Contains(FollowerTraits.Peaceful))
						{
							score--;
						}

						if(traitLoop==FollowerTraits.Peaceful&&follower2.followerTraits.Contains(FollowerTraits.Aggressive))
						{
							score--;
						}

						if(traitLoop==FollowerTraits.Openminded&&follower2.followerTraits.Contains(FollowerTraits.Racist))
						{
							score--;
						}

						if(traitLoop==FollowerTraits.Racist&&follower2.followerTraits.Contains(FollowerTraits.Openminded))
						{
							score--;
						}

						if(traitLoop==FollowerTraits.Cautious&&follower2.followerTraits.Contains(FollowerTraits.Courageous))
						{
							score--;
						}

						if(traitLoop==FollowerTraits.Courageous&&follower2.followerTraits.Contains(FollowerTraits.Cautious))
						{
							score--;
						}

						if(traitLoop==FollowerTraits.Greedy&&follower2.followerTraits.Contains(FollowerTraits.Altruistic))
						{
							score--;
						}

						if(traitLoop==FollowerTraits.Altruistic&&follower2.followerTraits.Contains(FollowerTraits.Greedy))
						{
							score--;
						}

					}
				}

				int compatibility = score;

				// A score of zero counts as compatible, so only a net negative score fails.
				if(compatibility>=0)
				{
					return true;
				}

				else
				{
					return false;
				}

			}
			else
			{
				// With fewer than two Lovesick followers there is no pair to judge, and the check
				// passes.
				return true;
			}

		}

		else if(nodeDescription=="CheckLoversAgeGap")
		{
			Follower follower1=null;
			Follower follower2=null;

			foreach (Follower loopFollower in playerInfoInstance.followerList)
			{
				if(loopFollower.followerTraits.Contains(FollowerTraits.Lovesick))
				{ 
					if(follower1==null)
						follower1=loopFollower;
					else
					{
						follower2=loopFollower;
						break;
					}
				}
			}

			if(follower1!=null&&follower2!=null)
			{
				// The pair fails when the younger age is below half the older age plus 7, using
				// integer division. Example: ages 40 and 25 give 40/2 + 7 = 27, and 25 < 27, so
				// false; ages 40 and 27 pass.
				int intOlder = Mathf.Max (follower1.followerAge,follower2.followerAge);
				int intYounger = Mathf.Min(follower1.followerAge,follower2.followerAge);
				
				if (intYounger < (intOlder / 2) +7)
				{
					return false;
				}

				else
				{
					return true;
				}
			}
			else
			{
				// As with compatibility, a missing pair passes.
				return true;
			}
		
			
		}
		
		else if(nodeDescription=="CheckMutiny")
		{
			// Both mutiny checks hand the decision to PlayerInfo and return its answer.
			return playerInfoInstance.CheckMutiny();
		
		}

		else if(nodeDescription=="CheckSmallMutiny")
		{
			return playerInfoInstance.CheckSmallMutiny();
			
		}

		else if(nodeDescription=="CheckNearGameOver")
		{
			// True only when no Normal follower is uninjured and no Normal follower can be treated
			// with the medicine on hand. An empty list also gives true.
			Treatment treatmentXml = new Treatment();
			
			bool canHeal=false;
			
			foreach (Follower loopFollower in playerInfoInstance.followerList)
			{
				// The uninjured test comes before the cost test, so one fit follower returns false
				// at once without any treatment cost being computed.
				if(loopFollower.followerState==FollowerState.Normal && loopFollower.injuryLevel == 0) {
					
					return false;
				}
				
				// Only Normal followers are costed; dead or absent ones never make healing
				// possible.
				if(loopFollower.followerState==FollowerState.Normal && treatmentXml.CalculateCostTreatment(loopFollower)<=playerInfoInstance.resourceMedicine)
				{
					canHeal=true;
					break;
				}
			}
			
			if(canHeal)
			{
				return false;
			}
			
			else
			{
				return true;
			}
			
		}
		
		else if(nodeDescription=="FollowerCompetencyTest")
		{
			// Tests the most recently selected follower, so at least one follower must already be
			// in SelectedFollowers.
			Follower selectedFollower = eventManager.SelectedFollowers[eventManager.SelectedFollowers.Count-1];

			int competencyResult = selectedFollower.followerMorale;
			switch (selectedFollower.followerRank)
			{
			// Rank adds a bonus to morale, and the total must exceed 5. Example: morale 3 as a
			// Sergeant gives 3 + 4 = 7, which passes; the same morale as a Veteran gives 5, which
			// fails. Ranks not listed add nothing.
			case FollowerRank.ManAtArms: competencyResult+=1;
				break;
			case FollowerRank.Veteran: competencyResult+=2;
				break;
			case FollowerRank.Sergeant: competencyResult+=4;
				break;
			case FollowerRank.Lieutenant: competencyResult+=6;
				break;
			default: break;
			}
			if(competencyResult>5)
			{
				return true;
			}
			else
			{
				return false;
			}
			
		}

		else if (nodeDescription=="HuntingCheck")
		{
			// Food found is the player's survival stat plus the food value of the tile GamePlay
			// returns.
			TileBehaviour selectedTile = GamePlay.instance.GetTileAt();
			int totalFood = playerInfoInstance.statSurvival + selectedTile.Food;

			// Three rations per entry in followerList, whatever that follower's state, so dead or
			// absent entries also raise the need.
			int totalRationsNeeded = playerInfoInstance.followerList.Count * 3;
			
			if(totalFood>=totalRationsNeeded){
				
				return true;

			}
			else {
				
				// On a shortfall the difference is taken from rations. Example: survival 4 and
				// tile food 6 give 10 against 5 followers times 3 = 15, so rations drop by 5 and
				// rationsLost becomes 5.
				playerInfoInstance.UpdateRations(totalFood - totalRationsNeeded); //will be negative
				
				rationsLost = totalRationsNeeded-totalFood;

				// If rations went below zero they are clamped to 0, all followers lose 3 morale,
				// and rationsEnough is set to false for the later HuntingCheckRations node.
				if(playerInfoInstance.resourceRations<0)
				{
					playerInfoInstance.resourceRations = 0;
					playerInfoInstance.MoraleGeneral(-3);
					rationsEnough = false;
				}
				else{
					rationsEnough = true;
				}

				return false;
				
			}

		}

		else if (nodeDescription=="HuntingCheckMedicine")
		{

			// Unity's integer Random.Range excludes the upper bound, so each roll is 3, 4 or 5.
			// Medicine is always granted before the food test, whatever its outcome.
			int intMedicine = Random.Range(3,6);
			
			playerInfoInstance.UpdateMedicine(intMedicine);
			
			medicineGathered=intMedicine;
			
			foreach (Follower hunterLoop in playerInfoInstance.followerList) {
				
				// Each hunter in Normal state with no injury adds one more roll of its own.
				if(hunterLoop.followerType == FollowerType.Hunter && hunterLoop.followerState == FollowerState.Normal && hunterLoop.injuryLevel == 0) {
					
					intMedicine = 0;
					
					intMedicine += Random.Range(3,6);
					
					playerInfoInstance.UpdateMedicine(intMedicine);
					
					medicineGathered+=intMedicine;
				}
				
			}


			TileBehaviour selectedTile = GamePlay.instance.GetTileAt();
			// Unlike HuntingCheck, the survival stat is not added here; only the tile's food
			// counts against the same three-per-follower need.
			int totalFood = selectedTile.Food;

			int totalRationsNeeded = playerInfoInstance.followerList.Count * 3;
			
			if(totalFood>=totalRationsNeeded){
				
				return true;
				
			}
			else {

				playerInfoInstance.UpdateRations(totalFood - totalRationsNeeded); //will be negative
				
				rationsLost = totalRationsNeeded-totalFood;
				
				if(playerInfoInstance.resourceRations<0)
				{
					playerInfoInstance.resourceRations = 0;
					playerInfoInstance.MoraleGeneral(-3);
					rationsEnough = false;
				}
				else{
					rationsEnough = true;
				}
				
				return false; 
				
			}
			
		}

		else if (nodeDescription=="HuntingCheckRations")
		{
			// Reads the flag left by the last failed hunting check on this instance; it does not
			// recompute anything.
			if(rationsEnough==true)
			{
				return true;
			}
			else
				return false;
		
		}
		else if (nodeDescription=="True")
		{
			return true;
		
		}
		else if (nodeDescription=="False")
		{
			return false;
			
		}
		// Everything below works on single-space-separated tokens. Two spaces in a row produce an
		// empty token and shift every position after it.
		string[] parsed = nodeDescription.Split(' ');
		
		// Grammar: "int Name op Value", where op is ==, < or >, and Value is a number, True, False
		// or another variable name. Variables live in GamePlay.instance.FunctionDict, shared
		// across all conditions, and a new name is registered the first time it is seen.
		if(parsed[0]=="int")
		{
			if(!GamePlay.instance.FunctionDict.ContainsKey(parsed[1]))
			{
				if(parsed[1]=="followerCount")
				{
					// The two built-in names are seeded from GamePlay's live counts; any other new
					// name starts at 0.
					GamePlay.instance.FunctionDict.Add(parsed[1],GamePlay.instance.GetFollowerCount());
				}
				else if(parsed[1]=="followerKillCount")
				{
					GamePlay.instance.FunctionDict.Add(parsed[1],GamePlay.instance.GetFollowerKillCount());
				}
				else
				{
					GamePlay.instance.FunctionDict.Add(parsed[1],0);
				}
				
				int result;
				
				// A non-numeric right-hand side is treated as a variable and registered as 0.
				// A name that already exists, for example when both sides use the same name, keeps
				// its value.
				if(parsed[3]!="False"&&parsed[3]!="True"&&!int.TryParse(parsed[3],out result)&&!GamePlay.instance.FunctionDict.ContainsKey(parsed[3]))
				{
					GamePlay.instance.FunctionDict.Add(parsed[3],0);
				}
				
				
			}
			
			// The built-in counts are refreshed on every evaluation, so a stored value for them is
			// never stale.
			if(parsed[1]=="followerCount"&&GamePlay.instance.FunctionDict.ContainsKey(parsed[1]))
				GamePlay.instance.FunctionDict[parsed[1]]=GamePlay.instance.GetFollowerCount();
			
			else if  (parsed[1]=="followerKillCount"&&GamePlay.instance.FunctionDict.ContainsKey(parsed[1]))
				GamePlay.instance.FunctionDict[parsed[1]]=GamePlay.instance.GetFollowerKillCount();
			
			
			// Walks the dictionary to find the entry named on the left-hand side; the first match
			// decides the result.
			foreach (KeyValuePair<string,int> loopDictionary in GamePlay.instance.FunctionDict)
			{
				
				if(parsed[1]==loopDictionary.Key)
				{
					if (parsed[2]=="==")
					{
						if(parsed[3]=="False"||parsed[3]=="True")
						{
							// True and False compare against the stored integers 1 and 0, so a
							// flag stored as 2 matches neither and gives false.
							if(parsed[3]=="False"&&loopDictionary.Value==0 || parsed[3]=="True"&&loopDictionary.Value==1)
								return true;
							else
								return false;
						}
						
						else if(parsed[3]==loopDictionary.Value.ToString()||(GamePlay.instance.FunctionDict.ContainsKey(parsed[3])&&GamePlay.instance.FunctionDict[parsed[3]]==loopDictionary.Value))
						{

							// Reached when the right-hand side is the same number written as text,
							// or another variable holding an equal value.
							return true;
						}
						else
						{

							return false;
						}
						
						
					}
					
					else if (parsed[2]=="<")
					{
						int result;
						
						// A numeric right-hand side is compared directly; anything else is looked
						// up as a variable.
						if(int.TryParse(parsed[3],out result))
						{
							if(loopDictionary.Value<result)
							{
								
								return true;
							}
							else
							{
								return false;
								
							}
						}
						else
						{
							int result2;
							// A name missing from the dictionary leaves result2 at 0, so "int x <
							// unknown" compares against 0.
							GamePlay.instance.FunctionDict.TryGetValue(parsed[3],out result2);
							
							if(loopDictionary.Value<result2)
							{
								
								return true;
							}
							else
							{
								
								return false;
								
							}
						}
						
					}
					
					else if (parsed[2]==">")
					{
						
						int result;
						
						if(int.TryParse(parsed[3],out result))
						{
							if(loopDictionary.Value>result)
							{
								
								return true;
							}
							else
							{
								return false;
								
							}
						}
						else
						{
							int result2;
							GamePlay.instance.FunctionDict.TryGetValue(parsed[3],out result2);
							
							if(loopDictionary.Value>result2)
							{
								
								return true;
							}
							else
							{
								
								return false;
								
							}
						}
						
					}
					
					else
					{
						// An unknown operator is logged with the event title. The loop then
						// finishes without returning, so the call ends at the final false.
						Debug.LogError("Condition node syntax in "+eventManager.Title+" not recognised - revise XML (expected syntax: int [Variable] </==/> #: word[2] is"+parsed[2]+" node description: "+nodeDescription);
					}
					
					
				}
				
			}
		}

		else if(parsed[0]=="Today")
		{
			// Grammar: "Today op N" or "Today op Variable", compared against
			// PlayerInfo.DaysPassed; only < and > are accepted.
			int result;
			
			if(int.TryParse(parsed[2],out result))
			{
				if(parsed[1]=="<")
				{

					if(playerInfoInstance.DaysPassed < result)
					{
						
						return true;
					}
					else
					{
						
						return false;
						
					}
				}
				else if (parsed[1]==">")
				{

					// The > form uses >=, so "Today > 5" is already true on day 5, while "Today <
					// 5" is false on that day.
					if(playerInfoInstance.DaysPassed >= result)
					{
						
						return true;
					}
					else
					{
						
						return false;
						
					}
				}
				else
				{
					Debug.LogError("Condition node syntax in "+eventManager.Title+" not recognised - revise XML (supported syntaxes: Today </> [Variable], Today </> [Integer]");
				}
				
			}
			
			else
			{
				
				// A non-numeric right-hand side is looked up in the shared variable dictionary,
				// and the same two operators are applied to its value.
				foreach (KeyValuePair<string,int> loopDictionary in GamePlay.instance.FunctionDict)
				{
					
					if(parsed[2]==loopDictionary.Key)
					{
						if(parsed[1]=="<")
						{
							
							if(playerInfoInstance.DaysPassed < loopDictionary.Value)
							{
								
								return true;
							}
							else
							{
								
								return false;
								
							}
						}
						else if (parsed[1]==">")
						{
							
							if(playerInfoInstance.DaysPassed >= loopDictionary.Value)
							{
								return true;
							}
							else
							{
								
								return false;
								
							}
						}
						else
						{
							Debug.LogError("Condition node syntax in "+eventManager.Title+" not recognised - revise XML (supported syntaxes: Today </> [Variable], Today </> [Integer]");
						}
					}
					
					
				}
				
				// A variable not yet known is registered as 0 and the comparison is made against
				// 0. With a non-negative day count, "<" then gives false and ">" gives true.
				GamePlay.instance.FunctionDict.Add(parsed[2],0);
				
				if(parsed[1]=="<")
				{

					if(playerInfoInstance.DaysPassed < 0)
					{
						
						return true;
					}
					else
					{
						
						return false;
						
					}
				}
				else if (parsed[1]==">")
				{

					if(playerInfoInstance.DaysPassed >= 0)
					{

						return true;
					}
					else
					{
						
						return false;
						
					}
				}
				else
				{
					Debug.LogError("Condition node syntax in "+eventManager.Title+" not recognised - revise XML (supported syntaxes: Today </> [Variable], Today </> [Integer]");
				}
				
			}
			
		}

		else if(parsed[0]=="Campaign")
		{
			// Only == is supported; it compares the campaign name with the third token as exact,
			// case-sensitive text.
			if(parsed[1]=="==")
			{
				if(GamePlay.instance.CurrentCampaign==parsed[2])
				{
					
					return true;
				}
				else
				{
					
					return false;
				}
			}
			else
				return false;
			
			
		}
		
		else if(parsed[0]=="FollowerCount")
		{
			// Two forms: "FollowerCount State op N", which counts Uninjured, Injured, Normal, Dead
			// or Absent followers, and "FollowerCount op N", which counts Normal followers. An
			// unknown state word leaves the count at 0 and goes on to the comparison.
			int followerCount = 0;
			
			if(parsed[1]=="Uninjured")
			{
				foreach (Follower loopFollower in playerInfoInstance.followerList)
				{
					if(loopFollower.followerState==FollowerState.Normal && loopFollower.injuryLevel == 0){
						
						followerCount++;
						
					}
					
				}
				
			}
			else if(parsed[1]=="Injured")
			{
				foreach (Follower loopFollower in playerInfoInstance.followerList)
				{
					// Injured means Normal state with an injury level above zero; dead or absent
					// followers are never counted as injured.
					if(loopFollower.followerState==FollowerState.Normal && loopFollower.injuryLevel > 0){
						
						followerCount++;
						
					}
					
				}
				
			}
			else if(parsed[1]=="Normal")
			{
				foreach (Follower loopFollower in playerInfoInstance.followerList)
				{
					if(loopFollower.followerState==FollowerState.Normal){
						
						followerCount++;
						
					}
					
				}
				
			}
			else if(parsed[1]=="Dead")
			{
				foreach (Follower loopFollower in playerInfoInstance.followerList)
				{
					if(loopFollower.followerState==FollowerState.Dead ){
						
						followerCount++;
						
					}
					
				}
				
			}
			
			else if(parsed[1]=="Absent")
			{
				foreach (Follower loopFollower in playerInfoInstance.followerList)
				{
					if(loopFollower.followerState==FollowerState.Absent ){
						
						followerCount++;
						
					}
					
				}
				
			}
			
			else if(parsed[1]==">"||parsed[1]=="<")
			{
				// The short form handles its own comparison and returns here, so it never reaches
				// the four-token comparison below.
				foreach (Follower loopFollower in playerInfoInstance.followerList)
				{
					if(loopFollower.followerState==FollowerState.Normal){
						
						followerCount++;
						
					}
					
				}
				
				if(parsed[1]==">")
				{
					if(followerCount > int.Parse(parsed[2]))
					{
						return true;
					}
				}
				else if(parsed[1]=="<" &&
				        followerCount < int.Parse(parsed[2]))
				{
					return true;
				}
				
				return false;
			}
			
			// Only > and < are compared, using int.Parse, which throws on a non-numeric value. Any
			// other operator returns false.
			if(parsed[2]==">")
			{
				if(followerCount > int.Parse(parsed[3]))
				{
					return true;
				}
			}
			else if(parsed[2]=="<" &&
			        followerCount < int.Parse(parsed[3]))
			{
				return true;
			}
			
			return false;
			
		}
		
		else if(parsed[0]=="Nonmutineers")
		{
			// Grammar: "Nonmutineers op N" or "Nonmutineers op Mutineers". Any other token count
			// is logged and ends at the final false.
			if(parsed.Length!=3)
			{
				Debug.LogError("Condition node syntax for 'Nonmutineers' check in "+eventManager.Title+" not recognised - revise XML");
			}
			
			else{
				int countNormalFollowers = 0;
				foreach (Follower loopFollower in playerInfoInstance.followerList)
				{
					// A non-mutineer must be Normal, uninjured and not described as "Mutinous" by
					// the follower's own MoraleDesc.
					if(loopFollower.followerState==FollowerState.Normal && loopFollower.injuryLevel == 0 && loopFollower.MoraleDesc(playerInfoInstance)!="Mutinous") {
						
						
						
						countNormalFollowers++;
						
						
					}
					
				}
				
				int comparisonResult=0;
				
				// A numeric third token compares the non-mutineer count directly with that number.
				if(int.TryParse(parsed[2],out comparisonResult)){
					
					if(parsed[1]=="==")
					{
						if(countNormalFollowers==comparisonResult)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
					else if(parsed[1]==">")
					{
						if(countNormalFollowers>comparisonResult)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
					else if(parsed[1]=="<")
					{
						if(countNormalFollowers<comparisonResult)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
					
				}
				
				else if(parsed[2] == "Mutineers") {
					
					// Mutineers are counted among Normal followers whatever their injury, while
					// non-mutineers must be uninjured. Injured loyal followers therefore fall on
					// neither side.
					int countMutineerFollowers = 0;
					foreach (Follower loopFollower in playerInfoInstance.followerList)
					{
						if(loopFollower.followerState==FollowerState.Normal && loopFollower.MoraleDesc(playerInfoInstance)=="Mutinous") {
							
							
							
							countMutineerFollowers++; 
							
						}
						
					}
					
					
					if(parsed[1]=="==")
					{
						if(countNormalFollowers==countMutineerFollowers)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
					else if(parsed[1]==">")
					{
						if(countNormalFollowers>countMutineerFollowers)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
					else if(parsed[1]=="<")
					{
						if(countNormalFollowers<countMutineerFollowers)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
					
				}
				
				else
				{
					// A third token that is neither a number nor "Mutineers" fails. An unknown
					// operator in the branches above ends at the final false instead.
					return false;
				}
			}
		}
		
		else if (parsed[0]=="HasFollower")
		{
			string condition;
			
			// Grammar: "HasFollower What [State] [IncludeSelected]". With only two tokens a bare
			// state word is sent straight to HasFollowerCondition; otherwise the state defaults to
			// Uninjured.
			if(parsed.Length<3)
			{
				if(parsed[1]=="Uninjured"||parsed[1]=="Injured"||parsed[1]=="Normal"||parsed[1]=="Dead"||parsed[1]=="Absent")
				{
					return playerInfoInstance.HasFollowerCondition(parsed[1]);
				}

				condition="Uninjured";
			}
			else
			{
				condition=parsed[2];
			}
			
			
			// "Native" accepts a follower of either Aztec or Tribal ethnicity in the given state.
			if(parsed[1]=="Native")
			{
				if(playerInfoInstance.HasFollowerEthnicity(Ethnicity.Aztec,condition)||playerInfoInstance.HasFollowerEthnicity(Ethnicity.Tribal,condition))
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			
			// The word is tried against FollowerType, then FollowerRank, Ethnicity, FollowerGender
			// and FollowerTraits, in that order, and the first enum with a matching member name
			// decides the call.
			foreach (FollowerType followerType in System.Enum.GetValues(typeof(FollowerType))) {
				if(followerType.ToString()==parsed[1])
				{
					return playerInfoInstance.HasFollowerType(followerType,condition);
				}
			}
			
			foreach (FollowerRank followerRank in System.Enum.GetValues(typeof(FollowerRank))) {
				// The hyphenated rank spelling used in data is rewritten to the enum member name
				// before comparing.
				if(followerRank.ToString()==parsed[1].Replace("Man-At-Arms","ManAtArms"))
				{
					return playerInfoInstance.HasFollowerRank(followerRank,condition);
					
				}
			}
			
			foreach (Ethnicity ethnicity in System.Enum.GetValues(typeof(Ethnicity))) {
				if(ethnicity.ToString()==parsed[1])
				{
					return playerInfoInstance.HasFollowerEthnicity(ethnicity,condition);
					
				}
			}
			
			foreach (FollowerGender gender in System.Enum.GetValues(typeof(FollowerGender))) {
				if(gender.ToString()==parsed[1])
				{
					return playerInfoInstance.HasFollowerGender(gender,condition);
					
				}
			}
			
			foreach (FollowerTraits trait in System.Enum.GetValues(typeof(FollowerTraits))) {
				if(trait.ToString()==parsed[1])
				{
					return playerInfoInstance.HasFollowerTrait(trait,condition);
					
				}
			}
			
			
			// A word matching no enum is treated as a follower's name. The IncludeSelected flag is
			// only read from the fourth token.
			if(parsed.Length>3&&parsed[3]=="IncludeSelected")
			{
				return playerInfoInstance.HasFollowerName(parsed[1],condition,true);
			}
			
			return playerInfoInstance.HasFollowerName(parsed[1],condition,false);
		
			
		}
		
		else if (parsed[0]=="HasFollowerStored")
		{
			
			// Tests a follower stored under a key in EventManager.FollowerDictionary. An unknown
			// key is false, and a known key with no state token is true.
			if(eventManager.FollowerDictionary.ContainsKey(parsed[1]))
			{
				if(parsed.Length>2)
				{
					
					if(parsed[2]=="Uninjured")
					{
						
						// The state words mean the same as in FollowerCount. A known state that
						// does not match falls through to the final false.
						if((eventManager.FollowerDictionary[parsed[1]].followerState == FollowerState.Normal && eventManager.FollowerDictionary[parsed[1]].injuryLevel == 0 )) {
							
							return true;
						}
						
					}
					
					else if(parsed[2]=="Injured")
					{
						
						if((eventManager.FollowerDictionary[parsed[1]].followerState == FollowerState.Normal && eventManager.FollowerDictionary[parsed[1]].injuryLevel > 0 ) ) {
							
							
							return true;
						}
						
					}
					
					else if(parsed[2]=="Normal")
					{
						
						if(eventManager.FollowerDictionary[parsed[1]].followerState == FollowerState.Normal) {
							
							return true;
						}
						
					}
					
					else if(parsed[2]=="Dead")
					{
						
						if( eventManager.FollowerDictionary[parsed[1]].followerState == FollowerState.Dead ) {
							
							return true;
						}
						
					}
					
					else if(parsed[2]=="Absent")
					{
						
						if(eventManager.FollowerDictionary[parsed[1]].followerState == FollowerState.Absent ) {
							
							return true;
						}
						
					}
					
					else
					{
						// An unrecognised state word returns false straight away.
						return false;
					}
					
				}
				else
				{
					return true;
				}
			}
			else
			{
				return false;
			}
			
		}
		
		else if (parsed[0]=="HasOfficer")
		{
			
			// True if any Sergeant or Lieutenant is Normal and uninjured; otherwise the branch
			// falls through to the final false.
			foreach (Follower loopFollower in playerInfoInstance.followerList)
			{
				if (loopFollower.followerRank==FollowerRank.Sergeant||loopFollower.followerRank==FollowerRank.Lieutenant)
				{
					if(loopFollower.followerState==FollowerState.Normal && loopFollower.injuryLevel == 0) {
						
						return true;
						
					}
					
				}
				
			}
			
			
		}
		else if (parsed[0]=="HasLowMorale")
		{
			
			
			// PlayerInfo's threshold test only decides whether the condition passes. The follower
			// chosen is found separately below, so it may differ from the one that test returned.
			Follower badMorale = playerInfoInstance.MoraleLessThan(System.Convert.ToInt32(parsed[1]));
			
			if(badMorale!=null)
			{
				
				Follower lowestMoraleFollower = null;
				int lowestMoraleValue = 1000;
				
				foreach (Follower loopFollower in playerInfoInstance.followerList)
				{
					// Followers already selected are skipped, so each HasLowMorale pass picks a
					// new follower. Starting from 1000 means any Normal follower's morale beats
					// the initial value.
					if(eventManager.SelectedFollowers.Contains(loopFollower))
					{}
					else if(loopFollower.followerState==FollowerState.Normal && loopFollower.followerMorale<lowestMoraleValue) {
						
						
						lowestMoraleFollower = loopFollower;
						lowestMoraleValue = loopFollower.followerMorale;
						
						
						
					}	
					
				}
				
				// The chosen follower is recorded and appended to SelectedFollowers, so this check
				// changes state that later follower-index conditions read.
				eventManager.LastFollowerChosen=lowestMoraleFollower;
				eventManager.SelectedFollowers.Add(eventManager.LastFollowerChosen); 
				
				return true;				
				
				
			}
			
			
			return false;
			
			
		}
		else if(parsed[0]=="HasAssignedTask")
		{
			// "Tinkering" matches any follower crafting or inventing. Any other word is matched
			// against assigned tasks, contextual tasks and the action name itself.
			if(parsed[1]=="Tinkering")
			{
				foreach (Follower loopFollower in playerInfoInstance.followerList)
				{
					
					if(loopFollower.CurrentAction==Actions.Craft)
					{
						return true;
					}

					if(loopFollower.CurrentAction==Actions.Invent)
					{
						return true;
					}
					
					
				}
				
				return false;
			}
			else
			{
				foreach (Follower loopFollower in playerInfoInstance.followerList)
				{
					
					// For the Tasks action the assigned task's enum name must equal the word
					// exactly.
					if(loopFollower.CurrentAction==Actions.Tasks&&loopFollower.taskAssigned.ToString()==parsed[1])
					{
						return true;
					}
					if(loopFollower.CurrentAction==Actions.Contextual)
					{
						if(loopFollower.contextualTaskAssigned==parsed[1])
						{
							return true;
						}
						// Any contextual memorial-service task matches the single underscored
						// keyword, whatever name follows the prefix.
						if((loopFollower.contextualTaskAssigned.StartsWith("Arrange memorial service for ")) && parsed[1]=="Arrange_memorial_service")
						{
							return true;
						}
					}
					// This also lets the word name a bare action, checked for every follower
					// whatever that follower's action.
					if(loopFollower.CurrentAction.ToString()==parsed[1])
					{
						return true;
					}
					
				}
			}
			
			
		}
		
		
		
		
		
		
		
		else if(parsed[0]=="Burying")
		{
			// If the word names a trait, matched case-insensitively, the check passes when some
			// follower's memorial-service task text contains the given name of any follower who
			// has that trait.
			foreach (FollowerTraits trait in System.Enum.GetValues(typeof(FollowerTraits)))
			{


				if(trait.ToString().ToLower()==parsed[1].ToLower())
				{
					List<Follower> followersWithGivenTrait = new List<Follower>();

					//Adding to list of all followers with trait:
					foreach (Follower loopFollower in playerInfoInstance.followerList)
					{
						if (loopFollower.followerTraits.Contains(trait))
						{
							followersWithGivenTrait.Add(loopFollower);
						}
							
					}

					foreach (Follower loopFollower in playerInfoInstance.followerList)
					{

						if (loopFollower.CurrentAction == Actions.Contextual )
						{
							// Each contextual task found, and each memorial service, is written to
							// the error log as a trace.
							Debug.LogError("Found contextual task for: "+loopFollower.GetFullName());
							if(loopFollower.contextualTaskAssigned.StartsWith("Arrange memorial service for "))
							{
								Debug.LogError("Found memorial service!");
							foreach (Follower followerTarget in followersWithGivenTrait)
								{
									if(loopFollower.contextualTaskAssigned.Contains(followerTarget.followerGivenName))
										return true;

								}
							}

						}

					
						
						
					}
					
					// A trait word that matches no memorial task returns false here and never
					// reaches the name search below.
					return false;

				}

				
			}
			
			
			// Otherwise the word is taken as a name fragment and searched for in the text of
			// memorial-service tasks.
			foreach (Follower loopFollower in playerInfoInstance.followerList)
			{
				if (loopFollower.CurrentAction == Actions.Contextual )
				{
					if(loopFollower.contextualTaskAssigned.StartsWith("Arrange memorial service for ") && loopFollower.contextualTaskAssigned.Contains(parsed[1]))
						return true;
					
					
				}
				
			}
			
			return false;
			
			
		}
		
		
		else if(parsed[0]=="followerType"&&eventManager.SelectedFollowers.Count>0)
		{
			// Forms: "followerType == X" tests the last selected follower, and "followerType N ==
			// X" tests the Nth, counting from 1. With no selected followers this branch is
			// skipped, and the call ends at the final false.
			if (parsed[1]=="==")
			{
				if(eventManager.SelectedFollowers[eventManager.SelectedFollowers.Count-1].followerType.ToString()==parsed[2])
					
					return true;
				else
					return false;
				
				
				
			}
			
			
			int intResult=1;
			if(int.TryParse(parsed[1],out intResult))
			{
				// An index larger than the selection fails rather than reading past the list; an
				// index of 0 or below is not guarded here.
				if(eventManager.SelectedFollowers.Count >= intResult)
				{
					if (parsed[2]=="==")
					{
						if(eventManager.SelectedFollowers[intResult-1].followerType.ToString()==parsed[3])
							
							return true;
						else
							return false;
						
					}
					
					else
						return false;
					
				}
				else
					return false;
			}
			
			else
				return false;
			
		}
		
		else if(parsed[0]=="followerTypePair"&&eventManager.SelectedFollowers.Count>0)
		{
			
			if (parsed[1]=="==")
			{
				// Types are compared in pairs: Soldier/Champion as "Soldier", Hunter/Trapper as
				// "Hunter", Scout/Warrior as "Scout", Doctor/Shaman as "Doctor" and
				// Scholar/Civilian as "Scholar". Amazon matches only itself. Example: a selected
				// Shaman passes "followerTypePair == Doctor".
				FollowerType typeRank = eventManager.SelectedFollowers[eventManager.SelectedFollowers.Count-1].followerType;
				
				
				if(typeRank==FollowerType.Soldier || typeRank==FollowerType.Champion)
				{
					if(parsed[2]=="Soldier")
						
						return true;
				}
				
				if(typeRank==FollowerType.Hunter || typeRank==FollowerType.Trapper)
				{
					if(parsed[2]=="Hunter")
						
						return true;
				}
				
				if(typeRank==FollowerType.Scout || typeRank==FollowerType.Warrior)
				{
					if(parsed[2]=="Scout")
						
						return true;
				}
				
				if(typeRank==FollowerType.Doctor || typeRank==FollowerType.Shaman)
				{
					if(parsed[2]=="Doctor")
						
						return true;
				}
				
				if(typeRank==FollowerType.Scholar || typeRank==FollowerType.Civilian)
				{
					if(parsed[2]=="Scholar")
						
						return true;
				}
				
				if(typeRank==FollowerType.Amazon && parsed[2]=="Amazon")
				{
					return true;
				}
				
				return false;
				
			}
			
			
			
			
			int intResult=1;
			
			if(int.TryParse(parsed[1],out intResult))
			{
				if(eventManager.SelectedFollowers.Count >= intResult)
				{
					if (parsed[2]=="==")
					{
						// The indexed form uses the same pairing, reading the target word from the
						// fourth token.
						FollowerType typeRank = eventManager.SelectedFollowers[intResult-1].followerType;
						
						
						if(typeRank==FollowerType.Soldier || typeRank==FollowerType.Champion)
						{
							if(parsed[3]=="Soldier")
								
								return true;
						}
						
						if(typeRank==FollowerType.Hunter || typeRank==FollowerType.Trapper)
						{
							if(parsed[3]=="Hunter")
								
								return true;
						}
						
						if(typeRank==FollowerType.Scout || typeRank==FollowerType.Warrior)
						{
							if(parsed[3]=="Scout")
								
								return true;
						}
						
						if(typeRank==FollowerType.Doctor || typeRank==FollowerType.Shaman)
						{
							if(parsed[3]=="Doctor")
								
								return true;
						}
						
						if(typeRank==FollowerType.Scholar || typeRank==FollowerType.Civilian)
						{
							if(parsed[3]=="Scholar")
								
								return true;
						}
						
						if(typeRank==FollowerType.Amazon && parsed[3]=="Amazon")
						{
							return true;
						}
						
						return false;
						
						
						
					}
					
					else
						return false;
					
				}
				else
					return false;
			}
			
			else
				return false;
			
			
		}
		
		
		else if(parsed[0]=="followerEthnicity"&&eventManager.SelectedFollowers.Count>0)
		{
			// Same two forms as followerType, comparing the ethnicity enum name exactly.
			if (parsed[1]=="==")
			{
				if(eventManager.SelectedFollowers[eventManager.SelectedFollowers.Count-1].followerEthnicity.ToString()==parsed[2])
					
					return true;
				else
					return false;
				
				
				
			}
			
			
			int intResult=1;
			if(int.TryParse(parsed[1],out intResult))
			{
				if(eventManager.SelectedFollowers.Count >= intResult)
				{
					if (parsed[2]=="==")
					{
						if(eventManager.SelectedFollowers[intResult-1].followerEthnicity.ToString()==parsed[3])
							
							return true;
						else
							return false;
						
					}
					
					else
						return false;
					
				}
				else
					return false;
			}
			
			else
				return false;
			
		}
		
		else if(parsed[0]=="followerGender"&&eventManager.SelectedFollowers.Count>0)
		{
			// Same two forms again, comparing the gender enum name exactly.
			if (parsed[1]=="==")
			{
				if(eventManager.SelectedFollowers[eventManager.SelectedFollowers.Count-1].followerGender.ToString()==parsed[2])
					
					return true;
				else
					return false;
				
				
				
			}
			
			
			int intResult=1;
			if(int.TryParse(parsed[1],out intResult))
			{
				if(eventManager.SelectedFollowers.Count >= intResult)
				{
					if (parsed[2]=="==")
					{
						if(eventManager.SelectedFollowers[intResult-1].followerGender.ToString()==parsed[3])
							
							return true;
						else
							return false;
						
					}
					
					else
						return false;
					
				}
				else
					return false;
			}
			
			else
				return false;
			
		}
		
		else if(parsed[0]=="followerTask")
		{
			
			// The target follower comes from "==", meaning the last selected, from a 1-based
			// index, or from a given name in the follower list. The task word is always read from
			// the last token.
			Follower target = null;
			
			if(parsed[1]=="==")
			{
				target = eventManager.SelectedFollowers[eventManager.SelectedFollowers.Count-1];
				
			}
			
			else
			{
				
				int result;
				
				if(int.TryParse(parsed[1],out result))
				{
					
					if(eventManager.SelectedFollowers.Count >= result)
					{
						target = eventManager.SelectedFollowers[result-1];
						
					}
					
					else
						return false;
					
					
				}
				
				else
				{
					
					// The first follower with that given name is used; a later follower with the
					// same name is never checked.
					foreach (Follower followerLoop in playerInfoInstance.followerList)
					{
						
						if(followerLoop.followerGivenName==parsed[1])
						{
							target = followerLoop;
							break;
						}
					}
					
					
				}
				
				
				
				
			}
			
			if (target!=null)
			{
				// Tinkering accepts crafting or inventing. A follower doing neither goes on to the
				// normal checks below.
				if(parsed[parsed.Length-1]=="Tinkering")
				{
					if(target.CurrentAction==Actions.Craft)
					{
						return true;
					}
					
					if(target.CurrentAction==Actions.Invent)
					{
						return true;
					}
				}


				// A Tasks or Contextual follower whose task does not match falls through to the
				// final false.
				if(target.CurrentAction==Actions.Tasks)
				{
					if(target.taskAssigned.ToString()==parsed[parsed.Length-1])
					{
						return true;
					}
				}
				
				else if(target.CurrentAction==Actions.Contextual)
				{
					if(target.contextualTaskAssigned==parsed[parsed.Length-1])
					{
						return true;
					}
				}
				else
				{
					if(target.CurrentAction.ToString()==parsed[parsed.Length-1])
					{
						return true;
					}
					else
						return false;
				}
				
				
			}
			else
			{
				// Raised when neither a follower at the index nor one with that name was found.
				Debug.LogError("followerTask condition in "+eventManager.Title+" couldn't find a follower to check, revise XML!");
				return false;
			}
			
			
			
		}
		
		
		else if(parsed[0]=="followerTrait")
		{
			
			// "followerTrait == T" looks for the trait on the last selected follower, and
			// "followerTrait N == T" on the Nth; trait names must match exactly.
			if(parsed[1]=="==") 
			{
				foreach (FollowerTraits trait in eventManager.SelectedFollowers[eventManager.SelectedFollowers.Count-1].followerTraits)
				{
					
					//Been assigned followers
					if(trait.ToString()==parsed[2])
					{
						return true;
					}
				}
				return false;
			}
			else
				
			{
				int result;
				if(int.TryParse(parsed[1],out result))
				{
					
					if(eventManager.SelectedFollowers.Count >= result)
					{
						if (parsed[2]=="==")
						{
							foreach (FollowerTraits trait in eventManager.SelectedFollowers[result-1].followerTraits)
							{
								
								//Been assigned followers
								if(trait.ToString()==parsed[3])
								{
									return true;
								}
							}
							return false;
							
						}
						
						else
							return false;
							
							
					}
					
					else
						return false;
					
					
				}
				
				else
					return false;
				
			}
			
		}
		
		
		
		else if(parsed[0]=="followerMorale")
		{
			
			// Three forms set the target morale: "followerMorale op Band" for the last selected,
			// "followerMorale N == op Band" for the Nth selected, and "followerMorale Name op
			// Band" for a follower found by given name.
			int targetMorale = 0;
			
			string symbol;
			
			string comparison; 
			
			if(parsed[1]=="=="||parsed[1]==">" ||parsed[1]=="<")
			{
				if(eventManager.SelectedFollowers.Count>0)
				{
					targetMorale = eventManager.SelectedFollowers[eventManager.SelectedFollowers.Count-1].followerMorale; 
					symbol = parsed[1];
					comparison = parsed[2];
				}
				else 
				{
					Debug.LogError("followerMorale condition in "+eventManager.Title+" no followers in selected follower list, revise XML!");
					return false; 
					
				}
			}
			
			else {
				
				int result;
				
				if(int.TryParse(parsed[1],out result))
				{
					
					if(eventManager.SelectedFollowers.Count >= result)
					{
						if (parsed[2]=="==")
						{
							targetMorale = eventManager.SelectedFollowers[result-1].followerMorale; 
							
							
							
						}
						else {
							Debug.LogError("followerMorale condition in "+eventManager.Title+" syntax error, revise XML!");
							return false; 
							
						}
						
						
					}
					
					else {
						Debug.LogError("followerMorale condition in "+eventManager.Title+" not enough followers in selected follower list, revise XML!");
						return false; 
						
					}
					
				}
				
				else
				{
					
					bool nameFound=false;
					
					foreach (Follower loopFollower in playerInfoInstance.followerList)
					{
						
						if(loopFollower.followerGivenName==parsed[1]) 
						{
							targetMorale = loopFollower.followerMorale; 
							nameFound=true;
							break;
							
						}
						
					}
					
					
					if(!nameFound)
					{
						Debug.LogError("followerMorale condition in "+eventManager.Title+" whatever you were trying to do, it didn't work. Revise XML!");
						return false; 
						
					}
					
					
				}
				
				// Re-parsing the first token tells the index form from the name form, which fixes
				// where the operator and band word sit.
				symbol = int.TryParse(parsed[1],out result) ? parsed[3] : parsed[2];
				comparison = int.TryParse(parsed[1],out result) ? parsed[4] : parsed[3];
				
			}
			
			
			int targetMoraleDesc=0;
			
			
			// Negative morale is banded by its ratio to the leadership stat. Example: morale -5
			// with leadership 10 gives -0.5, which is band 1. A leadership of 0 makes the float
			// ratio negative infinity, which is band 0.
			if(targetMorale<0)
			{
				float inactModifier = ((float)targetMorale)/((float)playerInfoInstance.statLeadership);
				
				if(inactModifier<=-0.9){
					
					targetMoraleDesc=0; 
				}
				else if(inactModifier<=-0.5)
					targetMoraleDesc=1;
				else if(inactModifier<=-0.1)
					targetMoraleDesc=2;
				else
					targetMoraleDesc=3;  
				
				
				
			}
			else
			{
				
				
				// Non-negative morale is banded as 0 to 1 gives 3, 2 to 4 gives 4, 5 to 7 gives 5,
				// 8 to 10 gives 6, and above 10 gives 7.
				if(targetMorale>10)
				{
					targetMoraleDesc=7; 
					
				}
				
				else if(targetMorale>7)
				{
					targetMoraleDesc=6; 
				}
				
				else if(targetMorale>4)
				{
					
					targetMoraleDesc=5; 
				}
				
				else if(targetMorale>1)
				{
					
					targetMoraleDesc=4;
				}
				else
				{
					targetMoraleDesc=3; 
				}
				
			}
			
			
			// The band word maps onto the same 0 to 7 scale; an unrecognised word keeps the
			// default of 3.
			int moraleDesc = 3;
			
			
			
			
			if(comparison=="Mutinous")
			moraleDesc=0;
			if(comparison=="Dismayed")
			moraleDesc=1;
			if(comparison=="Disillusioned")
			moraleDesc=2;
			if(comparison=="Hesitant")
			moraleDesc=3;
			if(comparison=="Loyal")
			moraleDesc=4;
			if(comparison=="Enthusiastic")
			moraleDesc=5;
			if(comparison=="Unwavering")
			moraleDesc=6;
			if(comparison=="Devoted")
			moraleDesc=7;
			
			// Only > and < compare bands. An "==" operator, which the first form accepts, reaches
			// the final false.
			if(symbol==">")
			{
				if(targetMoraleDesc>moraleDesc)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			
			else if(symbol=="<")
			{
				if(targetMoraleDesc<moraleDesc)
				{
					return true;
				}
				else
				{
					return false;
				}
				
			}
			
			
			
			
		}
		
		
		
		else if(parsed[0]=="playerGender")
		{
			if(parsed[1]=="==") 
			{
				if(playerInfoInstance.gender.ToString()==parsed[2])
				{
					return true;
				}
				else
					return false;
			}
			
			else
				return false;
			
		}
		
		else if(parsed[0]=="playerRegion")
		{
			if(parsed[1]=="==") 
			{
				if(playerInfoInstance.CurrentWorldArea.ToString()==parsed[2])
				{
					return true;
				}
				else
					return false;
			}
			
			else
				return false;
			
		}
		
		else if(parsed[0]=="AverageMorale")
		{
			
			
			
			// The mean of morale over Normal followers is placed in the same bands as a single
			// follower's morale.
			int count = 0;
			int moraleValue = 0; 
			
			foreach (Follower loopFollower in playerInfoInstance.followerList)
			{
				
				if(loopFollower.followerState==FollowerState.Normal) 
				{
					count++; 
					moraleValue += loopFollower.followerMorale; 
					
					
				}
				
				
				
			}
			
			
			int totalMorale; 
			
			// Integer division truncates toward zero. Example: morale 5, 4 and -2 give 7 / 3 = 2,
			// which is band 4. With no Normal followers the sum stays 0, which is band 3.
			if (count != 0)
				totalMorale = moraleValue / count;
			else
			{
				totalMorale = moraleValue; 
			}
			
			
			int targetMoraleDesc=0;
			
			if(totalMorale<0)
			{			
				
				float inactModifier = ((float)totalMorale)/((float)playerInfoInstance.statLeadership);
				
				if(inactModifier<=-0.9){
					
					
					targetMoraleDesc=0; 
				}
				else if(inactModifier<=-0.5)
					targetMoraleDesc=1;
				else if(inactModifier<=-0.1)
					targetMoraleDesc=2;
				else
					targetMoraleDesc=3;  
				
			}
			else
			{
				
				
				if(totalMorale>10)
				{
					targetMoraleDesc=7; 
					
				}
				
				else if(totalMorale>7)
				{
					targetMoraleDesc=6; 
				}
				
				else if(totalMorale>4)
				{
				
					targetMoraleDesc=5; 
				}
				
				else if(totalMorale>1)
				{
				
					targetMoraleDesc=4;

				}
				else
				{
					targetMoraleDesc=3;
				}
				
			}
						
			// The band word is read from the third token, with the same mapping and the same
			// default of 3.
			int moraleDesc = 3;
			
			if(parsed[2]=="Mutinous")
				moraleDesc=0;
			if(parsed[2]=="Dismayed")
				moraleDesc=1;
			if(parsed[2]=="Disillusioned")
				moraleDesc=2;
			if(parsed[2]=="Hesitant")
				moraleDesc=3;
			if(parsed[2]=="Loyal")
				moraleDesc=4;
			if(parsed[2]=="Enthusiastic")
				moraleDesc=5;
			if(parsed[2]=="Unwavering")
				moraleDesc=6;
			if(parsed[2]=="Devoted")
				moraleDesc=7;
			
			
			
			// As with followerMorale, any operator other than > or < falls through to the final
			// false.
			if(parsed[1]==">")
			{

				if(targetMoraleDesc>moraleDesc)
				{

					return true;
				}
				else
				{

					return false;
				}
			}
			
			else if(parsed[1]=="<")
			{
				if(targetMoraleDesc<moraleDesc)
				{

					return true;
				}
				else
				{
					
					return false;
				}
				
			}
		}
		
		else if (parsed[0]=="HasItem")
		{
			
			// Matches the item type name case-insensitively, first in the inventory and then in
			// equipped items.
			foreach (InventoryItemStack itemLoop in playerInfoInstance.itemsInventoryList)
			{
				if(itemLoop.Item.type.ToString().ToLower()==parsed[1].ToLower())
				{
					return true;
				}
			}
			
			
			foreach (InventoryItemStack itemLoop in playerInfoInstance.itemsEquippedList)
			{
				if(itemLoop.Item.type.ToString().ToLower()==parsed[1].ToLower())
				{
					return true;
				}
			}
			
			
			return false;
			
		}
		
		else if (parsed[0]=="HasRecipe")
		{
			// Matches a known crafting recipe by enum name, case-insensitively.
			foreach (CraftableItemType itemLoop in playerInfoInstance.Listcraftingrecipes)
			{
				if(itemLoop.ToString().ToLower()==parsed[1].ToLower())
				{
					return true;
				}
			}

			
			return false;
			
		}
		
		else if (parsed[0]=="Discoveries")
		{
			// Both forms hand the comparison to PlayerInfo; Convert.ToInt32 throws on a
			// non-numeric value, and other operators end at the final false.
			if(parsed[1]==">")
			{
				
				return playerInfoInstance.CheckDiscoveriesGreater(System.Convert.ToInt32(parsed[2]));
				
				
				
			}
			
			else if(parsed[1]=="<")
			{
				return playerInfoInstance.CheckDiscoveriesLess(System.Convert.ToInt32(parsed[2]));
				
				
			}
		}
		
		else if (parsed[0]=="Experience")
		{
			// Same shape as Discoveries, using the experience checks.
			if(parsed[1]==">")
			{
				
				return playerInfoInstance.CheckExperienceGreater(System.Convert.ToInt32(parsed[2]));
				
				
				
			}
			
			else if(parsed[1]=="<")
			{
				return playerInfoInstance.CheckExperienceLess(System.Convert.ToInt32(parsed[2]));
				
				
			}
		}
		
		else if (parsed[0]==Resource.resourceValuables.ToString())
		{
			// The first token must equal the Resource enum member name exactly, such as
			// "resourceValuables". < and > compare, and any other operator is treated as equality.
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.resourceValuables < getnumber(parsed[2]))
					
					return true;
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.resourceValuables > getnumber(parsed[2]))
					
					return true;
				
				
			}
			else
			{
				// A failed comparison in any resource or skill branch does not return here but
				// falls to the final false.
				if (playerInfoInstance.resourceValuables == getnumber(parsed[2]))
					
					return true;
			}
			
		}
		else if (parsed[0]==Resource.resourceMedicine.ToString())
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.resourceMedicine < getnumber(parsed[2]))
					
					return true;
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.resourceMedicine > getnumber(parsed[2]))
					return true;
			}
			else
			{
				if (playerInfoInstance.resourceMedicine == getnumber(parsed[2]))
					return true;
			}
			
		}
		else if (parsed[0]==Resource.resourceRations.ToString())
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.resourceRations < getnumber(parsed[2]))
					
					return true;
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.resourceRations > getnumber(parsed[2]))
					
					return true;
			}
			else
			{
				if (playerInfoInstance.resourceRations == getnumber(parsed[2]))
				{
					
					return true;
				}
			}
			
		}
		else if (parsed[0]==Resource.resourceEquipment.ToString())
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.resourceEquipment < getnumber(parsed[2]))
					
					return true;
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.resourceEquipment > getnumber(parsed[2]))
					
					return true;
			}
			else
			{
				if (playerInfoInstance.resourceEquipment == getnumber(parsed[2]))
					
					return true;
			}
			
		}
		
		else if (parsed[0]==Resource.materialWood.ToString())
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.materialWood < getnumber(parsed[2]))
					
					return true;
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.materialWood > getnumber(parsed[2]))
					return true;
			}
			else
			{
				if (playerInfoInstance.materialWood == getnumber(parsed[2]))
					return true;
			}
			
		}
		else if (parsed[0]==Resource.materialMetal.ToString())
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.materialMetal < getnumber(parsed[2]))
					return true;
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.materialMetal > getnumber(parsed[2]))
					return true;

			}
			else
			{
				if (playerInfoInstance.materialMetal == getnumber(parsed[2]))
					return true;
			}
			
		}
		else if (parsed[0]==Resource.materialRope.ToString())
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.materialRope < getnumber(parsed[2]))

					return true;
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.materialRope > getnumber(parsed[2]))
					return true;
			}
			else
			{
				if (playerInfoInstance.materialRope == getnumber(parsed[2]))
					
					return true;
			}
			
		}
		else if (parsed[0]==Resource.materialOil.ToString())
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.materialOil < getnumber(parsed[2]))

					return true;
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.materialOil > getnumber(parsed[2]))
					return true;

			}
			else
			{
				if (playerInfoInstance.materialOil == getnumber(parsed[2]))
					
					return true;
			}
			
		}
		else if (parsed[0]==Resource.materialMeat.ToString())
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.materialMeat < getnumber(parsed[2]))
					return true;
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.materialMeat > getnumber(parsed[2]))
					return true;

			}
			else
			{
				if (playerInfoInstance.materialMeat == getnumber(parsed[2]))
					
					return true;
			}
			
		}
		else if (parsed[0]==Resource.materialHerbs.ToString())
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.materialHerbs < getnumber(parsed[2]))
					
					return true;
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.materialHerbs > getnumber(parsed[2]))
					return true;
				
			}
			else
			{
				if (playerInfoInstance.materialHerbs == getnumber(parsed[2]))
					return true;
			}
			
		}
		
		else if (parsed[0]=="TileFood")
		{
			// Tile food bands: above 15 is High, 10 to 15 is Medium and below 10 is Low, so each
			// value falls in exactly one band.
			TileBehaviour selectedTile = GamePlay.instance.GetTileAt();
			if(parsed[1]=="High")
			{
				if(selectedTile.Food>15)
					return true;
				else
					return false;
			}
			else if (parsed[1]=="Medium")
			{
				if(selectedTile.Food>9&&selectedTile.Food<16)
					return true;
				else
					return false;
			}
			else if (parsed[1]=="Low")
			{
				if(selectedTile.Food<10)
					return true;
				else
					return false;
			}
			else
				return false;
			
		}
		
		else if (parsed[0]=="Check")
		{
			
			// Each stat has its own difficulty ladder. An unknown stat or difficulty word keeps
			// the default of 8.
			int difficulty = 8;
			
			switch (parsed[1]) {
				
				
			case "Tactics":
				if(parsed[2]=="Easy")
				{
					difficulty = 3;
				}
				else if(parsed[2]=="Medium")
				{
					difficulty = 8;
				}
				else if(parsed[2]=="Hard")
				{
					difficulty = 13;
				}
				else if(parsed[2]=="VeryHard")
				{
					difficulty = 18;
				}
				else if(parsed[2]=="Extreme")
				{
					difficulty = 30;
				}
				break;
			case "Diplomacy":
				
				if(parsed[2]=="Easy")
				{
					difficulty = 0;
				}
				else if(parsed[2]=="Medium")
				{
					difficulty = 4;
				}
				else if(parsed[2]=="Hard")
				{
					difficulty = 9;
				}
				else if(parsed[2]=="VeryHard")
				{
					difficulty = 14;
				}
				else if(parsed[2]=="Extreme")
				{
					difficulty = 22;
				}
				break;
			case "Healing":
				if(parsed[2]=="Easy")
				{
					difficulty = 0;
				}
				else if(parsed[2]=="Medium")
				{
					difficulty = 4;
				}
				else if(parsed[2]=="Hard")
				{
					difficulty = 9;
				}
				else if(parsed[2]=="VeryHard")
				{
					difficulty = 14;
				}
				else if(parsed[2]=="Extreme")
				{
					difficulty = 22;
				}
				break;
				
			case "Survival":
				if(parsed[2]=="Easy")
				{
					difficulty = 3;
				}
				else if(parsed[2]=="Medium")
				{
					difficulty = 8;
				}
				else if(parsed[2]=="Hard")
				{
					difficulty = 13;
				}
				else if(parsed[2]=="VeryHard")
				{
					difficulty = 18;
				}
				else if(parsed[2]=="Extreme")
				{
					difficulty = 24;
				}
				break;
			case "Scouting":
				if(parsed[2]=="Easy")
				{
					difficulty = 3;
				}
				else if(parsed[2]=="Medium")
				{
					difficulty = 8;
				}
				else if(parsed[2]=="Hard")
				{
					difficulty = 13;
				}
				else if(parsed[2]=="VeryHard")
				{
					difficulty = 18;
				}
				else if(parsed[2]=="Extreme")
				{
					difficulty = 24;
				}
				break;
				
			case "Leadership":
				if(parsed[2]=="Easy")
				{
					difficulty = 3;
				}
				else if(parsed[2]=="Medium")
				{
					difficulty = 8;
				}
				else if(parsed[2]=="Hard")
				{
					difficulty = 13;
				}
				else if(parsed[2]=="VeryHard")
				{
					difficulty = 18;
				}
				else if(parsed[2]=="Extreme")
				{
					difficulty = 28;
				}
				break;
				
				
			default:

				break;
			}
			
			
			int skillResult = 0;
			
			// Extreme uses its difficulty as a fixed target; every other level asks GamePlay for a
			// random target built from the range difficulty to difficulty plus 5.
			if(parsed[2]=="Extreme")
			{
				skillResult=difficulty;
			}
			else
			{
				skillResult = GamePlay.instance.GetRandomNumberSkill(difficulty,difficulty+5);
			}
			
				Debug.Log("Skill check difficulty: "+skillResult);
			
			// The stat passes when it is at least the target. Example: Diplomacy Hard needs at
			// least 9 at minimum; Tactics Extreme needs exactly 30 or more. An unknown stat ends
			// at the final false.
			if(parsed[1]=="Tactics")
			{
				if(playerInfoInstance.statTactics>=skillResult)
				{


					return true;
				}
				else
					return false;
				
			}
			
			else if(parsed[1]=="Diplomacy")
			{
				if(playerInfoInstance.statDiplomacy>=skillResult)
				{

					return true;
				}
				else
					return false;
				
			}
			
			else if(parsed[1]=="Healing")
			{
				
				
				if(playerInfoInstance.statHealing>=skillResult)
				{

					return true;
				}
				else
					return false;
				
			}
			
			else if(parsed[1]=="Survival")
			{
				if(playerInfoInstance.statSurvival>=skillResult)
				{

					return true;
				}
				else
					return false;
				
			}
			
			else if(parsed[1]=="Scouting")
			{
				if(playerInfoInstance.statScouting>=skillResult)
				{

					return true;
				}
				else
					return false;
				
			}
			
			else if(parsed[1]=="Leadership")
			{
				if(playerInfoInstance.statLeadership>=skillResult)
				{

					return true;
				}
				else
					return false;
				
			}
			
		}
		
		else if (parsed[0]=="skillTactics")
		{
			// The skill branches share the resource grammar: < and > compare, anything else means
			// equality, and the value goes through int.Parse.
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.skillTactics < getnumber(parsed[2]))
				{
					return true;
				}
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.skillTactics > getnumber(parsed[2]))
				{
					return true;
				}
				
			}
			else
			{
				if (playerInfoInstance.skillTactics == getnumber(parsed[2]))
				{
					return true;
				}
			}
			
		}
		else if (parsed[0]=="skillDiplomacy")
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.skillDiplomacy < getnumber(parsed[2]))
				{
					return true;
				}
			}
			
			else if(parsed[1]==">")
			{
				
				if (playerInfoInstance.skillDiplomacy > getnumber(parsed[2]))
				{
					return true;
				}
			}
			else
			{
				if (playerInfoInstance.skillDiplomacy == getnumber(parsed[2]))
				{
					return true;
				}
			}
			
		}
		else if (parsed[0]=="skillLeadership")
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.skillLeadership < getnumber(parsed[2]))
				{
					return true;
				}
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.skillLeadership > getnumber(parsed[2]))
				{
					return true;
				}
				
			}
			else
			{
				if (playerInfoInstance.skillLeadership == getnumber(parsed[2]))
				{
					return true;
				}
			}
			
		}
		else if (parsed[0]=="skillHunting")
		{
			if(parsed[1]=="<")
			{
				// The skillHunting keyword reads the survival skill, not a separate hunting value.
				if (playerInfoInstance.skillSurvival < getnumber(parsed[2]))
				{
					return true;
				}
			}
			
			else if(parsed[1]==">")
			{
				if (playerInfoInstance.skillSurvival > getnumber(parsed[2]))
				{
					return true;
				}
				
			}
			else
			{
				if (playerInfoInstance.skillSurvival == getnumber(parsed[2]))
				{
					return true;
				}
			}
			
		}
		else if (parsed[0]=="skillHealing")
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.skillHealing < getnumber(parsed[2]))
				{
					return true;
				}
			}
			
			else if(parsed[1]==">")
			{
				
				if (playerInfoInstance.skillHealing > getnumber(parsed[2]))
				{
					return true;
				}
			}
			else
			{
				if (playerInfoInstance.skillHealing == getnumber(parsed[2]))
				{
					return true;
				}
			}
			
		}
		else if (parsed[0]=="skillScouting")
		{
			if(parsed[1]=="<")
			{
				if (playerInfoInstance.skillScouting < getnumber(parsed[2]))
				{
					return true;
				}
			}
			
			else if(parsed[1]==">")
			{
				
				if (playerInfoInstance.skillScouting > getnumber(parsed[2]))
				{
					return true;
				}
			}
			else
			{
				if (playerInfoInstance.skillScouting == getnumber(parsed[2]))
				{
					return true;
				}
			}
			
		}
	
		// Common exit for unknown descriptions and for every branch that did not return true or
		// false itself.
		return false;
	}

	/// <summary>
	/// int.Parse throws on any non-numeric or out-of-range text rather than returning a default.
	/// </summary>
	protected int getnumber(string p)
	{
		return int.Parse(p);
	}
	
	
}
