/*
 * A terrain sample holding its height, 2D position and whether it was added.
 */
using UnityEngine;

[ExecuteInEditMode]
public struct TerrainCell
{
	public float heightAtCell;
	public Vector2 position;
	public bool isAdded;
}
