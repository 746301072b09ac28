using UnityEngine;
using System.Collections.Generic;
using Pathfinding;

public class AIBoar : MonoBehaviour {

	private Vector3 initialPosition;
	private GamePlay gameplay;
	public int movementRadius = 10;
	public Path path;
	private Seeker seeker;
	bool checkNewDestiny = true;

	// Use this for initialization
	void Start () {
		initialPosition = new Vector3();
		initialPosition = transform.position;
		gameplay = GamePlay.instance;
		seeker = transform.GetComponent<Seeker>();
	}
	
	// Update is called once per frame
	void Update () {
		// The flag allows only one new path each time the player starts moving; line 126 resets it
		// once the player stops.
		if(gameplay.IsplayerMoving && checkNewDestiny){

			checkNewDestiny = false;
			
			float t = Random.Range(0f, 1f);
			float angle = 2*Mathf.PI * t;
			float sqrt = Mathf.Sqrt(t);
			// The radius scale is sqrt(t) with a floor of 0.5, so the target is between half and
			// all of movementRadius away. For example, t = 0.16 gives 0.4, which becomes 0.5, or 5
			// units when the radius is 10.
			float distance  = sqrt < 0.5f ? 0.5f : sqrt;
			float randomX = movementRadius * distance * Mathf.Cos(angle);
			float randomZ = movementRadius * distance * Mathf.Sin(angle);
			
			// The target is centred on the spawn position, not the current one, so the boar stays
			// near its start.
			Vector3 newPosition = new Vector3(initialPosition.x + randomX,initialPosition.y,initialPosition.z + randomZ);
			
			// Start a new path to the targetPosition, call the the OnPathComplete function
			// when the path has been calculated (which may take a few frames depending on the complexity)
			seeker.StartPath(transform.position, newPosition, OnPathComplete);
		}

		if(!gameplay.IsplayerMoving && !checkNewDestiny)
			checkNewDestiny = true;
	}

	void OnPathComplete (Path p) {
		if (!p.error) {
			path = p;
			if (path != null) {
				// Declare a new list of type Vector3
				List<Vector3> pathVectorInJump = new List<Vector3>();
				// Save each element of path.vectorPath into pathVectorInJump, raised slightly
				foreach(Vector3 vector in path.vectorPath) {
					// Each waypoint is raised by 0.5 units.
					pathVectorInJump.Add(new Vector3(vector.x, vector.y + 0.5f, vector.z));
				}
				
				// Move the boar using the path in pathVectorInJump
				transform.parent.GetComponent<AIMoveNavMesh>().StartMoving(pathVectorInJump);
			}
		}
	}
}
