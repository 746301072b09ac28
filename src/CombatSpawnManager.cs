/*
 * Creates combat-scene objects from inspector-assigned prefabs and counts down the lifetimes of
 * the temporary ones. SpawnItem instantiates smoke bombs, fires, amulets, net visuals and golden
 * spears, and stores the timed ones in per-type lists. On each call, UpdateTemporarySpawns
 * decrements those durations, starts destruction of expired entries and lets fires spread by
 * calling back into SpawnItem. SpawnParticleSystem and SpawnWeapon keep no state and only pick a
 * prefab by enum or by weapon name and quality band. The smoke bomb, torch, fire, banner and net
 * lists are created in Awake, which must run before anything is spawned.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatSpawnManager : MonoBehaviour {

    //Static reference to the CombatSpawnManager
    private static CombatSpawnManager instance;






    //References to the items that will be spawned/instantiated
    //One time Use Items
    public GameObject smokeBomb;
    public GameObject fire;
    public GameObject amulet;
    public GameObject netVisual;
    public GameObject goldenSpear;

    //Temporary Spawned Items

    //Smoke Bomb
    private List<GameObject> smokeBombs;

    //Torch
    public List<GameObject> torches;

    //Fire Bomb
    public List<GameObject> fires;

    
    //Banner
    public List<GameObject> banners;

    //Net Visual
    public List<GameObject> netVisuals;


    //Golden Spear List
    public List<GameObject> goldenSpears;

    //Particles

    public GameObject hailstormArrows;
    public GameObject hailstormDarts;

    public GameObject escapeZone;

    public GameObject placementDust;

    public GameObject netDestruction;

    //Weapon Loads
    public GameObject blowpipePoor;
    /// <summary>
    /// SpawnWeapon picks one of each weapon's three prefabs from the equipment value: Poor for 0–3,
    /// Medium for 4–7, Good otherwise.
    /// </summary>
    public GameObject blowpipeMedium;
    public GameObject blowpipeGood;

    public GameObject daggerPoor;
    public GameObject daggerMedium;
    public GameObject daggerGood;

    public GameObject halberdPoor;
    public GameObject halberdMedium;
    public GameObject halberdGood;

    public GameObject huntingBowPoor;
    public GameObject huntingBowMedium;
    public GameObject huntingBowGood;

    public GameObject knifePoor;
    public GameObject knifeMedium;
    public GameObject knifeGood;

    public GameObject maquahuitlPoor;
    public GameObject maquahuitlMedium;
    public GameObject maquahuitlGood;

    public GameObject riflePoor;
    public GameObject rifleMedium;
    public GameObject rifleGood;

    public GameObject shortBowPoor;
    public GameObject shortBowMedium;
    public GameObject shortBowGood;

    public GameObject spearPoor;
    public GameObject spearMedium;
    public GameObject spearGood;

    public GameObject swordPoor;
    public GameObject swordMedium;
    public GameObject swordGood;

    public GameObject spanishShieldPoor;
    public GameObject spanishShieldMedium;
    public GameObject spanishShieldGood;

    public GameObject aztecShieldPoor;
    public GameObject aztecShieldMedium;
    public GameObject aztecShieldGood;



    /// <summary>
    /// Gets the CombatSpawnManager.
    /// </summary>
    /// <value>The CombatSpawnManager.</value>
    public static CombatSpawnManager Instance
    {
        get
        {
            // Uses the same lookup as CombatResultManager.Instance: CombatManagerMulti first, then
            // CombatManager, cached after the first find.
            if (instance == null)
            {
                if (GameObject.Find("CombatManagerMulti") != null)
                {
                    instance = GameObject.Find("CombatManagerMulti").GetComponent<CombatSpawnManager>();
                }


                else
                {
                    instance = GameObject.Find("CombatManager").GetComponent<CombatSpawnManager>();
                }

            }

            return instance;
        }

    }

    /// <summary>
    /// Assigning new lists here replaces anything set on the public list fields in the inspector,
    /// so these lists start empty in every scene.
    /// </summary>
    void Awake()
    {
        smokeBombs = new List<GameObject>();
        torches = new List<GameObject>();
        fires = new List<GameObject>();
        banners = new List<GameObject>();
        netVisuals = new List<GameObject>();
    }

    

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Adds an item prefab to the combat grid during execution. Gives the option to set the duration of the item
    /// if it is a temporary item spawned
    /// </summary>
    /// <returns>The item game object spawned into the game.</returns>
    /// <param name="itemspawntype">Itemspawntype.</param>
    /// <param name="position">Position.</param>
    /// <param name="rotation">Rotation.</param>
    /// <param name="duration">Duration.</param>
    public GameObject SpawnItem(ItemSpawnType itemspawntype, Vector3 position, Quaternion rotation, int duration, bool isNPC)
    {
        // Smoke bombs, fires and net visuals are stored and given their duration. Amulets are
        // neither stored nor timed, golden spears are stored without a duration set here, and an
        // unhandled type returns null without spawning anything.
        switch (itemspawntype)
        {
            case (ItemSpawnType.SmokeBomb):
                GameObject smokebomb = (GameObject)Instantiate(this.smokeBomb, position, rotation);
                smokeBombs.Add(smokebomb);
                smokebomb.GetComponent<SmokeBomb>().AssignStats(duration);
                return smokebomb;
            case (ItemSpawnType.Fire):
                GameObject fire = (GameObject)Instantiate(this.fire, position, rotation);
                // A fire spawned while UpdateTemporarySpawns walks this list is appended beyond
                // the current index, so it is first counted down on the next call.
                fires.Add(fire);
                fire.GetComponent<soFire>().AssignStats(duration);
                return fire;
            case (ItemSpawnType.Amulet):
                GameObject amulet = (GameObject)Instantiate(this.amulet, position, rotation);
                amulet.GetComponent<soAmulet>().Amulet();
                return amulet;
            case (ItemSpawnType.NetVisual):
                GameObject netVisual = (GameObject)Instantiate(this.netVisual, position, rotation);
                netVisuals.Add(netVisual);
                netVisual.GetComponent<NetVisual>().SetNetVisual(duration);
                return netVisual;
            case (ItemSpawnType.GoldenSpear):
                GameObject goldenSpearRight = (GameObject)Instantiate(this.goldenSpear, position, rotation);
                goldenSpears.Add(goldenSpearRight);
                
                return goldenSpearRight;
            default:
                return null;
        }


        
    }

    /// <summary>
    /// Updates the temporary spawns duration by 1 and destroys if it is done. Also spreads fire if there
    /// is an opportunity to spread.
    /// </summary>
    public void UpdateTemporarySpawns()
    {

        //Go through all Smoke Bombs and update their duration count by 1
        for (int i = smokeBombs.Count - 1; i >= 0; i--)
        {
            // Each list is walked backwards so that RemoveAt shifts only elements that were
            // already visited.
            SmokeBomb smokeBomb = smokeBombs[i].GetComponent<SmokeBomb>();

            // Example: an item with duration 3 goes to 2, then 1, and is removed on the third
            // call; an item already at 1 or below is removed at once, so 0 behaves like 1.
            if (smokeBomb.duration > 1)
            {
                smokeBomb.duration--;
            }

            else
            {
                smokeBombs.RemoveAt(i);
                // The entry leaves the list before destruction starts, so later calls never touch
                // it again.
                smokeBomb.StartDestruction();
            }
        }

        //Go through all Torch Bundles and update their duration count by 1
        for (int i = torches.Count - 1; i >= 0; i--)
        {
            // SpawnItem has no torch case, so this list is filled only through its public field.
            soTorch torch = torches[i].GetComponent<soTorch>();

            if (torch.duration > 1)
            {
                torch.duration--;
            }

            else
            {
                torches.RemoveAt(i);
                torch.StartDestruction();
            }
        }


        //Go through all Fires and update their duration count by 1
        for (int i = fires.Count - 1; i >= 0; i--)
        {
            soFire fire = fires[i].GetComponent<soFire>();

            //Spread fire on odd turn numbers (less frequently)
            if (fire.duration % 2 == 1 && fire.generation < 2 && !fire.hasSpread)
            {
                // Each fire spreads at most once, on a call where its duration is odd, and only
                // generations 0 and 1 spread, so a chain stops at generation 2. Example: a spread
                // fire starts at 6; the next call only decrements it to 5, and the call after that
                // spreads.
                fire.hasSpread = true;
                List<CombatTileBehaviour> fireTargets = CombatGridManager.instance.GetAllNeighbourTiles(fire.currentTile);

                for (int j = 0; j < fireTargets.Count; j++)
                {

                    // Only walkable neighbours with no fire visitor are candidates.
                    if (fireTargets[j].tile.Iswalkable && fireTargets[j].FireVisitor == null)
                    {
                        int fireDuration = 6;

                        // Range(0, 101) yields 0–100, and 51–100 spreads: 50 of 101 outcomes, just
                        // under half per candidate tile.
                        int spreadProbability = UnityEngine.Random.Range(0, 101);
                        if (spreadProbability > 50)
                        {
                            GameObject fireSpread = SpawnItem(ItemSpawnType.Fire, fireTargets[j].GetCenterTerrainPosition(), Quaternion.LookRotation(Vector3.up), fireDuration, false);
                            // The child's generation is the parent's plus one, which bounds the
                            // spread depth checked above.
                            fireSpread.GetComponent<soFire>().generation = fire.generation + 1;
                        }
                    }




                }

            }

            if (fire.duration > 1)
            {
                fire.duration--;
            }

            else
            {
                // At expiry, a fire on a tile with a barricade trap or a living cannon is kept:
                // continue skips removal, the duration stays at 1, and the same check repeats on
                // every later call.
                if (fire.currentTile.currentVisitorTrap != null && fire.currentTile.currentVisitorTrap.GetComponent<soBarricade>() != null)
                {
                    continue;
                }
               else if (fire.currentTile.CannonVisitor != null && fire.currentTile.CannonVisitor.isAlive())
                {
                    continue;
                }

                fires.RemoveAt(i);
                fire.StartDestruction();

            }


        }

        //Go through all NetVisuals and update their duration count by 1
        for (int i = netVisuals.Count - 1; i >= 0; i--)
        {
            NetVisual netVisual = netVisuals[i].GetComponent<NetVisual>();

            if (netVisual.duration > 1)
            {
                netVisual.duration--;
            }

            else
            {
                netVisuals.RemoveAt(i);
                // Nets use a fading destruction instead of StartDestruction.
                netVisual.TriggerFadingDestruction();
            }
        }

        //Go through all Golden Spears and update their duration count by 1.
        for (int i = goldenSpears.Count - 1; i >= 0; i--)
        {
            // Golden spears are only counted down here; this loop removes none of them from the
            // list.
            soGoldenSpear goldenSpear = goldenSpears[i].GetComponent<soGoldenSpear>();
            goldenSpear.duration--;
        }
    }

    /// <summary>
    /// Adds and positions a particle system in the combat scene
    /// </summary>
    /// <returns>The particle system with duration that is spawned into the game.</returns>
    /// <param name="spawntype">Spawntype.</param>
    /// <param name="position">Position.</param>
    /// <param name="rotation">Rotation.</param>
    public GameObject SpawnParticleSystem(ParticleSpawnType spawntype, Vector3 position, Quaternion rotation, Transform target)
    {
        // Nothing spawned here enters the tracked lists, so UpdateTemporarySpawns never affects
        // these objects; an unhandled type returns null.
        switch (spawntype)
        {
            case ParticleSpawnType.HailstormArrows:
                GameObject hailstormArrows = (GameObject)Instantiate(this.hailstormArrows, position, rotation);
                return hailstormArrows;
            case ParticleSpawnType.HailstormDarts:
                GameObject hailstormDarts = (GameObject)Instantiate(this.hailstormDarts, position, rotation);
                return hailstormDarts;
            case ParticleSpawnType.EscapeZone:
                GameObject escapeZone = (GameObject)Instantiate(this.escapeZone, position, rotation);
                return escapeZone;
            case ParticleSpawnType.PlacementDust:
                GameObject placementDust = (GameObject)Instantiate(this.placementDust, position, rotation);
                return placementDust;
            case ParticleSpawnType.NetDestruction:
                GameObject netDestruction = (GameObject)Instantiate(this.netDestruction, position, rotation);
                return netDestruction;
            default:
                return null;
        }



    }


    public GameObject SpawnWeapon(int weaponEquipment, string weapontype, Vector3 position, Quaternion rotation)
    {

        // Quality bands are 0–3 Poor and 4–7 Medium; any other value, negative included, is Good.
        // Example: 5 gives Medium, while 9 and -1 both give Good.
        string quality = "Poor";

        if (weaponEquipment >= 0 && weaponEquipment <= 3)
        {
            quality = "Poor";
        }

        else if (weaponEquipment >= 4 && weaponEquipment <= 7)
        {
            quality = "Medium";

        }

        else
        {
            quality = "Good";
        }





        GameObject weapon = null;
        GameObject spawnedWeapon = null;



        // weapontype must match one of these names exactly, case included; any other string leaves
        // weapon null.
        switch (weapontype)
        {

            case "Blowpipe":
                if (quality == "Poor")
                {
                    weapon = blowpipePoor;
                }

                else if (quality == "Medium")
                {
                    weapon = blowpipeMedium;
                }

                else
                {
                    weapon = blowpipeGood;
                }
                
                break;
            case "Dagger":
                if (quality == "Poor")
                {
                    weapon = daggerPoor;
                }

                else if (quality == "Medium")
                {
                    weapon = daggerMedium;
                }

                else
                {
                    weapon = daggerGood;
                }
                
                break;
            case "Halberd":
                if (quality == "Poor")
                {
                    weapon = halberdPoor;
                }

                else if (quality == "Medium")
                {
                    weapon = halberdMedium;
                }

                else
                {
                    weapon = halberdGood;
                }
                
                break;
            case "HuntingBow":
                if (quality == "Poor")
                {
                    weapon = huntingBowPoor;
                }

                else if (quality == "Medium")
                {
                    weapon = huntingBowMedium;
                }

                else
                {
                    weapon = huntingBowGood;
                }
                
                break;
            case "Knife":
                if (quality == "Poor")
                {
                    weapon = knifePoor;
                }

                else if (quality == "Medium")
                {
                    weapon = knifeMedium;
                }

                else
                {
                    weapon = knifeGood;
                }

                
                break;
            case "Maquahuitl":

                if (quality == "Poor")
                {
                    weapon = maquahuitlPoor;
                }

                else if (quality == "Medium")
                {
                    weapon = maquahuitlMedium;
                }

                else
                {
                    weapon = maquahuitlGood;
                }
                
                break;
            case "Rifle":
                if (quality == "Poor")
                {
                    weapon = riflePoor;
                }

                else if (quality == "Medium")
                {
                    weapon = rifleMedium;
                }

                else
                {
                    weapon = rifleGood;
                }
                
                break;
            case "Shortbow":
                if (quality == "Poor")
                {
                    weapon = shortBowPoor;
                }
                else if (quality == "Medium")
                {
                    weapon = shortBowMedium;
                }

                else
                {
                    weapon = shortBowGood;
                }
                break;
            case "Spear":
                if (quality == "Poor")
                {
                    weapon = spearPoor;
                }
                else if (quality == "Medium")
                {
                    weapon = spearMedium;
                }

                else
                {
                    weapon = spearGood;
                }
                
                break;
            case "Sword":
                if (quality == "Poor")
                {
                    weapon = swordPoor;
                }
                else if (quality == "Medium")
                {
                    weapon = swordMedium;
                }

                else
                {
                    weapon = swordGood;
                }
                break;


            case "SpanishShield":

                if (quality == "Poor")
                {
                    weapon = spanishShieldPoor;
                }
                else if (quality == "Medium")
                {
                    weapon = spanishShieldMedium;
                }

                else
                {
                    weapon = spanishShieldGood;
                }

                break;

            case "AztecShield":
                if (quality == "Poor")
                {
                    weapon = aztecShieldPoor;
                }
                else if (quality == "Medium")
                {
                    weapon = aztecShieldMedium;
                }

                else
                {
                    weapon = aztecShieldGood;
                }
                break;


            case "None":
                // None logs an error and then still reaches the fallback below.
                Debug.LogError("Somehow, the None Weapon was selected");
                
                break;
        }

        // Covers an unknown name, None, and a case whose prefab field is unassigned by
        // substituting the poor sword prefab and logging an error.
        if (weapon == null)
        {
            weapon = swordPoor;
            Debug.LogError("Unknown weapon");
        }

        spawnedWeapon = (GameObject)Instantiate(weapon, position, rotation);

        return spawnedWeapon;
    }



}
