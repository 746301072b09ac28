/*
 * Opens a two-leaf gate over time. OpenSesame only sets the opening flag and may play a sound.
 * Update then advances a timer, starts both leaf animations once it passes 1.5 seconds, and after
 * 3.5 seconds disables the gate's collider, refreshes the A* graph over its bounds and marks the
 * gate open, which stops all further work.
 */
using UnityEngine;
using Raven.Quests;
using Pathfinding;

public class ElDoradoGate : MonoBehaviour {

    public GameObject gateLeft;
    public GameObject gateRight;

    public bool open;

    float animProgress;
    bool opening;
    bool animPlaying;

    void Update()
    {
        if (!open && opening)
        {
            // The timer is not advanced by the frame that starts the animations; every other frame
            // adds deltaTime until the 3.5 second branch is reached.
            if (animProgress > 1.5f && !animPlaying)
            {
                gateLeft.animation.Play("ElDoradoGateLeftOpen");
                gateRight.animation.Play("ElDoradoGateRightOpen");

                animPlaying = true;
                animProgress += Time.deltaTime;
            }
            else if (animProgress > 3.5f)
            {
                if (gameObject.collider != null && AstarPath.active != null)
                {
                    // The bounds are taken before the collider is disabled, so the rescan covers
                    // exactly the area the gate blocked and sees it as passable.
                    GraphUpdateObject guo = new GraphUpdateObject(gameObject.collider.bounds);
                    gameObject.collider.enabled = false;
                    AstarPath.active.UpdateGraphs(guo);
                }
                open = true;
            }
            else
            {
                animProgress += Time.deltaTime;
            }
        }
    }



    public void OpenSesame(bool isloading = false)
    {
        if (!open)
        {
            opening = true;

            // When isloading is true the sound is skipped and the gate still opens.
            if (!isloading && GameObject.FindGameObjectWithTag("HUD").audio != null)
            {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundDoorStoneGate, 0.5f);
            }
        }
    }
}
