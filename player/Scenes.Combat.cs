// The battle levels: the objects of a Battle scene that the combat code looks up (names, tags, components, prefabs
// and inspector values). EmptyScene holds no objects of its own: the SceneTransitionManager brings the parked map back.
using System;
using System.Collections.Generic;
using UnityEngine;

static partial class Scenes
{
	// Battle levels: each holds a ground of this many hex columns and rows; its grid XML names the rest.
	static readonly Dictionary<string, int[]> battles = new Dictionary<string, int[]> { { "BattleRoadAmbush", new[] { 8, 8 } } };

	static partial void CombatObjects(string level)
	{
		if (battles.ContainsKey(level))
		{
			BattleObjects(battles[level][0], battles[level][1]);
		}
		// Two highwaymen guard the path ten steps north of where the party lands (a Dynamic object, so their event can make
		// them disappear); the party touching them starts their level event, which leads into the road battle.
		if (level == "Hispaniola")
		{
			GameObject highwaymen = Obj("Highwaymen", "Dynamic", typeof(AIMoveNavMesh), "multiplespeed", 1f, typeof(AINavMesh),
				"enemyIdleState", AINavMesh.EnemyIdleState.Guarding, typeof(DynamicObject), "dynamicEnabled", true, typeof(Animator), typeof(MeshRenderer));
			highwaymen.transform.position = MapStart + new Vector3(0f, 0f, 10f);
			Under(highwaymen, Obj("Contact", null, typeof(EventEnemy), "eventTag", "Highwaymen", typeof(SphereCollider), "isTrigger", true, "radius", 1.5f));
		}
	}

	static void BattleObjects(int columns, int rows)
	{
		GameObject confirm = Prefab("ConfirmGUI", null, typeof(ConfirmGUI));
		// The ground: a flat terrain under the grid, whose top-left corner is the first hex.
		GameObject ground = Obj("Ground", null, typeof(Terrain), "terrainData.size", new Vector3(columns * 2f + 2f, 0, rows * 1.5f + 2f), typeof(TerrainCollider));
		ground.transform.position = new Vector3(-1f, 0f, -rows * 1.5f);
		Obj("CombatGridInfo", null, typeof(CombatGridInfo), "gridx", columns, "gridy", rows, "Ground", ground.GetComponent<Terrain>());
		// The hex: 2 units wide and deep, clicked through its collider.
		GameObject hex = Prefab("Hex", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(CombatTileBehaviour));
		hex.transform.localScale = new Vector3(2f, 0.1f, 2f);
		GameObject grid = Obj("CombatGrid", null, typeof(CombatGridManager), "Hex", hex, "Line", Prefab("Line", null, typeof(MeshRenderer)), "emptyparent", Prefab("EmptyParent", null),
			"losdisplayer", Prefab("LoSDisplayer", null, typeof(LoSDisplayer)), "_barricadeGO", Prefab("Barricade", null), "_netTrapGO", Prefab("NetTrap", null),
			"_nailTrapGO", Prefab("NailTrap", null), "_spikeTrapGO", Prefab("SpikeTrap", null));
		GameObject manager = Obj("CombatManager", "CombatManager", typeof(CombatManager), typeof(CombatInventory),
			typeof(CombatItemManager), "torch", Prefab("Torch", null, typeof(soTorch)), "cannon", Prefab("Cannon", null, typeof(soCannon)),
			"lantern", Prefab("Lantern", null, typeof(soLantern)), "banner", Prefab("Banner", null, typeof(soBanner)),
			"barricadepost1", Prefab("BarricadePost1", null, typeof(soBarricade)), "barricadepost2", Prefab("BarricadePost2", null, typeof(soBarricade)),
			"spike", Prefab("Spike", null, typeof(soTrap)), "caltrop1", Prefab("Caltrop1", null, typeof(soTrap)), "caltrop2", Prefab("Caltrop2", null, typeof(soTrap)),
			"caltrop3", Prefab("Caltrop3", null, typeof(soTrap)), "net", Prefab("Net", null, typeof(soTrap)),
			typeof(CombatMessageManager), "alphaFading", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.7f, 1f), new Keyframe(1f, 0f)),
			typeof(CombatPreparationManager),
			typeof(CombatResultManager), "evaluationGUI", Prefab("EvaluationGUI", null, typeof(EvaluationGUI)),
			"injuryLevelsEasiest", Injuries(30f), "injuryLevelsMiddle", Injuries(50f), "injuryLevelsHardest", Injuries(70f),
			typeof(CombatSpawnManager), "smokeBomb", Prefab("SmokeBomb", null, typeof(SmokeBomb)), "fire", Prefab("Fire", null, typeof(soFire)),
			"amulet", Prefab("Amulet", null, typeof(soAmulet)), "netVisual", Prefab("NetVisual", null, typeof(NetVisual)),
			"goldenSpear", Prefab("GoldenSpear", null, typeof(soGoldenSpear)),
			typeof(CombatStepManager), typeof(CombatAudioManager), "OneShotPlayer", Prefab("OneShotPlayer", null, typeof(AudioSource), typeof(CombatAudioSourceOnce)),
			"LoopablePlayer", Prefab("CombatAudioLoopable", null, typeof(AudioSource), typeof(AudioSource), typeof(CombatAudioLoopable), "timeBetweenClips", 0.4f));
		BlankPrefabs(manager.GetComponent<CombatSpawnManager>());
		BlankClips(manager.GetComponent<CombatAudioManager>());
		GameObject parser = Obj("EventParserCombat", null, typeof(EventInfoParserCombat));
		parser.transform.parent = manager.transform;
		grid.GetComponent<CombatGridManager>().eventInfoParserCombat = parser.GetComponent<EventInfoParserCombat>();
		// A unit: the combat character with its movement, and the model under it (the fallback model list holds one); the
		// weapons go to the model's hand bones.
		GameObject model = Prefab("HunterMaleClothBlue", null, typeof(Animation));
		Obj("CHR_RIG_BaseRig_jt_r_hand01", null).transform.parent = model.transform;
		Obj("CHR_RIG_BaseRig_jt_l_wrist01", null).transform.parent = model.transform;
		GameObject focus = Obj("FocusDisplay", null, typeof(CombatFocusDisplay));
		Obj("FocusBar", null, typeof(MeshRenderer)).transform.parent = focus.transform;
		Obj("FocusGUIBar", null, typeof(GUITexture)).transform.parent = focus.transform;
		GameObject unit = Prefab("CombatCharacter", null, typeof(soStrategyCharacter), typeof(CombatCharacterMovement), typeof(CapsuleCollider), typeof(AudioSource));
		focus.transform.parent = unit.transform;
		BlankClips(unit.GetComponent<soStrategyCharacter>());
		Obj("IndicatorRing", null, typeof(MeshRenderer), typeof(CombatIndicatorRing)).transform.parent = unit.transform;
		Obj("_GameManager", null, typeof(GamePlayBMode), "combatCharacter", unit, "hunterModels", new List<GameObject> { model });
		GameObject hud = Obj("BattleHUD", "HUD", typeof(BattleHUD), "confirmGUI", confirm, typeof(AudioSource));
		Obj("FollowerInfoBattleGUI", null, typeof(FollowerInfoBattleGUI)).transform.parent = hud.transform;
		Obj("_GUI", "CombatGUIManager", typeof(CombatGUIManager), "projectile", Prefab("Projectile", null));
		// The AI levels of the options' five enemy-intelligence steps: fewer intentional mistakes at each step.
		List<AIDifficultyInfo> levels = new List<AIDifficultyInfo>();
		foreach (float mistake in new[] { 40f, 25f, 15f, 5f, 0f })
		{
			levels.Add(new AIDifficultyInfo { intentionalMistake = mistake });
		}
		Obj("CombatAIManager", null, typeof(CombatAIManager), "aiDifficultyLevels", levels);
		Obj("CombatLoader", null, typeof(CombatLoader), "loadingScreenGO", Prefab("LoadingVideo", "LoadingVideo", typeof(LoadingVideo)));
		Obj("Lines", null);
		Obj("CombatTextureLibrary", null, typeof(CombatTextureLibrary));
		Obj("TimingLibrary", null, typeof(TimingLibrary));
		Obj("CombatSceneMusic", null, typeof(CombatSceneMusic), typeof(CombatMusicPlayer), "loopPlayer", Prefab("LoopPlayer", null, typeof(AudioSource)), typeof(AudioSource));
		OptionsMenuObject();
		Obj("GameMenu", null, typeof(GameMenu), "enabled", false);
		Obj("BattleLogGUI", null, typeof(BattleLogGUI));
		Obj("DialogGUI", null, typeof(DialogGUI));
		Obj("GUIDrawer", null, typeof(GUIDrawer));
		Obj("TooltipSystem", null, typeof(TooltipSystem));
		StyleLibrary();
		Obj("PlayerMessage", "PlayerMessage", typeof(PlayerMessage));
		// The camera looks straight down on the grid from above its middle.
		GameObject target = Obj("CameraTarget", "CameraTarget", typeof(CharacterController));
		target.transform.position = new Vector3(columns, 0f, -rows * 0.75f);
		GameObject camera = Obj("BattleCamera", "MainCamera", typeof(Camera), typeof(AudioSource), typeof(CameraBattle), "target", target.transform,
			typeof(SSAOEffect), typeof(ContrastEnhance), typeof(ColorCorrectionCurves), typeof(GlobalFog), typeof(HighlightingEffect), typeof(Vignetting), typeof(BlurEffect));
		camera.transform.position = new Vector3(columns, 30f, -rows * 0.75f);
		camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
	}

	// An injury table: one row per round a follower lay incapacitated (1 to 8); the longer, the likelier and worse the
	// injury. Its risk starts at firstRisk.
	static CombatInjuryInfo[] Injuries(float firstRisk)
	{
		float[,] levels = { { 70, 25, 5, 0, 0 }, { 50, 35, 10, 5, 0 }, { 35, 35, 20, 10, 0 }, { 20, 35, 25, 15, 5 },
			{ 10, 30, 30, 20, 10 }, { 5, 20, 35, 25, 15 }, { 0, 15, 30, 35, 20 }, { 0, 10, 25, 35, 30 } };
		float[] death = { 0, 0, 5, 10, 15, 20, 30, 40 };
		CombatInjuryInfo[] rows = new CombatInjuryInfo[8];
		for (int r = 0; r < 8; r++)
		{
			rows[r] = new CombatInjuryInfo { injuryRisk = Math.Min(100f, firstRisk + 10f * r), level1 = levels[r, 0], level2 = levels[r, 1],
				level3 = levels[r, 2], level4 = levels[r, 3], level5 = levels[r, 4], death = death[r] };
		}
		return rows;
	}

	// Sound lists that the code draws a random clip from: one blank clip each, named after the field.
	static void BlankClips(Component c)
	{
		foreach (System.Reflection.FieldInfo f in c.GetType().GetFields())
		{
			if (f.FieldType == typeof(AudioClip[]) && ((AudioClip[])f.GetValue(c)).Length == 0)
			{
				f.SetValue(c, new[] { new AudioClip { name = f.Name } });
			}
			else if (f.FieldType == typeof(List<AudioClip>) && ((List<AudioClip>)f.GetValue(c)).Count == 0)
			{
				((List<AudioClip>)f.GetValue(c)).Add(new AudioClip { name = f.Name });
			}
		}
	}

	// Effects and weapon models that only show: plain prefabs named after their field.
	static void BlankPrefabs(Component c)
	{
		foreach (System.Reflection.FieldInfo f in c.GetType().GetFields())
		{
			if (f.FieldType == typeof(GameObject) && f.GetValue(c) == null)
			{
				f.SetValue(c, Prefab(f.Name, null));
			}
		}
	}
}
