using UnityEngine;

/// <summary>
/// Plain data holder for one goal, with title and text in English, Spanish, German and the custom
/// language; the English title is the identity used by GoalManager.
/// </summary>
public class Goal {
	private string goalTitle;		//The title of our current goal
	private string goalTitleEs;  //The title of our current goal in SPANISH
    private string goalTitleDE; //The title of our current goal in DEUTSCH
    private string goalTitleCustom; //The title of our current goal in the CUSTOM language folder
    private string goalText;		//The text of our current goal
	private string goalTextEs;   //The text of our current goal in SPANISH
    private string goalTextCustom; //The text of our current goal  in the CUSTOM language folder
    private string goalTextDE; //The text of our current goal  in DEUTSCH
    private GoalStatus goalStatus;	//The status of our current goal - starter, updated, completed, failed
	/// <summary>
	/// Count of UpdateDeadlines calls left before expiry; -1 or any value at zero or below means no
	/// countdown.
	/// </summary>
	private int goalDeadline;	//The deadline here for our current goal (before failure)
	private string eventTagGoal; //Our goal may be tagged
	
	//Create a new Goal
	public Goal(string goalTitle, string goalTitleEs, string goalTitleDE, string goalTitleCustom, string goalText, string goalTextEs, string goalTextDE, string goalTextCustom, GoalStatus goalStatus, int goalDeadline, string eventTagGoal)
	{
		this.goalTitle = goalTitle;
		this.goalTitleEs = goalTitleEs;
        this.goalTitleDE = goalTitleDE;
        this.goalTitleCustom = goalTitleCustom;
		this.goalText = goalText;
		this.goalTextEs = goalTextEs;
        this.goalTextDE = goalTextDE;
        this.goalTextCustom = goalTextCustom;
		this.goalStatus = goalStatus;
		this.goalDeadline = goalDeadline;
		this.eventTagGoal = eventTagGoal;
	}
	
	//Create a new goal from a string (loaded from a save point)
	public Goal(string goalTitle, string goalTitleEs, string goalTitleDE, string goalTitleCustom, string goalText, string goalTextEs, string goalTextDE, string goalTextCustom, string goalStatus, int goalDeadline, string eventTagGoal)
	{
		this.goalTitle = goalTitle;
		this.goalTitleEs = goalTitleEs;
        this.goalTitleDE = goalTitleDE;
        this.goalTitleCustom = goalTitleCustom;
		this.goalText = goalText;
		this.goalTextEs = goalTextEs;
        this.goalTextDE = goalTextDE;
        this.goalTextCustom = goalTextCustom;
		this.goalDeadline = goalDeadline;
		this.eventTagGoal = eventTagGoal;
		
		// Status names must match the enum spelling exactly and are case sensitive.
		switch(goalStatus)
		{
		case "Completed":
			this.goalStatus = GoalStatus.Completed;
			break;
		case "Failed":
			this.goalStatus = GoalStatus.Failed;
			break;
		case "Started":
			this.goalStatus = GoalStatus.Started;
			break;
		case "Updated":
			this.goalStatus = GoalStatus.Updated;
			break;
		// An unknown name only logs, leaving the status at its default value, which is Started, so
		// the goal loads as active.
		default:
			Debug.LogError("Unknown GoalStatus loaded from the save file");
			break;
		}
	}
	
	public string GoalTitle
	{
		get
		{
			return goalTitle;
		}
	}

    /// <summary>
    /// Unlike the other language titles this has no setter, so the English and Spanish titles are
    /// fixed after construction.
    /// </summary>
    public string GoalTitleEs
    {
        get
        {
            return goalTitleEs;
        }
    }
	
	public string GoalText
	{
		get
		{
			return goalText;
		}
		set
		{
			goalText = value;
		}
	}
	
	public string GoalTextEs
	{
		get
		{
			return goalTextEs;
		}
		set
		{
			goalTextEs = value;
		}
	}
	
	public GoalStatus GoalStatus
	{
		get
		{
			return goalStatus;
		}
		set
		{
			goalStatus = value;
		}
	}
	
	/// <summary>
	/// Writable so UpdateDeadlines can decrement it in place on the stored goal.
	/// </summary>
	public int GoalDeadline
	{
		get
		{
			return goalDeadline;
		}
		set
		{
			goalDeadline = value;
		}
	}

    public string GoalTextCustom
    {
        get
        {
            return goalTextCustom;
        }
        set
        {
            goalTextCustom = value;
        }
    }

    public string GoalTitleDE
    {
        get
        {
            return goalTitleDE;
        }
        set
        {
            goalTitleDE = value;
        }
    }

    public string GoalTextDE
    {
        get
        {
            return goalTextDE;
        }
        set
        {
            goalTextDE = value;
        }
    }

    public string GoalTitleCustom
    {
        get
        {
            return goalTitleCustom;
        }
        set
        {
            goalTitleCustom = value;
        }
    }

	//Our goal's event tag
	public string GoalEventTag
	{
		get
		{
			return eventTagGoal;
		}
		set
		{
			eventTagGoal = value;
		}
	}
}
