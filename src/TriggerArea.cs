/*
 * Works out which world area the player is in. Each non-road area with a capsule collider polls
 * once a second, starting two seconds after Awake. A poll adds or removes its object in
 * GamePlay.worldAreasTriggers according to the PlayerHorse's distance. It then sets
 * PlayerInfo.CurrentWorldArea to the registered area with the lowest priority value, falling back
 * to Coast. Polling is skipped while a CombatManager exists.
 */
using UnityEngine;

public class TriggerArea : MonoBehaviour 
{
	private PlayerInfo playerinfo;
	public WorldArea area;
    private GamePlay gamePlay;
    private AreaPriorityComparer sorter;
	// Use this for initialization
	void Awake () 
	{
		playerinfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
        gamePlay = GameObject.Find("GamePlay").GetComponent<GamePlay>();
        sorter = new AreaPriorityComparer();

        // Road areas and objects without a capsule never poll, and this CombatManager check
        // happens only once, in Awake.
        if (area != WorldArea.Road)
        {
            if (GetComponent<CapsuleCollider>() != null)
            {
                if (GameObject.FindGameObjectWithTag("CombatManager") == null)
                {
                    InvokeRepeating("CheckWorldArea", 2, 1.0f); //periodically check whether the player changed the current world area

                }
            }
        }
	}

    void CheckWorldArea()
    {
        
        if (GameObject.FindGameObjectWithTag("CombatManager") == null && GameObject.FindGameObjectWithTag("PlayerHorse") != null)
        {
            // Compares the squared distance with the squared capsule radius, which makes the test
            // a sphere around this object's centre. With a radius of 10, a horse 6 and 8 units
            // away gives 100, which is not less than 100 and so counts as outside.
            if ((GameObject.FindGameObjectWithTag("PlayerHorse").transform.position - transform.position).sqrMagnitude <
                GetComponent<CapsuleCollider>().radius * GetComponent<CapsuleCollider>().radius)
            {
                if (!GamePlay.instance.worldAreasTriggers.Contains(gameObject))
                    GamePlay.instance.worldAreasTriggers.Add(gameObject);
                // The area is recomputed only when the nearest A* node has a nonzero tag;
                // otherwise the current area is left unchanged.
                if (AstarPath.active.GetNearest(GameObject.FindGameObjectWithTag("PlayerHorse").transform.position).node.tags != 0)
                {
                    // Coast is the starting value, and any registered area with a lower priority
                    // replaces it. With registered priorities 4 and 2, the result is the area with
                    // 2, whatever order the list is in.
                    playerinfo.CurrentWorldArea = WorldArea.Coast;
                    foreach (GameObject g in GamePlay.instance.worldAreasTriggers)
                    {
                        WorldArea w = g.GetComponent<TriggerArea>().area;
                        if (GamePlay.instance.WorldareaInfo[w].priority <
                            GamePlay.instance.WorldareaInfo[playerinfo.CurrentWorldArea].priority)
                        {
                            playerinfo.CurrentWorldArea = w;
                        }

                    }
                }
               

            }
            else if (GamePlay.instance.worldAreasTriggers.Contains(gameObject))
            {
                GamePlay.instance.worldAreasTriggers.Remove(gameObject);
                playerinfo.CurrentWorldArea = WorldArea.Coast;
                foreach (GameObject g in GamePlay.instance.worldAreasTriggers)
                {
                    WorldArea w = g.GetComponent<TriggerArea>().area;
                    if (GamePlay.instance.WorldareaInfo[w].priority <
                        GamePlay.instance.WorldareaInfo[playerinfo.CurrentWorldArea].priority)
                    {
                        playerinfo.CurrentWorldArea = w;
                    }

                }
            }
            
        }
    }
	
    // Use this for initialization
    void Start()
    {


    }

	// Update is called once per frame
	void Update () 
	{
		
	}
}
