/// <summary>
/// Follower rank.
/// </summary>
public enum FollowerRank{
	/// <summary>
	/// Ranks go from lowest to highest.
	/// </summary>
	Recruit,
	ManAtArms,
	Veteran,
	Sergeant,
	Lieutenant
};
