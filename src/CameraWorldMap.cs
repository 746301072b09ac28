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

	public void Init()
	{
	}
}
