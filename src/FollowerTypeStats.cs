/// <summary>
/// Holds combat, speed and equipment-cap numbers for one follower type, filled once by the
/// constructor from a chain of type checks. The constructor covers eleven FollowerType values; any
/// other value leaves every field at 0. Each kind of equipment (melee, ranged, armour) has a cap
/// for each of three ranks: recruit, man-at-arms and veteran. The melee caps are 3, 7 and 10 for
/// every listed type, and endurance is 100 for all of them. The types therefore differ only in
/// accuracy, defence, speed and their ranged and armour caps.
/// </summary>
public class FollowerTypeStats 
{
	// Melee Accuracy is in percent
	public int meleeAccuracy;

	// Ranged Accuracy is in percent
	public int rangedAccuracy;

	// Defence is in percent - the chance to avoid taking a wound
	public int defence;
	
	// Endurance is in percent, effectively a characters hp and affects their chance to become incapacitated from wounds sustained
	public int endurance;
	
	// How many movement points a follower of this type has
	public int speed;

	// =====Equipment Skills=====
	// The max equipment score of a recruit of this type
	public int maxEquipmentMeleeRecruit;
	/// <summary>
	/// Caps for the two higher ranks. For every listed type, the values never go down from recruit
	/// to veteran.
	/// </summary>
	public int maxEquipmentMeleeManAtArms;
	public int maxEquipmentMeleeVeteran;
	
	/// <summary>
	/// A ranged cap of zero at every rank goes together with a ranged accuracy of 0, as for Scout
	/// and Shaman.
	/// </summary>
	public int maxEquipmentRangedRecruit;
	public int maxEquipmentRangedManAtArms;
	public int maxEquipmentRangedVeteran;
	
	/// <summary>
	/// Armour caps follow one of three patterns: 10/15/20, 5/10/10 or 5/5/5.
	/// </summary>
	public int maxEquipmentArmourRecruit;
	public int maxEquipmentArmourManAtArms;
	public int maxEquipmentArmourVeteran;

	/// <summary>
	/// Types are checked one after another, and the first match sets every field to fixed numbers
	/// that are not scaled from anything.
	/// </summary>
	public FollowerTypeStats(FollowerType type)
	{
		if (type == FollowerType.Soldier)
		{
			meleeAccuracy = 25; 
			rangedAccuracy = 30;
			defence = 25;
			endurance = 100;
			// Speed is 4, 6 or 8 across the types. Soldier, Scholar, Champion and Civilian get 4;
			// Scout and Warrior get 8; the rest get 6.
			speed = 4;
		
			maxEquipmentMeleeRecruit = 3;
			maxEquipmentMeleeManAtArms = 7;
			maxEquipmentMeleeVeteran = 10;
			
			maxEquipmentRangedRecruit = 3;
			maxEquipmentRangedManAtArms = 7;
			maxEquipmentRangedVeteran = 10;
			
			// Soldier and Champion share the highest armour caps.
			maxEquipmentArmourRecruit = 10;
			maxEquipmentArmourManAtArms = 15;
			maxEquipmentArmourVeteran = 20;
		}
		
		else if (type == FollowerType.Scout)
		{
			meleeAccuracy = 30;
			// Scout has no ranged ability: its ranged accuracy and all its ranged caps are 0.
			rangedAccuracy = 0;
			defence = 15;
			endurance = 100;
			speed = 8;
		
			maxEquipmentMeleeRecruit = 3;
			maxEquipmentMeleeManAtArms = 7;
			maxEquipmentMeleeVeteran = 10;
			
			maxEquipmentRangedRecruit = 0;
			maxEquipmentRangedManAtArms = 0;
			maxEquipmentRangedVeteran = 0;
			
			maxEquipmentArmourRecruit = 5;
			maxEquipmentArmourManAtArms = 10;
			maxEquipmentArmourVeteran = 10;

		}
		
		else if (type == FollowerType.Hunter)
		{
			// Hunter and Trapper get identical numbers in every field.
			meleeAccuracy = 10;
			rangedAccuracy = 80;
			defence = 15;
			endurance = 100;
			speed = 6;
		
			maxEquipmentMeleeRecruit = 3;
			maxEquipmentMeleeManAtArms = 7;
			maxEquipmentMeleeVeteran = 10;
			
			maxEquipmentRangedRecruit = 3;
			maxEquipmentRangedManAtArms = 7;
			maxEquipmentRangedVeteran = 10;
			
			maxEquipmentArmourRecruit = 5;
			maxEquipmentArmourManAtArms = 10;
			maxEquipmentArmourVeteran = 10;

		}
		
		else if (type == FollowerType.Doctor)
		{
			meleeAccuracy = 10;
			rangedAccuracy = 30;
			// Doctor matches Scholar in every field except speed, 6 against 4.
			defence = 0;
			endurance = 100;
			speed = 6;
		
			maxEquipmentMeleeRecruit = 3;
			maxEquipmentMeleeManAtArms = 7;
			maxEquipmentMeleeVeteran = 10;
			
			maxEquipmentRangedRecruit = 3;
			maxEquipmentRangedManAtArms = 7;
			maxEquipmentRangedVeteran = 10;
			
			maxEquipmentArmourRecruit = 5;
			maxEquipmentArmourManAtArms = 5;
			maxEquipmentArmourVeteran = 5;
		}
		
		else if (type == FollowerType.Scholar)
		{
			meleeAccuracy = 10;
			rangedAccuracy = 30;
			defence = 0;
			endurance = 100;
			speed = 4;
		
			maxEquipmentMeleeRecruit = 3;
			maxEquipmentMeleeManAtArms = 7;
			maxEquipmentMeleeVeteran = 10;
			
			maxEquipmentRangedRecruit = 3;
			maxEquipmentRangedManAtArms = 7;
			maxEquipmentRangedVeteran = 10;
			
			maxEquipmentArmourRecruit = 5;
			maxEquipmentArmourManAtArms = 5;
			maxEquipmentArmourVeteran = 5;	
		}
		
		else if (type == FollowerType.Champion)
		{
			meleeAccuracy = 35;
			rangedAccuracy = 30;
			defence = 20;
			endurance = 100;
			speed = 4;
		
			maxEquipmentMeleeRecruit = 3;
			maxEquipmentMeleeManAtArms = 7;
			maxEquipmentMeleeVeteran = 10;
			
			maxEquipmentRangedRecruit = 3;
			maxEquipmentRangedManAtArms = 7;
			maxEquipmentRangedVeteran = 10;
			
			maxEquipmentArmourRecruit = 10;
			maxEquipmentArmourManAtArms = 15;
			maxEquipmentArmourVeteran = 20;
		}
		
		else if (type == FollowerType.Warrior)
		{
			meleeAccuracy = 25;
			rangedAccuracy = 40;
			defence = 20;
			endurance = 100;
			speed = 8;
		
			maxEquipmentMeleeRecruit = 3;
			maxEquipmentMeleeManAtArms = 7;
			maxEquipmentMeleeVeteran = 10;
			
			maxEquipmentRangedRecruit = 3;
			maxEquipmentRangedManAtArms = 7;
			maxEquipmentRangedVeteran = 10;
			
			maxEquipmentArmourRecruit = 5;
			maxEquipmentArmourManAtArms = 10;
			maxEquipmentArmourVeteran = 10;

		}
		
		else if (type == FollowerType.Trapper)
		{
			meleeAccuracy = 10;
			rangedAccuracy = 80;
			defence = 15;
			endurance = 100;
			speed = 6;
		
			maxEquipmentMeleeRecruit = 3;
			maxEquipmentMeleeManAtArms = 7;
			maxEquipmentMeleeVeteran = 10;
			
			maxEquipmentRangedRecruit = 3;
			maxEquipmentRangedManAtArms = 7;
			maxEquipmentRangedVeteran = 10;
			
			maxEquipmentArmourRecruit = 5;
			maxEquipmentArmourManAtArms = 10;
			maxEquipmentArmourVeteran = 10;

		}
		
		else if (type == FollowerType.Shaman)
		{
			meleeAccuracy = 10;
			// Shaman has no ranged ability, the same as Scout.
			rangedAccuracy = 0;
			defence = 0;
			endurance = 100;
			speed = 6;
		
			maxEquipmentMeleeRecruit = 3;
			maxEquipmentMeleeManAtArms = 7;
			maxEquipmentMeleeVeteran = 10;
			
			maxEquipmentRangedRecruit = 0;
			maxEquipmentRangedManAtArms = 0;
			maxEquipmentRangedVeteran = 0;
			
			maxEquipmentArmourRecruit = 5;
			maxEquipmentArmourManAtArms = 5;
			maxEquipmentArmourVeteran = 5;
		}
		
		else if (type == FollowerType.Amazon)
		{
			// Amazon pairs the top melee accuracy (35, shared with Champion) with the top ranged
			// accuracy (80, shared with Hunter and Trapper).
			meleeAccuracy = 35;
			rangedAccuracy = 80;
			defence = 15;
			endurance = 100;
			speed = 6;
		
			maxEquipmentMeleeRecruit = 3;
			maxEquipmentMeleeManAtArms = 7;
			maxEquipmentMeleeVeteran = 10;
			
			maxEquipmentRangedRecruit = 3;
			maxEquipmentRangedManAtArms = 7;
			maxEquipmentRangedVeteran = 10;
			
			maxEquipmentArmourRecruit = 5;
			maxEquipmentArmourManAtArms = 5;
			maxEquipmentArmourVeteran = 5;
		}
		
		else if (type == FollowerType.Civilian)
		{
			// Civilian has the lowest melee accuracy of all listed types.
			meleeAccuracy = 5;
			rangedAccuracy = 20;
			defence = 0;
			endurance = 100;
			speed = 4;
		
			maxEquipmentMeleeRecruit = 3;
			maxEquipmentMeleeManAtArms = 7;
			maxEquipmentMeleeVeteran = 10;
			
			maxEquipmentRangedRecruit = 3;
			maxEquipmentRangedManAtArms = 7;
			maxEquipmentRangedVeteran = 10;
			
			maxEquipmentArmourRecruit = 5;
			maxEquipmentArmourManAtArms = 5;
			maxEquipmentArmourVeteran = 5;
		}
	}
}
