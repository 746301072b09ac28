/*
 * Builds a slightly larger trigger around the parent's collider and resets the parent's
 * TriggerEvent when the player leaves it. Start moves this object to the parent's position and
 * adds a trigger of the same shape, widened by 0.5. A MeshCollider parent gets no copy.
 */
using UnityEngine;

public class TriggerExit : MonoBehaviour 
{
	// Use this for initialization
	void Start()
	{
		float factor = 0.5f;

		// Centring on the parent makes the copied shape enclose the parent's collider like a ring.
		transform.position = transform.parent.position;
		
		Collider collider = transform.parent.collider;

		if(collider.GetType() == typeof(MeshCollider))
        {
		}
		else if(collider.GetType() == typeof(CapsuleCollider))
		{
			CapsuleCollider captemp = transform.parent.GetComponent<CapsuleCollider>();
			
			CapsuleCollider capsule = gameObject.AddComponent<CapsuleCollider>();
			
			capsule.isTrigger = true;
			
			capsule.radius = captemp.radius;
			
			// The radius grows by 0.5 and the height is kept; for example, a radius of 1.5 becomes
			// 2.0.
			capsule.radius += factor;
			
			capsule.height = captemp.height;
			
		}
		else if(collider.GetType() == typeof(SphereCollider))
		{
			SphereCollider captemp = transform.parent.GetComponent<SphereCollider>();
			
			SphereCollider sphere = gameObject.AddComponent<SphereCollider>();
			
			sphere.isTrigger = true;
			
			sphere.radius = captemp.radius;
			
			// For example, a sphere of radius 2 becomes 2.5.
			sphere.radius += factor;
			
		}
		else if(collider.GetType() == typeof(BoxCollider))
		{
			BoxCollider captemp = transform.parent.GetComponent<BoxCollider>();
			
			BoxCollider box = gameObject.AddComponent<BoxCollider>();
			
			box.isTrigger = true;
			
			box.size = captemp.size;
			
			// A box widens only on x and z and keeps its height y; for example, 2×3×2 becomes
			// 2.5×3×2.5.
			box.size = new Vector3(box.size.x + factor, box.size.y, box.size.z + factor);
			
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnTriggerExit(Collider collision) 
	{
		
		if(collision.tag == "Player")
		{
			// Clearing both flags stops TriggerEvent's per-frame checks and lets the event start
			// again on the next visit.
			transform.parent.GetComponent<TriggerEvent>().checkdistanceToEvent = false;
			transform.parent.GetComponent<TriggerEvent>().eventriggered = false;
            Debug.Log("LEAVING EVENT");
		}
	}
}
