/*
 * Delegate type that takes a path and the current position and returns target points.
 */
using UnityEngine;
using Pathfinding;

public delegate Vector3[] GetNextTargetDelegate(Path p, Vector3 currentPosition);
