/*
 * Handles the player's combat items from selection to effect. TrySelectItem decides whether an
 * item may be picked in the current phase and turn. TrySelectHex then checks the clicked hex
 * against that item's rules. A valid hex either becomes a single StepEvent that
 * ConvertSelectionToStepEvents queues and runs on CombatManager, or spawns a trap, barricade or
 * cannon prefab directly. The members currentItem, targetDestination and InItemPlacementPhase
 * carry state between these calls, so an item must be selected before a hex is.
 * PlaceXMLTrapForEnemy places traps for the enemy side and shares the prefab-cycling counters with
 * the player's placement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Scene component. It is reached through Instance, and its public prefab fields are what the
/// placement methods instantiate.
/// </summary>
public class CombatItemManager : MonoBehaviour {
    public GameObject torch;
    public GameObject cannon;
    public GameObject lantern;
    public GameObject banner;
    /// <summary>
    /// The two barricade prefabs alternate, chosen by alternateCounter.
    /// </summary>
    public GameObject barricadepost1;
    public GameObject barricadepost2;
    public GameObject spike;
    /// <summary>
    /// The three caltrop prefabs are used in turn, chosen by caltropCounter.
    /// </summary>
    public GameObject caltrop1;
    public GameObject caltrop2;
    public GameObject caltrop3;
    public GameObject net;
    /// <summary>
    /// False means the next barricade uses barricadepost1. PlaceTrap and PlaceXMLTrapForEnemy share
    /// it, so enemy and player barricades continue one alternation.
    /// </summary>
    private bool alternateCounter = false;
    /// <summary>
    /// Cycles 0, 1, 2, 0 to pick caltrop1, caltrop2 or caltrop3. For example, a player caltrop
    /// placed at 0 gets caltrop1 and leaves 1, so its first spread neighbour gets caltrop2.
    /// </summary>
    private int caltropCounter = 0;
    private static CombatItemManager instance;
    /// <summary>
    /// Looks the component up lazily by object name, preferring "CombatManagerMulti" over
    /// "CombatManager". The result is cached until Unity reports it null, for instance after the
    /// object is destroyed.
    /// </summary>
    public static CombatItemManager Instance {
        get {
            if (CombatItemManager.instance == null) {
                if(GameObject.Find("CombatManagerMulti") != null){
                    CombatItemManager.instance = GameObject.Find("CombatManagerMulti").GetComponent<CombatItemManager>();
                }else{
                    CombatItemManager.instance = GameObject.Find("CombatManager").GetComponent<CombatItemManager>();    
                }


                
            }

            return CombatItemManager.instance;
        }
        
    }
    protected CombatTileBehaviour targetOrigin;
    /// <summary>
    /// The hex picked for the current item. TrySelectHex sets it only after the hex passes that
    /// item's checks, and ConvertSelectionToStepEvents reads it.
    /// </summary>
    protected CombatTileBehaviour targetDestination;
    protected CombatItem currentItem;
    /// <summary>
    /// True from a successful item selection until TryDeselect runs. Escape handling and
    /// TryDeselect both require it.
    /// </summary>
    public bool InItemPlacementPhase;
    private void Start() {

    }

    private void Update() {
        // Escape cancels only while an item is awaiting a target. TryDeselect still applies its
        // own turn and execution checks.
        if(Input.GetKeyDown(KeyCode.Escape) && InItemPlacementPhase) {
            TryDeselect();
        }
    }

    public CombatItem CurrentItem {
        get {
            return this.currentItem;
        }
        set {
            this.currentItem = value;
        }
    }

    public CombatTileBehaviour TargetDestination {
        get {
            return this.targetDestination;
        }
    }

    public CombatTileBehaviour TargetOrigin {
        get {
            return this.targetOrigin;
        }
    }

    /// <summary>
    /// Gatekeeper for picking an item. Trap-like items (barricade, net, caltrop, spike) are allowed
    /// only in the preparation phase. Other items are allowed only outside it, except Cannonball,
    /// which is allowed in both. Picking the same item type again toggles the selection off.
    /// HeirloomMedallion needs no hex and fires at once.
    /// </summary>
    public virtual void TrySelectItem(CombatItem item)
    {
        Debug.Log("Trying to select " + item.ItemType);
        bool isTrapThing = false;
        if(item.ItemType == InventoryItemType.Barricade || item.ItemType == InventoryItemType.NetTrap || item.ItemType == InventoryItemType.CaltropTrap || item.ItemType == InventoryItemType.SpikeTrap)
        {
            isTrapThing = true;
        }
        bool isCannonball = false;
        if(item.ItemType == InventoryItemType.Cannonball)
        {
            isCannonball = true;
        }
        // For example, a SpikeTrap picked after preparation is rejected, and a Torch picked during
        // preparation is rejected. Cannonball passes this test in either phase.
        if((isTrapThing && !CombatPreparationManager.Instance.InPreparationPhase) || (!isTrapThing&&!isCannonball && CombatPreparationManager.Instance.InPreparationPhase))
        {
            Debug.Log(item.ItemType + " wasn't chosen");
            return;
        }
        // During preparation a Cannonball places a cannon, so once one cannon exists a second
        // cannot be placed.
        if(item.ItemType == InventoryItemType.Cannonball && CombatPreparationManager.Instance.InPreparationPhase && CombatManager.Instance.cannons.Count > 0)
        {
            return;
        }


        // Selection also needs no event to be executing, the player's turn, and the item's own
        // CanUseItem.
        if(CombatManager.Instance.isExecuting == false && CombatManager.Instance.CurrentTurn == Turn.Player && item.CanUseItem()) {
            bool itemIsSame = false;
            // Compares item types, not instances, so a second CombatItem of the same type counts
            // as a reselect.
            if(currentItem != null && currentItem.ItemType == item.ItemType) {
                itemIsSame = true;
            }
            CombatManager.Instance.ClearAllSelections();
            // Holds the previous InItemPlacementPhase. When switching from an item already being
            // placed, the stale targets are cleared so they do not carry over to the new item.
            bool couldntFindAnObjectToInteractWith = InItemPlacementPhase;
            InItemPlacementPhase = true;

            if(couldntFindAnObjectToInteractWith) {
                targetOrigin = null;
                targetDestination = null;
            }
            if(itemIsSame == false) {
                Debug.Log("New Item: " + item.ItemType);
                currentItem = item;
                if(currentItem != null && currentItem.ItemType == InventoryItemType.HeirloomMedallion){
                    // The medallion event uses no target, so it runs straight away without waiting
                    // for TrySelectHex.
                    ConvertSelectionToStepEvents();
                }
            } else {

                // InItemPlacementPhase was just set true, and the turn and execution checks
                // already passed, so this deselect takes effect.
                TryDeselect();

            }
            // Redraws the hexes so their highlighting reflects the new selection or the cleared
            // one.
            CombatGridManager.instance.RedrawHexes();
        }
    }

    /// <summary>
    /// Replaces whatever is in CombatManager's shared event queue with a single StepEvent for
    /// currentItem, then starts execution. Fountain of Youth Water and Crystal of Mictlan read the
    /// character on targetDestination, and Cannon Blast uses cannons[0], so TrySelectHex has to
    /// validate these first. Item types without a case here enqueue nothing.
    /// </summary>
    protected void ConvertSelectionToStepEvents() {
        Queue<StepEvent> events = CombatManager.Instance.events;
        // Pending events are discarded, so the item's event becomes the next one to run.
        events.Clear();
        StepEvent eventToAdd = null;
        switch(currentItem.ItemType) {
        case InventoryItemType.Torch:
            eventToAdd = new StepEvent("Torch", null, null, null, this.targetDestination);
            events.Enqueue(eventToAdd);
            break;
        case InventoryItemType.FountainOfYouthWater:
            eventToAdd = new StepEvent("Fountain of Youth Water", this.targetDestination.currentVisitorCharacter.GetComponent<soStrategyCharacter>(), null, null, null);
            events.Enqueue(eventToAdd);
            break;
        case InventoryItemType.Cannonball:
            eventToAdd = new StepEvent("Cannon Blast", CombatManager.Instance.cannons[0], null, null, this.targetDestination);
            events.Enqueue(eventToAdd);
            break;
        case InventoryItemType.CrystalOfMictlan:
                eventToAdd = new StepEvent("Crystal of Mictlan", this.targetDestination.currentVisitorCharacter.GetComponent<soStrategyCharacter>(), null, null, null);
            events.Enqueue(eventToAdd);
            break;
        case InventoryItemType.Lantern:
            eventToAdd = new StepEvent("Lantern", null, null, null, this.targetDestination);
            events.Enqueue(eventToAdd);
            break;
        case InventoryItemType.HeirloomMedallion:
            eventToAdd = new StepEvent("Amulet", null, null, null, null);
            events.Enqueue(eventToAdd);
            break;
        case InventoryItemType.GutierrezBanner:
            eventToAdd = new StepEvent("Gutierrez Banner", null, null, null, this.targetDestination);
            events.Enqueue(eventToAdd);
            break;
        case InventoryItemType.GoldenSpear:
            eventToAdd = new StepEvent("Golden Spear Initial", null, null, null, this.targetDestination);
            events.Enqueue(eventToAdd);
            break;

        }
        // Called even when no case matched and the queue is empty.
        CombatManager.Instance.ExecuteNextEvent();

    }

    /// <summary>
    /// Validates a clicked hex for the selected item and acts on it. Event items go through
    /// ConvertSelectionToStepEvents; traps go to PlaceTrap and cannons to PlaceCannon. A hex that
    /// fails its checks does nothing and leaves the item selected. The turn check here is "not
    /// Enemy", while TrySelectItem and TryDeselect require Player.
    /// </summary>
    public virtual void TrySelectHex(CombatTileBehaviour ctb) {
        if(this.currentItem != null && CombatManager.Instance.isExecuting == false && CombatManager.Instance.CurrentTurn != Turn.Enemy) {

            if(CombatPreparationManager.Instance.InPreparationPhase && this.currentItem == null)
            {
                return;
            }

            switch(currentItem.ItemType) {

            case InventoryItemType.Torch:
                // A Torch needs an empty walkable hex with no torch already on it, within 6 hexes
                // of some friendly unit. A hex at distance 6 qualifies and one at 7 does not. The
                // break ensures only one event fires even when several units are in range.
                if(ctb.tile.Iswalkable && !ctb.tile.IsOccupied && ctb.TorchVisitor == null) {
                    for(int i = 0; i < CombatManager.Instance.friendlyunits.Count; i++) {
                        if(CombatGridManager.instance.GetHexDistanceBetweenTiles(CombatManager.Instance.friendlyunits[i].currentTile, ctb) <= 6) {
                            this.targetDestination = ctb;
                            this.ConvertSelectionToStepEvents();
                            break;
                        }
                    }
                }
                break;
            case InventoryItemType.FountainOfYouthWater:
                Debug.Log("Checking for FountainOfYouthWater");
                // The target must be a living, non-NPC character whose focus is below maxFocus, so
                // a character already at full focus is refused.
                if(ctb.tile.Iswalkable && ctb.currentVisitorCharacter != null && ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>() != null && ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isNPC == false && ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isAlive() && ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().focus < ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().maxFocus) {
                    this.targetDestination = ctb;
                        this.ConvertSelectionToStepEvents();
                }

                break;
            case InventoryItemType.SpikeTrap:
                // Traps need an empty walkable hex with no character. The hex must also hold
                // either no trap or an NPC-owned soTrap, which PlaceTrap then destroys. Any other
                // occupant, including one without an soTrap component, blocks it. PlaceTrap
                // applies the range check itself.
                if(ctb.tile.Iswalkable && !ctb.tile.IsOccupied && ctb.currentVisitorCharacter==null) {
                    if(ctb.currentVisitorTrap==null || (ctb.currentVisitorTrap.GetComponent<soTrap>()!=null && ctb.currentVisitorTrap.GetComponent<soTrap>().belongsToNPC)){
                        this.targetDestination = ctb;
                        PlaceTrap(this.targetDestination);
                    }
                }
                break;
            case InventoryItemType.NetTrap:
                if(ctb.tile.Iswalkable && !ctb.tile.IsOccupied && ctb.currentVisitorCharacter == null) {
                    if(ctb.currentVisitorTrap==null || (ctb.currentVisitorTrap.GetComponent<soTrap>()!=null && ctb.currentVisitorTrap.GetComponent<soTrap>().belongsToNPC)){
                        this.targetDestination = ctb;
                        PlaceTrap(this.targetDestination);
                    }                }
                break;
            case InventoryItemType.CaltropTrap:
                if(ctb.tile.Iswalkable && !ctb.tile.IsOccupied && ctb.currentVisitorCharacter==null) {
                    if(ctb.currentVisitorTrap==null || (ctb.currentVisitorTrap.GetComponent<soTrap>()!=null && ctb.currentVisitorTrap.GetComponent<soTrap>().belongsToNPC)){

                        this.targetDestination = ctb;
                        PlaceTrap(this.targetDestination);
                    }
                }
                break;
            case InventoryItemType.Barricade:
                if(ctb.tile.Iswalkable && !ctb.tile.IsOccupied && ctb.currentVisitorCharacter==null) {
                    if(ctb.currentVisitorTrap==null || (ctb.currentVisitorTrap.GetComponent<soTrap>()!=null && ctb.currentVisitorTrap.GetComponent<soTrap>().belongsToNPC)){

                        this.targetDestination = ctb;
                        PlaceTrap(this.targetDestination);
                    }
                }
                break;
            case InventoryItemType.Cannonball:
                // During preparation a Cannonball places the cannon on an in-range free hex.
                // Afterwards it fires from the first registered cannon.
                if(CombatPreparationManager.Instance.InPreparationPhase){
                    if(ctb.tile.Iswalkable && !ctb.tile.IsOccupied && CombatPreparationManager.Instance.inRangeTiles.Contains(ctb)) {
                        if(ctb.currentVisitorTrap==null || (ctb.currentVisitorTrap.GetComponent<soTrap>()!=null && ctb.currentVisitorTrap.GetComponent<soTrap>().belongsToNPC)){

                            this.targetDestination = ctb;
                            PlaceCannon(this.targetDestination);
                        }
                    }
                }else{
                    soCannon cannon = CombatManager.Instance.cannons[0];
                    // Objects left out of the line-of-sight test: the cannon itself, the target
                    // character and a barricade on the target hex. This keeps them from blocking
                    // their own shot.
                    List<GameObject> exceptions = new List<GameObject>();
                    exceptions.Add(cannon.gameObject);
                    if(ctb.currentVisitorCharacter!=null){
                        exceptions.Add(ctb.currentVisitorCharacter.gameObject);
                    }
                    if(ctb.currentVisitorTrap!=null && ctb.currentVisitorTrap.GetComponent<soBarricade>()){
                        exceptions.Add(ctb.currentVisitorTrap.gameObject);
                    }
                    bool hasClearLOS = CombatGridManager.instance.isLOSFree(cannon.currentTile, ctb, exceptions);
                    int hexdist = CombatGridManager.instance.GetHexDistanceBetweenTiles(cannon.currentTile, ctb);
                    // The range window is inclusive, 4 to 15 hexes. A target 3 hexes away is too
                    // close and one 16 away is too far.
                    if(ctb.tile.Iswalkable && hasClearLOS && hexdist>=4 && hexdist<=15){
                        this.targetDestination = ctb;
                        this.ConvertSelectionToStepEvents();
                    }                }
                break;
            case InventoryItemType.CrystalOfMictlan:
                // The Crystal needs a living NPC that has no "Stun" effect and is not of rank
                // Lieutenant, within 7 hexes of some friendly unit.
                if(ctb.tile.Iswalkable && ctb.currentVisitorCharacter != null && ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>() !=null && ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isNPC == true && ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().isAlive() && ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().GetStatusEffects("Stun").Count<=0 && ctb.currentVisitorCharacter.GetComponent<soStrategyCharacter>().rank != Rank.Lieutenant) {
                    for(int i = 0; i < CombatManager.Instance.friendlyunits.Count; i++) {
                        if(CombatGridManager.instance.GetHexDistanceBetweenTiles(CombatManager.Instance.friendlyunits[i].currentTile, ctb) <= 7) {
                            this.targetDestination = ctb;
                            this.ConvertSelectionToStepEvents();
                            break;
                        }
                    }
                }
                break;
            case InventoryItemType.Lantern:
                // The Lantern accepts any walkable hex within 6 hexes of a friendly unit, occupied
                // or not.
                if(ctb.tile.Iswalkable) {
                    for(int i = 0; i < CombatManager.Instance.friendlyunits.Count; i++) {
                        if(CombatGridManager.instance.GetHexDistanceBetweenTiles(CombatManager.Instance.friendlyunits[i].currentTile, ctb) <= 6) {
                            this.targetDestination = ctb;
                            this.ConvertSelectionToStepEvents();
                            break;
                        }
                    }
                }
                break;
            case InventoryItemType.GutierrezBanner:
                // The banner needs an empty walkable hex with no banner on it, within 6 hexes of a
                // friendly unit.
                if(ctb.tile.Iswalkable && !ctb.tile.IsOccupied && ctb.BannerVisitor == null) {
                    for(int i = 0; i < CombatManager.Instance.friendlyunits.Count; i++) {
                        if(CombatGridManager.instance.GetHexDistanceBetweenTiles(CombatManager.Instance.friendlyunits[i].currentTile, ctb) <= 6) {
                            this.targetDestination = ctb;
                            this.ConvertSelectionToStepEvents();
                            break;
                        }
                    }
                }
                break;
            case InventoryItemType.GoldenSpear:
                // The Golden Spear needs only a walkable hex, with no range limit.
                if(ctb.tile.Iswalkable) {
                        this.targetDestination = ctb;
                        this.ConvertSelectionToStepEvents();
                    }
                break;

            }

        }
    }

    /// <summary>
    /// Clears the selection and targets only while an item is being placed, no event is executing
    /// and it is the player's turn. Otherwise the call is ignored and the state stays as it was.
    /// </summary>
    public virtual void TryDeselect() {
        if(InItemPlacementPhase && CombatManager.Instance.isExecuting == false && CombatManager.Instance.CurrentTurn == Turn.Player) {
            this.targetOrigin = null;
            this.targetDestination = null;
            this.currentItem = null;
            this.InItemPlacementPhase = false;
            CombatGridManager.instance.RedrawHexes();
        }
    }

    /// <summary>
    /// Follows TrySelectItem's cannonball rules for the UI. During preparation the item is grayed
    /// once a cannon exists. Afterwards it is grayed when there is no cannon or the first cannon is
    /// dead. Every other case falls back to CanUseItem.
    /// </summary>
    public bool ShouldItemBeGrayedOut(CombatItem combatitem) {
        if(combatitem.ItemType == InventoryItemType.Cannonball && CombatPreparationManager.Instance.InPreparationPhase && CombatManager.Instance.cannons.Count>0){
            return true;
        }
        if(combatitem.ItemType == InventoryItemType.Cannonball && !CombatPreparationManager.Instance.InPreparationPhase){
            if(CombatManager.Instance.cannons.Count<=0 || (CombatManager.Instance.cannons.Count>0 && !CombatManager.Instance.cannons[0].isAlive())){
                return true;
            }
        }
        bool bShouldGray = !combatitem.CanUseItem();
        return bShouldGray;

    }

    /// <summary>
    /// Tilts the item to the terrain by averaging normals sampled at its position and at four
    /// diagonal points one unit away. LookRotation aims the object's forward axis along that
    /// average; for flat ground, (0,1,0), forward points straight up. A sample that finds no
    /// terrain adds a zero vector, and dividing by 5 only scales the vector, so neither changes its
    /// direction.
    /// </summary>
    public void RotateItemToTerrainNormal(GameObject item){

        Vector3 normaltouse = Vector3.zero;

        normaltouse += GetSurfaceNormal(item.transform.position); 
        normaltouse += GetSurfaceNormal(item.transform.position + new Vector3(1, 0, 1)); 
        normaltouse += GetSurfaceNormal(item.transform.position + new Vector3(-1, 0, 1));
        normaltouse += GetSurfaceNormal(item.transform.position + new Vector3(1, 0, -1));
        normaltouse += GetSurfaceNormal(item.transform.position + new Vector3(-1, 0, -1));

        normaltouse /= 5f;

        item.transform.rotation = Quaternion.LookRotation(normaltouse, Vector3.up) ;
    }

    Vector3 GetSurfaceNormal(Vector3 startposition) {

        // Casts from 1000 units above down over 2000 units, covering heights from +1000 to -1000
        // around the point. It returns the normal of the first Terrain hit in the returned array
        // and ignores other colliders.
        RaycastHit[] hit = Physics.RaycastAll(startposition + Vector3.up * 1000, Vector3.down, 2000);
        for(int i = 0; i < hit.Length; i++) {
            if(hit[i].transform.GetComponent<Terrain>() != null) {
                return hit[i].normal;
            }
        }
        Debug.LogError("Couldn't find terrain normal");
        return Vector3.zero;

    }
    /// <summary>
    /// Spawns an NPC-side trap from its name string. It cycles the same prefabs and counters as
    /// PlaceTrap, but does no range check, item use or sound, and does not remove a trap already on
    /// the tile. An unknown name spawns nothing and logs an error.
    /// </summary>
    public void PlaceXMLTrapForEnemy(CombatTileBehaviour ctb, string trapname){
        GameObject trapgameobject = null;
        if(trapname == "Barricade"){
            if(!this.alternateCounter){
                trapgameobject = (GameObject)Instantiate(this.barricadepost1, ctb.transform.position, Quaternion.identity);
                this.alternateCounter = true;
            }else{
                trapgameobject = (GameObject)Instantiate(this.barricadepost2, ctb.transform.position, Quaternion.identity);
                this.alternateCounter = false;
            }
            ctb.currentVisitorTrap = trapgameobject.GetComponent<soBarricade>();
            // Random x and z in [-1, 1] with y at 0 give the barricade a random heading about the
            // vertical axis.
            trapgameobject.transform.rotation = Quaternion.LookRotation(new Vector3(UnityEngine.Random.Range(-1.0f,1.0f), 0.0f, UnityEngine.Random.Range(-1.0f,1.0f)), Vector3.up);
            trapgameobject.GetComponent<soBarricade>().currentTile = ctb;
            // PositionItemOnY reads the GameProp currentTile, so the tile has to be assigned
            // before this call.
            PositionItemOnY(trapgameobject);
            CombatManager.Instance.barricades.Add(trapgameobject.GetComponent<soBarricade>());
            Debug.Log("Setting barricade's currentTile to be " + ctb.ToString());

        }else if(trapname == "SpikeTrap"){
            trapgameobject = (GameObject)Instantiate(this.spike, ctb.transform.position, Quaternion.identity);
            // Traps spawned here pass true to AssignFaction, while PlaceTrap passes false for the
            // player's traps.
            trapgameobject.GetComponent<soTrap>().AssignFaction(true);
            ctb.currentVisitorTrap = trapgameobject.GetComponent<soTrap>();
            trapgameobject.GetComponent<soTrap>().currentTile = ctb;
            // Rotation samples terrain around the raw tile transform position, then
            // PositionItemOnY moves the object to the tile's terrain centre.
            RotateItemToTerrainNormal(trapgameobject);
            PositionItemOnY(trapgameobject);
        }else if(trapname == "CaltropTrap"){
            if(this.caltropCounter == 0){
                trapgameobject = (GameObject)Instantiate(this.caltrop1, ctb.transform.position, Quaternion.identity);
                this.caltropCounter = 1;
            }else if(this.caltropCounter== 1){
                trapgameobject = (GameObject)Instantiate(this.caltrop2, ctb.transform.position, Quaternion.identity);
                this.caltropCounter = 2;
            }else{
                trapgameobject = (GameObject)Instantiate(this.caltrop3, ctb.transform.position, Quaternion.identity);
                    this.caltropCounter = 0;
            }
            trapgameobject.GetComponent<soTrap>().AssignFaction(true);
            ctb.currentVisitorTrap = trapgameobject.GetComponent<soTrap>();
            trapgameobject.GetComponent<soTrap>().currentTile = ctb;
            RotateItemToTerrainNormal(trapgameobject);
            PositionItemOnY(trapgameobject);
        }else if(trapname == "NetTrap"){
            trapgameobject = (GameObject)Instantiate(this.net, ctb.transform.position, Quaternion.identity);
            trapgameobject.GetComponent<soTrap>().AssignFaction(true);
            ctb.currentVisitorTrap = trapgameobject.GetComponent<soTrap>();
            trapgameobject.GetComponent<soTrap>().currentTile = ctb;
            RotateItemToTerrainNormal(trapgameobject);
            PositionItemOnY(trapgameobject);
        }else{
            Debug.LogError("Unknown Trap name");
        }        
    }

    /// <summary>
    /// Places the player's cannon on a hex that TrySelectHex has already range-checked. It faces
    /// the nearest enemy and is added to CombatManager.cannons, so later Cannonball selections fire
    /// from it instead of placing another. The item is consumed and the selection cleared.
    /// </summary>
    public void PlaceCannon(CombatTileBehaviour ctb) {
        // An NPC trap on the hex is removed first, so the cannon does not share the tile with it.
        DestroyAnyEnemyTrap(ctb);
        GameObject cannongameobject = (GameObject)Instantiate(this.cannon, ctb.GetCenterTerrainPosition(), Quaternion.identity);
        RotateTowardsNearestEnemy(cannongameobject);
        ctb.CannonVisitor = cannongameobject.GetComponent<soCannon>();
        cannongameobject.GetComponent<soCannon>().currentTile = ctb;
        PositionItemOnY(cannongameobject);
        CombatManager.Instance.cannons.Add(cannongameobject.GetComponent<soCannon>());
        this.currentItem.UseItem();
        TryDeselect();
        CombatAudioManager.Instance.PlaySoundOneShot("PlaceCannon", cannongameobject.transform);
    }
    /// <summary>
    /// The enemy trap on the tile is removed after the range check, so a hex out of range keeps it.
    /// </summary>
    public void PlaceTrap(CombatTileBehaviour ctb) {
        // Only hexes listed as in range for preparation accept traps, and anything else is
        // silently ignored.
        if(!CombatPreparationManager.Instance.inRangeTiles.Contains(ctb)){
            return;
        }
        DestroyAnyEnemyTrap(ctb);
        Debug.Log("Trap was placed");

        // Reports placement to the tutorial controller when a SceneTransitionManager object exists
        // in the scene.
        if(GameObject.Find("SceneTransitionManager") != null){
            GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().AddSetToActive(TutorialSetID.CombatItemPlaced);
        }
        GameObject trapgameobject = null;
        if(this.currentItem.ItemType == InventoryItemType.Barricade) {
            if(!this.alternateCounter){
                trapgameobject = (GameObject)Instantiate(this.barricadepost1, ctb.transform.position, Quaternion.identity);
                this.alternateCounter = true;
            }else{
                trapgameobject = (GameObject)Instantiate(this.barricadepost2, ctb.transform.position, Quaternion.identity);
                this.alternateCounter = false;
            }
            ctb.currentVisitorTrap = trapgameobject.GetComponent<soBarricade>();
            trapgameobject.transform.rotation = Quaternion.LookRotation(new Vector3(UnityEngine.Random.Range(-1.0f,1.0f), 0.0f, UnityEngine.Random.Range(-1.0f,1.0f)), Vector3.up);
            trapgameobject.GetComponent<soBarricade>().currentTile = ctb;
            PositionItemOnY(trapgameobject);
            CombatManager.Instance.barricades.Add(trapgameobject.GetComponent<soBarricade>());
            Debug.Log("Setting barricade's currentTile to be " + ctb.ToString());
            CombatAudioManager.Instance.PlaySoundOneShot("PlaceBarricade", trapgameobject.transform);
        }else if(currentItem.ItemType == InventoryItemType.SpikeTrap) {
            trapgameobject = (GameObject)Instantiate(this.spike, ctb.transform.position, Quaternion.identity);
            trapgameobject.GetComponent<soTrap>().AssignFaction(false);
            ctb.currentVisitorTrap = trapgameobject.GetComponent<soTrap>();
            trapgameobject.GetComponent<soTrap>().currentTile = ctb;
            RotateItemToTerrainNormal(trapgameobject);
            PositionItemOnY(trapgameobject);
            CombatAudioManager.Instance.PlaySoundOneShot("PlaceSpikeTrap", trapgameobject.transform);

        }else if(currentItem.ItemType == InventoryItemType.CaltropTrap) {
            if(this.caltropCounter == 0){
                trapgameobject = (GameObject)Instantiate(this.caltrop1, ctb.transform.position, Quaternion.identity);
                this.caltropCounter = 1;
            }else if(this.caltropCounter== 1){
                trapgameobject = (GameObject)Instantiate(this.caltrop2, ctb.transform.position, Quaternion.identity);
                this.caltropCounter = 2;
            }else{
                trapgameobject = (GameObject)Instantiate(this.caltrop3, ctb.transform.position, Quaternion.identity);
                    this.caltropCounter = 0;
            }
            trapgameobject.GetComponent<soTrap>().AssignFaction(false);
            ctb.currentVisitorTrap = trapgameobject.GetComponent<soTrap>();
            trapgameobject.GetComponent<soTrap>().currentTile = ctb;
            RotateItemToTerrainNormal(trapgameobject);
            PositionItemOnY(trapgameobject);
            CombatAudioManager.Instance.PlaySoundOneShot("PlaceCaltropTrap", trapgameobject.transform);

            // A caltrop also spreads to each neighbour that is walkable, has no character and is
            // in range, and that holds no trap or an NPC trap, which is removed. For example, a
            // hex with six such neighbours gets seven caltrops for one item use, and
            // caltropCounter advances seven times. Neighbours are not checked for IsOccupied.
            List<CombatTileBehaviour> neighbours = CombatGridManager.instance.GetAllNeighbourTiles(ctb);
            for(int i = 0; i < neighbours.Count; i++){
                if(neighbours[i].tile.Iswalkable && neighbours[i].currentVisitorCharacter==null && CombatPreparationManager.Instance.inRangeTiles.Contains(neighbours[i])){
                    if(neighbours[i].currentVisitorTrap==null || (neighbours[i].currentVisitorTrap.GetComponent<soTrap>()!=null && neighbours[i].currentVisitorTrap.GetComponent<soTrap>().belongsToNPC)){
                        DestroyAnyEnemyTrap(neighbours[i]);

                    if(this.caltropCounter == 0){
                        trapgameobject = (GameObject)Instantiate(this.caltrop1, neighbours[i].transform.position, Quaternion.identity);
                        this.caltropCounter = 1;
                    }else if(this.caltropCounter== 1){
                        trapgameobject = (GameObject)Instantiate(this.caltrop2, neighbours[i].transform.position, Quaternion.identity);
                        this.caltropCounter = 2;
                    }else{
                        trapgameobject = (GameObject)Instantiate(this.caltrop3, neighbours[i].transform.position, Quaternion.identity);
                            this.caltropCounter = 0;
                    }
                    trapgameobject.GetComponent<soTrap>().AssignFaction(false);
                    neighbours[i].currentVisitorTrap = trapgameobject.GetComponent<soTrap>();
                    trapgameobject.GetComponent<soTrap>().currentTile = neighbours[i];
                    RotateItemToTerrainNormal(trapgameobject);
                    PositionItemOnY(trapgameobject);
                    }

                }
            }
        }else if(currentItem.ItemType == InventoryItemType.NetTrap) {
            trapgameobject = (GameObject)Instantiate(this.net, ctb.transform.position, Quaternion.identity);
            trapgameobject.GetComponent<soTrap>().AssignFaction(false);
            ctb.currentVisitorTrap = trapgameobject.GetComponent<soTrap>();
            trapgameobject.GetComponent<soTrap>().currentTile = ctb;
            RotateItemToTerrainNormal(trapgameobject);
            PositionItemOnY(trapgameobject);
            CombatAudioManager.Instance.PlaySoundOneShot("PlaceNetTrap", trapgameobject.transform);
        }else{
            Debug.LogError("Unknown Trap name");
        }
        // One use is consumed per placement, however many caltrops spread. While the stack is not
        // empty the item stays selected, and only the target is cleared, so more traps can be
        // placed in a row.
        this.currentItem.UseItem();
        if(currentItem == null || this.currentItem.item.stackSize == 0) {
            TryDeselect();
        } else {
            this.targetDestination = null;
            CombatGridManager.instance.RedrawHexes();
        }
    }
    /// <summary>
    /// Moves the item to the terrain centre of its GameProp tile, which also snaps its x and z, not
    /// only its height.
    /// </summary>
    void PositionItemOnY(GameObject item){
        item.transform.position = item.GetComponent<GameProp>().currentTile.GetCenterTerrainPosition() ;
    }
    /// <summary>
    /// Removes a trap only if it has an soTrap marked belongsToNPC; barricades and player traps are
    /// left alone. The tile and trap are unlinked before the object is destroyed.
    /// </summary>
    public void DestroyAnyEnemyTrap(CombatTileBehaviour ctb){
        if(ctb.currentVisitorTrap != null && ctb.currentVisitorTrap.GetComponent<soTrap>()!=null && ctb.currentVisitorTrap.GetComponent<soTrap>().belongsToNPC){
            GameObject trapobj = ctb.currentVisitorTrap.gameObject;
            ctb.currentVisitorTrap = null;
            trapobj.GetComponent<soTrap>().currentTile = null;
            Destroy(trapobj);
        }

    }
    /// <summary>
    /// Finds the enemy with the smallest straight-line distance. With equal distances the earlier
    /// one wins because the comparison is strict. Enemies 999999 units or more away, or an empty
    /// enemy list, leave the rotation unchanged.
    /// </summary>
    void RotateTowardsNearestEnemy(GameObject item){

        float distThreshold = 999999f;
        int minIndex = -1;
        for(int i=0; i < CombatManager.Instance.enemyunits.Count; i++) {
           float dist = Vector3.Distance(item.transform.position , CombatManager.Instance.enemyunits[i].transform.position );
           if(dist < distThreshold) {
               distThreshold = dist;
               minIndex = i;
           }
        }
        if(minIndex != -1) {
            soStrategyCharacter chartoface = CombatManager.Instance.enemyunits[minIndex];
            // Uses the item's own height as the target's y so the cannon only turns about the
            // vertical axis and does not tilt.
            item.transform.LookAt(new Vector3(chartoface.transform.position.x, item.transform.position.y, chartoface.transform.position.z));

        }
    }
}
