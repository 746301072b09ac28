using Pathfinding;
using UnityEngine;

namespace Pathfinding {
	/** Updatable graph interface */
	public interface IUpdatableGraph {
		/** Update an area in a graph.
		 * This function should recalculate all nodes contained in the bounding box \a o .
		 */
		void UpdateArea (GraphUpdateObject o);
	}
	
	/// <summary>
	/// Four is zero, so an unset NumNeighbours is Four.
	/// </summary>
	public enum NumNeighbours {
		Four,
		Eight
	}
}
