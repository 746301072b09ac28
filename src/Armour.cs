/// <summary>
/// Armour.
/// Sets a grid of options accordingly
/// </summary>
public enum Armour{
	Cloth,
	Light,
	Heavy,
	/// <summary>
	/// Order is kept as light to heavy before the special entry.
	/// </summary>
	Toledo
}
