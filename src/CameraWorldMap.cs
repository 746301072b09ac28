using UnityEngine;

/// <summary>The world-map camera; panningMode gives free camera control.</summary>
public class CameraWorldMap : MonoBehaviour
{
	public static CameraWorldMap Instance;

	public bool panningMode;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The minimap: a camera on a new GameObject, looking straight down on the whole terrain, drawn in the screen's
	/// top right corner over this camera's view.
	/// </summary>
	public void Init()
	{
		Terrain terrain = Terrain.activeTerrain;
		Vector3 size = terrain.terrainData.size;
		GameObject minimap = new GameObject("Minimap");
		minimap.transform.position = terrain.transform.position + new Vector3(size.x / 2f, 500f, size.z / 2f);
		minimap.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		Camera minimapCamera = minimap.AddComponent<Camera>();
		minimapCamera.orthographic = true;
		minimapCamera.orthographicSize = size.z / 2f;
		minimapCamera.rect = new Rect(0.8f, 0.74f, 0.2f, 0.2f);
		minimapCamera.depth = camera.depth + 1f;
	}
}
