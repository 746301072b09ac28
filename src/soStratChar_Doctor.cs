/*
 * Doctor class setup: on Awake it runs base initialisation, starts in melee mode and allows both
 * melee and ranged attacks.
 */
using UnityEngine;

public class soStratChar_Doctor : soStrategyCharacter
{
		
		
    void Awake()
    {
        
        Init();
    }
    
    public void Init()
    {
		base.Init();
		inRangedMode = false;

		_characterClass = CharacterClass.Doctor;

		canMelee = true;
		canRanged = true;
		
    }

	protected override void LoadSmartOptions()
	{
		base.LoadSmartOptions();
	}
}
