using UnityEngine;
using System.Collections.Generic;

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

/// <summary>The world map: its fog-of-war texture and the places the player has uncovered.</summary>
public class MapManager : MonoBehaviour
{
	public static MapManager instance;

	public Texture2D textureDetailed;
	public List<Point> ListVisibleCave = new List<Point>();
	public List<Point> ListVisibleEvents = new List<Point>();
	public List<Point> ListVisibleEventsActiveQuest = new List<Point>();
	public List<Point> ListVisiblePOIs = new List<Point>();
	public List<Point> ListVisibleRuin = new List<Point>();
	public List<Point> ListVisibleTowns = new List<Point>();
	public List<Point> ListVisibleVillage = new List<Point>();
	public List<Point> ListVisibleNativeSettlement = new List<Point>();
	public List<Point> ListVisibleMountainPass = new List<Point>();

	/// <summary>How far around the party, in world units, the map is uncovered as it moves.</summary>
	public float uncoverRadius = 20f;

	void Awake()
	{
		instance = this;
	}

	// While the party moves, the discovered texture is uncovered around it, so a save keeps what was explored.
	void Update()
	{
		GameObject party = GameObject.FindGameObjectWithTag("PlayerHorse");
		if (party != null && party.GetComponent<CharacterMoveNavMesh>().IsMoving)
		{
			Uncover(party.transform.position);
		}
	}

	/// <summary>
	/// Clears the fog (alpha 0) of the pixels within uncoverRadius of a world position. The texture spans the
	/// active terrain.
	/// </summary>
	public void Uncover(Vector3 position)
	{
		Terrain terrain = Terrain.activeTerrain;
		Vector3 size = terrain.terrainData.size;
		int centreX = (int)((position.x - terrain.transform.position.x) / size.x * textureDetailed.width);
		int centreY = (int)((position.z - terrain.transform.position.z) / size.z * textureDetailed.height);
		int radius = Mathf.CeilToInt(uncoverRadius / size.x * textureDetailed.width);
		for (int y = Mathf.Max(0, centreY - radius); y <= Mathf.Min(textureDetailed.height - 1, centreY + radius); y++)
		{
			for (int x = Mathf.Max(0, centreX - radius); x <= Mathf.Min(textureDetailed.width - 1, centreX + radius); x++)
			{
				if ((x - centreX) * (x - centreX) + (y - centreY) * (y - centreY) <= radius * radius)
				{
					Color pixel = textureDetailed.GetPixel(x, y);
					pixel.a = 0f;
					textureDetailed.SetPixel(x, y, pixel);
				}
			}
		}
		textureDetailed.Apply();
	}

	// A new game starts with the whole fog of war back in place: every pixel's alpha is full again.
	public void ResetMapAlpha()
	{
		Color[] pixels = textureDetailed.GetPixels();
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i].a = 1f;
		}
		textureDetailed.SetPixels(pixels);
	}
}
