/// <summary>
/// Language folders shipped with the game.
/// </summary>
public enum DefaultLanguageFolders {
	/// <summary>
	/// Only these three folders ship; a custom language uses a separate folder.
	/// </summary>
	English,
	Spanish,
	Deutsch
}
