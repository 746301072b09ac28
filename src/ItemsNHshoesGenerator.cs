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
	public bool endIntro;
	public Vector3 playerPosition;
	public Vector3 LastPointInPath;

	public Material eventIcon;
	public Material eventHighlightedIcon;
	public GameObject hunting;
	public GameObject treasure;
	public GameObject medicine;
	public Texture freeMovesTexture;
	// Horseshoe pieces of the planned route: within the moves left, and beyond them.
	public GameObject horseShoe;
	public GameObject horseShoeNoMove;

	/// <summary>A place of the map where a pickup of the given kind lies at the start of a campaign.</summary>
	[System.Serializable]
	public class PickupSpot
	{
		public SelectingItem.ItemType type;
		public Vector3 position;
		public float rotationY;
	}
	public List<PickupSpot> pickupSpots = new List<PickupSpot>();

	private List<Vector3> lastPathPoints = new List<Vector3>();
	private Transform lines;
	private Transform pickups;
	private bool doneLoading;

	void Awake()
	{
		instance = this;
	}

	public int PathListSize
	{
		get { return PathList.Count; }
	}

	// The map takes clicks once the level is loaded.
	public bool DoneLoading
	{
		get { return doneLoading; }
		set
		{
			doneLoading = value;
			GamePlay.instance.isDoneLoading = value;
		}
	}

	public void Init()
	{
		lines = GameObject.Find("Lines").transform;
		pickups = GameObject.Find("Pickups").transform;
		playerPosition = GameObject.FindGameObjectWithTag("PlayerHorse").transform.position;
	}

	// Each new campaign turns its pickups a new way.
	public void RandomizingPickUps()
	{
		foreach (PickupSpot spot in pickupSpots)
		{
			spot.rotationY = Random.Range(0f, 360f);
		}
	}

	public void PlaceItemsAndInitTerrainStreaming(string campaign)
	{
		foreach (PickupSpot spot in pickupSpots)
		{
			Place(spot.type, spot.position, new Vector3(0f, spot.rotationY, 0f));
		}
	}

	// A loaded game replaces the level's pickups with the saved ones.
	public void LoadGameInit(List<PickupContainer> pickupsSaved, bool newGame)
	{
		if (pickups == null)
		{
			Init();
		}
		for (int i = pickups.childCount - 1; i >= 0; i--)
		{
			if (pickups.GetChild(i).GetComponentInChildren<SelectingItem>() != null)
			{
				Destroy(pickups.GetChild(i).gameObject);
			}
		}
		foreach (PickupContainer container in pickupsSaved)
		{
			Place(container.itemtype, container.position, container.eulerRotation);
		}
	}

	// A collected pickup grows again on another spot of its kind, away from the one just emptied.
	public void SpawnItemInLocation(SelectingItem.ItemType itemType, Vector3 position)
	{
		List<PickupSpot> free = new List<PickupSpot>();
		foreach (PickupSpot spot in pickupSpots)
		{
			if (Kind(spot.type) == Kind(itemType) && Vector3.Distance(spot.position, position) > 5f && !Occupied(spot.position))
			{
				free.Add(spot);
			}
		}
		if (free.Count > 0)
		{
			PickupSpot chosen = free[Random.Range(0, free.Count)];
			Place(chosen.type, chosen.position, new Vector3(0f, Random.Range(0f, 360f), 0f));
		}
	}

	static SelectingItem.ItemType Kind(SelectingItem.ItemType type)
	{
		return type == SelectingItem.ItemType.Herbs ? SelectingItem.ItemType.Medicine : type;
	}

	bool Occupied(Vector3 position)
	{
		for (int i = 0; i < pickups.childCount; i++)
		{
			if (Vector3.Distance(pickups.GetChild(i).position, position) < 1f)
			{
				return true;
			}
		}
		return false;
	}

	// The prefab of a kind, named as the save file expects ("Chest", "Medicine", "Boar").
	GameObject Place(SelectingItem.ItemType type, Vector3 position, Vector3 eulerRotation)
	{
		GameObject prefab = null;
		string name = null;
		switch (Kind(type))
		{
			case SelectingItem.ItemType.Treasure:
				prefab = treasure;
				name = "Chest";
				break;
			case SelectingItem.ItemType.Medicine:
				prefab = medicine;
				name = "Medicine";
				break;
			case SelectingItem.ItemType.Hunting:
				prefab = hunting;
				name = "Boar";
				break;
		}
		if (prefab == null)
		{
			return null;
		}
		GameObject item = (GameObject)Instantiate(prefab, position, Quaternion.Euler(eulerRotation));
		item.name = name + pickups.childCount;
		item.transform.parent = pickups;
		return item;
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

	/// <summary>
	/// Draws the planned route as a trail of horseshoes under "Lines", numbered in route order: the first
	/// movesLeft steps as plain horseshoes, the rest as the ones the party cannot reach today. Its last point
	/// is where a second click starts the move.
	/// </summary>
	public void DrawPathNavMeshPoints(List<Vector3> points)
	{
		RemovePathLines();
		lastPathPoints = points;
		if (points.Count == 0)
		{
			return;
		}
		LastPointInPath = points[points.Count - 1];
		for (int i = 1; i < points.Count; i++)
		{
			GameObject piece = (GameObject)Instantiate(i <= PlayerInfo.instance.movesLeft ? horseShoe : horseShoeNoMove, points[i], Quaternion.identity);
			piece.transform.parent = lines;
			if (piece.GetComponent<HorseShoes>() != null)
			{
				piece.GetComponent<HorseShoes>().id = i;
			}
			else
			{
				piece.GetComponent<HorseShoesNomove>().id = i;
			}
		}
	}

	public void ReDrawLastPathNavMeshPoints()
	{
		DrawPathNavMeshPoints(new List<Vector3>(lastPathPoints));
	}

	// After a night's rest the moves are back: the trail not yet walked is drawn again from the party.
	public void DrawBlackHorseShoesAfterCamping()
	{
		List<KeyValuePair<int, Vector3>> left = new List<KeyValuePair<int, Vector3>>();
		foreach (HorseShoes shoe in lines.GetComponentsInChildren<HorseShoes>())
		{
			if (shoe.Visible)
			{
				left.Add(new KeyValuePair<int, Vector3>(shoe.id, shoe.transform.position));
			}
		}
		foreach (HorseShoesNomove shoe in lines.GetComponentsInChildren<HorseShoesNomove>())
		{
			left.Add(new KeyValuePair<int, Vector3>(shoe.id, shoe.transform.position));
		}
		if (left.Count == 0)
		{
			return;
		}
		left.Sort((a, b) => a.Key.CompareTo(b.Key));
		List<Vector3> points = new List<Vector3> { GameObject.FindGameObjectWithTag("PlayerHorse").transform.position };
		foreach (KeyValuePair<int, Vector3> point in left)
		{
			points.Add(point.Value);
		}
		DrawPathNavMeshPoints(points);
	}

	public void RemovePathLines()
	{
		if (lines == null)
		{
			return;
		}
		for (int i = lines.childCount - 1; i >= 0; i--)
		{
			Destroy(lines.GetChild(i).gameObject);
		}
	}

	public void RemoveLastLineInPath()
	{
		if (lines.childCount > 0)
		{
			Destroy(lines.GetChild(lines.childCount - 1).gameObject);
		}
	}

	public void RemoveLineInPath()
	{
		if (lines.childCount > 0)
		{
			Destroy(lines.GetChild(0).gameObject);
		}
	}

	// A goal's place wears the highlighted event icon while the goal is open.
	public void toggleGoal(string eventTag, bool state)
	{
		foreach (EventInfo info in (EventInfo[])FindObjectsOfType(typeof(EventInfo)))
		{
			if (info.eventTag == eventTag && info.renderer != null)
			{
				info.renderer.material = state ? eventHighlightedIcon : eventIcon;
			}
		}
	}
}
