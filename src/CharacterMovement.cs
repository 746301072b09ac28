/*
 * Moves the character along a hex-tile path, charging moves per tile and handing tile state over
 * on arrival. StartMoving turns the tiles into world points and enqueues them on the sibling
 * PlayerPathFinding component. Update then tracks two things at once: the tile the character is
 * closing in on (curTile, judged by distance) and the shrinking queue count, which marks each
 * reached tile. The path list has the destination at index 0 and the starting tile last, so
 * progress walks the index down. On arrival, event data is copied onto ItemsNHshoesGenerator's
 * origin tile, a move is charged and a new grid may be built around the player.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Diagnostics.Contracts;



public class CharacterMovement : MonoBehaviour
{
	public Material transparenHex; 

	public float speed = 0.0025f;
	public float rotationSpeed = 0.004f;
	private CharacterController controller;
	
	public static CharacterMovement instance;
	private Vector3 curTilePos;
	private HexTile curTile;
	private List<HexTile> path;
	/// <summary>
	/// Arrival radius in world units. Update compares squared distances, so 0.9 means a squared
	/// distance under 0.81.
	/// </summary>
	public static float MinNextTileDist = 0.9f;
	private Transform myTransform;
	private PlayerPathFinding targetScript;
	private PlayerNavMesh targetScriptNavMesh;
	private int enquedElements;
	private int indexTile;
	private PlayerInfo playerInfo;
	/// <summary>
	/// Set once moves run out, so that arriving no longer charges a move.
	/// </summary>
	private bool movesdepleated = false;
	private ItemsNHshoesGenerator GM;
	private GamePlay _gamePlay;
	
	private int numberOfMoves = 0;
	public int NumberOfMoves
	{
	    get
	    {
	        return this.numberOfMoves;
	    }
		set
		{
			this.numberOfMoves = value;
		}
		
	}
	public bool IsMoving { get; private set; }

	// Use this for initialization
	private void  Awake()
	{
		instance = this;
		IsMoving = false;
		playerInfo = PlayerInfo.instance;
		_gamePlay = GamePlay.instance;
	}

	
	// Use this for initialization
	private void  Start()
	{
		targetScript = (PlayerPathFinding)this.GetComponent(typeof(PlayerPathFinding));
		targetScriptNavMesh = (PlayerNavMesh)this.GetComponent(typeof(PlayerNavMesh));
		myTransform = transform;
	}
	
	private Vector3 calcTilePos(HexTile tile)
	{
		Vector2 offsetCoord = new Vector2(tile.X + tile.Y / 2, tile.Y);
		Vector3 newPos = ItemsNHshoesGenerator.instance.calcWorldCoord(offsetCoord);
		newPos.y = myTransform.position.y;
		return newPos;
	}
	public void StartMoving(List<HexTile> path)
	{
		if ( path.Count == 0  || playerInfo.movesLeft == 0)
		{
			targetScript.queuedmovements.Clear();
			enquedElements = 0;
			return;
		}
		// A path of a single tile has nothing to walk.
		if (path.Count < 2)
		{
			return;
		}

		// The last entry is the start, so the second-to-last entry is the first tile to step onto.
		curTile = path[path.Count - 2];
		curTilePos = calcTilePos(curTile);
		
		IsMoving = true;

		movesdepleated = false;
		this.path = path;
		// make a list of the vectors
		List<Vector3> dest = path.ConvertAll(x => { Vector3 tilePos = calcTilePos(x); return new Vector3(tilePos.x, 0, tilePos.z); });
		// reverse the list to get it in the order we need 
		dest.Reverse();
		// Example: path [D, C, B, A], with A the start, becomes points [A, B, C, D] after
		// reversing, and dropping A leaves three queued points. The points are built with y set to
		// 0.
		dest.RemoveAt(0);
		if (targetScript.queuedmovements.Count > 0)
		{
			targetScript.queuedmovements.Clear();
		}
		targetScript.EnqueuePath(dest, false);
		enquedElements = targetScript.queuedmovements.Count;
	}
	
	/// <summary>
	/// This overload only queues the given points; IsMoving, path and curTile stay as they were.
	/// </summary>
	public void StartMoving(List<Vector3> path)
	{
		Debug.Log("path.Count: "+ path.Count);
		if (targetScript.queuedmovements.Count > 0)
		{
			targetScript.queuedmovements.Clear();
		}
		targetScript.EnqueuePath(path, false);
		enquedElements = targetScript.queuedmovements.Count;
	}
	
	private void switchOriginAndDestinationTiles()
	{
		
		// If the generator is not yet known, it is fetched and the whole hand-over is skipped this
		// time.
		if (GM == null)
		{
			GM = ItemsNHshoesGenerator.instance;
			return;
		}
		// A new grid is built around the player only when all of these hold: the generator is not
		// in whole-grid mode, the reached tile holds no pickup or event, no menu is open and the
		// player is not on an event.
		if (!GM.generateWHoleGrid && 
            !GM.originTileTB.ContainsAnyPickup() &&
			!GM.originTileTB.ContainsEvent &&
			!GM.originTileTB.tile.ContainsRandomTravelEvent)
		{
			Debug.Log("New grid creation");
			if (	_gamePlay.CurrentGUIState == GamePlay.MenuState.None &&
					_gamePlay.PlayerAction != GamePlay.PlayerActionState.IsOnEvent && 
					_gamePlay.PlayerAction != GamePlay.PlayerActionState.IsOnRandomTravelEvent &&
			        GM.originTileTB != null)
			{
				
				GM.StartCoroutine(GM.createGridFromPlayerPosition());
			}
		}
		// Arrival charges a move unless moves have already run out or the tile is a free-move
		// tile.
		if (!movesdepleated && !GM.originTileTB.tile.ContainsFreeMove)
		{
			playerInfo.movesLeft -= 1;
		}
		
		GM.RemovePathLines();
	}
	
	/// <summary>
	/// Marks the reached tile as the new origin, counts the step, charges a move unless the tile is
	/// free-move, and removes the last drawn path line.
	/// </summary>
	private void switchOriginAsweReachNewPoint(HexTile actualTile)
	{
		ItemsNHshoesGenerator GM = ItemsNHshoesGenerator.instance;
		
		GM.originTileTB.tile = actualTile;
		GM.originTileTB.tile.Location = actualTile.Location;
		numberOfMoves++;
		if (!actualTile.ContainsFreeMove)
		{
			playerInfo.movesLeft -= 1;
		}
		GM.RemoveLastLineInPath();
	}
	
	
	

	
	
	// Update is called once per frame
	private void Update()
	{
		if (GM == null)
		{
			GM = ItemsNHshoesGenerator.instance;
			return;
		}
		if (playerInfo == null)
		{
			playerInfo = PlayerInfo.instance;
			return;
		}
		
		// Runs even when the character is idle: with no moves left, any queue is cleared and the
		// camping button is highlighted.
		if (playerInfo.movesLeft <= 0)
		{
			targetScript.queuedmovements.Clear();
			MainScreenHUD.instance.HighlightButtonCamping = true;			
			movesdepleated = true;
		}
		
		if (! IsMoving)
		{
			return;
		}
		var dist = myTransform.position - curTilePos;
		// Once close enough to the tile being approached, the character either finishes on the
		// destination (when the queue is also empty) or aims at the next tile.
		if (dist.sqrMagnitude < MinNextTileDist * MinNextTileDist)
		{
			if (path.IndexOf(curTile) == 0)
			{
				if (targetScript.queuedmovements.Count == 0)
				{
					IsMoving = false;
					SwitchEventInfoFromDestinityToOrigin(GM);
					// The destination becomes the origin tile before
					// switchOriginAndDestinationTiles checks it.
					GM.originTileTB.tile = path[0];
					numberOfMoves = 0;
					GM.RemovePathLines();
					path.Clear();
					switchOriginAndDestinationTiles();
				}
			}
			else
			{
				
				// A lower index is one tile closer to the destination.
				curTile = path[path.IndexOf(curTile) - 1];
				curTilePos = calcTilePos(curTile);
			}
		}
		else if (enquedElements != targetScript.queuedmovements.Count && targetScript.queuedmovements.Count > 0)
		{
			enquedElements = targetScript.queuedmovements.Count;
			// With k points left, the tile just reached is path[k]. In the four-tile example,
			// after the first step 2 points remain and path[2] is B.
			switchOriginAsweReachNewPoint(path[enquedElements]);
		}
		else if (targetScript.queuedmovements.Count == 0)
		{
			// The queue emptied before the distance check caught the destination. The same
			// hand-over runs, except that the origin tile is not set to path[0] here.
			IsMoving = false;
			SwitchEventInfoFromDestinityToOrigin(GM);
			if (GM.originTileTB == null)
			{
				Debug.Log("Origin is null ");
			}
			if (path == null)
			{
				Debug.Log("path is null ");
			}
			numberOfMoves = 0;
			GM.RemovePathLines();
			path.Clear();
			switchOriginAndDestinationTiles();
		}
		
		
		
	}
	
	
	static public void SwitchEventInfoFromDestinityToOrigin(ItemsNHshoesGenerator GM)
	{
		// Without a destination tile, the origin takes the event data of auxDestTileTB.
		if (GM.destTileTB == null) 
		{
			Debug.Log(" Tile is null: " + GM.auxDestTileTB.TagEvent);
			GM.originTileTB.TagEvent = GM.auxDestTileTB.TagEvent;
			GM.originTileTB.EventName = GM.auxDestTileTB.EventName;
			GM.originTileTB.EventLocation = GM.auxDestTileTB.EventLocation;
			GM.originTileTB.Food = GM.auxDestTileTB.Food;
			GM.originTileTB.Icon = GM.auxDestTileTB.Icon;
			GM.originTileTB.Preplaced = GM.auxDestTileTB.Preplaced;
			GM.originTileTB.IsRandom  = GM.auxDestTileTB.IsRandom;
			GM.originTileTB.MaxEquipment = GM.auxDestTileTB.MaxEquipment;
			GM.originTileTB.MaxValuables = GM.auxDestTileTB.MaxValuables;
			GM.originTileTB.MaxRations = GM.auxDestTileTB.MaxRations;
			GM.originTileTB.MaxMedicine = GM.auxDestTileTB.MaxMedicine;
			GM.originTileTB.ContainsEvent = GM.auxDestTileTB.ContainsEvent;
			Debug.Log("auxDestTileTB1" +GM.auxDestTileTB.ContainsEvent);
			
			return;
		}
		// With a destination tile, the auxDestTileTB values are written first and then replaced
		// field by field by destTileTB, so the origin ends up with the destination's values.
		GM.originTileTB.TagEvent = GM.auxDestTileTB.TagEvent;
		GM.originTileTB.EventName = GM.auxDestTileTB.EventName;
		GM.originTileTB.EventLocation = GM.auxDestTileTB.EventLocation;
		GM.originTileTB.Food = GM.auxDestTileTB.Food;
		GM.originTileTB.Icon = GM.auxDestTileTB.Icon;
		GM.originTileTB.Preplaced = GM.auxDestTileTB.Preplaced;
		GM.originTileTB.IsRandom  = GM.auxDestTileTB.IsRandom;
		GM.originTileTB.MaxEquipment = GM.auxDestTileTB.MaxEquipment;
		GM.originTileTB.MaxValuables = GM.auxDestTileTB.MaxValuables;
		GM.originTileTB.MaxRations = GM.auxDestTileTB.MaxRations;
		GM.originTileTB.MaxMedicine = GM.auxDestTileTB.MaxMedicine;
		GM.originTileTB.ContainsEvent = GM.auxDestTileTB.ContainsEvent;
		
		
		GM.originTileTB.TagEvent = GM.destTileTB.TagEvent;
		GM.originTileTB.EventName = GM.destTileTB.EventName;
		GM.originTileTB.EventLocation = GM.destTileTB.EventLocation;
		GM.originTileTB.Food = GM.destTileTB.Food;
		GM.originTileTB.Icon = GM.destTileTB.Icon;
		GM.originTileTB.Preplaced = GM.destTileTB.Preplaced;
		GM.originTileTB.IsRandom  = GM.destTileTB.IsRandom;
		GM.originTileTB.MaxEquipment = GM.destTileTB.MaxEquipment;
		GM.originTileTB.MaxValuables = GM.destTileTB.MaxValuables;
		GM.originTileTB.MaxRations = GM.destTileTB.MaxRations;
		GM.originTileTB.MaxMedicine = GM.destTileTB.MaxMedicine;
		GM.originTileTB.ContainsEvent = GM.destTileTB.ContainsEvent;
	}
	
}
