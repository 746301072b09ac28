using UnityEngine;

public class ObjectRotationFish : MonoBehaviour
{
	public float angle = 2f;
	
	// Use this for initialization
	void Start ()
	{
		
		// Zero from the Inspector is replaced with 2, so this object always spins.
		if (angle == 0)
		{
			angle = 2f;	
		}

		
	

	}
	
	// Update is called once per frame
	void Update () 
	{
		var rot = transform.rotation;
		transform.rotation = rot * Quaternion.Euler(0, angle * Time.deltaTime * 100, 0);
		
	}
}
