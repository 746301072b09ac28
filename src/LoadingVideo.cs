using UnityEngine;
using System.Collections;

/// <summary>
/// The loading screen (tag "LoadingVideo"): kept across level loads, it covers the screen while a level
/// loads and ends when the level is in.
/// </summary>
public class LoadingVideo : MonoBehaviour
{
	public Texture loadingImage;
	
	private static LoadingVideo current;
	private bool showing;
	
	void Awake()
	{
		// One loader lives across levels; a level's own copy gives way to it.
		if (current != null && current != this)
		{
			Destroy(gameObject);
			return;
		}
		current = this;
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Shows the loading screen and loads the level: at once when immediate (the networked caller pauses
	/// its message queue around this call), otherwise through the empty loading level and then in the
	/// background. The loading runs on this object, which outlives the caller's level.
	/// </summary>
	public IEnumerator LoadNewLevel(string levelName, bool immediate = false)
	{
		// A battle keeps the map's objects, this one too, under its transition manager, which a quit destroys.
		transform.parent = null;
		showing = true;
		StartCoroutine(Load(levelName, immediate));
		yield break;
	}
	
	IEnumerator Load(string levelName, bool immediate)
	{
		if (immediate)
		{
			Application.LoadLevel(levelName);
			yield return null;
		}
		else
		{
			yield return null;
			Application.LoadLevel("EmptySceneLoading");
			yield return null;
			yield return Application.LoadLevelAsync(levelName);
		}
		showing = false;
	}
	
	// The loaded level may end the screen itself once it is set up.
	public void EndIntroMovie()
	{
		showing = false;
	}
	
	// Covers the screen before a battle's objects are put away.
	public void InitImagesOnLevel(string levelName)
	{
		showing = true;
	}
	
	public void InitILevelLoading(string levelName)
	{
		StartCoroutine(LoadNewLevel(levelName));
	}
	
	void OnGUI()
	{
		if (showing)
		{
			GUI.depth = 0;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadingImage);
		}
	}
}
