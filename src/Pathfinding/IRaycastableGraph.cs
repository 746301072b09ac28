using UnityEngine;

namespace Pathfinding {
	/** A graph which implements a Linecast method.
	 * Linecast traces a line between two points and returns true if there was an obstacle between them.
	 * This can be useful for example in height lookup calculations and grid graph shortcuts. 
	 */
	public interface IRaycastableGraph {
		bool Linecast (Vector3 start, Vector3 end);
		bool Linecast (Vector3 start, Vector3 end, Node hint);
		/// <summary>
		/// Because hit is an out parameter, every implementation must assign it before returning,
		/// even when no obstacle is found.
		/// </summary>
		bool Linecast (Vector3 start, Vector3 end, Node hint, out GraphHitInfo hit);
	}
	
	public enum ColliderType {
		Sphere,
		Capsule,
		Ray
	}
	
	public enum RayDirection {
		Up,
		Down,
		Both
	}
}
