/*
 * Turns the Text child of a dialogue XML element into display text by swapping placeholder tokens
 * for names and words, then resolving gendered word choices. Replacement runs in stages, each
 * reading scene objects: numbered F tokens for each follower selected in the EventManager,
 * unnumbered F tokens for its last chosen follower, P tokens for the PlayerInfo, two event
 * counters, and Int_ tokens from the GamePlay function dictionary. The follower genders met along
 * the way are recorded in order, so that a later word pass can pick the masculine or feminine half
 * of P[masc/fem] and F[masc/fem]n markers. These markers may span several space-separated words.
 * Pronoun and noun strings follow the current OptionsMenu language, English or Spanish.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;


/// <summary>
/// Holds no state; each ParsedText call looks up its collaborators afresh.
/// </summary>
public class NodeText {
	//@ Parses the text in the node for special characters and replaces them with player and follower names
	public NodeText () {
	}

	/// <summary>
	/// Needs a PlayerInfo and an EventManager in the scene and a non-empty Text child, because
	/// those lookups and the first-character capitalisation run outside the try block.
	/// </summary>
	public string ParsedText(XmlElement node){
	    // FindObjectOfType returns the first active loaded object of the type, or null when there
	    // is none; both lookups repeat on every call.
	    PlayerInfo playerInfo = (PlayerInfo) UnityEngine.Object.FindObjectOfType(typeof(PlayerInfo));
	    
		EventManager eventManager = (EventManager) UnityEngine.Object.FindObjectOfType(typeof(EventManager));    
		
        // The XmlElement indexer returns the first child element named Text, or null when the node
        // has none.
        var text = node["Text"].InnerText; // this object is your "Text" node, so you can use InnerText, etc.
        
        // Working words for the current subject; each stage overwrites them, and a language other
        // than en or es leaves them holding the previous subject's words (empty before the first).
        string pHe = string.Empty;
        string pHim = string.Empty;
        string pHis = string.Empty;
        string fSenor = string.Empty;
        string fSenorita = string.Empty;
        string fManWoman = string.Empty;        
        string fBoyGirl = string.Empty;
        string fSonDaughter = string.Empty;
        // Gender of each follower handled, in order: selected followers first, then the last
        // chosen follower, so a marker digit n reads entry n-1.
        List<FollowerGender> fGenders = new List<FollowerGender>();
        
        
        OptionsMenu op = OptionsMenu.Instance;
        
        // Tokens carry the follower's 1-based position, e.g. the second selected follower fills
        // FName2, FHeShe2 and the rest.
        for (int i = 0; i < eventManager.SelectedFollowers.Count; i++) {
            // Suffix for the follower type translation key: "fem" for female followers, so type X
            // is looked up as Xfem.
            string agg = string.Empty;
            if (eventManager.SelectedFollowers[i].followerGender == FollowerGender.Male) {
                if (op.CurrentLanguage == LanguagesSupported.en) {
                    pHe = "he";
                    pHim = "him";
                    pHis = "his";

                    fSenor = "Señor";
                    fSenorita = "Señor";
                    fManWoman = "man";
                    fBoyGirl = "boy";
                    fSonDaughter = "son";

                    
                } else if (op.CurrentLanguage == LanguagesSupported.es) {
                    pHe = "él";
                    pHim = "el";
                    pHis = "su";
                    fSenor = "Señor";
                    fSenorita = "Señor";
                    fManWoman = "hombre";
                    fBoyGirl = "niño";
                    fSonDaughter = "hijo";
                }
                fGenders.Add(FollowerGender.Male);
            } else {
                if (op.CurrentLanguage == LanguagesSupported.en) {
                    pHe = "she";
                    pHim = "her";
                    pHis = "her";
                    fSenor = "Señora";
                    fSenorita = "Señorita";
                    fManWoman = "woman";
                    fBoyGirl = "girl";
                    fSonDaughter = "daughter";
                    
                } else if (op.CurrentLanguage == LanguagesSupported.es) {
                    pHe = "ella";
                    pHim = "ella";
                    pHis = "su";
                    fSenor = "Señora";
                    fSenorita = "Señorita";
                    fManWoman = "mujer";
                    fBoyGirl= "niña";
                    fSonDaughter = "hija";
                }
                agg = "fem";
                fGenders.Add (FollowerGender.Female);
            }
			
			text = text.Replace("FNameFirst" + (i+1), eventManager.SelectedFollowers[i].followerGivenName);
			text = text.Replace("FType" + (i+1), LanguageHandler.Instance.ShowTranslation(eventManager.SelectedFollowers[i].followerType.ToString()+agg,LanguagesSupported.en,false));
			text = text.Replace("FRank" + (i+1), LanguageHandler.Instance.ShowTranslation(eventManager.SelectedFollowers[i].followerRank.ToString(),LanguagesSupported.en,false));
			// ManAtArms has no index, so the first iteration replaces every occurrence and later
			// ones find none.
			text = text.Replace("ManAtArms", LanguageHandler.Instance.ShowTranslation("ManAtArms",LanguagesSupported.en,false));
			// Without a family name, FNameLast and FName both fall back to the given name.
			if (eventManager.SelectedFollowers[i].followerFamilyName != string.Empty) {
				
				text = text.Replace("FNameLast" + (i+1), eventManager.SelectedFollowers[i].followerFamilyName);
				text = text.Replace("FName" + (i+1), eventManager.SelectedFollowers[i].followerGivenName + " " + eventManager.SelectedFollowers[i].followerFamilyName);				
			} else {
				
				text = text.Replace("FNameLast" + (i+1), eventManager.SelectedFollowers[i].followerGivenName);
				text = text.Replace("FName" + (i+1), eventManager.SelectedFollowers[i].followerGivenName);
			}
			
			
			text = text.Replace("FHeShe" + (i+1), pHe);
			text = text.Replace("FHimHer" + (i+1), pHim);
			text = text.Replace("FHisHer" + (i+1), pHis);
			
			text = text.Replace("FSenorSenora" + (i+1), fSenor);
			text = text.Replace("FSenorSenorita" + (i+1), fSenorita);
			
			text = text.Replace("FManWoman" + (i+1), fManWoman);
			text = text.Replace("FBoyGirl" + (i+1), fBoyGirl);
			text = text.Replace("FSonDaughter" + (i+1), fSonDaughter);

		}

        // Unnumbered tokens refer to the last chosen follower, whose gender is appended after the
        // selected followers' entries.
        if (eventManager.LastFollowerChosen != null) {
            string agg = string.Empty;
            if (eventManager.LastFollowerChosen.followerGender == FollowerGender.Male) {
                if (op.CurrentLanguage == LanguagesSupported.en) {
                    pHe = "he";
                    pHim = "him";
                    pHis = "his";

                    fSenor = "Señor";
                    fSenorita = "Señor";
                    fManWoman = "man";
                    fBoyGirl = "boy";
                    fSonDaughter = "son";

                    
                } else if (op.CurrentLanguage == LanguagesSupported.es) {
                    pHe = "él";
                    pHim = "el";
                    pHis = "su";
                    fSenor = "Señor";
                    fSenorita = "Señor";
                    fManWoman = "hombre";
                    fBoyGirl = "niño";
                    fSonDaughter = "hijo";
                }
                fGenders.Add(FollowerGender.Male);
            } else {
                if (op.CurrentLanguage == LanguagesSupported.en) {
                    pHe = "she";
                    pHim = "her";
                    pHis = "her";
                    fSenor = "Señora";
                    fSenorita = "Señorita";
                    fManWoman = "woman";
                    fBoyGirl = "girl";
                    fSonDaughter = "daughter";
                    
                } else if (op.CurrentLanguage == LanguagesSupported.es) {
                    pHe = "ella";
                    pHim = "ella";
                    pHis = "su";
                    fSenor = "Señora";
                    fSenorita = "Señorita";
                    fManWoman = "mujer";
                    fBoyGirl= "niña";
                    fSonDaughter = "hija";
                }
                    agg = "fem";
                    fGenders.Add (FollowerGender.Female);
                }


                // FNameFirst and FNameLast must go before FName, which is a prefix of both;
                // otherwise FNameLast would become the full name followed by Last.
                text = text.Replace("FNameFirst" , eventManager.LastFollowerChosen.followerGivenName);
                text = text.Replace("FType" , LanguageHandler.Instance.ShowTranslation(eventManager.LastFollowerChosen.followerType.ToString()+agg,LanguagesSupported.en,false));
                text = text.Replace("FRank" , LanguageHandler.Instance.ShowTranslation(eventManager.LastFollowerChosen.followerRank.ToString(),LanguagesSupported.en,false));
                text = text.Replace("ManAtArms", LanguageHandler.Instance.ShowTranslation("ManAtArms",LanguagesSupported.en,false));


                if (eventManager.LastFollowerChosen.followerFamilyName != string.Empty) {
                    
                    text = text.Replace("FNameLast" , eventManager.LastFollowerChosen.followerFamilyName);
                    text = text.Replace("FName", eventManager.LastFollowerChosen.followerGivenName + " " + eventManager.LastFollowerChosen.followerFamilyName);
				
                } else {
				
                    text = text.Replace("FNameLast", eventManager.LastFollowerChosen.followerGivenName);
                    text = text.Replace("FName" , eventManager.LastFollowerChosen.followerGivenName);
                }


                text = text.Replace("FHeShe" , pHe);
                text = text.Replace("FHimHer", pHim);
                text = text.Replace("FHisHer" , pHis);

                text = text.Replace("FSenorSenora" , fSenor);
                text = text.Replace("FSenorSenorita" , fSenorita);

			
                text = text.Replace("FManWoman", fManWoman);
                text = text.Replace("FBoyGirl" , fBoyGirl);
                text = text.Replace("FSonDaughter" , fSonDaughter);

            }

		// Player words depend on language first and gender second; anything but Male gets the
		// feminine set.
		if (op.CurrentLanguage == LanguagesSupported.en) {
			if (playerInfo.gender == PlayerInfo.playerGender.Male) {
				pHe = "he";
				pHim = "him";
				pHis = "his";
				fSenor = "Señor";
				fSenorita = "Señor";
				fManWoman = "man";
				fBoyGirl = "boy";
				fSonDaughter = "son";
			} else {
				pHe = "she";
				pHim = "her";
				pHis = "her";
				fSenor = "Señora";
				fSenorita = "Señorita";
				fManWoman = "woman";
				fBoyGirl = "girl";
				fSonDaughter = "daughter";
			}
		} else if (op.CurrentLanguage == LanguagesSupported.es) {
			if (playerInfo.gender == PlayerInfo.playerGender.Male) {
				pHe = "él";
				pHim = "el";
				pHis = "su";
				fSenor = "Señor";
				fSenorita = "Señor";
				fManWoman = "hombre";
				fBoyGirl = "niño";
				fSonDaughter = "hijo";
			} else {
				pHe = "ella";
				pHim = "ella";
				pHis = "su";
				fSenor = "Señora";
				fSenorita = "Señorita";
				fManWoman = "mujer";
				fBoyGirl = "niña";
				fSonDaughter = "hija";
			}
		}
		
		text = text.Replace("PHeShe", pHe);
		text = text.Replace("PHimHer", pHim);
		text = text.Replace("PHisHer", pHis);
		
		// Longer tokens go first for the same prefix reason. Replace is case-sensitive, so the
		// upper-case PNAME tokens survive this group and get upper-cased names below.
		text = text.Replace("PNameFirst", playerInfo.playerNameGiven);
		text = text.Replace("PNameLast", playerInfo.playerNameFamily);
		text = text.Replace("PName", playerInfo.playerNameGiven + " " + playerInfo.playerNameFamily);
		
		text = text.Replace("PNAMEFIRST", playerInfo.playerNameGiven.ToUpper());
		text = text.Replace("PNAMELAST", playerInfo.playerNameFamily.ToUpper());
		text = text.Replace("PNAME", (playerInfo.playerNameGiven + " " + playerInfo.playerNameFamily).ToUpper());
		
		// Honorific and noun tokens reuse the player words just chosen.
		text = text.Replace("PSenorSenora", fSenor);
		text = text.Replace("PSenorSenorita", fSenorita);
		text = text.Replace("PManWoman", fManWoman);
		text = text.Replace("PBoyGirl", fBoyGirl);
		text = text.Replace("PSonDaughter", fSonDaughter);


		text = text.Replace("RationsLost", eventManager.RationsLost.ToString());
		text = text.Replace("MedicineGathered", eventManager.MedicineGathered.ToString ());

		// The Contains check skips the dictionary walk when no Int_ token is present; each entry
		// turns Int_ plus its key into its value, e.g. key Gold with value 5 makes Int_Gold read
		// 5.
		if (text.Contains("Int_")){
			foreach (KeyValuePair<string, int> entry in GamePlay.instance.FunctionDict)
			{
				text = text.Replace("Int_"+entry.Key, entry.Value.ToString ());
			}
		}


		//Special Text parse
		
		text = Char.ToUpper (text [0]) + text.Substring(1);
        
		
		// Splitting on single spaces means a marker's forms contain spaces only by spanning
		// several words, which the continuation state below stitches together.
		string[] textArray = text.Split (' ');
		
		// Output accumulator; the method returns only what is built here.
		string newWord = string.Empty;
		// Counts words handled outside continuations; used only to drop the space after the last
		// plain word.
		int idx = 0;
		// Zero-based follower index read from the single digit after an F marker's closing
		// bracket.
		int congenderFollowers = 0;
		//if specialcase gets a flag then we read masc and fem words
	
		bool isContinuation = false;
		// Position of the P[ or F[ marker in its word; the continuation pass reuses it as the
		// start of its slash search in the next word.
		int lastIndx = 0;
		string masculineWordSpecial = string.Empty;
		string femenineWordSpecial = string.Empty;
		// The masculine flag is set once the slash has been seen; it and isContinuation are
		// cleared when the closing bracket is reached.
		bool gotMasculineSpecialCase = false;
		bool gotFeminineSpecialCase = false;
		// Slash position in the current continuation word, -1 when that word has none.
		int feminineWordEnd = -1;
		// Text before the marker in its first word, e.g. the ( in (P[sir/madam], put back in front
		// of the chosen form.
		string preWord = string.Empty;
		// Set by an F marker so the closing word reads a follower digit instead of using the
		// player's gender.
		bool wordForFollowers = false;
		

		// An exception anywhere in the word pass is logged and newWord is returned as built so
		// far.
		try{
			foreach (string s in textArray) {
				if (isContinuation) {
					Debug.Log ("Keep Parsing");

					feminineWordEnd = -1;
					// While the masculine form is open, a word without a slash is added to it; a
					// word with one ends it, and the text after the slash starts the feminine
					// form.
					if(!gotMasculineSpecialCase){
						feminineWordEnd = s.IndexOf ("/", lastIndx);

						if (feminineWordEnd < 0){
							masculineWordSpecial = masculineWordSpecial + " " + s; //got to end word
							isContinuation = true;
						}else{
							femenineWordSpecial = s.Substring(feminineWordEnd+1); //got end word
							//remove flags
							masculineWordSpecial = masculineWordSpecial + " " + s.Substring(0, feminineWordEnd); //got the rest
							// The masculine form began with the whole first word, so its marker
							// prefix is stripped, e.g. P[young plus man gives young man.
							masculineWordSpecial = masculineWordSpecial.Replace("P[", string.Empty);
							masculineWordSpecial = masculineWordSpecial.Replace("F[", string.Empty);

							Debug.Log ("gotMasculineSpecialCase: " + masculineWordSpecial );
							gotMasculineSpecialCase = true;
						}
					}
					// Enter once the masculine form is complete and this word either has no slash
					// or has a closing bracket after its slash.
					if (gotMasculineSpecialCase && !gotFeminineSpecialCase && (feminineWordEnd < 0 || s.IndexOf ("]", feminineWordEnd) >= 0)){
						Debug.Log (" femenineWordSpecial: " + femenineWordSpecial );

						int end2 = s.IndexOf ("]", (feminineWordEnd < 0) ? 0 : feminineWordEnd);
						// A negative slash position means the slash came in an earlier word; if
						// the feminine form still holds that whole word, such as P[old/young, only
						// the part after the slash (young) is kept.
						if(feminineWordEnd < 0){
							Debug.Log ("s: " + s + " femenineWordSpecial: " + femenineWordSpecial );

							int slashIdx = femenineWordSpecial.IndexOf ("/", 0);

							if (slashIdx > 0){
								femenineWordSpecial = femenineWordSpecial.Substring(slashIdx+1);
							}
							
							Debug.Log ("s: " + s + " femenineWordSpecial: " + femenineWordSpecial );
						}


						// No closing bracket yet: the word joins the feminine form and collection
						// continues.
						if (end2 < 0){
							femenineWordSpecial = femenineWordSpecial + " " + s;

							Debug.Log ("gotFeminineSpecialCase1: " + femenineWordSpecial);
							isContinuation = true;
						}else{
							// With the slash in this word, the feminine form lies between slash
							// and bracket; otherwise this word up to the bracket is appended, so
							// P[old/young lady] gives old or young lady.
							femenineWordSpecial = (feminineWordEnd < 0) ? femenineWordSpecial + " " + s.Substring(0, end2) : s.Substring(feminineWordEnd + 1, end2 - feminineWordEnd - 1);
														
							Debug.Log ("gotFeminineSpecialCase: " + femenineWordSpecial);
							gotFeminineSpecialCase = false;
							gotMasculineSpecialCase = false;
							isContinuation = false;
							feminineWordEnd = -1; //needed for when has ']' but no '/'

							// For F markers the character right after the bracket is the follower
							// digit; the rest of the word after it is kept as trailing text.
							if (wordForFollowers){
								congenderFollowers = int.Parse(s.Substring(end2+1, 1)) - 1; //-1 since index starts at zero
								string restOfWord = s.Substring(end2+2);

								
								// An index past the recorded genders, when the last chosen
								// follower has no family name, logs an error and leaves the word
								// out; otherwise the index picks from fGenders, or the last chosen
								// follower's gender is used.
								if (congenderFollowers >= fGenders.Count && eventManager.LastFollowerChosen.followerFamilyName == string.Empty){
									Debug.LogError ("Error parsing Follower");
								}else if ((congenderFollowers < fGenders.Count ? fGenders[congenderFollowers] : eventManager.LastFollowerChosen.followerGender) == FollowerGender.Male ){
									newWord = newWord + " " + preWord + masculineWordSpecial + restOfWord + " ";
								}else{
									newWord = newWord + " " + preWord + femenineWordSpecial + restOfWord + " ";
								}

								wordForFollowers = false;
							}else if (PlayerInfo.instance.gender == PlayerInfo.playerGender.Male ){
								newWord = newWord + " " + preWord + masculineWordSpecial + s.Substring(end2+1) + " ";
							}else{
								newWord = newWord + " " + preWord + femenineWordSpecial + s.Substring(end2+1) + " ";
							}
				
						}

					}

				}else{
				
					
					// Single-word case traced for P[sir/madam],: the slash is at 5 and the bracket
					// at 11, so masculine is Substring(2, 3) = sir, feminine is Substring(6, 5) =
					// madam, and the comma follows the chosen word.
					if (s.Contains("P[")) {
						int index1 = s.IndexOf ("P[");
						string preString = s.Substring(0, index1);						
						lastIndx = index1;
						
						int end1 = s.IndexOf ("/", index1);
				
						Debug.Log ("end1: " + end1);					
					
						preWord = preString;
						//text flagged for player. Need to parse for next.
						if (end1 >= 0 && s.IndexOf ("]", end1) < 0) {
							// A slash with no closing bracket after it: the masculine form ends in
							// this word and the feminine form continues into later words.
							masculineWordSpecial = s.Substring (index1 + 2, end1 - index1 - 2);
							gotMasculineSpecialCase = true;
						}
						// No slash at all: the whole word starts the masculine form and the
						// following words extend it.
						if (end1 < 0 && !gotMasculineSpecialCase) {
							
							masculineWordSpecial = s;
							isContinuation = true;
							continue;
						}
					
						
						
						int end2 = s.IndexOf ("]", (end1 < 0) ? 0 : end1);



						
						// Bracket not in this word: the whole word is stored, and the continuation
						// pass keeps only the part after its slash.
						if (end2 < 0) {						
							femenineWordSpecial = s;
							isContinuation = true;
							continue;
						}
						
						
						
						string restOfString = s.Substring(end2 + 1);
						
						string masculineWord = s.Substring (index1 + 2, end1 - index1 - 2);
						string femenineWord = s.Substring (end1 + 1, (end2 - end1 - 1));
						
						
						// Words built here get a trailing space and no leading one, unlike the
						// continuation path, which adds both.
						if (PlayerInfo.instance.gender == PlayerInfo.playerGender.Male) {
							newWord = newWord + preString +  masculineWord + restOfString + " ";
						} else {
							newWord = newWord + preString +  femenineWord  + restOfString  + " ";
						}
					}else if (s.Contains("F[")){
						// Same layout as P markers plus one digit after the bracket, e.g.
						// F[he/she]2. gives he or she by fGenders[1] and keeps the period.
						wordForFollowers = true;

						int index1 = s.IndexOf ("F[");
						string preString = s.Substring(0, index1);						
						lastIndx = index1;
						
						int end1 = s.IndexOf ("/", index1);
						
						Debug.Log ("end1: " + end1);					
						
						preWord = preString;
						//text flagged for follower. Need to parse for next.
						if (end1 < 0 && !gotMasculineSpecialCase) {
							
							masculineWordSpecial = s;
							isContinuation = true;
							continue;
						}
						
						// Here the slash is taken to be in this word, so the masculine form ends
						// at it.
						masculineWordSpecial = s.Substring (index1 + 2, end1 - index1 - 2);
						Debug.Log ("masculineWordSpecial:" + masculineWordSpecial);
						gotMasculineSpecialCase = true;
						
						int end2 = s.IndexOf ("]", (end1 < 0) ? 0 : end1);
						
						if (end2 < 0) {						
							femenineWordSpecial = s;
							isContinuation = true;
							continue;
						}
						
						// Only one character is read, so follower positions run from 1 to 9; a
						// non-digit throws and ends the pass through the catch below.
						congenderFollowers = int.Parse(s.Substring (end2 + 1, 1)) - 1; //-1 since index starta at zero;
											
											
						string restOfString = s.Substring(end2 + 2);
						
						string masculineWord = s.Substring (index1 + 2, end1 - index1 - 2);
						string femenineWord = s.Substring (end1 + 1, (end2 - end1 - 1));
						Debug.Log ("FmasculineWord:" + masculineWord + ":FfemenineWord:" + femenineWord+ " congenderFollowers: "+ congenderFollowers);
						Debug.Log("Fgenders.count:" + fGenders.Count );
					
						// An index within the recorded genders chooses from them; otherwise the
						// last chosen follower decides if it has a family name, and else an error
						// is logged and the word is dropped.
						if (congenderFollowers < fGenders.Count) {
							Debug.Log ("Error congenderFollowers");
							if (fGenders[congenderFollowers]  == FollowerGender.Male) {
								newWord = newWord + preString +  masculineWord + restOfString + " ";
							} else {
								newWord = newWord + preString +  femenineWord  + restOfString  + " ";
							}

						}else if (eventManager.LastFollowerChosen.followerFamilyName != string.Empty) {
							Debug.Log ("Error LastFollowerChosen");
							if (eventManager.LastFollowerChosen.followerGender == FollowerGender.Male){
								newWord = newWord + preString +  masculineWord + restOfString + " ";
							} else {
								newWord = newWord + preString +  femenineWord  + restOfString  + " ";
							}
						}else{
							Debug.LogError ("Error parsing Follower");
						}
					} else {
						// Plain words are copied with a separating space, except the word the
						// position counter marks as last.
						newWord = newWord + s + (idx == textArray.Length - 1 ? string.Empty : " ");
					}
					
					idx++;
				}
			}
		} catch (Exception e) {
		
			Debug.LogError ("Something went wrong: " + e);
		}

		// Returns the rebuilt word list rather than the substituted text, so an exception early in
		// the word pass yields a shortened result.
		return newWord;
	}

}
