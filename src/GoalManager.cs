/*
 * Keeps the player's goal list and announces every change to it on screen and with a sound. Each
 * UpdateGoal overload looks up a goal by its English title, replaces an open match with a fresh
 * Goal appended to the list, or adds a new Goal when nothing matches. Every change then goes
 * through SortGoals, so closed goals come first and open ones after. UpdateDeadlines counts
 * deadlines down by one for each call and reports what is left. Start must run before any of these
 * methods, because it fills in the message, sound and language references they use.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity component holding the goal list; its fields stay null until Start has run.
/// </summary>
public class GoalManager : MonoBehaviour {
	//Our various components
	private PlayerMessage playerMessage;
	private GameObject camera;
	/// <summary>
	/// Copied from the GUIStyleLibrary singleton in Start; each is a one-shot clip played on the
	/// HUD object's AudioSource.
	/// </summary>
	private AudioClip soundGoalStarted, soundGoalUpdated, soundGoalCompleted;
	
	//The list of goals for our player
	public List<Goal> listGoals = new List<Goal>();
	
	/// <summary>
	/// Used only to translate the fixed labels around a goal title ("Goal ", the status name, "
	/// days remaining", " has expired"), never the titles themselves.
	/// </summary>
	private LanguageHandler _languageHandler;
	
	// Use this for initialization
	void Start () 	{
		//Obtain our PlayerMessage script so that we can show our messages
		playerMessage = GameObject.Find("PlayerMessage").GetComponent<PlayerMessage>();
		
		//Check if we're using a MainCamera tag
		if (GameObject.FindGameObjectWithTag("MainCamera") != null) {
			// The MainCamera tag is preferred; if it is missing the object named "Camera" is used,
			// and the field stays null when neither exists.
			camera = GameObject.FindGameObjectWithTag("MainCamera");	//Our main camera
		} else {
			camera = GameObject.Find("Camera");	//We've not set our main camera tag, so just use default Camera
		}
		
		//We set our sounds
		soundGoalStarted = GUIStyleLibrary.Instance.soundGoalStarted;
		// These clips are read once here, so a later change in GUIStyleLibrary does not reach this
		// component.
		soundGoalUpdated = GUIStyleLibrary.Instance.soundGoalUpdated;
		soundGoalCompleted = GUIStyleLibrary.Instance.soundGoalCompleted;
		
		// The lookup runs only while the field is unset; it needs a GameObject named OptionsMenu
		// that carries a LanguageHandler, or the chained GetComponent call throws.
		if(_languageHandler==null)
		{
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}
	}
	
	// Update our goals without a deadline
	public void UpdateGoal(string newTitle, string newTitleEs, string newTitleDE, string newTitleCustom, string newText, string newTextEs, string newTextDE, string newTextCustom, GoalStatus newStatus)
	{
        // Both titles are logged on every call of this overload, before any lookup.
        Debug.Log("newTitleEs: " + newTitleEs);
        Debug.Log("newTitle: " + newTitle);
        // A goal is matched on its English title alone; the other titles, the text and the tag
        // play no part. Two goals with the same English title and different Spanish titles
        // therefore count as one goal.
        foreach (Goal goal in listGoals)
        {
            if (goal.GoalTitle == newTitle)
            {
                // A Completed or Failed goal is left as it is, with no message and no sound, but
                // sorting still runs and the method returns, so a closed title can neither be
                // reopened nor added a second time here.
                if (goal.GoalStatus != GoalStatus.Completed &&
                    goal.GoalStatus != GoalStatus.Failed)
                {
                    // The old entry is removed and a new Goal is appended with the old deadline
                    // and an empty tag. The return after this block stops the foreach from moving
                    // on over the changed list, which List<T> would reject with an
                    // InvalidOperationException.
                    listGoals.Remove(goal);
                    listGoals.Add(new Goal(newTitle, newTitleEs, newTitleDE, newTitleCustom, newText, newTextEs, newTextDE, newTextCustom, newStatus, goal.GoalDeadline, string.Empty));

                    // The title shown follows the current language, while every label translation
                    // is requested with LanguagesSupported.en. If the language is none of the four
                    // checked, no text appears, but the goal is still stored and the sound still
                    // plays.
                    if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
                    {
                        playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitle, 4);
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitle + "\"");
                    }
                    else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
                    {
                        playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleEs, 4);
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleEs + "\"");
                    }
                    else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.custom)
                    {
                        playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleCustom, 4);
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleCustom + "\"");
                    }
                    else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.de)
                    {
                        playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleDE, 4);
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleDE + "\"");
                    }

                    // Every status other than Updated plays the completed clip. That covers
                    // Completed and Failed, and also Started.
                    if (newStatus == GoalStatus.Updated)
                    {
                        // A HUD-tagged object must exist in the scene; the null test only guards
                        // against that object having no AudioSource.
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundGoalUpdated);	//Play our smooth sound
                        }
                    }
                    else
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundGoalCompleted);  //Play our completed sound
                        }
                    }
                }

                // This point is reached both after a replacement and after a closed match was
                // skipped, so the list is re-sorted in either case.
                SortGoals();
                CheckAchievements();
                return;
            }
        }
		
		//If we get this far then we need to create a new Goal
		Goal goal2 = new Goal(newTitle, newTitleEs, newTitleDE, newTitleCustom, newText, newTextEs, newTextDE, newTextCustom, newStatus, -1, string.Empty);
		// A new goal gets a deadline of -1, which the > 0 test in UpdateDeadlines skips, so goals
		// added through this overload never count down.
		listGoals.Add(goal2);

        if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
        {
            playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitle, 4);
            playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitle + "\"");
        }
        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
        {
            playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleEs, 4);
            playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleEs + "\"");
        }
        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.custom)
        {
            playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleCustom, 4);
            playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleCustom + "\"");
        }
        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.de)
        {
            playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleDE, 4);
            playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleDE + "\"");
        }
        
        // A new goal always plays the started clip, whatever newStatus is, and CheckAchievements
        // is not called on this path.
        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
        {
            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundGoalStarted);	//Play our smooth sound
        }
		
		SortGoals();
	}

    // Update our goals with a specific tag but without a deadline
    public void UpdateGoal(string newTitle, string newTitleEs, string newTitleDE, string newTitleCustom, string newText, string newTextEs, string newTextDE, string newTextCustom, GoalStatus newStatus, string tagGoal)
    {
        // Matches, replaces and announces exactly as the first overload does, except that tagGoal
        // is stored on the new Goal and no titles are logged.
        foreach (Goal goal in listGoals)
        {
            if (goal.GoalTitle == newTitle)
            {
                if (goal.GoalStatus != GoalStatus.Completed &&
                    goal.GoalStatus != GoalStatus.Failed)
                {
                    listGoals.Remove(goal);
                    // The remaining deadline of the old goal carries over; only the texts, the
                    // status and the tag change.
                    listGoals.Add(new Goal(newTitle, newTitleEs, newTitleDE, newTitleCustom, newText, newTextEs, newTextDE, newTextCustom, newStatus, goal.GoalDeadline, tagGoal));

                    if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
                    {
                        playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitle, 4);
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitle + "\"");
                    }
                    else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
                    {
                        playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleEs, 4);
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleEs + "\"");
                    }
                    else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.de)
                    {
                        playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleDE, 4);
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleDE + "\"");
                    }
                    else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.custom)
                    {
                        playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleCustom, 4);
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleCustom + "\"");
                    }

                    if (newStatus == GoalStatus.Updated)
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundGoalUpdated);	//Play our smooth sound
                        }
                    }
                    else
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
                        {
                            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundGoalCompleted);  //Play our completed sound
                        }
                    }
                }

                SortGoals();
                CheckAchievements();
                return;
            }
        }

        //If we get this far then we need to create a new Goal
        Goal goal2 = new Goal(newTitle, newTitleEs, newTitleDE, newTitleCustom, newText, newTextEs, newTextDE, newTextCustom, newStatus, -1, tagGoal);
        // As in the first overload, a goal created here starts at -1 and is never counted down.
        listGoals.Add(goal2);

        if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
        {
            playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitle, 4);
            playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitle + "\"");
        }
        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
        {
            playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleEs, 4);
            playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleEs + "\"");
        }
        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.custom)
        {
            playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleCustom, 4);
            playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleCustom + "\"");
        }
        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.de)
        {
            playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleDE, 4);
            playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleDE + "\"");
        }

        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
        {
            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundGoalStarted);	//Play our smooth sound
        }

        SortGoals();
    }
	
	// Update our goals with a specific tag and deadline
	public void UpdateGoal(string newTitle, string newTitleEs, string newTitleDE, string newTitleCustom, string newText, string newTextEs, string newTextDE, string newTextCustom, GoalStatus newStatus, int newDeadline, string tagGoal)
	{
		foreach (Goal goal in listGoals)
		{
            // Every stored goal compared adds one error-level console entry per call, matched or
            // not.
            Debug.LogError("goal.GoalTitle == newTitle: " + (goal.GoalTitle == newTitle) + " goal.GoalTitle: " + goal.GoalTitle + " new title: " + newTitle);
			if (goal.GoalTitle == newTitle)
			{
				if (goal.GoalStatus != GoalStatus.Completed && 
				    goal.GoalStatus != GoalStatus.Failed)
				{
					listGoals.Remove(goal);
					// Unlike the other two overloads, the replacement takes newDeadline rather
					// than the old one. A goal with 2 days left that is updated with newDeadline 5
					// starts again from 5.
					listGoals.Add(new Goal(newTitle, newTitleEs, newTitleDE, newTitleCustom, newText, newTextEs, newTextDE, newTextCustom, newStatus, newDeadline, tagGoal));

                    if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
                    {
                        playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitle, 4);
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitle + "\"");
                    }
                    else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
                    {
                        playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleEs, 4);
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleEs + "\"");
                    }
                    else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.de)
                    {
                        playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleDE, 4);
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleDE + "\"");
                    }
                    else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.custom)
                    {
                        playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleCustom, 4);
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleCustom + "\"");
                    }
					
					if (newStatus == GoalStatus.Updated) {
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundGoalUpdated);	//Play our smooth sound
						}
					} else {
						if (GameObject.FindGameObjectWithTag("HUD").audio != null)
						{
							GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundGoalCompleted);  //Play our completed sound
						}
					}
				}
				
				SortGoals();
				CheckAchievements();			
				return;
			}
		}
		
		//If we get this far then we need to create a new Goal
		Goal goal2 = new Goal(newTitle, newTitleEs, newTitleDE, newTitleCustom, newText, newTextEs, newTextDE, newTextCustom, newStatus, newDeadline, tagGoal);
		// The goal starts with newDeadline; a value of 0 or below means UpdateDeadlines will never
		// count it down.
		listGoals.Add(goal2);

        if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
        {
            playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitle, 4);
            playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitle + "\"");
        }
        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
        {
            playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleEs, 4);
            playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleEs + "\"");
        }
        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.de)
        {
            playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleDE, 4);
            playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleDE + "\"");
        }
        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.custom)
        {
            playerMessage.ShowTitle("Goal " + newStatus.ToString(), newTitleCustom, 4);
            playerMessage.ShowMessage(_languageHandler.ShowTranslation("Goal ", LanguagesSupported.en) + _languageHandler.ShowTranslation(newStatus.ToString(), LanguagesSupported.en) + ": \"" + newTitleCustom + "\"");
        }
		
        if (GameObject.FindGameObjectWithTag("HUD").audio != null)
        {
            GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundGoalStarted);	//Play our smooth sound
        }

		// Sorting runs after the add, so the new open goal ends up after every closed goal.
		SortGoals();
	}

    /// <summary>
    /// Stable partition: closed goals (Completed, Failed) first, then open ones (Started, Updated),
    /// each group keeping its order. [A Started, B Completed, C Updated, D Failed] becomes [B, D,
    /// A, C]. Since replaced goals are appended, the most recently changed open goal ends up last.
    /// </summary>
    private void SortGoals()
	{
		// Temporary buffers are needed because listGoals is cleared and refilled from them, and it
		// cannot be rebuilt while it is being enumerated.
		List<Goal> listHold = new List<Goal>();
		List<Goal> listDone = new List<Goal>();
		
		//Loop through all our goals and find which ones need to go away
		foreach(Goal goal in listGoals)
		{
			// Only these two statuses count as open; every other value falls into the closed
			// group.
			if (goal.GoalStatus == GoalStatus.Started || 
			    goal.GoalStatus == GoalStatus.Updated)
			{
				listHold.Add(goal);  //This goal is ongoing
			} else {
				listDone.Add(goal);  //Our goal has failed or been completed
			}
		}
		
		//Clear all our goals
		listGoals.Clear();
		
		//Add all our goals that are done and then the active ones
		foreach(Goal goal in listDone)
		{
			listGoals.Add(goal);
		}
		
		foreach(Goal goal in listHold)
		{
			listGoals.Add(goal);
		}
	}

	private void CheckAchievements()
	{
	}
	
	/// <summary>
	/// Each call takes one step off the deadline of every open goal that still has one. The change
	/// goes through the setter on the list's own Goal objects, so the list itself is not modified
	/// inside the loop.
	/// </summary>
	public void UpdateDeadlines()
	{
		//Update our goals which have deadlines
		foreach(Goal goal in listGoals)
		{
			//We only check those goals which are in progress or have been marked as updated
			if (goal.GoalStatus == GoalStatus.Started || 
			    goal.GoalStatus == GoalStatus.Updated) 
			{
				// The > 0 test skips goals with -1 and those already at 0. A goal at 2 goes to 1
				// and shows "1"; on the next call it goes to 0 and shows the expired message.
				// After that it is skipped, so that message appears only once, and the goal's
				// status is not changed here.
				if (goal.GoalDeadline > 0)
				{
					//Reduce our deadline time
					goal.GoalDeadline--;
					
					//Display our new remaining deadline
					if (goal.GoalDeadline > 0) 
					{
                        // Each branch shows the title in the current language, with the label
                        // translation requested with LanguagesSupported.en. In any other language
                        // the countdown still happens, but nothing is shown.
                        if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
                        {
                            playerMessage.ShowMessage("\"" + goal.GoalTitle + "\"" + _languageHandler.ShowTranslation(" days remaining", LanguagesSupported.en) + ": " + goal.GoalDeadline.ToString());
                        }
                        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
                        {
                            playerMessage.ShowMessage("\"" + goal.GoalTitleEs + "\"" + _languageHandler.ShowTranslation(" days remaining", LanguagesSupported.en) + ": " + goal.GoalDeadline.ToString());
                        }
                        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.custom)
                        {
                            playerMessage.ShowMessage("\"" + goal.GoalTitleCustom + "\"" + _languageHandler.ShowTranslation(" days remaining", LanguagesSupported.en) + ": " + goal.GoalDeadline.ToString());
                        }
                        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.de)
                        {
                            playerMessage.ShowMessage("\"" + goal.GoalTitleDE + "\"" + _languageHandler.ShowTranslation(" days remaining", LanguagesSupported.en) + ": " + goal.GoalDeadline.ToString());
                        }
					} 
					else 
					{
						//Our event has expired
                        if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.en)
                        {
                            playerMessage.ShowMessage("\"" + goal.GoalTitle + "\"" + _languageHandler.ShowTranslation(" has expired", LanguagesSupported.en));
                        }
                        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es)
                        {
                            playerMessage.ShowMessage("\"" + goal.GoalTitleEs + "\"" + _languageHandler.ShowTranslation(" has expired", LanguagesSupported.en));
                        }
                        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.custom)
                        {
                            playerMessage.ShowMessage("\"" + goal.GoalTitleCustom + "\"" + _languageHandler.ShowTranslation(" has expired", LanguagesSupported.en));
                        }
                        else if (OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.de)
                        {
                            playerMessage.ShowMessage("\"" + goal.GoalTitleDE + "\"" + _languageHandler.ShowTranslation(" has expired", LanguagesSupported.en));
                        }
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the same list object as the public field, not a copy, so callers see later sorting
	/// and any changes they make reach the manager.
	/// </summary>
	public List<Goal> GetListofGoals()
	{
		return listGoals;
	}
}
