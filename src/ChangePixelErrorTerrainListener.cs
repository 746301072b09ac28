/*
 * Copies the options menu's pixelErrorterrain value onto this object's Terrain each frame, but
 * only while the GamePlay instance's object is active.
 */
using UnityEngine;

public class ChangePixelErrorTerrainListener : MonoBehaviour
{
    private Terrain terrain;

    void Start()
    {
        terrain = GetComponent<Terrain>();
    }

    // Update is called once per frame
    void Update()
    {
        // If the menu object is absent, or GamePlay has no active instance, the terrain keeps its
        // current pixel error.
        if (GameObject.Find("OptionsMenu") != null && GamePlay.instance != null &&
            GamePlay.instance.gameObject.activeSelf == true &&
            terrain.heightmapPixelError != GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().pixelErrorterrain)
        {
            terrain.heightmapPixelError = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>().pixelErrorterrain;
        }
    }
}
