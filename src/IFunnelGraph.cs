using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

/// <summary>
/// Both methods return void, so their results come back only through the left and right lists the
/// caller supplies.
/// </summary>
public interface IFunnelGraph {
	/** Builds a funnel corridor from a node path.
	 * The funnel corridor is a snippet of the path which can easily be fed into the FunnelModifier.
	 * \astarpro
	 * \see http://en.wikipedia.org/wiki/Funnel_algorithm */
	void BuildFunnelCorridor (List<Node> path, int sIndex, int eIndex, List<Vector3> left, List<Vector3> right);
	/** Edge between two nodes.
	 * Automatically calculates the shared edge and adds that to the lists.
	 */
	void AddPortal (Node n1, Node n2, List<Vector3> left, List<Vector3> right);
}
