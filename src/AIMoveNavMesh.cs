using UnityEngine;
using System.Collections.Generic;

public class AIMoveNavMesh : MonoBehaviour {

	CharacterController controller;
	public static AIMoveNavMesh instance;
	Vector3 curTilePos;
	Vector3 curTile;
	List<Vector3> path;
	PlayerPathFinding targetScript;
	AINavMesh targetScriptNavMesh;
	public int enquedElements = 0;
	int indexTile = 0;
	PlayerInfo playerInfo;
	bool movesdepleated;
	ItemsNHshoesGenerator GM;
	GamePlay _gamePlay;
	int numberOfMoves = 0;
	public static float MinNextTileDist = 3.0f;
	[HideInInspector]
	public bool playeronTheMove = false;
	GameObject player;
		
	public bool IsMoving { get; private set; }
		
		public int NumberOfMoves {
			
				get { return numberOfMoves; }
				set{numberOfMoves = value; }
		}

	
	void Awake () 
	{
		// Only the most recently awakened instance is kept here.
		instance = this;
		IsMoving = false;
	
	}
	
	void Start() 
	{
		targetScript = (PlayerPathFinding)GetComponent(typeof(PlayerPathFinding));
		targetScriptNavMesh = (AINavMesh)GetComponent(typeof(AINavMesh));
		player = GameObject.FindGameObjectWithTag("PlayerHorse");
		playerInfo = PlayerInfo.instance;
		_gamePlay = GamePlay.instance;
	}
	
	public void StartMoving(List<Vector3> path)  
	{	
		// An empty path clears the queue but leaves IsMoving as it was.
		if (path.Count == 0){
			targetScriptNavMesh.queuedmovements.Clear();
			enquedElements = 0;
			return;
		}
		
		
		// The first waypoint is the start position and is removed from the caller's list before
		// queuing.
		IsMoving = true ;
		
		//remove initial position	
		path.RemoveAt(0);

		this.path = path;	

		// The queue is cleared first so the new route replaces the old one instead of being
		// appended.
		if (targetScriptNavMesh.queuedmovements.Count > 0)
			targetScriptNavMesh.queuedmovements.Clear();
		targetScriptNavMesh.EnqueuePath(path);
		enquedElements = targetScriptNavMesh.queuedmovements.Count;

	}

	public void StopPlayer()
	{
		targetScriptNavMesh.queuedmovements.Clear();
		IsMoving = false;
		numberOfMoves = 0;
	}

	void Update()
	{
		// Waits one frame at a time until GamePlay.instance exists.
		if(_gamePlay == null)
		{
			_gamePlay = GamePlay.instance;
			return;
		}
			
		
		//check if player exists
		if(player == null)
		{
			player = GameObject.FindGameObjectWithTag("PlayerHorse");
			Debug.LogError("Player Horse not found");
		}
		
		// check if player is in a moving state 
		if (!IsMoving)
			return;
		
		// enquedElements follows the queue as it drains. Once the queue is empty, movement ends
		// and the stored list, which is the same list the caller passed in, is cleared.
		if (enquedElements != targetScriptNavMesh.queuedmovements.Count && targetScriptNavMesh.queuedmovements.Count > 0)
		     enquedElements = targetScriptNavMesh.queuedmovements.Count;
		else if (targetScriptNavMesh.queuedmovements.Count == 0)
		{
			IsMoving = false;
			path.Clear();				
			return;
		}
	
	}
}
