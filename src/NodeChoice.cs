/*
 * Turns a choice node's XML text into display text: it drops the "Choice: " prefix, fills
 * follower, player and counter placeholders, and relabels a bracketed stat check. It then resolves
 * gendered pairs written as P[masculine/feminine] or F[masculine/feminine]N, either of which may
 * span several words. Followers come from the scene's EventManager: the numbered selected
 * followers first, then the last chosen one. Their genders are kept in that order in a local list,
 * which the F[...] step indexes. Pronoun and title strings are chosen for English or Spanish and
 * reused by each substitution pass. A private helper turns a stat value into a percentage against
 * a ten-wide interval.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System;

public class NodeChoice
{

    public string ParsedText(XmlElement node)
    {
        // Both objects are found by a scene search on every call, and their fields are read with
        // no null check, so one PlayerInfo and one EventManager must exist.
        PlayerInfo globalPlayerInfo = (PlayerInfo)UnityEngine.Object.FindObjectOfType(typeof(PlayerInfo));
        EventManager eventManager = (EventManager)UnityEngine.Object.FindObjectOfType(typeof(EventManager));
        string choiceParsedText = string.Empty;
        // The XmlElement indexer gives null for a missing child, so a node with no ChoiceText
        // element fails here.
        choiceParsedText = node["ChoiceText"].InnerText;
        // This removes every occurrence of the prefix, not only a leading one.
        choiceParsedText = choiceParsedText.Replace("Choice: ", string.Empty);

        // These eight strings hold the current gendered word set. Each follower pass and the
        // player pass overwrite them before substituting, but only when the language is English or
        // Spanish.
        string playerSheHe = string.Empty, playerHerHim = string.Empty, playerHerHis = string.Empty, femalelordTitle = string.Empty, femaleLadyTitle = string.Empty, playerManWoman = string.Empty, playerBoyGirl = string.Empty, playerSonDaughter = string.Empty;
        // This holds one gender per follower, in processing order: SelectedFollowers[0], [1] and
        // so on, then LastFollowerChosen if set. An F[...]N pair later reads entry N-1.
        List<FollowerGender> congenderFollowers = new List<FollowerGender>();

        //player selected from previous nodes
        for (int i = 0; i < eventManager.SelectedFollowers.Count; i++)
        {
            // This suffix forms the feminine translation key for FType: a type that prints as X
            // becomes key Xfem. FRank uses the rank name alone.
            string Femenine = string.Empty;
            if (eventManager.SelectedFollowers[i].followerGender == FollowerGender.Male)
            {
                // For any other language the previous values remain, and they are empty before the
                // first assignment.
                if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
                {
                    playerSheHe = "he"; playerHerHim = "him"; playerHerHis = "his"; femalelordTitle = "Señor"; femaleLadyTitle = "Señor"; playerManWoman = "man"; playerBoyGirl = "boy"; playerSonDaughter = "son";
                }
                else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
                {
                    playerSheHe = "él"; playerHerHim = "el"; playerHerHis = "su"; femalelordTitle = "Señor"; femaleLadyTitle = "Señor"; playerManWoman = "hombre"; playerBoyGirl = "niño"; playerSonDaughter = "hijo";
                }
                congenderFollowers.Add(FollowerGender.Male);
            }
            else
            {
                if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
                {
                    playerSheHe = "she"; playerHerHim = "her"; playerHerHis = "her"; femalelordTitle = "Señora"; femaleLadyTitle = "Señorita"; playerManWoman = "woman"; playerBoyGirl = "girl"; playerSonDaughter = "daughter";
                }
                else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
                {
                    playerSheHe = "ella"; playerHerHim = "ella"; playerHerHis = "su"; femalelordTitle = "Señora"; femaleLadyTitle = "Señorita"; playerManWoman = "mujer"; playerBoyGirl = "niña"; playerSonDaughter = "hija";
                }
                Femenine = "fem";
                congenderFollowers.Add(FollowerGender.Female);
            }
            // Numbered tokens for follower i use suffix i+1, so FNameFirst1 is
            // SelectedFollowers[0]. This loop must run before the unnumbered pass, which would
            // otherwise match FName inside FName1 and leave a stray digit.
            choiceParsedText = choiceParsedText.Replace("FNameFirst" + (i + 1), eventManager.SelectedFollowers[i].followerGivenName);
            choiceParsedText = choiceParsedText.Replace("FType" + (i + 1), LanguageHandler.Instance.ShowTranslation(eventManager.SelectedFollowers[i].followerType.ToString() + Femenine, LanguagesSupported.en, false));

            choiceParsedText = choiceParsedText.Replace("FRank" + (i + 1), LanguageHandler.Instance.ShowTranslation(eventManager.SelectedFollowers[i].followerRank.ToString(), LanguagesSupported.en, false));
            // ManAtArms has no index, and Replace changes every occurrence, so the first iteration
            // already replaces all of them.
            choiceParsedText = choiceParsedText.Replace("ManAtArms", LanguageHandler.Instance.ShowTranslation("ManAtArms", LanguagesSupported.en, false));

            // With an empty family name, both FNameLast and FName fall back to the given name.
            if (eventManager.SelectedFollowers[i].followerFamilyName != string.Empty)
            {
                choiceParsedText = choiceParsedText.Replace("FNameLast" + (i + 1), eventManager.SelectedFollowers[i].followerFamilyName);
                choiceParsedText = choiceParsedText.Replace("FName" + (i + 1), eventManager.SelectedFollowers[i].followerGivenName + " " + eventManager.SelectedFollowers[i].followerFamilyName);
            }
            else
            {
                choiceParsedText = choiceParsedText.Replace("FNameLast" + (i + 1), eventManager.SelectedFollowers[i].followerGivenName);
                choiceParsedText = choiceParsedText.Replace("FName" + (i + 1), eventManager.SelectedFollowers[i].followerGivenName);
            }
            choiceParsedText = choiceParsedText.Replace("FHeShe" + (i + 1), playerSheHe);
            choiceParsedText = choiceParsedText.Replace("FHimHer" + (i + 1), playerHerHim);
            choiceParsedText = choiceParsedText.Replace("FHisHer" + (i + 1), playerHerHis);
            choiceParsedText = choiceParsedText.Replace("FSenorSenora" + (i + 1), femalelordTitle);
            choiceParsedText = choiceParsedText.Replace("FSenorSenorita" + (i + 1), femaleLadyTitle);
            choiceParsedText = choiceParsedText.Replace("FManWoman" + (i + 1), playerManWoman);
            choiceParsedText = choiceParsedText.Replace("FBoyGirl" + (i + 1), playerBoyGirl);
            choiceParsedText = choiceParsedText.Replace("FSonDaughter" + (i + 1), playerSonDaughter);

        }
        //last player chosen

        if (eventManager.LastFollowerChosen != null)
        {
            string Femenine = string.Empty;
            if (eventManager.LastFollowerChosen.followerGender == FollowerGender.Male)
            {
                if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
                {
                    playerSheHe = "he"; playerHerHim = "him"; playerHerHis = "his"; femalelordTitle = "Señor"; femaleLadyTitle = "Señor"; playerManWoman = "man"; playerBoyGirl = "boy"; playerSonDaughter = "son";
                }
                else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
                {
                    playerSheHe = "él"; playerHerHim = "el"; playerHerHis = "su"; femalelordTitle = "Señor"; femaleLadyTitle = "Señor"; playerManWoman = "hombre"; playerBoyGirl = "niño"; playerSonDaughter = "hijo";
                }
                // This entry is added after all selected followers, so the last chosen follower's
                // gender sits at index SelectedFollowers.Count.
                congenderFollowers.Add(FollowerGender.Male);
            }
            else
            {
                if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
                {
                    playerSheHe = "she"; playerHerHim = "her"; playerHerHis = "her"; femalelordTitle = "Señora"; femaleLadyTitle = "Señorita"; playerManWoman = "woman"; playerBoyGirl = "girl"; playerSonDaughter = "daughter";
                }
                else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
                {
                    playerSheHe = "ella"; playerHerHim = "ella"; playerHerHis = "su"; femalelordTitle = "Señora"; femaleLadyTitle = "Señorita"; playerManWoman = "mujer"; playerBoyGirl = "niña"; playerSonDaughter = "hija";
                }
                Femenine = "fem";
                congenderFollowers.Add(FollowerGender.Female);
            }
            // Unnumbered tokens refer to LastFollowerChosen. FNameFirst here and FNameLast below
            // must be replaced before FName, because FName is a prefix of both and would consume
            // them.
            choiceParsedText = choiceParsedText.Replace("FNameFirst", eventManager.LastFollowerChosen.followerGivenName);
            choiceParsedText = choiceParsedText.Replace("FType", LanguageHandler.Instance.ShowTranslation(eventManager.LastFollowerChosen.followerType.ToString() + Femenine, LanguagesSupported.en, false));

            choiceParsedText = choiceParsedText.Replace("FRank", LanguageHandler.Instance.ShowTranslation(eventManager.LastFollowerChosen.followerRank.ToString(), LanguagesSupported.en, false));
            choiceParsedText = choiceParsedText.Replace("ManAtArms", LanguageHandler.Instance.ShowTranslation("ManAtArms", LanguagesSupported.en, false));

            if (eventManager.LastFollowerChosen.followerFamilyName != string.Empty)
            {
                choiceParsedText = choiceParsedText.Replace("FNameLast", eventManager.LastFollowerChosen.followerFamilyName);
                choiceParsedText = choiceParsedText.Replace("FName", eventManager.LastFollowerChosen.followerGivenName + " " + eventManager.LastFollowerChosen.followerFamilyName);
            }
            else
            {
                choiceParsedText = choiceParsedText.Replace("FNameLast", eventManager.LastFollowerChosen.followerGivenName);
                choiceParsedText = choiceParsedText.Replace("FName", eventManager.LastFollowerChosen.followerGivenName);
            }
            choiceParsedText = choiceParsedText.Replace("FHeShe", playerSheHe);
            choiceParsedText = choiceParsedText.Replace("FHimHer", playerHerHim);
            choiceParsedText = choiceParsedText.Replace("FHisHer", playerHerHis);
            choiceParsedText = choiceParsedText.Replace("FSenorSenora", femalelordTitle);
            choiceParsedText = choiceParsedText.Replace("FSenorSenorita", femaleLadyTitle);
            choiceParsedText = choiceParsedText.Replace("FManWoman", playerManWoman);
            choiceParsedText = choiceParsedText.Replace("FBoyGirl", playerBoyGirl);
            choiceParsedText = choiceParsedText.Replace("FSonDaughter", playerSonDaughter);
        }
        //player
        if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
        {
            if (globalPlayerInfo.gender == PlayerInfo.playerGender.Male)
            {
                playerSheHe = "he"; playerHerHim = "him"; playerHerHis = "his"; femalelordTitle = "Señor"; femaleLadyTitle = "Señor"; playerManWoman = "man"; playerBoyGirl = "boy"; playerSonDaughter = "son";
            }
            else
            {
                playerSheHe = "she"; playerHerHim = "her"; playerHerHis = "her"; femalelordTitle = "Señora"; femaleLadyTitle = "Señorita"; playerManWoman = "woman"; playerBoyGirl = "girl"; playerSonDaughter = "daughter";
            }
        }
        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
        {
            if (globalPlayerInfo.gender == PlayerInfo.playerGender.Male)
            {
                playerSheHe = "él"; playerHerHim = "el"; playerHerHis = "su"; femalelordTitle = "Señor"; femaleLadyTitle = "Señor"; playerManWoman = "hombre"; playerBoyGirl = "niño"; playerSonDaughter = "hijo";
            }
            else
            {
                playerSheHe = "ella"; playerHerHim = "ella"; playerHerHis = "su"; femalelordTitle = "Señora"; femaleLadyTitle = "Señorita"; playerManWoman = "mujer"; playerBoyGirl = "niña"; playerSonDaughter = "hija";
            }
        }
        choiceParsedText = choiceParsedText.Replace("PHeShe", playerSheHe);
        choiceParsedText = choiceParsedText.Replace("PHimHer", playerHerHim);
        choiceParsedText = choiceParsedText.Replace("PHisHer", playerHerHis);
        // PNameFirst and PNameLast come before PName, which is a prefix of both. PName joins the
        // names with one space, so given A and family B give "A B".
        choiceParsedText = choiceParsedText.Replace("PNameFirst", globalPlayerInfo.playerNameGiven);
        choiceParsedText = choiceParsedText.Replace("PNameLast", globalPlayerInfo.playerNameFamily);
        choiceParsedText = choiceParsedText.Replace("PName", globalPlayerInfo.playerNameGiven + " " + globalPlayerInfo.playerNameFamily);
        choiceParsedText = choiceParsedText.Replace("PSenorSenora", femalelordTitle);
        choiceParsedText = choiceParsedText.Replace("PSenorSenorita", femaleLadyTitle);
        choiceParsedText = choiceParsedText.Replace("PManWoman", playerManWoman);
        choiceParsedText = choiceParsedText.Replace("PBoyGirl", playerBoyGirl);
        choiceParsedText = choiceParsedText.Replace("PSonDaughter", playerSonDaughter);
       
        // Int_ tokens take their values from GamePlay.instance.FunctionDict, so a key K with value
        // 7 turns Int_K into 7. The Contains check skips the loop when no token is present.
        if (choiceParsedText.Contains("Int_"))
        {
            foreach (KeyValuePair<string, int> nodeEntry in GamePlay.instance.FunctionDict)
            {
                choiceParsedText = choiceParsedText.Replace("Int_" + nodeEntry.Key, nodeEntry.Value.ToString());
            }
        }
        // Index 0 is read here, outside the try below, so the text must be non-empty at this
        // point.
        choiceParsedText = char.ToUpper(choiceParsedText[0]) + choiceParsedText.Substring(1);
        string stat = string.Empty;
        if (choiceParsedText.Contains("[") && choiceParsedText.Contains("]"))
        {
            // stat is the text between the first '[' and the first ']'. For "Go [Check Tactics
            // Hard]" this gives "Check Tactics Hard", which splits into Check, Tactics and Hard.
            // This runs outside the try, so a ']' before the first '[' throws to the caller.
            stat = choiceParsedText.Substring(choiceParsedText.IndexOf('[') + 1, choiceParsedText.IndexOf(']') - choiceParsedText.IndexOf('[') - 1);
            string[] statSplit = stat.Split(' ');
            // Only a check is rewritten, and it needs at least three words. Any other first
            // bracket, such as a P[a/b] pair, leaves the text unchanged. The brackets stay, so the
            // example becomes "[T: D]", where T and D are the translations of Tactics and Hard.
            if (statSplit[0] == "Check")
            {
                choiceParsedText = choiceParsedText.Replace(stat, LanguageHandler.Instance.ShowTranslation(statSplit[1], LanguagesSupported.en, false) + ": " + LanguageHandler.Instance.ShowTranslation(statSplit[2].Replace("VeryHard", "Very Hard"), LanguagesSupported.en, false));
            }
        }
        // This stage works word by word on single spaces. Plain words are copied. A word holding
        // P[ or F[ opens a masculine/feminine pair that may span several words, and the variables
        // below carry that pair's state from one word to the next.
        string[] wordSplit = choiceParsedText.Split(' ') ;
        string parsedchoiceParsedText = string.Empty;
        // count advances only for words completed outside the continuation branch, and it decides
        // whether a plain word gets a trailing space.
        int count = 0;

		// keepParsing is true while a pair opened on an earlier word is still incomplete.
		bool keepParsing = false;
		// This is the offset of P[ or F[ in the opening word; continuation words search for '/'
		// starting at this offset.
		int startfound = 0;
		// This holds the masculine text gathered so far, including words after the opening one.
		string wordToAffect = string.Empty;
		// This holds the feminine text. It can briefly hold the whole opening word until the
		// continuation branch trims it to what follows '/'.
		string femenineWordSpecial = string.Empty;

		// This is set once the '/' separating the masculine part from the feminine part has been
		// seen.
		bool gotMasculinechoiceParsedText = false;
		bool gotFemenineMasculineText = false;

		// This is the position of '/' in the current continuation word, or -1 when that word has
		// none.
		int indexOfWordPlus = -1;

		// This is the text before P[ or F[ in the opening word, written ahead of whichever form is
		// chosen.
		string preWordSpecial = string.Empty;
		// Any F[ word sets this, so a completed multi-word pair then chooses by follower index
		// instead of by player gender.
		bool activateMultiple = false;

		// This is a zero-based index into congenderFollowers, taken from the single digit right
		// after ']'.
		int congenderFollowerInt = 0;
		// If any step throws, the catch keeps choiceParsedText as it was before this stage, so the
		// caller gets filled placeholders but unresolved pair markup.
		try {
		foreach (string s in wordSplit) {
			if (keepParsing) {
				Debug.Log ("Keep Parsing");
				indexOfWordPlus = -1;
				if (!gotMasculinechoiceParsedText) {
					indexOfWordPlus = s.IndexOf ("/", startfound);
					// While the masculine part is open, a word with no '/' belongs wholly to it.
					// Otherwise the text before '/' closes it, the text after '/' starts the
					// feminine part, and the copied P[ or F[ markers are removed.
					if (indexOfWordPlus < 0) {
						wordToAffect += " " + s;
						keepParsing = true;
					} else {
						femenineWordSpecial = s.Substring (indexOfWordPlus + 1);
						wordToAffect += " " + s.Substring (0, indexOfWordPlus);
						wordToAffect = wordToAffect.Replace ("P[", string.Empty);
						wordToAffect = wordToAffect.Replace ("F[", string.Empty);
						Debug.Log ("gotMasculineSpecialCase: " + wordToAffect);
						gotMasculinechoiceParsedText = true;
					}
				}
				// The branch runs when the masculine part is complete and this word either has no
				// '/' or has its ']' after the '/'. A word with '/' but no later ']' only starts
				// the feminine part and waits for the next word.
				if (gotMasculinechoiceParsedText && !gotFemenineMasculineText && (indexOfWordPlus < 0 || s.IndexOf ("]", indexOfWordPlus) >= 0)) {
					Debug.Log (" femenineWordSpecial: " + femenineWordSpecial);
					int endBracketIndex = s.IndexOf ("]", indexOfWordPlus < 0 ? 0 : indexOfWordPlus);
					if (indexOfWordPlus < 0) {
						Debug.Log ("s: " + s + " femenineWordSpecial: " + femenineWordSpecial);
						//solo para cuando tengo fem_tipo/fem_tipo puedo quitar la parte de fem_tipo
						int specialIndexOfWordPlus = femenineWordSpecial.IndexOf ("/", 0);
						// When femenineWordSpecial still holds a whole opening word such as P[a/b,
						// this drops everything up to its '/' and leaves "b".
						if (specialIndexOfWordPlus > 0) {
							femenineWordSpecial = femenineWordSpecial.Substring (specialIndexOfWordPlus + 1);

						}
						Debug.Log ("s: " + s + " femenineWordSpecial: " + femenineWordSpecial);
					}

					if (endBracketIndex < 0) {
						femenineWordSpecial += " " + s;
						Debug.Log ("gotFeminineSpecialCase1: " + femenineWordSpecial);
						keepParsing = true;
					} else {
						// For example, take "P[young man/young woman]." split into three words.
						// Word 1 has no '/', so it is stored whole. Word 2 "man/young" gives
						// masculine "young man" and feminine "young". Word 3 finds ']' at 5 and
						// makes the feminine text "young woman", and the residual "." follows the
						// chosen form.
						femenineWordSpecial = (indexOfWordPlus < 0) ? femenineWordSpecial + " " + s.Substring (0, endBracketIndex) : s.Substring (indexOfWordPlus + 1, endBracketIndex - indexOfWordPlus - 1);
						Debug.Log ("gotFeminineSpecialCase: " + femenineWordSpecial);
						gotFemenineMasculineText = false;
						gotMasculinechoiceParsedText = false;
						keepParsing = false;
						indexOfWordPlus = -1;
						if (activateMultiple) {
							// The continuation path reads the digit as 1-based and subtracts one,
							// like the single-word F[ path below.
							congenderFollowerInt = int.Parse (s.Substring (endBracketIndex + 1, 1)) - 1;
							string genderedWord = s.Substring (endBracketIndex + 2);
							// An index past the list falls back to LastFollowerChosen only when
							// that follower's family name is non-empty; otherwise the error is
							// logged and no word is written. For example, F[he/she]3 with two
							// entries uses LastFollowerChosen.
							if (congenderFollowerInt >= congenderFollowers.Count && eventManager.LastFollowerChosen.followerFamilyName == string.Empty) {
								Debug.LogError ("Error parsing Follower");
							} else if ((congenderFollowerInt < congenderFollowers.Count ? congenderFollowers [congenderFollowerInt] : eventManager.LastFollowerChosen.followerGender) == FollowerGender.Male) {
								parsedchoiceParsedText += " " + preWordSpecial + wordToAffect + genderedWord + " "; 
							} else {
								parsedchoiceParsedText += " " + preWordSpecial + femenineWordSpecial + genderedWord + " "; 
							}
							activateMultiple = false;
						} else {
							
							// Without an F[ pair the choice follows the gender of
							// PlayerInfo.instance, not the scene-found globalPlayerInfo used for
							// placeholders.
							if (PlayerInfo.instance.gender == PlayerInfo.playerGender.Male) {
								parsedchoiceParsedText += " " + preWordSpecial + wordToAffect + s.Substring (endBracketIndex + 1) + " ";
							} else {
								parsedchoiceParsedText += " " + preWordSpecial + femenineWordSpecial + s.Substring (endBracketIndex + 1) + " ";
							}
						}
							
					}
				}

			} else {
				// In the single-word case "P[king/queen]," the prefix is empty, the masculine part
				// is Substring(2, 4) = "king", the feminine part is 5 characters from index 7 =
				// "queen", and the residual is ",".
				if (s.Contains ("P[")) { 
					int startWordPlus = s.IndexOf ("P[");
					string preWordPlus = s.Substring (0, startWordPlus);
					startfound = startWordPlus;

					//Palabra1P[hombre/HOMBRE]Palabra2

					//find first '/'
					int indexFemenineStart = s.IndexOf ("/", startWordPlus);
					Debug.Log ("end1: " + indexFemenineStart);
					preWordSpecial = preWordPlus;
					// When a '/' has no ']' after it, the masculine part ends in this word and the
					// feminine part continues into later words.
					if (indexFemenineStart >= 0 && s.IndexOf ("]", indexFemenineStart) < 0) {
						wordToAffect = s.Substring (startWordPlus + 2, indexFemenineStart - startWordPlus - 2);
						gotMasculinechoiceParsedText = true;
					}
					// When there is no '/' and no masculine part yet, the masculine text spans
					// words. The whole word is kept, and continue skips count.
					if (indexFemenineStart < 0 && !gotMasculinechoiceParsedText) {
						wordToAffect = s;
						keepParsing = true;
						continue;
					}

					//find 	]
					int indexEndWordPlus = s.IndexOf ("]", indexFemenineStart < 0 ? 0 : indexFemenineStart);

					// When ']' is missing, the whole word is stored as feminine text, and the
					// continuation branch later trims it.
					if (indexEndWordPlus < 0) {
						femenineWordSpecial = s;
						keepParsing = true;
						continue;
					}

					string residualWords = s.Substring (indexEndWordPlus + 1);
					string wordMasculine = s.Substring (startWordPlus + 2, (indexFemenineStart - startWordPlus - 2));
					string wordFemenine = s.Substring(indexFemenineStart + 1, indexEndWordPlus - indexFemenineStart - 1);

					// A resolved P[ pair always ends with a space, even when it is the last word.
					if (PlayerInfo.instance.gender == PlayerInfo.playerGender.Male) {
						parsedchoiceParsedText += preWordPlus + wordMasculine + residualWords + " ";
					} else {
						parsedchoiceParsedText += preWordPlus + wordFemenine + residualWords + " ";
					}
						
				} else if (s.Contains ("F[")) {
					activateMultiple = true;

					// An F[ pair has the same layout as P[ plus one digit after ']' naming the
					// follower. For example, F[he/she]2 reads entry 1 of congenderFollowers, which
					// is the second selected follower.
					int startWordPlus = s.IndexOf ("F[");
					string preWordPlus = s.Substring (0, startWordPlus);
					startfound = startWordPlus;

					//find first '/'
					int indexFemenineStart = s.IndexOf ("/", startWordPlus);
					Debug.Log ("end1: " + indexFemenineStart);
					preWordSpecial = preWordPlus;
					if (indexFemenineStart < 0 && !gotMasculinechoiceParsedText) {
						wordToAffect = s;
						keepParsing = true;
						continue;
					}
					string wordMasculine = s.Substring (startWordPlus + 2, (indexFemenineStart - startWordPlus - 2));
					wordToAffect = wordMasculine;
					Debug.Log ("masculineWordSpecial:" + wordToAffect);
					gotMasculinechoiceParsedText = true;

					//find 	]
					int indexEndWordPlus = s.IndexOf ("]", indexFemenineStart < 0 ? 0 : indexFemenineStart);

					if (indexEndWordPlus < 0) {
						femenineWordSpecial = s;
						keepParsing = true;
						continue;
					}

					//numero [1-8]
					congenderFollowerInt = int.Parse(s.Substring (indexEndWordPlus + 1, 1)) - 1;
					// The residual text starts after the digit, so only one digit is read:
					// F[a/b]12 uses follower 1 and keeps "2" as trailing text.
					string residualWords = s.Substring (indexEndWordPlus + 2);
					string wordNa = s.Substring (startWordPlus + 2, (indexFemenineStart - startWordPlus - 2));
					string wordFemenine = s.Substring(indexFemenineStart + 1, indexEndWordPlus - indexFemenineStart - 1);

					Debug.Log ("FmasculineWord:" + wordNa + ":FfemenineWord:" + wordFemenine + " congenderFollowers: " + congenderFollowerInt);

					Debug.Log ("Fgenders.count:" + congenderFollowers.Count);
					// An index in range uses the recorded gender. An index out of range falls back
					// to LastFollowerChosen when its family name is non-empty; otherwise it logs
					// an error and writes nothing for this word.
					if(congenderFollowerInt < congenderFollowers.Count) {
						Debug.Log ("Error congenderFollowers");
						if (congenderFollowers[congenderFollowerInt] == FollowerGender.Male) {
							parsedchoiceParsedText += preWordPlus + wordNa + residualWords + " ";
						} else {
							parsedchoiceParsedText += preWordPlus + wordFemenine + residualWords + " ";
						}
					} else if (eventManager.LastFollowerChosen.followerFamilyName != string.Empty) {
						Debug.Log ("Error LastFollowerChosen");
						if (eventManager.LastFollowerChosen.followerGender == FollowerGender.Male) {
							parsedchoiceParsedText += preWordPlus + wordNa + residualWords + " ";
						} else {
							parsedchoiceParsedText += preWordPlus + wordFemenine + residualWords + " ";
						}
					} else {
						Debug.LogError ("Error parsing Follower");
					}

				} else {

					// A plain word is copied with a separating space unless count marks it as the
					// last word.
					parsedchoiceParsedText += s + (count == wordSplit.Length - 1 ? string.Empty : " ");
				}
				count++;
			}
		}
        // This line is reached only when the loop finishes; a pair still open when the words run
        // out never reaches the output.
        choiceParsedText = parsedchoiceParsedText;
		} catch (Exception exception) {
			Debug.LogError ("Something went wrong: " + exception);
		}
        return choiceParsedText;
    }


    /// <summary>
    /// This method maps a stat value to a percentage against the interval [min, min+9]. For min 20:
    /// 9 gives 0, 15 gives 5, 20 gives 10, 25 gives 50, 29 gives 90, 35 gives 95 and 40 gives 100.
    /// </summary>
    int CalculateProbability(string stat, string intervalMinString, PlayerInfo player)
    {
        // Convert.ToInt32 throws FormatException for non-numeric text and returns 0 for null.
        int intervalmin = System.Convert.ToInt32(intervalMinString);
        int intervalmax = intervalmin + 9;

        int valueStat = 0;
        // Hunting reads statSurvival, and any other stat name leaves valueStat at 0.
        switch (stat)
        {
            case "Tactics": valueStat = player.statTactics; break;
            case "Diplomacy": valueStat = player.statDiplomacy; break;
            case "Leadership": valueStat = player.statLeadership; break;
            case "Hunting": valueStat = player.statSurvival; break;
            case "Healing": valueStat = player.statHealing; break;
        }

        if (valueStat < intervalmin - 10)
        {
            return 0;
        }
        else if (valueStat < intervalmin)
        {
            return 5;
        }
        else if (valueStat > intervalmax + 10)
        {
            return 100;
        }
        else if (valueStat > intervalmax)
        {
            return 95;
        }
        else if (valueStat == intervalmin)
        {
            // At exactly min the general formula would give 0, so this branch returns 100 / 10 =
            // 10 instead.
            return 100 / (intervalmax - intervalmin + 1);
        }
        // Inside the interval each point above min adds 10 through integer division, so min+3
        // gives 30.
        return ((valueStat - intervalmin) * 100 / (intervalmax - intervalmin + 1));
    }
}
