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

	void Awake()
	{
		instance = this;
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
