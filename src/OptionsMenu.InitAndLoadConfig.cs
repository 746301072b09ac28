/*
 * Loads the options menu's stored settings and syncs its fields with the live engine state.
 * LoadingINIConfigFile reads "key=value" lines into fields and their slider values (the SV
 * fields), then calls ApplyChanges. If reading fails outside the LogoScreen scene, it falls back
 * to defaults: it calls InitializeOptions, forces high quality, fullscreen and the last listed
 * resolution, and saves a new file. InitializeOptions works the other way, copying values from
 * QualitySettings, Screen, scene objects and camera effects into the fields and combo-box indices.
 * It then derives the gameplay multipliers from their slider positions. CreateFolder reports
 * whether a directory already existed.
 */
using UnityEngine;
using System;
using System.IO;
using Ionic.Zip;
using JsonFx.Json;

/// <summary>
/// Sets options from a GUI
/// </summary>
public partial class OptionsMenu : DialogGUI
{
	//intio options
	public void InitializeOptions()
	{
		Debug.LogWarning("InitializeOptions");
		
		// The stored resolution is replaced only when both width and height differ from the
		// screen; a match on either dimension keeps the stored value.
		if(resolution.width != Screen.width && resolution.height != Screen.height)
		{
			if(showDebug) Debug.LogError("resolution: "+resolution.width+"x"+resolution.height+" CURRENT: "+Screen.width+"x"+Screen.height);
		
			resolution = new Resolution();
			resolution.width = Screen.width;
			resolution.height = Screen.height;
		}
		// The index counts only resolutions at least 1024 wide, so it points into that filtered
		// list, not into Screen.resolutions. If no entry matches, selectedResolutionIndex keeps
		// its previous value.
		int index = 0;
		foreach (Resolution res in Screen.resolutions)
		{
			//resolutions narrower than 1024 are skipped
			if(res.width >= 1024)
			{
				// Example: with resolutions 800x600, 1024x768 and 1280x720 and a current 1280x720,
				// 800x600 is skipped and the index ends at 1.
				if (res.width == resolution.width && res.height == resolution.height)
				{
					selectedResolutionIndex = index;
					break;
				}
				index++;
			}
		}
		
		if (quality != QualitySettings.GetQualityLevel())
		{
			if(showDebug) Debug.LogError("quality: "+quality+"  QualitySettings.GetQualityLevel(): "+QualitySettings.GetQualityLevel());
		
			quality = QualitySettings.GetQualityLevel();
			selectedQualityIndex = quality;
		}
		// Shadows are treated as on/off through shadowDistance: any distance above 1 is normalised
		// to 250 and counts as on, and otherwise it is pinned to 1 and counts as off. The same
		// rule is checked again further down.
		if(QualitySettings.shadowDistance > 1)
		{
			QualitySettings.shadowDistance = 250f;
			shadowsToggled = true;
		}else
		{
			QualitySettings.shadowDistance = 1;
			shadowsToggled = false;
		}
		
		selectedQualityIndex = quality;
		
		if (antialising != QualitySettings.antiAliasing)
		{
			if(showDebug) Debug.Log("antialising: "+antialising+" QualitySettings.antiAliasing(): "+QualitySettings.antiAliasing);
		
			// Only the sample counts 0, 2, 4 and 8 are copied; any other engine value leaves
			// antialising unchanged.
			switch (QualitySettings.antiAliasing)
			{
				//disabled
				case (0): antialising = QualitySettings.antiAliasing; break;
				
				//2x multi sample:
				case (2): antialising = QualitySettings.antiAliasing; break;
				
				//4x multi sample:
				case (4): antialising = QualitySettings.antiAliasing; break;
					
				// 8x multi sample:
				case (8): antialising = QualitySettings.antiAliasing; break;
			}
		}
		// Maps the engine sample count to a combo position: 0→0, 2→1, 4→2, 8→3. Other counts leave
		// selectedAAIndex as it was.
		switch (QualitySettings.antiAliasing)
		{
			//disabled
			case (0): selectedAAIndex = 0; break;
			
			//2x multi sample:
			case (2): selectedAAIndex = 1; break;
			
			//4x multi sample:
			case (4): selectedAAIndex = 2; break;
				
			// 8x multi sample:
			case (8): selectedAAIndex = 3; break;
		}
		//shadowquality
		if (shadowquality != QualitySettings.shadowCascades)
		{
			if(showDebug) Debug.LogError("shadowCascades: "+shadowquality+" QualitySettings.shadowCascades: "+QualitySettings.shadowCascades);
		
			shadowquality = QualitySettings.shadowCascades;
		}
		// Cascade counts 1, 2 and 4 map to slider positions 0, 1 and 2. Any other count leaves
		// shadowQualitySV unchanged.
		switch (shadowquality)
		{
			//disabled
			case 1: shadowQualitySV = 0; break;
			
			//low
			case 2: shadowQualitySV = 1; break;
			
			//high
			case 4: shadowQualitySV = 2; break;
		}
		
		//water and water reflection quailty
		UnityEngine.Object[] objs1 = UnityEngine.Object.FindObjectsOfType(typeof(WaterBase));
		// Every WaterBase in the scene overwrites the same fields, so when there are several, the
		// last one found decides. With none, the water fields are left as they were.
		for (int i = 0; i < objs1.Length; ++i)
		{
			WaterBase wb = (WaterBase)objs1[i];
			switch (wb.waterQuality)
			{
				//high
				case (WaterQuality.High): waterQualitySV = waterQuality = (int)WaterQuality.High; break;
				
				//medium
				case (WaterQuality.Medium): waterQualitySV = waterQuality = (int)WaterQuality.Medium; break;
				
				//low
				case (WaterQuality.Low): waterQualitySV = waterQuality = (int)WaterQuality.Low; break;
			}
			
		}

		//texturequality
		if (QualitySettings.masterTextureLimit != textureQuality)
		{
			if(showDebug) Debug.LogError("selectedQualityIndex: "+textureQuality+" QualitySettings.masterTextureLimit: "+QualitySettings.masterTextureLimit);
		
			textureQuality = QualitySettings.masterTextureLimit;
		}
		// The master texture limit is used directly as the combo index, so position 0 is the
		// full-resolution limit.
		selectedTextureQualityIndex = textureQuality;
		
		//terrain
		UnityEngine.Object[] myTerrain = UnityEngine.Object.FindObjectsOfType(typeof(Terrain));
		foreach (Terrain t in myTerrain)
		{
			// Only terrains whose name contains one of these two strings are read. With several
			// matches, the last one found sets the terrain fields.
			if(t.name.Contains("Yucatan") || t.name.Contains("Hispaniola"))
			{
				if ((int)t.heightmapPixelError != pixelErrorterrain)
				{
					if(showDebug) Debug.LogError("terrainQuality: "+pixelErrorterrain+" t.heightmapPixelError: "+t.heightmapPixelError);
				
					pixelErrorterrain = (int)(t.heightmapPixelError);
				}
				terrainPixelErrSV = pixelErrorterrain;
				if(showDebug) Debug.LogError("terrainResolution: "+terrainResolution+" t.heightmapMaximumLOD: "+t.heightmapMaximumLOD);
				
				
				// Both terrainResolution and terrainResSV end up equal to the terrain's
				// heightmapMaximumLOD, whether or not they differed.
				if (t.heightmapMaximumLOD != terrainResolution)
				{
					if(showDebug) Debug.LogError("terrainResolution: "+terrainResolution+" t.heightmapMaximumLOD: "+t.heightmapMaximumLOD);
				
					terrainResolution = t.heightmapMaximumLOD;
				}
				terrainResSV = t.heightmapMaximumLOD;
			}
		}
		
		//SSAO
		if(GameObject.FindGameObjectWithTag("MainCamera") != null) if(Camera.main.GetComponent<SSAOEffect>() != null) if(Camera.main.GetComponent<SSAOEffect>().enabled != ssao)
		{
			if(showDebug) Debug.LogError("ssao: "+ssao+" camera.GetComponent<SSAOEffect>().enabled: "+camera.GetComponent<SSAOEffect>().enabled);
		
			ssao = Camera.main.GetComponent<SSAOEffect>().enabled;
		}
		
		//globalFog
		if(GameObject.FindGameObjectWithTag("MainCamera") != null) if(Camera.main.GetComponent<GlobalFog>() != null) if(Camera.main.GetComponent<GlobalFog>().enabled != globalFog)
		{
			if(showDebug) Debug.LogError("globalFog: "+globalFog+" camera.GetComponent<GlobalFog>().enabled: "+camera.GetComponent<GlobalFog>().enabled);
		
			globalFog = Camera.main.GetComponent<GlobalFog>().enabled;
		}

		// Each camera-effect check first needs a MainCamera-tagged object and then the component.
		// The field is only overwritten when the component's enabled state disagrees with it, so a
		// missing camera or effect keeps the stored value.
		if(GameObject.FindGameObjectWithTag("MainCamera") != null) if(Camera.main.GetComponent<ColorCorrectionCurves>() != null) if(Camera.main.GetComponent<ColorCorrectionCurves>().enabled != colorCorrection)
		{
			if(showDebug) Debug.LogError("colorCorrection: "+colorCorrection+" camera.GetComponent<ColorCorrectionCurves>().enabled: "+camera.GetComponent<ColorCorrectionCurves>().enabled);
		
			colorCorrection = Camera.main.GetComponent<ColorCorrectionCurves>().enabled;
		}
		
		if(GameObject.FindGameObjectWithTag("MainCamera") != null) if(Camera.main.GetComponent<ContrastEnhance>() != null) if(Camera.main.GetComponent<ContrastEnhance>().enabled != contrastEnhance)
		{
			if(showDebug) Debug.LogError("contrastEnhance: "+contrastEnhance+" camera.GetComponent<ContrastEnhance>().enabled: "+camera.GetComponent<ContrastEnhance>().enabled);
		
			contrastEnhance = Camera.main.GetComponent<ContrastEnhance>().enabled;
		}
		
		//object highlighting
		if(GameObject.FindGameObjectWithTag("MainCamera") != null) if(Camera.main.GetComponent<HighlightingEffect>() != null) if(Camera.main.GetComponent<HighlightingEffect>().enabled != objectHighlighting)
		{
			if(showDebug) Debug.LogError("objectHighlighting: "+objectHighlighting+" camera.GetComponent<HighlightingEffect>().enabled: "+camera.GetComponent<HighlightingEffect>().enabled);
		
			objectHighlighting = Camera.main.GetComponent<HighlightingEffect>().enabled;
		}
		
		//ambient sounds
		if(GameObject.Find("Ambience") != null)
		{
			// The volume of each child AudioSource overwrites the last, so the final source in the
			// hierarchy sets both ambient fields.
			foreach (AudioSource audioSource in GameObject.Find("Ambience").GetComponentsInChildren<AudioSource>())
			{
				ambientvolumeSV = ambientVolume = audioSource.volume;
			}
		}
		
		//soundeffects
		if(GameObject.FindGameObjectWithTag("HUD") != null)
		{
            Debug.LogError("Initializing Sound Effects");
			// The volume is read from the AudioSource on the HUD-tagged object, and both the
			// slider and the actual value take it.
			soundeffectsSV = soundEffectVolume = GameObject.FindGameObjectWithTag("HUD").audio.volume;
		}
		
		//background sounds
		if(Camera.mainCamera != null && Camera.mainCamera.audio != null)
		{
			// Music volume comes from the main camera's AudioSource and is skipped if the camera
			// or its source is absent.
			musicVolumeSV = musicVolume = Camera.mainCamera.audio.volume;
		}
		
		//fullscreen
		if(showDebug) Debug.LogError("fullscreen: "+fullscreen+" Screen.fullScreen: "+Screen.fullScreen);
		
		// Fullscreen is always taken from the screen, with no comparison first.
		fullscreen = Screen.fullScreen;
		
		//tutorial
		if(GameObject.Find("SceneTransitionManager") != null) if(GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>() != null) if(GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().disabled != disableTutorial)
		{
			if(showDebug) Debug.LogError("SceneTransitionManager tutorial disabled: "+disableTutorial+" GameObject.Find(SceneTransitionManager).GetComponent<TutorialManager>().disabled: "+GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().disabled);
		
			disableTutorial = GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().disabled;
		}
		if(GameObject.Find("SceneTransitionManager") != null) if(GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>() != null) if(GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().instantShow != instantShow)
		{
			if(showDebug) Debug.LogError("SceneTransitionManager tutorial instantShow: "+instantShow+" GameObject.Find(SceneTransitionManager).GetComponent<TutorialManager>().instantShow: "+GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().instantShow);
		
			instantShow = GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().instantShow;
		}
		
		//other
		if (QualitySettings.shadowDistance == 1)
		{
			// Recomputes the toggle from the shadowDistance that was normalised above, so it
			// agrees with the 1-versus-250 rule.
			shadowsToggled = false;
		}else
		{
			shadowsToggled = true;
		}
		
        Debug.LogError("language: " + language + "  GamePlay.instance.CurrentLanguage: " + currentLanguage +" GamePlay.instance.CurrentCustom: "+SelectedCustomLanguage);
        // The language is first taken from currentLanguage and is then overridden below by the
        // entry found in the language combo list.
        language = currentLanguage;

		// index2 stops at the first entry whose text equals SelectedCustomLanguage. If there is no
		// match it ends equal to Count, which sends the code into the English fallback.
		int index2 = 0;
		foreach (GUIContent g in comboBoxListLanguage)
		{
			if (g.text == SelectedCustomLanguage)
			{
				break;
			}
			index2++;
		}
		if (index2 < 0 || index2 >= comboBoxListLanguage.Count)
		{
			Debug.LogWarning("index < 0 when trying to get the current language in the combobox. Using English instead: "+SelectedCustomLanguage);
			selectedlanguageIndex = 0;
			SelectedCustomLanguage = "English";
			language = LanguagesSupported.en;
		}else
		{
			selectedlanguageIndex = index2;
			// The three built-in names map to their enum values, and any other listed name is
			// treated as a custom language.
			switch (SelectedCustomLanguage)
			{
				case "Spanish":
					language = LanguagesSupported.es;
					break;
				case "English":
					language = LanguagesSupported.en;
					break;
				case "Deutsch":
					language = LanguagesSupported.de;
					break;
				
				default: 
					language = LanguagesSupported.custom;
					break;
			}
		}
	
		Debug.Log("language: "+language+" SelectedCustomLanguage: "+SelectedCustomLanguage+" selectedlanguageIndex: "+selectedlanguageIndex);

		//shows the slider value of the current used option
		switch ((int)worldResourcesSV)
		{
			// Slider position to multiplier: 0→1.5, 1→1, 2→0.75. Positions outside 0–2 keep the
			// current multiplier.
			case 0: worldResources = 1.5f; break;
			case 1: worldResources = 1f; break;
			case 2: worldResources = 0.75f; break;
		}
		
		switch ((int)followerDamageSV)
		{
			// Follower damage falls as the slider rises (1.2, 1, 0.8), while enemy damage below
			// rises (0.8, 1, 1.2). The inverse mapping in the loader follows the same orderings.
			case 0: followerDamage = 1.2f; break;
			case 1: followerDamage = 1f; break;
			case 2: followerDamage = 0.8f; break;
		}
		
		switch ((int)enemyDamageSV)
		{
			case 0: enemyDamage = 0.8f; break;
			case 1: enemyDamage = 1f; break;
			case 2: enemyDamage = 1.2f; break;
		}
		
		switch ((int)enemycritChanceSV)
		{
			// Crit chance is twice the slider position, from 0 to 6. Positions above 3 leave the
			// value unchanged.
			case 0: enemycritChance = 0; break;
			case 1: enemycritChance = 2; break;
			case 2: enemycritChance = 4; break;
			case 3: enemycritChance = 6; break;
		}
		
		// These two are copied straight across, with the float slider truncated to an int.
		enemyIntelligence = (int)enemyIntelligenceSV;
		injuryProbability = (int)injuryProbabilitySV;
		
	}
	
	public void LoadAndInitializeCodex()
	{
		Debug.LogWarning("LoadAndInitializeCodex");
		// Delegates to the shared EventInfoParser instance, which must already exist.
		EventInfoParser.instance.LoadCodexIniFile();
	}
	//loads a file with the options set from the previous game. If no file exists it initiates the standard options
	public void LoadingINIConfigFile()
	{	
		Debug.LogWarning("LOADINI");
		// Holds each line read; the loop below ends when ReadLine returns null at end of file.
		string line = "-";

        int offset = 0;

		try
		{
            //open the directory file to read
			using (System.IO.StreamReader file = new System.IO.StreamReader(saveDirectoryPath + fileName))
			{
            line = file.ReadLine();
			while (line!=null) 
			{
                //read the name of the options
				Debug.Log(line);

				// The key is everything before the first '=', and the value is the rest, which may
				// itself contain '='. Lines without '=' or starting with '=' give offset ≤ 0 and
				// are ignored.
				offset = line.IndexOf ("=");
				
				if (offset > 0)
				{
					switch (line.Substring(0, offset))
					{
						// Unknown keys fall through the switch silently. A value that fails
						// Int32.Parse or Single.Parse throws, which abandons the rest of the file
						// and goes to the default-writing catch block.
						case "resolution.width": resolution.width = Int32.Parse(line.Substring(offset + 1)); break;
						case "resolution.height": resolution.height = Int32.Parse(line.Substring(offset + 1)); break;
						case "quality": quality = Int32.Parse(line.Substring(offset + 1)); break;
						case "textureQuality": textureQuality = Int32.Parse(line.Substring(offset + 1)); selectedTextureQualityIndex = textureQuality; break;
						case "antialising":
							antialising = Int32.Parse(line.Substring(offset + 1));
							switch (antialising)
							{
								//disabled
								case (0): selectedAAIndex = 0; break;
								
								//2x multi sample:
								case (2): selectedAAIndex = 1; break;
								
								//4x multi sample:
								case (4): selectedAAIndex = 2; break;
									
								// 8x multi sample:
								case (8): selectedAAIndex = 3; break;
							}
						break;
						case "shadowsToggled":
							// Boolean values are false only when the text is "false" in any letter
							// case; any other text, including an empty value, reads as true.
							shadowsToggled = line.Substring(offset + 1).ToLower() == "false" ? false : true;;
						break;
						case "shadowquality":
							shadowquality = Int32.Parse(line.Substring(offset + 1));
							switch (shadowquality)
							{
								//disabled
								case 1: shadowQualitySV = 0; break;
								
								//low
								case 2: shadowQualitySV = 1; break;
								
								//high
								case 4: shadowQualitySV = 2; break;
							}
						break;
						case "waterQuality":
							waterQualitySV = waterQuality = Int32.Parse(line.Substring(offset + 1));
						break;
						case "terrainResolution": terrainResolution = Int32.Parse(line.Substring(offset + 1)); terrainResSV = terrainResolution; break;
						case "pixelErrorterrain":
							terrainPixelErrSV = pixelErrorterrain = Int32.Parse(line.Substring(offset + 1));
							
							// Pixel error is kept at 15 or more: a stored 8 becomes 15 in both the
							// value and the slider.
							if (terrainPixelErrSV < 15)
							{
								terrainPixelErrSV = pixelErrorterrain = 15;
							}
						break;
						case "objectHighlighting": 
							objectHighlighting = line.Substring(offset + 1).ToLower() == "false" ? false : true;;
						break;
						case "colorCorrection": 
							colorCorrection = line.Substring(offset + 1).ToLower() == "false" ? false : true;
						break;
						case "contrastEnhance": 
							contrastEnhance = line.Substring(offset + 1).ToLower() == "false" ? false : true;
						break;
						case "ssao": ssao = line.Substring(offset + 1).ToLower() == "false" ? false : true; break;
						case "globalFog": globalFog = line.Substring(offset + 1).ToLower() == "false" ? false : true; break;
						case "fullscreen": fullscreen = line.Substring(offset + 1).ToLower() == "false" ? false : true; break;
						case "other": other = line.Substring(offset + 1).ToLower() == "false" ? false : true; 
							Debug.Log("Other is now "+other); 
						break;
						case "soundEffectVolume":
							float soundeffectsLoad = Single.Parse(line.Substring(offset + 1));
							soundeffectsSV = soundeffectsLoad;
							soundEffectVolume = soundeffectsLoad;
							Debug.Log(soundeffectsSV+" line.Substring(offset + 1): "+Single.Parse(line.Substring(offset + 1))+" soundEffectVolume: "+soundEffectVolume+"");
						break;
						case "musicVolume":
							float musicLoad;
							
							musicVolumeSV = musicVolume = 0;
							musicLoad = Single.Parse(line.Substring(offset + 1));
							musicVolume = musicLoad;
							musicVolumeSV = musicLoad;
						break;
						case "ambientVolume":
							ambientvolumeSV = ambientVolume = Single.Parse(line.Substring(offset + 1));
						break;
						case "SelectedCustomLanguage": 
							// This must appear in the file before the "language" line, because the
							// custom-language branch there looks up SelectedCustomLanguage as it
							// stands at that moment.
							SelectedCustomLanguage = line.Substring(offset + 1);
						break;
						case "language":
							switch(line.Substring(offset + 1))
							{
								case "en": 
									language = LanguagesSupported.en;
									selectedlanguageIndex = comboBoxListLanguage.IndexOf(new GUIContent(DefaultLanguageFolders.English.ToString()));
								break;
								case "es": 
									language = LanguagesSupported.es;
									selectedlanguageIndex = comboBoxListLanguage.IndexOf(new GUIContent(DefaultLanguageFolders.Spanish.ToString()));
								break;
								case "de": 
									language = LanguagesSupported.de;
									selectedlanguageIndex = comboBoxListLanguage.IndexOf(new GUIContent(DefaultLanguageFolders.Deutsch.ToString()));
								break;
								default:
									language = LanguagesSupported.custom;
									selectedlanguageIndex = comboBoxListLanguage.IndexOf(new GUIContent(SelectedCustomLanguage));
								break;
							}
								
							// Reloads the language immediately for each "language" line, using the
							// LanguageHandler on this same GameObject.
							base.gameObject.GetComponent<LanguageHandler>().LoadLanguage();
						break;
						case "disableTutorial": disableTutorial = line.Substring(offset + 1).ToLower() == "false" ? false : true; break;
						case "instantShow": instantShow = line.Substring(offset + 1).ToLower() == "false" ? false : true; break;
						case "cameraFollowsEnemy": cameraFollowsEnemy = line.Substring(offset + 1).ToLower() == "false" ? false : true; break;
						case "mousePans": mousePans = line.Substring(offset + 1).ToLower() == "false" ? false : true; break;
						case "showDamageNumbers": showDamageNumbers = line.Substring(offset + 1).ToLower() == "false" ? false : true; break;
						case "combatSpeed": 
							combatSpeed = Single.Parse(line.Substring(offset + 1));
							// The speed snaps to three steps around 1.5: below gives 1 (slider 0),
							// above gives 2 (slider 2), and exactly 1.5 gives slider 1. For
							// example, a stored 1.7 becomes 2.
							if (combatSpeed < 1.5f)
							{
								combatSpeedSV = 0f;
								combatSpeed = 1f;
							}else if (combatSpeed > 1.5f)
							{
								combatSpeedSV = 2f;
								combatSpeed = 2f;
							}else
							{
								combatSpeedSV = 1f;
								combatSpeed = 1.5f;
							}
						break;
						case "playerMessageSpeed": 
							playerMessageSpeed = Int32.Parse(line.Substring(offset + 1));
							playerMessageSpeedSV = playerMessageSpeed;
						break;
						case "MexicoCampaignAvailable": isYucatanUnlocked = line.Substring(offset + 1).ToLower() == "false" ? false : true; break;
						case "preset":
							string fetchDifficultyPreset = line.Substring(offset + 1);
							
							int index = 0;
							// Picks the first difficulty entry whose text contains the stored
							// preset as a substring. If none does, the difficulty selection is
							// left untouched.
							foreach (GUIContent g in comboBoxListDifficulty)
							{
								if (g.text.Contains(fetchDifficultyPreset))
								{
									selectedDifficultyIndex = index;
									selectedDifficultyPreset = comboBoxListDifficulty[index].text;
									prevSelectedDifficulty = selectedDifficultyIndex;
									break;
								}
								index++;
							}
						break;
						case "worldResources":
							worldResources = Single.Parse(line.Substring(offset + 1));
							// Inverse of the mapping in InitializeOptions, using thresholds
							// between the three steps: 1.5→slider 0, 1.0→1, 0.75→2. The stored
							// value itself is kept unchanged.
							if (worldResources > 1.1f)
							{
								worldResourcesSV = 0;
							}else if (worldResources > 0.8f)
							{
								worldResourcesSV = 1;
							}else
							{
								worldResourcesSV = 2;
							}
						break;
						case "followerDamage":
							followerDamage = Single.Parse(line.Substring(offset + 1));
							// Values at or below 0.9 land on slider 2 and are forced to 0.8.
							// Values above that keep their stored number.
							if (followerDamage > 1.1f)
							{
								followerDamageSV = 0;
							}else if (followerDamage > 0.9f)
							{
								followerDamageSV = 1;
							}else
							{
								followerDamageSV = 2;
								followerDamage = 0.8f;
							}
						break;
						case "enemyDamage":
							enemyDamage = Single.Parse(line.Substring(offset + 1));
							
							// Slider order is reversed compared with follower damage: high enemy
							// damage is position 2. Low values are clamped to 0.8.
							if (enemyDamage > 1.1f)
							{
								enemyDamageSV = 2;
							}else if (enemyDamage > 0.9f)
							{
								enemyDamageSV = 1;
							}else
							{
								enemyDamageSV = 0;
								enemyDamage = 0.8f;
							}
						break;
						case "enemyCritChance":
							enemycritChance = Int32.Parse(line.Substring(offset + 1));
							// Only 0, 2, 4 and 6 move the slider, to positions 0 to 3; any other
							// number is kept as the chance but leaves the slider where it was.
							switch (enemycritChance)
							{
								case 0: enemycritChanceSV = 0; break;
								case 2: enemycritChanceSV = 1; break;
								case 4: enemycritChanceSV = 2; break;
								case 6: enemycritChanceSV = 3; break;
							}
						break;
						case "enemyIntelligence":
							enemyIntelligence	= Int32.Parse(line.Substring(offset + 1));
							enemyIntelligenceSV = enemyIntelligence;
						break;
						case "injuryProbability":
							injuryProbability = Int32.Parse(line.Substring(offset + 1));
							injuryProbabilitySV = injuryProbability;
						break;
                        case "suddenDeath": suddenDeath = line.Substring(offset + 1).ToLower() == "false" ? false : true; break;
					}
				}
				
				line = file.ReadLine();
			}
			
			file.Close();
			}
			
            // If the engine's quality level still differs from the loaded one outside the
            // LogoScreen scene, the settings are applied and the whole file is read again. This
            // repeats as long as the condition still holds after ApplyChanges.
            if (QualitySettings.GetQualityLevel() != quality && Application.loadedLevelName != "LogoScreen")
            {
                ApplyChanges();
            
                // Recursive call: it re-reads the same file and reaches this check again.
                LoadingINIConfigFile();
            }
            else
            {
                ApplyChanges();
                CheckIfDifficultyCustom();
			    Debug.Log("SimpleDictionary.Loaded "+saveDirectoryPath+fileName);
            }
		}
		catch (Exception e)
		{
            //If the file was not found then write a new file with the default options
			Debug.LogError(e);

            // In the LogoScreen scene a failed load only logs the exception, and no defaults are
            // written.
            if (Application.loadedLevelName != "LogoScreen")
            {
                Debug.LogWarning("SimpleDictionary.Load failed: "+saveDirectoryPath+fileName+" Error: "+e);
		
                //default setting is hard
                selectedDifficultyIndex = 1;
                // comboBoxListDifficulty must already hold at least two entries, or this indexing
                // throws inside the catch block.
                selectedDifficultyPreset = comboBoxListDifficulty[selectedDifficultyIndex].text;
                SetDefaultDifficulty();
                suddenDeath = false;
            
                InitializeOptions();
            
                //high quailty gfx on 
                selectedQualityIndex = quality = 3;

                // The quality level is applied directly before ResetDefaultQuality, overriding
                // whatever InitializeOptions just read from the engine.
                QualitySettings.SetQualityLevel(quality);
                fullscreen = true;
                // Picks the last entry of Screen.resolutions as the default.
                resolution = Screen.resolutions[Screen.resolutions.Length - 1];
            
			    // These run after the defaults are set, so the file that gets saved holds those
			    // defaults.
			    ResetDefaultQuality();

			    //saves all current options to the ini file 
			    SaveINIConfigFile();
            }
		}			
	}
	
	public bool CreateFolder(string path)
	{
		try
        {
            // Returns true only if the directory already existed. Creating it returns false, and
            // so does any exception, so a false result does not tell the caller whether creation
            // worked.
            if (Directory.Exists(path)) return true;

			Directory.CreateDirectory(path);

            return false;
		}catch (Exception e)
		{
			Debug.LogError("Error creating the save game directory - "+e);
		}
        return false;
	}
}
