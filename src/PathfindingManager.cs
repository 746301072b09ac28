using UnityEngine;

/// <summary>Holds the game's own node type for the A* graph.</summary>
public class PathfindingManager
{
	/// <summary>A graph node whose ground point is its own position.</summary>
	public class PathNode : Pathfinding.Node
	{
		public Vector3 clampedPosition
		{
			get { return (Vector3)position; }
		}
	}
}
