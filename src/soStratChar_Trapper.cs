/*
 * Trapper class setup: on Awake it runs base initialisation, starts in ranged mode and allows both
 * melee and ranged attacks.
 */
using UnityEngine;

public class soStratChar_Trapper : soStrategyCharacter
{
		
		
    void Awake()
    {
        
        Init();
    }
    
    public void Init()
    {
		base.Init();
		inRangedMode = true;

		_characterClass = CharacterClass.Trapper;

		canMelee = true;
		canRanged = true;
		
    }

	protected override void LoadSmartOptions()
	{
		base.LoadSmartOptions();
	}
}
