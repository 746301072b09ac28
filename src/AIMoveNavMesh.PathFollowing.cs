/*
 * Moves the object along a list of points handed in by StartMoving, one fixed-rate step at a time,
 * while the dynamic flag is on and the game reports the player as moving. StartMoving resets the
 * index and picks a speed. FixedUpdate then moves the index on as each point is reached, slides
 * horizontally toward the current point and turns to face it. Movement halts when the player stops
 * or when the last point becomes the target, and resumes only after another StartMoving call.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;
using System;
using System.Linq;

public partial class AIMoveNavMesh : MonoBehaviour
{
    List<Vector3> movingPath;
    public float mSpeed;
    public int n;
    private int closestPoint;
    private bool startMove = false;
    private Vector3 playerPos;
    private DynamicObject dynamicscript;
    GamePlay gameplay;
    private bool checkNewDestiny;
    public Transform ray;
    public float multiplespeed;



    public void StartMoving(List<Vector3> movingPath)
    {
        // Animator playback rate is set from multiplespeed each time a new path arrives.
        transform.GetComponent<Animator>().speed = 1 * multiplespeed;
        closestPoint = 0;
        this.movingPath = movingPath;
        
        // The integer overload excludes the upper bound, so the speed is a whole number from 25 to
        // 29. With a 0.02 s fixed step that is 0.5 to 0.58 units per step.
        mSpeed = UnityEngine.Random.Range(25,30);

        

        startMove = true;

    }

	void FixedUpdate ()
	{
        var speedPerFrame = mSpeed * Time.fixedDeltaTime;

        if(dynamicscript.dynamicEnabled)
        {
            if (gameplay.IsplayerMoving)
            {

                if (movingPath == null)
                {
                    
                }
                else if (movingPath.Count == 0)
                {
                    
                }
                else if (startMove)
                {
                    if (movingPath[closestPoint] != null)
                    {
                        // A point counts as reached within 5 units, so the index moves on before
                        // the object sits exactly on it.
                        if (Vector3.Distance(transform.position, movingPath[closestPoint]) <= 5)
                        {
                            closestPoint += 1;
                        }

                        if (transform.GetComponent<AINavMesh>().enemyAlertState != AINavMesh.EnemyAlertState.Fleeing)
                        {

                            // The target keeps the object's own height, so movement stays
                            // horizontal whatever the point's y is.
                            transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(movingPath[closestPoint].x, this.transform.position.y, movingPath[closestPoint].z), speedPerFrame);
                        }
                        else
                        {
                            // Fleeing covers twice the per-step distance.
                            transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(movingPath[closestPoint].x, this.transform.position.y, movingPath[closestPoint].z), speedPerFrame * 2);
                        }

                        RotationVector(movingPath[closestPoint] - transform.position);


                        // Stops once the index reaches the last point. For example, with Count 3
                        // it stops when closestPoint becomes 2, after a single step toward that
                        // point.
                        if ((closestPoint + 1) == movingPath.Count)
                        {
                            startMove = false;
                            checkNewDestiny = false;
                        }

                    }


                }
            }
            else
            {
                // Clearing startMove means this path is not resumed; a new StartMoving call is
                // needed.
                startMove = false;
            }
        }
	}


    void RotationVector(Vector3 direction)
    {
        if (direction != Vector3.zero)
        {
            Quaternion toRotation = Quaternion.LookRotation(direction);
            transform.rotation = toRotation;
        }
    }
}
