using UnityEngine;

/// <summary>
/// Faction ending.
/// </summary>
public enum FactionEnding
{
	/// <summary>
	/// Each value pairs with an EndMovieID entry of the same name prefixed with Faction.
	/// </summary>
	NoneFailure,
	NoneOptedOut,
	Aztec,
	Totonac,
	Spanish
}
