// Stand-in for the A* Pathfinding Project 3.x (third-party library, not rebuilt): a flat nav-mesh where every point is walkable ground.
using UnityEngine;
using Pathfinding;

/// The scene's pathfinding core; GetNearest snaps a point onto the ground.
public class AstarPath : MonoBehaviour
{
	public static AstarPath active;

	void Awake()
	{
		active = this;
	}

	void OnDestroy()
	{
		if (active == this)
		{
			active = null;
		}
	}

	public NNInfo GetNearest(Vector3 position)
	{
		Vector3 ground = position;
		Terrain terrain = Terrain.activeTerrain;
		if (terrain != null)
		{
			ground.y = terrain.SampleHeight(position) + terrain.transform.position.y;
		}
		Node node = new Node();
		node.position = (Int3)ground;
		NNInfo info = new NNInfo(node);
		info.clampedPosition = ground;
		return info;
	}

	// A graph-rebuild request: the flat graph has nothing to rebuild.
	public void UpdateGraphs(GraphUpdateObject ob)
	{
	}
}

namespace Pathfinding
{
	/// A graph node: a point of the ground with its tag and walkability.
	public class Node
	{
		public Int3 position;
		public bool walkable = true;
		public int tags;
	}

	/// The result of a nearest-node query.
	public struct NNInfo
	{
		public Node node;
		public Vector3 clampedPosition;

		public NNInfo(Node node)
		{
			this.node = node;
			clampedPosition = node != null ? (Vector3)node.position : Vector3.zero;
		}

		public static explicit operator NNInfo(Node ob)
		{
			return new NNInfo(ob);
		}
	}

	/// Integer position in thousandths of a unit, as the graphs store them.
	public struct Int3
	{
		public int x;
		public int y;
		public int z;

		public static explicit operator Int3(Vector3 v)
		{
			Int3 i;
			i.x = Mathf.RoundToInt(v.x * 1000f);
			i.y = Mathf.RoundToInt(v.y * 1000f);
			i.z = Mathf.RoundToInt(v.z * 1000f);
			return i;
		}

		public static explicit operator Vector3(Int3 i)
		{
			return new Vector3(i.x * 0.001f, i.y * 0.001f, i.z * 0.001f);
		}
	}

	/// The area of a graph-rebuild request.
	public class GraphUpdateObject
	{
		public Bounds bounds;

		public GraphUpdateObject(Bounds b)
		{
			bounds = b;
		}
	}

	/// Graph types named by the game's A* interfaces.
	public class NavGraph
	{
	}

	public class BBTree
	{
	}

	public struct GraphHitInfo
	{
	}

	public class AstarSerializer
	{
	}
}
