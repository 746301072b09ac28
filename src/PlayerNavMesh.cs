using UnityEngine;
using System.Collections.Generic;

/// <summary>Walks the player's horse along the queued route points; movement can be paused and resumed.</summary>
public class PlayerNavMesh : MonoBehaviour
{
	public Queue<Vector3> queuedmovements = new Queue<Vector3>();
	public bool IsInFreeMoveArea;
	public bool PauseMovement;

	public void EnqueuePath(List<Vector3> path)
	{
		foreach (Vector3 point in path)
		{
			queuedmovements.Enqueue(point);
		}
	}

	public void PausePlayer()
	{
		PauseMovement = true;
	}

	public void ResumePlayerMovement()
	{
		PauseMovement = false;
	}
}
