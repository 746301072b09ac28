/*
 * Runs a gate as a four-state machine driven from Update: Closed, Opening, Open, Closing. Trigger
 * enter and exit set playerInsideTrigger. A closed gate starts opening only when the player is
 * inside and ToggleLock has unlocked it, and an open gate starts closing as soon as the player
 * leaves. Each animated phase uses animProgress as a timer. ToggleLock also updates the A* graph
 * around the gate collider so that pathfinding follows the lock.
 */
using UnityEngine;

public class Portcullis : MonoBehaviour
{
    public GameObject portcullis;

    private PortcullisState state;
    /// <summary>
    /// Seconds spent in the current Opening or Closing phase; 0 marks the first frame of a phase.
    /// </summary>
    private float animProgress;

    public bool playerInsideTrigger = false;
    private bool unlocked = false;

    public bool Unlocked
    {
        get { return unlocked; }
    }
    
    void Start()
    {
        animProgress = 0;
        playerInsideTrigger = false;
        state = PortcullisState.Closed;
    }

    /// <summary>
    /// Takes no collider argument, so any collider entering or leaving sets the flag.
    /// </summary>
    void OnTriggerEnter()
    {
        playerInsideTrigger = true; 
    }

    void OnTriggerExit()
    {
        playerInsideTrigger = false;
    }

    void Update()
    {
        if (state == PortcullisState.Opening)
        {
            // First frame of the phase: start the animation and move animProgress off 0 so that it
            // is not started again.
            if (animProgress == 0)
            {
                portcullis.animation.Play("PortcullisOpen");
                animProgress += Time.deltaTime;
            }
            else if (animProgress > 2)
            {
                portcullis.GetComponent<DynamicObject>().Disappear();
                state = PortcullisState.Open;
                // Reset so that the next animated phase again sees its first frame.
                animProgress = 0;
            }
            else
            {
                animProgress += Time.deltaTime;
            }
        }
        else if (state == PortcullisState.Closing)
        {
            if (animProgress == 0)
            {
                // The gate is made to reappear before the closing animation plays, undoing the
                // Disappear call at the end of opening.
                portcullis.GetComponent<DynamicObject>().Appear(false);
                portcullis.animation.Play("PortcullisClose");
                animProgress += Time.deltaTime;
            }
            else if (animProgress > 2)
            {
                state = PortcullisState.Closed;
                animProgress = 0;
            }
            else
            {
                animProgress += Time.deltaTime;
            }
        }
        else if (state == PortcullisState.Open)
        {
            if (!playerInsideTrigger)
            {
                // Closing starts whatever the lock state is; only opening needs unlocked.
                state = PortcullisState.Closing;

                //play interactive sound
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundDoorPortcullis, 0.5f);
                }
            }
        }
        else if (state == PortcullisState.Closed)
        {
            if (playerInsideTrigger && unlocked)
            {
                state = PortcullisState.Opening;

                //play interactive sound
                if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                {
                    GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundDoorPortcullis, 0.5f);
                }
            }
        }
    }

    /// <summary>
    /// The parameter shadows the field, hence the this. prefix below.
    /// </summary>
    public void ToggleLock(bool unlocked)
    {

        if (unlocked)
        {
            this.unlocked = true;

            // Update pathfinding
            if (AstarPath.active != null)
            {
                // The update area comes from the collider bounds, taken before the collider is
                // disabled. Without an active AstarPath, only the flag changes and the collider is
                // left alone.
                Pathfinding.GraphUpdateObject guo =
                    new Pathfinding.GraphUpdateObject(portcullis.collider.bounds);
                portcullis.collider.enabled = false;
                AstarPath.active.UpdateGraphs(guo);
            }
        }
        else
        {
            this.unlocked = false;

            // Update pathfinding
            if (AstarPath.active != null)
            {
                Pathfinding.GraphUpdateObject guo =
                    new Pathfinding.GraphUpdateObject(portcullis.collider.bounds);
                portcullis.collider.enabled = true;
                AstarPath.active.UpdateGraphs(guo);
            }
        }
    }
}
