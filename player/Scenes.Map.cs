// The world map's own objects: the pickup generator with its prefabs and spots, water holes, cairns, the
// collection message, Yucatan's terrain streaming, and the Yucatan transition level.
using System.Collections.Generic;
using UnityEngine;

static partial class Scenes
{
	// Where the party stands when a campaign starts.
	static readonly Vector3 MapStart = new Vector3(1000, 0, 1000);

	static partial void MapObjects(string level)
	{
		if (level == "Hispaniola" || level == "Yucatan")
		{
			Obj("CollectMessage", null, typeof(CollectMessage));
			// A water hole: the pond (tag WaterHole, clicked) and its reach (the trigger where the party drinks).
			GameObject water = Obj("WaterHole", "WaterHole", typeof(SelectingItem), "type", SelectingItem.ItemType.WaterHole, "ID", 1,
				typeof(BoxCollider), "size", new Vector3(2, 1, 2), typeof(MeshRenderer), typeof(Animation));
			water.transform.position = MapStart + new Vector3(-12, 0, 6);
			Under(water, Obj("Reach", null, typeof(CollectItem), typeof(CapsuleCollider), "isTrigger", true, "radius", 2f));
			// A cairn of the first chart group: the marker, the stones (clicked) and their reach.
			GameObject cairn = Obj("CairnCoast1", "POIMarker", typeof(MarkerInfo), "uniqueID", "CairnCoast1", "visible", true, typeof(MeshRenderer),
				typeof(ParticleSystem));
			cairn.transform.position = MapStart + new Vector3(-20, 0, -4);
			GameObject stones = Under(cairn, Obj("Stones", null, typeof(SelectingItem), "type", SelectingItem.ItemType.Cairn,
				typeof(BoxCollider), typeof(MeshRenderer), typeof(Animation)));
			Under(stones, Obj("Reach", null, typeof(CollectCairn), "group", "Coast", "count", 3, typeof(CapsuleCollider), "isTrigger", true, "radius", 2f));
		}
		if (level == "Yucatan")
		{
			// Yucatan streams its terrain tiles near the party: a 4x4 grid with the one map tile in it.
			GameObject[] tiles = new GameObject[16];
			tiles[5] = GameObject.Find("Terrain");
			Obj("TerrainLoader", null, typeof(TerrainLoader), "terrains", new List<GameObject>(tiles), "terrainSize", 2048);
		}
		if (level == "TransitionYucatan")
		{
			TransitionLevel();
		}
	}

	// Between the campaigns: the holders BeginNextLevel unpacks the party into and packs it from again, and the
	// Yucatan intro's screen and camera. GamePlay only holds values here (its Start sets up a map).
	static void TransitionLevel()
	{
		Obj("DialogGUI", null, typeof(DialogGUI));
		Obj("GUICampingSystem", null, typeof(CampingSystemGUI), "enabled", false);
		Obj("GamePlay", null, typeof(GamePlay), "enabled", false);
		Obj("GUIDrawer", null, typeof(GUIDrawer));
		Obj("TooltipSystem", null, typeof(TooltipSystem));
		StyleLibrary();
		OptionsMenuObject();
		Obj("PlayerInfo", null, typeof(PlayerInfo));
		EventParser("Yucatan");
		Obj("WorldManager", null, typeof(EventManager));
		Obj("IntroMovieGUI", null, typeof(GUITexture), "enabled", false, typeof(IntroMovieGUI));
		Obj("IntroCamera", null);
		Obj("Camera", "MainCamera", typeof(Camera), typeof(AudioSource), typeof(SSAOEffect));
		Obj("HUD", "HUD", typeof(AudioSource));
	}

	// The generator of the map's pickups and of the horseshoe trail, with a few pickups of each kind near the start.
	static void MapGenerator()
	{
		var spots = new List<ItemsNHshoesGenerator.PickupSpot>();
		void Spot(SelectingItem.ItemType type, float x, float z)
		{
			spots.Add(new ItemsNHshoesGenerator.PickupSpot { type = type, position = MapStart + new Vector3(x, 0, z) });
		}
		Spot(SelectingItem.ItemType.Treasure, 10, 5);
		Spot(SelectingItem.ItemType.Treasure, -40, 30);
		Spot(SelectingItem.ItemType.Herbs, -8, 10);
		Spot(SelectingItem.ItemType.Herbs, 35, -20);
		Spot(SelectingItem.ItemType.Hunting, 12, -6);
		Spot(SelectingItem.ItemType.Hunting, -30, -35);
		Obj("ItemsNHshoesGenerator", null, typeof(ItemsNHshoesGenerator), "pickupSpots", spots,
			"treasure", Pickup("Chest", SelectingItem.ItemType.Treasure), "medicine", Pickup("Medicine", SelectingItem.ItemType.Herbs),
			"hunting", Boar(),
			"horseShoe", Shoe("HorseShoe", typeof(HorseShoes)), "horseShoeNoMove", Shoe("HorseShoeNoMove", typeof(HorseShoesNomove)));
	}

	// A pickup prefab: the root with its effects, the item that is clicked, and the reach where the party takes it.
	static GameObject Pickup(string name, SelectingItem.ItemType type)
	{
		GameObject root = Prefab(name, null);
		Under(root, Prefab("IdleEffect", null, typeof(ParticleSystem)));
		Under(root, Prefab("CollectEffect", null, typeof(ParticleSystem)));
		GameObject item = Under(root, Prefab("Item", null, typeof(SelectingItem), "type", type, typeof(BoxCollider), typeof(MeshRenderer), typeof(Animation)));
		Under(item, Prefab("Reach", null, typeof(CollectItem), typeof(CapsuleCollider), "isTrigger", true, "radius", 2f));
		return root;
	}

	// The boar wanders near its spot while the party moves (AIBoar plans, the root's AIMoveNavMesh walks) and dies when hunted.
	static GameObject Boar()
	{
		GameObject root = Prefab("Boar", null, typeof(AIMoveNavMesh), "multiplespeed", 1f, typeof(AINavMesh), typeof(DynamicObject), "dynamicEnabled", true,
			typeof(Animator), typeof(Animation));
		Under(root, Prefab("IdleEffect", null, typeof(ParticleSystem)));
		GameObject item = Under(root, Prefab("Item", null, typeof(SelectingItem), "type", SelectingItem.ItemType.Hunting, typeof(AIBoar), typeof(Seeker),
			typeof(BoxCollider), typeof(MeshRenderer)));
		Under(item, Prefab("Reach", null, typeof(CollectItem), typeof(CapsuleCollider), "isTrigger", true, "radius", 2f));
		return root;
	}

	static GameObject Shoe(string name, System.Type kind)
	{
		GameObject shoe = Prefab(name, "PathLine", kind, typeof(SphereCollider), "isTrigger", true, "radius", 0.3f, typeof(MeshRenderer));
		shoe.layer = 2;
		return shoe;
	}

	// The Player object that rides with the horse (its child): it plans the routes and touches what the party reaches.
	static GameObject Rider(GameObject horse, bool prefab)
	{
		object[] spec = { typeof(ClickedDestiny), typeof(Seeker), typeof(SphereCollider), "isTrigger", true, "radius", 1f, typeof(Rigidbody) };
		Under(horse, prefab ? Prefab("Player", "Player", spec) : Obj("Player", "Player", spec));
		return horse;
	}

	// Puts a child under a parent at the parent's place; triggers do not take mouse clicks.
	static GameObject Under(GameObject parent, GameObject child)
	{
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		if (child.GetComponent<Collider>() != null && child.GetComponent<Collider>().isTrigger)
		{
			child.layer = 2;
		}
		return child;
	}
}
