using UnityEngine;

/// <summary>
/// Heuristic.
/// </summary>
public enum Heuristic {
	/// <summary>
	/// Manhattan is the default value.
	/// </summary>
	Manhattan,
	DiagonalManhattan,
	Euclidean,
	None
}
