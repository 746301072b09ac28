/*
 * Delegate signatures for scan, graph, path and node callbacks, plus enums for a path's completion
 * result and its processing stage.
 */
using UnityEngine;
using Pathfinding;
using Debug = UnityEngine.Debug;

public delegate void OnScanDelegate (AstarPath script);
public delegate void OnGraphDelegate (NavGraph graph);
public delegate void OnPathDelegate ( Path p );
public delegate void OnVoidDelegate ();
public delegate void NodeDelegate ( Node node );

public enum PathCompleteState {
	NotCalculated,
	Error,
	Complete,
	Partial
}

public enum PathState {
	Created,
	PathQueue,
	Processing,
	ReturnQueue,
	Returned
}
