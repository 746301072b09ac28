using UnityEngine;

public class ConstantMove : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves 40 units per second along local x, independent of frame rate.
		transform.Translate(new Vector3(40,0,0)*Time.deltaTime);
	}
}
