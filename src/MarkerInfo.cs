using UnityEngine;

/// <summary>A map marker (town, village, cave, point of interest...) and whether the player's map shows it.</summary>
public class MarkerInfo : MonoBehaviour
{
	public string uniqueID = string.Empty;
	public bool visible;
	public bool ishidden;
	public bool DeletedFromMap;

	// The marker shows on the map once the player knows the place (visible) and it is not hidden; a collected
	// cairn's marker leaves the map.
	void Update()
	{
		if (renderer != null)
		{
			renderer.enabled = visible && !ishidden && !DeletedFromMap;
		}
	}
}
