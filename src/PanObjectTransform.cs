/*
 * Slides this object's local position at unitsPerSecond along each enabled axis, scaled by frame
 * time.
 */
using UnityEngine;

public class PanObjectTransform : MonoBehaviour {

	public bool panX = true;
	public bool panY = false;
	public bool panZ = false;
	public float unitsPerSecond = 5.0f;

	Transform transform;

	void Start ()
	{
		transform = gameObject.transform;
	}

	void Update ()
	{
		// At 5 units per second and 0.02 s per frame, each enabled axis moves 0.1.
		float units = unitsPerSecond * Time.deltaTime;
		float x = transform.localPosition.x;
		float y = transform.localPosition.y;
		float z = transform.localPosition.z;

		if (panX) { x += units; }
		if (panY) { y += units; }
		if (panZ) { z += units; }

		transform.localPosition = new Vector3(x, y, z);
	}
}
