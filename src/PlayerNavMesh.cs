using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Walks the player's horse along the queued route points; movement can be paused and resumed. Each point
/// reached costs one move outside free-move areas; when the moves run out the rest of the route is dropped.
/// </summary>
public class PlayerNavMesh : MonoBehaviour
{
	public Queue<Vector3> queuedmovements = new Queue<Vector3>();
	public bool IsInFreeMoveArea;
	public bool PauseMovement;

	// Units per second: slower inside towns, as the hex walker moved.
	public float movementspeed = 30f;
	public float freeMoveSpeed = 20f;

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

	void Update()
	{
		GamePlay gamePlay = GamePlay.instance;
		if (queuedmovements.Count == 0 || PauseMovement || gamePlay == null)
		{
			return;
		}
		// Menus, events and battles hold the party; an event drops the rest of the route.
		if (gamePlay.PlayerAction == GamePlay.PlayerActionState.IsOnEvent || gamePlay.PlayerAction == GamePlay.PlayerActionState.IsOnRandomTravelEvent)
		{
			queuedmovements.Clear();
			return;
		}
		if (gamePlay.CurrentGameState != GamePlay.GameState.PlayMode || gamePlay.PlayerAction == GamePlay.PlayerActionState.IsOnCombat)
		{
			return;
		}
		Vector3 goal = queuedmovements.Peek();
		float step = (IsInFreeMoveArea ? freeMoveSpeed : movementspeed) * Time.deltaTime;
		Vector3 toGoal = goal - transform.position;
		if (toGoal.magnitude > step)
		{
			transform.position += toGoal.normalized * step;
			transform.LookAt(new Vector3(goal.x, transform.position.y, goal.z));
			return;
		}
		transform.position = goal;
		queuedmovements.Dequeue();
		if (IsInFreeMoveArea)
		{
			return;
		}
		PlayerInfo.instance.movesLeft--;
		if (PlayerInfo.instance.movesLeft <= 0)
		{
			queuedmovements.Clear();
			MainScreenHUD.instance.HighlightButtonCamping = true;
		}
	}
}
