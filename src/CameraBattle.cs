/*
 * Runs a battle camera that orbits a separate target transform: input and the follow states move
 * or turn the target, and each frame the camera is placed behind it and aimed at it. Update works
 * in a fixed order. It waits for the combat grid and reads its bounds, then applies character or
 * position following, zoom, keyboard panning, rotation and mouse edge panning. It then clamps the
 * target to the bounds and the camera to its distance range, snaps the target onto the terrain and
 * smoothly re-places the camera, unless a zoom or clamp has just placed it. State changes go
 * through SwitchCameraState, which first runs the one-time Init, so callers may use it before
 * Start. Edge panning also picks the cursor texture, and switches it to a blocked variant when the
 * camera did not move.
 */
using UnityEngine;

public class CameraBattle : MonoBehaviour {

	public Texture cursorNormal;
	public Texture cursorPanDown;
	public Texture cursorPanDownLeft;
	public Texture cursorPanDownRight;
	public Texture cursorPanLeft;
	public Texture cursorPanRight;
	public Texture cursorPanUp;
	public Texture cursorPanUpLeft;
	public Texture cursorPanUpRight;
	public Texture cursorPanDownBlocked;
	public Texture cursorPanDownLeftBlocked;
	public Texture cursorPanDownRightBlocked;
	public Texture cursorPanLeftBlocked;
	public Texture cursorPanRightBlocked;
	public Texture cursorPanUpBlocked;
	public Texture cursorPanUpLeftBlocked;
	public Texture cursorPanUpRightBlocked;

	//--------------------------------------------------
	// VARIABLES
	//--------------------------------------------------
	
	// Rotation and Zoom
	public float PanStrafeSpeed 				= 0.5f;
	/// <summary>
	/// Rotation speed for right-mouse rotation; it multiplies the clamped Mouse X axis, so the
	/// fastest turn is 4 * RotationSpeed degrees per real second.
	/// </summary>
	public int RotationSpeed;
	public float DistanceToTarget 				= 1f;
	public DepthTextureMode depthTextMode 		= DepthTextureMode.DepthNormals;
	/// <summary>
	/// Used two ways: as the camera's vertical offset above the target when computing wantedHeight,
	/// and as the horizontal distance behind the target when the camera is re-placed at the end of
	/// Update.
	/// </summary>
	private float _heightToTarget 				= 20f;  
	public float heightDamping 					= 2.0f;
	public float rotationDamping 				= 1.0f;
	public int scrollSpeed 						= 20;
	public float maxDistance 					= 50f;
	public float minDistance 					= 2f;  
	private Vector3 panningposition;
	public float _keyRotationSpeed 				= 50.0f;
	public float _keyMovementSpeed 				= 0.5f;
	private Vector3 rotationTarget; 
	/// <summary>
	/// Width in pixels of the left and right edge strips that trigger mouse panning;
	/// panningRectHeight sets the top and bottom strips.
	/// </summary>
	public int panningRectWidth 				= 40;
	public int panningRectHeight 				= 40;
	/// <summary>
	/// Fetched lazily in Update; the frame that first finds it returns early, so nothing else runs
	/// until a later frame.
	/// </summary>
	CombatGridManager GM;
	public bool editorMode; 

	/// <summary>
	/// FollowCharacter eases the target toward a transform and, once close, hands over to
	/// FollowingCharacter, which snaps to it every frame. FollowPosition eases toward a point and
	/// ends in FreeMove.
	/// </summary>
	public enum CameraState
	{
		FollowingCharacter,
		FollowCharacter,
		FollowPosition,
		FreeMove
	}
	
	/// <summary>
	/// Any pan or rotation input sets this back to FreeMove, which cancels a follow in progress.
	/// </summary>
	private CameraState _actualCameraState 		= CameraState.FreeMove;
	
	public Transform target;
	/// <summary>
	/// The pivot for rotation input: set to the target's position at the end of each Update, before
	/// the terrain snap, and used by the next frame's RotateAround calls.
	/// </summary>
	Vector3 point;
	Vector3 newCAMPos;
	/// <summary>
	/// True after a zoom or a distance clamp has placed the camera directly; while set, the end of
	/// Update skips re-placing the camera behind the target, so the placement holds.
	/// </summary>
	bool scrollActive;
	/// <summary>
	/// Set when keyboard panning moved the target this frame; it blocks mouse edge panning for the
	/// same frame.
	/// </summary>
	bool isOnTheMove;
	
	/// <summary>
	/// Filled from the grid's first and last hex coordinates (x, z) once the grid exists; Update
	/// clamps target x between the two x values, and target z at most firstBoundariesPoint.y and at
	/// least lastBoundariesPoint.y.
	/// </summary>
	public Vector2 firstBoundariesPoint;
	public Vector2 lastBoundariesPoint;
	/// <summary>
	/// Makes the boundary read from the grid happen only once.
	/// </summary>
	bool isSetBoundaries;
	
	/// <summary>
	/// Per-frame step used while easing toward a follow target; it is raised toward 1.1 while
	/// following and reset to initialSpeed when a follow starts or ends.
	/// </summary>
	public float speedFollowing					= 0.5f;
	/// <summary>
	/// Lerp factor per real second for raising speedFollowing toward 1.1, so larger values
	/// accelerate faster.
	/// </summary>
	public float cameraDecceleration 			= 0.1f;
	
	/// <summary>
	/// Height kept between the terrain surface and the target each time the target is snapped onto
	/// the terrain.
	/// </summary>
	public float marginWithTerrain 				= 0.5f;
	
	private Quaternion defaultRotation;

	/// <summary>
	/// The inspector value of speedFollowing, captured in Awake before anything changes it; used to
	/// reset the follow speed and as the fixed step when far from the follow goal.
	/// </summary>
	private float initialSpeed;

	/// <summary>
	/// Reading and writing this does not change the camera state; only SwitchCameraState(state,
	/// Transform) also sets the state.
	/// </summary>
	public Transform TargetToFollow
	{
		get
		{
			return targetToFollow;
		}
		
		set
		{
			targetToFollow = value;
		}
	}
	
	public Transform PositionToFollow
	{
		get
		{
			return targetToFollow;
		}
		
		set
		{
			targetToFollow = value;
		}
	}

	public Texture testTexture;
	private Vector3 lastmousePosBeforeRot;
	private bool mousePositionSaved = false;

	private bool isRotating = false;

	/// <summary>
	/// Turns on the OnGUI overlay that draws testTexture over the four edge-panning strips.
	/// </summary>
	public bool seeMarginsPanning = false;

	/// <summary>
	/// Mouse position captured in Init; on the Linux player, edge panning stays disabled until the
	/// mouse has moved away from this point.
	/// </summary>
	private Vector3 linuxPanningInitPos = Vector3.zero;

	/// <summary>
	/// Captures the inspector follow speed before Start or any SwitchCameraState call can overwrite
	/// speedFollowing.
	/// </summary>
	void Awake()
	{
		initialSpeed = speedFollowing;
		positionToFollow = Vector3.zero;
	}
	
	void Start()
	{
		CheckForInit();
	}

	/// <summary>
	/// Makes Init run exactly once, whether the first caller is Start or an outside
	/// SwitchCameraState call made before Start.
	/// </summary>
	private void CheckForInit()
	{
		if (hasInited)
		{
			return;
		}
		
		hasInited = true;
		Init();
	}
	
	bool hasInited;
	/// <summary>
	/// Gates every edge-panning check on the Linux player; it is set in Update and never cleared
	/// after Init.
	/// </summary>
	bool linuxPanningUnlocked;

	/// <summary>
	/// Needs target assigned, since it reads its position and snaps it onto the active terrain. It
	/// records the camera's starting pose as the last good position for the later collision checks.
	/// </summary>
	void Init()
	{
        linuxPanningUnlocked = false;
		linuxPanningInitPos = Input.mousePosition;
		
		newCAMPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		
		panningposition = transform.position;
		// The legacy camera property reaches the Camera on this GameObject; the depth texture mode
		// is taken from the inspector field.
		camera.depthTextureMode = depthTextMode;
		defaultRotation = transform.rotation;
		
		// The pivot is taken before the terrain snap below, so it keeps the target's authored
		// height.
		point = target.transform.position;
		
		target.transform.position = new Vector3(target.transform.position.x, Terrain.activeTerrain.SampleHeight(target.transform.position) + marginWithTerrain, target.transform.position.z);
		transform.LookAt(point);
		
		// Starts as the camera's world height, not its height above the target; the distance bound
		// and zoom in Update later replace it with a relative value.
		_heightToTarget = transform.position.y;
		
		
		// Boundaries
		firstBoundariesPoint = Vector2.zero;
		// Both bounds start at zero and are overwritten once the grid reports its hex coordinates.
		lastBoundariesPoint = Vector2.zero;

        // Seeds the last good camera and target positions that collision checks fall back to.
        prevPos = transform.position;
        prevTargetPosition = target.transform.position;
	}
	 
	//--------------------------------------------------
	// UTIL FUNCTIONS
	//--------------------------------------------------
	
	public void SwitchCameraState(CameraState state)
	{
		// This overload changes only the state and leaves the follow target and follow position as
		// they were.
		CheckForInit();
		_actualCameraState = state;
		Debug.Log("Switching camera state to " + state);
	}
	
	private Transform targetToFollow;
	
	/// <summary>
	/// When the options menu disables following enemies and the transform carries a
	/// soStrategyCharacter marked isNPC, the request becomes FreeMove and the stored follow target
	/// is left unchanged; otherwise the state and target are stored and the follow speed starts
	/// over.
	/// </summary>
	public void SwitchCameraState(CameraState state, Transform targetToFollow)
	{
		CheckForInit();
		
		Debug.Log ("OptionsMenu.instance.cameraFollowsEnemy: " + OptionsMenu.Instance.cameraFollowsEnemy);

		// The short-circuit means the component lookups run only when following enemies is
		// switched off.
		if(OptionsMenu.Instance.cameraFollowsEnemy == false &&
		   targetToFollow.GetComponent<soStrategyCharacter>() != null &&
		   targetToFollow.GetComponent<soStrategyCharacter>().isNPC == true
		   )
		{
			// The camera won't follow NPCs (Enemy characters)
			_actualCameraState = CameraState.FreeMove;
			Debug.Log("Switching camera state to " + _actualCameraState);
		}
		else
		{
			// The camera will follow NPCs (Enemy characters)
			_actualCameraState = state;
			Debug.Log("Following target: " + targetToFollow);
			
			// Each new follow restarts the ease-in from the inspector speed instead of the speed
			// left over from the last follow.
			speedFollowing = initialSpeed;
			
			Debug.Log("Switching camera state to " + state);
			this.targetToFollow = targetToFollow;
		}
	}
	
	private Vector3 positionToFollow;

	/// <summary>
	/// Stores the goal point and resets the follow speed; with FollowPosition, Update eases the
	/// target there and then returns to FreeMove.
	/// </summary>
	public void SwitchCameraState(CameraState state, Vector3 positionToFollow)
	{
		CheckForInit();
		_actualCameraState = state;
		Debug.Log("Following position: " + positionToFollow);
		
		speedFollowing = initialSpeed;

		Debug.Log("Switching camera state to " + state);
		this.positionToFollow = positionToFollow;
	}
	
	/// <summary>
	/// Moves the target at once without changing state; the camera catches up through the usual
	/// smoothing in Update.
	/// </summary>
	public void SwitchCameraStateFirstToFollow(Vector3 positionToFollow)
	{
		target.position = positionToFollow;
	}

    /// <summary>
    /// Last camera position that passed the collision checks; zoom and the FreeMove placement move
    /// back to it when a linecast hits closer than minDistance.
    /// </summary>
    private Vector3 prevPos;
    private Vector3 prevTargetPosition;

	/// <summary>
	/// False until the first zoom input; until then Update pulls the camera back to within
	/// maxDistance of the target's ground point each frame.
	/// </summary>
	private bool fixedinitialHeight;
	
    /// <summary>
    /// Stage order matters: later stages override earlier ones, so the boundary and distance clamps
    /// always see that frame's pan, follow and rotation moves before the camera is finally placed
    /// and aimed.
    /// </summary>
    void Update()
	{

		// On the Linux player edge panning waits until the mouse has moved more than 0.5 pixels
		// from its Init position to an x above 0.8.
		if(Application.platform == RuntimePlatform.LinuxPlayer
			&& linuxPanningUnlocked == false)
		{
            if(Vector3.Distance(linuxPanningInitPos, Input.mousePosition) > 0.5f)
			{
				if(Input.mousePosition.x > (0.8f))
				{
					Debug.LogError (	"Compared " + 
					    linuxPanningInitPos.ToString() + 
					    " to current: " + 
					    Input.mousePosition + 
					    " on " + 
					    Application.platform.ToString() );

					linuxPanningUnlocked = true;
				}
			}
		} 

		// The first frame that finds the grid manager returns here, so grid-dependent work starts
		// one frame later.
		if (GM == null){

			GM = CombatGridManager.instance;
			
			return;
		}

		// Nothing moves the camera until the grid exists, because the boundaries come from it.
		if (GM.GridCreated == false){
			Debug.Log ("Waiting for grid to be generated");
			return;
		}

		// Read once; later grid changes do not update the bounds.
		if(isSetBoundaries == false)
		{
			firstBoundariesPoint = new Vector2(GM.firstHexCoord.x, GM.firstHexCoord.z);
			lastBoundariesPoint = new Vector2(GM.lastHexCoord.x, GM.lastHexCoord.z);
			
			Debug.Log ("firstBoundariesPoint.x: " + firstBoundariesPoint.x + " firstBoundariesPoint.y: " + firstBoundariesPoint.y);
			Debug.Log ("lastBoundariesPoint.x: " + lastBoundariesPoint.x + " lastBoundariesPoint.y: " + lastBoundariesPoint.y);
			
			isSetBoundaries = true;
		}

		// Kept to detect a frame where edge panning was requested but the camera did not move,
		// which switches the cursor to its blocked form.
		Vector3 prevCameraPosition = transform.position;

		if(fixedinitialHeight == false)
		{
			// Measured against the terrain height under the target rather than the target's own
			// height.
			Vector3 targetSqrDistanceVector = (prevPos - (new Vector3(target.transform.position.x, Terrain.activeTerrain.SampleHeight(target.transform.position), target.transform.position.z)));
			float targetSqrDistance = targetSqrDistanceVector.sqrMagnitude;
			
			//Comprobacion si la distancia esta fuera de limites/Distance bounding
			if(targetSqrDistance > (maxDistance * maxDistance))
			{
				//avoid raycasting for now
				targetSqrDistanceVector.Normalize();
				// Example: with maxDistance 50 and a camera 80 units from that ground point, the
				// camera is put 50 units out along the same direction and _heightToTarget becomes
				// its vertical gap to the ground.
				targetSqrDistanceVector *= maxDistance;
				
				Vector3 newMaxTruePos = new Vector3(target.transform.position.x, Terrain.activeTerrain.SampleHeight(target.transform.position), target.transform.position.z) + targetSqrDistanceVector;
				
				transform.position = newMaxTruePos;       
				prevPos = transform.position;
				_heightToTarget = System.Math.Abs(transform.position.y - Terrain.activeTerrain.SampleHeight(target.transform.position));    
			}
		}

		// The +90 makes the camera sit on the target's negative local X side looking along its
		// local X when the target only yaws; this is why forward/back panning translates along
		// Vector3.right and strafing along Vector3.forward.
		float wantedRotationAngle = target.eulerAngles.y + 90;
		float wantedHeight = target.position.y + _heightToTarget;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Both limits are compared with squared distances: 500 is about 22.4 units and 2 about 1.4
		// units.
		float maxDistanceToFollow = 500f;
		float minDistanceToFollow = 2f;

		// FollowCharacter eases the target toward targetToFollow. Beyond the outer limit it steps
		// initialSpeed per frame; inside it accelerates toward 1.1 per frame; within the inner
		// limit, or at exactly 500, it hands over to FollowingCharacter.
		if(_actualCameraState == CameraState.FollowCharacter)
		{
			Vector3 targetSqrDistanceVector = (targetToFollow.position - target.position);
			
			float targetSqrDistance = targetSqrDistanceVector.sqrMagnitude;
			
			if(targetSqrDistance > maxDistanceToFollow)
			{
				targetSqrDistanceVector.Normalize();
				Debug.Log ("dist: " + targetSqrDistance);
				// The step is per frame and not scaled by time, so the approach speed depends on
				// frame rate.
				target.position = target.position + (targetSqrDistanceVector * initialSpeed);
			}
			else if (targetSqrDistance < maxDistanceToFollow && targetSqrDistance > minDistanceToFollow)
			{
				// Dividing deltaTime by timeScale gives roughly unscaled time, e.g. deltaTime
				// 0.008 at timeScale 0.5 gives 0.016, so the camera keeps real-time speed during
				// slowed-down play.
				speedFollowing = UnityEngine.Mathf.Lerp (speedFollowing, 1.1f, cameraDecceleration * (Time.deltaTime / Time.timeScale));
				targetSqrDistanceVector.Normalize();
				target.position = target.position + (targetSqrDistanceVector * speedFollowing);
			}
			else
			{
				// Stop slow decceleration!
				speedFollowing = initialSpeed;
				// From here on FollowingCharacter copies the followed transform's position every
				// frame.
				SwitchCameraState(CameraState.FollowingCharacter);
			}

		}
		else if(_actualCameraState == CameraState.FollowingCharacter)
		{
			// Snaps the target to the followed transform every frame with no easing, until pan or
			// rotation input returns the state to FreeMove.
			target.position = targetToFollow.position;
		}
		else if (_actualCameraState == CameraState.FollowPosition)
		{
			// Same easing as FollowCharacter but toward a fixed point, and on arrival it falls
			// back to FreeMove instead of continuing to track.
			Vector3 targetSqrDistanceVector = (positionToFollow - target.position);
			
			float targetSqrDistance = targetSqrDistanceVector.sqrMagnitude;
			
			if(targetSqrDistance > maxDistanceToFollow)
			{
				targetSqrDistanceVector.Normalize();
				Debug.Log ("dist: " + targetSqrDistance + " " + targetSqrDistanceVector);
				target.position = target.position + (targetSqrDistanceVector * initialSpeed);
			}
			else if(targetSqrDistance < maxDistanceToFollow && targetSqrDistance > minDistanceToFollow)
			{
				speedFollowing = UnityEngine.Mathf.Lerp (speedFollowing, 1.1f, cameraDecceleration * (Time.deltaTime / Time.timeScale));
				targetSqrDistanceVector.Normalize();
				target.position = target.position + (targetSqrDistanceVector * speedFollowing);
			}
			else
			{
				speedFollowing = initialSpeed;				
				SwitchCameraState(CameraState.FreeMove);
			}
			
		}

		// Zoom functionality:
		int scrollValue = 0;
		
		// "Zoom In" takes priority when both zoom keys are held.
		if(cInput.GetKey("Zoom In"))
		{
			scrollValue = 1;
		}
		else if(cInput.GetKey("Zoom Out"))
		{
			scrollValue = -1;
		}
		
		// Zoom out moves the camera straight away from the target by scrollSpeed * 10 units per
		// real second; with the default 20 that is 200 per second, about 3.3 units per frame at 60
		// fps.
		if (scrollValue < 0){
			
			// Once any zoom happens the initial maxDistance pull-back above stops for the rest of
			// the component's life.
			fixedinitialHeight = true;

			Vector3 normalVector = Vector3.Normalize(target.transform.position - transform.position) * scrollSpeed * 10f * (Time.deltaTime / Time.timeScale);
			Debug.Log ("normalVector: " + normalVector);
			
			Debug.Log ("transform.position ANTES: " + transform.position);			
			newCAMPos = new Vector3(transform.position.x - normalVector.x, transform.position.y - normalVector.y, transform.position.z - normalVector.z);
			Debug.Log ("transform.position DESPUES: " + newCAMPos);
			
			// Raycasting
			RaycastHit hitInfo;
			// The linecast checks only the layers in mask 256.
			int layerMask = 256;
			float distanceToTargetFromActualPos = (newCAMPos - target.position).magnitude;
			
			Debug.Log("distance: " + (newCAMPos - target.position).magnitude);
			
			// A zoom out that would end beyond maxDistance returns from Update, which also skips
			// panning, clamping, placement and LookAt for this frame.
			if(distanceToTargetFromActualPos < maxDistance)
			{
				// The result is read whether or not anything was hit; a zero distance falls
				// through to the else branch and the camera moves to the new position.
				if (Physics.Linecast(transform.position, newCAMPos, out hitInfo, layerMask))
				{
					Debug.Log ("hitInfo: " + hitInfo);
				}
				
				// A hit farther than minDistance marks the current position as the last good one
				// to fall back to.
				if(hitInfo.distance > minDistance)
				{
					prevPos = transform.position;
				}
				
				// A hit closer than minDistance keeps the camera at the last good position instead
				// of moving it.
				if(hitInfo.distance > 0 && hitInfo.distance < minDistance)
				{
					transform.position = prevPos;
				}
				else
				{
					transform.position = newCAMPos;
				}
			}
			else
			{
				return;
			}
			
			// The zoom redefines the height offset from the new placement, so later frames keep
			// the zoomed distance.
			_heightToTarget = System.Math.Abs(transform.position.y - target.position.y);
			
			wantedHeight = target.position.y + _heightToTarget;
			
			// Keeps the end of Update from pulling the camera back behind the target this frame.
			scrollActive = true;
		} else if (scrollValue > 0){
            
			fixedinitialHeight = true;
			
			Vector3 normalVector = Vector3.Normalize(target.transform.position - transform.position) * scrollSpeed * 10f * (Time.deltaTime / Time.timeScale);
			
			newCAMPos = new Vector3(transform.position.x + normalVector.x, transform.position.y + normalVector.y, transform.position.z + normalVector.z);
			
			// Raycasting
			RaycastHit hitInfo;
			int layerMask = 256;
			
			// Para no atravesar paredes y ese rollo
			float distanceToTargetFromActualPos = (newCAMPos - target.position).sqrMagnitude;
			
			// Zoom in stops, and the rest of Update is skipped for the frame, when the new
			// position would be within minDistance of the target.
			if(distanceToTargetFromActualPos > minDistance * minDistance)
			{			
				if (Physics.Linecast(transform.position, newCAMPos, out hitInfo, layerMask))
				{
					Debug.Log ("hitInfo: " + hitInfo.distance);
				}
				
				if(hitInfo.distance > minDistance)
				{
					prevPos = transform.position;
				}
				
				if(hitInfo.distance > 0 && hitInfo.distance < minDistance)
				{
					transform.position = prevPos;
				}
				else
				{
					transform.position = newCAMPos;
				}
			}
			else
			{
				return;
			}
			
			_heightToTarget = System.Math.Abs(transform.position.y - target.position.y);
			
			wantedHeight = target.position.y + _heightToTarget;
			
			scrollActive = true;
		}
		
		// Reset each frame; only the keyboard pan and the edge-panning block below set it.
		isOnTheMove = false;
		
		// Keyboard pans are ignored while the mouse is over the End Turn button, so clicking it
		// does not also move the camera.
		if(cInput.GetKey ("Pan Back") || cInput.GetKey("Pan Forward"))
		{
			// Comprobacion por encima del botón de End Turn (evita que la cámara se mueva queriendo clickarlo)
			Texture endTurnTexture = BattleHUD.Instance.dockEndTurn;
			// The rect is the End Turn texture's size at the bottom-right corner in GUI
			// coordinates (top-left origin), so the mouse y is flipped before testing.
			Rect endTurnRect = new Rect(Screen.width - endTurnTexture.width, 
			                            Screen.height - endTurnTexture.height, 
			                            endTurnTexture.width, 
			                            endTurnTexture.height);

			if(endTurnRect.Contains(new Vector2(Input.mousePosition.x, (Screen.height) - Input.mousePosition.y)) == false)
			{
				// Only the sign of this value matters: the move direction is normalized below, so
				// each frame moves a fixed _keyMovementSpeed regardless of the axis size or frame
				// time.
				float distanceMoveables = -1 * PanStrafeSpeed * Input.GetAxis("Vertical") * (Time.deltaTime / Time.timeScale);
				Vector3 prePos = target.transform.position;
				// Translating and then restoring the target derives a world-space direction from
				// its local axis without keeping the move; the real move goes through the
				// CharacterController below.
				target.transform.Translate(Vector3.right * distanceMoveables );
				// The direction is old minus new, the reverse of the trial translation; with a
				// zero axis it normalizes to a zero vector and nothing moves.
				Vector3 normalVector = prePos - target.transform.position;
				normalVector.Normalize();
				target.transform.position = prePos;
				
				//Disable collisions of CharacterController
				Physics.IgnoreLayerCollision(0,0,true);
				// Collisions between layers 0 and 0 and between 0 and 2 are ignored only for the
				// Move call and then restored.
				Physics.IgnoreLayerCollision(0,2,true);
				// The tagged object is looked up on every call; its CharacterController moves
				// along terrain and obstacles, and the target is then snapped to the terrain
				// height plus the margin.
				GameObject.FindGameObjectWithTag("CameraTarget").GetComponent<CharacterController>().Move(_keyMovementSpeed * normalVector);
				//Enable collisions of CharacterController
				Physics.IgnoreLayerCollision(0,0,false);
				Physics.IgnoreLayerCollision(0,2,false);
				
				target.transform.position = new Vector3(target.transform.position.x, Terrain.activeTerrain.SampleHeight(target.transform.position) + marginWithTerrain, target.transform.position.z);
				
				// Snapping currentHeight to wantedHeight stops the height lerp from sweeping
				// between the zoomed height and the orbital height when placement resumes.
				if(scrollActive){
					currentHeight = wantedHeight;
				}
				
				scrollActive = false;
				
				isOnTheMove = true;
				
				// Any manual pan cancels a follow in progress.
				SwitchCameraState(CameraState.FreeMove);
			}
		}
		
		if(cInput.GetKey ("Pan Left") || cInput.GetKey("Pan Right"))
		{
			// Comprobacion por encima del botón de End Turn (evita que la cámara se mueva queriendo clickarlo)
			Texture endTurnTexture = BattleHUD.Instance.dockEndTurn;
			Rect endTurnRect = new Rect(Screen.width - endTurnTexture.width, 
			                            Screen.height - endTurnTexture.height, 
			                            endTurnTexture.width, 
			                            endTurnTexture.height);
			
			if(endTurnRect.Contains(new Vector2(Input.mousePosition.x, (Screen.height) - Input.mousePosition.y)) == false)
			{
				// Strafing mirrors the forward/back pan on the target's local Z, with the Move
				// direction negated once more.
				float distanceMoveables = PanStrafeSpeed * -1 * Input.GetAxis("Horizontal") * (Time.deltaTime / Time.timeScale);
				Vector3 prePos = target.transform.position;
				target.transform.Translate(Vector3.forward * distanceMoveables );
				Vector3 normalVector = prePos - target.transform.position;
				normalVector.Normalize();
				target.transform.position = prePos;
				
				//Disable collisions of CharacterController
				Physics.IgnoreLayerCollision(0,0,true);
				Physics.IgnoreLayerCollision(0,2,true);
				GameObject.FindGameObjectWithTag("CameraTarget").GetComponent<CharacterController>().Move(_keyMovementSpeed * normalVector * -1);
				//Enable collisions of CharacterController
				Physics.IgnoreLayerCollision(0,0,false);
				Physics.IgnoreLayerCollision(0,2,false);
				
				target.transform.position = new Vector3(target.transform.position.x, Terrain.activeTerrain.SampleHeight(target.transform.position) + marginWithTerrain, target.transform.position.z);
				
				if(scrollActive){
					currentHeight = wantedHeight;
				}
				
				scrollActive = false;
				
				isOnTheMove = true;
				
				SwitchCameraState(CameraState.FreeMove);
			}
		}

		// Releasing the right button always ends rotation mode and unlocks the cursor, even
		// outside the Play option.
		if(Input.GetMouseButtonUp(1))
		{
			isRotating = false;
			
			MouseManager.SetLockCursor(false);
		}
		
		// Right-drag rotation needs the combat event parser to be in Play mode; holding the button
		// locks the cursor.
		if(Input.GetMouseButton(1) && GM.eventInfoParserCombat.options == EventInfoParserCombat.Options.Play)
		{
			
			MouseManager.SetLockCursor(true);
			
			isRotating = true;
			
			// Mouse X is clamped to [-4, 4] so a fast flick cannot spin the camera by more than 4
			// * RotationSpeed degrees per real second.
			float directionRight = -4f;
			float directionLeft = 4f;
			
			float distanceInput = Input.GetAxis("Mouse X");
			if (distanceInput < directionRight){
				distanceInput = directionRight;
			};
			if (distanceInput > directionLeft){
				distanceInput = directionLeft;
			};
			
			// Rotating about a vertical axis through the last pivot turns the target's yaw; since
			// the camera angle follows that yaw plus 90, the camera swings around it.
			target.transform.RotateAround
				(point, new Vector3(0,1,0), distanceInput * (Time.deltaTime / Time.timeScale) * RotationSpeed);

			if(scrollActive){
				currentHeight = wantedHeight;
			}
			
			scrollActive = false;
			
			SwitchCameraState(CameraState.FreeMove);
		}
		else if(cInput.GetKey ("Rotate Right")){
			float vertical = 1;
			target.transform.RotateAround
				(point, new Vector3(0,1,0), vertical * (Time.deltaTime / Time.timeScale) * _keyRotationSpeed);
			
			if(scrollActive){
				currentHeight = wantedHeight;
			}
			
			scrollActive = false;
			
			SwitchCameraState(CameraState.FreeMove);
		}else if(cInput.GetKey ("Rotate Left")){
			float vertical = -1;
			target.transform.RotateAround
				(point, new Vector3(0,1,0), vertical * (Time.deltaTime / Time.timeScale) * _keyRotationSpeed);
			
			if(scrollActive){
				currentHeight = wantedHeight;
			}
			
			scrollActive = false;
			
			SwitchCameraState(CameraState.FreeMove);
		}

        // Cleared each frame; they also drive the cursor choice and the blocked-cursor check at
        // the end of Update.
        bool leftPan = false;
        bool rightPan = false;
        bool upPan = false;
        bool downPan = false;

        // Edge panning runs only when the option is on and neither keyboard panning nor right-drag
        // rotation happened this frame.
        if(OptionsMenu.Instance.mousePans == true
            && isOnTheMove == false
            && isRotating == false
		   )
        {
				// While a tutorial arrow is hovered the normal cursor is shown and no edge panning
				// happens.
				if (GameObject.Find("SceneTransitionManager") != null &&
				    GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().MouseHoversOverArrow()) 
				{
					CombatGUIManager.Instance.defaultCursor = cursorNormal;
					CombatGUIManager.Instance.CursorAlignment = CursorAlignment.UpperLeft;
				}
				else
				{

					// The edge tests use Input.mousePosition, whose origin is the bottom-left, so
					// upPan is true at the bottom strip and downPan at the top; the cursor choices
					// below follow that.
					if(IsMouseLeftPanning())
					{
						leftPan = true;
					}
					if(IsMouseRightPanning())
					{
						rightPan = true;
					}
					if(IsMouseUpPanning())
					{
						upPan = true;
					}
					if(IsMouseDownPanning())
					{
						downPan = true;
					}
					
					// Corners are tested before single edges so a diagonal gets its diagonal
					// cursor.
					if(rightPan && upPan)
					{
						CombatGUIManager.Instance.defaultCursor = cursorPanDownRight;
						CombatGUIManager.Instance.CursorAlignment = CursorAlignment.LowerRight;
					}
					else if(leftPan && upPan)
					{
						CombatGUIManager.Instance.defaultCursor = cursorPanDownLeft;
						CombatGUIManager.Instance.CursorAlignment = CursorAlignment.LowerLeft;
					}
					else if(leftPan && downPan)
					{
						CombatGUIManager.Instance.defaultCursor = cursorPanUpLeft;
						CombatGUIManager.Instance.CursorAlignment = CursorAlignment.UpperLeft;
					}
					else if(rightPan && downPan)
					{
						CombatGUIManager.Instance.defaultCursor = cursorPanUpRight;
						CombatGUIManager.Instance.CursorAlignment = CursorAlignment.UpperRight;
					}
					else if(rightPan)
					{
						CombatGUIManager.Instance.defaultCursor = cursorPanRight;
						CombatGUIManager.Instance.CursorAlignment = CursorAlignment.MiddleRight;
					}
					else if(leftPan)
					{
						CombatGUIManager.Instance.defaultCursor = cursorPanLeft;
						CombatGUIManager.Instance.CursorAlignment = CursorAlignment.MiddleLeft;
					}
					else if(upPan)
					{
						CombatGUIManager.Instance.defaultCursor = cursorPanDown;
						CombatGUIManager.Instance.CursorAlignment = CursorAlignment.LowerMiddle;
					}
					else if(downPan)
					{
						CombatGUIManager.Instance.defaultCursor = cursorPanUp;
						CombatGUIManager.Instance.CursorAlignment = CursorAlignment.UpperMiddle;
					}
					else
					{
						CombatGUIManager.Instance.defaultCursor = cursorNormal;
						CombatGUIManager.Instance.CursorAlignment = CursorAlignment.UpperLeft;
					}

					// Each active edge moves the target by PanStrafeSpeed per frame along a
					// direction derived the same way as keyboard panning; two edges at once
					// produce two separate moves.
					float distanceMoveables = 0;
					Vector3 normalVector = Vector3.zero;

					if(leftPan)
					{
							// Left edge: a trial move along local -Z gives a direction of +Z,
							// which for this camera layout points to the left of the view.
							distanceMoveables = PanStrafeSpeed * -1 * (Time.deltaTime / Time.timeScale);
							Vector3 prePos2 = target.transform.position;
							target.transform.Translate(Vector3.forward * distanceMoveables );
							normalVector = prePos2 - target.transform.position;
							normalVector.Normalize();
							target.transform.position = prePos2;

							//Disable collisions of CharacterController
							Physics.IgnoreLayerCollision(0,0,true);
							// Only the layer 0 self-collision is ignored here, unlike keyboard
							// panning, which also ignores layer 0 against layer 2.
							GameObject.FindGameObjectWithTag("CameraTarget").GetComponent<CharacterController>().Move(PanStrafeSpeed * normalVector);
							//Enable collisions of CharacterController
							Physics.IgnoreLayerCollision(0,0,false);

							target.transform.position = new Vector3(target.transform.position.x, Terrain.activeTerrain.SampleHeight(target.transform.position) + marginWithTerrain, target.transform.position.z);
							SwitchCameraState(CameraState.FreeMove);
					}

					if(rightPan)
					{
							distanceMoveables = PanStrafeSpeed * 1 * (Time.deltaTime / Time.timeScale);
							Vector3 prePos3 = target.transform.position;
							target.transform.Translate(Vector3.forward * distanceMoveables );
							normalVector = prePos3 - target.transform.position;
							normalVector.Normalize();
							target.transform.position = prePos3;

							//Disable collisions of CharacterController
							Physics.IgnoreLayerCollision(0,0,true);
							GameObject.FindGameObjectWithTag("CameraTarget").GetComponent<CharacterController>().Move(PanStrafeSpeed * normalVector);
							//Enable collisions of CharacterController
							Physics.IgnoreLayerCollision(0,0,false);

							target.transform.position = new Vector3(target.transform.position.x, Terrain.activeTerrain.SampleHeight(target.transform.position) + marginWithTerrain, target.transform.position.z);
							SwitchCameraState(CameraState.FreeMove);
					}

					if(upPan)
					{
							// Bottom strip: the trial move along local +X gives a direction of -X,
							// which moves the target back toward the camera.
							distanceMoveables = PanStrafeSpeed * (Time.deltaTime / Time.timeScale);
							Vector3 prePos4 = target.transform.position;
							target.transform.Translate(Vector3.right * distanceMoveables );
							normalVector = prePos4 - target.transform.position;
							normalVector.Normalize();
							target.transform.position = prePos4;

							//Disable collisions of CharacterController
							Physics.IgnoreLayerCollision(0,0,true);
							// Every edge move snaps the target onto the terrain and cancels any
							// follow.
							GameObject.FindGameObjectWithTag("CameraTarget").GetComponent<CharacterController>().Move(PanStrafeSpeed * normalVector);
							//Enable collisions of CharacterController
							Physics.IgnoreLayerCollision(0,0,false);
							target.transform.position = new Vector3(target.transform.position.x, Terrain.activeTerrain.SampleHeight(target.transform.position) + marginWithTerrain, target.transform.position.z);

							SwitchCameraState(CameraState.FreeMove);
					}

					if(downPan)
					{
							distanceMoveables = -1 * PanStrafeSpeed * (Time.deltaTime / Time.timeScale);
							Vector3 prePos6 = target.transform.position;
							target.transform.Translate(Vector3.right * distanceMoveables );
							normalVector = prePos6 - target.transform.position;
							normalVector.Normalize();
							target.transform.position = prePos6;

							//Disable collisions of CharacterController
							Physics.IgnoreLayerCollision(0,0,true);
							GameObject.FindGameObjectWithTag("CameraTarget").GetComponent<CharacterController>().Move(PanStrafeSpeed * normalVector);
							//Enable collisions of CharacterController
							Physics.IgnoreLayerCollision(0,0,false);
							target.transform.position = new Vector3(target.transform.position.x, Terrain.activeTerrain.SampleHeight(target.transform.position) + marginWithTerrain, target.transform.position.z);

							SwitchCameraState(CameraState.FreeMove);
					}

					// Set every frame this block runs, even with no edge hit, so a zoom's
					// scrollActive is cleared in the same frame and orbital placement resumes
					// right away.
					isOnTheMove = true;
					if(scrollActive)
					{
						currentHeight = wantedHeight;
					}
					
					scrollActive = false;
				}   
        } // fin: mousePans == true
		else 
		{
			// De lo contrario el cursor no es el cursor por defecto
			CombatGUIManager.Instance.defaultCursor = cursorNormal;
			// With mouse panning off or input busy, the cursor is reset to the normal texture.
			CombatGUIManager.Instance.CursorAlignment = CursorAlignment.UpperLeft;
		}   

		// Example: with firstBoundariesPoint (0, 100) and lastBoundariesPoint (100, 0), a target
		// at (-5, y, 120) is clamped to x 0 and z 100. At most one x clamp and one z clamp apply
		// per frame.
		if(target.position.x < firstBoundariesPoint.x)
		{
			Debug.Log ("Out of boundaries: < firstBoundariesPoint.x");
			target.position = new Vector3(firstBoundariesPoint.x, target.position.y, target.position.z);
		}
		else if(target.position.x > lastBoundariesPoint.x)
		{
			Debug.Log ("Out of boundaries: > lastBoundariesPoint.x");
			target.position = new Vector3(lastBoundariesPoint.x, target.position.y, target.position.z);
		}
		
		if(target.position.z > firstBoundariesPoint.y)
		{
			Debug.Log ("Out of boundaries: firstBoundariesPoint.y");
			target.position = new Vector3(target.position.x, target.position.y, firstBoundariesPoint.y);
		}
		else if(target.position.z < lastBoundariesPoint.y)
		{
			Debug.Log ("Out of boundaries: < lastBoundariesPoint.y");
			target.position = new Vector3(target.position.x, target.position.y, lastBoundariesPoint.y);
		}

		// Distance clamps run after all moves this frame, so a pan or follow cannot leave the
		// camera outside [minDistance, maxDistance].
		if((transform.position - target.position).sqrMagnitude > maxDistance * maxDistance)
		{
			Debug.Log ("maxDistance * maxDistance");
			// The camera is pulled to 10 units inside the limit, e.g. maxDistance 50 puts it 40
			// units from the target, and the new placement is kept by setting scrollActive.
			transform.position = target.position + (transform.position - target.position).normalized * (maxDistance - 10f);
			_heightToTarget = System.Math.Abs(transform.position.y - target.position.y);
			wantedHeight = target.position.y + _heightToTarget;
			scrollActive = true;
		}
		else if((transform.position - target.transform.position).sqrMagnitude < minDistance * minDistance)
		{
			Debug.Log ("minDistance * minDistance: " + transform.position);
			// Too close pushes the camera to minDistance + 10, e.g. 12 units with the default 2,
			// along its current direction from the target.
			Vector3 newPosition = target.position + Vector3.Normalize(transform.position - target.position) * (minDistance + 10f);
			transform.position = newPosition;
			_heightToTarget = System.Math.Abs(transform.position.y - target.position.y);
			wantedHeight = target.position.y + _heightToTarget;
			scrollActive = true;
		}

        // The pivot is stored before the terrain snap and used by next frame's rotation.
        point = target.transform.position;

        // Every frame ends with the target resting marginWithTerrain above the terrain surface.
        target.transform.position = new Vector3(target.transform.position.x, Terrain.activeTerrain.SampleHeight(target.transform.position) + marginWithTerrain, target.transform.position.z);

        // Both smoothing factors use unscaled time, so the camera settles at the same real-time
        // rate at any time scale.
        currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * (Time.deltaTime / Time.timeScale));
        // The smoothed height glides toward the wanted height each frame, which sets how the
        // camera settles vertically.
        currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * (Time.deltaTime / Time.timeScale));
        // Only the smoothed yaw is used; pitch comes from LookAt at the end.
        Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

        // Skipped after a zoom or distance clamp this frame so that placement is kept.
        if(!scrollActive)
        {
            RaycastHit hitInfo;
            int layerMask = 256;

            prevPos = transform.position;
            transform.position = target.position;
            // The camera goes _heightToTarget units behind the target along the smoothed yaw, then
            // its height is replaced by the smoothed height.
            transform.position -= currentRotation * Vector3.forward * _heightToTarget;
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
			
			// Only in FreeMove does the placement check for obstacles; follow states place the
			// camera without the linecast.
			if(_actualCameraState == CameraState.FreeMove)
			{
				// Checks the path from the last good camera position to the new one on layer mask
				// 256.
				Physics.Linecast(prevPos, transform.position, out hitInfo, layerMask);
				
				// A hit farther than minDistance accepts both the new camera position and the
				// current target position as the fallback pair.
				if(hitInfo.distance > minDistance)
				{
					prevPos = transform.position;
					prevTargetPosition = target.position;
				}
				
				// A hit closer than minDistance rolls back both camera and target, so a pan into
				// an obstacle is undone as a whole.
				if(hitInfo.distance > 0 && hitInfo.distance < minDistance)
				{
					transform.position = prevPos;
					target.position = prevTargetPosition;
				}
			}
		}

		// If an edge pan was requested but the camera moved less than 0.001 units, the cursor
		// shows the blocked form of its direction.
		if(leftPan || rightPan || upPan || downPan)
		{
			if(Vector3.Distance(prevCameraPosition, transform.position) < 0.001f)
			{
				SwitchCursorToBlocked();
			}
		}
		
        // Aiming at the target last means every path through Update that does not return early
        // ends with the camera facing it.
        transform.LookAt(target);
    }

	/// <summary>
	/// Maps the current pan cursor texture to its blocked variant by reference comparison; it must
	/// run after the edge-pan cursor was chosen this frame.
	/// </summary>
	private void SwitchCursorToBlocked()
	{
		Texture normalTexture = CombatGUIManager.Instance.defaultCursor;
		
		// The normal cursor has no blocked form and is kept.
		if(normalTexture == cursorNormal)
		{
			CombatGUIManager.Instance.defaultCursor = cursorNormal;
		}
		else if(normalTexture == cursorPanDown)
		{
			CombatGUIManager.Instance.defaultCursor = cursorPanDownBlocked;
		}
		else if(normalTexture == cursorPanDownLeft)
		{
			CombatGUIManager.Instance.defaultCursor = cursorPanDownLeftBlocked;
		}
		else if(normalTexture == cursorPanDownRight)
		{
			CombatGUIManager.Instance.defaultCursor = cursorPanDownRightBlocked;
		}
		else if(normalTexture == cursorPanLeft)
		{
			CombatGUIManager.Instance.defaultCursor = cursorPanLeftBlocked;
		}
		else if(normalTexture == cursorPanRight)
		{
			CombatGUIManager.Instance.defaultCursor = cursorPanRightBlocked;
		}
		else if(normalTexture == cursorPanUp)
		{
			CombatGUIManager.Instance.defaultCursor = cursorPanUpBlocked;
		}
		else if(normalTexture == cursorPanUpLeft)
		{
			CombatGUIManager.Instance.defaultCursor = cursorPanUpLeftBlocked;
		}
		else if(normalTexture == cursorPanUpRight)
		{
			CombatGUIManager.Instance.defaultCursor = cursorPanUpRightBlocked;
		}
		else
		{
			// Reached when the cursor was set from somewhere outside this class, e.g. by another
			// component.
			Debug.LogError ("Couldn't recognize cursor texture");
		}
	}

	/// <summary>
	/// Debug overlay drawn in GUI coordinates (top-left origin); it draws nothing unless
	/// seeMarginsPanning is set and testTexture is assigned.
	/// </summary>
	private void OnGUI()
	{
		if(seeMarginsPanning == true)
		{
			Rect rectRight = new Rect(Screen.width - panningRectWidth, 0, panningRectWidth, Screen.height);	
			
			if(testTexture != null)
			{
				GUI.DrawTexture(rectRight, testTexture);
			}
			
			Rect rectLeft = new Rect(0, 0, panningRectWidth, Screen.height);	

			if(testTexture != null)
			{
				GUI.DrawTexture(rectLeft, testTexture);
			}
			
			Rect rectUpper = new Rect(0, 0, Screen.width, panningRectHeight);	

			if(testTexture != null)
			{
				GUI.DrawTexture(rectUpper, testTexture);
			}

			Rect rectLower= new Rect(0, Screen.height - panningRectHeight, Screen.width, panningRectHeight);	
			
			if(testTexture != null)
			{
				GUI.DrawTexture(rectLower, testTexture);
			}
		}
	}

	/// <summary>
	/// Left strip in screen coordinates; on the Linux player it also requires the post-startup
	/// unlock.
	/// </summary>
	private bool IsMouseLeftPanning()
	{
		Rect rectLeft = new Rect(0, 
		                         0, 
		                         panningRectWidth, 
		                         Screen.height);

        if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            return rectLeft.Contains(Input.mousePosition) && linuxPanningUnlocked;
        }
        else
        {
            return rectLeft.Contains(Input.mousePosition); 
        }
	}

	private bool IsMouseRightPanning()
	{
		Rect rectRight = new Rect(Screen.width - panningRectWidth, 0, panningRectWidth, Screen.height);

        if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            return rectRight.Contains(Input.mousePosition) && linuxPanningUnlocked;
        }
        else
        {
            return rectRight.Contains(Input.mousePosition); 
        }
	}

	/// <summary>
	/// With the bottom-left origin of Input.mousePosition, this rect covers the bottom
	/// panningRectHeight pixels of the screen.
	/// </summary>
	private bool IsMouseUpPanning()
	{
		Rect rectUpper = new Rect(0, 
		                          0, 
		                          Screen.width, 
		                          panningRectHeight);

        if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            return rectUpper.Contains(Input.mousePosition) && linuxPanningUnlocked;
        }
        else
        {
            return rectUpper.Contains(Input.mousePosition); 
        }
	}

	/// <summary>
	/// With the bottom-left origin of Input.mousePosition, this rect covers the top
	/// panningRectHeight pixels of the screen.
	/// </summary>
	private bool IsMouseDownPanning()
	{
		Rect rectLower = new Rect(0, 
		                          (Screen.height - panningRectHeight), 
		                          Screen.width, 
		                          panningRectHeight);

        if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            return rectLower.Contains(Input.mousePosition) && linuxPanningUnlocked;
        }
        else
        {
            return rectLower.Contains(Input.mousePosition); 
        }
	}

	/// <summary>
	/// Returns the negated horizontal forward of the camera as (x, z), pointing back toward the
	/// viewer.
	/// </summary>
	public Vector2 GetYAngleRatio()
	{
		float eulerAngle = transform.rotation.eulerAngles.y;
		
		// Example: yaw 0 gives (0, -1) and yaw 90 gives (-1, 0), each the opposite of the camera's
		// forward on the ground plane.
		return new Vector2(-Mathf.Sin(eulerAngle * Mathf.PI / 180), -Mathf.Cos(eulerAngle * Mathf.PI / 180));
	}
}
