/*
 * Draws the sound page of the options menu with Unity's immediate-mode GUI as three rows: music,
 * sound effects and ambient volume. Each row has a translated headline, a hover tooltip, a 0–1
 * horizontal slider on the right and a whole-number percentage label centred under the slider.
 * Rows stack down from a top offset built from margins and the title height. Slider positions are
 * kept between calls in the fields ending in SV and copied into the matching volume fields.
 */
using UnityEngine;
 
public partial class OptionsMenu : DialogGUI
{
  private void SoundGUI(int pagewidth, int pageheight, GUIStyle labelStyle, GUIStyle headlineStyle, GUIStyle titleStyle, GUIContent title)
  {
    // -- necessary adjustments for options xy-positions of choices(either onscreen or in info-dialog)
    int dialogDynamicMarginX = marginleft5;
    // The top offset starts below the title: a margin, the title's text height, half the trim
    // texture's height, then two more margins.
    float dialogDynamicMarginY = margintop5 + (int) titleStyle.CalcSize(title).y + trimTopMiddle.height / 2 + margintop5 + margintop5;
    int paddingDialog = 5 * margintop5;
    int unneccessaryMarginY = 6 * margintop5;
    int dropdownWidthSound = dropdownWidth;
    // Vertically centres each slider on its headline: slider y = row top + headline18 height / 2 -
    // 11. For a 30 px headline, y = top + 15 - 11 = top + 4.
    int fadeHeight = 2 * 11;
    
    dialogDynamicMarginY += unneccessaryMarginY;
    
    // Music Volume
    GUIContent content = (new GUIContent(_languageHandler.ShowTranslation("Music Volume"))); 
    Rect labelRect = new Rect(dialogDynamicMarginX + marginleft5, dialogDynamicMarginY, headlineStyle.CalcSize(content).x, headlineStyle.CalcSize(content).y);
    GUI.Label(labelRect, content, headlineStyle);
    
    // Tooltip
    if (new Rect(labelRect.xMin, labelRect.yMin, pagewidth - rightPageLeftOffset, labelRect.height).Contains(Event.current.mousePosition))
    {
      // The hover area starts at the label's left edge and stretches pagewidth -
      // rightPageLeftOffset wide, so pointing anywhere along the row's height sets the tooltip.
      tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsSoundMusic");
    }

    float minMusicVolume = 0f;
    float maxMusicVolume = 1f;

    // The slider is right-aligned: its left edge is pagewidth - marginleft5 - rightPageLeftOffset
    // - dropdownWidth. It returns the stored value when the user does not drag it, so
    // musicVolumeSV keeps its value between calls.
    musicVolumeSV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidthSound, labelRect.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(content)).y) / 2 - fadeHeight / 2, dropdownWidthSound, 20), musicVolumeSV, minMusicVolume, maxMusicVolume, GUIStyleLibrary.Instance.guiskin.horizontalSlider, GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
    if (GameObject.FindGameObjectWithTag("MainCamera") != null)
    {
      // musicVolume takes the slider value only while an object tagged MainCamera exists.
      // Otherwise the percentage below shows the earlier musicVolume, not the slider position.
      musicVolume = musicVolumeSV;
    }

    // The cast truncates: a volume of 0.456 gives 45.6, which becomes "45".
    string musicVolumeText = ((int)(musicVolume * 100.0f)).ToString(); 
    // The label is centred under the slider at slider left + width / 2 - text width / 2, and sits
    // 2 px below the headline's bottom edge.
    GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidthSound + (dropdownWidthSound / 2) - (GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(musicVolumeText)).x / 2), labelRect.yMax + 2, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(musicVolumeText)).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(musicVolumeText)).y), musicVolumeText, GUIStyleLibrary.Instance.headline13Style);  

    // Sound effect
    dialogDynamicMarginY += headlineStyle.CalcSize(content).y + paddingDialog;
    // Every row moves down by the music headline's height plus paddingDialog, whatever its own
    // label's height.
    GUIContent soundEffectsContent = (new GUIContent(_languageHandler.ShowTranslation("Sound Effects")));    
    Rect soundEffectsTextRect = new Rect(dialogDynamicMarginX + marginleft5, dialogDynamicMarginY, headlineStyle.CalcSize(soundEffectsContent).x, headlineStyle.CalcSize(soundEffectsContent).y);
    GUI.Label(soundEffectsTextRect, soundEffectsContent, headlineStyle);
    
    // Tooltip
    if (new Rect(soundEffectsTextRect.xMin, soundEffectsTextRect.yMin, pagewidth - rightPageLeftOffset, soundEffectsTextRect.height).Contains(Event.current.mousePosition))
    {
      tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsSoundEffects");
    }
    
    minMusicVolume = 0f;
    maxMusicVolume = 1f;

    // Centring uses the music headline content rather than this row's own content. The bounds
    // reuse the music min and max variables, which are reset to 0 and 1.
    soundeffectsSV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidthSound, soundEffectsTextRect.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(content)).y) / 2 - fadeHeight / 2, dropdownWidthSound, 20), soundeffectsSV, minMusicVolume, maxMusicVolume, GUIStyleLibrary.Instance.guiskin.horizontalSlider, GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
    // Unlike music, the effects volume follows the slider on every call, with no camera check.
    soundEffectVolume = soundeffectsSV;
    string soundEffectVolumeText = ((int)(soundEffectVolume * 100.0f)).ToString(); 
    GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidthSound + (dropdownWidthSound / 2) - (GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(soundEffectVolumeText)).x / 2), soundEffectsTextRect.yMax + 2, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(soundEffectVolumeText)).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(soundEffectVolumeText)).y), soundEffectVolumeText, GUIStyleLibrary.Instance.headline13Style);  
    
    // Ambient Volume
    dialogDynamicMarginY += headlineStyle.CalcSize(content).y + paddingDialog;
    GUIContent ambientVolumeContent = (new GUIContent(_languageHandler.ShowTranslation("Ambient Volume")));    
    Rect ambientVolumeTextRect = new Rect(dialogDynamicMarginX + marginleft5, dialogDynamicMarginY, headlineStyle.CalcSize(ambientVolumeContent).x, headlineStyle.CalcSize(ambientVolumeContent).y);

    GUI.Label(ambientVolumeTextRect, ambientVolumeContent, headlineStyle);
    
    // Tooltip
    if (new Rect(ambientVolumeTextRect.xMin, ambientVolumeTextRect.yMin, pagewidth - rightPageLeftOffset, ambientVolumeTextRect.height).Contains(Event.current.mousePosition))
    {
      tooltiptext = LanguageHandler.Instance.ShowTranslation("optionsSoundAmbient");
    }
    
    minMusicVolume = 0f;
    maxMusicVolume = 1f;

    // This row centres its slider using its own headline content.
    ambientvolumeSV = GUI.HorizontalSlider(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidthSound, ambientVolumeTextRect.yMin + (GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ambientVolumeContent)).y) / 2 - fadeHeight / 2, dropdownWidthSound, 20), ambientvolumeSV, minMusicVolume, maxMusicVolume, GUIStyleLibrary.Instance.guiskin.horizontalSlider, GUIStyleLibrary.Instance.guiskin.horizontalSliderThumb);
    ambientVolume = ambientvolumeSV;
    string ambientVolumeText = ((int)(ambientVolume * 100.0f)).ToString(); 
    // The percentage is placed with the same centring rule as the rows above, under the ambient
    // slider.
    GUI.Label(new Rect(pagewidth - marginleft5 - rightPageLeftOffset - dropdownWidthSound + (dropdownWidthSound / 2) - (GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(ambientVolumeText)).x / 2), ambientVolumeTextRect.yMax + 2, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(ambientVolumeText)).x, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(ambientVolumeText)).y), ambientVolumeText, GUIStyleLibrary.Instance.headline13Style);  
  }
}
