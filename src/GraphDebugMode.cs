/// <summary>
/// Graph debug mode.
/// Related to pathfinding.
/// Possibly to be changed, as it's not aligned with game's aesthetics.
/// </summary>
public enum GraphDebugMode {
	Areas,			//Index of area (region)
	G,				//Cumulative weight of path thus far
	H,				//Amount of remaining path
	/// <summary>
	/// F is the sum of G and H.
	/// </summary>
	F,				//Sum of G + H
	Penalty,		//Amount of weight to be added
	Connections,	//Grid shows what cells are connected to by lines. May be best used to check mesh connections when used with Area.
	Tags			//Numerical value per terrain tag. May be best used along Area or Penalty.
};
