/*
 * Keeps this object's Terrain heightmapMaximumLOD equal to the options menu's terrainResolution,
 * checking each frame and writing only on a difference.
 */
using UnityEngine;

public class ChangeTerrainResolutionListener : MonoBehaviour {

    private Terrain t;

    // Use this for initialization
    void Start () {
        t = GetComponent<Terrain>();
    }

    // Update is called once per frame
    void Update () {
        // This applies whenever the menu object exists, with no GamePlay check.
        if (GameObject.Find("OptionsMenu") != null &&
            t.heightmapMaximumLOD != GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().terrainResolution)
        {
            t.heightmapMaximumLOD = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().terrainResolution;
        }
	}
}
