/*
 * Best-first search over nodes that list their own neighbours, ordering candidate paths by cost so
 * far plus the caller's estimate, as in A*. Paths are immutable linked chains of PathHex, so each
 * extension shares its prefix. FindPathWithEvents works the same way but expands NeighboursEvent
 * instead of Neighbours.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class PathFinder
{
    public static PathHex<Node> FindPath<Node>(
        Node start,
        Node destination,
        Func<Node, Node, double> distance,
        Func<Node, double> estimate)
        where Node : IHasNeighbours<Node>
    {
        var closed = new HashSet<Node>();
        // Paths are queued by total cost plus estimate; equal priorities come out in insertion
        // order.
        var queue = new PriorityQueue<double, PathHex<Node>>();
        queue.Enqueue(0, new PathHex<Node>(start));
        while (!queue.IsEmpty)
        {
            var path = queue.Dequeue();
            // A node can be queued many times; only its first dequeue is expanded, and later
            // copies are skipped.
            if (closed.Contains(path.LastStep))
                continue;
            if (path.LastStep.Equals(destination))
                return path;
            closed.Add(path.LastStep);
            // Nodes with null neighbours are closed without being expanded.
            if(path.LastStep.Neighbours != null)

            foreach (Node n in path.LastStep.Neighbours)
            {
                double d = distance(path.LastStep, n);
                var newPath = path.AddStep(n, d);
                queue.Enqueue(newPath.TotalCost + estimate(n), newPath);
            }
        }
        // Null means the queue ran dry without reaching the destination.
        return null;
    }

    public static PathHex<Node> FindPathWithEvents<Node>(
       Node start,
       Node destination,
       Func<Node, Node, double> distance,
       Func<Node, double> estimate)
       where Node : IHasNeighbours<Node>
    {
        var closed = new HashSet<Node>();
        var queue = new PriorityQueue<double, PathHex<Node>>();
        queue.Enqueue(0, new PathHex<Node>(start));
        while (!queue.IsEmpty)
        {
            var path = queue.Dequeue();
            if (closed.Contains(path.LastStep))
                continue;
            if (path.LastStep.Equals(destination))
                return path;
            closed.Add(path.LastStep);
            if (path.LastStep.NeighboursEvent != null)
            foreach (Node n in path.LastStep.NeighboursEvent)
            {
                double d = distance(path.LastStep, n);
                var newPath = path.AddStep(n, d);
                queue.Enqueue(newPath.TotalCost + estimate(n), newPath);
            }
        }
        return null;
    }
}

public class PathHex<Node> : System.Collections.Generic.IEnumerable<Node>
{
    public Node LastStep { get; private set; }
    public PathHex<Node> PreviousSteps { get; private set; }
    public double TotalCost { get; private set; }
    private PathHex(Node lastStep, PathHex<Node> previousSteps, double totalCost)
    {
        LastStep = lastStep;
        PreviousSteps = previousSteps;
        TotalCost = totalCost;
    }
    public PathHex(Node start) : this(start, null, 0) { }
    public PathHex<Node> AddStep(Node step, double stepCost)
    {
        // Returns a new path and leaves this one unchanged. For example, a cost of 1.5 plus a step
        // of 2 gives 3.5.
        return new PathHex<Node>(step, this, TotalCost + stepCost);
    }
    public System.Collections.Generic.IEnumerator<Node> GetEnumerator()
    {
        // Yields from the last step back to the start, so the order is reversed.
        for (var p = this; p != null; p = p.PreviousSteps)
            yield return p.LastStep;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
