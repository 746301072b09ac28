// Stand-in for UnityEngine.InteractiveCloth (Unity engine, not rebuilt): a cloth simulation that can be switched off; nothing is simulated.
namespace UnityEngine
{
	public class InteractiveCloth : Component
	{
		public bool enabled { get; set; } = true;
	}
}
