/// <summary>
/// Follower state.
/// </summary>
public enum FollowerState {
	/// <summary>
	/// Normal is the default value.
	/// </summary>
	Normal,
	Absent,
	Dead
};
