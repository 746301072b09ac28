/// <summary>
/// Colors for the combat grid overlay
/// </summary>
public enum CombatGridPathColor {
	/// <summary>
	/// Red is the default value.
	/// </summary>
	Red,
	Orange,
	Yellow
};
