using System.Collections.Generic;

/// <summary>Orders followers by rank, highest first, then by full name.</summary>
public class RankComparer : IComparer<Follower>
{
	public int Compare(Follower follower1, Follower follower2)
	{
		if (follower1.followerRank != follower2.followerRank)
		{
			return follower2.followerRank.CompareTo(follower1.followerRank);
		}

		return follower1.GetFullName().CompareTo(follower2.GetFullName());
	}
}
