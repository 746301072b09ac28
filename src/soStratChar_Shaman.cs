/*
 * Shaman class setup: on Awake it runs base initialisation and starts in melee mode; melee is
 * allowed but ranged attacks are not.
 */
using UnityEngine;

public class soStratChar_Shaman : soStrategyCharacter
{
		
		
    void Awake()
    {
        
        Init();
    }
    
    public void Init()
    {
		base.Init();
		inRangedMode = false;

		_characterClass = CharacterClass.Shaman;

		canMelee = true;
		canRanged = false;
		
    }

	protected override void LoadSmartOptions()
	{
		base.LoadSmartOptions();
	}
}
