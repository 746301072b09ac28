using UnityEngine;

/// <summary>
/// Jungle is zero, so an unset WorldArea is Jungle.
/// </summary>
public enum WorldArea
{
	Jungle,
	Marsh,
	Coast,
	Mountain,
	Volcano,
	Road,
	Plains
}

public enum WorldAreaDifficulties
{
	Low,
	Medium,
	High
}
