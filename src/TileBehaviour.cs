/*
 * Drives one hex of the map grid in a Unity scene: how it looks, how items are placed on it in the
 * editor, and how a click in play picks it as the travel destination. Hexes start fully
 * transparent in Awake and only react to the mouse once FadeInNewHex has raised their alpha to 1;
 * FadeOutAndDestroyHex reverses this and deactivates the object. Mouse enter and exit swap
 * materials for hover and event highlights, while OnMouseOver either edits the underlying
 * HexTile's flags and spawns item icons according to EventInfoParser's current option, or, in
 * play, makes this hex the destination and may mark a hex on the path for a random travel event.
 * Pickup routines play an icon's particles, then fade or sink and destroy it before asking the
 * item generator to rebuild the grid around the player. State is shared through the static
 * instances of ItemsNHshoesGenerator, GamePlay and EventInfoParser, and through the static grid
 * operation and default material that every hex sees.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Uses the legacy renderer shortcut throughout, so the GameObject it sits on needs a Renderer.
/// </summary>
public class TileBehaviour : MonoBehaviour {
    public HexTile tile;
    public Material OpaqueMaterial;
    public Material defaultMaterial;
    public Material OnMouseOverMaterial;
    public Material OnMouseSelectedMaterial;
    public Material InWalkRangeMaterial;
    public Material InAttackRangeMaterial;    
    public bool smartOptionsActive;
    public Texture2D cursorSelectTile = null;
    public Texture2D cursorNormal;
    /// <summary>
    /// Orange at about half opacity: 127/255 is roughly 0.5 for both green and alpha.
    /// </summary>
    private Color orange = new Color(255 / 255f, 127 / 255f, 0 / 255f, 127 / 255f);

    private int distanceToPlayer;
    /// <summary>
    /// The same half-transparent orange as orange, written in byte form; being static, it is one
    /// value for every hex.
    /// </summary>
    public static Color DefaultColour = new Color(0xff / 255f, 0x7f / 255f, 0x00 / 255f, 0x7f / 255f);
    /// <summary>
    /// Shared by all hexes: the first hex whose Awake finds it unset and has its own
    /// defaultMaterial fills it, and setMaterialToDefault applies it.
    /// </summary>
    public static Material DefaultMaterial = null; // assigned in Awake
    
    public int DistanceToPlayer {
        get {
            return distanceToPlayer;
        }
        set {   
            distanceToPlayer = value;
        }
    } 

    public Material highlightedEvent; // Material used when an EventHex is highlighted
    public bool goal = false; // Flag used to stop tracing the path of the expedition 

    private bool containsEvent; // Flag used to determine if the hex has associated an event
    public bool ContainsEvent { 
        get  {
            return containsEvent; 
        }
        set { 
            containsEvent = value; 

            // Mirrors the flag onto the HexTile when one is attached; a hex with no tile only
            // keeps it locally.
            if (tile != null) {
                tile.ContainsEvent = value;
            }
        }
    }

    //referencia del personaje 
    private static GridOperation _gridOperation;
    protected GameProp _currentVisitor;
    public GameProp currentVisitor
    {
        get
        {
            return _currentVisitor; 
        }
        set
        {
            // Only non-null visitors are logged; assigning null clears the visitor silently.
            if (value != null)
            {
                Debug.Log("Setting current visitor to " + value.name);
            }
            _currentVisitor = value;
        }
    }
    /// <summary>
    /// An instance property over a static field, so setting it on any hex changes the operation for
    /// every hex.
    /// </summary>
    public GridOperation gridOperation
    {
        get
        {
            return _gridOperation;
        }
        set
        {
            _gridOperation = value;
        }
    }

    private Material prevEventMaterial = null; // Keeps the material of the hex when an event is set in it

    public Texture freeMoveHex;

    void Awake() {
        // The field is static, so each hex's Awake overwrites it and the value set by the last hex
        // to wake is the one in force.
        if (smartOptionsActive)
        {
            _gridOperation = GridOperation.SelectProp;
		}
		else
		{
			_gridOperation = GridOperation.Goto;
		}
        // Unity objects convert to false when null or destroyed, so this keeps the first material
        // assigned.
        if (!DefaultMaterial) {
            DefaultMaterial = defaultMaterial;
        }

        // Zeroing alpha on the renderer's own material instances hides the hex until FadeInNewHex
        // raises it again.
        foreach (Material m in renderer.materials) {
            m.color = new Color(m.color.r, m.color.g, m.color.b, 0);
        }
    }
 
    /// <summary>
    /// Assigning renderer.material replaces the material on this hex only.
    /// </summary>
    public void changeMaterial(Material m) {
        renderer.material = m;
    }
    
    /// <summary>
    /// Reading renderer.material after the assignment returns this renderer's own instance, so the
    /// tint does not spread to other hexes using defaultMaterial.
    /// </summary>
    public void changeBorderColor(Color color) {
    	renderer.material = defaultMaterial;
    	renderer.material.color = color;
    }
    
    // Hex attributes
    private string tagEvent;
    public string TagEvent {
        get{ return tagEvent; }
        set{ tagEvent = value; }
    }
    private string eventName;
    public string EventName {
        get { return eventName; }
        set { eventName = value; }
    }
    private Point eventLocation;
    public Point EventLocation {
        get { return eventLocation; }
        set { eventLocation = value; }
    }
    private int food;
    public int Food {
        get { return food; }
        set { food = value; }
    }
    
    private string icon;
    // The replacement icon for the event in game
    public string Icon {
        get { return icon; }
        set { icon = value; }
    }

    // Tells if the event will appear or not regardless the Number of turns
    private bool preplaced;
    public bool Preplaced {
        get { return preplaced; }
        set { preplaced = value; }
    }

    // If true, the event can be defined if it will happen or not depending of 
    // how many turns has the player walked from the start hex.
    private bool isRandom;
    public bool IsRandom {
        get { return isRandom; }
        set { isRandom = value; }
    }
    
    private int maxEquipment;
    public int MaxEquipment {
        get{ return maxEquipment; }
        set{ maxEquipment = value; }
    }
    
    private int maxValuables;
    public int MaxValuables {
        get{ return maxValuables; }
        set{ maxValuables = value; }
    }

    private int maxRations;
    public int MaxRations {
        get{ return maxRations; }
        set{ maxRations = value; }
    }
    
    private int maxMedicine;
    public int MaxMedicine {
        get { return maxMedicine; }
        set { maxMedicine = value; }
    }

    private bool hiddenEvent;
    public bool HiddenEvent {
        get { return hiddenEvent; }
        set { hiddenEvent = value; }
    }

    public void changeColor(Color color) {
        // Only a colour whose alpha is exactly 1 is reduced: Color.yellow ends at about 0.51
        // alpha, while a colour already at 0.3 passes through unchanged.
        if (color.a == 1) { // Check that the Color parameter is not transparent to avoid seeing hexes right after setup map
            color.a = 130f / 255f;  // Force the color to be a little bit transparent
        }
       
            // The tint goes onto this hex's instance of OpaqueMaterial, replacing whatever
            // material the hex had.
            renderer.material = OpaqueMaterial;
            renderer.material.color = color;
    }
    
    public void setMaterialToDefault() {
        changeMaterial(DefaultMaterial);
    }

    public void setMaterialToSelected() {
        changeMaterial(OnMouseSelectedMaterial);
    }

    public void setMaterialToInWalkRange() {
        changeMaterial(InWalkRangeMaterial);
    }

    public void setMaterialToInAttackRange() {
        changeMaterial(InAttackRangeMaterial);
    }

    public bool showPositionOnConsole = false;
    
   
    ItemsNHshoesGenerator GM;
    PlayerInfo playerInfo;
    GamePlay GPlay;
 
    [HideInInspector]
    public GameObject treasure;
    [HideInInspector]
    public GameObject eventIcon; // Icons that indicates the hex has an event set
    [HideInInspector]
    public GameObject medicineIcon;
    [HideInInspector]
    public GameObject battleIcon;
    [HideInInspector]
    public GameObject huntingIcon;
    public int eventIconHeight; // Height of the event icon, depending of the hex height. It must be tunned
    
    /// <summary>
    /// The play flags record that the pickup particles were started; the fadeout flags mark an icon
    /// as ready to fade and are cleared by the matching FadeOut method once the icon is destroyed.
    /// </summary>
    private bool playTreasureParticle = false;
    /// <summary>
    /// One counter shared by the treasure and medicine fades; each pickup resets it to 1 before
    /// fading.
    /// </summary>
    private float fadevalue;
    /// <summary>
    /// At 0.01 per call an alpha starting at 1 reaches 0 after about 100 calls.
    /// </summary>
    public float fadeFactorItems = 0.01f; // Factor used for the Lerp function used for the fading effect.
    private float fadeHexvalue = 0;
    private bool fadeoutTreasure = false;
    private bool fadeoutMedicine = false;
    private bool fadeoutHunting = false;
    
    private bool playMedicineParticle = false;
	private bool playHuntingParticle = false;
    
    /// <summary>
    /// Set by OnMouseEnter and cleared by OnMouseExit; ResetMaterialsIfEvent leaves a hovered hex
    /// alone outside the Event state.
    /// </summary>
    private bool isMouseOver = false;
    /// <summary>
    /// The hunting icon's height when its pickup began; FadeOutHunting measures how far it has sunk
    /// against this.
    /// </summary>
    private float previousHuntingHeigh = 0;

    void Update() {
    }
    
    /// <summary>
    /// Restores the resting look: the normal event icon, the default material, and the free-move
    /// texture when the tile has a free move.
    /// </summary>
    public void ResetMaterialsIfEvent()
    {
        if (!isMouseOver || GamePlay.instance.CurrentGameState == GamePlay.GameState.Event)
        {
            if (ContainsEvent && eventIcon != null)       
            {
                eventIcon.renderer.material = GM.eventIcon;
            }
            
            if (tile.ContainsFreeMove)
            {
                if (this.renderer.material != defaultMaterial)
                {
                    this.renderer.material = defaultMaterial;
                }
                if (this.renderer.material.mainTexture != freeMoveHex)
                {
                    this.renderer.material.mainTexture = freeMoveHex; 
                }
            }
            else
            {
                if (this.renderer.material != defaultMaterial)
                {
                    this.renderer.material = defaultMaterial;
                }
            }
        }
    }
    
    private void PickingUpTreasure()
    {
        // First phase, entered once the tile no longer holds treasure: every particle system not
        // yet playing is started, whatever its name, and a playing IdleEffect is stopped.
        if(tile != null && tile.ContainsTreasure == false && treasure != null && playTreasureParticle == false){
            ParticleSystem[] particleS = treasure.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in particleS) {
                if (!p.isPlaying) {                    
                    playTreasureParticle = true;
                    fadevalue = 1;
                    p.Play();
                } else if (p.transform.name == "IdleEffect") { 
                    p.Stop();
                }
            }
        }
        // Second phase: once any non-idle system has finished, the icon is flagged to fade and the
        // play flag is cleared.
        if(tile != null && tile.ContainsTreasure == false && treasure != null && fadeoutTreasure == false){ 
            ParticleSystem[] particleS = treasure.GetComponentsInChildren<ParticleSystem>();           
            foreach (ParticleSystem p in particleS) {
                if (p.isPlaying == false && p.transform.name != "IdleEffect") {                    
                    playTreasureParticle = false;
                    fadeoutTreasure = true;
                    break;
                }
            }
        }
    }

    private void PickingUpMedicine()
    {
        // The same two phases as the treasure pickup, applied to the medicine icon's particle
        // systems.
        if(tile != null && tile.ContainsMedicine == false && medicineIcon != null && playMedicineParticle == false){
            Debug.Log("Pick up treasure Particles");
            
            ParticleSystem[] particleS = medicineIcon.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in particleS) {
                if (!p.isPlaying) {                    
                    playMedicineParticle = true;
                    fadevalue = 1;
                    p.Play();
                } else if (p.transform.name == "IdleEffect") {
                    p.Stop();
                }
            }
        }
        if(tile != null && tile.ContainsMedicine == false && medicineIcon != null && fadeoutMedicine == false){            
            ParticleSystem[] particleS = medicineIcon.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in particleS) {
                if (p.isPlaying == false && p.transform.name != "IdleEffect") {                    
                    playMedicineParticle = false;
                    fadeoutMedicine = true;
                    break;
                }
            }
          }
    }
    
    private void PickingUpHunting()
    {
        // Hunting has no particles; the pickup only resets the fade counter and records the icon's
        // starting height.
        if(tile != null && tile.ContainsHunting == false && huntingIcon != null && playHuntingParticle == false){
            playHuntingParticle = true;
            fadevalue = 1;          
            previousHuntingHeigh = huntingIcon.transform.position.y;
        }
        if(tile != null && tile.ContainsHunting == false && huntingIcon != null && fadeoutHunting == false){          
            playMedicineParticle = false;
            fadeoutHunting = true;
          }
    }

    private void FadeOutTreasure()
    {
        // Alpha drops by fadeFactorItems each call, starting from the 1 set when the pickup began.
        treasure.renderer.material.color = new Color(treasure.renderer.material.color.r, treasure.renderer.material.color.g, treasure.renderer.material.color.b, fadevalue-=fadeFactorItems);
        if (treasure.renderer.material.color.a <= 0 ) {
            fadeoutTreasure = false;
            // The player goes back to moving and the icon is destroyed before the grid is rebuilt
            // from the player position.
            GamePlay.instance.SwitchPlayerActionState(GamePlay.PlayerActionState.Move);
            Destroy(treasure);
            Debug.Log("------- Create Grid From PlayerPosition at FadeOutTreasure in TB-------");
            // The coroutine runs on the generator, so it keeps running after this icon is gone; it
            // is skipped when there is no origin hex.
            if(GM.originTileTB != null) GM.StartCoroutine(GM.createGridFromPlayerPosition());
        }
    }
    
    private void FadeOutMedicine()
    {
        // The shared counter is decremented once per material, so an icon with two materials fades
        // twice as fast and its materials differ by one step.
        foreach (Material m in medicineIcon.renderer.materials) {
            m.color = new Color(m.color.r, m.color.g, m.color.b, fadevalue-=fadeFactorItems);
        }
        if (medicineIcon.renderer.material.color.a <= 0 ) {
            fadeoutMedicine = false;
            GamePlay.instance.SwitchPlayerActionState(GamePlay.PlayerActionState.Move);
            Destroy(medicineIcon);
            Debug.Log("------- Create Grid From PlayerPosition at FadeOutMedicine in TB-------");
            if(GM.originTileTB != null)GM.StartCoroutine(GM.createGridFromPlayerPosition());
        }
    }
    
    private void FadeOutHunting()
    {
        // Sinks the icon 0.1 units each call instead of fading it.
        huntingIcon.transform.position = new Vector3(huntingIcon.transform.position.x, huntingIcon.transform.position.y - 0.1f, huntingIcon.transform.position.z);
       
        // More than 10 units below the starting height takes about 101 calls of 0.1.
        if (System.Math.Abs(previousHuntingHeigh - huntingIcon.transform.position.y) > 10 ) {
            fadeoutHunting = false;
            GamePlay.instance.SwitchPlayerActionState(GamePlay.PlayerActionState.Move);
            Destroy(huntingIcon);
            Debug.Log("------- Create Grid From PlayerPosition at FadeOutHunting in TB-------");
            if(GM.originTileTB != null)GM.StartCoroutine(GM.createGridFromPlayerPosition());
        }
    }

    void OnMouseEnter() {
        // Hexes ignore the mouse until FadeInNewHex has fully revealed them.
        if (!isHexActivated) return;

        isMouseOver = true;

		// Check if the event icon has been removed. In those cases, something
		// happended and we must reset the containsEvent property.
		if (eventIcon == null)
			containsEvent = false;

        // Without the item generator there is nothing to highlight, so the hover stops here.
        if (ItemsNHshoesGenerator.instance == null ) return;
        // Highlight events only while playing.
        if (GM == null) GM = ItemsNHshoesGenerator.instance;
        if (GPlay == null) GPlay = GamePlay.instance;

        // Highlights only apply in PlayMode.
        if (GPlay.CurrentGameState != GamePlay.GameState.PlayMode) return;

        // Publishes the hovered hex to the generator; OnMouseExit clears selectedTile but leaves
        // selectedTileBehaviour pointing at this hex.
        GM.selectedTile = tile;
        GM.selectedTileBehaviour = this;

		if (tile != null) {
			if (ContainsEvent) {
				// Outside the Play option, the current material is saved so OnMouseExit can put it
				// back after showing highlightedEvent.
				if (EventInfoParser.instance.options != EventInfoParser.Options.Play) {
					prevEventMaterial = renderer.material; 
					renderer.material = highlightedEvent;
				} else {
					renderer.material = OnMouseOverMaterial;
				}
										
                eventIcon.renderer.material = GM.eventHighlightedIcon;//Default Hexicon Texture
			} else if (tile.Iswalkable && this != GM.originTileTB &&  !ContainsEvent && this != GM.originTileTB) {
                renderer.material = OnMouseOverMaterial;
            }
		}
	}

    void OnMouseExit() {
        // Hovering is tracked only after activation, matching OnMouseEnter.
        if (!isHexActivated) return;
	    isMouseOver = false;

        if (GM == null) GM = ItemsNHshoesGenerator.instance;
        if (GPlay == null) GPlay = GamePlay.instance;

        if (GPlay.CurrentGameState != GamePlay.GameState.PlayMode) return;
		
		// Deselct current tile
		GM.selectedTile = null; 
		if (tile != null) {			
			if (ContainsEvent) {
				// Restores the material saved on enter in editor options, or the default one in
				// Play.
				if (EventInfoParser.instance.options != EventInfoParser.Options.Play) {													
						renderer.material = prevEventMaterial;
									 
				} else {
							renderer.material = defaultMaterial;
				}
				if(eventIcon != null)
				eventIcon.renderer.material = GM.eventIcon;											// Put Default Eventicon texture on Exit 
			}
			
			
            // A free-move hex goes back to the default material with the free-move texture on its
            // instance.
            if (tile.ContainsFreeMove)
            {                
                renderer.material = defaultMaterial;
                this.renderer.material.mainTexture = freeMoveHex;
            }
            // Plain walkable hexes other than the origin return to the default material; event and
            // unwalkable hexes keep their current look.
            if (!tile.ContainsFreeMove && tile.Iswalkable && this != GM.originTileTB &&  !ContainsEvent) {
                renderer.material = defaultMaterial; // default color for hexPrefabs
			}
		}
    }    

    /// <summary>
    /// Only FadeInNewHex sets this to true.
    /// </summary>
    private bool isHexActivated = false;
    /// <summary>
    /// Runs every frame while the cursor rests on the hex, so button checks here are polled per
    /// frame.
    /// </summary>
    void OnMouseOver() {      

        if (!isHexActivated) return;

        if (GM == null) GM = ItemsNHshoesGenerator.instance;
        if (GPlay == null) GPlay = GamePlay.instance;
        
        if (GPlay.CurrentGameState != GamePlay.GameState.PlayMode) return;
        
        if(tile != null && ItemsNHshoesGenerator.instance.originTileTB != null)
        {
        	// Computes the signed angle from the origin hex to this one.
        	GetAngle(tile.Location, ItemsNHshoesGenerator.instance.originTileTB.tile.Location);
        }

        // Debug aid that logs grid coordinates every frame while hovered.
        if (showPositionOnConsole) {
        	Debug.Log("Tile Position: X: " + tile.LocationMatrix.x + " Y: " + tile.LocationMatrix.y);
        }

        // The editor option decides whether a click edits the tile or moves the player.
        switch (EventInfoParser.instance.options) {
        case EventInfoParser.Options.SetHunting:
    		// Placing items acts on release of the right button and never on hexes holding an
    		// event.
    		if (!ContainsEvent && EventInfoParser.instance.options != EventInfoParser.Options.Play && Input.GetMouseButtonUp(1)) {
        		
		    	// ignore origin tile and destination tile
		    	if (this == GM.destTileTB || this == GM.originTileTB)
		    		return;
        	
            	// Items are exclusive: the tile becomes walkable, other item flags are cleared,
            	// and hunting is toggled.
            	tile.Iswalkable = true;
            	tile.ContainsBattle = false;
            	tile.ContainsFreeMove = false;
            	tile.ContainsMedicine = false;
            	tile.ContainsTreasure = false;
            	tile.ContainsHunting = !tile.ContainsHunting;
            	
            	if (tile.ContainsHunting) {
            		// Turning hunting on first destroys any treasure, hunting, medicine or battle
            		// icon already on this hex.
            		RemoveItemInHex();
            		if (GM.hunting != null) {
            			huntingIcon = (GameObject) Instantiate(GM.hunting);
				        Vector2 location = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
				        huntingIcon.transform.position = GM.calcWorldCoord(location);
				        // Keeps x and z from the grid position but snaps y to the active terrain
				        // height there.
				        huntingIcon.transform.position = new Vector3(huntingIcon.transform.position.x, Terrain.activeTerrain.SampleHeight(huntingIcon.transform.position), huntingIcon.transform.position.z);
				        huntingIcon.transform.parent = this.transform;
				      }
				      // Magenta has full alpha, so changeColor makes the marker half transparent.
				      changeColor(Color.magenta);
				  } else if (huntingIcon != null) {
			            Destroy (huntingIcon);	
			      }
        	}
        	break;

        case EventInfoParser.Options.SetTreasures:

			if (!ContainsEvent && EventInfoParser.instance.options != EventInfoParser.Options.Play && Input.GetMouseButtonUp(1)) {
				
		    	// ignore origin tile and destination tile
		    	if (this == GM.destTileTB || this == GM.originTileTB)
		    		return;
				
            	tile.Iswalkable = true;
            	tile.ContainsBattle = false;
            	tile.ContainsFreeMove = false;
            	tile.ContainsHunting = false;
            	tile.ContainsMedicine = false;
            	// Same toggle pattern as hunting, with a yellow tint for treasure.
            	tile.ContainsTreasure = !tile.ContainsTreasure;
            	
            	if (tile.ContainsTreasure){
            		RemoveItemInHex();
                	treasure = (GameObject) Instantiate(GM.treasure);
			        Vector2 location = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
			        treasure.transform.position = GM.calcWorldCoord(location);
			        treasure.transform.position = new Vector3(treasure.transform.position.x, Terrain.activeTerrain.SampleHeight(treasure.transform.position), treasure.transform.position.z);
			        treasure.transform.parent = this.transform;
			        changeColor(Color.yellow);
			    }
			    else if(treasure != null) Destroy(treasure);
        	}
        	break;                   

        case EventInfoParser.Options.SetMedicine:

    		if (!ContainsEvent && EventInfoParser.instance.options != EventInfoParser.Options.Play && Input.GetMouseButtonUp(1)) {
		    	
		    	// ignore origin tile and destination tile
		    	if (this == GM.destTileTB || this == GM.originTileTB)
		    		return;
		    	
            	tile.Iswalkable = true;
            	tile.ContainsBattle = false;
            	tile.ContainsFreeMove = false;
            	tile.ContainsHunting = false;
            	tile.ContainsTreasure = false;
            	// Same toggle pattern again; turning medicine off also retints the hex with the
            	// origin hex's colour.
            	tile.ContainsMedicine = !tile.ContainsMedicine;
            	
            	if (tile.ContainsMedicine) {
            		RemoveItemInHex();
                	medicineIcon = (GameObject) Instantiate(GM.medicine);
			        Vector2 location = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
			        medicineIcon.transform.position = GM.calcWorldCoord(location);
			        medicineIcon.transform.position = new Vector3(medicineIcon.transform.position.x, Terrain.activeTerrain.SampleHeight(medicineIcon.transform.position), medicineIcon.transform.position.z);
			        medicineIcon.transform.parent = this.transform;

			        changeColor(Color.white);
				} else {
			      if (medicineIcon != null) Destroy (medicineIcon);
			      changeColor(GM.originTileTB.renderer.material.color);
			    }

            }
            break;

        case EventInfoParser.Options.SetFreeMove:
           	if (!ContainsEvent && EventInfoParser.instance.options != EventInfoParser.Options.Play && Input.GetMouseButtonUp(1)) {
		    	// ignore origin tile and destination tile
		    	if (this == GM.destTileTB || this == GM.originTileTB)
		    		return;
		    	
            	tile.Iswalkable = true;
            	tile.ContainsBattle = false;
            	tile.ContainsHunting = false;
            	tile.ContainsMedicine = false;
            	tile.ContainsTreasure = false;

            	// Free moves change the texture of this hex's material instead of spawning an
            	// icon.
            	tile.ContainsFreeMove = !tile.ContainsFreeMove;
            	
                if (tile.ContainsFreeMove)
                {
                    renderer.material.mainTexture = GM.freeMovesTexture;
                }
            	else {
                    renderer.material.mainTexture = defaultMaterial.mainTexture;
                    
                    changeColor(GM.originTileTB.renderer.material.color);
                }
            }
            break;

        case EventInfoParser.Options.SetUnwalkables:
			// Painting uses GetMouseButton, so holding a button and dragging across hexes edits
			// each one passed over.
			if (!ContainsEvent && EventInfoParser.instance.options != EventInfoParser.Options.Play) { 
                // Holding the right button makes the hex unwalkable, clears every item flag and
                // tints it blue.
                if (Input.GetMouseButton(1)) {
                    // ignore origin tile and destination tile
                    if (this == GM.destTileTB || this == GM.originTileTB)
                        return;
                    
                    if (tile != null) {
                        tile.ContainsBattle = false;
                        tile.ContainsFreeMove = false;
                        tile.ContainsHunting = false;
                        tile.ContainsMedicine = false;
                        tile.ContainsTreasure = false;
                        tile.Iswalkable = false;
                    }
                    
                    changeColor(Color.blue);
                } else if (Input.GetMouseButton(0)) {
					// ignore origin tile and destination tile
					if (this == GM.destTileTB || this == GM.originTileTB)
						return;
					
                    // Holding the left button restores a walkable, item-free tile with the origin
                    // hex's colour.
                    if (tile != null) {
                        tile.ContainsBattle = false;
                        tile.ContainsFreeMove = false;
                        tile.ContainsHunting = false;
                        tile.ContainsMedicine = false;
                        tile.ContainsTreasure = false;
                        tile.Iswalkable = true;
                    }
					
                    changeColor(GM.originTileTB.renderer.material.color);
				}
			}
            break;
        case EventInfoParser.Options.Play:
                // In play, a left-button release moves the player only when the grid operation is
                // Goto and the hex is not the origin.
                if (Input.GetMouseButtonUp(0)) {                                      
                    switch(_gridOperation) {
                        case GridOperation.Goto:
                            
                          TileBehaviour t0 = GM.originTileTB;
                          if (this != GM.originTileTB) {
								// Start moving the player from the current tile to the clicked destination
						    if (playerInfo == null) playerInfo = PlayerInfo.instance;
                            if (this != t0)
							{
							   destTileChanged();
							}                         			         		
							// prevent battle event from beeing executed
							GamePlay.instance.prevContainsEvent = false;
							
							// select a random tile where the random travel event will appear
							if (GPlay.EventManager.ActualTravelEvent != null) {
								Debug.Log("Tavel: Check if random travel event: " + GPlay.EventManager.ActualTravelEvent["Name"].InnerText);
								GPlay.SetTravelEventDuringMovement = true;								
							}
							else{
								Debug.Log("Random Travel Event is Null");
							}
							
							if (GPlay.SetTravelEventDuringMovement) {
								Debug.Log("Calculating SetTravelEventDuringMovement");
								// search for the free hex
								int size = GM.PathListSize;
								
								// Collects indices of path hexes with no event, hunting, medicine,
								// treasure or free move.
								List<int> freeHexes = new List<int>();
								
								// search for a free hex to place an event
								
								for (int i = 0; i < size; i++) {
									if (!GM.PathList[i].ContainsEvent && 
									!GM.PathList[i].ContainsHunting && 
									!GM.PathList[i].ContainsMedicine && 
									!GM.PathList[i].ContainsTreasure && 
									!GM.PathList[i].ContainsFreeMove) {
										freeHexes.Add(i);
										Debug.Log ("Adding position to travel events: "+i);
									}
								}
								
								// select a random hex to set the event
								System.Random rand = new System.Random();
								// With no free hex nothing is marked; e.g. free indices [1, 3]
								// give PathList[1] or PathList[3] at random.
								if (freeHexes.Count > 0) {
									int hex = rand.Next(freeHexes.Count);
									
									// One particular event always goes to the last free hex in the
									// path list instead of a random one.
									if (GPlay.EventManager.ActualTravelEvent["Name"].InnerText == "Noriega's Warning") {
										GM.PathList[freeHexes[freeHexes.Count-1]].ContainsRandomTravelEvent = true;								
									}else{
									    GM.PathList[freeHexes[hex]].ContainsRandomTravelEvent = true;							    
									}
								}							

								// Cleared so the next click recomputes whether a travel event is
								// pending.
								GPlay.SetTravelEventDuringMovement = false;
							}
                            
                            // Drops any hover highlight from the clicked hex, keeping the
                            // free-move texture where present.
                            renderer.material = defaultMaterial;
                            if (tile.ContainsFreeMove)
                            {
                                    renderer.material = defaultMaterial;
                                    this.renderer.material.mainTexture = freeMoveHex;                                
                            }
                          }                              
                          break; }
                    }
            break;

		}
    }
    
    /// <summary>
    /// Destroys whichever item icons are present, including the hunting icon.
    /// </summary>
    private void RemoveItemInHex()
    {
    	// Battle icons are destroyed as well.
    	if (treasure != null) Destroy (treasure);
    	if (huntingIcon != null) Destroy (huntingIcon);
        if (medicineIcon != null) Destroy (medicineIcon);
    	if (battleIcon != null) Destroy (battleIcon);    
    }
    
    /// <summary>
    /// Resets the tile to walkable with no battle, free move, hunting, medicine or treasure.
    /// </summary>
    private void ResetTileProperties(HexTile tile)
    {
        tile.Iswalkable = true;
        tile.ContainsBattle = false;
        tile.ContainsFreeMove = false;
        tile.ContainsHunting = false;
        tile.ContainsMedicine = false;
        tile.ContainsTreasure = false;
    }

    /// <summary>
    /// Returns the signed angle in degrees between the grid x axis and the vector from p2 to p1.
    /// </summary>
    private float GetAngle(Point p1, Point p2)
    {
	    // In Unity's left-handed axes up × right is (0, 0, -1), so the dot product below is minus
	    // the y difference.
	    Vector3 cross_product = Vector3.Cross(Vector3.up, Vector3.right);
	    Vector3 d = new Vector3(p1.x - p2.x, 0, p1.y - p2.y);  // "delta" vector between the two points
	    float angle1 = Vector3.Angle(Vector3.right, d);                 // returns the positive angle between the right vector and the delta
	    // The sign is positive when p1 is below p2 in y: p1 (1, 0) and p2 (1, 2) give +90, p1 (1,
	    // 3) and p2 (1, 1) give -90.
	    float reflect = (Vector3.Dot(d, cross_product) > 0) ? 1 : -1;
	    float final_angle = reflect * angle1; 
	    return final_angle;
	}

    private void destTileChanged()
    {
        TileBehaviour oldTile = GM.destTileTB;
        Debug.Log("Destiny changed");

        // Unity's equality makes a destroyed component compare equal to null.
        if (this != null) {
            if (tile.ContainsFreeMove)
            {
                renderer.material = defaultMaterial;
                this.renderer.material.mainTexture = freeMoveHex;
            }
            else renderer.material = defaultMaterial; // default color for hexPrefabs
           
        }
        else
            Debug.Log("Tile is null...");

        // This hex becomes the destination, and the origin's event flag is cleared through its
        // property, which also clears the origin tile's flag.
        GM.destTileTB = this;
        GamePlay.instance.prevContainsEvent = false;
        ItemsNHshoesGenerator.instance.originTileTB.ContainsEvent = false;
        Debug.Log("GM.destTileTB. Event: " + GM.destTileTB.ContainsEvent + "prev " + GamePlay.instance.prevContainsEvent);

        // copy from container
        GM.auxDestTileTB.TagEvent = GM.destTileTB.TagEvent;
        // Copies the destination's event attributes into the generator's auxiliary hex.
        GM.auxDestTileTB.EventName = GM.destTileTB.EventName;
        GM.auxDestTileTB.EventLocation = GM.destTileTB.EventLocation;
        GM.auxDestTileTB.Food = GM.destTileTB.Food;
        GM.auxDestTileTB.Icon = GM.destTileTB.Icon;
        GM.auxDestTileTB.Preplaced = GM.destTileTB.Preplaced;
        GM.auxDestTileTB.IsRandom = GM.destTileTB.IsRandom;
        GM.auxDestTileTB.MaxEquipment = GM.destTileTB.MaxEquipment;
        GM.auxDestTileTB.MaxValuables = GM.destTileTB.MaxValuables;
        GM.auxDestTileTB.MaxRations = GM.destTileTB.MaxRations;
        GM.auxDestTileTB.MaxMedicine = GM.destTileTB.MaxMedicine;

        // Copied last through the property, so the auxiliary hex's tile gets the flag as well.
        GM.auxDestTileTB.ContainsEvent = GM.destTileTB.ContainsEvent;

        // A new destination restarts the move count.
        CharacterMovement.instance.NumberOfMoves = 0;      
    }
    
    public bool ContainsAnyPickup()
    {
        // Only hunting, medicine and treasure count as pickups; free moves and battles do not.
        return tile.ContainsHunting ||
            tile.ContainsMedicine ||
            tile.ContainsTreasure;
    }

    public float fadeHexFactor;
    /// <summary>
    /// Called repeatedly to fade the hex in; once alpha reaches 1 the mouse handlers start
    /// responding.
    /// </summary>
    public void FadeInNewHex()
    {
        foreach (Material m in renderer.materials) {
            // The value rises once per material, so with factor 0.1 and two materials one call
            // sets alphas of 0.1 and 0.2.
            fadeHexvalue = Mathf.Clamp01(fadeHexvalue +=fadeHexFactor);
            m.color = new Color(m.color.r, m.color.g, m.color.b, fadeHexvalue);
        }
        if (fadeHexvalue >= 1) {
            isHexActivated = true;
        }
    }

    private bool startActivation = false;
    public bool StartActivation {
        get {
            return startActivation; 
        }
        set { 
            startActivation = value; 
        }
    }

    public bool StartDestroyingHex {
        get {
            return startDestroyingHex; 
        }
        set { 
            startDestroyingHex = value; 
        }
    }

    private bool startDestroyingHex = false;
    /// <summary>
    /// Called repeatedly to fade the hex out, mirroring FadeInNewHex.
    /// </summary>
    public void FadeOutAndDestroyHex()
    {
        foreach (Material m in renderer.materials) {
            fadeHexvalue = Mathf.Clamp01(fadeHexvalue -= fadeHexFactor);
            m.color = new Color(m.color.r, m.color.g, m.color.b, fadeHexvalue);
        }
        // Clamp01 stops the value at exactly 0, so this comparison is reached.
        if (fadeHexvalue == 0) {
            Debug.Log("Destroy Hex");
            destroyable = true;
            // The hex is only deactivated here; Destroyable reports that it has finished fading.
            gameObject.active = false;
        }
    }

    private bool destroyable = false;
    public bool Destroyable {
        get {
            return destroyable; 
        }
        set { 
            destroyable = value; 
        }
    }
}
