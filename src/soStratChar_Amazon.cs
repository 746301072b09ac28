/*
 * Amazon class setup: on Awake it runs base initialisation, starts in melee mode and allows both
 * melee and ranged attacks.
 */
using UnityEngine;

public class soStratChar_Amazon : soStrategyCharacter
{
		
		
    void Awake()
    {
        
        Init();
    }
    
    public void Init()
    {
		base.Init();
		inRangedMode = false;

		_characterClass = CharacterClass.Amazon;
		
		canMelee = true;
		canRanged = true;
		
    }

	protected override void LoadSmartOptions()
	{
		base.LoadSmartOptions();
	}
}
