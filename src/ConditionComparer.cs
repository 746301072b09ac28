using System.Collections.Generic;

/// <summary>Orders followers by injury level, healthiest first, then by full name.</summary>
public class ConditionComparer : IComparer<Follower>
{
	public int Compare(Follower follower1, Follower follower2)
	{
		if (follower1.injuryLevel != follower2.injuryLevel)
		{
			return follower1.injuryLevel.CompareTo(follower2.injuryLevel);
		}

		return follower1.GetFullName().CompareTo(follower2.GetFullName());
	}
}
