/*
 * Holds serializable float tuning values for AI behaviour, each with a default between 5 and 90;
 * nothing in this class reads them.
 */
using System;

[Serializable]
public class AIDifficultyInfo
{
	public float meleeFocus = 80f;

	public float rangedFocus = 80f;

	public float intentionalMistake = 5f;

	public float hailstormChance = 70f;

	public float terrifyChance = 70f;

	public float reviveChance = 70f;

	public float quickshotChance = 70f;

	public float tauntChance = 70f;

	public float swipeChance = 70f;

	public float otherSpecialAbilityChance = 90f;
}
