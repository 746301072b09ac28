/*
 * Tracks whether a nav-mesh mover is still moving by watching the movement queue of a sibling
 * AINavMesh component. Awake registers the static instance and clears IsMoving; Start caches
 * sibling components, the object tagged "PlayerHorse" and the GamePlay and PlayerInfo singletons.
 * Update waits for GamePlay to exist, then, while moving, copies the queue count into
 * enquedElements and ends the movement, clearing the path, once the queue is empty. StopPlayer
 * clears the queue and resets the flags and move counter directly.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class AIMoveNavMesh : MonoBehaviour {

	CharacterController controller;
	/// <summary>
	/// Each Awake overwrites this, so with several instances it refers to whichever awoke last.
	/// </summary>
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
		movingPath = new List<Vector3>();
		dynamicscript = transform.GetComponent<DynamicObject>();
		transform.GetComponent<Animator>().speed = 1 * multiplespeed;
		gameplay = GamePlay.instance;
	}
	
	/// <summary>
	/// Emptying the queue and clearing IsMoving makes the next Update return early.
	/// </summary>
	public void StopPlayer()
	{
		targetScriptNavMesh.queuedmovements.Clear();
		IsMoving = false;
		startMove = false;
		numberOfMoves = 0;
	}

	void Update()
	{
		// Update retries each frame until the GamePlay singleton exists and skips the rest of the
		// frame even when it is found.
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
		
		// For example, a queue count of 3 with enquedElements at 2 sets it to 3, while a count of
		// 0 stops movement instead.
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
