/// <summary>
/// Cursor alignment.
/// </summary>
public enum CursorAlignment {
	/// <summary>
	/// Entries go clockwise from the upper left corner.
	/// </summary>
	UpperLeft,
	UpperMiddle,		
	UpperRight,
	MiddleRight,
	LowerRight,
	LowerMiddle,
	LowerLeft,
	MiddleLeft
};
