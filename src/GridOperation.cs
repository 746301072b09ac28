/// <summary>
/// Grid operation.
/// </summary>
public enum GridOperation {
	/// <summary>
	/// SelectProp is the default value.
	/// </summary>
	SelectProp,
	Goto,
	PlaceProp
};
