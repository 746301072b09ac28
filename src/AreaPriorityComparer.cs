using System.Collections.Generic;
using UnityEngine;

/// <summary>Orders world-area trigger objects by their area's priority; a lower number comes first, as it wins in TriggerArea.</summary>
public class AreaPriorityComparer : IComparer<GameObject>
{
	public int Compare(GameObject trigger1, GameObject trigger2)
	{
		int priority1 = GamePlay.instance.WorldareaInfo[trigger1.GetComponent<TriggerArea>().area].priority;
		int priority2 = GamePlay.instance.WorldareaInfo[trigger2.GetComponent<TriggerArea>().area].priority;
		return priority1.CompareTo(priority2);
	}
}
