/*
 * Drives one enemy's path requests from a trigger collider on a child of the enemy. Update reads
 * the parent AINavMesh state each frame and dispatches to a chase, flee, intercept, patrol, guard
 * or wander routine. Each routine asks the parent's Seeker for a path only while the dynamic flag
 * is on, the player is moving and checkNewDestiny is set, then clears the flag, so one path is
 * requested per player move. The flag is set again when the player stops, or enters or leaves the
 * trigger. OnPathComplete lifts and may thin the returned points, then passes them to
 * AIMoveNavMesh.StartMoving on the parent.
 */
using UnityEngine;
using Pathfinding;
using System.Collections.Generic;
using System.Collections;
using System.Timers;

public class EnemyChase : MonoBehaviour
{
    public Path path;
    Seeker seeker;
    public int currentWayPointIndex = 0;
    /// <summary>
    /// Distance at which the current patrol waypoint counts as reached. It is compared squared, so
    /// 20 means 400.
    /// </summary>
    public int minDistToWayPoint = 20;
    /// <summary>
    /// Maximum distance from initialPosition for wander targets.
    /// </summary>
    public int wanderingmovementRadius = 30;
    Vector3 playerPos = new Vector3();
    GameObject player;
    private float radius;
    private GamePlay gameplay;
    /// <summary>
    /// Set when a new destination may be chosen; cleared as soon as a path is requested.
    /// </summary>
    private  bool checkNewDestiny;
    private DynamicObject dynamicscript;
    /// <summary>
    /// Start position of this trigger object. Update pins the object here, and guarding sends the
    /// parent back to it.
    /// </summary>
    private Vector3 colliderPosition;
    private AINavMesh ainavMeshScript;
    /// <summary>
    /// Centre of the wander circle, taken once at Start.
    /// </summary>
    private Vector3 initialPosition;


    /// <summary>
    /// Components come from the parent because this script sits on a child collider object.
    /// </summary>
    void Start()
    {
        
        seeker = transform.parent.GetComponent<Seeker>();
        playerPos = new Vector3();
        player = GameObject.FindGameObjectWithTag("PlayerHorse");
        gameplay = GamePlay.instance;
        dynamicscript = transform.parent.GetComponent<DynamicObject>();
        ainavMeshScript= transform.parent.GetComponent<AINavMesh>();
        initialPosition = new Vector3();
        initialPosition = transform.position;
        colliderPosition = transform.position;
        StartCoroutine(enablecollider());

    }
    /// <summary>
    /// After one second, enables this object's collider according to its concrete type. If the
    /// parent is not dynamic, it then disables every collider under the parent, this one included.
    /// Collider types not listed are left as they are.
    /// </summary>
    IEnumerator enablecollider()
    {
        yield return new WaitForSeconds(1f);
        string typeOfPathFindingCollider = collider.GetType().ToString();
        switch (typeOfPathFindingCollider)
        {
            case "UnityEngine.BoxCollider":
                if (!GetComponent<BoxCollider>().enabled)
                {
                    GetComponent<BoxCollider>().enabled = true;
                }

                break;
            case "UnityEngine.SphereCollider":
                if (!GetComponent<SphereCollider>().enabled)
                {
                    GetComponent<SphereCollider>().enabled = true;
                }

                break;
            case "UnityEngine.CapsuleCollider":
                if (!GetComponent<CapsuleCollider>().enabled)
                {
                    GetComponent<CapsuleCollider>().enabled = true;
                }

                break;
            case "UnityEngine.MeshCollider":
                if (!GetComponent<MeshCollider>().enabled)
                {
                    GetComponent<MeshCollider>().enabled = true;
                }

                break;
          
        }

        if (!dynamicscript.dynamicEnabled)
        {
            foreach (Collider col in transform.parent.GetComponentsInChildren<Collider>())
            {
                col.enabled = false;
            }
            
        }
    }
    void Update()
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("PlayerHorse");
            Debug.LogWarning("Player is null");
        }
        // The child would otherwise move with its parent; resetting it keeps the trigger fixed at
        // its start position in world space.
        if (transform.position != colliderPosition)
        {
            transform.position = colliderPosition;
        }

        // Alert behaviour is picked by enemyAlertState and idle behaviour by enemyIdleState;
        // Wandering and Roaming share the same routine.
        if (ainavMeshScript.EnemyActualState == AINavMesh.EnemyState.Alert)
        {
            switch (ainavMeshScript.enemyAlertState)
            {
                case AINavMesh.EnemyAlertState.Chasing:
                    ChasePlayer();
                    break;
                case AINavMesh.EnemyAlertState.Fleeing:
                    FleeFromPlayer();
                    break;
                case AINavMesh.EnemyAlertState.Intercepting:
                    InterceptPlayer();
                    break;

            }
        }
        else if (ainavMeshScript.EnemyActualState == AINavMesh.EnemyState.Idle)
        {
            switch (transform.parent.GetComponent<AINavMesh>().enemyIdleState)
            {
                case AINavMesh.EnemyIdleState.Patrolling:
                    Patrolling();
                    break;
                case AINavMesh.EnemyIdleState.Guarding:
                    GoToGuardingPosition();
                    break;
                case AINavMesh.EnemyIdleState.Wandering:
                case AINavMesh.EnemyIdleState.Roaming:
                    WanderAraoundRadius();
                    break;
            }
        }

        // While the player stands still the flag is re-armed, so the next time the player moves
        // each routine requests one fresh path.
        if (!gameplay.IsplayerMoving)
        {
            if (!checkNewDestiny)
            {
                checkNewDestiny = true;
            }

        }
    }
   

    private void Patrolling()
    {
        if (dynamicscript.dynamicEnabled)
        {
            if (gameplay.IsplayerMoving)
            {
                if (checkNewDestiny)
                {
                    // Raises the Seeker penalty for graph tag 1 so patrol paths tend to avoid
                    // those nodes; intercepting sets it back to 0.
                    seeker.tagPenalties[1] = 15000;
                    Vector3 startPosition = transform.parent.position;

                    //Get next position to move
                    if (ainavMeshScript.patrollingWayPoints.Count == 0)
                    {
                        // An empty waypoint list is reported here.
                        Debug.LogError("Add some waypoints... please...");
                    }


                    // Moves to the next waypoint once within minDistToWayPoint and wraps with
                    // modulo. For example, index 2 of 3 goes back to 0.
                    if ((ainavMeshScript.patrollingWayPoints[currentWayPointIndex].transform.position - startPosition).sqrMagnitude < minDistToWayPoint * minDistToWayPoint)
                    {
                        currentWayPointIndex = (currentWayPointIndex + 1) % ainavMeshScript.patrollingWayPoints.Count;

                    }


                    // Start a new path to the targetPosition, call the the OnPathComplete function
                    // when the path has been calculated (which may take a few frames depending on the complexity)
                    checkNewDestiny = false;
                    seeker.StartPath(startPosition, ainavMeshScript.patrollingWayPoints[currentWayPointIndex].transform.position, OnPathComplete);

                }
            }

        }
    }

    private void InterceptPlayer()
    {
        if (dynamicscript.dynamicEnabled)
        {
            if (gameplay.IsplayerMoving)
            {
                if (checkNewDestiny)
                {
                   
                    Vector3 startPosition = transform.parent.position;
                    seeker.tagPenalties[1] = 0;
                    checkNewDestiny = false;
                    // Targets the point the player object has been sent to, not its current
                    // position.
                    playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<ClickedDestiny>().DestinyPoint;
                    seeker.StartPath(startPosition, playerPos, OnPathComplete);
                }
            }

        }
    }

    private void WanderAraoundRadius()
    {
        if (dynamicscript.dynamicEnabled)
        {
            if (gameplay.IsplayerMoving)
            {
                if (checkNewDestiny)
                {

                    Vector3 startPosition = transform.parent.position;
                    checkNewDestiny = false;

                    // One random value drives both the angle and the distance. For example, 0.25
                    // gives theta of pi/2 and a square root of 0.5, so with radius 30 the target
                    // is 15 units along +z from initialPosition.
                    float radius = Random.Range(0f, 1f);
                    float theta = 2 * Mathf.PI * radius;
                    float t = Mathf.Sqrt(radius);
                    // The distance factor is at least 0.5, so targets fall between half and all of
                    // the radius.
                    float third = t < 0.5f ? 0.5f : t;
                    var x = wanderingmovementRadius * third * Mathf.Cos(theta);
                    var z = wanderingmovementRadius * third * Mathf.Sin(theta);

                    // The target keeps the height of initialPosition.
                    Vector3 finalposition = new Vector3(initialPosition.x + x, initialPosition.y, initialPosition.z + z);

                    seeker.StartPath(startPosition, finalposition, OnPathComplete);
                }
            }

        }
    }

    private void GoToGuardingPosition()
    {

        if (dynamicscript.dynamicEnabled)
        {
            if (gameplay.IsplayerMoving)
            {
                if (checkNewDestiny)
                {
                    Vector3 startPosition = transform.parent.position;
                    checkNewDestiny = false;

                    //Si el enemigo esta a más de 1 metro de la guardia
                    if (Vector3.Distance(startPosition, colliderPosition) > 1)
                    {
                        // A path is requested only when the enemy is more than 1 unit from the
                        // guard post; otherwise it stays put.
                        seeker.StartPath(startPosition, colliderPosition, OnPathComplete);
                    }
                }
            }

        }
    }

    private void FleeFromPlayer()
    {
        if (dynamicscript.dynamicEnabled)
        {
            if (gameplay.IsplayerMoving)
            {
                if (checkNewDestiny)
                {
                    Vector3 startPosition = transform.parent.position;
                    playerPos = GameObject.FindGameObjectWithTag("Player").transform.position;

                    // Flattens both positions onto the ground plane, points away from the player
                    // and scales the result to 100 units. For example, a player due east of the
                    // enemy gives a target 100 units due west.
                    Vector3 fleeVector = -(new Vector3(playerPos.x, 0, playerPos.z) - new Vector3(startPosition.x, 0, startPosition.z)).normalized * 100;
                    fleeVector += startPosition;
                    var fleeVectorx = fleeVector.x;
                    // The flee target's height comes from the nearest graph node, while x and z
                    // stay as computed.
                    NNInfo nn = AstarPath.active.GetNearest(fleeVector);

                    NNInfo nodeInfo = (NNInfo)nn.node;
                    fleeVector = new Vector3(fleeVectorx, nodeInfo.clampedPosition.y, fleeVector.z);

                    checkNewDestiny = false;
                    seeker.StartPath(startPosition, fleeVector, OnPathComplete);
                }
            }

        }
    }
    private void ChasePlayer()
    {

        if (dynamicscript.dynamicEnabled)
        {
            if (gameplay.IsplayerMoving)
            {
                if (checkNewDestiny)
                {
                    Vector3 startPosition = transform.parent.position;
                    checkNewDestiny = false;
                    // Chasing uses the player's clicked destination, as intercepting does, but
                    // leaves the tag penalty as it was last set.
                    playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<ClickedDestiny>().DestinyPoint;
                    seeker.StartPath(startPosition, playerPos, OnPathComplete);
                }
            }

        }

    }


    private void  OnTriggerEnter(Collider collision)
    {
        // Roaming enemies ignore the trigger entirely.
        if (transform.parent.GetComponent<AINavMesh>().enemyIdleState != AINavMesh.EnemyIdleState.Roaming)
        {
            if (collision.tag == "Player")
            {
                Debug.Log("TRIGGER ENEMY");
                playerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<ClickedDestiny>().DestinyPoint;
                // Re-arms the flag so the alert routine requests a path on the next frame in which
                // the player moves.
                checkNewDestiny = true;
                transform.parent.GetComponent<AINavMesh>().SwitchEnemyState(AINavMesh.EnemyState.Alert);

            }
        }

    }

    private void OnTriggerExit(Collider collision)
    {

        if (transform.parent.GetComponent<AINavMesh>().enemyIdleState != AINavMesh.EnemyIdleState.Roaming)
        {
            if (collision.tag == "Player")
            {

                Debug.Log("EXIT TRIGGER ENEMY");
                checkNewDestiny = true;
                // A chasing enemy stays Alert after the player leaves; the other alert modes fall
                // back to Idle.
                if (ainavMeshScript.enemyAlertState != AINavMesh.EnemyAlertState.Chasing)
                {
                    transform.parent.GetComponent<AINavMesh>().SwitchEnemyState(AINavMesh.EnemyState.Idle);
                }


            }
        }

    }


    public void OnPathComplete(Path p)
    {
          
        if (!p.error)
        {
            path = p;

            if (path != null )
            {

                List<Vector3> vectors = new List<Vector3>(); // The Vector3 array we'll make
                foreach (Vector3 vector in path.vectorPath)
                {
                    // Every point is raised 0.5 units before it is handed to movement.
                    vectors.Add(new Vector3(vector.x, vector.y + 0.5f, vector.z));
                }


                // Chase and intercept paths are thinned by removing points in place. Which points
                // go depends on the parity of the index and of the list's current length, and that
                // length changes as points are removed.
                if (ainavMeshScript.enemyAlertState == AINavMesh.EnemyAlertState.Intercepting
                    || ainavMeshScript.enemyAlertState == AINavMesh.EnemyAlertState.Chasing)
                {


                    for (int i = 0; i < vectors.Count; i++)
                    {
                        if (vectors.Count % 2 == 0)
                        {
                            if (i % 2 == 0)
                            {

                                vectors.RemoveAt(i);
                            }
                        }
                        else
                        {
                            if (i % 2 != 0)
                            {
                                vectors.RemoveAt(i);
                            }

                        }
                    }
                }
                // Hands the list to the parent's mover, which restarts from its first point.
                transform.parent.GetComponent<AIMoveNavMesh>().StartMoving(vectors);
            }
        }
    }
}
