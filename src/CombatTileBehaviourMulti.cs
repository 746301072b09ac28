/*
 * Handles the pointer hovering over one combat grid tile and the clicks made during that hover.
 * The work is split into two near-identical branches: one for Hotseat mode and one for every other
 * mode, which checks the network role before accepting battle clicks. Each hover first updates the
 * hover display and caches the grid manager in GM. It then branches on the manager's
 * eventInfoParserCombat.options: the Set* options edit the tile's flags, spawned objects and
 * material, while Play routes a left click to item placement, preparation, or CombatManager
 * selection and ExecuteMoveIfLegal. A hover that finds GM still unset only caches it, and
 * MouseExit clears the hover display in Hotseat and Networking mode.
 */
using UnityEngine;

/// <summary>
/// Overrides the base tile's hover and exit handlers. None of the state used here (tile, GM, the
/// *GO object fields, the materials, the visitor references) is declared in this class, so all of
/// it is inherited.
/// </summary>
public class CombatTileBehaviourMulti : CombatTileBehaviour {

    /// <summary>
    /// Does nothing beyond the implicit base constructor call.
    /// </summary>
    public CombatTileBehaviourMulti()
    {
    }

    /// <summary>
    /// Clicks are read from Unity's global Input state inside this hover handler. So a click only
    /// affects this tile if the cursor is over it on that frame, and each edit or command below
    /// applies to the tile that receives this call.
    /// </summary>
    public override void MouseOver()
    {
        // In Hotseat both sides play on one machine, so the Play case below derives the acting
        // side from CombatManager.CurrentTurn; the other branch derives it from the network role
        // instead.
        if (CombatLoader.combatMode == CombatMode.Hotseat)
        {

            // An open menu blocks the hover display, the prevMaterial cache, the editing tools and
            // battle clicks alike, because the method returns before any of them.
            if (GamePlayBMode.INSTANCE.CurrentGUIState != GamePlayBMode.MenuState.None)
                return;

            // Without a grid manager there are no origin or destination tiles, start-hex lists or
            // prefabs to work with, so nothing below can run.
            if (CombatGridManager.instance == null)
                return;

            // Hover priority: a standing character wins, then a cannon, then the trap. When none
            // of the three is present, MarkHover still receives the trap reference, which may then
            // be null.
            if (currentVisitorCharacter != null)
            {
                CombatGUIManager.Instance.MarkHover(this, currentVisitorCharacter);
            }
            else if (cannonVisitor != null)
            {
                CombatGUIManager.Instance.MarkHover(this, cannonVisitor);
            }
            else
            {
                CombatGUIManager.Instance.MarkHover(this, currentVisitorTrap);
            }



            // Saves the current material as prevMaterial before any edit below replaces it. This
            // happens only for walkable tiles that carry no event and are neither destTileTB nor
            // originTileTB, so those marked tiles never overwrite it. In Unity, reading
            // renderer.material returns this renderer's own material instance.
            if ((tile.Iswalkable && this != CombatGridManager.instance.destTileTB && this != CombatGridManager.instance.originTileTB) && !ContainsEvent)
            {
                prevMaterial = renderer.material;
            }


            // GM is filled lazily. On the hover that fills it the method returns at once, so that
            // first hover over a tile never applies an edit or a click; later hovers reuse the
            // cached reference.
            if (GM == null)
            {
                GM = CombatGridManager.instance;
                return;
            }

            // With no parser there is no current option to branch on, so both editing and play
            // stay off.
            if (GM.eventInfoParserCombat == null)
                return;

            // options selects the active tool: each Set* case edits this tile's content, and Play
            // handles battle input. Any option not listed falls through the switch with no effect.
            switch (GM.eventInfoParserCombat.options)
            {

                // Spike trap tool: each right-button release over the tile toggles a spike trap on
                // it.
                case EventInfoParserCombat.Options.SetSpikeTrap:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        // GetMouseButtonUp is true only on the frame the right button is released.
                        // One click therefore gives exactly one toggle, even though this handler
                        // runs again while the cursor stays on the tile.
                        if (Input.GetMouseButtonUp(1))
                        {
                            // destTileTB and originTileTB are never edited; returning here leaves
                            // their flags and materials untouched.
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;

                            // The grid manager's start-hex lists are updated while the old flags
                            // can still be read. After the reset below, the flags would no longer
                            // show which list held this tile.
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);

                            // Every content flag is reset, so the tile is walkable and holds at
                            // most one feature; only the spike flag is flipped. The same click
                            // therefore places a trap on a tile without one and removes it from a
                            // tile that has one. Example: an escape-zone tile clicked here ends
                            // with ContainsEscapeZone false and ContainsSpikeTrap true.
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            tile.ContainsEnemyStart = false;
                            tile.ContainsPlayerStart = false;
                            tile.ContainsNailTrap = false;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = !tile.ContainsSpikeTrap;
                            tile.ContainsCoverPoint = false;
                            tile.ContainsEscapeZone = false;

                            // Placement path. RemoveItemInHex runs before the new object is
                            // created, so it acts on whatever the hex held before this click.
                            if (tile.ContainsSpikeTrap)
                            {
                                RemoveItemInHex();
                                // The prefab comes from the grid manager. When it is missing, an
                                // error is logged, but the flag stays set and the tile still turns
                                // magenta. The trap then exists in the tile data with no object in
                                // the scene.
                                if ((UnityEngine.Object)GM._spikeTrapGO != (UnityEngine.Object)null)
                                {
                                    // The new instance is kept in _spikeTrapGO so that a later
                                    // toggle on this same tile can destroy it.
                                    _spikeTrapGO = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)GM._spikeTrapGO);
                                    Vector2 loc = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
                                    // calcWorldCoord turns the tile's LocationMatrix grid position
                                    // into a world position. Only its X and Z survive the next
                                    // step.
                                    Vector3 pos = GM.calcWorldCoord(loc);
                                    _spikeTrapGO.transform.position = pos;
                                    // Y is replaced by the active terrain's height sampled at that
                                    // X and Z, so the trap sits on the ground. Example: a position
                                    // of (12, 0, 7.5) with a sampled height of 3.2 becomes (12,
                                    // 3.2, 7.5).
                                    _spikeTrapGO.transform.position = new Vector3(_spikeTrapGO.transform.position.x, UnityEngine.Terrain.activeTerrain.SampleHeight(_spikeTrapGO.transform.position), _spikeTrapGO.transform.position.z);
                                    // Parenting to the tile makes the trap follow the tile's
                                    // transform and be destroyed together with the tile's
                                    // GameObject.
                                    _spikeTrapGO.transform.parent = this.transform;

                                }
                                else
                                {
                                    Debug.LogError("Add _spikeTrapGO Icon");
                                }
                                // changeColor runs on the placement path whether or not the prefab
                                // was found.
                                changeColor(Color.magenta);

                            }
                            else
                            {

                                // Removal path. The comparison uses Unity's object equality, under
                                // which a destroyed object also counts as null, so a trap object
                                // that is already gone is skipped.
                                if ((UnityEngine.Object)_spikeTrapGO != (UnityEngine.Object)null)
                                {
                                    Destroy((UnityEngine.Object)_spikeTrapGO);
                                }

                                // Puts back the shared default material, then writes its color
                                // into the per-renderer instance that Unity returns when
                                // renderer.material is read. The defaultMaterial asset itself is
                                // left unchanged.
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                            }
                        }

                    }
                    break;

                // Net trap tool: the same toggle sequence as the spike case, with the net flag
                // flipped and yellow as the marker color.
                case EventInfoParserCombat.Options.SetNetTrap:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            tile.ContainsEnemyStart = false;
                            tile.ContainsPlayerStart = false;
                            tile.ContainsNailTrap = false;
                            // Only the net flag is flipped. Every other flag, including
                            // walkability, is forced to its empty-tile value.
                            tile.ContainsNetTrap = !tile.ContainsNetTrap;
                            tile.ContainsSpikeTrap = false;
                            tile.ContainsCoverPoint = false;
                            tile.ContainsEscapeZone = false;

                            // Placement path: RemoveItemInHex runs first, then the net object is
                            // created from GM._netTrapGO.
                            if (tile.ContainsNetTrap)
                            {
                                RemoveItemInHex();
                                // The instance is stored in _netTrapGO, which is the field the
                                // removal path below destroys.
                                _netTrapGO = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)GM._netTrapGO);

                                Vector2 loc = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
                                Vector3 pos = GM.calcWorldCoord(loc);
                                _netTrapGO.transform.position = pos;
                                // Drops the net object onto the terrain surface at its X and Z, as
                                // in the spike case, and then parents it to this tile.
                                _netTrapGO.transform.position = new Vector3(_netTrapGO.transform.position.x, UnityEngine.Terrain.activeTerrain.SampleHeight(_netTrapGO.transform.position), _netTrapGO.transform.position.z);
                                _netTrapGO.transform.parent = this.transform;


                                changeColor(Color.yellow);
                            }
                            else
                            {
                                // Removal path: destroys the net object stored for this tile if it
                                // still exists, then restores the default look.
                                if ((UnityEngine.Object)_netTrapGO != (UnityEngine.Object)null)
                                {
                                    Destroy((UnityEngine.Object)_netTrapGO);
                                }
                                // Writes the default color into this renderer's own material
                                // instance.
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                            }
                        }

                    }
                    break;

                // Nail trap tool: toggles the nail flag and gives a placed nail trap a white
                // marker.
                case EventInfoParserCombat.Options.SetNailTrap:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            tile.ContainsEnemyStart = false;
                            tile.ContainsPlayerStart = false;
                            // Only the nail flag is flipped; the start flags were already handled
                            // against the grid manager's lists just above.
                            tile.ContainsNailTrap = !tile.ContainsNailTrap;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = false;
                            tile.ContainsCoverPoint = false;
                            tile.ContainsEscapeZone = false;

                            if (tile.ContainsNailTrap)
                            {
                                RemoveItemInHex();
                                // Stored in _nailTrapGO so that the removal path can destroy this
                                // exact instance.
                                _nailTrapGO = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)GM._nailTrapGO);

                                Vector2 loc = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
                                Vector3 pos = GM.calcWorldCoord(loc);
                                _nailTrapGO.transform.position = pos;
                                // Y comes from the terrain height at the computed X and Z, so the
                                // nail trap rests on the ground.
                                _nailTrapGO.transform.position = new Vector3(_nailTrapGO.transform.position.x, UnityEngine.Terrain.activeTerrain.SampleHeight(_nailTrapGO.transform.position), _nailTrapGO.transform.position.z);
                                _nailTrapGO.transform.parent = this.transform;
                                changeColor(Color.white);
                            }
                            else
                            {
                                // Removal path: destroys the stored nail object if present, then
                                // restores the default material and color.
                                if ((UnityEngine.Object)_nailTrapGO != (UnityEngine.Object)null)
                                {
                                    Destroy((UnityEngine.Object)_nailTrapGO);
                                }

                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                            }
                        }

                    }
                    break;

                // Barricade tool: a placed barricade still leaves Iswalkable true. The barricade
                // flag and the spawned object are what record it here.
                case EventInfoParserCombat.Options.SetBarricade:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            // The barricade flag is flipped; all other features are cleared in the
                            // same step.
                            tile.ContainsBarricade = !tile.ContainsBarricade;
                            tile.ContainsEnemyStart = false;
                            tile.ContainsPlayerStart = false;
                            tile.ContainsNailTrap = false;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = false;
                            tile.ContainsCoverPoint = false;
                            tile.ContainsEscapeZone = false;

                            if (tile.ContainsBarricade)
                            {
                                RemoveItemInHex();
                                // Stored in _barricadeGO, the field the removal path below
                                // destroys.
                                _barricadeGO = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)GM._barricadeGO);

                                Vector2 loc = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
                                Vector3 pos = GM.calcWorldCoord(loc);
                                _barricadeGO.transform.position = pos;
                                _barricadeGO.transform.position = new Vector3(_barricadeGO.transform.position.x, UnityEngine.Terrain.activeTerrain.SampleHeight(_barricadeGO.transform.position), _barricadeGO.transform.position.z);
                                _barricadeGO.transform.parent = this.transform;
                                // Nail traps and barricades both use Color.white, so the color
                                // alone does not tell them apart.
                                changeColor(Color.white);
                            }
                            else
                            {
                                // Removal path: destroys the stored barricade object if present,
                                // then restores the default material.
                                if ((UnityEngine.Object)_barricadeGO != (UnityEngine.Object)null)
                                {
                                    Destroy((UnityEngine.Object)_barricadeGO);
                                }

                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                            }
                        }

                    }
                    break;

                // Player start tool: toggles whether this tile is a player start hex and keeps the
                // grid manager's player list in step with the flag.
                case EventInfoParserCombat.Options.SetPlayerStarts:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            tile.ContainsEnemyStart = false;
                            // Example: on an empty tile the flag becomes true and AddPlayerHexes
                            // below adds the tile. On a tile that was already a player start, the
                            // removal above runs, the flag flips to false, and the else branch
                            // calls RemovePlayerHexes as well.
                            tile.ContainsPlayerStart = !tile.ContainsPlayerStart;
                            tile.ContainsNailTrap = false;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = false;
                            tile.ContainsCoverPoint = false;
                            tile.ContainsEscapeZone = false;

                            if (tile.ContainsPlayerStart)
                            {
                                // Start hexes are shown by swapping the material, not by a spawned
                                // object. No RemoveItemInHex call is made, so only the flags, the
                                // material and list membership change.
                                this.renderer.material = BlueCharacterMaterial;
                                CombatGridManager.instance.AddPlayerHexes(this.gameObject);
                            }
                            else
                            {
                                // Unmarking restores the default material and color, and then
                                // removes the tile from the player list.
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            }
                        }

                    }
                    break;

                // Enemy start tool: mirrors the player start tool, using RedCharacterMaterial and
                // the grid manager's enemy list.
                case EventInfoParserCombat.Options.SetEnemyStarts:

                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            // Only the enemy start flag is flipped, so a player start on this tile
                            // is replaced by an enemy start in a single click.
                            tile.ContainsEnemyStart = !tile.ContainsEnemyStart;
                            tile.ContainsPlayerStart = false;
                            tile.ContainsNailTrap = false;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = false;
                            tile.ContainsCoverPoint = false;
                            tile.ContainsEscapeZone = false;

                            if (tile.ContainsEnemyStart)
                            {
                                // The tile's GameObject is registered, the same kind of object
                                // that the Remove calls above pass.
                                this.renderer.material = RedCharacterMaterial;
                                CombatGridManager.instance.AddEnemyHexes(this.gameObject);
                            }
                            else
                            {
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                                // Unmarking takes the tile back out of the enemy list after
                                // restoring the default look.
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            }
                        }

                    }
                    break;
                // Cover point tool: marked only by coverPointMaterial. No object is spawned or
                // destroyed, so a trap or barricade object left on this tile by an earlier edit
                // remains, even though its flag is now cleared.
                case EventInfoParserCombat.Options.SetCoverPoint:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            tile.ContainsEnemyStart = false;
                            tile.ContainsPlayerStart = false;
                            tile.ContainsNailTrap = false;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = false;
                            // The cover point flag is flipped, and every other feature flag is
                            // cleared.
                            tile.ContainsCoverPoint = !tile.ContainsCoverPoint;
                            tile.ContainsEscapeZone = false;

                            if (tile.ContainsCoverPoint)
                            {
                                // Sets the cover material; unlike the trap tools, there is no
                                // changeColor call.
                                this.renderer.material = coverPointMaterial;
                            }
                            else
                            {
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                            }
                        }

                    }
                    break;

                // Escape zone tool: toggled like the cover point and shown only by
                // escapeZonesMaterial, with no spawned object.
                case EventInfoParserCombat.Options.SetEscapeZone:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            tile.ContainsEnemyStart = false;
                            tile.ContainsPlayerStart = false;
                            tile.ContainsNailTrap = false;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = false;
                            tile.ContainsCoverPoint = false;
                            // The escape zone flag is flipped, and every other flag goes to its
                            // empty-tile value.
                            tile.ContainsEscapeZone = !tile.ContainsEscapeZone;

                            if (tile.ContainsEscapeZone)
                            {
                                // Marks the tile with the escape zone material.
                                this.renderer.material = escapeZonesMaterial;
                            }
                            else
                            {
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                            }

                        }

                    }
                    break;
                // Unwalkable tool: unlike the other tools it reads GetMouseButton, which stays
                // true while a button is held. Dragging across tiles therefore paints them: the
                // right button blocks each hovered tile, and the left button restores it.
                case EventInfoParserCombat.Options.SetUnwalkables:
                    if (Input.GetMouseButton(1))
                    {
                        // Marked tiles end the whole method, so a drag passes over them without
                        // changing them.
                        if (this == GM.destTileTB || this == GM.originTileTB)
                            return;
                        // This is the only tool that checks tile for null; the blue color below is
                        // applied even when tile is null.
                        if (tile != null)
                        {
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            // Blocking a tile also clears every feature and, just above, its
                            // start-hex list membership.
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

                        // The blue marker is the only visual change. Spawned trap or barricade
                        // objects under this tile are not destroyed on this path.
                        changeColor(Color.blue);
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        // Left button held: the same marked-tile guard, then the tile is reset to
                        // an empty, walkable tile.
                        if (this == GM.destTileTB || this == GM.originTileTB)
                            return;
                        if (tile != null)
                        {
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            // Walkability comes back together with the cleared flags, so the tile
                            // ends with no feature at all.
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

                        // The default material is restored. As on the right-button path, any
                        // spawned object under this tile stays in place.
                        this.renderer.material = defaultMaterial;
                        this.renderer.material.color = defaultMaterial.color;
                    }
                    break;

                // Battle input: only the frame on which the left button goes down counts. Every
                // path needs CombatManager.isExecuting to be false, so clicks are ignored while an
                // action is in progress.
                case EventInfoParserCombat.Options.Play:

                    // Order of priority: the item placement phase first, then the preparation
                    // phase, then normal turn input. Only the first matching phase receives the
                    // click.
                    if (Input.GetMouseButtonDown(0) && CombatItemManager.Instance.InItemPlacementPhase && !CombatManager.Instance.isExecuting)
                    {
                        // During item placement the hex is handed to the item manager, and no
                        // selection or move happens.
                        CombatItemManager.Instance.TrySelectHex(this);
                    }
                    else if (Input.GetMouseButtonDown(0) && CombatPreparationManager.Instance.InPreparationPhase && !CombatManager.Instance.isExecuting)
                    {
                        Debug.Log("HELLO!");
                        // During preparation the click goes to the preparation manager instead of
                        // CombatManager.
                        CombatPreparationManager.Instance.TileClickedOn(this);
                    }
                    else if (Input.GetMouseButtonDown(0) && !CombatManager.Instance.isExecuting)
                    {
                        Debug.LogWarning("Clicked on character/tile with character");

                        // This path handles normal turn input: selecting a unit, using a skill on
                        // a target, or moving.
                        CombatManager cm = CombatManager.Instance;
                        Debug.LogWarning(cm.isExecuting);

                        // playerTurn is true unless CurrentTurn is Enemy. It is passed to
                        // ExecuteMoveIfLegal and compared with isNPC below to tell the acting
                        // side's units from the other side's.
                        bool playerTurn = true;
                        if (cm.CurrentTurn == Turn.Enemy)
                            playerTurn = false;

                        if (cm.isExecuting)
                        {

                        }
                        else
                        {
                            // Skills whose target type is Any go straight to ExecuteMoveIfLegal
                            // with no target object, whatever stands on the tile. This path reads
                            // Currentunit's currentTile and InRangedMode, so it needs a unit to be
                            // selected.
                            if (cm.GetTargetTypeForSkill(cm.Currentskill) == TargetType.Any)
                            {
                                cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, null, cm.Currentskill, cm.Currentunit.InRangedMode);
                            }
                            else if (_currentVisitorCharacter != null)
                            {
                                // yummy is the soStrategyCharacter on the visiting character.
                                // Unity's bool check below is false both when the component is
                                // missing and when it has been destroyed.
                                global::soStrategyCharacter yummy = _currentVisitorCharacter.GetComponent<soStrategyCharacter>();
                                if (yummy)
                                {
                                    // Nothing is selected yet, so clicking a unit of the acting
                                    // side selects it.
                                    if (cm.Currentunit == null)
                                    {
                                        // isNPC != playerTurn means the unit belongs to the side
                                        // whose turn it is. Example: on the player's turn
                                        // playerTurn is true, so only units with isNPC false can
                                        // be selected.
                                        if (yummy.isNPC != playerTurn)
                                        {
                                            cm.Currentunit = yummy;
                                            // A new selection starts with the basic attack that
                                            // matches the unit's current mode.
                                            if (yummy.InRangedMode)
                                            {
                                                cm.Currentskill = "Ranged Attack";
                                            }
                                            else
                                            {
                                                cm.Currentskill = "Melee Attack";
                                            }
                                            // Redraws the grid so the hex display reflects the
                                            // newly selected unit.
                                            CombatGridManager.instance.RedrawHexes();
                                        }

                                    }
                                    else
                                    {
                                        // With a unit already selected, the clicked unit's side
                                        // and the skill's target type decide between attacking,
                                        // reselecting and targeting an ally. Any other combination
                                        // does nothing.
                                        string cm_skill = cm.Currentskill;
                                        TargetType cm_skill_target = cm.GetTargetTypeForSkill(cm_skill);
                                        // Am I attacking or being attack by opposite team?
                                        if (yummy.isNPC == playerTurn && (cm_skill_target == TargetType.EnemyMelee || cm_skill_target == TargetType.EnemyRanged))
                                        {
                                            // The clicked unit is on the other side and the skill
                                            // targets enemies, so it is passed as the target.
                                            // Example: on the player's turn (playerTurn true),
                                            // clicking an NPC (isNPC true) with an EnemyMelee
                                            // skill requests the attack.
                                            cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, yummy, cm_skill, cm.Currentunit.InRangedMode);
                                        }
                                        else if (yummy.isNPC != playerTurn && (cm_skill.Equals("Melee Attack") || cm_skill.Equals("Ranged Attack")))
                                        {
                                            // deselect current, and then select
                                            cm.Currentunit = yummy;
                                            // The reselected unit's skill is reset to the basic
                                            // attack for its own mode, overwriting the skill held
                                            // by the previous selection.
                                            if (yummy.InRangedMode)
                                            {
                                                cm.Currentskill = "Ranged Attack";
                                            }
                                            else
                                            {
                                                cm.Currentskill = "Melee Attack";
                                            }
                                            CombatGridManager.instance.RedrawHexes();
                                        }
                                        else if (yummy.isNPC != playerTurn && (cm_skill_target == TargetType.AllyMelee || cm_skill_target == TargetType.AllyRanged))
                                        {
                                            // This branch is reached only for own-side units when
                                            // the skill is neither Melee Attack nor Ranged Attack,
                                            // because that name check comes first. The ally is
                                            // passed as the target.
                                            cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, yummy, cm_skill, cm.Currentunit.InRangedMode);
                                        }

                                    }




                                }
                                else
                                {
                                    // A character object without soStrategyCharacter cannot be
                                    // selected or targeted; the click only logs an error.
                                    Debug.LogError("Occupied with a character with no character script");
                                }
                            }
                            else
                            {
                                // The tile holds no character. With no unit selected, the click
                                // does nothing except reach the log line at the end.
                                if (cm.Currentunit == null)
                                {

                                }
                                else if (cm.GetTargetTypeForSkill(cm.Currentskill) == TargetType.Ground)
                                {
                                    // Ground skills are sent with no target object, using the
                                    // clicked tile itself as the target tile.
                                    cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, null, cm.Currentskill, cm.Currentunit.InRangedMode);
                                }
                                else if (cm.Currentskill.Equals("Melee Attack") && _currentVisitorTrap != null && _currentVisitorTrap.GetComponent<soBarricade>() != null)
                                {
                                    // A melee attack on a tile whose trap object carries
                                    // soBarricade targets that barricade. A trap without that
                                    // component falls through to the checks below.
                                    cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, _currentVisitorTrap.GetComponent<soBarricade>(), "Melee Attack", cm.Currentunit.InRangedMode);
                                }
                                else if (cm.Currentskill.Equals("Melee Attack") && cannonVisitor != null)
                                {
                                    // A melee attack on a cannon tile targets the cannon. Ranged
                                    // Attack matches neither this check nor the barricade check,
                                    // so a ranged click on such a tile reaches the move fallback
                                    // below.
                                    cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, cannonVisitor, "Melee Attack", cm.Currentunit.InRangedMode);
                                }
                                else if (cm.Currentskill.Equals("Melee Attack") || cm.Currentskill.Equals("Ranged Attack"))
                                {   // can't attack anything since no attackable opponent or ally in the square,
                                    // instead it falls back to a move command (selects end tile) 
                                    cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, null, "Move", cm.Currentunit.InRangedMode);
                                }

                                // Reached for every click on a character-free tile, including
                                // those where no branch above matched, such as a skill of another
                                // target type.
                                Debug.Log("DONE");
                            }
                        }

                    }
                    break;
            } // switch end
        }
        else
        {
            // Every mode other than Hotseat: the same gates, hover display and editing tools as
            // the Hotseat branch. Only the Play case differs, because it decides the acting side
            // from the network role.
            if (GamePlayBMode.INSTANCE.CurrentGUIState != GamePlayBMode.MenuState.None)
                return;

            // Every tool and click path needs the grid manager, so without it this branch stops
            // here too.
            if (CombatGridManager.instance == null)
                return;

            // Same hover priority as in Hotseat: character, then cannon, then the trap reference,
            // which may be null.
            if (currentVisitorCharacter != null)
            {
                CombatGUIManager.Instance.MarkHover(this, currentVisitorCharacter);
            }
            else if (cannonVisitor != null)
            {
                CombatGUIManager.Instance.MarkHover(this, cannonVisitor);
            }
            else
            {
                CombatGUIManager.Instance.MarkHover(this, currentVisitorTrap);
            }



            // Caches the material before edits, and only for plain walkable tiles that are neither
            // the origin nor the destination tile.
            if ((tile.Iswalkable && this != CombatGridManager.instance.destTileTB && this != CombatGridManager.instance.originTileTB) && !ContainsEvent)
            {
                prevMaterial = renderer.material;
            }


            // On the hover that first caches GM, this branch also returns without handling any
            // tool or click.
            if (GM == null)
            {
                GM = CombatGridManager.instance;
                return;
            }

            // A missing parser leaves this tile read-only for this hover.
            if (GM.eventInfoParserCombat == null)
                return;

            // Branches on the same tool options as the Hotseat branch.
            switch (GM.eventInfoParserCombat.options)
            {

                // Spike trap tool for non-Hotseat modes: a right-button release toggles the spike
                // trap on this tile.
                case EventInfoParserCombat.Options.SetSpikeTrap:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        // One toggle per release, since the release check is true on a single
                        // frame only.
                        if (Input.GetMouseButtonUp(1))
                        {
                            // The origin and destination tiles keep their state; the method ends
                            // here for them.
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;

                            // List removal must happen before the flags below are cleared, while
                            // they still show which start list holds this tile.
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);

                            // All feature flags are reset and only the spike flag is inverted, so
                            // a second click on the same tile takes the trap away again.
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            tile.ContainsEnemyStart = false;
                            tile.ContainsPlayerStart = false;
                            tile.ContainsNailTrap = false;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = !tile.ContainsSpikeTrap;
                            tile.ContainsCoverPoint = false;
                            tile.ContainsEscapeZone = false;

                            // Placement: RemoveItemInHex runs before anything new is created on
                            // the hex.
                            if (tile.ContainsSpikeTrap)
                            {
                                RemoveItemInHex();
                                // Without a spike prefab an error is logged, but the flag stays
                                // true and the magenta marker is still applied.
                                if ((UnityEngine.Object)GM._spikeTrapGO != (UnityEngine.Object)null)
                                {
                                    // Kept in _spikeTrapGO so that a later toggle can destroy this
                                    // instance.
                                    _spikeTrapGO = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)GM._spikeTrapGO);
                                    Vector2 loc = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
                                    // Grid position to world position; its Y is replaced on the
                                    // next line.
                                    Vector3 pos = GM.calcWorldCoord(loc);
                                    _spikeTrapGO.transform.position = pos;
                                    // Uses the terrain height at the trap's X and Z as its Y,
                                    // placing it on the ground surface.
                                    _spikeTrapGO.transform.position = new Vector3(_spikeTrapGO.transform.position.x, UnityEngine.Terrain.activeTerrain.SampleHeight(_spikeTrapGO.transform.position), _spikeTrapGO.transform.position.z);
                                    // As a child of the tile, the trap moves with it and is
                                    // destroyed along with it.
                                    _spikeTrapGO.transform.parent = this.transform;

                                }
                                else
                                {
                                    Debug.LogError("Add _spikeTrapGO Icon");
                                }
                                // The magenta marker is applied whether or not a spike object was
                                // created.
                                changeColor(Color.magenta);

                            }
                            else
                            {

                                // Removal: a stored object that Unity has already destroyed
                                // compares equal to null and is skipped.
                                if ((UnityEngine.Object)_spikeTrapGO != (UnityEngine.Object)null)
                                {
                                    Destroy((UnityEngine.Object)_spikeTrapGO);
                                }

                                // Restores the shared default material, then its color on the
                                // renderer's own material instance.
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                            }
                        }

                    }
                    break;

                // Net trap tool: flips the net flag, spawns or destroys the net object, and marks
                // the tile yellow when set.
                case EventInfoParserCombat.Options.SetNetTrap:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            tile.ContainsEnemyStart = false;
                            tile.ContainsPlayerStart = false;
                            tile.ContainsNailTrap = false;
                            // The net flag is inverted; every other feature is cleared and the
                            // tile is made walkable.
                            tile.ContainsNetTrap = !tile.ContainsNetTrap;
                            tile.ContainsSpikeTrap = false;
                            tile.ContainsCoverPoint = false;
                            tile.ContainsEscapeZone = false;

                            if (tile.ContainsNetTrap)
                            {
                                RemoveItemInHex();
                                // The new net object from the manager's prefab is stored in
                                // _netTrapGO for later removal.
                                _netTrapGO = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)GM._netTrapGO);

                                Vector2 loc = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
                                Vector3 pos = GM.calcWorldCoord(loc);
                                _netTrapGO.transform.position = pos;
                                // Lowers or raises the net object onto the sampled terrain height
                                // at its X and Z.
                                _netTrapGO.transform.position = new Vector3(_netTrapGO.transform.position.x, UnityEngine.Terrain.activeTerrain.SampleHeight(_netTrapGO.transform.position), _netTrapGO.transform.position.z);
                                _netTrapGO.transform.parent = this.transform;


                                changeColor(Color.yellow);
                            }
                            else
                            {
                                // Removal destroys the net object this tile created, if it still
                                // exists.
                                if ((UnityEngine.Object)_netTrapGO != (UnityEngine.Object)null)
                                {
                                    Destroy((UnityEngine.Object)_netTrapGO);
                                }
                                // Writes the default color back into this renderer's own material
                                // instance.
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                            }
                        }

                    }
                    break;

                // Nail trap tool: same sequence with the nail flag and a white marker.
                case EventInfoParserCombat.Options.SetNailTrap:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            tile.ContainsEnemyStart = false;
                            tile.ContainsPlayerStart = false;
                            // The nail flag is inverted, and the other features are cleared in the
                            // same step.
                            tile.ContainsNailTrap = !tile.ContainsNailTrap;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = false;
                            tile.ContainsCoverPoint = false;
                            tile.ContainsEscapeZone = false;

                            if (tile.ContainsNailTrap)
                            {
                                RemoveItemInHex();
                                // The instance is stored in _nailTrapGO, which is the only
                                // reference the removal path uses.
                                _nailTrapGO = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)GM._nailTrapGO);

                                Vector2 loc = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
                                Vector3 pos = GM.calcWorldCoord(loc);
                                _nailTrapGO.transform.position = pos;
                                // Terrain height at the object's X and Z becomes its Y.
                                _nailTrapGO.transform.position = new Vector3(_nailTrapGO.transform.position.x, UnityEngine.Terrain.activeTerrain.SampleHeight(_nailTrapGO.transform.position), _nailTrapGO.transform.position.z);
                                _nailTrapGO.transform.parent = this.transform;
                                changeColor(Color.white);
                            }
                            else
                            {
                                // Removal destroys the stored nail object if present and restores
                                // the default look.
                                if ((UnityEngine.Object)_nailTrapGO != (UnityEngine.Object)null)
                                {
                                    Destroy((UnityEngine.Object)_nailTrapGO);
                                }
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                            }
                        }

                    }
                    break;

                // Barricade tool: the tile stays walkable in its flags; the barricade flag and the
                // spawned object record the barricade.
                case EventInfoParserCombat.Options.SetBarricade:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            // Only the barricade flag is inverted.
                            tile.ContainsBarricade = !tile.ContainsBarricade;
                            tile.ContainsEnemyStart = false;
                            tile.ContainsPlayerStart = false;
                            tile.ContainsNailTrap = false;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = false;
                            tile.ContainsCoverPoint = false;
                            tile.ContainsEscapeZone = false;

                            if (tile.ContainsBarricade)
                            {
                                RemoveItemInHex();
                                // Kept in _barricadeGO so the removal path can destroy this exact
                                // object.
                                _barricadeGO = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)GM._barricadeGO);

                                Vector2 loc = new Vector2(tile.LocationMatrix.x, tile.LocationMatrix.y);
                                Vector3 pos = GM.calcWorldCoord(loc);
                                _barricadeGO.transform.position = pos;
                                _barricadeGO.transform.position = new Vector3(_barricadeGO.transform.position.x, UnityEngine.Terrain.activeTerrain.SampleHeight(_barricadeGO.transform.position), _barricadeGO.transform.position.z);
                                _barricadeGO.transform.parent = this.transform;
                                // Same white marker as a nail trap.
                                changeColor(Color.white);
                            }
                            else
                            {
                                // Removal destroys the stored barricade object if it still exists.
                                if ((UnityEngine.Object)_barricadeGO != (UnityEngine.Object)null)
                                {
                                    Destroy((UnityEngine.Object)_barricadeGO);
                                }
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                            }
                        }

                    }
                    break;

                // Player start tool: toggles the start flag together with the tile's entry in the
                // grid manager's player list.
                case EventInfoParserCombat.Options.SetPlayerStarts:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            tile.ContainsEnemyStart = false;
                            // Example: on an empty tile, true means AddPlayerHexes below. A tile
                            // that was already a start has been removed from the list above, and
                            // the else branch calls RemovePlayerHexes as well.
                            tile.ContainsPlayerStart = !tile.ContainsPlayerStart;
                            tile.ContainsNailTrap = false;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = false;
                            tile.ContainsCoverPoint = false;
                            tile.ContainsEscapeZone = false;

                            if (tile.ContainsPlayerStart)
                            {
                                // Marked by BlueCharacterMaterial only; no object is spawned and
                                // RemoveItemInHex is not called.
                                this.renderer.material = BlueCharacterMaterial;
                                CombatGridManager.instance.AddPlayerHexes(this.gameObject);
                            }
                            else
                            {
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                                // Unmarking restores the default look and takes the tile out of
                                // the player list.
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            }
                        }

                    }
                    break;

                // Enemy start tool: mirror of the player start tool, with RedCharacterMaterial and
                // the enemy list.
                case EventInfoParserCombat.Options.SetEnemyStarts:

                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            // A player start on this tile is cleared and replaced by an enemy
                            // start in one click.
                            tile.ContainsEnemyStart = !tile.ContainsEnemyStart;
                            tile.ContainsPlayerStart = false;
                            tile.ContainsNailTrap = false;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = false;
                            tile.ContainsCoverPoint = false;
                            tile.ContainsEscapeZone = false;

                            if (tile.ContainsEnemyStart)
                            {
                                // Registers this tile's GameObject with the enemy start list after
                                // switching to the red material.
                                this.renderer.material = RedCharacterMaterial;
                                CombatGridManager.instance.AddEnemyHexes(this.gameObject);
                            }
                            else
                            {
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            }
                        }

                    }
                    break;
                // Cover point tool: only the flag and coverPointMaterial change. Objects spawned
                // by earlier trap or barricade edits on this tile are not removed here.
                case EventInfoParserCombat.Options.SetCoverPoint:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            tile.ContainsEnemyStart = false;
                            tile.ContainsPlayerStart = false;
                            tile.ContainsNailTrap = false;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = false;
                            // The cover point flag is inverted, and every other feature is
                            // cleared.
                            tile.ContainsCoverPoint = !tile.ContainsCoverPoint;
                            tile.ContainsEscapeZone = false;

                            if (tile.ContainsCoverPoint)
                            {
                                // The cover material is the tile's only visual marker for this
                                // feature.
                                this.renderer.material = coverPointMaterial;
                            }
                            else
                            {
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                            }
                        }

                    }
                    break;

                // Escape zone tool: flag and escapeZonesMaterial only, with no spawned object.
                case EventInfoParserCombat.Options.SetEscapeZone:
                    if (GM.eventInfoParserCombat.options != EventInfoParserCombat.Options.Play)
                    {
                        if (Input.GetMouseButtonUp(1))
                        {
                            if (this == GM.destTileTB || this == GM.originTileTB)
                                return;
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            tile.Iswalkable = true;
                            tile.ContainsBarricade = false;
                            tile.ContainsEnemyStart = false;
                            tile.ContainsPlayerStart = false;
                            tile.ContainsNailTrap = false;
                            tile.ContainsNetTrap = false;
                            tile.ContainsSpikeTrap = false;
                            tile.ContainsCoverPoint = false;
                            // The escape zone flag is inverted while the rest are cleared.
                            tile.ContainsEscapeZone = !tile.ContainsEscapeZone;

                            if (tile.ContainsEscapeZone)
                            {
                                // Shows the escape zone through its material.
                                this.renderer.material = escapeZonesMaterial;
                            }
                            else
                            {
                                this.renderer.material = defaultMaterial;
                                this.renderer.material.color = defaultMaterial.color;
                            }

                        }

                    }
                    break;
                // Unwalkable tool: reads held buttons, so a drag paints tiles, with the right
                // button blocking and the left button restoring.
                case EventInfoParserCombat.Options.SetUnwalkables:
                    if (Input.GetMouseButton(1))
                    {
                        // Origin and destination tiles end the method, so a drag skips them.
                        if (this == GM.destTileTB || this == GM.originTileTB)
                            return;
                        // tile is checked for null on this path only; the blue marker below is
                        // applied either way.
                        if (tile != null)
                        {
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            // Marks the tile as blocked and clears every feature, after its
                            // start-hex list entries were removed just above.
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

                        // Only the color changes; spawned objects on this tile are not destroyed.
                        changeColor(Color.blue);
                    }
                    else if (Input.GetMouseButton(0))
                    {
                        // Left button held: the same guard, then a full reset to an empty,
                        // walkable tile.
                        if (this == GM.destTileTB || this == GM.originTileTB)
                            return;
                        if (tile != null)
                        {
                            if (tile.ContainsPlayerStart)
                                CombatGridManager.instance.RemovePlayerHexes(this.gameObject);
                            if (tile.ContainsEnemyStart)
                                CombatGridManager.instance.RemoveEnemyHexes(this.gameObject);
                            // Walkable again, with all features cleared.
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

                        // Default material and color restored; any spawned object under this tile
                        // stays in place.
                        this.renderer.material = defaultMaterial;
                        this.renderer.material.color = defaultMaterial.color;
                    }
                    break;

                // Battle input for non-Hotseat modes: the phase priority is the same as in
                // Hotseat, but turn input also depends on this peer's network role.
                case EventInfoParserCombat.Options.Play:
                    // A left press during item placement goes to the item manager, as long as no
                    // action is executing.
                    if (Input.GetMouseButtonDown(0) && CombatItemManager.Instance.InItemPlacementPhase && !CombatManager.Instance.isExecuting)
                    {
                        CombatItemManager.Instance.TrySelectHex(this);
                    }
                    else if (Input.GetMouseButtonDown(0) && CombatPreparationManager.Instance.InPreparationPhase && !CombatManager.Instance.isExecuting)
                    {
                        Debug.Log("HELLO!");
                        // During the preparation phase the tile goes to the preparation manager.
                        CombatPreparationManager.Instance.TileClickedOn(this);
                    }
                    else if (Input.GetMouseButtonDown(0) && !CombatManager.Instance.isExecuting)
                    {
                        Debug.LogWarning("Clicked on character/tile with character");

                        // Normal turn input: this peer first checks whether it may act.
                        CombatManager cm = CombatManager.Instance;
                        Debug.LogWarning(cm.isExecuting);

                        // playerTurn here reflects this peer's role, not CurrentTurn: the server
                        // plays the player side and a client plays the enemy side.
                        bool playerTurn = true;
                        if (Network.isClient)
                            playerTurn = false;

                        // Clicks are dropped when it is not this peer's turn, so the server acts
                        // only on Player turns and the client only on Enemy turns. Example: on an
                        // Enemy turn the server returns here, while the client continues with
                        // playerTurn false. A peer that is neither server nor client returns on
                        // both turns.
                        if ((cm.CurrentTurn == Turn.Enemy && !Network.isClient) || (cm.CurrentTurn == Turn.Player && !Network.isServer))
                            return;

                        if (cm.isExecuting)
                        {

                        }
                        else
                        {
                            // Any-target skills are executed at once with no target object;
                            // Currentunit must be set, since its tile and mode are read.
                            if (cm.GetTargetTypeForSkill(cm.Currentskill) == TargetType.Any)
                            {
                                cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, null, cm.Currentskill, cm.Currentunit.InRangedMode);
                            }
                            else if (_currentVisitorCharacter != null)
                            {
                                // Reads the character script on the visiting object; the Unity
                                // bool check below also fails for a destroyed component.
                                global::soStrategyCharacter yummy = _currentVisitorCharacter.GetComponent<soStrategyCharacter>();
                                if (yummy)
                                {
                                    // With no current selection, clicking a unit of this peer's
                                    // side selects it.
                                    if (cm.Currentunit == null)
                                    {
                                        // For the client playerTurn is false, so only units with
                                        // isNPC true pass this check and become selectable.
                                        if (yummy.isNPC != playerTurn)
                                        {
                                            cm.Currentunit = yummy;
                                            // The new selection gets the basic attack matching its
                                            // ranged or melee mode, followed by a grid redraw.
                                            if (yummy.InRangedMode)
                                            {
                                                cm.Currentskill = "Ranged Attack";
                                            }
                                            else
                                            {
                                                cm.Currentskill = "Melee Attack";
                                            }
                                            CombatGridManager.instance.RedrawHexes();
                                        }

                                    }
                                    else
                                    {
                                        // A unit is selected, so the clicked unit's side and the
                                        // skill's target type choose the action; unmatched
                                        // combinations do nothing.
                                        string cm_skill = cm.Currentskill;
                                        TargetType cm_skill_target = cm.GetTargetTypeForSkill(cm_skill);
                                        // Am I attacking or being attack by opposite team?
                                        if (yummy.isNPC == playerTurn && (cm_skill_target == TargetType.EnemyMelee || cm_skill_target == TargetType.EnemyRanged))
                                        {
                                            // The clicked unit is an opposing unit and the skill
                                            // targets enemies, so the clicked unit becomes the
                                            // target of the request.
                                            cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, yummy, cm_skill, cm.Currentunit.InRangedMode);
                                        }
                                        else if (yummy.isNPC != playerTurn && (cm_skill.Equals("Melee Attack") || cm_skill.Equals("Ranged Attack")))
                                        {
                                            // deselect current, and then select
                                            cm.Currentunit = yummy;
                                            // Switching selection to another own-side unit also
                                            // resets the skill to that unit's basic attack.
                                            if (yummy.InRangedMode)
                                            {
                                                cm.Currentskill = "Ranged Attack";
                                            }
                                            else
                                            {
                                                cm.Currentskill = "Melee Attack";
                                            }
                                            CombatGridManager.instance.RedrawHexes();
                                        }
                                        else if (yummy.isNPC != playerTurn && (cm_skill_target == TargetType.AllyMelee || cm_skill_target == TargetType.AllyRanged))
                                        {
                                            // Ally-targeting skills on an own-side unit, reached
                                            // only when the skill is not one of the two basic
                                            // attacks.
                                            cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, yummy, cm_skill, cm.Currentunit.InRangedMode);
                                        }

                                    }




                                }
                                else
                                {
                                    // A character object without soStrategyCharacter only produces
                                    // an error log.
                                    Debug.LogError("Occupied with a character with no character script");
                                }
                            }
                            else
                            {
                                // Empty tile with nothing selected: no request is made.
                                if (cm.Currentunit == null)
                                {

                                }
                                else if (cm.GetTargetTypeForSkill(cm.Currentskill) == TargetType.Ground)
                                {
                                    // Ground skills target the clicked tile, with no target
                                    // object.
                                    cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, null, cm.Currentskill, cm.Currentunit.InRangedMode);
                                }
                                else if (cm.Currentskill.Equals("Melee Attack") && _currentVisitorTrap != null && _currentVisitorTrap.GetComponent<soBarricade>() != null)
                                {
                                    // Melee Attack against a barricade: the soBarricade component
                                    // on the trap object is passed as the target.
                                    cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, _currentVisitorTrap.GetComponent<soBarricade>(), "Melee Attack", cm.Currentunit.InRangedMode);
                                }
                                else if (cm.Currentskill.Equals("Melee Attack") && cannonVisitor != null)
                                {
                                    // Melee Attack against a cannon on this tile; a Ranged Attack
                                    // here reaches the move fallback below instead.
                                    cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, cannonVisitor, "Melee Attack", cm.Currentunit.InRangedMode);
                                }
                                else if (cm.Currentskill.Equals("Melee Attack") || cm.Currentskill.Equals("Ranged Attack"))
                                {   // can't attack anything since no attackable opponent or ally in the square,
                                    // instead it falls back to a move command (selects end tile) 
                                    cm.ExecuteMoveIfLegal(playerTurn, cm.Currentunit.currentTile, this, cm.Currentunit, null, "Move", cm.Currentunit.InRangedMode);
                                }

                                // Logged for each click on a character-free tile, whether or not a
                                // request was sent.
                                Debug.Log("DONE");
                            }
                        }

                    }
                    break;
            } // switch end
        }
    }

    /// <summary>
    /// Clears the hover display when the cursor leaves the tile. Only Hotseat and Networking modes
    /// do this; any other mode leaves the hover state as it is.
    /// </summary>
    public override void MouseExit()
    {
        // Both listed modes clear the hover display in the same way.
        if (CombatLoader.combatMode == CombatMode.Hotseat)
        {
            CombatGUIManager.Instance.ExitHover();
        }
        else if (CombatLoader.combatMode == CombatMode.Networking)
        {
            CombatGUIManager.Instance.ExitHover();
        }
    }
}
