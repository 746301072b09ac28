/*
 * Spawns one "Robot" prefab at a fixed position with zero velocity on start.
 */
using UnityEngine;

public class _manager : MonoBehaviour {
    void Start () {
        spawner.Spawn("Robot", new Vector3(993,0,732), Vector3.zero);
	}	
}
