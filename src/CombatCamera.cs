using UnityEngine;

/// <summary>
/// Empty component; it holds no state and does nothing per frame.
/// </summary>
public class CombatCamera : MonoBehaviour {
	public CombatCamera(){
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
