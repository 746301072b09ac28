// The multiplayer objects: the title screen's host panel and lobby with their inspector values and prompts, and in
// each battle level the multiplayer loader with its *Multi managers, HUD and GUI, set up as the level's own.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static partial class Scenes
{
	static partial void MultiplayerObjects(string level)
	{
		if (level == "TitleScreen")
		{
			// The host panel offers the battle levels of the combat table, each with its grid XML.
			GameObject host = GameObject.Find("HostGameGUI");
			Fill(host, null, new object[] { typeof(NetworkView) });
			HostGUI hostGUI = host.GetComponent<HostGUI>();
			hostGUI.listMPLevels = new List<HostGUI.MultiplayerLevel> { new HostGUI.MultiplayerLevel { scene = "BattleRoadAmbush", XML = Text("_GridInformation/Battle/RoadAmbush") } };
			hostGUI.textureBackground = Blank("textureBackground", 480, 640);
			LobbyGUI lobby = GameObject.Find("LobbyGUI").GetComponent<LobbyGUI>();
			lobby.textureBackground = Blank("textureBackground", 720, 640);
			lobby.passwordPopupPrefab = Prefab("PasswordNeededPopup", null, typeof(PasswordNeededPopup), "textureConfirmBackground", Blank("textureConfirmBackground", 480, 160));
			lobby.messagePopupPrefab = Prefab("PopupMultiMessage", null, typeof(PopupMultiMessage), "textureConfirmBackground", Blank("textureConfirmBackground", 480, 160));
			Engine.AssignPlaceholders(lobby);
		}
		if (battles.ContainsKey(level))
		{
			CombatLoader loader = GameObject.Find("CombatLoader").GetComponent<CombatLoader>();
			// The level's own grid XML (the multiplayer loader names it before the battle's XML replaces it).
			EventInfoParserCombat parser = GameObject.Find("EventParserCombat").GetComponent<EventInfoParserCombat>();
			if (parser.UnwalkableAndItemsXMLFile == null)
			{
				parser.UnwalkableAndItemsXMLFile = Text(loader.battlePath + level.Substring("Battle".Length));
			}
			// The grid reads the battle XML through the manager's parser, so in a multiplayer battle the grid goes with
			// the manager: the multiplayer manager brings its own grid of multiplayer hexes.
			GameObject levelManager = GameObject.Find("CombatManager");
			if (PlayerPrefs.GetString("PlayMode") != CombatMode.Solo.ToString())
			{
				GameObject.Find("CombatGrid").transform.parent = levelManager.transform;
			}
			GameObject manager = MultiPrefab("CombatManagerMulti", levelManager);
			Transform multiGrid = manager.transform.FindChild("CombatGrid");
			if (multiGrid != null)
			{
				CombatGridManager gridManager = multiGrid.GetComponent<CombatGridManager>();
				gridManager.eventInfoParserCombat = manager.GetComponentInChildren<EventInfoParserCombat>();
				gridManager.Hex = MultiPrefab("Hex", gridManager.Hex);
			}
			manager.GetComponent<CombatManagerMulti>().confirmGUI = Prefab("PopupMultiMessage", null, typeof(PopupMultiMessage),
				"textureConfirmBackground", Blank("textureConfirmBackground", 480, 160));
			manager.GetComponent<CombatResultManagerMulti>().evaluationGUI = Prefab("EvaluationGUIMulti", null, typeof(EvaluationGUIMulti));
			// The battle log and the game menu belong to the HUD (BattleHUDMulti finds them as its children): in a
			// multiplayer battle they go with the single-player HUD it replaces.
			GameObject battleHUD = GameObject.Find("BattleHUD");
			if (PlayerPrefs.GetString("PlayMode") != CombatMode.Solo.ToString())
			{
				GameObject.Find("BattleLogGUI").transform.parent = battleHUD.transform;
				GameObject.Find("GameMenu").transform.parent = battleHUD.transform;
			}
			GameObject hud = MultiPrefab("BattleHUDMulti", battleHUD);
			if (hud.transform.FindChild("BattleLogGUI") == null)
			{
				Prefab("BattleLogGUI", null, typeof(BattleLogGUI)).transform.parent = hud.transform;
				Prefab("GameMenu", null, typeof(GameMenu)).transform.parent = hud.transform;
			}
			Prefab("OptionsMenu", "OptionsMenu", typeof(OptionsMenu), typeof(LanguageHandler),
				"languagesDefault", Texts("GUI/GUILanguage-en", "GUI/GUILanguage-es", "GUI/GUILanguage-de")).transform.parent = hud.transform;
			GameObject gui = MultiPrefab("_GUIMulti", GameObject.Find("_GUI"));
			loader.multiLoader = Prefab("CombatLoaderMulti", null, typeof(CombatLoaderMulti), "combatManagerGO", manager, "battleHUDGO", hud, "_GUIGO", gui,
				"loadingScreenGO", loader.loadingScreenGO, typeof(NetworkView));
			GamePlayBMode game = GameObject.Find("_GameManager").GetComponent<GamePlayBMode>();
			game.combatCharacterMulti = MultiPrefab("CombatCharacterMulti", game.combatCharacter);
			loader.combatManagerGOclientTestM = manager;
			loader.battleHUDGOclientTestM = hud;
			loader._GUIGOM = gui;
		}
	}

	// A prefab with the components and children of a level object or prefab, each replaced by its *Multi class where there is one, with the
	// object's tag and inspector values, and a NetworkView.
	static GameObject MultiPrefab(string name, GameObject level)
	{
		GameObject prefab = Prefab(name, level.tag);
		prefab.transform.localPosition = level.transform.localPosition;
		prefab.transform.localRotation = level.transform.localRotation;
		prefab.transform.localScale = level.transform.localScale;
		foreach (Component c in level.GetComponents<Component>())
		{
			if (c is Transform)
			{
				continue;
			}
			Type multi = typeof(CombatManagerMulti).Assembly.GetType(c.GetType().Name + "Multi");
			Component copy = prefab.AddComponent(multi != null && multi.IsSubclassOf(c.GetType()) ? multi : c.GetType());
			// A script's fields (its inspector values), or an engine component's public settings.
			BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | (c is MonoBehaviour ? BindingFlags.NonPublic : 0);
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(fields))
				{
					f.SetValue(copy, f.GetValue(c));
				}
			}
		}
		prefab.AddComponent<NetworkView>();
		foreach (Transform child in level.transform)
		{
			MultiPrefab(child.name, child.gameObject).transform.parent = prefab.transform;
		}
		return prefab;
	}
}
