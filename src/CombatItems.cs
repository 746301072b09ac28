/// <summary>
/// Combat item amount.
/// </summary>
public enum CombatItemAmount {
	/// <summary>
	/// Single is the default value.
	/// </summary>
	Single,
	Stack
}

/// <summary>
/// Items that may be used in combat.
/// Use - item is consumed and used, Available only once.
/// Cooldown - item has a mandatory cooldown period after use. Ex.: Herbs (5 turns to use again)
/// OneTimeCooldown - item has a cooldown period after use, but isn't consumed. Ex.: Potions (It will have a stuck before you can use).
/// </summary>
public enum CombatItemUse
{
	/// <summary>
	/// Use is the default value and means the item is consumed after one use.
	/// </summary>
	Use,
	Cooldown,
	OneTimeCooldown
}
