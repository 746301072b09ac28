/*
 * Moves a camera that either chases the object tagged "Player" or is panned freely inside a box.
 * Each Update can first turn the camera about the vertical axis from keys, then takes a
 * ground-plane direction from its yaw via GetYAngleRatio that both modes use. Following aims at a
 * point above and behind the target, and any pan key drops into pan mode. Panning moves the
 * transform and panningposition together by keys or screen-edge mouse, the wheel shifts
 * panningposition, and the transform eases toward it. CentreCamera turns following back on.
 */
using UnityEngine;

public class CameraFollowTarget : MonoBehaviour {

	public bool allowRotation;
	
	private GameObject target;

	public bool followtarget = false;
	
	public float DistanceToTarget;
	public float DistanceToTargetMinimum;
	public float DistanceToTargetMaximum;
	
	public float CameraMoveSpeedFloating;
	
	
	public float CameraMinimumSpeed;
	private float CameraMoveSpeed;
	
	public float PanXMinimum;
	public float PanXMaximum;
	public float PanYMinimum;
	public float PanYMaximum;
	public float PanZMinimum;
	public float PanZMaximum;

	public float RotationSpeed;

	public float PanStrafeSpeed;
	public float PanZoomingSpeed;

	private Vector3 panningposition;
	
	static private CameraFollowTarget instance = null;
	/// <summary>
	/// Found by the object name "WorldMapCamera" on first access and cached after that.
	/// </summary>
	static public CameraFollowTarget Instance {
	    get {
	        if(instance == null) {
	            instance = 
	                GameObject.Find("WorldMapCamera").GetComponent<CameraFollowTarget>();
	        } 
	        return instance;
	    }
	}
	public int testnumber;
	public DepthTextureMode depthTextMode = DepthTextureMode.DepthNormals;
	void Start() {
		// Seeds the pan goal with the start position, so pan mode does not ease off toward the
		// origin.
		panningposition = this.transform.position;
		camera.depthTextureMode = depthTextMode;
	}
	void Update () {
		
		if (target == null) {
			target = GameObject.FindGameObjectWithTag("Player");
		}
		
		if (allowRotation && GamePlay.instance.CurrentGameState == GamePlay.GameState.PlayMode) {
			if (cInput.GetKey("Rotate Left")) {
				// Multiplying on the left turns about the world Y axis, so a pitched camera keeps
				// its pitch while turning.
				this.transform.rotation = Quaternion.Euler(new Vector3(0.0f,-(RotationSpeed * Time.deltaTime),0.0f)) * this.transform.rotation;
			}
			if (cInput.GetKey("Rotate Right")) {
				this.transform.rotation = Quaternion.Euler(new Vector3(0.0f,RotationSpeed * Time.deltaTime,0.0f)) * this.transform.rotation;
			}
		}
		
		Vector2 YRatio = GetYAngleRatio ();
		
		if (followtarget) {
		
			// cancel follow target
			if (GamePlay.instance.CurrentGameState == GamePlay.GameState.PlayMode) {
				if (cInput.GetKey("Pan Forward") || cInput.GetKey("Pan Left") || cInput.GetKey("Pan Back") || cInput.GetKey("Pan Right")){
					panningposition = this.transform.position;
					followtarget = false;
				}
			}
	
			// Sits DistanceToTarget above and DistanceToTarget behind the target along the view;
			// at yaw 0 with distance 10 the offset is (0, 10, -10).
			Vector3 TargetPosition = target.transform.position + new Vector3 (YRatio.x * DistanceToTarget,DistanceToTarget,YRatio.y * DistanceToTarget);
			
			bool CantSeeUnit = false;
			float linedifference = TargetPosition.y - this.transform.position.y;
			
			// Slides TargetPosition back along that same diagonal to the camera's height, giving
			// the point on the viewing line level with the camera.
			Vector3 rendervect = TargetPosition + new Vector3(-YRatio.x * linedifference, -linedifference,-YRatio.y * linedifference);
			if ((rendervect - this.transform.position).magnitude < DistanceToTarget) {
				// Set when the camera lies within DistanceToTarget of that point.
				CantSeeUnit = true;
			}
			
			if (GamePlay.instance.CurrentGameState == GamePlay.GameState.PlayMode) {
				// change distance to the scroll wheel
				float s = Input.GetAxis("Mouse ScrollWheel");
				// One wheel notch of 0.1 shortens the distance by 10 before clamping.
				DistanceToTarget -= s*100;
				
				if (DistanceToTarget < DistanceToTargetMinimum) {
					DistanceToTarget = DistanceToTargetMinimum;
				}else if (DistanceToTarget >= DistanceToTargetMaximum) {
					DistanceToTarget = DistanceToTargetMaximum;
				}
			}
			
			if (CantSeeUnit) {
				// Grows by 9 per second and is capped at 20; in any other frame it resets to
				// CameraMoveSpeedFloating.
				CameraMoveSpeed += (3 * Time.deltaTime) * 3;
				if (CameraMoveSpeed > 20) {
					CameraMoveSpeed = 20;
				}
			}else{
				CameraMoveSpeed = CameraMoveSpeedFloating;
			}
			Vector3 MovementDirection = TargetPosition - this.transform.position;
			if (MovementDirection.magnitude < CameraMinimumSpeed && !CantSeeUnit) {
				// A short gap is stretched to CameraMinimumSpeed in length, so the approach does
				// not crawl near the end; a zero gap normalizes to zero and stays still.
				MovementDirection = MovementDirection.normalized * CameraMinimumSpeed;
			}
			// The step is the gap times the speed, so the camera closes a share of the remaining
			// distance each frame.
			this.transform.position = this.transform.position + MovementDirection * CameraMoveSpeed * Time.deltaTime;
		}else {
			if (GamePlay.instance.CurrentGameState == GamePlay.GameState.PlayMode) {
				// Clamps first so a camera just leaving follow mode starts inside the box.
				this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x,PanXMinimum,PanXMaximum),Mathf.Clamp(this.transform.position.y,PanYMinimum,PanYMaximum),Mathf.Clamp(this.transform.position.z,PanZMinimum,PanZMaximum));

				// Negating YRatio gives the camera's ground-plane forward; at yaw 0 up is +z and
				// left is -x.
				Vector3 vectorup = new Vector3(-YRatio.x,0.0f, -YRatio.y).normalized;
				Vector3 vectordown = new Vector3(YRatio.x,0.0f,YRatio.y).normalized;
				Vector3 vectorleft = new Vector3(YRatio.y,0.0f,-YRatio.x).normalized;
				Vector3 vectorright = new Vector3(-YRatio.y,0.0f,YRatio.x).normalized;

				// Edge bands 10 pixels wide; the mouse y is flipped below because
				// Input.mousePosition counts up from the bottom while these rects count down from
				// the top.
				Rect upmouse = new Rect(0.0f,0.0f,Screen.width, 10.0f);
				Rect downmouse = new Rect(0.0f,Screen.height - 10.0f,Screen.width,10.0f);
				Rect leftmouse = new Rect(0.0f,0.0f,10.0f,Screen.height);
				Rect rightmouse = new Rect(Screen.width - 10.0f, 0.0f, 10.0f, Screen.height);

				if (cInput.GetKey("Pan Forward") || upmouse.Contains(new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y))) {
					Vector3 move = vectorup * PanStrafeSpeed * Time.deltaTime;
					this.transform.position = this.transform.position + move;
					// Moving the goal too keeps the easing at the end from pulling the camera
					// back.
					panningposition += move;
				}
				if (cInput.GetKey("Pan Back") || downmouse.Contains(new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y))) {
					Vector3 move = vectordown * PanStrafeSpeed * Time.deltaTime;
					this.transform.position = this.transform.position + move;
					panningposition += move;
				}
				if (cInput.GetKey("Pan Left") || leftmouse.Contains(new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y))){
					Vector3 move = vectorleft * PanStrafeSpeed * Time.deltaTime;
					this.transform.position = this.transform.position + move;
					panningposition += move;
				}
				if (cInput.GetKey("Pan Right") || rightmouse.Contains(new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y))) {
					Vector3 move = vectorright * PanStrafeSpeed * Time.deltaTime;
					this.transform.position = this.transform.position + move;
					panningposition += move;
				}

				this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x,PanXMinimum,PanXMaximum),Mathf.Clamp(this.transform.position.y,PanYMinimum,PanYMaximum),Mathf.Clamp(this.transform.position.z,PanZMinimum,PanZMaximum));
				panningposition = new Vector3(Mathf.Clamp(panningposition.x,PanXMinimum,PanXMaximum),Mathf.Clamp(panningposition.y,PanYMinimum,PanYMaximum),Mathf.Clamp(panningposition.z,PanZMinimum,PanZMaximum));

				float ScrollWheelChange = Input.GetAxis("Mouse ScrollWheel");

				// Acts only outside a ±0.05 dead zone; zooming out is blocked within 0.01 of
				// PanYMaximum, and zooming in within 0.01 of PanYMinimum.
				if (ScrollWheelChange >= -0.05f || panningposition.y + 0.01f < PanYMaximum) {
					if (ScrollWheelChange <= 0.05f || panningposition.y - 0.01f > PanYMinimum) {
						if (ScrollWheelChange < -0.05f || ScrollWheelChange > 0.05f) {
							Vector2 YRatios = YRatio.normalized;
							// A wheel value of 0.1 lowers the goal by 10 and moves it 10 along the
							// camera's forward, each axis clamped.
							panningposition = new Vector3(Mathf.Clamp(panningposition.x - ScrollWheelChange * 100 * YRatios.x,PanXMinimum,PanXMaximum),Mathf.Clamp(panningposition.y - ScrollWheelChange * 100,PanYMinimum,PanYMaximum),Mathf.Clamp(panningposition.z  - ScrollWheelChange * 100 *YRatios.y,PanZMinimum,PanZMaximum));
						}
					}
				}

				if (Vector3.Distance (this.transform.position, panningposition) < (PanZoomingSpeed * Time.deltaTime)) {
					// Snaps when closer than one frame's step, so it does not overshoot.
					this.transform.position = panningposition;
				}else {
					this.transform.position = this.transform.position + (panningposition - this.transform.position).normalized * PanZoomingSpeed * Time.deltaTime;
				}
			}
		}
		
		
		
	}
	public Vector2 GetYAngleRatio() {
		float Yangle = this.transform.rotation.eulerAngles.y;
		
		// Yaw 90 gives (-1, 0), the ground direction pointing behind the camera.
		return new Vector2(-Mathf.Sin(Yangle * Mathf.PI/180.0f),-Mathf.Cos(Yangle * Mathf.PI/180.0f));
	}
	public void CentreCamera() {
		// Takes effect on the next Update; panningposition is reset when panning resumes.
		followtarget = true;
	}
}
