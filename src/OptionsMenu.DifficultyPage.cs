/*
 * Draws the difficulty page of the options menu on every IMGUI pass. The page has a preset
 * dropdown with a description of the current preset, then an Advanced section with stepped sliders
 * for world resources, follower damage, enemy damage, enemy critical chance, enemy intelligence
 * and injury probability. Below those come a Sudden Death toggle and a Default button in the
 * bottom bar. A running y cursor, margintp, moves down after each row so the rows stack, except
 * that the Sudden Death row sits at a fixed height. Each slider's position lives in its own *SV
 * field, is rounded to a whole step, and is mapped to a setting stored in a separate field.
 * Hovering a row writes its translated help into the shared tooltiptext field.
 */
using UnityEngine;
using System;

/// <summary>
/// The options menu where players can change their difficulty.
/// </summary>
public partial class OptionsMenu :DialogGUI {

    /// <summary>
    /// Draws the difficulty desktop and assummes all control over the GUI. (Like the other onGUI functions).
    /// </summary>
    /// <param name="pagewidth">Pagewidth.</param>
    /// <param name="pageheight">Pageheight.</param>
    /// <param name="labelStyle">The generic style for labels.</param>
    /// <param name="headlineStyle">The generic style for headlines.</param>
    /// <param name="titleStyle">The generic style for page titles.</param>
    /// <param name="title">Title of the page.</param>
    private void DifficultyGUI(int pagewidth, int pageheight, GUIStyle labelStyle,
                            GUIStyle headlineStyle, GUIStyle titleStyle, GUIContent title)
    {
		// Left margin for the page; headings and rows add one more marginleft5 to it, and
		// description text adds two.
		int marginlft = marginleft5;
		// Starting y for the page: below the title text, half of the top trim bar, and three
		// margin units. For example, with margintop5 = 5, a 30 px title and a 20 px trim, this
		// gives 5 + 30 + 10 + 5 + 5 = 55.
		float margintp = margintop5 + (int)titleStyle.CalcSize(title).y + trimTopMiddle.height / 2 + margintop5 + margintop5; //title margintop
		// Gap of five margin units, used between rows and below headings.
		int mrgntopsmall = margintop5*5;
		int mrgntop = margintop5*6;

        // Only used to centre sliders vertically: half of it (11 px) is subtracted from a label's
        // vertical middle.
        int dropdownButtonWidth = 22;

        // Slider range holders, reassigned just before each slider is drawn.
        float sliderMinValue = 0f;
        float sliderMaxValue = 0f;

        // "Preset" heading; its rect also anchors the vertical position of the dropdown below.
        GUIContent labelDifficulty = new GUIContent(this._languageHandler.ShowTranslation("Preset", LanguagesSupported.en));
        Rect labelDifficultyRect = new Rect(marginlft + marginleft5, margintp, headlineStyle.CalcSize(labelDifficulty).x, headlineStyle.CalcSize(labelDifficulty).y);
		GUI.Label(labelDifficultyRect, labelDifficulty, headlineStyle);

        // Called before the description and the dropdown, which read selectedDifficultyPreset and
        // isCustom later in this pass.
        CheckIfDifficultyCustom();
        // Moves the cursor below the Preset heading to where the preset description goes.
        margintp += headlineStyle.CalcSize(labelDifficulty).y + mrgntopsmall;

        string tmptextg = string.Empty;
        int extraheight = 0;
        // The description is chosen by substring match on the preset's display text, so either
        // spelling of the first name gives the same text. Any other preset text, including one
        // that matches none of these names, falls through to the final branch. ParseText gets the
        // headline14 style and the left and right bounds of the text area; its extraheight output
        // is not used for layout here.
        if(selectedDifficultyPreset.Contains("Colón") || selectedDifficultyPreset.Contains("Colombo")) {
            tmptextg = ParseText(_languageHandler.ShowTranslation("descrDifficultyCristoforoColombo", LanguagesSupported.en),
                                                    GUIStyleLibrary.Instance.headline14Style,
													marginlft + 2 * marginleft5,
                                                    pagewidth-rightPageLeftOffset-marginleft5, out extraheight);
        }
        else if(selectedDifficultyPreset.Contains("Pizarro")) {
            tmptextg = ParseText(_languageHandler.ShowTranslation("descrDifficultyPizarro", LanguagesSupported.en),
                                                    GUIStyleLibrary.Instance.headline14Style,
													marginlft + 2 * marginleft5,
                                                    pagewidth-rightPageLeftOffset-marginleft5, out extraheight);
        }
        else if(selectedDifficultyPreset.Contains("Aguirre")) {
            tmptextg = ParseText(_languageHandler.ShowTranslation("descrDifficultyAguirre", LanguagesSupported.en),
                                                    GUIStyleLibrary.Instance.headline14Style,
													marginlft + 2 * marginleft5,
                                                    pagewidth-rightPageLeftOffset-marginleft5, out extraheight);
        }
        else {
            tmptextg = ParseText(_languageHandler.ShowTranslation("descrDifficultyCortes", LanguagesSupported.en),
                                                    GUIStyleLibrary.Instance.headline14Style,
													marginlft + 2 * marginleft5,
                                                    pagewidth-rightPageLeftOffset-marginleft5, out extraheight);
        }
        // The label is sized to the CalcSize of the parsed string, so any line breaks in it set
        // the drawn height.
        GUI.Label(new Rect(marginlft + 2*marginleft5, margintp,
                           GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(tmptextg)).x,
                           GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(tmptextg)).y),
                           tmptextg, GUIStyleLibrary.Instance.headline14Style);

        int dropDownHeight = (int)labelDifficultyRect.yMin + comboBoxListDifficulty.Count * GUIStyleLibrary.Instance.dropdownListBottomStyle.normal.background.height;

        // Places the dropdown near the right edge, vertically around the middle of the Preset
        // heading. The list's first entry is passed as default content, and
        // selectedDifficultyIndex must be a valid index into comboBoxListDifficulty.
        comboBoxControlDifficulty.SetComboBox(new Rect(pagewidth - dropdownOffset + 9*marginleft5-rightPageLeftOffset,
                                                       labelDifficultyRect.yMin + headlineStyle.CalcSize(labelDifficulty).y/2f - 2*margintop5,
                                                       100f, 20f),
                                              comboBoxListDifficulty[0],//a default dummy value, to avoid errors
                                              comboBoxListDifficulty, selectedDifficultyIndex);

        // This check runs before Show, which returns the newly picked index further down. So a new
        // pick is only seen on the next pass, which records it and calls SetDefaultDifficulty once
        // per change.
        if(prevSelectedDifficulty != selectedDifficultyIndex) {
            prevSelectedDifficulty = selectedDifficultyIndex;
            SetDefaultDifficulty();
        }

        // Clicking the dropdown button clears isCustom before it is passed to Show below.
        if(comboBoxControlDifficulty.IsClickedComboButton) {
            isCustom = false;
        }

        // Reads the name from the index before Show updates it. The preset text, and so the
        // description chosen at the top, therefore trails a new pick by one pass.
        selectedDifficultyPreset = comboBoxListDifficulty[selectedDifficultyIndex].text;
        // Show draws the dropdown and returns the selected index, which is kept for the next pass.
        selectedDifficultyIndex = comboBoxControlDifficulty.Show(false, isCustom);

        // A fixed 60 px is reserved for the preset description, whatever its actual length.
        int recttoolsize = 60;
        margintp += recttoolsize + mrgntopsmall;

        // Trim line separating the preset area from the Advanced section.
        DrawTrimLine(pagewidth, (int)margintp, TrimBarDirection.Down, 5);
        margintp+=trimBottomMiddle.height;

        // "Advanced" heading. Its measured height in headlineStyle is also reused below as the
        // fixed row step between sliders.
        GUIContent advanveopt = new GUIContent(_languageHandler.ShowTranslation("Advanced",LanguagesSupported.en));
		Rect advancedRect = new Rect(marginlft + marginleft5, margintp,
	                                 GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(advanveopt).x,
	                                 GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(advanveopt).y);

        int dropdownButtonHeight = (int)labelDifficultyRect.yMin + comboBoxListDifficulty.Count *
                                        GUIStyleLibrary.Instance.dropdownListBottomStyle.normal.background.height;

		GUI.Label(advancedRect, advanveopt, GUIStyleLibrary.Instance.headline24SerifStyle);
		// Resets the cursor from the heading's bottom plus one trim height minus a margin, so the
		// second trim line sits just under the heading.
		margintp = advancedRect.yMax+trimBottomMiddle.height-margintop5;
        DrawTrimLine(pagewidth, (int)margintp, TrimBarDirection.Down, 5);
        margintp+=trimBottomMiddle.height+margintop5;

        // World Resources row: a heading on the left and a three-step slider on the right.
        string ww = _languageHandler.ShowTranslation("World Resources",LanguagesSupported.en);
		Rect labelWorldResRect = new Rect(marginlft + marginleft5, margintp,
                                          GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ww)).x,
                                          GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ww)).y);
		GUI.Label(labelWorldResRect, ww, GUIStyleLibrary.Instance.headline18Style);
        // The hover area starts at the label's left edge and is pagewidth - rightPageLeftOffset
        // wide, so hovering anywhere across the row, slider included, sets the tooltip.
        if(new Rect(labelWorldResRect.xMin, labelWorldResRect.yMin, (pagewidth - rightPageLeftOffset), labelWorldResRect.height).Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsDifficultyWorldResources", LanguagesSupported.en);
        }
        // Range 0 to 2 gives three steps once rounded.
        sliderMinValue = 0f;
        sliderMaxValue = 2f;
        // The slider is right-aligned: its right edge sits at pagewidth - marginleft5 -
        // rightPageLeftOffset and it is dropdownWidth wide. Its top is the label's vertical middle
        // minus 11 px.
        worldResourcesSV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth,
                                                         labelWorldResRect.yMin + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ww)).y/2f - dropdownButtonWidth/2,
                                                         dropdownWidth, 20),
                                                           worldResourcesSV, sliderMinValue, sliderMaxValue,
                                                           GUIStyleLibrary.Instance.guiskin.horizontalSlider,
                                                           GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);

        // Rounds to the nearest step, with halves going up: 1.5 becomes 2, 1.49 becomes 1, and 0.7
        // becomes 1. Writing the result back into the field makes the thumb snap to that step on
        // the next pass.
        worldResourcesSV = worldResourcesSV - (int)worldResourcesSV >= 0.5f ? Mathf.CeilToInt(worldResourcesSV) : Mathf.FloorToInt(worldResourcesSV);
        string worldres = string.Empty;
        // Maps the step to the world-resources setting and draws its translated caption centred
        // under the slider: slider left + dropdownWidth/2 - caption width/2, 2 px below the label.
        // A value outside 0 to 2 matches no case, so no caption is drawn and worldResources keeps
        // its previous value.
        switch((int)worldResourcesSV) {
            case 0:
                worldres = "More";
                GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(worldres,LanguagesSupported.en))).x/2f,
                                   labelWorldResRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(worldres,LanguagesSupported.en))).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(worldres,LanguagesSupported.en))).y),
                                   _languageHandler.ShowTranslation(worldres,LanguagesSupported.en),
                                   GUIStyleLibrary.Instance.headline13Style);
                // Leftmost step is "More", scaling resources by 1.5.
                worldResources = 1.5f;
            break;
            case 1:
                worldres = "Normal";
                GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(worldres,LanguagesSupported.en))).x/2f,
                                   labelWorldResRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(worldres,LanguagesSupported.en))).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(worldres,LanguagesSupported.en))).y),
                                   _languageHandler.ShowTranslation(worldres,LanguagesSupported.en),
                                   GUIStyleLibrary.Instance.headline13Style);
                // Middle step is the neutral factor 1.
                worldResources = 1f;
            break;
            case 2:
                worldres = "Less";
                GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(worldres,LanguagesSupported.en))).x/2f,
                                   labelWorldResRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(worldres,LanguagesSupported.en))).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(worldres,LanguagesSupported.en))).y),
                                   _languageHandler.ShowTranslation(worldres,LanguagesSupported.en),
                                   GUIStyleLibrary.Instance.headline13Style);
                // Rightmost step is "Less", scaling resources by 0.75.
                worldResources = 0.75f;
            break;
        }

		// Each row moves the cursor by the Advanced heading's height in headlineStyle plus five
		// margins. Rows are therefore evenly spaced no matter how tall their own labels are.
		margintp += headlineStyle.CalcSize(advanveopt).y + mrgntopsmall;
        
        // Follower Damage row, laid out the same way as World Resources.
        string axx = _languageHandler.ShowTranslation("Follower Damage",LanguagesSupported.en);
		Rect labelFollowerDamageRect = new Rect(marginlft + marginleft5, margintp,
                                                GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(axx)).x,
                                                GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(axx)).y);
		GUI.Label(labelFollowerDamageRect, axx, GUIStyleLibrary.Instance.headline18Style);
        if(new Rect(labelFollowerDamageRect.xMin, labelFollowerDamageRect.yMin, (pagewidth - rightPageLeftOffset), labelFollowerDamageRect.height).Contains(Event.current.mousePosition)) {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsDifficultyFollowerDamage", LanguagesSupported.en);
        }
        sliderMinValue = 0f;
        sliderMaxValue = 2f;
		followerDamageSV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth,
                                                        labelFollowerDamageRect.yMin+GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(axx)).y/2f - dropdownButtonWidth/2,
                                                        dropdownWidth, 20),
												          followerDamageSV, sliderMinValue, sliderMaxValue,
                                                         GUIStyleLibrary.Instance.guiskin.horizontalSlider,
                                                         GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
        // Same round-half-up snapping as the world-resources slider.
        followerDamageSV = followerDamageSV - (int)followerDamageSV >= 0.5f ? Mathf.CeilToInt(followerDamageSV) : Mathf.FloorToInt(followerDamageSV);

        string damagefollower = string.Empty;
        // Step 0 is 1.2, step 1 is 1.0 and step 2 is 0.8, so moving right lowers follower damage.
        // The captions are literal multiplier strings and are not translated.
        switch((int)followerDamageSV) {
            case 0:
                damagefollower = "1.2x";
                followerDamage = 1.2f;
			GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x/2f,
                                   labelFollowerDamageRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).y),
                                   damagefollower,
                                   GUIStyleLibrary.Instance.headline13Style);
            break;
            case 1:
                damagefollower = "1.0x";
                followerDamage = 1f;
			GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x/2f,
                                   labelFollowerDamageRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).y),
                                   damagefollower,
                                   GUIStyleLibrary.Instance.headline13Style);
            break;
            case 2:
                damagefollower = "0.8x";
                followerDamage = 0.8f;
			GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x/2f,
                                   labelFollowerDamageRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).y),
                                   damagefollower,
                                   GUIStyleLibrary.Instance.headline13Style);
            break;
        }





        // Same fixed row step as above.
        margintp += headlineStyle.CalcSize(advanveopt).y + mrgntopsmall;

        // Enemy Damage row.
        string edmg = _languageHandler.ShowTranslation("Enemy Damage",LanguagesSupported.en);
		Rect labelEnemyDamageRect = new Rect(marginlft + marginleft5, margintp,
                                             GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(edmg)).x,
                                             GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(edmg)).y);
		GUI.Label(labelEnemyDamageRect, edmg, GUIStyleLibrary.Instance.headline18Style);
        if(new Rect(labelEnemyDamageRect.xMin, labelEnemyDamageRect.yMin, (pagewidth - rightPageLeftOffset), labelEnemyDamageRect.height).Contains(Event.current.mousePosition)) {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsDifficultyEnemyDamage", LanguagesSupported.en);
        }
        sliderMinValue = 0f;
        sliderMaxValue = 2f;
        enemyDamageSV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth,
                                                     labelEnemyDamageRect.yMin+GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(edmg)).y/2f - dropdownButtonWidth/2,
                                                     dropdownWidth, 20),
                                            enemyDamageSV, sliderMinValue, sliderMaxValue,
                                             GUIStyleLibrary.Instance.guiskin.horizontalSlider,
                                             GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
        // Same round-half-up snapping.
        enemyDamageSV = enemyDamageSV - (int)enemyDamageSV >= 0.5f ? Mathf.CeilToInt(enemyDamageSV) : Mathf.FloorToInt(enemyDamageSV);
        // The local caption string from the follower row is cleared and reused for this row's
        // caption.
        damagefollower = string.Empty;
        // The order is the reverse of the follower slider: step 0 is 0.8 and step 2 is 1.2, so
        // moving right raises enemy damage.
        switch((int)enemyDamageSV) {
            case 0:
                damagefollower = "0.8x";
                enemyDamage = 0.8f;
			GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x/2f,
                                   labelEnemyDamageRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).y),
                                   damagefollower,
                                   GUIStyleLibrary.Instance.headline13Style);
            break;
            case 1:
                damagefollower = "1.0x";
                enemyDamage = 1f;
			GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x/2f,
                                   labelEnemyDamageRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).y),
                                   damagefollower,
                                   GUIStyleLibrary.Instance.headline13Style);
            break;
            case 2:
                damagefollower = "1.2x";
                enemyDamage = 1.2f;
			GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x/2f,
                                   labelEnemyDamageRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).y),
                                   damagefollower,
                                   GUIStyleLibrary.Instance.headline13Style);
            break;
        }




        margintp += headlineStyle.CalcSize(advanveopt).y + mrgntopsmall;

        // Enemy Critical Chance row.
        string ecritch = _languageHandler.ShowTranslation("Enemy Critical Chance",LanguagesSupported.en);
		Rect labelEnemyctchRect = new Rect(marginlft + marginleft5, margintp,
                                           GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ecritch)).x,
                                           GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ecritch)).y);
		GUI.Label(labelEnemyctchRect, ecritch, GUIStyleLibrary.Instance.headline18Style);
        if(new Rect(labelEnemyctchRect.xMin, labelEnemyctchRect.yMin, (pagewidth - rightPageLeftOffset), labelEnemyctchRect.height).Contains(Event.current.mousePosition)) {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsDifficultyEnemyCritical", LanguagesSupported.en);
        }
        sliderMinValue = 0f;
        // Range 0 to 3 gives four steps here, one more than the damage sliders.
        sliderMaxValue = 3f;
        enemycritChanceSV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth,
                                                         labelEnemyctchRect.yMin+GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ecritch)).y/2f-dropdownButtonWidth/2,
                                                         dropdownWidth, 20),
                                                enemycritChanceSV, sliderMinValue, sliderMaxValue,
                                                GUIStyleLibrary.Instance.guiskin.horizontalSlider,
                                                GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
        // Same round-half-up snapping.
        enemycritChanceSV = enemycritChanceSV - (int)enemycritChanceSV >= 0.5f ? Mathf.CeilToInt(enemycritChanceSV) : Mathf.FloorToInt(enemycritChanceSV);
        damagefollower = string.Empty;
        // The stored chance is twice the step, as a whole-number percent matching the caption. For
        // example, step 3 gives 6 and shows "6%".
        switch((int)enemycritChanceSV) {
            case 0:
                damagefollower = "0%";
                enemycritChance = 0;
			GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x/2f,
                                   labelEnemyctchRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).y),
                                   damagefollower,
                                   GUIStyleLibrary.Instance.headline13Style);
            break;
            case 1:
                damagefollower = "2%";
                enemycritChance = 2;
			GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x/2f,
                                   labelEnemyctchRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).y),
                                   damagefollower,
                                   GUIStyleLibrary.Instance.headline13Style);
            break;
            case 2:
                damagefollower = "4%";
                enemycritChance = 4;
			GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x/2f,
                                   labelEnemyctchRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).y),
                                   damagefollower,
                                   GUIStyleLibrary.Instance.headline13Style);
            break;
            case 3:
                damagefollower = "6%";
                enemycritChance = 6;
			GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth + dropdownWidth/2 -
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x/2f,
                                   labelEnemyctchRect.yMax+2f,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).x,
                                   GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(damagefollower)).y),
                                   damagefollower,
                                   GUIStyleLibrary.Instance.headline13Style);
            break;
        }






        margintp += headlineStyle.CalcSize(advanveopt).y + mrgntopsmall;

        // Enemy Intelligence row. Instead of a caption under the slider, it shows a description
        // text for the chosen level.
        string intelligence = _languageHandler.ShowTranslation("Enemy Intelligence",LanguagesSupported.en);
		Rect labelEnemyIntelligenceRect = new Rect(marginlft + marginleft5, margintp,
                                              GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(intelligence)).x,
                                              GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(intelligence)).y);
		GUI.Label(labelEnemyIntelligenceRect, intelligence, GUIStyleLibrary.Instance.headline18Style);
        if(new Rect(labelEnemyIntelligenceRect.xMin, labelEnemyIntelligenceRect.yMin, (pagewidth - rightPageLeftOffset), labelEnemyIntelligenceRect.height).Contains(Event.current.mousePosition)) {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsDifficultyEnemyIntelligence", LanguagesSupported.en);
        }
        sliderMinValue = 0f;
        // Range 0 to 4 gives five intelligence levels.
        sliderMaxValue = 4f;

        // Positioned like the other sliders, with its top 11 px above the label's vertical middle.
        enemyIntelligenceSV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth,
                                                           labelEnemyIntelligenceRect.yMin+GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ecritch)).y/2f-dropdownButtonWidth/2,
                                                           dropdownWidth, 20),
                                                    enemyIntelligenceSV, sliderMinValue, sliderMaxValue,
                                                    GUIStyleLibrary.Instance.guiskin.horizontalSlider,
                                                    GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);

		// Same round-half-up snapping, after which the step itself becomes the stored level.
		enemyIntelligenceSV = enemyIntelligenceSV - (int)enemyIntelligenceSV >= 0.5f ? Mathf.CeilToInt(enemyIntelligenceSV) : Mathf.FloorToInt(enemyIntelligenceSV);
		enemyIntelligence = (int)enemyIntelligenceSV;

        // The description goes directly under the row's label, not one row step down.
        margintp = labelEnemyIntelligenceRect.yMax + margintop5;
        tmptextg = string.Empty;

        // The translation key is built by appending the level, for example level 3 gives
        // "descripEnemyIntelligence3".
        tmptextg = ParseText(_languageHandler.ShowTranslation("descripEnemyIntelligence"+enemyIntelligence,LanguagesSupported.en),
                                                GUIStyleLibrary.Instance.headline14Style,
												marginlft + 2 * marginleft5,
                                                pagewidth-rightPageLeftOffset-marginleft5, out extraheight);
        GUI.Label(new Rect(marginlft + 2*marginleft5,
                           margintp,
                           GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(tmptextg)).x,
                           GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(tmptextg)).y),
                           new GUIContent(tmptextg),
                           GUIStyleLibrary.Instance.headline14Style);
        // The height reported by ParseText is replaced by the fixed spacingIntelligence. The gap
        // after this description therefore does not follow its actual line count.
        extraheight = this.spacingIntelligence;
        margintp += extraheight + mrgntopsmall - margintop5;




        // Injury Probabilities row, with a three-step slider and a description for the chosen
        // level.
        string injuryProbability = _languageHandler.ShowTranslation("Injury Probabilities",LanguagesSupported.en);
        Rect injuryProbabilityRect = new Rect(marginlft + marginleft5, margintp,
                                              GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(injuryProbability)).x,
                                              GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(injuryProbability)).y);
        GUI.Label(injuryProbabilityRect, injuryProbability, GUIStyleLibrary.Instance.headline18Style);
        if(new Rect(injuryProbabilityRect.xMin, injuryProbabilityRect.yMin, (pagewidth - rightPageLeftOffset), injuryProbabilityRect.height).Contains(Event.current.mousePosition)) {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsDifficultyInjuryProbabilities", LanguagesSupported.en);
        }
        sliderMinValue = 0f;
        sliderMaxValue = 2f;
        injuryProbabilitySV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidth,
                                                           injuryProbabilityRect.yMin+GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(injuryProbability)).y/2f- dropdownButtonWidth/2,
                                                           dropdownWidth, 20),
                                                    injuryProbabilitySV, sliderMinValue, sliderMaxValue,
                                                    GUIStyleLibrary.Instance.guiskin.horizontalSlider,
                                                    GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
        // Same snapping, after which the step 0 to 2 is stored as the injury level.
        injuryProbabilitySV = injuryProbabilitySV - (int)injuryProbabilitySV >= 0.5f ? Mathf.CeilToInt(injuryProbabilitySV) : Mathf.FloorToInt(injuryProbabilitySV);
        this.injuryProbability = (int)injuryProbabilitySV;

        margintp = injuryProbabilityRect.yMax + margintop5;
        tmptextg = string.Empty;
        
        // Key built from the level, for example level 2 gives "descripInjuryProbabilities2".
        string getriptext = "descripInjuryProbabilities"+this.injuryProbability;
        string text = _languageHandler.ShowTranslation(getriptext,LanguagesSupported.en);
		tmptextg = ParseText(text, GUIStyleLibrary.Instance.headline14Style, 
                                                marginlft + 2 * marginleft5, 
                                                pagewidth-rightPageLeftOffset-marginleft5, out extraheight);
        GUI.Label(new Rect(marginlft + 2*marginleft5,
                   margintp,
                   GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(tmptextg)).x,
                   GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(tmptextg)).y),
                   new GUIContent(tmptextg),
                   GUIStyleLibrary.Instance.headline14Style);
        // Unlike the intelligence row, this spacing does use the extra height that ParseText
        // reports for its text.
        margintp += extraheight + mrgntopsmall - margintop5;


        // Sets the cursor to a fixed y of 530, so the Sudden Death row stays put whatever the
        // heights of the rows above. Rows above that grow taller can reach into it.
        margintp = 530f;


        // Sudden Death row: a heading plus a toggle button drawn on the right.
        string suddenDeath = _languageHandler.ShowTranslation("Sudden Death",LanguagesSupported.en);
        Rect suddenDeathRect = new Rect(marginlft + marginleft5, margintp,
                                   GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(suddenDeath)).x,
                                   GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(suddenDeath)).y);
		GUI.Label(suddenDeathRect, suddenDeath, GUIStyleLibrary.Instance.headline18Style);
        if(new Rect(suddenDeathRect.xMin, suddenDeathRect.yMin, (pagewidth - rightPageLeftOffset), suddenDeathRect.height).Contains(Event.current.mousePosition)) {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsDifficultySuddenDeath", LanguagesSupported.en);
        }
        // Both branches draw a button in the same rect, differing only in the on or off style that
        // shows the current state. Both are sized from the on-style background texture.
        if(this.suddenDeath) {

			// The toggle is right-aligned at pagewidth - rightPageLeftOffset and vertically
			// centred on the label's middle.
			if(GUI.Button(new Rect(pagewidth  - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                    margintp - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height/2 + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(suddenDeath)).y/2f,
			                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, 
			                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), 
                                    new GUIContent(), GUIStyleLibrary.Instance.toggleOnStyle))
            {
				// The toggle sound plays only if the object tagged "HUD" has an audio component;
				// the tag lookup runs twice.
				if(GameObject.FindGameObjectWithTag("HUD").audio != null)
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                // Each click inverts the flag, and the next pass draws the other style.
                this.suddenDeath = !this.suddenDeath;
            }
        }
        else {
			if(GUI.Button(new Rect(pagewidth  - rightPageLeftOffset- GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                    margintp - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height/2 + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(suddenDeath)).y/2f,
			                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width, 
			                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height), 
                                    new GUIContent(), GUIStyleLibrary.Instance.toggleOffStyle))
            {
				if(GameObject.FindGameObjectWithTag("HUD").audio != null)
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                this.suddenDeath = !this.suddenDeath;
            }
        }

		// Trim line marking the top of the bottom info bar.
		DrawTrimLine(pagewidth, pageheight - bottomInfoBar, TrimBarDirection.Down, 5);

		// Only acts when GUI.Button reports a click during a pass in which the left mouse button
		// was also released. The button is centred in the bottom bar: for example, page height
		// 600, bar 60 and button height 40 give y = 600 - 30 - 20 = 550.
		if(GUI.Button(new Rect(marginleft5, pageheight - bottomInfoBar / 2 - buttonStyle.normal.background.height / 2,
                               buttonStyle.normal.background.width, buttonStyle.normal.background.height), 
                               LanguageHandler.Instance.ShowTranslation("Default", LanguagesSupported.en), buttonStyle) && Input.GetMouseButtonUp(0))
		{

			 // Click sound, guarded the same way as the toggle sound.
			 if(GameObject.FindGameObjectWithTag("HUD").audio != null)
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
            // Resets through the same SetDefaultDifficulty call that runs when the preset
            // selection changes.
            SetDefaultDifficulty();
		}
    }
}
