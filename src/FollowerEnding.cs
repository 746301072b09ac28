/// <summary>
/// Follower ending.
/// </summary>
public enum FollowerEnding {
	/// <summary>
	/// Each value pairs with an EndMovieID entry of the same name prefixed with FollowerLost or
	/// Follower.
	/// </summary>
	LostMany,
	LostSome,
	LostNone,
	ReturnedWithMore
}
