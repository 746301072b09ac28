/*
 * Reads a follower-definition XML element, turns its child elements into stats, names, traits and
 * weapon powers, and registers the new follower with the PlayerInfo found in the scene. Empty
 * fields fall back to defaults, and unrecognised enum text falls back to a fixed enum value
 * through the four string-to-enum helpers. After adding, it refreshes player stats, shows a
 * translated join message and highlights the followers button on the main HUD.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Node that adds a new follower to the player
/// </summary>
public class NodeFollowerAdd
{
	/// <summary>
	/// Looked up on the first AddFollower call and reused on later calls.
	/// </summary>
	private LanguageHandler _languageHandler;

	public NodeFollowerAdd()
	{
	}

	public void AddFollower(XmlElement node)
	{
		if(_languageHandler == null)
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();

		// PlayerInfo and MainScreenHUD are searched for in the scene on every call rather than
		// kept in fields.
		PlayerInfo PlayerData = (PlayerInfo)UnityEngine.Object.FindObjectOfType(typeof(PlayerInfo));
		MainScreenHUD mainHUD = (MainScreenHUD)UnityEngine.Object.FindObjectOfType(typeof(MainScreenHUD));

		// An empty InjuryLevel leaves 0, and Age defaults to 20 the same way; non-numeric text
		// makes Convert.ToInt32 throw.
		int injuryLevel = 0;
		if(node["InjuryLevel"].InnerText != string.Empty)
			injuryLevel = Convert.ToInt32(node["InjuryLevel"].InnerText);

		int age = 20;
		if(node["Age"].InnerText != string.Empty)
			age = Convert.ToInt32(node["Age"].InnerText);

		// Morale starts from the player's leadership skill. A plain number such as "5" replaces
		// it, while "+ 3" on a leadership of 4 gives 7.
		int leadership = PlayerData.skillLeadership;
		if(node["Morale"].InnerText != string.Empty)
        {
			// A value starting with "+" is split on whitespace and the second token is added to the
			// leadership, so "+ 3" adds 3. "+3" has no second token and throws.
			if(node["Morale"].InnerText.StartsWith("+"))
            {
                var name = node["Morale"].InnerText.Split();
                leadership += Convert.ToInt32(name[1]);
            }
            else
            {
                leadership = Convert.ToInt32(node["Morale"].InnerText);
            }
        }

		string givenName;
		// The placeholder "PNameFirst" copies the player's own given name; "PNameLast" below does
		// the same for the family name.
		if(node["GivenName"].InnerText == "PNameFirst")
			givenName = PlayerData.playerNameGiven;
		else
			givenName = node["GivenName"].InnerText;

		string familyName;
		if(node["FamilyName"].InnerText == "PNameLast")
			familyName = PlayerData.playerNameFamily;
		else
			familyName = node["FamilyName"].InnerText;

		var createdTraits = new List<FollowerTraits>();
		// Trait1 to Trait4 are optional, and missing or empty ones are skipped, so the list holds
		// zero to four traits. A name that matches no enum member is added as Aggressive.
		if((node["Trait1"] != null) && (node["Trait1"].InnerText != string.Empty))
			createdTraits.Add(GetTraitFromString(node["Trait1"].InnerText));
		if((node["Trait2"] != null) && (node["Trait2"].InnerText != string.Empty))
			createdTraits.Add(GetTraitFromString(node["Trait2"].InnerText));
		if((node["Trait3"] != null) && (node["Trait3"].InnerText != string.Empty))
			createdTraits.Add(GetTraitFromString(node["Trait3"].InnerText));
		if((node["Trait4"] != null) && (node["Trait4"].InnerText != string.Empty))
			createdTraits.Add(GetTraitFromString(node["Trait4"].InnerText));

		var createdPowers = new List<string>();

		// Every follower gets a dagger, even when the melee element is missing or holds an unknown
		// value. The second weapon depends on whether the Ethnicity text exactly equals the
		// Spanish enum name.
		if(node["ProficencyMelee"] != null)
		{
			switch(node["ProficencyMelee"].InnerText)
			{
				case "Sword/Maquahuitl":
					createdPowers.Add("Weapon: Dagger");
					if(node["Ethnicity"].InnerText == Ethnicity.Spanish.ToString())
						createdPowers.Add("Weapon: Sword");
					else
						createdPowers.Add("Weapon: Macuahuitl");
					break;

				case "Halberd/Spear":
					createdPowers.Add("Weapon: Dagger");
					if(node["Ethnicity"].InnerText == Ethnicity.Spanish.ToString())
						createdPowers.Add("Weapon: Pole-arm");
					else
						createdPowers.Add("Weapon: Spear");
					break;

				case "Dagger/Knives":
				default:
					createdPowers.Add("Weapon: Dagger");
					break;
			}
		}
		else
		{
			Debug.LogError("No melee weapon proficiency defined in FollowerAdd node for " + node["GivenName"].InnerText + " - revise XML!");
			createdPowers.Add("Weapon: Dagger");
		}

        // A missing ranged element is logged but adds no weapon, the same result as "None" or an
        // unknown value.
        if (node["ProficencyRange"] != null)
        {
            switch (node["ProficencyRange"].InnerText)
            {
                case "Bow":
                    createdPowers.Add("Weapon: Bow");
                    break;

                case "Rifle/Blowgun":
                    if (node["Ethnicity"].InnerText == Ethnicity.Spanish.ToString())
                        createdPowers.Add("Weapon: Rifle");
                    else
                        createdPowers.Add("Weapon: Blowgun");
                    break;

                case "None":
                default:
                    break;
            }
        }
        else
        {
            Debug.LogError("No ranged weapon proficiency defined in FollowerAdd node for " + node["GivenName"].InnerText + " - revise XML!");
        }

        // Type text is parsed again here. An unknown type becomes None and receives no class
        // power.
        if (GetFollowerType(node["Type"].InnerText) == FollowerType.Scholar)
        {
            createdPowers.Add("Expose Weakness");
        }

        else if (GetFollowerType(node["Type"].InnerText) == FollowerType.Shaman)
        {
            createdPowers.Add("Poisoned Tip");
        }

        // "Tiny" is appended to the portrait name, so "Priest" becomes "PriestTiny". The last
        // argument is passed as an empty string.
        PlayerData.AddFollower(givenName, familyName, node["Portrait"].InnerText + "Tiny", GetFollowerGender(node["Gender"].InnerText), GetFollowerType(node["Type"].InnerText), GetFollowerEthnicity(node["Ethnicity"].InnerText), createdTraits, createdPowers, injuryLevel, node["InjuryType"].InnerText, age, leadership, node["Bio"].InnerText, string.Empty);
		// Stats are recomputed only after the follower is added, so the new follower is included.
		PlayerData.UpdatePlayerStats();

		PlayerMessage.Instance.ShowMessage(givenName + " " + familyName + _languageHandler.ShowTranslation(" has joined your expedition", LanguagesSupported.en, false));

		mainHUD.HighlightButtonFollowers = true;
	}

	/// <summary>
	/// Parses a string to get follower type enum
	/// </summary>
	protected FollowerType GetFollowerType(string p)
	{
		// Each enum member's name is compared with exact, case-sensitive equality, and the first
		// match is returned; no match yields None.
		foreach(FollowerType t in Enum.GetValues(typeof(FollowerType)))
		{
			if(p == t.ToString())
				return t;
		}

		return FollowerType.None;
	}

	/// <summary>
	/// Parses a string to get follower gender enum
	/// </summary>
	private FollowerGender GetFollowerGender(string p)
	{
		// Unmatched text, including an empty string, yields Male.
		foreach(FollowerGender f in Enum.GetValues(typeof(FollowerGender)))
		{
			if(p == f.ToString())
				return f;
		}
		
		return FollowerGender.Male;
	}

	/// <summary>
	/// Parses a string to get follower ethnicity enum
	/// </summary>
	private Ethnicity GetFollowerEthnicity(string p)
	{
		// Unmatched text yields Aztec.
		foreach(Ethnicity e in Enum.GetValues(typeof(Ethnicity)))
		{
			if(p == e.ToString())
				return e;
		}
		
		return Ethnicity.Aztec;
	}

	/// <summary>
	/// Parses a string to get follower traits enum
	/// </summary>
	private FollowerTraits GetTraitFromString(string p)
	{
		// Unmatched text yields Aggressive, so even an unrecognised trait name still adds a trait.
		foreach(FollowerTraits t in Enum.GetValues(typeof(FollowerTraits)))
		{
			if(p == t.ToString())
				return t;
		}

		return FollowerTraits.Aggressive;
	}
}
