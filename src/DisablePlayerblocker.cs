/*
 * Turns off this object's collider five seconds after it starts, choosing the component to disable
 * by the collider's concrete type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DisablePlayerBlocker :MonoBehaviour {

	private float timeForDisable = 5f;

	IEnumerator Start() {


		// Start returns IEnumerator, so Unity runs it as a coroutine and this wait does not stall
		// the frame.
		yield return new WaitForSeconds(timeForDisable);
		
		switch (collider.GetType().ToString()) {
		case ("UnityEngine.BoxCollider"):
			if(GetComponent<BoxCollider>().enabled == true)
				GetComponent<BoxCollider>().enabled = false; 
			break;
		case ("UnityEngine.SphereCollider"):
			if(GetComponent<SphereCollider>().enabled == true)
				GetComponent<SphereCollider>().enabled = false; 
			break;
		case ("UnityEngine.CapsuleCollider"):
			if(GetComponent<CapsuleCollider>().enabled == true)
				GetComponent<CapsuleCollider>().enabled = false; 
			break;
		case ("UnityEngine.MeshCollider"):
			if(GetComponent<MeshCollider>().enabled == true)
				GetComponent<MeshCollider>().enabled = false; 
			break;
		// Other collider types, such as WheelCollider, are only logged and left enabled.
		default:
			Debug.Log("HEREEEEEEEEEEEEEEEEEEEEEEEEEEEEEE collider.GetType().ToString(): " + collider.GetType().ToString());
			break;
		}
	}
	
	void Update () {
	}
}
