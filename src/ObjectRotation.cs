/*
 * Lifts the object one unit at start and spins it about its vertical axis every frame, pausing
 * while an attached SelectingItem is not selectable.
 */
using UnityEngine;

public class ObjectRotation : MonoBehaviour
{
	
	public float angle = 2f;
	private SelectingItem item;
	
	// Use this for initialization
	void Start ()
	{
		
		// A setting of 0 is replaced with 2, so the object still spins.
		if (angle == 0)
		{
			angle = 2f;	
		}

		transform.position = new Vector3(transform.position.x, 
		                                 transform.position.y + 1f, 
		                                 transform.position.z);
		item = 	GetComponent<SelectingItem>();
	

	}
	
	// Update is called once per frame
	void Update () 
	{
		bool testSelectable = true;
		if (item != null && !item.selectable) 
		{
			testSelectable = false;
		}
		
		if (testSelectable)
		{
			var rot = transform.rotation;
			// An angle of 2 gives 200 degrees per second.
			transform.rotation = rot * Quaternion.Euler(0, angle * Time.deltaTime * 100, 0);
		}
	}
}
