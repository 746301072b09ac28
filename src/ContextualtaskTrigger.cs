/*
 * Keeps a contextual task available to the player only while the player is inside this trigger. On
 * entry the task's enum name, with underscores replaced by spaces, is added as a key to the
 * player's task list. On exit the first follower in Normal state holding that same task string is
 * reset to no task and no action, and the key is removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Bundles a priority with three difficulty values for guard, patrol and hunt; the constructor
/// fills all four fields.
/// </summary>
public struct AreaInfo
{
    public WorldAreaDifficulties  guard;
    public WorldAreaDifficulties  patrol;
    public WorldAreaDifficulties  hunt;
    public int priority;

    public AreaInfo(int priority, WorldAreaDifficulties guard, WorldAreaDifficulties patrol, WorldAreaDifficulties hunt)
    {
        this.priority = priority;
        this.guard = guard;
        this.patrol = patrol;
        this.hunt = hunt;
    }
}

public class ContextualtaskTrigger : MonoBehaviour {

    public ContextualTasks contextualTask;
    PlayerInfo playerinfo;

    void Awake()
    {
        // Found once by object name in Awake, so later trigger callbacks can use it without
        // another scene search.
        playerinfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
    }

	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "Player")
        {
            // The key is built from the enum name, so a value named A_B is stored as "A B";
            // OnTriggerExit builds it the same way and compares it with followers' task strings.
            string contextualAction = contextualTask.ToString().Replace("_"," ");
            // The check keeps a second entry with the same task, for example from an overlapping
            // trigger, from being added.
            if (!playerinfo.ListContextualTask.ContainsKey(contextualAction))
                playerinfo.ListContextualTask.Add(contextualAction, true);
        }
    }

    void OnTriggerExit(Collider collision)
    {
        if (collision.tag == "Player")
        {
            string contextualAction = contextualTask.ToString().Replace("_"," ");

            foreach (Follower follower in playerinfo.followerList)
            {
                if (follower.followerState == FollowerState.Normal)
                {
                    if (follower.contextualTaskAssigned == contextualAction)
                    {
                        follower.contextualTaskAssigned = ContextualTasks.None.ToString();
                        follower.CurrentAction = Actions.None;
                        // Only one follower is released per exit; any others holding the same task
                        // keep it.
                        break;
                    }
                }
            }

            if (playerinfo.ListContextualTask.ContainsKey(contextualAction))
                playerinfo.ListContextualTask.Remove(contextualAction);
        }
    }
}
