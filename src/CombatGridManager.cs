/*
 * Builds and runs a hex combat grid laid over a Unity terrain. Init reads the encounter's position
 * strings into point sets and spawns props for them, measures the Hex prefab and the terrain, and
 * then has createGrid create one tile per column and row, flag walls, traps, starts, cover and
 * escape zones, and link neighbours. The path methods change tile occupancy flags for the length
 * of a CombatPathFinder call and then put them back, and destTileTB feeds the search's distance
 * heuristic. RedrawHexes recolours tiles for the current turn, phase, item, skill and hover, and
 * records each tile it touches in currentlydrawedtiles so ClearDrawnHexes can reset them.
 * DrawPhysicalLines and DrawLoSLine add path arrows and dashed line-of-sight previews, and Update
 * removes a preview once it no longer matches the current unit and hovered tile. Awake must run
 * before Init, and Init must run once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System;

/// <summary>
/// A grid component shared through the static instance field. It reads CombatManager,
/// CombatItemManager, CombatPreparationManager and CombatGUIManager through their Instance
/// singletons, so those must exist whenever RedrawHexes or Update reads them.
/// </summary>
public class CombatGridManager : MonoBehaviour {
	
	/// <summary>
	/// Player start hexes in numbering order: the hex at index k wears playerHexesTextures[k] when
	/// that texture exists. AddPlayerHexes and RemovePlayerHexes keep this order and the textures
	/// in step.
	/// </summary>
	protected List<GameObject> playerHexes;
	/// <summary>
	/// Enemy counterpart of playerHexes, numbered with enemyHexesTextures in the same way.
	/// </summary>
	protected List<GameObject> enemyHexes;
	
	/// <summary>
	/// Numbered start textures. Their count caps how many start hexes get a numbered texture; hexes
	/// beyond it keep their material's texture.
	/// </summary>
	public List<Texture> playerHexesTextures;
	public List<Texture> enemyHexesTextures;
	
	/// <summary>
	/// Path arrow materials filled in Init. A plain key such as "N_S" is the yellow variant, a
	/// "Bad" suffix the red one and a "Meh" suffix the orange one. End caps use "End" or "EndMeh"
	/// plus one direction, and "EndBad" on its own.
	/// </summary>
	protected Dictionary<string,Material> directionTextures = new Dictionary<string,Material>();
	protected Dictionary<string,Point> positionNeighbours = new Dictionary<string,Point>();
	/// <summary>
	/// Maps the signed angle from GetAngle to a compass name. Only these six exact values resolve,
	/// so any other angle throws KeyNotFoundException at the indexer in GetDirectionMaterial.
	/// </summary>
	protected Dictionary<float,string> positionNeighboursAngle = new Dictionary<float,string>();
	
	/// <summary>
	/// Set in Awake, so it refers to the last grid manager that woke. Several methods here call
	/// through it instead of this.
	/// </summary>
	public static  CombatGridManager instance = null;
		
	/// <summary>
	/// Tile prefab. setSizes takes the hex width and height from its renderer bounds, and every
	/// clone must carry a CombatTileBehaviour.
	/// </summary>
	public GameObject Hex;
	
	/// <summary>
	/// Added to the terrain origin's y to give the single flat height at which createGrid places
	/// every tile.
	/// </summary>
	public float gridAltitudeAboveTerrain = 0.5f;
	protected Terrain Ground;
	
	/// <summary>
	/// Point sets in grid matrix coordinates (column, row). Init fills them from the parser strings
	/// before createGrid reads them, and HashSet drops repeated points.
	/// </summary>
	public HashSet<Point> unwalkables = new HashSet<Point>();
	public HashSet<Point> listBarricades = new HashSet<Point>();
	/// <summary>
	/// The start points are lists, not sets, because their order decides which numbered texture
	/// each start hex receives; repeated points are kept.
	/// </summary>
	public List<Point> listPlayerStarts = new List<Point>();
	public List<Point> listEnemieStarts = new List<Point>();
	public HashSet<Point> listNetTraps = new HashSet<Point>();
	public HashSet<Point> listNailTraps = new HashSet<Point>();
	public HashSet<Point> listSpikeTraps = new HashSet<Point>();
	public HashSet<Point> listCoverPoints = new HashSet<Point>();
	public HashSet<Point> listEscapeZones = new HashSet<Point>();
	
	/// <summary>
	/// Cached in Init; calcInitPos takes the grid origin from its transform.
	/// </summary>
	protected CombatGridInfo gridinfo;
	
	/// <summary>
	/// Returns the live list, so callers see later changes. Changes made outside AddPlayerHexes and
	/// RemovePlayerHexes skip the texture numbering.
	/// </summary>
	public List<GameObject> PlayerHexes{get {return playerHexes;}}
	public List<GameObject> EnemyHexes {get{return enemyHexes;}}
	

	/// <summary>
	/// Parent of the current path arrows. DrawPhysicalLines replaces it, and every RedrawHexes
	/// destroys it first.
	/// </summary>
	protected GameObject lineholder;
	/// <summary>
	/// The current line-of-sight display, or null. DrawLoSLine and Update destroy it once its
	/// LoSDisplayer reports that the origin, destination or skill no longer match.
	/// </summary>
	public GameObject losholder;
	/// <summary>
	/// Prefab cloned as the empty parent that holds path arrows.
	/// </summary>
	public GameObject emptyparent;
	/// <summary>
	/// Prefab carrying the LoSDisplayer that DrawLoSLine fills in and hangs its dashes under.
	/// </summary>
	public GameObject losdisplayer;
	
	public GameObject _playerCharMapMode;
	
	protected GameObject _playerChar;
	protected CombatCharacterMovement _playerCharMovement;
	protected GameProp _playerGameProp;
	public GameProp playerGameProp {get {return _playerGameProp;}}
	
	/// <summary>
	/// Supplies the position strings and the options mode. Init calls Parse before reading any
	/// string. Options.Play switches createGrid from coloured markers and pre-spawned props to
	/// traps placed through CombatItemManager.
	/// </summary>
	public EventInfoParserCombat eventInfoParserCombat;
	
	/// <summary>
	/// Prefabs that PlaceItemsInBattle spawns for each barricade and trap point outside Play mode.
	/// </summary>
	public GameObject _barricadeGO;
	public GameObject _netTrapGO;
	public GameObject _nailTrapGO;
	public GameObject _spikeTrapGO;
    
	/// <summary>
	/// One pre-spawned prop per matrix point. PlaceItemsInBattle builds it during Init, the
	/// Instantiate* methods read it, and the first prop spawned on a point keeps the slot.
	/// </summary>
	protected Dictionary<Point, GameObject> sceneCombatItems;

	/// <summary>
	/// Arrow materials in three families, picked by CombatGridPathColor in GetDirectionMaterial:
	/// plain names for Yellow, Bad for Red and Meh for any other colour. The End* materials are
	/// caps for the first and last path tiles.
	/// </summary>
	public Material PathEndN;
	public Material PathEndNE;
	public Material PathEndNW;
	public Material PathEndS;
	public Material PathEndSE;
	public Material PathEndSW;
	public Material PathEndBad;
	public Material PathN_S;
	public Material PathN_SE;
	public Material PathNW_NE;
	public Material PathNW_S;
	public Material PathNW_SE;
	public Material PathS_NE;
	public Material PathSW_N;
	public Material PathSW_NE;
	public Material PathSW_SE;
	public Material PathBadN_S;
	public Material PathBadN_SE;
	public Material PathBadNW_NE;
	public Material PathBadNW_S;
	public Material PathBadNW_SE;
	public Material PathBadS_NE;
	public Material PathBadSW_N;
	public Material PathBadSW_NE;
	public Material PathBadSW_SE;
	public Material PathMehEndN;
	public Material PathMehEndNE;
	public Material PathMehEndNW;
	public Material PathMehEndS;
	public Material PathMehEndSE;
	public Material PathMehEndSW;
	public Material PathMehN_S;
	public Material PathMehN_SE;
	public Material PathMehNW_NE;
	public Material PathMehNW_S;
	public Material PathMehNW_SE;
	public Material PathMehS_NE;
	public Material PathMehSW_N;
	public Material PathMehSW_NE;
	public Material PathMehSW_SE;

	
	void Start () {

    }
	
	
	/// <summary>
	/// Order matters here. Parse must run before the Generate methods fill the point sets,
	/// sceneCombatItems must exist before PlaceItemsInBattle writes to it, and setSizes must run
	/// before createGrid turns grid points into world positions. A second call would throw, because
	/// Dictionary.Add rejects the keys already added below.
	/// </summary>
	public virtual void Init()
    {
        // Needs a scene object named CombatGridInfo with that component. Find returns null
        // otherwise, and calling GetComponent on null throws.
        gridinfo = GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>();

        Ground = GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>().Ground;

        /* setupping tiles textures */

        directionTextures.Add("N_S", PathN_S);
        directionTextures.Add("N_SBad", PathBadN_S);
        directionTextures.Add("N_SMeh", PathMehN_S);

        directionTextures.Add("N_SE", PathN_SE);
        directionTextures.Add("N_SEBad", PathBadN_SE);
        directionTextures.Add("N_SEMeh", PathMehN_SE);

        directionTextures.Add("NW_NE", PathNW_NE);
        directionTextures.Add("NW_NEBad", PathBadNW_NE);
        directionTextures.Add("NW_NEMeh", PathMehNW_NE);

        directionTextures.Add("NW_S", PathNW_S);
        directionTextures.Add("NW_SBad", PathBadNW_S);
        directionTextures.Add("NW_SMeh", PathMehNW_S);

        directionTextures.Add("NW_SE", PathNW_SE);
        directionTextures.Add("NW_SEBad", PathBadNW_SE);
        directionTextures.Add("NW_SEMeh", PathMehNW_SE);

        directionTextures.Add("S_NE", PathS_NE);
        directionTextures.Add("S_NEBad", PathBadS_NE);
        directionTextures.Add("S_NEMeh", PathMehS_NE);

        directionTextures.Add("SW_N", PathSW_N);
        directionTextures.Add("SW_NBad", PathBadSW_N);
        directionTextures.Add("SW_NMeh", PathMehSW_N);

        directionTextures.Add("SW_NE", PathSW_NE);
        directionTextures.Add("SW_NEBad", PathBadSW_NE);
        directionTextures.Add("SW_NEMeh", PathMehSW_NE);

        directionTextures.Add("SW_SE", PathSW_SE);
        directionTextures.Add("SW_SEBad", PathBadSW_SE);
        directionTextures.Add("SW_SEMeh", PathMehSW_SE);

        // Caps for the first and last path tiles. Each one faces the single neighbour on the path;
        // the Meh variants are for orange paths.
        directionTextures.Add("EndN", PathEndN);
        directionTextures.Add("EndNE", PathEndNE);
        directionTextures.Add("EndNW", PathEndNW);

        directionTextures.Add("EndS", PathEndS);
        directionTextures.Add("EndSE", PathEndSE);
        directionTextures.Add("EndSW", PathEndSW);

        directionTextures.Add("EndBad", PathEndBad);

        directionTextures.Add("EndMehN", PathMehEndN);
        directionTextures.Add("EndMehNE", PathMehEndNE);
        directionTextures.Add("EndMehNW", PathMehEndNW);

        directionTextures.Add("EndMehS", PathMehEndS);
        directionTextures.Add("EndMehSE", PathMehEndSE);
        directionTextures.Add("EndMehSW", PathMehEndSW);

        /* getting neighbours by angle */

        positionNeighboursAngle.Add(-90f, "NE");
        // Each key is a value GetAngle can return for a unit step. Example: from (0,0) to (0,-1),
        // forward is (0,0,1), the angle from right is 90 and the sign is negative, so the key is
        // -90, which maps to NE.
        positionNeighboursAngle.Add(0, "N");
        positionNeighboursAngle.Add(-135f, "SE");
        positionNeighboursAngle.Add(90f, "SW");
        positionNeighboursAngle.Add(-180f, "S");
        positionNeighboursAngle.Add(45f, "NW");

        // Fills the strings tested below. Each string is split only when it is not empty, because
        // splitting an empty string yields one empty entry and int.Parse would throw on it.
        eventInfoParserCombat.Parse();


        //walls and start points are sent to grid maps
        if (eventInfoParserCombat.Unwalkables != string.Empty) GenerateUnwalkableTilesPositions(eventInfoParserCombat.Unwalkables);       
        if (eventInfoParserCombat.Barricades != string.Empty) GenerateBarricadesTilesPositions(eventInfoParserCombat.Barricades);

        if (eventInfoParserCombat.StartEnemies != string.Empty) GenerateStatingEnemiesTilesPositions(eventInfoParserCombat.StartEnemies);
        if (eventInfoParserCombat.StartPlayer != string.Empty) GenerateStatingPlayerTilesPositions(eventInfoParserCombat.StartPlayer);

        if (eventInfoParserCombat.NetTraps != string.Empty) GenerateNetTrapTilesPositions(eventInfoParserCombat.NetTraps);
        if (eventInfoParserCombat.NailTraps != string.Empty) GenerateNailTrapTilesPositions(eventInfoParserCombat.NailTraps);
        if (eventInfoParserCombat.SpikeTraps != string.Empty) GenerateSpikeTrapTilesPositions(eventInfoParserCombat.SpikeTraps);
        if (eventInfoParserCombat.CoverPoint != string.Empty) GenerateCoverPointsTilesPositions(eventInfoParserCombat.CoverPoint);
        if (eventInfoParserCombat.EscapeZone != string.Empty) GenerateEscapeZonesTilesPositions(eventInfoParserCombat.EscapeZone);

        // Created here, just before PlaceItemsInBattle fills it; the Instantiate* methods called
        // by createGrid read it later.
        sceneCombatItems = new Dictionary<Point, GameObject>();

        PlaceItemsInBattle();

        setSizes();

        createGrid();
    }

    void Awake()
    {
        // Unity calls Awake before any Start, so other components can reach the grid through
        // instance as soon as the scene is loaded. The tile collections are allocated here because
        // createGrid adds to them.
        instance = this;

        enemyHexes = new List<GameObject>();
        playerHexes = new List<GameObject>();

        tiledictionary = new Dictionary<CombatHexTile, CombatTileBehaviour>();
        alltiles = new List<CombatTileBehaviour>();
        currentlydrawedtiles = new List<CombatTileBehaviour>();
        escapeZones = new List<CombatTileBehaviour>();
    }
    
    protected float _hexWidth;
    public float hexWidth {get{return _hexWidth;}}
    protected float hexHeight;
    protected float groundWidth;
    protected float groundHeight;
    /// <summary>
    /// Measures the world-space renderer bounds of the Hex prefab and the terrain's size.
    /// createGrid places tiles through calcWorldCoord, which needs the hex width and height set
    /// here.
    /// </summary>
    protected void setSizes() {
        _hexWidth = Hex.renderer.bounds.size.x;
        hexHeight = Hex.renderer.bounds.size.z;
        groundWidth = Ground.terrainData.size.x;
        groundHeight = Ground.terrainData.size.z;
    }

    /// <summary>
    /// Grid point (0,0) lands at the CombatGridInfo transform position, and calcWorldCoord lays out
    /// every other tile from it.
    /// </summary>
    private Vector3 calcInitPos() {
        Vector3 initPos;
        initPos = gridinfo.transform.position;

        return initPos;
    }
    
    /// <summary>
    /// Turns an offset (column, row) grid point into a flat world position with y = 0. Odd rows
    /// shift right by half a hex, and each row steps back in z by three quarters of the hex height
    /// so the rows interlock. Example with hexWidth 2 and hexHeight 2: point (3,1) gives x =
    /// origin.x + 1 + 6 and z = origin.z - 1.5.
    /// </summary>
    public Vector3 calcWorldCoord(Vector2 gridPos) {
        Vector3 initPos = calcInitPos();
        
        // Number of spaces to move horizontally depends on whether we
        // are in an even or odd row. Need to offset every other horizontal
        // move by half.
        float offset = 0;
        if (gridPos.y % 2 != 0) {
            offset = _hexWidth / 2;
        }
		float x = initPos.x + offset + gridPos.x * _hexWidth;
        // Y is different because our hexes are actually sitting at an angle
        // with respect to our world coordinate
        float z = initPos.z - gridPos.y * hexHeight * 0.75f;
        
        return new Vector3(x, (float)0, z);
    }
    
    /// <summary>
    /// SampleHeight is measured from the terrain object, so the terrain's own y is added to get a
    /// point resting on the ground.
    /// </summary>
    public Vector3 calcWorldTerrainCoord(Vector2 gridpos) {
        Vector3 worldPos = calcWorldCoord(gridpos);
        worldPos.y = Ground.SampleHeight(worldPos) + Ground.transform.position.y;
        return worldPos;
    }
    
    private XmlDocument levelInfo;
    public XmlDocument LevelInfo
    {
        get { return levelInfo; }
        set { levelInfo = value; }
    }

    /// <summary>
    /// Set to true only at the end of createGrid, after every tile has linked its neighbours.
    /// </summary>
    public bool GridCreated
    {get{return gridCreated;}}
	protected bool gridCreated = false;
	/// <summary>
	/// Maps each logical tile to its scene behaviour. Pathfinding returns CombatHexTiles, and this
	/// map turns them back into behaviours.
	/// </summary>
	public Dictionary<CombatHexTile, CombatTileBehaviour> tiledictionary;
	public List<CombatTileBehaviour> alltiles;
	/// <summary>
	/// Every tile recoloured since the last ClearDrawnHexes. A tile can appear more than once,
	/// which only means it is reset more than once.
	/// </summary>
	public List<CombatTileBehaviour> currentlydrawedtiles;

	/// <summary>
	/// Walkable escape-zone tiles, collected by createGrid.
	/// </summary>
	public List<CombatTileBehaviour> escapeZones;

	/// <summary>
	/// Tiles that RedrawHexes highlights when the current item is a barricade or trap, or a
	/// cannonball during preparation.
	/// </summary>
	public List<CombatTileBehaviour> trapTiles;
	
    //these are just to store info on where the grid is. Might not be necessary if I can move the grid around at runtime
    public Vector3 firstHexCoord;
    /// <summary>
    /// Position of the last column in the last row. Like firstHexCoord it is read from
    /// calcWorldCoord before the height is flattened, so its y is 0.
    /// </summary>
    public Vector3 lastHexCoord;
    /// <summary>
    /// Cleared after the first tile, so firstHexCoord keeps the first tile of the first createGrid
    /// call even if the grid is built again.
    /// </summary>
    protected bool firstHex = true;
	/// <summary>
	/// Creates one tile per (column, row) under a new HexGrid object and converts each offset point
	/// to a CombatHexTile at (x - y/2, y); with integer division, column 3 in row 5 becomes (1,5).
	/// Each tile is then flagged from the point sets filled in Init. Start hexes are numbered, and
	/// finally every tile links its neighbours through a dictionary keyed by Location.
	/// </summary>
	protected virtual void createGrid() {

        CombatGridInfo gridinfo = GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>();
        Point gridwh = gridinfo.GetGridSize();


        Vector2 gridWorldSize = new Vector2(gridwh.x, gridwh.y);
        
        Debug.Log("GRIDSIZE "+gridWorldSize.ToString());
        GameObject holder = new GameObject("HexGrid");
		// All tiles sit at one flat height, the terrain origin's y plus gridAltitudeAboveTerrain,
		// not at the sampled ground height under each hex.
		Vector3 holderpos = Ground.transform.position;
		holderpos.y += gridAltitudeAboveTerrain;
		holder.transform.position = holderpos;
	
        Dictionary<Point, CombatHexTile> hexGrids = new Dictionary<Point, CombatHexTile>();
        Point POINT = new Point(0, 0);
        
        List<GameObject> playerhexeslist = new List<GameObject>();
        List<GameObject> enemyhexeslist = new List<GameObject>();
        
        // Rows form the outer loop, so tiles are created, added to alltiles and gathered into the
        // start lists in row-major order.
        for (int y = 0; y < gridWorldSize.y; y++) {
            for (int x = 0, ilim=(int)gridWorldSize.x; x < ilim; x++) {
                GameObject currentHexGO = (GameObject)Instantiate(Hex);
                Vector2 gridPos = new Vector2(x, y);
                currentHexGO.transform.position = calcWorldCoord(gridPos);
                
                if (firstHex) {
                    this.firstHexCoord = currentHexGO.transform.position;
                    firstHex = false;
                }
                if (y == gridWorldSize.y - 1 && x == ilim - 1) {
                    this.lastHexCoord = currentHexGO.transform.position;
                }
                
                // Only x and z from calcWorldCoord are kept; y becomes the shared holder height.
                currentHexGO.transform.position = new Vector3(currentHexGO.transform.position.x, holderpos.y, currentHexGO.transform.position.z);
				
                currentHexGO.transform.parent = holder.transform;

                // The string lookup returns null when the clone lacks CombatTileBehaviour, and the
                // next line would then throw.
                CombatTileBehaviour mch = (CombatTileBehaviour)currentHexGO.GetComponent("CombatTileBehaviour");
                mch.tile = new CombatHexTile(x - y / 2, y);
                tiledictionary.Add(mch.tile, mch);
                
                var matrixpoint = new Point(x, y);

                // LocationMatrix keeps the original (column, row) point. That point is the key
                // used by every point set and by sceneCombatItems.
                mch.tile.LocationMatrix = matrixpoint;
                
                // Walls are marked unwalkable in every mode. Outside Play mode they stay visible
                // and are tinted blue; in Play mode the tile object is deactivated.
                if (unwalkables.Contains(new Point(x, y))) {

                    if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        mch.tile.Iswalkable = false;
                        mch.changeColor(Color.blue);
                    }
                    else
                    {
                        mch.tile.Iswalkable = false;
                        mch.gameObject.SetActive(false);
                    }

                }
                else {

                    mch.tile.Iswalkable = true;
                }

                // In Play mode barricades and traps are placed as live items through
                // CombatItemManager. Otherwise the tile takes the prop that PlaceItemsInBattle
                // already spawned for this point. That prop exists only outside Play mode, which
                // is the only case where this branch reads it.
                if (listBarricades.Contains(new Point(x, y)))
                {
                    if (eventInfoParserCombat.options == EventInfoParserCombat.Options.Play)
                    {
                        //place a node barricade in tile.node
                        CombatItemManager.Instance.PlaceXMLTrapForEnemy(mch, "Barricade");
                    }
                    else
                        InstantiateBarricade(currentHexGO, mch);
                }

                if (listNailTraps.Contains(new Point(x, y)))
                {
                    if (eventInfoParserCombat.options == EventInfoParserCombat.Options.Play)
                    {
                        //place a caltropTrap trap in tile.node
                        CombatItemManager.Instance.PlaceXMLTrapForEnemy(mch, "CaltropTrap");
                    }
                    else
                        InstantiateNailTraps(currentHexGO, mch);
                }

                if (listNetTraps.Contains(new Point(x, y)))
                {
                    if (eventInfoParserCombat.options == EventInfoParserCombat.Options.Play)
                    {
                        //place a net 	trap in tile.node
                        CombatItemManager.Instance.PlaceXMLTrapForEnemy(mch, "NetTrap");
                    }
                    else
                        InstantiateNetTraps(currentHexGO, mch);
                }

                if (listSpikeTraps.Contains(new Point(x, y)))
                {
                    if (eventInfoParserCombat.options == EventInfoParserCombat.Options.Play)
                    {
                        //place a spkeTrap trap in tile.node
                        CombatItemManager.Instance.PlaceXMLTrapForEnemy(mch, "SpikeTrap");
                    }
                    else
                        InstantiateSpikeTraps(currentHexGO, mch);
                }
				
				// The start flags are set in every mode, but start tiles are recoloured and
				// gathered for numbering only outside Play mode.
				if(listPlayerStarts.Contains(new Point(x,y)))
				{
                    if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        mch.gameObject.renderer.material = mch.BlueCharacterMaterial;
                        playerhexeslist.Add(mch.gameObject);
                    }

					mch.tile.ContainsPlayerStart=true;
				}

                if (listEnemieStarts.Contains(new Point(x, y)))
                {
                    if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        mch.gameObject.renderer.material = mch.RedCharacterMaterial;
                        enemyhexeslist.Add(mch.gameObject);
                    }
                    mch.tile.ContainsEnemyStart = true;
                }

                if (listCoverPoints.Contains(new Point(x, y)))
                {
                    if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        mch.gameObject.renderer.material = mch.coverPointMaterial;
                    }
                    mch.tile.ContainsCoverPoint = true;
                }

                // Escape zones on wall tiles are flagged but left out of escapeZones, which lists
                // only walkable tiles.
                if (listEscapeZones.Contains(new Point(x, y)))
                {
                    if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        mch.gameObject.renderer.material = mch.escapeZonesMaterial;
                    }
                    mch.tile.ContainsEscapeZone = true;
                    if (mch.tile.Iswalkable)
                        escapeZones.Add(mch);
                    
                }
				
                // Keyed by the logical Location so that FindNeighbours can look tiles up by
                // coordinate. alltiles keeps creation order.
                hexGrids.Add(mch.tile.Location, mch.tile);
                alltiles.Add(mch);
            }
        }

        //this setups the textures that will be used to change the color of a text as it becomes set as a player start or enemy start point
        //we assumed that the unchanged texture was already set in the unity project by the name parsed from the .svg

        int i = 0;
        // j_lim is the smaller of the start count and the texture count, so at most that many
        // hexes are added here. The outer loop runs once per listed start, and each inner scan can
        // add the hex matching listPlayerStarts[i], so texture k goes to the k-th listed start.
        // Example: with starts [(4,2),(1,0)] and two textures, the first scan finds (4,2) and
        // gives it texture 0, and the second gives (1,0) texture 1, even though (1,0) comes first
        // in grid order.
        int j_lim = listPlayerStarts.Count > playerHexesTextures.Count ? playerHexesTextures.Count : listPlayerStarts.Count;
        foreach (Point p in listPlayerStarts)
        {
            foreach (GameObject hex in playerhexeslist)
            {
                if (i < j_lim)
                {
                    if (listPlayerStarts[i].x == hex.GetComponent<CombatTileBehaviour>().tile.LocationMatrix.x)
                    {
                        if (listPlayerStarts[i].y == hex.GetComponent<CombatTileBehaviour>().tile.LocationMatrix.y)
                        {
                            Debug.LogWarning("HERE");
                            this.AddPlayerHexes(hex);
                            ++i;
                        }
                    }
                }
            }
        }
        // Start hexes not numbered above are appended in grid order. AddPlayerHexes gives each one
        // a texture only while textures remain.
        foreach (GameObject hex in playerhexeslist)
        {
            if (!playerHexes.Contains(hex))
            {
                this.AddPlayerHexes(hex);
            }
        }

        
        // The same numbering for enemy start hexes, using listEnemieStarts and enemyHexesTextures.
        i = 0;
        j_lim = listEnemieStarts.Count > enemyHexesTextures.Count ? enemyHexesTextures.Count : listEnemieStarts.Count;

        foreach (Point p in listEnemieStarts)
        {
            foreach (GameObject hex in enemyhexeslist)
            {
                if (i < j_lim)
                {
                    if (listEnemieStarts[i].x == hex.GetComponent<CombatTileBehaviour>().tile.LocationMatrix.x)
                    {
                        if (listEnemieStarts[i].y == hex.GetComponent<CombatTileBehaviour>().tile.LocationMatrix.y)
                        {
                            Debug.LogWarning("HERE");
                            this.AddEnemyHexes(hex);
                            ++i;
                        }
                    }
                }
            }
        }
        foreach (GameObject hex in enemyhexeslist)
        {
            if (!enemyHexes.Contains(hex))
            {
                this.AddEnemyHexes(hex);
            }
        }


        // True when the columns plus the half-hex shift of odd rows fit inside the terrain width.
        // Example: 10 columns of width 2 need 21 units. The value is only passed on to
        // FindNeighbours together with the grid size.
        bool isEvenRow = (gridWorldSize.x + .5) * _hexWidth <= groundWidth;
        
        // Runs after every tile is in hexGrids, because each tile looks up its neighbours there.
        foreach (CombatHexTile mapHex in hexGrids.Values) {

            mapHex.FindNeighbours(hexGrids, gridWorldSize, isEvenRow);
        }
        
        gridCreated = true;
	}

    /// <summary>
    /// Appends the hex and gives it the texture for its new position: the n-th hex added gets
    /// playerHexesTextures[n-1]. Hexes beyond the texture count keep their current texture.
    /// </summary>
    public void AddPlayerHexes(GameObject hex)
    {
        playerHexes.Add(hex);
        if (playerHexes.Count <= playerHexesTextures.Count)
            hex.renderer.material.mainTexture = playerHexesTextures[playerHexes.Count - 1];
    }

    /// <summary>
    /// Removes the hex and renumbers the remaining hexes from texture 0 so no gap is left. Example:
    /// with A, B and C wearing textures 0 to 2, removing B gives C texture 1. The removed hex keeps
    /// the texture it had, and hexes past the texture count are left unchanged.
    /// </summary>
    public void RemovePlayerHexes(GameObject hex)
    {
        playerHexes.Remove(hex);
        int i = 0;
        foreach (GameObject currentHex in playerHexes)
        {
            if (i < playerHexesTextures.Count)
            {
                currentHex.renderer.material.mainTexture = playerHexesTextures[i];
               ++i;
            }
            else
            {
                break;
            }
        }
    }
    
    /// <summary>
    /// Enemy counterpart of AddPlayerHexes, drawing textures from enemyHexesTextures.
    /// </summary>
    public void AddEnemyHexes(GameObject hex)
    {
        enemyHexes.Add(hex);
        if (enemyHexes.Count <= enemyHexesTextures.Count)
            hex.renderer.material.mainTexture = enemyHexesTextures[enemyHexes.Count - 1];
    }

    /// <summary>
    /// Enemy counterpart of RemovePlayerHexes, renumbering the remaining hexes from
    /// enemyHexesTextures.
    /// </summary>
    public void RemoveEnemyHexes(GameObject hex)
    {
        enemyHexes.Remove(hex);
        int i = 0;
        foreach (GameObject currentHex in enemyHexes)
        {
            if (i < enemyHexesTextures.Count)
            {
                currentHex.renderer.material.mainTexture = enemyHexesTextures[i];
                ++i;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Flags the tile and takes the prop spawned for its matrix point, placing it at the tile's
    /// grid position at the height sampled from the active terrain. The dictionary indexer throws
    /// KeyNotFoundException if no prop was stored for that point. Outside Play mode the tile is
    /// tinted yellow.
    /// </summary>
    private void InstantiateSpikeTraps(GameObject hex, CombatTileBehaviour tb)
    {
        tb.tile.ContainsSpikeTrap = true;
        Debug.Log(sceneCombatItems[tb.tile.LocationMatrix]);
		tb._spikeTrapGO = sceneCombatItems[tb.tile.LocationMatrix];
        tb._spikeTrapGO.transform.position = calcWorldCoord(new Vector2(tb.tile.LocationMatrix.x, tb.tile.LocationMatrix.y));
        tb._spikeTrapGO.transform.position = new Vector3(tb._spikeTrapGO.transform.position.x, Terrain.activeTerrain.SampleHeight(tb._spikeTrapGO.transform.position), tb._spikeTrapGO.transform.position.z);
		if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
		{
			tb.changeColor(Color.yellow);
		}
    }

    /// <summary>
    /// Works like InstantiateSpikeTraps, for a net trap: flags the tile, takes the stored prop,
    /// moves it onto the ground and tints the tile yellow outside Play mode.
    /// </summary>
    private void InstantiateNetTraps(GameObject hex, CombatTileBehaviour tb)
    {
        tb.tile.ContainsNetTrap = true;
        tb._netTrapGO = sceneCombatItems[tb.tile.LocationMatrix];
        tb._netTrapGO.transform.position = calcWorldCoord(new Vector2(tb.tile.LocationMatrix.x, tb.tile.LocationMatrix.y));
        tb._netTrapGO.transform.position = new Vector3(tb._netTrapGO.transform.position.x, Terrain.activeTerrain.SampleHeight(tb._netTrapGO.transform.position), tb._netTrapGO.transform.position.z);
        if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
        {
            tb.changeColor(Color.yellow);
        }
    }

    /// <summary>
    /// Works like InstantiateSpikeTraps, for a nail trap.
    /// </summary>
    private void InstantiateNailTraps(GameObject hex, CombatTileBehaviour tb)
    {
        tb.tile.ContainsNailTrap = true;
        tb._nailTrapGO = sceneCombatItems[tb.tile.LocationMatrix];
        tb._nailTrapGO.transform.position = calcWorldCoord(new Vector2(tb.tile.LocationMatrix.x, tb.tile.LocationMatrix.y));
        tb._nailTrapGO.transform.position = new Vector3(tb._nailTrapGO.transform.position.x, Terrain.activeTerrain.SampleHeight(tb._nailTrapGO.transform.position), tb._nailTrapGO.transform.position.z);
        if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
        {
            tb.changeColor(Color.yellow);
        }
    }

    /// <summary>
    /// Works like InstantiateSpikeTraps, for a barricade; it is protected rather than private.
    /// </summary>
    protected void InstantiateBarricade(GameObject hex, CombatTileBehaviour tb)
    {
        tb.tile.ContainsBarricade = true;
		tb._barricadeGO = sceneCombatItems[tb.tile.LocationMatrix];
        tb._barricadeGO.transform.position = calcWorldCoord(new Vector2(tb.tile.LocationMatrix.x, tb.tile.LocationMatrix.y));
        tb._barricadeGO.transform.position = new Vector3(tb._barricadeGO.transform.position.x, Terrain.activeTerrain.SampleHeight(tb._barricadeGO.transform.position), tb._barricadeGO.transform.position.z);
        if (eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
        {
            tb.changeColor(Color.yellow);
        }
    }
    
    /// <summary>
    /// Outside Play mode, spawns one prop for each barricade or trap point, sets it on the sampled
    /// terrain height and stores it in sceneCombatItems under its matrix point. The checks run
    /// barricade, nail, spike, then net. When one point holds several, each prop is spawned but
    /// only the first is stored. In Play mode nothing is spawned here, because createGrid places
    /// those items through CombatItemManager.
    /// </summary>
    private void PlaceItemsInBattle(){
		CombatGridInfo gridinfo = GameObject.Find("CombatGridInfo").GetComponent<CombatGridInfo>();
        Point gridwh = gridinfo.GetGridSize();


        Vector2 gridWorldSize = new Vector2(gridwh.x, gridwh.y);
        
        GameObject holder = new GameObject("HexGrid");
		Vector3 holderpos = Ground.transform.position;
		holderpos.y += gridAltitudeAboveTerrain;
		holder.transform.position = holderpos;
	
        Dictionary<Point, HexTile> hexGrids = new Dictionary<Point, HexTile>();
		
		if(eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
		{
			for (float y = 0; y < gridWorldSize.y; y++) {
	            // The loop counters are floats but only ever hold whole numbers, so casting them
	            // to int for the Point keys loses nothing.
	            for (float xlim = gridWorldSize.x, x = 0; x < xlim; x++) {
					
					var matrixpoint = new Point((int)x, (int)y);
					
					if (listBarricades.Contains(new Point((int)x, (int)y)))
					{
						GameObject currentItemGO = (GameObject)Instantiate(_barricadeGO);
						currentItemGO.transform.position = calcWorldCoord(new Vector2(x, y));
        				currentItemGO.transform.position = new Vector3(currentItemGO.transform.position.x, Terrain.activeTerrain.SampleHeight(currentItemGO.transform.position), currentItemGO.transform.position.z);
						if(!sceneCombatItems.ContainsKey(matrixpoint))
							sceneCombatItems.Add(matrixpoint, currentItemGO);
					}
	
	                if (listNailTraps.Contains(new Point((int)x, (int)y)))
					{
	                    GameObject currentItemGO = (GameObject)Instantiate(_nailTrapGO);
						currentItemGO.transform.position = calcWorldCoord(new Vector2(x, y));
        				currentItemGO.transform.position = new Vector3(currentItemGO.transform.position.x, Terrain.activeTerrain.SampleHeight(currentItemGO.transform.position), currentItemGO.transform.position.z);
						if(!sceneCombatItems.ContainsKey(matrixpoint))
							sceneCombatItems.Add(matrixpoint, currentItemGO);
					}
					
	                if (listSpikeTraps.Contains(new Point((int)x, (int)y)))
					{
	                    GameObject currentItemGO = (GameObject)Instantiate(_spikeTrapGO);
						currentItemGO.transform.position = calcWorldCoord(new Vector2(x, y));
        				currentItemGO.transform.position = new Vector3(currentItemGO.transform.position.x, Terrain.activeTerrain.SampleHeight(currentItemGO.transform.position), currentItemGO.transform.position.z);
						if(!sceneCombatItems.ContainsKey(matrixpoint))
							sceneCombatItems.Add(matrixpoint, currentItemGO);
					}
	
	                if (listNetTraps.Contains(new Point((int)x, (int)y)))
					{
	                    GameObject currentItemGO = (GameObject)Instantiate(_netTrapGO);
						currentItemGO.transform.position = calcWorldCoord(new Vector2(x, y));
        				currentItemGO.transform.position = new Vector3(currentItemGO.transform.position.x, Terrain.activeTerrain.SampleHeight(currentItemGO.transform.position), currentItemGO.transform.position.z);
						if(!sceneCombatItems.ContainsKey(matrixpoint))
							sceneCombatItems.Add(matrixpoint, currentItemGO);
					}
	            }
	        }
		}
	}

    //events

    private EventInfoParser.EventXML GetEvent(List<EventInfoParser.EventXML> eventsInfo, Point point)
    {
        // Returns the first event whose location equals the point. With no match it returns a
        // newly constructed EventXML rather than null.
        foreach (var eventInfo in eventsInfo)
        {
            if (eventInfo.location.x == point.x && eventInfo.location.y == point.y)
                return eventInfo;
        }
        return new EventInfoParser.EventXML();
    }

    /// <summary>
    /// True when any event sits at the point, using the same x and y match as GetEvent.
    /// </summary>
    private bool ActualTileContainsEvent(List<EventInfoParser.EventXML> eventsInfo, Point point)
    {
        foreach (var eventInfo in eventsInfo)
        {
            if (eventInfo.location.x == point.x && eventInfo.location.y == point.y)
                return true;
        }
        return false;
    }


	/// <summary>
	/// destTileTB must be set before each CombatPathFinder call, because calcDistance measures to
	/// it. Each search method here sets it just before searching.
	/// </summary>
	public CombatTileBehaviour originTileTB;
	public CombatTileBehaviour destTileTB;
	
    /// <summary>
    /// Distance heuristic for CombatPathFinder: the hex distance from the tile to destTileTB in
    /// cube coordinates, taking z = -x - y and the largest absolute difference. Example: tile (0,0)
    /// to target (2,-1) gives dx 2, dy 1 and dz |(-1) - 0| = 1, so 2.
    /// </summary>
    private double calcDistance(CombatHexTile tile)
    {
        CombatHexTile tile2 = destTileTB.tile;
        float dx = Mathf.Abs(tile2.X - tile.X);
        float dy = Mathf.Abs(tile2.Y - tile.Y);
        int tile1Z = -tile.X - tile.Y;
        int tile2Z = -tile2.X - tile2.Y;
        float dz = Mathf.Abs(tile2Z - tile1Z);
        return Mathf.Max(new float[] { dx, dy,dz });//So that diagonals cost the same
	}
	
	
	
    public GameObject Line;
	public GameObject goodLOS;
	
    /// <summary>
    /// Markers made by the last DrawPath call; the next call destroys them.
    /// </summary>
    private List<GameObject> path;
   
    /// <summary>
    /// Replaces the previous markers with one Line clone per tile, parented under a scene object
    /// named Lines that is created if missing. A null path only clears the old markers. Logical
    /// coordinates are turned back into grid columns with X + Y/2, the inverse of createGrid's x -
    /// y/2.
    /// </summary>
    private void DrawPath(IEnumerable<HexTile> path)
    {
        if (this.path == null) this.path = new List<GameObject>();
        this.path.ForEach(Destroy);
        this.path.Clear();

        GameObject lines = GameObject.Find("Lines");
        if (lines == null)
        {
            lines = new GameObject("Lines");
        }

        if (path == null) return;

        foreach (HexTile tile in path)
        {
            GameObject currentLine = (GameObject)Instantiate(Line);
            Vector2 gridPos = new Vector2((tile.X + tile.Y / 2), tile.Y);
            currentLine.transform.position = calcWorldCoord(gridPos);
            this.path.Add(currentLine);
            currentLine.transform.parent = lines.transform;
        }
        
    }
		
	/// <summary>
	/// Casts one ray from start's LoS point to end's and returns false at the first hit that is not
	/// in ignorables, not named Projectile* and not tagged CameraTarget*. The cast stops at the
	/// target distance, so objects beyond end are ignored, and it uses the default layer mask.
	/// </summary>
	public bool isLOSFree (CombatTileBehaviour start, CombatTileBehaviour end, List<GameObject> ignorables) {
		RaycastHit[] hits;
		Vector3 origin = start.GetLoSPosition();
		Vector3 dest = end.GetLoSPosition();
		Vector3 distance=(dest-origin);
		float dist=distance.magnitude;
		hits = Physics.RaycastAll(origin, distance, dist);
		for (int i = 0; i < hits.Length; i++) {
			GameObject checkObstacle = hits[i].transform.gameObject;
			if(!ignorables.Contains(checkObstacle)&&!checkObstacle.name.StartsWith("Projectile")&&!checkObstacle.tag.StartsWith("CameraTarget"))
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Like isLOSFree, but aimed at end's cover point, with the result reversed (true means
	/// something is in the way) and with every layer enabled. The default mask used by isLOSFree
	/// leaves out the Ignore Raycast layer, so objects on that layer can count here but not there.
	/// </summary>
	public bool isLOSBlockedByCover(CombatTileBehaviour start, CombatTileBehaviour end, List<GameObject> ignorables) {
		RaycastHit[] hits;
		Vector3 origin = start.GetLoSPosition();
		Vector3 dest = end.GetLoSCoverPosition();
		Vector3 distance=(dest-origin);
		float dist=distance.magnitude;
		// Inverting a zero mask sets every bit, which selects all layers.
		LayerMask mask = new LayerMask();
		mask.value = 0;
		mask = ~mask;
		hits = Physics.RaycastAll(origin, distance, dist,mask);
		for (int i = 0; i < hits.Length; i++) {
			GameObject checkObstacle = hits[i].transform.gameObject;
			if(!ignorables.Contains(checkObstacle)&&!checkObstacle.name.StartsWith("Projectile")&&!checkObstacle.tag.StartsWith("CameraTarget")){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Clears the occupancy flags on start and end for the search and restores them afterwards, so
	/// the search sees both ends as free. Every step costs 1 and calcDistance guides the search. An
	/// empty list comes back when no path is found.
	/// </summary>
	public List<CombatTileBehaviour> GetPath(CombatTileBehaviour start, CombatTileBehaviour end) {
		
		bool startedOccupied=false;
		bool destOccupied=false;
		if(start.tile.IsOccupied)
		{
			start.tile.IsOccupied=false;
			startedOccupied=true;
		}
		
		if(end.tile.IsOccupied)
		{
			end.tile.IsOccupied=false;
			destOccupied=true;
		}


        Func<CombatHexTile, CombatHexTile, double> nodeInCost = (node1, node2) => { return 1; };


        // Must come before FindPath, because calcDistance reads destTileTB.
        destTileTB = end;
        PathHex<CombatHexTile> pathnodes = CombatPathFinder.FindPath<CombatHexTile>(start.tile, end.tile, nodeInCost, calcDistance);
        List<CombatHexTile> pathtiles = new List<CombatHexTile>();
        if (pathnodes != null)
        {
            foreach (CombatHexTile node in pathnodes)
            {
                pathtiles.Add(node);
            }
        }
		
        CombatTileBehaviour ctb;
        List<CombatTileBehaviour> pathctb = new List<CombatTileBehaviour>();
        foreach (CombatHexTile tile in pathtiles)
        {
            // A tile missing from tiledictionary adds a null entry. Callers read the reversed list
            // from the start side: path[j] to path[j+1] is one step, and path[Count-2] is the tile
            // just before the end.
            tiledictionary.TryGetValue(tile, out ctb);
            pathctb.Add(ctb);
        }
        pathctb.Reverse();
		
		if(startedOccupied)
		{
			start.tile.IsOccupied=true;
		}
		
		if(destOccupied)
		{
			end.tile.IsOccupied=true;
		}
        
        return pathctb;
    }

    /// <summary>
    /// Works like GetPath, but tiles carrying a FireVisitor are marked occupied for the search.
    /// Only walkable, unoccupied fire tiles other than start and end are marked, and exactly those
    /// are cleared again afterwards, so occupancy set by units stays as it was.
    /// </summary>
    public List<CombatTileBehaviour> GetPathFireless(CombatTileBehaviour start, CombatTileBehaviour end)
    {

        bool startedOccupied = false;
        bool destOccupied = false;
        if (start.tile.IsOccupied)
        {
            start.tile.IsOccupied = false;
            startedOccupied = true;
        }

        if (end.tile.IsOccupied)
        {
            end.tile.IsOccupied = false;
            destOccupied = true;
        }

        List<CombatTileBehaviour> allFires = new List<CombatTileBehaviour>();
        for (int i = 0; i < alltiles.Count; i++)
        {
            if (alltiles[i].FireVisitor != null && alltiles[i] != start && alltiles[i] != end && alltiles[i].tile.Iswalkable && !alltiles[i].tile.IsOccupied)
            {
                allFires.Add(alltiles[i]);
                alltiles[i].tile.IsOccupied = true;
            }
        }

        Func<CombatHexTile, CombatHexTile, double> nodeInCost = (node1, node2) => { return 1;};

        destTileTB = end;
        PathHex<CombatHexTile> pathnodes = CombatPathFinder.FindPath<CombatHexTile>(start.tile, end.tile, nodeInCost, calcDistance);
        List<CombatHexTile> pathtiles = new List<CombatHexTile>();
        if (pathnodes != null)
        {
            foreach (CombatHexTile node in pathnodes)
            {
                pathtiles.Add(node);
            }
        }

        CombatTileBehaviour ctb;
        List<CombatTileBehaviour> pathctb = new List<CombatTileBehaviour>();
        foreach (CombatHexTile tile in pathtiles)
        {
            tiledictionary.TryGetValue(tile, out ctb);
            pathctb.Add(ctb);
        }
        pathctb.Reverse();

        // Clears only the fire marks added above, then restores the start and end flags.
        foreach (CombatTileBehaviour tb in allFires)
        {
            tb.tile.IsOccupied = false;
        }

        if (startedOccupied)
        {
            start.tile.IsOccupied = true;
        }

        if (destOccupied)
        {
            end.tile.IsOccupied = true;
        }

        return pathctb;
    }


    //***FINDPATH AVOIDING BANNED, UNLESS UNBANNED BECOMES UNAVOIDABLE
	public List<CombatTileBehaviour> GetPath(CombatTileBehaviour start, CombatTileBehaviour end, List<CombatTileBehaviour> banned,List<CombatTileBehaviour> unbanned) {
		
		// Changes occupancy for the search: occupied unbanned tiles are freed and free banned
		// tiles are marked occupied. Tiles whose flag did not change are dropped from the copies,
		// so the restore at the end undoes only what was changed. The caller's lists are copied
		// and never modified.
		bool startedOccupied=false;
		bool destOccupied=false;
		
		
		
		List<CombatTileBehaviour> actualBanned=new List<CombatTileBehaviour>();
		actualBanned.AddRange(banned);
		
		List<CombatTileBehaviour> actualUnbanned=new List<CombatTileBehaviour>();
		actualUnbanned.AddRange(unbanned);
		
		// Iterates backwards so RemoveAt does not shift entries that have not been visited yet.
		for(int i=actualUnbanned.Count-1;i>=0;i--)
		{
			if(!actualUnbanned[i].tile.IsOccupied){actualUnbanned.RemoveAt(i);}
			else
				actualUnbanned[i].tile.IsOccupied=false;
		}
		
		// Banned tiles are marked after unbanned ones, so a tile in both lists is occupied during
		// the search.
		for(int i=actualBanned.Count-1;i>=0;i--)
		{
			if(actualBanned[i].tile.IsOccupied){actualBanned.RemoveAt(i);}
			else
				actualBanned[i].tile.IsOccupied=true;
		}
		
		// Start and end are cleared after the banned marks, so a banned start or end tile is still
		// free for the search.
		if(start.tile.IsOccupied)
		{
			start.tile.IsOccupied=false;
			startedOccupied=true;
		}
		
		if(end.tile.IsOccupied)
		{
			end.tile.IsOccupied=false;
			destOccupied=true;
		}


        Func<CombatHexTile, CombatHexTile, double> nodeInCost = (node1, node2) => { return 1;};

        destTileTB = end;
        PathHex<CombatHexTile> pathnodes = CombatPathFinder.FindPath<CombatHexTile>(start.tile, end.tile, nodeInCost, calcDistance);
		
		List<CombatHexTile> pathtiles = new List<CombatHexTile>();
        if (pathnodes != null)
        {
            foreach (CombatHexTile node in pathnodes)
            {
                pathtiles.Add(node);
            }
        }
		
        CombatTileBehaviour ctb;
        List<CombatTileBehaviour> pathctb = new List<CombatTileBehaviour>();
        foreach (CombatHexTile tile in pathtiles)
        {
            tiledictionary.TryGetValue(tile, out ctb);
            pathctb.Add(ctb);
        }
        pathctb.Reverse();
		
		if(startedOccupied)
		{
			start.tile.IsOccupied=true;
		}
		
		if(destOccupied)
		{
			end.tile.IsOccupied=true;
		}
		
		// These restores run after the start and end flags, so a start or end tile that is also in
		// banned or unbanned returns to its original flag. Example: a banned start that was free
		// is marked, freed and re-marked, and this loop frees it again.
		foreach (CombatTileBehaviour tb in actualBanned)
		{
			tb.tile.IsOccupied=false;
		}
		
		foreach (CombatTileBehaviour tb in actualUnbanned)
		{
			tb.tile.IsOccupied=true;
		}
        
        return pathctb;
    }

	/// <summary>
	/// Characters standing on tiles next to ctb, skipping barricades and cannons, which also carry
	/// soStrategyCharacter.
	/// </summary>
	public List<soStrategyCharacter> GetNeighbourCharacters(CombatTileBehaviour ctb)
	{
		List<soStrategyCharacter> neighbourCharacters = new List<soStrategyCharacter>();

        foreach (CombatHexTile neighbour in ctb.tile.AllNeighbours)
        {
            CombatTileBehaviour ctb2 = null;
            tiledictionary.TryGetValue(neighbour, out ctb2);
			if(ctb2.currentVisitorCharacter != null)
			{
				soStrategyCharacter neighbourcharacter = ctb2.currentVisitorCharacter.GetComponent<soStrategyCharacter>();
				if(neighbourcharacter!=null && neighbourcharacter.GetComponent<soBarricade> ()==null && neighbourcharacter.GetComponent<soCannon> ()==null)
					neighbourCharacters.Add(neighbourcharacter);
			}
				
				
        }
		
		return neighbourCharacters;
	}
	
	/// <summary>
	/// Works like GetNeighbourCharacters but keeps only characters whose isNPC equals NPC, so true
	/// returns NPC neighbours and false the rest.
	/// </summary>
	public List<soStrategyCharacter> GetNeighbourCharactersTeam(CombatTileBehaviour ctb, bool NPC)
	{
		List<soStrategyCharacter> neighbourCharacters = new List<soStrategyCharacter>();

        foreach (CombatHexTile neighbour in ctb.tile.AllNeighbours)
        {
            CombatTileBehaviour ctb2 = null;
            tiledictionary.TryGetValue(neighbour, out ctb2);
			if(ctb2.currentVisitorCharacter != null)
			{
				soStrategyCharacter neighbourcharacter = ctb2.currentVisitorCharacter.GetComponent<soStrategyCharacter>();
				if(neighbourcharacter!=null && neighbourcharacter.GetComponent<soBarricade> ()==null && neighbourcharacter.GetComponent<soCannon> ()==null && neighbourcharacter.isNPC == NPC)
					neighbourCharacters.Add(neighbourcharacter);
			}
				
				
        }
		
		return neighbourCharacters;
	}
	/// <summary>
	/// Behaviours of all neighbours of ctb, skipping neighbours with no entry in tiledictionary.
	/// </summary>
	public List<CombatTileBehaviour> GetAllNeighbourTiles(CombatTileBehaviour ctb)
	{
		List<CombatTileBehaviour> neighbourTiles = new List<CombatTileBehaviour>();
        foreach (CombatHexTile neighbour in ctb.tile.AllNeighbours)
        {
            CombatTileBehaviour ctb2 = null;
            tiledictionary.TryGetValue(neighbour, out ctb2);
            if (ctb2 != null)
                neighbourTiles.Add(ctb2);

        }
		
		return neighbourTiles;
	}

    //if tiles share an hex, they're geometrically connected
    public List<CombatTileBehaviour> GetCommonTiles(CombatTileBehaviour first, CombatTileBehaviour second)
    {
        // Walkable tiles that neighbour both first and second, with neighbours taken from
        // GetAllNeighbourTiles.
        List<CombatTileBehaviour> firstNeighbourTiles = instance.GetAllNeighbourTiles(first);
        List<CombatTileBehaviour> secondNeighbourTiles = instance.GetAllNeighbourTiles(second);
        List<CombatTileBehaviour> commonTiles = new List<CombatTileBehaviour>();
        for (int i = 0; i < firstNeighbourTiles.Count; i++)
        {
            if (secondNeighbourTiles.Contains(firstNeighbourTiles[i]) && firstNeighbourTiles[i].tile.Iswalkable)
                commonTiles.Add(firstNeighbourTiles[i]);
        }
        return commonTiles;
    }
	
	/// <summary>
	/// Number of steps on the route found by CombatPathFinder.FindPathAllTiles, which is path tiles
	/// minus one. It returns 0 for the same tile and also when no path comes back, so 0 does not
	/// prove the tiles are the same. Unlike GetPath, it does not touch occupancy flags.
	/// </summary>
	public int GetHexDistanceBetweenTiles(CombatTileBehaviour start, CombatTileBehaviour end)
    {
        if(start == end)
        {
            return 0;
        }

        Func<CombatHexTile, CombatHexTile, double> nodeInCost = (node1, node2) => { return 1;};

        destTileTB = end;
        PathHex<CombatHexTile> pathnodes = CombatPathFinder.FindPathAllTiles<CombatHexTile>(start.tile, end.tile, nodeInCost, calcDistance);
		
		List<CombatHexTile> pathtiles = new List<CombatHexTile>();
        if (pathnodes != null)
        {
            foreach (CombatHexTile node in pathnodes)
            {
                pathtiles.Add(node);
            }
        }
		
        CombatTileBehaviour ctb;
        List<CombatTileBehaviour> pathctb = new List<CombatTileBehaviour>();
        foreach (CombatHexTile tile in pathtiles)
        {
            tiledictionary.TryGetValue(tile, out ctb);
            pathctb.Add(ctb);
        }
        pathctb.Reverse();
        // Count minus one turns a tile count into a step count; an empty result falls through to
        // 0.
        if (pathctb.Count > 0)
            return pathctb.Count - 1;
        return 0;
    }
	
	/// <summary>
	/// Counts distinct hostile characters that still have an attack of opportunity and stand next
	/// to a tile the mover leaves along the path. Each step from path[j] to path[j+1] with j below
	/// i is checked, and includeEnd decides whether the final step counts. Example: a 4-tile path
	/// checks 3 steps with includeEnd and 2 without. blockFire selects GetPathFireless as the
	/// route.
	/// </summary>
	public int GetAmountOfAttacksOfOpportuniesOnPath(CombatTileBehaviour start,CombatTileBehaviour end, bool isNPC, bool includeEnd,bool blockFire)
	{
		List<CombatTileBehaviour> path = null;

        if (blockFire)
            path = GetPathFireless(start, end);
        else
            path = GetPath(start, end);
		
		HashSet<soStrategyCharacter> threatenerList = new HashSet<soStrategyCharacter>();
		
		// Without includeEnd a 2-tile path has no step that counts, and a path of one tile or none
		// has no step in either mode.
		if(includeEnd && path.Count<=1 || !includeEnd && path.Count<=2)
		{
			return 0; //moving to the tile you're standing on provokes no attacks of opportunity
		}
		
		int toReturn=0;
		
		int i=0;
		if(includeEnd)
		{
			i=path.Count-1;
		}
		else
		{
			i=path.Count-2;
		}
		for(int j=0; j<i;j++)
		{
			CombatTileBehaviour first=path[j];
			CombatTileBehaviour second=path[j+1];

    	    List<soStrategyCharacter> neighbourings = instance.GetNeighbourCharacters(first);

			for(int k=neighbourings.Count-1;k>=0;k--)
			{
				// The HashSet counts each threatener once, even if the path passes next to it
				// several times.
				if(neighbourings[k].isNPC!=isNPC && neighbourings[k].attackOfOpportunityRemaining>0 && !threatenerList.Contains(neighbourings[k]))
				{
					int distancefirst=GetHexDistanceBetweenTiles(neighbourings[k].currentTile, first);
					int distancesecond=GetHexDistanceBetweenTiles(neighbourings[k].currentTile, second);
					// Only adjacency to the tile being left counts, measured by path through
					// GetHexDistanceBetweenTiles.
					if(distancefirst==1)
					{
						threatenerList.Add(neighbourings[k]);
						toReturn++;
					}
				}
			}
		}
		return toReturn;
	}

    /// <summary>
    /// Reflects entry through center in world space and returns the tile under that point. Example:
    /// center at x 10 and entry at x 8 give a probe at x 12. It returns null when entry is more
    /// than one step away or when no hit carries a CombatTileBehaviour.
    /// </summary>
    public CombatTileBehaviour GetOppositeTile(CombatTileBehaviour center, CombatTileBehaviour entry)
    {
        if (GetHexDistanceBetweenTiles(center, entry) > 1)
        {
            return null;
        }
        Vector3 centerposition = center.transform.position;
        Vector3 vectordifference = center.transform.position - entry.transform.position;
        Vector3 target = centerposition + vectordifference;


        // Starting 1000 above the point and casting 2000 down reaches tiles within 1000 units
        // above or below the reflected point.
        target.y += 1000;
        RaycastHit[] hits = Physics.RaycastAll(target, Vector3.down, 2000);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].transform.GetComponent<CombatTileBehaviour>() != null)
                return hits[i].transform.GetComponent<CombatTileBehaviour>();
        }
        return null;
    }

    /// <summary>
    /// For each hostile character next to target, finds the tile on the far side of target from
    /// that enemy, so target lies between the enemy and the returned tile. Enemies with no tile
    /// behind target add nothing.
    /// </summary>
    public List<CombatTileBehaviour> GetCurrentFlankableTiles(soStrategyCharacter target)
    {
        List<soStrategyCharacter> neighbourTargets = GetNeighbourCharacters(target.currentTile);

        List<soStrategyCharacter> realEnemies = new List<soStrategyCharacter>();
        for (int i = 0; i < neighbourTargets.Count; i++)
        {
            if (neighbourTargets[i].isNPC != target.isNPC)
                realEnemies.Add(neighbourTargets[i]);
        }
        Debug.Log(realEnemies.Count + " enemies was found next to the target");
        List<CombatTileBehaviour> toReturn = new List<CombatTileBehaviour>();
        for (int i = 0; i < realEnemies.Count; i++)
        {
            CombatTileBehaviour tile = GetOppositeTile(target.currentTile, realEnemies[i].currentTile);
            if (tile != null)
            {
                toReturn.Add(tile);
            }
        }
        return toReturn;
    }
	
	/// <summary>
	/// Orders targets by path length from origin, nearest first, using GetPathFireless when
	/// blockFire is set. Targets with a distance of 0 or less are dropped: an empty path gives -1
	/// and a one-tile path gives 0. The order is built by repeatedly taking the smallest remaining
	/// distance, and strict &lt; keeps the earlier target on ties. Example: distances [3, -1, 2]
	/// drop the second target and return the third, then the first.
	/// </summary>
	public List<soStrategyCharacter> getSortedPathedDistanceList(soStrategyCharacter origin, List<soStrategyCharacter> targets, bool blockFire) {
		
		List<int> distanceList = new List<int> ();
		List<soStrategyCharacter> tempList = new List<soStrategyCharacter> ();
		
		tempList.AddRange (targets);
		List<soStrategyCharacter> orderedList = new List<soStrategyCharacter> ();
		for(int i=0;i<tempList.Count;i++)
		{
            List<CombatTileBehaviour> path = new List<CombatTileBehaviour>();
            if (blockFire)
                path = GetPathFireless(origin.currentTile, tempList[i].currentTile);
            else
                path = GetPath(origin.currentTile, tempList[i].currentTile);

            int distance = path.Count - 1;
			distanceList.Add (distance);
		}
		
		// Walking backwards keeps the two parallel lists aligned while entries are removed.
		for(int i=tempList.Count-1;i>=0;i--)
		{
			if(distanceList[i]<=0)
			{
				distanceList.RemoveAt (i);
				tempList.RemoveAt (i);
			}
		}
		
		while(tempList.Count>0)
		{
			// Larger than any path length here, so the first remaining entry replaces it.
			int smallestdist=99999999;
			int lowestindex=0;
			for(int i=0; i<tempList.Count;i++)
			{
				if(distanceList[i]<smallestdist)
				{
					smallestdist=distanceList[i];
					lowestindex=i;
				}
			}
			orderedList.Add (tempList[lowestindex]);
			
			tempList.RemoveAt (lowestindex);
			distanceList.RemoveAt (lowestindex);
		}
		
		return orderedList;
	}

    /// <summary>
    /// Same ordering as getSortedPathedDistanceList, but measured with GetHexDistanceBetweenTiles
    /// from a tile. That returns 0 both for the origin tile and for unreachable targets, so both
    /// are dropped.
    /// </summary>
    public List<soStrategyCharacter> getSortedDistanceList(CombatTileBehaviour origin, List<soStrategyCharacter> targets)
    {
        List<int> distanceList = new List<int>();
        List<soStrategyCharacter> tempList = new List<soStrategyCharacter>();

        tempList.AddRange(targets);
        List<soStrategyCharacter> orderedList = new List<soStrategyCharacter>();
        for (int i = 0; i < tempList.Count; i++)
        {
            int distance = GetHexDistanceBetweenTiles(origin, tempList[i].currentTile);
            distanceList.Add(distance);
        }

        for (int i = tempList.Count - 1; i >= 0; i--)
        {
            if (distanceList[i] <= 0)
            {
                distanceList.RemoveAt(i);
                tempList.RemoveAt(i);
            }
        }

        while (tempList.Count > 0)
        {
            int smallestdist = 99999999;
            int lowestindex = 0;
            for (int i = 0; i < tempList.Count; i++)
            {
                if (distanceList[i] < smallestdist)
                {
                    smallestdist = distanceList[i];
                    lowestindex = i;
                }
            }
            orderedList.Add(tempList[lowestindex]);

            tempList.RemoveAt(lowestindex);
            distanceList.RemoveAt(lowestindex);
        }

        return orderedList;
    }

    /// <summary>
    /// Breadth-first expansion from start over Neighbours, one ring per pass. Tiles first reached
    /// in passes 1 to innerlimit join innerlist, along with start itself, and tiles reached in
    /// later passes up to outerlimit join outerlist. Example: innerlimit 2 and outerlimit 4 put
    /// start and rings 1 and 2 inside and rings 3 and 4 outside. With outerlimit 0 only start is
    /// returned.
    /// </summary>
    public void GetHexesWithinDistance(CombatTileBehaviour start, int innerlimit, int outerlimit, out List<CombatTileBehaviour> innerlist,out List<CombatTileBehaviour> outerlist)
    {

        HashSet<CombatHexTile> visitedtiles = new HashSet<CombatHexTile>();
        List<CombatHexTile> trail = new List<CombatHexTile>();

        List<CombatHexTile> translist1 = new List<CombatHexTile>();
        List<CombatHexTile> inrangelist = new List<CombatHexTile>();

        List<CombatHexTile> outrangelist = new List<CombatHexTile>();

        visitedtiles.Add(start.tile);
        trail.Add(start.tile);
        inrangelist.Add(start.tile);

        // Each pass expands only the previous ring, held in trail, so pass i finds the tiles first
        // reached after i steps.
        for (int i = 1; i <= outerlimit; i++)
        {
            translist1.Clear();
            translist1.AddRange(trail);

            trail.Clear();
            foreach (var neighborhood in translist1)
            {

                foreach (CombatHexTile neighbour in neighborhood.Neighbours)
                {
                    // A tile counts once: it is skipped if already expanded, already in the new
                    // ring or part of the ring being expanded.
                    if (!visitedtiles.Contains(neighbour) && !trail.Contains(neighbour) && !translist1.Contains(neighbour))
                    {
                        trail.Add(neighbour);
                        if (i <= innerlimit)
                        {
                            inrangelist.Add(neighbour);
                        }
                        else
                            outrangelist.Add(neighbour);
                    }
                }
                // A tile is marked visited once its neighbours have been scanned.
                visitedtiles.Add(neighborhood);

            }

        }

        innerlist = new List<CombatTileBehaviour>();
        outerlist = new List<CombatTileBehaviour>();
        CombatTileBehaviour ctb;
        foreach (CombatHexTile tile in inrangelist)
        {
            // A tile missing from tiledictionary adds a null entry here, whereas
            // GetRawHexesWithinDistance skips such tiles.
            tiledictionary.TryGetValue(tile, out ctb);
            innerlist.Add(ctb);
        }

        foreach (CombatHexTile tile in outrangelist)
        {
            tiledictionary.TryGetValue(tile, out ctb);
            outerlist.Add(ctb);
        }

    }

    //this function will provide you with a list of all the tiles up to innerlimit distance, and a list of all the tiles(not others) with innerlimit+1 to outerlimit distance, ignoring walkability and occupation
    public void GetRawHexesWithinDistance(CombatTileBehaviour start, int innerlimit, int outerlimit, out List<CombatTileBehaviour> innerlist, out List<CombatTileBehaviour> outerlist)
    {

        // Same ring expansion as GetHexesWithinDistance, but it walks AllNeighbours instead of
        // Neighbours and leaves out tiles that have no behaviour.
        HashSet<CombatHexTile> visitedtiles = new HashSet<CombatHexTile>();
        List<CombatHexTile> trail = new List<CombatHexTile>();

        List<CombatHexTile> translist1 = new List<CombatHexTile>();
        List<CombatHexTile> inrangelist = new List<CombatHexTile>();

        List<CombatHexTile> outrangelist = new List<CombatHexTile>();

        visitedtiles.Add(start.tile);
        trail.Add(start.tile);
        inrangelist.Add(start.tile);

        for (int i = 1; i <= outerlimit; i++)
        {
            translist1.Clear();
            translist1.AddRange(trail);

            trail.Clear();
            foreach (var neighborhood in translist1)
            {

                foreach (CombatHexTile neighbour in neighborhood.AllNeighbours)
                {
                    if (!visitedtiles.Contains(neighbour) && !trail.Contains(neighbour) && !translist1.Contains(neighbour))
                    {
                        trail.Add(neighbour);
                        if (i <= innerlimit)
                        {
                            inrangelist.Add(neighbour);
                        }
                        else
                            outrangelist.Add(neighbour);
                    }
                }
                visitedtiles.Add(neighborhood);

            }

        }

        innerlist = new List<CombatTileBehaviour>();
        outerlist = new List<CombatTileBehaviour>();
        CombatTileBehaviour ctb;
        foreach (CombatHexTile tile in inrangelist)
        {
            bool t = tiledictionary.TryGetValue(tile, out ctb);
            if (t)
                innerlist.Add(ctb);
        }

        foreach (CombatHexTile tile in outrangelist)
        {
            bool t = tiledictionary.TryGetValue(tile, out ctb);
            if (t)
                outerlist.Add(ctb);
        }

    }
	
    /// <summary>
    /// Counts hostile adjacent characters that still have an attack of opportunity and carry no
    /// Stun effect. Unlike the path version, it checks stun and has no set of characters already
    /// counted.
    /// </summary>
    public int GetAmountOfAttacksOfOpportunityLeavingHex(CombatTileBehaviour ctb, bool isNPC)
    {
        List<soStrategyCharacter> neighbourings = GetNeighbourCharacters(ctb);
        int toReturn = 0;
        for (int i = 0; i < neighbourings.Count; i++)
        {

            if (neighbourings[i].isNPC != isNPC && neighbourings[i].attackOfOpportunityRemaining > 0 && neighbourings[i].GetStatusEffects("Stun").Count == 0)
            {
                toReturn++;
            }
        }
        return toReturn;
    }

    /// <summary>
    /// Recolours the grid for the current state. Order matters: a later material call overrides an
    /// earlier one on the same tile, so the hover and selected-unit highlights come last. Off the
    /// player's turn, or while CombatManager is executing, tiles are only cleared.
    /// </summary>
    public virtual void RedrawHexes()
    {
        if (lineholder != null)
        {
            Destroy(lineholder);
        }


        if (CombatManager.Instance.CurrentTurn == Turn.Player)
        {
            ClearDrawnHexes();

            if (!CombatManager.Instance.isExecuting)
            {
                // Setup phases. With an item in hand the item decides what is highlighted;
                // otherwise units, spotted traps and, for a selected character, the free player
                // starts are shown.
                if (CombatPreparationManager.Instance.InPreparationPhase || CombatItemManager.Instance.InItemPlacementPhase)
                {
                    if(CombatItemManager.Instance.CurrentItem!=null)
                    {
                        if(CombatItemManager.Instance.CurrentItem.ItemType==InventoryItemType.Torch 
							|| CombatItemManager.Instance.CurrentItem.ItemType==InventoryItemType.Lantern 
							|| CombatItemManager.Instance.CurrentItem.ItemType==InventoryItemType.GutierrezBanner)
                        {
							// Tiles within 6 steps of each living friendly unit, ignoring
							// walkability. Overlapping areas add the same tile more than once.
							List<CombatTileBehaviour> temptiles =new List<CombatTileBehaviour>();
							for(int j=0;j<CombatManager.Instance.friendlyunits.Count;j++)
							{
								if(CombatManager.Instance.friendlyunits[j].isAlive())
								{
									List<CombatTileBehaviour> innercombattilebehaviours;
		        					List<CombatTileBehaviour> outercombattilebehaviours;
									// Both limits are equal, so the outer list is empty and only
									// the inner disc is used.
									int innerthreshold=6;
									int outerthreshold=6;
									
									GetRawHexesWithinDistance(CombatManager.Instance.friendlyunits[j].currentTile,innerthreshold,outerthreshold,out innercombattilebehaviours, out outercombattilebehaviours);
									foreach (CombatTileBehaviour tb in innercombattilebehaviours)
									{
										temptiles.Add(tb);
									}
								}
							}
							
							foreach (CombatTileBehaviour ctb in temptiles)
                            {
                                ctb.setMaterialToInWalkRange();
                                currentlydrawedtiles.Add(ctb);
                                
                            }
						}
						
						if(CombatItemManager.Instance.CurrentItem.ItemType==InventoryItemType.CrystalOfMictlan)
                        {
							// Tiles within 7 steps of any friendly unit, with duplicates removed
							// through the forbidden set; after that, every enemy that is not a
							// Lieutenant is marked hostile.
							List<CombatTileBehaviour> innercombattilebehaviours;
		        			List<CombatTileBehaviour> outercombattilebehaviours;
							int innerthreshold=7;
							int outerthreshold=7;
							
							HashSet<CombatTileBehaviour> forbidden=new HashSet<CombatTileBehaviour>();

							
							for(int i=0;i<CombatManager.Instance.friendlyunits.Count;i++)
							{
								GetRawHexesWithinDistance(CombatManager.Instance.friendlyunits[i].currentTile,innerthreshold,outerthreshold,out innercombattilebehaviours, out outercombattilebehaviours);
								foreach (CombatTileBehaviour ctb in innercombattilebehaviours)
								{
									if(!forbidden.Contains(ctb))
									{
										forbidden.Add(ctb);
										ctb.setMaterialToInWalkRange();
                                		currentlydrawedtiles.Add(ctb);
									}
								}
							}
							
							for(int i=0;i<CombatManager.Instance.enemyunits.Count;i++)
							{
								if(CombatManager.Instance.enemyunits[i].rank!=Rank.Lieutenant)
								{
									SetMaterialToHostileColor(CombatManager.Instance.enemyunits[i].currentTile);
									currentlydrawedtiles.Add(CombatManager.Instance.enemyunits[i].currentTile);
								}
							}
						}

                        if (CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.FountainOfYouthWater)
                        {
                            // Marks living friendly units whose focus is below maxFocus.
                            List<soStrategyCharacter> Units = CombatManager.Instance.friendlyunits;
                            for (int i = 0; i < Units.Count; i++)
                            {
                                if (Units[i].isAlive() && Units[i].focus < Units[i].maxFocus)
                                {
                                    SetMaterialToFriendlyColor(Units[i].currentTile);
                                    currentlydrawedtiles.Add(Units[i].currentTile);
                                }
                            }
                        }


                        // Barricades and the three trap kinds share the trapTiles highlight.
                        if (CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.Barricade
							|| CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.SpikeTrap
							|| CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.NetTrap
							|| CombatItemManager.Instance.CurrentItem.ItemType == InventoryItemType.CaltropTrap)
                        {
							foreach (CombatTileBehaviour ctb in trapTiles)
                            {
                                ctb.setMaterialToInWalkRange();
                                currentlydrawedtiles.Add(ctb);
                            }
                        }
						
						// During preparation a cannonball uses the trap tiles. During item
						// placement with at least one cannon, it shows rings 4 to 15 around the
						// first cannon and a line-of-sight preview to the hovered tile.
						if(CombatItemManager.Instance.CurrentItem.ItemType==InventoryItemType.Cannonball && CombatPreparationManager.Instance.InPreparationPhase)
						{
							foreach (CombatTileBehaviour ctb in trapTiles)
                            {
                                ctb.setMaterialToInWalkRange();
                                currentlydrawedtiles.Add(ctb);
                            }
						}
						else if(CombatItemManager.Instance.CurrentItem.ItemType==InventoryItemType.Cannonball && CombatItemManager.Instance.InItemPlacementPhase && CombatManager.Instance.cannons.Count>0)
						{
							CombatTileBehaviour safetextile=CombatManager.Instance.cannons[0].currentTile;
							List<CombatTileBehaviour> innercombattilebehaviours;
	        				List<CombatTileBehaviour> outercombattilebehaviours;
							int innerthreshold=3;
							int outerthreshold=15;
							GetRawHexesWithinDistance(safetextile,innerthreshold,outerthreshold,out innercombattilebehaviours, out outercombattilebehaviours);
							foreach (CombatTileBehaviour ctb in outercombattilebehaviours)
							{
                                ctb.setMaterialToInWalkRange();
                                currentlydrawedtiles.Add(ctb);
                            }
							
							if(CombatGUIManager.Instance.TileIsHoveredOver())
                            {
                                DrawLoSLine(safetextile, CombatGUIManager.Instance.currenthoverctb,false);
                            }
						}
						if(CombatItemManager.Instance.CurrentItem.ItemType==InventoryItemType.GoldenSpear)
						{
							// The golden spear highlights every walkable tile on the grid.
							foreach (CombatTileBehaviour ctb in alltiles)
                            {
                                if (ctb.tile.Iswalkable)
                                {
                                    ctb.setMaterialToInWalkRange();
                                    currentlydrawedtiles.Add(ctb);
                                }
                            }
						}
                    }
                    else
                    {
                        // The outer test already holds here, so this condition is true exactly
                        // when InPreparationPhase is set; the else branch is item placement with
                        // no item chosen.
                        if (CombatPreparationManager.Instance.InPreparationPhase || !CombatItemManager.Instance.InItemPlacementPhase)
                        { 
                            if (CombatPreparationManager.Instance.SelectedCharacter == null)
                            {
                                DrawRedAndBlueCharacterTiles();
                                DrawSpottedTrapsAsRed();
                            }
                            else
                            {
                                DrawRedAndBlueCharacterTiles();
                                DrawSpottedTrapsAsRed();

                                // With a character selected, walkable player-start tiles are drawn
                                // friendly over the unit colours, and the character's own tile
                                // gets the selected material last.
                                foreach (CombatTileBehaviour ctb in alltiles)
                                {
                                    if (ctb.tile.Iswalkable && ctb.tile.ContainsPlayerStart)
                                    {
                                        SetMaterialToFriendlyColor(ctb);
                                        currentlydrawedtiles.Add(ctb);
                                    }
                                }
                                CombatPreparationManager.Instance.SelectedCharacter.currentTile.setMaterialToSelectedUnit();
                                currentlydrawedtiles.Add(CombatPreparationManager.Instance.SelectedCharacter.currentTile);
                            }
                        }
                        else
                        {
                            DrawRedAndBlueCharacterTiles();
                            DrawSpottedTrapsAsRed();
                        }
                    }
                    // Drawn after the phase highlights so the hover material wins.
                    if (CombatGUIManager.Instance.TileIsHoveredOver())
                    {
                        CombatGUIManager.Instance.currenthoverctb.setMaterialToOnHover();
                        currentlydrawedtiles.Add(CombatGUIManager.Instance.currenthoverctb);
                    }
                }
                else
                {
                    // Combat. With no selected unit the board, or a hovered unit's reach, is
                    // shown. A selected unit shows its skill's targets and, on hover, a coloured
                    // path or a line of sight.
                    soStrategyCharacter unit = CombatManager.Instance.Currentunit;
                    string skillname = CombatManager.Instance.Currentskill;
                    if (unit == null && !CombatGUIManager.Instance.CharacterIsHoveredOver()) //no unit, no character hover
                    {
                        //place the unitholder, tiles are all walkbases
                        ClearDrawnHexes();
                        DrawRedAndBlueCharacterTiles();
                        DrawSpottedTrapsAsRed();
                    }
                    else if (unit == null && CombatGUIManager.Instance.CharacterIsHoveredOver()) //no unit, character hover
                    {
                        ClearDrawnHexes();
                        // The hovered unit's reach appears only after half a second of hovering.
                        // If the hovered prop has no soStrategyCharacter, the method returns
                        // before units and traps are redrawn.
                        if (CombatGUIManager.Instance.UnitHoverTime >= .5f)
                        {
                            soStrategyCharacter hoverunit = CombatGUIManager.Instance.currenthoverprop.GetComponent<soStrategyCharacter>();
                            if (hoverunit == null)
                                return;
                            //Check if npc, if this is a status effect modified value
                            List<CombatTileBehaviour> innercombattilebehaviours;
                            List<CombatTileBehaviour> outercombattilebehaviours;

                            int moverange = hoverunit.movesRemaining;
                            int maxrange = hoverunit.GetMaxMovementDistanceIncludingAction();

                            // For NPCs, maxMoves and twice maxMoves replace the remaining moves
                            // and the movement-plus-action maximum.
                            if (hoverunit.isNPC)
                            {
                                moverange = hoverunit.maxMoves;
                                maxrange = hoverunit.maxMoves * 2;
                            }

                            GetHexesWithinDistance(hoverunit.currentTile, moverange, maxrange, out innercombattilebehaviours, out outercombattilebehaviours);

                            // With an action left, inner tiles get the walk colour and outer tiles
                            // the attack colour. Without one, only the inner tiles are shown, in
                            // the attack colour.
                            if (hoverunit.actionsRemaining > 0)
                            {
                                foreach (CombatTileBehaviour ctb in innercombattilebehaviours)
                                {
                                    ctb.setMaterialToInWalkRange();
                                    currentlydrawedtiles.Add(ctb);
                                }
                                foreach (CombatTileBehaviour ctb in outercombattilebehaviours)
                                {
                                    ctb.setMaterialToInAttackRange();
                                    currentlydrawedtiles.Add(ctb);
                                }
                            }
                            else
                            {
                                foreach (CombatTileBehaviour ctb in innercombattilebehaviours)
                                {
                                    ctb.setMaterialToInAttackRange();
                                    currentlydrawedtiles.Add(ctb);
                                }
                            }
                        }
                        DrawRedAndBlueCharacterTiles();
                        DrawSpottedTrapsAsRed();
                        if (CombatGUIManager.Instance.TileIsHoveredOver())
                        {
                            CombatGUIManager.Instance.currenthoverctb.setMaterialToOnHover();
                            currentlydrawedtiles.Add(CombatGUIManager.Instance.currenthoverctb);
                        }
                    }
                    else //unit
                    {
                        ClearDrawnHexes();
                        TargetType invvalue = CombatManager.Instance.GetTargetTypeForSkill(skillname);
                        // Skills that need the unit to move into position show the same walk and
                        // attack ranges as the hover view, based on the unit's remaining moves.
                        if (skillname == "Melee Attack" || skillname == "Ranged Attack" || skillname == "Revive" || invvalue == TargetType.EnemyMelee || invvalue == TargetType.AllyMelee) //if its a position skill
                        {

                            List<CombatTileBehaviour> innercombattilebehaviours;
                            List<CombatTileBehaviour> outercombattilebehaviours;
                            int moverange = unit.movesRemaining;
                            int maxrange = unit.GetMaxMovementDistanceIncludingAction();
                            GetHexesWithinDistance(unit.currentTile, moverange, maxrange, out innercombattilebehaviours, out outercombattilebehaviours);
                            if (unit.actionsRemaining > 0)
                            {
                                foreach (CombatTileBehaviour ctb in innercombattilebehaviours)
                                {
                                    ctb.setMaterialToInWalkRange();
                                    currentlydrawedtiles.Add(ctb);
                                }
                                foreach (CombatTileBehaviour ctb in outercombattilebehaviours)
                                {
                                    ctb.setMaterialToInAttackRange();
                                    currentlydrawedtiles.Add(ctb);
                                }
                            }
                            else
                            {
                                foreach (CombatTileBehaviour ctb in innercombattilebehaviours)
                                {
                                    ctb.setMaterialToInAttackRange();
                                    currentlydrawedtiles.Add(ctb);
                                }
                            }
                        }
                        else if (skillname == "Smoke Bomb")
                        {
                            // Smoke Bomb and Hailstorm show every tile within 6 and 10 steps
                            // respectively, ignoring walkability.
                            List<CombatTileBehaviour> innercombattilebehaviours;
                            List<CombatTileBehaviour> outercombattilebehaviours;
                            int innerthreshold = 6;
                            int outerthreshold = 6;
                            GetRawHexesWithinDistance(unit.currentTile, innerthreshold, outerthreshold, out innercombattilebehaviours, out outercombattilebehaviours);
                            foreach (CombatTileBehaviour ctb in innercombattilebehaviours)
                            {
                                ctb.setMaterialToInWalkRange();
                                currentlydrawedtiles.Add(ctb);
                            }
                        }
                        else if (skillname == "Hailstorm")
                        {
                            List<CombatTileBehaviour> innercombattilebehaviours;
                            List<CombatTileBehaviour> outercombattilebehaviours;
                            int innerthreshold = 10;
                            int outerthreshold = 10;
                            GetRawHexesWithinDistance(unit.currentTile, innerthreshold, outerthreshold, out innercombattilebehaviours, out outercombattilebehaviours);
                            foreach (CombatTileBehaviour ctb in innercombattilebehaviours)
                            {
                                ctb.setMaterialToInWalkRange();
                                currentlydrawedtiles.Add(ctb);
                            }
                        }
						
                        //Special skill with requirements
                        if (skillname == "Feint" || skillname == "Rebuke")
                        {
							// Feint and Rebuke mark an enemy with focus only if the tile across
							// the enemy from path[path.Count-2], the tile from which the unit
							// would reach it, is walkable and unoccupied.
							List<soStrategyCharacter> possibleTargets=CombatManager.Instance.enemyunits;
							for(int i=0;i<possibleTargets.Count;i++)
							{
								if(possibleTargets[i].focus>0)
								{
									List<CombatTileBehaviour> path = instance.GetPath(unit.currentTile, possibleTargets[i].currentTile);
									if(path.Count>=2)
									{
										CombatTileBehaviour opposite=instance.GetOppositeTile(possibleTargets[i].currentTile, path[path.Count-2]);
										if(opposite!=null && opposite.tile.Iswalkable && !opposite.tile.IsOccupied)
										{
											SetMaterialToHostileColor(possibleTargets[i].currentTile);
											currentlydrawedtiles.Add(possibleTargets[i].currentTile);
										}
									}
								}
							}
                        }
                        else if (skillname == "Acrobatic Strike")
                        {
							// Acrobatic Strike needs the enemy adjacent (a two-tile path) and a
							// free, walkable tile opposite the enemy across the unit's own tile,
							// which is directly behind the unit.
							List<soStrategyCharacter> possibleTargets=CombatManager.Instance.enemyunits;
							for(int i=0;i<possibleTargets.Count;i++)
							{
								if(possibleTargets[i].focus>0)
								{
									List<CombatTileBehaviour> path = instance.GetPath(unit.currentTile, possibleTargets[i].currentTile);
									if(path.Count==2)
									{
										CombatTileBehaviour opposite=instance.GetOppositeTile(unit.currentTile, possibleTargets[i].currentTile);
										if(opposite!=null && opposite.tile.Iswalkable && !opposite.tile.IsOccupied)
										{
											SetMaterialToHostileColor(possibleTargets[i].currentTile);
											currentlydrawedtiles.Add(possibleTargets[i].currentTile);
										}
									}
								}
							}
                        }
						else if(skillname == "Throwing Knife")
						{
							List<CombatTileBehaviour> innerList =null;
							List<CombatTileBehaviour> outerList =null;
							// Throwing Knife marks hostile characters 2 to 3 steps away; the inner
							// radius of 1 is discarded and only the outer list is scanned.
							instance.GetRawHexesWithinDistance(unit.currentTile, 1,3, out innerList, out outerList);
							
							for(int i=0;i<outerList.Count;i++)
							{
								if(outerList[i].currentVisitorCharacter!=null)
								{
									if(outerList[i].currentVisitorCharacter.GetComponent<soStrategyCharacter>() != null)
									{
										if(outerList[i].currentVisitorCharacter.GetComponent<soStrategyCharacter>().isNPC!=unit.isNPC)
										{
											SetMaterialToHostileColor(outerList[i]);
											currentlydrawedtiles.Add(outerList[i]);
										}
									}
								}
							}
						}
                        //bleeding red tiles
                        else if ((invvalue == TargetType.EnemyMelee&& skillname != "Melee Attack") || (invvalue == TargetType.EnemyRanged && skillname != "Ranged Attack")) //if this attack can see enemies
                        {
							// Enemy-targeting skills other than the basic attacks mark every enemy
							// with focus, with no range or line-of-sight check.
							List<soStrategyCharacter> possibleTargets=CombatManager.Instance.enemyunits;
							for(int i=0;i<possibleTargets.Count;i++)
							{
								if(possibleTargets[i].focus>0)
								{
									SetMaterialToHostileColor(possibleTargets[i].currentTile);
									currentlydrawedtiles.Add(possibleTargets[i].currentTile);
								}
							}
                        }

                        else if (skillname == "Logistics") //if this skill can see you or him
                        {
                            // Logistics marks friendly units with focus that still have an action
                            // or a move left.
                            List<soStrategyCharacter> possibleTargets = CombatManager.Instance.friendlyunits;
                            for (int i = 0; i < possibleTargets.Count; i++)
                            {
                                if (possibleTargets[i].focus > 0)
                                {

                                    if (possibleTargets[i].actionsRemaining > 0 || possibleTargets[i].movesRemaining > 0)
                                    {
                                        SetMaterialToFriendlyColor(possibleTargets[i].currentTile);
                                        currentlydrawedtiles.Add(possibleTargets[i].currentTile);
                                    }
                                }
                            }
                        }
						else if (invvalue == TargetType.AllyMelee || invvalue==TargetType.AllyRanged) //if this attack can see allyes
                        {
							// Ally-targeting skills mark every friendly unit with focus.
							List<soStrategyCharacter> possibleTargets=CombatManager.Instance.friendlyunits;
							for(int i=0;i<possibleTargets.Count;i++)
							{
								if(possibleTargets[i].focus>0)
								{
									SetMaterialToFriendlyColor(possibleTargets[i].currentTile);
									currentlydrawedtiles.Add(possibleTargets[i].currentTile);
								}
							}
                        }
                        else if (skillname == "Revive")
                        {
                            // Marks unoccupied tiles that hold a dead friendly unit.
                            DrawBlueCharacterTilesWhereDeadAllies();
                        }
                        else if (skillname != "Interrupt") //highlight everyone in battle red and blue and highlight the traps this character has seen
                        {
                            // Every other skill except Interrupt falls back to showing units and
                            // spotted traps; Interrupt draws none of them.
                            DrawRedAndBlueCharacterTiles();
                            DrawSpottedTrapsAsRed();
                        }

                        if (CombatGUIManager.Instance.CharacterIsHoveredOver())
                        {
                            soStrategyCharacter hoverunit = CombatGUIManager.Instance.currenthoverprop.GetComponent<soStrategyCharacter>();
                            if ((invvalue == TargetType.AllyMelee && hoverunit.isNPC == unit.isNPC) || (invvalue == TargetType.EnemyMelee && hoverunit.isNPC != unit.isNPC))
                            {
                                // Colours the path to the hovered unit: indices below middle are
                                // yellow, indices below end are orange and the rest are red. Index
                                // 0 is counted, so movesRemaining + 1 tiles fit in the yellow
                                // part. Example: 3 moves and a maximum of 6 give middle 4 and end
                                // 7, so a 9-tile path is 4 yellow, 3 orange and 2 red. A path
                                // exactly one tile longer than the moves keeps its last tile, the
                                // target, yellow.
                                List<CombatTileBehaviour> path = GetPath(unit.currentTile, hoverunit.currentTile);
                                int middle = unit.movesRemaining + 1;
                                if (path.Count == unit.movesRemaining + 2)
                                {
                                    middle++;
                                }
                                // With no action left, orange starts at index 0. A maximum
                                // distance of 0 makes end 0, so the whole path is red.
                                if (unit.actionsRemaining <= 0)
                                    middle = 0;
                                int end = unit.GetMaxMovementDistanceIncludingAction() + 1;
                                if (end == 1)
                                    end = 0;
                                List<CombatGridPathColor> colorList = new List<CombatGridPathColor>();
                                for (int i = 0; i < path.Count; i++)
                                {
                                    if (i >= end)
                                        colorList.Add(CombatGridPathColor.Red);
                                    else if (i >= middle)
                                        colorList.Add(CombatGridPathColor.Orange);
                                    else
                                        colorList.Add(CombatGridPathColor.Yellow);
                                }
                                DrawPhysicalLines(path, colorList);
                            }
                            else if ((invvalue == TargetType.EnemyRanged && hoverunit.isNPC != unit.isNPC) || (invvalue == TargetType.AllyRanged && hoverunit.isNPC == unit.isNPC))
                            {
                                // These four skills pass allModes as true, so the display also
                                // gets the cover ray result; other ranged skills get no cover.
                                if (skillname == "Ranged Attack" || skillname == "Quick Shot" || skillname == "Aimed Shot" || skillname == "Poison Sting")
                                {
                                    DrawLoSLine(unit.currentTile, hoverunit.currentTile, true);
                                }
                                else
                                {
                                    DrawLoSLine(unit.currentTile, hoverunit.currentTile, false);
                                }
                            }
                        }
                        else if (CombatGUIManager.Instance.TileIsHoveredOver()) //if you're hovering over a tile
                        {

                            // Tile hover shows the coloured path for the position skills only, and
                            // here the extra yellow tile applies to Revive alone.
                            if(skillname == "Melee Attack" || skillname == "Ranged Attack" || skillname == "Revive")
                            {
                                CombatTileBehaviour hovertile = CombatGUIManager.Instance.currenthoverctb;
                                List<CombatTileBehaviour> path = GetPath(unit.currentTile, hovertile);

                                int middle = unit.movesRemaining+1;
                                if (skillname == "Revive" && path.Count == unit.movesRemaining + 2)
                                {
                                    middle++;
                                }

                                if(unit.actionsRemaining<=0)
                                    middle = 0;

                                int end = unit.GetMaxMovementDistanceIncludingAction()+1;
                                if (end == 1)
                                    end = 0;

                                List<CombatGridPathColor> colorList = new List<CombatGridPathColor>();
                                for (int i = 0; i < path.Count; i++)
                                {
                                    if (i >= end)
                                        colorList.Add(CombatGridPathColor.Red);
                                    else if (i >= middle)
                                        colorList.Add(CombatGridPathColor.Orange);
                                    else
                                        colorList.Add(CombatGridPathColor.Yellow);
                                }
                                DrawPhysicalLines(path, colorList);
                            }
                        }
						
						if(CombatGUIManager.Instance.TileIsHoveredOver())
						{
							// Smoke Bomb also previews a line of sight to the hovered tile,
							// without the cover check.
							if(skillname== "Smoke Bomb")
							{
								DrawLoSLine(unit.currentTile, CombatGUIManager.Instance.currenthoverctb,false);
							}
						}
						
                        //the selected unit always gets his tile highlighted
                        if (CombatGUIManager.Instance.TileIsHoveredOver())
                        {
                            CombatGUIManager.Instance.currenthoverctb.setMaterialToOnHover();
                            currentlydrawedtiles.Add(CombatGUIManager.Instance.currenthoverctb);
                        }
                        // Drawn after the hover highlight, so when the hovered tile is the unit's
                        // own tile the selected material wins.
                        CombatManager.Instance.Currentunit.currentTile.setMaterialToSelectedUnit();
                        currentlydrawedtiles.Add(CombatManager.Instance.Currentunit.currentTile);

                    }
                }
            }

        }
        else
        {
            // Off the player's turn, every highlight is removed.
            ClearDrawnHexes();
        }
    }

	/// <summary>
	/// Marks each unoccupied tile holding at least one dead non-NPC character; break keeps it to
	/// one entry per tile.
	/// </summary>
	protected virtual void DrawBlueCharacterTilesWhereDeadAllies()
    {
        for (int i = 0; i < alltiles.Count; i++)
        {
            List<soStrategyCharacter> deadcharacters = alltiles[i].deadcharacters;
            for (int j = 0; j < deadcharacters.Count; j++)
            {
                if (!deadcharacters[j].isNPC && !alltiles[i].tile.IsOccupied)
                {
                    SetMaterialToFriendlyColor(alltiles[i]);
                    currentlydrawedtiles.Add(alltiles[i]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Marks enemy tiles hostile and friendly tiles friendly, skipping units whose focus is 0 or
    /// less. Friendly colours are applied second, so a tile in both lists ends friendly.
    /// </summary>
    protected virtual void DrawRedAndBlueCharacterTiles() {
        List<soStrategyCharacter> enemyUnits = CombatManager.Instance.enemyunits;
        for (int i = 0; i < enemyUnits.Count; i++)
        {
            if (enemyUnits[i].focus > 0)
            {
                SetMaterialToHostileColor(enemyUnits[i].currentTile);
                currentlydrawedtiles.Add(enemyUnits[i].currentTile);
            }
        }
        List<soStrategyCharacter> friendlyUnits = CombatManager.Instance.friendlyunits;
        for (int i = 0; i < friendlyUnits.Count; i++)
        {
            if (friendlyUnits[i].focus > 0)
            {
                SetMaterialToFriendlyColor(friendlyUnits[i].currentTile);
                currentlydrawedtiles.Add(friendlyUnits[i].currentTile);
            }
        }
    }

    /// <summary>
    /// Marks tiles whose trap belongs to an NPC and is visible. Player traps and hidden enemy traps
    /// stay unmarked.
    /// </summary>
    protected virtual void DrawSpottedTrapsAsRed() {
        foreach (CombatTileBehaviour ctb in alltiles)
        {
            if (ctb.currentVisitorTrap != null && ctb.currentVisitorTrap.GetComponent<soTrap>())
            {
                soTrap trap = ctb.currentVisitorTrap.GetComponent<soTrap>();
                if (trap.belongsToNPC && trap.visible)
                {
                    SetMaterialToHostileColor(ctb);
                    currentlydrawedtiles.Add(ctb);
                }
            }
        }
    }

	//orange tiles for ones that take you over the end point, red for path length-1 = end
    protected void DrawPhysicalLines(List<CombatTileBehaviour> path, List<CombatGridPathColor> pathColors) {
		
        // Replaces the previous arrows with one Line clone per path tile, flattened to the ground
        // origin's height and given a direction material from its neighbours on the path.
        // pathColors needs an entry for every path tile.
        if (lineholder != null)
        {
            Destroy(lineholder);
        }

        lineholder = (GameObject)Instantiate(emptyparent);

        Vector3  
            pos = Ground.transform.position;
        lineholder.transform.position = pos;
        for (int i = 0; i < path.Count; i++)
        {
            CombatHexTile tile = path[i].tile;
            GameObject currentLine = (GameObject)Instantiate(Line);
            currentLine.transform.localScale = new Vector3(700, .1f, 700);
            // Turns logical X and Y back into a grid column with X + Y/2, as DrawPath does.
            Vector2 gridPos = new Vector2((tile.X + tile.Y / 2), tile.Y);
            currentLine.transform.position = calcWorldCoord(gridPos);
            currentLine.transform.position = new Vector3(currentLine.transform.position.x, pos.y, currentLine.transform.position.z);

            // A single-tile path has no direction to show, so it keeps the Line prefab's own
            // material.
            if (path.Count > 1)
            {
                if (i == 0)
                {
                    // (-100,-100) is the sentinel GetDirectionMaterial checks for the missing side
                    // of the first and last tiles.
                    currentLine.renderer.material = GetDirectionMaterial(new Point(-100,-100), tile.Location, path[i + 1].tile.Location, pathColors[i]);
                }
                else if (i == path.Count - 1)
                {
                    currentLine.renderer.material = GetDirectionMaterial(path[i - 1].tile.Location, tile.Location, new Point(-100, -100), pathColors[i]);
                }
                else
                {
                    currentLine.renderer.material = GetDirectionMaterial(path[i - 1].tile.Location, tile.Location, path[i + 1].tile.Location, pathColors[i]);
                }
            }
            currentLine.transform.tag="PathLine";
            currentLine.transform.parent = lineholder.transform;
            

            
        }
   
    }

    /// <summary>
    /// Resets from the front until the list is empty; a duplicate entry is simply reset again.
    /// </summary>
    protected void ClearDrawnHexes() { //reset the materials of all drawn tiles
        while (currentlydrawedtiles.Count > 0)
        {
            currentlydrawedtiles[0].setMaterialToDefault();
             currentlydrawedtiles.RemoveAt(0);
        }
    }

    /// <summary>
    /// Picks and removes a random element, drawing from the caller's list without replacement.
    /// Random.Range with ints excludes the upper bound, giving indices 0 to Count-1, and the list
    /// must not be empty.
    /// </summary>
    public static CombatTileBehaviour GetRandomHexFromList(List<CombatTileBehaviour> tiles)
    {

        int currentI = UnityEngine.Random.Range(0, tiles.Count);
        var transform = tiles[currentI];
        tiles.RemoveAt(currentI);
        return transform;
    }
	
	/// <summary>
	/// Shows a dashed line-of-sight preview from origin to destination. An existing display is kept
	/// while its LoSDisplayer says it still matches origin, destination and skill; otherwise it is
	/// destroyed and rebuilt. Two rays are cast: one to the destination's LoS point with the
	/// default mask and one to its cover point with every layer. Each records whether anything
	/// blocks and the nearest blocking distance.
	/// </summary>
	protected void DrawLoSLine(CombatTileBehaviour origin, CombatTileBehaviour destination, bool allModes)
    {
        string skillname = CombatManager.Instance.Currentskill;
		// With the skill string "Null" during item placement, the current item's type name is used
		// as the skill name for the display.
		if(skillname=="Null" && CombatItemManager.Instance.InItemPlacementPhase && CombatItemManager.Instance.CurrentItem!=null)
		{
			skillname=CombatItemManager.Instance.CurrentItem.ItemType.ToString();
		}
        // losholder is set to null before Destroy, because Destroy takes effect only at the end of
        // the frame and the field would otherwise still point at the old display.
        if (losholder != null && losholder.GetComponent<LoSDisplayer>().CheckForDestruction(origin,destination,skillname))
        {
			GameObject toDestroy=losholder;
			losholder=null;
            Destroy(toDestroy.gameObject);
        }
		else if(losholder != null && !losholder.GetComponent<LoSDisplayer>().CheckForDestruction(origin, destination,skillname))
		{
			return;
		}
		
		
		//Setting origins
		RaycastHit[] hits;
		bool blocked =false;
		float distanceblocked =99999;
		Vector3 origin1 = origin.GetLoSPosition();
		Vector3 dest = destination.GetLoSPosition();
		soStrategyCharacter firstcharacter=null;
		soStrategyCharacter secondcharacter=null;
		// The characters on both end tiles are left out of the blocking checks. A barricade on an
		// end tile is used in their place through its own soStrategyCharacter component.
		if(origin.currentVisitorCharacter!=null && origin.currentVisitorCharacter.GetComponent<soStrategyCharacter>()!=null)
		{
			firstcharacter=origin.currentVisitorCharacter.GetComponent<soStrategyCharacter>();
		}
		else if(origin.currentVisitorTrap!=null && origin.currentVisitorTrap.GetComponent<soBarricade>()!=null)
		{
			firstcharacter=origin.currentVisitorTrap.GetComponent<soStrategyCharacter>();
		}
		if(destination.currentVisitorCharacter!=null && destination.currentVisitorCharacter.GetComponent<soStrategyCharacter>()!=null)
		{
			secondcharacter=destination.currentVisitorCharacter.GetComponent<soStrategyCharacter>();
		}
		else if(destination.currentVisitorTrap!=null && destination.currentVisitorTrap.GetComponent<soBarricade>()!=null)
		{
			secondcharacter=destination.currentVisitorTrap.GetComponent<soStrategyCharacter>();
		}
		
		// Hits named Projectile* or tagged CameraTarget* never block. blocked records whether
		// anything else was hit, and distanceblocked the nearest hit distance from origin1.
		hits = Physics.RaycastAll(origin1, dest-origin1, (dest-origin1).magnitude);//dosn't pass through trees or walls
		for (int i = 0; i < hits.Length; i++) {
			GameObject checkObstacle = hits[i].transform.gameObject;
			if(firstcharacter==null || checkObstacle!=firstcharacter.gameObject)
			{
				if(secondcharacter==null || checkObstacle!=secondcharacter.gameObject)
				{
					if(!checkObstacle.name.StartsWith("Projectile") && !checkObstacle.tag.StartsWith("CameraTarget"))
					{
						blocked=true;
						float distnow=Vector3.Distance(origin1, hits[i].point);
						if(distnow<distanceblocked)
						{
							distanceblocked=distnow;
						}
					}
				}		
			}
			
		}
		

		bool coverblocked =false;
		float coverdistanceblocked =99999;
		dest = destination.GetLoSCoverPosition();
		
		LayerMask mask = new LayerMask();
		mask.value = 0;
		mask = ~mask;
		// Same filtering as the first ray, but aimed at the cover point with a mask of every
		// layer; the results go to the cover fields.
		hits = Physics.RaycastAll(origin1, dest-origin1, (dest-origin1).magnitude,mask);//dosn't pass through barricades,trees or walls
		for (int i = 0; i < hits.Length; i++) {
			GameObject checkObstacle = hits[i].transform.gameObject;
			if(firstcharacter==null || checkObstacle!=firstcharacter.gameObject)
			{
				if(secondcharacter==null || checkObstacle!=secondcharacter.gameObject)
				{
					if(!checkObstacle.name.StartsWith("Projectile") && !checkObstacle.tag.StartsWith("CameraTarget"))
					{
						coverblocked=true;
						float distnow=Vector3.Distance(origin1, hits[i].point);
						if(distnow<coverdistanceblocked)
						{
							coverdistanceblocked=distnow;
						}
					}
				}		
			}
			
		}
		
		//Setting up drawing the line
		float startingpoint =0;
		
		float stepping=3f;
		Vector3 origin2 = origin.GetCenterTerrainPosition()+Vector3.up*2.5f;
		Vector3 dest2 = destination.GetCenterTerrainPosition()+Vector3.up*2.5f;
		Vector3 distance = (dest2-origin2);
		Vector3 direction=distance.normalized;
		
		float totaldistance = distance.magnitude;
		
		
		// Created only after any old display has been destroyed, so at most one preview is kept in
		// losholder.
		losholder=(GameObject)Instantiate(losdisplayer);
		
		if(allModes)
		{
			losholder.GetComponent<LoSDisplayer>().SetInfo(origin2,dest2,blocked,distanceblocked,coverblocked,coverdistanceblocked,stepping,skillname,origin,destination);
		}
		else
		{
			// Without allModes the cover result is replaced by "not blocked" at a far distance, so
			// only the plain ray counts.
			losholder.GetComponent<LoSDisplayer>().SetInfo(origin2,dest2,blocked,distanceblocked,false,999999,stepping,skillname,origin,destination);
			
		}
		

		//draw the line in 
        while (startingpoint <= totaldistance)
        {
			Vector3 striketarget = origin2+direction*startingpoint;
            GameObject currentLine = (GameObject)Instantiate(goodLOS,striketarget,Quaternion.LookRotation(direction));

            currentLine.transform.parent = losholder.transform;
			startingpoint +=stepping;
        }
    }
	
	public void toggleGoal (string eventTag, bool state)
	{
		
	}
	
	/// <summary>
	/// Each frame, asks the existing preview whether it still matches the current unit, or the
	/// first cannon while a cannonball is being placed, and the hovered tile. null is passed when
	/// there is no origin or no destination, and the preview is destroyed when it reports a
	/// mismatch.
	/// </summary>
	void Update()
	{
		if(losholder != null)
		{
			
			CombatTileBehaviour origin = null;
            if (CombatManager.Instance.Currentunit != null)
            {
                origin = CombatManager.Instance.Currentunit.currentTile;
            }
			else if(CombatItemManager.Instance.InItemPlacementPhase && CombatItemManager.Instance.CurrentItem!=null  && CombatItemManager.Instance.CurrentItem.ItemType==InventoryItemType.Cannonball)
			{
				// Reached only while a cannonball is being placed; it needs at least one entry in
				// CombatManager.cannons.
				origin=CombatManager.Instance.cannons[0].currentTile;
			}

			CombatTileBehaviour dest = null;
            if (CombatGUIManager.Instance.TileIsHoveredOver())
            {
                dest = CombatGUIManager.Instance.currenthoverctb;
            }
			
			string skillname = CombatManager.Instance.Currentskill;
			if(skillname=="Null" && CombatItemManager.Instance.InItemPlacementPhase && CombatItemManager.Instance.CurrentItem!=null)
			{
				skillname=CombatItemManager.Instance.CurrentItem.ItemType.ToString();
			}
			
			if(losholder.GetComponent<LoSDisplayer>().CheckForDestruction(origin, dest,skillname))
        	{
				GameObject toDestroy=losholder;
				losholder=null;
            	Destroy(toDestroy.gameObject);
        	}
		}
		
	}
	
	/// <summary>
	/// Chooses an arrow material from the directions to the previous and next path tiles. Red end
	/// tiles use EndBad, and other end tiles use the End or EndMeh cap facing their single
	/// neighbour. Middle tiles try the key before_after and fall back to after_before, so only one
	/// ordering of each pair needs storing. Example: before S and after N misses "S_N" and returns
	/// "N_S".
	/// </summary>
	private Material GetDirectionMaterial(Point pointBefore,Point point, Point pointAfter,CombatGridPathColor pathColor)
	{
		Point NONE = new Point(-100,-100);
		string nameBefore=string.Empty;
		string nameAfter=string.Empty;
		// First tile: only the direction to the next tile is known.
		if (pointBefore.x == NONE.x && pointBefore.y == NONE.y)//first one
		{
			if (pathColor == CombatGridPathColor.Red)
				return directionTextures["EndBad"];
			else {
				nameAfter = positionNeighboursAngle[ GetAngle(point, pointAfter)];
                if (pathColor == CombatGridPathColor.Yellow)
                {
					switch (nameAfter)
					{
						case "N":
							return directionTextures["EndN"];
						case "NE":
							return directionTextures["EndNE"];
						case "SE":
							return directionTextures["EndSE"];
						case "S":
							return directionTextures["EndS"];
						case "SW":
							return directionTextures["EndSW"];
						case "NW":
							return directionTextures["EndNW"];
					}
                }
                else
                {
					
					switch (nameAfter)
					{
						case "N":
							return directionTextures["EndMehN"];
						case "NE":
							return directionTextures["EndMehNE"];
						case "SE":
							return directionTextures["EndMehSE"];
						case "S":
							return directionTextures["EndMehS"];
						case "SW":
							return directionTextures["EndMehSW"];
						case "NW":
							return directionTextures["EndMehNW"];
					}
                }
			}
		} else if (pointAfter.x == NONE.x && pointAfter.y == NONE.y)//last one
		{
			// Last tile: the cap faces back toward the previous tile.
			if (pathColor == CombatGridPathColor.Red)
				return directionTextures["EndBad"];
			else {
				nameBefore = positionNeighboursAngle[ GetAngle(point, pointBefore)];
                if (pathColor == CombatGridPathColor.Yellow)
                {
					switch (nameBefore)
					{
						case "N":
							return directionTextures["EndN"];
						case "NE":
							return directionTextures["EndNE"];
						case "SE":
							return directionTextures["EndSE"];
						case "S":
							return directionTextures["EndS"];
						case "SW":
							return directionTextures["EndSW"];
						case "NW":
							return directionTextures["EndNW"];
					}
                }
                else
                {
					switch (nameBefore)
					{
						case "N":
							return directionTextures["EndMehN"];
						case "NE":
							return directionTextures["EndMehNE"];
						case "SE":
							return directionTextures["EndMehSE"];
						case "S":
							return directionTextures["EndMehS"];
						case "SW":
							return directionTextures["EndMehSW"];
						case "NW":
							return directionTextures["EndMehNW"];
					}
                }
			}
		} else { //in loops
            // Middle tile: both neighbours are named, and the colour picks the variant.
            nameBefore = positionNeighboursAngle[ GetAngle(point, pointBefore)];
            nameAfter = positionNeighboursAngle[ GetAngle(point, pointAfter)];
            if (pathColor == CombatGridPathColor.Red)
            {
                    // Red tiles take the Bad variant in whichever ordering is stored.
                    return directionTextures.ContainsKey(nameBefore + "_" + nameAfter + "Bad") ? directionTextures[nameBefore + "_" + nameAfter + "Bad"] : directionTextures[nameAfter + "_" + nameBefore + "Bad"];
            }
            else
            {
                if (pathColor == CombatGridPathColor.Yellow)
                {
					return directionTextures.ContainsKey(nameBefore + "_" + nameAfter) ? directionTextures[nameBefore + "_" + nameAfter]:directionTextures[nameAfter + "_" + nameBefore];
                }
                else
                {
                    // Orange tiles test the plain key, then read the Meh entry in that same
                    // ordering; Init stores Meh entries for every plain pair.
                    return directionTextures.ContainsKey(nameBefore + "_" + nameAfter) ? directionTextures[nameBefore + "_" + nameAfter + "Meh"] : directionTextures[nameAfter + "_" + nameBefore+"Meh"];
                }
            }
		}
			Debug.Log("Null texture? ");
			return null;
	}
	
	/// <summary>
	/// Signed angle in degrees from the x axis to the step from p2 to p1, with point y mapped to
	/// world z. The sign is positive when p2.y is greater than p1.y, because axis is Cross(up,
	/// right) = (0,0,-1). Example: p1 (0,0) and p2 (1,0) give forward (-1,0,0), an angle of 180 and
	/// sign -1, so -180, which positionNeighboursAngle maps to S.
	/// </summary>
	private float GetAngle(Point p1, Point p2)
	{
        Vector3 axis = Vector3.Cross(Vector3.up, Vector3.right);
        Vector3 forward = new Vector3(p1.x - p2.x, 0, p1.y - p2.y);
        //Angle den Vector3.right
        float angle = Vector3.Angle(Vector3.right, forward);

        float sign = (Vector3.Dot(forward, axis) > 0.0f)?1.0f: -1.0f;
        float signed_angle = sign * angle;
        return signed_angle;

    }

    /// <summary>
    /// Parses "x,y" pairs separated by '_' into start points: "3,4_5,6" gives (3,4) and (5,6). A
    /// malformed pair throws from int.Parse or from the array index. It appends to instance's list,
    /// so Awake must already have set instance.
    /// </summary>
    protected void GenerateStatingPlayerTilesPositions(string positions)
    {
        string[] tilepositions = positions.Split('_');
        CombatGridManager ldm = instance;
        foreach (string tile in tilepositions)
        {
            string[] sthings = tile.Split(',');
            Point p = new Point(int.Parse(sthings[0]), int.Parse(sthings[1]));
            ldm.listPlayerStarts.Add(p);
        }
    }
	
	/// <summary>
	/// Same parsing as the player version, appended to instance's enemy start list.
	/// </summary>
	protected void GenerateStatingEnemiesTilesPositions(string positions)
    {
        string[] tilepositions = positions.Split('_');
        CombatGridManager ldm = instance;
        foreach (string tile in tilepositions)
        {
            string[] sthings = tile.Split(',');
            Point p = new Point(int.Parse(sthings[0]), int.Parse(sthings[1]));
            ldm.listEnemieStarts.Add(p);
        }
    }

    /// <summary>
    /// Same "x,y_x,y" parsing into the wall set; repeated points collapse.
    /// </summary>
    protected void GenerateUnwalkableTilesPositions(string positions)
    {
        string[] tilepositions = positions.Split('_');
        foreach (string tile in tilepositions)
        {
            string[] sthings = tile.Split(',');
            Point p = new Point(int.Parse(sthings[0]), int.Parse(sthings[1]));
            unwalkables.Add(p);
        }
    }

    /// <summary>
    /// Same parsing into the barricade set.
    /// </summary>
    protected void GenerateBarricadesTilesPositions(string positions)
    {
        string[] tilepositions = positions.Split('_');
        foreach (string tile in tilepositions)
        {
            string[] sthings = tile.Split(',');
            Point p = new Point(int.Parse(sthings[0]), int.Parse(sthings[1]));
            listBarricades.Add(p);
        }
    }

    /// <summary>
    /// Same parsing into the net trap set.
    /// </summary>
    protected void GenerateNetTrapTilesPositions(string positions)
    {
        string[] tilepositions = positions.Split('_');
        foreach (string tile in tilepositions)
        {
            string[] sthings = tile.Split(',');
            Point p = new Point(int.Parse(sthings[0]), int.Parse(sthings[1]));
            listNetTraps.Add(p);
        }
    }

    /// <summary>
    /// Same parsing into the nail trap set.
    /// </summary>
    protected void GenerateNailTrapTilesPositions(string positions)
    {
        string[] tilepositions = positions.Split('_');
        foreach (string tile in tilepositions)
        {
            string[] sthings = tile.Split(',');
            Point p = new Point(int.Parse(sthings[0]), int.Parse(sthings[1]));
            listNailTraps.Add(p);
        }
    }

    /// <summary>
    /// Same parsing into the spike trap set.
    /// </summary>
    protected void GenerateSpikeTrapTilesPositions(string positions)
    {
        string[] tilepositions = positions.Split('_');
        foreach (string tile in tilepositions)
        {
            string[] sthings = tile.Split(',');
            Point p = new Point(int.Parse(sthings[0]), int.Parse(sthings[1]));
            listSpikeTraps.Add(p);
        }
    }

    /// <summary>
    /// Same parsing into the cover point set.
    /// </summary>
    protected void GenerateCoverPointsTilesPositions(string positions)
    {
        string[] tilepositions = positions.Split('_');
        foreach (string tile in tilepositions)
        {
            string[] sthings = tile.Split(',');
            Point p = new Point(int.Parse(sthings[0]), int.Parse(sthings[1]));
            listCoverPoints.Add(p);
        }
    }

    /// <summary>
    /// Same parsing into the escape zone set.
    /// </summary>
    protected void GenerateEscapeZonesTilesPositions(string positions)
    {
        string[] tilepositions = positions.Split('_');
        foreach (string tile in tilepositions)
        {
            string[] sthings = tile.Split(',');
            Point p = new Point(int.Parse(sthings[0]), int.Parse(sthings[1]));
            listEscapeZones.Add(p);
        }
    }

    #region Enums

    /// <summary>
    /// Its members name the nine two-direction pairs that Init uses as key stems in
    /// directionTextures.
    /// </summary>
    public enum NextTileDirection
    {

        N_S,

        N_SE,

        NW_NE,

        NW_S,

        NW_SE,

        S_NE,

        SW_N,

        SW_NE,

        SW_SE
    }

    #endregion

    /// <summary>
    /// Friendly tile colour used by RedrawHexes and the draw helpers; SetMaterialToHostileColor
    /// below gives the hostile one.
    /// </summary>
    protected void SetMaterialToFriendlyColor(CombatTileBehaviour ctb)
    {
		ctb.setMaterialToBlueCharacter();
    }

    protected void SetMaterialToHostileColor(CombatTileBehaviour ctb)
    {
		ctb.setMaterialToRedCharacter();
    }
}
