using System.Collections.Generic;

/// <summary>Orders followers alphabetically by full name.</summary>
public class NameComparer : IComparer<Follower>
{
	public int Compare(Follower follower1, Follower follower2)
	{
		return follower1.GetFullName().CompareTo(follower2.GetFullName());
	}
}
