using UnityEngine;

/// <summary>A map marker (town, village, cave, point of interest...) and whether the player's map shows it.</summary>
public class MarkerInfo : MonoBehaviour
{
	public string uniqueID = string.Empty;
	public bool visible;
	public bool ishidden;
	public bool DeletedFromMap;
}
