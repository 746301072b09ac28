using UnityEngine;
using System.Collections.Generic;

/// <summary>The multiplayer host panel: the chosen battle map and the limits both players pick their squads within.</summary>
public class HostGUI : MonoBehaviour
{
	/// <summary>A multiplayer battle: its scene and its grid XML.</summary>
	[System.Serializable]
	public class MultiplayerLevel
	{
		public string scene = string.Empty;
		public TextAsset XML;
	}

	public static HostGUI instance;

	public List<MultiplayerLevel> listMPLevels = new List<MultiplayerLevel>();
	public int selectedMap;
	public int selectedunitTypesIndex;
	public int maxUnits;
	public int maxXP;
	public int maxRank;
	public int maxEquipment;
	public float maxTimer;
	public List<InventoryItemStack> itemsListP1 = new List<InventoryItemStack>();
	public List<InventoryItemStack> itemsListP2 = new List<InventoryItemStack>();

	void Awake()
	{
		instance = this;
	}

	public void EnableLobby()
	{
	}
}
