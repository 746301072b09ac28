/// <summary>
/// Ethnicity.
/// </summary>
public enum Ethnicity{
	/// <summary>
	/// None is the last value, not the default; Aztec is the default.
	/// </summary>
	Aztec,
	Spanish,
	Tribal,
	None
}
