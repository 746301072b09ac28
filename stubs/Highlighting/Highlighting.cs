// Stand-in for the highlighting package's static set-up (renderer effect, not rebuilt): Init prepares it once.
public static class Highlighting
{
	public static bool initialized;

	public static void Init()
	{
		initialized = true;
	}
}
