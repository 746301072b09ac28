using System.Collections.Generic;

/// <summary>Orders followers by the name of their type, then by full name.</summary>
public class TypeComparer : IComparer<Follower>
{
	public int Compare(Follower follower1, Follower follower2)
	{
		if (follower1.followerType != follower2.followerType)
		{
			return follower1.followerType.ToString().CompareTo(follower2.followerType.ToString());
		}

		return follower1.GetFullName().CompareTo(follower2.GetFullName());
	}
}
