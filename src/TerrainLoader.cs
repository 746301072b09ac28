/*
 * Keeps a grid of terrain tiles loaded around the player. Start, when the game is not streaming,
 * stitches the tiles of the row-major terrains list together with SetNeighbors, then copies every
 * non-null tile and its position into two parallel lists. After InitTerrainLoader, TerrainLoading
 * runs once a second and activates tiles whose centre lies within minDistanceLoad of the player on
 * the ground plane, deactivating the rest. Every frame, Update sets GamePlay's activeTerrain to
 * the nearest such tile.
 */
using UnityEngine;
using Raven.Quests;
using System.Collections.Generic;
using Pathfinding;

public class TerrainLoader : MonoBehaviour
{

    /// <summary>
    /// Row-major grid of maxRows times maxColumns slots, where slot i*maxColumns+j is row i, column
    /// j; empty slots may be null.
    /// </summary>
    public List<GameObject> terrains;
    /// <summary>
    /// Holds only the non-null tiles in grid order. Its indices match terrainsPos, not terrains.
    /// </summary>
    public List<GameObject> terrainsYucatan;

    public int maxRows = 4;
    public int maxColumns = 4;

    /// <summary>
    /// Side length of one tile. The tile centre is its position plus terrainSize/2 on x and z,
    /// using integer division, so 1000 gives 500.
    /// </summary>
    public int terrainSize = 1000;

    public static TerrainLoader instance;

    List<Terrain> activeTerrains;
    GamePlay gameplay;

    /// <summary>
    /// Compared as a squared value to avoid square roots: 600 becomes 360000.
    /// </summary>
    public float minDistanceLoad = 600f;

    Transform player;

    List<Vector3> terrainsPos;

    bool initTerrainLoaded;
    bool doneStiching;


    /// <summary>
    /// The threshold starts at the squared radius and shrinks to each closer hit, so the nearest
    /// tile centre inside the radius wins. If no centre is inside it, activeTerrain keeps its
    /// previous value. Example: a tile at the origin with size 1000 has its centre at (500, 500); a
    /// player at x 500, z 500 is at distance 0 from it.
    /// </summary>
    void GetActiveTerrain()
    {
        float distance = minDistanceLoad*minDistanceLoad;
        for (int i = 0; i < terrainsPos.Count; i++)
        {
            // A destroyed or missing player transform tests false, so the player horse's transform
            // is used instead.
            if (!player)
                player = GameObject.FindGameObjectWithTag("PlayerHorse").transform;
            // The height is zeroed on both points, so only the horizontal distance counts.
            Vector3 a = new Vector3(player.position.x, 0f, player.position.z);
            Vector3 b = new Vector3(terrainsPos[i].x + terrainSize / 2, 0, terrainsPos[i].z + terrainSize / 2);
            float dist = (a - b).sqrMagnitude;
            if (dist < distance)
            {
                distance = dist;
                gameplay.activeTerrain = terrainsYucatan[i].GetComponent<Terrain>();
            }
        }
    }

    void Awake()
    {
        instance = this;
        terrainsYucatan = new List<GameObject>();
    }

    // Use this for initialization
    void Start()
    {
        // When streaming, nothing is set up here: terrainsPos, activeTerrains and gameplay stay
        // null and doneStiching stays false.
        if (!GamePlay.instance.isStreaming)
        {
            
            terrainsPos = new List<Vector3>();
            activeTerrains = new List<Terrain>();
            gameplay = GameObject.Find("GamePlay").GetComponent<GamePlay>();

            for (int i = 0; i < maxRows; i++)
            {

                for (int j = 0; j < maxColumns; j++)
                {
                    // Example with maxColumns 4: i=1, j=2 gives no=6, with row neighbours 2 and 10
                    // and column neighbours 7 and 5.
                    int no = i * maxColumns + j;
                    // Branches split on interior, first and last row, then on interior, first and
                    // last column. A neighbour outside the grid is passed as null.
                    if (i > 0 && i < maxRows - 1)
                    {
                        if (j > 0 && j < maxColumns - 1)
                        {
                            // An empty slot gets no neighbours; tiles next to it receive null in
                            // its place.
                            if (terrains[no] == null)
                                continue;
                            // Unity's SetNeighbors takes left, top, right, bottom, so here the
                            // previous row is passed as left, the next column as top, the next row
                            // as right and the previous column as bottom.
                            terrains[no].GetComponent<Terrain>().SetNeighbors(terrains[(i - 1) * maxColumns + j] == null ? null : terrains[(i - 1) * maxColumns + j].GetComponent<Terrain>(),
                                terrains[no + 1] == null ? null : terrains[no + 1].GetComponent<Terrain>(),
                                terrains[(i + 1) * maxColumns + j] == null ? null : terrains[(i + 1) * maxColumns + j].GetComponent<Terrain>(),
                                terrains[no - 1] == null ? null : terrains[no - 1].GetComponent<Terrain>());
                        }
                        else if (j == 0)
                        {
                            if (terrains[no] == null)
                                continue;
                            terrains[no].GetComponent<Terrain>().SetNeighbors(terrains[(i - 1) * maxColumns + j] == null ? null : terrains[(i - 1) * maxColumns + j].GetComponent<Terrain>(),
                                terrains[no + 1] == null ? null : terrains[no + 1].GetComponent<Terrain>(),
                                terrains[(i + 1) * maxColumns + j] == null ? null : terrains[(i + 1) * maxColumns + j].GetComponent<Terrain>(),
                                null);

                        }
                        else if (j == maxColumns - 1)
                        {
                            if (terrains[no] == null)
                                continue;
                            terrains[no].GetComponent<Terrain>().SetNeighbors(terrains[(i - 1) * maxColumns + j] == null ? null : terrains[(i - 1) * maxColumns + j].GetComponent<Terrain>(),
                            null,
                            terrains[(i + 1) * maxColumns + j] == null ? null : terrains[(i + 1) * maxColumns + j].GetComponent<Terrain>(),
                            terrains[no - 1] == null ? null : terrains[no - 1].GetComponent<Terrain>());
                        }
                    }
                    else if (i == 0)
                    {
                        if (j > 0 && j < maxColumns - 1)
                        {
                            if (terrains[no] == null)
                                continue;
                            terrains[no].GetComponent<Terrain>().SetNeighbors(null,
                                            terrains[no + 1] == null ? null : terrains[no + 1].GetComponent<Terrain>(),
                                            terrains[(i + 1) * maxColumns + j] == null ? null : terrains[(i + 1) * maxColumns + j].GetComponent<Terrain>(),
                                            terrains[no - 1] == null ? null : terrains[no - 1].GetComponent<Terrain>());
                        }
                        else if (j == 0)
                        {
                            if (terrains[no] == null)
                                continue;
                            terrains[no].GetComponent<Terrain>().SetNeighbors(null,
                                terrains[no + 1] == null ? null : terrains[no + 1] == null ? null : terrains[no + 1].GetComponent<Terrain>(),
                                terrains[(i + 1) * maxColumns + j] == null ? null : terrains[(i + 1) * maxColumns + j].GetComponent<Terrain>(),
                                null);

                        }
                        else if (j == maxColumns - 1)
                        {
                            if (terrains[no] == null)
                                continue;
                            terrains[no].GetComponent<Terrain>().SetNeighbors(null,
                            null,
                            terrains[(i + 1) * maxColumns + j] == null ? null : terrains[(i + 1) * maxColumns + j].GetComponent<Terrain>(),
                            terrains[no - 1] == null ? null : terrains[no - 1].GetComponent<Terrain>());
                        }
                    }
                    else if (i == maxRows - 1)
                    {
                        if (j > 0 && j < maxColumns - 1)
                        {
                            if (terrains[no] == null)
                                continue;
                            terrains[no].GetComponent<Terrain>().SetNeighbors(terrains[(i - 1) * maxColumns + j] == null ? null : terrains[(i - 1) * maxColumns + j].GetComponent<Terrain>(),
                                            terrains[no + 1] == null ? null : terrains[no + 1].GetComponent<Terrain>(),
                                            null,
                                            terrains[no - 1] == null ? null : terrains[no - 1].GetComponent<Terrain>());
                        }
                        else if (j == 0)
                        {
                            if (terrains[no] == null)
                                continue;
                            terrains[no].GetComponent<Terrain>().SetNeighbors(terrains[(i - 1) * maxColumns + j] == null ? null : terrains[(i - 1) * maxColumns + j].GetComponent<Terrain>(),
                                terrains[no + 1] == null ? null : terrains[no + 1].GetComponent<Terrain>(),
                                null,
                                null);

                        }
                        else if (j == maxColumns - 1)
                        {
                            if (terrains[no] == null)
                                continue;
                            terrains[no].GetComponent<Terrain>().SetNeighbors(terrains[(i - 1) * maxColumns + j] == null ? null : terrains[(i - 1) * maxColumns + j].GetComponent<Terrain>(),
                            null,
                            null,
                            terrains[no - 1] == null ? null : terrains[no - 1].GetComponent<Terrain>());
                        }
                    }
                }
            }
            // Null slots are dropped, so after any gap the indices of terrainsYucatan and
            // terrainsPos no longer match those of terrains.
            foreach (GameObject terrain in terrains)
            {
                if (terrain == null)
                {

                }
                else
                {
                    terrainsPos.Add(terrain.transform.position);
                    terrainsYucatan.Add(terrain);
                }
            }
            // Found by the Player tag here; the distance methods fall back to PlayerHorse if this
            // transform is later gone.
            player = GameObject.FindGameObjectWithTag("Player").transform;
            // TerrainLoading does nothing until this flag is set.
            doneStiching = true;
        }
    }

    public void InitTerrainLoader()
    {
        // The flag makes repeated calls harmless. It is also what lets Update start calling
        // GetActiveTerrain.
        if (!initTerrainLoaded && !GamePlay.instance.isStreaming)
        {
            initTerrainLoaded = true;
            // The first call comes after one second, then one every second.
            InvokeRepeating("TerrainLoading", 1, 1);
        }
    }

    void TerrainLoading()
    {
        
        float distance = minDistanceLoad * minDistanceLoad + 1f;
        if (!doneStiching)
            return;

        // Rebuilt each tick with only the tiles found inside the radius.
        activeTerrains.Clear();
        for (int i = 0; i < terrainsYucatan.Count; i++)
        {
            if (!player)
                player = GameObject.FindGameObjectWithTag("PlayerHorse").transform;
            Vector3 a = new Vector3(player.position.x, 0f, player.position.z);
            Vector3 b = new Vector3(terrainsPos[i].x + terrainSize / 2, 0, terrainsPos[i].z + terrainSize / 2);
            float dist = (a - b).sqrMagnitude;
            // The comparison is strict, so a tile whose centre is exactly minDistanceLoad away is
            // deactivated.
            if (dist < minDistanceLoad * minDistanceLoad)
            {
                terrainsYucatan[i].SetActive(true);
                activeTerrains.Add(terrainsYucatan[i].GetComponent<Terrain>());
                
            }
            else
            {
                // The tile with this name is never deactivated by this loop, whatever its
                // distance.
                if (terrainsYucatan[i].name != "Yucatan_1-2")
                {
                    terrainsYucatan[i].SetActive(false);
                }
            }
        }
    }


    void Update()
    {
        // Before InitTerrainLoader has run, no nearest-tile search happens.
        if (initTerrainLoaded)
            GetActiveTerrain();
    }
}
