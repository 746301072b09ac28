/// <summary>
/// Used by MessageSlider to determine the current state of the panel: opening, open, closing or closed
/// </summary>
public enum DockState {
	/// <summary>
	/// Opening is the default value, not Closed.
	/// </summary>
	Opening,
	Open,
	Closing,
	Closed
};
