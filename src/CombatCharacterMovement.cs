/*
 * Walks a combat character across the terrain to a destination tile and reports its arrival. A
 * SetDestination overload picks a speed from the skill name and sets whether movement starts at
 * once; Feint and Acrobatic Move instead wait in Update until movingDelay seconds have passed
 * since the call. Each frame while moving, Update steers toward goalcoordinates on the XZ plane,
 * turns to face the direction of travel unless the skill is Acrobatic Move or Rebuke Move, and
 * keeps the character on the terrain surface. On arrival it snaps into place, resets skillname to
 * "Null" and calls ArrivedAtTile on the soStrategyCharacter.
 */
using UnityEngine;

public class CombatCharacterMovement : MonoBehaviour {
	public float movementspeed;
	public Vector3 currentmovement;
	public CombatTileBehaviour destination;
	public Vector3 goalcoordinates;
	[HideInInspector]
	public bool movingtowardsgoal;
	public string skillname;
	public float moveStart;
	public float movingDelay;
	public float disttogoal;
	public Quaternion goalforward;
	public string Skillname{
		get{return skillname;}
	}
	/// <summary>
	/// Update compares skillname against literal strings, so "Null" keeps the delayed-start branch
	/// inactive until SetDestination runs.
	/// </summary>
	void Awake () {
		movingtowardsgoal = false;
		moveStart = 0;
		skillname = "Null";
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Delayed skills are released here. For example, moveStart 12.0 and movingDelay 0.5 start
		// movement on the first frame after 12.5 seconds.
		if(skillname == "Feint" || skillname == "Acrobatic Move"){
			if(moveStart+movingDelay < Time.time){
				movingtowardsgoal = true;
			}
		}
		if(movingtowardsgoal){
			// Height is flattened to zero so that direction and distance ignore terrain elevation;
			// goalcoordinates already has y = 0 from SetDestination.
			currentmovement = (goalcoordinates - new Vector3(transform.position.x, 0, transform.position.z)).normalized * movementspeed;
			disttogoal = Vector3.Distance(goalcoordinates, new Vector3(transform.position.x, 0, transform.position.z));
			goalforward = Quaternion.LookRotation(currentmovement, Vector3.up);
			Debug.LogWarning("DistToGoal: "+disttogoal+". Goalforward: "+goalforward+", in euler "+goalforward.eulerAngles.ToString()+". CurrentMovementMagnitude: "+currentmovement.magnitude+". Delta time: "+Time.deltaTime);
			if(skillname != "Acrobatic Move" && skillname != "Rebuke Move"){
				// Within 0.3 degrees the rotation snaps to the goal; otherwise it closes 15% of
				// the remaining angle each frame, so turn speed depends on frame rate.
				if(Quaternion.Angle(transform.rotation, goalforward) < 0.3f){
					transform.rotation = goalforward;
				}else{
					transform.rotation = Quaternion.Lerp(transform.rotation, goalforward, 0.15f);
				}
			}
			
			// Stops when within 0.1 units, or when this frame's step would reach or pass the goal
			// (for example 7.5 × 0.02 = 0.15 units), so the character never overshoots.
			if((disttogoal > 0.1f) && disttogoal > (currentmovement.magnitude*Time.deltaTime)){
				transform.position += currentmovement * Time.deltaTime;
				// After the XZ step, y is resampled from the active terrain plus the terrain's
				// world offset to keep the character on the ground.
				transform.position = new Vector3(transform.position.x, Terrain.activeTerrain.SampleHeight(transform.position) + Terrain.activeTerrain.transform.position.y, transform.position.z);
			}else{
				Debug.LogWarning("Reached destination "+goalcoordinates);
				movingtowardsgoal = false;
				transform.position = new Vector3(goalcoordinates.x, Terrain.activeTerrain.SampleHeight(goalcoordinates) + Terrain.activeTerrain.transform.position.y, goalcoordinates.z);
				if(skillname != "Acrobatic Move" && skillname != "Rebuke Move"){ 
					transform.rotation = goalforward;
					Debug.Log("End rotation is "+transform.rotation);
				}
				// Cleared before ArrivedAtTile so the delayed-start check in Update stops firing.
				skillname = "Null";
				GetComponent<soStrategyCharacter>().ArrivedAtTile(destination);
			}
		}
	}
	
	public void SetDestination( CombatTileBehaviour ctb, string skillname ){
		Debug.Log("Starting movement, setting destination to "+ctb+" at "+Time.time);
		this.skillname = skillname;
		moveStart = Time.time;
		destination = ctb;
		// This overload aims at the tile's terrain centre; the delayed overload uses the tile's
		// transform position instead.
		goalcoordinates = destination.GetCenterTerrainPosition();
		goalcoordinates.y = 0;
		// Skill names not listed here leave movementspeed and movingtowardsgoal as they were.
		if(skillname == "Move" || skillname == "Charge Move" || skillname == "Rally Move"){
			movementspeed = 7.5f;
			movingtowardsgoal = true;
		}else if(skillname == "Feint"){
			movementspeed = 6f;
			movingtowardsgoal = false;
		}else if(skillname == "Rebuke Move"){
			movementspeed = 6f;
			movingtowardsgoal = true;	//Not using delay version
		}
	}
	public void SetDestination( CombatTileBehaviour ctb, string skillname, float movingDelay){
		this.skillname = skillname;
		moveStart = Time.time;
		destination = ctb;
		goalcoordinates = destination.transform.position;
		goalcoordinates.y = 0;
		this.movingDelay = movingDelay;
		if(skillname == "Feint"){
			movementspeed = 7f;
			movingtowardsgoal = false;
		}else if(skillname == "Acrobatic Move"){
			movementspeed = 6f;
			movingtowardsgoal = false;
		}else{
			Debug.LogError("Using delayed movement for a non-delay function");
			movementspeed = .5f;
			movingtowardsgoal = false;
		}
		// Set now for the waiting period; Update recomputes it every frame once movement starts.
		currentmovement = (goalcoordinates - new Vector3(transform.position.x, 0, transform.position.z)).normalized * movementspeed;
	}
	
	/// <summary>
	/// Returns the position as a 0..1 fraction across the active terrain, clamped at the edges. For
	/// example, a terrain at x = 100 with size 200 maps world x 150 to 0.25.
	/// </summary>
	public Vector2 GetTerrainRelativeFromWorldCoordinates(Vector3 worldcoordinates){
		Terrain t = Terrain.activeTerrain;
		TerrainData td = t.terrainData;
		
		worldcoordinates -= t.transform.position;
		worldcoordinates.x /= td.size.x;
		worldcoordinates.z /= td.size.z;
		if(worldcoordinates.x < 0)
			worldcoordinates.x = 0;
		if(worldcoordinates.z < 0)
			worldcoordinates.z = 0;
		if(worldcoordinates.x > 1)
			worldcoordinates.x = 1;
		if(worldcoordinates.z > 1)
			worldcoordinates.z = 1;
		return new Vector2(worldcoordinates.x, worldcoordinates.z);
	}
	/// <summary>
	/// Returns integer heightmap indices clamped to [0, width-1] and [0, height-1]. For example,
	/// fraction 0.25 on a 513-wide heightmap gives 128.25, truncated to 128.
	/// </summary>
	public Vector2 GetTerrainPointFromWorldCoordinates(Vector3 worldcoordinates){
		Terrain t = Terrain.activeTerrain;
		TerrainData td = t.terrainData;
		
		worldcoordinates -= t.transform.position;
		worldcoordinates.x /= td.size.x;
		worldcoordinates.z /= td.size.z;
		worldcoordinates.x *= td.heightmapWidth;
		worldcoordinates.z *= td.heightmapHeight;
		
		int x = (int)worldcoordinates.x,
		y = (int)worldcoordinates.z;
		
		if(x < 0){
			Debug.LogWarning("Out of range terrain calculation");
			x = 0;
		}if(y < 0){
			Debug.LogWarning("Out of range terrain calculation");
			y = 0;
		}if(x >= td.heightmapWidth){
			x = td.heightmapWidth-1;
		}if(y >= td.heightmapHeight){
			y = td.heightmapHeight-1;
		}
		return new Vector2(x, y);
	}
}
