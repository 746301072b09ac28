/*
 * Keeps the menu's difficulty settings in two linked forms: a multiplier or count used by the
 * game, and a slider index with the SV suffix. Loading from a save snaps each incoming multiplier
 * to one of a few fixed steps, sets the matching index, then writes the config file. Resetting to
 * defaults goes the other way, copying a preset's indexes from difficultyPresets and rebuilding
 * the multipliers from them. CheckIfDifficultyCustom compares the indexes with the four named
 * presets to decide whether the current mix is custom and, if so, which menu label it is filed
 * under. The index-to-value tables in the load and reset methods mirror each other and must change
 * together.
 */
using UnityEngine;

public partial class OptionsMenu : DialogGUI
{
    /// <summary>
    /// Restores the menu state from values stored in a save: selection, custom flag and label are
    /// taken as given, while the numeric settings are snapped to the nearest step the sliders can
    /// show and their slider indexes are set to match.
    /// </summary>
    public void LoadDifficultyValuesFromSaveNLoad(int selectedDifficultyIndex, string customMinimumPreset, 
        string selectedDifficultyPreset, bool isCustom, float worldResources, float followerDamage, 
        float enemyDamage, int enemycritChance, int enemyIntelligence, int injuryProbability, bool suddenDeath)
    {
        // Runs before any assignment below, so for any field both touch, the value from the save
        // is the one left.
        LoadingINIConfigFile();

        this.selectedDifficultyIndex = selectedDifficultyIndex;
        // The saved preset name is kept as passed in.
        this.selectedDifficultyPreset = selectedDifficultyPreset;
        // Starts the previous selection equal to the restored one, so the two agree right after a
        // load.
        this.prevSelectedDifficulty = this.selectedDifficultyIndex;

        this.isCustom = isCustom;
        this.customMinimumPreset = customMinimumPreset;
    
        this.worldResources = worldResources;
        // Snaps to three steps by threshold, with slider index 0 for the largest value. For
        // example, 0.9 is above 0.8 but not above 1.1, giving index 1 and exactly 1; 0.8 itself is
        // not above 0.8 and becomes index 2 and 0.75.
        if (this.worldResources > 1.1f)
        { 
            this.worldResourcesSV = 0;
            this.worldResources = 1.5f; 
        }
        else if (this.worldResources > 0.8f)
        {
            this.worldResourcesSV = 1;
            this.worldResources = 1f;
        }
        else
        { 
            this.worldResourcesSV = 2;
            this.worldResources = 0.75f; 
        }

        this.followerDamage = followerDamage;
        // Same scheme with steps 1.2, 1 and 0.8 and a lower threshold of 0.9: 1.05 gives index 1
        // and 1, while 0.9 falls to index 2 and 0.8.
        if (this.followerDamage > 1.1f)
        {
            this.followerDamageSV = 0;
            this.followerDamage = 1.2f;
        }
        else if (this.followerDamage > 0.9f)
        {
            this.followerDamageSV = 1;
            this.followerDamage = 1f;
        }
        else
        {
            this.followerDamageSV = 2;
            this.followerDamage = 0.8f;
        }

        this.enemyDamage = enemyDamage;
        // Same thresholds as follower damage, but the index order is reversed: here the largest
        // multiplier, 1.2, is index 2 and the smallest, 0.8, is index 0. SetDefaultDifficulty
        // relies on this same order.
        if (this.enemyDamage > 1.1f)
        {
            this.enemyDamageSV = 2;
            this.enemyDamage = 1.2f;
        }
        else if (this.enemyDamage > 0.9f)
        {
            this.enemyDamageSV = 1;
            this.enemyDamage = 1f;
        }            
        else
        {
            this.enemyDamageSV = 0;
            this.enemyDamage = 0.8f;
        }

        this.enemycritChance = enemycritChance;
        // Only 0, 2, 4 and 6 are mapped, to indexes 0 to 3. Any other value is kept as the chance
        // but leaves enemycritChanceSV at whatever it held before.
        switch (this.enemycritChance)
        {
            case 0:
                enemycritChanceSV = 0;
                break;
            case 2:
                enemycritChanceSV = 1;
                break;
            case 4:
                enemycritChanceSV = 2;
                break;
            case 6:
                enemycritChanceSV = 3;
                break;                
        }

        this.enemyIntelligence = enemyIntelligence;
        // Intelligence and injury probability need no table: the stored value is used directly as
        // the slider index.
        enemyIntelligenceSV = enemyIntelligence;

        this.injuryProbability = injuryProbability;
        injuryProbabilitySV = injuryProbability;

        this.suddenDeath = suddenDeath;

        // Runs only after every field above is set, so the file gets the snapped values rather
        // than the raw ones passed in.
        SaveINIConfigFile(); // save just in case we add new options
    }
    
    /// <summary>
    /// Keeps isCustom and the preset label consistent with the current slider indexes. If the
    /// settings are marked custom, it looks for a preset they now match exactly and switches to it.
    /// If they are not marked custom, it checks them against the preset named in the selected menu
    /// entry and marks them custom on any difference. Custom settings are then given a label by
    /// comparing them with the presets.
    /// </summary>
    private void CheckIfDifficultyCustom()
    {        
        // Already custom: try each preset in a fixed order, and the first one matching on all
        // seven settings becomes the selection and clears the custom flag.
        if (isCustom)
        {      
            // A full match with Colombo selects menu index 0.
            if (worldResourcesSV == difficultyPresets["Colombo"].worldResourcesSV)
            {
                if (followerDamageSV == difficultyPresets["Colombo"].followerDamageSV)
                {
                    if (enemyDamageSV == difficultyPresets["Colombo"].enemyDamageSV)
                    {
                        if (enemycritChanceSV == difficultyPresets["Colombo"].enemycritChanceSV)
                        {
                            if (enemyIntelligenceSV == difficultyPresets["Colombo"].enemyIntelligenceSV)
                            {
                                if (injuryProbabilitySV == difficultyPresets["Colombo"].injuryProbabilitySV)
                                {
                                    if (suddenDeath == difficultyPresets["Colombo"].suddenDeath)
                                    {
                                        selectedDifficultyIndex = 0;
                                        UpdateDifficultyPresetString();
                                        isCustom = false;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // A full match with Pizarro selects index 2.
            if (worldResourcesSV == difficultyPresets["Pizarro"].worldResourcesSV)
            {
                if (followerDamageSV == difficultyPresets["Pizarro"].followerDamageSV)
                {
                    if (enemyDamageSV == difficultyPresets["Pizarro"].enemyDamageSV)
                    {
                        if (enemycritChanceSV == difficultyPresets["Pizarro"].enemycritChanceSV)
                        {
                            if (enemyIntelligenceSV == difficultyPresets["Pizarro"].enemyIntelligenceSV)
                            {
                                if (injuryProbabilitySV == difficultyPresets["Pizarro"].injuryProbabilitySV)
                                {
                                    if (suddenDeath == difficultyPresets["Pizarro"].suddenDeath)
                                    {
                                        selectedDifficultyIndex = 2;
                                        UpdateDifficultyPresetString();
                                        isCustom = false;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // A full match with Aguirre selects index 3.
            if (worldResourcesSV == difficultyPresets["Aguirre"].worldResourcesSV)
            {
                if (followerDamageSV == difficultyPresets["Aguirre"].followerDamageSV)
                {
                    if (enemyDamageSV == difficultyPresets["Aguirre"].enemyDamageSV)
                    {
                        if (enemycritChanceSV == difficultyPresets["Aguirre"].enemycritChanceSV)
                        {
                            if (enemyIntelligenceSV == difficultyPresets["Aguirre"].enemyIntelligenceSV)
                            {
                                if (injuryProbabilitySV == difficultyPresets["Aguirre"].injuryProbabilitySV)
                                {
                                    if (suddenDeath == difficultyPresets["Aguirre"].suddenDeath)
                                    {
                                        selectedDifficultyIndex = 3;
                                        UpdateDifficultyPresetString();
                                        isCustom = false;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            // A full match with Cortes selects index 1. There is no return here, but isCustom is
            // now false, so the labelling block at the end is skipped.
            if (worldResourcesSV == difficultyPresets["Cortes"].worldResourcesSV)
            {
                if (followerDamageSV == difficultyPresets["Cortes"].followerDamageSV)
                {
                    if (enemyDamageSV == difficultyPresets["Cortes"].enemyDamageSV)
                    {
                        if (enemycritChanceSV == difficultyPresets["Cortes"].enemycritChanceSV)
                        {
                            if (enemyIntelligenceSV == difficultyPresets["Cortes"].enemyIntelligenceSV)
                            {
                                if (injuryProbabilitySV == difficultyPresets["Cortes"].injuryProbabilitySV)
                                {
                                    if (suddenDeath == difficultyPresets["Cortes"].suddenDeath)
                                    {
                                        selectedDifficultyIndex = 1;
                                        UpdateDifficultyPresetString();
                                        isCustom = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (comboBoxListDifficulty[selectedDifficultyIndex].text.Contains("Colombo") || comboBoxListDifficulty[selectedDifficultyIndex].text.Contains("Colón"))
        {
            // The selected entry is found by its text, and either spelling counts as this preset.
            // A single differing setting, sudden death included, turns the settings custom.
            if (worldResourcesSV != difficultyPresets["Colombo"].worldResourcesSV ||
                followerDamageSV != difficultyPresets["Colombo"].followerDamageSV ||
                enemyDamageSV != difficultyPresets["Colombo"].enemyDamageSV ||
                enemycritChanceSV != difficultyPresets["Colombo"].enemycritChanceSV ||
                enemyIntelligenceSV != difficultyPresets["Colombo"].enemyIntelligenceSV ||
                injuryProbabilitySV != difficultyPresets["Colombo"].injuryProbabilitySV ||
                suddenDeath != difficultyPresets["Colombo"].suddenDeath)
            {
                isCustom = true;
            }
        }
        else if (comboBoxListDifficulty[selectedDifficultyIndex].text.Contains("Pizarro"))
        {
            // Same check against Pizarro when the selected entry's text names it.
            if (worldResourcesSV != difficultyPresets["Pizarro"].worldResourcesSV ||
                followerDamageSV != difficultyPresets["Pizarro"].followerDamageSV ||
                enemyDamageSV != difficultyPresets["Pizarro"].enemyDamageSV ||
                enemycritChanceSV != difficultyPresets["Pizarro"].enemycritChanceSV ||
                enemyIntelligenceSV != difficultyPresets["Pizarro"].enemyIntelligenceSV ||
                injuryProbabilitySV != difficultyPresets["Pizarro"].injuryProbabilitySV ||
                suddenDeath != difficultyPresets["Pizarro"].suddenDeath)
            {
                isCustom = true;
            }
        }
        else if (comboBoxListDifficulty[selectedDifficultyIndex].text.Contains("Aguirre"))
        {
            // Same check against Aguirre when the selected entry's text names it.
            if (worldResourcesSV != difficultyPresets["Aguirre"].worldResourcesSV ||
                followerDamageSV != difficultyPresets["Aguirre"].followerDamageSV ||
                enemyDamageSV != difficultyPresets["Aguirre"].enemyDamageSV ||
                enemycritChanceSV != difficultyPresets["Aguirre"].enemycritChanceSV ||
                enemyIntelligenceSV != difficultyPresets["Aguirre"].enemyIntelligenceSV ||
                injuryProbabilitySV != difficultyPresets["Aguirre"].injuryProbabilitySV ||
                suddenDeath != difficultyPresets["Aguirre"].suddenDeath)
            {
                isCustom = true;
            }
        }
        else if (worldResourcesSV != difficultyPresets["Cortes"].worldResourcesSV ||
                followerDamageSV != difficultyPresets["Cortes"].followerDamageSV ||
                enemyDamageSV != difficultyPresets["Cortes"].enemyDamageSV ||
                enemycritChanceSV != difficultyPresets["Cortes"].enemycritChanceSV ||
                enemyIntelligenceSV != difficultyPresets["Cortes"].enemyIntelligenceSV ||
                injuryProbabilitySV != difficultyPresets["Cortes"].injuryProbabilitySV ||
                suddenDeath != difficultyPresets["Cortes"].suddenDeath)
        {
            // Any entry whose text names none of the three presets above is compared with Cortes.
            isCustom = true;
        }

        // Reached when the settings were custom on entry and matched no preset, or have just
        // become custom. Sudden death plays no part in the label chosen below.
        if (isCustom)
        {            
            // Menu entry 3 is the label unless one of the checks below applies.
            customMinimumPreset = comboBoxListDifficulty[3].text;
            selectedDifficultyPreset = comboBoxListDifficulty[3].text;

            // check how close to preset custom is
            if (worldResourcesSV < difficultyPresets["Aguirre"].worldResourcesSV ||
                followerDamageSV < difficultyPresets["Aguirre"].followerDamageSV ||
                enemyDamageSV < difficultyPresets["Aguirre"].enemyDamageSV ||
                enemycritChanceSV < difficultyPresets["Aguirre"].enemycritChanceSV ||
                enemyIntelligenceSV < difficultyPresets["Aguirre"].enemyIntelligenceSV ||
                injuryProbabilitySV < difficultyPresets["Aguirre"].injuryProbabilitySV)
            {
                // Any single index lower than Aguirre's index for that setting moves the label to
                // entry 2.
                customMinimumPreset = comboBoxListDifficulty[2].text;
                selectedDifficultyPreset = comboBoxListDifficulty[2].text;
            }
            // These checks are not chained with else, so a later one that applies overwrites an
            // earlier one. For example, a setting below both Aguirre's and Pizarro's index ends on
            // entry 1.
            if (worldResourcesSV < difficultyPresets["Pizarro"].worldResourcesSV ||
                followerDamageSV < difficultyPresets["Pizarro"].followerDamageSV ||
                enemyDamageSV < difficultyPresets["Pizarro"].enemyDamageSV ||
                enemycritChanceSV < difficultyPresets["Pizarro"].enemycritChanceSV ||
                enemyIntelligenceSV < difficultyPresets["Pizarro"].enemyIntelligenceSV ||
                injuryProbabilitySV < difficultyPresets["Pizarro"].injuryProbabilitySV)
            {
                customMinimumPreset = comboBoxListDifficulty[1].text;
                selectedDifficultyPreset = comboBoxListDifficulty[1].text;
            }
            // Checked last, so an index below Cortes's index for that setting always ends on entry
            // 0, whatever the earlier checks chose.
            if (worldResourcesSV < difficultyPresets["Cortes"].worldResourcesSV ||
                followerDamageSV < difficultyPresets["Cortes"].followerDamageSV ||
                enemyDamageSV < difficultyPresets["Cortes"].enemyDamageSV ||
                enemycritChanceSV < difficultyPresets["Cortes"].enemycritChanceSV ||
                enemyIntelligenceSV < difficultyPresets["Cortes"].enemyIntelligenceSV ||
                injuryProbabilitySV < difficultyPresets["Cortes"].injuryProbabilitySV)
            {
                customMinimumPreset = comboBoxListDifficulty[0].text;
                selectedDifficultyPreset = comboBoxListDifficulty[0].text;
            }
        }
    }

    /// <summary>
    /// Set back the difficulty settings to preset without deleting anything in the ini file.
    /// </summary>
    public void SetDefaultDifficulty()
    {
        // Reloads the slider indexes of the preset named by the selected menu entry, then rebuilds
        // the game values from those indexes. The custom flag and preset label are not changed
        // here.
        Debug.LogWarning("SetDefaultDifficulty");

        // The preset is chosen by the entry's text, using the same rules as
        // CheckIfDifficultyCustom: either spelling for Colombo, then Pizarro, then Aguirre.
        if (comboBoxListDifficulty[selectedDifficultyIndex].text.Contains("Colombo") || comboBoxListDifficulty[selectedDifficultyIndex].text.Contains("Colón"))
        {

            worldResourcesSV = difficultyPresets["Colombo"].worldResourcesSV;
            followerDamageSV = difficultyPresets["Colombo"].followerDamageSV;
            enemyDamageSV = difficultyPresets["Colombo"].enemyDamageSV;
            enemycritChanceSV = difficultyPresets["Colombo"].enemycritChanceSV;
            enemyIntelligenceSV = difficultyPresets["Colombo"].enemyIntelligenceSV;
            injuryProbabilitySV = difficultyPresets["Colombo"].injuryProbabilitySV;
            suddenDeath = difficultyPresets["Colombo"].suddenDeath;
        }
        else if (comboBoxListDifficulty[selectedDifficultyIndex].text.Contains("Pizarro"))
        {

            worldResourcesSV = difficultyPresets["Pizarro"].worldResourcesSV;
            followerDamageSV = difficultyPresets["Pizarro"].followerDamageSV;
            enemyDamageSV = difficultyPresets["Pizarro"].enemyDamageSV;
            enemycritChanceSV = difficultyPresets["Pizarro"].enemycritChanceSV;
            enemyIntelligenceSV = difficultyPresets["Pizarro"].enemyIntelligenceSV;
            injuryProbabilitySV = difficultyPresets["Pizarro"].injuryProbabilitySV;
            suddenDeath = difficultyPresets["Pizarro"].suddenDeath;
        }
        else if (comboBoxListDifficulty[selectedDifficultyIndex].text.Contains("Aguirre"))
        {
            worldResourcesSV = difficultyPresets["Aguirre"].worldResourcesSV;
            followerDamageSV = difficultyPresets["Aguirre"].followerDamageSV;
            enemyDamageSV = difficultyPresets["Aguirre"].enemyDamageSV;
            enemycritChanceSV = difficultyPresets["Aguirre"].enemycritChanceSV;
            enemyIntelligenceSV = difficultyPresets["Aguirre"].enemyIntelligenceSV;
            injuryProbabilitySV = difficultyPresets["Aguirre"].injuryProbabilitySV;
            suddenDeath = difficultyPresets["Aguirre"].suddenDeath;
        }
        else
        {
            // Any entry naming none of the three presets above falls back to Cortes.
            worldResourcesSV = difficultyPresets["Cortes"].worldResourcesSV;
            followerDamageSV = difficultyPresets["Cortes"].followerDamageSV;
            enemyDamageSV = difficultyPresets["Cortes"].enemyDamageSV;
            enemycritChanceSV = difficultyPresets["Cortes"].enemycritChanceSV;
            enemyIntelligenceSV = difficultyPresets["Cortes"].enemyIntelligenceSV;
            injuryProbabilitySV = difficultyPresets["Cortes"].injuryProbabilitySV;
            suddenDeath = difficultyPresets["Cortes"].suddenDeath;
        }

        // The inverse of the thresholds in LoadDifficultyValuesFromSaveNLoad. For example, index 1
        // gives 1 and index 2 gives 0.75. An index outside 0 to 2 leaves the current multiplier
        // unchanged.
        switch ((int)worldResourcesSV)
        {
            case 0: { worldResources = 1.5f; break; }
            case 1: { worldResources = 1f; break; }
            case 2: { worldResources = 0.75f; break; }
        }

        // Index 0 is the largest multiplier, the same order used when loading follower damage.
        switch ((int)followerDamageSV)
        {
            case 0: { followerDamage = 1.2f; break; }
            case 1: { followerDamage = 1f; break; }
            case 2: { followerDamage = 0.8f; break; }
        }

        // Reversed order: index 0 is the smallest enemy multiplier, 0.8, matching the load code.
        switch ((int)enemyDamageSV)
        {
            case 0: { enemyDamage = 0.8f; break; }
            case 1: { enemyDamage = 1f; break; }
            case 2: { enemyDamage = 1.2f; break; }
        }

        // Four steps of 2: index 3 gives a chance of 6. Indexes outside 0 to 3 leave the chance
        // unchanged.
        switch ((int)enemycritChanceSV)
        {
            case 0: { enemycritChance = 0; break; }
            case 1: { enemycritChance = 2; break; }
            case 2: { enemycritChance = 4; break; }
            case 3: { enemycritChance = 6; break; }
        }

        // The cast drops any fraction, so an index of 2.7 would give 2. On load these two values
        // are copied straight into the indexes, so this makes the round trip exact for whole
        // numbers.
        enemyIntelligence = (int)enemyIntelligenceSV;

        injuryProbability = (int)injuryProbabilitySV;
    }
}
