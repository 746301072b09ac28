using UnityEngine;

/// <summary>
/// Display type.
/// </summary>
public enum DisplayType{
	/// <summary>
	/// DescriptionText is the default value.
	/// </summary>
	DescriptionText,	//This is center, below the EventCanvas. Use to describe a scene
	DialogText,			//This is within the Dialog Panel (right top corner of PlayerCard). May have choices below it by enabling ChoiceButton
	PlayerDialogText,	//This is within the SituationScreen (bottom of PlayerCard). May have a PlayerDialogOption
	Choice,				//Used within the ChoiceButton
	/// <summary>
	/// Date must be paired with PlayerDialogText on a PlayerDialogOption.
	/// </summary>
	Date				//As we can't have a Date for every text in processing, this is to print a date of a Campsite at the bottom left. Use on [PlayerDialogOption] paired with PlayerDialogText
}
