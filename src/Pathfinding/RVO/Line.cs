/*
 * A 2D line stored as a point and a direction vector.
 */
using Pathfinding;
using UnityEngine;

namespace Pathfinding.RVO {
	public struct Line {
		public Vector2 point;
		public Vector2 dir;
	}
}
