using UnityEngine;
using System.Linq;
using Pathfinding;

/// <summary>
/// Simple follower: MoveToPosition requests a path, and FixedUpdate walks it point by point with
/// CharacterController.SimpleMove.
/// </summary>
public class AstarAI : MonoBehaviour
{
    private Seeker seeker;
    private CharacterController controller;

    //The calculated path
    public Path path;

    //The AI's speed per second
    public float speed = 100;

    //The max distance from the AI to a waypoint for it to continue to the next waypoint
    public float nextWaypointDistance = 3;

    //The waypoint we are currently moving towards
    private int currentWaypoint = 0;

    public void Start()
    {
        seeker = GetComponent<Seeker>();
        controller = GetComponent<CharacterController>();
        
    }

    public void MoveToPosition(Vector3 targetPosition)
    {
        seeker.StartPath(transform.position, targetPosition, OnPathComplete);
    }

    public void OnPathComplete(Path p)
    {

        Debug.Log("Yey, we got a path back. Did it have an error? " + p.error);
        if (!p.error)
        {
            // A new path replaces the current one and is followed from its first point.
            path = p;
            //Reset the waypoint counter so that we start to move towards the first point in the path
            currentWaypoint = 0;
        }
    }

    public void FixedUpdate()
    {
        if (path == null)
        {
            //We have no path to move after yet
            return;
        }

        // Past the last point the AI stays still until a new path arrives.
        if (currentWaypoint >= path.vectorPath.Count)
        {
            Debug.Log("End Of Path Reached");
            //We hit the end of the path
            return;
        }

        //Direction to the next waypoint
        Vector3 dir = (path.vectorPath[currentWaypoint] - transform.position).normalized;
        
        //Multiply the direction by our desired speed to get a velocity
        dir *= speed * Time.fixedDeltaTime;

        //Move the AI to the point
        controller.SimpleMove(dir);
        
        //If the AI/player is close enough to the next waypoint

        transform.position = new Vector3(transform.position.x, ((NNInfo)AstarPath.active.GetNearest(transform.position).node).clampedPosition.y, transform.position.z);

        // Within nextWaypointDistance (default 3) of the current point, it moves on to the next
        // one. The distance is 3D and measured after the height snap.
        if (Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance)
        {

            currentWaypoint++;
            return;
        }
    }
}
