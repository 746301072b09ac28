/*
 * Picks one follower for an event and records the choice in the scene's EventManager.
 * RandomFollower narrows the player's followers by the first non-empty preference, in the order
 * type, rank, trait, ethnicity. Ethnicity also serves as a prefilter for rank and trait. Any
 * filter that yields nobody falls back to the whole follower list. SelectRandomFollower then
 * applies state and injury requirements, widening in stages until someone qualifies, and stores
 * the pick in SelectedFollowers and LastFollowerChosen. Later calls skip anyone already in
 * SelectedFollowers while other Normal followers remain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NodeRandomFollower
{
	/// <summary>
	/// Resolved once, when the instance is created, so the EventManager must already exist at that
	/// point; every filter below reads its SelectedFollowers.
	/// </summary>
	EventManager eventManager = (EventManager) GameObject.FindObjectOfType(typeof(EventManager));
	
	public NodeRandomFollower()
	{
		
	}
	
	/// <summary>
	/// Only one preference branch runs: a non-empty preferredType wins even when rank, trait or
	/// ethnicity are also set. The injury text is used by the ranked searches and passed on to
	/// SelectRandomFollower.
	/// </summary>
	public void RandomFollower(string preferredType,string preferredRank, string preferredTrait, string preferredEthnicity,string injury)
	{
		PlayerInfo _playerInfo = (PlayerInfo) GameObject.FindObjectOfType(typeof(PlayerInfo));
		
		List<Follower> typeFollowerList = new List<Follower>();
		List<Follower> rankFollowerList = new List<Follower>();
		List<Follower> ethnicityFollowerList = new List<Follower>();
		List<Follower> traitFollowerList = new List<Follower>();
		
		// Returning here ensures SelectRandomFollower never gets an empty player list, which its
		// last-resort random index relies on.
		if(_playerInfo.followerList.Count == 0){
			return;
		}
		
		if(preferredType != string.Empty){
			
			foreach(Follower follower in _playerInfo.followerList){
				if(eventManager.SelectedFollowers.Contains(follower)){
					continue;
				}						
				// Matching is by enum name, so the text must spell the followerType value exactly.
				if(follower.followerType.ToString() == preferredType)
					typeFollowerList.Add(follower);
			}
			
			if(typeFollowerList.Count == 0){
				SelectRandomFollower(_playerInfo.followerList,injury);
			}
			else{
				SelectRandomFollower(typeFollowerList,injury);
			}
		}
		else if(preferredRank != string.Empty){
			
			List<Follower> tempEthnicityFollowerList = new List<Follower>();
			
			// Empty or "None" means no ethnicity prefilter. "Native" matches followers whose
			// ethnicity is None or Tribal, and any other text must equal the enum name.
			if(preferredEthnicity != string.Empty && preferredEthnicity != "None"){
				
				tempEthnicityFollowerList = new List<Follower>();
				//Match Ethnicity
				foreach(Follower follower in _playerInfo.followerList){
					
					if(preferredEthnicity == "Native"){
						if(follower.followerEthnicity == Ethnicity.None || follower.followerEthnicity == Ethnicity.Tribal)
							tempEthnicityFollowerList.Add(follower);				
					}
					else if(follower.followerEthnicity.ToString() == preferredEthnicity)
						tempEthnicityFollowerList.Add(follower);					
				}								
				if(tempEthnicityFollowerList.Count == 0){
					// This shares the player's list instead of copying it; the code below only
					// reads it.
					tempEthnicityFollowerList = _playerInfo.followerList;
				}
				
			}
			else{
				tempEthnicityFollowerList = _playerInfo.followerList;
			}
			
			if(preferredRank == "Highest Ranking"){
				
				// Only followers that are Normal, not yet selected and match the injury request
				// count toward the score, and Recruit or any unlisted rank leaves it at 0. An
				// eligible Veteran and Sergeant give 3, which maps to Sergeant below. With nobody
				// eligible the score stays 0, meaning Recruit.
				int highestRankNum = 0;
				FollowerRank highestRank = FollowerRank.Recruit;
				
				foreach(Follower follower in tempEthnicityFollowerList){
					
					//Check that follower is available for this event
					if(follower.followerState != FollowerState.Normal)
						continue;
					
					if(eventManager.SelectedFollowers.Contains(follower))
						continue;
					
					// Empty injury text is treated as Uninjured, as in SelectRandomFollower.
					if(follower.injuryLevel > 0 && (injury == "Uninjured" || injury == string.Empty) )
						continue;
					if(follower.injuryLevel < 1 && injury == "Injured")
						continue;					
					
					switch(follower.followerRank){
						case FollowerRank.ManAtArms:
							highestRankNum = Mathf.Max(highestRankNum,1);
							break;
						case FollowerRank.Veteran:
							highestRankNum = Mathf.Max(highestRankNum,2);
							break;
						case FollowerRank.Sergeant:
							highestRankNum = Mathf.Max(highestRankNum,3);
							break;
						case FollowerRank.Lieutenant:
							highestRankNum = Mathf.Max(highestRankNum,4);
							break;
						default:
							break;
					}
					
				}
				
				switch(highestRankNum){
					case 0:
						highestRank = FollowerRank.Recruit;
						break;
					case 1:
						highestRank = FollowerRank.ManAtArms;
						break;
					case 2:
						highestRank = FollowerRank.Veteran;
						break;
					case 3:
						highestRank = FollowerRank.Sergeant;
						break;
					case 4:
						highestRank = FollowerRank.Lieutenant;
						break;						
				}
				
				// This second pass skips only followers already selected, so it can collect
				// injured or non-Normal followers of that rank; SelectRandomFollower applies those
				// filters again.
				foreach(Follower follower in tempEthnicityFollowerList){
					
					if(eventManager.SelectedFollowers.Contains(follower)){
						continue;
					}
					
					if(follower.followerRank == highestRank){
						rankFollowerList.Add(follower);
					}
				}				
				
			}
			else if(preferredRank == "Lowest Ranking"){
				
				// The score starts at Lieutenant's 4 and can only drop, so Lieutenants never
				// change it. An eligible ManAtArms and Veteran give 1, which is ManAtArms. The
				// lowestRank set inside the loop is overwritten by the switch below, which decides
				// from the number alone.
				int lowestRankNum = 4;
				FollowerRank lowestRank = FollowerRank.Lieutenant;
				
				foreach(Follower follower in tempEthnicityFollowerList){
					
					//Check that follower is available for this event
					if(follower.followerState != FollowerState.Normal)
						continue;
					
					if(eventManager.SelectedFollowers.Contains(follower))
						continue;
					
					if(follower.injuryLevel > 0 && (injury == "Uninjured" || injury == string.Empty) )
						continue;
					if(follower.injuryLevel < 1 && injury == "Injured")
						continue;					
					
					switch(follower.followerRank){
						case FollowerRank.Sergeant:
							lowestRankNum = Mathf.Min(lowestRankNum,3);
							lowestRank = FollowerRank.Sergeant;
							break;
						case FollowerRank.Veteran:
							lowestRankNum = Mathf.Min(lowestRankNum,2);
							lowestRank = FollowerRank.Veteran;
							break;
						case FollowerRank.ManAtArms:
							lowestRankNum = Mathf.Min(lowestRankNum,1);
							lowestRank = FollowerRank.ManAtArms;
							break;
						case FollowerRank.Recruit:
							lowestRankNum = Mathf.Min(lowestRankNum,0);
							lowestRank = FollowerRank.Recruit;
							break;
						default:
							break;
					}
					
				}
				
				switch(lowestRankNum){
					case 0:
						lowestRank = FollowerRank.Recruit;
						break;
					case 1:
						lowestRank = FollowerRank.ManAtArms;
						break;
					case 2:
						lowestRank = FollowerRank.Veteran;
						break;
					case 3:
						lowestRank = FollowerRank.Sergeant;
						break;
					case 4:
						lowestRank = FollowerRank.Lieutenant;
						break;						
				}
				
				foreach(Follower follower in tempEthnicityFollowerList){
					
					if(eventManager.SelectedFollowers.Contains(follower)){
						continue;
					}

					if(follower.followerRank == lowestRank){
						rankFollowerList.Add(follower);
					}
				}	
				
				
			}
			else{
			
				//Match rank
				foreach(Follower follower in tempEthnicityFollowerList){
					
					if(eventManager.SelectedFollowers.Contains(follower)){
						continue;
					}
					
					// The hyphenated spelling in the preference text is mapped to the enum name
					// ManAtArms before comparing.
					if(follower.followerRank.ToString() == preferredRank.Replace("Man-At-Arms","ManAtArms") )
						rankFollowerList.Add(follower);
				}
			
			}
			
			
			
			
			// If no follower matches the rank, the choice falls back to the full list, ignoring
			// the ethnicity prefilter too.
			if(rankFollowerList.Count == 0){
				SelectRandomFollower(_playerInfo.followerList,injury);
			}
			else{
				SelectRandomFollower(rankFollowerList,injury);
			}
		}
		else if(preferredTrait != string.Empty){
		
			List<Follower> tempEthnicityFollowerList = new List<Follower>();
			
			if(preferredEthnicity != string.Empty && preferredEthnicity != "None"){
				
				tempEthnicityFollowerList = new List<Follower>();
				//Match Ethnicity
				foreach(Follower follower in _playerInfo.followerList){
					
					if(preferredEthnicity == "Native"){
						if(follower.followerEthnicity == Ethnicity.None || follower.followerEthnicity == Ethnicity.Tribal)
							tempEthnicityFollowerList.Add(follower);				
					}
					else if(follower.followerEthnicity.ToString() == preferredEthnicity)
						tempEthnicityFollowerList.Add(follower);					
				}								
				if(tempEthnicityFollowerList.Count == 0){
					tempEthnicityFollowerList = _playerInfo.followerList;
				}
				
			}
			else{
				tempEthnicityFollowerList = _playerInfo.followerList;
			}
			
			
			foreach(Follower follower in tempEthnicityFollowerList){
				
				if(eventManager.SelectedFollowers.Contains(follower)){
					continue;
				}			
				
				// The break adds a follower only once, even when several of its traits match.
				foreach(FollowerTraits trait in follower.followerTraits){
					if(trait.ToString() == preferredTrait){
						traitFollowerList.Add(follower);
						break;
					}
				}
			}
			
			if(traitFollowerList.Count == 0){
				SelectRandomFollower(_playerInfo.followerList,injury);
			}
			else{
				SelectRandomFollower(traitFollowerList,injury);
			}
		}
		else if(preferredEthnicity != string.Empty){
			
			// The ethnicity-only branch uses the same Native rule but no "None" shortcut, so
			// "None" must match the enum name.
			foreach(Follower follower in _playerInfo.followerList){
					
				if(eventManager.SelectedFollowers.Contains(follower)){
					continue;
				}
					
				if(preferredEthnicity == "Native"){
					if(follower.followerEthnicity == Ethnicity.None || follower.followerEthnicity == Ethnicity.Tribal)
						ethnicityFollowerList.Add(follower);				
				}
				else if(follower.followerEthnicity.ToString() == preferredEthnicity)
					ethnicityFollowerList.Add(follower);					
			}						
			
			if(ethnicityFollowerList.Count == 0){
				SelectRandomFollower(_playerInfo.followerList,injury);
			}
			else{
				SelectRandomFollower(ethnicityFollowerList,injury);
			}
		
		}
		else{
		
			// With no preference at all, every follower is a candidate.
			SelectRandomFollower(_playerInfo.followerList,injury);

		}
	}	
	
	/// <summary>
	/// Works in up to four tiers, each of the first three skipping followers already in
	/// SelectedFollowers. Tier one is the given list filtered by Normal state and injury. Tier two
	/// applies the same filters to the whole player list. Tier three takes any Normal follower. The
	/// last resort takes any follower at all.
	/// </summary>
	void SelectRandomFollower(List<Follower> listSource,string injury)
	{
		List<Follower> tempFollowerList = new List<Follower>();
				
		bool doesNeedInjured=false;
		bool doesNeedUninjured=false;
		
		// "Uninjured and Injured" accepts both kinds, "Uninjured" or empty accepts only followers
		// with injuryLevel below 1, and "Injured" accepts only those above 0. Any other text
		// accepts neither, so the first two tiers stay empty and tier three decides.
		if(injury == "Uninjured and Injured"){
			doesNeedUninjured = true;
			doesNeedInjured = true;
		}
		else if(injury == "Uninjured" || injury == string.Empty){
			doesNeedUninjured = true;
		}
		else if(injury == "Injured"){
			doesNeedInjured = true;
		}
			
		foreach(Follower follower in listSource){
			
			//Check that follower is available for this event
			if(eventManager.SelectedFollowers.Contains(follower)){
				continue;
			}
			
			if(follower.followerState == FollowerState.Normal && 
				(follower.injuryLevel < 1 && doesNeedUninjured || follower.injuryLevel > 0 && doesNeedInjured) ){
					tempFollowerList.Add(follower);
			}
			
		}
			
		//未参加のフォロワーを追加
		if(tempFollowerList.Count == 0){
			
			foreach(Follower follower in PlayerInfo.instance.followerList){
				
				if(eventManager.SelectedFollowers.Contains(follower)){
					continue;
				}	
				
				if(follower.followerState == FollowerState.Normal && 
					(follower.injuryLevel == 0 && doesNeedUninjured || follower.injuryLevel > 0 && doesNeedInjured) ){
						tempFollowerList.Add(follower);
				}
				
			}
			
		}
		
		//injuryLevel both 0 and >0, add
		if(tempFollowerList.Count == 0){
			foreach(Follower follower in PlayerInfo.instance.followerList){
				
				if(eventManager.SelectedFollowers.Contains(follower)){
					continue;
				}	
				
				if(follower.followerState == FollowerState.Normal){
						tempFollowerList.Add(follower);
				}
				
			}
		}
		
		//まだ0だったら、無条件に
		if(tempFollowerList.Count > 0){
		
			// Range with int arguments excludes the upper bound, so the index is valid for any
			// non-empty list.
			int randomFollower = UnityEngine.Random.Range(0,tempFollowerList.Count);				
			eventManager.SelectedFollowers.Add(tempFollowerList[randomFollower]);		
			eventManager.LastFollowerChosen = tempFollowerList[randomFollower];
			
		}
		else{
		
			// Reached only when no unselected Normal follower exists; this pick ignores state and
			// prior selection.
			int randomFollower = UnityEngine.Random.Range(0,PlayerInfo.instance.followerList.Count);				
			eventManager.SelectedFollowers.Add(PlayerInfo.instance.followerList[randomFollower]);
			eventManager.LastFollowerChosen = PlayerInfo.instance.followerList[randomFollower];
		
		}				
		
	}
	
}
