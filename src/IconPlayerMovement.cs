/*
 * Keeps an icon floating above its parent object, bobbing and spinning, with helpers that fade its
 * material's alpha. The icon detaches from its parent in Start and then copies the parent's
 * position by hand in each LateUpdate.
 */
using UnityEngine;

public class IconPlayerMovement : MonoBehaviour
{
    private float duration = 5.0f;
	public int angle;
	public float frequency = 2.0f;
	public int extraheight = 10; 

	private Vector3 startPoint;
	private Vector3 endPoint;
	private float startTime;
	private bool goingUp = false;
	private bool goindDown = false;
	private bool starting = false;
	private bool goDown = false;
	private GameObject camera;
	private float fadeHexvalue = 1;
	public float fadeHexFactor;
	Transform horse;
	private float horseStartY;
	
	void Awake(){
		startPoint = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		// endPoint is ten units above the start, and the icon begins there.
		endPoint = new Vector3(transform.position.x, transform.position.y + 10, transform.position.z);
		transform.position = endPoint;
		startTime = Mathf.Sin(Time.time);
		starting = true;
	}

	// Use this for initialization
	void Start () {
		camera = GameObject.FindGameObjectWithTag("MainCamera");

        horse = transform.parent;
        horseStartY = horse.position.y;

        // Detached so the parent's rotation no longer turns the icon; the stored parent still
        // drives its position.
        transform.parent = null;

	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (endPoint.y == transform.position.y){
			var swap = startPoint;
			startPoint = endPoint;
			endPoint = swap;
		}
		// Height is the parent's height plus the start offset, plus a sine bob of one unit each
		// way, plus extraheight. With frequency 2, a full bob takes about 3.14 seconds.
		transform.position = new Vector3(horse.position.x,
		                                 horse.position.y + (startPoint.y - horseStartY) + Mathf.Sin(Time.time * frequency) + extraheight, 
		                                 horse.position.z);

		var rot = transform.rotation;
		// The spin rate is angle times 100 degrees per second about the vertical axis.
		transform.rotation = rot * Quaternion.Euler(0, angle * Time.deltaTime * 100, 0);
	}
	
	void FadeOut(){
		Debug.Log("FADEOUT");
		// Each call moves alpha by fadeHexFactor, clamped to the range 0 to 1.
		fadeHexvalue = Mathf.Clamp01(fadeHexvalue-= fadeHexFactor); 
		renderer.material.color = new Color(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b , fadeHexvalue);

	}
	void FadeIn(){
		Material trans = renderer.material;
		fadeHexvalue = Mathf.Clamp01(fadeHexvalue+= fadeHexFactor); 
		trans.color = new Color(trans.color.r,trans.color.g,trans.color.b , fadeHexvalue);
	}
}
