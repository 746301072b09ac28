using UnityEngine;

/// <summary>Shows the amount gained or lost when something is collected, with the item's kind.</summary>
public class CollectMessage : MonoBehaviour
{
	public static CollectMessage instance;

	public string message = string.Empty;
	public bool showIcon;
	public SelectingItem.ItemType itemType = SelectingItem.ItemType.None;

	void Awake()
	{
		instance = this;
	}

	public void ShowCollectionMessage(string message, bool showIcon, SelectingItem.ItemType itemType)
	{
		this.message = message;
		this.showIcon = showIcon;
		this.itemType = itemType;
	}
}
