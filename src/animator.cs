/*
 * Component whose Start and Update do nothing.
 */
using UnityEngine;

public class animator : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
