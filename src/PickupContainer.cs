/*
 * Holds one pickup's kind, position and rotation, and converts a text kind name into
 * SelectingItem.ItemType.
 */
using UnityEngine;

public struct PickupContainer
{
	public SelectingItem.ItemType itemtype;
	public Vector3 position;
	public Vector3 eulerRotation;
	
	/// <summary>
	/// Name matching is exact and case-sensitive. "Herbs" maps to Medicine, and any other unknown
	/// name, including null, becomes Treasure and logs an error.
	/// </summary>
	public PickupContainer(string itemtype, Vector3 position, Vector3 eulerRotation)
	{
		if (System.String.Equals(itemtype, "Treasure"))
		{
			this.itemtype = SelectingItem.ItemType.Treasure;
		}
		else if (System.String.Equals(itemtype, "Medicine"))
		{
			this.itemtype = SelectingItem.ItemType.Medicine;
		}
		else if (System.String.Equals(itemtype, "Hunting"))
		{
			this.itemtype = SelectingItem.ItemType.Hunting;
		}
		else if (System.String.Equals(itemtype, "Metal"))
		{
			this.itemtype = SelectingItem.ItemType.Metal;
		}
		else if (System.String.Equals(itemtype, "Oil"))
		{
			this.itemtype = SelectingItem.ItemType.Oil;
		}
		else if (System.String.Equals(itemtype, "Rope"))
		{
			this.itemtype = SelectingItem.ItemType.Rope;
		}
		else if (System.String.Equals(itemtype, "Wood"))
		{
			this.itemtype = SelectingItem.ItemType.Wood;
		}
		else if (System.String.Equals(itemtype, "Herbs"))
		{
			this.itemtype = SelectingItem.ItemType.Medicine;
		}
		else
		{
			this.itemtype = SelectingItem.ItemType.Treasure;
			Debug.LogError("Unknown pickup name: " + itemtype);
		}
		this.position = position;
		this.eulerRotation = eulerRotation;
	}
}
