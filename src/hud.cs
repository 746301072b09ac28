/*
 * Draws a fixed label listing the demo key bindings on every GUI pass.
 */
using UnityEngine;

public class hud : MonoBehaviour {

	void Start () {
	
	}
	
	void OnGUI() {
		Rect r = new Rect(1,1,400,100);
		GUI.Label (r, "Animation Demo. R: Reload; S: Shoot;  P: Pickup; D: Dance.");
	}
	
}
