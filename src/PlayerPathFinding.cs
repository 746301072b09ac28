using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using System;

/// <summary>
/// Moves the avatar one queued waypoint at a time in Update; a waypoint is taken only after the
/// previous one is reached, and combat, event and random travel event states halt or flush the
/// queue.
/// </summary>
public class PlayerPathFinding : MonoBehaviour {
	
	/// <summary>
	/// Non-generic queue of boxed Vector3 waypoints; MoveToQueuedDestination casts each entry back
	/// to Vector3, so anything else enqueued throws there.
	/// </summary>
	public Queue queuedmovements;
	public float movementspeed;

	[HideInInspector]
	public bool movingtowardsgoal;

	public bool pathfindingMode;
	public static PlayerPathFinding instance;

	private Vector3 currentmovement;

	private PlayerInfo _playerInfo;
	
	private Vector3 goalcoordinates;

	private GamePlay _gamePlay;

	private GameObject horseNWarrior, horseObject;
	private ItemsNHshoesGenerator _gridManager;


	// Use this for initialization
	void Awake () {



		_playerInfo = PlayerInfo.instance;
		instance = this;
		movingtowardsgoal = false;
		queuedmovements = new Queue();
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		#region Array and _gamePlay check

		//return if we are not yet initialized
		
		if(horseNWarrior==null)
		{
			// Each missing reference costs one whole frame, so movement starts only after at least
			// four frames once all tagged objects and singletons exist.
			horseNWarrior = GameObject.FindGameObjectWithTag("Player");
		return;
		}

		if(horseObject==null)
		{
			horseObject = GameObject.FindGameObjectWithTag("PlayerHorse");
			return;
		}

		if(_gamePlay == null)
		{
			_gamePlay = GamePlay.instance;
			return;
		}

		if(_gridManager == null)
		{
			_gridManager = ItemsNHshoesGenerator.instance;
			return;
		}

		#endregion Array and _gamePlay check
		

		// Speed is chosen by the tile the path starts from, not the tile under the avatar: 20
		// units per second on a free-move tile, 30 otherwise.
		if(_gridManager.originTileTB != null)
		{
			if(_gridManager.originTileTB.tile.ContainsFreeMove)
			{
				movementspeed = 20.00f;
			}
			else 
			{
				movementspeed = 30.00f;
			}
		}

		// Combat only pauses: the queue and movingtowardsgoal are kept, so the walk resumes where
		// it left off once combat ends.
		if(_gamePlay.PlayerAction == GamePlay.PlayerActionState.IsOnCombat)
		{
			StopParticles();
			if(audio.isPlaying)
			{
				Debug.Log("Stop Sound");
				audio.Stop();
			}

			return;

		}
		else if(_gamePlay.PlayerAction == GamePlay.PlayerActionState.IsOnEvent)
		{
			// An event cancels the walk: the current goal is dropped and the queue is emptied, so
			// the avatar stays at its last interpolated position.
			if(movingtowardsgoal)
			{
				movingtowardsgoal = false;
			}
			StopParticles();
			if(audio.isPlaying)
			{
				Debug.Log("Stop Sound");
				audio.Stop();
			}

			if(queuedmovements.Count > 0)
			{
				queuedmovements.Clear();
			}


			return;
		}
		else if(_gamePlay.PlayerAction == GamePlay.PlayerActionState.IsOnRandomTravelEvent)
		{
			// The flag is cleared every frame while this state lasts, and the remaining path is
			// discarded as with a normal event.
			_gamePlay.RandomTravelEventsActive = false;
			StopParticles();
			if(audio.isPlaying)
			{
				Debug.Log("Stop Sound");
				audio.Stop();
			}
			
			if(queuedmovements.Count > 0)
			{
				queuedmovements.Clear();
			}

			return;
		}

		if(movingtowardsgoal)
		{
			horseNWarrior.animation.CrossFade("Take 001");
			if(!audio.isPlaying)
			{
				audio.Play();
			}

			StartMovingParticles();
			// Direction is measured on the XZ plane with Y set to 0, so waypoint heights never
			// tilt the heading; the magnitude is movementspeed.
			Vector3 flatgoal = new Vector3(goalcoordinates.x,0,goalcoordinates.z);
			currentmovement = (flatgoal - new Vector3(transform.position.x,0,transform.position.z)).normalized*movementspeed;

			//In case we overshoot by using the deltatime, we calculate the nearest best point to the goal and move there!
			float d1 = Vector3.Distance(flatgoal,new Vector3(transform.position.x,0,transform.position.z));
			float d2 = Vector3.Distance(flatgoal,new Vector3(transform.position.x,0,transform.position.z) + currentmovement*Time.deltaTime);

			{
				// LookRotation on a zero vector gives identity, so a goal equal to the current XZ
				// position would snap the facing.
				Quaternion rotation = Quaternion.LookRotation(currentmovement, Vector3.up);

				//We try to smooth out the rotation of the model. If that calculation gives is off enough we set it straight.
				if(Quaternion.Angle(transform.rotation,rotation) <0.3f)
				{
					transform.rotation = rotation;
				}
				else
				{
					// A fixed factor of 0.1 per frame covers 10% of the remaining angle each
					// frame, so turning speed depends on frame rate.
					transform.rotation = Quaternion.Lerp(transform.rotation,rotation,0.1f);
					//We use a value of 0.1f instead of the times delta time, due to the flexibility of this.

				}

				// Steps only while the goal is farther than one frame of travel; e.g. at 30
				// units/s and 0.02 s a frame, a goal 0.5 away is snapped to instead of overshot.
				if(d1 > (currentmovement.magnitude*Time.deltaTime))
				{
					transform.position = transform.position + currentmovement*Time.deltaTime;
					// Height is taken from the nearest A* graph node, so the avatar follows the
					// navigation surface rather than the terrain heightmap.
					transform.position = new Vector3(transform.position.x,((NNInfo)AstarPath.active.GetNearest(transform.position).node).clampedPosition.y,transform.position.z);

				}
				else
				{
					// With no moves left, the rest of the path and its drawn line are discarded at
					// this waypoint, so the walk ends here even if waypoints remain.
					if(_playerInfo.movesLeft <= 0)
					{
						ItemsNHshoesGenerator.instance.RemoveLineInPath();

						queuedmovements.Clear();
						ParticleSystem[] particles = horseObject.GetComponentsInChildren<ParticleSystem>();
						horseNWarrior.animation.CrossFade("Idle");
						if(audio.isPlaying)
						{
							audio.Stop();
						}

						
					}
					movingtowardsgoal = false;
					// Snaps exactly onto the goal in XZ, with the graph height at the goal, so
					// small errors never pile up across waypoints.
					transform.position = new Vector3(goalcoordinates.x,((NNInfo)AstarPath.active.GetNearest(goalcoordinates).node).clampedPosition.y,goalcoordinates.z);
					transform.rotation = rotation;
					
				}
			}
		}
			else
			{
				// Keeps the last heading when idle; the zero check avoids an identity rotation
				// before any movement has happened.
				if(currentmovement.sqrMagnitude != 0.0f)
				{
				transform.rotation = Quaternion.LookRotation(currentmovement, Vector3.up);
				}

			if(queuedmovements != null)
			{
				// With pathfindingMode set, the next waypoint is taken the frame the previous one
				// is reached; otherwise each step waits for a Space press.
				if(queuedmovements.Count > 0 && (Input.GetKeyDown(KeyCode.Space) || pathfindingMode))
				{
					MoveToQueuedDestination();
					
				}
				else if(queuedmovements.Count <= 0)
				{
					horseNWarrior.animation.CrossFade("Idle");
					if(audio.isPlaying)
					{
						audio.Stop();
					}
					StopParticles();
				}
			}

		}
	}

	private void StopParticles()
	{
		ParticleSystem[] particles = horseObject.GetComponentsInChildren<ParticleSystem>();

		foreach (ParticleSystem ps in particles)
		{
			if(ps.isPlaying)
			{
				ps.Stop();
			}
		}
	}

	private void StartMovingParticles()
	{
		// Only green and shore terrain start effects, and free-move tiles start none; other
		// terrain leaves whatever is already playing untouched.
		if(!_gridManager.originTileTB.tile.ContainsFreeMove)
		{
			if(_gridManager.GetTerrainType(new Vector2(_gridManager.originTileTB.tile.LocationMatrix.x,_gridManager.originTileTB.tile.LocationMatrix.y)) == ItemsNHshoesGenerator.TerrainType.GreenArea)
			{
				// Particles here are searched under horseNWarrior, while StopParticles searches
				// horseObject, so the two only meet where the hierarchies overlap.
				ParticleSystem[] particles = horseNWarrior.GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem ps in particles)
				{
					if(ps.transform.name == "Dust")
					{
						ps.Stop();
					}
					if(ps.transform.name == "Leaves")
					{
						if(!ps.isPlaying) ps.Play();
					}
				}
			}
			else if(_gridManager.GetTerrainType(new Vector2(_gridManager.originTileTB.tile.LocationMatrix.x,_gridManager.originTileTB.tile.LocationMatrix.y)) == ItemsNHshoesGenerator.TerrainType.Shore)
			{
				ParticleSystem[] particles = horseNWarrior.GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem ps in particles)
				{
					if(ps.transform.name == "Leaves")
					{
						ps.Stop();
					}
					if(ps.transform.name == "Dust")
					{
						if(!ps.isPlaying) ps.Play();
					}
				}
			}
		}
	}
	
	
	//Mode segments for pathfinding
	public void EnqueuePath(List<Vector3> hexcenters, bool moveimmediately)
	{
		for(int i = 0 ; i < hexcenters.Count ; i++)
		{
			queuedmovements.Enqueue(hexcenters[i]);
		}
		if(moveimmediately)
		{
			MoveToQueuedDestination();
		}
	}


	//We change the new goal for the player, then the movement gets called by the update
	public void MoveToQueuedDestination()
	{
		Vector3 nextposition = (Vector3)queuedmovements.Dequeue();
		goalcoordinates = nextposition;
		currentmovement = (new Vector3(goalcoordinates.x,0,goalcoordinates.z) - new Vector3(transform.position.x,0,transform.position.z)).normalized*movementspeed;
		movingtowardsgoal = true;
	}

	
	
	
	/*Calculate 2d coords in relation to terrain by simply
inverting the worldcoords and devide by terrain size*/
	public Vector2 GetTerrainRelativeFromWorldCoordinates(Vector3 worldcoordinates)
	{
		Terrain terra = Terrain.activeTerrain;
		TerrainData tdata = terra.terrainData;

		//Set worldcoordinates relative to terrain position
		worldcoordinates -= terra.transform.position;

		//calculate terrain relative coordinates
		worldcoordinates.x = (worldcoordinates.x / tdata.size.x);
		worldcoordinates.z = (worldcoordinates.z / tdata.size.z);
		
		//clamp coordinates to 0-1 to prevent outofrange errors
		if (worldcoordinates.x < 0)
			worldcoordinates.x = 0;
		if (worldcoordinates.z < 0)
			worldcoordinates.z = 0;
		if (worldcoordinates.x > 1)
			worldcoordinates.x = 1;
		if (worldcoordinates.z > 1)
			worldcoordinates.z = 1;
		
		//return coordinates as pure float values
		return new Vector2(worldcoordinates.x, worldcoordinates.z);
	}
	
	/*Calculate 2D coordinates in reference to terrain heightmap*/
	public Vector2 GetTerrainPointFromWorldCoordinates(Vector3 worldcoordinates)
	{		
		Terrain terra = Terrain.activeTerrain;
		TerrainData tdata = terra.terrainData;

		//Set worldcoordinates relative to terrain position
		worldcoordinates -= terra.transform.position;
		
		//calculate terrain relative coordinates
		worldcoordinates.x = (worldcoordinates.x / tdata.size.x);
		worldcoordinates.z = (worldcoordinates.z / tdata.size.z);



		//calculate reference to heightmap
		worldcoordinates.x = (worldcoordinates.x * tdata.heightmapWidth);
		worldcoordinates.z = (worldcoordinates.z * tdata.heightmapHeight);
		
		//Work out the "real" x and z heightmap point position based on the worldcoords relative to terrain
		int x = (int)worldcoordinates.x;
		int z = (int)worldcoordinates.z;
		
		//clamp to heightmap dimensions to prevent outofrange errors
		if(x < 0)
		{Debug.LogWarning("Out of range terrain calculation"); x = 0;};
		if(z < 0)
		{Debug.LogWarning("Out of range terrain calculation"); z = 0;};
		if(x >= tdata.heightmapWidth)
		{x = tdata.heightmapWidth-1;};
		if(z >= tdata.heightmapHeight)
		{z = tdata.heightmapHeight-1;};
		
		//return resulting heightmap point
		return new Vector2(x, z);
	}
}
