/// <summary>
/// Follower types.
/// </summary>
public enum FollowerType
{
	/// <summary>
	/// Order differs from CharacterClass, so values cannot be cast between the two.
	/// </summary>
	Doctor,
	Hunter,
	Scholar,
	Scout,
	Soldier,
	Amazon,
	Shaman,
	Trapper,
	Warrior,
	Champion,
	Civilian,
	None,
	Player
};
