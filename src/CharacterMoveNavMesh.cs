/*
 * Follows a character along a nav-mesh path of world points, reporting each point it reaches and
 * counting moves toward a random travel event. StartMoving hands the path to the PlayerNavMesh on
 * the same object. Update watches that component's queuedmovements count: each drop in the count
 * marks a reached point and calls switchOriginAsweReachNewPoint, and an empty queue ends the move.
 * The move counter and GamePlay.randomTravelEventAt together decide when a travel event fires, and
 * both StopPlayer and finishing a path reset the counter.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Diagnostics.Contracts;



public class CharacterMoveNavMesh : MonoBehaviour
{
	private CharacterController controller;
	public static CharacterMoveNavMesh instance;
	public List<Vector3> path;
	public static float MinNextTileDist = 3f;
	private Transform myTransform;
	private PlayerNavMesh targetScriptNavMesh;
	/// <summary>
	/// Last queue count that was seen; Update compares it with the live count to detect that a step
	/// has finished.
	/// </summary>
	private int enquedElements;
	private int indexTile;
	private PlayerInfo playerInfo;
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
	
	[HideInInspector]
	public bool playeronTheMove = false;
	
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
		targetScriptNavMesh = (PlayerNavMesh)this.GetComponent(typeof(PlayerNavMesh));
		myTransform = transform;
	}
	
	private Vector3 calcTilePos(HexTile tile)
	{
		// The offset column is X plus half of Y, so X=3, Y=4 gives (5, 4). The height is replaced
		// by the character's own, so the point is level with it.
		Vector2 offsetCoord = new Vector2(tile.X + tile.Y / 2, tile.Y);
		Vector3 newPos = ItemsNHshoesGenerator.instance.calcWorldCoord(offsetCoord);
		newPos.y = myTransform.position.y;
		return newPos;
	}
	public void StartMoving(List<Vector3> path)
	{
		// An empty path or zero moves left cancels anything already queued instead of starting a
		// move.
		if (path.Count == 0 || playerInfo.movesLeft == 0)
		{
			targetScriptNavMesh.queuedmovements.Clear();
			enquedElements = 0;
			return;
		}
		IsMoving = true;
		// The first point is dropped before queueing. The list is kept by reference, so the
		// caller's list loses that point too, and the index arithmetic in Update is based on this
		// shortened list.
		path.RemoveAt(0);
		this.path = path;
		if (targetScriptNavMesh.queuedmovements.Count > 0)
		{
			targetScriptNavMesh.queuedmovements.Clear();
		}
		targetScriptNavMesh.EnqueuePath(path);
		enquedElements = targetScriptNavMesh.queuedmovements.Count;
	}
	
	/// <summary>
	/// Records the reached point as the player position, then either advances the move counter or
	/// fires the pending random travel event.
	/// </summary>
	private void switchOriginAsweReachNewPoint(Vector3 actualTile)
	{
		ItemsNHshoesGenerator GM = ItemsNHshoesGenerator.instance;
		
		GM.playerPosition = actualTile;
		// Example: with randomTravelEventAt at 2, the first two reached points raise the counter
		// to 1 and then 2, and the third triggers the event. Afterwards the target becomes -1,
		// which counting up from 0 never reaches, so nothing more fires until randomTravelEventAt
		// is set again.
		if			(numberOfMoves == _gamePlay.randomTravelEventAt)
		{
			GamePlay GP = GamePlay.instance;
			
			// The event only runs outside a free-move area and when an event is loaded; in every
			// case the pending event is cleared below.
			if 			(this.GetComponent<PlayerNavMesh>() != null && 
				!this.GetComponent<PlayerNavMesh>().IsInFreeMoveArea && 
				GP.EventManager.ActualTravelEvent != null)
			{
				GP.ActivateDialogueGUI(GP.EventManager.ActualTravelEvent["Name"].InnerText);
				Debug.LogError("ContainsRandomTravelEvent: OH YES!: "+ GP.EventManager.ActualTravelEvent["Name"].InnerText);
				GP.SwitchPlayerActionState(GamePlay.PlayerActionState.IsOnRandomTravelEvent);
				// Empty XML text counts as 0; any other text goes through Convert.ToInt32, which
				// throws on non-numeric text.
				var MaxValue =  new int[]	{	GP.EventManager.ActualTravelEvent["MaxEq"].InnerText== string.Empty? 0 : Convert.ToInt32(GP.EventManager.ActualTravelEvent["MaxEq"].InnerText),
												GP.EventManager.ActualTravelEvent["MaxVal"].InnerText == string.Empty? 0 : Convert.ToInt32(GP.EventManager.ActualTravelEvent["MaxVal"].InnerText),
												GP.EventManager.ActualTravelEvent["MaxRat"].InnerText == string.Empty? 0 : Convert.ToInt32(GP.EventManager.ActualTravelEvent["MaxRat"].InnerText),
												GP.EventManager.ActualTravelEvent["MaxMed"].InnerText == string.Empty? 0 : Convert.ToInt32(GP.EventManager.ActualTravelEvent["MaxMed"].InnerText)
										};// Maximum value possible of; equipment ; valuables; rations; medicine;
				GP.EventManager.SetEventProperties(	GP.EventManager.ActualTravelEvent["Name"].InnerText,
											   	    GP.EventManager.ActualTravelEvent["Tag"].InnerText,
											        MaxValue,
											        GP.EventManager.ActualTravelEvent);
				GP.EventManager.StartEvent(true);
			}
			else
			{
				Debug.LogError("RANDOM EVENT DID NOT TRIGGER AS WE ARE INSIDE A TOWN");
			}
			GP.EventManager.ActualTravelEvent = null;
			numberOfMoves = 0;
			_gamePlay.randomTravelEventAt = -1;
		}
		else
		{
			numberOfMoves++;
		}
	}
	
	
	public void StopPlayer()
	{
		// The path list is left as it is; Update does no work once IsMoving is false.
		targetScriptNavMesh.queuedmovements.Clear();
		IsMoving = false;
		numberOfMoves = 0;
	}

	
	// Update is called once per frame
	private void Update()
	{
		playeronTheMove = IsMoving;
		// Each missing singleton is fetched and the frame ends there, so movement waits until all
		// three exist.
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
		
		if (_gamePlay == null)
		{
			_gamePlay = GamePlay.instance;
			return;
		}
		
		if (! IsMoving)
		{
			return;
		}
		if (enquedElements != targetScriptNavMesh.queuedmovements.Count && targetScriptNavMesh.queuedmovements.Count > 0)
		{
			enquedElements = targetScriptNavMesh.queuedmovements.Count;
			// The queue count shrinks as steps finish; the point just reached is found from the
			// remaining count. With 5 points and 3 left, path[1] is used.
			switchOriginAsweReachNewPoint(path[path.Count - enquedElements - 1]);
		}
		else if (targetScriptNavMesh.queuedmovements.Count == 0)
		{
			// An empty queue means the last point was reached, and the counter restarts for the
			// next path.
			IsMoving = false;
			numberOfMoves = 0;
			path.Clear();
			return;
		}
		// Once moves drop below zero, the queue is cleared so the character halts, and the camping
		// button is highlighted.
		if (playerInfo.movesLeft < 0)
		{
			Debug.Log("playerInfo.movesLeft < 0");
			targetScriptNavMesh.queuedmovements.Clear();
			MainScreenHUD.instance.HighlightButtonCamping = true;
		}	
	}
	
	
	
	
	 
	
}
