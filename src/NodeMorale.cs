/*
 * Applies a morale change described by an XML element through PlayerInfo. The Delta text holds a
 * direction and a size. The first non-empty selector among Name, Trait, Gender, Ethnicity, Rank
 * and SavedSlot, or else Everyone set to True, decides which PlayerInfo method receives the
 * change.
 */
using System.Xml;
using UnityEngine;
using System.Collections.Generic;

public class NodeMorale {
	public NodeMorale() {}
	
	public void UpdateMorale(XmlElement node) {
		// Delta is two words. Small, Medium and Large map to 1, 2 and 3, and any other size maps
		// to 0. Decrease negates, so Decrease Medium gives -2.
		string[] m = node["Delta"].InnerText.Split(' ');
		int t = 0;
		
		switch (m[1]) {
		case "Small":
			t = 1;
			break;
		case "Medium":
			t = 2;
			break;
		case "Large":
			t = 3;
			break;
		}
		if(m[0] == "Decrease") t = -t;
		
		PlayerInfo playerInfo = (PlayerInfo) Object.FindObjectOfType(typeof(PlayerInfo));
		
		// Every selector reached in this chain must exist, since InnerText is read without a null
		// check. Trait and Rank drop hyphens, and every enum match ignores case.
		if (node["Name"].InnerText != string.Empty) {
			playerInfo.MoraleName(t, node["Name"].InnerText);
		} else if (node["Trait"].InnerText != string.Empty) {
			foreach (FollowerTraits trait in System.Enum.GetValues(typeof(FollowerTraits))) {
				if (trait.ToString().ToLower() == node["Trait"].InnerText.Replace("-", string.Empty).ToLower())
				{
					playerInfo.MoraleTrait(t, trait);
				}
			}
		} else if (node["Gender"].InnerText != string.Empty) {
			foreach (FollowerGender gender in System.Enum.GetValues(typeof(FollowerGender))) {
				if (gender.ToString().ToLower() == node["Gender"].InnerText.ToLower())
				{
					playerInfo.MoraleGender(t, gender);
				}
			}
		} else if (node["Ethnicity"].InnerText != string.Empty) {
			foreach (Ethnicity eth in System.Enum.GetValues(typeof(Ethnicity))) {
				if (eth.ToString().ToLower() == node["Ethnicity"].InnerText.ToLower())
				{
					playerInfo.MoraleEthnicity(t, eth);
				}
			}
		} else if (node["Rank"].InnerText != string.Empty) {
			foreach (FollowerRank rank in System.Enum.GetValues(typeof(FollowerRank))) {
				if (rank.ToString().ToLower() == node["Rank"].InnerText.Replace("-", string.Empty).ToLower())
				{
					playerInfo.MoraleRank(t, rank);
				}
			}
		} else if (node["SavedSlot"].InnerText != string.Empty) {
			// Drops the first character, parses the rest and makes it zero-based, so a
			// one-character prefix followed by 3 gives slot index 2.
			playerInfo.MoraleSavedSlot(t, int.Parse(node["SavedSlot"].InnerText.Remove(0, 1)) - 1);
		} else if (node["Everyone"].InnerText == "True") {
			playerInfo.MoraleGeneral(t);
		}
	}
}
