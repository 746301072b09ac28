// Stand-in for the A* Pathfinding Project 3.x Seeker (third-party library, not rebuilt): straight routes over the flat nav-mesh.
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

/// Computes paths for its GameObject and hands them back on its next Update, as the real seeker does a frame or more later.
public class Seeker : MonoBehaviour
{
	public int[] tagPenalties = new int[32];
	private Path pending;
	private Action<Path> pendingCallback;

	// A new request replaces one not yet delivered.
	public Path StartPath(Vector3 start, Vector3 end, Action<Path> callback = null)
	{
		Path p = new Path();
		int steps = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(start, end)));
		for (int i = 0; i <= steps; i++)
		{
			Vector3 point = start + (end - start) * ((float)i / steps);
			p.vectorPath.Add(AstarPath.active != null ? AstarPath.active.GetNearest(point).clampedPosition : point);
		}
		pending = p;
		pendingCallback = callback;
		return p;
	}

	void Update()
	{
		if (pending == null)
		{
			return;
		}
		Path p = pending;
		Action<Path> callback = pendingCallback;
		pending = null;
		pendingCallback = null;
		if (callback != null)
		{
			callback(p);
		}
	}
}

namespace Pathfinding
{
	/// A computed route: vectorPath runs from start to end in steps of at most one unit.
	public class Path
	{
		public bool error;
		public List<Vector3> vectorPath = new List<Vector3>();
	}
}
