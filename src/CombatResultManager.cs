/*
 * Decides post-battle injuries and deaths for the player's followers, then shows the evaluation
 * screen. CalculateResults resets the flawless-victory flag, sends control to DetermineInjuries or
 * DetermineRetreatInjuries, and then calls DisplayResultGUI. Both injury paths read the parallel
 * follower and combat-character lists on the SceneTransitionManager object and pick one of three
 * CombatInjuryInfo tables from the difficulty option. They roll injury, death and severity against
 * percentages and write the outcome onto the Follower or into deadFollowers. The flawlessVictory
 * field is shared state that the injury methods clear and WasFlawlessVictory reads back.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatResultManager : MonoBehaviour {

    //Static reference to the CombatResultManager
    private static CombatResultManager instance;

    /// <summary>
    /// The prefab for the combat evaluation screen
    /// </summary>
    public GameObject evaluationGUI;

    //A private boolean stating if the player won without any casualties or injured
    private bool flawlessVictory;

    //injury levels for the character that incapped in combat. Differing levels have different probabilities at differing
    //incapped rounds.
    public CombatInjuryInfo[] injuryLevelsEasiest;
    /// <summary>
    /// Each table is indexed by the clamped incapacitated rounds minus one, so each needs at least
    /// eight entries: DetermineInjuries uses rows 0–7 and the retreat path rows 3–7.
    /// </summary>
    public CombatInjuryInfo[] injuryLevelsMiddle;
    public CombatInjuryInfo[] injuryLevelsHardest;

    /// <summary>
    /// Gets the CombatResultManager.
    /// </summary>
    /// <value>The CombatResultManager.</value>
    public static CombatResultManager Instance
    {
        get
        {
            // The result is cached after the first lookup, and a CombatManagerMulti object takes
            // precedence over CombatManager; one of the two must exist in the scene at first
            // access for GetComponent to have an object to run on.
            if (instance == null)
            {
                if (GameObject.Find("CombatManagerMulti") != null)
                {
                    instance = GameObject.Find("CombatManagerMulti").GetComponent<CombatResultManager>();
                }


                else
                {
                    instance = GameObject.Find("CombatManager").GetComponent<CombatResultManager>();
                }

            }

            return instance;
        }

    }

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// Determines the resulting injuries of the battle and displays an Evaluation GUI at the end showing the results.
    /// </summary>
    public void CalculateResults(bool wasRetreat)
    {

        // When no SceneTransitionManager object exists, nothing is computed or shown, and
        // flawlessVictory keeps its previous value.
        if(GameObject.Find("SceneTransitionManager") != null)
        {
            // Starts true; DetermineInjuries clears it for any incapacitated follower, and
            // DetermineRetreatInjuries clears it unconditionally.
            flawlessVictory = true;

            Debug.Log("Calculate run at " + Time.time + " and it was " + flawlessVictory);
            if (wasRetreat)
            {
                DetermineRetreatInjuries();
            }

            else
            {
                DetermineInjuries();
            }
            // Runs after the injury step, so flawlessVictory and the followers' injury fields
            // already hold this battle's outcome when the prefab is created.
            DisplayResultGUI();

        }
    }

    /// <summary>
    /// Instantiates the CombatEvaluation GUI prefab onto the screen.
    /// </summary>
    public void DisplayResultGUI()
    {
        

        //Play Sounds specific to if the player won or lost.
        if(CombatManager.Instance.PlayerWon)
        {
            // A GameObject tagged HUD must exist; the victory or defeat clip plays only when it
            // carries an AudioSource.
            if (GameObject.FindGameObjectWithTag("HUD").audio != null)
            {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonBattleVictory);
            }
        }

        else
        {
            if (GameObject.FindGameObjectWithTag("HUD").audio != null)
            {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonBattleDefeat);
            }
           
        }

        // The local variable shadows the field of the same name, so "this." is needed to
        // instantiate the prefab field.
        GameObject evaluationGUI = (GameObject)Instantiate(this.evaluationGUI);
    }

    /// <summary>
    /// Determines the injuries for followers who incapped during combat. The scene that just transitioned from
    /// the combat scene applies stat changes and injuries. Runs the OBUG algorithm on the incapacitated followers.
    /// </summary>
    public void DetermineInjuries()
    {
        
        GameObject sceneTransitionManager = GameObject.Find("SceneTransitionManager");

        //Only make injuries if the second scene is loaded back this
        if (sceneTransitionManager != null && Application.loadedLevelName != "BattleC0FortalezaOzama")
        {

            // followerchars and combatchars are used as parallel lists, with index i of each
            // describing the same unit, so combatchars must be at least as long as followers.
            SceneTransitionManager str = sceneTransitionManager.GetComponent<SceneTransitionManager>();
            List<Follower> followers = str.followerchars;
            List<soStrategyCharacter> combatchars = str.combatchars;

            CombatInjuryInfo[] injury;
        
            
            // An injuryProbability of 0 selects the easiest table, 1 the middle one, and any other
            // value the hardest.
            if (OptionsMenu.Instance.injuryProbability == 1)
            {
                injury = injuryLevelsMiddle;

            }

            else if (OptionsMenu.Instance.injuryProbability == 0)
            {
                injury = injuryLevelsEasiest;

            }

            else
            {
                injury = injuryLevelsHardest;
            }

            // These extra rounds are added to every incapacitated follower, which pushes them
            // toward later table rows.
            int certainDeath = 0;


            // Applies only when the player won an escape battle while an enemy still lives; the
            // break stops at the first living enemy, so one bonus is rolled and shared by all
            // followers.
            if (CombatManager.Instance.victoryCondition == VictoryCondition.PlayerEscape && CombatManager.Instance.PlayerWon)
            {
                foreach (soStrategyCharacter currChar in CombatManager.Instance.enemyunits)
                {
                    if (currChar.isAlive())
                    {
                        // Integer Random.Range excludes its upper bound, so this yields 2, 3 or 4.
                        certainDeath = Random.Range(2, 5); //2, 3, or 4 injuries
                        break;
                    }
                }
            }






            //Run the OBUG algorithm
            for (int i = 0; i < followers.Count; i++)
            {
                soStrategyCharacter incappedCharacter = combatchars[i];

                // Followers who were never incapacitated are skipped and keep their current injury
                // state and equipment.
                if (incappedCharacter.WasIncapInCombat)
                {
                    flawlessVictory = false;


                    // Example: 3 rounds plus a bonus of 4 gives 7, so index 6; 0 rounds with no
                    // bonus clamps up to 1, so index 0; 10 rounds clamps down to 8, so index 7.
                    int injuryRounds = incappedCharacter.IncappedRounds + (certainDeath);
                    injuryRounds = Mathf.Clamp(injuryRounds, 1, 8);
                    int index = injuryRounds - 1;

                    // injuryRisk is a percentage tested against a 0–100 roll; a failed roll leaves
                    // the follower untouched.
                    if (Random.Range(0f, 100f) < injury[index].injuryRisk)
                    {
                        // Death is rolled only after the injury roll succeeds and only with sudden
                        // death on, so injuryRisk 50 and death 20 give a 10 percent death chance
                        // overall. A dead follower gets no injury level, only equipment loss and
                        // an entry in deadFollowers.
                        if (OptionsMenu.Instance.suddenDeath && Random.Range(0f, 100f) < injury[index].death)
                        {
                            incappedCharacter.LoseRandomEquipment();
                            sceneTransitionManager.GetComponent<SceneTransitionManager>().deadFollowers.Add(followers[i]);

                        }

                        else
                        {
                            // The four chances become cumulative thresholds, and everything above
                            // their sum is level 5. Example: 40, 30, 20 and 5 give thresholds 40,
                            // 70, 90 and 95, so a roll of 82 is level 3 and a roll of 97 is level
                            // 5.
                            float probLevel1 = injury[index].level1;
                            float probLevel2 = probLevel1 + injury[index].level2;
                            float probLevel3 = probLevel2 + injury[index].level3;
                            float probLevel4 = probLevel3 + injury[index].level4;

                            float rand = Random.Range(0f, 100f);

                            if (rand < probLevel1)
                            {
                                followers[i].injuryLevel = 1;
                            }

                            else if (rand < probLevel2)
                            {
                                followers[i].injuryLevel = 2;
                            }

                            else if (rand < probLevel3)
                            {
                                followers[i].injuryLevel = 3;
                            }

                            else if (rand < probLevel4)
                            {
                                followers[i].injuryLevel = 4;
                            }

                            else
                            {
                                followers[i].injuryLevel = 5;
                            }

                            // The type depends on how the character was incapacitated, not on the
                            // rolled level.
                            followers[i].injuryType = GetInjuryType(incappedCharacter);



                            Debug.LogWarning(incappedCharacter.characterName + " was incapped by " + incappedCharacter.LastIncapPhase + " and weapons " + incappedCharacter.LastIncapMeleeWeapon.name + " and " +
                                incappedCharacter.LastIncapRangedWeapon.name + ". Ranged mode is " + incappedCharacter.LastIncapInRangedMode + " got injury " + followers[i].injuryType);

                            incappedCharacter.LoseRandomEquipment();

                        }
                    }

                    
                }

            }
        }
        //Refer to another table
        else if (sceneTransitionManager != null && Application.loadedLevelName == "BattleC0FortalezaOzama")
        {
            // This scene applies no injuries; it visits the followers in random order and only
            // clears flawlessVictory if one was incapacitated.
            SceneTransitionManager str = sceneTransitionManager.GetComponent<SceneTransitionManager>();
            List<Follower> followers = str.followerchars;
            List<soStrategyCharacter> combatchars = str.combatchars;

            List<int> indices = new List<int>();

            for (int i = 0; i < followers.Count; i++)
            {
                indices.Add(i);
            }

            while (indices.Count > 0)
            {
                // Drawing a random remaining position and removing it yields each index exactly
                // once, in random order.
                int randomIndex = Random.Range(0, indices.Count);
                int followerIndex = indices[randomIndex];


                soStrategyCharacter incappedCharacter = combatchars[followerIndex];

                if (incappedCharacter.WasIncapInCombat)
                {
                    flawlessVictory = false;
                }
                indices.RemoveAt(randomIndex);
            }


        }

        
    }



    /// <summary>
    /// On a retreat the result is never flawless, at most four units roll for injury, and dead
    /// characters are chosen before living ones.
    /// </summary>
    public void DetermineRetreatInjuries()
    {
        flawlessVictory = false;
        GameObject sceneTransitionManager = GameObject.Find("SceneTransitionManager");

        //Only make injuries if the second scene is loaded back this
        if (sceneTransitionManager != null && Application.loadedLevelName != "BattleC0FortalezaOzama")
        {
             SceneTransitionManager str = sceneTransitionManager.GetComponent<SceneTransitionManager>();
             List<Follower> followers = str.followerchars;
             List<soStrategyCharacter> combatchars = str.combatchars;





             // Followers are split by whether their combat character is still alive, and
             // CombatFollowerPairing keeps each Follower with its character.
             List<CombatFollowerPairing> aliveList = new List<CombatFollowerPairing>();
             List<CombatFollowerPairing> deadList = new List<CombatFollowerPairing>();
             List<int> indices = new List<int>();



             for (int i = 0; i < followers.Count; i++)
             {
                 indices.Add(i);
             }

             while (indices.Count > 0)
             {
                 // Removing the drawn index at once visits every follower exactly once, so the
                 // order inside the dead and alive groups is shuffled.
                 int randomIndex = Random.Range(0, indices.Count);
                 int followerIndex = indices[randomIndex];
                 indices.RemoveAt(randomIndex);


                 Debug.Log("Adding " + combatchars[followerIndex].characterName);


                 if (combatchars[followerIndex].isAlive())
                 {
                     aliveList.Add(new CombatFollowerPairing(followers[followerIndex], combatchars[followerIndex]));
                 }

                 else
                 {
                     deadList.Add(new CombatFollowerPairing(followers[followerIndex], combatchars[followerIndex]));
                 }

             }


             // Dead units come first and living ones after, so the four injury slots below go to
             // the dead before any survivor.
             List<CombatFollowerPairing> combinedArmy = new List<CombatFollowerPairing>();

             foreach (CombatFollowerPairing currPair in deadList)
             {
                 combinedArmy.Add(currPair);
             }

             foreach (CombatFollowerPairing currPair in aliveList)
             {
                 combinedArmy.Add(currPair);
             }

             Debug.Log("Count " + combinedArmy.Count);


             CombatInjuryInfo[] injury;


             if (OptionsMenu.Instance.injuryProbability == 1)
             {
                 injury = injuryLevelsMiddle;

             }

             else if (OptionsMenu.Instance.injuryProbability == 0)
             {
                 injury = injuryLevelsEasiest;

             }

             else
             {
                 injury = injuryLevelsHardest;
             }


             // Only the first four entries are rolled. Example: with three dead and five alive,
             // all three dead and one random survivor roll; with fewer than four units, every unit
             // rolls.
             for (int i = 0; i < 4 && i < combinedArmy.Count; i++)
             {

                 CombatFollowerPairing currPair = combinedArmy[i];

                 int injuryRounds = currPair.soChar.IncappedRounds;
                 // Clamping to 4–8 means a unit with 0 incapacitated rounds still uses row index
                 // 3, so retreat injuries never use the three lightest rows.
                 injuryRounds = Mathf.Clamp(injuryRounds, 4, 8);
                 int index = injuryRounds - 1;

                 

                 // Uses the same order as DetermineInjuries: the injury roll first, then death
                 // only under sudden death.
                 if (Random.Range(0f, 100f) < injury[index].injuryRisk)
                 {
                     if (OptionsMenu.Instance.suddenDeath && Random.Range(0f, 100f) < injury[index].death)
                     {
                         currPair.soChar.LoseRandomEquipment();
                         sceneTransitionManager.GetComponent<SceneTransitionManager>().deadFollowers.Add(currPair.follower);

                     }

                     else
                     {

                         // These are the same cumulative thresholds as in DetermineInjuries, with
                         // the remainder giving level 5.
                         float probLevel1 = injury[index].level1;
                         float probLevel2 = probLevel1 + injury[index].level2;
                         float probLevel3 = probLevel2 + injury[index].level3;
                         float probLevel4 = probLevel3 + injury[index].level4;

                         float rand = Random.Range(0f, 100f);

                         if (rand < probLevel1)
                         {
                             currPair.follower.injuryLevel = 1;
                         }

                         else if (rand < probLevel2)
                         {
                             currPair.follower.injuryLevel = 2;
                         }

                         else if (rand < probLevel3)
                         {
                             currPair.follower.injuryLevel = 3;
                         }

                         else if (rand < probLevel4)
                         {
                             currPair.follower.injuryLevel = 4;
                         }

                         else
                         {
                             currPair.follower.injuryLevel = 5;
                         }


                         //Follower is injured by weapon that incapped them in combat (if applicable)
                         if (currPair.soChar.WasIncapInCombat)
                         {
                             // Only characters that were incapacitated have a last phase and
                             // weapon for GetInjuryType to map.
                             currPair.follower.injuryType = GetInjuryType(currPair.soChar);
                         }

                         //Otherwise a random injury type is chosen
                         else
                         {
                             // Random.Range(0, 3) yields 0, 1 or 2, an even three-way choice among
                             // the types below.
                             int injuryType = Random.Range(0, 3);

                             if (injuryType == 0)
                             {
                                 currPair.follower.injuryType = "Bone fracture";

                             }

                             else if (injuryType == 1)
                             {
                                 currPair.follower.injuryType = "Lacerations";

                             }

                             else
                             {
                                 currPair.follower.injuryType = "Ballistic Trauma";
                             }
                         }

                         currPair.soChar.LoseRandomEquipment();

                     }
                 }
             }

        }

    }

    /// <summary>
    /// Reports the flag from the latest CalculateResults run; before any run, the bool default is
    /// false.
    /// </summary>
    public bool WasFlawlessVictory()
    {
        return flawlessVictory;
    }


    /// <summary>
    /// Maps the last incapacitating phase name to an injury name using exact, case-sensitive
    /// comparisons. Acrobatic Strike counts as ranged in ranged mode and as melee otherwise. Melee
    /// phases give Bone Fracture with a Maquahuitl and Lacerations with any other weapon, and an
    /// unmatched phase also gives Lacerations.
    /// </summary>
    private string GetInjuryType(soStrategyCharacter incappedCharacter)
    {

        //Determine injury type by what killed the character. If a certain phase can be inflicted by multiple weapons,
        //use the main weapon.
        if (incappedCharacter.LastIncapPhase == "Rebuke")
        {
            return "Bone Fracture";
        }

        else if (incappedCharacter.LastIncapPhase == "Spike Trap")
        {
            return "Bone Fracture";
        }

        else if (incappedCharacter.LastIncapPhase == "Poison Update")
        {
            return "Poisoned";
        }

        else if (incappedCharacter.LastIncapPhase == "Cannon Blast")
        {
            return "Ballistic Trauma";
        }

        else if (incappedCharacter.LastIncapPhase == "Ranged Attack" || incappedCharacter.LastIncapPhase == "Hailstorm" ||
            incappedCharacter.LastIncapPhase == "Quick Shot" || incappedCharacter.LastIncapPhase == "Aimed Shot" || incappedCharacter.LastIncapPhase == "Throwing Knife"
            || (incappedCharacter.LastIncapPhase == "Acrobatic Strike" && incappedCharacter.LastIncapInRangedMode))
        {
            return "Ballistic Trauma";
        }

        else if (incappedCharacter.LastIncapPhase == "Poison Sting")
        {
            return "Poisoned";
        }

        else if (incappedCharacter.LastIncapPhase == "Burning Update" || incappedCharacter.LastIncapPhase == "Lantern")
        {
            return "Burned";
        }


        else if (incappedCharacter.LastIncapPhase == "Melee Attack" || incappedCharacter.LastIncapPhase == "Stun" ||
            incappedCharacter.LastIncapPhase == "Charge" || incappedCharacter.LastIncapPhase == "Swipe" || (incappedCharacter.LastIncapPhase == "Acrobatic Strike" && !incappedCharacter.LastIncapInRangedMode)
            || incappedCharacter.LastIncapPhase == "Deft Strike")
        {
            // Reads the melee weapon recorded at incapacitation, so LastIncapMeleeWeapon must be
            // set for these phases.
            if (incappedCharacter.LastIncapMeleeWeapon.type == WeaponType.Maquahuitl)
            {
                return "Bone Fracture";
            }

            return "Lacerations";
        }




        return "Lacerations";
    }


    /// <summary>
    /// Uses a fixed table by round bands (up to 3, 6, 9, 12, then above) and does not read the
    /// CombatInjuryInfo tables. Example: 5 rounds with a roll of 75 is past 70 but under 90 in the
    /// 4–6 band, giving level 3. Negative input falls in the first band.
    /// </summary>
    public int GetInjuryLevelFromRounds(int incappedRounds)
    {
        float randomRoll = Random.Range(0f, 100f);

        // Up to 3 rounds: 60, 30 and 10 percent for levels 1 to 3.
        if (incappedRounds <= 3)
        {
            if (randomRoll < 60f)
            {
                return 1;
            }

            else if (randomRoll < 90f)
            {
                return 2;
            }

            else
            {
                return 3;
            }
        }

        else if (incappedRounds <= 6)
        {
            // 4–6 rounds: 20, 50, 20 and 10 percent for levels 1 to 4.
            if (randomRoll < 20f)
            {
                return 1;
            }

            else if (randomRoll < 70f)
            {
                return 2;
            }

            else if (randomRoll < 90f)
            {
                return 3;
            }

            else
            {
                return 4;
            }
        }

        else if (incappedRounds <= 9)
        {
            // 7–9 rounds: 10, 20, 40, 20 and 10 percent for levels 1 to 5.
            if (randomRoll < 10f)
            {
                return 1;
            }

            else if (randomRoll < 30f)
            {
                return 2;
            }

            else if (randomRoll < 70f)
            {
                return 3;
            }

            else if (randomRoll < 90f)
            {
                return 4;
            }

            else
            {
                return 5;
            }
        }

        else if (incappedRounds <= 12)
        {
            // 10–12 rounds: level 1 cannot occur; 10, 20, 50 and 20 percent for levels 2 to 5.
            if (randomRoll < 10f)
            {
                return 2;
            }

            else if (randomRoll < 30f)
            {
                return 3;
            }

            else if (randomRoll < 80f)
            {
                return 4;
            }

            else
            {
                return 5;
            }
        }

        else
        {
            // Over 12 rounds: 10, 30 and 60 percent for levels 3 to 5.
            if (randomRoll < 10f)
            {
                return 3;
            }

            else if (randomRoll < 40f)
            {
                return 4;
            }

            else
            {
                return 5;
            }
        }
    }




    /// <summary>
    /// Keeps a Follower and its combat character together so the retreat shuffle cannot separate
    /// them.
    /// </summary>
    private class CombatFollowerPairing
     {
         public Follower follower;
         public soStrategyCharacter soChar;

         public CombatFollowerPairing(Follower follower, soStrategyCharacter soChar)
         {
             this.follower = follower;
             this.soChar = soChar;
         }
     }
}
