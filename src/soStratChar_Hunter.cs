/*
 * Hunter class setup: on Awake it runs base initialisation, starts in ranged mode, allows both
 * attack kinds and adds "Ranged Attack" to the smart options.
 */
using UnityEngine;

public class soStratChar_Hunter : soStrategyCharacter
{
		
		
    void Awake()
    {
        
        Init();
    }
    
    public void Init()
    {
		base.Init();
		inRangedMode = true;

		_characterClass = CharacterClass.Hunter;

		canMelee = true;
		canRanged = true;
		
    }

	protected override void LoadSmartOptions()
	{
		base.LoadSmartOptions();
		smartOptions.Add("Ranged Attack");
	}
}
