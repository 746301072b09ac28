/*
 * Runs an A* search over nodes that list their own neighbours, returning the first path to the
 * destination taken from a priority queue ordered by cost so far plus estimate, or null if the
 * destination is never reached. The two methods are identical except that the second expands
 * AllNeighbours instead of Neighbours.
 */
using System;
using System.Collections.Generic;

public static class CombatPathFinder {

	public static PathHex<Node> FindPath<Node>(
	Node start,
	Node destination,
	Func<Node, Node, double> distance,
	Func<Node, double> estimate)
	where Node : IHasNeighbours<Node> {
		var closed = new HashSet<Node>();
		var queue = new PriorityQueue<double, PathHex<Node>>();
		queue.Enqueue(0, new PathHex<Node>(start));
		while (!queue.IsEmpty) {
			var path = queue.Dequeue();
			// A node can be queued through several paths; only the first one dequeued expands it,
			// and later ones are skipped.
			if (closed.Contains(path.LastStep)) {
				continue;
			}
			// The destination is tested when a path is dequeued, not when it is queued, so a
			// cheaper path still in the queue can win; the result is shortest only if estimate
			// never overestimates the remaining cost.
			if (path.LastStep.Equals(destination)) {
				return path;
			}
			closed.Add(path.LastStep);

			if (path.LastStep.Neighbours != null) {
				foreach (Node n in path.LastStep.Neighbours) {
					double d = distance(path.LastStep, n);
					var newPath = path.AddStep(n, d);
					// The priority is cost so far plus the estimate from n; the start path goes in
					// with priority 0.
					queue.Enqueue(newPath.TotalCost + estimate(n), newPath);
				}
			}
		}
		
		return null; // went through all neighbours and could never reach it
	}

	//modified to include all tiles instead of only empty tiles. this is a helper function for AlertMode
	public static PathHex<Node> FindPathAllTiles<Node>(
		Node start,
		Node destination,
		Func<Node, Node, double> distance,
		Func<Node, double> estimate)
		where Node : IHasNeighbours<Node> {
		var closed = new HashSet<Node>();
		var queue = new PriorityQueue<double, PathHex<Node>>();
		queue.Enqueue(0, new PathHex<Node>(start));
		while (!queue.IsEmpty) {
			var path = queue.Dequeue();
			if (closed.Contains(path.LastStep)) {
				continue;
			}
			if (path.LastStep.Equals(destination)) {
				return path;
			}
			closed.Add(path.LastStep);
			
			// Expanding AllNeighbours lets the search pass through every tile the node lists,
			// instead of only those in Neighbours.
			if (path.LastStep.AllNeighbours != null) {
				foreach (Node n in path.LastStep.AllNeighbours) {
					double d = distance(path.LastStep, n);
					var newPath = path.AddStep(n, d);
					queue.Enqueue(newPath.TotalCost + estimate(n), newPath);
				}
			}
		}
		
		return null; // went through all neighbours and could never reach it
	}



}
