using UnityEngine;

/// <summary>The world map's mouse cursor: the horse cursor, highlighted over the end of the planned route, or travelling.</summary>
public class MouseManager : MonoBehaviour
{
	public static MouseManager instance;
	
	public Texture2D horseCursorImage;
	public Texture2D horseCursorHighlightImage;
	public Texture2D horseCursorTravellingImage;
	public Texture2D currentCursorImage;
	
	// Set each frame by ClickedDestiny while the pointer is over the end of the planned route.
	public bool OverMovePosition;
	
	// Locks (and hides) the cursor while the camera is turned with the mouse.
	public static void SetLockCursor(bool lockCursor)
	{
		Screen.lockCursor = lockCursor;
	}
	
	void Awake()
	{
		instance = this;
		currentCursorImage = horseCursorImage;
	}
	
	void Update()
	{
		GameObject horse = GameObject.FindGameObjectWithTag("PlayerHorse");
		Texture2D image = horseCursorImage;
		if (OverMovePosition)
		{
			image = horseCursorHighlightImage;
		}
		else if (horse != null && horse.GetComponent<CharacterMoveNavMesh>() != null && horse.GetComponent<CharacterMoveNavMesh>().IsMoving)
		{
			image = horseCursorTravellingImage;
		}
		if (image != currentCursorImage)
		{
			currentCursorImage = image;
			Cursor.SetCursor(currentCursorImage, Vector2.zero, CursorMode.Auto);
		}
	}
}
