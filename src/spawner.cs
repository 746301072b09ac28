/*
 * Instantiates prefabs loaded by name from Resources, either repeatedly or once per entry. Start
 * copies the inspector settings into static fields, then either runs SpawnLoop, which spawns a
 * random prefab at the first location moving upward until the static flag turns false, or spawns
 * each prefab at the location with the same index. Spawn positions the new object and sets its
 * Rigidbody velocity when it has one.
 */
using System.Collections;
using UnityEngine;

public class spawner : MonoBehaviour {
	public string[] PrefabsToSpawn;
	public Vector3[] SpawnLocations;
	
	public bool spawnLoopOn = true;	
	public float secondsBetweenSpawn = 0.25f;
	/// <summary>
	/// These statics are shared by every spawner, so setting _spawnLoopOn to false ends all running
	/// loops after their current wait.
	/// </summary>
	static public bool _spawnLoopOn = true;	
	static public float _secondsBetweenSpawn = 0.25f;
	
	void Start () {
		_spawnLoopOn = spawnLoopOn;
		_secondsBetweenSpawn = secondsBetweenSpawn;
		
		if (_spawnLoopOn) {
			StartCoroutine(SpawnLoop(PrefabsToSpawn, SpawnLocations[0], Vector3.up * 20f, _secondsBetweenSpawn));
		}
		else {
			// SpawnLocations needs at least as many entries as PrefabsToSpawn, or the indexing
			// throws.
			for (int i = 0; i < PrefabsToSpawn.Length; i++) {
				Spawn(PrefabsToSpawn[i], SpawnLocations[i], Vector3.zero);
			}		
		}
	}

	static public GameObject Spawn(string resourceName,  Vector3 location,  Vector3 velocity) {
		GameObject go = null;
		try {
			go = (GameObject)Instantiate(Resources.Load(resourceName));
			if (go) {
				go.transform.position = location;
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb != null) {
					rb.velocity = velocity;
				}
			}
		}
		catch (System.Exception ex) {
			// The rethrown exception carries the prefab name in its message but is a plain
			// System.Exception.
			System.Exception  ex2 = new System.Exception (ex.Message + " :: Prefab Name is " + resourceName + ".");
			throw ex2;
		}		
		return (go);
	}
	
	
	public IEnumerator SpawnLoop(string[] resourceNames, Vector3 location, Vector3 velocity, float frequencySecs) {
		_spawnLoopOn = true;
		while (_spawnLoopOn) {
			// The integer Random.Range excludes its upper bound, so with three names the index is
			// 0, 1 or 2.
			Spawn(resourceNames[Random.Range(0, resourceNames.Length)], location, velocity);
			yield return new WaitForSeconds(frequencySecs);
		}
	}
		
		
}
