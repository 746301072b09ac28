/*
 * Draws the gameplay page of the options dialog with Unity's immediate-mode GUI, so GamePlayGUI
 * runs once per GUI event and rebuilds every control from the current field values. A running top
 * coordinate lays the rows out downward: the language dropdown, toggles for tutorials, instant
 * tutorials, camera following, mouse panning and combat popups, then sliders for combat speed and
 * player message speed. Each toggle and slider writes straight into a field of the partial
 * OptionsMenu class. While the language list is open, a row whose label starts above the list's
 * estimated bottom edge gets no toggle or slider. The list is drawn last, and its chosen index is
 * read back at the end.
 */
using UnityEngine;
using System;

public partial class OptionsMenu : DialogGUI
{
    /// <summary>
    /// Controls are right-aligned against pagewidth - rightPageLeftOffset, and labels are
    /// left-aligned two marginleft5 steps in. comboBoxListLanguage must hold at least one entry,
    /// because index 0 and selectedlanguageIndex are read from it directly, and an empty list would
    /// throw.
    /// </summary>
    void GamePlayGUI(int pagewidth, int pageheight, GUIStyle labelStyle, GUIStyle headlineStyle, GUIStyle titleStyle, GUIContent title)
    {
        int marginleft = marginleft5;
        // The first row starts below the title's measured height, half the top trim and three top
        // margins. The cast to int drops the fractional part of the title height before the values
        // are added.
        float top = margintop5 + (int)titleStyle.CalcSize(title).y + trimTopMiddle.height / 2 + margintop5 + margintop5;
        // This gap is added below every row. If margintop5 were 4, rows would be separated by 20
        // pixels on top of the reference label height.
        int margin10 = 5 * margintop5;
        int margin12 = 6 * margintop5;
        string text = string.Empty;
        int dropdownwidth = dropdownWidth;
        // Half of this value (22 / 2 = 11 by integer division) is subtracted when centring each
        // 20-pixel-high slider on its label's vertical midline.
        int offset = 22;

        // The first row is pushed below the bottom trim as well as below the title block computed
        // above.
        top += trimBottomMiddle.height;

        #region DropdownList
        var languagetext =
            new GUIContent(
                _languageHandler.ShowTranslation("Language", LanguagesSupported.en, false));
        // The label rect is sized to the measured text. Its left edge is marginleft + marginleft5,
        // which every later row repeats so the labels line up.
        var labelpos =
            new Rect(
                marginleft + marginleft5,
                top,
                headlineStyle.CalcSize(languagetext).x,
                headlineStyle.CalcSize(languagetext).y);

        // This holds an estimate of the y coordinate where the open language list ends. Later rows
        // compare their label top against it to decide whether their control would lie under the
        // list.
        int optionScreenHeightOnListOpen = 0;
        // If all entries fit (count times the item background height is less than scrollDPheight),
        // the list ends after those entries. For example, 4 entries of height 30 give 120, which
        // is less than 200, so the end is label top + 120. Otherwise the list is capped at the
        // scroll height plus the top button's height. For example, 10 entries give 300, which is
        // not less than 200, so the end is top + 200 + button height. labelpos.yMin equals top
        // here, so the two branches differ only in the height they add.
        if ((comboBoxListLanguage.Count * GUIStyleLibrary.Instance.dropdownListBottomStyle.normal.background.height < comboBoxControlLanguage.scrollDPheight))
            optionScreenHeightOnListOpen = (int)labelpos.yMin + comboBoxListLanguage.Count * GUIStyleLibrary.Instance.dropdownListBottomStyle.normal.background.height;
        else
            optionScreenHeightOnListOpen = (int)top + comboBoxControlLanguage.scrollDPheight + GUIStyleLibrary.Instance.dropdownButtonStyleTop.normal.background.height;

        // The label is drawn whether or not the list is open, so text under the list still shows.
        // Only the interactive controls below are held back.
        GUI.Label(labelpos, languagetext, headlineStyle);

        // The hover zone starts at the label but stretches to the full usable page width, so
        // pointing anywhere along the row, including over its control, selects that row's tooltip.
        if (new Rect(labelpos.xMin,
                        labelpos.yMin,
                        pagewidth - rightPageLeftOffset,
                        labelpos.height).Contains(Event.current.mousePosition)) {
            // tooltiptext is only assigned here, never cleared, so the last row in drawing order
            // whose zone holds the mouse sets the text for this pass.
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsGameplayLanguageGUI", LanguagesSupported.en, false);
        }

        // The dropdown sits near the right edge, vertically centred on the label minus two top
        // margins, at a fixed 100 by 20 size. Entry 0 is passed as the button's content, and
        // selectedlanguageIndex is the current selection.
        comboBoxControlLanguage.SetComboBox(new Rect(pagewidth - dropdownOffset + 9 * marginleft5 - rightPageLeftOffset,
                                            labelpos.yMin + headlineStyle.CalcSize(languagetext).y / 2 - 2 * margintop5, 100, 20),
                                            comboBoxListLanguage[0],
                                            comboBoxListLanguage,
                                            selectedlanguageIndex);

        #endregion Dropdownlist

        // The row advance uses the language label's height plus margin10. Every later row repeats
        // this with the same reference height, so row spacing stays uniform even where a row's own
        // label uses another style.
        top += headlineStyle.CalcSize(languagetext).y + margin10;

        #region TUTORIAL MESSAGES
        var disabletutorialtext = _languageHandler.ShowTranslation("Disable Tutorial", LanguagesSupported.en, false);
        // Tutorial rows measure their text with headline18Style rather than the headlineStyle
        // passed in. Only the vertical advance keeps using the headline measure.
        var labelpos2 = new Rect(
            marginleft + marginleft5,
            top,
            GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(disabletutorialtext)).x,
            GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(disabletutorialtext)).y);
        GUI.Label(labelpos2, disabletutorialtext, GUIStyleLibrary.Instance.headline18Style);

        if (new Rect(labelpos2.xMin,
                        labelpos2.yMin,
                        pagewidth - rightPageLeftOffset,
                        labelpos2.height).Contains(Event.current.mousePosition)) {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsGameplayTutorial", LanguagesSupported.en, false);
        }


        // While the dropdown button is in its clicked state, this row's toggle is drawn only when
        // the row lies below the list. The list is drawn at the end of the method, so a button
        // drawn earlier in the same pass would otherwise sit beneath it and take the click first.
        if (comboBoxControlLanguage.IsClickedComboButton) {
            // The check is strict: a label whose top equals the estimated list end counts as
            // covered, and the toggle is skipped.
            if (optionScreenHeightOnListOpen < labelpos2.yMin) {
                // The on and off branches draw the same rectangle and differ only in style,
                // toggleOnStyle or toggleOffStyle, so the button's look shows the current value. A
                // click in either branch flips the flag.
                if (disableTutorial) {
                    // The size always comes from toggleOnStyle's background, even in the off
                    // branch, so both states occupy one box. The box is centred on the label: a
                    // 30-high toggle and a 24-high label give y = top - 15 + 12 = top - 3.
                    if (GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(disabletutorialtext)).y / 2),
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                        new GUIContent(),
                                        GUIStyleLibrary.Instance.toggleOnStyle)) {
                        // The toggle sound plays only when the object tagged HUD has an audio
                        // source. The flag below is flipped either way.
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                        // The flag changes the moment the click is seen in this GUI pass. Whatever
                        // reads disableTutorial sees the new value from then on.
                        disableTutorial = !disableTutorial;
                    }
                }
                else {
                    if (
                            GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(disabletutorialtext)).y / 2),
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                        new GUIContent(),
                                        GUIStyleLibrary.Instance.toggleOffStyle))
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                        disableTutorial = !disableTutorial;
                    }
                }
            }
        }
        else {
            // With the list closed, the toggle is always drawn, using the same rectangle and style
            // choice as the open-list branch above.
            if (disableTutorial) {
                if (GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                    top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(disabletutorialtext)).y / 2),
                                    GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                    GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                    new GUIContent(),
                                    GUIStyleLibrary.Instance.toggleOnStyle)) {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                    disableTutorial = !disableTutorial;
                }
            }
            else {
                if (
                        GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                    top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(disabletutorialtext)).y / 2),
                                    GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                    GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                    new GUIContent(),
                                    GUIStyleLibrary.Instance.toggleOffStyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                    disableTutorial = !disableTutorial;
                }
            }
        }

        // The row advance again uses the language label height, not the tutorial label height, so
        // this spacing stays tied to the headline style.
        top += headlineStyle.CalcSize(languagetext).y + margin10;

        #endregion Tutorial messages

        #region TUTORIAL PROGRESSION SPEED
        var showtutorialtext = _languageHandler.ShowTranslation("Instant Show Tutorial", LanguagesSupported.en, false);
        // The instant-show row repeats the tutorial row's pattern: label, hover tooltip, then a
        // toggle that is gated while the list is open.
        var labelpos7 = new Rect(marginleft + marginleft5,
                        top,
                        GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(showtutorialtext)).x,
                        GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(showtutorialtext)).y);
        GUI.Label(labelpos7, showtutorialtext, GUIStyleLibrary.Instance.headline18Style);

        if (
                new Rect(
                        labelpos7.xMin,
                        labelpos7.yMin,
                        pagewidth - rightPageLeftOffset,
                        labelpos7.height)
                .Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsGameplayShowTutorialInstantly", LanguagesSupported.en, false);
        }

        // The same covered-row rule as the tutorial toggle applies, compared against this row's
        // own label top.
        if (comboBoxControlLanguage.IsClickedComboButton)
        {
            if (optionScreenHeightOnListOpen < labelpos7.yMin)
            {
                // Reading instantShow picks the button style. A click inverts instantShow, so the
                // next GUI pass draws the opposite style.
                if (instantShow)
                {
                    if (
                            GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(showtutorialtext)).y / 2),
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                            new GUIContent(),
                                            GUIStyleLibrary.Instance.toggleOnStyle))
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                        instantShow = !instantShow;
                    }
                }
                else
                {
                    if (
                            GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(showtutorialtext)).y / 2),
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                            new GUIContent(),
                                            GUIStyleLibrary.Instance.toggleOffStyle))
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                        instantShow = !instantShow;
                    }
                }
            }
        }
        else
        {
            if (instantShow)
            {
                if (
                        GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(showtutorialtext)).y / 2),
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                        new GUIContent(),
                                        GUIStyleLibrary.Instance.toggleOnStyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                    instantShow = !instantShow;
                }
            }
            else
            {
                if (
                        GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(showtutorialtext)).y / 2),
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                        new GUIContent(),
                                        GUIStyleLibrary.Instance.toggleOffStyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                    instantShow = !instantShow;
                }
            }
        }

        // This advance runs unconditionally, so the combat speed row starts one row lower whether
        // or not it is shown.
        top += headlineStyle.CalcSize(languagetext).y + margin10;
        #endregion TUTORIAL PROGRESSION SPEED

        #region COMBAT SPEED
        // Both bounds start at zero and are reassigned before each slider that uses them. The
        // combat speed slider is created only outside networking play mode, but the message speed
        // slider always sets its own range.
        float sliderMinValue = 0;
        float sliderMaxValue = 0;
        // The combat speed row exists only when the PlayMode preference is not the literal
        // "Networking". In networking mode, nothing in this block runs, top is not advanced, and
        // the following rows move up one slot.
        if (PlayerPrefs.GetString("PlayMode") != "Networking") {
            text = _languageHandler.ShowTranslation("Combat Speed", LanguagesSupported.en, false);
            Rect labelPos1 = new Rect(marginleft + marginleft5,
                            top,
                            GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).x,
                            GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y);
            // The hover zone is checked before the label is drawn here, unlike the other rows. The
            // order does not matter, because drawing a label and checking the mouse are
            // independent.
            if (
                    new Rect(
                            labelPos1.xMin,
                            labelPos1.yMin,
                            pagewidth - rightPageLeftOffset,
                            labelPos1.height)
                    .Contains(Event.current.mousePosition))
            {
                tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsGameplayCombatSpeed", LanguagesSupported.en, false);
            }

            GUI.Label(labelPos1, text, GUIStyleLibrary.Instance.headline18Style);

            // The slider spans 0 to 2. After snapping, the positions are 0, 1 and 2, and the
            // switch below maps them to combat speeds.
            sliderMinValue = 0;
            sliderMaxValue = 2;
            // While the list is open and this row is covered, no slider is drawn, so combatSpeedSV
            // keeps its previous value. The switch and caption below still run on that stored
            // value.
            if (comboBoxControlLanguage.IsClickedComboButton)
            {
                if (optionScreenHeightOnListOpen < labelPos1.yMin)
                {
                    // The slider is right-aligned with a width of dropdownwidth and a height of
                    // 20, and centred on the label. A 24-high label puts it at label top + 12 - 11
                    // = label top + 1.
                    combatSpeedSV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownwidth,
                                            labelPos1.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2) - offset / 2, dropdownwidth, 20),
                                            combatSpeedSV, sliderMinValue, sliderMaxValue,
                                            GUIStyleLibrary.Instance.guiskin.horizontalSlider,
                                            GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
                    // This snaps to the nearest whole step, with halves rounding up. 1.4 has a
                    // fraction of .4 and floors to 1, while 1.5 and 1.6 ceil to 2. Doing it every
                    // pass makes the thumb jump between the three positions while dragging.
                    if (combatSpeedSV - (int)combatSpeedSV >= .5)
                        combatSpeedSV = Mathf.CeilToInt(combatSpeedSV);
                    else
                        combatSpeedSV = Mathf.FloorToInt(combatSpeedSV);
                }
            }
            else
            {
                // The closed-list path draws the same slider and applies the same snapping
                // unconditionally.
                combatSpeedSV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownwidth,
                                        labelPos1.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2) - offset / 2, dropdownwidth, 20),
                                        combatSpeedSV, sliderMinValue, sliderMaxValue,
                                        GUIStyleLibrary.Instance.guiskin.horizontalSlider,
                                        GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
                if (combatSpeedSV - (int)combatSpeedSV >= .5)
                    combatSpeedSV = Mathf.CeilToInt(combatSpeedSV);
                else
                    combatSpeedSV = Mathf.FloorToInt(combatSpeedSV);
            }
            // The cast truncates the snapped value to pick the speed. A stored value outside 0 to
            // 2 hits the default case, which leaves combatSpeed unchanged and draws no caption.
            switch ((int)combatSpeedSV)
            {
                case 0:
                    // The caption is centred under the slider. Its x is the slider's left edge
                    // plus half the slider width, minus half the caption's measured width, and its
                    // y is two pixels below the label's bottom.
                    GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownwidth + (dropdownwidth / 2) - GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent("x1")).x / 2f,
                                labelPos1.yMax + 2,
                                GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent("x1")).x,
                                GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent("x1")).y),
                                "x1",
                                GUIStyleLibrary.Instance.headline13Style);
                    // Position 0 gives the base speed of 1. Position 1 gives 1.5 and position 2
                    // gives 2, so each slider step adds half a unit.
                    combatSpeed = 1;
                    break;
                case 1:
                    combatSpeed = 1.5f;
                    GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownwidth + (dropdownwidth / 2) - GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent("x1.5")).x / 2f,
                                labelPos1.yMax + 2,
                                GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent("x1.5")).x,
                                GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent("x1.5")).y),
                                "x1.5",
                                GUIStyleLibrary.Instance.headline13Style);
                    break;
                case 2:
                    combatSpeed = 2;
                    GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownwidth + (dropdownwidth / 2) - GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent("x2")).x / 2f,
                                labelPos1.yMax + 2,
                                GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent("x2")).x,
                                GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent("x2")).y),
                                "x2",
                                GUIStyleLibrary.Instance.headline13Style);
                    break;
                default:
                    break;
            }
            // This advance sits inside the play mode check, so the combat row takes vertical space
            // only when it is shown.
            top += headlineStyle.CalcSize(languagetext).y + margin10;
        }
        #endregion Combat Speed

        #region FOLLOW ENEMY
        text = _languageHandler.ShowTranslation("Camera Follows Enemy", LanguagesSupported.en, false);
        // The camera-follow row uses the same label, tooltip and gated toggle layout as the
        // tutorial rows, driving cameraFollowsEnemy.
        var labelpos4 = new Rect(marginleft + marginleft5,
                        top,
                        GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).x,
                        GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y);
        GUI.Label(labelpos4, text, GUIStyleLibrary.Instance.headline18Style);

        if (
                new Rect(
                        labelpos4.xMin,
                        labelpos4.yMin,
                        pagewidth - rightPageLeftOffset,
                        labelpos4.height)
                .Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsGameplayCameraFollowsEnemy", LanguagesSupported.en, false);
        }

        // The toggle is hidden only while the list is open and the row's label top is not below
        // the list's estimated end.
        if (comboBoxControlLanguage.IsClickedComboButton)
        {
            if (optionScreenHeightOnListOpen < labelpos4.yMin)
            {
                if (cameraFollowsEnemy)
                {
                    if (
                            GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2),
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                            new GUIContent(),
                                            GUIStyleLibrary.Instance.toggleOnStyle))
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                        // Clicking flips cameraFollowsEnemy in place, and the opposite style shows
                        // on the next pass.
                        cameraFollowsEnemy = !cameraFollowsEnemy;
                    }
                }
                else
                {
                    if (
                            GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2),
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                            new GUIContent(),
                                            GUIStyleLibrary.Instance.toggleOffStyle))
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                        cameraFollowsEnemy = !cameraFollowsEnemy;
                    }
                }
            }
        }
        else
        {
            if (cameraFollowsEnemy)
            {
                if (
                        GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2),
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                        new GUIContent(),
                                        GUIStyleLibrary.Instance.toggleOnStyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                    cameraFollowsEnemy = !cameraFollowsEnemy;
                }
            }
            else
            {
                if (
                        GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2),
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                        new GUIContent(),
                                        GUIStyleLibrary.Instance.toggleOffStyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                    cameraFollowsEnemy = !cameraFollowsEnemy;
                }
            }
        }

        // The row advance uses the shared reference height plus margin10.
        top += headlineStyle.CalcSize(languagetext).y + margin10;
        #endregion Follow Enemy

        #region MOUSE PANS
        text = _languageHandler.ShowTranslation("Mouse Pans", LanguagesSupported.en, false);
        // The mouse panning row follows the same toggle pattern, driving mousePans.
        var labelpos5 = new Rect(marginleft + marginleft5,
                        top,
                        GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).x,
                        GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y);
        GUI.Label(labelpos5, text, GUIStyleLibrary.Instance.headline18Style);

        if (
                new Rect(
                        labelpos5.xMin,
                        labelpos5.yMin,
                        pagewidth - rightPageLeftOffset,
                        labelpos5.height)
                .Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsGameplayMousePanning", LanguagesSupported.en, false);
        }

        // The covered-row rule again compares this row's label top with the list's estimated end.
        if (comboBoxControlLanguage.IsClickedComboButton)
        {
            if (optionScreenHeightOnListOpen < labelpos5.yMin)
            {
                if (mousePans)
                {
                    if (
                            GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2),
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                            new GUIContent(),
                                            GUIStyleLibrary.Instance.toggleOnStyle))
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                        // A click inverts mousePans right away, after the optional toggle sound.
                        mousePans = !mousePans;
                    }
                }
                else
                {
                    if (
                            GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2),
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                            new GUIContent(),
                                            GUIStyleLibrary.Instance.toggleOffStyle))
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                        mousePans = !mousePans;
                    }
                }
            }
        }
        else
        {
            if (mousePans)
            {
                if (
                        GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2),
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                        new GUIContent(),
                                        GUIStyleLibrary.Instance.toggleOnStyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                    mousePans = !mousePans;
                }
            }
            else
            {
                if (
                        GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2),
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                        new GUIContent(),
                                        GUIStyleLibrary.Instance.toggleOffStyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                    mousePans = !mousePans;
                }
            }
        }

        // The advance again uses the language label's height, not this row's label.
        top += headlineStyle.CalcSize(languagetext).y + margin10;
        #endregion Mouse pans

        #region COMBAT LOG
        text = _languageHandler.ShowTranslation("Combat Message Popups", LanguagesSupported.en, false);
        // The combat popup row drives showDamageNumbers with the same gated toggle pattern.
        var labelpos6 = new Rect(
            marginleft + marginleft5,
            top,
            GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).x,
            GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y);
        GUI.Label(labelpos6, text, GUIStyleLibrary.Instance.headline18Style);

        if (
                new Rect(
                        labelpos6.xMin,
                        labelpos6.yMin,
                        pagewidth - rightPageLeftOffset,
                        labelpos6.height)
                .Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsGameplayCombatMessagePopups", LanguagesSupported.en, false);
        }

        if (comboBoxControlLanguage.IsClickedComboButton)
        {
            if (optionScreenHeightOnListOpen < labelpos6.yMin)
            {
                if (showDamageNumbers)
                {
                    // The extra parentheses around the half-height do not change the result. The
                    // toggle is centred on the label exactly as in the other rows.
                    if (
                            GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            top - (GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2) + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2),
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                            new GUIContent(),
                                            GUIStyleLibrary.Instance.toggleOnStyle))
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                        // The flag is flipped in the same pass that detects the click.
                        showDamageNumbers = !showDamageNumbers;
                    }
                }
                else
                {
                    if (
                            GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2),
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                            GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                            new GUIContent(),
                                            GUIStyleLibrary.Instance.toggleOffStyle))
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                        showDamageNumbers = !showDamageNumbers;
                    }
                }
            }
        }
        else
        {
            if (showDamageNumbers)
            {
                if (
                        GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2),
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                        new GUIContent(),
                                        GUIStyleLibrary.Instance.toggleOnStyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                    showDamageNumbers = !showDamageNumbers;
                }
            }
            else
            {
                if (
                        GUI.Button(new Rect(pagewidth - rightPageLeftOffset - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        top - GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height / 2 + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2),
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.width,
                                        GUIStyleLibrary.Instance.toggleOnStyle.normal.background.height),
                                        new GUIContent(),
                                        GUIStyleLibrary.Instance.toggleOffStyle))
                {
                    if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonToggle);
                    showDamageNumbers = !showDamageNumbers;
                }
            }
        }

        // This advance places the message speed row one slot further down.
        top += headlineStyle.CalcSize(languagetext).y + margin10;
        #endregion combat log

        #region message movement Speed
        text = _languageHandler.ShowTranslation("Player Message Speed", LanguagesSupported.en, false);
        // The message speed row pairs its label and tooltip with a slider and a caption that shows
        // the chosen seconds.
        var labelpos8 = new Rect(marginleft + marginleft5,
                        top,
                        GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).x,
                        GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y);
        GUI.Label(labelpos8, text, GUIStyleLibrary.Instance.headline18Style);

        if (
                new Rect(
                        labelpos8.xMin,
                        labelpos8.yMin,
                        pagewidth - rightPageLeftOffset,
                        labelpos8.height)
                .Contains(Event.current.mousePosition))
        {
            tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsGameplayPlayerMessageSpeed", LanguagesSupported.en, false);
        }

        //Slider bar
        sliderMinValue = 5;
        // The message speed range is 5 to 10, and snapping to whole numbers leaves six positions.
        sliderMaxValue = 10;
        // While the list covers this row, the slider is skipped and playerMessageSpeedSV keeps its
        // last value. The integer speed and caption below are still refreshed from it.
        if (comboBoxControlLanguage.IsClickedComboButton)
        {
            if (optionScreenHeightOnListOpen < labelpos8.yMin)
            {
                // The slider uses the same right-aligned, label-centred rectangle as the combat
                // slider.
                playerMessageSpeedSV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownwidth,
                                        labelpos8.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2) - offset / 2, dropdownwidth, 20),
                                        playerMessageSpeedSV, sliderMinValue, sliderMaxValue,
                                        GUIStyleLibrary.Instance.guiskin.horizontalSlider,
                                        GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
                //if its more than 1 unit but less than 2, will set to 2..vise versa..
                if (playerMessageSpeedSV - (int)playerMessageSpeedSV >= .5)
                    playerMessageSpeedSV = Mathf.CeilToInt(playerMessageSpeedSV);
                else
                    playerMessageSpeedSV = Mathf.FloorToInt(playerMessageSpeedSV);
            }
        }
        else
        {
            // The closed-list path draws the slider and snaps it unconditionally. For example, 7.5
            // has a fraction of .5 and becomes 8.
            playerMessageSpeedSV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownwidth,
                                        labelpos8.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y / 2) - offset / 2, dropdownwidth, 20),
                                        playerMessageSpeedSV, sliderMinValue, sliderMaxValue,
                                        GUIStyleLibrary.Instance.guiskin.horizontalSlider,
                                        GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
            //if its more than 1 unit but less than 2, will set to 2..vise versa..
            if (playerMessageSpeedSV - (int)playerMessageSpeedSV >= .5)
                playerMessageSpeedSV = Mathf.CeilToInt(playerMessageSpeedSV);
            else
                playerMessageSpeedSV = Mathf.FloorToInt(playerMessageSpeedSV);
        }
        // The cast to int is exact because the value was just snapped to a whole number, unless it
        // was stored unsnapped elsewhere, in which case it truncates.
        playerMessageSpeed = (int)playerMessageSpeedSV;
        // The caption joins the whole seconds with the translated unit text, so 8 becomes 8
        // followed by that suffix.
        var secs = playerMessageSpeed + _languageHandler.ShowTranslation(" seconds", LanguagesSupported.en, false);

        // The seconds caption is centred under the slider like the combat caption, two pixels
        // below the label.
        GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownwidth + (dropdownwidth / 2) - GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(secs)).x / 2f,
                    labelpos8.yMax + 2,
                    GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(secs)).x,
                    GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(secs)).y),
                    secs,
                    GUIStyleLibrary.Instance.headline13Style);

        // This is the last advance. top is local, so the final value only matters if more rows are
        // added below.
        top += headlineStyle.CalcSize(languagetext).y + margin10;
        #endregion message movement Speed

        // The list is drawn last so it renders above every row drawn before it, and the returned
        // index replaces selectedlanguageIndex. This call must stay after all the other controls
        // for the covered-row gating above to match what is visible.
        selectedlanguageIndex = comboBoxControlLanguage.ShowNoTranslationScrollList(false, false);
        // The chosen entry's text is stored as the selected language on every pass, so it always
        // follows the current index. That index must lie within comboBoxListLanguage.
        SelectedCustomLanguage = comboBoxListLanguage[selectedlanguageIndex].text;
    }
}
