using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>World-map grid and pickup manager: the player's tiles, the pickups and the horseshoe trail of the planned route.</summary>
public class ItemsNHshoesGenerator : MonoBehaviour
{
	public static ItemsNHshoesGenerator instance;

	public enum TerrainType
	{
		GreenArea,
		Path,
		Pavement,
		Rock,
		Shore
	}

	public TileBehaviour originTileTB;
	public TileBehaviour destTileTB;
	public TileBehaviour auxDestTileTB;
	public TileBehaviour selectedTileBehaviour;
	public HexTile selectedTile;
	public List<HexTile> PathList = new List<HexTile>();

	public bool generateWHoleGrid;
	public bool DoneLoading;
	public bool endIntro;
	public Vector3 playerPosition;
	public Vector3 LastPointInPath;

	public Material eventIcon;
	public Material eventHighlightedIcon;
	public GameObject hunting;
	public GameObject treasure;
	public GameObject medicine;
	public Texture freeMovesTexture;

	private List<Vector3> lastPathPoints = new List<Vector3>();

	void Awake()
	{
		instance = this;
	}

	public int PathListSize
	{
		get { return PathList.Count; }
	}

	public void Init()
	{
	}

	public void RandomizingPickUps()
	{
	}

	public void PlaceItemsAndInitTerrainStreaming(string campaign)
	{
	}

	public void LoadGameInit(List<PickupContainer> pickups, bool newGame)
	{
	}

	public void SpawnItemInLocation(SelectingItem.ItemType itemType, Vector3 position)
	{
	}

	public IEnumerator createGridFromPlayerPosition()
	{
		yield break;
	}

	public Vector3 calcWorldCoord(Vector2 gridPos)
	{
		return new Vector3(gridPos.x, 0f, gridPos.y);
	}

	public TerrainType GetTerrainType(Vector2 gridPos)
	{
		return TerrainType.GreenArea;
	}

	// Stores the planned route; its last point is where a click starts the move.
	public void DrawPathNavMeshPoints(List<Vector3> points)
	{
		lastPathPoints = points;
		if (points.Count > 0)
		{
			LastPointInPath = points[points.Count - 1];
		}
	}

	public void ReDrawLastPathNavMeshPoints()
	{
		DrawPathNavMeshPoints(new List<Vector3>(lastPathPoints));
	}

	public void DrawBlackHorseShoesAfterCamping()
	{
	}

	public void RemovePathLines()
	{
	}

	public void RemoveLastLineInPath()
	{
	}

	public void RemoveLineInPath()
	{
	}

	public void toggleGoal(string eventTag, bool state)
	{
	}
}
