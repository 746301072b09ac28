/*
 * Turns one goal entry, given as parallel English, Spanish, German and custom-language XML
 * elements, into localized goal text, then passes it to the goal list, the HUD and the map
 * markers. UpdateGoal reads the title, description, state and location from each language element
 * and fills the follower placeholders in every description. It then runs SpanishParsing over the
 * Spanish and custom text and GermanParsing over the German text to resolve gendered word choices.
 * The final strings and a GoalStatus go to GoalManager.UpdateGoal, and the status and location
 * decide which GridManager markers are toggled and which event becomes the active quest event.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Has no fields, so each UpdateGoal call works only from its arguments and the scene objects it
/// looks up on that call.
/// </summary>
public class NodeGoal {
	
	public NodeGoal() {
	}
	
	/// <summary>
	/// Preconditions: the scene holds an object named WorldManager that carries EventManager and
	/// GoalManager components, and it holds a MainScreenHUD. Any of the four language elements may
	/// be null; a null one is logged and its strings stay empty. tagEvent is the key passed to
	/// GridManager.toggleGoal to switch a marker off when the goal moves or ends.
	/// </summary>
	public void UpdateGoal(XmlElement node, XmlElement node_Es, XmlElement node_DE, XmlElement node_Custom, string tagEvent) {

        EventManager eventManager = GameObject.Find("WorldManager").GetComponent<EventManager>();
		GoalManager goalManager = GameObject.Find("WorldManager").GetComponent<GoalManager>();
		// mainScreenHUD is only touched when the state resolves to Updated or Started, where
		// HighlightButtonInfo is set.
		MainScreenHUD mainScreenHUD = (MainScreenHUD) Object.FindObjectOfType(typeof(MainScreenHUD));

		// These stay empty when node is null. goalState and goalLocation can be overwritten by the
		// language blocks below, so they end up with the last present value in the order English,
		// Spanish, German, custom.
		string goalTitle = string.Empty;
		string goalDescription = string.Empty;
		string goalState = string.Empty;
		string goalLocation = string.Empty;

        // A non-null English element must contain all four children: the XmlElement indexer
        // returns null for a missing child, and reading InnerText from that null throws a
        // NullReferenceException that nothing here catches.
        if (node != null)
        {
            goalTitle = node["Title"].InnerText;
            goalDescription = node["Description"].InnerText;
            goalState = node["State"].InnerText;
            goalLocation = node["Location"].InnerText;
        }
        else
        {
            Debug.LogError("node English is null");
        }

        Debug.Log("goalTitle: " + goalTitle);
        Debug.Log("goalDescription: " + goalDescription);

		// para idioma ESPANOL //
		string goalDescriptionEsp = string.Empty;
		string goalTitleEsp = string.Empty;

        // Each translated element needs both Title and Description. The checks run in order, so
        // only the first missing piece is logged, and in every failing case this language's title
        // and description stay empty.
        if (node_Es == null)
        {
            Debug.LogError("node_Es is null");
        }
        else if (node_Es["Title"] == null)
        {
            Debug.LogError("node_Es[Title] is null: " + node_Es.Name);
        }
        else if (node_Es["Description"] == null)
        {
            Debug.LogError("node_Es[Description] is null");
        }
        else
        {
            goalTitleEsp = node_Es["Title"].InnerText;
            goalDescriptionEsp = node_Es["Description"].InnerText;
            // State and Location are optional in a translation; when present they replace the
            // values read so far.
            if (node_Es["State"] != null)
            {
                goalState = node_Es["State"].InnerText;
            }

            if (node_Es["Location"] != null)
            {
                goalLocation = node_Es["Location"].InnerText;

            }
            Debug.Log("goalTitleEsp: " + goalTitleEsp);
            Debug.Log("goalDescriptionEsp: " + goalDescriptionEsp);
        }

		
		// para idioma DE //
		string goalDescriptionDE = string.Empty;
		string goalTitleDE = string.Empty;

        // Same checks as the Spanish block; a German State or Location overrides both the English
        // and the Spanish value.
        if (node_DE == null)
        {
            Debug.LogError("node_DE is null");
        }
        else if (node_DE["Title"] == null)
        {
            Debug.LogError("node_DE[Title] is null: " + node_DE.Name);
        }
        else if (node_DE["Description"] == null)
        {
            Debug.LogError("node_DE[Description] is null");
        }
        else
        {
            goalTitleDE = node_DE["Title"].InnerText;
            goalDescriptionDE = node_DE["Description"].InnerText;
            if (node_DE["State"] != null)
            {
                goalState = node_DE["State"].InnerText;
            }
            if (node_DE["Location"] != null)
            {
                goalLocation = node_DE["Location"].InnerText;
            }
            Debug.Log("goalTitlenode_DE: " + goalTitleDE);
            Debug.Log("goalDescriptionode_DE: " + goalDescriptionDE);
        }

		// para idioma Custom //
		string goalDescriptionCustom = string.Empty;
		string goalTitleCustom = string.Empty;

        // Read last, so a custom State or Location wins over every earlier language and drives the
        // status and markers below.
        if (node_Custom == null)
        {
            Debug.LogError("node_Custom is null");
        }
        else if (node_Custom["Title"] == null)
        {
            Debug.LogError("node_Custom[Title] is null: " + node_Custom.Name);
        }
        else if (node_Custom["Description"] == null)
        {
            Debug.LogError("node_Custom[Description] is null");
        }
        else
        {
            goalTitleCustom = node_Custom["Title"].InnerText;
            goalDescriptionCustom = node_Custom["Description"].InnerText;
            if (node_Custom["State"] != null)
            {
                goalState = node_Custom["State"].InnerText;
            }
            if (node_Custom["Location"] != null)
            {
                goalLocation = node_Custom["Location"].InnerText;
            }
            Debug.Log("goalTitlenode_Custom: " + goalTitleCustom);
            Debug.Log("goalDescriptionode_Custom: " + goalDescriptionCustom);
        }


		// merge info for followers
		string Fhe = string.Empty;
		string Fheim = string.Empty;
		string Fheis = string.Empty;
		List<FollowerGender> Fgenders = new List<FollowerGender> ();
		
		// Placeholders are numbered from 1: follower i fills FNameFirst, FName, FNameLast and the
		// pronoun tags ending in i+1. With two followers, FNameFirst1 takes the first follower's
		// given name and FNameFirst2 the second's. With no selected followers the loop is skipped,
		// and every placeholder stays in the text.
		for (int i=0; i<eventManager.SelectedFollowers.Count; i++) {
			// For a female follower, Ffear is appended to the follower-type translation key,
			// giving the type name followed by fem.
			string Ffear = string.Empty;
			if (eventManager.SelectedFollowers [i].followerGender == FollowerGender.Male) {
				Fhe = "he";
				Fheim = "him";
				Fheis = "his";
				Fgenders.Add(FollowerGender.Male);
			} else {
				Fhe = "she";
				Fheim = "her";
				Fheis = "her";
				Ffear = "fem";
				Fgenders.Add(FollowerGender.Female);
			}
			goalDescription = goalDescription.Replace ("FNameFirst" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName);
			// FType, FRank and ManAtArms carry no index and are filled from LastFollowerChosen,
			// not from follower i. String.Replace replaces every occurrence, so these placeholders
			// are all consumed on the first pass (i = 0). As a result, the fem suffix on the type
			// key comes from the first selected follower's gender.
			goalDescription = goalDescription.Replace ("FType", LanguageHandler.Instance.ShowTranslation (eventManager.LastFollowerChosen.followerType.ToString () + Ffear, LanguagesSupported.en, false));
			goalDescription = goalDescription.Replace ("FRank", LanguageHandler.Instance.ShowTranslation (eventManager.LastFollowerChosen.followerRank.ToString (), LanguagesSupported.en, false));
			goalDescription = goalDescription.Replace ("ManAtArms", LanguageHandler.Instance.ShowTranslation ("ManAtArms", LanguagesSupported.en, false));

			goalDescriptionEsp = goalDescriptionEsp.Replace ("FNameFirst" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName);
			goalDescriptionEsp = goalDescriptionEsp.Replace ("FType", LanguageHandler.Instance.ShowTranslation (eventManager.LastFollowerChosen.followerType.ToString () + Ffear, LanguagesSupported.es, false));
			goalDescriptionEsp = goalDescriptionEsp.Replace ("FRank", LanguageHandler.Instance.ShowTranslation (eventManager.LastFollowerChosen.followerRank.ToString (), LanguagesSupported.es, false));
			goalDescriptionEsp = goalDescriptionEsp.Replace ("ManAtArms", LanguageHandler.Instance.ShowTranslation ("ManAtArms", LanguagesSupported.es, false));

			goalDescriptionDE = goalDescriptionDE.Replace ("FNameFirst" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName);
			goalDescriptionDE = goalDescriptionDE.Replace ("FType", LanguageHandler.Instance.ShowTranslation (eventManager.LastFollowerChosen.followerType.ToString () + Ffear, LanguagesSupported.de, false));
			goalDescriptionDE = goalDescriptionDE.Replace ("FRank", LanguageHandler.Instance.ShowTranslation (eventManager.LastFollowerChosen.followerRank.ToString (), LanguagesSupported.de, false));
			goalDescriptionDE = goalDescriptionDE.Replace ("ManAtArms", LanguageHandler.Instance.ShowTranslation ("ManAtArms", LanguagesSupported.de, false));
			
			goalDescriptionCustom = goalDescriptionCustom.Replace ("FNameFirst" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName);
			goalDescriptionCustom = goalDescriptionCustom.Replace ("FType", LanguageHandler.Instance.ShowTranslation (eventManager.LastFollowerChosen.followerType.ToString () + Ffear, LanguagesSupported.custom, false));
			goalDescriptionCustom = goalDescriptionCustom.Replace ("FRank", LanguageHandler.Instance.ShowTranslation (eventManager.LastFollowerChosen.followerRank.ToString (), LanguagesSupported.custom, false));
			goalDescriptionCustom = goalDescriptionCustom.Replace ("ManAtArms", LanguageHandler.Instance.ShowTranslation ("ManAtArms", LanguagesSupported.custom, false));
			// A follower with no family name gets the given name for both FName and FNameLast.
			// Otherwise FName becomes the given and family names joined by a space: given A with
			// family B yields A B for FName1 and B for FNameLast1.
			if (eventManager.SelectedFollowers [i].followerFamilyName != string.Empty) {
				goalDescription = goalDescription.Replace ("FName" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName + " " + eventManager.SelectedFollowers [i].followerFamilyName);
				goalDescription = goalDescription.Replace ("FNameLast" + (i + 1), eventManager.SelectedFollowers [i].followerFamilyName);
				
				goalDescriptionEsp = goalDescriptionEsp.Replace ("FName" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName + " " + eventManager.SelectedFollowers [i].followerFamilyName);
				goalDescriptionEsp = goalDescriptionEsp.Replace ("FNameLast" + (i + 1), eventManager.SelectedFollowers [i].followerFamilyName);
				goalDescriptionDE = goalDescriptionDE.Replace ("FName" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName + " " + eventManager.SelectedFollowers [i].followerFamilyName);
				goalDescriptionDE = goalDescriptionDE.Replace ("FNameLast" + (i + 1), eventManager.SelectedFollowers [i].followerFamilyName);
				goalDescriptionCustom = goalDescriptionCustom.Replace ("FName" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName + " " + eventManager.SelectedFollowers [i].followerFamilyName);
				goalDescriptionCustom = goalDescriptionCustom.Replace ("FNameLast" + (i + 1), eventManager.SelectedFollowers [i].followerFamilyName);
			} else {
				goalDescription = goalDescription.Replace ("FName" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName);
				goalDescription = goalDescription.Replace ("FNameLast" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName);
				
				goalDescriptionEsp = goalDescriptionEsp.Replace ("FName" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName);
				goalDescriptionEsp = goalDescriptionEsp.Replace ("FNameLast" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName);
				goalDescriptionDE = goalDescriptionDE.Replace ("FName" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName);
				goalDescriptionDE = goalDescriptionDE.Replace ("FNameLast" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName);
				goalDescriptionCustom = goalDescriptionCustom.Replace ("FName" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName);
				goalDescriptionCustom = goalDescriptionCustom.Replace ("FNameLast" + (i + 1), eventManager.SelectedFollowers [i].followerGivenName);
			}
			
			// English pronouns go only into the English and custom descriptions; the German
			// description gets no pronoun replacement in this loop.
			goalDescription = goalDescription.Replace ("FHeShe" + (i + 1), Fhe);
			goalDescription = goalDescription.Replace ("FHimHer" + (i + 1), Fheim);
			goalDescription = goalDescription.Replace ("FHisHer" + (i + 1), Fheis);
			
			goalDescriptionCustom = goalDescriptionCustom.Replace ("FHeShe" + (i + 1), Fhe);
			goalDescriptionCustom = goalDescriptionCustom.Replace ("FHimHer" + (i + 1), Fheim);
			goalDescriptionCustom = goalDescriptionCustom.Replace ("FHisHer" + (i + 1), Fheis);

			
			// The Spanish forms overwrite the English ones only after the English and custom texts
			// have been filled. Moving this reassignment above those replacements would put
			// Spanish pronouns into the English text.
			if (eventManager.SelectedFollowers [i].followerGender == FollowerGender.Female) {
				Fhe = "ella";
				Fheim = "ella";
				Fheis = "su";
				
			} else {
				Fhe = "él";
				Fheim = "el";
				Fheis = "su";
			}
			goalDescriptionEsp = goalDescriptionEsp.Replace ("FHeShe" + (i + 1), Fhe);
			goalDescriptionEsp = goalDescriptionEsp.Replace ("FHimHer" + (i + 1), Fheim);
			goalDescriptionEsp = goalDescriptionEsp.Replace ("FHisHer" + (i + 1), Fheis);
		}
		
		
		// Spanish and custom text go through SpanishParsing and German text through GermanParsing,
		// which applies the same token rules. The English description is not parsed, so any P[...]
		// or F[...] markup in it stays as written. Both helpers rebuild the text from
		// space-separated tokens.
		string goalDescriptionEspTemp = SpanishParsing (eventManager, goalDescriptionEsp, Fgenders);
		goalDescriptionEsp = goalDescriptionEspTemp;
		string goalDescriptionDETemp = GermanParsing(eventManager,goalDescriptionDE,Fgenders);
		goalDescriptionDE = goalDescriptionDETemp;

		string goalDescriptionCustomTemp = SpanishParsing (eventManager, goalDescriptionCustom, Fgenders);
		goalDescriptionCustom = goalDescriptionCustomTemp;
		
		
		// The state string is matched exactly and case-sensitively. Anything other than Updated,
		// Completed or Failed, including an empty State, counts as Started.
		GoalStatus goalStatus;
		
		if (goalState == "Updated") {
			goalStatus = GoalStatus.Updated;
			
			// For an update, the first world event whose tag matches goalLocation, ignoring case,
			// becomes the active quest event. If any event with that exact tag has hideMarker set,
			// its goalActiveMarkerName is used instead of the tag. If no event matches,
			// activeQuestEvent keeps its old value.
			foreach (EventInfo evGoal in GamePlay.instance.WorldEvents) {
				if (evGoal.eventTag.ToLower () == goalLocation.ToLower ()) {
					bool isGoalHidden = false;
					foreach (EventInfo evGoalHide in GamePlay.instance.WorldEvents) {
						// This inner scan compares tags case-sensitively against evGoal's own tag,
						// so it can hit evGoal itself or another event that shares the tag.
						if (evGoalHide.eventTag == evGoal.eventTag && evGoalHide.hideMarker) {
							GamePlay.instance.activeQuestEvent = evGoalHide.goalActiveMarkerName;
							Debug.Log ("GamePlay.instance.activeQuestEvent = evGoal.goalActiveMarkerName: " + evGoalHide.goalActiveMarkerName);
							isGoalHidden = true;
							break;
						}
					}
					if (!isGoalHidden) {
						Debug.Log ("e.goalActiveMarkerName: " + evGoal.eventTag);
						GamePlay.instance.activeQuestEvent = evGoal.eventTag;
					}
					break;
				}
			}
			mainScreenHUD.HighlightButtonInfo = true;
		} else if (goalState == "Completed") {
			goalStatus = GoalStatus.Completed;
		} else if (goalState == "Failed") {
			goalStatus = GoalStatus.Failed;
		} else {
			goalStatus = GoalStatus.Started;
			mainScreenHUD.HighlightButtonInfo = true;
		}

        // The deadline comes from the first non-null element in the order English, Spanish,
        // custom, German, which differs from the order used for State and Location.
        // GoalManager.UpdateGoal is called only when that element has a DeadLine child. A number
        // such as 5 selects the overload with a deadline, and non-integer text selects the
        // overload without one. Without a DeadLine child, the goal is not sent to GoalManager at
        // all.
        if (node != null)
        {
            if (node["DeadLine"] != null)
            {
                int goalDeadLine;
                // int.TryParse fails on an empty string, so an empty DeadLine element leads to the
                // overload without a deadline.
                if (int.TryParse(node["DeadLine"].InnerText, out goalDeadLine))
                {
                    goalManager.UpdateGoal(goalTitle, goalTitleEsp, goalTitleDE, goalTitleCustom, goalDescription, goalDescriptionEsp, goalDescriptionDE, goalDescriptionCustom, goalStatus, goalDeadLine, goalLocation);
                }
                else
                {
                    goalManager.UpdateGoal(goalTitle, goalTitleEsp, goalTitleDE, goalTitleCustom, goalDescription, goalDescriptionEsp, goalDescriptionDE, goalDescriptionCustom, goalStatus, goalLocation);
                }
            }
        }
        else if (node_Es != null)
        {
            if (node_Es["DeadLine"] != null)
            {
                // Same deadline rule as for the English element, used only when node is null.
                Debug.LogError("goalStatus: " + goalStatus);
                int goalDeadLine;
                if (int.TryParse(node_Es["DeadLine"].InnerText, out goalDeadLine))
                {
                    goalManager.UpdateGoal(goalTitle, goalTitleEsp, goalTitleDE, goalTitleCustom, goalDescription, goalDescriptionEsp, goalDescriptionDE, goalDescriptionCustom, goalStatus, goalDeadLine, goalLocation);
                }
                else
                {
                    goalManager.UpdateGoal(goalTitle, goalTitleEsp, goalTitleDE, goalTitleCustom, goalDescription, goalDescriptionEsp, goalDescriptionDE, goalDescriptionCustom, goalStatus, goalLocation);
                }
            }
        }
        else if (node_Custom != null)
        {
            if (node_Custom["DeadLine"] != null)
            {
                int goalDeadLine;
                if (int.TryParse(node_Custom["DeadLine"].InnerText, out goalDeadLine))
                {
                    goalManager.UpdateGoal(goalTitle, goalTitleEsp, goalTitleDE, goalTitleCustom, goalDescription, goalDescriptionEsp, goalDescriptionDE, goalDescriptionCustom, goalStatus, goalDeadLine, goalLocation);
                }
                else
                {
                    goalManager.UpdateGoal(goalTitle, goalTitleEsp, goalTitleDE, goalTitleCustom, goalDescription, goalDescriptionEsp, goalDescriptionDE, goalDescriptionCustom, goalStatus, goalLocation);
                }
            }
        }
        else if (node_DE != null)
        {
            if (node_DE["DeadLine"] != null)
            {
                int goalDeadLine;
                if (int.TryParse(node_DE["DeadLine"].InnerText, out goalDeadLine))
                {
                    goalManager.UpdateGoal(goalTitle, goalTitleEsp, goalTitleDE, goalTitleCustom, goalDescription, goalDescriptionEsp, goalDescriptionDE, goalDescriptionCustom, goalStatus, goalDeadLine, goalLocation);
                }
                else
                {
                    goalManager.UpdateGoal(goalTitle, goalTitleEsp, goalTitleDE, goalTitleCustom, goalDescription, goalDescriptionEsp, goalDescriptionDE, goalDescriptionCustom, goalStatus, goalLocation);
                }
            }
        }

		// When there is a location: a started goal shows the marker at goalLocation, and a
		// completed or failed goal hides it. An updated goal first hides the marker for tagEvent
		// and then shows goalLocation, so if both name the same place the marker ends up shown.
		if (goalLocation != string.Empty) {
			
			Debug.LogError("goalLocation: " + goalLocation);
			
			if (goalStatus == GoalStatus.Started) {
				eventManager.GridManager.toggleGoal (goalLocation, true);
			} else if (goalStatus == GoalStatus.Updated) {
				eventManager.GridManager.toggleGoal(tagEvent, false);
				eventManager.GridManager.toggleGoal (goalLocation, true);
			} else {
				eventManager.GridManager.toggleGoal (goalLocation, false);
			}
		} else {
			// Without a location, only a finished goal changes markers, hiding the one for
			// tagEvent; Started and Updated goals leave every marker as it is.
			if(goalStatus == GoalStatus.Completed || goalStatus == GoalStatus.Failed) {
				Debug.LogError("goalStatus: " + goalStatus);
				eventManager.GridManager.toggleGoal (tagEvent, false);
			}
		}
	}
	
	/// <summary>
	/// Fixed text parsing for Spanish Language
	/// </summary>
	/// <returns>The parsing.</returns>
	/// <param name="eventManager">Event manager.</param>
	/// <param name="goalDescriptionEsp">Goal description esp.</param>
	/// <param name="Fgenders">Fgenders.</param>
	private static string SpanishParsing(EventManager eventManager, string goalDescriptionEsp, List<FollowerGender> Fgenders){
		string[] csGuillement = goalDescriptionEsp.Split(' ');
		string tempgoalDescription = string.Empty;
		// i is compared with the last index to leave out the space after the final plain word.
		// Only tokens handled outside an open choice that do not hit continue advance it.
		int i = 0;
		int congenderFollowers = 0;
		// While gotMasculineSpecialCase is true, a choice opened in an earlier token is still
		// open. masculineWordSpecial and femenineWordSpecial collect its two alternatives across
		// tokens, and gotMasculineWord marks that the slash has been passed.
		bool gotMasculineSpecialCase = false;
		// The marker's position in the opening token is reused as the start index when later
		// tokens are searched for the slash.
		int startSpecial = 0;
		string masculineWordSpecial = string.Empty;
		string femenineWordSpecial = string.Empty;
		bool gotMasculineWord = false;
		bool gotFemenineWord = false;
		int end1 = -1;
		string prefixDenotation = string.Empty;
		// masculino records that the open choice is an F marker, so its closing token carries a
		// follower digit after the bracket.
		bool masculino = false;
		
		// Any exception, such as int.Parse meeting a non-digit after an F marker or a Substring
		// running out of range, is logged. The text built so far is then returned, so the rest of
		// the description is dropped.
		try	{
			foreach (string s in csGuillement) {
				if(gotMasculineSpecialCase){
					Debug.Log("Keep Parsing");
					end1 = -1;
					// Until the slash is found, each token is added to the masculine alternative.
					// Once the slash is found, the part before it completes the masculine text,
					// with the opening P[ or F[ removed, and the part after it starts the feminine
					// text.
					if(!gotMasculineWord){
						end1 = s.IndexOf("/",startSpecial);
						if(end1<0){
							masculineWordSpecial = masculineWordSpecial + " " + s;
							gotMasculineSpecialCase = true;
							
						}else{
							femenineWordSpecial = s.Substring (end1 + 1);	
							masculineWordSpecial = masculineWordSpecial + " " + s.Substring(0,end1);
							masculineWordSpecial = masculineWordSpecial.Replace("P[",string.Empty);
							masculineWordSpecial = masculineWordSpecial.Replace("F[",string.Empty);
							Debug.Log ("gotMasculineSpecialCase: " + masculineWordSpecial);
							gotMasculineWord = true;
						}
					}
					if(gotMasculineWord){
						// The choice closes on the token holding the bracket. When end1 is
						// negative, the slash lay in an earlier token, so the bracket is searched
						// for from the start of this token.
						if(!gotFemenineWord && (end1 < 0 || s.IndexOf("]",end1) >= 0)){
							Debug.Log (" femenineWordSpecial: " + femenineWordSpecial);
							
							int end = s.IndexOf("]",(end1 < 0 ? 0 : end1));
							int temp;
							if(end1<0){
								Debug.Log ("s: " + s + " femenineWordSpecial: " + femenineWordSpecial);
								// If the opening token already held the slash, femenineWordSpecial
								// still contains that whole token. Cutting at its slash keeps only
								// the feminine words it began: P[cansado/muy becomes muy.
								temp = femenineWordSpecial.IndexOf("/",0);
								if(temp>0){
									femenineWordSpecial = femenineWordSpecial.Substring(temp+1);
								}
								Debug.Log ("s: " + s + " femenineWordSpecial: " + femenineWordSpecial);
							}
							
							
							// No bracket yet: the whole token belongs to the feminine alternative,
							// and the choice stays open.
							if(end<0){
								femenineWordSpecial = femenineWordSpecial + " " +  s;
								Debug.Log ("gotFeminineSpecialCase1: " + femenineWordSpecial);
								gotMasculineSpecialCase = true;
							}else{
								// Example for a male player with tokens P[muy, cansado/muy,
								// cansada]. The first token opens the choice with masculine text
								// P[muy. The second finds the slash, giving masculine muy cansado
								// and feminine muy. The third closes it, making the feminine text
								// muy cansada. The output gains a space, muy cansado and another
								// space.
								femenineWordSpecial = (end1 < 0) ? femenineWordSpecial + " " +  s.Substring (0, end) : s.Substring (end1 + 1, end - end1 - 1);
								Debug.Log ("gotFeminineSpecialCase: " + femenineWordSpecial);
								// Clearing the flags lets the next token be read as plain text or
								// as a new marker.
								gotFemenineWord = false;
								gotMasculineWord = false;
								gotMasculineSpecialCase = false;
								end1= -1;
								if(masculino){
									// For an F choice, the single character after the bracket is
									// the follower number and the rest is the suffix; follower 3
									// reads Fgenders[2].
									congenderFollowers = int.Parse(s.Substring(end+1,1)) - 1;		
									string suffix = s.Substring(end+2);
									// A number beyond the selected followers falls back to
									// LastFollowerChosen only when its family name is non-empty.
									// Otherwise the choice is logged and left out of the output.
									if(congenderFollowers >= Fgenders.Count && eventManager.LastFollowerChosen.followerFamilyName == string.Empty){
										Debug.LogError("Error parsing Follower");
									}else if((congenderFollowers < Fgenders.Count ? Fgenders[congenderFollowers] : eventManager.LastFollowerChosen.followerGender) == FollowerGender.Male){
										tempgoalDescription = tempgoalDescription + " " + prefixDenotation + masculineWordSpecial + suffix + " ";
									}else{
										tempgoalDescription = tempgoalDescription + " " + prefixDenotation + femenineWordSpecial + suffix + " ";
									}
									masculino = false;
								}else if(PlayerInfo.instance.gender == PlayerInfo.playerGender.Male){
									tempgoalDescription = tempgoalDescription + " " + prefixDenotation + masculineWordSpecial + s.Substring(end+1) + " ";
								}else{
									tempgoalDescription = tempgoalDescription + " " + prefixDenotation + femenineWordSpecial + s.Substring(end+1) + " ";	
								}
							}
						}
					}
				}else{
					
					// P marker in this token: the text before P[ is kept as prefixDenotation. If
					// the slash is here but the bracket is not, the masculine text is taken now.
					// If there is no slash, the whole token starts the masculine text and the
					// choice stays open.
					if(s.Contains("P[")){
						int start = s.IndexOf("P[");
						string text = s.Substring(0,start);
						startSpecial = start;
						int slash = s.IndexOf("/",start);
						Debug.Log("end1: " + slash);
						prefixDenotation = text;
						
						if(slash >= 0 && s.IndexOf("]",slash) < 0){
							masculineWordSpecial = s.Substring(start + 2, slash - start - 2);
							gotMasculineWord = true;
						}
						if(slash<0 && !gotMasculineWord){
							masculineWordSpecial = s;
							gotMasculineSpecialCase = true;
							continue;
						}
						
						int end = s.IndexOf("]",(slash < 0 ? 0 : slash));
						
						// The bracket is missing, so the token is kept as the start of the
						// feminine text and later tokens finish it.
						if(end<0){
							femenineWordSpecial = s;
							gotMasculineSpecialCase = true;
							continue;
						}else{
							
							// Whole choice in one token: P[cansado/cansada]. has the slash at 9
							// and the bracket at 17. That gives masculine Substring(2, 7) =
							// cansado, feminine Substring(10, 7) = cansada and a period as suffix.
							string suffix = s.Substring (end + 1);
							string prefix = s.Substring(start + 2, slash - start - 2);
							string prefix2 = s.Substring(slash + 1, end - slash - 1);
							if(PlayerInfo.instance.gender == PlayerInfo.playerGender.Male){
								tempgoalDescription = tempgoalDescription +  text + prefix + suffix + " ";
							}else{
								tempgoalDescription = tempgoalDescription +  text + prefix2 + suffix + " ";
							}
						}
					}else if(s.Contains("F[")){
						// Stays set until an open F choice closes, so that the closing token is
						// read with a follower digit.
						masculino = true;
						int start = s.IndexOf("F[");
						string text = s.Substring(0,start);
						startSpecial = start;
						
						int slash = s.IndexOf("/",start);
						Debug.Log("end1: " + slash);
						prefixDenotation = text;
						
						if(slash<0 && !gotMasculineWord){
							masculineWordSpecial = s;
							gotMasculineSpecialCase = true;
							continue;
						}else{
							masculineWordSpecial = s.Substring(start + 2, slash - start - 2);
							Debug.Log("masculineWordSpecial:" + masculineWordSpecial);
							
							gotMasculineWord = true;
						}
						
							
						
						int end = s.IndexOf("]",(slash < 0 ? 0 : slash));
						
						if(end<0){
							femenineWordSpecial = s;
							gotMasculineSpecialCase = true;
							continue;
						}else{
							
							// F[listo/lista]1, has the slash at 7, the bracket at 13 and the digit
							// 1. That gives follower index 0, a comma as suffix, and alternatives
							// listo and lista chosen by Fgenders[0]. Only digits 1 to 9 can be
							// expressed.
							congenderFollowers = int.Parse(s.Substring(end+1,1))-1;
							
							string suffix = s.Substring (end + 2);
							string masculineWord = s.Substring(start + 2,slash - start - 2);
							string femenineWord = s.Substring(slash + 1, end - slash - 1);
							Debug.Log ("FmasculineWord:" + masculineWord + ":FfemenineWord:" + femenineWord + " congenderFollowers: " + congenderFollowers);
							
							Debug.Log ("Fgenders.count:" + Fgenders.Count);
							// Followers from the current selection take priority. Beyond them,
							// LastFollowerChosen decides if its family name is non-empty;
							// otherwise the token is dropped and an error logged.
							if(congenderFollowers < Fgenders.Count){
								Debug.Log ("Error congenderFollowers");
								if(Fgenders[congenderFollowers] == FollowerGender.Male){
									tempgoalDescription = tempgoalDescription + text + masculineWord + suffix + " ";
								}else{
									tempgoalDescription = tempgoalDescription + text + femenineWord + suffix + " ";
								}
							}else if(eventManager.LastFollowerChosen.followerFamilyName != string.Empty){
								Debug.Log ("Error LastFollowerChosen");
								
								if(eventManager.LastFollowerChosen.followerGender == FollowerGender.Male){
									tempgoalDescription = tempgoalDescription + text + masculineWord + suffix + " ";
								}else{
									tempgoalDescription = tempgoalDescription + text + femenineWord + suffix + " ";
								}
							}else{
								Debug.LogError("Error parsing Follower");
							}
						}
					}else{
						// Plain words are copied with a separating space, except the token at the
						// last index.
						tempgoalDescription = tempgoalDescription + s + (i == csGuillement.Length - 1 ? string.Empty : " ");
					}
					i++;
					
				}
			}
		} catch (System.Exception exc){
			Debug.LogError("Something went wrong: " + exc);
		}
		return tempgoalDescription;
	}
	
	
	
	
	/// <summary>
	/// Fixed text parsing for German Language
	/// </summary>
	/// <returns>The parsing.</returns>
	/// <param name="eventManager">Event manager.</param>
	/// <param name="goalDescriptionEsp">Goal description esp.</param>
	/// <param name="Fgenders">Fgenders.</param>
	private static string GermanParsing(EventManager eventManager, string goalDescriptionEsp, List<FollowerGender> Fgenders){
		string[] csGuillement = goalDescriptionEsp.Split(' ');
		string tempgoalDescription = string.Empty;
		int i = 0;
		int congenderFollowers = 0;
		bool gotMasculineSpecialCase = false;
		int startSpecial = 0;
		string masculineWordSpecial = string.Empty;
		string femenineWordSpecial = string.Empty;
		bool gotMasculineWord = false;
		bool gotFemenineWord = false;
		int end1 = -1;
		string prefixDenotation = string.Empty;
		bool masculino = false;
		
		try	{
			foreach (string s in csGuillement) {
				// Same open-choice state machine as in SpanishParsing: a choice left open by one
				// token is completed by the tokens that follow it.
				if(gotMasculineSpecialCase){
					Debug.Log("Keep Parsing");
					end1 = -1;
					if(!gotMasculineWord){
						end1 = s.IndexOf("/",startSpecial);
						if(end1<0){
							masculineWordSpecial = masculineWordSpecial + " " + s;
							gotMasculineSpecialCase = true;
							
						}else{
							femenineWordSpecial = s.Substring (end1 + 1);	
							masculineWordSpecial = masculineWordSpecial + " " + s.Substring(0,end1);
							masculineWordSpecial = masculineWordSpecial.Replace("P[",string.Empty);
							masculineWordSpecial = masculineWordSpecial.Replace("F[",string.Empty);
							Debug.Log ("gotMasculineSpecialCase: " + masculineWordSpecial);
							gotMasculineWord = true;
						}
					}
					if(gotMasculineWord){
						if(!gotFemenineWord && (end1 < 0 || s.IndexOf("]",end1) >= 0)){
							Debug.Log (" femenineWordSpecial: " + femenineWordSpecial);
							
							int end = s.IndexOf("]",(end1 < 0 ? 0 : end1));
							int temp;
							if(end1<0){
								Debug.Log ("s: " + s + " femenineWordSpecial: " + femenineWordSpecial);
								temp = femenineWordSpecial.IndexOf("/",0);
								if(temp>0){
									femenineWordSpecial = femenineWordSpecial.Substring(temp+1);
								}
								Debug.Log ("s: " + s + " femenineWordSpecial: " + femenineWordSpecial);
							}
							
							
							if(end<0){
								femenineWordSpecial = femenineWordSpecial + " " +  s;
								Debug.Log ("gotFeminineSpecialCase1: " + femenineWordSpecial);
								gotMasculineSpecialCase = true;
							}else{
								femenineWordSpecial = (end1 < 0) ? femenineWordSpecial + " " +  s.Substring (0, end) : s.Substring (end1 + 1, end - end1 - 1);
								Debug.Log ("gotFeminineSpecialCase: " + femenineWordSpecial);
								gotFemenineWord = false;
								gotMasculineWord = false;
								gotMasculineSpecialCase = false;
								end1= -1;
								if(masculino){
									// The follower digit and the LastFollowerChosen fallback
									// behave as in SpanishParsing.
									congenderFollowers = int.Parse(s.Substring(end+1,1)) - 1;		
									string suffix = s.Substring(end+2);
									if(congenderFollowers >= Fgenders.Count && eventManager.LastFollowerChosen.followerFamilyName == string.Empty){
										Debug.LogError("Error parsing Follower");
									}else if((congenderFollowers < Fgenders.Count ? Fgenders[congenderFollowers] : eventManager.LastFollowerChosen.followerGender) == FollowerGender.Male){
										tempgoalDescription = tempgoalDescription + " " + prefixDenotation + masculineWordSpecial + suffix + " ";
									}else{
										tempgoalDescription = tempgoalDescription + " " + prefixDenotation + femenineWordSpecial + suffix + " ";
									}
									masculino = false;
								}else if(PlayerInfo.instance.gender == PlayerInfo.playerGender.Male){
									tempgoalDescription = tempgoalDescription + " " + prefixDenotation + masculineWordSpecial + s.Substring(end+1) + " ";
								}else{
									tempgoalDescription = tempgoalDescription + " " + prefixDenotation + femenineWordSpecial + s.Substring(end+1) + " ";	
								}
							}
						}
					}
				}else{
					
					if(s.Contains("P[")){
						int start = s.IndexOf("P[");
						string text = s.Substring(0,start);
						startSpecial = start;
						int slash = s.IndexOf("/",start);
						Debug.Log("end1: " + slash);
						prefixDenotation = text;
						
						if(slash >= 0 && s.IndexOf("]",slash) < 0){
							masculineWordSpecial = s.Substring(start + 2, slash - start - 2);
							gotMasculineWord = true;
						}
						if(slash<0 && !gotMasculineWord){
							masculineWordSpecial = s;
							gotMasculineSpecialCase = true;
							continue;
						}
						
						int end = s.IndexOf("]",(slash < 0 ? 0 : slash));
						
						if(end<0){
							femenineWordSpecial = s;
							gotMasculineSpecialCase = true;
							continue;
						}else{
							
							string suffix = s.Substring (end + 1);
							string prefix = s.Substring(start + 2, slash - start - 2);
							string prefix2 = s.Substring(slash + 1, end - slash - 1);
							if(PlayerInfo.instance.gender == PlayerInfo.playerGender.Male){
								tempgoalDescription = tempgoalDescription +  text + prefix + suffix + " ";
							}else{
								tempgoalDescription = tempgoalDescription +  text + prefix2 + suffix + " ";
							}
						}
					}else if(s.Contains("F[")){
						masculino = true;
						int start = s.IndexOf("F[");
						string text = s.Substring(0,start);
						startSpecial = start;
						
						int slash = s.IndexOf("/",start);
						Debug.Log("end1: " + slash);
						prefixDenotation = text;
						
						if(slash<0 && !gotMasculineWord){
							masculineWordSpecial = s;
							gotMasculineSpecialCase = true;
							continue;
						}else{
							masculineWordSpecial = s.Substring(start + 2, slash - start - 2);
							Debug.Log("masculineWordSpecial:" + masculineWordSpecial);
							
							gotMasculineWord = true;
						}
						
						
						
						int end = s.IndexOf("]",(slash < 0 ? 0 : slash));
						
						if(end<0){
							femenineWordSpecial = s;
							gotMasculineSpecialCase = true;
							continue;
						}else{
							
							// One digit after the bracket picks Fgenders[digit - 1].
							congenderFollowers = int.Parse(s.Substring(end+1,1))-1;
							
							string suffix = s.Substring (end + 2);
							string masculineWord = s.Substring(start + 2,slash - start - 2);
							string femenineWord = s.Substring(slash + 1, end - slash - 1);
							Debug.Log ("FmasculineWord:" + masculineWord + ":FfemenineWord:" + femenineWord + " congenderFollowers: " + congenderFollowers);
							
							Debug.Log ("Fgenders.count:" + Fgenders.Count);
							if(congenderFollowers < Fgenders.Count){
								Debug.Log ("Error congenderFollowers");
								if(Fgenders[congenderFollowers] == FollowerGender.Male){
									tempgoalDescription = tempgoalDescription + text + masculineWord + suffix + " ";
								}else{
									tempgoalDescription = tempgoalDescription + text + femenineWord + suffix + " ";
								}
							}else if(eventManager.LastFollowerChosen.followerFamilyName != string.Empty){
								Debug.Log ("Error LastFollowerChosen");
								
								if(eventManager.LastFollowerChosen.followerGender == FollowerGender.Male){
									tempgoalDescription = tempgoalDescription + text + masculineWord + suffix + " ";
								}else{
									tempgoalDescription = tempgoalDescription + text + femenineWord + suffix + " ";
								}
							}else{
								Debug.LogError("Error parsing Follower");
							}
						}
					}else{
						tempgoalDescription = tempgoalDescription + s + (i == csGuillement.Length - 1 ? string.Empty : " ");
					}
					i++;
					
				}
			}
		} catch (System.Exception exc){
			Debug.LogError("Something went wrong: " + exc);
		}
		
		return tempgoalDescription;
	}
}
