/*
 * Marks when the player is inside a free-move zone. A Player-tagged collider entering after
 * loading has finished sets IsInFreeMoveArea on the PlayerNavMesh of the PlayerHorse object and
 * raises shrinkPlayer. Leaving clears IsInFreeMoveArea and raises increasePlayer. ShrinkPlayer and
 * IncreasePlayer step the Player-tagged object's uniform scale one shrinkFactor per call toward
 * the configured limits.
 */
using UnityEngine;

public class FreeMoveAreaTrigger : MonoBehaviour 
{
	GameObject target;
	GameObject horse;
	GameObject camera;
	
	bool shrinkPlayer;
	bool increasePlayer;
	
	public float shrinkFactor = 0.05f;
	public float minimumPlayerSize = 2.0f;
	public float maximumPlayerSize = 4.0f;
	public float shrinkCameraFactor = 2.0f;
	
	// Use this for initialization
	void Start () 
	{
		target = GameObject.FindGameObjectWithTag("PlayerHorse");
		horse = GameObject.FindGameObjectWithTag("Player");
		camera = GameObject.FindGameObjectWithTag("MainCamera");
	}
	
	// Update is called once per frame
	
	void Update () 
	{
		// Retries the lookup every frame until a PlayerHorse exists, because both trigger handlers
		// dereference target.
		if(target == null)
		{
			target = GameObject.FindGameObjectWithTag("PlayerHorse");
			Debug.LogWarning("PlayerHorse is null");
		}
	}
	
	void OnTriggerEnter(Collider collision) 
	{
	
		// Entry is ignored until GamePlay reports that loading is done; exit has no such check.
		if(collision.tag == "Player" && GamePlay.instance.isDoneLoading)
		{
			target.GetComponent<PlayerNavMesh>().IsInFreeMoveArea = true;
			
			shrinkPlayer = true;
			increasePlayer = false;
		}
	}
	
	void IncreasePlayer()
	{
		// Only the x scale is tested; when the maximum is reached the scale is set exactly to it
		// and the flag is cleared.
		if(horse.transform.localScale.x < maximumPlayerSize)
		{
			horse.transform.localScale += new Vector3(shrinkFactor, shrinkFactor, shrinkFactor);
		}
		else
		{
			increasePlayer = false;
			horse.transform.localScale = new Vector3(maximumPlayerSize, maximumPlayerSize, maximumPlayerSize);
		}
	}
	
	void ShrinkPlayer()
	{
		// Only the x scale is tested. From 4.0 with a factor of 0.05 it takes about 40 calls to
		// reach 2.0, and the final call clamps the scale exactly to the minimum and clears the
		// flag.
		if(horse.transform.localScale.x > minimumPlayerSize)
		{
			horse.transform.localScale -= new Vector3(shrinkFactor, shrinkFactor, shrinkFactor);
		}
		else
		{
			shrinkPlayer = false;
			horse.transform.localScale = new Vector3(minimumPlayerSize, minimumPlayerSize, minimumPlayerSize);
		}
		
	}
	
	
	 void OnTriggerExit(Collider collision) 
	{
		
		if(collision.tag == "Player")
		{
			
			target.GetComponent<PlayerNavMesh>().IsInFreeMoveArea = false;
			
			shrinkPlayer = false;
			increasePlayer = true;
		}
	}

	
}
