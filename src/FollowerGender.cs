/// <summary>
/// Follower gender.
/// </summary>
public enum FollowerGender{
	/// <summary>
	/// Female is the default here, unlike CombatGender where Male is.
	/// </summary>
	Female,
	Male
};
