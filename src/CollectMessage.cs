/*
 * Holds one message at a time, set through ShowCollectionMessage on the instance registered in
 * Awake. OnGUI draws that message above the object tagged PlayerHorse until showTime seconds have
 * passed since the call.
 */
using UnityEngine;

/// <summary>Shows the amount gained or lost when something is collected, with the item's kind, over the party for a few seconds.</summary>
public class CollectMessage : MonoBehaviour
{
	public static CollectMessage instance;

	public string message = string.Empty;
	public bool showIcon;
	public SelectingItem.ItemType itemType = SelectingItem.ItemType.None;
	public float showTime = 3f;

	/// <summary>
	/// Starts far in the past so nothing shows at startup: at time 0, 0 - (-100) = 100 exceeds
	/// showTime.
	/// </summary>
	private float shownAt = -100f;

	void Awake()
	{
		instance = this;
	}

	public void ShowCollectionMessage(string message, bool showIcon, SelectingItem.ItemType itemType)
	{
		this.message = message;
		this.showIcon = showIcon;
		this.itemType = itemType;
		shownAt = Time.time;
	}

	void OnGUI()
	{
		GameObject horse = GameObject.FindGameObjectWithTag("PlayerHorse");
		if (Time.time - shownAt > showTime || horse == null || Camera.main == null)
		{
			return;
		}
		Vector3 screen = Camera.main.WorldToScreenPoint(horse.transform.position);
		string text = showIcon ? message + " " + itemType : message;
		GUIContent content = new GUIContent(text);
		Vector2 size = GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(content);
		// The screen y is flipped into GUI coordinates, and the label is centred on the horse with
		// its bottom 60 pixels above it.
		GUI.Label(new Rect(screen.x - size.x / 2, Screen.height - screen.y - 60 - size.y, size.x, size.y), content, GUIStyleLibrary.Instance.headline24SerifStyle);
	}
}
