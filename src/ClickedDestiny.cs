/*
 * Turns space-bar presses and left clicks into planned movement for the player horse over an A*
 * graph, and also holds a static helper that reassigns food to followers. Space pauses or resumes
 * a queued movement, or builds a route through the visible horseshoes and starts it. A left click
 * with a horse cursor first asks the Seeker for a preview path, which OnPathToDisplay lifts and
 * draws. A second click close enough to the previewed end point asks for the same path with
 * OnPathComplete, which draws it and starts the move. prevPoint and lastPointIsTrigger carry the
 * previewed end point from one frame to the next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Pathfinding;

//This scripts goes into the player
public class ClickedDestiny : MonoBehaviour {

	//Gameobject camera, will be found in Start
	private Camera  camera;

	//This seeker will be the one that helps us to calculate the path
	private Seeker seeker;

	/// <summary>
	/// End of the last previewed route, or the event position when that preview went to an event;
	/// Update reads it again each frame before testing the mouse against it.
	/// </summary>
	private Vector3 prevPoint;

	private GameObject player;

	/// <summary>
	/// The point where this turn's movement stops: the route point at index movesLeft, or the last
	/// point when the route is shorter.
	/// </summary>
	public Vector3 DestinyPoint{
		get{return destinyPoint;}
	}

	private List<Vector3> pointsInPath;

	private ItemsNHshoesGenerator gridManager;

	private Vector3 destinyPoint;
	public Path path; //The calculated path
	public Path pathMouse; //The path from player to mouse pointer

	private Seeker newseeker;
	private GamePlay gamePlay;

	private CampingResultsManager campingResultsManager;

	/// <summary>
	/// Distance in world units between the hovered graph node and prevPoint that counts as clicking
	/// on the previewed end. For example, 1.2 counts and 2 does not, unless an item is hovered,
	/// which raises the limit to 7.5.
	/// </summary>
	private float marginDetection = 1.5f;
	/// <summary>
	/// True after a preview toward an event. Update then takes prevPoint from the event trigger
	/// position instead of the grid manager's LastPointInPath.
	/// </summary>
	private bool lastPointIsTrigger;


	void Start () 
	{
		camera = GameObject
			.FindGameObjectWithTag("MainCamera")
				.GetComponent<Camera>();

		player = GameObject.FindGameObjectWithTag("PlayerHorse");

		seeker = GetComponent<Seeker>();
		gridManager = ItemsNHshoesGenerator.instance;

		destinyPoint = new Vector3();
		gamePlay = GamePlay.instance;
		pointsInPath = new List<Vector3>();
		campingResultsManager = new CampingResultsManager();
	}

	void Update () 
	{
		// Nothing runs until loading is done; the singletons cached in Start are only used after
		// this.
		if(!gamePlay.isDoneLoading)
			return;
		// Looks the player up again on every frame where it is missing.
		if (player==null) {
			player = GameObject.FindGameObjectWithTag("PlayerHorse");
			Debug.LogError("PlayerHorse is null");
		}
		Vector3 screenPoint = Input.mousePosition;
		// Input.mousePosition counts y from the bottom of the screen; it is flipped here so it can
		// be tested against the tutorial's UsedArea.
		screenPoint.y = Screen.height - screenPoint.y;
		
		Vector3 lastEventPos = new Vector3(gamePlay.lastSelectedEventTrigger.x, 
		                                   gamePlay.lastSelectedEventTrigger.y, 
		                                   gamePlay.lastSelectedEventTrigger.z);


		//Keydown "space"
		if(Input.GetKeyDown(KeyCode.Space) 
		   && gamePlay.CurrentGameState == GamePlay.GameState.PlayMode 
		   && GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().ShowingTutorial() == false)
		{
		
			// Moves are queued, the player is not paused and moves remain, so space pauses. The
			// stop point is the path entry at index movesLeft: with movesLeft 3, a five-point path
			// gives path[3] and a two-point path gives path[1].
			if(!player.GetComponent<PlayerNavMesh>().PauseMovement
			   && player.GetComponent<PlayerNavMesh>().queuedmovements.Count > 0
			   && PlayerInfo.instance.movesLeft > 0)
			{	
				Debug.LogWarning("destinyPoint1: " + destinyPoint);
				
				if(PlayerInfo.instance.movesLeft < player.GetComponent<CharacterMoveNavMesh>().path.Count)
				{
					destinyPoint = player.GetComponent<CharacterMoveNavMesh>().path[PlayerInfo.instance.movesLeft];
				}else{
					
					destinyPoint = player.GetComponent<CharacterMoveNavMesh>().path[player.GetComponent<CharacterMoveNavMesh>().path.Count - 1];
				}
				Debug.LogWarning("destinyPoint: " + destinyPoint);
				player.GetComponent<PlayerNavMesh>().PausePlayer();
			}
			else if (player.GetComponent<PlayerNavMesh>().queuedmovements.Count > 0)
			{	
				Debug.LogWarning("destinyPoint1: " + destinyPoint);
				
				// Queued moves remain but the player is paused or out of moves, so space resumes
				// using the same stop-point rule.
				if(PlayerInfo.instance.movesLeft < player.GetComponent<CharacterMoveNavMesh>().path.Count)
				{
					destinyPoint = player.GetComponent<CharacterMoveNavMesh>().path[PlayerInfo.instance.movesLeft];
				}else{
					destinyPoint = player.GetComponent<CharacterMoveNavMesh>().path[player.GetComponent<CharacterMoveNavMesh>().path.Count - 1];
				}
				Debug.LogWarning("destinyPoint: " + destinyPoint.ToString());
				player.GetComponent<PlayerNavMesh>().ResumePlayerMovement();
			}
			else
			{
				// Nothing is queued, so a new route is built through the horseshoes.
				if(gamePlay.lastSelectedItem != null)
					gamePlay.IsplayerTowardsItem = true;
				
				GameObject ln = GameObject.Find("Lines");
				if(ln == null){
					return;
				}
				// get all the horseShoes
				HorseShoes[] _horseShoesFS = ln.GetComponentsInChildren<HorseShoes>();
				// return a sorted list, so that the first element is the first horseshoe to be clicked
				List<HorseShoes> horseShoes = new List<HorseShoes>(_horseShoesFS);
				// Sorting by the comparer fixes the order in which the horseshoes are visited.
				HorseShoesIDComparer myComparer = new HorseShoesIDComparer ();
				horseShoes.Sort (myComparer);
				// the list with items to move
				List<Vector3> listToMove = new List<Vector3> ();
				// add the first item, which is the player
				listToMove.Add (GameObject.FindGameObjectWithTag("PlayerHorse").transform.position);
				// Each visible horseshoe keeps its x and z, but takes y from the nearest graph
				// node's clamped position, so the route point sits on the walkable surface.
				for (int i = 0; i < horseShoes.Count; i++) 
				{
					// if the horseshoe is visible
					if(horseShoes[i].Visible)
					{
						if(Application.loadedLevelName == "Yucatan" || GamePlay.instance.CurrentCampaign == "Yucatan")
						{
							listToMove.Add(new Vector3(horseShoes[i].transform.position.x, 
							                           ((NNInfo)AstarPath.active.GetNearest(horseShoes[i].transform.position).node).clampedPosition.y,
							                           horseShoes[i].transform.position.z));
						}
						else
						{
							listToMove.Add(new Vector3(horseShoes[i].transform.position.x, 
							                           ((NNInfo)AstarPath.active.GetNearest(horseShoes[i].transform.position).node).clampedPosition.y,
							                           horseShoes[i].transform.position.z));
						}
					}
				}
				
				if(listToMove.Count > 0)
				{
					Debug.LogWarning("destinyPoint1: " + destinyPoint);
					
					// Index 0 is the player's own position, so with movesLeft 2 the stop point is
					// the second visible horseshoe.
					if(PlayerInfo.instance.movesLeft < listToMove.Count)
					{
						destinyPoint = listToMove[PlayerInfo.instance.movesLeft];
					}else{
						
						destinyPoint = listToMove[listToMove.Count - 1];
					}
					Debug.LogWarning("destinyPoint: " + destinyPoint);
				
							
					player.GetComponent<CharacterMoveNavMesh>().StartMoving(listToMove);
				}

			}
		
		}
		
		// When the ray hits nothing within 1000 units, the hover test and all click handling are
		// skipped for this frame.
		Ray ray = camera.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (!Physics.Raycast(ray, out hit, 1000)) 
			return;
		
		if(!lastPointIsTrigger)
			this.prevPoint = ItemsNHshoesGenerator.instance.LastPointInPath;
		else
			this.prevPoint = lastEventPos;
		
		// Lights the cursor when the hovered node lies within marginDetection of the previewed
		// end.
		bool overPoint = (prevPoint - ((NNInfo)AstarPath.active.GetNearest (hit.point).node).clampedPosition).magnitude <= this.marginDetection;

		if (overPoint)
			MouseManager.instance.OverMovePosition = true;
		else
			MouseManager.instance.OverMovePosition = false;

		if (MouseManager.instance.currentCursorImage == MouseManager.instance.horseCursorImage ||
		    MouseManager.instance.currentCursorImage == MouseManager.instance.horseCursorHighlightImage ||
		    MouseManager.instance.currentCursorImage == MouseManager.instance.horseCursorTravellingImage)
		{
			if (Input.GetMouseButtonDown (0) 
			    && gamePlay.CurrentGameState == GamePlay.GameState.PlayMode 
			    && GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().ShowingTutorial() == false)
			{
				//The player cannot be clicked where the tutorial boxes are
				if( !GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().UsedArea.Contains(screenPoint)
				   && !MainScreenHUD.instance.MousePartOverview)
				{

					// While walking toward an event or item, a click with the highlighted cursor
					// is ignored.
					if(player.GetComponent<CharacterMoveNavMesh>().IsMoving)
					{
						if(gamePlay.IsplayerTowardsEvent || gamePlay.IsplayerTowardsItem)
						{
							if(MouseManager.instance.currentCursorImage == MouseManager.instance.horseCursorHighlightImage)
							{
								return;
							}
						}
					}
					
					if(player.GetComponent<PlayerNavMesh>().PauseMovement)
						player.GetComponent<PlayerNavMesh>().PauseMovement = false;

					
					// The click test is done again. A hovered item gets five times the margin. A
					// hovered event compares the event position itself with prevPoint, which
					// matches when the preview already went to that event.
					if(gamePlay.IsItemHovered)
					{
						overPoint = (prevPoint - ((NNInfo)AstarPath.active.GetNearest (hit.point).node).clampedPosition).magnitude <= this.marginDetection * 5;
					}
					else
					{
						if(gamePlay.IsEventHovered)
						{
							overPoint = (prevPoint - lastEventPos).magnitude <= this.marginDetection;
						}else{
							overPoint = (prevPoint - ((NNInfo)AstarPath.active.GetNearest (hit.point).node).clampedPosition).magnitude <= this.marginDetection;
						}
					}
					
					// When a click stops a moving player, the click falls through to the preview
					// branch below, even if overPoint is true.
					bool Stopping = false;
			        
					if(player.GetComponent<CharacterMoveNavMesh>().IsMoving
					   && MouseManager.instance.currentCursorImage != MouseManager.instance.horseCursorHighlightImage)
					{
						// Clicking the event or item the player is already walking to returns
						// early, so the walk is not stopped.
						if(gamePlay.IsplayerTowardsEvent == true){
							if(gamePlay.lastSelectedEvent != null 
							   && gamePlay.hoveredEventGO != null){
								if(gamePlay.hoveredEventGO == gamePlay.lastSelectedEvent.gameObject){
									return;
								}
							}
						}
						if(gamePlay.IsplayerTowardsItem == true){
							if(gamePlay.lastSelectedItem != null 
							   && gamePlay.hoveredItemGO != null){
								if(gamePlay.hoveredItemGO == gamePlay.lastSelectedItem.gameObject){
									return;
								}
							}
						}
						
						player.GetComponent<CharacterMoveNavMesh>().StopPlayer();
						lastPointIsTrigger = false;
						Stopping = true;
					}
					
					// The old target loses its highlight and its flags before a new target is
					// chosen.
					if(gamePlay.IsplayerTowardsEvent == true){
						
						if(gamePlay.lastSelectedEvent != null){
							gamePlay.lastSelectedEvent.GetComponent<SelectingEvent>().highlightEventIcon = false;
						}
						
						gamePlay.IsplayerTowardsEvent = false;
						gamePlay.IsEventHovered = false;
						
					}else if(gamePlay.IsplayerTowardsItem == true){
						
						if(gamePlay.lastSelectedItem != null){
							gamePlay.lastSelectedItem.GetComponent<SelectingItem>().highlightItemIcon = false;

							if(gamePlay.lastSelectedItem.renderer != null)
								gamePlay.lastSelectedItem.renderer.material.color = Color.white;
							if(gamePlay.lastSelectedItem.GetComponent<HighlightableObject>() != null)
								gamePlay.lastSelectedItem.GetComponent<HighlightableObject>().ConstantOff();
							
						}
						
						gamePlay.lastSelectedItem = null;
						gamePlay.hoveredItemGO = null;
						gamePlay.IsplayerTowardsItem = false;
						gamePlay.IsItemHovered = false;
					}
					
					// A travel event is pending outside a free-move area. The flag makes
					// OnPathComplete pick a random step for it.
					if(gamePlay.EventManager.ActualTravelEvent != null
					   && !player.GetComponent<PlayerNavMesh>().IsInFreeMoveArea){
						Debug.Log("Tavel: Check if random travel event: " + gamePlay.EventManager.ActualTravelEvent["Name"].InnerText);
						gamePlay.SetTravelEventDuringMovement = true;
					}
					
					// Confirming click: the real path is requested, and it moves the player when
					// it arrives.
					if (overPoint && !Stopping)
					{
						if(PlayerInfo.instance.movesLeft > 0)
						{
							
							if(gamePlay.IsEventHovered)
							{
								//Set if is to Event
								gamePlay.IsplayerTowardsEvent = true;

								seeker.StartPath (transform.position, lastEventPos, OnPathComplete);
								
								// The stop point is cleared before the request; OnPathComplete
								// sets it once the path comes back long enough.
								destinyPoint = Vector2.zero;
								
								lastPointIsTrigger = false;
							}
							else
							{
								destinyPoint = hit.point;
								
								seeker.StartPath (transform.position, hit.point, OnPathComplete);
							}
							
							if(gamePlay.IsItemHovered){
								//Set if is to Item
								gamePlay.IsplayerTowardsItem = true;
							}
							
						}
						
					} else {
						
						// Preview click. For an event, lastPointIsTrigger makes the next frames
						// use the event position as prevPoint.
						if(gamePlay.IsEventHovered){
							
							destinyPoint = Vector2.zero;
							
							lastPointIsTrigger = true;
							prevPoint = lastEventPos;
							
							seeker.StartPath (transform.position, lastEventPos, OnPathToDisplay);
							
						}else{
							
							lastPointIsTrigger = false;
							destinyPoint = hit.point;
							
							seeker.StartPath (transform.position, hit.point, OnPathToDisplay);
						}
						
					}
					
					
				}
			}
		}
	}

	/// <summary>
	/// The first pass zeroes every follower, so the second pass starts from no assignments. The
	/// second pass gives each follower meat while consumed meat stays below the meat stock, then
	/// rations while consumed rations stay below the ration stock, and otherwise nothing.
	/// </summary>
	public static void ResetRationsAssigned()
	{
		foreach (Follower f in PlayerInfo.instance.GetFollowersNonDeadOrAbsent()) {
			//If the follower is in party
			f.RationsAssigned = 0;
			f.MeatAssigned = 0;
		}

		foreach (Follower f in PlayerInfo.instance.GetFollowersNonDeadOrAbsent()) {
			//If the follower is in party
			
			if (PlayerInfo.instance.GetMeatConsumed () < PlayerInfo.instance.materialMeat) {
				f.MeatAssigned = 1;
			} else if (PlayerInfo.instance.GetRationsConsumed () < PlayerInfo.instance.resourceRations) {
				f.RationsAssigned = 1;
			} else {
				f.RationsAssigned = 0;
				f.MeatAssigned = 0;
			}
		}
	}
	
	//Called when our path is completed
	public void OnPathComplete (Path p) {
		// Error paths are dropped, with nothing drawn or moved.
		if (!p.error) {
			path = p;
			
			if(path != null)
			{
				List<Vector3> aux_pointsInPath = new List<Vector3>();
								
				
				int i2_count = 0;
				foreach(Vector3 v in path.vectorPath)
				{
					// In Yucatan the graph height is kept and raised by 0.5. Elsewhere the terrain
					// height is sampled and raised by 1.
					if(Application.loadedLevelName == "Yucatan" || GamePlay.instance.CurrentCampaign == "Yucatan")
					{
						aux_pointsInPath.Add(new Vector3(v.x, v.y + 0.5f, v.z));
					}
					else
					{
						aux_pointsInPath.Add(new Vector3(v.x, Terrain.activeTerrain.SampleHeight(v) + 1, v.z));
					}
					
					// Index movesLeft is taken as the stop point; a path with fewer points
					// leaves destinyPoint as it was.
					if(i2_count == PlayerInfo.instance.movesLeft)
					{
						destinyPoint = v;
					}
					
					i2_count++;
				}
				
				// When the first two points are the same, the route is neither drawn nor started.
				if(aux_pointsInPath.Count > 1 && Vector3.Distance(aux_pointsInPath[0],aux_pointsInPath[1]) == 0)
					return;

				if(PlayerInfo.instance.movesLeft == 1)
					Debug.Log("pointsInPath: " + 
					          Vector3.Distance(aux_pointsInPath[0],player.transform.position));
				
				if(aux_pointsInPath.Count > 0){
					gridManager.DrawPathNavMeshPoints(new List<Vector3>(aux_pointsInPath));
				}
				
				// -1 means no travel event on this route. Random.Range with ints leaves out its
				// upper bound, so movesLeft 4 gives a step from 0 to 3.
				gamePlay.randomTravelEventAt = -1;
				if(gamePlay.SetTravelEventDuringMovement)
				{
					Debug.Log("Calculating SetTravelEventDuringMovement");
					
					if(aux_pointsInPath.Count > 0)
					{
						int randomTravelEvAt = UnityEngine.Random.Range(0, PlayerInfo.instance.movesLeft);
						
						gamePlay.randomTravelEventAt = randomTravelEvAt;
					}
					
					gamePlay.SetTravelEventDuringMovement = false;

				}

				// The player follows the raised points, not the raw vectorPath.
				player.GetComponent<CharacterMoveNavMesh>().StartMoving(aux_pointsInPath);
			}
		}
	}

	/// <summary>
	/// Builds and draws the raised points in the same way as OnPathComplete, but only keeps them in
	/// pointsInPath. It starts no movement and rolls no travel event.
	/// </summary>
	public void OnPathToDisplay (Path p) {
		
		if (!p.error) {
			path = p;
			
			if(path != null)
			{
				pointsInPath.Clear();
				
				List<Vector3> aux_pointsInPath = new List<Vector3>();
				
				int i2_count = 0;
				foreach(Vector3 v in path.vectorPath)
				{
					if(Application.loadedLevelName == "Yucatan" || GamePlay.instance.CurrentCampaign == "Yucatan")
					{
						aux_pointsInPath.Add(new Vector3(v.x, v.y + 0.5f, v.z));
					}
					else
					{
						aux_pointsInPath.Add(new Vector3(v.x, Terrain.activeTerrain.SampleHeight(v) + 1, v.z));
					}
					
					if(i2_count == PlayerInfo.instance.movesLeft)
					{
						destinyPoint = v;
					}
					
					i2_count++;
				}
				
				if(aux_pointsInPath.Count > 1 && Vector3.Distance(aux_pointsInPath[0],aux_pointsInPath[1]) == 0)
					return;
				
				pointsInPath = new List<Vector3>(aux_pointsInPath);
				if(pointsInPath.Count > 0){
					gridManager.DrawPathNavMeshPoints(new List<Vector3>(pointsInPath));
				}				
			}
		}
	}
	
	/// <summary>
	/// Only keeps the mouse path; this method does not draw it or move anything.
	/// </summary>
	public void OnPathHoveredPoint (Path p) {
		print("HERE ");
		if (!p.error) {
			pathMouse = p;
		}
	}
	
}
