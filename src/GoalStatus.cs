using UnityEngine;

// All our goal statuses
public enum GoalStatus
{
	/// <summary>
	/// Started is the default value, which is why an unknown loaded status comes back as Started.
	/// </summary>
	Started,				//Our event has just started
	Updated,				//Our event has just been updated (re-highlight)
	Completed,				//Our event has been successfully completed
	Failed					//Our event has been a failure
};
