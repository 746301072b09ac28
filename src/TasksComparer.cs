using System.Collections.Generic;

/// <summary>Orders followers by assigned task in the Task enum's order (unassigned last), then by full name.</summary>
public class TasksComparer : IComparer<Follower>
{
	public int Compare(Follower follower1, Follower follower2)
	{
		if (follower1.taskAssigned != follower2.taskAssigned)
		{
			return follower1.taskAssigned.CompareTo(follower2.taskAssigned);
		}

		return follower1.GetFullName().CompareTo(follower2.GetFullName());
	}
}
