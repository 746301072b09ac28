/// <summary>
/// Combat gender.
/// </summary>
public enum CombatGender {
	/// <summary>
	/// Male is the default value.
	/// </summary>
	Male,
	Female
};
