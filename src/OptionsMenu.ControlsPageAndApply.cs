/*
 * Draws the controls page of the options dialog and pushes the dialog's stored option values into
 * the running engine and scene. ControlsGUI runs in Unity's immediate-mode GUI. It walks cInput's
 * entries three times with the same vertical spacing, so function labels, primary-key buttons and
 * secondary-key buttons line up in one scroll view. ApplyChanges compares each option field with
 * the current engine, scene or component value and writes only those that differ.
 * ResetDefaultQuality fills those fields from a preset chosen by quality and then calls
 * ApplyChanges.
 */
using UnityEngine;
using JsonFx.Json;

public partial class OptionsMenu : DialogGUI
{

	/// <summary>
	/// Rebuilds and hit-tests every label and button on each GUI pass, inside a page of pagewidth
	/// by pageheight.
	/// </summary>
	private void ControlsGUI(int pagewidth, int pageheight, GUIStyle labelStyle, GUIStyle headlineStyle, GUIStyle titleStyle, GUIContent title){
		
		int column1 = 0;
		// Column starts use integer division done left to right. For example, pagewidth 901 gives
		// 0, 300 and 600, because 901/3 is 300 before the doubling.
		int column2 =  pagewidth/3;
		int column3 =  pagewidth/3*2;
		
		// The first row sits below the title text, half the trim bar and three margintop5 gaps.
		float vOffset = margintop5 + (int)titleStyle.CalcSize(title).y + trimTopMiddle.height/2+ margintop5 + margintop5;
		float buttonVDistance = 10f;
		
		GUIContent Function = new GUIContent(_languageHandler.ShowTranslation("Function",LanguagesSupported.en));
		GUI.Label(new Rect(column1+marginleft5, vOffset, headlineStyle.CalcSize(Function).x, headlineStyle.CalcSize(Function).y), Function, headlineStyle);							
		GUIContent Primary = new GUIContent(_languageHandler.ShowTranslation("Primary",LanguagesSupported.en));
		GUI.Label(new Rect(column2+marginleft5, vOffset, headlineStyle.CalcSize(Primary).x, headlineStyle.CalcSize(Primary).y), Primary, headlineStyle);							
		GUIContent Secondary = new GUIContent(_languageHandler.ShowTranslation("Secondary",LanguagesSupported.en));
		GUI.Label(new Rect(column3+marginleft5, vOffset, headlineStyle.CalcSize(Secondary).x, headlineStyle.CalcSize(Secondary).y), Secondary, headlineStyle);							
		vOffset+= headlineStyle.CalcSize(Function).y + margintop5;
		DrawTrimLine(pagewidth, (int)vOffset, TrimBarDirection.Down,5);
		// All three column passes restart from listTop, so their rows share the same heights.
		float listTop = vOffset;
		
		int pagemargin = 20;
		// The scroll content is narrowed by the right page offset and the scrollbar width.
		int contentWidth = pagewidth-rightPageLeftOffset-scrollBarOffsetRight;
		// This is the visible viewport: it runs from just below the trim line down to the top of
		// the bottom info bar.
		Rect rmain = new Rect(marginleft5,vOffset+trimTopMiddle.height/2,contentWidth+pagemargin,pageheight-(vOffset+trimTopMiddle.height/2)-bottomInfoBar);
		// Content height is one headline height, plus one button height per entry, plus three
		// section headers of headline + buttonVDistance + margintop5 each. With headline 20,
		// button 40, 25 entries, spacing 10 and margin 5, that gives 20 + 1000 + 3*35 = 1125.
		Rect r = new Rect( 0, vOffset,contentWidth,headlineStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Function",LanguagesSupported.en))).y+(buttonStyle.normal.background.height*cInput.length)+3*(headlineStyle.CalcSize(new GUIContent(_languageHandler.ShowTranslation("Function",LanguagesSupported.en))).y+buttonVDistance+margintop5));
		
		// scrollviewposition is a field, so the scroll offset carries over between GUI passes.
		scrollviewposition = GUI.BeginScrollView(rmain,scrollviewposition,r);
		
		// Section headers are inserted before entries 0, Range (10) and Fight (17). The three
		// passes test the same indices, so their rows stay aligned.
		int Range =10 ;
		int Fight = 17;
		GUIContent Movement = new GUIContent(_languageHandler.ShowTranslation("Camera Controls",LanguagesSupported.en));
		GUIContent Map= new GUIContent(_languageHandler.ShowTranslation("World Map Hotkeys",LanguagesSupported.en));
		GUIContent Battle = new GUIContent(_languageHandler.ShowTranslation("Battle Hotkeys",LanguagesSupported.en));
		vOffset = listTop;
		// First pass: section headers and the translated function names.
		for(int i=0; i < cInput.length; i++){
			if(i == 0){
				
				// The header's y already includes the buttonVDistance gap added inside the Rect.
				// The next line adds the header height and margintop5, which totals the same
				// amount the other two passes add.
				GUI.Label(new Rect(column1, vOffset+=buttonVDistance, headlineStyle.CalcSize(Movement).x, headlineStyle.CalcSize(Movement).y), Movement,headlineStyle);							
				vOffset+= headlineStyle.CalcSize(Movement).y + margintop5;
				
			}
			if(i == Range){
				GUI.Label(new Rect(column1, vOffset+=buttonVDistance, headlineStyle.CalcSize(Map).x, headlineStyle.CalcSize(Map).y), Map,headlineStyle);							
				vOffset+= headlineStyle.CalcSize(Map).y + margintop5;
				
			}
			
			if(i == Fight){
				GUI.Label(new Rect(column1, vOffset+=buttonVDistance, headlineStyle.CalcSize(Battle).x, headlineStyle.CalcSize(Battle).y), Battle, headlineStyle);							
				vOffset+= headlineStyle.CalcSize(Battle).y + margintop5;
				
			}
			
			GUIContent tempContent = new GUIContent(_languageHandler.ShowTranslation(cInput.GetText(i,0),LanguagesSupported.en));
			// The label is centred in its row at row top + half button height − half label height.
			// For example, a 40-high button and an 18-high label give an offset of 20 − 9 = 11.
			GUI.Label(new Rect(column1,vOffset + buttonStyle.normal.background.height/2- labelStyle.CalcSize(tempContent).y/2 , labelStyle.CalcSize(tempContent).x, labelStyle.CalcSize(tempContent).y) , tempContent, labelStyle);
			// Every row is exactly as tall as the button background texture.
			vOffset+= buttonStyle.normal.background.height;
		}
		
		vOffset = listTop;
		// Second pass: primary bindings. Header gaps are added again without drawing anything, so
		// the buttons sit beside their labels.
		for(int i=0; i < cInput.length; i++){
			
			if(i == 0){
				vOffset+= headlineStyle.CalcSize(Movement).y + buttonVDistance + margintop5;
				
			}
			if(i == Range){
				vOffset+= headlineStyle.CalcSize(Map).y + buttonVDistance + margintop5;
				
			}
			
			if(i == Fight){
				vOffset+= headlineStyle.CalcSize(Battle).y + buttonVDistance + margintop5 ;
				
			}
			
			string tempFText = cInput.GetText(i,1);
			// This only changes the shown text, not the binding. "None" becomes blank and
			// Mouse0/1/2 get readable names. Wheel names lose "Mouse ", so "Mouse Wheel Up"
			// becomes "Wheel Up", and "Alpha1" becomes "1".
			if(tempFText == "None"){
				tempFText = string.Empty;
			} else if(tempFText == "Mouse0"){
				tempFText="Left Mouse";
			} else if( tempFText == "Mouse1"){
				tempFText="Right Mouse";
			} else if( tempFText == "Mouse2"){
				tempFText="Middle Mouse";
			} else if( tempFText.Contains("Mouse Wheel")){
				tempFText=tempFText.Replace("Mouse ", string.Empty);
			} else if(tempFText.Contains("Alpha")){
				tempFText = tempFText.Replace("Alpha", string.Empty);
			}
			
			
			// A click counts only if GUI.Button reports it and the left mouse button was also
			// released in this same frame.
			if(GUI.Button( new Rect(column2, vOffset ,buttonStyle.normal.background.width, buttonStyle.normal.background.height),tempFText, buttonStyle) && Input.GetMouseButtonUp(0))
			{
				// The tap sound is skipped if there is no HUD-tagged object or it has no
				// AudioSource.
				if(GameObject.FindGameObjectWithTag("HUD") != null && GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
				}
				// Starts rebinding slot 1 of entry i. The bottom bar shows prompts instead of
				// Reset All whenever cInput.scanning is true.
				cInput.ChangeKey(i,1);
			}
			
			vOffset+= buttonStyle.normal.background.height;
		}
		vOffset = listTop;
		// Third pass: the same as the second, but for slot 2 in column3.
		for(int i=0; i < cInput.length; i++){
			
			if(i == 0){
				vOffset+= headlineStyle.CalcSize(Movement).y + buttonVDistance + margintop5;
				
			}
			if(i == Range){
				vOffset+= headlineStyle.CalcSize(Map).y + buttonVDistance + margintop5;
				
			}
			
			if(i == Fight){
				vOffset+= headlineStyle.CalcSize(Battle).y + buttonVDistance + margintop5;
				
			}
			string tempSText = cInput.GetText(i,2);
			if(tempSText == "None"){
				tempSText = string.Empty;
			} else if(tempSText == "Mouse0"){
				tempSText="Left Mouse";
			} else if( tempSText == "Mouse1"){
				tempSText="Right Mouse";
			} else if( tempSText == "Mouse2"){
				tempSText="Middle Mouse";
			} else if(tempSText.Contains("Mouse Wheel")){
				tempSText=tempSText.Replace("Mouse ", string.Empty);
			}else if(tempSText.Contains("Alpha")){
				tempSText = tempSText.Replace("Alpha", string.Empty);
			}
			
			if(GUI.Button( new Rect(column3, vOffset ,buttonStyle.normal.background.width, buttonStyle.normal.background.height),tempSText, buttonStyle) && Input.GetMouseButtonUp(0))
			{
				if(GameObject.FindGameObjectWithTag("HUD") != null && GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonTap);
				}
				cInput.ChangeKey(i,2);
			}
			
			vOffset+= buttonStyle.normal.background.height;
		}
		GUI.EndScrollView();
		// The bottom trim line is drawn outside the scroll view, so it stays fixed while the list
		// scrolls.
		DrawTrimLine(pagewidth, pageheight-bottomInfoBar, TrimBarDirection.Down,5);
		
		// The two prompts are centred at two thirds and one third of the bottom bar's height above
		// the page bottom. With bottomInfoBar 60, their centres fall at pageheight − 40 and
		// pageheight − 20.
		if(cInput.scanning == true)
		{
			GUIContent tempp1 = new GUIContent(_languageHandler.ShowTranslation("PressInputFunction",LanguagesSupported.en));
			GUIContent tempp2 = new GUIContent(_languageHandler.ShowTranslation("PressEscapeClear",LanguagesSupported.en));
			GUI.Label(new Rect(marginleft5, pageheight-(bottomInfoBar/3*2)-labelStyle.CalcSize(tempp1).y/2, labelStyle.CalcSize(tempp1).x, labelStyle.CalcSize(tempp1).y), tempp1, labelStyle);
			GUI.Label(new Rect(marginleft5, pageheight-(bottomInfoBar/3)-labelStyle.CalcSize(tempp2).y/2, labelStyle.CalcSize(tempp2).x, labelStyle.CalcSize(tempp2).y), tempp2, labelStyle);
			
		}
		else
		{
			// Reset All is drawn only when no scan is running, centred vertically in the bottom
			// bar. Its press calls cInput.ResetInputs.
			if(GUI.Button( new Rect(marginleft5,(pageheight-bottomInfoBar/2)-(buttonStyle.normal.background.height/2),buttonStyle.normal.background.width, buttonStyle.normal.background.height), _languageHandler.ShowTranslation("Reset All",LanguagesSupported.en),buttonStyle) && Input.GetMouseButtonUp(0))
			{
				
				if(GameObject.FindGameObjectWithTag("HUD") != null && GameObject.FindGameObjectWithTag("HUD").audio != null)
				{
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
				}
				cInput.ResetInputs();
			}
		}
		
	}
	
	/// <summary>
	/// On LogoScreen only the resolution is applied, and the method returns before touching scene
	/// objects.
	/// </summary>
	private void ApplyChanges() {
		if(Application.loadedLevelName == "LogoScreen"){
			// The resolution changes only in fullscreen, and only when the chosen size differs
			// from the current screen.
			if(fullscreen && (resolution.width != Screen.width || resolution.height != Screen.height)){
				Debug.Log("resolution: "+resolution.width+"x"+resolution.height+" CURRENT: "+Screen.width+"x"+Screen.height+" "+ Time.time);
				Screen.SetResolution(resolution.width,resolution.height,fullscreen);
			}
			return;
		}
		
		
		if(fullscreen && (resolution.width != Screen.width || resolution.height != Screen.height)){
			// In scenes whose name starts with "Battle", the resolution is left alone unless
			// GamePlayBMode is in its Options menu state.
			if(Application.loadedLevelName.StartsWith("Battle") && GamePlayBMode.INSTANCE.CurrentGUIState != GamePlayBMode.MenuState.Options){}
			else{
				Debug.LogError("The regular Screen.width and height are "+Screen.width+" "+Screen.height);
				Debug.LogError("Changing resolution from "+Screen.width+" "+Screen.height+" to "+resolution.width+" "+resolution.height);			
				Debug.Log("resolution: "+resolution.width+"x"+resolution.height+" CURRENT: "+Screen.width+"x"+Screen.height+" "+ Time.time);
				Screen.SetResolution(resolution.width,resolution.height,fullscreen);
			}
		}	
		
		// A new quality level triggers ResetDefaultQuality, which overwrites the per-setting
		// fields and calls ApplyChanges again. On that second call the level already matches, so
		// the else branch applies the preset's individual settings.
		if(QualitySettings.GetQualityLevel() != quality){
			if(showDebug) Debug.Log("quality: "+quality + " QualitySettings.GetQualityLevel(): "+QualitySettings.GetQualityLevel());
			QualitySettings.SetQualityLevel(quality);
			ResetDefaultQuality();
		
		}else{
			if(antialising != QualitySettings.antiAliasing){
				if(showDebug) Debug.Log("antialising: "+antialising + " QualitySettings.antiAliasing(): "+ QualitySettings.antiAliasing );
				// The index maps to sample counts 0→0, 1→2, 2→4 and 3→8. For indices 1–3 the field
				// is also set to the written count, so the next comparison matches. Any other
				// index writes nothing.
				switch(selectedAAIndex)
				{
				case 0:
					QualitySettings.antiAliasing = 0;
					break;
				case 1:
					QualitySettings.antiAliasing = 2;
					antialising = 2;
					break;
				case 2:
					QualitySettings.antiAliasing = 4;
					antialising = 4;
					break;
				case 3:
					QualitySettings.antiAliasing = 8;
					antialising = 8;
					break;
				}		
			
			}
			if(shadowquality != QualitySettings.shadowCascades){
				if(showDebug) Debug.Log("shadowquality: "+shadowquality + " QualitySettings.shadowCascades: "+QualitySettings.shadowCascades );
				QualitySettings.shadowCascades = shadowquality;
			
			}	
			// masterTextureLimit drops that many top mip levels: 0 is full resolution and 1 is
			// half.
			if(QualitySettings.masterTextureLimit != textureQuality){
				if(showDebug) Debug.LogError("textureQuality: "+textureQuality +" QualitySettings.masterTextureLimit: "+ QualitySettings.masterTextureLimit);
				QualitySettings.masterTextureLimit = textureQuality;
			
			}
			// For each WaterBase, the outer switch on its current quality only decides whether it
			// already matches waterQuality (High=2, Medium=1, Low=0). The inner switch then sets
			// it. A waterQuality outside 0–2 leaves the water unchanged.
			foreach(WaterBase w in FindObjectsOfType(typeof(WaterBase)))
			{
				switch(w.waterQuality){
				case WaterQuality.High:
				{
					if(waterQuality!=2){
					if(showDebug) Debug.LogError("waterQuality: "+waterQuality + " w.waterQuality: " + w.waterQuality );	
					switch(waterQuality)
					{
					case 0:
					{	
						w.waterQuality = WaterQuality.Low;
					}
						break;
					case 1:
					{						
						w.waterQuality = WaterQuality.Medium;
					}
						break;
					case 2:
					{						
						w.waterQuality = WaterQuality.High;
					}
						break;
					}					
				
				}
				}
				break;
				case WaterQuality.Medium:
				{
					if(waterQuality!=1){
						if(showDebug) Debug.LogError("waterQuality: "+waterQuality + " w.waterQuality: " + w.waterQuality );
					switch(waterQuality)
					{
					case 0:
					{	
						w.waterQuality = WaterQuality.Low;
					}
						break;
					case 1:
					{						
						w.waterQuality = WaterQuality.Medium;
					}
						break;
					case 2:
					{						
						w.waterQuality = WaterQuality.High;
					}
						break;
					}					
				
				}
				}
				break;
				case WaterQuality.Low:
				{
					if(waterQuality!=0){
						if(showDebug) Debug.LogError("waterQuality: "+waterQuality + " w.waterQuality: " + w.waterQuality );
					switch(waterQuality)
					{
					case 0:
					{	
						w.waterQuality = WaterQuality.Low;
					}
						break;
					case 1:
					{						
						w.waterQuality = WaterQuality.Medium;
					}
						break;
					case 2:
					{						
						w.waterQuality = WaterQuality.High;
					}
						break;
					}					
				
				}
				}
				break;
				}
			}	
			
			// Terrain settings are applied only while GamePlay.instance exists and its object is
			// active. Otherwise both fields fall back to 0 and 15, the values most presets use.
			if(GamePlay.instance != null){	
				if(GamePlay.instance.gameObject.activeSelf) {
					foreach(Terrain t in FindObjectsOfType(typeof(Terrain))){
							// The float pixel error is truncated before comparing, so 15.4 counts
							// as equal to 15. The SV fields record the value actually applied.
							if((int)t.heightmapPixelError !=pixelErrorterrain){
							if(showDebug) Debug.LogError("terrainQuality: "+pixelErrorterrain + " t.heightmapPixelError: "+t.heightmapPixelError);
							t.heightmapPixelError = pixelErrorterrain;
							terrainPixelErrSV = pixelErrorterrain;
						
						}
								
						if(t.heightmapMaximumLOD != terrainResolution){
							if(showDebug) Debug.LogError("terrainResolution: "+terrainResolution +" t.heightmapMaximumLOD: "+t.heightmapMaximumLOD);
							t.heightmapMaximumLOD = terrainResolution;
							terrainResSV = terrainResolution;
						
						}
					}
				}else{
					terrainResolution = 0;
					pixelErrorterrain = 15;
				}
			}else{
					terrainResolution = 0;
					pixelErrorterrain = 15;
				}
			
			
			// Each camera effect below is switched only when its enabled state differs from its
			// option flag.
			if((GameObject.FindGameObjectWithTag("MainCamera") != null) && (Camera.main.GetComponent<SSAOEffect>()).enabled != ssao){
				if(showDebug) Debug.Log("ssao: "+ssao+"  camera.GetComponent<SSAOEffect>().enabled: "+camera.GetComponent<SSAOEffect>().enabled);
				(Camera.main.GetComponent<SSAOEffect>()).enabled = ssao;
			}
			if((GameObject.FindGameObjectWithTag("MainCamera") != null) && Camera.main.GetComponent<GlobalFog>() != null &&(Camera.main.GetComponent<GlobalFog>()).enabled != globalFog){
				if(showDebug) Debug.Log("globalFog: "+globalFog+"  camera.GetComponent<GlobalFog>().enabled: "+camera.GetComponent<GlobalFog>().enabled);
				(Camera.main.GetComponent<GlobalFog>()).enabled = globalFog;
			}
			if((GameObject.FindGameObjectWithTag("MainCamera") != null) && Camera.main.GetComponent<ColorCorrectionCurves>() != null && (Camera.main.GetComponent<ColorCorrectionCurves>()).enabled != colorCorrection){
				if(showDebug) Debug.Log("colorCorrection: "+colorCorrection+"  camera.GetComponent<ColorCorrectionCurves>().enabled: "+camera.GetComponent<ColorCorrectionCurves>().enabled);
				(Camera.main.GetComponent<ColorCorrectionCurves>()).enabled = colorCorrection;
			}
			if((GameObject.FindGameObjectWithTag("MainCamera") != null) && Camera.main.GetComponent<ContrastEnhance>() != null && (Camera.main.GetComponent<ContrastEnhance>()).enabled != contrastEnhance){
				if(showDebug) Debug.Log("contrastEnhance: "+contrastEnhance+"  camera.GetComponent<ContrastEnhance>().enabled: "+camera.GetComponent<ContrastEnhance>().enabled);
				(Camera.main.GetComponent<ContrastEnhance>()).enabled = contrastEnhance;
			}
			// Turning highlighting on also forces ContrastEnhance on and sets contrastEnhance, so
			// the component and the field agree. This runs after the contrast check above.
			if((GameObject.FindGameObjectWithTag("MainCamera") != null) && Camera.main.GetComponent<HighlightingEffect>() != null && (Camera.main.GetComponent<HighlightingEffect>()).enabled != objectHighlighting){
				if(showDebug) Debug.Log("objectHighlighting: "+objectHighlighting+"  camera.GetComponent<HighlightingEffect>().enabled: "+camera.GetComponent<HighlightingEffect>().enabled);
				(Camera.main.GetComponent<HighlightingEffect>()).enabled = objectHighlighting;
				if(objectHighlighting){
					(Camera.main.GetComponent<ContrastEnhance>()).enabled = contrastEnhance = true;
				}
			}
			// Blur and vignetting both follow the single other flag.
			if((GameObject.FindGameObjectWithTag("MainCamera") != null)){
				if(Camera.main.GetComponent<BlurEffect>() != null && (Camera.main.GetComponent<BlurEffect>()).enabled != other){
					(Camera.main.GetComponent<BlurEffect>()).enabled = other;
				}
				if(Camera.main.GetComponent<Vignetting>() != null && (Camera.main.GetComponent<Vignetting>()).enabled != other){
					(Camera.main.GetComponent<Vignetting>()).enabled = other;
				}
			}
			if(fullscreen != Screen.fullScreen){
				if(showDebug) Debug.Log("fullScreen");
				Screen.fullScreen = fullscreen;
			}	
			// Shadows on means a shadow distance of 250; off means a distance of 1.
			if(shadowsToggled){
				if(QualitySettings.shadowDistance != 250){
					if(showDebug) Debug.Log("shadowDistance");
					QualitySettings.shadowDistance = 250;
				}	
			}else{
				if(QualitySettings.shadowDistance != 1){
					if(showDebug) Debug.Log("shadowDistance");
					QualitySettings.shadowDistance = 1;
				}	
			}
			// Only the first child AudioSource's volume is compared. If it differs, every
			// AudioSource under the ambience object gets ambientVolume.
			if(GameObject.FindGameObjectWithTag("AmbienceSounds") != null && ambientVolume != GameObject.FindGameObjectWithTag("AmbienceSounds").GetComponentInChildren<AudioSource>().volume){
				foreach(AudioSource sources in GameObject.FindGameObjectWithTag("AmbienceSounds").GetComponentsInChildren<AudioSource>())
				{
					if(showDebug) 
						Debug.Log("soundEffectVolume");
					sources.volume = ambientVolume;
				}
			}
			
			//sound effects
			if(GameObject.FindGameObjectWithTag("HUD") != null && GameObject.FindGameObjectWithTag("HUD").audio.volume != soundEffectVolume){
				Debug.Log("soundEffectVolume");
				// soundeffectsSV records the volume written to the HUD's AudioSource.
				GameObject.FindGameObjectWithTag("HUD").audio.volume = soundeffectsSV = soundEffectVolume;
			}
		
			// The player horse's AudioSource uses the same sound-effect volume as the HUD.
			if(GameObject.FindGameObjectWithTag("PlayerHorse") != null && GameObject.FindGameObjectWithTag("PlayerHorse").audio.volume != soundEffectVolume){
				if(showDebug) Debug.Log("PlayerHorse");
				GameObject.FindGameObjectWithTag("PlayerHorse").audio.volume = soundeffectsSV = soundEffectVolume;
			}
			
			
			//music	
			if(Camera.mainCamera != null && Camera.mainCamera.audio != null && Camera.mainCamera.audio.volume != musicVolume){
				if(showDebug) Debug.Log(" Camera.mainCamera");
				// Music volume is set on the main camera's AudioSource and recorded in
				// musicVolumeSV.
				Camera.mainCamera.audio.volume =musicVolumeSV = musicVolume;
			}
		
		
			
			// The tutorial flags are pushed to the TutorialController on the
			// SceneTransitionManager-tagged object, if both exist.
			if(GameObject.FindGameObjectWithTag("SceneTransitionManager") != null && GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<TutorialController>() != null &&  GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<TutorialController>().disabled != disableTutorial){
				if(showDebug)  Debug.LogError("SceneTransitionManager tutorial disabled: "+disableTutorial+ " GameObject.Find(SceneTransitionManager).GetComponent<TutorialManager>().disabled: "+GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().disabled);
				GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<TutorialController>().disabled = disableTutorial;
			}
			
			if(GameObject.FindGameObjectWithTag("SceneTransitionManager") != null && GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<TutorialController>() != null &&  GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<TutorialController>().instantShow != instantShow){
				if(showDebug)  Debug.LogError("SceneTransitionManager tutorial instantShow: "+instantShow+ " GameObject.Find(SceneTransitionManager).GetComponent<TutorialManager>().instantShow: "+GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().instantShow);
				GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<TutorialController>().instantShow = instantShow;
			}
			
			
			
			// The game speed changes only when the HUD carries a BattleHUD, the mode is not
			// Networking, and the gap exceeds 0.1. For example, timeScale 1.0 with combatSpeed
			// 1.05 stays at 1.0.
			if(GameObject.FindGameObjectWithTag("HUD") != null && GameObject.FindGameObjectWithTag("HUD").GetComponent<BattleHUD>() != null && Mathf.Abs(Time.timeScale - combatSpeed) > .1f && CombatLoader.combatMode != CombatMode.Networking ){
				if(showDebug)  Debug.Log("SceneTransitionManager tutorial instantShow: "+instantShow+ " GameObject.Find(SceneTransitionManager).GetComponent<TutorialManager>().instantShow: "+GameObject.Find("SceneTransitionManager").GetComponent<TutorialController>().instantShow);
				Time.timeScale = combatSpeed;
			}
			
			
			// currentLanguage is updated first. Then event info is reparsed and the
			// LanguageHandler on this object reloads.
			if(currentLanguage != language){
				Debug.Log("language: "+language);
				currentLanguage = language;
				EventInfoParser.instance.GetXMLInfo();
				base.gameObject.GetComponent<LanguageHandler>().LoadLanguage();
			}
		}
	}
	
	/// <summary>
	/// Presets run from 0 (low) to 3 (ultra). Any other value changes no fields but still calls
	/// ApplyChanges. Each preset sets both the working fields and their SV or selected-index
	/// companions, and those can differ: low uses 4 cascades with shadowQualitySV 2.
	/// </summary>
	public void ResetDefaultQuality (){
		Debug.Log("quality: "+quality);
		switch(quality){
		case 0://low
			// Low drops two texture mip levels and turns off every camera effect, blur and
			// vignetting.
			selectedTextureQualityIndex=textureQuality = 2;
			antialising = 0;selectedAAIndex = 0;
			shadowquality = 4;shadowQualitySV=2;
			waterQualitySV=waterQuality = 2;
			terrainResolution = 0 ;terrainResSV = 0;
			pixelErrorterrain = 15;terrainPixelErrSV = 15;
			objectHighlighting = false;
			colorCorrection = false;
			contrastEnhance = false;
			ssao = false; 
			globalFog = false;
			shadowsToggled = true; 
			other =false;
			break;
		case 1://mid
			// Mid keeps one dropped mip level, 2 cascades and terrain LOD 1, with the effects on
			// except highlighting.
			selectedTextureQualityIndex=textureQuality = 1;
			antialising = 0;selectedAAIndex = 0; 
			shadowquality = 2;shadowQualitySV=1;
			waterQualitySV=waterQuality = 2;
			terrainResolution = 1;terrainResSV = 1;
			pixelErrorterrain = 15;terrainPixelErrSV = 15;
			objectHighlighting = false;
			colorCorrection = true;
			contrastEnhance = true;
			ssao = true;
			globalFog = true;
			shadowsToggled = true; 
			other =true;
			break;
		case 2://high
			// High uses full textures and 1 cascade. Ultra below is the same except that object
			// highlighting is on.
			selectedTextureQualityIndex=textureQuality = 0;
			antialising = 0; selectedAAIndex = 0;
			shadowquality = 1;shadowQualitySV=0;
			waterQualitySV=waterQuality = 2;
			terrainResolution = 0;terrainResSV = 0;
			pixelErrorterrain = 15;terrainPixelErrSV = 15;
			objectHighlighting = false;
			colorCorrection = true;
			contrastEnhance = true;
			ssao = true;
			globalFog = true;
			shadowsToggled = true; 
			other =true;
			break;
		case 3://Ultra
			selectedTextureQualityIndex = textureQuality = 0; 
			antialising = 0;selectedAAIndex = 0; 
			shadowquality = 1;shadowQualitySV=0; 
			waterQualitySV=waterQuality = 2; 
			terrainResolution = 0 ;terrainResSV = 0; 
			pixelErrorterrain = 15;terrainPixelErrSV = 15; 
			objectHighlighting = true; 
			colorCorrection = true;
			contrastEnhance = true;
			ssao = true;
			globalFog = true;
			shadowsToggled = true; 
			other =true;
			break;
		}
		// Applies the preset straight away. If called from ApplyChanges' quality branch, the level
		// already matches by now.
		ApplyChanges();
	}
}
