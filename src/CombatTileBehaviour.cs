/*
 * Per-hex component for a combat grid that records what sits on its hex (a character, a trap or
 * barricade, a cannon, a torch, fire, a banner, a net, spears and dead characters) and swaps the
 * renderer's material to show highlight states. The character, trap and cannon setters keep the
 * shared tile model's IsOccupied flag in step with those occupants. Unity's mouse callbacks
 * forward to MouseOver and MouseExit. MouseOver first reports the hover to CombatGUIManager, then
 * acts on the grid manager's current parser option: editing options toggle one tile feature per
 * click, while Play routes left clicks to item placement, preparation or CombatManager. The
 * terrain helpers raycast downward to find ground height for placement and line-of-sight points.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatTileBehaviour : MonoBehaviour 
{	
	/// <summary>
	/// Data model for this hex, whose IsOccupied, Iswalkable and Contains* flags the setters and
	/// editing cases write. It must be assigned before any occupant setter or editing click runs,
	/// because those dereference it without a check.
	/// </summary>
	public CombatHexTile tile;
	/// <summary>
	/// Base material that changeColor assigns and then tints, so tinted states share one material
	/// with different colours.
	/// </summary>
	public Material OpaqueMaterial; 
	public Material defaultMaterial;
	/// <summary>
	/// Each of the walk-range, attack-range, red and blue materials below has a hover twin.
	/// setMaterialToOnHover chooses the twin by matching the current material's name.
	/// </summary>
	public Material OnMouseOverMaterial;
	public Material OnMouseSelectedMaterial;
	public Material InWalkRangeMaterial;
	public Material InWalkRangeHoverMaterial;
	public Material InAttackRangeMaterial;
	public Material InAttackRangeHoverMaterial;
	public Material RedCharacterMaterial;
	public Material RedCharacterHoverMaterial; 
	public Material BlueCharacterMaterial;
	public Material BlueCharacterHoverMaterial;
	public Material PossiblePathMaterial;
	public Material SelectedUnitMaterial;
	public Material coverPointMaterial;
	public Material escapeZonesMaterial;
	public GameObject escapeZoneParticle;
	[HideInInspector]
	public GameObject _spikeTrapGO;
	[HideInInspector]
	public GameObject _netTrapGO;
	[HideInInspector]
	public GameObject _nailTrapGO;
	[HideInInspector]
	public GameObject _barricadeGO;
	public bool smartOptionsActive = false;
	public bool goal = false;
	
	/// <summary>
	/// When true, MouseOver does not save prevMaterial for this tile.
	/// </summary>
	private bool containsEvent = false;
	public bool ContainsEvent {
		get
		{ 
			return this.containsEvent;
		}
		set{
			this.containsEvent = value;
		}
	}
	
	protected GameProp _currentVisitorCharacter = null;
	public GameProp currentVisitorCharacter
	{
		get{
			return _currentVisitorCharacter;
		}
		// A non-null character always marks the tile occupied. Clearing it frees the tile only if
		// the trap slot is empty or holds an soTrap, so a blocking object in that slot (such as a
		// barricade) keeps the tile occupied. The cannon slot is not consulted here.
		set {
			if(value != null)
			{
				tile.IsOccupied = true;
			}
			else
			{
				if(currentVisitorTrap == null || currentVisitorTrap.GetComponent<soTrap>() != null)
					tile.IsOccupied = false;
			}
			_currentVisitorCharacter = value;
		}
	}	

	protected GameProp _currentVisitorTrap = null;
	public GameProp currentVisitorTrap
	{
		get{
			return _currentVisitorTrap;
		}
		// Only objects without an soTrap component mark the tile occupied, so ordinary traps leave
		// it passable. Assigning an soTrap never resets IsOccupied to false. Clearing frees the
		// tile only when no character stands on it.
		set {
			if(value != null)
			{
				if(value.GetComponent<soTrap>() == null)
				{
					Debug.Log("Setting current visitor to " + value.name);
					tile.IsOccupied = true;
				}
			}
			else
			{
				if(currentVisitorCharacter == null)
				{
					tile.IsOccupied = false;
				}
			}
			_currentVisitorTrap = value;
		}
	}
	
	protected soTorch torchVisitor = null;
	public soTorch TorchVisitor
	{
		get{
			return this.torchVisitor;
		}
		set {
			this.torchVisitor = value;
		}
	}
	
	protected soCannon cannonVisitor = null;
	public soCannon CannonVisitor
	{
		get{
			return this.cannonVisitor;
		}
		set {
			// Setting a cannon marks the tile occupied, but clearing it to null leaves IsOccupied
			// unchanged.
			this.cannonVisitor = value;
			if(value != null)
			{
				tile.IsOccupied = true;
			}
		}
	}

	protected soFire fireVisitor = null;
	public soFire FireVisitor
	{
		get{
			return this.fireVisitor;
		}
		set {
			this.fireVisitor = value;
		}
	}
	
	protected soBanner bannerVisitor = null;
	public soBanner BannerVisitor
	{
		get{
			return this.bannerVisitor;
		}
		set {
			this.bannerVisitor = value;
		}
	}
	
	protected NetVisual netVisitor = null;
	public NetVisual NetVisitor
	{
		get{
			return this.netVisitor;
		}
		set {
			netVisitor = value;
		}
	}

	/// <summary>
	/// Replaced by a fresh two-slot array in Awake.
	/// </summary>
	protected soGoldenSpear[] goldenSpearVisitors = null;
	public soGoldenSpear[] GoldenSpearVisitors
	{
		get{
			return this.goldenSpearVisitors;
		}
		set {
			goldenSpearVisitors = value;
		}
	}
	
	/// <summary>
	/// Appended by CharacterDied and searched in insertion order by GetFirstDeadCharacter.
	/// </summary>
	public List<soStrategyCharacter> deadcharacters;

	/// <summary>
	/// Captured in MouseOver before hover highlighting for walkable tiles that are neither origin
	/// nor destination and hold no event.
	/// </summary>
	protected Material prevMaterial;
	
	public static Color DefaultColour = new Color(1,127/255f,0,127/255f);
	/// <summary>
	/// Shared by every tile. The first Awake that finds it unset supplies its own defaultMaterial,
	/// and setMaterialToDefault uses this shared value rather than the instance field.
	/// </summary>
	public static Material DefaultMaterial = null;

	private string tagEvent = "";
    public bool showPositionOnConsole = false;
    /// <summary>
    /// Filled lazily on the first MouseOver call.
    /// </summary>
    protected CombatGridManager GM = null;
    private GamePlay GPlay = null;
    
    private Color orange = new Color(1,127/255f,0,127/255f);
	
	/// <summary>
	/// Runs before Start, so the lists exist before any death or spear assignment made from Start.
	/// </summary>
	private void Awake()
	{
		if(!DefaultMaterial){
			DefaultMaterial = defaultMaterial;
		}
		deadcharacters = new List<soStrategyCharacter>();
		goldenSpearVisitors = new soGoldenSpear[2];
	}	
	
	public void changeMaterial (Material m){
		// Assigning renderer.material replaces only this renderer's material. The later colour
		// writes in other methods go through Unity's per-renderer instance, not the shared asset.
		renderer.material = m;
	}

	/// <summary>
	/// The colour is written after defaultMaterial is assigned, so the tint lands on this
	/// renderer's instance of it.
	/// </summary>
	public void changeBorderColor (Color color){
		renderer.material = defaultMaterial;
		renderer.material.color = color;
	}	
	
	public void changeColor (Color color){
		// Fully opaque colours are lowered to alpha 130/255; any other alpha is kept. For example,
		// Color.magenta (a = 1) becomes magenta at about 0.51 alpha, while orange at 127/255 stays
		// as given.
		if (color.a == 1){
			color.a = 130/255f;
		}

		renderer.material = OpaqueMaterial;
		renderer.material.color = color;
	}

	public void setMaterialToDefault(){
		changeMaterial(DefaultMaterial);
	}
	
	public void setMaterialToSelected(){
		changeMaterial(OnMouseSelectedMaterial);
	}	
	
	public void setMaterialToInWalkRange(){
			changeMaterial(InWalkRangeMaterial);
	}
	
	public void setMaterialToInAttackRange(){
		changeMaterial(InAttackRangeMaterial);
	}
	
	public void setMaterialToRedCharacter(){
		changeMaterial(RedCharacterMaterial);
	}

	public void setMaterialToBlueCharacter(){
		changeMaterial(BlueCharacterMaterial);
	}

	public void setMaterialToOnHover(){
		// Unity names per-renderer instances after the source material with a suffix, so prefix
		// matching is used instead of equality. The first matching branch wins, and any unmatched
		// material falls back to OnMouseOverMaterial.
		if(renderer.material.name.StartsWith(InWalkRangeMaterial.name))
			changeMaterial(InWalkRangeHoverMaterial);
		else if(renderer.material.name.StartsWith(InAttackRangeMaterial.name))
			changeMaterial(InAttackRangeHoverMaterial);
		else if(renderer.material.name.StartsWith(RedCharacterMaterial.name))
			changeMaterial(RedCharacterHoverMaterial);
		else if(renderer.material.name.StartsWith(BlueCharacterMaterial.name))
			changeMaterial(BlueCharacterHoverMaterial);
		else
			changeMaterial(OnMouseOverMaterial);
	}
	
	public void setMaterialToPossiblePath()
	{
		changeMaterial(PossiblePathMaterial);
	}
	
	public void setMaterialToSelectedUnit()
	{
		changeMaterial(SelectedUnitMaterial);
	}
	
	/// <summary>
	/// Unity callback raised when the cursor first enters this tile's collider.
	/// </summary>
	void OnMouseEnter()
	{
		MouseEnter ();
	}
	
	/// <summary>
	/// Called every frame while the cursor stays over the tile, through OnMouseOver. Virtual so
	/// subclasses can replace the hover and click handling.
	/// </summary>
	public virtual void MouseOver()
	{
        // Does nothing while any GUI menu state is active.
        if(GamePlayBMode.INSTANCE.CurrentGUIState != GamePlayBMode.MenuState.None)
			return;
		
		if(CombatGridManager.instance == null)
			return;

		// Hover priority is the character, then the cannon, then the trap slot, which may be null.
		if (currentVisitorCharacter != null)
			CombatGUIManager.Instance.MarkHover(this, currentVisitorCharacter);
		else if (cannonVisitor != null)
			CombatGUIManager.Instance.MarkHover(this, cannonVisitor);
		else
			CombatGUIManager.Instance.MarkHover(this, currentVisitorTrap);

		if(tile.Iswalkable && this != CombatGridManager.instance.destTileTB && this != CombatGridManager.instance.originTileTB && !ContainsEvent)
			prevMaterial = renderer.material;
		
		// The first call only caches the grid manager and returns, so a click in that first
		// hovered frame is ignored.
		if(GM == null)
		{
			GM = CombatGridManager.instance;
			return;
		}
		
		if(GM.eventInfoParserCombat == null)
			return;
		
		switch (GM.eventInfoParserCombat.options) {
		case EventInfoParserCombat.Options.SetSpikeTrap:
            // GetMouseButtonUp is true only in the frame the right button is released, so although
            // MouseOver runs every frame, each click toggles once.
            if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play && Input.GetMouseButtonUp(1))
            {
				// Origin and destination tiles cannot be edited.
				if(this == GM.destTileTB || this == GM.originTileTB)
				{
					return;
				}

				// Start registrations are removed from the grid manager before the flags are
				// cleared, so its player and enemy lists drop this hex.
				if(tile.ContainsPlayerStart)
					CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
				if(tile.ContainsEnemyStart)
					CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
				
				// Every editing case clears all feature flags except its own, which it toggles, so
				// a tile carries at most one feature. For example, a spike click on a net tile
				// clears the net and turns the spike from false to true.
				tile.Iswalkable = true;
				tile.ContainsBarricade = false;
				tile.ContainsEnemyStart = false;
					tile.ContainsPlayerStart = false;
				tile.ContainsNailTrap = false;
					tile.ContainsNetTrap = false;
					tile.ContainsSpikeTrap = !tile.ContainsSpikeTrap;
				tile.ContainsCoverPoint = false;
				tile.ContainsEscapeZone = false;
				
				if(tile.ContainsSpikeTrap)
				{	
					// Any previously spawned trap or barricade is destroyed before the new one is
					// created.
					this.RemoveItemInHex();

					if(GM._spikeTrapGO != null){
						// The prefab is placed at the grid manager's world coordinate for this
						// cell, then its Y is replaced by Terrain.activeTerrain's sampled height.
						// Parenting it to the tile makes it move and be destroyed with the tile.
						_spikeTrapGO = (GameObject)Instantiate(GM._spikeTrapGO);
						Vector2 newPosition = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
						_spikeTrapGO.transform.position = GM.calcWorldCoord(newPosition);
						_spikeTrapGO.transform.position = new Vector3(_spikeTrapGO.transform.position.x, Terrain.activeTerrain.SampleHeight(_spikeTrapGO.transform.position), _spikeTrapGO.transform.position.z);
						_spikeTrapGO.transform.parent = this.transform;
					}else{
						// The spike flag stays set even when no prefab exists to spawn.
						Debug.LogError("Add _spikeTrapGO Icon");
					}
						
					changeColor(Color.magenta);
				}
				else
				{
					// Toggled off: remove the spawned object and restore the default material's
					// colour.
					if(this._spikeTrapGO != null)
					{
						GameObject.Destroy(this._spikeTrapGO);
					}
					renderer.material = defaultMaterial;				
					renderer.material.color = defaultMaterial.color;
				}
            }
				break;
		case EventInfoParserCombat.Options.SetNetTrap:		
            if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play && Input.GetMouseButtonUp(1))
            {
				if(this == GM.destTileTB || this == GM.originTileTB)
				{
					return;
				}

				if(tile.ContainsPlayerStart)
					CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
				if(tile.ContainsEnemyStart)
					CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
				
				tile.Iswalkable = true;
				tile.ContainsBarricade = false;
				tile.ContainsEnemyStart = false;
					tile.ContainsPlayerStart = false;
				tile.ContainsNailTrap = false;
					tile.ContainsNetTrap = !tile.ContainsNetTrap;
					tile.ContainsSpikeTrap = false;
				tile.ContainsCoverPoint = false;
				tile.ContainsEscapeZone = false;
				
				if(tile.ContainsNetTrap)
				{	
					this.RemoveItemInHex();
					_netTrapGO = (GameObject)Instantiate(GM._netTrapGO);
					Vector2 newPosition = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
					_netTrapGO.transform.position = GM.calcWorldCoord(newPosition);
					_netTrapGO.transform.position = new Vector3(_netTrapGO.transform.position.x, Terrain.activeTerrain.SampleHeight(_netTrapGO.transform.position), _netTrapGO.transform.position.z);
					_netTrapGO.transform.parent = this.transform;
						
					changeColor(Color.yellow);
				}
				else
				{
					if(this._netTrapGO != null)
					{
						GameObject.Destroy(this._netTrapGO);
					}
					renderer.material = defaultMaterial;				
					renderer.material.color = defaultMaterial.color;
				}
            }
				break;
		case EventInfoParserCombat.Options.SetNailTrap:		
            if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play && Input.GetMouseButtonUp(1))
            {
				if(this == GM.destTileTB || this == GM.originTileTB)
				{
					return;
				}

				if(tile.ContainsPlayerStart)
					CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
				if(tile.ContainsEnemyStart)
					CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
				
				tile.Iswalkable = true;
				tile.ContainsBarricade = false;
				tile.ContainsEnemyStart = false;
					tile.ContainsPlayerStart = false;
				tile.ContainsNailTrap = !tile.ContainsNailTrap;
					tile.ContainsNetTrap = false;
					tile.ContainsSpikeTrap = false;
				tile.ContainsCoverPoint = false;
				tile.ContainsEscapeZone = false;
				
				if(tile.ContainsNailTrap)
				{	
					this.RemoveItemInHex();
					_nailTrapGO = (GameObject)Instantiate(GM._nailTrapGO);
					Vector2 newPosition = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
					_nailTrapGO.transform.position =  GM.calcWorldCoord(newPosition);
					_nailTrapGO.transform.position = new Vector3(_nailTrapGO.transform.position.x, Terrain.activeTerrain.SampleHeight(_nailTrapGO.transform.position), _nailTrapGO.transform.position.z);
					_nailTrapGO.transform.parent = this.transform;
						
					changeColor(Color.white);
				}
				else
				{
					if(this._nailTrapGO != null)
					{
						GameObject.Destroy(this._nailTrapGO);
					}
					renderer.material = defaultMaterial;				
					renderer.material.color = defaultMaterial.color;
				}
            }
				break;
		case EventInfoParserCombat.Options.SetBarricade:
            if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play && Input.GetMouseButtonUp(1))
            {
				if(this == GM.destTileTB || this == GM.originTileTB)
				{
					return;
				}

				if(tile.ContainsPlayerStart)
					CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
				if(tile.ContainsEnemyStart)
					CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
				
					tile.Iswalkable = true;
				tile.ContainsBarricade = !tile.ContainsBarricade;
				tile.ContainsEnemyStart = false;
					tile.ContainsPlayerStart = false;
				tile.ContainsNailTrap = false;
					tile.ContainsNetTrap = false;
					tile.ContainsSpikeTrap = false;
				tile.ContainsCoverPoint = false;
				tile.ContainsEscapeZone = false;
				
				if(tile.ContainsBarricade)
				{	
					this.RemoveItemInHex();
					_barricadeGO = (GameObject)Instantiate(GM._barricadeGO);
					Vector2 newPosition = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
					_barricadeGO.transform.position = GM.calcWorldCoord(newPosition);
					_barricadeGO.transform.position = new Vector3(_barricadeGO.transform.position.x, Terrain.activeTerrain.SampleHeight(_barricadeGO.transform.position), _barricadeGO.transform.position.z);
					_barricadeGO.transform.parent = this.transform;
						
					changeColor(Color.white);
				}
				else
				{
					if(this._barricadeGO != null)
					{
						GameObject.Destroy(this._barricadeGO);
					}
					renderer.material = defaultMaterial;				
					renderer.material.color = defaultMaterial.color;
				}
            }
				break;
		case EventInfoParserCombat.Options.SetPlayerStarts:
            if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play && Input.GetMouseButtonUp(1))
            {
				if(this == GM.destTileTB || this == GM.originTileTB)
				{
					return;
				}

				if(tile.ContainsPlayerStart)
					CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
				if(tile.ContainsEnemyStart)
					CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
				
					tile.Iswalkable = true;
				tile.ContainsBarricade = false;
				tile.ContainsEnemyStart = false;
					tile.ContainsPlayerStart = !tile.ContainsPlayerStart;
				tile.ContainsNailTrap = false;
					tile.ContainsNetTrap = false;
					tile.ContainsSpikeTrap = false;
				tile.ContainsCoverPoint = false;
				tile.ContainsEscapeZone = false;
				
				if(tile.ContainsPlayerStart)
				{
					// Player starts are shown with the blue character material and registered with
					// the grid manager; no object is spawned.
					renderer.material = BlueCharacterMaterial;
					CombatGridManager.instance.AddPlayerHexes(this.gameObject);
				}
				else
				{
					renderer.material = defaultMaterial;
					renderer.material.color = defaultMaterial.color;
					CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
				}
            }
				break;
		case EventInfoParserCombat.Options.SetEnemyStarts:
            if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play && Input.GetMouseButtonUp(1))
            {
				if(this == GM.destTileTB || this == GM.originTileTB)
				{
					return;
				}

				if(tile.ContainsPlayerStart)
					CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
				if(tile.ContainsEnemyStart)
					CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
				
					tile.Iswalkable = true;
				tile.ContainsBarricade = false;
					tile.ContainsEnemyStart = !tile.ContainsEnemyStart;
					tile.ContainsPlayerStart = false;
				tile.ContainsNailTrap = false;
					tile.ContainsNetTrap = false;
					tile.ContainsSpikeTrap = false;
				tile.ContainsCoverPoint = false;
				tile.ContainsEscapeZone = false;
				
				if(tile.ContainsEnemyStart)
				{
					// Enemy starts mirror player starts, using the red material and the enemy
					// list.
					renderer.material = RedCharacterMaterial;
					CombatGridManager.instance.AddEnemyHexes(this.gameObject);
				}
				else
				{
					renderer.material = defaultMaterial;
					renderer.material.color = defaultMaterial.color;
					CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
				}
            }
				break;
		case EventInfoParserCombat.Options.SetCoverPoint:
            if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play && Input.GetMouseButtonUp(1))
            {
				if(this == GM.destTileTB || this == GM.originTileTB)
				{
					return;
				}

				if(tile.ContainsPlayerStart)
					CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
				if(tile.ContainsEnemyStart)
					CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
				
					tile.Iswalkable = true;
				tile.ContainsBarricade = false;
				tile.ContainsEnemyStart = false;
					tile.ContainsPlayerStart = false;
				tile.ContainsNailTrap = false;
					tile.ContainsNetTrap = false;
					tile.ContainsSpikeTrap = false;
				tile.ContainsCoverPoint = !tile.ContainsCoverPoint;
				tile.ContainsEscapeZone = false;

				if(tile.ContainsCoverPoint)
				{
					// Cover points and escape zones change only the material; no object is
					// spawned.
					renderer.material = coverPointMaterial;
				}
				else
				{
					renderer.material = defaultMaterial;
					renderer.material.color = defaultMaterial.color;
				}
            }
				break;
		case EventInfoParserCombat.Options.SetEscapeZone:
            if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play && Input.GetMouseButtonUp(1))
            {
				if(this == GM.destTileTB || this == GM.originTileTB)
				{
					return;
				}

				if(tile.ContainsPlayerStart)
					CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
				if(tile.ContainsEnemyStart)
					CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
				
					tile.Iswalkable = true;
				tile.ContainsBarricade = false;
				tile.ContainsEnemyStart = false;
					tile.ContainsPlayerStart = false;
				tile.ContainsNailTrap = false;
					tile.ContainsNetTrap = false;
					tile.ContainsSpikeTrap = false;
				tile.ContainsCoverPoint = false;
				tile.ContainsEscapeZone = !tile.ContainsEscapeZone;

				if(tile.ContainsEscapeZone)
				{
					renderer.material = escapeZonesMaterial;
				}
				else
				{
					renderer.material = defaultMaterial;
					renderer.material.color = defaultMaterial.color;
				}
            }
				break;
		case EventInfoParserCombat.Options.SetUnwalkables:
            // GetMouseButton is true on every frame the button is held, so dragging paints many
            // tiles. A held right button makes tiles unwalkable and tints them blue; a held left
            // button restores walkable tiles with the default material.
            if (Input.GetMouseButton(1))
            {	
				if(this == GM.destTileTB || this == GM.originTileTB)
				{
					return;
				}

				if(tile != null)
				{
					if(tile.ContainsPlayerStart)
						CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
					if(tile.ContainsEnemyStart)
						CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
					
					tile.Iswalkable = false;
				tile.ContainsBarricade = false;
				tile.ContainsEnemyStart = false;
					tile.ContainsPlayerStart = false;
				tile.ContainsNailTrap = false;
					tile.ContainsNetTrap = false;
					tile.ContainsSpikeTrap = false;
				tile.ContainsCoverPoint = false;
				tile.ContainsEscapeZone = false;
				}

				changeColor(Color.blue);
            }
            else if (Input.GetMouseButton(0))
            {	
				if(this == GM.destTileTB || this == GM.originTileTB)
				{
					return;
				}

				if(tile != null)
				{
					if(tile.ContainsPlayerStart)
						CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
					if(tile.ContainsEnemyStart)
						CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
					
					tile.Iswalkable = true;
				tile.ContainsBarricade = false;
				tile.ContainsEnemyStart = false;
					tile.ContainsPlayerStart = false;
				tile.ContainsNailTrap = false;
					tile.ContainsNetTrap = false;
					tile.ContainsSpikeTrap = false;
				tile.ContainsCoverPoint = false;
				tile.ContainsEscapeZone = false;
				}
				
				renderer.material = defaultMaterial;				
				renderer.material.color = defaultMaterial.color;
            }
				break;
			case EventInfoParserCombat.Options.Play:
			// GetMouseButtonDown fires once per left click. Item placement takes precedence over
			// preparation, which takes precedence over turn handling, and all three wait while
			// CombatManager is executing.
			if (Input.GetMouseButtonDown(0)&& CombatItemManager.Instance.InItemPlacementPhase && !CombatManager.Instance.isExecuting)
			{
				CombatItemManager.Instance.TrySelectHex(this);
			}
			else if(Input.GetMouseButtonDown(0) && CombatPreparationManager.Instance.InPreparationPhase && !CombatManager.Instance.isExecuting){
				Debug.Log("HELLO!");
				CombatPreparationManager.Instance.TileClickedOn(this);
			}
            else if (Input.GetMouseButtonDown(0) && !CombatManager.Instance.isExecuting)
            {
                Debug.LogWarning("Clicked on character/tile with character");
                CombatManager manager = CombatManager.Instance;
                Debug.LogWarning(manager.isExecuting);

                // Turn handling proceeds only when CurrentTurn is 0.
                if ((manager.CurrentTurn == 0) && !manager.isExecuting)
                {

					// Skills whose target type is Any run on this tile with no target, whatever
					// occupies it.
					if(manager.GetTargetTypeForSkill(manager.Currentskill)==TargetType.Any)
					{
						manager.ExecuteMoveIfLegal(true, manager.Currentunit.currentTile, this, manager.Currentunit, null, manager.Currentskill, manager.Currentunit.InRangedMode);
					}
                    else if(this._currentVisitorCharacter) { //If there is a character there
                        soStrategyCharacter stratChar = this._currentVisitorCharacter.GetComponent<soStrategyCharacter>();

                        if (stratChar)
                        {
                            // With no unit selected, clicking a non-NPC selects it and sets the
                            // default skill from its InRangedMode. RedrawHexes then refreshes the
                            // highlights.
                            if (manager.Currentunit == null) // if there isn't a selected unit
                            {
                                if (stratChar.isNPC) // if it is an NPC
                                {
                                    //We can't do anything with the NPC since there's no unit selected
                                }
                                else // if not an NPC
                                {
                                	manager.Currentunit = stratChar; //we set this unit as the selected unit
									if(stratChar.InRangedMode)
									{
										manager.Currentskill = "Ranged Attack";
									}
									else
									{
										manager.Currentskill = "Melee Attack"; //default skill
									}
                                    CombatGridManager.instance.RedrawHexes();
                                }
                            }

                            else{ //if there is a unit selected
                            	// With a unit selected: an NPC is attacked only by enemy-targeted
                            	// skills, and a non-NPC is either reselected under a basic attack
                            	// or targeted by ally skills. Every other combination does
                            	// nothing.
                            	string skill = manager.Currentskill;
                            	TargetType targetType =  manager.GetTargetTypeForSkill(skill);
                            	

                                if (stratChar.isNPC && (targetType== TargetType.EnemyMelee ||targetType== TargetType.EnemyRanged))
                                {	//Except attacks when it is an NPC
                                    manager.ExecuteMoveIfLegal(true, manager.Currentunit.currentTile, this, manager.Currentunit, stratChar, skill, manager.Currentunit.InRangedMode);
                                }


                                else if (!stratChar.isNPC && (skill.Equals("Melee Attack")|| skill.Equals("Ranged Attack")))
                                { //When player character is specified as a target we set that player character as current unit
                                	
                                    manager.Currentunit = stratChar;//we set this unit as the selected unit
									if(stratChar.InRangedMode)
									{
										manager.Currentskill = "Ranged Attack";
									}
									else
									{
										manager.Currentskill = "Melee Attack"; //default skill
									}
                                    CombatGridManager.instance.RedrawHexes();

                                }
                                else if (!stratChar.isNPC && (targetType== TargetType.AllyMelee || targetType== TargetType.AllyRanged)){
                                	manager.ExecuteMoveIfLegal(true, manager.Currentunit.currentTile, this, manager.Currentunit, stratChar, skill, manager.Currentunit.InRangedMode);
                                }
                            }
                        }
                        else
                        {
                            Debug.LogError("Occupied with a character with no character script");
                        }
                    }

                    // If there is no character there
                    else
                    {
                        // An empty tile clicked with no unit selected does nothing.
                        if (manager.Currentunit == null)
                        {
                            
                        }
						else if(manager.GetTargetTypeForSkill(manager.Currentskill)==TargetType.Ground)
						{
							manager.ExecuteMoveIfLegal(true, manager.Currentunit.currentTile, this, manager.Currentunit, null, manager.Currentskill, manager.Currentunit.InRangedMode);
						}
                        else {
							// Under a basic attack, a barricade in the trap slot is hit first,
							// then a cannon; otherwise the click becomes a Move to this tile. With
							// "Ranged Attack" selected the first two tests fail, so even a tile
							// holding a barricade or cannon is moved to, not attacked.
							if(manager.Currentskill.Equals("Melee Attack") && this._currentVisitorTrap != null && this._currentVisitorTrap.GetComponent<soBarricade>() != null)
							{
								manager.ExecuteMoveIfLegal(true, manager.Currentunit.currentTile, this, manager.Currentunit, this._currentVisitorTrap.GetComponent<soBarricade>(), "Melee Attack", manager.Currentunit.InRangedMode);
							
							}
							else if(manager.Currentskill.Equals("Melee Attack") && this.cannonVisitor != null)
							{
								manager.ExecuteMoveIfLegal(true, manager.Currentunit.currentTile, this, manager.Currentunit, this.cannonVisitor, "Melee Attack", manager.Currentunit.InRangedMode);
							
							}
							else if(manager.Currentskill.Equals("Melee Attack") || manager.Currentskill.Equals("Ranged Attack"))
							{
								manager.ExecuteMoveIfLegal(true, manager.Currentunit.currentTile, this, manager.Currentunit, null, "Move", manager.Currentunit.InRangedMode);
							}
                        	Debug.Log("DONE");
						}
                    }
                }
			}  else if (Input.GetMouseButtonUp(1)){
			}
			break;
		}
	}

    /// <summary>
    /// Destroys all four spawned objects. The references are not cleared, but Unity's overloaded
    /// null comparison treats destroyed objects as null afterwards.
    /// </summary>
    protected void RemoveItemInHex()
	{
		if(this._spikeTrapGO != null)
		{
			GameObject.Destroy(this._spikeTrapGO);
		}
		if(this._nailTrapGO != null)
		{
			GameObject.Destroy(this._nailTrapGO);
		}
		if(this._netTrapGO != null)
		{
			GameObject.Destroy(this._netTrapGO);
		}
		if(this._barricadeGO != null)
		{
			GameObject.Destroy(this._barricadeGO);
		}
	}
	
	/// <summary>
	/// Clears hover only when CurrentTurn equals Turn.Player, comparing both as ints.
	/// </summary>
	public virtual void MouseExit()
	{
        if ((int)CombatManager.Instance.CurrentTurn == (int)Turn.Player)
		    CombatGUIManager.Instance.ExitHover();
	}
	
	
	public void MouseEnter()
	{
	}

    void OnMouseExit()
    {
        MouseExit();
    }
	
	void OnMouseOver()
	{
		MouseOver();
	}
	
	/// <summary>
	/// The character is recorded before the property is cleared, because clearing loses the
	/// reference. Clearing through the setter applies its IsOccupied rules. The current character
	/// must be an soStrategyCharacter or null for the cast.
	/// </summary>
	public void CharacterDied()
	{
		deadcharacters.Add((soStrategyCharacter) currentVisitorCharacter);
		
		currentVisitorCharacter = null;
		if(netVisitor!=null)
		{
			netVisitor.TriggerFadingDestruction();
		}
	}
	
	/// <summary>
	/// Returns the earliest recorded dead character whose isNPC matches the argument, or null if
	/// none matches.
	/// </summary>
	public soStrategyCharacter GetFirstDeadCharacter(bool isNPC)
	{
		for (int i=0; i<deadcharacters.Count; i++)
		{
			if(deadcharacters[i].isNPC==isNPC)
			{
				return deadcharacters[i];
			}
		}
		return null;
	}
	
	public Vector3 GetCenterTerrainPosition()
	{
		// Casts from 1000 units above the tile straight down for 2000 units. Of everything hit, it
		// takes the first entry in the result array that has a Terrain component.
		RaycastHit[] hits = Physics.RaycastAll(transform.position+Vector3.up*1000, Vector3.down,2000);
		
		for(int i=0;i<hits.Length;i++)
		{
			if(hits[i].transform.GetComponent<Terrain>()!=null)
			{
				Vector3 returnVal = new Vector3(transform.position.x,hits[i].point.y,transform.position.z);
				return returnVal;
			}
		}
		
		Debug.LogError("Couldn't find terrain");
		// If no terrain is hit, the error is logged and Y falls back to 0.
		return new Vector3(transform.position.x,0,transform.position.z);
	}
	
	public Vector3 GetOffsetTerrainPosition()
	{
		// Same probe as GetCenterTerrainPosition, but sampled and returned 1 unit toward negative
		// Z.
		RaycastHit[] hits = Physics.RaycastAll(transform.position+Vector3.up*1000+new Vector3(0,0,-1), Vector3.down,2000);
		
		for(int i=0;i<hits.Length;i++)
		{
			if(hits[i].transform.GetComponent<Terrain>()!=null)
			{
				Debug.Log(hits[i].point.y);
				Vector3 returnVal = new Vector3(transform.position.x,hits[i].point.y,transform.position.z-1);
				return returnVal;
			}
		}
		
		Debug.LogError("Couldn't find terrain");
		return new Vector3(transform.position.x,0,transform.position.z-1);
	}
	
	public Vector3 GetLoSPosition()
	{
		// Line-of-sight point 3 units above the ground at the tile centre; with ground at y = 5,
		// this gives y = 8.
		Vector3 newPosition = GetCenterTerrainPosition() + Vector3.up*3;
		
		return newPosition;		
	}
	
	public Vector3 GetLoSCoverPosition()
	{
		// Lower line-of-sight point 1 unit above the ground; with ground at y = 5, this gives y =
		// 6.
		Vector3 newPosition = GetCenterTerrainPosition() + Vector3.up*1;		
		return newPosition;		
	}
	
	/// <summary>
	/// Toggles this tile as the grid manager's origin. Re-selecting the current origin clears it
	/// and restores defaultMaterial; any other tile becomes the origin, tinted red by changeColor.
	/// </summary>
	void originTileChanged()
	{
		CombatTileBehaviour prevTargetTB = CombatGridManager.instance.originTileTB;
		
		if(this == prevTargetTB){
			// yung currently selected hex lang yung check dito, di magiging sensitive sa "original tile"
			CombatGridManager.instance.originTileTB = null;
			renderer.material = defaultMaterial;
		}
		else{
			CombatGridManager.instance.originTileTB = this;
			changeColor(Color.red);
		}
	}
	/// <summary>
	/// Toggles this tile as the grid manager's destination. Clearing tints the current material
	/// orange. Setting resets the previous destination to defaultMaterial, then tints this tile
	/// blue with alpha lowered to 130/255.
	/// </summary>
	void destTileChanged()
	{
		CombatTileBehaviour prevTileTB = CombatGridManager.instance.destTileTB;
		
		if(this == prevTileTB){
			// yung currently selected hex lang yung check dito, di magiging sensitive sa "original tile"
			CombatGridManager.instance.destTileTB = null;
			renderer.material.color = orange;
		}
		else{
			if(prevTileTB != null)
				prevTileTB.renderer.material = defaultMaterial;
			CombatGridManager.instance.destTileTB = this;
			changeColor(Color.blue);
		}
	}
	
}
