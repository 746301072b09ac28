/*
 * Defines the options menu's section enum and a difficulty preset struct for OptionsMenu, and
 * writes every option to an INI-style text file. SaveINIConfigFile writes key=value lines under
 * four bracketed sections, Graphics, Audio, Gameplay and Difficulty, reading OptionsMenu fields.
 * UpdateDifficultyPresetString copies the selected combo box entry's text into
 * selectedDifficultyPreset, which is the value saved under preset=. It must therefore have run
 * since the last selection for the file to hold the current preset.
 */
using System.IO;
using UnityEngine;
public partial class OptionsMenu : DialogGUI {
    /// <summary>
    /// The enum is private, so only OptionsMenu code can name these sections.
    /// </summary>
    private enum OptionsMenuState {
        Controls,
        Gameplay,
        Video,
        Sound,
        Difficulty
    }

    // Setup difficulty settings
    public struct DifficultyPresets {
        public int worldResourcesSV; 
        public int followerDamageSV; 
        public int enemyDamageSV; 
        public int enemycritChanceSV; 
        public int enemyIntelligenceSV;
        public int injuryProbabilitySV;
        public bool suddenDeath; 

        /// <summary>
        /// Assigns all seven values in parameter order. Because this is a struct, a preset is
        /// copied on assignment, and editing a copy leaves the original unchanged.
        /// </summary>
        public DifficultyPresets(int worldResourcesSV, int followerDamageSV, int enemyDamageSV, int enemycritChanceSV, int enemyIntelligenceSV,
                                  int injuryProbabilitySV, bool suddenDeath)
        {
            this.worldResourcesSV = worldResourcesSV;
            this.followerDamageSV = followerDamageSV;
            this.enemyDamageSV = enemyDamageSV;
            this.enemycritChanceSV = enemycritChanceSV;
            this.enemyIntelligenceSV = enemyIntelligenceSV;
            this.injuryProbabilitySV = injuryProbabilitySV;
            this.suddenDeath = suddenDeath;
        }
    }

    /// <summary>
    /// Saves settings to the INI file in the save folder.
    /// </summary>
    public void SaveINIConfigFile()
    {
        Debug.LogWarning("SaveINIConfigFile");
        Debug.LogWarning("At time of saving, other is " + other + " and SSAO is " + ssao);

        // The file name is joined to saveDirectoryPath with the platform separator. StreamWriter
        // creates the file or overwrites an existing one, so each save rewrites the whole file.
        StreamWriter writer = new StreamWriter(saveDirectoryPath + Path.DirectorySeparatorChar + fileName);
        writer.WriteLine("[Graphics Settings]");
        writer.WriteLine("resolution.width=" + resolution.width);
        writer.WriteLine("resolution.height=" + resolution.height);
        writer.WriteLine("quality=" + quality);
        writer.WriteLine("textureQuality=" + textureQuality);
        writer.WriteLine("antialising=" + antialising);
        writer.WriteLine("shadowquality=" + shadowquality);
        writer.WriteLine("waterQuality=" + waterQuality);

        // The current terrain values are written only when a GamePlay instance exists and its
        // object is active. Otherwise prevTerrainResolution and prevPixelError are saved in their
        // place.
        if (GamePlay.instance != null) {
            if (GamePlay.instance.gameObject.activeSelf) {
                writer.WriteLine("terrainResolution=" + terrainResolution);
                writer.WriteLine("pixelErrorterrain=" + pixelErrorterrain);
            }
            else {
                writer.WriteLine("terrainResolution=" + prevTerrainResolution);
                writer.WriteLine("pixelErrorterrain=" + prevPixelError);
            }
        }
        else {
            writer.WriteLine("terrainResolution=" + prevTerrainResolution);
            writer.WriteLine("pixelErrorterrain=" + prevPixelError);
        }
        
        // Booleans concatenated into these lines are written as True or False.
        writer.WriteLine("objectHighlighting=" + objectHighlighting);
        writer.WriteLine("colorCorrection=" + colorCorrection);
        writer.WriteLine("contrastEnhance=" + contrastEnhance);
        writer.WriteLine("ssao=" + ssao);
        writer.WriteLine("globalFog=" + globalFog);
        writer.WriteLine("fullscreen=" + fullscreen);
        writer.WriteLine("other=" + other);
        writer.WriteLine("shadowsToggled=" + shadowsToggled);

        // Audio settings
        writer.WriteLine("[Audio Settings]");
        writer.WriteLine("soundEffectVolume=" + soundEffectVolume);
        writer.WriteLine("musicVolume=" + musicVolume);
        writer.WriteLine("ambientVolume=" + ambientVolume);

        writer.WriteLine("[Gameplay Settings]");
        writer.WriteLine("SelectedCustomLanguage=" + SelectedCustomLanguage);
        // es, en and de are written as their codes. Any other value, including custom, is written
        // as the enum member name custom.
        switch (language) { 
            case LanguagesSupported.es: 
                writer.WriteLine("language=es"); 
                break; 
            case LanguagesSupported.en: 
                writer.WriteLine("language=en"); 
                break; 
            case LanguagesSupported.de: 
                writer.WriteLine("language=de"); 
                break; 
            default: 
                writer.WriteLine("language=" + LanguagesSupported.custom.ToString()); 
                break; 
        }
        writer.WriteLine("disableTutorial=" + disableTutorial);
        writer.WriteLine("instantShow=" + instantShow);
        writer.WriteLine("cameraFollowsEnemy=" + cameraFollowsEnemy);
        writer.WriteLine("mousePans=" + mousePans);
        writer.WriteLine("showDamageNumbers=" + showDamageNumbers);
        // A zero value is replaced on save. For example, combatSpeed 0 is written as combatSpeed=1
        // and playerMessageSpeed 0 as playerMessageSpeed=5, while nonzero values such as 1.5 are
        // written unchanged.
        writer.WriteLine("combatSpeed=" + (combatSpeed == 0 ? 1f : combatSpeed));
        writer.WriteLine("playerMessageSpeed=" + (playerMessageSpeed == 0 ? 5 : playerMessageSpeed));
        // The file key is MexicoCampaignAvailable while the field is isYucatanUnlocked. The key
        // text is what appears in the file.
        writer.WriteLine("MexicoCampaignAvailable=" + isYucatanUnlocked);
        

        // Difficulty settings
        writer.WriteLine("[Difficulty Settings]");
        writer.WriteLine("preset=" + selectedDifficultyPreset);
        writer.WriteLine("worldResources=" + worldResources);
        writer.WriteLine("followerDamage=" + followerDamage);
        writer.WriteLine("enemyDamage=" + enemyDamage);
        writer.WriteLine("enemyCritChance=" + enemycritChance);
        writer.WriteLine("enemyIntelligence=" + enemyIntelligence);
        writer.WriteLine("injuryProbability=" + injuryProbability);
        writer.WriteLine("suddenDeath=" + suddenDeath);

        // Flush pushes the buffered lines to disk, and Close then releases the file handle.
        writer.Flush();
        writer.Close();

        Debug.Log("SaveINIConfigFile.Saved " + saveDirectoryPath + fileName);
    }

    public void InitScript()
    {
    }

    /// <summary>
    /// Updates the difficulty preset string to reflect the selected item from the combobox
    /// </summary>
    public void UpdateDifficultyPresetString()
    {
        // Reads the entry at selectedDifficultyIndex, which must be within the range of
        // comboBoxListDifficulty.
        selectedDifficultyPreset = comboBoxListDifficulty[selectedDifficultyIndex].text;
    }
}
