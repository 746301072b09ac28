/*
 * Moves this object across terrain through a FIFO queue of waypoints. EnqueuePath adds waypoints
 * and MoveToQueuedDestination takes one off the queue as the current goal. Update then steps
 * toward that goal on the horizontal plane each frame, sets height from the nearest A* node and
 * tilts the object along the terrain slope. It snaps to the goal once within one frame's step.
 * While idle, Update starts the next waypoint on Space, or at once in pathfindingMode. Awake
 * creates the queue, so EnqueuePath must not run before it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Target : MonoBehaviour
{
	/// <summary>
	/// Holds boxed Vector3 waypoints, cast back on dequeue.
	/// </summary>
	public Queue queuedmovements;
	public float movementspeed;
	Vector3 currentmovement;
	Vector3 goalcoordinates;

	/// <summary>
	/// Update only pulls a new waypoint while this is false.
	/// </summary>
	bool movingtowardsgoal;

	public bool pathfindingMode;

	// Use this for initialization
	void Awake()
	{
		movingtowardsgoal = false;
		queuedmovements = new Queue();
	}

	void Start()
	{

	}

	void Update()
	{
		if (movingtowardsgoal)
		{
			Vector3 flatgoal = new Vector3(goalcoordinates.x, 0f, goalcoordinates.z);
			// Direction is recomputed every frame on the XZ plane, so height differences don't
			// change the horizontal speed.
			currentmovement = (flatgoal - new Vector3(transform.position.x, 0f, transform.position.z)).normalized * movementspeed;

			float currentdistance = Vector3.Distance(flatgoal, new Vector3(transform.position.x, 0f, transform.position.z));
			float nextdistance = Vector3.Distance(flatgoal, new Vector3(transform.position.x, 0f, transform.position.z) + currentmovement * Time.deltaTime);
			
			// Arrival test: at speed 5 and deltaTime 0.02 the step is 0.1, so a remaining distance
			// of 0.08 takes the else branch and snaps to the goal instead of overshooting.
			if (currentdistance > currentmovement.magnitude * Time.deltaTime)
			{
				transform.rotation = Quaternion.LookRotation(currentmovement, Vector3.up);
				transform.position = transform.position + currentmovement * Time.deltaTime;
				
				// Height comes from the nearest pathfinding node's clampedPosition, not from the
				// terrain heightmap.
				transform.position = new Vector3(transform.position.x,
				                                 ((PathfindingManager.PathNode)(AstarPath.active.GetNearest(transform.position).node)).clampedPosition.y,
				                                 transform.position.z);
				
				Vector2 terrainrelative = GetTerrainRelativeFromWorldCoordinates(transform.position);
				
				Debug.DrawLine(transform.position, transform.position + 5f * Terrain.activeTerrain.terrainData.GetInterpolatedNormal(terrainrelative.x, terrainrelative.y), Color.blue);
				
				Vector3 normalvector = Terrain.activeTerrain.terrainData.GetInterpolatedNormal(terrainrelative.x, terrainrelative.y);
				
				if (currentmovement.magnitude > 0f)
				{
					float magnitude1 = Mathf.Abs(currentmovement.x) / (Mathf.Abs(currentmovement.x) + Mathf.Abs(currentmovement.z));
					float magnitude2 = 1f - magnitude1;
					
					Vector3 currentmovementnormalized = currentmovement.normalized;
					
					Vector2 currentmovementnormalized2d = new Vector2(currentmovementnormalized.x, currentmovementnormalized.z);
					Vector2 perp2d = new Vector2(-currentmovementnormalized2d.y, currentmovementnormalized2d.x);
					
					// Crossing the terrain normal with the horizontal perpendicular gives the
					// heading tilted to the slope; on flat ground, moving along +X gives perp +Z
					// and up × +Z = +X.
					Vector3 desireddirection = Vector3.Cross(normalvector, new Vector3(perp2d.x, 0f, perp2d.y)).normalized;
					
					Debug.DrawLine(transform.position, transform.position + new Vector3(perp2d.x, 0f, perp2d.y) * 5f, Color.yellow);
					
					Debug.DrawLine(transform.position, transform.position + desireddirection * 5f, Color.yellow);
					
					// Replaces the flat rotation set above with the slope-following one.
					transform.LookAt(transform.position + desireddirection);
				}
				
			}
			
			else
			{
				movingtowardsgoal = false;
				transform.position = new Vector3(goalcoordinates.x,
				                                 ((PathfindingManager.PathNode)(AstarPath.active.GetNearest(goalcoordinates).node)).clampedPosition.y,
				                                 goalcoordinates.z);
			}
		}
		
		else
		{
			if (queuedmovements.Count > 0)
			{
				if (Input.GetKeyDown(KeyCode.Space) || pathfindingMode) MoveToQueuedDestination();
			}
		}
	}
	
	public void EnqueuePath(List<Vector3> hexcenters, bool moveimmediately)
	{
		for (int j = 0; j < hexcenters.Count; j++)
		{
			queuedmovements.Enqueue(hexcenters[j]);
		}
		
		if (moveimmediately)
		{
			MoveToQueuedDestination();
		}
	}
	
	public void MoveToQueuedDestination()
	{
		// Dequeue throws on an empty queue, so callers must ensure a waypoint exists; Update
		// checks Count first.
		Vector3 nextdestination = (Vector3)queuedmovements.Dequeue();
		goalcoordinates = nextdestination;
		
		currentmovement = (goalcoordinates - new Vector3(transform.position.x, 0f, transform.position.z)).normalized * movementspeed;
		
		movingtowardsgoal = true;
	}
	
	
	/// <summary>
	/// Gives clamped 0..1 coordinates for GetInterpolatedNormal; for a terrain at the origin with
	/// size 1000, x = 250 gives 0.25 and x = -10 gives 0.
	/// </summary>
	public Vector2 GetTerrainRelativeFromWorldCoordinates(Vector3 worldcoordinates)
	{
		Terrain terrain = Terrain.activeTerrain;
		TerrainData terraindata = terrain.terrainData;
		
		worldcoordinates -= terrain.transform.position;
		
		worldcoordinates.x = worldcoordinates.x / terraindata.size.x;
		worldcoordinates.z = worldcoordinates.z / terraindata.size.z;
		
		if (worldcoordinates.x < 0f) worldcoordinates.x = 0f;
		if (worldcoordinates.z < 0f) worldcoordinates.z = 0f;
		if (worldcoordinates.x > 1f) worldcoordinates.x = 1f;
		if (worldcoordinates.z > 1f) worldcoordinates.z = 1f;
		
		return new Vector2(worldcoordinates.x, worldcoordinates.z);
	}
	
	/// <summary>
	/// Gives truncated heightmap sample indices clamped to the grid; size 1000 with heightmapWidth
	/// 513 maps x = 500 to 256.5, then 256. Only negative indices log a warning.
	/// </summary>
	public Vector2 GetTerrainPointFromWorldCoordinates(Vector3 worldcoordinates)
	{
		Terrain terrain = Terrain.activeTerrain;
		TerrainData terraindata = terrain.terrainData;
		
		worldcoordinates -= terrain.transform.position;
		
		worldcoordinates.x = worldcoordinates.x / terraindata.size.x;
		worldcoordinates.z = worldcoordinates.z / terraindata.size.z;
		
		worldcoordinates.x = worldcoordinates.x * terraindata.heightmapWidth;
		worldcoordinates.z = worldcoordinates.z * terraindata.heightmapHeight;
		
		int worldcoordinatesx = (int)worldcoordinates.x;
		int worldcoordinatesz = (int)worldcoordinates.z;
		
		if (worldcoordinatesx < 0)
		{
			Debug.LogWarning("Out of range terrain calculation");
			worldcoordinatesx = 0;
		}
		if (worldcoordinatesz < 0)
		{
			Debug.LogWarning("Out of range terrain calculation");
			worldcoordinatesz = 0;
		}
		if (worldcoordinatesx >= terraindata.heightmapWidth)
		{
			worldcoordinatesx = terraindata.heightmapWidth - 1;
		}
		if (worldcoordinatesz >= terraindata.heightmapHeight)
		{
			worldcoordinatesz = terraindata.heightmapHeight - 1;
		}
		
		return new Vector2(worldcoordinatesx, worldcoordinatesz);
	}
}
