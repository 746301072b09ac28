/*
 * Applies an XML change element to one follower picked from the event manager's selection. It
 * updates injury, names, portrait, injury type, morale and traits, or kills the follower when
 * InjuryLevel is "Dead". Afterwards it recomputes player stats and sets the remaining moves to
 * zero when no follower is at injury level zero.
 */
using UnityEngine;
using System.Xml;
using System;

/// <summary>
/// Node that changes the selected follower
/// </summary>
public class NodeFollowerChange
{
	/// <summary>
	/// Set, together with showdeadFollower, when a change kills a follower.
	/// </summary>
	private Follower killedFollower;
	private bool showdeadFollower;
	private LanguageHandler _languageHandler;

	public NodeFollowerChange()
	{
	}

	public void ChangeFollower(XmlElement node)
	{
		if(_languageHandler == null)
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();

		PlayerInfo PlayerData = (PlayerInfo)UnityEngine.Object.FindObjectOfType(typeof(PlayerInfo));
		EventManager eManager = (EventManager)UnityEngine.Object.FindObjectOfType(typeof(EventManager));

		bool activeFollowers = true;

		foreach(Follower f in PlayerData.followerList)
		{
			int pos;
			// An empty Tag picks the last selected follower. Tag "2" picks index 1.
			if(node["Tag"].InnerText == string.Empty)
				pos = eManager.SelectedFollowers.Count - 1;
			else
				pos = Int32.Parse(node["Tag"].InnerText) - 1;

			// Only the first follower that matches the selection is changed; the break below ends
			// the scan.
			if(f == eManager.SelectedFollowers[pos])
			{
				f.changed = true;

				if(node["InjuryLevel"].InnerText == "Dead")
				{
					killedFollower = f;
					PlayerData.KillFollower(f);
					showdeadFollower = true;
				}
				else
				{
					// InjuryLevel takes either an absolute number such as "2" or a sign and an
					// amount separated by a space. On level 2, "+ 1" gives 3 and "- 1" gives 1,
					// while other two-token forms are ignored.
					string[] injArray = node["InjuryLevel"].InnerText.Split(' ');
					if(injArray.Length == 1)
					{
						if(node["InjuryLevel"].InnerText != string.Empty)
							f.injuryLevel = Convert.ToInt32(node["InjuryLevel"].InnerText);
					}
					else if(injArray[0] == "+")
						f.injuryLevel += Convert.ToInt32(injArray[1]);
					else if(injArray[0] == "-")
						f.injuryLevel -= Convert.ToInt32(injArray[1]);
				}
	
				if(node["GivenName"].InnerText != string.Empty)
					f.followerGivenName = node["GivenName"].InnerText;
	
				if(node["FamilyName"].InnerText != string.Empty)
					f.followerFamilyName = node["FamilyName"].InnerText;
	
				if(node["Portrait"].InnerText != string.Empty)
					f.followerPortrait = node["Portrait"].InnerText;

				if(node["InjuryType"].InnerText != string.Empty)
					f.injuryType = node["InjuryType"].InnerText;

				// Morale is added rather than assigned, so "-2" lowers it by two.
				if(node["Morale"].InnerText != string.Empty)
					f.followerMorale += Convert.ToInt32(node["Morale"].InnerText);

				if(node["AddTraits"].InnerText != string.Empty)
				{
					// The flag ends false when the follower already has the named trait. The trait
					// is therefore added and announced only when it is new and matches an enum
					// name.
					bool alreadyHasTrait = true;

					foreach(FollowerTraits ft in f.followerTraits)
					{
						if(ft.ToString() == node["AddTraits"].InnerText)
						{
							alreadyHasTrait = false;
							break;
						}
					}

					if(alreadyHasTrait)
					{
						foreach(FollowerTraits ft in Enum.GetValues(typeof(FollowerTraits)))
						{
							if(ft.ToString() == node["AddTraits"].InnerText)
							{
								f.followerTraits.Add(ft);
								PlayerMessage.Instance.ShowMessage(f.GetFullName() + _languageHandler.ShowTranslation(" has become ", LanguagesSupported.en, false) + ft.ToString());
							}
						}
					}
				}

				break;
			}
		}

		// If any follower has injury level 0 the flag becomes false. Otherwise, including when the
		// list is empty, moves left drop to zero.
		foreach(Follower f in PlayerData.followerList)
		{
			if(f.injuryLevel == 0)
			{
				activeFollowers = false;
				break;
			}
		}

		PlayerData.UpdatePlayerStats();

		if(activeFollowers)
			PlayerData.movesLeft = 0;
	}
}
