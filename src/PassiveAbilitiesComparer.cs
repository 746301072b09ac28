using System.Collections.Generic;

/// <summary>Orders passive abilities by the rank they require, lowest first, then by name.</summary>
public class PassiveAbilitiesComparer : IComparer<AbilitiesPassive.AbilityPassive>
{
	public int Compare(AbilitiesPassive.AbilityPassive ability1, AbilitiesPassive.AbilityPassive ability2)
	{
		if (ability1.prerequisiteRank != ability2.prerequisiteRank)
		{
			return ability1.prerequisiteRank.CompareTo(ability2.prerequisiteRank);
		}

		return ability1.name.CompareTo(ability2.name);
	}
}
