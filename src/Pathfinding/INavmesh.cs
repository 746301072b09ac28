using UnityEngine;

namespace Pathfinding {
	/** Navmesh interface.
	 * Graphs that implement this interface support some kind of navmesh.
	 */
	public interface INavmesh {
		/// <summary>
		/// Typed as Int3 rather than Vector3, so values assigned here must already be converted to
		/// Int3.
		/// </summary>
		Int3[] vertices {get;set;}
		/** Tree for quick closest-node searches. */
		BBTree bbTree {get;set;}
	}
}

public struct VoxelContour {
	public int nverts;
	public int[] verts;
	public int[] rverts;
	public int reg;
	public int area;
}

public struct VoxelMesh {
	public Pathfinding.Int3[] verts;
	public int[] tris;
}
